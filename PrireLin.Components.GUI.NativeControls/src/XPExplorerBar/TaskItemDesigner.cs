using System;
using System.Windows.Forms.Design;

namespace PrireLin.Components.GUI.NativeControls.XPExplorerBar
{
    /// <summary>
    /// Designer of the <see cref="TaskItem"/>: the item can be moved and sized only horizontally
    /// inside an <see cref="Expando"/> that lays its items out.
    /// </summary>
    internal class TaskItemDesigner : ControlDesigner
    {
        public override SelectionRules SelectionRules
        {
            get
            {
                SelectionRules rules = base.SelectionRules;
                Expando expando = Control.Parent as Expando;
                if (expando != null && expando.AutoLayout)
                    rules &= ~(SelectionRules.Moveable | SelectionRules.TopSizeable | SelectionRules.BottomSizeable);
                return rules;
            }
        }
    }
}

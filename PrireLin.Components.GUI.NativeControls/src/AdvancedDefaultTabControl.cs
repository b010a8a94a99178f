/*
 * A TabControl that ORs one extended window-style bit into the parameters its native window is
 * created with, and reports an empty default margin so it is placed with no spacing around it.
 */
using System.Windows.Forms;

namespace PrireLin.Components.GUI.NativeControls
{
    [System.Drawing.ToolboxBitmap(typeof(TabControl))]
    [System.ComponentModel.ToolboxItem(true)]
    public class AdvancedDefaultTabControl : TabControl
    {
        public AdvancedDefaultTabControl()
        {
        }

        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams createParams = base.CreateParams;

                createParams.ExStyle |= 0x00010000;

                return createParams;
            }
        }

        protected override Padding DefaultMargin { get { return System.Windows.Forms.Padding.Empty; } }
    }
}

/*
 * A SmartToolBar that can be shown in the designer toolbox; when it is built with a container and
 * visual styles are not rendered, it uses the Office2003 UI style.
 */
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace PrireLin.Components.GUI.Xceed
{
    [ToolboxItem(true)]
    public class XceedSmartToolBar : global::Xceed.SmartUI.Controls.ToolBar.SmartToolBar
    {
        /// <summary>
        /// This constructor leaves the UI style unchanged.
        /// </summary>
        public XceedSmartToolBar()
            : base()
        {
        }

        public XceedSmartToolBar(IContainer container)
            : base(container)
        {
            if (!Application.RenderWithVisualStyles)
            {
                this.UIStyle=global::Xceed.SmartUI.UIStyle.UIStyle.Office2003;
            }
        }
    }
}

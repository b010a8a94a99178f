using System;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace PrireLin.Components.GUI.NativeControls.AdvancedTabControl.Design
{
    /// <summary>
    /// AdvancedTabControlDesigner is the ControlDesigner used by the AdvancedTabControl control.
    /// </summary>
    internal class AdvancedTabControlDesigner : AdvancedTabControlDesignerBase
    {
        public AdvancedTabControlDesigner()
        {

        }

        /// <summary>
        /// The base designer uses this type when it creates and accepts tab pages.
        /// </summary>
        protected override Type SupportedTabPageType
        {
            get { return typeof(AdvancedTabPage); }
        }
    }
}

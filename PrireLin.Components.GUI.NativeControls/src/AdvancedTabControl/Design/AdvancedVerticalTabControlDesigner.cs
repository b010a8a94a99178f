using System;

namespace PrireLin.Components.GUI.NativeControls.AdvancedTabControl.Design
{
    /// <summary>
    /// AdvancedVerticalTabControlDesigner is the ControlDesigner used by the AdvancedVerticalTabControl control.
    /// </summary>
    internal class AdvancedVerticalTabControlDesigner : AdvancedTabControlDesignerBase
    {
        protected override Type SupportedTabPageType
        {
            get { return typeof(AdvancedVerticalTabPage); }
        }
    }
}

using System;
using System.ComponentModel;

namespace PrireLin.Components.GUI.NativeControls.AdvancedTooltip
{
    /// <summary>
    /// The tooltip proxy that controls place on themselves to pass their nested tooltip clients
    /// up to the outer tooltip manager; the name the controls use for
    /// <see cref="AdvancedTooltipRealProxy"/>.
    /// </summary>
    [ToolboxItem(true)]
    public class AdvancedTooltipProxy : AdvancedTooltipRealProxy
    {
        public AdvancedTooltipProxy(IContainer container) : base(container)
        {
        }

        public AdvancedTooltipProxy()
        {
        }
    }
}

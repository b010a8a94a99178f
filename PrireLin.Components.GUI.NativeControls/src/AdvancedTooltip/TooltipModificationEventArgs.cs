/*
 * Carries a tooltip template with its triggering event and source to handlers, which can replace
 * only the template.
 */
using System;


namespace PrireLin.Components.GUI.NativeControls.AdvancedTooltip {
	public class TooltipModificationEventArgs : EventArgs {
		public ITooltipTemplate Template { get; set; }
		public TooltipEvent Event { get; private set; }
		public ObjectEventArgs Source { get; private set; }

		public TooltipModificationEventArgs(ITooltipTemplate template, TooltipEvent ttEvent, ObjectEventArgs source) {
			Template = template;
			Event = ttEvent;
			Source = source;
		}
	}
}

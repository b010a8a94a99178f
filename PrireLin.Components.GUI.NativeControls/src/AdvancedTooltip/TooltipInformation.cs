/*
 * Plain field container for tooltip and helptip captions, texts and help-link options; the help
 * link starts visible.
 */
namespace PrireLin.Components.GUI.NativeControls.AdvancedTooltip {
	public class TooltipInformation {
		public bool HelptipHelplinkVisible = true;
		public string TooltipCaption;
		public string TooltipText;
		public string HelptipCaption;
		public string HelptipText;
		public string HelptipHelplinkText;
		public TooltipHelpOpenMode HelpOpenMode;
		public string HelpOpenParameter;
	}
}

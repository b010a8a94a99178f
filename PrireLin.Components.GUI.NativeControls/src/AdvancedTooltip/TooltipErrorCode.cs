/*
 * Groups tooltip request error codes as integer constants; the private constructor prevents
 * instances.
 */
namespace PrireLin.Components.GUI.NativeControls.AdvancedTooltip {
	public class TooltipErrorCode {
		public const int None = 0x00000000;
		public const int ErrorTooltipsSuspended = 0x00010001;
		public const int ErrorTooltipPriorityToLow = 0x00010002;
		public const int ErrorTooltipCanceledByUser = 0x00010003;

		private TooltipErrorCode() {
		}
	}
}

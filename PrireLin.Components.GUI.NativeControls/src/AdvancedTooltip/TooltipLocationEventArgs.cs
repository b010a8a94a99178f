using System;

namespace PrireLin.Components.GUI.NativeControls.AdvancedTooltip {
	/// <summary>
	/// Settable data passed to a positioning handler. PositioningPoint starts at Point.Empty and
	/// Position starts as null.
	/// </summary>
	public class TooltipLocationEventArgs : EventArgs {
		/// <summary>
		/// Setzt die Position der Tooltips für eine Control, wenn das <c>Position</c>-Property nicht gesetzt ist.
		/// </summary>
		public System.Nullable<TooltipPosition> Position;

		/// <summary>
		/// Control, bezogen auf welches der Tooltip positioniert wird.
		/// </summary>
		public System.Windows.Forms.Control PositioningControl;

		/// <summary>
		/// Location, bezogen auf welches der Tooltip positioniert wird.
		/// </summary>
		public System.Drawing.Point PositioningPoint = System.Drawing.Point.Empty;
	}
}

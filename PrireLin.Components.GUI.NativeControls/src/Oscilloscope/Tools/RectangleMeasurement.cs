using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace PrireLin.Components.GUI.NativeControls.Oscilloscope.Tools {
	/// <summary>
	/// Implements tool support for selecting a rectangle displayed in the <see cref="Oscilloscope">Oscilloscope</see> screen.
	/// </summary>
	public class RectangleMeasurement : OscilloscopeToolBase {
		/// <summary>
		/// Pixel margin added around the selection on each side; the corner rectangles are only
		/// shown while the mouse is inside this enlarged area.
		/// </summary>
		private const int IndicatorRectOffset = 25;
		/// <summary>
		/// Hit area for a corner grab; its offset is 5 / 2 = 2, so a corner at x = 100 covers
		/// pixels 98 to 102.
		/// </summary>
		private const int CornerMouseRectSize  = 5;
		/// <summary>
		/// Painted corner marker is smaller than its hit area, so the corner is easier to grab than
		/// it looks.
		/// </summary>
		private const int CornerPaintRectSize = 3;

		private bool started;
		private bool cornerRectsVisible;
		private bool cornerRectHovered;

		private PointD startPoint = PointD.Empty;
		private PointD endPoint = PointD.Empty;

		private Rectangle indicatorRect = Rectangle.Empty;
		private Rectangle[] cornerRects = new Rectangle[0];


		/// <summary>
		/// Initializes a new instance of the <see cref="RectangleMeasurement">RectangleMeasurement</see> class.
		/// </summary> 
		public RectangleMeasurement() {
		}


		/// <summary>
		/// Gets the tooltip used by the toolbar if the Oscilloscope is initialized.
		/// </summary>
		public override string ToolbarTooltip {
			get {
				if (Initialized) {
					return Localization.ToolbuttonSelectAreaTooltip;
				}
				else {
					return base.ToolbarTooltip;
				}
			}
		}

		/// <summary>
		/// Gets the image used by the toolbar if the Oscilloscope is initialized.
		/// </summary>
		public override Bitmap ToolbarImage {
			get {
				if (Initialized) {
					return Theme.ImageToolbuttonCursorRectSelection;
				}
				else {
					return base.ToolbarImage;
				}
			}
		}


		/// <summary>
		/// Activates the tool in the <see cref="Oscilloscope">Oscilloscope</see>.
		/// </summary>
		/// <param name="returnFromGenericMode">true if the tool should not perform some initalizations usually performed by default, as specified in the interface definition, otherwise false.</param>
		public override void Activate(bool returnFromGenericMode) {
			base.Activate(returnFromGenericMode);

			if (!returnFromGenericMode) {
				UpdateLabelCaption();
				UpdateLabel();
				OnSelectionChanged(EventArgs.Empty);
			}

			OnCursorChanged(new CursorEventArgs(Theme.CursorSelect));
		}

		/// <summary>
		/// Deactivates the tool in the <see cref="Oscilloscope">Oscilloscope</see>.
		/// </summary>
		/// <param name="switchToGenericMode">true if the tool should not perform some clean up operations usually performed, as specified in the interface definition, otherwise false.</param>
		public override void Deactivate(bool switchToGenericMode) {
			base.Deactivate(switchToGenericMode);

			// A point with no end is only a live cursor readout, so it is dropped; a finished
			// selection survives deactivation.
			if (endPoint.IsEmpty) {
				startPoint = PointD.Empty;
			}
		}


		/// <summary>
		/// Performs clean up or reset operations when the language of the <see cref="Oscilloscope">Oscilloscope</see> is changed.
		/// </summary>
		/// <param name="e">A <see cref="PropertyChangedEventArgs">PropertyChangedEventArgs</see> that contains the event data.</param>
		protected override void OnLocalizationChanged(PropertyChangedEventArgs e) {
			base.OnLocalizationChanged(e);

			if (Active) {
				UpdateLabelCaption();
			}
		}

		/// <summary>
		/// Resets the tool to its original state.
		/// </summary>
		public override void Reset() {
			base.Reset();
			ResetMembers();
		}


		/// <summary>
		/// Performs the required action when the mouse button went down in the <see cref="Oscilloscope">Oscilloscope</see> screen.
		/// </summary>
		/// <param name="e">A <see cref="MouseEventArgs">MouseEventArgs</see> that contains the event data.</param>
		protected override void OnMouseDownCore(MouseEventArgs e) {
			if (e.Button == MouseButtons.Left) {
				PointD mouseDownStartPoint;

				// Grabbing a corner of an existing selection anchors the new drag at the opposite
				// corner, so the user resizes it instead of starting over.
				if (endPoint.IsEmpty == false && IsCornerRectHovered(e.X, e.Y)) {
					mouseDownStartPoint = GetStartPoint(e.X, e.Y);
				}
				else {
					mouseDownStartPoint = new PointD(DisplayData.PointToTime(e.X), DisplayData.PointToVoltage(e.Y));
				}
				
				// ResetMembers clears startPoint, so the anchor is computed before the reset and
				// assigned after it.
				ResetMembers();
				started = true;
				startPoint = mouseDownStartPoint;

				// Runs the move logic at once so endPoint is set on the press itself, even if the
				// mouse never moves.
				OnMouseMoveCore(e);
				UpdateLabelCaption();
				OnCursorChanged(new CursorEventArgs(Theme.CursorSelecting));
			}
			else if (e.Button == MouseButtons.Right && endPoint.IsEmpty == false) {
				ResetMembers();
				endPoint = PointD.Empty;
				startPoint = new PointD(DisplayData.PointToTime(e.X), DisplayData.PointToVoltage(e.Y));

				UpdateLabelCaption();
				UpdateLabel();
				OnSelectionChanged(EventArgs.Empty);
				OnCursorChanged(new CursorEventArgs(Theme.CursorSelect));
			}
		}

		/// <summary>
		/// Performs the required action when the mouse moves in the <see cref="Oscilloscope">Oscilloscope</see> screen.
		/// </summary>
		/// <param name="e">A <see cref="MouseEventArgs">MouseEventArgs</see> that contains the event data.</param>
		protected override void OnMouseMoveCore(MouseEventArgs e) {

			if (started) {
				// Define autoscroll
				double newStep = double.NaN;

				// Autoscroll is only considered while the pointer is within the screen's vertical
				// range; outside it the end point is set directly.
				if (e.Y >= 0 && e.Y < DisplayData.ScreenHeight) {
					// Beyond the left edge scrolls in large steps; within 10 pixels of it, small
					// steps. The right edge mirrors this.
					if (e.X < 0) {
						newStep = -DisplayData.LargeStep;
					}
					else if (e.X < 10) {
						newStep = -DisplayData.SmallStep;
					}
					else if (e.X > DisplayData.ScreenWidth) {
						newStep = DisplayData.LargeStep;
					}
					else if (e.X > (DisplayData.ScreenWidth - 10)) {
						newStep = DisplayData.SmallStep;
					}

					double nextTimeValue = DisplayData.CurrentTime + newStep;

					// If EnsureValidTime changes the next time, the scroll would pass the data
					// limits, so no autoscroll is started.
					if (nextTimeValue != DataStore.DisplayData.EnsureValidTime(nextTimeValue)) {
						// autoscroll is invalid - stop
						newStep = double.NaN;
					}
				}

				if (double.IsNaN(newStep) == false) {
					// autoscroll is valid - apply
					if (AutoScroll.Active == false || AutoScroll.Step != newStep) {
						AutoScroll.Start(50, new AutoScrollImpl.ScrollDelegate(this.AutoScroll_Tick), new Point(e.X, e.Y), newStep);
					}
					else {
						AutoScroll.StartPoint = new Point(e.X, e.Y);
					}
					
				}
				else {
					// autoscroll is not required
					AutoScroll.Stop();

					// direct set
					endPoint = new PointD(DisplayData.PointToTime(e.X), DisplayData.PointToVoltage(e.Y));
					UpdateLabel();
					OnSelectionChanged(EventArgs.Empty);
				}
			}
			else {
				if (endPoint.IsEmpty) {
					startPoint = new PointD(DisplayData.PointToTime(e.X), DisplayData.PointToVoltage(e.Y));
					UpdateLabel();
				}
				else {
					bool newCornerRectsVisible = false;
					bool newCornerRectHovered = false;

					if (indicatorRect.Contains(e.X, e.Y)) {
						newCornerRectsVisible = true;
						newCornerRectHovered = IsCornerRectHovered(e.X, e.Y);
					}
					else if (cornerRectsVisible == true) {
						newCornerRectsVisible = false;
						newCornerRectHovered = false;
					}

					if (newCornerRectsVisible != cornerRectsVisible) {
						cornerRectsVisible = newCornerRectsVisible;
						OnSelectionChanged(EventArgs.Empty);
					}
					
					if (newCornerRectHovered != cornerRectHovered) {
						cornerRectHovered = newCornerRectHovered;

						if (cornerRectHovered) {
							OnCursorChanged(new CursorEventArgs(Cursors.SizeAll));
						}
						else {
							OnCursorChanged(new CursorEventArgs(Theme.CursorSelect));
						}
					}
				}
			}
		}

		/// <summary>
		/// Timer callback: extends the end point by one step at the last pointer position, then
		/// scrolls the view by the same step.
		/// </summary>
		private void AutoScroll_Tick() {
			double nextTimeValue = DisplayData.CurrentTime + AutoScroll.Step;

			// Stops at the data limits instead of clamping, so the view never scrolls past valid
			// time.
			if (nextTimeValue != DataStore.DisplayData.EnsureValidTime(nextTimeValue)) {
				// autoscroll is invalid - stop
				AutoScroll.Stop();
				return;
			}

			endPoint = new PointD(DisplayData.PointToTime(AutoScroll.StartPoint.X) + AutoScroll.Step, DisplayData.PointToVoltage(AutoScroll.StartPoint.Y));
			UpdateLabel();
			DisplayData.CurrentTime = nextTimeValue;
		}

		/// <summary>
		/// Performs the required action when the mouse button is released in the <see cref="Oscilloscope">Oscilloscope</see> screen.
		/// </summary>
		/// <param name="e">A <see cref="MouseEventArgs">MouseEventArgs</see> that contains the event data.</param>
		protected override void OnMouseUpCore(MouseEventArgs e) {
			if (started) {
				started = false;
				AutoScroll.Stop();

				// A press and release at the same point is not a selection; it is handled as a
				// right click, which clears it.
				if (endPoint == startPoint) {
					MouseEventArgs e2 = new MouseEventArgs(MouseButtons.Right, e.Clicks, e.X, e.Y, e.Delta);
					OnMouseDownCore(e2);
				}
				else {

					// calculate the areas to repaint

					int startTimePoint = DisplayData.TimeToPoint(startPoint.X);
					int endTimePoint = DisplayData.TimeToPoint(endPoint.X);
					int startVoltagePoint = DisplayData.VoltageToPoint(startPoint.Y);
					int endVoltagePoint = DisplayData.VoltageToPoint(endPoint.Y);

					int temp;

					// Normalize so the rectangle has non-negative width and height whichever way
					// the user dragged.
					if (startTimePoint > endTimePoint) {
						temp = startTimePoint;
						startTimePoint = endTimePoint;
						endTimePoint = temp;
					}

					if (startVoltagePoint > endVoltagePoint) {
						temp = startVoltagePoint;
						startVoltagePoint = endVoltagePoint;
						endVoltagePoint = temp;
					}

					indicatorRect = new Rectangle(startTimePoint, startVoltagePoint, endTimePoint - startTimePoint, endVoltagePoint - startVoltagePoint);
					indicatorRect.Inflate(IndicatorRectOffset, IndicatorRectOffset);

					// add the rectangles where the edit cursors are drawn

					int offset = CornerMouseRectSize / 2;

					// Corners in order: start/start, end/start, start/end, end/end in screen
					// coordinates after normalizing.
					cornerRects = new Rectangle[4];

					cornerRects[0] = new Rectangle(startTimePoint - offset, startVoltagePoint - offset, CornerMouseRectSize, CornerMouseRectSize);
					cornerRects[1] = new Rectangle(endTimePoint - offset, startVoltagePoint - offset, CornerMouseRectSize, CornerMouseRectSize);
					cornerRects[2] = new Rectangle(startTimePoint - offset, endVoltagePoint - offset, CornerMouseRectSize, CornerMouseRectSize);
					cornerRects[3] = new Rectangle(endTimePoint - offset, endVoltagePoint - offset, CornerMouseRectSize, CornerMouseRectSize);
				}

				OnCursorChanged(new CursorEventArgs(Theme.CursorSelect));
			}
		}

		/// <summary>
		/// Paints the tool specific content in the content area of the <see cref="Oscilloscope">Oscilloscope</see> screen.
		/// </summary>
		/// <param name="destBitmap">The destination bitmap onto which to draw the content.</param>
		/// <param name="destGraphics">The destination graphics context onto which to draw the content.</param>
		/// <param name="theme">The <see cref="OscilloscopeTheme">OscilloscopeTheme</see> from which to fetch colors and static images.</param>
		/// <param name="displayData">The <see cref="DisplayData">DisplayData</see> from which to fetch content relevant data.</param>
		protected override void OnPaintCore(Bitmap destBitmap, Graphics destGraphics, OscilloscopeTheme theme, DisplayData displayData) {
			// Only a finished or in-progress selection is drawn; a bare cursor position paints
			// nothing.
			if (endPoint.IsEmpty == false) {

				int startTimePoint = displayData.TimeToPoint(startPoint.X);
				int endTimePoint = displayData.TimeToPoint(endPoint.X);
				int startVoltagePoint = displayData.VoltageToPoint(startPoint.Y);
				int endVoltagePoint = displayData.VoltageToPoint(endPoint.Y);

				// Paint the rectangle

				ImageProcessing.PaintLineInverted(destBitmap, startTimePoint, startVoltagePoint, endTimePoint, startVoltagePoint, theme.SelectionPattern);
				ImageProcessing.PaintLineInverted(destBitmap, endTimePoint, startVoltagePoint, endTimePoint, endVoltagePoint, theme.SelectionPattern);
				ImageProcessing.PaintLineInverted(destBitmap, endTimePoint, endVoltagePoint, startTimePoint, endVoltagePoint, theme.SelectionPattern);
				ImageProcessing.PaintLineInverted(destBitmap, startTimePoint, endVoltagePoint, startTimePoint, startVoltagePoint, theme.SelectionPattern);

				if (cornerRectsVisible == true) {

					// Paint the edit cursors

					Brush edgeBrush = new SolidBrush(theme.SelectionPenCircle.Color);

					int offset = CornerPaintRectSize / 2;

					destGraphics.FillRectangle(edgeBrush, startTimePoint - offset, startVoltagePoint - offset, CornerPaintRectSize, CornerPaintRectSize); // upper left corner
					destGraphics.FillRectangle(edgeBrush, startTimePoint - offset, endVoltagePoint - offset, CornerPaintRectSize, CornerPaintRectSize); // lower left corner
					destGraphics.FillRectangle(edgeBrush, endTimePoint - offset, startVoltagePoint - offset, CornerPaintRectSize, CornerPaintRectSize); // upper right corner
					destGraphics.FillRectangle(edgeBrush, endTimePoint - offset, endVoltagePoint - offset, CornerPaintRectSize, CornerPaintRectSize); // lower right corner
				}
			}
		}


		/// <summary>
		/// endPoint empty means no selection; startPoint alone means a cursor readout.
		/// </summary>
		private void ResetMembers() {
			started = false;
			startPoint = PointD.Empty;
			endPoint = PointD.Empty;
			indicatorRect = Rectangle.Empty;
			cornerRects = new Rectangle[0];
			cornerRectsVisible = false;
			cornerRectHovered = false;
		}

		private bool IsCornerRectHovered(int x, int y) {
			foreach (Rectangle cornerRect in cornerRects) {
				if (cornerRect.Contains(x, y)) {
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Returns the corner opposite the hovered one: on each axis where the hovered corner lies
		/// on startPoint, the anchor takes endPoint's value, otherwise startPoint's.
		/// </summary>
		private PointD GetStartPoint(int x, int y) {
			PointD newStartPoint = PointD.Empty;

			int startTimePoint = this.DisplayData.TimeToPoint(startPoint.X);
			int startVoltagePoint = this.DisplayData.VoltageToPoint(startPoint.Y);

			foreach (Rectangle cornerRect in cornerRects) {
				if (cornerRect.Contains(x, y)) {
					// Compared in pixels, because the corner rectangles are stored in screen
					// coordinates.
					if (startTimePoint >= cornerRect.X && startTimePoint < cornerRect.Right) {
						newStartPoint.X = endPoint.X;
					}
					else {
						newStartPoint.X = startPoint.X;
					}

					if (startVoltagePoint >= cornerRect.Y && startVoltagePoint < cornerRect.Bottom) {
						newStartPoint.Y = endPoint.Y;
					}
					else {
						newStartPoint.Y = startPoint.Y;
					}

					break;
				}
			}

			return newStartPoint;
		}

		private void UpdateLabelCaption() {
			if (endPoint.IsEmpty) {
				Label.Caption = Localization.InfoPanelCursorPositionLabel;
			}
			else {
				Label.Caption = Localization.InfoPanelSelectionLabel;
			}
		}

		private void UpdateLabel() {
			// Empty text before any mouse position is known.
			if (startPoint.IsEmpty) {
				Label.Text = "";
			}
			else {
				if (endPoint.IsEmpty) {
					Label.Text = string.Format("{0}   |   {1}", OscilloscopeCore.GetScaledValue(startPoint.X, "m", "s",  3), OscilloscopeCore.GetScaledValue(startPoint.Y, "", "V", 3));
				}
				else {
					// Deltas are end minus start, so they are signed by drag direction, e.g. start
					// 2 ms, end 5 ms gives Δ 3 ms.
					Label.Text = string.Format("( {0} | {1} )   »   ( {2} | {3} )   ;   ( Δ {4} | Δ {5} )", OscilloscopeCore.GetScaledValue(startPoint.X, "m", "s", 3), OscilloscopeCore.GetScaledValue(startPoint.Y, "", "V", 3), OscilloscopeCore.GetScaledValue(endPoint.X, "m", "s", 3), OscilloscopeCore.GetScaledValue(endPoint.Y, "", "V", 3), OscilloscopeCore.GetScaledValue(endPoint.X - startPoint.X, "m", "s", 3), OscilloscopeCore.GetScaledValue(endPoint.Y - startPoint.Y, "", "V", 3));
				}
			}
		}
	}
}

/*
 * Lets the user place an upper voltage line with the left mouse button and a lower one with the
 * right button, and shows both values and their difference in the info label. A press starts a
 * drag and applies the first position at once. Each move converts the pointer to time and voltage,
 * may snap to a nearby local peak or trough of the trace, and requests a repaint. Peaks left
 * during a drag are remembered so the line does not snap back to them until release. A
 * double-click followed by release moves the line to the extreme of the visible time range.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Collections.Generic;

namespace PrireLin.Components.GUI.NativeControls.Oscilloscope.Tools
{
	public class VerticalMeasurement : OscilloscopeToolBase
	{
		public VerticalMeasurement()
		{

		}

		#region properties
		public override string ToolbarTooltip
		{
			get
			{
				// Localized text and themed image are used only once the tool is initialized;
				// before that the base values are returned.
				if (Initialized)
				{
					return Localization.ToolbuttonVertMeasurementTooltip;
				}
				else
				{
					return base.ToolbarTooltip;
				}
			}
		}

		public override Bitmap ToolbarImage
		{
			get
			{
				if (Initialized)
				{
					return Theme.ImageToolbuttonCursorVertSelection;
				}
				else
				{
					return base.ToolbarImage;
				}
			}
		}
		#endregion properties


		#region internals
		/// <summary>
		/// Largest vertical distance, in pixels, between pointer and peak for a snap.
		/// </summary>
		private const int VertSnapRangePx=5;
		/// <summary>
		/// Largest half-width of the search window in time units; snapping is switched off entirely
		/// once one pixel spans this much time.
		/// </summary>
		private const double HorzSnapRange = 0.002;
		private const double MaxHorzSnapRangePx = 25.0;

		/// <summary>
		/// True between a left or right press and its release; moves outside a drag are ignored.
		/// </summary>
		private bool started = false;
		/// <summary>
		/// Set by OnMouseDoubleClickCore and read and cleared by the next OnMouseUpCore.
		/// </summary>
		private bool doubleClickOccured = false;

		private double SnapRange
		{
			get
			{
				// 25 pixels' worth of time, capped at HorzSnapRange; e.g. 0.0001 per pixel gives
				// min(0.0025, 0.002) = 0.002, and 0.00001 per pixel gives 0.00025.
				return Math.Min(this.DisplayData.TimePerPixel * MaxHorzSnapRangePx, HorzSnapRange);
			}
		}

		private PointD cursorPos = PointD.Empty;
		private double upperVoltage = double.NaN;
		private double lowerVoltage = double.NaN;
		/// <summary>
		/// Time of the peak the line is snapped to now, or NaN when not snapped.
		/// </summary>
		private double snapTime = double.NaN;
		/// <summary>
		/// Peaks snapped to earlier in this drag and then left; candidates within 1e-6 of any of
		/// them are refused until mouse-up clears the list.
		/// </summary>
		private List<double> snapTimes = new List<double>();


		public override void Activate(bool returnFromGenericMode)
		{
			base.Activate(returnFromGenericMode);

			// Returning from generic mode keeps the lines and label as they were and only restores
			// the cursor.
			if (!returnFromGenericMode)
			{
				// NaN means no value yet (first activation or after Reset), so the line starts at
				// the data maximum; existing values are kept across activations.
				if (double.IsNaN(this.upperVoltage))
				{
					this.upperVoltage = DataStore.DisplayData.GetMaximumVoltage();
				}

				if (double.IsNaN(this.lowerVoltage))
				{
					this.lowerVoltage = DataStore.DisplayData.GetMinimumVoltage();
				}

				this.Label.Caption = Localization.InfoPanelVertMeasurementLabel;
				UpdateLabel();

				OnSelectionChanged(EventArgs.Empty);
			}

			OnCursorChanged(new CursorEventArgs(Theme.CursorVertSelection));
		}

		protected override void OnLocalizationChanged(System.ComponentModel.PropertyChangedEventArgs e)
		{
			base.OnLocalizationChanged (e);
			
			if (this.Active)
			{
				this.Label.Caption = Localization.InfoPanelVertMeasurementLabel;
			}
		}

		public override void Reset()
		{
			base.Reset();

			this.upperVoltage = double.NaN;
			this.lowerVoltage = double.NaN;
		}

		protected override void OnMouseDownCore(MouseEventArgs e)
		{
			if ((e.Button == MouseButtons.Left) || (e.Button == MouseButtons.Right))
			{
				// Set before calling the move handler, which ignores input unless started, so the
				// line jumps to the press position at once.
				this.started = true;
				OnMouseMoveCore(e);
				OnCursorChanged(new CursorEventArgs(Theme.CursorVertSelectionDrag));
			}
		}

		
		protected override void OnMouseMoveCore(MouseEventArgs e)
		{
			if (this.started)
			{
				// record last MouseMove position and last snapTime
				this.cursorPos = new PointD(this.DisplayData.PointToTime(e.X), this.DisplayData.PointToVoltage(e.Y));
				double movedVoltage = this.cursorPos.Y;

				double oldSnapTime = this.snapTime;
				this.snapTime = double.NaN;

				// Snapping is tried only for a time inside the data and when a pixel spans less
				// than HorzSnapRange of time.
				if (this.DataStore.DisplayData.IsValidTime(this.cursorPos.X) && (this.DisplayData.TimePerPixel < HorzSnapRange))
				{
					double snapVoltage = double.NaN;

					// determine snap voltage and snap time if closer than 5px

					double snapRange = this.SnapRange;
					// The window is clipped to the valid time range, so near the ends of the data
					// it is narrower on one side.
					double fromTime = this.DataStore.DisplayData.EnsureValidTime(this.cursorPos.X - snapRange);
					double toTime   = this.DataStore.DisplayData.EnsureValidTime(this.cursorPos.X + snapRange);

					if (e.Button == MouseButtons.Left)
					{
						snapVoltage = this.DataStore.DisplayData.GetMaximumVoltage(fromTime, toTime, out this.snapTime);
						// Refuses the maximum unless it lies strictly above the voltage at both
						// window edges (a real peak, not a slope) and within 5 pixels of the
						// pointer; e.g. at 0.01 V per pixel, a pointer at 1.00 V and a peak at
						// 1.07 V are 7 pixels apart, so there is no snap.
						if ((snapVoltage <= this.DataStore.DisplayData.TimeToVoltage(fromTime)) || (snapVoltage <= this.DataStore.DisplayData.TimeToVoltage(toTime)) || Math.Abs(movedVoltage - snapVoltage)/this.DisplayData.VoltagePerPixel > VertSnapRangePx)
						{
							this.snapTime = double.NaN;
						}
					}
					else if (e.Button == MouseButtons.Right)
					{
						snapVoltage = this.DataStore.DisplayData.GetMinimumVoltage(fromTime, toTime, out this.snapTime);
						// Mirror of the left-button test for a trough: the minimum must lie
						// strictly below both edge voltages and within 5 pixels.
						if ((snapVoltage >= this.DataStore.DisplayData.TimeToVoltage(fromTime)) || (snapVoltage >= this.DataStore.DisplayData.TimeToVoltage(toTime)) || Math.Abs(movedVoltage - snapVoltage)/this.DisplayData.VoltagePerPixel > VertSnapRangePx)
						{
							this.snapTime = double.NaN;
						}
					}

					// we have a candidate for snapping
					if (!double.IsNaN(this.snapTime))
					{
						// A peak already left in this drag is not snapped to again.
						foreach (double snapTime in this.snapTimes)
						{
							if (Math.Abs(snapTime - this.snapTime) < 1e-6)
							{
								this.snapTime = double.NaN;
								break;
							}
						}

						if (!double.IsNaN(this.snapTime))
						{
							movedVoltage = snapVoltage;
						}
					}
				}

				// add old snapTime to list                
				if (!double.IsNaN(oldSnapTime))
				{
					// The peak the line was on is recorded as left when this move does not snap or
					// snaps to a different time; staying on the same peak records nothing.
					if ((double.IsNaN(this.snapTime) || (Math.Abs(oldSnapTime - this.snapTime) > 1e-6)))
					{
						this.snapTimes.Add(oldSnapTime);
					}
				}

				// The left button moves only the upper line and the right button only the lower;
				// other buttons change no voltage but still refresh label and selection.
				if (e.Button == MouseButtons.Left)
				{
					this.upperVoltage = movedVoltage;
				}
				else if (e.Button == MouseButtons.Right)
				{
					this.lowerVoltage = movedVoltage;
				}

				UpdateLabel();
				OnSelectionChanged(EventArgs.Empty);
			}
		}

		protected override void OnMouseUpCore(MouseEventArgs e)
		{
			if (this.started)
			{
				this.started = false;
				// Forgets the snap state so the next drag can snap to any peak again.
				this.snapTime = double.NaN;
				this.snapTimes.Clear();

				if (doubleClickOccured)
				{
					if (e.Button == MouseButtons.Left)
					{
						// After a double-click, the released button's line jumps to the extreme of
						// the visible time range, clipped to valid data times.
						this.upperVoltage = this.DataStore.DisplayData.GetMaximumVoltage(this.DataStore.DisplayData.EnsureValidTime(this.DisplayData.LeftTime), this.DataStore.DisplayData.EnsureValidTime(this.DisplayData.RightTime));
						UpdateLabel();
						OnSelectionChanged(EventArgs.Empty);
					}
					else if (e.Button == MouseButtons.Right)
					{
						this.lowerVoltage = this.DataStore.DisplayData.GetMinimumVoltage(this.DataStore.DisplayData.EnsureValidTime(this.DisplayData.LeftTime), this.DataStore.DisplayData.EnsureValidTime(this.DisplayData.RightTime));
						UpdateLabel();
						OnSelectionChanged(EventArgs.Empty);
					}
				}

				OnCursorChanged(new CursorEventArgs(Theme.CursorVertSelection));
			}

			// Cleared on every release, even outside a drag, so one double-click affects only the
			// release that follows it.
			doubleClickOccured = false;
		}

		protected override void OnMouseDoubleClickCore()
		{
			doubleClickOccured = true;
		}



		protected override void OnPaintCore(Bitmap destBitmap, Graphics destGraphics, OscilloscopeTheme theme, DisplayData displayData)
		{
			// A NaN line (never set, or after Reset) is not drawn.
			if (!double.IsNaN(this.upperVoltage))
			{
				int y = displayData.VoltageToPoint(this.upperVoltage);
				ImageProcessing.PaintLineInverted(destBitmap, 0, y, destBitmap.Width-1, y, theme.SelectionPattern);
				Color color = theme.AnalysisMarkerPen.Color;
				// Rows 5, 3 and 1 pixels wide below the upper line form a triangle pointing down;
				// the lower line's triangle sits above it and points up, so both point into the
				// band when upper is above lower.
				ImageProcessing.PaintLine(destBitmap, 2, y+2, 6, y+2, color, null);
				ImageProcessing.PaintLine(destBitmap, 3, y+3, 5, y+3, color, null);
				ImageProcessing.PaintLine(destBitmap, 4, y+4, 4, y+4, color, null);
			}

			if (!double.IsNaN(this.lowerVoltage))
			{
				int y = displayData.VoltageToPoint(this.lowerVoltage);
				ImageProcessing.PaintLineInverted(destBitmap, 0, y, destBitmap.Width-1, y, theme.SelectionPattern2);
				Color color = theme.AnalysisMarkerPen.Color;
				ImageProcessing.PaintLine(destBitmap, 2, y-2, 6, y-2, color, null);
				ImageProcessing.PaintLine(destBitmap, 3, y-3, 5, y-3, color, null);
				ImageProcessing.PaintLine(destBitmap, 4, y-4, 4, y-4, color, null);
			}
		}
		#endregion internals


		#region helpers
		private void UpdateLabel()
		{
			// Order is lower, upper, then upper minus lower, so the difference is negative when
			// the lower line is dragged above the upper one.
			this.Label.Text = String.Format("{0}   »   {1}   ;   Δ {2}",
				OscilloscopeCore.GetScaledValue(this.lowerVoltage, "", "V", 3),
				OscilloscopeCore.GetScaledValue(this.upperVoltage, "", "V", 3),
				OscilloscopeCore.GetScaledValue(this.upperVoltage - this.lowerVoltage, "", "V", 3));
		}
		#endregion helpers
	}
}

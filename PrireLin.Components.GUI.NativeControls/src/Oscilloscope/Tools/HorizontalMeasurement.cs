/*
 * Places two vertical time markers, the left button setting the left marker and the right button
 * the right one, and shows both times and their difference. During a drag the marker follows the
 * mouse. Near the screen edges a timer autoscrolls and moves both the view and the marker. At fine
 * zoom, near the vertical center, the marker snaps to the nearest zero crossing. Crossings already
 * passed in one drag are remembered so the marker can move past them, and mouse up clears that
 * memory. Shift+Ctrl+X cuts the data between the markers and resets them to the full range.
 */
using System;
using System.Collections.Generic;
using PrireLin.Components.GUI.NativeControls.AdvancedTooltip;
using System.Drawing;
using System.Windows.Forms;

namespace PrireLin.Components.GUI.NativeControls.Oscilloscope.Tools
{
    public class HorizontalMeasurement : OscilloscopeToolBase
    {
        private const int VertSnapRangePx = 40;
        /// <summary>
        /// Caps the zero-crossing search window, in seconds. Snapping is also off unless time per
        /// pixel is below this value.
        /// </summary>
        private const double HorzSnapRange = 0.004d;
        /// <summary>
        /// Half-height in pixels of the band around the vertical center where snapping works. It is
        /// also the pixel width that sets the search window before the cap.
        /// </summary>
        private const double MaxHorzSnapRangePx = 40.0d;

        private bool started;
        /// <summary>
        /// Marker times in seconds; NaN means unset, and Activate fills unset markers with the full
        /// range.
        /// </summary>
        private double leftTime = double.NaN;
        private double rightTime = double.NaN;
        private PointD cursorPos = PointD.Empty;
        /// <summary>
        /// Zero crossing the dragged marker sits on now, or NaN.
        /// </summary>
        private double snapTime = double.NaN;
        /// <summary>
        /// Crossings the marker has left during the current drag; they are skipped as snap targets
        /// until mouse up.
        /// </summary>
        private List<double> snapTimes = new List<double>();
        /// <summary>
        /// Tracks the cursor shown so that cursor events fire only on a change between snap and
        /// drag cursors.
        /// </summary>
        private bool snapCursorVisible;

        public HorizontalMeasurement()
        {

        }

        public override string ToolbarTooltip
        {
            get
            {
                if (Initialized)
                    return Localization.ToolbuttonHorzMeasurementTooltip;
                return base.ToolbarTooltip;
            }
        }

        public override Bitmap ToolbarImage
        {
            get
            {
                if (Initialized)
                    return Theme.ImageToolbuttonCursorHorzSelection;
                return base.ToolbarImage;
            }
        }

        private double SnapRange
        {
            get
            {
                // Example: at 50 µs per pixel, 40 pixels is 2 ms, below the 4 ms cap, so the
                // window is 2 ms. At 200 µs per pixel, 8 ms is capped to 4 ms.
                return Math.Min(DisplayData.TimePerPixel * MaxHorzSnapRangePx, HorzSnapRange);
            }
        }

        public override void Activate(bool returnFromGenericMode)
        {
            base.Activate(returnFromGenericMode);
            if (!returnFromGenericMode)
            {
                // Markers keep earlier positions across activations; only unset ones default to 0
                // and to the data length.
                if (double.IsNaN(leftTime))
                    leftTime = 0.0d;

                if (double.IsNaN(rightTime))
                    rightTime = DataStore.DisplayData.TimeLength;

                this.Label.Caption = Localization.InfoPanelHorzMeasurementLabel;
                UpdateLabel();
                OnSelectionChanged(EventArgs.Empty);
            }

            OnCursorChanged(new CursorEventArgs(Theme.CursorHorzSelection));
        }

        protected override void OnLocalizationChanged(System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.OnLocalizationChanged(e);
            if (Active)
            {
                this.Label.Caption = Localization.InfoPanelHorzMeasurementLabel;
            }
        }

        public override void Reset()
        {
            base.Reset();
            leftTime = double.NaN;
            rightTime = double.NaN;
        }

        protected override void OnMouseDownCore(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left || e.Button == MouseButtons.Right)
            {
                started = true;
                OnCursorChanged(new CursorEventArgs(Theme.CursorHorzSelectionDrag));
                // Treating the press as a first move makes the marker jump to the pointer at once.
                OnMouseMoveCore(e);
            }
        }

        protected override void OnMouseMoveCore(MouseEventArgs e)
        {
            if (started)
            {
                cursorPos = new PointD(DisplayData.PointToTime(e.X), DisplayData.PointToVoltage(e.Y));

                bool cursorVisible = false;
                // Check for autoscroll
                double step = double.NaN;
                // Autoscroll is considered only while the mouse is within the screen height. Left
                // of 0 or beyond the width gives a large step, and within 10 pixels of an edge a
                // small one. A step that would leave the valid time range is dropped. With no
                // step, the NaN sum is never equal to anything, so step stays NaN.
                if (e.Y >= 0 && e.Y < DisplayData.ScreenHeight)
                {
                    if (e.X < 0)
                        step = -DisplayData.LargeStep;
                    else if (e.X < 10)
                        step = -DisplayData.SmallStep;
                    else if (e.X > DisplayData.ScreenWidth)
                        step = DisplayData.LargeStep;
                    else if (e.X > DisplayData.ScreenWidth - 10)
                        step = DisplayData.SmallStep;

                    // Check for last valid point
                    if ((DisplayData.CurrentTime + step) != DataStore.DisplayData.EnsureValidTime(DisplayData.CurrentTime + step))
                        step = double.NaN;
                }

                // A running scroll with the same step is not restarted; only its start point is
                // updated, so the tick uses the latest mouse x.
                if (!double.IsNaN(step))
                {
                    // Start or continue autoscroll
                    if (!AutoScroll.Active || AutoScroll.Step != step)
                        AutoScroll.Start(50, AutoScroll_Tick, new Point(e.X, e.Y), step);
                    else
                        AutoScroll.StartPoint = new Point(e.X, e.Y);
                }
                else
                {
                    // Stop autoscroll
                    AutoScroll.Stop();

                    // Begins as the raw mouse time and is replaced if a snap point is accepted.
                    double timeToSet = cursorPos.X;
                    // The previous snap point is kept so that leaving it can be recorded below.
                    double lastSnapTime = snapTime;
                    snapTime = double.NaN;

                    // Cursor snap on
                    if ((DataStore.DisplayData.IsValidTime(timeToSet) &&
                         DisplayData.TimePerPixel < HorzSnapRange))
                    {
                        // Snapping works only within 40 pixels above or below the vertical screen
                        // center.
                        if (e.Y >= DisplayData.VerticalScreenCenter - MaxHorzSnapRangePx &&
                            e.Y <= DisplayData.VerticalScreenCenter + MaxHorzSnapRangePx)
                        {
                            cursorVisible = true;
                            double zeroCrossingSearchRange = SnapRange;
                            // Two searches cover the clamped window before the mouse time and the
                            // clamped window after it; either may return NaN when no crossing is
                            // found.
                            double prevZeroCrossing = DataStore.DisplayData.GetZeroCrossing(
                                DataStore.DisplayData.EnsureValidTime(timeToSet - zeroCrossingSearchRange),
                                DataStore.DisplayData.EnsureValidTime(timeToSet), true);
                            double nextZeroCrossing = DataStore.DisplayData.GetZeroCrossing(
                                DataStore.DisplayData.EnsureValidTime(timeToSet),
                                DataStore.DisplayData.EnsureValidTime(timeToSet + zeroCrossingSearchRange), false);
                            if (!double.IsNaN(prevZeroCrossing) || !double.IsNaN(nextZeroCrossing))
                            {
                                // Zero crossing was found
                                if (!double.IsNaN(prevZeroCrossing) && !double.IsNaN(nextZeroCrossing))
                                {
                                    // The nearer crossing wins, and a tie goes to the later one.
                                    // Example: at 1.000 s with crossings at 0.998 and 1.001, the
                                    // later one is 0.001 away and is chosen.
                                    if (timeToSet - prevZeroCrossing < nextZeroCrossing - timeToSet)
                                        snapTime = prevZeroCrossing;
                                    else
                                        snapTime = nextZeroCrossing;
                                }
                                else if (!double.IsNaN(prevZeroCrossing))
                                    snapTime = prevZeroCrossing;
                                else
                                    snapTime = nextZeroCrossing;

                                // Check if position already has been added (end of loop)
                                foreach (double snapTimePrev in snapTimes)
                                {
                                    // A crossing within 1 µs of one already left is rejected, so
                                    // the marker can pass it instead of sticking.
                                    if (Math.Abs(snapTimePrev - snapTime) < 0.000001d)
                                    {
                                        snapTime = double.NaN;
                                        break;
                                    }
                                }
                                // If the candidate was rejected, the raw mouse time is used.
                                if (!double.IsNaN(snapTime))
                                    timeToSet = snapTime;
                            }
                        }
                    }

                    // Unset last snapped setting
                    if (!double.IsNaN(lastSnapTime))
                    {
                        // A snap point is recorded as left once the marker has no snap point or a
                        // different one. Staying on the same point records nothing.
                        if (double.IsNaN(snapTime) || Math.Abs(lastSnapTime - snapTime) > 0.000001d)
                            snapTimes.Add(lastSnapTime);
                    }

                    // Set new cursor position
                    if (e.Button == MouseButtons.Left)
                        leftTime = timeToSet;
                    else if (e.Button == MouseButtons.Right)
                        rightTime = timeToSet;

                    // Only the marker for the pressed button changes, but the label and selection
                    // event are refreshed on every move without autoscroll.
                    UpdateLabel();
                    OnSelectionChanged(EventArgs.Empty);
                }

                // Snap Cursor
                if (cursorVisible != this.snapCursorVisible)
                {
                    // Switches between snap and drag cursors whenever the pointer enters or leaves
                    // the snap band.
                    if (cursorVisible)
                        OnCursorChanged(new CursorEventArgs(Theme.CursorHorzSelectionSnap));
                    else
                        OnCursorChanged(new CursorEventArgs(Theme.CursorHorzSelectionDrag));
                    this.snapCursorVisible = cursorVisible;
                }
            }
        }

        private void AutoScroll_Tick()
        {
            // The next step would leave the valid range, so scrolling stops instead of being
            // clamped.
            double newCurrentTime = DisplayData.CurrentTime + AutoScroll.Step;

            // Stop at end
            if (newCurrentTime != DataStore.DisplayData.EnsureValidTime(newCurrentTime))
            {
                this.AutoScroll.Stop();
                return;
            }

            // Set necessary data (take start time due to tick delay)
            double timeToSet = DisplayData.PointToTime(AutoScroll.StartPoint.X) + AutoScroll.Step;
            // Tick callbacks get no mouse arguments, so the live button state chooses which marker
            // moves. Its new time is taken at the stored mouse x before the view shifts.
            if (Control.MouseButtons == MouseButtons.Left)
                this.leftTime = timeToSet;
            else if (Control.MouseButtons == MouseButtons.Right)
                this.rightTime = timeToSet;

            // Update
            UpdateLabel();

            // The view is moved after the marker is set, so the marker stays at the same screen
            // position while the data scrolls under it.
            DisplayData.CurrentTime = newCurrentTime;
        }

        protected override void OnMouseUpCore(MouseEventArgs e)
        {
            if (started)
            {
                // Clears all drag state, including the snap memory and autoscroll, so the next
                // drag starts fresh.
                started = false;
                this.snapTime = double.NaN;
                snapTimes.Clear();
                this.snapCursorVisible = false;
                this.AutoScroll.Stop();
                OnCursorChanged(new CursorEventArgs(Theme.CursorHorzSelection));
            }
        }

        protected override void OnKeyDownCore(KeyEventArgs e)
        {
            // Check for a control key combination for the cutting frame
            if (e.KeyData == (Keys.Shift | Keys.Control | Keys.X) && Control.MouseButtons == MouseButtons.None)
            {
                // Cut data
                double frameBeginTime = DataStore.DisplayData.EnsureValidTime(leftTime);
                double frameEndTime = DataStore.DisplayData.EnsureValidTime(rightTime);
                // The markers may be in either order, so they are swapped to make begin no later
                // than end.
                if (frameBeginTime > frameEndTime)
                {
                    double timeHelper = frameBeginTime;
                    frameBeginTime = frameEndTime;
                    frameEndTime = timeHelper;
                }

                // Floor and ceiling widen the range outward to whole sample indices. Example: 10.3
                // and 20.6 give 10 and 21. Equal indices cut nothing.
                int frameBeginIndex = (int)Math.Floor(DataStore.DisplayData.TimeToIndex(frameBeginTime));
                int frameEndIndex = (int)Math.Ceiling(DataStore.DisplayData.TimeToIndex(frameEndTime));
                if (frameBeginIndex < frameEndIndex)
                {
                    DataStore.CutData(frameBeginIndex, frameEndIndex, false);

                    // Reset boundaries
                    leftTime = 0.0d;
                    // After a cut the markers span the whole remaining data again.
                    rightTime = DataStore.DisplayData.TimeLength;
                    OnSelectionChanged(EventArgs.Empty);
                }
            }
        }

        protected override void OnPaintCore(Bitmap destBitmap, Graphics destGraphics, OscilloscopeTheme theme, DisplayData displayData)
        {
            // Left vertical marker
            if (!double.IsNaN(leftTime))
            {
                // Line
                int x = displayData.TimeToPoint(leftTime);
                // A full-height line is drawn at the marker x with the first selection pattern;
                // the right marker uses the second pattern.
                ImageProcessing.PaintLineInverted(destBitmap, x, 0, x, destBitmap.Height - 1, theme.SelectionPattern);

                // Marker (upper)
                Color markerColor = Theme.AnalysisMarkerPen.Color;
                // Vertical strokes of 5, 3 and 1 pixels, moving right, form a small triangle at
                // the top pointing away from the left marker. The right marker mirrors it to the
                // left.
                ImageProcessing.PaintLine(destBitmap, x + 2, 2, x + 2, 2 + 4, markerColor);
                ImageProcessing.PaintLine(destBitmap, x + 3, 3, x + 3, 3 + 2, markerColor);
                ImageProcessing.PaintLine(destBitmap, x + 4, 4, x + 4, 4 + 0, markerColor);
            }

            // Right vertical marker
            if (!double.IsNaN(rightTime))
            {
                // Line
                int x = displayData.TimeToPoint(rightTime);
                ImageProcessing.PaintLineInverted(destBitmap, x, 0, x, destBitmap.Height - 1, theme.SelectionPattern2);

                // Marker
                Color markerColor = Theme.AnalysisMarkerPen.Color;
                ImageProcessing.PaintLine(destBitmap, x - 2, 2, x - 2, 2 + 4, markerColor);
                ImageProcessing.PaintLine(destBitmap, x - 3, 3, x - 3, 3 + 2, markerColor);
                ImageProcessing.PaintLine(destBitmap, x - 4, 4, x - 4, 4 + 0, markerColor);
            }
        }

        private void UpdateLabel()
        {
            // Shows left time, right time and their difference, each scaled to three digits. The
            // difference is negative when the right marker lies before the left one.
            this.Label.Text = string.Format("{0}   »   {1}   ;   Δ {2}",
                OscilloscopeCore.GetScaledValue(leftTime, "m", "s", 3),
                OscilloscopeCore.GetScaledValue(rightTime, "m", "s", 3),
                OscilloscopeCore.GetScaledValue(rightTime - leftTime, "m", "s", 3));
        }
    }
}

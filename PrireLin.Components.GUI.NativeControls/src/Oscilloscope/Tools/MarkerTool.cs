/*
 * Places one marker on the displayed trace and shows its time and voltage in the tool's info
 * label. A MarkerState field drives a state machine. A plain left-drag moves the marker and snaps
 * it to a local peak. While Ctrl and Shift are held, special states snap it to whole sample
 * indices and let the user drag a sample's value up or down, then write it back with SetData. The
 * mouse and key handlers switch state and cursor, and OnMouseMoveCore recomputes markerPoint. Each
 * change calls UpdateLabel and OnSelectionChanged, and OnPaintCore draws the result.
 */
using System;
using PrireLin.Components.GUI.NativeControls;
using System.Windows.Forms;
using System.Drawing;

namespace PrireLin.Components.GUI.NativeControls.Oscilloscope.Tools
{
    public class MarkerTool : OscilloscopeToolBase
    {
        /// <summary>
        /// Idle and Dragging are the normal modes. The Special states hold only while Ctrl+Shift is
        /// down: SpecialIdleHovered means the pointer is over the marker dot, and SpecialEditing
        /// means its value is being dragged vertically.
        /// </summary>
        enum MarkerState : int
        {
            Idle,
            Dragging,

            SpecialIdle,
            SpecialIdleHovered,
            SpecialDragging,
            SpecialEditing
        }

        private MarkerState markerState;
        /// <summary>
        /// X holds a data index and Y a data value, never screen pixels; Empty means no marker is
        /// placed.
        /// </summary>
        private PointD markerPoint = PointD.Empty;

        public MarkerTool()
        {
        }

        #region Properties

        public override string ToolbarTooltip { get { return Initialized ? Localization.ToolbuttonSelectPointTooltip : base.ToolbarTooltip; } }

        public override Bitmap ToolbarImage { get { return Initialized ? Theme.ImageToolbuttonCursorGraphMarker : base.ToolbarImage; } }

        #endregion

        #region Activation Methods

        public override void Activate(bool returnFromGenericMode)
        {
            base.Activate(returnFromGenericMode);
            // When returning from generic mode, the caption, label and selection are left as they
            // were; only the cursor is set again.
            if (!returnFromGenericMode)
            {
                base.Label.Caption = Localization.InfoPanelMarkerPositionLabel;
                UpdateLabel();
                OnSelectionChanged(EventArgs.Empty);
            }
            OnCursorChanged(new CursorEventArgs(Theme.CursorHorzSelection));
        }

        public override void Deactivate(bool switchToGenericMode)
        {
            base.Deactivate(switchToGenericMode);
            if (!switchToGenericMode)
            {
                // An edit still in progress is dropped by reloading Y from the stored data for the
                // marker's index.
                if (markerState == MarkerState.SpecialEditing)
                {
                    markerPoint.Y = DataStore.DisplayData.IndexToValue(markerPoint.X);
                }
                markerState = MarkerState.Idle;
            }
        }

        #endregion

        #region Event Handling Methods

        protected override void OnLocalizationChanged(System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.OnLocalizationChanged(e);
            // The caption is rewritten only while active, because Activate sets it again anyway.
            if (this.Active)
            {
                base.Label.Caption = Localization.InfoPanelMarkerPositionLabel;
            }
        }

        #endregion

        #region Reset

        public override void Reset()
        {
            base.Reset();
            ResetAllMembers();
        }

        private void ResetAllMembers()
        {
            markerPoint = PointD.Empty;
            markerState = MarkerState.Idle;
        }

        #endregion

        #region Keyboard Handling

        protected override void OnKeyDownCore(KeyEventArgs e)
        {

            // By the Keys enum values, the first pattern is Shift pressed while Ctrl is held and
            // the second is Ctrl pressed while Shift is held. Either way, both modifiers end up
            // down.
            if (e.KeyData == (Keys.ShiftKey | Keys.Shift | Keys.Control) || e.KeyData == (Keys.LButton | Keys.ShiftKey | Keys.Shift | Keys.Control))
            {
                if (!DataStore.DisplayDataSet)
                {
                    // Special mode is entered only from Idle or Dragging, and only while
                    // DataStore.DisplayDataSet is false.
                    if (markerState != MarkerState.Idle && markerState != MarkerState.Dragging) return;
                    if (markerState == MarkerState.Idle) markerState = MarkerState.SpecialIdle;
                    else if (markerState == MarkerState.Dragging) markerState = MarkerState.SpecialDragging;
                    if (!markerPoint.IsEmpty)
                    {
                        // An existing marker is snapped to the nearest whole index and takes that
                        // sample's raw byte, because special mode works on individual samples.
                        markerPoint.X = OscilloscopeCore.Round(markerPoint.X);
                        markerPoint.Y = DataStore.DisplayData.Data[(int)markerPoint.X];
                    }
                    UpdateLabel();
                    OnSelectionChanged(EventArgs.Empty);
                    return;
                }
            }
            // Any other key pressed during a special state leaves it through the key-up path.
            if (markerState != MarkerState.Idle && markerState != MarkerState.Dragging)
            {
                OnKeyUpCore(new KeyEventArgs(Keys.None));
            }
        }

        #endregion

        #region Mouse Handling

        protected override void OnMouseDownCore(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                // Left press moves into the matching drag or edit state; the direct
                // OnMouseMoveCore call then places the marker at the press point immediately.
                if (markerState == MarkerState.Idle)
                {
                    markerState = MarkerState.Dragging;
                    OnCursorChanged(new CursorEventArgs(Theme.CursorHorzSelectionDrag));
                }
                else if (markerState == MarkerState.SpecialIdle)
                {
                    markerState = MarkerState.SpecialDragging;
                    OnCursorChanged(new CursorEventArgs(Theme.CursorHorzSelectionDrag));
                }
                else if (markerState == MarkerState.SpecialIdleHovered)
                {
                    markerState = MarkerState.SpecialEditing;
                }
                OnMouseMoveCore(e);
            }
            else if (e.Button == MouseButtons.Right && !markerPoint.IsEmpty)
            {
                ResetAllMembers();
                UpdateLabel();
                OnSelectionChanged(EventArgs.Empty);
                OnCursorChanged(new CursorEventArgs(Theme.CursorHorzSelection));
            }
        }

        protected override void OnMouseMoveCore(MouseEventArgs e)
        {
            PointD oldMarkerPoint = markerPoint;
            // The pointer's x position is converted to a time and clamped to the valid data range.
            double markerTime = DataStore.DisplayData.EnsureValidTime(this.DisplayData.PointToTime(e.X));
            if (markerState == MarkerState.Dragging)
            {
                markerPoint = new PointD(markerTime, double.NaN);

                // A window one pixel wide, centred on the pointer, is searched for a peak so the
                // marker snaps to a visible extreme. If clamping at the data edges collapses the
                // window (time1 >= time2), the marker keeps the raw pointer time.
                double time1 = DataStore.DisplayData.EnsureValidTime(markerTime - this.DisplayData.TimePerPixel / 2);
                double time2 = DataStore.DisplayData.EnsureValidTime(markerTime + this.DisplayData.TimePerPixel / 2);
                if (time1 < time2)
                {
                    double min, max;
                    double maxValue = DataStore.DisplayData.GetMaximumVoltage(time1, time2, out min);
                    double minValue = DataStore.DisplayData.GetMinimumVoltage(time1, time2, out max);
                    double voltage1 = DataStore.DisplayData.TimeToVoltage(time1);
                    double voltage2 = DataStore.DisplayData.TimeToVoltage(time2);
                    // When the window's maximum is not below either edge voltage, X takes the out
                    // value from GetMaximumVoltage. When the minimum is not above either edge, X
                    // takes the out value from GetMinimumVoltage. A positive maximum tries the
                    // maximum first; otherwise the minimum is tried first.
                    if (maxValue > 0)
                    {
                        if (maxValue >= voltage1 && maxValue >= voltage2)
                            markerPoint.X = min;
                        else if (minValue <= voltage1 && minValue <= voltage2)
                            markerPoint.X = max;
                    }
                    else
                    {
                        if (minValue <= voltage1 && minValue <= voltage2)
                            markerPoint.X = max;
                        else if (maxValue >= voltage1 && maxValue >= voltage2)
                            markerPoint.X = min;
                    }
                }

                // Until here X held a time; it is turned into an index, and Y is read at that
                // index.
                markerPoint.X = DataStore.DisplayData.TimeToIndex(markerPoint.X);
                markerPoint.Y = DataStore.DisplayData.IndexToValue(markerPoint.X);
            }
            else if (markerState == MarkerState.SpecialDragging)
            {
                // Special dragging rounds to a whole index and reads the raw byte, so X and Y are
                // exact sample coordinates.
                int index = (int)OscilloscopeCore.Round(DataStore.DisplayData.TimeToIndex(markerTime));
                markerPoint = new PointD(index, DataStore.DisplayData.Data[index]);
            }
            else if (markerState == MarkerState.SpecialEditing)
            {
                // Only Y follows the pointer. The pointer's y position is clamped to the valid
                // voltage range, converted to a data value and rounded to an integer, while X
                // stays on the chosen sample.
                markerPoint.Y = (int)OscilloscopeCore.Round(DataStore.DisplayData.VoltageToValue(
                    DataStore.DisplayData.EnsureValidVoltage(this.DisplayData.PointToVoltage(e.Y))));
            }
            else if (markerState == MarkerState.SpecialIdle || markerState == MarkerState.SpecialIdleHovered)
            {
                // Hit box is a 7x7 square centred on the marker dot, from -3 to +3 pixels around
                // its screen point.
                Rectangle pointRect = new Rectangle(
                    this.DisplayData.TimeToPoint(DataStore.DisplayData.IndexToTime(markerPoint.X, true)) - 3,
                    this.DisplayData.VoltageToPoint(DataStore.DisplayData.ValueToVoltage(markerPoint.Y)) - 3,
                    7, 7
                );
                if (pointRect.Contains(e.X, e.Y))
                {
                    if (markerState == MarkerState.SpecialIdle)
                    {
                        markerState = MarkerState.SpecialIdleHovered;
                        OnCursorChanged(new CursorEventArgs(Cursors.SizeNS));
                    }
                }
                else
                {
                    if (markerState == MarkerState.SpecialIdleHovered)
                    {
                        markerState = MarkerState.SpecialIdle;
                        OnCursorChanged(new CursorEventArgs(Theme.CursorHorzSelection));
                    }
                }
            }
            // Label and selection are refreshed only when the marker actually moved, which limits
            // repaints during hover-only moves.
            if (markerPoint != oldMarkerPoint)
            {
                UpdateLabel();
                OnSelectionChanged(EventArgs.Empty);
            }
        }

        protected override void OnMouseUpCore(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                if (markerState == MarkerState.Dragging)
                {
                    markerState = MarkerState.Idle;
                    OnCursorChanged(new CursorEventArgs(Theme.CursorHorzSelection));
                }
                else if (markerState == MarkerState.SpecialDragging)
                {
                    markerState = MarkerState.SpecialIdle;
                    OnCursorChanged(new CursorEventArgs(Theme.CursorHorzSelection));
                }
                else if (markerState == MarkerState.SpecialEditing)
                {
                    // The edited value is written back as a single byte, and only when it differs
                    // from the stored sample.
                    if ((byte)markerPoint.Y != DataStore.DisplayData.Data[(int)markerPoint.X])
                    {
                        DataStore.DisplayData.SetData((int)markerPoint.X, new byte[] { (byte)markerPoint.Y });
                    }
                    markerState = MarkerState.SpecialIdleHovered;
                    // A synthetic move at the release point reruns the hover test, so the state
                    // and cursor drop back to SpecialIdle if the pointer is no longer over the
                    // dot.
                    OnMouseMoveCore(new MouseEventArgs(Control.MouseButtons, 0, e.X, e.Y, e.Delta));
                }
            }
        }

        protected override void OnKeyUpCore(KeyEventArgs e)
        {
            if (markerState != MarkerState.Idle && markerState != MarkerState.Dragging)
            {
                // Releasing during a special drag or edit continues as a normal drag with the
                // mouse still held. Y is reloaded from the data, which discards an unsaved edit;
                // any other special state returns to Idle.
                if (markerState == MarkerState.SpecialDragging || markerState == MarkerState.SpecialEditing)
                {
                    markerState = MarkerState.Dragging;
                    OnCursorChanged(new CursorEventArgs(Theme.CursorHorzSelectionDrag));
                    markerPoint.Y = DataStore.DisplayData.IndexToValue(markerPoint.X);
                    OnSelectionChanged(EventArgs.Empty);
                }
                else
                {
                    markerState = MarkerState.Idle;
                    OnCursorChanged(new CursorEventArgs(Theme.CursorHorzSelection));
                }
                UpdateLabel();
            }
            else if (Control.ModifierKeys == (Keys.Shift | Keys.Control))
            {
                OnKeyDownCore(new KeyEventArgs(Keys.Shift | Keys.Control));
            }
        }

        #endregion

        #region Painting

        private void UpdateLabel()
        {
            // With no marker, the label is emptied.
            if (markerPoint.IsEmpty) base.Label.Text = "";
            else
            {
                // Time and voltage are shown with scaled units ("s" and "V").
                string str = string.Format("{0}   |   {1}",
                        OscilloscopeCore.GetScaledValue(DataStore.DisplayData.IndexToTime(markerPoint.X, true), "m", "s", 3),
                        OscilloscopeCore.GetScaledValue(DataStore.DisplayData.ValueToVoltage(markerPoint.Y), "", "V", 3)
                    );
                // In the special states the raw integer index and value are appended, e.g. "[120 |
                // 87]".
                if (markerState != MarkerState.Idle && markerState != MarkerState.Dragging)
                {
                    str += string.Format("   [{0} | {1}]", (int)(markerPoint.X), (int)(markerPoint.Y));
                }
                base.Label.Text = str;
            }
        }

        protected override void OnPaintCore(Bitmap destBitmap, Graphics destGraphics, OscilloscopeTheme theme, DisplayData displayData)
        {
            if (!markerPoint.IsEmpty)
            {
                if (markerState == MarkerState.SpecialEditing)
                {
                    Point currPoint = new Point((int)markerPoint.X, (int)markerPoint.Y);
                    // During an edit that changes the value, inverted preview lines join the
                    // neighbouring samples to the edited point. The X > 0 and X < Size - 1 checks
                    // skip the missing neighbour at either end of the data.
                    if (currPoint.Y != DataStore.DisplayData.Data[currPoint.X])
                    {
                        if (currPoint.X > 0)
                        {
                            ImageProcessing.PaintLineInverted(destBitmap,
                                    this.DisplayData.TimeToPoint(DataStore.DisplayData.IndexToTime(currPoint.X - 1, true)),
                                    this.DisplayData.VoltageToPoint(DataStore.DisplayData.ValueToVoltage(DataStore.DisplayData.IndexToValue(currPoint.X - 1))),
                                    this.DisplayData.TimeToPoint(DataStore.DisplayData.IndexToTime(currPoint.X, true)),
                                    this.DisplayData.VoltageToPoint(DataStore.DisplayData.ValueToVoltage(currPoint.Y)),
                                    Theme.SelectionPattern
                                );
                        }
                        if (currPoint.X < DataStore.DisplayData.Size - 1)
                        {
                            ImageProcessing.PaintLineInverted(destBitmap,
                                    this.DisplayData.TimeToPoint(DataStore.DisplayData.IndexToTime(currPoint.X, true)),
                                    this.DisplayData.VoltageToPoint(DataStore.DisplayData.ValueToVoltage(currPoint.Y)),
                                    this.DisplayData.TimeToPoint(DataStore.DisplayData.IndexToTime(currPoint.X + 1, true)),
                                    this.DisplayData.VoltageToPoint(DataStore.DisplayData.ValueToVoltage(DataStore.DisplayData.IndexToValue(currPoint.X + 1))),
                                    Theme.SelectionPattern
                                );
                        }
                    }
                }
                // The marker dot is a 6x6 circle whose corner sits 3 pixels up and left of the
                // sample's screen point.
                destGraphics.DrawEllipse(
                        theme.SelectionPenCircle,
                        displayData.TimeToPoint(DataStore.DisplayData.IndexToTime(markerPoint.X, true)) - 3,
                        displayData.VoltageToPoint(DataStore.DisplayData.ValueToVoltage(markerPoint.Y)) - 3,
                        6, 6
                    );
            }
        }

        #endregion
    }
}

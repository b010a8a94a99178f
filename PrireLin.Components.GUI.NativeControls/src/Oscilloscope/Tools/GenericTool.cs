/*
 * Pans and zooms the oscilloscope view with mouse drag, double-click, wheel and keyboard. A left
 * press records the current time and the pointer's time offset from it. Later moves recompute
 * CurrentTime from those two values, so the trace follows the pointer, and a release ends the
 * drag. A double-click only sets a flag, and the next mouse-up turns it into a ZoomAt call at that
 * release's X position. Deactivate and Reset clear the drag and double-click state, so no drag
 * survives a tool switch.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace PrireLin.Components.GUI.NativeControls.Oscilloscope.Tools
{
    public class GenericTool : OscilloscopeToolBase
    {
        private bool started;
        private bool doubleClickOccured;
        /// <summary>
        /// NaN while no drag is running; both values are set together on a left press and read only
        /// while started is true.
        /// </summary>
        private double fixedTime = double.NaN;
        private double fixedTimeOffset = double.NaN;

        public GenericTool()
        {
        }

        public override void Activate(bool returnFromGenericMode)
        {
            base.Activate(returnFromGenericMode);
            OnCursorChanged(new CursorEventArgs(Theme.CursorMove));
        }

        public override void Deactivate(bool switchToGenericMode)
        {
            base.Deactivate(switchToGenericMode);
            started = false;
            fixedTime = double.NaN;
            fixedTimeOffset = double.NaN;
            doubleClickOccured = false;
        }

        public override void Reset()
        {
            base.Reset();
            started = false;
            fixedTime = double.NaN;
            fixedTimeOffset = double.NaN;
            doubleClickOccured = false;
        }

        protected override void OnMouseDownCore(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                started = true;
                fixedTime = DisplayData.CurrentTime;
                // Time under the pointer minus the current time, taken once at press time so the
                // grabbed point keeps its place while dragging.
                fixedTimeOffset = (DisplayData.PointToTime(e.X) - DisplayData.CurrentTime);
                OnCursorChanged(new CursorEventArgs(Theme.CursorMoving));
            }
        }

        protected override void OnMouseMoveCore(MouseEventArgs e)
        {
            if (started)
            {
                // Worked example: center 200, TimePerPixel 0.01, fixedTime 10, fixedTimeOffset
                // 0.5; moving to X 300 gives distance 1.0 and time 10 - (1.0 - 0.5) = 9.5, so
                // dragging right moves the view to earlier times.
                double distance = (e.X - DisplayData.HorizontalScreenCenter) * DisplayData.TimePerPixel;
                double time = fixedTime - (distance - fixedTimeOffset);
                // Clamped to the range 0 to TimeLength, so a drag past either end stops at the
                // boundary.
                DisplayData.CurrentTime = Math.Max(0.0, Math.Min(this.DataStore.DisplayData.TimeLength, time));
            }
        } 

        protected override void OnMouseUpCore(MouseEventArgs e)
        {
            // The zoom waits for the mouse-up so it can use that event's button and X; a
            // middle-button release still clears the flag without zooming.
            if (doubleClickOccured)
            {
                doubleClickOccured = false;
                if (e.Button == MouseButtons.Left || e.Button == MouseButtons.Right)
                {
                    ZoomManager.ZoomAt(e.X, e.Button == MouseButtons.Left);
                }
            }

            // Only a left press sets started, but a release of any button ends the drag.
            if (started)
            {
                started = false;
                OnCursorChanged(new CursorEventArgs(Theme.CursorMove));
            }
        }

        protected override void OnMouseDoubleClickCore()
        {
            doubleClickOccured = true;
        }

        protected override void OnMouseWheelCore(MouseEventArgs e)
        {
            // Requires Control alone: with Ctrl+Shift, the wheel scrolls instead of zooming.
            if (Control.ModifierKeys == Keys.Control)
            {
                if(e.X > 0 && e.X < DisplayData.ScreenWidth && e.Y > 0)
                {
                    // One notch is 120; a Delta of 240 gives 2 steps, 600 gives 5 but the loop
                    // caps it at 3, and 60 gives 0.5, which Convert.ToInt32 rounds to 0, so
                    // nothing happens.
                    int zoomSteps = Convert.ToInt32((float)e.Delta / 120);
                    for(int i = Math.Min(3, Math.Abs(zoomSteps)); i > 0; i--)
                    {
                        ZoomManager.ZoomAt(e.X, zoomSteps > 0);
                    }
                }
            }
            else
            {
                // A Delta of 120 moves back one LargeStep and -240 moves forward two; fractional
                // deltas give fractional steps before EnsureValidTime limits the result.
                double time = DisplayData.CurrentTime - (((float)e.Delta) / 120) * DisplayData.LargeStep;
                DisplayData.CurrentTime = this.DataStore.DisplayData.EnsureValidTime(time);
            }
        }

        protected override void OnKeyDownCore(KeyEventArgs e)
        {
            // KeyData includes modifiers, so Shift+Left or Ctrl+Home match no case.
            switch (e.KeyData)
            {
                case Keys.Left:
                case Keys.Up:
                    {
                        DisplayData.CurrentTime = this.DataStore.DisplayData.EnsureValidTime(DisplayData.CurrentTime - DisplayData.SmallStep);
                        break;
                    }
                case Keys.Right:
                case Keys.Down:
                    {
                        DisplayData.CurrentTime = this.DataStore.DisplayData.EnsureValidTime(DisplayData.CurrentTime + DisplayData.SmallStep);
                        break;
                    }
                case Keys.PageUp:
                    {
                        DisplayData.CurrentTime = this.DataStore.DisplayData.EnsureValidTime(DisplayData.CurrentTime - DisplayData.TimePerScreen);
                        break;
                    }
                case Keys.PageDown:
                    {
                        DisplayData.CurrentTime = this.DataStore.DisplayData.EnsureValidTime(DisplayData.CurrentTime + DisplayData.TimePerScreen);
                        break;
                    }
                case Keys.Home:
                    {
                        // Home and End set the bounds directly without going through
                        // EnsureValidTime.
                        DisplayData.CurrentTime = 0;
                        break;
                    }
                case Keys.End:
                    {
                        DisplayData.CurrentTime = this.DataStore.DisplayData.TimeLength;
                        break;
                    }
                case Keys.Add:
                case Keys.Oemplus:
                    {
                        this.ZoomManager.ZoomIn();
                        break;
                    }
                case Keys.Subtract:
                case Keys.OemMinus:
                    {
                        this.ZoomManager.ZoomOut();
                        break;
                    }
                case Keys.Multiply:
                    {
                        this.ZoomManager.Zoom1to1();
                        break;
                    }
                case Keys.Divide:
                    {
                        this.ZoomManager.ZoomViewAll();
                        break;
                    }
            }
        }

        /// <summary>
        /// This tool draws no overlay of its own.
        /// </summary>
        protected override void OnPaintCore(System.Drawing.Bitmap destBitmap, System.Drawing.Graphics destGraphics, OscilloscopeTheme theme, DisplayData displayData)
        {
        }
    }
}

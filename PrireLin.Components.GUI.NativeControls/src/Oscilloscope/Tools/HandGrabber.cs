/*
 * Pans the oscilloscope view horizontally by dragging and zooms on double click. A left press
 * stores the view time and the offset of the grabbed point from it. Each move then recomputes the
 * view time from the mouse position, clamped by the data store. Mouse up ends the drag and, after
 * a double click, zooms at the pointer for the left or right button. Every move also shows the
 * time and voltage under the cursor in the info label.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace PrireLin.Components.GUI.NativeControls.Oscilloscope.Tools
{
    public class HandGrabber : OscilloscopeToolBase
    {
        /// <summary>
        /// True from a left press until the next mouse up; moves scroll the view only while it is
        /// set.
        /// </summary>
        private bool started;
        /// <summary>
        /// Captured on a left press and set back to NaN by Reset.
        /// </summary>
        private double fixedTime = double.NaN;
        private double fixedTimeOffset = double.NaN;
        /// <summary>
        /// Set by a double click and consumed by the next mouse up.
        /// </summary>
        private bool doubleClickOccured;

        public HandGrabber()
        {
            
        }

        public override string ToolbarTooltip
        {
            get
            {
                // Until the tool is initialized, the base tooltip and image are returned instead
                // of localized or themed ones.
                if (Initialized)
                    return Localization.ToolbuttonSelectNoneTooltip;
                return base.ToolbarTooltip;
            }
        }

        public override Bitmap ToolbarImage
        {
            get
            {
                if (Initialized)
                    return Theme.ImageToolbuttonCursorMove;
                return base.ToolbarImage;
            }
        }

        public override void Activate(bool returnFromGenericMode)
        {
            base.Activate(returnFromGenericMode);
            // Returning from a generic mode keeps the label as it was. A fresh activation resets
            // the caption and text and announces a selection change.
            if (!returnFromGenericMode)
            {
                this.Label.Caption = Localization.InfoPanelCursorPositionLabel;
                this.Label.Text = "";
                OnSelectionChanged(EventArgs.Empty);
            }
            OnCursorChanged(new CursorEventArgs(Theme.CursorMove));
        }

        protected override void OnLocalizationChanged(System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.OnLocalizationChanged(e);
            if (Active)
            {
                this.Label.Caption = Localization.InfoPanelCursorPositionLabel;
            }
        }

        public override void Reset()
        {
            base.Reset();
            fixedTime = double.NaN;
            fixedTimeOffset = double.NaN;
        }

        protected override void OnMouseDownCore(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                started = true;
                fixedTime = DisplayData.CurrentTime;
                // Example: pressing at 2.5 s while the current time is 2.0 s stores an offset of
                // 0.5 s.
                fixedTimeOffset = DisplayData.PointToTime(e.X) - DisplayData.CurrentTime;
                OnCursorChanged(new CursorEventArgs(Theme.CursorMoving));
            }
        }

        protected override void OnMouseMoveCore(MouseEventArgs e)
        {
            // Do scrolling
            if (started)
            {
                // Time of the mouse relative to the screen center. Example: with fixedTime 2.0 and
                // offset 0.5, a mouse 0.7 s right of center gives newTime 2.0 - (0.7 - 0.5) = 1.8,
                // so dragging right moves the view 0.2 s earlier.
                double grabbedRelativeObjectAbsolute = (e.X - DisplayData.HorizontalScreenCenter) * DisplayData.TimePerPixel;
                double newTime = fixedTime - (grabbedRelativeObjectAbsolute - fixedTimeOffset);
                // Clamping keeps panning inside the valid time range.
                DisplayData.CurrentTime = DataStore.DisplayData.EnsureValidTime(newTime);
            }

            // Update cursor label
            Label.Text = string.Format("{0}   |   {1}",
                OscilloscopeCore.GetScaledValue(DisplayData.PointToTime(e.X), "m", "s", 3),
                OscilloscopeCore.GetScaledValue(DisplayData.PointToVoltage(e.Y), "", "V", 3));
        }

        protected override void OnMouseUpCore(MouseEventArgs e)
        {
            // Perform zooming on double click
            if (doubleClickOccured)
            {
                doubleClickOccured = false;
                // A release with any other button clears the flag without zooming.
                if (e.Button == MouseButtons.Left || e.Button == MouseButtons.Right)
                    ZoomManager.ZoomAt(e.X, e.Button == MouseButtons.Left);
            }

            // Stop scrolling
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

        /// <summary>
        /// Left empty because the tool draws nothing and only moves the view.
        /// </summary>
        protected override void OnPaintCore(Bitmap destBitmap, Graphics destGraphics, OscilloscopeTheme theme, DisplayData displayData)
        {
            
        }
    }
}

/*
 * Shows one tooltip at a time in a floating window. ShowTooltip keeps the template, measures its
 * caption and text, picks a screen location from the template's Position, and then shows or
 * repaints the window. PerformPaint reads the stored template again to draw the bold caption above
 * the text, both wrapped at TextWidth. Hiding clears the stored template, and while tooltips are
 * suspended every ShowTooltip call is refused.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace PrireLin.Components.GUI.NativeControls.AdvancedTooltip
{
    /// <summary>
    /// The window that shows one tooltip template at a time: its caption in bold above its text,
    /// wrapped at the template's maximum width, placed at the mouse, at a point or below the
    /// positioning control.
    /// </summary>
    internal class TooltipWindow : SolroTix.CodeProject.FloatingWindow
    {
        /// <summary>
        /// Used as the padding inside the border, the gap between caption and text, and part of the
        /// offset below the cursor.
        /// </summary>
        private const int Spacing = 4;
        private ITooltipTemplate template;
        private bool tooltipsSuspended;

        public TooltipWindow()
        {
            BackColor = SystemColors.Info;
            ForeColor = SystemColors.InfoText;
        }

        /// <summary>Gets or sets whether tooltips are kept hidden; suspending hides the one shown.</summary>
        public bool TooltipsSuspended
        {
            get { return tooltipsSuspended; }
            set
            {
                tooltipsSuspended = value;
                if (value)
                    HideTooltip();
            }
        }

        public bool ShowTooltip(ITooltipTemplate tooltipTemplate)
        {
            // The call returns false and leaves any shown tooltip unchanged when tooltips are
            // suspended, the template is null, or it has neither text nor caption.
            if (tooltipsSuspended || tooltipTemplate == null ||
                string.IsNullOrEmpty(tooltipTemplate.Text) && string.IsNullOrEmpty(tooltipTemplate.Caption))
                return false;

            template = tooltipTemplate;
            Size size = MeasureContent();
            Point location;
            switch (template.Position)
            {
                case TooltipPosition.Point:
                    // With a positioning control, PositioningPoint is in that control's client
                    // coordinates; without one it is used as a screen point.
                    location = template.PositioningControl != null
                        ? template.PositioningControl.PointToScreen(template.PositioningPoint)
                        : template.PositioningPoint;
                    break;
                case TooltipPosition.Control:
                    // The tooltip is placed just below the control's bottom-left corner, or at the
                    // cursor when no control is given.
                    location = template.PositioningControl != null
                        ? template.PositioningControl.PointToScreen(new Point(0, template.PositioningControl.Height))
                        : Cursor.Position;
                    break;
                default:
                    location = Cursor.Position;
                    // By default the tooltip sits below the cursor by half the cursor's height
                    // plus Spacing. Example: a 32-pixel cursor gives 16 + 4 = 20 pixels. With no
                    // current cursor the offset is 16.
                    location.Offset(0, Cursor.Current != null ? Cursor.Current.Size.Height / 2 + Spacing : 16);
                    break;
            }
            // The window is sized exactly to the measured content at the chosen location.
            Bounds = new Rectangle(location, size);
            Invalidate();
            if (!Visible)
                Show();
            return true;
        }

        public void HideTooltip(ITooltipTemplate tooltipTemplate)
        {
            // The window hides only if the given template is still the one shown, so a late hide
            // request for a replaced tooltip has no effect.
            if (tooltipTemplate == template)
                HideTooltip();
        }

        public void HideTooltip()
        {
            template = null;
            if (Visible)
                Hide();
        }

        private int TextWidth
        {
            // A maximum width of zero or less falls back to 400 for wrapping.
            get { return template.MaximumWidth > 0 ? template.MaximumWidth : 400; }
        }

        private Size MeasureContent()
        {
            Size size = Size.Empty;
            if (!string.IsNullOrEmpty(template.Caption))
            {
                using (Font bold = new Font(Font, FontStyle.Bold))
                    size = TextRenderer.MeasureText(template.Caption, bold, new Size(TextWidth, int.MaxValue), TextFormatFlags.WordBreak);
            }
            if (!string.IsNullOrEmpty(template.Text))
            {
                Size textSize = TextRenderer.MeasureText(template.Text, Font, new Size(TextWidth, int.MaxValue), TextFormatFlags.WordBreak);
                // The width is the larger of caption and text, and Spacing is added between them
                // only when a caption was measured. Example: a caption 80 by 15 and text 120 by 30
                // give 120 by 49.
                size = new Size(Math.Max(size.Width, textSize.Width), size.Height + (size.Height > 0 ? Spacing : 0) + textSize.Height);
            }
            // Each side gets Spacing of padding plus one pixel of border. Example: content 120 by
            // 49 gives a window 130 by 59.
            return new Size(size.Width + 2 * Spacing + 2, size.Height + 2 * Spacing + 2);
        }

        protected override void PerformPaint(PaintEventArgs e)
        {
            // The border is drawn even when there is no template to draw.
            e.Graphics.DrawRectangle(SystemPens.InfoText, 0, 0, Width - 1, Height - 1);
            if (template == null)
                return;
            int y = Spacing + 1;
            if (!string.IsNullOrEmpty(template.Caption))
            {
                using (Font bold = new Font(Font, FontStyle.Bold))
                {
                    // The caption is measured again with the same width and flags as
                    // MeasureContent, so it lands where the window size allowed for it.
                    Size captionSize = TextRenderer.MeasureText(template.Caption, bold, new Size(TextWidth, int.MaxValue), TextFormatFlags.WordBreak);
                    TextRenderer.DrawText(e.Graphics, template.Caption, bold, new Rectangle(Spacing + 1, y, captionSize.Width, captionSize.Height), ForeColor, TextFormatFlags.WordBreak);
                    y += captionSize.Height + Spacing;
                }
            }
            // The text gets the window's full inner width and the height remaining below the
            // caption.
            if (!string.IsNullOrEmpty(template.Text))
                TextRenderer.DrawText(e.Graphics, template.Text, Font, new Rectangle(Spacing + 1, y, Width - 2 * Spacing - 2, Height - y), ForeColor, TextFormatFlags.WordBreak);
        }
    }
}

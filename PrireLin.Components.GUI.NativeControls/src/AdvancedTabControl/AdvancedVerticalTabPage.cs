using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

using PrireLin.Components.GUI.NativeControls.AdvancedTabControl.Design;


namespace PrireLin.Components.GUI.NativeControls.AdvancedTabControl
{
    /// <summary>
    /// Represents a Tab page for an Advanced Tabcontrol.
    /// </summary>
    [Designer(typeof(AdvancedTabPageDesigner))]
    public class AdvancedVerticalTabPage : AdvancedTabPageBase
    {
        #region Construction

        /// <summary>
        /// Initializes a new Tabcard.
        /// </summary>
        public AdvancedVerticalTabPage() : base() { }

        #endregion

        #region Variables

        /// <summary>
        /// This is only updated while painting, and only when the close button fits. Until then it
        /// is Rectangle.Empty; after that it holds the last drawn position.
        /// </summary>
        private Rectangle closeButtonRect = Rectangle.Empty;
        /// <summary>
        /// A value of 0 means no maximum is set. Negative values are rejected by the setter.
        /// </summary>
        private int maxTabHeight = 0;
        /// <summary>
        /// Never null; the setter turns null into an empty string.
        /// </summary>
        private string additionalTabText = "";

        /// <summary>
        /// Built lazily from TabCaptionFont and cleared whenever the parent or the parent's font
        /// changes.
        /// </summary>
        private Font tabTextFont = null;
        
        
        /// <summary>
        /// The gap in pixels between the caption, the second line, the icon and the close button.
        /// Some painting offsets use the literal 3, which matches this value.
        /// </summary>
        private const int ElementSpacing = 3;

        
        #region Constants

        /// <summary>
        /// Reserved both above the tab content and as non-client padding below the page. Its value
        /// enters every tab height calculation.
        /// </summary>
        internal const  int OverlapSize         = 4;

        #endregion

        #endregion

        #region Accessors

        /// <summary>
        /// Gets the bounds of the close button in absolute coordinates.
        /// </summary>
        protected override Rectangle CloseButtonRect
        {
            get
            {
                return this.closeButtonRect;
            }
        }

        /// <summary>
        /// Gets whether the TabCard can be overlapped by another Tab.
        /// </summary>
        protected internal override bool CanOverlap
        {
            get
            {
                // Always true for this tab page type.
                return true;
            }
        }

        /// <summary>
        /// Gets or sets the maximum height for the tab cards.
        /// </summary>
        /// <exception cref="ArgumentOutOfRangeException"><paramref name="value"/> is less than zero.</exception>
        /// <remarks>
        /// The maximum height for the tab cards determines its maximum height.
        /// If this value is set to 0 (zero), the tab cards will have the same height as its parent.
        /// </remarks>
        [Category("Layout")]
        [DefaultValue(0)]
        public int MaximumTabHeight
        {
            get
            {
                return this.maxTabHeight;
            }
            set
            {
                if (value < 0)
                {
                    throw new ArgumentOutOfRangeException("MaximumTabHeight",
                        "Value has to be greater than or equal to 0."    );
                }

                // Layout and the change notification run only on a real change, so setting the
                // same value again costs nothing.
                if (value != this.maxTabHeight)
                {
                    this.maxTabHeight = value;
                    if (ParentTabControl != null)
                    {
                        // Without a parent there is nothing to lay out yet, but the property
                        // change is still reported.
                        ParentTabControl.PerformLayout(this, "MaximumTabHeight");
                    }
                    this.OnPropertiesChanged(new TabPagePropertyChangedEventArgs(this, "MaximumTabHeight"));
                }
            }
        }
        
        /// <summary>
        /// Gets or sets the additional text that is to draw inside the tab.
        /// </summary>
        [Category("Appearance")]
        [DefaultValue("")]
        public string AdditionalTabText
        {
            get
            {
                return this.additionalTabText;
            }
            
            set
            {
                // Normalising null to an empty string keeps the comparison below and the Length
                // checks during measuring and painting free of null cases.
                if (value == null)
                {
                    value = "";
                }

                if (value != this.additionalTabText)
                {
                    this.additionalTabText = value;
                    // A page that is not visible is not laid out again. The change is still
                    // reported through OnPropertiesChanged.
                    if ((this.ParentTabControl != null) && this.IsVisible)
                    {
                        this.ParentTabControl.PerformLayout(this, "AdditionalTabText");
                    }
                    this.OnPropertiesChanged(new TabPagePropertyChangedEventArgs(this, "AdditionalTabText"));
                }
            }
        }

        /// <summary>
        /// Gets the font used for <see cref="AdditionalTabText"/>.
        /// </summary>
        protected Font TabTextFont
        {
            get
            {
                if (this.tabTextFont == null)
                {
                    // The size is 80% of the caption font, rounded up, with the same unit and
                    // style. For example, 9pt gives ceil(7.2) = 8pt, and 8.25pt gives ceil(6.6) =
                    // 7pt.
                    this.tabTextFont = new Font(TabCaptionFont.FontFamily,
                                                (float) Math.Ceiling(TabCaptionFont.Size * 0.8f),
                                                TabCaptionFont.Style, TabCaptionFont.Unit,
                                                TabCaptionFont.GdiCharSet, TabCaptionFont.GdiVerticalFont);
                }

                return this.tabTextFont;
            }
        }

        #endregion

        #region Methods


        /// <summary>
        /// Resets cached font objects when the font of a parent control changes.
        /// </summary>
        /// <param name="e">An <see cref="EventArgs"/> object that contains event data.</param>
        protected override void OnParentFontChanged(EventArgs e)
        {
            // Clearing the cache makes the next TabTextFont access rebuild it from the new caption
            // font.
            this.tabTextFont = null;
            base.OnParentFontChanged(e);
        }

        /// <summary>
        /// Resets cached font objects when the parent property changes.
        /// </summary>
        /// <param name="e">An <see cref="EventArgs"/> object that contains event data.</param>
        protected override void OnParentChanged(EventArgs e)
        {
            this.tabTextFont = null;
            base.OnParentChanged(e);
        }


        /// <summary>
        /// Determines an absolute minimum height a <see cref="AdvancedVerticalTabPage"/> e.g. can have.
        /// </summary>
        /// <param name="usedFont">The <see cref="Font"/> to use in the tab cards.</param>
        /// <returns>See summary.</returns>
        internal static int GetAbsoluteMinimumTabSize(Font usedFont)
        {
            // The formula is OverlapSize + caption height + half the caption height. For a font
            // height of 13 this gives 4 + 13 + 6 = 23.
            int captionHeight = usedFont.Height;
            int selectedCaptionWidth = captionHeight / 2;

            int ret = OverlapSize;
            ret += captionHeight;
            ret += selectedCaptionWidth;

            return ret;
        }


        /// <summary>
        /// Returns the Non-Client-Size of the tab page when calculating the client area of the control.
        /// </summary>
        /// <param name="borderRect">
        /// The area containing the body of the tab control (the area below the tab bar) in client 
        /// coordinates.
        /// </param>
        /// <returns>
        /// The Non-Client-Size of the tab page when calculating the client area of the control.
        /// </returns>
        protected internal override Padding GetTabCardNCSize(Rectangle borderRect)
        {
            Padding ret = Padding.Empty;
            // Only the bottom is reserved, for the overlap below the tab. The other sides stay 0.
            ret.Bottom = OverlapSize;

            return ret;
        }


        /// <summary>
        /// Determines the minimum size of a tab card.
        /// </summary>
        /// <param name="borderRect">
        /// The area containing the body of the tab control (the area below the tab bar) in client 
        /// coordinates.
        /// </param>
        /// <returns>
        /// The preferred tab card size with width set to zero (0).
        /// </returns>
        protected internal override System.Drawing.Size GetPreferredTabCardSize(Rectangle borderRect)
        {
            // The text is always measured with the selected caption font, so a tab's height does
            // not change when its selection changes.
            Size captionSize         = TextRenderer.MeasureText(this.TabText, this.TabCaptionSelectedFont);
            // At least the font's line height is used, so an empty TabText still gets a full
            // caption row.
            int captionHeight        = Math.Max(captionSize.Height, this.TabCaptionSelectedFont.Height);
            // Half the caption height is the size of the diagonal cut at the bottom of the tab.
            int selectedCaptionWidth = captionHeight / 2;

            Size additionTextSize = Size.Empty;
            if (this.additionalTabText != null && this.additionalTabText.Length > 0)
            {
                // An empty second line adds nothing to the height, because Size.Empty has a height
                // of 0.
                additionTextSize = TextRenderer.MeasureText(this.additionalTabText, this.TabTextFont);
            }

            // h1 is the text column: overlap, caption, spacing, second line, overlap. For a
            // caption of 15 and a second line of 12 this gives 4 + 15 + 3 + 12 + 4 = 38.
            int h1 = OverlapSize;
            h1     += captionHeight + ElementSpacing + additionTextSize.Height;
            h1     += OverlapSize;

            // h3 is the icon column: overlap, then the image and the close button, each followed
            // by spacing, then room for the diagonal cut.
            int h3  = OverlapSize;
            if (this.Image != null)
            {
                h3 += this.Image.Height;
                h3 += ElementSpacing;
            }
            if (this.CloseImageVisible)
            {
                // ParentTabControl must be set whenever CloseImageVisible is true.
                h3 += this.ParentTabControl.TabCloseButtonImage.Height;
                h3 += ElementSpacing;
            }
            h3     += selectedCaptionWidth;

            // h4 is the minimum with no extra elements. It matches GetAbsoluteMinimumTabSize.
            int h4  = OverlapSize;
            h4     += captionHeight;
            h4     += selectedCaptionWidth;

            // The width is left at 0 for the layout to decide. The height is the tallest of the
            // three columns.
            return new Size(0, Math.Max(Math.Max(h1, h3), h4));
        }

        /// <summary>
        /// Handles the <see cref="AdvancedTabPageBase.PaintTabCard"/> event.
        /// </summary>
        /// <param name="g">The graphics object the owning Tab Card is drawn to.</param>
        /// <param name="isEnabled">Specifies whether the owning Tab Card is enabled.</param>
        /// <param name="isSelected">Specifies whether the owning Tab Card is selected.</param>
        protected override void OnPaintTabCard(Graphics g, bool isEnabled, bool isSelected)
        {
            // draw the border line
            Color borderColor = this.ParentTabControl.BorderColor;

            // select brush for interior
            Brush interior;
            Font captionFont;
            if (isSelected)
            {
                // The selected tab fades from the window colour into its own BackColor. The other
                // states use the parent's BackColor instead.
                interior   = new LinearGradientBrush(this.TabRectangle, SystemColors.Window,
                                                     this.BackColor, LinearGradientMode.Horizontal);
                captionFont = this.TabCaptionSelectedFont;
            }
            else if (!isEnabled)
            {
                interior   = new SolidBrush(this.ParentTabControl.BackColor);
                captionFont = this.TabCaptionFont;
            }
            else
            {
                Color start = this.ParentTabControl.BackColor;
                Color end   = SystemColors.Window;
                // This colour lies one third of the way from the parent back colour to the window
                // colour, per channel, truncated. For example, 240 to 255 gives 240 + 15/3 = 245.
                Color mid   = Color.FromArgb(start.R + (end.R - start.R) / 3, 
                                             start.G + (end.G - start.G) / 3, 
                                             start.B + (end.B - start.B) / 3);
                interior   = new LinearGradientBrush(this.TabRectangle, mid,
                                                     this.BackColor, LinearGradientMode.Horizontal);
                captionFont = this.TabCaptionFont;
            }

            Size captionSize         = TextRenderer.MeasureText(this.TabText, captionFont);
            // This must match the calculation in GetPreferredTabCardSize, or the drawn shape and
            // the measured height will differ.
            int captionHeight        = Math.Max(captionSize.Height, captionFont.Height);
            int selectedCaptionWidth = captionHeight / 2;
            // selectionMarker minus selectedCaptionWidth always equals ElementSpacing. The bottom
            // edge therefore lies ElementSpacing - 1 pixels below TabRectangle.Bottom, which makes
            // the tab overlap the area under it.
            int selectionMarker      = selectedCaptionWidth + ElementSpacing;

            // Erase the small aera used for clipping
            if (isSelected)
            {
                // Paints the right edge column, including the overlap below the tab, in the page
                // colour, so the selected tab joins the page body.
                g.DrawLine(new Pen(this.BackColor), this.TabRectangle.Right - 1, this.TabRectangle.Top, 
                                                    this.TabRectangle.Right - 1, this.TabRectangle.Bottom + (selectionMarker - selectedCaptionWidth) - 1);
            }

            // prepare rendering paths for border and filling of tab
            GraphicsPath borderLine    = new GraphicsPath();
            GraphicsPath borderFilling = new GraphicsPath();
            // The points trace a 2 pixel chamfer at the top left and a diagonal cut of
            // selectionMarker width at the bottom left. The right side is the page edge.
            Point[] polygon = new Point[]
                    {
                        /*1*/ new Point(this.TabRectangle.Right - 1, this.TabRectangle.Top)                            ,
                        /*2*/ new Point(this.TabRectangle.Left + 2, this.TabRectangle.Top)                            ,
                        /*3*/ new Point(this.TabRectangle.Left, this.TabRectangle.Top + 2)                            ,
                        /*4*/ new Point(this.TabRectangle.Left, this.TabRectangle.Bottom - selectedCaptionWidth - 1)  ,
                        /*5*/ new Point(this.TabRectangle.Left + selectionMarker, this.TabRectangle.Bottom + (selectionMarker - selectedCaptionWidth) - 1)  ,
                        /*6*/ new Point(this.TabRectangle.Right - 1, this.TabRectangle.Bottom + (selectionMarker - selectedCaptionWidth) - 1)  ,
                    };
            // The outline stays open, so no border is drawn along the right edge. Only the filling
            // path is closed.
            borderLine.AddLines(polygon);
            borderFilling.AddLines(polygon);
            borderFilling.CloseFigure();  // actually close the loop here instead of in the polygon
            // for border color don't close the loop.

            // fill interior
            g.FillPath(interior,   borderFilling);

            // draw border
            g.SmoothingMode = SmoothingMode.AntiAlias;
            g.DrawPath(new Pen(borderColor), borderLine);
            // Antialiasing applies only to the outline. It is reset so the images and text below
            // are drawn without it.
            g.SmoothingMode = SmoothingMode.Default;

            if (isSelected)
            {
                // A faint shadow (alpha 32) runs along the extended bottom edge of the selected
                // tab only, inset 2 pixels from the diagonal and from the right edge.
                Color shadowBorderColor = Color.FromArgb(32, Color.Black);
                g.DrawLine(new Pen(shadowBorderColor),
                           new Point(this.TabRectangle.Left + selectionMarker + 2, this.TabRectangle.Bottom + (selectionMarker - selectedCaptionWidth)),
                           new Point(this.TabRectangle.Right - 2, this.TabRectangle.Bottom + (selectionMarker - selectedCaptionWidth)));
            }

            // separate logic from layout
            Rectangle rectText        = this.TabRectangle;
            // The content is inset 3 pixels on each side and by OverlapSize at the top.
            rectText.X               += 3;
            rectText.Y               += OverlapSize;
            rectText.Width           -= 6;
            rectText.Height          -= OverlapSize;
            // if we are the selected tab make some small adaptions:
            if (isSelected)
            {
                // The selected tab's content is shifted 1 pixel right and down.
                rectText.X += 1;
                rectText.Y += 1;
            }

            int firstRowFreeSpace = rectText.Top;
            int columnWidth       = 0;
            // Is image visible?
            if (this.Image != null)
            {
                // The icon column is as wide as the wider of the image and the close button, so
                // both are centred on the same axis.
                columnWidth = Math.Max(columnWidth, this.Image.Width);
            }
            // Is close button visible?
            if (this.CloseImageVisible)
            {
                columnWidth = Math.Max(columnWidth, this.ParentTabControl.TabCloseButtonImage.Width);
            }
            // Is image visible?
            if (this.Image != null)
            {
                // Is there enough room in the first column to draw the image?
                Image cmpImage = this.Image;
                // The image is drawn only if it fits above the diagonal cut. Its height plus 3 is
                // consumed either way, so the close button position does not depend on whether the
                // image was drawn.
                if (rectText.Height - selectedCaptionWidth >= cmpImage.Height)
                {
                    if (!isEnabled)
                    {
                        // A disabled tab draws a converted copy of the image, not the original.
                        cmpImage = ImageProcessing.ConvertToDisabledR(cmpImage);
                    }

                    g.DrawImageUnscaled(cmpImage, rectText.Left + (columnWidth - cmpImage.Width) / 2,
                                                  firstRowFreeSpace);
                }
                firstRowFreeSpace += cmpImage.Height + 3;
            }

            // Is there enough room in the first column to draw the close button?
            if ((this.CloseImageVisible) && 
                (rectText.Height - (firstRowFreeSpace - rectText.Top) - selectedCaptionWidth >=
                this.ParentTabControl.TabCloseButtonImage.Height))
            {
                // retrieve appropriate image
                Image closeButtonImage = this.ParentTabControl.TabCloseButtonImage;
                // The pressed image takes precedence over the hovered one, and it is only used
                // while the pointer is also over the button. Missing images fall back to the
                // normal close image.
                if (this.CloseButtonHovered && (this.ParentTabControl.TabCloseButtonHoveredImage != null))
                {
                    closeButtonImage = this.ParentTabControl.TabCloseButtonHoveredImage;
                }
                if (this.CloseButtonHovered && this.CloseButtonPressed &&
                    (this.ParentTabControl.TabCloseButtonPressedImage != null))
                {
                    closeButtonImage = this.ParentTabControl.TabCloseButtonPressedImage;
                }
                if (!isEnabled)
                {
                    closeButtonImage = ImageProcessing.ConvertToDisabledR(closeButtonImage);
                }

                // draw button
                this.closeButtonRect = new Rectangle(rectText.Left + (columnWidth - closeButtonImage.Width) / 2,
                                                     firstRowFreeSpace,
                                                     closeButtonImage.Width, closeButtonImage.Height);
                // The stored rectangle is exactly where the image was drawn, so CloseButtonRect
                // matches what the user sees.
                g.DrawImageUnscaled(closeButtonImage, this.closeButtonRect.Left, this.closeButtonRect.Top);
            }

            // Adapt space for additional elements to care about what shall be drawn inside the other columns
            if (columnWidth > 0)
            {
                // The text starts after the icon column. If there is no image and no close button,
                // the text keeps the full width.
                rectText.X     += columnWidth;
                rectText.Width -= columnWidth;
            }

            // set default text indent
            rectText.X += 3;
            // The caption is drawn on a single line and cut off with an ellipsis. A negative width
            // after these subtractions is passed to the renderer unchanged.
            rectText.Width -= 3;

            // Make sure there are some free lines the page header could be drawn in
            if (rectText.Height > 0)
            {
                // Determine text format
                TextFormatFlags txtFormat = TextFormatFlags.EndEllipsis | TextFormatFlags.SingleLine |
                                            TextFormatFlags.TextBoxControl;

                // Determine color
                Color color = (isEnabled) ? this.ForeColor : SystemColors.GrayText;

                // Let's draw the text
                TextRenderer.DrawText(g, this.TabText, captionFont, rectText, color, txtFormat);

                // draw focus cue
                if (isSelected && this.ShowFocusCues && this.Parent.Focused)
                {
                    // The focus cue covers only the caption row, grown by 1 pixel on each side,
                    // not the second line.
                    Rectangle focusRect = rectText;
                    focusRect.Height = captionHeight;
                    focusRect.Inflate(1, 1);
                    ControlPaint.DrawFocusRectangle(g, focusRect);
                }

                // if additional text is to draw...
                if (this.additionalTabText != null && this.additionalTabText.Length > 0)
                {
                    // draw additional text
                    rectText.X      += selectionMarker;
                    // The second line is indented by selectionMarker and starts 3 pixels below the
                    // caption row.
                    rectText.Width  -= selectionMarker;
                    rectText.Y      += captionHeight + 3;
                    rectText.Height -= captionHeight + 3;

                    // Is there any room to draw is?
                    if (rectText.Height > 0)
                    {
                        // The second line uses the same colour and flags as the caption, but in
                        // the smaller TabTextFont.
                        TextRenderer.DrawText(g, this.additionalTabText, TabTextFont, rectText, color, txtFormat);
                    }
                }
            }
        }

        #endregion
    }
}

/*
 * Paints a tab card with a slanted left edge and lays out its contents. The slant extends half the
 * tab height to the left of TabRectangle, so GetTabCardNCSize reserves that much on the left and
 * CanOverlap reports true. GetPreferredTabCardSize sums the slant, image, caption, close button
 * and right padding, optionally capped by MaximumTabWidth. OnPaintTabCard draws the image, close
 * button and caption from a shrinking content rectangle, and stores closeButtonRect, which
 * CloseButtonRect returns for hit-testing.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using PrireLin.Components.GUI.NativeControls.AdvancedTabControl.Design;

namespace PrireLin.Components.GUI.NativeControls.AdvancedTabControl
{
	[Designer(typeof(AdvancedTabPageDesigner))]
	public class AdvancedTabPage: AdvancedTabPageBase
	{
		#region Constructor

		public AdvancedTabPage() {}

		#endregion

		#region Public properties

		protected internal override bool CanOverlap
		{
			get
			{
				return true;
			}
		}

		#region CloseButtonRect

		protected override Rectangle CloseButtonRect
		{
			get
			{
				return this.closeButtonRect;
			}
		}

		#endregion

		[Category("Layout"), DefaultValue(0)]
		public int MaximumTabWidth
		{
			get
			{
				return this.maxTabWidth;
			}
			set
			{
				// A value of 0 means no cap on the tab width.
				if (value < 0)
					throw new ArgumentOutOfRangeException("MaximumTabWidth", "Value has to be greater than or equal to 0.");
				if (value != this.maxTabWidth)
				{
					this.maxTabWidth = value;
					// The parent is relaid out only when the page is attached, because the width
					// cap affects GetPreferredTabCardSize.
					if (this.ParentTabControl != null)
						this.ParentTabControl.PerformLayout(this, "MaximumTabWidth");
					this.OnPropertiesChanged(new TabPagePropertyChangedEventArgs(this, "MaximumTabWidth"));
				}
			}
		}

		#region TabOffsetLeft

		private int TabOffsetLeft
		{
			get
			{
				return this.GetLeftTabOffset(this.TabRectangle);
			}
		}

		#endregion

		#region TabOffsetRight

		private int TabOffsetRight
		{
			get
			{
				return 5;
			}
		}

		#endregion

		#endregion

		#region Private methods

		private int GetLeftTabOffset(Rectangle tabRect)
		{
			// This is half the tab height plus 5; for a 20-pixel tab that gives 15.
			return tabRect.Height / 2 + 5;
		}

		#endregion

		#region Protected methods

		#region GetTabCardNCSize

		protected internal override Padding GetTabCardNCSize(Rectangle borderRect)
		{
			Padding p = Padding.Empty;
			// The left padding equals the slanted part drawn outside TabRectangle.
			p.Left = borderRect.Height / 2;
			p.Right = 1;
			return p;
		}

		#endregion

		#region GetPreferredTabCardSize

		protected internal override Size GetPreferredTabCardSize(Rectangle borderRect)
		{
			int imageOffset = 0;
			if (this.Image != null)
			{
				imageOffset = this.Image.Width + 5;
			}

			// The caption is always measured with the selected font, so the preferred width does
			// not change with selection.
			Size captSz = TextRenderer.MeasureText(this.TabText, this.TabCaptionSelectedFont);
			captSz.Width += 2;

			int closeOffset = 0;
			if (this.CloseImageVisible)
			{
				closeOffset = 5 + this.ParentTabControl.TabCloseButtonImage.Width;
			}
			// For example, height 20 gives 15, a 16-wide image adds 21, a 60-wide caption adds 62,
			// a 12-wide close button adds 17, and the right offset adds 5, for 120 in total.
			// Height is returned as 0.
			int width = 
				this.GetLeftTabOffset(borderRect) +
				imageOffset +
				captSz.Width +
				closeOffset +
				this.TabOffsetRight;

			if (this.maxTabWidth>0)
				width = Math.Min(width, this.maxTabWidth);
			return new Size(width, 0);
		}

		#endregion

		#region OnPaintTabCard

		protected override void OnPaintTabCard(Graphics g, bool isEnabled, bool isSelected)
		{
			Color backColor = this.ParentTabControl.BorderColor;

			Brush tabBrush;
			Font captF;
			if (isSelected)
			{
				LinearGradientBrush linGrBrush = new LinearGradientBrush(this.TabRectangle, SystemColors.Window, this.BackColor, LinearGradientMode.Vertical);
				tabBrush = linGrBrush;
				captF = this.TabCaptionSelectedFont;
			}
			else if (!isEnabled)
			{
				tabBrush = new SolidBrush(ParentTabControl.BackColor);
				captF = this.TabCaptionFont;
			}
			else
			{
				Color unselectedColor = this.ParentTabControl.BackColor;
				// This is the top colour of enabled unselected tabs, one third of the way from the
				// parent's BackColor to the window colour. For example, R 200 with a window R of
				// 255 gives 200 + 55/3 = 218.
				Color unselectedHoverColor = Color.FromArgb(
					unselectedColor.R + (SystemColors.Window.R - unselectedColor.R) / 3,
					unselectedColor.G + (SystemColors.Window.G - unselectedColor.G) / 3,
					unselectedColor.B + (SystemColors.Window.B - unselectedColor.B) / 3);
				tabBrush = new LinearGradientBrush(this.TabRectangle, unselectedHoverColor, this.BackColor, LinearGradientMode.Vertical);
				captF = this.TabCaptionFont;
			}

			// The drawing starts half the height left of TabRectangle, which forms the slant.
			int left = this.TabRectangle.Left - this.TabRectangle.Height / 2;

			GraphicsPath gp = new GraphicsPath();
			// The path runs up the slanted left edge, along the top, round a small right corner
			// and down the right edge.
			gp.AddLines(new Point[] {
									new Point(left , this.TabRectangle.Bottom - 1),
									new Point(left + this.TabRectangle.Height - 3, this.TabRectangle.Top + 2),
									new Point(left + this.TabRectangle.Height + 1, this.TabRectangle.Top),
									new Point(this.TabRectangle.Right - 3, this.TabRectangle.Top),
									new Point(this.TabRectangle.Right - 1, this.TabRectangle.Top + 1),
									new Point(this.TabRectangle.Right - 1, this.TabRectangle.Bottom - 1)});
			// Only unselected cards are closed, so the selected card's outline has no bottom line
			// and joins the page.
			if (!isSelected)
				gp.CloseFigure();
			
			// The selected tab paints its bottom row with its own brush to cover any border
			// beneath it.
			if (isSelected)
				g.DrawLine(new Pen(tabBrush), 
					this.TabRectangle.Left - this.TabRectangle.Height / 2 + 1, 
					this.TabRectangle.Bottom - 1, 
					this.TabRectangle.Right - 2, 
					this.TabRectangle.Bottom - 1);
			g.FillPath(tabBrush, gp);

			g.SmoothingMode = SmoothingMode.AntiAlias;
			g.DrawPath(new Pen(backColor), gp);
			g.SmoothingMode = SmoothingMode.Default;
			
			if (isSelected)
			{
				Color shadowColor = Color.FromArgb(32, Color.Black);
				g.DrawLine(new Pen(shadowColor), 
					new Point(this.TabRectangle.Right, this.TabRectangle.Top + 3), 
					new Point(this.TabRectangle.Right, this.TabRectangle.Bottom - 2));
			}
			
			// The content area is inset by the left and right offsets and by 2 pixels at the top
			// and bottom.
			Rectangle rect = new Rectangle(this.TabRectangle.Left + this.TabOffsetLeft, 
				this.TabRectangle.Top + 2,
				this.TabRectangle.Width - this.TabOffsetLeft - this.TabOffsetRight,
				this.TabRectangle.Height - 4);
			if (this.Image != null)
			{
				Image draw;
				if (isEnabled)
					draw = this.Image;
				else
					draw = ImageProcessing.ConvertToDisabledR(this.Image);
				
				// The image is drawn only if it fits the width. Taller images are squeezed to the
				// row height; others are centred vertically. The selected tab shifts content down
				// 1 pixel.
				if (draw.Width <= rect.Width)
				{
					if (draw.Height > rect.Height)
					{
						int hOfs = rect.Top;
						if (isSelected)
							hOfs++;
						g.DrawImage(draw, new Rectangle(rect.Left, hOfs, draw.Width, rect.Height));
					}
					else
					{
						int hOfs = rect.Top + (rect.Height - draw.Height)/2;
						if (isSelected)
							hOfs++;
						g.DrawImageUnscaled(draw, rect.Left, hOfs);
					}
					// The content rectangle advances past the image plus a 5-pixel gap.
					rect.X += draw.Width + 5;
					rect.Width -= draw.Width + 5;
				}
			}

			if (this.CloseImageVisible)
			{
				Bitmap draw;
				draw = this.ParentTabControl.TabCloseButtonImage;
				// The pressed image needs hover as well, and either image falls back to the normal
				// close image when its own image is null.
				if (this.CloseButtonHovered && this.ParentTabControl.TabCloseButtonHoveredImage != null)
					draw = this.ParentTabControl.TabCloseButtonHoveredImage;
				if (this.CloseButtonHovered && this.CloseButtonPressed && this.ParentTabControl.TabCloseButtonPressedImage != null)
					draw = this.ParentTabControl.TabCloseButtonPressedImage;
				if (!isEnabled)
					draw = ImageProcessing.ConvertToDisabledR(draw);

				if (draw.Width <= rect.Width)
				{
					// Shrinking the width first makes rect.Right the button's left edge, so the
					// button sits flush at the right.
					rect.Width -= draw.Width;
					if (draw.Height > rect.Height)
					{
						int hOfs = rect.Top;
						if (isSelected)
							hOfs++;
						g.DrawImage(draw, new Rectangle(rect.Right, hOfs, draw.Width, rect.Height));
					}
					else
					{
						int hOfs = rect.Top + (rect.Height - draw.Height + 1)/2;
						if (isSelected)
							hOfs++;
						g.DrawImageUnscaled(draw, rect.Right, hOfs);
					}
					// The stored rectangle is what CloseButtonRect returns; it stays Empty when
					// the button does not fit.
					this.closeButtonRect = new Rectangle(rect.Right, rect.Top, draw.Width, rect.Height);
					rect.Width -= 5;
				}
				else
				{
					this.closeButtonRect = Rectangle.Empty;
				}
			}

			const TextFormatFlags flags =
				TextFormatFlags.EndEllipsis |
				TextFormatFlags.HorizontalCenter |
				TextFormatFlags.SingleLine |
				TextFormatFlags.TextBoxControl |
				TextFormatFlags.VerticalCenter;

			if (isSelected)
				rect.Y++;

			// The caption and focus cue are skipped once images have used up all the width.
			if (rect.Width > 0)
			{
				if (isEnabled)
					TextRenderer.DrawText(g, this.TabText, captF, rect, this.ForeColor, flags);
				else
					TextRenderer.DrawText(g, this.TabText, captF, rect, SystemColors.GrayText, flags);

				// The focus rectangle sits 1 pixel outside the text area and is only drawn for the
				// selected tab when focus cues are on and the parent has focus.
				rect.Inflate(1, 1);
				if (isSelected && this.ShowFocusCues && this.Parent.Focused)
					ControlPaint.DrawFocusRectangle(g, rect);
			}
		}

		#endregion

		#endregion

		#region Fields

		private int maxTabWidth = 0;
		private Rectangle closeButtonRect = Rectangle.Empty;
		private const int ElementSpacing = 5;

		#endregion
	}
}

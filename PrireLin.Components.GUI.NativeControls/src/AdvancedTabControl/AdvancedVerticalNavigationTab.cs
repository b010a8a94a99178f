/*
 * Draws a narrow navigation tab card whose only content is a centred arrow: it points up on the
 * top (left-list) variant and down on the bottom variant. The preferred height follows the caption
 * font size, and there is no close button. The top variant asks for OverlapSize extra pixels below
 * its card, into which its folded outline is drawn.
 */
namespace PrireLin.Components.GUI.NativeControls.AdvancedTabControl
{
	using System;
	using System.Drawing;
	using System.Windows.Forms ;
	using System.Drawing.Drawing2D;

	#region public class AdvancedVerticalNavigationTab
	
	/// <summary>
	/// Represents a navigation tab that is displayed vertically.
	/// </summary>
	public class AdvancedVerticalNavigationTab : AdvancedTabPageBase
	{
		#region internal constants ////////////////////////////////////////
		
		internal const int MINIMUM_NAVIGATION_TAB_HEIGHT = 15;
		internal const int BORDER_SPACING = 5;
		
		#endregion ////////////////////////////////////////

		#region private fields ////////////////////////////////////////

		/// <summary>
		/// False for the top tab, true for the bottom one; it selects the arrow direction, the
		/// outline shape and the overlap padding.
		/// </summary>
		private bool isBottom = false;

		internal const int OverlapSize = 4;
		
		#endregion ////////////////////////////////////////

		#region constructor ////////////////////////////////////////

		/// <summary>
		/// Initializes a new instance of the <see cref="AdvancedVerticalNavigationTab"/> class.
		/// </summary>
		/// <param name="isBottom">if set to <c>true</c> tab is at the bottom of the navigation tab lists.</param>
		public AdvancedVerticalNavigationTab( bool isBottom )
		{
			this.isBottom = isBottom;
		}
		
		#endregion ////////////////////////////////////////

		#region protected properties (inherited from AdvancedTabPageBase) ////////////////////////////////////////

		/// <summary>
		/// Gets the rectangle that defines the boundaries of the close button
		/// </summary>
		protected override Rectangle CloseButtonRect
		{
			get
			{
				// An empty rectangle contains no point, so the close button is never hovered and
				// the mouse cannot close this tab.
				return Rectangle.Empty;
			}
		}

		protected internal override bool CanOverlap
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// When implemented in a derived class, gets a value indicating whether this instance is a navigation tab
		/// </summary>
		protected internal override bool IsNavigationTab
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// Gets a value indicating whether this tab appears on the left list of navigation tabs.
		/// </summary>
		protected internal override bool IsLeftNavigationTab
		{
			get
			{
				return !isBottom;
			}
		}

		#endregion ////////////////////////////////////////

		#region protected properties ////////////////////////////////////////

		/// <summary>
		/// Gets the dimension of the arrow (length of a single side).
		/// </summary>
		protected int ArrowDimension
		{
			get
			{
				// Arrow side is the caption font size in points, rounded down to an even number so
				// arrowSize / 2 is exact; 9 pt and 8.25 pt both give 8.
				int arrowSize = Convert.ToInt32( Math.Floor( TabCaptionFont.SizeInPoints ) );
				if ( arrowSize % 2 != 0 )
				{
					arrowSize--;
				}

				return arrowSize;
			}
		}
			
		#endregion ////////////////////////////////////////

		#region protected methods ////////////////////////////////////////

		protected internal override Padding GetTabCardNCSize(Rectangle borderRect)
		{
			Padding nonClientSize = Padding.Empty;

			if (!isBottom)
			{
				// Only the top tab adds OverlapSize below the card, room for the fold drawn past
				// TabRectangle.Bottom.
				nonClientSize.Bottom = OverlapSize;
			}

			return nonClientSize;
		}

		protected internal override Size GetPreferredTabCardSize( Rectangle borderRect )
		{
			// Height is half the arrow plus spacing above and below, at least 15: an 8-pixel arrow
			// gives 4 + 10 = 14, raised to 15. The width is returned as 0.
			int preferredTabCardHeight = ( ArrowDimension / 2 + 2 * BORDER_SPACING );
			return new Size( 0, Math.Max( preferredTabCardHeight, MINIMUM_NAVIGATION_TAB_HEIGHT ) );
		}
		
		protected override void OnPaintTabCard( Graphics g, bool isEnabled, bool isSelected )
		{
			// calculate border color
			Color borderColor = ParentTabControl.BackColor;
			// Each channel of the parent's background moves one third toward the window colour;
			// for example R 210 against window R 255 gives 210 + 45 / 3 = 225. The fill fades from
			// this tint to BackColor, left to right.
			Color borderColorWB = Color.FromArgb( borderColor.R + (SystemColors.Window.R - borderColor.R) / 3, borderColor.G + (SystemColors.Window.G - borderColor.G) / 3, borderColor.B + (SystemColors.Window.B - borderColor.B) / 3 );
			Brush bg = new LinearGradientBrush( TabRectangle, borderColorWB, BackColor, LinearGradientMode.Horizontal );
			Color Anti = ParentTabControl.BorderColor;

			int fontMajor = TabCaptionFont.Height / 2;
			// With a caption font 15 pixels high, fontMajor is 7 and foldOffset is 10. The top
			// outline then runs down the left edge to Bottom - 8, folds diagonally to (Left + 10,
			// Bottom + 2) and runs right along Bottom + 2.
			int foldOffset = fontMajor + 3;

			GraphicsPath pathDrawing = new GraphicsPath();
			GraphicsPath pathFilling = new GraphicsPath();
			if ( !isBottom )
			{
				Point[] region = new System.Drawing.Point[]
				{
					new Point(TabRectangle.Left, TabRectangle.Top),
					new Point(TabRectangle.Left, TabRectangle.Bottom - fontMajor - 1),
					new Point(TabRectangle.Left + foldOffset, TabRectangle.Bottom + (foldOffset - fontMajor) - 1),
					new Point(TabRectangle.Right - 1, TabRectangle.Bottom + (foldOffset - fontMajor) - 1)
				};
				
				pathDrawing.AddLines( region );
				pathFilling.AddLines( region );
				// Only the fill path adds the right edge back up to the top to close the area; the
				// drawn outline leaves the right side open.
				pathFilling.AddLine( TabRectangle.Right - 1, TabRectangle.Bottom + (foldOffset - fontMajor) - 1, TabRectangle.Right - 1, TabRectangle.Top );
				pathFilling.CloseFigure();
			}
			else
			{
				// Bottom outline: from the top-right corner leftwards to a 2-pixel chamfer at the
				// top-left, then down the left edge. The fill path starts with the right edge so
				// it closes the same shape.
				Point[] region = new Point[] 
				{
					new Point( TabRectangle.Right - 1, TabRectangle.Top ),
					new Point( TabRectangle.Left + 2, TabRectangle.Top ),
					new Point( TabRectangle.Left, TabRectangle.Top  + 2 ),
					new Point( TabRectangle.Left, TabRectangle.Bottom - 1 )
				};

				pathFilling.AddLine( TabRectangle.Right - 1, TabRectangle.Bottom - 1, TabRectangle.Right - 1, TabRectangle.Top );
				pathFilling.AddLines( region );
				pathFilling.CloseFigure();

				pathDrawing.AddLines( region );
			}
			
			g.FillPath( bg, pathFilling );
			// Antialiasing is on only for the outline and is reset afterwards, so later drawing on
			// the shared Graphics is unaffected.
			g.SmoothingMode = SmoothingMode.AntiAlias;
			g.DrawPath( new Pen( Anti ), pathDrawing );
			g.SmoothingMode = SmoothingMode.Default;


			// draw inner gradient border
			Rectangle innerBorder = TabRectangle;
			Rectangle phantomBorder = TabRectangle;
			phantomBorder.Height -= 1;
			phantomBorder.Width -= 1;

			// The gradient goes from the parent's background to transparent, downward (90) on the
			// top tab and upward (270) on the bottom tab. The filled rectangle is one pixel
			// smaller and is moved down a pixel on the bottom tab, while the top tab's brush
			// rectangle starts a pixel higher.
			float angle = 270;

			if ( !isBottom )
			{
				angle = 90;
				innerBorder.Y -= 1;
			}
			else
			{
				phantomBorder.Y += 1;
			}

			g.FillRectangle( new LinearGradientBrush( innerBorder, ParentTabControl.BackColor, Color.Transparent, angle ), phantomBorder );

			
			// draw arrow
			int arrowSize = ArrowDimension;
			// Centred horizontally: a width of 30 and an arrowSize of 8 put the arrow's left edge
			// at Left + 11.
			Point points = new Point( TabRectangle.Left + (TabRectangle.Width - arrowSize) / 2, TabRectangle.Top );

			Point[] vertices;

			if ( !isBottom )
			{
				// Top tab: an upward triangle whose apex sits BORDER_SPACING below the top edge.
				points.Y += BORDER_SPACING;
				vertices = new Point[]
				{
					new Point( points.X + arrowSize, points.Y + arrowSize / 2 ),
					new Point( points.X + arrowSize / 2, points.Y ),
					new Point( points.X, points.Y + arrowSize / 2 )
				};
			}
			else
			{
				// Bottom tab: a downward triangle whose tip ends BORDER_SPACING above the bottom
				// edge.
				points.Y += TabRectangle.Height - BORDER_SPACING  - arrowSize / 2;
				vertices = new Point[]
				{
					new Point(points.X + arrowSize, points.Y),
					points,
					new Point(points.X + arrowSize / 2, points.Y + arrowSize / 2)
				};
			}
			
			g.FillPolygon( new SolidBrush( ForeColor ), vertices );
			g.DrawPolygon( new Pen( ForeColor ), vertices );
		}
		
		#endregion ////////////////////////////////////////
	}
	
	#endregion ////////////////////////////////////////
}

/*
 * A navigation tab card for the advanced tab control. It has no close button, may overlap its
 * neighbours, and is built as the left or the right tab. The right tab gets a non-client strip on
 * its left, half the tab height wide, where its slanted edge is drawn. Painting fills a gradient
 * outline, lays a fade from the parent's back color over it, and draws a triangle arrow that
 * points away from the centre, sized from the caption font.
 */
using System;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace PrireLin.Components.GUI.NativeControls.AdvancedTabControl
{
    public class AdvancedNavigationTab : AdvancedTabPageBase
    {
        /// <summary>
        /// Lower bound on the width returned by GetPreferredTabCardSize.
        /// </summary>
        internal const int MINIMUM_NAVIGATION_TAB_WIDTH = 20;

        /// <summary>
        /// Gap in pixels between the arrow and the tab edge, used both when sizing and when
        /// painting.
        /// </summary>
        private const int ElementSpacing = 5;

        private bool isRight;

        public AdvancedNavigationTab(bool isRight)
        {
            this.isRight = isRight;
        }

        protected override Rectangle CloseButtonRect
        {
            get { return Rectangle.Empty; }
        }

        protected internal override bool CanOverlap
        {
            get { return true; }
        }

        protected internal override bool IsNavigationTab
        {
            get { return true; }
        }

        protected internal override bool IsLeftNavigationTab
        {
            get { return !isRight; }
        }

        protected int ArrowDimension
        {
            get {
                // The caption font size in points, rounded down and forced even so that arrowDim /
                // 2 is exact. For example, 9.75pt gives 9, which becomes 8.
                int x = Convert.ToInt32(Math.Floor(TabCaptionFont.SizeInPoints));
                if (x % 2 != 0) x--;
                return x;
            }
        }

        private int GetTabNcAreaLeft(Rectangle tabRect)
        {
            return tabRect.Height / 2;
        }

        protected internal override Size GetPreferredTabCardSize(Rectangle borderRect)
        {
            // Width is half an arrow plus spacing on both sides; the right tab adds its slant
            // strip. For an 8pt font and height 20: the left tab gives 4+10 = 14, raised to 20;
            // the right tab gives 24. Height is returned as 0.
            int w = ArrowDimension / 2 + ElementSpacing * 2;
            if (isRight) w += GetTabNcAreaLeft(borderRect);
            return new Size(Math.Max(MINIMUM_NAVIGATION_TAB_WIDTH, w), 0);
        }

        protected internal override Padding GetTabCardNCSize(Rectangle borderRect)
        {
            Padding p = Padding.Empty;
            // Only the right tab reserves non-client space, on its left side.
            if (isRight) p.Left = GetTabNcAreaLeft(borderRect);
            return p;
        }

        protected override void OnPaintTabCard(Graphics g, bool isEnabled, bool isSelected) {
            Color background = ParentTabControl.BackColor;
            // Blends the parent back color a third of the way toward the window color, using
            // integer division. A red of 240 with a window red of 255 gives 240 + 15/3 = 245.
            Color c2 = Color.FromArgb(background.R + (SystemColors.Window.R - background.R) / 3,
                background.G + (SystemColors.Window.G - background.G) / 3,
                background.B + (SystemColors.Window.B - background.B) / 3);
            Brush b = new LinearGradientBrush(TabRectangle, c2, BackColor, LinearGradientMode.Vertical);
            Color border = ParentTabControl.BorderColor;
            int left = TabRectangle.Left;
            // For the right tab the outline starts inside the non-client strip, left of
            // TabRectangle.
            if (isRight) left -= GetTabNcAreaLeft(TabRectangle);
            GraphicsPath path;
            path = new GraphicsPath();
            if (isRight)
            {
                // Right tab: the bottom edge runs right to left, a diagonal climbs to the top, and
                // the top edge runs back to the right.
                path.AddLines(new Point[] {
                    new Point(TabRectangle.Right - 1, TabRectangle.Bottom - 1),
                    new Point(left, TabRectangle.Bottom - 1),
                    new Point(left + TabRectangle.Height - 3, TabRectangle.Top + 2),
                    new Point(left + TabRectangle.Height + 1, TabRectangle.Top),
                    new Point(TabRectangle.Right - 1, TabRectangle.Top)
                });
            }
            else
            {
                // Left tab: the top edge has a two-pixel bevel at the top-right corner, then the
                // right edge, then the bottom edge.
                path.AddLines(new Point[] {
                    new Point(TabRectangle.Left, TabRectangle.Top),
                    new Point(TabRectangle.Right - 3, TabRectangle.Top),
                    new Point(TabRectangle.Right - 1, TabRectangle.Top + 1),
                    new Point(TabRectangle.Right - 1, TabRectangle.Bottom - 1),
                    new Point(TabRectangle.Left, TabRectangle.Bottom - 1)
                });
            }
            g.FillPath(b, path);
            // Anti-aliasing is turned on only for the outline and reset to Default right after.
            g.SmoothingMode = SmoothingMode.AntiAlias;
            g.DrawPath(new Pen(border), path);
            g.SmoothingMode = SmoothingMode.Default;

            Rectangle overlapRect = TabRectangle;
            Rectangle drawRect = TabRectangle;
            // The overlay is one pixel smaller than the tab so that it stays inside the outline's
            // right and bottom edges.
            drawRect.Height -= 1;
            drawRect.Width -= 1;
            float gradientAngle = 180F;

            // The left tab fades from the parent color at its left (angle 0), with the brush
            // rectangle shifted a pixel left. The right tab fades from its right (angle 180), and
            // its fill moves a pixel right.
            if (!isRight)
            {
                gradientAngle = 0F;
                overlapRect.X -= 1;
            }
            else
            {
                drawRect.X += 1;
            }
            g.FillRectangle(new LinearGradientBrush(overlapRect,
                ParentTabControl.BackColor, Color.Transparent, gradientAngle), drawRect);

            int arrowDim = ArrowDimension;

            Point arrowTopLeft;
            Point[] points;

            if (!isRight)
            {
                // Left arrow: its tip sits ElementSpacing inside the left edge, centred
                // vertically, and its base is half an arrow to the right.
                arrowTopLeft = new Point(TabRectangle.Left + ElementSpacing, TabRectangle.Top + (TabRectangle.Height - arrowDim) / 2);
                points = new Point[] {
                    new Point(arrowTopLeft.X, arrowTopLeft.Y + arrowDim / 2),
                    new Point(arrowTopLeft.X + arrowDim / 2, arrowTopLeft.Y),
                    new Point(arrowTopLeft.X + arrowDim / 2, arrowTopLeft.Y + arrowDim)
                };
            }
            else
            {
                // Right arrow: its base sits half an arrow plus spacing in from the right edge,
                // and its tip points right.
                arrowTopLeft = new Point(TabRectangle.Right - arrowDim / 2 - ElementSpacing, TabRectangle.Top + (TabRectangle.Height - arrowDim) / 2);
                points = new Point[] {
                    arrowTopLeft,
                    new Point(arrowTopLeft.X, arrowTopLeft.Y + arrowDim),
                    new Point(arrowTopLeft.X + arrowDim / 2, arrowTopLeft.Y + arrowDim / 2)
                };
            }
            // The arrow is both filled and outlined in ForeColor.
            g.FillPolygon(new SolidBrush(ForeColor), points);
            g.DrawPolygon(new Pen(ForeColor), points);
        }
    }
}

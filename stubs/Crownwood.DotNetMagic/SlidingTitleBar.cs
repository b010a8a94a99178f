// Stand-in for Crownwood.DotNetMagic.Controls.SlidingTitleBar (Crownwood DotNetMagic): a title bar docked at an edge
// of its parent with a content panel that slides open below the title when the title is clicked (or hovered, with
// SlideOnHover), and closes on the next click; only the members the topology scan view sets.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Crownwood.DotNetMagic.Controls
{
    /// <summary>The edge of the bar the title text is drawn along.</summary>
    public enum TitleEdge
    {
        Top,
        Bottom,
        Left,
        Right
    }

    /// <summary>The direction of the title's colour gradient.</summary>
    public enum GradientDirection
    {
        None,
        TopDown,
        BottomUp,
        LeftToRight,
        RightToLeft
    }

    public class SlidingTitleBar : Control, ISupportInitialize
    {
        private const int CTITLEHEIGHT = 28;
        private readonly Panel m_Panel = new Panel();
        private bool m_Open;
        private bool m_MouseOver;
        private int m_PanelHeight = 100;

        public SlidingTitleBar()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
            m_Panel.Visible = false;
            Controls.Add(m_Panel);
            TitleFont = Control.DefaultFont;
        }

        /// <summary>The content panel shown when the bar is open.</summary>
        public Panel Panel
        {
            get { return m_Panel; }
        }

        /// <summary>Draws an arrow that shows whether a click opens or closes the bar.</summary>
        public bool Arrows { get; set; }

        public TitleEdge Edge { get; set; }

        public GradientDirection GradientDirection { get; set; }

        /// <summary>The title colour while the mouse is over it; Color.Empty keeps the normal colour.</summary>
        public Color MouseOverColor { get; set; }

        /// <summary>Opens the bar when the mouse enters the title, closes it when the mouse leaves the control.</summary>
        public bool SlideOnHover { get; set; }

        public Font TitleFont { get; set; }

        /// <summary>True while the content panel is shown.</summary>
        public bool IsOpen
        {
            get { return m_Open; }
        }

        public void Open()
        {
            if (!m_Open)
            {
                m_PanelHeight = Math.Max(m_PanelHeight, m_Panel.Height);
                m_Open = true;
                Height = CTITLEHEIGHT + m_PanelHeight;
                LayoutPanel();
                m_Panel.Visible = true;
                Invalidate();
            }
        }

        public void Close()
        {
            if (m_Open)
            {
                m_PanelHeight = m_Panel.Height > 0 ? m_Panel.Height : m_PanelHeight;
                m_Open = false;
                m_Panel.Visible = false;
                Height = CTITLEHEIGHT;
                Invalidate();
            }
        }

        void ISupportInitialize.BeginInit()
        {
        }

        void ISupportInitialize.EndInit()
        {
            if (m_Panel.Height > 0)
            {
                m_PanelHeight = m_Panel.Height;
            }
            LayoutPanel();
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            LayoutPanel();
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            Invalidate();
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            if (e.Y < CTITLEHEIGHT)
            {
                if (m_Open)
                {
                    Close();
                }
                else
                {
                    Open();
                }
            }
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);
            m_MouseOver = true;
            if (SlideOnHover)
            {
                Open();
            }
            Invalidate();
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            m_MouseOver = false;
            if (SlideOnHover && !ClientRectangle.Contains(PointToClient(Control.MousePosition)))
            {
                Close();
            }
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Rectangle title = new Rectangle(0, 0, Width, Math.Min(CTITLEHEIGHT, Height));
            if (title.Width <= 0 || title.Height <= 0)
            {
                return;
            }
            Color dark = m_MouseOver && !MouseOverColor.IsEmpty ? MouseOverColor : SystemColors.ActiveCaption;
            Color light = SystemColors.GradientActiveCaption;
            if (GradientDirection == GradientDirection.None)
            {
                using (Brush brush = new SolidBrush(dark))
                {
                    e.Graphics.FillRectangle(brush, title);
                }
            }
            else
            {
                float angle = GradientDirection == GradientDirection.TopDown ? 90f : GradientDirection == GradientDirection.BottomUp ? 270f : GradientDirection == GradientDirection.RightToLeft ? 180f : 0f;
                using (Brush brush = new LinearGradientBrush(title, dark, light, angle))
                {
                    e.Graphics.FillRectangle(brush, title);
                }
            }
            int textleft = 4;
            if (Arrows)
            {
                int mid = title.Height / 2;
                Point[] arrow = m_Open
                    ? new[] { new Point(6, mid - 3), new Point(14, mid - 3), new Point(10, mid + 3) }
                    : new[] { new Point(6, mid + 3), new Point(14, mid + 3), new Point(10, mid - 3) };
                e.Graphics.FillPolygon(SystemBrushes.ActiveCaptionText, arrow);
                textleft = 18;
            }
            TextRenderer.DrawText(e.Graphics, Text, TitleFont ?? Font, new Rectangle(textleft, 0, title.Width - textleft, title.Height), SystemColors.ActiveCaptionText, TextFormatFlags.VerticalCenter | TextFormatFlags.Left | TextFormatFlags.EndEllipsis);
        }

        private void LayoutPanel()
        {
            m_Panel.SetBounds(0, CTITLEHEIGHT, Width, Math.Max(0, Height - CTITLEHEIGHT));
        }
    }
}

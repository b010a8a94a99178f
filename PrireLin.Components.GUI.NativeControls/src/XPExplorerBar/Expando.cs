/*
 * Expando groups child controls beneath a header band that is drawn with the group's text. Its
 * Items collection adds each item as a child and triggers a layout. When AutoLayout is set,
 * OnLayout stacks the visible items below the header at fixed spacing, and in AutoSize mode it
 * sets Height to ContentHeight. Collapsing saves the current height, shrinks the group to the
 * header, hides the children and then lays out both the expando and its parent TaskPane. Without
 * text the header height is 0, so no header is painted and header clicks do nothing.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace PrireLin.Components.GUI.NativeControls.XPExplorerBar
{
    /// <summary>
    /// A group of the explorer bar: a header with the group's text above its task items, which
    /// it stacks from top to bottom when AutoLayout is set. A collapsible group hides its items
    /// when its header is clicked.
    /// </summary>
    [Designer(typeof(ExpandoDesigner))]
    [ToolboxItem(true)]
    public class Expando : Control
    {
        /// <summary>
        /// Pixel spacing used above and below the header text, between stacked items, and as the
        /// left and right inset of items.
        /// </summary>
        private const int ItemSpacing = 4;
        private ChildControlCollection<Control> items;
        private bool autoLayout;
        private bool canCollapse = true;
        private bool collapsed;
        private bool specialGroup;
        private ExpandoSizeMode sizeMode = ExpandoSizeMode.FixedHeight;
        /// <summary>
        /// Height before the last collapse. It stays 0 until the first collapse, and in that case
        /// expanding leaves Height unchanged.
        /// </summary>
        private int expandedHeight;

        public Expando()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer |
                ControlStyles.ResizeRedraw | ControlStyles.UserPaint | ControlStyles.ContainerControl, true);
            // Every item added through Items triggers a layout of this expando with the property
            // name "Items".
            items = new ChildControlCollection<Control>(this, "Items");
            BackColor = SystemColors.Window;
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ChildControlCollection<Control> Items
        {
            get { return items; }
        }

        /// <summary>Gets the task pane holding this expando.</summary>
        [Browsable(false)]
        public TaskPane TaskPane
        {
            get { return Parent as TaskPane; }
        }

        [DefaultValue(false), Category("Layout")]
        public bool AutoLayout
        {
            get { return autoLayout; }
            set
            {
                autoLayout = value;
                PerformLayout(this, "AutoLayout");
            }
        }

        [DefaultValue(true), Category("Behavior")]
        public bool CanCollapse
        {
            get { return canCollapse; }
            set
            {
                canCollapse = value;
                // Turning collapsing off expands the group first, because OnMouseClick only
                // toggles while canCollapse is true and the group could not be reopened by a
                // click.
                if (!canCollapse)
                    Collapsed = false;
                Invalidate();
            }
        }

        [DefaultValue(false), Category("Behavior")]
        public bool Collapsed
        {
            get { return collapsed; }
            set
            {
                // && binds tighter than ||. The setter returns on no change, and also on a request
                // to collapse while collapsing is not allowed.
                if (value == collapsed || value && !canCollapse)
                    return;
                collapsed = value;
                if (collapsed)
                {
                    // Example: a group 200 high with Font.Height 13 shrinks to a header of 21 and
                    // grows back to 200 when expanded.
                    expandedHeight = Height;
                    Height = HeaderHeight;
                }
                else if (expandedHeight > 0)
                {
                    Height = expandedHeight;
                }
                // This loops over every child control, not only Items; expanding makes all of them
                // visible, including any that were hidden before.
                foreach (Control control in Controls)
                    control.Visible = !collapsed;
                PerformLayout(this, "Collapsed");
                // The group's height has changed, so the task pane lays out again to move the
                // groups beneath it.
                if (TaskPane != null)
                    TaskPane.PerformLayout(this, "Collapsed");
            }
        }

        /// <summary>Gets or sets whether the header is drawn highlighted, as the main group.</summary>
        [DefaultValue(false), Category("Appearance")]
        public bool SpecialGroup
        {
            get { return specialGroup; }
            set
            {
                specialGroup = value;
                Invalidate();
            }
        }

        [DefaultValue(ExpandoSizeMode.FixedHeight), Category("Layout")]
        public ExpandoSizeMode SizeMode
        {
            get { return sizeMode; }
            set
            {
                sizeMode = value;
                PerformLayout(this, "SizeMode");
                if (TaskPane != null)
                    TaskPane.PerformLayout(this, "SizeMode");
            }
        }

        /// <summary>Gets the height of the header, i.e. a line of bold text plus spacing.</summary>
        protected int HeaderHeight
        {
            // Example: Font.Height 13 gives 13 + 2 × 4 = 21. An empty Text gives 0, which removes
            // the header completely.
            get { return string.IsNullOrEmpty(Text) ? 0 : Font.Height + 2 * ItemSpacing; }
        }

        /// <summary>Gets the height the header and all visible items need.</summary>
        internal int ContentHeight
        {
            get
            {
                // Example: header 21 plus spacing 4, then two visible items 20 high with 4 after
                // each, gives 21 + 4 + 24 + 24 = 73.
                int height = HeaderHeight + ItemSpacing;
                foreach (Control item in items)
                    if (item.Visible || !IsHandleCreated)
                        height += item.Height + ItemSpacing;
                return height;
            }
        }

        public override Rectangle DisplayRectangle
        {
            get
            {
                Rectangle rect = ClientRectangle;
                rect.Y += HeaderHeight;
                // The display area starts below the header and its height is clamped at 0 when the
                // control is shorter than the header.
                rect.Height = Math.Max(0, rect.Height - HeaderHeight);
                return rect;
            }
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            // A change of text can change HeaderHeight, for example between 0 and a full line, so
            // items are placed again.
            PerformLayout(this, "Text");
            Invalidate();
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            // A collapsed group keeps its items where they are; they are hidden anyway.
            if (autoLayout && !collapsed)
            {
                int y = HeaderHeight + ItemSpacing;
                foreach (Control item in items)
                {
                    if (!item.Visible && IsHandleCreated)
                        continue;
                    // Each item spans the width minus both insets, clamped at 0, and keeps its own
                    // height.
                    item.SetBounds(ItemSpacing, y, Math.Max(0, Width - 2 * ItemSpacing), item.Height);
                    y += item.Height + ItemSpacing;
                }
            }
            // Only AutoSize mode resizes the group to its content; in FixedHeight mode the height
            // is left as set.
            if (sizeMode == ExpandoSizeMode.AutoSize && !collapsed)
                Height = ContentHeight;
            base.OnLayout(levent);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            int headerHeight = HeaderHeight;
            // Without text there is no header, so nothing beyond the base painting is drawn.
            if (headerHeight == 0)
                return;
            Rectangle header = new Rectangle(0, 0, Width, headerHeight);
            Color back = specialGroup ? SystemColors.ActiveCaption : SystemColors.Control;
            Color fore = specialGroup ? SystemColors.ActiveCaptionText : SystemColors.ControlText;
            using (SolidBrush brush = new SolidBrush(back))
                e.Graphics.FillRectangle(brush, header);
            // The bold header font is created on each paint and disposed right after.
            using (Font bold = new Font(Font, FontStyle.Bold))
                TextRenderer.DrawText(e.Graphics, Text, bold, new Rectangle(ItemSpacing, 0, Width - 2 * ItemSpacing, headerHeight), fore,
                    TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix);
            if (canCollapse)
            {
                string sign = collapsed ? "+" : "-";
                // The sign sits in a square at the right edge whose side equals the header height.
                TextRenderer.DrawText(e.Graphics, sign, Font, new Rectangle(Width - headerHeight, 0, headerHeight, headerHeight), fore,
                    TextFormatFlags.VerticalCenter | TextFormatFlags.HorizontalCenter);
            }
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            // Only left clicks inside the header band toggle the group.
            if (canCollapse && e.Button == MouseButtons.Left && e.Y < HeaderHeight)
                Collapsed = !Collapsed;
        }
    }
}

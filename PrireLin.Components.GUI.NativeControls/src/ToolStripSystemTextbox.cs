/*
 * Tool strip item that hosts a system TextBox, which can optionally spring to fill the free width
 * of a horizontal strip and share it with other spring items. GetPreferredSize works the width out
 * from the owner's items each time layout asks. Changing Spring re-lays out the owning strip so
 * the new width takes effect.
 */
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing;

namespace PrireLin.Components.GUI.NativeControls
{
    public class ToolStripSystemTextbox : ToolStripControlHost, IToolStripSpringTextBox
    {
        bool spring = false;

        public ToolStripSystemTextbox()
            : base(CreateControlInstance())
        {
        }

        /// <summary>
        /// Static because it runs as the base constructor argument, before the instance exists;
        /// ReadOnly relies on the hosted control being this TextBox.
        /// </summary>
        static Control CreateControlInstance()
        {
            Control c = new TextBox();
            c.AutoSize = true;

            return c;
        }

        [Category("Behavior")]
        [DefaultValue(false)]
        public bool Spring
        {
            get { return spring; }
            set
            {
                if (value != spring)
                {
                    spring = value;
                    if (this.Parent != null)
                    {
                        this.Parent.PerformLayout();
                    }
                }
            }
        }

        [DefaultValue(false)]
        [Category("Behavior")]
        public bool ReadOnly
        {
            get { return ((TextBox)Control).ReadOnly; }
            set { ((TextBox)Control).ReadOnly = value; }
        }

        public override Size GetPreferredSize(Size constrainingSize)
        {
            // Without Spring, the item keeps the text box's current width and takes its preferred
            // height.
            if (!spring)
            {
                return new Size(Control.Width, Control.PreferredSize.Height);
            }
            else if ((this.IsOnOverflow) || (this.Owner.Orientation == Orientation.Vertical))
            {
                // On the overflow menu or a vertical strip there is no row width to share, so the
                // 100x22 default is used.
                return DefaultSize;
            }
            else
            {
                // Free width is the display width minus the visible overflow button and every
                // non-spring item with its margins; spring items, this one included, subtract only
                // margins. For example, 500 minus two 80-wide items with margin 2 gives 336, and
                // this item's margin leaves 334; a second spring item with margin 2 leaves 332,
                // which splits into 166 each.
                int width = this.Owner.DisplayRectangle.Width;

                if (this.Owner.OverflowButton.Visible)
                {
                    width = width - this.Owner.OverflowButton.Width - this.Owner.OverflowButton.Margin.Horizontal;
                }

                int springComboCount = 0;
                foreach (ToolStripItem item in this.Owner.Items)
                {
                    if (!item.IsOnOverflow)
                    {
                        // Any IToolStripSpringTextBox counts as springing, except a
                        // ToolStripSystemTextbox whose Spring is off.
                        if (item is IToolStripSpringTextBox && !(item is ToolStripSystemTextbox && !((ToolStripSystemTextbox)item).Spring))
                        {
                            springComboCount++;
                            width -= item.Margin.Horizontal;
                        }
                        else
                        {
                            width = width - item.Width - item.Margin.Horizontal;
                        }
                    }
                }

                if (springComboCount > 1)
                {
                    width = width / springComboCount;
                }

                // The result is never narrower than the 100-pixel default width.
                if (width < DefaultSize.Width)
                {
                    width = DefaultSize.Width;
                }

                Size ret = base.GetPreferredSize(constrainingSize);
                ret.Width = width;
                return ret;
            }
        }

        protected override Size DefaultSize
        {
            get { return new Size(100, 22); }
        }
    }
}

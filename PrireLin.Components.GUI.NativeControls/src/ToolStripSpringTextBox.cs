using System.Drawing;
using System.Drawing.Design;
using System.Security.Permissions;
using System.Windows.Forms;

namespace PrireLin.Components.GUI.NativeControls
{
    public class ToolStripSpringTextBox : ToolStripTextBox,IToolStripSpringTextBox
    {
        public override System.Drawing.Size GetPreferredSize(System.Drawing.Size constrainingSize)
        {
            // On the overflow menu or on a vertical strip there is no row to fill, so the box
            // keeps its default size.
            if (IsOnOverflow || Owner.Orientation == Orientation.Vertical)
            {
                return DefaultSize;
            }

            // Figure out how much space is available and how many spring boxes
            // are on the strip.   Available space is the width of the bar minus the overflow button.
            int TotalAvailableWidth = Owner.DisplayRectangle.Width;
            if (Owner.OverflowButton.Visible)
            {
                TotalAvailableWidth -= Owner.OverflowButton.Width + Owner.OverflowButton.Margin.Horizontal;
            }

            int SpringBoxCount = 0;
            foreach (ToolStripItem item in Owner.Items)
            {
                if (!item.IsOnOverflow)
                {
                    if (item is IToolStripSpringTextBox && !(item is ToolStripSystemTextbox && !((ToolStripSystemTextbox)item).Spring))
                    {
                        SpringBoxCount++;
                        TotalAvailableWidth -= item.Margin.Horizontal;
                    }
                    else
                    {
                        // Fixed items give up their full width plus margin. Spring boxes give up
                        // only their margin, because their width is what is being computed here.
                        TotalAvailableWidth -= item.Width + item.Margin.Horizontal;
                    }
                }
            }

            // If there more than one spring box, slice the remaining space between them.
            if (SpringBoxCount > 1)
            {
                // Integer division drops the remainder: 301 pixels shared by two boxes gives 150
                // each.
                TotalAvailableWidth /= SpringBoxCount;
            }

            // Grow, but not shrink.
            if (TotalAvailableWidth < DefaultSize.Width)
            {
                TotalAvailableWidth = DefaultSize.Width;
            }

            // Only the width is overridden; the height still comes from the base text box.
            Size PreferredSize = base.GetPreferredSize(constrainingSize);
            PreferredSize.Width = TotalAvailableWidth;
            return PreferredSize;
        }
    }
}

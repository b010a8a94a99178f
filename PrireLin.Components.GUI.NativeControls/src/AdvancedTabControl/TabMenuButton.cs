/*
 * Adds a tab-strip button that, when clicked, rebuilds a context menu of the parent tab control's
 * visible pages and selects the page the user picks. OnParentChanged ties the button to its tab
 * control's SelectedTabPageChanged event and syncs Enabled at once. OnClick fills the menu through
 * CreateMenuEntry, whose enabled entries lead back to contextMenuItem_Click to set
 * SelectedTabPage. OnPaint draws a bar above a down-pointing triangle, both sized from the caption
 * font. The button owns its menu strip and disposes it with itself.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using PrireLin.Components.GUI.NativeControls.Design;

namespace PrireLin.Components.GUI.NativeControls.AdvancedTabControl
{
    /// <summary>
    /// Represents an <see cref="UIContextualTabControl">AdvancedTabControl</see> button that displays a menu of all available tabs when it is clicked.
    /// </summary>
    public class TabMenuButton : TabButtonBase
    {
        /// <summary>
        /// One menu instance is reused; its items are cleared and rebuilt on every click.
        /// </summary>
        private ContextMenuStrip contextMenu = new ContextMenuStrip();

        /// <summary>
        /// Initializes a new instance of the <see cref="TabMenuButton" /> class.
        /// </summary>
        public TabMenuButton()
        {
            this.Text = "Open Tab Selection Menu";
        }

        /// <summary>
        /// Releases the resources used by this <see cref="TabMenuButton" />.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
                this.contextMenu.Dispose();

            base.Dispose(disposing);
        }

        /// <summary>
        /// Gets the dimension of the menu's drop-down arrow (always an even number).
        /// </summary>
        protected int ArrowDimension
        {
            get
            {
                // Example: a 9.75 pt caption font floors to 9, which drops to 8; a 10 pt font
                // stays 10. An even size lets menuDim / 2 place the triangle tip on a whole pixel.
                int dimension = Convert.ToInt32(Math.Floor(this.TabCaptionFont.SizeInPoints));
                if (dimension % 2 != 0)
                    dimension--;
                return dimension;
            }
        }

        /// <summary>
        /// Raises the <see cref="Control.ParentChanged" /> event.
        /// </summary>
        /// <param name="e">A <see cref="EventArgs" /> that contains the event data.</param>
        protected override void OnParentChanged(EventArgs e)
        {
            // The handler is removed before the base call and added after it, so a repeated parent
            // change does not stack handlers on one control.
            if (this.ParentTabControl != null)
                this.ParentTabControl.SelectedTabPageChanged -= new TabPageEventHandler(ParentTabControl_SelectedTabPageChanged);

            base.OnParentChanged(e);

            if (this.ParentTabControl != null)
            {
                this.ParentTabControl.SelectedTabPageChanged += new TabPageEventHandler(ParentTabControl_SelectedTabPageChanged);
                // Calls the handler once by hand, so Enabled matches the new parent's pages
                // without waiting for a selection change.
                ParentTabControl_SelectedTabPageChanged(this, new TabPageEventArgs(this.ParentTabControl.SelectedTabPage));
            }
        }

        /// <summary>
        /// Raises the <see cref="Control.Paint" /> event.
        /// </summary>
        /// <param name="e">A <see cref="PaintEventArgs" /> that contains the event data.</param>
        protected override void OnPaint(PaintEventArgs e)
        {
            
            int menuDim = this.ArrowDimension;

            // Example: menuDim 8 gives a 2-pixel-thick bar, drawn 2 pixels above the vertical
            // center and 8 pixels wide, centered horizontally.
            int lineSize = menuDim / 4;
            int x = ClientRectangle.Left + ((ClientRectangle.Width - menuDim) / 2);
            int y = ClientRectangle.Top + (ClientRectangle.Height / 2);

            using (Pen linePen = new Pen(this.Enabled ? SystemColors.ControlText : SystemColors.GrayText, lineSize))
                e.Graphics.DrawLine(linePen, new Point(x, y - lineSize), new Point(x + menuDim, y - lineSize));

            using (SolidBrush tabSelectionBrush = new SolidBrush(this.Enabled ? SystemColors.ControlText : SystemColors.GrayText))
            {
                // farEdge is the triangle's left corner, one pixel below the center; the points
                // span menuDim in width and menuDim / 2 in height, tip pointing down.
                Point farEdge = new Point(ClientRectangle.Left + ((ClientRectangle.Width - menuDim) / 2), y + 1);
                Point[] downTriangle = new Point[] { 
                    new Point(farEdge.X + menuDim, farEdge.Y),
                    farEdge,
                    new Point(farEdge.X + (menuDim / 2), farEdge.Y + (menuDim / 2))
                };
                e.Graphics.FillPolygon(tabSelectionBrush, downTriangle);
            }
            
            base.OnPaint(e);
        }

        /// <summary>
        /// Raises the <see cref="Control.Click" /> event.
        /// </summary>
        /// <param name="e">A <see cref="EventArgs" /> that contains the event data.</param>
        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);

            if (this.ParentTabControl != null)
            {
                this.contextMenu.Items.Clear();
                
                // Two passes list pinned pages first, then unpinned ones, each in TabPages order;
                // pages whose TabVisible is false are skipped.
                for (int tabIndex = 0; tabIndex < this.ParentTabControl.TabPages.Count; tabIndex++)
                {
                    AdvancedTabPageBase tp = this.ParentTabControl.TabPages[tabIndex];
                    if (tp.Pinned && tp.TabVisible)
                        this.contextMenu.Items.Add(this.CreateMenuEntry(tp));
                }
                
                for (int tabIndex = 0; tabIndex < this.ParentTabControl.TabPages.Count; tabIndex++)
                {
                    AdvancedTabPageBase tp = this.ParentTabControl.TabPages[tabIndex];
                    if (tp.Pinned==false && tp.TabVisible)
                        this.contextMenu.Items.Add(this.CreateMenuEntry(tp));
                }
                // Opens the menu just below the button's bottom-left corner.
                this.contextMenu.Show(this, new Point(0, this.Height));
            }
        }

        private ToolStripItem CreateMenuEntry(AdvancedTabPageBase tabPage)
        {
            // Spacer pages become separators rather than menu items.
            if (tabPage.IsSpacerTab)
                return new ToolStripSeparator();

            ToolStripMenuItem result = new ToolStripMenuItem(tabPage.TabText);
            result.Enabled = tabPage.TabEnabled;

            // Checked marks the selected page; Indeterminate marks a page that IsVisible reports
            // as shown without being selected.
            if (tabPage == this.ParentTabControl.SelectedTabPage)
                result.CheckState = CheckState.Checked;
            else if (tabPage.IsVisible)
                result.CheckState = CheckState.Indeterminate; // indicate that a page is shown (multiple view mode)
            else
                result.CheckState = CheckState.Unchecked;

            // Disabled entries get no click handler and no Tag, so contextMenuItem_Click only
            // receives items whose Tag holds a page.
            if (result.Enabled)
            {
                result.Click += new EventHandler(contextMenuItem_Click);
                result.Tag = tabPage;
            }

            return result;
        }

        private void contextMenuItem_Click(object sender, EventArgs e)
        {
            this.ParentTabControl.SelectedTabPage = (sender as ToolStripMenuItem).Tag as AdvancedTabPageBase;
        }

        private void ParentTabControl_SelectedTabPageChanged(object sender, TabPageEventArgs e)
        {
            // Enabled when the button has a parent and either a page is selected or the control
            // holds at least one page.
            this.Enabled = this.ParentTabControl != null && (e.TabPage != null || this.ParentTabControl.TabPages.Count > 0);
        }
    }
}

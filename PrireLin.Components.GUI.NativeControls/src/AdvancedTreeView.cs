/*
 * A TreeView that changes how right-button releases and context-menu requests are handled. When
 * the control has a menu and the right button is released over a node's image or label, that node
 * is selected first, so the menu acts on the node under the cursor. A release anywhere else is
 * swallowed. When the menu key opens the menu, the selected node is scrolled into view and the
 * control's menu is shown just below that node. All other messages go through unchanged.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace PrireLin.Components.GUI.NativeControls
{
    /// <summary>
    /// Provides better context menu handling when using right mouse click.
    /// </summary>
    public class AdvancedTreeView : TreeView
    {
        #region Constructors

        public AdvancedTreeView()
        {

        }

        #endregion

        #region Properties

        protected override System.Windows.Forms.Padding DefaultMargin
        {
            get
            {
                return Padding.Empty;
            }
        }

        #endregion

        #region Methods

        protected override void WndProc(ref Message m)
        {
            if (m.Msg == Win32API.WM_RBUTTONUP)  // This does the selection
            {
                if (ContextMenuStrip != null || ContextMenu != null)
                {
                    // LParam holds the client coordinates: x in the low word and y in the high
                    // word. For example, 0x00320014 gives x = 20 and y = 50.
                    int x = m.LParam.ToInt32() & 0xffff;
                    int y = (m.LParam.ToInt32() >> 16) & 0xffff;

                    TreeViewHitTestInfo info = this.HitTest(new Point(x, y));
                    if (info.Node != null && (info.Location & (TreeViewHitTestLocations.Image | TreeViewHitTestLocations.Label)) != 0)
                    {
                        // A node with its own menu is not selected here. Default handling runs
                        // unchanged.
                        if (info.Node.ContextMenuStrip != null || info.Node.ContextMenu != null)
                        {
                            // Node-specific context menu will be shown by operating system. It works this way.

                            base.WndProc(ref m);
                        }
                        else
                        {
                            this.SelectedNode = info.Node;

                            base.WndProc(ref m);
                        }
                    }

                    // Returning here skips base.WndProc, so a release off a node's image or label
                    // does nothing.
                    return;
                }
            }
            else if (m.Msg == Win32API.WM_CONTEXTMENU)
            {
                // An LParam of -1 means the menu was requested from the keyboard rather than by a
                // mouse click.
                bool keyboardInvoked = (int)(long)m.LParam == -1;
                if (keyboardInvoked && SelectedNode != null && SelectedNode.ContextMenuStrip == null && this.SelectedNode.ContextMenu == null)
                {
                    if (this.ContextMenu != null || this.ContextMenuStrip != null)
                    {
                        // If the selected tree node is not visible, scroll to it and then show the context menu. Windows does not automatically do this (show scrolled to location then show context menu).

                        Rectangle bounds = SelectedNode.Bounds;
                        if (!bounds.IntersectsWith(this.ClientRectangle))
                        {
                            SelectedNode.EnsureVisible();
                        }

                        // The point is the node's bottom-left corner, clamped to the client area.
                        // For example, with Bounds.X = -10, Bottom = 300 and a 200x250 client
                        // area, the point becomes (0, 250).
                        Point p = new Point(Math.Min(this.ClientRectangle.Width, Math.Max(0, SelectedNode.Bounds.X)), Math.Min(this.ClientRectangle.Height, Math.Max(0, SelectedNode.Bounds.Bottom)));
                        if (this.ContextMenu != null)
                        {
                            this.ContextMenu.Show(this, p);
                        }
                        else
                        {

                            this.ContextMenuStrip.Show(this, p);
                        }

                        return;
                    }
                }
            }

            base.WndProc(ref m);
        }

        #endregion
    }
}

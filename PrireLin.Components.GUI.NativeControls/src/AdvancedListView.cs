/*
 * Raises SelectionChanged once per burst of selection changes rather than once per changed item,
 * and places a keyboard-requested context menu next to a selected item. OnSelectedIndexChanged
 * only schedules Selection_Finished on Application.Idle. Once the message queue has drained,
 * Selection_Finished unsubscribes, clears the flag and calls OnSelectionChanged, which invokes the
 * handlers stored in the inherited Events list. WndProc handles WM_CONTEXTMENU messages that come
 * from the keyboard and passes every other message to the base list view.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace PrireLin.Components.GUI.NativeControls
{
    [ToolboxBitmap(typeof(System.Windows.Forms.ListView))]
    [ToolboxItem(true)]
    public class AdvancedListView : ListView
    {
        /// <summary>
        /// Key for the SelectionChanged handlers in the inherited Events list.
        /// </summary>
        private static readonly object EVENT_SelectionChanged = new object();
        /// <summary>
        /// True while an Idle callback is pending, which keeps Selection_Finished from being
        /// subscribed twice, so one burst of changes yields one event.
        /// </summary>
        private bool isSelecting = false;

        public AdvancedListView()
        {

        }

        /// <summary>
        /// An empty default margin means layouts put no spacing around the list unless Margin is
        /// set.
        /// </summary>
        protected override System.Windows.Forms.Padding DefaultMargin
        {
            get { return System.Windows.Forms.Padding.Empty; }
        }

        [Category("Behavior")]
        public event EventHandler SelectionChanged
        {
            add { Events.AddHandler(EVENT_SelectionChanged, value); }
            remove { Events.RemoveHandler(EVENT_SelectionChanged, value); }
        }

        /// <summary>
        /// Exposes the protected DoubleBuffered property so it can be set from the designer and
        /// from outside the class.
        /// </summary>
        [DefaultValue(false)]
        [Category("Behavior")]
        public bool DoubleBuffering
        {
            get { return DoubleBuffered; }
            set
            {
                DoubleBuffered = value;
            }
        }

        /// <summary>
        /// Range selections can call this once per item. The base event still fires every time,
        /// while SelectionChanged waits for the next Idle.
        /// </summary>
        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            base.OnSelectedIndexChanged(e);
            if (!isSelecting)
            {
                isSelecting = true;
                Application.Idle += new EventHandler(Selection_Finished);
            }
        }

        void Selection_Finished(object sender, EventArgs e)
        {
            // Unsubscribing first means later Idle events do nothing until the next selection
            // change subscribes again.
            Application.Idle -= Selection_Finished;
            isSelecting = false;
            this.OnSelectionChanged(EventArgs.Empty);
        }

        protected virtual void OnSelectionChanged(EventArgs e)
        {
            EventHandler eh = Events[EVENT_SelectionChanged] as EventHandler;
            if (eh != null)
            {
                eh(this, e);
            }
        }

        protected override void WndProc(ref Message m)
        {
            // An lParam of -1 marks a menu requested from the keyboard (menu key or Shift+F10)
            // rather than by a mouse click carrying screen coordinates.
            if (m.Msg == Win32API.WM_CONTEXTMENU)
            {
                bool keyBoardMessage = unchecked((int)m.LParam.ToInt64()) == -1;

                if (keyBoardMessage)
                {
                    if (this.SelectedIndices.Count > 0)
                    {
                        if (this.ContextMenu != null || this.ContextMenuStrip != null)
                        {
                            Point loc = Point.Empty;

                            // Walks from the last selected index backwards and takes the first
                            // item whose bounds overlap the client area. That item's bottom-left
                            // corner, clamped into the client rectangle, becomes the menu
                            // position. Example: bounds X=-5 and Bottom=300 in a 200x150 client
                            // give (0, 150).
                            for (int i = this.SelectedIndices.Count -1; i >= 0; i--)
                            {
                                Rectangle selectedBounds = this.Items[this.SelectedIndices[i]].Bounds;
                                if (selectedBounds.IntersectsWith(this.ClientRectangle))
                                {
                                    loc = new Point(Math.Min(this.ClientRectangle.Width, Math.Max(0, this.Items[this.SelectedIndices[i]].Bounds.X)),
                                        Math.Min(this.ClientRectangle.Height, Math.Max(0, this.Items[this.SelectedIndices[i]].Bounds.Bottom)));
                                    break;
                                }
                            }

                            // No selected item is visible, so the last one is scrolled into view
                            // and the point is computed from its new bounds. A clamped point of
                            // (0, 0) also counts as empty here.
                            if (loc.IsEmpty)
                            {
                                ListViewItem item = this.Items[this.SelectedIndices[this.SelectedIndices.Count - 1]];
                                item.EnsureVisible();
                                loc = new Point(Math.Min(this.ClientRectangle.Width, Math.Max(0, item.Bounds.X)), Math.Min(this.ClientRectangle.Height, Math.Max(0, item.Bounds.Bottom)));
                            }

                            // If the point is still (0, 0), the message goes to the base handler.
                            // ContextMenu takes precedence over ContextMenuStrip, and returning
                            // skips the base processing of the message.
                            if (!loc.IsEmpty)
                            {
                                if (this.ContextMenu != null)
                                {
                                    this.ContextMenu.Show(this, loc);
                                    return;
                                }
                                else if (this.ContextMenuStrip != null)
                                {
                                    ContextMenuStrip.Show(this, loc);
                                }
                                return;
                            }
                        }
                    }
                }
            }
            base.WndProc(ref m);
        }
   }
}

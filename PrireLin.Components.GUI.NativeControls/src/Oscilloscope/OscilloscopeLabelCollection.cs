namespace PrireLin.Components.GUI.NativeControls.Oscilloscope
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Resources;
    using System.Windows.Forms;
    
    /// <summary>
    /// Represents a collection of OscilloscopeLabels in an OscilloscopeControl.
    /// </summary>
    internal class OscilloscopeLabelCollection : ILayoutElement, ICloneable
    {
        /// <summary>
        /// Raised when an area of the OscilloscopeControl should be updated.
        /// </summary>
        public event InvalidateEventHandler Invalidated;


        private Control parent;
        private Rectangle bounds;
        private Font font;
        private Color backColor = Color.Empty;
        private Color textColor = Color.Empty;
        private Color dotColor = Color.Empty;

        /// <summary>
        /// Nesting depth of SuspendLayout calls. Invalidations are raised only when the depth drops
        /// back to 0.
        /// </summary>
        private int suspendCounter;
        private bool invalidateRequested;
        private Rectangle invalidateRect;

        private bool relativeLayout;

        private List<OscilloscopeLabel> labels = new List<OscilloscopeLabel>();


        /// <summary>
        /// The OscilloscopLabelCollection class constructor.
        /// Must not be used by applications.
        /// </summary>
        public OscilloscopeLabelCollection(Control parent, Rectangle bounds, Font font)
        {
            this.parent = parent;
            this.bounds = bounds;
            this.font = font;
        }


        /// <summary>
        /// Constructor that sets all properties..
        /// </summary>
        /// <param name="parent">The parent OscilloscopeControl.</param>
        /// <param name="bounds">The collections bounds relative to the parent.</param>
        /// <param name="font">Label font.</param>
        /// <param name="backColor">Label background color.</param>
        /// <param name="textColor">Label text color.</param>
        /// <param name="dotColor">Dot color used when drawing lines between label name and text.</param>
        public OscilloscopeLabelCollection(Control parent, Rectangle bounds, Font font, 
                                           Color backColor, Color textColor, Color dotColor)
            : this(parent, bounds, font)
        {
            this.backColor = backColor;
            this.textColor = textColor;
            this.dotColor = dotColor;
        }



        /// <summary>
        /// Indexer that returns a specific OscilloscopeLabel.
        /// </summary>
        /// <param name="name">The name of the OscilloscopeLabel to return.</param>
        public OscilloscopeLabel this[string name]
        {
            get
            {
                foreach (OscilloscopeLabel label in labels)
                {
                    if (label.Name == name)
                    {
                        return label;
                    }
                }
                return null;
            }
        }


        /// <summary>
        /// Gets the parent Control of the OscilloscopeLabelCollection.
        /// </summary>
        public Control Parent
        {
            get
            {
                return parent;
            }
        }


        /// <summary>
        /// Gets or sets the bounds of the OscilloscopeLabelCollection. Changing the
        /// bounds causes a re-layout.
        /// </summary>
        public Rectangle Bounds
        {
            get
            {
                return bounds;
            }
            set
            {
                if (value != bounds)
                {
                    bounds = value;
                    SuspendLayout();
                    Invalidate(Rectangle.Empty);
                    foreach (OscilloscopeLabel label in labels)
                    {
                        label.Layout();
                    }
                    ResumeLayout();
                }
            }
        }


        /// <summary>
        /// Gets or sets whether the positions of the labels should be calculated relative to the
        /// right edge or the left edge of the control layout bounds.
        /// </summary>
        public bool RelativeLayout
        {
            get
            {
                return relativeLayout;
            }
            set
            {
                relativeLayout = value;
            }
        }


        /// <summary>
        /// Gets or sets the font used by the labels.
        /// </summary>
        public Font Font
        {
            get
            {
                return font;
            }
            set
            {
                if (value != font)
                {
                    font = value;
                    Invalidate(Rectangle.Empty);
                }
            }
        }


        /// <summary>
        /// Gets or sets the back color used by the labels.
        /// </summary>
        public Color BackColor
        {
            get
            {
                return backColor;
            }
            set
            {
                if (value != backColor)
                {
                    backColor = value;
                    Invalidate(Rectangle.Empty);
                }
            }
        }


        /// <summary>
        /// Gets or sets the text color used by the labels.
        /// </summary>
        public Color TextColor
        {
            get
            {
                return textColor;
            }
            set
            {
                if (value != textColor)
                {
                    textColor = value;
                    Invalidate(Rectangle.Empty);
                }
            }
        }


        /// <summary>
        /// Gets or sets the dot line color used by the labels.
        /// </summary>
        public Color DotColor
        {
            get
            {
                return dotColor;
            }
            set
            {
                if (value != dotColor)
                {
                    dotColor = value;
                    Invalidate(Rectangle.Empty);
                }
            }
        }


        /// <summary>
        /// Suspends invalidation events until ResumeLayout() is called.
        /// </summary>
        public void SuspendLayout()
        {
            // When this is the first suspend...
            if (suspendCounter == 0)
            {
                invalidateRequested = false;
                // A rectangle of int.MaxValue size is a sentinel meaning "nothing collected yet".
                // It is replaced by the first request during the suspension.
                invalidateRect = new Rectangle(0, 0, int.MaxValue, int.MaxValue);
            }
            suspendCounter++;
        }


        /// <summary>
        /// Resumes invalidation events after SuspendLayout() was called.
        /// </summary>
        public void ResumeLayout()
        {
            suspendCounter--;
            // One event is raised for everything requested while suspended. ResumeLayout must be
            // paired with SuspendLayout, or the counter goes negative and later suspensions never
            // flush.
            if (suspendCounter == 0 && invalidateRequested)
            {
                OnInvalidated(new InvalidateEventArgs(invalidateRect));
            }
        }


        /// <summary>
        /// Invalidates a specfic OscilloscopeLabel.
        /// </summary>
        /// <param name="sender">The OscilloscopeLabel to invalidate.</param>
        internal void Invalidate(OscilloscopeLabel sender)
        {
            // Invalidations from labels that are not in this collection are ignored.
            if (labels.Contains(sender))
            {
                Invalidate(sender.AbsoluteBounds);
            }
        }


        /// <summary>
        /// Redraws the entire collection.
        /// </summary>
        public void Invalidate()
        {
            Invalidate(Rectangle.Empty);
        }


        /// <summary>
        /// Invalidates the specified region of the OscilloscopeControl.
        /// </summary>
        /// <param name="region">
        /// A Rectangle object that specifies the region of the OscilloscopeControl to invalidate. If it is
        /// empty, the whole OscilloscopeControl will be invalidated.
        /// </param>
        public void Invalidate(Rectangle region)
        {
            if (suspendCounter > 0)
            {
                // We are in a suspended state. Just store the invalidate request, we'll take
                // care of it when ResumeLayout() is called.
                invalidateRequested = true;
                // Prepare to invalidate the entire collection...
                if (invalidateRect == new Rectangle(0, 0, int.MaxValue, int.MaxValue) || region.IsEmpty)
                {
                    invalidateRect = region;
                }
                else
                {
                    if (!invalidateRect.IsEmpty)
                    {
                        // Partial requests are merged into one bounding rectangle.
                        invalidateRect = Rectangle.Union(invalidateRect, region);
                    }
                }
            }
            else
            {
                OnInvalidated(new InvalidateEventArgs(region));
            }
        }


        /// <summary>
        /// Called when an area of the OscilloscopeControl should be updated.
        /// </summary>
        /// <param name="e">An InvalidateEventArgs that contains the event data.</param>
        protected virtual void OnInvalidated(InvalidateEventArgs e)
        {
            if (Invalidated != null)
            {
                Invalidated(this, e);
            }
        }


        /// <summary>
        /// Called when the collection should paint itself.
        /// </summary>
        /// <param name="e">A PaintEventArgs that contains the event data.</param>
        public void Paint(PaintEventArgs e)
        {
            // The clip is narrowed to the collection bounds and restored at the end, so the
            // painting of other parts of the parent is not affected.
            Region oldRegion = e.Graphics.Clip;
            e.Graphics.SetClip(bounds);

            // An empty clip rectangle is treated as "repaint everything".
            if (e.ClipRectangle.IsEmpty)
            {
                // Nothing to clip to, just paint the entire label collection...
                e.Graphics.FillRectangle(new SolidBrush(backColor), bounds);
                foreach (OscilloscopeLabel label in labels)
                {
                    if (label.Visible)
                    {
                        label.Paint(e.Graphics);
                    }
                }
            }
            else
            {
                // Try to clip to the clip rectangle...
                Rectangle intersect = Rectangle.Intersect(e.ClipRectangle, bounds);
                // Only labels touching the damaged area are repainted, and the background is
                // filled only within that area.
                if (intersect.Width > 0 && intersect.Height > 0)
                {
                    e.Graphics.FillRectangle(new SolidBrush(backColor), intersect);
                    foreach (OscilloscopeLabel label in labels)
                    {
                        if (label.Visible)
                        {
                            if (intersect.IntersectsWith(label.AbsoluteBounds))
                            {
                                label.Paint(e.Graphics);
                            }
                        }
                    }
                }
            }

            e.Graphics.Clip = oldRegion;
        }


        /// <summary>
        /// Adds a label to the collection.
        /// </summary>
        public void Add(string name, Rectangle bounds, bool visible, string caption, int textOffset)
        {
            OscilloscopeLabel label;
            label = new OscilloscopeLabel(name, this, visible, bounds, textOffset);
            label.Caption = caption;
            labels.Add(label);
            // The bounds passed in are used here. A label sized with -1 reports a negative size,
            // which Rectangle treats as empty, so it invalidates the whole control.
            Invalidate(bounds);
        }


        /// <summary>
        /// Deletes a label from the collection.
        /// </summary>
        public void Delete(string name)
        {
            SuspendLayout();
            // The whole control is invalidated, because the removed labels' areas must be cleared.
            Invalidate(Rectangle.Empty);
            // labels.Remove is not used since the label could have been
            // added more than once...
            for (int index = labels.Count - 1; index >= 0; index--)
            {
                if (labels[index].Name == name)
                {
                    labels.RemoveAt(index);
                }
            }
            ResumeLayout();
        }


        /// <summary>
        /// Resets all labels in the collection to empty.
        /// </summary>
        public void Reset()
        {
            SuspendLayout();
            Invalidate(Rectangle.Empty);
            foreach (OscilloscopeLabel label in labels)
            {
                // Open edits are committed first, otherwise the text box would later write its
                // text back over the reset.
                if (label.Editable)
                {
                    label.EndEdit();
                }
                // The reset goes through the Text setter, so each change invalidates while
                // suspended but raises only one event at resume.
                label.Text = "";
            }
            ResumeLayout();
        }


        /// <summary>
        /// Sets the parent mouse cursor to a text cursor while it is over an editable label area.
        /// </summary>
        public void MouseMove(MouseEventArgs e)
        {
            // The cursor is updated only while no button is held, which leaves it unchanged during
            // drags.
            if (parent != null && e.Button == MouseButtons.None)
            {
                // Check if a label edit is currently available...
                foreach (OscilloscopeLabel label in labels)
                {
                    if (label.Editable)
                    {
                        // The first editable label under the pointer sets the cursor. If none is
                        // found, the cursor falls back to Default.
                        if (label.EditArea.Contains(e.X, e.Y))
                        {
                            parent.Cursor = Cursors.IBeam;
                            return;
                        }
                    }
                }
                parent.Cursor = Cursors.Default;
            }
        }


        /// <summary>
        /// Called when the mouse is pressed. Used to start editing a label
        /// if it contains a labelEdit.
        /// </summary>
        /// <param name="e">The MouseEventArgs with information about the event.</param>
        /// <returns>True if an edit was started, false otherwise.</returns>
        public bool MouseDown(MouseEventArgs e)
        {
            if (parent != null)
            {
                if (e.Button == MouseButtons.Left)
                {
                    // End any current edits...
                    foreach (OscilloscopeLabel label in labels)
                    {
                        if (label.Editable)
                        {
                            label.EndEdit();
                        }
                    }
                    // Start edit if possible...
                    foreach (OscilloscopeLabel label in labels)
                    {
                        if (label.Editable)
                        {
                            if (label.EditArea.Contains(e.X, e.Y))
                            {
                                label.StartEdit();
                                return true;
                            }
                        }
                    }
                }
            }
            return false;
        }


        /// <summary>
        /// Clones the current object to a new one.
        /// </summary>
        /// <returns>
        /// A new OscilloscopeLabelCollection object that is a copy of the current instance.
        /// </returns>
        public object Clone()
        {
            // MemberwiseClone copies the event subscribers, the parent, the suspend state and the
            // font. Only the label list is rebuilt, with each label re-parented to the clone.
            OscilloscopeLabelCollection clone = (OscilloscopeLabelCollection)MemberwiseClone();
            clone.labels = new List<OscilloscopeLabel>(labels.Count);
            foreach (OscilloscopeLabel label in labels)
            {
                clone.labels.Add(new OscilloscopeLabel(label, clone));
            }
            return clone;
        }


    }
}

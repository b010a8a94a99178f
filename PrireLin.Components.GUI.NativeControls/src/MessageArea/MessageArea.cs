/*
 * Shows the items of a MessageTemplateCollection as a vertical stack of MessageAreaEntry child
 * controls. The constructor subscribes to the collection, and OnMessageCollectionChanged creates,
 * removes and reorders entries in response. Each entry stores its template in Tag, so the two are
 * matched by reference. Spacing and separators are applied as top margins in UpdateMargins, which
 * OnLayout runs before the AdvancedLayoutEngine lays out the children; OnPaint then draws
 * separator lines into those margins. When a tooltip manager is supplied through
 * InitializeTooltipProxy, every entry, existing or added later, is registered with it until
 * ReleaseTooltipProxy.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Windows.Forms.Layout;
using System.Drawing;
using System.ComponentModel;
using PrireLin.Components.GUI.NativeControls.Classes;
using PrireLin.Components.GUI.NativeControls.Design;
using PrireLin.Components.GUI.NativeControls.BaseControls;
using PrireLin.Components.GUI.NativeControls.AdvancedTooltip;

namespace PrireLin.Components.GUI.NativeControls.MessageArea
{
    /// <summary>
    /// This container can be used to show multilpe messages in a vertical list.
    /// Each message can be replaced by another copying only the image and text values. 
    /// Each messages may contain its own AdvancedTooltip text that can be modified any time.
    /// </summary>
    [ToolboxItem(true)]
    [ToolboxBitmap(typeof(MessageArea))]
    [Designer(typeof(ParentControlAutoSizeDesigner))]
    public class MessageArea : ControlEx, IMessageAreaProvider, ITooltipProxy, IAutoSizeControl
    {
        /// <summary>
        /// Default horizontal spacing handed to new entries, read through the virtual
        /// DefaultHorizontalSpacing so a subclass can supply a different value.
        /// </summary>
        public const int DefaultHorizontalSpacing_ = 5;
        public const int DefaultVerticalSpacing_ = 1;
        protected const string VSDesignerCategory = "Messages";

        /// <summary>
        /// The displayed messages follow this collection; child entries are created and removed
        /// only in response to its change events.
        /// </summary>
        MessageTemplateCollection messages;
        MessageLayout defaultLayout;
        int horizontalSpacing;
        int verticalSpacing;
        int messageSpacing;
        bool messageSeperators;
        bool readOnly;

        /// <summary>
        /// Created lazily by the LayoutEngine getter.
        /// </summary>
        AdvancedLayoutEngine layoutEngine;
        /// <summary>
        /// Null until InitializeTooltipProxy is called with a manager; it is checked before each
        /// register or unregister call.
        /// </summary>
        ITooltipManager tooltipManager;
        AutoSizeDirection autoSizeDirection = AutoSizeDirection.Both;

        /// <summary>
        /// Initializes a new instance of the MessageArea class.
        /// </summary>
        public MessageArea()
            : base()
        {
            AccessibleRole = AccessibleRole.List;
            // The virtual default properties are read here, so an override in a subclass sets the
            // starting values.
            defaultLayout = this.DefaultDefaultMessageLayout;
            horizontalSpacing = DefaultHorizontalSpacing;
            verticalSpacing = DefaultVerticalSpacing;
            messageSpacing = DefaultMessageSpacing;
            messageSeperators = DefaultMessageSeperators;
            messages = new MessageTemplateCollection();
            // This subscription is what turns additions to Messages into controls; nothing else in
            // the class creates entries.
            messages.CollectionChanged += new MessageTemplateCollectionChangedEventHandler(this.OnMessageCollectionChanged);

            // GrowAndShrink is the starting mode, matching the DefaultValue declared on
            // AutoSizeMode.
            SetAutoSizeMode(AutoSizeMode.GrowAndShrink);

            //Optimize drawing:
            SetStyle(ControlStyles.ContainerControl, true);
            // ResizeRedraw repaints the whole area on every resize, so separator lines are redrawn
            // at the new widths.
            SetStyle(ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            // Together with AllPaintingInWmPaint this paints into an off-screen buffer, which
            // reduces flicker while the separators are drawn.
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);

            // The area itself is never a focus target or tab stop; TabStop is also hidden from the
            // designer below.
            SetStyle(ControlStyles.Selectable, false);
            TabStop = false;
        }

        #region Control properties

        /// <summary>
        /// AutoSize property with appropriate Editor- and DesignerSerializationVisibilities.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
        DefaultValue(false), Browsable(true),
        EditorBrowsable(EditorBrowsableState.Always)]
        public override bool AutoSize
        {
            get { return base.AutoSize; }
            set
            {
                // Assigns only on change, so an unchanged value triggers no layout.
                if (value != base.AutoSize)
                {
                    base.AutoSize = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the value indicating how and under what conditions the control resizes itself. 
        /// Possible values are GrowOnly, GrowAndShrink and Unspecified. Defaults to GrowAndShrink.
        /// </summary>
        [Category("Layout"), Browsable(true),
        DefaultValue(AutoSizeMode.GrowAndShrink)]
        public virtual AutoSizeMode AutoSizeMode
        {
            get { return GetAutoSizeMode(); }
            set
            {
                if (value != GetAutoSizeMode())
                {
                    SetAutoSizeMode(value);
                    // The parent lays out again because the size this control asks for may now be
                    // different.
                    if (AutoSize && Parent != null)
                        Parent.PerformLayout(this, "AutoSize");
                }
            }
        }

        /// <summary>
        /// Gets or sets the AutoSizeDirection for this MessageArea. Default is AutoSizeDirection.Both.
        /// </summary>
        [DefaultValue(AutoSizeDirection.Both),
        Category("Layout")]
        public AutoSizeDirection AutoSizeDirection
        {
            get { return autoSizeDirection; }
            set
            {
                if (value != autoSizeDirection)
                {
                    autoSizeDirection = value;
                    if (AutoSize && Parent != null)
                        Parent.PerformLayout(this, "AutoSize");
                }
            }
        }

        #endregion

        #region MessageArea specific properties

        /// <summary>
        /// Gets or sets the horizontal spacing for the messages inside this MessageArea.
        /// </summary>
        [Category(VSDesignerCategory)]
        public int HorizontalSpacing
        {
            get { return horizontalSpacing; }
            set
            {
                if (value != horizontalSpacing)
                {
                    horizontalSpacing = value;
                    SuspendLayout();
                    // The new spacing is pushed to each existing MessageAreaEntry child, and other
                    // kinds of child control are skipped. Suspending layout around the loop lets
                    // all entries change first, followed by the single layout pass that
                    // ResumeLayout(true) performs.
                    for (int n = 0; n < Controls.Count; n++)
                    {
                        if (Controls[n] is MessageAreaEntry)
                            (Controls[n] as MessageAreaEntry).HorizontalSpacing = horizontalSpacing;
                    }
                    ResumeLayout(true);
                }
            }
        }

        /// <summary>
        /// The designer finds ShouldSerializeX and ResetX methods by name, so these private methods
        /// decide whether the property is written to designer code and what Reset restores. The
        /// same pattern is repeated for the vertical spacing, message spacing, default layout and
        /// separator properties.
        /// </summary>
        private bool ShouldSerializeHorizontalSpacing()
        {
            return HorizontalSpacing != DefaultHorizontalSpacing;
        }

        private void ResetHorizontalSpacing()
        {
            HorizontalSpacing = DefaultHorizontalSpacing;
        }

        /// <summary>
        /// Returns the default messagearea horizontal spacing.
        /// </summary>
        public virtual int DefaultHorizontalSpacing
        {
            get { return MessageArea.DefaultHorizontalSpacing_; }
        }


        /// <summary>
        /// Gets or sets the vertical spacing for the messages inside this MessageArea.
        /// </summary>
        [Category(VSDesignerCategory)]
        public int VerticalSpacing
        {
            get { return verticalSpacing; }
            set
            {
                if (value != verticalSpacing)
                {
                    verticalSpacing = value;
                    SuspendLayout();
                    // Works the same way as HorizontalSpacing: each entry receives the value, then
                    // one layout pass runs.
                    for (int n = 0; n < Controls.Count; n++)
                    {
                        if (Controls[n] is MessageAreaEntry)
                            (Controls[n] as MessageAreaEntry).VerticalSpacing = verticalSpacing;
                    }
                    ResumeLayout(true);
                }
            }
        }

        private bool ShouldSerializeVerticalSpacing()
        {
            return VerticalSpacing != DefaultVerticalSpacing;
        }

        private void ResetVerticalSpacing()
        {
            VerticalSpacing = DefaultVerticalSpacing;
        }

        /// <summary>
        /// Returns the default messagearea vertical spacing.
        /// </summary>
        public virtual int DefaultVerticalSpacing
        {
            get { return MessageArea.DefaultVerticalSpacing_; }
        }


        /// <summary>
        /// Gets or sets the messages spacing.
        /// </summary>
        [Category(VSDesignerCategory)]
        public int MessageSpacing
        {
            get { return messageSpacing; }
            set
            {
                if (value != messageSpacing)
                {
                    messageSpacing = value;
                    // Message spacing is not stored on the entries; it takes effect through
                    // UpdateMargins in the layout pass started here.
                    PerformLayout();
                }
            }
        }

        private bool ShouldSerializeMessageSpacing()
        {
            return MessageSpacing != DefaultMessageSpacing;
        }

        private void ResetMessageSpacing()
        {
            MessageSpacing = DefaultMessageSpacing;
        }


        /// <summary>
        /// Default gap of 3 between messages, used by the constructor and by ResetMessageSpacing.
        /// </summary>
        public virtual int DefaultMessageSpacing
        {
            get { return 3; }
        }

        [Category(VSDesignerCategory)]
        public MessageLayout DefaultMessageLayout
        {
            // The layout is read only when an entry is created, so a new value affects messages
            // added afterwards; this setter passes nothing to existing entries.
            get { return defaultLayout; }
            set { defaultLayout = value; }
        }

        private bool ShouldSerializeDefaultMessageLayout()
        {
            return DefaultMessageLayout != this.DefaultDefaultMessageLayout;
        }

        private void ResetDefaultMessageLayout()
        {
            DefaultMessageLayout = this.DefaultDefaultMessageLayout;
        }


        /// <summary>
        /// Returns MessageLayout.None. ShouldSerializeDefaultMessageLayout compares against it so
        /// an unchanged value is not serialised.
        /// </summary>
        public virtual MessageLayout DefaultDefaultMessageLayout
        {
            get { return MessageLayout.None; }
        }

        [Category(VSDesignerCategory)]
        public bool MessageSeperators
        {
            get { return messageSeperators; }
            set
            {
                if (value != messageSeperators)
                {
                    messageSeperators = value;
                    // Margins can change only when separators are on or spacing is zero, because
                    // UpdateMargins raises a zero spacing to 1 while separators are shown. With
                    // spacing 0, turning separators on or off moves margins between 0 and 1. With
                    // spacing 3 margins stay at 3, so turning separators off needs only the
                    // repaint.
                    if (messageSeperators || messageSpacing == 0)
                    {
                        PerformLayout();
                    }
                    // Repaints in every case, so separator lines appear or disappear.
                    Invalidate();
                }
            }
        }

        private bool ShouldSerializeMessageSeperators()
        {
            return MessageSeperators != DefaultMessageSeperators;
        }

        private void ResetMessageSeperators()
        {
            MessageSeperators = DefaultMessageSeperators;
        }


        public virtual bool DefaultMessageSeperators
        {
            get { return false; }
        }

        /// <summary>
        /// Gets/sets if the MessageArea shows all messages "read-only", that means removing/changing 
        /// messages is not possible at runtime. Defaults to false.
        /// </summary>
        [Category("Behavior"),
        DefaultValue(false)]
        public bool ReadOnly
        {
            get { return readOnly; }
            set
            {
                if (value != readOnly)
                {
                    readOnly = value;
                    // Each entry is notified; how it reacts is decided in MessageAreaEntry.
                    foreach (Control c in Controls)
                    {
                        if (c is MessageAreaEntry)
                            (c as MessageAreaEntry).OnParentReadOnlyChanged(EventArgs.Empty);
                    }
                }
            }
        }

        /// <summary>
        /// Hides the base property only to attach a DefaultValue that matches the constructor, so
        /// the designer does not write out List.
        /// </summary>
        [DefaultValue(AccessibleRole.List)]
        public new AccessibleRole AccessibleRole
        {
            get { return base.AccessibleRole; }
            set { base.AccessibleRole = value; }
        }
        
        /// <summary>
        /// Hidden from the designer and editors because the constructor fixes it at false.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new bool TabStop
        {
            get { return base.TabStop; }
            set { base.TabStop = value; }
        }


        /// <summary>
        /// Text is kept out of designer serialisation and the property grid.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override string Text
        {
            get { return base.Text; }
            set { base.Text = value; }
        }
        #endregion

        #region Public overrides

        /// <summary>
        /// Returns the display rectangle of the over-ridden form. We need to cut away the padding from this form.
        /// </summary>
        public override Rectangle DisplayRectangle
        {
            get
            {
                // Client area minus Padding, clamped so the size never goes negative. A width of
                // 100 with left and right padding of 5 gives 90; a width of 8 gives 0.
                Rectangle r = this.ClientRectangle;
                Padding p = this.Padding;
                return new Rectangle(r.Left + p.Left, r.Top + p.Top, 
                    Math.Max(0, r.Width - p.Horizontal), Math.Max(0, r.Height - p.Vertical));
            }
        }

        /// <summary>
        /// Gets the layout engine of the control.
        /// </summary>
        public override LayoutEngine LayoutEngine
        {
            get
            {
                // Built on first access and reused afterwards.
                if (layoutEngine == null)
                {
                    layoutEngine = new AdvancedLayoutEngine();
                }
                return layoutEngine;
            }
        }

        /// <summary>
        /// Preferred size of the control.
        /// </summary>
        /// <param name="proposedSize"></param>
        /// <returns></returns>
        public override Size GetPreferredSize(Size proposedSize)
        {
            // frameSize is the non-client border size plus Padding, handed to the engine together
            // with the proposed size.
            Size frameSize = SizeFromClientSize(Size.Empty) + Padding.Size;

            return (this.LayoutEngine as AdvancedLayoutEngine).GetPreferredSize(this,
                frameSize, proposedSize, null);
        }

        /// <summary>
        /// Perform layout updates.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnLayout(LayoutEventArgs e)
        {
            // Margins are refreshed first, so the layout run by base.OnLayout sees the spacing and
            // separator settings of this pass.
            UpdateMargins();
            base.OnLayout(e);
        }


        /// <summary>
        /// Overridden so that we can paint the message separators.
        /// </summary>
        /// <param name="pevent"></param>
        protected override void OnPaint(PaintEventArgs pevent)
        {
            base.OnPaint(pevent);
            // Lines are drawn only above visible children that have a top margin and a width. The
            // first message gets a margin of 0 from UpdateMargins, so it gets no line.
            if (messageSeperators)
            {
                foreach (Control c in Controls)
                {
                    if (c.Visible)
                    {
                        Padding p = c.Margin;
                        if (p.Top > 0 && c.Width > 0)
                        {
                            // The line sits in the middle of the gap above the child: with a top
                            // of 40 and a top margin of 3, y = 40 - (3 + 1) / 2 = 38. Its gradient
                            // runs from translucent black at the child's left edge to the area's
                            // back colour at its right edge, so the line fades out.
                            pevent.Graphics.DrawLine(new Pen(
                                new System.Drawing.Drawing2D.LinearGradientBrush(new Point(c.Left, 0),
                                new Point(c.Left + c.Width, 0),
                                Color.FromArgb(64, Color.Black), this.BackColor)),
                                c.Left, c.Top - (c.Margin.Top + 1) / 2,
                                c.Left + c.Width, c.Top - (c.Margin.Top + 1) / 2);
                        }
                    }
                }
            }
        }

        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
        }
        #endregion

        #region IMessageAreaProvider Members

        /// <summary>
        /// Readonly reference to the collection of messages inside the messagebox.
        /// </summary>
        public MessageTemplateCollection Messages
        {
            // There is no setter; changes made to this collection reach the controls through
            // OnMessageCollectionChanged.
            get { return this.messages; }
        }

        /// <summary>
        /// Notify about the changes to our message collection.
        /// </summary>
        protected virtual void OnMessageCollectionChanged(object sender, MessageTemplateCollectionChangedEventArgs e)
        {
            // Modification kinds without a case are ignored.
            switch (e.Modification)
            {
                case CollectionItemModification.Added:
                    // New entries take the current default layout and spacings.
                    MessageAreaEntry entry = new MessageAreaEntry(e.ChangedItem, defaultLayout, horizontalSpacing, verticalSpacing);
                    // Dock Top stacks entries vertically; their relative order is set by
                    // ApplyCollectionOrder.
                    entry.Dock = DockStyle.Top;
                    // Tag holds the template so that the Removed case and ApplyCollectionOrder can
                    // find this control by reference.
                    entry.Tag = e.ChangedItem;
                    // Entries adjust only their height to their content.
                    entry.AutoSizeDirection = AutoSizeDirection.Vertical;
                    entry.AutoSize = true;
                    SuspendLayout();
                    Controls.Add(entry);
                    // The order is fixed before ResumeLayout, so the single layout pass already
                    // sees the final order.
                    ApplyCollectionOrder();
                    ResumeLayout(true);

                    // Registered only when a manager is present; if none is present yet,
                    // InitializeTooltipProxy registers it later.
                    if (tooltipManager != null)
                    {
                        tooltipManager.RegisterTooltipClient(entry);
                    }
                    break;

                case CollectionItemModification.Moved:
                case CollectionItemModification.Changed:
                    // Both cases only reorder the controls; this method makes no other update to
                    // an entry.
                    ApplyCollectionOrder();
                    break;

                case CollectionItemModification.Removed:
                    SuspendLayout();
                    foreach (Control c in Controls)
                    {
                        // Matches by reference on Tag. If no control holds the item, nothing is
                        // removed and only the reordering runs.
                        if (c.Tag == e.ChangedItem)
                        {
                            MessageAreaEntry removedEntry = c as MessageAreaEntry;
                            if (tooltipManager != null)
                            {
                                tooltipManager.UnregisterTooltipClient(removedEntry);
                            }
                            // Tag is cleared before disposal, so the removed control no longer
                            // refers to the template.
                            removedEntry.Tag = null;
                            Controls.Remove(c);
                            c.Dispose();
                            // Leaves the loop at once, because Controls has just been modified
                            // while it is being enumerated.
                            break;
                        }
                    }
                    ApplyCollectionOrder();
                    ResumeLayout(true);
                    break;
            }
        }

        /// <summary>
        /// Arrange controls in the same order as they appear in the collection.
        /// This is necessary because we need them bottom-to-top.
        /// </summary>
        protected void ApplyCollectionOrder()
        {
            SuspendLayout();
            // Each template's control is moved to index 0 in collection order, so the last
            // template ends at index 0 and the first at the highest index. Templates A, B, C give
            // the child order C, B, A. Each template scans all children, so the cost grows with
            // the square of the count.
            for (int n = 0; n < messages.Count; n++)
            {
                foreach (Control c in Controls)
                {
                    if (c.Tag == messages[n])
                    {
                        Controls.SetChildIndex(c, 0);
                        break;
                    }
                }
            }
            ResumeLayout(true);
            // Repaints so separators are drawn at the new positions.
            this.Invalidate();
        }
        #endregion

        #region Private functions

        //Updates the top margins of all visible controls depending on the MessageSeperators property:
        void UpdateMargins()
        {
            // n stays true until the first visible child is found. Because the scan starts at the
            // highest index, that child belongs to the earliest template in the collection.
            bool n = true;
            for (int c = Controls.Count - 1; c >= 0; c--)
            {
                Control ctrl = Controls[c];
                // Children for which DotNetEnvironment.IsControlVisible is false keep their
                // margins and are not taken as the first.
                if (DotNetEnvironment.IsControlVisible(ctrl))
                {
                    Padding p = ctrl.Margin;
                    // The first visible message gets no top gap; every later one gets the message
                    // spacing.
                    if (n)
                    {
                        p.Top = 0;
                        n = false;
                    }
                    else
                    {
                        //messageSpacing must be at least 1 otherwise entries would be painted over completly by the seperator:
                        p.Top = messageSeperators ? Math.Max(1, messageSpacing) : messageSpacing;
                    }
                    // Padding is a struct, so the modified copy has to be written back to take
                    // effect.
                    ctrl.Margin = p;
                }
            }
        }
        #endregion


        #region ITooltipProxy Members

        /// <summary>
        /// Inherits from the AdvancedTooltipProxy.
        /// </summary>
        /// <param name="tooltipManager"></param>
        public void InitializeTooltipProxy(ITooltipManager tooltipManager)
        {
            // The new manager replaces the stored one; passing null leaves the field cleared and
            // registers nothing.
            this.tooltipManager = tooltipManager;

            // Entries created before a manager arrived are registered here; entries added later
            // are registered in OnMessageCollectionChanged.
            if (this.tooltipManager != null)
            {
                //register all messageareaentries to the new manager:
                foreach (Control c in Controls)
                {
                    MessageAreaEntry maEntry = c as MessageAreaEntry;
                    if (maEntry != null)
                    {
                        this.tooltipManager.RegisterTooltipClient(maEntry);
                    }
                }
            }

        }

        /// <summary>
        /// Inherits from the AdvancedTooltipProxy.
        /// </summary>
        public void ReleaseTooltipProxy()
        {
            // Unregisters every entry before dropping the reference, so the manager no longer
            // holds this area's entries as clients.
            if (tooltipManager != null)
            {
                //unregister all messageareaentries from the manager:
                foreach (Control c in Controls)
                {
                    MessageAreaEntry maEntry = c as MessageAreaEntry;
                    if (maEntry != null)
                    {
                        tooltipManager.UnregisterTooltipClient(maEntry);
                    }
                }
            }
            // Cleared in every case, so entries added later skip registration.
            tooltipManager = null;
        }



        #endregion
    }
}

/*
 * Displays one message entry built from an IMessageTemplate: an optional image, a bold caption,
 * the message text and a row of clickable command links. The entry is rebuilt whenever the
 * template raises PropertyChanged. The image and the two labels are virtual controls hosted by a
 * VirtualControlAdapter, while each command is a real AdvancedLinkLabel child. The inner layout
 * engine gives the adapter the padded client area, and the adapter's RetrievePreferredSize and
 * Layout events call back here to measure and place every part in a horizontal or vertical
 * arrangement. Read-only and enabled state come from the template combined with the parent, and an
 * attention mode can blink the image on a timer.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Layout;
using PrireLin.Components.GUI.NativeControls.AdvancedTooltip;
using PrireLin.Components.GUI.NativeControls.BaseControls;
using PrireLin.Components.GUI.NativeControls.MsaaFramework;

using PrireLin.Components.GUI.NativeControls.VirtualControls;

namespace PrireLin.Components.GUI.NativeControls.MessageArea
{
    [ToolboxItem(false)]
    public class MessageAreaEntry : ControlEx, ITooltipProxy, IAutoSizeControl, IAccessibilityStoreControl, IVirtualControlHost
    {
        #region Layout engine inner class

        /// <summary>
        /// Takes over WinForms layout for this control. All placement is done in
        /// VirtualAdapter_Layout, so the engine only hands the adapter its bounds.
        /// </summary>
        private class MessageAreaEntryLayoutEngine : LayoutEngine
        {
            private MessageAreaEntry layoutControl;

            public MessageAreaEntryLayoutEngine(MessageAreaEntry layoutControl)
            {
                this.layoutControl = layoutControl;
            }

            /// <summary>
            /// Giving the adapter the padded display rectangle is the only work done here.
            /// Returning AutoSize tells the framework that the parent should lay out again when
            /// this control sizes itself to its content.
            /// </summary>
            public override bool Layout(object container, LayoutEventArgs layoutEventArgs)
            {
                this.layoutControl.virtualAdapter.Bounds = this.layoutControl.DisplayRectangle;

                return this.layoutControl.AutoSize;
            }
        }

        #endregion Layout engine inner class

        #region Control members

        /// <summary>
        /// Pixel gaps used when no spacing is passed to a constructor. Horizontal gaps separate
        /// icon, labels and links in a row; vertical gaps separate stacked lines in vertical
        /// layout.
        /// </summary>
        private const int DefaultVerticalSpacing = 3;
        private const int DefaultHorizontalSpacing = 5;
        private const MessageLayout DefaultMessageLayout = MessageLayout.Horizontal;
        /// <summary>
        /// Key into the Events list under which PaintBackground handlers are stored.
        /// </summary>
        private static readonly object EventPaintBackground = new object();

        /// <summary>
        /// Owns the blink timer, so disposing the container in Dispose also frees the timer.
        /// </summary>
        private IContainer components = null;
        /// <summary>
        /// Hosts pictureIcon, labelCaption and labelMessage. It routes their measuring and
        /// placement back to VirtualAdapter_RetrievePreferredSize and VirtualAdapter_Layout.
        /// </summary>
        private VirtualControlAdapter virtualAdapter;

        /// <summary>
        /// Created only when a template first supplies an image. While blinking, its Tag holds the
        /// remaining toggle count; otherwise the Tag is null.
        /// </summary>
        private VirtualPictureBox pictureIcon;
        /// <summary>
        /// Caption and message labels are created the first time the template has non-empty text
        /// for them. After that they are kept and only hidden when the text becomes empty.
        /// </summary>
        private VirtualLabel labelCaption;
        private VirtualLabel labelMessage;
        /// <summary>
        /// Holds one link label per template command, index-aligned with Commands. It stays null
        /// until a template with at least one command is applied. Unlike the other parts, these are
        /// real child controls in Controls.
        /// </summary>
        private AdvancedLinkLabel[] linkLabels;

        private IMessageTemplate messageTemplate;
        private Timer timer;
        private MessageAreaEntryLayoutEngine layoutEngine;
        private ITooltipManager tooltipManager;
        /// <summary>
        /// Used whenever the template's Layout is None.
        /// </summary>
        private MessageLayout defaultLayout = DefaultMessageLayout;
        private int verticalSpacing = DefaultVerticalSpacing;
        private int horizontalSpacing = DefaultHorizontalSpacing;
        private AutoSizeDirection autoSizeDirection = AutoSizeDirection.Both;

        /// <summary>
        /// CommonInitialize must run first, because setting MessageTemplate immediately rebuilds
        /// the children through the adapter it creates. Spacing is stored before the template is
        /// set, so the first build uses it. A null margin becomes Padding.Empty, and a
        /// defaultLayout of None keeps the Horizontal default.
        /// </summary>
        public MessageAreaEntry(IMessageTemplate messageTemplate, MessageLayout defaultLayout, int horizontalSpacing, int verticalSpacing, Padding? margin = null)
        {
            CommonInitialize();
            this.horizontalSpacing = horizontalSpacing;
            this.verticalSpacing = verticalSpacing;
            this.Margin = (margin != null) ? margin.GetValueOrDefault() : Padding.Empty;
            if (defaultLayout != MessageLayout.None)
                this.defaultLayout = defaultLayout;
            this.MessageTemplate = messageTemplate;
            SetAutoSizeMode(AutoSizeMode.GrowAndShrink);
        }

        /// <summary>
        /// Starts with an empty template, so MessageTemplate is never null. Spacing and layout keep
        /// the field defaults of 5, 3 and Horizontal.
        /// </summary>
        public MessageAreaEntry()
            :
            this(new MessageTemplate(null, null))
        {
        }

        /// <summary>
        /// Unlike the full constructor, this one leaves spacing, margin and default layout at their
        /// field defaults.
        /// </summary>
        public MessageAreaEntry(IMessageTemplate messageTemplate)
        {
            CommonInitialize();
            this.MessageTemplate = messageTemplate;
            SetAutoSizeMode(AutoSizeMode.GrowAndShrink);
        }

        /// <summary>
        /// Enables user painting with double buffering, painting only in WM_PAINT. The entry is a
        /// container but can't be selected or reached by tabbing. The adapter's measuring and
        /// layout events are hooked here, before any template is applied.
        /// </summary>
        private void CommonInitialize()
        {
            SetStyle(ControlStyles.ContainerControl | ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.Selectable, false);
            TabStop = false;
            components = new Container();

            // ListItem is the role only until AccessibilityStore is first read, which switches it
            // to Chart.
            this.AccessibleRole = AccessibleRole.ListItem;
            this.virtualAdapter = new VirtualControlAdapter(this);
            this.virtualAdapter.RetrievePreferredSize += this.VirtualAdapter_RetrievePreferredSize;
            this.virtualAdapter.Layout += this.VirtualAdapter_Layout;
        }

        /// <summary>
        /// Disposing components also disposes the blink timer, which is created inside that
        /// container.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Control's public properties

        /// <summary>
        /// Re-declared with these attributes so that AutoSize is shown in the designer and property
        /// grid and is serialized.
        /// </summary>
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Visible)]
        [Browsable(true)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [DefaultValue(false)]
        public override bool AutoSize
        {
            get { return base.AutoSize; }

            set
            {
                if (value != base.AutoSize)
                {
                    base.AutoSize = value;
                }
            }
        }

        /// <summary>
        /// Changing the mode while AutoSize is on asks the parent to lay out again, as a real size
        /// change would.
        /// </summary>
        [Category("Layout")]
        [DefaultValue(AutoSizeMode.GrowAndShrink)]
        [Browsable(true)]
        public virtual AutoSizeMode AutoSizeMode
        {
            get
            {
                return GetAutoSizeMode();
            }

            set
            {
                if (value != GetAutoSizeMode())
                {
                    SetAutoSizeMode(value);
                    if (this.AutoSize && (Parent != null))
                    {
                        // pretend the size changed to get those parents who are doing
                        // layout in response to size changes to re-layout.
                        Parent.PerformLayout(this, "AutoSize");
                    }
                }
            }
        }

        /// <summary>
        /// As with AutoSizeMode, a change re-runs the parent's layout when AutoSize is on.
        /// </summary>
        [Category("Layout")]
        [DefaultValue(AutoSizeDirection.Both)]
        public AutoSizeDirection AutoSizeDirection
        {
            get
            {
                return this.autoSizeDirection;
            }

            set
            {
                if (value != this.autoSizeDirection)
                {
                    this.autoSizeDirection = value;
                    if (this.AutoSize && (Parent != null))
                    {
                        // pretend the size changed to get those parents who are doing
                        // layout in response to size changes to re-layout.
                        Parent.PerformLayout(this, "AutoSize");
                    }
                }
            }
        }

        /// <summary>
        /// Rejects null with ArgumentException, so the entry always has a template after
        /// construction. Assigning a different template moves the PropertyChanged subscription from
        /// the old one to the new one and rebuilds the children. Assigning the same instance does
        /// nothing.
        /// </summary>
        [Browsable(false)]
        public IMessageTemplate MessageTemplate
        {
            get
            {
                return this.messageTemplate;
            }

            set
            {
                if (value == null)
                    throw new ArgumentException("Argument must not be null!");
                if (value != this.messageTemplate)
                {
                    if (this.messageTemplate != null)
                        this.messageTemplate.PropertyChanged -= this.MessageTemplate_PropertyChanged;
                    this.messageTemplate = value;
                    if (this.messageTemplate != null)
                    {
                        this.messageTemplate.PropertyChanged += this.MessageTemplate_PropertyChanged;
                        OnMessageTemplateChanged();
                    }
                }
            }
        }

        /// <summary>
        /// Negative values throw; a change lays the entry out again. The vertical gap separates
        /// caption, message and command row in vertical layout, and it is also added to the
        /// reserved command-area height.
        /// </summary>
        [DefaultValue(DefaultVerticalSpacing)]
        public int VerticalSpacing
        {
            get
            {
                return this.verticalSpacing;
            }

            set
            {
                if (value < 0)
                    throw new ArgumentException("Value must greater than or equal to zero!");
                if (value != this.verticalSpacing)
                {
                    this.verticalSpacing = value;
                    PerformLayout(this, "VerticalSpacing");
                }
            }
        }

        /// <summary>
        /// Negative values throw; a change lays the entry out again. The horizontal gap follows the
        /// icon and each label or link in a row, and it separates links in either layout.
        /// </summary>
        [DefaultValue(DefaultHorizontalSpacing)]
        public int HorizontalSpacing
        {
            get
            {
                return this.horizontalSpacing;
            }

            set
            {
                if (value < 0)
                    throw new ArgumentException("Value must greater than or equal to zero!");
                if (value != this.horizontalSpacing)
                {
                    this.horizontalSpacing = value;
                    PerformLayout(this, "HorizontalSpacing");
                }
            }
        }

        /// <summary>
        /// Hides Control.Enabled. It is false when the template is disabled; otherwise it follows
        /// the parent, and it is true when there is no parent. Assignments are ignored, so the
        /// value changes only through the template or the parent.
        /// </summary>
        [Browsable(false)]
        public new bool Enabled
        {
            get
            {
                if ((this.messageTemplate != null) && !this.messageTemplate.Enabled)
                    return false;
                else if (Parent == null)
                    return true;
                else
                    return Parent.Enabled;
            }

            set
            {
                // readonly
            }
        }

        /// <summary>
        /// True when the template is read-only or the parent is a read-only MessageArea. When it is
        /// true, OnMessageTemplateChanged disables every command link.
        /// </summary>
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public bool ReadOnly
        {
            get
            {
                if ((this.MessageTemplate != null) && this.MessageTemplate.ReadOnly)
                    return true;
                else
                {
                    MessageArea messageArea = this.Parent as MessageArea;
                    return ((messageArea != null) && messageArea.ReadOnly);
                }
            }
        }

        /// <summary>
        /// Hidden from designers and editors. CommonInitialize turns it off.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public new bool TabStop
        {
            get
            {
                return base.TabStop;
            }

            set
            {
                base.TabStop = value;
            }
        }

        #endregion Control's public properties

        #region Events

        /// <summary>
        /// Handlers are kept in the Events list under EventPaintBackground. They are raised from
        /// OnPaintBackground after the base background is drawn.
        /// </summary>
        public event PaintEventHandler PaintBackground
        {
            add { Events.AddHandler(EventPaintBackground, value); }
            remove { Events.RemoveHandler(EventPaintBackground, value); }
        }

        #endregion Events

        #endregion Control members

        #region Control overrides

        /// <summary>
        /// Created lazily on first request and reused for the life of the control.
        /// </summary>
        public override LayoutEngine LayoutEngine
        {
            get
            {
                if (this.layoutEngine == null)
                {
                    this.layoutEngine = new MessageAreaEntryLayoutEngine(this);
                }
                return this.layoutEngine;
            }
        }

        /// <summary>
        /// The client area shrunk by Padding, with width and height clamped at zero. A 100×20
        /// client with padding 5 on each side gives (5, 5, 90, 10). Padding wider than the client
        /// gives width 0 instead of a negative value.
        /// </summary>
        public override Rectangle DisplayRectangle
        {
            get
            {
                Rectangle rect = ClientRectangle;
                Padding padding = Padding;
                return new Rectangle(rect.Left + padding.Left, rect.Top + padding.Top, Math.Max(0, rect.Width - padding.Horizontal), Math.Max(0, rect.Height - padding.Vertical));
            }
        }

        /// <summary>
        /// Rebuilds every part from the template. Layout of both this control and the adapter is
        /// suspended, so all changes lead to a single pass when resumed. A running blink is stopped
        /// first and its counter cleared before the image can change.
        /// </summary>
        protected virtual void OnMessageTemplateChanged()
        {
            if (this.messageTemplate == null)
                return;
            if ((this.timer != null) && this.timer.Enabled)
            {
                this.timer.Stop();
                this.pictureIcon.Tag = null;
            }
            SuspendLayout();
            this.virtualAdapter.SuspendLayout();
            Visible = this.messageTemplate.Visible;
            Enabled = this.messageTemplate.Enabled;
            // The template's layout wins unless it is None, in which case defaultLayout applies.
            // Both adapter handlers repeat this same rule.
            MessageLayout realLayout = this.defaultLayout;
            if (this.messageTemplate.Layout != MessageLayout.None)
                realLayout = this.messageTemplate.Layout;
            // The icon is created lazily. Once it exists, it is hidden rather than removed when
            // the template has no image.
            if ((this.pictureIcon == null) && (this.messageTemplate.Image != null))
            {
                this.pictureIcon = new VirtualPictureBox();
                this.pictureIcon.Name = "pictureIcon";
                this.pictureIcon.SizeMode = PictureBoxSizeMode.AutoSize;
                this.virtualAdapter.Controls.Add(this.pictureIcon);
            }
            if (this.pictureIcon != null)
            {
                this.pictureIcon.Image = this.messageTemplate.Image;
                this.pictureIcon.AccessibleValue_ = this.messageTemplate.ImageDescription;
                this.pictureIcon.Visible = (this.pictureIcon.Image != null);
            }
            if ((this.labelCaption == null) && !string.IsNullOrEmpty(this.messageTemplate.Caption))
            {
                this.labelCaption = new VirtualLabel();
                this.labelCaption.Name = "labelCaption";
                this.labelCaption.AutoSize = true;
                this.labelCaption.Ellipsis = AdvancedLabelEllipsis.Character;
                // A bold copy of the current font. OnFontChanged rebuilds it when the entry's font
                // changes.
                this.labelCaption.Font = new Font(Font, FontStyle.Bold);
                this.virtualAdapter.Controls.Add(this.labelCaption);
                // Parts created after InitializeTooltipProxy are registered here. Parts that
                // existed earlier were registered by InitializeTooltipProxy itself.
                if (this.tooltipManager != null)
                    this.tooltipManager.RegisterTooltipClient(this.labelCaption);
            }
            if (this.labelCaption != null)
            {
                this.labelCaption.Text = this.messageTemplate.Caption;
                // In horizontal layout, caption and message stay on one line and are truncated
                // with a character ellipsis. In vertical layout they may wrap.
                this.labelCaption.ForceSingleLine = (realLayout == MessageLayout.Horizontal);
                this.labelCaption.Visible = !string.IsNullOrEmpty(this.messageTemplate.Caption);
            }
            if ((this.labelMessage == null) && !string.IsNullOrEmpty(this.messageTemplate.Text))
            {
                this.labelMessage = new VirtualLabel();
                this.labelMessage.Name = "labelMessage";
                this.labelMessage.AutoSize = true;
                this.labelMessage.Ellipsis = AdvancedLabelEllipsis.Character;
                this.virtualAdapter.Controls.Add(this.labelMessage);
                if (this.tooltipManager != null)
                    this.tooltipManager.RegisterTooltipClient(this.labelMessage);
            }
            if (this.labelMessage != null)
            {
                this.labelMessage.Text = this.messageTemplate.Text;
                this.labelMessage.ForceSingleLine = realLayout == MessageLayout.Horizontal;
                this.labelMessage.Visible = !string.IsNullOrEmpty(this.messageTemplate.Text);
            }
            // The link array is resized to the command count. With no array yet, one is made only
            // if there are commands, so zero commands keep it null.
            if (this.linkLabels == null)
            {
                if (this.messageTemplate.Commands.Count > 0)
                    this.linkLabels = new AdvancedLinkLabel[this.messageTemplate.Commands.Count];
            }
            else
            {
                // Existing labels are kept by position. Going from 4 commands to 2 keeps labels 0
                // and 1; labels 2 and 3 lose their click handler, Tag and tooltip registration and
                // are removed from Controls. Growing from 2 to 4 leaves slots 2 and 3 null for the
                // loop below to fill.
                AdvancedLinkLabel[] ll = new AdvancedLinkLabel[this.messageTemplate.Commands.Count];
                Array.Copy(this.linkLabels, 0, ll, 0, Math.Min(this.linkLabels.Length, ll.Length));
                if (this.linkLabels.Length > ll.Length)
                {
                    for (int index = ll.Length; index < this.linkLabels.Length; ++index)
                    {
                        this.linkLabels[index].Click -= this.MessageAreaEntry_CommandClicked;
                        this.linkLabels[index].Tag = null;
                        if (this.tooltipManager != null)
                            this.tooltipManager.UnregisterTooltipClient(this.linkLabels[index]);
                        Controls.Remove(this.linkLabels[index]);
                    }
                }
                this.linkLabels = ll;
            }
            // Each slot is created if null and then refreshed from its command. A link is enabled
            // only when the entry isn't read-only and its command is enabled. Its Tag holds the
            // command so the click handler can find it.
            for (int index = 0; index < this.messageTemplate.Commands.Count; index++)
            {
                if (this.linkLabels[index] == null)
                {
                    this.linkLabels[index] = new AdvancedLinkLabel();
                    this.linkLabels[index].ForceSingleLine = true;
                    this.linkLabels[index].Ellipsis = AdvancedLabelEllipsis.Character;
                    this.linkLabels[index].Padding = new Padding(0);
                    this.linkLabels[index].Click += this.MessageAreaEntry_CommandClicked;
                    Controls.Add(this.linkLabels[index]);
                    if (this.tooltipManager != null)
                        this.tooltipManager.RegisterTooltipClient(this.linkLabels[index]);
                }
                this.linkLabels[index].FontStyle = this.messageTemplate.CommandStyle;
                this.linkLabels[index].FontStyleHot = this.messageTemplate.CommandStyleHot;
                this.linkLabels[index].Enabled = !ReadOnly && this.messageTemplate.Commands[index].Enabled;
                this.linkLabels[index].Text = this.messageTemplate.Commands[index].Caption;
                this.linkLabels[index].Tag = this.messageTemplate.Commands[index];
            }
            // Resuming with true runs the pending layout, first for the adapter and then for this
            // control.
            this.virtualAdapter.ResumeLayout(true);
            ResumeLayout(true);
            // Blinking starts only for InitiallyBlinkingImage, and only when the template is
            // visible, the entry has a parent and the icon exists. A Tag of 6 with a 500 ms
            // interval gives six visibility toggles over about three seconds, which leaves the
            // icon as it was when blinking began.
            if ((this.messageTemplate.AttractAttention == MessageAttractAttention.InitiallyBlinkingImage) && this.messageTemplate.Visible && (Parent != null) && (this.pictureIcon != null))
            {
                if (this.timer == null)
                {
                    this.timer = new Timer(this.components);
                    this.timer.Tick += this.timer_Tick;
                }
                this.pictureIcon.Tag = 6;
                this.timer.Interval = 500;
                this.timer.Start();
            }
        }

        /// <summary>
        /// cs is the size of the borders plus padding around the content. AutoSizeHelper turns the
        /// proposed size into a constraint for the adapter. The adapter's result, measured through
        /// VirtualAdapter_RetrievePreferredSize, is then turned back into an outer size.
        /// </summary>
        public override Size GetPreferredSize(Size proposedSize)
        {
            Size cs = SizeFromClientSize(Size.Empty) + Padding.Size;
            Size constraintSize = AutoSizeHelper.GetAutoSizeBounds(this, proposedSize, cs);
            Size preferredSize = this.virtualAdapter.GetPreferredSize(constraintSize);
            return AutoSizeHelper.CalculatedSize2PreferredSize(this, preferredSize, cs);
        }

        #endregion Control overrides

        #region Virtual control handling

        /// <summary>
        /// Answers the adapter's size query with the content size for the effective layout. With no
        /// template, the answer is Size.Empty.
        /// </summary>
        private void VirtualAdapter_RetrievePreferredSize(object sender, VirtualControlPreferredSizeEventArgs e)
        {
            Size preferredSize = Size.Empty;
            if (this.messageTemplate != null)
            {
                MessageLayout realLayout = this.defaultLayout;
                if (this.messageTemplate.Layout != MessageLayout.None)
                    realLayout = this.messageTemplate.Layout;
                #region Calculate icon's size
                // The icon counts only while the template has an image. Adding its Size adds both
                // width and height, plus one horizontal gap.
                if ((this.pictureIcon != null) && (this.messageTemplate.Image != null))
                {
                    preferredSize += this.pictureIcon.Size;
                    preferredSize.Width += this.horizontalSpacing;
                }
                #endregion Calculate icon's size
                #region Horizontal layout
                // Horizontal: each part adds its unconstrained width plus a gap and raises the
                // height to the tallest part, and the trailing gap is removed at the end. With
                // icon 16×16, caption 40×13, message 100×13, one link 30×13 and gap 5, the width
                // runs 21, 66, 171, 206, then minus 5 gives 201 wide by 16 high.
                if (realLayout == MessageLayout.Horizontal)
                {
                    if ((this.labelCaption != null) && this.labelCaption.IsVisible())
                    {
                        Size sz = this.labelCaption.GetPreferredSize(new Size(int.MaxValue, int.MaxValue));
                        preferredSize = new Size(preferredSize.Width + sz.Width + this.horizontalSpacing, Math.Max(preferredSize.Height, sz.Height));
                    }
                    if ((this.labelMessage != null) && this.labelMessage.IsVisible())
                    {
                        Size sz = this.labelMessage.GetPreferredSize(new Size(int.MaxValue, int.MaxValue));
                        preferredSize = new Size(preferredSize.Width + sz.Width + this.horizontalSpacing, Math.Max(preferredSize.Height, sz.Height));
                    }
                    if (this.linkLabels != null)
                    {
                        for (int index = 0; index < this.linkLabels.Length; index++)
                        {
                            Size sz = this.linkLabels[index].GetPreferredSize(new Size(int.MaxValue, int.MaxValue));
                            preferredSize = new Size(preferredSize.Width + sz.Width + this.horizontalSpacing, Math.Max(preferredSize.Height, sz.Height));
                        }
                    }
                    if (preferredSize.Width > 0)
                        preferredSize.Width -= this.horizontalSpacing;
                }
                #endregion Horizontal layout
                #region Vertical layout
                else
                {
                    // Vertical: caption, message and command row are stacked in a column. Each
                    // adds its height plus a vertical gap, and the column is as wide as its widest
                    // line. Labels are measured against the constraint width left after the icon,
                    // so they can wrap. The last gap is removed; heights 13, 26 and 13 with gap 3
                    // give 16+29+16−3 = 58.
                    Size captionsPrefSize = Size.Empty;
                    if ((this.labelCaption != null) && this.labelCaption.IsVisible())
                    {
                        Size szCaption = this.labelCaption.GetPreferredSize(new Size(e.SizeConstraint.Width - preferredSize.Width, int.MaxValue));
                        captionsPrefSize = new Size(Math.Max(captionsPrefSize.Width, szCaption.Width), captionsPrefSize.Height + szCaption.Height + this.verticalSpacing);
                    }
                    if ((this.labelMessage != null) && this.labelMessage.IsVisible())
                    {
                        Size szMessage = this.labelMessage.GetPreferredSize(new Size(e.SizeConstraint.Width - preferredSize.Width, int.MaxValue));
                        captionsPrefSize = new Size(Math.Max(captionsPrefSize.Width, szMessage.Width), captionsPrefSize.Height + szMessage.Height + this.verticalSpacing);
                    }
                    if ((this.linkLabels != null) && (this.linkLabels.Length > 0))
                    {
                        Size commandsPrefSize = Size.Empty;
                        for (int index = 0; index < this.linkLabels.Length; index++)
                        {
                            Size sz = this.linkLabels[index].GetPreferredSize(new Size(int.MaxValue, int.MaxValue));
                            commandsPrefSize = new Size(commandsPrefSize.Width + sz.Width + this.horizontalSpacing, Math.Max(commandsPrefSize.Height, sz.Height));
                        }
                        captionsPrefSize = new Size(Math.Max(captionsPrefSize.Width, commandsPrefSize.Width), captionsPrefSize.Height + commandsPrefSize.Height + this.verticalSpacing);
                    }
                    if (captionsPrefSize.Height > 0)
                        captionsPrefSize.Height -= this.verticalSpacing;
                    // The column sits to the right of the icon, and the overall height is the
                    // taller of the two.
                    preferredSize = new Size(preferredSize.Width + captionsPrefSize.Width, Math.Max(preferredSize.Height, captionsPrefSize.Height));
                }
                #endregion Vertical layout
            }
            e.PreferredSize = preferredSize;
        }

        /// <summary>
        /// Places each part inside the adapter's area. The adapter's default layout is turned off
        /// because every bound is set here, and the parent is asked to lay out afterwards.
        /// contentRect is the remaining free area, moved past each placed part.
        /// </summary>
        private void VirtualAdapter_Layout(object sender, VirtualControlLayoutEventArgs e)
        {
            e.PerformDefaultLayout = false;
            e.PerformParentLayout = true;
            if (this.messageTemplate != null)
            {
                MessageLayout realLayout = this.defaultLayout;
                if (this.messageTemplate.Layout != MessageLayout.None)
                    realLayout = this.messageTemplate.Layout;
                Rectangle contentRect = new Rectangle(Point.Empty, this.virtualAdapter.Size);
                #region Preparation
                // Link sizes are measured once without constraint and reused for both the space
                // reservation and the placement below.
                Size[] linkLabelsPreferredSizes = null;
                if (this.linkLabels != null)
                {
                    linkLabelsPreferredSizes = new Size[this.linkLabels.Length];
                    for (int index = 0; index < this.linkLabels.Length; index++)
                    {
                        linkLabelsPreferredSizes[index] = this.linkLabels[index].GetPreferredSize(new Size(int.MaxValue, int.MaxValue));
                    }
                }
                #endregion Preparation
                if (realLayout == MessageLayout.Horizontal)
                {
                    #region Icon layouting
                    // The icon and the single-line labels are centred vertically within the row.
                    if ((this.pictureIcon != null) && (this.messageTemplate.Image != null))
                    {
                        Size preferredSize = this.pictureIcon.GetPreferredSize(new Size(int.MaxValue, int.MaxValue));
                        this.pictureIcon.Bounds = new Rectangle(
                            contentRect.Left,
                            contentRect.Top + (contentRect.Height - preferredSize.Height) / 2,
                            preferredSize.Width,
                            preferredSize.Height);
                        contentRect.X += preferredSize.Width + this.horizontalSpacing;
                        contentRect.Width -= preferredSize.Width + this.horizontalSpacing;
                    }
                    #endregion Icon layouting
                    #region Caption layouting
                    if ((this.labelCaption != null) && this.labelCaption.IsVisible())
                    {
                        // Note: labelCaption is single line!
                        Size preferredSize = this.labelCaption.GetPreferredSize(new Size(int.MaxValue, int.MaxValue));
                        this.labelCaption.Bounds = new Rectangle(
                            contentRect.Left,
                            contentRect.Top + (contentRect.Height - preferredSize.Height) / 2,
                            preferredSize.Width,
                            preferredSize.Height);
                        contentRect.X += preferredSize.Width + this.horizontalSpacing;
                        contentRect.Width -= preferredSize.Width + this.horizontalSpacing;
                    }
                    #endregion Caption layouting
                    #region Command layouting (calculate preferred size for command area)
                    // Reserves room for the commands, so the message is shortened before the links
                    // are pushed out. Each link adds its width plus one gap; links 30 and 40 wide
                    // with gap 5 reserve 80.
                    int commandAreaPrefWidth = 0;
                    if (linkLabelsPreferredSizes != null)
                    {
                        for (int index = 0; index < linkLabelsPreferredSizes.Length; index++)
                        {
                            commandAreaPrefWidth += linkLabelsPreferredSizes[index].Width + this.horizontalSpacing;
                        }
                    }
                    #endregion Command layouting (calculate preferred size for command area)
                    #region Message layouting
                    if ((this.labelMessage != null) && this.labelMessage.IsVisible())
                    {
                        // Note: labelMessage is single line!
                        Size preferredSize = this.labelMessage.GetPreferredSize(new Size(int.MaxValue, int.MaxValue));
                        // The message width is the smaller of its preferred width and the room
                        // left after the command reservation, but never below 30. With 200 free
                        // and 80 reserved, a 150-wide message gets 120. If only 10 remain, it
                        // still gets 30 and the links are squeezed.
                        int projectedWidth = contentRect.Width - commandAreaPrefWidth;
                        preferredSize.Width = Math.Max(30, Math.Min(projectedWidth, preferredSize.Width));
                        this.labelMessage.Bounds = new Rectangle(
                            contentRect.X,
                            contentRect.Top + (contentRect.Height - preferredSize.Height) / 2,
                            preferredSize.Width,
                            preferredSize.Height);
                        contentRect.X += preferredSize.Width + this.horizontalSpacing;
                        contentRect.Width -= preferredSize.Width + this.horizontalSpacing;
                    }
                    #endregion Message layouting
                    #region Command layouting
                    if (this.linkLabels != null)
                    {
                        // The links are real controls of this entry, not of the adapter. Shifting
                        // by the adapter's location moves the adapter-relative rectangle into this
                        // control's client coordinates.
                        contentRect.Offset(this.virtualAdapter.Location);
                        for (int index = 0; index < this.linkLabels.Length; index++)
                        {
                            // Each link is cut to the width still left, never below 0, so later
                            // links can end up zero wide once space runs out.
                            int realWidth = Math.Max(0, Math.Min(contentRect.Width, linkLabelsPreferredSizes[index].Width));
                            this.linkLabels[index].Bounds = new Rectangle(
                                contentRect.X,
                                contentRect.Top + (contentRect.Height - linkLabelsPreferredSizes[index].Height) / 2,
                                realWidth,
                                linkLabelsPreferredSizes[index].Height);
                            contentRect.X += realWidth + this.horizontalSpacing;
                            contentRect.Width -= realWidth + this.horizontalSpacing;
                        }
                    }
                    #endregion Command layouting
                }
                else
                {
                    #region Icon layouting
                    // Vertical: the icon goes in the top-left corner, and everything else forms a
                    // column to its right.
                    if ((this.pictureIcon != null) && (this.messageTemplate.Image != null))
                    {
                        Size preferredSize = this.pictureIcon.GetPreferredSize(new Size(int.MaxValue, int.MaxValue));
                        this.pictureIcon.Bounds = new Rectangle(
                            contentRect.Left,
                            contentRect.Top,
                            preferredSize.Width,
                            preferredSize.Height);
                        contentRect.X += preferredSize.Width + this.horizontalSpacing;
                        contentRect.Width -= preferredSize.Width + this.horizontalSpacing;
                    }
                    #endregion Icon layouting
                    if ((this.labelCaption != null) && this.labelCaption.IsVisible())
                    {
                        // The caption wraps at the column width, and its width is capped to that
                        // width.
                        Size preferredSize = this.labelCaption.GetPreferredSize(new Size(contentRect.Width, int.MaxValue));
                        this.labelCaption.Bounds = new Rectangle(
                            contentRect.Left,
                            contentRect.Top,
                            Math.Min(preferredSize.Width, contentRect.Width),
                            preferredSize.Height);
                        contentRect.Y += preferredSize.Height + this.verticalSpacing;
                        contentRect.Height -= preferredSize.Height + this.verticalSpacing;
                    }
                    #region Calculate command button's height
                    // The command row's height is the tallest link plus one vertical gap, kept
                    // free below the message. With no links, nothing is reserved.
                    int commandAreaPrefHeight = 0;
                    if (linkLabelsPreferredSizes != null)
                    {
                        for (int index = 0; index < linkLabelsPreferredSizes.Length; index++)
                        {
                            commandAreaPrefHeight = Math.Max(commandAreaPrefHeight, linkLabelsPreferredSizes[index].Height);
                        }
                    }
                    if (commandAreaPrefHeight > 0)
                        commandAreaPrefHeight += this.verticalSpacing;
                    #endregion Calculate command button's height
                    #region Message layouting
                    if ((this.labelMessage != null) && this.labelMessage.IsVisible())
                    {
                        Size preferredSize = this.labelMessage.GetPreferredSize(new Size(contentRect.Width, int.MaxValue));
                        // The message height is capped to the space above the command row but
                        // never drops below one line of its font. With 40 free and a 13-high row
                        // plus gap 3 reserving 16, a 60-high message gets 24. If the space left is
                        // smaller than the font height, the font height wins.
                        int projectedHeight = contentRect.Height - commandAreaPrefHeight;
                        preferredSize.Height = Math.Max(this.labelMessage.Font.Height, Math.Min(projectedHeight, preferredSize.Height));
                        this.labelMessage.Bounds = new Rectangle(
                            contentRect.Left,
                            contentRect.Top,
                            Math.Min(preferredSize.Width, contentRect.Width),
                            preferredSize.Height);
                        contentRect.Y += preferredSize.Height + this.verticalSpacing;
                        contentRect.Height -= preferredSize.Height + this.verticalSpacing;
                    }
                    #endregion Message layouting
                    #region Command layouting
                    if (this.linkLabels != null)
                    {
                        // Uses the same coordinate shift as horizontal layout. The links form a
                        // top-aligned row below the message, each cut to the remaining width.
                        contentRect.Offset(this.virtualAdapter.Location);
                        for (int index = 0; index < this.linkLabels.Length; index++)
                        {
                            int realWidth = Math.Max(0, Math.Min(contentRect.Width, linkLabelsPreferredSizes[index].Width));
                            this.linkLabels[index].Bounds = new Rectangle(
                                contentRect.X,
                                contentRect.Top,
                                realWidth,
                                linkLabelsPreferredSizes[index].Height);
                            contentRect.X += realWidth + this.horizontalSpacing;
                            contentRect.Width -= realWidth + this.horizontalSpacing;
                        }
                    }
                    #endregion Command layouting
                }
            }
        }

        #endregion Virtual control handling

        /// <summary>
        /// Handlers run after the default background, so they draw on top of it and before the
        /// control's own painting.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs pevent)
        {
            base.OnPaintBackground(pevent);
            PaintEventHandler handler = (PaintEventHandler)Events[EventPaintBackground];
            if (handler != null)
                handler(this, pevent);
        }

        /// <summary>
        /// Adapter layout is suspended around the change, so the base font change and the caption's
        /// new font produce one layout pass. The caption keeps the new font's other style flags and
        /// adds bold.
        /// </summary>
        protected override void OnFontChanged(EventArgs e)
        {
            this.virtualAdapter.SuspendLayout();
            base.OnFontChanged(e);
            if (this.labelCaption != null)
                this.labelCaption.Font = new Font(Font, Font.Style | FontStyle.Bold);
            this.virtualAdapter.ResumeLayout(true);
        }

        /// <summary>
        /// A new parent can change both ReadOnly and Enabled, so the read-only refresh runs.
        /// </summary>
        protected override void OnParentChanged(EventArgs e)
        {
            base.OnParentChanged(e);
            OnParentReadOnlyChanged(e);
        }

        /// <summary>
        /// When the template itself is read-only, the parent can't change ReadOnly, so no rebuild
        /// is needed. Otherwise the entry rebuilds to update its links.
        /// </summary>
        public virtual void OnParentReadOnlyChanged(EventArgs e)
        {
            if ((this.messageTemplate != null) && !this.messageTemplate.ReadOnly)
                OnReadOnlyChanged(e);
        }

        /// <summary>
        /// Read-only changes are applied by a full rebuild, which recomputes each link's Enabled.
        /// </summary>
        protected virtual void OnReadOnlyChanged(EventArgs e)
        {
            OnMessageTemplateChanged();
        }

        /// <summary>
        /// Any template property change triggers a full rebuild, whichever property changed.
        /// </summary>
        private void MessageTemplate_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnMessageTemplateChanged();
        }

        /// <summary>
        /// The Tag set in OnMessageTemplateChanged holds the link's command, and the click is
        /// forwarded to it with empty event args.
        /// </summary>
        private void MessageAreaEntry_CommandClicked(object sender, EventArgs e)
        {
            MessageCommand messageCommand = (sender as AdvancedLabel).Tag as MessageCommand;
            messageCommand.OnClick(EventArgs.Empty);
        }

        /// <summary>
        /// Each tick flips the icon's visibility and counts down the Tag. When the count reaches
        /// zero, the timer stops and the Tag is cleared.
        /// </summary>
        private void timer_Tick(object sender, EventArgs e)
        {
            if (this.timer.Enabled)
            {
                this.pictureIcon.Visible = !this.pictureIcon.IsVisible();
                int count = (int)this.pictureIcon.Tag;
                count--;
                if (count > 0)
                    this.pictureIcon.Tag = count;
                else
                {
                    this.timer.Stop();
                    this.pictureIcon.Tag = null;
                }
            }
        }

        #region ITooltipProxy implementation

        /// <summary>
        /// Registers the parts that already exist. Parts created later are registered in
        /// OnMessageTemplateChanged while a manager is set.
        /// </summary>
        public void InitializeTooltipProxy(ITooltipManager tooltipManager)
        {
            this.tooltipManager = tooltipManager;
            if (this.tooltipManager != null)
            {
                if (this.labelCaption != null)
                    this.tooltipManager.RegisterTooltipClient(this.labelCaption);
                if (this.labelMessage != null)
                    this.tooltipManager.RegisterTooltipClient(this.labelMessage);
                if (this.linkLabels != null)
                {
                    for (int index = 0; index < this.linkLabels.Length; index++)
                    {
                        this.tooltipManager.RegisterTooltipClient(this.linkLabels[index]);
                    }
                }
            }
        }

        /// <summary>
        /// Unregisters every existing part and clears the manager, so parts created afterwards are
        /// not registered.
        /// </summary>
        public void ReleaseTooltipProxy()
        {
            if (tooltipManager != null)
            {
                if (this.labelCaption != null)
                    this.tooltipManager.UnregisterTooltipClient(this.labelCaption);
                if (this.labelMessage != null)
                    this.tooltipManager.UnregisterTooltipClient(this.labelMessage);
                if (this.linkLabels != null)
                {
                    for (int index = 0; index < this.linkLabels.Length; index++)
                    {
                        this.tooltipManager.UnregisterTooltipClient(this.linkLabels[index]);
                    }
                }
            }
            this.tooltipManager = null;
        }

        #endregion ITooltipProxy implementation

        #region IAccessibilityStoreControl implementation

        /// <summary>
        /// The accessible object is obtained from AccessibilityStore.GetAccessibilityInstance for
        /// this control.
        /// </summary>
        protected override AccessibleObject CreateAccessibilityInstance()
        {
            return AccessibilityStore.GetAccessibilityInstance(this);
        }

        /// <summary>
        /// Backing delegate for AccessibilityStoreCreated, changed only through the
        /// compare-and-swap accessors below.
        /// </summary>
        EventHandler accessibilityStoreCreated;
        [Browsable(false)]
        public event EventHandler AccessibilityStoreCreated
        {
            // The combined delegate is swapped in only if the field still holds the value that was
            // read. If another thread changed it in between, the loop retries with the newer
            // value. Remove works the same way.
            add
            {
                EventHandler current = accessibilityStoreCreated;
                EventHandler previous;
                do
                {
                    previous = current;
                    EventHandler combined = (EventHandler)Delegate.Combine(previous, value);
                    current = System.Threading.Interlocked.CompareExchange(ref accessibilityStoreCreated, combined, previous);
                } while (current != previous);
            }
            remove
            {
                EventHandler current = accessibilityStoreCreated;
                EventHandler previous;
                do
                {
                    previous = current;
                    EventHandler combined = (EventHandler)Delegate.Remove(previous, value);
                    current = System.Threading.Interlocked.CompareExchange(ref accessibilityStoreCreated, combined, previous);
                } while (current != previous);
            }
        }

        /// <summary>
        /// Stays null until AccessibilityStore is first read.
        /// </summary>
        private AccessibilityStore accessibilityStore;
        [Browsable(false)]
        public AccessibilityStore AccessibilityStore
        {
            // The first read switches the role to Chart, seeds the store with the adapter's
            // accessible object and raises AccessibilityStoreCreated once. Later reads return the
            // same store.
            get
            {
                if (accessibilityStore == null)
                {
                    this.AccessibleRole = AccessibleRole.Chart;
                    accessibilityStore = new AccessibilityStore();
                    accessibilityStore.Add(this.virtualAdapter.AccessibilityInstance);
                    if (accessibilityStoreCreated != null) accessibilityStoreCreated(this, EventArgs.Empty);
                }
                return accessibilityStore;
            }
        }

        /// <summary>
        /// Lets callers check for the store without creating it, since reading AccessibilityStore
        /// creates it.
        /// </summary>
        [Browsable(false)]
        public bool IsAccessibilityStoreCreated
        {
            get
            {
                return accessibilityStore != null;
            }
        }

        #endregion IAccessibilityStoreControl implementation

        #region IVirtualControlHost implementation

        /// <summary>
        /// The explicit implementation exposes the adapter only through the IVirtualControlHost
        /// interface.
        /// </summary>
        VirtualControlAdapter IVirtualControlHost.VirtualControlAdapter
        {
            get { return this.virtualAdapter; }
        }

        #endregion IVirtualControlHost implementation
    }
}

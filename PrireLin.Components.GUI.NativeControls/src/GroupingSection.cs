/*
 * A Windows Forms container that draws a header strip above its child controls and can collapse
 * down to that header. The header strip holds a caption, an optional image and an optional
 * collapse toggle button. The caption and image are virtual controls inside a
 * VirtualControlAdapter, whose Layout, RetrievePreferredSize and Paint handlers size, place and
 * draw the header. The real toggle button is also positioned from the adapter's layout handler.
 * OnLayout calls UpdatePadding, which folds the header height and the inner and outer paddings
 * into base.Padding, so DisplayRectangle for child controls starts below the header. Between
 * BeginInit and EndInit, adapter layout is suspended and property setters recompute padding
 * directly instead of calling PerformLayout.
 */
using System.Reflection;
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Layout;
using PrireLin.Components.GUI.NativeControls.AdvancedTooltip;
using PrireLin.Components.GUI.NativeControls.BaseControls;
using PrireLin.Components.GUI.NativeControls.Classes;
using PrireLin.Components.GUI.NativeControls.Design;
using PrireLin.Components.GUI.NativeControls.MsaaFramework;
using PrireLin.Components.GUI.NativeControls.VirtualControls;

namespace PrireLin.Components.GUI.NativeControls
{
    [Designer(typeof(GroupingSectionDesigner))]
    [ToolboxItem(true)]
    [ToolboxBitmap(typeof(GroupingSection))]
    public class GroupingSection :
        ControlEx,
        IAutoHideControl,
        ITooltipProxy,
        ISupportInitialize,
        IVirtualControlHost,
        IAutoSizeControl
    {
        #region Private Declarations

        /// <summary>
        /// Used in two ways: as the minimum header height for non-boxed headers, and as the inset
        /// on every side for Boxed and BoxedRounded headers. For boxed headers this adds 2 * 2 = 4
        /// pixels to both preferred width and preferred height.
        /// </summary>
        private const int InternalHeaderMinHeight = 2;

        /// <summary>
        /// Horizontal and vertical spacing between embedded controls.
        /// </summary>
        private const int Spacing = 4;

        /// <summary>
        /// A size of Padding, where every value is preferably used if the referring control
        /// is inserted into designer,
        /// </summary>
        public static readonly Padding InitialDesignerInnerPadding = new Padding(16, 8, 16, 16);

        /// <summary>
        /// Default toggle images shared by all instances. The first constructor that finds the
        /// collapse image null loads both. ShouldSerialize and Reset compare against these by
        /// reference.
        /// </summary>
        private static Bitmap _defaultCollapseImageNormal = null;
        private static Bitmap _defaultExpandImageNormal = null;

        /// <summary>
        /// Per-instance toggle images, initialised to the shared defaults. Their combined size
        /// decides the toggle button's size in GetCollapseButtonSize.
        /// </summary>
        private Bitmap collapseImageNormal;
        private Bitmap expandImageNormal;

        /// <summary>
        /// Selects both the header geometry (inset or minimum height) and the painting style used
        /// in virtualControlAdapter_Paint.
        /// </summary>
        private GroupingSectionHeaderType headerType;
        /// <summary>
        /// Lower bound for the header height, applied to the adapter's preferred size and to the
        /// adapter bounds set in OnLayout.
        /// </summary>
        private int headerMinHeight;

        /// <summary>
        /// None hides the toggle button and forces the section expanded. CollapseToTop inverts
        /// which image the toggle shows.
        /// </summary>
        private GroupingSectionCollapseType collapseType;

        private bool collapsed;

        /// <summary>
        /// Receives the toggle button at construction. Its layout notifications are forwarded from
        /// OnLayout and OnVisibleChanged.
        /// </summary>
        private AutoHideImplementation autoHideImpl;

        private VirtualControlAdapter virtualControlAdapter;
        private VirtualLabel labelCaption;
        private VirtualPictureBox pictureboxImage;
        private VirtPictureboxOptions imageSettings;

        /// <summary>
        /// Height saved when collapsing without AutoSize, or when a height is requested while
        /// collapsed; it is restored on expand. It stays 0 until one of those happens.
        /// </summary>
        private int expandedHeight;

        /// <summary>
        /// True only between BeginInit and EndInit. While set, setters call UpdatePadding because
        /// adapter layout is suspended.
        /// </summary>
        private bool isInitializing;

        /// <summary>
        /// Created lazily by the LayoutEngine getter.
        /// </summary>
        private AdvancedLayoutEngine layoutEngine;

        /// <summary>
        /// Outer padding surrounds both the header and the content, and offsets the adapter in
        /// OnLayout. Inner padding only adds space around the content. Both feed into base.Padding
        /// in UpdatePadding.
        /// </summary>
        private Padding paddingOuter = Padding.Empty;
        private Padding paddingInner = Padding.Empty;

        // minimum size can be always autosize, so set initial AutoSizeDirection to Both!
        private AutoSizeDirection autoSizeDirection = AutoSizeDirection.Both;

        #endregion // Private Declarations

        /// <summary>
        /// Order matters here. InitializeComponent must run before the auto-hide helper and
        /// CreateVirtualControls, which use buttonToggleCollapsed and tooltipProxy. headerCaption
        /// must be assigned before CreateVirtualControls reads it. pictureboxImage must exist
        /// before imageSettings wraps it.
        /// </summary>
        public GroupingSection()
        {
            if (_defaultCollapseImageNormal == null)
            {
                // Throws if the embedded default image resource cannot be found, so construction
                // fails.
                LoadDefaultImages();
            }

            // triggers OnPaint, no background painting in WM_ERASEBKGND
            SetStyle(ControlStyles.ContainerControl
                | ControlStyles.UserPaint
                | ControlStyles.ResizeRedraw
                | ControlStyles.AllPaintingInWmPaint
                | ControlStyles.OptimizedDoubleBuffer, true);

            // Together with TabStop = false, this keeps the section itself from receiving focus;
            // only its children can.
            SetStyle(ControlStyles.Selectable, false);

            TabStop = false;

            InitializeComponent();
            // Matches the DefaultValue declared on the AutoSizeMode property.
            SetAutoSizeMode(AutoSizeMode.GrowAndShrink);

            // implement auto hide handling
            autoHideImpl = new AutoHideImplementation(
                this, new Control[] { buttonToggleCollapsed });
            // The auto-hide helper gets its layout notifications explicitly from OnLayout and
            // OnVisibleChanged.
            autoHideImpl.ManualLayoutHandling = true;

            collapseImageNormal = _defaultCollapseImageNormal;
            expandImageNormal = _defaultExpandImageNormal;

            // Suspended so the caption, virtual controls and button sizing cause a single layout
            // when ResumeLayout(true) runs below.
            SuspendLayout();

            // headerCaption initialized by default
            headerCaption = DefaultHeaderCaption;
            // Replaces the field initializer's instance with the overridable default before
            // subscribing, so derived classes pick the initial header settings and only this
            // instance's changes are observed.
            headerCaption.InitializeDefaultValues();
            headerCaption.PropertiesChanged += HeaderCaption_PropertiesChanged;

            // create all virtual controls which are related to this (parent) control
            CreateVirtualControls();

            imageSettings = new VirtPictureboxOptions(pictureboxImage);

            // Overrides the size given in InitializeComponent with one derived from the toggle
            // images.
            buttonToggleCollapsed.Size = GetCollapseButtonSize();
            // The button occupies space in the header row, so any change to its visibility or size
            // must re-run the adapter layout.
            buttonToggleCollapsed.VisibleChanged += buttonToggleCollapsed_VisibleChanged;
            buttonToggleCollapsed.SizeChanged += buttonToggleCollapsed_SizeChanged;

            ResumeLayout(true);
        }

        #region Public Properties

        /// <summary>
        /// Serialized as content. Changes to these options only trigger UpdatePadding during
        /// initialization, because ImageSettings_PropertiesChanged is subscribed only in BeginInit.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Category("Appearance")]
        public VirtPictureboxOptions ImageSettings
        {
            get { return imageSettings; }
        }

        /// <summary>
        /// Gets/sets the embedded image.
        /// </summary>
        [Category("Appearance")]
        [DefaultValue(null)]
        public Bitmap Image
        {
            // Returns null both when no image is set and when the image is not a Bitmap.
            get { return pictureboxImage.Image as Bitmap; }
            set
            {
                if (value != pictureboxImage.Image)
                {
                    // Suspends adapter layout so that the image and visibility changes together
                    // cause one adapter layout.
                    virtualControlAdapter.SuspendLayout();

                    pictureboxImage.Image = value;
                    // A null image hides the picture box, so it takes no space in the header row.
                    pictureboxImage.Visible = (value != null);

                    virtualControlAdapter.ResumeLayout(true);

                    // During initialization the adapter's layout stays suspended even after this
                    // ResumeLayout, so the padding has to be recomputed here.
                    if (isInitializing)
                    {
                        UpdatePadding(); // implicitly calls PerformPendingLayout()
                    }
                }
            }
        }

        [Category("Appearance")]
        public Bitmap ExpandImageNormal
        {
            get { return expandImageNormal; }
            set
            {
                // The button is resized only while a toggle is in use. Otherwise the size is
                // picked up when CollapseType leaves None.
                if (value != expandImageNormal)
                {
                    expandImageNormal = value;
                    if (collapseType != GroupingSectionCollapseType.None)
                    {
                        buttonToggleCollapsed.Size = GetCollapseButtonSize();
                        UpdateCollapseButtons();
                    }
                }
            }
        }

        /// <summary>
        /// Reference comparison: the image is serialized only when it is not the shared default
        /// instance.
        /// </summary>
        bool ShouldSerializeExpandImageNormal()
        {
            return (expandImageNormal != _defaultExpandImageNormal);
        }

        void ResetExpandImageNormal()
        {
            ExpandImageNormal = _defaultExpandImageNormal;
        }

        [Category("Appearance")]
        public Bitmap CollapseImageNormal
        {
            get { return collapseImageNormal; }
            set
            {
                // Same handling as ExpandImageNormal: the button size covers both images, so
                // changing either image can resize the button.
                if (value != collapseImageNormal)
                {
                    collapseImageNormal = value;
                    if (collapseType != GroupingSectionCollapseType.None)
                    {
                        buttonToggleCollapsed.Size = GetCollapseButtonSize();
                        UpdateCollapseButtons();
                    }
                }
            }
        }

        bool ShouldSerializeCollapseImageNormal()
        {
            return (collapseImageNormal != _defaultCollapseImageNormal);
        }

        void ResetCollapseImageNormal()
        {
            CollapseImageNormal = _defaultCollapseImageNormal;
        }

        /// <summary>
        /// Outer padding shifts the header and the content. Outside initialization, PerformLayout
        /// reaches UpdatePadding through OnLayout.
        /// </summary>
        [Category("Layout")]
        public Padding PaddingOuter
        {
            get { return this.paddingOuter; }
            set
            {
                if (value != this.paddingOuter)
                {
                    this.paddingOuter = value;
                    if (isInitializing)
                    {
                        UpdatePadding(); // implicitly calls PerformPendingLayout()
                    }
                    else
                    {
                        PerformLayout();
                    }
                }
            }
        }

        protected virtual bool ShouldSerializePaddingOuter()
        {
            return (this.paddingOuter != Padding.Empty);
        }

        /// <summary>
        /// Restores Padding.Empty, which ShouldSerializePaddingOuter treats as the default.
        /// </summary>
        protected virtual void ResetPaddingOuter()
        {
            this.paddingOuter = Padding.Empty;
        }

        /// <summary>
        /// Inner padding affects only the area for child controls below the header, not the
        /// header's own position.
        /// </summary>
        [Category("Layout")]
        public Padding PaddingInner
        {
            get { return this.paddingInner; }
            set
            {
                if (value != this.paddingInner)
                {
                    this.paddingInner = value;
                    if (isInitializing)
                    {
                        UpdatePadding(); // implicitly calls PerformPendingLayout()
                    }
                    else
                    {
                        PerformLayout();
                    }
                }
            }
        }

        protected virtual bool ShouldSerializePaddingInner()
        {
            return (this.paddingInner != Padding.Empty);
        }

        protected virtual void ResetPaddingInner()
        {
            this.paddingInner = Padding.Empty;
        }

        /// <summary>
        /// base.Padding is recomputed by UpdatePadding on every layout from both paddings plus the
        /// header height, so a directly assigned value would be overwritten. The obsolete error
        /// turns such use through this type into a compile error.
        /// </summary>
        [Obsolete("Do not directly set Padding on this Control! Use InnerPadding/OuterPadding properties instead!", true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public new Padding Padding
        {
            get { return base.Padding; }
            set { base.Padding = value; }
        }

        [DefaultValue(GroupingSectionHeaderType.Standard)]
        [Category("Appearance")]
        public GroupingSectionHeaderType HeaderType
        {
            get { return this.headerType; }
            set
            {
                if (value != this.headerType)
                {
                    // Outside initialization, the header type changes both the header geometry
                    // (layout) and its drawing (Invalidate).
                    this.headerType = value;
                    if (isInitializing)
                    {
                        UpdatePadding(); // implicitly calls PerformPendingLayout()
                    }
                    else
                    {
                        PerformLayout();
                        Invalidate();
                    }
                }
            }
        }

        /// <summary>
        /// Gets/sets the minimum height the header is allowed to have.
        /// </summary>
        [Category("Appearance")]
        [DefaultValue(0)]
        public int HeaderMinimumHeight
        {
            // Values below 2 have no effect, because the header's preferred height is already at
            // least InternalHeaderMinHeight. For example, setting -5 still yields a header of at
            // least 2 pixels.
            get { return headerMinHeight; }
            set
            {
                if (value != headerMinHeight)
                {
                    headerMinHeight = value;
                    if (isInitializing)
                    {
                        UpdatePadding(); // implicitly calls PerformPendingLayout()
                    }
                    else
                    {
                        PerformLayout();
                    }
                }
            }
        }

        /// <summary>
        /// Replaced in the constructor by DefaultHeaderCaption.
        /// </summary>
        LabelOptions headerCaption = new LabelOptions();

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Category("Appearance")]
        public LabelOptions HeaderCaption
        {
            get { return headerCaption; }
        }

        /// <summary>
        /// Returns a new instance on each call, so every section gets its own options object.
        /// </summary>
        protected virtual LabelOptions DefaultHeaderCaption
        {
            get
            {
                return new LabelOptions(FontStyle.Regular, HorizontalAlignment.Left, "", true);
            }
        }

        [Category("Behavior")]
        public bool Collapsed
        {
            get { return this.collapsed; }
            set
            {
                // After the assignment, !collapsed equals the previous state, which
                // UpdateControlHeight needs to decide whether to store the expanded height.
                // Collapsing still works when CollapseType is None; only the button update is
                // skipped.
                if (value != this.collapsed)
                {
                    this.collapsed = value;
                    UpdateControlHeight(!collapsed);

                    if (collapseType != GroupingSectionCollapseType.None)
                    {
                        UpdateCollapseButtons();
                    }
                }
            }
        }

        /// <summary>
        /// Serialized only when true, matching ResetCollapsed's value of false.
        /// </summary>
        bool ShouldSerializeCollapsed()
        {
            return Collapsed;
        }

        void ResetCollapsed()
        {
            Collapsed = false;
        }

        [Category("Behavior")]
        [DefaultValue(GroupingSectionCollapseType.None)]
        public GroupingSectionCollapseType CollapseType
        {
            get { return this.collapseType; }
            set
            {
                if (value != this.collapseType)
                {
                    // Whether the old value was None decides below if the button needs sizing. The
                    // button may have kept a stale size while no toggle was shown.
                    bool oldIsNone = (collapseType == GroupingSectionCollapseType.None);

                    this.collapseType = value;

                    bool isNone = (collapseType == GroupingSectionCollapseType.None);

                    // Groups the forced expand, the button sizing and the visibility change into
                    // one layout pass.
                    SuspendLayout();
                    if (isNone)
                    {
                        // A section without a toggle must not stay collapsed, because the user
                        // could not expand it again.
                        Collapsed = false;
                    }
                    else if (oldIsNone)
                    {
                        buttonToggleCollapsed.Size = GetCollapseButtonSize();
                    }
                    UpdateCollapseButtons();
                    ResumeLayout(true);
                }
            }
        }

        [Category("Behavior")]
        [Description("Indicates whether the control hides itself when all contained controls are invisible.")]
        public bool AutoHide
        {
            get { return autoHideImpl.Enabled; }
            set
            {
                // Turning auto-hide off forces Visible = true, so the section does not remain
                // hidden by the helper.
                if (value != autoHideImpl.Enabled)
                {
                    autoHideImpl.Enabled = value;
                    if (!autoHideImpl.Enabled)
                    {
                        Visible = true;
                    }
                }
            }
        }

        bool ShouldSerializeAutoHide()
        {
            return AutoHide;
        }

        void ResetAutoHide()
        {
            AutoHide = false;
        }

        /// <summary>
        /// Gets a collection of child controls which are not related to
        /// the AutoHide feature itself, but which are part of the
        /// option handling.
        /// </summary>
        [DefaultValue(null)]
        [Browsable(false)]
        public AutoHideImplementation.ControlCollection AutoHideStaticControls
        {
            get { return autoHideImpl.StaticControls; }
        }

        /// <summary>
        /// Gets/sets whether a control can be set input focus by using the TAB key.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public new bool TabStop
        {
            // Re-declared only to hide the property from the designer and from serialization.
            get { return base.TabStop; }
            set { base.TabStop = value; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [Browsable(true)]
        public override bool AutoSize
        {
            // Re-exposed so the designer shows and serializes AutoSize.
            get { return base.AutoSize; }
            set { base.AutoSize = value; }
        }

        [DefaultValue(AutoSizeMode.GrowAndShrink)]
        [Browsable(true)]
        [Category("Layout")]
        public AutoSizeMode AutoSizeMode
        {
            get { return GetAutoSizeMode(); }
            set
            {
                // With AutoSize on, the parent sizes this control, so the parent must lay out
                // again to apply the new mode.
                if (value != GetAutoSizeMode())
                {
                    SetAutoSizeMode(value);
                    if (AutoSize && (Parent != null))
                    {
                        Parent.PerformLayout(this, "AutoSizeMode");
                    }
                }
            }
        }

        [Category("Layout")]
        [DefaultValue(typeof(AutoSizeDirection), "Both")]
        public virtual AutoSizeDirection AutoSizeDirection
        {
            get { return autoSizeDirection; }
            set
            {
                if (value != autoSizeDirection)
                {
                    autoSizeDirection = value;
                    // As with AutoSizeMode, only an auto-sized control with a parent needs the
                    // parent to re-layout.
                    if (AutoSize && (Parent != null))
                    {
                        Parent.PerformLayout(this, "AutoSize");
                    }
                }
            }
        }

        #endregion // Public Properties

        #region Initialize Virtual Controls

        /// <summary>
        /// Creates all sub controls which are contained within this control.
        /// </summary>
        protected virtual void CreateVirtualControls()
        {
            // The adapter hosts the header's virtual controls. Its three handlers wired at the end
            // implement the whole header: measuring, placing and drawing.
            virtualControlAdapter = new VirtualControlAdapter(this);

            labelCaption = new VirtualLabel();
            labelCaption.Name = "labelCaption";
            // The caption font is this control's font with the caption's style. It is rebuilt on
            // FontChanged and on a FontStyle change of HeaderCaption.
            labelCaption.Font = new Font(this.Font, headerCaption.FontStyle);
            labelCaption.ForceSingleLine = true;
            labelCaption.Text = headerCaption.Text;
            // Single line with character ellipsis, so a caption clipped to the remaining header
            // width shows an ellipsis rather than wrapping.
            labelCaption.Ellipsis = AdvancedLabelEllipsis.Character;
            labelCaption.AutoSize = true;
            labelCaption.Visible = headerCaption.Visible;
            // Clicking the caption toggles the section when it is collapsible.
            labelCaption.MouseClick += labelCaption_MouseClick;
            virtualControlAdapter.Controls.Add(labelCaption);
            tooltipProxy.RegisterTooltipClient(labelCaption);

            pictureboxImage = new VirtualPictureBox();
            pictureboxImage.Name = "pictureboxImage";
            // Starts empty and hidden. The Image setter shows it once a bitmap is assigned.
            pictureboxImage.Size = Size.Empty;
            pictureboxImage.SizeMode = PictureBoxSizeMode.AutoSize;
            pictureboxImage.Visible = false;
            virtualControlAdapter.Controls.Add(pictureboxImage);

            virtualControlAdapter.Layout += virtualControlAdapter_Layout;
            virtualControlAdapter.RetrievePreferredSize += virtualControlAdapter_RetrievePreferredSize;

            virtualControlAdapter.Paint += virtualControlAdapter_Paint;
        }

        private void HeaderCaption_PropertiesChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only Visible, FontStyle, Alignment and Text are handled. Any other property name
            // still reaches the padding update below during initialization.
            switch (e.PropertyName)
            {
                case "Visible":
                    labelCaption.Visible = headerCaption.Visible;
                    break;

                case "FontStyle":
                    labelCaption.Font = new Font(this.Font, headerCaption.FontStyle);
                    break;

                case "Alignment":
                    // Alignment only moves the caption, so the adapter is relaid out and the
                    // separator lines are repainted around the new position.
                    virtualControlAdapter.PerformLayout();
                    Invalidate();
                    break;

                case "Text":
                    labelCaption.Text = headerCaption.Text;
                    break;
            }

            // Outside initialization, caption changes flow through the virtual label's own layout
            // handling. During initialization the padding is refreshed here instead.
            if (isInitializing)
            {
                UpdatePadding();
            }
        }

        private void ImageSettings_PropertiesChanged(object sender, PropertyChangedEventArgs e)
        {
            // Subscribed only between BeginInit and EndInit.
            UpdatePadding(); // implicitly calls PerformPendingLayout()
        }

        /// <summary>
        /// Initializes the image for drawing together with its accessible description.
        /// </summary>
        protected void SetImage(Bitmap image, string imageDescription)
        {
            // The Image setter handles visibility and layout. The description becomes the picture
            // box's accessible value.
            Image = image;
            pictureboxImage.AccessibleValue_ = imageDescription;
        }

        #endregion // Initialize Virtual Controls

        #region Private Event Handling

        private void labelCaption_MouseClick(object sender, MouseEventArgs e)
        {
            // The caption acts as a second toggle, but only when a collapse type is set.
            if (collapseType != GroupingSectionCollapseType.None)
            {
                buttonToggleCollapsed_Click(sender, e);
            }
        }

        private void buttonToggleCollapsed_Click(object sender, EventArgs e)
        {
            // The Collapsed setter handles resizing and the button image.
            Collapsed = !Collapsed;
        }

        private void UpdateCollapseButtons()
        {
            // The image shown depends on both the collapsed state and the direction. Because ==
            // binds tighter than ^, the test is collapsed XOR (type is CollapseToTop). With
            // CollapseToTop, an expanded section shows the collapse image (false ^ true).
            // Collapsing it switches to the expand image (true ^ true = false). With any other
            // non-None type the mapping is reversed.
            if (collapseType == GroupingSectionCollapseType.None)
            {
                buttonToggleCollapsed.Visible = false;
            }
            else
            {
                if (collapsed ^ collapseType == GroupingSectionCollapseType.CollapseToTop)
                {
                    buttonToggleCollapsed.Image = collapseImageNormal;
                }
                else
                {
                    buttonToggleCollapsed.Image = expandImageNormal;
                }
                buttonToggleCollapsed.Visible = true;
            }
        }

        /// <summary>
        /// Combines the sizes of both images with SizeUtils.Union, so the button fits whichever
        /// image is shown, then adds Spacing. For example, a union of 16x12 gives a 20x16 button.
        /// With no images the result stays Size.Empty and no spacing is added.
        /// </summary>
        private Size GetCollapseButtonSize()
        {
            Size result = Size.Empty;
            if (collapseImageNormal != null)
            {
                result = SizeUtils.Union(result, collapseImageNormal.Size);
            }
            if (expandImageNormal != null)
            {
                result = SizeUtils.Union(result, expandImageNormal.Size);
            }

            if (!result.IsEmpty)
            {
                result.Width += Spacing;
                result.Height += Spacing;
            }

            return result;
        }

        private int GetCollapsedHeight()
        {
            // Non-client height (border) plus the outer padding plus the current header height.
            // Inner padding and content are excluded because they are hidden when collapsed.
            return SizeFromClientSize(Size.Empty).Height + paddingOuter.Vertical + virtualControlAdapter.Height;
        }

        // Updates this control's height according to current 'collapsed' state by
        // adjusting its height.
        // 'wasCollapsedBefore' indicates wether this control was collapsed when it
        // *was* checked the last time.
        private void UpdateControlHeight(bool wasCollapsedBefore)
        {
            // When auto-sized, the parent resizes this control through GetPreferredSize, which
            // already returns the collapsed height. No expanded height is stored in this case.
            if (AutoSize && (Parent != null))
            {
                Parent.PerformLayout(this, "Collapsed");
                return;
            }

            int newCollapsedHeight;

            if (collapsed)
            {
                if (!wasCollapsedBefore)
                {
                    // Saved only on the expanded-to-collapsed transition, so a repeated update
                    // cannot overwrite it with the collapsed height.
                    this.expandedHeight = Height; // store current height
                }

                newCollapsedHeight = GetCollapsedHeight();
            }
            else
            {
                // Restores the saved height, which SetBoundsCore may have replaced while the
                // section was collapsed.
                newCollapsedHeight = this.expandedHeight; // restore height before hiding the child container
            }

            // Assigning Height goes through SetBoundsCore. There, a collapsed section only accepts
            // its collapsed height.
            if (newCollapsedHeight != Height)
            {
                Height = newCollapsedHeight;
            }
        }

        #endregion // Private Event Handling

        #region Control Extensions

        /// <summary>
        /// Does ensure that the collapsed state is always forced to restore
        /// to 'expanded' when height has explicitly been changed by a changing center anchor/dock style.
        /// This way it is made sure that the control is not wrongly shrinked to zero height when
        /// dragged by an anchor line.
        /// </summary>
        protected override void SetBoundsCore(
            int x, int y, int width, int height,
            BoundsSpecified specified
            )
        {
            // While collapsed, a requested height other than the collapsed height is stored as the
            // new expanded height, and the control keeps its collapsed height. For example, with a
            // collapsed height of 30, a request for 200 sets expandedHeight = 200 and height 30.
            // This also lets a height deserialized after Collapsed = true become the height used
            // on expand.
            if (((specified & BoundsSpecified.Height) != 0) && collapsed)
            {
                int collapsedHeight = GetCollapsedHeight();
                if (height != collapsedHeight)
                {
                    expandedHeight = height;
                    height = collapsedHeight;
                    // Clears the Height flag so the base call does not treat the replaced height
                    // as an explicitly specified one.
                    specified &= ~BoundsSpecified.Height;
                }
            }

            base.SetBoundsCore(x, y, width, height, specified);
        }

        public override Size GetPreferredSize(Size proposedSize)
        {
            // The header is measured unconstrained, because its height must not depend on the
            // proposal.
            Size virtualCtrlAdapterPreferredSize = virtualControlAdapter
                .GetPreferredSize(SizeUtils.MaxSize);

            // The minimum size handed to the layout engine: border, both paddings and the header
            // height. The engine combines it with the children's needs.
            Size proposedChildContainerSize = SizeFromClientSize(Size.Empty)
                + paddingOuter.Size + paddingInner.Size;
            proposedChildContainerSize.Height += virtualCtrlAdapterPreferredSize.Height;

            // LayoutEngine always returns the AdvancedLayoutEngine from CreateLayoutEngine, so the
            // cast relies on overrides of that method returning a non-null engine.
            Size result = (LayoutEngine as AdvancedLayoutEngine).GetPreferredSize(this,
                proposedChildContainerSize, proposedSize, null);

            if (collapsed)
            {
                // Collapsed height is only the outer vertical padding plus the header, so the
                // parent shrinks an auto-sized section to its header.
                result.Height = paddingOuter.Vertical + virtualCtrlAdapterPreferredSize.Height;
            }

            return result;
        }

        void virtualControlAdapter_RetrievePreferredSize(object sender, VirtualControlPreferredSizeEventArgs e)
        {
            // Builds the header's preferred size as one row: button, image, then caption, with
            // Spacing between items, a height equal to the tallest item, and the remaining width
            // passed to each later item. Example: button 20x16, image 16x16, caption 80x13 gives
            // 20 + 4 + 16 + 4 + 80 = 124 wide and 16 high. A Boxed header then gives 128x20.
            Size newPreferredSize = Size.Empty;

            Size sizeConstraint = e.SizeConstraint;

            if (DotNetEnvironment.IsControlVisible(buttonToggleCollapsed))
            {
                newPreferredSize = buttonToggleCollapsed.Size;
                // Int32.MaxValue marks an unconstrained width and must not be reduced, or it would
                // stop meaning "no limit".
                if (sizeConstraint.Width != Int32.MaxValue)
                {
                    sizeConstraint.Width -= buttonToggleCollapsed.Width + Spacing;
                }
            }

            if (pictureboxImage.IsVisible())
            {
                Size imageSize =
                    (pictureboxImage.SizeMode == PictureBoxSizeMode.AutoSize)
                        ? pictureboxImage.GetPreferredSize(sizeConstraint)
                        : pictureboxImage.Size;

                // Spacing is only inserted between items, never before the first visible one.
                if (newPreferredSize.Width > 0)
                {
                    newPreferredSize.Width += Spacing;
                }
                newPreferredSize = new Size(
                    newPreferredSize.Width + imageSize.Width,
                    Math.Max(newPreferredSize.Height, imageSize.Height));

                if (sizeConstraint.Width != Int32.MaxValue)
                {
                    sizeConstraint.Width -= imageSize.Width + Spacing;
                }
            }

            if (labelCaption.IsVisible())
            {
                Size captionSize = labelCaption.GetPreferredSize(sizeConstraint);

                if (newPreferredSize.Width > 0)
                {
                    newPreferredSize.Width += Spacing;
                }

                newPreferredSize = new Size(
                    newPreferredSize.Width + captionSize.Width,
                    Math.Max(newPreferredSize.Height, captionSize.Height));
            }

            // Boxed styles need room for the frame plus a margin on all sides, matching the inset
            // applied in virtualControlAdapter_Layout.
            if ((headerType == GroupingSectionHeaderType.Boxed)
                || (headerType == GroupingSectionHeaderType.BoxedRounded))
            {
                newPreferredSize = new Size(
                    newPreferredSize.Width + 2 * InternalHeaderMinHeight,
                    newPreferredSize.Height + 2 * InternalHeaderMinHeight);
            }
            else
            {
                // Non-boxed headers get at least 2 pixels, which is the height of the separator
                // line drawn in the paint handler.
                newPreferredSize.Height = Math.Max(newPreferredSize.Height, InternalHeaderMinHeight);
            }

            // respect minimum height
            newPreferredSize.Height = Math.Max(newPreferredSize.Height, headerMinHeight);

            e.PreferredSize = newPreferredSize;
        }

        public override LayoutEngine LayoutEngine
        {
            get
            {
                // Created on first access, which can happen during base class construction before
                // the constructor body runs.
                if (layoutEngine == null)
                {
                    layoutEngine = CreateLayoutEngine();
                }
                return layoutEngine;
            }
        }

        protected virtual AdvancedLayoutEngine CreateLayoutEngine()
        {
            AdvancedLayoutEngine newLayoutEngine = new AdvancedLayoutEngine();
            // The toggle button is registered as a static control, and its computed bounds are
            // corrected in layoutEngine_BeforeSettingBounds.
            newLayoutEngine.StaticControls.Add(buttonToggleCollapsed);
            newLayoutEngine.BeforeSettingBounds += layoutEngine_BeforeSettingBounds;

            return newLayoutEngine;
        }

        private void layoutEngine_BeforeSettingBounds(object sender, AdvancedLayoutEngine.BeforeSettingBoundsEventArgs e)
        {
            // keep Y fixed after calculated bounds
            if (e.Control == buttonToggleCollapsed)
            {
                // Both X and Y are taken from the button's current location, so the engine can
                // only change its size. Its position comes from virtualControlAdapter_Layout.
                Rectangle newBounds = e.Bounds;
                newBounds.X = buttonToggleCollapsed.Left;
                newBounds.Y = buttonToggleCollapsed.Top;
                e.Bounds = newBounds;
            }
        }

        void virtualControlAdapter_Layout(
            object sender,
            VirtualControlLayoutEventArgs e
            )
        {
            // Places header items from right to left inside the adapter's client area: the toggle
            // button at the far right, the image left of it, and the caption in the remaining
            // width according to its alignment.
            Rectangle layoutRectangle = virtualControlAdapter.ClientRectangle;

            if ((headerType == GroupingSectionHeaderType.Boxed)
                || (headerType == GroupingSectionHeaderType.BoxedRounded))
            {
                // Boxed styles leave 2 pixels on every side for the frame.
                layoutRectangle.Inflate(-InternalHeaderMinHeight, -InternalHeaderMinHeight);
            }

            if (DotNetEnvironment.IsControlVisible(buttonToggleCollapsed))
            {
                // The button is a real child of this control, so the adapter's absolute offset
                // converts the adapter-relative layout rectangle into this control's coordinates.
                // The +1 rounds the vertical centering up. For example, a 20-pixel header and a
                // 15-pixel button give a top of (20 - 15 + 1) / 2 = 3.
                buttonToggleCollapsed.Location = new Point(
                    virtualControlAdapter.AbsoluteBounds.X + layoutRectangle.Right - buttonToggleCollapsed.Width,
                    virtualControlAdapter.AbsoluteBounds.Y + layoutRectangle.Y + (layoutRectangle.Height - buttonToggleCollapsed.Height + 1) / 2);

                layoutRectangle.Width -= buttonToggleCollapsed.Width + Spacing;
            }

            if (pictureboxImage.IsVisible())
            {
                Size imageSize =
                    (pictureboxImage.SizeMode == PictureBoxSizeMode.AutoSize)
                        ? pictureboxImage.GetPreferredSize(layoutRectangle.Size)
                        : pictureboxImage.Size;

                // Virtual controls use coordinates relative to the adapter, so no absolute offset
                // is added here.
                pictureboxImage.Bounds = new Rectangle(
                    layoutRectangle.Right - imageSize.Width,
                    layoutRectangle.Y + ((layoutRectangle.Height - imageSize.Height) / 2),
                    imageSize.Width,
                    imageSize.Height);

                layoutRectangle.Width -= imageSize.Width + Spacing;
            }

            if (labelCaption.IsVisible())
            {
                // Button and image can consume more than the available width. The clamp keeps the
                // caption's width constraint from going negative.
                layoutRectangle.Width = Math.Max(layoutRectangle.Width, 0);

                Size captionSize = labelCaption.GetPreferredSize(
                    new Size(layoutRectangle.Width, Int32.MaxValue));

                // The label may report more than the available width. Clamping makes it show an
                // ellipsis instead of overlapping the image or button.
                captionSize.Width = Math.Min(captionSize.Width, layoutRectangle.Width);

                if (headerCaption.Alignment == HorizontalAlignment.Left)
                {
                    labelCaption.Bounds = new Rectangle(
                        layoutRectangle.X,
                        layoutRectangle.Y + ((layoutRectangle.Height - captionSize.Height) / 2),
                        captionSize.Width,
                        captionSize.Height);
                }
                else if (headerCaption.Alignment == HorizontalAlignment.Center)
                {
                    labelCaption.Bounds = new Rectangle(
                        layoutRectangle.X + ((layoutRectangle.Width - captionSize.Width) / 2),
                        layoutRectangle.Y + ((layoutRectangle.Height - captionSize.Height) / 2),
                        captionSize.Width,
                        captionSize.Height);
                }
                else // HorizontalAlignment.Right
                {
                    labelCaption.Bounds = new Rectangle(
                        layoutRectangle.Right - captionSize.Width,
                        layoutRectangle.Y + ((layoutRectangle.Height - captionSize.Height) / 2),
                        captionSize.Width,
                        captionSize.Height);
                }
            }

            // suppress calling virtualControlAdapter.DefaultLayoutPhase()
            e.PerformDefaultLayout = false;

            // but force parent performlayout in order to signal change size of virtual control host
            e.PerformParentLayout = true;
        }

        private Size UpdatePadding()
        {
            // Recomputes base.Padding as inner plus outer padding, with the header height added to
            // the top. Example: outer 8 on all sides, inner (16, 8, 16, 16), header 20 gives Left
            // 24, Top 8 + 8 + 20 = 36, Right 24, Bottom 24. The header size is returned so
            // OnLayout can reuse it without measuring again.
            Size virtualCtrlAdapterPreferredSize = virtualControlAdapter
                .GetPreferredSize(SizeUtils.MaxSize);

            Padding newPadding = paddingInner + paddingOuter;
            newPadding.Top += virtualCtrlAdapterPreferredSize.Height;

            // The padding is only assigned when it changes. A layout triggered by this assignment
            // therefore finds equal padding on its next pass and does not repeat.
            if (newPadding != base.Padding)
            {
                base.Padding = newPadding; // calls PerformPendingLayout() implicitly

                Invalidate();
            }

            return virtualCtrlAdapterPreferredSize;
        }

        // Returns the part of the control's client area where daughter controls can locate on.
        public override Rectangle DisplayRectangle
        {
            get
            {
                // Built from base.Padding, which already includes the header height, so the area
                // offered to child controls starts below the header. Width and height are clamped
                // to zero for small controls.
                Rectangle clientRectangle = ClientRectangle;
                Padding clientPadding = base.Padding;
                return new Rectangle(
                    clientRectangle.Left + clientPadding.Left,
                    clientRectangle.Top + clientPadding.Top,
                    Math.Max(0, clientRectangle.Width - clientPadding.Horizontal),
                    Math.Max(0, clientRectangle.Height - clientPadding.Vertical));
            }
        }

        // Called by .NET Framework when control needs re-layouting.
        protected override void OnLayout(LayoutEventArgs e)
        {
            // The auto-hide helper is notified first, before padding and header bounds are
            // recomputed.
            autoHideImpl.OnLayout(e);

            Size virtualCtrlAdapterPreferredSize = UpdatePadding();

            // set bounds (client control coordinates)
            // for virtual control adapter explicitly
            Rectangle newBounds = DisplayRectangle;
            // Undoing base.Padding and reapplying only the outer padding places the header at the
            // outer padding's offset, spanning the client width minus the outer horizontal
            // padding. Example: a 300-pixel-wide client with outer padding 8 gives an adapter at
            // (8, 8), 284 wide. The height is the header height, raised to HeaderMinimumHeight.
            newBounds = new Rectangle(
                Math.Max(0, newBounds.X - base.Padding.Left + paddingOuter.Left),
                Math.Max(0, newBounds.Y - base.Padding.Top + paddingOuter.Top),
                Math.Max(0, newBounds.Width + base.Padding.Horizontal - paddingOuter.Horizontal),
                Math.Max(headerMinHeight, virtualCtrlAdapterPreferredSize.Height));

            // Sets the adapter's bounds in this control's client coordinates.
            virtualControlAdapter.Bounds = newBounds;

            // perform default performLayout code,
            base.OnLayout(e);
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            if (Visible)
            {
                // On becoming visible, the auto-hide helper gets a layout notification, so it can
                // re-evaluate its state.
                autoHideImpl.OnLayout(new LayoutEventArgs(this, "Visible"));
            }

            base.OnVisibleChanged(e);
        }

        void virtualControlAdapter_Paint(object sender, PaintEventArgs e)
        {
            // Adapter bounds are in this control's coordinates. Standard and DottedLine headers
            // draw a horizontal separator through the vertical middle, around the caption if there
            // is one. Boxed draws a rectangle, and BoxedRounded a frame with cut corners.
            Rectangle bounds = virtualControlAdapter.Bounds;

            if ((headerType == GroupingSectionHeaderType.Standard)
                || (headerType == GroupingSectionHeaderType.DottedLine))
            {
                // Button and image sit at the right end, so the separator space is reduced by each
                // visible one plus Spacing.
                if (DotNetEnvironment.IsControlVisible(buttonToggleCollapsed))
                {
                    bounds.Width -= buttonToggleCollapsed.Width + Spacing;
                }
                if (pictureboxImage.IsVisible())
                {
                    bounds.Width -= pictureboxImage.Width + Spacing;
                }

                // With no visible caption text, one separator line spans the remaining header
                // width. The dotted variant is inset 2 pixels on both ends.
                if (!labelCaption.IsVisible() || (string.IsNullOrEmpty(labelCaption.Text)))
                {
                    // just draw a separator line in middle of header
                    if (bounds.Width > 0)
                    {
                        if (headerType == GroupingSectionHeaderType.DottedLine)
                        {
                            DrawBorderDotted(e.Graphics, bounds.Left + 2, bounds.Top + (bounds.Height - 1) / 2, bounds.Width - 4, 2);
                        }
                        else
                        {
                            ControlPaint.DrawBorder3D(
                                e.Graphics,
                                bounds.Left, bounds.Top + (bounds.Height - 1) / 2, bounds.Width, 2,
                                Border3DStyle.Etched, Border3DSide.Bottom);
                        }
                    }
                }
                else
                {
                    // draw line left of caption
                    if (headerCaption.Alignment != HorizontalAlignment.Left)
                    {
                        // The line left of the caption runs from the header's left edge to Spacing
                        // before the caption. A left-aligned caption has no left line.
                        Int32 width = labelCaption.Left - Spacing;
                        if (width > 0)
                        {
                            if (headerType == GroupingSectionHeaderType.DottedLine)
                            {
                                DrawBorderDotted(e.Graphics, bounds.Left + 2, bounds.Top + (bounds.Height - 1) / 2, width - 2, 2);
                            }
                            else
                            {
                                ControlPaint.DrawBorder3D(
                                    e.Graphics,
                                    bounds.Left, bounds.Top + (bounds.Height - 1) / 2, width, 2,
                                    Border3DStyle.Etched, Border3DSide.Bottom);
                            }
                        }
                    }

                    // draw line right of caption
                    if (headerCaption.Alignment != HorizontalAlignment.Right)
                    {
                        // The line right of the caption starts Spacing after the caption's
                        // absolute right edge and ends before the image and button. A
                        // right-aligned caption has no right line.
                        Int32 width = bounds.Width - labelCaption.Right - Spacing;
                        if (width > 0)
                        {
                            if (headerType == GroupingSectionHeaderType.DottedLine)
                            {
                                DrawBorderDotted(e.Graphics, labelCaption.AbsoluteBounds.Right + Spacing, bounds.Top + (bounds.Height - 1) / 2, width - 2, 2);
                            }
                            else
                            {
                                ControlPaint.DrawBorder3D(
                                    e.Graphics,
                                    labelCaption.AbsoluteBounds.Right + Spacing, bounds.Top + (bounds.Height - 1) / 2, width, 2,
                                    Border3DStyle.Etched, Border3DSide.Bottom);
                            }
                        }
                    }
                }
            }
            else if (headerType == GroupingSectionHeaderType.Boxed)
            {
                // DrawRectangle draws one pixel beyond width and height, so both are reduced to
                // keep the frame inside the header bounds.
                bounds.Width -= 1;
                bounds.Height -= 1;

                e.Graphics.DrawRectangle(new Pen(SystemColors.ControlDark), bounds);
            }
            else if (headerType == GroupingSectionHeaderType.BoxedRounded)
            {
                // A closed outline with each corner cut by one pixel gives a rounded look at this
                // size.
                e.Graphics.DrawLines(new Pen(SystemColors.ControlDark), new Point[] {
                    new Point(bounds.X + 1, bounds.Y),
                    new Point(bounds.X, bounds.Y + 1),
                    new Point(bounds.X, bounds.Bottom - 2),
                    new Point(bounds.X + 1, bounds.Bottom - 1),
                    new Point(bounds.Right - 2, bounds.Bottom - 1),
                    new Point(bounds.Right - 1, bounds.Bottom - 2),
                    new Point(bounds.Right - 1, bounds.Y + 1),
                    new Point(bounds.Right - 2, bounds.Y),
                    new Point(bounds.X + 1, bounds.Y)
                });
            }
        }

        private void DrawBorderDotted(Graphics graphics, int x, int y, int width, int height)
        {
            // Draws 2x2 squares every 4 pixels in a colour slightly darker than BackColor, until
            // fewer than 2 pixels remain. A width of 10 draws squares at x, x + 4 and x + 8. The
            // height argument is not used for the square size.
            using (SolidBrush brush = new SolidBrush(ControlPaint.Dark(BackColor, 0.1f)))
            {
                while (width >= 2)
                {
                    graphics.FillRectangle(brush, x, y, 2, 2);
                    x += 4;
                    width -= 4;
                }
            }
        }

        protected override void OnFontChanged(EventArgs e)
        {
            // Suspended so the base font handling and the caption font update cause a single
            // layout.
            SuspendLayout();

            base.OnFontChanged(e);

            // The caption keeps its own style, so its font is rebuilt from the new control font.
            labelCaption.Font = new Font(this.Font, headerCaption.FontStyle);

            ResumeLayout(true);
        }

        #endregion // Control Extensions

        #region Framework Specific Code

        private void buttonToggleCollapsed_SizeChanged(object sender, EventArgs e)
        {
            // The button's size is part of the header row, so header positions must be recomputed.
            virtualControlAdapter.PerformLayout();
        }

        private void buttonToggleCollapsed_VisibleChanged(object sender, EventArgs e)
        {
            // Showing or hiding the button changes the width left for the image and caption.
            virtualControlAdapter.PerformLayout();
        }

        #endregion // Framework Specific Code

        #region Default Images

        private void LoadDefaultImages()
        {
            // Looks for a manifest resource name ending with the default-images suffix. It strips
            // the ".resources" extension to get the base name that ResourceManager expects. Only
            // the first match is used.
            Assembly thisAssembly = Assembly.GetExecutingAssembly();

            // search resources
            System.Resources.ResourceManager resourceManager = null;
            string[] resources = thisAssembly.GetManifestResourceNames();
            for (int i = 0; i < resources.GetLength(0); i++)
            {
                if (resources[i].EndsWith(@"GroupingSection.DefaultImages.resources"))
                {
                    resourceManager = new System.Resources.ResourceManager(
                        System.IO.Path.GetFileNameWithoutExtension(resources[i]),
                    thisAssembly);
                    break;
                }
            }

            if (resourceManager == null)
            {
                // Without the resource there are no default toggle images, so construction is
                // stopped with an exception.
                throw new Exception("Did not found embedded 'GroupingSection.DefaultImages.resx' resource file!");
            }

            // load default images
            _defaultCollapseImageNormal = (Bitmap)resourceManager.GetObject("GroupingSection.CollapseImageNormal");

            _defaultExpandImageNormal = (Bitmap)resourceManager.GetObject("GroupingSection.ExpandImageNormal");
        }

        #endregion // Default Images

        #region MSAA

        protected override AccessibleObject CreateAccessibilityInstance()
        {
            // The accessible object is provided by the lazily created AccessibilityStore.
            return AccessibilityStore.GetAccessibilityInstance(this);
        }

        event EventHandler accessibilityStoreCreated;
        public event EventHandler AccessibilityStoreCreated
        {
            add { accessibilityStoreCreated += value; }
            remove { accessibilityStoreCreated -= value; }
        }

        /// <summary>
        /// Created on first access with the adapter's accessibility instance. The creation event is
        /// raised once, at that point, so subscribers added later do not see it.
        /// </summary>
        AccessibilityStore accessibilityStore;
        [Browsable(false)]
        public AccessibilityStore AccessibilityStore
        {
            get
            {
                if (accessibilityStore == null)
                {
                    accessibilityStore = new AccessibilityStore();
                    accessibilityStore.Add(virtualControlAdapter.AccessibilityInstance);

                    if (accessibilityStoreCreated != null)
                    {
                        accessibilityStoreCreated(this, EventArgs.Empty);
                    }
                }

                return accessibilityStore;
            }
        }

        [Browsable(false)]
        public bool IsAccessibilityStoreCreated
        {
            // Lets callers check for the store without creating it, since reading
            // AccessibilityStore creates it.
            get { return (accessibilityStore != null); }
        }

        #endregion // MSAA

        #region Tooltip Handling

        public void InitializeTooltipProxy(ITooltipManager tooltipManager)
        {
            // Tooltip handling is forwarded to the proxy, with which the caption label was
            // registered in CreateVirtualControls.
            tooltipProxy.InitializeTooltipProxy(tooltipManager);
        }

        public void ReleaseTooltipProxy()
        {
            tooltipProxy.ReleaseTooltipProxy();
        }

        #endregion // ToolTip Handling

        #region ISupportInitialize Members

        public virtual void BeginInit()
        {
            // Adapter layout stays suspended for the whole initialization. Setters then call
            // UpdatePadding directly, and image setting changes are observed through the handler
            // subscribed here.
            virtualControlAdapter.SuspendLayout();

            imageSettings.PropertiesChanged += ImageSettings_PropertiesChanged;

            isInitializing = true;
        }

        public virtual void EndInit()
        {
            // The flag is cleared and the handler removed before the adapter resumes, so the
            // resumed layout follows the normal path.
            isInitializing = false;
            imageSettings.PropertiesChanged -= ImageSettings_PropertiesChanged;

            // explicitly forces updating the current control layout
            virtualControlAdapter.ResumeLayout(true);
        }

        #endregion // ISupportInitialize Members

        #region IVirtualControlHost Members

        VirtualControlAdapter IVirtualControlHost.VirtualControlAdapter
        {
            // Exposes the adapter only through the interface.
            get { return virtualControlAdapter; }
        }

        #endregion

        #region Standard Disposing

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Disposes the container created in InitializeComponent, which was also passed to the
            // tooltip proxy's constructor.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion // Standard Disposing

        #region Windows Forms Designer generated code

        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// A real child control rather than a virtual one, positioned by the header layout. It
        /// starts hidden until a collapse type is set.
        /// </summary>
        private ImageOfficeXpButton buttonToggleCollapsed;
        /// <summary>
        /// Protected, so derived sections can register further tooltip clients with the same proxy.
        /// </summary>
        protected AdvancedTooltipProxy tooltipProxy;

        /// <summary>
        /// Creates the container, toggle button and tooltip proxy used by the constructor. The
        /// button's location and size here are replaced by the header layout and
        /// GetCollapseButtonSize.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.buttonToggleCollapsed = new PrireLin.Components.GUI.NativeControls.ImageOfficeXpButton();
            this.tooltipProxy = new PrireLin.Components.GUI.NativeControls.AdvancedTooltip.AdvancedTooltipProxy(this.components);
            this.SuspendLayout();
            // 
            // buttonToggleCollapsed
            // 
            this.buttonToggleCollapsed.Location = new System.Drawing.Point(576, 0);
            this.buttonToggleCollapsed.Name = "buttonToggleCollapsed";
            this.buttonToggleCollapsed.Size = new System.Drawing.Size(15, 16);
            this.buttonToggleCollapsed.TabIndex = 2;
            this.buttonToggleCollapsed.Visible = false;
            this.buttonToggleCollapsed.Click += new System.EventHandler(this.buttonToggleCollapsed_Click);
            // 
            // GroupingSection
            // 
            this.Controls.Add(this.buttonToggleCollapsed);
            this.Name = "GroupingSection";
            this.Size = new System.Drawing.Size(616, 48);
            this.ResumeLayout(false);

        }

        #endregion // Windows Forms Designer generated code
    }
}

/*
 * Implements a clickable task entry for an explorer-bar panel: a picture box and an auto-sizing
 * link label hosted in one container and laid out side by side. Appearance comes from
 * CurrentSettings, which is rebuilt by merging the system TaskItem settings with CustomSettings
 * whenever either changes, and then feeds the label styles and the image shown. Selection is
 * routed through the parent Expando's TaskPane when one exists, and otherwise applied locally
 * through SelectedInternal, which also shows or hides an optional assigned control. OnLayout sizes
 * the control's height from the image height and a capped number of text lines. A nested surrogate
 * copies the state for serialization, and an accessibility store is created on first request.
 */
namespace PrireLin.Components.GUI.NativeControls.XPExplorerBar
{
    using System;
    using System.Collections.Specialized;
    using System.ComponentModel;
    using System.ComponentModel.Design;
    using System.Drawing;
    using System.Drawing.Design;
    using System.Drawing.Drawing2D;
    using System.Runtime.CompilerServices;
    using System.Runtime.Serialization;
    using System.Security.Permissions;
    using System.Windows.Forms;
    using System.Windows.Forms.ComponentModel;
    using System.Windows.Forms.Design; 
    using System.Xml;
    using System.Xml.Serialization;
    using PrireLin.Components.GUI.NativeControls.MsaaFramework;

    /// <summary>
    /// Child controls are created once in the constructor and never replaced; the properties below
    /// mostly forward to them or rebuild them.
    /// </summary>
    [Designer(typeof(TaskItemDesigner))]
    [ToolboxItem(false)]
    public class TaskItem : ContainerControl, IAccessibilityStoreControl

    {
        #region Constants

        /// <summary>Combination of all ContentAlignment values that are right </summary>
        private const ContentAlignment anyRight = ContentAlignment.TopRight | ContentAlignment.MiddleRight | ContentAlignment.BottomRight;
        /// <summary>Combination of all ContentAlignment values that are center </summary>
        private const ContentAlignment anyCenter = ContentAlignment.TopCenter | ContentAlignment.MiddleCenter | ContentAlignment.BottomCenter;
        /// <summary>Combination of all ContentAlignment values that are bottom </summary>
        private const ContentAlignment anyBottom = ContentAlignment.BottomLeft | ContentAlignment.BottomCenter | ContentAlignment.BottomRight;
        /// <summary>Combination of all ContentAlignment values that are middle </summary>
        private const ContentAlignment anyMiddle = ContentAlignment.MiddleLeft | ContentAlignment.MiddleCenter | ContentAlignment.MiddleRight;

        #endregion

        #region Static members

        /// <summary>
        /// Single key shared by all instances for storing CustomSettingsChanged handlers in the
        /// Events list.
        /// </summary>
        private static readonly object EventCustomSettingsChanged = new object();

        #endregion

        #region Private members

        /// <summary>
        /// Shows the resolved image; it is visible only while it holds an image (see
        /// pictureboxTaskImage_ImageChanged).
        /// </summary>
        private AdvancedPictureBox pictureboxTaskImage;
        /// <summary>
        /// Shows Text; clicks on it are forwarded to this control's OnClick.
        /// </summary>
        private AdvancedLinkLabel linklabelTaskText;
        /// <summary>
        /// 0 means the line cap is derived from the number of space-separated words in Text; a
        /// positive value is used as the cap directly.
        /// </summary>
        private int maximumTextLines;
        /// <summary>
        /// Cached pixel height of linklabelTaskTextMaxLines lines of label text; -1 means it is
        /// recomputed on the next OnLayout.
        /// </summary>
        private int linklabelTaskTextMaxHeight = -1;
        /// <summary>
        /// Line cap used to compute linklabelTaskTextMaxHeight, never below 1.
        /// </summary>
        private int linklabelTaskTextMaxLines = 1;
        /// <summary>
        /// -1 means no ImageList entry is selected.
        /// </summary>
        private int imageIndex = -1;
        private ContentAlignment imageAlign = ContentAlignment.MiddleLeft;
        private Image image;
        private ImageList imageList;
        private string imageDescription;
        private bool canBeSelected;
        private SelectionState selectionState;
        private Control assignedControl;
        /// <summary>
        /// Static, so one lazily created 16x16 placeholder is shared by every TaskItem.
        /// </summary>
        private static Bitmap _EmptyTaskImage = null;

        private AccessibilityStore accessibilityStore;

        /// <summary>
        /// Theme-wide settings; its TaskItem part is the base that customSettings is merged onto.
        /// </summary>
        private ExplorerBarInfo systemSettings;
        /// <summary>
        /// Per-item overrides, initialised to default-empty values.
        /// </summary>
        private TaskItemInfo customSettings;
        /// <summary>
        /// Effective settings read by layout, label styling and image selection; rebuilt rather
        /// than edited in place.
        /// </summary>
        private TaskItemInfo currentSettings;

        #endregion

        #region Constructor

        /// <summary>
        /// Sets up the two children, then the settings trio; currentSettings starts as a clone of
        /// the system defaults because customSettings is still empty.
        /// </summary>
        public TaskItem()
        {
            SetStyle(ControlStyles.Selectable | ControlStyles.SupportsTransparentBackColor, true);

            pictureboxTaskImage = new AdvancedPictureBox();
            pictureboxTaskImage.Cursor = Cursors.Hand;
            pictureboxTaskImage.SizeMode = PictureBoxSizeMode.AutoSize;
            pictureboxTaskImage.Visible = false;
            pictureboxTaskImage.ImageChanged += new EventHandler(pictureboxTaskImage_ImageChanged);
            pictureboxTaskImage.GrayscalePictureWhenDisabled = true;
            pictureboxTaskImage.AccessibilityStoreCreated += new EventHandler(pictureboxTaskImage_AccessibilityStoreCreated);

            // Vertical auto-size with character ellipsis lets the label grow in height, while
            // OnLayout still clips it to the line cap.
            linklabelTaskText = new AdvancedLinkLabel();
            linklabelTaskText.AutoSizeDirection = AutoSizeDirection.Vertical;
            linklabelTaskText.AutoSize = true;
            linklabelTaskText.Padding = new System.Windows.Forms.Padding(0);
            linklabelTaskText.Ellipsis = AdvancedLabelEllipsis.Character;
            linklabelTaskText.TextAlign = ContentAlignment.MiddleLeft;
            linklabelTaskText.BackColor = Color.Transparent;
            linklabelTaskText.Cursor = Cursors.Hand;
            linklabelTaskText.HoverControl = pictureboxTaskImage;
            linklabelTaskText.Click += new EventHandler(linklabelTaskText_Click);
            linklabelTaskText.FontChanged += new EventHandler(linklabelTaskText_FontChanged);

            // Controls.Add appends to the end of the collection, so the label, added first, sits
            // in front of the picture box in z-order.
            Controls.Add(linklabelTaskText);
            Controls.Add(pictureboxTaskImage);

            BackColor = Color.Transparent;
            TabStop = true;
            TextAlign = ContentAlignment.MiddleLeft;

            systemSettings = new ExplorerBarInfo();
            // A clone is taken so that later replacing currentSettings does not touch the object
            // held by systemSettings.
            currentSettings = (TaskItemInfo)systemSettings.TaskItem.Clone();
            customSettings = new TaskItemInfo();
            customSettings.SetDefaultEmptyValues();
            customSettings.Owner = this;

        }

        #endregion

        #region Events

        /// <summary>
        /// Handlers are kept in the Events list under EventCustomSettingsChanged and are invoked by
        /// OnCustomSettingsChanged.
        /// </summary>
        public event EventHandler CustomSettingsChanged
        {
            add
            {
                Events.AddHandler(EventCustomSettingsChanged, value);
            }
            remove
            {
                Events.RemoveHandler(EventCustomSettingsChanged, value);
            }
        }

        #endregion

        #region Public properties

        /// <summary>
        /// Turning selection off while the item is selected first deselects it through Selected, so
        /// a TaskPane is informed. Only then is the flag changed and the image refreshed, because
        /// UpdateTaskImage picks its image by canBeSelected.
        /// </summary>
        [DefaultValue(false)]
        [Category("Behavior")]
        public bool CanBeSelected
        {
            get
            {
                return canBeSelected;
            }
            set
            {
                if (value != canBeSelected)
                {
                    if (!value && selectionState == SelectionState.Selected)
                        Selected = false;
                    canBeSelected = value;
                    UpdateTaskImage();
                }
            }
        }

        [Category("Appearance")]
        [DefaultValue(true)]
        public bool GrayscalePictureWhenDisabled
        {
            get
            {
                return pictureboxTaskImage.GrayscalePictureWhenDisabled;
            }
            set
            {
                pictureboxTaskImage.GrayscalePictureWhenDisabled = value;
            }
        }

        /// <summary>
        /// At run time a newly assigned control is shown only if this item is selected; in design
        /// mode its visibility is left untouched.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Browsable(true)]
        [DefaultValue(null)]
        public Control AssignedControl
        {
            get
            {
                return assignedControl;
            }
            set
            {
                if (value != assignedControl)
                {
                    assignedControl = value;

                    if (assignedControl != null && !DesignMode)
                        assignedControl.Visible = selectionState == SelectionState.Selected;
                }
            }
        }

        /// <summary>
        /// The setter acts only when the requested state differs from the current one. Inside an
        /// Expando with a TaskPane, the change goes through SelectTaskItem (this item or null);
        /// otherwise it is applied directly through SelectedInternal.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool Selected
        {
            get
            {
                return selectionState == SelectionState.Selected;
            }
            set
            {
                if (value && selectionState != SelectionState.Selected || !value && selectionState != SelectionState.NotSelected)
                {
                    if (Expando != null && Expando.TaskPane != null)
                    {
                        if (value)
                            Expando.TaskPane.SelectTaskItem(this);
                        else
                            Expando.TaskPane.SelectTaskItem(null);
                    }
                    else
                    {
                        SelectedInternal = value;
                    }
                }
            }
        }

        /// <summary>Gets or sets if the TaskItem is selected</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        internal bool SelectedInternal
        {
            // Reads through Selected, so both properties always agree on the state.
            get
            {
                return Selected;
            }
            set
            {
                // Maps the bool onto SelectionState; nothing is redone if the state is unchanged.
                SelectionState state;

                if (value)
                    state = SelectionState.Selected;
                else
                    state = SelectionState.NotSelected;

                if (state != selectionState)
                {
                    selectionState = state;
                    // Layout is suspended so that the style and image updates cause a single
                    // layout pass at ResumeLayout.
                    SuspendLayout();
                    UpdateLabelStyles();
                    UpdateTaskImage();
                    ResumeLayout(true);

                    // Unlike the AssignedControl setter, this also toggles the assigned control in
                    // design mode.
                    if (assignedControl != null)
                        assignedControl.Visible = value;
                }
            }
        }

        /// <summary>Hides the backcolor from the designer properties</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public override Color BackColor
        {
            get
            {
                return base.BackColor;
            }
            set
            {
                base.BackColor = value;
            }
        }

        /// <summary>Hides the cursor from the designer properties</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public override Cursor Cursor
        {
            get
            {
                return base.Cursor;
            }
            set
            {
                base.Cursor = value;
            }
        }

        /// <summary>Gets a reference to the parent XP explorer bar</summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public Expando Expando
        {
            get
            {
                // Null whenever the parent is not an Expando, which makes every selection and
                // focus path below fall back to local handling.
                return Parent as Expando;
            }
        }

        /// <summary>Gets an empty bitmap of the size 16x16</summary>
        protected Bitmap EmptyTaskImage
        {
            // The placeholder gives a selectable item without an image a non-null picture, so
            // OnLayout still reserves a 16-pixel image column and text lines up with items that
            // have images.
            get
            {
                if (_EmptyTaskImage == null)
                    _EmptyTaskImage = new Bitmap(16, 16);
                return _EmptyTaskImage;
            }
        }

        #endregion

        /// <summary>
        /// Changing the alignment only requires a new layout pass, since OnLayout reads imageAlign
        /// directly.
        /// </summary>
        [DefaultValue(ContentAlignment.MiddleLeft)]
        [Category("Appearance")]
        public ContentAlignment ImageAlign
        {
            get
            {
                return imageAlign;
            }
            set
            {
                if (value != imageAlign)
                {
                    imageAlign = value;
                    PerformLayout(this, "ImageAlign");
                }
            }
        }

        /// <summary>
        /// Assigning null while an ImageList is set is ignored, so a list-based image is not
        /// cleared by Image = null. Any non-null value drops the list and index and becomes the
        /// image.
        /// </summary>
        [RefreshPropertiesAttribute(RefreshProperties.All)]
        [Category("Appearance")]
        [DefaultValue(null)]
        public Image Image
        {
            get
            {
                return image;
            }
            set
            {
                if (value != null || imageList == null)
                {
                    imageIndex = -1;
                    imageList = null;
                    image = value;
                    UpdateTaskImage();
                }
            }
        }

        /// <summary>
        /// Clears any direct image. The current index survives only if it still fits the new list:
        /// index 5 with a 3-image list, or a null list, resets to -1.
        /// </summary>
        [RefreshPropertiesAttribute(RefreshProperties.All)]
        [Category("Appearance")]
        [DefaultValue(null)]
        public ImageList ImageList
        {
            get
            {
                return imageList;
            }
            set
            {
                if (value != imageList)
                {
                    imageList = value;
                    image = null;
                    if (imageList == null || imageIndex >= imageList.Images.Count)
                        imageIndex = -1;
                    UpdateTaskImage();
                }
            }
        }

        /// <summary>
        /// Valid range is -1 to Images.Count-1 with a list, and only -1 without one; with 4 images,
        /// a value of 4 throws.
        /// </summary>
        [Editor("System.Windows.Forms.Design.ImageIndexEditor, System.Design, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", typeof(UITypeEditor))]
        [TypeConverterAttribute(typeof(ImageIndexConverter))]
        [Category("Appearance")]
        [DefaultValue(-1)]
        public int ImageIndex
        {
            get
            {
                return imageIndex;
            }
            set
            {
                if (value < -1 || ((imageList != null && value >= imageList.Images.Count) || (imageList == null && value > -1)))
                    throw new ArgumentOutOfRangeException("ImageIndex", value, "ImageIndex has to be between -1 and the image count of image list");

                if (value != imageIndex)
                {
                    imageIndex = value;
                    image = null;
                    UpdateTaskImage();
                }
            }
        }

        /// <summary>
        /// Exposed to accessibility clients as the "Value" of the picture box through
        /// PictureboxTaskImage_MsaaInjector.
        /// </summary>
        [Category("Appearance")]
        [DefaultValue(null)]
        public string ImageDescription
        {
            get
            {
                return imageDescription;
            }
            set
            {
                imageDescription = value;
            }
        }

        /// <summary>Gets the size of the TaskItem instance when not set explicitly</summary>
        [Browsable(false)]
        protected override Size DefaultSize
        {
            // Only the initial size; OnLayout overwrites Height on every layout.
            get
            {
                return new Size(162, 16);
            }
        }

        #region System settings property

        /// <summary>
        /// The value must be non-null because its TaskItem part is dereferenced. The same rebuild
        /// steps as OnCustomSettingsChanged follow, without raising the event, and Invalidate(true)
        /// repaints the children as well.
        /// </summary>
        [Browsable(false)]
        protected internal ExplorerBarInfo SystemSettings
        {
            get
            {
                return systemSettings;
            }
            set
            {
                if (systemSettings != value)
                {
                    systemSettings = value;
                    currentSettings = systemSettings.TaskItem.Merge(customSettings);
                    SuspendLayout();
                    UpdateLabelStyles();
                    UpdateTaskImage();
                    ResumeLayout(true);
                    Invalidate(true);
                }
            }
        }

        #endregion

        #region Custom settings property

        [TypeConverter(typeof(TaskItemInfoConverter))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Description("")]
        [Category("Appearance")]
        public TaskItemInfo CustomSettings
        {
            // No setter: the designer serializes the object's contents, and the object itself
            // stays owned by this item.
            get
            {
                return customSettings;
            }
        }

        /// <summary>Resets the custom settings to the default empty values where each property is null/False/Color.Empty/etc.</summary>
        public void ResetCustomSettings()
        {
            // Follows the designer's ResetXxx naming convention, paired with
            // ShouldSerializeCustomSettings.
            customSettings.SetDefaultEmptyValues();
        }

        /// <summary>Gets if the custom settings should be serialized (IsDefaultEmpty == false)</summary>
        /// <returns>Returns true if the custom settings are not default empty</returns>
        private bool ShouldSerializeCustomSettings()
        {
            // Designer ShouldSerializeXxx convention: the settings are written only if some value
            // differs from the empty defaults.
            return !customSettings.IsDefaultEmpty;
        }

        #endregion

        #region Current settings property

        /// <summary>
        /// Read-only view of the merged settings, replaced whole by SystemSettings and
        /// OnCustomSettingsChanged.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public TaskItemInfo CurrentSettings
        {
            get
            {
                return currentSettings;
            }
        }

        #endregion

        /// <summary>
        /// The label holds the text, so the getter reads it from there. null is stored as "". With
        /// MaximumTextLines at 0 the cap becomes the word count, at least 1: "Open the file" gives
        /// 3 lines, "" gives 1. The cached height is dropped so the next layout measures again.
        /// </summary>
        [DefaultValue("")]
        public override string Text
        {
            get
            {
                return linklabelTaskText.Text;
            }
            set
            {
                if (value == null)
                    value = "";

                if (value != linklabelTaskText.Text)
                {
                    if (maximumTextLines == 0)
                    {
                        linklabelTaskTextMaxLines = Math.Max(1, value.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Length);
                        linklabelTaskTextMaxHeight = -1;
                    }
                    // base.Text is set as well, so Control.Text and its TextChanged notification
                    // stay in step with the label.
                    base.Text = value;
                    linklabelTaskText.Text = value;
                }
            }
        }

        /// <summary>
        /// Stored on the label itself; OnLayout reads it back from there to place the label
        /// vertically.
        /// </summary>
        [DefaultValue(ContentAlignment.MiddleLeft)]
        [Category("Appearance")]
        public ContentAlignment TextAlign
        {
            get
            {
                return linklabelTaskText.TextAlign;
            }
            set
            {
                if (value != linklabelTaskText.TextAlign)
                {
                    linklabelTaskText.TextAlign = value;
                    PerformLayout(this, "TextAlign");
                }
            }
        }

        /// <summary>
        /// Negative values throw. A positive value fixes the cap; 0 restores the word-count cap
        /// from the current Text. The parent is asked to lay out because this item's height may
        /// change.
        /// </summary>
        [Category("Appearance")]
        [DefaultValue(0)]
        public int MaximumTextLines
        {
            get
            {
                return maximumTextLines;
            }
            set
            {
                if (value < 0)
                    throw new ArgumentOutOfRangeException("MaximumTextLines", value, "MaximumTextLines has to be greater or equal 0");
                if (value != maximumTextLines)
                {
                    maximumTextLines = value;
                    if (maximumTextLines > 0)
                        linklabelTaskTextMaxLines = maximumTextLines;
                    else
                        linklabelTaskTextMaxLines = Math.Max(1, Text.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Length);
                    linklabelTaskTextMaxHeight = -1;
                    if (Parent != null)
                        Parent.PerformLayout(this, "AutoSize");
                }
            }
        }

        #region OnCustomSettingsChanged handler

        /// <summary>
        /// Rebuilds currentSettings from systemSettings, which the constructor guarantees is
        /// non-null, and restyles under a suspended layout. The event is raised last so handlers
        /// already see the new CurrentSettings.
        /// </summary>
        protected internal virtual void OnCustomSettingsChanged(EventArgs e)
        {
            currentSettings = systemSettings.TaskItem.Merge(customSettings);
            SuspendLayout();
            UpdateLabelStyles();
            UpdateTaskImage();
            ResumeLayout(true);
            Invalidate(true);
            EventHandler handler = (EventHandler)Events[EventCustomSettingsChanged];
            if (handler != null)
                handler(this, e);
        }

        #endregion

        #region Focus handling

        /// <summary>
        /// An item inside a collapsed Expando cannot be seen, so focus is handed to the Expando
        /// instead.
        /// </summary>
        protected override void OnGotFocus(EventArgs e)
        {
            if (Expando != null && Expando.Collapsed)
                Expando.Select();
            base.OnGotFocus(e);
        }

        /// <summary>
        /// If the focused item becomes hidden, focus moves to its Expando instead of staying on an
        /// invisible control.
        /// </summary>
        protected override void OnVisibleChanged(EventArgs e)
        {
            if (Focused && !Visible && Expando != null)
                Expando.Select();
            base.OnVisibleChanged(e);
        }

        #endregion

        #region Layouting

        /// <summary>
        /// A new font changes the line height, so the cached capped height must be measured again.
        /// </summary>
        private void linklabelTaskText_FontChanged(object sender, EventArgs e)
        {
            linklabelTaskTextMaxHeight = -1;
        }

        /// <summary>
        /// Arranges the image and text and sets Height. For example, with a width of 162, a
        /// left-aligned 16x16 image and Padding.Left 4: the image sits at Left 0, and the text gets
        /// X 20 and width 142. The height starts at 16, the text is measured at width 142 and
        /// capped, and Height becomes the larger of 16 and the capped text height.
        /// </summary>
        protected override void OnLayout(LayoutEventArgs levent)
        {
            Rectangle bounds = ClientRectangle;

            if (pictureboxTaskImage.Image != null)
            {
                if ((imageAlign & anyRight) != 0)
                {
                    pictureboxTaskImage.Left = bounds.Right - pictureboxTaskImage.Width;
                    // A right-aligned image narrows the text area by the image width plus the left
                    // padding, leaving X unchanged.
                    bounds.Width -= pictureboxTaskImage.Width + currentSettings.Padding.Left;
                }
                else if ((imageAlign & anyCenter) != 0)
                {
                    // A centered image does not narrow the text area, so the text keeps the full
                    // client width.
                    pictureboxTaskImage.Left = (bounds.Width - pictureboxTaskImage.Width) / 2;
                }
                else
                {
                    pictureboxTaskImage.Left = bounds.Left;
                    bounds.X += pictureboxTaskImage.Width + currentSettings.Padding.Left;
                    bounds.Width -= pictureboxTaskImage.Width + currentSettings.Padding.Left;
                }
                // The image height is the minimum row height before the text is measured.
                bounds.Height = pictureboxTaskImage.Height;
            }
            else
            {
                // Without an image the text alone decides the height.
                bounds.Height = 0;
            }

            Size textSize = linklabelTaskText.GetPreferredSize(new Size(bounds.Width, int.MaxValue));
            // The height for the capped number of lines is measured lazily and cached until Text,
            // MaximumTextLines or the font changes.
            if (linklabelTaskTextMaxHeight < 0)
                linklabelTaskTextMaxHeight = linklabelTaskText.GetLinesHeight(linklabelTaskTextMaxLines);
            // The text is clipped to the line cap but may always be as tall as the image: a
            // 16-pixel image with a 13-pixel one-line cap still allows 16 pixels of text.
            textSize.Height = Math.Min(textSize.Height, Math.Max(linklabelTaskTextMaxHeight, bounds.Height));
            bounds.Height = Math.Max(bounds.Height, textSize.Height);

            // The image is placed vertically within the final row height; bounds.Top is the client
            // top, 0.
            if ((imageAlign & anyBottom) != 0)
                pictureboxTaskImage.Top = bounds.Height - pictureboxTaskImage.Height;
            else if ((imageAlign & anyMiddle) != 0)
                pictureboxTaskImage.Top = (bounds.Height - pictureboxTaskImage.Height) / 2;
            else
                pictureboxTaskImage.Top = bounds.Top;

            // The label gets its preferred width rather than the whole remaining width, positioned
            // vertically by its own TextAlign.
            if ((linklabelTaskText.TextAlign & anyBottom) != 0)
            {
                linklabelTaskText.Bounds = new Rectangle(
                    bounds.X, bounds.Height - textSize.Height,
                    textSize.Width, textSize.Height);
            }
            else if ((linklabelTaskText.TextAlign & anyMiddle) != 0)
            {
                linklabelTaskText.Bounds = new Rectangle(
                    bounds.X, (bounds.Height - textSize.Height) / 2,
                    textSize.Width, textSize.Height);
            }
            else
            {
                linklabelTaskText.Bounds = new Rectangle(bounds.Location, textSize);
            }

            // The row height found above becomes the control's height, so this control is
            // auto-sized vertically whatever Height was set.
            Height = bounds.Height;
        }

        #endregion

        #region Event handling

        /// <summary>Occurs if a user clicks on the label text and raises an click event</summary>
        private void linklabelTaskText_Click(object sender, EventArgs e)
        {
            // Routes text clicks through this control's OnClick so Click subscribers and selection
            // behave as if the item itself was clicked.
            this.OnClick(EventArgs.Empty);
        }

        /// <summary>
        /// Click handlers run first, then a selectable item is selected, through the TaskPane when
        /// present so that it can manage the item's selection state.
        /// </summary>
        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            if (canBeSelected)
            {
                if (Expando != null && Expando.TaskPane != null)
                    Expando.TaskPane.SelectTaskItem(this);
                else
                    SelectedInternal = true;
            }
        }

        private void pictureboxTaskImage_ImageChanged(object sender, EventArgs e)
        {
            // Keeps the picture box visible only while it holds an image; it starts hidden in the
            // constructor.
            pictureboxTaskImage.Visible = pictureboxTaskImage.Image != null;
        }

        #endregion

        #region Design & update helper methods

        /// <summary>Updates the label's style (font decoration, font color, hot style, etc). </summary>
        private void UpdateLabelStyles()
        {
            // Selected and selectable: SelectedFontDecoration normally, plus FontDecoration when
            // hot. Otherwise: the control font's own style normally and FontDecoration when hot.
            linklabelTaskText.ForeColor = currentSettings.LinkColor;
            linklabelTaskText.ForeColorHot = currentSettings.HotLinkColor;

            if (canBeSelected && Selected)
            {
                linklabelTaskText.FontStyle = currentSettings.SelectedFontDecoration;
                linklabelTaskText.FontStyleHot = (currentSettings.FontDecoration | currentSettings.SelectedFontDecoration);
            }
            else
            {
                linklabelTaskText.FontStyle = Font.Style;
                linklabelTaskText.FontStyleHot = currentSettings.FontDecoration;
            }
        }

        /// <summary>Upates the TaskItem's image</summary>
        private void UpdateTaskImage()
        {
            // A directly assigned image wins over the ImageList entry.
            Image imageToDraw = image;

            if (imageToDraw == null && imageList != null && imageIndex >= 0)
                imageToDraw = imageList.Images[imageIndex];

            // A non-selectable item shows only its own image; if none resolves, the picture box
            // goes empty and hides itself.
            if (!canBeSelected)
            {
                pictureboxTaskImage.Image = imageToDraw;
            }
            else
            {
                // For a selectable item the order is: SelectedImage while selected, else the own
                // image, else a blank bitmap sized like SelectedImage, else the shared 16x16
                // placeholder. This keeps an image column of stable width whether or not the item
                // is selected.
                if (selectionState == SelectionState.Selected && currentSettings.SelectedImage != null)
                    pictureboxTaskImage.Image = currentSettings.SelectedImage;
                else if (imageToDraw != null)
                    pictureboxTaskImage.Image = imageToDraw;
                else if (currentSettings.SelectedImage != null)
                    pictureboxTaskImage.Image = new Bitmap(currentSettings.SelectedImage.Width, currentSettings.SelectedImage.Height);
                else
                    pictureboxTaskImage.Image = EmptyTaskImage;
            }
        }

        #endregion
        #region Serialization interface

        /// <summary>This class is a helper object for TaskItem serialization</summary>
        [Serializable]
        public class TaskItemSurrogate : ISerializable
        {
            /// <summary>
            /// Written into the stream under "Version" and read back by the deserialization
            /// constructor.
            /// </summary>
            public int Version = 4100;

            public string Name;
            public Size Size;
            public Point Location;
            /// <summary>
            /// Colour kept as text, converted with ThemeManager in both directions.
            /// </summary>
            public string BackColor;
            public TaskItemInfo.TaskItemInfoSurrogate CustomSettings;

            public string Text;
            /// <summary>
            /// Byte-array fields are written to XML as base64 elements.
            /// </summary>
            [XmlElement("TaskItemImage", typeof(byte[]), DataType = "base64Binary")]
            public byte[] Image;

            public bool Enabled;
            public bool Visible;
            public AnchorStyles Anchor;
            public DockStyle Dock;

            public string FontName;
            public float FontSize;
            public FontStyle FontDecoration;

            public bool UseGdiText;
            [XmlElement("Tag", typeof(byte[]), DataType = "base64Binary")]
            public byte[] Tag;

            /// <summary>
            /// Byte arrays default to empty rather than null; CustomSettings stays null until Load
            /// or deserialization fills it.
            /// </summary>
            public TaskItemSurrogate()
            {
                Name = null;
                Size = Size.Empty;
                Location = Point.Empty;
                BackColor = ThemeManager.ConvertColorToString(Color.Empty);
                CustomSettings = null;

                Text = null;
                Image = new Byte[0];

                Enabled = true;
                Visible = true;
                Anchor = AnchorStyles.None;
                Dock = DockStyle.None;

                FontName = null;
                FontSize = 8.25f;
                FontDecoration = FontStyle.Regular;

                UseGdiText = false;
                Tag = new Byte[0];
            }

            /// <summary>Loads the variables from a TaskItem</summary>
            /// <param name="taskItem">An instance of a TaskItem</param>
            public void Load(TaskItem taskItem)
            {
                Name = taskItem.Name;
                Size = taskItem.Size;
                Location = taskItem.Location;
                BackColor = ThemeManager.ConvertColorToString(taskItem.BackColor);
                CustomSettings = new TaskItemInfo.TaskItemInfoSurrogate();
                CustomSettings.Load(taskItem.CustomSettings);

                Text = taskItem.Text;
                Image = ThemeManager.ConvertImageToByteArray(taskItem.Image);

                Enabled = taskItem.Enabled;
                Visible = taskItem.Visible;
                Anchor = taskItem.Anchor;
                Dock = taskItem.Dock;

                FontName = taskItem.Font.FontFamily.Name;
                FontSize = taskItem.Font.SizeInPoints;
                FontDecoration = taskItem.Font.Style;

                Tag = ThemeManager.ConvertObjectToByteArray(taskItem.Tag);
            }

            /// <summary>Create a TaskItem from the values in the TaskItemSurrogate instance</summary>
            /// <returns>Returns a TaskItem with the values in the TaskItemSurrogate instance</returns>
            public TaskItem Save()
            {
                TaskItem taskItem = new TaskItem();
                taskItem.Name = Name;
                taskItem.Size = Size;
                taskItem.Location = Location;
                taskItem.BackColor = ThemeManager.ConvertStringToColor(BackColor);
                taskItem.customSettings = CustomSettings.Save();
                taskItem.customSettings.Owner = taskItem;

                taskItem.Text = Text;
                taskItem.Image = ThemeManager.ConvertByteArrayToImage(Image);

                taskItem.Enabled = Enabled;
                taskItem.Visible = Visible;
                taskItem.Anchor = Anchor;
                taskItem.Dock = Dock;

                taskItem.Font = new Font(FontName, FontSize, FontDecoration);

                taskItem.Tag = ThemeManager.ConvertByteArrayToObject(Tag);

                return taskItem;
            }

            /// <summary>This method can be used to customize the serialization of an object</summary>
            /// <param name="info">Holds all the data needed to serialize the object</param>
            /// <param name="context">Describes the source and destination of the serialized stream</param> 
            [SecurityPermission(SecurityAction.Demand, Flags = SecurityPermissionFlag.SerializationFormatter)]
            public void GetObjectData(SerializationInfo info, StreamingContext context)
            {
                info.AddValue("Version", Version);

                info.AddValue("Name", Name);
                info.AddValue("Size", Size);
                info.AddValue("Location", Location);
                info.AddValue("BackColor", BackColor);
                info.AddValue("CustomSettings", CustomSettings);

                info.AddValue("Text", Text);
                info.AddValue("Image", Image);

                info.AddValue("Enabled", this.Enabled);
                info.AddValue("Visible", this.Visible);
                info.AddValue("Anchor", Anchor);
                info.AddValue("Dock", Dock);

                info.AddValue("FontName", FontName);
                info.AddValue("FontSize", FontSize);
                info.AddValue("FontDecoration", FontDecoration);

                info.AddValue("Tag", Tag);
            }

            /// <summary>Deserializes the values from SerializationInfo to a TaskItemSurrogate instance</summary>
            /// <param name="info">Holds all the data needed to serialize or deserialize an object</param>
            /// <param name="context">Describes the source and destination of the serialized stream</param>
            [SecurityPermission(SecurityAction.Demand, Flags = SecurityPermissionFlag.SerializationFormatter)]
            protected TaskItemSurrogate(SerializationInfo info, StreamingContext context)
            {
                int version = info.GetInt32("Version");

                Name = info.GetString("Name");
                Size = (Size)info.GetValue("Size", typeof(Size));
                Location = (Point)info.GetValue("Location", typeof(Point));
                BackColor = info.GetString("BackColor");
                CustomSettings = (TaskItemInfo.TaskItemInfoSurrogate)info.GetValue("CustomSettings", typeof(TaskItemInfo.TaskItemInfoSurrogate));

                Text = info.GetString("Text");
                Image = (Byte[])info.GetValue("Image", typeof(Byte[]));

                Enabled = info.GetBoolean("Enabled");
                Visible = info.GetBoolean("Visible");
                Anchor = (AnchorStyles)info.GetValue("Anchor", typeof(AnchorStyles));
                Dock = (DockStyle)info.GetValue("Dock", typeof(DockStyle));

                FontName = info.GetString("FontName");
                FontSize = info.GetSingle("FontSize");
                FontDecoration = (FontStyle)info.GetValue("FontDecoration", typeof(FontStyle));

                Tag = (Byte[])info.GetValue("Tag", typeof(Byte[]));
            }
        }

        #endregion

        /// <summary>
        /// Uses the lazily created AccessibilityStore, so asking for the accessible object also
        /// sets up the role, name and default action.
        /// </summary>
        protected override AccessibleObject CreateAccessibilityInstance()
        {
            return AccessibilityStore.GetAccessibilityInstance(this);
        }

        /// <summary>
        /// Hidden from the designer; the AccessibilityStore getter sets it to the label text on
        /// first use.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new string AccessibleName
        {
            get
            {
                return base.AccessibleName;
            }
            set
            {
                base.AccessibleName = value;
            }
        }

        /// <summary>
        /// Hidden from the designer like the other accessibility properties; only the base value is
        /// stored.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new string AccessibleDescription
        {
            get
            {
                return base.AccessibleDescription;
            }
            set
            {
                base.AccessibleDescription = value;
            }
        }

        /// <summary>
        /// Hidden from the designer; set to PushButton when the accessibility store is created.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new AccessibleRole AccessibleRole
        {
            get
            {
                return base.AccessibleRole;
            }
            set
            {
                base.AccessibleRole = value;
            }
        }

        /// <summary>
        /// Raised once, when the AccessibilityStore getter first creates the store.
        /// </summary>
        public event EventHandler AccessibilityStoreCreated;

        /// <summary>
        /// The first access fixes role, name and default-action description, wires the default
        /// action and raises AccessibilityStoreCreated. The name is a snapshot of the label text at
        /// that moment; later Text changes do not update it.
        /// </summary>
        [Browsable(false)]
        public AccessibilityStore AccessibilityStore
        {
            get
            {
                if (accessibilityStore == null)
                {
                    AccessibleRole = AccessibleRole.PushButton;
                    AccessibleName = linklabelTaskText.Text;
                    AccessibleDefaultActionDescription = "Click";
                    accessibilityStore = new AccessibilityStore();
                    accessibilityStore.DoDefaultAction_ += new EventHandledEventHandler(accessibilityStore_DoDefaultAction);
                    if (AccessibilityStoreCreated != null)
                        AccessibilityStoreCreated(this, EventArgs.Empty);
                }
                return accessibilityStore;
            }
        }

        /// <summary>
        /// Lets callers check for the store without creating it, since the getter above creates it
        /// as a side effect.
        /// </summary>
        [Browsable(false)]
        public bool IsAccessibilityStoreCreated
        {
            get
            {
                return accessibilityStore != null;
            }
        }

        /// <summary>
        /// The accessible default action is routed through the label, the same path as a real click
        /// on the text.
        /// </summary>
        private void accessibilityStore_DoDefaultAction(object sender, EventHandledEventArgs e)
        {
            linklabelTaskText.PerformClick();
        }

        private void pictureboxTaskImage_AccessibilityStoreCreated(object sender, EventArgs e)
        {
            // Unsubscribing first makes the custom provider attach only once, even if the event is
            // raised again.
            pictureboxTaskImage.AccessibilityStoreCreated -= new EventHandler(pictureboxTaskImage_AccessibilityStoreCreated);
            pictureboxTaskImage.AccessibilityStore.AddCustomAccessibleObjectProvider(new PictureboxTaskImage_MsaaInjector(this));
        }

        /// <summary>
        /// Adds a "Value" entry to the picture box's accessible data, taken from the owner's
        /// ImageDescription.
        /// </summary>
        private class PictureboxTaskImage_MsaaInjector : ICustomAccessibleObjectProvider
        {
            private TaskItem owner;
            public PictureboxTaskImage_MsaaInjector(TaskItem owner)
            {
                this.owner = owner;
            }

            #region ICustomAccessibleObjectProvider Members

            public void GetAccessibleObjects(StringCollection objectIdentifiers)
            {
                // Advertises the only identifier this provider answers to.
                objectIdentifiers.Add("Value");
            }

            /// <summary>
            /// Returns ImageDescription, or "" when it is null, for "Value" and null for any other
            /// identifier.
            /// </summary>
            public object GetAccessibleObject(string objectIdentifier)
            {
                switch (objectIdentifier)
                {
                    case "Value":
                        return owner.ImageDescription ?? "";
                }
                return null;
            }

            #endregion
        }
    }
}

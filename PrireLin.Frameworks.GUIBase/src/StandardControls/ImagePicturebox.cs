namespace PrireLin.Frameworks.GUIBase.StandardControls
{
    using System.ComponentModel;
    using BrinoLin.BasicDataTypes;
    using BrinoLin.Infrastructure.DesignByContract;
    using BrinoLin.Services.Application.DataAccess;
    using PrireLin.Frameworks.GUIBase.BaseControls;

    /// <summary>
    ///   A picture box, that get's its picture from an <see cref="LocalizedImageParameter" />.
    /// </summary>
    /// <profilesupport submit="true" read="true" />
    [System.Drawing.ToolboxBitmap(typeof(System.Windows.Forms.PictureBox))]
    [ToolboxItem(true)]
    public class ImagePicturebox : PictureBoxBase
    {
        /// <summary>
        /// Client reference under which the observer reports the value of the control.
        /// </summary>
        private const int ValueClientReference = int.MinValue + 1;

        /// <summary>
        ///   Required designer variable.
        /// </summary>
        private IContainer components = null;

        /// <summary>
        /// Holds the value of the parameter.
        /// </summary>
        private LocalizedImageValue localizedImageValue = null;

        /// <summary>
        /// Kept separately from localizedImageValue so it can win over bound data in ResetControl
        /// and in the accessible value.
        /// </summary>
        private System.Drawing.Image customImage = null;
        /// <summary>
        /// Null or empty means images are resolved from the parameter value alone; any other text
        /// is passed as the extra lookup key.
        /// </summary>
        private string subImageIdentifier;

        /// <summary>
        ///   Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        ///   Required method for Designer support - do not modify
        ///   the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            ((ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();

            this.Name = "ImagePicturebox";

            ((ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        public ImagePicturebox()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Additional string for resolving an image out of a list of images using the IMAGELIST-keyword.
        /// </summary>
        /// <remarks>Added for improved SVN supportability/compatibility due to imagelists in sub-components;
        /// should be avoided!</remarks>
        [System.ComponentModel.DefaultValue(null)]
        [System.ComponentModel.Category("Codia Settings")]
        public string SubImageIdentifier
        {
            get { return this.subImageIdentifier; }
            set { this.subImageIdentifier = value; }
        }


        /// <summary>
        ///   A fixed <see cref="System.Drawing.Image" />, that is shown when the picture box
        ///   has no <see cref="LocalizedImageValue" />, meaning no CoDIA associated data source is set.
        /// </summary>
        [System.ComponentModel.Category("Codia Appearance")]
        [System.ComponentModel.DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [System.ComponentModel.DefaultValue(null)]
        public System.Drawing.Image FixedImage
        {
            // return type of property has to be the one from System.Drawing
            // otherwise application won't become compiled
            // as serializer can't handle the different types
            get { return this.customImage; }
            set
            {
                // Only a different reference triggers SetImage, so assigning the same image again
                // does not redraw.
                if (value != this.customImage)
                {
                    this.customImage = value;
                    // Shown at once, even if a bound value is already displayed; the next observer
                    // update replaces it again.
                    this.SetImage(this.customImage, false, null);
                }
            }
        }

        /// <summary>
        ///   Called by the observer before the <see cref="PictureBoxBase"/> is reset.
        ///   Expects the value from the cached properties.
        /// </summary>
        /// <returns>The current value to be displayed or <c>null</c> if it is unknown.</returns>
        protected override CoDIAValue GetCurrentValue()
        {
            // Null until the first LocalizedImageValue notification arrives.
            return this.localizedImageValue;
        }

        /// <summary>
        ///   Resets the control, showing the fixed image if one is set.
        /// </summary>
        protected override void ResetControl()
        {
            // A fixed image takes priority over the base reset, so a control without bound data
            // still shows something after a reset.
            if (this.customImage != null)
            {
                this.SetImage(this.customImage, false, null);
            }
            else
            {
                base.ResetControl();
            }
        }

        /// <summary>
        /// Callback method for the observer to notify on observed changes.
        /// </summary>
        /// <param name="updateEvent">The data updated.</param>
        /// <param name="validationParamaterChanged"><b>True</b> if a parameter that is important for validation has changed. <b>False</b> if not.</param>
        protected override void ObserverValueChanged(BaseSubscriptionService.SubscriptionData updateEvent, out bool validationParamaterChanged)
        {
            validationParamaterChanged = false;
            switch(updateEvent.ClientReference)
            {
                // we are interested in this notification
                case ValueClientReference:
                    // Any other value type under this reference falls through to the contract
                    // failure below instead of being cast.
                    if(updateEvent.Value is LocalizedImageValue)
                    {
                        // Cached before the lookup so GetCurrentValue and the accessible value
                        // reflect the latest notification even if image resolution yields nothing.
                        this.localizedImageValue = (LocalizedImageValue)updateEvent.Value;
                        // An empty identifier is treated like null, so both use the
                        // single-argument lookup.
                        if (subImageIdentifier != null && subImageIdentifier.Length > 0)
                        {
                            this.SetImage((System.Drawing.Image)resourceManager.GetImage(localizedImageValue.Value, subImageIdentifier), null);
                        }
                        else
                        {
                            this.SetImage((System.Drawing.Image)resourceManager.GetImage(localizedImageValue.Value), null);
                        }
                        break;
                    }

                    // should never be reached
                    DbC.Fail(this, "updateEvent has a wrong DataType for this type of control!");
                    // Notifications with any other client reference are ignored by the switch and
                    // leave the image unchanged.
                    break;
            }
        }

        /// <summary>
        /// Gets the accessible object for the given object identifier.
        /// </summary>
        /// <param name="objectIdentifier">The object identifier for the accessibility object.</param>
        /// <returns>The accessible object.</returns>
        protected override object GetPictureValueAccessibleObject(string objectIdentifier)
        {
            if (objectIdentifier == MsaaPictureDataTypeIdentifier)
            {
                return typeof(BrinoLin.Infrastructure.Localization.LocalizedImage).FullName;
            }
            if (objectIdentifier == MsaaPictureValueIdentifier)
            {
                // With a fixed image set, the accessible value is the constant text "CustomImage"
                // regardless of any bound value.
                if (this.customImage != null)
                {
                    return "CustomImage";
                }
                else
                {
                    // Reached only without a fixed image; localizedImageValue is null until the
                    // first value notification.
                    return this.localizedImageValue != null ? this.localizedImageValue.ToString() : null;
                }
            }
            return base.GetPictureValueAccessibleObject(objectIdentifier);
        }
    }
}

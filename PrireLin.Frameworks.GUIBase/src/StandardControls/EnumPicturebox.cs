namespace PrireLin.Frameworks.GUIBase.StandardControls
{
    using System;
    using System.ComponentModel;

    using BrinoLin.BasicDataTypes;
    using BrinoLin.Services.Application.DataAccess;

    using PrireLin.DataTypes;
    using PrireLin.Frameworks.GUIBase.BaseControls;

    /// <summary>
    /// A picture box, that get's its values from an <see cref="EnumerationListParameter"/>
    ///   It shows the image depending on the enum value which is currently selected.
    /// </summary>
    /// <profilesupport submit="true" read="true"/>
    [System.Drawing.ToolboxBitmap(typeof(System.Windows.Forms.PictureBox))]
    [ToolboxItem(true)]
    public class EnumPicturebox : PictureBoxLabeledBase
    {
        /// <summary>
        /// Numbering starts at 1, well apart from ValueClientReference, so the switch in
        /// ObserverValueChanged can tell both sources apart.
        /// </summary>
        private enum SubscriptionID
        {
            EnumerationList = 1,
        }

        /// <summary>
        /// Client reference under which the observer reports the value of the control.
        /// </summary>
        private const int ValueClientReference = int.MinValue + 1;
        
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;
        /// <summary>
        /// Replaced as a whole on every enumeration list notification; SetPictureboxValue iterates
        /// it and needs it set first.
        /// </summary>
        private EnumerationListEntry[] enumerationEntries = null;
        /// <summary>
        /// Remembers the last matched entry so ObserverUpdateFinished can reapply it after the list
        /// changes without a new value.
        /// </summary>
        private EnumerationListEntry selectedEntry = null;
        private string subImageIdentifier;
        /// <summary>
        /// Reset at the start of every update and set when the value itself arrived, to decide
        /// whether the old selection must be reapplied at the end.
        /// </summary>
        private bool enumValueChanged;

        /// <summary>
        /// Clean up any resources being used.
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
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            ((ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();

            this.Name = "EnumPicturebox";

            ((ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="EnumPicturebox"/> class.
        /// </summary>
        public EnumPicturebox()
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
        ///   Gets the default <see cref="DynamicLabel" /> options for this control.
        /// </summary>
        protected override DynamicLabelOptions DefaultLabelOptions
        {
            get
            {
                DynamicLabelOptions defaultLabelOptions = base.DefaultLabelOptions;
                // The label is hidden by default; SetPictureboxValue then puts the entry label
                // into the tooltip content instead.
                defaultLabelOptions.Visible = false;
                return defaultLabelOptions;
            }
        }

        /// <summary>
        /// Called by the observerer before the <see cref="PictureBoxLabeledBase"/> is reset.
        /// Expects the value from the cached properties.
        /// </summary>
        /// <returns>The current value to be displayed or <c>null</c> if it is unknown.</returns>
        protected override CoDIAValue GetCurrentValue()
        {
            if (this.selectedEntry == null)
            {
                return null;
            }
            // The value of the selected entry, not the raw notified value, so an unmatched value
            // still reports the previous selection.
            return this.selectedEntry.Value;
        }

        /// <summary>
        /// Callback method for adding subscriptions to the observer.
        /// </summary>
        /// <param name="parameterObserver">The observer.</param>
        protected override void AddObserver(Observer parameterObserver)
        {
            // Subscribes to the list of entries below this control's data path, in addition to the
            // value that arrives under ValueClientReference.
            parameterObserver.AddSubscription((int)SubscriptionID.EnumerationList, FullDataPath.Append(new DataPath("EnumerationList")));
        }

        /// <summary>
        /// Callback method for the observer to notify at start of the update.
        /// </summary>
        /// <param name="updateEventCount">The update event count.</param>
        protected override void ObserverUpdateStarted(int updateEventCount)
        {
            this.enumValueChanged = false;
        }

        /// <summary>
        /// Callback method for the observer to notify on observed changes.
        /// </summary>
        /// <param name="updateEvent">The data updated.</param>
        /// <param name="validationParamaterChanged"><b>True</b> if a parameter that is important for validation has changed. <b>False</b> if not.</param>
        protected override void ObserverValueChanged(BaseSubscriptionService.SubscriptionData updateEvent, out bool validationParamaterChanged)
        {
            validationParamaterChanged = false;

            switch (updateEvent.ClientReference)
            {
                case ValueClientReference:
                {
                    this.enumValueChanged = true;
                    // A value that is not I32Value arrives as null; it then matches no entry and
                    // the previous selection stays.
                    this.SetPictureboxValue(updateEvent.Value as I32Value);
                }
                break;

                case (int)SubscriptionID.EnumerationList:
                {
                    // The old image and label are cleared because the new list may not contain the
                    // previously shown entry.
                    this.SetImage(null, null);
                    this.SetLabel(String.Empty, null);
                    this.enumerationEntries = ((EnumerationListValue)updateEvent.Value).Value;
                }
                break;
            }
        }

        /// <summary>
        /// Callback method for the observer to notify at the end of the update.
        /// </summary>
        protected override void ObserverUpdateFinished()
        {
            // When only the list changed in this update, the kept value is looked up again in the
            // new entries, which may use new images or texts.
            if (!this.enumValueChanged && this.selectedEntry != null)
            {
                this.SetPictureboxValue(this.selectedEntry.Value);
            }
        }

        /// <summary>
        /// Sets the <see cref="PictureBoxLabeledBase"/>s image and label according to the current enum value.
        /// </summary>
        /// <param name="selectedValue">The currently selected enum value.</param>
        private void SetPictureboxValue(I32Value selectedValue)
        {
            // select image real enum value
            foreach (EnumerationListEntry entry in this.enumerationEntries)
            {
                // Only the first matching entry is used; with no match nothing is redrawn and
                // selectedEntry keeps its old entry.
                if (entry.Value.Equals(selectedValue))
                {
                    this.selectedEntry = entry;
                    string content = null;

                    // The entry label is added to the tooltip only where it is not already
                    // readable, that is a hidden label or a centered picture.
                    if (!this.LabelOptions.Visible || this.PictureboxOptions.Alignment == System.Windows.Forms.HorizontalAlignment.Center)
                    {
                        if (this.selectedEntry.Label != null)
                        {
                            string language = resourceManager.GetString(this.selectedEntry.Label.Value);
                            if (!String.IsNullOrEmpty(language))
                            {
                                content = language;
                            }
                        }
                    }

                    if (this.selectedEntry.Help != null)
                    {
                        string language = resourceManager.GetString(this.selectedEntry.Help.Value);
                        if (!String.IsNullOrEmpty(language))
                        {
                            if (!String.IsNullOrEmpty(content))
                            {
                                // Label and help are joined as "label:" plus a line break plus
                                // help, for example "Mode:\r\nRuns slowly"; with help only, no
                                // prefix is added.
                                content += ":" + Environment.NewLine;
                            }
                            content += language;
                        }
                    }
                    
                    if(subImageIdentifier != null && subImageIdentifier.Length > 0)
                    {
                        this.SetImage((System.Drawing.Image)resourceManager.GetImage(this.selectedEntry.Image.Value, subImageIdentifier), content);
                    }
                    else
                    {
                        this.SetImage((System.Drawing.Image)resourceManager.GetImage(this.selectedEntry.Image.Value), content);
                    }
                    // Unlike the tooltip, the shown label text is set even if the lookup returns
                    // an empty string.
                    string label = this.selectedEntry.Label != null ? resourceManager.GetString(this.selectedEntry.Label.Value) : String.Empty;
                    this.SetLabel(label, content);

                    break;
                }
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
                return typeof(System.Enum).FullName;
            }
            if (objectIdentifier == MsaaPictureValueIdentifier)
            {
                // Returns null if no entry has been selected yet, since selectedEntry is then null.
                return this.selectedEntry != null ? this.selectedEntry.Value.Value.ToString() : null;
            }
            return base.GetPictureValueAccessibleObject(objectIdentifier);
        }
    }
}

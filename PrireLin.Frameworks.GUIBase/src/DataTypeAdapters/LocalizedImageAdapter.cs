/*
 * Adapts a LocalizedImage value for image-showing controls. The Value setter stores the new value
 * and resolves it to a bitmap through the inherited resource manager, for a sub-image when one is
 * named. It then reports the change through CoreValueChanged. Observer updates that carry the
 * ObservedValueReference client reference go through that same setter, so the bitmap stays in step
 * with the value. SubImageIdentifier can change at any time and re-resolves the bitmap once the
 * adapter is initialized. Validation is switched off, and content is always reported as valid and
 * data-type compliant.
 */
using System;
using System.Windows.Forms;
using BrinoLin.BasicDataTypes;
using BrinoLin.Services.Application.DataAccess;
using BrinoLin.Infrastructure.Localization;
using BrinoLin.Infrastructure.DesignByContract;
using System.ComponentModel;

namespace PrireLin.Frameworks.GUIBase.DataTypeAdapters
{
	public class LocalizedImageAdapter :
        DataTypeAdapterBase,
        IImageAdapter
	{
        /// <summary>
        /// Client reference that marks observer updates carrying this adapter's image value;
        /// ObserverValueChanged ignores every other reference.
        /// </summary>
        private const int ObservedValueReference = int.MinValue + 1;

        LocalizedImage currentValue;
        System.Drawing.Bitmap currentImageValue;
        string subImageIdentifier;

        public LocalizedImageAdapter():
            this(null as IDataPathProvider, null as IDataStateProvider)
		{
        }

        public LocalizedImageAdapter(IDataPathProvider ownerDataPathProvider, IDataStateProvider ownerDataStateProvider):
            base(ownerDataPathProvider, ownerDataStateProvider)
        {
            // Starts from DefaultValue rather than null; the Value getter still returns null until
            // the state is initialized and compliant, so this default is seen directly only
            // through GetCurrentValue.
            this.currentValue = this.DefaultValue;
            this.ValidationEnabled = false;
        }

        protected virtual LocalizedImage DefaultValue
        {
            get { return LocalizedImage.Empty; }
        }

        public new LocalizedImage Value
        {
            get
            {
                // Returns null, not the default, while the state is uninitialized or not data-type
                // compliant, which is what makes ImageAccessibleValue report None.
                return this.parameterState.WasInitialized && this.parameterState.IsDataTypeCompliant
                    ? this.currentValue
                    : null;
            }
            set
            {
                if (!this.parameterState.IsInitialized)
                {
                    throw new InvalidOperationException("Setting value of an uninitialized datatype adapter is not allowed!");
                }
                // A null assignment is stored as DefaultValue, so this setter stores null only if
                // DefaultValue itself is null.
                LocalizedImage setValue = value ?? this.DefaultValue;

                // Even an equal value is re-applied while the state is not yet compliant or not
                // yet initialized, so the first assignment in that situation still resolves the
                // bitmap and raises CoreValueChanged.
                if (!setValue.Equals(this.currentValue) || !this.parameterState.IsDataTypeCompliant ||
                    !this.parameterState.WasInitialized)
                {
                    this.currentValue = setValue;
                    // A null or empty sub-image identifier selects the overload that resolves the
                    // whole image.
                    if (!string.IsNullOrEmpty(this.subImageIdentifier))
                    {
                        this.currentImageValue = this.resourceManager.GetImage(this.currentValue, this.subImageIdentifier);
                    }
                    else
                    {
                        this.currentImageValue = this.resourceManager.GetImage(this.currentValue);
                    }
                    this.CoreValueChanged();
                    return;
                }
            }
        }

        public HorizontalAlignment DefaultImageAlignment
        {
            get { return HorizontalAlignment.Center; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public System.Drawing.Image ImageValue
        {
            // Null outside the initialized, data-type compliant state, so a bound control gets no
            // image then.
            get { return this.parameterState.IsInitialized && this.parameterState.IsDataTypeCompliant ? this.currentImageValue : null; }
        }

        public object ImageAccessibleValue
        {
            get
            {
                LocalizedImage value = this.Value;
                // Example: namespace N, id 5 and no sub-image identifier give "LocalizedImage: N;
                // 5; ", because string.Format writes a null argument as empty text.
                return value == null ? "LocalizedImage: None" : string.Format("LocalizedImage: {0}; {1}; {2}", value.ResourceNamespace, value.Id, this.subImageIdentifier);
            }
        }

        [DefaultValue(null)]
        [Category("Codia Settings")]
        public string SubImageIdentifier
        {
            get { return this.subImageIdentifier; }
            set
            {
                if (value != this.subImageIdentifier)
                {
                    this.subImageIdentifier = value;
                    // Before initialization, or with no current value, the identifier is only
                    // stored and takes effect on the next Value assignment.
                    if (this.parameterState.IsInitialized && this.currentValue != null)
                    {
                        if (!string.IsNullOrEmpty(this.subImageIdentifier))
                        {
                            this.currentImageValue = this.resourceManager.GetImage(this.currentValue, this.subImageIdentifier);
                        }
                        else
                        {
                            this.currentImageValue = this.resourceManager.GetImage(this.currentValue);
                        }
                        this.OnValueChanged();
                    }
                }
            }
        }

        protected override CoDIAValue GetCurrentValue()
        {
            // Wraps the raw current value, without the initialization and compliance gating that
            // the Value getter applies.
            return new LocalizedImageValue(this.currentValue);
        }

        protected override bool ObserverValueChanged(BaseSubscriptionService.SubscriptionData updateEvent, out bool validationParamaterChanged)
        {
            // Updates are never cancelled; this method always returns false.
            const bool cancelUpdate = false;
            validationParamaterChanged = false;

            switch (updateEvent.ClientReference)
            {
                case ObservedValueReference:

                    LocalizedImageValue newValue = updateEvent.Value as LocalizedImageValue;
                    if (newValue == null)
                    {
                        DbC.Fail(this, string.Format("Unexpected Datatype received in observer update. Expected '{0}' but got '{1}'", typeof (LocalizedImageValue), updateEvent.Value.GetType()), null);
                    }

                    // Goes through the Value setter so the bitmap lookup and change notification
                    // follow the same path as a local assignment.
                    this.Value = newValue.Value;
                    break;
            }

            return cancelUpdate;
        }

        protected override void ValidateContent(out bool isValid, out bool isDataTypeCompliant)
        {
            // Any image is accepted, so the state never becomes invalid or non-compliant through
            // validation.
            isDataTypeCompliant = true;
            isValid = true;
        }
    }
}

/*
 * Holds a byte array as a parameter value and shows it as read-only hex text; with the default
 * prefix, separator and lower case, bytes 10 and 255 become "0x0a, 0xff". The value arrives either
 * through the Value setter or from an observer update whose client reference matches
 * ValueClientReference. The observer path forwards to the same setter, so both paths share its
 * change detection and its CoreValueChanged notification. Changing SeparatorString, CharPrefix or
 * UpperCase after initialization raises OnValueChanged so the displayed text can be rebuilt.
 * Setting Value requires the inherited parameter state to be initialized.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using BrinoLin.BasicDataTypes;
using BrinoLin.Services.Application.DataAccess;
using System.Globalization;
using PrireLin.Frameworks.GUIBase.AggregationClasses;
using PrireLin.DataTypes;
using System.Text;
using CultComparer = System.Collections.Generic.Comparer<System.Globalization.CultureInfo>;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Localization;

namespace PrireLin.Frameworks.GUIBase.DataTypeAdapters
{
    public class ByteArrayAdapter : DataTypeAdapterBase, ITextAdapter
    {
        private const string SeparatorStringDefault = ", ";
        private const string CharPrefixDefault = "0x";
        private const bool UpperCaseDefault = false;

        /// <summary>
        /// Client reference that marks an observer update as carrying this adapter's value;
        /// ObserverValueChanged ignores updates with any other reference.
        /// </summary>
        private const int ValueClientReference = -2147483647;

        /// <summary>
        /// Backing array, starting as DefaultValue; the Value setter replaces a null assignment
        /// with DefaultValue, so with the base DefaultValue it is never null.
        /// </summary>
        private byte[] currentValue;

        #region Constructors
        public ByteArrayAdapter()
            : this(null, null)
        {
        }

        public ByteArrayAdapter(IDataPathProvider ownerDataPathProvider, IDataStateProvider ownerDataStateProvider)
            : base(ownerDataPathProvider, ownerDataStateProvider)
        {
            currentValue = DefaultValue;
        }
        #endregion

        #region Value Properties
        protected virtual byte[] DefaultValue
        {
            // Returns a new empty array on every call, so a null assigned to Value never equals
            // the current reference and always counts as a change.
            get { return new byte[0]; }
        }

        public byte[] Value
        {
            get
            {
                // While the state was not initialized or not data-type compliant, readers get
                // null; the stored array is kept unchanged meanwhile.
                if (this.parameterState.WasInitialized == false ||
                    this.parameterState.IsDataTypeCompliant == false)
                {
                    return null;
                }
                return this.currentValue;
            }
            set
            {
                if (this.parameterState.IsInitialized == false)
                {
                    throw new InvalidOperationException("Setting value of an uninitialized datatype adapter is not allowed!");
                }
                byte[] newValue = value == null
                   ? DefaultValue
                   : value;

                // Arrays compare by reference, so a different array with identical bytes still
                // counts as a change. The state checks force the assignment and notification when
                // the previous state was uninitialized or non-compliant, even for the same array.
                if (newValue != this.currentValue ||
                    this.parameterState.WasDataTypeCompliant == false ||
                    this.parameterState.WasInitialized == false)
                {
                    this.currentValue = newValue;
                    CoreValueChanged();
                }
            }
        }

        public HorizontalAlignment DefaultStringAlignment
        {
            get { return HorizontalAlignment.Left; }
        }

        public bool DefaultWordWrap
        {
            get { return true; }
        }

        [DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public string StringValue
        {
            get
            {
                if (this.currentValue != null && this.currentValue.Length > 0)
                {
                    StringBuilder sb = new StringBuilder();
                    // Builds one composite format per byte from the current options. With the
                    // defaults it is "0x{0:x2}, ": the doubled braces survive as a literal
                    // placeholder, and x2 pads to two hex digits, so byte 10 gives "0x0a, ".
                    string format = string.Format("{0}{{0:{1}2}}{2}", charPrefix, upperCase ? "X" : "x", separatorString);
                    foreach (byte b in this.currentValue)
                    {
                        sb.AppendFormat(format, b);
                    }
                    // Every byte appended a trailing separator, so the last one is cut off: "0x0a,
                    // 0xff, " becomes "0x0a, 0xff". The length check above keeps this from running
                    // on an empty builder.
                    sb.Length -= this.separatorString.Length;
                    return sb.ToString();
                }
                // Null and empty arrays both display as empty text.
                return string.Empty;
            }
            set
            {
                throw new NotSupportedException("Setting plain string value is not supported!");
            }
        }

        /// <summary>
        /// Sorting uses the raw array (or null) from Value, not the formatted text.
        /// </summary>
        public object StringSortValue
        {
            get
            {
                return Value;
            }
        }

        public bool StringValueWritable
        {
            get { return false; }
        }
        #endregion

        #region Control Properties (Behavior)
        [DefaultValue(true)]
        public bool ValidationEnabled
        {
            get
            {
                return base.ValidationEnabled;
            }
            set
            {
                base.ValidationEnabled = value;
            }
        }

        private string separatorString = SeparatorStringDefault;
        [DefaultValue(SeparatorStringDefault)]
        public string SeparatorString
        {
            get { return this.separatorString; }
            set
            {
                // A null separator is stored as empty, so the bytes are concatenated directly,
                // e.g. "0x0a0xff".
                if (value == null)
                {
                    value = "";
                }
                if (value != this.separatorString)
                {
                    this.separatorString = value;
                    // The option only affects formatting; a notification is sent only once the
                    // adapter is initialized, and earlier changes simply apply the next time
                    // StringValue is read.
                    if (this.parameterState.IsInitialized)
                    {
                        OnValueChanged();
                    }
                }
            }
        }

        private string charPrefix = CharPrefixDefault;
        [DefaultValue(CharPrefixDefault)]
        public string CharPrefix
        {
            get { return this.charPrefix; }
            set
            {
                // A null prefix is stored as empty, giving bare digits such as "0a, ff".
                if (value == null)
                {
                    value = "";
                }
                if (value != this.charPrefix)
                {
                    this.charPrefix = value;
                    if (this.parameterState.IsInitialized)
                    {
                        OnValueChanged();
                    }
                }
            }
        }

        private bool upperCase = UpperCaseDefault;
        [DefaultValue(UpperCaseDefault)]
        public bool UpperCase
        {
            get { return this.upperCase; }
            set
            {
                if (value != this.upperCase)
                {
                    this.upperCase = value;
                    if (this.parameterState.IsInitialized)
                    {
                        OnValueChanged();
                    }
                }
            }
        }
        #endregion

        #region DataTypeAdapterBase Implementation
        protected override CoDIAValue GetCurrentValue()
        {
            // Wraps the stored array directly rather than Value, so the bytes are passed on
            // whatever the state flags say.
            return new ByteArrayValue(this.currentValue, false);
        }

        protected override bool ObserverValueChanged(BaseSubscriptionService.SubscriptionData updateEvent, out bool validationParamaterChanged)
        {
            // valueChanged stays false on every path; for a matching update, the Value setter's
            // CoreValueChanged call announces the change.
            bool valueChanged = false;
            validationParamaterChanged = false;

            int reference = updateEvent.ClientReference;
            if (reference == ValueClientReference)
            {
                ByteArrayValue value = updateEvent.Value as ByteArrayValue;
                if (value == null)
                {
                    DbC.Fail(this, string.Format("Unexpected Datatype received in observer update. Expected '{0}' but got '{1}'", typeof(ByteArrayValue), updateEvent.Value.GetType()));
                }
                // Goes through the Value setter, which throws if the state is not initialized and
                // maps a null array to an empty one.
                Value = value.Value;
            }

            return valueChanged;
        }

        protected override void ValidateContent(out bool isValid, out bool isDataTypeCompliant)
        {
            // Any byte array is accepted, so validation never flags content.
            isDataTypeCompliant = true;
            isValid = true;
        }
        #endregion
    }
}

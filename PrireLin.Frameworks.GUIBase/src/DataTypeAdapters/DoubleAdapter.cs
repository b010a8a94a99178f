/*
 * Backs a text widget with a double that is held in two forms: the last numeric value in
 * currentValue and, while the user edits, the raw typed text in currentStringValue. Setting Value
 * stores a number and drops any typed text. Setting StringValue only stores the text, and
 * ValidateContent later parses it into currentValue and checks it against the inclusive minimum
 * and maximum. ObserverValueChanged takes updates keyed by subscription ID for the bounds, the
 * format string and the help texts, and rebuilds the out-of-range help message. ConvertToString
 * and the parser share the tokens "<<<", ">>>" and "-/-", so infinities and NaN survive a round
 * trip through text.
 */
using System;
using System.Text;

using PrireLin;
using PrireLin.Infrastructure;
using PrireLin.DataTypes;
using PrireLin.Components.GUI.NativeControls;

using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Localization;
using BrinoLin.Services.Application.DataAccess;
using BrinoLin.BasicDataTypes;

using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Drawing.Design;
using System.Globalization;

using System.Windows.Forms;
using System.Collections.Specialized;


namespace PrireLin.Frameworks.GUIBase.DataTypeAdapters
{
    public class DoubleAdapter
        : DataTypeAdapterBase, ITextAdapter
    {

        #region Constructors
        public DoubleAdapter()
            : this(null, null)
        { }

        public DoubleAdapter(IDataPathProvider ownerDataPathProvider, IDataStateProvider ownerDataStateProvider)
            : base(ownerDataPathProvider, ownerDataStateProvider)
        {
            // With the base definition of DefaultValue this starts at 0; a derived class can
            // override the property to change the starting value.
            currentValue = DefaultValue;
        }
        #endregion //Constructors



        #region Public Properties / Events

        #region OverridingPlaceholders

        /// <summary>
        /// Also stands in for null in the Value setter, so assigning null stores this number rather
        /// than clearing the value.
        /// </summary>
        protected virtual double DefaultValue
        {
            get
            {
                return 0;
            }
        }
        #endregion   OverridingPlaceholders

        #region ValueProperties

        public double? Value
        {
            get
            {
                // Returns null while typed text cannot be parsed, so callers can tell an
                // unparsable entry apart from a real stored 0.
                if (!parameterState.WasInitialized || !parameterState.IsDataTypeCompliant)
                {
                    return null;
                }

                return currentValue;
            }
            set
            {
                if (!parameterState.IsInitialized)
                {
                    throw new InvalidOperationException("Setting value of an uninitialized datatype adapter is not allowed!");
                }

                // Example: assigning null with the base DefaultValue stores 0.
                double newValue = value == null ? DefaultValue : (double)value;

                // Besides a changed number, a write also happens when typed text is pending but
                // the state is not modified, after non-compliant content, or on the first
                // initialization. Because NaN != NaN is true, assigning NaN always writes.
                if ((newValue != currentValue)
                    || (!parameterState.IsModified && currentStringValue != null) //Make sure value will be re-written when the parameter state was changed
                    || !parameterState.WasDataTypeCompliant
                    || !parameterState.WasInitialized)
                {
                    currentValue = newValue;
                    // Dropping the typed text makes the getter render currentValue through
                    // ConvertToString again.
                    currentStringValue = null;
                    CoreValueChanged();
                }
            }
        }
        #endregion ValueProperties

        #region DisplayingProperties
        public HorizontalAlignment DefaultStringAlignment
        {
            get
            {
                return HorizontalAlignment.Right;
            }
        }

        public bool DefaultWordWrap
        {
            get
            {
                return false;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public string StringValue
        {
            get
            {
                if (!parameterState.WasInitialized)
                {
                    return null;
                }

                // Pending typed text wins over the number, so the widget keeps showing exactly
                // what was entered until Value is set again.
                if (currentStringValue != null)
                {
                    return currentStringValue;
                }
                else
                {
                    return ConvertToString(currentValue);
                }
            }
            set
            {
                if (!parameterState.IsInitialized)
                {
                    throw new InvalidOperationException("Setting value of an uninitialized datatype adapter is not allowed!");
                }
                if (value == null)
                {
                    //Convert null-String to empty-string, but do that here to avoid infinite recursions in setter!!
                    value = string.Empty;
                }
                // The comparison goes through the getter, so text equal to the current rendering
                // raises no change. Example: with currentValue 0 and no format string, setting "0"
                // does nothing.
                if (value != StringValue)
                {
                    // The String is not automatically converted to another value in this case to coordinate
                    // acceptance of the string value in correcsponding widgets.
                    currentStringValue = value;
                    CoreValueChanged();
                }
            }
        }

        public bool StringValueWritable
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Sorting uses the nullable double, so rows with unparsable text sort as null and not by
        /// their text.
        /// </summary>
        public object StringSortValue
        {
            get
            {
                return Value;
            }
        }
        #endregion DisplayingProperties

        #region InvalidDataFormatHandlingProperties

        /// <summary>
        /// Re-declared so the designer attribute applies; get and set pass straight through to the
        /// base property.
        /// </summary>
        [DefaultValue(true)]
        public new bool ValidationEnabled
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
        #endregion InvalidDataFormatHandlingProperties
        #endregion Public Properties / Events

        #region Overriding Members

        protected override CoDIAValue GetCurrentValue()
        {
            // currentValue may hold a number parsed from typed text by ValidateContent, not only
            // one assigned through Value.
            return new DoubleValue(currentValue);
        }

        /// <summary>
        /// These IDs sit near int.MinValue, away from the SubscriptionID values 1 to 4, so one
        /// switch in ObserverValueChanged can tell all of them apart.
        /// </summary>
        private const int ValueSubscriptionID = int.MinValue + 1;
        private const int OutOfRangeHelpSubscriptionID = int.MinValue + 5;

        private enum SubscriptionID
        {
            Minimum = 1,
            Maximum = 2,
            FormatString = 3,
            InvalidRangeTooltip = 4,
        }

        protected override void AddObserver(Observer parameterObserver)
        {
            // Each path is FullDataPath with one element appended. Example: a full path "A.B"
            // subscribes the minimum at "A.B.Min".
            this.parameterObserver.AddSubscription((int)SubscriptionID.Minimum, this.FullDataPath.Append(new DataPath("Min")));
            this.parameterObserver.AddSubscription((int)SubscriptionID.Maximum, this.FullDataPath.Append(new DataPath("Max")));
            this.parameterObserver.AddSubscription((int)SubscriptionID.FormatString, this.FullDataPath.Append(new DataPath("FormatString")));
            this.parameterObserver.AddSubscription((int)SubscriptionID.InvalidRangeTooltip, this.FullDataPath.Append(new DataPath("InvalidRangeErrorHelp")));
        }

        /// <summary>
        /// Returns true only for an out-of-range help update. validationParamaterChanged is set for
        /// minimum and maximum updates. Any update that touches the help texts or the bounds
        /// rebuilds OutOfRangeHelp at the end.
        /// </summary>
        protected override bool ObserverValueChanged(BaseSubscriptionService.SubscriptionData updateEvent, out bool validationParamaterChanged)
        {
            bool valueWasChanged = false;
            validationParamaterChanged = false;
            bool invalidRangeHelpParameterChanged = false;
            switch (updateEvent.ClientReference)
            {
                case ValueSubscriptionID:
                    DoubleValue valueValueMsgTyp = updateEvent.Value as DoubleValue;
                    if (valueValueMsgTyp == null)
                    {
                        DbC.Fail(this, string.Format("Unexpected Datatype received in observer update. Expected '{0}' but got '{1}'", typeof(DoubleValue), updateEvent.Value.GetType()));
                    }
                    // Goes through the Value setter, so it is subject to the initialization check
                    // and to the change test there.
                    Value = valueValueMsgTyp.Value;
                    break;
                case OutOfRangeHelpSubscriptionID:
                    LocalizedStringValue outOfRangeHelpValueMsgTyp = updateEvent.Value as LocalizedStringValue;
                    if (outOfRangeHelpValueMsgTyp == null)
                    {
                        DbC.Fail(this, string.Format("Unexpected Datatype received in observer update. Expected '{0}' but got '{1}'", typeof(LocalizedStringValue), updateEvent.Value.GetType()));
                    }
                    // The received string is used as a resource key, and the text it maps to
                    // becomes the template with "#min" and "#max" placeholders.
                    outOfRangeTextTemplate = resourceManager.GetString(outOfRangeHelpValueMsgTyp.Value);
                    invalidRangeHelpParameterChanged = true;
                    valueWasChanged = true;
                    break;
                case (int)SubscriptionID.InvalidRangeTooltip:
                    LocalizedStringValue invalidRangeTooltipValueMsgTyp = updateEvent.Value as LocalizedStringValue;
                    if (invalidRangeTooltipValueMsgTyp == null)
                    {
                        DbC.Fail(this, string.Format("Unexpected Datatype received in observer update. Expected '{0}' but got '{1}'", typeof(LocalizedStringValue), updateEvent.Value.GetType()));
                    }
                    invalidRangeString = resourceManager.GetString(invalidRangeTooltipValueMsgTyp.Value);
                    invalidRangeHelpParameterChanged = true;
                    break;
                case (int)SubscriptionID.Maximum:
                    DoubleValue maximumValueMsgTyp = updateEvent.Value as DoubleValue;
                    if (maximumValueMsgTyp == null)
                    {
                        DbC.Fail(this, string.Format("Unexpected Datatype received in observer update. Expected '{0}' but got '{1}'", typeof(DoubleValue), updateEvent.Value.GetType()));
                    }
                    maximumValue = maximumValueMsgTyp.Value;
                    validationParamaterChanged = true;
                    invalidRangeHelpParameterChanged = true;
                    break;
                case (int)SubscriptionID.Minimum:
                    DoubleValue minimumValueMsgTyp = updateEvent.Value as DoubleValue;
                    if (minimumValueMsgTyp == null)
                    {
                        DbC.Fail(this, string.Format("Unexpected Datatype received in observer update. Expected '{0}' but got '{1}'", typeof(DoubleValue), updateEvent.Value.GetType()));
                    }
                    minimumValue = minimumValueMsgTyp.Value;
                    validationParamaterChanged = true;
                    invalidRangeHelpParameterChanged = true;
                    break;
                case (int)SubscriptionID.FormatString:
                    StringValue stringValueMsgTyp = updateEvent.Value as StringValue;
                    if (stringValueMsgTyp == null)
                    {
                        DbC.Fail(this, string.Format("Unexpected Datatype received in observer update. Expected '{0}' but got '{1}'", typeof(StringValue), updateEvent.Value.GetType()));
                    }
                    // Snapshots the rendering before switching formats, so OnValueChanged fires
                    // only if the visible text changes. Example: "{0:F2}" turns 1.5 into "1.50".
                    // While typed text is pending, the getter returns that text, so no event
                    // fires.
                    string invalidStringValue = StringValue;
                    formatString = stringValueMsgTyp.Value;
                    if (StringValue != invalidStringValue)
                    {
                        //Ether formatstring or Globalisation Settings have changed
                        //So fire a value changed event
                        OnValueChanged();
                    }
                    break;
            }

            if (invalidRangeHelpParameterChanged)
            {
                // Example: the template "between #min and #max" with bounds 0 and 10 gives
                // "between 0 and 10". When min is greater than max, the invalid-range text is
                // shown instead.
                invalidValueString = outOfRangeTextTemplate.Replace("#min", ConvertToString(minimumValue));
                invalidValueString = invalidValueString.Replace("#max", ConvertToString(maximumValue));
                if (minimumValue > maximumValue)
                {
                    OutOfRangeHelp = invalidRangeString;
                }
                else
                {
                    OutOfRangeHelp = invalidValueString;
                }
            }
            
            return valueWasChanged;
        }

        protected override void ValidateContent(out bool isValid, out bool isDataTypeCompliant)
        {
            double doubleValue = 0;
            isValid = false;
            // With no typed text pending, currentValue came from a double and counts as compliant
            // without parsing.
            isDataTypeCompliant = currentStringValue == null;
            if (currentStringValue != null)
            {
                // NumberStyles.Float allows a sign, a decimal point, an exponent and surrounding
                // whitespace, but no group separators, so "1,000" fails under an English culture.
                if (Double.TryParse(currentStringValue,  NumberStyles.Float, CultureInfo.CurrentCulture, out doubleValue))
                {
                    // The typed text is kept, so the widget goes on showing it even though the
                    // number is now updated.
                    currentValue = doubleValue;
                    isDataTypeCompliant = true;
                }
                else
                {
                    //Suppress exception and check for special characters
                    switch (currentStringValue)
                    {
                        // These tokens mirror ConvertToString. "nan" is matched
                        // case-insensitively, while "-/-" must match exactly.
                        case "<<<":
                            currentValue = double.NegativeInfinity;
                            isDataTypeCompliant = true;
                            break;
                        case ">>>":
                            currentValue = double.PositiveInfinity;
                            isDataTypeCompliant = true;
                            break;
                        default:
                        {
                            if (currentStringValue.ToLower() == "nan" || currentStringValue == "-/-")
                            {
                                currentValue = double.NaN;
                                isDataTypeCompliant = true;
                            }
                            break;
                        }
                    }
                }
            }
            // The range is inclusive. Comparisons with NaN are false, so NaN is compliant but
            // never valid. The bounds stay 0 until updates arrive, so until then only 0 passes.
            if (isDataTypeCompliant && currentValue >= minimumValue && currentValue <= maximumValue)
            {
                isValid = true;
            }
        }
        #endregion Overriding Members

        #region Private Members

        /// <summary>
        /// Special values are checked first, so the format string is never applied to infinities or
        /// NaN.
        /// </summary>
        private string ConvertToString(double value)
        {
            if (double.IsNegativeInfinity(value))
            {
                return "<<<";
            }
            if (double.IsPositiveInfinity(value))
            {
                return ">>>";
            }
            if (double.IsNaN(value))
            {
                return "-/-";
            }
            if (!string.IsNullOrEmpty(formatString))
            {
                // formatString is a composite format such as "{0:F2}", which renders 3.14159 as
                // "3.14" with the current culture's decimal separator.
                return string.Format(formatString, value);
            }

            return value.ToString();
        }
        #endregion Private Members

        #region Members

        double currentValue;
        /// <summary>
        /// null means no text is pending; otherwise it holds the text as typed, whether or not it
        /// parsed.
        /// </summary>
        string currentStringValue;
        private string formatString = string.Empty;
        /// <summary>
        /// Both are 0 until the Min and Max subscriptions deliver values.
        /// </summary>
        double minimumValue, maximumValue;
        private string outOfRangeTextTemplate = string.Empty;
        private string invalidRangeString = "";
        private string invalidValueString = "";

        #endregion Members

        #region IDataPathAccessor Members

        public override void GetAccessibleObjects(StringCollection objectIdentifiers)
        {
            base.GetAccessibleObjects(objectIdentifiers);

            // These names are the keys that GetAccessibleObject answers; any other key goes to the
            // base class.
            objectIdentifiers.Add("ValidRangeMinimum");
            objectIdentifiers.Add("ValidRangeMaximum");
            objectIdentifiers.Add("FormatString");
        }

        public override object GetAccessibleObject(string objectIdentifier)
        {
            switch (objectIdentifier)
            {
                case "ValidRangeMinimum":
                    // The bounds are returned as rendered strings through ConvertToString, not as
                    // doubles, so infinite bounds come back as "<<<" or ">>>".
                    return ConvertToString(minimumValue);
                case "ValidRangeMaximum":
                    return ConvertToString(maximumValue);
                case "FormatString":
                    return formatString;
                default:
                    return base.GetAccessibleObject(objectIdentifier);
            }
        }
        #endregion
    }
}

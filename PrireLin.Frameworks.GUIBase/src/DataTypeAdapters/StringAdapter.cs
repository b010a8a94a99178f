/*
 * Keeps a single string that is both the stored value and the text shown in a widget, and checks
 * it against optional length limits and a regular expression. Model updates arrive through
 * ObserverValueChanged. A value update goes through the Value setter. The other updates replace
 * the regex, the limits or the help template, rebuild the matching message, and report rule
 * changes through validationParamaterChanged. ValidateContent checks the length first and then the
 * pattern, and puts the message for the failing check into OutOfRangeHelp. Both setters throw
 * until the adapter is initialized, and OnInitialize must run before length updates for their
 * message to get text.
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


using System.Windows.Forms;
using System.Text.RegularExpressions;

namespace PrireLin.Frameworks.GUIBase.DataTypeAdapters
{
    /// <summary>
    /// Adapter for plain text, checked against optional length limits and a regex that must match
    /// the whole value.
    /// </summary>
    public class StringAdapter
        : DataTypeAdapterBase, ITextAdapter
    {
        #region Constructors
        /// <summary>
        /// Passes null for both providers to the two-argument constructor.
        /// </summary>
        public StringAdapter()
            : this(null, null)
        {}

        public StringAdapter(IDataPathProvider ownerDataPathProvider, IDataStateProvider ownerDataStateProvider)
            : base(ownerDataPathProvider, ownerDataStateProvider)
        {
            // DefaultValue is virtual, so an override runs here before a subclass constructor body
            // and must not rely on fields set there.
            currentValue = DefaultValue;
        }
        #endregion

        #region Members
        /// <summary>
        /// Starts as DefaultValue, and the setters replace null with DefaultValue or an empty
        /// string, so it holds no null as long as DefaultValue returns none; the length checks in
        /// ValidateContent read it directly.
        /// </summary>
        private string currentValue;
        #endregion

        #region Overriding Place Holders

        /// <summary>
        /// Serves as the start value and as the stored value whenever Value is set to null.
        /// </summary>
        protected virtual string DefaultValue
        {
            get
            {
                return "";
            }
        }
        #endregion  Overriding Place Holders

        #region Public Properties / Events

        #region ValueProperties
        /// <summary>
        /// Returns null when the state is uninitialized or not data type compliant; otherwise it
        /// returns the stored text, even when that text failed the length or pattern check.
        /// </summary>
        public string Value
        {
            get
            {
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

                // Null is stored as DefaultValue, so currentValue stays non-null for the length
                // checks in ValidateContent.
                string newValue = value == null ? DefaultValue : value;

                // C# compares the strings by content, so setting "abc" over "abc" raises nothing
                // when the earlier state was initialized and compliant; otherwise the value is
                // written again so that the state is refreshed.
                if ((newValue != currentValue)
                    || !parameterState.WasDataTypeCompliant
                    || !parameterState.WasInitialized)
                {
                    currentValue = newValue;
                    CoreValueChanged();
                }
            }
        }
        #endregion ValueProperties
        /// <summary>
        /// Plain text is shown left aligned, and DefaultWordWrap allows long text to wrap.
        /// </summary>
        public HorizontalAlignment DefaultStringAlignment
        {
            get
            {
                return HorizontalAlignment.Left;
            }
        }

        public bool DefaultWordWrap
        {
            get
            {
                return true;
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string StringValue
        {
            // Text and value are the same string here, so no raw text is held apart from the
            // value.
            get
            {
                // Reads through Value, so the shown text is null before initialization or when the
                // state is not compliant.
                return Value;
            }
            set
            {
                if (!parameterState.IsInitialized)
                {
                    throw new InvalidOperationException("Setting value of an uninitialized datatype adapter is not allowed!");
                }
                // This path turns null into an empty string, not into DefaultValue as the Value
                // setter does.
                if (value == null)
                {
                    //Convert null-String to empty-string, but do that here to avoid infinite recursions in setter!!
                    value = string.Empty;
                }
                // Empty input compares against Value; before initialization Value is null, but the
                // initialization check above already threw.
                if (value != StringValue)
                {
                    // This writes currentValue directly and skips the Value setter, so the state
                    // checks in that setter do not apply here; an unchanged text raises no change
                    // event.
                    currentValue = value; //is always string, so no problem converting it!
                    CoreValueChanged();
                }
            }
        }

        /// <summary>
        /// Sorting uses the same string that is shown; an uninitialized or non-compliant adapter
        /// sorts as null.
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
            get
            {
                return true;
            }
        }
        #region InvalidDataFormatHandlingProperties

        /// <summary>
        /// Hides the base property only to attach DefaultValue(true) for the designer; reads and
        /// writes are forwarded to the base.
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
        #endregion Public Properties / Event

        #region Overriding Members

        /// <summary>
        /// The base initialization runs first, and then the length message template is loaded from
        /// the resources.
        /// </summary>
        protected override void OnInitialize()
        {
            base.OnInitialize();
            // The template is loaded when the adapter is initialized; length messages built before
            // that contain no text.
            invalidLengthErrorMsgTemplate = resourceManager.GetString("GUIBase.Strings", "WrongStringLengthErrorMessage", "85698b1d-ccbd-410c-9a16-d66912715f78", "Invalid text length! The text length has to be between #minLength and #maxLength.", "Tooltip message when an entered string has an invalid length.");
        }

        /// <summary>
        /// Wraps the stored text, valid or not, as the value handed to the data model.
        /// </summary>
        protected override CoDIAValue GetCurrentValue()
        {
            return new StringValue(currentValue);
        }

        /// <summary>
        /// The default pattern accepts any text, newlines included, because of Singleline.
        /// </summary>
        private Regex validationRegex = new Regex(".*", RegexOptions.Singleline);
        /// <summary>
        /// -1 means no limit on that side.
        /// </summary>
        private int minimumLength = -1, maximumLength = -1;
        /// <summary>
        /// Holds the localized template for content errors, in which #chars stands for the regex
        /// pattern; it stays empty until the help-template update arrives.
        /// </summary>
        private string outOfRangeTextTemplate = string.Empty;
        private string invalidLengthErrorMsgTemplate = string.Empty;
        private string invalidLengthErrorMsg = string.Empty;
        private string invalidContentErrorMsg = string.Empty;
        /// <summary>
        /// These client references sit at the low end of the int range, apart from the enum values
        /// 1 to 3, so the switch in ObserverValueChanged cannot mix them up.
        /// </summary>
        private const int ValueSubscriptionID = int.MinValue + 1;
        private const int OutOfRangeHelpSubscriptionID = int.MinValue + 5;
        private enum SubscriptionID
        {
            ValidationRegex = 1,
            MinLength = 2,
            MaxLength = 3,
        }
        /// <summary>
        /// Watches three child entries under this adapter's path, for example path A.B gives
        /// A.B.MinLength, and registers them on the observer passed in.
        /// </summary>
        protected override void AddObserver(Observer parameterObserver)
        {
            parameterObserver.AddSubscription((int)SubscriptionID.ValidationRegex, FullDataPath.Append(new DataPath("ValidationRegex")));
            parameterObserver.AddSubscription((int)SubscriptionID.MinLength, FullDataPath.Append(new DataPath("MinLength")));
            parameterObserver.AddSubscription((int)SubscriptionID.MaxLength, FullDataPath.Append(new DataPath("MaxLength")));
        }

        /// <summary>
        /// Returns true only for a help-template update; regex and length updates report through
        /// validationParamaterChanged, and value updates report neither.
        /// </summary>
        protected override bool ObserverValueChanged(BaseSubscriptionService.SubscriptionData updateEvent, out bool validationParamaterChanged)
        {
            bool valueWasChanged = false;
            validationParamaterChanged = false;
            switch (updateEvent.ClientReference)
            {
                case ValueSubscriptionID:
                    StringValue valueValueMsgTyp = updateEvent.Value as StringValue;
                    if (valueValueMsgTyp == null)
                    {
                        DbC.Fail(this, string.Format("Unexpected Datatype received in observer update. Expected '{0}' but got '{1}'", typeof(StringValue), updateEvent.Value.GetType()));
                    }
                    // Goes through the Value setter, so model updates get the same initialization
                    // check and null handling as other writes.
                    Value = valueValueMsgTyp.Value;
                    break;
                case OutOfRangeHelpSubscriptionID:
                    LocalizedStringValue invalidRangeErrorMsgValueMsgTyp = updateEvent.Value as LocalizedStringValue;
                    if (invalidRangeErrorMsgValueMsgTyp == null)
                    {
                        DbC.Fail(this, string.Format("Unexpected Datatype received in observer update. Expected '{0}' but got '{1}'", typeof(LocalizedStringValue), updateEvent.Value.GetType()));
                    }
                    // The received value is used as a resource key, and the text found under it
                    // becomes the content template.
                    outOfRangeTextTemplate = resourceManager.GetString(invalidRangeErrorMsgValueMsgTyp.Value);
                    // #chars is replaced with the regex pattern text itself.
                    invalidContentErrorMsg = outOfRangeTextTemplate.Replace("#chars", validationRegex.ToString());
                    valueWasChanged = true;
                    break;
                case (int)SubscriptionID.ValidationRegex:
                    RegexValue validationRegexValueMsgTyp = updateEvent.Value as RegexValue;
                    if (validationRegexValueMsgTyp == null)
                    {
                        DbC.Fail(this, string.Format("Unexpected Datatype received in observer update. Expected '{0}' but got '{1}'", typeof(RegexValue), updateEvent.Value.GetType()));
                    }
                    // The content message is rebuilt with the new pattern text; if the template
                    // has not arrived yet, the message stays empty.
                    validationRegex = validationRegexValueMsgTyp.Value;
                    invalidContentErrorMsg = outOfRangeTextTemplate.Replace("#chars", validationRegex.ToString());
                    validationParamaterChanged = true;
                    break;
                case (int)SubscriptionID.MinLength:
                    I32Value minLengthValueMsgTyp = updateEvent.Value as I32Value;
                    if (minLengthValueMsgTyp == null)
                    {
                        DbC.Fail(this, string.Format("Unexpected Datatype received in observer update. Expected '{0}' but got '{1}'", typeof(I32Value), updateEvent.Value.GetType()));
                    }
                    // Setting the limit to -1 turns the lower length check off again.
                    minimumLength = minLengthValueMsgTyp.Value;
                    validationParamaterChanged = true;
                    // Both placeholders are filled on every update, so a limit that is not yet set
                    // shows as -1.
                    invalidLengthErrorMsg = invalidLengthErrorMsgTemplate.Replace("#minLength", minimumLength.ToString());
                    invalidLengthErrorMsg = invalidLengthErrorMsg.Replace("#maxLength", maximumLength.ToString());
                    break;
                case (int)SubscriptionID.MaxLength:
                    I32Value maxLengthValueMsgTyp = updateEvent.Value as I32Value;
                    if (maxLengthValueMsgTyp == null)
                    {
                        DbC.Fail(this, string.Format("Unexpected Datatype received in observer update. Expected '{0}' but got '{1}'", typeof(I32Value), updateEvent.Value.GetType()));
                    }
                    maximumLength = maxLengthValueMsgTyp.Value;
                    validationParamaterChanged = true;
                    // Both limits are filled in again here, for example "between #minLength and
                    // #maxLength" with min 2 and max 10 gives "between 2 and 10".
                    invalidLengthErrorMsg = invalidLengthErrorMsgTemplate.Replace("#minLength", minimumLength.ToString());
                    invalidLengthErrorMsg = invalidLengthErrorMsg.Replace("#maxLength", maximumLength.ToString());
                    break;
            }
            return valueWasChanged;
        }

        protected override void ValidateContent(out bool isValid, out bool isDataTypeCompliant)
        {
            // Any string counts as the right data type, so only isValid can fail here.
            isDataTypeCompliant = true;
            isValid = false;
            // Length is checked before the pattern, so only one message is shown at a time.
            if ((minimumLength > -1 && currentValue.Length < minimumLength) || (maximumLength > -1 && currentValue.Length > maximumLength))
            {
                // For example, with minimumLength 3 the text "ab" of length 2 fails here, and the
                // pattern is not tried.
                OutOfRangeHelp = invalidLengthErrorMsg;
            }
            else
            {
                // Match searches from the start of the text and returns the first match it finds,
                // which the length comparison below then judges.
                Match match = validationRegex.Match(currentValue);
                // A match must cover the whole value, so a partial match such as "ab" inside "abc"
                // fails even without anchors; the match is tried only at the first place the regex
                // finds one.
                if (!match.Success || match.Length != currentValue.Length)
                {
                    OutOfRangeHelp = invalidContentErrorMsg;
                }
                else
                {
                    // Only this branch sets isValid, and it leaves OutOfRangeHelp as it was.
                    isValid = true;
                }
            }
        }
        #endregion Overriding Members
    }
}

/*
 * A numeric text box that edits one parameter value, stored as either a double or a float. The
 * kind is fixed by whichever of the Min or Max observer updates arrives first before
 * initialization, and later updates must use the same kind. Observer updates deliver the limits,
 * the format string and the tooltip texts, and may also push a value that redraws the text.
 * ValidateContent parses the text, accepting three text tokens for the infinities and NaN, and
 * checks it against the limits. ConvertToString writes those same tokens back, so text and value
 * round-trip. A nested provider exposes the limits and the format to accessibility clients in the
 * same formatted form.
 */
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Data;
using System.Drawing;
using System.Drawing.Design;
using System.Globalization;
using System.Text;
using System.Windows.Forms;
using BrinoLin.BasicDataTypes;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Localization;
using BrinoLin.Services.Application.DataAccess;
using PrireLin.Components.GUI.NativeControls;
using PrireLin.Components.GUI.NativeControls.MsaaFramework;
using PrireLin.Frameworks.GUIBase.AggregationClasses;
using PrireLin.Frameworks.GUIBase.BaseControls;

namespace PrireLin.Frameworks.GUIBase.StandardControls
{
    [ToolboxItem(true),
    ToolboxBitmap(typeof(TextBox))]
    public partial class FloatTextbox : ParameterControlBase
    {
        /// <summary>
        /// Range and value fields exist twice; isFloat, fixed by the first Min or Max update,
        /// decides which set is used.
        /// </summary>
        private TextboxOptions textboxOptions;

        /// <summary>
        /// Empty means the value's plain ToString is used. Otherwise this is a composite format
        /// handed to String.Format, such as "{0:F2}".
        /// </summary>
        private string formatString = String.Empty;

        /// <summary>
        /// Only one of each double/float pair is live, chosen by isFloat. ValidateContent writes it
        /// when the text parses, and an observer value update writes it as well.
        /// </summary>
        private double currentValue;
        private float currentValueF;

        /// <summary>
        /// Both limits start at 0, so until Min and Max updates arrive only zero passes validation.
        /// </summary>
        private double minimumValue, maximumValue;
        private float minimumValueF, maximumValueF;


        /// <summary>
        /// Stays empty until its observer update arrives, so the out-of-range tooltip is empty
        /// until then.
        /// </summary>
        private string outOfRangeTextTemplate = string.Empty;
        /// <summary>
        /// Shown instead of invalidValueString whenever the minimum exceeds the maximum.
        /// </summary>
        private string invalidRangeString = "";
        private string invalidValueString = "";

        /// <summary>
        /// Defaults to false, so the double fields are in use until a Min or Max update decides
        /// otherwise.
        /// </summary>
        private bool isFloat;

        /// <summary>
        /// True only during the first observer update before initialization; the first Min or Max
        /// value then decides isFloat.
        /// </summary>
        private bool firstUpdate;

        /// <summary>
        /// Client references passed in AddObserver and matched again in ObserverValueChanged.
        /// Numbering starts at 1.
        /// </summary>
        private enum SubscriptionID : int { Minimum = 1, Maximum, FormatString, InvalidRangeTooltip };

        public FloatTextbox()
        {
            // Runs first because the handlers below are attached to textboxValue, which it sets
            // up.
            InitializeComponent();

            textboxOptions = new TextboxOptions(textboxValue);

            // Each text change goes to the base class as a possible edit. LostFocus is routed
            // through TextboxValue_LostFocus so the text can be reformatted before the base leave
            // handling runs.
            this.textboxValue.TextChanged += OnControlValueChanged;
            this.textboxValue.KeyDown += OnControlKeyDown;
            this.textboxValue.GotFocus += OnControlEnter;
            this.textboxValue.LostFocus += TextboxValue_LostFocus;

            // Registers the inner text box with the tooltip client, which shows the TooltipError
            // text set in ObserverValueChanged.
            tooltipControlClient.AddTooltipControl(this.textboxValue);

            // The accessibility provider is attached only once the text box raises this event, not
            // in the constructor.
            this.textboxValue.AccessibilityStoreCreated += TextboxValue_AccessibilityStoreCreated;
        }

        /// <summary>
        /// Read-only, and serialized as content so the designer writes out the option object's own
        /// properties.
        /// </summary>
        [Category("Codia Appearance")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public TextboxOptions TextboxOptions
        {
            get { return textboxOptions; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string StringValue
        {
            get
            {
                // Picks the float or double field by isFloat and formats it the same way the text
                // box does.
                return isFloat ? ConvertToString(currentValueF, formatString) : ConvertToString(currentValue, formatString);
            }
        }

        /// <summary>
        /// Redeclared only to add designer attributes. The value itself is still stored in the base
        /// class.
        /// </summary>
        [Category("Codia Settings"),
        DefaultValue(true)]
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

        /// <summary>
        /// A parsable edited value is rewritten in the configured format on leave. TextChanged is
        /// detached meanwhile so the reformat does not count as a user edit.
        /// </summary>
        private void TextboxValue_LostFocus(object sender, EventArgs e)
        {
            // The reformat needs the text to parse, not to be in range, so an out-of-range number
            // is reformatted too. For example, with "{0:F2}" an edit of "3.14159" becomes "3.14".
            // ConvertToString reads the value ValidateContent stored when it parsed that text.
            if (this.parameterState.IsCurrentlyModified && this.parameterState.IsDataTypeCompliant && informationManager.InputMode == InputMode.InformationAndInput)
            {
                this.textboxValue.TextChanged -= OnControlValueChanged;
                this.textboxValue.Text = ConvertToString();
                this.textboxValue.TextChanged += OnControlValueChanged;
            }

            // Runs after the reformat, so base leave handling sees the final text.
            OnControlLeave(sender, e);
        }


        public override object Value
        {
            get
            {
                return base.Value;
            }
            set
            {
                // Before initialization only the base value is stored; the text box is filled
                // later by observer updates.
                if (this.parameterState.IsInitialized)
                {
                    // The text comes from the object's own ToString, so formatString is not
                    // applied here. TextChanged stays attached, so the base class sees this as a
                    // change.
                    this.textboxValue.Text = value.ToString();
                }

                // The base value is stored in both states, after the text has been set.
                base.Value = value;
            }
        }

        protected override Control GetEditControl()
        {
            return textboxValue;
        }

        protected override ParameterControlType GetEditControlType()
        {
            return ParameterControlType.UserChangeable;
        }

        protected override CoDIAValue GetCurrentValue()
        {
            // The current value is wrapped in the data type that matches isFloat.
            return isFloat ? (CoDIAValue)new FloatValue(currentValueF) : new DoubleValue(currentValue);
        }

        protected override void ResetControl()
        {
            // Only the text is cleared. The stored value and the limits are kept.
            this.textboxValue.Text = string.Empty;
        }

        protected override void ControlStateChanged(bool enabled, bool readOnly)
        {
            // Maps the base control state straight onto the inner text box.
            this.textboxValue.Enabled = enabled;
            this.textboxValue.ReadOnly = readOnly;
        }

        protected override void AddObserver(Observer parameterObserver)
        {
            // Each subscription path is the control's own data path plus a child name, here "Min".
            // The matching SubscriptionID value comes back as ClientReference in
            // ObserverValueChanged.
            this.parameterObserver.AddSubscription((int)SubscriptionID.Minimum, this.FullDataPath.Append(new DataPath("Min")));
            this.parameterObserver.AddSubscription((int)SubscriptionID.Maximum, this.FullDataPath.Append(new DataPath("Max")));
            this.parameterObserver.AddSubscription((int)SubscriptionID.FormatString, this.FullDataPath.Append(new DataPath("FormatString")));
            this.parameterObserver.AddSubscription((int)SubscriptionID.InvalidRangeTooltip, this.FullDataPath.Append(new DataPath("InvalidRangeErrorHelp")));
        }

        protected override void ObserverUpdateStarted(int updateEventCount)
        {
            // firstUpdate is set anew at the start of each batch but stays true only until a Min
            // or Max update consumes it.
            base.ObserverUpdateStarted(updateEventCount);
            // The type of the bound values is learned only once, from the first update batch
            // before initialization.
            firstUpdate = !this.parameterState.IsInitialized;
        }

        protected override void ObserverValueChanged(BaseSubscriptionService.SubscriptionData updateEvent, out bool validationParamaterChanged)
        {
            // Set only by the Min, Max, out-of-range template and invalid-range tooltip cases. It
            // triggers the tooltip rebuild after the switch.
            bool revalidate = false;

            // Reported as true only for Min and Max, the values that decide validity.
            validationParamaterChanged = false;

            switch (updateEvent.ClientReference)
            {
                // This reference is not one of the SubscriptionID values; the incoming value is
                // taken as the current value and the text is redrawn.
                case int.MinValue + 1:
                    // Which cast below runs depends only on isFloat. If the value's actual type
                    // does not match, the cast throws InvalidCastException.
                    DbC.Assert(this, isFloat && updateEvent.Value is FloatValue || updateEvent.Value is DoubleValue, "Unexpected Datatype received in observer update.");
                    if (isFloat)
                    {
                        currentValueF = ((FloatValue)updateEvent.Value).Value;
                    }
                    else
                    {
                        currentValue = ((DoubleValue)updateEvent.Value).Value;
                    }

                    // TextChanged stays attached here, unlike in TextboxValue_LostFocus, so the
                    // base class sees the redraw as a text change.
                    this.textboxValue.Text = ConvertToString();
                    break;

                case (int)SubscriptionID.Minimum:
                    // Min and Max both carry this check because either may arrive first in the
                    // batch.
                    if (firstUpdate)
                    {
                        // Only DoubleValue or FloatValue can set the kind. Any other type fails
                        // the contract, and isFloat keeps its previous value.
                        if (updateEvent.Value is DoubleValue)
                        {
                            isFloat = false;
                        }
                        else if (updateEvent.Value is FloatValue)
                        {
                            isFloat = true;
                        }
                        else
                        {
                            DbC.Fail(this, "Unexpected Datatype received in observer update.");
                        }
                        // Cleared so the other limit in the same batch takes the assert path and
                        // must match the kind chosen here.
                        firstUpdate = false;
                    }
                    else
                    {
                        DbC.Assert(this, isFloat && updateEvent.Value is FloatValue || updateEvent.Value is DoubleValue, "Unexpected Datatype received in observer update.");
                    }
                    // Only the limit field matching isFloat is written. The other one keeps its
                    // old value.
                    if (isFloat)
                    {
                        minimumValueF = ((FloatValue)updateEvent.Value).Value;
                    }
                    else
                    {
                        minimumValue = ((DoubleValue)updateEvent.Value).Value;
                    }
                    revalidate = true;
                    validationParamaterChanged = true;
                    break;

                case (int)SubscriptionID.Maximum:
                    // Mirrors the Minimum case. Whichever limit arrives first fixes isFloat.
                    if (firstUpdate)
                    {
                        if (updateEvent.Value is DoubleValue)
                        {
                            isFloat = false;
                        }
                        else if (updateEvent.Value is FloatValue)
                        {
                            isFloat = true;
                        }
                        else
                        {
                            DbC.Fail(this, "Unexpected Datatype received in observer update.");
                        }
                        firstUpdate = false;
                    }
                    else
                    {
                        DbC.Assert(this, isFloat && updateEvent.Value is FloatValue || updateEvent.Value is DoubleValue, "Unexpected Datatype received in observer update.");
                    }
                    // Only the maximum field matching isFloat is written.
                    if (isFloat)
                    {
                        maximumValueF = ((FloatValue)updateEvent.Value).Value;
                    }
                    else
                    {
                        maximumValue = ((DoubleValue)updateEvent.Value).Value;
                    }
                    revalidate = true;
                    validationParamaterChanged = true;
                    break;

                // The template holds #min and #max, which are replaced with formatted limits
                // below.
                case int.MinValue + 5:
                    // The incoming value is a resource key. The tooltip text is looked up through
                    // resourceManager.
                    outOfRangeTextTemplate = resourceManager.GetString(((LocalizedStringValue)updateEvent.Value).Value);
                    revalidate = true;
                    break;

                case (int)SubscriptionID.InvalidRangeTooltip:
                    DbC.Assert(this, updateEvent.Value is LocalizedStringValue, "Unexpected Datatype received in observer update.");
                    // Also a resource key. The text looked up here is shown only when the limits
                    // are inverted.
                    invalidRangeString = resourceManager.GetString((updateEvent.Value as LocalizedStringValue).Value);
                    revalidate = true;
                    break;

                case (int)SubscriptionID.FormatString:
                    DbC.Assert(this, updateEvent.Value is StringValue, "Unexpected Datatype received in observer update.");
                    // The new format also changes later tooltip limits and accessibility strings.
                    // The tooltip is not rebuilt here, so it waits for the next revalidating
                    // update.
                    formatString = ((StringValue)updateEvent.Value).Value;

                    // Redisplays the current value at once so that a new format needs no edit to
                    // show.
                    this.textboxValue.Text = ConvertToString();
                    break;
            }

            // Rebuilt from the current limits on each relevant update. For example, the template
            // "between #min and #max" with min 0, max 10 and format "{0:F1}" gives "between 0.0
            // and 10.0".
            if (revalidate)
            {
                if (isFloat)
                {
                    // Limits are formatted with the same routine as the value, so an infinite
                    // limit appears as "<<<" or ">>>".
                    invalidValueString = outOfRangeTextTemplate.Replace("#min", ConvertToString(minimumValueF, formatString));
                    invalidValueString = invalidValueString.Replace("#max", ConvertToString(maximumValueF, formatString));
                }
                else
                {
                    invalidValueString = outOfRangeTextTemplate.Replace("#min", ConvertToString(minimumValue, formatString));
                    invalidValueString = invalidValueString.Replace("#max", ConvertToString(maximumValue, formatString));
                }

                // With min greater than max no input can pass, so the tooltip reports the bad
                // range and not the limits.
                if ((isFloat && minimumValueF > maximumValueF) || (!isFloat && minimumValue > maximumValue))
                {
                    // With min 5 and max 1, for example, this text replaces the filled-in range
                    // text.
                    this.TooltipError.Text = invalidRangeString;
                }
                else
                {
                    this.TooltipError.Text = invalidValueString;
                }
            }
        }

        protected override void ValidateContent(out bool isValid, out bool isDataTypeCompliant)
        {
            // Both results start false, so text that matches no branch is neither compliant nor
            // valid.
            isValid = false;
            isDataTypeCompliant = false;

            if (isFloat)
            {
                float newValue = 0;

                // Parsing uses the current culture, the same culture ConvertToString writes with,
                // so displayed text parses back.
                if (float.TryParse(this.textboxValue.Text, NumberStyles.Float, CultureInfo.CurrentCulture, out newValue))
                {
                    currentValueF = newValue;
                    isDataTypeCompliant = true;
                }
                else if (this.textboxValue.Text == "<<<")
                {
                    // "<<<" and ">>>" are the tokens ConvertToString writes for the infinities, so
                    // displayed infinities parse back.
                    currentValueF = float.NegativeInfinity;
                    isDataTypeCompliant = true;
                }
                else if (this.textboxValue.Text == ">>>")
                {
                    currentValueF = float.PositiveInfinity;
                    isDataTypeCompliant = true;
                }
                else if (this.textboxValue.Text.ToLower() == "nan" || this.textboxValue.Text == "-/-")
                {
                    // "nan" matches in any letter case, and "-/-" is the token ConvertToString
                    // writes for NaN.
                    currentValueF = float.NaN;
                    isDataTypeCompliant = true;
                }

                // NaN fails both comparisons, so it is well-formed but never valid. An infinity is
                // valid only when the limit is itself an infinity.
                if (isDataTypeCompliant && currentValueF >= minimumValueF && currentValueF <= maximumValueF)
                {
                    isValid = true;
                }
            }
            else
            {
                double newValue = 0;

                // The double branch mirrors the float branch, writing the double fields instead.
                if (double.TryParse(this.textboxValue.Text, NumberStyles.Float, CultureInfo.CurrentCulture, out newValue))
                {
                    currentValue = newValue;
                    isDataTypeCompliant = true;
                }
                else if (this.textboxValue.Text == "<<<")
                {
                    currentValue = double.NegativeInfinity;
                    isDataTypeCompliant = true;
                }
                else if (this.textboxValue.Text == ">>>")
                {
                    currentValue = double.PositiveInfinity;
                    isDataTypeCompliant = true;
                }
                else if (this.textboxValue.Text.ToLower() == "nan" || this.textboxValue.Text == "-/-")
                {
                    currentValue = double.NaN;
                    isDataTypeCompliant = true;
                }

                // For example, with min 0 and max 10, "12" is compliant and stored in currentValue
                // but not valid.
                if (isDataTypeCompliant && currentValue >= minimumValue && currentValue <= maximumValue)
                {
                    isValid = true;
                }
            }
        }

        private string ConvertToString()
        {
            // Formats whichever current value field isFloat selects.
            return isFloat ? ConvertToString(currentValueF, formatString) : ConvertToString(currentValue, formatString);
        }

        /// <summary>
        /// Example with formatString "{0:F2}": 3.14159 gives "3.14", -Infinity gives
        /// "&lt;&lt;&lt;", NaN gives "-/-". The format must use the {0} placeholder form that
        /// String.Format expects.
        /// </summary>
        internal static string ConvertToString(double value, string formatString)
        {
            // The three special values are checked before any formatting, so the format string
            // never applies to them.
            if (double.IsNegativeInfinity(value))
            {
                return "<<<";
            }
            else if (double.IsPositiveInfinity(value))
            {
                return ">>>";
            }
            else if (double.IsNaN(value))
            {
                return "-/-";
            }
            else
            {
                // A null or empty format both fall back to plain ToString, which uses the current
                // culture.
                if (!String.IsNullOrEmpty(formatString))
                {
                    return String.Format(formatString, value);
                }

                // Culture-dependent output matches the CurrentCulture parse in ValidateContent.
                return value.ToString();
            }
        }

        /// <summary>
        /// Float twin of the double overload. It returns the same tokens, and String.Format
        /// receives the value boxed as a float.
        /// </summary>
        internal static string ConvertToString(float value, string formatString)
        {
            if (float.IsNegativeInfinity(value))
            {
                return "<<<";
            }
            else if (float.IsPositiveInfinity(value))
            {
                return ">>>";
            }
            else if (float.IsNaN(value))
            {
                return "-/-";
            }
            else
            {

                if (!String.IsNullOrEmpty(formatString))
                {
                    return String.Format(formatString, value);
                }
                return value.ToString();
            }        
        }

        private void TextboxValue_AccessibilityStoreCreated(object sender, EventArgs e)
        {
            // Detaches first so the provider is added to the accessibility store only once.
            this.textboxValue.AccessibilityStoreCreated -= TextboxValue_AccessibilityStoreCreated;

            // The provider keeps a reference to this control and reads its live fields at query
            // time.
            this.textboxValue.AccessibilityStore.AddCustomAccessibleObjectProvider(new TextboxValueAccessibleObjectProvider(this));
        }

        /// <summary>
        /// Exposes the valid range and the format to accessibility clients. Values are formatted
        /// the same way as on screen, and unknown identifiers return null.
        /// </summary>
        private class TextboxValueAccessibleObjectProvider : ICustomAccessibleObjectProvider
        {
            /// <summary>
            /// Read on every query, so answers follow later Min, Max and format updates.
            /// </summary>
            private FloatTextbox owner;

            public TextboxValueAccessibleObjectProvider(FloatTextbox owner)
            {
                this.owner = owner;
            }

            public void GetAccessibleObjects(StringCollection objectIdentifiers)
            {
                // These three identifiers are exactly the ones GetAccessibleObject answers.
                objectIdentifiers.Add("ValidRangeMinimum");
                objectIdentifiers.Add("ValidRangeMaximum");
                objectIdentifiers.Add("FormatString");
            }

            public object GetAccessibleObject(string objectIdentifier)
            {
                // Uses isFloat to pick the float or double limit, as the on-screen tooltip does.
                if (objectIdentifier == "ValidRangeMinimum")
                {
                    if (owner.isFloat)
                    {
                        return FloatTextbox.ConvertToString(owner.minimumValueF, owner.formatString);
                    }
                    return FloatTextbox.ConvertToString(owner.minimumValue, owner.formatString);
                }
                else if (objectIdentifier == "ValidRangeMaximum")
                {
                    if (owner.isFloat)
                    {
                        return FloatTextbox.ConvertToString(owner.maximumValueF, owner.formatString);
                    }
                    return FloatTextbox.ConvertToString(owner.maximumValue, owner.formatString);
                }
                else if (objectIdentifier == "FormatString")
                {
                    // Returned unformatted. It may be empty when no format update has arrived.
                    return owner.formatString;
                }
                return null;
            }
        }
    }
}

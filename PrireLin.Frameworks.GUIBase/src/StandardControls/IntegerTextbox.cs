/*
 * Provides a parameter control that edits an integer value through one docked, right-aligned text
 * box and checks it against a valid range and the limits of the underlying integer type. Observer
 * updates arrive in ObserverValueChanged and fill the shared state: the value, the range bounds,
 * the format string and the tooltip texts. The first value update fixes the value template and the
 * data type limits. ValidateContent parses the typed text into the current value. GetCurrentValue
 * turns the current value back into a value object of the template's type. Accessibility clients
 * can read the limits and the format string through a nested provider.
 */
using System;
using System.Globalization;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using BrinoLin.Services.Application.DataAccess;
using BrinoLin.BasicDataTypes;
using PrireLin.Components.GUI.NativeControls;
using BrinoLin.Infrastructure.DesignByContract;
using PrireLin.Frameworks.GUIBase.BaseControls;
using PrireLin.Frameworks.GUIBase.AggregationClasses;
using PrireLin.Components.GUI.NativeControls.MsaaFramework;

namespace PrireLin.Frameworks.GUIBase.StandardControls
{
    [ToolboxItem(true)]
    [ToolboxBitmap(typeof(TextBox))]
    public class IntegerTextbox : ParameterControlBase
    {
        #region Nested Types

        /// <summary>
        /// Numbers passed as the ClientReference of subscriptions, so that ObserverValueChanged can
        /// tell which observed item changed. Value and OutOfRangeTooltip sit near int.MinValue and
        /// the others run from 1 to 4, so no two IDs are equal.
        /// </summary>
        private enum SubscriptionID
        {
            Value = int.MinValue + 1,
            OutOfRangeTooltip = int.MinValue + 5,
            Minimum = 1,
            Maximum = 2,
            FormatString = 3,
            InvalidRangeTooltip = 4
        }

        /// <summary>
        /// Publishes five named strings for accessibility clients. Each identifier listed by
        /// GetAccessibleObjects is answered by GetAccessibleObject from the owner's current fields.
        /// </summary>
        private class TextboxValueAccessibleObjectProvider : ICustomAccessibleObjectProvider
        {
            private readonly IntegerTextbox _owner;

            public TextboxValueAccessibleObjectProvider(IntegerTextbox owner)
            {
                _owner = owner;
            }

            #region ICustomAccessibleObjectProvider Member

            /// <summary>
            /// The names added here must match the case labels in GetAccessibleObject, or the
            /// values cannot be reached.
            /// </summary>
            public void GetAccessibleObjects(StringCollection objectIdentifiers)
            {
                objectIdentifiers.Add("DataTypeMinimum");
                objectIdentifiers.Add("DataTypeMaximum");
                objectIdentifiers.Add("ValidRangeMinimum");
                objectIdentifiers.Add("ValidRangeMaximum");
                objectIdentifiers.Add("FormatString");
            }

            /// <summary>
            /// Numbers are returned as default double strings, so a limit of 255 reads "255". An
            /// unknown identifier gives null.
            /// </summary>
            public object GetAccessibleObject(string objectIdentifier)
            {
                switch (objectIdentifier)
                {
                    case "DataTypeMinimum":
                        return _owner.dataTypeMinimumValue.ToString();
                    case "DataTypeMaximum":
                        return _owner.dataTypeMaximumValue.ToString();
                    case "ValidRangeMinimum":
                        return _owner.minimumValue.ToString();
                    case "ValidRangeMaximum":
                        return _owner.maximumValue.ToString();
                    case "FormatString":
                        return _owner.formatString;
                }

                return null;
            }

            #endregion
        }

        #endregion

        #region Miscelleanous

        /// <summary>
        /// Reference types that SetDataTypeLimits compares with the type of the template's boxed
        /// value.
        /// </summary>
        private static readonly Type _Int32Type = typeof(System.Int32);
        private static readonly Type _Int16Type = typeof(System.Int16);
        private static readonly Type _SByteType = typeof(System.SByte);
        private static readonly Type _UInt32Type = typeof(System.UInt32);
        private static readonly Type _UInt16Type = typeof(System.UInt16);
        private static readonly Type _ByteType = typeof(System.Byte);

        #endregion

        #region Component Designer generated code
        /// <summary> 
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// The only edit control. It is created in InitializeComponent, so the constructor must
        /// call that method before wiring events or options.
        /// </summary>
        private PrireLin.Components.GUI.NativeControls.AdvancedTextBox textboxValue;

        /// <summary> 
        /// Erforderliche Methode für die Designerunterstützung. 
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.textboxValue = new PrireLin.Components.GUI.NativeControls.AdvancedTextBox();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // textboxValue
            // 
            this.textboxValue.Dock = System.Windows.Forms.DockStyle.Top;
            this.textboxValue.Location = new System.Drawing.Point(0, 0);
            this.textboxValue.Margin = new System.Windows.Forms.Padding(0);
            this.textboxValue.Name = "textboxValue";
            this.textboxValue.Size = new System.Drawing.Size(434, 20);
            this.textboxValue.TabIndex = 0;
            this.textboxValue.Text = "";
            this.textboxValue.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // IntegerTextbox
            // 
            this.Controls.Add(this.textboxValue);
            this.Name = "IntegerTextbox";
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);

        }
        /// <summary> 
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        /// <summary>
        /// Wraps textboxValue so its settings can be shown and serialized as a property group in
        /// the designer.
        /// </summary>
        private TextboxOptions textboxOptions;
        /// <summary>
        /// The first value object received from the observer. It fixes the concrete value class and
        /// boxed type used by GetCurrentValue. It stays null until the first Value update and is
        /// cleared again by ResetControl.
        /// </summary>
        private CoDIAValue codiaValueTemplate;

        /// <summary>
        /// Constructor
        /// </summary>
        public IntegerTextbox()
        {
            InitializeComponent();

            // textboxValue exists only after InitializeComponent, so the options wrapper must be
            // created after that call.
            textboxOptions = new TextboxOptions(textboxValue);

            this.textboxValue.TextChanged += new System.EventHandler(this.OnControlValueChanged);
            this.textboxValue.KeyDown += new System.Windows.Forms.KeyEventHandler(this.OnControlKeyDown);
            this.textboxValue.GotFocus += new System.EventHandler(this.OnControlEnter);
            // Focus loss goes through TextboxValue_LostFocus, which may reformat the text before
            // it hands on to OnControlLeave.
            this.textboxValue.LostFocus += new System.EventHandler(this.TextboxValue_LostFocus);

            tooltipControlClient.AddTooltipControl(textboxValue);

            // The provider is attached only once the text box has built its accessibility store,
            // so it is added from that event and not here.
            this.textboxValue.AccessibilityStoreCreated += new System.EventHandler(textboxValue_AccessibilityStoreCreated);
        }

        #region Public Properties, depened from Infrastructure

        /// <summary>
        /// Get the options for the internal textbox.
        /// </summary>
        [Category("Codia Appearance")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public TextboxOptions TextboxOptions
        {
            get
            {
                return textboxOptions;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public string StringValue
        {
            // Formats the current parsed value, not the raw text, so typed text that failed to
            // parse does not appear here.
            get { return ConvertToString(this.currentValue, this.formatString); }
        }

        #endregion

        #region Public Properties, depened from base class

        [Category("Codia Settings")]
        [DefaultValue(true)]
        public new bool ValidationEnabled
        {
            // Forwards to the base property. The attributes put it in the "Codia Settings"
            // category with true as its designer default.
            get { return base.ValidationEnabled; }
            set { base.ValidationEnabled = value; }
        }

        private string formatString = string.Empty;
        private string outOfRangeTextTemplate = string.Empty;
        private string invalidRangeString = "";
        private string invalidValueString = "";

        private void TextboxValue_LostFocus(object sender, EventArgs e)
        {
            // Reformats only committed-looking input: modified, parseable within the data type
            // limits, and in simple input mode. For example, with format "{0:N0}" typed "1234"
            // becomes "1,234" under an English culture.
            if ((this.parameterState.IsCurrentlyModified) && (this.parameterState.IsDataTypeCompliant)
                && (this.informationManager.InputMode == InputMode.SimpleMode))
            {
                // The handler is detached while the text is replaced, so the reformatting is not
                // reported as a user edit.
                this.textboxValue.TextChanged -= new EventHandler(OnControlValueChanged);
                this.textboxValue.Text = ConvertToString(this.currentValue, this.formatString);
                this.textboxValue.TextChanged += new EventHandler(OnControlValueChanged);
            }

            this.OnControlLeave(sender, e);
        }

        public override object Value
        {
            get
            {
                return base.Value;
            }
            set
            {
                // Before initialization only the base value is stored. Afterwards the text is
                // replaced, which raises TextChanged and so OnControlValueChanged.
                if (this.parameterState.IsInitialized)
                {
                    this.textboxValue.Text = value.ToString();
                }

                base.Value = value;
            }
        }

        #endregion

        #region Client Usable Impementations

        #region Implementation of pure virtual functions

        protected override Control GetEditControl()
        {
            return this.textboxValue;
        }

        protected override ParameterControlType GetEditControlType()
        {
            return ParameterControlType.UserChangeable;
        }

        protected override CoDIAValue GetCurrentValue()
        {
            // Converts the double back to the template's boxed type. For a template holding a
            // byte, 200.0 becomes (byte)200, and a new instance of the template's class is built
            // from it. This needs a template, so it depends on an earlier Value update.
            object[] constructorParameters = new object[] { // Settings of the constructorParameters 
            Convert.ChangeType(this.currentValue, this.codiaValueTemplate.BoxedValue.GetType()) };

            return (CoDIAValue)Activator.CreateInstance(this.codiaValueTemplate.GetType(), constructorParameters);
        }

        protected override void ResetControl()
        {
            // Clearing the template makes the next Value update take the type and the data type
            // limits again.
            this.codiaValueTemplate = null;
            this.textboxValue.Text = string.Empty;
        }

        protected override void ControlStateChanged(bool enabled, bool readOnly)
        {
            this.textboxValue.Enabled = enabled;
            this.textboxValue.ReadOnly = readOnly;
        }

        protected override void AddObserver(Observer parameterObserver)
        {
            this.parameterObserver.AddSubscription((int)SubscriptionID.Minimum, FullDataPath.Append(new DataPath("Min")));
            this.parameterObserver.AddSubscription((int)SubscriptionID.Maximum, FullDataPath.Append(new DataPath("Max")));
            this.parameterObserver.AddSubscription((int)SubscriptionID.FormatString, FullDataPath.Append(new DataPath("FormatString")));

            this.parameterObserver.AddSubscription((int)SubscriptionID.InvalidRangeTooltip, FullDataPath.Append(new DataPath("InvalidRangeErrorHelp")));
        }

        protected override void ObserverValueChanged(BaseSubscriptionService.SubscriptionData updateEvent, out bool validationParamaterChanged)
        {
            // Only Minimum and Maximum updates change the range that validation uses.
            validationParamaterChanged = false;

            bool updateTextbox = false;

            switch (updateEvent.ClientReference)
            {
                case ((int)SubscriptionID.Value):
                    // Only the first value fixes the template and limits. Later values of another
                    // integer type would not change them.
                    if (this.codiaValueTemplate == null)
                    {
                        this.codiaValueTemplate = updateEvent.Value;
                        this.SetDataTypeLimits(this.codiaValueTemplate.BoxedValue.GetType());
                    }

                    // Every supported type fits exactly in a double. UInt32.MaxValue, 4294967295,
                    // is below 2^53.
                    this.currentValue = Convert.ToDouble(updateEvent.Value.BoxedValue);
                    this.textboxValue.Text = ConvertToString(this.currentValue, this.formatString);
                    break;

                case ((int)SubscriptionID.Minimum):
                    this.minimumValue = Convert.ToDouble(updateEvent.Value.BoxedValue);
                    // The error text is rebuilt from the template on every bound update. With the
                    // template "between #min and #max", min 0 and max 100, it becomes "between 0
                    // and 100". A bound not yet received still shows as 0 until its own update
                    // rebuilds the text.
                    this.invalidValueString = this.outOfRangeTextTemplate.Replace("#min", this.minimumValue.ToString());
                    this.invalidValueString = this.invalidValueString.Replace("#max", this.maximumValue.ToString());
                    updateTextbox = true;
                    validationParamaterChanged = true;
                    break;

                case ((int)SubscriptionID.Maximum):
                    this.maximumValue = Convert.ToDouble(updateEvent.Value.BoxedValue);
                    this.invalidValueString = this.outOfRangeTextTemplate.Replace("#min", this.minimumValue.ToString());
                    this.invalidValueString = this.invalidValueString.Replace("#max", this.maximumValue.ToString());
                    updateTextbox = true;
                    validationParamaterChanged = true;
                    break;

                case ((int)SubscriptionID.OutOfRangeTooltip):
                    // The observed value is a resource key, and the template is the text the
                    // resource manager finds for it.
                    this.outOfRangeTextTemplate = this.resourceManager.GetString(((LocalizedStringValue)(updateEvent.Value)).Value);
                    this.invalidValueString = this.outOfRangeTextTemplate.Replace("#min", this.minimumValue.ToString());
                    this.invalidValueString = this.invalidValueString.Replace("#max", this.maximumValue.ToString());
                    updateTextbox = true;
                    break;

                case ((int)SubscriptionID.InvalidRangeTooltip):
                    DbC.Assert // Pre-Condition
                    (this,
                        updateEvent.Value is LocalizedStringValue,
                        "Unexpected Datatype received in observer update.");
                    // This text is shown instead of the out-of-range text when the bounds are
                    // reversed.
                    this.invalidRangeString = this.resourceManager.GetString((updateEvent.Value as LocalizedStringValue).Value);
                    updateTextbox = true;
                    break;

                case ((int)SubscriptionID.FormatString):
                    this.formatString = Convert.ToString(updateEvent.Value.BoxedValue);
                    // Redisplays the current value with the new format right away, without waiting
                    // for a value update.
                    this.textboxValue.Text = ConvertToString(this.currentValue, this.formatString);
                    break;
            }

            if (updateTextbox)
            {
                // Reversed bounds, for example min 10 and max 5, can never be met, so the range
                // error text is shown. Otherwise the out-of-range text is shown.
                if (minimumValue > maximumValue)
                {
                    TooltipError.Text = invalidRangeString;
                }
                else
                {
                    TooltipError.Text = invalidValueString;
                }
            }
        }

        /// <summary>
        /// All bounds start at 0.0. Until updates arrive, only 0 counts as valid, and only 0 counts
        /// as compliant until the first value sets the data type limits.
        /// </summary>
        private double currentValue = 0.0;
        private double minimumValue = 0.0;
        private double maximumValue = 0.0;

        private double dataTypeMinimumValue = 0.0;
        private double dataTypeMaximumValue = 0.0;

        /// <summary>
        /// NumberStyles.Integer accepts a leading sign and surrounding white space but no decimal
        /// point or group separators, so "1,000" and "3.5" fail. A failed parse leaves currentValue
        /// unchanged and both flags false. For a byte template with range 0 to 100, "200" is
        /// compliant but not valid, and "300" is neither.
        /// </summary>
        protected override void ValidateContent(out bool isValid, out bool isDataTypeCompliant)
        {
            // Validate parameters:
            double parsedValue = 0;
            isValid = false;
            isDataTypeCompliant = false;

            if (Double.TryParse(this.textboxValue.Text, System.Globalization.NumberStyles.Integer, CultureInfo.CurrentCulture, out parsedValue) == true)
            {
                this.currentValue = parsedValue;

                if ((this.currentValue >= this.minimumValue) && (this.currentValue <= this.maximumValue))
                {
                    isValid = true;
                    isDataTypeCompliant = true;
                }
                else if ((this.currentValue >= this.dataTypeMinimumValue) && (this.currentValue <= this.dataTypeMaximumValue))
                {
                    isDataTypeCompliant = true;
                }
            }
        }

        /// <summary>
        /// Sets the compliance limits from the boxed type of the first value. Any other type
        /// triggers the contract failure.
        /// </summary>
        private void SetDataTypeLimits(Type currentType)
        {
            if (currentType == _Int32Type)
            {
                this.dataTypeMinimumValue = Convert.ToDouble(Int32.MinValue);
                this.dataTypeMaximumValue = Convert.ToDouble(Int32.MaxValue);
            }
            else if (currentType == _Int16Type)
            {
                this.dataTypeMinimumValue = Convert.ToDouble(Int16.MinValue);
                this.dataTypeMaximumValue = Convert.ToDouble(Int16.MaxValue);
            }
            else if (currentType == _SByteType)
            {
                this.dataTypeMinimumValue = Convert.ToDouble(SByte.MinValue);
                this.dataTypeMaximumValue = Convert.ToDouble(SByte.MaxValue);
            }
            else if (currentType == _UInt32Type)
            {
                this.dataTypeMinimumValue = Convert.ToDouble(UInt32.MinValue);
                this.dataTypeMaximumValue = Convert.ToDouble(UInt32.MaxValue);
            }
            else if (currentType == _UInt16Type)
            {
                this.dataTypeMinimumValue = Convert.ToDouble(UInt16.MinValue);
                this.dataTypeMaximumValue = Convert.ToDouble(UInt16.MaxValue);
            }
            else if (currentType == _ByteType)
            {
                this.dataTypeMinimumValue = Convert.ToDouble(Byte.MinValue);
                this.dataTypeMaximumValue = Convert.ToDouble(Byte.MaxValue);
            }
            else DbC.Fail(this, "DataType not supported by this control!");
        }

        #endregion

        /// <summary>
        /// Checks the value against the six value classes that this control accepts.
        /// </summary>
        internal static bool IsSupportedDataType(CoDIAValue value)
        {
            return value is I32Value ||
                   value is I16Value ||
                   value is I8Value ||
                   value is U32Value ||
                   value is U16Value ||
                   value is U8Value;
        }

        /// <summary>
        /// With a format string, a double is first turned into a long, so the format sees an
        /// integer. Convert.ToInt64 rounds halves to even, so 2.5 gives 2. Without a format string,
        /// the value's own ToString is used, and 42.0 shows as "42".
        /// </summary>
        internal static string ConvertToString(object value, string formatString)
        {
            if (!string.IsNullOrEmpty(formatString))
            {
                return string.Format(formatString, value is double ? (object)Convert.ToInt64((double)value) : value);
            }

            return value.ToString();
        }

        /// <summary>
        /// The handler removes itself first, so the provider is added only once even if the event
        /// is raised again.
        /// </summary>
        private void textboxValue_AccessibilityStoreCreated(object sender, EventArgs e)
        {
            this.textboxValue.AccessibilityStoreCreated -= new EventHandler(textboxValue_AccessibilityStoreCreated);
            (textboxValue.AccessibilityStore as AccessibleContainerObject).AddCustomAccessibleObjectProvider(new TextboxValueAccessibleObjectProvider(this));
        }

        #endregion
    }
}

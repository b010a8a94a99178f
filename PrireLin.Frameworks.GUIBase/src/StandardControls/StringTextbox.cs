/*
 * Edits a string parameter in a single docked text box and checks it against a regex and optional
 * length bounds. The regex and bounds arrive as observer subscriptions under the control's data
 * path. Observer updates either replace the text, load the out-of-range message template, or
 * change the regex or a bound; each of the last three rebuilds its error message from the template
 * and requests revalidation. ValidateContent checks length before pattern and writes the message
 * for the first failed check into the error tooltip. An accessibility provider, attached when the
 * text box creates its store, exposes the current regex and bounds.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Text;
using System.Windows.Forms;
using PrireLin.Components.GUI.NativeControls;
using PrireLin.Frameworks.GUIBase.BaseControls;
using PrireLin.Frameworks.GUIBase.AggregationClasses;
using BrinoLin.BasicDataTypes;
using BrinoLin.Services.Application.DataAccess;
using BrinoLin.Infrastructure.DesignByContract;
using System.Text.RegularExpressions;
using System.Collections.Specialized;
using PrireLin.Components.GUI.NativeControls.MsaaFramework;
using PrireLin.DataTypes;

namespace PrireLin.Frameworks.GUIBase.StandardControls
{
    /// <summary>
    /// Implements a basic string control.
    /// </summary>
    [ToolboxItem(true)]
    [ToolboxBitmap(typeof(TextBox))]
    public class StringTextbox : ParameterControlBase
    {
        #region Used ClientReferences
        /// <summary>
        /// Client references for the three validation subscriptions registered in AddObserver;
        /// their values 1 to 3 keep them apart from the negative references below.
        /// </summary>
        private enum SubscriptionID
        {
            ValidationRegex = 1,
            MinLength,
            MaxLength,
        }

        /// <summary>
        /// Updates with this reference carry the parameter text as a StringValue.
        /// </summary>
        private const int ValueClientReference = -2147483647;
        /// <summary>
        /// Updates with this reference carry a LocalizedStringValue that is resolved into the
        /// out-of-range message template.
        /// </summary>
        private const int OutOfRangeTextClientReference = -2147483643;
        #endregion

        #region Fields
        private System.ComponentModel.IContainer components;
        private AdvancedTextBox textboxValue;

        /// <summary>
        /// Until a regex arrives, ".*" in single-line mode matches any text, newlines included, so
        /// only the length bounds can fail.
        /// </summary>
        private Regex validationRegex = new Regex(".*", RegexOptions.Singleline);
        /// <summary>
        /// A negative bound, -1 by default, is ignored by ValidateContent.
        /// </summary>
        private int minimumLength = -1;
        private int maximumLength = -1;

        /// <summary>
        /// Contains "#chars", which is replaced by the regex pattern to form
        /// invalidContentErrorMsg.
        /// </summary>
        private string outOfRangeTextTemplate = string.Empty;

        /// <summary>
        /// Holds "#minLength" and "#maxLength" placeholders; invalidLengthErrorMsg is derived from
        /// it whenever either bound changes.
        /// </summary>
        private string invalidLengthErrorMsgTemplate = string.Empty;
        private string invalidLengthErrorMsg = string.Empty;
        private string invalidContentErrorMsg = string.Empty;
        #endregion

        #region Constructor/Destructor

        /// <summary>
        /// Constructor.
        /// </summary>
        public StringTextbox()
        {
            InitializeComponent();

            // Created after InitializeComponent because it wraps the text box built there.
            this.textboxOptions = new TextboxOptions(this.textboxValue);

            textboxValue.TextChanged += OnControlValueChanged;
            textboxValue.KeyDown += OnControlKeyDown;
            textboxValue.LostFocus += OnControlLeave;
            textboxValue.GotFocus += OnControlEnter;

            this.tooltipControlClient.AddTooltipControl(this.textboxValue);

            // The accessibility provider is attached only when the text box creates its
            // accessibility store.
            this.textboxValue.AccessibilityStoreCreated += this.TextboxValue_AccessibilityStoreCreated;
        }

        private void InitializeComponent()
        {
            this.textboxValue = new AdvancedTextBox();
            ((ISupportInitialize)this).BeginInit();
            this.SuspendLayout();
            // 
            // textboxValue
            // 
            this.textboxValue.Dock = DockStyle.Top;
            this.textboxValue.Location = new Point(0, 0);
            this.textboxValue.Margin = new Padding(0);
            this.textboxValue.Name = "textboxValue";
            this.textboxValue.Size = new Size(312, 20);
            this.textboxValue.TabIndex = 0;
            this.textboxValue.Text = "";
            // 
            // StringTextbox
            // 
            this.Controls.Add(this.textboxValue);
            this.Name = "StringTextbox";
            ((ISupportInitialize)this).EndInit();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Cleanup
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Properties(Appearance)
        private TextboxOptions textboxOptions;
        /// <summary>
        /// textboxOptions as special subobject
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Category("Codia Appearance")]
        public TextboxOptions TextboxOptions
        {
            get { return this.textboxOptions; }
        }
        #endregion

        #region Properties(Behavior)
        [DefaultValue(true)]
        [Category("Codia Settings")]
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
        #endregion

        #region Properties(Internal)
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public AdvancedTextBox TextboxControl
        {
            get
            {
                return this.textboxValue;
            }
        }
        #endregion

        #region Overriden Methods (ParameterControlBase/Control)
        protected override void OnInitialize()
        {
            base.OnInitialize();
            // Loads the localized length message template; its placeholders are filled in
            // ObserverValueChanged when bounds arrive.
            invalidLengthErrorMsgTemplate = resourceManager.GetString(
                "GUIBase.Strings", "WrongStringLengthErrorMessage",
                "68b8a345-cc77-4836-9a07-6f1aa24bbf87",
                "Invalid text length! The text length has to be between #minLength and #maxLength.",
                "Tooltip message when an entered string has an invalid length.",
                new object[0]);
        }

        public override object Value
        {
            get
            {
                return base.Value;
            }
            set
            {
                // Before initialization only the base value is stored. Afterwards the text box
                // first shows value.ToString(), and setting Text raises TextChanged and so
                // OnControlValueChanged.
                if (this.parameterState.IsInitialized)
                {
                    this.textboxValue.Text = value.ToString();
                }

                base.Value = value;
            }
        }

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
            // The reported value is always the live text box text, not the stored base value.
            return new StringValue(this.textboxValue.Text);
        }

        protected override void ResetControl()
        {
            this.textboxValue.Text = string.Empty;
        }

        protected override void ControlStateChanged(bool enabled, bool readOnly)
        {
            this.textboxValue.Enabled = enabled;
            this.textboxValue.ReadOnly = readOnly;
        }

        protected override void AddObserver(Observer parameterObserver)
        {
            // Each validation setting is a child of the control's full data path, e.g.
            // FullDataPath plus "MinLength", tagged with its SubscriptionID value.
            parameterObserver.AddSubscription(
                (int)SubscriptionID.ValidationRegex, FullDataPath.Append(new DataPath("ValidationRegex")));
            parameterObserver.AddSubscription(
                (int)SubscriptionID.MinLength, FullDataPath.Append(new DataPath("MinLength")));
            parameterObserver.AddSubscription(
                (int)SubscriptionID.MaxLength, FullDataPath.Append(new DataPath("MaxLength")));
        }

        protected override void ObserverValueChanged(BaseSubscriptionService.SubscriptionData updateEvent,
            out bool validationParamaterChanged)
        {
            validationParamaterChanged = false;

            int id = updateEvent.ClientReference;
            switch (id)
            {
                case ValueClientReference:
                    if (updateEvent.Value is StringValue)
                    {
                        this.textboxValue.Text =
                            ((StringValue)updateEvent.Value).Value;
                    }
                    else
                    {
                        DbC.Fail(this, "updateEvent has a wrong DataType for this type of control!");
                    }
                    break;

                case OutOfRangeTextClientReference:
                    // The update value is a resource key that resourceManager turns into the
                    // template text.
                    this.outOfRangeTextTemplate = resourceManager.GetString(
                        ((LocalizedStringValue)updateEvent.Value).Value);
                    // Fills in the current pattern: template "Allowed: #chars" with regex "[0-9]*"
                    // gives "Allowed: [0-9]*".
                    this.invalidContentErrorMsg = this.outOfRangeTextTemplate.Replace(
                            "#chars", this.validationRegex.ToString());
                    // Shown in the error tooltip at once; this case does not request revalidation.
                    TooltipError.Text = this.invalidContentErrorMsg;
                    break;

                case (int)SubscriptionID.ValidationRegex:
                    // Rebuilds the content message from the stored template; if no template has
                    // arrived yet, the message stays empty until the out-of-range update fills it
                    // in using this regex.
                    this.validationRegex = ((RegexValue)updateEvent.Value).Value;
                    this.invalidContentErrorMsg = this.outOfRangeTextTemplate.Replace(
                            "#chars", this.validationRegex.ToString());
                    // A regex or length change requests revalidation.
                    validationParamaterChanged = true;
                    break;

                case (int)SubscriptionID.MinLength:
                    if (updateEvent.Value is I32Value)
                    {
                        this.minimumLength = ((I32Value)updateEvent.Value).Value;
                        validationParamaterChanged = true;
                        // Both placeholders are refilled from the current bounds, so an unset
                        // bound shows as -1: minimum 2 with no maximum yet gives "between 2 and
                        // -1".
                        this.invalidLengthErrorMsg = this.invalidLengthErrorMsgTemplate.Replace(
                            "#minLength", this.minimumLength.ToString());
                        this.invalidLengthErrorMsg = this.invalidLengthErrorMsg.Replace(
                            "#maxLength", this.maximumLength.ToString());
                    }
                    else
                    {
                        DbC.Fail(this, "updateEvent has a wrong DataType for this type of control!");
                    }
                    break;

                case (int)SubscriptionID.MaxLength:
                    if (updateEvent.Value is I32Value)
                    {
                        // Same rebuild as for MinLength, now using the new maximum.
                        this.maximumLength = ((I32Value)updateEvent.Value).Value;
                        validationParamaterChanged = true;
                        this.invalidLengthErrorMsg = this.invalidLengthErrorMsgTemplate.Replace(
                            "#minLength", this.minimumLength.ToString());
                        this.invalidLengthErrorMsg = this.invalidLengthErrorMsg.Replace(
                            "#maxLength", this.maximumLength.ToString());
                    }
                    else
                    {
                        DbC.Fail(this, "updateEvent has a wrong DataType for this type of control!");
                    }
                    break;
            }
        }

        protected override void ValidateContent(out bool isValid, out bool isDataTypeCompliant)
        {
            isDataTypeCompliant = true;
            // Starts invalid and becomes valid only when both checks below pass; the content is
            // always reported as data-type compliant.
            isValid = false;

            // Length is checked first: with bounds 3 and 5, "ab" fails here, and only the length
            // message is shown.
            if ((this.minimumLength > -1 && this.textboxValue.Text.Length < this.minimumLength) ||
                (this.maximumLength > -1 && this.textboxValue.Text.Length > this.maximumLength))
            {
                TooltipError.Text = this.invalidLengthErrorMsg;
                return;
            }
            // Match returns the leftmost match, and a match as long as the whole text must start
            // at index 0. The two checks together therefore require the pattern to cover the
            // entire text: "[0-9]+" on "12a" matches "12", length 2 against 3, and fails.
            Match matchResult = this.validationRegex.Match(this.textboxValue.Text);
            if (matchResult.Success == false ||
                matchResult.Length != this.textboxValue.Text.Length)
            {
                TooltipError.Text = this.invalidContentErrorMsg;
                return;
            }
            isValid = true;
        }
        #endregion

        #region Codia Accessibility
        private void TextboxValue_AccessibilityStoreCreated(object sender, EventArgs e)
        {
            // The handler unsubscribes itself, so the provider is added only once even if the
            // store is created again.
            this.textboxValue.AccessibilityStoreCreated -= this.TextboxValue_AccessibilityStoreCreated;
            this.textboxValue.AccessibilityStore.AddCustomAccessibleObjectProvider(
                new TextboxValueAccessibleObjectProvider(this));
        }

        /// <summary>
        /// Exposes the owner's regex and length bounds to accessibility clients as strings under
        /// fixed identifiers.
        /// </summary>
        private class TextboxValueAccessibleObjectProvider : ICustomAccessibleObjectProvider
        {
            private StringTextbox owner;

            public TextboxValueAccessibleObjectProvider(StringTextbox owner)
            {
                this.owner = owner;
            }

            public void GetAccessibleObjects(StringCollection objectIdentifiers)
            {
                objectIdentifiers.Add("ValidationRegex");
                objectIdentifiers.Add("ValidLengthMinimum");
                objectIdentifiers.Add("ValidLengthMaximum");
            }

            public object GetAccessibleObject(string objectIdentifier)
            {
                switch (objectIdentifier)
                {
                    case "ValidationRegex":
                        return this.owner.validationRegex.ToString();
                    case "ValidLengthMinimum":
                        // Bounds are reported as stored, so an unset bound reads "-1".
                        int min = this.owner.minimumLength;
                        return min.ToString();
                    case "ValidLengthMaximum":
                        int max = this.owner.maximumLength;
                        return max.ToString();
                    default:
                        // Unknown identifiers yield null.
                        return null;
                }
            }
        }
        #endregion
    }
}

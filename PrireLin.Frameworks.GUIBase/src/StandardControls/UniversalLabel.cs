/*
 * Displays a parameter value as read-only text. AddObserver subscribes to metadata chosen by
 * DataType, such as format strings, boolean texts or enumeration lists. During each observer
 * update batch, ObserverUpdateStarted clears a dirty flag, ObserverValueChanged stores every
 * incoming value and raises the flag when something relevant changed, and ObserverUpdateFinished
 * then rebuilds the label text once through UpdateText. UpdateText formats currentValue by
 * DataType, can put the parameter label in front and the unit behind, and sets the inner label's
 * text, alignment and tooltip. ResetControl clears the stored value and most of the cached
 * metadata.
 */
namespace PrireLin.Frameworks.GUIBase.StandardControls
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Text;
    using System.Windows.Forms;

    using BrinoLin.BasicDataTypes;
    using BrinoLin.Infrastructure.DesignByContract;
    using BrinoLin.Infrastructure.Localization;
    using BrinoLin.Services.Application.DataAccess;

    using PrireLin.Components.GUI.NativeControls;
    using PrireLin.DataTypes;
    using PrireLin.Frameworks.GUIBase.AggregationClasses;
    using PrireLin.Frameworks.GUIBase.BaseControls;

    /// <summary>
    /// Gives feedback about parameters
    /// </summary>
    [ToolboxBitmap(typeof(Label))]
    [ToolboxItem(true)]
    public partial class UniversalLabel : ParameterControlBase
    {
        #region DataObjectType

        /// <summary>
        /// Picks both the metadata subscriptions made in AddObserver and the formatting branch
        /// taken in UpdateText; Integer and Float are the only types shown right-aligned.
        /// </summary>
        public enum DataObjectType
        {
            Integer,
            Float,
            String,
            Boolean,
            BooleanThreeState,
            Enumeration,
            BitEnumeration,
            DateTime,
            ByteArray
        }
        #endregion
        #region member definition
        /// <summary>
        /// String is the default and needs no metadata subscriptions, so an unconfigured label just
        /// shows plain or localized text.
        /// </summary>
        private DataObjectType dataType=DataObjectType.String;
        private string bitEnumSeparator=BitEnumDefaultSeparator;
        private string byteArrayPrefix=ByteArrayDefaultPrefix;
        private string byteArraySeparator=ByteArrayDefaultSeparator;
        /// <summary>
        /// These constants serve both as the initial field values and as the DefaultValue
        /// attributes, so the designer does not serialize values left at their defaults.
        /// </summary>
        private const string BitEnumDefaultSeparator = " + ";
        private const string ByteArrayDefaultPrefix = "0x";
        private const string ByteArrayDefaultSeparator = ", ";
        private const bool ByteArrayDefaultUpperCase = false;
        /// <summary>
        /// Wraps labelValue; UpdateText reads its TextAlign to decide whether it may set the
        /// alignment itself.
        /// </summary>
        private CodiaAdvancedLabelOptions labelOptions;
        #endregion
        #region locals
        /// <summary>
        /// Client references for metadata subscriptions; starting at 1 keeps them clear of the
        /// int.MinValue-based IDs below, so one switch in ObserverValueChanged can tell all of them
        /// apart.
        /// </summary>
        private enum SubscriptionID {
            NumericFormatString = 1,
            BooleanTrueString,
            BooleanFalseString,
            BooleanIntermediateString,
            EnumerationList,
            BitEnumerationList,
            DateTimeFormatString,
            DateTimeMinValueString,
        }

        /// <summary>
        /// Matched in ObserverValueChanged next to SubscriptionID; sitting just above int.MinValue,
        /// they never overlap the small positive SubscriptionID numbers.
        /// </summary>
        private const int PrimaryDataSubscriptionID = int.MinValue + 1;
        private const int LabelSubscriptionID = int.MinValue + 2;
        private const int UnitSubscriptionID = int.MinValue + 3;

        /// <summary>
        /// Set only by the primary data subscription and set back to null by ResetControl.
        /// </summary>
        private CoDIAValue currentValue;
        private bool addUnitToValue;
        private bool addLabelToValue;
        private bool byteArrayUpperCase;

        /// <summary>
        /// Dirty flag for one observer update batch: cleared in ObserverUpdateStarted, raised in
        /// ObserverValueChanged, read in ObserverUpdateFinished.
        /// </summary>
        private bool updateStringValue;
        private string numericFormatString;
        private string dateTimeFormatString;
        private string booleanTrueString;
        private string booleanFalseString;
        private string booleanIntermediateString;
        private string dateTimeMinValueString;
        private EnumerationListEntry[] enumerationList;
        private BitEnumerationListEntry[] bitEnumerationList;
        #endregion

        public UniversalLabel()
		{
			// Must run first, because labelValue and the designer settings it reads are created
			// here.
			this.InitializeComponent();

            this.TabStop = false;

            // Needs labelValue, so it can only be built after InitializeComponent.
            labelOptions = new CodiaAdvancedLabelOptions(labelValue);

            this.tooltipControlClient.AddTooltipControl(this.labelValue);

		    // Every text change, including each rebuild in UpdateText, is reported through
		    // OnControlValueChanged.
		    this.labelValue.TextChanged +=OnControlValueChanged;
		}

		#region design time properties
        [Category("Codia Appearance")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public CodiaAdvancedLabelOptions LabelOptions
        {
            get { return this.labelOptions; }
        }

        [Category("Codia Settings")]
        [DefaultValue(DataObjectType.String)]
        public DataObjectType DataType
        {
            get { return this.dataType; }
            // Only stored here; subscriptions are chosen in AddObserver, so a later change does
            // not resubscribe and only affects how UpdateText formats.
            set { this.dataType = value; }
        }

        [Category("Codia Settings")]
        [DefaultValue(false)]
        public bool AddUnitToValue
        {
            get { return this.addUnitToValue; }
            set { this.addUnitToValue = value; }
        }

        [Category("Codia Settings")]
        [DefaultValue(false)]
        public bool AddLabelToValue
        {
            get { return this.addLabelToValue; }
            set { this.addLabelToValue = value; }
        }

        [Category("Codia Settings")]
        [DefaultValue(BitEnumDefaultSeparator)]
        public string BitEnumerationSeparator
        {
            get { return this.bitEnumSeparator; }
            // None of these setters calls UpdateText; a new separator, prefix or case only shows
            // after the next update batch rebuilds the text.
            set { if (value != this.bitEnumSeparator) { this.bitEnumSeparator = value; } }
        }

        [Category("Codia Settings")]
        [DefaultValue(ByteArrayDefaultPrefix)]
        public string ByteArrayPrefix
        {
            get { return this.byteArrayPrefix; }
            set { if (value != this.byteArrayPrefix) { this.byteArrayPrefix = value; } }
        }

        [Category("Codia Settings")]
        [DefaultValue(ByteArrayDefaultSeparator)]
        public string ByteArraySeparator
        {
            get { return this.byteArraySeparator; }
            set { if (value != this.byteArraySeparator) { this.byteArraySeparator = value; } }
        }

        [Category("Codia Settings")]
        [DefaultValue(ByteArrayDefaultUpperCase)]
        public bool ByteArrayUpperCase
        {
            get { return this.byteArrayUpperCase; }
            set
            {
                if (value != this.byteArrayUpperCase)
                {
                    this.byteArrayUpperCase = value;
                }
            }
        }

        /// <summary>
        /// Returns the text as displayed, so it includes the label prefix and unit suffix when
        /// AddLabelToValue or AddUnitToValue is on.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string StringValue { get { return this.labelValue.Text; }}

        /// <summary>
        /// Redeclared so the designer default of false matches the value set in the constructor.
        /// </summary>
        [DefaultValue(false)]
        public new bool TabStop
        {
            get { return base.TabStop; }
            set { base.TabStop = value; }
        }
        #endregion

        #region ControlBase abstract methods implementations

        protected override Control GetEditControl()
        {
            return this.labelValue;
        }

        protected override ParameterControlType GetEditControlType()
        {
            return ParameterControlType.ReadOnly;
        }

        protected override CoDIAValue GetCurrentValue()
        {
            // Returns a copy so callers cannot change the stored value behind the control's back.
            return (CoDIAValue)this.currentValue.Clone();
        }

        protected override void ControlStateChanged(bool enabled, bool readOnly)
        {
            // readOnly is ignored because the label never accepts input.
            this.labelValue.Enabled = enabled;
        }

        protected override void ResetControl()
        {
            // Clears the display together with the value and metadata, so the next batch rebuilds
            // everything from fresh subscription data.
            this.labelValue.Text = string.Empty;
            this.currentValue = null;

            this.numericFormatString = null;
            this.booleanTrueString = null;
            this.booleanFalseString = null;
            this.booleanIntermediateString = null;
            this.dateTimeMinValueString = null;
            this.enumerationList = null;
            this.bitEnumerationList = null;
        }

        protected override void AddObserver(Observer parameterObserver)
		{
            // Only metadata is subscribed here; the value, label and unit arrive under the
            // int.MinValue-based IDs handled in ObserverValueChanged.
            switch (this.dataType)
            {
                case DataObjectType.Integer:
                case DataObjectType.Float:
                    // Integer and Float share one numeric format string, read from FormatString
                    // below the parameter's full data path.
                    parameterObserver.AddSubscription((int)SubscriptionID.NumericFormatString, this.FullDataPath.Append(new DataPath("FormatString")));
                    break;
                case DataObjectType.BooleanThreeState:
                    // Three-state adds the intermediate text, then jumps into the Boolean case so
                    // it also gets the true and false texts.
                    parameterObserver.AddSubscription((int)SubscriptionID.BooleanIntermediateString, this.FullDataPath.Append(new DataPath("IntermdiateString")));
                    goto case DataObjectType.Boolean;
                case DataObjectType.Boolean:
                    parameterObserver.AddSubscription((int)SubscriptionID.BooleanTrueString, this.FullDataPath.Append(new DataPath("TrueString")));
                    parameterObserver.AddSubscription((int)SubscriptionID.BooleanFalseString, this.FullDataPath.Append(new DataPath("FalseString")));
                    break;
                case DataObjectType.Enumeration:
                    parameterObserver.AddSubscription((int)SubscriptionID.EnumerationList, this.FullDataPath.Append(new DataPath("EnumerationList")));
                    break;
                case DataObjectType.BitEnumeration:
                    parameterObserver.AddSubscription((int)SubscriptionID.BitEnumerationList, this.FullDataPath.Append(new DataPath("BitEnumerationList")));
                    break;
                case DataObjectType.DateTime:
                    // DateTime uses the same FormatString name as the numeric types, but stores
                    // the value in a separate field through its own ID.
                    parameterObserver.AddSubscription((int)SubscriptionID.DateTimeFormatString, this.FullDataPath.Append(new DataPath("FormatString")));
                    parameterObserver.AddSubscription((int)SubscriptionID.DateTimeMinValueString, this.FullDataPath.Append(new DataPath("DateTimeMinValueDisplayString")));
                    break;
                case DataObjectType.String:
                    break;
                default :
                    break;
            }
        }

        protected override void ObserverUpdateStarted(int updateEventCount)
		{
            // Starts each batch clean, so only changes that arrive in this batch can trigger a
            // rebuild.
            this.updateStringValue = false;
		}

		protected override void ObserverValueChanged(BaseSubscriptionService.SubscriptionData updateEvent, out bool validationParamaterChanged)
		{
            // Nothing this label receives affects validation.
            validationParamaterChanged = false;

            switch (updateEvent.ClientReference)
            {
                case (int)SubscriptionID.NumericFormatString:
                    // Metadata cases OR in ValueChanged, so an unchanged repeat keeps a flag
                    // already raised by another event in the batch without raising it itself.
                    this.numericFormatString = Convert.ToString(updateEvent.Value.BoxedValue);
                    this.updateStringValue |= updateEvent.ValueChanged;
                    break;
                case (int)SubscriptionID.BooleanTrueString:
                    // Boolean and date texts arrive as resource keys and are resolved through
                    // resourceManager before being cached.
                    this.booleanTrueString = this.resourceManager.GetString(((LocalizedStringValue)updateEvent.Value).Value);
                    this.updateStringValue |= updateEvent.ValueChanged;
                    break;
                case (int)SubscriptionID.BooleanIntermediateString:
                    this.booleanIntermediateString = this.resourceManager.GetString(((LocalizedStringValue)updateEvent.Value).Value);
                    this.updateStringValue |= updateEvent.ValueChanged;
                    break;
                case (int)SubscriptionID.BooleanFalseString:
                    this.booleanFalseString = this.resourceManager.GetString(((LocalizedStringValue)updateEvent.Value).Value);
                    this.updateStringValue |= updateEvent.ValueChanged;
                    break;
                case (int)SubscriptionID.EnumerationList:
                    this.enumerationList = ((EnumerationListValue)updateEvent.Value).Value;
                    this.updateStringValue |= updateEvent.ValueChanged;
                    break;
                case (int)SubscriptionID.BitEnumerationList:
                    this.bitEnumerationList = ((BitEnumerationListValue)updateEvent.Value).Value;
                    this.updateStringValue |= updateEvent.ValueChanged;
                    break;
                case (int)SubscriptionID.DateTimeFormatString:
                    this.dateTimeFormatString = Convert.ToString(updateEvent.Value.BoxedValue);
                    this.updateStringValue |= updateEvent.ValueChanged;
                    break;
                case (int)SubscriptionID.DateTimeMinValueString:
                    this.dateTimeMinValueString = this.resourceManager.GetString(((LocalizedStringValue)updateEvent.Value).Value);
                    this.updateStringValue |= updateEvent.ValueChanged;
                    break;
                case PrimaryDataSubscriptionID:
                    this.currentValue = updateEvent.Value;
                    // A new primary value always forces a rebuild, even if the event reports no
                    // change.
                    this.updateStringValue = true;
                    break;
                case LabelSubscriptionID:
                    // A label or unit change only matters when that text is embedded in the value;
                    // otherwise the event is ignored.
                    if (this.addLabelToValue)
                    {
                        this.updateStringValue |= updateEvent.ValueChanged;
                    }
                    break;
                case UnitSubscriptionID:
                    if (this.addUnitToValue)
                    {
                        this.updateStringValue |= updateEvent.ValueChanged;
                    }
                    break;
                default:
                    break;
            }
		}

		protected override void ObserverUpdateFinished()
		{
			// The base handling runs before the text is rebuilt.
			base.ObserverUpdateFinished();

			if (this.updateStringValue)
                this.UpdateText();
		}

        /// <summary>
        /// A display-only label cannot hold invalid input, so both results are always true.
        /// </summary>
        protected override void ValidateContent(out bool isValid, out bool isDataTypeCompliant)
        {
            // label has no display editing
            isDataTypeCompliant = true;

            // label was never invalid
            isValid = true;
        }

        protected override void FocusInnerControl()
        {
            this.labelValue.Focus();
        }

        #endregion

        #region UpdateText
        /// <summary>
        /// Builds the displayed string for currentValue from the cached metadata, then applies
        /// alignment, label and unit decoration and the tooltip. Wrong value types go to DbC.Assert
        /// or DbC.Fail with the same mismatch message.
        /// </summary>
        private void UpdateText()
        {
            StringBuilder txt = new StringBuilder();
            // Left alignment by default; only the numeric branches change it to right.
            ContentAlignment newAlignment = ContentAlignment.MiddleLeft;
            // Stays null unless an enumeration entry supplies help text.
            string tooltip = null;

            switch (this.dataType)
            {
                case DataObjectType.String:
                    // Localized values are looked up as resource keys; plain string values are
                    // shown as they are.
                    if (this.currentValue is LocalizedStringValue)
                        txt.Append(this.resourceManager.GetString(((LocalizedStringValue)this.currentValue).Value));
                    else if (this.currentValue is StringValue)
                        txt.Append((this.currentValue as StringValue).Value);
                    else
                        DbC.Fail(this, "DeviceModelValue does not match the adjusted DataType in control!");

                    break;

                case DataObjectType.Integer:
                    DbC.Assert(this, IntegerTextbox.IsSupportedDataType(currentValue), "DeviceModelValue does not match the adjusted DataType in control!");
                    // Formatting is delegated to IntegerTextbox, so the label shows integers the
                    // same way the editable integer box does.
                    txt.Append(IntegerTextbox.ConvertToString(this.currentValue.BoxedValue, numericFormatString));
                    newAlignment = ContentAlignment.MiddleRight;
                    break;

                case DataObjectType.Float:
                    // Both single- and double-precision values are accepted and formatted by
                    // FloatTextbox with the shared numeric format string.
                    FloatValue floatValue = this.currentValue as FloatValue;
                    if(floatValue !=null)
                        txt.Append(FloatTextbox.ConvertToString(floatValue.Value, numericFormatString));
                    else {
                        DoubleValue doubleValue = this.currentValue as DoubleValue;
                        if (doubleValue != null)
                            txt.Append(FloatTextbox.ConvertToString(doubleValue.Value, numericFormatString));
                        else
                            DbC.Fail(this, "DeviceModelValue does not match the adjusted DataType in control!");
                    }

                    newAlignment = ContentAlignment.MiddleRight;
                    break;

                case DataObjectType.Boolean:
                    DbC.Assert(this, this.currentValue is BooleanValue, "DeviceModelValue does not match the adjusted DataType in control!");

                    // A configured true or false text is used only when non-empty; otherwise
                    // bool.ToString gives "True" or "False".
                    if (((BooleanValue)this.currentValue).Value && !string.IsNullOrEmpty(this.booleanTrueString))
                        txt.Append(this.booleanTrueString);
                    else if (!((BooleanValue)this.currentValue).Value && !string.IsNullOrEmpty(this.booleanFalseString))
                        txt.Append(this.booleanFalseString);
                    else
                        txt.Append(((BooleanValue)this.currentValue).Value.ToString());

                    break;
                case DataObjectType.BooleanThreeState:
                    DbC.Assert(this, this.currentValue is GenericEnumValue<EBooleanThreeState>, "DeviceModelValue does not match the adjusted DataType in control!");

                    // Same rule for three states; without a configured text the enum member name
                    // is shown, e.g. "Intermediate".
                    if (((GenericEnumValue<EBooleanThreeState>)this.currentValue).Value == EBooleanThreeState.True && !string.IsNullOrEmpty(this.booleanTrueString))
                        txt.Append(this.booleanTrueString);
                    else if (((GenericEnumValue<EBooleanThreeState>)this.currentValue).Value == EBooleanThreeState.False && !string.IsNullOrEmpty(this.booleanFalseString))
                        txt.Append(this.booleanFalseString);
                    else if (((GenericEnumValue<EBooleanThreeState>)this.currentValue).Value == EBooleanThreeState.Intermediate && !string.IsNullOrEmpty(this.booleanIntermediateString))
                        txt.Append(this.booleanIntermediateString);
                    else
                        txt.Append(((GenericEnumValue<EBooleanThreeState>)this.currentValue).Value.ToString());

                    break;

                case DataObjectType.Enumeration:
                    DbC.Assert(this, this.currentValue is I32Value, "DeviceModelValue does not match the adjusted DataType in control!");

                    // Linear search for the first entry whose value equals the current I32Value;
                    // the label of that entry is resolved through resourceManager.
                    bool found = false;
                    I32Value i32 = this.currentValue as I32Value;
                    foreach (EnumerationListEntry enumEntry in this.enumerationList)
                    {
                        if (enumEntry.Value.Equals(i32))
                        {
                            string itemText = this.resourceManager.GetString(enumEntry.Label.Value);
                            txt.Append(itemText);
                            found = true;

                            // Help text becomes the tooltip only if it resolves to something
                            // non-empty that differs from the shown text, so the tooltip never
                            // just repeats the label.
                            if (enumEntry.Help != null)
                            {
                                string itemTooltip = this.resourceManager.GetString(enumEntry.Help.Value);

                                if (!string.IsNullOrEmpty(itemTooltip) && itemTooltip != itemText)
                                    tooltip = itemTooltip;
                            }
                            break;
                        }
                    }
                    // An unmatched value leaves the text empty and reports a contract failure.
                    if (found == false)
                        DbC.Fail(this, "Enumeration value " + i32.Value + " not found in enumeration list");

                    break;

                case DataObjectType.BitEnumeration:
                    DbC.Assert(this, this.currentValue is U32Value, "DeviceModelValue does not match the adjusted DataType in control!");

                    // Every entry whose bits are contained in the value adds its label followed by
                    // the separator, in list order.
                    for (int i = 0; i < this.bitEnumerationList.Length; ++i)
                    {
                        if (this.bitEnumerationList[i].IsContainedIn(this.currentValue as U32Value))
                        {
                            txt.Append(this.resourceManager.GetString(this.bitEnumerationList[i].Label.Value));
                            txt.Append(this.bitEnumSeparator);
                        }
                    }

                    // Trims the separator after the last label. For two set entries "A" and "C"
                    // with " + ", the builder holds "A + C + " and ends as "A + C"; with no
                    // matches the text stays empty.
                    if (!String.IsNullOrEmpty(this.bitEnumSeparator) && txt.Length > 0)
                    {
                        // remove last bitenum separator
                        txt.Length -= this.bitEnumSeparator.Length;
                    }
                    break;

                case DataObjectType.DateTime:
                    DbC.Assert(this, this.currentValue is DateTimeValue, "DeviceModelValue does not match the adjusted DataType in control!");

                    // DateTime.MinValue is treated as "no date" and shows the configured display
                    // string instead of a formatted date.
                    if((this.currentValue as DateTimeValue).Value != DateTime.MinValue)
                        txt.Append((this.currentValue as DateTimeValue).Value.ToString(this.dateTimeFormatString));
                    else
                        txt.Append(this.dateTimeMinValueString);

                    break;

                case DataObjectType.ByteArray:
                    DbC.Assert(this, this.currentValue is ByteArrayValue, "DeviceModelValue does not match the adjusted DataType in control!");
                    byte[] bytes = (this.currentValue as ByteArrayValue).Value;

                    // A null or empty array leaves the text empty and skips the separator trim.
                    if (bytes != null && bytes.Length > 0)
                    {
                        // Builds a per-byte format; with prefix "0x", lower case and ", " it
                        // becomes "0x{0:x2}, ", so bytes 0x0A and 0xFF give "0x0a, 0xff, " before
                        // the trim.
                        string format = string.Format("{0}{{0:{1}2}}{2}", byteArrayPrefix, byteArrayUpperCase ? "X" : "x", byteArraySeparator);

                        for (int i = 0; i < bytes.Length; ++i)
                            txt.AppendFormat(format, bytes[i]);

                        // remove last separator
                        txt.Length -= this.byteArraySeparator.Length;
                    }
                    break;
            }
            // The computed alignment applies only while the designer's TextAlign option is 0; the
            // second test avoids setting an unchanged value.
            if (this.labelOptions.TextAlign == 0 &&
                this.labelValue.TextAlign != newAlignment)
            {
                this.labelValue.TextAlign = newAlignment;
            }

            if (this.addLabelToValue || this.addUnitToValue)
            {
                if (this.addLabelToValue == true)
                {
                    // Pieces are inserted at index 0 in reverse order: space, optional colon, then
                    // label. Label "Speed" with ShowColon gives "Speed: 12"; a label already
                    // ending in ":" gets no second colon.
                    txt.Insert(0, " ");
                    if (this.LabelSettings.ShowColon == true && this.Label.EndsWith(":") == false)
                        txt.Insert(0, ":");
                    txt.Insert(0, this.Label);

                    // The separate caption is emptied, since the label text now lives in the value
                    // itself.
                    this.CaptionInternal = "";
                }
                if (this.addUnitToValue == true)
                {
                    // The unit goes after a space, e.g. "12 rpm", and the separate unit text is
                    // emptied.
                    txt.Append(" ");
                    txt.Append(this.Unit);

                    this.UnitInternal = "";
                }
            }

            // Setting the text raises TextChanged, which the constructor wired to
            // OnControlValueChanged.
            this.labelValue.Text = txt.ToString();

            // set tooltip override text so that the tooltip does not contain any control caption specified by the CodiaParamaterControl
            this.labelValue.Tooltip = tooltip;
        }
        #endregion
    }
}

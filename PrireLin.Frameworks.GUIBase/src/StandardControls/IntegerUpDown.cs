/*
 * Binds a NumericUpDownExt to an observed integer parameter and to that parameter's Min, Max and
 * InvalidRangeErrorHelp entries. The first value update fixes the data type by storing a template
 * value and deriving the type's limits. Later updates push values into the edit box, and updates
 * to the bounds or texts rebuild the error tooltip. ValidateContent checks the typed text against
 * the received bounds and the data type limits, and GetCurrentValue turns the box value back into
 * a new value of the template's type. NumericUpDownExt adds a way to rewrite the displayed text
 * when the numeric value itself is unchanged.
 */
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

using BrinoLin.BasicDataTypes;
using BrinoLin.Services.Application.DataAccess;
using BrinoLin.Infrastructure.DesignByContract;
using PrireLin.Frameworks.GUIBase.BaseControls;
using PrireLin.Frameworks.GUIBase.AggregationClasses;
using BrinoLin.Infrastructure;
using System;
using PrireLin.Components.GUI.NativeControls.Classes;
using System.Reflection;

namespace PrireLin.Frameworks.GUIBase.StandardControls
{
    [ToolboxItem(true)]
    [ToolboxBitmap(typeof(NumericUpDown))]
    public class IntegerUpDown : ParameterControlBase
    {
        #region constants
        [SuppressMessage("Microsoft.MoveFieldsToRelatedType", "FxCopFalsePositive1100", Justification = "Enum definition doesn't match the Class this Enum belongs to.")]
        private enum SubscriptionID
        {
            Minimum = 1,
            Maximum = 2,
            InvalidRangeTooltip = 4
        }
        #endregion

        #region fields
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Localized text with '#min' and '#max' placeholders; filling them with the current bounds
        /// produces invalidValueString.
        /// </summary>
        private string outOfRangeTextTemplate = string.Empty;
        /// <summary>
        /// The first value received. Its class and the type of its boxed value decide how
        /// GetCurrentValue rebuilds values. It is null until that first update and again after
        /// ResetControl.
        /// </summary>
        private BrinoLin.BasicDataTypes.CoDIAValue codiaValueTemplate;
        /// <summary>
        /// Bounds from the Min and Max subscriptions. Both stay 0 until they are received, so until
        /// then only 0 validates.
        /// </summary>
        private System.Decimal minimumValue;
        private System.Decimal maximumValue;
        /// <summary>
        /// Full range of the parameter's data type, set by SetDataTypeLimits.
        /// </summary>
        private System.Decimal dataTypeMinimumValue;
        private System.Decimal dataTypeMaximumValue;

        private NumericUpDownExt numericUpDownValue;
        private ContainerFocusObserver focusObserver;

        /// <summary>
        /// Tooltip text used when the received minimum exceeds the maximum.
        /// </summary>
        private string invalidRangeString = "";
        /// <summary>
        /// Tooltip text used in every other case: the out-of-range template with the bounds filled
        /// in.
        /// </summary>
        private string invalidValueString = "";
        #endregion

        #region initialization
        private void InitializeComponent()
        {
            this.numericUpDownValue = new NumericUpDownExt();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownValue)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();

            this.numericUpDownValue.AutoSize = true;
            this.numericUpDownValue.Dock = DockStyle.Top;
            this.numericUpDownValue.Location = new System.Drawing.Point(182, 0);
            this.numericUpDownValue.Margin = new System.Windows.Forms.Padding(0);
            this.numericUpDownValue.Name = "numericUpDownValue";
            this.numericUpDownValue.Size = new System.Drawing.Size(370, 20);
            this.numericUpDownValue.TabIndex = 0;

            this.Controls.Add(this.numericUpDownValue);
            this.Name = "IntegerUpDown";

            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownValue)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        #region constructors
        public IntegerUpDown()
        {
            InitializeComponent();

            // initialize min / max ranges with maximum possible value range and overwrite them
            // when the actual datatype will be known over the datacontainer (observer).
            numericUpDownValue.Minimum = System.Int64.MinValue;
            numericUpDownValue.Maximum = System.UInt64.MaxValue;
            
            numericUpDownValue.KeyDown += OnControlKeyDown;
            numericUpDownValue.TextChanged += OnControlValueChanged;

            focusObserver = new System.Windows.Forms.ContainerFocusObserver(numericUpDownValue);
            focusObserver.GotFocus += OnControlEnter;
            focusObserver.LostFocus += OnControlLeave;

            tooltipControlClient.AddTooltipControl(numericUpDownValue);
        }
        #endregion

        #region properties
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

        public override object Value
        {
            get
            {
                return base.Value;
            }
            set
            {
                // Before the parameter is initialized, only the base value is stored and the edit
                // box is left unchanged.
                if (parameterState.IsInitialized)
                {
                    numericUpDownValue.Value = System.Convert.ToDecimal(value);
                }

                base.Value = value;
            }
        }

        private static readonly System.Type _Int32Type = typeof(System.Int32);
        private static readonly System.Type _Int16Type = typeof(System.Int16);
        private static readonly System.Type _SByteType = typeof(System.SByte);
        private static readonly System.Type _UInt32Type = typeof(System.UInt32);
        private static readonly System.Type _UInt16Type = typeof(System.UInt16);
        private static readonly System.Type _ByteType = typeof(System.Byte);

        #endregion

        #region concrete methods from parameter base
        protected override Control GetEditControl()
        {
            return numericUpDownValue;
        }

        protected override ParameterControlType GetEditControlType()
        {
            return ParameterControlType.UserChangeable;
        }

        /// <summary>
        /// Requires codiaValueTemplate, which the first value update sets. Example: a template
        /// holding a Byte and a box value of 42m produce a new instance of the template's class
        /// built from (byte)42. Convert.ChangeType throws OverflowException if the box value does
        /// not fit the type.
        /// </summary>
        protected override CoDIAValue GetCurrentValue()
        {
            // Assumptions: the contents of the text edit ONLY contain digits or an '-'
            // and is SURELY representing an integer value
            System.Type t = codiaValueTemplate.GetType();
            return (CoDIAValue)System.Activator.CreateInstance(t, new object[] { System.Convert.ChangeType(numericUpDownValue.Value, codiaValueTemplate.BoxedValue.GetType()) });
        }

        protected override void ResetControl()
        {
            // Clearing the template makes the next value update read the data type and its limits
            // again.
            codiaValueTemplate = null;
            numericUpDownValue.Value = (System.Decimal)0;
        }

        protected override void ControlStateChanged(bool enabled, bool readOnly)
        {
            // A read-only parameter disables the box completely.
            numericUpDownValue.Enabled = enabled && !readOnly;
        }

        protected override void AddObserver(Observer parameterObserver)
        {
            // Each path is the parameter's path with Min, Max or InvalidRangeErrorHelp appended.
            this.parameterObserver.AddSubscription((int)SubscriptionID.Minimum, FullDataPath.Append(new DataPath("Min")));
            this.parameterObserver.AddSubscription((int)SubscriptionID.Maximum, FullDataPath.Append(new DataPath("Max")));
            this.parameterObserver.AddSubscription((int)SubscriptionID.InvalidRangeTooltip, FullDataPath.Append(new DataPath("InvalidRangeErrorHelp")));
        }

        protected override void ObserverValueChanged(BrinoLin.Services.Application.DataAccess.BaseSubscriptionService.SubscriptionData updateEvent,
                                                     out bool validationParamaterChanged)
        {
            validationParamaterChanged = false;
            bool parameterChanged = false;

            switch (updateEvent.ClientReference)
            {
                // Only the first value received here becomes the type template and sets the data
                // type limits; later values for this reference only update the box.
                case int.MinValue + 1:
                    if (codiaValueTemplate == null)
                    {
                        // Contains leading datatype
                        codiaValueTemplate = updateEvent.Value;
                        SetDataTypeLimits(codiaValueTemplate.BoxedValue.GetType());
                    }

                    // The actual eventual cast from 'object' to 'decimal' take places at the property accessors of NumericUpDown.
                    // Therefore the participating decimal values are NEVER in an invalid state (e. g. like in other cases like
                    // setting a byte array value to an int.
                    Decimal controlValue = System.Convert.ToDecimal(updateEvent.Value.BoxedValue);
                    // Assigning an equal Value would not refresh the displayed text, so
                    // ForceUpdateEditText is used to make the text match the value again.
                    if (controlValue != numericUpDownValue.Value)
                        numericUpDownValue.Value = controlValue;
                    else
                        numericUpDownValue.ForceUpdateEditText();
                    break;

                case (int)SubscriptionID.Minimum:
                    // Both placeholders are always refilled, so the text uses the other bound's
                    // last received value, or 0. Example: template 'between #min and #max' with
                    // min 1 and max not yet received gives 'between 1 and 0'.
                    minimumValue = System.Convert.ToDecimal(updateEvent.Value.BoxedValue);
                    invalidValueString = outOfRangeTextTemplate.Replace("#min", minimumValue.ToString());
                    invalidValueString = invalidValueString.Replace("#max", maximumValue.ToString());
                    parameterChanged = true;
                    validationParamaterChanged = true;   // Update tooltips at validation attempt via validate content
                    break;

                case (int)SubscriptionID.Maximum:
                    maximumValue = System.Convert.ToDecimal(updateEvent.Value.BoxedValue);
                    invalidValueString = outOfRangeTextTemplate.Replace("#min", minimumValue.ToString());
                    invalidValueString = invalidValueString.Replace("#max", maximumValue.ToString());
                    parameterChanged = true;
                    validationParamaterChanged = true;   // Update tooltips at validation attempt via validate content
                    break;

                case int.MinValue + 5:
                    // Loads the template through the resource manager with the received key and
                    // refills both placeholders. Unlike the bound updates, it does not mark the
                    // validation parameters as changed.
                    outOfRangeTextTemplate = resourceManager.GetString(((LocalizedStringValue)updateEvent.Value).Value);
                    invalidValueString = outOfRangeTextTemplate.Replace("#min", minimumValue.ToString());
                    invalidValueString = invalidValueString.Replace("#max", maximumValue.ToString());
                    parameterChanged = true;
                    break;

                case (int)SubscriptionID.InvalidRangeTooltip:
                    // invalidRangeString is fetched the same way but has no placeholders to fill.
                    DbC.Assert(this, updateEvent.Value is LocalizedStringValue, "Unexpected Datatype received in observer update.");
                    invalidRangeString = resourceManager.GetString((updateEvent.Value as LocalizedStringValue).Value);
                    parameterChanged = true;
                    break;
            }


            // Example: min 10 and max 5 select invalidRangeString, while min 0 and max 100 select
            // invalidValueString.
            if (parameterChanged)
            {
                // Actual tooltip text to display because if more then one parameter is changed between to validation attempts
                // we simply show the first tooltip.
                if (minimumValue > maximumValue)
                    TooltipError.Text = invalidRangeString;
                else
                    TooltipError.Text = invalidValueString;
            }
        }

        protected override void ValidateContent(out bool isValid,
                                                out bool isDataTypeCompliant)
        {
            Decimal controlValue = 0;
            isValid = false;
            isDataTypeCompliant = false;

            // Parses the raw text rather than the Value property, using NumberStyles.Integer in
            // the current culture. Decimal points or group separators therefore fail to parse and
            // leave both flags false.
            if (Decimal.TryParse((numericUpDownValue.Text), System.Globalization.NumberStyles.Integer,
                                 System.Globalization.CultureInfo.CurrentCulture, out controlValue))
            {
                // Example for a Byte parameter with bounds 0 and 100: '50' is valid and compliant,
                // '200' is only compliant, and '300' or 'abc' is neither.
                if (controlValue >= minimumValue && controlValue <= maximumValue)
                {
                    isValid = true;
                    isDataTypeCompliant = true;
                }
                else if (controlValue >= dataTypeMinimumValue && controlValue <= dataTypeMaximumValue)
                    isDataTypeCompliant = true;
            }
        }

        #endregion

        /// <summary>
        /// Maps the six accepted integer types to their full ranges. Any other type raises a
        /// contract failure and leaves the previous limits in place.
        /// </summary>
        private void SetDataTypeLimits(System.Type currentType)
        {
            if (currentType == _Int32Type)
            {
                dataTypeMinimumValue = (System.Decimal)(System.Int32.MinValue);
                dataTypeMaximumValue = (System.Decimal)(System.Int32.MaxValue);
            }
            else if (currentType == _Int16Type)
            {
                dataTypeMinimumValue = (System.Decimal)(System.Int16.MinValue);
                dataTypeMaximumValue = (System.Decimal)(System.Int16.MaxValue);
            }
            else if (currentType == _SByteType)
            {
                dataTypeMinimumValue = (System.Decimal)(System.SByte.MinValue);
                dataTypeMaximumValue = (System.Decimal)(System.SByte.MaxValue);
            }
            else
            {
                if (currentType == _UInt32Type)
                {
                    dataTypeMinimumValue = (System.Decimal)(System.UInt32.MinValue);
                    dataTypeMaximumValue = (System.Decimal)(System.UInt32.MaxValue);
                }
                else if (currentType == _UInt16Type)
                {
                    dataTypeMinimumValue = (System.Decimal)(System.UInt16.MinValue);
                    dataTypeMaximumValue = (System.Decimal)(System.UInt16.MaxValue);
                }
                else if (currentType == _ByteType)
                {
                    dataTypeMinimumValue = (System.Decimal)(System.Byte.MinValue);
                    dataTypeMaximumValue = (System.Decimal)(System.Byte.MaxValue);
                }
                else
                {
                    DbC.Fail(this, "DataType not supported by this control!");
                }
            }
        }

        /// <summary>
        /// Accepts only the six value classes tested below; null or any other value gives false.
        /// </summary>
        internal static bool IsSupportedDataType(CoDIAValue value)
        {
            if (value is BrinoLin.BasicDataTypes.I32Value)
                return true;
            else if (value is BrinoLin.BasicDataTypes.I16Value)
                return true;
            else if (value is BrinoLin.BasicDataTypes.I8Value)
                return true;
            else if (value is BrinoLin.BasicDataTypes.U32Value)
                return true;
            else if (value is BrinoLin.BasicDataTypes.U16Value)
                return true;
            else if (value is BrinoLin.BasicDataTypes.U8Value)
                return true;

            return false;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();

            base.Dispose(disposing);
        }
    }

    /// <summary>
    /// Because the original NumericUpDown has a private field for this value we clone the entire class to override the property settings accessor.
    /// This is necessary due to update the '.Text' property of the control even if the property '.Value' does not change.
    /// (Changed the name of the clone to enable the Toolbox-Designer always).
    /// </summary>
    [ToolboxItem(false)]
    public class NumericUpDownExt : NumericUpDown
    {
        /// <summary>
        /// Resolves the non-public NumericUpDown field 'currentValueChanged' once through
        /// reflection and caches a setter for it. Throws if the field or the setter cannot be
        /// obtained.
        /// </summary>
        public void ForceUpdateEditText()
        {
            if (_currentValueChangedSetter == null)
            {
                Type type = typeof(NumericUpDown);
                System.Reflection.FieldInfo mi = type.GetField("currentValueChanged", BindingFlags.NonPublic | BindingFlags.Instance);
                if (mi == null)
                    throw new Exception("NumericUpDownExt: Unable to resolve 'currentValueChanged' field via reflection.");
                _currentValueChangedSetter = DynamicMethodCompiler.CreateSetHandler(type, mi);
                if (_currentValueChangedSetter == null)
                    throw new Exception("NumericUpDownExt: Unable to create DynamicMethod for access to field 'currentValueChanged' field.");
            }
            // Marking the value as changed before UpdateEditText makes the text be rebuilt from
            // the current value, even though Value was not assigned.
            _currentValueChangedSetter(this, true);
            this.UpdateEditText();
        }

        /// <summary>
        /// Static, so the setter is built once and shared by every instance.
        /// </summary>
        static DynamicMethodCompiler.SetHandler _currentValueChangedSetter;
    }
}

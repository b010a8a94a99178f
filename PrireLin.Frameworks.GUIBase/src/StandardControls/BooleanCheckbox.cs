/*
 * Wraps an AdvancedCheckBox as a parameter control whose value arrives through subscription
 * updates, either as a plain BooleanValue or as a three-state enum value. GetCurrentValue answers
 * in the same kind that was last received. The caption comes from CheckboxOptions: a fixed text, a
 * blank, or the localized parameter label delivered by the label subscription. Whenever the
 * caption is empty, the checkbox itself becomes the LabelFocusControl. Validation is switched off
 * and every state counts as valid.
 */
using System;

using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BrinoLin.BasicDataTypes;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Localization;
using BrinoLin.Services.Application.DataAccess;
using PrireLin.Components.GUI.NativeControls;
using PrireLin.Frameworks.GUIBase.AggregationClasses;
using PrireLin.Frameworks.GUIBase.BaseControls;
using PrireLin.DataTypes;

namespace PrireLin.Frameworks.GUIBase.StandardControls
{
	[ToolboxItem(true), ToolboxBitmap (typeof(CheckBox))]
	public class BooleanCheckbox : ParameterControlBase
	{        
		private AdvancedCheckBox checkboxValue;
		private System.ComponentModel.IContainer components;
        private CheckboxOptions checkboxOptions;
        /// <summary>
        /// Set only when a three-state value arrives in ObserverValueChanged and cleared only by
        /// ResetControl; it decides which value type GetCurrentValue builds.
        /// </summary>
        private bool isThreeState;

		public BooleanCheckbox()
		{
			// Must run first: it creates checkboxValue, which every following line dereferences.
			InitializeComponent();

            // The options object wraps the checkbox, and its PropertiesChanged event drives all
            // caption changes made at design time or run time.
            checkboxOptions = new CheckboxOptions(checkboxValue);
            checkboxOptions.PropertiesChanged += new PropertyChangedEventHandler(CheckboxOptions_PropertiesChanged);

            tooltipControlClient.AddTooltipControl(checkboxValue);
            // Matches ValidateContent, which reports every state as valid anyway.
            this.ValidationEnabled = false;
            // Forwards the inner checkbox's value and focus events to the base class handlers, so
            // the base reacts as if they came from this control.
            checkboxValue.CheckedChanged += new EventHandler(OnControlValueChanged);
            checkboxValue.KeyDown += new KeyEventHandler(OnControlKeyDown);
            checkboxValue.LostFocus += new EventHandler(OnControlLeave);
            checkboxValue.GotFocus += new EventHandler(OnControlEnter);
        }

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		private void InitializeComponent()
		{
            this.checkboxValue = new PrireLin.Components.GUI.NativeControls.AdvancedCheckBox();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // checkboxValue
            // 
            this.tooltipProxy.SetAdvancedTooltipClientDetected(this.checkboxValue, true);
            this.checkboxValue.AutoSize = true;
            this.checkboxValue.AutoSizeDirection = PrireLin.Components.GUI.NativeControls.AutoSizeDirection.Horizontal;
            this.checkboxValue.Dock = System.Windows.Forms.DockStyle.Top;
            this.checkboxValue.Location = new System.Drawing.Point(182, 0);
            this.checkboxValue.MultiLine = false;
            this.checkboxValue.Name = "checkboxValue";
            this.checkboxValue.Size = new System.Drawing.Size(370, 14);
            this.checkboxValue.TabIndex = 0;
            this.Controls.Add(this.checkboxValue);
            // 
            // BooleanCheckbox
            // 
            this.Name = "BooleanCheckbox";
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

		}

        [Category("Codia Appearance"), 
        DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
        public CheckboxOptions CheckboxOptions
        {
            get 
            {
			    return checkboxOptions;
            }
        }

        /// <summary>
        /// Last localized label received, kept even while another caption style is active so that
        /// switching to ParameterLabel can show it at once.
        /// </summary>
        private string parameterLabel = "";

        public override object Value
        {
            get
            {
                return base.Value;
            }
            set
            {
                // Non-bool values fail the contract. Before the parameter state is initialized,
                // only the base stores the value and the checkbox is left untouched.
                DbC.Require(this, value is bool, "Can only assign Boolean values to a Checkbox Control!");
                if (parameterState.IsInitialized)
                {
                    checkboxValue.Checked = Convert.ToBoolean(value);
                }
                base.Value = value;
            }
        }

		protected override Control GetEditControl()
		{
            return checkboxValue;
		}

		protected override ParameterControlType GetEditControlType()
		{
            return ParameterControlType.UserChangeable;
		}
		
		/// <summary>
		/// Example: in three-state mode an Indeterminate box yields NotAvailable, and Unchecked
		/// falls to the default branch and yields False. In two-state mode only Checked matters.
		/// </summary>
		protected override CoDIAValue GetCurrentValue()
		{
            if (isThreeState)
            {
                switch (checkboxValue.CheckState)
                {
                    case CheckState.Checked:
                        return new GenericEnumValue<EBooleanThreeState>(EBooleanThreeState.True);
                    case CheckState.Indeterminate:
                        return new GenericEnumValue<EBooleanThreeState>(EBooleanThreeState.NotAvailable);
                    default:
                        return new GenericEnumValue<EBooleanThreeState>(EBooleanThreeState.False);
                }
            }
            else
            {
                return new BooleanValue(checkboxValue.Checked);
            }
		}

		protected override void ControlStateChanged(bool enabled, bool readOnly)
		{
            // Read-only counts as disabled. For example, enabled=true with readOnly=true leaves
            // the checkbox disabled.
            checkboxValue.Enabled = (enabled && !readOnly);
		}

		protected override void ResetControl()
		{
			checkboxValue.Checked = false;
            // Returns to two-state mode until another three-state value arrives.
            isThreeState = false;
        }

		protected override void ObserverValueChanged(BaseSubscriptionService.SubscriptionData updateEvent, out bool validationParamaterChanged)
		{
            validationParamaterChanged = false;
            
			// Only the value and label subscriptions are handled; any other ID is ignored, and
			// validationParamaterChanged stays false in every case.
			switch((int)updateEvent.ClientReference)
			{
                case (int)BaseSubscriptionID.Value:
                    DbC.Assert(this, (updateEvent.Value is BooleanValue || updateEvent.Value is GenericEnumValue<EBooleanThreeState>), "Invalid datatype! Expected 'BooleanValue' or 'BooleanThreeStateValue'.");
                    if (updateEvent.Value is BooleanValue)
                    {
                        checkboxValue.Checked = (updateEvent.Value as BooleanValue).Value;
                    }
                    else
                    {
                        // A BooleanValue update does not clear this flag, so once a three-state
                        // value has arrived, GetCurrentValue keeps answering with the enum type
                        // until ResetControl.
                        isThreeState = true;
                        switch ((updateEvent.Value as GenericEnumValue<EBooleanThreeState>).Value)
                        {
                            case EBooleanThreeState.False:
                                checkboxValue.CheckState = CheckState.Unchecked;
                                break;
                            case EBooleanThreeState.True:
                                checkboxValue.CheckState = CheckState.Checked;
                                break;
                            case EBooleanThreeState.NotAvailable:
                                checkboxValue.CheckState = CheckState.Indeterminate;
                                break;
                            // Unknown enum values leave the checkbox state unchanged.
                            default:
                                break;
                        }
                    }
                    break;
                case (int)BaseSubscriptionID.Label:
                    // The label value is a resource key, translated here through the resource
                    // manager.
                    parameterLabel = resourceManager.GetString(((LocalizedStringValue)updateEvent.Value).Value);
                    if (checkboxOptions.Text == CaptionStyle.ParameterLabel)
                    {
                        checkboxValue.Text = parameterLabel;

                        // Same rule as at the end of CheckboxOptions_PropertiesChanged; it is
                        // needed here because this path changes the text without going through
                        // that handler.
                        if (String.IsNullOrEmpty(checkboxValue.Text))
                        {
                            LabelFocusControl = checkboxValue;
                        }
                        else
                        {
                            LabelFocusControl = null;
                        }
                    }
                    break;
            }
		}

		protected override void ValidateContent(out bool isValid, out bool isDataTypeCompliant)
		{

            isDataTypeCompliant = true;
            isValid = true;
		}

        /// <summary>
        /// Recomputes the caption when the caption style or the fixed text changes. The
        /// LabelFocusControl rule below runs after every property change, including unrelated ones.
        /// </summary>
        private void CheckboxOptions_PropertiesChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Text")
            {
                switch (checkboxOptions.Text)
                {
                    case CaptionStyle.FixedText:
                        checkboxValue.Text = checkboxOptions.FixedText;
                        break;
                    case CaptionStyle.None:
                        // A single space rather than an empty string, so the emptiness check below
                        // sets LabelFocusControl to null and the checkbox does not take the
                        // label's focus role.
                        checkboxValue.Text = " ";
                        break;
                    case CaptionStyle.ParameterLabel:

                        if (base.DesignMode)
                        {
                            // No label subscription feeds the designer, so a placeholder is shown
                            // instead of the stored label.
                            checkboxValue.Text = "{.Label}";
                        }
                        else
                        {
                            checkboxValue.Text = parameterLabel;
                        }
                        break;
                    default:
                        break;
                }
            }
            else if (e.PropertyName == "FixedText" && checkboxOptions.Text == CaptionStyle.FixedText)
            {
                checkboxValue.Text = checkboxOptions.FixedText;
            }

            if (String.IsNullOrEmpty(checkboxValue.Text))
            {
                LabelFocusControl = checkboxValue;
            }
            else
            {
                LabelFocusControl = null;
            }
        }
	}
}

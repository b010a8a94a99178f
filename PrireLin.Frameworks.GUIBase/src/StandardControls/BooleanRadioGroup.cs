using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using BrinoLin.BasicDataTypes;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Services.Application.DataAccess;

using PrireLin.Frameworks.GUIBase.AggregationClasses;
using PrireLin.Frameworks.GUIBase.BaseControls;

using PrireLin.Components.GUI.NativeControls;
using PrireLin.Components.GUI.NativeControls.BaseControls;

namespace PrireLin.Frameworks.GUIBase.StandardControls
{
    /// <summary>
    /// A control displaying a radio group for Boolean values
    /// </summary>
    [ToolboxBitmap(typeof(GuiManager), "StandardControls.RadioGroup.bmp")]
    [ToolboxItem(true)]
    public class BooleanRadioGroup : PrireLin.Frameworks.GUIBase.BaseControls.ParameterControlBase
    {
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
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


        #region Member Attributes

        /// <summary>
        /// Container for the designer generated components
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// The designer created radio group
        /// </summary>
        private RadioButtonGroup radioGroupValue;


        /// <summary>
        /// The options of the radio group
        /// </summary>
        private FramedListBaseOptions groupOptions;

        #endregion


        #region Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() 
        {
            this.radioGroupValue = new PrireLin.Components.GUI.NativeControls.RadioButtonGroup();
            ((System.ComponentModel.ISupportInitialize)(this.radioGroupValue)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // radioGroupValue
            // 

            this.tooltipProxy.SetAdvancedTooltipProxyDetected(this.radioGroupValue, true);

            this.radioGroupValue.AutoSize = true;

            this.radioGroupValue.AutoSizeDirection = PrireLin.Components.GUI.NativeControls.AutoSizeDirection.Vertical;
            this.radioGroupValue.Dock = System.Windows.Forms.DockStyle.Top;
            this.radioGroupValue.Location = new System.Drawing.Point(182, 0);
            this.radioGroupValue.Name = "radioGroupValue";
            this.radioGroupValue.Size = new System.Drawing.Size(370, 0);

            this.radioGroupValue.TabIndex = 0;
            // 
            // BooleanRadioGroup
            this.Controls.Add(this.radioGroupValue);
            this.Name = "BooleanRadioGroup";
            ((System.ComponentModel.ISupportInitialize)(this.radioGroupValue)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion


        //----------------------------------------------------------------
        // Constructor
        //----------------------------------------------------------------

        /// <summary>
        /// Standard Constructor
        /// </summary>
        public BooleanRadioGroup()
            : base()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();

            // We cannot validate the radiogroup, because the Validating event is not routed correctly
            groupOptions = new PrireLin.Components.GUI.NativeControls.FramedListBaseOptions(this.radioGroupValue);

            // The group's collection focus events are routed to the base enter and leave handling,
            // because focus moves between the single buttons.
            radioGroupValue.CollectionGotFocus += new EventHandler(OnControlEnter);
            radioGroupValue.CollectionLostFocus += new EventHandler(OnControlLeave);
            // A check change fires for the cleared item too; the handler reports only the newly
            // checked one.
            radioGroupValue.CheckedChanged += new PrireLin.Components.GUI.NativeControls.CheckedChangedEventHandler(radioGroupValue_CheckedChanged);

            radioGroupValue.KeyDown += new KeyEventHandler(OnControlKeyDown);
            tooltipControlClient.AddTooltipControl(this.radioGroupValue);
            // Validation is turned off; ValidateContent only reports whether an item is selected.
            ValidationEnabled = false;

            // default items for design mode
            radioGroupValue.Items.Add(new RadioButtonGroupItem("", true, false, null, null, false));
            // Exactly two items are required: index 0 stands for true and index 1 for false. The
            // code indexes both directly.
            radioGroupValue.Items.Add(new RadioButtonGroupItem("", true, false, null, null, false));
        }

        //----------------------------------------------------------------
        // Control Properties
        //----------------------------------------------------------------

        #region Control Properties

        /// <summary>
        /// Returns an FramedListBaseOptions object encapsulating options of the radio group
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Category("Codia Appearance")]
        public FramedListBaseOptions GroupOptions
        {
            get
            {
                return groupOptions;
            }
        }


        /// <summary>
        /// called if the check state of a control changes
        /// is then cascaded to this controls changed event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void radioGroupValue_CheckedChanged(object sender, PrireLin.Components.GUI.NativeControls.CheckedChangedEventArgs e)
        {
            // Only the item that became checked raises the change, so one switch gives one event
            // and not two.
            if (this.radioGroupValue.Items[e.ChangedItemIndex].Checked)
            {
                this.OnControlValueChanged(sender, e);
            }
        }

        /// <summary>
        /// Gets or sets the value of the radio group
        /// </summary>
        public override System.Object Value
        {

            set
            {
                DbC.Require(this, value is Boolean, "Can only assign Boolean values to a Checkbox Control!");

                // Before initialization only the base value is stored and the buttons are left as
                // they are.
                if (this.parameterState.IsInitialized)
                {
                    Boolean newValue = Convert.ToBoolean(value);
                    BooleanValue oldValue = GetCurrentValue() as BooleanValue;
                    if (newValue)
                    {
                        radioGroupValue.Items[0].Checked = true;
                    }
                    else
                    {
                        radioGroupValue.Items[1].Checked = true;
                    }

                    // The change is raised only when the value differs from the earlier selection,
                    // or when nothing was selected before.
                    if (oldValue == null || newValue != oldValue.Value)
                    {
                        this.OnControlValueChanged(this.radioGroupValue, System.EventArgs.Empty);
                    }


                }
                base.Value = value;
            }
            get
            {
                return base.Value;
            }
        }

        #endregion


        //----------------------------------------------------------------
        // Control Implementation
        //----------------------------------------------------------------

        #region Control Implementation

        /// <summary>
        /// Returns the Radio group
        /// </summary>
        protected override Control GetEditControl()
        {
            return this.radioGroupValue;
        }

        /// <summary>
        /// @see PrireLin.Frameworks.GUIBase.BaseControls.ParameterControlBase.GetEditControlType();
        /// </summary>
        protected override ParameterControlType GetEditControlType()
        {
            return ParameterControlType.UserChangeable;
        }

        /// <summary>
        /// @see PrireLin.Frameworks.GUIBase.BaseControls.ParameterControlBase.GetCurrentValue();
        /// </summary>
        protected override CoDIAValue GetCurrentValue()
        {
            // No selected item means no value, which is different from false.
            if (radioGroupValue.SelectedItems.Count == 0)
                return null;

            // Item 0 checked means true; in all other cases item 1 is taken as checked.
            return new BooleanValue(radioGroupValue.Items[0].Checked);
        }

        protected override void ResetControl()
        {
            radioGroupValue.Items[0].Text = "";
            this.radioGroupValue.Items[1].Text = "";
        }


        /// <summary>
        /// @see PrireLin.Frameworks.GUIBase.BaseControls.ParameterControlBase.ControlStateChanged();
        /// </summary>
        protected override void ControlStateChanged(bool enabled, bool readOnly)
        {
            radioGroupValue.Enabled = enabled && !readOnly;
        }

        /// <summary>
        /// Specifies The enumeration as to what paths are observed.
        /// </summary>
        private enum SubscriptionID
        {
            BooleanTrueString = 2,
            BooleanFalseString,
        }


        /// <summary>
        /// Subscribes to the names of the Boolean strings
        /// </summary>
        protected override void AddObserver(Observer parameterObserver)
        {
            parameterObserver.AddSubscription((int)SubscriptionID.BooleanTrueString, this.FullDataPath.Append(new DataPath("TrueString")));
            parameterObserver.AddSubscription((int)SubscriptionID.BooleanFalseString, this.FullDataPath.Append(new DataPath("FalseString")));
        }


        /// <summary>
        /// Updates the control as the true and false strings changed
        /// </summary>
        protected override void ObserverValueChanged(BaseSubscriptionService.SubscriptionData updateEvent,
                                                     out bool validationParamaterChanged)
        {
            validationParamaterChanged = false;

            switch (updateEvent.ClientReference)
            {

                // Reference of the main value subscription, apart from the TrueString and
                // FalseString ids.
                case -2147483647:
                    if (updateEvent.Value is BooleanValue)
                    {
                        // The change is compared and raised before the check is set, so at event
                        // time the control still shows the old value.
                        if (!updateEvent.Value.Equals(GetCurrentValue()))
                        {
                            OnControlValueChanged(this.radioGroupValue, EventArgs.Empty);
                        }

                        if ((updateEvent.Value as BooleanValue).Value)
                        {
                            radioGroupValue.Items[0].Checked = true;
                        }
                        else
                        {
                            radioGroupValue.Items[1].Checked = true;
                        }
                    }
                    else
                    {
                        DbC.Fail(this, "Invalid datatype for BooleanRadioGroup! Expected 'BooleanValue'.");
                    }
                    break;
                case (int)SubscriptionID.BooleanTrueString:
                    // The observed value is a resource key; the shown label is the text found for
                    // it.
                    radioGroupValue.Items[0].Text = resourceManager.GetString((updateEvent.Value as LocalizedStringValue).Value);
                    break;
                case (int)SubscriptionID.BooleanFalseString:
                    radioGroupValue.Items[1].Text = resourceManager.GetString((updateEvent.Value as LocalizedStringValue).Value);
                    break;
                default: break;

            }
        }


        /// <summary>
        /// @see PrireLin.Frameworks.GUIBase.BaseControls.ParameterControlBase.ValidateContent();
        /// </summary>
        override protected void ValidateContent(out bool isValid, out bool isDataTypeCompliant)
        {
            // A value exists only once a button is selected, and any such selection is a valid
            // Boolean.
            isValid = !(radioGroupValue.SelectedItems.Count == 0);

            /// The Value has to be Boolean, this is compliant with the DataType in all cases
            isDataTypeCompliant = isValid;
        }
        #endregion
    }
}

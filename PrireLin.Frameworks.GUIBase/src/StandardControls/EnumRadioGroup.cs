using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using BrinoLin.BasicDataTypes;
using BrinoLin.Infrastructure.Localization;
using BrinoLin.Services.Application.DataAccess;

using PrireLin.DataTypes;
using PrireLin.Components.GUI.NativeControls;
using PrireLin.Components.GUI.NativeControls.AdvancedTooltip;
using PrireLin.Components.GUI.NativeControls.BaseControls;

using PrireLin.Frameworks.GUIBase.AggregationClasses;
using PrireLin.Frameworks.GUIBase.BaseControls;
using PrireLin.Frameworks.GUIBase.DataTypeAdapters;
using PrireLin.Frameworks.GUIBase.StandardControls;

namespace PrireLin.Frameworks.GUIBase.StandardControls
{
	/// <summary>
	/// A radio button group control for an EnumerationListValue. The class supports full
	/// validation and observation as well as multi-line entries with an additional helptext
	/// per entry.
	/// </summary>
    /// <exclude/>
	[ToolboxBitmap(typeof(GuiManager), "StandardControls.RadioGroup.bmp")]
    [ToolboxItem(true)]
	public class EnumRadioGroup : ParameterControlBase
	{
	#region Constructor/Destructor/Dispose
		
		/// <overloads>Initializes a new instance of the EnumRadioGroup class.</overloads>		
		/// <summary>
		/// Initializes a new instance of the EnumRadioGroup class.
		/// </summary>
		/// <remarks>The empty EnumRadioGroup class is never valid and instead throws validation error
		/// messages.</remarks>
		public EnumRadioGroup()
		{
			this.InitializeComponent();
			// The options object wraps radioGroupValue, so it must be created after
			// InitializeComponent has built that control.
			this.groupOptions = new FramedListBaseOptions(this.radioGroupValue);
			
			// register events
			this.radioGroupValue.CollectionGotFocus += new EventHandler(OnControlEnter);
			this.radioGroupValue.CollectionLostFocus += new EventHandler(OnControlLeave);
			// Only forwards a change when an item becomes checked; the matching uncheck of the
			// previous item is dropped so one user click raises one value change.
			this.radioGroupValue.CheckedChanged += new CheckedChangedEventHandler(OnRadioGroupValue_CheckedChanged);
			this.radioGroupValue.KeyDown += new KeyEventHandler(this.OnControlKeyDown);
			this.tooltipControlClient.AddTooltipControl(this.radioGroupValue);
		
			// initialize validation
			this.ValidationEnabled=false;
			
			// empty entry list
			this.enumEntries = new ArrayList();
		}
		
	#endregion

	#region Designer management code

		protected PrireLin.Components.GUI.NativeControls.RadioButtonGroup radioGroupValue;
		FramedListBaseOptions groupOptions;

		private System.ComponentModel.IContainer components;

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
			this.tooltipProxy.SetAdvancedTooltipProxyDetected(this.radioGroupValue, true);
			// 
			// radioGroupValue
			// 
			this.radioGroupValue.AutoSize = true;
			this.radioGroupValue.AutoSizeDirection = PrireLin.Components.GUI.NativeControls.AutoSizeDirection.Vertical;
			this.radioGroupValue.Dock = System.Windows.Forms.DockStyle.Top;
			this.radioGroupValue.Location = new System.Drawing.Point(182, 0);
			this.radioGroupValue.Name = "radioGroupValue";
			this.radioGroupValue.Size = new System.Drawing.Size(370, 0);
			this.radioGroupValue.TabIndex = 0;
			// 
			// EnumRadioGroup
			// 
			this.Controls.Add(this.radioGroupValue);
			this.Name = "EnumRadioGroup";
			((System.ComponentModel.ISupportInitialize)(this.radioGroupValue)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

	#endregion
	
	#region Appearance
		/// <summary>
		/// Gets the GroupOptions used for this EnumRadioGroup
		/// </summary>
		[Category("Codia Appearance")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public FramedListBaseOptions GroupOptions
		{
			get { return this.groupOptions; }
		}
		
		private bool showHelpBelowEntry=false;
		
		/// <summary>
		/// Determines wether the help text of an individual enumeration value should be shown
		/// directly below the entry label in the same check button.
		/// </summary>
		[Category("Codia Settings")]
		[DefaultValue(false)]
		public bool ShowHelpBelowEntry
		{
			get { return this.showHelpBelowEntry; }
			set
			{
				if (value!=this.showHelpBelowEntry)
				{						
					this.showHelpBelowEntry=value;
					if (this.radioGroupValue.Items.Count>0)
						this.UpdateRadioGroup(true);
				}
			}
		}
		
		private bool multiLineEntries=false;
		
		/// <summary>
		/// If true the each radio button may span over multiple line to allow longer entry names.
		/// </summary>
		[Category("Codia Settings")]
		[DefaultValue(false)]
		public bool MultiLineEntries
		{
			get { return this.multiLineEntries; }
			set
			{
				if (value!=this.multiLineEntries)
				{						
					this.multiLineEntries=value;
					if (this.radioGroupValue.Items.Count>0)
						this.UpdateRadioGroup(true);
				}
			}
		}
		
		private bool showAllItems=false;
		
		/// <summary>
		/// Marks all enumeration entries to be shown. Combines that with the entries
		/// visibility setting.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool ShowAllItems
		{
			get { return this.showAllItems; }
			set
			{
				if (value!=this.showAllItems)
				{
					this.showAllItems=value;
					if (this.parameterState.IsInitialized)
						this.UpdateRadioGroup(true);
				}
			}
		}
	#endregion
		
	#region Event handling
		
		#region CheckedChanged
		/// <summary>
		/// Handles the CheckedChanged event of the RadioGroupValue for individual buttons to forward an
		/// actual change to this controls CheckedChanged event.
		/// </summary>
		protected virtual void OnRadioGroupValue_CheckedChanged(object sender, CheckedChangedEventArgs e)
		{
			// forward event if this actually became checked
			if (this.radioGroupValue.Items[e.ChangedItemIndex].Checked)
				this.OnControlValueChanged(sender, e);
		}		
		#endregion

	#endregion

	#region Value handling
		/// <summary>
		/// Called when the control's value should be set.
		/// </summary>
		/// <param name="value">The new value to set.</param>
		public override object Value
		{
			get
			{
				return base.Value;
			}
			set
			{
				// only try to set the new value if the control was already initialized
				if (this.parameterState.IsInitialized)
				{
					// Convert.ToInt32 throws for values that cannot be converted; before
					// initialization no conversion happens here and base.Value keeps the raw
					// value.
					I32Value newValue=new I32Value(Convert.ToInt32(value));
					this.SetRadioGroupValue(newValue);
				}
				
				// may result in an incompatibility exception for convert errors or store
				// for later value setting otherwise.
				base.Value=value;
			}
		}
	#endregion

	#region Validation stuff
		/// <summary>
		/// Returns the control that is actually edited.
		/// </summary>
		/// <returns>The control that is to edit the parameter</returns>
		protected override Control GetEditControl()
		{
			return this.radioGroupValue;
		}

		/// <summary>
		/// Returns the control type that can be used for editing the parameter value.
		/// </summary>
		/// <returns>The available edit action(s) for this control.</returns>
		protected override ParameterControlType GetEditControlType()
		{
			return ParameterControlType.UserChangeable;
		}
		
		/// <summary>
		/// Re-reads the currently selected value from the component in bus compatible form.
		/// </summary>
		/// <returns>The current value of the edit control.</returns>
		protected override CoDIAValue GetCurrentValue()
		{
			// Returns null when nothing is checked; callers treat null as "no value", which also
			// makes ValidateContent report the control invalid.
			if (this.radioGroupValue.SelectedItems.Count==0)
				return null;
			else
				return (this.radioGroupValue.SelectedItems[0].Tag as EnumerationListEntry).Value;
		}
		
		/// <summary>
		/// Resets the controls state to an uninitialized state.
		/// </summary>
		protected override void ResetControl()
		{
			this.enumEntries.Clear();
			this.radioGroupValue.Items.Clear();
		}
		
		/// <summary>
		/// Performs modifications to visible/enabled state of the control based on the controls current edit state.
		/// </summary>
		/// <param name="enabled">True if enabled.</param>
		/// <param name="readOnly">True if readonly.</param>
		protected override void ControlStateChanged(bool enabled, bool readOnly)
		{
			this.radioGroupValue.Enabled=enabled && !readOnly;
		}
		#endregion

	#region Observation stuff
		private enum SubscriptionID
		{
			EnumerationList = 1
		};

		/// <summary>
		/// Called upon observer instantiation to allow the control to add its subscriptions.
		/// </summary>
		/// <param name="parameterObserver">Observer to add subscriptions to.</param>
		protected override void AddObserver(Observer parameterObserver)
		{
			parameterObserver.AddSubscription((int)SubscriptionID.EnumerationList,
			                                  this.FullDataPath.Append(new DataPath("EnumerationList")));
		}

		private bool enumValueChanged;
		private I32Value cachedEnumValue;

		/// <summary>
		/// Allows derrived classes to react to a starting update cycle.
		/// </summary>
		/// <param name="updateEventCount"></param>
		protected override void ObserverUpdateStarted(int updateEventCount)
		{
			// clear modification flag
			this.cachedEnumValue=this.GetCurrentValue() as I32Value;
			// Cleared at the start of every update cycle so ObserverUpdateFinished can tell
			// whether the cycle carried a new enum value.
			this.enumValueChanged=false;
		}

		/// <summary>
		/// Called when one of the value observed by this control changes.
		/// </summary>
		/// <param name="updateEvent">Additional data about the observed value.</param>
		/// <param name="validationParamaterChanged">Indicates wether the controls validation paramaters
		/// changed and revalidation should be performed.</param>
		protected override void ObserverValueChanged(BaseSubscriptionService.SubscriptionData updateEvent,
			out bool validationParamaterChanged)
		{
			validationParamaterChanged=false;
			switch(updateEvent.ClientReference)
			{
					// value update
				case ((int)SubscriptionID.EnumerationList):
					// The entry list is replaced wholesale, so duplicate or removed entries from
					// an earlier list never survive a list update.
					this.enumEntries.Clear();
					this.enumEntries.AddRange(((EnumerationListValue)updateEvent.Value).Value);
					// Passing false skips reselection here; the selection is restored in
					// ObserverUpdateFinished from the value cached at the start of the cycle.
					this.UpdateRadioGroup(false);
					break;
					
					// value update in updating
				case (unchecked((int)0x80000000) | (int)SubscriptionID.EnumerationList):
					// update value
					this.enumValueChanged=true;
					// The high bit marks the value update for the same subscription, so both cases
					// share SubscriptionID.EnumerationList in the low bits.
					this.SetRadioGroupValue(updateEvent.Value as I32Value);
					break;
			}
		}

		/// <summary>
		/// Called at the end of an update cycle.
		/// </summary>
		protected override void ObserverUpdateFinished()
		{
			// set modified enum to radio
			if (!this.enumValueChanged && this.cachedEnumValue != null)
				this.SetRadioGroupValue(this.cachedEnumValue);
			// Dropped so a later cycle never restores a stale selection.
			this.cachedEnumValue=null;
		}
			
		/// <summary>
		/// Validates the content of the control.
		/// </summary>
		/// <param name="isValid">True if the content is valid.</param>
		/// <param name="isDataTypeCompliant">True if the control is datatype compliant.</param>
		protected override void ValidateContent(out bool isValid, out bool isDataTypeCompliant)
		{
			// An empty group, or a value matching no entry, counts as both invalid and not
			// datatype compliant.
			isValid = this.radioGroupValue.SelectedItems.Count != 0;
			isDataTypeCompliant = isValid;
		}
		#endregion

	#region Local value tracking
		private ArrayList enumEntries;
		
		/// <summary>
		/// Updates the radio group to show the values and labels from the current value.
		/// </summary>
		/// <param name="updateValue">If true the current value is reselected.</param>
		private void UpdateRadioGroup(bool updateValue)
		{
			// save current and old values
			I32Value oldValue=this.GetCurrentValue() as I32Value;
			
			// disable change notification
			this.radioGroupValue.CheckedChanged -= new CheckedChangedEventHandler(OnRadioGroupValue_CheckedChanged);

			// re-fill control values
			this.radioGroupValue.SuspendLayout();
			// Clearing drops the checked state too, which is why the old value is read before this
			// and reapplied afterwards when updateValue is true.
			this.radioGroupValue.Items.Clear();
			foreach(EnumerationListEntry entry in this.enumEntries)
			{
				// showAllItems overrides the per-entry visibility; hidden entries stay in
				// enumEntries and may still be inserted by SetRadioGroupValue.
				if (entry.Visible || this.showAllItems)
				{
					string labelText=this.resourceManager.GetString(entry.Label.Value);
					if (this.showHelpBelowEntry && !LocalizedStringValue.IsNullOrEmpty(entry.Help))
						labelText+=Environment.NewLine+this.resourceManager.GetString(entry.Help.Value);
					this.radioGroupValue.Items.Add(new RadioButtonGroupItem(
					                               	labelText,
					                               	entry.Selectable,
					                               	false,
					                               	entry,
					                               	entry.Help!=null?this.resourceManager.GetString(entry.Help.Value):null,
					                               	this.multiLineEntries));
				}
			}
			this.radioGroupValue.ResumeLayout(true);
			
			// restore change notification
			this.radioGroupValue.CheckedChanged += new CheckedChangedEventHandler(OnRadioGroupValue_CheckedChanged);
			
			if (updateValue)
				this.SetRadioGroupValue(oldValue, oldValue);
		}
		
		/// <summary>
		/// Sets the checked state of the enum radio group items to the selected value. If this
		/// value is not in the list of labels a dummy entry with the selected value is added.
		/// </summary>
		/// <param name="selectedValue">The value to be selected.</param>
		private void SetRadioGroupValue(I32Value selectedValue, I32Value oldValue=null)
		{
			bool foundValue=false;
			// A null oldValue means the caller did not supply one; the current selection is read
			// before any item is checked.
			if (oldValue==null)
				oldValue=this.GetCurrentValue() as I32Value;

			// update checked state of items
			this.radioGroupValue.CheckedChanged -= new CheckedChangedEventHandler(OnRadioGroupValue_CheckedChanged);
			for (int i=0; i<this.radioGroupValue.Items.Count; i++)
			{
				if (((EnumerationListEntry)this.radioGroupValue.Items[i].Tag).Value.Equals(selectedValue))
				{
					foundValue=true;
					this.radioGroupValue.Items[i].Checked=true;
					break;
				}
			}
			
			// if not match add a new entry
			if (!foundValue)
			{
				for (int i=0; i<this.radioGroupValue.Items.Count; i++)
					this.radioGroupValue.Items[i].Checked=false;
				// A selected value whose entry is not shown is inserted from enumEntries; a value
				// absent from enumEntries as well leaves nothing checked.
				for (int i=0; i<this.enumEntries.Count; i++)
				{
					EnumerationListEntry entry=this.enumEntries[i] as EnumerationListEntry;
					if (entry.Value.Equals(selectedValue))
					{
						// Set value entry to the right position, skip to the next entry if found
						int insertIndex, newInsertIndex;
						insertIndex=this.radioGroupValue.Items.Count;
						// Places the entry before the first later entry already shown, keeping
						// list order. With entries A,B,C and only A and C shown, inserting B finds
						// C at index 1 and inserts there; with no later shown entry it is
						// appended.
						for (int j=i+1; j<this.enumEntries.Count; j++)
						{
							newInsertIndex=this.radioGroupValue.Items.GetItemIndexByTag(this.enumEntries[j]);
							if (newInsertIndex>=0)
							{
								insertIndex=newInsertIndex;
								break;
							}
						}
						
						string labelText=this.resourceManager.GetString(entry.Label.Value);
						if (this.showHelpBelowEntry && !LocalizedStringValue.IsNullOrEmpty(entry.Help))
							labelText+=Environment.NewLine+this.resourceManager.GetString(entry.Help.Value);
						this.radioGroupValue.Items.Insert(insertIndex,
						                                  new RadioButtonGroupItem(
						                                  	labelText,
						                                  	entry.Selectable,
						                                  	true,
						                                  	entry,
						                                  	entry.Help!=null?this.resourceManager.GetString(entry.Help.Value):null,
						                                  	this.multiLineEntries));
						break;
					}
				}
			}
			// Handler reattached only after all checks so the programmatic changes above never
			// reach OnRadioGroupValue_CheckedChanged.
			this.radioGroupValue.CheckedChanged += new CheckedChangedEventHandler(OnRadioGroupValue_CheckedChanged);

			// send value changed event
			if ((selectedValue==null && oldValue!=null)||(selectedValue!=null && (oldValue==null || !selectedValue.Value.Equals(oldValue.Value))))
				this.OnControlValueChanged(this.radioGroupValue,EventArgs.Empty);
		}
	#endregion
	}
}

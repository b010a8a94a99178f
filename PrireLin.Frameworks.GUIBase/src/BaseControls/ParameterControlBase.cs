using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BrinoLin.BasicDataTypes;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Localization;
using BrinoLin.Services.Application.DataAccess;
using Microsoft.Win32;
using PrireLin.Components.GUI.NativeControls;
using PrireLin.Components.GUI.NativeControls.AdvancedTooltip;
using PrireLin.DataTypes;
using PrireLin.Frameworks.GUIBase.AggregationClasses;
using SubscriptionData = BrinoLin.Services.Application.DataAccess.BaseSubscriptionService.SubscriptionData;

namespace PrireLin.Frameworks.GUIBase.BaseControls
{

	/// <summary>
	/// This class is the basic element for all complex GUI elements.
	/// It handles all connections to the core classes.
	/// </summary>
	[ToolboxItem(false)]
	public class ParameterControlBase : ManagedStandardControlBase, IParameterControl
	{
		#region constants

		public static readonly DataPath DefaultLabelDataPath = new DataPath("Label");
		public static readonly DataPath DefaultUnitDataPath = new DataPath("Unit");
		public static readonly DataPath DefaultHelpDataPath = new DataPath("Help");
		public static readonly DataPath DefaultOutOfRangeHelpDataPath = new DataPath("ErrorHelp");
		protected const string MsaaInitializedState = "ControlInitialized";

		#endregion


		#region fields

		/// <summary>
		/// Collection containing all custom events.
		/// </summary>
		private static readonly object EventValueChanged = new object();
		private static readonly object EventValueUpdated = new object();

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// User specified or generated label data path.
		/// </summary>
		private DataPath labelDataPath = DefaultLabelDataPath;

		/// <summary>
		/// User specified or generated unit data path.
		/// </summary>
		private DataPath unitDataPath = DefaultUnitDataPath;

		/// <summary>
		/// User specified or generated help data path.
		/// </summary>
		private DataPath helpDataPath = DefaultHelpDataPath;

		/// <summary>
		/// User specified or generated error help data path.
		/// </summary>
		private DataPath outOfRangeHelpDataPath = DefaultOutOfRangeHelpDataPath;

		/// <summary>
		/// This <see cref="Observer"/> object handles the communication with the core components.
		/// </summary>
		protected Observer parameterObserver;

		protected ParameterStateImplementation parameterState;

		private bool disableCompleteControl = false;
		private bool updateInProgress = false;
		private bool resetInProgress = false;
		private event EventHandler updateEvents;
		private bool foreColorLocked = false;
		private bool keepSizeWhenNotSubscribed = false;
		private TooltipTemplate tooltipOutOfDataTypeLimits = null;
		private TooltipTemplate tooltipApplyValue = null;
		private static EBooleanThreeState TooltipTestModeState = EBooleanThreeState.Undefined;

		#endregion


		#region construction

		/// <summary>
		///  C'tor
		/// </summary>
		public ParameterControlBase()
			: base()
		{
			// This call is required by the Windows.Forms Form Designer.
			InitializeComponent();

			// create the observer used
			parameterObserver = new Observer(this);
			parameterObserver.Update += new ObserverUpdateEventHandler(ObserverValueChangedInternal);

			parameterState = new ParameterStateImplementation(this);
			parameterState.DataStatePreset = DefaultDataStatePreset;
			parameterState.DataSourcePreset = DefaultDataSourcePreset;
			parameterState.DataStateChanged += new DataStateChangedEventHandler(ParameterDataStateChanged);
			parameterState.DataSourceChanged += new DataSourceChangedEventHandler(ParameterDataSourceChanged);
			parameterState.ParameterStateChanged += new ParameterStateChangedEventHandler(ParameterStateChangedInternal);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null) components.Dispose();
			base.Dispose(disposing);
		}

		/// <summary>
		/// Needed to initialize the control.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
		}

		#endregion


		#region data


		/// <summary>
		/// This event is raised, when the value is changed with user interaction from the GUI.
		/// </summary>
		[Category("Codia Events")]
		public event EventHandler ValueChanged
		{
			add { base.Events.AddHandler(EventValueChanged, value); }
			remove { base.Events.RemoveHandler(EventValueChanged, value); }
		}

		/// <summary>
		/// This event is raised, when a value update was received from the device.
		/// </summary>
		[Category("Codia Events")]
		public event EventHandler ValueUpdated
		{
			add { base.Events.AddHandler(EventValueUpdated, value); }
			remove { Events.RemoveHandler(EventValueUpdated, value); }
		}

		/// <summary>
		/// This event is, if an <see cref="ObserverError"/> occurred.
		/// </summary>
		[Category("Codia Events")]
		public event ObserverErrorEventHandler ObserverError
		{
			add { parameterObserver.Error += value; }
			remove { parameterObserver.Error -= value; }
		}


		/// <summary>
		/// Gets or sets a value indacting how the DataState property shall be set.
		/// </summary>
		[Category("Codia Data")]
		public DataStatePreset DataStatePreset
		{
			get { return parameterState.DataStatePreset; }
			set
			{
				// N.B.:
				// We need to set the DataState to Undefined after deserialization. But this has to happen
				// before the datamanager has been set, so we cannot do this within ISupportInitialize.EndInit...

				// changing these property might change the DataState -> raise event
				parameterState.DataStatePreset = value;
			}
		}

		/// <summary>
		/// Indicates whether the DataState property shall be serialized or not.
		/// </summary>
		/// <remarks>Called from designtime.</remarks>
		/// <returns>true if serialized, false other way.</returns>
		private bool ShouldSerializeDataStatePreset()
		{
			return parameterState.DataStatePreset != DefaultDataStatePreset;
		}

		/// <summary>
		/// Resets the DataState property to its original value.
		/// </summary>
		/// <remarks>Called from designtime.</remarks>
		private void ResetDataStatePreset()
		{
			parameterState.DataStatePreset = DefaultDataStatePreset;
		}

		/// <summary>
		/// Gets the DataState property to its default value.
		/// </summary>
		protected virtual DataStatePreset DefaultDataStatePreset
		{
			get { return DataStatePreset.Automatic; }
		}


		/// <summary>
		/// Gets or sets a value indacting how the DataSource property shall be set.
		/// </summary>
		[Category("Codia Data")]
		public DataSourcePreset DataSourcePreset
		{
			get { return parameterState.DataSourcePreset; }
			set { parameterState.DataSourcePreset = value; }
		}

		/// <summary>
		/// Indicates whether the DataSource property shall be serialized or not.
		/// </summary>
		/// <remarks>Called from designtime.</remarks>
		/// <returns>true if serialized, false other way.</returns>
		private bool ShouldSerializeDataSourcePreset()
		{
			return parameterState.DataSourcePreset != DefaultDataSourcePreset;
		}

		/// <summary>
		/// Resets the DataSource property to its original value.
		/// </summary>
		/// <remarks>Called from designtime.</remarks>
		private void ResetDataSourcePreset()
		{
			parameterState.DataSourcePreset = DefaultDataSourcePreset;
		}

		/// <summary>
		/// Gets the DataSource property to its default value.
		/// </summary>
		protected virtual DataSourcePreset DefaultDataSourcePreset
		{
			get { return DataSourcePreset.Automatic; }
		}


		/// <summary>
		/// This property indicates, whether the control is entirely initialized or not.
		/// It is set to <code>true</code> after first data arrived.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool IsInitialized
		{
			get { return parameterState.IsInitialized; }
		}


		/// <summary>
		/// Enables or disables the validation of parameters
		/// </summary>
		[Category("Codia Settings")]
		[DefaultValue(true)]
		protected bool ValidationEnabled
		{
			get { return parameterState.ValidationEnabled; }
			set { parameterState.ValidationEnabled = value; }
		}

		/// <summary>
		/// Set this to decide if a control completely disables/enables itself
		/// when empty/data is received. The default value is <code>false</code>.
		/// </summary>
		[Category("Codia Settings")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[DefaultValue(false)]
		public bool DisableCompleteControl
		{
			get { return disableCompleteControl; }
			set { this.disableCompleteControl = value; }
		}

		/// <summary>
		/// Gets or sets whether control enables the container in its types read-only mode too.
		/// </summary>
		[Category("Codia Settings")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[DefaultValue(false)]
		public bool TreatReadonlyAsDisabled
		{
			get { return parameterState.TreatReadonlyAsDisabled; }
			set { parameterState.TreatReadonlyAsDisabled = value; }
		}

		/// <summary>
		/// Gets or sets a boolean value indicating whether <i>AutoSizeMode</i> is set to
		/// <i>GrowOnly</i> when control is not in a subscribed state.<br/>
		/// This ensures that space for the control is not freed when deactivated.
		/// </summary>
		/// <remarks>
		/// Important: Even if <i>AutoSizeMode</i> is set to <i>GrowOnly</i> when control is
		/// deactivated the control itself cannot be made smaller by manual resizing.<br/>
		/// This should be no problem for built-in controls because all visible parts are not
		/// supposed to be manually sized as a whole control.<br/>
		/// Although none of the built-in controls is still doing nothing when manually sized
		/// in case of deactivated state.<br/>
		/// Resizing shall take effect when control is activated.
		/// </remarks>
		[DefaultValue(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[Category("Codia Settings")]
		public bool KeepSizeWhenNotSubscribed
		{
			get { return keepSizeWhenNotSubscribed; }
			set
			{
				if (value != keepSizeWhenNotSubscribed) this.keepSizeWhenNotSubscribed = value;
			}
		}

		/// <summary>
		/// This property holds the data path name of the data object holding the label information.
		/// It is set automatically, but can be altered by the user.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public DataPath LabelDataPath
		{
			get { return labelDataPath; }
			set
			{
				if (!value.Equals(labelDataPath))
				{
					labelDataPath = value;
					OnDataPathChanged(FullDataPath, FullDataPathValid);
				}
			}
		}

		/// <summary>
		/// This property holds the data path name of the data object holding the unit information.
		/// It is set automatically, but can be altered by the user.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public DataPath UnitDataPath
		{
			get { return unitDataPath; }
			set
			{
				if (!value.Equals(unitDataPath))
				{
					unitDataPath = value;
					OnDataPathChanged(FullDataPath, FullDataPathValid);
				}
			}
		}

		/// <summary>
		/// This property holds the data path name of the data object holding the tooltip help information.
		/// It is set automatically, but can be altered by the user.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public DataPath HelpDataPath
		{
			get { return helpDataPath; }
			set
			{
				if (!value.Equals(helpDataPath))
				{
					helpDataPath = value;
					OnDataPathChanged(FullDataPath, FullDataPathValid);
				}
			}
		}

		/// <summary>
		/// This property holds the data path name of the data object holding the tooltip help
		/// information for out of range datatype.
		/// It is set automatically, but can be altered by the user.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public DataPath OutOfRangeHelpDataPath
		{
			get { return outOfRangeHelpDataPath; }
			set
			{
				if (!value.Equals(outOfRangeHelpDataPath))
				{
					outOfRangeHelpDataPath = value;
					OnDataPathChanged(FullDataPath, FullDataPathValid);
				}
			}
		}

		/// <summary>
		/// Gets whether the tooltip test mode is enabled or not.
		/// </summary>
		private bool TooltipTestModeEnabled
		{
			get
			{
				// The registry setting is read once per process and cached for all controls; later
				// registry changes take effect only after restart.
				if (TooltipTestModeState == EBooleanThreeState.Undefined)
				{
					using (RegistryKey key = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Dordevel+Quadalio\PrireLin\"))
					{
						// A missing key or a value of 0 or less disables test mode; any positive
						// number enables it.
						if (key != null && Convert.ToInt32(key.GetValue("TooltipTestMode", 0)) > 0) TooltipTestModeState = EBooleanThreeState.True;
						else TooltipTestModeState = EBooleanThreeState.False;
					}
				}

				return TooltipTestModeState == EBooleanThreeState.True;
			}
		}

		/// <summary>
		/// Gets or sets the foreground color of the control.
		/// </summary>
		public override Color ForeColor
		{
			get { return base.ForeColor; }
			// While locked, ForeColor changes are ignored, so the test-mode marker stays visible.
			set { if (!foreColorLocked) base.ForeColor = value; }
		}


		/// <summary>
		/// Event raised if the commect changes its 'DataState' to 'ExternalChange'.
		/// </summary>
		[Category("Codia Events")]
		public event ParameterStateChangedEventHandler ParameterStateChanged
		{
			add { parameterState.ParameterStateChanged += value; }
			remove { parameterState.ParameterStateChanged -= value; }
		}

		/// <summary>
		/// Event raised when a container control needs to be reseted but not removed from it's container.
		/// These controls are normally controls inheriting from
		/// 'ContainerControlBase' due to the effect, that all following controls need to be shifted
		/// so that no space is wasted for the containee.
		/// </summary>
		[Category("Codia Events")]
		public event EventHandler ParameterReseted
		{
			add { parameterState.ParameterReseted += value; }
			remove { parameterState.ParameterReseted -= value; }
		}


		/// <summary>
		/// B/c the control is hidden on start up, this property indicates, if the device supports the parameter.
		/// So the container control shall evaluate this property and present (or not) itself.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool ParameterVisible
		{
			get { return parameterState.IsVisible; }
		}

		/// <summary>
		/// B/c the control is disabled on start up, this property indicates if the parameter is enabled or not.
		/// So the container control shall evaluate this property and enable (or not) itself.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool ParameterEnabled
		{
			get { return parameterState.IsEnabled; }
		}

		/// <summary>
		/// Get whether the parameter is read only.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool ParameterReadOnly
		{
			get { return parameterState.IsReadOnly; }
		}

		/// <summary>
		/// Gets sets equivalent setting from PrireLinGeneralSettings/EnableTristateSettings.
		/// If value of PrireLin.ini is set to true parameterState.ActivatedPreset becomes derived from 
		/// PrireLinGeneralSettings/DefaultTristateForActivated.
		/// If PrireLin.ini is set to false and a value is set at the control then this value becomes 
		/// more powerful as the overall configuration.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[Category("Codia Settings")]
		[DefaultValue((BooleanSetting)(-1))]
		public BooleanSetting ActivatedPreset
		{
			get { return parameterState.ActivatedPreset; }
			set { parameterState.ActivatedPreset = value; }
		}

		/// <summary>
		/// Gets sets equivalent setting from PrireLinGeneralSettings/EnableTristateSettings.
		/// If value of PrireLin.ini is set to true parameterState.VisiblePreset becomes derived from 
		/// PrireLinGeneralSettings/DefaultTristateForVisible.
		/// If PrireLin.ini is set to false and a value is set at the control then this value becomes 
		/// more powerful as the overall configuration.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[Category("Codia Settings")]
		[DefaultValue((BooleanSetting)(-1))]
		public BooleanSetting VisiblePreset
		{
			get { return parameterState.VisiblePreset; }
			set { parameterState.VisiblePreset = value; }
		}

		/// <summary>
		/// Gets sets equivalent setting from PrireLinGeneralSettings/EnableTristateSettings.
		/// If value of PrireLin.ini is set to true parameterState.EnabledPreset becomes derived from 
		/// PrireLinGeneralSettings/DefaultTristateForEnabled.
		/// If PrireLin.ini is set to false and a value is set at the control then this value becomes 
		/// more powerful than the overall configuration.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[Category("Codia Settings")]
		[DefaultValue((BooleanSetting)(-1))]
		public BooleanSetting EnabledPreset
		{
			get { return parameterState.EnabledPreset; }
			set { parameterState.EnabledPreset = value; }
		}

		/// <summary>
		/// Gets sets equivalent setting from PrireLinGeneralSettings/EnableTristateSettings.
		/// If value of PrireLin.ini is set to true parameterState.ReadOnlyPreset becomes derived from 
		/// PrireLinGeneralSettings/DefaultTristateForReadOnly.
		/// If PrireLin.ini is set to false and a value is set at the control then this value becomes 
		/// more powerful than the overall configuration.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[Category("Codia Settings")]
		[DefaultValue((BooleanSetting)(-1))]
		public BooleanSetting ReadOnlyPreset
		{
			get { return parameterState.ReadOnlyPreset; }
			set { parameterState.ReadOnlyPreset = value; }
		}

		/// <summary>
		/// Determines whether an icon is shown for the control if data object has the dynamic
		/// access mode flag.
		/// </summary>
		[Category("Codia Settings")]
		[DefaultValue(true)]
		public bool ShowIconForDynamicParameters
		{
			get { return parameterState.ShowIconForDynamicParameters; }
			set { parameterState.ShowIconForDynamicParameters = value; }
		}

		/// <summary>
		/// Determines whether the control is belonging to a device parameter or to a
		/// virtual device parameter. A virtual device parameter is not affected by
		/// resetting value flags when device disconnects, i.e. read-only flag, etc.
		/// </summary>
		[Category("Codia Settings")]
		[DefaultValue(false)]
		public bool VirtualDeviceParameter
		{
			get { return parameterState.VirtualDeviceParameter; }
			set { parameterState.VirtualDeviceParameter = value; }
		}


		/// <summary>
		/// Never set the visibility, this is done automatically in the control itself via ParameterVisible method!
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public new bool Visible
		{
			get { return base.Visible; }
			set { base.Visible = value; }
		}

		/// <summary>
		/// Never set the enabled state, this is done automatically in the control itself via ParameterEnabled method!
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public new bool Enabled
		{
			get { return base.Enabled; }
			set { base.Enabled = value; }
		}

		
		#endregion


		#region core

		/// <summary>
		/// Called by the framework upon initialization of the control.
		/// </summary>
		protected override void OnInitialize()
		{
			// Derived controls must override GetEditControlType and GetEditControl; the returned
			// control anchors the error tooltips.
			DbC.Assert(this, GetEditControlType() != ParameterControlType.None, "GetEditControlType() not overridden by derived control!");
			parameterState.ParameterControl = GetEditControlType();

			Control tooltipAnchorControl = GetEditControl();
			DbC.Assert(this, tooltipAnchorControl != null, "GetEditControl() not overridden by derived control!");
			TooltipError.PositioningControl = tooltipAnchorControl;

			// Each mode creates only its own tooltip; the other one stays null, which
			// UpdateTooltips and HideAllTooltips rely on.
			if (informationManager.InputMode == InputMode.BlockMode)
			{
				tooltipOutOfDataTypeLimits = (TooltipTemplate)TooltipError.Clone();
				tooltipOutOfDataTypeLimits.Icon = resourceManager.GetImage("PrireLin.CommonImages", "IconStyle.Error", "73c73971-2c77-4acd-82b4-e8ef9b49e671");
				tooltipOutOfDataTypeLimits.Text = resourceManager.GetString("GUIBase.Strings", "OutOfDatatypeRangeMessage", "629b9c99-0138-4f64-bf71-eb555dc17cc2", "The value exceeds the datatype range and will be discarded when leaving the control.", "Shown in tooltip");
			}
			else if (informationManager.InputMode == InputMode.DirectMode)
			{
				tooltipApplyValue = (TooltipTemplate)TooltipError.Clone();
				tooltipApplyValue.Icon = resourceManager.GetImage("PrireLin.CommonImages", "IconStyle.Information", "a4ec6362-7cf9-48ce-afad-321c2f755717");
				tooltipApplyValue.Text = resourceManager.GetString("GUIBase.Strings", "ApplyValueMessage", "24939d79-d5dd-4723-9cf5-4ad5a8a06a35", "Press 'Enter' to apply the changed value.", "Tooltip text that appears in Direct Mode as far as a value is changed.");
			}

			// The observer is registered before the information manager is passed on and before
			// any apply or revert subscription.
			dataManager.AddObserver(parameterObserver);
			parameterState.InformationManager = informationManager;

			// only subscribe in block mode for the Apply and Revert event, b/c in direct mode and diagnostic mode there is no Applying but direct writing to device
			if (informationManager.InputMode == InputMode.BlockMode)
			{
				informationManager.Apply += Apply;
				informationManager.Revert += Revert;
			}
		}

		/// <summary>
		/// Called by the framework, when the control is released.
		/// </summary>
		protected override void OnRelease(ReleaseReason reason)
		{
			// If control loses focus when currently modified, we must fire OnControlLeave event handler, so that the value
			// is written to device and a refresh is not necessary.
			// Otherwise we may loose modified parameter values in TabControls!
			if (parameterState.IsCurrentlyModified) OnControlLeave(this, EventArgs.Empty);

			// remove the apply/revert observer
			if (informationManager.InputMode == InputMode.BlockMode)
			{
				informationManager.Apply -= Apply;
				informationManager.Revert -= Revert;
			}

			// The reset runs while the managers are still set, because hiding tooltips needs
			// interactionManager.
			ResetControlInternal();

			parameterObserver.Release();
			parameterState.InformationManager = null;
			dataManager = null;
			informationManager = null;
			interactionManager = null;
		}

		/// <summary>
		/// Called when data paths change (i. e. when an update is received).
		/// </summary>
		protected override void OnDataPathChanged(DataPath newPath, bool newPathValid)
		{
			if (newPathValid)
			{
				// The observer is disabled and cleared before resubscribing, so no update for the
				// old path arrives during the change.
				parameterObserver.Enabled = false;
				parameterObserver.Clear();

				// reset ourself
				ResetControlInternal();

				// Add subscriptions to observer, prepending our fullPath to the data paths passed
				parameterObserver.AddSubscription((int)BaseSubscriptionID.Value, newPath);
				// Label, unit and help paths are relative to the value path, e.g. value path P and
				// "Label" give P/Label.
				parameterObserver.AddSubscription((int)BaseSubscriptionID.Label, newPath.Append(labelDataPath));
				parameterObserver.AddSubscription((int)BaseSubscriptionID.Unit, newPath.Append(unitDataPath));
				parameterObserver.AddSubscription((int)BaseSubscriptionID.Help, newPath.Append(helpDataPath));
				parameterObserver.AddSubscription((int)BaseSubscriptionID.OutOfRangeText, newPath.Append(outOfRangeHelpDataPath));
				// Derived controls add their own subscriptions after the base ones.
				AddObserver(parameterObserver);
			}
			// This also runs for an invalid path, which disables the observer and resets the
			// control.
			UpdateObserverState();
		}


		/// <summary>
		/// Event is raised if the commect changes its 'DataState' to 'ExternalChange'.
		/// </summary>
		protected virtual void ParameterDataStateChanged(object sender, DataStateChangedEventArgs e)
		{
			DataState_ = e.DataState;
		}

		protected virtual void ParameterDataSourceChanged(object sender, DataSourceChangedEventArgs e)
		{
			DataSource_ = e.DataSource;
		}

		private void ParameterStateChangedInternal(object sender, ParameterStateChangedEventArgs e)
		{
			UpdateObserverState();

			ControlStateChanged(e.Enabled, e.ReadOnly);

			// Always forward state changes to label/unit controls
			if (LabelUnit != null) LabelUnit.Enabled = e.Enabled;

			if (!DesignMode)
			{
				// change the visibility of the DCS control
				this.Visible = e.Visible;
				// Visibility always follows the parameter state at run time; Enabled is tied to it
				// only when DisableCompleteControl is set.
				if (disableCompleteControl) this.Enabled = e.Enabled;
			}
		}

		/// <summary>
		/// Called when user presses 'Apply' in blockmode.
		/// </summary>
		protected void Apply(object sender, System.ComponentModel.CancelEventArgs e)
		{
			DbC.Require(this, informationManager.InputMode == InputMode.BlockMode, "Error in program sequence. 'Apply' shall be raised only, when InputMode is set to BlockMode!");

			// Apply writes only edited controls; an invalid edit cancels the whole apply.
			if (parameterState.IsCurrentlyModified)
			{
				if (!parameterState.IsValid)
				{
					e.Cancel = true;
					DbC.Fail(this, "It shall not be possible to apply data when at least one paramater in GUI is invalid! But this happened now???");
					return;
				}
				WriteValue(true);
			}
		}

		/// <summary>
		/// Called when user presses 'Revert' in blockmode.
		/// </summary>
		protected void Revert(object sender, System.ComponentModel.CancelEventArgs e)
		{
			DbC.Require(this, informationManager.InputMode == InputMode.BlockMode, "Error in program sequence. 'Revert' shall be raised only, when InputMode is set to BlockMode!");
			if (parameterState.IsCurrentlyModified)
			{
				// The modified flag is cleared before the refresh so the refreshed value is
				// accepted instead of being held back as an edit.
				parameterState.IsCurrentlyModified = false;
				parameterObserver.Refresh();
			}
			HideAllTooltips();
		}

		/// <summary>
		/// Called from observer when data object updates arrive.
		/// </summary>
		private void ObserverValueChangedInternal(object sender, ObserverUpdateEventArgs e)
		{
			DbC.Require(this, sender == parameterObserver, "Got an update from wrong observer!");

			// updateInProgress makes OnControlValueChanged treat control changes made by derived
			// classes during this update as device updates, not user edits.
			updateInProgress = true;
			ObserverUpdateStarted(e.Updates.Length);

			bool validationParamaterChanged = false;
			SubscriptionData valueUpdateData = null;
			foreach (SubscriptionData updateEvent in e.Updates)
			{
				switch (updateEvent.ClientReference)
				{
					// The value entry is deferred until all label, unit and help entries of this
					// batch are processed, and it skips the generic ObserverValueChanged call
					// below.
					case (int)BaseSubscriptionID.Value:
						valueUpdateData = updateEvent;
						continue;
					case (int)BaseSubscriptionID.Label:
						Label = resourceManager.GetString(((LocalizedStringValue)updateEvent.Value).Value);
						break;
					case (int)BaseSubscriptionID.Unit:
						Unit = resourceManager.GetString(((LocalizedStringValue)updateEvent.Value).Value);
						break;
					case (int)BaseSubscriptionID.Help:
						Help = resourceManager.GetString(((LocalizedStringValue)updateEvent.Value).Value);

						// In tooltip test mode, controls without help text are drawn red and the
						// color is locked, so other code cannot override the marker.
						if (TooltipTestModeEnabled)
						{
							if (String.IsNullOrEmpty(Help))
							{
								ForeColor = Color.Red;
								foreColorLocked = true;
							}
							else
							{
								foreColorLocked = false;
								ForeColor = Color.Empty;
							}
						}

						break;
					case (int)BaseSubscriptionID.OutOfRangeText:
						TooltipError.Text = resourceManager.GetString(((LocalizedStringValue)updateEvent.Value).Value);
						break;
				}

				bool tempChanged;
				ObserverValueChanged(updateEvent, out tempChanged);
				validationParamaterChanged |= tempChanged;
			}

			if (valueUpdateData != null)
			{
				// Only an unedited control takes device values; while the user is editing, an
				// incoming value must not overwrite the typed content, so only flags may be taken
				// below.
				if (!parameterState.IsCurrentlyModified)
				{
					parameterState.IsDataTypeCompliant = true;
					// A value update with neither flag set is treated as a value change, so a
					// plain refresh still reaches the derived control.
					if (valueUpdateData.ValueChanged || !valueUpdateData.FlagsChanged)
					{
						// This overwrites the accumulated flag from the loop; the value entry was
						// skipped there by 'continue', so only this call reports for the value.
						ObserverValueChanged(valueUpdateData, out validationParamaterChanged);
					}
					else if (!parameterState.IsInitialized)
					{
						DbC.Fail(this, "Received initial update without value changed flag on value object!");
					}

					// Flags are taken when they changed or when the value did not; an update with
					// both flags set applies both the value and the flags.
					if (valueUpdateData.FlagsChanged || !valueUpdateData.ValueChanged)
					{
						IDataObjectFlagsValue dataObjectFlags = valueUpdateData.Flags as IDataObjectFlagsValue;
						parameterState.DataObjectFlags = dataObjectFlags;
					}

					// The first value update marks the control initialized and queues ValueChanged
					// once, so users see a change event for the initial value after the update
					// cycle ends.
					if (!parameterState.IsInitialized)
					{
						parameterState.IsInitialized = true;
						AddUpdateEvent((EventHandler)base.Events[EventValueChanged]);
					}
				}
				else if (!parameterState.ValidationEnabled && parameterState.IsDataTypeCompliant)
				{
					if (valueUpdateData.FlagsChanged || !valueUpdateData.ValueChanged)
					{
						IDataObjectFlagsValue dataObjectFlags = valueUpdateData.Flags as IDataObjectFlagsValue;
						parameterState.DataObjectFlags = dataObjectFlags;
						UpdateTooltips();
					}
				}

				AddUpdateEvent((EventHandler)base.Events[EventValueUpdated]);
			}
			else if (!parameterState.IsInitialized)
			{
				DbC.Fail(this, "Received initial update without value object!");
			}


			// Revalidation runs only while editing, and only when a derived control reported that
			// a validation-related subscription changed.
			if (parameterState.IsCurrentlyModified && parameterState.ValidationEnabled)
			{
				if (validationParamaterChanged)
				{
					DbC.Assert(this, parameterState.IsInitialized, "Initial update received without value!");
					ValidateContentInternal();
				}
			}

			ObserverUpdateFinished();

			updateInProgress = false;

			// Each queued handler is removed right after it runs, so every queued event fires once
			// per update batch.
			EventHandler method = null;
			if (updateEvents != null)
			{
				foreach (Delegate d in updateEvents.GetInvocationList())
				{
					method = (EventHandler)d;
					method(this, EventArgs.Empty);
					updateEvents -= method;
				}
			}

			// change AutoSizeMode back to GrowAndShrink until next subscription
			if (AutoSize && AutoSizeMode == AutoSizeMode.GrowOnly) AutoSizeMode = AutoSizeMode.GrowAndShrink;
		}

		/// <summary>
		/// Add a method to the update event queue.
		/// </summary>
		private void AddUpdateEvent(EventHandler handler)
		{
			// The same handler is queued only once per update cycle, however many changes request
			// it.
			if (handler != null)
			{
				bool exists = false;
				if (updateEvents != null)
				{
					foreach (Delegate d in updateEvents.GetInvocationList())
					{
						EventHandler method = (EventHandler)d;
						if (handler == method)
						{
							exists = true;
							break;
						}
					}
				}
				if (!exists) updateEvents += handler;
			}
		}

		/// <summary>
		/// Reset the control to uninitialized state.
		/// </summary>
		private void ResetControlInternal()
		{
			// resetInProgress stops recursion when ResetControl or state resets trigger another
			// reset.
			if (!resetInProgress)
			{
				DbC.Assert(this, !updateInProgress, "A control should never be reseted while being in observer update because this results in an undefined state!");
				// change AutoSizeMode to GrowOnly in case of requested
				if (AutoSize && keepSizeWhenNotSubscribed) AutoSizeMode = AutoSizeMode.GrowOnly;
				resetInProgress = true;
				ResetControl();
				resetInProgress = false;

				// Events queued for the old subscription are dropped so they do not fire after the
				// reset.
				if (updateEvents != null)
				{
					foreach (Delegate d in updateEvents.GetInvocationList())
					{
						EventHandler handler = (EventHandler)d;
						updateEvents -= handler;
					}
				}

				parameterState.Reset();

				HideAllTooltips();
			}
		}

		/// <summary>
		/// Checks if the current content makes all requirements (read-back, required, min-max ...)
		/// </summary>
		private void ValidateContentInternal()
		{
			bool isValid = false;
			bool isDataTypeCompliant = false;
			ValidateContent(out isValid, out isDataTypeCompliant);

			// A value that does not fit the data type cannot be valid; isValid true with
			// isDataTypeCompliant false is a contract violation.
			DbC.Assert(this, isDataTypeCompliant || !isValid, "If a value is not DataTypeCompliant it can NOT be Valid and vice versa!");

			parameterState.IsDataTypeCompliant = isDataTypeCompliant;
			// With validation disabled, only a data type violation marks the value invalid; a
			// compliant value keeps its previous IsValid.
			if (parameterState.ValidationEnabled)
			{
				parameterState.IsValid = isValid;
				UpdateTooltips();
			}
			else if (!parameterState.IsDataTypeCompliant)
			{
				parameterState.IsValid = false;
				UpdateTooltips();
			}
		}


		/// <summary>
		/// Writes the current value to the device.
		/// </summary>
		/// <param name="resetCurrentlyModified">Whether the currently modified state shall be reset after writing.</param>
		private void WriteValue(bool resetCurrentlyModified)
		{
			DbC.RequireMemberNotNull(this, dataManager);

			DataPath dataPath = GetWriteDataPath();
			CoDIAValue currentValue = GetCurrentValue();
			// A null value means blank content in the control, so nothing is written and the
			// modified flag stays set.
			if (currentValue != null)
			{
				DbC.Assert(this, parameterState.IsUIWritable, "Cannot write value to a DataObject not being DAWritable!");
				// The write starts without waiting for it; the displayed value is later confirmed
				// by the device update.
				dataManager.Write(0, dataPath, currentValue, null);
				if (resetCurrentlyModified) parameterState.IsCurrentlyModified = false;
			}
		}


		/// <summary>
		/// Update the state of the observer by checking the path validity and transaction bounds.
		/// </summary>
		private void UpdateObserverState()
		{
			// The observer runs only with a valid path, at least one subscription and an activated
			// parameter; otherwise it is locked and the control is reset.
			if (FullDataPathValid && parameterObserver.SubscriptionCount > 0 && parameterState.IsActivated)
			{
				// Set data state to 'Initializing' ...
				if (!parameterState.IsInitialized) parameterState.IsInitializing = true;
				// Unlock observer
				parameterObserver.Enabled = true;
			}
			else
			{
				// Lock observer during transactions
				parameterObserver.Enabled = false;

				ResetControlInternal();
			}
		}

		/// <summary>
		/// This method is called if a new observer update event was received
		/// </summary>
		private void UpdateTooltips()
		{
			// Order sets priority: data type violation in block mode, then invalid content, then
			// the direct-mode apply hint; otherwise everything is hidden.
			if (!parameterState.IsDataTypeCompliant && informationManager.InputMode == InputMode.BlockMode)
			{
				// tooltipOutOfDataTypeLimits exists only in block mode, which this branch
				// requires.
				if (!tooltipOutOfDataTypeLimits.Visible)
				{
					// The range message is appended to the current error help each time the
					// tooltip is shown, so it follows the latest OutOfRangeHelp text.
					tooltipOutOfDataTypeLimits.Text = TooltipError.Text + Environment.NewLine + Environment.NewLine + resourceManager.GetString("GUIBase.Strings", "OutOfDatatypeRangeMessage", "1f4dc0e5-600a-41cb-b0fa-2962b906420b", "The value exceeds the datatype range and will be discarded when leaving the control.", "Shown in tooltip");
					interactionManager.ShowTooltip(tooltipOutOfDataTypeLimits);
				}
			}
			else if (!parameterState.IsValid)
			{
				if (!TooltipError.Visible)
				{
					interactionManager.ShowTooltip(TooltipError);
				}
			}
			else if (parameterState.IsCurrentlyModified && informationManager.InputMode == InputMode.DirectMode)
			{
				// tooltipApplyValue exists only in direct mode, which this branch requires.
				if (!tooltipApplyValue.Visible)
				{
					interactionManager.ShowTooltip(tooltipApplyValue);
				}
			}
			else
			{
				HideAllTooltips();
			}
		}


		/// <summary>
		/// This methods hides all tooltips.
		/// </summary>
		private void HideAllTooltips()
		{
			// Only tooltips that are showing or about to hide are hidden; the mode-specific ones
			// may be null.
			if (TooltipError.Status == TooltipStatus.Showing || TooltipError.Status == TooltipStatus.WaitForHiding) interactionManager.HideTooltip(TooltipError);
			if (tooltipOutOfDataTypeLimits != null)
			{
				if (tooltipOutOfDataTypeLimits.Status == TooltipStatus.Showing || tooltipOutOfDataTypeLimits.Status == TooltipStatus.WaitForHiding)
					interactionManager.HideTooltip(tooltipOutOfDataTypeLimits);
			}
			if (tooltipApplyValue != null)
			{
				if (tooltipApplyValue.Status == TooltipStatus.Showing || tooltipApplyValue.Status == TooltipStatus.WaitForHiding)
					interactionManager.HideTooltip(tooltipApplyValue);
			}
		}

		/// <summary>
		/// Called when content control receives the focus
		/// </summary>
		protected void OnControlEnter(object sender, System.EventArgs e)
		{
			// The tooltip is posted so that it is shown after the entering and scrolling have
			// finished, at the control's final position.
			if (parameterState.DataState == DataState.InvalidModified) BeginInvoke(new TooltipDelegate(OnControlEntered));
		}

		/// <summary>
		/// Helper to asynchronously show error tooltip after control entered (derived from this class).
		/// </summary>
		private delegate void TooltipDelegate();

		/// <summary>
		/// Shows a tooltip, not called synchronously to handle scrolling in HMI ...
		/// </summary>
		private void OnControlEntered()
		{
			// The state is checked again because it may have changed between posting and running.
			if (parameterState.DataState == DataState.InvalidModified) interactionManager.ShowTooltip(TooltipError);
		}

		/// <summary>
		/// Called when the control has raised a key event.
		/// When enter key was pressed then a writing to the device shall be initiated.
		/// </summary>
		/// <remarks>
		/// For editing controls a 'OnValueChanged' event shall be handled,
		/// whereas for readonly controls this shall not happen so that a refresh is needed.
		/// </remarks>
		protected void OnControlKeyDown(object sender, KeyEventArgs e)
		{
			// apply and revert shortcuts are necessary only in Direct Mode.
			// In Block Mode these functionalities are handled by application.
			// Direct Mode has other shortcuts, so no hotkey conflict occur!
			if (e.KeyCode == Keys.Return && informationManager.InputMode == InputMode.DirectMode)
			{
				// Enter is always marked as handled in direct mode, but only a modified and valid
				// value is written.
				if (parameterState.IsCurrentlyModified && parameterState.IsValid)
				{
					WriteValue(true);
					HideAllTooltips();
				}

				// Suppress Ding-Tone!
				e.Handled = true;
			}

			// Revert parameter changes
			if (e.KeyCode == Keys.Escape && informationManager.InputMode == InputMode.DirectMode)
			{
				// Reset the control -> displays old values
				parameterObserver.Refresh();

				// Reset currently modified visualization
				parameterState.IsCurrentlyModified = false;

				HideAllTooltips();

				// Suppress Ding-Tone!
				e.Handled = true;
			}
		}

		/// <summary>
		/// Called when a value of the control content has changed.
		/// </summary>
		/// <remarks>
		/// For editing controls a 'OnValueChanged' event shall be handled,
		/// whereas for readonly controls this shall not happen so that a refresh is needed.
		/// </remarks>
		protected void OnControlValueChanged(object sender, System.EventArgs e)
		{
			// Changes during a device update or reset are not user edits; they only queue
			// ValueChanged to fire after the update.
			if (!updateInProgress && !resetInProgress)
			{
				DbC.Assert(this, GetEditControlType() != ParameterControlType.ReadOnly, "Read-only controls may only be updated during update cycle from device model!");

				// In direct mode we cannot serialize to the datamodel ...
				if (!parameterState.IsCurrentlyModified && !parameterState.IsModified)
				{
					OnEditStarted(parameterState.FreezeBeforeWrite);
					// Only in user changeable mode we freeze updates;
					// In read-back mode we decide to receive at least new invalid updates. That way we can show the "modified" look also for external changes...
					if (parameterState.FreezeBeforeWrite && parameterState.ValidationEnabled) parameterState.IsModified = true;
				}
				parameterState.IsCurrentlyModified = true;

				// Compliance and validity are captured before and after validation so that writes
				// happen only on a transition, not on every keystroke.
				bool oldDataTypeCompliant = parameterState.IsDataTypeCompliant;
				bool oldIsDataTypeCompliantAndValid = parameterState.IsDataTypeCompliant && parameterState.IsValid;
				ValidateContentInternal();
				bool newDataTypeCompliant = parameterState.IsDataTypeCompliant;
				bool newIsDataTypeCompliantAndValid = parameterState.IsDataTypeCompliant && parameterState.IsValid;

				// Write data if command sources mode is on OR control is in a valid state,
				// or data type is invalid and will be corrected back.
				if (parameterState.IsDataTypeCompliant && informationManager.InputMode == InputMode.BlockMode)
				{
					if (!parameterState.ValidationEnabled)
					{
						// No validation -> WriteValue ->ReadBack -> Data come from device
						WriteValue(false);

						// if data type was not compliant and it is compliant again
						// a refresh is necessary, because the value shown in gui may differ from the device!
						if (!oldDataTypeCompliant)
						{
							if (newDataTypeCompliant) parameterObserver.Refresh();
						}
					}
					// If control and data type are both valid, we can write to the device
					else if (!oldIsDataTypeCompliantAndValid)
					{
						if (newIsDataTypeCompliantAndValid) WriteValue(false);
					}
				}

				// raise the changed event to notify the user interactions to the control users...
				EventHandler handler = (EventHandler)Events[EventValueChanged];
				if (handler != null) handler(this, e);
			}
			else
			{
				AddUpdateEvent((EventHandler)Events[EventValueChanged]);
			}
		}

		/// <summary>
		/// Called when the control has lost it's focus.
		/// When data was modified then a refresh shall be initiated or a write to the device.
		/// </summary>
		/// <remarks>
		/// For editing controls a writing to the device shall happen,
		/// whereas for readonly controls a refresh is needed.
		/// </remarks>
		protected void OnControlLeave(object sender, System.EventArgs e)
		{
			// Before the first update there is nothing to write or refresh, so leaving an
			// uninitialized control does nothing.
			if (parameterState.IsInitialized)
			{
				// ... this could be asynchronous in future...
				DbC.RequireMemberNotNull(this, interactionManager);
				DbC.Require(this, parameterObserver.Registered, "A valid observer must be registered to write values!");

				// Hiding is posted to the message loop so it runs after the focus change has
				// finished.
				BeginInvoke(new TooltipDelegate(HideAllTooltips));

				if (parameterState.IsCurrentlyModified)
				{
					// If in Direct mode or in Block mode with no valid data type the value is discarded
					if (informationManager.InputMode == InputMode.DirectMode || (informationManager.InputMode == InputMode.BlockMode && !parameterState.IsDataTypeCompliant))
					{
						parameterObserver.Refresh();
					}
					else if (parameterState.ValidationEnabled)
					{
						WriteValue(true);
					}
					parameterState.IsCurrentlyModified = false;
				}
			}
		}

		/// <summary>
		/// Gets the current numerical value from the GUI's edit control.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual object Value
		{
			get
			{
				// initial update did not arrive, or incompliant type -> cannot read the content...
				if (!parameterState.IsInitialized || !parameterState.IsDataTypeCompliant) return null;

				CoDIAValue currentValue = GetCurrentValue();
				if (currentValue != null) return currentValue.BoxedValue;

				return currentValue;
			}
			set
			{
				// Only user-changeable controls accept a value; the setter ignores its argument
				// and commits the current content through the leave logic.
				if (parameterState.ParameterControl != ParameterControlType.UserChangeable) throw new InvalidOperationException("Setting a value to a read-only control is not allowed!");
				if (parameterState.IsInitialized)
				{
					// this triggers the serialization ...
					OnControlLeave(this, EventArgs.Empty);
				}
			}
		}

		#endregion


		#region derive from this part

		/// <summary>
		/// Called by the base class to get the edit control that shall be used in GetAccessibleObjects and GetAccessibleObject methods.
		/// </summary>
		protected virtual Control GetEditControl()
		{
			return null;
		}

		/// <summary>
		/// Called by the base class to get the type of the edit control.
		/// </summary>
		protected virtual ParameterControlType GetEditControlType()
		{
			return ParameterControlType.None;
		}

		/// <summary>
		/// Called by the base class to get the value of the control.
		/// </summary>
		/// <remarks>
		/// All controls shall be made sure
		/// that this method only returns non-null CoDIAValue objects except the
		/// scaled and unscaled controls that may return a null value.
		/// Null means that the controls content is not value (i. e. a blank control).
		/// </remarks>
		protected virtual CoDIAValue GetCurrentValue()
		{
			return null;
		}


		/// <summary>
		/// The DataState stayed in UnInitialized state, but the control was released.
		/// The control wants to set the DataSource to UnInitialized again.
		/// </summary>
		protected virtual void ResetControl()
		{
		}


		/// <summary>
		/// Called when the control is enabled or disabled.
		/// </summary>

		protected virtual void ControlStateChanged(bool enabled, bool readOnly)
		{
		}


		/// <summary>
		/// Called by the base class to add data paths to the observer.
		/// </summary>
		protected virtual void AddObserver(Observer parameterObserver)
		{
		}

		/// <summary>
		/// Called every time a new observer update event was received.
		/// </summary>
		protected virtual void ObserverValueChanged(SubscriptionData updateEvent, out bool validationParamaterChanged)
		{
			validationParamaterChanged = false;
		}

		/// <summary>
		/// Called by the base class to check if the current control's content is valid for writing to the device.
		/// </summary>
		protected virtual void ValidateContent(out bool isValid, out bool isDataTypeCompliant)
		{
			isValid = false;
			isDataTypeCompliant = false;
		}


		/// <summary>
		/// Called by the base class when an observer update started. It allows detailed behaviour logic of derived types.
		/// </summary>
		protected virtual void ObserverUpdateStarted(int updateEventCount)
		{
		}

		/// <summary>
		/// Called by the base class when an observer update finished. It allows detailed behaviour logic of derived types.
		/// </summary>
		protected virtual void ObserverUpdateFinished()
		{
		}

		#endregion


		#region protected helpers

		/// <summary>
		/// Gets the data path to write the value back to the device.
		/// The default implementation returns parameterObserver "BaseSubscriptionID.Value"
		/// subscription data path, but can be overridden by derived classes.
		/// </summary>
		protected virtual DataPath GetWriteDataPath()
		{
			// Writing needs the value subscription that OnDataPathChanged adds for a valid path.
			DbC.Require(this, parameterObserver.Contains((int)BaseSubscriptionID.Value), "Can not write value! There is no subscription with id 'BaseSubscriptionID.Value' contained in observer.");
			return parameterObserver[(int)BaseSubscriptionID.Value].DataPath;
		}

		#endregion


		#region accessibility overrides

		/// <summary>
		/// Adds MSAA object identifiers.
		/// </summary>
		public override void GetAccessibleObjects(StringCollection objectIdentifiers)
		{
			base.GetAccessibleObjects(objectIdentifiers);
			objectIdentifiers.Add(MsaaInitializedState);
		}

		/// <summary>
		/// Gets MSAA object by identifier.
		/// </summary>
		/// <param name="objectIdentifier">Object identifier to search for.</param>
		public override object GetAccessibleObject(string objectIdentifier)
		{
			// The MSAA state reports the initialization flag as "True" or "False".
			if (objectIdentifier == MsaaInitializedState)
				return parameterState.IsInitialized.ToString();
			return base.GetAccessibleObject(objectIdentifier);
		}

		#endregion
	}
}

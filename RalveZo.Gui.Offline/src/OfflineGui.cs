/*
 * Implements an offline parameter editor form with a navigation task pane that switches between
 * three views: the device tab control, a channel-assignment panel and a shared channel tab
 * control. The channel view is reused for eight channels by re-pointing its data path providers at
 * an indexed function block and transducer block. Every view switch goes through
 * BeforeAssignedControlSwitch: the pane's own switch is cancelled, the target is stored in
 * switchTargetItem, and UnmodifySessionComplete performs the switch once the interaction manager
 * reports that the session may continue. An observer keeps the eight channel task item titles in
 * step with each channel's tagged name.
 */
#region

using System;
using System.Windows.Forms;

using BrinoLin.BasicDataTypes;
using BrinoLin.Services.Application.DataAccess;
using BaseSubscriptionService = BrinoLin.Services.Application.DataAccess.BaseSubscriptionService;

using PrireLin.Components.GUI.NativeControls;
using PrireLin.Components.GUI.NativeControls.AdvancedTabControl;
using PrireLin.Components.GUI.NativeControls.XPExplorerBar;
using PrireLin.Frameworks.GUIBase;
using PrireLin.Frameworks.GUIBase.BaseControls;
using PrireLin.Frameworks.GUIBase.StandardControls;
using PrireLin.Frameworks.GUIBase.StandardControls.Components;
using PrireLin.Frameworks.GUIBaseModule;

#endregion

namespace RalveZo.Gui.Offline
{
	public partial class OfflineGui : BaseForm
	{
		#region Private Member Variables

		/// <summary>
		/// Only a BaseSubscriptionID equal to this value is acted on in
		/// toolbutton_CommandPropertyChanged; property changes with any other id leave the tool
		/// button untouched.
		/// </summary>
		private const int DescriptionSubscriptionId = -2147483646;

		/// <summary>
		/// Holds one subscription per channel, keyed by the channel index. It is created and
		/// enabled in the constructor, registered with dataAccessManager in GuiManager_Initialized
		/// and released in GuiManager_Release, so those steps must stay paired.
		/// </summary>
		private Observer tagObserver;
		/// <summary>
		/// Array position, TaskItem.Tag and observer client reference are the same number for each
		/// channel. Reordering this array would give a task item the wrong title and the wrong data
		/// path.
		/// </summary>
		private TaskItem[] channelTaskItems;
		/// <summary>
		/// Carries the requested task item across the asynchronous gap between cancelling the
		/// pane's switch and the completion callback that performs it.
		/// </summary>
		private TaskItem switchTargetItem;

		#region Windows Forms Designer generated fields

		private System.ComponentModel.IContainer components; 
		private PrireLin.Frameworks.GUIBase.StandardControls.StringTextbox textboxDeviceTag;
		private IdentificationAreaOffline identificationAreaOffline;
		private ActionArea actionArea;
		private CollapsibleSplitter splitterNavigation;
		private TaskPane taskpaneNavigation;
		private AdvancedTabControl tabcontrolDevice;
		private AdvancedTabPage tabpageDeviceInformation;
		private AdvancedTabPage tabpageDeviceDiagnostics;
		private AdvancedPanel panelDeviceInformation;
		private AdvancedPanel panelDeviceDiagnostics;
		private UniversalLabel labelDeviceId;
		private UniversalLabel labelDeviceManufacturer;
		private ParameterSection sectionDeviceIdentInformation;
		private StringTextbox textboxDeviceInstalldate;
		private StringTextbox textboxDeviceMessage;
		private StringTextbox textboxDeviceDescriptor;
		private IntegerTextbox textboxDeviceAlertKey;
		private IntegerTextbox textboxDeviceStrategy;
		private ParameterSection sectionDeviceGeneral;
		private ParameterSection sectionDeviceConfiguration;
		private EnumCombobox comboboxDeviceIdentNumberSelector;
		private EnumCombobox comboboxDeviceBodyTemp;
		private EnumCombobox comboboxDeviceAsicRejection;
		private ParameterSection sectionDeviceDiagSettings;
		private Expando expandoNavigation;
		private TaskItem taskitemDevice;
		private TaskItem taskitemChannel1;
		private TaskItem taskitemChannel2;
		private TaskItem taskitemChannel3;
		private TaskItem taskitemChannel4;
		private TaskItem taskitemChannel5;
		private TaskItem taskitemChannel6;
		private TaskItem taskitemChannel7;
		private TaskItem taskitemChannel8;
		private TaskItem taskitemChannelAssignment;
		private DataPathProviderComponent dataPathProviderDevice;
		private DataPathProviderComponent dataPathProviderTB;
		private DataPathProviderComponent dataPathProviderAIFB;
		private AdvancedTabControl tabcontrolChannel;
		private AdvancedTabPage tabpageChannelInformation;
		private AdvancedTabPage tabpageChannelConfiguration;
		private AdvancedTabPage tabpageChannelMeasurement;
		private AdvancedPanel panelChannelGeneral;
		private StringTextbox textboxChannelTag;
		private IntegerTextbox textboxChannelAlertKey;
		private IntegerTextbox textboxChannelStrategy;
		private ParameterSection sectionChannelInformation;
		private ParameterSection sectionChannelBatch;
		private IntegerTextbox textboxChannelBatchId;
		private IntegerTextbox textboxChannelBatchPhase;
		private IntegerTextbox textboxChannelBatchOperation;
		private IntegerTextbox textboxChannelBatchRup;
		private AdvancedTabPage tabpageChannelAlarmFailsafe;
		private AdvancedPanel panelChannelConfiguration;
		private ParameterSection sectionChannelProcessVariable;
		private FloatTextbox textboxChannelPvFTime;
		private FloatTextbox textboxChannelPvScale100;
		private FloatTextbox textboxChannelPvScale0;
		private ParameterSection sectionChannelOut;
		private StringTextbox textboxChannelOutUnitText;
		private EnumCombobox comboboxChannelOutUnit;
		private IntegerTextbox textboxChannelOutDecPlaces;
		private FloatTextbox textboxChannelOutScale100;
		private FloatTextbox textboxChannelOutScale0;
		private AdvancedPanel panelChannelAlarmFailsafe;
		private ParameterSection sectionChannelAlarms;
		private FloatTextbox textboxChannelAlarmHi;
		private FloatTextbox textboxChannelAlarmHiHi;
		private ParameterSection sectionChannelFailsafe;
		private FloatTextbox textboxChannelFailsafeValue;
		private EnumCombobox comboboxChannelFailsafeType;
		private FloatTextbox textboxChannelAlarmHysteresis;
		private FloatTextbox textboxChannelAlarmLoLo;
		private FloatTextbox textboxChannelAlarmLo;
		private EnumCombobox comboboxChannelTargetMode;
		private AdvancedPanel panelChannelMeasurement;
		private ParameterSection sectionChannelColdJunctionComp;
		private ParameterSection sectionChannelSensorConnection;
		private ParameterSection sectionChannelSensor;
		private EnumCombobox comboboxChannelPriValueUnit;
		private EnumCombobox comboboxChannelLinType;
		private FloatTextbox textboxChannelBias1;
		private EnumCombobox comboboxChannelWireCheck1;
		private FloatTextbox textboxChannelCompWire1;
		private EnumCombobox comboboxChannelSensorConn;
		private EnumCombobox comboboxChannelRjType;
		private FloatTextbox textboxChannelExtRjValue;
		private DataPathPanel panelChannelAssignment;
		private ParameterSection sectionChannelAssignmentModules;
		private EnumCombobox comboboxChannelAssignmentChannel1;
		private ParameterSection sectionChannelAssignmentBinaryRepresentation;
		private UniversalLabel labelChannelAssigmentSlaveBusParameterSet;
		private EnumCombobox comboboxChannelAssignmentChannel8;
		private EnumCombobox comboboxChannelAssignmentChannel7;
		private EnumCombobox comboboxChannelAssignmentChannel6;
		private EnumCombobox comboboxChannelAssignmentChannel5;
		private EnumCombobox comboboxChannelAssignmentChannel4;
		private EnumCombobox comboboxChannelAssignmentChannel3;
		private EnumCombobox comboboxChannelAssignmentChannel2;
		private AdvancedPanel panelChannelAssignmentContent;
		private EnumCombobox comboboxChannelAssignmentCondensedStatus;
		private EnumCombobox comboboxDeviceDiagnosticMode;
		private DiagEventSwitchConfigurator diagEventSwitchConfiguratorDeviceBodyTempHigh;
		private DiagEventSwitchConfigurator diagEventSwitchConfiguratorDeviceBodyTempLow;
		private DiagEventSwitchConfigurator diagEventSwitchConfiguratorDeviceMemError;
		private DiagEventSwitchConfigurator diagEventSwitchConfiguratorDeviceHwError;
		private ParameterSection sectionChannelAssignmentGeneral;
		private AdvancedTabPage tabpageChannelDiagnostics;
		private AdvancedPanel panelChannelDiagnostics;
		private ParameterSection sectionChannelDiagnostics;
		private DiagEventSwitchConfigurator diagEventSwitchConfiguratorChannelRangeError;
		private DiagEventSwitchConfigurator diagEventSwitchConfiguratorChannelSensorConnError;
		private DiagEventSwitchConfigurator diagEventSwitchConfiguratorChannelDisabled;
		private ToolStrip toolbarApplication;
		private ToolStripButton toolbuttonSynchronizeChannels;
		private ParameterSection sectionChannelTargetMode;
		#endregion

		#endregion

		#region Constructors

		/// <summary>
		/// Builds the channel item table, wires the title observer, hooks the GUI manager lifecycle
		/// events, shows the device view and binds the synchronize tool button.
		/// </summary>
		public OfflineGui() : base()
		{
			// This call is required by the Windows Forms designer.
			GuiBaseControlPort.ForceRealReference();
			// The designer-created task items are null until this call returns. The
			// channelTaskItems array below therefore has to be built after it.
			InitializeComponent();
			
			// Add user component initialization code here.
			channelTaskItems = new TaskItem[] { taskitemChannel1, taskitemChannel2, taskitemChannel3, taskitemChannel4, taskitemChannel5, taskitemChannel6, taskitemChannel7, taskitemChannel8 };
			
			// Add the observer to monitor "TaggedChannelName" and update the channel taskpane item title.
			tagObserver = new Observer(this);
			// Runs once per entry of channelTaskItems, which is eight as written. Adding a channel
			// means extending the array, and no loop bound needs to change.
			for (int i=0; i<channelTaskItems.Length; i++)
			{
				// The zero-based index stored here is read back in UnmodifySessionComplete to
				// build the channel data paths. For example, taskitemChannel3 gets Tag 2 and
				// therefore binds to "AIFunctionBlock[2]".
				channelTaskItems[i].Tag = i;
				// The client reference i comes back as SubscriptionData.ClientReference in
				// tagObserver_Update. That value is how an update finds the task item whose title
				// it should set.
				tagObserver.AddSubscription(i, new DataPath("AIFunctionBlock[" + i.ToString() + "].TaggedChannelName"));

			}
			// The handler is attached before Enabled is set, so no update can be raised before a
			// receiver exists.
			tagObserver.Update += new ObserverUpdateEventHandler(tagObserver_Update);
			// Enabling here does not connect the observer to data. It is only added to
			// dataAccessManager once the GUI manager raises Initialized.
			tagObserver.Enabled = true;
			
			// In addition to the constructor, you should also note:
			// 
			// When the GUI is shown for the first time, the components Initialized event is fired.
			// From here on you can use the datapath provider components and interaction management to bind your components its data providers.
			guiManager.Initialized += new EventHandler(GuiManager_Initialized);
			
			// When the GUI is closed for the last time, the components Release event is fired.
			// Here you must release all you acquired member variable references that may prevent the GUI from fully unloading.
			guiManager.Release += new EventHandler(GuiManager_Release);
			
			// As we have two different and incompatible editing groups we need to take care of the user switching between them.
			taskpaneNavigation_BeforeAssignedControlSwitch(this, new TaskItemSwitchEventArgs(null, taskitemDevice));
			
			// Bind the synchronize channels tool button.
			commandExecuter.AddCommandExecutionControl(
				toolbuttonSynchronizeChannels,
				new DataPath("DuplicateChannels"),
				new PrireLin.Frameworks.GUIBase.DataTypeAdapters.CommandStateChangedDelegate(toolbutton_CommandStateChanged),
				new PrireLin.Frameworks.GUIBase.DataTypeAdapters.CommandPropertyChangedDelegate(toolbutton_CommandPropertyChanged)
			);
		}


		#endregion

		#region Gui Manager Event Caller
		
		/// <summary>
		/// Runs when the GUI is first shown. Observer registration happens here rather than in the
		/// constructor because the data access manager is used from this point on, as the
		/// constructor comments note.
		/// </summary>
		private void GuiManager_Initialized(object sender, EventArgs e)
		{
			// Once registered, the observer delivers TaggedChannelName values, and
			// tagObserver_Update turns them into channel titles.
			dataAccessManager.AddObserver(tagObserver);
			LocalizeGui();
		}

		/// <summary>
		/// Sets captions on the navigation items, tab pages and section headers from the
		/// "RalveZo.Gui.Offline.Strings" table, using a key built from view, control and property.
		/// The eight channel task items are left out because tagObserver_Update sets their text.
		/// </summary>
		private void LocalizeGui()
		{
			BrinoLin.Infrastructure.Localization.IResourceManager res = resourceManagerProvider.ResourceManager;

			// Navigation area captions: the expando header and the two fixed task items. Channel
			// items get their text elsewhere.
			expandoNavigation.Text = res.GetString("RalveZo.Gui.Offline.Strings", "NavigationArea.expandoNavigation.Text", "0c70cf0f-314a-4188-94da-cb6952f9ac30", "Navigation", ".");
			taskitemDevice.Text = res.GetString("RalveZo.Gui.Offline.Strings", "NavigationArea.taskitemDevice.Text", "7e4203d2-e763-48fb-a7ff-56b83cb7705e", "Device", ".");
			taskitemChannelAssignment.Text = res.GetString("RalveZo.Gui.Offline.Strings", "NavigationArea.taskitemChannelAssignment.Text", "a81c544b-1401-4dfa-9942-cae453bbafb1", "Channel Assignment", ".");
			
			// Captions for the device view: its two tab pages and the headers of its four
			// parameter sections.
			tabpageDeviceInformation.Text = res.GetString("RalveZo.Gui.Offline.Strings", "Device.tabpageDeviceInformation.Text", "8154a505-fec9-49e7-9651-dae9fb0f7c2d", "Device Information", ".");
			tabpageDeviceDiagnostics.Text = res.GetString("RalveZo.Gui.Offline.Strings", "Device.tabpageDeviceDiagnostics.Text", "5375313f-f8b7-4dbd-beee-305f9124a414", "Diagnostics", ".");
			sectionDeviceGeneral.HeaderCaption.Text = res.GetString("RalveZo.Gui.Offline.Strings", "Device.sectionDeviceGeneral.Text", "736a99fd-713d-416d-8678-accb1db84f60", "General", ".");
			sectionDeviceIdentInformation.HeaderCaption.Text = res.GetString("RalveZo.Gui.Offline.Strings", "Device.sectionDeviceIdentInformation.Text", "e4adcc24-38df-4e14-a6d7-94694a1c1201", "Identification Information", ".");
			sectionDeviceConfiguration.HeaderCaption.Text = res.GetString("RalveZo.Gui.Offline.Strings", "Device.sectionDeviceConfiguration.Text", "2762c4aa-34b9-4116-a48a-1e8742caaa35", "Configuration Options", ".");
			sectionDeviceDiagSettings.HeaderCaption.Text = res.GetString("RalveZo.Gui.Offline.Strings", "Device.sectionDeviceDiagSettings.Text", "03578a7c-9489-4b8d-9435-e34ca420bd73", "Settings", ".");
			
			// Captions for the section headers of the channel-assignment panel.
			sectionChannelAssignmentGeneral.HeaderCaption.Text = res.GetString("RalveZo.Gui.Offline.Strings", "ChannelAssignment.sectionChannelAssignmentGeneral.Text", "2734b982-9a9d-473d-b118-7b4d0be5ef36", "General Settings", ".");
			sectionChannelAssignmentModules.HeaderCaption.Text = res.GetString("RalveZo.Gui.Offline.Strings", "ChannelAssignment.sectionChannelAssignmentModules.Text", "6a7208c2-cd61-45b6-9450-1101806bea7e", "Module Configuration", ".");
			sectionChannelAssignmentBinaryRepresentation.HeaderCaption.Text = res.GetString("RalveZo.Gui.Offline.Strings", "ChannelAssignment.sectionChannelAssignmentBinaryRepresentation.Text", "b58af9a3-5153-42f3-b8f4-f6fab2d7a9c1", "Binary Configuration Data", ".");

			// Captions for the shared channel tab control. These are set once and apply to all
			// eight channels, because a single control set serves every channel.
			tabpageChannelInformation.Text = res.GetString("RalveZo.Gui.Offline.Strings", "Channel.tabpageChannelInformation.Text", "faffa920-d018-4af4-92ab-c79bfee9095f", "General", ".");
			tabpageChannelConfiguration.Text = res.GetString("RalveZo.Gui.Offline.Strings", "Channel.tabpageChannelConfiguration.Text", "1f5e2cef-103b-4dde-afb1-8e28cf2856ee", "Configuration", ".");
			tabpageChannelAlarmFailsafe.Text = res.GetString("RalveZo.Gui.Offline.Strings", "Channel.tabpageChannelAlarmFailsafe.Text", "ef06e4b1-69c9-4aef-9e99-5f3f325fa918", "Alarm / Fail-safe", ".");
			tabpageChannelMeasurement.Text = res.GetString("RalveZo.Gui.Offline.Strings", "Channel.tabpageChannelMeasurement.Text", "8a995e7b-4446-47cd-bc8f-6ad1039507e5", "Measurement", ".");
			tabpageChannelDiagnostics.Text = res.GetString("RalveZo.Gui.Offline.Strings", "Channel.tabpageChannelDiagnostics.Text", "edf71dd3-b912-47f2-8bad-b49177fa6500", "Diagnostics", ".");
			sectionChannelInformation.HeaderCaption.Text = res.GetString("RalveZo.Gui.Offline.Strings", "Channel.sectionChannelInformation.Text", "bb2a51c1-570a-44a4-8cff-6eaa456756fe", "Information", ".");
			sectionChannelBatch.HeaderCaption.Text = res.GetString("RalveZo.Gui.Offline.Strings", "Channel.sectionChannelBatch.Text", "37b4d331-1921-4561-bc04-3e9ecc7ccdc1", "Batch", ".");
			sectionChannelTargetMode.HeaderCaption.Text = res.GetString("RalveZo.Gui.Offline.Strings", "Channel.sectionChannelTargetMode.Text", "31ded6ae-1dce-40aa-954f-23d37e0c8375", "Target mode", ".");
			sectionChannelProcessVariable.HeaderCaption.Text = res.GetString("RalveZo.Gui.Offline.Strings", "Channel.sectionChannelProcessVariable.Text", "764bd16a-055c-4b80-888b-3c2805edd632", "Process Variable", ".");
			sectionChannelOut.HeaderCaption.Text = res.GetString("RalveZo.Gui.Offline.Strings", "Channel.sectionChannelOut.Text", "bc90d68b-7a35-4d2e-b8b9-d96e414f419e", "OUT", ".");
			sectionChannelFailsafe.HeaderCaption.Text = res.GetString("RalveZo.Gui.Offline.Strings", "Channel.sectionChannelFailsafe.Text", "fda9d9cd-9189-4169-9881-0c9c39e5ea1d", "Fail-safe", ".");
			sectionChannelAlarms.HeaderCaption.Text = res.GetString("RalveZo.Gui.Offline.Strings", "Channel.sectionChannelAlarms.Text", "3f90541e-f82a-481e-999b-369b5591f34c", "Alarm Limits", ".");
			sectionChannelSensor.HeaderCaption.Text = res.GetString("RalveZo.Gui.Offline.Strings", "Channel.sectionChannelSensor.Text", "51cf288b-4264-47f7-814c-880a41dea7bf", "Sensor", ".");
			sectionChannelSensorConnection.HeaderCaption.Text = res.GetString("RalveZo.Gui.Offline.Strings", "Channel.sectionChannelSensorConnection.Text", "4f69dac6-f3ed-4863-a872-bc9763ca03f7", "Sensor Connection", ".");
			sectionChannelColdJunctionComp.HeaderCaption.Text = res.GetString("RalveZo.Gui.Offline.Strings", "Channel.sectionChannelColdJunctionComp.Text", "558ce628-c266-429a-9bf5-0bccebb3c43c", "Cold Junction Compensation", ".");
			sectionChannelDiagnostics.HeaderCaption.Text = res.GetString("RalveZo.Gui.Offline.Strings", "Channel.sectionChannelDiagnostics.Text", "827e2a4d-1867-4521-9c6b-a2bc09399b1f", "Settings", ".");
		}
		
		/// <summary>
		/// Runs when the GUI is closed for the last time. It undoes the observer registration made
		/// in GuiManager_Initialized so the observer does not keep the form referenced.
		/// </summary>
		private void GuiManager_Release(object sender, EventArgs e)
		{
			tagObserver.Release();
		}

		#endregion
		
		/// <summary>
		/// Maps each update to a task item through its client reference, then resolves the
		/// delivered localized string through the resource manager. For example, an update for
		/// "AIFunctionBlock[4].TaggedChannelName" carries reference 4 and retitles
		/// taskitemChannel5.
		/// </summary>
		private void tagObserver_Update(object sender, ObserverUpdateEventArgs e)
		{
			foreach (BaseSubscriptionService.SubscriptionData sub in e.Updates)
			{
				// The cast to int relies on the references being the ints added in the
				// constructor. The value is expected to be a LocalizedStringValue, since .Value is
				// read from the result of the as-cast.
				channelTaskItems[(int)sub.ClientReference].Text = resourceManagerProvider.ResourceManager.GetString((sub.Value as LocalizedStringValue).Value);
			}
		}
		
		/// <summary>
		/// Always cancels the pane's built-in switch and defers the real one to
		/// UnmodifySessionComplete. The constructor also calls this with taskitemDevice to set up
		/// the initial view through the same path.
		/// </summary>
		private void taskpaneNavigation_BeforeAssignedControlSwitch(object sender, TaskItemSwitchEventArgs e)
		{
			// The target is kept in a field because the completion callback receives only a bool
			// and has no way to know the requested item.
			this.switchTargetItem = e.NewSelectedTaskItem;
			e.Cancel = true;
			// The interaction manager decides whether the view may change, given the session's
			// modification state, and reports the result through the callback.
			interactionManager.EnsureUnmodifiedSessionOnViewSwitch(new SequenceResultDelegate(UnmodifySessionComplete));
			
		}
		
		/// <summary>
		/// When canContinue is false nothing happens: the current view, its bindings and the pane
		/// selection stay as they were. Otherwise exactly one of the three views ends up visible
		/// with valid data paths, and the other two are hidden and invalidated.
		/// </summary>
		private void UnmodifySessionComplete(bool canContinue)
		{
			if (canContinue)
			{
				// Layout is suspended here and resumed with a forced layout after all visibility
				// changes. This lets the panel lay out once instead of once for each control
				// hidden or shown.
				panelContent.SuspendLayout();
				
				if (switchTargetItem == taskitemDevice)
				{
					// We are switching to Device Parameters.
					
					panelChannelAssignment.Visible = false;
					// In each branch the views being left are hidden and invalidated before the
					// target is made valid and shown. This keeps the incompatible editing groups
					// from being bound at the same time.
					panelChannelAssignment.DataPathValid = false;
					
					tabcontrolChannel.Visible = false;
					dataPathProviderAIFB.DataPathValid = false;
					dataPathProviderTB.DataPathValid = false;
					
					// The provider is made valid before the tab control is shown, so its controls
					// have a binding when they become visible.
					dataPathProviderDevice.DataPathValid = true;
					tabcontrolDevice.Visible = true;
				}
				else if (switchTargetItem == taskitemChannelAssignment)
				{
					// We are switching to Channel Assignment Parameters
					
					tabcontrolChannel.Visible = false;
					dataPathProviderAIFB.DataPathValid = false;
					dataPathProviderTB.DataPathValid = false;
					
					tabcontrolDevice.Visible = false;
					// The device provider is invalidated here too. Leaving it valid while the
					// assignment panel is shown would keep both editing groups bound.
					dataPathProviderDevice.DataPathValid = false;
					
					// The panel carries its own DataPathValid, unlike the two tab controls, which
					// are bound through separate provider components.
					panelChannelAssignment.DataPathValid = true;
					panelChannelAssignment.Visible = true;
				}
				else
				{
					// We switch to Channel <number> Parameters.
					int channelNumber = (int) switchTargetItem.Tag;
					
					// The channel branch is reached for any item other than the two fixed ones. It
					// depends on that item's Tag holding the int set in the constructor.
					tabcontrolDevice.Visible = false;
					dataPathProviderDevice.DataPathValid = false;

					panelChannelAssignment.Visible = false;
					panelChannelAssignment.DataPathValid = false;
					
					// Both providers are re-pointed at the same index before being made valid.
					// With Tag 7, for example, they bind to "AIFunctionBlock[7]" and
					// "TempTransducerBlock[7]".
					dataPathProviderAIFB.DataPath = new DataPath("AIFunctionBlock[" + channelNumber.ToString() + "]");
					dataPathProviderTB.DataPath = new DataPath("TempTransducerBlock[" + channelNumber.ToString() + "]");
					
					// Switching from one channel to another stays in this branch. The new paths
					// are set first, so on revalidation the controls bind to the newly selected
					// channel.
					dataPathProviderAIFB.DataPathValid = true;
					dataPathProviderTB.DataPathValid = true;
					tabcontrolChannel.Visible = true;

				}
				// Passing true performs the pending layout immediately, so the newly shown view is
				// positioned correctly.
				panelContent.ResumeLayout(true);
				
				// The handler is detached while the selection is set in code. Otherwise setting
				// Selected could re-enter the handler, cancel the switch and start another session
				// check.
				taskpaneNavigation.BeforeAssignedControlSwitch -= new TaskItemSwitchEventHandler(taskpaneNavigation_BeforeAssignedControlSwitch);
				// The pane selection is updated only after the view has switched, so the
				// highlighted item always matches the visible content.
				switchTargetItem.Selected = true;
				// The handler is reattached straight away so the next switch made by the user goes
				// through the check again.
				taskpaneNavigation.BeforeAssignedControlSwitch += new TaskItemSwitchEventHandler(taskpaneNavigation_BeforeAssignedControlSwitch);
				
				
			}
		}

		/// <summary>
		/// Bound in the constructor to the "DuplicateChannels" command. It copies the command's
		/// visible and enabled state onto the tool strip item passed in.
		/// </summary>
		private void toolbutton_CommandStateChanged(object commandObject, bool visible, bool enabled)
		{
			(commandObject as ToolStripItem).Visible = visible;
			(commandObject as ToolStripItem).Enabled = enabled;
		}

		/// <summary>
		/// Bound alongside the state handler for the same command. It retitles the tool strip item
		/// with the resolved localized string.
		/// </summary>
		private void toolbutton_CommandPropertyChanged(object commandObject, BaseSubscriptionID id, LocalizedStringValue value)
		{
			// The id is compared as an int against DescriptionSubscriptionId. Updates carrying any
			// other id are ignored.
			if ((int)id == DescriptionSubscriptionId)
			{
				(commandObject as ToolStripItem).Text = resourceManagerProvider.ResourceManager.GetString(value.Value);
			}
		}
	}
}

/*
 * Builds the online device form, which subscribes to device data paths and binds its toolbar and
 * menu entries to device commands. The constructor sets up the navigation pane and creates and
 * enables an observer. The observer subscribes to four fixed physical-block values and to two
 * values for each of the eight channels, and a numeric subscription id tells the values apart. The
 * constructor also hooks the GUI manager events, opens the device sheet and links five toolbar and
 * menu controls to command data paths. The observer is handed to the data access manager only
 * later, in GuiManager_Initialized. That handler also builds the write-lock message templates from
 * localized resources and then localizes the captions.
 */
#region Using directives

using System;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using BrinoLin.Infrastructure.Localization;
using IResourceManager = BrinoLin.Infrastructure.Localization.IResourceManager;
using PrireLin.Frameworks.GUIBase;
using PrireLin.Frameworks.GUIBase.BaseControls;
using PrireLin.Components.GUI.NativeControls;
using PrireLin.Components.GUI.NativeControls.AdvancedTabControl;
using PrireLin.Components.GUI.NativeControls.MessageArea;
using PrireLin.Components.GUI.NativeControls.XPExplorerBar;
using PrireLin.DataTypes;
using PrireLin.Frameworks.GUIBase.DataTypeAdapters;
using PrireLin.Frameworks.GUIBase.StandardControls;
using PrireLin.Frameworks.GUIBase.StandardControls.Components;

using RalveZo.Gui.Offline;

#endregion

namespace RalveZo.Gui.Online
{
  /// <summary>
  /// Represents the main MDI document.
  /// </summary>
  public partial class OnlineGui : BaseForm
  {
    #region Fields
    /// <summary>
    /// Ids 1 to 4 belong to the fixed subscriptions made in the constructor; each of these ids is
    /// passed to tagObserver.AddSubscription together with its data path.
    /// </summary>
    private const int SubscriptionIdHwWriteProtection = 1;
    private const int SubscriptionIdWriteLocking = 2;
    private const int SubscriptionIdDiagEnum = 3;
    private const int SubscriptionIdDeviceDiag = 4;
    /// <summary>
    /// Base id for the per-channel tag subscriptions, to which the channel index is added: channel
    /// index 0 gets id 10 and index 7 gets id 17.
    /// </summary>
    private const int SubscriptionIdChannelTagOffset = 10;
    /// <summary>
    /// Base id for the per-channel diagnostic subscriptions: index 0 gets id 20 and index 7 gets id
    /// 27. With eight channels the tag range 10 to 17 ends below 20, so the two ranges stay apart;
    /// more than ten channels would make them overlap.
    /// </summary>
    private const int SubscriptionIdChannelDiagOffset = 20;

    /// <summary>
    /// The single observer that carries every static and per-channel subscription. It is created
    /// and enabled in the constructor and added to the data access manager in
    /// GuiManager_Initialized.
    /// </summary>
    private Observer tagObserver;
    /// <summary>
    /// The eight channel navigation items in channel order, so array index i is channel i. Each
    /// item's Tag is set to that same index.
    /// </summary>
    private TaskItem[] channelTaskItems;
    private TaskItem switchTargetItem;
    private EnumerationListValue channelDiagEnumList;
    /// <summary>
    /// Message templates and the unlock command are created in GuiManager_Initialized, so they are
    /// null until that event has run.
    /// </summary>
    private MessageTemplate msgTemplateHwWriteProtection;
    private MessageTemplate msgTemplateWriteLock;
    private MessageCommand msgTemplateWriteLockUnlockCmd;
    private DialogChannelSyncProgress dlgChannelSyncProgress;

    private System.ComponentModel.IContainer components;
    private StringTextbox textboxDeviceTag;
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
    private EnumCombobox comboboxDeviceBodyTemp;
    private EnumCombobox comboboxDeviceAsicRejection;
    private EnumCombobox comboboxDeviceDiagnosticMode;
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
    private FloatExtStatusTextbox textboxChannelAlarmHi;
    private FloatExtStatusTextbox textboxChannelAlarmHiHi;
    private ParameterSection sectionChannelFailsafe;
    private FloatTextbox textboxChannelFailsafeValue;
    private EnumCombobox comboboxChannelFailsafeType;
    private FloatTextbox textboxChannelAlarmHysteresis;
    private FloatExtStatusTextbox textboxChannelAlarmLoLo;
    private FloatExtStatusTextbox textboxChannelAlarmLo;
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
    private UniversalLabel labelDeviceStRev;
    private UniversalLabel labelDeviceHardwareRevision;
    private UniversalLabel labelDeviceSoftwareRevision;
    private UniversalLabel labelDeviceSerialNumber;
    private UniversalLabel labelChannelGeneralStRev;
    private UniversalLabel labelChannelUpperSensorLimit;
    private UniversalLabel labelChannelLowerSensorLimit;
    private UniversalLabel labelChannelPrimaryValue;
    private ParameterSection sectionChannelMode;
    private UniversalLabel labelChannelCurrentMode;
    private EnumCombobox comboboxChannelTargetMode;
    private StandardControlTemplate containerChannelOut;
    private FloatTextbox textboxChannelOutValue;
    private UniversalLabel labelChannelStatus;
    private DiagEventSwitchConfigurator diagEventSwitchConfiguratorDeviceBodyTempLow;
    private DiagEventSwitchConfigurator diagEventSwitchConfiguratorDeviceBodyTempHigh;
    private DiagEventSwitchConfigurator diagEventSwitchConfiguratorDeviceMemError;
    private DiagEventSwitchConfigurator diagEventSwitchConfiguratorDeviceHwError;
    private IdentificationAreaOnline identificationAreaOnline;
    private UniversalLabel universalLabel1;
    private BooleanPicturebox pictureboxChannelSimulationEnabled;
    private EnumCombobox comboboxChannelOutLimits;
    private EnumCombobox comboboxChannelOutQuality;
    private AdvancedTabPage tabpageChannelDiagnostics;
    private ParameterSection sectionChannelDiagnostics;
    private AdvancedPanel panelChannelDiagnostics;
    private DiagEventSwitchConfigurator diagEventSwitchConfiguratorChannelRangeError;
    private DiagEventSwitchConfigurator diagEventSwitchConfiguratorChannelSensorConnError;
    private DiagEventSwitchConfigurator diagEventSwitchConfiguratorChannelDisabled;
    private DataPathPanel panelServiceInterface;
    private AdvancedPanel panelServiceInterfaceContent;
    private IntegerTextbox textboxSiBurnoutDetection;
    private IntegerTextbox textboxSiMeasCurrent;
    private IntegerTextbox textboxSiEventChainErrors;
    private IntegerTextbox textboxSiMaxCycleTime;
    private IntegerTextbox textboxSiCycleTime;
    private IntegerTextbox textboxSiAdcPga;
    private FloatTextbox textboxSiTerminalTemp;
    private IntegerTextbox textboxSiDiagnosis;
    private IntegerTextbox textboxSiAdcValue;
    private IntegerTextbox textboxSiValue;
    private IntegerTextbox textboxSiChannel;
    private IntegerTextbox textboxSiServiceMode;
    private TaskItem taskitemSiServiceInterface;
    private IntegerTextbox textboxImStaticRevision;
    private BooleanCheckbox checkboxSetAddressSupported;
    private IntegerTextbox textboxCommProfileRev;
    private ToolStrip toolstripMain;
    private ToolStripButton toolbuttonSynchronizeChannels;
    private ToolStripSeparator toolStripSeparator1;
    private ToolStripDropDownButton toolmenuDeviceActions;
    private ToolStripMenuItem menuitemActivateWriteLock;
    private ToolStripMenuItem menuitemIdentNumberSelection;
    private ToolStripSeparator toolStripSeparator2;
    private ToolStripMenuItem menuitemRestart;
    private ToolStripSeparator toolStripSeparator3;
    private ToolStripMenuItem menuitemResetBusAddress;
    private ToolStripMenuItem menuitemResetToFactoryDefaults;
    private UniversalLabel labelChannelPrimaryValueStatus;
    #endregion


    #region Forms Designer Generated Codelets
    /// <summary>Forms Designer Generated Codelet.</summary>
    public OnlineGui()
    {
      // Prevent compiler from optimizing-away required dependency to GuiBase-Module.
      PrireLin.Frameworks.GUIBaseModule.GuiBaseControlPort.ForceRealReference();
      // The control fields used below, such as taskpaneNavigation, the channel task items and the
      // tool strip entries, are first read after this call, so it has to stay ahead of them.
      InitializeComponent();

      // install event handler to prevent switching the active sheet on integrity violations
      this.taskpaneNavigation.BeforeAssignedControlSwitch +=
        new TaskItemSwitchEventHandler(taskpaneNavigation_BeforeAssignedControlSwitch);

      // channel task item in an array needed for index based reference
      channelTaskItems =
        new TaskItem[] {taskitemChannel1, taskitemChannel2, taskitemChannel3, taskitemChannel4,
          taskitemChannel5, taskitemChannel6, taskitemChannel7, taskitemChannel8};

      // initialize data observer
      tagObserver = new Observer(this);
      // static subscriptions
      tagObserver.AddSubscription(SubscriptionIdWriteLocking, new DataPath("PhysicalBlock.WRITE_LOCKING"));
      // The four fixed subscriptions all read values under PhysicalBlock: the write-locking and
      // hardware write-protection values, the NE107 overall-status enumeration list, and the
      // device overall status.
      tagObserver.AddSubscription(SubscriptionIdHwWriteProtection, new DataPath("PhysicalBlock.HW_WRITE_PROTECTION"));
      tagObserver.AddSubscription(SubscriptionIdDiagEnum, new DataPath("PhysicalBlock.NE107_STATUS_ARRAY.OverallStatus.EnumerationList"));
      tagObserver.AddSubscription(SubscriptionIdDeviceDiag, new DataPath("PhysicalBlock.NE107_STATUS_ARRAY.Device.OverallStatus"));
      // dynamic subscriptions
      int i;
      // Runs once per channel task item, eight times, building ids and paths from the same index.
      // For example, i = 3 yields id 13 with "AIFunctionBlock[3].TaggedChannelName" and id 23 with
      // "PhysicalBlock.NE107_STATUS_ARRAY.Channels[3].OverallStatus".
      for (i = 0; i < channelTaskItems.Length; i ++)
      {
        // channel tag changes -> change nav pane text
        channelTaskItems[i].Tag = i;
        // The function block index in the path is the same i that is stored as the task item's
        // Tag, which ties the channel tag value to its navigation item.
        tagObserver.AddSubscription(SubscriptionIdChannelTagOffset + i,
          new DataPath(String.Format("AIFunctionBlock[{0}].TaggedChannelName", i)));
        // The channel's diagnostic overall status is subscribed under the second id range, so an
        // update for channel i arrives with id 20 + i instead of 10 + i.
        tagObserver.AddSubscription(SubscriptionIdChannelDiagOffset + i,
          new DataPath(String.Format("PhysicalBlock.NE107_STATUS_ARRAY.Channels[{0}].OverallStatus", i)));
      }
      // install callback
      tagObserver.Update += new ObserverUpdateEventHandler(tagObserver_Update);
      // activate
      tagObserver.Enabled = true;

      // subscribe to interesting events
      guiManager.Initialized += new EventHandler(GuiManager_Initialized);
      // The form reacts to four GUI manager events; only the Initialized handler is part of this
      // file.
      guiManager.Release += new EventHandler(GuiManager_Release);
      guiManager.SessionStateChanged += new SessionStateChangedEventHandler(GuiManager_SessionStateChanged);
      guiManager.UserCapabilitiesChanged += new UserCapabilitiesChangedEventHandler(GuiManager_UserCapabilitiesChanged);

      // use device sheet by default
      taskpaneNavigation_BeforeAssignedControlSwitch(this, new TaskItemSwitchEventArgs(null, taskitemDevice));
      // setup 12*12 empty bitmap
      Bitmap bmpEmpty = new Bitmap(12, 12);
      // remove images from nav pane items that have no specific icons
      foreach (TaskItem item in expandoNavigation.Controls)
      {
        // because we can't remove these trump icons without hacking core components...
        item.CurrentSettings.SelectedImage = null;
        // replace with empty bitmap
        item.Image = bmpEmpty;
      }
      // commands are finally provided by control
      commandExecuter.AddCommandExecutionControl(toolbuttonSynchronizeChannels,
        new DataPath("DuplicateChannels"),
        new CommandStateChangedDelegate(toolbutton_CommandStateChanged), new CommandPropertyChangedDelegate(toolbutton_CommandPropertyChanged));
      // The command executer's indexer returns the adapter that AddCommandExecutionControl just
      // created for this control, and the flag is set on that adapter.
      CommandAdapter adapter = this.commandExecuter[toolbuttonSynchronizeChannels];
      // The same flag is set to true on every one of the five controls added in this constructor.
      adapter.VirtualDeviceParameter = true;
      commandExecuter.AddCommandExecutionControl(menuitemActivateWriteLock,
        new DataPath("PhysicalBlock.ActivateWriteLock"),
        new CommandStateChangedDelegate(toolbutton_CommandStateChanged), new CommandPropertyChangedDelegate(toolbutton_CommandPropertyChanged));
      // The adapter variable is reused: each time it is fetched again for the control that was
      // just added, before the flag is set.
      adapter = this.commandExecuter[menuitemActivateWriteLock];
      adapter.VirtualDeviceParameter = true;
      commandExecuter.AddCommandExecutionControl(menuitemRestart,
        new DataPath("PhysicalBlock.RestartDevice"),
        new CommandStateChangedDelegate(toolbutton_CommandStateChanged), new CommandPropertyChangedDelegate(toolbutton_CommandPropertyChanged));
      adapter = this.commandExecuter[menuitemRestart];
      adapter.VirtualDeviceParameter = true;
      commandExecuter.AddCommandExecutionControl(menuitemResetBusAddress,
        new DataPath("PhysicalBlock.ResetBusAddress"),
        new CommandStateChangedDelegate(toolbutton_CommandStateChanged), new CommandPropertyChangedDelegate(toolbutton_CommandPropertyChanged));
      adapter = this.commandExecuter[menuitemResetBusAddress];
      adapter.VirtualDeviceParameter = true;
      commandExecuter.AddCommandExecutionControl(menuitemResetToFactoryDefaults,
        new DataPath("PhysicalBlock.ResetToFactoryDefaults"),
        new CommandStateChangedDelegate(toolbutton_CommandStateChanged), new CommandPropertyChangedDelegate(toolbutton_CommandPropertyChanged));
      adapter = this.commandExecuter[menuitemResetToFactoryDefaults];
      adapter.VirtualDeviceParameter = true;
    }
    #endregion


    #region State and Event handling
    /// <summary>Execute when the Gui has initialized.</summary>
    private void GuiManager_Initialized(object sender, EventArgs e)
    {
      // get resource manager and preload messages
      IResourceManager reMgr = resourceManagerProvider.ResourceManager;
      // This is the point where the observer, with all its subscriptions and callback, is handed
      // to the data access manager. The constructor only enabled it, so this event has to fire
      // before the form is connected to device data.
      dataAccessManager.AddObserver(tagObserver);

      // setup message template: hardware write lock
      msgTemplateHwWriteProtection = new MessageTemplate(
        reMgr.GetString("RalveZo.Gui.Online.Strings", "HeaderMessageArea.MsgHardwareWriteLockActive.Caption", "5b14be0f-9b43-4805-9d40-7693830a3496", "Hardware Write Lock Active!", ".", new object[0]),
        reMgr.GetString("RalveZo.Gui.Online.Strings", "HeaderMessageArea.MsgHardwareWriteLockActive.Text", "4fc3cf13-a2c7-4bb5-b8c3-8a8e6caf9f54", "Write protection switch set at device. Deactivate write protection to edit values.", ".", new object[0]),
        MessageLayout.Horizontal,
        reMgr.GetImage("RalveZo.Gui.Online.Images", "MessageArea.MessageSoftwareWriteLockActive.Image", "7dcc1731-d519-41aa-94ca-e14d9b19e106"));

      // setup template for 'software write lock'
      msgTemplateWriteLock = new MessageTemplate(
        reMgr.GetString("RalveZo.Gui.Online.Strings", "HeaderMessageArea.MsgSoftwareWriteLockActive.Caption", "c5473553-5470-49f8-bc61-536fafd61280", "Write Lock Active!", ".", new object[0]),
        reMgr.GetString("RalveZo.Gui.Online.Strings", "HeaderMessageArea.MsgSoftwareWriteLockActive.Text", "d56d5184-d23e-4ddd-a75d-145336eceec3", "Software Write Lock is activated in device.", ".", new object[0]),
        MessageLayout.Horizontal,
        reMgr.GetImage("RalveZo.Gui.Online.Images", "MessageArea.MessageSoftwareWriteLockActive.Image", "cc78954a-2fae-4fbb-815d-d4d34dd4bb2c"));
      // The unlock link is a message command and not a form control. Its click handler passes the
      // sender on to the command executer with an empty argument list. That executer call needs
      // the binding that is made for this command object at the end of this method.
      msgTemplateWriteLockUnlockCmd = new MessageCommand(
        reMgr.GetString("RalveZo.Gui.Online.Strings", "HeaderMessageArea.MsgSoftwareWriteLockActive.UnlockLink.Text", "8a128f76-6850-48db-8303-e31908b23d97", "Unlock Device", ".", new object[0]),
        delegate(object d_sender, EventArgs d_e)
        {
          // This runs only when the link is clicked, which is after the binding to
          // PhysicalBlock.DeactivateWriteLock further down is already in place.
          this.commandExecuter.ExecuteControlCommand(d_sender, new string[0]);
        });
      // The command is attached to the software write-lock message only, so the hardware
      // write-protection message offers no unlock action.
      msgTemplateWriteLock.Commands.Add(msgTemplateWriteLockUnlockCmd);
      // The software write-lock message blinks to draw the user's eye. The hardware
      // write-protection template keeps its default setting.
      msgTemplateWriteLock.AttractAttention = MessageAttractAttention.Blink;

      // Unlike the toolbar and menu controls, this binding is made without state-changed or
      // property-changed callbacks and leaves the adapter flag unset. Only the data path to the
      // command is given.
      this.commandExecuter.AddCommandExecutionControl(this.msgTemplateWriteLockUnlockCmd,
        new DataPath("PhysicalBlock.DeactivateWriteLock"));

      // localize fixed captions now
      LocalizeGui();
    }
    #endregion
  }
}

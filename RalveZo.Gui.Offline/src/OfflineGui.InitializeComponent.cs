/*
 * Builds the offline form's device and channel tab pages, navigation pane and action area, binding
 * each field to a device data path.
 */
#region Using directives

using PrireLin.Components.GUI.NativeControls;
using PrireLin.Components.GUI.NativeControls.AdvancedTabControl;
using PrireLin.Components.GUI.NativeControls.XPExplorerBar;
using PrireLin.Frameworks.GUIBase.BaseControls;
using PrireLin.Frameworks.GUIBase.StandardControls;

#endregion

namespace RalveZo.Gui.Offline
{
  public partial class OfflineGui: BaseForm
  {
    #region Methods

    /// <summary>
    /// Creates all controls and suspends their layout before setting properties; the remaining
    /// setup runs in InitializeComponentPart2, Part3 and Part4, called in that order.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      this.textboxDeviceTag = new PrireLin.Frameworks.GUIBase.StandardControls.StringTextbox();
      this.dataPathProviderDevice = new PrireLin.Frameworks.GUIBase.StandardControls.Components.DataPathProviderComponent(this.components);
      this.tabcontrolDevice = new PrireLin.Components.GUI.NativeControls.AdvancedTabControl.AdvancedTabControl();
      this.tabpageDeviceInformation = new PrireLin.Components.GUI.NativeControls.AdvancedTabControl.AdvancedTabPage();
      this.panelDeviceInformation = new PrireLin.Components.GUI.NativeControls.AdvancedPanel();
      this.sectionDeviceConfiguration = new PrireLin.Frameworks.GUIBase.StandardControls.ParameterSection();
      this.comboboxDeviceIdentNumberSelector = new PrireLin.Frameworks.GUIBase.StandardControls.EnumCombobox();
      this.comboboxDeviceBodyTemp = new PrireLin.Frameworks.GUIBase.StandardControls.EnumCombobox();
      this.comboboxDeviceAsicRejection = new PrireLin.Frameworks.GUIBase.StandardControls.EnumCombobox();
      this.sectionDeviceIdentInformation = new PrireLin.Frameworks.GUIBase.StandardControls.ParameterSection();
      this.textboxDeviceInstalldate = new PrireLin.Frameworks.GUIBase.StandardControls.StringTextbox();
      this.textboxDeviceMessage = new PrireLin.Frameworks.GUIBase.StandardControls.StringTextbox();
      this.textboxDeviceDescriptor = new PrireLin.Frameworks.GUIBase.StandardControls.StringTextbox();
      this.textboxDeviceAlertKey = new PrireLin.Frameworks.GUIBase.StandardControls.IntegerTextbox();
      this.textboxDeviceStrategy = new PrireLin.Frameworks.GUIBase.StandardControls.IntegerTextbox();
      this.sectionDeviceGeneral = new PrireLin.Frameworks.GUIBase.StandardControls.ParameterSection();
      this.labelDeviceManufacturer = new PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel();
      this.labelDeviceId = new PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel();
      this.tabpageDeviceDiagnostics = new PrireLin.Components.GUI.NativeControls.AdvancedTabControl.AdvancedTabPage();
      this.panelDeviceDiagnostics = new PrireLin.Components.GUI.NativeControls.AdvancedPanel();
      this.sectionDeviceDiagSettings = new PrireLin.Frameworks.GUIBase.StandardControls.ParameterSection();
      this.diagEventSwitchConfiguratorDeviceBodyTempHigh = new DiagEventSwitchConfigurator();
      this.diagEventSwitchConfiguratorDeviceBodyTempLow = new DiagEventSwitchConfigurator();
      this.diagEventSwitchConfiguratorDeviceMemError = new DiagEventSwitchConfigurator();
      this.diagEventSwitchConfiguratorDeviceHwError = new DiagEventSwitchConfigurator();
      this.comboboxDeviceDiagnosticMode = new PrireLin.Frameworks.GUIBase.StandardControls.EnumCombobox();
      this.actionArea = new PrireLin.Frameworks.GUIBase.StandardControls.ActionArea();
      this.identificationAreaOffline = new IdentificationAreaOffline();
      this.taskpaneNavigation = new PrireLin.Components.GUI.NativeControls.XPExplorerBar.TaskPane();
      this.expandoNavigation = new PrireLin.Components.GUI.NativeControls.XPExplorerBar.Expando();
      this.taskitemDevice = new PrireLin.Components.GUI.NativeControls.XPExplorerBar.TaskItem();
      this.taskitemChannel1 = new PrireLin.Components.GUI.NativeControls.XPExplorerBar.TaskItem();
      this.taskitemChannel2 = new PrireLin.Components.GUI.NativeControls.XPExplorerBar.TaskItem();
      this.taskitemChannel3 = new PrireLin.Components.GUI.NativeControls.XPExplorerBar.TaskItem();
      this.taskitemChannel4 = new PrireLin.Components.GUI.NativeControls.XPExplorerBar.TaskItem();
      this.taskitemChannel5 = new PrireLin.Components.GUI.NativeControls.XPExplorerBar.TaskItem();
      this.taskitemChannel6 = new PrireLin.Components.GUI.NativeControls.XPExplorerBar.TaskItem();
      this.taskitemChannel7 = new PrireLin.Components.GUI.NativeControls.XPExplorerBar.TaskItem();
      this.taskitemChannel8 = new PrireLin.Components.GUI.NativeControls.XPExplorerBar.TaskItem();
      this.taskitemChannelAssignment = new PrireLin.Components.GUI.NativeControls.XPExplorerBar.TaskItem();
      this.splitterNavigation = new PrireLin.Components.GUI.NativeControls.CollapsibleSplitter();
      this.dataPathProviderTB = new PrireLin.Frameworks.GUIBase.StandardControls.Components.DataPathProviderComponent(this.components);
      this.dataPathProviderAIFB = new PrireLin.Frameworks.GUIBase.StandardControls.Components.DataPathProviderComponent(this.components);
      this.tabcontrolChannel = new PrireLin.Components.GUI.NativeControls.AdvancedTabControl.AdvancedTabControl();
      this.tabpageChannelInformation = new PrireLin.Components.GUI.NativeControls.AdvancedTabControl.AdvancedTabPage();
      this.panelChannelGeneral = new PrireLin.Components.GUI.NativeControls.AdvancedPanel();
      this.sectionChannelBatch = new PrireLin.Frameworks.GUIBase.StandardControls.ParameterSection();
      this.textboxChannelBatchPhase = new PrireLin.Frameworks.GUIBase.StandardControls.IntegerTextbox();
      this.textboxChannelBatchOperation = new PrireLin.Frameworks.GUIBase.StandardControls.IntegerTextbox();
      this.textboxChannelBatchRup = new PrireLin.Frameworks.GUIBase.StandardControls.IntegerTextbox();
      this.textboxChannelBatchId = new PrireLin.Frameworks.GUIBase.StandardControls.IntegerTextbox();
      this.sectionChannelInformation = new PrireLin.Frameworks.GUIBase.StandardControls.ParameterSection();
      this.textboxChannelAlertKey = new PrireLin.Frameworks.GUIBase.StandardControls.IntegerTextbox();
      this.textboxChannelStrategy = new PrireLin.Frameworks.GUIBase.StandardControls.IntegerTextbox();
      this.textboxChannelTag = new PrireLin.Frameworks.GUIBase.StandardControls.StringTextbox();
      this.tabpageChannelConfiguration = new PrireLin.Components.GUI.NativeControls.AdvancedTabControl.AdvancedTabPage();
      this.panelChannelConfiguration = new PrireLin.Components.GUI.NativeControls.AdvancedPanel();
      this.sectionChannelOut = new PrireLin.Frameworks.GUIBase.StandardControls.ParameterSection();
      this.textboxChannelOutUnitText = new PrireLin.Frameworks.GUIBase.StandardControls.StringTextbox();
      this.comboboxChannelOutUnit = new PrireLin.Frameworks.GUIBase.StandardControls.EnumCombobox();
      this.textboxChannelOutDecPlaces = new PrireLin.Frameworks.GUIBase.StandardControls.IntegerTextbox();
      this.textboxChannelOutScale100 = new PrireLin.Frameworks.GUIBase.StandardControls.FloatTextbox();
      this.textboxChannelOutScale0 = new PrireLin.Frameworks.GUIBase.StandardControls.FloatTextbox();
      this.sectionChannelProcessVariable = new PrireLin.Frameworks.GUIBase.StandardControls.ParameterSection();
      this.textboxChannelPvFTime = new PrireLin.Frameworks.GUIBase.StandardControls.FloatTextbox();
      this.textboxChannelPvScale100 = new PrireLin.Frameworks.GUIBase.StandardControls.FloatTextbox();
      this.textboxChannelPvScale0 = new PrireLin.Frameworks.GUIBase.StandardControls.FloatTextbox();
      this.sectionChannelTargetMode = new PrireLin.Frameworks.GUIBase.StandardControls.ParameterSection();
      this.comboboxChannelTargetMode = new PrireLin.Frameworks.GUIBase.StandardControls.EnumCombobox();
      this.tabpageChannelAlarmFailsafe = new PrireLin.Components.GUI.NativeControls.AdvancedTabControl.AdvancedTabPage();
      this.panelChannelAlarmFailsafe = new PrireLin.Components.GUI.NativeControls.AdvancedPanel();
      this.sectionChannelAlarms = new PrireLin.Frameworks.GUIBase.StandardControls.ParameterSection();
      this.textboxChannelAlarmHysteresis = new PrireLin.Frameworks.GUIBase.StandardControls.FloatTextbox();
      this.textboxChannelAlarmLoLo = new PrireLin.Frameworks.GUIBase.StandardControls.FloatTextbox();
      this.textboxChannelAlarmLo = new PrireLin.Frameworks.GUIBase.StandardControls.FloatTextbox();
      this.textboxChannelAlarmHi = new PrireLin.Frameworks.GUIBase.StandardControls.FloatTextbox();
      this.textboxChannelAlarmHiHi = new PrireLin.Frameworks.GUIBase.StandardControls.FloatTextbox();
      this.sectionChannelFailsafe = new PrireLin.Frameworks.GUIBase.StandardControls.ParameterSection();
      this.textboxChannelFailsafeValue = new PrireLin.Frameworks.GUIBase.StandardControls.FloatTextbox();
      this.comboboxChannelFailsafeType = new PrireLin.Frameworks.GUIBase.StandardControls.EnumCombobox();
      this.tabpageChannelMeasurement = new PrireLin.Components.GUI.NativeControls.AdvancedTabControl.AdvancedTabPage();
      this.panelChannelMeasurement = new PrireLin.Components.GUI.NativeControls.AdvancedPanel();
      this.sectionChannelColdJunctionComp = new PrireLin.Frameworks.GUIBase.StandardControls.ParameterSection();
      this.textboxChannelExtRjValue = new PrireLin.Frameworks.GUIBase.StandardControls.FloatTextbox();
      this.comboboxChannelRjType = new PrireLin.Frameworks.GUIBase.StandardControls.EnumCombobox();
      this.sectionChannelSensorConnection = new PrireLin.Frameworks.GUIBase.StandardControls.ParameterSection();
      this.comboboxChannelWireCheck1 = new PrireLin.Frameworks.GUIBase.StandardControls.EnumCombobox();
      this.textboxChannelCompWire1 = new PrireLin.Frameworks.GUIBase.StandardControls.FloatTextbox();
      this.comboboxChannelSensorConn = new PrireLin.Frameworks.GUIBase.StandardControls.EnumCombobox();
      this.sectionChannelSensor = new PrireLin.Frameworks.GUIBase.StandardControls.ParameterSection();
      this.textboxChannelBias1 = new PrireLin.Frameworks.GUIBase.StandardControls.FloatTextbox();
      this.comboboxChannelPriValueUnit = new PrireLin.Frameworks.GUIBase.StandardControls.EnumCombobox();
      this.comboboxChannelLinType = new PrireLin.Frameworks.GUIBase.StandardControls.EnumCombobox();
      this.tabpageChannelDiagnostics = new PrireLin.Components.GUI.NativeControls.AdvancedTabControl.AdvancedTabPage();
      this.panelChannelDiagnostics = new PrireLin.Components.GUI.NativeControls.AdvancedPanel();
      this.sectionChannelDiagnostics = new PrireLin.Frameworks.GUIBase.StandardControls.ParameterSection();
      this.diagEventSwitchConfiguratorChannelRangeError = new DiagEventSwitchConfigurator();
      this.diagEventSwitchConfiguratorChannelSensorConnError = new DiagEventSwitchConfigurator();
      this.diagEventSwitchConfiguratorChannelDisabled = new DiagEventSwitchConfigurator();
      this.panelChannelAssignment = new PrireLin.Frameworks.GUIBase.DataPathPanel();
      this.panelChannelAssignmentContent = new PrireLin.Components.GUI.NativeControls.AdvancedPanel();
      this.sectionChannelAssignmentBinaryRepresentation = new PrireLin.Frameworks.GUIBase.StandardControls.ParameterSection();
      this.labelChannelAssigmentSlaveBusParameterSet = new PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel();
      this.sectionChannelAssignmentModules = new PrireLin.Frameworks.GUIBase.StandardControls.ParameterSection();
      this.comboboxChannelAssignmentChannel8 = new PrireLin.Frameworks.GUIBase.StandardControls.EnumCombobox();
      this.comboboxChannelAssignmentChannel7 = new PrireLin.Frameworks.GUIBase.StandardControls.EnumCombobox();
      this.comboboxChannelAssignmentChannel6 = new PrireLin.Frameworks.GUIBase.StandardControls.EnumCombobox();
      this.comboboxChannelAssignmentChannel5 = new PrireLin.Frameworks.GUIBase.StandardControls.EnumCombobox();
      this.comboboxChannelAssignmentChannel4 = new PrireLin.Frameworks.GUIBase.StandardControls.EnumCombobox();
      this.comboboxChannelAssignmentChannel3 = new PrireLin.Frameworks.GUIBase.StandardControls.EnumCombobox();
      this.comboboxChannelAssignmentChannel2 = new PrireLin.Frameworks.GUIBase.StandardControls.EnumCombobox();
      this.comboboxChannelAssignmentChannel1 = new PrireLin.Frameworks.GUIBase.StandardControls.EnumCombobox();
      this.sectionChannelAssignmentGeneral = new PrireLin.Frameworks.GUIBase.StandardControls.ParameterSection();
      this.comboboxChannelAssignmentCondensedStatus = new PrireLin.Frameworks.GUIBase.StandardControls.EnumCombobox();
      this.toolbarApplication = new System.Windows.Forms.ToolStrip();
      this.toolbuttonSynchronizeChannels = new System.Windows.Forms.ToolStripButton();
      this.panelIdentificationArea.SuspendLayout();
      this.panelUserToolbar.SuspendLayout();
      this.panelContent.SuspendLayout();
      this.panelActionArea.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.textboxDeviceTag)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.dataPathProviderDevice)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.tabcontrolDevice)).BeginInit();
      this.tabcontrolDevice.SuspendLayout();
      this.tabpageDeviceInformation.SuspendLayout();
      this.panelDeviceInformation.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.sectionDeviceConfiguration)).BeginInit();
      this.sectionDeviceConfiguration.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.comboboxDeviceIdentNumberSelector)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.comboboxDeviceBodyTemp)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.comboboxDeviceAsicRejection)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.sectionDeviceIdentInformation)).BeginInit();
      this.sectionDeviceIdentInformation.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.textboxDeviceInstalldate)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.textboxDeviceMessage)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.textboxDeviceDescriptor)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.textboxDeviceAlertKey)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.textboxDeviceStrategy)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.sectionDeviceGeneral)).BeginInit();
      this.sectionDeviceGeneral.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.labelDeviceManufacturer)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.labelDeviceId)).BeginInit();
      this.tabpageDeviceDiagnostics.SuspendLayout();
      this.panelDeviceDiagnostics.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.sectionDeviceDiagSettings)).BeginInit();
      this.sectionDeviceDiagSettings.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.diagEventSwitchConfiguratorDeviceBodyTempHigh)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.diagEventSwitchConfiguratorDeviceBodyTempLow)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.diagEventSwitchConfiguratorDeviceMemError)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.diagEventSwitchConfiguratorDeviceHwError)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.comboboxDeviceDiagnosticMode)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.taskpaneNavigation)).BeginInit();
      this.taskpaneNavigation.SuspendLayout();
      this.expandoNavigation.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.dataPathProviderTB)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.dataPathProviderAIFB)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.tabcontrolChannel)).BeginInit();
      this.tabcontrolChannel.SuspendLayout();
      this.tabpageChannelInformation.SuspendLayout();
      this.panelChannelGeneral.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.sectionChannelBatch)).BeginInit();
      this.sectionChannelBatch.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.textboxChannelBatchPhase)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.textboxChannelBatchOperation)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.textboxChannelBatchRup)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.textboxChannelBatchId)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.sectionChannelInformation)).BeginInit();
      this.sectionChannelInformation.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.textboxChannelAlertKey)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.textboxChannelStrategy)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.textboxChannelTag)).BeginInit();
      this.tabpageChannelConfiguration.SuspendLayout();
      this.panelChannelConfiguration.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.sectionChannelOut)).BeginInit();
      this.sectionChannelOut.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.textboxChannelOutUnitText)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.comboboxChannelOutUnit)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.textboxChannelOutDecPlaces)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.textboxChannelOutScale100)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.textboxChannelOutScale0)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.sectionChannelProcessVariable)).BeginInit();
      this.sectionChannelProcessVariable.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.textboxChannelPvFTime)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.textboxChannelPvScale100)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.textboxChannelPvScale0)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.sectionChannelTargetMode)).BeginInit();
      this.sectionChannelTargetMode.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.comboboxChannelTargetMode)).BeginInit();
      this.tabpageChannelAlarmFailsafe.SuspendLayout();
      this.panelChannelAlarmFailsafe.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.sectionChannelAlarms)).BeginInit();
      this.sectionChannelAlarms.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.textboxChannelAlarmHysteresis)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.textboxChannelAlarmLoLo)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.textboxChannelAlarmLo)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.textboxChannelAlarmHi)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.textboxChannelAlarmHiHi)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.sectionChannelFailsafe)).BeginInit();
      this.sectionChannelFailsafe.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.textboxChannelFailsafeValue)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.comboboxChannelFailsafeType)).BeginInit();
      this.tabpageChannelMeasurement.SuspendLayout();
      this.panelChannelMeasurement.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.sectionChannelColdJunctionComp)).BeginInit();
      this.sectionChannelColdJunctionComp.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.textboxChannelExtRjValue)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.comboboxChannelRjType)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.sectionChannelSensorConnection)).BeginInit();
      this.sectionChannelSensorConnection.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.comboboxChannelWireCheck1)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.textboxChannelCompWire1)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.comboboxChannelSensorConn)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.sectionChannelSensor)).BeginInit();
      this.sectionChannelSensor.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.textboxChannelBias1)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.comboboxChannelPriValueUnit)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.comboboxChannelLinType)).BeginInit();
      this.tabpageChannelDiagnostics.SuspendLayout();
      this.panelChannelDiagnostics.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.sectionChannelDiagnostics)).BeginInit();
      this.sectionChannelDiagnostics.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.diagEventSwitchConfiguratorChannelRangeError)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.diagEventSwitchConfiguratorChannelSensorConnError)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.diagEventSwitchConfiguratorChannelDisabled)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.panelChannelAssignment)).BeginInit();
      this.panelChannelAssignment.SuspendLayout();
      this.panelChannelAssignmentContent.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.sectionChannelAssignmentBinaryRepresentation)).BeginInit();
      this.sectionChannelAssignmentBinaryRepresentation.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.labelChannelAssigmentSlaveBusParameterSet)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.sectionChannelAssignmentModules)).BeginInit();
      this.sectionChannelAssignmentModules.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.comboboxChannelAssignmentChannel8)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.comboboxChannelAssignmentChannel7)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.comboboxChannelAssignmentChannel6)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.comboboxChannelAssignmentChannel5)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.comboboxChannelAssignmentChannel4)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.comboboxChannelAssignmentChannel3)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.comboboxChannelAssignmentChannel2)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.comboboxChannelAssignmentChannel1)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.sectionChannelAssignmentGeneral)).BeginInit();
      this.sectionChannelAssignmentGeneral.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.comboboxChannelAssignmentCondensedStatus)).BeginInit();
      this.toolbarApplication.SuspendLayout();
      this.SuspendLayout();
      // 
      // interactionManager
      // 
      this.interactionManager.CancelControl = this.actionArea;
      this.interactionManager.DefaultControl = this.actionArea;
      // 
      // messageArea
      // 
      this.messageArea.BlendControl = this.identificationAreaOffline;
      // 
      // panelIdentificationArea
      // 
      this.panelIdentificationArea.AutoSize = true;
      this.panelIdentificationArea.Controls.Add(this.identificationAreaOffline);
      this.panelIdentificationArea.Size = new System.Drawing.Size(1024, 58);
      // 
      // panelUserToolbar
      // 
      this.panelUserToolbar.Controls.Add(this.toolbarApplication);
      this.panelUserToolbar.Size = new System.Drawing.Size(935, 25);
      // 
      // panelContent
      // 
      this.panelContent.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
      this.panelContent.Controls.Add(this.panelChannelAssignment);
      this.panelContent.Controls.Add(this.tabcontrolChannel);
      this.panelContent.Controls.Add(this.tabcontrolDevice);
      this.panelContent.Controls.Add(this.splitterNavigation);
      this.panelContent.Controls.Add(this.taskpaneNavigation);
      this.panelContent.Location = new System.Drawing.Point(0, 93);
      this.panelContent.Size = new System.Drawing.Size(1024, 607);
      // 
      // panelActionArea
      // 
      this.panelActionArea.AutoSize = true;
      this.panelActionArea.Controls.Add(this.actionArea);
      this.panelActionArea.Location = new System.Drawing.Point(0, 700);
      this.panelActionArea.Size = new System.Drawing.Size(1024, 45);
      // 
      // textboxDeviceTag
      // 
      this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.textboxDeviceTag, true);
      this.textboxDeviceTag.AutoSize = true;
      this.textboxDeviceTag.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("PhysicalBlock.StdBlockParameters.TAG_DESC");
      this.textboxDeviceTag.DataPathValid = true;
      this.textboxDeviceTag.Dock = System.Windows.Forms.DockStyle.Top;
      this.textboxDeviceTag.LabelSettings.Width = 180;
      this.textboxDeviceTag.Location = new System.Drawing.Point(16, 10);
      this.guiManager.SetManagedByGuiFramework(this.textboxDeviceTag, true);
      this.textboxDeviceTag.Name = "textboxDeviceTag";
      this.textboxDeviceTag.Padding = new PrireLin.Components.GUI.NativeControls.Boundary(0, 0, 0, 8);
      this.textboxDeviceTag.RootPathProvider = this.dataPathProviderDevice;
      this.textboxDeviceTag.Size = new System.Drawing.Size(552, 28);
      this.textboxDeviceTag.TabIndex = 1;
      this.textboxDeviceTag.TextboxOptions.Size = new System.Drawing.Size(340, 20);
      // 
      // tabcontrolDevice
      // 
      this.codiaTooltip.SetAdvancedTooltipClientDetected(this.tabcontrolDevice, true);
      this.tabcontrolDevice.Controls.Add(this.tabpageDeviceInformation);
      this.tabcontrolDevice.Controls.Add(this.tabpageDeviceDiagnostics);
      this.tabcontrolDevice.Dock = System.Windows.Forms.DockStyle.Fill;
      this.tabcontrolDevice.Location = new System.Drawing.Point(188, 0);
      this.tabcontrolDevice.Name = "tabcontrolDevice";
      this.tabcontrolDevice.Size = new System.Drawing.Size(834, 605);
      this.tabcontrolDevice.TabIndex = 2;
      // 
      // tabpageDeviceInformation
      // 
      this.tabpageDeviceInformation.AutoScroll = true;
      this.tabpageDeviceInformation.Controls.Add(this.panelDeviceInformation);
      this.tabpageDeviceInformation.Dock = System.Windows.Forms.DockStyle.Fill;
      this.tabpageDeviceInformation.Location = new System.Drawing.Point(0, 22);
      this.tabpageDeviceInformation.Name = "tabpageDeviceInformation";
      this.tabpageDeviceInformation.Size = new System.Drawing.Size(834, 583);
      this.tabpageDeviceInformation.TabIndex = 0;
      // 
      // panelDeviceInformation
      // 
      this.panelDeviceInformation.AutoSize = true;
      this.panelDeviceInformation.AutoSizeDirection = PrireLin.Components.GUI.NativeControls.AutoSizeDirection.Vertical;
      this.panelDeviceInformation.Controls.Add(this.sectionDeviceConfiguration);
      this.panelDeviceInformation.Controls.Add(this.sectionDeviceIdentInformation);
      this.panelDeviceInformation.Controls.Add(this.sectionDeviceGeneral);
      this.panelDeviceInformation.Location = new System.Drawing.Point(0, 0);
      this.panelDeviceInformation.Name = "panelDeviceInformation";
      this.panelDeviceInformation.Padding = new System.Windows.Forms.Padding(8, 8, 8, 0);
      this.panelDeviceInformation.Size = new System.Drawing.Size(600, 389);
      this.panelDeviceInformation.TabIndex = 0;
      // 
      // sectionDeviceConfiguration
      // 
      this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.sectionDeviceConfiguration, true);
      this.sectionDeviceConfiguration.AutoSize = true;
      this.sectionDeviceConfiguration.AutoSizeDirection = PrireLin.Components.GUI.NativeControls.AutoSizeDirection.Vertical;
      this.sectionDeviceConfiguration.Controls.Add(this.comboboxDeviceIdentNumberSelector);
      this.sectionDeviceConfiguration.Controls.Add(this.comboboxDeviceBodyTemp);
      this.sectionDeviceConfiguration.Controls.Add(this.comboboxDeviceAsicRejection);
      this.sectionDeviceConfiguration.Dock = System.Windows.Forms.DockStyle.Top;
      this.sectionDeviceConfiguration.HeaderCaption.FontStyle = System.Drawing.FontStyle.Bold;
      this.sectionDeviceConfiguration.Location = new System.Drawing.Point(8, 276);
      this.sectionDeviceConfiguration.Name = "sectionDeviceConfiguration";
      this.sectionDeviceConfiguration.PaddingInner = new System.Windows.Forms.Padding(16, 8, 16, 16);
      this.sectionDeviceConfiguration.Size = new System.Drawing.Size(584, 113);
      this.sectionDeviceConfiguration.TabIndex = 2;
      // 
      // comboboxDeviceIdentNumberSelector
      // 
      this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.comboboxDeviceIdentNumberSelector, true);
      this.comboboxDeviceIdentNumberSelector.AutoSize = true;
      this.comboboxDeviceIdentNumberSelector.ComboboxOptions.Size = new System.Drawing.Size(340, 21);
      this.comboboxDeviceIdentNumberSelector.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("PhysicalBlock.IDENT_NUMBER_SELECTOR");
      this.comboboxDeviceIdentNumberSelector.DataPathValid = true;
      this.comboboxDeviceIdentNumberSelector.Dock = System.Windows.Forms.DockStyle.Top;
      this.comboboxDeviceIdentNumberSelector.LabelSettings.Width = 180;
      this.comboboxDeviceIdentNumberSelector.Location = new System.Drawing.Point(16, 68);
      this.guiManager.SetManagedByGuiFramework(this.comboboxDeviceIdentNumberSelector, true);
      this.comboboxDeviceIdentNumberSelector.Name = "comboboxDeviceIdentNumberSelector";
      this.comboboxDeviceIdentNumberSelector.Padding = new PrireLin.Components.GUI.NativeControls.Boundary(0, 0, 0, 8);
      this.comboboxDeviceIdentNumberSelector.RootPathProvider = this.dataPathProviderDevice;
      this.comboboxDeviceIdentNumberSelector.Size = new System.Drawing.Size(552, 29);
      this.comboboxDeviceIdentNumberSelector.TabIndex = 3;
      // 
      // comboboxDeviceBodyTemp
      // 
      this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.comboboxDeviceBodyTemp, true);
      this.comboboxDeviceBodyTemp.AutoSize = true;
      this.comboboxDeviceBodyTemp.ComboboxOptions.Size = new System.Drawing.Size(340, 21);
      this.comboboxDeviceBodyTemp.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("PhysicalBlock.BODY_TEMP_UNIT");
      this.comboboxDeviceBodyTemp.DataPathValid = true;
      this.comboboxDeviceBodyTemp.Dock = System.Windows.Forms.DockStyle.Top;
      this.comboboxDeviceBodyTemp.LabelSettings.Width = 180;
      this.comboboxDeviceBodyTemp.Location = new System.Drawing.Point(16, 39);
      this.guiManager.SetManagedByGuiFramework(this.comboboxDeviceBodyTemp, true);
      this.comboboxDeviceBodyTemp.Name = "comboboxDeviceBodyTemp";
      this.comboboxDeviceBodyTemp.Padding = new PrireLin.Components.GUI.NativeControls.Boundary(0, 0, 0, 8);
      this.comboboxDeviceBodyTemp.RootPathProvider = this.dataPathProviderDevice;
      this.comboboxDeviceBodyTemp.Size = new System.Drawing.Size(552, 29);
      this.comboboxDeviceBodyTemp.TabIndex = 2;
      // 
      // comboboxDeviceAsicRejection
      // 
      this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.comboboxDeviceAsicRejection, true);
      this.comboboxDeviceAsicRejection.AutoSize = true;
      this.comboboxDeviceAsicRejection.ComboboxOptions.Size = new System.Drawing.Size(340, 21);
      this.comboboxDeviceAsicRejection.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("PhysicalBlock.ASIC_REJECTION");
      this.comboboxDeviceAsicRejection.DataPathValid = true;
      this.comboboxDeviceAsicRejection.Dock = System.Windows.Forms.DockStyle.Top;
      this.comboboxDeviceAsicRejection.LabelSettings.Width = 180;
      this.comboboxDeviceAsicRejection.Location = new System.Drawing.Point(16, 10);
      this.guiManager.SetManagedByGuiFramework(this.comboboxDeviceAsicRejection, true);
      this.comboboxDeviceAsicRejection.Name = "comboboxDeviceAsicRejection";
      this.comboboxDeviceAsicRejection.Padding = new PrireLin.Components.GUI.NativeControls.Boundary(0, 0, 0, 8);
      this.comboboxDeviceAsicRejection.RootPathProvider = this.dataPathProviderDevice;
      this.comboboxDeviceAsicRejection.Size = new System.Drawing.Size(552, 29);
      this.comboboxDeviceAsicRejection.TabIndex = 1;
      // 
      // sectionDeviceIdentInformation
      // 
      this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.sectionDeviceIdentInformation, true);
      this.sectionDeviceIdentInformation.AutoSize = true;
      this.sectionDeviceIdentInformation.AutoSizeDirection = PrireLin.Components.GUI.NativeControls.AutoSizeDirection.Vertical;
      this.sectionDeviceIdentInformation.Controls.Add(this.textboxDeviceInstalldate);
      this.sectionDeviceIdentInformation.Controls.Add(this.textboxDeviceMessage);
      this.sectionDeviceIdentInformation.Controls.Add(this.textboxDeviceDescriptor);
      this.sectionDeviceIdentInformation.Controls.Add(this.textboxDeviceAlertKey);
      this.sectionDeviceIdentInformation.Controls.Add(this.textboxDeviceStrategy);
      this.sectionDeviceIdentInformation.Dock = System.Windows.Forms.DockStyle.Top;
      this.sectionDeviceIdentInformation.HeaderCaption.FontStyle = System.Drawing.FontStyle.Bold;
      this.sectionDeviceIdentInformation.Location = new System.Drawing.Point(8, 110);
      this.sectionDeviceIdentInformation.Name = "sectionDeviceIdentInformation";
      this.sectionDeviceIdentInformation.PaddingInner = new System.Windows.Forms.Padding(16, 8, 16, 16);
      this.sectionDeviceIdentInformation.Size = new System.Drawing.Size(584, 166);
      this.sectionDeviceIdentInformation.TabIndex = 1;
      // 
      // textboxDeviceInstalldate
      // 
      this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.textboxDeviceInstalldate, true);
      this.textboxDeviceInstalldate.AutoSize = true;
      this.textboxDeviceInstalldate.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("PhysicalBlock.DEVICE_INSTAL_DATE");
      this.textboxDeviceInstalldate.DataPathValid = true;
      this.textboxDeviceInstalldate.Dock = System.Windows.Forms.DockStyle.Top;
      this.textboxDeviceInstalldate.LabelSettings.Width = 180;
      this.textboxDeviceInstalldate.Location = new System.Drawing.Point(16, 122);
      this.guiManager.SetManagedByGuiFramework(this.textboxDeviceInstalldate, true);
      this.textboxDeviceInstalldate.Name = "textboxDeviceInstalldate";
      this.textboxDeviceInstalldate.Padding = new PrireLin.Components.GUI.NativeControls.Boundary(0, 0, 0, 8);
      this.textboxDeviceInstalldate.RootPathProvider = this.dataPathProviderDevice;
      this.textboxDeviceInstalldate.Size = new System.Drawing.Size(552, 28);
      this.textboxDeviceInstalldate.TabIndex = 5;
      this.textboxDeviceInstalldate.TextboxOptions.Size = new System.Drawing.Size(340, 20);
      // 
      // textboxDeviceMessage
      // 
      this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.textboxDeviceMessage, true);
      this.textboxDeviceMessage.AutoSize = true;
      this.textboxDeviceMessage.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("PhysicalBlock.DEVICE_MESSAGE");
      this.textboxDeviceMessage.DataPathValid = true;
      this.textboxDeviceMessage.Dock = System.Windows.Forms.DockStyle.Top;
      this.textboxDeviceMessage.LabelSettings.Width = 180;
      this.textboxDeviceMessage.Location = new System.Drawing.Point(16, 94);
      this.guiManager.SetManagedByGuiFramework(this.textboxDeviceMessage, true);
      this.textboxDeviceMessage.Name = "textboxDeviceMessage";
      this.textboxDeviceMessage.Padding = new PrireLin.Components.GUI.NativeControls.Boundary(0, 0, 0, 8);
      this.textboxDeviceMessage.RootPathProvider = this.dataPathProviderDevice;
      this.textboxDeviceMessage.Size = new System.Drawing.Size(552, 28);
      this.textboxDeviceMessage.TabIndex = 4;
      this.textboxDeviceMessage.TextboxOptions.Size = new System.Drawing.Size(340, 20);
      // 
      // textboxDeviceDescriptor
      // 
      this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.textboxDeviceDescriptor, true);
      this.textboxDeviceDescriptor.AutoSize = true;
      this.textboxDeviceDescriptor.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("PhysicalBlock.DESCRIPTOR");
      this.textboxDeviceDescriptor.DataPathValid = true;
      this.textboxDeviceDescriptor.Dock = System.Windows.Forms.DockStyle.Top;
      this.textboxDeviceDescriptor.LabelSettings.Width = 180;
      this.textboxDeviceDescriptor.Location = new System.Drawing.Point(16, 66);
      this.guiManager.SetManagedByGuiFramework(this.textboxDeviceDescriptor, true);
      this.textboxDeviceDescriptor.Name = "textboxDeviceDescriptor";
      this.textboxDeviceDescriptor.Padding = new PrireLin.Components.GUI.NativeControls.Boundary(0, 0, 0, 8);
      this.textboxDeviceDescriptor.RootPathProvider = this.dataPathProviderDevice;
      this.textboxDeviceDescriptor.Size = new System.Drawing.Size(552, 28);
      this.textboxDeviceDescriptor.TabIndex = 3;
      this.textboxDeviceDescriptor.TextboxOptions.Size = new System.Drawing.Size(340, 20);
      // 
      // textboxDeviceAlertKey
      // 
      this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.textboxDeviceAlertKey, true);
      this.textboxDeviceAlertKey.AutoSize = true;
      this.textboxDeviceAlertKey.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("PhysicalBlock.StdBlockParameters.ALERT_KEY");
      this.textboxDeviceAlertKey.DataPathValid = true;
      this.textboxDeviceAlertKey.Dock = System.Windows.Forms.DockStyle.Top;
      this.textboxDeviceAlertKey.LabelSettings.Width = 180;
      this.textboxDeviceAlertKey.Location = new System.Drawing.Point(16, 38);
      this.guiManager.SetManagedByGuiFramework(this.textboxDeviceAlertKey, true);
      this.textboxDeviceAlertKey.Name = "textboxDeviceAlertKey";
      this.textboxDeviceAlertKey.Padding = new PrireLin.Components.GUI.NativeControls.Boundary(0, 0, 0, 8);
      this.textboxDeviceAlertKey.RootPathProvider = this.dataPathProviderDevice;
      this.textboxDeviceAlertKey.Size = new System.Drawing.Size(552, 28);
      this.textboxDeviceAlertKey.TabIndex = 2;
      this.textboxDeviceAlertKey.TextboxOptions.Size = new System.Drawing.Size(340, 20);
      // 
      // textboxDeviceStrategy
      // 
      this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.textboxDeviceStrategy, true);
      this.textboxDeviceStrategy.AutoSize = true;
      this.textboxDeviceStrategy.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("PhysicalBlock.StdBlockParameters.STRATEGY");
      this.textboxDeviceStrategy.DataPathValid = true;
      this.textboxDeviceStrategy.Dock = System.Windows.Forms.DockStyle.Top;
      this.textboxDeviceStrategy.LabelSettings.Width = 180;
      this.textboxDeviceStrategy.Location = new System.Drawing.Point(16, 10);
      this.guiManager.SetManagedByGuiFramework(this.textboxDeviceStrategy, true);
      this.textboxDeviceStrategy.Name = "textboxDeviceStrategy";
      this.textboxDeviceStrategy.Padding = new PrireLin.Components.GUI.NativeControls.Boundary(0, 0, 0, 8);
      this.textboxDeviceStrategy.RootPathProvider = this.dataPathProviderDevice;
      this.textboxDeviceStrategy.Size = new System.Drawing.Size(552, 28);
      this.textboxDeviceStrategy.TabIndex = 1;
      this.textboxDeviceStrategy.TextboxOptions.Size = new System.Drawing.Size(340, 20);
      // 
      // sectionDeviceGeneral
      // 
      this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.sectionDeviceGeneral, true);
      this.sectionDeviceGeneral.AutoSize = true;
      this.sectionDeviceGeneral.AutoSizeDirection = PrireLin.Components.GUI.NativeControls.AutoSizeDirection.Vertical;
      this.sectionDeviceGeneral.Controls.Add(this.labelDeviceManufacturer);
      this.sectionDeviceGeneral.Controls.Add(this.labelDeviceId);
      this.sectionDeviceGeneral.Controls.Add(this.textboxDeviceTag);
      this.sectionDeviceGeneral.Dock = System.Windows.Forms.DockStyle.Top;
      this.sectionDeviceGeneral.HeaderCaption.FontStyle = System.Drawing.FontStyle.Bold;
      this.sectionDeviceGeneral.Location = new System.Drawing.Point(8, 8);
      this.sectionDeviceGeneral.Name = "sectionDeviceGeneral";
      this.sectionDeviceGeneral.PaddingInner = new System.Windows.Forms.Padding(16, 8, 16, 16);
      this.sectionDeviceGeneral.Size = new System.Drawing.Size(584, 102);
      this.sectionDeviceGeneral.TabIndex = 0;
      // 
      // labelDeviceManufacturer
      // 
      this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.labelDeviceManufacturer, true);
      this.labelDeviceManufacturer.AutoSize = true;
      this.labelDeviceManufacturer.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("PhysicalBlock.Manufacturer_Static");
      this.labelDeviceManufacturer.DataPathValid = true;
      this.labelDeviceManufacturer.Dock = System.Windows.Forms.DockStyle.Top;
      this.labelDeviceManufacturer.LabelOptions.Size = new System.Drawing.Size(340, 13);
      this.labelDeviceManufacturer.LabelSettings.Width = 180;
      this.labelDeviceManufacturer.Location = new System.Drawing.Point(16, 62);
      this.guiManager.SetManagedByGuiFramework(this.labelDeviceManufacturer, true);
      this.labelDeviceManufacturer.Name = "labelDeviceManufacturer";
      this.labelDeviceManufacturer.Padding = new PrireLin.Components.GUI.NativeControls.Boundary(0, 0, 0, 8);
      this.labelDeviceManufacturer.RootPathProvider = this.dataPathProviderDevice;
      this.labelDeviceManufacturer.Size = new System.Drawing.Size(552, 24);
      this.labelDeviceManufacturer.TabIndex = 3;
      // 
      // labelDeviceId
      // 
      this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.labelDeviceId, true);
      this.labelDeviceId.AutoSize = true;
      this.labelDeviceId.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("PhysicalBlock.DeviceId_Static");
      this.labelDeviceId.DataPathValid = true;
      this.labelDeviceId.Dock = System.Windows.Forms.DockStyle.Top;
      this.labelDeviceId.LabelOptions.Size = new System.Drawing.Size(340, 13);
      this.labelDeviceId.LabelSettings.Width = 180;
      this.labelDeviceId.Location = new System.Drawing.Point(16, 38);
      this.guiManager.SetManagedByGuiFramework(this.labelDeviceId, true);
      this.labelDeviceId.Name = "labelDeviceId";
      this.labelDeviceId.Padding = new PrireLin.Components.GUI.NativeControls.Boundary(0, 0, 0, 8);
      this.labelDeviceId.RootPathProvider = this.dataPathProviderDevice;
      this.labelDeviceId.Size = new System.Drawing.Size(552, 24);
      this.labelDeviceId.TabIndex = 2;
      // 
      // tabpageDeviceDiagnostics
      // 
      this.tabpageDeviceDiagnostics.AutoScroll = true;
      this.tabpageDeviceDiagnostics.Controls.Add(this.panelDeviceDiagnostics);
      this.tabpageDeviceDiagnostics.Dock = System.Windows.Forms.DockStyle.Fill;
      this.tabpageDeviceDiagnostics.Location = new System.Drawing.Point(0, 0);
      this.tabpageDeviceDiagnostics.Name = "tabpageDeviceDiagnostics";
      this.tabpageDeviceDiagnostics.Size = new System.Drawing.Size(0, 0);
      this.tabpageDeviceDiagnostics.TabIndex = 1;
      // 
      // panelDeviceDiagnostics
      // 
      this.panelDeviceDiagnostics.AutoSize = true;
      this.panelDeviceDiagnostics.AutoSizeDirection = PrireLin.Components.GUI.NativeControls.AutoSizeDirection.Vertical;
      this.panelDeviceDiagnostics.Controls.Add(this.sectionDeviceDiagSettings);
      this.panelDeviceDiagnostics.Location = new System.Drawing.Point(0, 0);
      this.panelDeviceDiagnostics.Name = "panelDeviceDiagnostics";
      this.panelDeviceDiagnostics.Padding = new System.Windows.Forms.Padding(8, 8, 8, 0);
      this.panelDeviceDiagnostics.Size = new System.Drawing.Size(600, 367);
      this.panelDeviceDiagnostics.TabIndex = 0;
      // 
      // sectionDeviceDiagSettings
      // 
      this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.sectionDeviceDiagSettings, true);
      this.sectionDeviceDiagSettings.AutoSize = true;
      this.sectionDeviceDiagSettings.AutoSizeDirection = PrireLin.Components.GUI.NativeControls.AutoSizeDirection.Vertical;
      this.sectionDeviceDiagSettings.Controls.Add(this.diagEventSwitchConfiguratorDeviceBodyTempHigh);
      this.InitializeComponentPart2();
      this.InitializeComponentPart3();
      this.InitializeComponentPart4();
    }

    #endregion
  }
}

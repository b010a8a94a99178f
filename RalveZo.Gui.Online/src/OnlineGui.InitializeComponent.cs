/*
 * Declares the form's change-notification delegates and builds the OnlineGui form's first stage.
 * It creates every control, then suspends layout and calls BeginInit on each. It binds each
 * parameter control to a DataPath resolved through a root path provider, and lays out a navigation
 * pane holding a device item, eight channel items and a hidden SI item. The matching EndInit and
 * ResumeLayout calls are left to the Part2–Part5 methods.
 */
#region NameSpaces

using System;
using System.Drawing;
using PrireLin.Frameworks.GUIBase.BaseControls;
using PrireLin.Frameworks.GUIBase;
using PrireLin.Frameworks.GUIBase.StandardControls;
using PrireLin.Components.GUI.Xceed;
using PrireLin.Components.GUI.NativeControls;
using PrireLin.Components.GUI.NativeControls.AdvancedTooltip;
using PrireLin.Components.GUI.ShellControls;
using PrireLin.Components.GUI.NativeControls.XPExplorerBar;
using PrireLin.Frameworks.GUIBaseModule;
using RalveZo.Gui.Offline;
#endregion

namespace RalveZo.Gui.Online
{
    #region Delegates

    /// <summary>
    /// Carries the tag's data path together with its new string value.
    /// </summary>
    public delegate void LongTagChangedEvent(DataPath longTagPath, String valueOfLongTag);

    /// <summary>
    /// Carries only the block path, with no new values, unlike the scale delegates below.
    /// </summary>
    public delegate void ChannelConfigureChanged(DataPath blockPath);

    /// <summary>
    /// The scale arguments come maximum first, then minimum.
    /// </summary>
    public delegate void PvScaleChanged(DataPath blockPath, float pvScaleMax, float pvScaleMin);

    /// <summary>
    /// Same argument order as PvScaleChanged: maximum first, then minimum.
    /// </summary>
    public delegate void OutScaleChanged(DataPath blockPath, float pvScaleMax, float pvScaleMin);

    #endregion
    
    public partial class OnlineGui : PrireLin.Frameworks.GUIBase.BaseControls.BaseForm
    {
        /// <summary>
        /// Builds the form in stages. BeginInit and SuspendLayout run here without their matching
        /// calls, and labelDeviceHardwareRevision is left half configured, so Part2 to Part5 must
        /// always run after this.
        /// </summary>
        private void InitializeComponent()
        {
			this.components = new System.ComponentModel.Container();
			this.dataPathProviderDevice = new PrireLin.Frameworks.GUIBase.StandardControls.Components.DataPathProviderComponent(this.components);
			this.actionArea = new PrireLin.Frameworks.GUIBase.StandardControls.ActionArea();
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
			this.taskitemSiServiceInterface = new PrireLin.Components.GUI.NativeControls.XPExplorerBar.TaskItem();
			this.splitterNavigation = new PrireLin.Components.GUI.NativeControls.CollapsibleSplitter();
			this.dataPathProviderTB = new PrireLin.Frameworks.GUIBase.StandardControls.Components.DataPathProviderComponent(this.components);
			this.dataPathProviderAIFB = new PrireLin.Frameworks.GUIBase.StandardControls.Components.DataPathProviderComponent(this.components);
			this.textboxDeviceTag = new PrireLin.Frameworks.GUIBase.StandardControls.StringTextbox();
			this.comboboxDeviceBodyTemp = new PrireLin.Frameworks.GUIBase.StandardControls.EnumCombobox();
			this.comboboxDeviceAsicRejection = new PrireLin.Frameworks.GUIBase.StandardControls.EnumCombobox();
			this.textboxDeviceInstalldate = new PrireLin.Frameworks.GUIBase.StandardControls.StringTextbox();
			this.textboxDeviceMessage = new PrireLin.Frameworks.GUIBase.StandardControls.StringTextbox();
			this.textboxDeviceDescriptor = new PrireLin.Frameworks.GUIBase.StandardControls.StringTextbox();
			this.textboxDeviceAlertKey = new PrireLin.Frameworks.GUIBase.StandardControls.IntegerTextbox();
			this.textboxDeviceStrategy = new PrireLin.Frameworks.GUIBase.StandardControls.IntegerTextbox();
			this.labelDeviceStRev = new PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel();
			this.labelDeviceHardwareRevision = new PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel();
			this.labelDeviceSoftwareRevision = new PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel();
			this.labelDeviceSerialNumber = new PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel();
			this.labelDeviceManufacturer = new PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel();
			this.labelDeviceId = new PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel();
			this.comboboxDeviceDiagnosticMode = new PrireLin.Frameworks.GUIBase.StandardControls.EnumCombobox();
			this.textboxChannelBatchPhase = new PrireLin.Frameworks.GUIBase.StandardControls.IntegerTextbox();
			this.textboxChannelBatchOperation = new PrireLin.Frameworks.GUIBase.StandardControls.IntegerTextbox();
			this.textboxChannelBatchRup = new PrireLin.Frameworks.GUIBase.StandardControls.IntegerTextbox();
			this.textboxChannelBatchId = new PrireLin.Frameworks.GUIBase.StandardControls.IntegerTextbox();
			this.labelChannelGeneralStRev = new PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel();
			this.textboxChannelAlertKey = new PrireLin.Frameworks.GUIBase.StandardControls.IntegerTextbox();
			this.textboxChannelStrategy = new PrireLin.Frameworks.GUIBase.StandardControls.IntegerTextbox();
			this.textboxChannelTag = new PrireLin.Frameworks.GUIBase.StandardControls.StringTextbox();
			this.textboxChannelOutUnitText = new PrireLin.Frameworks.GUIBase.StandardControls.StringTextbox();
			this.comboboxChannelOutUnit = new PrireLin.Frameworks.GUIBase.StandardControls.EnumCombobox();
			this.textboxChannelOutDecPlaces = new PrireLin.Frameworks.GUIBase.StandardControls.IntegerTextbox();
			this.textboxChannelOutScale100 = new PrireLin.Frameworks.GUIBase.StandardControls.FloatTextbox();
			this.textboxChannelOutScale0 = new PrireLin.Frameworks.GUIBase.StandardControls.FloatTextbox();
			this.labelChannelStatus = new PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel();
			this.textboxChannelOutValue = new PrireLin.Frameworks.GUIBase.StandardControls.FloatTextbox();
			this.textboxChannelPvFTime = new PrireLin.Frameworks.GUIBase.StandardControls.FloatTextbox();
			this.textboxChannelPvScale100 = new PrireLin.Frameworks.GUIBase.StandardControls.FloatTextbox();
			this.textboxChannelPvScale0 = new PrireLin.Frameworks.GUIBase.StandardControls.FloatTextbox();
			this.labelChannelCurrentMode = new PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel();
			this.comboboxChannelTargetMode = new PrireLin.Frameworks.GUIBase.StandardControls.EnumCombobox();
			this.textboxChannelAlarmHysteresis = new PrireLin.Frameworks.GUIBase.StandardControls.FloatTextbox();
			this.textboxChannelAlarmLoLo = new FloatExtStatusTextbox();
			this.textboxChannelAlarmLo = new FloatExtStatusTextbox();
			this.textboxChannelAlarmHi = new FloatExtStatusTextbox();
			this.textboxChannelAlarmHiHi = new FloatExtStatusTextbox();
			this.textboxChannelFailsafeValue = new PrireLin.Frameworks.GUIBase.StandardControls.FloatTextbox();
			this.comboboxChannelFailsafeType = new PrireLin.Frameworks.GUIBase.StandardControls.EnumCombobox();
			this.textboxChannelExtRjValue = new PrireLin.Frameworks.GUIBase.StandardControls.FloatTextbox();
			this.comboboxChannelRjType = new PrireLin.Frameworks.GUIBase.StandardControls.EnumCombobox();
			this.comboboxChannelWireCheck1 = new PrireLin.Frameworks.GUIBase.StandardControls.EnumCombobox();
			this.textboxChannelCompWire1 = new PrireLin.Frameworks.GUIBase.StandardControls.FloatTextbox();
			this.comboboxChannelSensorConn = new PrireLin.Frameworks.GUIBase.StandardControls.EnumCombobox();
			this.textboxChannelBias1 = new PrireLin.Frameworks.GUIBase.StandardControls.FloatTextbox();
			this.comboboxChannelPriValueUnit = new PrireLin.Frameworks.GUIBase.StandardControls.EnumCombobox();
			this.comboboxChannelLinType = new PrireLin.Frameworks.GUIBase.StandardControls.EnumCombobox();
			this.labelChannelUpperSensorLimit = new PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel();
			this.labelChannelLowerSensorLimit = new PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel();
			this.labelChannelPrimaryValue = new PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel();
			this.sectionDeviceConfiguration = new PrireLin.Frameworks.GUIBase.StandardControls.ParameterSection();
			this.universalLabel1 = new PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel();
			this.sectionDeviceIdentInformation = new PrireLin.Frameworks.GUIBase.StandardControls.ParameterSection();
			this.sectionDeviceGeneral = new PrireLin.Frameworks.GUIBase.StandardControls.ParameterSection();
			this.sectionDeviceDiagSettings = new PrireLin.Frameworks.GUIBase.StandardControls.ParameterSection();
			this.diagEventSwitchConfiguratorDeviceBodyTempHigh = new RalveZo.Gui.Offline.DiagEventSwitchConfigurator();
			this.diagEventSwitchConfiguratorDeviceBodyTempLow = new RalveZo.Gui.Offline.DiagEventSwitchConfigurator();
			this.diagEventSwitchConfiguratorDeviceMemError = new RalveZo.Gui.Offline.DiagEventSwitchConfigurator();
			this.diagEventSwitchConfiguratorDeviceHwError = new RalveZo.Gui.Offline.DiagEventSwitchConfigurator();
			this.sectionChannelBatch = new PrireLin.Frameworks.GUIBase.StandardControls.ParameterSection();
			this.sectionChannelInformation = new PrireLin.Frameworks.GUIBase.StandardControls.ParameterSection();
			this.sectionChannelOut = new PrireLin.Frameworks.GUIBase.StandardControls.ParameterSection();
			this.containerChannelOut = new PrireLin.Frameworks.GUIBase.StandardControls.StandardControlTemplate();
			this.pictureboxChannelSimulationEnabled = new PrireLin.Frameworks.GUIBase.StandardControls.BooleanPicturebox();
			this.comboboxChannelOutLimits = new PrireLin.Frameworks.GUIBase.StandardControls.EnumCombobox();
			this.comboboxChannelOutQuality = new PrireLin.Frameworks.GUIBase.StandardControls.EnumCombobox();
			this.sectionChannelProcessVariable = new PrireLin.Frameworks.GUIBase.StandardControls.ParameterSection();
			this.sectionChannelMode = new PrireLin.Frameworks.GUIBase.StandardControls.ParameterSection();
			this.sectionChannelAlarms = new PrireLin.Frameworks.GUIBase.StandardControls.ParameterSection();
			this.sectionChannelFailsafe = new PrireLin.Frameworks.GUIBase.StandardControls.ParameterSection();
			this.sectionChannelColdJunctionComp = new PrireLin.Frameworks.GUIBase.StandardControls.ParameterSection();
			this.sectionChannelSensorConnection = new PrireLin.Frameworks.GUIBase.StandardControls.ParameterSection();
			this.sectionChannelSensor = new PrireLin.Frameworks.GUIBase.StandardControls.ParameterSection();
			this.labelChannelPrimaryValueStatus = new PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel();
			this.tabcontrolChannel = new PrireLin.Components.GUI.NativeControls.AdvancedTabControl.AdvancedTabControl();
			this.tabpageChannelInformation = new PrireLin.Components.GUI.NativeControls.AdvancedTabControl.AdvancedTabPage();
			this.panelChannelGeneral = new PrireLin.Components.GUI.NativeControls.AdvancedPanel();
			this.tabpageChannelConfiguration = new PrireLin.Components.GUI.NativeControls.AdvancedTabControl.AdvancedTabPage();
			this.panelChannelConfiguration = new PrireLin.Components.GUI.NativeControls.AdvancedPanel();
			this.tabpageChannelAlarmFailsafe = new PrireLin.Components.GUI.NativeControls.AdvancedTabControl.AdvancedTabPage();
			this.panelChannelAlarmFailsafe = new PrireLin.Components.GUI.NativeControls.AdvancedPanel();
			this.tabpageChannelMeasurement = new PrireLin.Components.GUI.NativeControls.AdvancedTabControl.AdvancedTabPage();
			this.panelChannelMeasurement = new PrireLin.Components.GUI.NativeControls.AdvancedPanel();
			this.tabpageChannelDiagnostics = new PrireLin.Components.GUI.NativeControls.AdvancedTabControl.AdvancedTabPage();
			this.panelChannelDiagnostics = new PrireLin.Components.GUI.NativeControls.AdvancedPanel();
			this.sectionChannelDiagnostics = new PrireLin.Frameworks.GUIBase.StandardControls.ParameterSection();
			this.diagEventSwitchConfiguratorChannelRangeError = new RalveZo.Gui.Offline.DiagEventSwitchConfigurator();
			this.diagEventSwitchConfiguratorChannelSensorConnError = new RalveZo.Gui.Offline.DiagEventSwitchConfigurator();
			this.diagEventSwitchConfiguratorChannelDisabled = new RalveZo.Gui.Offline.DiagEventSwitchConfigurator();
			this.tabcontrolDevice = new PrireLin.Components.GUI.NativeControls.AdvancedTabControl.AdvancedTabControl();
			this.tabpageDeviceInformation = new PrireLin.Components.GUI.NativeControls.AdvancedTabControl.AdvancedTabPage();
			this.panelDeviceInformation = new PrireLin.Components.GUI.NativeControls.AdvancedPanel();
			this.tabpageDeviceDiagnostics = new PrireLin.Components.GUI.NativeControls.AdvancedTabControl.AdvancedTabPage();
			this.panelDeviceDiagnostics = new PrireLin.Components.GUI.NativeControls.AdvancedPanel();
			this.identificationAreaOnline = new IdentificationAreaOnline();
			this.panelServiceInterface = new PrireLin.Frameworks.GUIBase.DataPathPanel();
			this.panelServiceInterfaceContent = new PrireLin.Components.GUI.NativeControls.AdvancedPanel();
			this.checkboxSetAddressSupported = new PrireLin.Frameworks.GUIBase.StandardControls.BooleanCheckbox();
			this.textboxCommProfileRev = new PrireLin.Frameworks.GUIBase.StandardControls.IntegerTextbox();
			this.textboxImStaticRevision = new PrireLin.Frameworks.GUIBase.StandardControls.IntegerTextbox();
			this.textboxSiBurnoutDetection = new PrireLin.Frameworks.GUIBase.StandardControls.IntegerTextbox();
			this.textboxSiMeasCurrent = new PrireLin.Frameworks.GUIBase.StandardControls.IntegerTextbox();
			this.textboxSiEventChainErrors = new PrireLin.Frameworks.GUIBase.StandardControls.IntegerTextbox();
			this.textboxSiMaxCycleTime = new PrireLin.Frameworks.GUIBase.StandardControls.IntegerTextbox();
			this.textboxSiCycleTime = new PrireLin.Frameworks.GUIBase.StandardControls.IntegerTextbox();
			this.textboxSiAdcPga = new PrireLin.Frameworks.GUIBase.StandardControls.IntegerTextbox();
			this.textboxSiTerminalTemp = new PrireLin.Frameworks.GUIBase.StandardControls.FloatTextbox();
			this.textboxSiDiagnosis = new PrireLin.Frameworks.GUIBase.StandardControls.IntegerTextbox();
			this.textboxSiAdcValue = new PrireLin.Frameworks.GUIBase.StandardControls.IntegerTextbox();
			this.textboxSiValue = new PrireLin.Frameworks.GUIBase.StandardControls.IntegerTextbox();
			this.textboxSiChannel = new PrireLin.Frameworks.GUIBase.StandardControls.IntegerTextbox();
			this.textboxSiServiceMode = new PrireLin.Frameworks.GUIBase.StandardControls.IntegerTextbox();
			this.toolstripMain = new System.Windows.Forms.ToolStrip();
			this.toolbuttonSynchronizeChannels = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.toolmenuDeviceActions = new System.Windows.Forms.ToolStripDropDownButton();
			this.menuitemActivateWriteLock = new System.Windows.Forms.ToolStripMenuItem();
			this.menuitemIdentNumberSelection = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.menuitemRestart = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
			this.menuitemResetBusAddress = new System.Windows.Forms.ToolStripMenuItem();
			this.menuitemResetToFactoryDefaults = new System.Windows.Forms.ToolStripMenuItem();
			this.panelIdentificationArea.SuspendLayout();
			this.panelUserToolbar.SuspendLayout();
			this.panelContent.SuspendLayout();
			this.panelActionArea.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dataPathProviderDevice)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.taskpaneNavigation)).BeginInit();
			this.taskpaneNavigation.SuspendLayout();
			this.expandoNavigation.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dataPathProviderTB)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.dataPathProviderAIFB)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textboxDeviceTag)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.comboboxDeviceBodyTemp)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.comboboxDeviceAsicRejection)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textboxDeviceInstalldate)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textboxDeviceMessage)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textboxDeviceDescriptor)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textboxDeviceAlertKey)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textboxDeviceStrategy)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.labelDeviceStRev)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.labelDeviceHardwareRevision)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.labelDeviceSoftwareRevision)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.labelDeviceSerialNumber)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.labelDeviceManufacturer)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.labelDeviceId)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.comboboxDeviceDiagnosticMode)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textboxChannelBatchPhase)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textboxChannelBatchOperation)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textboxChannelBatchRup)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textboxChannelBatchId)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.labelChannelGeneralStRev)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textboxChannelAlertKey)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textboxChannelStrategy)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textboxChannelTag)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textboxChannelOutUnitText)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.comboboxChannelOutUnit)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textboxChannelOutDecPlaces)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textboxChannelOutScale100)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textboxChannelOutScale0)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.labelChannelStatus)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textboxChannelOutValue)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textboxChannelPvFTime)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textboxChannelPvScale100)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textboxChannelPvScale0)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.labelChannelCurrentMode)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.comboboxChannelTargetMode)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textboxChannelAlarmHysteresis)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textboxChannelAlarmLoLo)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textboxChannelAlarmLo)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textboxChannelAlarmHi)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textboxChannelAlarmHiHi)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textboxChannelFailsafeValue)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.comboboxChannelFailsafeType)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textboxChannelExtRjValue)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.comboboxChannelRjType)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.comboboxChannelWireCheck1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textboxChannelCompWire1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.comboboxChannelSensorConn)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textboxChannelBias1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.comboboxChannelPriValueUnit)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.comboboxChannelLinType)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.labelChannelUpperSensorLimit)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.labelChannelLowerSensorLimit)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.labelChannelPrimaryValue)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.sectionDeviceConfiguration)).BeginInit();
			this.sectionDeviceConfiguration.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.universalLabel1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.sectionDeviceIdentInformation)).BeginInit();
			this.sectionDeviceIdentInformation.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.sectionDeviceGeneral)).BeginInit();
			this.sectionDeviceGeneral.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.sectionDeviceDiagSettings)).BeginInit();
			this.sectionDeviceDiagSettings.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.diagEventSwitchConfiguratorDeviceBodyTempHigh)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.diagEventSwitchConfiguratorDeviceBodyTempLow)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.diagEventSwitchConfiguratorDeviceMemError)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.diagEventSwitchConfiguratorDeviceHwError)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.sectionChannelBatch)).BeginInit();
			this.sectionChannelBatch.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.sectionChannelInformation)).BeginInit();
			this.sectionChannelInformation.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.sectionChannelOut)).BeginInit();
			this.sectionChannelOut.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.containerChannelOut)).BeginInit();
			this.containerChannelOut.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureboxChannelSimulationEnabled)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.comboboxChannelOutLimits)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.comboboxChannelOutQuality)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.sectionChannelProcessVariable)).BeginInit();
			this.sectionChannelProcessVariable.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.sectionChannelMode)).BeginInit();
			this.sectionChannelMode.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.sectionChannelAlarms)).BeginInit();
			this.sectionChannelAlarms.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.sectionChannelFailsafe)).BeginInit();
			this.sectionChannelFailsafe.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.sectionChannelColdJunctionComp)).BeginInit();
			this.sectionChannelColdJunctionComp.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.sectionChannelSensorConnection)).BeginInit();
			this.sectionChannelSensorConnection.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.sectionChannelSensor)).BeginInit();
			this.sectionChannelSensor.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.labelChannelPrimaryValueStatus)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.tabcontrolChannel)).BeginInit();
			this.tabcontrolChannel.SuspendLayout();
			this.tabpageChannelInformation.SuspendLayout();
			this.panelChannelGeneral.SuspendLayout();
			this.tabpageChannelConfiguration.SuspendLayout();
			this.panelChannelConfiguration.SuspendLayout();
			this.tabpageChannelAlarmFailsafe.SuspendLayout();
			this.panelChannelAlarmFailsafe.SuspendLayout();
			this.tabpageChannelMeasurement.SuspendLayout();
			this.panelChannelMeasurement.SuspendLayout();
			this.tabpageChannelDiagnostics.SuspendLayout();
			this.panelChannelDiagnostics.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.sectionChannelDiagnostics)).BeginInit();
			this.sectionChannelDiagnostics.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.diagEventSwitchConfiguratorChannelRangeError)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.diagEventSwitchConfiguratorChannelSensorConnError)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.diagEventSwitchConfiguratorChannelDisabled)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.tabcontrolDevice)).BeginInit();
			this.tabcontrolDevice.SuspendLayout();
			this.tabpageDeviceInformation.SuspendLayout();
			this.panelDeviceInformation.SuspendLayout();
			this.tabpageDeviceDiagnostics.SuspendLayout();
			this.panelDeviceDiagnostics.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.panelServiceInterface)).BeginInit();
			this.panelServiceInterface.SuspendLayout();
			this.panelServiceInterfaceContent.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.checkboxSetAddressSupported)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textboxCommProfileRev)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textboxImStaticRevision)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textboxSiBurnoutDetection)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textboxSiMeasCurrent)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textboxSiEventChainErrors)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textboxSiMaxCycleTime)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textboxSiCycleTime)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textboxSiAdcPga)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textboxSiTerminalTemp)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textboxSiDiagnosis)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textboxSiAdcValue)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textboxSiValue)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textboxSiChannel)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textboxSiServiceMode)).BeginInit();
			this.toolstripMain.SuspendLayout();
			this.SuspendLayout();
			// 
			// guiManager
			// 
			this.guiManager.ApplicationType_ = PrireLin.Frameworks.GUIBase.ApplicationType.OnlineApplication;
			// 
			// interactionManager
			// 
			this.interactionManager.CancelControl = this.actionArea;
			this.interactionManager.DefaultControl = this.actionArea;
			// 
			// messageArea
			// 
			this.messageArea.BlendControl = this.identificationAreaOnline;
			// 
			// panelIdentificationArea
			// 
			this.panelIdentificationArea.AutoSize = true;
			this.panelIdentificationArea.Controls.Add(this.identificationAreaOnline);
			this.panelIdentificationArea.Size = new System.Drawing.Size(1024, 58);
			// 
			// panelUserToolbar
			// 
			this.panelUserToolbar.Controls.Add(this.toolstripMain);
			this.panelUserToolbar.Size = new System.Drawing.Size(935, 25);
			// 
			// panelContent
			// 
			this.panelContent.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.panelContent.Controls.Add(this.tabcontrolChannel);
			this.panelContent.Controls.Add(this.tabcontrolDevice);
			this.panelContent.Controls.Add(this.panelServiceInterface);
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
			// actionArea
			// 
			this.actionArea.ButtonSet = PrireLin.Frameworks.GUIBase.StandardControls.ButtonSet.ApplyRevert;
			this.actionArea.ButtonSize = new System.Drawing.Size(100, 23);
			this.actionArea.DefaultButton = PrireLin.Frameworks.GUIBase.SessionAction.Apply;
			this.actionArea.Dock = System.Windows.Forms.DockStyle.Top;
			this.actionArea.Location = new System.Drawing.Point(0, 0);
			this.guiManager.SetManagedByGuiFramework(this.actionArea, true);
			this.actionArea.Name = "actionArea";
			this.actionArea.Size = new System.Drawing.Size(1024, 45);
			this.actionArea.TabIndex = 0;
			// 
			// taskpaneNavigation
			// 
			this.taskpaneNavigation.AutoScroll = true;
			this.taskpaneNavigation.AutoScrollMargin = new System.Drawing.Size(12, 12);
			this.taskpaneNavigation.Dock = System.Windows.Forms.DockStyle.Left;
			this.taskpaneNavigation.Expandos.AddRange(new PrireLin.Components.GUI.NativeControls.XPExplorerBar.Expando[] {
            this.expandoNavigation});
			this.taskpaneNavigation.Location = new System.Drawing.Point(0, 0);
			this.taskpaneNavigation.Name = "taskpaneNavigation";
			this.taskpaneNavigation.Size = new System.Drawing.Size(183, 605);
			this.taskpaneNavigation.TabIndex = 0;
			this.taskpaneNavigation.Text = "taskPane1";
			// 
			// expandoNavigation
			// 
			this.expandoNavigation.AutoLayout = true;
			this.expandoNavigation.CanCollapse = false;
			this.expandoNavigation.Items.Add(this.taskitemDevice);
			this.expandoNavigation.Items.Add(this.taskitemChannel1);
			this.expandoNavigation.Items.Add(this.taskitemChannel2);
			this.expandoNavigation.Items.Add(this.taskitemChannel3);
			this.expandoNavigation.Items.Add(this.taskitemChannel4);
			this.expandoNavigation.Items.Add(this.taskitemChannel5);
			this.expandoNavigation.Items.Add(this.taskitemChannel6);
			this.expandoNavigation.Items.Add(this.taskitemChannel7);
			this.expandoNavigation.Items.Add(this.taskitemChannel8);
			this.expandoNavigation.Items.Add(this.taskitemSiServiceInterface);
			this.expandoNavigation.Location = new System.Drawing.Point(12, 12);
			this.expandoNavigation.Name = "expandoNavigation";
			this.expandoNavigation.Size = new System.Drawing.Size(159, 581);
			this.expandoNavigation.SizeMode = PrireLin.Components.GUI.NativeControls.XPExplorerBar.ExpandoSizeMode.Fill;
			this.expandoNavigation.SpecialGroup = true;
			this.expandoNavigation.TabIndex = 0;
			// 
			// taskitemDevice
			// 
			this.taskitemDevice.CanBeSelected = true;
			this.taskitemDevice.CustomSettings.SelectedFontDecoration = System.Drawing.FontStyle.Bold;
			this.taskitemDevice.Location = new System.Drawing.Point(13, 33);
			this.taskitemDevice.Name = "taskitemDevice";
			this.taskitemDevice.Size = new System.Drawing.Size(133, 16);
			this.taskitemDevice.TabIndex = 0;
			// 
			// taskitemChannel1
			// 
			this.taskitemChannel1.CanBeSelected = true;
			this.taskitemChannel1.CustomSettings.Margin = new PrireLin.Components.GUI.NativeControls.XPExplorerBar.Margin(0, 16, 0, 0);
			this.taskitemChannel1.CustomSettings.SelectedFontDecoration = System.Drawing.FontStyle.Bold;
			this.taskitemChannel1.Location = new System.Drawing.Point(13, 65);
			this.taskitemChannel1.Name = "taskitemChannel1";
			this.taskitemChannel1.Size = new System.Drawing.Size(133, 16);
			this.taskitemChannel1.TabIndex = 2;
			// 
			// taskitemChannel2
			// 
			this.taskitemChannel2.CanBeSelected = true;
			this.taskitemChannel2.CustomSettings.SelectedFontDecoration = System.Drawing.FontStyle.Bold;
			this.taskitemChannel2.Location = new System.Drawing.Point(13, 85);
			this.taskitemChannel2.Name = "taskitemChannel2";
			this.taskitemChannel2.Size = new System.Drawing.Size(133, 16);
			this.taskitemChannel2.TabIndex = 3;
			// 
			// taskitemChannel3
			// 
			this.taskitemChannel3.CanBeSelected = true;
			this.taskitemChannel3.CustomSettings.SelectedFontDecoration = System.Drawing.FontStyle.Bold;
			this.taskitemChannel3.Location = new System.Drawing.Point(13, 105);
			this.taskitemChannel3.Name = "taskitemChannel3";
			this.taskitemChannel3.Size = new System.Drawing.Size(133, 16);
			this.taskitemChannel3.TabIndex = 4;
			// 
			// taskitemChannel4
			// 
			this.taskitemChannel4.CanBeSelected = true;
			this.taskitemChannel4.CustomSettings.SelectedFontDecoration = System.Drawing.FontStyle.Bold;
			this.taskitemChannel4.Location = new System.Drawing.Point(13, 125);
			this.taskitemChannel4.Name = "taskitemChannel4";
			this.taskitemChannel4.Size = new System.Drawing.Size(133, 16);
			this.taskitemChannel4.TabIndex = 5;
			// 
			// taskitemChannel5
			// 
			this.taskitemChannel5.CanBeSelected = true;
			this.taskitemChannel5.CustomSettings.SelectedFontDecoration = System.Drawing.FontStyle.Bold;
			this.taskitemChannel5.Location = new System.Drawing.Point(13, 145);
			this.taskitemChannel5.Name = "taskitemChannel5";
			this.taskitemChannel5.Size = new System.Drawing.Size(133, 16);
			this.taskitemChannel5.TabIndex = 6;
			// 
			// taskitemChannel6
			// 
			this.taskitemChannel6.CanBeSelected = true;
			this.taskitemChannel6.CustomSettings.SelectedFontDecoration = System.Drawing.FontStyle.Bold;
			this.taskitemChannel6.Location = new System.Drawing.Point(13, 165);
			this.taskitemChannel6.Name = "taskitemChannel6";
			this.taskitemChannel6.Size = new System.Drawing.Size(133, 16);
			this.taskitemChannel6.TabIndex = 7;
			// 
			// taskitemChannel7
			// 
			this.taskitemChannel7.CanBeSelected = true;
			this.taskitemChannel7.CustomSettings.SelectedFontDecoration = System.Drawing.FontStyle.Bold;
			this.taskitemChannel7.Location = new System.Drawing.Point(13, 185);
			this.taskitemChannel7.Name = "taskitemChannel7";
			this.taskitemChannel7.Size = new System.Drawing.Size(133, 16);
			this.taskitemChannel7.TabIndex = 8;
			// 
			// taskitemChannel8
			// 
			this.taskitemChannel8.CanBeSelected = true;
			this.taskitemChannel8.CustomSettings.SelectedFontDecoration = System.Drawing.FontStyle.Bold;
			this.taskitemChannel8.Location = new System.Drawing.Point(13, 205);
			this.taskitemChannel8.Name = "taskitemChannel8";
			this.taskitemChannel8.Size = new System.Drawing.Size(133, 16);
			this.taskitemChannel8.TabIndex = 9;
			// 
			// taskitemSiServiceInterface
			// 
			this.taskitemSiServiceInterface.CanBeSelected = true;
			this.taskitemSiServiceInterface.CustomSettings.Margin = new PrireLin.Components.GUI.NativeControls.XPExplorerBar.Margin(0, 16, 0, 0);
			this.taskitemSiServiceInterface.CustomSettings.SelectedFontDecoration = System.Drawing.FontStyle.Bold;
			this.taskitemSiServiceInterface.Location = new System.Drawing.Point(13, 237);
			this.taskitemSiServiceInterface.Name = "taskitemSiServiceInterface";
			this.taskitemSiServiceInterface.Size = new System.Drawing.Size(133, 16);
			this.taskitemSiServiceInterface.TabIndex = 10;
			this.taskitemSiServiceInterface.Text = "SI Parameters";
			this.taskitemSiServiceInterface.Visible = false;
			// 
			// splitterNavigation
			// 
			this.splitterNavigation.BackgroundStyle = PrireLin.Components.GUI.NativeControls.CollapsibleSplitterBackground.None;
			this.splitterNavigation.Location = new System.Drawing.Point(183, 0);
			this.splitterNavigation.Name = "splitterNavigation";
			this.splitterNavigation.ShowArrows = true;
			this.splitterNavigation.Size = new System.Drawing.Size(5, 605);
			this.splitterNavigation.TabIndex = 1;
			this.splitterNavigation.TabStop = false;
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
			// labelDeviceStRev
			// 
			this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.labelDeviceStRev, true);
			this.labelDeviceStRev.AutoSize = true;
			this.labelDeviceStRev.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("PhysicalBlock.StdBlockParameters.ST_REV");
			this.labelDeviceStRev.DataPathValid = true;
			this.labelDeviceStRev.DataType = PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel.DataObjectType.Integer;
			this.labelDeviceStRev.Dock = System.Windows.Forms.DockStyle.Top;
			this.labelDeviceStRev.LabelOptions.Size = new System.Drawing.Size(340, 13);
			this.labelDeviceStRev.LabelOptions.TextAlign = PrireLin.Frameworks.GUIBase.ExtendedHorizontalAlignment.Right;
			this.labelDeviceStRev.LabelSettings.Width = 180;
			this.labelDeviceStRev.Location = new System.Drawing.Point(16, 158);
			this.guiManager.SetManagedByGuiFramework(this.labelDeviceStRev, true);
			this.labelDeviceStRev.Name = "labelDeviceStRev";
			this.labelDeviceStRev.Padding = new PrireLin.Components.GUI.NativeControls.Boundary(0, 0, 0, 8);
			this.labelDeviceStRev.RootPathProvider = this.dataPathProviderDevice;
			this.labelDeviceStRev.Size = new System.Drawing.Size(552, 24);
			this.labelDeviceStRev.TabIndex = 7;
			// 
			// labelDeviceHardwareRevision
			// 
			this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.labelDeviceHardwareRevision, true);
			this.labelDeviceHardwareRevision.AutoSize = true;
			this.labelDeviceHardwareRevision.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("PhysicalBlock.HARDWARE_REVISION");
			this.InitializeComponentPart2();
            InitializeComponentPart3();
            InitializeComponentPart4();
            InitializeComponentPart5();
        }
    }
}

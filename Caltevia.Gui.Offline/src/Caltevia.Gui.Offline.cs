#pragma warning disable 0109
namespace Caltevia.Gui.Offline
{
    using System.Drawing.Imaging;
    using System.ComponentModel;
    using System.Resources;
    using System.Windows.Forms;
    
    using PrireLin;
    using PrireLin.Components;
    using PrireLin.Components.GUI;
    using PrireLin.Components.GUI.NativeControls;
    using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder;
    using PrireLin.Frameworks.GUIBaseModule;
    using PrireLin.Frameworks.GUIBase;
    using PrireLin.Frameworks.GUIBase.BaseControls;
    using PrireLin.Frameworks.GUIBase.StandardControls;
    using PrireLin.Frameworks.GUIBase.StandardControls.Wizard;
    using PrireLin.Frameworks.GUIBase.StandardControls.Components;
    
    public partial class OfflineGui : PrireLin.Frameworks.GUIBase.BaseControls.BaseForm
    {
        /// <summary>
        /// Null until an array is assigned. Reading an index at or past its length throws
        /// IndexOutOfRangeException, so its size bounds how many binary input channel items can be
        /// looked up.
        /// </summary>
        private PrireLin.Components.GUI.NativeControls.XPExplorerBar.TaskItem[] biChTaskItems;
        
        /// <summary>
        /// Kept apart from biChTaskItems, so the valve control items can differ in count from the
        /// binary input items. The same null and bounds rules apply.
        /// </summary>
        private PrireLin.Components.GUI.NativeControls.XPExplorerBar.TaskItem[] vcChTaskItems;
        
        /// <summary>
        /// Typed as the GUIBase Observer with no initializer, so it reads null until assigned. Any
        /// code that subscribes or reads through it has to run after that assignment.
        /// </summary>
        private PrireLin.Frameworks.GUIBase.Observer observer;
        
        /// <summary>
        /// An independent reference from observer. Assigning or clearing one leaves the other
        /// untouched, and either may be null until set.
        /// </summary>
        private PrireLin.Frameworks.GUIBase.Observer basicSetupObserver;
        
        /// <summary>
        /// Starts false for every new form instance. Code that reads it before it is first set sees
        /// false.
        /// </summary>
        private bool calteviaModeInitialized;
        
        /// <summary>
        /// Holds one set of switch event arguments at a time, so a later assignment replaces the
        /// earlier one rather than queuing it. It is null until first assigned, and any reader has
        /// to allow for that.
        /// </summary>
        private PrireLin.Components.GUI.NativeControls.XPExplorerBar.TaskItemSwitchEventArgs cachedTaskItemSwitchEventArgs;
        
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;
        
        /// <summary>
        /// The ActionArea from the standard controls. Like every control field here it is only a
        /// reference, and declaring it does not add anything to the form's control collection.
        /// </summary>
        private PrireLin.Frameworks.GUIBase.StandardControls.ActionArea actionArea;
        
        /// <summary>
        /// Unlike the other control fields, this type is written unqualified. It resolves through
        /// the enclosing namespace or one of the using directives, so a type of the same name in
        /// two imported namespaces would make the reference ambiguous.
        /// </summary>
        private IdentificationAreaOffline identificationAreaOffline;
        
        /// <summary>
        /// The class has one TaskPane and one Expando, against three single TaskItem fields and two
        /// TaskItem arrays. Nothing in the declarations ties an item to this pane.
        /// </summary>
        private PrireLin.Components.GUI.NativeControls.XPExplorerBar.TaskPane taskpaneNavigation;
        
        private PrireLin.Components.GUI.NativeControls.XPExplorerBar.Expando expandoMenu;
        
        /// <summary>
        /// A native-controls type, like the task pane, tab controls and panels, while the parameter
        /// editing fields come from StandardControls. The two namespaces are imported separately
        /// above.
        /// </summary>
        private PrireLin.Components.GUI.NativeControls.CollapsibleSplitter splitterMain;
        
        /// <summary>
        /// One of three single TaskItem fields, with taskitemDevice and taskitemChannelAssignment.
        /// It is kept apart from the biChTaskItems and vcChTaskItems arrays, so it can be read
        /// without indexing either array.
        /// </summary>
        private PrireLin.Components.GUI.NativeControls.XPExplorerBar.TaskItem taskitemBasicDeviceSetup;
        
        /// <summary>
        /// The Bi tab control has four page fields: General, ProcessData, Configuration and
        /// Diagnostics. The Vc control has the same four plus Monitoring, so code that walks both
        /// sets cannot assume equal page counts.
        /// </summary>
        private PrireLin.Components.GUI.NativeControls.AdvancedTabControl.AdvancedTabControl tabcontrolBiChannel;
        
        private PrireLin.Components.GUI.NativeControls.AdvancedTabControl.AdvancedTabPage tabpageBiChGeneral;
        
        private PrireLin.Components.GUI.NativeControls.AdvancedTabControl.AdvancedTabPage tabpageBiChProcessData;
        
        private PrireLin.Components.GUI.NativeControls.AdvancedTabControl.AdvancedTabPage tabpageBiChConfiguration;
        
        /// <summary>
        /// The Bi diagnostics page has no panel field of its own. The Bi diagnostics fields
        /// declared further down are sectionBiChDiagnosticsSettings and
        /// diageventconfBiChDiagnosticsSensorError.
        /// </summary>
        private PrireLin.Components.GUI.NativeControls.AdvancedTabControl.AdvancedTabPage tabpageBiChDiagnostics;
        
        /// <summary>
        /// The wizard has seven page fields: five DefaultWizardPage and two ProgressWizardPage. A
        /// page field only holds a reference, and the order of these declarations does not set the
        /// page order.
        /// </summary>
        private PrireLin.Frameworks.GUIBase.StandardControls.Wizard.Wizard wizardBasicDeviceSetup;
        
        private PrireLin.Frameworks.GUIBase.StandardControls.Wizard.DefaultWizardPage wizardpageBasicSetupCurrentConfig;
        
        private PrireLin.Frameworks.GUIBase.StandardControls.Wizard.DefaultWizardPage wizardpageDeviceMode;
        
        private PrireLin.Frameworks.GUIBase.StandardControls.Wizard.DefaultWizardPage wizardpageBiConfig1;
        
        private PrireLin.Frameworks.GUIBase.StandardControls.Wizard.DefaultWizardPage wizardpageBiConfig2;
        
        /// <summary>
        /// A DefaultWizardPage like the configuration pages. The download error label, detail label
        /// and picture box are declared separately, as native-controls types.
        /// </summary>
        private PrireLin.Frameworks.GUIBase.StandardControls.Wizard.DefaultWizardPage wizardpageFailure;
        
        /// <summary>
        /// The wizard and the overview each hold their own provider instance. A path set on one is
        /// not seen by the other.
        /// </summary>
        private PrireLin.Frameworks.GUIBase.StandardControls.Components.DataPathProviderComponent dataPathProviderBasicDeviceSetupWizard;
        
        /// <summary>
        /// Ident number and device mode each get a ParameterSection and an EnumRadioGroup. These
        /// are the only two radio groups in the class, and every other enumerated choice uses an
        /// EnumCombobox.
        /// </summary>
        private PrireLin.Frameworks.GUIBase.StandardControls.ParameterSection sectionBasicSetupIdentNumber;
        
        private PrireLin.Frameworks.GUIBase.StandardControls.ParameterSection sectionBasicSetupDeviceMode;
        
        private PrireLin.Frameworks.GUIBase.StandardControls.EnumRadioGroup radiogroupBasicSetupDeviceMode;
        
        private PrireLin.Frameworks.GUIBase.StandardControls.EnumRadioGroup radiogroupBasicSetupIdentNumber;
        
        /// <summary>
        /// Channels 1, 4, 7 and 10 each get a ParameterSection with an enable checkbox. The other
        /// eight channels get an AdvancedPanel with a checkbox and caption label, declared from
        /// panelBasicSetupBiChannel12Config on.
        /// </summary>
        private PrireLin.Frameworks.GUIBase.StandardControls.ParameterSection sectionBasicSetupBiChannel1;
        
        private PrireLin.Frameworks.GUIBase.StandardControls.BooleanCheckbox checkboxBasicSetupBiChannel1Enabled;
        
        private PrireLin.Frameworks.GUIBase.StandardControls.ParameterSection sectionBasicSetupBiChannel10;
        
        private PrireLin.Frameworks.GUIBase.StandardControls.BooleanCheckbox checkboxBasicSetupBiChannel10Enabled;
        
        private PrireLin.Frameworks.GUIBase.StandardControls.ParameterSection sectionBasicSetupBiChannel7;
        
        private PrireLin.Frameworks.GUIBase.StandardControls.BooleanCheckbox checkboxBasicSetupBiChannel7Enabled;
        
        private PrireLin.Frameworks.GUIBase.StandardControls.ParameterSection sectionBasicSetupBiChannel4;
        
        private PrireLin.Frameworks.GUIBase.StandardControls.BooleanCheckbox checkboxBasicSetupBiChannel4Enabled;
        
        /// <summary>
        /// Among the basic setup channel controls, only channel 1 has a mode selector. Channels 4,
        /// 7 and 10 add a sensor on time selector. The other channels have just an enable checkbox
        /// and labels.
        /// </summary>
        private PrireLin.Frameworks.GUIBase.StandardControls.EnumCombobox comboboxBasicSetupBiChannel1Mode;
        
        /// <summary>
        /// A MessageArea rather than a label. Its name ties it to channels 4, 7 and 10, which with
        /// channel 1 are the channels that have sections and sensor on time selectors.
        /// </summary>
        private PrireLin.Components.GUI.NativeControls.MessageArea.MessageArea messageareaDeviceSetupChannel4710DisabledHint;
        
        /// <summary>
        /// The digits in this name run 2, 3, 5, 6, 8, 9, 11, 12. These are the same eight channels
        /// that have Config panels instead of sections.
        /// </summary>
        private PrireLin.Frameworks.GUIBase.StandardControls.ParameterSection sectionBasicSetupBiChannels2356891112;
        
        /// <summary>
        /// Each cycle time group has four fields: a ParameterSection, a ValueRangesBar, a
        /// UniversalLabel, and a measurement cycle time label near the end of the list. This group
        /// follows the 1, 4, 7, 10 naming.
        /// </summary>
        private PrireLin.Frameworks.GUIBase.StandardControls.ParameterSection sectionBasicSetupCycleTime14710;
        
        private PrireLin.Components.GUI.NativeControls.ValueRangesBar rangesbarBasicSetupBiCycleTime14710;
        
        /// <summary>
        /// The sensor on time selectors exist only for channels 1, 4, 7 and 10. A new channel needs
        /// its own field here, because there is no per-channel collection of these selectors.
        /// </summary>
        private PrireLin.Frameworks.GUIBase.StandardControls.EnumCombobox comboboxBasicSetupBiChannel1SensorOnTime;
        
        /// <summary>
        /// Declared in the order 10, 7, 4 after channel 1, as the enable checkboxes are. The order
        /// has no effect, so a lookup by channel number has to name the field directly.
        /// </summary>
        private PrireLin.Frameworks.GUIBase.StandardControls.EnumCombobox comboboxBasicSetupBiChannel10SensorOnTime;
        
        private PrireLin.Frameworks.GUIBase.StandardControls.EnumCombobox comboboxBasicSetupBiChannel7SensorOnTime;
        
        private PrireLin.Frameworks.GUIBase.StandardControls.EnumCombobox comboboxBasicSetupBiChannel4SensorOnTime;
        
        /// <summary>
        /// The second cycle time group, with the same four-field shape as the first. No field is
        /// shared, so changing one group's controls leaves the other unchanged.
        /// </summary>
        private PrireLin.Frameworks.GUIBase.StandardControls.ParameterSection sectionBasicSetupBiCycleTime2356891112;
        
        private PrireLin.Components.GUI.NativeControls.ValueRangesBar rangesbarBasicSetupBiCycleTime2356891112;
        
        /// <summary>
        /// The Bi general page is a panel with two sections. The batch section has four
        /// IntegerTextbox fields, and the information section has two IntegerTextbox fields and one
        /// StringTextbox. The Vc general page repeats this shape field for field under VcCh names.
        /// </summary>
        private PrireLin.Components.GUI.NativeControls.AdvancedPanel panelBiChGeneral;
        
        private PrireLin.Frameworks.GUIBase.StandardControls.ParameterSection sectionBiChGeneralBatch;
        
        /// <summary>
        /// Phase, Operation, Rup and Id are all IntegerTextbox. None of them is a StringTextbox
        /// like the tag field in the information section.
        /// </summary>
        private PrireLin.Frameworks.GUIBase.StandardControls.IntegerTextbox textboxBiChGeneralBatchPhase;
        
        private PrireLin.Frameworks.GUIBase.StandardControls.IntegerTextbox textboxBiChGeneralBatchOperation;
        
        private PrireLin.Frameworks.GUIBase.StandardControls.IntegerTextbox textboxBiChGeneralBatchRup;
        
        private PrireLin.Frameworks.GUIBase.StandardControls.IntegerTextbox textboxBiChGeneralBatchId;
        
        private PrireLin.Frameworks.GUIBase.StandardControls.ParameterSection sectionBiChGeneralInformation;
        
        private PrireLin.Frameworks.GUIBase.StandardControls.IntegerTextbox textboxBiChGeneralFbAlertKey;
        
        private PrireLin.Frameworks.GUIBase.StandardControls.IntegerTextbox textboxBiChGeneralFbStrategy;
        
        private PrireLin.Frameworks.GUIBase.StandardControls.StringTextbox textboxBiChGeneralFbTag;
        
        private PrireLin.Components.GUI.NativeControls.AdvancedPanel panelBiChProcessData;
        
        private PrireLin.Frameworks.GUIBase.StandardControls.ParameterSection sectionBiChProcessDataSettings;
        
        /// <summary>
        /// This name has no Ch, unlike its Vc counterpart comboboxVcChProcessDataTargetMode and the
        /// other Bi process data fields. A search on the BiCh prefix does not find it.
        /// </summary>
        private PrireLin.Frameworks.GUIBase.StandardControls.EnumCombobox comboboxBiProcessDataTargetMode;
        
        private PrireLin.Components.GUI.NativeControls.AdvancedPanel panelBiChConfiguration;
        
        /// <summary>
        /// The sensor section has three StringTextbox fields, for manufacturer, serial number and
        /// id, and one FlagsCheckboxGroup for wire checks. labelBiChConfigurationSensorConfig is
        /// declared apart, further down.
        /// </summary>
        private PrireLin.Frameworks.GUIBase.StandardControls.ParameterSection sectionBiChConfigurationSensor;
        
        private PrireLin.Frameworks.GUIBase.StandardControls.StringTextbox textboxBiChConfigurationSensorManufacturer;
        
        private PrireLin.Frameworks.GUIBase.StandardControls.StringTextbox textboxBiChConfigurationSensorSerialNumber;
        
        private PrireLin.Frameworks.GUIBase.StandardControls.StringTextbox textboxBiChConfigurationSensorId;
        
        /// <summary>
        /// The only wire check group on the Bi side. The Vc monitoring page has three such groups,
        /// for sensor A, sensor B and valve.
        /// </summary>
        private PrireLin.Frameworks.GUIBase.StandardControls.FlagsCheckboxGroup checkboxgroupBiChConfigurationWireCheck;
        
        /// <summary>
        /// The binary input, valve control, device and channel assignment views each have a
        /// distinct provider. A control bound through one provider does not follow changes made to
        /// another.
        /// </summary>
        private PrireLin.Frameworks.GUIBase.StandardControls.Components.DataPathProviderComponent dataPathProviderBiChannel;
        
        /// <summary>
        /// Its pages and controls are all separate fields from the Bi ones, even where the names
        /// match after the prefix. An edit on one side is not mirrored on the other.
        /// </summary>
        private PrireLin.Components.GUI.NativeControls.AdvancedTabControl.AdvancedTabControl tabcontrolVcChannel;
        
        private PrireLin.Components.GUI.NativeControls.AdvancedTabControl.AdvancedTabPage tabpageVcChGeneral;
        
        private PrireLin.Components.GUI.NativeControls.AdvancedTabControl.AdvancedTabPage tabpageVcChProcessData;
        
        private PrireLin.Components.GUI.NativeControls.AdvancedTabControl.AdvancedTabPage tabpageVcChConfiguration;
        
        private PrireLin.Components.GUI.NativeControls.AdvancedTabControl.AdvancedTabPage tabpageVcChDiagnostics;
        
        /// <summary>
        /// One of six DataPathProviderComponent fields. The six cover the basic setup wizard, the
        /// basic setup overview, Bi channel, Vc channel, device and channel assignment.
        /// </summary>
        private PrireLin.Frameworks.GUIBase.StandardControls.Components.DataPathProviderComponent dataPathProviderVcChannel;
        
        private PrireLin.Components.GUI.NativeControls.AdvancedPanel panelVcChGeneral;
        
        private PrireLin.Frameworks.GUIBase.StandardControls.ParameterSection sectionVcChGeneralBatch;
        
        private PrireLin.Frameworks.GUIBase.StandardControls.IntegerTextbox textboxVcChGeneralBatchPhase;
        
        private PrireLin.Frameworks.GUIBase.StandardControls.IntegerTextbox textboxVcChGeneralBatchOperation;
        
        private PrireLin.Frameworks.GUIBase.StandardControls.IntegerTextbox textboxVcChGeneralBatchRup;
        
        private PrireLin.Frameworks.GUIBase.StandardControls.IntegerTextbox textboxVcChGeneralBatchId;
        
        private PrireLin.Frameworks.GUIBase.StandardControls.ParameterSection sectionVcChGeneralInformation;
        
        private PrireLin.Frameworks.GUIBase.StandardControls.IntegerTextbox textboxVcChGeneralFbAlertKey;
        
        private PrireLin.Frameworks.GUIBase.StandardControls.IntegerTextbox textboxVcChGeneralFbStrategy;
        
        private PrireLin.Frameworks.GUIBase.StandardControls.StringTextbox textboxVcChGeneralFbTag;
        
        private PrireLin.Components.GUI.NativeControls.AdvancedPanel panelVcChProcessData;
        
        private PrireLin.Frameworks.GUIBase.StandardControls.ParameterSection sectionVcChProcessDataSettings;
        
        private PrireLin.Frameworks.GUIBase.StandardControls.EnumCombobox comboboxVcChProcessDataTargetMode;
        
        private PrireLin.Components.GUI.NativeControls.AdvancedPanel panelVcChConfiguration;
        
        /// <summary>
        /// The Vc configuration page has two sections, Settings and General. The valve and actuator
        /// each get serial, manufacturer and id as StringTextbox fields, while sensor usage and
        /// actuator action are EnumCombobox fields.
        /// </summary>
        private PrireLin.Frameworks.GUIBase.StandardControls.ParameterSection sectionVcChConfigurationSettings;
        
        private PrireLin.Frameworks.GUIBase.StandardControls.ParameterSection sectionVcChConfigurationGeneral;
        
        private PrireLin.Frameworks.GUIBase.StandardControls.StringTextbox textboxVcChConfigurationValveSerial;
        
        private PrireLin.Frameworks.GUIBase.StandardControls.StringTextbox textboxVcChConfigurationValveManufacturer;
        
        private PrireLin.Frameworks.GUIBase.StandardControls.StringTextbox textboxVcChConfigurationValveId;
        
        /// <summary>
        /// The task item for the device view. The device tab control has only two page fields,
        /// Information and Diagnostics.
        /// </summary>
        private PrireLin.Components.GUI.NativeControls.XPExplorerBar.TaskItem taskitemDevice;
        
        private PrireLin.Frameworks.GUIBase.StandardControls.Components.DataPathProviderComponent dataPathProviderDevice;
        
        private PrireLin.Components.GUI.NativeControls.AdvancedTabControl.AdvancedTabControl tabcontrolDevice;
        
        private PrireLin.Components.GUI.NativeControls.AdvancedTabControl.AdvancedTabPage tabpageDeviceInformation;
        
        private PrireLin.Components.GUI.NativeControls.AdvancedPanel panelDeviceInformation;
        
        private PrireLin.Components.GUI.NativeControls.AdvancedTabControl.AdvancedTabPage tabpageDeviceDiagnostics;
        
        /// <summary>
        /// The identification fields are install date, message and descriptor as StringTextbox, and
        /// alert key and strategy as IntegerTextbox. The install date is therefore held as text,
        /// with no date type in the control.
        /// </summary>
        private PrireLin.Frameworks.GUIBase.StandardControls.ParameterSection sectionDeviceInformationIdentification;
        
        private PrireLin.Frameworks.GUIBase.StandardControls.StringTextbox textboxDeviceInformationInstallDate;
        
        private PrireLin.Frameworks.GUIBase.StandardControls.StringTextbox textboxDeviceInformationMessage;
        
        private PrireLin.Frameworks.GUIBase.StandardControls.StringTextbox textboxDeviceInformationDescriptor;
        
        private PrireLin.Frameworks.GUIBase.StandardControls.IntegerTextbox textboxDeviceInformationAlertKey;
        
        private PrireLin.Frameworks.GUIBase.StandardControls.IntegerTextbox textboxDeviceInformationStrategy;
        
        /// <summary>
        /// In the general section, manufacturer and device id use UniversalLabel while the tag uses
        /// StringTextbox. Of the three, only the tag has the text box type.
        /// </summary>
        private PrireLin.Frameworks.GUIBase.StandardControls.ParameterSection sectionDeviceInformationGeneral;
        
        private PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel labelDeviceInformationManufacturer;
        
        private PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel labelDeviceInformationDeviceId;
        
        private PrireLin.Frameworks.GUIBase.StandardControls.StringTextbox textboxDeviceInformationTag;
        
        private PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel labelBiChConfigurationSensorConfig;
        
        /// <summary>
        /// The actuator fields repeat the valve trio of serial, manufacturer and id, declared in
        /// the same order but as separate StringTextbox fields.
        /// </summary>
        private PrireLin.Frameworks.GUIBase.StandardControls.StringTextbox textboxVcChConfigurationActuatorSerial;
        
        private PrireLin.Frameworks.GUIBase.StandardControls.StringTextbox textboxVcChConfigurationActuatorManufacturer;
        
        private PrireLin.Frameworks.GUIBase.StandardControls.StringTextbox textboxVcChConfigurationActuatorId;
        
        /// <summary>
        /// The only diagnostics tab page with a panel field. The Bi and device diagnostics pages
        /// have none, and the Vc diagnostics configurators are declared far below.
        /// </summary>
        private PrireLin.Components.GUI.NativeControls.AdvancedPanel panelVcChDiagnostics;
        
        private PrireLin.Frameworks.GUIBase.StandardControls.EnumCombobox comboboxVcChConfigurationSensorUsage;
        
        private PrireLin.Frameworks.GUIBase.StandardControls.EnumCombobox comboboxVcChConfigurationActuatorAction;
        
        /// <summary>
        /// The Monitoring page exists only on the Vc side. By name, its sections cover wire checks,
        /// travel count, break and travel times, and the cyclic function test.
        /// </summary>
        private PrireLin.Components.GUI.NativeControls.AdvancedTabControl.AdvancedTabPage tabpageVcChMonitoring;
        
        private PrireLin.Components.GUI.NativeControls.AdvancedPanel panelVcChMonitoring;
        
        /// <summary>
        /// There are three FlagsCheckboxGroup fields, declared as sensor B, sensor A, valve. Their
        /// order here sets nothing about layout.
        /// </summary>
        private PrireLin.Frameworks.GUIBase.StandardControls.ParameterSection sectionVcChMonitoringWireChecks;
        
        private PrireLin.Frameworks.GUIBase.StandardControls.FlagsCheckboxGroup checkboxgroupVcChMonitoringSensorBWireChecks;
        
        private PrireLin.Frameworks.GUIBase.StandardControls.FlagsCheckboxGroup checkboxgroupVcChMonitoringSensorAWireChecks;
        
        private PrireLin.Frameworks.GUIBase.StandardControls.FlagsCheckboxGroup checkboxgroupVcChMonitoringValveWireChecks;
        
        private PrireLin.Frameworks.GUIBase.StandardControls.ParameterSection sectionVcChMonitoringTravelCount;
        
        /// <summary>
        /// The travel count limit is an IntegerTextbox. Its enable checkbox,
        /// checkboxVcChMonitoringTravelCountMonitoringEnabled, is declared among the process data
        /// fields.
        /// </summary>
        private PrireLin.Frameworks.GUIBase.StandardControls.IntegerTextbox textboxVcChMonitoringTravelCountLimit;
        
        /// <summary>
        /// Seven time fields follow here, and the eighth,
        /// textboxVcChMonitoringTravelTimeOpenCloseTol, is declared apart further down. Together
        /// they cover travel and break times in both directions, each with a tolerance, all as
        /// IntegerTextbox.
        /// </summary>
        private PrireLin.Frameworks.GUIBase.StandardControls.ParameterSection sectionVcChMonitoringBreakTravelTimes;
        
        private PrireLin.Frameworks.GUIBase.StandardControls.IntegerTextbox textboxVcChMonitoringTravelTimeCloseOpenTol;
        
        private PrireLin.Frameworks.GUIBase.StandardControls.IntegerTextbox textboxVcChMonitoringTravelTimeCloseOpen;
        
        private PrireLin.Frameworks.GUIBase.StandardControls.IntegerTextbox textboxVcChMonitoringTravelTimeOpenClose;
        
        private PrireLin.Frameworks.GUIBase.StandardControls.IntegerTextbox textboxVcChMonitoringBreakTimeCloseOpenTol;
        
        private PrireLin.Frameworks.GUIBase.StandardControls.IntegerTextbox textboxVcChMonitoringBreakTimeCloseOpen;
        
        private PrireLin.Frameworks.GUIBase.StandardControls.IntegerTextbox textboxVcChMonitoringBreakTimeOpenCloseTol;
        
        private PrireLin.Frameworks.GUIBase.StandardControls.IntegerTextbox textboxVcChMonitoringBreakTimeOpenClose;
        
        private PrireLin.Frameworks.GUIBase.StandardControls.ParameterSection sectionVcChMonitoringCyclicFunctionTest;
        
        /// <summary>
        /// The cyclic test has this enable checkbox here. Its hours, minutes and seconds up-downs,
        /// a managed template and a panel are declared further down.
        /// </summary>
        private PrireLin.Frameworks.GUIBase.StandardControls.BooleanCheckbox checkboxVcChMonitoringCyclicTestEnabled;
        
        /// <summary>
        /// The fail-safe time is edited as a float, while the fail-safe value beside it is an
        /// integer. Swapping the control type changes which values the field accepts.
        /// </summary>
        private PrireLin.Frameworks.GUIBase.StandardControls.FloatTextbox textboxVcChProcessDataFsafeTime;
        
        private PrireLin.Frameworks.GUIBase.StandardControls.IntegerTextbox textboxVcChProcessDataFsafeValue;
        
        /// <summary>
        /// The Vc fail-safe group is type, time, value and an invert checkbox. The Bi group has a
        /// type, an invert checkbox and two value fields, and no time field.
        /// </summary>
        private PrireLin.Frameworks.GUIBase.StandardControls.EnumCombobox comboboxVcChProcessDataFsafeType;
        
        private PrireLin.Frameworks.GUIBase.StandardControls.BooleanCheckbox checkboxVcChProcessDataInvertOut;
        
        /// <summary>
        /// These two enable checkboxes are declared among the process data fields, but their names
        /// place them with the monitoring page controls.
        /// </summary>
        private PrireLin.Frameworks.GUIBase.StandardControls.BooleanCheckbox checkboxVcChMonitoringTravelCountMonitoringEnabled;
        
        private PrireLin.Frameworks.GUIBase.StandardControls.BooleanCheckbox checkboxVcChMonitoringTimeMonitoringEnabled;
        
        /// <summary>
        /// The binary input fail-safe value appears twice: once as a float field and once, in
        /// textboxBiChProcessDataFSafeValueD, as an integer field. These are two separate controls.
        /// </summary>
        private PrireLin.Frameworks.GUIBase.StandardControls.FloatTextbox textboxBiChProcessDataFSafeValue;
        
        private PrireLin.Frameworks.GUIBase.StandardControls.IntegerTextbox textboxBiChProcessDataFSafeValueD;
        
        private PrireLin.Frameworks.GUIBase.StandardControls.EnumCombobox comboboxBiChProcessDataFSafeType;
        
        private PrireLin.Frameworks.GUIBase.StandardControls.BooleanCheckbox checkboxBiChProcessDataInvert;
        
        /// <summary>
        /// The current config view pairs each of the 12 Bi channels with an AdvancedPanel, a value
        /// label and a caption label, all labels being UniversalLabel. Channel 1's value label and
        /// channel 8's caption label are declared apart from their panels.
        /// </summary>
        private PrireLin.Frameworks.GUIBase.StandardControls.ParameterSection sectionBasicSetupCurrentBiChannelConfig;
        
        private PrireLin.Frameworks.GUIBase.StandardControls.ParameterSection sectionBasicSetupCurrentDeviceConfig;
        
        /// <summary>
        /// The ident number is shown here as a UniversalLabel, while the wizard edits it through
        /// radiogroupBasicSetupIdentNumber. The shown value and the edited value are held by
        /// different controls.
        /// </summary>
        private PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel labelBasicSetupCurrentIdentNumber;
        
        private PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel labelBasicSetupCurrentCalteviaMode;
        
        private PrireLin.Components.GUI.NativeControls.AdvancedPanel panelBasicSetupBiChannel1CurrentConfig;
        
        private PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel labelBasicSetupBiChannel1CurrentConfigLabel;
        
        private PrireLin.Components.GUI.NativeControls.AdvancedPanel panelBasicSetupBiChannel12CurrentConfig;
        
        private PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel labelBasicSetupBiChannel12CurrentConfig;
        
        private PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel labelBasicSetupBiChannel12CurrentConfigLabel;
        
        private PrireLin.Components.GUI.NativeControls.AdvancedPanel panelBasicSetupBiChannel11CurrentConfig;
        
        private PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel labelBasicSetupBiChannel11CurrentConfig;
        
        private PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel labelBasicSetupBiChannel11CurrentConfigLabel;
        
        private PrireLin.Components.GUI.NativeControls.AdvancedPanel panelBasicSetupBiChannel10CurrentConfig;
        
        private PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel labelBasicSetupBiChannel10CurrentConfig;
        
        private PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel labelBasicSetupBiChannel10CurrentConfigLabel;
        
        private PrireLin.Components.GUI.NativeControls.AdvancedPanel panelBasicSetupBiChannel9CurrentConfig;
        
        private PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel labelBasicSetupBiChannel9CurrentConfig;
        
        private PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel labelBasicSetupBiChannel9CurrentConfigLabel;
        
        private PrireLin.Components.GUI.NativeControls.AdvancedPanel panelBasicSetupBiChannel8CurrentConfig;
        
        private PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel labelBasicSetupBiChannel8CurrentConfig;
        
        private PrireLin.Components.GUI.NativeControls.AdvancedPanel panelBasicSetupBiChannel7CurrentConfig;
        
        private PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel labelBasicSetupBiChannel7CurrentConfig;
        
        private PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel labelBasicSetupBiChannel7CurrentConfigLabel;
        
        private PrireLin.Components.GUI.NativeControls.AdvancedPanel panelBasicSetupBiChannel6CurrentConfig;
        
        private PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel labelBasicSetupBiChannel6CurrentConfig;
        
        private PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel labelBasicSetupBiChannel6CurrentConfigLabel;
        
        private PrireLin.Components.GUI.NativeControls.AdvancedPanel panelBasicSetupBiChannel5CurrentConfig;
        
        private PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel labelBasicSetupBiChannel5CurrentConfig;
        
        private PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel labelBasicSetupBiChannel5CurrentConfigLabel;
        
        private PrireLin.Components.GUI.NativeControls.AdvancedPanel panelBasicSetupBiChannel4CurrentConfig;
        
        private PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel labelBasicSetupBiChannel4CurrentConfig;
        
        private PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel labelBasicSetupBiChannel4CurrentConfigLabel;
        
        private PrireLin.Components.GUI.NativeControls.AdvancedPanel panelBasicSetupBiChannel3CurrentConfig;
        
        private PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel labelBasicSetupBiChannel3CurrentConfig;
        
        private PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel labelBasicSetupBiChannel3CurrentConfigLabel;
        
        private PrireLin.Components.GUI.NativeControls.AdvancedPanel panelBasicSetupBiChannel2CurrentConfig;
        
        private PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel labelBasicSetupBiChannel2CurrentConfig;
        
        private PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel labelBasicSetupBiChannel2CurrentConfigLabel;
        
        /// <summary>
        /// Channel 1's value label, declared after channel 2's group instead of beside
        /// panelBasicSetupBiChannel1CurrentConfig.
        /// </summary>
        private PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel labelBasicSetupBiChannel1CurrentConfig;
        
        /// <summary>
        /// The eighth travel and break time field. It completes the set that begins with
        /// textboxVcChMonitoringTravelTimeCloseOpenTol.
        /// </summary>
        private PrireLin.Frameworks.GUIBase.StandardControls.IntegerTextbox textboxVcChMonitoringTravelTimeOpenCloseTol;
        
        /// <summary>
        /// Channel 8's caption label, declared apart from panelBasicSetupBiChannel8CurrentConfig
        /// and its value label.
        /// </summary>
        private PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel labelBasicSetupBiChannel8CurrentConfigLabel;
        
        /// <summary>
        /// From here to panelBasicSetupBiChannel2Config, each of the eight channels without a
        /// section gets an AdvancedPanel, a BooleanCheckbox and a caption label. They are declared
        /// in descending order: 12, 11, 9, 8, 6, 5, 3, 2.
        /// </summary>
        private PrireLin.Components.GUI.NativeControls.AdvancedPanel panelBasicSetupBiChannel12Config;
        
        private PrireLin.Frameworks.GUIBase.StandardControls.BooleanCheckbox checkboxBasicSetupBiChannel12Enabled;
        
        private PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel labelBasicSetupBiChannel12ConfigLabel;
        
        private PrireLin.Components.GUI.NativeControls.AdvancedPanel panelBasicSetupBiChannel11Config;
        
        private PrireLin.Frameworks.GUIBase.StandardControls.BooleanCheckbox checkboxBasicSetupBiChannel11Enabled;
        
        private PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel labelBasicSetupBiChannel11ConfigLabel;
        
        private PrireLin.Components.GUI.NativeControls.AdvancedPanel panelBasicSetupBiChannel9Config;
        
        private PrireLin.Frameworks.GUIBase.StandardControls.BooleanCheckbox checkboxBasicSetupBiChannel9Enabled;
        
        private PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel labelBasicSetupBiChannel9ConfigLabel;
        
        private PrireLin.Components.GUI.NativeControls.AdvancedPanel panelBasicSetupBiChannel8Config;
        
        private PrireLin.Frameworks.GUIBase.StandardControls.BooleanCheckbox checkboxBasicSetupBiChannel8Enabled;
        
        private PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel labelBasicSetupBiChannel8ConfigLabel;
        
        private PrireLin.Components.GUI.NativeControls.AdvancedPanel panelBasicSetupBiChannel6Config;
        
        private PrireLin.Frameworks.GUIBase.StandardControls.BooleanCheckbox checkboxBasicSetupBiChannel6Enabled;
        
        private PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel labelBasicSetupBiChannel6ConfigLabel;
        
        private PrireLin.Components.GUI.NativeControls.AdvancedPanel panelBasicSetupBiChannel5Config;
        
        private PrireLin.Frameworks.GUIBase.StandardControls.BooleanCheckbox checkboxBasicSetupBiChannel5Enabled;
        
        private PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel labelBasicSetupBiChannel5ConfigLabel;
        
        private PrireLin.Components.GUI.NativeControls.AdvancedPanel panelBasicSetupBiChannel3Config;
        
        private PrireLin.Frameworks.GUIBase.StandardControls.BooleanCheckbox checkboxBasicSetupBiChannel3Enabled;
        
        private PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel labelBasicSetupBiChannel3ConfigLabel;
        
        private PrireLin.Components.GUI.NativeControls.AdvancedPanel panelBasicSetupBiChannel2Config;
        
        private PrireLin.Frameworks.GUIBase.StandardControls.BooleanCheckbox checkboxBasicSetupBiChannel2Enabled;
        
        private PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel labelBasicSetupBiChannel2ConfigLabel;
        
        /// <summary>
        /// The caption label of the first cycle time group. Its section and ValueRangesBar are
        /// declared far above.
        /// </summary>
        private PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel labelBasicSetupBiCycleTime14710;
        
        private PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel labelBasicSetupBiCycleTime2356891112;
        
        /// <summary>
        /// The read and write steps use progress pages. The remaining wizard pages are default
        /// pages.
        /// </summary>
        private PrireLin.Frameworks.GUIBase.StandardControls.Wizard.ProgressWizardPage wizardpageReadConfig;
        
        private PrireLin.Frameworks.GUIBase.StandardControls.Wizard.ProgressWizardPage wizardpageWriteConfig;
        
        /// <summary>
        /// The change config group is a section, an AdvancedButton and, further down,
        /// panelBasicSetupChangeConfig. AdvancedButton is a native-controls type, unlike the
        /// CommandButton used for auto adjust in channel assignment.
        /// </summary>
        private PrireLin.Frameworks.GUIBase.StandardControls.ParameterSection sectionBasicSetupChangeConfig;
        
        private PrireLin.Components.GUI.NativeControls.AdvancedButton buttonBasicSetupChangeConfig;
        
        /// <summary>
        /// Separate from dataPathProviderBasicDeviceSetupWizard, so the overview can resolve its
        /// data independently of the wizard's pages.
        /// </summary>
        private PrireLin.Frameworks.GUIBase.StandardControls.Components.DataPathProviderComponent dataPathProviderBasicDeviceSetupOverview;
        
        /// <summary>
        /// The download error display uses AdvancedLabel and AdvancedPictureBox from the native
        /// controls, not the UniversalLabel used elsewhere in basic setup.
        /// </summary>
        private PrireLin.Components.GUI.NativeControls.AdvancedLabel labelBasicSetupDownloadErrorDetails;
        
        private PrireLin.Components.GUI.NativeControls.AdvancedLabel labelBasicSetupDownloadError;
        
        private PrireLin.Components.GUI.NativeControls.AdvancedPictureBox pictureboxBasicSetupDownloadError;
        
        /// <summary>
        /// Device diagnostics has a settings section, an EnumCombobox for condensed status, and two
        /// DiagEventSwitchConfigurator fields for hardware and memory errors.
        /// </summary>
        private PrireLin.Frameworks.GUIBase.StandardControls.ParameterSection sectionDeviceDiagnosticsSettings;

        /// <summary>
        /// Online is a partial name, looked up from the enclosing namespace Caltevia.Gui.Offline
        /// outward. A using directive brings in types but not nested namespaces, so moving this
        /// class to another namespace can leave Online unresolved or bound to a different type.
        /// </summary>
        private Online.DiagEventSwitchConfigurator diageventconfDeviceDiagnosticsHardwareError;

        private PrireLin.Frameworks.GUIBase.StandardControls.EnumCombobox comboboxDeviceDiagnosticsCondensedStatus;

        private Online.DiagEventSwitchConfigurator diageventconfDeviceDiagnosticsMemoryError;
        
        /// <summary>
        /// Bi diagnostics has one configurator, for sensor error. The Vc side has six, declared
        /// across the following lines.
        /// </summary>
        private PrireLin.Frameworks.GUIBase.StandardControls.ParameterSection sectionBiChDiagnosticsSettings;

        private Online.DiagEventSwitchConfigurator diageventconfBiChDiagnosticsSensorError;

        /// <summary>
        /// The Vc configurators cover valve mechanical warning and error, stroke limit exceeded,
        /// valve electrical error, and sensor A and B electrical errors. All six share the Online
        /// type with the device and Bi configurators.
        /// </summary>
        private Online.DiagEventSwitchConfigurator diageventconfVcChDiagnosticsValveMechWarning;

        private Online.DiagEventSwitchConfigurator diageventconfVcChDiagnosticsValveMechError;
        
        /// <summary>
        /// Declared between the Vc configurators rather than before them. Field order carries no
        /// grouping.
        /// </summary>
        private PrireLin.Frameworks.GUIBase.StandardControls.ParameterSection sectionVcChDiagnosticsSettings;

        private Online.DiagEventSwitchConfigurator diageventconfVcChDiagnosticsValveStrokeLimitExceeded;

        private Online.DiagEventSwitchConfigurator diageventconfVcChDiagnosticsValveElecError;

        private Online.DiagEventSwitchConfigurator diageventconfVcChDiagnosticsSensorBElecError;

        private Online.DiagEventSwitchConfigurator diageventconfVcChDiagnosticsSensorAElecError;
        
        /// <summary>
        /// The cyclic test interval is split across three integer up-down fields for hours, minutes
        /// and seconds. None of the three alone holds the whole interval.
        /// </summary>
        private PrireLin.Frameworks.GUIBase.StandardControls.IntegerUpDown updownVcChMonitoringCyclicTestSeconds;
        
        /// <summary>
        /// Declared in the order seconds, minutes, hours. Nothing in these declarations fixes their
        /// ranges.
        /// </summary>
        private PrireLin.Frameworks.GUIBase.StandardControls.IntegerUpDown updownVcChMonitoringCyclicTestMinutes;
        
        private PrireLin.Frameworks.GUIBase.StandardControls.IntegerUpDown updownVcChMonitoringCyclicTestHours;
        
        /// <summary>
        /// The only field of type StandardControlTemplateManaged. Together with
        /// panelVcChMonitoringCyclicTestTime, it forms the one template-based group among the
        /// fields.
        /// </summary>
        private PrireLin.Frameworks.GUIBase.StandardControls.StandardControlTemplateManaged templateVcChMonitoringCyclicTestTime;
        
        private PrireLin.Components.GUI.NativeControls.AdvancedPanel panelVcChMonitoringCyclicTestTime;
        
        /// <summary>
        /// The two Vc monitoring hint areas and messageareaDeviceSetupChannel4710DisabledHint make
        /// up all three MessageArea fields.
        /// </summary>
        private PrireLin.Components.GUI.NativeControls.MessageArea.MessageArea messageareaVcChMonitoringTravelTimesHint;
        
        private PrireLin.Components.GUI.NativeControls.MessageArea.MessageArea messageareaVcChMonitoringTravelCountHint;
        
        /// <summary>
        /// The panel for the change config group, declared apart from its section and button.
        /// </summary>
        private PrireLin.Components.GUI.NativeControls.AdvancedPanel panelBasicSetupChangeConfig;
        
        /// <summary>
        /// The measurement cycle time label for the first group. It is a UniversalLabel separate
        /// from labelBasicSetupBiCycleTime14710.
        /// </summary>
        private PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel labelBasicSetupBiChannelMeasurementCycyleTime14710;
        
        private PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel labelBasicSetupBiChannelMeasurementCycyleTime2356891112;
        
        /// <summary>
        /// The task item for the channel assignment view, and the third single TaskItem field.
        /// </summary>
        private PrireLin.Components.GUI.NativeControls.XPExplorerBar.TaskItem taskitemChannelAssignment;
        
        /// <summary>
        /// Channel assignment uses its own provider, the last of the six DataPathProviderComponent
        /// fields.
        /// </summary>
        private PrireLin.Frameworks.GUIBase.StandardControls.Components.DataPathProviderComponent dataPathProviderChannelAssignment;
        
        /// <summary>
        /// Channel assignment has two AdvancedPanel fields, a main panel and a layout panel. It
        /// also has four sections: config data, modules, device and auto config.
        /// </summary>
        private PrireLin.Components.GUI.NativeControls.AdvancedPanel panelChannelAssignment;
        
        private PrireLin.Components.GUI.NativeControls.AdvancedPanel panelChannelAssignmentLayout;
        
        private PrireLin.Frameworks.GUIBase.StandardControls.ParameterSection sectionChAsConfigData;
        
        private PrireLin.Frameworks.GUIBase.StandardControls.ParameterSection sectionChAsModules;
        
        private PrireLin.Frameworks.GUIBase.StandardControls.ParameterSection sectionChAsDevice;
        
        /// <summary>
        /// These two fields and the twelve module selectors use the enumcombobox prefix, unlike the
        /// combobox prefix elsewhere, so a search on one prefix misses the other set.
        /// labelChAsIdentNo is a UniversalLabel beside them.
        /// </summary>
        private PrireLin.Frameworks.GUIBase.StandardControls.EnumCombobox enumcomboboxChAsDiagMode;
        
        private PrireLin.Frameworks.GUIBase.StandardControls.EnumCombobox enumcomboboxChAsCalteviaMode;
        
        private PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel labelChAsIdentNo;
        
        /// <summary>
        /// There is one module selector per module, from Module1 to Module12. Their declaration
        /// order does not affect behaviour, but a missing field leaves that module without a
        /// selector.
        /// </summary>
        private PrireLin.Frameworks.GUIBase.StandardControls.EnumCombobox enumcomboboxChAsModule1Config;
        
        /// <summary>
        /// Declared in descending order from 12 to 2 after Module1. The twelve selectors are
        /// separate fields, so code that walks all modules must name each one or gather them
        /// itself.
        /// </summary>
        private PrireLin.Frameworks.GUIBase.StandardControls.EnumCombobox enumcomboboxChAsModule12Config;
        
        private PrireLin.Frameworks.GUIBase.StandardControls.EnumCombobox enumcomboboxChAsModule11Config;
        
        private PrireLin.Frameworks.GUIBase.StandardControls.EnumCombobox enumcomboboxChAsModule10Config;
        
        private PrireLin.Frameworks.GUIBase.StandardControls.EnumCombobox enumcomboboxChAsModule9Config;
        
        private PrireLin.Frameworks.GUIBase.StandardControls.EnumCombobox enumcomboboxChAsModule8Config;
        
        private PrireLin.Frameworks.GUIBase.StandardControls.EnumCombobox enumcomboboxChAsModule7Config;
        
        private PrireLin.Frameworks.GUIBase.StandardControls.EnumCombobox enumcomboboxChAsModule6Config;
        
        private PrireLin.Frameworks.GUIBase.StandardControls.EnumCombobox enumcomboboxChAsModule5Config;
        
        private PrireLin.Frameworks.GUIBase.StandardControls.EnumCombobox enumcomboboxChAsModule4Config;
        
        private PrireLin.Frameworks.GUIBase.StandardControls.EnumCombobox enumcomboboxChAsModule3Config;
        
        private PrireLin.Frameworks.GUIBase.StandardControls.EnumCombobox enumcomboboxChAsModule2Config;
        
        private PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel labelChAsConfigData;
        
        private PrireLin.Frameworks.GUIBase.StandardControls.ParameterSection sectionChAsAutoConfig;
        
        /// <summary>
        /// The only CommandButton field, whereas the basic setup change config button is an
        /// AdvancedButton. The two types come from different namespaces, StandardControls and
        /// NativeControls.
        /// </summary>
        private PrireLin.Frameworks.GUIBase.StandardControls.CommandButton buttonChAsAutoAdjust;
    }
}
#pragma warning restore 0109

/*
 * Holds the references to the controls and helper components of an online form derived from
 * BaseForm. Regions group them by the form's areas: a navigation task pane and device-action
 * toolstrip, a basic device setup wizard, tab controls for the Bi and Vc channels, and a device
 * tab control. The wizard, Bi, Vc and Device regions each declare their own
 * DataPathProviderComponent, and the wizard region declares two. The rest of the shared state is
 * two Observer fields, a cached task item switch argument, an enumeration list, a mode flag and
 * message templates. Apart from a few explicit null and false initializers, nothing here assigns a
 * value, so every reference starts as its type's default.
 */
using System;
using System.Windows.Forms;

using PrireLin;
using PrireLin.DataTypes;
using PrireLin.Components.GUI.NativeControls;
using PrireLin.Components.GUI.NativeControls.MessageArea;
using PrireLin.Components.GUI.NativeControls.XPExplorerBar;
using PrireLin.Components.GUI.NativeControls.AdvancedTabControl;
using PrireLin.Frameworks.GUIBase;
using PrireLin.Frameworks.GUIBase.BaseControls;
using PrireLin.Frameworks.GUIBase.StandardControls;
using PrireLin.Frameworks.GUIBase.StandardControls.Wizard;
using PrireLin.Frameworks.GUIBase.StandardControls.Components;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder;




namespace Caltevia.Gui.Online
{
	public partial class OnlineGui : PrireLin.Frameworks.GUIBase.BaseControls.BaseForm
	{
		#region Variables
		/// <summary>
		/// Typed as IContainer, the general component container interface. A Container disposes the
		/// components added to it when it is itself disposed, so such components share its
		/// lifetime.
		/// </summary>
		private System.ComponentModel.IContainer components;
        private ActionArea actionArea;

        #region Navigation Pane TaskItems and TaskItems Array for easy access

        private IdentificationAreaOnline identificationAreaOnline;
        /// <summary>
        /// The navigation region pairs a TaskPane with one Expando and its TaskItem fields:
        /// taskitemBasicDeviceSetup and taskitemDevice as single items, and the two arrays below
        /// for the Bi and Vc sets.
        /// </summary>
        private TaskPane taskpaneNavigation;
        private Expando expandoMenu;
        private CollapsibleSplitter splitterMain;
        private TaskItem taskitemBasicDeviceSetup;
        /// <summary>
        /// One ToolStripDropDownButton is declared, and the four ToolStripMenuItem fields and two
        /// separators after it are the only other toolstrip items held as fields.
        /// </summary>
        private ToolStrip toolstripMain;
        private ToolStripDropDownButton toolmenuDeviceActions;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripMenuItem menuitemRestart;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripMenuItem menuitemResetBusAddress;
        private ToolStripMenuItem menuitemResetToFactoryDefaults;
        private ToolStripMenuItem menuitemActivateWriteLock;
        /// <summary>
        /// The explicit null equals the reference-field default, so any reader must expect null
        /// until the label is assigned. It is declared in the navigation region even though its
        /// name matches the basic setup wizard labels.
        /// </summary>
        private UniversalLabel labelBasicSetupCurrentIdentNumber = null;
        /// <summary>
        /// Null until an array is assigned, so indexing it before then throws
        /// NullReferenceException. The declaration fixes no length.
        /// </summary>
        private TaskItem[] biChTaskItems = null;
        /// <summary>
        /// Same shape as biChTaskItems but for the Vc set. The two arrays are independent fields
        /// and need not have equal lengths.
        /// </summary>
        private TaskItem[] vcChTaskItems = null;
        /// <summary>
        /// A single TaskItem that is null until assigned. taskitemBasicDeviceSetup has no
        /// initializer but starts null all the same.
        /// </summary>
        private TaskItem taskitemDevice = null;

        #endregion

        #region Basic device setup wizard

        /// <summary>
        /// One AdvancedTabControl per channel kind is declared here in the wizard region, while the
        /// device's tab control sits in the Device region.
        /// </summary>
        private AdvancedTabControl tabcontrolBiChannel;
        private AdvancedTabControl tabcontrolVcChannel;
        /// <summary>
        /// Seven wizard page fields are declared. Five are DefaultWizardPage (current config,
        /// device mode, two Bi config pages and failure), and two are ProgressWizardPage (read
        /// config and write config).
        /// </summary>
        private Wizard wizardBasicDeviceSetup;
        /// <summary>
        /// The download error display is split into two AdvancedLabel fields and an
        /// AdvancedPictureBox, rather than the UniversalLabel type used by the current-config
        /// labels.
        /// </summary>
        private AdvancedLabel labelBasicSetupDownloadErrorDetails;
        private AdvancedLabel labelBasicSetupDownloadError;
        private AdvancedPictureBox pictureboxBasicSetupDownloadError;
        private DefaultWizardPage wizardpageBasicSetupCurrentConfig;
        private ParameterSection sectionBasicSetupCurrentBiChannelConfig;
        /// <summary>
        /// The current-config display uses one AdvancedPanel and two UniversalLabel fields per Bi
        /// channel, declared for channels 1 through 12, which is 36 fields in all. Changing the
        /// channel count means adding or removing a full triple.
        /// </summary>
        private UniversalLabel labelBasicSetupBiChannel1CurrentConfig;
        private UniversalLabel labelBasicSetupBiChannel1CurrentConfigLabel;
        private AdvancedPanel panelBasicSetupBiChannel1CurrentConfig;
        private AdvancedPanel panelBasicSetupBiChannel2CurrentConfig;
        private UniversalLabel labelBasicSetupBiChannel2CurrentConfig;
        private UniversalLabel labelBasicSetupBiChannel2CurrentConfigLabel;
        private AdvancedPanel panelBasicSetupBiChannel3CurrentConfig;
        private UniversalLabel labelBasicSetupBiChannel3CurrentConfig;
        private UniversalLabel labelBasicSetupBiChannel3CurrentConfigLabel;
        private AdvancedPanel panelBasicSetupBiChannel4CurrentConfig;
        private UniversalLabel labelBasicSetupBiChannel4CurrentConfig;
        private UniversalLabel labelBasicSetupBiChannel4CurrentConfigLabel;
        private AdvancedPanel panelBasicSetupBiChannel5CurrentConfig;
        private UniversalLabel labelBasicSetupBiChannel5CurrentConfig;
        private UniversalLabel labelBasicSetupBiChannel5CurrentConfigLabel;
        private AdvancedPanel panelBasicSetupBiChannel6CurrentConfig;
        private UniversalLabel labelBasicSetupBiChannel6CurrentConfig;
        private UniversalLabel labelBasicSetupBiChannel6CurrentConfigLabel;
        private AdvancedPanel panelBasicSetupBiChannel7CurrentConfig;
        private UniversalLabel labelBasicSetupBiChannel7CurrentConfig;
        private UniversalLabel labelBasicSetupBiChannel7CurrentConfigLabel;
        private AdvancedPanel panelBasicSetupBiChannel8CurrentConfig;
        private UniversalLabel labelBasicSetupBiChannel8CurrentConfig;
        private UniversalLabel labelBasicSetupBiChannel8CurrentConfigLabel;
        private AdvancedPanel panelBasicSetupBiChannel9CurrentConfig;
        private UniversalLabel labelBasicSetupBiChannel9CurrentConfig;
        private UniversalLabel labelBasicSetupBiChannel9CurrentConfigLabel;
        private AdvancedPanel panelBasicSetupBiChannel10CurrentConfig;
        private UniversalLabel labelBasicSetupBiChannel10CurrentConfig;
        private UniversalLabel labelBasicSetupBiChannel10CurrentConfigLabel;
        private AdvancedPanel panelBasicSetupBiChannel11CurrentConfig;
        private UniversalLabel labelBasicSetupBiChannel11CurrentConfig;
        private UniversalLabel labelBasicSetupBiChannel11CurrentConfigLabel;
        private AdvancedPanel panelBasicSetupBiChannel12CurrentConfig;
        private UniversalLabel labelBasicSetupBiChannel12CurrentConfig;
        private UniversalLabel labelBasicSetupBiChannel12CurrentConfigLabel;
        /// <summary>
        /// The device-level current configuration is a ParameterSection separate from the Bi
        /// channel one, with labelBasicSetupCurrentCalteviaMode as its only declared value label.
        /// </summary>
        private ParameterSection sectionBasicSetupCurrentDeviceConfig;
        private UniversalLabel labelBasicSetupCurrentCalteviaMode;
        private DefaultWizardPage wizardpageDeviceMode;
        private ParameterSection sectionBasicSetupIdentNumber;
        private ParameterSection sectionBasicSetupDeviceMode;
        /// <summary>
        /// Device mode and ident number are each chosen through an EnumRadioGroup, and each group
        /// has its own ParameterSection.
        /// </summary>
        private EnumRadioGroup radiogroupBasicSetupDeviceMode;
        /// <summary>
        /// The device mode page and both Bi config pages each have their own DisabledMsg
        /// MessageArea. These are separate from messageareaDeviceSetupChannel4710DisabledHint,
        /// declared further down.
        /// </summary>
        private MessageArea messageareaBasicSetupDeviceModeDisabledMsg;
        private EnumRadioGroup radiogroupBasicSetupIdentNumber;
        private DefaultWizardPage wizardpageBiConfig1;
        private MessageArea messageareaBasicSetupBiConfig1DisabledMsg;
        /// <summary>
        /// Channels 1, 4, 7 and 10 each have their own ParameterSection with an enable checkbox and
        /// a sensor-on-time combobox. Channel 1 alone also has a mode combobox.
        /// </summary>
        private ParameterSection sectionBasicSetupBiChannel1;
        private BooleanCheckbox checkboxBasicSetupBiChannel1Enabled;
        private ParameterSection sectionBasicSetupBiChannel4;
        private BooleanCheckbox checkboxBasicSetupBiChannel4Enabled;
        private EnumCombobox comboboxBasicSetupBiChannel1Mode;
        private DefaultWizardPage wizardpageBiConfig2;
        private MessageArea messageareaBasicSetupBiConfig2DisabledMsg;
        private MessageArea messageareaDeviceSetupChannel4710DisabledHint;
        /// <summary>
        /// Declared with this section are panel, enable checkbox and label triples for channels 2,
        /// 3, 5, 6, 8, 9, 11 and 12. None of those channels has a sensor-on-time combobox.
        /// </summary>
        private ParameterSection sectionBasicSetupBiChannels2356891112;
        private AdvancedPanel panelBasicSetupBiChannel2Config;
        private BooleanCheckbox checkboxBasicSetupBiChannel2Enabled;
        private UniversalLabel labelBasicSetupBiChannel2ConfigLabel;
        private AdvancedPanel panelBasicSetupBiChannel3Config;
        private BooleanCheckbox checkboxBasicSetupBiChannel3Enabled;
        private UniversalLabel labelBasicSetupBiChannel3ConfigLabel;
        private AdvancedPanel panelBasicSetupBiChannel5Config;
        private BooleanCheckbox checkboxBasicSetupBiChannel5Enabled;
        private UniversalLabel labelBasicSetupBiChannel5ConfigLabel;
        private AdvancedPanel panelBasicSetupBiChannel6Config;
        private BooleanCheckbox checkboxBasicSetupBiChannel6Enabled;
        private UniversalLabel labelBasicSetupBiChannel6ConfigLabel;
        private AdvancedPanel panelBasicSetupBiChannel8Config;
        private BooleanCheckbox checkboxBasicSetupBiChannel8Enabled;
        private UniversalLabel labelBasicSetupBiChannel8ConfigLabel;
        private AdvancedPanel panelBasicSetupBiChannel9Config;
        private BooleanCheckbox checkboxBasicSetupBiChannel9Enabled;
        private UniversalLabel labelBasicSetupBiChannel9ConfigLabel;
        private AdvancedPanel panelBasicSetupBiChannel11Config;
        private BooleanCheckbox checkboxBasicSetupBiChannel11Enabled;
        private UniversalLabel labelBasicSetupBiChannel11ConfigLabel;
        private AdvancedPanel panelBasicSetupBiChannel12Config;
        private BooleanCheckbox checkboxBasicSetupBiChannel12Enabled;
        private UniversalLabel labelBasicSetupBiChannel12ConfigLabel;
        /// <summary>
        /// The two cycle-time sections carry the same name suffixes as the two channel groupings
        /// above. Each has two UniversalLabel fields and one ValueRangesBar.
        /// </summary>
        private ParameterSection sectionBasicSetupCycleTime14710;
        private UniversalLabel labelBasicSetupBiCycleTime14710;
        private UniversalLabel labelBasicSetupBiChannelMeasurementCycyleTime14710;
        private ValueRangesBar rangesbarBasicSetupBiCycleTime14710;
        private EnumCombobox comboboxBasicSetupBiChannel1SensorOnTime;
        private EnumCombobox comboboxBasicSetupBiChannel4SensorOnTime;
        private ParameterSection sectionBasicSetupBiChannel7;
        private BooleanCheckbox checkboxBasicSetupBiChannel7Enabled;
        private EnumCombobox comboboxBasicSetupBiChannel7SensorOnTime;
        private ParameterSection sectionBasicSetupBiChannel10;
        private BooleanCheckbox checkboxBasicSetupBiChannel10Enabled;
        private EnumCombobox comboboxBasicSetupBiChannel10SensorOnTime;
        private ParameterSection sectionBasicSetupBiCycleTime2356891112;
        private UniversalLabel labelBasicSetupBiCycleTime2356891112;
        private UniversalLabel labelBasicSetupBiChannelMeasurementCycyleTime2356891112;
        private ValueRangesBar rangesbarBasicSetupBiCycleTime2356891112;
        private ProgressWizardPage wizardpageReadConfig;
        private ProgressWizardPage wizardpageWriteConfig;
        private DefaultWizardPage wizardpageFailure;
        /// <summary>
        /// The only region with more than one DataPathProviderComponent: one is named for the
        /// wizard and one for the overview.
        /// </summary>
        private DataPathProviderComponent dataPathProviderBasicDeviceSetupWizard;
        private DataPathProviderComponent dataPathProviderBasicDeviceSetupOverview;

        #endregion

        #region Bi-channel configuration

        /// <summary>
        /// Bi-channel controls get their own DataPathProviderComponent, distinct from the wizard's
        /// two, even though the wizard also declares Bi channel controls.
        /// </summary>
        private DataPathProviderComponent dataPathProviderBiChannel;
        /// <summary>
        /// Four Bi tab pages are declared: General, Process data, Configuration and Diagnostics.
        /// All but Diagnostics have a matching AdvancedPanel field.
        /// </summary>
        private AdvancedTabPage tabpageBiChGeneral;

        #region General tab

        private AdvancedPanel panelBiChGeneral;
        private UniversalLabel labelBiChGeneralStRevs;

        /// <summary>
        /// The information section pairs IntegerTextbox fields for alert key and strategy with a
        /// StringTextbox for the tag. The Vc General tab repeats the same three types.
        /// </summary>
        private ParameterSection sectionBiChGeneralInformation;
        private IntegerTextbox textboxBiChGeneralFbAlertKey;
        private IntegerTextbox textboxBiChGeneralFbStrategy;
        private StringTextbox textboxBiChGeneralFbTag;

        /// <summary>
        /// Four IntegerTextbox fields cover the batch values, and the same four appear again for
        /// the Vc channel.
        /// </summary>
        private ParameterSection sectionBiChGeneralBatch;
        private IntegerTextbox textboxBiChGeneralBatchPhase;
        private IntegerTextbox textboxBiChGeneralBatchOperation;
        private IntegerTextbox textboxBiChGeneralBatchRup;
        private IntegerTextbox textboxBiChGeneralBatchId;

        #endregion

        #region Process data tab

        private AdvancedTabPage tabpageBiChProcessData;
        private AdvancedPanel panelBiChProcessData;

        /// <summary>
        /// Actual mode is a label while target mode is an EnumCombobox, so only the target has an
        /// input control. Vc process data uses the same split.
        /// </summary>
        private ParameterSection sectionBiChProcessDataSettings;
        private UniversalLabel labelBiChProcessDataActualMode;
        private EnumCombobox comboboxBiProcessDataTargetMode;

        private ParameterSection sectionBiChProcessDataOut;
        /// <summary>
        /// Output values come in three kinds, D, F and C, each with a value box, a status label, a
        /// limits combobox and a quality combobox. Only F uses a FloatTextbox; D and C use
        /// IntegerTextbox.
        /// </summary>
        private StandardControlTemplateManaged templateBiChProcessDataOut;
        private IntegerTextbox textboxBiChProcessDataOutDValue;
        private UniversalLabel labelBiChProcessDataOutDStatus;
        private UniversalLabel labelBiChProcessDataOutFStatus;
        private UniversalLabel labelBiChProcessDataOutCStatus;
        private IntegerTextbox textboxBiChProcessDataOutCValue;
        private FloatTextbox textboxBiChProcessDataOutFValue;
        /// <summary>
        /// The FSafe value is declared twice with different types: a FloatTextbox and an
        /// IntegerTextbox with a D suffix. One EnumCombobox for the FSafe type sits beside them.
        /// </summary>
        private FloatTextbox textboxBiChProcessDataFSafeValue;
        private IntegerTextbox textboxBiChProcessDataFSafeValueD;
        /// <summary>
        /// Simulation state for D and F is shown through BooleanPicturebox fields; C has none.
        /// </summary>
        private BooleanPicturebox pictureboxBiChProcessDataSimulateDEnabled;
        private BooleanPicturebox pictureboxBiChProcessDataSimulateFEnabled;
        private EnumCombobox comboboxBiChProcessDataOutDQuality;
        private EnumCombobox comboboxBiChProcessDataOutFLimits;
        private EnumCombobox comboboxBiChProcessDataOutFQuality;
        private EnumCombobox comboboxBiChProcessDataOutCLimits;
        private EnumCombobox comboboxBiChProcessDataOutCQuality;
        private EnumCombobox comboboxBiChProcessDataFSafeType;
        private EnumCombobox comboboxBiChProcessDataOutDLimits;
        /// <summary>
        /// Invert is a BooleanCheckbox, and a separate BooleanPicturebox carries the OutInverted
        /// name.
        /// </summary>
        private BooleanCheckbox checkboxBiChProcessDataInvert;
        private BooleanPicturebox pictureboxBiChProcessDataOutInverted;
        #endregion

        #region Configuration tab

        private AdvancedTabPage tabpageBiChConfiguration;
        private AdvancedPanel panelBiChConfiguration;

        private ParameterSection sectionBiChConfigurationSensor;
        private UniversalLabel labelBiChConfigurationSensorConfig;
        /// <summary>
        /// The sensor value repeats the D, F and C pattern with value boxes and status labels only.
        /// It has none of the limits and quality comboboxes of the process data output.
        /// </summary>
        private StandardControlTemplateManaged templateBiChConfigurationSensorValue;
        private IntegerTextbox textboxBiChConfigurationSensorValueD;
        private FloatTextbox textboxBiChConfigurationSensorValueF;
        private IntegerTextbox textboxBiChConfigurationSensorValueC;
        private UniversalLabel labelBiChConfigurationSensorValueFStatus;
        private UniversalLabel labelBiChConfigurationSensorValueCStatus;
        private UniversalLabel labelBiChConfigurationSensorValueDStatus;
        private StringTextbox textboxBiChConfigurationSensorManufacturer;
        private StringTextbox textboxBiChConfigurationSensorSerialNumber;
        private StringTextbox textboxBiChConfigurationSensorId;

        /// <summary>
        /// Wire check settings are a FlagsCheckboxGroup with its own DisabledMsg MessageArea.
        /// </summary>
        private FlagsCheckboxGroup checkboxgroupBiChConfigurationWireCheck;
        private MessageArea messageareaBiChConfigurationWireCheckDisabledMsg;

        #endregion

        #region Diagnostics tab

        /// <summary>
        /// Bi diagnostics has a ParameterSection and one DiagEventSwitchConfigurator for the sensor
        /// error, while the Vc diagnostics tab declares six.
        /// </summary>
        private AdvancedTabPage tabpageBiChDiagnostics;
        private ParameterSection sectionBiChDiagnosticsSettings;
        private DiagEventSwitchConfigurator diageventconfBiChDiagnosticsSensorError;

        #endregion

        #endregion

        #region V-Valve configuration

        /// <summary>
        /// Vc controls have their own DataPathProviderComponent, and the device diagnostics tab
        /// page is also declared inside this region.
        /// </summary>
        private DataPathProviderComponent dataPathProviderVcChannel;
        private AdvancedTabPage tabpageVcChGeneral;

        #region General tab

        private AdvancedPanel panelVcChGeneral;
        private UniversalLabel labelVcChGeneralStRevs;

        private ParameterSection sectionVcChGeneralInformation;
        private IntegerTextbox textboxVcChGeneralFbAlertKey;
        private IntegerTextbox textboxVcChGeneralFbStrategy;
        private StringTextbox textboxVcChGeneralFbTag;

        private ParameterSection sectionVcChGeneralBatch;
        private IntegerTextbox textboxVcChGeneralBatchPhase;
        private IntegerTextbox textboxVcChGeneralBatchOperation;
        private IntegerTextbox textboxVcChGeneralBatchRup;
        private IntegerTextbox textboxVcChGeneralBatchId;

        #endregion

        #region Diagnostics tab

        private AdvancedTabPage tabpageVcChDiagnostics;

        private AdvancedPanel panelVcChDiagnostics;
        private ParameterSection sectionVcChDiagnosticsSettings;
        private DiagEventSwitchConfigurator diageventconfVcChDiagnosticsValveStrokeLimitExceeded;
        private DiagEventSwitchConfigurator diageventconfVcChDiagnosticsValveElecError;
        private DiagEventSwitchConfigurator diageventconfVcChDiagnosticsSensorBElecError;
        private DiagEventSwitchConfigurator diageventconfVcChDiagnosticsSensorAElecError;
        private DiagEventSwitchConfigurator diageventconfVcChDiagnosticsValveMechWarning;
        private DiagEventSwitchConfigurator diageventconfVcChDiagnosticsValveMechError;

        /// <summary>
        /// Measured values pair four time labels with four DiagBar fields. A travel count label
        /// goes with a fifth DiagBar, which is declared last.
        /// </summary>
        private ParameterSection sectionVcChDiagnosticsMeasuredValues;
        private UniversalLabel labelVcChDiagnosticsTravelCount;
        private DiagBar barVcChDiagnosticsTravelTimeOpenClose;
        private DiagBar barVcChDiagnosticsTravelTimeCloseOpen;
        private DiagBar barVcChDiagnosticsBreakTimeCloseOpen;
        private DiagBar barVcChDiagnosticsBreakTimeOpenClose;
        private UniversalLabel labelVcChDiagnosticsTravelTimeCloseOpen;
        private UniversalLabel labelVcChDiagnosticsTravelTimeOpenClose;
        private UniversalLabel labelVcChDiagnosticsBreakTimeCloseOpen;
        private UniversalLabel labelVcChDiagnosticsBreakTimeOpenClose;
        private DiagBar barVcChDiagnosticsTravelCount;

        #endregion

        #region Monitoring tab

        private AdvancedTabPage tabpageVcChMonitoring;
        private AdvancedPanel panelVcChMonitoring;
        /// <summary>
        /// Three FlagsCheckboxGroup fields split the wire checks between sensor A, sensor B and the
        /// valve.
        /// </summary>
        private ParameterSection sectionVcChMonitoringWireChecks;
        private FlagsCheckboxGroup checkboxgroupVcChMonitoringSensorBWireChecks;
        private FlagsCheckboxGroup checkboxgroupVcChMonitoringSensorAWireChecks;
        private FlagsCheckboxGroup checkboxgroupVcChMonitoringValveWireChecks;

        /// <summary>
        /// Travel count monitoring pairs a limit IntegerTextbox and a count IntegerTextbox with a
        /// hint MessageArea and an enable checkbox.
        /// </summary>
        private ParameterSection sectionVcChMonitoringTravelCount;
        private IntegerTextbox textboxVcChMonitoringTravelCountLimit;
        private IntegerTextbox textboxVcChMonitoringTravelCount;
        private MessageArea messageareaVcChMonitoringTravelCountHint;
        private BooleanCheckbox checkboxVcChMonitoringTravelCountMonitoringEnabled;

        /// <summary>
        /// Break and travel time monitoring has a value IntegerTextbox and a tolerance
        /// IntegerTextbox for each direction, eight in all. The open-close travel time tolerance is
        /// the one declared apart, after the cyclic test fields.
        /// </summary>
        private ParameterSection sectionVcChMonitoringBreakTravelTimes;
        private IntegerTextbox textboxVcChMonitoringTravelTimeCloseOpenTol;
        private IntegerTextbox textboxVcChMonitoringTravelTimeCloseOpen;
        private IntegerTextbox textboxVcChMonitoringTravelTimeOpenClose;
        private IntegerTextbox textboxVcChMonitoringBreakTimeCloseOpenTol;
        private IntegerTextbox textboxVcChMonitoringBreakTimeCloseOpen;
        private IntegerTextbox textboxVcChMonitoringBreakTimeOpenCloseTol;
        private IntegerTextbox textboxVcChMonitoringBreakTimeOpenClose;
        private MessageArea messageareaVcChMonitoringTravelTimesHint;
        private BooleanCheckbox checkboxVcChMonitoringTimeMonitoringEnabled;


        /// <summary>
        /// The cyclic test time is entered through three IntegerUpDown fields for hours, minutes
        /// and seconds, held with one panel and one template.
        /// </summary>
        private ParameterSection sectionVcChMonitoringCyclicFunctionTest;
        private BooleanCheckbox checkboxVcChMonitoringCyclicTestEnabled;
        private StandardControlTemplateManaged templateVcChMonitoringCyclicTestTime;
        private AdvancedPanel panelVcChMonitoringCyclicTestTime;
        private IntegerUpDown updownVcChMonitoringCyclicTestHours;
        private IntegerUpDown updownVcChMonitoringCyclicTestSeconds;
        private IntegerUpDown updownVcChMonitoringCyclicTestMinutes;

        private IntegerTextbox textboxVcChMonitoringTravelTimeOpenCloseTol;
        #endregion

        #region Process data tab

        private AdvancedTabPage tabpageVcChProcessData;
        private AdvancedPanel panelVcChProcessData;

        private ParameterSection sectionVcChProcessDataSettings;
        private UniversalLabel labelVcChProcessDataActualMode;
        private EnumCombobox comboboxVcChProcessDataTargetMode;

        /// <summary>
        /// Process data output has four StandardControlTemplateManaged templates: Rcas out, Rcas
        /// in, OutD and set point. Each pairs a status label with an IntegerTextbox value, and the
        /// status and value fields of three of them carry Configuration in their names.
        /// </summary>
        private ParameterSection sectionVcChProcessDataOut;
        private StandardControlTemplateManaged templateVcChProcessDataRcasOut;
        private StandardControlTemplateManaged templateVcChProcessDataRcasIn;
        private UniversalLabel labelVcChConfigurationRcasOutStatus;
        private IntegerTextbox textboxVcChConfigurationRcasOutValue;
        private UniversalLabel labelVcChConfigurationRcasInStatus;
        private IntegerTextbox textboxVcChConfigurationRcasInValue;
        private StandardControlTemplateManaged templateVcChProcessDataOutD;
        private UniversalLabel labelVcChProcessDataOutDStatus;
        private IntegerTextbox textboxVcChProcessDataOutDValue;
        /// <summary>
        /// The Vc FSafe time is a FloatTextbox and the FSafe value an IntegerTextbox. The Bi
        /// channel instead has both a float and an integer FSafe value box.
        /// </summary>
        private FloatTextbox textboxVcChProcessDataFsafeTime;
        private IntegerTextbox textboxVcChProcessDataFsafeValue;
        private StandardControlTemplateManaged templateVcChProcessDataSetPoint;
        private UniversalLabel labelVcChConfigurationSetPointStatus;
        private IntegerTextbox textboxVcChConfigurationSetPointValue;
        private EnumCombobox comboboxVcChProcessDataFsafeType;

        /// <summary>
        /// Readback and check-back are separate sections. Check-back uses a FlagsStatusList, while
        /// readback uses two labels and two sensor templates.
        /// </summary>
        private ParameterSection sectionVcChProcessDataReadBack;
        private ParameterSection sectionVcChProcessDataCheckBack;
        private UniversalLabel labelVcChProcessDataReadbackStatus;
        private FlagsStatusList statuslistVcChProcessDataCheckBack;
        private UniversalLabel labelVcChProcessDataReadbackPosition;
        private EnumCombobox comboboxVcChProcessDataOutDLimits;
        private EnumCombobox comboboxVcChProcessDataOutDQuality;
        private BooleanCheckbox checkboxVcChProcessDataInvertOut;
        private BooleanPicturebox pictureboxVcChProcessDataOutDInverted;
       
        /// <summary>
        /// Each of the two readback sensors has three BooleanPicturebox fields, LB, SC and State,
        /// in its own template.
        /// </summary>
        private StandardControlTemplateManaged templateVcChProcessDataReadbackSensor2;
        private BooleanPicturebox pictureboxVcChProcessDataReadbackSensor2LB;
        private BooleanPicturebox pictureboxVcChProcessDataReadbackSensor2SC;
        private BooleanPicturebox pictureboxVcChProcessDataReadbackSensor2State;
        private StandardControlTemplateManaged templateVcChProcessDataReadbackSensor1;
        private BooleanPicturebox pictureboxVcChProcessDataReadbackSensor1LB;
        private BooleanPicturebox pictureboxVcChProcessDataReadbackSensor1SC;
        private BooleanPicturebox pictureboxVcChProcessDataReadbackSensor1State;
        /// <summary>
        /// Readback simulation state is a single BooleanPicturebox, not one per sensor.
        /// </summary>
        private BooleanPicturebox pictureboxVcChProcessDataReadbackSimulationEnabled;


        #endregion

        #region Configuration tab

        private AdvancedTabPage tabpageVcChConfiguration;
        private AdvancedPanel panelVcChConfiguration;

        /// <summary>
        /// Actuator and valve identification each use three StringTextbox fields: ID, manufacturer
        /// and serial.
        /// </summary>
        private ParameterSection sectionVcChConfigurationGeneral;
        private StringTextbox textboxVcChConfigurationActuatorSerial;
        private StringTextbox textboxVcChConfigurationActuatorManufacturer;
        private StringTextbox textboxVcChConfigurationActuatorId;
        private StringTextbox textboxVcChConfigurationValveSerial;
        private StringTextbox textboxVcChConfigurationValveManufacturer;
        private StringTextbox textboxVcChConfigurationValveId;
        private ParameterSection sectionVcChConfigurationSettings;
        private EnumCombobox comboboxVcChConfigurationActuatorAction;
        private EnumCombobox comboboxVcChConfigurationSensorUsage;
        /// <summary>
        /// Self-calibration pairs a status label with a CommandButton. This is a different button
        /// type from the AdvancedButton used for changing the basic setup configuration.
        /// </summary>
        private ParameterSection sectionVcChConfigurationSelfCalibration;
        private UniversalLabel labelVcChConfigurationSelfCalibStatus;
        private CommandButton buttonVcChConfigurationStartSelfCalib;

        #endregion

        #region Device diagnostics tab

        /// <summary>
        /// Declared inside the V-Valve region although named for the device. Its fields are a
        /// condensed-status EnumCombobox with a DisabledMsg MessageArea and two
        /// DiagEventSwitchConfigurator fields.
        /// </summary>
        private AdvancedTabPage tabpageDeviceDiagnostics;
        private ParameterSection sectionDeviceDiagnosticsSettings;
        private EnumCombobox comboboxDeviceDiagnosticsCondensedStatus;
        private MessageArea messageareaDeviceDiagnosticsCondensedStatusDisabledMsg;
        private DiagEventSwitchConfigurator diageventconfDeviceDiagnosticsHardwareError;
        private DiagEventSwitchConfigurator diageventconfDeviceDiagnosticsMemoryError;

        #endregion

        #endregion

        #region Device

        /// <summary>
        /// The Device region's own DataPathProviderComponent, declared beside the third
        /// AdvancedTabControl.
        /// </summary>
        private DataPathProviderComponent dataPathProviderDevice;
        private AdvancedTabControl tabcontrolDevice;

        #region Device information tab

        /// <summary>
        /// The identification section uses StringTextbox and IntegerTextbox fields, while the
        /// general section uses only UniversalLabel fields. textboxDeviceInformationTag is declared
        /// after those labels.
        /// </summary>
        private AdvancedTabPage tabpageDeviceInformation;
        private AdvancedPanel panelDeviceInformation;
        private ParameterSection sectionDeviceInformationIdentification;
        private StringTextbox textboxDeviceInformationInstallDate;
        private StringTextbox textboxDeviceInformationMessage;
        private StringTextbox textboxDeviceInformationDescriptor;
        private IntegerTextbox textboxDeviceInformationAlertKey;
        private IntegerTextbox textboxDeviceInformationStrategy;
        private ParameterSection sectionDeviceInformationGeneral;
        private UniversalLabel labelDeviceInformationPhybStRev;
        private UniversalLabel labelDeviceInformationSoftwareRev;
        private UniversalLabel labelDeviceInformationSerialNo;
        private UniversalLabel labelDeviceInformationManufacturer;
        private UniversalLabel labelDeviceInformationDeviceId;
        private StringTextbox textboxDeviceInformationTag;

        #endregion

        /// <summary>
        /// These change-config fields are declared in the Device region although named for the
        /// basic setup. The button is an AdvancedButton with its own panel and section.
        /// </summary>
        private ParameterSection sectionBasicSetupChangeConfig;
        private AdvancedButton buttonBasicSetupChangeConfig;
        private AdvancedPanel panelBasicSetupChangeConfig;

        #endregion

        #region Temporary task item switch data container

        /// <summary>
        /// Holds one TaskItemSwitchEventArgs at a time and starts null, so storing a new one
        /// replaces any earlier value.
        /// </summary>
        private PrireLin.Components.GUI.NativeControls.XPExplorerBar.TaskItemSwitchEventArgs cachedTaskItemSwitchEventArgs;

        #endregion

        #region Observers

		/// <summary>
		/// A general Observer, kept separate from basicSetupObserver below. Both start null.
		/// </summary>
		private PrireLin.Frameworks.GUIBase.Observer observer;

        private PrireLin.Frameworks.GUIBase.Observer basicSetupObserver;

        #endregion

        #region Miscellaneous

        /// <summary>
        /// A single EnumerationListValue that stays null until assigned.
        /// </summary>
        private PrireLin.DataTypes.EnumerationListValue diagEnumList;

        /// <summary>
        /// Starts false for every new form instance; the explicit false equals the bool default.
        /// </summary>
        private bool calteviaModeInitialized = false;

        #region Message Template definitions

        private PrireLin.Components.GUI.NativeControls.MessageArea.MessageTemplate msgTemplateHwWriteProtection;
        private PrireLin.Components.GUI.NativeControls.MessageArea.MessageTemplate msgTemplateWriteLock;
        /// <summary>
        /// Despite its msgTemplate prefix, this field is typed MessageCommand, not MessageTemplate
        /// like the two fields above it.
        /// </summary>
        private PrireLin.Components.GUI.NativeControls.MessageArea.MessageCommand msgTemplateWriteLockUnlockCmd;

        #endregion

        #endregion 

		#endregion
	}
}

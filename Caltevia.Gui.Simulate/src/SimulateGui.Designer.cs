namespace Caltevia.Gui.Simulate
{
    using System.ComponentModel;
    using System.Windows.Forms;
    using PrireLin.Components.GUI.NativeControls;
    using PrireLin.Components.GUI.NativeControls.MessageArea;
    using PrireLin.Components.GUI.NativeControls.XPExplorerBar;
    using PrireLin.Frameworks.GUIBase;
    using PrireLin.Frameworks.GUIBase.BaseControls;
    using PrireLin.Frameworks.GUIBase.StandardControls;
    using PrireLin.Frameworks.GUIBase.StandardControls.Components;
    using Caltevia.Gui.Online;

    #pragma warning disable 0414, 168, 1591
    public partial class SimulateGui : BaseForm
    {
        private IContainer components;
        private ActionArea actionArea;
        private TaskPane taskpaneNavigation;
        private Expando expandoMenu;
        private CollapsibleSplitter splitterMain;
        private DataPathProviderComponent dataPathProviderBiChannel;
        private DataPathProviderComponent dataPathProviderVcChannel;
        private IdentificationAreaOnline identificationAreaOnline;
        private AdvancedPanel panelVcChannel;
        private AdvancedPanel panelBiChannel;
        private AdvancedPanel panelBiChannelLayout;
        private ParameterSection sectionBiChannelSimulation;
        private ParameterSection sectionBiChannelOut;
        private ParameterSection sectionBiChannelTargetMode;
        private EnumCombobox comboboxBiChTargetModeTargetMode;
        private UniversalLabel labelBiChTargetModeActualMode;
        private EnumCombobox comboboxBiChOutOutFLimits;
        private EnumCombobox comboboxBiChOutOutFQuality;
        private FloatTextbox textboxBiChOutOutFValue;
        private EnumCombobox comboboxBiChOutOutDLimits;
        private EnumCombobox comboboxBiChOutOutDQuality;
        private IntegerTextbox textboxBiChOutOutDValue;
        private EnumCombobox comboboxBiChSimulationSimulateFLimits;
        private EnumCombobox comboboxBiChSimulationSimulateFQuality;
        private FloatTextbox textboxBiChSimulationSimulateFValue;
        private EnumCombobox comboboxBiChSimulationSimulateDLimits;
        private EnumCombobox comboboxBiChSimulationSimulateDQuality;
        private IntegerTextbox textboxBiChSimulationSimulateDValue;
        private BooleanCheckbox checkboxBiChSimulationSimulateFEnabled;
        private BooleanCheckbox checkboxBiChSimulationSimulateDEnabled;
        private UniversalLabel labelBiChOutOutDStatus;
        private UniversalLabel labelBiChOutOutFStatus;
        private EnumCombobox comboboxBiChOutOutCLimits;
        private EnumCombobox comboboxBiChOutOutCQuality;
        private UniversalLabel labelBiChOutOutCStatus;
        private IntegerTextbox textboxBiChOutOutCValue;
        private MessageArea messageareaBiChOutManualHint;
        private MessageArea messageareaBiChSimulationAutoHint;
        private AdvancedPanel panelVcChannelLayout;
        private ParameterSection sectionVcChTargetMode;
        private UniversalLabel labelVcChTargetModeActualMode;
        private EnumCombobox comboboxVcChTargetModeTargetMode;
        private ParameterSection sectionVcChOut;
        private EnumCombobox comboboxVcChOutOutDLimits;
        private EnumCombobox comboboxVcChOutOutDQuality;
        private UniversalLabel labelVcChOutOutDStatus;
        private IntegerTextbox textboxVcChOutOutDValue;
        private MessageArea messageareaVcChOutManualHint;
        private ParameterSection sectionVcChSimulation;
        private MessageArea messageareaVcChSimulationAutoHint;
        private StandardControlTemplateManaged templateVcChSimulationSensor1;
        private EnumCombobox comboboxVcChSimulationPosition;
        private StandardControlTemplateManaged templateVcChSimulationSensor2;
        private BooleanCheckbox checkboxVcChSimulationEnabled;
        private BooleanCheckbox checkboxVcChSimulationSensor2LeadBreak;
        private BooleanCheckbox checkboxVcChSimulationSensor2ShortCircuit;
        private BooleanCheckbox checkboxVcChSimulationSensor2State;
        private BooleanCheckbox checkboxVcChSimulationSensor1ShortCircuit;
        private BooleanCheckbox checkboxVcChSimulationSensor1State;
        private BooleanCheckbox checkboxVcChSimulationSensor1LeadBreak;
        private EnumCombobox comboboxVcChSimulationLimits;
        private EnumCombobox comboboxVcChSimulationQuality;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
    #pragma warning restore 0414, 168, 1591
}

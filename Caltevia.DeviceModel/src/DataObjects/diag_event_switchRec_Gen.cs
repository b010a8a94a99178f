using PrireLin.Frameworks.BaseModules;
using PrireLin.Frameworks.DataObjects;
using PrireLin.Frameworks.DataObjects.RulesAndDependencies;
using BrinoLin.BasicDataTypes;
using BrinoLin.Infrastructure.DesignByContract;
[assembly: System.CLSCompliant(false)]

namespace Caltevia.DeviceModel.DataObjects
{
    /// <summary>
    /// Template base for diagnosis  code block.
    /// </summary>
    [ApplyTo("Diagnosis", typeof(PersistentAttribute))]
    [ApplyTo("Diagnosis", typeof(ApplicablePropagationInhibitedAttribute))]
    [ApplyTo("Diagnosis", typeof(DAWritableAttribute))]
    [ApplyTo("Status", typeof(PersistentAttribute))]
    [ApplyTo("Status", typeof(DAWritableAttribute))]
    [ApplyTo("Status", typeof(ApplicablePropagationInhibitedAttribute))]
    public class Diag_Status_Link_Template_Base
        : PrireLin.Frameworks.DataObjects.ProtocolSpecific.Obtanor.Diag_Status_Link
    {
        /// <summary>
        /// Caption for this diagnosis and status pair; derived templates give it a constant default
        /// or a mode-dependent dependency.
        /// </summary>
        [NoConstraints]
        public LocalizedStringDataObject ContainerLabel;

        /// <summary>
        /// Session-only text that follows the Diagnosis entry's applicability even when inhibited,
        /// so the hint can be shown exactly when the Diagnosis and Status controls are hidden.
        /// </summary>
        [NoConstraints]
        [SessionOnlyDataObject]
        [SourceSynchronizedForwarder("Diagnosis", IgnoreApplicableState = true)]
        [ConstantLocalizedStringDefault("Caltevia.DeviceModel.Strings", "PhysicalBlock.DIAG_EVENT_SWITCH.DisabledHintGeneric", "2398efa2-d669-4fcb-8bb0-5183048d678b", "Settings available in Condensed diagnostic mode only.", "Text shown in diagnosis settings control when classic mode is set and therefore settings controls are hidden")]
        public LocalizedStringDataObject SettingsDisabledHint;
    }

    /// <summary>
    /// Template base for diagnosis status entries that appear in the device settings in case diagnostic condensed is selected.    /// </summary>
    [ApplyTo("SettingsDisabledHint", typeof(ApplicableIfArgumentsAndParametersUnequalAttribute), EConstraintDependencyUsage.Both, "^.^.COND_STATUS_DIAG", 1)]
    [ApplyTo("Diagnosis", typeof(DynamicEnumerationDefaultAttribute), 3)]   // Diagnosis default is OFF
    [ApplyTo("Status", typeof(DynamicEnumerationDefaultAttribute), 4)]      // Status default is ON_APPLICATION_SPECIFIC
    [ApplyTo("Status", typeof(ApplicableIfArgumentsAndParametersEqualAttribute), EConstraintDependencyUsage.Both, "^.^.COND_STATUS_DIAG", 1)]
    [ApplyTo("Diagnosis", typeof(ApplicableIfArgumentsAndParametersEqualAttribute), EConstraintDependencyUsage.Both, "^.^.COND_STATUS_DIAG", 1)]
    public class Diag_Status_Link_Template_Dev : Diag_Status_Link_Template_Base
    {
    }

    /// <summary>
    /// Template base for diagnosis status entries that apply to channels and are depending on the module and mode (bi/single).
    /// </summary>
    [ApplyTo("SettingsDisabledHint", typeof(ApplicableIfArgumentsAndParametersUnequalAttribute), EConstraintDependencyUsage.Both, "^.^.^.COND_STATUS_DIAG", 1)]
    [ApplyTo("Diagnosis", typeof(ApplicableIfArgumentsAndParametersEqualAttribute), EConstraintDependencyUsage.Both, "^.^.^.COND_STATUS_DIAG", 1)]   // Diagnosis settings are only present in condensed mode
    [ApplyTo("Status", typeof(ApplicableIfArgumentsAndParametersEqualAttribute), EConstraintDependencyUsage.Both, "^.^.^.COND_STATUS_DIAG", 1)]      // Status settings are only present in condensed mode
    public class Diag_Status_Link_Template_Channel : Diag_Status_Link_Template_Base
    {
    }

    /// <summary>
    /// Template for diagnosis status entries that apply to the channel. Entry is visible in caltevia-1-channel and in caltevia-2-channel (mode single).
    /// Default settings are Diagnosis.OFF and Status.ON_APPLICATION_SPECIFIC.
    /// </summary>
    [ApplyTo("Status", typeof(DynamicEnumerationDefaultAttribute), 4)]      // Status default is ON_APPLICATION_SPECIFIC
    [ApplyTo("Diagnosis", typeof(DynamicEnumerationDefaultAttribute), 3)]   // Diagnosis default is OFF
    public class Diag_Status_Link_Template_Channel1 : Diag_Status_Link_Template_Channel
    {
    }

    /// <summary>
    /// Template for diagnosis status entries that apply to the channel. Entry is visible in caltevia-2-channel and in caltevia-4-channel (mode bi).
    /// Default settings are Diagnosis.OFF and Status.ON_DEVICE_SPECIFIC. This is for channel related links.
    /// </summary>
    [ApplyTo("Status", typeof(DynamicEnumerationDefaultAttribute), 0)]  // Status default is ON_DEVICE_SPECIFIC
    [ApplyTo("Diagnosis", typeof(DynamicEnumerationDefaultAttribute), 3)]   // Diagnosis default is OFF
    public class Diag_Status_Link_Template_Channel2 : Diag_Status_Link_Template_Channel
    {
    }

    /// <summary>
    /// Template for diagnosis status entries that apply to the channel. Entry is visible in caltevia-2-channel and in caltevia-4-channel (mode bi).
    /// Default settings are Diagnosis.ON_APPLICATION_SPECIFIC and Status.ON_DEVICE_SPECIFIC. This is for channel limitation related links.
    /// </summary>
    [ApplyTo("Status", typeof(DynamicEnumerationDefaultAttribute), 0)]  // Status default is ON_DEVICE_SPECIFIC
    [ApplyTo("Diagnosis", typeof(DynamicEnumerationDefaultAttribute), 1)]   // Diagnosis default is ON_APPLICATION_SPECIFIC
    public class Diag_Status_Link_Template_Channel3 : Diag_Status_Link_Template_Channel
    {
    }


    /// <summary>
    /// Dependency class for sensor wire error container label (module level).
    /// </summary>
    internal class SensorWireErrorContainerLabelDependencyA
        : ArgumentListeningDependencyBase<LocalizedStringDataObject, NonExtendableEnumerationDataObject>
    {
        /// <summary>
        /// Sets the container label depending on the device mode (bi mode or single mode).
        /// </summary>
        /// <param name="sender"></param>
        public override void Calculate(object sender)
        {
            // Bi mode shares one wire-error entry per channel, so the label drops the sensor
            // letter; every other mode value, including unknown ones, gets the "Sensor A" label.
            if (Argument1.Value == (int)ECalteviaMode.BI)
            {
                // Generic label used in bi mode.
                TargetObject.Value = new LocalizedStringValue("Caltevia.DeviceModel.Strings", "PhysicalBlock.DIAG_EVENT_SWITCH.DIA_EXT_Cx_SENSOR_A_EL_ERROR.LabelBiMode", "4cf5f768-5f44-4d3d-a16f-77b0f8e9940d", "Sensor wire error", ".");
            }
            else
            {
                // Label naming sensor A, used whenever the mode is not bi.
                TargetObject.Value = new LocalizedStringValue("Caltevia.DeviceModel.Strings", "PhysicalBlock.DIAG_EVENT_SWITCH.DIA_EXT_Cx_SENSOR_A_EL_ERROR.Label", "56cc94e8-de4b-4af2-9fb0-7ecb83ccb3aa", "Sensor A wire error", ".");
            }
        }

    }
}

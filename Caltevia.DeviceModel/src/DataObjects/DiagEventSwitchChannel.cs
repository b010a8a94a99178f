/*
 * Groups the seven diagnosis links of one channel, and DiagEventSwitchRecord holds an array of
 * these and packs each link into one byte of that channel's block. Each link is a nested template
 * class that adds only a ContainerLabel rule on top of a Channel1, Channel2 or Channel3 template.
 * Those templates set the Diagnosis and Status defaults, and make both applicable only while
 * COND_STATUS_DIAG three levels up equals 1. Field order matches the byte order the record uses,
 * from the valve mechanical error first to the sensor wire error last.
 */
using PrireLin.Frameworks.BaseModules;
using PrireLin.Frameworks.DataObjects;
using PrireLin.Frameworks.DataObjects.RulesAndDependencies;
using BrinoLin.BasicDataTypes;
using BrinoLin.Infrastructure.DesignByContract;

namespace Caltevia.DeviceModel.DataObjects
{
    /// <summary>
    /// Data object container for diagnosis definitions for the single channel. This is exchangeable for channel and
    /// module generation.
    /// </summary>
    public class DiagEventSwitchChannel : PrireLin.Frameworks.DataObjects.DataObjectContainerBase
    {
        /// <summary>
        /// Built on the Channel2 template, so Status defaults to 0 and Diagnosis to 3.
        /// </summary>
        [ApplyTo("ContainerLabel", typeof(ConstantLocalizedStringDefaultAttribute), "Caltevia.DeviceModel.Strings", "PhysicalBlock.DIAG_EVENT_SWITCH.DIA_EXT_Cx_VALVE_MECH_ERROR.Label", "aed692ff-9760-4533-b96b-9708eb83d5e1", "Valve mechanical error", ".")]
        public class DIA_EXT_Cx_VALVE_MECH_ERROR_Templ
            : Diag_Status_Link_Template_Channel2
        {
        }
        /// <summary>
        /// Packed at offset+0 of the channel block, high nibble Diagnosis, low nibble Status.
        /// </summary>
        public DIA_EXT_Cx_VALVE_MECH_ERROR_Templ DIA_EXT_Cx_VALVE_MECH_ERROR;

        /// <summary>
        /// Built on the Channel3 template, unlike the error above, so Status defaults to 0 but
        /// Diagnosis to 1.
        /// </summary>
        [ApplyTo("ContainerLabel", typeof(ConstantLocalizedStringDefaultAttribute), "Caltevia.DeviceModel.Strings", "PhysicalBlock.DIAG_EVENT_SWITCH.DIA_EXT_Cx_VALVE_MECH_WARNING.Label", "cecb70db-62fa-43e0-846c-24766cfe1937", "Valve mechanical warning", ".")]
        public class DIA_EXT_Cx_VALVE_MECH_WARNING_Templ
            : Diag_Status_Link_Template_Channel3
        {
        }
        /// <summary>
        /// Packed at offset+1 of the channel block.
        /// </summary>
        public DIA_EXT_Cx_VALVE_MECH_WARNING_Templ DIA_EXT_Cx_VALVE_MECH_WARNING;

        /// <summary>
        /// Built on the Channel2 template, with the same defaults as the mechanical error.
        /// </summary>
        [ApplyTo("ContainerLabel", typeof(ConstantLocalizedStringDefaultAttribute), "Caltevia.DeviceModel.Strings", "PhysicalBlock.DIAG_EVENT_SWITCH.DIA_EXT_Cx_VALVE_EL_ERROR.Label", "b0a36651-d6b6-4c6c-911b-aec9a4334b7b", "Valve wire error", ".")]
        public class DIA_EXT_Cx_VALVE_EL_ERROR_Templ
            : Diag_Status_Link_Template_Channel2
        {
        }
        /// <summary>
        /// Packed at offset+2 of the channel block.
        /// </summary>
        public DIA_EXT_Cx_VALVE_EL_ERROR_Templ DIA_EXT_Cx_VALVE_EL_ERROR;

        /// <summary>
        /// Built on the Channel3 template, with the same defaults as the mechanical warning.
        /// </summary>
        [ApplyTo("ContainerLabel", typeof(ConstantLocalizedStringDefaultAttribute), "Caltevia.DeviceModel.Strings", "PhysicalBlock.DIAG_EVENT_SWITCH.DIA_EXT_Cx_VALVE_STROKE_LIMIT_EXCEEDED.Label", "6575e6cd-06c2-4c0b-b570-147580d3a1fd", "Stroke count limit exceeded", ".")]
        public class DIA_EXT_Cx_VALVE_STROKE_LIMIT_EXCEEDED_Templ
            : Diag_Status_Link_Template_Channel3
        {
        }
        /// <summary>
        /// Packed at offset+3 of the channel block.
        /// </summary>
        public DIA_EXT_Cx_VALVE_STROKE_LIMIT_EXCEEDED_Templ DIA_EXT_Cx_VALVE_STROKE_LIMIT_EXCEEDED;

        /// <summary>
        /// Label is recalculated from CALTEVIA_MODE three levels up, since the wording changes between
        /// bi mode and single mode.
        /// </summary>
        [ApplyTo("ContainerLabel", typeof(DependencyAttribute), typeof(SensorWireErrorContainerLabelDependencyA), EConstraintDependencyUsage.Both, "^.^.^.CALTEVIA_MODE")]
        public class DIA_EXT_Cx_SENSOR_A_EL_ERROR_Templ
            : Diag_Status_Link_Template_Channel1
        {
        }

        /// <summary>
        /// Packed at offset+4 of the channel block; the Channel1 template gives Status a default of
        /// 4 and Diagnosis a default of 3.
        /// </summary>
        public DIA_EXT_Cx_SENSOR_A_EL_ERROR_Templ DIA_EXT_Cx_SENSOR_A_EL_ERROR;

        /// <summary>
        /// Label depends on CALTEVIA_MODE in the same way as sensor A.
        /// </summary>
        [ApplyTo("ContainerLabel", typeof(DependencyAttribute), typeof(SensorWireErrorContainerLabelDependencyB), EConstraintDependencyUsage.Both, "^.^.^.CALTEVIA_MODE")]
        public class DIA_EXT_Cx_SENSOR_B_EL_ERROR_Templ
            : Diag_Status_Link_Template_Channel1
        {
        }
        /// <summary>
        /// Packed at offset+5, with the same Channel1 defaults as sensor A.
        /// </summary>
        public DIA_EXT_Cx_SENSOR_B_EL_ERROR_Templ DIA_EXT_Cx_SENSOR_B_EL_ERROR;

        /// <summary>
        /// Keeps a constant label whatever CALTEVIA_MODE holds, unlike sensors A and B, and uses
        /// the Channel1 defaults.
        /// </summary>
        [ApplyTo("ContainerLabel", typeof(ConstantLocalizedStringDefaultAttribute), "Caltevia.DeviceModel.Strings", "PhysicalBlock.DIAG_EVENT_SWITCH.DIA_EXT_Cx_SENSOR_EL_ERROR.Label", "7cfece7a-9a49-4bff-8291-6f10fdffcd3a", "Sensor wire error", ".")]
        public class DIA_EXT_Cx_SENSOR_EL_ERROR_Templ
            : Diag_Status_Link_Template_Channel1
        {
        }
        /// <summary>
        /// Packed at offset+6, the last byte the record writes in each channel block.
        /// </summary>
        public DIA_EXT_Cx_SENSOR_EL_ERROR_Templ DIA_EXT_Cx_SENSOR_EL_ERROR;


    }
}

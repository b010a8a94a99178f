/*
 * Describes one channel of a diagnostic event switch as a container of four diagnostic status
 * links. Each link is a field whose nested template type only adds a localized container label to
 * a shared link template.
 */
using PrireLin.Frameworks.DataObjects;
using PrireLin.Frameworks.DataObjects.RulesAndDependencies;
using PrireLin.Frameworks.DataObjects.Filters;
using PrireLin.Services.ProtocolSpecific.Obtanor;

namespace RalveZo.DeviceModel.DataObjects
{
    public class DiagEventSwitchChannel : DataObjectContainerBase
    {
        /// <summary>
        /// Label arguments are resource namespace, id, uuid, default text and ".", in the same
        /// order the LocalizedStringValue constructor takes them in TaggedChannelNameDependency.
        /// This template and the EXE_CAL one derive from Diag_Status_Link_Template_Channel2, the
        /// other two from Channel1.
        /// </summary>
        [ApplyTo("ContainerLabel", typeof(ConstantLocalizedStringDefaultAttribute),
            "RalveZo.DeviceModel.Strings", "PhysicalBlock.DIAG_EVENT_SWITCH.DIA_EXT_Cx_DISABLED.Label", "80b369fb-3dbf-4d4a-b514-f5e349954f55",
            "DIA_EXT_Cx_DISABLED", ".")]
        public class DIA_EXT_Cx_DISABLED_templ : Diag_Status_Link_Template_Channel2
        {

        }

        [ApplyTo("ContainerLabel", typeof(ConstantLocalizedStringDefaultAttribute),
            "RalveZo.DeviceModel.Strings", "PhysicalBlock.DIAG_EVENT_SWITCH.DIA_EXT_Cx_SENSOR_CONNECTION_ERROR.Label", "1c627bd6-97fe-4b27-86e1-9aa6cbd80c0d",
            "DIA_EXT_Cx_SENSOR_CONNECTION_ERROR", ".")]
        public class DIA_EXT_Cx_SENSOR_CONNECTION_ERROR_templ : Diag_Status_Link_Template_Channel1
        {

        }

        [ApplyTo("ContainerLabel", typeof(ConstantLocalizedStringDefaultAttribute),
            "RalveZo.DeviceModel.Strings", "PhysicalBlock.DIAG_EVENT_SWITCH.DIA_EXT_Cx_SENSOR_RANGE_ERROR.Label", "65848318-499a-4044-b3da-25c514e93eb9",
            "DIA_EXT_Cx_RANGE_ERROR", ".")]
        public class DIA_EXT_Cx_SENSOR_RANGE_ERROR_templ : Diag_Status_Link_Template_Channel1
        {

        }

        [ApplyTo("ContainerLabel", typeof(ConstantLocalizedStringDefaultAttribute),
            "RalveZo.DeviceModel.Strings", "PhysicalBlock.DIAG_EVENT_SWITCH.DIA_EXT_Cx_EXE_CAL.Label", "9afb7337-3b93-4a58-b75c-49f3901a15e0",
            "DIA_EXT_Cx_EXE_CAL", ".")]
        public class DIA_EXT_Cx_EXE_CAL_templ : Diag_Status_Link_Template_Channel2
        {
 
        }

        /// <summary>
        /// Each link is reached by its field name. The field's type is the matching nested
        /// template, so its label and base template go with it.
        /// </summary>
        public DIA_EXT_Cx_DISABLED_templ DIA_EXT_Cx_DISABLED;
        public DIA_EXT_Cx_EXE_CAL_templ DIA_EXT_Cx_EXE_CAL;
        public DIA_EXT_Cx_SENSOR_CONNECTION_ERROR_templ DIA_EXT_Cx_SENSOR_CONNECTION_ERROR;
        public DIA_EXT_Cx_SENSOR_RANGE_ERROR_templ DIA_EXT_Cx_SENSOR_RANGE_ERROR;
    }
}

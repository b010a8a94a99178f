/*
 * Declares the MBP master settings as device parameters bound by attributes, with no methods of
 * their own. The enumeration fields hold a U8 device value widened to I32 and offer the choices of
 * their list providers. The U8 fields are bounded by MinMaxConstraint with the given minimum,
 * maximum and default. Three record fields carry the watchdog, master and cycle settings. Every
 * field uses a static refresh type, and several are read back after each write.
 */
using PrireLin.Frameworks.DataObjects;
using PrireLin.Frameworks.DataObjects.Filters;
using PrireLin.Frameworks.DataObjects.RulesAndDependencies;
using PrireLin.Services.Implementation.Application.Communication;
using DeviceModelCommunicationService = PrireLin.Services.Implementation.Application.Communication.DeviceModelCommunicationService;
using PrireLin.Services.Units;
using Zenlavex.Components.DeviceModel.DataObjects;
using Zenlavex.Components.DeviceModel.RulesAndDependencies;

namespace Zenlavex.Components.DeviceModel.Container
{
    public class MbpMasterSettingsContainer : DataObjectContainerBase
    {
        /// <summary>
        /// Written to the device and then read back. The U8 device value is shown as I32 through
        /// the choices of RetriesEnumList, and default entry 1 applies. The MayFail and RefreshType
        /// entries go into the communication context. The dependency takes the SystemDiagnosis
        /// DIAGNOSIS object as its argument.
        /// </summary>
        [DeviceParameterWritable(ImplicitReadAfterWrite = true)]
        [DynamicHelp("Sk3DeviceModel.Strings", "RetryLimit_Help", "9c16ae57-25dc-4ff5-be3f-5e15601196cb", "Retry limit for the PA masters", "MBP Master Device Model Parameter")]
        [ConstantEnumerationListProvider(typeof(RetriesEnumList))]
        [ConstantDeviceFilter(typeof(U8ToI32))]
        [DAWritable]
        [ConstantLabel("Sk3DeviceModel.Strings", "RetryLimit", "6af959ea-2090-4683-b6f1-8965946136f5", "PA Retry Limit", "MBP Master Device Model Parameter")]
        [NoConstraints]
        [ConstantEnumerationDefault(1)]
        [Persistent]
        [NonExistingArgumentTolerantDependency(typeof(CyclicParameterWriteProtectedDependency), new string[] { "^.SystemDiagnosis.DIAGNOSIS" })]
        [ConstantContextEntry("RefreshType", DeviceModelCommunicationService.CommunicationContext.RefreshType.Static)]
        [ConstantContextEntry("MayFail", true)]
        public NonExtendableEnumerationDataObject RETRY_LIMIT;

        /// <summary>
        /// Record that is written and then read back, with the same MayFail and static refresh
        /// entries as RETRY_LIMIT.
        /// </summary>
        [DeviceParameterWritable(ImplicitReadAfterWrite = true)]
        [ConstantContextEntry("MayFail", true)]
        [ConstantContextEntry("RefreshType", DeviceModelCommunicationService.CommunicationContext.RefreshType.Static)]
        public MbpMasterWatchdogRecord WATCHDOG;

        /// <summary>
        /// Values from 0 to 124 are accepted, checked by MinMaxConstraint, and the default is 1.
        /// Per its help text the backup sits at address + 1, so 124 puts it at 125, and a new
        /// address counts only after a power-cycle.
        /// </summary>
        [ConstantContextEntry("RefreshType", DeviceModelCommunicationService.CommunicationContext.RefreshType.Static)]
        [ConstantHelp("Sk3DeviceModel.Strings", "MasterAddress_Help", "9804a150-384c-44a0-be6d-b2d94c2bfc98", "Address of the primary Master. Backup is address + 1. New address is valid after a power-cycle.", "MBP Master Device Model Parameter")]
        [Persistent]
        [ConstantU8Default(1)]
        [ConstantU8Min(0)]
        [DAWritable]
        [ConstantLabel("Sk3DeviceModel.Strings", "MasterAddress", "a361508a-be35-4528-af04-a3839b9294c8", "PA Master Address", "MBP Master Device Model Parameter")]
        [Constraint(typeof(MinMaxConstraint))]
        [DeviceParameterWritable]
        [ConstantU8Max(124)]
        public U8DataObject MASTER_ADDRESS;

        /// <summary>
        /// Written without an implicit read-back, unlike WATCHDOG.
        /// </summary>
        [DeviceParameterWritable]
        [ConstantContextEntry("RefreshType", DeviceModelCommunicationService.CommunicationContext.RefreshType.Static)]
        public MbpMasterParameterRecord MASTER_PARAMETER;

        [ConstantContextEntry("RefreshType", DeviceModelCommunicationService.CommunicationContext.RefreshType.Static)]
        [DeviceParameterWritable]
        public MbpCycleParameterRecord CYCLE_PARAMETER;

        /// <summary>
        /// minTsdr in bit times, limited to 3 to 100, with a default of 11.
        /// </summary>
        [ConstantU8Min(3)]
        [ConstantU8Max(100)]
        [ConstantContextEntry("RefreshType", DeviceModelCommunicationService.CommunicationContext.RefreshType.Static)]
        [ConstantLabel("Sk3DeviceModel.Strings", "ResponderParameter", "7fbc68a6-795c-428c-8edc-c9a713d7d571", "Responder minTsdr", "MBP Master Device Model Parameter")]
        [ConstantHelp("Sk3DeviceModel.Strings", "ResponderParameter_Help", "b72998ed-2ebf-4066-8de2-cee38aae5a61", "OBTANOR responder minTsdr value", "MBP Master Device Model Parameter")]
        [Constraint(typeof(MinMaxConstraint))]
        [DeviceParameterWritable]
        [DAWritable]
        [Persistent]
        [ConstantU8Default(11)]
        [ConstantUnit(UnitEnum.BitTime)]
        public U8DataObject RESPONDER_PARAMETER;

        /// <summary>
        /// Same pattern as RETRY_LIMIT, but with the choices of EnabledSegmentsEnumList and default
        /// entry 4. It is also persistent, read back after each write, and carries the same
        /// dependency argument.
        /// </summary>
        [ConstantContextEntry("MayFail", true)]
        [NoConstraints]
        [ConstantLabel("Sk3DeviceModel.Strings", "NumMbpSegments", "86961e4a-9fe5-4f16-8d9c-14825faa43ba", "Activated PA segments", "System device model parameter")]
        [ConstantEnumerationListProvider(typeof(EnabledSegmentsEnumList))]
        [DAWritable]
        [DeviceParameterWritable(ImplicitReadAfterWrite = true)]
        [DynamicHelp("Sk3DeviceModel.Strings", "NumMbpSegments_Help", "d48aa11f-60d2-44a9-aa76-eec26935d028", "Number of activated PA segments", "System device model parameter")]
        [ConstantDeviceFilter(typeof(U8ToI32))]
        [ConstantEnumerationDefault(4)]
        [ConstantContextEntry("RefreshType", DeviceModelCommunicationService.CommunicationContext.RefreshType.Static)]
        [Persistent]
        [NonExistingArgumentTolerantDependency(typeof(CyclicParameterWriteProtectedDependency), new string[] { "^.SystemDiagnosis.DIAGNOSIS" })]
        public NonExtendableEnumerationDataObject NUM_MBP_SEGMENTS;
    }
}

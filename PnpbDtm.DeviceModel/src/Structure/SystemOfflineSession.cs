/*
 * Offline session data for this device model, adding a device type string and the topology
 * management container. The container is set up by OfflineGuiPort during service initialization.
 */
using BrinoLin.BasicDataTypes;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder;
using PrireLin.Frameworks.DataObjects;
using PrireLin.Frameworks.DataObjects.ProtocolSpecific;
using PrireLin.Frameworks.DataObjects.ProtocolSpecific.Profinet;
using PrireLin.Frameworks.DataObjects.RulesAndDependencies;

namespace PnpbDtm.DeviceModel.Structure
{
    public class SystemOfflineSession : ProfinetOfflineSessionBase
    {
        /// <summary>
        /// The Dependency attribute takes DeviceTypeInformation.DeviceName as its input for this
        /// value.
        /// </summary>
        [NoConstraints]
        [ConstantLabel("PnpbDtm.DeviceModel.Strings", "DeviceType.Label", "92cffc10-b229-4fa2-939d-009d169d7aa6", "Device ID", "n.a.")]
        [Dependency(typeof(VariantValueForwarder), new[] { "DeviceTypeInformation.DeviceName" })]
        public StringDataObject DeviceType;

        /// <summary>
        /// OfflineGuiPort initializes it with the topology server and uses it to run the activation
        /// sequence.
        /// </summary>
        public TopologyManagementOfflineContainer TopologyManagement;
    }
}

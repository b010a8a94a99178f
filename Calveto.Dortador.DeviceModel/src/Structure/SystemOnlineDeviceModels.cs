/*
 * Declares online and offline Profinet device models bound to the Area/Device tree context. The
 * online model exposes a Dap member, and the offline model exposes TopologyChanged, which is
 * marked NoConstraints.
 */
using PrireLin.Frameworks.DataObjects;
using PrireLin.Frameworks.DataObjects.ProtocolSpecific.Profinet;

namespace Calveto.Dortador.DeviceModel.Structure
{
    [TreenodeCommContext("Area", "Device")]
    public class SystemOnlineDeviceModel : ProfinetOnlineDeviceModelBase
    {
        // Data structure
        public Dap Dap;
        public SystemOnlineDeviceModel()
        {
        }
    }

    [TreenodeCommContext("Area", "Device")]
    public class SystemOfflineDeviceModel : ProfinetOfflineDeviceModelBase
    {
        // Data structure
        [NoConstraints]
        public U32DataObject TopologyChanged;
    }
}

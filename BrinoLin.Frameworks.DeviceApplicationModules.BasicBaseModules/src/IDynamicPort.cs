/*
 * Dynamic-port contract: common port members plus the dataset lock state, its change event, main
 * port and port connect client.
 */
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder;

namespace BrinoLin.Frameworks.DeviceApplicationModules.BasicBaseModules
{
    public interface IDynamicPort : IAbstractPort
    {
        event DatasetLockingStateChanged DatasetLockingStateChangedEvent;

        MainPortBase MainPort { get; }

        IPortConnectClient PortConnectClient { get; }

        bool IsDatasetLocked { get; }
    }
}

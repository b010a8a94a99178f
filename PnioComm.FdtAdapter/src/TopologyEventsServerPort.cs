/*
 * Creates the topology events server from the main port's dataset container and sequence domain,
 * so each child DTM add or remove request raises the TopologyChanged counter and asks the main
 * port to update the device model.
 */
namespace PnioComm.FdtAdapter
{
    using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Attributes;
    using BrinoLin.Services.Extension.Fdt.Topology.TopologyEventsService;
    using BrinoLin.Services.Extension.Fdt.Topology.TopologyManagementService;
    using PrireLin.Frameworks.FdtParametersAdapter.Topology;
    using BrinoLin.Services.Application.UserInteraction.MessagingService;         //message handling

    /// <summary>
    /// Port providing the topology events service.
    /// </summary>
    [RequiredService ("Messaging", typeof (IMessagingServer))]
    [ProvidedService (typeof (ITopologyEventsServer), typeof (ITopologyEventsClient))]
    [RequiredService ("TopologyManagement", typeof (ITopologyManagementServer))]
    public class TopologyEventsServerPort : BasicTopologyEventsServerPort
    {
        /// <summary>
        /// Creates the topology events server for the main port.
        /// </summary>
        protected override void Initialize ()
        {
            // The cast exposes the typed ModuleDataset, whose container holds the TopologyChanged
            // counter.
            var mainPort = MainPort as StaticMainPort;
            // The dataset is reached the same way the main port's mapping table reaches
            // TopologyChanged.
            _topologyEventsServer = new TopologyEventsServer(SequenceDomain, mainPort.ModuleDataset.DataObjectContainer, mainPort);
        }

    }
}

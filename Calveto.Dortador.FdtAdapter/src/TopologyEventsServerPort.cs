/*
 * Serves the TopologyEvents service for the module and relies on the Messaging and
 * TopologyManagement services; request handling is delegated to the TopologyEventsServer built in
 * Initialize.
 */
using BrinoLin.Frameworks.BasicDataObjects;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Attributes;
using PrireLin.Frameworks.FdtParametersAdapter.Topology;
using BrinoLin.Infrastructure.Logging;

namespace Calveto.Dortador.FdtAdapter
{
  /// <summary>
  /// Provides the implementation of the server port of the TopologyEvents service.
  /// </summary>
  [ProvidedService(typeof(BrinoLin.Services.Extension.Fdt.Topology.TopologyEventsService.ITopologyEventsServer), typeof(BrinoLin.Services.Extension.Fdt.Topology.TopologyEventsService.ITopologyEventsClient))]
  [RequiredService("Messaging", typeof(BrinoLin.Services.Application.UserInteraction.MessagingService.IMessagingServer))]
  [RequiredService("TopologyManagement", typeof(BrinoLin.Services.Extension.Fdt.Topology.TopologyManagementService.ITopologyManagementServer))]

  public class TopologyEventsServerPort : BasicTopologyEventsServerPort
  {

    protected override void Initialize()
    {
      // Expects the main port to be a StaticMainPort; its dataset container and the port itself go
      // to the server, which raises TopologyChanged and updates the device model on each change.
      StaticMainPort stmp = MainPort as StaticMainPort;
      _topologyEventsServer = new TopologyEventsServer(SequenceDomain, stmp.ModuleDataset.DataObjectContainer, stmp);
    }
  }
}

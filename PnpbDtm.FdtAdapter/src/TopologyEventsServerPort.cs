/*
 * Builds this module's topology events server when the port initializes. It hands the server the
 * main port's shadow dataset and the main port itself, so that child add and remove events can
 * increment TopologyChanged and trigger a device-model update.
 */
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Attributes;
using BrinoLin.Frameworks.BasicDataObjects;
using BrinoLin.Frameworks.BasicDataObjects.Framework;
using BrinoLin.Services.Application.UserInteraction.MessagingService;
using BrinoLin.Services.Extension.Fdt.Topology.TopologyEventsService;
using BrinoLin.Services.Extension.Fdt.Topology.TopologyManagementService;
using PrireLin.Frameworks.FdtParametersAdapter.Topology;


namespace PnpbDtm.FdtAdapter
{
  #region Static Topology Events Service Port Class Definition

  [RequiredService("Messaging", typeof(IMessagingServer))]
  [RequiredService("TopologyManagement", typeof(ITopologyManagementServer))]
  [ProvidedService(typeof(ITopologyEventsServer), typeof(ITopologyEventsClient))] 
  public class TopologyEventsServerPort : BasicTopologyEventsServerPort
  {
    #region Port Initialization

    protected override void Initialize()
    {
      // The main port must be a StaticMainPort. Otherwise the cast yields null and the next
      // statement throws a NullReferenceException.
      StaticMainPort mainPort = (MainPort as StaticMainPort);
      _topologyEventsServer = new TopologyEventsServer(SequenceDomain, 
        mainPort.ModuleDataset.DataObjectContainer, mainPort);
    }
    #endregion
  }

  #endregion  
}

/*
 * Declares the required-service binding for the topology events server and client pair. The
 * generic base receives the topology manager connector together with a newly created client.
 */
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Services.Extension.Fdt.Topology.TopologyEventsService;
using BrinoLin.Services.Implementation.Clients.Extension.Fdt.Topology.TopologyEventsService;
using BrinoLin.Infrastructure.Logging;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Module;
using System.Runtime.Remoting;

namespace BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Managers.TopologyManager
{
    class TopologyEventsRequiredService : RequiredServiceBase<ITopologyEventsServer, ITopologyEventsClient>
    {
        /// <summary>
        /// Each instance creates its own TopologyEventsClient and hands it to the base along with
        /// the connector.
        /// </summary>
        public TopologyEventsRequiredService(TopologyManagerConnector connector)
            : base(connector, new TopologyEventsClient())
        {
        }
    }
}

/*
 * Declares the required-service binding for the direct execution server and client pair. The
 * generic base receives the topology manager connector together with a freshly built client.
 */
using System.Runtime.Remoting;

using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Services.Extension.Fdt.Topology.DirectExecutionService;
using BrinoLin.Services.Implementation.Clients.Extension.Fdt.Topology.DirectExecutionService;
using BrinoLin.Infrastructure.Logging;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Module;

namespace BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Managers.TopologyManager
{
    class DirectExecutionRequiredService : RequiredServiceBase<IDirectExecutionServer, IDirectExecutionClient>
    {
        /// <summary>
        /// Each instance creates its own DirectExecutionClient and hands it to the base along with
        /// the connector.
        /// </summary>
        public DirectExecutionRequiredService(TopologyManagerConnector connector)
            :base(connector, new DirectExecutionClient())
        {
        }
    }
}

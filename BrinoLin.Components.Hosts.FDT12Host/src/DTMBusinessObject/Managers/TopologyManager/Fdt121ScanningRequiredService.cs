/*
 * Declares the required-service binding for the scanning server and client pair. The generic base
 * receives the topology manager connector together with a freshly built client.
 */
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Exceptions;
using PrireLin.Services.Implementation.Clients.Extension.Fdt.Topology.Fdt121ScanningService;
using PrireLin.Services.Extension.Fdt.Topology.Fdt121ScanningService;
using BrinoLin.Infrastructure.Logging;
using System.Runtime.Remoting;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Module;

namespace BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Managers.TopologyManager
{
    class Fdt121ScanningRequiredService : RequiredServiceBase<IFdt121ScanningServer, IFdt121ScanningClient>
    {
        /// <summary>
        /// Each instance creates its own Fdt121ScanningClient and hands it to the base along with
        /// the connector.
        /// </summary>
        public Fdt121ScanningRequiredService(TopologyManagerConnector connector)
            :base(connector, new Fdt121ScanningClient())
        {
        }
    }
}

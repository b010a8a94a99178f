/*
 * Keeps the topology events service's server and client as public fields that callers assign
 * directly. Dispose nulls both under a lock on the instance on the first call, and later calls
 * change nothing.
 */
using System ;
using BrinoLin.Infrastructure.DesignByContract ;

namespace BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Module
{
    sealed class FDTTopologyEventsPortServices : IDisposable
	{
        public BrinoLin.Services.Extension.Fdt.Topology.TopologyEventsService.ITopologyEventsServer TopologyEventsServer;
        public BrinoLin.Services.Extension.Fdt.Topology.TopologyEventsService.ITopologyEventsClient TopologyEventsClient;

        private bool _Disposed;

        public void Dispose()
        {
            Dispose( true );
        }

        private void Dispose( bool disposing )
        {
            lock ( this )
            {
                if ( disposing && ! _Disposed )
                {
                    TopologyEventsClient = null;
                    TopologyEventsServer = null;
                }
                _Disposed = true ;
            }
        }
	}
}

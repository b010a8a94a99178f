/*
 * Keeps the server and client references of the direct execution service as public fields that
 * callers assign directly, with no null checks. Dispose nulls both under a lock on the instance,
 * and only the first call has any effect.
 */
using System ;
using BrinoLin.Infrastructure.DesignByContract ;

namespace BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Module
{
	sealed class DirectExecutionPortServices : IDisposable
	{
        public BrinoLin.Services.Extension.Fdt.Topology.DirectExecutionService.IDirectExecutionServer DirectExecutionServer;
        public BrinoLin.Services.Extension.Fdt.Topology.DirectExecutionService.IDirectExecutionClient DirectExecutionClient;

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
                    DirectExecutionServer = null;
                    DirectExecutionClient = null;
                }
                _Disposed = true ;
            }
        }
	}
}

/*
 * Keeps the FDT adapter service's server and client as public fields that callers assign directly,
 * with no null checks. Dispose nulls both under a lock on the instance on its first call, and
 * later calls only mark the object as disposed again.
 */
using System ;
using BrinoLin.Infrastructure.DesignByContract ;

namespace BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Module
{
	/// <summary>
	/// Summary description for FdtAdapterPortServices.
	/// </summary>
	sealed class FdtAdapterPortServices : IDisposable
	{
        public BrinoLin.Services.Extension.Fdt.Application.DataAccess.FdtAdapterService.IFdtAdapterServer FdtAdapterServer;
        public BrinoLin.Services.Extension.Fdt.Application.DataAccess.FdtAdapterService.IFdtAdapterClient FdtAdapterClient;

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
                    FdtAdapterServer = null;
                    FdtAdapterClient = null;
                }
                _Disposed = true ;
            }
        }
	}
}

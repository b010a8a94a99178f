/*
 * Holds the server and client references of the Fdt121 scanning service as public fields that
 * callers set directly. Dispose clears both under a lock on the instance the first time, and
 * repeated calls leave the object as it is.
 */
using System ;
using BrinoLin.Infrastructure.DesignByContract ;

namespace BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Module
{
	/// <summary>
	/// Summary description for Fdt121ScanningPortServices.
	/// </summary>
	sealed class Fdt121ScanningPortServices : IDisposable
	{
        public PrireLin.Services.Extension.Fdt.Topology.Fdt121ScanningService.IFdt121ScanningServer ScanningServer;
        public PrireLin.Services.Extension.Fdt.Topology.Fdt121ScanningService.IFdt121ScanningClient ScanningClient;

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
                    ScanningServer = null;
                    ScanningClient = null;
                }
                _Disposed = true ;
            }
        }
	}
}

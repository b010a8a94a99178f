/*
 * Keeps the upload/download service's server and client as public fields that callers set
 * directly. Dispose nulls both under a lock on the instance on the first call, and later calls do
 * nothing further.
 */
using System ;
using BrinoLin.Infrastructure.DesignByContract ;

namespace BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Module
{
	sealed class UploadDownloadPortServices : IDisposable
	{
        public BrinoLin.Services.Application.Communication.UploadDownloadService.IUploadDownloadServer UploadDownloadServer;
		public BrinoLin.Services.Application.Communication.UploadDownloadService.IUploadDownloadClient UploadDownloadClient;

        private bool _Disposed;

        public void Dispose()
        {
            Dispose( true ) ;
        }

        private void Dispose( bool disposing )
        {
            lock ( this )
            {
                if ( disposing && ! _Disposed )
                {
                    UploadDownloadClient = null;
                    UploadDownloadServer = null;
                }
                _Disposed = true ;
            }
        }

	}
}

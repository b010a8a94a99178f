using System ;

namespace BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Module
{
	/// <summary>
	/// Holds the optional subscription service links of the FdtAdapterDataSetPort. The server is
	/// null when the device application does not offer the port; Dispose only drops the references.
	/// </summary>
	sealed class FdtAdapterDataSetPortServices : IDisposable
	{
        public BrinoLin.Services.Application.DataAccess.BaseSubscriptionService.IBaseSubscriptionServer BaseSubscriptionServer;
        public BrinoLin.Services.Application.DataAccess.BaseSubscriptionService.IBaseSubscriptionClient BaseSubscriptionClient;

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
                    BaseSubscriptionServer = null;
                    BaseSubscriptionClient = null;
                }
                _Disposed = true ;
            }
        }
	}
}

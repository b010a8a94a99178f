/*
 * Groups the server and client references for the two services a child communication port needs:
 * transaction management and FDT communication translation. All four are public fields that
 * callers assign directly, without null checks. Dispose always passes true to the private
 * overload, which under a lock on the instance nulls all four references the first time.
 */
using System ;
using BrinoLin.Infrastructure.DesignByContract ;

namespace BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Module
{
	/// <summary>
	/// Summary description for FDTChildCommunicationPortServices.
	/// </summary>
	sealed class FDTChildCommunicationPortServices : IDisposable
	{
        public BrinoLin.Services.Application.Communication.TransactionManagementService.ITransactionManagementServer TransactionManagementServer;
        public BrinoLin.Services.Application.Communication.TransactionManagementService.ITransactionManagementClient TransactionManagementClient;

        public BrinoLin.Services.Extension.Fdt.Application.Communication.FdtCommunicationTranslationService.IFdtCommunicationTranslationClient FdtCommunicationTranslationClient;
        public BrinoLin.Services.Extension.Fdt.Application.Communication.FdtCommunicationTranslationService.IFdtCommunicationTranslationServer FdtCommunicationTranslationServer;

        private bool _Disposed;

        public void Dispose()
        {
            Dispose( true );
        }

        /// <summary>
        /// The public Dispose is the only caller, so disposing is always true here. After the first
        /// call, _Disposed blocks any further clearing.
        /// </summary>
        private void Dispose( bool disposing )
        {
            lock ( this )
            {
                if ( disposing && ! _Disposed )
                {
                    FdtCommunicationTranslationClient = null;
                    FdtCommunicationTranslationServer = null;

                    TransactionManagementClient = null;
                    TransactionManagementServer = null;
                }
                _Disposed = true ;
            }
        }
	}
}

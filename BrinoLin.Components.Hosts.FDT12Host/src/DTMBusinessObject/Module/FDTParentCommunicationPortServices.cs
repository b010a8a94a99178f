/*
 * Carries the client and server of the FDT communication translation service for a parent
 * communication port, as public fields that callers set directly. Dispose nulls both under a lock
 * on the instance on the first call, and later calls only set _Disposed again.
 */
using System ;
using BrinoLin.Infrastructure.DesignByContract ;

namespace BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Module
{
	/// <summary>
	/// Summary description for FDTParentCommunicationPortServices.
	/// </summary>
	sealed class FDTParentCommunicationPortServices : IDisposable
	{
        public BrinoLin.Services.Extension.Fdt.Application.Communication.FdtCommunicationTranslationService.IFdtCommunicationTranslationClient FdtCommunicationTranslationClient;
        public BrinoLin.Services.Extension.Fdt.Application.Communication.FdtCommunicationTranslationService.IFdtCommunicationTranslationServer FdtCommunicationTranslationServer;

        private bool _Disposed;

        public void Dispose()
        {
            Dispose( true );
        }

        /// <summary>
        /// Dispose is the only caller, so disposing is always true and the _Disposed check alone
        /// decides whether anything is cleared.
        /// </summary>
        private void Dispose( bool disposing )
        {
            lock ( this )
            {
                if ( disposing && ! _Disposed )
                {
                    FdtCommunicationTranslationClient = null;
                    FdtCommunicationTranslationServer = null;
                }
                _Disposed = true ;
            }
        }
	}
}

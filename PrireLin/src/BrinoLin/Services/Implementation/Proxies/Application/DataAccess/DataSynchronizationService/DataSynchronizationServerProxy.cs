/*
 * Forwards dataset lock and unlock requests, keyed by request id, unchanged to a wrapped server,
 * and disposes that server when the proxy itself is disposed.
 */
using System;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Services.AbstractService;
using BrinoLin.Services.Application.DataAccess.DataSynchronizationService;

namespace BrinoLin.Services.Implementation.Proxies.Application.DataAccess.DataSynchronizationService
{
    /// <summary>
    /// Proxy that forwards data synchronization requests to the real server.
    /// </summary>
    public class DataSynchronizationServerProxy : ServiceBase, IDataSynchronizationServer, IAbstractServer
    {
        private IDataSynchronizationServer _realSubject;

        public DataSynchronizationServerProxy(IDataSynchronizationServer realSubject)
        {
            // A non-null target is required up front, because every forwarded call dereferences
            // it.
            DbC.RequireParameterNotNull(this, realSubject);
            _realSubject = realSubject;
        }

        public void LockDatasetRequest(int requestId)
        {
            _realSubject.LockDatasetRequest(requestId);
        }

        public void UnlockDatasetRequest(int requestId)
        {
            _realSubject.UnlockDatasetRequest(requestId);
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (disposing)
            {
                // The target is disposed only if it implements IDisposable; the reference is then
                // cleared, so no request may be forwarded after Dispose.
                IDisposable disposable = _realSubject as IDisposable;
                if (disposable != null)
                    disposable.Dispose();
                _realSubject = null;
            }
        }
    }
}

/*
 * Passes lock and unlock dataset requests straight through to a wrapped data synchronization
 * server, and adds disposal that releases the wrapped object when it is disposable.
 */
namespace PrireLin.Services.Implementation.Application.DataAccess.DataSynchronizationService
{
    using System;
    using BrinoLin.Infrastructure.AsynchronousExecution;
    using BrinoLin.Infrastructure.Exceptions;
    using BrinoLin.Services.Application.DataAccess.DataSynchronizationService;
    using BrinoLin.Services.Implementation.Clients.Application.DataAccess.DataSynchronizationService;
    using BrinoLin.Services.Implementation;

    /// <summary>
    /// Forwards the data synchronization server calls to the wrapped implementation.
    /// </summary>
    public class DataSynchronizationServiceWrapper : ServiceBase, IDataSynchronizationServer
    {
        private IDataSynchronizationServer _implementation;

        /// <summary>
        /// No null check is made on the implementation; a null one fails on the first forwarded
        /// call.
        /// </summary>
        public DataSynchronizationServiceWrapper(IDataSynchronizationServer implementation)
        {
            _implementation = implementation;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {                
                // The wrapped server is disposed only when it implements IDisposable, but the
                // field is cleared either way, so any later LockDatasetRequest or
                // UnlockDatasetRequest throws NullReferenceException.
                if (_implementation != null  && _implementation is IDisposable)
                {
                    (_implementation as IDisposable).Dispose();
                }                
                _implementation = null;
            }

            // Call base class implementation.
            base.Dispose(disposing);
        }


        #region IDataSynchronizationServerFunctions Members

        /// <summary>
        /// The request id is passed on unchanged, and no checks or logging are added here.
        /// </summary>
        public void LockDatasetRequest(int requestId)
        {
            _implementation.LockDatasetRequest(requestId);
        }

        public void UnlockDatasetRequest(int requestId)
        {
            _implementation.UnlockDatasetRequest(requestId);
        }

        #endregion
    }
}

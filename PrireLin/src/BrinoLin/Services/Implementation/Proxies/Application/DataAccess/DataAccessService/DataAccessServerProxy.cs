using System;

using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Logging;
using BrinoLin.Services.Application.DataAccess;
using BrinoLin.Services.Application.DataAccess.DataAccessService;

namespace BrinoLin.Services.Implementation.Proxies.Application.DataAccess.DataAccessService
{
	/// <summary>
	/// Proxy class for IDataAccessServer. The standard use of this 
	/// proxy is to handle remote access for the service. 
	/// </summary>
	public class DataAccessServerProxy : ServiceBase, IDataAccessServer
	{
		/// <summary>
		/// reference to the IDataAccessServer real (undecorated) subject
		/// </summary>
        private IDataAccessServer _realSubject;

        /*---------------------------------------------------------------------------*/
        /// <summary>
        /// standard constructor
        /// </summary>
        /// <param name="realSubject">real implementing class</param>
        public DataAccessServerProxy(IDataAccessServer realSubject)
		{
			// A null subject is rejected here, so every forwarding method can call it without a
			// check until Dispose clears it.
			DbC.RequireParameterNotNull(this,realSubject);
			_realSubject = realSubject;
		}

        /*---------------------------------------------------------------------------*/
        public void SetAccessModeRequest(int requestId, DataAccessMode accessMode)
        {
            // Each request method forwards unchanged with the same request id; results come back
            // asynchronously, not from this call.
            _realSubject.SetAccessModeRequest(requestId, accessMode);
        }
        /*---------------------------------------------------------------------------*/
        public void ReadDataObjectsRequest(int requestId, DataReference[] dataReferences)
        {
            _realSubject.ReadDataObjectsRequest(requestId, dataReferences);
        }
        /*---------------------------------------------------------------------------*/
        public void WriteDataObjectsRequest(int requestId, WriteRequestData[] writeRequestDatas)
        {
            _realSubject.WriteDataObjectsRequest(requestId, writeRequestDatas);
        }
        /*---------------------------------------------------------------------------*/
        public void CommitRequest(int requestId)
        {
            _realSubject.CommitRequest(requestId);
        }
        /*---------------------------------------------------------------------------*/
        public void RollbackRequest(int requestId)
        {
            _realSubject.RollbackRequest(requestId);
        }
        /*---------------------------------------------------------------------------*/
        public void FreezeRequest(int requestId)
        {
            _realSubject.FreezeRequest(requestId);
        }
        /*---------------------------------------------------------------------------*/
		/// <summary>
		/// Dispose the object. Usually called when the object is no longer needed.
		/// call the inherited Dispose() method.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Base cleanup runs first, and the subject is disposed only on an explicit Dispose,
			// never from a finalizer.
			base.Dispose(disposing);

			if (disposing) // we're being called by client
			{
				// The subject is disposed only if it implements IDisposable; any call after this
				// throws because the field is null.
				if (_realSubject != null && _realSubject is IDisposable)
				{
					(_realSubject as IDisposable).Dispose();
				}
				_realSubject = null;
			}
        }
        /*---------------------------------------------------------------------------*/
	}
}

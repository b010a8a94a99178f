/*
 * Forwards each transaction management request unchanged to the server object given at
 * construction, so callers can hold this service object in place of that server. The server is
 * required to be non-null when the proxy is built. When the proxy is disposed with disposing set,
 * it also disposes the server if the server implements IDisposable, then drops the reference.
 */
using System;

using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Services.Application.Communication.TransactionManagementService;

namespace BrinoLin.Services.Application.Communication.TransactionManagementService {
	#region TransactionManagementServerProxy class

	public class TransactionManagementServerProxy : BrinoLin.Services.Implementation.ServiceBase, ITransactionManagementServer {
		private ITransactionManagementServer _realSubject = null;
		public TransactionManagementServerProxy(ITransactionManagementServer realSubject) {
			DbC.RequireParameterNotNull(this, realSubject);
			_realSubject = realSubject;
		}
		public void ExecuteTransactionsRequest(int requestId, ConnectionHandle handle, string lockReference, PrireLin.Services.Application.Communication.TransactionManagementService.TransactionRequestBase[] transactions) {
			_realSubject.ExecuteTransactionsRequest(requestId, handle, lockReference, transactions);
		}

		public void LockConnectionRequest(int requestId, ConnectionHandle handle) {
			this._realSubject.LockConnectionRequest(requestId, handle);
		}

		public void UnlockConnectionRequest(int requestId, ConnectionHandle handle, string lockReference) {
			this._realSubject.UnlockConnectionRequest(requestId, handle, lockReference);
		}

		public void AbortConnectionRequest(int requestId, ConnectionHandle handle, BrinoLin.Services.Application.Communication.CommunicationManagementService.AbortRequestParameters parameters) {
			this._realSubject.AbortConnectionRequest(requestId, handle, parameters);
		}

		public void CloseConnectionRequest(int requestId, ConnectionHandle handle, BrinoLin.Services.Application.Communication.CommunicationManagementService.CloseRequestParameters parameters) {
			this._realSubject.CloseConnectionRequest(requestId, handle, parameters);
		}

		public void OpenConnectionRequest(int requestId, int clientReference, string connectionName, BrinoLin.Services.Application.Communication.CommunicationManagementService.OpenRequestParameters parameters) {
			this._realSubject.OpenConnectionRequest(requestId, clientReference, connectionName, parameters);
		}
		/// <summary>
		/// The base disposal runs first. After disposal the field is null, so the request methods
		/// must not be called again.
		/// </summary>
		protected override void Dispose(bool disposing) {
			base.Dispose(disposing);

			if(disposing) {
				// The null check covers a repeated Dispose call, which happens after the field has
				// already been cleared.
				if(this._realSubject != null && this._realSubject is IDisposable) {
					(this._realSubject as IDisposable).Dispose();
				}
				this._realSubject = null;
			}
		}
	}

	#endregion
}

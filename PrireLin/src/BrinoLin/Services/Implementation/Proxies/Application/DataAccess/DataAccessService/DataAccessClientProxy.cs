/*
 * Passes each data-access response straight to a wrapped client and adds no logic of its own. The
 * wrapped client is checked for null at construction and held until Dispose. Dispose disposes the
 * client if it is IDisposable and then drops the reference. After that any forwarded call throws
 * NullReferenceException, so no response may arrive once the proxy is disposed.
 */
using System;

using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Services.AbstractService;
using BrinoLin.Services.Application.DataAccess.DataAccessService;
using BrinoLin.Infrastructure.Exceptions;

namespace BrinoLin.Services.Implementation.Proxies.Application.DataAccess.DataAccessService
{
	/// <summary>
	/// Forwards data-access responses unchanged to the wrapped client; the subject is required
	/// non-null at construction.
	/// </summary>
	public class DataAccessClientProxy : ServiceBase, IDataAccessClient
	{
		/// <summary>
		/// Set once in the constructor and cleared only by Dispose.
		/// </summary>
		private IDataAccessClient _realSubject;

		public DataAccessClientProxy(IDataAccessClient realSubject)
		{
			// Rejects a null client up front, so the forwarding methods need no check of their
			// own.
			DbC.RequireParameterNotNull(this, realSubject);
			this._realSubject = realSubject;
		}

		#region IDataAccessClient Members

		/// <summary>
		/// Each response is forwarded with the same arguments and nothing is added or changed.
		/// </summary>
		public void SetAccessModeResponse(int requestId, CoDIAException result)
		{
			this._realSubject.SetAccessModeResponse(requestId, result);
		}

		public void ReadDataObjectsResponse(int requestId, CoDIAException result, ReadResponseData[] dataObjects)
		{
			// The array is passed on as it is, not copied.
			this._realSubject.ReadDataObjectsResponse(requestId, result, dataObjects);
		}

		public void WriteDataObjectsResponse(int requestId, CoDIAException result, int[] clientReferences)
		{
			// The client references are forwarded as given.
			this._realSubject.WriteDataObjectsResponse(requestId, result, clientReferences);
		}

		public void CommitResponse(int requestId, CoDIAException result)
		{
			this._realSubject.CommitResponse(requestId, result);
		}

		public void RollbackResponse(int requestId, CoDIAException result)
		{
			this._realSubject.RollbackResponse(requestId, result);
		}

		public void FreezeResponse(int requestId, CoDIAException result)
		{
			// The last forwarding method; like the others it relies on the wrapped client not yet
			// being disposed.
			this._realSubject.FreezeResponse(requestId, result);
		}

		#endregion



		#region IDisposable Members

		/// <summary>
		/// Disposes the wrapped client when it is IDisposable and releases it; the base is disposed
		/// first.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// The base is disposed first, then the wrapped client.
			base.Dispose (disposing);
			if (disposing)
			{
				// The is test already fails on null, so the null check adds nothing; the wrapped
				// client is disposed only when it implements IDisposable.
				if (this._realSubject != null && this._realSubject is IDisposable)
					(this._realSubject as IDisposable).Dispose();
				// Clearing the reference makes a second Dispose skip the client.
				this._realSubject = null;
			}
		}

		#endregion
	}
}

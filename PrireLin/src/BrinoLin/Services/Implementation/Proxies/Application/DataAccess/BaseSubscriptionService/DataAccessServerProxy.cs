using System;
using BrinoLin.Services.AbstractService;
using BrinoLin.Services.Implementation;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Services.Application.DataAccess.BaseSubscriptionService;
using BrinoLin.Services.Application.DataAccess;

namespace BrinoLin.Services.Implementation.Proxies.Application.DataAccess.BaseSubscriptionService
{
	/// <summary>
	/// Apply Proxy pattern to <see cref="IBaseSubscriptionServer"/>.
	/// </summary>
	public class DataAccessServerProxy :
		ServiceBase,
		IBaseSubscriptionServer
	{
		/// <summary>
		/// The proxy holds the only reference it disposes; after Dispose the calls below hit a null
		/// reference.
		/// </summary>
		IBaseSubscriptionServer _realSubject;
		
		/// <summary>
		/// Create a instance to apply the plain routing of the <see cref="IBaseSubscriptionServer"/> service interface.
		/// </summary>
		/// <param name="realSubject">Reference to service instance</param>
		public DataAccessServerProxy(IBaseSubscriptionServer realSubject)
		{
			// A null subject is rejected here, so forwarding needs no null checks before Dispose.
			DbC.RequireParameterNotNull(this, realSubject);
			_realSubject = realSubject;
		}

		public void PublishRequest(int requestId, int subscriptionId)
		{
			_realSubject.PublishRequest(requestId, subscriptionId);
		}

		public void SubscribeRequest(int requestId, DataReference[] dataReferences)
		{
			_realSubject.SubscribeRequest(requestId, dataReferences);
		}

		public void UnsubscribeRequest(int requestId, int subscriptionId)
		{
			_realSubject.UnsubscribeRequest(requestId, subscriptionId);
		}

		/// <summary>
		/// Explicitly dispose owned objects to create deterministic destruction.
		/// </summary>
		/// <param name="disposing"><c>true</c> if and only if explizit dispose was called</param>
		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
			if(disposing)
			{
				// The subject is disposed only if it implements IDisposable; the reference is
				// cleared either way.
				if (_realSubject != null && _realSubject is IDisposable)
				{
					(_realSubject as IDisposable).Dispose();
				}
				_realSubject = null;
			}
		}
	}
}

namespace BrinoLin.Services.Implementation.Proxies.Application.DataAccess.BaseSubscriptionService
{
	using System;
	using BrinoLin.Services.AbstractService;
	using BrinoLin.Services.Application.DataAccess.BaseSubscriptionService;
	using PrireLin.Services.Application.DataAccess;
	using BrinoLin.Infrastructure.DesignByContract;
	using BrinoLin.Infrastructure.Exceptions;

	/// <summary> This is a proxy class. </summary>
	///
	/// <seealso cref="CoDIA.Services.AbstractService.ServiceBase"/>
	/// <seealso cref="CoDIA.Services.Application.DataAccess.BaseSubscriptionService.IBaseSubscriptionClient"/>
	public class BaseSubscriptionClientProxy : ServiceBase, 
		IBaseSubscriptionClient 
	{
		/// <summary> The real class on behalf of which the proxy is providing the other services. </summary>
		private IBaseSubscriptionClient _realSubject;

		/// <summary> Constructor. </summary>
		///
		/// <param name="realSubject"> The real subject being proxied. </param>
		public BaseSubscriptionClientProxy(IBaseSubscriptionClient realSubject)
		{
			// Rejecting null here lets every forwarding method below call _realSubject without a
			// check until Dispose clears it.
			DbC.RequireParameterNotNull(this, realSubject);

			_realSubject = realSubject;
		}

		/// <summary> Publish response. </summary>
		///
		/// <param name="requestId"> The request UID. </param>
		/// <param name="result">    The result of the call. </param>
		/// <param name="data">      The response data. </param>
		public void PublishResponse(int requestId, CoDIAException result, PublishNotificationData[] data)
		{
			// Every call is passed straight through; exceptions from the real subject reach the
			// caller unchanged.
			_realSubject.PublishResponse(requestId, result, data);
		}

		/// <summary> A notification has arrived! </summary>
		///
		/// <param name="data"> The notification data. </param>
		public void PublishNotification(PublishNotificationData[] data)
		{
			_realSubject.PublishNotification(data);
		}

		/// <summary> Subscribe response. </summary>
		///
		/// <param name="requestId">        The request UID. </param>
		/// <param name="result">           The result of the call. </param>
		/// <param name="clientReferences"> The client references. </param>
		/// <param name="subscriptionId">   The subscription unique id. </param>
		public void SubscribeResponse(int requestId, CoDIAException result, int[] clientReferences, int subscriptionId)
		{
			_realSubject.SubscribeResponse(requestId, result, clientReferences, subscriptionId);
		}

		/// <summary> Unsubscribe response. </summary>
		///
		/// <param name="requestId"> The request UID. </param>
		/// <param name="result">    The result of the call. </param>
		public void UnsubscribeResponse(int requestId, CoDIAException result)
		{
			_realSubject.UnsubscribeResponse(requestId, result);
		}

		/// <summary> Releases the model data. </summary>
		///
		/// <param name="disposing"> true if disposing. </param>
		protected override void Dispose( bool disposing )
		{
			// Base disposal runs before the subject is released, so the base still sees the
			// subject during its own cleanup.
			base.Dispose(disposing);

			if (disposing)
				{
					if (_realSubject != null)
						{
							// The proxy takes ownership: disposing the proxy also disposes a
							// disposable real subject, so the subject must not be shared
							// elsewhere.
							if (_realSubject is IDisposable)
								(_realSubject as IDisposable).Dispose();
						}
					// After disposal any forwarding call throws NullReferenceException because the
					// subject is gone; a second Dispose does nothing further.
					_realSubject = null;
				}
		}

	}
}

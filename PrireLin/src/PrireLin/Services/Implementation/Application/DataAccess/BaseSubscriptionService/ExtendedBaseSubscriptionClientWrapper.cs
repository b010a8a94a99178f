using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Services.Implementation;
using PrireLin.Services.Application.DataAccess;
using PrireLin.Services.Application.DataAccess.ExtendedBaseSubscriptionService;
using System;

namespace PrireLin.Services.Implementation.Application.DataAccess.BaseSubscriptionService
{
    /// <summary>
    /// Inheritant of CoDIA.Services.Base.ServiceBase and member of PrireLin.Services.Application.DataAccess.Extended.IExtendedBaseSubscriptionClient.
    /// Use this wrapper if you have to pass an PrireLin.Services.Application.DataAccess.Extended.IExtendedBaseSubscriptionClient implementation
    /// to a method that is excpecting an CoDIA.Services.Application.DataAccess.BaseSubscriptionService.IBaseSubscriptionClient implementation.
    /// </summary>
    public class ExtendedBaseSubscriptionClientWrapper : ServiceBase, IExtendedBaseSubscriptionClient
    {
        /// <summary>
        /// Set to null on dispose, after which every forwarding call would throw.
        /// </summary>
        private IExtendedBaseSubscriptionClient _realSubject;

        /// <summary>
        /// Constructs this instance.
        /// </summary>
        /// <param name="realSubject">The real subject to which all requests are to be delegated. May not be null.</param>
        public ExtendedBaseSubscriptionClientWrapper(IExtendedBaseSubscriptionClient realSubject)
        {
            // Rejects null at construction, so the forwarding members can use the field without
            // checking.
            DbC.RequireParameterNotNull(this, realSubject);
            _realSubject = realSubject;
        }

        /// <summary>
        /// Releases all resources used by this instance.
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                 // The wrapper owns the wrapped client and disposes it when that client is
                 // disposable.
                 if ((_realSubject != null) && (_realSubject is IDisposable))
                {
                    ((IDisposable)_realSubject).Dispose();
                } 

                _realSubject = null;
            }

            // The base dispose is called on both paths, including finalization.
            base.Dispose(disposing);
        }

        #region IExtendedBaseSubscriptionClient Members

        /// <summary>
        /// Each member forwards its arguments to the wrapped client unchanged.
        /// </summary>
        public void PublishResponse(int requestId, CoDIAException result, PublishNotificationData[] data)
        {
            _realSubject.PublishResponse(requestId, result, data);
        }

        public void PublishNotification(PublishNotificationData[] data)
        {
            _realSubject.PublishNotification(data);
        }

        public void SubscribeResponse(int requestId, CoDIAException result, int[] clientReferences, int subscriptionId)
        {
            _realSubject.SubscribeResponse(requestId, result, clientReferences, subscriptionId);
        }

        public void UnsubscribeResponse(int requestId, CoDIAException result)
        {
            _realSubject.UnsubscribeResponse(requestId, result);
        }

        public void ExecuteMultipleResponse(int requestId, CoDIAException result, SubscribeResponseContainer[] subscribeResponses, UnsubscribeResponseContainer[] unsubscribeResponses)
        {
            _realSubject.ExecuteMultipleResponse(requestId, result, subscribeResponses, unsubscribeResponses);
        }

        #endregion
    }
}

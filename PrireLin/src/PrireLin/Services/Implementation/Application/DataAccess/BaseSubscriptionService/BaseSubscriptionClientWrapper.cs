/*
 * Passes each subscription client callback (publish response, publish notification, subscribe and
 * unsubscribe responses) with its arguments unchanged to a wrapped implementation, so that
 * implementation can be offered as a ServiceBase-derived IAbstractClient.
 */
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Services.AbstractService;
using BrinoLin.Services.Application.DataAccess.BaseSubscriptionService;
using BrinoLin.Services.Implementation;
using PrireLin.Services.Application.DataAccess;

namespace PrireLin.Services.Implementation.Application.DataAccess.BaseSubscriptionService
{
    /// <summary>
    /// Wraps a subscription client and forwards all calls to it.
    /// </summary>
    public class BaseSubscriptionClientWrapper : ServiceBase, IBaseSubscriptionClient, IAbstractClient
    {
        private readonly IBaseSubscriptionClient _implementation;

        public BaseSubscriptionClientWrapper(IBaseSubscriptionClient implementation)
        {
            // The implementation is stored without a null check, so a null value fails only when
            // the first callback is forwarded.
            _implementation = implementation;
        }

        public void PublishResponse(int requestId, CoDIAException result, PublishNotificationData[] data)
        {
            _implementation.PublishResponse(requestId, result, data);
        }

        public void PublishNotification(PublishNotificationData[] data)
        {
            _implementation.PublishNotification(data);
        }

        public void SubscribeResponse(int requestId, CoDIAException result, int[] clientReferences, int subscriptionId)
        {
            // The client references and subscription id are handed on exactly as received, with no
            // checks or copies.
            _implementation.SubscribeResponse(requestId, result, clientReferences, subscriptionId);
        }

        public void UnsubscribeResponse(int requestId, CoDIAException result)
        {
            _implementation.UnsubscribeResponse(requestId, result);
        }
    }
}

using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Services.AbstractService;
using PrireLin.Services.Application.DataAccess;

namespace BrinoLin.Services.Application.DataAccess.BaseSubscriptionService
{
    /// <summary>
    /// Client side of the subscription service.
    /// </summary>
    public interface IBaseSubscriptionClient : IAbstractClient
    {
        /// <summary>
        /// Answer to <see cref="IBaseSubscriptionServer.SubscribeRequest"/>: the client references of the
        /// subscribed objects and the id of the new subscription.
        /// </summary>
        void SubscribeResponse(int requestId, CoDIAException result, int[] clientReferences, int subscriptionId);

        /// <summary>
        /// Answer to <see cref="IBaseSubscriptionServer.UnsubscribeRequest"/>.
        /// </summary>
        void UnsubscribeResponse(int requestId, CoDIAException result);

        /// <summary>
        /// Answer to <see cref="IBaseSubscriptionServer.PublishRequest"/>.
        /// </summary>
        void PublishResponse(int requestId, CoDIAException result, PublishNotificationData[] data);

        /// <summary>
        /// Sent when subscribed data objects changed.
        /// </summary>
        void PublishNotification(PublishNotificationData[] data);
    }
}

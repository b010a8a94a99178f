using BrinoLin.Services.AbstractService;

namespace BrinoLin.Services.Application.DataAccess.BaseSubscriptionService
{
    /// <summary>
    /// Server side of the subscription service: clients subscribe to data objects and are told
    /// about their changes through <see cref="IBaseSubscriptionClient.PublishNotification"/>.
    /// </summary>
    public interface IBaseSubscriptionServer : IAbstractServer
    {
        /// <summary>
        /// Subscribes to the referenced data objects; answered by <see cref="IBaseSubscriptionClient.SubscribeResponse"/>.
        /// </summary>
        void SubscribeRequest(int requestId, DataReference[] dataReferences);

        /// <summary>
        /// Ends a subscription; answered by <see cref="IBaseSubscriptionClient.UnsubscribeResponse"/>.
        /// </summary>
        void UnsubscribeRequest(int requestId, int subscriptionId);

        /// <summary>
        /// Asks for the current values of a subscription; answered by <see cref="IBaseSubscriptionClient.PublishResponse"/>.
        /// </summary>
        void PublishRequest(int requestId, int subscriptionId);
    }
}

namespace PrireLin.Services.Implementation.Clients.Application.DataAccess.ExtendedBaseSubscriptionService
{
    using BrinoLin.Infrastructure.Exceptions;
    using BrinoLin.Services.Implementation.Clients;
    using PrireLin.Services.Application.DataAccess.ExtendedBaseSubscriptionService;

    /// <summary>
    /// The responses of the extended subscription service as they are handed to the waiting sequence.
    /// </summary>
    public static class ExtendedBaseSubscriptionClientData
    {
        /// <summary>
        /// Parameters of <see cref="IExtendedBaseSubscriptionClient.ExecuteMultipleResponse"/>.
        /// </summary>
        public sealed class ExecuteMultipleResponse : ServiceClientBaseData
        {
            /// <summary>
            /// The answers to the subscribe requests, in the order of the requests.
            /// </summary>
            public readonly SubscribeResponseContainer[] SubscribeResponses;

            /// <summary>
            /// The answers to the unsubscribe requests, in the order of the requests.
            /// </summary>
            public readonly UnsubscribeResponseContainer[] UnsubscribeResponses;

            public ExecuteMultipleResponse(int requestId, CoDIAException result,
                SubscribeResponseContainer[] subscribeResponses, UnsubscribeResponseContainer[] unsubscribeResponses)
                : base(requestId, result)
            {
                SubscribeResponses = subscribeResponses;
                UnsubscribeResponses = unsubscribeResponses;
            }
        }
    }
}

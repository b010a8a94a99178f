using System;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Services.Application.DataAccess;

namespace PrireLin.Services.Application.DataAccess.ExtendedBaseSubscriptionService
{
    /// <summary>
    /// One subscription of an ExecuteMultipleRequest: the data objects to subscribe and the
    /// reference under which the client expects the answer.
    /// </summary>
    [Serializable]
    public sealed class SubscribeRequestContainer
    {
        public readonly int ClientReference;
        public readonly DataReference[] DataReferences;

        public SubscribeRequestContainer(int clientReference, DataReference[] dataReferences)
        {
            ClientReference = clientReference;
            DataReferences = dataReferences;
        }
    }

    /// <summary>
    /// One unsubscription of an ExecuteMultipleRequest.
    /// </summary>
    [Serializable]
    public sealed class UnsubscribeRequestContainer
    {
        public readonly int ClientReference;
        public readonly int SubscriptionId;

        public UnsubscribeRequestContainer(int clientReference, int subscriptionId)
        {
            ClientReference = clientReference;
            SubscriptionId = subscriptionId;
        }
    }

    /// <summary>
    /// Answer to a <see cref="SubscribeRequestContainer"/>: the result, the client references of
    /// the subscribed objects and the identifier of the new subscription.
    /// </summary>
    [Serializable]
    public sealed class SubscribeResponseContainer
    {
        public readonly int ClientReference;
        public readonly CoDIAException Result;
        public readonly int[] ClientReferences;
        public readonly int SubscriptionId;

        public SubscribeResponseContainer(int clientReference, CoDIAException result, int[] clientReferences, int subscriptionId)
        {
            ClientReference = clientReference;
            Result = result;
            ClientReferences = clientReferences;
            SubscriptionId = subscriptionId;
        }
    }

    /// <summary>
    /// Answer to an <see cref="UnsubscribeRequestContainer"/>.
    /// </summary>
    [Serializable]
    public sealed class UnsubscribeResponseContainer
    {
        public readonly int ClientReference;
        public readonly CoDIAException Result;

        public UnsubscribeResponseContainer(int clientReference, CoDIAException result)
        {
            ClientReference = clientReference;
            Result = result;
        }
    }
}

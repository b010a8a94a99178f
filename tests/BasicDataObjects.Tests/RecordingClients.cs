/*
 * Recording clients for the data access and subscription services. Tests hand them to services and
 * read back what they were sent. Each response method keeps its result and payload in public
 * fields and overwrites the previous values, so a test reads them right after the call that
 * produced them. The subscription client instead accumulates every published SubscriptionData in
 * order.
 */
using System.Collections.Generic;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Services.Application.DataAccess.BaseSubscriptionService;
using BrinoLin.Services.Application.DataAccess.DataAccessService;
using PrireLin.Services.Application.DataAccess;

namespace BasicDataObjects.Tests
{
    /// <summary>Test client of the data access service: keeps the last response.</summary>
    public class RecordingDataAccessClient : IDataAccessClient
    {
        /// <summary>
        /// Result of the most recent response of any kind; null until a response arrives.
        /// </summary>
        public CoDIAException LastResult;
        /// <summary>
        /// Data objects of the last read response; only ReadDataObjectsResponse sets it.
        /// </summary>
        public ReadResponseData[] LastRead;
        public int[] LastWrittenReferences;

        /// <summary>
        /// Request ids are ignored throughout, so responses are never matched to requests.
        /// </summary>
        public void SetAccessModeResponse(int requestId, CoDIAException result) { LastResult = result; }
        public void ReadDataObjectsResponse(int requestId, CoDIAException result, ReadResponseData[] dataObjects) { LastResult = result; LastRead = dataObjects; }
        public void WriteDataObjectsResponse(int requestId, CoDIAException result, int[] clientReferences) { LastResult = result; LastWrittenReferences = clientReferences; }
        public void CommitResponse(int requestId, CoDIAException result) { LastResult = result; }
        public void RollbackResponse(int requestId, CoDIAException result) { LastResult = result; }
        public void FreezeResponse(int requestId, CoDIAException result) { LastResult = result; }
    }

    /// <summary>Test client of the subscription service: keeps every notification.</summary>
    public class RecordingSubscriptionClient : IBaseSubscriptionClient
    {
        public CoDIAException LastResult;
        /// <summary>
        /// Id returned by the last subscribe response; 0 until one arrives.
        /// </summary>
        public int SubscriptionId;
        public readonly List<SubscriptionData> Published = new List<SubscriptionData>();

        public void SubscribeResponse(int requestId, CoDIAException result, int[] clientReferences, int subscriptionId) { LastResult = result; SubscriptionId = subscriptionId; }
        public void UnsubscribeResponse(int requestId, CoDIAException result) { LastResult = result; }
        /// <summary>
        /// Data carried by a publish response is dropped; only PublishNotification records data.
        /// </summary>
        public void PublishResponse(int requestId, CoDIAException result, PublishNotificationData[] data) { LastResult = result; }
        public void PublishNotification(PublishNotificationData[] data)
        {
            // Each notification's Data entries are appended in arrival order, so all notifications
            // end up in one flat list.
            foreach (PublishNotificationData notification in data)
                Published.AddRange(notification.Data);
        }
    }
}

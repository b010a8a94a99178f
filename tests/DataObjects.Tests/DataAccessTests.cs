/*
 * Runs a DataAccessServer and a SubscriptionServer over the same TestDevice tree, and lets both
 * report to one Client. Each test first subscribes to Dev.Count and clears whatever the subscribe
 * itself published, so only notifications caused by the following write are counted. The first
 * test writes 42, reads it back and expects exactly one notification. The second writes to a path
 * that does not exist and expects a failure with nothing published.
 */
using System.Collections.Generic;
using BrinoLin.BasicDataTypes;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Services.Application.DataAccess;
using BrinoLin.Services.Application.DataAccess.BaseSubscriptionService;
using BrinoLin.Services.Application.DataAccess.DataAccessService;
using PrireLin.Frameworks.DataObjects.DataAccessServiceProvider;
using PrireLin.Services.Application.DataAccess;
using Xunit;

namespace DataObjects.Tests
{
    public class DataAccessTests
    {
        /// <summary>
        /// Stores the last result of each call of interest, and collects every published
        /// notification in order.
        /// </summary>
        private class Client : IDataAccessClient, IBaseSubscriptionClient
        {
            public CoDIAException WriteResult, ReadResult;
            public ReadResponseData[] Read;
            /// <summary>
            /// Published grows with every notification and is never replaced, so its count is the
            /// number of items published.
            /// </summary>
            public List<PublishNotificationData> Published = new List<PublishNotificationData>();
            public int SubscriptionId;
            public void SetAccessModeResponse(int requestId, CoDIAException result) { }
            public void ReadDataObjectsResponse(int requestId, CoDIAException result, ReadResponseData[] dataObjects) { ReadResult = result; Read = dataObjects; }
            public void WriteDataObjectsResponse(int requestId, CoDIAException result, int[] clientReferences) { WriteResult = result; }
            public void CommitResponse(int requestId, CoDIAException result) { }
            public void RollbackResponse(int requestId, CoDIAException result) { }
            public void FreezeResponse(int requestId, CoDIAException result) { }
            public void SubscribeResponse(int requestId, CoDIAException result, int[] clientReferences, int subscriptionId) { SubscriptionId = subscriptionId; }
            public void UnsubscribeResponse(int requestId, CoDIAException result) { }
            public void PublishResponse(int requestId, CoDIAException result, PublishNotificationData[] data) { }
            public void PublishNotification(PublishNotificationData[] data) { Published.AddRange(data); }
        }

        [Fact]
        public void WrittenValueIsReadBackAndPublishedToTheSubscriber()
        {
            TestDevice device = TestDevice.Create("Dev");
            Client client = new Client();
            IDataAccessServer access = new DataAccessServer(null, device.ToplevelTreenode, true, null);
            ((DataAccessServer)access).SetClient(client);
            SubscriptionServer subscriptions = new SubscriptionServer(device.ToplevelTreenode, null);
            subscriptions.SetClient(client);
            ((IBaseSubscriptionServer)subscriptions).SubscribeRequest(1, new[] { new DataReference(new DataObjectReferenceValue("Dev.Count"), 7) });
            // Anything the subscribe published is cleared here, so later counts see only the
            // write's effect.
            client.Published.Clear();

            // Writes 42 to Dev.Count under client reference 1. The read that follows uses client
            // reference 5.
            access.WriteDataObjectsRequest(2, new[] { new WriteRequestData(new DataObjectReferenceValue("Dev.Count"), 1, new I32Value(42)) });
            access.ReadDataObjectsRequest(3, new[] { new DataReference(new DataObjectReferenceValue("Dev.Count"), 5) });

            Assert.True(client.WriteResult.IsSuccess());
            Assert.True(client.ReadResult.IsSuccess());
            Assert.Equal(new I32Value(42), client.Read[0].Value);
            // One write of one subscribed object gives exactly one published item, and it carries
            // the new value.
            Assert.Single(client.Published);
            Assert.Equal(new I32Value(42), client.Published[0].Data[0].Value);
        }

        [Fact]
        public void WriteToAnUnknownObjectFailsAndPublishesNothing()
        {
            TestDevice device = TestDevice.Create("Dev");
            Client client = new Client();
            IDataAccessServer access = new DataAccessServer(null, device.ToplevelTreenode, true, null);
            ((DataAccessServer)access).SetClient(client);
            SubscriptionServer subscriptions = new SubscriptionServer(device.ToplevelTreenode, null);
            subscriptions.SetClient(client);
            ((IBaseSubscriptionServer)subscriptions).SubscribeRequest(1, new[] { new DataReference(new DataObjectReferenceValue("Dev.Count"), 7) });
            client.Published.Clear();

            // Dev.Missing has no data object in the tree, so the write has nothing to apply to.
            access.WriteDataObjectsRequest(2, new[] { new WriteRequestData(new DataObjectReferenceValue("Dev.Missing"), 1, new I32Value(42)) });

            Assert.False(client.WriteResult.IsSuccess());
            Assert.Empty(client.Published);
            // Count keeps its initial 0, so the failed write left the tree unchanged.
            Assert.Equal(0, device.Count.Value);
        }
    }
}

/*
 * Tests the data access and subscription servers a DatasetManager creates. The dataset comes from
 * TestSettings.Create, and recording clients capture each response so the assertions can check
 * results, written references and published values.
 */
using BrinoLin.BasicDataTypes;
using BrinoLin.Frameworks.BasicDataObjects.DataAccessServiceProvider;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Services.Application.DataAccess;
using BrinoLin.Services.Application.DataAccess.BaseSubscriptionService;
using BrinoLin.Services.Application.DataAccess.DataAccessService;
using Xunit;

namespace BasicDataObjects.Tests
{
    public class DataAccessTests
    {
        /// <summary>
        /// The assertions rely on the dataset's starting values: Channel.Gain is 4, DeviceTag is
        /// "tag-1" and Serial is 7.
        /// </summary>
        private readonly TestSettings _settings = TestSettings.Create("Dataset");
        private readonly DatasetManager _manager;

        public DataAccessTests()
        {
            // xUnit builds a new class instance for every test, so each test gets its own dataset
            // and manager; the dirty callback is ignored here.
            _manager = new DatasetManager(_settings.ToplevelTreenode, 1, (dirty, info) => { });
        }

        [Fact]
        public void ReadWriteAndSubscribeThroughTheServers()
        {
            RecordingSubscriptionClient subscriber = new RecordingSubscriptionClient();
            IBaseSubscriptionServer subscriptions = _manager.CreateSubscriptionServer(subscriber);
            // Subscribing with client reference 42 publishes the current value right away: one
            // publication, Gain = 4.
            subscriptions.SubscribeRequest(1, new[] { new DataReference(_settings.Channel.Gain.FullQualifiedName, 42) });

            Assert.True(subscriber.LastResult.IsSuccess());
            Assert.Single(subscriber.Published);
            Assert.Equal(4u, ((U32Value)subscriber.Published[0].Value).Value);

            RecordingDataAccessClient client = new RecordingDataAccessClient();
            IDataAccessServer access = _manager.CreateDataAccessServer(client);
            // Writing 9 under reference 5 is echoed to the data access client, and because Gain is
            // subscribed it also produces a second publication under reference 42 with value 9.
            access.WriteDataObjectsRequest(2, new[] { new WriteRequestData(_settings.Channel.Gain.FullQualifiedName, 5, new U32Value(9)) });

            Assert.True(client.LastResult.IsSuccess());
            Assert.Equal(new[] { 5 }, client.LastWrittenReferences);
            Assert.Equal(9u, _settings.Channel.Gain.Value);
            Assert.Equal(2, subscriber.Published.Count);
            Assert.Equal(42, subscriber.Published[1].ClientReference);
            Assert.Equal(9u, ((U32Value)subscriber.Published[1].Value).Value);

            access.ReadDataObjectsRequest(3, new[] { new DataReference(_settings.DeviceTag.FullQualifiedName, 8) });
            Assert.True(client.LastResult.IsSuccess());
            Assert.Equal("tag-1", ((StringValue)client.LastRead[0].Value).Value);
        }

        [Fact]
        public void WriteToADataObjectTheDatasetKeepsClosedIsRefused()
        {
            RecordingDataAccessClient client = new RecordingDataAccessClient();
            IDataAccessServer access = _manager.CreateDataAccessServer(client);

            // Serial cannot be written through the server: the write answers
            // CannotWriteDataObjectException and the value stays 7.
            access.WriteDataObjectsRequest(1, new[] { new WriteRequestData(_settings.Serial.FullQualifiedName, 1, new U32Value(99)) });

            Assert.IsType<CannotWriteDataObjectException>(client.LastResult);
            Assert.Equal(7u, _settings.Serial.Value);
        }

        [Fact]
        public void ReadOfAnUnknownDataObjectAnswersWithTheError()
        {
            RecordingDataAccessClient client = new RecordingDataAccessClient();
            IDataAccessServer access = _manager.CreateDataAccessServer(client);

            // A path the dataset does not contain fails the read, and its slot in the read result
            // is null.
            access.ReadDataObjectsRequest(1, new[] { new DataReference(new DataObjectReferenceValue("Dataset.Missing"), 3) });

            Assert.False(client.LastResult.IsSuccess());
            Assert.Null(client.LastRead[0]);
        }
    }
}

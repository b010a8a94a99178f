/*
 * Tests how a dataset-locking data port behaves through activation and deactivation. Connect wires
 * a TestDataPort to the test dataset and to a TestDataSyncServer, then sends the port's initialize
 * request. Each test then drives activation and deactivation through the PortConnectClient's
 * sequence contributions, and releases the pending lock or unlock answer with AnswerPending.
 * _lockStates records every DatasetLockingStateChangedEvent, and the data sync server's Requests
 * list records the lock and unlock calls in order, so the assertions compare both histories. The
 * constructor's thread marker and device type registration must come before Connect.
 */
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using BrinoLin.Frameworks.DeviceApplicationModules.BasicBaseModules;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Infrastructure.Localization;
using BrinoLin.Services.Application.DataAccess.DataAccessService;
using BrinoLin.Services.Application.DataAccess.DataSynchronizationService;
using BrinoLin.Services.Implementation.Clients.Application.DataAccess.DataSynchronizationService;
using PrireLin.Infrastructure.Helper;
using Xunit;

namespace BasicDataObjects.Tests
{
    public class TestModuleDataset : SimpleDataObjectContainerDatasetBase
    {
        /// <summary>
        /// Dataset built over a TestSettings container, which the first test later casts back from
        /// DataObjectContainer to reach its DeviceTag.
        /// </summary>
        public TestModuleDataset() : base(new TestSettings(), 1) { }
    }

    /// <summary>A module's data port: serves data access from the module dataset and locks it while active.</summary>
    public class TestDataPort : DirectDataAccessProviderPortBase
    {
        /// <summary>
        /// Passing true enables dataset locking for this port, which is what makes activation send
        /// a lock request.
        /// </summary>
        public TestDataPort() : base(true) { }
        protected override void Initialize() { }
        /// <summary>
        /// The port needs nothing extra, so it answers its services request at once and
        /// initialization completes within PortInitializeRequest.
        /// </summary>
        protected override void InitializeServicesRequest(RequiredServices requiredServices) { InitializeServicesResponse(); }
    }

    public class PortActivationTests
    {
        private readonly TestModuleDataset _dataset = new TestModuleDataset();
        private readonly TestDataPort _port = new TestDataPort();
        private readonly PortConnectClient _portConnect = new PortConnectClient();
        /// <summary>
        /// Every value DatasetLockingStateChangedEvent reports, in order; it stays empty until a
        /// lock answer is delivered.
        /// </summary>
        private readonly List<bool> _lockStates = new List<bool>();
        /// <summary>
        /// Created in Connect, because it needs the port's data sync client, which the port hands
        /// out only after PortInitializeInternals.
        /// </summary>
        private TestDataSyncServer _dataSync;

        public PortActivationTests()
        {
            // The device application server runs modules on threads it marks as its own.
            Thread.SetData(Thread.GetNamedDataSlot(CoDIAThreadHelper.ThreadMarkerName), true);
            CodiaResourceManager.RegisterDeviceType("TestDevice", "Instance1");
            // The device type is registered first because Connect fetches the resource manager for
            // this type and instance.
            _dataset.Initialize("TestModule", "Instance1", new Hashtable());
        }

        private void Connect()
        {
            IPortConnectServer server = _port;
            server.PortInitializeInternals(new TestStatemachineContribution(), _dataset, null, null,
                CodiaResourceManager.GetResourceManager("TestDevice", "Instance1"), new Hashtable(), "TestModule", "DataPort");

            // The server is built around the port's own data sync client, so its answers come back
            // to this port.
            _dataSync = new TestDataSyncServer((DataSynchronizationClient)_port.GetServiceClient(DynamicPortBase.DataSyncPortName, typeof(IDataSynchronizationServer)));
            RequiredServices services = new RequiredServices(1, null, null, null);
            // Registers the server as the port's required data sync service under the port name
            // the port asks for.
            services.AddService(DynamicPortBase.DataSyncPortName, typeof(IDataSynchronizationServer), _dataSync, false);
            // Subscribed before PortInitializeRequest so that no lock state change can be missed.
            _port.DatasetLockingStateChangedEvent += locked => _lockStates.Add(locked);
            server.PortInitializeRequest(1, services, new UnusedApplicationServer(), _portConnect);
        }

        [Fact]
        public void PortActivatedWithItsRequiredServicesLocksTheDatasetAndServesIt()
        {
            Connect();

            _portConnect.Sequence_PortActivateContribute(new SequenceContext("TestModule"));
            // Activation alone only sends the lock request; no lock state is reported until
            // AnswerPending delivers the server's answer.
            Assert.Empty(_lockStates);
            _dataSync.AnswerPending();

            Assert.Equal(new[] { "lock" }, _dataSync.Requests);
            Assert.Equal(new[] { true }, _lockStates);
            Assert.True(_port.IsDatasetLocked);
            // No sequence remains in the module's domain once activation has completed.
            Assert.Equal(0, CoRoutine.SequenceDomains.GetSequencesCount("TestModule"));

            RecordingDataAccessClient client = new RecordingDataAccessClient();
            IDataAccessServer access = (IDataAccessServer)_port.GetService(typeof(IDataAccessServer), client);
            // Reads reference 1 by the device tag's full qualified name; the expected "tag-1" is
            // the value the TestSettings tag holds.
            access.ReadDataObjectsRequest(1, new[] { new BrinoLin.Services.Application.DataAccess.DataReference(((TestSettings)_dataset.DataObjectContainer).DeviceTag.FullQualifiedName, 1) });
            Assert.Equal("tag-1", client.LastRead[0].Value.ToString());

            _portConnect.Sequence_PortDeactivateContribute(new SequenceContext("TestModule"));
            _dataSync.AnswerPending();

            Assert.Equal(new[] { "lock", "unlock" }, _dataSync.Requests);
            Assert.Equal(0, CoRoutine.SequenceDomains.GetSequencesCount("TestModule"));
        }

        [Fact]
        public void RefusedLockStillActivatesThePortButReportsTheDatasetUnlocked()
        {
            Connect();
            // LockResult makes the server answer the next lock request with
            // CannotLockDatasetException.
            _dataSync.LockResult = new CannotLockDatasetException();

            _portConnect.Sequence_PortActivateContribute(new SequenceContext("TestModule"));
            _dataSync.AnswerPending();
            _portConnect.Sequence_PortDeactivateContribute(new SequenceContext("TestModule"));

            // The refused lock is still reported through the event, as false.
            Assert.Equal(new[] { false }, _lockStates);
            Assert.False(_port.IsDatasetLocked);
            // Nothing was locked, so deactivation sends no unlock request.
            Assert.Equal(new[] { "lock" }, _dataSync.Requests);
        }
    }
}

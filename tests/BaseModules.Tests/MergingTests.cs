/*
 * Checks that child clients taken from MainPort.Instance's merging parent communication share the
 * device model fixture's connection. TestRequest is the transaction the children send.
 * TransactionChildClient records each answer as a short string, and ChildClient adds the
 * device-parameter answers. Each test queues requests, runs the fixture's host to deliver them,
 * then compares the recorded strings with the requests the model saw.
 */
using System.Collections.Generic;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Services.Application.Communication;
using BrinoLin.Services.Application.Communication.CommunicationManagementService;
using BrinoLin.Services.Application.Communication.TransactionManagementService;
using PrireLin.Services.Application.Communication.DeviceModelCommunicationService;
using PrireLin.Services.Application.Communication.TransactionManagementService;
using Xunit;

namespace BaseModules.Tests
{
    /// <summary>A transaction of a child DTM, as the protocol's request types carry one.</summary>
    public sealed class TestRequest : TransactionRequestBase
    {
        public TestRequest(uint reference) : base(reference, false) { }
    }

    /// <summary>A child DTM's client of the device model's transaction service alone.</summary>
    public class TransactionChildClient : ITransactionManagementClient
    {
        /// <summary>
        /// Entries appear in the order the answers arrive, and tests compare them as whole
        /// sequences; for example, a refused transaction adds "transactions failed:
        /// InvalidConnectionHandleException".
        /// </summary>
        public readonly List<string> Responses = new List<string>();
        /// <summary>
        /// Holds the handle from the latest open answer and stays null until one arrives; tests
        /// pass it back on later requests.
        /// </summary>
        public ConnectionHandle Handle;

        /// <summary>
        /// result.IsSuccess() picks the suffix, and only a failure adds the exception's type name,
        /// so two different failures of one request can be told apart.
        /// </summary>
        protected void add(string name, CoDIAException result) { Responses.Add(name + (result.IsSuccess() ? " ok" : " failed: " + result.GetType().Name)); }

        public void OpenConnectionResponse(int requestId, CoDIAException result, ConnectionHandle handle, OpenResponseParameters parameters) { Handle = handle; add("open", result); }
        public void CloseConnectionResponse(int requestId, CoDIAException result, CloseResponseParameters parameters) { add("close", result); }
        public void AbortConnectionResponse(int requestId, CoDIAException result, AbortResponseParameters parameters) { add("abort", result); }
        /// <summary>
        /// A notification carries no result, so it is recorded by its bare name.
        /// </summary>
        public void ConnectionAbortedNotification(ConnectionHandle handle, AbortResponseParameters parameters) { Responses.Add("aborted"); }
        public void ExecuteTransactionsResponse(int requestId, CoDIAException result, ConnectionHandle handle, TransactionResponseBase[] transactionResponses) { add("transactions", result); }
        public void LockConnectionResponse(int requestId, CoDIAException result, ConnectionHandle handle, string lockReference) { add("lock", result); }
        public void UnlockConnectionResponse(int requestId, CoDIAException result, ConnectionHandle handle) { add("unlock", result); }
        /// <summary>
        /// Lock state changes are not recorded, so no test can observe them through Responses.
        /// </summary>
        public void LockStateChangedNotification(ConnectionHandle handle, bool newLockState) { }
    }

    /// <summary>A child DTM's communication client on the device model's merged communication.</summary>
    public sealed class ChildClient : TransactionChildClient, IDeviceModelCommunicationClient
    {
        /// <summary>
        /// Progress notifications are ignored, so only final answers appear in Responses.
        /// </summary>
        public void ReadMultipleProgressNotification(ConnectionHandle handle, int clientRef, int totalTransactions, int finishedTransactions) { }
        public void WriteMultipleProgressNotification(ConnectionHandle handle, int clientRef, int totalTransactions, int finishedTransactions) { }
        public void ReadDeviceParametersResponse(int requestId, CoDIAException result, ConnectionHandle handle, int clientRef, DeviceParameterValue[] deviceParameters) { add("read", result); }
        public void WriteDeviceParametersResponse(int requestId, CoDIAException result, ConnectionHandle handle, int clientRef, DeviceParameterValue[] deviceParameters) { add("write", result); }
        /// <summary>
        /// The connection state is recorded by its enum value instead of ok or failed.
        /// </summary>
        public void GetConnectionStateResponse(int requestId, CoDIAException result, EGetConnectionState state) { Responses.Add("state " + state); }
    }

    public class MergingTests
    {
        // Child DTMs share the device model's one connection: their opens and closes do not reach
        // the parent, their transactions go out on the shared connection, and a client that has
        // closed is refused.
        [Fact]
        public void ChildConnectionsAreMergedIntoTheDeviceModelsConnection()
        {
            // The model connects before any child opens, so its own open is the only "open" the
            // model sees.
            DeviceModelFixture model = new DeviceModelFixture();
            model.Connect();
            ChildClient first = new ChildClient();
            ChildClient second = new ChildClient();
            // Each child gets its own server from the same MainPort instance, yet both are merged
            // onto the model's one connection.
            IDeviceModelCommunicationServer firstServer = MainPort.Instance.GetMergingDeviceModelParentCommunication(first);
            IDeviceModelCommunicationServer secondServer = MainPort.Instance.GetMergingDeviceModelParentCommunication(second);

            firstServer.OpenConnectionRequest(1, 1, "First");
            secondServer.OpenConnectionRequest(2, 2, "Second");
            // Requests are queued until the host runs, so each Run between steps fixes the order
            // the assertions expect.
            model.Host.Run();
            firstServer.ExecuteTransactionsRequest(3, first.Handle, null, new TransactionRequestBase[] { new TestRequest(1), new TestRequest(2) });
            model.Host.Run();
            // first.Handle keeps the old handle after this close, so request 6 later uses a closed
            // handle.
            firstServer.CloseConnectionRequest(4, first.Handle);
            model.Host.Run();
            secondServer.ExecuteTransactionsRequest(5, second.Handle, null, new TransactionRequestBase[] { new TestRequest(3) });
            // Requests 5 and 6 are delivered in one Run; only 5 reaches the model, as
            // "transactions 1", while 6 is refused.
            firstServer.ExecuteTransactionsRequest(6, first.Handle, null, new TransactionRequestBase[] { new TestRequest(4) });
            model.Host.Run();

            // "transactions 2" counts the two TestRequests that request 3 sends together.
            Assert.Equal(new[] { "open", "transactions 2", "transactions 1" }, model.Requests);
            Assert.Single(model.Communication.Open);
            Assert.Equal(new[] { "open ok", "transactions ok", "close ok", "transactions failed: InvalidConnectionHandleException" }, first.Responses);
            Assert.Equal(new[] { "open ok", "transactions ok" }, second.Responses);
        }

        // A child DTM that uses the device model's transaction service alone sends transactions
        // while the device model is not connected: they are refused with an invalid handle.
        [Fact]
        public void TransactionsOfATransactionClientWhileClosedAreRefused()
        {
            DeviceModelFixture model = new DeviceModelFixture();
            TransactionChildClient child = new TransactionChildClient();
            ITransactionManagementServer server = MainPort.Instance.GetMergingTransactionParentCommunication(child);

            // The handle is built by the test rather than taken from an open answer, because the
            // model was never connected.
            server.ExecuteTransactionsRequest(1, new ConnectionHandle("Child", 1), null, new TransactionRequestBase[] { new TestRequest(1) });
            // Run is still needed: the refusal arrives as a queued answer, not synchronously.
            model.Host.Run();

            Assert.Equal(new[] { "transactions failed: InvalidConnectionHandleException" }, child.Responses);
        }
    }
}

/*
 * Drives a device model's parameter read from start to finish without a device. Each test loads an
 * XML layout into a TestMasterServer. The layout has one byte parameter, Level, and one
 * transaction, ReadLevel. The server is wired to a ProtocolServer that only records the protocol
 * requests, and the test then answers those requests itself through the server's transaction
 * client. Open must run before Read, because the read uses the handle that the open response
 * returned. The tests also depend on request order: RequestIds[0] is the open request and
 * RequestIds[1] is the transaction request.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using BrinoLin.BasicDataTypes;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.AsynchronousExecution.Implementation;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Services.Application.Communication;
using BrinoLin.Services.Application.Communication.CommunicationManagementService;
using BrinoLin.Services.Application.Communication.TransactionManagementService;
using BrinoLin.Services.Application.UserInteraction.MessagingService;
using BrinoLin.Services.Implementation.Clients.Application.Communication.CommunicationManagementService;
using PrireLin.Frameworks.Communication.DeviceModelCommunicationService.ServerImplementation;
using PrireLin.Frameworks.Communication.DeviceModelCommunicationService.Transactions;
using PrireLin.Services.Application.Communication.DeviceModelCommunicationService;
using PrireLin.Services.Application.Communication.TransactionManagementService;
using PrireLin.Services.Implementation.Application.Communication.CommunicationManagementService;
using PrireLin.Services.Implementation.Application.Communication.DeviceModelCommunicationService;
using PrireLin.Services.Implementation.Application.Communication.TransactionManagementService;
using PrireLin.Services.Infrastructure.ModuleTimerService;
using Xunit;

namespace FdtFrameworks.Tests
{
    /// <summary>
    /// A device model reads a parameter through the device model communication master server: the
    /// server loads its device layout and transactions from the configuration, opens the connection
    /// on the protocol server, runs the parameter's read transaction there and hands the value back;
    /// a failed transaction is reported to the user and to the reader.
    /// </summary>
    public class MasterServerReadTests
    {
        /// <summary>
        /// Used as the domain of every SequenceContext and as the base domain of the server, so the
        /// contexts and the server share one name.
        /// </summary>
        private const string Domain = "MasterServerReadTests";

        /// <summary>
        /// Defines one parameter class Byte of type U8Value with one element, one region Device
        /// holding only Level, and one read transaction ReadLevel that reads Level. The readwrite
        /// test rewrites the access and type attributes with string Replace, so these attribute
        /// texts must keep exactly this spelling.
        /// </summary>
        private const string Config =
            "<DeviceCommunication xmlns='http://devicecommunication.example/DeviceCommunication'>" +
            "<DeviceLayout><DeviceParameterClasses><DeviceParameterClass name='Byte' datatype='U8Value' access='readonly' elementcount='1'/></DeviceParameterClasses>" +
            "<DeviceParameterRegions><DeviceParameterRegion name='Device' parameterclass='Byte'><DeviceParameters><DeviceParameter name='Level'/></DeviceParameters></DeviceParameterRegion></DeviceParameterRegions></DeviceLayout>" +
            "<DeviceTransactions><TransactionRegions><TransactionRegion name='Device'><Transactions>" +
            "<Transaction type='read' id='ReadLevel'><Parameters><Parameter name='Level'/></Parameters></Transaction>" +
            "</Transactions></TransactionRegion></TransactionRegions></DeviceTransactions></DeviceCommunication>";

        /// <summary>
        /// Load builds a new master each time but hands it these same objects. xUnit creates a
        /// fresh instance of the test class for every test, so the recorded lists start empty in
        /// each test.
        /// </summary>
        private readonly RecordingErrorUserInteraction _userInteraction = new RecordingErrorUserInteraction();
        private readonly ProtocolServer _protocol = new ProtocolServer();
        /// <summary>
        /// Replaced on every Load. _handle stays null until Open succeeds, and it is then passed to
        /// every read.
        /// </summary>
        private TestMasterServer _master;
        private ConnectionHandle _handle;

        public MasterServerReadTests()
        {
            // Every test starts with the readonly configuration loaded; a test that needs another
            // layout calls Load again, which replaces _master.
            Load(Config);
        }

        private void Load(string config)
        {
            _master = new TestMasterServer(_userInteraction);
            // LoadConfig takes a file path, so the XML is written to a temp file with a random
            // name, which keeps concurrent runs from sharing one file.
            string file = Path.Combine(Path.GetTempPath(), "MasterServerReadTests-" + Path.GetRandomFileName() + ".xml");
            File.WriteAllText(file, config);
            _master.LoadConfig(file);
            File.Delete(file);
            // The protocol server receives the master's transaction client so the tests can answer
            // the requests the master sends. The cast is needed because the Client field is typed
            // as the concrete client class.
            _master.SetTransactionServer(_protocol);
            _protocol.Client = (BrinoLin.Services.Implementation.Clients.Application.Communication.TransactionManagementService.TransactionManagementClient)_master.GetTransactionClient();
        }

        private void Open()
        {
            // Starts the open sequence and answers it at once. The open request is the first
            // request the ProtocolServer sees, so its id is RequestIds[0]. The handle in the
            // answer uses connection name "Device" and reference 1, matching the values passed to
            // the request.
            var context = new SequenceContext(Domain);
            ((ICommunicationManagementMasterServer)_master).Sequence_OpenConnectionRequest(context, new CommunicationManagementClient(), 1, "Device",
                new DeviceModelCommunicationOpenRequestParameters(new Hashtable()));
            _protocol.Client.OpenConnectionResponse(_protocol.RequestIds[0], CoDIAException.Success, new ConnectionHandle("Device", 1), null);
            // The answer completes the sequence before OpenConnectionResponse returns, so the
            // context already holds the open response here. The handle taken from it is the one
            // every read must use.
            var response = (CommunicationManagementClientData.OpenConnectionResponse)context.ExecutionResult.Result;
            Assert.True(response.ResponseCode.IsSuccess());
            _handle = response.Handle;
        }

        private SequenceContext Read()
        {
            // Starts a read of Level on the open handle and returns without answering it; the
            // caller answers the transaction request and then inspects this context.
            var context = new SequenceContext(Domain);
            ((IDeviceModelCommunicationMultiClientServer)_master).Sequence_ReadDeviceParametersRequest(context, new DeviceModelCommunicationClient(), _handle, 3,
                new[] { new DeviceParameterDescription("Level", null, 1) });
            return context;
        }

        [Fact]
        public void ParameterIsReadThroughItsTransaction()
        {
            Open();
            SequenceContext read = Read();

            // The master turned the Level read into the transaction built by
            // TransactionEntries2DeviceTransactions for ReadLevel, and it is the first transaction
            // the protocol received.
            Assert.Equal("ReadLevel", ((TestRequest)_protocol.Transactions[0]).TransactionId);
            // RequestIds[1] is the transaction request, because the open request took index 0.
            // ProcessTransactionResponse wraps the byte 42 in a U8Value, so the read returns
            // (byte)42.
            _protocol.Client.ExecuteTransactionsResponse(_protocol.RequestIds[1], CoDIAException.Success, _handle, new TransactionResponseBase[] { new TestResponse(42) });

            var response = (DeviceModelCommunicationClientData.ReadDeviceParametersResponse)read.ExecutionResult.Result;
            Assert.True(response.ResponseCode.IsSuccess());
            Assert.Equal("Level", response.DeviceParameters[0].DeviceParameterName);
            Assert.Equal((byte)42, ((U8Value)response.DeviceParameters[0].Data).Value);
        }

        [Fact]
        public void ReadWriteTransactionWithoutCommandIsReadThroughItsReadHalf()
        {
            // Reloads with the parameter writable and the transaction declared readwrite with no
            // command element. The read must still go out as ReadLevel and return 42, as in the
            // readonly case.
            Load(Config.Replace("access='readonly'", "access='readwrite'").Replace("type='read'", "type='readwrite'"));
            Open();
            SequenceContext read = Read();

            Assert.Equal("ReadLevel", ((TestRequest)_protocol.Transactions[0]).TransactionId);
            _protocol.Client.ExecuteTransactionsResponse(_protocol.RequestIds[1], CoDIAException.Success, _handle, new TransactionResponseBase[] { new TestResponse(42) });

            var response = (DeviceModelCommunicationClientData.ReadDeviceParametersResponse)read.ExecutionResult.Result;
            Assert.True(response.ResponseCode.IsSuccess());
            Assert.Equal((byte)42, ((U8Value)response.DeviceParameters[0].Data).Value);
        }

        [Fact]
        public void FailedTransactionIsReportedToTheUserAndTheReader()
        {
            Open();
            SequenceContext read = Read();
            // Any failing result works here; the assertions check that this very instance is
            // passed on.
            var deviceError = new CommunicationErrorException("device does not answer");

            // Answers the transaction request with the error and with no responses.
            _protocol.Client.ExecuteTransactionsResponse(_protocol.RequestIds[1], deviceError, _handle, null);

            // The user interaction records only failing results, so index 0 is this error.
            // Assert.Same requires that the same instance reached both the user and the read's
            // response code.
            Assert.Same(deviceError, _userInteraction.TransactionResults[0]);
            var response = (DeviceModelCommunicationClientData.ReadDeviceParametersResponse)read.ExecutionResult.Result;
            Assert.Same(deviceError, response.ResponseCode);
        }

        /// <summary>
        /// Carries only the configured transaction id, which it also puts into the hash fields so
        /// the id counts in the request's hash data.
        /// </summary>
        private sealed class TestRequest : TransactionRequestBase
        {
            public readonly string TransactionId;
            public TestRequest(string transactionId) { TransactionId = transactionId; }
            protected override void OnGetHashData(ArrayList customHashFields) { customHashFields.Add(TransactionId); }
        }

        /// <summary>
        /// The single byte the protocol answers with; ProcessTransactionResponse turns it into the
        /// parameter value.
        /// </summary>
        private sealed class TestResponse : TransactionResponseBase
        {
            public readonly byte Value;
            public TestResponse(byte value) { Value = value; }
            protected override void OnGetHashData(ArrayList customHashFields) { customHashFields.Add(Value); }
        }

        /// <summary>A device model's communication server for a protocol whose transactions carry one byte.</summary>
        private sealed class TestMasterServer : DMCommMasterServer
        {
            public TestMasterServer(ITransactionErrorUserInteraction ui) : base(Domain, 1, ui) { }

            protected override void PrepareTransactionTypes(Transaction t) { }

            /// <summary>
            /// Builds one device transaction per configured entry, in the same order, each paired
            /// with a TestRequest named by the entry's configured id. For example, id='ReadLevel'
            /// in the XML becomes TestRequest("ReadLevel").
            /// </summary>
            protected override DeviceTransactionBase[] TransactionEntries2DeviceTransactions(TransactionEntry[] transactions, int transactionId)
            {
                var result = new DeviceTransactionBase[transactions.Length];
                for (int i = 0; i < transactions.Length; i++)
                    result[i] = new DeviceTransactionBase(transactions[i], new TestRequest(transactions[i].Transaction.id));
                return result;
            }

            /// <summary>
            /// Always reports success with exactly one U8Value, which matches the elementcount of 1
            /// in the parameter class.
            /// </summary>
            protected override CoDIAException ProcessTransactionResponse(int requestId, TransactionResponseBase transactionResponse, DeviceTransactionBase devTrans, out CoDIAValue[] values)
            {
                values = new CoDIAValue[] { new U8Value(((TestResponse)transactionResponse).Value) };
                return CoDIAException.Success;
            }

            /// <summary>
            /// Open, close and abort parameters pass through unchanged, since this protocol uses
            /// the same parameter objects on both sides.
            /// </summary>
            public override OpenResponseParameters ConvertOpenResponseParameters(OpenRequestParameters relatedRequestParameters, CoDIAException result, ConnectionHandle handle, OpenResponseParameters responseParameters) { return responseParameters; }
            public override CloseRequestParameters ConvertCloseRequestParameters(DeviceModelCommunicationCloseRequestParameters parameters) { return parameters; }
            public override CloseResponseParameters ConvertCloseResponseParameters(CloseRequestParameters relatedRequestParameters, CoDIAException result, ConnectionHandle handle, CloseResponseParameters responseParameters) { return responseParameters; }
            public override AbortRequestParameters ConvertAbortRequestParameters(DeviceModelCommunicationAbortRequestParameters parameters) { return parameters; }
            public override AbortResponseParameters ConvertAbortResponseParameters(AbortRequestParameters relatedRequestParameters, CoDIAException result, ConnectionHandle handle, AbortResponseParameters responseParameters) { return responseParameters; }
            /// <summary>
            /// No close parameters are derived from the open parameters, and an abort notification
            /// gets empty parameters.
            /// </summary>
            protected override CloseRequestParameters CreateCloseRequestParametersFromOpenRequestParameters(DeviceModelCommunicationOpenRequestParameters openParameters) { return null; }
            protected override AbortResponseParameters CreateAbortNotificationParametersFromOpenRequestParameters(DeviceModelCommunicationOpenRequestParameters openParameters) { return new AbortResponseParameters(); }
        }

        /// <summary>The protocol layer under the device model: records the requests; the tests answer them.</summary>
        private sealed class ProtocolServer : ITransactionManagementServer
        {
            /// <summary>
            /// Set by Load once the master exists; the tests call its response methods to answer
            /// the requests recorded here.
            /// </summary>
            public BrinoLin.Services.Implementation.Clients.Application.Communication.TransactionManagementService.TransactionManagementClient Client;
            /// <summary>
            /// One id per open, close, abort or execute request, in arrival order. Tests index this
            /// list by position, so any extra request before the read would shift RequestIds[1].
            /// </summary>
            public readonly List<int> RequestIds = new List<int>();
            /// <summary>
            /// The transactions of every execute request, flattened in arrival order.
            /// </summary>
            public readonly List<TransactionRequestBase> Transactions = new List<TransactionRequestBase>();

            public void OpenConnectionRequest(int requestId, int clientReference, string connectionName, OpenRequestParameters parameters = null) { RequestIds.Add(requestId); }
            public void CloseConnectionRequest(int requestId, ConnectionHandle handle, CloseRequestParameters parameters = null) { RequestIds.Add(requestId); }
            public void AbortConnectionRequest(int requestId, ConnectionHandle handle, AbortRequestParameters parameters) { RequestIds.Add(requestId); }
            public void ExecuteTransactionsRequest(int requestId, ConnectionHandle handle, string lockReference, TransactionRequestBase[] transactions)
            {
                RequestIds.Add(requestId);
                Transactions.AddRange(transactions);
            }
            /// <summary>
            /// Lock and unlock requests are neither recorded nor answered.
            /// </summary>
            public void LockConnectionRequest(int requestId, ConnectionHandle handle) { }
            public void UnlockConnectionRequest(int requestId, ConnectionHandle handle, string lockReference) { }
        }

        /// <summary>Where the server reports errors to the user (a message box in the DTMs).</summary>
        private sealed class RecordingErrorUserInteraction : ITransactionErrorUserInteraction
        {
            /// <summary>
            /// Only failures are recorded: a successful transaction response adds nothing, while a
            /// conversion failure always adds its result.
            /// </summary>
            public readonly List<CoDIAException> TransactionResults = new List<CoDIAException>();

            public void SetMessagingServer(IMessagingServer server) { }
            public void SetTimerServer(IModuleTimerServer timerServer) { }

            /// <summary>
            /// Each callback ends by finishing the context it was given; see Finish.
            /// </summary>
            public void Sequence_OpenResponseReceived(SequenceContext context, CoDIAException result, OpenResponseParameters parameters, OpenRequestParameters relatedRequestParameters)
            {
                Finish(context);
            }

            public void Sequence_TransactionResponseReceived(SequenceContext context, CoDIAException result, TransactionResponseBase[] transactionResponses, TransactionRequestBase[] relatedTransactionRequests)
            {
                if (!result.IsSuccess())
                    TransactionResults.Add(result);
                Finish(context);
            }

            public void Sequence_TransactionResponseConversionFailed(SequenceContext context, CoDIAException result, TransactionResponseBase[] transactionResponses, TransactionRequestBase[] relatedTransactionRequests)
            {
                TransactionResults.Add(result);
                Finish(context);
            }

            /// <summary>
            /// Points the context at Answered and runs it with no arguments, so the callback's
            /// sequence ends with success whatever result was reported. The read still receives the
            /// error, as the failure test shows, so that error does not come from this sequence
            /// result.
            /// </summary>
            private static void Finish(SequenceContext context)
            {
                context.ContextInformation.SequenceFunction = Answered;
                CoRoutine.ExecuteSequence(context, new object[0]);
            }

            [SequenceImplementationFound]
            private static void Answered(SequenceContext context)
            {
                // Success and Finished are set together, ending the sequence in one step.
                context.SetSequenceResult(CoDIAException.Success);
                context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
            }
        }
    }
}

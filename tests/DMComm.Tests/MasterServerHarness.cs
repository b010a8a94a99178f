/*
 * Test scaffolding that puts a device model's master server between two recording fakes: the
 * protocol layer below it and the user's messaging service. The base constructor writes a
 * temporary device configuration with one parameter and loads it into the master. It then wires in
 * the fakes and drives an open connection to its end by answering the protocol's open request
 * itself, so every test starts with a handle. A test calls Read, finds the resulting transaction
 * in ProtocolServer.Transactions and answers it through ProtocolServer.Client, which completes the
 * context Read returned.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using BrinoLin.BasicDataTypes;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Services.Application.Communication;
using BrinoLin.Services.Application.Communication.CommunicationManagementService;
using BrinoLin.Services.Application.Communication.TransactionManagementService;
using BrinoLin.Services.Application.UserInteraction.MessagingService;
using BrinoLin.Services.Implementation.Clients.Application.Communication.CommunicationManagementService;
using BrinoLin.Services.Implementation.Clients.Application.UserInteraction.MessagingService;
using PrireLin.Frameworks.Communication.DeviceModelCommunicationService.ServerImplementation;
using PrireLin.Services.Application.Communication.DeviceModelCommunicationService;
using PrireLin.Services.Application.Communication.TransactionManagementService;
using PrireLin.Services.Implementation.Application.Communication.CommunicationManagementService;
using PrireLin.Services.Implementation.Application.Communication.DeviceModelCommunicationService;
using TransactionManagementClient = BrinoLin.Services.Implementation.Clients.Application.Communication.TransactionManagementService.TransactionManagementClient;

namespace DMComm.Tests
{
    /// <summary>
    /// The protocol layer under a device model's master server: records the requests; the tests
    /// answer them through the master server's transaction client.
    /// </summary>
    internal sealed class ProtocolServer : ITransactionManagementServer
    {
        /// <summary>
        /// Set by the base constructor to the master's transaction client; tests call its response
        /// methods with ids taken from RequestIds to answer what the master asked.
        /// </summary>
        public TransactionManagementClient Client;
        /// <summary>
        /// Ids of open, close, abort and execute requests in arrival order; lock and unlock
        /// requests are not recorded, so index 0 is the open and each later read's execute request
        /// follows it.
        /// </summary>
        public readonly List<int> RequestIds = new List<int>();
        /// <summary>
        /// Transactions of all execute requests, flattened in arrival order: the first read's
        /// transaction is at index 0, a second read's at 1.
        /// </summary>
        public readonly List<TransactionRequestBase> Transactions = new List<TransactionRequestBase>();

        /// <summary>
        /// Parameters of the latest open request; each later open overwrites them.
        /// </summary>
        public OpenRequestParameters Opened;
        public void OpenConnectionRequest(int requestId, int clientReference, string connectionName, OpenRequestParameters parameters = null) { RequestIds.Add(requestId); Opened = parameters; }
        public void CloseConnectionRequest(int requestId, ConnectionHandle handle, CloseRequestParameters parameters = null) { RequestIds.Add(requestId); }
        public void AbortConnectionRequest(int requestId, ConnectionHandle handle, AbortRequestParameters parameters) { RequestIds.Add(requestId); }
        public void ExecuteTransactionsRequest(int requestId, ConnectionHandle handle, string lockReference, TransactionRequestBase[] transactions)
        {
            RequestIds.Add(requestId);
            Transactions.AddRange(transactions);
        }
        public void LockConnectionRequest(int requestId, ConnectionHandle handle) { }
        public void UnlockConnectionRequest(int requestId, ConnectionHandle handle, string lockReference) { }
    }

    /// <summary>The user's side of the messaging service: records the messages; the tests close them.</summary>
    internal sealed class RecordingMessagingServer : IMessagingServer
    {
        public readonly List<int> RequestIds = new List<int>();
        public readonly List<string> Messages = new List<string>();

        public void ShowErrorMessageRequest(int requestId, LocalizedStringValue title, LocalizedStringValue description)
        {
            RequestIds.Add(requestId);
            // The default text is formatted with its arguments, so assertions can look for
            // substrings such as a decoded error code; placeholders with no matching argument make
            // string.Format throw here.
            Messages.Add(string.Format(description.DefaultText, description.StringArgs));
        }

        /// <summary>
        /// Input dialogs are neither recorded nor answered.
        /// </summary>
        public void ShowInputDialogRequest(int requestId, LocalizedStringValue title, LocalizedStringValue description, InputDialogIcon icon, InputDialogButtons buttons, InputDialogButton defaultButton) { }

        public void Close(int index)
        {
            // Answers the request id recorded at the same index with success; an index past the
            // recorded messages throws ArgumentOutOfRangeException.
            new MessagingClient().ShowErrorMessageResponse(RequestIds[index], CoDIAException.Success);
        }
    }

    /// <summary>
    /// A protocol's master server as its main port makes it: configured with the device layout of one parameter,
    /// on the recording protocol layer and messaging server, with the device model's connection opened through it.
    /// </summary>
    public abstract class MasterServerTestBase
    {
        /// <summary>
        /// The sequence domain that every SequenceContext of this instance is created in.
        /// </summary>
        private readonly string _domain;
        internal readonly DMCommMasterServer _master;
        internal readonly ProtocolServer _protocol = new ProtocolServer();
        internal readonly RecordingMessagingServer _messaging = new RecordingMessagingServer();
        /// <summary>
        /// The handle the completed open gave the device model; every read passes it to the master.
        /// </summary>
        internal readonly ConnectionHandle _handle;

        /// <summary>
        /// commands is XML placed unescaped inside the transaction's Command element;
        /// openParameters travel inside the DeviceModelCommunicationOpenRequestParameters of the
        /// open.
        /// </summary>
        protected MasterServerTestBase(string domain, DMCommMasterServer master, string commands, Hashtable openParameters)
        {
            _domain = domain;
            _master = master;
            string file = Config.Write(commands);
            _master.LoadConfig(file);
            // The configuration file is deleted as soon as LoadConfig returns, so the master must
            // have read it by then.
            File.Delete(file);
            _master.SetMessagingServer(_messaging);
            _master.SetTransactionServer(_protocol);
            // The cast needs the master to hand out this concrete client type and throws
            // InvalidCastException otherwise.
            _protocol.Client = (TransactionManagementClient)_master.GetTransactionClient();

            var open = new SequenceContext(_domain);
            ((ICommunicationManagementMasterServer)_master).Sequence_OpenConnectionRequest(open, new CommunicationManagementClient(), 1, "Device",
                new DeviceModelCommunicationOpenRequestParameters(openParameters));
            // The master's open reached the protocol as RequestIds[0]; answering it here with
            // success and a protocol handle is expected to complete the open sequence within this
            // call, because the next line reads its result at once.
            _protocol.Client.OpenConnectionResponse(_protocol.RequestIds[0], CoDIAException.Success, new ConnectionHandle("Device", 1), null);
            // This is the handle the master returns to its own client, not the protocol-level
            // handle ("Device", 1) passed just above.
            _handle = ((CommunicationManagementClientData.OpenConnectionResponse)open.ExecutionResult.Result).Handle;
        }

        /// <summary>The device model reads its parameter "Level".</summary>
        internal SequenceContext Read()
        {
            // Reads the single parameter with request id 3; its context stays unfinished until the
            // test answers the master's execute request.
            var context = new SequenceContext(_domain);
            ((IDeviceModelCommunicationMultiClientServer)_master).Sequence_ReadDeviceParametersRequest(context, new DeviceModelCommunicationClient(), _handle, 3,
                new[] { new DeviceParameterDescription("Level", Config.Context(), 1) });
            return context;
        }
    }

    internal static class Config
    {
        /// <summary>The context naming the parameters' area.</summary>
        public static System.Collections.Hashtable Context()
        {
            // "Area" names the DeviceParameterArea "Device" that Write puts in the layout, so the
            // parameter "Level" is found there.
            return new System.Collections.Hashtable { { "Area", "Device" } };
        }

        /// <summary>
        /// A device layout of one two-byte parameter and its read transaction with the protocol's
        /// command properties.
        /// </summary>
        public static string Write(string commands)
        {
            // One read-only class "Word" of one U16 element with ConvertU16ValueBE, with which the
            // answer bytes 0x12 0x34 read back as 0x1234. One area "Device" holds "Level", and one
            // read transaction "ReadLevel" carries the given command properties for it.
            string xml =
                "<DeviceCommunication xmlns='http://devicecommunication.example/DeviceCommunication'>" +
                "<DeviceLayout><DeviceParameterClasses><DeviceParameterClass name='Word' datatype='U16Value' conversionclass='ConvertU16ValueBE' access='readonly' elementcount='1'/></DeviceParameterClasses>" +
                "<DeviceParameterAreas><DeviceParameterArea name='Device' parameterclass='Word'><DeviceParameters><DeviceParameter name='Level'/></DeviceParameters></DeviceParameterArea></DeviceParameterAreas></DeviceLayout>" +
                "<DeviceTransactions><TransactionAreas><TransactionArea name='Device'><Transactions>" +
                "<Transaction type='read' id='ReadLevel'><Command>" + commands + "</Command><Parameters><Parameter name='Level'/></Parameters></Transaction>" +
                "</Transactions></TransactionArea></TransactionAreas></DeviceTransactions></DeviceCommunication>";
            // A random file name in the temporary folder keeps separate test instances from
            // writing the same file; the caller deletes it.
            string file = Path.Combine(Path.GetTempPath(), "DMComm.Tests-" + Path.GetRandomFileName() + ".xml");
            File.WriteAllText(file, xml);
            return file;
        }
    }
}

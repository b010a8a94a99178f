using System.Collections.Generic;
using System.IO;
using BrinoLin.BasicDataTypes;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Services.Application.Communication;
using BrinoLin.Services.Application.Communication.CommunicationManagementService;
using BrinoLin.Services.Application.Communication.TransactionManagementService;
using BrinoLin.Services.Application.UserInteraction.MessagingService;
using BrinoLin.Services.Implementation.Clients.Application.UserInteraction.MessagingService;
using PrireLin.Services.Application.Communication.TransactionManagementService;
using TransactionManagementClient = BrinoLin.Services.Implementation.Clients.Application.Communication.TransactionManagementService.TransactionManagementClient;

namespace DMComm.Tests
{
    /// <summary>
    /// The protocol layer under a device model's master server: records the requests; the tests
    /// answer them through the master server's transaction client.
    /// </summary>
    internal sealed class ProtocolServer : ITransactionManagementServer
    {
        public TransactionManagementClient Client;
        public readonly List<int> RequestIds = new List<int>();
        public readonly List<TransactionRequestBase> Transactions = new List<TransactionRequestBase>();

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
            Messages.Add(string.Format(description.DefaultText, description.StringArgs));
        }

        public void ShowInputDialogRequest(int requestId, LocalizedStringValue title, LocalizedStringValue description, InputDialogIcon icon, InputDialogButtons buttons, InputDialogButton defaultButton) { }

        public void Close(int index)
        {
            new MessagingClient().ShowErrorMessageResponse(RequestIds[index], CoDIAException.Success);
        }
    }

    internal static class Config
    {
        /// <summary>The context naming the parameters' area.</summary>
        public static System.Collections.Hashtable Context()
        {
            return new System.Collections.Hashtable { { "Area", "Device" } };
        }

        /// <summary>
        /// A device layout of one two-byte parameter and its read transaction with the protocol's
        /// command properties.
        /// </summary>
        public static string Write(string commands)
        {
            string xml =
                "<DeviceCommunication xmlns='http://devicecommunication.example/DeviceCommunication'>" +
                "<DeviceLayout><DeviceParameterClasses><DeviceParameterClass name='Word' datatype='U16Value' conversionclass='ConvertU16ValueBE' access='readonly' elementcount='1'/></DeviceParameterClasses>" +
                "<DeviceParameterAreas><DeviceParameterArea name='Device' parameterclass='Word'><DeviceParameters><DeviceParameter name='Level'/></DeviceParameters></DeviceParameterArea></DeviceParameterAreas></DeviceLayout>" +
                "<DeviceTransactions><TransactionAreas><TransactionArea name='Device'><Transactions>" +
                "<Transaction type='read' id='ReadLevel'><Command>" + commands + "</Command><Parameters><Parameter name='Level'/></Parameters></Transaction>" +
                "</Transactions></TransactionArea></TransactionAreas></DeviceTransactions></DeviceCommunication>";
            string file = Path.Combine(Path.GetTempPath(), "DMComm.Tests-" + Path.GetRandomFileName() + ".xml");
            File.WriteAllText(file, xml);
            return file;
        }
    }
}

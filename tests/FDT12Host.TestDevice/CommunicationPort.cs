/*
 * Two ports of a test device for FDT communication. DeviceMainPort gets the host's "Parent"
 * transaction server and the module's synchronizing adapter when its required services arrive.
 * Exchange uses them to post an open and then one transaction onto the module thread, blocking the
 * caller on events that its inner Client sets when the responses come back. CommunicationPort
 * gives the host a translation server that turns the parent's XML answers into translated
 * parameters and refuses every channel-side request. Exchange needs OnRequiredServices to have run
 * first, since _parent and _moduleThread are null until then.
 */
using System;
using System.Threading;
using System.Xml;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Attributes;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Services.AbstractService;
using BrinoLin.Services.Application.Communication;
using BrinoLin.Services.Application.Communication.CommunicationManagementService;
using BrinoLin.Services.Application.Communication.TransactionManagementService;
using BrinoLin.Services.Extension.Fdt.Application.Communication.FdtCommunicationTranslationService;
using BrinoLin.Services.Implementation;
using BrinoLin.Services.Implementation.Clients.Extension.Fdt.Communication.CommunicationManagementService;
using BrinoLin.Services.Implementation.Clients.Extension.Fdt.Communication.TransactionManagementService;
using PrireLin.Services.Application.Communication.TransactionManagementService;
using PrireLin.Services.Extensions.Fdt.Communication.TransactionManagementService;

namespace FDT12Host.TestDevice
{
    /// <summary>
    /// The device's main port and its connection to the parent channel: it opens a connection and
    /// runs transactions through the host's ParentCommunicationPort (alias "Parent").
    /// </summary>
    [RequiredService("Parent", typeof(ITransactionManagementServer))]
    public class DeviceMainPort : DevicePortBase
    {
        /// <summary>The main port the device application created last (one test DTM at a time).</summary>
        public static DeviceMainPort Current;

        /// <summary>
        /// The one client that receives the answers to every request this port sends to the parent.
        /// </summary>
        private readonly Client _client = new Client();
        private ITransactionManagementServer _parent;
        /// <summary>
        /// The adapter from the required services; Exchange posts through it so that the parent is
        /// called on the module's thread.
        /// </summary>
        private System.ComponentModel.ISynchronizeInvoke _moduleThread;

        protected override void OnRequiredServices(RequiredServices requiredServices)
        {
            _parent = requiredServices.GetService<ITransactionManagementServer>("Parent");
            _moduleThread = requiredServices.GetCoDIAInvoke();
            // Current is set after both fields, so a caller that finds this port through Current
            // has them assigned.
            Current = this;
        }

        /// <summary>
        /// The same client is handed out for any alias and any requested service type.
        /// </summary>
        public override IAbstractClient GetServiceClient(string portAliasName, Type requestedService) { return _client; }

        /// <summary>The synchronizing adapter the host hands the module for its CoDIA thread.</summary>
        public System.ComponentModel.ISynchronizeInvoke ModuleThread { get { return _moduleThread; } }

        /// <summary>
        /// Opens a connection with the connect document and runs one transaction with the request
        /// document, on the module's thread; the XML of the transaction's answer, or the error.
        /// </summary>
        public string Exchange(string protocolId, string connectDocument, string requestDocument, TimeSpan timeout)
        {
            // Request id 1 and client reference 1; BeginInvoke returns at once, so the wait below
            // is what keeps the open ahead of the transaction.
            _moduleThread.BeginInvoke(new Action(() => _parent.OpenConnectionRequest(1, 1, "TestConnection", new FdtOpenRequestParameters(null, connectDocument, protocolId))), new object[0]);
            // Failures come back as text rather than exceptions, so a test can assert on them; a
            // timeout yields this message.
            if (!_client.Opened.WaitOne(timeout)) return "no OpenConnection response";
            if (!_client.OpenResult.IsSuccess()) return "OpenConnection: " + _client.OpenResult.Message;

            // As the FDT translation proxy (075) sends them: an array of the FDT transaction type.
            TransactionRequestBase[] transactions = new FdtTransactionRequestParameters[] { new FdtTransactionRequestParameters("T1", requestDocument) };
            // Request id 2 on the handle the open response stored, with no lock reference.
            _moduleThread.BeginInvoke(new Action(() => _parent.ExecuteTransactionsRequest(2, _client.Handle, null, transactions)), new object[0]);
            if (!_client.Executed.WaitOne(timeout)) return "no ExecuteTransactions response";
            if (!_client.ExecuteResult.IsSuccess()) return "ExecuteTransactions: " + _client.ExecuteResult.Message;
            // Only the first response is used; a response of another type gives null through "as"
            // and is reported as "no answer".
            TranslatedTransactionResponseBase answer = _client.Responses[0] as TranslatedTransactionResponseBase;
            return answer == null ? "no answer" : answer.XmlDocument.OuterXml;
        }

        private sealed class Client : ServiceBase, ITransactionManagementClient
        {
            /// <summary>
            /// Both events start unset; each response method stores its fields before calling Set,
            /// so a thread woken by the event reads the stored values.
            /// </summary>
            public readonly ManualResetEvent Opened = new ManualResetEvent(false), Executed = new ManualResetEvent(false);
            public CoDIAException OpenResult, ExecuteResult;
            public ConnectionHandle Handle;
            public TransactionResponseBase[] Responses;

            public void OpenConnectionResponse(int requestId, CoDIAException result, ConnectionHandle handle, OpenResponseParameters parameters)
            {
                OpenResult = result; Handle = handle; Opened.Set();
            }

            public void ExecuteTransactionsResponse(int requestId, CoDIAException result, ConnectionHandle handle, TransactionResponseBase[] transactionResponses)
            {
                ExecuteResult = result; Responses = transactionResponses; Executed.Set();
            }

            /// <summary>
            /// Responses that Exchange never waits for are ignored.
            /// </summary>
            public void CloseConnectionResponse(int requestId, CoDIAException result, CloseResponseParameters parameters) { }
            public void AbortConnectionResponse(int requestId, CoDIAException result, AbortResponseParameters parameters) { }
            public void ConnectionAbortedNotification(ConnectionHandle handle, AbortResponseParameters parameters) { }
            public void LockConnectionResponse(int requestId, CoDIAException result, ConnectionHandle handle, string lockReference) { }
            public void UnlockConnectionResponse(int requestId, CoDIAException result, ConnectionHandle handle) { }
            public void LockStateChangedNotification(ConnectionHandle handle, bool newLockState) { }
        }
    }

    /// <summary>
    /// The dynamic port that translates the parent's FDT answers for the host (the host's
    /// FDTCommunicationTranslationPort): an answer document becomes its XML, a connect answer names
    /// the communication reference it carries.
    /// </summary>
    public class CommunicationPort : DevicePortBase
    {
        /// <summary>
        /// A new TranslationServer is made for each request, bound to the asking client; any other
        /// service type gets null. The cast throws InvalidCastException if the client is not an
        /// IFdtCommunicationTranslationClient.
        /// </summary>
        public override IAbstractServer GetService(Type service, IAbstractClient client)
        {
            return service == typeof(IFdtCommunicationTranslationServer) ? new TranslationServer((IFdtCommunicationTranslationClient)client) : null;
        }

        /// <summary>The parent's answers as the host hands them over (only these two are used by a device DTM's own connection).</summary>
        private sealed class TranslationServer : ServiceBase, IFdtCommunicationTranslationServer
        {
            private readonly IFdtCommunicationTranslationClient _client;

            public TranslationServer(IFdtCommunicationTranslationClient client) { _client = client; }

            private static XmlDocument Load(string xml)
            {
                XmlDocument document = new XmlDocument();
                // LoadXml throws XmlException on text that is not well-formed XML.
                document.LoadXml(xml);
                return document;
            }

            public void OnConnectResponseRequest(int requestId, OnConnectResponseRequestData parameters)
            {
                XmlDocument answer = Load(parameters.XmlDocument);
                // Takes the first element in document order that carries a communicationReference
                // attribute; for example, an answer containing communicationReference="R1" yields
                // "R1".
                XmlElement reference = (XmlElement)answer.SelectSingleNode("//*[@communicationReference]");
                // The call itself answers with success in both branches; a missing reference is
                // reported inside the response data as a CoDIAException, not as the call's result.
                if (reference == null)
                    _client.OnConnectResponseResponse(requestId, CoDIAException.Success, new OnConnectResponseResponseData(new CoDIAException("The connect answer names no communication reference."), null));
                else
                    _client.OnConnectResponseResponse(requestId, CoDIAException.Success, new OnConnectResponseResponseData(new TranslatedOpenResponseParameters(answer), reference.GetAttribute("communicationReference")));
            }

            public void OnTransactionResponseRequest(int requestId, OnTransactionResponseRequestData parameters)
            {
                // The whole answer document is wrapped as the response, and the transaction
                // identifier is passed back unchanged.
                _client.OnTransactionResponseResponse(requestId, CoDIAException.Success, new OnTransactionResponseResponseData(new TranslatedTransactionResponseBase(Load(parameters.XmlDocument)), parameters.TransactionIdentifier));
            }

            /// <summary>
            /// A new exception is created for each refusal.
            /// </summary>
            private static CoDIAException NotOffered() { return new CoDIAException("The test device has no channels."); }

            /// <summary>
            /// Channel-side requests are answered at once with the refusal and no data.
            /// </summary>
            public void ConnectRequestRequest(int requestId, ConnectRequestRequestData parameters) { _client.ConnectRequestResponse(requestId, NotOffered(), null); }
            public void DisconnectRequestRequest(int requestId, DisconnectRequestRequestData parameters) { _client.DisconnectRequestResponse(requestId, NotOffered(), null); }
            public void TransactionRequestRequest(int requestId, TransactionRequestRequestData parameters) { _client.TransactionRequestResponse(requestId, NotOffered(), null); }
            public void AbortRequest(int requestId, AbortRequestData parameters) { _client.AbortResponse(requestId, NotOffered(), null); }
            public void OnDisconnectResponseRequest(int requestId, OnDisconnectResponseRequestData parameters) { _client.OnDisconnectResponseResponse(requestId, NotOffered(), null); }
        }
    }
}

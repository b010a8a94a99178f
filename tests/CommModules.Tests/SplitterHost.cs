/*
 * Test doubles for a device application server and the parties around one communication module's
 * ports, all run on a single thread. ApplicationServer accepts port aliases of the form
 * "Translation.<protocol>", hands out that protocol's ProtocolTranslationServer as the service,
 * and stores the translation client it receives. Every answer is queued on Host and delivered only
 * when Run is called, so each request returns before its answer arrives. PortConnectClient raises
 * activation and deactivation through its events and writes each response as a short string.
 * RecordingTranslationClient keeps only the latest answer of any kind, and Contribution is an
 * inert state machine.
 */
using System;
using System.Collections.Generic;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Services.AbstractService;
using BrinoLin.Services.Extension.Fdt.Application.Communication.FdtCommunicationTranslationService;
using BrinoLin.Services.Implementation.Clients.Infrastructure.ApplicationService;
using BrinoLin.Services.Infrastructure.ApplicationService;
using BrinoLin.Services.Infrastructure.Base.ServiceProvider;
using PrireLin.Infrastructure.Threading;

namespace CommModules.Tests
{
    /// <summary>
    /// What the device application server is to a port, in one thread: it answers the port's
    /// requests after the request has returned (<see cref="Run"/> delivers the answers).
    /// </summary>
    public sealed class Host
    {
        /// <summary>
        /// Holds answers in first-in, first-out order; nothing is delivered until Run drains the
        /// queue.
        /// </summary>
        private readonly Queue<Action> _pending = new Queue<Action>();

        public void Later(Action answer) { _pending.Enqueue(answer); }

        /// <summary>
        /// The count is checked again after every answer, so an answer that queues a further one is
        /// delivered in the same Run; Run returns only once the queue is empty.
        /// </summary>
        public void Run()
        {
            while (_pending.Count > 0)
                _pending.Dequeue()();
        }
    }

    /// <summary>The module's state machine as far as a dynamic port sees it.</summary>
    internal sealed class Contribution : IStatemachineContribution
    {
        /// <summary>
        /// The accessors drop every handler, so none of these events is ever raised. The state is
        /// always 0, no state check ever succeeds, and responses and worker threads are ignored.
        /// </summary>
        public event StateChangedDelegate ModuleStateChangedNotification { add { } remove { } }
        public event StateChangeRequestDelegate ModuleActivateRequest { add { } remove { } }
        public event StateChangeRequestDelegate ModuleDeactivateRequest { add { } remove { } }
        public event StateChangeRequestDelegate ModuleReleasePortsRequest { add { } remove { } }
        public event StateChangeRequestDelegate ModuleStopRequest { add { } remove { } }
        public int GetCurrentModuleState() { return 0; }
        public bool IsModuleInState(int State) { return false; }
        public void ModuleActivateResponse(int RequestId, CoDIAException Response) { }
        public void ModuleDeactivateResponse(int RequestId, CoDIAException Response) { }
        public void ModuleReleasePortsResponse(int RequestId, CoDIAException Response) { }
        public void ModuleStopResponse(int RequestId, CoDIAException Response) { }
        public void AddModuleWorkerThread(IModuleWorkerThread moduleWorkerThread) { }
        public void RemoveModuleWorkerThread(IModuleWorkerThread moduleWorkerThread) { }
    }

    /// <summary>The module builder's side of a port: starts activation and notes the answers.</summary>
    internal sealed class PortConnectClient : IPortConnectClient
    {
        /// <summary>
        /// One entry per response in arrival order, for example "initialized 1", then "activated 1
        /// ok" or "activated 1 failed".
        /// </summary>
        public readonly List<string> Responses = new List<string>();
        public event StateChangeRequestDelegate PortActivateRequest;
        public event StateChangeRequestDelegate PortDeactivateRequest;

        /// <summary>
        /// The events are invoked without a null check, so the port must have subscribed before
        /// Activate or Deactivate is called.
        /// </summary>
        public void Activate(int requestId) { PortActivateRequest(requestId); }
        public void Deactivate(int requestId) { PortDeactivateRequest(requestId); }

        public void PortInitializeResponse(int RequestId, CoDIAException Response) { Responses.Add("initialized " + RequestId); }
        public void PortActivateResponse(int RequestId, CoDIAException Response) { Responses.Add("activated " + RequestId + (Response.IsSuccess() ? " ok" : " failed")); }
        public void PortDeactivateResponse(int RequestId, CoDIAException Response) { Responses.Add("deactivated " + RequestId); }
    }

    /// <summary>
    /// The application server: the port alias "Translation.&lt;protocol&gt;" is open for each protocol
    /// the test provides, and its service is that protocol's translation server, which keeps the
    /// client the port hands over.
    /// </summary>
    internal sealed class ApplicationServer : IApplicationServer
    {
        private const string Prefix = "Translation.";
        private readonly Host _host;
        private readonly Dictionary<string, ProtocolTranslationServer> _protocols;
        private readonly ApplicationClient _client = new ApplicationClient();
        /// <summary>
        /// Aliases of opened ports in the order they were opened. A port's id is its alias's
        /// position in this list, and nothing removes an entry, so ids stay stable after a close.
        /// </summary>
        private readonly List<string> _open = new List<string>();

        public ApplicationServer(Host host, Dictionary<string, ProtocolTranslationServer> protocols)
        {
            _host = host;
            _protocols = protocols;
        }

        public void OpenPortRequest(int requestId, string requesterModuleId, string portName)
        {
            // An alias is known only if it has the prefix and a registered remainder.
            // "Translation.Modbus" is known when the dictionary holds "Modbus"; "Modbus" alone or
            // "Translation.Other" is not known and is never added.
            bool known = portName.StartsWith(Prefix) && _protocols.ContainsKey(portName.Substring(Prefix.Length));
            if (known) _open.Add(portName);
            // The id is looked up when the answer runs, not at request time. The first alias
            // opened gets 0, an alias opened again gets its first position back, and an unknown
            // alias gets -1 together with NotConnectedException.
            _host.Later(() => _client.OpenPortResponse(requestId, known ? CoDIAException.Success : new NotConnectedException(), _open.IndexOf(portName)));
        }

        /// <summary>
        /// The initialization data is ignored; the port opens exactly as it would without it.
        /// </summary>
        public void OpenPortRequest(int requestId, string requesterModuleId, string portName, PortInitializationData portInitData) { OpenPortRequest(requestId, requesterModuleId, portName); }

        public void GetServiceRequest(int requestId, int portId, string requesterModuleId, string portName, Type serviceName, IAbstractClient serviceClient)
        {
            // The protocol is found by stripping the prefix, so "Translation.Modbus" selects the
            // "Modbus" server. An alias missing from the dictionary makes the indexer throw here,
            // before any answer is queued.
            ProtocolTranslationServer server = _protocols[portName.Substring(Prefix.Length)];
            // The client is stored before the answer is queued, so the server already holds it
            // when the port receives the service. A later request for the same protocol replaces
            // it, and the cast throws if the client is not a translation client.
            server.Client = (IFdtCommunicationTranslationClient)serviceClient;
            _host.Later(() => _client.GetServiceResponse(requestId, CoDIAException.Success, server));
        }

        /// <summary>
        /// Closing and releasing always succeed and leave the open list untouched.
        /// </summary>
        public void ClosePortRequest(int requestId, int portId) { _host.Later(() => _client.ClosePortResponse(requestId, CoDIAException.Success)); }
        public void ReleaseServiceRequest(int requestId, int portId, string requesterModuleId, string portName, Type serviceName) { _host.Later(() => _client.ReleaseServiceResponse(requestId, CoDIAException.Success)); }
        /// <summary>
        /// These requests are dropped and never answered.
        /// </summary>
        public void LookupAttributeRequest(int requestId, string requester, string moduleName, string attributeName) { }
        public void StartTimerRequest(int requestId, string requesterModuleId, TimeSpan dueDelay, TimeSpan interval, int payLoad) { }
        public void StopTimerRequest(int requestId, string requesterModuleId, int timerId) { }
        public void DelayRequest(int requestId, string requesterModuleId, TimeSpan dueTime) { }
        public void SynchronizeRequest(int requestId, string requesterModuleId) { }
    }

    /// <summary>A protocol's translation server: notes the transaction requests that reach it.</summary>
    public sealed class ProtocolTranslationServer : IFdtCommunicationTranslationServer
    {
        public IFdtCommunicationTranslationClient Client;
        /// <summary>
        /// Each transaction request with its id, in arrival order. Nothing here answers them; a
        /// reply has to go back through Client.
        /// </summary>
        public readonly List<KeyValuePair<int, TransactionRequestRequestData>> Requests = new List<KeyValuePair<int, TransactionRequestRequestData>>();

        public void TransactionRequestRequest(int requestId, TransactionRequestRequestData parameters) { Requests.Add(new KeyValuePair<int, TransactionRequestRequestData>(requestId, parameters)); }
        /// <summary>
        /// Any other request throws at once, so an unexpected call fails at the point where it is
        /// made.
        /// </summary>
        public void ConnectRequestRequest(int requestId, ConnectRequestRequestData parameters) { throw new NotSupportedException(); }
        public void DisconnectRequestRequest(int requestId, DisconnectRequestRequestData parameters) { throw new NotSupportedException(); }
        public void AbortRequest(int requestId, AbortRequestData parameters) { throw new NotSupportedException(); }
        public void OnConnectResponseRequest(int requestId, OnConnectResponseRequestData parameters) { throw new NotSupportedException(); }
        public void OnDisconnectResponseRequest(int requestId, OnDisconnectResponseRequestData parameters) { throw new NotSupportedException(); }
        public void OnTransactionResponseRequest(int requestId, OnTransactionResponseRequestData parameters) { throw new NotSupportedException(); }
    }

    /// <summary>The client of the translation server the splitter hands out: notes the last answer.</summary>
    public sealed class RecordingTranslationClient : IFdtCommunicationTranslationClient
    {
        public int RequestId;
        public CoDIAException Result;
        public object Data;

        /// <summary>
        /// Every response kind ends up here and overwrites the previous one, so only the latest
        /// answer is kept. Data holds the typed response parameters and must be cast back by the
        /// reader.
        /// </summary>
        private void Record(int requestId, CoDIAException result, object data)
        {
            RequestId = requestId;
            Result = result;
            Data = data;
        }

        public void ConnectRequestResponse(int requestId, CoDIAException result, ConnectRequestResponseData parameters) { Record(requestId, result, parameters); }
        public void DisconnectRequestResponse(int requestId, CoDIAException result, DisconnectRequestResponseData parameters) { Record(requestId, result, parameters); }
        public void TransactionRequestResponse(int requestId, CoDIAException result, TransactionRequestResponseData parameters) { Record(requestId, result, parameters); }
        public void AbortResponse(int requestId, CoDIAException result, AbortResponseData parameters) { Record(requestId, result, parameters); }
        public void OnConnectResponseResponse(int requestId, CoDIAException result, OnConnectResponseResponseData parameters) { Record(requestId, result, parameters); }
        public void OnDisconnectResponseResponse(int requestId, CoDIAException result, OnDisconnectResponseResponseData parameters) { Record(requestId, result, parameters); }
        public void OnTransactionResponseResponse(int requestId, CoDIAException result, OnTransactionResponseResponseData parameters) { Record(requestId, result, parameters); }
    }
}

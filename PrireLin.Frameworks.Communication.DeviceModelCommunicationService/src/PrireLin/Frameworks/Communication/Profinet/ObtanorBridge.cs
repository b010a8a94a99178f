/*
 * Bridges Obtanor read and write requests onto a parent device model communication server. Each
 * request is wrapped in an FB_Call frame, written to a configured Profinet API/slot/subslot/index,
 * and the same record is then polled until the device reports a final status. Every sequence runs
 * as a resumable coroutine: a public wrapper packs the arguments, a proxy unpacks them, and an
 * _Impl state machine resumes at context.ExecutionPosition, saving and restoring its locals on the
 * context stack across each yield. The open, close, abort, transaction and connection-aborted
 * sequences serialize on one CoRoutineMutex and release it when they complete. They share one
 * parent connection handle, which the first Obtanor open opens and which is closed once the table
 * of open Obtanor handles becomes empty.
 */
namespace PrireLin.Frameworks.Communication.Profinet {
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using BrinoLin.Infrastructure.AsynchronousExecution;
    using BrinoLin.Infrastructure.AsynchronousExecution.Implementation;
    using BrinoLin.Infrastructure.DesignByContract;
    using BrinoLin.Infrastructure.Exceptions;
    using BrinoLin.Infrastructure.Logging;
    using BrinoLin.Services.Application.Communication;
    using BrinoLin.Services.Application.Communication.CommunicationManagementService;
    using BrinoLin.Services.Application.Communication.TransactionManagementService;
    using BrinoLin.Services.Implementation;
    using BrinoLin.Services.Implementation.Clients.Application.Communication.CommunicationManagementService;
    using BrinoLin.Services.Implementation.Clients.Application.Communication.TransactionManagementService;
    using PrireLin.Services.Application.Communication.DeviceModelCommunicationService;
    using PrireLin.Services.Application.Communication.TransactionManagementService;
    using PrireLin.Services.Implementation.Application.Communication.CommunicationManagementService;
    using PrireLin.Services.Implementation.Application.Communication.DeviceModelCommunicationService;
    using PrireLin.Services.Implementation.Application.Communication.TransactionManagementService;
    using PrireLin.Services.Infrastructure.ModuleTimerService;
    using PrireLin.Services.ProtocolSpecific.Obtanor;
    using PrireLin.Services.ProtocolSpecific.Profinet;
    using PrireLin.Services.ProtocolSpecific.Profinet.FBCall;

    /// <summary>
    /// This communication service supports data exchange with PA field devices behind a Profinet gateway via FB_Call requests.
    /// </summary>
    public class ObtanorBridge : ServiceBase, ITransactionManagementMasterServer, ICommunicationManagementMasterServer {
        /// <summary>
        /// Immutable set of Profinet coordinates (API, slot, subslot, index) of the record that
        /// carries FB_Call frames, plus the largest payload one FB transaction may carry. One
        /// instance is built per open request by the delegate given to the ObtanorBridge
        /// constructor, and the handle keeps it.
        /// </summary>
        [Serializable()]
        public class ObtanorBridgeCommParams
        {
            /// <summary>Obtanor FB request destination API</summary>
            public uint FbCallApi { get; private set; }

            /// <summary>Obtanor FB request destination slot</summary>
            public ushort FbCallSlot { get; private set; }

            /// <summary>Obtanor FB request destination subslot</summary>
            public ushort FbCallSubslot { get; private set; }

            /// <summary>Obtanor FB request destination index</summary>
            public ushort FBCallIndex { get; private set; }

            /// <summary>Maximum data length of a FB transaction</summary>
              public byte MaxDataLength { get; private set; }

            /// <summary>
            /// Stores the five values unchanged with no range checks. A MaxDataLength of 0 is kept
            /// as given and later becomes the requested length of every FB_Call read frame and of
            /// every Profinet poll read on the connection.
            /// </summary>
            public ObtanorBridgeCommParams(uint fbCallApi, ushort fbCallSlot, ushort fbCallSubslot, ushort fBCallIndex, byte maxDataLength)
            {
                this.FbCallApi = fbCallApi;
                this.FbCallSlot = fbCallSlot;
                this.FbCallSubslot = fbCallSubslot;
                this.FBCallIndex = fBCallIndex;
                this.MaxDataLength = maxDataLength;
            }

            public override string ToString()
            {
                // The prefix is base.ToString(), the full type name from object. API, slot,
                // subslot and index follow; MaxDataLength does not appear in the text.
                return string.Format("{0} Api: {1}; Slot: {2}; Subslot: {3}; Index: {4}", base.ToString(), this.FbCallApi, this.FbCallSlot, this.FbCallSubslot, this.FBCallIndex);
            }
        }


        /// <summary>
        /// Connection handle returned to clients for one Obtanor connection. It pairs the client's
        /// open parameters with the comm parameters derived from them, is passed to every FB_Call
        /// child sequence, and is the key of the _openConnections table.
        /// </summary>
        [Serializable]
        private class ObtanorBridgeHandle : ConnectionHandle
        {
            public readonly ObtanorBridgeCommParams CommParameters;
            public readonly ObtanorOpenRequestParameters OpenRequestParameters;
            /// <summary>
            /// A new Guid per instance, so two handles created with the same connection name and
            /// client reference still produce different hash data.
            /// </summary>
            private readonly Guid _uniqueKey = System.Guid.NewGuid();

            /// <summary>
            /// Neither parameter object is checked or copied here; the handle keeps the references
            /// the open sequence passes in.
            /// </summary>
            public ObtanorBridgeHandle(string connectionName, int clientReference, ObtanorOpenRequestParameters openRequest, ObtanorBridgeCommParams commParameters)
                : base(connectionName, clientReference)
            {
                OpenRequestParameters = openRequest;
                CommParameters = commParameters;
            }

            /// <summary>
            /// Appends the per-instance Guid after the base hash fields, so whatever the base class
            /// derives from these fields tells every handle instance apart.
            /// </summary>
            protected override void OnGetHashData(ArrayList customHashFields) {
                base.OnGetHashData(customHashFields);
                customHashFields.Add(_uniqueKey);
            }

            public override string ToString()
            {
                // Combines the base text with both parameter objects for the debug log output of
                // the transaction sequence.
                return base.ToString() + " " + this.OpenRequestParameters + " " + this.CommParameters;
            }
        }


        /// <summary>
        /// Maps the client's open parameters, which can be null, to the Profinet coordinates used
        /// for that connection. It is invoked once per open request, before any parent or device
        /// traffic.
        /// </summary>
        public delegate ObtanorBridgeCommParams OpenRequestToCommParamsDelegate(ObtanorOpenRequestParameters openRequest);

        /// <summary>
        /// Message of the ObjectDisposedException thrown by StartSequence when a caller hands in a
        /// context whose sequence already finished.
        /// </summary>
        private const string ContextDisposedMessage = "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.";

        /// <summary>
        /// Upper bound on polling for one FB_Call answer, measured from the moment the request
        /// write was confirmed. The initial 100 ms delay therefore counts against it, and
        /// TotalSeconds puts 20 into the timeout message.
        /// </summary>
        private readonly TimeSpan _fbCallTimeout = TimeSpan.FromSeconds(20);
        /// <summary>
        /// Serializes the top-level sequences so the shared parent handle and the connection table
        /// are changed by one sequence at a time. The nested FB_Call and parent-close sequences run
        /// under their caller's hold and never take it themselves.
        /// </summary>
        private readonly CoRoutineMutex _mutex = new CoRoutineMutex(typeof(ObtanorBridge).Name);
        /// <summary>
        /// Each successfully opened Obtanor handle mapped to the client that opened it. Abort
        /// notifications are sent to these clients, and an empty table is the condition for closing
        /// the parent connection.
        /// </summary>
        private readonly Dictionary<ObtanorBridgeHandle, ICommunicationManagementClient> _openConnections = new Dictionary<ObtanorBridgeHandle, ICommunicationManagementClient>();
        /// <summary>
        /// Client object handed out by GetClient. Its ConnectionAborted event is wired to
        /// OnConnectionAborted in the constructor.
        /// </summary>
        private readonly DeviceModelCommunicationClient _commClient = new DeviceModelCommunicationClient();

        /// <summary>
        /// Server carrying the underlying Profinet connection and transactions. It is not checked
        /// for null; SetParent must run before any open, transaction or close sequence uses it.
        /// </summary>
        private IDeviceModelCommunicationServer _parent;
        private readonly string _sequenceDomain;
        /// <summary>
        /// Supplies the 100 ms and 25 ms delays of the FB_Call poll loop. It must be set with
        /// SetTimer before any read or write transaction runs.
        /// </summary>
        private IModuleTimerServer _timerServer;
        /// <summary>
        /// Handle of the single shared parent connection, or null when none is open. The first
        /// Obtanor open sets it; a parent close or an abort of the parent clears it.
        /// </summary>
        private ConnectionHandle _parentHandle;

        private OpenRequestToCommParamsDelegate _openRequestToCommParamsDelegateFunc;

        /// <summary>
        /// The delegate is required and checked through DbC. sequenceDomain is only used for the
        /// context created when the parent connection aborts. Subscribing in the constructor means
        /// parent aborts are seen from construction on.
        /// </summary>
        public ObtanorBridge(string sequenceDomain, OpenRequestToCommParamsDelegate openRequestToCommParamsDelegateFunc){
            DbC.RequireParameterNotNull(this, openRequestToCommParamsDelegateFunc);
            _sequenceDomain = sequenceDomain;
            _openRequestToCommParamsDelegateFunc = openRequestToCommParamsDelegateFunc;
            _commClient.ConnectionAborted += OnConnectionAborted;
        }

        /// <summary>
        /// Retrieves the client used to communicate with the device
        /// </summary>
        /// <returns></returns>
        public IDeviceModelCommunicationClient GetClient() {
            return _commClient;
        }

        /// <summary>
        /// Stored without a null check; open, transaction and parent-close sequences call it
        /// directly.
        /// </summary>
        public void SetParent(IDeviceModelCommunicationServer parent) {
            _parent = parent;
        }

        /// <summary>
        /// Stored without a null check; only Sequence_FBCall_Execute uses it, for its delays.
        /// </summary>
        public void SetTimer(IModuleTimerServer timerServer) {
            _timerServer = timerServer;
        }

        /// <summary>
        /// Clients need no registration here. The client of each connection is recorded per handle
        /// in _openConnections when its open succeeds.
        /// </summary>
        public void AddClient(string clientSequenceDomain, ICommunicationManagementClient client) {
            // Nothing to do at the moment
        }

        public void RemoveClient(ICommunicationManagementClient client) {
            // Nothing to do at the moment
        }

        /// <summary>
        /// Reacts only to aborts of the shared parent connection; aborts of any other handle
        /// reported through _commClient are ignored. A fresh context with the configured sequence
        /// domain runs the notification sequence.
        /// </summary>
        private void OnConnectionAborted(ConnectionHandle handle, AbortResponseParameters parameters) {
            if (handle.Equals(_parentHandle))
                Sequence_OnConnectionAborted(new SequenceContext(_sequenceDomain));
        }

        /// <summary>
        /// Common entry for every sequence: it attaches the state-machine proxy to the context and
        /// hands the packed arguments to CoRoutine.ExecuteSequence. The proxy later reads those
        /// arguments back from SequenceParameters.
        /// </summary>
        private static void StartSequence(SequenceContext context, SequenceFunction sequenceFunction, object[] parameters)
        {
            // A null context is replaced by a new default context; the caller's reference stays
            // null.
            if (context == null)
                context = new SequenceContext();

            // A finished context cannot be restarted; callers must create a new one.
            if (context.IsDisposed())
                throw new ObjectDisposedException("SequenceContext", ContextDisposedMessage);

            context.ContextInformation.SequenceFunction = sequenceFunction;
            CoRoutine.ExecuteSequence(context, parameters);
        }

        /// <summary>
        /// Starts the abort-notification sequence with an empty argument array, since its proxy
        /// needs no parameters.
        /// </summary>
        private void Sequence_OnConnectionAborted(SequenceContext context)
        {
            StartSequence(context, new SequenceFunction(Sequence_OnConnectionAborted_Proxy), new object[0]);
        }

        /// <summary>
        /// Called by the coroutine runtime on the first run and after every resume. It only
        /// forwards to the state machine; the other proxies additionally unpack SequenceParameters.
        /// </summary>
        [SequenceImplementationFound]
        private void Sequence_OnConnectionAborted_Proxy(SequenceContext context)
        {
            Sequence_OnConnectionAborted_Impl(context);
        }

        /// <summary>
        /// Waits for the mutex, then sends ConnectionAbortedNotification for every open Obtanor
        /// handle, empties the table and forgets the parent handle. No close request is sent to the
        /// parent in this path. Its only saved locals are the dictionary entry and enumerator.
        /// </summary>
        private void Sequence_OnConnectionAborted_Impl(SequenceContext context)
        {
            var current = default(KeyValuePair<ObtanorBridgeHandle, ICommunicationManagementClient>);
            var en = default(Dictionary<ObtanorBridgeHandle, ICommunicationManagementClient>.Enumerator);

            // A negative position means the context was never started through ExecuteSequence.
            if (context.ExecutionPosition < 0)
                throw new ExecutionNotStartedException();

            context.ExecutionState = SequenceContext.SequenceExecutionState.Running;

            // Restore "local variables" saved before the last yield
            if (context.ExecutionPosition != 0)
            {
                // Note: if parameters are not fetched in reverse order you get a misbehaviour here.
                en = (Dictionary<ObtanorBridgeHandle, ICommunicationManagementClient>.Enumerator)context.PopObject();
                current = (KeyValuePair<ObtanorBridgeHandle, ICommunicationManagementClient>)context.PopObject();
            }

            // Position 0 is the first run and position 1 the resume after the mutex was granted.
            // Any other value means the sequence has already finished.
            switch (context.ExecutionPosition)
            {
                case 0:
                    if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                        System.Diagnostics.Debugger.Break();

                    // A true result means this request must wait for the mutex. The sequence
                    // yields; if WaitForResponse reports true, it saves its locals and returns, to
                    // resume later at case 1. Otherwise it sets BreakAfterYield and continues in
                    // case 1 directly. A false result proceeds without yielding.
                    if (_mutex.WaitOne(context.RequestIdentifier))
                    {
                        context.Yield();
                        if (context.WaitForResponse(1))
                            goto SaveState;
                        context.BreakAfterYield = true;
                        goto case 1;
                    }
                    goto NotifyClients;

                case 1:
                    // Fetch data from response object
                    if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                        System.Diagnostics.Debugger.Break();

                NotifyClients:
                    // Notify clients about failure. Send them a response object.
                    en = _openConnections.GetEnumerator();
                    try
                    {
                        while (en.MoveNext())
                        {
                            current = en.Current;
                            // Each notification carries a fresh parameter object; a client that
                            // owns several handles is notified once per handle.
                            current.Value.ConnectionAbortedNotification(current.Key, new ObtanorAbortResponseParameters());
                        }
                    }
                    finally
                    {
                        en.Dispose();
                    }

                    // free resources
                    _openConnections.Clear();

                    // So it may be opened again.
                    _parentHandle = null;
                    // Released only after the table is cleared and _parentHandle is null, so the
                    // next queued sequence opens a new parent connection instead of using the
                    // aborted one.
                    _mutex.ReleaseMutex();
                    break;

                default:
                    throw new ExecutionFinishedException();
            }

            // Set execution state to finished
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
            return;

        // Locals are pushed in declaration order so the restore block at the top can pop them in
        // reverse.
        SaveState:
            context.PushObject(current);
            context.PushObject(en);
        }

        /// <summary>
        /// Packs client, reference, name and parameters in the order the proxy unpacks them. The
        /// outcome is set on the context as an OpenConnectionResponse.
        /// </summary>
        public void Sequence_OpenConnectionRequest(SequenceContext context, ICommunicationManagementClient client, int clientReference, string connectionName, OpenRequestParameters parameters) {
            StartSequence(context, new SequenceFunction(Sequence_OpenConnectionRequest_Proxy), new object[] { client, clientReference, connectionName, parameters });
        }

        [SequenceImplementationFound]
        private void Sequence_OpenConnectionRequest_Proxy(SequenceContext context)
        {
            object[] sequenceParameters = context.SequenceParameters;
            Sequence_OpenConnectionRequest_Impl(context, (ICommunicationManagementClient)sequenceParameters[0], (int)sequenceParameters[1], (string)sequenceParameters[2], (OpenRequestParameters)sequenceParameters[3]);
        }

        /// <summary>
        /// Takes the mutex and builds the handle, then opens the shared parent connection if none
        /// exists and probes the slave with one FB_Call read through the new handle. Only a gateway
        /// answer of ResourceUnavailable with ErrorCode2 0 counts as a failed slave connection;
        /// success or any other error registers the handle. On failure the parent is closed again
        /// if no other Obtanor connection uses it.
        /// </summary>
        private void Sequence_OpenConnectionRequest_Impl(SequenceContext context, ICommunicationManagementClient client, int clientReference, string connectionName, OpenRequestParameters parameters) {
            ObtanorOpenRequestParameters obtanorParameters = null;
            ObtanorBridgeHandle handle = null;
            string errorResponse = null;
            CommunicationManagementClientData.OpenConnectionResponse parentOpenResponse = null;
            ObtanorReadRequest fbReadRequest = null;
            ObtanorErrorResponse fbErrorResponse = null;

            if (context.ExecutionPosition < 0)
                throw new ExecutionNotStartedException();

            context.ExecutionState = SequenceContext.SequenceExecutionState.Running;

            // Restore "local variables" saved before the last yield
            if (context.ExecutionPosition != 0)
            {
                fbErrorResponse = (ObtanorErrorResponse)context.PopObject();
                fbReadRequest = (ObtanorReadRequest)context.PopObject();
                parentOpenResponse = (CommunicationManagementClientData.OpenConnectionResponse)context.PopObject();
                errorResponse = (string)context.PopObject();
                handle = (ObtanorBridgeHandle)context.PopObject();
                obtanorParameters = (ObtanorOpenRequestParameters)context.PopObject();
            }

            // Resume positions: 1 after the mutex grant, 2 after the parent open, 3 after the
            // probe read, and 4 after the conditional parent close.
            switch (context.ExecutionPosition)
            {
                case 0:
                    if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                        System.Diagnostics.Debugger.Break();

                    // Same mutex wait pattern as in the abort sequence; a false result goes
                    // straight to OpenConnection.
                    if (_mutex.WaitOne(context.RequestIdentifier))
                    {
                        context.Yield();
                        if (context.WaitForResponse(1))
                            goto SaveState;
                        context.BreakAfterYield = true;
                        goto case 1;
                    }
                    goto OpenConnection;

                case 1:
                    if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                        System.Diagnostics.Debugger.Break();

                OpenConnection:
                    Log.Debug(this,"Sequence_OpenConnectionRequest");
                    // If the parameters are not ObtanorOpenRequestParameters, obtanorParameters
                    // is null and is handed to the delegate as null.
                    obtanorParameters = parameters as ObtanorOpenRequestParameters;
                    // The delegate runs before any traffic, so the comm parameters used by every
                    // later FB_Call on this handle are fixed here. These include the MaxDataLength
                    // reported back on success.
                    handle = new ObtanorBridgeHandle(connectionName, clientReference, obtanorParameters, _openRequestToCommParamsDelegateFunc(obtanorParameters));
                    // An empty string means no error so far. Only a failed parent open or the
                    // probe's ResourceUnavailable case sets it.
                    errorResponse = string.Empty;

                    // A parent connection opened earlier is shared, so later opens skip straight
                    // to the slave probe and never enter case 2.
                    if (_parentHandle != null)
                        goto CheckSlave;

                    Log.Debug(this, "Open parent PNIO connection");
                    // The parent connection uses client reference 0, the class name as connection
                    // name and no open parameters. Its OpenConnectionResponse is read in case 2.
                    _parent.OpenConnectionRequest(context.RequestIdentifier, 0, typeof(ObtanorBridge).Name, null);
                    context.Yield();
                    if (context.WaitForResponse(2))
                        goto SaveState;
                    context.BreakAfterYield = true;
                    goto case 2;

                case 2:
                    // Fetch data from response object
                    if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                        System.Diagnostics.Debugger.Break();

                    parentOpenResponse = context.GetResult<CommunicationManagementClientData.OpenConnectionResponse>();
                    if( context.ExecutionResult.IsSuccessful()) {
                        _parentHandle = parentOpenResponse.Handle;
                    } else {
                        Log.Debug(this, "Open parent PNIO connection failed");
                        // On failure the response data is cast to ProfinetOpenResponseParameters.
                        // Its ErrorDescription goes to the client as text and inside the Obtanor
                        // response parameters, together with a ResourceUnavailable code array.
                        errorResponse = ((ProfinetOpenResponseParameters) parentOpenResponse.ResponseData).ErrorDescription;
                        context.SetSequenceResult(new CommunicationManagementClientData.OpenConnectionResponse(0, context.ExecutionResult.ResponseCode, null, new ObtanorOpenResponseParameters(obtanorParameters, ObtanorErrorResponse.CreateErrorCodeArray(ObtanorErrorResponse.EObtanorErrorCode1.ResourceUnavailable), errorResponse)));
                        // The handle was never registered and _parentHandle stays null, so nothing
                        // needs to be undone before releasing the mutex.
                        _mutex.ReleaseMutex();
                        break;
                    }

                CheckSlave:
                    Log.Debug(this, "Perform dummy read on slave to check whether slave is alive");
                    // The probe uses the same FB_Call read path as client reads, but the new
                    // handle is not yet in _openConnections.
                    fbReadRequest = new ObtanorReadRequest(0, true, 1, 0);
                    // Runs as a child context. When case 3 resumes, context.ExecutionResult holds
                    // the child's outcome, with an ObtanorErrorResponse as its object on failure.
                    Sequence_FBCall_Read(context.NewChild(), fbReadRequest, handle);
                    context.Yield();
                    if (context.WaitForResponse(3))
                        goto SaveState;
                    context.BreakAfterYield = true;
                    goto case 3;

                case 3:
                    // Fetch data from response object
                    if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                        System.Diagnostics.Debugger.Break();

                    if (context.ExecutionResult.IsSuccessful())
                        Log.Debug(this, "Read successful: We have a connection and the index exists in the slave by coincidence");
                    else {
                        fbErrorResponse = (ObtanorErrorResponse)context.ExecutionResult.ToObject();
                        // Example: ErrorCode1 = ResourceUnavailable with ErrorCode2 = 0 sets
                        // errorResponse and the open fails. ResourceUnavailable with ErrorCode2 =
                        // 1 takes the else branch, errorResponse stays empty, and the handle is
                        // registered.
                        if (fbErrorResponse.ErrorCode1 == (byte) ObtanorErrorResponse.EObtanorErrorCode1.ResourceUnavailable && fbErrorResponse.ErrorCode2 == 0) {
                            Log.Debug(this, "Read not successful: PNPB GW says \"ResourceUnavailable\" -> C2 connection to the slave has failed");
                            // The text includes the client's original open parameters, and case 4
                            // reuses it in both the exception and the response parameters.
                            errorResponse = "Unable to open a C2 connection to slave. [ " + parameters + "]";
                            Log.Debug(this, errorResponse);
                        } else
                        Log.Debug(this, "Read not successful: PNPB GW did not say \"ResourceUnavailable\" -> Connection OK, but slot/index does not exist in PB slave");
                    }

                    // On success the handle is registered with its client and returned, together
                    // with the handle's MaxDataLength.
                    if (string.IsNullOrEmpty(errorResponse)) {

                        Log.Debug(this, "Connection OK to C2 slave");
                        _openConnections.Add(handle, client);
                        context.SetSequenceResult(new CommunicationManagementClientData.OpenConnectionResponse(0, CoDIAException.Success, handle, new ObtanorOpenResponseParameters(obtanorParameters, handle.CommParameters.MaxDataLength)));
                        _mutex.ReleaseMutex();
                        break;
                    }

                    // The failed handle was never added. If no other Obtanor connection exists,
                    // the parent opened above is closed again; otherwise it stays open for the
                    // others.
                    Sequence_CheckCloseParentConnection(context.NewChild());
                    context.Yield();
                    if (context.WaitForResponse(4))
                        goto SaveState;
                    context.BreakAfterYield = true;
                    goto case 4;

                case 4:
                    // Fetch data from response object
                    if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                        System.Diagnostics.Debugger.Break();

                    // The client gets a null handle, a CannotOpenConnectionException carrying the
                    // probe's error text, and a ResourceUnavailable code array. The child close
                    // result is not examined.
                    context.SetSequenceResult(new CommunicationManagementClientData.OpenConnectionResponse(0, new CannotOpenConnectionException("Unable to open a C2 connection to slave: " + errorResponse), null, new ObtanorOpenResponseParameters(obtanorParameters, ObtanorErrorResponse.CreateErrorCodeArray(ObtanorErrorResponse.EObtanorErrorCode1.ResourceUnavailable), errorResponse)));

                    Log.Debug(this, context.ExecutionResult.ResponseCode.Message);
                    _mutex.ReleaseMutex();

                    break;

                default:
                    throw new ExecutionFinishedException();
            }

            // Set execution state to finished
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
            return;

        // The arguments are written back to SequenceParameters so the proxy can unpack them again
        // when the sequence resumes.
        SaveState:
            context.PushObject(obtanorParameters);
            context.PushObject(handle);
            context.PushObject(errorResponse);
            context.PushObject(parentOpenResponse);
            context.PushObject(fbReadRequest);
            context.PushObject(fbErrorResponse);
            context.SequenceParameters[0] = client;
            context.SequenceParameters[1] = clientReference;
            context.SequenceParameters[2] = connectionName;
            context.SequenceParameters[3] = parameters;
        }

        /// <summary>
        /// Packs client, handle and close parameters in the order the proxy unpacks them.
        /// </summary>
        public void Sequence_CloseConnectionRequest(SequenceContext context, ICommunicationManagementClient client, ConnectionHandle handle, CloseRequestParameters parameters)
        {
            StartSequence(context, new SequenceFunction(Sequence_CloseConnectionRequest_Proxy), new object[] { client, handle, parameters });
        }

        [SequenceImplementationFound]
        private void Sequence_CloseConnectionRequest_Proxy(SequenceContext context)
        {
            object[] sequenceParameters = context.SequenceParameters;
            Sequence_CloseConnectionRequest_Impl(context, (ICommunicationManagementClient)sequenceParameters[0], (ConnectionHandle)sequenceParameters[1], (CloseRequestParameters)sequenceParameters[2]);
        }

        /// <summary>
        /// Under the mutex, removes the handle from the table without any device traffic, then lets
        /// the parent connection close if this was the last Obtanor handle. A completed run answers
        /// Success whether or not the handle was registered. A handle of another type becomes null
        /// here, and Dictionary.Remove throws ArgumentNullException for a null key.
        /// </summary>
        private void Sequence_CloseConnectionRequest_Impl(SequenceContext context, ICommunicationManagementClient client, ConnectionHandle handle, CloseRequestParameters parameters)
        {
            ObtanorCloseRequestParameters obtanorParameters = null;

            if (context.ExecutionPosition < 0)
                throw new ExecutionNotStartedException();

            context.ExecutionState = SequenceContext.SequenceExecutionState.Running;

            // Restore "local variables" saved before the last yield
            if (context.ExecutionPosition != 0)
            {
                obtanorParameters = (ObtanorCloseRequestParameters)context.PopObject();
            }

            switch (context.ExecutionPosition)
            {
                case 0:
                    if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                        System.Diagnostics.Debugger.Break();

                    // Same mutex wait pattern as in the abort sequence; position 1 is the resume
                    // after the grant.
                    if (_mutex.WaitOne(context.RequestIdentifier))
                    {
                        context.Yield();
                        if (context.WaitForResponse(1))
                            goto SaveState;
                        context.BreakAfterYield = true;
                        goto case 1;
                    }
                    goto CloseConnection;

                case 1:
                    if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                        System.Diagnostics.Debugger.Break();

                CloseConnection:
                    Log.Debug(this, "Sequence_CloseConnectionRequest");
                    // The close parameters are only echoed back in ObtanorCloseResponseParameters;
                    // they are null when the caller passed another type.
                    obtanorParameters = parameters as ObtanorCloseRequestParameters;

                    // Remove handle from dictionary - there is nothing to tell the device bee
                    _openConnections.Remove(handle as ObtanorBridgeHandle);

                    // The client's close succeeds even if closing the parent fails, since that
                    // outcome only reaches DbC.WarnIfNotSuccess inside the child.
                    Sequence_CheckCloseParentConnection(context.NewChild());
                    context.Yield();
                    if (context.WaitForResponse(2))
                        goto SaveState;
                    context.BreakAfterYield = true;
                    goto case 2;

                case 2:
                    // Fetch data from response object
                    if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                        System.Diagnostics.Debugger.Break();

                    // Built after the child finished, so this Success replaces whatever the
                    // parent-close child produced.
                    context.SetSequenceResult(new CommunicationManagementClientData.CloseConnectionResponse(0, CoDIAException.Success, new ObtanorCloseResponseParameters(obtanorParameters)));
                    _mutex.ReleaseMutex();
                    break;

                default:
                    throw new ExecutionFinishedException();
            }

            // Set execution state to finished
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
            return;

        SaveState:
            context.PushObject(obtanorParameters);
            context.SequenceParameters[0] = client;
            context.SequenceParameters[1] = handle;
            context.SequenceParameters[2] = parameters;
        }

        /// <summary>
        /// Packs client, handle and abort parameters in the order the proxy unpacks them.
        /// </summary>
        public void Sequence_AbortConnectionRequest(SequenceContext context, ICommunicationManagementClient client, ConnectionHandle handle, AbortRequestParameters parameters)
        {
            StartSequence(context, new SequenceFunction(Sequence_AbortConnectionRequest_Proxy), new object[] { client, handle, parameters });
        }

        [SequenceImplementationFound]
        private void Sequence_AbortConnectionRequest_Proxy(SequenceContext context)
        {
            object[] sequenceParameters = context.SequenceParameters;
            Sequence_AbortConnectionRequest_Impl(context, (ICommunicationManagementClient)sequenceParameters[0], (ConnectionHandle)sequenceParameters[1], (AbortRequestParameters)sequenceParameters[2]);
        }

        /// <summary>
        /// Follows the close flow: remove the handle, possibly close the parent, and answer
        /// Success. It keeps no locals besides its arguments, so SaveState stores only those and
        /// there is no restore block.
        /// </summary>
        private void Sequence_AbortConnectionRequest_Impl(SequenceContext context, ICommunicationManagementClient client, ConnectionHandle handle, AbortRequestParameters parameters)
        {
            if (context.ExecutionPosition < 0)
                throw new ExecutionNotStartedException();

            context.ExecutionState = SequenceContext.SequenceExecutionState.Running;

            switch (context.ExecutionPosition)
            {
                case 0:
                    if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                        System.Diagnostics.Debugger.Break();

                    if (_mutex.WaitOne(context.RequestIdentifier))
                    {
                        context.Yield();
                        if (context.WaitForResponse(1))
                            goto SaveState;
                        context.BreakAfterYield = true;
                        goto case 1;
                    }
                    goto AbortConnection;

                case 1:
                    if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                        System.Diagnostics.Debugger.Break();

                AbortConnection:
                    Log.Debug(this, "Sequence_AbortConnectionRequest");
                    // Remove handle from dictionary - there is nothing to tell the device bee
                    _openConnections.Remove(handle as ObtanorBridgeHandle);

                    Sequence_CheckCloseParentConnection(context.NewChild());
                    context.Yield();
                    if (context.WaitForResponse(2))
                        goto SaveState;
                    context.BreakAfterYield = true;
                    goto case 2;

                case 2:
                    // Fetch data from response object
                    if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                        System.Diagnostics.Debugger.Break();

                    // A fresh ObtanorAbortResponseParameters is returned; the client's abort
                    // parameters are not evaluated.
                    context.SetSequenceResult(new CommunicationManagementClientData.AbortConnectionResponse(0, CoDIAException.Success, new ObtanorAbortResponseParameters()));
                    _mutex.ReleaseMutex();
                    break;

                default:
                    throw new ExecutionFinishedException();
            }

            // Set execution state to finished
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
            return;

        SaveState:
            context.SequenceParameters[0] = client;
            context.SequenceParameters[1] = handle;
            context.SequenceParameters[2] = parameters;
        }

        /// <summary>
        /// Packs client, handle, lock key and transactions in the order the proxy unpacks them. The
        /// lock key is carried along but not used by the state machine.
        /// </summary>
        public void Sequence_ExecuteTransactionsRequest(SequenceContext context, ITransactionManagementClient client, ConnectionHandle handle, string lockKey, TransactionRequestBase[] transactions)
        {
            StartSequence(context, new SequenceFunction(Sequence_ExecuteTransactionsRequest_Proxy), new object[] { client, handle, lockKey, transactions });
        }

        [SequenceImplementationFound]
        private void Sequence_ExecuteTransactionsRequest_Proxy(SequenceContext context)
        {
            object[] sequenceParameters = context.SequenceParameters;
            Sequence_ExecuteTransactionsRequest_Impl(context, (ITransactionManagementClient)sequenceParameters[0], (ConnectionHandle)sequenceParameters[1], (string)sequenceParameters[2], (TransactionRequestBase[])sequenceParameters[3]);
        }

        /// <summary>
        /// Runs the transactions one after another, each as a child FB_Call read or write, and adds
        /// one response per read, write or skipped transaction in input order. The loop is built
        /// from labels and gotos so that i and the collections survive each yield on the context
        /// stack. A failure of a transaction not marked MayFail sets the cumulative result, later
        /// ones overwriting earlier ones; MayFail failures leave it unchanged.
        /// </summary>
        private void Sequence_ExecuteTransactionsRequest_Impl(SequenceContext context, ITransactionManagementClient client, ConnectionHandle handle, string lockKey, TransactionRequestBase[] transactions)
        {
            ObtanorBridgeHandle obtanorBridgeHandle = null;
            CoDIAException cumulativeResult = null;
            List<TransactionResponseBase> responses = null;
            bool parentConnectionLost = false;
            ObtanorRequest tr = null;
            ObtanorErrorResponse errorResponse = null;
            ObtanorReadRequest pbReadRequest = null;
            ObtanorReadResponse pbReadResponse = null;
            ObtanorErrorResponse pbReadErrorResponse = null;
            ObtanorWriteRequest pbWriteRequest = null;
            ObtanorWriteResponse pbWriteResponse = null;
            ObtanorErrorResponse pbErrorResponse = null;
            TransactionRequestBase[] localTransactions = null;
            // Index into localTransactions. It is pushed last at SaveState, so it is the first
            // value popped on resume.
            int i = 0;

            if (context.ExecutionPosition < 0)
                throw new ExecutionNotStartedException();

            context.ExecutionState = SequenceContext.SequenceExecutionState.Running;

            // Restore "local variables" saved before the last yield
            if (context.ExecutionPosition != 0)
            {
                i = (int)context.PopObject();
                localTransactions = (TransactionRequestBase[])context.PopObject();
                pbErrorResponse = (ObtanorErrorResponse)context.PopObject();
                pbWriteResponse = (ObtanorWriteResponse)context.PopObject();
                pbWriteRequest = (ObtanorWriteRequest)context.PopObject();
                pbReadErrorResponse = (ObtanorErrorResponse)context.PopObject();
                pbReadResponse = (ObtanorReadResponse)context.PopObject();
                pbReadRequest = (ObtanorReadRequest)context.PopObject();
                errorResponse = (ObtanorErrorResponse)context.PopObject();
                tr = (ObtanorRequest)context.PopObject();
                parentConnectionLost = (bool)context.PopObject();
                responses = (List<TransactionResponseBase>)context.PopObject();
                cumulativeResult = (CoDIAException)context.PopObject();
                obtanorBridgeHandle = (ObtanorBridgeHandle)context.PopObject();
            }

            // Resume positions: 1 after the mutex grant, 2 after a child read, 3 after a child
            // write, and 4 after closing the parent once the slave was lost.
            switch (context.ExecutionPosition)
            {
                case 0:
                    if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                        System.Diagnostics.Debugger.Break();

                    // Same mutex wait pattern as in the abort sequence; a false result goes
                    // straight to ExecuteTransactions.
                    if (_mutex.WaitOne(context.RequestIdentifier))
                    {
                        context.Yield();
                        if (context.WaitForResponse(1))
                            goto SaveState;
                        context.BreakAfterYield = true;
                        goto case 1;
                    }
                    goto ExecuteTransactions;

                case 1:
                    if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                        System.Diagnostics.Debugger.Break();

                ExecuteTransactions:
                    Log.Debug(this, "Sequence_ExecuteTransactionsRequest");
                    // The same handle object is passed to every child read and write of this call.
                    obtanorBridgeHandle = handle as ObtanorBridgeHandle;

                    cumulativeResult = CoDIAException.Success;
                    responses = new List<TransactionResponseBase>();

                    // Now execute each request
                    parentConnectionLost = false;
                    // Refers to the caller's array. It is pushed with the other locals so the loop
                    // bound survives each yield.
                    localTransactions = transactions;
                    i = 0;
                    // Entering at the bound check means an empty array yields a Success result
                    // with an empty response array and no device traffic.
                    goto CheckNextTransaction;

                // Each element must be an ObtanorRequest; otherwise the cast throws
                // InvalidCastException.
                NextTransaction:
                    tr = (ObtanorRequest)localTransactions[i];

                    // Check whether parent connection has been closed or closed due to failed FB call
                    if(_parentHandle == null) {
                        Log.Debug(this, "Sequence_ExecuteTransactionsRequest: no parent connection");
                        // Without a parent connection the transaction gets a ResourceUnavailable
                        // error response and no device traffic, so the response list stays in step
                        // with the requests.
                        errorResponse = new ObtanorErrorResponse(tr, ObtanorErrorResponse.EObtanorErrorCode1.ResourceUnavailable,
                                                                      "Connection already closed");
                        responses.Add(errorResponse);
                        if (! tr.MayFail) {
                            cumulativeResult = new CommunicationErrorException("Transaction failed - no parent connection: " + errorResponse);
                        }
                        goto TransactionDone;
                    }

                    // Reads and writes go to separate child sequences and resume at different
                    // positions, 2 and 3, which record the response and check for slave loss.
                    if (tr is ObtanorReadRequest) {
                        Log.Debug(this, "Sequence_ExecuteTransactionsRequest: ObtanorReadRequest");
                        pbReadRequest = tr as ObtanorReadRequest;
                        Sequence_FBCall_Read(context.NewChild(), pbReadRequest, obtanorBridgeHandle);
                        context.Yield();
                        if (context.WaitForResponse(2))
                            goto SaveState;
                        context.BreakAfterYield = true;
                        goto case 2;
                    }

                    if (tr is ObtanorWriteRequest) {
                        Log.Debug(this, "Sequence_ExecuteTransactionsRequest: ObtanorWriteRequest");
                        pbWriteRequest = tr as ObtanorWriteRequest;
                        Sequence_FBCall_Write(context.NewChild(), pbWriteRequest, obtanorBridgeHandle);
                        context.Yield();
                        if (context.WaitForResponse(3))
                            goto SaveState;
                        context.BreakAfterYield = true;
                        goto case 3;
                    }

                    // Reached only for a request that is neither an ObtanorReadRequest nor an
                    // ObtanorWriteRequest.
                    DbC.Fail(this, "Unknown request type" + tr);

                // Shared continuation of every transaction, including the no-parent shortcut
                // above.
                TransactionDone:
                    i++;

                CheckNextTransaction:
                    if (i < localTransactions.Length)
                        goto NextTransaction;

                    // Connection lost to PA slave - gateway reported "ResourceUnavailable"
                    if (parentConnectionLost)
                    {
                        // Handled once after all transactions rather than at the first loss, so
                        // later transactions in the same call still go to the gateway. The client
                        // must also implement ICommunicationManagementClient for the cast below,
                        // or it throws InvalidCastException.
                        Log.Debug(this, "Sequence_ExecuteTransactionsRequest: Connection lost to underlying PA slave " + obtanorBridgeHandle);
                        // Send notification about failure. Send a response object.
                        ((ICommunicationManagementClient)client).ConnectionAbortedNotification(obtanorBridgeHandle, new ObtanorAbortResponseParameters());

                        // Remove handle from dictionary - there is nothing to tell the device bee
                        _openConnections.Remove(obtanorBridgeHandle);

                        // Only the lost Obtanor handle is dropped; the parent closes only if that
                        // leaves the table empty.
                        Sequence_CheckCloseParentConnection(context.NewChild());
                        context.Yield();
                        if (context.WaitForResponse(4))
                            goto SaveState;
                        context.BreakAfterYield = true;
                        goto case 4;
                    }
                    goto SendResult;

                case 2:
                    // Fetch data from response object
                    if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                        System.Diagnostics.Debugger.Break();

                    // Example: with transactions [read A, read B], A's answer is added here as
                    // responses[0], then TransactionDone sets i to 1 and B runs.
                    if (context.ExecutionResult.IsSuccessful())
                    {
                        pbReadResponse = (ObtanorReadResponse)context.ExecutionResult.ToObject();
                        responses.Add(pbReadResponse);
                    }
                    else
                    {
                        pbReadErrorResponse = (ObtanorErrorResponse)context.ExecutionResult.ToObject();
                        responses.Add(pbReadErrorResponse);
                        if (!tr.MayFail)
                            cumulativeResult = new CommunicationErrorException("Transaction failed: " + pbReadErrorResponse);

                        // ResourceUnavailable with ErrorCode2 0 marks the slave as lost regardless
                        // of MayFail. A MayFail read can therefore leave the cumulative result at
                        // Success and still end the connection.
                        if (pbReadErrorResponse.ErrorCode1 == (byte) ObtanorErrorResponse.EObtanorErrorCode1.ResourceUnavailable && pbReadErrorResponse.ErrorCode2 == 0)
                        {
                            parentConnectionLost = true;
                        }
                    }

                    goto TransactionDone;

                case 3:
                    // Fetch data from response object
                    if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                        System.Diagnostics.Debugger.Break();

                    // Write results are handled like reads, including the same slave-loss rule.
                    if (context.ExecutionResult.IsSuccessful())
                    {
                        pbWriteResponse = (ObtanorWriteResponse)context.ExecutionResult.ToObject();
                        responses.Add(pbWriteResponse);
                    }
                    else
                    {
                        pbErrorResponse = (ObtanorErrorResponse)context.ExecutionResult.ToObject();
                        responses.Add(pbErrorResponse);
                        if (!tr.MayFail)
                            cumulativeResult = new CommunicationErrorException("Transaction failed: " + pbErrorResponse);

                        if (pbErrorResponse.ErrorCode1 == (byte) ObtanorErrorResponse.EObtanorErrorCode1.ResourceUnavailable && pbErrorResponse.ErrorCode2 == 0)
                        {
                            parentConnectionLost = true;
                        }
                    }

                    goto TransactionDone;

                case 4:
                    // Fetch data from response object
                    if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                        System.Diagnostics.Debugger.Break();

                // Reached directly, or after the parent close in case 4. The response carries the
                // caller's original handle, the cumulative result and the collected responses.
                SendResult:
                    context.SetSequenceResult(new TransactionManagementClientData.ExecuteTransactionsResponse(0, cumulativeResult, handle, responses.ToArray()));
                    _mutex.ReleaseMutex();
                    break;

                default:
                    throw new ExecutionFinishedException();
            }

            // Set execution state to finished
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
            return;

        SaveState:
            context.PushObject(obtanorBridgeHandle);
            context.PushObject(cumulativeResult);
            context.PushObject(responses);
            context.PushObject(parentConnectionLost);
            context.PushObject(tr);
            context.PushObject(errorResponse);
            context.PushObject(pbReadRequest);
            context.PushObject(pbReadResponse);
            context.PushObject(pbReadErrorResponse);
            context.PushObject(pbWriteRequest);
            context.PushObject(pbWriteResponse);
            context.PushObject(pbErrorResponse);
            context.PushObject(localTransactions);
            context.PushObject(i);
            context.SequenceParameters[0] = client;
            context.SequenceParameters[1] = handle;
            context.SequenceParameters[2] = lockKey;
            context.SequenceParameters[3] = transactions;
        }

        /// <summary>
        /// Child sequence that turns one Obtanor read into an FB_Call read frame and delegates to
        /// Sequence_FBCall_Execute. It sets no result itself; callers read context.ExecutionResult
        /// once it finishes.
        /// </summary>
        private void Sequence_FBCall_Read(SequenceContext context, ObtanorReadRequest readRequest, ObtanorBridgeHandle obtanorBridgeHandle)
        {
            StartSequence(context, new SequenceFunction(Sequence_FBCall_Read_Proxy), new object[] { readRequest, obtanorBridgeHandle });
        }

        [SequenceImplementationFound]
        private void Sequence_FBCall_Read_Proxy(SequenceContext context)
        {
            object[] sequenceParameters = context.SequenceParameters;
            Sequence_FBCall_Read_Impl(context, (ObtanorReadRequest)sequenceParameters[0], (ObtanorBridgeHandle)sequenceParameters[1]);
        }

        private void Sequence_FBCall_Read_Impl(SequenceContext context, ObtanorReadRequest readRequest, ObtanorBridgeHandle obtanorBridgeHandle)
        {
            FB_Call_Obtanor fbCallRequest = null;

            if (context.ExecutionPosition < 0)
                throw new ExecutionNotStartedException();

            context.ExecutionState = SequenceContext.SequenceExecutionState.Running;

            // Restore "local variables" saved before the last yield
            if (context.ExecutionPosition != 0)
            {
                fbCallRequest = (FB_Call_Obtanor)context.PopObject();
            }

            switch (context.ExecutionPosition)
            {
                case 0:
                    if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                        System.Diagnostics.Debugger.Break();

                    // Addresses the slave by the Address of the handle's open parameters and asks
                    // for at most MaxDataLength bytes.
                    fbCallRequest = FB_Call_Obtanor.CreateReadRequest(obtanorBridgeHandle.OpenRequestParameters.Address, readRequest.Slot, readRequest.Index, obtanorBridgeHandle.CommParameters.MaxDataLength);
                    Sequence_FBCall_Execute(context.NewChild(), fbCallRequest, readRequest, obtanorBridgeHandle);
                    context.Yield();
                    if (context.WaitForResponse(1))
                        goto SaveState;
                    context.BreakAfterYield = true;
                    goto case 1;

                case 1:
                    // Fetch data from response object
                    if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                        System.Diagnostics.Debugger.Break();

                    // Nothing is fetched here; the Execute child has already set the outcome.
                    break;

                default:
                    throw new ExecutionFinishedException();
            }

            // Set execution state to finished
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
            return;

        SaveState:
            context.PushObject(fbCallRequest);
            context.SequenceParameters[0] = readRequest;
            context.SequenceParameters[1] = obtanorBridgeHandle;
        }

        /// <summary>
        /// Child sequence that turns one Obtanor write into an FB_Call write frame; it sets no
        /// result itself, as with reads.
        /// </summary>
        private void Sequence_FBCall_Write(SequenceContext context, ObtanorWriteRequest writeRequest, ObtanorBridgeHandle obtanorBridgeHandle)
        {
            StartSequence(context, new SequenceFunction(Sequence_FBCall_Write_Proxy), new object[] { writeRequest, obtanorBridgeHandle });
        }

        [SequenceImplementationFound]
        private void Sequence_FBCall_Write_Proxy(SequenceContext context)
        {
            object[] sequenceParameters = context.SequenceParameters;
            Sequence_FBCall_Write_Impl(context, (ObtanorWriteRequest)sequenceParameters[0], (ObtanorBridgeHandle)sequenceParameters[1]);
        }

        private void Sequence_FBCall_Write_Impl(SequenceContext context, ObtanorWriteRequest writeRequest, ObtanorBridgeHandle obtanorBridgeHandle)
        {
            FB_Call_Obtanor fbCallRequest = null;

            if (context.ExecutionPosition < 0)
                throw new ExecutionNotStartedException();

            context.ExecutionState = SequenceContext.SequenceExecutionState.Running;

            // Restore "local variables" saved before the last yield
            if (context.ExecutionPosition != 0)
            {
                fbCallRequest = (FB_Call_Obtanor)context.PopObject();
            }

            switch (context.ExecutionPosition)
            {
                case 0:
                    if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                        System.Diagnostics.Debugger.Break();

                    // The frame carries the request's data as given; its length is not checked
                    // against MaxDataLength here.
                    fbCallRequest = FB_Call_Obtanor.CreateWriteRequest(obtanorBridgeHandle.OpenRequestParameters.Address, writeRequest.Slot, writeRequest.Index, writeRequest.Data);
                    Sequence_FBCall_Execute(context.NewChild(), fbCallRequest, writeRequest, obtanorBridgeHandle);
                    context.Yield();
                    if (context.WaitForResponse(1))
                        goto SaveState;
                    context.BreakAfterYield = true;
                    goto case 1;

                case 1:
                    // Fetch data from response object
                    if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                        System.Diagnostics.Debugger.Break();

                    break;

                default:
                    throw new ExecutionFinishedException();
            }

            // Set execution state to finished
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
            return;

        SaveState:
            context.PushObject(fbCallRequest);
            context.SequenceParameters[0] = writeRequest;
            context.SequenceParameters[1] = obtanorBridgeHandle;
        }

        /// <summary>
        /// Packs the FB_Call frame, the originating Obtanor request and the handle in the order the
        /// proxy unpacks them.
        /// </summary>
        private void Sequence_FBCall_Execute(SequenceContext context, FB_Call_Obtanor fbCallRequest, ObtanorRequest pbRequest, ObtanorBridgeHandle obtanorBridgeHandle)
        {
            StartSequence(context, new SequenceFunction(Sequence_FBCall_Execute_Proxy), new object[] { fbCallRequest, pbRequest, obtanorBridgeHandle });
        }

        [SequenceImplementationFound]
        private void Sequence_FBCall_Execute_Proxy(SequenceContext context)
        {
            object[] sequenceParameters = context.SequenceParameters;
            Sequence_FBCall_Execute_Impl(context, (FB_Call_Obtanor)sequenceParameters[0], (ObtanorRequest)sequenceParameters[1], (ObtanorBridgeHandle)sequenceParameters[2]);
        }

        /// <summary>
        /// Runs one FB_Call exchange over the parent connection. It sends a Profinet write of the
        /// serialized frame and waits 100 ms, then repeats a 25 ms pause followed by a Profinet
        /// read of the same record. Polling stops when the FB_Call status is no longer ongoing, or
        /// when it is still ongoing after 20 s from the confirmed write. Every completed path sets
        /// a result: an Obtanor read or write response on success, otherwise an
        /// ObtanorErrorResponse with an error code.
        /// </summary>
        private void Sequence_FBCall_Execute_Impl(SequenceContext context, FB_Call_Obtanor fbCallRequest, ObtanorRequest pbRequest, ObtanorBridgeHandle obtanorBridgeHandle)
        {
            ProfinetWriteRequest fbCallWriteRequest = null;
            TransactionManagementClientData.ExecuteTransactionsResponse execResponse = null;
            ProfinetErrorResponse fbErrorResponse = null;
            DateTime startTime = default(DateTime);
            FB_Call fbResponse = null;
            ProfinetReadRequest fbCallReadRequest = null;
            ProfinetReadResponse fbCallReadResponse = null;
            FB_Call_Obtanor successfulFbResponse = null;
            FB_Call_Obtanor failedFbResponse = null;
            string localDescription = null;

            if (context.ExecutionPosition < 0)
                throw new ExecutionNotStartedException();

            context.ExecutionState = SequenceContext.SequenceExecutionState.Running;

            // Restore "local variables" saved before the last yield
            if (context.ExecutionPosition != 0)
            {
                localDescription = (string)context.PopObject();
                failedFbResponse = (FB_Call_Obtanor)context.PopObject();
                successfulFbResponse = (FB_Call_Obtanor)context.PopObject();
                fbCallReadResponse = (ProfinetReadResponse)context.PopObject();
                fbCallReadRequest = (ProfinetReadRequest)context.PopObject();
                fbResponse = (FB_Call)context.PopObject();
                startTime = (DateTime)context.PopObject();
                fbErrorResponse = (ProfinetErrorResponse)context.PopObject();
                execResponse = (TransactionManagementClientData.ExecuteTransactionsResponse)context.PopObject();
                fbCallWriteRequest = (ProfinetWriteRequest)context.PopObject();
            }

            switch (context.ExecutionPosition)
            {
                case 0:
                    if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                        System.Diagnostics.Debugger.Break();

                    fbCallWriteRequest = new ProfinetWriteRequest(0, true, obtanorBridgeHandle.CommParameters.FbCallApi, obtanorBridgeHandle.CommParameters.FbCallSlot, obtanorBridgeHandle.CommParameters.FbCallSubslot, obtanorBridgeHandle.CommParameters.FBCallIndex, fbCallRequest.Serialize());
                    // Uses the shared _parentHandle, so FB_Call frames of every Obtanor connection
                    // travel over the one parent connection.
                    _parent.ExecuteTransactionsRequest(context.RequestIdentifier, _parentHandle, string.Empty, new TransactionRequestBase[]{fbCallWriteRequest});
                    context.Yield();
                    if (context.WaitForResponse(1))
                        goto SaveState;
                    context.BreakAfterYield = true;
                    goto case 1;

                case 1:
                    // Fetch data from response object
                    if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                        System.Diagnostics.Debugger.Break();

                    // A failed parent transaction is reported with its own response code and an
                    // ImplementationSpecific ObtanorErrorResponse carrying its message.
                    if (!context.ExecutionResult.IsSuccessful()) {
                        context.SetSequenceResult(context.ExecutionResult.ResponseCode, new ObtanorErrorResponse(pbRequest, ObtanorErrorResponse.EObtanorErrorCode1.ImplementationSpecific, context.ExecutionResult.ResponseCode.Message));
                        break;
                    }

                    execResponse = context.GetResult<TransactionManagementClientData.ExecuteTransactionsResponse>();
                    // Only one request was sent, so only TransactionResponses[0] is examined. A
                    // Profinet error there is copied into the Obtanor error with decode, both
                    // codes and description.
                    fbErrorResponse = execResponse.TransactionResponses[0] as ProfinetErrorResponse;
                    if (fbErrorResponse != null)
                    {
                        context.SetSequenceResult(new CommunicationErrorException(fbErrorResponse.Description), new ObtanorErrorResponse(pbRequest, fbErrorResponse.ErrorDecode, fbErrorResponse.ErrorCode1, fbErrorResponse.ErrorCode2, fbErrorResponse.Description));
                        break;
                    }

                    // wait some milliseconds so the FB_Call request does not end in a req-pend-req-pend loop
                    startTime = DateTime.Now;
                    // startTime is taken before this first delay, so the 100 ms count against the
                    // 20 s budget.
                    _timerServer.DelayRequest(context.RequestIdentifier, TimeSpan.FromMilliseconds(100));
                    context.Yield();
                    if (context.WaitForResponse(2))
                        goto SaveState;
                    context.BreakAfterYield = true;
                    goto case 2;

                case 2:
                    if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                        System.Diagnostics.Debugger.Break();

                    // Each poll round yields twice, first at position 3 for the delay and then at
                    // position 4 for the read.
                    fbResponse = null;

                PollResponse:
                    _timerServer.DelayRequest(context.RequestIdentifier, TimeSpan.FromMilliseconds(25));
                    context.Yield();
                    if (context.WaitForResponse(3))
                        goto SaveState;
                    context.BreakAfterYield = true;
                    goto case 3;

                case 3:
                    if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                        System.Diagnostics.Debugger.Break();

                    // Reads up to MaxDataLength bytes back from the same record that received the
                    // request frame.
                    fbCallReadRequest = new ProfinetReadRequest(0, true, obtanorBridgeHandle.CommParameters.FbCallApi, obtanorBridgeHandle.CommParameters.FbCallSlot, obtanorBridgeHandle.CommParameters.FbCallSubslot, obtanorBridgeHandle.CommParameters.FBCallIndex, (uint)obtanorBridgeHandle.CommParameters.MaxDataLength);
                    _parent.ExecuteTransactionsRequest(context.RequestIdentifier, _parentHandle, string.Empty, new TransactionRequestBase[] { fbCallReadRequest});
                    context.Yield();
                    if (context.WaitForResponse(4))
                        goto SaveState;
                    context.BreakAfterYield = true;
                    goto case 4;

                case 4:
                    // Fetch data from response object
                    if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                        System.Diagnostics.Debugger.Break();

                    // A failed poll read ends the exchange at once with an ImplementationSpecific
                    // error; no retry is made.
                    if (!context.ExecutionResult.IsSuccessful()) {
                        context.SetSequenceResult(context.ExecutionResult.ResponseCode, new ObtanorErrorResponse(pbRequest, ObtanorErrorResponse.EObtanorErrorCode1.ImplementationSpecific, context.ExecutionResult.ResponseCode.Message));
                        break;
                    }

                    execResponse = context.GetResult<TransactionManagementClientData.ExecuteTransactionsResponse>();
                    fbCallReadResponse = execResponse.TransactionResponses[0] as ProfinetReadResponse;

                    // If response is not a read response but error, evaluate
                    if (fbCallReadResponse == null)
                    {
                        fbErrorResponse = execResponse.TransactionResponses[0] as ProfinetErrorResponse;
                        // A response that is not a read response is cast to a Profinet error and
                        // mapped in the same way as a rejected write.
                        context.SetSequenceResult(new CommunicationErrorException(fbErrorResponse.Description), new ObtanorErrorResponse(pbRequest, fbErrorResponse.ErrorDecode, fbErrorResponse.ErrorCode1, fbErrorResponse.ErrorCode2, fbErrorResponse.Description));
                        break;
                    }

                    // Parses the returned bytes; Status selects the branch below, and
                    // ControlOrStatusRaw is used only for an unexpected status.
                    fbResponse = new FB_Call(fbCallReadResponse.Data);

                    // Retry while the request is still ongoing and the timeout has not elapsed
                    if (DateTime.Now - startTime < _fbCallTimeout && fbResponse.Status == FB_Call.FB_Call_Status.OngoingOrNoFbCallManagedInstance)
                    {
                        // Example: while the status stays ongoing, a check at 19.99 s runs another
                        // round. At 20.0 s the time test fails and the ongoing status falls
                        // through to the timeout branch.
                        goto PollResponse;
                    }

                    // Success
                    if (fbResponse.Status == FB_Call.FB_Call_Status.Success)
                    {
                        // Read versus write is decided by the type of the FB_Call frame built by
                        // the caller. The matching cast of pbRequest is echoed in the response.
                        successfulFbResponse = new FB_Call_Obtanor(fbResponse);
                        if (fbCallRequest.Type == FB_Call_Obtanor.FB_Call_Obtanor_Type.Read)
                        {
                            context.SetSequenceResult(CoDIAException.Success, new ObtanorReadResponse(pbRequest as ObtanorReadRequest, successfulFbResponse.Data));
                        }
                        else
                        {
                            context.SetSequenceResult(CoDIAException.Success, new ObtanorWriteResponse(pbRequest as ObtanorWriteRequest));
                        }
                    }
                    else if (fbResponse.Status == FB_Call.FB_Call_Status.Error) // Error
                    {
                        failedFbResponse = new FB_Call_Obtanor(fbResponse);
                        // An FB_Call error status carries the device's decode and both codes; no
                        // description text is passed.
                        context.SetSequenceResult(new CommunicationErrorException(), new ObtanorErrorResponse(pbRequest, failedFbResponse.ErrorDecode, failedFbResponse.ErrorCode1, failedFbResponse.ErrorCode2, null));
                    }
                    else if (fbResponse.Status == FB_Call.FB_Call_Status.OngoingOrNoFbCallManagedInstance) // Timeout
                    {
                        // Reached only when the 20 s budget ran out while the status was still
                        // ongoing; TotalSeconds gives 20 in the text.
                        localDescription = string.Format("Device did not return an answer to FB-Call request within {0} seconds", _fbCallTimeout.TotalSeconds);
                        context.SetSequenceResult(new CommunicationErrorException(localDescription), new ObtanorErrorResponse(pbRequest, ObtanorErrorResponse.EObtanorErrorCode1.ImplementationSpecific, localDescription));
                    }
                    else
                    {
                        // Any other status is reported with its raw control/status value in the
                        // message.
                        localDescription = string.Format("Device returned unexpected FB-Call status: {0}", fbResponse.ControlOrStatusRaw);
                        context.SetSequenceResult(new CommunicationErrorException(localDescription), new ObtanorErrorResponse(pbRequest, ObtanorErrorResponse.EObtanorErrorCode1.ImplementationSpecific, localDescription));
                    }

                    break;

                default:
                    throw new ExecutionFinishedException();
            }

            // Set execution state to finished
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
            return;

        SaveState:
            context.PushObject(fbCallWriteRequest);
            context.PushObject(execResponse);
            context.PushObject(fbErrorResponse);
            context.PushObject(startTime);
            context.PushObject(fbResponse);
            context.PushObject(fbCallReadRequest);
            context.PushObject(fbCallReadResponse);
            context.PushObject(successfulFbResponse);
            context.PushObject(failedFbResponse);
            context.PushObject(localDescription);
            context.SequenceParameters[0] = fbCallRequest;
            context.SequenceParameters[1] = pbRequest;
            context.SequenceParameters[2] = obtanorBridgeHandle;
        }

        public void Sequence_LockConnectionRequest(SequenceContext context, ITransactionManagementClient client, ConnectionHandle handle)
        {
            StartSequence(context, new SequenceFunction(Sequence_LockConnectionRequest_Proxy), new object[] { client, handle });
        }

        [SequenceImplementationFound]
        private void Sequence_LockConnectionRequest_Proxy(SequenceContext context)
        {
            object[] sequenceParameters = context.SequenceParameters;
            Sequence_LockConnectionRequest_Impl(context, (ITransactionManagementClient)sequenceParameters[0], (ConnectionHandle)sequenceParameters[1]);
        }

        /// <summary>
        /// Locking is not supported. The first run throws NotSupportedException without touching
        /// the mutex, the table or the parent.
        /// </summary>
        private void Sequence_LockConnectionRequest_Impl(SequenceContext context, ITransactionManagementClient client, ConnectionHandle handle)
        {
            if (context.ExecutionPosition < 0)
                throw new ExecutionNotStartedException();

            context.ExecutionState = SequenceContext.SequenceExecutionState.Running;

            switch (context.ExecutionPosition)
            {
                case 0:
                    if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                        System.Diagnostics.Debugger.Break();

                    throw new NotSupportedException();

                default:
                    throw new ExecutionFinishedException();
            }
        }

        public void Sequence_UnlockConnectionRequest(SequenceContext context, ITransactionManagementClient client, ConnectionHandle handle, string lockContext)
        {
            StartSequence(context, new SequenceFunction(Sequence_UnlockConnectionRequest_Proxy), new object[] { client, handle, lockContext });
        }

        [SequenceImplementationFound]
        private void Sequence_UnlockConnectionRequest_Proxy(SequenceContext context)
        {
            object[] sequenceParameters = context.SequenceParameters;
            Sequence_UnlockConnectionRequest_Impl(context, (ITransactionManagementClient)sequenceParameters[0], (ConnectionHandle)sequenceParameters[1], (string)sequenceParameters[2]);
        }

        /// <summary>
        /// Unlocking is not supported either; the first run throws NotSupportedException, so the
        /// lock context is never evaluated.
        /// </summary>
        private void Sequence_UnlockConnectionRequest_Impl(SequenceContext context, ITransactionManagementClient client, ConnectionHandle handle, string lockContext)
        {
            if (context.ExecutionPosition < 0)
                throw new ExecutionNotStartedException();

            context.ExecutionState = SequenceContext.SequenceExecutionState.Running;

            switch (context.ExecutionPosition)
            {
                case 0:
                    if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                        System.Diagnostics.Debugger.Break();

                    throw new NotSupportedException();

                default:
                    throw new ExecutionFinishedException();
            }
        }

        /// <summary>
        /// Child sequence shared by the open, close, abort and transaction sequences. It takes no
        /// mutex, since each of these callers already holds _mutex.
        /// </summary>
        private void Sequence_CheckCloseParentConnection(SequenceContext context) {
            StartSequence(context, new SequenceFunction(Sequence_CheckCloseParentConnection_Proxy), new object[0]);
        }

        [SequenceImplementationFound]
        private void Sequence_CheckCloseParentConnection_Proxy(SequenceContext context)
        {
            Sequence_CheckCloseParentConnection_Impl(context);
        }

        /// <summary>
        /// Sends a close request to the parent only when no Obtanor handle remains and a parent
        /// handle exists; otherwise it finishes at once with no result of its own. After a close
        /// response, the parent handle is cleared whether the close succeeded or not.
        /// </summary>
        private void Sequence_CheckCloseParentConnection_Impl(SequenceContext context) {
            if (context.ExecutionPosition < 0)
                throw new ExecutionNotStartedException();

            context.ExecutionState = SequenceContext.SequenceExecutionState.Running;

            switch (context.ExecutionPosition)
            {
                case 0:
                    if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                        System.Diagnostics.Debugger.Break();

                    Log.Debug(this, "Sequence_CheckCloseParentConnection");
                    // Example: with two handles open and one being closed, Count is 1 after the
                    // caller's Remove, so the parent stays open. Closing the second handle makes
                    // Count 0 and sends the close.
                    if (_openConnections.Count != 0 || _parentHandle == null)
                        break;

                    Log.Debug(this, "Sequence_CheckCloseParentConnection: No more Obtanor connections, close parent connection");
                    _parent.CloseConnectionRequest(context.RequestIdentifier, _parentHandle, null);
                    context.Yield();
                    // With no locals to save, it returns directly while waiting and later resumes
                    // at case 1.
                    if (context.WaitForResponse(1))
                        return;
                    context.BreakAfterYield = true;
                    goto case 1;

                case 1:
                    // Fetch data from response object
                    if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                        System.Diagnostics.Debugger.Break();

                    // A response of any type other than CloseConnectionResponse is flagged by DbC
                    // before the success check.
                    DbC.AssertResponseType(this, context, typeof(CommunicationManagementClientData.CloseConnectionResponse));

                    // CheckSuccess
                    DbC.WarnIfNotSuccess(this, context, "CloseConnectionRequest");

                    // Cleared unconditionally, so a following open starts a new parent connection
                    // even after a failed close.
                    _parentHandle = null;
                    break;

                default:
                    throw new ExecutionFinishedException();
            }

            // Set execution state to finished
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        }
    }
}

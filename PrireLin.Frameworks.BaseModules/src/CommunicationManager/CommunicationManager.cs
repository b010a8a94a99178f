/*
 * Coordinates the connections to one device. A merging communication state machine and a
 * passthrough communication manager are combined behind one connection state. Open and close
 * requests run as resumable sequences on a SequenceContext: each step sends a request, yields, and
 * continues at a numbered execution position when the response arrives. Opens are serialized by a
 * CoRoutineMutex. _openConnections counts the live handles, so only the first open and the last
 * close or abort change the overall state. Every state change goes through SetConnectionState,
 * which folds in the CommunicationAllowed flag and raises ConnectionStateChangedEvent.
 */
using System;
using System.Collections.Generic;
using System.Collections;

using BrinoLin.Services.Implementation.Clients.Application.Communication.CommunicationManagementService;
using BrinoLin.Services.Implementation.Clients.Application.Communication.TransactionManagementService;
using PrireLin.Services.Application.Communication.DeviceModelCommunicationService;
using PrireLin.Services.Implementation.Application.Communication.DeviceModelCommunicationService;
 

namespace PrireLin.Frameworks.BaseModules.CommunicationManager
{
    /// <summary>
    /// Owns both communication paths and the list of open handles. It reports its own
    /// open-connection count and state through ContextInfo for log entries.
    /// </summary>
    internal class CommunicationManager : ICommunicationManagerCallbacks, IDisposable, BrinoLin.Infrastructure.Logging.IInstanceInfo
    {
        /// <summary>
        /// Handlers receive the already normalized state, so a requested Inactive arrives as
        /// Disabled while communication is allowed.
        /// </summary>
        public delegate void ConnectionStateChangedDelegate(PrireLin.DataTypes.EConnectionState connectionState);

        /// <summary>
        /// Raised only when the stored state actually changes; repeated requests for the same state
        /// stay silent.
        /// </summary>
        public event ConnectionStateChangedDelegate ConnectionStateChangedEvent;

        /// <summary>
        /// Receives the new value of CommunicationAllowed.
        /// </summary>
        public delegate void CommunicationAllowedChangedDelegate(bool allowed);

        /// <summary>
        /// Raised on every assignment of CommunicationAllowed, even when the value is unchanged.
        /// </summary>
        public event CommunicationAllowedChangedDelegate CommunicationAllowedChangedEvent;

        /// <summary>
        /// The sequence domain only names the mutex that serializes OpenConnection sequences. All
        /// other communication objects are created here, so the instance is usable right after
        /// construction, apart from SetParent and SetTimerServer.
        /// </summary>
        public CommunicationManager(string sequenceDomain,
                                    IDeviceModelCommunicationManagement commManagerCallbacks)
        {
            _commManagerCallbacks = commManagerCallbacks;

            // Passes itself as the callback sink, so the merging state machine reports back
            // through ICommunicationManagerCallbacks.
            _mergingCommunication = new CommManagerStatemachineImpl(this);

            // The passthrough manager has a single shared client. GetPassthroughClient returns
            // that same instance for every domain.
            _passthroughCommunication = new PassthroughCommunicationManager(this);
            DeviceModelCommunicationClient ptClient = _passthroughCommunication.GetClient();
            // A passthrough abort drops the handle and, when none are left, returns the state to
            // Inactive instead of Failed.
            ptClient.ConnectionAborted += new DeviceModelCommunicationClient.ConnectionAbortedEventHandler(
                client_ConnectionAbortedPassthrough);

            // Serializes concurrent OpenConnection sequences in this domain, so the "first
            // connection" checks and the state transitions of one open are not interleaved with
            // another open.
            _mutex = new BrinoLin.Infrastructure.AsynchronousExecution.CoRoutineMutex(sequenceDomain);
        }

        /// <summary>
        /// Wires the merging and passthrough paths to their own upstream servers. This must happen
        /// before any server created by them forwards requests.
        /// </summary>
        public void SetParent(PrireLin.Services.Application.Communication.
            DeviceModelCommunicationService.IDeviceModelCommunicationServer mergingParent,
            PrireLin.Services.Application.Communication.
            DeviceModelCommunicationService.IDeviceModelCommunicationServer passthroughParent)
        {
            _mergingCommunication.SetParent(mergingParent);
            _passthroughCommunication.SetParent(passthroughParent);
        }

        /// <summary>
        /// Only the merging state machine uses timers, so the passthrough path gets none.
        /// </summary>
        public void SetTimerServer(PrireLin.Services.Infrastructure.ModuleTimerService.IModuleTimerServer timerServer)
        {
            _mergingCommunication.SetTimerServer(timerServer);
        }

        /// <summary>
        /// Runs as a sequence: it starts the merging state machine's initialization as a child
        /// sequence and finishes only once that child has completed. With a null context a fresh
        /// one is created; a disposed context is rejected.
        /// </summary>
        public void Sequence_Initialize(BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext context)
        {
            BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceFunction sequenceFunction =
                new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceFunction(
                Sequence_Initialize_Proxy_415C6DD7);

            // A null context means "start a new sequence", so the caller can fire and forget.
            if (context == null) context = new BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext();
            // A finished sequence disposes its context. Reusing it would resume at a stale
            // execution position, so the call fails instead.
            if (context.IsDisposed()) throw new ObjectDisposedException(
                "SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. " +
                "Re-create the SequenceContext object or set it to null to start sequence again.");

            // Records the entry point that the coroutine runtime calls on the first run and again
            // on every resume after a yield.
            context.ContextInformation.SequenceFunction = sequenceFunction;
            object[] parameters = new object[] {};
            // The initialize sequence takes no parameters, so an empty array is handed over.
            BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.ExecuteSequence(context, parameters);
        }

        /// <summary>
        /// Entry point used by the coroutine runtime on each run or resume; it forwards straight to
        /// the step implementation.
        /// </summary>
        [BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceImplementationFound()]
        private void Sequence_Initialize_Proxy_415C6DD7(BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext context)
        {
            object[] parameters = context.SequenceParameters;
            Sequence_Initialize_Impl_415C6DD7(context);        }

        /// <summary>
        /// Resumable body with two positions. Position 0 starts the child initialization and
        /// yields. Position 1 is reached when the child's response arrives and only marks the
        /// sequence finished.
        /// </summary>
        private void Sequence_Initialize_Impl_415C6DD7(BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext context)
        {
            // A negative position means the runtime never started this context, so no step may
            // run.
            if (context.ExecutionPosition < 0) throw new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.ExecutionNotStartedException();
            context.ExecutionState = BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext.SequenceExecutionState.Running;
            if (context.ExecutionPosition != 0) {}
            // Skipped on resume at position 1. Any position above 1 means the sequence already
            // ended, so resuming again is an error.
            if (context.ExecutionPosition != 1) {
                if (context.ExecutionPosition > 1) throw new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.ExecutionFinishedException();
                if (BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
                // NewChild links the child's completion to this context, and WaitForResponse(1)
                // below waits for exactly that completion.
                _mergingCommunication.Sequence_Initialize(context.NewChild());
                context.Yield();
                // True means the response is still pending: the method returns and will be
                // re-entered at position 1. False means it is already present, so execution falls
                // through at once.
                if (context.WaitForResponse(1)) return;
                context.BreakAfterYield = true;
            }//case 1:
            if (BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
            context.ExecutionState = BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext.SequenceExecutionState.Finished;
        }

        #region Properties

        /// <summary>
        /// Gates whether an idle connection is reported as Disabled (allowed) or Inactive (not
        /// allowed). States other than these two are left untouched.
        /// </summary>
        public bool CommunicationAllowed
        {
            get { return _communicationAllowed; }
            set
            {
                // Stored before the state is re-evaluated, because SetConnectionState reads
                // CommunicationAllowed to choose between Inactive and Disabled.
                _communicationAllowed = value;

                // Only an idle state is re-evaluated. For example, with the state Inactive and the
                // flag set to true, SetConnectionState(Inactive) turns it into Disabled and raises
                // the change event. While Online, nothing changes here.
                if (ConnectionState == PrireLin.DataTypes.EConnectionState.Inactive
                     || ConnectionState == PrireLin.DataTypes.EConnectionState.Disabled)
                    SetConnectionState(PrireLin.DataTypes.EConnectionState.Inactive);

                // Notified after the connection state, so handlers already see the re-evaluated
                // state.
                if (CommunicationAllowedChangedEvent != null)
                    CommunicationAllowedChangedEvent(_communicationAllowed);
            }
        }

        /// <summary>
        /// The full state, including transitional values such as OpenConnecting,
        /// DataObjectCollectionInitializing and CloseConnecting.
        /// </summary>
        public PrireLin.DataTypes.EConnectionState ConnectionState { get { return _connectionState; } }

        /// <summary>
        /// Keeps the last stable state (Failed, Inactive, Disabled or Online). During a transition
        /// it still shows the state before the transition started.
        /// </summary>
        public PrireLin.DataTypes.EConnectionState SimplifiedConnectionState { get { return _simplifiedConnectionState; } }

        #endregion

        /// <summary>
        /// The single place where the connection state changes. It normalizes Inactive and Disabled
        /// against CommunicationAllowed, updates the simplified state for stable values, and raises
        /// the change event only on a real change.
        /// </summary>
        private void SetConnectionState(PrireLin.DataTypes.EConnectionState state)
        {
            // Idle while communication is allowed is reported as Disabled.
            if (state == PrireLin.DataTypes.EConnectionState.Inactive
                && CommunicationAllowed
               ) state = PrireLin.DataTypes.EConnectionState.Disabled;

            // Disabled while communication is not allowed becomes Inactive. After these two
            // checks, the idle state always matches the flag.
            if (state == PrireLin.DataTypes.EConnectionState.Disabled
                && !CommunicationAllowed
               ) state = PrireLin.DataTypes.EConnectionState.Inactive;

            // Transitional states are not listed, so they leave _simplifiedConnectionState at its
            // previous stable value.
            switch (state)
            {
                case PrireLin.DataTypes.EConnectionState.Failed:
                case PrireLin.DataTypes.EConnectionState.Inactive:
                case PrireLin.DataTypes.EConnectionState.Disabled:
                case PrireLin.DataTypes.EConnectionState.Online:
                    _simplifiedConnectionState = state;
                    break;
            }

            // Comparing with the normalized state avoids spurious events. For example, Disabled
            // requested again as Inactive while allowed maps back to Disabled, so no event is
            // raised.
            if (_connectionState != state)
            {
                _connectionState = state;
                if (ConnectionStateChangedEvent != null) ConnectionStateChangedEvent(state);
            }
            else
            {
                _connectionState = state;
            }
        }

        /// <summary>
        /// Servers handed out here route their requests through the merging state machine rather
        /// than straight to the device.
        /// </summary>
        public PrireLin.Services.Application.Communication.DeviceModelCommunicationService.
            IDeviceModelCommunicationServer
            GetMergingDeviceModelCommServer(string sequenceDomain,
                                            PrireLin.Services.Application.Communication.DeviceModelCommunicationService.
                                            IDeviceModelCommunicationClient client)
        {
            return _mergingCommunication.GetDeviceModelCommServer(sequenceDomain, client);
        }

        public BrinoLin.Services.Application.Communication.TransactionManagementService.ITransactionManagementServer
            GetMergingTransactionManagementCommServer(string sequenceDomain,
                                                      BrinoLin.Services.Application.Communication.TransactionManagementService.ITransactionManagementClient client)
        {
            return _mergingCommunication.GetTransactionManagementCommServer(sequenceDomain, client);
        }

        /// <summary>
        /// Creates a new client on every call. Its notifications are forwarded to the merging state
        /// machine's client for that domain, and an extra abort handler keeps this manager's handle
        /// list and state up to date.
        /// </summary>
        public PrireLin.Services.Application.Communication.DeviceModelCommunicationService.IDeviceModelCommunicationClient GetMergingClient(string sequenceDomain)
        {
            DeviceModelCommunicationClient client = new DeviceModelCommunicationClient();
            PrireLin.Services.Application.Communication.DeviceModelCommunicationService.IDeviceModelCommunicationClient mcc = _mergingCommunication.GetClient(sequenceDomain);

            // The four forwarded events cover connection aborts, lock-state changes, and
            // read/write multiple progress.
            client.ConnectionAborted += new DeviceModelCommunicationClient.ConnectionAbortedEventHandler(mcc.ConnectionAbortedNotification);
            client.LockStateChanged += new TransactionManagementClient.LockStateChangedEventHandler(mcc.LockStateChangedNotification);
            client.ReadMultipleProgressNotification += new DeviceModelCommunicationClient.ReadWriteMultipleProgressNotification(mcc.ReadMultipleProgressNotification);
            client.WriteMultipleProgressNotification += new DeviceModelCommunicationClient.ReadWriteMultipleProgressNotification(mcc.WriteMultipleProgressNotification);

            // Registered after the forwarding handler, so the merging state machine is notified
            // before this manager updates its handle list and state.
            client.ConnectionAborted += new DeviceModelCommunicationClient.ConnectionAbortedEventHandler(client_ConnectionAbortedMerging);
            return client;
        }

        /// <summary>
        /// Servers handed out here bypass the merging state machine and talk to the passthrough
        /// manager.
        /// </summary>
        public PrireLin.Services.Application.Communication.DeviceModelCommunicationService.
            IDeviceModelCommunicationServer
            GetPassthroughDeviceModelCommServer(string sequenceDomain,
                                                PrireLin.Services.Application.Communication.DeviceModelCommunicationService.
                                                IDeviceModelCommunicationClient client)
        {
            return _passthroughCommunication.GetDeviceModelCommServer(sequenceDomain, client);
        }

        public BrinoLin.Services.Application.Communication.TransactionManagementService.ITransactionManagementServer GetPassthroughTransactionManagementCommServer(string sequenceDomain, BrinoLin.Services.Application.Communication.TransactionManagementService.ITransactionManagementClient client)
        {
            return _passthroughCommunication.GetTransactionManagementCommServer(sequenceDomain, client);
        }

        /// <summary>
        /// The sequence domain is not used: every caller gets the one shared passthrough client,
        /// whose abort event was wired in the constructor.
        /// </summary>
        public PrireLin.Services.Application.Communication.DeviceModelCommunicationService.IDeviceModelCommunicationClient GetPassthroughClient(string sequenceDomain)
        {
            return _passthroughCommunication.GetClient();
        }


        // ----------------------------------------------------------
        // OpenConnection
        // ----------------------------------------------------------

        public void Sequence_OpenConnection(BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext context,
                                         int clientReference,
                                         string connectionName,
                                         BrinoLin.Services.Application.Communication.
                                            CommunicationManagementService.OpenRequestParameters parameters,
                                         PrireLin.Services.Application.Communication.DeviceModelCommunicationService.
                                         IDeviceModelCommunicationServer parent,
                                         bool influenceConnectionState)
        {

            BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceFunction sequenceFunction =
                new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceFunction(
                Sequence_OpenConnection_Proxy_2B2EDD67);

            if (context == null) context = new BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext();
            if (context.IsDisposed()) throw new ObjectDisposedException(
                "SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. " +
                "Re-create the SequenceContext object or set it to null to start sequence again.");

            context.ContextInformation.SequenceFunction = sequenceFunction;
            // The order of this array is the fixed layout that the proxy casts from and that
            // SaveOpenConnectionState writes back on every yield.
            object[] sequenceParameters = new object[] {clientReference, connectionName, parameters, parent, influenceConnectionState};
            BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.ExecuteSequence(context, sequenceParameters);
        }

        /// <summary>
        /// Unpacks the parameters saved with the context and calls the step implementation. On a
        /// resume, these are the values stored by SaveOpenConnectionState.
        /// </summary>
        [BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceImplementationFound()]
        private void Sequence_OpenConnection_Proxy_2B2EDD67(BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext context)
        {
            object[] parameters = context.SequenceParameters;
            Sequence_OpenConnection_Impl_2B2EDD67(context, (int)parameters[0], (string)parameters[1], (BrinoLin.Services.Application.Communication.CommunicationManagementService.OpenRequestParameters)parameters[2], (PrireLin.Services.Application.Communication.DeviceModelCommunicationService.IDeviceModelCommunicationServer)parameters[3], (bool)parameters[4]);        }

        /// <summary>
        /// Resumable open sequence. Position 0 takes the mutex; position 1 sends the open request;
        /// position 2 handles its response and starts device identification; position 3 handles the
        /// identification result and closes the connection on failure; position 4 follows that
        /// close. A failed open at position 2 skips straight to the final result. Every path that
        /// reaches the end releases the mutex and sets the sequence result.
        /// </summary>
        private void Sequence_OpenConnection_Impl_2B2EDD67(BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext context,
                                         int clientReference,
                                         string connectionName,
                                         BrinoLin.Services.Application.Communication.
                                         CommunicationManagementService.OpenRequestParameters parameters,
                                         PrireLin.Services.Application.Communication.DeviceModelCommunicationService.
                                         IDeviceModelCommunicationServer parent,
                                         bool influenceConnectionState)
        {
            // Locals that must survive a yield. They start as defaults on the first run and are
            // restored from the context stack on each resume.
            BrinoLin.Services.Implementation.Clients.Application.Communication.CommunicationManagementService.CommunicationManagementClientData.OpenConnectionResponse response = default;
            BrinoLin.Infrastructure.Exceptions.CoDIAException responseCode = default;
            PrireLin.Frameworks.DataObjects.Communication.IDataObjectCommunicationAdapter adapter = default;
            if (context.ExecutionPosition < 0) throw new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.ExecutionNotStartedException();
            context.ExecutionState = BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext.SequenceExecutionState.Running;
            // Popped in reverse order of the pushes in SaveOpenConnectionState: adapter was pushed
            // last, so it comes off first.
            if (context.ExecutionPosition != 0) {
                adapter = (PrireLin.Frameworks.DataObjects.Communication.IDataObjectCommunicationAdapter)context.PopObject();
                responseCode = (BrinoLin.Infrastructure.Exceptions.CoDIAException)context.PopObject();
                response = (BrinoLin.Services.Implementation.Clients.Application.Communication.CommunicationManagementService.CommunicationManagementClientData.OpenConnectionResponse)context.PopObject();
            }

            // A local copy lets each step move straight on to the next one inside the same run
            // when no yield is needed.
            int position = context.ExecutionPosition;
            // Positions above 4 do not exist; resuming past the last step means the sequence
            // already finished.
            if (position > 4) throw new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.ExecutionFinishedException();

            // Covers both the first run (position 0) and the resume after the mutex was granted
            // (position 1).
            if (position <= 1)
            {
                bool skipWait = false;
                if (position == 0)
                {
                    if (BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
                    // When WaitOne returns false, skipWait is true and the open continues in this
                    // run. When it returns true, the sequence yields and resumes at position 1
                    // once the mutex response arrives.
                    skipWait = !_mutex.WaitOne(context.RequestIdentifier);
                    if (!skipWait)
                    {
                        context.Yield();
                        // Locals and parameters are saved before returning, so the resume at
                        // position 1 can restore them.
                        if (context.WaitForResponse(1))
                        {
                            SaveOpenConnectionState(context, response, responseCode, adapter, clientReference, connectionName, parameters, parent, influenceConnectionState);
                            return;
                        }
                        context.BreakAfterYield = true;
                    }
                }
                // The breakpoint hook for position 1 is skipped when there was no wait, because no
                // resume point was crossed.
                if (!skipWait)
                    if (BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();

                // Checked under the mutex, so only the open that takes the count from zero copies
                // the settings and enters OpenConnecting.
                if (_openConnections.Count == 0) //is the first connection
                {
                    BrinoLin.Infrastructure.Logging.Log.Info(this, "Copy communication settings from offline to online device model");
                    _commManagerCallbacks.CopyCommunicationSettingsFromOfflineToOnlineDeviceModel();
                    SetConnectionState(PrireLin.DataTypes.EConnectionState.OpenConnecting);
                }


                BrinoLin.Infrastructure.Logging.Log.Info(this, "OpenConnectionRequest");
                // The open parameters are transformed by the callbacks first. The request
                // identifier ties the upstream response back to this context.
                parent.OpenConnectionRequest(context.RequestIdentifier, clientReference, connectionName, _commManagerCallbacks.GetOpenRequestParameters(parameters));
                context.Yield();
                // Resumes at position 2 with the OpenConnectionResponse as ExecutionResult.
                if (context.WaitForResponse(2))
                {
                    SaveOpenConnectionState(context, response, responseCode, adapter, clientReference, connectionName, parameters, parent, influenceConnectionState);
                    return;
                }
                context.BreakAfterYield = true;
                position = 2;
            }

            // Reached either straight after the request or on a resume. A failed response code
            // leaves position at 2, so the position 3 and 4 blocks are skipped and the failure
            // branch at the end runs.
            if (position == 2)
            {
                if (BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
                BrinoLin.Infrastructure.DesignByContract.DbC.AssertResponseType(this, context, typeof(BrinoLin.Services.Implementation.Clients.Application.Communication.CommunicationManagementService.CommunicationManagementClientData.OpenConnectionResponse));
                response = (BrinoLin.Services.Implementation.Clients.Application.Communication.CommunicationManagementService.CommunicationManagementClientData.OpenConnectionResponse)context.ExecutionResult.Result;
                responseCode = context.ExecutionResult.ResponseCode;

                // Only a successfully opened handle gets an adapter and device identification.
                if (responseCode.IsSuccess())
                {
                    // The adapter is bound to the new handle and talks only to this open's parent
                    // server.
                    adapter = _commManagerCallbacks.CreateDataObjectCommunicationInstance(context.ContextInformation.SequenceDomainName);
                    adapter.ConnectionHandle = response.Handle;
                    adapter.SetExplicitClient(new PrireLin.Frameworks.DataObjects.Communication.ExplicitDataObjectCommunicationClient());

                    // The second server is passed as null, so this adapter has no transaction
                    // management server.
                    adapter.SetCommunicationServers(parent, null);

                    // Only the first connection reports DataObjectCollectionInitializing; later
                    // opens leave the Online state as it is.
                    if (_openConnections.Count == 0) //is the first connection
                        SetConnectionState(PrireLin.DataTypes.EConnectionState.DataObjectCollectionInitializing);

                    BrinoLin.Infrastructure.Logging.Log.Info(this, "DeviceIdentification");
                    // The current open-connection count is passed along, so identification can
                    // tell whether this is the first connection (0) or an additional one.
                    _commManagerCallbacks.Sequence_DeviceIdentification(context.NewChild(), adapter, _openConnections.Count, parameters);
                    context.Yield();
                    if (context.WaitForResponse(3))
                    {
                        SaveOpenConnectionState(context, response, responseCode, adapter, clientReference, connectionName, parameters, parent, influenceConnectionState);
                        return;
                    }
                    context.BreakAfterYield = true;
                    position = 3;
                }
            }

            // The identification child has finished; its response code now decides the whole open.
            if (position == 3)
            {
                if (BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
                responseCode = context.ExecutionResult.ResponseCode;
                // The adapter exists only for identification and is disposed whatever the result.
                adapter.Dispose();

                // A handle that failed identification is closed again, so it is never added to
                // _openConnections.
                if (!responseCode.IsSuccess())
                {
                    //close the communication since DeviceIdentification failed
                    parent.CloseConnectionRequest(context.RequestIdentifier, response.Handle, _commManagerCallbacks.GetCloseRequestParameters(parameters, response.Handle));
                    context.Yield();
                    // The close response is not evaluated at position 4. The saved responseCode
                    // still holds the identification failure, so the open reports that error.
                    if (context.WaitForResponse(4))
                    {
                        SaveOpenConnectionState(context, response, responseCode, adapter, clientReference, connectionName, parameters, parent, influenceConnectionState);
                        return;
                    }
                    context.BreakAfterYield = true;
                    position = 4;
                }
            }

            // Only the debugger hook runs here; the failure branch below then reports the
            // identification error.
            if (position == 4)
            {
                if (BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
            }

            // Success here means both the open and the device identification succeeded.
            if (responseCode.IsSuccess())
            {
                if (_openConnections.Count == 0) //is the first connection
                    SetConnectionState(PrireLin.DataTypes.EConnectionState.Online);
                // The handle is added only after the state became Online, so the first-connection
                // checks above all saw a count of zero.
                _openConnections.Add(response.Handle);

                BrinoLin.Infrastructure.Logging.Log.Info(this, "OpenConnectionRequest Successful");
                context.SetSequenceResult(response);
            }
            else
            {
                // When the first connection fails, influenceConnectionState chooses Failed or an
                // idle state. Inactive becomes Disabled in SetConnectionState if communication is
                // allowed. An existing connection keeps the state unchanged.
                if (_openConnections.Count == 0) //is the first connection
                    if (influenceConnectionState)
                        SetConnectionState(PrireLin.DataTypes.EConnectionState.Failed);
                    else
                        SetConnectionState(PrireLin.DataTypes.EConnectionState.Inactive);

                BrinoLin.Infrastructure.Logging.Log.Info(this, "OpenConnectionRequest Failed");

                //prepare error response
                context.SetSequenceResult(new BrinoLin.Services.Implementation.Clients.Application.Communication.CommunicationManagementService.CommunicationManagementClientData.OpenConnectionResponse(
                    context.RequestIdentifier, responseCode, null, response.ResponseData));
            }

            // Released on every path that reaches the end, success or failure. Early returns for a
            // yield keep the mutex held for the rest of the sequence.
            _mutex.ReleaseMutex();
            context.ExecutionState = BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext.SequenceExecutionState.Finished;
            
        }

        /// <summary>
        /// Stores everything the open sequence needs across a yield. The three locals go onto the
        /// context stack, and the original arguments go back into SequenceParameters for the proxy
        /// to unpack on resume.
        /// </summary>
        private static void SaveOpenConnectionState(BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext context,
                                         BrinoLin.Services.Implementation.Clients.Application.Communication.CommunicationManagementService.CommunicationManagementClientData.OpenConnectionResponse response,
                                         BrinoLin.Infrastructure.Exceptions.CoDIAException responseCode,
                                         PrireLin.Frameworks.DataObjects.Communication.IDataObjectCommunicationAdapter adapter,
                                         int clientReference,
                                         string connectionName,
                                         BrinoLin.Services.Application.Communication.
                                         CommunicationManagementService.OpenRequestParameters parameters,
                                         PrireLin.Services.Application.Communication.DeviceModelCommunicationService.
                                         IDeviceModelCommunicationServer parent,
                                         bool influenceConnectionState)
        {
            // The push order response, responseCode, adapter must stay the reverse of the pops at
            // the start of the implementation.
            context.PushObject(response);
            context.PushObject(responseCode);
            context.PushObject(adapter);
            // Written back into the existing array in the layout Sequence_OpenConnection created,
            // indices 0 to 4.
            object[] sequenceParameters = context.SequenceParameters;
            sequenceParameters[0] = clientReference;
            sequenceParameters[1] = connectionName;
            sequenceParameters[2] = parameters;
            sequenceParameters[3] = parent;
            sequenceParameters[4] = influenceConnectionState;
        }

        // ----------------------------------------------------------
        // CloseConnection
        // ----------------------------------------------------------

        public void Sequence_CloseConnection(BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext context,
                                          BrinoLin.Services.Application.Communication.ConnectionHandle handle,
                                          BrinoLin.Services.Application.Communication.CommunicationManagementService.CloseRequestParameters parameters,
                                          PrireLin.Services.Application.Communication.DeviceModelCommunicationService.IDeviceModelCommunicationServer parent,
                                          bool influenceConnectionState)
        {

            BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceFunction sequenceFunction =
                new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceFunction(
                Sequence_CloseConnection_Proxy_01A8D0B1);

            if (context == null) context = new BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext();
            if (context.IsDisposed()) throw new ObjectDisposedException(
                "SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. " +
                "Re-create the SequenceContext object or set it to null to start sequence again.");

            context.ContextInformation.SequenceFunction = sequenceFunction;
            object[] sequenceParameters = new object[] {handle, parameters, parent, influenceConnectionState};
            BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.ExecuteSequence(context, sequenceParameters);
        }

        [BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceImplementationFound()]
        private void Sequence_CloseConnection_Proxy_01A8D0B1(BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext context)
        {
            object[] parameters = context.SequenceParameters;
            Sequence_CloseConnection_Impl_01A8D0B1(context, (BrinoLin.Services.Application.Communication.ConnectionHandle)parameters[0], (BrinoLin.Services.Application.Communication.CommunicationManagementService.CloseRequestParameters)parameters[1], (PrireLin.Services.Application.Communication.DeviceModelCommunicationService.IDeviceModelCommunicationServer)parameters[2], (bool)parameters[3]);        }

        /// <summary>
        /// Two-position close sequence. Position 0 drops the handle and sends the close request;
        /// position 1 checks the response and settles the state. It does not take the open mutex.
        /// </summary>
        private void Sequence_CloseConnection_Impl_01A8D0B1(BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext context,
                                          BrinoLin.Services.Application.Communication.ConnectionHandle handle,
                                          BrinoLin.Services.Application.Communication.
                                            CommunicationManagementService.CloseRequestParameters parameters,
                                          PrireLin.Services.Application.Communication.DeviceModelCommunicationService.
                                          IDeviceModelCommunicationServer parent,
                                          bool influenceConnectionState)
        {
            BrinoLin.Services.Implementation.Clients.Application.Communication.CommunicationManagementService.CommunicationManagementClientData.CloseConnectionResponse response = default;
            if (context.ExecutionPosition < 0) throw new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.ExecutionNotStartedException();
            context.ExecutionState = BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext.SequenceExecutionState.Running;
            // Restores the response local pushed before the yield. It still holds its default
            // value, because the real response is read from ExecutionResult below.
            if (context.ExecutionPosition != 0) {
                response = (BrinoLin.Services.Implementation.Clients.Application.Communication.CommunicationManagementService.CommunicationManagementClientData.CloseConnectionResponse)context.PopObject();
            }
            // The position 0 block is skipped on resume; positions above 1 mean the sequence
            // already finished.
            if (context.ExecutionPosition != 1) {
                if (context.ExecutionPosition > 1) throw new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.ExecutionFinishedException();
                if (BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
                // Removed before the request is sent, so a count of zero right after means this
                // was the last connection. An unknown handle leaves the list unchanged.
                _openConnections.Remove(handle);

                // Only closing the last handle shows CloseConnecting; closing one of several
                // leaves the state alone.
                if (_openConnections.Count == 0) //is the last connection
                    SetConnectionState(PrireLin.DataTypes.EConnectionState.CloseConnecting);

                BrinoLin.Infrastructure.Logging.Log.Info(this, "Closing connection");
                parent.CloseConnectionRequest(context.RequestIdentifier, handle, _commManagerCallbacks.GetCloseRequestParameters(parameters, handle));
                context.Yield();
                // Pending: the response local and the four parameters are saved, and the method
                // resumes at position 1.
                if (context.WaitForResponse(1))
                {
                    context.PushObject(response);
                    object[] sequenceParameters = context.SequenceParameters;
                    sequenceParameters[0] = handle;
                    sequenceParameters[1] = parameters;
                    sequenceParameters[2] = parent;
                    sequenceParameters[3] = influenceConnectionState;
                    return;
                }
                context.BreakAfterYield = true;
            }//case 1:
            if (BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
            // Checks that the resumed result really is a CloseConnectionResponse before the cast.
            BrinoLin.Infrastructure.DesignByContract.DbC.AssertResponseType(this, context, typeof(BrinoLin.Services.Implementation.Clients.Application.Communication.CommunicationManagementService.CommunicationManagementClientData.CloseConnectionResponse));
            response = (BrinoLin.Services.Implementation.Clients.Application.Communication.CommunicationManagementService.CommunicationManagementClientData.CloseConnectionResponse)context.ExecutionResult.Result;

            // The state becomes idle even if the close failed, because the handle is already out
            // of the list. Inactive is shown as Disabled while communication is allowed.
            if (_openConnections.Count == 0) //is the last connection
                SetConnectionState(PrireLin.DataTypes.EConnectionState.Inactive);

            // A failed close is only logged; the sequence still finishes normally.
            if (response.IsSuccessful())
                BrinoLin.Infrastructure.Logging.Log.Info(this, "Closed connection");
            else
                BrinoLin.Infrastructure.Logging.Log.Warn(this, "Closing connection failed (Race with ConnectionAborted?) Result: " + response.ResponseCode);
            context.ExecutionState = BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext.SequenceExecutionState.Finished;
        }

        // ----------------------------------------------------------
        // Transactions
        // ----------------------------------------------------------

        public PrireLin.Services.Application.Communication.TransactionManagementService.TransactionRequestBase[] TransformTransactionRequests(PrireLin.Services.Application.Communication.TransactionManagementService.TransactionRequestBase[] transactions, BrinoLin.Services.Application.Communication.ConnectionHandle handle)
        {
            // Pure delegation: the callbacks rewrite the transaction requests for the given
            // connection handle.
            return _commManagerCallbacks.TransformTransactionRequests(transactions, handle);
        }

        /// <summary>
        /// Delegates read-parameter rewriting to the callbacks; overridable in subclasses.
        /// </summary>
        public virtual DeviceParameterDescription[] TransformReadDeviceParametersRequest(PrireLin.Services.Application.Communication.DeviceModelCommunicationService.DeviceParameterDescription[] transactions, BrinoLin.Services.Application.Communication.ConnectionHandle handle)
        {
            return _commManagerCallbacks.TransformReadDeviceParametersRequest(transactions, handle);
        }

        /// <summary>
        /// Delegates write-parameter rewriting to the callbacks; overridable in subclasses.
        /// </summary>
        public virtual DeviceParameterValue[] TransformWriteDeviceParametersRequest(PrireLin.Services.Application.Communication.DeviceModelCommunicationService.DeviceParameterValue[] transactions, BrinoLin.Services.Application.Communication.ConnectionHandle handle)
        {
            return _commManagerCallbacks.TransformWriteDeviceParametersRequest(transactions, handle);
        }

        /// <summary>
        /// Abort handler for clients from GetMergingClient. It drops the aborted handle and reports
        /// Failed once no connection is left.
        /// </summary>
        private void client_ConnectionAbortedMerging(BrinoLin.Services.Application.Communication.ConnectionHandle handle,
                                                     BrinoLin.Services.Application.Communication.CommunicationManagementService.AbortResponseParameters parameters)
        {
            // Contains guards the log entry, so only a tracked handle produces the count message.
            if (_openConnections.Contains(handle))
            {
                _openConnections.Remove(handle);
                BrinoLin.Infrastructure.Logging.Log.Info(this, "client_ConnectionAbortedMerging _openConnectionsCount changed: " + _openConnections.Count);
            }

            // Checked even for an unknown handle: with an empty list, any merging abort still sets
            // Failed.
            if (_openConnections.Count == 0) //is the last connection
                SetConnectionState(PrireLin.DataTypes.EConnectionState.Failed);
        }
        
        /// <summary>
        /// Abort handler for the shared passthrough client. Same bookkeeping as the merging
        /// handler, but a passthrough abort with no connections left yields Inactive, shown as
        /// Disabled while communication is allowed.
        /// </summary>
        private void client_ConnectionAbortedPassthrough(BrinoLin.Services.Application.Communication.ConnectionHandle handle,
                                                     BrinoLin.Services.Application.Communication.CommunicationManagementService.AbortResponseParameters parameters)
        {
            if (_openConnections.Contains(handle))
            {
                _openConnections.Remove(handle);
                BrinoLin.Infrastructure.Logging.Log.Info(this, "client_ConnectionAbortedPassthrough _openConnectionsCount changed: " + _openConnections.Count);
            }

            // As with the merging handler, this also runs when the handle was not tracked.
            if (_openConnections.Count == 0) //is the last connection
                SetConnectionState(PrireLin.DataTypes.EConnectionState.Inactive);
        }

        #region IDisposable Members

        /// <summary>
        /// Disposes only the passthrough manager and drops the references to the merging state
        /// machine and the callbacks. After this, the members that forward to them cannot be used.
        /// </summary>
        public void Dispose()
        {
            // The passthrough reference is nulled inside, so a second call skips this block.
            if (_passthroughCommunication != null)
            {

                _passthroughCommunication.Dispose();
                _passthroughCommunication = null;
                _mergingCommunication = null;
                _commManagerCallbacks = null;
            }
            // Suppresses finalization for this instance.
            GC.SuppressFinalize(this);
        }

        #endregion

        #region IInstanceInfo Members

        /// <summary>
        /// Adds the open-connection count and the full state to log entries for this instance.
        /// </summary>
        public string ContextInfo()
        {
            return "NumOpenConnections: " + _openConnections.Count + " ConnectionState: " + _connectionState;
        }

        /// <summary>
        /// No instance name is given; returns null.
        /// </summary>
        public string InstanceName()
        {
            return null;
        }

        #endregion

        #region Private Members

        /// <summary>
        /// Handles of successfully opened connections. Remove and Contains match by Equals, and the
        /// count drives every "first" or "last" connection decision.
        /// </summary>
        private readonly ArrayList _openConnections = new ArrayList();

        /// <summary>
        /// Merging path; nulled by Dispose.
        /// </summary>
        private CommManagerStatemachineImpl _mergingCommunication;

        /// <summary>
        /// Passthrough path. Its null value also marks the instance as disposed.
        /// </summary>
        private PassthroughCommunicationManager _passthroughCommunication;

        /// <summary>
        /// Device-model specific hooks: setting copy, request transformation, adapter creation and
        /// device identification.
        /// </summary>
        private IDeviceModelCommunicationManagement _commManagerCallbacks;

        /// <summary>
        /// Starts as Inactive even though CommunicationAllowed starts false, which is consistent
        /// with the normalization rules.
        /// </summary>
        private PrireLin.DataTypes.EConnectionState _connectionState = PrireLin.DataTypes.EConnectionState.Inactive;

        /// <summary>
        /// Last stable state; never holds a transitional value.
        /// </summary>
        private PrireLin.DataTypes.EConnectionState _simplifiedConnectionState = PrireLin.DataTypes.EConnectionState.Inactive;

        /// <summary>
        /// Starts false, so idle is reported as Inactive until a caller allows communication.
        /// </summary>
        private bool _communicationAllowed = false;

        /// <summary>
        /// Created once in the constructor for the given sequence domain and held and released only
        /// by the open sequence.
        /// </summary>
        private readonly BrinoLin.Infrastructure.AsynchronousExecution.CoRoutineMutex _mutex;

        #endregion
    }
}

/*
 * Turns client requests for device-model communication, transactions and parameter monitoring into
 * events for the channel state machine inherited from ChildCommChannelStateMachine, and carries
 * those events out against one DMCommMasterServer. Each public Sequence_* entry point wraps its
 * arguments in a CommunicationRequest and posts it. Open, abort and close go through a coroutine
 * that first takes _stateChangeMutex, while the other requests are posted directly as CommRequest.
 * The caller's sequence then suspends until a response comes back and checks its type. The state
 * machine's handler overrides either execute a request on the master server, queue it in
 * _enqueuedCommRequests, or fail it with ConnectionNotOpenException. Open, abort and close each
 * run their own sequence, which answers the request, updates _currentConnectionHandle and posts a
 * notification event; the mutex is released when the machine enters the open or not-desired state.
 */
using System;
using System.Collections.Generic;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Logging;
using BrinoLin.Services.Application.Communication;
using PrireLin.Services.Application.Communication.DeviceModelCommunicationService;
using BrinoLin.Services.Application.Communication.CommunicationManagementService;
using BrinoLin.Services.Application.Communication.TransactionManagementService;
using PrireLin.Services.Implementation.Application.Communication.DeviceModelCommunicationService;
using PrireLin.Frameworks.DataObjects.Communication;
using BrinoLin.Services.Implementation.Clients.Application.Communication.TransactionManagementService;
using BrinoLin.Services.Implementation.Clients.Application.Communication.CommunicationManagementService;
using PrireLin.Services.Implementation.Application.Communication.CommunicationManagementService;
using PrireLin.Services.Implementation.Application.Communication.TransactionManagementService;
using PrireLin.Services.Infrastructure.ModuleTimerService;
using Implementation = BrinoLin.Infrastructure.AsynchronousExecution.Implementation;
using TransactionRequestBase = PrireLin.Services.Application.Communication.TransactionManagementService.TransactionRequestBase;

namespace PrireLin.Frameworks.Communication.DeviceModelCommunicationService.ServerImplementation
{
    public class DeviceModelCommStateMachine :
        ChildCommChannelStateMachine, IDeviceModelCommunicationMultiClientServer,
        ITransactionManagementMasterServer, ICommunicationManagementMasterServer,
        IDeviceParameterMonitoringMultiClientServer, IInstanceInfo, IDisposable
    {

        #region Private parts

        /// <summary>
        /// Executes every request that the state machine lets through. Its OnAbortConnection event
        /// is routed into ConnectionAbortedNotification, and Dispose disposes it and sets it to
        /// null, which also makes a second Dispose do nothing.
        /// </summary>
        DMCommMasterServer _masterServer;
        
        /// <summary>
        /// Created once in the constructor and handed to every open, abort, close and comm-error
        /// request built here, so all of them share the same instance.
        /// </summary>
        ICommunicationManagementClient _onlineStateClient;
        /// <summary>
        /// Holds the single registered client. AddClient refuses a second entry, and the request
        /// sequences assert that Count is 1; most of them also assert that the caller is
        /// _clients[0]. The field is null after Dispose.
        /// </summary>
        List<IDeviceModelCommunicationClient> _clients;

        /// <summary>
        /// Requests that EnqueueCommRequest has parked while the channel is not usable.
        /// ExecuteEnqueuedCommRequests drains them in insertion order, or
        /// RefuseEnqueuedCommRequests fails each one; an abort or a close always empties the list.
        /// </summary>
        List<CommunicationRequest> _enqueuedCommRequests;

        /// <summary>
        /// Domain used for contexts that are created without a client request, that is the
        /// mutex-release sequences and the comm-error abort built in ConnectionAbortedNotification.
        /// </summary>
        readonly string _sequenceDomainName;

        /// Synchronizes the commands to manipulate the state machine.
        CoRoutineMutex _stateChangeMutex;

        /// <summary>
        /// Set through SetTimerServer and used without a null check. A SynchronizeRequest round
        /// trip on it comes before each mutex release and, after a non-suspended abort response,
        /// before the abort completes, so it must be set before the first open or abort.
        /// </summary>
        IModuleTimerServer _timerServer;

        /// <summary>
        /// Handle of the open connection. It is set from a successful open response and cleared at
        /// the end of every abort and close. ConnectionAbortedNotification ignores abort reports
        /// for any handle that does not equal it.
        /// </summary>
        ConnectionHandle _currentConnectionHandle;

        #endregion Private parts


        #region Constructor / Destructor

        /// <summary>
        /// The domain name is stored before the master is checked, so a null master fails the
        /// precondition with the domain already set. All collections and the mutex exist from here
        /// on, which is what the handlers below rely on.
        /// </summary>
        public DeviceModelCommStateMachine(string sequenceDomainName, DMCommMasterServer masterServer)
        {
            _sequenceDomainName = sequenceDomainName;
            
            DbC.RequireParameterNotNull(this, masterServer);
            _masterServer = masterServer;

            _clients = new List<IDeviceModelCommunicationClient>();
            _enqueuedCommRequests = new List<CommunicationRequest>();

            _onlineStateClient = new CommunicationManagementClient();

            // One mutex per state machine serialises open, abort and close: each of them holds it
            // from posting its event until the state machine settles in a new state.
            _stateChangeMutex = new CoRoutineMutex("DeviceModelComm_StateChangeMutex");

            // Aborts that the master detects on its own reach the state machine by the same path
            // as aborts seen by a transaction client, namely as a CommError abort notification.
            masterServer.OnAbortConnection += new DMCommMasterServer.OnAbortConnectionDelegate(masterServer_OnAbortConnection);
        }

        #endregion Constructor / Destructor


        #region IDeviceModelCommunicationServer Members

        /// <summary>
        /// Only forwards to the master server; this class keeps no reference to the transaction
        /// server.
        /// </summary>
        public void SetTransactionServer(ITransactionManagementServer transactionServer)
        {
            _masterServer.SetTransactionServer(transactionServer);
        }

        #endregion IDeviceModelCommunicationServer Members


        #region ICommunicationManagementMultiClientServer Members

        /// <summary>
        /// The client is accepted only if it also implements IDeviceModelCommunicationClient. A
        /// second AddClient trips the Count == 0 assertion, so callers must RemoveClient before
        /// they register another one.
        /// </summary>
        public void AddClient(string clientSequenceDomain, ICommunicationManagementClient client)
        {
            DbC.Assert(this, !(client == null), "Invalid client (null)");
            IDeviceModelCommunicationClient mClient = client as IDeviceModelCommunicationClient;
            DbC.Assert(this, mClient != null, "Invalid client: " + client);
            DbC.Assert(this, _clients.Count == 0, "adding more than 1 client is not supported");
            _clients.Add(mClient);
        }


        /// <summary>
        /// The same type checks as AddClient apply. After Dispose, _clients is null, and removal
        /// then does nothing beyond those checks.
        /// </summary>
        public void RemoveClient(ICommunicationManagementClient client)
        {
            DbC.Assert(this, !(client == null), "Invalid client (null)");
            IDeviceModelCommunicationClient mClient = client as IDeviceModelCommunicationClient;
            DbC.Assert(this, mClient != null, "Invalid client: " + client);

            // Dispose nulls _clients, so this check lets a client detach cleanly from a disposed
            // state machine.
            if( _clients != null )
            {
                DbC.Assert(this, _clients.Contains(mClient), "client not connected to me");
                _clients.Remove(mClient);
            }
        }

        #endregion ICommunicationManagementMultiClientServer Members
        

        #region ITransactionManagementMasterServer Members

        /// <summary>
        /// Each call builds a new client. Its ConnectionAborted event feeds
        /// ConnectionAbortedNotification, so a lost connection noticed during transactions also
        /// drives the state machine into a CommError abort.
        /// </summary>
        public ITransactionManagementClient GetTransactionClient()
        {
            TransactionManagementClient client = new TransactionManagementClient();
            client.ConnectionAborted += new CommunicationManagementClient.ConnectionAbortedEventHandler(ConnectionAbortedNotification);
            return client;
        }

        #endregion ITransactionManagementMasterServer Members


        #region IDeviceParameterMonitoringMultiClientServer Members

        /// <summary>
        /// Must be called before any sequence that reaches SynchronizeRequest, since _timerServer
        /// is dereferenced there directly.
        /// </summary>
        public void SetTimerServer(IModuleTimerServer timerServer)
        {
            _timerServer = timerServer;
        }

        #endregion IDeviceParameterMonitoringMultiClientServer Members


        #region Connection state change notifications

        /// <summary>
        /// Reached from the master's OnAbortConnection and from transaction clients'
        /// ConnectionAborted. It wraps the report in a CommError request for the one registered
        /// client and sends it as AbortNotification. The trailing AbortParameters.CommError makes
        /// the state-machine arguments {req, CommError}, the two-element shape that ExecuteAbort
        /// and AnswerRedundantAbortNotification require.
        /// </summary>
        void ConnectionAbortedNotification(ConnectionHandle handle, AbortResponseParameters parameters)
        {
            DbC.RequireParameterNotNull(this, handle);
            // A report for an older handle, for example one arriving after a close has already
            // cleared _currentConnectionHandle, is dropped here rather than starting a second
            // abort.
            if (handle.Equals(_currentConnectionHandle)) {
                DbC.Assert(this, _clients.Count == 1, "ConnectionAbortedNotification but no client (or more than 1) connected to me");
                IDeviceModelCommunicationClient client = _clients[0];
                // The request is built with this machine's own domain and the shared
                // _onlineStateClient, because no client sequence context exists for an abort that
                // the master reports.
                CommunicationRequest.CommError commReq = new CommunicationRequest.CommError(client, _sequenceDomainName, handle, parameters, _onlineStateClient);

                SendAndExecuteStateChangeRequest(EventID.AbortNotification, commReq, AbortParameters.CommError);
            }
        }

        #endregion Connection state change notifications


        #region Client requests from IDeviceModelCommunicationClient 

        /// <summary>
        /// A two-step coroutine. At ExecutionPosition 0 it validates the caller, builds an
        /// OpenRequest and posts it through the mutex coroutine. If the response is still pending
        /// it saves its state and returns. The proxy later calls it again with ExecutionPosition 1,
        /// and it then only checks the response type.
        /// </summary>
        [SynchronousExecutionAllowed]
        private void Sequence_OpenConnectionRequest_Impl_CA2471BC(SequenceContext context, ICommunicationManagementClient client, int clientReference, string connectionName, OpenRequestParameters parameters)
        {
            // A negative position means the context was never started through
            // CoRoutine.ExecuteSequence.
            if (context.ExecutionPosition < 0) throw new Implementation.ExecutionNotStartedException();

            context.ExecutionState = SequenceContext.SequenceExecutionState.InExecution;
            
            IDeviceModelCommunicationClient mClient;
            CommunicationRequest.OpenRequest req;
            // On resume, the locals saved before suspension are popped in reverse push order: req
            // was pushed last, so it comes off first.
            if (context.ExecutionPosition != 0)
            {
                req = (CommunicationRequest.OpenRequest) context.PopObject();
                mClient = (IDeviceModelCommunicationClient)context.PopObject();
            }
            // Position 0 runs the whole first step. Position 1 skips it, and anything above 1
            // means the sequence already finished.
            if (context.ExecutionPosition != 1)
            {
                if (context.ExecutionPosition > 1) throw new Implementation.ExecutionFinishedException();
                if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
                DbC.RequireParameterNotNull(this, client);
                mClient = client as IDeviceModelCommunicationClient;
                DbC.Require(this, mClient != null, "client does not implement IDeviceModelCommunicationClient");
                // The open is accepted only from the one registered client; a different object,
                // even of the right type, fails the next assertion.
                DbC.Assert(this, _clients.Count == 1, "OpenConnectionRequest but no client (or more than 1) connected to me");
                DbC.Assert(this, _clients[0] == mClient, "OpenConnectionRequest: client is not connected to me");
                // The request carries the caller's domain and RequestIdentifier plus the shared
                // _onlineStateClient; Sequence_Open answers it later.
                req = new CommunicationRequest.OpenRequest(mClient, context.ContextInformation.SequenceDomainName, context.RequestIdentifier, clientReference, connectionName, parameters, _onlineStateClient);

                // The state change runs in a separate context that waits for the mutex. This
                // sequence waits only for the open response, not for the mutex.
                SendAndExecuteStateChangeRequest(EventID.OpenRequest, req);
                context.Yield();
                // A true result means the response is not there yet. The locals are pushed and the
                // arguments stored back into SequenceParameters so the proxy can rebuild the call
                // at position 1. A false result sets BreakAfterYield and falls through to the
                // response check in the same call.
                if (context.WaitForResponse(1))
                {
                    context.PushObject(mClient);
                    context.PushObject(req);

                    // The proxy reads these slots by index on resume, so their order must match
                    // the array built in Sequence_OpenConnectionRequest.
                    context.SequenceParameters[0] = client;
                    context.SequenceParameters[1] = clientReference;
                    context.SequenceParameters[2] = connectionName;
                    context.SequenceParameters[3] = parameters;
                    return;
                }
                context.BreakAfterYield = true;
            }
            if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
            // The response must be an OpenConnectionResponse; its handle and data reach the client
            // through the request that Sequence_Open answers.
            DbC.AssertResponseType(this, context, typeof(CommunicationManagementClientData.OpenConnectionResponse));
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        }

        /// <summary>
        /// Rebuilds the typed call from SequenceParameters. Indices 0 to 3 must match both the
        /// array passed to ExecuteSequence and the reassignments made before suspending.
        /// </summary>
        [Implementation.SequenceImplementationFound]
        [SynchronousExecutionAllowed]
        private void Sequence_OpenConnectionRequest_Proxy_CA2471BC(SequenceContext context)
        {
            object[] parameters = context.SequenceParameters;
            Sequence_OpenConnectionRequest_Impl_CA2471BC(context, (ICommunicationManagementClient)parameters[0], (int)parameters[1], (string)parameters[2], (OpenRequestParameters)parameters[3]);
        }

        /// <summary>
        /// Public entry. It binds the proxy to the context and starts the coroutine with the
        /// arguments packed in declaration order.
        /// </summary>
        public void Sequence_OpenConnectionRequest(SequenceContext context, ICommunicationManagementClient client, int clientReference, string connectionName, OpenRequestParameters parameters)
        {
            Implementation.SequenceFunction function = new Implementation.SequenceFunction(Sequence_OpenConnectionRequest_Proxy_CA2471BC);
            // With a null context the sequence still runs, on a fresh context that the caller
            // never holds.
            if (context == null) context = new SequenceContext();
            // A finished sequence disposes its context, and reusing that context is rejected; the
            // caller passes a new context or null instead.
            if (context.IsDisposed()) throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            context.ContextInformation.SequenceFunction = function;
            CoRoutine.ExecuteSequence(context, new object[] { client, clientReference, connectionName, parameters });
        }

        /// <summary>
        /// Same two-step shape as the open sequence. The state-machine arguments also carry
        /// AbortParameters.AbortRequest, so the abort path can tell a client abort from a
        /// communication error.
        /// </summary>
        [SynchronousExecutionAllowed]
        private void Sequence_AbortConnectionRequest_Impl_7D22240C(SequenceContext context, ICommunicationManagementClient client, ConnectionHandle handle, AbortRequestParameters parameters)
        {
            if (context.ExecutionPosition < 0) throw new Implementation.ExecutionNotStartedException();

            context.ExecutionState = SequenceContext.SequenceExecutionState.InExecution;
            
            IDeviceModelCommunicationClient mClient;
            CommunicationRequest.AbortRequest req;
            Object[] otherArgs;
            if (context.ExecutionPosition != 0)
            {
                // Three values were pushed (client, request, extra arguments), so three are
                // popped, newest first.
                otherArgs = (Object[]) context.PopObject();
                req = (CommunicationRequest.AbortRequest) context.PopObject();
                mClient = (IDeviceModelCommunicationClient) context.PopObject();
            }
            if (context.ExecutionPosition != 1)
            {
                if (context.ExecutionPosition > 1) throw new Implementation.ExecutionFinishedException();
                if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
                DbC.RequireParameterNotNull(this, client);
                mClient = client as IDeviceModelCommunicationClient;
                DbC.Require(this, mClient != null, "client does not implement IDeviceModelCommunicationClient");
                // An abort is accepted only from the one registered client.
                DbC.Assert(this, _clients.Count == 1, "AbortConnectionRequest but no client (or more than 1) connected to me");
                DbC.Assert(this, _clients[0] == mClient, "AbortConnectionRequest: client is not connected to me");
                req = new CommunicationRequest.AbortRequest(mClient, context.ContextInformation.SequenceDomainName, context.RequestIdentifier, handle, parameters, _onlineStateClient);
                
                // The arguments become {req, AbortRequest} in the mutex coroutine; ExecuteAbort
                // and AnswerRedundantAbortNotification both read slot 1 of that array as the abort
                // kind.
                otherArgs = new object[] {AbortParameters.AbortRequest};
                SendAndExecuteStateChangeRequest(EventID.AbortRequest, req, otherArgs);
                context.Yield();
                if (context.WaitForResponse(1))
                {
                    context.PushObject(mClient);
                    context.PushObject(req);
                    // otherArgs is saved across the suspension as well, so every local has a value
                    // again after the pops on resume.
                    context.PushObject(otherArgs);

                    context.SequenceParameters[0] = client;
                    context.SequenceParameters[1] = handle;
                    context.SequenceParameters[2] = parameters;
                    return;
                }
                context.BreakAfterYield = true;
            }
            if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
            // The response must be an AbortConnectionResponse; Sequence_Abort answers the client
            // through the request.
            DbC.AssertResponseType(this, context, typeof(CommunicationManagementClientData.AbortConnectionResponse));
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        }

        [Implementation.SequenceImplementationFound]
        [SynchronousExecutionAllowed]
        private void Sequence_AbortConnectionRequest_Proxy_7D22240C(SequenceContext context)
        {
            object[] parameters = context.SequenceParameters;
            // Slot order is client, handle, parameters, matching Sequence_AbortConnectionRequest.
            Sequence_AbortConnectionRequest_Impl_7D22240C(context, (ICommunicationManagementClient)parameters[0], (ConnectionHandle)parameters[1], (AbortRequestParameters)parameters[2]);
        }

        public void Sequence_AbortConnectionRequest(SequenceContext context, ICommunicationManagementClient client, ConnectionHandle handle, AbortRequestParameters parameters)
        {
            Implementation.SequenceFunction function = new Implementation.SequenceFunction(Sequence_AbortConnectionRequest_Proxy_7D22240C);
            if (context == null) context = new SequenceContext();
            if (context.IsDisposed()) throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            context.ContextInformation.SequenceFunction = function;
            CoRoutine.ExecuteSequence(context, new object[] { client, handle, parameters });
        }

        
        /// <summary>
        /// Same two-step shape for closing. No extra arguments are passed, so the state machine
        /// gets just {req}, the one-element form that ExecuteCloseRequest and
        /// AnswerRedundantCloseRequest check for.
        /// </summary>
        [SynchronousExecutionAllowed]
        private void Sequence_CloseConnectionRequest_Impl_1DEC2023(SequenceContext context, ICommunicationManagementClient client, ConnectionHandle handle, CloseRequestParameters parameters)
        {
            if (context.ExecutionPosition < 0) throw new Implementation.ExecutionNotStartedException();

            context.ExecutionState = SequenceContext.SequenceExecutionState.InExecution;
            
            IDeviceModelCommunicationClient mClient;
            CommunicationRequest.CloseRequest req;
            if (context.ExecutionPosition != 0)
            {
                // Two values come back off the stack on resume: the request first, then the
                // client.
                req = (CommunicationRequest.CloseRequest) context.PopObject();
                mClient = (IDeviceModelCommunicationClient)context.PopObject();
            }
            if (context.ExecutionPosition != 1)
            {
                if (context.ExecutionPosition > 1) throw new Implementation.ExecutionFinishedException();
                if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
                DbC.RequireParameterNotNull(this, client);
                mClient = client as IDeviceModelCommunicationClient;
                DbC.Require(this, mClient != null, "client does not implement IDeviceModelCommunicationClient");
                // A close is accepted only from the one registered client.
                DbC.Assert(this, _clients.Count == 1, "CloseConnectionRequest but no client (or more than 1) connected to me");
                DbC.Assert(this, _clients[0] == mClient, "CloseConnectionRequest: client is not connected to me");
                req = new CommunicationRequest.CloseRequest(mClient, context.ContextInformation.SequenceDomainName, context.RequestIdentifier, handle, parameters, _onlineStateClient);

                // Goes through the mutex like open and abort, so a close never overlaps another
                // state change that has not settled.
                SendAndExecuteStateChangeRequest(EventID.CloseRequest, req);
                context.Yield();
                if (context.WaitForResponse(1))
                {
                    context.PushObject(mClient);
                    context.PushObject(req);

                    context.SequenceParameters[0] = client;
                    context.SequenceParameters[1] = handle;
                    context.SequenceParameters[2] = parameters;
                    return;
                }
                context.BreakAfterYield = true;
            }
            if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
            // The response must be a CloseConnectionResponse; Sequence_Close answers the client
            // through the request.
            DbC.AssertResponseType(this, context, typeof(CommunicationManagementClientData.CloseConnectionResponse));
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        }

        [SynchronousExecutionAllowed]
        [Implementation.SequenceImplementationFound]
        private void Sequence_CloseConnectionRequest_Proxy_1DEC2023(SequenceContext context)
        {
            object[] parameters = context.SequenceParameters;
            // Slot order is client, handle, parameters, matching Sequence_CloseConnectionRequest.
            Sequence_CloseConnectionRequest_Impl_1DEC2023(context, (ICommunicationManagementClient)parameters[0], (ConnectionHandle)parameters[1], (CloseRequestParameters)parameters[2]);
        }

        public void Sequence_CloseConnectionRequest(SequenceContext context, ICommunicationManagementClient client, ConnectionHandle handle, CloseRequestParameters parameters)
        {
            Implementation.SequenceFunction function = new Implementation.SequenceFunction(Sequence_CloseConnectionRequest_Proxy_1DEC2023);
            if (context == null) context = new SequenceContext();
            if (context.IsDisposed()) throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            context.ContextInformation.SequenceFunction = function;
            CoRoutine.ExecuteSequence(context, new object[] { client, handle, parameters });
        }

        
        private void Sequence_ProtectConnectionRequest_Impl_5E02FDB8(SequenceContext context, ICommunicationManagementClient client, ConnectionHandle handle)
        {
            if (context.ExecutionPosition < 0) throw new Implementation.ExecutionNotStartedException();

            context.ExecutionState = SequenceContext.SequenceExecutionState.InExecution;
            
            if (context.ExecutionPosition > 0) throw new Implementation.ExecutionFinishedException();
            if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
            DbC.Fail(this, "ProtectConnectionRequest: not implemented yet");
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        }

        [Implementation.SequenceImplementationFound]
        private void Sequence_ProtectConnectionRequest_Proxy_5E02FDB8(SequenceContext context)
        {
            object[] parameters = context.SequenceParameters;
            Sequence_ProtectConnectionRequest_Impl_5E02FDB8(context, (ICommunicationManagementClient)parameters[0], (ConnectionHandle)parameters[1]);
        }

        public void Sequence_ProtectConnectionRequest(SequenceContext context, ICommunicationManagementClient client, ConnectionHandle handle)
        {
            Implementation.SequenceFunction function = new Implementation.SequenceFunction(Sequence_ProtectConnectionRequest_Proxy_5E02FDB8);
            if (context == null) context = new SequenceContext();
            if (context.IsDisposed()) throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            context.ContextInformation.SequenceFunction = function;
            CoRoutine.ExecuteSequence(context, new object[] { client, handle });
        }

        
        private void Sequence_UnprotectConnectionRequest_Impl_75EDE00F(SequenceContext context, ICommunicationManagementClient client, ConnectionHandle handle)
        {
            if (context.ExecutionPosition < 0) throw new Implementation.ExecutionNotStartedException();

            context.ExecutionState = SequenceContext.SequenceExecutionState.InExecution;
            
            if (context.ExecutionPosition > 0) throw new Implementation.ExecutionFinishedException();
            if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
            DbC.Fail(this, "UnprotectConnectionRequest: not implemented yet");
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        }

        [Implementation.SequenceImplementationFound]
        private void Sequence_UnprotectConnectionRequest_Proxy_75EDE00F(SequenceContext context)
        {
            object[] parameters = context.SequenceParameters;
            Sequence_UnprotectConnectionRequest_Impl_75EDE00F(context, (ICommunicationManagementClient)parameters[0], (ConnectionHandle)parameters[1]);
        }

        public void Sequence_UnprotectConnectionRequest(SequenceContext context, ICommunicationManagementClient client, ConnectionHandle handle)
        {
            Implementation.SequenceFunction function = new Implementation.SequenceFunction(Sequence_UnprotectConnectionRequest_Proxy_75EDE00F);
            if (context == null) context = new SequenceContext();
            if (context.IsDisposed()) throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            context.ContextInformation.SequenceFunction = function;
            CoRoutine.ExecuteSequence(context, new object[] { client, handle });
        }


        /// <summary>
        /// Monitoring requests do not change the connection state, so they skip the mutex and post
        /// CommRequest directly. The state machine's CommRequest handler then executes, queues or
        /// refuses the request. The caller's sequence waits at position 1 for the monitoring
        /// response.
        /// </summary>
        [SynchronousExecutionAllowed]
        private void Sequence_MonitorDeviceParametersRequest_Impl_5BEA7ED5(SequenceContext context, IDeviceParameterMonitoringClient client, ConnectionHandle handle, DeviceParameterDescription[] deviceParameters)
        {
            if (context.ExecutionPosition < 0) throw new Implementation.ExecutionNotStartedException();

            context.ExecutionState = SequenceContext.SequenceExecutionState.InExecution;
            
            // The request is kept as the base type because it is only passed on to the state
            // machine.
            CommunicationRequest req;
            Object[] otherArgs;
            if (context.ExecutionPosition != 0)
            {
                otherArgs = (Object[]) context.PopObject();
                req = (CommunicationRequest) context.PopObject();
            }
            if (context.ExecutionPosition != 1)
            {
                if (context.ExecutionPosition > 1) throw new Implementation.ExecutionFinishedException();
                if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
                DbC.RequireParameterNotNull(this, client);
                // Only the client count is checked here. The caller is an
                // IDeviceParameterMonitoringClient and is not compared with the registered client.
                DbC.Assert(this, _clients.Count == 1, "MonitorDeviceParametersRequest but no client (or more than 1) connected to me");
                req = new CommunicationRequest.MonitorRequest(client, context.ContextInformation.SequenceDomainName, context.RequestIdentifier, handle, deviceParameters);

                // The one-element array is what ExecuteCommRequest, EnqueueCommRequest and
                // RefuseCommRequest require.
                otherArgs = new object[] { req };
                base.SendAndExecute(EventID.CommRequest, otherArgs);
                context.Yield();
                if (context.WaitForResponse(1))
                {
                    context.PushObject(req);
                    // otherArgs is pushed last, so on resume it is popped first and the request
                    // second.
                    context.PushObject(otherArgs);

                    context.SequenceParameters[0] = client;
                    context.SequenceParameters[1] = handle;
                    context.SequenceParameters[2] = deviceParameters;
                    return;
                }
                context.BreakAfterYield = true;
            }
            if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
            // Success or failure of the monitoring itself is not checked here; only the response
            // type is asserted.
            DbC.AssertResponseType(this, context, typeof(DeviceParameterMonitoringClientData.MonitorDeviceParametersResponse));
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        }

        [Implementation.SequenceImplementationFound]
        [SynchronousExecutionAllowed]
        private void Sequence_MonitorDeviceParametersRequest_Proxy_5BEA7ED5(SequenceContext context)
        {
            object[] parameters = context.SequenceParameters;
            // Slot order is client, handle, parameter descriptions, matching
            // Sequence_MonitorDeviceParametersRequest.
            Sequence_MonitorDeviceParametersRequest_Impl_5BEA7ED5(context, (IDeviceParameterMonitoringClient)parameters[0], (ConnectionHandle)parameters[1], (DeviceParameterDescription[])parameters[2]);
        }

        public void Sequence_MonitorDeviceParametersRequest(SequenceContext context, IDeviceParameterMonitoringClient client, ConnectionHandle handle, DeviceParameterDescription[] deviceParameters)
        {
            Implementation.SequenceFunction function = new Implementation.SequenceFunction(Sequence_MonitorDeviceParametersRequest_Proxy_5BEA7ED5);
            if (context == null) context = new SequenceContext();
            if (context.IsDisposed()) throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            context.ContextInformation.SequenceFunction = function;
            CoRoutine.ExecuteSequence(context, new object[] { client, handle, deviceParameters });
        }

        
        /// <summary>
        /// The reverse of the monitor request: an UnmonitorRequest on the same CommRequest path,
        /// with the same suspension and the same count-only client check.
        /// </summary>
        [SynchronousExecutionAllowed]
        private void Sequence_UnmonitorDeviceParametersRequest_Impl_EC3D6A8E(SequenceContext context, IDeviceParameterMonitoringClient client, ConnectionHandle handle, DeviceParameterDescription[] deviceParameters)
        {
            if (context.ExecutionPosition < 0) throw new Implementation.ExecutionNotStartedException();

            context.ExecutionState = SequenceContext.SequenceExecutionState.InExecution;
            
            CommunicationRequest req;
            Object[] otherArgs;
            if (context.ExecutionPosition != 0)
            {
                otherArgs = (Object[]) context.PopObject();
                req = (CommunicationRequest) context.PopObject();
            }
            if (context.ExecutionPosition != 1)
            {
                if (context.ExecutionPosition > 1) throw new Implementation.ExecutionFinishedException();
                if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
                DbC.RequireParameterNotNull(this, client);
                DbC.Assert(this, _clients.Count == 1, "UnmonitorDeviceParametersRequest but no client (or more than 1) connected to me");
                // The descriptions array goes to the request unchanged; the shared handlers do not
                // check it against the monitored set.
                req = new CommunicationRequest.UnmonitorRequest(client, context.ContextInformation.SequenceDomainName, context.RequestIdentifier, handle, deviceParameters);

                otherArgs = new object[] { req };
                base.SendAndExecute(EventID.CommRequest, otherArgs);
                context.Yield();
                if (context.WaitForResponse(1))
                {
                    context.PushObject(req);
                    context.PushObject(otherArgs);

                    context.SequenceParameters[0] = client;
                    context.SequenceParameters[1] = handle;
                    context.SequenceParameters[2] = deviceParameters;
                    return;
                }
                context.BreakAfterYield = true;
            }
            if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
            // Expects an UnmonitorDeviceParametersResponse as the reply.
            DbC.AssertResponseType(this, context, typeof(DeviceParameterMonitoringClientData.UnmonitorDeviceParametersResponse));
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        }

        [SynchronousExecutionAllowed]
        [Implementation.SequenceImplementationFound]
        private void Sequence_UnmonitorDeviceParametersRequest_Proxy_EC3D6A8E(SequenceContext context)
        {
            object[] parameters = context.SequenceParameters;
            Sequence_UnmonitorDeviceParametersRequest_Impl_EC3D6A8E(context, (IDeviceParameterMonitoringClient)parameters[0], (ConnectionHandle)parameters[1], (DeviceParameterDescription[])parameters[2]);
        }

        public void Sequence_UnmonitorDeviceParametersRequest(SequenceContext context, IDeviceParameterMonitoringClient client, ConnectionHandle handle, DeviceParameterDescription[] deviceParameters)
        {
            Implementation.SequenceFunction function = new Implementation.SequenceFunction(Sequence_UnmonitorDeviceParametersRequest_Proxy_EC3D6A8E);
            if (context == null) context = new SequenceContext();
            if (context.IsDisposed()) throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            context.ContextInformation.SequenceFunction = function;
            CoRoutine.ExecuteSequence(context, new object[] { client, handle, deviceParameters });
        }

        
        /// <summary>
        /// Sends a MonitorInvalidRequest on the CommRequest path and waits for a
        /// MonitoredDeviceParametersInvalidResponse. Only the client count is checked.
        /// </summary>
        [SynchronousExecutionAllowed]
        private void Sequence_MonitoredDeviceParametersInvalidRequest_Impl_9393B48A(SequenceContext context, IDeviceParameterMonitoringClient client, ConnectionHandle handle, DeviceParameterDescription[] deviceParameters)
        {
            if (context.ExecutionPosition < 0) throw new Implementation.ExecutionNotStartedException();

            context.ExecutionState = SequenceContext.SequenceExecutionState.InExecution;
            
            CommunicationRequest req;
            Object[] otherArgs;
            if (context.ExecutionPosition != 0)
            {
                otherArgs = (Object[]) context.PopObject();
                req = (CommunicationRequest) context.PopObject();
            }
            if (context.ExecutionPosition != 1)
            {
                if (context.ExecutionPosition > 1) throw new Implementation.ExecutionFinishedException();
                if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
                DbC.RequireParameterNotNull(this, client);
                DbC.Assert(this, _clients.Count == 1, "MonitoredDeviceParametersInvalidRequest but no client (or more than 1) connected to me");
                // Handle and descriptions go to the request unchanged.
                req = new CommunicationRequest.MonitorInvalidRequest(client, context.ContextInformation.SequenceDomainName, context.RequestIdentifier, handle, deviceParameters);

                otherArgs = new object[] { req };
                base.SendAndExecute(EventID.CommRequest, otherArgs);
                context.Yield();
                if (context.WaitForResponse(1))
                {
                    context.PushObject(req);
                    context.PushObject(otherArgs);

                    context.SequenceParameters[0] = client;
                    context.SequenceParameters[1] = handle;
                    context.SequenceParameters[2] = deviceParameters;
                    return;
                }
                context.BreakAfterYield = true;
            }
            if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
            DbC.AssertResponseType(this, context, typeof(DeviceParameterMonitoringClientData.MonitoredDeviceParametersInvalidResponse));
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        }

        [SynchronousExecutionAllowed]
        [Implementation.SequenceImplementationFound]
        private void Sequence_MonitoredDeviceParametersInvalidRequest_Proxy_9393B48A(SequenceContext context)
        {
            object[] parameters = context.SequenceParameters;
            Sequence_MonitoredDeviceParametersInvalidRequest_Impl_9393B48A(context, (IDeviceParameterMonitoringClient)parameters[0], (ConnectionHandle)parameters[1], (DeviceParameterDescription[])parameters[2]);
        }

        public void Sequence_MonitoredDeviceParametersInvalidRequest(SequenceContext context, IDeviceParameterMonitoringClient client, ConnectionHandle handle, DeviceParameterDescription[] deviceParameters)
        {
            Implementation.SequenceFunction function = new Implementation.SequenceFunction(Sequence_MonitoredDeviceParametersInvalidRequest_Proxy_9393B48A);
            if (context == null) context = new SequenceContext();
            if (context.IsDisposed()) throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            context.ContextInformation.SequenceFunction = function;
            CoRoutine.ExecuteSequence(context, new object[] { client, handle, deviceParameters });
        }

        
        /// <summary>
        /// Like the other monitoring requests, except that it carries both the old and the new
        /// descriptions. Both arrays must therefore survive the suspension in SequenceParameters
        /// slots 2 and 3.
        /// </summary>
        [SynchronousExecutionAllowed]
        private void Sequence_MonitoredDeviceParametersContextChangedRequest_Impl_73EA1008(SequenceContext context, IDeviceParameterMonitoringClient client, ConnectionHandle handle, DeviceParameterDescription[] oldDeviceParameters, DeviceParameterDescription[] newDeviceParameters)
        {
            if (context.ExecutionPosition < 0) throw new Implementation.ExecutionNotStartedException();

            context.ExecutionState = SequenceContext.SequenceExecutionState.InExecution;
            
            CommunicationRequest req;
            Object[] otherArgs;
            if (context.ExecutionPosition != 0)
            {
                otherArgs = (Object[]) context.PopObject();
                req = (CommunicationRequest) context.PopObject();
            }
            if (context.ExecutionPosition != 1)
            {
                if (context.ExecutionPosition > 1) throw new Implementation.ExecutionFinishedException();
                if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
                DbC.RequireParameterNotNull(this, client);
                DbC.Assert(this, _clients.Count == 1, "Sequence_MonitoredDeviceParametersContextChangedRequest but no client (or more than 1) connected to me");
                // Both arrays travel in one MonitorContextChangedRequest, and the master receives
                // them as a pair.
                req = new CommunicationRequest.MonitorContextChangedRequest(client, context.ContextInformation.SequenceDomainName, context.RequestIdentifier, handle, oldDeviceParameters, newDeviceParameters);

                otherArgs = new object[] { req };
                base.SendAndExecute(EventID.CommRequest, otherArgs);
                context.Yield();
                if (context.WaitForResponse(1))
                {
                    context.PushObject(req);
                    context.PushObject(otherArgs);

                    context.SequenceParameters[0] = client;
                    context.SequenceParameters[1] = handle;
                    // Old descriptions go in slot 2 and new ones in slot 3; the proxy casts in
                    // that order, so swapping them would swap the arrays without any error.
                    context.SequenceParameters[2] = oldDeviceParameters;
                    context.SequenceParameters[3] = newDeviceParameters;
                    return;
                }
                context.BreakAfterYield = true;
            }
            if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
            DbC.AssertResponseType(this, context, typeof(DeviceParameterMonitoringClientData.MonitoredDeviceParametersContextChangedResponse));
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        }

        [SynchronousExecutionAllowed]
        [Implementation.SequenceImplementationFound]
        private void Sequence_MonitoredDeviceParametersContextChangedRequest_Proxy_73EA1008(SequenceContext context)
        {
            object[] parameters = context.SequenceParameters;
            Sequence_MonitoredDeviceParametersContextChangedRequest_Impl_73EA1008(context, (IDeviceParameterMonitoringClient)parameters[0], (ConnectionHandle)parameters[1], (DeviceParameterDescription[])parameters[2], (DeviceParameterDescription[])parameters[3]);
        }

        public void Sequence_MonitoredDeviceParametersContextChangedRequest(SequenceContext context, IDeviceParameterMonitoringClient client, ConnectionHandle handle, DeviceParameterDescription[] oldDeviceParameters, DeviceParameterDescription[] newDeviceParameters)
        {
            Implementation.SequenceFunction function = new Implementation.SequenceFunction(Sequence_MonitoredDeviceParametersContextChangedRequest_Proxy_73EA1008);
            if (context == null) context = new SequenceContext();
            if (context.IsDisposed()) throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            context.ContextInformation.SequenceFunction = function;
            CoRoutine.ExecuteSequence(context, new object[] { client, handle, oldDeviceParameters, newDeviceParameters });
        }

        /// <summary>
        /// Reads take the CommRequest path. Unlike the monitoring requests, the caller must be the
        /// registered client, and clientRef is carried through in the request.
        /// </summary>
        [SynchronousExecutionAllowed]
        private void Sequence_ReadDeviceParametersRequest_Impl_FB9A014F(SequenceContext context, IDeviceModelCommunicationClient client, ConnectionHandle handle, int clientRef, DeviceParameterDescription[] deviceParameters)
        {
            if (context.ExecutionPosition < 0) throw new Implementation.ExecutionNotStartedException();

            context.ExecutionState = SequenceContext.SequenceExecutionState.InExecution;
            
            CommunicationRequest req;
            Object[] otherArgs;
            if (context.ExecutionPosition != 0)
            {
                otherArgs = (Object[]) context.PopObject();
                req = (CommunicationRequest) context.PopObject();
            }
            if (context.ExecutionPosition != 1)
            {
                if (context.ExecutionPosition > 1) throw new Implementation.ExecutionFinishedException();
                if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
                DbC.RequireParameterNotNull(this, client);
                DbC.Assert(this, _clients.Count == 1, "ReadDeviceParametersRequest but no client (or more than 1) connected to me");

                // The caller is compared by reference with the one client registered through
                // AddClient.
                DbC.Assert(this, _clients[0] == client, "ReadDeviceParametersRequest: client is not connected to me");

                req = new CommunicationRequest.ReadRequest(client, context.ContextInformation.SequenceDomainName, context.RequestIdentifier, handle, clientRef, deviceParameters);

                otherArgs = new object[] { req };
                base.SendAndExecute(EventID.CommRequest, otherArgs);
                context.Yield();
                if (context.WaitForResponse(1))
                {
                    context.PushObject(req);
                    context.PushObject(otherArgs);

                    context.SequenceParameters[0] = client;
                    context.SequenceParameters[1] = handle;
                    // clientRef is boxed into slot 2, and the proxy unboxes it with an int cast.
                    context.SequenceParameters[2] = clientRef;
                    context.SequenceParameters[3] = deviceParameters;
                    return;
                }
                context.BreakAfterYield = true;
            }
            if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
            // Expects a ReadDeviceParametersResponse; the read values are not copied out here.
            DbC.AssertResponseType(this, context, typeof(DeviceModelCommunicationClientData.ReadDeviceParametersResponse));
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        }

        [SynchronousExecutionAllowed]
        [Implementation.SequenceImplementationFound]
        private void Sequence_ReadDeviceParametersRequest_Proxy_FB9A014F(SequenceContext context)
        {
            object[] parameters = context.SequenceParameters;
            Sequence_ReadDeviceParametersRequest_Impl_FB9A014F(context, (IDeviceModelCommunicationClient)parameters[0], (ConnectionHandle)parameters[1], (int)parameters[2], (DeviceParameterDescription[])parameters[3]);
        }

        public void Sequence_ReadDeviceParametersRequest(SequenceContext context, IDeviceModelCommunicationClient client, ConnectionHandle handle, int clientRef, DeviceParameterDescription[] deviceParameters)
        {
            Implementation.SequenceFunction function = new Implementation.SequenceFunction(Sequence_ReadDeviceParametersRequest_Proxy_FB9A014F);
            if (context == null) context = new SequenceContext();
            if (context.IsDisposed()) throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            context.ContextInformation.SequenceFunction = function;
            CoRoutine.ExecuteSequence(context, new object[] { client, handle, clientRef, deviceParameters });
        }

        /// <summary>
        /// Writes follow the read path exactly, with DeviceParameterValue entries instead of
        /// descriptions.
        /// </summary>
        [SynchronousExecutionAllowed]
        private void Sequence_WriteDeviceParametersRequest_Impl_CFD92C58(SequenceContext context, IDeviceModelCommunicationClient client, ConnectionHandle handle, int clientRef, DeviceParameterValue[] deviceParameters)
        {
            if (context.ExecutionPosition < 0) throw new Implementation.ExecutionNotStartedException();

            context.ExecutionState = SequenceContext.SequenceExecutionState.InExecution;
            
            CommunicationRequest req;
            Object[] otherArgs;
            if (context.ExecutionPosition != 0)
            {
                otherArgs = (Object[]) context.PopObject();
                req = (CommunicationRequest) context.PopObject();
            }
            if (context.ExecutionPosition != 1)
            {
                if (context.ExecutionPosition > 1) throw new Implementation.ExecutionFinishedException();
                if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
                DbC.RequireParameterNotNull(this, client);
                DbC.Assert(this, _clients.Count == 1, "WriteDeviceParametersRequest but no client (or more than 1) connected to me");
                // Writes are accepted only from the registered client.
                DbC.Assert(this, _clients[0] == client, "WriteDeviceParametersRequest: client is not connected to me");
                req = new CommunicationRequest.WriteRequest(client, context.ContextInformation.SequenceDomainName, context.RequestIdentifier, handle, clientRef, deviceParameters);

                otherArgs = new object[] { req };
                base.SendAndExecute(EventID.CommRequest, otherArgs);
                context.Yield();
                if (context.WaitForResponse(1))
                {
                    context.PushObject(req);
                    context.PushObject(otherArgs);

                    context.SequenceParameters[0] = client;
                    context.SequenceParameters[1] = handle;
                    context.SequenceParameters[2] = clientRef;
                    context.SequenceParameters[3] = deviceParameters;
                    return;
                }
                context.BreakAfterYield = true;
            }
            if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
            // Expects a WriteDeviceParametersResponse; the outcome is not inspected here.
            DbC.AssertResponseType(this, context, typeof(DeviceModelCommunicationClientData.WriteDeviceParametersResponse));
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        }

        [SynchronousExecutionAllowed]
        [Implementation.SequenceImplementationFound]
        private void Sequence_WriteDeviceParametersRequest_Proxy_CFD92C58(SequenceContext context)
        {
            object[] parameters = context.SequenceParameters;
            Sequence_WriteDeviceParametersRequest_Impl_CFD92C58(context, (IDeviceModelCommunicationClient)parameters[0], (ConnectionHandle)parameters[1], (int)parameters[2], (DeviceParameterValue[])parameters[3]);
        }

        public void Sequence_WriteDeviceParametersRequest(SequenceContext context, IDeviceModelCommunicationClient client, ConnectionHandle handle, int clientRef, DeviceParameterValue[] deviceParameters)
        {
            Implementation.SequenceFunction function = new Implementation.SequenceFunction(Sequence_WriteDeviceParametersRequest_Proxy_CFD92C58);
            if (context == null) context = new SequenceContext();
            if (context.IsDisposed()) throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            context.ContextInformation.SequenceFunction = function;
            CoRoutine.ExecuteSequence(context, new object[] { client, handle, clientRef, deviceParameters });
        }

        /// <summary>
        /// A single-step sequence. It posts ConnectedRequest and finishes at once without yielding,
        /// so the caller gets no response through this context. The state goes back through the
        /// request that the GetConnectionState handler executes.
        /// </summary>
        [SynchronousExecutionAllowed]
        private void Sequence_GetConnectionStateRequest_Impl_DEAD2016(SequenceContext context, IDeviceModelCommunicationClient client, ConnectionHandle handle)
        {
            if (context.ExecutionPosition < 0) throw new Implementation.ExecutionNotStartedException();

            context.ExecutionState = SequenceContext.SequenceExecutionState.InExecution;
            
            CommunicationRequest req;
            Object[] otherArgs;
            if (context.ExecutionPosition != 0)
            {
                otherArgs = (Object[])context.PopObject();
                req = (CommunicationRequest)context.PopObject();
            }
            // A context that already ran the single step has a position above 0 and fails here.
            if (context.ExecutionPosition > 0) throw new Implementation.ExecutionFinishedException();
            if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
            DbC.RequireParameterNotNull(this, client);
            DbC.Assert(this, _clients.Count == 1, "GetConnectionStateRequest but no client (or more than 1) connected to me");

            DbC.Assert(this, _clients[0] == client, "GetConnectionStateRequest: client is not connected to me");

            req = new CommunicationRequest.GetConnectionStateRequest(client, context.ContextInformation.SequenceDomainName, context.RequestIdentifier, handle);

            otherArgs = new object[] { req };
            // ConnectedRequest is its own event rather than CommRequest, so the state machine can
            // answer it in any state through GetConnectionState.
            base.SendAndExecute(EventID.ConnectedRequest, otherArgs);
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;

        }

        [Implementation.SequenceImplementationFound]
        [SynchronousExecutionAllowed]
        private void Sequence_GetConnectionStateRequest_Proxy_DEAD2016(SequenceContext context)
        {
            object[] parameters = context.SequenceParameters;
            Sequence_GetConnectionStateRequest_Impl_DEAD2016(context, (IDeviceModelCommunicationClient)parameters[0], (ConnectionHandle)parameters[1]);
        }

        public void Sequence_GetConnectionStateRequest(SequenceContext context, IDeviceModelCommunicationClient client, ConnectionHandle handle)
        {
            Implementation.SequenceFunction function = new Implementation.SequenceFunction(Sequence_GetConnectionStateRequest_Proxy_DEAD2016);
            if (context == null) context = new SequenceContext();
            if (context.IsDisposed()) throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            context.ContextInformation.SequenceFunction = function;
            CoRoutine.ExecuteSequence(context, new object[] { client, handle });
        }

        #endregion Client requests from IDeviceModelCommunicationClient 


        #region IDisposable Members

        /// <summary>
        /// Public Dispose runs the managed cleanup path.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);  // MS recommendation (see FxCopRules)
        }

        /// <summary>
        /// The _masterServer null check makes repeated calls do nothing. Besides disposing the
        /// master, every reference is nulled, which is why EntryCommunicationNotDesired,
        /// RemoveClient and the mutex release after the timer wait all check for null.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing && _masterServer != null)
            {
                _masterServer.Dispose();
                _masterServer = null;
                _onlineStateClient = null;
                _clients = null;
                _enqueuedCommRequests = null;
                _stateChangeMutex = null;
                _timerServer = null;
                _currentConnectionHandle = null;
            }
        }
        #endregion IDisposable Members
        

        #region Sequence use

        /// <summary>
        /// Passed with abort events so that ExecuteAbort and Sequence_Abort know whether a client
        /// asked for the abort or a communication error was reported. For CommError the request is
        /// answered before execution and never afterwards.
        /// </summary>
        enum AbortParameters
        {
            AbortRequest,
            CommError
        }

        /// <summary>
        /// Starts the mutex coroutine on a fresh context in the request's own domain, apart from
        /// the caller's context. With no extra arguments, params gives an empty array, which the
        /// coroutine turns into {req}.
        /// </summary>
        void SendAndExecuteStateChangeRequest(EventID smEvent, CommunicationRequest req, params object[] otherArgs)
        {
            Sequence_SendAndExecuteStateChangeRequest(new SequenceContext(req.SequenceDomainName), smEvent, req, otherArgs);
        }

        /// <summary>
        /// Builds the state-machine argument array with the request in slot 0 and any extra
        /// arguments after it. It then takes _stateChangeMutex, suspending at position 1 if the
        /// mutex must be waited for, and finally posts the event. The mutex stays held after this
        /// method returns.
        /// </summary>
        void Sequence_SendAndExecuteStateChangeRequest_Impl_7EDE07B1(SequenceContext context, EventID smEvent, CommunicationRequest req, object[] otherArgs)
        {
            object[] objs = null;
            int numObjs = 0;
            if (context.ExecutionPosition < 0) throw new Implementation.ExecutionNotStartedException();

            context.ExecutionState = SequenceContext.SequenceExecutionState.InExecution;
            
            if (context.ExecutionPosition != 0)
            {
                // numObjs was pushed last, so it is popped first; objs follows.
                numObjs = (int) context.PopObject();
                objs = (object[]) context.PopObject();
            }
            if (context.ExecutionPosition != 1)
            {
                if (context.ExecutionPosition > 1) throw new Implementation.ExecutionFinishedException();
                if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();

                // Example: otherArgs {CommError} gives numObjs 1 and objs {req, CommError}. A null
                // or empty otherArgs gives objs {req} with numObjs 0.
                if ((otherArgs != null) && (otherArgs.Length > 0))
                {
                    numObjs = otherArgs.Length;
                    objs = new object[1 + numObjs];
                    // Copying from index 1 leaves slot 0 free for the request, which every handler
                    // reads as args[0].
                    otherArgs.CopyTo(objs, 1);
                }
                else
                {
                    objs = new object[1];
                }
                objs[0] = req;

                // A true result from WaitOne is handled like a pending response. The coroutine
                // yields, and if it has to suspend it saves objs and numObjs so the posting step
                // can run after resume.
                if (_stateChangeMutex.WaitOne(context.RequestIdentifier))
                {
                    context.Yield();
                    if (context.WaitForResponse(1))
                    {
                        context.PushObject(objs);
                        context.PushObject(numObjs);

                        context.SequenceParameters[0] = smEvent;
                        context.SequenceParameters[1] = req;
                        context.SequenceParameters[2] = otherArgs;
                        return;
                    }
                    context.BreakAfterYield = true;
                    if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
                }
            }
            else
            {
                if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
            }
            // The event is posted only once the mutex is held. Until a state entry or a
            // redundant-request handler releases it, no other open, abort or close reaches the
            // state machine.
            base.SendAndExecute(smEvent, objs);
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        }

        [Implementation.SequenceImplementationFound]
        void Sequence_SendAndExecuteStateChangeRequest_Proxy_7EDE07B1(SequenceContext context)
        {
            object[] parameters = context.SequenceParameters;
            // Slot order is event, request, extra arguments, matching the array built in
            // Sequence_SendAndExecuteStateChangeRequest.
            Sequence_SendAndExecuteStateChangeRequest_Impl_7EDE07B1(context, (EventID)parameters[0], (CommunicationRequest)parameters[1], (object[])parameters[2]);
        }

        void Sequence_SendAndExecuteStateChangeRequest(SequenceContext context, EventID smEvent, CommunicationRequest req, object[] otherArgs)
        {
            Implementation.SequenceFunction function = new Implementation.SequenceFunction(Sequence_SendAndExecuteStateChangeRequest_Proxy_7EDE07B1);
            if (context == null) context = new SequenceContext();
            if (context.IsDisposed()) throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            context.ContextInformation.SequenceFunction = function;
            CoRoutine.ExecuteSequence(context, new object[] { smEvent, req, otherArgs });
        }

        /// <summary>
        /// Entering CommunicationNotDesired ends an abort or close, so the mutex taken for it is
        /// freed here. The null check covers a disposed machine, whose mutex reference Dispose
        /// cleared.
        /// </summary>
        protected override void EntryCommunicationNotDesired()
        {
            if (_stateChangeMutex != null)
            {
                // Runs in this machine's own domain, because no request context is at hand on
                // state entry.
                Sequence_ReleaseStateChangeMutex( new SequenceContext( _sequenceDomainName ) );
            }
        }

        /// <summary>
        /// Waits for one timer-server synchronisation round trip and then frees _stateChangeMutex.
        /// Nothing has to survive the suspension, so no locals are pushed, and resume at position 1
        /// goes straight to the release.
        /// </summary>
        void Sequence_ReleaseStateChangeMutex_Impl_35130BA5(SequenceContext context)
        {
            if (context.ExecutionPosition < 0) throw new Implementation.ExecutionNotStartedException();

            context.ExecutionState = SequenceContext.SequenceExecutionState.InExecution;
            
            if (context.ExecutionPosition != 1)
            {
                if (context.ExecutionPosition > 1) throw new Implementation.ExecutionFinishedException();
                if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
                
                // Uses this context's request identifier, so the timer's reply resumes this
                // sequence.
                _timerServer.SynchronizeRequest( context.RequestIdentifier );
                context.Yield();
                if (context.WaitForResponse(1)) return;
                context.BreakAfterYield = true;
            }
            if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
            // A client's port closed during the wait disposes the state machine (its wrapper disposes
            // the master): then there is no mutex left to release.
            _stateChangeMutex?.ReleaseMutex();
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        }

        [Implementation.SequenceImplementationFound]
        void Sequence_ReleaseStateChangeMutex_Proxy_35130BA5(SequenceContext context)
        {
            Sequence_ReleaseStateChangeMutex_Impl_35130BA5(context);
        }

        /// <summary>
        /// Takes no arguments, so an empty parameter array starts the coroutine.
        /// </summary>
        void Sequence_ReleaseStateChangeMutex(SequenceContext context)
        {
            Implementation.SequenceFunction function = new Implementation.SequenceFunction(Sequence_ReleaseStateChangeMutex_Proxy_35130BA5);
            if (context == null) context = new SequenceContext();
            if (context.IsDisposed()) throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            context.ContextInformation.SequenceFunction = function;
            CoRoutine.ExecuteSequence(context, new object[0]);
        }
        #endregion Sequence use
        
        /// <summary>
        /// Reached when an open has succeeded. Releasing the mutex here lets a queued abort or
        /// close proceed; unlike the not-desired entry, there is no null check on the mutex.
        /// </summary>
        protected override void EntryCommunicationChannelOpen() 
        {
            Sequence_ReleaseStateChangeMutex( new SequenceContext( _sequenceDomainName ) );
        }

        #region ChildCommChannelStateMachine handler implementations
        /// <summary>
        /// Answers an abort that reaches the state machine while the connection is not open. It is
        /// valid only in CommunicationNotDesired. args is {req, AbortParameters}, as built by
        /// SendAndExecuteStateChangeRequest.
        /// </summary>
        protected override void AnswerRedundantAbortNotification(object[] args)
        {
            DbC.Require(this, 
                CurrentState == StateID.CommunicationNotDesired, 
                "AnswerRedundantAbortNotification was called in invalid state: " + 
                CurrentState);

            DbC.RequireParameterNotNull (this, args);
            DbC.Require(this, 
                args.Length == 2, 
                "AnswerRedundantAbortNotification: expecting 1 argument, got " + 
                args.Length);

            // args[0] is the request built in ConnectionAbortedNotification or in the abort
            // request sequence, and it is failed with ConnectionNotOpenException.
            CommunicationRequest.AbortRequest closeRequest = (CommunicationRequest.AbortRequest) args [0];
            closeRequest.Failed (new ConnectionNotOpenException (), null);
            // No state entry follows a redundant abort, so the mutex taken in the coroutine has to
            // be freed here, or every later open, abort or close would wait on it.
            _stateChangeMutex.ReleaseMutex ();
        }

        /// <summary>
        /// Answers a close that reaches the state machine in CommunicationNotDesired. args is just {req}.
        /// The close is failed and the mutex released, as with a redundant abort.
        /// </summary>
        protected override void AnswerRedundantCloseRequest(object[] args)
        {
            DbC.Require(this, 
                CurrentState == StateID.CommunicationNotDesired, 
                "AnswerRedundantAbortNotification was called in invalid state: " + 
                CurrentState);

            DbC.RequireParameterNotNull (this, args);

            DbC.Require(this, 
                args.Length == 1, 
                "ExecuteCloseRequest: expecting 1 argument, got " + 
                args.Length);
            // The one-element array built for a close is expected here, with the request in slot
            // 0.
            CommunicationRequest.CloseRequest req = (CommunicationRequest.CloseRequest) args [0];
            req.Failed (new ConnectionNotOpenException (), null);


            _stateChangeMutex.ReleaseMutex ();
        }

        /// <summary>
        /// Fails a single comm request while the channel cannot take it. No mutex is involved,
        /// because comm requests never took it.
        /// </summary>
        protected override void RefuseCommRequest(object[] args)
        {
            DbC.RequireParameterNotNull (this, args);
            DbC.Require (this, args.Length == 1, "RefuseCommRequest: no arguments given!");

            // The as-cast followed by an assertion turns a wrong argument type into a contract
            // failure instead of an InvalidCastException.
            CommunicationRequest req = args [0] as CommunicationRequest;
            DbC.Assert (this, req != null, "args[0] is no CommunicationRequest!");

            req.Failed (new ConnectionNotOpenException (), null);
        }

        /// <summary>
        /// The state machine calls this with no arguments; the actual work is in the private
        /// overload.
        /// </summary>
        protected override void RefuseEnqueuedCommRequests(object[] args)
        {
            DbC.Require (this, 
                args == null || args.Length == 0, 
                "need no arguments!");
            
            RefuseEnqueuedCommRequests ();
        }

        /// <summary>
        /// Fails every parked request in insertion order. Each request is removed before it is
        /// failed, and an empty queue does nothing.
        /// </summary>
        void RefuseEnqueuedCommRequests()
        {
            while (_enqueuedCommRequests.Count > 0) {
                CommunicationRequest req = _enqueuedCommRequests [0];
                _enqueuedCommRequests.Remove (req);

                req.Failed (new ConnectionNotOpenException (), null);
            }
        }

        /// <summary>
        /// Runs all parked requests on the master in insertion order, then empties the queue.
        /// </summary>
        protected override void ExecuteEnqueuedCommRequests(object[] args)
        {
            DbC.Require (this, 
                args == null || args.Length == 0, 
                "need no arguments!");

            foreach (CommunicationRequest req in _enqueuedCommRequests) {
                req.Execute (_masterServer);
            }
            
            // Clearing after the loop instead of removing inside it keeps the foreach enumerator
            // valid.
            _enqueuedCommRequests.Clear ();
        }

        /// <summary>
        /// Parks one request for later; the handler that drains the queue either executes or fails
        /// it.
        /// </summary>
        protected override void EnqueueCommRequest(object[] args)
        {
            DbC.RequireParameterNotNull (this, args);
            DbC.Require (this, args.Length == 1, "RefuseCommRequest: no arguments given!");

            CommunicationRequest req = args [0] as CommunicationRequest;
            DbC.Assert (this, req != null, "args[0] is no CommunicationRequest!");

            _enqueuedCommRequests.Add (req);
        }

        /// <summary>
        /// Comm requests execute right away through the one-argument Execute, without a sequence of
        /// their own; the request answers its client itself.
        /// </summary>
        protected override void ExecuteCommRequest(object[] args)
        {
            DbC.RequireParameterNotNull (this, args);
            DbC.Require (this, args.Length == 1, "RefuseCommRequest: no arguments given!");
            CommunicationRequest req = args [0] as CommunicationRequest;
            DbC.Assert (this, req != null, "args[0] is no CommunicationRequest!");

            req.Execute (_masterServer);
        }

        /// <summary>
        /// Starts Sequence_Open in a new context in the request's domain, so the open response
        /// resumes that sequence and not the client's.
        /// </summary>
        protected override void ExecuteOpenRequest(object[] args)
        {
            DbC.RequireParameterNotNull (this, args);
            
            DbC.Require(this,
                args.Length == 1,
                "ExecuteOpenRequest: expecting 1 argument, got " +
                args.Length);
            CommunicationRequest.OpenRequest req = (CommunicationRequest.OpenRequest)args[0];

            Sequence_Open(new SequenceContext(req.SequenceDomainName), req);
        }

        /// <summary>
        /// Expects {req, AbortParameters}, as built by the mutex coroutine from the client abort
        /// and from the comm-error path.
        /// </summary>
        protected override void ExecuteAbort(object[] args)
        {
            DbC.RequireParameterNotNull (this, args);
            DbC.Require (this, args.Length == 2, String.Concat("ExecuteAbort: expecting 2 arguments, got ", args.Length));

            CommunicationRequest.AbortRequest req = (CommunicationRequest.AbortRequest) args [0];
            // The abort kind comes from slot 1 and decides in Sequence_Abort whether the request
            // is answered before or after execution.
            AbortParameters parm = (AbortParameters) args [1];
            Sequence_Abort(new SequenceContext(req.SequenceDomainName), parm, req);
        }


        /// <summary>
        /// Starts Sequence_Close in a new context in the request's domain.
        /// </summary>
        protected override void ExecuteCloseRequest(object[] args)
        {
            DbC.RequireParameterNotNull (this, args);
            DbC.Require (this, args.Length == 1, String.Concat("ExecuteCloseRequest: expecting 1 argument, got ", args.Length));
            CommunicationRequest.CloseRequest req = (CommunicationRequest.CloseRequest)args[0];

            Sequence_Close(new SequenceContext(req.SequenceDomainName), req);
        }

        /// <summary>
        /// Executes the state query against the master at once, with -1 in place of a sequence
        /// request identifier; no sequence is started.
        /// </summary>
        protected override void GetConnectionState(object[] args)
        {
            DbC.RequireParameterNotNull(this, args);
            DbC.Require(this, args.Length == 1, String.Concat("Connected: expecting 1 argument, got ", args.Length));
            CommunicationRequest.GetConnectionStateRequest req = (CommunicationRequest.GetConnectionStateRequest)args[0];

            req.Execute(_masterServer, -1);
        }

        #endregion ChildCommChannelStateMachine handler implementations

        #region Clientimplementation

        /// <summary>
        /// Runs the open on the master and waits at position 1 for its response. On success the
        /// request is answered with the handle and data, the handle is recorded and
        /// SucceededNotification is posted. On failure the request is failed with the response code
        /// and OpenFailedNotification is posted.
        /// </summary>
        [SynchronousExecutionAllowed]
        private void Sequence_Open_Impl_2986C2EA(SequenceContext context, CommunicationRequest.OpenRequest req)
        {
            CommunicationManagementClientData.OpenConnectionResponse response = null;
            if (context.ExecutionPosition < 0) throw new Implementation.ExecutionNotStartedException();

            context.ExecutionState = SequenceContext.SequenceExecutionState.InExecution;

            if (context.ExecutionPosition != 0)
            {
                response = (CommunicationManagementClientData.OpenConnectionResponse)context.PopObject();
            }
            if (context.ExecutionPosition != 1)
            {
                if (context.ExecutionPosition > 1) throw new Implementation.ExecutionFinishedException();
                if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();

                // Fails the contract if the machine was disposed while this open was waiting for
                // the mutex.
                DbC.RequireMemberNotNull(this, _masterServer);
                // The context's RequestIdentifier goes to the master so that its response resumes
                // this sequence.
                req.Execute(_masterServer, context.RequestIdentifier);
                context.Yield();
                if (context.WaitForResponse(1))
                {
                    context.PushObject(response);

                    context.SequenceParameters[0] = req;
                    return;
                }
                context.BreakAfterYield = true;
            }
            if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();

            DbC.AssertResponseType(this, context, typeof(CommunicationManagementClientData.OpenConnectionResponse));
            response = (CommunicationManagementClientData.OpenConnectionResponse)context.ExecutionResult.Result;
            if (context.ExecutionResult.IsSuccessful())
            {
                req.RespondSuccess(response.Handle, response.ResponseData);
                // Recorded so that later abort reports for this connection pass the handle check
                // in ConnectionAbortedNotification.
                _currentConnectionHandle = response.Handle;

                // This event moves the state machine on; entering the open state releases the
                // mutex.
                base.SendAndExecute(EventID.SucceededNotification);
            }
            else
            {
                req.Failed(context.ExecutionResult.ResponseCode, response.ResponseData);

                // OpenFailedNotification lets the state machine leave the opening state; the mutex
                // is then released on the next state entry.
                base.SendAndExecute(EventID.OpenFailedNotification);
            }

            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        }

        [Implementation.SequenceImplementationFound]
        [SynchronousExecutionAllowed]
        private void Sequence_Open_Proxy_2986C2EA(SequenceContext context)
        {
            object[] parameters = context.SequenceParameters;
            Sequence_Open_Impl_2986C2EA(context, (CommunicationRequest.OpenRequest)parameters[0]);
        }

        private void Sequence_Open(SequenceContext context, CommunicationRequest.OpenRequest req)
        {
            Implementation.SequenceFunction function = new Implementation.SequenceFunction(Sequence_Open_Proxy_2986C2EA);
            if (context == null) context = new SequenceContext();
            if (context.IsDisposed()) throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            context.ContextInformation.SequenceFunction = function;
            CoRoutine.ExecuteSequence(context, new object[] { req });
        }

        /// <summary>
        /// Three positions. Position 0 executes the abort on the master; position 1 resumes after
        /// the master's response; position 2 resumes after a timer synchronisation. All of them end
        /// in the common tail, which fails queued requests, answers the request unless it is a
        /// CommError, clears the handle and posts SucceededNotification.
        /// </summary>
        [SynchronousExecutionAllowed]
        private void Sequence_Abort_Impl_2C427FBD(SequenceContext context, AbortParameters parm, CommunicationRequest.AbortRequest req)
        {
            CommunicationManagementClientData.AbortConnectionResponse response = null;
            AbortResponseParameters respParms = default(AbortResponseParameters);
            bool success = false;
            bool responded = false;
            if (context.ExecutionPosition < 0) throw new Implementation.ExecutionNotStartedException();

            context.ExecutionState = SequenceContext.SequenceExecutionState.InExecution;
            
            // Four locals survive each suspension and are popped newest first: success, respParms,
            // response, responded.
            if (context.ExecutionPosition != 0)
            {
                success = (bool)context.PopObject();
                respParms = (AbortResponseParameters)context.PopObject();
                response = (CommunicationManagementClientData.AbortConnectionResponse)context.PopObject();
                responded = (bool)context.PopObject();
            }
            // After the timer round trip everything is already decided, so position 2 goes
            // straight to the tail.
            if (context.ExecutionPosition == 2)
            {
                if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
            }
            else
            {
                if (context.ExecutionPosition != 1)
                {
                    // Position 1 skips this block; anything above 2 means the sequence already
                    // finished.
                    if (context.ExecutionPosition > 2) throw new Implementation.ExecutionFinishedException();
                    if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();

                    DbC.RequireMemberNotNull(this, _masterServer);
                    // A CommError request is answered as a success before the master runs it, and
                    // the tail then leaves it alone. A client abort is answered only after the
                    // master's result.
                    if (parm == AbortParameters.CommError) req.RespondSuccess(null);
                    req.Execute(_masterServer, context.RequestIdentifier );
                    // Records whether BreakAfterYield was clear at this point; only then is the
                    // extra timer round trip at position 2 taken.
                    responded = !context.BreakAfterYield;
                    context.Yield();
                    if (context.WaitForResponse(1))
                    {
                        context.PushObject(responded);
                        context.PushObject(response);
                        context.PushObject(respParms);
                        context.PushObject(success);

                        context.SequenceParameters[0] = parm;
                        context.SequenceParameters[1] = req;
                        return;
                    }
                    context.BreakAfterYield = true;
                }
                if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();

                DbC.AssertResponseType(this, context, typeof(CommunicationManagementClientData.AbortConnectionResponse));

                response = (CommunicationManagementClientData.AbortConnectionResponse)context.ExecutionResult.Result;
                // respParms is taken from the response and passed on to the client in the tail.
                respParms = response.Parameters;
                success = context.ExecutionResult.IsSuccessful();
                // When responded is set, the sequence waits once more for the timer server before
                // it finishes, suspending at position 2 if needed.
                if (responded)
                {
                    _timerServer.SynchronizeRequest( context.RequestIdentifier );
                    context.Yield();
                    // All four locals are pushed again, because position 2 pops the same set on
                    // resume.
                    if (context.WaitForResponse(2))
                    {
                        context.PushObject(responded);
                        context.PushObject(response);
                        context.PushObject(respParms);
                        context.PushObject(success);

                        context.SequenceParameters[0] = parm;
                        context.SequenceParameters[1] = req;
                        return;
                    }
                    context.BreakAfterYield = true;
                    if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
                }
            }

            // Every parked comm request is failed after an abort, whether the abort succeeded or
            // not.
            RefuseEnqueuedCommRequests ();

            if (success)
            {
                // Example: a client abort with success true gets RespondSuccess(respParms). A
                // CommError abort with success false gets no call here, because it was already
                // answered before execution.
                if (parm != AbortParameters.CommError) req.RespondSuccess(respParms);
            }
            else
            {
                if (parm != AbortParameters.CommError) req.Failed(response.ResponseCode, respParms);
            }

            // Cleared in every case, so abort reports still pending for the old handle are ignored
            // afterwards.
            _currentConnectionHandle = null;

            // SucceededNotification is posted even when the abort failed, so the state machine
            // always leaves the aborting state.
            base.SendAndExecute(EventID.SucceededNotification);

            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        }

        [Implementation.SequenceImplementationFound]
        [SynchronousExecutionAllowed]
        private void Sequence_Abort_Proxy_2C427FBD(SequenceContext context)
        {
            object[] parameters = context.SequenceParameters;
            Sequence_Abort_Impl_2C427FBD(context, (AbortParameters)parameters[0], (CommunicationRequest.AbortRequest)parameters[1]);
        }

        private void Sequence_Abort(SequenceContext context, AbortParameters parm, CommunicationRequest.AbortRequest req)
        {
            Implementation.SequenceFunction function = new Implementation.SequenceFunction(Sequence_Abort_Proxy_2C427FBD);
            if (context == null) context = new SequenceContext();
            if (context.IsDisposed()) throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            context.ContextInformation.SequenceFunction = function;
            CoRoutine.ExecuteSequence(context, new object[] { parm, req });
        }

        /// <summary>
        /// Executes the close on the master and waits at position 1. The tail fails queued
        /// requests, answers the request from the response, clears the handle and posts
        /// SucceededNotification, whatever the close result.
        /// </summary>
        [SynchronousExecutionAllowed]
        private void Sequence_Close_Impl_92F9A0C1(SequenceContext context, CommunicationRequest.CloseRequest req)
        {
            bool success = false;
            CommunicationManagementClientData.CloseConnectionResponse response = null;
            CloseResponseParameters respParms = default(CloseResponseParameters);
            if (context.ExecutionPosition < 0) throw new Implementation.ExecutionNotStartedException();

            context.ExecutionState = SequenceContext.SequenceExecutionState.InExecution;
            
            if (context.ExecutionPosition != 0)
            {
                // Three values come off the stack, newest first: respParms, response, success.
                respParms = (CloseResponseParameters)context.PopObject();
                response = (CommunicationManagementClientData.CloseConnectionResponse)context.PopObject();
                success = (bool)context.PopObject();
            }
            if (context.ExecutionPosition != 1)
            {
                if (context.ExecutionPosition > 1) throw new Implementation.ExecutionFinishedException();
                if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();

                // Fails the contract if the machine was disposed while the close waited for the
                // mutex.
                DbC.RequireMemberNotNull(this, _masterServer);

                success = false;
                req.Execute(_masterServer, context.RequestIdentifier);
                context.Yield();
                if (context.WaitForResponse(1))
                {
                    context.PushObject(success);
                    context.PushObject(response);
                    context.PushObject(respParms);

                    context.SequenceParameters[0] = req;
                    return;
                }
                context.BreakAfterYield = true;
            }
            if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();

            DbC.AssertResponseType(this, context, typeof(CommunicationManagementClientData.CloseConnectionResponse));


            response = (CommunicationManagementClientData.CloseConnectionResponse)context.ExecutionResult.Result;
            respParms = response.Parameters;
            // success turns true only for a successful result; otherwise it keeps the false it
            // started with.
            if (context.ExecutionResult.IsSuccessful()) success = true;

            // Parked requests are failed before the close request is answered.
            RefuseEnqueuedCommRequests ();

            if (success)
                req.RespondSuccess(respParms);
            else
                req.Failed(context.ExecutionResult.ResponseCode, respParms);

            // The connection counts as gone even after a failed close.
            _currentConnectionHandle = null;

            // Moves the state machine on after every close; the state entry it leads to releases
            // the mutex.
            base.SendAndExecute(EventID.SucceededNotification);
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        }

        [SynchronousExecutionAllowed]
        [Implementation.SequenceImplementationFound]
        private void Sequence_Close_Proxy_92F9A0C1(SequenceContext context)
        {
            object[] parameters = context.SequenceParameters;
            Sequence_Close_Impl_92F9A0C1(context, (CommunicationRequest.CloseRequest)parameters[0]);
        }

        private void Sequence_Close(SequenceContext context, CommunicationRequest.CloseRequest req)
        {
            Implementation.SequenceFunction function = new Implementation.SequenceFunction(Sequence_Close_Proxy_92F9A0C1);
            if (context == null) context = new SequenceContext();
            if (context.IsDisposed()) throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            context.ContextInformation.SequenceFunction = function;
            CoRoutine.ExecuteSequence(context, new object[] { req });
        }

        #endregion Clientimplementation

        #region Sync helpers to DMCommMasterServer	

        /** This method returns the monitored parameters
         * for easier manipulation in the unittest. */
        public DeviceParameterDescription[] DebugGetMonitoredParameters ()
        {
            // Passes the master's monitored-parameter list through unchanged.
            return _masterServer.DebugGetMonitoredParameters ();
        }


        /// <summary>
        /// Adapts the master's event to the shared abort path, so both sources of abort reports run
        /// the same handle check.
        /// </summary>
        void masterServer_OnAbortConnection(ConnectionHandle handle, AbortResponseParameters parameters)
        {
            ConnectionAbortedNotification(handle, parameters);
        }

        #endregion Sync helpers to DMCommMasterServer

        #region IInstanceInfo Members

        /// <summary>
        /// Supplies no instance name; callers get null.
        /// </summary>
        public string InstanceName()
        {
            return null;
        }

        public string ContextInfo()
        {
            // Example: while idle, this returns the current state's enum name, such as
            // "CommunicationNotDesired".
            return CurrentState.ToString();
        }

        #endregion IInstanceInfo Members

        #region ITransactionManagementServer Members

        /// <summary>
        /// Transactions take the CommRequest path like reads, and the caller must be the registered
        /// client. Unlike the other request sequences, this one copies the master's result into the
        /// caller's context as the sequence result.
        /// </summary>
        private void Sequence_ExecuteTransactionsRequest_Impl_D5A02E01(SequenceContext context, ITransactionManagementClient client, ConnectionHandle handle, string lockKey, TransactionRequestBase[] transactions)
        {
            if (context.ExecutionPosition < 0) throw new Implementation.ExecutionNotStartedException();

            context.ExecutionState = SequenceContext.SequenceExecutionState.InExecution;

            CommunicationRequest req;
            Object[] otherArgs;
            if (context.ExecutionPosition != 0)
            {
                otherArgs = (Object[]) context.PopObject();
                req = (CommunicationRequest) context.PopObject();
            }
            if (context.ExecutionPosition != 1)
            {
                if (context.ExecutionPosition > 1) throw new Implementation.ExecutionFinishedException();
                if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
                DbC.RequireParameterNotNull(this, client);
                DbC.Assert(this, _clients.Count == 1, "ExecuteTransactionsRequest but no client (or more than 1) connected to me");
                DbC.Assert(this, _clients[0] == client, "ExecuteTransactionsRequest: client is not connected to me");
                // lockKey and the transaction array go to the request unchanged.
                req = new CommunicationRequest.TransactionRequest(client, context.ContextInformation.SequenceDomainName, context.RequestIdentifier, handle, lockKey, transactions);

                otherArgs = new object[] { req };
                base.SendAndExecute(EventID.CommRequest, otherArgs);
                context.Yield();
                if (context.WaitForResponse(1))
                {
                    context.PushObject(req);
                    context.PushObject(otherArgs);

                    context.SequenceParameters[0] = client;
                    context.SequenceParameters[1] = handle;
                    context.SequenceParameters[2] = lockKey;
                    context.SequenceParameters[3] = transactions;
                    return;
                }
                context.BreakAfterYield = true;
            }
            if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
            DbC.AssertResponseType(this, context, typeof(TransactionManagementClientData.ExecuteTransactionsResponse));
            // Passes the ExecuteTransactionsResponse on as the sequence result, so callers can
            // read it from their context after completion.
            context.SetSequenceResult(context.ExecutionResult.Result);
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        }

        [Implementation.SequenceImplementationFound]
        private void Sequence_ExecuteTransactionsRequest_Proxy_D5A02E01(SequenceContext context)
        {
            object[] parameters = context.SequenceParameters;
            // Slot order is client, handle, lock key, transactions, matching
            // Sequence_ExecuteTransactionsRequest.
            Sequence_ExecuteTransactionsRequest_Impl_D5A02E01(context, (ITransactionManagementClient)parameters[0], (ConnectionHandle)parameters[1], (string)parameters[2], (TransactionRequestBase[])parameters[3]);
        }

        public void Sequence_ExecuteTransactionsRequest(SequenceContext context, ITransactionManagementClient client, ConnectionHandle handle, string lockKey, TransactionRequestBase[] transactions)
        {
            Implementation.SequenceFunction function = new Implementation.SequenceFunction(Sequence_ExecuteTransactionsRequest_Proxy_D5A02E01);
            if (context == null) context = new SequenceContext();
            if (context.IsDisposed()) throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            context.ContextInformation.SequenceFunction = function;
            CoRoutine.ExecuteSequence(context, new object[] { client, handle, lockKey, transactions });
        }

        private void Sequence_LockConnectionRequest_Impl_B0618C63(SequenceContext context, ITransactionManagementClient client, ConnectionHandle handle)
        {
            if (context.ExecutionPosition < 0) throw new Implementation.ExecutionNotStartedException();

            context.ExecutionState = SequenceContext.SequenceExecutionState.InExecution;

            if (context.ExecutionPosition > 0) throw new Implementation.ExecutionFinishedException();
            if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
            DbC.Fail(this, "not implemented");
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        }

        [Implementation.SequenceImplementationFound]
        private void Sequence_LockConnectionRequest_Proxy_B0618C63(SequenceContext context)
        {
            object[] parameters = context.SequenceParameters;
            Sequence_LockConnectionRequest_Impl_B0618C63(context, (ITransactionManagementClient)parameters[0], (ConnectionHandle)parameters[1]);
        }

        public void Sequence_LockConnectionRequest(SequenceContext context, ITransactionManagementClient client, ConnectionHandle handle)
        {
            Implementation.SequenceFunction function = new Implementation.SequenceFunction(Sequence_LockConnectionRequest_Proxy_B0618C63);
            if (context == null) context = new SequenceContext();
            if (context.IsDisposed()) throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            context.ContextInformation.SequenceFunction = function;
            CoRoutine.ExecuteSequence(context, new object[] { client, handle });
        }

        private void Sequence_UnlockConnectionRequest_Impl_EED8D59D(SequenceContext context, ITransactionManagementClient client, ConnectionHandle handle, string lockContext)
        {
            if (context.ExecutionPosition < 0) throw new Implementation.ExecutionNotStartedException();

            context.ExecutionState = SequenceContext.SequenceExecutionState.InExecution;

            if (context.ExecutionPosition > 0) throw new Implementation.ExecutionFinishedException();
            if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
            DbC.Fail(this, "not implemented");
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        }

        [Implementation.SequenceImplementationFound]
        private void Sequence_UnlockConnectionRequest_Proxy_EED8D59D(SequenceContext context)
        {
            object[] parameters = context.SequenceParameters;
            Sequence_UnlockConnectionRequest_Impl_EED8D59D(context, (ITransactionManagementClient)parameters[0], (ConnectionHandle)parameters[1], (string)parameters[2]);
        }

        public void Sequence_UnlockConnectionRequest(SequenceContext context, ITransactionManagementClient client, ConnectionHandle handle, string lockContext)
        {
            Implementation.SequenceFunction function = new Implementation.SequenceFunction(Sequence_UnlockConnectionRequest_Proxy_EED8D59D);
            if (context == null) context = new SequenceContext();
            if (context.IsDisposed()) throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            context.ContextInformation.SequenceFunction = function;
            CoRoutine.ExecuteSequence(context, new object[] { client, handle, lockContext });
        }

        #endregion ITransactionManagementServer Members
    }
}

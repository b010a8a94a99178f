/*
 * Runs the online part of a DTM state machine. SendAndExecute queues each incoming signal and
 * drains the queue one event at a time through the base class's Send and Execute. Those calls
 * invoke the guard and action overrides below. Guards decide transitions from response data in the
 * call's CallRuntimeInformation, from SignalCounter and from the communication manager's
 * connection count. Actions forward requests and responses to the SignalSplitter, adjust
 * SignalCounter, toggle Normal and raise the pending-queue events. Entering or leaving NotOnline
 * starts a coroutine sequence that reports offline or online to the outgoing call adapter, so both
 * setters must be called before those paths run.
 */
using System;
using System.Collections.Generic;
using PrireLin.Services.Extensions.Fdt;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Types;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Managers.Communication;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Managers.Configuration;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.FDTOutgoingCallAdapter;

using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Logging;
using BrinoLin.Infrastructure.Exceptions;
using PrireLin.Infrastructure.Exceptions;

// ReSharper disable once CheckNamespace
namespace BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine
{
    // ReSharper disable once ClassNeverInstantiated.Global
    internal sealed class DTMStateMachineOnline : DTMStateMachineBaseOnline, IInstanceInfo
    {
        #region events  

        /// <summary>
        /// Delegate
        /// </summary>
        public delegate void ProcessPendingQueueDelegate();

        /// <summary>
        /// Pending Queue processing Event
        /// </summary>
        public event ProcessPendingQueueDelegate ProcessPendingQueueEvent;

        /// <summary>
        /// Delegate
        /// </summary>
        public delegate void EnqueueInPendingQueueDelegate(int signalId, object[] args);

        /// <summary>
        /// Pending Queue enqueue Event
        /// </summary>
        public event EnqueueInPendingQueueDelegate EnqueueInPendingQueueEvent;

        #endregion

        #region constructors 

        /// <summary>
        /// Only the splitter is passed on to the base class. runtimeInfo is used just once, to
        /// build the sequence domain name.
        /// </summary>
        internal DTMStateMachineOnline(SignalSplitter splitter, HostRuntimeInformation runtimeInfo)
            : base(splitter)
        {
            // The check runs after the base constructor has already received the splitter, so a
            // null splitter is rejected here, once base(splitter) has returned.
            DbC.RequireParameterNotNull(this, splitter);
            // Every sequence this machine starts shares this domain, so sequences from different
            // DTM instances stay apart. For example, a SystemTag of "A" gives
            // "A.DTMStateMachineOnline".
            SequenceDomain = runtimeInfo.DtmReference.SystemTag + ".DTMStateMachineOnline";
        }

        #endregion

        #region internal fields 

        /// <summary>
        /// The manager can be set at any time after construction. The connection-count guards,
        /// ContextInfo and the online/offline sequence all dereference it.
        /// </summary>
        internal void SetCommunicationManager(CommunicationManagerFactory communictionManager)
        {
            _communicationManager = communictionManager;
        }

        /// <summary>
        /// Gives the connection count used by the ConnectionCounter guards and the signal connector
        /// passed to the adapter callbacks.
        /// </summary>
        private CommunicationManagerFactory _communicationManager;

        /// <summary>
        /// While this stays null, EntryNotOnline and ExitNotOnline skip the online/offline sequence
        /// entirely.
        /// </summary>
        internal void SetOutgoingCallAdapter(FdtOutgoingCallAdapter adapter)
        {
            _outgoingCallAdapter = adapter;
        }

        private FdtOutgoingCallAdapter _outgoingCallAdapter;

        #endregion

        #region private fields 

        // ReSharper disable once InconsistentNaming
        private readonly string SequenceDomain;

        #endregion

        #region private properties 

        /// <summary>
        /// Net count of Increment minus Decrement actions taken by the machine. Guards whose names
        /// end in "SignalCounterNull" or "isNull" treat a value of 0 as null.
        /// </summary>
        private int SignalCounter { get; set; }

        #endregion

        #region protected methods

        /// <summary>
        /// Returns CoDIAException.Success unless some event drained in this call was not handled.
        /// Exceptions thrown by the base machine are rethrown after ExecuteFlag has been restored.
        /// </summary>
        protected internal override CoDIAException SendAndExecute(int eventId, params object[] args)
        {
            DbC.RequireParameterNotNull(this, args);
            // args[0] is the call identifier and args[1] the CallRuntimeInformation. The optional
            // third entry appears only for transfer signals.
            DbC.Require(this, args.Length == 2 || args.Length == 3, "Require two/three parameters, first is callIdentifier and second is callRuntimeInformation and at transfer signals callee");

            // The event is queued before ExecuteFlag is checked. A call made while an event is
            // running therefore only enqueues, returns Success at once, and its event is handled
            // later by the outer loop.
            RunningQueue.Enqueue(new StateMachineEvent(eventId,args));

            CoDIAException returnValue = CoDIAException.Success;

            try
            {
                // ExecuteFlag is false only while an event is running. This makes the outer call
                // the single place where queued events are drained.
                if (ExecuteFlag)
                {
                    // Events queued by actions during Execute are picked up in this same loop, in
                    // arrival order.
                    while (RunningQueue.Count > 0)
                    {
                        Boolean eventHandled = true;
                        // Clearing the flag before Send/Execute makes any re-entrant
                        // SendAndExecute from an action take the enqueue-only path.
                        ExecuteFlag = false;
                        //rqueue not empty
                        StateMachineEvent CurrentTransition = RunningQueue.Dequeue();
                        // The state is captured before Execute, so the entry trace shows the state
                        // the signal arrived in.
                        string currentState = CurrentState;
                        CallRuntimeInformation callRuntimeInformation = GetCallRuntimeInformation(CurrentTransition.GetArgs());
                        string currentSignalName = (string)callRuntimeInformation.DTMStateMachineSignal;

                        // For this internal signal the trace uses a fixed name instead of the name
                        // carried in the runtime information.
                        if (CurrentTransition.EventID ==
                            BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine.Signals.
                                InternalSignals.ContinueSequenceExecution.SignalId)
                        {
                            currentSignalName = "InternalSignals.ContinueSequenceExecution";
                        }

                        LogTrace.Method.StateMachineSignalEnter(this, currentState, currentSignalName,CurrentTransition.GetArgs());

                        // Send hands the event to the base machine and Execute runs it. The result
                        // is false when no transition accepted the event.
                        base.Send(CurrentTransition.EventID, CurrentTransition.GetArgs());

                        eventHandled &= base.Execute();

                        // The flag is restored per event rather than once after the loop, so the
                        // machine can accept new work between events.
                        ExecuteFlag = true;

                        // An unhandled event does not stop the loop. returnValue keeps the
                        // exception from the most recent unhandled event and is not reset by later
                        // handled ones.
                        if (!eventHandled)
                        {
                            returnValue = new ApplicationModuleException(
                            this.CurrentState + " - " + currentSignalName + " event is not supported.");
                        }
                        LogTrace.Method.StateMachineSignalExit(this, currentSignalName, CurrentTransition.GetArgs());
                    }
                }
            }
            catch (Exception ex)
            {
                // Without this reset every later SendAndExecute would only enqueue and nothing
                // would ever execute. Events still in RunningQueue stay there for the next call.
                ExecuteFlag = true;
                ex.PreserveFullStackTrace();
                throw;
            }
            return returnValue;
        }

        #endregion

        #region //statemachine action methods

    /// <summary>
    /// Reports offline to the adapter on entry into NotOnline. A fresh context in SequenceDomain
    /// starts the sequence from the beginning each time.
    /// </summary>
    protected override void EntryNotOnline()
  {   
        if (_outgoingCallAdapter != null)
            Sequence_OnlineStatemachineState(new global::BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext(SequenceDomain), false);
    }
  
    /// <summary>
    /// On leaving NotOnline the same sequence runs with online = true.
    /// </summary>
    protected override void ExitNotOnline()
  {   
        if (_outgoingCallAdapter != null)
            Sequence_OnlineStatemachineState(new global::BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext(SequenceDomain), true);
    }

    /// <summary>
    /// The offline and online responses from the communication manager both get the splitter's
    /// default response handling.
    /// </summary>
    protected override void CommManagerOfflineResponse(object[] args)
  {   
      SignalSplitter.InternalSignal_ProcessDefaultResponse(GetCallIdentifier(args),
          GetCallRuntimeInformation(args));
    }
  
    protected override void CommManagerOnlineResponse(object[] args)
  {   
      SignalSplitter.InternalSignal_ProcessDefaultResponse(GetCallIdentifier(args),
          GetCallRuntimeInformation(args));
    }

   /// <summary>
   /// The coroutine body is re-entered through the proxy. ExecutionPosition 0 issues the adapter
   /// callback and may suspend. Position 1 resumes and only marks the sequence Finished. A negative
   /// position means not started, and a position above 1 means already finished.
   /// </summary>
   private void Sequence_OnlineStatemachineState_Impl_48C6574F(global::BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext context, global::System.Boolean online)
      {
        if (context.ExecutionPosition < 0)
          throw new global::BrinoLin.Infrastructure.AsynchronousExecution.Implementation.ExecutionNotStartedException();
	    context.ExecutionState = global::BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext.SequenceExecutionState.Running;
        // Position 1 is the resume point after the wait, so the callback is skipped and control
        // goes straight to Finished.
        if (context.ExecutionPosition != 1)
        {
              if (context.ExecutionPosition > 1)
                throw new global::BrinoLin.Infrastructure.AsynchronousExecution.Implementation.ExecutionFinishedException();

              if (global::BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                global::System.Diagnostics.Debugger.Break();
              
            // The request identifier from the context is passed along with the signal connector,
            // so the adapter's later reply can be matched to this sequence.
            if (online)
                   _outgoingCallAdapter.InternalCallbacks.OnlineStatemachineOnline(context.RequestIdentifier, _communicationManager.GetSignalConnector());
          else
              _outgoingCallAdapter.InternalCallbacks.OnlineStatemachineOffline(context.RequestIdentifier, _communicationManager.GetSignalConnector());

              context.Yield();
              // When the wait reports true, online is written back into SequenceParameters so the
              // proxy can pass it again on re-entry. The method then returns with the state still
              // Running.
              if (context.WaitForResponse(1))
              {
                context.SequenceParameters[0] = online;
                return;
              }
              else
                context.BreakAfterYield = true;
        }

        if (global::BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
          global::System.Diagnostics.Debugger.Break();

        // Reached directly at position 1, or at position 0 when no response wait was set up.
        context.ExecutionState = global::BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext.SequenceExecutionState.Finished;
        return;
      }

    /// <summary>
    /// The coroutine runtime calls this with only the context. It unpacks the boolean that
    /// Sequence_OnlineStatemachineState or the wait branch stored in SequenceParameters[0].
    /// </summary>
    [global::BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceImplementationFoundAttribute]
    private void Sequence_OnlineStatemachineState_Proxy_48C6574F(global::BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext context)
    {
        object[] parameters = context.SequenceParameters;
          Sequence_OnlineStatemachineState_Impl_48C6574F(context,(System.Boolean)parameters[0]);
      }

    /// <summary>
    /// Entry point for the sequence. A null context gets a new default context, while a disposed
    /// context is rejected rather than reused.
    /// </summary>
    private void Sequence_OnlineStatemachineState(global::BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext context, global::System.Boolean online)
    {
        global::BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceFunction function =  Sequence_OnlineStatemachineState_Proxy_48C6574F;
      if (context == null)
        context = new global::BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext();
      if (context.IsDisposed())
        throw new global::System.ObjectDisposedException("SequenceContext","Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
      // The proxy is registered on the context so that later resumptions reach the same body.
      context.ContextInformation.SequenceFunction = function;
      // Slot 0 carries the online flag. The proxy reads it back from this array.
      object[] sequenceParameters = 
        new object[]{ online };
      global::BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.ExecuteSequence(context, sequenceParameters);

    }

    /// <summary>
    /// These guards come in success/fail pairs that negate the same boolean read from
    /// DestinationMethodParameters[0]. For any one args value exactly one of each pair is true.
    /// </summary>
    protected override bool ReleaseCommunicationSuccess(object[] args)
  {   
        return this.checkResponse(args);
    }
  
    protected override bool ReleaseCommunicationFail(object[] args)
  {   
        return !this.checkResponse(args);
    }
  
    protected override bool SetCommunicationResponseSuccess(object[] args)
  {   
        return this.checkResponse(args);
    }
  
    protected override bool SetCommunicationResponseFail(object[] args)
  {   
        return !this.checkResponse(args);
    }

    /// <summary>
    /// Reads RequestAccepted from the ConnectRequest response held in
    /// DestinationMethodParameters[0]. DbC requires args[1] to be a CallRuntimeInformation and the
    /// parameter to be of that response type.
    /// </summary>
    protected override bool ConnectRequestSuccess(object[] args)
  {   
         CallRuntimeInformation callRuntimeInformation = args[1] as CallRuntimeInformation;
            DbC.Require(this, callRuntimeInformation != null, "CallRuntimeInformation is not first object of signal parameters.");
          DbC.Require(this, callRuntimeInformation.DestinationMethodParameters[0] is BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine.Signals.SignalParameter.FDTSignals.IFdtCommunicationDataContainer.Outgoing.ConnectRequest.Response, "CallRuntimeInformation is not first object of signal parameters.");
          BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine.Signals.SignalParameter.FDTSignals.IFdtCommunicationDataContainer.Outgoing.ConnectRequest.Response nativeIfaceDataContainer = callRuntimeInformation.DestinationMethodParameters[0] as BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine.Signals.SignalParameter.FDTSignals.IFdtCommunicationDataContainer.Outgoing.ConnectRequest.Response;
            return (nativeIfaceDataContainer).RequestAccepted;
    }

    /// <summary>
    /// Defined as the negation of the success guard, so both fail on the same precondition checks.
    /// </summary>
    protected override bool ConnectRequestFail(object[] args)
  {   
        return !ConnectRequestSuccess(args);
    }
  
    /// <summary>
    /// Same pattern as ConnectRequestSuccess, reading RequestAccepted from the DisconnectRequest
    /// response.
    /// </summary>
    protected override bool DisconnectRequestSuccess(object[] args)
  {   
        CallRuntimeInformation callRuntimeInformation = args[1] as CallRuntimeInformation;
            DbC.Require(this, callRuntimeInformation != null, "CallRuntimeInformation is not first object of signal parameters.");
          DbC.Require(this, callRuntimeInformation.DestinationMethodParameters[0] is BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine.Signals.SignalParameter.FDTSignals.IFdtCommunicationDataContainer.Outgoing.DisconnectRequest.Response, "CallRuntimeInformation is not first object of signal parameters.");
          BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine.Signals.SignalParameter.FDTSignals.IFdtCommunicationDataContainer.Outgoing.DisconnectRequest.Response nativeIfaceDataContainer = callRuntimeInformation.DestinationMethodParameters[0] as BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine.Signals.SignalParameter.FDTSignals.IFdtCommunicationDataContainer.Outgoing.DisconnectRequest.Response;
            return (nativeIfaceDataContainer).RequestAccepted;
    }

    protected override bool DisconnectRequestFail(object[] args)
  {   
        return !DisconnectRequestSuccess(args);
    }
  
    /// <summary>
    /// True only when the disconnect was accepted and no counted signals remain. For example,
    /// accepted with SignalCounter 2 gives false.
    /// </summary>
    protected override bool DisconnectRequestSuccessAndSignalCounterNull(object[] args)
  {   
        if ( DisconnectRequestSuccess(args))
        {   return SignalCounter == 0;
         }
        return false;
    }
  
    /// <summary>
    /// True only for a refused disconnect while SignalCounter is 0. A refusal with a nonzero
    /// counter gives false, as does any accepted disconnect.
    /// </summary>
    protected override bool DisconnectRequestFailAndSignalCounterNull(object[] args)
  {   
        if ( DisconnectRequestFail(args))
        {   return SignalCounter == 0;
        }
        return false;
    }

    /// <summary>
    /// The request forwarders in this file pass the call identifier and runtime information to the
    /// splitter method of the same name and add no logic.
    /// </summary>
    protected override void IFdtCommunication_Outgoing_ConnectRequest_Request(object[] args)
  {   
      SignalSplitter.IFdtCommunication_Outgoing_ConnectRequest_Request(GetCallIdentifier(args),
          GetCallRuntimeInformation(args));
    }
  
    protected override void IFdtCommunication_Outgoing_DisconnectRequest_Request(object[] args)
  {   
      SignalSplitter.IFdtCommunication_Outgoing_DisconnectRequest_Request(GetCallIdentifier(args),
          GetCallRuntimeInformation(args));
    }
  
    protected override void IFdtCommunication_Outgoing_Abort_Request(object[] args)
  {   
      SignalSplitter.IFdtCommunication_Outgoing_Abort_Request(GetCallIdentifier(args), GetCallRuntimeInformation(args));
    }
  
    protected override void IFdtCommunication_Outgoing_TransactionRequest_Request(object[] args)
  {
      SignalSplitter.IFdtCommunication_Outgoing_TransactionRequest_Request(GetCallIdentifier(args),
          GetCallRuntimeInformation(args));
    }
  
    protected override bool OnDisconnectResponseFail(object[] args)
  {   
        return !OnDisconnectResponseSuccess(args);
    }
  
    /// <summary>
    /// Reads ConnectionReleased from the incoming OnDisconnectResponse, after the same DbC checks
    /// on args[1] and the parameter type.
    /// </summary>
    protected override bool OnDisconnectResponseSuccess(object[] args)
  {   
        CallRuntimeInformation callRuntimeInformation = args[1] as CallRuntimeInformation;
            DbC.Require(this, callRuntimeInformation != null, "CallRuntimeInformation is not first object of signal parameters.");
          DbC.Require(this, callRuntimeInformation.DestinationMethodParameters[0] is BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine.Signals.SignalParameter.FDTSignals.IFdtCommunicationEventsDataContainer.Incoming.OnDisconnectResponse.Response, "CallRuntimeInformation is not first object of signal parameters.");
          BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine.Signals.SignalParameter.FDTSignals.IFdtCommunicationEventsDataContainer.Incoming.OnDisconnectResponse.Response nativeIfaceDataContainer = callRuntimeInformation.DestinationMethodParameters[0] as BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine.Signals.SignalParameter.FDTSignals.IFdtCommunicationEventsDataContainer.Incoming.OnDisconnectResponse.Response;
            return (nativeIfaceDataContainer).ConnectionReleased;

    }

    /// <summary>
    /// Reads ConnectionCreated from the incoming OnConnectResponse in
    /// DestinationMethodParameters[0].
    /// </summary>
    protected override bool OnConnectResponseSuccess(object[] args)
    {
      CallRuntimeInformation callRuntimeInformation = args[1] as CallRuntimeInformation;
      DbC.Require(this, callRuntimeInformation != null, "CallRuntimeInformation is not first object of signal parameters.");
      DbC.Require(this,
          callRuntimeInformation.DestinationMethodParameters[0] is
              BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine.Signals.SignalParameter.FDTSignals
                  .IFdtCommunicationEventsDataContainer.Incoming.OnConnectResponse.Response,
          "CallRuntimeInformation is not first object of signal parameters.");
      var nativeIfaceDataContainer =
          callRuntimeInformation.DestinationMethodParameters[0] as
              BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine.Signals.SignalParameter.FDTSignals.
                  IFdtCommunicationEventsDataContainer.Incoming.OnConnectResponse.Response;
      return nativeIfaceDataContainer.ConnectionCreated;
    }

    protected override bool OnConnectResponseFail(object[] args)
  {   
        return !OnConnectResponseSuccess(args);
    }
  
    /// <summary>
    /// Combines a successful connect response with SignalCounter 0. Either condition failing yields
    /// false.
    /// </summary>
    protected override bool OnConnectResponseSuccessAndSignalCounterNull(object[] args)
  {   
        if ( OnConnectResponseSuccess(args))
        {   return SignalCounter == 0;
        }
        return false;
    }
  
    protected override bool OnConnectResponseFailAndSignalCounterNull(object[] args)
  {   
        if ( OnConnectResponseFail(args))
        {   return SignalCounter == 0;
        }
        return false;
    }
  
    /// <summary>
    /// Reads AbortPrimaryConnection from the incoming OnAbort response. The type is not checked
    /// before the field is read.
    /// </summary>
    protected override bool OnAbort_primaryConnection(object[] args)
    {
      CallRuntimeInformation callRuntimeInformation = args[1] as CallRuntimeInformation;
      DbC.Require(this, callRuntimeInformation != null, "CallRuntimeInformation is not first object of signal parameters.");
      var nativeIfaceDataContainer =
          callRuntimeInformation.DestinationMethodParameters[0] as
              BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine.Signals.SignalParameter.FDTSignals.
                  IFdtCommunicationEventsDataContainer.Incoming.OnAbort.Response;
      return nativeIfaceDataContainer.AbortPrimaryConnection;
    }

    /// <summary>
    /// Any abort that is not for the primary connection is treated as a secondary one.
    /// </summary>
    protected override bool OnAbort_secondaryConnection(object[] args)
  {   
        return !OnAbort_primaryConnection(args);
    }
  
    /// <summary>
    /// Reads the outgoing Abort request rather than a response. True only when it aborts the
    /// primary connection and exactly one connection exists, so a primary abort with 2 connections
    /// gives false.
    /// </summary>
    protected override bool Abort_primaryConnectionAndConnectionCounter_isOne(object[] args)
  {   
        CallRuntimeInformation callRuntimeInformation = args[1] as CallRuntimeInformation;
            DbC.Require(this, callRuntimeInformation != null, "CallRuntimeInformation is not first object of signal parameters.");
          BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine.Signals.SignalParameter.FDTSignals.IFdtCommunicationDataContainer.Outgoing.Abort.Request abortReq = callRuntimeInformation.DestinationMethodParameters[0] as BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine.Signals.SignalParameter.FDTSignals.IFdtCommunicationDataContainer.Outgoing.Abort.Request;
            if (abortReq.AbortPrimaryConnection)
        {
            return (_communicationManager.NumberOfConnections == 1);
        }
        return false;                        
    }

    protected override void IFdtCommunicationEvents_Incoming_OnConnectResponse_Request(object[] args)
  {   
      SignalSplitter.IFdtCommunicationEvents_Incoming_OnConnectResponse_Request(GetCallIdentifier(args),
          GetCallRuntimeInformation(args));
    }
  
    protected override void IFdtCommunicationEvents_Incoming_OnDisconnectResponse_Request(object[] args)
  {   
      SignalSplitter.IFdtCommunicationEvents_Incoming_OnDisconnectResponse_Request(GetCallIdentifier(args),
          GetCallRuntimeInformation(args));
    }
  
    protected override void IFdtCommunicationEvents_Incoming_OnTransactionResponse_Request(object[] args)
  {   
      SignalSplitter.IFdtCommunicationEvents_Incoming_OnTransactionResponse_Request(GetCallIdentifier(args),
          GetCallRuntimeInformation(args));
    }
  
    protected override void IFdtCommunicationEvents_Incoming_OnAbort_Request(object[] args)
  {   
      SignalSplitter.IFdtCommunicationEvents_Incoming_OnAbort_Request(GetCallIdentifier(args),
          GetCallRuntimeInformation(args));
    }

    /// <summary>
    /// Passes the continue response to the splitter with the same identifier and runtime
    /// information as the other forwarders.
    /// </summary>
    protected override void InternalSignals_ContinueResponse(object[] args)
  {   
        SignalSplitter.InternalSignals_ContinueResponse(GetCallIdentifier(args), GetCallRuntimeInformation(args)); 
    }

    protected override bool SignalCounter_isNull(object[] args)
  {   
        return (SignalCounter == 0);
    }
  
    protected override bool SignalCounter_notNull(object[] args)
  {   
        return !SignalCounter_isNull(args);
    }

    /// <summary>
    /// Shared by the ReleaseCommunication and SetCommunicationResponse guards. The first
    /// destination parameter must be a boxed bool, since it is unboxed directly.
    /// </summary>
    private bool checkResponse(object[] args)
  {   
        CallRuntimeInformation callRuntimeInformation = args[1] as CallRuntimeInformation;
            DbC.Require(this, callRuntimeInformation != null, "CallRuntimeInformation is not first object of signal parameters.");
        return (bool)callRuntimeInformation.DestinationMethodParameters[0];
    }

    /// <summary>
    /// These guards query the communication manager on each call, so the count is never cached
    /// here.
    /// </summary>
    protected override bool ConnectionCounter_isOne(object[] args)
  {   
        return (_communicationManager.NumberOfConnections == 1);
    }
  
    /// <summary>
    /// SignalCounter is checked first. A nonzero counter returns false without consulting the
    /// manager.
    /// </summary>
    protected override bool ConnectionCounter_isOneAndSignalCounterNull(object[] args)
  {   
        if ( SignalCounter == 0)
        {   return _communicationManager.NumberOfConnections == 1;
        }
        return false;
    }
  
    protected override bool ConnectionCounter_greaterOne(object[] args)
  {   
        return (_communicationManager.NumberOfConnections>1);
    }

    /// <summary>
    /// The counter is decremented before the check. Going from 0 to -1 reports a DbC failure naming
    /// the signal, but the decrement is not undone.
    /// </summary>
    protected override void Decrement(object[] args)
  {
        SignalCounter--;

        if (SignalCounter < 0)
            DbC.Fail(this, "Online DTM statemachine signalcounter became negative: " +
                                             (string)GetCallRuntimeInformation(args).DTMStateMachineSignal,null);
    }
  
    protected override void Increment(object[] args)
  {   
        SignalCounter++;
    }
  
    /// <summary>
    /// Delegates to the base class's InternalEnqueueSignalProcessing with the unchanged args.
    /// </summary>
    protected override void enque_signal_processing(object[] args)
  {   
        InternalEnqueueSignalProcessing(args);
    }
  
    /// <summary>
    /// Breaks into the debugger when DbC allows it, then always throws, so a transition into the
    /// fatal error state ends the current SendAndExecute with a HostException.
    /// </summary>
    protected override void ExceptionFatalError(object[] args)
  {   
        DbC.BreakIntoDebugger();

        throw new HostException("Fatal Error ->FatalError Statemachine");
    }
  
    /// <summary>
    /// Hands the signal id and the full args to the EnqueueInPendingQueueEvent subscriber. The id
    /// is read from the runtime information, not from the event that triggered this action.
    /// </summary>
    protected override void EnqueInPendingQueue(object[] args)
  {   
        CallRuntimeInformation callRuntimeInformation = args[1] as CallRuntimeInformation;
            DbC.Require(this, callRuntimeInformation != null, "CallRuntimeInformation is not first object of signal parameters.");
            EnqueueInPendingQueueEvent((int)callRuntimeInformation.DTMStateMachineSignal, args); 
    }
  
    /// <summary>
    /// Keeps the args under the internal Processing signal id in StoredStateMachineEvent, replacing
    /// any earlier stored event. RemoveSignal clears it again.
    /// </summary>
    protected override void StoreSignal(object[] args)
  {   
        StoredStateMachineEvent = new StateMachineEvent((int)BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine.Signals.InternalSignals.DTMStatemachine.Processing, args);
    }
  
    protected override void RemoveSignal(object[] args)
  {   
        StoredStateMachineEvent = null;
    }
  
    /// <summary>
    /// Each normal substate sets Normal to true and raises ProcessPendingQueueEvent. Each
    /// processing substate sets Normal to false. Only this entry tests for a subscriber before
    /// raising the event.
    /// </summary>
    protected override void Entryconfigured_normal()
  {   
        Normal = true;
        if (ProcessPendingQueueEvent != null)
            ProcessPendingQueueEvent();  
    }
  
    protected override void EntrySetCommunicationProcessing_configured()
  {   
        Normal = false;
    }
  
    /// <summary>
    /// Raised directly, so a subscriber is needed by the time the machine reaches
    /// communication_set.
    /// </summary>
    protected override void EntrycommunicationSet_normal()
  {   
        Normal = true;
        ProcessPendingQueueEvent(); 
    }
  
    protected override void EntryConnectRequestProcessing_communication_set()
  {   
        Normal = false;
    }
  
    protected override void EntryReleaseCommunicationProcessing_communication_set()
  {   
        Normal = false;
    }
  
    protected override void Entrygoing_online_normal()
  {   
        Normal = true;
        ProcessPendingQueueEvent(); 
    }
  
    protected override void EntryOnConnectResponseProcessing_going_online()
  {   
        Normal = false;
    }
  
    protected override void Entryonline_normal()
  {   
        Normal = true;
        ProcessPendingQueueEvent(); 
    }
  
    protected override void EntryDisconnectRequestProcessing_online()
  {   
        Normal = false;
    }
  
    protected override void EntryOnAbortProcessing_online()
  {   
        Normal = false;
    }
  
    protected override void EntryAbortProcessing_online()
  {   
        Normal = false;
    }
  
    protected override void Entrygoing_offline_normal()
  {   
        Normal = true;
        ProcessPendingQueueEvent(); 
    }
  
    protected override void EntryOnDisconnectResponseProcessing_going_offline()
  {   
        Normal = false;
    }

    /// <summary>
    /// Current state
    /// </summary>
    public string CurrentState
    {
        // The numeric state id is shown through the StateID enum's name. This text appears in
        // trace output and in the unsupported-event message.
        get { return ((StateID)CurrentStateID).ToString(); }
    }

    public string InstanceName()
    {
        // No instance name is provided for this machine.
        return null;
    }

    public string ContextInfo()
    {
        // Produces diagnostic text such as "State: X; Connections: 2; OnlineSignalCount: 1". It
        // needs the communication manager to be set.
        string ret = "State: " + CurrentState +"; "+
                     "Connections: " + _communicationManager.NumberOfConnections+"; "+
                     "OnlineSignalCount: "+SignalCounter;

        return ret;

    }
    #endregion
  }
}

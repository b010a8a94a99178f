/*
 * Runs a DTM's main state machine in step with an online state machine. Each signal is queued,
 * executed here, and then sent to the online machine. If neither machine accepts it, it is either
 * answered with a default response or parked in a pending queue. Nested calls only queue their
 * event, and the outermost call drains RunningQueue while ExecuteFlag is cleared. Transition
 * actions forward requests to the SignalSplitter, and response guards combine the call's boolean
 * result with the splitter's outstanding-signal counter. Entry actions set Normal and, in stable
 * states, drain the pending queue. Entering or leaving the online state runs a coroutine sequence
 * that notifies the frame application, and once a fatal-error request has been seen, later signals
 * go to the linked fatal-error machine.
 */
using System;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine.Signals;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.FDTOutgoingCallAdapter;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Types;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Types.Interfaces;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.AsynchronousExecution.Implementation;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Infrastructure.Logging;
using BrinoLin.Services.Extension.Fdt.Topology;
using PrireLin.Infrastructure.Exceptions;

namespace BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine
{
  /// <summary>
  /// The generated base class calls the protected overrides below as transition actions, guards and
  /// entry/exit actions. The public members are the entry points used by the host.
  /// </summary>
  internal sealed class DTMStateMachine : DTMStateMachineBase, IInstanceInfo
  {
    /// <summary>
    /// Set only by linkErrorStatemachine. Once _fatalError is true, SendAndExecute hands every
    /// signal to this machine, so it has to be linked before a fatal-error request can arrive.
    /// </summary>
    private DTMFatalErrorStateMachine _dtmFatalErrorStateMachine;
    /// <summary>
    /// Starts false and becomes true in ApplicationLifetimeManager_FatalError_Request. Nothing here
    /// sets it back. SendAndExecute reads it only once, on entry.
    /// </summary>
    private bool _fatalError;
    /// <summary>
    /// Receives every event right after this machine has run it. Its Normal flag, together with
    /// this machine's, decides between a default response and deferral.
    /// </summary>
    private readonly DTMStateMachineOnline _dtmStateMachineOnline;
    /// <summary>
    /// Used only by the online-state sequence. It must be set through SetFdtOutgoingCallAdapter
    /// before the online state is entered.
    /// </summary>
    private FdtOutgoingCallAdapter _fdtOutgoingCallAdapter;
    /// <summary>
    /// Domain given to the SequenceContexts created on online entry and exit. For example, the
    /// system tag "TT1" gives "TT1.FdtHost.DTMStateMachine".
    /// </summary>
    private readonly string _sequenceDomain;
    /// <summary>
    /// Holds events that neither machine accepted while at least one of them was outside a Normal
    /// state. The queue is drained by ProcessPendingQueue.
    /// </summary>
    private readonly EventQueue _pendingQueue;

    /// <summary>
    /// The constructor
    /// </summary>
    internal DTMStateMachine(SignalSplitter splitter, DTMStateMachineOnline onlineMachine, HostRuntimeInformation runtimeInfo)
      : base(splitter)
    {
      // Only splitter is checked. onlineMachine and runtimeInfo are dereferenced right below, so
      // callers must not pass null for them either.
      DbC.RequireParameterNotNull(this, splitter);

      _dtmFatalErrorStateMachine = null;

      _dtmStateMachineOnline = onlineMachine;
      _pendingQueue = new EventQueue();
      // These subscriptions let the online machine trigger a drain of this machine's pending
      // queue, or add deferred events to it. Either way, retries go back through this class's
      // SendAndExecute.
      onlineMachine.ProcessPendingQueueEvent += ProcessPendingQueue;
      onlineMachine.EnqueueInPendingQueueEvent += EnqueueInPendingQueue;

      _sequenceDomain = runtimeInfo.DtmReference.SystemTag + ".FdtHost.DTMStateMachine";
    }

    public void SetFdtOutgoingCallAdapter(FdtOutgoingCallAdapter adapter)
    {
      _fdtOutgoingCallAdapter = adapter;
    }

    /// <summary>
    /// Executes a signal. The parameters of the signal are stored in CallRuntimeInformation object inside the args
    /// </summary>
    protected internal override CoDIAException SendAndExecute(int eventId, params object[] args)
    {
      // Expected layout: args[0] is the call identifier, args[1] the CallRuntimeInformation, and
      // for transfer signals args[2] the calling ISignalConnector.
      DbC.RequireParameterNotNull(this, args);
      DbC.Require(this, args.Length == 2 || args.Length == 3, "Require two/three parameters, first is callIdentifier and second is callRuntimeInformation and at transfer signals callee");

      // The result stays Success unless a default response fails for some event in this drain. It
      // is also Success when the call is nested and has only queued its event.
      var codiaException = CoDIAException.Success;

      if (!_fatalError)
      {
        // The event is queued before the reentrancy check, so a nested call still gets it
        // processed, in FIFO order, by the loop that is already running.
        RunningQueue.Enqueue(new StateMachineEvent(eventId, args));

        try
        {
          // ExecuteFlag is false while an outer call is inside the loop. In that case this call
          // returns right after queueing.
          if (ExecuteFlag)
          {
            while (RunningQueue.Count > 0)
            {
              // The final success is this machine's Execute result OR'ed with the online machine's
              // outcome. Execute false with online Success gives true. Execute false with an
              // online error gives false.
              var success = true;
              // Cleared before Send/Execute, so signals raised by actions of this event are queued
              // for later iterations instead of being run recursively.
              ExecuteFlag = false;
              var tempEvent = RunningQueue.Dequeue();

              var call = GetCallRuntimeInformation(tempEvent.GetArgs());

              var stateId = CurrentState;
              var signalText = (string)call.DTMStateMachineSignal;
              // Only the log text changes here. The event ID itself is dispatched unchanged.
              if (tempEvent.EventID == InternalSignals.ContinueSequenceExecution.SignalId)
                signalText = "InternalSignals.ContinueSequenceExecution";
              LogTrace.Method.StateMachineSignalEnter(this, stateId, signalText, tempEvent.GetArgs());
              Send(tempEvent.EventID, tempEvent.GetArgs());
              success &= Execute();
              LogTrace.Method.StateMachineSignalExit(this, signalText, tempEvent.GetArgs());

              // The online machine always gets the event, even when this machine has already
              // handled it.
              var onlineResult = _dtmStateMachineOnline.SendAndExecute(tempEvent.EventID, tempEvent.GetArgs());
              success |= onlineResult == CoDIAException.Success;

              if (!success)
              {
                // When both machines are in a Normal state, the event is answered through
                // ProcessDefaultResponse. Otherwise one machine is mid-processing, so the event is
                // deferred until a stable-state entry action drains the pending queue.
                if (Normal && _dtmStateMachineOnline.Normal)
                {
                  Log.Warn(this,
                    "Signal was ignored, ProcessDefaultResponse: " + signalText + ". OnlineMachine context: " +
                    _dtmStateMachineOnline.ContextInfo());
                  Send((int)(HostSignal)InternalSignals.ProcessDefaultResponse, tempEvent.GetArgs());
                  // The outcome of the default-response transition replaces success. Only a
                  // failure here sets the returned exception.
                  success = base.Execute();
                  if (!success)
                  {
                    // The contract failure is reported, and ApplicationModuleException becomes the
                    // return value. The loop still continues with any remaining queued events.
                    DbC.Fail(this, "event in wrong state: or Guard blocks " + (StateID)CurrentStateID + ", Event: " + (string)call.DTMStateMachineSignal);
                    codiaException = new ApplicationModuleException("event in wrong state --> goto ErrorState");
                  }
                }
                else
                  EnqueueInPendingQueue(tempEvent.EventID, tempEvent.GetArgs());
              }
              // Restored after each event. The while condition then picks up any events queued
              // during it.
              ExecuteFlag = true;
            }
          }
        }
        catch (Exception exception)
        {
          // Reset so that a later call can run the loop again. Events left in RunningQueue stay
          // there and are processed by that later call.
          ExecuteFlag = true;

          // Keeps the original stack trace on the exception object before the bare throw passes it
          // on to the caller.
          ExceptionHelper.PreserveFullStackTrace(exception);
          throw;
        }
      }
      else
      {
        // On the fatal path, RunningQueue, the online machine and the pending queue are all
        // bypassed.
        codiaException = _dtmFatalErrorStateMachine.SendAndExecute(eventId, args);
      }
      return codiaException;
    }

    /// <summary>
    /// Wraps a call coming from another signal connector into a transfer signal and runs it with
    /// the caller as a third argument.
    /// </summary>
    public void SendAndExecuteTransfer(int identifier, CallRuntimeInformation call, ISignalConnector caller)
    {
      DbC.RequireParameterNotNull(this, caller);

      HostSignal signal;

      // Signals whose interface type is one of five InternalSignals groups are replaced by the
      // matching DTMStatemachine.Transfer* signal. For example, a Parameter-group signal becomes
      // TransferToParameter. Any other signal is sent unchanged.
      if (call.DTMStateMachineSignal.GetInterfaceType() == typeof(InternalSignals.Configuration))
        signal = InternalSignals.DTMStatemachine.TransferToConfiguration;
      else if (call.DTMStateMachineSignal.GetInterfaceType() == typeof(InternalSignals.UserInteraction))
        signal = InternalSignals.DTMStatemachine.TransferToUserInteraction;
      else if (call.DTMStateMachineSignal.GetInterfaceType() == typeof(InternalSignals.Parameter))
        signal = InternalSignals.DTMStatemachine.TransferToParameter;
      else if (call.DTMStateMachineSignal.GetInterfaceType() == typeof(InternalSignals.Function))
        signal = InternalSignals.DTMStatemachine.TransferToFunction;
      else if (call.DTMStateMachineSignal.GetInterfaceType() == typeof(InternalSignals.ApplicationLifetimeManager))
        signal = InternalSignals.DTMStatemachine.TransferToApplicationLifetimeManager;
      else
        signal = call.DTMStateMachineSignal;

      // Passing three arguments satisfies the length check in SendAndExecute. It also places
      // caller at args[2], where the Transfer* handlers read it.
      SendAndExecute((int)signal, identifier, call, caller);
    }

    /// <summary>
    /// Must be called before a fatal-error request is processed, because SendAndExecute then
    /// dereferences this machine.
    /// </summary>
    public void linkErrorStatemachine(DTMFatalErrorStateMachine errorStatemachine)
    {
      _dtmFatalErrorStateMachine = errorStatemachine;
    }

    #region SignalSplitter

    /// <summary>
    /// Each request action takes the call identifier and CallRuntimeInformation from args and
    /// forwards them to the matching SignalSplitter method. The splitter is the component that
    /// actually issues the request.
    /// </summary>
    protected override void IPersistXXX_InitNew_Request(object[] args) { SignalSplitter.IPersistXXX_InitNew_Request(GetCallIdentifier(args), GetCallRuntimeInformation(args)); }
    protected override void IPersistXXX_Load_Request(object[] args) { SignalSplitter.IPersistXXX_Load_Request(GetCallIdentifier(args), GetCallRuntimeInformation(args)); }
    protected override void IPersistXXX_GetSizeMax_Request(object[] args) { SignalSplitter.IPersistXXX_GetSizeMax_Request(GetCallIdentifier(args), GetCallRuntimeInformation(args)); }
    protected override void IPersistXXX_Save_Request(object[] args) { SignalSplitter.IPersistXXX_Save_Request(GetCallIdentifier(args), GetCallRuntimeInformation(args)); }

    protected override void IDtm_Environment_Request(object[] args) { SignalSplitter.IDtm_Environment_Request(GetCallIdentifier(args), GetCallRuntimeInformation(args)); }

    /// <summary>
    /// Both guards require the splitter counter to be zero. With a true result and counter 0 only
    /// Success fires. With a false result and counter 0 only Fail fires. With any nonzero counter
    /// neither fires, and the event counts as not handled here.
    /// </summary>
    protected override bool EnvironmentResponseSuccess(object[] args) { return checkResponse(args) && SignalSplitter.SignalCounter == 0; }
    protected override bool EnvironmentResponseFail(object[] args) { return !checkResponse(args) ? SignalSplitter.SignalCounter == 0 : false; }

    protected override void IDtm_InitNew_Request(object[] args) { SignalSplitter.IDtm_InitNew_Request(GetCallIdentifier(args), GetCallRuntimeInformation(args)); }
    /// <summary>
    /// Same pairing as the environment response: the call's boolean result picks the branch, and a
    /// zero counter is needed for either.
    /// </summary>
    protected override bool InitNewResponse_Success(object[] args) { return checkResponse(args) && SignalSplitter.SignalCounter == 0; }
    protected override bool InitNewResponse_Fail(object[] args) { return !checkResponse(args) ? SignalSplitter.SignalCounter == 0 : false; }

    protected override void IDtm_Config_Request(object[] args) { SignalSplitter.IDtm_Config_Request(GetCallIdentifier(args), GetCallRuntimeInformation(args)); }
    /// <summary>
    /// Same result-and-zero-counter pairing as above, applied to the configuration response.
    /// </summary>
    protected override bool Config_Success(object[] args) { return checkResponse(args) && SignalSplitter.SignalCounter == 0; }
    protected override bool Config_Fail(object[] args) { return !checkResponse(args) ? SignalSplitter.SignalCounter == 0 : false; }

    protected override void IDtm_GetFunctions_Request(object[] args) { SignalSplitter.IDtm_GetFunctions_Request(GetCallIdentifier(args), GetCallRuntimeInformation(args)); }
    protected override void IDtm_PrivateDialogEnabled_Request(object[] args) { SignalSplitter.IDtm_PrivateDialogEnabled_Request(GetCallIdentifier(args), GetCallRuntimeInformation(args)); }
    protected override void IDtm_SetLanguage_Request(object[] args) { SignalSplitter.IDtm_SetLanguage_Request(GetCallIdentifier(args), GetCallRuntimeInformation(args)); }

    protected override void IDtm_PrepareToDelete_Request(object[] args) { SignalSplitter.IDtm_PrepareToDelete_Request(GetCallIdentifier(args), GetCallRuntimeInformation(args)); }
    /// <summary>
    /// The PrepareToDelete response uses the same result-and-zero-counter pairing.
    /// </summary>
    protected override bool PrepareToDeleteResponseSuccess(object[] args) { return checkResponse(args) && SignalSplitter.SignalCounter == 0; }
    protected override bool PrepareToDeleteResponseFail(object[] args) { return !checkResponse(args) ? SignalSplitter.SignalCounter == 0 : false; }

    protected override void IDtm_PrepareToRelease_Request(object[] args) { SignalSplitter.IDtm_PrepareToRelease_Request(GetCallIdentifier(args), GetCallRuntimeInformation(args)); }
    /// <summary>
    /// During shutdown, the request is answered at once with a positive response sent back to
    /// call.Sender. The splitter is not involved.
    /// </summary>
    protected override void IDtm_PrepareToDelete_Request_DuringShutdown(object[] args)
    {
      var identifier = GetCallIdentifier(args);
      var call = GetCallRuntimeInformation(args);

      call.Sender.Execute(identifier, call.CreateResponse(true));
    }
    /// <summary>
    /// The success guard uses the result alone, while the fail guard also needs a zero counter. A
    /// false result with counter 2 therefore fires neither guard.
    /// </summary>
    protected override bool PrepareToReleaseResponseSuccess(object[] args) { return checkResponsePrepareToRelease(args); }
    protected override bool PrepareToReleaseResponseFail(object[] args) { return !checkResponsePrepareToRelease(args) ? SignalSplitter.SignalCounter == 0 : false; }
    /// <summary>
    /// Same check as checkResponse. It reads the CallRuntimeInformation at args[1].
    /// </summary>
    private bool checkResponsePrepareToRelease(object[] args)
    {
      var currentCall = args[1] as CallRuntimeInformation;
      DbC.Require(this, currentCall != null, "CallRuntimeInformation is not first object of signal parameters.");

      // The first destination parameter must be a boxed bool, or the cast throws.
      return (bool)currentCall.DestinationMethodParameters[0];
    }

    protected override void IDtm_InvokeFunctionRequest_Request(object[] args) { SignalSplitter.IDtm_InvokeFunctionRequest_Request(GetCallIdentifier(args), GetCallRuntimeInformation(args)); }

    protected override void IDtm_SetCommunication_Request(object[] args) { SignalSplitter.IDtm_SetCommunication_Request(GetCallIdentifier(args), GetCallRuntimeInformation(args)); }
    protected override void IDtm_PrepareToReleaseCommunication_Request(object[] args) { SignalSplitter.IDtm_PrepareToReleaseCommunication_Request(GetCallIdentifier(args), GetCallRuntimeInformation(args)); }
    protected override void IDtm_ReleaseCommunication_Request(object[] args) { SignalSplitter.IDtm_ReleaseCommunication_Request(GetCallIdentifier(args), GetCallRuntimeInformation(args)); }

    /// <summary>
    /// The success guard returns the raw result and the failure guard its negation, so for
    /// ReleaseCommunication exactly one of them is true.
    /// </summary>
    protected override bool ReleaseCommunicationSuccess(object[] args) { return checkResponse(args); }
    protected override bool ReleaseCommunicationFail(object[] args) { return !checkResponse(args); }

    /// <summary>
    /// Like ReleaseCommunication, these guards ignore the signal counter, so exactly one of them is
    /// true for any response.
    /// </summary>
    protected override bool SetCommunicationResponseSuccess(object[] args) { return checkResponse(args); }
    protected override bool SetCommunicationResponseFail(object[] args) { return !checkResponse(args); }

    protected override void IDtmParameters_GetParameters_Request(object[] args) { SignalSplitter.IDtmParameters_GetParameters_Request(GetCallIdentifier(args), GetCallRuntimeInformation(args)); }
    protected override void IDtmParameters_SetParameters_Request(object[] args) { SignalSplitter.IDtmParameters_SetParameters_Request(GetCallIdentifier(args), GetCallRuntimeInformation(args)); }
    /// <summary>
    /// The incoming variants go to the splitter's Incoming_ methods rather than to the outgoing
    /// request methods.
    /// </summary>
    protected override void IDtmParameters_GetParameters_IncomingRequest(object[] args) { SignalSplitter.IDtmParameters_Incoming_GetParameters_Request(GetCallIdentifier(args), GetCallRuntimeInformation(args)); }
    protected override void IDtmParameters_SetParameters_IncomingRequest(object[] args) { SignalSplitter.IDtmParameters_Incoming_SetParameters_Request(GetCallIdentifier(args), GetCallRuntimeInformation(args)); }

    protected override void IDtmChannel_GetChannels_Request(object[] args) { SignalSplitter.IDtmChannel_GetChannels_Request(GetCallIdentifier(args), GetCallRuntimeInformation(args)); }
    protected override void IDtmChannel_GetChannels_IncomingRequest(object[] args) { SignalSplitter.IDtmChannel_Incoming_GetChannels_Request(GetCallIdentifier(args), GetCallRuntimeInformation(args)); }

    protected override void IFdtCommunication_GetSupportedProtocols_Request(object[] args) { SignalSplitter.IFDtCommunication_GetSupportedProtocols_Request(GetCallIdentifier(args), GetCallRuntimeInformation(args)); }
    /// <summary>
    /// The incoming variant forwards to the same splitter method as the outgoing one above.
    /// </summary>
    protected override void IFdtCommunication_GetSupportedProtocolsIncoming_Request(object[] args) { SignalSplitter.IFDtCommunication_GetSupportedProtocols_Request(GetCallIdentifier(args), GetCallRuntimeInformation(args)); }
    protected override void IFdtCommunication_SequenceBegin_Request(object[] args) { SignalSplitter.IFdtCommunication_SequenceBegin_Request(GetCallIdentifier(args), GetCallRuntimeInformation(args)); }
    protected override void IFdtCommunication_SequenceStart_Request(object[] args) { SignalSplitter.IFdtCommunication_SequenceStart_Request(GetCallIdentifier(args), GetCallRuntimeInformation(args)); }
    protected override void IFdtCommunication_SequenceEnd_Request(object[] args) { SignalSplitter.IFdtCommunication_SequenceEnd_Request(GetCallIdentifier(args), GetCallRuntimeInformation(args)); }
    protected override void IFdtCommunication_Incoming_ConnectRequest_Request(object[] args) { SignalSplitter.IFdtCommunication_Incoming_ConnectRequest_Request(GetCallIdentifier(args), GetCallRuntimeInformation(args)); }
    protected override void IFdtCommunication_Incoming_TransactionRequest_Request(object[] args) { SignalSplitter.IFdtCommunication_Incoming_TransactionRequest_Request(GetCallIdentifier(args), GetCallRuntimeInformation(args)); }
    protected override void IFdtCommunication_Incoming_Abort_Request(object[] args) { SignalSplitter.IFdtCommunication_Incoming_Abort_Request(GetCallIdentifier(args), GetCallRuntimeInformation(args)); }
    protected override void IFdtCommunication_Incoming_DisconnectRequest_Request(object[] args) { SignalSplitter.IFdtCommunication_Incoming_DisconnectRequest_Request(GetCallIdentifier(args), GetCallRuntimeInformation(args)); }

    /// <summary>
    /// Outgoing communication events are forwarded in the same way as the requests.
    /// </summary>
    protected override void IFdtCommunicationEvents_Outgoing_OnTransactionResponse_Request(object[] args) { SignalSplitter.IFdtCommunicationEvents_Outgoing_OnTransactionResponse_Request(GetCallIdentifier(args), GetCallRuntimeInformation(args)); }
    protected override void IFdtCommunicationEvents_Outgoing_OnConnectResponse_Request(object[] args) { SignalSplitter.IFdtCommunicationEvents_Outgoing_OnConnectResponse_Request(GetCallIdentifier(args), GetCallRuntimeInformation(args)); }
    protected override void IFdtCommunicationEvents_Outgoing_OnDisconnectResponse_Request(object[] args) { SignalSplitter.IFdtCommunicationEvents_Outgoing_OnDisconnectResponse_Request(GetCallIdentifier(args), GetCallRuntimeInformation(args)); }
    protected override void IFdtCommunicationEvents_Outgoing_OnAbort_Request(object[] args) { SignalSplitter.IFdtCommunicationEvents_Outgoing_OnAbort_Request(GetCallIdentifier(args), GetCallRuntimeInformation(args)); }

    protected override void IDtmInformation_GetInformation_Request(object[] args) { SignalSplitter.IDtmInformation_GetInformation_Request(GetCallIdentifier(args), GetCallRuntimeInformation(args)); }

    protected override void IDtmImportExport_Import_Request(object[] args) { SignalSplitter.IDtmImportExport_Import_Request(GetCallIdentifier(args), GetCallRuntimeInformation(args)); }
    protected override void IDtmImportExport_Export_Request(object[] args) { SignalSplitter.IDtmImportExport_Export_Request(GetCallIdentifier(args), GetCallRuntimeInformation(args)); }

    protected override void IFdtChannelSubTopology_OnAddChild_Request(object[] args) { SignalSplitter.IFdtChannelSubTopology_OnAddChild_Request(GetCallIdentifier(args), GetCallRuntimeInformation(args)); }
    protected override void IFdtChannelSubTopology_OnRemoveChild_Request(object[] args) { SignalSplitter.IFdtChannelSubTopology_OnRemoveChild_Request(GetCallIdentifier(args), GetCallRuntimeInformation(args)); }
    protected override void IFdtChannelSubTopology_ValidateAddChild_Request(object[] args) { SignalSplitter.IFdtChannelSubTopology_ValidateAddChild_Request(GetCallIdentifier(args), GetCallRuntimeInformation(args)); }
    protected override void IFdtChannelSubTopology_ValidateRemoveChild_Request(object[] args) { SignalSplitter.IFdtChannelSubTopology_ValidateRemoveChild_Request(GetCallIdentifier(args), GetCallRuntimeInformation(args)); }
    protected override void IFdtChannelSubTopology_ScanRequest_Request(object[] args) { SignalSplitter.IFdtChannelSubTopology_ScanRequest_Request(GetCallIdentifier(args), GetCallRuntimeInformation(args)); }
    protected override void IFdtChannelScan_ScanRequest_Request(object[] args) { SignalSplitter.IFdtChannelScan_ScanRequest_Request(GetCallIdentifier(args), GetCallRuntimeInformation(args)); }
    protected override void IFdtChannelScan_CancelAction_Request(object[] args) { SignalSplitter.IFdtChannelScan_CancelAction_Request(GetCallIdentifier(args), GetCallRuntimeInformation(args)); }
    protected override void IFdtChannelScan_OnScanResponse_Request(object[] args) { SignalSplitter.IFdtChannelScan_OnScanResponse_Request(GetCallIdentifier(args), GetCallRuntimeInformation(args)); }

    protected override void IFdtChannelSubTopology2_SetChildrenAdresses_Request(object[] args) { SignalSplitter.IFdtChannelSubTopology2_SetChildrenAdresses_Request(GetCallIdentifier(args), GetCallRuntimeInformation(args)); }

    /// <summary>
    /// DTM event notifications are each forwarded one-to-one to the splitter method with the same
    /// name.
    /// </summary>
    protected override void IDtmEvents_OnParameterChanged_Request(object[] args) { SignalSplitter.IDtmEvents_OnParameterChanged_Request(GetCallIdentifier(args), GetCallRuntimeInformation(args)); }
    protected override void IDtmEvents_OnFunctionChanged_Request(object[] args) { SignalSplitter.IDtmEvents_OnFunctionChanged_Request(GetCallIdentifier(args), GetCallRuntimeInformation(args)); }
    protected override void IDtmEvents_OnErrorMessage_Request(object[] args) { SignalSplitter.IDtmEvents_OnErrorMessage_Request(GetCallIdentifier(args), GetCallRuntimeInformation(args)); }
    protected override void IDtmEvents_OnPreparedToRelease_Request(object[] args) { SignalSplitter.IDtmEvents_OnPreparedToRelease_Request(GetCallIdentifier(args), GetCallRuntimeInformation(args)); }
    protected override void IDtmEvents_OnApplicationClosed_Request(object[] args) { SignalSplitter.IDtmEvents_OnApplicationClosed_Request(GetCallIdentifier(args), GetCallRuntimeInformation(args)); }
    protected override void IDtmEvents_OnChannelFunctionChanged_Request(object[] args) { SignalSplitter.IDtmEvents_OnChannelFunctionChanged_Request(GetCallIdentifier(args), GetCallRuntimeInformation(args)); }
    protected override void IDtmEvents_OnInvokedFunctionFinished_Request(object[] args) { SignalSplitter.IDtmEvents_OnInvokedFunctionFinished_Request(GetCallIdentifier(args), GetCallRuntimeInformation(args)); }
    protected override void IDtmEvents_OnPrint_Request(object[] args) { SignalSplitter.IDtmEvents_OnPrint_Request(GetCallIdentifier(args), GetCallRuntimeInformation(args)); }
    protected override void IDtmEvents_OnProgress_Request(object[] args) { SignalSplitter.IDtmEvents_OnProgress_Request(GetCallIdentifier(args), GetCallRuntimeInformation(args)); }
    protected override void IDtmEvents_OnPreparedToReleaseCommunication_Request(object[] args) { SignalSplitter.IDtmEvents_OnPreparedToReleaseCommunication_Request(GetCallIdentifier(args), GetCallRuntimeInformation(args)); }

    protected override void IDtmEvents_OnScanResponse_Request(object[] args) { SignalSplitter.IDtmEvents_OnScanResponse_Request(GetCallIdentifier(args), GetCallRuntimeInformation(args)); }

    protected override void IDtmEvents_OnUploadFinished_Request(object[] args) { SignalSplitter.IDtmEvents_OnUploadFinished_Request(GetCallIdentifier(args), GetCallRuntimeInformation(args)); }
    protected override void IDtmEvents_OnDownloadFinished_Request(object[] args) { SignalSplitter.IDtmEvents_OnDownloadFinished_Request(GetCallIdentifier(args), GetCallRuntimeInformation(args)); }
    protected override void IDtmEvents_OnOnlineStateChanged_Request(object[] args) { SignalSplitter.IDtmEvents_OnOnlineStateChanged_Request(GetCallIdentifier(args), GetCallRuntimeInformation(args)); }

    protected override void IFdtEvents_OnParameterChanged_Request(object[] args) { SignalSplitter.IFdtEvents_OnParameterChanged_Request(GetCallIdentifier(args), GetCallRuntimeInformation(args)); }
    protected override void IFdtEvents_OnLockDataSet_Request(object[] args) { SignalSplitter.IFdtEvents_OnLockDataSet_Request(GetCallIdentifier(args), GetCallRuntimeInformation(args)); }
    protected override void IFdtEvents_OnUnlockDataSet_Request(object[] args) { SignalSplitter.IFdtEvents_OnUnlockDataSet_Request(GetCallIdentifier(args), GetCallRuntimeInformation(args)); }
    protected override void IFdtEvents_OnChildParameterChanged_Request(object[] args) { SignalSplitter.IFdtEvents_OnChildParameterChanged_Request(GetCallIdentifier(args), GetCallRuntimeInformation(args)); }

    /// <summary>
    /// ActiveX, channel and container requests follow the same identifier-plus-call forwarding.
    /// </summary>
    protected override void IDtmActiveXInformation_GetActiveXProgId_Request(object[] args) { SignalSplitter.IDtmActiveXInformation_GetActiveXProgId_Request(GetCallIdentifier(args), GetCallRuntimeInformation(args)); }
    protected override void IDtmActiveXInformation_GetActiveXGuid_Request(object[] args) { SignalSplitter.IDtmActiveXInformation_GetActiveXGuid_Request(GetCallIdentifier(args), GetCallRuntimeInformation(args)); }
    protected override void IFdtChannelActiveXInformation_GetChannelFunctions_Request(object[] args) { SignalSplitter.IFdtChannelActiveXInformation_GetChannelFunctions_Request(GetCallIdentifier(args), GetCallRuntimeInformation(args)); }
    protected override void IFdtChannel_GetChannelParameters_Request(object[] args) { SignalSplitter.IFdtChannel_GetChannelParameters_Request(GetCallIdentifier(args), GetCallRuntimeInformation(args)); }
    protected override void IFdtChannel_GetChannelPath_Request(object[] args) { SignalSplitter.IFdtChannel_GetChannelPath_Request(GetCallIdentifier(args), GetCallRuntimeInformation(args)); }
    protected override void IFdtChannel_SetChannelParameters_Request(object[] args) { SignalSplitter.IFdtChannel_SetChannelParameters_Request(GetCallIdentifier(args), GetCallRuntimeInformation(args)); }

    protected override void IDtmDocumentation_GetDocumentation_Request(object[] args) { SignalSplitter.IDtmDocumentation_GetDocumentation_Request(GetCallIdentifier(args), GetCallRuntimeInformation(args)); }

    protected override void Controls_GetInformation_Request(object[] args) { SignalSplitter.Controls_GetInformation_Request(GetCallIdentifier(args), GetCallRuntimeInformation(args)); }
    protected override void Controls_Open_Request(object[] args) { SignalSplitter.Controls_Open_Request(GetCallIdentifier(args), GetCallRuntimeInformation(args)); }
    protected override void Controls_Close_Request(object[] args) { SignalSplitter.Controls_Close_Request(GetCallIdentifier(args), GetCallRuntimeInformation(args)); }

    protected override void IFdtContainer_GetXmlSchemaPath_Request(object[] args) { SignalSplitter.IFdtContainer_GetXmlSchemaPath_Request(GetCallIdentifier(args), GetCallRuntimeInformation(args)); }
    protected override void IFdtContainer_LockDataSet_Request(object[] args) { SignalSplitter.IFdtContainer_LockDataSet_Request(GetCallIdentifier(args), GetCallRuntimeInformation(args)); }
    protected override void IFdtContainer_UnlockDataSet_Request(object[] args) { SignalSplitter.IFdtContainer_UnlockDataSet_Request(GetCallIdentifier(args), GetCallRuntimeInformation(args)); }
    protected override void IFdtContainer_SaveRequest_Request(object[] args) { SignalSplitter.IFdtContainer_SaveRequest_Request(GetCallIdentifier(args), GetCallRuntimeInformation(args)); }

    protected override void IFdtActiveX_OpenActiveXControlRequest_Request(object[] args) { SignalSplitter.IFdtActiveX_OpenActiveXControlRequest_Request(GetCallIdentifier(args), GetCallRuntimeInformation(args)); }
    protected override void IFdtActiveX_CloseActiveXControlRequest_Request(object[] args) { SignalSplitter.IFdtActiveX_CloseActiveXControlRequest_Request(GetCallIdentifier(args), GetCallRuntimeInformation(args)); }

    protected override void IFdtDialog_UserDialog_Request(object[] args) { SignalSplitter.IFdtDialog_UserDialog_Request(GetCallIdentifier(args), GetCallRuntimeInformation(args)); }

    protected override void IFdtTopology_CreateChild_Request(object[] args) { SignalSplitter.IFdtTopology_CreateChild_Request(GetCallIdentifier(args), GetCallRuntimeInformation(args)); }
    protected override void IFdtTopology_DeleteChild_Request(object[] args) { SignalSplitter.IFdtTopology_DeleteChild_Request(GetCallIdentifier(args), GetCallRuntimeInformation(args)); }
    protected override void IFdtTopology_GetDtmInfoList_Request(object[] args) { SignalSplitter.IFdtTopology_GetDtmInfoList_Request(GetCallIdentifier(args), GetCallRuntimeInformation(args)); }
    protected override void IFdtTopology_GetChildNodes_Request(object[] args) { SignalSplitter.IFdtTopology_GetChildNodes_Request(GetCallIdentifier(args), GetCallRuntimeInformation(args)); }
    protected override void IFdtTopology_GetParentNodes_Request(object[] args) { SignalSplitter.IFdtTopology_GetParentNodes_Request(GetCallIdentifier(args), GetCallRuntimeInformation(args)); }
    protected override void IFdtTopology_GetDtmForSystemTag_Request(object[] args) { SignalSplitter.IFdtTopology_GetDtmForSystemTag_Request(GetCallIdentifier(args), GetCallRuntimeInformation(args)); }
    protected override void IFdtTopology_ReleaseDtmForSystemTag_Request(object[] args) { SignalSplitter.IFdtTopology_ReleaseDtmForSystemTag_Request(GetCallIdentifier(args), GetCallRuntimeInformation(args)); }

    protected override void IFdtBulkData_GetInstanceRelatedPath_Request(object[] args) { SignalSplitter.IFdtBulkData_GetInstanceRelatedPath_Request(GetCallIdentifier(args), GetCallRuntimeInformation(args)); }
    protected override void IFdtBulkData_GetProjectRelatedPath_Request(object[] args) { SignalSplitter.IFdtBulkData_GetProjectRelatedPath_Request(GetCallIdentifier(args), GetCallRuntimeInformation(args)); }

    protected override void IDtmAuditTrailEvents_OnStartTransaction_Request(object[] args) { SignalSplitter.IDtmAuditTrailEvents_OnStartTransaction_Request(GetCallIdentifier(args), GetCallRuntimeInformation(args)); }
    protected override void IDtmAuditTrailEvents_OnEndTransaction_Request(object[] args) { SignalSplitter.IDtmAuditTrailEvents_OnEndTransaction_Request(GetCallIdentifier(args), GetCallRuntimeInformation(args)); }
    protected override void IDtmAuditTrailEvents_OnAuditTrailEvent_Request(object[] args) { SignalSplitter.IDtmAuditTrailEvents_OnAuditTrailEvent_Request(GetCallIdentifier(args), GetCallRuntimeInformation(args)); }

    protected override void IDtmDiagnosis_Verify_Request(object[] args) { SignalSplitter.IDtmDiagnosis_Verify_Request(GetCallIdentifier(args), GetCallRuntimeInformation(args)); }
    protected override void IDtmDiagnosis_Compare_Request(object[] args) { SignalSplitter.IDtmDiagnosis_Compare_Request(GetCallIdentifier(args), GetCallRuntimeInformation(args)); }
    protected override void IDtmDiagnosis_InitCompare_Request(object[] args) { SignalSplitter.IDtmDiagnosis_InitCompare_Request(GetCallIdentifier(args), GetCallRuntimeInformation(args)); }
    protected override void IDtmDiagnosis_ReleaseCompare_Request(object[] args) { SignalSplitter.IDtmDiagnosis_ReleaseCompare_Request(GetCallIdentifier(args), GetCallRuntimeInformation(args)); }
    protected override void IDtmOnlineDiagnosis_Compare_Request(object[] args) { SignalSplitter.IDtmOnlineDiagnosis_Compare_Request(GetCallIdentifier(args), GetCallRuntimeInformation(args)); }
    protected override void IDtmOnlineDiagnosis_GetDeviceStatus_Request(object[] args) { SignalSplitter.IDtmOnlineDiagnosis_GetDeviceStatus_Request(GetCallIdentifier(args), GetCallRuntimeInformation(args)); }

    protected override void IDtmOnlineParameter_UploadRequest_Request(object[] args) { SignalSplitter.IDtmOnlineParameter_UploadRequest_Request(GetCallIdentifier(args), GetCallRuntimeInformation(args)); }
    protected override void IDtmOnlineParameter_DownloadRequest_Request(object[] args) { SignalSplitter.IDtmOnlineParameter_DownloadRequest_Request(GetCallIdentifier(args), GetCallRuntimeInformation(args)); }
    protected override void IDtmOnlineParameter_CancelAction_Request(object[] args) { SignalSplitter.IDtmOnlineParameter_CancelAction_Request(GetCallIdentifier(args), GetCallRuntimeInformation(args)); }

    /// <summary>
    /// Continues whatever the splitter is waiting on for this call.
    /// </summary>
    protected override void InternalSignals_ContinueResponse(object[] args) { SignalSplitter.InternalSignals_ContinueResponse(GetCallIdentifier(args), GetCallRuntimeInformation(args)); }

    protected override void ApplicationLifetimeManager_Dirty_Request(object[] args) { SignalSplitter.ApplicationLifetimeManager_Dirty_Request(GetCallIdentifier(args), GetCallRuntimeInformation(args)); }

    /// <summary>
    /// The state machine calls this action on a fatal-error request.
    /// </summary>
    protected override void ApplicationLifetimeManager_FatalError_Request(object[] args)
    {
      // Set before forwarding, so any SendAndExecute made from now on, including nested ones, goes
      // to the fatal-error machine. The loop already running still finishes its queued events
      // here.
      _fatalError = true;
      SignalSplitter.ApplicationLifetimeManager_FatalError_Request(GetCallIdentifier(args), GetCallRuntimeInformation(args));
    }

    /// <summary>
    /// The GetDtmType response is handled like any continue response.
    /// </summary>
    protected override void InternalSignals_Managers_Configuration_GetDtmType_Response(object[] args) { InternalSignals_ContinueResponse(args); }
    /// <summary>
    /// This is the action behind the ProcessDefaultResponse signal that SendAndExecute sends for
    /// unhandled events.
    /// </summary>
    protected override void InternalSignals_ProcessDefaultResponse(object[] args) { SignalSplitter.InternalSignal_ProcessDefaultResponse(GetCallIdentifier(args), GetCallRuntimeInformation(args)); }

    protected override void InternalSignals_DirectExecution_Incoming_ExecuteDirect(object[] args) { SignalSplitter.InternalSignals_DirectExecution_Incoming_ExecuteDirect(GetCallIdentifier(args), GetCallRuntimeInformation(args)); }
    protected override void InternalSignals_DirectExecution_Outgoing_ExecuteDirect(object[] args) { SignalSplitter.InternalSignals_DirectExecution_Outgoing_ExecuteDirect(GetCallIdentifier(args), GetCallRuntimeInformation(args)); }

    protected override void IDtmSingleDeviceDataAccess_ItemListRequest_Request(object[] args) { SignalSplitter.IDtmSingleDeviceDataAccess_ItemListRequest_Request(GetCallIdentifier(args), GetCallRuntimeInformation(args)); }

    protected override void IDtmSingleDeviceDataAccess_ReadRequest_Request(object[] args) { SignalSplitter.IDtmSingleDeviceDataAccess_ReadRequest_Request(GetCallIdentifier(args), GetCallRuntimeInformation(args)); }
    protected override void IDtmSingleDeviceDataAccess_WriteRequest_Request(object[] args) { SignalSplitter.IDtmSingleDeviceDataAccess_WriteRequest_Request(GetCallIdentifier(args), GetCallRuntimeInformation(args)); }

    protected override void IDtmSingleDeviceDataAccessEvents_OnItemListResponse_Request(object[] args) { SignalSplitter.IDtmSingleDeviceDataAccessEvents_OnItemListResponse_Request(GetCallIdentifier(args), GetCallRuntimeInformation(args)); }
    protected override void IDtmSingleDeviceDataAccessEvents_OnReadResponse_Request(object[] args) { SignalSplitter.IDtmSingleDeviceDataAccessEvents_OnReadResponse_Request(GetCallIdentifier(args), GetCallRuntimeInformation(args)); }
    protected override void IDtmSingleDeviceDataAccessEvents_OnWriteResponse_Request(object[] args) { SignalSplitter.IDtmSingleDeviceDataAccessEvents_OnWriteResponse_Request(GetCallIdentifier(args), GetCallRuntimeInformation(args)); }

    /// <summary>
    /// The counter guards let transitions branch on whether any splitter sub-signals are still
    /// outstanding.
    /// </summary>
    protected override bool SignalCounter_isNull(object[] args) { return SignalSplitter.SignalCounter == 0; }
    protected override bool SignalCounter_notNull(object[] args) { return SignalSplitter.SignalCounter != 0; }
    /// <summary>
    /// Reads the boolean outcome of the call at args[1]. A missing CallRuntimeInformation fails the
    /// contract.
    /// </summary>
    private bool checkResponse(object[] args)
    {
      var currentCall = args[1] as CallRuntimeInformation;
      DbC.Require(this, currentCall != null, "CallRuntimeInformation is not first object of signal parameters.");

      // The first destination parameter has to be a boxed bool for this cast to succeed.
      return (bool)currentCall.DestinationMethodParameters[0];
    }

    /// <summary>
    /// The counter lives on the shared SignalSplitter. The response guards above read it, so every
    /// Increment must be matched by a Decrement.
    /// </summary>
    protected override void Increment(object[] args)
    {
      SignalSplitter.SignalCounter += 1;

      var call = GetCallRuntimeInformation(args);
      Log.Debug(this, "Increment: " + (string)call.DTMStateMachineSignal);
    }

    protected override void Decrement(object[] args)
    {
      SignalSplitter.SignalCounter -= 1;

      var call = GetCallRuntimeInformation(args);
      Log.Debug(this, "Decrement: " + (string)call.DTMStateMachineSignal);

      // Checked after decrementing. A value below zero means more Decrements than Increments, and
      // it is reported by a contract failure.
      if (SignalSplitter.SignalCounter < 0)
        DbC.Fail(this, "DTM statemachine signalcounter became negative: " + (string)call.DTMStateMachineSignal);
    }

    /// <summary>
    /// The base class does the actual queueing.
    /// </summary>
    protected override void enque_signal_processing(object[] args) { InternalEnqueueSignalProcessing(args); }
    /// <summary>
    /// The exception leaves SendAndExecute through its catch block, which restores ExecuteFlag
    /// before rethrowing.
    /// </summary>
    protected override void ExceptionFatalError(object[] args) { throw new HostException("Fatal Error ->FatalError Statemachine"); }
    /// <summary>
    /// Keeps the arguments but stores them under the Processing signal ID. Only one event is kept,
    /// and a later StoreSignal overwrites it.
    /// </summary>
    protected override void StoreSignal(object[] args) { StoredStateMachineEvent = new StateMachineEvent((int)(HostSignal)InternalSignals.DTMStatemachine.Processing, args); }
    /// <summary>
    /// Clears the stored event, for example after it has been handled.
    /// </summary>
    protected override void RemoveSignal(object[] args) { StoredStateMachineEvent = null; }

    /// <summary>
    /// Retries deferred events in FIFO order. When called from an entry action while ExecuteFlag is
    /// false, each retry is only appended to RunningQueue, and the running loop processes it after
    /// the current event.
    /// </summary>
    private void ProcessPendingQueue()
    {
      while (_pendingQueue.Count > 0)
      {
        var data = _pendingQueue.Dequeue();
        // An event that is still not accepted can be put back into _pendingQueue by
        // SendAndExecute.
        SendAndExecute(data.EventID, data.GetArgs());
      }
    }

    /// <summary>
    /// The Transfer* actions need the three-argument form built by SendAndExecuteTransfer, because
    /// they read the caller from args[2].
    /// </summary>
    protected override void InternalSignals_DTMStatemachine_TransferToConfiguration(object[] args)
    {
      var caller = args[2] as ISignalConnector;

      SignalSplitter.InternalSignals_DTMStatemachine_TransferToConfiguration(GetCallIdentifier(args), GetCallRuntimeInformation(args), caller);
    }

    protected override void InternalSignals_DTMStatemachine_TransferToParameter(object[] args)
    {
      var caller = args[2] as ISignalConnector;

      SignalSplitter.InternalSignals_DTMStatemachine_TransferToParameter(GetCallIdentifier(args), GetCallRuntimeInformation(args), caller);
    }

    /// <summary>
    /// Communication and topology transfers have handlers here, but SendAndExecuteTransfer's
    /// mapping does not produce them.
    /// </summary>
    protected override void InternalSignals_DTMStatemachine_TransferToCommunication(object[] args)
    {
      var caller = args[2] as ISignalConnector;

      SignalSplitter.InternalSignals_DTMStatemachine_TransferToCommunication(GetCallIdentifier(args), GetCallRuntimeInformation(args), caller);
    }

    protected override void InternalSignals_DTMStatemachine_TransferToUserInteraction(object[] args)
    {
      var caller = args[2] as ISignalConnector;

      SignalSplitter.InternalSignals_DTMStatemachine_TransferToUserInteraction(GetCallIdentifier(args), GetCallRuntimeInformation(args), caller);
    }

    protected override void InternalSignals_DTMStatemachine_TransferToFunction(object[] args)
    {
      var caller = args[2] as ISignalConnector;

      SignalSplitter.InternalSignals_DTMStatemachine_TransferToFunction(GetCallIdentifier(args), GetCallRuntimeInformation(args), caller);
    }

    protected override void InternalSignals_DTMStatemachine_TransferToTopology(object[] args)
    {
      var caller = args[2] as ISignalConnector;

      SignalSplitter.InternalSignals_DTMStatemachine_TransferToTopology(GetCallIdentifier(args), GetCallRuntimeInformation(args), caller);
    }

    protected override void InternalSignals_DTMStatemachine_TransferToApplicationLifetimeManager(object[] args)
    {
      var caller = args[2] as ISignalConnector;

      SignalSplitter.InternalSignals_DTMStatemachine_TransferToApplicationLifetimeManager(GetCallIdentifier(args), GetCallRuntimeInformation(args), caller);
    }

    protected override void InternalSignals_Function_IsApplication_Request(object[] args) { SignalSplitter.IsApplication_Request(GetCallIdentifier(args), GetCallRuntimeInformation(args)); }
    /// <summary>
    /// Entry actions set Normal true in stable states and false in processing states.
    /// SendAndExecute uses Normal to choose between a default response and deferral.
    /// </summary>
    protected override void EntryUp_normal() { Normal = true; }
    protected override void EntryUp_InitNew() { Normal = false; }
    protected override void EntryUp_Load() { Normal = false; }
    /// <summary>
    /// Stable states also drain the pending queue, because events deferred during the preceding
    /// processing state can now be accepted.
    /// </summary>
    protected override void Entrynew_created_normal()
    {
      Normal = true;
      ProcessPendingQueue();
    }
    protected override void EntryEnvironmentProcessing_new_created() { Normal = false; }
    protected override void EntryInitNew_Processing() { Normal = false; }
    protected override void Entryexisting_created_normal()
    {
      Normal = true;
      ProcessPendingQueue();
    }
    protected override void EntryEnvironmentProcessing_existing_created() { Normal = false; }
    protected override void Entrynew_enabled_normal()
    {
      Normal = true;
      ProcessPendingQueue();
    }
    protected override void EntrySequencePrepareToRelease_new_enabled() { Normal = false; }
    protected override void Entryrunning_normal()
    {
      Normal = true;
      ProcessPendingQueue();
    }
    protected override void EntryConfigProcessing_running() { Normal = false; }
    protected override void Entryconfigured_normal()
    {
      Normal = true;
      ProcessPendingQueue();
    }
    protected override void EntrySetCommunicationProcessing_configured() { Normal = false; }
    protected override void EntryPrepareToDeleteProcessing_configured() { Normal = false; }
    protected override void EntrySequencePrepareToRelease_configured() { Normal = false; }
    protected override void EntrycommunicationSetAndAbove_normal()
    {
      Normal = true;
      ProcessPendingQueue();
    }
    protected override void EntryReleaseCommunicationProcessing_communication_set() { Normal = false; }
    protected override void Entrydestroyed_normal()
    {
      Normal = true;
      ProcessPendingQueue();
    }
    protected override void EntrySequencePrepareToRelease_destroyed() { Normal = false; }
    /// <summary>
    /// Like EntryUp_normal, this sets Normal without draining. Pending events wait for another
    /// draining entry or for the online machine's drain event.
    /// </summary>
    protected override void EntryZombie() { Normal = true; }
    protected override void EntryPrepareToReleaseProcessing_new_enabled() { Normal = false; }
    protected override void EntryPrepareToReleaseProcessing_configured() { Normal = false; }
    /// <summary>
    /// Entering and leaving the online state each start a fresh notification sequence, with true
    /// and false respectively.
    /// </summary>
    protected override void EntryNormal_online() { Sequence_OnOnlineStateChanged(new SequenceContext(_sequenceDomain), true); }
    protected override void ExitNormal_online() { Sequence_OnOnlineStateChanged(new SequenceContext(_sequenceDomain), false); }

    /// <summary>
    /// Coroutine body. ExecutionPosition 0 sends the notification, and position 1 is the resumed
    /// run that only completes the sequence.
    /// </summary>
    private void Sequence_OnOnlineStateChanged_Impl_F8C23D5E(SequenceContext context, bool state)
    {
      // A negative position means the sequence was never started.
      if (context.ExecutionPosition < 0)
        throw new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.ExecutionNotStartedException();
      context.ExecutionState = SequenceContext.SequenceExecutionState.Running;

      // Any position above 1 means the sequence has already run to completion.
      if (context.ExecutionPosition > 1)
        throw new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.ExecutionFinishedException();

      if (context.ExecutionPosition != 1)
      {
        // This check can stop in the debugger when an automatic breakpoint applies to this
        // context.
        if(BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
          System.Diagnostics.Debugger.Break();

        // Notifies the frame application of the new online state, using the context's request
        // identifier and the current DTM reference. The adapter must already be set.
        _fdtOutgoingCallAdapter.FrameApplicationCallbacks.OnOnlineStateChangedRequest(null, context.RequestIdentifier, DtmReference.CurrentDtmReference, state);
        context.Yield();
        // If a response with identifier 1 is awaited, the state is written back to
        // SequenceParameters[0] so the proxy can pass it in again when the sequence resumes at
        // position 1.
        if (context.WaitForResponse(1))
        {
          context.SequenceParameters[0] = state;
          return;
        }

        // With no wait pending, the method continues straight to the finishing step in this same
        // run.
        context.BreakAfterYield = true;
      }

      if(BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
        System.Diagnostics.Debugger.Break();
      // Marking the context as Finished lets any later run report ExecutionFinishedException.
      context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
    }

    /// <summary>
    /// CoRoutine calls this entry point through SequenceFunction, and it unpacks the single boxed
    /// bool parameter.
    /// </summary>
    [SequenceImplementationFound]
    private void Sequence_OnOnlineStateChanged_Proxy_F8C23D5E(SequenceContext context)
    {
      object[] args = context.SequenceParameters;
      Sequence_OnOnlineStateChanged_Impl_F8C23D5E(context, (bool)args[0]);
    }

    /// <summary>
    /// Starts the sequence. A null context is replaced by a new one, and a disposed context is
    /// rejected so it is never reused.
    /// </summary>
    private void Sequence_OnOnlineStateChanged(SequenceContext context, bool state)
    {
      SequenceFunction sequenceFunction = Sequence_OnOnlineStateChanged_Proxy_F8C23D5E;
      if (context == null) context = new SequenceContext();

      if (context.IsDisposed()) throw new System.ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
      // Binds the proxy so that CoRoutine can call back into the body on each run.
      context.ContextInformation.SequenceFunction = sequenceFunction;
      // The state is boxed into a one-element array. The proxy reads it from index 0.
      object[] __tempSequenceParameterBoxingHelper = new object[1];
      __tempSequenceParameterBoxingHelper[0] = state;

      SequenceContext __tempSequenceParameterHelper = context;
      // Execution and any later resumption are left to CoRoutine.
      CoRoutine.ExecuteSequence(__tempSequenceParameterHelper, __tempSequenceParameterBoxingHelper);
    }
    #endregion

    /// <summary>
    /// The numeric state ID is converted to its StateID enum name. It is used in log traces and in
    /// ContextInfo.
    /// </summary>
    public string CurrentState { get { return ((StateID)CurrentStateID).ToString(); } }
    public string InstanceName()
    {
      // This implementation provides no instance name.
      return null;
    }

    public string ContextInfo()
    {
      // For example, "State: running_normal; SignalCount: 1" (the state name comes from the
      // StateID enum). The online machine's ContextInfo appears in warnings about ignored signals.
      return "State: " + CurrentState + "; SignalCount: " + SignalSplitter.SignalCounter;
    }
    /// <summary>
    /// Events queued here are retried only when ProcessPendingQueue runs. The online machine can
    /// also call this method through its event.
    /// </summary>
    private void EnqueueInPendingQueue(int signalId, object[] args)
    {
      _pendingQueue.Enqueue(new StateMachineEvent(signalId, args));
    }
  }
}

#region using

using System;

using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Infrastructure.Logging;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Types;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine.Signals;

#endregion


namespace BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine
{
  /// <summary>
  ///   Diese Klasse kapselt die State-Maschine für die DTM-Business-Object (FATAL_ERROR)
  /// </summary>
  internal sealed class DTMFatalErrorStateMachine : DTMFatalErrorStateMachineBase, IInstanceInfo
  {
    #region Constructor

    /// <summary>
    ///   Konstruktor der Klasse
    /// </summary>
    /// <param name="splitter">
    /// Referenz auf die Klasse, welche die Signale und Übergänge mit Leben füllt.
    /// </param>
    internal DTMFatalErrorStateMachine (SignalSplitterFatalError splitter)
    {
      DbC.RequireParameterNotNull(this, splitter);
      _signalSplitter = splitter;
    }

    #endregion

    #region Data

    private readonly SignalSplitterFatalError _signalSplitter;

    /// <summary>
    /// Starts as true so the outermost SendAndExecute call is the one that drives Execute.
    /// </summary>
    private Boolean _execute = true;

    #endregion

    #region Method (virtual)

    #region Action methods called from the state machine (not generated)

    /// <summary>
    /// Die angegebene Methode nimmt dafür Sorge, dass das angegebene Signal weitergeleitet wird.
    /// </summary>
    /// <returns>
    /// Ergebnis der Signalverarbeitung (immer Success).
    /// </returns>
    public BrinoLinException SendAndExecute(Int32 eventId, params Object[] args)
    {
      // This is never reassigned, so the method always returns Success. The outcome of a signal is
      // reported through the signal splitter and not through this return value.
      BrinoLinException exception = BrinoLinException.Success;
      DbC.RequireParameterNotNull(this, args);
	  // Every signal in this state machine uses the same argument layout: args[0] is the Int32
	  // call identifier and args[1] is the CallRuntimeInformation. All handlers below read these
	  // two positions.
	  DbC.Require(this, args.Length >= 2, "Require two parameters, first is callIdentifier and second is callRuntimeInformation");

      CallRuntimeInformation callRunInfo = args[1] as CallRuntimeInformation;
      // The state is read before Send and Execute run, so the enter trace records the state in
      // which the signal arrived.
      StateID currentState = (StateID)CurrentStateID;

      LogTrace.Method.StateMachineSignalEnter(this, currentState.ToString(), (string)callRunInfo.DTMStateMachineSignal, args);

      Send(eventId, args);
      // Reentrancy guard: while Execute runs, _execute is false, so a SendAndExecute call made
      // from inside a handler only queues its signal through Send and does not start a second,
      // nested Execute.
      if (_execute == true)
      {
        // Cleared before Execute and set again afterwards, so the guard covers exactly one
        // processing run.
        _execute = false;
        Boolean execute;
        try
        {
          execute = Execute();
        }
        finally
        {
          _execute = true;
        }

        // Execute returning false means no transition applied to the queued signal. The internal
        // ProcessDefaultResponse signal is then sent so the caller still receives an answer.
        if (execute == false)
        // kein lauffähiger Übergang gefunden und es kommt ein ProcessDefaultResponse
        // dann wird das Signal ProcessDefaultResponse abgearbeitet
        {
          // The original args are passed on unchanged, so the default response carries the same
          // callIdentifier and CallRuntimeInformation as the request it answers.
          Send((int)(HostSignal)InternalSignals.ProcessDefaultResponse, args);
          // The fallback run is guarded the same way as the first one, so nested calls during it
          // are only queued as well.
          _execute = false;
          try
          {
            Execute();
          }
          finally
          {
            _execute = true;
          }
        }
      }

      LogTrace.Method.StateMachineSignalExit(this, callRunInfo.DTMStateMachineSignal.Name, args);

      return exception;
    }
    #endregion

    #region Action methods entered from the state machine

    /// <summary>
    /// Process default response 
    /// </summary>
    protected override void InternalSignals_ProcessDefaultResponse (object[] args)
    {
      // Unboxing args[0] requires an exact boxed Int32. Any other type throws
      // InvalidCastException.
      Int32 callIdentifier = (Int32)args[0];
      CallRuntimeInformation runtimeInformation = args[1] as CallRuntimeInformation;

      _signalSplitter.InternalSignal_ProcessDefaultResponse(callIdentifier, runtimeInformation);
    }

    /// <summary>
    /// Close DTM if a close request was called
    /// </summary>
    protected override void Controls_Close_Request_FatalError (object[] args)
    {
      Int32 callIdentifier = (Int32)args[0];
      CallRuntimeInformation runtimeInformation = args[1] as CallRuntimeInformation;

      _signalSplitter.Controls_Close_Request_FatalError(callIdentifier, runtimeInformation);
    }

    /// <summary>
    /// Try to release the communication
    /// </summary>
    protected override void IDtm_PrepareToReleaseCommunication_Request_FatalError(object[] args)
    {
      Int32 callIdentifier = (Int32)args[0];
      CallRuntimeInformation runtimeInformation = args[1] as CallRuntimeInformation;

      _signalSplitter.IDtm_PrepareToReleaseCommunication_Request_FatalError(callIdentifier, runtimeInformation);
    }

    protected override void IDtm_ReleaseCommunication_Request_FatalError(object[] args)
    {
      Int32 callIdentifier = (Int32)args[0];
      CallRuntimeInformation runtimeInformation = args[1] as CallRuntimeInformation;

      _signalSplitter.IDtm_ReleaseCommunication_Request_FatalError(callIdentifier, runtimeInformation);
    }

    /// <summary>
    /// Try to stop all communication and put the DtmComHandler in STOPPED state
    /// </summary>
    protected override void IDtm_PrepareToDelete_Request_FatalError(object[] args)
    {
      Int32 callIdentifier = (Int32)args[0];
      CallRuntimeInformation runtimeInformation = args[1] as CallRuntimeInformation;

      _signalSplitter.IDtm_PrepareToDelete_Request_FatalError(callIdentifier, runtimeInformation);
    }

    /// <summary>
    /// Prepare the release of this DTM
    /// </summary>
    protected override void IDtm_PrepareToRelease_Request_FatalError(object[] args)
    {
      Int32 callIdentifier = (Int32)args[0];
      CallRuntimeInformation runtimeInformation = args[1] as CallRuntimeInformation;

      _signalSplitter.IDtm_PrepareToRelease_Request_FatalError(callIdentifier, runtimeInformation);
    }

    /// <summary>
    /// Validate child remove request
    /// </summary>
    protected override void IFdtChannelSubTopology_ValidateRemoveChild_Request_FatalError(object[] args)
    {
      Int32 callIdentifier = (Int32)args[0];
      CallRuntimeInformation runtimeInformation = args[1] as CallRuntimeInformation;

      _signalSplitter.IFdtChannelSubTopology_ValidateRemoveChild_Request_FatalError(callIdentifier, runtimeInformation);
    }

    /// <summary>
    /// Save of communication configuration
    /// </summary>
    protected override void IPersistXXX_Save_Request (object[] args)
    {
      Int32 callIdentifier = (Int32)args[0];
      CallRuntimeInformation runtimeInformation = args[1] as CallRuntimeInformation;
      // This is the only handler that checks its CallRuntimeInformation before forwarding it. A
      // missing value fails here as a contract violation.
      DbC.Require(this, null != runtimeInformation, "CallRuntimeInformation is not first object of signal parameters.");

      _signalSplitter.IPersistXXX_Save_Request(callIdentifier, runtimeInformation);
    }

    /// <summary>
    /// Continue response to a FatalError event
    /// </summary>
    protected override void InternalSignals_ContinueResponse(object[] args)
    {
      Int32 callIdentifier = (Int32)args[0];
      CallRuntimeInformation runtimeInformation = args[1] as CallRuntimeInformation;

      _signalSplitter.InternalSignals_ContinueResponse(callIdentifier, runtimeInformation);
    }

    #endregion

    #endregion

    #region IInstanceInfo Members

    /// <summary>
    /// Report current state information
    /// </summary>
    public string CurrentState
    {
      // The numeric state ID is mapped to the generated StateID enum, so the state name appears in
      // diagnostics.
      get { return ((StateID)CurrentStateID).ToString(); }
    }

    /// <summary>
    ///   Name for this instance.
    /// </summary>
    public string InstanceName ()
    {
      return null;
    }

    /// <summary>
    /// Diagnose information about the state of this instance.
    /// </summary>
    public string ContextInfo ()
    {
      // The diagnostic text consists of the current state name only, for example "State: "
      // followed by the name.
      return "State: " + CurrentState;
    }

    #endregion
  }
}

/*
 * Runs the parameter manager's work as resumable coroutine sequences. These sequences answer the
 * frame application's parameter, documentation, channel and single-device data calls, and they
 * carry out lock, unlock, save, make-persistent, up-/download and cancel steps. Each public
 * Sequence_ method stores a proxy delegate in a SequenceContext and starts it through CoRoutine.
 * The matching Impl method sends a request to the device adapter, the frame application or another
 * service, yields, and on resume pops its saved locals at the stored position. Answers to the
 * frame application go out through the outgoing call adapter, while the outcome signals go to the
 * parameter manager connector. The up-/download and cancel sequences share two tables, one from
 * invokeId to transfer handle and one from handle to waiting request identifier.
 */
namespace BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Managers.ParameterManager.StateMachine.ActionLayer
{
  using System;
  using System.Collections;
  using System.Collections.Generic;
  using System.Xml;

  using BasicDataTypes;
  using DTMBusinessObject.DTMStateMachine.Signals.SignalParameter.FDTSignals;
  using DTMBusinessObject.Managers.Configuration;
  using DTMBusinessObject.Types;
  using DTMBusinessObject.Types.Interfaces;
  using Infrastructure.AsynchronousExecution;
  using Infrastructure.AsynchronousExecution.Implementation;
  using Infrastructure.DesignByContract;
  using Infrastructure.Exceptions;
  using Infrastructure.Logging;
  using Services.Application.Communication.UploadDownloadService;
  using Services.Application.DataAccess.DataSynchronizationService;
  using DTMBusinessObject.DTMStateMachine.Signals;
  using DTMBusinessObject.FDTOutgoingCallAdapter;
  using static DTMStateMachine.Signals.FDTSignals;
  using PrireLin.DataTypes;
  using PrireLin.Infrastructure.Helper;
  using PrireLin.Services.Extensions.Fdt.Helper;
  using Services.Application.UserInteraction.FunctionExecutionService;
  using Services.Extension.Fdt.Application.DataAccess.FdtAdapterService;
  using static Services.Extension.Fdt.Implementation.Clients.Extension.Fdt.DataAccess.FdtAdapterService.FdtAdapterClientData;
  using Services.Extension.Fdt.Topology;
  using static Services.Implementation.Clients.Application.Communication.UploadDownloadService.UploadDownloadClientData;

  using AutomaticBreakpoints = Infrastructure.AsynchronousExecution.AutomaticBreakpoints;
  using FDTParametersPort = DTMStateMachine.Signals.CoDIASignals.FDTParametersPort;
  using ParentCommunicationPort = DTMStateMachine.Signals.CoDIASignals.ParentCommunicationPort;
  using IDtmParameter = DTMStateMachine.Signals.FDTSignals.IDtmParameter;
  using IDtmDocumentation = DTMStateMachine.Signals.FDTSignals.IDtmDocumentation;
  using IFdtChannel = DTMStateMachine.Signals.FDTSignals.IFdtChannel;
  using IDtmSingleDeviceDataAccess = DTMStateMachine.Signals.FDTSignals.IDtmSingleDeviceDataAccess;
  using FunctionManagerGetDocumentation = DTMStateMachine.Signals.SignalParameter.InternalSignals.ManagerManagerCommunicationDataContainer.FunctionManager.GetDocumentation;

  /// <summary>
  /// Carries out the parameter manager's actions as resumable coroutine sequences. Each public
  /// Sequence_ method starts a coroutine, and its Impl method is re-entered at the saved
  /// ExecutionPosition after every yield.
  /// </summary>
  internal class ParameterManagerActionLayer
  {
    /// <summary>
    /// Read only by LockStateChangedNotification, which sends each lock-state change to every
    /// service in this collection under one request identifier.
    /// </summary>
    private readonly DataSynchronizationProvidedServiceCollection _dataSynchronizationProvidedServices;

    /// <summary>
    /// Connector of the parameter manager state machine. Most sequences report their Succeeded or
    /// Failed signal to it when they end. It is also passed as sender or callback target in
    /// outgoing requests, so that their responses are routed back to this manager and resume the
    /// waiting sequence.
    /// </summary>
    private readonly ParameterManagerConnector _parameterManagerConnector;

    /// <summary>
    /// Outgoing path to the frame application. Direct answers to FDT calls go through its Execute,
    /// asynchronous callbacks go through FrameApplicationCallbacks, and the documentation and error
    /// dialog requests go through InternalCallbacks.
    /// </summary>
    private readonly FdtOutgoingCallAdapterBase _fdtOutgoingCallAdapter;

    /// <summary>
    /// Supplies the up-/download server and the wait sequences that Sequence_UpDownloadRequest and
    /// Sequence_CancelAction use to receive start and cancel responses in a child context.
    /// </summary>
    private readonly UploadDownloadRequiredService _uploadDownloadRequiredService;

    /// <summary>
    /// Its Server receives the device-side requests for parameters, channel parameters and
    /// single-device data access. Of these sequences, only Sequence_GetChannelParameters checks it
    /// for null before use.
    /// </summary>
    private readonly FdtAdapterRequiredService _fdtAdapterRequiredService;

    /// <summary>
    /// Target of the child sequences started by Activate and Deactivate.
    /// </summary>
    private readonly BaseSubscriptionRequiredService _baseSubscriptionRequiredService;

    /// <summary>
    /// Shared host state read by most sequences: the XmlValidation switch, the device type and
    /// frame application information, the DTM reference sent with frame requests, and the FDT tag
    /// that GetParameters and SetParameters overwrite.
    /// </summary>
    private readonly HostRuntimeInformation _hostRuntimeInformation;

    /// <summary>
    /// Set once in the constructor from the host information and the fixed "ParameterManager"
    /// suffix, and reused for every child wait context created in this class.
    /// </summary>
    private readonly string _sequenceDomainName;

    /// <summary>
    /// Maps the frame application's invokeId to the handle of the transfer it is running. An entry
    /// exists only while the transfer runs and until a cancel succeeds.
    /// </summary>
    private readonly Dictionary<string, UploadDownloadHandle> _uploadDownloadHandle =
      new Dictionary<string, UploadDownloadHandle>();

    /// <summary>
    /// Maps a transfer handle to the request identifier of the sequence waiting for that transfer
    /// to end.
    /// </summary>
    private readonly Hashtable _uploadDownloadSequence = new Hashtable();

    /// <summary>
    /// Must be set before any SetParameters, SetChannelParameters, WriteRequest or GetParameters
    /// sequence runs, because those read its user rights and states without a null check.
    /// </summary>
    internal RootDataObject ModuleDataset;

    /// <summary>
    /// Every dependency must be non-null. The DbC checks run before any field is assigned, so a
    /// failing check leaves no partly built object in use.
    /// </summary>
    internal ParameterManagerActionLayer(
      HostRuntimeInformation hostRuntimeInformation,
      FdtOutgoingCallAdapterBase fdtOutgoingCallAdapter,
      ParameterManagerConnector parameterManagerConnector,
      DataSynchronizationProvidedServiceCollection dataSynchronizationProvidedServices,
      DataAccessRequiredService dataAccessRequiredService,
      UploadDownloadRequiredService uploadDownloadRequiredService,
      FdtAdapterRequiredService fdtAdapterRequiredService,
      BaseSubscriptionRequiredService baseSubscriptionRequiredService)
    {
      DbC.RequireParameterNotNull(this, hostRuntimeInformation);
      DbC.RequireParameterNotNull(this, fdtOutgoingCallAdapter);
      DbC.RequireParameterNotNull(this, parameterManagerConnector);
      DbC.RequireParameterNotNull(this, dataSynchronizationProvidedServices);
      DbC.RequireParameterNotNull(this, dataAccessRequiredService);
      DbC.RequireParameterNotNull(this, uploadDownloadRequiredService);
      DbC.RequireParameterNotNull(this, fdtAdapterRequiredService);
      DbC.RequireParameterNotNull(this, baseSubscriptionRequiredService);
      _hostRuntimeInformation = hostRuntimeInformation;
      _fdtOutgoingCallAdapter = fdtOutgoingCallAdapter;
      _dataSynchronizationProvidedServices = dataSynchronizationProvidedServices;
      _parameterManagerConnector = parameterManagerConnector;
      _uploadDownloadRequiredService = uploadDownloadRequiredService;
      _fdtAdapterRequiredService = fdtAdapterRequiredService;
      _baseSubscriptionRequiredService = baseSubscriptionRequiredService;
      // All child contexts for up-/download waits use this domain name.
      _sequenceDomainName = HostSequenceDomainName.GetName(hostRuntimeInformation, "ParameterManager");
    }

    /// <summary>
    /// Called only from ProcessCannotExecuteError, for request signals that are neither FDT nor
    /// internal. Whatever it returns becomes the AsyncResult of the response sent to the connector.
    /// </summary>
    private AsyncResult CreateServiceResponseDataWithError()
    {
      DbC.Assert(this, false, "Unknown signal found. Cannot create error response for this signal");
      return null;
    }

    /// <summary>
    /// Both event methods only delegate to the manager connector, which raises the event itself.
    /// </summary>
    public void RaiseDeactivatedEvent()
    {
      _parameterManagerConnector.RaiseDeactivatedEvent();
    }

    public void RaiseReleasedEvent()
    {
      _parameterManagerConnector.RaiseReleasedEvent();
    }

    /// <summary>
    /// A null context starts a fresh sequence. A disposed context cannot be reused and throws.
    /// </summary>
    public void Sequence_Activate(SequenceContext context)
    {
      // The delegate points at the proxy, not at the Impl method. CoRoutine calls the proxy on the
      // first run and on every resume, and the proxy unpacks SequenceParameters into typed
      // arguments for the Impl method.
      var sequenceFunction = new SequenceFunction(Sequence_Activate_Proxy_06CAFCBC);
      if (context == null)
      {
        // A fresh context starts at position 0, so the Impl method takes its first-pass branch.
        context = new SequenceContext();
      }

      if (context.IsDisposed())
      {
        throw
          new ObjectDisposedException(
            "SequenceContext",
            "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
      }

      // The function is stored before ExecuteSequence so that CoRoutine can find the code to run
      // from the context alone. Resumes triggered later by a response rely on this.
      context.ContextInformation.SequenceFunction = sequenceFunction;
      object[] parameters = { };
      // Activate takes no arguments, so an empty parameter array is stored as the sequence
      // parameters.
      CoRoutine.ExecuteSequence(context, parameters);
    }

    /// <summary>
    /// The attribute marks the proxy as the entry point that CoRoutine invokes with the context on
    /// each run.
    /// </summary>
    [SequenceImplementationFound]
    private void Sequence_Activate_Proxy_06CAFCBC(SequenceContext context)
    {
      Sequence_Activate_Impl_06CAFCBC(context);
    }

    /// <summary>
    /// Uses only positions 0 and 1. Position 0 starts the base subscription activation as a child,
    /// and position 1 resumes after it completes and reports Activate.Succeeded.
    /// </summary>
    private void Sequence_Activate_Impl_06CAFCBC(SequenceContext context)
    {
      CallRuntimeInformation callRuntimeInformation = null;
      // The pattern here is shared by all the sequences below. A negative position means the
      // sequence never started. A position above the last WaitForResponse index means it already
      // finished. Saved locals are popped in the reverse order of the pushes before each yield.
      if (context.ExecutionPosition < 0)
      {
        throw new ExecutionNotStartedException();
      }

      // Running is set on every entry, first pass or resume. Only the final step sets Finished, so
      // a suspended sequence stays Running in between.
      context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
      if (context.ExecutionPosition != 0)
      {
        // The one local pushed before the yield is popped back on resume, which leaves the context
        // stack empty again.
        callRuntimeInformation = (CallRuntimeInformation)context.PopObject();
      }

      if (context.ExecutionPosition != 1)
      {
        if (context.ExecutionPosition > 1)
        {
          throw new ExecutionFinishedException();
        }

        // The automatic breakpoint hook runs before each step, on the first pass and again on the
        // resume side, so a debugger can stop between the steps of a sequence.
        if (AutomaticBreakpoints.ProcessAtomaticBreak(context))
        {
          System.Diagnostics.Debugger.Break();
        }

        // NewChild ties the subscription sequence to this context, so the child's completion
        // answers the wait registered at position 1.
        _baseSubscriptionRequiredService.Sequence_Activate(context.NewChild());
        context.Yield();
        // When WaitForResponse returns true, the sequence suspends. The locals are pushed so that
        // the next call, at position 1, can restore them and carry on after the yield.
        if (context.WaitForResponse(1))
        {
          context.PushObject(callRuntimeInformation);
          return;
        }

        // This is reached when the response was already there, so execution goes on without a
        // second pass.
        context.BreakAfterYield = true;
      }

      if (AutomaticBreakpoints.ProcessAtomaticBreak(context))
      {
        System.Diagnostics.Debugger.Break();
      }

      // The child's result is never read, so Activate.Succeeded is reported whatever the
      // subscription returned.
      callRuntimeInformation = new CallRuntimeInformation(ParameterManagerSequenceSignals.Activate.Succeeded);
      _parameterManagerConnector.Execute(context.RequestIdentifier, callRuntimeInformation);
      // Finished is set only after the signal has gone out, as the last action of the sequence.
      context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
    }

    public void Sequence_Deactivate(SequenceContext context)
    {
      // Same start-up as Sequence_Activate, with the Deactivate proxy as the sequence function and
      // no parameters.
      var sequenceFunction = new SequenceFunction(Sequence_Deactivate_Proxy_D13FFD70);
      if (context == null)
      {
        context = new SequenceContext();
      }

      if (context.IsDisposed())
      {
        throw
          new ObjectDisposedException(
            "SequenceContext",
            "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
      }

      context.ContextInformation.SequenceFunction = sequenceFunction;
      object[] parameters = { };
      CoRoutine.ExecuteSequence(context, parameters);
    }

    [SequenceImplementationFound]
    private void Sequence_Deactivate_Proxy_D13FFD70(SequenceContext context)
    {
      Sequence_Deactivate_Impl_D13FFD70(context);
    }

    /// <summary>
    /// Mirrors Activate: position 0 asks the base subscription to deactivate in a child context,
    /// and position 1 reports the outcome once that child has completed.
    /// </summary>
    private void Sequence_Deactivate_Impl_D13FFD70(SequenceContext context)
    {
      CallRuntimeInformation callRuntimeInformation = null;
      object[] signalParameters = null;
      if (context.ExecutionPosition < 0)
      {
        throw new ExecutionNotStartedException();
      }

      context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
      if (context.ExecutionPosition != 0)
      {
        // Popped in the reverse of the push order at the yield below, so signalParameters, which
        // was pushed last, comes off first.
        signalParameters = (object[])context.PopObject();
        callRuntimeInformation = (CallRuntimeInformation)context.PopObject();
      }

      if (context.ExecutionPosition != 1)
      {
        if (context.ExecutionPosition > 1)
        {
          throw new ExecutionFinishedException();
        }

        if (AutomaticBreakpoints.ProcessAtomaticBreak(context))
        {
          System.Diagnostics.Debugger.Break();
        }

        // The child context's completion is what resumes this sequence at position 1.
        _baseSubscriptionRequiredService.Sequence_Deactivate(context.NewChild());
        context.Yield();
        if (context.WaitForResponse(1))
        {
          context.PushObject(callRuntimeInformation);
          context.PushObject(signalParameters);
          return;
        }

        context.BreakAfterYield = true;
      }

      if (AutomaticBreakpoints.ProcessAtomaticBreak(context))
      {
        System.Diagnostics.Debugger.Break();
      }

      // Unlike the Activate signal, Deactivate.Succeeded carries an explicit success code. It is
      // sent whatever the child sequence returned.
      signalParameters = new object[] { CoDIAException.Success };
      callRuntimeInformation =
        new CallRuntimeInformation(ParameterManagerSequenceSignals.Deactivate.Succeeded, signalParameters);
      _parameterManagerConnector.Execute(context.RequestIdentifier, callRuntimeInformation);
      context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
    }

    public void Sequence_Disposing(SequenceContext context, Queue enqueuedSignals)
    {
      var sequenceFunction = new SequenceFunction(Sequence_Disposing_Proxy_BD9A28F7);
      if (context == null)
      {
        context = new SequenceContext();
      }

      if (context.IsDisposed())
      {
        throw
          new ObjectDisposedException(
            "SequenceContext",
            "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
      }

      context.ContextInformation.SequenceFunction = sequenceFunction;
      // The queue of signals still pending in the state machine is the only sequence parameter,
      // and the Impl method only counts it.
      object[] parameters = { enqueuedSignals };
      CoRoutine.ExecuteSequence(context, parameters);
    }

    [SequenceImplementationFound]
    private void Sequence_Disposing_Proxy_BD9A28F7(SequenceContext context)
    {
      object[] parameters = context.SequenceParameters;
      // The cast expects the first parameter to be the queue stored by Sequence_Disposing.
      Sequence_Disposing_Impl_BD9A28F7(context, (Queue)parameters[0]);
    }

    /// <summary>
    /// Runs in a single pass. There is no yield, so it finishes at position 0 and reports either
    /// Disposing.Succeeded or Disposing.Failed.
    /// </summary>
    private void Sequence_Disposing_Impl_BD9A28F7(SequenceContext context, Queue enqueuedSignals)
    {
      CoDIAException result;
      CallRuntimeInformation callRuntimeInformation;
      object[] signalParameters;
      if (context.ExecutionPosition < 0)
      {
        throw new ExecutionNotStartedException();
      }

      context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
      if (context.ExecutionPosition != 0)
      {
        signalParameters = (object[])context.PopObject();
        callRuntimeInformation = (CallRuntimeInformation)context.PopObject();
        result = (CoDIAException)context.PopObject();
      }

      // Because this sequence never suspends, any position above 0 means it has already run.
      if (context.ExecutionPosition > 0)
      {
        throw new ExecutionFinishedException();
      }

      if (AutomaticBreakpoints.ProcessAtomaticBreak(context))
      {
        System.Diagnostics.Debugger.Break();
      }

      result = CoDIAException.Success;
      // Any signal still queued when disposing starts makes the dispose report Failed. The queue's
      // contents are not touched.
      if (enqueuedSignals.Count > 0)
      {
        result =
          new CoDIAException("Error disposing the parameter manager state machine. Some pending signlas are not processed.");
      }

      // Example: a queue holding two signals gives Disposing.Failed with the CoDIAException as its
      // only parameter. An empty queue gives Disposing.Succeeded with no parameters.
      if (result.IsSuccess())
      {
        callRuntimeInformation =
          new CallRuntimeInformation(ParameterManagerSequenceSignals.Disposing.Succeeded);
      }
      else
      {
        HostSignal failedSignal = ParameterManagerSequenceSignals.Disposing.Failed;
        signalParameters = new object[] { result };
        callRuntimeInformation =
          new CallRuntimeInformation(failedSignal, signalParameters);
      }

      _parameterManagerConnector.Execute(context.RequestIdentifier, callRuntimeInformation);
      context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
    }

    /// <summary>
    /// Reports a signal that arrived in a state where it is not allowed. The failure message names
    /// the signal and its call identifier.
    /// </summary>
    public void ProcessCriticalError(int callIdentifier, CallRuntimeInformation call)
    {
      DbC.Fail(this, "The execution of signal is not allowed now: " + (string)call.DTMStateMachineSignal + ". Call identifier: " + callIdentifier);
    }

    /// <summary>
    /// Used when the state machine cannot start up or shut down. DbC.Fail reports the signal and
    /// its call identifier.
    /// </summary>
    public void ProcessFatalError(int callIdentifier, CallRuntimeInformation call)
    {
      DbC.Fail(this, "The parameter manager state machine cannot be initialized or shutdowned. Signal: " + (string)call.DTMStateMachineSignal + ". Call identifier: " + callIdentifier);
    }

    /// <summary>
    /// Answers a request that cannot run now. FDT and internal requests are answered through the
    /// outgoing adapter, with the call's default result when one is set and an empty response
    /// otherwise. Other request types are answered through the ISignalConnector that must be their
    /// first parameter.
    /// </summary>
    public void ProcessCannotExecuteError(int callIdentifier, CallRuntimeInformation call)
    {
      DbC.RequireParameterNotNull(this, call);
      // The Require fails for manager-type signals, and every signal handled here must be a
      // request.
      DbC.Require(
        this,
        call.DTMStateMachineSignal.GetSignalType() != HostSignalType.Managers,
        "Signal type is not supported.");
      DbC.Require(this, call.DTMStateMachineSignal is RequestSignal, "Signal type should be request.");

      CallRuntimeInformation response;
      // Manager signals were excluded above, so this branch separates FDT and internal requests
      // from the remaining service-port types.
      if ((call.DTMStateMachineSignal.GetSignalType() == HostSignalType.FDT)
          || (call.DTMStateMachineSignal.GetSignalType() == HostSignalType.Internal))
      {
        if (call.IsDefaultExecutionResultExists())
        {
          response = call.CreateResponse(call.DefaultExecutionResult);
        }
        else
        {
          response = call.CreateResponse();
        }

        _fdtOutgoingCallAdapter.Execute(callIdentifier, response);
      }
      else
      {
        // The connector must be the first destination parameter because the response is sent back
        // through it.
        DbC.Require(this, call.DestinationMethodParameters.Length > 0, "Wrong amount of signal parameters.");
        DbC.Require(
          this,
          call.DestinationMethodParameters[0] is ISignalConnector,
          "Server should support ISignalConnector");

        // This always fails an assertion. No service-port signal has an error response defined
        // here.
        AsyncResult asyncResult = CreateServiceResponseDataWithError();

        var signalConnector = call.DestinationMethodParameters[0] as ISignalConnector;
        response = call.CreateResponse(asyncResult);
        signalConnector.Execute(callIdentifier, response);
      }
    }

    /// <summary>
    /// Sends a default answer for a request that the manager did not process. FDT requests get
    /// their default result. CoDIA requests and internal Parameter requests get a HostException
    /// through RespondConnector.
    /// </summary>
    public void ProcessDefaultResponse(int id, CallRuntimeInformation call)
    {
      // Non-request signals need no answer and are dropped.
      if (!(call.DTMStateMachineSignal is RequestSignal))
      {
        return;
      }

      // A request signal of any type not listed here matches no case, so it gets no answer and
      // raises no error.
      switch (call.DTMStateMachineSignal.GetSignalType())
      {
        case HostSignalType.FDT:
          _fdtOutgoingCallAdapter.Execute(id, call.CreateResponse(call.DefaultExecutionResult));
          break;
        case HostSignalType.CoDIA:
          RespondConnector(id, call, new HostException("Request not processed by parameter manager:" + (string)call.DTMStateMachineSignal));
          break;
        case HostSignalType.Internal:
          // Internal signals of the Parameter interface get an error answer. Any other internal
          // signal reaching here is treated as a routing error and throws.
          if (call.DTMStateMachineSignal.GetInterfaceType() == typeof(InternalSignals.Parameter))
          {
            RespondConnector(id, call, new HostException("Request not processed by parameter manager:" + (string)call.DTMStateMachineSignal));
          }
          else
          {
            throw new HostException("Parameter manager internal message error:" + (string)call.DTMStateMachineSignal);
          }

          break;
      }
    }

    /// <summary>
    /// Resumes the sequence waiting on callIdentifier with the AsyncResult carried by a
    /// ContinueSequenceExecution signal. Any other signal is only logged and changes nothing.
    /// </summary>
    public void ContinueSequenceExecution(int callIdentifier, CallRuntimeInformation call)
    {
      Log.Info(this, "ContinueSequenceExecution for signal: " + (string)call.DTMStateMachineSignal);
      if (call.DTMStateMachineSignal == InternalSignals.ContinueSequenceExecution)
      {
        AsyncResult asyncResult;
        // A continue signal may arrive with no parameters or with raw values. Both are wrapped in
        // an AsyncResult with id 0, so that exactly one AsyncResult is passed on to the waiting
        // sequence.
        if (call.DestinationMethodParameters.Length < 1)
        {
          asyncResult = new AsyncResult(0);
          call.SetParams(asyncResult);
        }
        else if (!(call.DestinationMethodParameters[0] is AsyncResult))
        {
          asyncResult = new AsyncResult(0, CoDIAException.Success, call.DestinationMethodParameters);
          call.SetParams(asyncResult);
        }

        // Example: a call with the parameters AsyncResult and x is left unwrapped, because its
        // first parameter is already an AsyncResult. This length check then fails.
        DbC.Require(this, call.DestinationMethodParameters.Length == 1, "Only one destination parameter is expected.");
        DbC.Require(
          this,
          call.DestinationMethodParameters[0] is AsyncResult,
          "The parameter should be inherited from AsyncResult object.");

        var response = call.DestinationMethodParameters[0] as AsyncResult;
        // The callIdentifier selects which suspended sequence resumes, and the AsyncResult becomes
        // the execution result that the sequence reads after its yield.
        CoRoutine.ContinueSequence(callIdentifier, response);
      }
    }

    /// <summary>
    /// Passes the call unchanged to the state machine connector under the same identifier.
    /// </summary>
    public void Forward(int callIdentifier, CallRuntimeInformation call)
    {
      _parameterManagerConnector.Execute(callIdentifier, call);
    }

    /// <summary>
    /// Answers an FDT call with an empty response through the outgoing adapter.
    /// </summary>
    public void Respond(int id, CallRuntimeInformation call)
    {
      _fdtOutgoingCallAdapter.Execute(id, call.CreateResponse());
    }

    /// <summary>
    /// Answers an FDT call with one result value, such as the true or false sent by the
    /// up-/download and cancel sequences.
    /// </summary>
    public void Respond(int id, CallRuntimeInformation call, object arg)
    {
      _fdtOutgoingCallAdapter.Execute(id, call.CreateResponse(arg));
    }

    /// <summary>
    /// Answers a connector request with a success code. RespondUnlock uses this overload.
    /// </summary>
    public void RespondConnector(int id, CallRuntimeInformation call)
    {
      RespondConnector(id, call, CoDIAException.Success);
    }

    public void RespondConnector(int id, CallRuntimeInformation call, CoDIAException code)
    {
      // The response goes to the sender when one is known. Otherwise it goes to the connector that
      // must be passed as the first call parameter.
      ISignalConnector signalConnector = call.Sender;
      if (signalConnector == null)
      {
        signalConnector = call.DestinationMethodParameters[0] as ISignalConnector;
      }

      // The AsyncResult is built with the same id as the response, so the receiver can match the
      // result to its request.
      signalConnector.Execute(id, call.CreateResponse(new AsyncResult(id, code)));
    }

    // This function continues SequenceContext execution after SequenceContext.Yield() is called.
    public void Reply(int sequence, object arg)
    {
      // The success code and arg together become the execution result that the resumed sequence
      // reads.
      CoRoutine.ContinueSequence(sequence, CoDIAException.Success, arg);
    }

    /// <summary>
    /// Shorthand for the frame application callbacks used by the lock, unlock and save sequences.
    /// It is read from the adapter on each access.
    /// </summary>
    private IFrameApplicationCallbacks _Frame
    {
      get
      {
        return _fdtOutgoingCallAdapter.FrameApplicationCallbacks;
      }
    }

    public void Sequence_GetParameters(SequenceContext context, int callIdentifier, CallRuntimeInformation call)
    {
      var sequenceFunction = new SequenceFunction(Sequence_GetParameters_Proxy_49010112);
      if (context == null)
      {
        context = new SequenceContext();
      }

      if (context.IsDisposed())
      {
        throw
          new ObjectDisposedException(
            "SequenceContext",
            "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
      }

      context.ContextInformation.SequenceFunction = sequenceFunction;
      // Stored as parameters 0 and 1, the same order in which the proxy casts them back and the
      // Impl method rewrites them before suspending.
      object[] parameters = { callIdentifier, call };
      CoRoutine.ExecuteSequence(context, parameters);
    }

    [SequenceImplementationFound]
    private void Sequence_GetParameters_Proxy_49010112(SequenceContext context)
    {
      object[] parameters = context.SequenceParameters;
      Sequence_GetParameters_Impl_49010112(context, (int)parameters[0], (CallRuntimeInformation)parameters[1]);
    }

    /// <summary>
    /// Builds the DTM parameter document. The base document gets the dataset states, the device
    /// types and a device element with channel references. The device adapter then fills in its
    /// parameters during one yield, and the formatted, optionally validated document goes back to
    /// the frame application.
    /// </summary>
    private void Sequence_GetParameters_Impl_49010112(
        SequenceContext context,
        int callIdentifier,
        CallRuntimeInformation call)
    {
      XmlDocument xmlDocument = null;
      XmlElement rootElement;
      List<string> channelIdentifiers;
      DtmChannel channel = null;
      XmlElement dtmDeviceElement;
      GetParametersResponse getParametersResponse = null;
      string parameters = null;
      FdtDocumentValidator validator = null;
      CallRuntimeInformation response = null;
      DtmChannel[] channels;
      int index;
      object[] responseParameters = null;
      if (context.ExecutionPosition < 0)
      {
        throw new ExecutionNotStartedException();
      }

      context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
      if (context.ExecutionPosition != 0)
      {
        // Twelve locals are restored here in the reverse of the push order at the yield. Any
        // change to the push list must be mirrored here, or the casts pick up values of the wrong
        // type.
        responseParameters = (object[])context.PopObject();
        index = (int)context.PopObject();
        channels = (DtmChannel[])context.PopObject();
        response = (CallRuntimeInformation)context.PopObject();
        validator = (FdtDocumentValidator)context.PopObject();
        parameters = (string)context.PopObject();
        getParametersResponse = (GetParametersResponse)context.PopObject();
        dtmDeviceElement = (XmlElement)context.PopObject();
        channel = (DtmChannel)context.PopObject();
        channelIdentifiers = (List<string>)context.PopObject();
        rootElement = (XmlElement)context.PopObject();
        xmlDocument = (XmlDocument)context.PopObject();
      }

      if (context.ExecutionPosition != 1)
      {
        if (context.ExecutionPosition > 1)
        {
          throw new ExecutionFinishedException();
        }

        if (AutomaticBreakpoints.ProcessAtomaticBreak(context))
        {
          System.Diagnostics.Debugger.Break();
        }

        // The channel references list only non-dynamic channels of the device type.
        xmlDocument = DtmParameters.CreateBaseDocument();
        // The root element is kept in a local because the dataset states, the device types and the
        // device element are all attached to it.
        rootElement = xmlDocument.DocumentElement;
        channelIdentifiers = new List<string>();
        channels = _hostRuntimeInformation.DeviceTypeInformation.Channels.Channels;
        // Example: channels A, B and C where only B is dynamic give the channel references A and
        // C, in the order of the device type's channel array.
        for (index = 0; index < channels.Length; index++)
        {
          channel = channels[index];
          if (!channel.IsDynamic)
          {
            channelIdentifiers.Add(channel.Identifier);
          }
        }

        // The storage and dataset states of the module dataset go into the document's root element
        // before the device fills in its part.
        rootElement.SetAttribute(
          "storageState", "x-schema:FDTDataTypesSchema.xml", ModuleDataset.StorageState.Value);
        rootElement.SetAttribute(
          "dataSetState", "x-schema:FDTDataTypesSchema.xml", ModuleDataset.DatasetState.Value);
        // Device types are written in the form that matches the frame application's FDT version.
        _hostRuntimeInformation.DeviceTypeInformation
          .AddDeviceTypes(xmlDocument, rootElement, _hostRuntimeInformation.FrameApplicationInformation.FrameFdtVersion);
        dtmDeviceElement = DtmParameters.AppendDtmDevice(rootElement);
        DtmParameters.AppendChannelReferences(dtmDeviceElement, channelIdentifiers);
        // The device adds its parameters to dtmDeviceElement inside the same xmlDocument. The
        // document is formatted only after the response, so it holds those additions.
        _fdtAdapterRequiredService.Server.GetParametersRequest(
            context.RequestIdentifier, xmlDocument, dtmDeviceElement);
        context.Yield();
        if (context.WaitForResponse(1))
        {
          context.PushObject(xmlDocument);
          context.PushObject(rootElement);
          context.PushObject(channelIdentifiers);
          context.PushObject(channel);
          context.PushObject(dtmDeviceElement);
          context.PushObject(getParametersResponse);
          context.PushObject(parameters);
          context.PushObject(validator);
          context.PushObject(response);
          context.PushObject(channels);
          context.PushObject(index);
          context.PushObject(responseParameters);
          // The sequence parameters are written back before suspending, so the proxy hands the
          // same call identifier and call to the resumed Impl method.
          context.SequenceParameters[0] = callIdentifier;
          context.SequenceParameters[1] = call;
          return;
        }

        context.BreakAfterYield = true;
      }

      if (AutomaticBreakpoints.ProcessAtomaticBreak(context))
      {
        System.Diagnostics.Debugger.Break();
      }

      // Both success and response type are asserted first, so the as-cast below is expected to
      // find a GetParametersResponse.
      DbC.AssertResponseSuccess(this, context);
      DbC.AssertResponseType(this, context, typeof(GetParametersResponse));
      getParametersResponse = context.ExecutionResult.Result as GetParametersResponse;
      // The tag from the device response replaces the host's FDT tag on every GetParameters.
      _hostRuntimeInformation.FdtTag = getParametersResponse.Tag;
      // The document is formatted only now, after the device has added its parameters, so the
      // string holds the complete result.
      parameters = XmlDocumentFormatter.Format(xmlDocument);
      if ((_hostRuntimeInformation.XmlValidation))
      {
        validator = new FdtDocumentValidator(parameters, "x-schema:DTMParameterSchema.xml");
        // A generated document that fails the schema stops the sequence through DbC.Fail, and the
        // frame application then gets no answer.
        if (!validator.ValidationResult().IsSuccess())
        {
          DbC.Fail(this, "Validation of GetParameters failed: " + parameters);
        }
      }

      // The frame application is answered first. GetParameters.Succeeded then goes to the state
      // machine under the sequence's own request identifier, not under callIdentifier.
      CallRuntimeInformation callRuntimeInformation = call;
      responseParameters = new object[] { parameters };
      response = callRuntimeInformation.CreateResponse(responseParameters);
      _fdtOutgoingCallAdapter.Execute(callIdentifier, response);
      response = new CallRuntimeInformation(ParameterManagerSequenceSignals.GetParameters.Succeeded);
      _parameterManagerConnector.Execute(context.RequestIdentifier, response);
      context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
    }

    public void Sequence_SetParameters(SequenceContext context, int callIdentifier, CallRuntimeInformation call)
    {
      var sequenceFunction = new SequenceFunction(Sequence_SetParameters_Proxy_9958F374);
      if (context == null)
      {
        context = new SequenceContext();
      }

      if (context.IsDisposed())
      {
        throw
          new ObjectDisposedException(
            "SequenceContext",
            "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
      }

      context.ContextInformation.SequenceFunction = sequenceFunction;
      object[] parameters = { callIdentifier, call };
      CoRoutine.ExecuteSequence(context, parameters);
    }

    [SequenceImplementationFound]
    private void Sequence_SetParameters_Proxy_9958F374(SequenceContext context)
    {
      object[] parameters = context.SequenceParameters;
      Sequence_SetParameters_Impl_9958F374(context, (int)parameters[0], (CallRuntimeInformation)parameters[1]);
    }

    /// <summary>
    /// Handles a SetParameters call. The document is refused for observer users or when it fails
    /// the schema. Otherwise it is sent to the device adapter, and the device's success flag and
    /// tag decide the answer and the stored FDT tag.
    /// </summary>
    private void Sequence_SetParameters_Impl_9958F374(
        SequenceContext context,
        int callIdentifier,
        CallRuntimeInformation call)
    {
      FdtDocumentValidator validator = null;
      SetParametersResponse setParametersResponse = null;
      CallRuntimeInformation response = null;
      bool isValid = false;
      string parameters = null;
      string fdtTag = null;
      object[] responseParameters = null;
      if (context.ExecutionPosition < 0)
      {
        throw new ExecutionNotStartedException();
      }

      context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
      if (context.ExecutionPosition != 0)
      {
        responseParameters = (object[])context.PopObject();
        response = (CallRuntimeInformation)context.PopObject();
        setParametersResponse = (SetParametersResponse)context.PopObject();
        fdtTag = (string)context.PopObject();
        validator = (FdtDocumentValidator)context.PopObject();
        isValid = (bool)context.PopObject();
        parameters = (string)context.PopObject();
      }

      if (context.ExecutionPosition != 1)
      {
        if (context.ExecutionPosition > 1)
        {
          throw new ExecutionFinishedException();
        }

        if (AutomaticBreakpoints.ProcessAtomaticBreak(context))
        {
          System.Diagnostics.Debugger.Break();
        }

        DbC.RequireParameterNotNull(this, call);
        DbC.Require(this, call.DTMStateMachineSignal == IDtmParameter.Incoming.SetParameters.Request, "SetParameters.Request is expected.");
        // The call carries two strings, and only the second, the parameter document, is used
        // below.
        DbC.Require(this, call.DestinationMethodParameters.Length == 2, "Wrong amount of call parameters.");
        DbC.Require(this, call.DestinationMethodParameters[0] is string, "Wrong call parameter type.");
        DbC.Require(this, call.DestinationMethodParameters[1] is string, "Wrong call parameter type.");
        parameters = call.DestinationMethodParameters[1] as string;
        isValid = true;
        // Observer users are refused before validation runs. The dialog is started as a child
        // sequence without waiting for it.
        if (ModuleDataset.UserInformation.UserCapabilities.Value == EUserCapabilities.UCAP_OBSERVER)
        {
          isValid = false;
          Sequence_ShowError(
            context.NewChild(),
            new LocalizedStringValue(
              "DTMBusinessObject.CoDIA.DTMBusinessObject",
              "ERROR_INVALID_RIGHTS_SETPARAMETERS",
              "00000000-0003-0000-0016-000000000002",
              "Insufficient user rights to change parameters",
              "Message shown when user does not have enough rights for SetParameters()"));
        }

        // Unlike SetChannelParameters, a schema failure here only logs a warning and does not show
        // an error dialog.
        if ((_hostRuntimeInformation.XmlValidation))
        {
          validator = new FdtDocumentValidator(parameters, "x-schema:DTMParameterSchema.xml");
          if (!validator.ValidationResult().IsSuccess())
          {
            Log.Warn(this, "SetParameters document did not validate: " + parameters);
            isValid = false;
          }
        }

        // The tag stays empty unless the device answers. It is written to the host only when
        // SetParameters succeeds, so a failed attempt keeps the previous tag.
        fdtTag = string.Empty;
        // Example: an observer user with a valid document leaves isValid false. No request is
        // sent, the frame application gets false, SetParameters.Failed is signalled and the FDT
        // tag keeps its old value.
        if (isValid)
        {
          _fdtAdapterRequiredService.Server.SetParametersRequest(context.RequestIdentifier, parameters);
          context.Yield();
          if (context.WaitForResponse(1))
          {
            context.PushObject(parameters);
            context.PushObject(isValid);
            context.PushObject(validator);
            context.PushObject(fdtTag);
            context.PushObject(setParametersResponse);
            context.PushObject(response);
            context.PushObject(responseParameters);
            context.SequenceParameters[0] = callIdentifier;
            context.SequenceParameters[1] = call;
            return;
          }

          context.BreakAfterYield = true;
        }
      }

      // Here isValid means the request was sent. After the response it is replaced by the device's
      // success flag.
      if (isValid)
      {
        if (AutomaticBreakpoints.ProcessAtomaticBreak(context))
        {
          System.Diagnostics.Debugger.Break();
        }

        // Only the response type is asserted here. Success is taken from IsSuccessful on the
        // response object, not from the context's response code.
        DbC.AssertResponseType(this, context, typeof(SetParametersResponse));
        setParametersResponse = context.ExecutionResult.Result as SetParametersResponse;
        isValid = setParametersResponse.IsSuccessful();
        fdtTag = setParametersResponse.Tag;
      }

      CallRuntimeInformation callRuntimeInformation = call;
      responseParameters = new object[] { isValid };
      // The frame application's answer is the single boolean in isValid, which at this point is
      // the device's verdict or the local refusal.
      response = callRuntimeInformation.CreateResponse(responseParameters);
      _fdtOutgoingCallAdapter.Execute(callIdentifier, response);
      // The state machine gets Failed for both a local refusal and a device failure, because both
      // leave isValid false.
      if (!isValid)
      {
        response = new CallRuntimeInformation(ParameterManagerSequenceSignals.SetParameters.Failed);
      }
      else
      {
        // The FDT tag is updated only on success, after the frame application has its answer.
        _hostRuntimeInformation.FdtTag = fdtTag;
        response = new CallRuntimeInformation(ParameterManagerSequenceSignals.SetParameters.Succeeded);
      }

      _parameterManagerConnector.Execute(context.RequestIdentifier, response);
      context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
    }

    public void Sequence_GetDocumentation(SequenceContext context, int callIdentifier, CallRuntimeInformation call)
    {
      var sequenceFunction = new SequenceFunction(Sequence_GetDocumentation_Proxy_21A2ACFA);
      if (context == null)
      {
        context = new SequenceContext();
      }

      if (context.IsDisposed())
      {
        throw
          new ObjectDisposedException(
            "SequenceContext",
            "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
      }

      context.ContextInformation.SequenceFunction = sequenceFunction;
      object[] parameters = { callIdentifier, call };
      CoRoutine.ExecuteSequence(context, parameters);
    }

    [SequenceImplementationFound]
    private void Sequence_GetDocumentation_Proxy_21A2ACFA(SequenceContext context)
    {
      object[] parameters = context.SequenceParameters;
      Sequence_GetDocumentation_Impl_21A2ACFA(context, (int)parameters[0], (CallRuntimeInformation)parameters[1]);
    }

    /// <summary>
    /// Forwards the documentation request for one function call through the internal callbacks. The
    /// frame application is then answered with the documentation, or with the call's default result
    /// when the request failed.
    /// </summary>
    private void Sequence_GetDocumentation_Impl_21A2ACFA(
        SequenceContext context,
        int callIdentifier,
        CallRuntimeInformation call)
    {
      CallRuntimeInformation callResponse = null;
      IDtmDocumentationDataContainer.GetDocumentation.Request request;
      string functionCall;
      FunctionManagerGetDocumentation.Response response = null;
      object[] successParameters = null;
      object[] defaultParameters = null;
      if (context.ExecutionPosition < 0)
      {
        throw new ExecutionNotStartedException();
      }

      context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
      if (context.ExecutionPosition != 0)
      {
        defaultParameters = (object[])context.PopObject();
        successParameters = (object[])context.PopObject();
        response = (FunctionManagerGetDocumentation.Response)context.PopObject();
        functionCall = (string)context.PopObject();
        request = (IDtmDocumentationDataContainer.GetDocumentation.Request)context.PopObject();
        callResponse = (CallRuntimeInformation)context.PopObject();
      }

      if (context.ExecutionPosition != 1)
      {
        if (context.ExecutionPosition > 1)
        {
          throw new ExecutionFinishedException();
        }

        if (AutomaticBreakpoints.ProcessAtomaticBreak(context))
        {
          System.Diagnostics.Debugger.Break();
        }

        DbC.RequireParameterNotNull(this, call);
        DbC.Require(
          this,
          call.DTMStateMachineSignal == IDtmDocumentation.GetDocumentation.Request,
          "GetDocumentation.Request is expected.");
        DbC.Require(this, call.DestinationMethodParameters.Length == 1, "One call parameter is expected");
        DbC.Require(
          this,
          call.DestinationMethodParameters[0] is IDtmDocumentationDataContainer.GetDocumentation.Request,
          "Wrong call parameter type.");

        request = call.DestinationMethodParameters[0] as IDtmDocumentationDataContainer.GetDocumentation.Request;
        // Only the function call string is taken from the request and passed on.
        functionCall = request.FunctionCall;
        // This manager's connector is passed so that the documentation response is routed back to
        // this sequence.
        _fdtOutgoingCallAdapter.InternalCallbacks.GetDocumentationRequest(
          context.RequestIdentifier,
          _parameterManagerConnector,
          functionCall);
        context.Yield();
        if (context.WaitForResponse(1))
        {
          context.PushObject(callResponse);
          context.PushObject(request);
          context.PushObject(functionCall);
          context.PushObject(response);
          context.PushObject(successParameters);
          context.PushObject(defaultParameters);
          context.SequenceParameters[0] = callIdentifier;
          context.SequenceParameters[1] = call;
          return;
        }

        context.BreakAfterYield = true;
      }

      if (AutomaticBreakpoints.ProcessAtomaticBreak(context))
      {
        System.Diagnostics.Debugger.Break();
      }

      // A failed documentation request is answered with the call's default result. That default
      // must exist, or the Require fails.
      if (context.ExecutionResult.IsSuccessful())
      {
        DbC.Assert(
          this,
          context.ExecutionResult.Result is FunctionManagerGetDocumentation.Response,
          "Wrong parameter type.");

        // The documentation from the function manager's response is rewrapped into the
        // IDtmDocumentation response type that the frame application receives.
        response = (FunctionManagerGetDocumentation.Response)context.ExecutionResult.Result;
        CallRuntimeInformation callRuntimeInformation = call;
        successParameters = new object[1];
        successParameters[0] = new IDtmDocumentationDataContainer.GetDocumentation.Response(response.Documentation);
        callResponse = callRuntimeInformation.CreateResponse(successParameters);
      }
      else
      {
        DbC.Require(
          this,
          call.IsDefaultExecutionResultExists(),
          "Default GetDocumentation execution result should be defined.");

        CallRuntimeInformation callRuntimeInformation = call;
        defaultParameters = new object[] { call.DefaultExecutionResult };
        callResponse = callRuntimeInformation.CreateResponse(defaultParameters);
      }

      // The frame application is answered before the state machine hears of the outcome.
      _fdtOutgoingCallAdapter.Execute(callIdentifier, callResponse);
      // GetDocumentation.Succeeded is sent to the state machine even when the default result was
      // used.
      callResponse = new CallRuntimeInformation(ParameterManagerSequenceSignals.GetDocumentation.Succeeded);
      _parameterManagerConnector.Execute(context.RequestIdentifier, callResponse);
      context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
    }

    public void Sequence_GetChannelParameters(SequenceContext context, int callIdentifier, CallRuntimeInformation call)
    {
      var sequenceFunction = new SequenceFunction(Sequence_GetChannelParameters_Proxy_9F28BEEB);
      if (context == null)
      {
        context = new SequenceContext();
      }

      if (context.IsDisposed())
      {
        throw
          new ObjectDisposedException(
            "SequenceContext",
            "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
      }

      context.ContextInformation.SequenceFunction = sequenceFunction;
      object[] parameters = { callIdentifier, call };
      CoRoutine.ExecuteSequence(context, parameters);
    }

    [SequenceImplementationFound]
    private void Sequence_GetChannelParameters_Proxy_9F28BEEB(SequenceContext context)
    {
      object[] parameters = context.SequenceParameters;
      Sequence_GetChannelParameters_Impl_9F28BEEB(context, (int)parameters[0], (CallRuntimeInformation)parameters[1]);
    }

    /// <summary>
    /// Reads the parameters of one channel. The request's channel, parameter path and protocol id
    /// go to the device adapter together with the device type's version, name, vendor and date, and
    /// the returned document is validated and sent back.
    /// </summary>
    private void Sequence_GetChannelParameters_Impl_9F28BEEB(
        SequenceContext context,
        int callIdentifier,
        CallRuntimeInformation call)
    {
      string parametersDocument = null;
      GetChannelParameterResponse channelParameterResponse = null;
      FdtDocumentValidator validator = null;
      IFdtChannelDataContainer.GetChannelParameters.Response response = null;
      CallRuntimeInformation callResponse = null;
      DateTime deviceDate;
      IFdtChannelDataContainer.GetChannelParameters.Request request;
      DtmChannel dtmChannel;
      string parameterPath;
      string protocolId;
      GetRequestParameter getRequestParameter;
      object[] responseParameters = null;
      bool useDefaultParameters = false;
      if (context.ExecutionPosition < 0)
      {
        throw new ExecutionNotStartedException();
      }

      context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
      if (context.ExecutionPosition != 0)
      {
        responseParameters = (object[])context.PopObject();
        deviceDate = (DateTime)context.PopObject();
        callResponse = (CallRuntimeInformation)context.PopObject();
        response = (IFdtChannelDataContainer.GetChannelParameters.Response)context.PopObject();
        validator = (FdtDocumentValidator)context.PopObject();
        channelParameterResponse = (GetChannelParameterResponse)context.PopObject();
        getRequestParameter = (GetRequestParameter)context.PopObject();
        parametersDocument = (string)context.PopObject();
        protocolId = (string)context.PopObject();
        parameterPath = (string)context.PopObject();
        dtmChannel = (DtmChannel)context.PopObject();
        request = (IFdtChannelDataContainer.GetChannelParameters.Request)context.PopObject();
      }

      if (context.ExecutionPosition != 1)
      {
        if (context.ExecutionPosition > 1)
        {
          throw new ExecutionFinishedException();
        }

        if (AutomaticBreakpoints.ProcessAtomaticBreak(context))
        {
          System.Diagnostics.Debugger.Break();
        }

        DbC.RequireParameterNotNull(this, call);
        DbC.Require(
          this,
          call.DTMStateMachineSignal == IFdtChannel.GetChannelParameters.Request,
          "GetChannelParameters.Request is expected.");
        DbC.Require(this, call.DestinationMethodParameters.Length == 1, "One call parameter is expected");
        DbC.Require(
          this,
          call.DestinationMethodParameters[0] is IFdtChannelDataContainer.GetChannelParameters.Request,
          "Wrong call parameter type.");

        request = call.DestinationMethodParameters[0] as IFdtChannelDataContainer.GetChannelParameters.Request;
        // Channel, path and protocol id are copied into locals before the yield, so the resume
        // finds them among the popped values.
        dtmChannel = request.DtmChannel;
        parameterPath = request.ParameterPath;
        protocolId = request.ProtocolId;
        // Without an adapter server, a default parameter document is returned, and the sequence
        // never yields.
        if ((_fdtAdapterRequiredService == null) || (_fdtAdapterRequiredService.Server == null))
        {
          parametersDocument = DefaultReturnValues.IFdtChannel.GetChannelParameters.Parameters;
          useDefaultParameters = true;
        }
        else
        {
          string deviceVersion = _hostRuntimeInformation.DeviceTypeInformation.DeviceVersion;
          string deviceName = _hostRuntimeInformation.DeviceTypeInformation.DeviceName;
          string deviceVendor = _hostRuntimeInformation.DeviceTypeInformation.DeviceVendor;
          // The date becomes a four-digit year, a month and a day joined by hyphens under the
          // invariant culture, so the string does not depend on the machine's regional settings.
          deviceDate = _hostRuntimeInformation.DeviceTypeInformation.DeviceDate;
          getRequestParameter =
            new GetRequestParameter(parameterPath, protocolId, deviceVersion, deviceName, deviceVendor,
                                    deviceDate.ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture));
          _fdtAdapterRequiredService.Server.GetChannelParameterRequest(
            context.RequestIdentifier, dtmChannel, getRequestParameter);
          context.Yield();
          if (context.WaitForResponse(1))
          {
            context.PushObject(request);
            context.PushObject(dtmChannel);
            context.PushObject(parameterPath);
            context.PushObject(protocolId);
            context.PushObject(parametersDocument);
            context.PushObject(getRequestParameter);
            context.PushObject(channelParameterResponse);
            context.PushObject(validator);
            context.PushObject(response);
            context.PushObject(callResponse);
            context.PushObject(deviceDate);
            context.PushObject(responseParameters);
            context.SequenceParameters[0] = callIdentifier;
            context.SequenceParameters[1] = call;
            return;
          }

          context.BreakAfterYield = true;
        }
      }

      // The default document bypasses the device response, since no response was requested for it.
      if (!useDefaultParameters)
      {
        if (AutomaticBreakpoints.ProcessAtomaticBreak(context))
        {
          System.Diagnostics.Debugger.Break();
        }

        // This is a direct cast, so a result of another type throws here instead of giving null.
        channelParameterResponse = (GetChannelParameterResponse)context.ExecutionResult.Result;
        parametersDocument = channelParameterResponse.XmlDocument;
      }

      // Validation covers the default document too. Here a null schema name is passed, unlike the
      // named schema used for the full parameter document.
      if ((_hostRuntimeInformation.XmlValidation))
      {
        validator = new FdtDocumentValidator(parametersDocument, null);
        if (!validator.ValidationResult().IsSuccess())
        {
          DbC.Fail(this, "GetChannelParameters document did not validate: " + parametersDocument);
        }
      }

      response = new IFdtChannelDataContainer.GetChannelParameters.Response(parametersDocument);
      CallRuntimeInformation callRuntimeInformation = call;
      CoDIAException success = CoDIAException.Success;
      responseParameters = new object[] { response };
      // Unlike the other answers in this class, this one is created with an explicit success code
      // in front of the response object.
      callResponse = callRuntimeInformation.CreateResponse(success, responseParameters);
      _fdtOutgoingCallAdapter.Execute(callIdentifier, callResponse);
      // GetChannelParameters.Succeeded is sent on both the default-document path and the device
      // path.
      callResponse = new CallRuntimeInformation(ParameterManagerSequenceSignals.GetChannelParameters.Succeeded);
      _parameterManagerConnector.Execute(context.RequestIdentifier, callResponse);
      context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
    }

    public void Sequence_SetChannelParameters(SequenceContext context, int callIdentifier, CallRuntimeInformation call)
    {
      var sequenceFunction = new SequenceFunction(Sequence_SetChannelParameters_Proxy_744A024C);
      if (context == null)
      {
        context = new SequenceContext();
      }

      if (context.IsDisposed())
      {
        throw
          new ObjectDisposedException(
            "SequenceContext",
            "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
      }

      context.ContextInformation.SequenceFunction = sequenceFunction;
      object[] parameters = { callIdentifier, call };
      CoRoutine.ExecuteSequence(context, parameters);
    }

    [SequenceImplementationFound]
    private void Sequence_SetChannelParameters_Proxy_744A024C(SequenceContext context)
    {
      object[] parameters = context.SequenceParameters;
      Sequence_SetChannelParameters_Impl_744A024C(context, (int)parameters[0], (CallRuntimeInformation)parameters[1]);
    }

    /// <summary>
    /// Writes one channel's parameters. The rights check and the schema check can each refuse the
    /// document with their own error dialog. Only a document that passes both is sent to the device
    /// adapter, whose response code gives the boolean answer.
    /// </summary>
    private void Sequence_SetChannelParameters_Impl_744A024C(
        SequenceContext context,
        int callIdentifier,
        CallRuntimeInformation call)
    {
      CoDIAException responseCode = null;
      IFdtChannelDataContainer.SetChannelParameters.Request request = null;
      bool isValid = false;
      DtmChannel dtmChannel = null;
      string parameterPath = null;
      string protocolId = null;
      string parametersDocument = null;
      FdtDocumentValidator validator = null;
      SetRequestParameter setRequestParameter = null;
      SetChannelParameterResponse setChannelParameterResponse = null;
      IFdtChannelDataContainer.SetChannelParameters.Response response = null;
      CallRuntimeInformation callResponse = null;
      object[] responseParameters = null;
      if (context.ExecutionPosition < 0)
      {
        throw new ExecutionNotStartedException();
      }

      context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
      if (context.ExecutionPosition != 0)
      {
        // Thirteen locals come back in reverse push order. Both yield points push the same list,
        // so either resume can pop it the same way.
        responseParameters = (object[])context.PopObject();
        callResponse = (CallRuntimeInformation)context.PopObject();
        response = (IFdtChannelDataContainer.SetChannelParameters.Response)context.PopObject();
        responseCode = (CoDIAException)context.PopObject();
        setChannelParameterResponse = (SetChannelParameterResponse)context.PopObject();
        setRequestParameter = (SetRequestParameter)context.PopObject();
        validator = (FdtDocumentValidator)context.PopObject();
        parametersDocument = (string)context.PopObject();
        protocolId = (string)context.PopObject();
        parameterPath = (string)context.PopObject();
        dtmChannel = (DtmChannel)context.PopObject();
        isValid = (bool)context.PopObject();
        request = (IFdtChannelDataContainer.SetChannelParameters.Request)context.PopObject();
      }

      // Three resume points exist here. Position 1 comes back from the validation error dialog and
      // position 2 from the device-side set request. Both of them skip the request checks, so the
      // local values they use must come from the popped state.
      if (context.ExecutionPosition != 2)
      {
        // This is true only when the sequence resumes after the validation error dialog. It makes
        // that resume pass the breakpoint hook the same way as a run that did not stop.
        bool validationErrorShown = context.ExecutionPosition == 1;
        if (context.ExecutionPosition != 1)
        {
          if (context.ExecutionPosition > 2)
          {
            throw new ExecutionFinishedException();
          }

          if (AutomaticBreakpoints.ProcessAtomaticBreak(context))
          {
            System.Diagnostics.Debugger.Break();
          }

          DbC.RequireParameterNotNull(this, call);
          DbC.Require(
            this,
            call.DTMStateMachineSignal == IFdtChannel.SetChannelParameters.Request,
            "SetChannelParameters.Request is expected.");
          DbC.Require(this, call.DestinationMethodParameters.Length == 1, "One call parameter is expected");
          // The request is cast with as, and its channel, path, protocol id and document are read
          // at once.
          request = call.DestinationMethodParameters[0] as IFdtChannelDataContainer.SetChannelParameters.Request;
          isValid = true;
          dtmChannel = request.DtmChannel;
          parameterPath = request.ParameterPath;
          protocolId = request.ProtocolId;
          parametersDocument = request.Parameters;
          // The rights dialog is started but not awaited. Only the validation dialog below holds
          // the sequence until it closes.
          if (ModuleDataset.UserInformation.UserCapabilities.Value == EUserCapabilities.UCAP_OBSERVER)
          {
            isValid = false;
            Sequence_ShowError(
              context.NewChild(),
              new LocalizedStringValue(
                "DTMBusinessObject.CoDIA.DTMBusinessObject",
                "ERROR_INVALID_RIGHTS_SETCHANNELPARAMETERS",
                "00000000-0003-0000-0016-000000000001",
                "Insufficient user rights to change channel parameters",
                "Message shown when user does not have enogh rights for SetChannelParameters()"));
          }

          if (_hostRuntimeInformation.XmlValidation)
          {
            // Channel documents are validated with no schema name, as in GetChannelParameters.
            validator = new FdtDocumentValidator(parametersDocument, null);
            if (!validator.ValidationResult().IsSuccess())
            {
              isValid = false;
              Log.Warn(this, "SetChannelParameters document did not validate: " + parametersDocument);
              Sequence_ShowError(
                context.NewChild(),
                new LocalizedStringValue(
                  "DTMBusinessObject.CoDIA.DTMBusinessObject",
                  "ERROR_WORNG_XML_SETPARAMETERS",
                  "00000000-0003-0000-0016-000000000010",
                  "Unable to parse SetChannelParameters XML document",
                  "Message shown when SetChannelParameters() document does not validate"));
              // The sequence waits for the error dialog before going on, so the dialog is closed
              // before the frame application gets its answer.
              context.Yield();
              if (context.WaitForResponse(1))
              {
                context.PushObject(request);
                context.PushObject(isValid);
                context.PushObject(dtmChannel);
                context.PushObject(parameterPath);
                context.PushObject(protocolId);
                context.PushObject(parametersDocument);
                context.PushObject(validator);
                context.PushObject(setRequestParameter);
                context.PushObject(setChannelParameterResponse);
                context.PushObject(responseCode);
                context.PushObject(response);
                context.PushObject(callResponse);
                context.PushObject(responseParameters);
                context.SequenceParameters[0] = callIdentifier;
                context.SequenceParameters[1] = call;
                return;
              }

              context.BreakAfterYield = true;
              validationErrorShown = true;
            }
          }
        }

        // Example: an observer user with a document that fails validation starts two dialogs. The
        // sequence waits at position 1 for the second one, and then comes here with isValid false.
        if (validationErrorShown)
        {
          if (AutomaticBreakpoints.ProcessAtomaticBreak(context))
          {
            System.Diagnostics.Debugger.Break();
          }
        }

        // This is still false after a validation or rights failure, so the device request is
        // skipped and the frame application gets a false result without a second yield.
        if (isValid)
        {
          // Example: a non-observer user with a document that passes validation reaches here with
          // isValid true. The request is sent, and the sequence resumes at position 2.
          setRequestParameter = new SetRequestParameter(parameterPath, protocolId, parametersDocument);
          _fdtAdapterRequiredService.Server.SetChannelParameterRequest(
            context.RequestIdentifier, dtmChannel, setRequestParameter);
          context.Yield();
          if (context.WaitForResponse(2))
          {
            context.PushObject(request);
            context.PushObject(isValid);
            context.PushObject(dtmChannel);
            context.PushObject(parameterPath);
            context.PushObject(protocolId);
            context.PushObject(parametersDocument);
            context.PushObject(validator);
            context.PushObject(setRequestParameter);
            context.PushObject(setChannelParameterResponse);
            context.PushObject(responseCode);
            context.PushObject(response);
            context.PushObject(callResponse);
            context.PushObject(responseParameters);
            context.SequenceParameters[0] = callIdentifier;
            context.SequenceParameters[1] = call;
            return;
          }

          context.BreakAfterYield = true;
        }
      }

      // After a refused request, isValid stays false and no result is read from the context.
      // Reading one here would find no device response to cast.
      if (isValid)
      {
        if (AutomaticBreakpoints.ProcessAtomaticBreak(context))
        {
          System.Diagnostics.Debugger.Break();
        }

        setChannelParameterResponse = (SetChannelParameterResponse)context.ExecutionResult.Result;
        // isValid now becomes the device's verdict, so a device error turns the answer to false
        // even though the request was sent.
        responseCode = setChannelParameterResponse.ResponseCode;
        isValid = responseCode.IsSuccess();
      }

      // The boolean is wrapped in the channel response type before it is put into the answer.
      response = new IFdtChannelDataContainer.SetChannelParameters.Response(isValid);
      CallRuntimeInformation callRuntimeInformation = call;
      responseParameters = new object[] { response };
      callResponse = callRuntimeInformation.CreateResponse(responseParameters);
      _fdtOutgoingCallAdapter.Execute(callIdentifier, callResponse);
      // SetChannelParameters.Succeeded is signalled even when the frame application was answered
      // false.
      callResponse = new CallRuntimeInformation(ParameterManagerSequenceSignals.SetChannelParameters.Succeeded);
      _parameterManagerConnector.Execute(context.RequestIdentifier, callResponse);
      context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
    }

    public void Sequence_IDtmSingleDeviceDataAccess_ItemListRequest_Request(SequenceContext context, int callIdentifier, CallRuntimeInformation call)
    {
      var sequenceFunction = new SequenceFunction(Sequence_IDtmSingleDeviceDataAccess_ItemListRequest_Request_Proxy_5D236D91);
      if (context == null)
      {
        context = new SequenceContext();
      }

      if (context.IsDisposed())
      {
        throw
          new ObjectDisposedException(
            "SequenceContext",
            "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
      }

      context.ContextInformation.SequenceFunction = sequenceFunction;
      object[] parameters = { callIdentifier, call };
      CoRoutine.ExecuteSequence(context, parameters);
    }

    [SequenceImplementationFound]
    private void Sequence_IDtmSingleDeviceDataAccess_ItemListRequest_Request_Proxy_5D236D91(SequenceContext context)
    {
      object[] parameters = context.SequenceParameters;
      Sequence_IDtmSingleDeviceDataAccess_ItemListRequest_Request_Impl_5D236D91(context, (int)parameters[0], (CallRuntimeInformation)parameters[1]);
    }

    /// <summary>
    /// Handles an item list request with two answers: true at once for the call, then the item list
    /// through OnItemListResponse once the device adapter responds.
    /// </summary>
    private void Sequence_IDtmSingleDeviceDataAccess_ItemListRequest_Request_Impl_5D236D91(
        SequenceContext context,
        int callIdentifier,
        CallRuntimeInformation call)
    {
      CallRuntimeInformation callResponse;
      string invokeId = null;
      IDtmSingleDeviceDataAccessItemListResponse itemListResponse = null;
      FdtDocumentValidator validator = null;
      object[] responseParameters;
      if (context.ExecutionPosition < 0)
      {
        throw new ExecutionNotStartedException();
      }

      context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
      if (context.ExecutionPosition != 0)
      {
        responseParameters = (object[])context.PopObject();
        validator = (FdtDocumentValidator)context.PopObject();
        itemListResponse = (IDtmSingleDeviceDataAccessItemListResponse)context.PopObject();
        callResponse = (CallRuntimeInformation)context.PopObject();
        invokeId = (string)context.PopObject();
      }

      if (context.ExecutionPosition != 1)
      {
        if (context.ExecutionPosition > 1)
        {
          throw new ExecutionFinishedException();
        }

        if (AutomaticBreakpoints.ProcessAtomaticBreak(context))
        {
          System.Diagnostics.Debugger.Break();
        }

        DbC.RequireParameterNotNull(this, call);
        DbC.Require(this, ((call.DTMStateMachineSignal) ==
                           (IDtmSingleDeviceDataAccess.ItemListRequest.Request)),
                    "ItemListRequest.Request is expected.");
        DbC.Require(this, call.DestinationMethodParameters.Length == 1, "One call parameter is expected");
        // The single parameter is the frame application's invokeId. It is kept across the yield
        // and returned with the callback, so the frame can match the list to its request.
        invokeId = call.DestinationMethodParameters[0] as string;

        CallRuntimeInformation callRuntimeInformation = call;
        responseParameters = new object[] { true };
        callResponse = callRuntimeInformation.CreateResponse(responseParameters);
        // The frame application gets true at once, before the device request is sent. An empty or
        // invalid item list still reaches it later through the callback.
        _fdtOutgoingCallAdapter.Execute(callIdentifier, callResponse);
        // The device request goes out only after the synchronous answer, under the sequence's
        // request identifier, so its response resumes this sequence.
        _fdtAdapterRequiredService.Server.IDtmSingleDeviceDataAccessItemListRequest(context.RequestIdentifier);
        context.Yield();
        if (context.WaitForResponse(1))
        {
          context.PushObject(invokeId);
          context.PushObject(callResponse);
          context.PushObject(itemListResponse);
          context.PushObject(validator);
          context.PushObject(responseParameters);
          context.SequenceParameters[0] = callIdentifier;
          context.SequenceParameters[1] = call;
          return;
        }

        context.BreakAfterYield = true;
      }

      if (AutomaticBreakpoints.ProcessAtomaticBreak(context))
      {
        System.Diagnostics.Debugger.Break();
      }

      // For the item list, the answer to the frame application was already sent as true before the
      // server was asked. The list itself goes back asynchronously through OnItemListResponse.
      itemListResponse =
        (IDtmSingleDeviceDataAccessItemListResponse)context.ExecutionResult.Result;
      // An empty response document is passed on without validation. A non-empty one that fails the
      // item list schema stops the sequence through DbC.Fail.
      if ((itemListResponse.XmlDocument.Length != 0)
          && _hostRuntimeInformation.XmlValidation)
      {
        validator = new FdtDocumentValidator(itemListResponse.XmlDocument, "x-schema:DTMItemListSchema.xml");
        if (!validator.ValidationResult().IsSuccess())
        {
          DbC.Fail(
            this, "FDT IDtmSingleDeviceDataAccess ItemListRequest response document did not validate: " + itemListResponse.XmlDocument);
        }
      }

      // The callback goes out under the sequence's request identifier, with null in the second
      // position and the device's document unchanged.
      _fdtOutgoingCallAdapter.FrameApplicationCallbacks.OnItemListResponse(
        context.RequestIdentifier,
        null,
        invokeId,
        itemListResponse.XmlDocument);
      // No state machine signal is sent by this sequence. Finishing the context is its last step.
      context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
    }

    public void Sequence_IDtmSingleDeviceDataAccess_ReadRequest_Request(SequenceContext context, int callIdentifier, CallRuntimeInformation call)
    {
      var sequenceFunction = new SequenceFunction(Sequence_IDtmSingleDeviceDataAccess_ReadRequest_Request_Proxy_D7B645DA);
      if (context == null)
      {
        context = new SequenceContext();
      }

      if (context.IsDisposed())
      {
        throw
          new ObjectDisposedException(
            "SequenceContext",
            "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
      }

      context.ContextInformation.SequenceFunction = sequenceFunction;
      object[] parameters = { callIdentifier, call };
      CoRoutine.ExecuteSequence(context, parameters);
    }

    [SequenceImplementationFound]
    private void Sequence_IDtmSingleDeviceDataAccess_ReadRequest_Request_Proxy_D7B645DA(SequenceContext context)
    {
      object[] parameters = context.SequenceParameters;
      Sequence_IDtmSingleDeviceDataAccess_ReadRequest_Request_Impl_D7B645DA(context, (int)parameters[0], (CallRuntimeInformation)parameters[1]);
    }

    /// <summary>
    /// Handles a read request. The request document is checked against the item list schema and the
    /// check's result answers the call. A passing request goes to the device adapter, whose
    /// document is returned through OnReadResponse.
    /// </summary>
    private void Sequence_IDtmSingleDeviceDataAccess_ReadRequest_Request_Impl_D7B645DA(
        SequenceContext context,
        int callIdentifier,
        CallRuntimeInformation call)
    {
      bool valid = false;
      string requestDocument;
      string invokeId = null;
      FdtDocumentValidator requestValidator = null;
      CallRuntimeInformation callResponse;
      IDtmSingleDeviceDataAccessReadResponse readResponse = null;
      FdtDocumentValidator responseValidator = null;
      object[] responseParameters;
      if (context.ExecutionPosition < 0)
      {
        throw new ExecutionNotStartedException();
      }

      context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
      if (context.ExecutionPosition != 0)
      {
        responseParameters = (object[])context.PopObject();
        responseValidator = (FdtDocumentValidator)context.PopObject();
        readResponse = (IDtmSingleDeviceDataAccessReadResponse)context.PopObject();
        callResponse = (CallRuntimeInformation)context.PopObject();
        requestValidator = (FdtDocumentValidator)context.PopObject();
        valid = (bool)context.PopObject();
        requestDocument = (string)context.PopObject();
        invokeId = (string)context.PopObject();
      }

      if (context.ExecutionPosition != 1)
      {
        if (context.ExecutionPosition > 1)
        {
          throw new ExecutionFinishedException();
        }

        if (AutomaticBreakpoints.ProcessAtomaticBreak(context))
        {
          System.Diagnostics.Debugger.Break();
        }

        DbC.RequireParameterNotNull(this, call);
        DbC.Require(
          this,
          (call.DTMStateMachineSignal)
          == (IDtmSingleDeviceDataAccess.ReadRequest.Request),
          "ReadRequest.Request is expected.");
        // Two parameters are required: the invokeId first and the request document second.
        DbC.Require(this, call.DestinationMethodParameters.Length == 2, "One call parameter is expected");
        invokeId = call.DestinationMethodParameters[0] as string;
        requestDocument = call.DestinationMethodParameters[1] as string;
        valid = true;
        // Reading has no user-rights check, so only schema validation can refuse the request.
        if ((_hostRuntimeInformation.XmlValidation))
        {
          requestValidator = new FdtDocumentValidator(requestDocument, "x-schema:DTMItemListSchema.xml");
          if (!requestValidator.ValidationResult().IsSuccess())
          {
            Log.Warn(this, "FDT IDtmSingleDeviceDataAccess ReadRequest request document did not validate: " + requestDocument);
            valid = false;
          }
        }

        // The frame application gets the result of validation synchronously. Only a valid request
        // is forwarded, and only a forwarded request later produces OnReadResponse.
        CallRuntimeInformation callRuntimeInformation = call;
        responseParameters = new object[] { valid };
        callResponse = callRuntimeInformation.CreateResponse(responseParameters);
        _fdtOutgoingCallAdapter.Execute(callIdentifier, callResponse);
        if (valid)
        {
          _fdtAdapterRequiredService.Server.IDtmSingleDeviceDataAccessReadRequest(context.RequestIdentifier, requestDocument);
          context.Yield();
          if (context.WaitForResponse(1))
          {
            context.PushObject(invokeId);
            context.PushObject(requestDocument);
            context.PushObject(valid);
            context.PushObject(requestValidator);
            context.PushObject(callResponse);
            context.PushObject(readResponse);
            context.PushObject(responseValidator);
            context.PushObject(responseParameters);
            context.SequenceParameters[0] = callIdentifier;
            context.SequenceParameters[1] = call;
            return;
          }

          context.BreakAfterYield = true;
        }
      }

      // An invalid request never yields, so no device result is read and no read callback is sent.
      if (valid)
      {
        if (AutomaticBreakpoints.ProcessAtomaticBreak(context))
        {
          System.Diagnostics.Debugger.Break();
        }

        readResponse = (IDtmSingleDeviceDataAccessReadResponse)context.ExecutionResult.Result;
        // Response documents are validated only when they are not empty, against the same item
        // list schema as the request.
        if ((readResponse.XmlDocument.Length != 0)
            && _hostRuntimeInformation.XmlValidation)
        {
          responseValidator =
            new FdtDocumentValidator(readResponse.XmlDocument, "x-schema:DTMItemListSchema.xml");
          if (!responseValidator.ValidationResult().IsSuccess())
          {
            DbC.Fail(
              this, "FDT IDtmSingleDeviceDataAccess ReadRequest response document did not validate: " + readResponse.XmlDocument);
          }
        }

        // The invokeId from the original call ties this callback to the read request it answers.
        _fdtOutgoingCallAdapter.FrameApplicationCallbacks.OnReadResponse(
          context.RequestIdentifier,
          null,
          invokeId,
          readResponse.XmlDocument);
      }

      context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
    }

    public void Sequence_IDtmSingleDeviceDataAccess_WriteRequest_Request(SequenceContext context, int callIdentifier, CallRuntimeInformation call)
    {
      var sequenceFunction = new SequenceFunction(Sequence_IDtmSingleDeviceDataAccess_WriteRequest_Request_Proxy_E6FFF033);
      if (context == null)
      {
        context = new SequenceContext();
      }

      if (context.IsDisposed())
      {
        throw
          new ObjectDisposedException(
            "SequenceContext",
            "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
      }

      context.ContextInformation.SequenceFunction = sequenceFunction;
      object[] parameters = { callIdentifier, call };
      CoRoutine.ExecuteSequence(context, parameters);
    }

    [SequenceImplementationFound]
    private void Sequence_IDtmSingleDeviceDataAccess_WriteRequest_Request_Proxy_E6FFF033(SequenceContext context)
    {
      object[] parameters = context.SequenceParameters;
      Sequence_IDtmSingleDeviceDataAccess_WriteRequest_Request_Impl_E6FFF033(context, (int)parameters[0], (CallRuntimeInformation)parameters[1]);
    }

    /// <summary>
    /// Handles a write request like the read request, with an added check that refuses observer
    /// users ahead of the schema check.
    /// </summary>
    private void Sequence_IDtmSingleDeviceDataAccess_WriteRequest_Request_Impl_E6FFF033(
        SequenceContext context,
        int callIdentifier,
        CallRuntimeInformation call)
    {
      bool valid = false;
      string requestDocument;
      string invokeId = null;
      FdtDocumentValidator requestValidator = null;
      CallRuntimeInformation callResponse;
      IDtmSingleDeviceDataAccessWriteResponse writeResponse = null;
      FdtDocumentValidator responseValidator = null;
      object[] responseParameters;
      if (context.ExecutionPosition < 0)
      {
        throw new ExecutionNotStartedException();
      }

      context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
      if (context.ExecutionPosition != 0)
      {
        responseParameters = (object[])context.PopObject();
        responseValidator = (FdtDocumentValidator)context.PopObject();
        writeResponse = (IDtmSingleDeviceDataAccessWriteResponse)context.PopObject();
        callResponse = (CallRuntimeInformation)context.PopObject();
        requestValidator = (FdtDocumentValidator)context.PopObject();
        valid = (bool)context.PopObject();
        requestDocument = (string)context.PopObject();
        invokeId = (string)context.PopObject();
      }

      if (context.ExecutionPosition != 1)
      {
        if (context.ExecutionPosition > 1)
        {
          throw new ExecutionFinishedException();
        }

        if (AutomaticBreakpoints.ProcessAtomaticBreak(context))
        {
          System.Diagnostics.Debugger.Break();
        }

        DbC.RequireParameterNotNull(this, call);
        DbC.Require(
          this,
          (call.DTMStateMachineSignal)
          == (IDtmSingleDeviceDataAccess.WriteRequest.Request),
          "WriteRequest.Request is expected.");
        // As for reading, the invokeId comes first and the request document second.
        DbC.Require(this, call.DestinationMethodParameters.Length == 2, "One call parameter is expected");
        invokeId = call.DestinationMethodParameters[0] as string;
        requestDocument = call.DestinationMethodParameters[1] as string;
        valid = true;
        // Observer users are refused. The error dialog runs as a child sequence and is not
        // awaited, so the false answer below may reach the frame application before the dialog
        // closes.
        if (ModuleDataset.UserInformation.UserCapabilities.Value == EUserCapabilities.UCAP_OBSERVER)
        {
          valid = false;
          Sequence_ShowError(
            context.NewChild(),
            new LocalizedStringValue(
              "DTMBusinessObject.CoDIA.DTMBusinessObject",
              "InsufficientRightsWriteSingleDeviceDataAccess",
              "00000000-0003-0000-0016-000000000004",
              "Not enough user rights to perform IDtmSingleDeviceDataAccess write access",
              "Error message shown when user has not enough rights to perform SingleDeviceData write access"));
        }

        if (_hostRuntimeInformation.XmlValidation)
        {
          requestValidator = new FdtDocumentValidator(requestDocument, "x-schema:DTMItemListSchema.xml");
          if (!requestValidator.ValidationResult().IsSuccess())
          {
            Log.Warn(this, "FDT IDtmSingleDeviceDataAccess WriteRequest request document did not validate: " + requestDocument);
            valid = false;
          }
        }

        // The synchronous answer is false when the rights check or the schema check fails. In that
        // case the device write is skipped and no OnWriteResponse follows.
        CallRuntimeInformation callRuntimeInformation = call;
        responseParameters = new object[] { valid };
        callResponse = callRuntimeInformation.CreateResponse(responseParameters);
        _fdtOutgoingCallAdapter.Execute(callIdentifier, callResponse);
        if (valid)
        {
          _fdtAdapterRequiredService.Server.IDtmSingleDeviceDataAccessWriteRequest(context.RequestIdentifier, requestDocument);
          context.Yield();
          if (context.WaitForResponse(1))
          {
            context.PushObject(invokeId);
            context.PushObject(requestDocument);
            context.PushObject(valid);
            context.PushObject(requestValidator);
            context.PushObject(callResponse);
            context.PushObject(writeResponse);
            context.PushObject(responseValidator);
            context.PushObject(responseParameters);
            context.SequenceParameters[0] = callIdentifier;
            context.SequenceParameters[1] = call;
            return;
          }

          context.BreakAfterYield = true;
        }
      }

      if (valid)
      {
        if (AutomaticBreakpoints.ProcessAtomaticBreak(context))
        {
          System.Diagnostics.Debugger.Break();
        }

        // The device's response document is checked and passed on as in the read sequence, but
        // through OnWriteResponse.
        writeResponse = (IDtmSingleDeviceDataAccessWriteResponse)context.ExecutionResult.Result;
        if ((writeResponse.XmlDocument.Length != 0)
            && _hostRuntimeInformation.XmlValidation)
        {
          responseValidator =
            new FdtDocumentValidator(writeResponse.XmlDocument, "x-schema:DTMItemListSchema.xml");
          if (!responseValidator.ValidationResult().IsSuccess())
          {
            DbC.Fail(
              this, "FDT IDtmSingleDeviceDataAccess WriteRequest response document did not validate: " + writeResponse.XmlDocument);
          }
        }

        // The callback uses the sequence's request identifier and the frame application's
        // invokeId, with null in the second position.
        _fdtOutgoingCallAdapter.FrameApplicationCallbacks.OnWriteResponse(
          context.RequestIdentifier,
          null,
          invokeId,
          writeResponse.XmlDocument);
      }

      context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
    }

    /// <summary>
    /// Stores the new storage state on the module dataset. GetParameters later copies it into the
    /// root element of the parameter document.
    /// </summary>
    public void SetStorageState(string state)
    {
      // State changes are ignored until a module dataset has been assigned.
      if (ModuleDataset != null)
      {
        ModuleDataset.StorageState.Value = state;
      }
    }

    /// <summary>
    /// Same as SetStorageState for the dataset state. When no module dataset is assigned, the call
    /// has no effect.
    /// </summary>
    public void SetDatasetState(string state)
    {
      if (ModuleDataset != null)
      {
        ModuleDataset.DatasetState.Value = state;
      }
    }

    /// <summary>
    /// Confirms an unlock request to its sender with a success code through RespondConnector.
    /// </summary>
    public void RespondUnlock(int id, CallRuntimeInformation unlock)
    {
      RespondConnector(id, unlock);
    }

    /// <summary>
    /// The connector that should receive the lock outcome is the only sequence parameter.
    /// </summary>
    public void Sequence_Lock(SequenceContext context, ManagerConnectorBase managerConnector)
    {
      var sequenceFunction = new SequenceFunction(Sequence_Lock_Proxy_E01D5425);
      if (context == null)
      {
        context = new SequenceContext();
      }

      if (context.IsDisposed())
      {
        throw
          new ObjectDisposedException(
            "SequenceContext",
            "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
      }

      context.ContextInformation.SequenceFunction = sequenceFunction;
      object[] parameters = { managerConnector };
      CoRoutine.ExecuteSequence(context, parameters);
    }

    [SequenceImplementationFound]
    private void Sequence_Lock_Proxy_E01D5425(SequenceContext context)
    {
      object[] parameters = context.SequenceParameters;
      Sequence_Lock_Impl_E01D5425(context, (ManagerConnectorBase)parameters[0]);
    }

    /// <summary>
    /// Asks the frame application to lock the dataset, then reports Lock.Succeeded or Lock.Failed
    /// to the given connector.
    /// </summary>
    private void Sequence_Lock_Impl_E01D5425(SequenceContext context, ManagerConnectorBase managerConnector)
    {
      if (context.ExecutionPosition < 0)
      {
        throw new ExecutionNotStartedException();
      }

      context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
      // No locals need saving here, so the resume at position 1 pops nothing and only the
      // connector is kept in SequenceParameters.
      if (context.ExecutionPosition != 1)
      {
        if (context.ExecutionPosition > 1)
        {
          throw new ExecutionFinishedException();
        }

        if (AutomaticBreakpoints.ProcessAtomaticBreak(context))
        {
          System.Diagnostics.Debugger.Break();
        }

        // The request is sent under the sequence's request identifier with the DTM reference, so
        // the frame's answer resumes this sequence.
        _Frame.LockDataSetRequest(
          null,
          context.RequestIdentifier,
          _hostRuntimeInformation.DtmReference);
        context.Yield();
        if (context.WaitForResponse(1))
        {
          context.SequenceParameters[0] = managerConnector;
          return;
        }

        context.BreakAfterYield = true;
      }

      if (AutomaticBreakpoints.ProcessAtomaticBreak(context))
      {
        System.Diagnostics.Debugger.Break();
      }

      // The boolean result of the frame's LockDataSetRequest chooses between Lock.Succeeded and
      // Lock.Failed. The caller's connector gets the signal, not this manager's connector.
      managerConnector.Execute(
        context.RequestIdentifier,
        new CallRuntimeInformation(
          context.ExecutionResult.ToBoolean()
            ? ParameterManagerSequenceSignals.Lock.Succeeded
            : ParameterManagerSequenceSignals.Lock.Failed));
      context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
    }

    public void Sequence_Unlock(SequenceContext context, ManagerConnectorBase managerConnector)
    {
      var sequenceFunction = new SequenceFunction(Sequence_Unlock_Proxy_E5AF851D);
      if (context == null)
      {
        context = new SequenceContext();
      }

      if (context.IsDisposed())
      {
        throw
          new ObjectDisposedException(
            "SequenceContext",
            "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
      }

      context.ContextInformation.SequenceFunction = sequenceFunction;
      object[] parameters = { managerConnector };
      CoRoutine.ExecuteSequence(context, parameters);
    }

    [SequenceImplementationFound]
    private void Sequence_Unlock_Proxy_E5AF851D(SequenceContext context)
    {
      object[] parameters = context.SequenceParameters;
      Sequence_Unlock_Impl_E5AF851D(context, (ManagerConnectorBase)parameters[0]);
    }

    /// <summary>
    /// Unlocks the dataset through the frame application and tells the data synchronization
    /// services. It may send a parameter-changed notification, and then reports Unlock.Succeeded to
    /// the given connector.
    /// </summary>
    private void Sequence_Unlock_Impl_E5AF851D(SequenceContext context, ManagerConnectorBase managerConnector)
    {
      string[] frameNames = null;
      if (context.ExecutionPosition < 0)
      {
        throw new ExecutionNotStartedException();
      }

      context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
      if (context.ExecutionPosition != 0)
      {
        // frameNames is the only saved local, and it is pushed at both yield points.
        frameNames = (string[])context.PopObject();
      }

      // Position 2 means the parameter-changed notification was sent. Position 1 means the unlock
      // response has arrived.
      bool notifyParameterChanged = context.ExecutionPosition == 2;
      if (context.ExecutionPosition != 2)
      {
        if (context.ExecutionPosition != 1)
        {
          if (context.ExecutionPosition > 2)
          {
            throw new ExecutionFinishedException();
          }

          if (AutomaticBreakpoints.ProcessAtomaticBreak(context))
          {
            System.Diagnostics.Debugger.Break();
          }

          // The frame's boolean reply becomes the execution result that is read at position 1.
          _Frame.UnlockDataSetRequest(
            null,
            context.RequestIdentifier,
            _hostRuntimeInformation.DtmReference);
          context.Yield();
          if (context.WaitForResponse(1))
          {
            context.PushObject(frameNames);
            context.SequenceParameters[0] = managerConnector;
            return;
          }

          context.BreakAfterYield = true;
        }

        if (AutomaticBreakpoints.ProcessAtomaticBreak(context))
        {
          System.Diagnostics.Debugger.Break();
        }

        // An unlock that returns false is only logged. The local lock state is still reported as
        // released and the sequence goes on to Unlock.Succeeded.
        if (!context.ExecutionResult.ToBoolean())
        {
          Log.Error(this, "FDT UnlockDataset signal returned false. Ignoring. What should we do???");
        }

        // All data synchronization services are told that the state went from Local to Unlocked
        // before any parameter-changed notification goes out.
        LockStateChangedNotification(context.RequestIdentifier, DatasetLockState.Local, DatasetLockState.Unlocked);
        // Example: when the technical frame is neither of the two names, the notification is sent
        // and the sequence waits at position 2. Otherwise it goes straight on to Unlock.Succeeded.
        frameNames = new string[] { "dtmInspector", "FdtContainer" };
        // Parameter-changed is sent on unlock only when the technical frame is neither of these
        // two names.
        notifyParameterChanged = !_hostRuntimeInformation.FrameApplicationInformation.TechnicalFrameIsOneOf(frameNames);
        if (notifyParameterChanged)
        {
          _Frame.OnParameterChangedRequest(
              null,
              context.RequestIdentifier,
              _hostRuntimeInformation.DtmReference,
              string.Empty);
          context.Yield();
          if (context.WaitForResponse(2))
          {
            context.PushObject(frameNames);
            context.SequenceParameters[0] = managerConnector;
            return;
          }

          context.BreakAfterYield = true;
        }
      }

      // On a resume at position 2 the flag was set from the position, so the breakpoint hook runs
      // just as on a pass that did not suspend.
      if (notifyParameterChanged)
      {
        if (AutomaticBreakpoints.ProcessAtomaticBreak(context))
        {
          System.Diagnostics.Debugger.Break();
        }
      }

      managerConnector.Execute(
          context.RequestIdentifier,
          new CallRuntimeInformation(ParameterManagerSequenceSignals.Unlock.Succeeded));
      context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
    }

    /// <summary>
    /// id and the unlock call that arrived are kept as parameters 0 and 1, and both reappear in the
    /// final Save.Succeeded signal.
    /// </summary>
    public void Sequence_Save(SequenceContext context, int id, CallRuntimeInformation unlock)
    {
      var sequenceFunction = new SequenceFunction(Sequence_Save_Proxy_BC4C31F9);
      if (context == null)
      {
        context = new SequenceContext();
      }

      if (context.IsDisposed())
      {
        throw
          new ObjectDisposedException(
            "SequenceContext",
            "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
      }

      context.ContextInformation.SequenceFunction = sequenceFunction;
      object[] parameters = { id, unlock };
      CoRoutine.ExecuteSequence(context, parameters);
    }

    [SequenceImplementationFound]
    private void Sequence_Save_Proxy_BC4C31F9(SequenceContext context)
    {
      object[] parameters = context.SequenceParameters;
      Sequence_Save_Impl_BC4C31F9(context, (int)parameters[0], (CallRuntimeInformation)parameters[1]);
    }

    /// <summary>
    /// Saves the dataset through the frame application, with parameter-changed notifications before
    /// or after the save for certain frames, and then passes the pending unlock call on to the
    /// state machine.
    /// </summary>
    private void Sequence_Save_Impl_BC4C31F9(SequenceContext context, int id, CallRuntimeInformation unlock)
    {
      CallRuntimeInformation callRuntimeInformation = null;
      string[] frameNames = null;
      object[] signalParameters = null;
      if (context.ExecutionPosition < 0)
      {
        throw new ExecutionNotStartedException();
      }

      context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
      if (context.ExecutionPosition != 0)
      {
        signalParameters = (object[])context.PopObject();
        frameNames = (string[])context.PopObject();
        callRuntimeInformation = (CallRuntimeInformation)context.PopObject();
      }

      // Four positions are in play here. Position 1 is after the synchronous parameter-changed
      // notification, 2 after the save request, 3 after the asynchronous parameter-changed
      // notification, and 0 is a fresh start.
      bool notifyParameterChanged = context.ExecutionPosition == 3;
      if (context.ExecutionPosition != 3)
      {
        if (context.ExecutionPosition != 2)
        {
          // This is true only on a resume after the synchronous notification. That resume then
          // passes the same breakpoint hook before the save request is sent.
          bool synchronousNotificationSent = context.ExecutionPosition == 1;
          if (context.ExecutionPosition != 1)
          {
            if (context.ExecutionPosition > 3)
            {
              throw new ExecutionFinishedException();
            }

            if (AutomaticBreakpoints.ProcessAtomaticBreak(context))
            {
              System.Diagnostics.Debugger.Break();
            }

            // The synchronous notification goes out only for one named frame application from
            // major version 8 on. For every other frame, saving starts at once.
            if (_hostRuntimeInformation.FrameApplicationInformation.TechnicalFrameName == "FieldCare" &&
                _hostRuntimeInformation.FrameApplicationInformation.Version.Major >= 8)
            {
              // Example: for that frame at major version 8 the positions run 0, then 1 after this
              // notification, then 2 after the save request. At major version 7 the sequence goes
              // from 0 straight to the save and position 2.
              _Frame.OnParameterChangedRequestSynchronous(
                  null,
                  context.RequestIdentifier,
                  _hostRuntimeInformation.DtmReference,
                  string.Empty);
              context.Yield();
              if (context.WaitForResponse(1))
              {
                context.PushObject(callRuntimeInformation);
                context.PushObject(frameNames);
                context.PushObject(signalParameters);
                context.SequenceParameters[0] = id;
                context.SequenceParameters[1] = unlock;
                return;
              }

              context.BreakAfterYield = true;
              synchronousNotificationSent = true;
            }
          }

          if (synchronousNotificationSent)
          {
            if (AutomaticBreakpoints.ProcessAtomaticBreak(context))
            {
              System.Diagnostics.Debugger.Break();
            }
          }

          // The save request is sent on both paths, right after the synchronous notification when
          // there was one.
          _Frame.SaveRequestRequest(
              null,
              context.RequestIdentifier,
              _hostRuntimeInformation.DtmReference);
          context.Yield();
          if (context.WaitForResponse(2))
          {
            context.PushObject(callRuntimeInformation);
            context.PushObject(frameNames);
            context.PushObject(signalParameters);
            context.SequenceParameters[0] = id;
            context.SequenceParameters[1] = unlock;
            return;
          }

          context.BreakAfterYield = true;
        }

        if (AutomaticBreakpoints.ProcessAtomaticBreak(context))
        {
          System.Diagnostics.Debugger.Break();
        }

        // A save request that returns false is only logged. The sequence still goes on and reports
        // Save.Succeeded.
        if (!context.ExecutionResult.ToBoolean())
        {
          Log.Error(this, "SaveRequest returned false, ignoring (since I don't know what to do)...");
        }

        frameNames = new string[] { "dtmInspector", "FdtContainer" };
        // Parameter-changed is sent here only when the technical frame is one of these two names.
        notifyParameterChanged = _hostRuntimeInformation.FrameApplicationInformation.TechnicalFrameIsOneOf(frameNames);
        // Sequence_Unlock uses the negation of the same test on the same two names. When both
        // sequences run, exactly one of them sends this notification.
        if (notifyParameterChanged)
        {
          _Frame.OnParameterChangedRequest(
              null,
              context.RequestIdentifier,
              _hostRuntimeInformation.DtmReference,
              string.Empty);
          context.Yield();
          if (context.WaitForResponse(3))
          {
            context.PushObject(callRuntimeInformation);
            context.PushObject(frameNames);
            context.PushObject(signalParameters);
            context.SequenceParameters[0] = id;
            context.SequenceParameters[1] = unlock;
            return;
          }

          context.BreakAfterYield = true;
        }
      }

      if (notifyParameterChanged)
      {
        if (AutomaticBreakpoints.ProcessAtomaticBreak(context))
        {
          System.Diagnostics.Debugger.Break();
        }
      }

      HostSignal succeededSignal = ParameterManagerSequenceSignals.Save.Succeeded;
      // The unlock call that came in is passed on inside the succeeded signal, so the state
      // machine can answer it after saving. The signal is sent under id, not under the context's
      // own identifier.
      signalParameters = new object[] { unlock };
      callRuntimeInformation = new CallRuntimeInformation(succeededSignal, signalParameters);
      _parameterManagerConnector.Execute(id, callRuntimeInformation);
      context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
    }

    /// <summary>
    /// Sequence_Unlock uses this to report the change from Local to Unlocked. An empty service
    /// collection means nothing is sent.
    /// </summary>
    internal void LockStateChangedNotification(
        int id,
        DatasetLockState previous,
        DatasetLockState actual)
    {
      // Every registered data synchronization service gets the change, under the same request id.
      foreach (DataSynchronizationProvidedService dataSynchronizationProvidedService in _dataSynchronizationProvidedServices.Values)
      {
        // Each service gets its own CallRuntimeInformation holding the previous and current lock
        // states.
        dataSynchronizationProvidedService.Execute(
            id,
            new CallRuntimeInformation(
                ParentCommunicationPort.CommunicationManagementService.LockStateChangedNotification,
                previous,
                actual));
      }
    }

    /// <summary>
    /// Returns the live table, not a copy, so entries that the up-/download sequence adds and
    /// removes can be seen through it.
    /// </summary>
    public Hashtable UploadDownloadSequence
    {
      get
      {
        return _uploadDownloadSequence;
      }
    }

    /// <summary>
    /// isDownload chooses between the download and upload paths and is stored as the third sequence
    /// parameter.
    /// </summary>
    public void Sequence_UpDownloadRequest(SequenceContext context, int callIdentifier, CallRuntimeInformation call, bool isDownload)
    {
      var sequenceFunction = new SequenceFunction(Sequence_UpDownloadRequest_Proxy_BE0F2676);
      if (context == null)
      {
        context = new SequenceContext();
      }

      if (context.IsDisposed())
      {
        throw
          new ObjectDisposedException(
            "SequenceContext",
            "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
      }

      context.ContextInformation.SequenceFunction = sequenceFunction;
      object[] parameters = { callIdentifier, call, isDownload };
      CoRoutine.ExecuteSequence(context, parameters);
    }

    [SequenceImplementationFound]
    private void Sequence_UpDownloadRequest_Proxy_BE0F2676(SequenceContext context)
    {
      object[] parameters = context.SequenceParameters;
      Sequence_UpDownloadRequest_Impl_BE0F2676(context, (int)parameters[0], (CallRuntimeInformation)parameters[1], (bool)parameters[2]);
    }

    /// <summary>
    /// Runs a whole transfer. It answers the call with true, starts the transfer through a child
    /// wait context, waits for the transfer to end and sends the finished callback. When the start
    /// is rejected, it may show an error and then sends a failed callback.
    /// </summary>
    private void Sequence_UpDownloadRequest_Impl_BE0F2676(
        SequenceContext context,
        int callIdentifier,
        CallRuntimeInformation call,
        bool isDownload)
    {
      string invokeId = null;
      SequenceContext sequenceContext = null;
      UploadDownloadHandle uploadDownloadHandle = null;
      StartDownloadResponse startDownloadResponse = null;
      StartUploadResponse startUploadResponse = null;
      if (context.ExecutionPosition < 0)
      {
        throw new ExecutionNotStartedException();
      }

      context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
      if (context.ExecutionPosition != 0)
      {
        startUploadResponse = (StartUploadResponse)context.PopObject();
        startDownloadResponse = (StartDownloadResponse)context.PopObject();
        uploadDownloadHandle = (UploadDownloadHandle)context.PopObject();
        sequenceContext = (SequenceContext)context.PopObject();
        invokeId = (string)context.PopObject();
      }

      // The highest WaitForResponse index in this sequence is 5, so any position above it means
      // the coroutine has already finished.
      if (context.ExecutionPosition > 5)
      {
        throw new ExecutionFinishedException();
      }

      // Each resume position maps to one flag: 2 means the transfer was started, 3 means the
      // finished callback was sent, 4 means the unsupported error was shown and 5 means the
      // failure callback was sent. The code below runs the remaining steps in that order.
      bool transferRunning = context.ExecutionPosition == 2;
      bool finishedNotified = context.ExecutionPosition == 3;
      bool errorShown = context.ExecutionPosition == 4;
      bool failureNotified = context.ExecutionPosition == 5;
      // Rejected is never restored from the position. Only a fresh start-transfer response at
      // position 1 can set it, and the later positions already carry errorShown or
      // failureNotified.
      bool rejected = false;

      // Example of a successful download: position 0 starts it, 1 reads the handle and registers
      // it, 2 clears the entries and sends the finished callback, and 3 signals the state machine.
      if (context.ExecutionPosition < 2)
      {
        if (context.ExecutionPosition != 1)
        {
          if (AutomaticBreakpoints.ProcessAtomaticBreak(context))
          {
            System.Diagnostics.Debugger.Break();
          }

          DbC.Assert(
            this, _uploadDownloadRequiredService != null, "No up-/download required service set");
          DbC.Assert(
              this, _uploadDownloadRequiredService.UploadDownloadServer != null, "No up-/download server set");
          // The invokeId is the first call parameter. It is the key for cancelling and is reported
          // in the finished callback.
          invokeId = (string)call.DestinationMethodParameters[0];
          // The frame application gets true as soon as the request is accepted. The real outcome
          // arrives later through the finished callback, not through this return value.
          Respond(callIdentifier, call, true);
          // A separate child context in this manager's domain waits for the StartDownload or
          // StartUpload response. That response is then delivered to this sequence through
          // context.RequestIdentifier.
          sequenceContext = new SequenceContext(_sequenceDomainName);
          if (isDownload)
          {
            // The wait is registered before the server request is sent, so a response that arrives
            // at once cannot be missed.
            _uploadDownloadRequiredService.Sequence_WaitForResponse(
                sequenceContext,
                context.RequestIdentifier,
                FDTParametersPort.UploadDownloadService.StartDownload.Response);
            _uploadDownloadRequiredService.UploadDownloadServer.StartDownloadRequest(sequenceContext.RequestIdentifier);
          }
          else
          {
            _uploadDownloadRequiredService.Sequence_WaitForResponse(
                sequenceContext,
                context.RequestIdentifier,
                FDTParametersPort.UploadDownloadService.StartUpload.Response);
            _uploadDownloadRequiredService.UploadDownloadServer.StartUploadRequest(sequenceContext.RequestIdentifier);
          }

          context.Yield();
          if (context.WaitForResponse(1))
          {
            context.PushObject(invokeId);
            context.PushObject(sequenceContext);
            context.PushObject(uploadDownloadHandle);
            context.PushObject(startDownloadResponse);
            context.PushObject(startUploadResponse);
            context.SequenceParameters[0] = callIdentifier;
            context.SequenceParameters[1] = call;
            context.SequenceParameters[2] = isDownload;
            return;
          }

          context.BreakAfterYield = true;
        }

        if (AutomaticBreakpoints.ProcessAtomaticBreak(context))
        {
          System.Diagnostics.Debugger.Break();
        }

        // The handle is read before the success check. A failed response must therefore still
        // carry a response object of the expected type, or the handle read throws.
        if (isDownload)
        {
          // Both branches read Handle straight from the as-cast result, so the response object
          // must be of the type matching isDownload.
          startDownloadResponse = context.ExecutionResult.Result as StartDownloadResponse;
          uploadDownloadHandle = startDownloadResponse.Handle;
        }
        else
        {
          startUploadResponse = context.ExecutionResult.Result as StartUploadResponse;
          uploadDownloadHandle = startUploadResponse.Handle;
        }

        if (context.ExecutionResult.IsSuccessful())
        {
          // Dictionary.Add throws on a duplicate key, so two transfers running at once under the
          // same invokeId are refused here with an exception.
          _uploadDownloadHandle.Add(invokeId, uploadDownloadHandle);
          // The handle is mapped to this request identifier so the transfer-end signal can be
          // routed back to this waiting sequence. The second yield below waits for it.
          _uploadDownloadSequence.Add(uploadDownloadHandle, context.RequestIdentifier);
          context.Yield();
          if (context.WaitForResponse(2))
          {
            context.PushObject(invokeId);
            context.PushObject(sequenceContext);
            context.PushObject(uploadDownloadHandle);
            context.PushObject(startDownloadResponse);
            context.PushObject(startUploadResponse);
            context.SequenceParameters[0] = callIdentifier;
            context.SequenceParameters[1] = call;
            context.SequenceParameters[2] = isDownload;
            return;
          }

          context.BreakAfterYield = true;
          transferRunning = true;
        }
        else
        {
          rejected = true;
        }
      }

      if (transferRunning)
      {
        if (AutomaticBreakpoints.ProcessAtomaticBreak(context))
        {
          System.Diagnostics.Debugger.Break();
        }

        // The handle entries are removed before the finished callback is sent, so a cancel that
        // arrives afterwards finds no handle and is answered with false.
        _uploadDownloadSequence.Remove(uploadDownloadHandle);
        // A successful cancel may already have removed the invokeId. In that case no finished
        // callback is sent from here.
        if (_uploadDownloadHandle.ContainsKey(invokeId))
        {
          _uploadDownloadHandle.Remove(invokeId);
          // The finished callback reports the transfer-end result, and its response resumes this
          // sequence at position 3.
          OnUpDownloadFinishedRequest(isDownload, context.RequestIdentifier, invokeId, context.ExecutionResult.IsSuccessful());
          context.Yield();
          if (context.WaitForResponse(3))
          {
            context.PushObject(invokeId);
            context.PushObject(sequenceContext);
            context.PushObject(uploadDownloadHandle);
            context.PushObject(startDownloadResponse);
            context.PushObject(startUploadResponse);
            context.SequenceParameters[0] = callIdentifier;
            context.SequenceParameters[1] = call;
            context.SequenceParameters[2] = isDownload;
            return;
          }

          context.BreakAfterYield = true;
          finishedNotified = true;
        }
      }

      if (finishedNotified)
      {
        if (AutomaticBreakpoints.ProcessAtomaticBreak(context))
        {
          System.Diagnostics.Debugger.Break();
        }
      }

      // Example of a rejection with FunctionNotFoundException: position 1 finds the failure, 4
      // follows the dialog, 5 follows the failed callback, and then the signal goes out.
      if (rejected)
      {
        Log.Warn(this, "Up/Download rejected by application", context.ExecutionResult.ResponseCode);
        // The error dialog is shown only when the rejection says the function is not found. Any
        // other rejection goes straight to the failure callback.
        if (context.ExecutionResult.ResponseCode is FunctionNotFoundException)
        {
          Sequence_ShowError(
            context.NewChild(),
            new LocalizedStringValue(
              "DTMBusinessObject.CoDIA.DTMBusinessObject",
              "ErrorDtmDoesNotSupportUpDownload",
              "00000000-0003-0000-0016-000000000011",
              "This DTM does not support Up-/Download",
              "Error message shown when IDtmOnlineParameter.Up/DownloadRequest is called on a DTM that does not support it"));
          context.Yield();
          if (context.WaitForResponse(4))
          {
            context.PushObject(invokeId);
            context.PushObject(sequenceContext);
            context.PushObject(uploadDownloadHandle);
            context.PushObject(startDownloadResponse);
            context.PushObject(startUploadResponse);
            context.SequenceParameters[0] = callIdentifier;
            context.SequenceParameters[1] = call;
            context.SequenceParameters[2] = isDownload;
            return;
          }

          context.BreakAfterYield = true;
          errorShown = true;
        }
      }

      if (errorShown)
      {
        if (AutomaticBreakpoints.ProcessAtomaticBreak(context))
        {
          System.Diagnostics.Debugger.Break();
        }
      }

      // A rejected transfer always ends with a finished callback that reports false, whether or
      // not a dialog was shown.
      if (rejected || errorShown)
      {
        // invokeId is the one read at position 0, restored from the stack on each resume.
        OnUpDownloadFinishedRequest(isDownload, context.RequestIdentifier, invokeId, false);
        context.Yield();
        if (context.WaitForResponse(5))
        {
          context.PushObject(invokeId);
          context.PushObject(sequenceContext);
          context.PushObject(uploadDownloadHandle);
          context.PushObject(startDownloadResponse);
          context.PushObject(startUploadResponse);
          context.SequenceParameters[0] = callIdentifier;
          context.SequenceParameters[1] = call;
          context.SequenceParameters[2] = isDownload;
          return;
        }

        context.BreakAfterYield = true;
        failureNotified = true;
      }

      if (failureNotified)
      {
        if (AutomaticBreakpoints.ProcessAtomaticBreak(context))
        {
          System.Diagnostics.Debugger.Break();
        }
      }

      // Every path through the transfer ends by signalling the parameter manager state machine
      // with this same signal.
      _parameterManagerConnector.Execute(
        context.RequestIdentifier, new CallRuntimeInformation(ParameterManagerSequenceSignals.DownloadRequest));
      context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
    }

    /// <summary>
    /// Chooses the download or the upload finished callback. Both pass this manager's connector, so
    /// the frame's answer returns to this manager.
    /// </summary>
    private void OnUpDownloadFinishedRequest(
      bool isDownload,
      int requestId,
      string invokeId,
      bool result)
    {
      if (isDownload)
      {
        _fdtOutgoingCallAdapter.FrameApplicationCallbacks.OnDownloadFinishedRequest(
          _parameterManagerConnector, null, requestId, invokeId, result);
        return;
      }

      _fdtOutgoingCallAdapter.FrameApplicationCallbacks.OnUploadFinishedRequest(
        _parameterManagerConnector, null, requestId, invokeId, result);
    }

    public void Sequence_CancelAction(SequenceContext context, int id, CallRuntimeInformation call)
    {
      var sequenceFunction = new SequenceFunction(Sequence_CancelAction_Proxy_8C371136);
      if (context == null)
      {
        context = new SequenceContext();
      }

      if (context.IsDisposed())
      {
        throw
          new ObjectDisposedException(
            "SequenceContext",
            "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
      }

      context.ContextInformation.SequenceFunction = sequenceFunction;
      object[] parameters = { id, call };
      CoRoutine.ExecuteSequence(context, parameters);
    }

    [SequenceImplementationFound]
    private void Sequence_CancelAction_Proxy_8C371136(SequenceContext context)
    {
      object[] parameters = context.SequenceParameters;
      Sequence_CancelAction_Impl_8C371136(context, (int)parameters[0], (CallRuntimeInformation)parameters[1]);
    }

    /// <summary>
    /// Cancels a running transfer by invokeId. A registered handle is sent to the up-/download
    /// server through a child wait context, and the server's result answers the call. An unknown
    /// invokeId is answered with false at once.
    /// </summary>
    private void Sequence_CancelAction_Impl_8C371136(SequenceContext context, int id, CallRuntimeInformation call)
    {
      string invokeId = null;
      SequenceContext sequenceContext = null;
      UploadDownloadHandle uploadDownloadHandle = null;
      CancelResponse cancelResponse = null;
      if (context.ExecutionPosition < 0)
      {
        throw new ExecutionNotStartedException();
      }

      context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
      if (context.ExecutionPosition != 0)
      {
        // Popped in the reverse of the push order at the yield: cancelResponse, sequenceContext,
        // handle, then invokeId.
        cancelResponse = (CancelResponse)context.PopObject();
        sequenceContext = (SequenceContext)context.PopObject();
        uploadDownloadHandle = (UploadDownloadHandle)context.PopObject();
        invokeId = (string)context.PopObject();
      }

      // Position 1 is the resume after the cancel request was sent to the up-/download server.
      bool cancelRequested = context.ExecutionPosition == 1;
      if (context.ExecutionPosition != 1)
      {
        if (context.ExecutionPosition > 1)
        {
          throw new ExecutionFinishedException();
        }

        if (AutomaticBreakpoints.ProcessAtomaticBreak(context))
        {
          System.Diagnostics.Debugger.Break();
        }

        invokeId = (string)call.DestinationMethodParameters[0];
        // Only a transfer that is still registered under this invokeId can be cancelled. An
        // unknown or finished invokeId is answered with false at once and nothing is sent to the
        // server.
        if (_uploadDownloadHandle.ContainsKey(invokeId))
        {
          uploadDownloadHandle = _uploadDownloadHandle[invokeId];
          sequenceContext = new SequenceContext(_sequenceDomainName);
          // As in the transfer start, the wait is registered before the request is sent, and its
          // response resumes this sequence under its own request identifier.
          _uploadDownloadRequiredService.Sequence_WaitForResponse(sequenceContext, context.RequestIdentifier, FDTParametersPort.UploadDownloadService.Cancel.Response);
          _uploadDownloadRequiredService.UploadDownloadServer.CancelRequest(sequenceContext.RequestIdentifier, uploadDownloadHandle);
          context.Yield();
          if (context.WaitForResponse(1))
          {
            context.PushObject(invokeId);
            context.PushObject(uploadDownloadHandle);
            context.PushObject(sequenceContext);
            context.PushObject(cancelResponse);
            context.SequenceParameters[0] = id;
            context.SequenceParameters[1] = call;
            return;
          }

          context.BreakAfterYield = true;
          cancelRequested = true;
        }
        else
        {
          Respond(id, call, false);
        }
      }

      if (cancelRequested)
      {
        if (AutomaticBreakpoints.ProcessAtomaticBreak(context))
        {
          System.Diagnostics.Debugger.Break();
        }

        // The as-cast expects the resumed result to be a CancelResponse.
        cancelResponse = context.ExecutionResult.Result as CancelResponse;
        // The frame application gets the server's cancel result. The handle is dropped only when
        // the cancel succeeded, so a failed cancel leaves the transfer on record for its normal
        // end.
        Respond(id, call, cancelResponse.IsSuccessful());
        if (cancelResponse.IsSuccessful())
        {
          _uploadDownloadHandle.Remove(invokeId);
        }
      }

      // An unknown invokeId reaches this point without a yield, after its false answer has already
      // gone out.
      context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
    }

    public void Sequence_ShowError(SequenceContext context, LocalizedStringValue message)
    {
      var sequenceFunction = new SequenceFunction(Sequence_ShowError_Proxy_F73B46DC);
      if (context == null)
      {
        context = new SequenceContext();
      }

      if (context.IsDisposed())
      {
        throw
          new ObjectDisposedException(
            "SequenceContext",
            "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
      }

      context.ContextInformation.SequenceFunction = sequenceFunction;
      object[] parameters = { message };
      CoRoutine.ExecuteSequence(context, parameters);
    }

    [SequenceImplementationFound]
    private void Sequence_ShowError_Proxy_F73B46DC(SequenceContext context)
    {
      object[] parameters = context.SequenceParameters;
      Sequence_ShowError_Impl_F73B46DC(context, (LocalizedStringValue)parameters[0]);
    }

    /// <summary>
    /// Shows an error message through the internal callbacks and finishes once the dialog's
    /// response arrives. The dialog's result is not read.
    /// </summary>
    private void Sequence_ShowError_Impl_F73B46DC(SequenceContext context, LocalizedStringValue message)
    {
      LocalizedStringValue localizedStringValue;
      if (context.ExecutionPosition < 0)
      {
        throw new ExecutionNotStartedException();
      }

      context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
      if (context.ExecutionPosition != 0)
      {
        localizedStringValue = (LocalizedStringValue)context.PopObject();
      }

      if (context.ExecutionPosition != 1)
      {
        if (context.ExecutionPosition > 1)
        {
          throw new ExecutionFinishedException();
        }

        if (AutomaticBreakpoints.ProcessAtomaticBreak(context))
        {
          System.Diagnostics.Debugger.Break();
        }

        // An empty title is sent with the message, and the sequence waits until the error dialog
        // is closed.
        localizedStringValue = LocalizedStringValue.Empty;
        // This manager's connector is passed so that the dialog's close response is routed back to
        // this sequence.
        _fdtOutgoingCallAdapter.InternalCallbacks.ShowErrorMessageRequest(
          context.RequestIdentifier,
          _parameterManagerConnector,
          localizedStringValue,
          message);
        context.Yield();
        if (context.WaitForResponse(1))
        {
          context.PushObject(localizedStringValue);
          context.SequenceParameters[0] = message;
          return;
        }

        context.BreakAfterYield = true;
      }

      if (AutomaticBreakpoints.ProcessAtomaticBreak(context))
      {
        System.Diagnostics.Debugger.Break();
      }

      // No signal is sent to the state machine. The parent sequence that started this dialog
      // decides what follows.
      context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
    }

    internal void Sequence_MakePersistent(SequenceContext context, int callIdentifier, CallRuntimeInformation callRuntimeInformation)
    {
      var sequenceFunction = new SequenceFunction(Sequence_MakePersistent_Proxy_4532560F);
      if (context == null)
      {
        context = new SequenceContext();
      }

      if (context.IsDisposed())
      {
        throw
          new ObjectDisposedException(
            "SequenceContext",
            "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
      }

      context.ContextInformation.SequenceFunction = sequenceFunction;
      object[] parameters = { callIdentifier, callRuntimeInformation };
      CoRoutine.ExecuteSequence(context, parameters);
    }

    [SequenceImplementationFound]
    private void Sequence_MakePersistent_Proxy_4532560F(SequenceContext context)
    {
      object[] parameters = context.SequenceParameters;
      Sequence_MakePersistent_Impl_4532560F(context, (int)parameters[0], (CallRuntimeInformation)parameters[1]);
    }

    /// <summary>
    /// Marks the dataset dirty inside a lock. The lock, dirty and unlock requests are each sent
    /// through RequestAsynchronously and awaited in turn, and only then is the frame application
    /// answered true.
    /// </summary>
    private void Sequence_MakePersistent_Impl_4532560F(
        SequenceContext context,
        int callIdentifier,
        CallRuntimeInformation callRuntimeInformation)
    {
      CallRuntimeInformation callResponse = null;
      object[] responseParameters = null;
      if (context.ExecutionPosition < 0)
      {
        throw new ExecutionNotStartedException();
      }

      context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
      if (context.ExecutionPosition != 0)
      {
        responseParameters = (object[])context.PopObject();
        callResponse = (CallRuntimeInformation)context.PopObject();
      }

      // The positions here are 1 after the lock, 2 after the dirty request and 3 after the unlock.
      // The steps must run in the order lock, dirty, unlock. A failed lock or a failed dirty stops
      // the sequence through the assertion, and the frame application then gets no answer.
      if (context.ExecutionPosition != 2 && context.ExecutionPosition != 3)
      {
        if (context.ExecutionPosition != 1)
        {
          if (context.ExecutionPosition > 3)
          {
            throw new ExecutionFinishedException();
          }

          if (AutomaticBreakpoints.ProcessAtomaticBreak(context))
          {
            System.Diagnostics.Debugger.Break();
          }

          // Called with no extra arguments, so the request carries an empty argument array.
          RequestAsynchronously(FDTParametersPort.DataSynchronizationService.LockDataset, context.RequestIdentifier);
          context.Yield();
          if (context.WaitForResponse(1))
          {
            context.PushObject(callResponse);
            context.PushObject(responseParameters);
            context.SequenceParameters[0] = callIdentifier;
            context.SequenceParameters[1] = callRuntimeInformation;
            return;
          }

          context.BreakAfterYield = true;
        }

        if (AutomaticBreakpoints.ProcessAtomaticBreak(context))
        {
          System.Diagnostics.Debugger.Break();
        }

        // Example: a successful lock resumes at position 1, passes this assertion and sends dirty.
        // That request resumes at position 2 and leads on to the unlock.
        DbC.AssertResponseSuccess(this, context, "Cannot lock dataset.");
        RequestAsynchronously(InternalSignals.ApplicationLifetimeManager.Dirty, context.RequestIdentifier);
        context.Yield();
        if (context.WaitForResponse(2))
        {
          context.PushObject(callResponse);
          context.PushObject(responseParameters);
          context.SequenceParameters[0] = callIdentifier;
          context.SequenceParameters[1] = callRuntimeInformation;
          return;
        }

        context.BreakAfterYield = true;
      }

      // On a resume at position 3 the dirty and unlock steps are already done, so control goes
      // straight to the final reply.
      if (context.ExecutionPosition != 3)
      {
        if (AutomaticBreakpoints.ProcessAtomaticBreak(context))
        {
          System.Diagnostics.Debugger.Break();
        }

        DbC.AssertResponseSuccess(this, context, "Cannot send dirty.");
        // The unlock's own result is not asserted. The sequence answers true once the unlock
        // response arrives.
        RequestAsynchronously(FDTParametersPort.DataSynchronizationService.UnlockDataset, context.RequestIdentifier);
        context.Yield();
        if (context.WaitForResponse(3))
        {
          context.PushObject(callResponse);
          context.PushObject(responseParameters);
          context.SequenceParameters[0] = callIdentifier;
          context.SequenceParameters[1] = callRuntimeInformation;
          return;
        }

        context.BreakAfterYield = true;
      }

      if (AutomaticBreakpoints.ProcessAtomaticBreak(context))
      {
        System.Diagnostics.Debugger.Break();
      }

      CallRuntimeInformation request = callRuntimeInformation;
      // The frame application is told true only after the lock, dirty and unlock steps have all
      // completed.
      responseParameters = new object[] { true };
      callResponse = request.CreateResponse(responseParameters);
      // The answer goes to the frame application under the original callIdentifier, not under the
      // sequence's request identifier.
      _fdtOutgoingCallAdapter.Execute(callIdentifier, callResponse);
      context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
    }

    /// <summary>
    /// Builds an internal asynchronous request and sends it through the manager connector. The
    /// response comes back to the sequence waiting on callIdentifier.
    /// </summary>
    private void RequestAsynchronously(
      AsyncHostSignal signal, int callIdentifier, params object[] args)
    {
      // These attributes mark the call as an internal, outgoing, asynchronous request that needs a
      // return value. The sequence waiting on callIdentifier gets that return value as its
      // execution result.
      System.Attribute[] attributeArray =
        {
          new InternalOutgoingAttribute(),
          new AsynchronousAttribute(AsynchronousCallType.AsynchronousRequest),
          new ReturnValueRequiredAttribute(),
        };
      // With no extra arguments the params array is empty, not null, so no null argument is added
      // in that case.
      object[] signalArguments = args;
      // A null params array becomes one null argument, so the request signal always carries at
      // least one argument.
      if (signalArguments == null)
      {
        signalArguments = new object[] { null };
      }

      // This manager's connector is given as the sender, so the response is routed back to this
      // manager.
      CallRuntimeInformation callRuntimeInformation =
        new CallRuntimeInformation(
          _parameterManagerConnector, null, attributeArray, signal.Request, signalArguments);
      // The request is executed under callIdentifier, which Sequence_MakePersistent passes as its
      // own request identifier.
      _parameterManagerConnector.Execute(
        callIdentifier,
        callRuntimeInformation);
    }
  }
}

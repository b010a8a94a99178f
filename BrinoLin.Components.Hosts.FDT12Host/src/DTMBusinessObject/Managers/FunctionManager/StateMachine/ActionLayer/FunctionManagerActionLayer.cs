/*
 * Runs the host's function manager as a set of resumable sequences and guard methods. They answer
 * frame-application requests for the functions document, for documentation and for function
 * invocation, and they open, close and finish the functions the host runs. To start a sequence, an
 * entry method binds a proxy to a SequenceContext and calls CoRoutine.ExecuteSequence. The proxy
 * unpacks SequenceParameters and calls the implementation, which sends a request and, when
 * WaitForResponse says it must wait, pushes its locals and returns, to be entered again at the
 * next ExecutionPosition with the reply in ExecutionResult. ContinueSequenceExecution routes
 * incoming replies to the waiting sequence, and _runningFunctions, keyed by invoke id, is the
 * state that sequences and guards share. InitReferences must run before any sequence that opens or
 * closes ports or builds the functions document.
 */
namespace BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Managers.FunctionManager.StateMachine.ActionLayer
{
    using System;
    using System.Collections;
    using System.Globalization;
    using System.Windows.Forms;
    using BrinoLin.BasicDataTypes;
    using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine.Signals;
    using static BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine.Signals.FDTSignals;
    using static BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine.Signals.SignalParameter.FDTSignals.IDtmActiveXControlDataContainer;
    using static BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine.Signals.SignalParameter.InternalSignals.ManagerManagerCommunicationDataContainer.FunctionManager;
    using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.FDTOutgoingCallAdapter;
    using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Managers.Configuration;
    using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Module;
    using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Types;
    using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Types.Interfaces;
    using BrinoLin.Infrastructure.AsynchronousExecution;
    using BrinoLin.Infrastructure.AsynchronousExecution.Implementation;
    using BrinoLin.Infrastructure.DesignByContract;
    using BrinoLin.Infrastructure.Exceptions;
    using BrinoLin.Infrastructure.Localization;
    using BrinoLin.Infrastructure.Logging;
    using BrinoLin.Services.Application.DataAccess;
    using BrinoLin.Services.Application.UserInteraction.FunctionExecutionService;
    using BrinoLin.Services.Implementation.Clients.Application.DataAccess.BaseSubscriptionService;
    using BrinoLin.Services.Implementation.Clients.Application.DataAccess.DataAccessService;
    using BrinoLin.Services.Implementation.Clients.Application.UserInteraction.FunctionExecutionService;
    using BrinoLin.Services.Implementation.Clients.Infrastructure.Base;
    using BrinoLin.Services.Infrastructure.ApplicationService;
    using BrinoLin.Services.Infrastructure.Base.ServiceProvider;
    using PrireLin.DataTypes;
    using PrireLin.Services.Extensions.Fdt.Helper;
    using BrinoLin.Services.Extension.Fdt.Implementation.Data.Extention.Application.UserInteraction.FunctionExecutionService;

    internal partial class FunctionManagerActionLayer
    {
        /// <summary>
        /// Set once in the constructor from the host runtime information with the "FunctionManager"
        /// suffix. Action_SetLanguage uses it as the prefix of the domain name of the context it
        /// creates for the functions-changed notification.
        /// </summary>
        private readonly string SequenceDomainName;
        #region Constants

        /// <summary>
        /// Prefix for the invoke ids of documentation print runs. GetDocumentation appends the call
        /// identifier to it, and IsRunningPrintFunction and IsRunningNonGUIFunction sort a finished
        /// function by testing whether its invoke id starts with this text.
        /// </summary>
        private const string GetDocumentationInvokeId = "GetDocumentation";

        #endregion Constants

        #region readonly Variables

        /// <summary>
        /// Subscription server used by Activate to subscribe to the Menus and Functions data
        /// objects and by Deactivate to unsubscribe. When its server is null both sequences skip
        /// the round trip and report success at once.
        /// </summary>
        private readonly BaseSubscriptionRequiredService _baseSubscriptionRequiredService;
        /// <summary>
        /// Data-access server that UpdateFunctionCache reads the Menus and Functions data objects
        /// from. A null Server makes that sequence return the fixed placeholder menu document
        /// instead.
        /// </summary>
        private readonly DataAccessRequiredService _dataAccessRequiredService;
        /// <summary>
        /// In the code shown this collection is only read by Dispose, which asserts that it is
        /// empty before the state machine reports that it is disposing.
        /// </summary>
        private readonly FunctionExecutionProvidedServiceCollection _functionExecutionProvidedServices;
        /// <summary>
        /// Its FunctionExecutionServer receives the InvokeFunctionRequest calls for non-GUI
        /// functions and for the print functions that produce documentation.
        /// </summary>
        private readonly FunctionExecutionRequiredService _functionExecutionRequiredService;
        /// <summary>
        /// Connector back into this state machine. It carries the Activate, Deactivate and
        /// Disposing success signals and the ContinueSequenceExecution signal sent to a child
        /// sequence, and it is the reply target for ShowErrorMessage and SetOperationPhase
        /// requests.
        /// </summary>
        private readonly FunctionManagerConnector _functionManagerConnector;
        /// <summary>
        /// Outgoing channel to the frame application. Responses to frame calls go through Execute,
        /// and callbacks such as OnFunctionChanged, OnInvokedFunctionFinished and
        /// CloseActiveXControl go through its callback members.
        /// </summary>
        private readonly FdtOutgoingCallAdapterBase _fdtOutgoingCallAdapter;
        /// <summary>
        /// Supplies the DTM reference, the XmlValidation switch, the resource manager and the
        /// device and product data used in this class.
        /// </summary>
        private readonly HostRuntimeInformation _hostRuntimeInformation;
        /// <summary>
        /// Running functions keyed by invoke id string, with FunctionInstance values. It is a
        /// non-generic Hashtable, so values are read back with "as" casts and Add throws when the
        /// key is already present.
        /// </summary>
        private readonly Hashtable _runningFunctions = new Hashtable();
        /// <summary>
        /// Numeric FDT function ids that CausedByOpenActiveXControlRequest looks up. The ids are
        /// stored as boxed ints, and ArrayList.Contains compares them with Equals, so an int 7
        /// matches a stored 7.
        /// </summary>
        private readonly ArrayList _pendingOpenActiveXControlFunctionIds = new ArrayList();
        /// <summary>
        /// Builds the functions document from menu and function descriptors and maps a numeric FDT
        /// id back to its FunctionDescriptor. GetFunctionDescriptorForFdtId is what
        /// ExternalInvokeNonGuiFunction and GetDocumentation use to resolve the id parsed from a
        /// call document.
        /// </summary>
        private readonly FdtFunctionsDocumentBuilder _fdtFunctionsBuilder;

        #endregion readonly Variables

        #region Variables

        /// <summary>
        /// Null until InitReferences sets it. CreateControlModule and CloseControlModule call
        /// OpenPortRequest and ClosePortRequest on it, so neither can run before initialization.
        /// </summary>
        private IApplicationServer _applicationServer;
        /// <summary>
        /// Set by Activate from the subscribe response and passed by Deactivate to
        /// UnsubscribeRequest.
        /// </summary>
        private int _functionsChangedSubscriptionIdentifier;
        /// <summary>
        /// Sequence identifier that an InternalSignals.Controls.Initialize.Request resumes in
        /// ContinueSequenceExecution, where a value of zero is rejected.
        /// </summary>
        private int _internalInvokeFunctionSequenceIdentifier;
        /// <summary>
        /// Starts empty. GetFunctions compares each parsed operation phase with it and sends
        /// SetOperationPhaseRequest only when the phase differs, storing the new value before the
        /// request goes out.
        /// </summary>
        private string _lastOperationPhase;
        /// <summary>
        /// Set by InitReferences. UpdateFunctionCache reads UserInformation.UserCapabilities from
        /// it when it builds the functions document, so it must be set before that sequence reaches
        /// the builder.
        /// </summary>
        internal RootDataObject _moduleDataset;

        #endregion Variables

        #region Constructor

        /// <summary>
        /// Stores the collaborators passed in and creates the document builder. The application
        /// server and module dataset come later through InitReferences, so the object is not ready
        /// for port or cache sequences until then.
        /// </summary>
        internal FunctionManagerActionLayer(HostRuntimeInformation hostRuntimeInformation,
            FdtOutgoingCallAdapterBase fdtOutgoingCallAdapter,
            FunctionManagerConnector functionManagerConnector,
            FunctionExecutionProvidedServiceCollection functionExecutionProvidedServices,
            BaseSubscriptionRequiredService baseSubscriptionRequiredService,
            DataAccessRequiredService dataAccessRequiredService,
            FunctionExecutionRequiredService functionExecutionRequiredService)
        {
            // A null for any of the seven collaborators fails here, before any field is assigned.
            DbC.RequireParameterNotNull(this, fdtOutgoingCallAdapter, functionManagerConnector, functionExecutionProvidedServices, dataAccessRequiredService, baseSubscriptionRequiredService, functionExecutionRequiredService, hostRuntimeInformation);

            _hostRuntimeInformation = hostRuntimeInformation;
            _fdtOutgoingCallAdapter = fdtOutgoingCallAdapter;

            _functionExecutionProvidedServices = functionExecutionProvidedServices;
            _functionManagerConnector = functionManagerConnector;
            _dataAccessRequiredService = dataAccessRequiredService;
            _baseSubscriptionRequiredService = baseSubscriptionRequiredService;
            _functionExecutionRequiredService = functionExecutionRequiredService;
            // Left null on purpose so that the guard in InitReferences can tell whether references
            // were already set.
            _applicationServer = null;
            // Empty, so the first non-empty operation phase parsed by GetFunctions always counts
            // as a change and triggers SetOperationPhaseRequest.
            _lastOperationPhase = string.Empty;
            _fdtFunctionsBuilder = new FdtFunctionsDocumentBuilder();
            // The domain name depends on the host runtime information, so different hosts get
            // different sequence domains for the same manager.
            SequenceDomainName = HostSequenceDomainName.GetName(hostRuntimeInformation, "FunctionManager");
        }

        #endregion Constructor

        #region Public Properties

        /// <summary>
        /// Counts every entry in _runningFunctions, including a documentation print run while
        /// GetDocumentation waits for it to finish.
        /// </summary>
        public int NumberOfRunningFunctions
        {
            get { return _runningFunctions.Keys.Count; }
        }

        #endregion Public Properties

        /// <summary>
        /// Binds the application server and module dataset after construction. Only the server is
        /// checked for null, and a second call fails the DbC rule below.
        /// </summary>
        internal void InitReferences(IApplicationServer applicationServer, RootDataObject moduleDataset)
        {
            DbC.RequireParameterNotNull(this, applicationServer);
            // References may be set only once, so a second initialization is rejected.
            DbC.Require(this, _applicationServer == null, "Application server is already set.");
            _applicationServer = applicationServer;
            _moduleDataset = moduleDataset;
        }
        /// <summary>
        /// Builds the response to a request call with the given payload. The assert ties this
        /// helper to request signals, since a response can only be built from one.
        /// </summary>
        private CallRuntimeInformation createResponse(CallRuntimeInformation request, params object[] destinationParams)
        {
            DbC.RequireParameterNotNull(this, request);
            DbC.Assert(this, request.DTMStateMachineSignal is RequestSignal, "Wrong signal type.");
            return request.CreateResponse(destinationParams);
        }

        /// <summary>
        /// Turns a generic error into the service-specific error response for an InvokeFunction or
        /// Cancel request. The error is wrapped in CannotExecuteFunctionException or
        /// CannotCancelFunctionExecutionException, and the response carries the call identifier so
        /// that the service client can match it to its request.
        /// </summary>
        private AsyncResult createServiceResponseDataWithError(int callIdentifier, CallRuntimeInformation call,
                                                               BrinoLinException result)
        {
            AsyncResult serviceResponseData = null;
            // Only InvokeFunction and Cancel requests have an error response type. For any other
            // signal the assert fails and the method returns null.
            if (call.DTMStateMachineSignal == BrinoLinSignals.FunctionExecutionPort.FunctionExecutionService.InvokeFunction.Request)
            {
                result = new CannotExecuteFunctionException(result);
                serviceResponseData = new FunctionExecutionClientData.InvokeFunctionResponse(callIdentifier, result, null);
            }
            if (call.DTMStateMachineSignal == BrinoLinSignals.FunctionExecutionPort.FunctionExecutionService.Cancel.Request)
            {
                result = new CannotCancelFunctionExecutionException(result);
                serviceResponseData = new FunctionExecutionClientData.CancelResponse(callIdentifier, result, null);
            }
            DbC.Assert(this, serviceResponseData != null, "Unknonw signal found. Cannot create error response for this signal");
            return serviceResponseData;
        }

        /// <summary>
        /// Logs the signal name and call identifier and does nothing else; the request gets no
        /// response from here.
        /// </summary>
        public void IgnoreSignal(int callIdentifier, CallRuntimeInformation call)
        {
            Log.Info(this, "The signal " + (string)call.DTMStateMachineSignal + " (" + callIdentifier + " ) was ignored.");
        }

        /// <summary>
        /// Answers a request that the state-machine state does not allow. Info and internal signals
        /// receive their default result, or an empty response, through the outgoing adapter.
        /// Service requests receive an error response on the connector passed as their first
        /// parameter, and manager signals are rejected outright.
        /// </summary>
        public void ProcessCannotExecuteError(int callIdentifier, CallRuntimeInformation call)
        {
            DbC.RequireParameterNotNull(this, call);
            // Manager signals are internal state-machine traffic and have no caller that expects
            // an error response.
            DbC.Require(this, call.DTMStateMachineSignal.GetSignalType() != HostSignalType.Managers, "Signal type is not supported.");
            DbC.Require(this, call.DTMStateMachineSignal is RequestSignal, "Signal type should be request.");

            //no error processing done = default response set
            if (call.DTMStateMachineSignal.GetSignalType() == HostSignalType.Info ||
                call.DTMStateMachineSignal.GetSignalType() == HostSignalType.Internal)
            {
                CallRuntimeInformation defaultResponse;
                // A default execution result, when the call carries one, becomes the payload, so
                // the caller sees a normal answer rather than an error.
                if (call.IsDefaultExecutionResultExists())
                {
                    defaultResponse = createResponse(call, call.DefaultExecutionResult);
                }
                else
                {
                    defaultResponse = createResponse(call);
                }
                // Info and internal requests came through the outgoing adapter path, so their
                // default response is returned that way and the method stops.
                _fdtOutgoingCallAdapter.Execute(callIdentifier, defaultResponse);
                return;
            }

            // The generic error that createServiceResponseDataWithError wraps into the
            // signal-specific exception type.
            HostException result = new HostException("Execution is not allowed by function manager state machine.");

            // Service requests carry the connector to answer on as their first parameter.
            DbC.Require(this, call.DestinationMethodParameters.Length > 0, "Wrong amount of signal parameters.");
            DbC.Require(this, call.DestinationMethodParameters[0] is ISignalConnector,
                        "Server should support ISignalConnector");
            // Only InvokeFunction and Cancel requests get a non-null result here. Any other
            // service request fails the assert inside the helper.
            AsyncResult serviceResponseData = createServiceResponseDataWithError(callIdentifier, call, result);

            ISignalConnector serviceConnector = call.DestinationMethodParameters[0] as ISignalConnector;
            CallRuntimeInformation response = createResponse(call, serviceResponseData);
            // The response goes to the requesting service's own connector, not to the frame
            // application.
            serviceConnector.Execute(callIdentifier, response);
        }

        #region Sequence_InvokeFunctionError

        /// <summary>
        /// Unpacks SequenceParameters by position: index 0 is the error and index 1 the showError
        /// flag. The order must match the arguments the entry method passes to ExecuteSequence and
        /// the values the implementation writes back before it waits.
        /// </summary>
        [SequenceImplementationFound]
        private void Sequence_InvokeFunctionError_Proxy_13B7B21B(SequenceContext context)
        {
            object[] parameters = context.SequenceParameters;
            Sequence_InvokeFunctionError_Impl_13B7B21B(context, (BrinoLinException)parameters[0], (bool)parameters[1]);
        }

        /// <summary>
        /// Logs the localized "function cannot be started" message. With showError set, it also
        /// asks for an error dialog and waits at position 1 for its reply, which ends the sequence;
        /// otherwise it finishes at once.
        /// </summary>
        private void Sequence_InvokeFunctionError_Impl_13B7B21B(SequenceContext context, BrinoLinException error, bool showError)
        {
            //Send error message to application 
            if (context.ExecutionPosition < 0)
                throw new ExecutionNotStartedException();
            // The internal state marks the sequence as running; every path through the method ends
            // by setting SequenceFinished.
            context.ExecutionState = SequenceContext.SequenceExecutionState.SequenceInternalState;
            LocalizedStringValue dialogTitle;
            LocalizedStringValue errorMessage;
            // Carried through the push and pop pairs with the other locals, so a resumed run finds
            // the stack in the shape it was left in.
            object[] localVariables = null;
            // When a resumed sequence continues, its locals are popped in reverse of the order
            // they were pushed at the yield. Adding or reordering a pushed local means changing
            // both places.
            if (context.ExecutionPosition != 0)
            {
                localVariables = (object[])context.PopObject();
                errorMessage = (LocalizedStringValue)context.PopObject();
                dialogTitle = (LocalizedStringValue)context.PopObject();
            }
            // Any position other than 1 means a first run. Position 0 does the work, and positions
            // above 1 do not exist in this sequence, so they throw.
            if (context.ExecutionPosition != 1)
            {
                if (context.ExecutionPosition > 1) throw new ExecutionFinishedException();
                if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
                // The dialog has no title; only the message text is shown.
                dialogTitle = LocalizedStringValue.Empty;

                 // The error's Message fills placeholder {0}. For example, an error with message
                 // "port busy" gives "The function cannot be started. Additional error message:
                 // port busy."
                 errorMessage = new LocalizedStringValue(
                        "DTMBusinessObject.BrinoLin.DTMBusinessObject",
                        "InvokeFunctionErrorText",
                        "00000000-0003-0000-0016-000000000008",
                        "The function cannot be started. Additional error message: {0}.",
                        "The error that is displayed if the function cannot be started.",
                        error.Message);

                  // The message is logged whether or not a dialog is shown, so the failure is
                  // always recorded.
                  Log.Error(this, errorMessage.ToString());

                // Without a dialog the sequence finishes at once and does not wait for a response.
                if (showError)
                {
                    // The request carries this context's RequestIdentifier and names the function
                    // manager connector as the reply target. The reply resumes this same sequence
                    // at position 1.
                    _fdtOutgoingCallAdapter.InternalCallbacks.ShowErrorMessageRequest(context.RequestIdentifier,
                        _functionManagerConnector, dialogTitle, errorMessage);
                    //EXECUTION POINT 1
                    context.Yield();
                    #region autogen
                    // When the context must wait, the three locals are pushed in the reverse of
                    // the pop order at the top, and the parameters are written back so that the
                    // proxy can pass them in again on re-entry.
                    if (context.WaitForResponse(1))
                    {
                        context.PushObject(dialogTitle);
                        context.PushObject(errorMessage);
                        context.PushObject(localVariables);
                        context.SequenceParameters[0] = error;
                        context.SequenceParameters[1] = showError;
                        return;
                    }
                    // Reached when WaitForResponse returns false. Execution then runs on to the
                    // finishing code without returning.
                    context.BreakAfterYield = true;
                    #endregion
                }
                else
                {
                    goto SkipWaitingPosition1;
                }
            }
            if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
        //No wait is performed at the moment
        SkipWaitingPosition1:
            context.ExecutionState = SequenceContext.SequenceExecutionState.SequenceFinished;
            // Nothing is set as the sequence result; the caller only learns that the sequence
            // finished.
            return;
        }

        /// <summary>
        /// Starts the error sequence. A null context is replaced by a new one, and a disposed
        /// context is refused with an explanatory message, because a finished context cannot be
        /// restarted.
        /// </summary>
        public void Sequence_InvokeFunctionError(SequenceContext context, BrinoLinException error, bool showError)
        {
            SequenceFunction function = Sequence_InvokeFunctionError_Proxy_13B7B21B;
            if (context == null)
                context = new SequenceContext();
            if (context.IsDisposed())
                throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            // The proxy is what the coroutine runner calls on every entry, including re-entries
            // after a wait, so it must be set before ExecuteSequence.
            context.ContextInformation.SequenceFunction = function;
            // The arguments become SequenceParameters in this order: error, then showError,
            // matching the indexes the proxy reads.
            CoRoutine.ExecuteSequence(context, error, showError);
        }

        #endregion

        #region Sequence_OpenGUIError

        /// <summary>
        /// Reads the error at index 0 and the showError flag at index 1, in the order
        /// Sequence_OpenGUIError passes them.
        /// </summary>
        [SequenceImplementationFound]
        private void Sequence_OpenGUIError_Proxy_6E94BFB5(SequenceContext context)
        {
            object[] parameters = context.SequenceParameters;
            Sequence_OpenGUIError_Impl_6E94BFB5(context, (BrinoLinException)parameters[0], (bool)parameters[1]);
        }

        /// <summary>
        /// Same steps as the invoke-error sequence, but with the window-open message: log, show an
        /// optional dialog, wait at position 1 only when the dialog was requested, then finish.
        /// </summary>
        private void Sequence_OpenGUIError_Impl_6E94BFB5(SequenceContext context, BrinoLinException error, bool showError)
        {
            if (context.ExecutionPosition < 0)
                throw new ExecutionNotStartedException();
            context.ExecutionState = SequenceContext.SequenceExecutionState.SequenceInternalState;
            LocalizedStringValue dialogTitle;
            LocalizedStringValue errorMessage;
            object[] localVariables = null;
            // On re-entry at position 1 the message, title and locals are restored in the reverse
            // of the push order below.
            if (context.ExecutionPosition != 0)
            {
                localVariables = (object[])context.PopObject();
                errorMessage = (LocalizedStringValue)context.PopObject();
                dialogTitle = (LocalizedStringValue)context.PopObject();
            }
            if (context.ExecutionPosition != 1)
            {
                if (context.ExecutionPosition > 1) throw new ExecutionFinishedException();
                if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
                dialogTitle = LocalizedStringValue.Empty;

                // The error's Message fills {0}. This text has no closing period, unlike the start
                // and close texts.
                errorMessage = new LocalizedStringValue(
                    "DTMBusinessObject.BrinoLin.DTMBusinessObject",
                    "OpenGUIErrorText",
                    "00000000-0003-0000-0016-000000000006",
                    "The window cannot be opened. Additional error message: {0}",
                    "The error that is displayed if the GUI function cannot be opened.",
                    error.Message);

                Log.Error(this, errorMessage.ToString());

                if (showError)
                {
                    // The dialog reply comes back through the function manager connector to this
                    // sequence's RequestIdentifier.
                    _fdtOutgoingCallAdapter.InternalCallbacks.ShowErrorMessageRequest(context.RequestIdentifier,
                        _functionManagerConnector, dialogTitle, errorMessage);
                    //EXECUTION POINT 1
                    context.Yield();
                    #region autogen
                    // On a wait, the title, message and locals are pushed and the two parameters
                    // are saved, so that position 1 can unwind them.
                    if (context.WaitForResponse(1))
                    {
                        context.PushObject(dialogTitle);
                        context.PushObject(errorMessage);
                        context.PushObject(localVariables);
                        context.SequenceParameters[0] = error;
                        context.SequenceParameters[1] = showError;
                        return;
                    }
                    context.BreakAfterYield = true;
                    #endregion
                }
                else
                {
                    goto SkipWaitingPosition1;
                }
            }
            if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
        //No wait is performed at the moment
        SkipWaitingPosition1:
            context.ExecutionState = SequenceContext.SequenceExecutionState.SequenceFinished;
            return;
        }

        /// <summary>
        /// Entry point for the open-window error report. It follows the same context rules as the
        /// other entries: a null context is created and a disposed one is refused.
        /// </summary>
        public void Sequence_OpenGUIError(SequenceContext context, BrinoLinException error, bool showError)
        {
            SequenceFunction function = Sequence_OpenGUIError_Proxy_6E94BFB5;
            if (context == null)
                context = new SequenceContext();
            if (context.IsDisposed())
                throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            context.ContextInformation.SequenceFunction = function;
            CoRoutine.ExecuteSequence(context, error, showError);
        }

        #endregion

        #region Sequence_CloseGUIError

        /// <summary>
        /// Reads the error at index 0 and the showError flag at index 1.
        /// </summary>
        [SequenceImplementationFound]
        private void Sequence_CloseGUIError_Proxy_8595B7B0(SequenceContext context)
        {
            object[] parameters = context.SequenceParameters;
            Sequence_CloseGUIError_Impl_8595B7B0(context, (BrinoLinException)parameters[0], (bool)parameters[1]);
        }

        /// <summary>
        /// Same steps as the other error sequences, with the window-close message.
        /// InternalCloseGUIFunction starts it with showError false, so on that path it logs and
        /// finishes without a dialog or a wait.
        /// </summary>
        private void Sequence_CloseGUIError_Impl_8595B7B0(SequenceContext context, BrinoLinException error, bool showError)
        {
            //Send error message to application 
            if (context.ExecutionPosition < 0)
                throw new ExecutionNotStartedException();
            context.ExecutionState = SequenceContext.SequenceExecutionState.SequenceInternalState;
            LocalizedStringValue dialogTitle;
            LocalizedStringValue errorMessage;
            object[] localVariables = null;
            if (context.ExecutionPosition != 0)
            {
                localVariables = (object[])context.PopObject();
                errorMessage = (LocalizedStringValue)context.PopObject();
                dialogTitle = (LocalizedStringValue)context.PopObject();
            }
            if (context.ExecutionPosition != 1)
            {
                if (context.ExecutionPosition > 1) throw new ExecutionFinishedException();
                if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
                dialogTitle = LocalizedStringValue.Empty;

                // Uses its own resource key and GUID, so this text is localized separately from
                // the start and open texts.
                errorMessage =
                    new LocalizedStringValue(
                        "DTMBusinessObject.BrinoLin.DTMBusinessObject",
                        "CloseGUIErrorText",
                        "00000000-0003-0000-0016-000000000003",
                        "The window cannot be closed. Additional error message: {0}.",
                        "The error that is displayed if the GUI function cannot be closed.", error.Message);

                Log.Error(this, errorMessage.ToString());

                if (showError)
                {
                    // Only reached when showError is true; the request reuses this context's
                    // RequestIdentifier so that the reply finds this sequence.
                    _fdtOutgoingCallAdapter.InternalCallbacks.ShowErrorMessageRequest(context.RequestIdentifier,
                        _functionManagerConnector, dialogTitle, errorMessage);
                    //EXECUTION POINT 1
                    context.Yield();
                    #region autogen
                    // On a wait, the push order must mirror the pops at the top of the method.
                    if (context.WaitForResponse(1))
                    {
                        context.PushObject(dialogTitle);
                        context.PushObject(errorMessage);
                        context.PushObject(localVariables);
                        context.SequenceParameters[0] = error;
                        context.SequenceParameters[1] = showError;
                        return;
                    }
                    context.BreakAfterYield = true;
                    #endregion
                }
                else
                {
                    goto SkipWaitingPosition1;
                }
            }
            if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
        SkipWaitingPosition1:
            context.ExecutionState = SequenceContext.SequenceExecutionState.SequenceFinished;
            return;
        }

        /// <summary>
        /// Entry point for the close-window error report. InternalCloseGUIFunction calls it with a
        /// child context, so its finish is reported back to the parent's wait at position 5.
        /// </summary>
        public void Sequence_CloseGUIError(SequenceContext context, BrinoLinException error, bool showError)
        {
            SequenceFunction function = Sequence_CloseGUIError_Proxy_8595B7B0;
            if (context == null)
                context = new SequenceContext();
            if (context.IsDisposed())
                throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            context.ContextInformation.SequenceFunction = function;
            CoRoutine.ExecuteSequence(context, error, showError);
        }

        #endregion

        /// <summary>
        /// This method continue sequence execution based upon call and callIdentifier
        /// callIdentifier = request identifier which was used during forking the sequence
        /// </summary>
        public void ContinueSequenceExecution(int callIdentifier, CallRuntimeInformation call)
        {
            // Every incoming signal is logged by name before it is routed.
            Log.Info(this, "ContinueSequenceExecution for signal: " + (string)call.DTMStateMachineSignal);
            // Each signal branch resumes a different waiting sequence. Some are keyed by the call
            // identifier, others by an identifier kept on the function instance or inside the
            // payload. Branch order matters only where a guard such as IsNestedCall sends the same
            // signal to a different owner.
            if (call.DTMStateMachineSignal == InternalSignals.ContinueSequenceExecution)
            {
                // A ContinueSequenceExecution signal carries exactly one AsyncResult and resumes
                // the sequence whose identifier was used as the call identifier.
                // InternalCloseGUIFunction relies on this when it sends such a signal to its
                // child's RequestIdentifier.
                DbC.Require(this, call.DestinationMethodParameters.Length == 1, "Only one destination parameter is expected.");
                DbC.Require(this, call.DestinationMethodParameters[0] is AsyncResult,
                    "The parameter should be inherited from AsyncResult object.");
                AsyncResult serviceResponseData = call.DestinationMethodParameters[0] as AsyncResult;
                CoRoutine.ContinueSequence(callIdentifier, serviceResponseData);
                return;
            }
            // A nested InvokeFunction request carries its GUIFunctionParameters at index 2, and
            // their SequenceIdentifier names the waiting sequence. The call identifier and call
            // are passed on, which is the int and CallRuntimeInformation pair that
            // parseNestedInvokeGUIFunctionRequest checks for in the response parameters.
            if (call.DTMStateMachineSignal == BrinoLinSignals.FunctionExecutionPort.FunctionExecutionService.InvokeFunction.Request && IsNestedCall(call))
            {
                DbC.Require(this, call.DestinationMethodParameters[2] is GUIFunctionParameters, "The parameter should be of GUIFunctionParameters type.");
                GUIFunctionParameters functionParameters = call.DestinationMethodParameters[2] as GUIFunctionParameters;
                int sequenceIdentifier = functionParameters.SequenceIdentifier;
                CoRoutine.ContinueSequence(sequenceIdentifier, BrinoLinException.Success, callIdentifier, call);
                return;
            }
            if (call.DTMStateMachineSignal == InternalSignals.Controls.Initialize.Request)
            {
                // Zero means no internal invoke sequence is waiting, so Initialize.Request is
                // rejected in that state.
                DbC.Require(this, _internalInvokeFunctionSequenceIdentifier > 0, "Invalid internal invoke function sequence identifier.");
                // The call identifier and call are forwarded as the result of the waiting internal
                // invoke sequence, so that it can reply to this Initialize request itself.
                CoRoutine.ContinueSequence(_internalInvokeFunctionSequenceIdentifier, BrinoLinException.Success, callIdentifier, call);
                return;
            }
            // For an Open request, parameter 0 is the identifier of the sequence waiting for it,
            // and the same call is later checked by parseOpenControlRequest for its four
            // parameters.
            if (call.DTMStateMachineSignal == InternalSignals.Controls.Open.Request)
            {
                DbC.Require(this, call.DestinationMethodParameters.Length > 0, "Wrong amount of parameters.");
                DbC.Require(this, call.DestinationMethodParameters[0] is int, "Wrong parameter type.");
                int sequenceIdentifier = (int)call.DestinationMethodParameters[0];
                CoRoutine.ContinueSequence(sequenceIdentifier, BrinoLinException.Success, callIdentifier, call);
                return;
            }
            // A Close request names its function through the PrepareToRelease payload, and the
            // FunctionInstance records which close sequence to resume. A request for an invoke id
            // that is not running fails the DbC rule here.
            if (call.DTMStateMachineSignal == InternalSignals.Controls.Close.Request)
            {
                string invokeId = GetInvokeIdFromCloseRequest(call);
                FunctionInstance functionInstance = _runningFunctions[invokeId] as FunctionInstance;
                DbC.Require(this, functionInstance != null, "Function instance cannot be null.");
                int sequenceIdentifier = functionInstance.CloseSequenceIdentifier;
                CoRoutine.ContinueSequence(sequenceIdentifier, BrinoLinException.Success, callIdentifier, call);
                return;
            }
            // A nested Cancel is one for an instance that IsNestedCall found already closing, so
            // that instance's CloseSequenceIdentifier names the close sequence that receives it.
            if (call.DTMStateMachineSignal == BrinoLinSignals.FunctionExecutionPort.FunctionExecutionService.Cancel.Request && IsNestedCall(call))
            {
                DbC.Require(this, call.DestinationMethodParameters[1] is FdtFunctionInstanceHandle, "The parameter should be of FdtFunctionInstanceHandle type.");
                FdtFunctionInstanceHandle handleInternal = call.DestinationMethodParameters[1] as FdtFunctionInstanceHandle;
                DbC.Require(this, handleInternal != null, "The parameter cannot be null.");
                FunctionInstance functionInstance = _runningFunctions[handleInternal.InvokeId] as FunctionInstance;
                DbC.Require(this, functionInstance != null, "Function instance cannot be null.");
                int sequenceIdentifier = functionInstance.CloseSequenceIdentifier;
                CoRoutine.ContinueSequence(sequenceIdentifier, BrinoLinException.Success, callIdentifier, call);
                return;
            }
            // A finished notification is routed by its external handle, found in
            // ResponseParameters[0], to the sequence stored in FunctionFinishedSequenceIdentifier.
            // Both GetDocumentation and CloseControlModule set that field before they wait for
            // this signal.
            if (call.DTMStateMachineSignal == BrinoLinSignals.MainPort.FunctionExecutionService.FunctionFinishedNotification)
            {
                DbC.Require(this, call.DestinationMethodParameters.Length == 1, "Wrong amount of parameters.");
                DbC.Require(this, call.DestinationMethodParameters[0] is AsyncResult, "Wrong parameter type.");
                AsyncResult executionResult = call.DestinationMethodParameters[0] as AsyncResult;
                DbC.Require(this, executionResult.ResponseParameters[0] is FunctionInstanceHandle, "Wrong parameter type.");
                FunctionInstanceHandle handle = executionResult.ResponseParameters[0] as FunctionInstanceHandle;
                FunctionInstance functionInstance = getFunctionByExternalHandle(handle);
                DbC.Require(this, functionInstance != null, "Function instance cannot be null.");
                int sequenceIdentifier = functionInstance.FunctionFinishedSequenceIdentifier;
                CoRoutine.ContinueSequence(sequenceIdentifier, BrinoLinException.Success, callIdentifier, call);
                return;
            }
            // Replies to frame-application events carry no parameters. The exception on the call
            // becomes the execution result of the sequence waiting on this call identifier, which
            // FunctionsChanged and FinishFunction then read.
            if (call.DTMStateMachineSignal == IDtmEvents.OnApplicationClosed.Response ||
                call.DTMStateMachineSignal == IDtmEvents.OnFunctionChanged.Response ||
                call.DTMStateMachineSignal == IDtmEvents.OnInvokedFunctionFinished.Response)
            {
                DbC.Require(this, call.DestinationMethodParameters.Length == 0,
                    "No destination parameters are required");
                CoRoutine.ContinueSequence(callIdentifier, call.Exception);
                return;
            }
            // This branch has no return, but no later branch matches OnPrint.Response, so
            // execution falls out of the method with no further effect.
            if (call.DTMStateMachineSignal == IDtmEvents.OnPrint.Response)
            {
                //Will be ignored for 1.2 version
                CoRoutine.ContinueSequence(callIdentifier, BrinoLinException.Success);
            }
            // Both ActiveX control replies carry one bool, passed on as the response parameters.
            // InternalCloseGUIFunction reads it with ToBoolean after the close reply arrives.
            if (call.DTMStateMachineSignal == IFdtActiveX.CloseActiveXControlRequest.Response ||
                call.DTMStateMachineSignal == IFdtActiveX.OpenActiveXControlRequest.Response)
            {
                DbC.Require(this, call.DestinationMethodParameters.Length == 1,
                    "No destination parameters are required");
                DbC.Require(this, call.DestinationMethodParameters[0] is bool,
                    "No destination parameters are required");
                CoRoutine.ContinueSequence(callIdentifier, BrinoLinException.Success, call.DestinationMethodParameters);
                return;
            }
        }

        #region Sequence_FunctionsChanged
        /// <summary>
        /// Reads the call identifier at index 0 and the call at index 1.
        /// </summary>
        [SequenceImplementationFound]
        private void Sequence_FunctionsChanged_Proxy_6CDBC93F(SequenceContext context)
        {
            object[] parameters = context.SequenceParameters;
            Sequence_FunctionsChanged_Impl_6CDBC93F(context, (int)parameters[0], (CallRuntimeInformation)parameters[1]);
        }

        /// <summary>
        /// Tells the frame application that the function list changed and waits at position 1 for
        /// its reply. A failed reply is only logged as a warning, so the sequence always ends as
        /// finished.
        /// </summary>
        private void Sequence_FunctionsChanged_Impl_6CDBC93F(SequenceContext context, int callIdentifier, CallRuntimeInformation call)
        {
            if (context.ExecutionPosition < 0)
                throw new ExecutionNotStartedException();
            context.ExecutionState = SequenceContext.SequenceExecutionState.SequenceInternalState;
            // Empty because this sequence keeps no locals across its one wait, so nothing has to
            // be restored.
            if (context.ExecutionPosition != 0)
            {
            }
            if (context.ExecutionPosition != 1)
            {
                if (context.ExecutionPosition > 1) throw new ExecutionFinishedException();
                if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
                Log.Info(this, "Functions changed signal received.");
                // The first argument is null, and the DTM reference tells the frame which DTM's
                // functions changed.
                _fdtOutgoingCallAdapter.FrameApplicationCallbacks.OnFunctionChangedRequest(null, context.RequestIdentifier, _hostRuntimeInformation.DtmReference);
                //EXECUTION POINT 1
                context.Yield();
                #region autogen
                if (context.WaitForResponse(1))
                {
                    // Only the two parameters are saved on a wait; there are no locals to push.
                    context.SequenceParameters[0] = callIdentifier;
                    context.SequenceParameters[1] = call;
                    return;
                }
                context.BreakAfterYield = true;
                #endregion
            }
            if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
            // The reply's ExecutionResult decides only which log line is written.
            if (context.ExecutionResult.IsSuccessful())
            {
                Log.Info(this, "Frame application is informed about changed functions.");
            }
            else
            {
                Log.Warn(this, "OnFunctionChanged call failed.", context.ExecutionResult.ResponseCode);
            }
            context.ExecutionState = SequenceContext.SequenceExecutionState.SequenceFinished;
            return;
        }

        public void Sequence_FunctionsChanged(SequenceContext context, int callIdentifier, CallRuntimeInformation call)
        {
            SequenceFunction function = Sequence_FunctionsChanged_Proxy_6CDBC93F;
            if (context == null)
                context = new SequenceContext();
            if (context.IsDisposed())
                throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            context.ContextInformation.SequenceFunction = function;
            CoRoutine.ExecuteSequence(context, callIdentifier, call);
        }

        #endregion

        #region Sequence_UpdateFunctionCache

        /// <summary>
        /// Takes no parameters. SequenceParameters is read but not used, because this sequence
        /// needs only the context.
        /// </summary>
        [SequenceImplementationFound]
        private void Sequence_UpdateFunctionCache_Proxy_6317D652(SequenceContext context)
        {
            object[] parameters = context.SequenceParameters;
            Sequence_UpdateFunctionCache_Impl_6317D652(context);
        }

        /// <summary>
        /// Produces the functions document that GetFunctions returns. It reads the Menus and
        /// Functions data objects, builds the document for the current user's capabilities and
        /// validates it when XML validation is on, then sets it as the sequence result together
        /// with Success. When there is no data-access server, a fixed placeholder document is used
        /// instead.
        /// </summary>
        private void Sequence_UpdateFunctionCache_Impl_6317D652(SequenceContext context)
        {
            if (context.ExecutionPosition < 0)
                throw new ExecutionNotStartedException();
            context.ExecutionState = SequenceContext.SequenceExecutionState.SequenceInternalState;
            string functionsDocument = null;
            DataReference[] refParam1;
            DataAccessClientData.ReadDataObjectsResponse readDataObjectsResponse = null;
            GenericListValue<MenuDescriptor> menuList = null;
            GenericListValue<FunctionDescriptor> functionList = null;
            FdtDocumentValidator fdtDocumentValidator = null;
            DataReference[] refParam3 = null;
            object[] localVariables = null;
            // These eight values are popped in the exact reverse of the pushes made before the
            // wait; a change to one list must be copied to the other.
            if (context.ExecutionPosition != 0)
            {
                localVariables = (object[])context.PopObject();
                refParam3 = (DataReference[])context.PopObject();
                fdtDocumentValidator = (FdtDocumentValidator)context.PopObject();
                functionList = (GenericListValue<FunctionDescriptor>)context.PopObject();
                menuList = (GenericListValue<MenuDescriptor>)context.PopObject();
                readDataObjectsResponse = (DataAccessClientData.ReadDataObjectsResponse)context.PopObject();
                refParam1 = (DataReference[])context.PopObject();
                functionsDocument = (string)context.PopObject();
            }
            if (context.ExecutionPosition != 1)
            {
                if (context.ExecutionPosition > 1) throw new ExecutionFinishedException();
                if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
                Log.Info(this, "Sequence_UpdateFunctionCache");
                if (_dataAccessRequiredService.Server != null)
                {
                    // The second DataReference argument is the position of the object in the
                    // request: Menus at 0 and Functions at 1. The response is read by the same
                    // indexes below.
                    DataReference[] _localDataReferences1 = new DataReference[2];
                    _localDataReferences1[0] = new DataReference(new DataObjectReferenceValue("Menus"), 0);
                    _localDataReferences1[1] = new DataReference(new DataObjectReferenceValue("Functions"), 1);
                    refParam1 = _localDataReferences1;
                    // The reply resumes this sequence at position 1 with a ReadDataObjectsResponse
                    // in ExecutionResult.
                    _dataAccessRequiredService.Server.ReadDataObjectsRequest(context.RequestIdentifier, refParam1);
                    //EXECUTION POINT 1
                    context.Yield();
                    #region autogen
                    if (context.WaitForResponse(1))
                    {
                        context.PushObject(functionsDocument);
                        context.PushObject(refParam1);
                        context.PushObject(readDataObjectsResponse);
                        context.PushObject(menuList);
                        context.PushObject(functionList);
                        context.PushObject(fdtDocumentValidator);
                        context.PushObject(refParam3);
                        context.PushObject(localVariables);
                        return;
                    }
                    context.BreakAfterYield = true;
                    #endregion
                }
                else
                {
                    // Without a data-access server a fixed placeholder menu is returned, so
                    // GetFunctions always yields a document that can be checked against the
                    // schema.
                    functionsDocument = "<?xml version=\"1.0\"?><FDT xmlns=\"x-schema:DTMFunctionsSchema.xml\" xmlns:fdt=\"x-schema:FDTDataTypesSchema.xml\"><Functions label=\"No FDT Function menu\" fdt:name=\"No FDT Function menu\" help=\"No FDT Function menu\" /></FDT>";
                    // The jump skips reading the response and goes straight to validation, so the
                    // placeholder is checked against the same schema as a built document.
                    goto SkipImplementationWithoutMetadata;
                }
            }
            if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
            // A failed read or a reply of the wrong type fails the DbC check here, before either
            // data object is touched.
            DbC.AssertResponseSuccess(this, context);
            DbC.AssertResponseType(this, context, typeof(DataAccessClientData.ReadDataObjectsResponse));
            readDataObjectsResponse = context.ExecutionResult.Result as DataAccessClientData.ReadDataObjectsResponse;
            // Index 0 holds Menus and index 1 holds Functions, in the same order as the references
            // in the read request.
            menuList = ((DataContainer)readDataObjectsResponse.DataObjects[0]).Value as GenericListValue<MenuDescriptor>;
            functionList = ((DataContainer)readDataObjectsResponse.DataObjects[1]).Value as GenericListValue<FunctionDescriptor>;

            // The builder combines the two lists with the user's capabilities and the resource
            // manager. It needs _moduleDataset, so InitReferences must already have run.
            functionsDocument = _fdtFunctionsBuilder.Calculate(functionList.Value, menuList.Value, _moduleDataset.UserInformation.UserCapabilities.Value, _hostRuntimeInformation.ResourceManager);

            // The same placeholder is used when the builder returns null or an empty string.
            if (String.IsNullOrEmpty(functionsDocument))
            {
                Log.Warn(this, "GetFunctions() FDT document is empty. Did you forget to create an FDT menu in function manager?");
                functionsDocument = "<?xml version=\"1.0\"?><FDT xmlns=\"x-schema:DTMFunctionsSchema.xml\" xmlns:fdt=\"x-schema:FDTDataTypesSchema.xml\"><Functions label=\"No FDT Function menu\" fdt:name=\"No FDT Function menu\" help=\"No FDT Function menu\" /></FDT>";
            }

        SkipImplementationWithoutMetadata:
            if (_hostRuntimeInformation.XmlValidation)
            {
                // Validation runs only when the host enables XML validation, and a document that
                // fails the schema ends the sequence through DbC.Fail.
                fdtDocumentValidator = new FdtDocumentValidator(functionsDocument, "x-schema:DTMFunctionsSchema.xml");
                if (!fdtDocumentValidator.ValidationResult().IsSuccess())
                    DbC.Fail(this, "Validation of GetFunctions document failed: " + functionsDocument);
            }
            // The document becomes the sequence result, which the parent GetFunctions reads from
            // its ExecutionResult at position 2.
            context.SetSequenceResult(BrinoLinException.Success, functionsDocument);
            context.ExecutionState = SequenceContext.SequenceExecutionState.SequenceFinished;
            return;
        }

        /// <summary>
        /// Entry point for the cache update. GetFunctions starts it with a child context so that
        /// its result comes back to the parent.
        /// </summary>
        public void Sequence_UpdateFunctionCache(SequenceContext context)
        {
            SequenceFunction function = Sequence_UpdateFunctionCache_Proxy_6317D652;
            if (context == null)
                context = new SequenceContext();
            if (context.IsDisposed())
                throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            context.ContextInformation.SequenceFunction = function;
            CoRoutine.ExecuteSequence(context);
        }

        #endregion

        #region Sequence_GetFunctions

        /// <summary>
        /// Reads the call identifier at index 0 and the call at index 1.
        /// </summary>
        [SequenceImplementationFound]
        private void Sequence_GetFunctions_Proxy_43317992(SequenceContext context)
        {
            object[] parameters = context.SequenceParameters;
            Sequence_GetFunctions_Impl_43317992(context, (int)parameters[0], (CallRuntimeInformation)parameters[1]);
        }

        /// <summary>
        /// Answers the frame's GetFunctions request. It parses the operation-phase document and,
        /// only if the phase changed, sets the new phase and waits at position 1. It then runs
        /// UpdateFunctionCache as a child, waits at position 2 for the document, and sends that
        /// document back as the response.
        /// </summary>
        private void Sequence_GetFunctions_Impl_43317992(SequenceContext context, int callIdentifier, CallRuntimeInformation call)
        {
            if (context.ExecutionPosition < 0)
                throw new ExecutionNotStartedException();
            context.ExecutionState = SequenceContext.SequenceExecutionState.SequenceInternalState;
            string operationPhaseDocument = null;
            string operationPhase = null;
            FdtXmlDocument doc = null;
            Exception ex = null;
            string responseDocument = null;
            CallRuntimeInformation response = null;
            object[] localVariables = null;
            // Seven values are restored in the reverse of the push order used at both wait points.
            if (context.ExecutionPosition != 0)
            {
                localVariables = (object[])context.PopObject();
                response = (CallRuntimeInformation)context.PopObject();
                responseDocument = (string)context.PopObject();
                ex = (Exception)context.PopObject();
                doc = (FdtXmlDocument)context.PopObject();
                operationPhase = (string)context.PopObject();
                operationPhaseDocument = (string)context.PopObject();
            }
            if (context.ExecutionPosition != 1)
            {
                // A re-entry at position 2 jumps past all of the parse and phase logic to the code
                // that reads the child's result.
                if (context.ExecutionPosition == 2)
                {
                    goto AfterWaitingPosition1;
                }
                if (context.ExecutionPosition > 2) throw new ExecutionFinishedException();
                if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
                Log.Info(this, "Get functions document.");
                DbC.RequireParameterNotNull(this, call);
                DbC.Require(this, call.DTMStateMachineSignal == IDtm.GetFunctions.Request,
                    "GetFunctions.Request is expected.");

                // The call must carry exactly one string, the operation-phase document.
                DbC.Require(this, call.DestinationMethodParameters.Length == 1, "Only one call parameter is expected");
                DbC.Require(this, call.DestinationMethodParameters[0] is string, "Wrong call parameter type.");
                operationPhaseDocument = call.DestinationMethodParameters[0] as string;
                // Stays empty when parsing throws, which the length check below treats as "no
                // phase".
                operationPhase = string.Empty;
                //Block of operation phase 
                try
                {
                    // Both the document constructor and GetOperationPhase can throw; the catch
                    // below turns that into a warning, not a failed request.
                    doc = new FdtXmlDocument(operationPhaseDocument, "x-schema:FDTOperationPhaseSchema.xml");
                    // The validity assert applies only with XML validation on; otherwise a
                    // document that fails the schema is still used for extraction.
                    if (_hostRuntimeInformation.XmlValidation)
                        DbC.Assert(this, doc.Valid,
                            "Validation of operation phase document failed: " + operationPhaseDocument);
                    operationPhase = OperationPhase.GetOperationPhase(doc);
                }
                catch (Exception caughtException)
                {
                    ex = caughtException;
                    Log.Warn(this, "Unable to parse operation phase: " + operationPhaseDocument, ex);
                }

                // An operation phase that cannot be parsed does not fail the request. The change
                // to the phase is skipped, and the function document is still built and returned.
                if (operationPhase.Length == 0)
                {
                    Log.Warn(this, "Unable to get operation phase from this document: " + operationPhaseDocument);
                    goto SkipWaitingPosition2;
                }
                // change host operation phase if necessary
                if (operationPhase != _lastOperationPhase)
                {
                    // The new phase is stored before the request is sent. For example, two calls
                    // that both parse to the same phase send SetOperationPhaseRequest only on the
                    // first.
                    _lastOperationPhase = operationPhase;
                    // The reply comes back through the function manager connector and resumes this
                    // sequence at position 1.
                    _fdtOutgoingCallAdapter.InternalCallbacks.SetOperationPhaseRequest(context.RequestIdentifier,
                        _functionManagerConnector, operationPhase);
                    //EXECUTION POINT 1
                    context.Yield();
                    #region autogen
                    // Saves the seven locals and both parameters so that both the position-1 and
                    // the position-2 re-entries can restore them.
                    if (context.WaitForResponse(1))
                    {
                        context.PushObject(operationPhaseDocument);
                        context.PushObject(operationPhase);
                        context.PushObject(doc);
                        context.PushObject(ex);
                        context.PushObject(responseDocument);
                        context.PushObject(response);
                        context.PushObject(localVariables);
                        context.SequenceParameters[0] = callIdentifier;
                        context.SequenceParameters[1] = call;
                        return;
                    }
                    context.BreakAfterYield = true;
                    #endregion

                } // if; operation phase is changed or not

                else
                {
                    goto SkipWaitingPosition2;
                }
            }
            // The reply to SetOperationPhase is not inspected; the sequence goes straight on to
            // refresh the functions document.
            if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
        SkipWaitingPosition2:
            Sequence_UpdateFunctionCache(context.NewChild());
            //EXECUTION POINT 2
            context.Yield();
            #region autogen
            // The same push set is used here as at position 1, because the pops at the top serve
            // both resume points.
            if (context.WaitForResponse(2))
            {
                context.PushObject(operationPhaseDocument);
                context.PushObject(operationPhase);
                context.PushObject(doc);
                context.PushObject(ex);
                context.PushObject(responseDocument);
                context.PushObject(response);
                context.PushObject(localVariables);
                context.SequenceParameters[0] = callIdentifier;
                context.SequenceParameters[1] = call;
                return;
            }
            context.BreakAfterYield = true;
            #endregion
        AfterWaitingPosition1:
            if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
            // The result of the child UpdateFunctionCache sequence is the functions document;
            // ToString turns it into the response string.
            responseDocument = ((object)context.ExecutionResult).ToString();

            // The document string becomes the response payload, sent through the outgoing adapter
            // under the original call identifier.
            response = createResponse(call, responseDocument);
            _fdtOutgoingCallAdapter.Execute(callIdentifier, response);
            context.ExecutionState = SequenceContext.SequenceExecutionState.SequenceFinished;
            return;
        }

        public void Sequence_GetFunctions(SequenceContext context, int callIdentifier, CallRuntimeInformation call)
        {
            SequenceFunction function = Sequence_GetFunctions_Proxy_43317992;
            if (context == null)
                context = new SequenceContext();
            if (context.IsDisposed())
                throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            context.ContextInformation.SequenceFunction = function;
            CoRoutine.ExecuteSequence(context, callIdentifier, call);
        }

        #endregion

        /// <summary>
        /// Forwards the deactivated event to the connector; nothing else changes here.
        /// </summary>
        public void RaiseDeactivatedEvent()
        {
            _functionManagerConnector.RaiseDeactivatedEvent();
        }

        /// <summary>
        /// Forwards the released event to the connector.
        /// </summary>
        public void RaiseReleasedEvent()
        {
            _functionManagerConnector.RaiseReleasedEvent();
        }

        #region Sequence_Activate

        /// <summary>
        /// Takes no parameters, so SequenceParameters is read but not passed on.
        /// </summary>
        [SequenceImplementationFound]
        private void Sequence_Activate_Proxy_22AB0003(SequenceContext context)
        {
            object[] parameters = context.SequenceParameters;
            Sequence_Activate_Impl_22AB0003(context);
        }

        /// <summary>
        /// Subscribes to changes of the Menus and Functions data objects, stores the subscription
        /// id for Deactivate and then signals Activate.Succeeded. Without a subscription server it
        /// reports success without subscribing.
        /// </summary>
        private void Sequence_Activate_Impl_22AB0003(SequenceContext context)
        {
            if (context.ExecutionPosition < 0)
                throw new ExecutionNotStartedException();
            context.ExecutionState = SequenceContext.SequenceExecutionState.SequenceInternalState;
            DataReference[] refParam1;
            BaseSubscriptionClientData.SubscribeResponse subscribeResponse = null;
            // The two values pushed before the wait are popped here in reverse.
            if (context.ExecutionPosition != 0)
            {
                subscribeResponse = (BaseSubscriptionClientData.SubscribeResponse)context.PopObject();
                refParam1 = (DataReference[])context.PopObject();
            }
            if (context.ExecutionPosition != 1)
            {
                if (context.ExecutionPosition > 1) throw new ExecutionFinishedException();
                if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
                Log.Info(this, "Activating...");
                if (_baseSubscriptionRequiredService.BaseSubscriptionServer != null)
                {
                    // The same two data objects that UpdateFunctionCache reads, so changes to
                    // either one are reported.
                    DataReference[] _localDataReferences0 = new DataReference[2];
                    _localDataReferences0[0] = new DataReference(new DataObjectReferenceValue("Menus"), 0);
                    _localDataReferences0[1] = new DataReference(new DataObjectReferenceValue("Functions"), 1);
                    refParam1 = _localDataReferences0;
                    _baseSubscriptionRequiredService.BaseSubscriptionServer.SubscribeRequest(context.RequestIdentifier,
                                                                                             refParam1);
                    //EXECUTION POINT 1
                    context.Yield();
                    #region autogen
                    // The push order, refParam1 then subscribeResponse, must be the reverse of the
                    // pops above.
                    if (context.WaitForResponse(1))
                    {
                        context.PushObject(refParam1);
                        context.PushObject(subscribeResponse);
                        return;
                    }
                    context.BreakAfterYield = true;
                    #endregion
                }
                else
                {
                    goto SkipWaitingPosition2;
                }
            }
            if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
            // A failed subscribe stops the sequence here with the given message, so no success
            // signal is sent.
            DbC.AssertResponseSuccess(this, context, "Unable to subscribe to menus and functions");
            DbC.AssertResponseType(this, context, typeof(BaseSubscriptionClientData.SubscribeResponse));
            subscribeResponse = context.ExecutionResult.Result as BaseSubscriptionClientData.SubscribeResponse;
            // Deactivate sends this identifier when it unsubscribes. If there was no subscription
            // server it stays 0.
            _functionsChangedSubscriptionIdentifier = subscribeResponse.SubscriptionId;
        SkipWaitingPosition2:
            _functionManagerConnector.Execute(context.RequestIdentifier, new CallRuntimeInformation(FunctionManagerSequenceSignals.Activate.Succeeded));
            context.ExecutionState = SequenceContext.SequenceExecutionState.SequenceFinished;
            return;
        }

        public void Sequence_Activate(SequenceContext context)
        {
            SequenceFunction function = Sequence_Activate_Proxy_22AB0003;
            if (context == null)
                context = new SequenceContext();
            if (context.IsDisposed())
                throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            context.ContextInformation.SequenceFunction = function;
            CoRoutine.ExecuteSequence(context);
        }

        #endregion

        #region Sequence_Deactivate

        [SequenceImplementationFound]
        private void Sequence_Deactivate_Proxy_FB6EB102(SequenceContext context)
        {
            object[] parameters = context.SequenceParameters;
            Sequence_Deactivate_Impl_FB6EB102(context);
        }

        /// <summary>
        /// Unsubscribes using the id that Activate stored, asserts that the unsubscribe succeeded
        /// and then signals Deactivate.Succeeded. Without a subscription server it goes straight to
        /// the success signal.
        /// </summary>
        private void Sequence_Deactivate_Impl_FB6EB102(SequenceContext context)
        {
            if (context.ExecutionPosition < 0)
                throw new ExecutionNotStartedException();
            context.ExecutionState = SequenceContext.SequenceExecutionState.SequenceInternalState;
            // Empty because nothing is kept across the wait.
            if (context.ExecutionPosition != 0)
            {
            }
            if (context.ExecutionPosition != 1)
            {
                if (context.ExecutionPosition > 1) throw new ExecutionFinishedException();
                if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
                Log.Info(this, "Deactivating ...");
                if (_baseSubscriptionRequiredService.BaseSubscriptionServer != null)
                {
                    // The identifier is whatever Activate stored; it is 0 when Activate ran
                    // without a subscription server.
                    _baseSubscriptionRequiredService.BaseSubscriptionServer.UnsubscribeRequest(context.RequestIdentifier,
                                                                                               _functionsChangedSubscriptionIdentifier);
                    //EXECUTION POINT 1
                    context.Yield();
                    #region autogen
                    if (context.WaitForResponse(1))
                    {
                        // Nothing to save before returning, because the sequence has no locals or
                        // parameters.
                        return;
                    }
                    context.BreakAfterYield = true;
                    #endregion
                }
                else
                {
                    goto SkipWaitingPosition2;
                }
            }
            if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
            // A failed unsubscribe fails here, so Deactivate.Succeeded is sent only after a
            // successful reply or when there is no server.
            DbC.AssertResponseSuccess(this, context, "Cannot unsubscribe functions.");
        SkipWaitingPosition2:
            DeactivateSucceeded(context.RequestIdentifier);
            context.ExecutionState = SequenceContext.SequenceExecutionState.SequenceFinished;
        }

        public void Sequence_Deactivate(SequenceContext context)
        {
            SequenceFunction function = Sequence_Deactivate_Proxy_FB6EB102;
            if (context == null)
                context = new SequenceContext();
            if (context.IsDisposed())
                throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            context.ContextInformation.SequenceFunction = function;
            CoRoutine.ExecuteSequence(context);
        }

        #endregion

        /// <summary>
        /// Sends the Deactivate.Succeeded signal under the given request identifier. The deactivate
        /// sequence uses it, and it can also be called directly.
        /// </summary>
        public void DeactivateSucceeded(int requestIdentifier)
        {
            _functionManagerConnector.Execute(requestIdentifier, new CallRuntimeInformation(FunctionManagerSequenceSignals.Deactivate.Succeeded));
        }

        /// <summary>
        /// Checks that no provided services remain and that no signals are still queued, then
        /// announces that disposing succeeded. The checks are asserts and do not stop the
        /// announcement.
        /// </summary>
        public void Dispose(Queue enqueuedSignals)
        {
            Log.Info(this, "Disposing ...");
            DbC.Assert(this, _functionExecutionProvidedServices.Count == 0,
                "Error disposing the function manager state machine. Some provided services are not released.");
            DbC.Assert(this, enqueuedSignals.Count == 0,
                "Error disposing the function manager state machine. Some pending signlas are not processed.");
            // The identifier -1 marks a notification that answers no pending request.
            _functionManagerConnector.Execute(-1, new CallRuntimeInformation(FunctionManagerSequenceSignals.Disposing.Succeeded));
        }

        /// <summary>
        /// Note! This guard is only used for store-and-forward executions.
        /// Caution! this guard can consider the same signal as a
        /// IsNotClosingGUIFunction, if the request was not executed yet
        /// this guard is sequential inverse for IsClosingGUIFunction()
        /// </summary>
        public bool IsNotClosingGUIFunction(CallRuntimeInformation call)
        {
            // This is the inverse of IsClosingGUIFunction, so the same preconditions apply. An
            // unknown invoke id fails the assert there.
            bool isNotClosingGUIFunction = !IsClosingGUIFunction(call);
            Log.Info(this, "Guard: IsNotClosingGUIFunction: " + isNotClosingGUIFunction);
            return isNotClosingGUIFunction;
        }

        /// <summary>
        /// Answers true only for a Close.Request or FunctionFinishedNotification whose function
        /// instance is marked closing. Any other signal gives false. A Close.Request for an unknown
        /// invoke id fails the assert, while an unknown handle in a finished notification fails the
        /// DbC rule.
        /// </summary>
        public bool IsClosingGUIFunction(CallRuntimeInformation call)
        {
            DbC.RequireParameterNotNull(this, call);
            bool isClosingGUIFunction = false;
            if (call.DTMStateMachineSignal == InternalSignals.Controls.Close.Request)
            {
                // The invoke id comes from the PrepareToRelease payload through the same helper
                // that ContinueSequenceExecution uses.
                string invokeId = GetInvokeIdFromCloseRequest(call);
                FunctionInstance functionInstance = _runningFunctions[invokeId] as FunctionInstance;
                DbC.Assert(this, functionInstance != null, "Function instance cannot be null.");
                if (functionInstance.IsClosing)
                    isClosingGUIFunction = true;
            }
            if (call.DTMStateMachineSignal == BrinoLinSignals.MainPort.FunctionExecutionService.FunctionFinishedNotification)
            {
                DbC.Require(this, call.DestinationMethodParameters != null, "Wrong amount of parameters.");
                DbC.Require(this, call.DestinationMethodParameters.Length == 1, "Wrong amount of parameters.");
                DbC.Require(this, call.DestinationMethodParameters[0] is AsyncResult, "Wrong parameter type.");
                AsyncResult serviceResponseData = call.DestinationMethodParameters[0] as AsyncResult;
                DbC.Require(this, serviceResponseData.ResponseParameters[0] is FunctionInstanceHandle, "Wrong parameter type.");
                FunctionInstanceHandle handle = serviceResponseData.ResponseParameters[0] as FunctionInstanceHandle;
                // Finished notifications identify the function by its external handle, so the
                // instance is found by the linear scan, not by its invoke id.
                FunctionInstance functionInstance = getFunctionByExternalHandle(handle);
                DbC.Require(this, functionInstance != null, "FunctionInstance not found.");
                if (functionInstance.IsClosing)
                    isClosingGUIFunction = true;
            }
            Log.Info(this, "Guard: IsClosingGUIFunction: " + isClosingGUIFunction);
            return isClosingGUIFunction;
        }

        /// <summary>
        /// A function that is not in the running set counts as not started.
        /// </summary>
        private bool isGUIFunctionIsStartedAndNotInClosingState(string invokeId)
        {
            // Used as the result; it stays false unless the invoke id is running and the instance
            // is not closing.
            bool isGUIFunctionIsStartedAndNotInClosingState = false;
            if (_runningFunctions.Contains(invokeId))
            {
                FunctionInstance functionInstance = _runningFunctions[invokeId] as FunctionInstance;
                DbC.Assert(this, functionInstance != null, "Function instance cannot be null.");
                if (!functionInstance.IsClosing)
                    isGUIFunctionIsStartedAndNotInClosingState = true;
            }
            return isGUIFunctionIsStartedAndNotInClosingState;
        }

        /// <summary>
        /// Guard for a finished notification of a normal function. It is true only for a known
        /// instance whose invoke id does not start with the documentation prefix; any other signal,
        /// or an unknown handle, gives false.
        /// </summary>
        public bool IsRunningNonGUIFunction(CallRuntimeInformation call)
        {
            bool isRunningNonGUIFunction = false;
            if (call.DTMStateMachineSignal == BrinoLinSignals.MainPort.FunctionExecutionService.FunctionFinishedNotification)
            {
                DbC.Require(this, call.DestinationMethodParameters.Length == 1, "Wrong amount of parameters.");
                DbC.Require(this, call.DestinationMethodParameters[0] is AsyncResult, "Wrong parameter type.");
                AsyncResult executionResult = call.DestinationMethodParameters[0] as AsyncResult;
                // The cast comes before the type check on the next line, so a wrong type throws an
                // InvalidCastException here rather than failing the DbC rule.
                FunctionInstanceHandle handle = (FunctionInstanceHandle)executionResult.ResponseParameters[0];
                DbC.Require(this, executionResult.ResponseParameters[0] is FunctionInstanceHandle, "Wrong parameter type.");
                // This returns null when the handle is unknown; in that case the guard answers
                // false and does not fail.
                FunctionInstance functionInstance = getFunctionByExternalHandle(handle);
                // All documentation requests are not executed in parallel as MI_SERVICE_FUNCTION_FINISHED for all documentation calls denote the same
                // FunctionsInstanceHandle. This causes issues in identifying which invokeId (call# like call1, call2 etc) have finished.
                // This causes the host to assume MI_SERVICE_FUNCTION_FINISHEDs is for getDocumentation only.
                if (functionInstance != null && !functionInstance.InternalHandle.InvokeId.StartsWith(GetDocumentationInvokeId))
                    isRunningNonGUIFunction = true;
            }
            Log.Info(this, "Guard: IsRunningNonGUIFunction: " + isRunningNonGUIFunction);
            return isRunningNonGUIFunction;
        }

        /// <summary>
        /// Mirror of IsRunningNonGUIFunction. For example, an instance with invoke id
        /// "GetDocumentation42" gives true here and false there, and an instance with any id not
        /// starting with that prefix gives the opposite. An unknown handle gives false in both.
        /// </summary>
        public bool IsRunningPrintFunction(CallRuntimeInformation call)
        {
            bool isRunningPrintFunction = false;
            if (call.DTMStateMachineSignal == BrinoLinSignals.MainPort.FunctionExecutionService.FunctionFinishedNotification)
            {
                DbC.Require(this, call.DestinationMethodParameters.Length == 1, "Wrong amount of parameters.");
                DbC.Require(this, call.DestinationMethodParameters[0] is AsyncResult, "Wrong parameter type.");
                AsyncResult executionResult = call.DestinationMethodParameters[0] as AsyncResult;
                FunctionInstanceHandle handle = (FunctionInstanceHandle)executionResult.ResponseParameters[0];
                DbC.Require(this, executionResult.ResponseParameters[0] is FunctionInstanceHandle, "Wrong parameter type.");
                FunctionInstance functionInstance = getFunctionByExternalHandle(handle);
                // A null instance gives false, so a notification for a function that is no longer
                // registered is not routed as a print run.
                if (functionInstance != null && functionInstance.InternalHandle.InvokeId.StartsWith(GetDocumentationInvokeId))
                    isRunningPrintFunction = true;
            }
            Log.Info(this, "Guard: IsRunningPrintFunction: " + isRunningPrintFunction);
            return isRunningPrintFunction;
        }

        /// <summary>
        /// This guard is only used for store-and-forward executions.
        /// Caution! this guard is exactly sequential inverse for IsIndependentCall()
        /// </summary>
        public bool IsNestedCall(CallRuntimeInformation call)
        {
            // Stays false unless one of the two branches below proves a nested call.
            bool isNestedCall = false;
            // Only InvokeFunction and Cancel requests can be classified; any other signal fails
            // here.
            DbC.Require(this, call.DTMStateMachineSignal == BrinoLinSignals.FunctionExecutionPort.FunctionExecutionService.InvokeFunction.Request
                || call.DTMStateMachineSignal == BrinoLinSignals.FunctionExecutionPort.FunctionExecutionService.Cancel.Request,
                "Wrong signal found.");
            if (call.DTMStateMachineSignal == BrinoLinSignals.FunctionExecutionPort.FunctionExecutionService.InvokeFunction.Request)
            {
                // InvokeFunction requests carry the connector, the function identifier and,
                // optionally, function parameters, so two or three entries are allowed.
                DbC.Require(this, (call.DestinationMethodParameters.Length >= 2), "Wrong amount of signal parameters.");
                DbC.Require(this, call.DestinationMethodParameters[0] is ISignalConnector,
                    "Server should support ISignalConnector");
                DbC.Require(this, call.DestinationMethodParameters[1] is FunctionIdentifier,
                    "Server should specify correct function identifier.");

                // With only two parameters, or with non-GUI function parameters, the invoke is
                // independent. Only GUIFunctionParameters marks a nested call, and that is what
                // allows ContinueSequenceExecution to read parameter 2 as GUIFunctionParameters.
                if (call.DestinationMethodParameters.Length == 3)
                {
                    DbC.Assert(this, call.DestinationMethodParameters[2] is FunctionParameters, "Server should specify correct function parameters.");
                    // For example, a third parameter of type GUIFunctionParameters gives true,
                    // while a plain FunctionParameters object gives false.
                    isNestedCall = (call.DestinationMethodParameters[2] is GUIFunctionParameters);
                }
            }

            // A Cancel request carries exactly the connector and the handle of the function to
            // cancel.
            if (call.DTMStateMachineSignal == BrinoLinSignals.FunctionExecutionPort.FunctionExecutionService.Cancel.Request)
            {
                DbC.Require(this, call.DestinationMethodParameters.Length == 2, "Wrong amount of signal parameters.");
                DbC.Require(this, call.DestinationMethodParameters[0] is ISignalConnector,
                    "Server should support ISignalConnector");
                DbC.Require(this, call.DestinationMethodParameters[1] is FdtFunctionInstanceHandle, "Server should specify correct function instance handle.");
                FdtFunctionInstanceHandle requestingHandle = call.DestinationMethodParameters[1] as FdtFunctionInstanceHandle;

                // An unknown invoke id is not nested, so the cancel is treated as independent and
                // the close sequence reports the missing function.
                if (_runningFunctions.Contains(requestingHandle.InvokeId))
                {
                    FunctionInstance functionInstance = _runningFunctions[requestingHandle.InvokeId] as FunctionInstance;
                    DbC.Assert(this, functionInstance != null, "Function instance cannot be null.");
                    // A cancel for an instance that is already closing belongs to the close
                    // sequence that locked it, so it counts as nested.
                    isNestedCall = functionInstance.IsClosing;
                }
            }
            Log.Info(this, "Guard: IsNestedCall: " + isNestedCall);

            return isNestedCall;
        }

        /// <summary>
        ///  This guard is only used for store-and-forward executions.
        /// Caution! this guard is exactly sequential inverse for IsNestedCall()
        /// </summary>
        public bool IsIndependentCall(CallRuntimeInformation call)
        {
            bool isIndependentCall = !IsNestedCall(call);
            Log.Info(this, "Guard: IsIndependentCall: " + isIndependentCall);
            return isIndependentCall;
        }

        /// <summary>
        /// Was the InitializeGUIFunction caused by OpenActiveXControlRequest?
        /// </summary>
        public bool CausedByOpenActiveXControlRequest(CallRuntimeInformation call)
        {
            // This checks whether the function id from the call document is in the pending ActiveX
            // list. A document that cannot be parsed yields false.
            DbC.Require(this, call.DTMStateMachineSignal == InternalSignals.Controls.Initialize.Request, "Wrong signal type");
            bool isOpenActiveXControlRequest = false;
            string invokeId;
            int functionId;
            // A document that cannot be parsed leaves the flag false, so the request is handled as
            // not caused by an ActiveX open.
            if (parseInvokeFunction(call, out invokeId, out functionId))
                isOpenActiveXControlRequest = _pendingOpenActiveXControlFunctionIds.Contains(functionId);

            Log.Info(this, "Guard: CausedByOpenActiveXControlRequest: " + isOpenActiveXControlRequest);
            return isOpenActiveXControlRequest;
        }

        #region Sequence_ExternalInvokeGUIFunction

        [SequenceImplementationFound]
        private void Sequence_ExternalInvokeGUIFunction_Proxy_B4B2DE45(SequenceContext context)
        {
            object[] parameters = context.SequenceParameters;
            Sequence_ExternalInvokeGUIFunction_Impl_B4B2DE45(context, (int)parameters[0], (CallRuntimeInformation)parameters[1]);
        }

        /// <summary>
        /// Entry point for a GUI function invoked by the frame. It takes the call identifier and
        /// call as its two parameters.
        /// </summary>
        public void Sequence_ExternalInvokeGUIFunction(SequenceContext context, int callIdentifier, CallRuntimeInformation call)
        {
            SequenceFunction function = Sequence_ExternalInvokeGUIFunction_Proxy_B4B2DE45;
            if (context == null)
                context = new SequenceContext();
            if (context.IsDisposed())
                throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            context.ContextInformation.SequenceFunction = function;
            CoRoutine.ExecuteSequence(context, callIdentifier, call);
        }

        #endregion

        /// <summary>
        /// Unpacks the result of a resumed sequence that received a nested InvokeFunction request.
        /// Response parameter 0 is that request's call identifier and parameter 1 is the request
        /// itself. The connector, function identifier (which must name a module) and optional
        /// function parameters are taken from the request, and a new internal handle is built from
        /// the given invoke id.
        /// </summary>
        private void parseNestedInvokeGUIFunctionRequest(string invokeId, ExecutionResult executionResult, out ISignalConnector serviceConnector, out int nestedCallIdentifier, out CallRuntimeInformation nestedCall, out FdtFunctionInstanceHandle handleInternal, out FunctionIdentifier functionId, out FunctionParameters nestedFunctionParameters)
        {
            DbC.Assert(this, executionResult.IsSuccessful(), "The result should be succeeded.");
            DbC.Assert(this, executionResult.Result.ResponseParameters.Length == 2, "Wrong amount of response parameters.");
            DbC.Assert(this, executionResult.Result.ResponseParameters[0] is int, "Wrong type of response parameter.");
            DbC.Assert(this, executionResult.Result.ResponseParameters[1] is CallRuntimeInformation, "Wrong type of response parameter.");
            nestedCallIdentifier = (int)executionResult.Result.ResponseParameters[0];
            nestedCall = executionResult.Result.ResponseParameters[1] as CallRuntimeInformation;

            DbC.Assert(this, nestedCall.DTMStateMachineSignal == BrinoLinSignals.FunctionExecutionPort.FunctionExecutionService.InvokeFunction.Request, "Wrong signal found.");
            DbC.Assert(this, (nestedCall.DestinationMethodParameters.Length >= 2), "Wrong amount of signal parameters.");
            DbC.Assert(this, nestedCall.DestinationMethodParameters[0] is ISignalConnector,
                "Server should support ISignalConnector");
            DbC.Assert(this, nestedCall.DestinationMethodParameters[1] is FunctionIdentifier,
                "Server should specify correct function identifier.");
            serviceConnector = nestedCall.DestinationMethodParameters[0] as ISignalConnector;
            functionId = nestedCall.DestinationMethodParameters[1] as FunctionIdentifier;
            DbC.Assert(this, functionId.ModuleName != null, "Module name in function identifier is not specified.");
            DbC.Assert(this, functionId.ModuleName != String.Empty, "Module name in function identifier is not specified.");

            nestedFunctionParameters = null;
            // With only two request parameters the function parameters stay null.
            if (nestedCall.DestinationMethodParameters.Length == 3)
                nestedFunctionParameters = nestedCall.DestinationMethodParameters[2] as FunctionParameters;

            // The internal handle is always built from the invoke id passed in, not from anything
            // in the nested request.
            handleInternal = new FdtFunctionInstanceHandle(invokeId);
        }

        /// <summary>
        /// Unpacks the result of a resumed sequence that received an
        /// InternalSignals.Controls.Open.Request. The request's four parameters are the waiting
        /// sequence id, the invoke id, the Control to host and an optional remoting channel URL.
        /// </summary>
        private void parseOpenControlRequest(string invokeId, ExecutionResult executionResult, out Control control, out int openControlCallIdentifier, out CallRuntimeInformation openControlCall, out string remotingChannelUrl)
        {
            DbC.Assert(this, executionResult.IsSuccessful(), "The result should be succeeded.");
            DbC.Assert(this, executionResult.Result.ResponseParameters.Length == 2, "Wrong amount of response parameters.");
            DbC.Assert(this, executionResult.Result.ResponseParameters[0] is int, "Wrong type of response parameter.");
            DbC.Assert(this, executionResult.Result.ResponseParameters[1] is CallRuntimeInformation, "Wrong type of response parameter.");
            openControlCallIdentifier = (int)executionResult.Result.ResponseParameters[0];
            openControlCall = executionResult.Result.ResponseParameters[1] as CallRuntimeInformation;

            DbC.Assert(this, openControlCall.DTMStateMachineSignal == InternalSignals.Controls.Open.Request, "Wrong signal found.");
            DbC.Assert(this, openControlCall.DestinationMethodParameters.Length == 4, "Wrong amount of signal parameters.");
            DbC.Assert(this, openControlCall.DestinationMethodParameters[0] is int, "Wrong parameter type.");
            DbC.Assert(this, openControlCall.DestinationMethodParameters[1] is string, "Wrong parameter type.");
            // A null control is rejected before the type check, so the Control is always present
            // after this method.
            DbC.Assert(this, openControlCall.DestinationMethodParameters[2] != null, "Wrong parameter type.");
            DbC.Assert(this, openControlCall.DestinationMethodParameters[2] is Control, "Wrong parameter type.");
            // The remoting channel URL is optional and may be null.
            if (openControlCall.DestinationMethodParameters[3] != null)
                DbC.Assert(this, openControlCall.DestinationMethodParameters[3] is string, "Wrong parameter type.");

            string receivedInvokeId = openControlCall.DestinationMethodParameters[1] as string;
            // The Open request must belong to the invoke id this sequence started.
            DbC.Assert(this, receivedInvokeId == invokeId, "Unknown invoke identifier found.");
            control = openControlCall.DestinationMethodParameters[2] as Control;
            remotingChannelUrl = openControlCall.DestinationMethodParameters[3] as string;
        }

        #region Sequence_CreateControlModule

        [SequenceImplementationFound]
        private void Sequence_CreateControlModule_Proxy_A872DDC7(SequenceContext context)
        {
            object[] parameters = context.SequenceParameters;
            Sequence_CreateControlModule_Impl_A872DDC7(context, (FunctionIdentifier)parameters[0], (Control)parameters[1], (FunctionInstance)parameters[2], (FunctionParameters)parameters[3], (string)parameters[4]);
        }

        /// <summary>
        /// Opens the module's "ControlPort" on the application server for a GUI function, passing
        /// its handle, identifier, parameters, control, module name and remoting URI as
        /// initialization data. On success the returned port id is stored on the function instance.
        /// The sequence result is the reply's response code, whether or not the open succeeded.
        /// </summary>
        private void Sequence_CreateControlModule_Impl_A872DDC7(SequenceContext context, FunctionIdentifier functionId, Control control, FunctionInstance functionInstance, FunctionParameters parameters, string remotingChannelUri)
        {
            if (context.ExecutionPosition < 0)
                throw new ExecutionNotStartedException();
            context.ExecutionState = SequenceContext.SequenceExecutionState.SequenceInternalState;
            GUIFunctionInitializationData initializationData;
            bool isSuccess = false;
            BrinoLinException error = null;
            ServiceProviderClientData.OpenPortResponse openPortResponse = null;
            // The four locals are restored in the reverse of the push order used at position 1.
            if (context.ExecutionPosition != 0)
            {
                openPortResponse = (ServiceProviderClientData.OpenPortResponse)context.PopObject();
                error = (BrinoLinException)context.PopObject();
                isSuccess = (bool)context.PopObject();
                initializationData = (GUIFunctionInitializationData)context.PopObject();
            }
            if (context.ExecutionPosition != 1)
            {
                if (context.ExecutionPosition > 1) throw new ExecutionFinishedException();
                if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
                // The function identifier's module name is passed as a separate value along with
                // the identifier itself.
                initializationData = new GUIFunctionInitializationData(functionInstance.InternalHandle, functionId, parameters, control, functionId.ModuleName, remotingChannelUri);
                // Requires InitReferences to have set _applicationServer; the reply resumes this
                // sequence at position 1.
                _applicationServer.OpenPortRequest(context.RequestIdentifier, ModuleInformation.ModuleName, "ControlPort", initializationData);
                //EXECUTION POINT 1
                context.Yield();
                #region autogen
                // Saves the four locals and all five parameters, since the proxy passes the
                // parameters by index on re-entry.
                if (context.WaitForResponse(1))
                {
                    context.PushObject(initializationData);
                    context.PushObject(isSuccess);
                    context.PushObject(error);
                    context.PushObject(openPortResponse);
                    context.SequenceParameters[0] = functionId;
                    context.SequenceParameters[1] = control;
                    context.SequenceParameters[2] = functionInstance;
                    context.SequenceParameters[3] = parameters;
                    context.SequenceParameters[4] = remotingChannelUri;
                    return;
                }
                context.BreakAfterYield = true;
                #endregion
            }
            if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
            // Success and the error code are both taken from the same reply, so a failure still
            // leaves a meaningful code for the result.
            isSuccess = context.ExecutionResult.IsSuccessful();
            error = context.ExecutionResult.ResponseCode;
            if (isSuccess)
            {
                // A reply of the wrong type on success fails the DbC rule here, before the port id
                // is read.
                DbC.Require(this, context.ExecutionResult.Result is ServiceProviderClientData.OpenPortResponse, "Wrong response type.");
                openPortResponse = context.ExecutionResult.Result as ServiceProviderClientData.OpenPortResponse;
                // The port identifier is stored so that CloseControlModule can close the same port
                // later.
                functionInstance.PortIdentifier = openPortResponse.PortId;
            }
            // Only the response code is set, so the caller decides success from the code alone.
            context.SetSequenceResult(error);
            context.ExecutionState = SequenceContext.SequenceExecutionState.SequenceFinished;
            return;
        }

        private void Sequence_CreateControlModule(SequenceContext context, FunctionIdentifier functionId, Control control, FunctionInstance functionInstance, FunctionParameters parameters, string remotingChannelUri)
        {
            SequenceFunction function = Sequence_CreateControlModule_Proxy_A872DDC7;
            if (context == null)
                context = new SequenceContext();
            if (context.IsDisposed())
                throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            context.ContextInformation.SequenceFunction = function;
            CoRoutine.ExecuteSequence(context, functionId, control, functionInstance, parameters, remotingChannelUri);
        }

        #endregion

        /// <summary>
        /// Reads the call identifier at index 0 and the call at index 1.
        /// </summary>
        [SequenceImplementationFound]
        [SynchronousExecutionAllowed]
        private void Sequence_OpenActiveXControlRequest_Proxy_0E360632(SequenceContext context)
        {
            object[] parameters = context.SequenceParameters;
            Sequence_OpenActiveXControlRequest_Impl_0E360632(context, (int)parameters[0], (CallRuntimeInformation)parameters[1]);
        }

        /// <summary>
        /// Entry point for the frame's OpenActiveXControl request. It uses the same context rules
        /// as the other entries.
        /// </summary>
        public void Sequence_OpenActiveXControlRequest(SequenceContext context, int callIdentifier, CallRuntimeInformation call)
        {
            SequenceFunction function = Sequence_OpenActiveXControlRequest_Proxy_0E360632;
            if (context == null)
                context = new SequenceContext();
            if (context.IsDisposed())
                throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            context.ContextInformation.SequenceFunction = function;
            CoRoutine.ExecuteSequence(context, callIdentifier, call);
        }

        /// <summary>
        /// The parameters are the invoke id, then the function call document. Parse errors are
        /// logged and reported as false and are never thrown.
        /// </summary>
        private bool parseInvokeFunction(CallRuntimeInformation initializeGUIFunctionCall, out string invokeId,
                                         out int functionId)
        {
            bool functionFound = false;
            // Both values are read with "as", so a non-string parameter arrives as null and the
            // parse below has to cope with it.
            invokeId = initializeGUIFunctionCall.DestinationMethodParameters[0] as string;
            string functionCallDocument = initializeGUIFunctionCall.DestinationMethodParameters[1] as string;
            // If parseFunction throws after it has read the id, the value already written stays in
            // functionId, but the method still returns false.
            functionId = 0;
            try
            {
                string operationPhase;
                parseFunction(functionCallDocument, out functionId, out operationPhase);
                functionFound = true;
            }
            catch (Exception ex)
            {
                Log.Warn(this, "Unable to parse function call document: " + functionCallDocument, ex);
            }
            return functionFound;
        }

        /// <summary>
        /// Loads the call document against the function-call schema and reads the numeric function
        /// id and the operation phase from it. Exceptions from parsing or extraction reach the
        /// caller.
        /// </summary>
        private void parseFunction(string functionCallDocument, out int functionId, out string operationPhase)
        {
            FdtXmlDocument doc = new FdtXmlDocument(functionCallDocument, "x-schema:DTMFunctionCallSchema.xml");
            // Validation failure is fatal only when XML validation is on. Otherwise extraction is
            // tried on the document as it is.
            if (_hostRuntimeInformation.XmlValidation && !doc.Valid)
                DbC.Fail(this, "Validation of function call document failed: " + functionCallDocument);
            // The id is read before the phase, so an error in reading the phase happens after
            // functionId has been set.
            functionId = InvokeFunction.GetFunctionId(doc);
            operationPhase = InvokeFunction.GetOperationPhase(doc);
        }

        #region Sequence_ExternalInvokeNonGuiFunction

        [SequenceImplementationFound]
        private void Sequence_ExternalInvokeNonGuiFunction_Proxy_280C1DDD(SequenceContext context)
        {
            object[] parameters = context.SequenceParameters;
            Sequence_ExternalInvokeNonGuiFunction_Impl_280C1DDD(context, (int)parameters[0], (CallRuntimeInformation)parameters[1]);
        }

        /// <summary>
        /// Starts a non-GUI function for the frame. It parses the invoke id and numeric id, rejects
        /// an unknown id or a GUI function, and otherwise invokes the function and waits at
        /// position 1. On success it registers the running instance under the invoke id. The frame
        /// always gets a success response whose payload says whether the function started.
        /// </summary>
        private void Sequence_ExternalInvokeNonGuiFunction_Impl_280C1DDD(SequenceContext context, int callIdentifier, CallRuntimeInformation call)
        {
            if (context.ExecutionPosition < 0)
                throw new ExecutionNotStartedException();
            context.ExecutionState = SequenceContext.SequenceExecutionState.SequenceInternalState;
            bool functionFound;
            string invokeId = null;
            BrinoLinException error = null;
            FunctionDescriptor functionDescriptor;
            int numericId = 0;
            FunctionIdentifier functionId;
            FunctionExecutionClientData.InvokeFunctionResponse invokeFunctionResponse = null;
            FunctionInstanceHandle externalHandle = null;
            FunctionInstance functionInstance = null;
            object[] localVariables = null;
            // Ten values are popped in the reverse of the push order used at position 1.
            if (context.ExecutionPosition != 0)
            {
                localVariables = (object[])context.PopObject();
                functionInstance = (FunctionInstance)context.PopObject();
                externalHandle = (FunctionInstanceHandle)context.PopObject();
                invokeFunctionResponse = (FunctionExecutionClientData.InvokeFunctionResponse)context.PopObject();
                functionId = (FunctionIdentifier)context.PopObject();
                numericId = (int)context.PopObject();
                functionDescriptor = (FunctionDescriptor)context.PopObject();
                error = (BrinoLinException)context.PopObject();
                invokeId = (string)context.PopObject();
                functionFound = (bool)context.PopObject();
            }
            if (context.ExecutionPosition != 1)
            {
                if (context.ExecutionPosition > 1) throw new ExecutionFinishedException();
                if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
                Log.Info(this, "Sequence_ExternalInvokeNonGuiFunction started.");
                // Only the frame's InvokeFunctionRequest is accepted, with exactly two string
                // parameters: the invoke id and the call document.
                DbC.Require(this, call.DTMStateMachineSignal == IDtm.InvokeFunctionRequest.Request,
                    "Wrong signal type found.");
                DbC.Require(this, call.DestinationMethodParameters.Length == 2, "Wrong amount of signal parameters.");
                DbC.Require(this, call.DestinationMethodParameters[0] is string,
                    "Wrong signal parameters type.");
                DbC.Require(this, call.DestinationMethodParameters[1] is string,
                    "Wrong signal parameters type.");

                functionFound = false;
                invokeId = string.Empty;
                functionDescriptor = null;

                // Any exception from parsing or from looking up the descriptor is swallowed here;
                // the flags below then decide which failure is reported.
                try
                {
                    functionFound = parseInvokeFunction(call, out invokeId, out numericId);
                    functionDescriptor = _fdtFunctionsBuilder.GetFunctionDescriptorForFdtId(numericId);
                }
                catch (Exception)
                {
                }
                // parseInvokeFunction reports success even when the id maps to no descriptor. That
                // case, and the case of a GUI function, are turned into a "not found" failure
                // here.
                if (functionFound)
                {
                    // A parsed document must produce a non-empty invoke id, since it becomes the
                    // key in _runningFunctions.
                    DbC.Assert(this, invokeId != null, "Wrong FDT InvokeId is received");
                    DbC.Assert(this, invokeId != String.Empty, "Wrong FDT InvokeId is received");
                    if (functionDescriptor == null || functionDescriptor.IsGuiFunction)
                    {
                        Log.Error(this, "Function not found or it is a GUI function (expected non-GUI): " + functionDescriptor);
                        functionFound = false;
                        error = new CannotExecuteFunctionException("Function is a GUI function, expected non-GUI function");
                        goto ContinuePosition1;
                    }
                    // The identifier is built from the descriptor, and no function parameters are
                    // sent with the request.
                    functionId = new FunctionIdentifier(functionDescriptor);
                    // The reply resumes this sequence at position 1 with an
                    // InvokeFunctionResponse.
                    _functionExecutionRequiredService.FunctionExecutionServer.InvokeFunctionRequest(context.RequestIdentifier, functionId, null);
                    //EXECUTION POINT 1
                    context.Yield();
                    #region autogen
                    // Saves all ten locals and both parameters before returning to wait.
                    if (context.WaitForResponse(1))
                    {
                        context.PushObject(functionFound);
                        context.PushObject(invokeId);
                        context.PushObject(error);
                        context.PushObject(functionDescriptor);
                        context.PushObject(numericId);
                        context.PushObject(functionId);
                        context.PushObject(invokeFunctionResponse);
                        context.PushObject(externalHandle);
                        context.PushObject(functionInstance);
                        context.PushObject(localVariables);
                        context.SequenceParameters[0] = callIdentifier;
                        context.SequenceParameters[1] = call;
                        return;
                    }
                    context.BreakAfterYield = true;
                    #endregion
                }
                else
                {
                    // Set when the call document could not be parsed.
                    error = new HostException("Cannot start function execution because it is not found.");
                    goto ContinuePosition1;
                }
            }
            if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
            // Any reply that is not an InvokeFunctionResponse fails the assert before success is
            // read.
            DbC.Assert(this, context.ExecutionResult.Result is FunctionExecutionClientData.InvokeFunctionResponse,
                "The Host function manager has received invalid response to ExternalFunctionManager::InvokeFunctionRequest.");
            // A failed invoke reply turns the flag false, so no instance is registered and the
            // frame is told the function did not start.
            functionFound = context.ExecutionResult.IsSuccessful();
            error = context.ExecutionResult.ResponseCode;
        // When the function is not found the jump skips the invoke, so ExecutionResult is never
        // read. The frame still gets a success response, with a false flag as its payload.
        ContinuePosition1:
            if (functionFound)
            {
                // Only reached when the invoke succeeded, so the reply is present and carries the
                // external handle.
                invokeFunctionResponse = context.ExecutionResult.Result as FunctionExecutionClientData.InvokeFunctionResponse;
                externalHandle = invokeFunctionResponse.FunctionHandle;
                // The instance pairs the internal handle built from the invoke id with the
                // external handle from the reply; the external handle is what finished
                // notifications are matched against.
                functionInstance = new FunctionInstance(new FdtFunctionInstanceHandle(invokeId), externalHandle);
                // Hashtable.Add throws on a duplicate key, so the frame must not reuse an invoke
                // id while that function is still running.
                _runningFunctions.Add(invokeId, functionInstance);
            }
            _fdtOutgoingCallAdapter.Execute(callIdentifier, call.CreateResponse(BrinoLinException.Success, functionFound));
            if (functionFound)
                Log.Info(this, "Sequence_ExternalInvokeFunction succeeded.");
            else
                Log.Warn(this, "Sequence_ExternalInvokeFunction failed: " + error);
            // Finished in every case; the outcome was already reported to the frame and written to
            // the log.
            context.ExecutionState = SequenceContext.SequenceExecutionState.SequenceFinished;
            return;
        }

        public void Sequence_ExternalInvokeNonGuiFunction(SequenceContext context, int callIdentifier, CallRuntimeInformation call)
        {
            SequenceFunction function = Sequence_ExternalInvokeNonGuiFunction_Proxy_280C1DDD;
            if (context == null)
                context = new SequenceContext();
            if (context.IsDisposed())
                throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            context.ContextInformation.SequenceFunction = function;
            CoRoutine.ExecuteSequence(context, callIdentifier, call);
        }

        #endregion

        #region Sequence_GetDocumentation

        /// <summary>
        /// Reads the call identifier at index 0 and the call at index 1.
        /// </summary>
        [SequenceImplementationFound]
        private void Sequence_GetDocumentation_Proxy_EEF3672D(SequenceContext context)
        {
            object[] parameters = context.SequenceParameters;
            Sequence_GetDocumentation_Impl_EEF3672D(context, (int)parameters[0], (CallRuntimeInformation)parameters[1]);
        }

        /// <summary>
        /// Produces the documentation for one function by running its print variant. It parses the
        /// call document, finds the descriptor, invokes the print function if the descriptor is
        /// printable, and waits at position 1 for the invoke reply. It then registers the run and
        /// waits at position 2 for the finished notification, whose FDTPrintFunctionResult holds
        /// the document. Every outcome ends with a response carrying either that document or a
        /// fixed default.
        /// </summary>
        private void Sequence_GetDocumentation_Impl_EEF3672D(SequenceContext context, int callIdentifier, CallRuntimeInformation call)
        {
            if (context.ExecutionPosition < 0)
                throw new ExecutionNotStartedException();
            context.ExecutionState = SequenceContext.SequenceExecutionState.SequenceInternalState;
            bool found = false;
            string callDocument = null;
            BrinoLinException error = null;
            string documentation = null;
            FunctionDescriptor functionDescriptor = null;
            int id = 0;
            string operationPhase = null;
            FunctionIdentifier functionId = null;
            FunctionExecutionClientData.InvokeFunctionResponse invokeFunctionResponse = null;
            FunctionInstanceHandle externalHandle = null;
            FunctionInstance functionInstance = null;
            CallRuntimeInformation nestedCall = null;
            AsyncResult nestedAsyncResult = null;
            FDTPrintFunctionResult fdtPrintFunctionResult = null;
            FdtDocumentValidator fdtDocumentValidator = null;
            DateTime productDate = default(DateTime);
            object[] localVariables = null;
            // Seventeen values are popped in the reverse of the identical push lists used at both
            // wait points.
            if (context.ExecutionPosition != 0)
            {
                localVariables = (object[])context.PopObject();
                productDate = (DateTime)context.PopObject();
                fdtDocumentValidator = (FdtDocumentValidator)context.PopObject();
                fdtPrintFunctionResult = (FDTPrintFunctionResult)context.PopObject();
                nestedAsyncResult = (AsyncResult)context.PopObject();
                nestedCall = (CallRuntimeInformation)context.PopObject();
                functionInstance = (FunctionInstance)context.PopObject();
                externalHandle = (FunctionInstanceHandle)context.PopObject();
                invokeFunctionResponse = (FunctionExecutionClientData.InvokeFunctionResponse)context.PopObject();
                functionId = (FunctionIdentifier)context.PopObject();
                operationPhase = (string)context.PopObject();
                id = (int)context.PopObject();
                functionDescriptor = (FunctionDescriptor)context.PopObject();
                documentation = (string)context.PopObject();
                error = (BrinoLinException)context.PopObject();
                callDocument = (string)context.PopObject();
                found = (bool)context.PopObject();
            }
            if (context.ExecutionPosition != 1)
            {
                // A re-entry at position 2 skips everything up to the handling of the finished
                // notification.
                if (context.ExecutionPosition == 2)
                {
                    goto AfterWaitingPosition5;
                }
                if (context.ExecutionPosition > 2) throw new ExecutionFinishedException();
                if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
                Log.Info(this, "Sequence_GetDocumentation started.");
                found = false;
                DbC.Require(this, call.DTMStateMachineSignal == InternalSignals.Function.GetDocumentation.Request,
                    "Wrong signal type found.");
                DbC.Require(this, call.DestinationMethodParameters.Length == 1, "Wrong amount of signal parameters.");
                DbC.Require(this, call.DestinationMethodParameters[0] is string, "Wrong signal parameters type.");
                // The string parameter is the function call document that parseFunction reads.
                callDocument = call.DestinationMethodParameters[0].ToString();
                documentation = string.Empty;
                functionDescriptor = null;
                try
                {
                    // A parse failure, or a descriptor lookup that throws, leaves found false and
                    // becomes the "not found" error below.
                    parseFunction(callDocument, out id, out operationPhase);
                    functionDescriptor = _fdtFunctionsBuilder.GetFunctionDescriptorForFdtId(id);
                    if (functionDescriptor != null)
                        found = true;
                }
                catch (Exception)
                {
                }
                // A non-null descriptor alone sets found; printability is checked next.
                if (found)
                {
                    if (functionDescriptor.Printable)
                    {
                        // The print variant of the function's identifier is invoked, not the
                        // function itself.
                        functionId = FunctionIdentifier.CreatePrintFunctionIdentifier(functionDescriptor);
                        // The print parameters carry the device name, vendor and description, the
                        // product version and the product date. The date is formatted as
                        // four-digit year, two-digit month and two-digit day in the invariant
                        // culture, so the host's culture cannot change it.
                        _functionExecutionRequiredService.FunctionExecutionServer.InvokeFunctionRequest(context.RequestIdentifier, functionId, new PrintFunctionParameters(_hostRuntimeInformation.DeviceTypeInformation.DeviceName, _hostRuntimeInformation.DeviceTypeInformation.DeviceVendor, _hostRuntimeInformation.DeviceTypeInformation.DeviceDescription, _hostRuntimeInformation.ProductVersion, _hostRuntimeInformation.ProductDate.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture)));
                        //EXECUTION POINT 1
                        context.Yield();
                        #region autogen
                        // Saves every local and both parameters, since positions 1 and 2 share one
                        // pop list.
                        if (context.WaitForResponse(1))
                        {
                            context.PushObject(found);
                            context.PushObject(callDocument);
                            context.PushObject(error);
                            context.PushObject(documentation);
                            context.PushObject(functionDescriptor);
                            context.PushObject(id);
                            context.PushObject(operationPhase);
                            context.PushObject(functionId);
                            context.PushObject(invokeFunctionResponse);
                            context.PushObject(externalHandle);
                            context.PushObject(functionInstance);
                            context.PushObject(nestedCall);
                            context.PushObject(nestedAsyncResult);
                            context.PushObject(fdtPrintFunctionResult);
                            context.PushObject(fdtDocumentValidator);
                            context.PushObject(productDate);
                            context.PushObject(localVariables);
                            context.SequenceParameters[0] = callIdentifier;
                            context.SequenceParameters[1] = call;
                            return;
                        }
                        context.BreakAfterYield = true;
                        #endregion
                    }
                    else
                    {
                        // found is reset because a non-printable descriptor set it to true; the
                        // error makes the response use the default document.
                        error = new HostException("Cannot start function for printing because it is not printable: " + functionDescriptor);
                        found = false;
                        goto SkipWaitingPosition1;
                    }
                }
                else
                {
                    error = new HostException("Cannot start function for printing because it is not found.");
                    goto SkipWaitingPosition1;
                }
            }
            if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
            // found now reflects whether the print invoke itself succeeded.
            found = context.ExecutionResult.IsSuccessful();
            error = context.ExecutionResult.ResponseCode;
            DbC.Assert(this, context.ExecutionResult.Result is FunctionExecutionClientData.InvokeFunctionResponse, "The Host function manager has received invalid response to ExternalFunctionManager::InvokeFunctionRequest.");
        // A false found jumps to the response, skipping both the registration and the wait for the
        // finished notification.
        SkipWaitingPosition1:
            if (!found)
                goto SkipWaitingPosition5;
            invokeFunctionResponse = context.ExecutionResult.Result as FunctionExecutionClientData.InvokeFunctionResponse;
            externalHandle = invokeFunctionResponse.FunctionHandle;
            // The invoke id is "GetDocumentation" plus the call identifier, for example
            // "GetDocumentation42". IsRunningPrintFunction and IsRunningNonGUIFunction tell print
            // runs from other runs by this prefix.
            functionInstance = new FunctionInstance(new FdtFunctionInstanceHandle(GetDocumentationInvokeId + callIdentifier), externalHandle);
            // FunctionFinishedNotification for this handle resumes this sequence at position 2
            // through ContinueSequenceExecution, which looks up this identifier.
            functionInstance.FunctionFinishedSequenceIdentifier = context.RequestIdentifier;
            // Add throws if an entry with the same key is still present; an entry stays only while
            // this sequence waits at position 2.
            _runningFunctions.Add(functionInstance.InternalHandle.InvokeId, functionInstance);
            //EXECUTION POINT 2
            context.Yield();
            #region autogen
            // Saves the same set of values as at position 1 before waiting for the finished
            // notification.
            if (context.WaitForResponse(2))
            {
                context.PushObject(found);
                context.PushObject(callDocument);
                context.PushObject(error);
                context.PushObject(documentation);
                context.PushObject(functionDescriptor);
                context.PushObject(id);
                context.PushObject(operationPhase);
                context.PushObject(functionId);
                context.PushObject(invokeFunctionResponse);
                context.PushObject(externalHandle);
                context.PushObject(functionInstance);
                context.PushObject(nestedCall);
                context.PushObject(nestedAsyncResult);
                context.PushObject(fdtPrintFunctionResult);
                context.PushObject(fdtDocumentValidator);
                context.PushObject(productDate);
                context.PushObject(localVariables);
                context.SequenceParameters[0] = callIdentifier;
                context.SequenceParameters[1] = call;
                return;
            }
            context.BreakAfterYield = true;
            #endregion
        AfterWaitingPosition5:
            if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
            // The finished notification's result replaces the invoke result; a failure here also
            // leads to the default document.
            found = context.ExecutionResult.IsSuccessful();
            error = context.ExecutionResult.ResponseCode;
            if (found)
            {
                // The resumed result carries the notification's call identifier at index 0 and the
                // notification itself at index 1, as routed by ContinueSequenceExecution.
                DbC.Assert(this, context.ExecutionResult.ResponseParameters.Length == 2, "Wrong amount of parameters.");
                DbC.Assert(this, context.ExecutionResult.ResponseParameters[0] is int, "Wrong parameter type.");
                DbC.Assert(this, context.ExecutionResult.ResponseParameters[1] is CallRuntimeInformation,
                    "Wrong parameter type.");


                nestedCall = context.ExecutionResult.ResponseParameters[1] as CallRuntimeInformation;
                DbC.Assert(this, nestedCall.DTMStateMachineSignal == BrinoLinSignals.MainPort.FunctionExecutionService.FunctionFinishedNotification, "Wrong signal type.");
                DbC.Assert(this, (nestedCall.DestinationMethodParameters.Length == 1), "Wrong amount of destination parameters.");
                DbC.Assert(this, nestedCall.DestinationMethodParameters[0] is AsyncResult, "Wrong parameter type.");
                nestedAsyncResult = nestedCall.DestinationMethodParameters[0] as AsyncResult;
                DbC.Assert(this, ((object[])nestedAsyncResult.ResponseParameters)[0] is FunctionInstanceHandle, "Wrong parameter type.");
                // The notification must belong to the handle returned by the print invoke.
                DbC.Assert(this, externalHandle.Equals(((object[])nestedAsyncResult.ResponseParameters)[0] as FunctionInstanceHandle), "Wrong parameter type.");
                DbC.Assert(this, ((object[])nestedAsyncResult.ResponseParameters)[1] is FDTPrintFunctionResult, "Wrong parameter type.");
                fdtPrintFunctionResult = ((object[])nestedAsyncResult.ResponseParameters)[1] as FDTPrintFunctionResult;
                // The printed XML becomes the documentation returned to the caller.
                documentation = fdtPrintFunctionResult.XmlDocument;
            }
            // The documentation instance is removed whatever the outcome, so that a later call
            // with the same call identifier cannot collide on the key.
            _runningFunctions.Remove(functionInstance.InternalHandle.InvokeId);
        // Any failure, whether not found, not printable, an invoke error or a finish error, is
        // answered with the fixed default documentation instead of an empty string, so the host
        // always gets a document.
        SkipWaitingPosition5:
            if (!error.IsSuccess())
                documentation =
                    @"<?xml version=""1.0""?><FDT xmlns=""x-schema:DTMDocumentationSchema.xml"" xmlns:fdt=""x-schema:FDTDataTypesSchema.xml"" xmlns:dtmi=""x-schema:DTMInformationSchema.xml"" title=""Default response""  fdt:descriptor=""This is a default response that means during the GetDocumentation process is an error occur.""><fdt:VersionInformation name=""Name concerning this information"" vendor=""TestVendor"" version=""Current Version""  date=""2009-02-28"" descriptor=""Additional Description""/><DocumentVariables fdt:name=""Default response"" /></FDT>";
            // Both the printed document and the default document are checked against the
            // documentation schema when validation is on.
            if (_hostRuntimeInformation.XmlValidation)
            {
                fdtDocumentValidator = new FdtDocumentValidator(documentation, "x-schema:DTMDocumentationSchema.xml");
                if (!fdtDocumentValidator.ValidationResult().IsSuccess())
                    DbC.Fail(this, "Unable to validate GetDocumentation document: " + documentation);
            }
            // The response code is the error, even when a default document is attached, so the
            // caller can tell a real document from the fallback.
            _fdtOutgoingCallAdapter.Execute(callIdentifier, call.CreateResponse(error, new GetDocumentation.Response(callIdentifier, error, documentation)));
            context.ExecutionState = SequenceContext.SequenceExecutionState.SequenceFinished;
            return;
        }

        public void Sequence_GetDocumentation(SequenceContext context, int callIdentifier, CallRuntimeInformation call)
        {
            SequenceFunction function = Sequence_GetDocumentation_Proxy_EEF3672D;
            if (context == null)
                context = new SequenceContext();
            if (context.IsDisposed())
                throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            context.ContextInformation.SequenceFunction = function;
            CoRoutine.ExecuteSequence(context, callIdentifier, call);
        }

        #endregion

        #region Sequence_FinishFunction

        /// <summary>
        /// Reads the call identifier at index 0 and the call at index 1.
        /// </summary>
        [SequenceImplementationFound]
        private void Sequence_FinishFunction_Proxy_5FBD06B9(SequenceContext context)
        {
            object[] parameters = context.SequenceParameters;
            Sequence_FinishFunction_Impl_5FBD06B9(context, (int)parameters[0], (CallRuntimeInformation)parameters[1]);
        }

        /// <summary>
        /// Handles the finished notification for a non-GUI function. It finds the running instance
        /// by its external handle, removes it, tells the frame which invoke id finished and whether
        /// it succeeded, and waits at position 1 for the frame's reply. A failed reply fails the
        /// DbC check.
        /// </summary>
        private void Sequence_FinishFunction_Impl_5FBD06B9(SequenceContext context, int callIdentifier, CallRuntimeInformation call)
        {
            if (context.ExecutionPosition < 0)
                throw new ExecutionNotStartedException();
            context.ExecutionState = SequenceContext.SequenceExecutionState.SequenceInternalState;
            AsyncResult serviceResponseData;
            FunctionInstanceHandle handle;
            FunctionInstance functionInstance;
            // The three values are popped in the reverse of the push order at position 1.
            if (context.ExecutionPosition != 0)
            {
                functionInstance = (FunctionInstance)context.PopObject();
                handle = (FunctionInstanceHandle)context.PopObject();
                serviceResponseData = (AsyncResult)context.PopObject();
            }
            if (context.ExecutionPosition != 1)
            {
                if (context.ExecutionPosition > 1) throw new ExecutionFinishedException();
                if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
                Log.Info(this, "Sequence_FinishFunction started.");
                DbC.Require(this, call.DestinationMethodParameters.Length == 1, "Wrong amount of parameters.");
                DbC.Require(this, call.DestinationMethodParameters[0] is AsyncResult, "Wrong parameter type.");
                serviceResponseData = call.DestinationMethodParameters[0] as AsyncResult;
                // The handle is the first response parameter of the notification's AsyncResult.
                DbC.Require(this, ((object[])serviceResponseData.ResponseParameters)[0] is FunctionInstanceHandle, "Wrong parameter type.");
                handle = ((object[])serviceResponseData.ResponseParameters)[0] as FunctionInstanceHandle;
                functionInstance = getFunctionByExternalHandle(handle);
                // A notification for a function that is not registered fails here, before any
                // removal.
                DbC.Assert(this, functionInstance != null, "Function was not started.");
                // Removal happens before the frame is told, so guards that run while the frame
                // handles the callback no longer find the function.
                _runningFunctions.Remove(functionInstance.InternalHandle.InvokeId);
                // The frame receives the invoke id it used to start the function and the success
                // flag of the service's result.
                _fdtOutgoingCallAdapter.FrameApplicationCallbacks.OnInvokedFunctionFinishedRequest(null,
                    context.RequestIdentifier, functionInstance.InternalHandle.InvokeId,
                    serviceResponseData.IsSuccessful());
                //EXECUTION POINT 1
                context.Yield();
                #region autogen
                // Saves the response data, handle and instance along with both parameters.
                if (context.WaitForResponse(1))
                {
                    context.PushObject(serviceResponseData);
                    context.PushObject(handle);
                    context.PushObject(functionInstance);
                    context.SequenceParameters[0] = callIdentifier;
                    context.SequenceParameters[1] = call;
                    return;
                }
                context.BreakAfterYield = true;
                #endregion
            }
            if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
            // The frame's reply must be a success; otherwise the DbC check fails with this
            // message.
            DbC.AssertResponseSuccess(this, context, "Error during OnInvokedFunctionFinishedRequest call.");
            Log.Info(this, "Frame application informed about finished function.");
            context.ExecutionState = SequenceContext.SequenceExecutionState.SequenceFinished;
            return;
        }

        public void Sequence_FinishFunction(SequenceContext context, int callIdentifier, CallRuntimeInformation call)
        {
            SequenceFunction function = Sequence_FinishFunction_Proxy_5FBD06B9;
            if (context == null)
                context = new SequenceContext();
            if (context.IsDisposed())
                throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            context.ContextInformation.SequenceFunction = function;
            CoRoutine.ExecuteSequence(context, callIdentifier, call);
        }

        #endregion

        /// <summary>
        /// This is a linear scan that compares the handle with the requesting handle of each
        /// running instance, and the first match wins. It returns null when none matches.
        /// </summary>
        private FunctionInstance getFunctionByExternalHandle(FunctionInstanceHandle handle)
        {
            FunctionInstance functionInstance = null;
            // Null values in the table would fail at the Equals call below, since curFunction
            // would be null.
            foreach (DictionaryEntry entry in _runningFunctions)
            {
                FunctionInstance curFunction = entry.Value as FunctionInstance;
                if (handle.Equals(curFunction.RequestingHandle))
                {
                    functionInstance = curFunction;
                    break;
                }
            }
            return functionInstance;
        }

        #region Sequence_ExternalCloseGUIFunction

        /// <summary>
        /// Reads the call identifier at index 0 and the call at index 1.
        /// </summary>
        [SequenceImplementationFound]
        private void Sequence_ExternalCloseGUIFunction_Proxy_5F9ABE65(SequenceContext context)
        {
            object[] parameters = context.SequenceParameters;
            Sequence_ExternalCloseGUIFunction_Impl_5F9ABE65(context, (int)parameters[0], (CallRuntimeInformation)parameters[1]);
        }

        /// <summary>
        /// Entry point for a GUI function close requested by the frame. It follows the usual
        /// context rules.
        /// </summary>
        public void Sequence_ExternalCloseGUIFunction(SequenceContext context, int callIdentifier, CallRuntimeInformation call)
        {
            SequenceFunction function = Sequence_ExternalCloseGUIFunction_Proxy_5F9ABE65;
            if (context == null)
                context = new SequenceContext();
            if (context.IsDisposed())
                throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            context.ContextInformation.SequenceFunction = function;
            CoRoutine.ExecuteSequence(context, callIdentifier, call);
        }

        #endregion

        #region Sequence_InternalCloseGUIFunction

        /// <summary>
        /// Reads the call identifier at index 0 and the call at index 1.
        /// </summary>
        [SequenceImplementationFound]
        private void Sequence_InternalCloseGUIFunction_Proxy_F0B7F3EE(SequenceContext context)
        {
            object[] parameters = context.SequenceParameters;
            Sequence_InternalCloseGUIFunction_Impl_F0B7F3EE(context, (int)parameters[0], (CallRuntimeInformation)parameters[1]);
        }

        /// <summary>
        /// Closes a GUI function for an internal Cancel request. It answers the canceller at once,
        /// then serializes with the function's start through the instance mutex. It then runs the
        /// nested close child and the ActiveX close in parallel and waits for both replies in
        /// whichever order they arrive. A missing function or a failed close is logged through the
        /// close error sequence.
        /// </summary>
        private void Sequence_InternalCloseGUIFunction_Impl_F0B7F3EE(SequenceContext context, int callIdentifier, CallRuntimeInformation call)
        {
            if (context.ExecutionPosition < 0)
                throw new ExecutionNotStartedException();
            context.ExecutionState = SequenceContext.SequenceExecutionState.SequenceInternalState;
            bool functionFound = false;
            BrinoLinException error = null;
            ISignalConnector serviceConnector = null;
            FdtFunctionInstanceHandle invokeIdInternal = null;
            CallRuntimeInformation response = null;
            FunctionInstance functionInstance = null;
            SequenceContext childContext = null;
            bool isSuccess = false;
            CallRuntimeInformation finalSignal = null;
            object[] finalSignalParams = null;
            object[] localVariables = null;
            // Eleven values are popped in the reverse of the identical push lists used at all five
            // wait points.
            if (context.ExecutionPosition != 0)
            {
                localVariables = (object[])context.PopObject();
                finalSignalParams = (object[])context.PopObject();
                finalSignal = (CallRuntimeInformation)context.PopObject();
                isSuccess = (bool)context.PopObject();
                childContext = (SequenceContext)context.PopObject();
                functionInstance = (FunctionInstance)context.PopObject();
                response = (CallRuntimeInformation)context.PopObject();
                invokeIdInternal = (FdtFunctionInstanceHandle)context.PopObject();
                serviceConnector = (ISignalConnector)context.PopObject();
                error = (BrinoLinException)context.PopObject();
                functionFound = (bool)context.PopObject();
            }
            // Positions 2 to 5 jump to the label after their own wait, so each re-entry continues
            // exactly where that wait left off.
            if (context.ExecutionPosition != 1)
            {
                if (context.ExecutionPosition == 2)
                {
                    goto AfterWaitingPosition6;
                }
                if (context.ExecutionPosition == 3)
                {
                    goto AfterWaitingPosition7;
                }
                if (context.ExecutionPosition == 4)
                {
                    goto AfterWaitingPosition8;
                }
                if (context.ExecutionPosition == 5)
                {
                    goto AfterWaitingPosition9;
                }
                // Only positions 0 to 5 exist; a higher value means the sequence already ended.
                if (context.ExecutionPosition > 5) throw new ExecutionFinishedException();
                if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
                Log.Info(this, "Sequence_InternalCloseGUIFunction started.");
                DbC.Assert(this,
                    call.DTMStateMachineSignal == BrinoLinSignals.FunctionExecutionPort.FunctionExecutionService.Cancel.Request,
                    "Wrong signal found.");
                DbC.Assert(this, call.DestinationMethodParameters.Length == 2, "Wrong amount of signal parameters.");
                DbC.Assert(this, call.DestinationMethodParameters[0] is ISignalConnector,
                    "Server should support ISignalConnector");
                DbC.Assert(this, call.DestinationMethodParameters[1] is FdtFunctionInstanceHandle,
                    "Server should specify correct function instance handle.");
                // The function starts out as found with a success code, and the running-table
                // check below can overturn both.
                functionFound = true;
                error = BrinoLinException.Success;
                serviceConnector = call.DestinationMethodParameters[0] as ISignalConnector;
                invokeIdInternal = call.DestinationMethodParameters[1] as FdtFunctionInstanceHandle;
                if (!_runningFunctions.Contains(invokeIdInternal.InvokeId))
                {
                    functionFound = false;
                    // An unknown invoke id gives this error in the cancel response and later in
                    // the close error log.
                    error = new InvalidFunctionHandleException("The running function is not found. It was not possible to find running function with specified invoke identifier.");
                }
                // The cancel response carries the call identifier, the error and the handle being
                // cancelled.
                response = createResponse(call,
                                          new FunctionExecutionClientData.CancelResponse(callIdentifier, error,
                                                             invokeIdInternal));
                serviceConnector.Execute(callIdentifier, response);
                // Without a running function there is nothing to lock or close, so the flow jumps
                // past the mutex release to the error report.
                if (!functionFound)
                    goto SkipWaitingPosition7;
                //The close request should be blocked until the function "Function finished notification" is received for a start function call
                functionInstance = _runningFunctions[invokeIdInternal.InvokeId] as FunctionInstance;
                // The cancel response has already gone to the caller; from here on the close runs
                // against the running instance, and its mutex keeps the close from overlapping a
                // start that has not yet delivered its "function finished" notification.
                DbC.Require(this, functionInstance != null, "Function instance cannot be null.");
                // WaitOne takes the sequence identifier: when it returns false the lock was
                // granted at once and the wait is skipped; when it returns true the sequence parks
                // at position 1 until the holder releases the mutex.
                if (!functionInstance.Mutex.WaitOne(context.RequestIdentifier))
                {
                    goto SkipWaitingPosition1;
                }
                Log.Debug(this, "Function " + functionInstance + " is not fully started, waiting.");
                //EXECUTION POINT 1
                context.Yield();
                #region autogen
                // A wait here happens only when the mutex is held elsewhere; the release resumes
                // this sequence at position 1.
                if (context.WaitForResponse(1))
                {
                    context.PushObject(functionFound);
                    context.PushObject(error);
                    context.PushObject(serviceConnector);
                    context.PushObject(invokeIdInternal);
                    context.PushObject(response);
                    context.PushObject(functionInstance);
                    context.PushObject(childContext);
                    context.PushObject(isSuccess);
                    context.PushObject(finalSignal);
                    context.PushObject(finalSignalParams);
                    context.PushObject(localVariables);
                    context.SequenceParameters[0] = callIdentifier;
                    context.SequenceParameters[1] = call;
                    return;
                }
                context.BreakAfterYield = true;
                #endregion
            }
            if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
        SkipWaitingPosition1:
            childContext = context.NewChild();
            // The child gets the canceller's connector and the instance; its result comes back to
            // this sequence as one of the two replies expected at position 2.
            Sequence_InternalNestedCloseGUIFunction(childContext, serviceConnector,
                                                    functionInstance);
            // The frame closes the ActiveX control for this invoke id, and its bool reply arrives
            // through ContinueSequenceExecution.
            _fdtOutgoingCallAdapter.FrameApplicationCallbacks.CloseActiveXControlRequest(null, context.RequestIdentifier, invokeIdInternal.InvokeId);
            //EXECUTION POINT 2
            context.Yield();
            #region autogen
            // Both the ActiveX reply and the child's result can end this wait, so position 2 sorts
            // them by request identifier.
            if (context.WaitForResponse(2))
            {
                context.PushObject(functionFound);
                context.PushObject(error);
                context.PushObject(serviceConnector);
                context.PushObject(invokeIdInternal);
                context.PushObject(response);
                context.PushObject(functionInstance);
                context.PushObject(childContext);
                context.PushObject(isSuccess);
                context.PushObject(finalSignal);
                context.PushObject(finalSignalParams);
                context.PushObject(localVariables);
                context.SequenceParameters[0] = callIdentifier;
                context.SequenceParameters[1] = call;
                return;
            }
            context.BreakAfterYield = true;
            #endregion
        AfterWaitingPosition6:
            if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
            // Two replies can arrive at position 2: the CloseActiveXControl response for this
            // sequence, or the result of the nested close child. The request identifier tells
            // which one came first.
            if (context.RequestIdentifier != context.ExecutionResult.RequestIdentifier)
                goto CheckNestedCloseResult;
            // The call's success says whether the frame answered normally; the bool inside says
            // whether the close worked.
            functionFound = context.ExecutionResult.IsSuccessful();
            error = context.ExecutionResult.ResponseCode;
            if (functionFound)
            {
                // A successful call that returns false still counts as a failed close and gets its
                // own error.
                isSuccess = context.ExecutionResult.ToBoolean();
                if (!isSuccess)
                    error =
                        new CannotCancelFunctionExecutionException("The FDT CloseActiveXControl function returned false.");
            } //if; the CloseActiveXUI function was successful
            else
            {
                // A failed call has its code wrapped so that the error type matches other cancel
                // failures.
                error = new CannotCancelFunctionExecutionException(error);
            }
            // On a failed ActiveX close the child sequence is still waiting, so a
            // ContinueSequenceExecution signal carrying the error is sent to it directly, which
            // lets it finish before position 3.
            if (!error.IsSuccess())
            {
                // The AsyncResult carries this sequence's RequestIdentifier and the error, and it
                // is addressed to the child through ContinueSequenceExecution.
                finalSignal = new CallRuntimeInformation(InternalSignals.ContinueSequenceExecution,
                                                         new AsyncResult(context.RequestIdentifier, error));
                _functionManagerConnector.Execute(childContext.RequestIdentifier, finalSignal);
            } //if; there is an error
            //EXECUTION POINT 3
            context.Yield();
            #region autogen
            // The remaining reply here is the child's result.
            if (context.WaitForResponse(3))
            {
                context.PushObject(functionFound);
                context.PushObject(error);
                context.PushObject(serviceConnector);
                context.PushObject(invokeIdInternal);
                context.PushObject(response);
                context.PushObject(functionInstance);
                context.PushObject(childContext);
                context.PushObject(isSuccess);
                context.PushObject(finalSignal);
                context.PushObject(finalSignalParams);
                context.PushObject(localVariables);
                context.SequenceParameters[0] = callIdentifier;
                context.SequenceParameters[1] = call;
                return;
            }
            context.BreakAfterYield = true;
            #endregion
        AfterWaitingPosition7:
            if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
            // For example, after the ActiveX call returned false, functionFound is still true
            // because the call itself succeeded, so the child's result decides both functionFound
            // and error here.
            if (functionFound)
            {
                functionFound = context.ExecutionResult.IsSuccessful();
                error = context.ExecutionResult.ResponseCode;
            }
            // Both the ActiveX reply and the child's reply are now in, so the flow joins the path
            // that releases the mutex.
            goto SkipWaitingPosition6;
        // The child finished first, so this branch still has to wait for the ActiveX close
        // response at position 4. Any other request identifier is a case no branch handles.
        CheckNestedCloseResult:
            if (childContext.RequestIdentifier != context.ExecutionResult.RequestIdentifier)
                goto UnknownResult;
            // Only a call whose function was found reaches here, so the child's result is always
            // taken.
            if (functionFound)
            {
                functionFound = context.ExecutionResult.IsSuccessful();
                error = context.ExecutionResult.ResponseCode;
            }
            // EXECUTION POINT 4
            context.Yield();
            #region autogen
            // Waits for the ActiveX close reply, which arrives after the child finished.
            if (context.WaitForResponse(4))
            {
                context.PushObject(functionFound);
                context.PushObject(error);
                context.PushObject(serviceConnector);
                context.PushObject(invokeIdInternal);
                context.PushObject(response);
                context.PushObject(functionInstance);
                context.PushObject(childContext);
                context.PushObject(isSuccess);
                context.PushObject(finalSignal);
                context.PushObject(finalSignalParams);
                context.PushObject(localVariables);
                context.SequenceParameters[0] = callIdentifier;
                context.SequenceParameters[1] = call;
                return;
            }
            context.BreakAfterYield = true;
            #endregion
        AfterWaitingPosition8:
            if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
            // Only the ActiveX call's success and response code are taken at this point.
            if (functionFound)
            {
                functionFound = context.ExecutionResult.IsSuccessful();
                error = context.ExecutionResult.ResponseCode;
            } // if; no error
            goto SkipWaitingPosition6;
        // Reached only when the reply at position 2 belongs to neither this sequence nor its
        // child.
        UnknownResult:
            DbC.Fail(this, "Unkown case that is not handled.");
        // Every path that found the function reaches here exactly once, so the mutex taken before
        // position 1 is always released, whatever the close result was.
        SkipWaitingPosition6:
            functionInstance.Mutex.ReleaseMutex();
        // A missing function or a failed close is logged through the close error sequence without
        // a dialog, because the caller has already had its cancel response.
        SkipWaitingPosition7:
            if (functionFound)
                goto SkipWaitingPosition9;
            // No dialog is requested, so the child logs the error and finishes, ending the wait at
            // position 5.
            Sequence_CloseGUIError(context.NewChild(), error, false);
            //EXECUTION POINT 5
            context.Yield();
            #region autogen
            // Saves the same values as the other waits before the close error child reports back.
            if (context.WaitForResponse(5))
            {
                context.PushObject(functionFound);
                context.PushObject(error);
                context.PushObject(serviceConnector);
                context.PushObject(invokeIdInternal);
                context.PushObject(response);
                context.PushObject(functionInstance);
                context.PushObject(childContext);
                context.PushObject(isSuccess);
                context.PushObject(finalSignal);
                context.PushObject(finalSignalParams);
                context.PushObject(localVariables);
                context.SequenceParameters[0] = callIdentifier;
                context.SequenceParameters[1] = call;
                return;
            }
            context.BreakAfterYield = true;
            #endregion
        AfterWaitingPosition9:
            if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
        SkipWaitingPosition9:
            Log.Info(this, "Sequence_InternalCloseGUIFunction finished: " + error);
            context.ExecutionState = SequenceContext.SequenceExecutionState.SequenceFinished;
            return;
        }

        public void Sequence_InternalCloseGUIFunction(SequenceContext context, int callIdentifier, CallRuntimeInformation call)
        {
            SequenceFunction function = Sequence_InternalCloseGUIFunction_Proxy_F0B7F3EE;
            if (context == null)
                context = new SequenceContext();
            if (context.IsDisposed())
                throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            context.ContextInformation.SequenceFunction = function;
            CoRoutine.ExecuteSequence(context, callIdentifier, call);
        }

        #endregion

        #region Sequence_InternalNestedCloseGUIFunction

        /// <summary>
        /// Reads the connector at index 0 and the function instance at index 1.
        /// </summary>
        [SequenceImplementationFound]
        private void Sequence_InternalNestedCloseGUIFunction_Proxy_52728024(SequenceContext context)
        {
            object[] parameters = context.SequenceParameters;
            Sequence_InternalNestedCloseGUIFunction_Impl_52728024(context, (ISignalConnector)parameters[0], (FunctionInstance)parameters[1]);
        }

        /// <summary>
        /// Entry point for the nested close child. Only InternalCloseGUIFunction starts it, with a
        /// child context so that its result returns to the parent.
        /// </summary>
        private void Sequence_InternalNestedCloseGUIFunction(SequenceContext context, ISignalConnector serviceConnector, FunctionInstance functionInstance)
        {
            SequenceFunction function = Sequence_InternalNestedCloseGUIFunction_Proxy_52728024;
            if (context == null)
                context = new SequenceContext();
            if (context.IsDisposed())
                throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            context.ContextInformation.SequenceFunction = function;
            CoRoutine.ExecuteSequence(context, serviceConnector, functionInstance);
        }

        #endregion

        /// <summary>
        /// Marks an instance as closing and records which sequence a later Close or nested Cancel
        /// request must resume. IsClosingGUIFunction and IsNestedCall read the flag, and
        /// ContinueSequenceExecution reads the identifier.
        /// </summary>
        private void lockFunctionInstanceForClose(FunctionInstance functionInstance, int closeFunctionSequenceIdentifier)
        {
            DbC.RequireParameterNotNull(this, functionInstance);
            // An instance may be locked for close only once. A second close while one is in
            // progress breaks this rule.
            DbC.Require(this, functionInstance.IsClosing == false, "The function instance is already closing.");

            // The flag is set before the identifier, and both change together, so a closing
            // instance always names its close sequence.
            functionInstance.IsClosing = true;
            functionInstance.CloseSequenceIdentifier = closeFunctionSequenceIdentifier;


            Log.Info(this, "The function instance is locked for close: " + functionInstance.InternalHandle.InvokeId);
        }

        /// <summary>
        /// Reverses lockFunctionInstanceForClose. Unlocking an instance that was not locked fails
        /// the DbC rule.
        /// </summary>
        private void unlockFunctionInstanceForClose(FunctionInstance functionInstance)
        {
            DbC.RequireParameterNotNull(this, functionInstance);
            DbC.Require(this, functionInstance.IsClosing, "The function instance was not locked for close.");

            functionInstance.IsClosing = false;
            // Zero clears the close sequence identifier. Close requests must not arrive while the
            // instance is unlocked, because they would resume sequence 0.
            functionInstance.CloseSequenceIdentifier = 0;

            Log.Info(this, "The function instance is unlocked for close: " + functionInstance.InternalHandle.InvokeId);
        }

        #region Sequence_CloseControlModule

        /// <summary>
        /// Reads the connector, the instance and the external-close flag at indexes 0 to 2.
        /// </summary>
        [SequenceImplementationFound]
        private void Sequence_CloseControlModule_Proxy_B733CB0F(SequenceContext context)
        {
            object[] parameters = context.SequenceParameters;
            Sequence_CloseControlModule_Impl_B733CB0F(context, (ISignalConnector)parameters[0], (FunctionInstance)parameters[1], (bool)parameters[2]);
        }

        /// <summary>
        /// Entry point for closing a function's control port. The isExternalClose flag decides
        /// whether the sequence also waits for the function's finished notification.
        /// </summary>
        private void Sequence_CloseControlModule(SequenceContext context, ISignalConnector serviceConnector, FunctionInstance functionInstance, bool isExternalClose)
        {
            SequenceFunction function = Sequence_CloseControlModule_Proxy_B733CB0F;
            if (context == null)
                context = new SequenceContext();
            if (context.IsDisposed())
                throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            context.ContextInformation.SequenceFunction = function;
            CoRoutine.ExecuteSequence(context, serviceConnector, functionInstance, isExternalClose);
        }

        /// <summary>
        /// Closes the control port opened by CreateControlModule and sends the canceller a
        /// FunctionFinishedNotification carrying the port-close result. When the function was
        /// started externally or the close came from outside, it waits at position 2 for the
        /// function's own finished notification and takes that result. The result is the pair of
        /// error and success flag.
        /// </summary>
        private void Sequence_CloseControlModule_Impl_B733CB0F(SequenceContext context, ISignalConnector serviceConnector, FunctionInstance functionInstance, bool isExternalClose)
        {
            if (context.ExecutionPosition < 0)
                throw new ExecutionNotStartedException();
            context.ExecutionState = SequenceContext.SequenceExecutionState.SequenceInternalState;
            CallRuntimeInformation finalSignal = null;
            bool isSuccess = false;
            BrinoLinException error = null;
            CallRuntimeInformation functionFinishedOperationResultSignal = null;
            AsyncResult functionFinishedOperationResult = null;
            object[] operationParm = null;
            object[] guiClosedEventParam = null;
            object[] guiFinalSignalParams = null;
            object[] localVariables = null;
            // Nine values are popped in the reverse of the push lists used at both waits.
            if (context.ExecutionPosition != 0)
            {
                localVariables = (object[])context.PopObject();
                guiFinalSignalParams = (object[])context.PopObject();
                guiClosedEventParam = (object[])context.PopObject();
                operationParm = (object[])context.PopObject();
                functionFinishedOperationResult = (AsyncResult)context.PopObject();
                functionFinishedOperationResultSignal = (CallRuntimeInformation)context.PopObject();
                error = (BrinoLinException)context.PopObject();
                isSuccess = (bool)context.PopObject();
                finalSignal = (CallRuntimeInformation)context.PopObject();
            }
            if (context.ExecutionPosition != 1)
            {
                // Position 2 resumes past the port close and the notification, straight at reading
                // the finished notification.
                if (context.ExecutionPosition == 2)
                {
                    goto AfterWaitingPosition10;
                }
                if (context.ExecutionPosition > 2) throw new ExecutionFinishedException();
                if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
                // Both the connector and the instance must be present, since the notification and
                // the port id depend on them.
                DbC.RequireParameterNotNull(this, serviceConnector);
                DbC.RequireParameterNotNull(this, functionInstance);

                // The port identifier was set by CreateControlModule when OpenPortRequest
                // succeeded.
                _applicationServer.ClosePortRequest(context.RequestIdentifier, functionInstance.PortIdentifier);
                //EXECUTION POINT 1
                context.Yield();
                #region autogen
                // Saves the nine locals and all three parameters before waiting for the port-close
                // reply.
                if (context.WaitForResponse(1))
                {
                    context.PushObject(finalSignal);
                    context.PushObject(isSuccess);
                    context.PushObject(error);
                    context.PushObject(functionFinishedOperationResultSignal);
                    context.PushObject(functionFinishedOperationResult);
                    context.PushObject(operationParm);
                    context.PushObject(guiClosedEventParam);
                    context.PushObject(guiFinalSignalParams);
                    context.PushObject(localVariables);
                    context.SequenceParameters[0] = serviceConnector;
                    context.SequenceParameters[1] = functionInstance;
                    context.SequenceParameters[2] = isExternalClose;
                    return;
                }
                context.BreakAfterYield = true;
                #endregion
            }
            if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
            // Success and the code come from the port-close reply and stand as the result when no
            // second wait follows.
            isSuccess = context.ExecutionResult.IsSuccessful();
            error = context.ExecutionResult.ResponseCode;
            // A success code is passed on as it is, while a failure is wrapped as a cancel
            // failure, so the canceller always sees a cancel-type error.
            if (error.IsSuccess())
            {
                functionFinishedOperationResultSignal = new CallRuntimeInformation
                    (BrinoLinSignals.FunctionExecutionPort.FunctionExecutionService.FunctionFinishedNotification,
                     new AsyncResult(context.RequestIdentifier, error, functionInstance.InternalHandle, null));
            }
            else
            {
                functionFinishedOperationResultSignal = new CallRuntimeInformation
                    (BrinoLinSignals.FunctionExecutionPort.FunctionExecutionService.FunctionFinishedNotification,
                     new AsyncResult(context.RequestIdentifier,
                                     new CannotCancelFunctionExecutionException(error), functionInstance.InternalHandle, null));
            }
            // The notification carries this sequence's RequestIdentifier and the internal handle,
            // so the canceller can tell which function closed.
            serviceConnector.Execute(context.RequestIdentifier, functionFinishedOperationResultSignal);
            // The next FunctionFinishedNotification for this instance resumes this sequence at
            // position 2.
            functionInstance.FunctionFinishedSequenceIdentifier = context.RequestIdentifier;
            // The sequence waits for the finished notification only when the function was started
            // externally or the close came from outside. Otherwise the port-close result is final.
            if (!functionInstance.IsExternallyTriggeredFunction && !isExternalClose)
            {
                goto SkipWaitingPosition13;
            }
            context.Yield();
            #region autogen
            // Waits for the function's own finished notification, routed through
            // FunctionFinishedSequenceIdentifier.
            if (context.WaitForResponse(2))
            {
                context.PushObject(finalSignal);
                context.PushObject(isSuccess);
                context.PushObject(error);
                context.PushObject(functionFinishedOperationResultSignal);
                context.PushObject(functionFinishedOperationResult);
                context.PushObject(operationParm);
                context.PushObject(guiClosedEventParam);
                context.PushObject(guiFinalSignalParams);
                context.PushObject(localVariables);
                context.SequenceParameters[0] = serviceConnector;
                context.SequenceParameters[1] = functionInstance;
                context.SequenceParameters[2] = isExternalClose;
                return;
            }
            context.BreakAfterYield = true;
            #endregion
        AfterWaitingPosition10:
            if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
            DbC.AssertResponseSuccess(this, context, "Error during FunctionFinishedNotification processing.");

            // The resumed result carries the notification's call identifier and the notification
            // itself.
            DbC.Assert(this, context.ExecutionResult.ResponseParameters.Length == 2, "Invalid amount of parameters.");
            DbC.Assert(this, context.ExecutionResult.ResponseParameters[1] is CallRuntimeInformation,
                "Invalid parameter type.");

            operationParm = context.ExecutionResult.ResponseParameters;
            finalSignal = operationParm[1] as CallRuntimeInformation;

            DbC.Assert(this, finalSignal.DestinationMethodParameters.Length == 1, "Invalid amount of parameters.");
            DbC.Assert(this, finalSignal.DestinationMethodParameters[0] is AsyncResult, "Invalid parameter type.");
            functionFinishedOperationResult =
                finalSignal.DestinationMethodParameters[0] as AsyncResult;

            // The function's own finish result replaces the port-close result.
            isSuccess = functionFinishedOperationResult.IsSuccessful();
            error = functionFinishedOperationResult.ResponseCode;
        SkipWaitingPosition13:
            context.SetSequenceResult(error, isSuccess);
            context.ExecutionState = SequenceContext.SequenceExecutionState.SequenceFinished;
            return;
        }

        #endregion

        /// <summary>
        /// Answers the frame's SetLanguage call at once with success and a true payload, then
        /// starts the functions-changed sequence so that the frame fetches the functions document
        /// again.
        /// </summary>
        public void Action_SetLanguage(int callIdentifier, CallRuntimeInformation call)
        {
            Log.Info(this, "Action_SetLanguage was started.");

            BrinoLinException error = BrinoLinException.Success;

            // The response payload is always true; the language change itself is only signalled to
            // the frame through OnFunctionChanged.
            object parameters = new object[] { true };

            CallRuntimeInformation response = call.CreateResponse(error, parameters);

            // The response goes out before the notification, so the frame has its answer before it
            // is told that the functions changed.
            _fdtOutgoingCallAdapter.Execute(callIdentifier, response);

            // A new context with its own domain name is created, so this notification runs apart
            // from the sequence that handled SetLanguage.
            Sequence_FunctionsChanged(new SequenceContext(SequenceDomainName + "-FunctionsChanged"), callIdentifier, call);
        }

        private string GetInvokeIdFromCloseRequest(CallRuntimeInformation call)
        {
            // Close requests carry a single PrepareToRelease.Request, and its invoke id is the key
            // into the running functions.
            DbC.Require(this, call.DestinationMethodParameters.Length == 1, "Wrong amount of parameters.");
            DbC.Require(this, call.DestinationMethodParameters[0] is PrepareToRelease.Request, "Wrong parameter type.");
            PrepareToRelease.Request payload = (PrepareToRelease.Request)call.DestinationMethodParameters[0];
            // The invoke id is returned as it is; callers look it up in _runningFunctions and
            // check the result themselves.
            return payload.InvokeId;
        }
    }
}

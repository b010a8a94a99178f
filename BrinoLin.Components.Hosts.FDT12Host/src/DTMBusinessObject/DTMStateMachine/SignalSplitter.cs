namespace BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine.Signals;
    using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine.Signals.SignalParameter.FDTSignals;
    using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.FDTOutgoingCallAdapter;
    using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Module;
    using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Types;
    using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Types.Interfaces;
    using BrinoLin.Components.Hosts.FDT12Host.ExecutionEngineComponents.Types;
    using BrinoLin.Infrastructure.AsynchronousExecution;
    using BrinoLin.Infrastructure.AsynchronousExecution.Implementation;
    using BrinoLin.Infrastructure.DesignByContract;
    using BrinoLin.Infrastructure.Exceptions;

    /// <summary>
    /// This is the heart of the signal chain. The Signalsplitter propagates all approved requests and response
    /// signals. He connects them on a 1 to n and back on a n to 1 between host and manager.
    /// </summary>
    internal sealed partial class SignalSplitter
    {
        /// <summary>
        /// Maps a string key to the RequestIdentifier of a close-control sequence that is waiting
        /// for its completion event. Sequence_SynchronizeCloseActiveXControl_Impl adds the
        /// request's InvokeId in stage 0 and removes it when the close is refused or the sequence
        /// completes. IDtmEvents_OnApplicationClosed_Request looks keys up here to resume the
        /// waiting sequence, and a second close request whose key is already present ends without
        /// being forwarded.
        /// </summary>
        private readonly Dictionary<String, int> _runningCloseActiveXControlSequences = new Dictionary<String, int>();
        /// <summary>
        /// Source of the manager state machines. Every Delegate and Transfer helper asks it for a
        /// manager's signal connector when the call is made instead of caching one, and
        /// InternalSignal_ProcessDefaultResponse asks it for the current state to build its error
        /// text.
        /// </summary>
        private readonly DTMBusinessObjectFactory _managerAccess;
        /// <summary>
        /// Connector back to the host side. It is the target of every DelegateFrom...ToFDT helper,
        /// the receiver of default and fatal-error responses, and the final fallback in
        /// checkAndRouteOutgoingSignal when no manager matches a response.
        /// </summary>
        private readonly ISignalConnector _hostConnector;
        /// <summary>
        /// Not set by the constructor and not readonly. SetAdapter must supply it before the first
        /// signal is routed, because Sequence_DelegateToFrom_Impl and most sequence stages wrap
        /// outgoing calls in new CallRuntimeInformation objects built from this adapter.
        /// </summary>
        private FdtOutgoingCallAdapter _outgoingCallAdapter;
        /// <summary>
        /// Computed once in the constructor; every SequenceContext this class creates with new
        /// SequenceContext(_sequenceDomainName) is placed in this domain.
        /// </summary>
        private readonly String _sequenceDomainName;
        /// <summary>
        /// Read by Sequence_IDtm_Config_Impl to decide, from the frame application's technical
        /// name, when the configuration reply is sent and whether persistence runs.
        /// </summary>
        private readonly HostRuntimeInformation _hostRuntimeInformation;

        /// <summary>
        /// Initializes a new instance of the <see cref="SignalSplitter"/> class.
        /// </summary>
        /// <param name="managerAccess">The manager access.</param>
        /// <param name="hostConnector">The host connector.</param>
        /// <param name="hostRuntimeInformation">The host runtime information.</param>
        internal SignalSplitter(DTMBusinessObjectFactory managerAccess, ISignalConnector hostConnector, HostRuntimeInformation hostRuntimeInformation)
        {
            // The three collaborators are required up front; the outgoing call adapter is not
            // among them and arrives later through SetAdapter.
            DbC.RequireParameterNotNull(this, managerAccess);
            DbC.RequireParameterNotNull(this, hostConnector);
            DbC.RequireParameterNotNull(this, hostRuntimeInformation);

            _managerAccess = managerAccess;
            _hostConnector = hostConnector;
            _hostRuntimeInformation = hostRuntimeInformation;
            // The counter starts at zero. The sequences below raise it by one or two as they fan
            // calls out, and the close-control sequence lowers it and asserts that it does not
            // become negative.
            SignalCounter = 0;
            // The domain name comes from HostSequenceDomainName for this host runtime and the
            // fixed tag "SignalSplitter", and it is reused for every context created in this
            // class.
            _sequenceDomainName = HostSequenceDomainName.GetName(hostRuntimeInformation, "SignalSplitter");
        }

        /// <summary>
        ///   Sets the adapter for outgoing calls.
        /// </summary>
        public void SetAdapter(FdtOutgoingCallAdapter outgoingCallAdapter)
        {
            // Stores the adapter without any check, so a later call replaces it. Running sequences
            // read the field at each stage, so they use whatever adapter is set when that stage
            // runs.
            _outgoingCallAdapter = outgoingCallAdapter;
        }

        /// <summary>
        /// Gets/Sets the SignalCounter.
        /// The signalsplitter has to counter the incomming 1:n routed signals with one response.
        /// </summary>
        /// <value>The signal counter.</value>
        public int SignalCounter { get; set; }

        #region Lifetime Manager

        /// <summary>
        /// InitNew and Environment are one-step pass-throughs: a fresh sequence sends the call to
        /// the lifetime manager and forwards the lifetime manager's reply to the call's Sender
        /// under the same callIdentifier.
        /// </summary>
        internal void IDtm_InitNew_Request(int callIdentifier, CallRuntimeInformation callRuntimeInformation)
        {
            DelegateToLifetimeManager(new SequenceContext(_sequenceDomainName), callIdentifier, callRuntimeInformation);
        }

        internal void IDtm_Environment_Request(int callIdentifier, CallRuntimeInformation callRuntimeInformation)
        {
            DelegateToLifetimeManager(new SequenceContext(_sequenceDomainName), callIdentifier, callRuntimeInformation);
        }
        #endregion

        #region Configuration Manager

        #region Set Config

        /// <summary>
        /// Starts the multi-step configuration sequence in a fresh context; the reply to the host
        /// is sent from inside Sequence_IDtm_Config_Impl, not from this method.
        /// </summary>
        internal void IDtm_Config_Request(int callIdentifier, CallRuntimeInformation callRuntimeInformation)
        {
            this.Sequence_IDtm_Config(new SequenceContext(_sequenceDomainName), callIdentifier, callRuntimeInformation);
        }

        /// <summary>
        /// The argument order here must match the indexes Sequence_IDtm_Config_Proxy reads from
        /// SequenceParameters: callIdentifier at index 0 and requestCall at index 1.
        /// </summary>
        private void Sequence_IDtm_Config(SequenceContext context, int callIdentifier, CallRuntimeInformation requestCall)
        {
            StartSequence(context, Sequence_IDtm_Config_Proxy, callIdentifier, requestCall);
        }

        /// <summary>
        /// Set as the context's SequenceFunction by StartSequence. It unpacks SequenceParameters by
        /// index and casts them back to their types, so the indexes must agree with StartSequence's
        /// argument order and with the values the suspension block writes back.
        /// </summary>
        [SequenceImplementationFound]
        private void Sequence_IDtm_Config_Proxy(SequenceContext context)
        {
            Object[] parameters = context.SequenceParameters;
            Sequence_IDtm_Config_Impl(context, (int)parameters[0], (CallRuntimeInformation)parameters[1]);
        }

        /// <summary>
        /// Sends the request to the configuration manager and waits for its reply in stage 1. If
        /// that reply is true and the frame is neither dtmInspector nor FdtContainer, it also asks
        /// the parameter manager to make the data persistent and waits in stage 2. The
        /// configuration manager's reply goes to requestCall.Sender right after stage 1 for
        /// FieldMate and DtmWorksClient frames, and at the very end for all other frames, so each
        /// frame gets one reply once the sequence completes.
        /// </summary>
        private void Sequence_IDtm_Config_Impl(SequenceContext context, int callIdentifier, CallRuntimeInformation requestCall)
        {
            ISignalConnector configManager = null;
            CallRuntimeInformation configResponse = null;
            Attribute[] attributes = null;
            CallRuntimeInformation crtiToFDT = null;
            String[] technicalFrameNames = null;
            Attribute[] internalAttributes = null;
            bool suspended = false;
            // A value of 0 marks a first run; any other value is the position handed to
            // YieldForResponse before the sequence last suspended, and it selects which stage runs
            // next.
            int step = context.ExecutionPosition;

            // A negative position means the coroutine has not started this sequence, and that is
            // rejected with an exception.
            if (step < 0) throw new ExecutionNotStartedException();
            // The context is marked Running on every entry, both the first run and each
            // resumption.
            context.ExecutionState = SequenceContext.SequenceExecutionState.Running;

            // On a resumed run the six locals are popped in the reverse of the order the
            // suspension block pushes them, so both lists have to be changed together.
            if (step != 0)
            {
                internalAttributes = (Attribute[])context.PopObject();
                technicalFrameNames = (String[])context.PopObject();
                crtiToFDT = (CallRuntimeInformation)context.PopObject();
                attributes = (Attribute[])context.PopObject();
                configResponse = (CallRuntimeInformation)context.PopObject();
                configManager = (ISignalConnector)context.PopObject();
            }

            // Configuration has stages 0 to 2; a larger position means the sequence has already
            // finished and cannot be run again.
            if (step > 2) throw new ExecutionFinishedException();

            if (step == 0)
            {
                // Every stage begins with ProcessAutomaticBreak, so a diagnostic breakpoint set
                // for this sequence fires before that stage does any work.
                ProcessAutomaticBreak(context);
                // Unlike the Delegate helpers, this stage sends requestCall itself, unwrapped,
                // straight through the manager's connector under this sequence's
                // RequestIdentifier.
                configManager = _managerAccess.ConfigurationManager.GetSignalConnector();
                DbC.Assert(this, configManager != null, "Configuration manager signal connector must be not null.");

                configManager.Execute(context.RequestIdentifier, requestCall);
                step = 1;
                // A false return means the reply is already available and the stage-1 block runs
                // in this same call; a true return suspends the sequence, and stage 1 runs when it
                // is resumed.
                suspended = YieldForResponse(context, step);
            }

            if (!suspended && step == 1)
            {
                ProcessAutomaticBreak(context);
                // ExecutionResult now holds the configuration manager's reply; its first
                // destination parameter must be a bool that says whether the configuration was
                // accepted.
                configResponse = (CallRuntimeInformation)context.ExecutionResult.ToObject();
                DbC.Assert(this, (configResponse.DestinationMethodParameters[0] is bool), "return value is not true");

                // These two frames get the reply immediately, before persistence runs; the
                // inverted test at the end of the method keeps them from receiving a second reply.
                if (_hostRuntimeInformation.FrameApplicationInformation.TechnicalFrameName == "FieldMate" ||
                    _hostRuntimeInformation.FrameApplicationInformation.TechnicalFrameName == "DtmWorksClient")
                {
                    // The reply goes to the host's Sender under the host's own callIdentifier, not
                    // under the sequence's RequestIdentifier.
                    requestCall.Sender.Execute(callIdentifier, configResponse);
                }

                // Frames in this list skip persistence. For them, or when the manager answered
                // false, step stays 1, nothing suspends, and the method falls through to the final
                // reply in the same run.
                technicalFrameNames = new string[] { "dtmInspector", "FdtContainer" };

                if (!_hostRuntimeInformation.FrameApplicationInformation.TechnicalFrameIsOneOf(technicalFrameNames) &&
                    ((Boolean)configResponse.DestinationMethodParameters[0]))
                {
                    // Two increments accompany the internal call sent to the parameter manager,
                    // the same pattern the other sequences follow for their internal fan-out
                    // calls.
                    SignalCounter++;
                    SignalCounter++;

                    // The internal call is marked as internally incoming and as an asynchronous
                    // request on the thread pool.
                    internalAttributes = new Attribute[2]
                                             {
                                                 new InternalIncomingAttribute(),
                                                 new AsynchronousAttribute(
                                                     AsynchronousCallType.AsynchronousRequest,
                                                     ThreadModes.ThreadPool)
                                             };
                    attributes = internalAttributes;

                    // Built on the outgoing adapter with the original request's NestedHandle, the
                    // MakePersistent request signal and null destination parameters.
                    crtiToFDT = new CallRuntimeInformation(_outgoingCallAdapter, requestCall.NestedHandle,
                                                           attributes,
                                                           InternalSignals.Parameter.MakePersistent.Request,
                                                           null);

                    // A separate sequence, not a child, carries the persistence request. It uses
                    // this sequence's RequestIdentifier as its call identifier, so the parameter
                    // manager's reply is delivered under that identifier rather than the host's
                    // callIdentifier.
                    DelegateToParameterManager(new SequenceContext(_sequenceDomainName), context.RequestIdentifier,
                                               crtiToFDT);
                    step = 2;
                    suspended = YieldForResponse(context, step);
                }
            }

            // Stage 2 runs only after persistence; the persistence reply is not inspected, and the
            // reply sent afterwards is still the configuration manager's reply restored from the
            // stack.
            if (!suspended && step == 2)
            {
                ProcessAutomaticBreak(context);
            }

            // All six locals are saved even when some are still null, because the pops at the top
            // of the method always expect six slots.
            if (suspended)
            {
                context.PushObject(configManager);
                context.PushObject(configResponse);
                context.PushObject(attributes);
                context.PushObject(crtiToFDT);
                context.PushObject(technicalFrameNames);
                context.PushObject(internalAttributes);

                // The arguments are written back into SequenceParameters so the proxy can rebuild
                // this call when the sequence resumes.
                context.SequenceParameters[0] = callIdentifier;
                context.SequenceParameters[1] = requestCall;
                return;
            }

            // Frames other than FieldMate and DtmWorksClient get their single reply here. Example:
            // frame FdtContainer with a true reply skips persistence, stays at step 1 without
            // suspending, and receives the reply in the same run.
            if (_hostRuntimeInformation.FrameApplicationInformation.TechnicalFrameName != "FieldMate" &&
                _hostRuntimeInformation.FrameApplicationInformation.TechnicalFrameName != "DtmWorksClient")
            {
                requestCall.Sender.Execute(callIdentifier, configResponse);
            }

            // A suspended run returns earlier and never reaches this point, so Finished is set
            // once, on the run that completes the last stage.
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        }

        #endregion

        /// <summary>
        /// Function list requests pass straight through to the function manager.
        /// DelgateToFunctionManager and DelegateToFunctionManager route identically and differ only
        /// in an assertion message.
        /// </summary>
        internal void IDtm_GetFunctions_Request(int callIdentifier, CallRuntimeInformation callRuntimeInformation)
        {
            DelgateToFunctionManager(new SequenceContext(_sequenceDomainName), callIdentifier, callRuntimeInformation);
        }

        /// <summary>
        /// The private dialog query is answered by the configuration manager, whose reply is
        /// forwarded to the caller's Sender.
        /// </summary>
        internal void IDtm_PrivateDialogEnabled_Request(int callIdentifier, CallRuntimeInformation callRuntimeInformation)
        {
            DelegateToConfigurationManager(new SequenceContext(_sequenceDomainName), callIdentifier, callRuntimeInformation);
        }

        #region SetLanguage

        /// <summary>
        /// A language change first goes through the configuration manager and, if that is accepted,
        /// the function manager is told as well.
        /// </summary>
        internal void IDtm_SetLanguage_Request(int callIdentifier, CallRuntimeInformation callRuntimeInformation)
        {
            this.Sequence_SetLanguage(new SequenceContext(_sequenceDomainName), callIdentifier, callRuntimeInformation);
        }

        /// <summary>
        /// callIdentifier and requestCall must stay at SequenceParameters indexes 0 and 1, as
        /// Sequence_SetLanguage_Proxy reads them.
        /// </summary>
        private void Sequence_SetLanguage(SequenceContext context, int callIdentifier, CallRuntimeInformation requestCall)
        {
            StartSequence(context, Sequence_SetLanguage_Proxy, callIdentifier, requestCall);
        }

        /// <summary>
        /// Unpacks the same two parameters as the other two-argument proxies, cast back to int and
        /// CallRuntimeInformation.
        /// </summary>
        [SequenceImplementationFound]
        private void Sequence_SetLanguage_Proxy(SequenceContext context)
        {
            Object[] parameters = context.SequenceParameters;
            Sequence_SetLanguage_Impl(context, (int)parameters[0], (CallRuntimeInformation)parameters[1]);
        }

        /// <summary>
        /// Stage 0 delegates the original request to the configuration manager in a child context;
        /// that child runs Sequence_DelegateToFrom with requestCall.Sender as its source, so it
        /// forwards the manager's reply to the host itself and this method never replies. Stage 1
        /// reads ExecutionResult and, when it is successful and its first parameter is true, passes
        /// a copy of the request to the function manager in a separate sequence. Stage 2 only
        /// checks the type of that result.
        /// </summary>
        private void Sequence_SetLanguage_Impl(SequenceContext context, int callIdentifier, CallRuntimeInformation requestCall)
        {
            CallRuntimeInformation configResponse = null;
            CallRuntimeInformation crtiToFunctionManager = null;
            bool suspended = false;
            int step = context.ExecutionPosition;

            // As in every sequence here, a negative position is rejected before the context is
            // marked Running.
            if (step < 0) throw new ExecutionNotStartedException();
            context.ExecutionState = SequenceContext.SequenceExecutionState.Running;

            // Two locals are restored on resumption, in the reverse of the order they are pushed
            // below.
            if (step != 0)
            {
                crtiToFunctionManager = (CallRuntimeInformation)context.PopObject();
                configResponse = (CallRuntimeInformation)context.PopObject();
            }

            // Language change has stages 0 to 2.
            if (step > 2) throw new ExecutionFinishedException();

            if (step == 0)
            {
                ProcessAutomaticBreak(context);
                // The child context receives the host's callIdentifier, so the configuration
                // manager's reply reaches requestCall.Sender under the host's own identifier.
                DelegateToConfigurationManager(context.NewChild(), callIdentifier, requestCall);
                step = 1;
                suspended = YieldForResponse(context, step);
            }

            if (!suspended && step == 1)
            {
                ProcessAutomaticBreak(context);
                // The stage-1 result must be a CallRuntimeInformation before it is cast and read.
                DbC.Require(this, context.ExecutionResult.ToObject() is CallRuntimeInformation, "Result must be type of CallRuntimeInformation ");
                configResponse = (CallRuntimeInformation)context.ExecutionResult.ToObject();

                // A failed result or a false first parameter ends the sequence at stage 1 with no
                // call to the function manager. Example: a false parameter leaves step at 1 and
                // suspended false, so the method goes straight to Finished.
                if (context.ExecutionResult.IsSuccessful() && ((Boolean)configResponse.DestinationMethodParameters[0]))
                {
                    // The copy is built on the outgoing adapter from requestCall, and the separate
                    // sequence uses this sequence's RequestIdentifier as its call identifier.
                    crtiToFunctionManager = new CallRuntimeInformation(_outgoingCallAdapter, requestCall);
                    SignalCounter++;
                    SignalCounter++;
                    DelegateToFunctionManager(new SequenceContext(_sequenceDomainName), context.RequestIdentifier, crtiToFunctionManager);
                    step = 2;
                    suspended = YieldForResponse(context, step);
                }
            }

            if (!suspended && step == 2)
            {
                ProcessAutomaticBreak(context);
                // The function manager's reply is only type-checked; nothing is sent onward from
                // this stage.
                DbC.Require(this, context.ExecutionResult.ToObject() is CallRuntimeInformation, "Result must be type of CallRuntimeInformation ");
            }

            if (suspended)
            {
                // configResponse and crtiToFunctionManager are pushed in the reverse of the order
                // the top of the method pops them.
                context.PushObject(configResponse);
                context.PushObject(crtiToFunctionManager);

                context.SequenceParameters[0] = callIdentifier;
                context.SequenceParameters[1] = requestCall;
                return;
            }

            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        }

        #endregion SetLanguage

        /// <summary>
        /// Both prepare requests are one-step pass-throughs to the lifetime manager, whose reply
        /// goes back to the caller's Sender.
        /// </summary>
        internal void IDtm_PrepareToDelete_Request(int callIdentifier, CallRuntimeInformation callRuntimeInformation)
        {
            DelegateToLifetimeManager(new SequenceContext(_sequenceDomainName), callIdentifier, callRuntimeInformation);
        }

        internal void IDtm_PrepareToRelease_Request(int callIdentifier, CallRuntimeInformation callRuntimeInformation)
        {
            DelegateToLifetimeManager(new SequenceContext(_sequenceDomainName), callIdentifier, callRuntimeInformation);
        }

        /// <summary>
        /// Function invocation requests go to the function manager unchanged, and its reply returns
        /// to the call's Sender.
        /// </summary>
        internal void IDtm_InvokeFunctionRequest_Request(int callIdentifier, CallRuntimeInformation callRuntimeInformation)
        {
            DelgateToFunctionManager(new SequenceContext(_sequenceDomainName), callIdentifier, callRuntimeInformation);
        }
        #endregion

        #region Communication Manager

        #region SetCommunication

        /// <summary>
        /// Communication setup first informs the configuration manager through an internal signal
        /// and hands the original request to the communication manager only if that step succeeds.
        /// </summary>
        internal void IDtm_SetCommunication_Request(int callIdentifier, CallRuntimeInformation callRuntimeInformation)
        {
            this.Sequence_IDtm_SetCommunication(new SequenceContext(_sequenceDomainName), callIdentifier, callRuntimeInformation);
        }

        private void Sequence_IDtm_SetCommunication(SequenceContext context, int callIdentifier, CallRuntimeInformation requestCall)
        {
            StartSequence(context, Sequence_IDtm_SetCommunication_Proxy, callIdentifier, requestCall);
        }

        /// <summary>
        /// Restores callIdentifier and requestCall from SequenceParameters indexes 0 and 1 for the
        /// SetCommunication sequence.
        /// </summary>
        [SequenceImplementationFound]
        private void Sequence_IDtm_SetCommunication_Proxy(SequenceContext context)
        {
            Object[] parameters = context.SequenceParameters;
            Sequence_IDtm_SetCommunication_Impl(context, (int)parameters[0], (CallRuntimeInformation)parameters[1]);
        }

        /// <summary>
        /// Stage 0 sends an internal SetCommunication request, carrying the host's destination
        /// parameters, to the configuration manager. If that reply is successful and true, stage 1
        /// delegates the original request to the communication manager in a child context, which
        /// forwards that manager's reply to requestCall.Sender. Otherwise stage 1 sends a response
        /// holding the single value false through the outgoing adapter, and stage 3 passes what
        /// comes back to requestCall.Sender, so one reply is sent on either path.
        /// </summary>
        private void Sequence_IDtm_SetCommunication_Impl(SequenceContext context, int callIdentifier, CallRuntimeInformation requestCall)
        {
            Attribute[] attributes = null;
            CallRuntimeInformation crtiToConfigurationManager = null;
            CallRuntimeInformation configResponse = null;
            CallRuntimeInformation testReponse = null;
            Object[] noParametersRequired = null;
            bool suspended = false;
            int step = context.ExecutionPosition;

            if (step < 0) throw new ExecutionNotStartedException();
            context.ExecutionState = SequenceContext.SequenceExecutionState.Running;

            if (step != 0)
            {
                // Six slots are restored, with attributes popped twice, matching the six pushes in
                // the suspension block.
                noParametersRequired = (Object[])context.PopObject();
                attributes = (Attribute[])context.PopObject();
                testReponse = (CallRuntimeInformation)context.PopObject();
                configResponse = (CallRuntimeInformation)context.PopObject();
                crtiToConfigurationManager = (CallRuntimeInformation)context.PopObject();
                attributes = (Attribute[])context.PopObject();
            }

            // This sequence has stages 0 to 3, one more than most of the others, because of the
            // refusal path.
            if (step > 3) throw new ExecutionFinishedException();

            if (step == 0)
            {
                ProcessAutomaticBreak(context);
                SignalCounter++;
                SignalCounter++;
                // The internal call is marked internally incoming and asynchronous on the thread
                // pool, and it reuses the host request's NestedHandle and destination parameters
                // under the internal SetCommunication signal.
                attributes = new Attribute[2] { new InternalIncomingAttribute(), new AsynchronousAttribute(AsynchronousCallType.AsynchronousRequest, ThreadModes.ThreadPool) };
                crtiToConfigurationManager = new CallRuntimeInformation(_outgoingCallAdapter, requestCall.NestedHandle, attributes, InternalSignals.Configuration.SetCommunication.Request, requestCall.DestinationMethodParameters);

                // Sent in a separate sequence with this sequence's RequestIdentifier as call
                // identifier; stage 1 then reads the configuration manager's answer from
                // ExecutionResult.
                DelegateToConfigurationManager(new SequenceContext(_sequenceDomainName), context.RequestIdentifier, crtiToConfigurationManager);
                step = 1;
                suspended = YieldForResponse(context, step);
            }

            if (!suspended && step == 1)
            {
                ProcessAutomaticBreak(context);
                // The as-cast yields null for a result that is not a call object; because
                // IsSuccessful is tested first and && short-circuits, the first parameter is read
                // only for successful results.
                configResponse = context.ExecutionResult.ToObject() as CallRuntimeInformation;
                if (context.ExecutionResult.IsSuccessful() && ((Boolean)configResponse.DestinationMethodParameters[0]))
                {
                    // The child context carries the host's callIdentifier, so the communication
                    // manager's reply reaches the host under its own identifier.
                    DelegateToCommunicationManager(context.NewChild(), callIdentifier, requestCall);
                    step = 2;
                    suspended = YieldForResponse(context, step);
                }
                else
                {
                    // On a failed or false reply, a response to the original request with false as
                    // its only value is sent through the outgoing adapter under this sequence's
                    // RequestIdentifier, and the sequence waits at position 3.
                    noParametersRequired = new Object[] { false };
                    _outgoingCallAdapter.Execute(context.RequestIdentifier, requestCall.CreateResponse(noParametersRequired));
                    step = 3;
                    suspended = YieldForResponse(context, step);
                }
            }

            if (!suspended && step == 2)
            {
                ProcessAutomaticBreak(context);
            }

            // Stage 3 forwards whatever comes back for that false response to the original sender;
            // its first parameter must be a bool.
            if (!suspended && step == 3)
            {
                ProcessAutomaticBreak(context);
                testReponse = (CallRuntimeInformation)context.ExecutionResult.ToObject();
                DbC.Assert(this, (testReponse.DestinationMethodParameters[0] is bool), "Return value is not from type bool!");
                requestCall.Sender.Execute(callIdentifier, testReponse);
            }

            if (suspended)
            {
                // Six slots are pushed, attributes among them twice, matching the six pops at the
                // top of the method.
                context.PushObject(attributes);
                context.PushObject(crtiToConfigurationManager);
                context.PushObject(configResponse);
                context.PushObject(testReponse);
                context.PushObject(attributes);
                context.PushObject(noParametersRequired);

                context.SequenceParameters[0] = callIdentifier;
                context.SequenceParameters[1] = requestCall;
                return;
            }

            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        }
        #endregion

        #region PrepareToReleaseCommunication

        /// <summary>
        /// Release preparation informs the configuration manager first and the communication
        /// manager second.
        /// </summary>
        internal void IDtm_PrepareToReleaseCommunication_Request(int callIdentifier, CallRuntimeInformation callRuntimeInformation)
        {
            this.Sequence_IDtm_PrepareToReleaseCommunication(new SequenceContext(_sequenceDomainName), callIdentifier, callRuntimeInformation);
        }

        private void Sequence_IDtm_PrepareToReleaseCommunication(SequenceContext context, int callIdentifier, CallRuntimeInformation requestCall)
        {
            StartSequence(context, Sequence_IDtm_PrepareToReleaseCommunication_Proxy, callIdentifier, requestCall);
        }

        /// <summary>
        /// Restores callIdentifier and requestCall for the prepare-to-release-communication
        /// sequence.
        /// </summary>
        [SequenceImplementationFound]
        private void Sequence_IDtm_PrepareToReleaseCommunication_Proxy(SequenceContext context)
        {
            Object[] parameters = context.SequenceParameters;
            Sequence_IDtm_PrepareToReleaseCommunication_Impl(context, (int)parameters[0], (CallRuntimeInformation)parameters[1]);
        }

        /// <summary>
        /// Stage 0 passes a copy of the request to the configuration manager in a separate sequence
        /// and waits. Stage 1 does not read that reply; it hands the original request to the
        /// communication manager in a child context, which forwards the communication manager's
        /// reply to requestCall.Sender. SignalCounter rises by one in each of those two stages.
        /// </summary>
        private void Sequence_IDtm_PrepareToReleaseCommunication_Impl(SequenceContext context, int callIdentifier, CallRuntimeInformation requestCall)
        {
            CallRuntimeInformation prepareToConfigurationMng = null;
            bool suspended = false;
            int step = context.ExecutionPosition;

            if (step < 0) throw new ExecutionNotStartedException();
            context.ExecutionState = SequenceContext.SequenceExecutionState.Running;

            if (step != 0)
            {
                prepareToConfigurationMng = (CallRuntimeInformation)context.PopObject();
            }

            // Stages run from 0 to 2, and stage 2 only triggers the diagnostic break before
            // finishing.
            if (step > 2) throw new ExecutionFinishedException();

            if (step == 0)
            {
                ProcessAutomaticBreak(context);
                SignalCounter++;
                // The copy wraps requestCall with the outgoing adapter; only this copy is pushed
                // across suspension, since requestCall itself travels in SequenceParameters.
                prepareToConfigurationMng = new CallRuntimeInformation(_outgoingCallAdapter, requestCall);
                DelegateToConfigurationManager(new SequenceContext(_sequenceDomainName), context.RequestIdentifier, prepareToConfigurationMng);

                step = 1;
                suspended = YieldForResponse(context, step);
            }

            if (!suspended && step == 1)
            {
                ProcessAutomaticBreak(context);
                SignalCounter++;
                // The child context gets the host's callIdentifier, so the reply from the
                // communication manager goes back under the host's own identifier.
                DelegateToCommunicationManager(context.NewChild(), callIdentifier, requestCall);

                step = 2;
                suspended = YieldForResponse(context, step);
            }

            if (!suspended && step == 2)
            {
                ProcessAutomaticBreak(context);
            }

            if (suspended)
            {
                // A single slot is saved, matching the single pop at the top of the method.
                context.PushObject(prepareToConfigurationMng);

                context.SequenceParameters[0] = callIdentifier;
                context.SequenceParameters[1] = requestCall;
                return;
            }

            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        }

        #endregion

        #region ReleaseCommunication

        /// <summary>
        /// Release mirrors SetCommunication: the communication manager acts first and the
        /// configuration manager is told afterwards.
        /// </summary>
        internal void IDtm_ReleaseCommunication_Request(int callIdentifier, CallRuntimeInformation callRuntimeInformation)
        {
            this.Sequence_IDtm_ReleaseCommunication(new SequenceContext(_sequenceDomainName), callIdentifier, callRuntimeInformation);
        }

        private void Sequence_IDtm_ReleaseCommunication(SequenceContext context, int callIdentifier, CallRuntimeInformation requestCall)
        {
            StartSequence(context, Sequence_IDtm_ReleaseCommunication_Proxy, callIdentifier, requestCall);
        }

        /// <summary>
        /// Restores callIdentifier and requestCall for the release-communication sequence.
        /// </summary>
        [SequenceImplementationFound]
        private void Sequence_IDtm_ReleaseCommunication_Proxy(SequenceContext context)
        {
            Object[] parameters = context.SequenceParameters;
            Sequence_IDtm_ReleaseCommunication_Impl(context, (int)parameters[0], (CallRuntimeInformation)parameters[1]);
        }

        /// <summary>
        /// Stage 0 hands the original request to the communication manager in a child context,
        /// which forwards that manager's reply to requestCall.Sender. If stage 1 finds true as the
        /// first parameter of ExecutionResult, it sends an internal ReleaseCommunication request
        /// with the host's parameters to the configuration manager and waits in stage 2. A false
        /// reply finishes the sequence at once with nothing else sent.
        /// </summary>
        private void Sequence_IDtm_ReleaseCommunication_Impl(SequenceContext context, int callIdentifier, CallRuntimeInformation requestCall)
        {
            CallRuntimeInformation configResponse = null;
            Attribute[] attributes = null;
            CallRuntimeInformation crtiToConfigurationManager = null;
            bool suspended = false;
            int step = context.ExecutionPosition;

            if (step < 0) throw new ExecutionNotStartedException();
            context.ExecutionState = SequenceContext.SequenceExecutionState.Running;

            if (step != 0)
            {
                // Four slots are restored, with attributes popped twice, in the reverse of the
                // push order below.
                attributes = (Attribute[])context.PopObject();
                crtiToConfigurationManager = (CallRuntimeInformation)context.PopObject();
                attributes = (Attribute[])context.PopObject();
                configResponse = (CallRuntimeInformation)context.PopObject();
            }

            if (step > 2) throw new ExecutionFinishedException();

            if (step == 0)
            {
                ProcessAutomaticBreak(context);
                DelegateToCommunicationManager(context.NewChild(), callIdentifier, requestCall);

                step = 1;
                suspended = YieldForResponse(context, step);
            }

            if (!suspended && step == 1)
            {
                ProcessAutomaticBreak(context);
                // A direct cast is used here, so the result must be a CallRuntimeInformation whose
                // first destination parameter is a bool.
                configResponse = (CallRuntimeInformation)context.ExecutionResult.ToObject();
                DbC.Assert(this, (configResponse.DestinationMethodParameters[0] is bool), "return value is not true");

                if ((Boolean)configResponse.DestinationMethodParameters[0])
                {
                    SignalCounter++;
                    SignalCounter++;
                    // Same internal marking as SetCommunication: internally incoming, asynchronous
                    // request on the thread pool.
                    attributes = new Attribute[2] { new InternalIncomingAttribute(), new AsynchronousAttribute(AsynchronousCallType.AsynchronousRequest, ThreadModes.ThreadPool) };
                    crtiToConfigurationManager = new CallRuntimeInformation(_outgoingCallAdapter, requestCall.NestedHandle, attributes, InternalSignals.Configuration.ReleaseCommunication.Request, requestCall.DestinationMethodParameters);
                    // Sent in a separate sequence under this sequence's RequestIdentifier, not the
                    // host's callIdentifier.
                    DelegateToConfigurationManager(new SequenceContext(_sequenceDomainName), context.RequestIdentifier, crtiToConfigurationManager);

                    step = 2;
                    suspended = YieldForResponse(context, step);
                }
            }

            if (!suspended && step == 2)
            {
                ProcessAutomaticBreak(context);
            }

            if (suspended)
            {
                // Four slots are saved with attributes pushed twice, matching the four pops at the
                // top.
                context.PushObject(configResponse);
                context.PushObject(attributes);
                context.PushObject(crtiToConfigurationManager);
                context.PushObject(attributes);

                context.SequenceParameters[0] = callIdentifier;
                context.SequenceParameters[1] = requestCall;
                return;
            }

            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        }

        #endregion

        #endregion

        #region Parameter Manager

        /// <summary>
        /// Called from the host if the frame application wants to read data from the instance. It passes the DataContainer
        /// signals from the host to the parameter manager.
        /// </summary>
        public void IDtmParameters_Incoming_GetParameters_Request(int callIdentifier, CallRuntimeInformation callRuntimeInformation)
        {
            // Read requests from the host pass straight through to the parameter manager, whose
            // reply returns to the caller's Sender.
            DelegateToParameterManager(new SequenceContext(_sequenceDomainName), callIdentifier, callRuntimeInformation);
        }

        /// <summary>
        /// Called from the host if the frame application wants to write data to the instance. It passes the DataContainer
        /// signals from the host to the parameter manager.
        /// </summary>
        public void IDtmParameters_Incoming_SetParameters_Request(int callIdentifier, CallRuntimeInformation callRuntimeInformation)
        {
            // Write requests follow the same single-step path to the parameter manager.
            DelegateToParameterManager(new SequenceContext(_sequenceDomainName), callIdentifier, callRuntimeInformation);
        }

        /// <summary>
        /// The direction is reversed here: the host connector is the target and the topology
        /// manager is the source that receives the host's reply.
        /// </summary>
        internal void IDtmParameters_GetParameters_Request(int callIdentifier, CallRuntimeInformation callRuntimeInformation)
        {
            DelegateFromTopologyManagerToFDT(new SequenceContext(_sequenceDomainName), callIdentifier, callRuntimeInformation);
        }

        internal void IDtmParameters_SetParameters_Request(int callIdentifier, CallRuntimeInformation callRuntimeInformation)
        {
            DelegateFromTopologyManagerToFDT(new SequenceContext(_sequenceDomainName), callIdentifier, callRuntimeInformation);
        }

        #endregion

        #region Lifetime Manager

        /// <summary>
        /// InitNew and Load share one sequence and differ only in the internal lifetime signal
        /// passed along as its third parameter.
        /// </summary>
        internal void IPersistXXX_InitNew_Request(int callIdentifier, CallRuntimeInformation requestCall)
        {
            this.Sequence_IPersistXXX_LoadInitNew(new SequenceContext(_sequenceDomainName), callIdentifier, requestCall, InternalSignals.Lifetime.InitNew.Request);
        }

        internal void IPersistXXX_Load_Request(int callIdentifier, CallRuntimeInformation requestCall)
        {
            this.Sequence_IPersistXXX_LoadInitNew(new SequenceContext(_sequenceDomainName), callIdentifier, requestCall, InternalSignals.Lifetime.Load.Request);
        }

        /// <summary>
        /// GetSizeMax needs no preparation and goes to the lifetime manager in one step.
        /// </summary>
        internal void IPersistXXX_GetSizeMax_Request(int callIdentifier, CallRuntimeInformation requestCall)
        {
            DelegateToLifetimeManager(new SequenceContext(_sequenceDomainName), callIdentifier, requestCall);
        }

        /// <summary>
        /// Save runs its own two-stage sequence across the lifetime and parameter managers.
        /// </summary>
        internal void IPersistXXX_Save_Request(int callIdentifier, CallRuntimeInformation requestCall)
        {
            this.Sequence_Save(new SequenceContext(_sequenceDomainName), callIdentifier, requestCall);
        }

        /// <summary>
        /// The internal signal is stored as SequenceParameters[2], so this sequence uses three
        /// parameter slots instead of two.
        /// </summary>
        private void Sequence_IPersistXXX_LoadInitNew(SequenceContext context, int callIdentifier, CallRuntimeInformation requestCall, RequestSignal internalSignal)
        {
            StartSequence(context, Sequence_IPersistXXX_LoadInitNew_Proxy, callIdentifier, requestCall, internalSignal);
        }

        /// <summary>
        /// Casts the third slot back to RequestSignal along with callIdentifier and requestCall.
        /// </summary>
        [SequenceImplementationFound]
        private void Sequence_IPersistXXX_LoadInitNew_Proxy(SequenceContext context)
        {
            Object[] parameters = context.SequenceParameters;
            Sequence_IPersistXXX_LoadInitNew_Impl(context, (int)parameters[0], (CallRuntimeInformation)parameters[1], (RequestSignal)parameters[2]);
        }

        /// <summary>
        /// Stage 0 delegates the original request to the parameter manager in a child context,
        /// which forwards that manager's reply to requestCall.Sender. Stage 1, without inspecting
        /// that reply, sends internalSignal with the host's destination parameters and NestedHandle
        /// to the lifetime manager in a separate sequence, and stage 2 finishes. Example: for Load,
        /// the parameter manager handles the request first, then the lifetime manager receives
        /// InternalSignals.Lifetime.Load.Request.
        /// </summary>
        private void Sequence_IPersistXXX_LoadInitNew_Impl(SequenceContext context, int callIdentifier, CallRuntimeInformation requestCall, RequestSignal internalSignal)
        {
            Attribute[] internalAttributes = null;
            CallRuntimeInformation crtiToLifetimeManager = null;
            bool suspended = false;
            int step = context.ExecutionPosition;

            if (step < 0) throw new ExecutionNotStartedException();
            context.ExecutionState = SequenceContext.SequenceExecutionState.Running;

            if (step != 0)
            {
                // Three slots are restored, with internalAttributes popped twice, matching the
                // three pushes below.
                internalAttributes = (Attribute[])context.PopObject();
                crtiToLifetimeManager = (CallRuntimeInformation)context.PopObject();
                internalAttributes = (Attribute[])context.PopObject();
            }

            if (step > 2) throw new ExecutionFinishedException();

            if (step == 0)
            {
                ProcessAutomaticBreak(context);
                DelegateToParameterManager(context.NewChild(), callIdentifier, requestCall);

                step = 1;
                suspended = YieldForResponse(context, step);
            }

            if (!suspended && step == 1)
            {
                ProcessAutomaticBreak(context);
                SignalCounter++;
                SignalCounter++;
                // Same internal marking as the other fan-out stages; the counter rises by two just
                // before it.
                internalAttributes = new Attribute[2] { new InternalIncomingAttribute(), new AsynchronousAttribute(AsynchronousCallType.AsynchronousRequest, ThreadModes.ThreadPool) };
                crtiToLifetimeManager = new CallRuntimeInformation(_outgoingCallAdapter, requestCall.NestedHandle, internalAttributes, internalSignal, requestCall.DestinationMethodParameters);

                // The lifetime call runs in a separate sequence keyed by this sequence's
                // RequestIdentifier.
                DelegateToLifetimeManager(new SequenceContext(_sequenceDomainName), context.RequestIdentifier, crtiToLifetimeManager);
                step = 2;
                suspended = YieldForResponse(context, step);
            }

            if (!suspended && step == 2)
            {
                ProcessAutomaticBreak(context);
            }

            if (suspended)
            {
                context.PushObject(internalAttributes);
                context.PushObject(crtiToLifetimeManager);
                context.PushObject(internalAttributes);

                context.SequenceParameters[0] = callIdentifier;
                context.SequenceParameters[1] = requestCall;
                // The internal signal is written back with the other two parameters so the proxy
                // can cast all three on resumption.
                context.SequenceParameters[2] = internalSignal;
                return;
            }

            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        }

        private void Sequence_Save(SequenceContext context, int callIdentifier, CallRuntimeInformation requestCall)
        {
            StartSequence(context, Sequence_Save_Proxy, callIdentifier, requestCall);
        }

        /// <summary>
        /// Restores callIdentifier and requestCall for the save sequence.
        /// </summary>
        [SequenceImplementationFound]
        private void Sequence_Save_Proxy(SequenceContext context)
        {
            Object[] parameters = context.SequenceParameters;
            Sequence_Save_Impl(context, (int)parameters[0], (CallRuntimeInformation)parameters[1]);
        }

        /// <summary>
        /// Stage 0 sends a copy of the save request to the lifetime manager in a separate sequence.
        /// Stage 1 keeps that reply as saveResult and sends the same copy on to the parameter
        /// manager. When that step completes, the code after the suspension block sends saveResult,
        /// the lifetime manager's reply, to requestCall.Sender; the parameter manager's reply is
        /// not forwarded.
        /// </summary>
        private void Sequence_Save_Impl(SequenceContext context, int callIdentifier, CallRuntimeInformation requestCall)
        {
            CallRuntimeInformation crtiToConfLifetimeManager = null;
            CallRuntimeInformation saveResult = null;
            bool suspended = false;
            int step = context.ExecutionPosition;

            if (step < 0) throw new ExecutionNotStartedException();
            context.ExecutionState = SequenceContext.SequenceExecutionState.Running;

            if (step != 0)
            {
                // saveResult and the copy are popped in reverse push order; on a resume at
                // position 1 saveResult is still null.
                saveResult = (CallRuntimeInformation)context.PopObject();
                crtiToConfLifetimeManager = (CallRuntimeInformation)context.PopObject();
            }

            // Stages run from 0 to 2. There is no stage-2 block, so a resume at position 2
            // restores the locals and drops straight to the final reply.
            if (step > 2) throw new ExecutionFinishedException();

            if (step == 0)
            {
                ProcessAutomaticBreak(context);
                SignalCounter++;
                crtiToConfLifetimeManager = new CallRuntimeInformation(_outgoingCallAdapter, requestCall);

                DelegateToLifetimeManager(new SequenceContext(_sequenceDomainName), context.RequestIdentifier, crtiToConfLifetimeManager);
                step = 1;
                suspended = YieldForResponse(context, step);
            }

            if (!suspended && step == 1)
            {
                ProcessAutomaticBreak(context);
                saveResult = (CallRuntimeInformation)context.ExecutionResult.ToObject();
                SignalCounter++;
                SignalCounter++;

                // The same crtiToConfLifetimeManager object is reused for the second delegation,
                // so both managers receive the same wrapped request.
                DelegateToParameterManager(new SequenceContext(_sequenceDomainName), context.RequestIdentifier, crtiToConfLifetimeManager);
                step = 2;
                suspended = YieldForResponse(context, step);
            }

            if (suspended)
            {
                context.PushObject(crtiToConfLifetimeManager);
                context.PushObject(saveResult);

                context.SequenceParameters[0] = callIdentifier;
                context.SequenceParameters[1] = requestCall;
                return;
            }

            // Reached when every stage completed in one run or on the final resume; the diagnostic
            // break fires once more before the reply is sent.
            ProcessAutomaticBreak(context);
            requestCall.Sender.Execute(callIdentifier, saveResult);
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        }

        #endregion

        #region Communication Manager

        /// <summary>
        /// Incoming channel list requests from the host go to the configuration manager.
        /// </summary>
        internal void IDtmChannel_Incoming_GetChannels_Request(int callIdentifier, CallRuntimeInformation callRuntimeInformation)
        {
            DelegateToConfigurationManager(new SequenceContext(_sequenceDomainName), callIdentifier, callRuntimeInformation);
        }

        /// <summary>
        /// The outgoing GetChannels call goes to the host, with the topology manager receiving the
        /// host's reply.
        /// </summary>
        internal void IDtmChannel_GetChannels_Request(int callIdentifier, CallRuntimeInformation callRequest)
        {
            DelegateFromTopologyManagerToFDT(new SequenceContext(_sequenceDomainName), callIdentifier, callRequest);
        }

        /// <summary>
        /// Outgoing communication requests travel from the communication manager to the host
        /// connector; the host's reply is returned to the communication manager under the same
        /// callIdentifier.
        /// </summary>
        internal void IFdtCommunication_Outgoing_Abort_Request(int callIdentifier, CallRuntimeInformation callRuntimeInformation)
        {
            DelegateFromCommunicationManagerToFDT(new SequenceContext(_sequenceDomainName), callIdentifier, callRuntimeInformation);
        }

        internal void IFdtCommunication_Outgoing_ConnectRequest_Request(int callIdentifier, CallRuntimeInformation callRuntimeInformation)
        {
            DelegateFromCommunicationManagerToFDT(new SequenceContext(_sequenceDomainName), callIdentifier, callRuntimeInformation);
        }

        internal void IFdtCommunication_Outgoing_DisconnectRequest_Request(int callIdentifier, CallRuntimeInformation callRuntimeInformation)
        {
            DelegateFromCommunicationManagerToFDT(new SequenceContext(_sequenceDomainName), callIdentifier, callRuntimeInformation);
        }

        internal void IFdtCommunication_Outgoing_TransactionRequest_Request(int callIdentifier, CallRuntimeInformation callRuntimeInformation)
        {
            DelegateFromCommunicationManagerToFDT(new SequenceContext(_sequenceDomainName), callIdentifier, callRuntimeInformation);
        }

        /// <summary>
        /// Supported-protocol queries, sequence begin, start and end, and the incoming
        /// communication requests below all go to the communication manager, whose reply returns to
        /// the call's Sender.
        /// </summary>
        internal void IFDtCommunication_GetSupportedProtocols_Request(int callIdentifier, CallRuntimeInformation callRuntimeInformation)
        {
            DelegateToCommunicationManager(new SequenceContext(_sequenceDomainName), callIdentifier, callRuntimeInformation);
        }

        public void IFdtCommunication_SequenceBegin_Request(int callIdentifier, CallRuntimeInformation callRuntimeInformation)
        {
            DelegateToCommunicationManager(new SequenceContext(_sequenceDomainName), callIdentifier, callRuntimeInformation);
        }

        public void IFdtCommunication_SequenceStart_Request(int callIdentifier, CallRuntimeInformation callRuntimeInformation)
        {
            DelegateToCommunicationManager(new SequenceContext(_sequenceDomainName), callIdentifier, callRuntimeInformation);
        }

        public void IFdtCommunication_SequenceEnd_Request(int callIdentifier, CallRuntimeInformation callRuntimeInformation)
        {
            DelegateToCommunicationManager(new SequenceContext(_sequenceDomainName), callIdentifier, callRuntimeInformation);
        }

        public void IFdtCommunication_Incoming_ConnectRequest_Request(int callIdentifier, CallRuntimeInformation callRuntimeInformation)
        {
            DelegateToCommunicationManager(new SequenceContext(_sequenceDomainName), callIdentifier, callRuntimeInformation);
        }

        public void IFdtCommunication_Incoming_TransactionRequest_Request(int callIdentifier, CallRuntimeInformation callRuntimeInformation)
        {
            DelegateToCommunicationManager(new SequenceContext(_sequenceDomainName), callIdentifier, callRuntimeInformation);
        }

        public void IFdtCommunication_Incoming_Abort_Request(int callIdentifier, CallRuntimeInformation callRuntimeInformation)
        {
            DelegateToCommunicationManager(new SequenceContext(_sequenceDomainName), callIdentifier, callRuntimeInformation);
        }

        public void IFdtCommunication_Incoming_DisconnectRequest_Request(int callIdentifier, CallRuntimeInformation callRuntimeInformation)
        {
            DelegateToCommunicationManager(new SequenceContext(_sequenceDomainName), callIdentifier, callRuntimeInformation);
        }
        #region Events
        /// <summary>
        /// Incoming communication events are handled like requests: the communication manager
        /// processes them and its reply goes back to the sender.
        /// </summary>
        internal void IFdtCommunicationEvents_Incoming_OnConnectResponse_Request(int callIdentifier, CallRuntimeInformation callRuntimeInformation)
        {
            DelegateToCommunicationManager(new SequenceContext(_sequenceDomainName), callIdentifier, callRuntimeInformation);
        }


        internal void IFdtCommunicationEvents_Incoming_OnDisconnectResponse_Request(int callIdentifier, CallRuntimeInformation callRuntimeInformation)
        {
            DelegateToCommunicationManager(new SequenceContext(_sequenceDomainName), callIdentifier, callRuntimeInformation);
        }

        internal void IFdtCommunicationEvents_Incoming_OnAbort_Request(int callIdentifier, CallRuntimeInformation callRuntimeInformation)
        {
            DelegateToCommunicationManager(new SequenceContext(_sequenceDomainName), callIdentifier, callRuntimeInformation);
        }

        internal void IFdtCommunicationEvents_Incoming_OnTransactionResponse_Request(int callIdentifier, CallRuntimeInformation callRuntimeInformation)
        {
            DelegateToCommunicationManager(new SequenceContext(_sequenceDomainName), callIdentifier, callRuntimeInformation);
        }

        /// <summary>
        /// Outgoing communication events go to the host, and the host's reply is handed back to the
        /// communication manager.
        /// </summary>
        public void IFdtCommunicationEvents_Outgoing_OnTransactionResponse_Request(int callIdentifier, CallRuntimeInformation callRuntimeInformation)
        {
            DelegateFromCommunicationManagerToFDT(new SequenceContext(_sequenceDomainName), callIdentifier, callRuntimeInformation);
        }

        public void IFdtCommunicationEvents_Outgoing_OnConnectResponse_Request(int callIdentifier, CallRuntimeInformation callRuntimeInformation)
        {
            DelegateFromCommunicationManagerToFDT(new SequenceContext(_sequenceDomainName), callIdentifier, callRuntimeInformation);
        }

        public void IFdtCommunicationEvents_Outgoing_OnDisconnectResponse_Request(int callIdentifier, CallRuntimeInformation callRuntimeInformation)
        {
            DelegateFromCommunicationManagerToFDT(new SequenceContext(_sequenceDomainName), callIdentifier, callRuntimeInformation);
        }

        public void IFdtCommunicationEvents_Outgoing_OnAbort_Request(int callIdentifier, CallRuntimeInformation callRuntimeInformation)
        {
            DelegateFromCommunicationManagerToFDT(new SequenceContext(_sequenceDomainName), callIdentifier, callRuntimeInformation);
        }

        #endregion
        #endregion

        #region Topology Manager

        /// <summary>
        /// Export is handled by the lifetime manager, whereas Import is answered without any
        /// manager.
        /// </summary>
        internal void IDtmImportExport_Export_Request(int identifier, CallRuntimeInformation request)
        {
            DelegateToLifetimeManager(new SequenceContext(_sequenceDomainName), identifier, request);
        }

        /// <summary>
        /// Import is answered at once with the value true: DelegateToUnkownManager builds the
        /// response itself and sends it through the outgoing adapter, with the caller's Sender
        /// receiving what comes back.
        /// </summary>
        internal void IDtmImportExport_Import_Request(int identifier, CallRuntimeInformation request)
        {
            DelegateToUnkownManager(new SequenceContext(_sequenceDomainName), identifier, request, true);
        }

        /// <summary>
        /// Channel scan requests, cancel requests and the sub-topology requests below are handled
        /// by the topology manager.
        /// </summary>
        internal void IFdtChannelScan_ScanRequest_Request(int callIdentifier, CallRuntimeInformation callRuntimeInformation)
        {
            DelegateToTopologyManager(new SequenceContext(_sequenceDomainName), callIdentifier, callRuntimeInformation);
        }

        internal void IFdtChannelScan_CancelAction_Request(int callIdentifier, CallRuntimeInformation callRuntimeInformation)
        {
            DelegateToTopologyManager(new SequenceContext(_sequenceDomainName), callIdentifier, callRuntimeInformation);
        }

        /// <summary>
        /// Scan responses go out to the host, with the topology manager receiving the host's reply.
        /// </summary>
        internal void IFdtChannelScan_OnScanResponse_Request(int callIdentifier, CallRuntimeInformation callRuntimeInformation)
        {
            DelegateFromTopologyManagerToFDT(new SequenceContext(_sequenceDomainName), callIdentifier, callRuntimeInformation);
        }

        internal void IFdtChannelSubTopology2_SetChildrenAdresses_Request(int callIdentifier, CallRuntimeInformation callRuntimeInformation)
        {
            DelegateToTopologyManager(new SequenceContext(_sequenceDomainName), callIdentifier, callRuntimeInformation);
        }

        internal void IFdtChannelSubTopology_OnAddChild_Request(int callIdentifier, CallRuntimeInformation callRuntimeInformation)
        {
            DelegateToTopologyManager(new SequenceContext(_sequenceDomainName), callIdentifier, callRuntimeInformation);
        }

        internal void IFdtChannelSubTopology_OnRemoveChild_Request(int callIdentifier, CallRuntimeInformation callRuntimeInformation)
        {
            DelegateToTopologyManager(new SequenceContext(_sequenceDomainName), callIdentifier, callRuntimeInformation);
        }

        public void IFdtChannelSubTopology_ValidateAddChild_Request(int callIdentifier, CallRuntimeInformation callRuntimeInformation)
        {
            DelegateToTopologyManager(new SequenceContext(_sequenceDomainName), callIdentifier, callRuntimeInformation);
        }

        public void IFdtChannelSubTopology_ValidateRemoveChild_Request(int callIdentifier, CallRuntimeInformation callRuntimeInformation)
        {
            DelegateToTopologyManager(new SequenceContext(_sequenceDomainName), callIdentifier, callRuntimeInformation);
        }

        public void IFdtChannelSubTopology_ScanRequest_Request(int callIdentifier, CallRuntimeInformation callRuntimeInformation)
        {
            DelegateToTopologyManager(new SequenceContext(_sequenceDomainName), callIdentifier, callRuntimeInformation);
        }
        #endregion

        #region UserInteraction Manager

        /// <summary>
        /// Event notifications raised by a manager are sent to the host; the helper chosen names
        /// the manager that receives the host's reply, which is why parameter, function, user
        /// interaction and communication events use different helpers.
        /// </summary>
        public void IDtmEvents_OnParameterChanged_Request(int callIdentifier, CallRuntimeInformation callRuntimeInformation)
        {
            DelegateFromParameterManagerToFDT(new SequenceContext(_sequenceDomainName), callIdentifier, callRuntimeInformation);
        }

        public void IDtmEvents_OnFunctionChanged_Request(int callIdentifier, CallRuntimeInformation crtiRequest)
        {
            DelegateFromFunctionManagerToFDT(new SequenceContext(_sequenceDomainName), callIdentifier, crtiRequest);
        }

        public void IDtmEvents_OnErrorMessage_Request(int callIdentifier, CallRuntimeInformation callRuntimeInformation)
        {
            DelegateFromUserInteractionManagerToFDT(new SequenceContext(_sequenceDomainName), callIdentifier, callRuntimeInformation);
        }

        internal void IDtmEvents_OnPreparedToRelease_Request(int callIdentifier, CallRuntimeInformation callRuntimeInformation)
        {
            // The lifetime helper passes no source connector, so the host's reply to this event is
            // not forwarded anywhere.
            DelegateFromLifetimeManagerToFDT(new SequenceContext(_sequenceDomainName), callIdentifier, callRuntimeInformation);
        }

        internal void IDtmEvents_OnChannelFunctionChanged_Request(int callIdentifier, CallRuntimeInformation request)
        {
            DelegateFromFunctionManagerToFDT(new SequenceContext(_sequenceDomainName), callIdentifier, request);
        }

        internal void IDtmEvents_OnInvokedFunctionFinished_Request(int callIdentifier, CallRuntimeInformation request)
        {
            DelegateFromFunctionManagerToFDT(new SequenceContext(_sequenceDomainName), callIdentifier, request);
        }

        internal void IDtmEvents_OnPrint_Request(int callIdentifier, CallRuntimeInformation request)
        {
            DelegateFromFunctionManagerToFDT(new SequenceContext(_sequenceDomainName), callIdentifier, request);
        }

        internal void IDtmEvents_OnProgress_Request(int callIdentifier, CallRuntimeInformation request)
        {
            DelegateFromUserInteractionManagerToFDT(new SequenceContext(_sequenceDomainName), callIdentifier, request);
        }

        internal void IDtmEvents_OnPreparedToReleaseCommunication_Request(int callIdentifier, CallRuntimeInformation request)
        {
            DelegateFromCommunicationManagerToFDT(new SequenceContext(_sequenceDomainName), callIdentifier, request);
        }

        internal void IDtmEvents_OnScanResponse_Request(int identifier, CallRuntimeInformation request)
        {
            DelegateFromTopologyManagerToFDT(new SequenceContext(_sequenceDomainName), identifier, request);
        }

        /// <summary>
        /// This event does not go through any manager: it resumes the close-control sequence
        /// waiting under the string given as the first of exactly two destination parameters. If no
        /// sequence is registered under that string, nothing is resumed and no reply is sent.
        /// </summary>
        internal void IDtmEvents_OnApplicationClosed_Request(int identifier, CallRuntimeInformation request)
        {
            DbC.Require(this,request.DestinationMethodParameters.Length == 2, "Two destination parameters required");

            var controlClassName = request.DestinationMethodParameters[0] as String;
            DbC.Require(this, controlClassName != null, "First destiniation parameter must be type of string.");

            if (_runningCloseActiveXControlSequences.ContainsKey(controlClassName))
            {
                // The stored value is the waiting sequence's RequestIdentifier; the AsyncResult
                // carries this event's identifier, a success code and the request itself as the
                // single response parameter that stage 2 of that sequence requires.
                int synchronizationIdentifier = _runningCloseActiveXControlSequences[controlClassName];
                CoRoutine.ContinueSequence(synchronizationIdentifier,
                    new AsyncResult(identifier, BrinoLinException.Success, new Object[] { request }));
            }
        }

        internal void IDtmEvents_OnUploadFinished_Request(int identifier, CallRuntimeInformation request)
        {
            // Upload and download completion events go to the host, with the parameter manager
            // receiving the host's reply.
            DelegateFromParameterManagerToFDT(new SequenceContext(_sequenceDomainName), identifier, request);
        }

        internal void IDtmEvents_OnDownloadFinished_Request(int callIdentifier, CallRuntimeInformation crtiRequest)
        {
            DelegateFromParameterManagerToFDT(new SequenceContext(_sequenceDomainName), callIdentifier, crtiRequest);
        }

        internal void IDtmEvents_OnOnlineStateChanged_Request(int callIdentifier, CallRuntimeInformation callRuntimeInformation)
        {
            // Online-state changes go to the host, with the communication manager receiving the
            // reply.
            DelegateFromCommunicationManagerToFDT(new SequenceContext(_sequenceDomainName), callIdentifier, callRuntimeInformation);
        }

        /// <summary>
        /// Parameter-change events from the host are passed to the parameter manager.
        /// </summary>
        public void IFdtEvents_OnParameterChanged_Request(int callIdentifier, CallRuntimeInformation callRuntimeInformation)
        {
            DelegateToParameterManager(new SequenceContext(_sequenceDomainName), callIdentifier, callRuntimeInformation);
        }

        /// <summary>
        /// Lock and unlock events share one sequence that informs the parameter manager first and
        /// the configuration manager second.
        /// </summary>
        public void IFdtEvents_OnLockDataSet_Request(int callIdentifier, CallRuntimeInformation callRuntimeInformation)
        {
            Sequence_IFdtEvents_ParameterAndConfManager(new SequenceContext(_sequenceDomainName), callIdentifier, callRuntimeInformation);
        }

        public void IFdtEvents_OnUnlockDataSet_Request(int callIdentifier, CallRuntimeInformation callRuntimeInformation)
        {
            Sequence_IFdtEvents_ParameterAndConfManager(new SequenceContext(_sequenceDomainName), callIdentifier, callRuntimeInformation);
        }

        private void Sequence_IFdtEvents_ParameterAndConfManager(SequenceContext context, int callIdentifier, CallRuntimeInformation requestCall)
        {
            StartSequence(context, Sequence_IFdtEvents_ParameterAndConfManager_Proxy, callIdentifier, requestCall);
        }

        /// <summary>
        /// Restores callIdentifier and requestCall for the lock and unlock sequence.
        /// </summary>
        [SequenceImplementationFound]
        private void Sequence_IFdtEvents_ParameterAndConfManager_Proxy(SequenceContext context)
        {
            Object[] parameters = context.SequenceParameters;
            Sequence_IFdtEvents_ParameterAndConfManager_Impl(context, (int)parameters[0], (CallRuntimeInformation)parameters[1]);
        }

        /// <summary>
        /// Stage 0 sends a copy of the event to the parameter manager in a separate sequence; stage
        /// 1 sends the same copy to the configuration manager. After stage 1 completes, the
        /// configuration manager's result, read from ExecutionResult, is sent to
        /// requestCall.Sender, so the host's reply comes from the configuration manager and the
        /// parameter manager's reply is not forwarded.
        /// </summary>
        private void Sequence_IFdtEvents_ParameterAndConfManager_Impl(SequenceContext context, int callIdentifier, CallRuntimeInformation requestCall)
        {
            CallRuntimeInformation callCmtoPm = null;
            CallRuntimeInformation callResponse = null;
            bool suspended = false;
            int step = context.ExecutionPosition;

            if (step < 0) throw new ExecutionNotStartedException();
            context.ExecutionState = SequenceContext.SequenceExecutionState.Running;

            if (step != 0)
            {
                callResponse = (CallRuntimeInformation)context.PopObject();
                callCmtoPm = (CallRuntimeInformation)context.PopObject();
            }

            // Stages run from 0 to 2; like Save, there is no stage-2 block, so a resume at
            // position 2 goes straight to the final reply.
            if (step > 2) throw new ExecutionFinishedException();

            if (step == 0)
            {
                ProcessAutomaticBreak(context);
                SignalCounter++;

                callCmtoPm = new CallRuntimeInformation(_outgoingCallAdapter, requestCall);
                DelegateToParameterManager(new SequenceContext(_sequenceDomainName), context.RequestIdentifier, callCmtoPm);
                step = 1;
                suspended = YieldForResponse(context, step);
            }

            if (!suspended && step == 1)
            {
                ProcessAutomaticBreak(context);
                SignalCounter++;
                SignalCounter++;

                // callCmtoPm is the copy built in stage 0, restored from the stack when this stage
                // runs after a resume.
                DelegateToConfigurationManager(new SequenceContext(_sequenceDomainName), context.RequestIdentifier, callCmtoPm);
                step = 2;
                suspended = YieldForResponse(context, step);
            }

            if (suspended)
            {
                context.PushObject(callCmtoPm);
                // callResponse is still null at this point; it is saved only so the push and pop
                // counts stay equal.
                context.PushObject(callResponse);

                context.SequenceParameters[0] = callIdentifier;
                context.SequenceParameters[1] = requestCall;
                return;
            }

            ProcessAutomaticBreak(context);
            // The final ExecutionResult must be a call object, and it becomes the reply to the
            // host.
            DbC.Require(this, context.ExecutionResult.ToObject() is CallRuntimeInformation, "Result must be type of CallRuntimeInformation ");
            callResponse = (CallRuntimeInformation)context.ExecutionResult.ToObject();
            requestCall.Sender.Execute(callIdentifier, callResponse);

            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        }

        /// <summary>
        ///   notify topology manager
        /// </summary>
        public void IFdtEvents_OnChildParameterChanged_Request(int callIdentifier, CallRuntimeInformation callRuntimeInformation)
        {
            // Child parameter changes are reported to the topology manager.
            DelegateToTopologyManager(new SequenceContext(_sequenceDomainName), callIdentifier, callRuntimeInformation);
        }

        /// <summary>
        /// ActiveX ProgId and GUID queries are answered at once with the value true, without
        /// consulting any manager.
        /// </summary>
        public void IDtmActiveXInformation_GetActiveXProgId_Request(int callIdentifier, CallRuntimeInformation callRuntimeInformation)
        {
            DelegateToUnkownManager(new SequenceContext(_sequenceDomainName), callIdentifier, callRuntimeInformation, true);
        }

        public void IDtmActiveXInformation_GetActiveXGuid_Request(int callIdentifier, CallRuntimeInformation callRuntimeInformation)
        {
            DelegateToUnkownManager(new SequenceContext(_sequenceDomainName), callIdentifier, callRuntimeInformation, true);
        }

        public void IFdtChannelActiveXInformation_GetChannelFunctions_Request(int callIdentifier, CallRuntimeInformation callRuntimeInformation)
        {
            // Channel function queries are answered from the request's own DefaultExecutionResult,
            // passed as the response value, rather than by a manager.
            DelegateToUnkownManager(new SequenceContext(_sequenceDomainName), callIdentifier, callRuntimeInformation, callRuntimeInformation.DefaultExecutionResult);
        }

        internal void IFdtActiveX_CloseActiveXControlRequest_Request(int identifier, CallRuntimeInformation request)
        {
            // Close and open ActiveX control requests go to the host, and the host's reply is
            // returned to the function manager.
            DelegateFromFunctionManagerToFDT(new SequenceContext(_sequenceDomainName), identifier, request);
        }

        internal void IFdtActiveX_OpenActiveXControlRequest_Request(int identifier, CallRuntimeInformation request)
        {
            DelegateFromFunctionManagerToFDT(new SequenceContext(_sequenceDomainName), identifier, request);
        }
        #endregion

        #region Function Manager


        /// <summary>
        ///   Switches from Host to Functionmanager
        /// </summary>
        internal void Controls_GetInformation_Request(int callIdentifier, CallRuntimeInformation callRuntimeInformation)
        {
            DelgateToFunctionManager(new SequenceContext(_sequenceDomainName), callIdentifier, callRuntimeInformation);
        }

        internal void Controls_Open_Request(int callIdentifier, CallRuntimeInformation callRuntimeInformation)
        {
            // Open requests go straight to the function manager; close requests below run a
            // synchronizing sequence instead.
            DelgateToFunctionManager(new SequenceContext(_sequenceDomainName), callIdentifier, callRuntimeInformation);
        }

        internal void Controls_Close_Request(int callIdentifier, CallRuntimeInformation callRuntimeInformation)
        {
            // Close requests run a sequence that, besides the function manager, also waits for the
            // matching completion event.
            this.Sequence_SynchronizeCloseActiveXControl(new SequenceContext(_sequenceDomainName), callIdentifier, callRuntimeInformation);
        }

        private void Sequence_SynchronizeCloseActiveXControl(SequenceContext context, int callIdentifier, CallRuntimeInformation closeRequestCall)
        {
            StartSequence(context, Sequence_SynchronizeCloseActiveXControl_Proxy, callIdentifier, closeRequestCall);
        }

        /// <summary>
        /// Restores callIdentifier and closeRequestCall for the close-control sequence.
        /// </summary>
        [SequenceImplementationFound]
        private void Sequence_SynchronizeCloseActiveXControl_Proxy(SequenceContext context)
        {
            Object[] parameters = context.SequenceParameters;
            Sequence_SynchronizeCloseActiveXControl_Impl(context, (int)parameters[0], (CallRuntimeInformation)parameters[1]);
        }

        /// <summary>
        /// Stage 0 registers the request's InvokeId with this sequence's RequestIdentifier and
        /// delegates the close to the function manager in a child context, which forwards the
        /// manager's reply to closeRequestCall.Sender. Stage 1 reads the PrepareToRelease response;
        /// if the request was accepted the sequence waits again, otherwise it unregisters and ends.
        /// Stage 2 runs when the sequence is continued, as IDtmEvents_OnApplicationClosed_Request
        /// and InternalSignals_ContinueResponse do through CoRoutine.ContinueSequence, and forwards
        /// the received call to the host; stage 3 unregisters the InvokeId.
        /// </summary>
        private void Sequence_SynchronizeCloseActiveXControl_Impl(SequenceContext context, int callIdentifier, CallRuntimeInformation closeRequestCall)
        {
            IDtmActiveXControlDataContainer.PrepareToRelease.Request prepareToReleaseRequest = default(IDtmActiveXControlDataContainer.PrepareToRelease.Request);
            CallRuntimeInformation requestFunctionManager = null;
            IDtmActiveXControlDataContainer.PrepareToRelease.Response prepareToReleaseResponse = default(IDtmActiveXControlDataContainer.PrepareToRelease.Response);
            int requestIdentifier = 0;
            CallRuntimeInformation responseCallInformation = null;
            bool suspended = false;
            int step = context.ExecutionPosition;

            if (step < 0) throw new ExecutionNotStartedException();
            context.ExecutionState = SequenceContext.SequenceExecutionState.Running;

            if (step != 0)
            {
                // Five slots are restored, including the boxed int requestIdentifier, in the
                // reverse of the push order below.
                responseCallInformation = (CallRuntimeInformation)context.PopObject();
                requestIdentifier = (int)context.PopObject();
                prepareToReleaseResponse = (IDtmActiveXControlDataContainer.PrepareToRelease.Response)context.PopObject();
                requestFunctionManager = (CallRuntimeInformation)context.PopObject();
                prepareToReleaseRequest = (IDtmActiveXControlDataContainer.PrepareToRelease.Request)context.PopObject();
            }

            // Stages run from 0 to 3; position 4 is used only as an in-run marker that skips every
            // later stage and is never passed to YieldForResponse.
            if (step > 3) throw new ExecutionFinishedException();

            if (step == 0)
            {
                ProcessAutomaticBreak(context);
                SignalCounter++;

                // synchronize FDT command with CloseActiveXControlCompleted message
                DbC.Require(this, closeRequestCall.DTMStateMachineSignal == InternalSignals.Controls.Close.Request, "Not correct signal. Required InternalSignals.Controls.Close.Request");
                // Exactly one destination parameter is accepted, and it is cast to the
                // PrepareToRelease request that supplies the InvokeId key.
                DbC.Require(this, closeRequestCall.DestinationMethodParameters.Length == 1, "On destination parameter required.");
                prepareToReleaseRequest = (IDtmActiveXControlDataContainer.PrepareToRelease.Request)closeRequestCall.DestinationMethodParameters[0];

                // The dictionary key is the InvokeId; while an entry exists, further close
                // requests with the same key are not forwarded.
                if (!_runningCloseActiveXControlSequences.ContainsKey(prepareToReleaseRequest.InvokeId))
                {
                    // Registering before delegating means a completion event that arrives while
                    // the function manager is still working can already find this sequence.
                    _runningCloseActiveXControlSequences.Add(prepareToReleaseRequest.InvokeId, context.RequestIdentifier);

                    // Request close active x controls
                    DelgateToFunctionManager(context.NewChild(), callIdentifier, closeRequestCall);

                    step = 1;
                    suspended = YieldForResponse(context, step);
                }
                else
                {
                    // There is currently an Control which is opend for the same Channel.
                    // Waiting for processed close request.
                    SignalCounter--;
                    // SignalCounter is lowered in this branch and step becomes 4, which no later
                    // block handles, so the method goes directly to Finished without sending any
                    // reply.
                    SignalCounter--;
                    step = 4;
                }
            }

            if (!suspended && step == 1)
            {
                ProcessAutomaticBreak(context);
                // The function manager's reply must carry exactly one parameter of type
                // PrepareToRelease.Response.
                DbC.Require(this, context.ExecutionResult.ToObject() is CallRuntimeInformation, "Result must be type of CallRuntimeInformation.");
                requestFunctionManager = (CallRuntimeInformation)context.ExecutionResult.ToObject();
                DbC.Require(this, requestFunctionManager.DestinationMethodParameters.Length == 1, "One destination parameter is required.");
                DbC.Require(this, requestFunctionManager.DestinationMethodParameters[0] is IDtmActiveXControlDataContainer.PrepareToRelease.Response, "First destination parameter must be type of IDtmActiveXControlDataContainer.PrepareToRelease.Response");
                prepareToReleaseResponse = (IDtmActiveXControlDataContainer.PrepareToRelease.Response)requestFunctionManager.DestinationMethodParameters[0];
                // AcceptedRequest decides whether a completion event is awaited; a refusal frees
                // the InvokeId at once so a later close request for the same key can start.
                if (prepareToReleaseResponse.AcceptedRequest)
                {
                    step = 2;
                    suspended = YieldForResponse(context, step);
                }
                else
                {
                    SignalCounter--;
                    DbC.Assert(this, SignalCounter >= 0, "Signalcount became negative!");
                    // Sequence completed. Release Sequence identifier to allow further OpenActiveXRequests.
                    _runningCloseActiveXControlSequences.Remove(prepareToReleaseRequest.InvokeId);
                    step = 4;
                }
            }

            if (!suspended && step == 2)
            {
                ProcessAutomaticBreak(context);
                // The continue call must supply exactly one response parameter; its request
                // identifier, not the host's callIdentifier, is used for the delegation to the
                // host.
                DbC.Require(this, context.ExecutionResult.ResponseParameters.Length == 1, "One parameters required from continue call.");
                requestIdentifier = context.ExecutionResult.RequestIdentifier;
                responseCallInformation = (CallRuntimeInformation)context.ExecutionResult.ToObject();

                SignalCounter--;
                // Again a child context: the host is the target and the function manager receives
                // the host's reply.
                DelegateFromFunctionManagerToFDT(context.NewChild(), requestIdentifier, responseCallInformation);
                step = 3;
                suspended = YieldForResponse(context, step);
            }

            if (!suspended && step == 3)
            {
                ProcessAutomaticBreak(context);
                // On the accepted path the InvokeId is released here, after the host has answered
                // the forwarded completion.
                DbC.Assert(this, SignalCounter >= 0, "Signalcount became negative!");
                // Sequence completed. Release Sequence identifier to allow further OpenActiveXRequests.
                _runningCloseActiveXControlSequences.Remove(prepareToReleaseRequest.InvokeId);
            }

            if (suspended)
            {
                // Five slots are saved, the int requestIdentifier boxed, and unboxed with a direct
                // (int) cast on resume.
                context.PushObject(prepareToReleaseRequest);
                context.PushObject(requestFunctionManager);
                context.PushObject(prepareToReleaseResponse);
                context.PushObject(requestIdentifier);
                context.PushObject(responseCallInformation);

                context.SequenceParameters[0] = callIdentifier;
                context.SequenceParameters[1] = closeRequestCall;
                return;
            }

            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        }

        /// <summary>
        ///   The host requested the parameters of a channel. It is necessary to pass that call to the parameter manager
        ///   because the parameters provider a channel parameter plugin.
        /// </summary>
        public void IFdtChannel_GetChannelParameters_Request(int callIdentifier, CallRuntimeInformation callRuntimeInformation)
        {
            // Channel parameter get, path and set requests go to the parameter manager.
            DelegateToParameterManager(new SequenceContext(_sequenceDomainName), callIdentifier, callRuntimeInformation);
        }

        public void IFdtChannel_GetChannelPath_Request(int callIdentifier, CallRuntimeInformation callRuntimeInformation)
        {
            DelegateToParameterManager(new SequenceContext(_sequenceDomainName), callIdentifier, callRuntimeInformation);
        }

        public void IFdtChannel_SetChannelParameters_Request(int callIdentifier, CallRuntimeInformation callRuntimeInformation)
        {
            DelegateToParameterManager(new SequenceContext(_sequenceDomainName), callIdentifier, callRuntimeInformation);
        }

        internal void IFdtContainer_GetXmlSchemaPath_Request(int callIdentifier, CallRuntimeInformation callRuntimeInformation)
        {
            // The XML schema path query is answered at once with true through
            // DelegateToUnkownManager.
            DelegateToUnkownManager(new SequenceContext(_sequenceDomainName), callIdentifier, callRuntimeInformation, true);
        }

        internal void IFdtContainer_LockDataSet_Request(int callIdentifier, CallRuntimeInformation request)
        {
            // Container lock, unlock and save requests travel to the host, and the host's reply is
            // returned to the parameter manager.
            DelegateFromParameterManagerToFDT(new SequenceContext(_sequenceDomainName), callIdentifier, request);
        }

        internal void IFdtContainer_UnlockDataSet_Request(int callIdentifier, CallRuntimeInformation request)
        {
            DelegateFromParameterManagerToFDT(new SequenceContext(_sequenceDomainName), callIdentifier, request);
        }

        internal void IFdtContainer_SaveRequest_Request(int callIdentifier, CallRuntimeInformation request)
        {
            DelegateFromParameterManagerToFDT(new SequenceContext(_sequenceDomainName), callIdentifier, request);
        }

        internal void IFdtDialog_UserDialog_Request(int callIdentifier, CallRuntimeInformation callRuntimeInformation)
        {
            // User dialog requests go to the host with the user interaction manager receiving the
            // reply.
            DelegateFromUserInteractionManagerToFDT(new SequenceContext(_sequenceDomainName), callIdentifier, callRuntimeInformation);
        }

        public void IDtmDocumentation_GetDocumentation_Request(int callIdentifier, CallRuntimeInformation callRuntimeInformation)
        {
            // Documentation requests from the host are handled by the parameter manager.
            DelegateToParameterManager(new SequenceContext(_sequenceDomainName), callIdentifier, callRuntimeInformation);
        }

        #endregion

        #region Topology Manager

        internal void IFdtTopology_CreateChild_Request(int identifier, CallRuntimeInformation request)
        {
            // Each outgoing topology request is sent to the host, with the topology manager
            // receiving the host's reply.
            DelegateFromTopologyManagerToFDT(new SequenceContext(_sequenceDomainName), identifier, request);
        }

        internal void IFdtTopology_DeleteChild_Request(int identifier, CallRuntimeInformation request)
        {
            DelegateFromTopologyManagerToFDT(new SequenceContext(_sequenceDomainName), identifier, request);
        }

        internal void IFdtTopology_GetDtmInfoList_Request(int identifier, CallRuntimeInformation request)
        {
            DelegateFromTopologyManagerToFDT(new SequenceContext(_sequenceDomainName), identifier, request);
        }

        internal void IFdtTopology_GetChildNodes_Request(int identifier, CallRuntimeInformation request)
        {
            DelegateFromTopologyManagerToFDT(new SequenceContext(_sequenceDomainName), identifier, request);
        }

        internal void IFdtTopology_GetParentNodes_Request(int identifier, CallRuntimeInformation request)
        {
            DelegateFromTopologyManagerToFDT(new SequenceContext(_sequenceDomainName), identifier, request);
        }

        internal void IFdtTopology_GetDtmForSystemTag_Request(int identifier, CallRuntimeInformation request)
        {
            DelegateFromTopologyManagerToFDT(new SequenceContext(_sequenceDomainName), identifier, request);
        }

        internal void IFdtTopology_ReleaseDtmForSystemTag_Request(int identifier, CallRuntimeInformation request)
        {
            DelegateFromTopologyManagerToFDT(new SequenceContext(_sequenceDomainName), identifier, request);
        }

        #endregion

        #region Parameter Manager
        internal void IDtmOnlineParameter_UploadRequest_Request(int callIdentifier, CallRuntimeInformation callRuntimeInformation)
        {
            // Online upload, download and cancel requests and the single-device data access
            // requests below go to the parameter manager.
            DelegateToParameterManager(new SequenceContext(_sequenceDomainName), callIdentifier, callRuntimeInformation);
        }

        internal void IDtmOnlineParameter_DownloadRequest_Request(int callIdentifier, CallRuntimeInformation callRuntimeInformation)
        {
            DelegateToParameterManager(new SequenceContext(_sequenceDomainName), callIdentifier, callRuntimeInformation);
        }

        internal void IDtmOnlineParameter_CancelAction_Request(int callIdentifier, CallRuntimeInformation callRuntimeInformation)
        {
            DelegateToParameterManager(new SequenceContext(_sequenceDomainName), callIdentifier, callRuntimeInformation);
        }

        internal void IDtmSingleDeviceDataAccess_ItemListRequest_Request(int callIdentifier, CallRuntimeInformation callRuntimeInformation)
        {
            DelegateToParameterManager(new SequenceContext(_sequenceDomainName), callIdentifier, callRuntimeInformation);
        }

        internal void IDtmSingleDeviceDataAccess_ReadRequest_Request(int callIdentifier, CallRuntimeInformation callRuntimeInformation)
        {
            DelegateToParameterManager(new SequenceContext(_sequenceDomainName), callIdentifier, callRuntimeInformation);
        }

        internal void IDtmSingleDeviceDataAccess_WriteRequest_Request(int callIdentifier, CallRuntimeInformation callRuntimeInformation)
        {
            DelegateToParameterManager(new SequenceContext(_sequenceDomainName), callIdentifier, callRuntimeInformation);
        }

        internal void IDtmSingleDeviceDataAccessEvents_OnDeviceItemListChanged_Request(int callIdentifier, CallRuntimeInformation callRuntimeInformation)
        {
            // Single-device data access events go to the host, with the parameter manager
            // receiving the host's reply.
            DelegateFromParameterManagerToFDT(new SequenceContext(_sequenceDomainName), callIdentifier, callRuntimeInformation);
        }

        internal void IDtmSingleDeviceDataAccessEvents_OnItemListResponse_Request(int callIdentifier, CallRuntimeInformation callRuntimeInformation)
        {
            DelegateFromParameterManagerToFDT(new SequenceContext(_sequenceDomainName), callIdentifier, callRuntimeInformation);
        }

        internal void IDtmSingleDeviceDataAccessEvents_OnReadResponse_Request(int callIdentifier, CallRuntimeInformation callRuntimeInformation)
        {
            DelegateFromParameterManagerToFDT(new SequenceContext(_sequenceDomainName), callIdentifier, callRuntimeInformation);
        }

        internal void IDtmSingleDeviceDataAccessEvents_OnWriteResponse_Request(int callIdentifier, CallRuntimeInformation callRuntimeInformation)
        {
            DelegateFromParameterManagerToFDT(new SequenceContext(_sequenceDomainName), callIdentifier, callRuntimeInformation);
        }
        #endregion

        #region Host
        /// <summary>
        /// callIdentifier must be the identifier of the waiting sequence; the call is passed as the
        /// single response parameter that stage 2 of the close sequence requires.
        /// </summary>
        internal void InternalSignals_ContinueResponse(int callIdentifier, CallRuntimeInformation callRuntimeInformation)
        {
            // Synchronize the CloseActiveXControlRequest with the received CloseActiveXControlCompleted.
            CoRoutine.ContinueSequence(callIdentifier, BrinoLinException.Success, new Object[] { callRuntimeInformation });
        }

        internal void ApplicationLifetimeManager_Dirty_Request(int callIdentifier, CallRuntimeInformation callRuntimeInformation)
        {
            // Send all SaveRequests to Parameter Manager
            CallRuntimeInformation parameterCallRTI = new CallRuntimeInformation(_outgoingCallAdapter, callRuntimeInformation);
            // The dirty notice is wrapped on the outgoing adapter before it goes to the parameter
            // manager under the host's callIdentifier.
            DelegateToParameterManager(new SequenceContext(_sequenceDomainName), callIdentifier, parameterCallRTI);
        }

        public void IsApplication_Request(int callIdentifier, CallRuntimeInformation request)
        {
            // Uses DelegateToFunctionManager, the twin of DelgateToFunctionManager; both send to
            // the function manager with the caller's Sender as reply target.
            this.DelegateToFunctionManager(new SequenceContext(_sequenceDomainName), callIdentifier, request);
        }

        internal void ApplicationLifetimeManager_FatalError_Request(int callIdentifier, CallRuntimeInformation callRuntimeInformation)
        {
            // A fatal error is acknowledged at once with an empty response sent straight to the
            // host connector; no manager or sequence is involved.
            CallRuntimeInformation callResponse = callRuntimeInformation.CreateResponse(new Object[0]);

            _hostConnector.Execute(callIdentifier, callResponse);
        }

        internal void InternalSignal_ProcessDefaultResponse(int callIdentifier, CallRuntimeInformation callRuntimeInformation)
        {
            // Answers a call that no manager handled, using its DefaultExecutionResult. No default
            // gives an empty array, the NullReturnValue marker gives one null element, and any
            // other default becomes the single value; for example a default of true yields { true
            // }. Routing then depends on the call's direction flags, checked in a fixed order, and
            // a call matching none of them fails the contract.
            Object[] noValues;

            if (callRuntimeInformation.DefaultExecutionResult == null)
            {
                noValues = new Object[0];
            }
            else if (callRuntimeInformation.DefaultExecutionResult is DefaultReturnValues.NullReturnValue)
            {
                noValues = new Object[1] { null };
            }
            else
            {
                noValues = new Object[1] { callRuntimeInformation.DefaultExecutionResult };
            }

            // Just send the incoming signal back 
            if (callRuntimeInformation.IsFDTIncoming() || callRuntimeInformation.IsInternalIncoming())
            {
                // Incoming calls, from FDT or internal, are answered by sending the response to
                // the host connector.
                CallRuntimeInformation crtiReponse = callRuntimeInformation.CreateResponse(noValues);
                _hostConnector.Execute(callIdentifier, crtiReponse);
                return;
            }

            // We have a fake outgoing signal passed via an incoming signal. Must be validated.
            if (callRuntimeInformation.IsInternalOutgoing())
            {
                // Internal outgoing calls get a success response delivered to the response's
                // Receiver, which must exist.
                CallRuntimeInformation response = callRuntimeInformation.CreateResponse(BrinoLinException.Success, noValues);

                ISignalConnector receiver = response.Receiver;
                DbC.Assert(this, receiver != null, "No receiver for signal");

                receiver.Execute(callIdentifier, response);

                return;
            }

            if (callRuntimeInformation.IsFDTOutgoing())
            {
                // FDT outgoing calls get an error response naming the signal and the current
                // manager state, still carrying the default values. It goes to the response's
                // Receiver when one is set, and otherwise to the manager chosen by
                // checkAndRouteOutgoingSignal.
                BrinoLinException exceptionChannelNotAvailable = new BrinoLinException(String.Format("Invalid signal '{0}' in state '{1}'", callRuntimeInformation.DTMStateMachineSignal.Name, _managerAccess.GetState()));
                CallRuntimeInformation CRTIResponse = callRuntimeInformation.CreateResponse(exceptionChannelNotAvailable, noValues);

                if (CRTIResponse.Receiver != null)
                {
                    ISignalConnector externalReceiver = CRTIResponse.Receiver;
                    externalReceiver.Execute(callIdentifier, CRTIResponse);
                }
                else
                {
                    checkAndRouteOutgoingSignal(callIdentifier, CRTIResponse);
                }
                return;
            }

            DbC.Fail(this, "Cannot process a default response: " + callRuntimeInformation);
        }

        private void checkAndRouteOutgoingSignal(int callIdentifier, CallRuntimeInformation callResponse)
        {
            // Chooses the receiver for an outgoing response from the request signal it answers,
            // the Parent of its ResponseSignal. Branches are tested top to bottom and the first
            // match wins; anything unlisted goes to the host connector. Example: a response to
            // IDtmEvents.OnProgress reaches the user interaction manager, one to an IFdtTopology
            // request reaches the topology manager.
            var responseSignal = callResponse.DTMStateMachineSignal as ResponseSignal;
            var requestedSignal = responseSignal.Parent;

            if (requestedSignal.GetInterfaceType() == typeof(FDTSignals.IFdtChannel) ||
                requestedSignal.GetInterfaceType() == typeof(FDTSignals.IFdtContainer) ||
                requestedSignal == FDTSignals.IDtmEvents.OnUploadFinished ||
                requestedSignal == FDTSignals.IDtmEvents.OnDownloadFinished ||
                requestedSignal == FDTSignals.IDtmEvents.OnParameterChanged ||
                requestedSignal == FDTSignals.IDtmEvents.OnPrint ||
                requestedSignal.GetInterfaceType() == typeof(FDTSignals.IFdtEvents))
            {
                // Channel, container and FDT event interfaces, plus the upload, download,
                // parameter-changed and print events, go to the parameter manager.
                ISignalConnector parameterManager = _managerAccess.ParameterManager.GetSignalConnector();
                DbC.Assert(this, parameterManager != null, "The parameter manager signal connector must be not null.");
                parameterManager.Execute(callIdentifier, callResponse);
            }

            else if (requestedSignal.GetInterfaceType() == typeof(FDTSignals.IFdtCommunication.Outgoing) ||
                requestedSignal.GetInterfaceType() == typeof(FDTSignals.IFdtCommunicationEvents.Outgoing) ||
                requestedSignal == FDTSignals.IDtmEvents.OnOnlineStateChanged)
            {
                // Outgoing communication requests and events, and online-state changes, go to the
                // communication manager.
                ISignalConnector commMng = _managerAccess.CommunicationManager.GetSignalConnector();
                DbC.Assert(this, commMng != null, "Function manager signal connector must be not null.");
                commMng.Execute(callIdentifier, callResponse);
            }

            else if (requestedSignal.GetInterfaceType() == typeof(FDTSignals.IFdtActiveX) ||
                     requestedSignal == FDTSignals.IDtmEvents.OnFunctionChanged ||
                     requestedSignal == FDTSignals.IDtmEvents.OnApplicationClosed ||
                     requestedSignal == FDTSignals.IDtmEvents.OnChannelFunctionChanged ||
                     requestedSignal == FDTSignals.IDtmEvents.OnInvokedFunctionFinished)
            {
                // ActiveX requests and the function, application-closed, channel-function and
                // invoked-function events go to the function manager.
                ISignalConnector functionManager = _managerAccess.FunctionManager.GetSignalConnector();
                DbC.Assert(this, functionManager != null, "Function manager signal connector must be not null.");
                functionManager.Execute(callIdentifier, callResponse);
            }

            else if (requestedSignal.GetInterfaceType() == typeof(FDTSignals.IFdtChannelSubTopology) ||
                     requestedSignal.GetInterfaceType() == typeof(FDTSignals.IFdtTopology) ||
                     requestedSignal.GetInterfaceType() == typeof(FDTSignals.IDtmParameter.Outgoing))
            {
                // Sub-topology, topology and outgoing parameter interfaces go to the topology
                // manager.
                ISignalConnector topologyManager = _managerAccess.TopologyManager.GetSignalConnector();
                DbC.Assert(this, topologyManager != null, "topology manager signal connector must be not null.");
                topologyManager.Execute(callIdentifier, callResponse);
            }

            else if (requestedSignal == FDTSignals.IDtmEvents.OnErrorMessage ||
                     requestedSignal == FDTSignals.IDtmEvents.OnProgress)
            {
                ISignalConnector uiManager = _managerAccess.UserInteractionManager.GetSignalConnector();
                DbC.Assert(this, uiManager != null, "User Interaction manager signal connector must be not null.");
                uiManager.Execute(callIdentifier, callResponse);
            }
            else
            {
                // Unmatched responses are sent back to the host connector.
                _hostConnector.Execute(callIdentifier, callResponse);
            }
        }

        internal void InternalSignals_DirectExecution_Incoming_ExecuteDirect(int callIdentifier, CallRuntimeInformation callRuntimeInformation)
        {
            // Incoming direct execution requests are handled by the topology manager.
            DelegateToTopologyManager(new SequenceContext(_sequenceDomainName), callIdentifier, callRuntimeInformation);
        }

        internal void InternalSignals_DirectExecution_Outgoing_ExecuteDirect(int callIdentifier, CallRuntimeInformation callRuntimeInformation)
        {
            // Outgoing direct execution goes to the host, with the topology manager receiving the
            // reply.
            DelegateFromTopologyManagerToFDT(new SequenceContext(_sequenceDomainName), callIdentifier, callRuntimeInformation);
        }


        #endregion
        /// <summary>
        /// Delgates to function manager.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <param name="callIdentifier">The call identifier.</param>
        /// <param name="call">The call.</param>
        private void DelgateToFunctionManager(SequenceContext context, Int32 callIdentifier, CallRuntimeInformation call)
        {
            // Each Delegate helper requires a context, fetches the target manager's connector when
            // called and starts Sequence_DelegateToFrom. The To-manager helpers send to the
            // manager and return the reply to call.Sender; the From...ToFDT helpers send to the
            // host and return the reply to the manager.
            DbC.RequireParameterNotNull(this, context);

            ISignalConnector functionManager = _managerAccess.FunctionManager.GetSignalConnector();
            DbC.Assert(this, functionManager != null, "Function manager signal connector must be not null.");
            Sequence_DelegateToFrom(context, callIdentifier, call, functionManager, call.Sender);
        }

        /// <summary>
        /// Delegates to configuration manager.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <param name="callIdentifier">The call identifier.</param>
        /// <param name="call">The call.</param>
        private void DelegateToConfigurationManager(SequenceContext context, Int32 callIdentifier, CallRuntimeInformation call)
        {
            DbC.RequireParameterNotNull(this, context);

            ISignalConnector configManager = _managerAccess.ConfigurationManager.GetSignalConnector();
            DbC.Assert(this, configManager != null, "Configuration manager signal connector must be not null.");
            Sequence_DelegateToFrom(context, callIdentifier, call, configManager, call.Sender);
        }

        /// <summary>
        /// Delegates to unkown manager.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <param name="callIdentifier">The call identifier.</param>
        /// <param name="call">The call.</param>
        /// <param name="responseValues">The response values.</param>
        private void DelegateToUnkownManager(SequenceContext context, Int32 callIdentifier, CallRuntimeInformation call, params Object[] responseValues)
        {
            DbC.RequireParameterNotNull(this, context);
            
            // The response is created before delegation, so the outgoing adapter receives a ready
            // answer rather than a request for a manager. Example: responseValues { true } yields
            // a response whose only value is true.
            var callResponse = call.CreateResponse(responseValues);
            // The source is the original call's Sender, which receives whatever comes back from
            // the adapter.
            Sequence_DelegateToFrom(context, callIdentifier, callResponse, _outgoingCallAdapter, call.Sender);
        }

        /// <summary>
        /// Delegates to communication manager.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <param name="callIdentifier">The call identifier.</param>
        /// <param name="call">The call.</param>
        private void DelegateToCommunicationManager(SequenceContext context, Int32 callIdentifier, CallRuntimeInformation call)
        {
            DbC.RequireParameterNotNull(this, context);

            ISignalConnector commManager = _managerAccess.CommunicationManager.GetSignalConnector();
            DbC.Assert(this, commManager != null, "Communication manager signal connector must be not null.");
            Sequence_DelegateToFrom(context, callIdentifier, call, commManager, call.Sender);
        }

        /// <summary>
        /// Delegates to parameter manager.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <param name="callIdentifier">The call identifier.</param>
        /// <param name="call">The call.</param>
        private void DelegateToParameterManager(SequenceContext context, Int32 callIdentifier, CallRuntimeInformation call)
        {
            DbC.RequireParameterNotNull(this, context);

            ISignalConnector paramManager = _managerAccess.ParameterManager.GetSignalConnector();
            DbC.Assert(this, paramManager != null, "The parameter manager signal connector must be not null.");
            Sequence_DelegateToFrom(context, callIdentifier, call, paramManager, call.Sender);
        }

        /// <summary>
        /// Delegates to lifetime manager.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <param name="callIdentifier">The call identifier.</param>
        /// <param name="call">The call.</param>
        private void DelegateToLifetimeManager(SequenceContext context, Int32 callIdentifier, CallRuntimeInformation call)
        {
            DbC.RequireParameterNotNull(this, context);

            ISignalConnector lifetimeManager = _managerAccess.LifetimeManager.GetSignalConnector();
            DbC.Assert(this, lifetimeManager != null, "The lifetime manager signal connector must be not null.");
            Sequence_DelegateToFrom(context, callIdentifier, call, lifetimeManager, call.Sender);
        }

        /// <summary>
        /// Delegates from parameter manager to FDT.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <param name="callIdentifier">The call identifier.</param>
        /// <param name="callRuntimeInformation">The call runtime information.</param>
        private void DelegateFromParameterManagerToFDT(SequenceContext context, Int32 callIdentifier, CallRuntimeInformation callRuntimeInformation)
        {
            DbC.RequireParameterNotNull(this, context);

            ISignalConnector paramManager = _managerAccess.ParameterManager.GetSignalConnector();
            DbC.Assert(this, paramManager != null, "Topology manager signal connector must be not null.");
            // The host connector is the target and the parameter manager the source, so the host's
            // reply returns to the parameter manager.
            Sequence_DelegateToFrom(context, callIdentifier, callRuntimeInformation, _hostConnector, paramManager);
        }

        /// <summary>
        /// Delegates from topology manager to FDT.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <param name="callIdentifier">The call identifier.</param>
        /// <param name="callRuntimeInformation">The call runtime information.</param>
        private void DelegateFromTopologyManagerToFDT(SequenceContext context, Int32 callIdentifier, CallRuntimeInformation callRuntimeInformation)
        {
            DbC.RequireParameterNotNull(this, context);

            ISignalConnector topologyManager = _managerAccess.TopologyManager.GetSignalConnector();
            DbC.Assert(this, topologyManager != null, "topology manager signal connector must be not null.");
            Sequence_DelegateToFrom(context, callIdentifier, callRuntimeInformation, _hostConnector, topologyManager);
        }

        /// <summary>
        /// Delegates from communication manager to FDT.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <param name="callIdentifier">The call identifier.</param>
        /// <param name="callRuntimeInformation">The call runtime information.</param>
        private void DelegateFromCommunicationManagerToFDT(SequenceContext context, Int32 callIdentifier, CallRuntimeInformation callRuntimeInformation)
        {
            DbC.RequireParameterNotNull(this, context);

            ISignalConnector commManager = _managerAccess.CommunicationManager.GetSignalConnector();
            DbC.Assert(this, commManager != null, "Communication manager signal connector must be not null.");
            Sequence_DelegateToFrom(context, callIdentifier, callRuntimeInformation, _hostConnector, commManager);
        }

        /// <summary>
        /// Delegates to topology manager.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <param name="callIdentifier">The call identifier.</param>
        /// <param name="call">The call.</param>
        private void DelegateToTopologyManager(SequenceContext context, Int32 callIdentifier, CallRuntimeInformation call)
        {
            DbC.RequireParameterNotNull(this, context);

            ISignalConnector topology = _managerAccess.TopologyManager.GetSignalConnector();
            DbC.Assert(this, topology != null, "The parameter manager signal connector must be not null.");
            Sequence_DelegateToFrom(context, callIdentifier, call, topology, call.Sender);
        }

        /// <summary>
        /// Delegates from user interaction manager to FDT.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <param name="callIdentifier">The call identifier.</param>
        /// <param name="callRuntimeInformation">The call runtime information.</param>
        private void DelegateFromUserInteractionManagerToFDT(SequenceContext context, Int32 callIdentifier, CallRuntimeInformation callRuntimeInformation)
        {
            DbC.RequireParameterNotNull(this, context);

            ISignalConnector commManager = _managerAccess.UserInteractionManager.GetSignalConnector();
            DbC.Assert(this, commManager != null, "User Interaction manager signal connector must be not null.");
            Sequence_DelegateToFrom(context, callIdentifier, callRuntimeInformation, _hostConnector, commManager);
        }

        /// <summary>
        /// Delegates from function manager to FDT.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <param name="callIdentifier">The call identifier.</param>
        /// <param name="callRuntimeInformation">The call runtime information.</param>
        private void DelegateFromFunctionManagerToFDT(SequenceContext context, Int32 callIdentifier, CallRuntimeInformation callRuntimeInformation)
        {
            DbC.RequireParameterNotNull(this, context);

            ISignalConnector functionManager = _managerAccess.FunctionManager.GetSignalConnector();
            DbC.Assert(this, functionManager != null, "Function manager signal connector must be not null.");
            Sequence_DelegateToFrom(context, callIdentifier, callRuntimeInformation, _hostConnector, functionManager);
        }

        /// <summary>
        /// Delegates to function manager.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <param name="callIdentifier">The call identifier.</param>
        /// <param name="call">The call.</param>
        private void DelegateToFunctionManager(SequenceContext context, Int32 callIdentifier, CallRuntimeInformation call)
        {
            DbC.RequireParameterNotNull(this, context);

            ISignalConnector functionManager = _managerAccess.FunctionManager.GetSignalConnector();
            DbC.Assert(this, functionManager != null, "Configuration manager signal connector must be not null.");
            Sequence_DelegateToFrom(context, callIdentifier, call, functionManager, call.Sender);
        }

        /// <summary>
        /// Delegates from lifetime manager to FDT.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <param name="callIdentifier">The call identifier.</param>
        /// <param name="call">The call.</param>
        private void DelegateFromLifetimeManagerToFDT(SequenceContext context, Int32 callIdentifier, CallRuntimeInformation call)
        {
            DbC.RequireParameterNotNull(this, context);
            // A null source means the reply is received but forwarded nowhere;
            // Sequence_DelegateToFrom_Impl checks From before using it.
            Sequence_DelegateToFrom(context, callIdentifier, call, _hostConnector, null);
        }

        private void Sequence_DelegateToFrom(SequenceContext context, Int32 callIdentifier, CallRuntimeInformation requestCall, ISignalConnector To, ISignalConnector From)
        {
            // To and From are stored as SequenceParameters[2] and [3], after callIdentifier and
            // requestCall.
            StartSequence(context, Sequence_DelegateToFrom_Proxy, callIdentifier, requestCall, To, From);
        }

        /// <summary>
        /// Rebuilds all four arguments from SequenceParameters; every Delegate helper and transfer
        /// function ends in this sequence.
        /// </summary>
        [SequenceImplementationFound]
        private void Sequence_DelegateToFrom_Proxy(SequenceContext context)
        {
            Object[] parameters = context.SequenceParameters;
            Sequence_DelegateToFrom_Impl(context, (int)parameters[0], (CallRuntimeInformation)parameters[1], (ISignalConnector)parameters[2], (ISignalConnector)parameters[3]);
        }

        /// <summary>
        /// Sends a wrapped copy of requestCall to To under this sequence's RequestIdentifier and,
        /// once the reply is in ExecutionResult, forwards it to From under the original
        /// callIdentifier. Example: a host call with identifier 7 in a sequence whose
        /// RequestIdentifier is 42 reaches the target as call 42, and the reply is passed to From
        /// as call 7.
        /// </summary>
        private void Sequence_DelegateToFrom_Impl(SequenceContext context, Int32 callIdentifier, CallRuntimeInformation requestCall, ISignalConnector To, ISignalConnector From)
        {
            CallRuntimeInformation response = null;
            CallRuntimeInformation crtiToSend = null;
            int step = context.ExecutionPosition;

            if (step < 0) throw new ExecutionNotStartedException();
            context.ExecutionState = SequenceContext.SequenceExecutionState.Running;

            if (step != 0)
            {
                response = (CallRuntimeInformation)context.PopObject();
                crtiToSend = (CallRuntimeInformation)context.PopObject();
            }

            // Only positions 0 and 1 are valid for this two-stage sequence.
            if (step > 1) throw new ExecutionFinishedException();

            if (step == 0)
            {
                ProcessAutomaticBreak(context);
                crtiToSend = new CallRuntimeInformation(_outgoingCallAdapter, requestCall);
                To.Execute(context.RequestIdentifier, crtiToSend);
                // If the reply is not available yet, the locals and arguments are saved and the
                // method returns; otherwise it falls through and forwards the reply in this same
                // run.
                if (YieldForResponse(context, 1))
                {
                    // Push variables in correct order.
                    context.PushObject(crtiToSend);
                    // response is still null here; it is pushed only so the slot count matches the
                    // two pops.
                    context.PushObject(response);

                    // Set parameters correctly to ensure ReStart functionality.
                    context.SequenceParameters[0] = callIdentifier;
                    context.SequenceParameters[1] = requestCall;
                    context.SequenceParameters[2] = To;
                    context.SequenceParameters[3] = From;
                    return;
                }
            }

            ProcessAutomaticBreak(context);
            // The reply must be a CallRuntimeInformation, and it is forwarded unchanged.
            DbC.Require(this, context.ExecutionResult.ToObject() is CallRuntimeInformation, "Result must be type CallRuntimeInformation");
            response = (CallRuntimeInformation)context.ExecutionResult.ToObject();
            if (From != null) From.Execute(callIdentifier, response);
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        }

        /// <summary>
        /// Starts a sequence with the given implementation and parameters.
        /// </summary>
        private static void StartSequence(SequenceContext context, SequenceFunction sequenceFunction, params Object[] sequenceParameters)
        {
            // A null context is replaced by one created without a domain name, unlike the
            // domain-specific contexts this class's callers pass.
            if (context == null) context = new SequenceContext();
            // A disposed context cannot be reused; the message tells the caller to create a new
            // one or pass null.
            if (context.IsDisposed()) throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            // The sequence function is set before execution starts, and the parameters go to
            // CoRoutine.ExecuteSequence in the order the proxies read them by index.
            context.ContextInformation.SequenceFunction = sequenceFunction;
            CoRoutine.ExecuteSequence(context, sequenceParameters);
        }

        /// <summary>
        /// Yields the sequence and returns true when it has to be suspended until the response for the given position arrives.
        /// </summary>
        private static bool YieldForResponse(SequenceContext context, int position)
        {
            // Yield comes first, then WaitForResponse decides whether the sequence must suspend at
            // the given position. When no wait is needed, BreakAfterYield is set and false tells
            // the caller to continue synchronously with the next stage.
            context.Yield();
            if (context.WaitForResponse(position)) return true;
            context.BreakAfterYield = true;
            return false;
        }

        /// <summary>
        /// Breaks into the debugger when an automatic breakpoint is set for the sequence.
        /// </summary>
        private static void ProcessAutomaticBreak(SequenceContext context)
        {
            // Calls Debugger.Break only when the coroutine diagnostics report an automatic
            // breakpoint for this context; otherwise it does nothing.
            if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();
        }

        #region Transfere Functions
        /// <summary>
        /// Transfere the SetConfiguration request to the configuration manager state machine.
        /// </summary>
        public void InternalSignals_DTMStatemachine_TransferToConfiguration(int callIdentifier, CallRuntimeInformation requestCall, ISignalConnector caller)
        {
            // Transfer functions differ from the Delegate helpers by taking the reply target
            // explicitly as caller instead of using the call's Sender.
            ISignalConnector configManager = _managerAccess.ConfigurationManager.GetSignalConnector();
            DbC.Assert(this, configManager != null, "Configuration manager signal connector must be not null.");
            Sequence_DelegateToFrom(new SequenceContext(_sequenceDomainName), callIdentifier, requestCall, configManager, caller);
        }

        /// <summary>
        /// Transfere the SetParameter request to the parameter manager statemachine.
        /// </summary>
        public void InternalSignals_DTMStatemachine_TransferToParameter(int callIdentifier, CallRuntimeInformation requestCall, ISignalConnector caller)
        {
            ISignalConnector paramManager = _managerAccess.ParameterManager.GetSignalConnector();
            DbC.Assert(this, paramManager != null, "Topology manager signal connector must be not null.");
            // The parameter manager is the target, and the explicit caller receives its reply.
            Sequence_DelegateToFrom(new SequenceContext(_sequenceDomainName), callIdentifier, requestCall, paramManager, caller);
        }

        /// <summary>
        /// Transfere the SetCommunication request to the communication manager statemachine.
        /// </summary>
        public void InternalSignals_DTMStatemachine_TransferToCommunication(int callIdentifier, CallRuntimeInformation requestCall, ISignalConnector caller)
        {
            ISignalConnector commManager = _managerAccess.CommunicationManager.GetSignalConnector();
            DbC.Assert(this, commManager != null, "Communication manager signal connector must be not null.");
            // The communication manager is the target, and the caller receives its reply under
            // callIdentifier.
            Sequence_DelegateToFrom(new SequenceContext(_sequenceDomainName), callIdentifier, requestCall, commManager, caller);
        }

        /// <summary>
        /// Transfere the SetUserinteraction request to the user interaction manager statemachine.
        /// </summary>
        public void InternalSignals_DTMStatemachine_TransferToUserInteraction(int callIdentifier, CallRuntimeInformation requestCall, ISignalConnector caller)
        {
            ISignalConnector commManager = _managerAccess.UserInteractionManager.GetSignalConnector();
            DbC.Assert(this, commManager != null, "User Interaction manager signal connector must be not null.");
            Sequence_DelegateToFrom(new SequenceContext(_sequenceDomainName), callIdentifier, requestCall, commManager, caller);
        }

        /// <summary>
        /// Transfere the SetFunctionRequest to the FDT function manager.
        /// </summary>
        /// <param name="callIdentifier">The hosts call identifier.</param>
        /// <param name="requestCall">The incoming request.</param>
        /// <param name="caller">The provider of this signal / caller.</param>
        public void InternalSignals_DTMStatemachine_TransferToFunction(int callIdentifier, CallRuntimeInformation requestCall, ISignalConnector caller)
        {
            ISignalConnector functionManager = _managerAccess.FunctionManager.GetSignalConnector();
            DbC.Assert(this, functionManager != null, "Function manager signal connector must be not null.");
            // The function manager is the target; its reply goes to the given caller.
            Sequence_DelegateToFrom(new SequenceContext(_sequenceDomainName), callIdentifier, requestCall, functionManager, caller);
        }

        /// <summary>
        /// Transfere the SetTopologyRequest to the FDT topology manager.
        /// </summary>
        public void InternalSignals_DTMStatemachine_TransferToTopology(int callIdentifier, CallRuntimeInformation requestCall, ISignalConnector caller)
        {
            ISignalConnector topology = _managerAccess.TopologyManager.GetSignalConnector();
            DbC.Assert(this, topology != null, "The parameter manager signal connector must be not null.");

            Sequence_DelegateToFrom(new SequenceContext(_sequenceDomainName), callIdentifier, requestCall, topology, caller);
        }

        /// <summary>
        /// Transfere from a DTM state machine to the application lifetime manager.
        /// </summary>
        /// <param name="callIdentifier">The hosts call identifier.</param>
        /// <param name="requestCall">The call request.</param>
        /// <param name="caller">The initiator.</param>
        public void InternalSignals_DTMStatemachine_TransferToApplicationLifetimeManager(int callIdentifier, CallRuntimeInformation requestCall, ISignalConnector caller)
        {
            // The application lifetime manager is reached through the host connector, so this
            // transfer sends the call to the host and returns its reply to caller.
            Sequence_DelegateToFrom(new SequenceContext(_sequenceDomainName), callIdentifier, requestCall, _hostConnector, caller);
        }

        #endregion
    }
}

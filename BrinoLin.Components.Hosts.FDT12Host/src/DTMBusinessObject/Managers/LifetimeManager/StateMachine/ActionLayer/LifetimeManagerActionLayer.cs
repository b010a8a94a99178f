/*
 * Runs the lifetime steps of a DTM host as resumable sequences: initialization, initialization
 * from persistence, prepare-to-release, prepare-to-delete, the size query and saving. Each public
 * Sequence_ method binds a private proxy to a SequenceContext and hands it to
 * CoRoutine.ExecuteSequence. The proxy unpacks the call identifier and request from
 * SequenceParameters and calls the matching Impl method. When an Impl method has to wait for an
 * outgoing call, it saves its locals on the context and returns. ContinueSequenceExecution later
 * feeds the response back, and the Impl method resumes from the recorded ExecutionPosition.
 * Answers go back through the request's Sender, and follow-up signals go to the lifetime manager
 * connector.
 */
using System;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine.Signals;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.FDTOutgoingCallAdapter;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Managers.Configuration;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Module;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Types;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Types.Interfaces;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.AsynchronousExecution.Implementation;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Logging;

namespace BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Managers.LifetimeManager.StateMachine.ActionLayer
{
    /// <summary>
    /// Action layer called by the lifetime manager state machine; it holds no sequence state of its
    /// own, because every sequence keeps its progress in the SequenceContext it is given.
    /// </summary>
    internal class LifetimeManagerActionLayer
    {
        /// <summary>
        /// Gives access to the other managers; prepare-to-delete reads the function manager's count
        /// of running functions through it.
        /// </summary>
        private readonly DTMBusinessObjectFactory _Managers;
        /// <summary>
        /// Target for the deactivated/released events and for the follow-up signals that the init
        /// sequences send once they finish; it is also passed as the callback receiver to the
        /// internal callbacks.
        /// </summary>
        private readonly LifetimeManagerConnector _lifetimeManagerConnector;
        /// <summary>
        /// Outgoing side: InternalCallbacks starts application init, termination and the zombie
        /// step, while FrameApplicationCallbacks notifies the frame application.
        /// </summary>
        private readonly FdtOutgoingCallAdapterBase _fdtOutgoingCallAdapter;
        /// <summary>
        /// Supplies the DtmReference used in frame notifications and the frame check used when
        /// saving.
        /// </summary>
        private readonly HostRuntimeInformation _hostRuntimeInformation;
        /// <summary>
        /// Stays null until SetDataset is called; the save sequence reads its StorageState, so it
        /// must be set before a save request arrives.
        /// </summary>
        private RootDataObject _dataset;

        /// <summary>
        /// The adapter, connector and runtime information are checked by
        /// DbC.RequireParameterNotNull; the managers factory is stored without a check.
        /// </summary>
        internal LifetimeManagerActionLayer(DTMBusinessObjectFactory managers, HostRuntimeInformation hostRuntimeInformation, FdtOutgoingCallAdapterBase fdtOutgoingCallAdapter, LifetimeManagerConnector lifetimeManagerConnector)
        {
            DbC.RequireParameterNotNull(this, fdtOutgoingCallAdapter);
            DbC.RequireParameterNotNull(this, lifetimeManagerConnector);
            DbC.RequireParameterNotNull(this, hostRuntimeInformation);
            this._hostRuntimeInformation = hostRuntimeInformation;
            _fdtOutgoingCallAdapter = fdtOutgoingCallAdapter;
            _lifetimeManagerConnector = lifetimeManagerConnector;
            _Managers = managers;
        }

        /// <summary>
        /// Replaces the dataset used by later save requests; no copy is made.
        /// </summary>
        public void SetDataset(RootDataObject dataset)
        {
            _dataset = dataset;
        }

        public void RaiseDeactivatedEvent()
        {
            _lifetimeManagerConnector.RaiseDeactivatedEvent();
        }

        public void RaiseReleasedEvent()
        {
            _lifetimeManagerConnector.RaiseReleasedEvent();
        }

        /// <summary>
        /// Resumes the suspended sequence that belongs to requestId, passing the response's
        /// exception and the response itself as the only argument.
        /// </summary>
        public void ContinueSequenceExecution(int requestId, CallRuntimeInformation responseCall)
        {
            Log.Info(this, "ContinueSequenceExecution for signal: " + responseCall + " - RequestId: " + requestId);
            CoRoutine.ContinueSequence(requestId, responseCall.Exception, new[] {(object) responseCall});
        }

        /// <summary>
        /// Sends an immediate answer to the caller, with returnValues packed by CreateResponse;
        /// this is used for requests that need no sequence.
        /// </summary>
        public void Respond(int callIdentifier, CallRuntimeInformation requestCall, params object[] returnValues)
        {
            requestCall.Sender.Execute(callIdentifier, requestCall.CreateResponse(returnValues));
        }

        /// <summary>
        /// Two-step coroutine. At position 0 it asks the internal callbacks to initialize the
        /// application and suspends. At position 1 it maps ExecutionResult to a bool, answers the
        /// caller, and then signals Succeeded or Failed to the connector.
        /// </summary>
        private void Sequence_IDtm_InitNew_Impl_CE902D5B(SequenceContext context, int callIdentifier, CallRuntimeInformation requestCall)
        {
            bool returnValue = false;
            HostSignal dependentCallSignal = default(HostSignal);
            object[] returnParameters = null;

            // A negative position means the context was never started by ExecutionSequence, so
            // there is nothing to run or resume.
            if (context.ExecutionPosition < 0)
            {
                throw new ExecutionNotStartedException();
            }

            context.ExecutionState = SequenceContext.SequenceExecutionState.Executing;

            // Any position above 0 is a resume, so the locals saved at EndOfFunction are popped in
            // the reverse of their push order (pushed returnValue, signal, parameters; popped
            // parameters, signal, returnValue).
            if (context.ExecutionPosition > 0)
            {
                returnParameters = (object[])context.PopObject();
                dependentCallSignal = (HostSignal)context.PopObject();
                returnValue = (bool)context.PopObject();
            }

            // Position 0 runs the first step; position 1 skips it to handle the response; anything
            // higher means the sequence has already completed.
            if (context.ExecutionPosition != 1)
            {
                if (context.ExecutionPosition > 1)
                {
                    throw new ExecutionFinishedException();
                }

                // Diagnostic hook: when automatic breakpoints ask for it, an attached debugger
                // stops at this resumable point.
                if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                    System.Diagnostics.Debugger.Break();

                Log.Info(this, "Initialize BrinoLin system.");
                _fdtOutgoingCallAdapter.InternalCallbacks.InitializeApplication(context.RequestIdentifier, _lifetimeManagerConnector);
                // When WaitForResponse(1) reports true, the next position is 1 and the method
                // jumps to EndOfFunction to save its state. Otherwise execution falls through, and
                // BreakAfterYield is set before the response is handled in this same pass.
                context.Yield(); if (context.WaitForResponse(1)) goto EndOfFunction;
                context.BreakAfterYield = true;
            }

            if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                System.Diagnostics.Debugger.Break();

            // ExecutionResult holds the outcome of the initialization callback that was just
            // awaited; that outcome is both the answer to the caller and the choice of follow-up
            // signal.
            returnValue = context.ExecutionResult.IsSuccessful();
            if (returnValue)
            {
                Log.Info(this, "BrinoLin system is initialized.");
                dependentCallSignal = LifetimeManagerSequenceSignals.IDtmInitNew.Succeeded;
            }
            else
            {
                Log.Info(this, "BrinoLin system is not initialized.");
                dependentCallSignal = LifetimeManagerSequenceSignals.IDtmInitNew.Failed;
            }

            // The caller is answered before the state machine gets the result signal, so the reply
            // does not wait for the connector to process it.
            requestCall.Sender.Execute(callIdentifier, requestCall.CreateResponse(returnValue));
            _lifetimeManagerConnector.Execute(context.RequestIdentifier,
                new CallRuntimeInformation(_lifetimeManagerConnector, dependentCallSignal));

            // Final execution state is reached.
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
            return;
        
            // Suspension point: the locals are pushed in a fixed order that the pops above must
            // mirror. The parameters are written back so the proxy can call this method again with
            // the same identifier and request.
            EndOfFunction:
            context.PushObject(returnValue);
            context.PushObject(dependentCallSignal);
            context.PushObject(returnParameters);

            context.SequenceParameters[0] = callIdentifier;
            context.SequenceParameters[1] = requestCall;
        }

        /// <summary>
        /// Entry point that CoRoutine uses to start or resume this sequence; it reads the call
        /// identifier from slot 0 and the request from slot 1 of SequenceParameters.
        /// </summary>
        [SequenceImplementationFound]
        private void Sequence_IDtm_InitNew_Proxy_CE902D5B(SequenceContext context)
        {
            object[] parameters = context.SequenceParameters;
            Sequence_IDtm_InitNew_Impl_CE902D5B(context, (int)parameters[0], (CallRuntimeInformation)parameters[1]);
        }

        /// <summary>
        /// A null context starts a fresh sequence. A disposed one is rejected, because a finished
        /// sequence cannot be rerun on the same context.
        /// </summary>
        public void Sequence_IDtm_InitNew(SequenceContext context, int callIdentifier, CallRuntimeInformation requestCall)
        {
            SequenceFunction sequenceFunction;
            sequenceFunction = Sequence_IDtm_InitNew_Proxy_CE902D5B;

            if (context == null)
            {
                context = new SequenceContext();
            }

            if (context.IsDisposed())
            {
                throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            }

            // The proxy is stored on the context so that later resumes call the same Impl method.
            context.ContextInformation.SequenceFunction = sequenceFunction;

            CoRoutine.ExecuteSequence(context, callIdentifier, requestCall);
        }

        /// <summary>
        /// Same two-step pattern as InitNew. The application is initialized from persistence bytes
        /// with a transient-data flag taken from the request, and Succeeded is sent to the
        /// connector once the caller has been answered.
        /// </summary>
        private void Sequence_IDtm_Environment_Impl_FB84ED99(SequenceContext context, int callIdentifier, CallRuntimeInformation requestCall)
        {
            bool returnValue = false;
            object[] returnParameters = null;

            if (context.ExecutionPosition < 0)
            {
                throw new ExecutionNotStartedException();
            }

            context.ExecutionState = SequenceContext.SequenceExecutionState.Executing;

            // Declared outside the resume block because both the first pass and a resume assign
            // them before EndOfFunction pushes them again.
            byte[] persistenceBytes;
            bool useTransientData;
            if (context.ExecutionPosition > 0)
            {
                // The pop order is the reverse of the EndOfFunction pushes: parameters,
                // returnValue, then the flag and the bytes.
                returnParameters = (object[])context.PopObject();
                returnValue = (bool)context.PopObject();
                useTransientData = (bool)context.PopObject();
                persistenceBytes = (byte[])context.PopObject();
            }

            if (context.ExecutionPosition != 1)
            {
                if (context.ExecutionPosition > 1)
                {
                    throw new ExecutionFinishedException();
                }

                if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                    System.Diagnostics.Debugger.Break();

                Log.Info(this, "Initialize BrinoLin system with persistence.");
                // The request must carry exactly two method parameters: index 0 holds the
                // persistence bytes and index 1 holds the transient-data flag.
                DbC.Require(this, requestCall.DestinationMethodParameters.Length==2,"One parameter must be transported");
                persistenceBytes = (byte[])requestCall.DestinationMethodParameters[0];
                useTransientData = (bool)requestCall.DestinationMethodParameters[1];
                _fdtOutgoingCallAdapter.InternalCallbacks.InitializeApplicationFromPersistency(context.RequestIdentifier, _lifetimeManagerConnector, persistenceBytes, useTransientData);
                context.Yield(); if (context.WaitForResponse(1)) goto EndOfFunction;
                context.BreakAfterYield = true;
            }

            if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                System.Diagnostics.Debugger.Break();

            // A failed load is logged as fatal together with its response code, and DbC.Fail is
            // reported with a downgrade hint; the caller still gets returnValue afterwards.
            returnValue = context.ExecutionResult.IsSuccessful();
            if (returnValue)
                Log.Info(this, "BrinoLin system is initialized with persistence.");
            else
            {
                Log.Fatal(this, "Error loading persistence", context.ExecutionResult.ResponseCode);
                DbC.Fail(this, "Unable to load persistence. This usually happens when a DTM is downgraded (an older version was installed).");
            }

            requestCall.Sender.Execute(callIdentifier, requestCall.CreateResponse(returnValue));
            // The connector receives EnvironmentExtended.Succeeded after the caller has been
            // answered, and this follows either branch above.
            _lifetimeManagerConnector.Execute(context.RequestIdentifier, new CallRuntimeInformation(_lifetimeManagerConnector, LifetimeManagerSequenceSignals.EnvironmentExtended.Succeeded));

            // Final execution state is reached.
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
            return;
        
            // Pushes four locals in the order that the resume block pops them in reverse, then
            // stores the parameters for the proxy.
            EndOfFunction:
            context.PushObject(persistenceBytes);
            context.PushObject(useTransientData);
            context.PushObject(returnValue);
            context.PushObject(returnParameters);

            context.SequenceParameters[0] = callIdentifier;
            context.SequenceParameters[1] = requestCall;
        }

        [SequenceImplementationFound]
        private void Sequence_IDtm_Environment_Proxy_FB84ED99(SequenceContext context)
        {
            object[] parameters = context.SequenceParameters;
            Sequence_IDtm_Environment_Impl_FB84ED99(context, (int)parameters[0], (CallRuntimeInformation)parameters[1]);
        }

        public void Sequence_IDtm_Environment(SequenceContext context, int callIdentifier, CallRuntimeInformation requestCall)
        {
            SequenceFunction sequenceFunction;
            sequenceFunction = Sequence_IDtm_Environment_Proxy_FB84ED99;

            if (context == null)
            {
                context = new SequenceContext();
            }

            if (context.IsDisposed())
            {
                throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            }

            context.ContextInformation.SequenceFunction = sequenceFunction;

            CoRoutine.ExecuteSequence(context, callIdentifier, requestCall);
        }

        /// <summary>
        /// Three-position coroutine. Position 0 answers the caller with true and starts
        /// termination; position 1 marks the DTM as zombie; position 2 tells the frame application
        /// that the DTM is ready to release.
        /// </summary>
        private void Sequence_IDtm_PrepareToRelease_Impl_90DE77F8(SequenceContext context, int callIdentifier, CallRuntimeInformation requestCall)
        {
            object[] returnParameters = null;

            if (context.ExecutionPosition < 0)
            {
                throw new ExecutionNotStartedException();
            }

            context.ExecutionState = SequenceContext.SequenceExecutionState.Executing;

            if (context.ExecutionPosition > 0)
            {
                returnParameters = (object[])context.PopObject();
            }

            if (context.ExecutionPosition != 1)
            {
                // A resume after the zombie call jumps straight to the final notification and
                // skips both earlier steps.
                if (context.ExecutionPosition == 2)
                {
                    goto ExecutionPositionLabel_2;
                }
                if (context.ExecutionPosition > 2)
                {
                    throw new ExecutionFinishedException();
                }

                if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                    System.Diagnostics.Debugger.Break();

                // The caller is answered with true before termination starts, so the reply does
                // not depend on whether shutdown succeeds.
                returnParameters = new object[] { true };
                requestCall.Sender
                    .Execute(callIdentifier, requestCall.CreateResponse(returnParameters));
                _fdtOutgoingCallAdapter.InternalCallbacks.TerminateApplication(context.RequestIdentifier, _lifetimeManagerConnector);
                // Suspends at position 1 until the termination response arrives.
                context.Yield(); if (context.WaitForResponse(1)) goto EndOfFunction;
                context.BreakAfterYield = true;
            }

            if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                System.Diagnostics.Debugger.Break();

            // A failed termination is only logged; the sequence still goes on to the zombie step
            // and the release notification.
            if (!context.ExecutionResult.IsSuccessful())
                Log.Error(this, "System could not be correcly shut down", context.ExecutionResult.ResponseCode);

            _fdtOutgoingCallAdapter.InternalCallbacks.DtmIsZombie(context.RequestIdentifier, _lifetimeManagerConnector);
            // Suspends at position 2; the position check above relies on this number to find
            // ExecutionPositionLabel_2 on resume.
            context.Yield(); if (context.WaitForResponse(2)) goto EndOfFunction;
            context.BreakAfterYield = true;

            ExecutionPositionLabel_2:

            if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                System.Diagnostics.Debugger.Break();

            // Final step, which notifies the frame application for this DtmReference.
            _fdtOutgoingCallAdapter.FrameApplicationCallbacks.OnPreparedToReleaseRequest(null, context.RequestIdentifier, _hostRuntimeInformation.DtmReference);

            // Final execution state is reached.
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
            return;
        
            // Only returnParameters lives across suspensions here, so it is the only value pushed.
            EndOfFunction:
            context.PushObject(returnParameters);

            context.SequenceParameters[0] = callIdentifier;
            context.SequenceParameters[1] = requestCall;
        }

        [SequenceImplementationFound]
        private void Sequence_IDtm_PrepareToRelease_Proxy_90DE77F8(SequenceContext context)
        {
            object[] parameters = context.SequenceParameters;
            Sequence_IDtm_PrepareToRelease_Impl_90DE77F8(context, (int)parameters[0], (CallRuntimeInformation)parameters[1]);
        }

        public void Sequence_IDtm_PrepareToRelease(SequenceContext context, int callIdentifier, CallRuntimeInformation requestCall)
        {
            SequenceFunction sequenceFunction;
            sequenceFunction = Sequence_IDtm_PrepareToRelease_Proxy_90DE77F8;

            if (context == null)
            {
                context = new SequenceContext();
            }

            if (context.IsDisposed())
            {
                throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            }

            context.ContextInformation.SequenceFunction = sequenceFunction;

            CoRoutine.ExecuteSequence(context, callIdentifier, requestCall);
        }

        /// <summary>
        /// Answers true only when no functions are running in the function manager; one running
        /// function is enough to make the answer false.
        /// </summary>
        public void IDtm_PrepareToDelete(int callIdentifier, CallRuntimeInformation requestCall)
        {
            Respond(callIdentifier, requestCall, _Managers.FunctionManager.NumberOfRunningFunctions==0);
        }

        /// <summary>
        /// Called for signals the state machine cannot handle; the DbC failure message includes the
        /// signal name and the call identifier.
        /// </summary>
        public void ProcessFatalError(int callIdentifier, CallRuntimeInformation errorCall)
        {
            DbC.Fail(this, "The lifetime manager state machine cannot be process the signal. " + "Signal: " + (string)errorCall.DTMStateMachineSignal + ". Call identifier: " + callIdentifier);
        }

        /// <summary>
        /// Single-step sequence that answers with an empty response; it never yields, so any resume
        /// (position above 0) pops the saved value and throws ExecutionFinishedException.
        /// </summary>
        private void Sequence_GetSizeMax_Impl_E6041D32(SequenceContext context, int callIdentifier, CallRuntimeInformation requestCall)
        {
            if (context.ExecutionPosition < 0)
            {
                throw new ExecutionNotStartedException();
            }

            context.ExecutionState = SequenceContext.SequenceExecutionState.Executing;

            CallRuntimeInformation returnCall;
            if (context.ExecutionPosition > 0)
            {
                returnCall = (CallRuntimeInformation)context.PopObject();
            }

            if (context.ExecutionPosition > 0)
            {
                throw new ExecutionFinishedException();
            }

            if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                System.Diagnostics.Debugger.Break();

            returnCall = requestCall.CreateResponse();
            requestCall.Sender.Execute(callIdentifier, returnCall);

            // Final execution state is reached.
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        }

        [SequenceImplementationFound]
        private void Sequence_GetSizeMax_Proxy_E6041D32(SequenceContext context)
        {
            object[] parameters = context.SequenceParameters;
            Sequence_GetSizeMax_Impl_E6041D32(context, (int)parameters[0], (CallRuntimeInformation)parameters[1]);
        }

        public void Sequence_GetSizeMax(SequenceContext context, int callIdentifier, CallRuntimeInformation requestCall)
        {
            SequenceFunction sequenceFunction;
            sequenceFunction = Sequence_GetSizeMax_Proxy_E6041D32;

            if (context == null)
            {
                context = new SequenceContext();
            }

            if (context.IsDisposed())
            {
                throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            }

            context.ContextInformation.SequenceFunction = sequenceFunction;

            CoRoutine.ExecuteSequence(context, callIdentifier, requestCall);
        }

        /// <summary>
        /// Answers the caller at once. It waits for the frame only when the dataset's storage state
        /// is "transient" and the technical frame is dtmInspector or FdtContainer, in which case it
        /// sends a parameter-changed notification and suspends at position 1. Otherwise it finishes
        /// in the first pass.
        /// </summary>
        private void Sequence_IPersistXXX_Save_Impl_39548754(SequenceContext context, int callIdentifier, CallRuntimeInformation requestCall)
        {
            bool useTransientData;
            string[] stringArray = null;

            if (context.ExecutionPosition < 0)
            {
                throw new ExecutionNotStartedException();
            }

            context.ExecutionState = SequenceContext.SequenceExecutionState.Executing;

            if (context.ExecutionPosition > 0)
            {
                stringArray = (string[])context.PopObject();
                useTransientData = (bool)context.PopObject();
            }

            if (context.ExecutionPosition != 1)
            {
                if (context.ExecutionPosition > 1)
                {
                    throw new ExecutionFinishedException();
                }

                if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                    System.Diagnostics.Debugger.Break();

                // Reads the dataset, so SetDataset must have been called with a non-null dataset
                // first.
                useTransientData = _dataset.StorageState.Value == "transient";

                // The response goes out before the optional notification, so the caller never
                // waits for the frame.
                requestCall.Sender.Execute(callIdentifier, requestCall.CreateResponse());

                // Only save the transient data if the DTM is configurable and it has transient primary data 
                if (useTransientData &&
                    (_hostRuntimeInformation.FrameApplicationInformation.TechnicalFrameIsOneOf(
                        "dtmInspector", "FdtContainer")))
                {
                    // The notification carries an empty string argument; on resume the method only
                    // reaches the final state.
                    _fdtOutgoingCallAdapter.FrameApplicationCallbacks.OnParameterChangedRequest(null, context.RequestIdentifier, _hostRuntimeInformation.DtmReference, string.Empty);
                    context.Yield(); if (context.WaitForResponse(1)) goto EndOfFunction;
                    context.BreakAfterYield = true;
                }
                else
                {
                    // Finishes directly without saving state, because nothing remains to wait for.
                    context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
                    return;
                }
            }

            if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                System.Diagnostics.Debugger.Break();

            // Final execution state is reached.
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
            return;
        
            // Pushes the flag and then the array, which the resume block pops in reverse (array
            // first).
            EndOfFunction:
            context.PushObject(useTransientData);
            context.PushObject(stringArray);

            context.SequenceParameters[0] = callIdentifier;
            context.SequenceParameters[1] = requestCall;
        }

        [SequenceImplementationFound]
        private void Sequence_IPersistXXX_Save_Proxy_39548754(SequenceContext context)
        {
            object[] parameters = context.SequenceParameters;
            Sequence_IPersistXXX_Save_Impl_39548754(context, (int)parameters[0], (CallRuntimeInformation)parameters[1]);
        }

        /// <summary>
        /// Starts the save sequence the same way as the other entries: null creates a context,
        /// disposed is rejected, and the proxy is registered before execution.
        /// </summary>
        public void Sequence_IPersistXXX_Save(SequenceContext context, int callIdentifier, CallRuntimeInformation requestCall)
        {
            SequenceFunction sequenceFunction;
            sequenceFunction = Sequence_IPersistXXX_Save_Proxy_39548754;

            if (context == null)
            {
                context = new SequenceContext();
            }

            if (context.IsDisposed())
            {
                throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            }

            context.ContextInformation.SequenceFunction = sequenceFunction;

            CoRoutine.ExecuteSequence(context, callIdentifier, requestCall);
        }

    }
}

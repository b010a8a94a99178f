/*
 * Opens and closes GUI functions as resumable sequences. Each method is re-entered with
 * context.ExecutionPosition naming the wait point it resumes from. Its locals live in a
 * GuiSequenceState, pushed on the context at EndOfFunction and popped on re-entry, and the call
 * arguments are stored in SequenceParameters. The sequences share two tables keyed by invoke id:
 * _runningFunctions holds the FunctionInstance and _guiFunctionServiceConnectors holds the
 * requester's connector. Both are filled when the proxy's Open request arrives and are cleared
 * when control creation fails or a close succeeds. The frame's Initialize must be answered before
 * its Open can arrive. Close sequences lock the function instance before releasing the control
 * module and unlock it when the release has finished.
 */
namespace BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Managers.FunctionManager.StateMachine.ActionLayer
{
    using System;
    using System.Collections;
    using System.Windows.Forms;
    using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine.Signals;
    using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Types;
    using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Types.Interfaces;
    using BrinoLin.Infrastructure.AsynchronousExecution;
    using BrinoLin.Infrastructure.AsynchronousExecution.Implementation;
    using BrinoLin.Infrastructure.DesignByContract;
    using BrinoLin.Infrastructure.Logging;
    using BrinoLin.Services.Application.UserInteraction.FunctionExecutionService;
    using BrinoLin.Services.Implementation.Clients.Application.UserInteraction.FunctionExecutionService;
    using PrireLin.DataTypes;
    using PrireLin.Services.Extensions.Fdt.Helper;
    using ActiveXPrepareToRelease = BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine.Signals.SignalParameter.FDTSignals.IDtmActiveXControlDataContainer.PrepareToRelease;

    /// <summary>
    /// The sequences of the user interface (GUI) functions, written out in the processed form of
    /// the other sequences of this class.
    /// A GUI function opens like this: the frame initializes the DTM's GUI proxy with a function
    /// call (Controls.Initialize), the function is invoked on the module that offers it, which asks
    /// this host for its control module (a nested InvokeFunction carrying GUIFunctionParameters);
    /// the host answers the initialization with the control module handle (this sequence's
    /// identifier) and the module name; the proxy creates the control and opens it
    /// (Controls.Open, which names the handle), and the host opens the module's control port
    /// for it. An internally started GUI function first asks the frame to open the user interface
    /// (IFdtActiveX.OpenActiveXControlRequest); the frame's initialization then continues that
    /// sequence. Closing releases the control port and answers the proxy's PrepareToRelease.
    /// </summary>
    internal partial class FunctionManagerActionLayer
    {
        /// <summary>
        /// The connector of the module that asked for the control module of a running GUI
        /// function (by invoke id); it gets the function-finished notification when the GUI
        /// closes.
        /// </summary>
        private readonly Hashtable _guiFunctionServiceConnectors = new Hashtable();

        /// <summary>
        /// The locals of a GUI sequence, kept on the sequence context while it waits.
        /// </summary>
        private sealed class GuiSequenceState
        {
            public string InvokeId;
            /// <summary>
            /// Starts as Success and is overwritten by the first failing step; it is the code
            /// reported to the requester and shown by the error child.
            /// </summary>
            public BrinoLinException Error = BrinoLinException.Success;
            public bool IsSuccess;
            /// <summary>
            /// These four flags record which of two messages, which can arrive in either order,
            /// have already come in, so the wait at position 1 repeats until the needed one is
            /// present.
            /// </summary>
            public bool InvokeResponseReceived;
            public bool NestedRequestReceived;
            public bool FrameResponseReceived;
            public bool InitializeReceived;
            public FunctionInstanceHandle ExternalHandle;
            public ISignalConnector ServiceConnector;
            /// <summary>
            /// Identifier and call of the module's nested request; answered only after the control
            /// module has been created, at position 3.
            /// </summary>
            public int NestedCallIdentifier;
            public CallRuntimeInformation NestedCall;
            public FdtFunctionInstanceHandle HandleInternal;
            public FunctionIdentifier FunctionId;
            public FunctionParameters FunctionParameters;
            /// <summary>
            /// The proxy's Open call, kept across the wait for the control-creation child so it can
            /// be answered with the outcome.
            /// </summary>
            public int OpenCallIdentifier;
            public CallRuntimeInformation OpenCall;
            /// <summary>
            /// The proxy's Controls.Close call, answered only after the control module has been
            /// released.
            /// </summary>
            public int CloseCallIdentifier;
            public CallRuntimeInformation CloseCall;
            public FunctionInstance FunctionInstance;
            /// <summary>
            /// Numeric FDT id registered in _pendingOpenActiveXControlFunctionIds; removed again on
            /// both the success and the refusal paths.
            /// </summary>
            public int FdtFunctionId;
        }

        /// <summary>
        /// Tells a forwarded incoming call apart from an ordinary response by shape: exactly two
        /// parameters, an int identifier and a CallRuntimeInformation. For example {7, call} gives
        /// true, while null, {7} or {7, call, x} give false.
        /// </summary>
        private static bool IsNestedOrControlRequest(ExecutionResult executionResult)
        {
            object[] parameters = executionResult.ResponseParameters;
            return parameters != null && parameters.Length == 2 && parameters[0] is int && parameters[1] is CallRuntimeInformation;
        }

        /// <summary>
        /// Completes the frame's Initialize call, always with Success as code; failure paths pass
        /// the default control-module value so the proxy is never left waiting without an answer.
        /// </summary>
        private void AnswerInitialize(int callIdentifier, CallRuntimeInformation initializeCall, object[] controlInformation)
        {
            _fdtOutgoingCallAdapter.Execute(callIdentifier, initializeCall.CreateResponse(BrinoLinException.Success, (object)controlInformation));
        }

        #region Sequence_ExternalInvokeGUIFunction

        /// <summary>
        /// Handles the frame's Controls.Initialize for a GUI function. It waits at position 1 for
        /// the nested request (and possibly an earlier invoke response), at 2 for the proxy's Open,
        /// at 3 for control creation, at 5 for a late invoke response, and at 4 for the error
        /// display.
        /// </summary>
        private void Sequence_ExternalInvokeGUIFunction_Impl_B4B2DE45(SequenceContext context, int callIdentifier, CallRuntimeInformation call)
        {
            // A negative position means the context was never started; position 0 is a fresh
            // start.
            if (context.ExecutionPosition < 0)
                throw new ExecutionNotStartedException();
            // Stays in the internal state while running or suspended; only the Finished path marks
            // the sequence as finished.
            context.ExecutionState = SequenceContext.SequenceExecutionState.SequenceInternalState;
            GuiSequenceState state = null;
            // At position 0 nothing has been pushed yet; every later position pops the state saved
            // at EndOfFunction.
            if (context.ExecutionPosition != 0)
                state = (GuiSequenceState)context.PopObject();
            // No wait point above 5 exists, so a higher position means the sequence cannot resume.
            if (context.ExecutionPosition > 5) throw new ExecutionFinishedException();
            if (context.ExecutionPosition == 1) goto AfterWaitingPosition1;
            if (context.ExecutionPosition == 2) goto AfterWaitingPosition2;
            if (context.ExecutionPosition == 3) goto AfterWaitingPosition3;
            if (context.ExecutionPosition == 4) goto AfterWaitingPosition4;
            if (context.ExecutionPosition == 5) goto AfterWaitingPosition5;

            if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
            Log.Info(this, "Sequence_ExternalInvokeGUIFunction started.");
            DbC.Require(this, call.DTMStateMachineSignal == InternalSignals.Controls.Initialize.Request, "Wrong signal type found.");
            state = new GuiSequenceState();
            int numericId;
            FunctionDescriptor functionDescriptor = null;
            // The descriptor stays null when the Initialize call cannot be parsed, and that sends
            // the sequence down the error path below.
            if (parseInvokeFunction(call, out state.InvokeId, out numericId))
                functionDescriptor = _fdtFunctionsBuilder.GetFunctionDescriptorForFdtId(numericId);
            // Neither an unknown nor a non-GUI function registers anything: Initialize is answered
            // with the default value and only the error is shown.
            if (functionDescriptor == null || !functionDescriptor.IsGuiFunction)
            {
                Log.Error(this, "Function not found or it is not a GUI function: " + functionDescriptor);
                state.Error = new CannotExecuteFunctionException("Function is not found or it is not a GUI function");
                AnswerInitialize(callIdentifier, call, DefaultReturnValues.IDtmActiveXControl.InitializeControlModule);
                goto ShowError;
            }
            // The module asks for the control module with a nested InvokeFunction that carries
            // this sequence's identifier. Its invoke response may come first only as an error;
            // otherwise the module sends it after the host has answered the nested request, that
            // is, once the control exists (position 5).
            _functionExecutionRequiredService.FunctionExecutionServer.InvokeFunctionRequest(context.RequestIdentifier,
                new FunctionIdentifier(functionDescriptor), new GUIFunctionParameters(context.RequestIdentifier));
            //EXECUTION POINT 1
            context.Yield();
            // When WaitForResponse returns true, the method leaves through EndOfFunction to save
            // its state and is called again at position 1; otherwise it continues straight to the
            // label.
            if (context.WaitForResponse(1)) goto EndOfFunction;
            context.BreakAfterYield = true;

        AfterWaitingPosition1:
            if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
            // The first message at position 1 is either the module's nested request (an
            // identifier/call pair) or its invoke response.
            if (IsNestedOrControlRequest(context.ExecutionResult))
            {
                // The nested request supplies the connector to answer, the internal handle, the
                // function identifier with its module name, and the parameters for the control.
                parseNestedInvokeGUIFunctionRequest(state.InvokeId, context.ExecutionResult, out state.ServiceConnector, out state.NestedCallIdentifier,
                    out state.NestedCall, out state.HandleInternal, out state.FunctionId, out state.FunctionParameters);
                state.NestedRequestReceived = true;
            }
            else
            {
                // An invoke response that arrives first ends the sequence only when it failed; a
                // successful one just records the external handle.
                state.InvokeResponseReceived = true;
                if (!context.ExecutionResult.IsSuccessful())
                {
                    state.Error = context.ExecutionResult.ResponseCode;
                    AnswerInitialize(callIdentifier, call, DefaultReturnValues.IDtmActiveXControl.InitializeControlModule);
                    goto ShowError;
                }
                // The cast relies on a successful response carrying an InvokeFunctionResponse as
                // its result.
                state.ExternalHandle = ((FunctionExecutionClientData.InvokeFunctionResponse)context.ExecutionResult.Result).FunctionHandle;
            }
            // Loops back to position 1 until the nested request is in, because the control module
            // cannot be named without it.
            if (!state.NestedRequestReceived)
            {
                context.Yield();
                if (context.WaitForResponse(1)) goto EndOfFunction;
                context.BreakAfterYield = true;
                goto AfterWaitingPosition1;
            }

            // The control module handle is this sequence's identifier: the proxy's Open request
            // names it and so continues this sequence.
            AnswerInitialize(callIdentifier, call, new object[] { context.RequestIdentifier, state.FunctionId.ModuleName });
            //EXECUTION POINT 2
            context.Yield();
            if (context.WaitForResponse(2)) goto EndOfFunction;
            context.BreakAfterYield = true;

        AfterWaitingPosition2:
            if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
            Control control;
            string remotingChannelUrl;
            // Extracts the control, the Open call with its identifier, and the remoting channel
            // URL from the proxy's Open request.
            parseOpenControlRequest(state.InvokeId, context.ExecutionResult, out control, out state.OpenCallIdentifier, out state.OpenCall, out remotingChannelUrl);
            // With the invoke response already in, the instance carries both handles; otherwise it
            // has only the internal one, and position 5 replaces it.
            state.FunctionInstance = state.ExternalHandle != null ? new FunctionInstance(state.HandleInternal, state.ExternalHandle) : new FunctionInstance(state.HandleInternal);
            // Registered before creation so the creation child and later close sequences find the
            // instance by invoke id; position 3 removes it again if creation fails.
            _runningFunctions.Add(state.InvokeId, state.FunctionInstance);
            // The indexer overwrites any connector stored earlier under the same invoke id.
            _guiFunctionServiceConnectors[state.InvokeId] = state.ServiceConnector;
            // The child reports back at position 3 with the creation result.
            Sequence_CreateControlModule(context.NewChild(), state.FunctionId, control, state.FunctionInstance, state.FunctionParameters, remotingChannelUrl);
            //EXECUTION POINT 3
            context.Yield();
            if (context.WaitForResponse(3)) goto EndOfFunction;
            context.BreakAfterYield = true;

        AfterWaitingPosition3:
            if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
            // One creation result decides the answers to both the Open call and the nested
            // request.
            state.IsSuccess = context.ExecutionResult.IsSuccessful();
            state.Error = context.ExecutionResult.ResponseCode;
            if (!state.IsSuccess)
            {
                _runningFunctions.Remove(state.InvokeId);
                _guiFunctionServiceConnectors.Remove(state.InvokeId);
            }
            // The Open call always gets Success as its code; the creation outcome travels in the
            // boolean payload.
            _fdtOutgoingCallAdapter.Execute(state.OpenCallIdentifier, state.OpenCall.CreateResponse(BrinoLinException.Success, state.IsSuccess));
            // The nested request gets the creation error code and the internal handle.
            state.ServiceConnector.Execute(state.NestedCallIdentifier, createResponse(state.NestedCall,
                new FunctionExecutionClientData.InvokeFunctionResponse(state.NestedCallIdentifier, state.Error, state.HandleInternal)));
            // If the invoke response already came at position 1, it was successful, so there is
            // nothing left to wait for.
            if (state.InvokeResponseReceived)
                goto InvokeResponseHandled;
            //EXECUTION POINT 5
            context.Yield();
            if (context.WaitForResponse(5)) goto EndOfFunction;
            context.BreakAfterYield = true;

        AfterWaitingPosition5:
            if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
            state.InvokeResponseReceived = true;
            // Only when creation succeeded and the late invoke response succeeded is the
            // registered entry replaced; otherwise it stays as it was.
            if (state.IsSuccess && context.ExecutionResult.IsSuccessful())
            {
                // The running function is known to its requester by the handle of the invoke
                // response: the entry is replaced by one that carries it.
                state.ExternalHandle = ((FunctionExecutionClientData.InvokeFunctionResponse)context.ExecutionResult.Result).FunctionHandle;
                FunctionInstance functionInstance = new FunctionInstance(state.HandleInternal, state.ExternalHandle);
                // Copies the port identifier, so the replacement keeps the control port assigned
                // during creation.
                functionInstance.PortIdentifier = state.FunctionInstance.PortIdentifier;
                state.FunctionInstance = functionInstance;
                _runningFunctions[state.InvokeId] = functionInstance;
            }

        // Success ends here; every failure falls through to the error display.
        InvokeResponseHandled:
            if (state.IsSuccess)
                goto Finished;

        // Reached from three paths: unknown or non-GUI function, failed early invoke response, or
        // failed control creation.
        ShowError:
            Sequence_OpenGUIError(context.NewChild(), state.Error, true);
            //EXECUTION POINT 4
            context.Yield();
            if (context.WaitForResponse(4)) goto EndOfFunction;
            context.BreakAfterYield = true;

        AfterWaitingPosition4:
            if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();

        Finished:
            Log.Info(this, "Sequence_ExternalInvokeGUIFunction finished: " + state.Error);
            context.ExecutionState = SequenceContext.SequenceExecutionState.SequenceFinished;
            return;

        // Saves the locals and the original arguments, so the next call resumes with the same
        // callIdentifier and call.
        EndOfFunction:
            context.PushObject(state);
            context.SequenceParameters[0] = callIdentifier;
            context.SequenceParameters[1] = call;
        }

        #endregion

        #region Sequence_OpenActiveXControlRequest

        /// <summary>
        /// Handles a module's InvokeFunction request for a GUI function by asking the frame to open
        /// the user interface. It waits at position 1 for the frame's answer and its Initialize, in
        /// either order, at 2 for the proxy's Open, and at 3 for control creation.
        /// </summary>
        private void Sequence_OpenActiveXControlRequest_Impl_0E360632(SequenceContext context, int callIdentifier, CallRuntimeInformation call)
        {
            if (context.ExecutionPosition < 0)
                throw new ExecutionNotStartedException();
            context.ExecutionState = SequenceContext.SequenceExecutionState.SequenceInternalState;
            GuiSequenceState state = null;
            if (context.ExecutionPosition != 0)
                state = (GuiSequenceState)context.PopObject();
            if (context.ExecutionPosition > 3) throw new ExecutionFinishedException();
            if (context.ExecutionPosition == 1) goto AfterWaitingPosition1;
            if (context.ExecutionPosition == 2) goto AfterWaitingPosition2;
            if (context.ExecutionPosition == 3) goto AfterWaitingPosition3;

            if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
            Log.Info(this, "Sequence_OpenActiveXControlRequest started.");
            DbC.Require(this, call.DTMStateMachineSignal == BrinoLinSignals.FunctionExecutionPort.FunctionExecutionService.InvokeFunction.Request, "Wrong signal found.");
            // Expected parameter layout: index 0 is the requester's connector, index 1 the
            // function identifier, and an optional index 2 holds FunctionParameters.
            DbC.Require(this, call.DestinationMethodParameters.Length >= 2, "Wrong amount of signal parameters.");
            DbC.Require(this, call.DestinationMethodParameters[0] is ISignalConnector, "Server should support ISignalConnector");
            DbC.Require(this, call.DestinationMethodParameters[1] is FunctionIdentifier, "Server should specify correct function identifier.");
            state = new GuiSequenceState();
            state.ServiceConnector = call.DestinationMethodParameters[0] as ISignalConnector;
            state.FunctionId = call.DestinationMethodParameters[1] as FunctionIdentifier;
            // Only a call with exactly three parameters supplies FunctionParameters; otherwise
            // they stay null.
            if (call.DestinationMethodParameters.Length == 3)
                state.FunctionParameters = call.DestinationMethodParameters[2] as FunctionParameters;
            // Maps the function name to the numeric FDT id that the frame will later send back in
            // its Initialize.
            state.FdtFunctionId = _fdtFunctionsBuilder.GetFdtIdForFunctionIdentifier(state.FunctionId.FunctionName);
            // The frame's initialization of the GUI proxy is recognized by this function id and
            // continues this sequence.
            _pendingOpenActiveXControlFunctionIds.Add(state.FdtFunctionId);
            // Records this sequence's identifier in a single field shared by the class.
            _internalInvokeFunctionSequenceIdentifier = context.RequestIdentifier;
            // The request carries this sequence's identifier, the DTM reference and an
            // InvokeFunction XML document whose id is formatted with the invariant culture, so id
            // 12 is always written as "12".
            _fdtOutgoingCallAdapter.FrameApplicationCallbacks.OpenActiveXControlRequest(null, context.RequestIdentifier,
                _hostRuntimeInformation.DtmReference, InvokeFunction.CreateDocument(state.FdtFunctionId.ToString(System.Globalization.CultureInfo.InvariantCulture)).OuterXml);
            //EXECUTION POINT 1
            context.Yield();
            if (context.WaitForResponse(1)) goto EndOfFunction;
            context.BreakAfterYield = true;

        AfterWaitingPosition1:
            if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
            // The frame's answer to the open request and its initialization of the proxy come in
            // either order.
            if (IsNestedOrControlRequest(context.ExecutionResult))
            {
                // The pair is the identifier and the call of the frame's Initialize, forwarded to
                // this sequence.
                object[] parameters = (object[])context.ExecutionResult.ResponseParameters;
                state.NestedCallIdentifier = (int)parameters[0];
                state.NestedCall = (CallRuntimeInformation)parameters[1];
                // The invoke id is the first parameter of the Initialize call, and it becomes the
                // key in both tables.
                state.InvokeId = state.NestedCall.DestinationMethodParameters[0] as string;
                state.InitializeReceived = true;
            }
            else
            {
                state.FrameResponseReceived = true;
                // A failed call or a false answer means the frame refused, so the sequence goes to
                // Failed without creating anything.
                if (!context.ExecutionResult.IsSuccessful() || !context.ExecutionResult.ToBoolean())
                {
                    state.Error = new CannotExecuteFunctionException("The frame did not open the user interface of the function.");
                    goto Failed;
                }
            }
            // Waits at position 1 again until both the frame's answer and the initialization have
            // arrived.
            if (!state.InitializeReceived || !state.FrameResponseReceived)
            {
                context.Yield();
                if (context.WaitForResponse(1)) goto EndOfFunction;
                context.BreakAfterYield = true;
                goto AfterWaitingPosition1;
            }
            // Removed once the initialization has been matched, so a later initialization with the
            // same function id is not routed here.
            _pendingOpenActiveXControlFunctionIds.Remove(state.FdtFunctionId);
            // The control-module handle given back is this sequence's identifier, so the proxy's
            // Open request resumes this sequence.
            AnswerInitialize(state.NestedCallIdentifier, state.NestedCall, new object[] { context.RequestIdentifier, state.FunctionId.ModuleName });
            //EXECUTION POINT 2
            context.Yield();
            if (context.WaitForResponse(2)) goto EndOfFunction;
            context.BreakAfterYield = true;

        AfterWaitingPosition2:
            if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
            Control control;
            string remotingChannelUrl;
            parseOpenControlRequest(state.InvokeId, context.ExecutionResult, out control, out state.OpenCallIdentifier, out state.OpenCall, out remotingChannelUrl);
            // The handle is built from the invoke id alone; an internally started function has no
            // external handle.
            state.HandleInternal = new FdtFunctionInstanceHandle(state.InvokeId);
            state.FunctionInstance = new FunctionInstance(state.HandleInternal);
            _runningFunctions.Add(state.InvokeId, state.FunctionInstance);
            _guiFunctionServiceConnectors[state.InvokeId] = state.ServiceConnector;
            Sequence_CreateControlModule(context.NewChild(), state.FunctionId, control, state.FunctionInstance, state.FunctionParameters, remotingChannelUrl);
            //EXECUTION POINT 3
            context.Yield();
            if (context.WaitForResponse(3)) goto EndOfFunction;
            context.BreakAfterYield = true;

        AfterWaitingPosition3:
            if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
            state.IsSuccess = context.ExecutionResult.IsSuccessful();
            state.Error = context.ExecutionResult.ResponseCode;
            if (!state.IsSuccess)
            {
                _runningFunctions.Remove(state.InvokeId);
                _guiFunctionServiceConnectors.Remove(state.InvokeId);
            }
            // As in the external sequence, the creation outcome goes in the boolean payload under
            // a Success code.
            _fdtOutgoingCallAdapter.Execute(state.OpenCallIdentifier, state.OpenCall.CreateResponse(BrinoLinException.Success, state.IsSuccess));
            // Skips Failed, because the pending id was already removed after the initialization
            // matched.
            goto Respond;

        // Reached only from the frame's refusal, before the pending id was removed.
        Failed:
            _pendingOpenActiveXControlFunctionIds.Remove(state.FdtFunctionId);

        // The requester is always answered: with Success and the handle on success, or with the
        // error and a null handle if the frame refused.
        Respond:
            state.ServiceConnector.Execute(callIdentifier, createResponse(call,
                new FunctionExecutionClientData.InvokeFunctionResponse(callIdentifier, state.Error, state.HandleInternal)));
            Log.Info(this, "Sequence_OpenActiveXControlRequest finished: " + state.Error);
            context.ExecutionState = SequenceContext.SequenceExecutionState.SequenceFinished;
            return;

        EndOfFunction:
            context.PushObject(state);
            context.SequenceParameters[0] = callIdentifier;
            context.SequenceParameters[1] = call;
        }

        #endregion

        #region Sequence_ExternalCloseGUIFunction

        /// <summary>
        /// Handles the proxy's Controls.Close for a GUI function by releasing its control module,
        /// then answers PrepareToRelease with the outcome.
        /// </summary>
        private void Sequence_ExternalCloseGUIFunction_Impl_5F9ABE65(SequenceContext context, int callIdentifier, CallRuntimeInformation call)
        {
            if (context.ExecutionPosition < 0)
                throw new ExecutionNotStartedException();
            context.ExecutionState = SequenceContext.SequenceExecutionState.SequenceInternalState;
            GuiSequenceState state = null;
            if (context.ExecutionPosition != 0)
                state = (GuiSequenceState)context.PopObject();
            if (context.ExecutionPosition > 1) throw new ExecutionFinishedException();
            if (context.ExecutionPosition == 1) goto AfterWaitingPosition1;

            if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
            Log.Info(this, "Sequence_ExternalCloseGUIFunction started.");
            DbC.Require(this, call.DTMStateMachineSignal == InternalSignals.Controls.Close.Request, "Wrong signal found.");
            state = new GuiSequenceState();
            state.InvokeId = GetInvokeIdFromCloseRequest(call);
            state.FunctionInstance = _runningFunctions[state.InvokeId] as FunctionInstance;
            // An invoke id that is not running gets the default PrepareToRelease answer at once,
            // and the sequence finishes without suspending.
            if (state.FunctionInstance == null)
            {
                _fdtOutgoingCallAdapter.Execute(callIdentifier, call.CreateResponse(BrinoLinException.Success, DefaultReturnValues.IDtmActiveXControl.PrepareToRelease));
                context.ExecutionState = SequenceContext.SequenceExecutionState.SequenceFinished;
                return;
            }
            // The instance stays locked to this sequence while its control module is released and
            // is unlocked at position 1 whatever the outcome.
            lockFunctionInstanceForClose(state.FunctionInstance, context.RequestIdentifier);
            // The connector is looked up with "as", so an id without a stored connector passes
            // null to the child.
            Sequence_CloseControlModule(context.NewChild(), _guiFunctionServiceConnectors[state.InvokeId] as ISignalConnector, state.FunctionInstance, true);
            //EXECUTION POINT 1
            context.Yield();
            if (context.WaitForResponse(1)) goto EndOfFunction;
            context.BreakAfterYield = true;

        AfterWaitingPosition1:
            if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
            state.IsSuccess = context.ExecutionResult.IsSuccessful();
            unlockFunctionInstanceForClose(state.FunctionInstance);
            // Only a successful release removes the entries; after a failure the function stays
            // registered.
            if (state.IsSuccess)
            {
                _runningFunctions.Remove(state.InvokeId);
                _guiFunctionServiceConnectors.Remove(state.InvokeId);
            }
            _fdtOutgoingCallAdapter.Execute(callIdentifier, call.CreateResponse(BrinoLinException.Success, new ActiveXPrepareToRelease.Response(state.IsSuccess)));
            // Logs the release child's response code, the same result that decided the answer
            // above.
            Log.Info(this, "Sequence_ExternalCloseGUIFunction finished: " + context.ExecutionResult.ResponseCode);
            context.ExecutionState = SequenceContext.SequenceExecutionState.SequenceFinished;
            return;

        EndOfFunction:
            context.PushObject(state);
            context.SequenceParameters[0] = callIdentifier;
            context.SequenceParameters[1] = call;
        }

        #endregion

        #region Sequence_InternalNestedCloseGUIFunction

        /// <summary>
        /// Child of Sequence_InternalCloseGUIFunction, which asks the frame to close the user
        /// interface: waits for the proxy's PrepareToRelease (Controls.Close, routed here by the
        /// close sequence identifier), or for the parent's error when the frame refused, then
        /// releases the control module and answers the proxy.
        /// </summary>
        private void Sequence_InternalNestedCloseGUIFunction_Impl_52728024(SequenceContext context, ISignalConnector serviceConnector, FunctionInstance functionInstance)
        {
            if (context.ExecutionPosition < 0)
                throw new ExecutionNotStartedException();
            context.ExecutionState = SequenceContext.SequenceExecutionState.SequenceInternalState;
            GuiSequenceState state = null;
            if (context.ExecutionPosition != 0)
                state = (GuiSequenceState)context.PopObject();
            if (context.ExecutionPosition > 2) throw new ExecutionFinishedException();
            if (context.ExecutionPosition == 1) goto AfterWaitingPosition1;
            if (context.ExecutionPosition == 2) goto AfterWaitingPosition2;

            if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
            DbC.RequireParameterNotNull(this, serviceConnector);
            DbC.RequireParameterNotNull(this, functionInstance);
            state = new GuiSequenceState();
            // The invoke id taken from the internal handle is the key used to remove the function
            // once it has been released.
            state.InvokeId = functionInstance.InternalHandle.InvokeId;
            // The lock is held across both waits and released on every path that ends the
            // sequence.
            lockFunctionInstanceForClose(functionInstance, context.RequestIdentifier);
            //EXECUTION POINT 1
            context.Yield();
            if (context.WaitForResponse(1)) goto EndOfFunction;
            context.BreakAfterYield = true;

        AfterWaitingPosition1:
            if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
            // A failed result or any message other than the forwarded Close pair ends the sequence
            // with that error and unlocks the instance without answering the proxy.
            if (!context.ExecutionResult.IsSuccessful() || !IsNestedOrControlRequest(context.ExecutionResult))
            {
                state.Error = context.ExecutionResult.ResponseCode;
                unlockFunctionInstanceForClose(functionInstance);
                // The result goes to the parent sequence, which waits for this child.
                context.SetSequenceResult(state.Error, false);
                context.ExecutionState = SequenceContext.SequenceExecutionState.SequenceFinished;
                return;
            }
            object[] parameters = (object[])context.ExecutionResult.ResponseParameters;
            state.CloseCallIdentifier = (int)parameters[0];
            state.CloseCall = (CallRuntimeInformation)parameters[1];
            // The release result comes back at position 2.
            Sequence_CloseControlModule(context.NewChild(), serviceConnector, functionInstance, false);
            //EXECUTION POINT 2
            context.Yield();
            if (context.WaitForResponse(2)) goto EndOfFunction;
            context.BreakAfterYield = true;

        AfterWaitingPosition2:
            if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
            state.IsSuccess = context.ExecutionResult.IsSuccessful();
            state.Error = context.ExecutionResult.ResponseCode;
            unlockFunctionInstanceForClose(functionInstance);
            if (state.IsSuccess)
            {
                _runningFunctions.Remove(state.InvokeId);
                _guiFunctionServiceConnectors.Remove(state.InvokeId);
            }
            // The proxy's PrepareToRelease is answered only after the release has finished, with
            // its outcome in the response.
            _fdtOutgoingCallAdapter.Execute(state.CloseCallIdentifier, state.CloseCall.CreateResponse(BrinoLinException.Success, new ActiveXPrepareToRelease.Response(state.IsSuccess)));
            context.SetSequenceResult(state.Error, state.IsSuccess);
            context.ExecutionState = SequenceContext.SequenceExecutionState.SequenceFinished;
            return;

        EndOfFunction:
            context.PushObject(state);
            // Saves the arguments so the sequence resumes with the same connector and instance.
            context.SequenceParameters[0] = serviceConnector;
            context.SequenceParameters[1] = functionInstance;
        }

        #endregion
    }
}

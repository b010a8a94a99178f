/*
 * Runs five resumable sequences between FDT channel calls and the topology services: validating an
 * added child, validating a removed child, forwarding a scan request, cancelling a scan action,
 * and passing a scan result to the frame application. Each public entry stores a proxy as the
 * context's SequenceFunction and hands the context to CoRoutine.ExecuteSequence. The proxy unpacks
 * SequenceParameters and calls the matching _Impl method. An _Impl method runs s_Init on its first
 * pass, sends one asynchronous request and yields, saving its locals on the context's object
 * stack. On the resumed pass it restores those locals, skips s_Init and runs s_Done, which turns
 * ExecutionResult into a response call.
 */
using System;
using System.Diagnostics;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine.Signals;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.FDTOutgoingCallAdapter;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Types;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.AsynchronousExecution.Implementation;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Logging;
using BrinoLin.Services.Extension.Fdt.Topology;
using BrinoLin.Services.Implementation.Clients.Extension.Fdt.Topology.TopologyManagementService;

namespace BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Managers.TopologyManager.StateMachine.ActionLayer
{
    partial class TopologyManagerActionLayer
    {
        /// <summary>
        /// Entered once per pass. ExecutionPosition 0 is a fresh start, and 1 means only s_Done
        /// should run. A negative position throws ExecutionNotStartedException and a position above
        /// 1 throws ExecutionFinishedException. The outcome reaches the FDT caller only through
        /// _FdtOutgoingCallAdapter, never through a return value.
        /// </summary>
        void Sequence_ValidateAddChild_Impl(SequenceContext context, int callIdentifier, CallRuntimeInformation call)
        {
            // These locals get defaults so that the yield path can push them on the first pass,
            // before s_Done has assigned them.
            bool commonResult = default(bool);
            CallRuntimeInformation responseCall = default(CallRuntimeInformation);
            object[] returnValue = default(object[]);

            if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();

            context.ExecutionState = SequenceContext.SequenceExecutionState.Running;

            // Left unassigned here. s_Init sets them on the first pass and the pop block sets them
            // on the resumed pass, so every path that reads them has assigned them first.
            DtmChannel dtmChannel;
            DtmReference dtmReference;
            SequenceContext subContext;

            if (context.ExecutionPosition != 0)
            {
                // The context stack is last-in first-out, so the pops run in the reverse order of
                // the pushes at state_1_Yield: returnValue was pushed last and comes off first. A
                // new local must be added at mirrored positions in both blocks, or each cast here
                // receives the wrong object.
                returnValue = (object[])context.PopObject();
                responseCall = (CallRuntimeInformation)context.PopObject();
                commonResult = (bool)context.PopObject();
                subContext = (SequenceContext)context.PopObject();
                dtmReference = (DtmReference)context.PopObject();
                dtmChannel = (DtmChannel)context.PopObject();
            }

            #region State s_Init
            // Position 1 is the resumed pass and goes straight to s_Done. Any other position
            // reaching this block is either 0 (a start) or beyond the end.
            if (context.ExecutionPosition != 1)
            {
                if (context.ExecutionPosition > 1) throw new ExecutionFinishedException();

              #region breakpoint: Set break point to check adaption state
                if (AutomaticBreakpoints.ProcessAtomaticBreak(context))
                    Debugger.Break();
              #endregion

                #region: TopologyManager.StateMachine.XmlInSourceFormat.SequenceNodes.ctChannelAccess.ctChannelAccess_syn.ValidateAddChild
                {
                  // Preconditions: the call must be a ValidateAddChild request with exactly two
                  // parameters, a DtmChannel first and a DtmReference second. The casts below
                  // depend on that order.
                  DbC.RequireParameterNotNull(this, call);
                  DbC.Require(this, call.DTMStateMachineSignal == FDTSignals.IFdtChannelSubTopology.ValidateAddChild.Request, "ValidateAddChild.Request is expected.");
                  DbC.Require(this, call.DestinationMethodParameters.Length == 2, "Two call parameters are expected");
                  DbC.Require(this, call.DestinationMethodParameters[0] is DtmChannel, "Wrong call parameter DtmChannel.");
                  DbC.Require(this, call.DestinationMethodParameters[1] is DtmReference, "Wrong call parameter DtmReference.");
                  dtmChannel = (DtmChannel)call.DestinationMethodParameters[0];
                  dtmReference = (DtmReference)call.DestinationMethodParameters[1];

                  // The sub-context waits on the topology events service for the response signal
                  // given here, tied to this sequence's RequestIdentifier. It is registered before
                  // ValidateAddChildDtmRequest goes out under the sub-context's own identifier, so
                  // the waiter already exists when the request is sent.
                  subContext = new SequenceContext(SequenceDomainName);
                  _TopologyEventsRequiredService.Sequence_WaitForResponse(subContext, context.RequestIdentifier, CoDIASignals.MainPort.TopologyEventsService.AddChilDtm.Response);
                  _TopologyEventsRequiredService.Server.ValidateAddChildDtmRequest(subContext.RequestIdentifier, null, dtmChannel, dtmReference);

                  // After the yield, WaitForResponse(1) chooses the path. If it returns true, the
                  // code jumps to state_1_Yield, saves its state and returns. If it returns false,
                  // BreakAfterYield is set and execution falls through into s_Done in this same
                  // call.
                  context.Yield();
                } if (context.WaitForResponse(1)) goto state_1_Yield; context.BreakAfterYield = true;
                #endregion
            }
            #endregion


            #region State s_Done
            {
                #region breakpoint: Set break point to check adaption state
                if (AutomaticBreakpoints.ProcessAtomaticBreak(context))
                    Debugger.Break();
                #endregion

                // Success and failure both produce a response. CreateResponse receives only this
                // boolean and sends it back under the callIdentifier passed in at entry. The
                // detailed ResponseCode appears only in the error log.
                commonResult = context.ExecutionResult.IsSuccessful();

                if (commonResult)
                  Log.Info(this, "ValidateAddChild successfull");
                else
                  Log.Error(this, "ValidateAddChild error: " + context.ExecutionResult.ResponseCode);
                responseCall = call.CreateResponse(commonResult);
                _FdtOutgoingCallAdapter.Execute(callIdentifier,responseCall);

            }
            #endregion

            // After Finished is set, the return keeps execution out of the state_1_Yield block,
            // which only the goto reaches.
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
            return;

        // Saves every local that is needed after resuming; this order must be the exact reverse of
        // the pop block at the top. callIdentifier and call go back into SequenceParameters
        // because the proxy reads them from there on the next pass.
        state_1_Yield:
            context.PushObject(dtmChannel);
            context.PushObject(dtmReference);
            context.PushObject(subContext);
            context.PushObject(commonResult);
            context.PushObject(responseCall);
            context.PushObject(returnValue);


            context.SequenceParameters[0] = callIdentifier;
            context.SequenceParameters[1] = call;
        }


        /// <summary>
        /// Fits the context-only SequenceFunction shape by reading callIdentifier from
        /// SequenceParameters[0] and the call from [1]. These are the slots the Impl fills before
        /// it yields, and the casts fail if the slots hold other types.
        /// </summary>
        [SequenceImplementationFoundAttribute]
        void Sequence_ValidateAddChild_Proxy(SequenceContext context)
        {
            var parameters = context.SequenceParameters;
            Sequence_ValidateAddChild_Impl(context, (int)parameters[0], (CallRuntimeInformation)parameters[1]);
        }

        /// <summary>
        /// A null context is replaced by a new SequenceContext. A disposed context is rejected with
        /// ObjectDisposedException, because a finished context cannot be run again. The proxy is
        /// stored as the SequenceFunction before ExecuteSequence receives callIdentifier and call.
        /// </summary>
        public void Sequence_ValidateAddChild(SequenceContext context, 
                                              int callIdentifier,
                                              CallRuntimeInformation call)
        {
          SequenceFunction SequenceProxy = Sequence_ValidateAddChild_Proxy;
          if (context == null)
            context = new SequenceContext();

          if (context.IsDisposed())
            throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");

            context.ContextInformation.SequenceFunction = SequenceProxy;

            CoRoutine.ExecuteSequence(context, 
                                      callIdentifier,
                                      call);
        }

    #region Sequence_ValidateRemoveChild
    /// <summary>
    /// Follows ValidateAddChild step for step. Only the expected request signal, the server method
    /// called in s_Init and the log texts differ; the position rules, the stack order and the
    /// response path are the same.
    /// </summary>
    void Sequence_ValidateRemoveChild_Impl(SequenceContext context, int callIdentifier, CallRuntimeInformation call)
        {
            bool commonResult = default(bool);
            CallRuntimeInformation responseCall = default(CallRuntimeInformation);
            object[] returnValue = default(object[]);

            if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();

            context.ExecutionState = SequenceContext.SequenceExecutionState.Running;

            DtmChannel dtmChannel;
            DtmReference dtmReference;
            SequenceContext subContext;

            if (context.ExecutionPosition != 0)
            {
                // Mirrors the push order at state_1_Yield below: six values, with returnValue
                // first off the stack.
                returnValue = (object[])context.PopObject();
                responseCall = (CallRuntimeInformation)context.PopObject();
                commonResult = (bool)context.PopObject();
                subContext = (SequenceContext)context.PopObject();
                dtmReference = (DtmReference)context.PopObject();
                dtmChannel = (DtmChannel)context.PopObject();
            }

            #region State s_Init
            if (context.ExecutionPosition != 1)
            {
                if (context.ExecutionPosition > 1) throw new ExecutionFinishedException();

                #region breakpoint: Set break point to check adaption state
                if (AutomaticBreakpoints.ProcessAtomaticBreak(context))
                    Debugger.Break();
              #endregion

                #region: TopologyManager.StateMachine.XmlInSourceFormat.SequenceNodes.ctChannelAccess.ctChannelAccess_syn.ValidateRemoveChild
                {
                  // Preconditions: a ValidateRemoveChild request with exactly two parameters, a
                  // DtmChannel and then a DtmReference.
                  DbC.RequireParameterNotNull(this, call);
                  DbC.Require(this, call.DTMStateMachineSignal == FDTSignals.IFdtChannelSubTopology.ValidateRemoveChild.Request, "ValidateRemoveChild.Request is expected.");
                  DbC.Require(this, call.DestinationMethodParameters.Length == 2, "Two call parameters are expected");
                  DbC.Require(this, call.DestinationMethodParameters[0] is DtmChannel, "Wrong call parameter DtmChannel.");
                  DbC.Require(this, call.DestinationMethodParameters[1] is DtmReference, "Wrong call parameter DtmReference.");

                  dtmChannel = (DtmChannel)call.DestinationMethodParameters[0];
                  dtmReference = (DtmReference)call.DestinationMethodParameters[1];

                  // As in ValidateAddChild, the waiter is registered on the sub-context with the
                  // signal passed here before ValidateRemoveChildDtmRequest goes out with the
                  // sub-context's identifier.
                  subContext = new SequenceContext(SequenceDomainName);
                  _TopologyEventsRequiredService.Sequence_WaitForResponse(subContext, context.RequestIdentifier, CoDIASignals.MainPort.TopologyEventsService.AddChilDtm.Response);
                  _TopologyEventsRequiredService.Server.ValidateRemoveChildDtmRequest(subContext.RequestIdentifier, null, dtmChannel, dtmReference);

                  context.Yield();
                } if (context.WaitForResponse(1)) goto state_1_Yield; context.BreakAfterYield = true;
                #endregion
            }
            #endregion

            #region State s_Done
            {
                #region breakpoint: Set break point to check adaption state
                if (AutomaticBreakpoints.ProcessAtomaticBreak(context))
                    Debugger.Break();
                #endregion

                // Only this boolean reaches the FDT caller; the ResponseCode appears only in the
                // error log.
                commonResult = context.ExecutionResult.IsSuccessful();

                if (commonResult)
                  Log.Info(this, "ValidateRemoveChild successfull");
                else
                  Log.Error(this, "ValidateRemoveChild error: " + context.ExecutionResult.ResponseCode);
                responseCall = call.CreateResponse(commonResult);
                _FdtOutgoingCallAdapter.Execute(callIdentifier, responseCall);

            }
            #endregion

            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
            return;

        // Keep these pushes the reverse of the pop block. The two parameters are restored for the
        // proxy's next call.
        state_1_Yield:
            context.PushObject(dtmChannel);
            context.PushObject(dtmReference);
            context.PushObject(subContext);
            context.PushObject(commonResult);
            context.PushObject(responseCall);
            context.PushObject(returnValue);

            context.SequenceParameters[0] = callIdentifier;
            context.SequenceParameters[1] = call;
        }


        /// <summary>
        /// Unpacks slots 0 and 1 in the same way as the other proxies.
        /// </summary>
        [SequenceImplementationFoundAttribute]
        void Sequence_ValidateRemoveChild_Proxy(SequenceContext context)
        {
            var parameters = context.SequenceParameters;
            Sequence_ValidateRemoveChild_Impl(context, (int)parameters[0], (CallRuntimeInformation)parameters[1]);
        }

        /// <summary>
        /// Same start-up rules as Sequence_ValidateAddChild: a null context is replaced and a
        /// disposed one throws.
        /// </summary>
        public void Sequence_ValidateRemoveChild(SequenceContext context,
                                                 int callIdentifier,
                                                 CallRuntimeInformation call)
        {
          SequenceFunction SequenceProxy = Sequence_ValidateRemoveChild_Proxy;
          if (context == null)
            context = new SequenceContext();

          if (context.IsDisposed())
            throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");

            context.ContextInformation.SequenceFunction = SequenceProxy;

            CoRoutine.ExecuteSequence(context,
                                      callIdentifier,
                                      call);
        }
    #endregion

    #region Sequence_IFdtChannelScan_ScanRequest

        /// <summary>
        /// No sub-context is created here. The scan request goes to the scanning service under this
        /// context's own RequestIdentifier, and the sequence then waits at position 1. The invokeId
        /// and request strings are passed on unchanged.
        /// </summary>
        void Sequence_IFdtChannelScan_ScanRequest_Impl(SequenceContext context, int callIdentifier, CallRuntimeInformation call)
        {
            bool commonResult = default(bool);
            CallRuntimeInformation responseCall = default(CallRuntimeInformation);
            object[] returnValue = default(object[]);

            if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();

            context.ExecutionState = SequenceContext.SequenceExecutionState.Running;

            // Saved across the yield together with the three defaulted locals, six values in all,
            // popped in the reverse of their push order.
            DtmChannel dtmChannel; string invokeId; string request;

            if (context.ExecutionPosition != 0)
            {
                returnValue = (object[])context.PopObject();
                responseCall = (CallRuntimeInformation)context.PopObject();
                commonResult = (bool)context.PopObject();
                request = (string)context.PopObject();
                invokeId = (string)context.PopObject();
                dtmChannel = (DtmChannel)context.PopObject();
            }

            #region State s_Init
            if (context.ExecutionPosition != 1)
            {
                if (context.ExecutionPosition > 1) throw new ExecutionFinishedException();

                #region breakpoint: Set break point to check adaption state
                if (AutomaticBreakpoints.ProcessAtomaticBreak(context))
                    Debugger.Break();
                #endregion

                #region

                {
                  // Preconditions: exactly three parameters, a DtmChannel, an invokeId string and
                  // a request string. The 'is string' test is false for null, so a null invokeId
                  // or request fails its check.
                  DbC.RequireParameterNotNull(this, call);
                  DbC.Require(this, call.DTMStateMachineSignal == FDTSignals.IFdtChannelScan.ScanRequest.Request, "IFdtChannelScan.ScanRequest.Request is expected.");
                  DbC.Require(this, call.DestinationMethodParameters.Length == 3, "Three call parameters are expected");
                  DbC.Require(this, call.DestinationMethodParameters[0] is DtmChannel, "Wrong call parameter DtmChannel.");
                  DbC.Require(this, call.DestinationMethodParameters[1] is string, "Wrong call parameter InvokeId.");
                  DbC.Require(this, call.DestinationMethodParameters[2] is string, "Wrong call parameter Request.");
                  dtmChannel = (DtmChannel)call.DestinationMethodParameters[0];
                  invokeId = (string)call.DestinationMethodParameters[1];
                  request = (string)call.DestinationMethodParameters[2];
                  _fdt121ScanningRequiredService.Server.ScanRequestRequest(context.RequestIdentifier, dtmChannel, invokeId, request);
                  context.Yield();
                } if (context.WaitForResponse(1)) goto state_1_Yield; context.BreakAfterYield = true;
                #endregion
            }
            #endregion


            #region State s_Done
            {
                #region breakpoint: Set break point to check adaption state
                if (AutomaticBreakpoints.ProcessAtomaticBreak(context))
                    Debugger.Break();
                #endregion

              #region
              // Same mapping as in the validate sequences: a boolean response for the FDT caller,
              // with the ResponseCode only in the error log.
              commonResult = context.ExecutionResult.IsSuccessful();

              if (commonResult)
                Log.Info(this, "ScanRequestRequest successful");
              else
                Log.Error(this, "ScanRequestRequest error: " + context.ExecutionResult.ResponseCode);
                responseCall = call.CreateResponse(commonResult);
                _FdtOutgoingCallAdapter.Execute(callIdentifier, responseCall);
              #endregion

            }
            #endregion

            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
            return;

        // The push order mirrors the pop block: dtmChannel goes in first and comes out last.
        state_1_Yield:
            context.PushObject(dtmChannel);
            context.PushObject(invokeId);
            context.PushObject(request);
            context.PushObject(commonResult);
            context.PushObject(responseCall);
            context.PushObject(returnValue);

            context.SequenceParameters[0] = callIdentifier;
            context.SequenceParameters[1] = call;
        }


        [SequenceImplementationFoundAttribute]
        void Sequence_IFdtChannelScan_ScanRequest_Proxy(SequenceContext context)
        {
            var parameters = context.SequenceParameters;
            Sequence_IFdtChannelScan_ScanRequest_Impl(context, (int)parameters[0], (CallRuntimeInformation)parameters[1]);
        }

        public void Sequence_IFdtChannelScan_ScanRequest(SequenceContext context, int callIdentifier, CallRuntimeInformation call)
        {
          SequenceFunction SequenceProxy = Sequence_IFdtChannelScan_ScanRequest_Proxy;
          if (context == null)
            context = new SequenceContext();

          if (context.IsDisposed())
            throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");

            context.ContextInformation.SequenceFunction = SequenceProxy;

            CoRoutine.ExecuteSequence(context, callIdentifier, call);
        }
    #endregion

    #region Sequence_IFdtChannelScan_CancelAction

        /// <summary>
        /// Follows the ScanRequest pattern but takes two parameters instead of three. The saved
        /// state is therefore five values rather than six, and the cancel request carries only the
        /// channel and the invokeId.
        /// </summary>
        void Sequence_IFdtChannelScan_CancelAction_Impl(SequenceContext context, int callIdentifier, CallRuntimeInformation call)
        {
            bool commonResult = default(bool);
            CallRuntimeInformation responseCall = default(CallRuntimeInformation);
            object[] returnValue = default(object[]);

            if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();

            context.ExecutionState = SequenceContext.SequenceExecutionState.Running;

            DtmChannel dtmChannel; string invokeId;

            if (context.ExecutionPosition != 0)
            {
                returnValue = (object[])context.PopObject();
                responseCall = (CallRuntimeInformation)context.PopObject();
                commonResult = (bool)context.PopObject();
                invokeId = (string)context.PopObject();
                dtmChannel = (DtmChannel)context.PopObject();
            }

            #region State s_Init
            if (context.ExecutionPosition != 1)
            {
                if (context.ExecutionPosition > 1) throw new ExecutionFinishedException();

                #region breakpoint: Set break point to check adaption state
              if (AutomaticBreakpoints.ProcessAtomaticBreak(context))
                Debugger.Break();
              #endregion

                #region

                {
                  // Preconditions: exactly two parameters, a DtmChannel and a non-null invokeId
                  // string.
                  DbC.RequireParameterNotNull(this, call);
                  DbC.Require(this, call.DTMStateMachineSignal == FDTSignals.IFdtChannelScan.CancelAction.Request, "IFdtChannelScan.CancelAction.Request is expected.");
                  DbC.Require(this, call.DestinationMethodParameters.Length == 2, "Two call parameters are expected");
                  DbC.Require(this, call.DestinationMethodParameters[0] is DtmChannel, "Wrong call parameter DtmChannel.");
                  DbC.Require(this, call.DestinationMethodParameters[1] is string, "Wrong call parameter InvokeId.");
                  dtmChannel = (DtmChannel)call.DestinationMethodParameters[0];
                  invokeId = (string)call.DestinationMethodParameters[1];
                  _fdt121ScanningRequiredService.Server.CancelActionRequest(context.RequestIdentifier, dtmChannel, invokeId);
                  context.Yield();
                } if (context.WaitForResponse(1)) goto state_1_Yield; context.BreakAfterYield = true;
                #endregion
            }
            #endregion


            #region State s_Done
            {
                #region breakpoint: Set break point to check adaption state
                if (AutomaticBreakpoints.ProcessAtomaticBreak(context))
                    Debugger.Break();
                #endregion

                #region
                commonResult = context.ExecutionResult.IsSuccessful();

                if (commonResult)
                    Log.Info(this, "CancelActionRequest successful");
                else
                    Log.Error(this, "CancelActionRequest error: " + context.ExecutionResult.ResponseCode);
                responseCall = call.CreateResponse(commonResult);
                _FdtOutgoingCallAdapter.Execute(callIdentifier, responseCall);
                #endregion

            }
            #endregion

            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
            return;

        // Five pushes, the exact reverse of the five pops at the top; removing or adding one here
        // needs the same change there.
        state_1_Yield:
            context.PushObject(dtmChannel);
            context.PushObject(invokeId);
            context.PushObject(commonResult);
            context.PushObject(responseCall);

            context.PushObject(returnValue);

            context.SequenceParameters[0] = callIdentifier;
            context.SequenceParameters[1] = call;
        }


        [SequenceImplementationFoundAttribute]
        void Sequence_IFdtChannelScan_CancelAction_Proxy(SequenceContext context)
        {
            var parameters = context.SequenceParameters;
            Sequence_IFdtChannelScan_CancelAction_Impl(context, (int)parameters[0], (CallRuntimeInformation)parameters[1]);
        }

        public void Sequence_IFdtChannelScan_CancelAction(SequenceContext context, 
                                                          int callIdentifier, 
                                                          CallRuntimeInformation call)
        {
          SequenceFunction SequenceProxy = Sequence_IFdtChannelScan_CancelAction_Proxy;
          if (context == null)
            context = new SequenceContext();

          if (context.IsDisposed())
            throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");

            context.ContextInformation.SequenceFunction = SequenceProxy;

            CoRoutine.ExecuteSequence(context,
                                      callIdentifier,
                                      call);
        }
    #endregion

    #region Sequence_Action_OnScanResponseRequest

        /// <summary>
        /// Works in the opposite direction to the other sequences. The request comes from a
        /// TopologyManagementProvidedService, and the scan result is passed on to the frame
        /// application callbacks. The answer goes back to that same service instance instead of
        /// through _FdtOutgoingCallAdapter.Execute.
        /// </summary>
        void Sequence_Action_OnScanResponseRequest_Impl(SequenceContext context, int callIdentifier, CallRuntimeInformation call)
        {
            // tmService takes the place of commonResult among the defaulted locals, because s_Done
            // needs it to send the answer.
            TopologyManagementProvidedService tmService = default(TopologyManagementProvidedService);
            CallRuntimeInformation responseCall = default(CallRuntimeInformation);
            object[] returnValue = default(object[]);

            if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();

            context.ExecutionState = SequenceContext.SequenceExecutionState.Running;

            string invokeid; string scanResultXml;

            // Five values, popped in the reverse of the pushes at state_1_Yield: tmService was
            // pushed first and is restored last.
            if (context.ExecutionPosition != 0)
            {
                returnValue = (object[])context.PopObject();
                responseCall = (CallRuntimeInformation)context.PopObject();
                scanResultXml = (string)context.PopObject();
                invokeid = (string)context.PopObject();
                tmService = (TopologyManagementProvidedService)context.PopObject();
            }

            #region State s_Init
            if (context.ExecutionPosition != 1)
            {
                if (context.ExecutionPosition > 1) throw new ExecutionFinishedException();

                #region breakpoint: Set break point to check adaption state
                if (AutomaticBreakpoints.ProcessAtomaticBreak(context))
                    Debugger.Break();
                #endregion

                {
                  // Preconditions: exactly three parameters, the service and then the invokeid and
                  // scanResultXml strings. Because of these checks, the 'as' casts below never
                  // produce null.
                  DbC.RequireParameterNotNull(this, call);
                  DbC.Require(this, call.DTMStateMachineSignal == CoDIASignals.FDTTopologyManagementPort.TopologyManagementService.OnScanResponse.Request, "OnScanResponse.Request is expected.");
                  DbC.Require(this, call.DestinationMethodParameters.Length == 3, "3 call parameters are  expected");
                  DbC.Require(this, call.DestinationMethodParameters[0] is TopologyManagementProvidedService, "Wrong call parameter type (TopologyManagementProvidedService).");
                  DbC.Require(this, call.DestinationMethodParameters[1] is string, "Wrong call parameter type (invokeid).");
                  DbC.Require(this, call.DestinationMethodParameters[2] is string, "Wrong call parameter type (scanResultXml).");
                  tmService = call.DestinationMethodParameters[0] as TopologyManagementProvidedService;
                  invokeid = call.DestinationMethodParameters[1] as string;
                  scanResultXml = call.DestinationMethodParameters[2] as string;
                // invokeid and scanResultXml are passed on unchanged, keyed by this context's
                // RequestIdentifier, before the sequence yields.
                _FdtOutgoingCallAdapter.FrameApplicationCallbacks.OnScanResponse121Request(context.RequestIdentifier, invokeid, scanResultXml);
                  context.Yield();
                } if (context.WaitForResponse(1)) goto state_1_Yield; context.BreakAfterYield = true;
            }
            #endregion

            #region State s_Done
            {
                #region breakpoint: Set break point to check adaption state
              if (AutomaticBreakpoints.ProcessAtomaticBreak(context))
                Debugger.Break();
              #endregion

              // No success test here. ExecutionResult.ResponseCode goes as-is into
              // OnScanResponseResponse together with callIdentifier. Whatever code the frame
              // application call ended with is therefore the code tmService receives, and nothing
              // is logged.
              responseCall = call.CreateResponse(new TopologyManagementClientData.OnScanResponseResponse(callIdentifier, context.ExecutionResult.ResponseCode));
              tmService.Execute(callIdentifier, responseCall);
            }
            #endregion

            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
            return;

        // tmService is pushed first so that it is the last value popped. The order must stay the
        // reverse of the pop block.
        state_1_Yield:
            context.PushObject(tmService);
            context.PushObject(invokeid);
            context.PushObject(scanResultXml);
            context.PushObject(responseCall);
            context.PushObject(returnValue);

            context.SequenceParameters[0] = callIdentifier;
            context.SequenceParameters[1] = call;
        }


        /// <summary>
        /// Reads the same two SequenceParameters slots that the Impl refills before each yield.
        /// </summary>
        [SequenceImplementationFoundAttribute]
        void Sequence_Action_OnScanResponseRequest_Proxy(SequenceContext context)
        {
            var parameters = context.SequenceParameters;
            Sequence_Action_OnScanResponseRequest_Impl(context, (int)parameters[0], (CallRuntimeInformation)parameters[1]);
        }
    #endregion
    }
}

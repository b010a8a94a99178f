/*
 * Runs FDT topology actions as resumable sequences on a SequenceContext. Each public
 * Sequence_Action_ method binds a proxy as the context's sequence function and hands the context,
 * call identifier and call to CoRoutine.ExecuteSequence, and each proxy unpacks SequenceParameters
 * into the matching _Impl method. The create-child and delete-child sequences check a
 * TopologyManagementService request, send a request to the frame application through
 * _FdtOutgoingCallAdapter, and suspend on WaitForResponse. On resume they answer the requesting
 * TopologyManagementProvidedService with a success or error response. The response handlers check
 * the frame's reply and pass its exception and result on through CoRoutine.ContinueSequence under
 * the given call identifier.
 */
using System;
using System.Diagnostics;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine.Signals;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.FDTOutgoingCallAdapter;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Types;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.AsynchronousExecution.Implementation;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Infrastructure.Logging;
using BrinoLin.Services.Extension.Fdt.Topology;
using BrinoLin.Services.Extension.Fdt.Topology.TopologyManagementService;
using BrinoLin.Services.Implementation.Clients.Extension.Fdt.Topology.TopologyManagementService;

namespace BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Managers.TopologyManager.StateMachine.ActionLayer
{
    partial class TopologyManagerActionLayer
    {
        #region ReleaseDtmForSystemTagResponse

        /// <summary>
        /// Public entry point, built the same way as the other Sequence_Action_ methods: a null
        /// context is replaced by a new one, a disposed context is refused, and
        /// CoRoutine.ExecuteSequence then runs whatever sequence function was stored on the
        /// context.
        /// </summary>
        public void Sequence_Action_ReleaseDtmForSystemTagResponse(SequenceContext context, int callIdentifier, CallRuntimeInformation call)
        {
            SequenceFunction sequence = Sequence_Action_ReleaseDtmForSystemTagResponse_Proxy_98F85FC0;
            if (context == null) context = new SequenceContext();
            if (context.IsDisposed()) throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            // The sequence function must be stored before ExecuteSequence, because that is what
            // the coroutine runner invokes with the context.
            context.ContextInformation.SequenceFunction = sequence;
            CoRoutine.ExecuteSequence(context, callIdentifier, call);
        }
        #endregion



        #region GetDtmForSystemTagResponse

        /// <summary>
        /// Single-step sequence: it never yields, so position 0 is the only valid position, and the
        /// reply is handed on in the same call.
        /// </summary>
        private void Sequence_Action_GetDtmForSystemTagResponse_Impl(SequenceContext context, int callIdentifier, CallRuntimeInformation call)
        {
            // A negative position means the runner has not started this context, so running the
            // body would be meaningless.
            if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();
            context.ExecutionState = SequenceContext.SequenceExecutionState.Executing;

            DtmInstance dtm;
            object[] destinationMethodParameters;
            if (context.ExecutionPosition != 0)
            {
                destinationMethodParameters = (object[])context.PopObject();
                dtm = (DtmInstance)context.PopObject();
            }
            // There is no resume point, so any position past 0 ends in ExecutionFinishedException
            // after the stack is read.
            if (context.ExecutionPosition > 0) throw new ExecutionFinishedException();

            // Gives the coroutine diagnostics a chance to stop in the debugger at this step.
            if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();

            #region Precondition

            DbC.RequireParameterNotNull(this,call);
            DbC.Require(this, call.DTMStateMachineSignal == FDTSignals.IFdtTopology.GetDtmForSystemTag.Response, "GetDtmForSystemTag.Response is expected.");
            // Starts as null so that an error reply, whose parameters are not inspected, forwards
            // a null DTM.
            dtm = null;

            // The parameter shape is only checked on a successful reply. On failure the frame's
            // parameters are ignored.
            if (call.Exception.IsSuccess())
            {
                DbC.Require(this, call.DestinationMethodParameters.Length == 1, "Only one call parameter is expected");
                // A null first parameter passes this check on purpose; it is turned into an error
                // just below.
                DbC.Require(this, call.DestinationMethodParameters[0] == null || call.DestinationMethodParameters[0] is DtmInstance, "Wrong call parameter type (expected DtmInstance): " + call.DestinationMethodParameters[0]);

                dtm = call.DestinationMethodParameters[0] as DtmInstance;
            }

            #endregion

            // A success reply with a null DtmInstance is turned into a failure. For example, with
            // Exception success and parameter [0] null, the waiter receives
            // CannotAllocateDtmInstanceException and a null value instead of a successful null.
            if (dtm == null && call.Exception.IsSuccess())
            {
                Log.Warn(this, "Frame returned NULL pointer on GetDtmForSystemTag call", null);
                CoRoutine.ContinueSequence(callIdentifier, new CannotAllocateDtmInstanceException("Frame returned NULL pointer on GetDtmForSystemTag call"), null);
            }
            else
            {
                // Either a real DtmInstance with a success code, or the frame's failure with a
                // null DTM.
                CoRoutine.ContinueSequence(callIdentifier, call.Exception, dtm);
            }

            #region Postcondition
            // Marks the sequence as done so the context is not run again.
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
            #endregion
        }


        /// <summary>
        /// Unpacks the two sequence parameters stored on the context: [0] is the call identifier
        /// and [1] is the call. The types must match what the entry point and any resume store.
        /// </summary>
        [SequenceImplementationFoundAttribute]
        private void Sequence_Action_GetDtmForSystemTagResponse_Proxy(SequenceContext context)
        {
            var parameters = context.SequenceParameters;
            Sequence_Action_GetDtmForSystemTagResponse_Impl(context, (int)parameters[0], (CallRuntimeInformation)parameters[1]);
        }

        public void Sequence_Action_GetDtmForSystemTagResponse(SequenceContext context, int callIdentifier, CallRuntimeInformation call)
        {
            SequenceFunction sequence = Sequence_Action_GetDtmForSystemTagResponse_Proxy;
            if (context == null) context = new SequenceContext();
            if (context.IsDisposed()) throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            context.ContextInformation.SequenceFunction = sequence;
            CoRoutine.ExecuteSequence(context, callIdentifier, call);
        }
        #endregion

        #region CreateChild

        /// <summary>
        /// Two-stage sequence. At position 0 it validates the CreateChildDtm request, asks the
        /// frame to create a child and suspends. At position 1 it reads the execution result and
        /// answers the requester.
        /// </summary>
        private void Sequence_Action_CreateChildDtm_Impl(SequenceContext context, int callIdentifier, CallRuntimeInformation call)
        {
            if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();
            context.ExecutionState = SequenceContext.SequenceExecutionState.Executing;

            DtmChannel        dtmChannel;
            DtmType           dtmType;
            TopologyManagementProvidedService topologyManagementProvidedService = null;
            bool              success = false;
            DtmReference      returnCreateChild = null;
            CallRuntimeInformation returnCall = null;
            CallRuntimeInformation returnCallErr = null;
            object[]                                            destinationMethodParameters = null;
            object[]                                            destinationMethodParameters2 = null;

            // On resume, locals are restored from the context stack in exact reverse of the push
            // order below. Changing one list without the other breaks the casts or swaps values.
            if (context.ExecutionPosition != 0)
            {
                destinationMethodParameters2          =                           (object[])context.PopObject();
                destinationMethodParameters           =                           (object[])context.PopObject();
                returnCallErr                         =    (CallRuntimeInformation)context.PopObject();
                returnCall                            =    (CallRuntimeInformation)context.PopObject();
                returnCreateChild                     =                     (DtmReference)context.PopObject();
                success                               =                              (bool)context.PopObject();
                topologyManagementProvidedService     = (TopologyManagementProvidedService)context.PopObject();
                dtmType                               =                          (DtmType)context.PopObject();
                dtmChannel                            =                        (DtmChannel)context.PopObject();
            }
            // Position 0 runs the request half. Position 1 skips straight to the epilog. Anything
            // above 1 has already finished.
            if (context.ExecutionPosition != 1)
            {
                if (context.ExecutionPosition > 1) throw new ExecutionFinishedException();

                if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();

                #region Precondition
                DbC.RequireParameterNotNull(this, call);
                DbC.Require(this,call.DTMStateMachineSignal == BrinoLinSignals.FDTTopologyManagementPort.TopologyManagementService.CreateChildDtm.Request, "CreateChildDtm.Request is expected.");
                // Expected layout: [0] the service to answer, [1] a NestedCallHandle, which is
                // only type-checked, [2] the DtmChannel, [3] the DtmType. The delete request below
                // uses a different order.
                DbC.Require(this, call.DestinationMethodParameters.Length == 4, "4 call parameters are  expected");
                DbC.Require(this, call.DestinationMethodParameters[0] is TopologyManagementProvidedService, "Wrong call parameter type (TopologyManagementProvidedService).");
                DbC.Require(this, call.DestinationMethodParameters[1] is NestedCallHandle, "Wrong call parameter type (NestedCallHandle).");
                DbC.Require(this, call.DestinationMethodParameters[2] is DtmChannel, "Wrong call parameter type (DtmChannel).");
                DbC.Require(this, call.DestinationMethodParameters[3] is DtmType, "Wrong call parameter type (DtmType).");
                dtmChannel = (DtmChannel)call.DestinationMethodParameters[2];
                dtmType    = (DtmType)call.DestinationMethodParameters[3];
                // The service is kept so the response can be sent to it after the sequence
                // resumes.
                topologyManagementProvidedService = (TopologyManagementProvidedService)call.DestinationMethodParameters[0];
                #endregion

                // The frame request carries context.RequestIdentifier, so its answer can be
                // matched back to this context.
                _FdtOutgoingCallAdapter.FrameApplicationCallbacks.CreateChildRequest(null, context.RequestIdentifier, dtmType, dtmChannel);
                context.Yield();
                // When WaitForResponse(1) returns true, the sequence suspends. All locals are
                // saved, the call identifier and call are put back into SequenceParameters for the
                // proxy, and the method returns with position 1 to resume at.
                if (context.WaitForResponse(1))
                {
                    context.PushObject(dtmChannel);
                    context.PushObject(dtmType);
                    context.PushObject(topologyManagementProvidedService);
                    context.PushObject(success);
                    context.PushObject(returnCreateChild);
                    context.PushObject(returnCall);
                    context.PushObject(returnCallErr);
                    context.PushObject(destinationMethodParameters);
                    context.PushObject(destinationMethodParameters2);
                    // The proxy reads these two slots when it re-enters the sequence at position
                    // 1.
                    context.SequenceParameters[0] = callIdentifier;
                    context.SequenceParameters[1] = call;
                    return;
                }
                // When no wait is needed, execution falls through to the epilog in this same call,
                // with BreakAfterYield set on the context.
                context.BreakAfterYield = true;
            }
            // Epilog End ======================================================================
            if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();
            // From here, context.ExecutionResult holds the outcome delivered to this sequence
            // while it waited.
            success = context.ExecutionResult.IsSuccessful();
            if (success)
            {
                Log.Info(this, "CreateChildDtm successfull", null);
                // The DtmReference is read from the result only when the result carries response
                // parameters.
                if (context.ExecutionResult.ResponseParameters.Length > 0)
                {
                    DbC.Require(this, context.ExecutionResult.ToObject() is DtmReference, "Return value of CreateChild must be type of DtmReference");
                    returnCreateChild = context.ExecutionResult.ToObject() as DtmReference;
                    // The success response carries the call identifier, BrinoLinException.Success
                    // and the new child reference, and is executed on the service taken from
                    // parameter [0].
                    returnCall = call.CreateResponse(new object[] { new TopologyManagementClientData.CreateChildDtmResponse(callIdentifier, BrinoLinException.Success, returnCreateChild) });
                    topologyManagementProvidedService.Execute(callIdentifier, returnCall);
                }
            }
            else
            {
                Log.Error(this, "CreateChildDtm error: " + context.ExecutionResult.ResponseCode, null);
                // The error response passes the result's ResponseCode directly as the exception,
                // with no reference.
                returnCallErr = call.CreateResponse(new object[] { new TopologyManagementClientData.CreateChildDtmResponse(callIdentifier, context.ExecutionResult.ResponseCode, null) });
                topologyManagementProvidedService.Execute(callIdentifier, returnCallErr);
            }

            #region Postcondition
            // Reached on both paths, so a context is marked finished whether or not the child was
            // created.
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
            #endregion
        }

        /// <summary>
        /// Same unpacking as the other proxies. It is also the path by which the sequence re-enters
        /// at position 1.
        /// </summary>
        [SequenceImplementationFoundAttribute]
        private void Sequence_Action_CreateChildDtm_Proxy(SequenceContext context)
        {
            var parameters = context.SequenceParameters;
            Sequence_Action_CreateChildDtm_Impl(context, (int)parameters[0], (CallRuntimeInformation)parameters[1]);
        }

        /// <summary>
        /// Starts a CreateChildDtm sequence on a fresh or reusable context.
        /// </summary>
        public void Sequence_Action_CreateChildDtm(SequenceContext context, int callIdentifier, CallRuntimeInformation call)
        {
            SequenceFunction sequence = Sequence_Action_CreateChildDtm_Proxy;
            if (context == null) context = new SequenceContext();
            if (context.IsDisposed()) throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            context.ContextInformation.SequenceFunction = sequence;
            CoRoutine.ExecuteSequence(context, callIdentifier, call);
        }
        #endregion


        #region CreateChildResponse
        /// <summary>
        /// Handles the forwarding of 'ICreateChildCallbacks.CreateChildResponse' to the waiting sequence.
        /// </summary>
        private void Sequence_Action_CreateChildResponse_Impl(SequenceContext context, int callIdentifier, CallRuntimeInformation call)
        {
            // Single-step handler for the frame's CreateChild reply. It only forwards the result
            // and never suspends.
            if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();
            context.ExecutionState = SequenceContext.SequenceExecutionState.Executing;

            DtmReference   dtm;
            BrinoLinException       exceptionCode;
            object[]       destinationMethodParameters;
            if (context.ExecutionPosition != 0)
            {
                destinationMethodParameters   =    (object[])context.PopObject();
                exceptionCode                 = (BrinoLinException)context.PopObject();
                dtm                           =  (DtmReference)context.PopObject();
            }
            if (context.ExecutionPosition > 0) throw new ExecutionFinishedException();

            if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                Debugger.Break();

            #region Precondition

            // The call must be a CreateChild.Response signal with at most one parameter. More than
            // one fails the contract.
            DbC.RequireParameterNotNull(this, call);
            DbC.Require(this, call.DTMStateMachineSignal == FDTSignals.IFdtTopology.CreateChild.Response, "CreateChild.Response is expected.");
            DbC.Require(this, (call.DestinationMethodParameters.Length <= 1), "Zero or one call parameters are expected");
            dtm = null;
            // The frame's own exception is the default outcome. It is kept only when exactly one
            // DtmReference parameter is present.
            exceptionCode = call.Exception;
            // With one parameter it must be a DtmReference and is forwarded as is. With zero
            // parameters the outcome becomes UnexpectedFdtErrorException wrapping call.Exception,
            // even when that exception reported success, and the DTM stays null.
            if (call.DestinationMethodParameters.Length == 1)
            {
                DbC.Require(this, call.DestinationMethodParameters[0] is DtmReference, "Wrong call parameter type (expect DtmReference).");
                dtm = (DtmReference)call.DestinationMethodParameters[0];
            }
            else
                exceptionCode = new UnexpectedFdtErrorException("Child DTM could not created!", call.Exception);
            #endregion

            // Passes the exception and reference on under callIdentifier, which is the identifier
            // the waiting sequence is resumed with.
            CoRoutine.ContinueSequence(callIdentifier, exceptionCode, dtm);

            #region Postcondition

            // The handler is done once the result has been forwarded.
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;

            #endregion
        }


        [SequenceImplementationFoundAttribute]
        private void Sequence_Action_CreateChildResponse_Proxy(SequenceContext context)
        {
            var parameters = context.SequenceParameters;
            Sequence_Action_CreateChildResponse_Impl(context, (int)parameters[0], (CallRuntimeInformation)parameters[1]);
        }

        /// <summary>
        /// Starts the CreateChildResponse handler on a fresh or reusable context.
        /// </summary>
        public void Sequence_Action_CreateChildResponse(SequenceContext context, int callIdentifier, CallRuntimeInformation call)
        {
            SequenceFunction sequence = Sequence_Action_CreateChildResponse_Proxy;
            if (context == null) context = new SequenceContext();
            if (context.IsDisposed()) throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            context.ContextInformation.SequenceFunction = sequence;
            CoRoutine.ExecuteSequence(context, callIdentifier, call);
        }
        #endregion


        #region DeleteChild

        /// <summary>
        /// Two-stage sequence like CreateChildDtm. At position 0 it validates the DeleteChildDtm
        /// request and asks the frame to delete the child. At position 1 it answers the requester
        /// with success or the failure code.
        /// </summary>
        private void Sequence_Action_DeleteChildDtm_Impl(SequenceContext context, int callIdentifier, CallRuntimeInformation call)
        {
            if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();
            context.ExecutionState = SequenceContext.SequenceExecutionState.Executing;

            DtmReference      dtm;
            DtmChannel        dtmChannel;
            bool              success = false;
            TopologyManagementProvidedService topologyManagementProvidedService = null;
            CallRuntimeInformation                              returnCallSucc = null;
            CallRuntimeInformation                              returnCallErr = null;
            object[]                                            destinationMethodParameters = null;
            object[]                                            destinationMethodParameters2 = null;
            // Pops in exact reverse of the pushes below: dtm is pushed first, so it is popped
            // last.
            if (context.ExecutionPosition != 0)
            {
                destinationMethodParameters2          =              (object[])context.PopObject();
                destinationMethodParameters           =              (object[])context.PopObject();
                returnCallErr                         = (CallRuntimeInformation)context.PopObject();
                returnCallSucc                        = (CallRuntimeInformation)context.PopObject();
                success                               =                   (bool)context.PopObject();
                topologyManagementProvidedService     = (TopologyManagementProvidedService)context.PopObject();
                dtmChannel                            =             (DtmChannel)context.PopObject();
                dtm                                   =          (DtmReference)context.PopObject();
            }
            if (context.ExecutionPosition != 1)
            {
                if (context.ExecutionPosition > 1) throw new ExecutionFinishedException();

                if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();

                #region Precondition
                DbC.RequireParameterNotNull(this, call);
                DbC.Require(this,call.DTMStateMachineSignal == BrinoLinSignals.FDTTopologyManagementPort.TopologyManagementService.DeleteChildDtm.Request, "DeleteChildDtm.Request is expected.");
                // Expected layout: [0] the service to answer, [1] a NestedCallHandle, which is
                // only type-checked, [2] the DtmReference of the child, [3] the DtmChannel.
                DbC.Require(this,call.DestinationMethodParameters.Length == 4, "4 call parameters are expected");
                DbC.Require(this,call.DestinationMethodParameters[0] is TopologyManagementProvidedService, "Wrong call parameter type (TopologyManagementProvidedService).");
                DbC.Require(this,call.DestinationMethodParameters[1] is NestedCallHandle, "Wrong call parameter type (NestedCallHandle).");
                DbC.Require(this,call.DestinationMethodParameters[2] is DtmReference, "Wrong call parameter type (DtmReference).");
                DbC.Require(this,call.DestinationMethodParameters[3] is DtmChannel, "Wrong call parameter type (DtmChannel).");
                dtm        = (DtmReference)call.DestinationMethodParameters[2];
                dtmChannel = (DtmChannel)call.DestinationMethodParameters[3];
                topologyManagementProvidedService = (TopologyManagementProvidedService)call.DestinationMethodParameters[0];
                #endregion

                // The frame is given the child reference and channel, tagged with this context's
                // request identifier.
                _FdtOutgoingCallAdapter.FrameApplicationCallbacks.DeleteChildRequest(null, context.RequestIdentifier, dtm, dtmChannel);
                context.Yield();
                // When the wait starts, state is saved and the method returns. Otherwise the
                // epilog runs in the same call with BreakAfterYield set.
                if (context.WaitForResponse(1))
                {
                    context.PushObject(dtm);
                    context.PushObject(dtmChannel);
                    context.PushObject(topologyManagementProvidedService);
                    context.PushObject(success);
                    context.PushObject(returnCallSucc);
                    context.PushObject(returnCallErr);
                    context.PushObject(destinationMethodParameters);
                    context.PushObject(destinationMethodParameters2);
                    // Stored so the proxy can re-enter the sequence with the same call identifier
                    // and call at position 1.
                    context.SequenceParameters[0] = callIdentifier;
                    context.SequenceParameters[1] = call;
                    return;
                }
                context.BreakAfterYield = true;
            }
            // Epilog End ======================================================================
            if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();
            // Here success is read with ExecutionResult.ToBoolean(), not with IsSuccessful() as in
            // CreateChildDtm.
            success = context.ExecutionResult.ToBoolean();
            if (success)
            {
                Log.Info(this, "DeleteChildDtm successfull", null);
                // The success response carries only the call identifier and
                // BrinoLinException.Success, since a delete returns no value.
                returnCallSucc = call.CreateResponse(new object[] { new TopologyManagementClientData.DeleteChildDtmResponse(callIdentifier, BrinoLinException.Success) });
                topologyManagementProvidedService.Execute(callIdentifier, returnCallSucc);
            }
            else
            {
                Log.Error(this, "DeleteChildDtm error: " + context.ExecutionResult.ResponseCode, null);
                // The response code is wrapped in a BrinoLinException whose message is the code's
                // own string form.
                returnCallErr = call.CreateResponse(new object[] { new TopologyManagementClientData.DeleteChildDtmResponse(callIdentifier, new BrinoLinException(context.ExecutionResult.ResponseCode.ToString(), context.ExecutionResult.ResponseCode)) });
                // The error response goes to the same service as the success response would.
                topologyManagementProvidedService.Execute(callIdentifier, returnCallErr);
            }

            #region Postcondition
            // Marks the context finished on both the success and the error path.
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
            #endregion
        }

        /// <summary>
        /// Unpacks SequenceParameters into the delete sequence for both the first run and the
        /// resume.
        /// </summary>
        [SequenceImplementationFoundAttribute]
        private void Sequence_Action_DeleteChildDtm_Proxy(SequenceContext context)
        {
            var parameters = context.SequenceParameters;
            Sequence_Action_DeleteChildDtm_Impl(context, (int)parameters[0], (CallRuntimeInformation)parameters[1]);
        }

        /// <summary>
        /// Starts a DeleteChildDtm sequence on a fresh or reusable context.
        /// </summary>
        public void Sequence_Action_DeleteChildDtm(SequenceContext context, int callIdentifier, CallRuntimeInformation call)
        {
            SequenceFunction sequence = Sequence_Action_DeleteChildDtm_Proxy;
            if (context == null) context = new SequenceContext();
            if (context.IsDisposed()) throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            context.ContextInformation.SequenceFunction = sequence;
            CoRoutine.ExecuteSequence(context, callIdentifier, call);
        }
        #endregion
    }
}

using System;
using System.Collections.Generic;
using System.Threading;
using System.Diagnostics;

using BrinoLin.Infrastructure.Logging;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.AsynchronousExecution.Implementation;

using BrinoLin.Services.Extension.Fdt.Topology;
using BrinoLin.Services.Implementation.Clients.Extension.Fdt.Topology.TopologyManagementService;
using static BrinoLin.Services.Implementation.Clients.Extension.Fdt.Topology.TopologyManagementService.TopologyManagementClientData;

using BrinoLin.Components.Hosts.FDT12Host.ExecutionEngineComponents.Types;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Types;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Types.Interfaces;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.FDTOutgoingCallAdapter;

using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine.Signals;
using static BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine.Signals.CoDIASignals;
using static BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine.Signals.CoDIASignals.FDTTopologyManagementPort;

namespace BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Managers.TopologyManager.StateMachine.ActionLayer
{
    ///<summary>
    ///Sequence declaration helper class, this partial class comes with
    /// each starting reference of
    /// PASS managed software system description.
    ///This is the code behind file that will not
    /// be overwritten by code re-generation.
    ///</summary>
    internal partial class TopologyManagerActionLayer
    {
        #region DEFINITION: Action declaration helper class
        /// <summary>
        /// This is the original implementation of a CoRoutine with Yield() and the goto construct.
        /// It can be instrumented, debugged and compiled directly like all other .Net instructions.
        /// All code blows need to be copied into the CoDIA.Infrastructure.AsynchronousExecution.CoIteratorSequenceBase
        /// derived class. The code will compile and debug but normal .net code (without Yield() constructs)
        /// has to be executed with the C.R.O. Tool generated extensions.
        /// </summary>
        private void Sequence_Action_ReleaseDtmInstanceRequest_Impl_57AB0CBA(SequenceContext context, int callIdentifier, CallRuntimeInformation call)
        {
            // Each Impl method is re-entered from the top after a wait. ExecutionPosition 0 means
            // first entry, 1 means resumed after the single wait point, and a negative value means
            // the sequence was never started through ExecutionSequence.
            if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();
            context.ExecutionState = SequenceContext.SequenceExecutionState.Executing;
            NestedHandleObject nestedHandle;
            HostNestedCallHandle nestedCallHandle;
            DtmInstance dtmInstanceToken;
            TopologyManagementProvidedService topologyManagementProvidedService = null;
            bool success = false;
            CallRuntimeInformation response = null;
            object[] callParameter = null;
            // On resume the locals are restored from the context stack in the reverse of the order
            // in which they were pushed at _setNextExecution. Adding, removing or reordering a
            // local needs the matching change in both places, or the casts here fail.
            if (context.ExecutionPosition != 0)
            {
                callParameter = (object[])context.PopObject();
                response = (CallRuntimeInformation)context.PopObject();
                success = (bool)context.PopObject();
                topologyManagementProvidedService = (TopologyManagementProvidedService)context.PopObject();
                dtmInstanceToken = (DtmInstance)context.PopObject();
                nestedCallHandle = (HostNestedCallHandle)context.PopObject();
                nestedHandle = (NestedHandleObject)context.PopObject();
            }
            // Position 1 skips the whole request phase and continues at the result evaluation, so
            // nothing in this block may be needed after the wait except what was pushed.
            if (context.ExecutionPosition != 1)
            {
                // Positions above 1 are never produced by this method, so reaching one means the
                // sequence already ran to its end.
                if (context.ExecutionPosition > 1) throw new ExecutionFinishedException();
                if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();
                DbC.RequireParameterNotNull(this, call);
                DbC.Require(this, call.DTMStateMachineSignal == CoDIASignals.FDTTopologyManagementPort.DtmAccessService.ReleaseDtmInstance.Request, "ReleaseDtmInstance.Request is expected.");
                // Parameter 1 is the nested call handle and is not type-checked. If it is not a
                // HostNestedCallHandle, nestedHandle stays null and the request goes out with a
                // null handle.
                DbC.Require(this, call.DestinationMethodParameters.Length == 3, "3 call parameters are  expected");
                DbC.Require(this, call.DestinationMethodParameters[0] is TopologyManagementProvidedService, "Wrong call parameter type (TopologyManagementProvidedService).");
                DbC.Require(this, call.DestinationMethodParameters[2] is DtmInstance, "Wrong call parameter type (DtmInstance).");
                nestedHandle = null;
                nestedCallHandle = call.DestinationMethodParameters[1] as HostNestedCallHandle;
                if (nestedCallHandle != null) nestedHandle = nestedCallHandle.NestedHandleObject;
                dtmInstanceToken = (DtmInstance)call.DestinationMethodParameters[2];
                topologyManagementProvidedService = (TopologyManagementProvidedService)call.DestinationMethodParameters[0];
                //******** release the DTM
                _FdtOutgoingCallAdapter.FrameApplicationCallbacks.ReleaseDtmForSystemTagRequest(nestedHandle, context.RequestIdentifier, dtmInstanceToken);
                // The request to the frame application must be sent before yielding. The reply
                // arrives asynchronously and is matched through context.RequestIdentifier.
                context.Yield();//BreakPositionIfAsybc();
                // When WaitForResponse(1) reports that the reply is still pending, the state is
                // saved and the method returns. It is re-entered later at position 1. Otherwise
                // execution continues straight into the result evaluation in this same call.
                if (context.WaitForResponse(1)) goto _setNextExecution;
                context.BreakAfterYield = true;
            }
            if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();
            // The release result only selects which log line is written. The response below always
            // carries Success, so a failed release is invisible to the caller.
            success = (bool)context.ExecutionResult.ToBoolean();
            //******* since item release is optional and always returns success we are not evaluating the result ...
            if (success)
            {
                Log.Info(this, "ReleaseDtmForSystemTag successful");
            }
            else
            {
                Log.Error(this, "ReleaseDtmForSystemTag error - ignoring... what should we do???");
            }
            //******* send the genuine response of the request
            response = call.CreateResponse(new ReleaseDtmInstanceResponse(callIdentifier, CoDIAException.Success));
            topologyManagementProvidedService.Execute(callIdentifier, response);
            // The state must be marked Finished before returning, or the sequence counts as still
            // running. A later start with this context then hits the disposed or finished checks.
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
            return;
        // This is the suspension point. Push order is the exact reverse of the pop order at the
        // top. callIdentifier and call are stored back into SequenceParameters because the proxy
        // reads them from there on resume.
        _setNextExecution:
            context.PushObject(nestedHandle);
            context.PushObject(nestedCallHandle);
            context.PushObject(dtmInstanceToken);
            context.PushObject(topologyManagementProvidedService);
            context.PushObject(success);
            context.PushObject(response);
            context.PushObject(callParameter);
            context.SequenceParameters[0] = callIdentifier;
            context.SequenceParameters[1] = call;
            return;// all processes stop here, until next ResumeExecution call
        }
        [SequenceImplementationFound]
        private void Sequence_Action_ReleaseDtmInstanceRequest_Proxy_57AB0CBA(SequenceContext context)
        {
            // The proxy is the delegate that the coroutine engine calls on every entry and resume.
            // It unpacks the two stored sequence parameters; index 0 must be the int
            // callIdentifier and index 1 the call.
            var _args = context.SequenceParameters;
            this.Sequence_Action_ReleaseDtmInstanceRequest_Impl_57AB0CBA(context, (int)_args[0], (CallRuntimeInformation)_args[1]);
        }
        /// <summary>
        /// For performance critical code we suggest to implement asynchronous functions without
        /// usage of the SequenceContext main functions Yield(), WaitUntil() and ResumeExecution()
        /// these functions use Monitor.Wait() and Monitor.Pused() that take a few 100 Micro Seconds
        /// to execute which might be a problem while executing frequently or concurently.
        /// However, there are other helper functions provided by the API that can be used to break
        /// a function without much time consumption, see BreakPositionIfAsybc()
        /// </summary>
        public void Sequence_Action_ReleaseDtmInstanceRequest(BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext context, int callIdentifier, BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Types.CallRuntimeInformation call)
        {
            // A null context starts a fresh sequence. Passing an existing context that is not
            // disposed continues with it. A disposed context is rejected because its stack and
            // position can no longer be used.
            if (context == null) context = new SequenceContext();
            if (context.IsDisposed()) throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            // The delegate must be set before ExecuteSequence, which invokes it through the proxy
            // for the first and every later step.
            context.ContextInformation.SequenceFunction = Sequence_Action_ReleaseDtmInstanceRequest_Proxy_57AB0CBA;
            CoRoutine.ExecuteSequence(context, callIdentifier, call);
        }
        /// <summary>
        /// This is the original implementation of a CoRoutine with Yield() and the goto construct.
        /// It can be instrumented, debugged and compiled directly like all other .Net instructions.
        /// All code blows need to be copied into the CoDIA.Infrastructure.AsynchronousExecution.CoIteratorSequenceBase
        /// derived class. The code will compile and debug but normal .net code (without Yield() constructs)
        /// has to be executed with the C.R.O. Tool generated extensions.
        /// </summary>
        private void Sequence_Action_GetCurrentDtm_Impl_F251722E(SequenceContext context, int callIdentifier, CallRuntimeInformation call)
        {
            if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();
            context.ExecutionState = SequenceContext.SequenceExecutionState.Executing;
            ISignalConnector data;
            DtmReference currentDtmReference;
            AsyncResult asyncResult;
            CallRuntimeInformation response;
            object[] callParameter;
            object[] callParameter2;
            // GetCurrentDtm never suspends, so nothing is ever pushed. This restore branch and the
            // position check below are there only to keep the shape of the other sequences. Any
            // position other than 0 ends in ExecutionFinishedException.
            if (context.ExecutionPosition != 0)
            {
                callParameter2 = (object[])context.PopObject();
                callParameter = (object[])context.PopObject();
                response = (CallRuntimeInformation)context.PopObject();
                asyncResult = (AsyncResult)context.PopObject();
                currentDtmReference = (DtmReference)context.PopObject();
                data = (ISignalConnector)context.PopObject();
            }
            if (context.ExecutionPosition > 0) throw new ExecutionFinishedException();
            if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();
            DbC.RequireParameterNotNull(this, call);
            DbC.Require(this, call.DTMStateMachineSignal == CoDIASignals.FDTTopologyManagementPort.TopologyManagementService.GetCurrentDtm.Request, "GetCurrentDtm.Request is expected.");
            // Parameter 1 must be a NestedCallHandle but is not used here. The reply goes back
            // through the ISignalConnector in parameter 0 instead of a
            // TopologyManagementProvidedService.
            DbC.Require(this, call.DestinationMethodParameters.Length == 2, "2 call parameters are  expected");
            DbC.Require(this, call.DestinationMethodParameters[0] is ISignalConnector, "Wrong call parameter type (ISignalConnector).");
            DbC.Require(this, call.DestinationMethodParameters[1] is NestedCallHandle, "Wrong call parameter type (NestedCallHandle).");
            data = (ISignalConnector)call.DestinationMethodParameters[0];
            // The answer comes from the host's own runtime information, so no request goes to the
            // frame application and no wait is needed.
            currentDtmReference = _HostRuntimeInformation.DtmReference;
            //******** prepare response and send it back via service data object
            asyncResult = new AsyncResult(callIdentifier, CoDIAException.Success, currentDtmReference);
            response = call.CreateResponse(asyncResult);
            data.Execute(callIdentifier, response);
            //******** exit the call chain
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        }
        [SequenceImplementationFound]
        private void Sequence_Action_GetCurrentDtm_Proxy_F251722E(SequenceContext context)
        {
            var _args = context.SequenceParameters;
            this.Sequence_Action_GetCurrentDtm_Impl_F251722E(context, (int)_args[0], (CallRuntimeInformation)_args[1]);
        }
        /// <summary>
        /// For performance critical code we suggest to implement asynchronous functions without
        /// usage of the SequenceContext main functions Yield(), WaitUntil() and ResumeExecution()
        /// these functions use Monitor.Wait() and Monitor.Pused() that take a few 100 Micro Seconds
        /// to execute which might be a problem while executing frequently or concurently.
        /// However, there are other helper functions provided by the API that can be used to break
        /// a function without much time consumption, see BreakPositionIfAsybc()
        /// </summary>
        public void Sequence_Action_GetCurrentDtm(BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext context, int callIdentifier, BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Types.CallRuntimeInformation call)
        {
            if (context == null) context = new SequenceContext();
            if (context.IsDisposed()) throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            context.ContextInformation.SequenceFunction = Sequence_Action_GetCurrentDtm_Proxy_F251722E;
            CoRoutine.ExecuteSequence(context, callIdentifier, call);
        }
        /// <summary>
        /// This is the original implementation of a CoRoutine with Yield() and the goto construct.
        /// It can be instrumented, debugged and compiled directly like all other .Net instructions.
        /// All code blows need to be copied into the CoDIA.Infrastructure.AsynchronousExecution.CoIteratorSequenceBase
        /// derived class. The code will compile and debug but normal .net code (without Yield() constructs)
        /// has to be executed with the C.R.O. Tool generated extensions.
        /// </summary>
        private void Sequence_Action_GetDtmTypes_Impl_631170D0(SequenceContext context, int callIdentifier, CallRuntimeInformation call)
        {
            if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();
            context.ExecutionState = SequenceContext.SequenceExecutionState.Executing;
            NestedHandleObject nestedHandle;
            HostNestedCallHandle nestedCallHandle;
            TopologyManagementProvidedService topologyManagementProvidedService = null;
            bool success = false;
            CallRuntimeInformation response = null;
            CallRuntimeInformation response2 = null;
            object[] callParameter = null;
            object[] callParameter2 = null;
            if (context.ExecutionPosition != 0)
            {
                callParameter2 = (object[])context.PopObject();
                callParameter = (object[])context.PopObject();
                response2 = (CallRuntimeInformation)context.PopObject();
                response = (CallRuntimeInformation)context.PopObject();
                success = (bool)context.PopObject();
                topologyManagementProvidedService = (TopologyManagementProvidedService)context.PopObject();
                nestedCallHandle = (HostNestedCallHandle)context.PopObject();
                nestedHandle = (NestedHandleObject)context.PopObject();
            }
            if (context.ExecutionPosition != 1)
            {
                if (context.ExecutionPosition > 1) throw new ExecutionFinishedException();
                if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();
                DbC.RequireParameterNotNull(this, call);
                DbC.Require(this, call.DTMStateMachineSignal == CoDIASignals.FDTTopologyManagementPort.TopologyManagementService.GetDtmTypes.Request, "GetDtmTypes.Request is expected.");
                // Parameter 1 is the nested call handle. When it is not a HostNestedCallHandle the
                // request is sent with a null handle.
                DbC.Require(this, call.DestinationMethodParameters.Length == 2, "2 call parameters are  expected");
                DbC.Require(this, call.DestinationMethodParameters[0] is TopologyManagementProvidedService, "Wrong call parameter type (TopologyManagementProvidedService).");
                nestedHandle = null;
                nestedCallHandle = call.DestinationMethodParameters[1] as HostNestedCallHandle;
                if (nestedCallHandle != null) nestedHandle = nestedCallHandle.NestedHandleObject;
                topologyManagementProvidedService = (TopologyManagementProvidedService)call.DestinationMethodParameters[0];
                //******* invoke DTM Info List by ITopology
                _FdtOutgoingCallAdapter.FrameApplicationCallbacks.GetDtmInfoListRequest(nestedHandle, context.RequestIdentifier);
                context.Yield();//BreakPositionIfAsybc();
                if (context.WaitForResponse(1)) goto _setNextExecution;
                context.BreakAfterYield = true;
            }
            if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();
            // Unlike the release sequence, the result here decides the response content, so a
            // failure is passed on to the caller.
            success = (bool)context.ExecutionResult.IsSuccessful();
            if (success)
            {
                Log.Info(this, "GetDtmTypes successfull");
                //******** send the genuine response of the request
                response = call.CreateResponse(new GetDtmTypesResponse(callIdentifier, CoDIAException.Success, (DtmType[])(object[])context.ExecutionResult.ResponseParameters));
                topologyManagementProvidedService.Execute(callIdentifier, response);
            }
            else
            {
                Log.Error(this, "GetDtmTypes error: " + context.ExecutionResult.ResponseCode);
                //******** send the genuine response of the request
                response2 = call.CreateResponse(new GetDtmTypesResponse(callIdentifier, new CoDIAException(context.ExecutionResult.ResponseCode.ToString()), null));
                topologyManagementProvidedService.Execute(callIdentifier, response2);
            }
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
            return;
        // The push order here mirrors the pop order at the top in reverse. response and response2
        // are both kept even though at most one is ever set.
        _setNextExecution:
            context.PushObject(nestedHandle);
            context.PushObject(nestedCallHandle);
            context.PushObject(topologyManagementProvidedService);
            context.PushObject(success);
            context.PushObject(response);
            context.PushObject(response2);
            context.PushObject(callParameter);
            context.PushObject(callParameter2);
            context.SequenceParameters[0] = callIdentifier;
            context.SequenceParameters[1] = call;
            return;// all processes stop here, until next ResumeExecution call
        }
        [SequenceImplementationFound]
        private void Sequence_Action_GetDtmTypes_Proxy_631170D0(SequenceContext context)
        {
            var _args = context.SequenceParameters;
            this.Sequence_Action_GetDtmTypes_Impl_631170D0(context, (int)_args[0], (CallRuntimeInformation)_args[1]);
        }
        /// <summary>
        /// For performance critical code we suggest to implement asynchronous functions without
        /// usage of the SequenceContext main functions Yield(), WaitUntil() and ResumeExecution()
        /// these functions use Monitor.Wait() and Monitor.Pused() that take a few 100 Micro Seconds
        /// to execute which might be a problem while executing frequently or concurently.
        /// However, there are other helper functions provided by the API that can be used to break
        /// a function without much time consumption, see BreakPositionIfAsybc()
        /// </summary>
        public void Sequence_Action_GetDtmTypes(BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext context, int callIdentifier, BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Types.CallRuntimeInformation call)
        {
            if (context == null) context = new SequenceContext();
            if (context.IsDisposed()) throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            context.ContextInformation.SequenceFunction = Sequence_Action_GetDtmTypes_Proxy_631170D0;
            CoRoutine.ExecuteSequence(context, callIdentifier, call);
        }
        /// <summary>
        /// This is the original implementation of a CoRoutine with Yield() and the goto construct.
        /// It can be instrumented, debugged and compiled directly like all other .Net instructions.
        /// All code blows need to be copied into the CoDIA.Infrastructure.AsynchronousExecution.CoIteratorSequenceBase
        /// derived class. The code will compile and debug but normal .net code (without Yield() constructs)
        /// has to be executed with the C.R.O. Tool generated extensions.
        /// </summary>
        private void Sequence_Action_GetDtmChannels_Impl_C070772E(SequenceContext context, int callIdentifier, CallRuntimeInformation call)
        {
            if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();
            context.ExecutionState = SequenceContext.SequenceExecutionState.Executing;
            NestedHandleObject nestedHandle;
            HostNestedCallHandle nestedCallHandle;
            DtmInstance dtmInstanceToken;
            TopologyManagementProvidedService topologyManagementProvidedService = null;
            bool success = false;
            CallRuntimeInformation response = null;
            CallRuntimeInformation response2 = null;
            object[] callParameter = null;
            object[] callParameter2 = null;
            if (context.ExecutionPosition != 0)
            {
                callParameter2 = (object[])context.PopObject();
                callParameter = (object[])context.PopObject();
                response2 = (CallRuntimeInformation)context.PopObject();
                response = (CallRuntimeInformation)context.PopObject();
                success = (bool)context.PopObject();
                topologyManagementProvidedService = (TopologyManagementProvidedService)context.PopObject();
                dtmInstanceToken = (DtmInstance)context.PopObject();
                nestedCallHandle = (HostNestedCallHandle)context.PopObject();
                nestedHandle = (NestedHandleObject)context.PopObject();
            }
            if (context.ExecutionPosition != 1)
            {
                if (context.ExecutionPosition > 1) throw new ExecutionFinishedException();
                if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();
                DbC.RequireParameterNotNull(this, call);
                DbC.Require(this, call.DTMStateMachineSignal == CoDIASignals.FDTTopologyManagementPort.DtmAccessService.GetDtmChannels.Request, "GetDtmChannels.Request is expected.");
                DbC.Require(this, call.DestinationMethodParameters.Length == 3, "3 call parameters are  expected");
                // Index 0 must be a TopologyManagementProvidedService and index 2 a DtmInstance,
                // whatever the type names in the messages say.
                DbC.Require(this, call.DestinationMethodParameters[0] is TopologyManagementProvidedService, "Wrong call parameter type (DtmAccessProvidedService).");
                DbC.Require(this, call.DestinationMethodParameters[2] is DtmInstance, "Wrong call parameter type (DtmReference).");
                nestedHandle = null;
                nestedCallHandle = call.DestinationMethodParameters[1] as HostNestedCallHandle;
                if (nestedCallHandle != null) nestedHandle = nestedCallHandle.NestedHandleObject;
                // The DbC checks above guarantee the types, so these as-casts give the same result
                // as direct casts whenever the contract checks are active.
                dtmInstanceToken = call.DestinationMethodParameters[2] as DtmInstance;
                topologyManagementProvidedService = call.DestinationMethodParameters[0] as TopologyManagementProvidedService;
                //******** invoke DTM GetChannels by DtmCallbacks
                _FdtOutgoingCallAdapter.DtmCallbacks.GetDtmChannelsRequest(nestedHandle, context.RequestIdentifier, dtmInstanceToken);
                context.Yield();//BreakPositionIfAsybc();
                if (context.WaitForResponse(1)) goto _setNextExecution;
                context.BreakAfterYield = true;
            }
            if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();
            success = context.ExecutionResult.IsSuccessful();
            if (success)
            {
                Log.Info(this, "GetDtmChannels successfull");
                //******** send the genuine response of the request
                response = call.CreateResponse(new GetDtmChannelsResponse(callIdentifier, CoDIAException.Success, (DtmChannel[])(object[])context.ExecutionResult.ResponseParameters));
                topologyManagementProvidedService.Execute(callIdentifier, response);
            }
            else
            {
                Log.Error(this, "GetDtmChannels error: " + context.ExecutionResult.ResponseCode);
                //******** send the genuine response of the request
                response2 = call.CreateResponse(new GetDtmChannelsResponse(callIdentifier, new CoDIAException(context.ExecutionResult.ResponseCode.ToString()), null));
                topologyManagementProvidedService.Execute(callIdentifier, response2);
            }
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
            return;
        // The order of this list must stay the reverse of the restore list at the top, including
        // dtmInstanceToken between nestedCallHandle and topologyManagementProvidedService.
        _setNextExecution:
            context.PushObject(nestedHandle);
            context.PushObject(nestedCallHandle);
            context.PushObject(dtmInstanceToken);
            context.PushObject(topologyManagementProvidedService);
            context.PushObject(success);
            context.PushObject(response);
            context.PushObject(response2);
            context.PushObject(callParameter);
            context.PushObject(callParameter2);
            context.SequenceParameters[0] = callIdentifier;
            context.SequenceParameters[1] = call;
            return;// all processes stop here, until next ResumeExecution call
        }
        [SequenceImplementationFound]
        private void Sequence_Action_GetDtmChannels_Proxy_C070772E(SequenceContext context)
        {
            var _args = context.SequenceParameters;
            this.Sequence_Action_GetDtmChannels_Impl_C070772E(context, (int)_args[0], (CallRuntimeInformation)_args[1]);
        }
        /// <summary>
        /// For performance critical code we suggest to implement asynchronous functions without
        /// usage of the SequenceContext main functions Yield(), WaitUntil() and ResumeExecution()
        /// these functions use Monitor.Wait() and Monitor.Pused() that take a few 100 Micro Seconds
        /// to execute which might be a problem while executing frequently or concurently.
        /// However, there are other helper functions provided by the API that can be used to break
        /// a function without much time consumption, see BreakPositionIfAsybc()
        /// </summary>
        public void Sequence_Action_GetDtmChannels(BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext context, int callIdentifier, BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Types.CallRuntimeInformation call)
        {
            if (context == null) context = new SequenceContext();
            if (context.IsDisposed()) throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            context.ContextInformation.SequenceFunction = Sequence_Action_GetDtmChannels_Proxy_C070772E;
            CoRoutine.ExecuteSequence(context, callIdentifier, call);
        }
        #endregion DEFINITION: Action declaration helper class
    }
}

using System;
using System.Diagnostics;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.AsynchronousExecution.Implementation;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Infrastructure.Logging;
using BrinoLin.Services.Extension.Fdt.Topology;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine.Signals;
using BrinoLin.Components.Hosts.FDT12Host.ExecutionEngineComponents.Types;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Types;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Types.Interfaces;
using AutomaticBreakpoints = BrinoLin.Infrastructure.AsynchronousExecution.AutomaticBreakpoints;
using GetParentDtmsResponse = BrinoLin.Services.Implementation.Clients.Extension.Fdt.Topology.TopologyManagementService.TopologyManagementClientData.GetParentDtmsResponse;
using ExecuteDirectResponse = BrinoLin.Services.Implementation.Clients.Extension.Fdt.Topology.TopologyManagementService.TopologyManagementClientData.ExecuteDirectResponse;
using ExecuteIncomingCallResponse = BrinoLin.Services.Implementation.Clients.Extension.Fdt.Topology.DirectExecutionService.DirectExecutionClientData.ExecuteIncomingCallResponse;
using FunctionIsNotSupportedException = BrinoLin.Services.Extension.Fdt.Topology.DirectExecutionService.FunctionIsNotSupportedException;
using ExecuteDirectIncoming = BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine.Signals.SignalParameter.InternalSignals.IDirectExecutionDataContainer.Incoming.ExecuteDirect;
using ExecuteDirectOutgoing = BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine.Signals.SignalParameter.InternalSignals.IDirectExecutionDataContainer.Outgoing.ExecuteDirect;
namespace BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Managers.TopologyManager.StateMachine.ActionLayer
{
internal partial class TopologyManagerActionLayer
{
// Generation of SEQUENCE-PROXY-IMPL-GET-PARENT-DTMS
/// <summary>
/// Sequence Implementation: SEQUENCE-PROXY-IMPL-GET-PARENT-DTMS.
/// <remarks>
/// <para>This is the asynchronous version of method Sequence_Action_GetParentDtms().</para>
/// </remarks>
/// </summary>
    private void Sequence_Action_GetParentDtms_Impl_E7034E9D(SequenceContext context, int callIdentifier, CallRuntimeInformation call)
    {
        // Important: This function contains asynchronous code
        if (context.ExecutionPosition < 0)
            throw new ExecutionNotStartedException();

        context.ExecutionState = SequenceContext.SequenceExecutionState.ExecutionRunning;

        // Sequence Parameters:
        ISignalConnector externalConnection = default(ISignalConnector);
        CallRuntimeInformation externalCallInformation = default(CallRuntimeInformation);
        CallRuntimeInformation externalResponseInformation = default(CallRuntimeInformation);
        object[] externalResponseParameters = default(object[]);
        object[] resultParameters = default(object[]);

        // Sequence Parameter Initialization:
        DtmReference child = default(DtmReference);

        // Proxy Sequence (Impl) Code:

        if (context.ExecutionPosition != 0)
        {
        // Sequence State Recovery:
        resultParameters = (object[])context.PopObject();
        externalResponseParameters = (object[])context.PopObject();
        externalResponseInformation = (CallRuntimeInformation)context.PopObject();
        externalCallInformation = (CallRuntimeInformation)context.PopObject();
        externalConnection = (ISignalConnector)context.PopObject();
        child = (DtmReference)context.PopObject();
        }
        if (context.ExecutionPosition != 1)
        {

        if (context.ExecutionPosition > 1)
            throw new ExecutionFinishedException();

   if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();
   DbC.RequireParameterNotNull((object)this, call);
   DbC.Require((object)this, (object)call.DTMStateMachineSignal == BrinoLinSignals.FDTTopologyManagementPort.TopologyManagementService.GetParentDtms.Request, "GetParentDtms.Request is expected.");
   DbC.Require((object)this, call.DestinationMethodParameters.Length == 3, "3 call parameters are  expected");
   DbC.Require((object)this, (object)(call.DestinationMethodParameters[0] as ISignalConnector) != null, "Wrong call parameter type (ISignalConnector).");
   DbC.Require((object)this, (object)(call.DestinationMethodParameters[1] as NestedCallHandle) != null, "Wrong call parameter type (NestedCallHandle).");
   DbC.Require((object)this, (object)(call.DestinationMethodParameters[2] as DtmReference) != null, "Wrong call parameter type (DtmReference).");
   child = (DtmReference) call.DestinationMethodParameters[2];
   externalConnection = (ISignalConnector) call.DestinationMethodParameters[0];
   _FdtOutgoingCallAdapter.FrameApplicationCallbacks.GetParentNodesRequest((NestedHandleObject) null, context.RequestIdentifier, child);
      context.Yield();
      // Call of Recover Sequence:
      if (context.WaitForResponse(1))
      {
        // Sequence State Persistence:
        context.PushObject(child);
        context.PushObject(externalConnection);
        context.PushObject(externalCallInformation);
        context.PushObject(externalResponseInformation);
        context.PushObject(externalResponseParameters);
        context.PushObject(resultParameters);
        context.SequenceParameters[0] = callIdentifier;
        context.SequenceParameters[1] = call;
        return;
      }
        context.BreakAfterYield = true;
        }
        if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();
   if (context.ExecutionResult.IsSuccessful())
   {
     Log.Info((object) this, "GetParentDtms successful", (Exception) null);
     externalCallInformation = call;
     externalResponseParameters = new object[1]
     {
      (object) new GetParentDtmsResponse(callIdentifier, BrinoLinException.Success, (context.ExecutionResult.ResponseParameters.Length == 0 ? (DtmReference) null : (DtmReference) context.ExecutionResult.ToObject()))
     };
     externalResponseInformation = externalCallInformation.CreateResponse(externalResponseParameters);
     externalConnection.Execute(callIdentifier, externalResponseInformation);
   }
   else
   {
     Log.Error((object) this, "GetParentDtms error: " + (object) context.ExecutionResult.ResponseCode, (Exception) null);
     externalCallInformation = call;
     resultParameters = new object[1]
     {
      (object) new GetParentDtmsResponse(callIdentifier, new BrinoLinException(((object) context.ExecutionResult.ResponseCode).ToString()), (DtmReference) null)
     };
     externalResponseInformation = externalCallInformation.CreateResponse(resultParameters);
     externalConnection.Execute(callIdentifier, externalResponseInformation);
   }
      // Sequence State Finishing:
      context.ExecutionState = SequenceContext.SequenceExecutionState.ExecutionFinished;
    }

    /// <summary>
    /// Sequence Proxy Implementation Function: SEQUENCE-PROXY-IMPL-GET-PARENT-DTMS.
    /// </summary>
    [SequenceImplementationFound]
    private void Sequence_Action_GetParentDtms_Proxy_E7034E9D(SequenceContext context)
    {
        object[] parameters = context.SequenceParameters;
        Sequence_Action_GetParentDtms_Impl_E7034E9D(context, (int)parameters[0], (CallRuntimeInformation)parameters[1]);
    }


    // Public Start Proxy Methods
// Generation of SEQUENCE-PROXY-ASYNC-START-GET-PARENT-DTMS
/// <summary>
/// Asynchronous Sequence Execution Method: SEQUENCE-PROXY-ASYNC-START-GET-PARENT-DTMS.
/// </summary>
    public void Sequence_Action_GetParentDtms(SequenceContext context, int callIdentifier, CallRuntimeInformation call)
    {
        SequenceFunction sequenceFunction = Sequence_Action_GetParentDtms_Proxy_E7034E9D;
        if (context == null)
            context = new SequenceContext();

        if (context.IsDisposed())
            throw new System.ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");

        context.ContextInformation.SequenceFunction = sequenceFunction;
        CoRoutine.ExecuteSequence(context, new object[] { callIdentifier, call });
    }


// Generation of SEQUENCE-PROXY-IMPL-INCOMING-EXECUTE-DIRECT
/// <summary>
/// Sequence Implementation: SEQUENCE-PROXY-IMPL-INCOMING-EXECUTE-DIRECT.
/// <remarks>
/// <para>This is the asynchronous version of method Sequence_IncomingExecuteDirect().</para>
/// </remarks>
/// </summary>
    private void Sequence_IncomingExecuteDirect_Impl_66196BF6(SequenceContext context, int callIdentifier, CallRuntimeInformation call)
    {
        // Important: This function contains asynchronous code
        if (context.ExecutionPosition < 0)
            throw new ExecutionNotStartedException();

        context.ExecutionState = SequenceContext.SequenceExecutionState.ExecutionRunning;

        // Sequence Parameters:
        TopologyManagementProvidedService externalClient = default(TopologyManagementProvidedService);
        NestedHandleObject outgoingCallNestedHandle = default(NestedHandleObject);
        DtmInstance instance = default(DtmInstance);
        string functionName = default(string);
        string[] functionParameters = default(string[]);
        AsyncResult asynchronousResult = default(AsyncResult);
        CallRuntimeInformation childCallInformation = default(CallRuntimeInformation);
        ExecuteDirectOutgoing.Response functionResult = default(ExecuteDirectOutgoing.Response);
        BrinoLinException exception = default(BrinoLinException);
        string functionResultValue = default(string);
        CallRuntimeInformation responseInformation = default(CallRuntimeInformation);
        object[] resultParameters = default(object[]);

        // Proxy Sequence (Impl) Code:

        if (context.ExecutionPosition != 0)
        {
        // Sequence State Recovery:
        resultParameters = (object[])context.PopObject();
        responseInformation = (CallRuntimeInformation)context.PopObject();
        functionResultValue = (string)context.PopObject();
        exception = (BrinoLinException)context.PopObject();
        functionResult = (ExecuteDirectOutgoing.Response)context.PopObject();
        childCallInformation = (CallRuntimeInformation)context.PopObject();
        asynchronousResult = (AsyncResult)context.PopObject();
        functionParameters = (string[])context.PopObject();
        functionName = (string)context.PopObject();
        instance = (DtmInstance)context.PopObject();
        outgoingCallNestedHandle = (NestedHandleObject)context.PopObject();
        externalClient = (TopologyManagementProvidedService)context.PopObject();
        }
        if (context.ExecutionPosition != 1)
        {

        if (context.ExecutionPosition > 1)
            throw new ExecutionFinishedException();

   if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();
   DbC.RequireParameterNotNull((object)this, call);
   DbC.Require((object)this, (object)call.DTMStateMachineSignal == BrinoLinSignals.FDTTopologyManagementPort.DtmAccessService.ExecuteDirect.Request, "ExecuteDirect.Request is expected.");
   DbC.Require((object)this, call.DestinationMethodParameters.Length == 5, "5 call parameters are expected");
   DbC.Require((object)this, (object)(call.DestinationMethodParameters[0] as TopologyManagementProvidedService) != null, "Wrong call parameter type (TopologyManagementProvidedService).");
   DbC.Require((object)this, (object)(call.DestinationMethodParameters[2] as DtmInstance) != null, "Wrong call parameter type (DtmInstance).");
   DbC.Require((object)this, (object)(call.DestinationMethodParameters[3] as string) != null, "Wrong call parameter type (String).");
   DbC.Require((object)this, (object)(call.DestinationMethodParameters[4] as string[]) != null, "Wrong call parameter type (String[]).");
   externalClient = (TopologyManagementProvidedService) call.DestinationMethodParameters[0];
      // Local Call Instruction with Transformation:
   outgoingCallNestedHandle = GetIncomingCallConnection(call);
   instance = (DtmInstance) call.DestinationMethodParameters[2];
   functionName = (string) call.DestinationMethodParameters[3];
   functionParameters = (string[]) call.DestinationMethodParameters[4];
   _FdtOutgoingCallAdapter.DtmCallbacks.ExecuteDirect(outgoingCallNestedHandle, context.RequestIdentifier, instance, functionName, functionParameters);
      context.Yield();
      // Call of Recover Sequence:
      if (context.WaitForResponse(1))
      {
        // Sequence State Persistence:
        context.PushObject(externalClient);
        context.PushObject(outgoingCallNestedHandle);
        context.PushObject(instance);
        context.PushObject(functionName);
        context.PushObject(functionParameters);
        context.PushObject(asynchronousResult);
        context.PushObject(childCallInformation);
        context.PushObject(functionResult);
        context.PushObject(exception);
        context.PushObject(functionResultValue);
        context.PushObject(responseInformation);
        context.PushObject(resultParameters);
        context.SequenceParameters[0] = callIdentifier;
        context.SequenceParameters[1] = call;
        return;
      }
        context.BreakAfterYield = true;
        }
        if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();
   asynchronousResult = context.ExecutionResult.Result;
   childCallInformation = (CallRuntimeInformation) ((object[]) asynchronousResult.ResponseParameters)[0];
   functionResult = (ExecuteDirectOutgoing.Response) childCallInformation.DestinationMethodParameters[0];
   exception = functionResult.Result;
   functionResultValue = functionResult.FunctionResult;
   resultParameters = new object[1]
   {
     new ExecuteDirectResponse(callIdentifier, exception, functionResultValue)
   };
   responseInformation = call.CreateResponse(resultParameters);
   externalClient.Execute(callIdentifier, responseInformation);
      // Sequence State Finishing:
      context.ExecutionState = SequenceContext.SequenceExecutionState.ExecutionFinished;
    }

    /// <summary>
    /// Sequence Proxy Implementation Function: SEQUENCE-PROXY-IMPL-INCOMING-EXECUTE-DIRECT.
    /// </summary>
    [SequenceImplementationFound]
    private void Sequence_IncomingExecuteDirect_Proxy_66196BF6(SequenceContext context)
    {
        object[] parameters = context.SequenceParameters;
        Sequence_IncomingExecuteDirect_Impl_66196BF6(context, (int)parameters[0], (CallRuntimeInformation)parameters[1]);
    }


    // Public Start Proxy Methods
// Generation of SEQUENCE-PROXY-ASYNC-START-INCOMING-EXECUTE-DIRECT
/// <summary>
/// Asynchronous Sequence Execution Method: SEQUENCE-PROXY-ASYNC-START-INCOMING-EXECUTE-DIRECT.
/// </summary>
    public void Sequence_IncomingExecuteDirect(SequenceContext context, int callIdentifier, CallRuntimeInformation call)
    {
        SequenceFunction sequenceFunction = Sequence_IncomingExecuteDirect_Proxy_66196BF6;
        if (context == null)
            context = new SequenceContext();

        if (context.IsDisposed())
            throw new System.ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");

        context.ContextInformation.SequenceFunction = sequenceFunction;
        CoRoutine.ExecuteSequence(context, new object[] { callIdentifier, call });
    }


// Generation of SEQUENCE-BEGIN-SERVER-EXECUTEDIRECT-METHANDLER
/// <summary>
/// Local Event Method: DirectExecution_ExecuteDirect(int Int32, CallRuntimeInformation CallRuntimeInformation).
/// </summary>
public void DirectExecution_ExecuteDirect(int callIdentifier, CallRuntimeInformation call)
{
   SequenceContext context = new SequenceContext(this.SequenceDomainName);
   Sequence_DirectExecution_ExecuteDirect(context, callIdentifier, call);
}

// Generation of SEQUENCE-PROXY-IMPL-DIRECTEXECUTION-EXECUTEDIRECT
/// <summary>
/// Sequence Implementation: SEQUENCE-PROXY-IMPL-DIRECTEXECUTION-EXECUTEDIRECT.
/// <remarks>
/// <para>This is the asynchronous version of method Sequence_DirectExecution_ExecuteDirect().</para>
/// </remarks>
/// </summary>
    private void Sequence_DirectExecution_ExecuteDirect_Impl_E4D92FC6(SequenceContext context, int callIdentifier, CallRuntimeInformation call)
    {
        // Important: This function contains asynchronous code
        if (context.ExecutionPosition < 0)
            throw new ExecutionNotStartedException();

        context.ExecutionState = SequenceContext.SequenceExecutionState.ExecutionRunning;

        // Sequence Parameters:
        ExecuteDirectIncoming.Request request = default(ExecuteDirectIncoming.Request);
        SequenceContext sequenceContext = default(SequenceContext);
        ExecuteIncomingCallResponse response = default(ExecuteIncomingCallResponse);
        BrinoLinException resultCode = default(BrinoLinException);
        string functionResult = default(string);
        ExecuteDirectIncoming.Response executeResponse = default(ExecuteDirectIncoming.Response);
        BrinoLinException exception = default(BrinoLinException);
        ExecuteDirectIncoming.Response executeDirectResponse = default(ExecuteDirectIncoming.Response);
        object[] errorResultParameters = default(object[]);
        object[] resultParameters = default(object[]);

        // Proxy Sequence (Impl) Code:

        if (context.ExecutionPosition != 0)
        {
        // Sequence State Recovery:
        errorResultParameters = (object[])context.PopObject();
        resultParameters = (object[])context.PopObject();
        executeDirectResponse = (ExecuteDirectIncoming.Response)context.PopObject();
        exception = (BrinoLinException)context.PopObject();
        executeResponse = (ExecuteDirectIncoming.Response)context.PopObject();
        functionResult = (string)context.PopObject();
        resultCode = (BrinoLinException)context.PopObject();
        response = (ExecuteIncomingCallResponse)context.PopObject();
        sequenceContext = (SequenceContext)context.PopObject();
        request = (ExecuteDirectIncoming.Request)context.PopObject();
        }
        if (context.ExecutionPosition != 1)
        {

        if (context.ExecutionPosition > 1)
            throw new ExecutionFinishedException();

   if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();
   request = call.DestinationMethodParameters[0] as ExecuteDirectIncoming.Request;
   if (_DirectExecutionRequiredService.Server == null)
   {
     exception = new FunctionIsNotSupportedException("Direct Execution Server is not available");
     executeDirectResponse = new ExecuteDirectIncoming.Response(exception, string.Empty);
     errorResultParameters = new object[1]
     {
      executeDirectResponse
     };
     _FdtOutgoingCallAdapter.Execute(callIdentifier, call.CreateResponse(BrinoLinException.Success, errorResultParameters));
      // Sequence State Finishing:
      context.ExecutionState = SequenceContext.SequenceExecutionState.ExecutionFinished;
      return;
   }
     sequenceContext = new SequenceContext(this.SequenceDomainName);
     _DirectExecutionRequiredService.Sequence_WaitForResponse(sequenceContext, context.RequestIdentifier, BrinoLinSignals.MainPort.DirectExecutionService.ExecuteIncomingCall.Response);
     _DirectExecutionRequiredService.Server.ExecuteIncomingCallRequest(sequenceContext.RequestIdentifier, (NestedCallHandle) new HostNestedCallHandle(call.NestedHandle), request.CallerDtmReference, request.FunctionName, request.FunctionParameters);
      context.Yield();
      // Call of Recover Sequence:
      if (context.WaitForResponse(1))
      {
        // Sequence State Persistence:
        context.PushObject(request);
        context.PushObject(sequenceContext);
        context.PushObject(response);
        context.PushObject(resultCode);
        context.PushObject(functionResult);
        context.PushObject(executeResponse);
        context.PushObject(exception);
        context.PushObject(executeDirectResponse);
        context.PushObject(resultParameters);
        context.PushObject(errorResultParameters);
        context.SequenceParameters[0] = callIdentifier;
        context.SequenceParameters[1] = call;
        return;
      }
        context.BreakAfterYield = true;
        }
        if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();
      response = (ExecuteIncomingCallResponse) context.ExecutionResult.Result;
      resultCode = ((AsyncResult) response).ResponseCode;
     functionResult = response.FunctionResult;
     executeResponse = new ExecuteDirectIncoming.Response(resultCode, functionResult);
     resultParameters = new object[1]
     {
      executeResponse
     };
     _FdtOutgoingCallAdapter.Execute(callIdentifier, call.CreateResponse(BrinoLinException.Success, resultParameters));
      // Sequence State Finishing:
      context.ExecutionState = SequenceContext.SequenceExecutionState.ExecutionFinished;
    }

    /// <summary>
    /// Sequence Proxy Implementation Function: SEQUENCE-PROXY-IMPL-DIRECTEXECUTION-EXECUTEDIRECT.
    /// </summary>
    [SequenceImplementationFound]
    private void Sequence_DirectExecution_ExecuteDirect_Proxy_E4D92FC6(SequenceContext context)
    {
        object[] parameters = context.SequenceParameters;
        Sequence_DirectExecution_ExecuteDirect_Impl_E4D92FC6(context, (int)parameters[0], (CallRuntimeInformation)parameters[1]);
    }


    // Public Start Proxy Methods
// Generation of SEQUENCE-PROXY-ASYNC-START-DIRECTEXECUTION-EXECUTEDIRECT
/// <summary>
/// Asynchronous Sequence Execution Method: SEQUENCE-PROXY-ASYNC-START-DIRECTEXECUTION-EXECUTEDIRECT.
/// </summary>
    public void Sequence_DirectExecution_ExecuteDirect(SequenceContext context, int callIdentifier, CallRuntimeInformation call)
    {
        SequenceFunction sequenceFunction = Sequence_DirectExecution_ExecuteDirect_Proxy_E4D92FC6;
        if (context == null)
            context = new SequenceContext();

        if (context.IsDisposed())
            throw new System.ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");

        context.ContextInformation.SequenceFunction = sequenceFunction;
        CoRoutine.ExecuteSequence(context, new object[] { callIdentifier, call });
    }


// Generation of SEQUENCE-END-SERVER-EXECUTEDIRECT-METHANDLER
    // Private Helper Methods
    private NestedHandleObject GetIncomingCallConnection(CallRuntimeInformation call)
    {
        NestedHandleObject destination = call.NestedHandle;
        HostNestedCallHandle nestedCallHandle = call.DestinationMethodParameters[1] as HostNestedCallHandle;
        if (nestedCallHandle != null)
            destination = nestedCallHandle.NestedHandleObject;
        return destination;
    }
}
}

/*
 * Handles three topology-management requests as resumable sequences: allocating a DTM instance,
 * reading its parameters and writing them. Each public entry method stores its proxy as the
 * context's SequenceFunction, then passes the call identifier and call to
 * CoRoutine.ExecuteSequence. The proxy unpacks those from SequenceParameters and calls the _Impl
 * body. Position 0 checks the call, sends a request through _FdtOutgoingCallAdapter, and either
 * pushes its locals and returns to wait, or jumps straight to case 1. Case 1 reads
 * context.ExecutionResult, sends a matching response through the provided service's Execute, and
 * marks the sequence Finishing.
 */
using BrinoLin.Services;
using BrinoLin.Infrastructure;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.AsynchronousExecution.Implementation;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Infrastructure.Logging;
using BrinoLin.Services.Extension;
using BrinoLin.Services.Extension.Fdt;
using BrinoLin.Services.Extension.Fdt.Topology;
using BrinoLin.Services.Extension.Fdt.Topology.TopologyManagementService;
using BrinoLin.Services.Implementation;
using BrinoLin.Services.Implementation.Clients;
using BrinoLin.Services.Implementation.Clients.Extension.Fdt.Topology.TopologyManagementService;
using static BrinoLin.Services.Implementation.Clients.Extension.Fdt.Topology.TopologyManagementService.TopologyManagementClientData;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Types;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine.Signals;
using BrinoLin.Components.Hosts.FDT12Host.ExecutionEngineComponents.Types;
using AutomaticBreakpoints = BrinoLin.Infrastructure.AsynchronousExecution.AutomaticBreakpoints;


namespace BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Managers.TopologyManager.StateMachine.ActionLayer
{
		partial class TopologyManagerActionLayer
    {
	   /// <summary>
	   /// Runs the allocate-instance request as a resumable sequence: position 0 validates the
	   /// call and asks the frame application for the driver, position 1 turns the outcome into an
	   /// AllocateDtmInstanceResponse on the providing service.
	   /// </summary>
	   public void Sequence_Action_AllocateDtmInstanceRequest_Impl(SequenceContext context, int callIdentifier, CallRuntimeInformation call)
	   {
	   		// Locals start empty on every entry. On resume at position 1 they are refilled from
	   		// the context, because C# locals do not survive the return made while waiting.
	   		TopologyManagementProvidedService topologyManagementProvidedService = null;
	   		DtmReference dtmReference = null;
	   		bool dtmAllocated = false;
	   		// Only positions 0 and 1 are handled here. Any other position leaves the state
	   		// untouched and reaches the default case, which throws.
	   		if (context.ExecutionPosition >= 0 && context.ExecutionPosition <= 1) context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
	   		if (context.ExecutionPosition == 1)
	   		{
	   			// Pops run in the reverse of the order pushed before waiting in case 0 (service,
	   			// then reference), so both sides must change together or these casts fail.
	   			dtmReference = (DtmReference) context.PopObject();
	   			topologyManagementProvidedService = (TopologyManagementProvidedService) context.PopObject();
	   		}
	   		switch (context.ExecutionPosition)
		   {
			   case 0:
				   // ProcessAtomaticBreak decides, per context, whether to stop in an attached
				   // debugger at the start of this step.
				   if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
				   
				   DbC.RequireParameterNotNull(this, call);
				   
				   DbC.Require(this, call.DTMStateMachineSignal == CoDIASignals.FDTTopologyManagementPort.DtmAccessService.AllocateDtmInstance.Request, "AllocateDtmInstance.Request is expected.");
				   
				   // Exactly three arguments are expected: the providing service, an optional
				   // nested call handle and the DTM reference. Only index 0 has its type enforced,
				   // so the direct cast below cannot fail.
				   DbC.Require(this, call.DestinationMethodParameters.Length == 3, "3 call parameters are  expected");
				   DbC.Require(this, call.DestinationMethodParameters[0] is TopologyManagementProvidedService, "Wrong call parameter type (TopologyManagementProvidedService).");
				   
				   //Extract call parameters.
				   NestedHandleObject nestedHandleObject = null;
				   // Index 1 is read with as, so a missing or differently typed handle leaves
				   // nestedHandleObject null instead of throwing.
				   HostNestedCallHandle nestedCallHandle = call.DestinationMethodParameters[1] as HostNestedCallHandle;
				   if(nestedCallHandle != null) nestedHandleObject = nestedCallHandle.NestedHandleObject;
				   topologyManagementProvidedService = (TopologyManagementProvidedService) call.DestinationMethodParameters[0];
				   // Also read with as: anything that is not a DtmReference becomes null and takes
				   // the invalid-reference branch below.
				   dtmReference = call.DestinationMethodParameters[2] as DtmReference;
				   
				   dtmAllocated = false;
				   if(dtmReference != null)
				   {
					   // context.RequestIdentifier goes out with the request; case 1 later reads
					   // the outcome from context.ExecutionResult.
					   _FdtOutgoingCallAdapter.FrameApplicationCallbacks.GetDtmForSystemTagRequest(nestedHandleObject, context.RequestIdentifier, dtmReference);
					   context.Yield();
					   // While the response is pending the locals are saved and the sequence is
					   // resumed later at position 1; otherwise the result is handled right away.
					   if(context.WaitForResponse(1))
					   {
						   context.PushObject(topologyManagementProvidedService);
						   context.PushObject(dtmReference);
						   return;
					   }
					   // The result is already available, so execution continues into case 1
					   // within this same call instead of returning.
					   context.BreakAfterYield = true;
					   goto case 1;
				   }
				   else
				   {
					   // With no reference the frame application is never asked. Case 1 then sees
					   // a null reference, leaves dtmAllocated false and takes the error branch.
					   context.SetSequenceResult(new CannotAllocateDtmInstanceException("Invalid or NULL DTM reference"));
					   goto case 1;
				   }
			   case 1:
				   // dtmReference is null here only on the invalid-reference path, so the outcome
				   // is read only when a request was actually sent.
				   if(dtmReference != null)
				   {
					   if(AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
					   dtmAllocated = context.ExecutionResult.IsSuccessful();
				   }
				   
				   if(dtmAllocated)
				   {
					   Log.Info(this, "AllocateDtmInstance successful");
					   //Send Allocate response
					   if(context.ExecutionResult.ResponseParameters.Length > 0)
					   {
						   // The result object is cast to DtmInstance; a result of any other type
						   // throws here.
						   DtmInstance dtmInstance = (DtmInstance) context.ExecutionResult.ToObject();
						   // A success response carries CoDIAException.Success and the allocated
						   // instance, addressed by the original callIdentifier.
						   CallRuntimeInformation response = call.CreateResponse(new AllocateDtmInstanceResponse(callIdentifier, CoDIAException.Success, dtmInstance));
						   topologyManagementProvidedService.Execute(callIdentifier, response);
					   }
				   }
				   else
				   {
					   Log.Error(this, "AllocateDtmInstance error: " + context.ExecutionResult.ResponseCode);
					   // A failure is reported as a CoDIAException built from the response code's
					   // text, with a null instance.
					   CallRuntimeInformation response = call.CreateResponse(new AllocateDtmInstanceResponse(callIdentifier, new CoDIAException(context.ExecutionResult.ResponseCode.ToString()), null));
					   topologyManagementProvidedService.Execute(callIdentifier, response);
				   }
				   // Finishing is set after the response has been sent on either branch, which
				   // ends this sequence.
				   context.ExecutionState = SequenceContext.SequenceExecutionState.Finishing;
				   break;
			   default:
				   // Positions below 0 mean the sequence never started, and positions above 1
				   // mean it has already run to the end.
				   if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();
				   throw new ExecutionFinishedException();
		   }
	   }

	   // The entry point of the processed body above: CoRoutine.ExecuteSequence runs it through the
	   // proxy, which takes the arguments back from the context's SequenceParameters.
	   [SequenceImplementationFound]
	   private void Sequence_Action_AllocateDtmInstanceRequest_Proxy(SequenceContext context)
	   {
	   	// Indexes must match the argument order of the ExecuteSequence call in the entry method: 0
	   	// is the boxed callIdentifier, 1 is the call.
	   	object[] parameters = context.SequenceParameters;
	   	Sequence_Action_AllocateDtmInstanceRequest_Impl(context, (int)parameters[0], (CallRuntimeInformation)parameters[1]);
	   }

	   public void Sequence_Action_AllocateDtmInstanceRequest(SequenceContext context, int callIdentifier, CallRuntimeInformation call)
	   {
	   	// The proxy is stored on the context before ExecuteSequence receives the two arguments
	   	// that the proxy later reads back.
	   	context.ContextInformation.SequenceFunction = new SequenceFunction(Sequence_Action_AllocateDtmInstanceRequest_Proxy);
	   	CoRoutine.ExecuteSequence(context, callIdentifier, call);
	   }

       
	   /// <summary>
	   /// Follows the same two-position pattern as the allocate sequence. Only the providing
	   /// service is saved across the wait; callIdentifier and call come back through the proxy's
	   /// parameters.
	   /// </summary>
	   public void Sequence_Action_GetDtmParametersRequest_Impl(SequenceContext context, int callIdentifier, CallRuntimeInformation call)
	   {
	   		TopologyManagementProvidedService provisionedTopologyManagementService = null;
	   		if (context.ExecutionPosition >= 0 && context.ExecutionPosition <= 1) context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
	   		// Only the service is pushed before waiting, so a single pop restores it.
	   		if (context.ExecutionPosition == 1) provisionedTopologyManagementService = (TopologyManagementProvidedService) context.PopObject();
	   		switch (context.ExecutionPosition)
		   {
			   case 0:
				   if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) 
				   {
				   		System.Diagnostics.Debugger.Break();
				   }
				   
				   DbC.RequireParameterNotNull(this, call);
				   
				   DbC.Require(this, call.DTMStateMachineSignal == CoDIASignals.FDTTopologyManagementPort.DtmAccessService.GetDtmParameters.Request, "GetDtmParameters.Request is expected.");
				   
				   // Four arguments are expected: service, optional nested handle, DTM instance
				   // and a value-format settings string. Every index except 1 is type-checked, so
				   // the direct casts below cannot fail.
				   DbC.Require(this, call.DestinationMethodParameters.Length == 4, "4 call parameters are expected");
				   DbC.Require(this, call.DestinationMethodParameters[0] is TopologyManagementProvidedService, "Wrong call parameter type (TopologyManagementProvidedService).");
				   DbC.Require(this, call.DestinationMethodParameters[2] is DtmInstance, "Wrong call parameter type (DtmInstance).");
				   DbC.Require(this, call.DestinationMethodParameters[3] is string, "Wrong call parameter type (string).");
				   //Extract call parameters.
				   NestedHandleObject nestedHandleObject = null;
				   HostNestedCallHandle nestedCallGetHandle = call.DestinationMethodParameters[1] as HostNestedCallHandle;
				   if(nestedCallGetHandle != null) nestedHandleObject = nestedCallGetHandle.NestedHandleObject;
				   // The settings string is passed on unchanged with the request.
				   string valueFormatSettings = (string) call.DestinationMethodParameters[3];
				   
				   provisionedTopologyManagementService = (TopologyManagementProvidedService) call.DestinationMethodParameters[0];
				   
				   DtmInstance setDtmInstance = (DtmInstance) call.DestinationMethodParameters[2];
				   
				   // This request goes to DtmCallbacks, unlike allocation, which uses
				   // FrameApplicationCallbacks.
				   _FdtOutgoingCallAdapter.DtmCallbacks.GetDtmParametersRequest(nestedHandleObject, context.RequestIdentifier, setDtmInstance, valueFormatSettings);
				   context.Yield();
					// While the response is pending the service is saved and the sequence resumes
					// at position 1; otherwise the result is processed immediately.
					if(context.WaitForResponse(1))
					{
						context.PushObject(provisionedTopologyManagementService);
						return;
					}
					// The result is already present, so execution falls into case 1 without
					// returning.
					context.BreakAfterYield = true;
					goto case 1;
			   case 1:
				   if(AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
				   // There is no early-failure path here, so case 1 is reached only after a
				   // request was sent and the result is always read.
				   bool getDtmParametersDone = context.ExecutionResult.IsSuccessful();
				   if(getDtmParametersDone)
				   {
					   Log.Info(this, "GetDtmParameters successfull");
					   if(context.ExecutionResult.ResponseParameters.Length > 0)
					   {
					   		// The result object is cast to string and forwarded as the response's
					   		// parameter data.
					   		string dtmParameters = (string) context.ExecutionResult.ToObject();
					   		if(dtmParameters != null)
					   		{
								   CallRuntimeInformation callRuntimeInformation = call.CreateResponse(new GetDtmParametersResponse(callIdentifier, CoDIAException.Success, dtmParameters));
								   provisionedTopologyManagementService.Execute(callIdentifier, callRuntimeInformation);		   
					   		}
				   		   }	
				   }
				   else
				   {
					   Log.Error(this, "GetDtmParameters error: " + context.ExecutionResult.ResponseCode);
					   // On failure the response carries the response code as a CoDIAException and
					   // null parameter data.
					   CallRuntimeInformation response = call.CreateResponse(new GetDtmParametersResponse(callIdentifier, new CoDIAException(context.ExecutionResult.ResponseCode.ToString()), null));
					   provisionedTopologyManagementService.Execute(callIdentifier, response);		   
				   }
				   context.ExecutionState = SequenceContext.SequenceExecutionState.Finishing;
				   break;
			   default:
				   // As in the allocate sequence, positions below 0 or above 1 throw.
				   if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();
				   
				   throw new ExecutionFinishedException();
		   }
	   }

	   // The entry point of the processed body above: CoRoutine.ExecuteSequence runs it through the
	   // proxy, which takes the arguments back from the context's SequenceParameters.
	   [SequenceImplementationFound]
	   private void Sequence_Action_GetDtmParametersRequest_Proxy(SequenceContext context)
	   {
	   	object[] parameters = context.SequenceParameters;
	   	// Same index order as the other proxies: 0 is the boxed callIdentifier, 1 is the call.
	   	Sequence_Action_GetDtmParametersRequest_Impl(context, (int)parameters[0], (CallRuntimeInformation)parameters[1]);
	   }

	   public void Sequence_Action_GetDtmParametersRequest(SequenceContext context, int callIdentifier, CallRuntimeInformation call)
	   {
	   	// The proxy is stored before ExecuteSequence, which receives the arguments the proxy reads
	   	// back.
	   	context.ContextInformation.SequenceFunction = new SequenceFunction(Sequence_Action_GetDtmParametersRequest_Proxy);
	   	CoRoutine.ExecuteSequence(context, callIdentifier, call);
	   }

	   /// <summary>
	   /// Writes parameters with the same two-position pattern. The CoDIAException that the DTM
	   /// returns decides which status goes into the response.
	   /// </summary>
	   public void Sequence_Action_SetDtmParametersRequest_Impl(SequenceContext context, int callIdentifier, CallRuntimeInformation call)
	   {
	   		TopologyManagementProvidedService provisionedTopologyManagementService = null;
	   		if (context.ExecutionPosition >= 0 && context.ExecutionPosition <= 1) context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
	   		// Only the service is pushed before waiting, so one pop restores it.
	   		if (context.ExecutionPosition == 1) provisionedTopologyManagementService = (TopologyManagementProvidedService) context.PopObject();
	   		switch (context.ExecutionPosition)
		   {
			   case 0:
				   if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
				   
				   DbC.RequireParameterNotNull(this, call);
				   
				   DbC.Require(this, call.DTMStateMachineSignal == CoDIASignals.FDTTopologyManagementPort.DtmAccessService.SetDtmParameters.Request, "SetDtmParameters.Request is expected.");
				   
				   // The shape matches the get request, but index 3 holds the parameter data to
				   // write rather than format settings.
				   DbC.Require(this, call.DestinationMethodParameters.Length == 4, "4 call parameters are  expected");
				   DbC.Require(this, call.DestinationMethodParameters[0] is TopologyManagementProvidedService, "Wrong call parameter type (TopologyManagementProvidedService).");
				   DbC.Require(this, call.DestinationMethodParameters[2] is DtmInstance, "Wrong call parameter type (DtmInstance).");
				   DbC.Require(this, call.DestinationMethodParameters[3] is string, "Wrong call parameter type (string).");

				   //Extract call parameters.
				   NestedHandleObject nestedHandleObject = null;
				   HostNestedCallHandle nestedCallHandle = call.DestinationMethodParameters[1] as HostNestedCallHandle;
				   if(nestedCallHandle != null) nestedHandleObject = nestedCallHandle.NestedHandleObject;
				   string dtmParameters = (string) call.DestinationMethodParameters[3];
				   provisionedTopologyManagementService = (TopologyManagementProvidedService) call.DestinationMethodParameters[0];
				   DtmInstance setDtmInstance = (DtmInstance) call.DestinationMethodParameters[2];
				   
				   // The fixed string "FDT" goes in the position that carries the value-format
				   // settings in the get request, followed by the data to write.
				   _FdtOutgoingCallAdapter.DtmCallbacks.SetDtmParametersRequest(nestedHandleObject, context.RequestIdentifier, setDtmInstance, "FDT", dtmParameters);
				   context.Yield();
					if(context.WaitForResponse(1))
					{
						context.PushObject(provisionedTopologyManagementService);
						return;
					}
					// The result is already present, so execution continues into case 1 without
					// returning.
					context.BreakAfterYield = true;
					goto case 1;
			   case 1:
				   if(AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
				   bool setDtmParametersDone = context.ExecutionResult.IsSuccessful();
				   if(setDtmParametersDone)
				   {
					   Log.Info(this, "SetDtmParameters successfull");
					   if(context.ExecutionResult.ResponseParameters.Length > 0)
					   {
					   		// A successful call yields a CoDIAException as its object. Both
					   		// branches echo it in the response, whether it is Success or another
					   		// status.
					   		CoDIAException exception = (CoDIAException) context.ExecutionResult.ToObject();
					   		if(exception == CoDIAException.Success)
							{
								   CallRuntimeInformation callRuntimeInformation = call.CreateResponse(new SetDtmParametersResponse(callIdentifier, CoDIAException.Success));
								   provisionedTopologyManagementService.Execute(callIdentifier, callRuntimeInformation);		   
								   
							}
							else
							{
								   CallRuntimeInformation callRuntimeInformation = call.CreateResponse(new SetDtmParametersResponse(callIdentifier, exception));
								   provisionedTopologyManagementService.Execute(callIdentifier, callRuntimeInformation);		   
							}
				   		}
				   }
				   else
				   {
					   Log.Error(this, "SetDtmParameters error: " + context.ExecutionResult.ResponseCode);
					   // A failed call is reported from the response code instead, as in the other
					   // two sequences.
					   CallRuntimeInformation response = call.CreateResponse(new SetDtmParametersResponse(callIdentifier, new CoDIAException(context.ExecutionResult.ResponseCode.ToString())));
					   provisionedTopologyManagementService.Execute(callIdentifier, response);		   
				   }
				   context.ExecutionState = SequenceContext.SequenceExecutionState.Finishing;
				   break;
			   default:
				   // Positions outside 0 and 1 throw, as in the other two sequences.
				   if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();
				   
				   throw new ExecutionFinishedException();
		   }
	   }

	   // The entry point of the processed body above: CoRoutine.ExecuteSequence runs it through the
	   // proxy, which takes the arguments back from the context's SequenceParameters.
	   [SequenceImplementationFound]
	   private void Sequence_Action_SetDtmParametersRequest_Proxy(SequenceContext context)
	   {
	   	object[] parameters = context.SequenceParameters;
	   	// Index 0 is unboxed to the call identifier and index 1 is cast back to the call.
	   	Sequence_Action_SetDtmParametersRequest_Impl(context, (int)parameters[0], (CallRuntimeInformation)parameters[1]);
	   }

	   public void Sequence_Action_SetDtmParametersRequest(SequenceContext context, int callIdentifier, CallRuntimeInformation call)
	   {
	   	// The proxy is stored before ExecuteSequence starts the sequence with the call identifier
	   	// and call.
	   	context.ContextInformation.SequenceFunction = new SequenceFunction(Sequence_Action_SetDtmParametersRequest_Proxy);
	   	CoRoutine.ExecuteSequence(context, callIdentifier, call);
	   }
	}
}

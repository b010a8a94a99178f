using System;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine.Signals;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.FDTOutgoingCallAdapter;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Types;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.AsynchronousExecution.Implementation;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Infrastructure.Logging;
using BrinoLin.Services.Extension.Fdt.Topology;

namespace BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Managers.TopologyManager.StateMachine.ActionLayer
{
	#region class TopologyManagerActionLayer

	/// <summary>
	/// TopologyManaget - Actionlayer class
	/// </summary>
	internal partial class TopologyManagerActionLayer
	{
		#region member fields

		/// <summary>
		/// TopologyManagerConnector.
		/// </summary>
		readonly TopologyManagerConnector _TopologyManagerConnector;

		/// <summary>
		/// FdtOutgoingCallAdapter.
		/// </summary>
		readonly FdtOutgoingCallAdapterBase _FdtOutgoingCallAdapter;

		/// <summary>
		/// DirectExecutionRequiredService.
		/// </summary>
		readonly DirectExecutionRequiredService _DirectExecutionRequiredService;

		/// <summary>
		/// Fdt121ScanningRequiredService.
		/// </summary>
		readonly Fdt121ScanningRequiredService _fdt121ScanningRequiredService;

		/// <summary>
		/// TopologyEventsRequiredService.
		/// </summary>
		readonly TopologyEventsRequiredService _TopologyEventsRequiredService;

		/// <summary>
		/// Host runtime information.
		/// </summary>
		readonly HostRuntimeInformation _HostRuntimeInformation;

		/// <summary>
		/// Host sequence domain name.
		/// </summary>
		readonly String SequenceDomainName;

		#endregion //member fields

		#region constructor

		/// <summary>
		/// TopologyManaget - Actionlayer class - constructor.
		/// </summary>
		internal TopologyManagerActionLayer(HostRuntimeInformation hostRuntimeInformation, FdtOutgoingCallAdapterBase fdtOutgoingCallAdapter, TopologyManagerConnector topologyManagerConnector, DirectExecutionRequiredService directExecutionRequiredService, TopologyEventsRequiredService topologyEventsRequiredService, Fdt121ScanningRequiredService fdt121ScanningRequiredService)
		{
			DbC.RequireParameterNotNull(this, fdtOutgoingCallAdapter);
			DbC.RequireParameterNotNull(this, topologyManagerConnector);
			DbC.RequireParameterNotNull(this, directExecutionRequiredService);
			DbC.RequireParameterNotNull(this, fdt121ScanningRequiredService);
			_HostRuntimeInformation = hostRuntimeInformation;
			_FdtOutgoingCallAdapter = fdtOutgoingCallAdapter;
			_TopologyManagerConnector = topologyManagerConnector;
			_DirectExecutionRequiredService = directExecutionRequiredService;
			_TopologyEventsRequiredService = topologyEventsRequiredService;
			_fdt121ScanningRequiredService = fdt121ScanningRequiredService; 
			SequenceDomainName = HostSequenceDomainName.GetName(hostRuntimeInformation,"TopologyManager");
		}

		#endregion //constructor

		#region incoming calls and implementation - sequences

		#region IFdtChannelSubTopology.ScanRequest

		/// <summary>
		/// Called from providing object, processes the incoming call - Implementation.
		///
		/// Provided interface: IFdtChannelSubTopology
		/// Providing role name: SubTopologyManager
		/// Providing object: TopologyManager
		/// Incoming call: ScanRequest
		/// </summary>
		void Sequence_IFdtChannelSubTopology_ScanRequest_Impl(SequenceContext context, Int32 callIdentifier, CallRuntimeInformation call)
		{
			// line numbers: 32 - 54 (TopologyManager.sm)
			//   state: ReadyForScanning
			//   state: ScanningDeviceOnline
			//   state: WaitForScanningDeviceOnlineReady
			#region sequence implementation

			if (context.ExecutionPosition < 0)
				throw new ExecutionNotStartedException();
			// Marked as failed before any work so that an exception thrown anywhere below leaves
			// the context in RuntimeException; only the last statement resets it to
			// FinishedWithoutError.
			context.ExecutionState = SequenceContext.SequenceExecutionState.RuntimeException;
			// preserve variables (line: 32)
			CallRuntimeInformation preserved_call = default(CallRuntimeInformation);
			object[] preserved_parameters = default(object[]);
			// Position 0 is the first run and has nothing stored. Any later position is a resume
			// after Yield, so the locals pushed before suspending are read back here.
			if (context.ExecutionPosition != 0)
			{
				// read variables (only on callback sequences) (line: 32)
				preserved_parameters = (object[])context.PopObject();
				// Pops come in reverse order of the pushes further down (parameters pushed last,
				// popped first). Both lists must be changed together.
				preserved_call = (CallRuntimeInformation)context.PopObject();
			}
			// Position 1 means the sequence is resuming after the message box, so the request
			// checks and the message are skipped. Anything above 1 means it has already run to the
			// end.
			if (context.ExecutionPosition != 1)
			{
				//multiple execution until the next context.Yield is prohibited
				if (context.ExecutionPosition > 1)
					throw new ExecutionFinishedException();
				if (AutomaticBreakpoints.ProcessAtomaticBreak(context))
					System.Diagnostics.Debugger.Break();
				// statements (line: 32)
				{
// The caller must pass the channel and an invoke id, in that order. These two parameters are only
// checked here and are not read further on.
DbC.RequireParameterNotNull(this, call);
DbC.Require(this, call.DTMStateMachineSignal == FDTSignals.IFdtChannelSubTopology.ScanRequest.Request, "ScanRequest.Request is expected.");
DbC.Require(this, call.DestinationMethodParameters.Length == 2, "Two call parameters are expected");
DbC.Require(this, call.DestinationMethodParameters[0] is DtmChannel, "Wrong call parameter DtmChannel.");
DbC.Require(this, call.DestinationMethodParameters[1] is string, "Wrong call parameter InvokeId.");
// display message to user
if (_HostRuntimeInformation.FrameApplicationInformation.ApplicationFrameName != "FieldCare")
{
	// Under the one frame application named in the condition no message is shown, and the request
	// is answered at once.
	_FdtOutgoingCallAdapter.InternalCallbacks.ShowErrorMessageRequest
	(
		context.RequestIdentifier,
		_TopologyManagerConnector,
		new BrinoLin.BasicDataTypes.LocalizedStringValue (@"DTMBusinessObject.BrinoLin.DTMBusinessObject", "ScanRequestNotSupportedTitle", @"848e28f5-3797-4847-b065-7b8c736a5e0f", @"FDT ScanRequest is not supported", @"Error message title shown when IFdtSubTopology.ScanRequest is called"), 
		new BrinoLin.BasicDataTypes.LocalizedStringValue (_HostRuntimeInformation.ScanRequestErrorMessage)
	);
	context.Yield();
	// True when the sequence must suspend until the message request is answered. The locals are
	// stored, the call is written back into SequenceParameters for the proxy to read on resume,
	// and the method returns with position 1.
	if (context.WaitForResponse(1))
	{
		#region Store local variables and restore state machine. Generated by RemoteBrinoLin.Tools (ver. 4.2.1.1370) (line: 55)
		//line: 55
		#endregion //Store local variables and restore state machine. Generated by RemoteBrinoLin.Tools (ver. 4.2.1.1370)
		context.PushObject(preserved_call);
		// Pushed in the order call, then parameters, to match the pops near the top of the method.
		context.PushObject(preserved_parameters);
		context.SequenceParameters[0] = callIdentifier;
		context.SequenceParameters[1] = call;
		// Leaves ExecutionState at RuntimeException while suspended. The state is only completed
		// on the resumed run.
		return;
	}
	//force always break after response from diagnostic CoRoutine
	context.BreakAfterYield = true;
}

}
				// after yield (line: 56)
			}
			if (AutomaticBreakpoints.ProcessAtomaticBreak(context))
				System.Diagnostics.Debugger.Break();
				// statements after execution (line: 56)
				{
// The scan is reported as not done (false) while the call result is Success, so the caller gets an
// ordinary answer rather than an error.
preserved_parameters = new object[] { false };
// The response is kept in preserved_call and replaces the incoming call object for the rest of
// this run.
preserved_call = call.CreateResponse(BrinoLinException.Success, preserved_parameters);
//answer
_FdtOutgoingCallAdapter.Execute(callIdentifier, preserved_call);
				}
			//sequence finished
			context.ExecutionState = SequenceContext.SequenceExecutionState.FinishedWithoutError;
			#endregion //sequence implementation
		}

		/// <summary>
		/// Marks the proxy that the coroutine runtime invokes with the context. It unpacks
		/// SequenceParameters in the order built by the public entry method.
		/// </summary>
		[SequenceImplementationFound]
		void Sequence_IFdtChannelSubTopology_ScanRequest_Proxy(SequenceContext context)
		{
			// Pocess the incoming call in SequenceContext and run the corresponding implementation - sequence.
			object[] parameters = context.SequenceParameters;
			// Index 0 is the call identifier and index 1 is the call. This matches both the array
			// built in the public method and the write-back done before suspending.
			this.Sequence_IFdtChannelSubTopology_ScanRequest_Impl(context, (Int32)(parameters[0]), (CallRuntimeInformation)(parameters[1]));
		}

		/// <summary>
		/// IFdtChannelSubTopology::ScanRequest
		/// 
		/// Called from providing object, processes the incoming call.
		///
		/// Provided interface: IFdtChannelSubTopology
		/// Providing role name: SubTopologyManager
		/// Providing object: TopologyManager
		/// Incoming call: ScanRequest
		/// </summary>
		public void Sequence_IFdtChannelSubTopology_ScanRequest(SequenceContext context, Int32 callIdentifier, CallRuntimeInformation call)
		{
			// Public entry point. A null context starts a fresh sequence, while a disposed one is
			// refused because its execution has already ended.
			SequenceFunction sequenceFunction = new SequenceFunction(Sequence_IFdtChannelSubTopology_ScanRequest_Proxy);
			if (context == null)
				context = new SequenceContext();
			if (context.IsDisposed())
				throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
			context.ContextInformation.SequenceFunction = sequenceFunction;
			// The order of this array is what the proxy casts back. It must stay callIdentifier,
			// then call.
			Object[] sequenceParameters = new object[] { callIdentifier, call };
			//CoRoutine Implementation
			CoRoutine.ExecuteSequence(context, sequenceParameters);
			//end
		}

		#endregion //IFdtChannelSubTopology.ScanRequest	
		
		#region Action.ScanRequestResponse

		/// <summary>
		/// Called from providing object, processes the incoming call - Implementation.
		///
		/// Provided interface: Action
		/// Providing role name: Scanning
		/// Providing object: TopologyManager
		/// Incoming call: ScanRequestResponse
		/// </summary>
		void Sequence_Action_ScanRequestResponse_Impl(SequenceContext context, Int32 callIdentifier, CallRuntimeInformation call)
		{
			// line numbers: 71 - 76 (TopologyManager.sm)
			//   state: ScanningDeviceWaitForScanRequestResult
			#region sequence implementation

			if (context.ExecutionPosition < 0)
				throw new ExecutionNotStartedException();
			context.ExecutionState = SequenceContext.SequenceExecutionState.RuntimeException;
			// This sequence never yields, so nothing is stored and the block stays empty. Only
			// position 0 is valid.
			if (context.ExecutionPosition != 0)
			{
			}
			//multiple execution until the next context.Yield is prohibited
			if (context.ExecutionPosition > 0)
				throw new ExecutionFinishedException();
			if (AutomaticBreakpoints.ProcessAtomaticBreak(context))
				System.Diagnostics.Debugger.Break();
			// statements (line: 71)
			{
// Only validates the response, which must carry exactly one bool. Nothing is forwarded or answered
// from here.
DbC.RequireParameterNotNull(this, call);
DbC.Require(this, call.DTMStateMachineSignal == FDTSignals.IFdtChannelSubTopology.ScanRequest.Response, "ScanRequest.Response is expected.");
DbC.Require(this, call.DestinationMethodParameters.Length == 1, "Only one call parameter is expected");
DbC.Require(this, call.DestinationMethodParameters[0] is bool, "Wrong call parameter type (expect bool).");
}
			//sequence finished
			context.ExecutionState = SequenceContext.SequenceExecutionState.FinishedWithoutError;
			#endregion //sequence implementation
		}

		[SequenceImplementationFound]
		void Sequence_Action_ScanRequestResponse_Proxy(SequenceContext context)
		{
			// Pocess the incoming call in SequenceContext and run the corresponding implementation - sequence.
			object[] parameters = context.SequenceParameters;
			// Index 0 is the call identifier and index 1 is the call, as built by the public
			// method below.
			this.Sequence_Action_ScanRequestResponse_Impl(context, (Int32)(parameters[0]), (CallRuntimeInformation)(parameters[1]));
		}

		/// <summary>
		/// Action::ScanRequestResponse
		/// 
		/// Called from providing object, processes the incoming call.
		///
		/// Provided interface: Action
		/// Providing role name: Scanning
		/// Providing object: TopologyManager
		/// Incoming call: ScanRequestResponse
		/// </summary>
		public void Sequence_Action_ScanRequestResponse(SequenceContext context, Int32 callIdentifier, CallRuntimeInformation call)
		{
			// A null context starts a new sequence. A disposed context throws instead of being
			// reused.
			SequenceFunction sequenceFunction = new SequenceFunction(Sequence_Action_ScanRequestResponse_Proxy);
			if (context == null)
				context = new SequenceContext();
			if (context.IsDisposed())
				throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
			context.ContextInformation.SequenceFunction = sequenceFunction;
			Object[] sequenceParameters = new object[] { callIdentifier, call };
			//CoRoutine Implementation
			CoRoutine.ExecuteSequence(context, sequenceParameters);
			//end
		}

		#endregion //Action.ScanRequestResponse

		#region IFdtChannelSubTopology.OnAddChild

		/// <summary>
		/// Called from providing object, processes the incoming call - Implementation.
		///
		/// Provided interface: IFdtChannelSubTopology
		/// Providing role name: SubTopologyManager
		/// Providing object: TopologyManager
		/// Incoming call: OnAddChild
		/// </summary>
		void Sequence_OnAddChild_Impl(SequenceContext context, Int32 callIdentifier, CallRuntimeInformation call)
		{
			// line numbers: 106 - 120 (TopologyManager.sm)
			//   state: ReadyForScanning
			//   state: ScanningDeviceOnline
			//   state: WaitForScanningDeviceOnlineReady
			//   state: ReadyForScanning
			#region sequence implementation

			if (context.ExecutionPosition < 0)
				throw new ExecutionNotStartedException();
			// Starts as RuntimeException so that a throw during the request or the resume is
			// visible in the context state.
			context.ExecutionState = SequenceContext.SequenceExecutionState.RuntimeException;
			// preserve variables (line: 106)
			DtmChannel preserved_dtmChannel = default(DtmChannel);
			DtmReference preserved_dtmReference = default(DtmReference);
			NestedCallHandle preserved_nestedHandle = default(NestedCallHandle);
			SequenceContext preserved_context1 = default(SequenceContext);
			Boolean preserved_successfull2 = default(Boolean);
			// On resume the five locals come back in reverse push order: the success flag first,
			// the channel last.
			if (context.ExecutionPosition != 0)
			{
				// read variables (only on callback sequences) (line: 106)
				preserved_successfull2 = (Boolean)context.PopObject();
				preserved_context1 = (SequenceContext)context.PopObject();
				preserved_nestedHandle = (NestedCallHandle)context.PopObject();
				preserved_dtmReference = (DtmReference)context.PopObject();
				preserved_dtmChannel = (DtmChannel)context.PopObject();
			}
			// Position 1 skips the request and continues with the result from the topology event
			// service.
			if (context.ExecutionPosition != 1)
			{
				//multiple execution until the next context.Yield is prohibited
				if (context.ExecutionPosition > 1)
					throw new ExecutionFinishedException();
				if (AutomaticBreakpoints.ProcessAtomaticBreak(context))
					System.Diagnostics.Debugger.Break();
				// statements (line: 106)
				{
DbC.RequireParameterNotNull(this, call);
DbC.Require(this, call.DTMStateMachineSignal == FDTSignals.IFdtChannelSubTopology.OnAddChild.Request, "OnAddChild.Request is expected.");
DbC.Require(this, call.DestinationMethodParameters.Length == 2, "Two call parameters are expected");
DbC.Require(this, call.DestinationMethodParameters[0] is DtmChannel, "Wrong call parameter DtmChannel.");
DbC.Require(this, call.DestinationMethodParameters[1] is DtmReference, "Wrong call parameter DtmReference.");
// The channel and reference are stored in preserved fields because they must survive the
// suspension.
preserved_dtmChannel = (DtmChannel) call.DestinationMethodParameters[0];
preserved_dtmReference = (DtmReference) call.DestinationMethodParameters[1];
// Wraps the incoming nested handle so the topology event service receives it together with the
// request.
preserved_nestedHandle = new HostNestedCallHandle(call.NestedHandle); 
// A child context in this manager's sequence domain carries its own request identifier for the
// service call.
preserved_context1 = new SequenceContext(SequenceDomainName);
// The wait is registered on the child context, linked to this sequence's request, before the
// request is sent. This way the response cannot arrive before anyone is waiting for it.
_TopologyEventsRequiredService.Sequence_WaitForResponse(preserved_context1,   context.RequestIdentifier, BrinoLinSignals.MainPort.TopologyEventsService.AddChilDtm.Response);
_TopologyEventsRequiredService.Server.AddChildDtmRequest(preserved_context1.RequestIdentifier, preserved_nestedHandle, preserved_dtmChannel, preserved_dtmReference);
context.Yield();
// True when the sequence must suspend until the service answers. The resumed run reads the outcome
// from context.ExecutionResult.
if (context.WaitForResponse(1))
{
	#region Store local variables and restore state machine. Generated by RemoteBrinoLin.Tools (ver. 4.2.1.1370) (line: 121)
	//line: 121
	#endregion //Store local variables and restore state machine. Generated by RemoteBrinoLin.Tools (ver. 4.2.1.1370)
	context.PushObject(preserved_dtmChannel);
	context.PushObject(preserved_dtmReference);
	context.PushObject(preserved_nestedHandle);
	context.PushObject(preserved_context1);
	// The push order (channel, reference, handle, child context, flag) must mirror the pops near
	// the top of the method.
	context.PushObject(preserved_successfull2);
	context.SequenceParameters[0] = callIdentifier;
	context.SequenceParameters[1] = call;
	return;
}
//force always break after response from diagnostic CoRoutine
context.BreakAfterYield = true;
}
				// after yield (line: 121)
			}
			if (AutomaticBreakpoints.ProcessAtomaticBreak(context))
				System.Diagnostics.Debugger.Break();
			// statements after execution (line: 123)
				{
// The result only decides between the info and error log entries. The FDT caller gets the same
// plain response either way.
preserved_successfull2 = context.ExecutionResult.IsSuccessful();
if(preserved_successfull2)
	Log.Info(this, "OnAddChild successfull");
else
	Log.Error(this, "OnAddChild error: " + context.ExecutionResult.ResponseCode);

//answer
_FdtOutgoingCallAdapter.Execute(callIdentifier, call.CreateResponse());
				}
			//sequence finished
			context.ExecutionState = SequenceContext.SequenceExecutionState.FinishedWithoutError;
			#endregion //sequence implementation
		}

		[SequenceImplementationFound]
		void Sequence_OnAddChild_Proxy(SequenceContext context)
		{
			// Pocess the incoming call in SequenceContext and run the corresponding implementation - sequence.
			object[] parameters = context.SequenceParameters;
			// Index 0 is the call identifier and index 1 is the call.
			this.Sequence_OnAddChild_Impl(context, (Int32)(parameters[0]), (CallRuntimeInformation)(parameters[1]));
		}

		/// <summary>
		/// IFdtChannelSubTopology::OnAddChild
		/// 
		/// Called from providing object, processes the incoming call.
		///
		/// Provided interface: IFdtChannelSubTopology
		/// Providing role name: SubTopologyManager
		/// Providing object: TopologyManager
		/// Incoming call: OnAddChild
		/// </summary>
		public void Sequence_OnAddChild(SequenceContext context, Int32 callIdentifier, CallRuntimeInformation call)
		{
			// A null context starts a new sequence. A disposed context throws.
			SequenceFunction sequenceFunction = new SequenceFunction(Sequence_OnAddChild_Proxy);
			if (context == null)
				context = new SequenceContext();
			if (context.IsDisposed())
				throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
			context.ContextInformation.SequenceFunction = sequenceFunction;
			Object[] sequenceParameters = new object[] { callIdentifier, call };
			//CoRoutine Implementation
			CoRoutine.ExecuteSequence(context, sequenceParameters);
			//end
		}

		#endregion //IFdtChannelSubTopology.OnAddChild
		
		#region IFdtEvents.OnChildParameterChanged

		/// <summary>
		/// Called from providing object, processes the incoming call - Implementation.
		///
		/// Provided interface: IFdtEvents
		/// Providing role name: subTopology
		/// Providing object: TopologyManager
		/// Incoming call: OnChildParameterChanged
		/// </summary>
		void Sequence_OnChildParameterChanged_Impl(SequenceContext context, Int32 callIdentifier, CallRuntimeInformation call)
		{
			// line numbers: 137 - 151 (TopologyManager.sm)
			//   state: ReadyForScanning
			//   state: ScanningDeviceOnline
			//   state: WaitForScanningDeviceOnlineReady
			//   state: ReadyForScanning
			#region sequence implementation

			if (context.ExecutionPosition < 0)
				throw new ExecutionNotStartedException();
			// Stays RuntimeException until the answer has been sent on the resumed run.
			context.ExecutionState = SequenceContext.SequenceExecutionState.RuntimeException;
			// preserve variables (line: 137)
			DtmReference preserved_dtmReference = default(DtmReference);
			SequenceContext preserved_context1 = default(SequenceContext);
			Boolean preserved_successfull3 = default(Boolean);
			// Three locals are restored in reverse push order: the flag, then the child context,
			// then the reference.
			if (context.ExecutionPosition != 0)
			{
				// read variables (only on callback sequences) (line: 137)
				preserved_successfull3 = (Boolean)context.PopObject();
				preserved_context1 = (SequenceContext)context.PopObject();
				preserved_dtmReference = (DtmReference)context.PopObject();
			}
			if (context.ExecutionPosition != 1)
			{
				//multiple execution until the next context.Yield is prohibited
				if (context.ExecutionPosition > 1)
					throw new ExecutionFinishedException();
				if (AutomaticBreakpoints.ProcessAtomaticBreak(context))
					System.Diagnostics.Debugger.Break();
				// statements (line: 137)
				{
// Exactly one parameter, the child DtmReference, is required. No channel is passed.
DbC.RequireParameterNotNull(this, call);
DbC.Require(this, call.DTMStateMachineSignal == FDTSignals.IFdtEvents.OnChildParameterChanged.Request, "OnChildParametersChanged.Request is expected.");
DbC.Require(this, call.DestinationMethodParameters.Length == 1, "One call parameters are expected");
DbC.Require(this, call.DestinationMethodParameters[0] is DtmReference, "Wrong call parameter DtmReference.");
preserved_dtmReference = (DtmReference) call.DestinationMethodParameters[0];
// The child context gets its own request identifier, which is used for the service request below.
preserved_context1 = new SequenceContext(SequenceDomainName);
// The wait is registered before the request so that the response is routed back to this sequence.
_TopologyEventsRequiredService.Sequence_WaitForResponse(preserved_context1,   context.RequestIdentifier, BrinoLinSignals.MainPort.TopologyEventsService.AddChilDtm.Response);
// The nested handle argument is passed as null, unlike the add-child path.
_TopologyEventsRequiredService.Server.ChildDtmParametersChangedRequest(preserved_context1.RequestIdentifier, null,preserved_dtmReference);
context.Yield();
// Suspends until the service answers. On resume, position 1 continues below.
if (context.WaitForResponse(1))
{
	#region Store local variables and restore state machine. Generated by RemoteBrinoLin.Tools (ver. 4.2.1.1370) (line: 152)
	//line: 152
	#endregion //Store local variables and restore state machine. Generated by RemoteBrinoLin.Tools (ver. 4.2.1.1370)
	context.PushObject(preserved_dtmReference);
	context.PushObject(preserved_context1);
	// The push order (reference, child context, flag) mirrors the pops near the top of the method.
	context.PushObject(preserved_successfull3);
	context.SequenceParameters[0] = callIdentifier;
	context.SequenceParameters[1] = call;
	return;
}
//force always break after response from diagnostic CoRoutine
context.BreakAfterYield = true;
}
				// after yield (line: 152)
			}
			if (AutomaticBreakpoints.ProcessAtomaticBreak(context))
				System.Diagnostics.Debugger.Break();
			// statements after execution (line: 154)
				{
// The service result is only logged. The caller is answered with a plain response in both cases.
preserved_successfull3 = context.ExecutionResult.IsSuccessful();
if(preserved_successfull3)
	Log.Info(this, "OnChildParametersChanged successfull");
else
	Log.Error(this, "OnChildParametersChanged error: " + context.ExecutionResult.ResponseCode);

//answer
_FdtOutgoingCallAdapter.Execute(callIdentifier, call.CreateResponse());
				}
			//sequence finished
			context.ExecutionState = SequenceContext.SequenceExecutionState.FinishedWithoutError;
			#endregion //sequence implementation
		}

		[SequenceImplementationFound]
		void Sequence_OnChildParameterChanged_Proxy(SequenceContext context)
		{
			// Pocess the incoming call in SequenceContext and run the corresponding implementation - sequence.
			object[] parameters = context.SequenceParameters;
			// Index 0 is the call identifier and index 1 is the call.
			this.Sequence_OnChildParameterChanged_Impl(context, (Int32)(parameters[0]), (CallRuntimeInformation)(parameters[1]));
		}

		/// <summary>
		/// IFdtEvents::OnChildParameterChanged
		/// 
		/// Called from providing object, processes the incoming call.
		///
		/// Provided interface: IFdtEvents
		/// Providing role name: subTopology
		/// Providing object: TopologyManager
		/// Incoming call: OnChildParameterChanged
		/// </summary>
		public void Sequence_OnChildParameterChanged(SequenceContext context, Int32 callIdentifier, CallRuntimeInformation call)
		{
			// A null context starts a new sequence. A disposed context throws.
			SequenceFunction sequenceFunction = new SequenceFunction(Sequence_OnChildParameterChanged_Proxy);
			if (context == null)
				context = new SequenceContext();
			if (context.IsDisposed())
				throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
			context.ContextInformation.SequenceFunction = sequenceFunction;
			Object[] sequenceParameters = new object[] { callIdentifier, call };
			//CoRoutine Implementation
			CoRoutine.ExecuteSequence(context, sequenceParameters);
			//end
		}

		#endregion //IFdtEvents.OnChildParameterChanged
		
		#region IFdtChannelSubTopology.OnRemoveChild

		/// <summary>
		/// Called from providing object, processes the incoming call - Implementation.
		///
		/// Provided interface: IFdtChannelSubTopology
		/// Providing role name: SubTopologyManager
		/// Providing object: TopologyManager
		/// Incoming call: OnRemoveChild
		/// </summary>
		void Sequence_OnRemoveChild_Impl(SequenceContext context, Int32 callIdentifier, CallRuntimeInformation call)
		{
			// line numbers: 170 - 184 (TopologyManager.sm)
			//   state: ReadyForScanning
			//   state: ScanningDeviceOnline
			//   state: WaitForScanningDeviceOnlineReady
			//   state: ReadyForScanning
			#region sequence implementation

			if (context.ExecutionPosition < 0)
				throw new ExecutionNotStartedException();
			// Set to failed first. Only a full run through the answer marks the sequence finished.
			context.ExecutionState = SequenceContext.SequenceExecutionState.RuntimeException;
			// preserve variables (line: 170)
			DtmChannel preserved_dtmChannel = default(DtmChannel);
			DtmReference preserved_dtmReference = default(DtmReference);
			SequenceContext preserved_context1 = default(SequenceContext);
			Boolean preserved_successfull2 = default(Boolean);
			CallRuntimeInformation preserved_response2 = default(CallRuntimeInformation);
			// Five locals are restored in reverse of the push order used before suspending.
			if (context.ExecutionPosition != 0)
			{
				// read variables (only on callback sequences) (line: 170)
				preserved_response2 = (CallRuntimeInformation)context.PopObject();
				preserved_successfull2 = (Boolean)context.PopObject();
				preserved_context1 = (SequenceContext)context.PopObject();
				preserved_dtmReference = (DtmReference)context.PopObject();
				preserved_dtmChannel = (DtmChannel)context.PopObject();
			}
			if (context.ExecutionPosition != 1)
			{
				//multiple execution until the next context.Yield is prohibited
				if (context.ExecutionPosition > 1)
					throw new ExecutionFinishedException();
				if (AutomaticBreakpoints.ProcessAtomaticBreak(context))
					System.Diagnostics.Debugger.Break();
				// statements (line: 170)
				{
// The caller must pass a channel and a child reference, in that order.
DbC.RequireParameterNotNull(this, call);
DbC.Require(this, call.DTMStateMachineSignal == FDTSignals.IFdtChannelSubTopology.OnRemoveChild.Request, "OnRemoveChild.Request is expected.");
DbC.Require(this, call.DestinationMethodParameters.Length == 2, "Two call parameters are expected");
DbC.Require(this, call.DestinationMethodParameters[0] is DtmChannel, "Wrong call parameter DtmChannel.");
DbC.Require(this, call.DestinationMethodParameters[1] is DtmReference, "Wrong call parameter DtmReference.");
preserved_dtmChannel = (DtmChannel) call.DestinationMethodParameters[0];
preserved_dtmReference = (DtmReference) call.DestinationMethodParameters[1];
// The child context provides the request identifier for the remove request and for the wait
// registered next.
preserved_context1 = new SequenceContext(SequenceDomainName);
// The wait is registered before the request is sent, so the response is not lost.
_TopologyEventsRequiredService.Sequence_WaitForResponse(preserved_context1,   context.RequestIdentifier, BrinoLinSignals.MainPort.TopologyEventsService.AddChilDtm.Response);
// The nested handle argument is passed as null, and the channel and reference are passed through
// unchanged.
_TopologyEventsRequiredService.Server.RemoveChildDtmRequest(preserved_context1.RequestIdentifier, null, preserved_dtmChannel, preserved_dtmReference);
context.Yield();
// Suspends until the service answers. The locals are stored and the call is written back for the
// proxy.
if (context.WaitForResponse(1))
{
	#region Store local variables and restore state machine. Generated by RemoteBrinoLin.Tools (ver. 4.2.1.1370) (line: 185)
	//line: 185
	#endregion //Store local variables and restore state machine. Generated by RemoteBrinoLin.Tools (ver. 4.2.1.1370)
	context.PushObject(preserved_dtmChannel);
	context.PushObject(preserved_dtmReference);
	context.PushObject(preserved_context1);
	context.PushObject(preserved_successfull2);
	// The response is pushed last, so it is the first value popped on resume.
	context.PushObject(preserved_response2);
	context.SequenceParameters[0] = callIdentifier;
	context.SequenceParameters[1] = call;
	return;
}
//force always break after response from diagnostic CoRoutine
context.BreakAfterYield = true;
}
				// after yield (line: 185)
			}
			if (AutomaticBreakpoints.ProcessAtomaticBreak(context))
				System.Diagnostics.Debugger.Break();
			// statements after execution (line: 187)
				{
// The service outcome only selects the log level. The caller is answered regardless.
preserved_successfull2 = context.ExecutionResult.IsSuccessful();
if(preserved_successfull2)
	Log.Info(this, "OnRemoveChild successfull");
else
	Log.Error(this, "OnRemoveChild error: " + context.ExecutionResult.ResponseCode);

// The response is created fresh on the resumed run. Any value restored from the stack is
// overwritten here.
preserved_response2 = call.CreateResponse();
//answer
_FdtOutgoingCallAdapter.Execute(callIdentifier, preserved_response2);
				}
			//sequence finished
			context.ExecutionState = SequenceContext.SequenceExecutionState.FinishedWithoutError;
			#endregion //sequence implementation
		}

		[SequenceImplementationFound]
		void Sequence_OnRemoveChild_Proxy(SequenceContext context)
		{
			// Pocess the incoming call in SequenceContext and run the corresponding implementation - sequence.
			object[] parameters = context.SequenceParameters;
			// Index 0 is the call identifier and index 1 is the call.
			this.Sequence_OnRemoveChild_Impl(context, (Int32)(parameters[0]), (CallRuntimeInformation)(parameters[1]));
		}

		/// <summary>
		/// IFdtChannelSubTopology::OnRemoveChild
		/// 
		/// Called from providing object, processes the incoming call.
		///
		/// Provided interface: IFdtChannelSubTopology
		/// Providing role name: SubTopologyManager
		/// Providing object: TopologyManager
		/// Incoming call: OnRemoveChild
		/// </summary>
		public void Sequence_OnRemoveChild(SequenceContext context, Int32 callIdentifier, CallRuntimeInformation call)
		{
			// A null context starts a new sequence. A disposed context throws.
			SequenceFunction sequenceFunction = new SequenceFunction(Sequence_OnRemoveChild_Proxy);
			if (context == null)
				context = new SequenceContext();
			if (context.IsDisposed())
				throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
			context.ContextInformation.SequenceFunction = sequenceFunction;
			Object[] sequenceParameters = new object[] { callIdentifier, call };
			//CoRoutine Implementation
			CoRoutine.ExecuteSequence(context, sequenceParameters);
			//end
		}

		#endregion //IFdtChannelSubTopology.OnRemoveChild
		
		#endregion //incoming calls and implementation - sequences
	}

	#endregion //class TopologyManagerActionLayer

}

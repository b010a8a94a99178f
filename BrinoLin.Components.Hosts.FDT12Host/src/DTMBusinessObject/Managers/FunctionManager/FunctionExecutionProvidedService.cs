/*
 * Serves a function-execution client by running each invoke or cancel request as a resumable
 * sequence on the CoRoutine engine. A public request method creates a SequenceContext in this
 * service's domain, the matching Sequence_ starter installs the proxy and starts it, and the proxy
 * unpacks the parameters into the Impl method. The Impl method sends a request signal through the
 * FunctionManagerConnector and yields; when the answer comes back through Execute, the sequence
 * resumes and the result is passed to the client. Function-finished notifications skip the
 * sequences and go straight to the client. Initialize must set the client, and SetDataset the
 * dataset, before requests arrive.
 */
using System;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Attributes;
using BrinoLin.Frameworks.DeviceApplicationModules.BasicBaseModules;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Types;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Types.Interfaces;
using BrinoLin.Services.Extension.Fdt.Topology.TopologyManagementService;
using BrinoLin.Services.Implementation;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Managers.Configuration;
using BrinoLin.Services.Application.UserInteraction.FunctionExecutionService;
using BrinoLin.Infrastructure.AsynchronousExecution;
using static BrinoLin.Services.Implementation.Clients.Application.UserInteraction.FunctionExecutionService.FunctionExecutionClientData;
using BrinoLin.Infrastructure.AsynchronousExecution.Implementation;
using BrinoLin.Infrastructure.Logging;
using System.Diagnostics;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine.Signals;
using BrinoLin.Infrastructure.Exceptions;

namespace BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Managers.FunctionManager
{
	internal class FunctionExecutionProvidedService : ServiceBase, IFunctionExecutionServer, ISignalConnector
	{
		public FunctionExecutionProvidedService(FunctionManagerConnector functionManagerConnector, HostRuntimeInformation hostRuntimeInformation)
		{
			BrinoLin.Infrastructure.DesignByContract.DbC.RequireParameterNotNull(this, functionManagerConnector);
			BrinoLin.Infrastructure.DesignByContract.DbC.RequireParameterNotNull(this, hostRuntimeInformation);
			_FunctionManagerConnector = functionManagerConnector;
			// All sequences of this service share one domain name built from the host runtime data
			// and "FunctionManager".
			SequenceDomainName = HostSequenceDomainName.GetName(hostRuntimeInformation, "FunctionManager");
		}
		
		/// <summary>
		/// Must run before any request or notification, because every reply goes to the client
		/// stored here; Release clears it again.
		/// </summary>
		public void Initialize(int serverId, IFunctionExecutionClient client)
		{
			BrinoLin.Infrastructure.DesignByContract.DbC.RequireParameterNotNull(this, client);
			_ServiceClient = client;
			// Kept only to be read back through ServerIdentifier; it is 0 until this call.
			_ServerId = serverId;
		}
		
		public void SetDataset(RootDataObject dataset)
		{
			// Needed only by the ToggleServiceMode branch, which reads and changes the user
			// capabilities in this dataset.
			_Dataset=dataset;
		}
		
		public void Release()
		{
			_ServiceClient = null;
		}
		
		public int ServerIdentifier
		{
			get
			{
				return _ServerId;
			}
		}
		
		public void InvokeFunctionRequest(int requestId, FunctionIdentifier functionIdentifier, FunctionParameters parameters)
		{

				// A fresh context per call keeps each request's saved state apart from the others.
				SequenceContext sequenceContext0 = new SequenceContext (SequenceDomainName);
				Sequence_InvokeFunction(sequenceContext0, requestId, functionIdentifier, parameters);
		}
		
		public void CancelRequest(int requestId, FunctionInstanceHandle functionHandle)
		{

				SequenceContext sequenceContext0 = new SequenceContext (SequenceDomainName);
				Sequence_CancelFunction(sequenceContext0, requestId, functionHandle);
		}
		
		/// <summary>
		/// Entry point for signals coming back from the function manager. A finished-function
		/// notification is forwarded to the client at once; any other signal must carry exactly one
		/// AsyncResult, which resumes the sequence that callIdentifier names.
		/// </summary>
		public void Execute(int callIdentifier, CallRuntimeInformation callRuntimeInformation)
		{
			BrinoLin.Infrastructure.DesignByContract.DbC.RequireParameterNotNull(this, callRuntimeInformation);
			BrinoLin.Infrastructure.DesignByContract.DbC.RequireParameterNotNull(this, callRuntimeInformation.DestinationMethodParameters);
			bool serviceResponseExecuted = false;
			if (callRuntimeInformation.DTMStateMachineSignal == BrinoLinSignals.FunctionExecutionPort.FunctionExecutionService.FunctionFinishedNotification)
			{
				BrinoLin.Infrastructure.DesignByContract.DbC.Assert(this, (callRuntimeInformation.DestinationMethodParameters.Length == 1), "Wrong amount of parameters.");
				BrinoLin.Infrastructure.DesignByContract.DbC.Assert(this, callRuntimeInformation.DestinationMethodParameters[0] is AsyncResult, "Parameter should be of the AsyncResult type.");
				AsyncResult asyncResult = callRuntimeInformation.DestinationMethodParameters[0] as AsyncResult;
				BrinoLin.Infrastructure.DesignByContract.DbC.Assert(this, asyncResult.ResponseParameters[0] is FunctionInstanceHandle, "Parameter should be of the FunctionInstanceHandle type.");
				// ResponseParameters holds the handle at index 0 and the result at index 1, which
				// may be null when the function returned no result.
				BrinoLin.Infrastructure.DesignByContract.DbC.Assert(this, asyncResult.ResponseParameters[1] == null || asyncResult.ResponseParameters[1] is FunctionResult, "Parameter should be of the FunctionResult type or null.");
				_ServiceClient.FunctionFinishedNotification(asyncResult.ResponseCode, asyncResult.ResponseParameters[0] as FunctionInstanceHandle, asyncResult.ResponseParameters[1] as FunctionResult);
				serviceResponseExecuted = true;
			}

			if (serviceResponseExecuted == false)
			{
				BrinoLin.Infrastructure.DesignByContract.DbC.Require(this, (callRuntimeInformation.DestinationMethodParameters.Length == 1), "Invalid amount of parameters.");
				BrinoLin.Infrastructure.DesignByContract.DbC.Require(this, callRuntimeInformation.DestinationMethodParameters[0] is AsyncResult, "Parameter should be of the AsyncResult type.");
				// Hands the AsyncResult to the engine so the waiting sequence can continue at its
				// response step.
				CoRoutine.ContinueSequence(callIdentifier, callRuntimeInformation.DestinationMethodParameters[0] as AsyncResult);
			}
		}
		
		/// <summary>
		/// A null context is replaced by a new default one, while a disposed context is refused
		/// because a finished sequence cannot run again. The order of the parameter array here must
		/// match the casts in the proxy.
		/// </summary>
		private void Sequence_InvokeFunction(SequenceContext context, int clientRequestId, FunctionIdentifier functionIdentifier, FunctionParameters parameters)
		{
			SequenceFunction sequenceFunction = new SequenceFunction(Sequence_InvokeFunction_Proxy_0417C15A);
			if (context == null)
			{
				context = new SequenceContext();
			}
			if (context.IsDisposed())
			{
				throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
			}
			context.ContextInformation.SequenceFunction = sequenceFunction;
			object[] sequenceParameters = new object[] { clientRequestId, functionIdentifier, parameters };
			CoRoutine.ExecuteSequence(context, sequenceParameters);
		}
		
		// DO NOT MODIFY - Proxy is called only be engine to execute sequence!
		[SequenceImplementationFoundAttribute()]
		[SynchronousExecutionAllowedAttribute()]
		private void Sequence_InvokeFunction_Proxy_0417C15A(SequenceContext context)
		{
			object[] sequenceParameters = context.SequenceParameters;
			// Indices 0 to 2 follow the order packed in Sequence_InvokeFunction and rewritten
			// before each yield.
			Sequence_InvokeFunction_Impl_0417C15A(context, (int)sequenceParameters[0], (FunctionIdentifier)sequenceParameters[1], (FunctionParameters)sequenceParameters[2]);
		}

		[SynchronousExecutionAllowedAttribute()]
		private void Sequence_InvokeFunction_Impl_0417C15A(SequenceContext context, int clientRequestId, FunctionIdentifier functionIdentifier, FunctionParameters parameters)
		{
			InvokeFunctionResponse response = default(InvokeFunctionResponse);
			FunctionInstanceHandle functionInstance = default(FunctionInstanceHandle);
			CallRuntimeInformation serviceRequest = default(CallRuntimeInformation);
			object[] sequenceParameters = default(object[]);

			// ExecutionPosition drives the resume: 0 is the first entry, 1 is the return after the
			// service answered, and anything above 1 means the sequence has already finished.
			if (context.ExecutionPosition < 0)
			{
				throw new ExecutionNotStartedException();
			}
			context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
			// On a resume the locals come back from the context stack in reverse of the push order
			// below, so both lists must change together.
			if (context.ExecutionPosition != 0)
			{
				sequenceParameters = (object[])context.PopObject();
				serviceRequest = (CallRuntimeInformation)context.PopObject();
				functionInstance = (FunctionInstanceHandle)context.PopObject();
				response = (InvokeFunctionResponse)context.PopObject();
			}

			if (context.ExecutionPosition != 1)
			{
				if (context.ExecutionPosition > 1)
				{
					throw new ExecutionFinishedException();
				}
				if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();
				Log.Info(this, "Sequence_InvokeFunction: Service request");
				// ToggleServiceMode is answered here without the function manager: the client gets
				// a success response and an immediate finished notification with no result, and
				// only then is the user capability switched.
				if (functionIdentifier.FunctionName == "ToggleServiceMode")
				{
					// Special case:
					functionInstance = new FdtFunctionInstanceHandle(clientRequestId.ToString());
					response = new InvokeFunctionResponse(clientRequestId, BrinoLinException.Success, functionInstance);
					_ServiceClient.InvokeFunctionResponse(clientRequestId, response.ResponseCode, response.FunctionHandle);
					_ServiceClient.FunctionFinishedNotification(BrinoLinException.Success, functionInstance, null);
					// Capabilities cycle as follows: ESERVICE becomes ESIMULATION, any other value
					// except ENORMAL becomes ESERVICE, and ENORMAL stays unchanged; for example,
					// ESIMULATION turns into ESERVICE.
					if(_Dataset.UserInformation.UserCapabilities.Value==PrireLin.DataTypes.EUserCapabilities.ESERVICE){
						_Dataset.UserInformation.UserCapabilities.Value=PrireLin.DataTypes.EUserCapabilities.ESIMULATION;
					}
					else if(_Dataset.UserInformation.UserCapabilities.Value!=PrireLin.DataTypes.EUserCapabilities.ENORMAL){
						_Dataset.UserInformation.UserCapabilities.Value=PrireLin.DataTypes.EUserCapabilities.ESERVICE;
					}
					context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
					return;
				}
				// The request signal carries this service first, then the function identifier and
				// its parameters.
				sequenceParameters = new object[] { this, functionIdentifier, parameters };
				serviceRequest = new CallRuntimeInformation(BrinoLinSignals.FunctionExecutionPort.FunctionExecutionService.InvokeFunction.Request, sequenceParameters);
				_FunctionManagerConnector.Execute(context.RequestIdentifier, serviceRequest);
				context.Yield();
				if (context.WaitForResponse(1))	// If method is running (waiting) for service response
				{
					// Save local method variables at a safe place in case the execution must be stopend 
					// because of the yield:
					context.PushObject(response);
					context.PushObject(functionInstance);
					context.PushObject(serviceRequest);
					context.PushObject(sequenceParameters);

					// Save method parameters in case the execution must be stopend because of the yield:
					context.SequenceParameters[0] = clientRequestId;
					context.SequenceParameters[1] = functionIdentifier;
					context.SequenceParameters[2] = parameters;
					// Wait for interface response!
					return;
				}
				// The answer was already present, so the response step below runs in this same
				// call instead of after a resume.
				context.BreakAfterYield = true;
			}

			if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();
			// Reached at position 1 or straight after a yield that did not wait; the result must
			// be an InvokeFunctionResponse or the assert fires.
			BrinoLin.Infrastructure.DesignByContract.DbC.Assert(this, context.ExecutionResult.Result is InvokeFunctionResponse, "Wrong response type found.");
			Log.Info(this, "Sequence_InvokeFunction: Service response: " + context.ExecutionResult.ResponseCode);
			response = context.ExecutionResult.Result as InvokeFunctionResponse;
			// Only the invoke response goes to the client here; the finished notification arrives
			// later through Execute.
			_ServiceClient.InvokeFunctionResponse(clientRequestId, response.ResponseCode, response.FunctionHandle);
			
			context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
		}
		
		/// <summary>
		/// Same start-up rules as Sequence_InvokeFunction, with the request ID and handle packed at
		/// indices 0 and 1 to match the proxy's casts.
		/// </summary>
		private void Sequence_CancelFunction(SequenceContext context, int clientRequestId, FunctionInstanceHandle functionHandle)
		{
			SequenceFunction sequenceFunction = new SequenceFunction(Sequence_CancelFunction_Proxy_4B075A0C);
			if (context == null)
			{
				context = new SequenceContext();
			}
			if (context.IsDisposed())
			{
				throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
			}
			context.ContextInformation.SequenceFunction = sequenceFunction;
			object[] sequenceParameters = new object[] { clientRequestId, functionHandle };
			CoRoutine.ExecuteSequence(context, sequenceParameters);
		}
		
		// DO NOT MODIFY - Proxy is called only be engine to execute sequence!
		[SequenceImplementationFoundAttribute()]
		[SynchronousExecutionAllowedAttribute()]
		private void Sequence_CancelFunction_Proxy_4B075A0C(SequenceContext context)
		{
			object[] sequenceParameters = context.SequenceParameters;
			Sequence_CancelFunction_Impl_4B075A0C(context, (int)sequenceParameters[0], (FunctionInstanceHandle)sequenceParameters[1]);
		}
		
		[SynchronousExecutionAllowedAttribute()]
		private void Sequence_CancelFunction_Impl_4B075A0C(SequenceContext context, int clientRequestId, FunctionInstanceHandle functionHandle)
		{
			CancelResponse response = default(CancelResponse);
			CallRuntimeInformation serviceRequest = default(CallRuntimeInformation);
			object[] sequenceParameters = default(object[]);

			// Same position scheme as the invoke sequence: 0 on entry, 1 after the answer, and
			// anything above 1 refused.
			if (context.ExecutionPosition < 0)
			{
				throw new ExecutionNotStartedException();
			}
			context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
			if (context.ExecutionPosition != 0)
			{
				// Popped in reverse of the push order used before the yield: sequenceParameters,
				// then response, then serviceRequest.
				sequenceParameters = (object[])context.PopObject();
				response = (CancelResponse)context.PopObject();
				serviceRequest = (CallRuntimeInformation)context.PopObject();
			}

			if (context.ExecutionPosition != 1)
			{
				if (context.ExecutionPosition > 1)
				{
					throw new ExecutionFinishedException();
				}
				if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();
				Log.Info(this, "Sequence_CancelFunction: Service request.");
				// The cancel request carries this service and the handle of the function to stop.
				sequenceParameters = new object[] { this, functionHandle };
				serviceRequest = new CallRuntimeInformation(BrinoLinSignals.FunctionExecutionPort.FunctionExecutionService.Cancel.Request, sequenceParameters);
				_FunctionManagerConnector.Execute(context.RequestIdentifier, serviceRequest);
				context.Yield();
				if (context.WaitForResponse(1))	// If method is running (waiting) for service response
				{
					// Save local method variables at a safe place in case the execution must be stopend 
					// because of the yield:
					context.PushObject(serviceRequest);
					context.PushObject(response);
					context.PushObject(sequenceParameters);

					// Save method parameters in case the execution must be stopend because of the yield:
					context.SequenceParameters[0] = clientRequestId;
					context.SequenceParameters[1] = functionHandle;
					// Wait for interface response!
					return;
				}
				// The answer is already present, so the response step below runs without a resume.
				context.BreakAfterYield = true;
			}

			if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();
			BrinoLin.Infrastructure.DesignByContract.DbC.Assert(this, context.ExecutionResult.Result is CancelResponse, "Wrong response type found.");
			response = context.ExecutionResult.Result as CancelResponse;
			Log.Info(this, "Sequence_CancelFunction: Service response: " + context.ExecutionResult.ResponseCode);					
			// Passes the client's own request ID together with the handle that the function
			// manager returned.
			_ServiceClient.CancelResponse(clientRequestId, response.ResponseCode, response.FunctionHandle);
			
			context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
		}
		private int _ServerId;
		/// <summary>
		/// Null until Initialize and again after Release; every reply bound for the client goes
		/// through it.
		/// </summary>
		private IFunctionExecutionClient _ServiceClient;
		private readonly FunctionManagerConnector _FunctionManagerConnector;
		private readonly string SequenceDomainName;
		private RootDataObject _Dataset;
	}
}

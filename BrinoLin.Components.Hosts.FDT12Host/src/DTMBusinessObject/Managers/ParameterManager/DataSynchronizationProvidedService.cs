/*
 * Serves dataset lock and unlock requests from a data synchronization client by running each one
 * as a resumable sequence in this instance's own sequence domain. A request enters through
 * LockDatasetRequest or UnlockDatasetRequest, which hands a sequence to CoRoutine. The sequence
 * sends request signals through the ParameterManagerConnector or synchronize requests to the
 * application server, and may yield to wait. Execute passes an incoming AsyncResult to CoRoutine
 * to continue it, and the last step reports the response code to the client. Initialize supplies
 * that client, and InitReference must run before an unlock so the application server is set.
 */
using System;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.AsynchronousExecution.Implementation;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Logging;
using BrinoLin.Services.AbstractService;
using BrinoLin.Services.Application.DataAccess.DataSynchronizationService;
using BrinoLin.Services.Implementation;
using BrinoLin.Services.Infrastructure.ApplicationService;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Types;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine.Signals;

namespace BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Managers.ParameterManager
{
	/// <summary>
	/// Realizes offering of the FDT2_0.Services.Application.DataSynchronizationService.4.1/2
	/// </summary>
	internal class DataSynchronizationProvidedService : ServiceBase, IDataSynchronizationServer, IAbstractServer, BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Types.Interfaces.ISignalConnector
	{
		/// <summary>
		/// Identifier of the offered service.
		/// </summary>
		private Int32 _ServerId = 0;

		/// <summary>
		/// Reference to the used service.
		/// </summary>
		private IDataSynchronizationClient _ServiceClient = null;
		/// <summary>
		/// Reference to the ParameterManagerConnector 
		/// </summary>
		private readonly ParameterManagerConnector _ParameterManagerConnector;
		/// <summary>
		/// Reference to the IApplicationServer interface.
		/// </summary>
		private IApplicationServer _ApplicationServer = null;
		/// <summary>
		/// Name of the module used for synchronization requests.
		/// </summary>
		private String _ModuleName = null;
		/// <summary>
		/// Name of the sequence domain of this service.
		/// </summary>
		private readonly String SequenceDomainName;

		/// <summary>
		/// Creates new instance of DataSynchronizationProvidedService class.
		/// </summary>
		public DataSynchronizationProvidedService( ParameterManagerConnector parameterManagerConnector, HostRuntimeInformation hostRuntimeInformation )
		{
			// The connector carries every lock and unlock request signal, so it is required here.
			// The domain name is built once from the runtime information and a fixed prefix, and
			// every sequence of this instance uses it.
			DbC.RequireParameterNotNull(this, parameterManagerConnector);
			_ParameterManagerConnector = parameterManagerConnector;
			SequenceDomainName = HostSequenceDomainName.GetName(hostRuntimeInformation, "DataSynchronizationProvidedService");
		}
		
		/// <summary>
		/// Initializes the service.
		/// </summary>
		/// <param name="serverId">Server identifier.</param>
		/// <param name="client">Service client.</param>
		public void Initialize(Int32 serverId, IDataSynchronizationClient client)
		{
			// Only the client is checked; serverId is stored as given and returned unchanged by
			// ServerIdentifier.
			DbC.RequireParameterNotNull(this, client);
			//
			_ServiceClient = client;
			_ServerId = serverId;
		}

		/// <summary>
		/// Releases the service.
		/// </summary>
		public void Release()
		{
			// Only the client is cleared; the server identifier, application server and module
			// name keep their values, so Initialize must set a client again before any sequence
			// reaches its response step.
			_ServiceClient = null;
		}

		/// <summary>
		/// Gets server identifier.
		/// </summary>
		public Int32 ServerIdentifier
		{
			get { return _ServerId; }
		}

		/// <summary>
		/// The unlock sequence requires _ApplicationServer at its first step and passes _ModuleName
		/// with each synchronize request.
		/// </summary>
		internal void InitReference(IApplicationServer server,String moduleName)
		{
			// get reference of IApplicationServer
			_ApplicationServer = server;
			// store name of the module for communication with AbstractFrameWork
			_ModuleName = moduleName;
		}
		#region - IControlModuleToComChannelExecutor Members - 

		/// <summary>
		/// Invokes connected execution call, based on its method identifier and parameters list.
		/// </summary>
		/// <param name="callIdentifier">Identifier of the called service.</param>
		/// <param name="call">Routing out call parameter, which constains destination method identifier and entire parameter list stored in object array.</param>
		public void Execute(Int32 callIdentifier, CallRuntimeInformation call)
		{
			// Lock state notifications go straight to the client with their first two parameters
			// cast to DatasetLockState, and return before the checks below that expect exactly one
			// AsyncResult.
			if (call.DTMStateMachineSignal == BrinoLinSignals.ParentCommunicationPort.CommunicationManagementService.LockStateChangedNotification)
			{
				_ServiceClient.LockStateChangedNotification(
					(DatasetLockState)call.DestinationMethodParameters[0],
					(DatasetLockState)call.DestinationMethodParameters[1]);
				return;
			}
			DbC.RequireParameterNotNull(this, call);
			DbC.RequireParameterNotNull(this, call.DestinationMethodParameters);
			DbC.Require(this, call.DestinationMethodParameters.Length == 1, "Invalid amount of parameters.");
			DbC.Require(this, call.DestinationMethodParameters[0] is AsyncResult, "Parameter should be of the AsyncResult type.");
			AsyncResult asyncResult = call.DestinationMethodParameters[0] as AsyncResult;
			// Passes the call identifier and the result to CoRoutine to continue the waiting
			// sequence.
			CoRoutine.ContinueSequence(callIdentifier, asyncResult);
		}
		#endregion // - IControlModuleToComChannelExecutor Members - 

		#region - IDataSynchronizationServer Members - 

		public void LockDatasetRequest(Int32 requestId)
		{
			// Each request starts a new sequence with a fresh context in this service's domain;
			// requestId becomes its only sequence parameter.
			Sequence_LockDataset(new SequenceContext(SequenceDomainName), requestId);
		}

		public void UnlockDatasetRequest(Int32 requestId)
		{
			Sequence_UnlockDataset(new SequenceContext(SequenceDomainName), requestId);
		}

		/// <summary>
		/// Two-position sequence that CoRoutine re-enters: position 0 sends LockDataset.Request
		/// with this as its only parameter and may yield, and the step after it sends
		/// LockDatasetResponse(request, ResponseCode) to the client.
		/// </summary>
		[SynchronousExecutionAllowed]
		private void Sequence_LockDataset_Impl_EDA458C9(SequenceContext context, Int32 request)
		{
			// A negative position means the sequence was never started; a position above 1 means
			// it is already past its last step.
			if (context.ExecutionPosition < 0)
			{
				throw new ExecutionNotStartedException();
			}
			context.ExecutionState = SequenceContext.SequenceExecutionState.Executing;
			//
			object[] callParameters = null;
			// On every entry after the first, the array pushed before returning is popped again,
			// which keeps pushes and pops balanced.
			if (context.ExecutionPosition != 0)
			{
				callParameters = (object[])context.PopObject();
			}
			if (context.ExecutionPosition > 1)
			{
				throw new ExecutionFinishedException();
			}
			if (context.ExecutionPosition == 0) // InitialPosition
			{
				if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
				// send request signal
				callParameters = new object[] { this };
				_ParameterManagerConnector.Execute(context.RequestIdentifier, new CallRuntimeInformation(BrinoLinSignals.FDTParametersPort.DataSynchronizationService.LockDataset.Request, callParameters));
				//
				context.Yield();
				//
				if (context.WaitForResponse(1))
				{
					// When WaitForResponse(1) is true, the parameters are saved for the pop on
					// re-entry and request is written back to where the proxy reads it. When it is
					// false, control falls through to the response step in this same call.
					context.PushObject(callParameters);
					context.SequenceParameters[0] = request;
					return;
				}
				context.BreakAfterYield = true;
			}
			// SignalResponse_0
			if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
			//
			_ServiceClient.LockDatasetResponse(request, context.ExecutionResult.ResponseCode);
			// Only this final step sets the Finished state.
			context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
		}

		/// <summary>
		/// Binds the proxy as the sequence function and gives CoRoutine request as a one-element
		/// parameter array. A null context is replaced by a new one without a domain name, and a
		/// disposed context is rejected.
		/// </summary>
		private void Sequence_LockDataset(SequenceContext context, Int32 request)
		{
			SequenceFunction sequenceProc = new SequenceFunction(Sequence_LockDataset_Proxy_EDA458C9);
			if (context == null)
			{
				context = new SequenceContext();
			}
			if (context.IsDisposed())
			{
				throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
			}
			context.ContextInformation.SequenceFunction = sequenceProc;
			CoRoutine.ExecuteSequence(context, new object[] { request });
		}

		[SequenceImplementationFound]
		[SynchronousExecutionAllowed]
		private void Sequence_LockDataset_Proxy_EDA458C9(SequenceContext context)
		{
			// Unpacks the Int32 at index 0, which the start call sets and each step that returns
			// to wait writes back.
			object[] args = context.SequenceParameters;
			Sequence_LockDataset_Impl_EDA458C9(context,((Int32)args[0]));
		}

		/// <summary>
		/// Five-position sequence. Positions 0, 1 and 2 each send a synchronize request for
		/// _ModuleName to the application server, position 3 sends UnlockDataset.Request through
		/// the connector, and the last step sends UnlockDatasetResponse to the client. The later
		/// checks use &lt;= rather than ==, so a step that does not return can run on into the next
		/// one.
		/// </summary>
		[SynchronousExecutionAllowed]
		private void Sequence_UnlockDataset_Impl_19DA7536(SequenceContext context, Int32 request)
		{
			object[] callParameters = null;
			if (context.ExecutionPosition < 0)
			{
				throw new ExecutionNotStartedException();
			}
			context.ExecutionState = SequenceContext.SequenceExecutionState.Executing;
			//
			if (context.ExecutionPosition != 0)
			{
				callParameters = (object[])context.PopObject();
			}
			// Positions above 4 mean the sequence is already past its last step.
			if (context.ExecutionPosition > 4)
			{
				throw new ExecutionFinishedException();
			}
			if (context.ExecutionPosition == 0) // InitialPosition
			{
				if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
				// Only the first step checks the application server; the later synchronize
				// requests rely on that check.
				DbC.RequireMemberNotNull(this, _ApplicationServer);
				_ApplicationServer.SynchronizeRequest(context.RequestIdentifier, _ModuleName);
				//
				context.Yield();
				//
				if (context.WaitForResponse(1))
				{
					// callParameters stays null until position 3, so the pushes in the three
					// synchronize steps save null and the matching pops restore null.
					context.PushObject(callParameters);
					context.SequenceParameters[0] = request;
					return;
				}
				context.BreakAfterYield = true;
			}
			if (context.ExecutionPosition <= 1) // SignalIndication_0
			{
				if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
				//
				_ApplicationServer.SynchronizeRequest(context.RequestIdentifier, _ModuleName);
				context.Yield();
				if (context.WaitForResponse(2))
				{
					context.PushObject(callParameters);
					context.SequenceParameters[0] = request;
					return;
				}
				context.BreakAfterYield = true;
			}
			if (context.ExecutionPosition <= 2) // SignalIndication_1
			{
				if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
				//
				_ApplicationServer.SynchronizeRequest(context.RequestIdentifier, _ModuleName);
				context.Yield();
				if (context.WaitForResponse(3))
				{
					context.PushObject(callParameters);
					context.SequenceParameters[0] = request;
					return;
				}
				context.BreakAfterYield = true;
			}
			if (context.ExecutionPosition <= 3) // SignalIndication_2
			{
				if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
				//
				callParameters = new object[] { this };
				// The unlock request goes out only after the three synchronize steps, again with
				// this as its only parameter.
				_ParameterManagerConnector.Execute(context.RequestIdentifier, new CallRuntimeInformation(BrinoLinSignals.FDTParametersPort.DataSynchronizationService.UnlockDataset.Request, callParameters));
				//
				context.Yield();
				//
				if (context.WaitForResponse(4))
				{
					context.PushObject(callParameters);
					context.SequenceParameters[0] = request;
					return;
				}
				context.BreakAfterYield = true;
			}
			// SignalResponse_1
			if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
			//
			_ServiceClient.UnlockDatasetResponse(request, context.ExecutionResult.ResponseCode);
			// Only this final step sets the Finished state.
			context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
		}

		/// <summary>
		/// Same start path as Sequence_LockDataset, bound to the unlock proxy.
		/// </summary>
		private void Sequence_UnlockDataset(SequenceContext context, Int32 request)
		{
			SequenceFunction sequenceProc = new SequenceFunction(Sequence_UnlockDataset_Proxy_19DA7536);
			if (context == null)
			{
				context = new SequenceContext();
			}
			if (context.IsDisposed())
			{
				throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
			}
			context.ContextInformation.SequenceFunction = sequenceProc;
			CoRoutine.ExecuteSequence(context, new object[] { request });
		}

		[SequenceImplementationFound]
		[SynchronousExecutionAllowed]
		private void Sequence_UnlockDataset_Proxy_19DA7536(SequenceContext context)
		{
			// Index 0 holds the request identifier written at start and at each wait.
			object[] args = context.SequenceParameters;
			Sequence_UnlockDataset_Impl_19DA7536(context,((Int32)args[0]));
		}
		#endregion // - IDataSynchronizationServer Members - 
	}
}

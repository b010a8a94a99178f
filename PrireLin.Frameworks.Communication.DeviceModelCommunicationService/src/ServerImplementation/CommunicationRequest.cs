/*
 * Runs each connection, monitoring, read, write and transaction request as a resumable sequence.
 * Execute wraps the request in a SequenceContext named by its domain and starts it through
 * CoRoutine, and the proxy routes each run back into the subclass's Sequence_Execute. Most
 * subclasses follow the same two-step state machine: step 0 starts a child sequence on
 * DMCommMasterServer and yields, and step 1 checks the response type and hands the result to the
 * sequence registered under the request id. Failed, and for some types RespondSuccess, build the
 * matching response themselves and either resume that sequence or call the client directly. Nested
 * abstract bases hold the client, the parameter arrays and the master-side client that each group
 * of requests shares.
 */
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.AsynchronousExecution.Implementation;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Services.Application.Communication;
using BrinoLin.Services.Application.Communication.TransactionManagementService;

using PrireLin.Services.Application.Communication.DeviceModelCommunicationService;

namespace PrireLin.Frameworks.Communication.DeviceModelCommunicationService.ServerImplementation
{
	/// <summary>
	/// Base of every nested request. It keeps the request id, connection handle and sequence
	/// domain, and sets the contract each subclass fills in: Failed reports an error for the
	/// request, and Sequence_Execute does the work in resumable steps.
	/// </summary>
	internal abstract class CommunicationRequest
	{

		/// <summary>
		/// Id given at construction. Execute(server) runs under it, and the Failed overrides use it
		/// to address the waiting sequence. Sequence_Execute instead works with whatever id Execute
		/// was given.
		/// </summary>
		protected readonly int _requestId;
		protected readonly ConnectionHandle _handle; // nicht g端ltig bei CommunicationRequest.OpenRequest, wird im Konstruktor des OpenRequest ausgenullt

		/// <summary>
		/// Used as the name of the SequenceContext that each Execute call creates.
		/// </summary>
		public readonly string SequenceDomainName;

		/// <summary>
		/// The null check on handle is waived only when the runtime object is an OpenRequest. The
		/// is-test sees the derived type even though it runs inside the base constructor, so
		/// OpenRequest can pass null straight through.
		/// </summary>
		protected CommunicationRequest(string sequenceDomainName, int requestId, ConnectionHandle handle)
		{
			DbC.Require(this, handle != null || this is OpenRequest, "ConnectionHandle may not be null!");

			_requestId = requestId;
			_handle = handle;
			SequenceDomainName = sequenceDomainName;
		}

		/// <summary>
		/// Reports a failure for this request. Overrides build a response that carries failure and
		/// either resume the sequence registered under _requestId or notify the client directly.
		/// parameters may be null, and several overrides ignore it.
		/// </summary>
		public abstract void Failed(
			CoDIAException failure,
			ConnectionParametersBase parameters
		);

		/// <summary>
		/// State machine keyed on context.ExecutionPosition. It is re-entered each time the
		/// coroutine resumes the context, so each case must leave the context ready for the next
		/// entry. requestId names the sequence that receives the final result.
		/// </summary>
		[Sequence]
		protected abstract void Sequence_Execute(
			SequenceContext context,
			DMCommMasterServer server,
			int requestId);

		/// <summary>
		/// Creates a fresh context on every call, binds the proxy as its sequence function, and
		/// starts it with server and requestId as the sequence parameters. No context is reused
		/// between runs.
		/// </summary>
		public void Execute(DMCommMasterServer server, int requestId)
		{
			SequenceContext context = new SequenceContext(SequenceDomainName);
			context.ContextInformation.SequenceFunction = new SequenceFunction(Sequence_Execute_Proxy);
			CoRoutine.ExecuteSequence(context, server, requestId);
		}

		/// <summary>
		/// Adapts the untyped SequenceFunction signature to the typed abstract method.
		/// parameters[0] must be the DMCommMasterServer and parameters[1] a boxed int, in the order
		/// Execute passes them. Otherwise the casts throw InvalidCastException.
		/// </summary>
		[SequenceImplementationFound]
		private void Sequence_Execute_Proxy(SequenceContext context)
		{
			object[] parameters = context.SequenceParameters;
			Sequence_Execute(context, (DMCommMasterServer)parameters[0], (int)parameters[1]);
		}
		/// <summary>
		/// Runs under the id stored at construction. The two-argument overload lets a caller run
		/// the same request under another id, and step 1 then reports to that id.
		/// </summary>
		public void Execute(DMCommMasterServer server) { Execute(server, _requestId); }

		#region CommunicationRequests

		/// <summary>
		/// Abort variant built with request id -1 and no abort request parameters. It keeps the
		/// abort response parameters to report. Both Failed and RespondSuccess answer the client
		/// with ConnectionAbortedNotification instead of resuming a sequence.
		/// </summary>
		internal class CommError : AbortRequest
		{
			/// <summary>
			/// Response parameters handed to ConnectionAbortedNotification. The parameters passed
			/// to Failed or RespondSuccess are not used in their place.
			/// </summary>
			readonly BrinoLin.Services.Application.Communication.CommunicationManagementService.AbortResponseParameters _parameters;
			public CommError(
				PrireLin.Services.Application.Communication.DeviceModelCommunicationService.IDeviceModelCommunicationClient client,
				string sequenceDomainName,
				ConnectionHandle handle,
				BrinoLin.Services.Application.Communication.CommunicationManagementService.AbortResponseParameters parameters,
				BrinoLin.Services.Application.Communication.CommunicationManagementService.ICommunicationManagementClient clientToMaster
				) : base(client, sequenceDomainName, -1, handle, null /* no request */, clientToMaster)
			{
				_parameters = parameters;
			}

			/// <summary>
			/// Ignores both failure and parameters. A failed run is still reported to the client as
			/// an aborted connection, using the stored handle and parameters.
			/// </summary>
			public override void Failed(
				CoDIAException failure,
				ConnectionParametersBase parameters
			)
			{
				_client.ConnectionAbortedNotification(_handle, _parameters);
			}

			/// <summary>
			/// Step 0 informs the server through Sequence_ReceivedConnectionAbortedNotification in
			/// a child context. Step 1 expects an AbortConnectionResponse and forwards it to
			/// requestId. When started through Execute(server), that id is the -1 set by the
			/// constructor.
			/// </summary>
			protected override void Sequence_Execute(SequenceContext context, DMCommMasterServer server, int requestId)
			{
				// A negative position means the coroutine never started this context. Running a
				// step here would act on a context that was not set up.
				if (context.ExecutionPosition < 0)
					throw new ExecutionNotStartedException();
				// Set on every entry, including re-entry at position 1, so the context reads as
				// running until the last step marks it Finished.
				context.ExecutionState = SequenceContext.SequenceExecutionState.InProgress;
				switch (context.ExecutionPosition)
				{
					case 0:
						if (BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
							System.Diagnostics.Debugger.Break();
						// Checked after the debugger hook and before the server is used. A null
						// server fails here rather than inside the child call.
						DbC.RequireParameterNotNull(this, server);
						server.Sequence_ReceivedConnectionAbortedNotification(
							context.NewChild(),
							this._handle,
							this._abortRequestParameters
						); // sends commonmastererror to Master
						context.Yield();
						// After Yield, WaitForResponse(1) decides the path. If it returns true,
						// the method returns and the coroutine re-enters later at position 1. If
						// it returns false, the response is already there: BreakAfterYield is set
						// and control falls into case 1 within this same call.
						if (context.WaitForResponse(1))
							return;
						else
							context.BreakAfterYield = true;
						goto case 1;
					case 1: // empfangen von Master Antwortsequence
						if (BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
							System.Diagnostics.Debugger.Break();
						DbC.AssertResponseType(this, context,
							typeof(BrinoLin.Services.Implementation.Clients.Application.Communication.CommunicationManagementService.CommunicationManagementClientData.AbortConnectionResponse));
						// Passes the child's result object on unchanged to the sequence waiting on
						// requestId. The type assertion above ensures the waiter receives the
						// response type it expects.
						CoRoutine.ContinueSequence(requestId, context.ExecutionResult.Result);
						context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
						break;
					// Any position past 1 means this sequence has already finished, so re-entering
					// it is rejected.
					default:
						throw new ExecutionFinishedException();
				}
			}

			/// <summary>
			/// Overrides AbortRequest's version, which resumes a sequence. Here responseParameters
			/// is ignored and the client is notified directly with the stored parameters, exactly
			/// as in Failed.
			/// </summary>
			public override void RespondSuccess(
				BrinoLin.Services.Application.Communication.CommunicationManagementService.AbortResponseParameters responseParameters
			)
			{
				_client.ConnectionAbortedNotification(_handle, _parameters);
			}

		}

		/// <summary>
		/// Opens a new connection. It has no handle yet, so it passes null to the base, which
		/// allows this only for OpenRequest. The handle the server creates reaches the client
		/// through RespondSuccess.
		/// </summary>
		internal class OpenRequest : OnlineStateRequest
		{
			/// <summary>
			/// _clientReference, _connectionName and _requestParameters are kept only to be
			/// forwarded unchanged to Sequence_OpenConnectionRequest in step 0.
			/// </summary>
			readonly int _clientReference;
			readonly string _connectionName;
			readonly BrinoLin.Services.Application.Communication.CommunicationManagementService.OpenRequestParameters _requestParameters;
			public OpenRequest(
				PrireLin.Services.Application.Communication.DeviceModelCommunicationService.IDeviceModelCommunicationClient client,
				string sequenceDomainName,
				int requestId,
				int clientReference,
				string connectionName,
				BrinoLin.Services.Application.Communication.CommunicationManagementService.OpenRequestParameters requestParameters,
				BrinoLin.Services.Application.Communication.CommunicationManagementService.ICommunicationManagementClient clientToMaster
				)
				: base(client, sequenceDomainName, requestId, null, clientToMaster)
			{
				_clientReference = clientReference;
				_connectionName = connectionName;
				_requestParameters = requestParameters;
			}

			/// <summary>
			/// Resumes the sequence waiting on _requestId with an OpenConnectionResponse that
			/// carries the failure and no handle. That is the same response type step 1 forwards,
			/// so the waiter sees one type on both success and failure.
			/// </summary>
			public override void Failed(
				CoDIAException failure,
				ConnectionParametersBase parameters
			)
			{
				// Flags any parameters object that is not OpenResponseParameters, because the
				// as-cast below would otherwise turn it into null without notice.
				DbC.Require(this, (parameters == null) || (parameters is BrinoLin.Services.Application.Communication.CommunicationManagementService.OpenResponseParameters), "Invalid OpenResponseParameters");
				CoRoutine.ContinueSequence(
					_requestId,
					new BrinoLin.Services.Implementation.Clients.Application.Communication.CommunicationManagementService.CommunicationManagementClientData.OpenConnectionResponse(
						_requestId,
						failure,
						null, /* no handle */
						parameters as BrinoLin.Services.Application.Communication.CommunicationManagementService.OpenResponseParameters
					)
				);
			}

			/// <summary>
			/// Step 0 hands the master-side client and the open arguments to the server's open
			/// sequence in a child context. Step 1 requires an OpenConnectionResponse and passes it
			/// on to requestId.
			/// </summary>
			protected override void Sequence_Execute(
				SequenceContext context,
				DMCommMasterServer server,
				int requestId)
			{
				if (context.ExecutionPosition < 0)
					throw new ExecutionNotStartedException();
				context.ExecutionState = SequenceContext.SequenceExecutionState.InProgress;
				switch (context.ExecutionPosition)
				{
					case 0: // called by parent sequence
						if (BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
							System.Diagnostics.Debugger.Break();
						DbC.RequireParameterNotNull(this, server);
						server.Sequence_OpenConnectionRequest(
							context.NewChild(),
							_clientToMaster,
							this._clientReference,
							this._connectionName,
							this._requestParameters
						);
						context.Yield();
						// True means wait and resume at position 1 later. False means the response
						// is ready, so case 1 runs immediately.
						if (context.WaitForResponse(1))
							return;
						else
							context.BreakAfterYield = true;
						goto case 1;
					case 1: // received response from child sequence
						if (BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
							System.Diagnostics.Debugger.Break();
						DbC.AssertResponseType(this, context,
							typeof(BrinoLin.Services.Implementation.Clients.Application.Communication.CommunicationManagementService.CommunicationManagementClientData.OpenConnectionResponse));
						// The child's OpenConnectionResponse goes to the waiting sequence as it
						// is; no handle is extracted here.
						CoRoutine.ContinueSequence(requestId, context.ExecutionResult.Result);
						context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
						break;
					default:
						throw new ExecutionFinishedException();
				}
			}

			/// <summary>
			/// Neither an override nor a sequence resume. It calls the client's
			/// OpenConnectionResponse directly with Success and the handle the server created for
			/// the connection.
			/// </summary>
			public void RespondSuccess(
				ConnectionHandle newHandle,
				BrinoLin.Services.Application.Communication.CommunicationManagementService.OpenResponseParameters responseParameters
			)
			{
				_client.OpenConnectionResponse(
					_requestId,
					CoDIAException.Success,
					newHandle,
					responseParameters
				);
			}
		}

		/// <summary>
		/// Aborts an existing connection through the master. Unlike CommError, both Failed and the
		/// base RespondSuccess resume the sequence waiting on _requestId with an
		/// AbortConnectionResponse.
		/// </summary>
		internal class AbortRequest : OnlineStateRequest
		{
			/// <summary>
			/// Protected and writable rather than readonly, so CommError's step 0 can pass the
			/// inherited value to the server.
			/// </summary>
			protected BrinoLin.Services.Application.Communication.CommunicationManagementService.AbortRequestParameters _abortRequestParameters;
			public AbortRequest(
				PrireLin.Services.Application.Communication.DeviceModelCommunicationService.IDeviceModelCommunicationClient client,
				string sequenceDomainName,
				int requestId,
				ConnectionHandle handle,
				BrinoLin.Services.Application.Communication.CommunicationManagementService.AbortRequestParameters parameters,
				BrinoLin.Services.Application.Communication.CommunicationManagementService.ICommunicationManagementClient clientToMaster
				)
				: base(client, sequenceDomainName, requestId, handle, clientToMaster)
			{
				_abortRequestParameters = parameters;
			}

			/// <summary>
			/// Builds an AbortConnectionResponse with the failure and any abort response
			/// parameters, and resumes the sequence for _requestId with it.
			/// </summary>
			public override void Failed(
				CoDIAException failure,
				ConnectionParametersBase parameters
			)
			{
				// Flags a parameters object of any other type, since the as-cast below would drop
				// it to null without notice.
				DbC.Require(this, (parameters == null) || (parameters is BrinoLin.Services.Application.Communication.CommunicationManagementService.AbortResponseParameters), "Invalid AbortResponseParameters");
				BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.ContinueSequence(
					_requestId,
					new BrinoLin.Services.Implementation.Clients.Application.Communication.CommunicationManagementService.CommunicationManagementClientData.AbortConnectionResponse(
						_requestId,
						failure,
						parameters as BrinoLin.Services.Application.Communication.CommunicationManagementService.AbortResponseParameters
					)
				);
			}

			/// <summary>
			/// Step 0 asks the server to abort the handle through the master-side client in a child
			/// context. Step 1 requires an AbortConnectionResponse before forwarding it to
			/// requestId.
			/// </summary>
			protected override void Sequence_Execute(SequenceContext context, DMCommMasterServer server, int requestId)
			{
				if (context.ExecutionPosition < 0)
					throw new ExecutionNotStartedException();
				context.ExecutionState = SequenceContext.SequenceExecutionState.InProgress;
				switch (context.ExecutionPosition)
				{
					case 0: // called by parent sequence
						if (BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
							System.Diagnostics.Debugger.Break();
						DbC.RequireParameterNotNull(this, server);
						server.Sequence_AbortConnectionRequest(
							context.NewChild(),
							this._clientToMaster,
							this._handle,
							this._abortRequestParameters
						);
						context.Yield();
						// Suspends when the response is still pending. Otherwise BreakAfterYield
						// is set and case 1 runs in this same call.
						if (context.WaitForResponse(1))
							return;
						else
							context.BreakAfterYield = true;
						goto case 1;
					case 1: // received response from child sequence
						if (BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
							System.Diagnostics.Debugger.Break();
						DbC.AssertResponseType(this, context,
							typeof(BrinoLin.Services.Implementation.Clients.Application.Communication.CommunicationManagementService.CommunicationManagementClientData.AbortConnectionResponse));
						CoRoutine.ContinueSequence(requestId, context.ExecutionResult.Result);
						context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
						break;
					default:
						throw new ExecutionFinishedException();
				}
			}
			/// <summary>
			/// Virtual so CommError can replace the sequence resume with a direct client
			/// notification. Here the waiter on _requestId receives a Success
			/// AbortConnectionResponse.
			/// </summary>
			public virtual void RespondSuccess(
				BrinoLin.Services.Application.Communication.CommunicationManagementService.AbortResponseParameters responseParameters
			)
			{
				CoRoutine.ContinueSequence(
					_requestId,
					new BrinoLin.Services.Implementation.Clients.Application.Communication.CommunicationManagementService.CommunicationManagementClientData.AbortConnectionResponse(
						_requestId,
						CoDIAException.Success,
						responseParameters
					)
				);
			}
		}

		/// <summary>
		/// Closes a connection through the master. Its success and failure paths both resume the
		/// sequence for _requestId with a CloseConnectionResponse.
		/// </summary>
		internal class CloseRequest : OnlineStateRequest
		{
			/// <summary>
			/// Close request parameters, forwarded with the handle and master-side client in step
			/// 0.
			/// </summary>
			readonly BrinoLin.Services.Application.Communication.CommunicationManagementService.CloseRequestParameters _parameters;
			public CloseRequest(
				PrireLin.Services.Application.Communication.DeviceModelCommunicationService.IDeviceModelCommunicationClient client,
				string sequenceDomainName,
				int requestId,
				ConnectionHandle handle,
				BrinoLin.Services.Application.Communication.CommunicationManagementService.CloseRequestParameters parameters,
				BrinoLin.Services.Application.Communication.CommunicationManagementService.ICommunicationManagementClient clientToMaster
				)
				: base(client, sequenceDomainName, requestId, handle, clientToMaster)
			{
				_parameters = parameters;
			}
			public override void Failed(
				CoDIAException failure,
				ConnectionParametersBase parameters
			)
			{
				// Accepts only null or CloseResponseParameters, because the as-cast below would
				// silently discard any other type.
				DbC.Require(this, (parameters == null) || (parameters is BrinoLin.Services.Application.Communication.CommunicationManagementService.CloseResponseParameters), "Invalid CloseResponseParameters");
				BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.ContinueSequence(
					_requestId,
					new BrinoLin.Services.Implementation.Clients.Application.Communication.CommunicationManagementService.CommunicationManagementClientData.CloseConnectionResponse(
						_requestId,
						failure,
						parameters as BrinoLin.Services.Application.Communication.CommunicationManagementService.CloseResponseParameters
					)
				);
			}

			/// <summary>
			/// Step 0 starts the server's close sequence in a child context. Step 1 requires a
			/// CloseConnectionResponse and forwards it unchanged to requestId.
			/// </summary>
			protected override void Sequence_Execute(SequenceContext context, DMCommMasterServer server, int requestId)
			{
				if (context.ExecutionPosition < 0)
					throw new ExecutionNotStartedException();
				context.ExecutionState = SequenceContext.SequenceExecutionState.InProgress;
				switch (context.ExecutionPosition)
				{
					case 0: // called by parent sequence
						if (BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
							System.Diagnostics.Debugger.Break();
						DbC.RequireParameterNotNull(this, server);
						server.Sequence_CloseConnectionRequest(
							context.NewChild(),
							this._clientToMaster,
							this._handle,
							this._parameters
						);
						context.Yield();
						// A pending response returns control to the coroutine. A ready one sets
						// BreakAfterYield and falls through to case 1.
						if (context.WaitForResponse(1))
							return;
						else
							context.BreakAfterYield = true;
						goto case 1;
					case 1: // received response from child sequence
						if (BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
							System.Diagnostics.Debugger.Break();
						DbC.AssertResponseType(this, context,
							typeof(BrinoLin.Services.Implementation.Clients.Application.Communication.CommunicationManagementService.CommunicationManagementClientData.CloseConnectionResponse));
						CoRoutine.ContinueSequence(requestId, context.ExecutionResult.Result);
						context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
						break;
					default:
						throw new ExecutionFinishedException();
				}
			}
			/// <summary>
			/// Success counterpart of Failed. The same response type carries CoDIAException.Success
			/// and the close response parameters to the waiter on _requestId.
			/// </summary>
			public void RespondSuccess(
				BrinoLin.Services.Application.Communication.CommunicationManagementService.CloseResponseParameters responseParameters
			)
			{
				BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.ContinueSequence(
					_requestId,
					new BrinoLin.Services.Implementation.Clients.Application.Communication.CommunicationManagementService.CommunicationManagementClientData.CloseConnectionResponse(
						_requestId,
						CoDIAException.Success,
						responseParameters
					)
				);
			}
		}

		/// <summary>
		/// Starts monitoring the given parameter descriptions on a connection. The monitoring
		/// client, handle and descriptions all go to Sequence_MonitorDeviceParametersRequest.
		/// </summary>
		internal sealed class MonitorRequest : MonitoringRequests
		{
			public MonitorRequest(
				PrireLin.Services.Application.Communication.DeviceModelCommunicationService.IDeviceParameterMonitoringClient client,
				string sequenceDomainName,
				int requestId,
				ConnectionHandle handle,
				PrireLin.Services.Application.Communication.DeviceModelCommunicationService.DeviceParameterDescription[] deviceParameters
				)
				: base(client, sequenceDomainName, requestId, handle, deviceParameters)
			{
			}

			/// <summary>
			/// The parameters argument is ignored. The failure response carries only the failure
			/// and the handle.
			/// </summary>
			public override void Failed(CoDIAException failure, ConnectionParametersBase parameters)
			{
				BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.ContinueSequence(
					_requestId,
					new PrireLin.Services.Implementation.Application.Communication.DeviceModelCommunicationService.DeviceParameterMonitoringClientData.MonitorDeviceParametersResponse(
						_requestId,
						failure,
						_handle
					)
				);
			}

			/// <summary>
			/// Same two steps as the other requests. Step 1 requires a
			/// MonitorDeviceParametersResponse before passing it to requestId.
			/// </summary>
			protected override void Sequence_Execute(SequenceContext context, DMCommMasterServer server, int requestId)
			{
				if (context.ExecutionPosition < 0)
					throw new ExecutionNotStartedException();
				context.ExecutionState = SequenceContext.SequenceExecutionState.InProgress;
				switch (context.ExecutionPosition)
				{
					case 0: // called by parent sequence
						if (BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
							System.Diagnostics.Debugger.Break();
						DbC.RequireParameterNotNull(this, server);
						server.Sequence_MonitorDeviceParametersRequest(
							context.NewChild(),
							this._client,
							this._handle,
							this._deviceParameters
						);
						context.Yield();
						// Returns while waiting. An already available response sets
						// BreakAfterYield and continues straight into case 1.
						if (context.WaitForResponse(1))
							return;
						else
							context.BreakAfterYield = true;
						goto case 1;
					case 1: // received response from child sequence
						if (BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
							System.Diagnostics.Debugger.Break();
						DbC.AssertResponseType(this, context,
							typeof(PrireLin.Services.Implementation.Application.Communication.DeviceModelCommunicationService.DeviceParameterMonitoringClientData.MonitorDeviceParametersResponse));
						CoRoutine.ContinueSequence(requestId, context.ExecutionResult.Result);
						context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
						break;
					default:
						throw new ExecutionFinishedException();
				}
			}

		}
		/// <summary>
		/// Stops monitoring the given descriptions. Its structure matches MonitorRequest, except
		/// that it uses the unmonitor server sequence and the UnmonitorDeviceParametersResponse
		/// type.
		/// </summary>
		internal sealed class UnmonitorRequest : MonitoringRequests
		{
			public UnmonitorRequest(
				PrireLin.Services.Application.Communication.DeviceModelCommunicationService.IDeviceParameterMonitoringClient client,
				string sequenceDomainName,
				int requestId,
				ConnectionHandle handle,
				PrireLin.Services.Application.Communication.DeviceModelCommunicationService.DeviceParameterDescription[] deviceParameters
				)
				: base(client, sequenceDomainName, requestId, handle, deviceParameters)
			{
			}

			/// <summary>
			/// Resumes the waiter on _requestId with an UnmonitorDeviceParametersResponse holding
			/// the failure and handle. The parameters argument is unused.
			/// </summary>
			public override void Failed(CoDIAException failure, ConnectionParametersBase parameters)
			{
				BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.ContinueSequence(
					_requestId,
					new PrireLin.Services.Implementation.Application.Communication.DeviceModelCommunicationService.DeviceParameterMonitoringClientData.UnmonitorDeviceParametersResponse(
						_requestId,
						failure,
						_handle
					)
				);
			}

			/// <summary>
			/// Step 0 calls Sequence_UnmonitorDeviceParametersRequest in a child context. Step 1
			/// checks for the unmonitor response type and forwards it to requestId.
			/// </summary>
			protected override void Sequence_Execute(SequenceContext context, DMCommMasterServer server, int requestId)
			{
				if (context.ExecutionPosition < 0)
					throw new ExecutionNotStartedException();
				context.ExecutionState = SequenceContext.SequenceExecutionState.InProgress;
				switch (context.ExecutionPosition)
				{
					case 0: // called by parent sequence
						if (BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
							System.Diagnostics.Debugger.Break();
						DbC.RequireParameterNotNull(this, server);
						server.Sequence_UnmonitorDeviceParametersRequest(
							context.NewChild(),
							this._client,
							this._handle,
							this._deviceParameters
						);
						context.Yield();
						if (context.WaitForResponse(1))
							return;
						else
							context.BreakAfterYield = true;
						goto case 1;
					case 1: // received response from child sequence
						if (BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
							System.Diagnostics.Debugger.Break();
						DbC.AssertResponseType(this, context,
							typeof(PrireLin.Services.Implementation.Application.Communication.DeviceModelCommunicationService.DeviceParameterMonitoringClientData.UnmonitorDeviceParametersResponse));
						CoRoutine.ContinueSequence(requestId, context.ExecutionResult.Result);
						context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
						break;
					default:
						throw new ExecutionFinishedException();
				}
			}
		}
		/// <summary>
		/// Sends the server notice that monitored parameters are invalid and waits for a
		/// MonitoredDeviceParametersInvalidResponse before passing it on.
		/// </summary>
		internal sealed class MonitorInvalidRequest : MonitoringRequests
		{
			public MonitorInvalidRequest(
				PrireLin.Services.Application.Communication.DeviceModelCommunicationService.IDeviceParameterMonitoringClient client,
				string sequenceDomainName,
				int requestId,
				ConnectionHandle handle,
				PrireLin.Services.Application.Communication.DeviceModelCommunicationService.DeviceParameterDescription[] deviceParameters
				)
				: base(client, sequenceDomainName, requestId, handle, deviceParameters)
			{
			}

			/// <summary>
			/// The failure response holds the failure and handle. The parameters argument plays no
			/// part.
			/// </summary>
			public override void Failed(CoDIAException failure, ConnectionParametersBase parameters)
			{
				BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.ContinueSequence(
					_requestId,
					new PrireLin.Services.Implementation.Application.Communication.DeviceModelCommunicationService.DeviceParameterMonitoringClientData.MonitoredDeviceParametersInvalidResponse(
						_requestId,
						failure,
						_handle
					)
				);
			}

			/// <summary>
			/// Step 0 runs Sequence_MonitoredDeviceParametersInvalidRequest in a child context.
			/// Step 1 asserts the invalid-response type and forwards the result to requestId.
			/// </summary>
			protected override void Sequence_Execute(SequenceContext context, DMCommMasterServer server, int requestId)
			{
				if (context.ExecutionPosition < 0)
					throw new ExecutionNotStartedException();
				context.ExecutionState = SequenceContext.SequenceExecutionState.InProgress;
				switch (context.ExecutionPosition)
				{
					case 0: // called by parent sequence
						if (BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
							System.Diagnostics.Debugger.Break();
						DbC.RequireParameterNotNull(this, server);
						server.Sequence_MonitoredDeviceParametersInvalidRequest(
							context.NewChild(),
							this._client,
							this._handle,
							this._deviceParameters
						);
						context.Yield();
						if (context.WaitForResponse(1))
							return;
						else
							context.BreakAfterYield = true;
						goto case 1;
					case 1: // received response from child sequence
						if (BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
							System.Diagnostics.Debugger.Break();
						DbC.AssertResponseType(this, context,
							typeof(PrireLin.Services.Implementation.Application.Communication.DeviceModelCommunicationService.DeviceParameterMonitoringClientData.MonitoredDeviceParametersInvalidResponse));
						CoRoutine.ContinueSequence(requestId, context.ExecutionResult.Result);
						context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
						break;
					default:
						throw new ExecutionFinishedException();
				}
			}
		}
		/// <summary>
		/// Reports a change of monitoring context, carrying both the previous and the replacement
		/// parameter descriptions for one handle.
		/// </summary>
		internal sealed class MonitorContextChangedRequest : MonitoringRequests
		{
			/// <summary>
			/// Replacement descriptions. The base keeps the old ones in _deviceParameters, and step
			/// 0 passes old before new, so the argument order matters.
			/// </summary>
			readonly PrireLin.Services.Application.Communication.DeviceModelCommunicationService.DeviceParameterDescription[] _newDeviceParameters;
			public MonitorContextChangedRequest(
				PrireLin.Services.Application.Communication.DeviceModelCommunicationService.IDeviceParameterMonitoringClient client,
				string sequenceDomainName,
				int requestId,
				ConnectionHandle handle,
				PrireLin.Services.Application.Communication.DeviceModelCommunicationService.DeviceParameterDescription[] oldDeviceParameters,
				PrireLin.Services.Application.Communication.DeviceModelCommunicationService.DeviceParameterDescription[] newDeviceParameters
				)
				: base(client, sequenceDomainName, requestId, handle, oldDeviceParameters)
			{
				_newDeviceParameters = newDeviceParameters;
			}

			/// <summary>
			/// Resumes the waiter on _requestId with a
			/// MonitoredDeviceParametersContextChangedResponse holding the failure and handle.
			/// parameters is ignored.
			/// </summary>
			public override void Failed(CoDIAException failure, ConnectionParametersBase parameters)
			{
				BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.ContinueSequence(
					_requestId,
					new PrireLin.Services.Implementation.Application.Communication.DeviceModelCommunicationService.DeviceParameterMonitoringClientData.MonitoredDeviceParametersContextChangedResponse(
						_requestId,
						failure,
						_handle
					)
				);
			}

			/// <summary>
			/// Step 0 hands both description arrays to the server's context-changed sequence. Step
			/// 1 requires the matching response type before forwarding it.
			/// </summary>
			protected override void Sequence_Execute(SequenceContext context, DMCommMasterServer server, int requestId)
			{
				if (context.ExecutionPosition < 0)
					throw new ExecutionNotStartedException();
				context.ExecutionState = SequenceContext.SequenceExecutionState.InProgress;
				switch (context.ExecutionPosition)
				{
					case 0: // called by parent sequence
						if (BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
							System.Diagnostics.Debugger.Break();
						DbC.RequireParameterNotNull(this, server);
						server.Sequence_MonitoredDeviceParametersContextChangedRequest(
							context.NewChild(),
							this._client,
							this._handle,
							this._deviceParameters,
							this._newDeviceParameters
						);
						context.Yield();
						if (context.WaitForResponse(1))
							return;
						else
							context.BreakAfterYield = true;
						goto case 1;
					case 1: // received response from child sequence
						if (BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
							System.Diagnostics.Debugger.Break();
						DbC.AssertResponseType(this, context,
							typeof(PrireLin.Services.Implementation.Application.Communication.DeviceModelCommunicationService.DeviceParameterMonitoringClientData.MonitoredDeviceParametersContextChangedResponse));
						CoRoutine.ContinueSequence(requestId, context.ExecutionResult.Result);
						context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
						break;
					default:
						throw new ExecutionFinishedException();
				}
			}
		}
		/// <summary>
		/// Reads the described device parameters. The client reference travels to
		/// Sequence_ReadDeviceParametersRequest and is echoed in the failure response.
		/// </summary>
		internal sealed class ReadRequest : ReadRequests
		{
			readonly int _clientRef;
			public ReadRequest(
				PrireLin.Services.Application.Communication.DeviceModelCommunicationService.IDeviceModelCommunicationClient client,
				string sequenceDomainName,
				int requestId,
				ConnectionHandle handle,
				int clientRef,
				PrireLin.Services.Application.Communication.DeviceModelCommunicationService.DeviceParameterDescription[] deviceParameters
				)
				: base(client, sequenceDomainName, requestId, handle, deviceParameters)
			{
				_clientRef = clientRef;
			}

			/// <summary>
			/// The failure response carries the handle and _clientRef, with null where read values
			/// would be.
			/// </summary>
			public override void Failed(CoDIAException failure, ConnectionParametersBase parameters)
			{
				BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.ContinueSequence(
					_requestId,
					new PrireLin.Services.Implementation.Application.Communication.DeviceModelCommunicationService.DeviceModelCommunicationClientData.ReadDeviceParametersResponse(
						_requestId,
						failure,
						_handle,
						_clientRef,
						null
					)
				);
			}

			/// <summary>
			/// Step 0 starts the server's read sequence with client, handle, client reference and
			/// descriptions. Step 1 requires a ReadDeviceParametersResponse and passes it to
			/// requestId.
			/// </summary>
			protected override void Sequence_Execute(SequenceContext context, DMCommMasterServer server, int requestId)
			{
				if (context.ExecutionPosition < 0)
					throw new ExecutionNotStartedException();
				context.ExecutionState = SequenceContext.SequenceExecutionState.InProgress;
				switch (context.ExecutionPosition)
				{
					case 0: // called by parent sequence
						if (BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
							System.Diagnostics.Debugger.Break();
						DbC.RequireParameterNotNull(this, server);
						server.Sequence_ReadDeviceParametersRequest(
							context.NewChild(),
							_client,
							_handle,
							this._clientRef,
							this._deviceParameters
						);
						context.Yield();
						if (context.WaitForResponse(1))
							return;
						else
							context.BreakAfterYield = true;
						goto case 1;
					case 1: // received response from child sequence
						if (BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
							System.Diagnostics.Debugger.Break();
						DbC.AssertResponseType(this, context,
							typeof(PrireLin.Services.Implementation.Application.Communication.DeviceModelCommunicationService.DeviceModelCommunicationClientData.ReadDeviceParametersResponse));
						CoRoutine.ContinueSequence(requestId, context.ExecutionResult.Result);
						context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
						break;
					default:
						throw new ExecutionFinishedException();
				}
			}
		}

		/// <summary>
		/// Derives from ReadWriteRequest, not ReadRequests, and keeps its own array of
		/// DeviceParameterValue items to write instead of descriptions.
		/// </summary>
		internal sealed class WriteRequest : ReadWriteRequest
		{
			readonly PrireLin.Services.Application.Communication.DeviceModelCommunicationService.DeviceParameterValue[] _deviceParameters;
			readonly int _clientRef;
			public WriteRequest(
				PrireLin.Services.Application.Communication.DeviceModelCommunicationService.IDeviceModelCommunicationClient client,
				string sequenceDomainName,
				int requestId,
				ConnectionHandle handle,
				int clientRef,
				PrireLin.Services.Application.Communication.DeviceModelCommunicationService.DeviceParameterValue[] deviceParameters
				)
				: base(client, sequenceDomainName, requestId, handle)
			{
				_deviceParameters = deviceParameters;
				_clientRef = clientRef;
			}

			/// <summary>
			/// Like ReadRequest, a failure echoes the handle and _clientRef and carries null for
			/// the result values.
			/// </summary>
			public override void Failed(CoDIAException failure, ConnectionParametersBase parameters)
			{
				BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.ContinueSequence(
					_requestId,
					new PrireLin.Services.Implementation.Application.Communication.DeviceModelCommunicationService.DeviceModelCommunicationClientData.WriteDeviceParametersResponse(
						_requestId,
						failure,
						_handle,
						_clientRef,
						null
					)
				);
			}

			/// <summary>
			/// Step 0 starts the server's write sequence with the values and client reference. Step
			/// 1 requires a WriteDeviceParametersResponse before forwarding it to requestId.
			/// </summary>
			protected override void Sequence_Execute(SequenceContext context, DMCommMasterServer server, int requestId)
			{
				if (context.ExecutionPosition < 0)
					throw new ExecutionNotStartedException();
				context.ExecutionState = SequenceContext.SequenceExecutionState.InProgress;
				switch (context.ExecutionPosition)
				{
					case 0: // called by parent sequence
						if (BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
							System.Diagnostics.Debugger.Break();
						DbC.RequireParameterNotNull(this, server);
						server.Sequence_WriteDeviceParametersRequest(
							context.NewChild(),
							_client,
							this._handle,
							this._clientRef,
							this._deviceParameters
						);
						context.Yield();
						if (context.WaitForResponse(1))
							return;
						else
							context.BreakAfterYield = true;
						goto case 1;
					case 1: // received response from child sequence
						if (BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
							System.Diagnostics.Debugger.Break();
						DbC.AssertResponseType(this, context,
							typeof(PrireLin.Services.Implementation.Application.Communication.DeviceModelCommunicationService.DeviceModelCommunicationClientData.WriteDeviceParametersResponse));
						CoRoutine.ContinueSequence(requestId, context.ExecutionResult.Result);
						context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
						break;
					default:
						throw new ExecutionFinishedException();
				}
			}
		}
		/// <summary>
		/// Answers from server state without starting any child sequence.
		/// </summary>
		internal sealed class GetConnectionStateRequest : ReadWriteRequest
		{
			public GetConnectionStateRequest(
				PrireLin.Services.Application.Communication.DeviceModelCommunicationService.IDeviceModelCommunicationClient client,
				string sequenceDomainName,
				int requestId,
				ConnectionHandle handle
				)
				: base(client, sequenceDomainName, requestId, handle)
			{
			}

			/// <summary>
			/// The failure is not passed on. The client instead receives a successful answer whose
			/// state is Closed.
			/// </summary>
			public override void Failed(CoDIAException failure, ConnectionParametersBase parameters)
			{
				_client.GetConnectionStateResponse(
					_requestId,
					CoDIAException.Success,
					PrireLin.Services.Application.Communication.DeviceModelCommunicationService.EGetConnectionState.Closed
				);
			}

			/// <summary>
			/// Single step: position 0 queries server.GetConnectionState for the handle, answers
			/// the client directly and finishes without yielding. The answer uses the stored
			/// _requestId, not the requestId argument.
			/// </summary>
			protected override void Sequence_Execute(SequenceContext context, DMCommMasterServer server, int requestId)
			{
				if (context.ExecutionPosition < 0)
					throw new ExecutionNotStartedException();
				context.ExecutionState = SequenceContext.SequenceExecutionState.InProgress;
				switch (context.ExecutionPosition)
				{
					case 0: // called by parent sequence
						if (BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
							System.Diagnostics.Debugger.Break();
						DbC.RequireParameterNotNull(this, server);
						_client.GetConnectionStateResponse(
							_requestId,
							CoDIAException.Success,
							server.GetConnectionState(_handle)
						);
						context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
						break;
					default:
						throw new ExecutionFinishedException();
				}
			}
		}

		/// <summary>
		/// Runs a batch of transactions under a lock key. It derives directly from
		/// CommunicationRequest, holding a transaction management client that is passed to the
		/// server with the handle, lock key and transactions.
		/// </summary>
		internal sealed class TransactionRequest : CommunicationRequest
		{
			readonly BrinoLin.Services.Application.Communication.TransactionManagementService.ITransactionManagementClient _client;
			readonly PrireLin.Services.Application.Communication.TransactionManagementService.TransactionRequestBase[] _transactions;
			readonly string _lockKey;

			public TransactionRequest(
				BrinoLin.Services.Application.Communication.TransactionManagementService.ITransactionManagementClient client,
				string sequenceDomainName,
				int requestId,
				ConnectionHandle handle,
				string lockKey,
				PrireLin.Services.Application.Communication.TransactionManagementService.TransactionRequestBase[] transactions
				)
				: base(sequenceDomainName, requestId, handle)
			{
				_client = client;
				_lockKey = lockKey;
				_transactions = transactions;
			}

			/// <summary>
			/// Resumes the waiter on _requestId with an ExecuteTransactionsResponse holding the
			/// failure and handle and no per-transaction responses. parameters is ignored.
			/// </summary>
			public override void Failed(CoDIAException failure, ConnectionParametersBase parameters)
			{
				BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.ContinueSequence(
					_requestId,
					new BrinoLin.Services.Implementation.Clients.Application.Communication.TransactionManagementService.TransactionManagementClientData.ExecuteTransactionsResponse(
						_requestId,
						failure,
						_handle,
						/* no responses*/ null
					)
				);
			}

			/// <summary>
			/// Step 0 starts Sequence_ExecuteTransactionsRequest in a child context. Step 1
			/// requires an ExecuteTransactionsResponse and forwards it to requestId.
			/// </summary>
			protected override void Sequence_Execute(SequenceContext context, DMCommMasterServer server, int requestId)
			{
				if (context.ExecutionPosition < 0)
					throw new ExecutionNotStartedException();
				context.ExecutionState = SequenceContext.SequenceExecutionState.InProgress;
				switch (context.ExecutionPosition)
				{
					case 0: // called by parent sequence
						if (BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
							System.Diagnostics.Debugger.Break();
						DbC.RequireParameterNotNull(this, server);
						server.Sequence_ExecuteTransactionsRequest(
							context.NewChild(),
							_client,
							this._handle,
							this._lockKey,
							this._transactions
						);
						context.Yield();
						if (context.WaitForResponse(1))
							return;
						else
							context.BreakAfterYield = true;
						goto case 1;
					case 1: // received response from child sequence
						if (BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
							System.Diagnostics.Debugger.Break();
						DbC.AssertResponseType(this, context,
							typeof(BrinoLin.Services.Implementation.Clients.Application.Communication.TransactionManagementService.TransactionManagementClientData.ExecuteTransactionsResponse));
						CoRoutine.ContinueSequence(requestId, context.ExecutionResult.Result);
						context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
						break;
					default:
						throw new ExecutionFinishedException();
				}
			}
		}

		/// <summary>
		/// Holds the device model communication client shared by the read, write, connection-state
		/// and online-state requests.
		/// </summary>
		internal abstract class ReadWriteRequest : CommunicationRequest
		{
			protected PrireLin.Services.Application.Communication.DeviceModelCommunicationService.IDeviceModelCommunicationClient _client;
			protected ReadWriteRequest(
				PrireLin.Services.Application.Communication.DeviceModelCommunicationService.IDeviceModelCommunicationClient client,
				string sequenceDomainName,
				int requestId,
				ConnectionHandle handle)
				: base(sequenceDomainName, requestId, handle)
			{ _client = client; }
		}

		/// <summary>
		/// Adds the parameter descriptions that ReadRequest forwards to the server.
		/// </summary>
		internal abstract class ReadRequests : ReadWriteRequest
		{
			protected PrireLin.Services.Application.Communication.DeviceModelCommunicationService.DeviceParameterDescription[] _deviceParameters;
			protected ReadRequests(
				PrireLin.Services.Application.Communication.DeviceModelCommunicationService.IDeviceModelCommunicationClient client,
				string sequenceDomainName,
				int requestId,
				ConnectionHandle handle,
				PrireLin.Services.Application.Communication.DeviceModelCommunicationService.DeviceParameterDescription[] deviceParameters)
				: base(client, sequenceDomainName, requestId, handle)
			{
				_deviceParameters = deviceParameters;
			}
		}
		/// <summary>
		/// Counterpart of ReadWriteRequest for monitoring: it holds an
		/// IDeviceParameterMonitoringClient instead, plus the descriptions, and both fields are
		/// readonly.
		/// </summary>
		internal abstract class MonitoringRequests : CommunicationRequest
		{
			protected readonly PrireLin.Services.Application.Communication.DeviceModelCommunicationService.IDeviceParameterMonitoringClient _client;
			protected readonly PrireLin.Services.Application.Communication.DeviceModelCommunicationService.DeviceParameterDescription[] _deviceParameters;
			protected MonitoringRequests(
				PrireLin.Services.Application.Communication.DeviceModelCommunicationService.IDeviceParameterMonitoringClient client,
				string sequenceDomainName,
				int requestId,
				ConnectionHandle handle,
				PrireLin.Services.Application.Communication.DeviceModelCommunicationService.DeviceParameterDescription[] deviceParameters)
				: base(sequenceDomainName, requestId, handle)
			{
				_client = client;
				_deviceParameters = deviceParameters;
			}
		}
		/// <summary>
		/// Adds the master-side communication management client, which the open, abort and close
		/// requests hand to the server in their step 0.
		/// </summary>
		internal abstract class OnlineStateRequest : ReadWriteRequest
		{
			protected BrinoLin.Services.Application.Communication.CommunicationManagementService.ICommunicationManagementClient _clientToMaster;
			protected OnlineStateRequest(
				PrireLin.Services.Application.Communication.DeviceModelCommunicationService.IDeviceModelCommunicationClient client,
				string sequenceDomainName,
				int requestId,
				ConnectionHandle handle,
				BrinoLin.Services.Application.Communication.CommunicationManagementService.ICommunicationManagementClient clientToMaster)
				: base(client, sequenceDomainName, requestId, handle)
			{
				_clientToMaster = clientToMaster;
			}
		}


		#endregion
	}
}

/*
 * Turns module timer requests into coroutine sequences that call the timer service and report each
 * outcome to the module timer client. A public request creates a SequenceContext for the
 * configured domain and starts a sequence whose function is a proxy. The proxy unpacks the saved
 * parameters and calls the implementation, which is entered once to send the request to the
 * ITimerServer and again to handle the timer response. The implementation's progress lives in the
 * context: ExecutionPosition selects the step, and an object stack and SequenceParameters carry
 * local state across the suspension.
 */
using System;
using System.Diagnostics;

using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.AsynchronousExecution.Implementation;
using static BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine;
using BrinoLin.Services.Implementation;
using BrinoLin.Services.Infrastructure.Base.TimerService;
using static BrinoLin.Services.Implementation.Clients.Infrastructure.Base.TimerClientData;

using PrireLin.Services.Infrastructure.ModuleTimerService;

namespace PrireLin.Services.Implementation.Infrastructure.ModuleTimerService
{
	public class ModuleTimerServer: ServiceBase, IModuleTimerServer
	{
		/// <summary>
		/// Domain name used to create a new SequenceContext for every incoming request.
		/// </summary>
		private string _sequenceDomainName;
		/// <summary>
		/// Module name sent with every call to the timer server.
		/// </summary>
		private string _moduleName;
		private ITimerServer _server;
		private IModuleTimerClient _client;

		public ModuleTimerServer(string sequenceDomainName, string moduleName, IModuleTimerClient client, ITimerServer server)
		{
			this._sequenceDomainName = sequenceDomainName;
			this._moduleName = moduleName;
			this._server = server;
			this._client = client;
		}

		// Auto-generated from service implementation model 'PFServices'
		#region IModuleTimerServer Members

		public void DelayRequest(int requestId, TimeSpan delay)
		{
			// A new context per call keeps concurrent requests from sharing sequence state.
			this.Sequence_DelayRequest(new SequenceContext(this._sequenceDomainName), requestId, delay);
		}

		public void SynchronizeRequest(int requestId)
		{
			this.Sequence_SynchronizeRequest(new SequenceContext(this._sequenceDomainName), requestId);
		}

		#endregion

		#region Auto-generated Stuff

		[SequenceImplementationFound(SequenceSynchronizationType.Required)]
		private void Sequence_DelayRequest_Proxy_86AA7160(SequenceContext context)
		{
			// SequenceParameters holds the arguments in call order, with p[0] the requestId and
			// p[1] the delay, as passed to ExecuteSequence and rewritten before suspending; the
			// casts fail if that order changes.
			object[] p = context.SequenceParameters;
			this.Sequence_DelayRequest_Impl_86AA7160(context, (int)p[0], (TimeSpan)p[1]);
		}

		private void Sequence_DelayRequest(SequenceContext context, int requestId, TimeSpan delay)
		{
			SequenceFunction function = new SequenceFunction(this.Sequence_DelayRequest_Proxy_86AA7160);
			// A null context is replaced with a default one, but a context that is already
			// disposed is rejected, so one context cannot start a second run.
			if (context == null)
				context = new SequenceContext();
			if (context.IsDisposed())
				throw new System.ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");				
			// The function is stored in the context so that ExecuteSequence reaches the proxy
			// through it.
			context.ContextInformation.SequenceFunction = function;
			CoRoutine.ExecuteSequence(context, requestId, delay);
		}

		private void Sequence_DelayRequest_Impl_86AA7160(SequenceContext context, int requestId, TimeSpan delay)
		{
			DelayResponse localResponse = null;
			// ExecutionPosition drives two steps: 0 sends the request, 1 skips sending and handles
			// the response, and anything above 1 throws ExecutionFinishedException.
			if (context.ExecutionPosition < 0)
				throw new ExecutionNotStartedException();

			context.ExecutionState = SequenceContext.SequenceExecutionState.Executing;
			// On every entry after the first, the value pushed just before suspending is popped
			// back, which keeps the object stack balanced; at position 0 nothing has been pushed
			// yet.
			if (context.ExecutionPosition != 0)
				localResponse = (DelayResponse)context.PopObject();
			if (context.ExecutionPosition != 1)
			{
				if (context.ExecutionPosition > 1)
					throw new ExecutionFinishedException();
				if (AutomaticBreakpoints.ProcessAtomaticBreak(context))
					Debugger.Break();
				// The requestId guard runs only on the first entry, before anything is sent; a
				// value of -1 is refused.
				DbC.Require(this, !(requestId == -1), "Invalid requestId");
				// The timer server gets the context's RequestIdentifier, while the caller's
				// requestId is kept for the reply to the client at the end.
				this._server.DelayRequest(context.RequestIdentifier, this._moduleName, delay);
				context.Yield();
				// When WaitForResponse(1) is true, the local response and both arguments are saved
				// into the context and the method returns, suspending the sequence; otherwise
				// BreakAfterYield is set and execution falls through to handle the result in the
				// same call.
				if (context.WaitForResponse(1))
				{
					context.PushObject(localResponse);
					context.SequenceParameters[0] = requestId;
					context.SequenceParameters[1] = delay;
					return;
				}
				context.BreakAfterYield = true;
			}
			if (AutomaticBreakpoints.ProcessAtomaticBreak(context))
				Debugger.Break();
			// At position 1 the saved response is popped, the sending block is skipped,
			// ExecutionResult.Result is asserted to be a DelayResponse, and its ResponseCode goes
			// to the client under the original requestId.
			DbC.Assert(this, context.ExecutionResult.Result is DelayResponse, "Sequence_DelayRequest: DelayRequest returned invalid response class");
			localResponse = context.ExecutionResult.Result as DelayResponse;
			this._client.DelayResponse(requestId, localResponse.ResponseCode);
			context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
		}


		[SequenceImplementationFound(SequenceSynchronizationType.Required)]
		private void Sequence_SynchronizeRequest_Proxy_B084F2F3(SequenceContext context)
		{
			object[] p = context.SequenceParameters;
			// The layout matches the delay sequence but with only p[0] as the requestId, so the
			// rewrite before suspending touches a single slot.
			this.Sequence_SynchronizeRequest_Impl_B084F2F3(context, (int)p[0]);
		}

		private void Sequence_SynchronizeRequest(SequenceContext context, int requestId)
		{
			SequenceFunction function = new SequenceFunction(this.Sequence_SynchronizeRequest_Proxy_B084F2F3);
			if (context == null)
				context = new SequenceContext();

			if (context.IsDisposed())
				throw new System.ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");				
			context.ContextInformation.SequenceFunction = function;
			CoRoutine.ExecuteSequence(context, requestId);
		}

		private void Sequence_SynchronizeRequest_Impl_B084F2F3(SequenceContext context, int requestId)
		{
			SynchronizeResponse localResponse = null;
			if (context.ExecutionPosition < 0)
				throw new ExecutionNotStartedException();					

			context.ExecutionState = SequenceContext.SequenceExecutionState.Executing;
			if (context.ExecutionPosition != 0)
				localResponse = (SynchronizeResponse)context.PopObject();
			if (context.ExecutionPosition != 1)
			{
				if (context.ExecutionPosition > 1)
					throw new ExecutionFinishedException();
				if (AutomaticBreakpoints.ProcessAtomaticBreak(context))
					Debugger.Break();
				DbC.Require(this, !(requestId == -1), "Invalid requestId");
				// The flow matches DelayRequest without a delay: send with RequestIdentifier and
				// the module name, suspend, then at position 1 check for a SynchronizeResponse and
				// reply to the client.
				this._server.SynchronizeRequest(context.RequestIdentifier, this._moduleName);
				context.Yield();
				if (context.WaitForResponse(1))
				{
					context.PushObject(localResponse);
					context.SequenceParameters[0] = requestId;
					return;
				}
				context.BreakAfterYield = true;
			}
			if (AutomaticBreakpoints.ProcessAtomaticBreak(context))
				Debugger.Break();
			DbC.Assert(this, context.ExecutionResult.Result is SynchronizeResponse, "Sequence_SynchronizeRequest: SynchronizeRequest returned invalid response class");
			localResponse = context.ExecutionResult.Result as SynchronizeResponse;
			this._client.SynchronizeResponse(requestId, localResponse.ResponseCode);
			context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
		}

		#endregion
	}
}

using System;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.AsynchronousExecution.Implementation;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Infrastructure.Logging;
using BrinoLin.Services.Infrastructure.Base.TimerService;
using BrinoLin.Infrastructure;

namespace PrireLin.Services.Implementation.Infrastructure
{
	/// <summary>
	/// The client that has to be implemented by each module that wants to receive
	/// fatal error notifications.
	/// </summary>
	/// <remarks>
	/// The module has to implement a client version
	/// of the module that can be entered into the service request. The fatal errors
	/// will be send to this client object instead of the module itself.
	/// </remarks>
	public class ModuleFailureClient : MarshalByRefObject, PrireLin.Services.Infrastructure.IModuleFailureClient
	{
		private readonly ITimerServer _timerServer;
		private readonly string _moduleId;
		private readonly string _sequenceDomain;

		/// <summary>
		/// sequenceDomain may be null; only timerServer and moduleId are required.
		/// </summary>
		public ModuleFailureClient(ITimerServer timerServer, string moduleId, string sequenceDomain)
		{
			DbC.RequireParameterNotNull(this, timerServer);
			DbC.RequireParameterNotNull(this, moduleId);

			_timerServer = timerServer;
			_moduleId = moduleId;
			_sequenceDomain = sequenceDomain;
		}

		/// <summary>
		/// Notification about a fatal error in the application.
		/// </summary>
		/// <param name="fatalError">The fatalerror that occurred and 
		/// that the application cannot recover from.</param>
		void PrireLin.Services.Infrastructure.IModuleFailureClient.FatalErrorNotification(BrinoLinException fatalError)
		{
			// A fresh context is created per notification, so each fatal error runs its own
			// sequence in _sequenceDomain.
			Sequence_FatalErrorNotification(new SequenceContext(_sequenceDomain), fatalError);
		}


		private void Sequence_FatalErrorNotification_Impl_0FEF2628(SequenceContext context, BrinoLinException fatalError)
		{
			// Only positions 0 and 1 are valid. A negative position means not started, and
			// anything above 1 means finished.
			if (context.ExecutionPosition < 0)
				throw new ExecutionNotStartedException();
			context.ExecutionState = SequenceContext.SequenceExecutionState.Executing;
			if (context.ExecutionPosition > 1)
				throw new ExecutionFinishedException();

			if (context.ExecutionPosition == 0)
			{
				if ( CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context) )
					System.Diagnostics.Debugger.Break();
				if ( _timerServer != null)
				{
					// A synchronize request for this module goes out under the context's request
					// id before the error is reported.
					_timerServer.SynchronizeRequest(context.RequestIdentifier, _moduleId );
					context.Yield();
					if ( context.WaitForResponse(1) ) 
					{
						// When the sequence has to wait, the error is parked in
						// SequenceParameters[0], and the proxy reads it from there when the
						// sequence resumes.
						context.SequenceParameters[0] = fatalError;
						return;
					}
					context.BreakAfterYield = true;
					if ( CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context) )
						System.Diagnostics.Debugger.Break();
				}
			}
			else
			{
				if ( CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context) )
					System.Diagnostics.Debugger.Break();
			}

			// Both the path that did not wait and the resumed path end here, so the error is
			// reported only after the synchronize step.
			DbC.Fail(this, "Caught fatal error: \"" + fatalError.Message + "\"", fatalError );
			context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
		}

		[SequenceImplementationFound(SequenceSynchronizationType.Required)]
		private void Sequence_FatalErrorNotification_Proxy_0FEF2628(SequenceContext context)
		{
			// parameters[0] has to hold a BrinoLinException, or the cast fails.
			object[] parameters = context.SequenceParameters;
			Sequence_FatalErrorNotification_Impl_0FEF2628(context, (BrinoLinException) parameters[0]);
		}

		private void Sequence_FatalErrorNotification(SequenceContext context, BrinoLinException fatalError)
		{
			SequenceFunction function = new SequenceFunction(Sequence_FatalErrorNotification_Proxy_0FEF2628);
			// A null context starts a new sequence, and a disposed one is rejected rather than
			// reused.
			if (context == null)
				context = new SequenceContext();
			if (context.IsDisposed())
				throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
			context.ContextInformation.SequenceFunction = function;
			CoRoutine.ExecuteSequence(context, fatalError);
		}

	}
}

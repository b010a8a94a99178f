/*
 * Lets one sequence wait until another sequence context has finished. If the awaited context is
 * already finished, the waiting sequence completes at once. Otherwise it records its own request
 * identifier, subscribes to the awaited context's OnExecutionFinished event and suspends, and the
 * event handler continues it by that identifier. On resumption the handler is unsubscribed before
 * the waiting sequence ends.
 */
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.AsynchronousExecution.Implementation;
using BrinoLin.Infrastructure.DesignByContract;

namespace BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Managers.Communication
{
	internal class SequenceFinishedNotifier
	{
		/// <summary>
		/// Request identifier of the suspended waiting sequence, used by the finished-event handler
		/// to continue it. The field holds one identifier, so each new wait on this instance
		/// overwrites the previous one.
		/// </summary>
		private int _callIdentifier;
		void context_OnExecutionFinished(SequenceContext context)
		{
			DbC.Require(this, context != null, "Context may not be null.");
			CoRoutine.ContinueSequence(_callIdentifier);
		}

		[Sequence]
		private void Sequence_WaitUntilCloseSequenceComplete_Impl(SequenceContext context, SequenceContext contextToWaitFor)
		{
			// The flag is set only when no subscription was made, so the unsubscribe below runs
			// only for a wait that subscribed. On resumption it is a fresh false, which matches
			// the subscribed case.
			bool alreadyFinished = false;
			if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();
			context.ExecutionState = SequenceContext.SequenceExecutionState.Running;

			if (context.ExecutionPosition != 1)
			{
				if (context.ExecutionPosition > 1) throw new ExecutionFinishedException();
				if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
				if (contextToWaitFor.IsFinished())
				{
					alreadyFinished = true;
				}
				else
				{
					_callIdentifier = context.RequestIdentifier;
					contextToWaitFor.OnExecutionFinished += new SequenceContext.OnExecutionFinishedEventHandler(context_OnExecutionFinished);
					context.Yield();
					if (context.WaitForResponse(1))
					{
						context.SequenceParameters[0] = contextToWaitFor;
						return;
					}
					context.BreakAfterYield = true;
				}
			}

			if (!alreadyFinished)
			{
				if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
				// Removing a new delegate detaches the handler added earlier, because delegates
				// with the same target and method compare equal.
				contextToWaitFor.OnExecutionFinished -= new SequenceContext.OnExecutionFinishedEventHandler(context_OnExecutionFinished);
			}
			context.ExecutionState = SequenceContext.SequenceExecutionState.Ready;
		}

		// The entry point of the processed body above: CoRoutine.ExecuteSequence runs it through the
		// proxy, which takes the context to wait for back from the context's SequenceParameters.
		[SequenceImplementationFound]
		private void Sequence_WaitUntilCloseSequenceComplete_Proxy(SequenceContext context)
		{
			Sequence_WaitUntilCloseSequenceComplete_Impl(context, (SequenceContext)context.SequenceParameters[0]);
		}

		public void Sequence_WaitUntilCloseSequenceComplete(SequenceContext context, SequenceContext contextToWaitFor)
		{
			context.ContextInformation.SequenceFunction = new SequenceFunction(Sequence_WaitUntilCloseSequenceComplete_Proxy);
			CoRoutine.ExecuteSequence(context, contextToWaitFor);
		}
	}
}

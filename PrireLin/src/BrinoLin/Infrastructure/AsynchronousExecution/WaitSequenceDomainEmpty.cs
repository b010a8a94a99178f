using System;
using System.Diagnostics;
using BrinoLin.Infrastructure.AsynchronousExecution.Implementation;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Infrastructure.Logging;

namespace BrinoLin.Infrastructure.AsynchronousExecution
{
	/// <summary>
	/// A child sequence that finishes once no sequence of the given domain is running any more. It
	/// finishes at once when the domain is empty already; else it is continued by the domain's
	/// <see cref="SequenceDomains.OnDomainEmpty"/> event. Run it in another domain than the one it
	/// waits for, or it would wait for itself.
	/// </summary>
	public class WaitSequenceDomainEmpty : IInstanceInfo
	{
		private readonly string _sequenceDomain;
		private int _waitingRequestIdentifier;

		public WaitSequenceDomainEmpty(string sequenceDomain)
		{
			DbC.RequireParameterNotNull(this, sequenceDomain);
			_sequenceDomain = sequenceDomain;
		}

		public void Sequence_WaitUntilDomainEmpty(SequenceContext context)
		{
			StartSequence(context, new SequenceFunction(Sequence_WaitUntilDomainEmpty_Proxy));
		}

		/// <summary>
		/// The same wait, for callers that run synchronized with the module's thread.
		/// </summary>
		public void Sequence_WaitUntilDomainEmptySynchronized(SequenceContext context)
		{
			StartSequence(context, new SequenceFunction(Sequence_WaitUntilDomainEmptySynchronized_Proxy));
		}

		[SequenceImplementationFound]
		private void Sequence_WaitUntilDomainEmpty_Proxy(SequenceContext context)
		{
			Sequence_WaitUntilDomainEmpty_Impl(context);
		}

		[SequenceImplementationFound(SequenceSynchronizationType.Synchronized)]
		private void Sequence_WaitUntilDomainEmptySynchronized_Proxy(SequenceContext context)
		{
			Sequence_WaitUntilDomainEmpty_Impl(context);
		}

		private static void StartSequence(SequenceContext context, SequenceFunction function)
		{
			if (context == null)
				context = new SequenceContext();
			if (context.IsDisposed())
				throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
			context.ContextInformation.SequenceFunction = function;
			CoRoutine.ExecuteSequence(context, new object[0]);
		}

		/// <summary>
		/// Position 0 checks the domain and yields while it still runs sequences; position 1 is
		/// reached when the domain has become empty.
		/// </summary>
		private void Sequence_WaitUntilDomainEmpty_Impl(SequenceContext context)
		{
			if (context.ExecutionPosition < 0)
				throw new ExecutionNotStartedException();
			context.ExecutionState = SequenceContext.SequenceExecutionState.Executing;
			if (context.ExecutionPosition != 1)
			{
				if (context.ExecutionPosition > 1)
					throw new ExecutionFinishedException();
				if (AutomaticBreakpoints.ProcessAtomaticBreak(context))
					Debugger.Break();
				// The handler goes on before the count is read, so a domain that empties in between
				// still continues this sequence.
				_waitingRequestIdentifier = context.RequestIdentifier;
				CoRoutine.SequenceDomains.OnDomainEmpty += SequenceDomains_OnDomainEmpty;
				if (CoRoutine.SequenceDomains.GetSequencesCount(_sequenceDomain) > 0)
				{
					context.Yield();
					if (context.WaitForResponse(1))
						return;
					context.BreakAfterYield = true;
				}
				else
				{
					CoRoutine.SequenceDomains.OnDomainEmpty -= SequenceDomains_OnDomainEmpty;
				}
			}
			if (AutomaticBreakpoints.ProcessAtomaticBreak(context))
				Debugger.Break();
			context.SetSequenceResult(CoDIAException.Success, new object[0]);
			context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
		}

		private void SequenceDomains_OnDomainEmpty(string domainName)
		{
			if (domainName != _sequenceDomain)
				return;
			CoRoutine.SequenceDomains.OnDomainEmpty -= SequenceDomains_OnDomainEmpty;
			CoRoutine.ContinueSequence(_waitingRequestIdentifier);
		}

		string IInstanceInfo.ContextInfo()
		{
			return null;
		}

		string IInstanceInfo.InstanceName()
		{
			return _sequenceDomain;
		}
	}
}

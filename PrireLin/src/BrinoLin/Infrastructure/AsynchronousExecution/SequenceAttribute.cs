using System;
using BrinoLin.Infrastructure.DesignByContract;

// ReSharper disable once CheckNamespace
namespace BrinoLin.Infrastructure.AsynchronousExecution
{
	/// <summary>
	/// Use this class to label methods as sequences.
	/// </summary>
	/// <remarks>Does nothing on program execution, is only recognized by the CoRoutine Weaver</remarks>
	[AttributeUsage(AttributeTargets.Method)]
	public sealed partial class SequenceAttribute : Attribute
	{
		/// <summary>
		/// Sequence Synchronization Type
		/// Does not matter at runtime, used by the CoRoutine Weaver
		/// </summary>
		/// <remarks>
		/// Default is none, which is synchronized with caller.
		/// To define a sequence in a domain, please see
		/// <see cref="IAbstractServer.CreateSequenceDomain"/> and <see cref="IAbstractClient.ExecuteInSequence"/>.
		/// </remarks>
		public SequenceAttribute()
		{
			// Any runtime call of this constructor reports a contract failure, so this body only
			// runs when the post-build weaving step has not replaced it.
			DbC.Fail(this, "Please use CoRoutine Compiler utility in Post Build Step to enable CoRoutines support.", null);
		}

		/// <summary>
		/// Use this constructor to emphasize that a sequence should always run in a dedicated thread domain.
		/// Does nothing at program execution.
		/// </summary>
		/// <param name="sequenceSynchronizationType">Only parameter is <see cref="SequenceSynchronizationType.Required"/>.</param>
		public SequenceAttribute(SequenceSynchronizationType sequenceSynchronizationType)
		{
			// Same failure as the parameterless constructor; the weaving step is expected to
			// replace this body too.
			DbC.Fail(this, "Please use CoRoutine Compiler utility in Post Build Step to enable CoRoutines support.", null);
			// The only accepted argument is Required; any other value also fails this assertion.
			DbC.Assert(this, sequenceSynchronizationType == SequenceSynchronizationType.Required, "this assert is only used to use the parameter once");
		}
	}
}

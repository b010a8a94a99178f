namespace BrinoLin.Infrastructure.AsynchronousExecution
{
	/// <summary>
	/// How a sequence is synchronized with the threads that continue it. The engine treats
	/// <see cref="Required"/> as "the sequence locks its own sync root, continues may come from any
	/// thread"; every other value runs the sequence synchronized with its caller.
	/// </summary>
	public enum SequenceSynchronizationType
	{
		/// <summary>Synchronized with the caller (default).</summary>
		NotRequired = 0,

		/// <summary>The sequence may be continued from other threads and locks its own sync root.</summary>
		Required,

		/// <summary>Synchronized with the caller; named so in the sequence attributes of the callers.</summary>
		Synchronized,

		/// <summary>As Required: a sequence a caller waits for while its answers come on a module thread (the FDT 1.2 host's sequences).</summary>
		Synchronous,

		/// <summary>Synchronized with the caller; named so in the sequence attributes of the callers.</summary>
		RequestSynchronized,

		/// <summary>Synchronized with the caller; named so in the sequence attributes of the callers.</summary>
		DoubleSynchronized,

		/// <summary>Synchronized with the caller; named so in the sequence attributes of the callers.</summary>
		Reentrant,

		/// <summary>Synchronized with the caller; named so in the sequence attributes of the callers.</summary>
		Manual,

		/// <summary>As Required: a sequence continued on a thread other than the module's (the GUI's answer) that goes back to
		/// it through Sequence_SynchronizeToCoDIAThread, whose answer comes on the module's thread (074's control port).</summary>
		AllowCallingCoDIAThread,

		/// <summary>As Required: the sequence may be continued from other threads (the FDT 1.2 host's gateway answers on a module thread).</summary>
		AsynchronousAllowed
	}
}

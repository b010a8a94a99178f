using System;
using System.Runtime.Serialization;
using BrinoLin.Infrastructure.Exceptions;

namespace BrinoLin.Infrastructure.AsynchronousExecution.Implementation
{
	/// <summary>
	/// An exception escaped a sequence function; the original exception is the inner exception.
	/// </summary>
	[Serializable]
	public sealed class CoRoutineException : CoDIAException
	{
		public CoRoutineException(string message) : base(message)
		{
		}

		public CoRoutineException(string message, Exception innerException) : base(message, innerException)
		{
		}

		private CoRoutineException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}
	}

	/// <summary>
	/// Result of a sequence that was cancelled before it finished.
	/// </summary>
	[Serializable]
	public sealed class SequenceCanceledException : CoDIAException
	{
		public SequenceCanceledException() : base("The sequence was cancelled.")
		{
		}

		private SequenceCanceledException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}
	}
}

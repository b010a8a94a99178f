/*
 * Defines two sealed exceptions, both derived from CoDIAException, for misused sequence execution:
 * one for starting a sequence other than through CoRoutine.ExecuteSequence, one for continuing a
 * sequence that has already finished. Each type's parameterless and inner-exception constructors
 * supply a fixed default message, its message overloads replace that message, and a private
 * constructor rebuilds it from serialized state.
 */
using System;
using System.Runtime.Serialization;
using BrinoLin.Infrastructure.Exceptions;

namespace BrinoLin.Infrastructure.AsynchronousExecution.Implementation
{
	/// <summary>
	/// This exception is thrown when the sequence execution is started in incorrect manner.
	/// </summary>
	[Serializable]
	public sealed class ExecutionNotStartedException : CoDIAException
	{
		/// <summary>
		/// Used only by the parameterless and inner-exception constructors; passing a message
		/// replaces this text.
		/// </summary>
		private const string ExceptionMessage = "The execution of sequence cannot be started in this way. Please start the execution with CoRoutine.ExecuteSequence function.";

		public ExecutionNotStartedException() : base(ExceptionMessage)
		{
		}

		public ExecutionNotStartedException(Exception innerException) : base(ExceptionMessage, innerException) 
		{
		}

		public ExecutionNotStartedException(string message) : base(message)
		{
		}

		public ExecutionNotStartedException(string message, Exception innerException) : base(message, innerException)
		{
		}

		/// <summary>
		/// Private because the class is sealed; serialization reaches it anyway and hands the
		/// stored state to the base class.
		/// </summary>
		private ExecutionNotStartedException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}
	}
	
	/// <summary>
	/// This exception is thrown on continuing/resuming the execution of already ended sequence.
	/// </summary>
	[Serializable]
	public sealed class ExecutionFinishedException : CoDIAException
	{
		/// <summary>
		/// Default text for the constructors without a message; it names the function that restarts
		/// the sequence.
		/// </summary>
		private const string ExceptionMessage = "The execution of sequence was already finished. Please restart sequence with CoRoutine.ExecuteSequence function.";

		public ExecutionFinishedException() : base(ExceptionMessage)
		{

		}

		public ExecutionFinishedException(Exception innerException) : base(ExceptionMessage, innerException)
		{

		}

		public ExecutionFinishedException(string message) : base(message)
		{

		}

		public ExecutionFinishedException(string message, Exception innerException) : base(message, innerException)
		{

		}

		private ExecutionFinishedException(SerializationInfo info, StreamingContext context) : base(info, context)
		{

		}
	}
}

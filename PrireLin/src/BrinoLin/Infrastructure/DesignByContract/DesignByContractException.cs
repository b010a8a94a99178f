using System;
using System.Runtime.Serialization;
using BrinoLin.Infrastructure.Exceptions;

namespace BrinoLin.Infrastructure.DesignByContract
{
	/// <summary>
	/// Thrown by <see cref="DbC"/> when a contract is broken.
	/// </summary>
	[Serializable]
	public class DesignByContractException : CoDIAException
	{
		public DesignByContractException(string message) : base(message)
		{
		}

		public DesignByContractException(string message, Exception innerException) : base(message, innerException)
		{
		}

		protected DesignByContractException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}
	}

	/// <summary>
	/// A precondition of a method (<see cref="DbC.Require(object, bool, string)"/> and its kin) is broken.
	/// </summary>
	[Serializable]
	public class PreconditionException : DesignByContractException
	{
		public PreconditionException(string message) : base(message)
		{
		}

		public PreconditionException(string message, Exception innerException) : base(message, innerException)
		{
		}

		protected PreconditionException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}
	}

	/// <summary>
	/// A postcondition of a method (<see cref="DbC.Ensure(object, bool, string)"/>) is broken.
	/// </summary>
	[Serializable]
	public class PostconditionException : DesignByContractException
	{
		public PostconditionException(string message) : base(message)
		{
		}

		public PostconditionException(string message, Exception innerException) : base(message, innerException)
		{
		}

		protected PostconditionException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}
	}

	/// <summary>
	/// An assertion (<see cref="DbC.Assert(object, bool, string)"/>, <see cref="DbC.Fail(object, string)"/>) is broken.
	/// </summary>
	[Serializable]
	public class AssertionException : DesignByContractException
	{
		public AssertionException(string message) : base(message)
		{
		}

		public AssertionException(string message, Exception innerException) : base(message, innerException)
		{
		}

		protected AssertionException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}
	}
}

using System;
using System.Runtime.Serialization;

namespace BrinoLin.Infrastructure.Exceptions
{
	/// <summary>
	/// Base of all framework exceptions. An instance is also the result code of every asynchronous
	/// response: <see cref="Success"/> stands for a request that succeeded, every other instance
	/// describes the failure. The framework calls the same class <c>BrinoLinException</c>.
	/// </summary>
	[Serializable]
	public class CoDIAException : Exception
	{
		/// <summary>
		/// Result code of a successful request.
		/// </summary>
		public static readonly CoDIAException Success = new CoDIAException("Success", true);

		/// <summary>
		/// Placeholder for a result variable that has not been given a result yet.
		/// </summary>
		public static readonly CoDIAException ExceptionNotInitialized = new CoDIAException("Exception not initialized");

		private readonly bool _isSuccess;

		public CoDIAException()
		{
		}

		public CoDIAException(string message) : base(message)
		{
		}

		public CoDIAException(Exception innerException) : base(innerException == null ? null : innerException.Message, innerException)
		{
		}

		public CoDIAException(string message, Exception innerException) : base(message, innerException)
		{
		}

		private CoDIAException(string message, bool isSuccess) : base(message)
		{
			_isSuccess = isSuccess;
		}

		protected CoDIAException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
			_isSuccess = info.GetBoolean("IsSuccess");
		}

		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);
			info.AddValue("IsSuccess", _isSuccess);
		}

		/// <summary>
		/// True for the <see cref="Success"/> result (also after it crossed a remoting boundary).
		/// </summary>
		public bool IsSuccess()
		{
			return _isSuccess;
		}

		/// <summary>
		/// A copy of this exception (the same result), e.g. to throw a stored result again without
		/// touching the stored instance.
		/// </summary>
		public virtual object Clone()
		{
			return MemberwiseClone();
		}

		/// <summary>
		/// The text that explains the result: the message followed by the messages of the inner exceptions.
		/// </summary>
		public string Explanation
		{
			get
			{
				string explanation = Message;
				for (Exception inner = InnerException; inner != null; inner = inner.InnerException)
					explanation += " -> " + inner.Message;
				return explanation;
			}
		}
	}
}

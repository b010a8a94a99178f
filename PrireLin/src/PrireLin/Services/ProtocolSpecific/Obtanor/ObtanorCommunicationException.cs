#region Namespace imports

using System;
using System.Runtime.Serialization;

using BrinoLin.Services.Application.Communication.TransactionManagementService;

#endregion

namespace PrireLin.Services.ProtocolSpecific.Obtanor
{
	/// <summary>
	///   Exception thrown in case the obtanor communication failed.
	/// </summary>
	[Serializable]
	public class ObtanorCommunicationException : TransactionManagementException
	{
		#region Fields

		/// <summary>
		///   Serialization name for the error code.
		/// </summary>
		private const string _serializeErrorCodeName = "ObtanorCommunicationException_errorCode";

		/// <summary>
		///   Error code for this exception.
		/// </summary>
		private readonly int _errorCode;

		#endregion

		#region Properties

		/// <summary>
		///   Gets the error code.
		/// </summary>
		/// <value>The error code.</value>
		public int ErrorCode
		{
			get { return _errorCode; }
		}
		#endregion

		#region Construction

		/// <summary>
		///   Constructor using an <see cref = "ObtanorErrorResponse" />.
		/// </summary>
		/// <param name = "errorResponse"><see cref = "ObtanorErrorResponse" />.</param>
		public ObtanorCommunicationException(ObtanorErrorResponse errorResponse)
			: base(errorResponse.Description)
		{
			// Only ErrorCode1 is kept; the message comes from Description.
			_errorCode = errorResponse.ErrorCode1;
		}

		/// <summary>
		/// These constructors leave the error code at 0.
		/// </summary>
		public ObtanorCommunicationException()
		{
		}

		public ObtanorCommunicationException(String msg)
			: base(msg)
		{
		}


		public ObtanorCommunicationException(String msg, Exception inner)
			: base(msg, inner)
		{
		}

		/// <summary>
		///   Constructor used for serialization.
		/// </summary>
		/// <param name = "info">Serialized object data about the exception being thrown.</param>
		/// <param name = "context">Contextual information about the source or destination.</param>
		protected ObtanorCommunicationException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
			// GetInt32 throws if the key is missing, so this name must stay identical to the one
			// GetObjectData writes, or older serialized data stops loading.
			_errorCode = info.GetInt32(_serializeErrorCodeName);
		}

		#endregion

		#region Methods

		/// <summary>
		///   Sets the <see cref = "SerializationInfo" /> object with the file name and additional exception information.
		/// </summary>
		/// <param name = "info">Serialized object data about the exception being thrown.</param>
		/// <param name = "context">Contextual information about the source or destination.</param>
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			// Without this entry the error code is lost on serialization and the serialization
			// constructor fails to read it back.
			info.AddValue(_serializeErrorCodeName, _errorCode);
			base.GetObjectData(info, context);
		}

		/// <summary>
		///   Returns a string representation of this instance.
		/// </summary>
		/// <returns>A string representation of this instance.</returns>
		public override string ToString()
		{
			// Only the error code is printed; message, inner exception and stack trace are left
			// out.
			return "ObtanorCommunicationException: " + "Error Code: " + _errorCode;
		}

		#endregion
	}
}

namespace BrinoLin.Infrastructure.Exceptions
{
	using System;
	using System.Runtime.Serialization;
	using BrinoLin.Infrastructure.Exceptions;

	/// <summary>
	/// An exception to report any exceptions coming from Host
	/// </summary>
	///
	/// <remarks>
	/// You should use this exception with a specialized message explaining the real exception,
	/// and pass the real exception along with the innerException.
	/// This exception should be able to report:
	/// <OL>
	/// 	<LI>Exceptions caught are caught from the host, and therefore it is completely impared within the diagnostic and recovery service:
	/// 		<DL>
	/// 		<DT>Which service to inform
	///		<DD>The service who requested to execute the function. The host cannot guess it
	///
	/// 		<DT>Which location to inform:
	///		<DD>If only one location can request a function, then it could be resolved automatically by the host. If more than one location can
	///		request functions, then it should be resolved within the Function Execution service
	/// 		
	///		</DL>
	/// </OL>
	/// </remarks>
	[Serializable()]
	public class HostException: CoDIAException
	{
/******************************************** Constructors ****************************************/
		/// <summary>
		/// Default constructor.
		/// </summary>
		public HostException(): base()
		{
		}

		/// <summary>
		/// Constructor with the message given
		/// </summary>
		/// <param name="message"> The message. </param>
		public HostException(string message): base(message)
		{
		}

		/// <summary>
		/// Constructor with messages and inner exception
		/// </summary>
		/// <param name="innerException"> The inner exception. </param>
		/// <param name="message"> The message. </param>
		public HostException(string message, Exception innerException): base(message, innerException)
		{
		}

		/// <summary>
		/// For serialization and remoting purposes. 
		/// </summary>
		/// <param name="info">The serialization info for this object.</param>
		/// <param name="context">The context of the serialization.</param>
		protected HostException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}
	}
}

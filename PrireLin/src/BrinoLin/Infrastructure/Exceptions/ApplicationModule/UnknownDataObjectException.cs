namespace BrinoLin.Infrastructure.Exceptions.ApplicationModule
{
	using System;
	using System.Runtime.Serialization;

	/// <summary>
	/// Exception to inform about non-existing objects within an application module.
	/// </summary>
	///
	/// <remarks>
	/// This exception not only must be able to report that an object was asked to the ApplicationModule by
	/// some service, but also it must be able to expose the location of the faulty service and the name
	/// of the object requested. This is very important since this exception leaves open the possibility
	/// of "self recovery attempts", which means: the host does not know where the object was asked (the
	/// service requester is included within this exception, so it is accessible) and the service can
	/// try to create it first and subscribe to it later (In this case, this CoDIA exception should never
	/// be thrown in the first place).
	/// <para></para>
	/// It is very important consider the possible reasons for this type of exception:
	/// <DL>
	///		<DT>Error in the application itself
	///		<DD> In this case most of the times is a small programming oversight, but since this is
	///     a centralized point to access data, the problem is nevertheless here.
	///
	///		<DT>Calibrated devices:
	///		<DD>When the application was calibrated on a particular machine with a particular hardware configuration, and it is needed
	///		to run it on a different machine, the dissimilarities of hardware configuration or devices available on the target machine can
	///		construct a wide range of possible errors, depending on the design of the application itself.
	///
	///		<DT>Dynamic creation/subscription of objects:
	///		<DD>In the case of dynamic creation / subscription of objects (typical mechanism for providing a scalable server for any
	///		application, and it is used by the HMI Service since the creation of model objects or subscription to them is managed
	///		automatically), the timing faults can directly produce this type of exceptions. Subscriptions directly involve the HMI
	///		service, but the UnknownDataObjectException is raised at CORE level and received by it.
	/// </DL>
	/// </remarks>
	[Serializable()]
	public class UnknownDataObjectException : DataObjectException
	{
/******************************************** Constructors ****************************************/
		/// <summary>
		/// Default constructor.
		/// </summary>
		public UnknownDataObjectException(): base()
		{
		}

		/// <summary>
		/// Constructor with the message given
		/// </summary>
		/// <param name="message"> The message. </param>
		public UnknownDataObjectException(string message): base(message)
		{
		}

		/// <summary>
		/// Constructor with messages and inner exception
		/// </summary>
		/// <param name="innerException"> The inner exception. </param>
		/// <param name="message"> The message. </param>
		public UnknownDataObjectException(string message, Exception innerException): base(message, innerException)
		{
		}

		/// <summary>
		/// For serialization and remoting purposes. 
		/// </summary>
		/// <param name="info">The serialization info for this object.</param>
		/// <param name="context">The context of the serialization.</param>
		protected UnknownDataObjectException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}

	}
}

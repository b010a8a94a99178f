/*
 * Abstract exception base that forwards each constructor's message, inner exception or serialized
 * state unchanged to BaseServicesException, so derived exceptions share one type to catch.
 */
using System;
using System.Runtime.Serialization;
using BrinoLin.Infrastructure.Exceptions.ApplicationModule;

namespace BrinoLin.Services.Extension.Fdt.Application.Communication.FdtCommunicationTranslationService
{
	/// <summary>
	/// Base class for exceptions during the communication translation service.
	/// </summary>
	[Serializable()]
	public abstract class FdtCommunicationTranslationException : BaseServicesException
	{
		/// <summary>
		/// With no message given, a fixed generic service-call error text is passed to the base.
		/// </summary>
		protected FdtCommunicationTranslationException() : base("An error occurred during the service call.")
		{
		}

		protected FdtCommunicationTranslationException(String message) : base(message)
		{
		}

		protected FdtCommunicationTranslationException(String message, Exception innerException)
			: base(message, innerException)
		{
		}

		/// <summary>
		/// Deserialization constructor that, with the Serializable attribute, lets derived
		/// exceptions be rebuilt from SerializationInfo; it restores no fields of its own.
		/// </summary>
		protected FdtCommunicationTranslationException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}
	}
}

/*
 * Exception type for licensing failures, with the usual four constructors: plain, with a message,
 * with an inner exception, and the one that rebuilds it from serialized data.
 */
namespace PrireLin.Services.Application.Licensing.LicensingService
{
    using System;
    using System.Runtime.Serialization;
    using BrinoLin.Infrastructure.Exceptions.ApplicationModule;

    /// <summary>
    /// Base of the errors of the licensing service.
    /// </summary>
    [Serializable]
    public class LicensingException : BaseServicesException
    {
        public LicensingException()
        {
        }

        public LicensingException(string message) : base(message)
        {
        }

        public LicensingException(string message, Exception innerException) : base(message, innerException)
        {
        }

        /// <summary>
        /// The serialization runtime calls this to rebuild the exception; the class adds no fields,
        /// so nothing extra is read here.
        /// </summary>
        protected LicensingException(SerializationInfo si, StreamingContext sc) : base(si, sc)
        {
        }
    }
}

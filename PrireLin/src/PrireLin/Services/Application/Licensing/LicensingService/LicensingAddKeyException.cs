/*
 * Defines a serializable licensing exception for a failure to add an activation key to the
 * registry; each constructor either takes a caller's message or falls back to a fixed default, and
 * can optionally wrap the underlying cause.
 */
namespace PrireLin.Services.Application.Licensing.LicensingService
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.Serialization;

    [Serializable]
    public class LicensingAddKeyException : LicensingException
    {
        private const string ExceptionMessage = "The activation key couldn't be added to the registry.";

        public LicensingAddKeyException() : base("The activation key couldn't be added to the registry.")
        {
        }

        public LicensingAddKeyException(string message) : base(message)
        {
        }

        public LicensingAddKeyException(Exception innerException) : base("The activation key couldn't be added to the registry.", innerException)
        {
        }

        public LicensingAddKeyException(string message, Exception innerException) : base(message, innerException)
        {
        }

        /// <summary>
        /// Deserialization constructor for the [Serializable] pattern; it passes the serialized
        /// data to the base constructor so the base classes can rebuild the exception's state.
        /// </summary>
        protected LicensingAddKeyException(SerializationInfo si, StreamingContext sc) : base(si, sc)
        {
        }
    }
}

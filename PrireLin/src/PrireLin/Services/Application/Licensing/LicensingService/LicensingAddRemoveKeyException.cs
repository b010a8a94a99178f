/*
 * Defines a serializable licensing exception for a failure to add or remove an activation key in
 * the registry; it has the same constructor set as the add-only variant, but its default message
 * covers both directions.
 */
namespace PrireLin.Services.Application.Licensing.LicensingService
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.Serialization;

    [Serializable]
    public class LicensingAddRemoveKeyException : LicensingException
    {
        private const string ExceptionMessage = "The activation key couldn't be added to or removed from the registry.";

        public LicensingAddRemoveKeyException() : base("The activation key couldn't be added to or removed from the registry.")
        {
        }

        public LicensingAddRemoveKeyException(string message) : base(message)
        {
        }

        /// <summary>
        /// Keeps the fixed combined message and attaches the underlying failure as the inner
        /// exception, so the original cause is kept.
        /// </summary>
        public LicensingAddRemoveKeyException(Exception innerException) : base("The activation key couldn't be added to or removed from the registry.", innerException)
        {
        }

        public LicensingAddRemoveKeyException(string message, Exception innerException) : base(message, innerException)
        {
        }

        /// <summary>
        /// Deserialization hook that hands the serialized data to the base constructor, which
        /// restores the exception's state.
        /// </summary>
        protected LicensingAddRemoveKeyException(SerializationInfo si, StreamingContext sc) : base(si, sc)
        {
        }
    }
}

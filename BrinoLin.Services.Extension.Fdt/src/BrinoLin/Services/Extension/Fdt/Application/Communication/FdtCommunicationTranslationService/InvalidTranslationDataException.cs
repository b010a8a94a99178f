/*
 * Exception for translation data judged invalid, deriving from
 * FdtCommunicationTranslationException and offering a fixed default message.
 */
using System;
using System.Runtime.Serialization;

namespace BrinoLin.Services.Extension.Fdt.Application.Communication.FdtCommunicationTranslationService
{
    [Serializable]
    public class InvalidTranslationDataException : FdtCommunicationTranslationException
    {
        /// <summary>
        /// Used by the two constructors that take no message argument, so both report the same
        /// text.
        /// </summary>
        private const string ExceptionMessage = "Invalid translation data.";

        public InvalidTranslationDataException() : base(ExceptionMessage)
        {
        }

        public InvalidTranslationDataException(Exception innerException) : base(ExceptionMessage, innerException)
        {
        }

        public InvalidTranslationDataException(string message) : base(message)
        {
        }

        public InvalidTranslationDataException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Deserialization constructor that lets the serializable exception be rebuilt from
        /// SerializationInfo; it adds no state of its own.
        /// </summary>
        protected InvalidTranslationDataException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}

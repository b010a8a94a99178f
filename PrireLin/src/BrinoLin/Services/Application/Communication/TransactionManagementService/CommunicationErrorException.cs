using System;
using System.Runtime.Serialization;

namespace BrinoLin.Services.Application.Communication.TransactionManagementService
{
    /// <summary>
    /// A transaction failed on the communication path (conversion error, connection closed,
    /// error response of the device).
    /// </summary>
    [Serializable]
    public class CommunicationErrorException : TransactionManagementException
    {
        private const string ExceptionMessage = "Communication error.";

        public CommunicationErrorException()
            : base(ExceptionMessage)
        {
        }

        public CommunicationErrorException(string message)
            : base(message)
        {
        }

        public CommunicationErrorException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Reports the error <paramref name="innerException"/> that a server returned as the result.
        /// </summary>
        public CommunicationErrorException(Exception innerException)
            : base(innerException == null ? ExceptionMessage : innerException.Message, innerException)
        {
        }

        protected CommunicationErrorException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}

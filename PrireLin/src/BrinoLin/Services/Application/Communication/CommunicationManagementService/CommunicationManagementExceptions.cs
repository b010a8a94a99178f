/*
 * Defines the exceptions that the communication management service raises when a connection cannot
 * be opened or closed, or when a connection handle is invalid. One abstract base class sits under
 * BaseServicesException, so callers can catch every communication-management failure with a single
 * catch clause. Each concrete exception follows the same constructor pattern. It has a fixed
 * default message, overloads that take a custom message and/or an inner exception, and a protected
 * constructor for serialization.
 */
using System;
using BrinoLin.Infrastructure.Exceptions.ApplicationModule;
using System.Runtime.Serialization;
using System.Net.Sockets;

namespace BrinoLin.Services.Application.Communication.CommunicationManagementService
{
    /// <summary>
    /// The constructors are protected, so only derived types can be created, and each one passes
    /// its arguments unchanged to BaseServicesException.
    /// </summary>
    [Serializable]
    public abstract class CommunicationManagementException : BaseServicesException
    {
        protected CommunicationManagementException()
        {
        }

        protected CommunicationManagementException(string message)
            : base(message)
        {
        }

        protected CommunicationManagementException(string message, System.Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Each derived type's serialization constructor chains through this one to restore the
        /// exception's state from the SerializationInfo.
        /// </summary>
        protected CommunicationManagementException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }

    [Serializable]
    public class CannotOpenConnectionException : CommunicationManagementException
    {
        /// <summary>
        /// The parameterless and inner-only constructors use this message, and the string overloads
        /// replace it completely.
        /// </summary>
        private const string ExceptionMessage = "Connection cannot be opened.";

        public CannotOpenConnectionException()
            : base(ExceptionMessage)
        {
        }

        /// <summary>
        /// This keeps the default text while wrapping the lower-level cause: new
        /// CannotOpenConnectionException(ex) has Message "Connection cannot be opened." and
        /// InnerException ex.
        /// </summary>
        public CannotOpenConnectionException(Exception innerException)
            : base(ExceptionMessage, innerException)
        {
        }

        public CannotOpenConnectionException(string message)
            : base(message)
        {
        }

        public CannotOpenConnectionException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        protected CannotOpenConnectionException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }

    [Serializable]
    public class CannotCloseConnectionException : CommunicationManagementException
    {
        /// <summary>
        /// The default message here follows the same rule as in CannotOpenConnectionException.
        /// </summary>
        private const string ExceptionMessage = "Connection cannot be closed.";

        public CannotCloseConnectionException()
            : base(ExceptionMessage)
        {
        }

        public CannotCloseConnectionException(Exception innerException)
            : base(ExceptionMessage, innerException)
        {
        }

        public CannotCloseConnectionException(string message)
            : base(message)
        {
        }

        public CannotCloseConnectionException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        protected CannotCloseConnectionException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }

    [Serializable]
    public class InvalidConnectionHandleException : CommunicationManagementException
    {
        /// <summary>
        /// The default message here follows the same rule, and it is used whenever no custom
        /// message is supplied.
        /// </summary>
        private const string ExceptionMessage = "Invalid connection handle was found.";

        public InvalidConnectionHandleException()
            : base(ExceptionMessage)
        {
        }

        public InvalidConnectionHandleException(Exception innerException)
            : base(ExceptionMessage, innerException)
        {
        }

        public InvalidConnectionHandleException(string message)
            : base(message)
        {
        }

        public InvalidConnectionHandleException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        protected InvalidConnectionHandleException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}

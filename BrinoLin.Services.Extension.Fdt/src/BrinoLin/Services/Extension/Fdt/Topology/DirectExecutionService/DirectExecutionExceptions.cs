/*
 * Defines an exception hierarchy for direct function execution in which three concrete exceptions
 * share one abstract base, so a caller can catch DirectExecutionException to handle any of them or
 * catch a single type for one kind of failure.
 */
using System;
using BrinoLin.Infrastructure.Exceptions.ApplicationModule;
using System.Runtime.Serialization;

namespace BrinoLin.Services.Extension.Fdt.Topology.DirectExecutionService
{
    /// <summary>
    /// This class is abstract and has only protected constructors, so it is never thrown itself,
    /// and each constructor only forwards its arguments to BaseServicesException.
    /// </summary>
    [Serializable]
    public abstract class DirectExecutionException : BaseServicesException
    {
        protected DirectExecutionException(string message) : base(message) { }
        protected DirectExecutionException(string message, Exception innerException) : base(message, innerException) { }
        /// <summary>
        /// Each subclass chains its own protected deserialization constructor to this one, so
        /// serialized instances are rebuilt through the whole chain.
        /// </summary>
        protected DirectExecutionException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }

    [Serializable]
    public class InvalidDtmReferenceException : DirectExecutionException
    {
        /// <summary>
        /// The parameterless and inner-exception-only constructors use this text, while the string
        /// overloads replace it entirely.
        /// </summary>
        private const string ExceptionMessage = "Invalid DTM reference found.";
        public InvalidDtmReferenceException() : base(ExceptionMessage) { }
        public InvalidDtmReferenceException(Exception innerException) : base(ExceptionMessage, innerException) { }
        public InvalidDtmReferenceException(string message) : base(message) { }
        public InvalidDtmReferenceException(string message, Exception innerException) : base(message, innerException) { }
        protected InvalidDtmReferenceException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }

    [Serializable]
    public class FunctionIsNotSupportedException : DirectExecutionException
    {
        /// <summary>
        /// The message follows the same rule: this default applies unless a caller passes its own
        /// text.
        /// </summary>
        private const string ExceptionMessage = "The Dtm instance doesn't support specified function for direct call.";
        public FunctionIsNotSupportedException() : base(ExceptionMessage) { }
        public FunctionIsNotSupportedException(Exception innerException) : base(ExceptionMessage, innerException) { }
        public FunctionIsNotSupportedException(string message) : base(message) { }
        public FunctionIsNotSupportedException(string message, Exception innerException) : base(message, innerException) { }
        protected FunctionIsNotSupportedException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }

    [Serializable]
    public class InvalidDirectCallParametersException : DirectExecutionException
    {
        /// <summary>
        /// The generic default message is used only when no custom message describing the bad
        /// parameters is supplied.
        /// </summary>
        private const string ExceptionMessage = "Invalid function parameters.";
        public InvalidDirectCallParametersException() : base(ExceptionMessage) { }
        public InvalidDirectCallParametersException(Exception innerException) : base(ExceptionMessage, innerException) { }
        public InvalidDirectCallParametersException(string message) : base(message) { }
        public InvalidDirectCallParametersException(string message, Exception innerException) : base(message, innerException) { }
        protected InvalidDirectCallParametersException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}

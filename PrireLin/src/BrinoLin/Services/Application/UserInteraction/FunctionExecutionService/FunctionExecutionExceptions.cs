/*
 * Defines the errors of function execution: an abstract base and four concrete exceptions. Each
 * concrete exception has a fixed default message for its parameterless and inner-exception
 * constructors and takes custom messages as well. All of them pass their arguments straight to
 * BaseServicesException and have the protected constructor needed for serialization.
 */
using System;
using System.Runtime.Serialization;
using BrinoLin.Infrastructure.Exceptions.ApplicationModule;

namespace BrinoLin.Services.Application.UserInteraction.FunctionExecutionService
{
    /// <summary>
    /// Base class of the errors reported by a function execution server.
    /// </summary>
    [Serializable]
    public abstract class FunctionExecutionException : BaseServicesException
    {
        /// <summary>
        /// The base has no parameterless constructor, so every derived constructor must pass a
        /// message.
        /// </summary>
        protected FunctionExecutionException(string message)
            : base(message)
        {
        }

        protected FunctionExecutionException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        protected FunctionExecutionException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }

    /// <summary>
    /// The function was not found.
    /// </summary>
    [Serializable]
    public class FunctionNotFoundException : FunctionExecutionException
    {
        /// <summary>
        /// The text used when no message is given.
        /// </summary>
        private const string ExceptionMessage = "The function was not found.";

        public FunctionNotFoundException()
            : base(ExceptionMessage)
        {
        }

        /// <summary>
        /// Wraps a cause while keeping the default message.
        /// </summary>
        public FunctionNotFoundException(Exception innerException)
            : base(ExceptionMessage, innerException)
        {
        }

        /// <summary>
        /// A custom message replaces the default text entirely.
        /// </summary>
        public FunctionNotFoundException(string message)
            : base(message)
        {
        }

        public FunctionNotFoundException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Needed so the [Serializable] exception can be rebuilt when it is deserialized.
        /// </summary>
        protected FunctionNotFoundException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }

    /// <summary>
    /// The function cannot be executed.
    /// </summary>
    [Serializable]
    public class CannotExecuteFunctionException : FunctionExecutionException
    {
        /// <summary>
        /// Default text for the parameterless and inner-exception constructors.
        /// </summary>
        private const string ExceptionMessage = "The function cannot be executed.";

        public CannotExecuteFunctionException()
            : base(ExceptionMessage)
        {
        }

        /// <summary>
        /// Keeps the default message and records the cause as InnerException.
        /// </summary>
        public CannotExecuteFunctionException(Exception innerException)
            : base(ExceptionMessage, innerException)
        {
        }

        public CannotExecuteFunctionException(string message)
            : base(message)
        {
        }

        public CannotExecuteFunctionException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// The serialization constructor; protected, so it is used only by the runtime and by
        /// derived types.
        /// </summary>
        protected CannotExecuteFunctionException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }

    /// <summary>
    /// The function execution cannot be cancelled.
    /// </summary>
    [Serializable]
    public class CannotCancelFunctionExecutionException : FunctionExecutionException
    {
        /// <summary>
        /// Default text for the parameterless and inner-exception constructors.
        /// </summary>
        private const string ExceptionMessage = "The function execution cannot be cancelled.";

        public CannotCancelFunctionExecutionException()
            : base(ExceptionMessage)
        {
        }

        /// <summary>
        /// Keeps the default message and records the cause as InnerException.
        /// </summary>
        public CannotCancelFunctionExecutionException(Exception innerException)
            : base(ExceptionMessage, innerException)
        {
        }

        public CannotCancelFunctionExecutionException(string message)
            : base(message)
        {
        }

        public CannotCancelFunctionExecutionException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// The serialization constructor, matching the other exceptions here.
        /// </summary>
        protected CannotCancelFunctionExecutionException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }

    /// <summary>
    /// The function handle is not valid.
    /// </summary>
    [Serializable]
    public class InvalidFunctionHandleException : FunctionExecutionException
    {
        /// <summary>
        /// Default text for the parameterless and inner-exception constructors.
        /// </summary>
        private const string ExceptionMessage = "The function handle is not valid.";

        public InvalidFunctionHandleException()
            : base(ExceptionMessage)
        {
        }

        /// <summary>
        /// Keeps the default message and records the cause as InnerException.
        /// </summary>
        public InvalidFunctionHandleException(Exception innerException)
            : base(ExceptionMessage, innerException)
        {
        }

        public InvalidFunctionHandleException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Both message and cause are supplied by the caller.
        /// </summary>
        public InvalidFunctionHandleException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// The serialization constructor, matching the other exceptions here.
        /// </summary>
        protected InvalidFunctionHandleException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}

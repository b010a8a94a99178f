/*
 * Defines the exceptions for subscription data access: an abstract base deriving from
 * BaseServicesException, and two concrete exceptions for an unknown subscription and an invalid
 * data object reference. Each concrete type has a fixed default message, constructors that take a
 * caller message instead, and a protected serialization constructor. Catching
 * BaseSubscriptionException also catches both concrete types.
 */
using System;
using System.Runtime.Serialization;
using BrinoLin.Infrastructure.Exceptions.ApplicationModule;

namespace BrinoLin.Services.Application.DataAccess.BaseSubscriptionService
{
    /// <summary>
    /// Derived exceptions need both [Serializable] and the protected serialization constructor so
    /// they can be rebuilt from serialized data.
    /// </summary>
    [Serializable]
    public abstract class BaseSubscriptionException : BaseServicesException
    {
        protected BaseSubscriptionException(string message) : base(message)
        {
        }

        protected BaseSubscriptionException(string message, Exception innerException) : base(message, innerException)
        {
        }

        /// <summary>
        /// No extra fields are declared, so all restored state comes from the base class.
        /// </summary>
        protected BaseSubscriptionException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {

        }
    }

    [Serializable]
    public class UnknownSubscriptionException : BaseSubscriptionException
    {
        /// <summary>
        /// Used only by the parameterless constructor and the inner-exception-only constructor; the
        /// string overloads replace it.
        /// </summary>
        private const string ExceptionMessage = "The unknown subscription is found.";

        public UnknownSubscriptionException()
            : base(ExceptionMessage)
        {
        }

        /// <summary>
        /// Keeps the default message and wraps the causing exception.
        /// </summary>
        public UnknownSubscriptionException(Exception innerException)
            : base(ExceptionMessage, innerException)
        {
        }

        public UnknownSubscriptionException(string message)
            : base(message)
        {
        }

        public UnknownSubscriptionException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        protected UnknownSubscriptionException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {

        }
    }

    [Serializable]
    public class InvalidDataReferenceException : BaseSubscriptionException
    {
        /// <summary>
        /// Used in the same way as the default message of UnknownSubscriptionException.
        /// </summary>
        private const string ExceptionMessage = "The data object reference is invalid.";
        public InvalidDataReferenceException()
            : base(ExceptionMessage)
        {
        }

        public InvalidDataReferenceException(Exception innerException)
            : base(ExceptionMessage, innerException)
        {
        }

        public InvalidDataReferenceException(string message)
            : base(message)
        {
        }

        public InvalidDataReferenceException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        protected InvalidDataReferenceException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {

        }
    }
}

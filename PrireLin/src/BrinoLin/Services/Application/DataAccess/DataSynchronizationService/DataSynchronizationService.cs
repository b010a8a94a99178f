/*
 * Defines the exceptions raised when a dataset cannot be locked or unlocked: an abstract base type
 * derived from BaseServicesException and two serializable concrete types. Each concrete type
 * offers a default-message constructor, a custom-message constructor, inner-exception variants and
 * a serialization constructor, all forwarding unchanged to the base.
 */
using System;
using System.Runtime.Serialization;
using BrinoLin.Infrastructure.Exceptions.ApplicationModule;
using log4net;

namespace BrinoLin.Services.Application.DataAccess.DataSynchronizationService
{
    /// <summary>
    /// The DS exception base class
    /// </summary>
    [Serializable]
    public abstract class DataSynchronizationException : BaseServicesException
    {
        /// <summary>
        /// Protected because the class is abstract; only subclasses build instances, and they catch
        /// both failures through this one type.
        /// </summary>
        protected DataSynchronizationException(string message)
            : base(message)
        {
        }

        protected DataSynchronizationException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Lets the runtime rebuild an instance from SerializationInfo, which the Serializable
        /// attribute relies on during deserialization.
        /// </summary>
        protected DataSynchronizationException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }

    /// <summary>
    /// Thrown when cannot to lock the dataset.
    /// </summary>
    [Serializable]
    public class CannotLockDatasetException : DataSynchronizationException
    {
        /// <summary>
        /// Used only by the parameterless and inner-exception-only constructors, so callers that
        /// give no text get this fixed message.
        /// </summary>
        private const string ExceptionMessage = "Cannot to lock the dataset.";

        public CannotLockDatasetException()
            : base(ExceptionMessage)
        {
        }

        /// <summary>
        /// Keeps the default message while exposing the underlying failure through InnerException.
        /// </summary>
        public CannotLockDatasetException(Exception innerException)
            : base(ExceptionMessage, innerException)
        {
        }

        /// <summary>
        /// Caller text replaces the default message entirely; the constant is not used here.
        /// </summary>
        public CannotLockDatasetException(string message)
            : base(message)
        {
        }

        public CannotLockDatasetException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        protected CannotLockDatasetException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }

    /// <summary>
    /// Thrown when cannot to unlock the dataset.
    /// </summary>
    [Serializable]
    public class CannotUnlockDatasetException : DataSynchronizationException
    {
        /// <summary>
        /// Fills the same default-message role as in the lock exception, used by the two
        /// constructors that take no text.
        /// </summary>
        private const string ExceptionMessage = "Cannot to unlock the dataset.";

        public CannotUnlockDatasetException()
            : base(ExceptionMessage)
        {
        }

        public CannotUnlockDatasetException(Exception innerException)
            : base(ExceptionMessage, innerException)
        {
        }

        public CannotUnlockDatasetException(string message)
            : base(message)
        {
        }

        public CannotUnlockDatasetException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        protected CannotUnlockDatasetException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}

using System;
using System.Runtime.Serialization;
using BrinoLin.Infrastructure.Exceptions.ApplicationModule;

namespace BrinoLin.Services.Application.DataAccess.DataAccessService
{
    /// <summary>
    /// The DA exception base class: the data access servers answer a failed read or write with it.
    /// </summary>
    [Serializable]
    public abstract class DataAccessException : BaseServicesException
    {
        protected DataAccessException(string message)
            : base(message)
        {
        }

        protected DataAccessException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        protected DataAccessException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }

    /// <summary>
    /// Thrown when a data object cannot be read.
    /// </summary>
    [Serializable]
    public class CannotReadDataObjectException : DataAccessException
    {
        public CannotReadDataObjectException(string message)
            : base(message)
        {
        }

        public CannotReadDataObjectException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        protected CannotReadDataObjectException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }

    /// <summary>
    /// Thrown when a data object cannot be written (not writable, or the write failed).
    /// </summary>
    [Serializable]
    public class CannotWriteDataObjectException : DataAccessException
    {
        public CannotWriteDataObjectException(string message)
            : base(message)
        {
        }

        public CannotWriteDataObjectException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        protected CannotWriteDataObjectException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}

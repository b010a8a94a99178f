/*
 * Abstract root of the transaction management exceptions; it adds nothing to BaseServicesException
 * and only passes each of its constructors through.
 */
using System;
using System.Runtime.Serialization;
using BrinoLin.Infrastructure.Exceptions.ApplicationModule;

namespace BrinoLin.Services.Application.Communication.TransactionManagementService
{
    /// <summary>
    /// Base class of the errors reported by a transaction management server.
    /// </summary>
    [Serializable]
    public abstract class TransactionManagementException : BaseServicesException
    {
        /// <summary>
        /// Protected, so only derived exception types can be created.
        /// </summary>
        protected TransactionManagementException()
        {
        }

        protected TransactionManagementException(string message)
            : base(message)
        {
        }

        protected TransactionManagementException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// The serialization constructor lets a derived exception be rebuilt when it is
        /// deserialized, for example across an application domain boundary.
        /// </summary>
        protected TransactionManagementException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}

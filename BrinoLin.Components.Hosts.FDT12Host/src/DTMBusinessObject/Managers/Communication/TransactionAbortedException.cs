/*
 * Defines the exception a transaction manager raises when a request's transactions were dropped
 * because the connection was aborted. It has the same four constructors as its sibling exceptions,
 * and the parameterless one uses a fixed message.
 */
using System;
using System.Runtime.Serialization;
using BrinoLin.Infrastructure.Exceptions;

namespace BrinoLin.Services.Application.Communication.TransactionManagementService
{
    /// <summary>
    /// The transactions of a request were not executed because the connection was aborted.
    /// </summary>
    [Serializable]
    public class TransactionAbortedException : TransactionManagementException
    {
        /// <summary>
        /// Default text, used only when the parameterless constructor is called.
        /// </summary>
        private const string ExceptionMessage = "Transactions are aborted.";

        public TransactionAbortedException()
            : base(ExceptionMessage)
        {
        }

        public TransactionAbortedException(string message)
            : base(message)
        {
        }

        public TransactionAbortedException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Serialization constructor; the base class restores message and inner exception so the
        /// type survives serialization.
        /// </summary>
        protected TransactionAbortedException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}

/*
 * Defines the exception a transaction manager throws when the connection cannot execute a
 * transaction. It has the usual four constructors, and the parameterless one supplies a fixed
 * message.
 */
using System;
using System.Runtime.Serialization;
using BrinoLin.Infrastructure.Exceptions;

namespace BrinoLin.Services.Application.Communication.TransactionManagementService
{
    /// <summary>
    /// A transaction that the connection cannot execute (not supported or refused on the FDT path).
    /// </summary>
    [Serializable]
    public class InvalidTransactionException : TransactionManagementException
    {
        /// <summary>
        /// Text used only by the parameterless constructor, so callers that give no message still
        /// get a readable one.
        /// </summary>
        private const string ExceptionMessage = "Invalid transaction.";

        public InvalidTransactionException()
            : base(ExceptionMessage)
        {
        }

        public InvalidTransactionException(string message)
            : base(message)
        {
        }

        public InvalidTransactionException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Serialization constructor: the base class restores the message and inner exception, so
        /// the exception keeps its state when it is serialized across a boundary.
        /// </summary>
        protected InvalidTransactionException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}

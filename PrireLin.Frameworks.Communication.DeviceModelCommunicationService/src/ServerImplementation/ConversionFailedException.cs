/*
 * Exception for a failed conversion of a transaction result, which can carry the response and the
 * device transaction involved so a handler can see what failed.
 */
using System;
using System.Runtime.Serialization;
using PrireLin.Frameworks.Communication.DeviceModelCommunicationService.Transactions;
using PrireLin.Services.Application.Communication.DeviceModelCommunicationService;
using PrireLin.Services.Application.Communication.TransactionManagementService;

namespace PrireLin.Frameworks.Communication.DeviceModelCommunicationService.ServerImplementation
{
    /// <summary>
    /// conversion of a transaction result failed
    /// </summary>
    [Serializable]
    public class ConversionFailedException: DeviceModelCommunicationException
    {
        /// <summary>
        /// Both fields are set only by the four-argument constructor; every other constructor
        /// leaves them null, so handlers must check before using them.
        /// </summary>
        public readonly TransactionResponseBase TransactionResponse;
        public readonly DeviceTransactionBase DeviceTransaction;

        public ConversionFailedException()
            : base("Result conversion failed")
        { }

        public ConversionFailedException(String msg)
            : base(msg)
        { }


        public ConversionFailedException(String msg, Exception inner)
            : base(msg, inner)
        { }

        protected ConversionFailedException(SerializationInfo si, StreamingContext sc)
            : base(si, sc)
        { }

        /// <summary>
        /// Use this overload when the failing response and transaction are known; both are stored
        /// as given, without null checks.
        /// </summary>
        public ConversionFailedException(String msg, Exception inner, TransactionResponseBase transactionResponse, DeviceTransactionBase deviceTransaction)
            : base(msg, inner)
        {
            this.TransactionResponse = transactionResponse;
            this.DeviceTransaction = deviceTransaction;
        }
    }
}

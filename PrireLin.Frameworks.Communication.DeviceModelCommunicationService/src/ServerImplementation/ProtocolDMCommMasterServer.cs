using System;
using System.Collections.Specialized;
using BrinoLin.BasicDataTypes;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Infrastructure.Logging;
using BrinoLin.Services.Application.Communication;
using BrinoLin.Services.Application.Communication.CommunicationManagementService;
using PrireLin.Frameworks.Communication.DeviceModelCommunicationService.Transactions;
using PrireLin.Services.Application.Communication.DeviceModelCommunicationService;
using PrireLin.Services.Application.Communication.TransactionManagementService;
using PrireLin.Services.Implementation.Application.Communication.TransactionManagementService;

namespace PrireLin.Frameworks.Communication.DeviceModelCommunicationService.ServerImplementation
{
    /// <summary>
    /// The part that the master servers of the record protocols (Profinet, Obtanor) share: each
    /// transaction entry becomes a device transaction of the protocol's read or write type, numbered
    /// by a running reference, and each response is matched back to its transaction and turned into
    /// the read values or the protocol's communication error. Open and close responses and abort
    /// requests and responses need no conversion. The protocol gives its transaction types, its
    /// communication error and the open, close and abort parameters.
    /// </summary>
    /// <typeparam name="TTransaction">the protocol's device transaction</typeparam>
    /// <typeparam name="TResponse">the protocol's transaction response</typeparam>
    /// <typeparam name="TErrorResponse">the protocol's error response</typeparam>
    public abstract class ProtocolDMCommMasterServer<TTransaction, TResponse, TErrorResponse> : DMCommMasterServer
        where TTransaction : DeviceTransactionBase, IProtocolTransaction<TResponse>
        where TResponse : TransactionResponseBase
        where TErrorResponse : class, TResponse
    {
        /// <summary>
        /// Transaction reference; every device transaction gets the next number.
        /// </summary>
        protected uint _reference = 1;

        /// <summary>
        /// Key under which PrepareTransactionTypes stores the transaction class and
        /// TransactionEntries2DeviceTransactions reads it back; both must use the same key.
        /// </summary>
        private const string TypeKey = "type";

        private readonly Type _readType;
        private readonly Type _writeType;

        /// <param name="sequenceDomainName">Sequence DomainName</param>
        /// <param name="transactionErrorUI">Transaction error user interaction</param>
        /// <param name="readType">the protocol's read transaction, made from (TransactionEntry, uint reference)</param>
        /// <param name="writeType">the protocol's write transaction, made from (TransactionEntry, uint reference)</param>
        protected ProtocolDMCommMasterServer(string sequenceDomainName, ITransactionErrorUserInteraction transactionErrorUI,
            Type readType, Type writeType)
            : base(sequenceDomainName, 1, transactionErrorUI)
        {
            _readType = readType;
            _writeType = writeType;
        }

        /// <summary>
        /// The protocol's communication error for a device's error response.
        /// </summary>
        protected abstract CoDIAException CreateCommunicationException(TErrorResponse errorResponse);

        #region Abstract D/S/C - Converts

        public override OpenResponseParameters ConvertOpenResponseParameters(
            OpenRequestParameters relatedRequestParameters, CoDIAException result,
            ConnectionHandle handle, OpenResponseParameters responseParameters)
        {
            // Open needs no protocol-specific conversion, so the response parameters are passed
            // through unchanged.
            return responseParameters;
        }

        public override CloseResponseParameters ConvertCloseResponseParameters(
            CloseRequestParameters relatedRequestParameters, CoDIAException result, ConnectionHandle handle,
            CloseResponseParameters responseParameters)
        {
            return responseParameters;
        }

        public override AbortRequestParameters ConvertAbortRequestParameters(
            DeviceModelCommunicationAbortRequestParameters parameters)
        {
            // Abort parameters are passed through as they are, without a protocol-specific
            // wrapper.
            return parameters;
        }

        public override AbortResponseParameters ConvertAbortResponseParameters(
            AbortRequestParameters relatedRequestParameters, CoDIAException result, ConnectionHandle handle,
            AbortResponseParameters responseParameters)
        {
            return responseParameters;
        }

        #endregion

        /// <summary>
        /// Depending on the transaction the device transaction type (read or write) is chosen
        /// </summary>
        /// <param name="t">transaction including request</param>
        protected override void PrepareTransactionTypes(Transaction t)
        {
            // A new dictionary is made for every transaction, so types from an earlier preparation
            // never carry over.
            t._types = new HybridDictionary();

            // Read is checked first, so a transaction that reports both read and write becomes a
            // read. If it is neither, no type is stored and the later lookup by TypeKey finds
            // nothing.
            if (t.IsRead)
            {
                t._types.Add(TypeKey, _readType);
            }
            else if (t.IsWrite)
            {
                t._types.Add(TypeKey, _writeType);
            }
        }

        /// <summary>
        /// Converting List of Transaction entries into Device transactions
        /// </summary>
        /// <param name="transactions">List of Transaction entries</param>
        /// <param name="transactionId">Transaction ID</param>
        /// <returns>List of Device transactions</returns>
        protected override DeviceTransactionBase[] TransactionEntries2DeviceTransactions(
            TransactionEntry[] transactions, int transactionId)
        {
            // One device transaction per entry, in the same order, so index i of the result
            // matches index i of the input.
            DeviceTransactionBase[] devTrans = new DeviceTransactionBase[transactions.Length];

            for (int i = 0; i < transactions.Length; i++)
            {
                TransactionEntry te = transactions[i];
                DbC.Assert(this, te != null, "TransactionEntries2DeviceTransactions: TransactionEntry is null");

                TTransaction trans = null;

                // This depends on PrepareTransactionTypes having run for this transaction. The
                // stored type must have a constructor taking (TransactionEntry, uint).
                System.Type transType = (System.Type) te.Transaction._types[TypeKey];

                try
                {
                    // The reference is post-incremented, so every device transaction gets the next
                    // number and the first one is 1. The increment happens even when construction
                    // throws. The counter is a uint with no reset, so it wraps to 0 after
                    // uint.MaxValue. Responses are matched against this value in
                    // ProcessTransactionResponse.
                    trans = Activator.CreateInstance(transType, new object[] {te, _reference++}) as TTransaction;
                }
                catch (Exception ex)
                {
                    // Constructor failures arrive wrapped by reflection. They are reported through
                    // DbC rather than rethrown, and trans stays null.
                    DbC.Fail(this, ex.Message, ex);
                }

                // All device transactions built from one call share the same request ID, so it
                // tells you which batch a response belongs to. The per-request reference is what
                // distinguishes them.
                trans.RequestId = transactionId;
                devTrans[i] = trans;
            }

            return devTrans;
        }

        /// <summary>
        /// this is the major method asynchronously called by Application after transaction is completed
        /// </summary>
        /// <param name="requestId">request ID the response belongs to</param>
        /// <param name="transactionResponse">response of the transaction</param>
        /// <param name="devTrans">device transaction of the request</param>
        /// <param name="values">read values, null if none</param>
        /// <returns>result of the transaction</returns>
        protected override CoDIAException ProcessTransactionResponse(int requestId,
                                                                     TransactionResponseBase transactionResponse,
                                                                     DeviceTransactionBase devTrans,
                                                                     out CoDIAValue[] values)
        {
            LogTrace.Trace(this, "ExecuteTransactionResponse");
            TResponse response = (transactionResponse as TResponse);
            TTransaction transaction = (devTrans as TTransaction);

            Log.Debug(this, "Processing " + typeof(TResponse).Name + ": " + response
                                + "; matching to " + typeof(TTransaction).Name + ": " + transaction.TransactionRequest);
            // Responses must arrive in the order the requests were sent. Both the batch ID and the
            // reference must match the pending transaction, or the response belongs to a
            // different request.
            DbC.Assert(this, (transaction.RequestId == requestId),
                       "wrong transaction response order: Got request ID "
                       + requestId + " instead of " + transaction.RequestId);
            DbC.Assert(this,
                       (transaction.TransactionRequest.Reference == response.Reference),
                       "wrong reference response order: Got reference " + response.Reference
                       + " instead of " + transaction.TransactionRequest.Reference);

            LogTrace.Trace(this, "Response for Transaction "
                                 + transaction.CommRequest.Transaction.id);

            // Values stay null for writes and for error responses; only a successful read fills
            // them.
            values = null;

            // default behaviour: success
            CoDIAException result = CoDIAException.Success;

            // Exception
            var exceptionResponse = response as TErrorResponse;
            // A device error response is turned into a communication error result rather than
            // thrown, so the caller receives it as the transaction outcome.
            if (exceptionResponse != null)
            {
                result = CreateCommunicationException(exceptionResponse);
            }
            else if (transaction.CommRequest.Direction == TransactionEntry.TransactionDirection.Read)
            {
                // ok now get the Handler and process the Response
                try
                {
                    // Parse failures are reported through DbC with both request and response text,
                    // to make a mismatch between the device data and the parameter layout
                    // traceable.
                    values = transaction.GetResponseValues(response);
                }
                catch (Exception ex)
                {
                    DbC.Fail(this, "Exception while parsing response for request: "
                                   + transaction.TransactionRequest
                                   + "; Response: " + response, ex);
                }

                DbC.Assert(this, (values != null), "no response?");
            }

            return result;
        }
    }
}

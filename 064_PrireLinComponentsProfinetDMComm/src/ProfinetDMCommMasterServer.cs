using System;
using System.Collections.Specialized;
using BrinoLin.BasicDataTypes;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Infrastructure.Logging;
using BrinoLin.Services.Application.Communication;
using BrinoLin.Services.Application.Communication.CommunicationManagementService;
using PrireLin.Components.ProfinetDMComm.Profinet;
using PrireLin.Frameworks.Communication.DeviceModelCommunicationService.DatatypeConversion;
using PrireLin.Frameworks.Communication.DeviceModelCommunicationService.ServerImplementation;
using PrireLin.Frameworks.Communication.DeviceModelCommunicationService.Transactions;
using PrireLin.Services.Application.Communication.DeviceModelCommunicationService;
using PrireLin.Services.Application.Communication.TransactionManagementService;
using PrireLin.Services.Implementation.Application.Communication.TransactionManagementService;
using PrireLin.Services.ProtocolSpecific.Profinet;

namespace PrireLin.Components.ProfinetDMComm
{
    /// <summary>
    /// Profinet Device Model Communication Master/Server
    /// </summary>
    public class ProfinetDMCommMasterServer : DMCommMasterServer
    {
        /// <summary>
        ///    Profinet Transaction reference
        /// </summary>
        protected uint _reference = 1;

        /// <summary>
        /// Key under which PrepareTransactionTypes stores the transaction class and
        /// TransactionEntries2DeviceTransactions reads it back; both must use the same key.
        /// </summary>
        private const string TypeKey = "type";

        /// <summary>
        /// Creates a Profinet Device Model Communication Server
        /// </summary>
        /// <param name="sequenceDomainName">Sequence DomainName</param>
        /// <param name="transactionErrorUI">Transaction error user interaction</param>
        public ProfinetDMCommMasterServer(string sequenceDomainName, ITransactionErrorUserInteraction transactionErrorUI)
            : base(sequenceDomainName, 1, transactionErrorUI)
        {
        }

        #region Abstract D/S/C - Converts

        /// <summary>
        /// The Profinet communication below opens a connection to a station by its identity, which
        /// the online device model publishes in its context (069's ProfinetAddressContainer).
        /// </summary>
        /// <param name="parameters">Device Model Communication OpenRequestParameters</param>
        /// <returns>ProfinetOpenRequestParameters</returns>
        public override OpenRequestParameters ConvertOpenRequestParameters(
            DeviceModelCommunicationOpenRequestParameters parameters)
        {
            DbC.Require(this, parameters.Context != null, "The device model's open request carries no context");
            return new ProfinetOpenRequestParameters(string.Empty,
                ContextString(parameters, "ProfinetNameOfStation"),
                ContextU16(parameters, "ProfinetManufacturerId"),
                ContextU16(parameters, "ProfinetDeviceTypeId"),
                ContextU16(parameters, "ProfinetLocalIndex"),
                ContextString(parameters, "ProfinetSystemTag"));
        }

        private static object ContextValue(DeviceModelCommunicationOpenRequestParameters parameters, string key)
        {
            object value = parameters.Context[key];
            return value is CoDIAValue ? ((CoDIAValue)value).BoxedValue : value;
        }

        private static string ContextString(DeviceModelCommunicationOpenRequestParameters parameters, string key)
        {
            object value = ContextValue(parameters, key);
            return value == null ? string.Empty : value.ToString();
        }

        private static ushort ContextU16(DeviceModelCommunicationOpenRequestParameters parameters, string key)
        {
            object value = ContextValue(parameters, key);
            return value == null ? (ushort)0 : Convert.ToUInt16(value);
        }

        /// <summary>
        /// Converts the OpenResponseParameters
        /// </summary>
        /// <param name="relatedRequestParameters">CoDIA RequestParameters </param>
        /// <param name="result">CoDIA Result</param>
        /// <param name="handle">Handle</param>
        /// <param name="responseParameters">Device Model Communication OpenResponseParameters</param>
        /// <returns>OpenResponseParameters</returns>
        public override OpenResponseParameters ConvertOpenResponseParameters(
             OpenRequestParameters relatedRequestParameters, CoDIAException result, 
            ConnectionHandle handle, OpenResponseParameters responseParameters)
        {
            // Open needs no protocol-specific conversion, so the response parameters are passed
            // through unchanged.
            return responseParameters;
        }


        /// <summary>
        /// Converts the DeviceModelCommunication DeviceModelCommunicationCloseRequestParameters
        /// into DeviceModelCommunication CloseRequestParameters
        /// </summary>
        /// <param name="parameters">DeviceModelCommunication CloseRequestParameters</param>
        /// <returns>DeviceModelCommunication CloseRequestParameters</returns>
        public override CloseRequestParameters ConvertCloseRequestParameters(
            DeviceModelCommunicationCloseRequestParameters parameters)
        {
            // Closing carries no per-connection data here, so a fresh empty Profinet close request
            // is always built and the incoming parameters are ignored.
            return new ProfinetCloseRequestParameters();
        }

        /// <summary>
        /// Converts the CloseResponseParameters
        /// </summary>
        /// <param name="relatedRequestParameters">CoDIA CloseRequestParameters </param>
        /// <param name="result">CoDIA Result</param>
        /// <param name="handle">Handle</param>
        /// <param name="responseParameters">DeviceModelCommunication CloseResponseParameters</param>
        /// <returns>CloseResponseParameters</returns>
        public override CloseResponseParameters ConvertCloseResponseParameters(
            CloseRequestParameters relatedRequestParameters, CoDIAException result, ConnectionHandle handle,
            CloseResponseParameters responseParameters)
        {
            return responseParameters;
        }


        /// <summary>
        /// Converts the DeviceModelCommunication AbortRequestParameters
        /// into CoDIA AbortRequestParameters
        /// </summary>
        /// <param name="parameters">DeviceModelCommunication AbortRequestParameters</param>
        /// <returns>CoDIA AbortRequestParameters</returns>
        public override AbortRequestParameters ConvertAbortRequestParameters(
            DeviceModelCommunicationAbortRequestParameters parameters)
        {
            // Abort parameters are passed through as they are, without a Profinet-specific
            // wrapper.
            return parameters;
        }


        /// <summary>
        /// Converts the AbortResponseParameters
        /// </summary>
        /// <param name="relatedRequestParameters">CoDIA AbortRequestParameters </param>
        /// <param name="result">CoDIA Result</param>
        /// <param name="handle">Handle</param>
        /// <param name="responseParameters">DeviceModelCommunication AbortResponseParameters</param>
        /// <returns>AbortResponseParameters</returns>
        public override AbortResponseParameters ConvertAbortResponseParameters(
            AbortRequestParameters relatedRequestParameters, CoDIAException result, ConnectionHandle handle,
            AbortResponseParameters responseParameters)
        {
            return responseParameters;
        }

        #endregion

        /// <summary>
        /// Depending on the first transaction entry the transaction 
        /// types are computed
        /// </summary>
        /// <param name="t">transaction including request</param>
        protected override void PrepareTransactionTypes(Transaction t)
        {
            // A new dictionary is made for every transaction, so types from an earlier preparation
            // never carry over.
            t._types = new HybridDictionary();

            // Read is checked first, so a transaction that reports both read and write becomes a
            // PnioRead. If it is neither, no type is stored and the later lookup by TypeKey finds
            // nothing.
            if (t.IsRead)
            {
                t._types.Add(TypeKey, typeof (PnioRead));
            }
            else if (t.IsWrite)
            {
                t._types.Add(TypeKey, typeof (PnioWrite));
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

                ProfinetTransaction trans = null;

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
                    trans = Activator.CreateInstance(transType, new object[] {te, _reference++}) as ProfinetTransaction;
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
            ProfinetResponse profinetResponse = (transactionResponse as ProfinetResponse);
            ProfinetTransaction profinetTransaction = (devTrans as ProfinetTransaction);

            Log.Debug(this, "Processing ProfinetResponse: " + profinetResponse
                                + "; matching to ProfinetTransaction: " + profinetTransaction.TransactionRequest);
            // Responses must arrive in the order the requests were sent. Both the batch ID and the
            // Profinet reference must match the pending transaction, or the response belongs to a
            // different request.
            DbC.Assert(this, (profinetTransaction.RequestId == requestId),
                       "wrong transaction response order: Got request ID "
                       + requestId + " instead of " + profinetTransaction.RequestId);
            DbC.Assert(this,
                       (profinetTransaction.TransactionRequest.Reference == profinetResponse.Reference),
                       "wrong reference response order: Got reference " + profinetResponse.Reference
                       + " instead of " + profinetTransaction.TransactionRequest.Reference);

            LogTrace.Trace(this, "Response for Transaction "
                                 + profinetTransaction.CommRequest.Transaction.id);

            // Values stay null for writes and for error responses; only a successful read fills
            // them.
            values = null;

            // default behaviour: success
            CoDIAException result = CoDIAException.Success;

            // Exception
            var exceptionResponse = profinetResponse as ProfinetErrorResponse;
            // A device error response is turned into a communication error result rather than
            // thrown, so the caller receives it as the transaction outcome.
            if (exceptionResponse != null)
            {
                result = new ProfinetCommunicationException(exceptionResponse);
            }
            else if (profinetTransaction.CommRequest.Direction == TransactionEntry.TransactionDirection.Read)
            {
                // ok now get the Handler and process the Response
                try
                {
                    // Parse failures are reported through DbC with both request and response text,
                    // to make a mismatch between the device data and the parameter layout
                    // traceable.
                    values = profinetTransaction.GetResponseValues(profinetResponse);
                }
                catch (Exception ex)
                {
                    DbC.Fail(this, "Exception while parsing response for request: "
                                   + profinetTransaction.TransactionRequest
                                   + "; Response: " + profinetResponse, ex);
                }

                DbC.Assert(this, (values != null), "no response?");
            }

            return result;
        }

        /// <summary>
        /// don't use 'ProfinetTransaction.GetTransaction' for Open/Abort/Close
        /// </summary>
        /// <param name="openParameters">open request parameters</param>
        /// <returns>close request parameters</returns>
        protected override CloseRequestParameters CreateCloseRequestParametersFromOpenRequestParameters(
            DeviceModelCommunicationOpenRequestParameters openParameters)
        {
            // The close parameters do not depend on the open parameters, so an empty Profinet
            // close request is enough.
            return new ProfinetCloseRequestParameters();
        }

        /// <summary>
        /// don't use 'ProfinetTransaction.GetTransaction' for Open/Abort/Close
        /// </summary>
        /// <param name="openParameters">open request parameters</param>
        /// <returns>abort notification parameters</returns>
        protected override AbortResponseParameters CreateAbortNotificationParametersFromOpenRequestParameters(
            DeviceModelCommunicationOpenRequestParameters openParameters)
        {
            // Like close, the abort notification carries no data taken from the open parameters.
            return new ProfinetAbortResponseParameters();
        }
    }
}

using System;
using System.Collections.Specialized;
using BrinoLin.BasicDataTypes;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Infrastructure.Logging;
using BrinoLin.Services.Application.Communication;
using BrinoLin.Services.Application.Communication.CommunicationManagementService;
using PrireLin.Components.ObtanorDMComm.Obtanor;
using PrireLin.Frameworks.Communication.DeviceModelCommunicationService.ServerImplementation;
using PrireLin.Frameworks.Communication.DeviceModelCommunicationService.Transactions;
using PrireLin.Services.Application.Communication.DeviceModelCommunicationService;
using PrireLin.Services.Application.Communication.TransactionManagementService;
using PrireLin.Services.Implementation.Application.Communication.TransactionManagementService;
using PrireLin.Services.ProtocolSpecific.Obtanor;

namespace PrireLin.Components.ObtanorDMComm
{
    /// <summary>
    /// Obtanor Device Model Communication Master/Server: turns the device model's transactions
    /// into DPV1 reads and writes and their responses back into parameter values.
    /// </summary>
    public class ObtanorDMCommMasterServer : DMCommMasterServer
    {
        /// <summary>
        /// Obtanor transaction reference; every device transaction gets the next number.
        /// </summary>
        protected uint _reference = 1;

        /// <summary>
        /// Key under which PrepareTransactionTypes stores the transaction class and
        /// TransactionEntries2DeviceTransactions reads it back.
        /// </summary>
        private const string TypeKey = "type";

        /// <summary>
        /// Creates an Obtanor Device Model Communication Server
        /// </summary>
        /// <param name="sequenceDomainName">Sequence DomainName</param>
        /// <param name="transactionErrorUI">Transaction error user interaction</param>
        public ObtanorDMCommMasterServer(string sequenceDomainName, ITransactionErrorUserInteraction transactionErrorUI)
            : base(sequenceDomainName, 1, transactionErrorUI)
        {
        }

        #region Abstract D/S/C - Converts

        /// <summary>
        /// The Obtanor communication below opens a connection to a DPV1 station: api 0 and the
        /// device's Obtanor address, which the online device model publishes in its context under
        /// "ObtanorAddress" (069's ObtanorAddressContainer).
        /// </summary>
        public override OpenRequestParameters ConvertOpenRequestParameters(
            DeviceModelCommunicationOpenRequestParameters parameters)
        {
            object address = parameters.Context == null ? null : parameters.Context["ObtanorAddress"];
            DbC.Require(this, address != null, "The device model's context names no Obtanor address");
            byte busAddress = address is U8Value ? ((U8Value)address).Value : Convert.ToByte(address);
            return new ObtanorOpenRequestParameters(parameters.Channel, 0, busAddress);
        }

        public override OpenResponseParameters ConvertOpenResponseParameters(
            OpenRequestParameters relatedRequestParameters, CoDIAException result,
            ConnectionHandle handle, OpenResponseParameters responseParameters)
        {
            return responseParameters;
        }

        /// <summary>
        /// The close request is passed on as it is; the Obtanor communication below takes api and
        /// address from the connection it opened.
        /// </summary>
        public override CloseRequestParameters ConvertCloseRequestParameters(
            DeviceModelCommunicationCloseRequestParameters parameters)
        {
            return parameters;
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
        /// Depending on the transaction the device transaction type (DPV1 read or write) is chosen
        /// </summary>
        /// <param name="t">transaction including request</param>
        protected override void PrepareTransactionTypes(Transaction t)
        {
            t._types = new HybridDictionary();
            if (t.IsRead)
            {
                t._types.Add(TypeKey, typeof(Dpv1Read));
            }
            else if (t.IsWrite)
            {
                t._types.Add(TypeKey, typeof(Dpv1Write));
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
            DeviceTransactionBase[] devTrans = new DeviceTransactionBase[transactions.Length];

            for (int i = 0; i < transactions.Length; i++)
            {
                TransactionEntry te = transactions[i];
                DbC.Assert(this, te != null, "TransactionEntries2DeviceTransactions: TransactionEntry is null");

                ObtanorTransaction trans = null;
                System.Type transType = (System.Type)te.Transaction._types[TypeKey];

                try
                {
                    trans = Activator.CreateInstance(transType, new object[] { te, _reference++ }) as ObtanorTransaction;
                }
                catch (Exception ex)
                {
                    DbC.Fail(this, ex.Message, ex);
                }

                trans.RequestId = transactionId;
                devTrans[i] = trans;
            }

            return devTrans;
        }

        /// <summary>
        /// Called after a transaction is completed: checks that the response belongs to the
        /// device transaction and hands back the read values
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
            ObtanorResponse obtanorResponse = transactionResponse as ObtanorResponse;
            ObtanorTransaction obtanorTransaction = devTrans as ObtanorTransaction;

            Log.Debug(this, "Processing ObtanorResponse: " + obtanorResponse
                                + "; matching to ObtanorTransaction: " + obtanorTransaction.TransactionRequest);
            DbC.Assert(this, (obtanorTransaction.RequestId == requestId),
                       "wrong transaction response order: Got request ID "
                       + requestId + " instead of " + obtanorTransaction.RequestId);
            DbC.Assert(this,
                       (obtanorTransaction.TransactionRequest.Reference == obtanorResponse.Reference),
                       "wrong reference response order: Got reference " + obtanorResponse.Reference
                       + " instead of " + obtanorTransaction.TransactionRequest.Reference);

            values = null;
            CoDIAException result = CoDIAException.Success;

            var errorResponse = obtanorResponse as ObtanorErrorResponse;
            if (errorResponse != null)
            {
                result = new ObtanorCommunicationException(errorResponse);
            }
            else if (obtanorTransaction.CommRequest.Direction == TransactionEntry.TransactionDirection.Read)
            {
                try
                {
                    values = obtanorTransaction.GetResponseValues(obtanorResponse);
                }
                catch (Exception ex)
                {
                    DbC.Fail(this, "Exception while parsing response for request: "
                                   + obtanorTransaction.TransactionRequest
                                   + "; Response: " + obtanorResponse, ex);
                }

                DbC.Assert(this, (values != null), "no response?");
            }

            return result;
        }

        /// <summary>
        /// The close request made when an open has to be undone carries the open's context; the
        /// Obtanor communication below takes api and address from the connection it opened.
        /// </summary>
        protected override CloseRequestParameters CreateCloseRequestParametersFromOpenRequestParameters(
            DeviceModelCommunicationOpenRequestParameters openParameters)
        {
            return new DeviceModelCommunicationCloseRequestParameters(openParameters.Context);
        }

        protected override AbortResponseParameters CreateAbortNotificationParametersFromOpenRequestParameters(
            DeviceModelCommunicationOpenRequestParameters openParameters)
        {
            return new ObtanorAbortResponseParameters();
        }
    }
}

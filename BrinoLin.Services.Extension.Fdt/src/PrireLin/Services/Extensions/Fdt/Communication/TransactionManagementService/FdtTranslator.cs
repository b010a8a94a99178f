/*
 * Serves translation requests in both directions between FDT/DTM XML and the communication
 * service. Each handler checks the incoming XML through the document manager, wraps the resulting
 * XmlDocument in a Translated parameter object, and answers through the client callback with the
 * same requestId, the check result and the response data. Connect requests first check the
 * protocol id. The FDT/DTM to CoDIA handlers let exceptions from the checks propagate. The
 * response handlers in the other direction catch them, turn them into a failed result, and pick
 * the failure form of the response data when the result is not a success.
 */
using System;
using System.Xml;
using BrinoLin.Services.Extension.Fdt.Application.Communication.FdtCommunicationTranslationService;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Services.Application.Communication.CommunicationManagementService;
using PrireLin.Services.Application.Communication.TransactionManagementService;
using BrinoLin.Services.Implementation;
using BrinoLin.Services.AbstractService;
using BrinoLin.Infrastructure.Logging;

namespace PrireLin.Services.Extensions.Fdt.Communication.TransactionManagementService
{
    public sealed class FdtTranslator : ServiceBase, IFdtCommunicationTranslationServer, IAbstractServer
    {
        /// <summary>
        /// Both collaborators are set once in the constructor: replies go to _client, and
        /// protocol-specific checks go to _docMgr.
        /// </summary>
        private readonly IFdtCommunicationTranslationClient _client;
        private readonly FdtCommDocumentManager _docMgr;

        public FdtTranslator(IFdtCommunicationTranslationClient client, FdtCommDocumentManager documentManager)
        {
            _client = client;
            _docMgr = documentManager;
        }

        void IFdtCommunicationTranslationServer.ConnectRequestRequest(int requestId, ConnectRequestRequestData parameters)
        {
            CoDIAException result;
            OpenRequestParameters openRequest = null;
            
            // If the id is unsupported, for example "X" when the manager expects "Y", the document
            // is never checked and openRequest stays null, so the client gets a failed result with
            // a null open request.
            if (_docMgr.IsSupportedProtocolId(parameters.ProtocolId) == false)
            {
                result = new CoDIAException("Invalid ProtocolId");
                Log.Error(this, "Unsupported protocol id: " + parameters.ProtocolId);
            }
            else
            {
                XmlDocument xmlDoc = _docMgr.CheckConnectRequestDocument(parameters.XmlDocument, out result);
                // The open request is built even when the check result is a failure, wrapping
                // whatever XmlDocument the check returned.
                openRequest = new TranslatedOpenRequestParameters(xmlDoc, parameters.Channel, parameters.ProtocolId);
            }
            
            ConnectRequestResponseData responseData = new ConnectRequestResponseData(openRequest);
            _client.ConnectRequestResponse(requestId, result, responseData);
        }
        #region FDT/DTM -> CoDIA
        /// <summary>
        /// The comm reference found in the document goes back with the close request, so the client
        /// can match it to its connection.
        /// </summary>
        void IFdtCommunicationTranslationServer.DisconnectRequestRequest(int requestId, DisconnectRequestRequestData parameters)
        {
            CoDIAException result;
            string commReference;
			XmlDocument xml = _docMgr.CheckDisconnectRequestDocument(parameters.XmlDocument, out result, out commReference);
			CloseRequestParameters parms = new TranslatedCloseRequestParameters(xml);
            DisconnectRequestResponseData rspData = new DisconnectRequestResponseData(commReference, parms);
            _client.DisconnectRequestResponse(requestId, result, rspData);
        }

        void IFdtCommunicationTranslationServer.TransactionRequestRequest(int requestId, TransactionRequestRequestData parameters)
        {
			CoDIAException result;
			string commReference;

			// Same pattern as disconnect: the check result and comm reference are passed through
			// unchanged, and exceptions propagate to the caller.
			XmlDocument xml = _docMgr.CheckTransactionRequestDocument(parameters.XmlDocument, out result, out commReference);
			TransactionRequestBase transactionRequestBase = new TranslatedTransactionRequestBase(xml);
			TransactionRequestResponseData rspData = new TransactionRequestResponseData(commReference, transactionRequestBase);
			_client.TransactionRequestResponse(requestId, result, rspData);
        }

		void IFdtCommunicationTranslationServer.AbortRequest(int requestId, AbortRequestData parameters)
		{
			CoDIAException result;
			string commReference;

			// Uses the manager's abort check, which by default requires a comm reference like the
			// other connection-bound documents.
			XmlDocument xml = _docMgr.CheckAbortRequestDocument(parameters.XmlDocument, out result, out commReference);
			AbortRequestParameters abortRequest = new TranslatedAbortRequestParameters(xml);
			AbortResponseData responseData = new AbortResponseData(commReference, abortRequest);
			_client.AbortResponse(requestId, result, responseData);
		}
        #endregion

        #region CoDIA -> FDT/DTM responses
        void IFdtCommunicationTranslationServer.OnConnectResponseRequest(int requestId, OnConnectResponseRequestData parameters)
        {
			CoDIAException result;
            // Pre-set because an exception in the check leaves neither out value assigned; xml
            // then stays null and the response wraps a null document.
            string commReference = String.Empty;
			XmlDocument xml = null;

            try
            {
                xml = _docMgr.CheckConnectResponseDocument(parameters.XmlDocument, out result, out commReference);
            }
            catch (Exception e)
            {
                // The exception is kept as the inner exception of a failed result, so the client
                // still gets a reply for requestId.
                result = new CoDIAException("Failed to check connect response document", e);
            }
            OpenResponseParameters connectResponse = new TranslatedOpenResponseParameters(xml);

            OnConnectResponseResponseData rspData;
            // On success the response data carries the comm reference; on failure it carries the
            // result instead, and the comm reference is not passed.
            if (result.IsSuccess())
                rspData = new OnConnectResponseResponseData(connectResponse, commReference);
            else
                rspData = new OnConnectResponseResponseData(result, connectResponse);

            _client.OnConnectResponseResponse(requestId, result, rspData);
        }
        
        void IFdtCommunicationTranslationServer.OnDisconnectResponseRequest(int requestId, OnDisconnectResponseRequestData parameters)
        {
			// Starts as Success so that a null document, which skips the check, leads to a
			// successful response wrapping a null XmlDocument.
			CoDIAException result = CoDIAException.Success;
            string commReference = String.Empty; 
			XmlDocument xml = null;

            // The disconnect response xml doc can be null in cases the communication is terminated due to server protocol errors
            if (parameters.XmlDocument != null)
            {
                try
                {
                    xml = _docMgr.CheckDisconnectResponseDocument(parameters.XmlDocument, out result, out commReference);
                }
                catch (Exception e)
                {
                    result = new CoDIAException("Failed to check disconnect response document", e);
                }
            }
            CloseResponseParameters disconnectResponse = new TranslatedCloseResponseParameters(xml);

            OnDisconnectResponseResponseData rspData;
            // The success form takes no comm reference, so the value from the check is not passed
            // on here.
            if (result.IsSuccess())
                rspData = new OnDisconnectResponseResponseData(disconnectResponse);
            else
                rspData = new OnDisconnectResponseResponseData(result, disconnectResponse);

			// The client is told the check result; a check failure also shows inside rspData.
			_client.OnDisconnectResponseResponse(requestId, result, rspData);
        }

        void IFdtCommunicationTranslationServer.OnTransactionResponseRequest(int requestId, OnTransactionResponseRequestData parameters)
        {
            // Same flow as the connect response: check, catch into a failed result, wrap the
            // document, then choose the response data form.
            CoDIAException result;
            string commReference = String.Empty;
            XmlDocument xml = null;
            try
            {
                xml = _docMgr.CheckTransactionResponseDocument(parameters.XmlDocument, out result, out commReference);
            }
            catch (Exception e)
            {
                result = new CoDIAException("Failed to check transaction response document", e);
            }
            TransactionResponseBase transactionResponse = new TranslatedTransactionResponseBase(xml);

            OnTransactionResponseResponseData rspData;
            // A successful transaction response keeps the comm reference so the client can link it
            // to its connection.
            if (result.IsSuccess())
               rspData = new OnTransactionResponseResponseData(transactionResponse, commReference);
            else
               rspData = new OnTransactionResponseResponseData(result, transactionResponse);
            _client.OnTransactionResponseResponse(requestId, result, rspData);
        }
        #endregion
    }
}

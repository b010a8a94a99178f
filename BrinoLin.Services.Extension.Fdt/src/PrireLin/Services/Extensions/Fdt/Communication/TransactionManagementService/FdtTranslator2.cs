/*
 * Translates FDT communication XML documents between a client and a document manager: each handler
 * asks FdtCommDocumentManager2 to check the incoming document, wraps the resulting XmlDocument in
 * a translated parameter object, and reports the check result with that object back to
 * IFdtCommunicationTranslationClient under the same requestId. The three response handlers catch
 * exceptions from the check and turn them into a failed result. The connect, disconnect,
 * transaction and abort request handlers let such exceptions propagate. The last class carries a
 * checked transaction response document and its result in non-serialized fields.
 */
using System;
using System.Xml;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Infrastructure.Logging;
using BrinoLin.Services.Application.Communication.CommunicationManagementService;
using BrinoLin.Services.Application.UserInteraction.MessagingService;
using BrinoLin.Services.Extension.Fdt.Application.Communication.FdtCommunicationTranslationService;
using BrinoLin.Services.Implementation;
using PrireLin.Services.Application.Communication.TransactionManagementService;

namespace PrireLin.Services.Extensions.Fdt.Communication.TransactionManagementService
{
    public sealed class FdtTranslator2 : ServiceBase, IFdtCommunicationTranslationServer
    {
        private readonly IFdtCommunicationTranslationClient _client;
        private readonly FdtCommDocumentManager2 _docMgr;
        public FdtTranslator2(IFdtCommunicationTranslationClient client,
                              FdtCommDocumentManager2 documentManager)
        {
            _client = client;
            _docMgr = documentManager;
        }

        /// <summary>
        /// Rejects an unknown protocol id before the document is touched; in that case
        /// openRequestParam stays null and the response data is built around null.
        /// </summary>
        void IFdtCommunicationTranslationServer.ConnectRequestRequest(int requestId, ConnectRequestRequestData parameters)
        {
            BrinoLinException translationResult;
            OpenRequestParameters openRequestParam = null;
            if (!_docMgr.IsSupportedProtocolId(parameters.ProtocolId))
            {
                translationResult = new BrinoLinException("Invalid ProtocolId");
                Log.Error(this, "Unsupported protocol id: " + parameters.ProtocolId);
            }
            else
            {
                // The parameter object is created even when the check reports a failure through
                // translationResult; the client decides what to do from that result.
                var document = _docMgr.CheckConnectRequestDocument(parameters.XmlDocument, out translationResult);
                openRequestParam = new TranslatedOpenRequestParameters(document, parameters.Channel, parameters.ProtocolId);
            }
            var responseData = new ConnectRequestResponseData(openRequestParam);
            _client.ConnectRequestResponse(requestId, translationResult, responseData);
        }

        void IFdtCommunicationTranslationServer.DisconnectRequestRequest(int requestId, DisconnectRequestRequestData parameters)
        {
            BrinoLinException translationResult;
            string communicationReference;
            // The document manager supplies both the check result and the communication reference
            // through out parameters; the response data carries the reference, while the result
            // goes to the client separately.
            XmlDocument document = _docMgr.CheckDisconnectRequestDocument(parameters.XmlDocument, out translationResult, out communicationReference);
                
            CloseRequestParameters closeRequestParam = new TranslatedCloseRequestParameters(document);
            var responseData = new DisconnectRequestResponseData(
                communicationReference,
                closeRequestParam);
            _client.DisconnectRequestResponse(requestId, translationResult, responseData);
        }

        void IFdtCommunicationTranslationServer.TransactionRequestRequest(int requestId, TransactionRequestRequestData parameters)
        {
            BrinoLinException translationResult;
            string communicationReference;
            // As with disconnect, an exception from the check is not caught here and ends the
            // method before the client is called.
            var document = _docMgr.CheckTransactionRequestDocument(parameters.XmlDocument, out translationResult, out communicationReference);

            var transactionParams = new TranslatedTransactionRequestBase(document);
            var responseData = new TransactionRequestResponseData(communicationReference, transactionParams);
            _client.TransactionRequestResponse(requestId, translationResult, responseData);
        }

        void IFdtCommunicationTranslationServer.AbortRequest(int requestId, AbortRequestData parameters)
        {
            BrinoLinException translationResult;
            string communicationReference;
            // Abort follows the same steps as the transaction request: check, wrap, then report
            // with the reference from the check.
            XmlDocument document = _docMgr.CheckAbortRequestDocument(parameters.XmlDocument, out translationResult, out communicationReference);

            var abortParams = new TranslatedAbortRequestParameters(document);
            var responseData = new AbortResponseData(communicationReference, abortParams);
            _client.AbortResponse(requestId, translationResult, responseData);
        }

        void IFdtCommunicationTranslationServer.OnConnectResponseRequest(int requestId, OnConnectResponseRequestData parameters)
        {
            BrinoLinException translationResult;
            // Initialised so the response still has a defined reference and document when the
            // check throws: commReference stays empty and document stays null.
            string commReference = string.Empty;
            XmlDocument document = null;
            try
            {
                document = _docMgr.CheckConnectResponseDocument(parameters.XmlDocument, out translationResult, out commReference);
            }
            catch (Exception e)
            {
                // An exception from the check becomes the translation result, and the caught
                // exception is passed to the new result.
                translationResult = new BrinoLinException("Failed to check connect response document", e);
            }
            var openResponseParams = new TranslatedOpenResponseParameters(document);
            OnConnectResponseResponseData responseData;
            // On success the response carries the parameters and the reference; on failure it
            // carries the failed result and the parameters, and the reference is dropped.
            if (translationResult.IsSuccess())
                responseData = new OnConnectResponseResponseData(
                    openResponseParams,
                    commReference);
            else
                responseData = new OnConnectResponseResponseData(
                    translationResult,
                    openResponseParams);

            _client.OnConnectResponseResponse(requestId, translationResult, responseData);
        }

        void IFdtCommunicationTranslationServer.OnDisconnectResponseRequest(int requestId, OnDisconnectResponseRequestData parameters)
        {
            // Starts as Success because a missing XML document is accepted: the check is skipped,
            // document stays null and the response is built as a success.
            var translationResult = BrinoLinException.Success;
            XmlDocument document = null;
            if (parameters.XmlDocument != null)
            {
                try
                {
                    string commReference;
                    document = _docMgr.CheckDisconnectResponseDocument(parameters.XmlDocument, out translationResult, out commReference);
                }
                catch (Exception e)
                {
                    translationResult = new BrinoLinException("Failed to check disconnect response document", e);
                }
            }
            var closeResponseParams = new TranslatedCloseResponseParameters(document);
            OnDisconnectResponseResponseData responseData;
            if (translationResult.IsSuccess())
                responseData = new OnDisconnectResponseResponseData(
                    closeResponseParams);
            else
                responseData = new OnDisconnectResponseResponseData(
                    translationResult,
                    closeResponseParams);

            // The client is told the check result; a check failure also shows inside responseData.
            _client.OnDisconnectResponseResponse(requestId, translationResult, responseData);
        }

        void IFdtCommunicationTranslationServer.OnTransactionResponseRequest(int requestId, OnTransactionResponseRequestData parameters)
        {
            BrinoLinException translationResult;
            // Holds the execution info from the check; it stays empty if the check throws and is
            // passed on only when the result is a success.
            string commExecutionInfo = string.Empty; 
            XmlDocument document = null;
            try
            {
                document = _docMgr.CheckTransactionResponseDocument(parameters.XmlDocument, out translationResult, out commExecutionInfo);
            }
            catch (Exception e)
            {
                translationResult = new BrinoLinException("Failed to check transaction response document", e);
            }

            // Unlike the other handlers, the parameter object keeps the translation result itself
            // next to the document, for either outcome.
            var transactionParams = new TranslatedTransactionResponseBase2(document, translationResult);

            OnTransactionResponseResponseData responseData;
            if (translationResult.IsSuccess())
                responseData = new OnTransactionResponseResponseData(
                    transactionParams, 
                    commExecutionInfo);
            else
                responseData = new OnTransactionResponseResponseData(
                    translationResult,
                    transactionParams);
            _client.OnTransactionResponseResponse(requestId, translationResult, responseData);
        }
    }

    /// <summary>
    /// Transaction response holding the checked document and its translation result; both fields
    /// are marked NonSerialized, so a serialized and restored copy has them as null.
    /// </summary>
    [Serializable]
    public class TranslatedTransactionResponseBase2 : TransactionResponseBase
    {
        [NonSerialized]
        public readonly BrinoLinException TranslationResult;
        [NonSerialized]
        public readonly XmlDocument XmlDocument;

        public TranslatedTransactionResponseBase2(XmlDocument xmlDocument, BrinoLinException translationResult)
        {
            XmlDocument = xmlDocument;
            TranslationResult = translationResult;
        }

        /// <summary>
        /// The hash data from this method is the document and then the result, in that order.
        /// </summary>
        protected override void OnGetHashData(System.Collections.ArrayList customHashFields)
        {
            customHashFields.Add(XmlDocument);
            customHashFields.Add(TranslationResult);
        }

        public override string ToString()
        {
            // A null document, as after a failed check, is shown as "Empty document" instead of
            // its OuterXml.
            return XmlDocument != null ? base.ToString() + "; XML: " + XmlDocument.OuterXml : base.ToString() + "; XML: Empty document";
        }
    }
}

/*
 * Abstract base for a protocol-specific translator between FDT XML documents and communication
 * parameter objects. A subclass names its ProtocolId, builds XML from parameters through the
 * CreateDocument overloads, and turns XML back into parameters through the Convert methods. Each
 * of the seven Check methods passes through DefaultCheckDocument, and only the connect request
 * check says that no comm reference is needed. The abort conversion hooks return an empty
 * AbortResponseParameters by default. The abort request and fail-on-error hooks call DbC.Fail and
 * return null, so a subclass overrides whichever of these it needs.
 */
using System.Xml;
using BrinoLin.Services.Application.Communication;
using BrinoLin.Services.Application.Communication.CommunicationManagementService;
using PrireLin.Services.Application.Communication.TransactionManagementService;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Services.Extension.Fdt.Topology;

namespace PrireLin.Services.Extensions.Fdt.Communication.TransactionManagementService
{
    public abstract class FdtCommDocumentManager 
    {
        /// <summary>
        /// Plain string equality with ProtocolId, which is ordinal and case sensitive, so with
        /// ProtocolId "A" the id "a" is rejected. FdtTranslator calls this before it checks a
        /// connect request.
        /// </summary>
        public virtual bool IsSupportedProtocolId(string protocolId)
        {
            if (protocolId == ProtocolId)
                return true;
            return false;
        }

        /// <summary>
        /// The single id that the default IsSupportedProtocolId accepts.
        /// </summary>
        public abstract string ProtocolId { get; }

        public abstract XmlDocument ValidateDocument(string doc);

        /// <summary>
        /// Each CreateDocument overload builds the XML for one message kind; the response overloads
        /// also take the related request and the comm reference of the connection.
        /// </summary>
        public abstract XmlDocument CreateDocument(OpenRequestParameters openRequest);
        public abstract XmlDocument CreateDocument(CoDIAException result, OpenResponseParameters openResponse, 
            string commReference, OpenRequestParameters relatedRequest); 
        public abstract XmlDocument CreateDocument(CloseRequestParameters closeRequest, string commReference);
        public abstract XmlDocument CreateDocument(CloseResponseParameters closeResponse, 
            string commReference, CloseRequestParameters relatedRequest);
        public abstract XmlDocument CreateDocument(AbortRequestParameters abortRequest, string commReference);
        /// <summary>
        /// The transaction overloads return the identifier that they assign to the batch through
        /// the out parameter.
        /// </summary>
        public abstract XmlDocument CreateDocument(
            TransactionRequestBase[] transactionRequests, string commReference, out string transactionIdentifier);
        public abstract XmlDocument CreateDocument(TransactionResponseBase[] transactionResponses,
                string commReference, out string transactionIdentifier);

        /// <summary>
        /// Shared check behind every Check method. It reports success or failure through result,
        /// and commReferenceNeeded tells it whether the document must yield a comm reference.
        /// </summary>
        protected abstract XmlDocument DefaultCheckDocument(string xmlDocument, bool commReferenceNeeded,
            out CoDIAException result, out string commReference);

        public virtual XmlDocument CheckConnectRequestDocument(string xmlDocument, 
            out CoDIAException result)
        {
            // A connect request has no comm reference yet, so false is passed and the out value is
            // discarded.
            string dummy;
            return DefaultCheckDocument(xmlDocument, false, out result, out dummy);
        }
        /// <summary>
        /// This and the remaining Check methods pass true, because these documents belong to a
        /// connection that already exists.
        /// </summary>
        public virtual XmlDocument CheckConnectResponseDocument(string xmlDocument, 
            out CoDIAException result, out string commReference)
        {
            return DefaultCheckDocument(xmlDocument, true, out result, out commReference);
        }
        public virtual XmlDocument CheckDisconnectRequestDocument(string xmlDocument, 
            out CoDIAException result, out string commReference)
        {
            return DefaultCheckDocument(xmlDocument, true, out result, out commReference);
        }
        public virtual XmlDocument CheckDisconnectResponseDocument(string xmlDocument, 
            out CoDIAException result, out string commReference)
        {
            return DefaultCheckDocument(xmlDocument, true, out result, out commReference);
        }
        public virtual XmlDocument CheckTransactionRequestDocument(string xmlDocument, 
            out CoDIAException result, out string commReference)
        {
            return DefaultCheckDocument(xmlDocument, true, out result, out commReference);
        }
        public virtual XmlDocument CheckTransactionResponseDocument(string xmlDocument, 
            out CoDIAException result, out string commReference)
        {
            return DefaultCheckDocument(xmlDocument, true, out result, out commReference);
        }
		public virtual XmlDocument CheckAbortRequestDocument(string xmlDocument, 
			out CoDIAException result, out string commReference)
		{
			return DefaultCheckDocument(xmlDocument, true, out result, out commReference);
		}

        public abstract OpenRequestParameters ConvertOpenRequestParameters(DtmChannel channel, XmlDocument xmlDocument);
        public abstract OpenResponseParameters ConvertOpenResponseParameters(XmlDocument xmlDocument, out string commReference, OpenRequestParameters relatedOpen);
        public abstract CloseRequestParameters ConvertCloseRequestParameters(XmlDocument xmlDocument, out string commReference);
        public abstract CloseResponseParameters ConvertCloseResponseParameters(XmlDocument xmlDocument, CloseRequestParameters relatedClose);
        public abstract TransactionRequestBase[] ConvertTransactionRequests(XmlDocument xmlDocument, out string communicationReference);
        /// <summary>
        /// result is passed by ref, so an implementation can read the caller's value and replace
        /// it; abortConnection tells the caller whether to drop the connection.
        /// </summary>
        public abstract TransactionResponseBase[] ConvertTransactionResponses(XmlDocument xmlDocument, TransactionRequestBase[] relatedTransactionRequests,
            ref CoDIAException result, out bool abortConnection);
        /// <summary>
        /// Ignores relatedAbort and returns an empty response.
        /// </summary>
        public virtual AbortResponseParameters ConvertAbortResponseParameters(
            AbortRequestParameters relatedAbort)
        {
            return new AbortResponseParameters();
        }

        /// <summary>
        /// Ignores handle and commReference and returns an empty response.
        /// </summary>
        public virtual AbortResponseParameters ConvertAbortedNotification(ConnectionHandle handle, string commReference)
        {
            return new AbortResponseParameters();
        }

        public virtual AbortRequestParameters ConvertAbortRequestParameters(XmlDocument xmlDocument)
        {
            // The null return is reached only if DbC.Fail returns.
            DbC.Fail(this, "Not implemented - override this if you need to support FDT AbortRequest from a child");
            return null;
        }

        /// <summary>
        /// The fail-on-error hooks build the abort response and close request document used by that
        /// behaviour, and they have no default.
        /// </summary>
        public virtual AbortResponseParameters FailOnErrorCreateAbortResponseParameters()
        {
            DbC.Fail(this, "Not implemented - override this if you need FailOnErrorBehavior");
            return null;
        }
        public virtual XmlDocument FailOnErrorCreateCloseRequestParameters(string commReference)
        {
            DbC.Fail(this, "Not implemented - override this if you need FailOnErrorBehavior");
            return null;
        }
    }
}

/*
 * Defines the protocol-specific contract for turning connection and transaction requests and
 * responses into XML documents and back. A subclass supplies the protocol id, document creation
 * and validation, and the conversions. The base class gives default error handling that funnels
 * into DefaultCreateErrorDocument, plus document checks that funnel into DefaultCheckDocument. The
 * CreateDocument and Convert methods report problems through BrinoLinException out or ref
 * parameters rather than by throwing. The "ref" variants take the result of an earlier step, so a
 * response is converted with its related request at hand.
 */
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Services.Application.Communication.CommunicationManagementService;
using BrinoLin.Services.Extension.Fdt.Topology;

using PrireLin.Services.Application.Communication.TransactionManagementService;

using System.Xml;


namespace PrireLin.Services.Extensions.Fdt.Communication.TransactionManagementService {
    public   abstract   class   FdtCommDocumentManager2 {


        /// <summary>
        /// Each subclass exposes exactly one id, and the default IsSupportedProtocolId matches
        /// against it.
        /// </summary>
        public   abstract   string   ProtocolId   { get; }

        // ------------  Common methods. ----------------------------------

        public   virtual   bool   IsSupportedProtocolId(string protocolId)
        {
            // String == is an ordinal, case-sensitive comparison, so "abc" and "ABC" differ. Two
            // null values compare equal and return true.
            if ( protocolId == this.ProtocolId )
                return true;

            return false;
        }


        /// <summary>
        /// The close and open parameters are ignored by default, and the error document depends
        /// only on the exception.
        /// </summary>
        public   virtual   XmlDocument   CreateErrorDocumentForCloseConnectionRequestError(BrinoLinException error, CloseRequestParameters closeParams)
        {
            return this.DefaultCreateErrorDocument(error);
        }


        public   virtual   XmlDocument   CreateErrorDocumentForOpenConnectionRequestError(BrinoLinException error, OpenRequestParameters openParams)
        {
            return this.DefaultCreateErrorDocument(error);
        }


        public   virtual   XmlDocument[]   CreateErrorDocumentForTransactionRequestError(BrinoLinException error, TransactionRequestBase[] transactions)
        {
            // Builds one error document per transaction by calling DefaultCreateErrorDocument once
            // per index, so result[i] pairs with transactions[i]. For example, three transactions
            // yield an array of three, and an empty array yields an empty result.
            XmlDocument[]   result  = new XmlDocument[transactions.Length];
            for ( int i = 0;  i < transactions.Length;  i++ )
                result[i] = this.DefaultCreateErrorDocument(error);

            return result;
        }


        /// <summary>
        /// Abstract parse and validation of raw XML text. The format rules belong entirely to the
        /// subclass.
        /// </summary>
        public   abstract   XmlDocument   ValidateDocument(string doc);


        /// <summary>
        /// Methods that take "out BrinoLinException result" produce a fresh result, while the "ref"
        /// variants take an earlier result and may update it.
        /// </summary>
        public   abstract   XmlDocument   CreateDocument(OpenRequestParameters openRequest, out BrinoLinException result);
        /// <summary>
        /// The response overload also receives commReference and the original request, so the
        /// response document can be tied to the request it answers.
        /// </summary>
        public   abstract   XmlDocument   CreateDocument(ref BrinoLinException result, OpenResponseParameters openResponse, string commReference, OpenRequestParameters relatedRequest);

        public   abstract   XmlDocument   CreateDocument(CloseRequestParameters closeRequest, string commReference, out BrinoLinException result);
        public   abstract   XmlDocument   CreateDocument(ref BrinoLinException result, CloseResponseParameters closeResponse, string commReference, CloseRequestParameters relatedRequest);

        public   abstract   XmlDocument   CreateDocument(AbortRequestParameters abortRequest, string commReference, out BrinoLinException result);

        /// <summary>
        /// The transactionIdentifier out value is what links the request document to the response
        /// handled by the matching response overload.
        /// </summary>
        public   abstract   XmlDocument   CreateDocument(TransactionRequestBase transactionRequest, string commReference, out string transactionIdentifier, out BrinoLinException result);
        public   abstract   XmlDocument   CreateDocument(ref BrinoLinException result, TransactionResponseBase transactionResponse, string commReference, out string transactionIdentifier);


        /// <summary>
        /// Shared fallback that turns an exception into an XML error document. All the default
        /// CreateErrorDocumentFor* methods use it.
        /// </summary>
        public   abstract   XmlDocument   DefaultCreateErrorDocument(BrinoLinException error);


        /// <summary>
        /// Each Convert* method is the reverse of a CreateDocument overload. Request converters
        /// extract the communication reference, where one applies, as an out value.
        /// </summary>
        public   abstract   OpenRequestParameters           ConvertOpenRequestParameters    (DtmChannel channel, XmlDocument xmlDocument,                                                               out BrinoLinException result);
        public   abstract   OpenResponseParameters          ConvertOpenResponseParameters   (ref BrinoLinException result, XmlDocument xmlDocument, OpenRequestParameters relatedOpen, out string commReference);

        public   abstract   CloseRequestParameters          ConvertCloseRequestParameters   (XmlDocument xmlDocument,                                                      out string communicationReference, out BrinoLinException result);
        public   abstract   CloseResponseParameters         ConvertCloseResponseParameters  (ref BrinoLinException result, XmlDocument xmlDocument, CloseRequestParameters relatedClose);

        public   abstract   AbortRequestParameters          ConvertAbortRequestParameters   (XmlDocument xmlDocument,                                                                                    out BrinoLinException result);
        /// <summary>
        /// Abort responses carry no data by default, so both methods return a fresh empty
        /// AbortResponseParameters and ignore their argument.
        /// </summary>
        public   virtual    AbortResponseParameters         ConvertAbortResponseParameters  (AbortRequestParameters relatedAbort)   { return new AbortResponseParameters(); }
        public   virtual    AbortResponseParameters         ConvertAbortedNotification      (string commReference)                  { return new AbortResponseParameters(); }

        public   abstract   TransactionRequestBase          ConvertTransactionRequest       (XmlDocument xmlDocument,                                           out string communicationReference, out BrinoLinException result);
        /// <summary>
        /// overallResult is the result of the whole exchange, while translationResult tracks
        /// conversion problems. abortConnection lets the subclass signal that the connection should
        /// be dropped after this response.
        /// </summary>
        public   abstract   TransactionResponseBase         ConvertTransactionResponse      (BrinoLinException overallResult, ref BrinoLinException translationResult, XmlDocument xmlDocument, TransactionRequestBase relatedTransactionRequest, out bool abortConnection);


        /// <summary>
        /// These object-level error hooks return null unless overridden. Callers must therefore
        /// handle a null response.
        /// </summary>
        public   virtual   AbortResponseParameters    CreateErrorObjectForAbortConnectionRequestError(BrinoLinException error, AbortRequestParameters abortParams)     { return null; }
        public   virtual   CloseResponseParameters    CreateErrorObjectForCloseConnectionRequestError(BrinoLinException error, CloseRequestParameters closeParams)    { return null; }
        public   virtual   OpenResponseParameters     CreateErrorObjectForOpenConnectionRequestError (BrinoLinException error, OpenRequestParameters openParams)      { return null; }
        public   virtual   TransactionResponseBase[]  CreateErrorObjectForTransactionRequestError    (BrinoLinException error, TransactionRequestBase[] transactions)  { return null; }


        /// <summary>
        /// A connect request has no communication reference yet, so the check runs with
        /// commReferenceNeeded false and the reference it returns is discarded.
        /// </summary>
        public   virtual   XmlDocument   CheckConnectRequestDocument     (string xmlDocument, out BrinoLinException result)                                 { string tmp;   return this.DefaultCheckDocument(xmlDocument, false, out result, out tmp); }
        /// <summary>
        /// Every check other than the connect request requires a communication reference and passes
        /// it back to the caller.
        /// </summary>
        public   virtual   XmlDocument   CheckConnectResponseDocument    (string xmlDocument, out BrinoLinException result, out string commReference)      { return this.DefaultCheckDocument(xmlDocument, true,  out result, out commReference);      }
        public   virtual   XmlDocument   CheckDisconnectRequestDocument  (string xmlDocument, out BrinoLinException result, out string commReference)      { return this.DefaultCheckDocument(xmlDocument, true,  out result, out commReference);      }
        public   virtual   XmlDocument   CheckDisconnectResponseDocument (string xmlDocument, out BrinoLinException result, out string commReference)      { return this.DefaultCheckDocument(xmlDocument, true,  out result, out commReference);      }
        public   virtual   XmlDocument   CheckTransactionRequestDocument (string xmlDocument, out BrinoLinException result, out string commReference)      { return this.DefaultCheckDocument(xmlDocument, true,  out result, out commReference);      }
        public   virtual   XmlDocument   CheckTransactionResponseDocument(string xmlDocument, out BrinoLinException result, out string commReference)      { return this.DefaultCheckDocument(xmlDocument, true,  out result, out commReference);      }
        public   virtual   XmlDocument   CheckAbortRequestDocument       (string xmlDocument, out BrinoLinException result, out string commReference)      { return this.DefaultCheckDocument(xmlDocument, true,  out result, out commReference);      }


        /// <summary>
        /// Single point where the subclass validates raw text, reports the outcome and, when asked,
        /// pulls out the communication reference.
        /// </summary>
        protected abstract XmlDocument DefaultCheckDocument(string xmlDocument, bool commReferenceNeeded, out BrinoLinException result, out string commReference);


        //  ------------   Needed.   ------------------------------------


        public   virtual   AbortResponseParameters   CreateClientAbortResponseForGenericConnectionError() {
            // The base method only calls DbC.Fail. A subclass that needs this generic
            // connection-error response must override it.
            DbC.Fail(this, "Not implemented - override this if you need FailOnErrorBehavior");   return null;
        }


        public   virtual   XmlDocument   CreateServerCloseRequestParametersForGenericConnectionError(string commReference) {
            DbC.Fail(this, "Not implemented - override this if you need FailOnErrorBehavior");   return null;
        }

    }  // end public   abstract   class   FdtCommDocumentManager2
}

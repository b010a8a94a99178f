/*
 * Tests FdtTranslator, which receives FDT transaction documents through
 * IFdtCommunicationTranslationServer calls and reports each outcome to an
 * IFdtCommunicationTranslationClient under the caller's request id. Reading and checking a
 * document is left to a document manager. TestDocumentManager checks documents against a small
 * schema that only requires the communicationReference attribute, and all its other members throw
 * NotSupportedException. RecordingTranslationClient keeps only the latest response, so each test
 * inspects it right after the call it is about.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Schema;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Services.Application.Communication.CommunicationManagementService;
using BrinoLin.Services.Extension.Fdt.Application.Communication.FdtCommunicationTranslationService;
using BrinoLin.Services.Extension.Fdt.Topology;
using PrireLin.Services.Application.Communication.TransactionManagementService;
using PrireLin.Services.Extensions.Fdt.Communication.TransactionManagementService;
using PrireLin.Services.Extensions.Fdt.Helper;
using Xunit;

namespace FdtFrameworks.Tests
{
    /// <summary>
    /// The FDT communication translation: an FDT transaction document becomes a protocol transaction
    /// request and the protocol's response document goes back with the connection's reference.
    /// </summary>
    public class FdtTranslatorTests
    {
        /// <summary>
        /// The test documents and the schema share this namespace. The documents declare it as
        /// their default namespace so that FdtXmlDocument checks them against that schema.
        /// </summary>
        private const string Ns = "x-schema:TestCommunicationSchema.xml";

        /// <summary>
        /// A request with communication reference ref-1 and one TransactionRequest child with index
        /// 5.
        /// </summary>
        private const string Request =
            "<FDT xmlns='" + Ns + "' communicationReference='ref-1'><TransactionRequest index='5'/></FDT>";

        /// <summary>
        /// The response for the same reference. Its data attribute is not checked, because the
        /// schema skips the content of child elements.
        /// </summary>
        private const string Response =
            "<FDT xmlns='" + Ns + "' communicationReference='ref-1'><TransactionResponse data='0A0B'/></FDT>";

        [Fact]
        public void TransactionDocumentIsTranslatedToARequestAndItsResponseBack()
        {
            var client = new RecordingTranslationClient();
            // Each test makes a new translator and client, so no recorded result carries over from
            // another test.
            IFdtCommunicationTranslationServer translator = new FdtTranslator(client, new TestDocumentManager());

            // Request id 7 with invoke id invoke-1, on a communication channel with no bus
            // categories.
            translator.TransactionRequestRequest(7, new TransactionRequestRequestData(Channel(), "invoke-1", Request));

            Assert.Equal(7, client.RequestId);
            Assert.True(client.Result.IsSuccess());
            // The response data holds the reference read from the document, and its request
            // parameters wrap the parsed XML.
            var requestData = (TransactionRequestResponseData)client.Data;
            Assert.Equal("ref-1", requestData.CommunicationReference);
            var request = Assert.IsType<TranslatedTransactionRequestBase>(requestData.RequestParameters);
            // The root's first child is the TransactionRequest element, and its index attribute
            // shows that the document came through unchanged.
            Assert.Equal("5", ((XmlElement)request.XmlDocument.DocumentElement.FirstChild).GetAttribute("index"));

            // The response uses a new request id but the same invoke id as the request.
            translator.OnTransactionResponseRequest(8, new OnTransactionResponseRequestData(Response, "invoke-1"));

            Assert.Equal(8, client.RequestId);
            Assert.True(client.Result.IsSuccess());
            var responseData = (OnTransactionResponseResponseData)client.Data;
            Assert.Equal("ref-1", responseData.CommunicationReference);
        }

        [Fact]
        public void ResponseDocumentThatFailsTheSchemaIsReportedAsError()
        {
            var client = new RecordingTranslationClient();
            IFdtCommunicationTranslationServer translator = new FdtTranslator(client, new TestDocumentManager());

            // The schema requires the communication reference.
            translator.OnTransactionResponseRequest(3, new OnTransactionResponseRequestData(
                "<FDT xmlns='" + Ns + "'><TransactionResponse/></FDT>", "invoke-2"));

            // A failed check still reaches the client: the result is not a success, and the same
            // exception object is placed in the response data.
            Assert.False(client.Result.IsSuccess());
            var responseData = (OnTransactionResponseResponseData)client.Data;
            Assert.Same(client.Result, responseData.CommunicationException);
        }

        /// <summary>
        /// The channel's "Test" argument is the same text as TestDocumentManager's ProtocolId.
        /// </summary>
        private static DtmChannel Channel()
        {
            return new DtmChannel("Ch1", new DtmReference("Dtm1"), DtmChannelType.Communication, "Test", new BusCategory[0]);
        }

        /// <summary>
        /// A protocol's document manager as the FDT protocol adapters write them: the document is
        /// checked against the protocol's schema through FdtXmlDocument.
        /// </summary>
        private sealed class TestDocumentManager : FdtCommDocumentManager
        {
            /// <summary>
            /// The FDT root may hold any child elements and their content is skipped, but it must
            /// carry a string communicationReference. elementFormDefault qualified puts local
            /// elements in the target namespace.
            /// </summary>
            private const string Schema =
                "<xs:schema xmlns:xs='http://www.w3.org/2001/XMLSchema' targetNamespace='" + Ns + "' elementFormDefault='qualified'>" +
                "<xs:element name='FDT'><xs:complexType><xs:sequence>" +
                "<xs:any namespace='##any' processContents='skip' minOccurs='0' maxOccurs='unbounded'/></xs:sequence>" +
                "<xs:attribute name='communicationReference' type='xs:string' use='required'/>" +
                "</xs:complexType></xs:element></xs:schema>";

            public override string ProtocolId { get { return "Test"; } }

            /// <summary>
            /// Reads and checks in one step. The schema is compiled into a new collection on every
            /// call. The reference is read even from a document that fails the schema, where it is
            /// empty if the attribute is missing. The result is Success only when FdtXmlDocument
            /// reports the document valid, and the parsed document is returned either way.
            /// </summary>
            protected override XmlDocument DefaultCheckDocument(string xmlDocument, bool commReferenceNeeded, out CoDIAException result, out string commReference)
            {
                var schemas = new XmlSchemaCollection();
                // The schema is registered under Ns, so it applies only to documents in that
                // namespace.
                schemas.Add(Ns, new XmlTextReader(new StringReader(Schema)));
                var doc = new FdtXmlDocument(xmlDocument, Ns, schemas);
                commReference = doc.DocumentElement.GetAttribute("communicationReference");
                // The failure message carries the whole document text.
                result = doc.Valid ? CoDIAException.Success : new CoDIAException("Invalid document: " + xmlDocument);
                return doc;
            }

            public override XmlDocument ValidateDocument(string doc) { throw new NotSupportedException(); }
            public override XmlDocument CreateDocument(OpenRequestParameters openRequest) { throw new NotSupportedException(); }
            public override XmlDocument CreateDocument(CoDIAException result, OpenResponseParameters openResponse, string commReference, OpenRequestParameters relatedRequest) { throw new NotSupportedException(); }
            public override XmlDocument CreateDocument(CloseRequestParameters closeRequest, string commReference) { throw new NotSupportedException(); }
            public override XmlDocument CreateDocument(CloseResponseParameters closeResponse, string commReference, CloseRequestParameters relatedRequest) { throw new NotSupportedException(); }
            public override XmlDocument CreateDocument(AbortRequestParameters abortRequest, string commReference) { throw new NotSupportedException(); }
            public override XmlDocument CreateDocument(TransactionRequestBase[] transactionRequests, string commReference, out string transactionIdentifier) { throw new NotSupportedException(); }
            public override XmlDocument CreateDocument(TransactionResponseBase[] transactionResponses, string commReference, out string transactionIdentifier) { throw new NotSupportedException(); }
            public override OpenRequestParameters ConvertOpenRequestParameters(DtmChannel channel, XmlDocument xmlDocument) { throw new NotSupportedException(); }
            public override OpenResponseParameters ConvertOpenResponseParameters(XmlDocument xmlDocument, out string commReference, OpenRequestParameters relatedOpen) { throw new NotSupportedException(); }
            public override CloseRequestParameters ConvertCloseRequestParameters(XmlDocument xmlDocument, out string commReference) { throw new NotSupportedException(); }
            public override CloseResponseParameters ConvertCloseResponseParameters(XmlDocument xmlDocument, CloseRequestParameters relatedClose) { throw new NotSupportedException(); }
            public override TransactionRequestBase[] ConvertTransactionRequests(XmlDocument xmlDocument, out string communicationReference) { throw new NotSupportedException(); }
            public override TransactionResponseBase[] ConvertTransactionResponses(XmlDocument xmlDocument, TransactionRequestBase[] relatedTransactionRequests, ref CoDIAException result, out bool abortConnection) { throw new NotSupportedException(); }
        }

        /// <summary>
        /// Every response callback goes through Record, so the fields always describe the latest
        /// response, whatever its kind.
        /// </summary>
        private sealed class RecordingTranslationClient : IFdtCommunicationTranslationClient
        {
            public int RequestId;
            public CoDIAException Result;
            public object Data;

            /// <summary>
            /// Overwrites all three fields together, so request id, result and data never come from
            /// different responses.
            /// </summary>
            private void Record(int requestId, CoDIAException result, object data)
            {
                RequestId = requestId;
                Result = result;
                Data = data;
            }

            public void ConnectRequestResponse(int requestId, CoDIAException result, ConnectRequestResponseData parameters) { Record(requestId, result, parameters); }
            public void DisconnectRequestResponse(int requestId, CoDIAException result, DisconnectRequestResponseData parameters) { Record(requestId, result, parameters); }
            public void TransactionRequestResponse(int requestId, CoDIAException result, TransactionRequestResponseData parameters) { Record(requestId, result, parameters); }
            public void AbortResponse(int requestId, CoDIAException result, AbortResponseData parameters) { Record(requestId, result, parameters); }
            public void OnConnectResponseResponse(int requestId, CoDIAException result, OnConnectResponseResponseData parameters) { Record(requestId, result, parameters); }
            public void OnDisconnectResponseResponse(int requestId, CoDIAException result, OnDisconnectResponseResponseData parameters) { Record(requestId, result, parameters); }
            public void OnTransactionResponseResponse(int requestId, CoDIAException result, OnTransactionResponseResponseData parameters) { Record(requestId, result, parameters); }
        }
    }
}

/*
 * Checks FdtObtanorCommDocumentManager's conversions in both directions, with no channel involved.
 * A DPV1 read request is turned into a transaction document, and that document is run back through
 * the request check. A hand-built response document is then checked and converted into typed
 * responses. Response builds these documents in the DPV1 communication namespace, with the data
 * types namespace bound to the fdt prefix. The tests cover a good read, a read answered with an
 * error code, and documents the response check refuses.
 */
using System.Xml;
using BrinoLin.Infrastructure.Exceptions;
using PrireLin.Components.FdtObtanorAdapter;
using PrireLin.Infrastructure.Helper;
using PrireLin.Services.Application.Communication.TransactionManagementService;
using PrireLin.Services.ProtocolSpecific.Obtanor;
using Xunit;

namespace CommModules.Tests
{
    /// <summary>
    /// The FdtObtanorAdapter's document manager as the protocol-to-FDT proxy uses it: a DPV1 read becomes the FDT
    /// transaction document sent to the communication DTM, and that DTM's response document (checked
    /// against the shipped FDT Obtanor schemas) becomes the DPV1 read response again.
    /// </summary>
    public class FdtObtanorDocumentTests
    {
        /// <summary>
        /// Namespace that every accepted transaction document uses as its default namespace.
        /// </summary>
        private const string Dpv1 = "x-schema:FDTObtanorDPV1CommunicationSchema.xml";
        private const string DataTypes = "x-schema:FDTDataTypesSchema.xml";

        private static string Response(string element, string attributes, string content)
        {
            // For element ReadResponse and empty content, this yields an FDT root holding one
            // ReadResponse element with the given attributes and nothing inside it.
            return "<FDT xmlns='" + Dpv1 + "' xmlns:fdt='" + DataTypes + "'><" + element + " " + attributes + ">" + content + "</" + element + "></FDT>";
        }

        [Fact]
        public void Dpv1ReadBecomesTransactionDocumentAndResponseDocumentBecomesReadResponse()
        {
            var manager = new FdtObtanorCommDocumentManager();
            // Request reference 7 for slot 1, index 2; the reference returns as the transaction id
            // and later as the response's Reference.
            var read = new ObtanorReadRequest(7, false, 1, 2);

            string transactionId;
            XmlDocument request = manager.CreateDocument(new TransactionRequestBase[] { read }, "ref-1", out transactionId);

            // The transaction id is the request's reference written as a string.
            Assert.Equal("7", transactionId);
            CoDIAException result;
            string commReference;
            // Re-checking the formatted document shows that it passes the same check incoming
            // documents face, and that it carries the communication reference given to
            // CreateDocument.
            var checkedRequest = (FdtObtanorXmlDocument)manager.CheckTransactionRequestDocument(XmlDocumentFormatter.Format(request), out result, out commReference);
            Assert.True(result.IsSuccess(), result.Message);
            Assert.Equal("ref-1", commReference);
            // The default prefix resolves to the DPV1 namespace, so slot and index are read from
            // the document's ReadRequest element.
            var readRequest = (XmlElement)checkedRequest.SelectSingleNode("/default:FDT/default:ReadRequest");
            Assert.Equal("1", readRequest.GetAttribute("slot"));
            Assert.Equal("2", readRequest.GetAttribute("index"));

            // The response repeats the slot, index and communication reference, has errorCode 00,
            // and carries the data as a hex byteArray.
            XmlDocument response = manager.CheckTransactionResponseDocument(
                Response("ReadResponse", "slot='1' index='2' communicationReference='ref-1' errorCode='00'", "<fdt:CommunicationData byteArray='0A0B'/>"),
                out result, out commReference);
            Assert.True(result.IsSuccess(), result.Message);
            Assert.Equal("ref-1", commReference);

            bool abortConnection;
            // Conversion matches the response to the original request list, which is where
            // Reference 7 comes from.
            TransactionResponseBase[] responses = manager.ConvertTransactionResponses(response, new TransactionRequestBase[] { read }, ref result, out abortConnection);

            Assert.True(result.IsSuccess(), result.Message);
            Assert.False(abortConnection);
            var readResponse = Assert.IsType<ObtanorReadResponse>(Assert.Single(responses));
            Assert.Equal(7u, readResponse.Reference);
            // byteArray '0A0B' becomes the two bytes 0x0A and 0x0B.
            Assert.Equal(new byte[] { 0x0A, 0x0B }, readResponse.Data);
        }

        // A response whose error code is not zero is the device's DPV1 error: the read fails, and a
        // transaction that may not fail asks for the connection to be aborted.
        [Fact]
        public void ResponseWithErrorCodeBecomesErrorResponse()
        {
            var manager = new FdtObtanorCommDocumentManager();
            // Reference 9 for slot 1, index 200.
            var read = new ObtanorReadRequest(9, false, 1, 200);
            CoDIAException result;
            string commReference;
            XmlDocument response = manager.CheckTransactionResponseDocument(
                Response("ReadResponse", "slot='1' index='200' communicationReference='ref-1' errorCode='80B000'", ""),
                out result, out commReference);
            // The document itself passes the check; the error shows up only in conversion.
            Assert.True(result.IsSuccess(), result.Message);

            bool abortConnection;
            TransactionResponseBase[] responses = manager.ConvertTransactionResponses(response, new TransactionRequestBase[] { read }, ref result, out abortConnection);

            // An error response makes the overall result fail and asks for the connection to be
            // aborted.
            Assert.False(result.IsSuccess());
            Assert.True(abortConnection);
            var error = Assert.IsType<ObtanorErrorResponse>(Assert.Single(responses));
            Assert.Equal(9u, error.Reference);
            // ErrorDecode is expected as 0x80, the leading byte of the errorCode '80B000'.
            Assert.Equal(0x80, error.ErrorDecode);
            Assert.Equal((byte)ObtanorErrorResponse.EObtanorErrorCode1.Access_InvalidIndex, error.ErrorCode1);
        }

        // A document of another protocol (or one the schema refuses) is not taken as a response.
        [Fact]
        public void DocumentOutsideTheSchemaIsRefused()
        {
            var manager = new FdtObtanorCommDocumentManager();
            CoDIAException result;
            string commReference;

            // The namespace is not the DPV1 one, so the check fails even though the communication
            // reference matches.
            manager.CheckTransactionResponseDocument(
                "<FDT xmlns='x-schema:FDTProfinetIOCommunicationSchema.xml'><ReadResponse communicationReference='ref-1'/></FDT>",
                out result, out commReference);
            Assert.False(result.IsSuccess());

            // The namespace is right, but slot 300 is a value the schema check refuses.
            manager.CheckTransactionResponseDocument(Response("ReadResponse", "slot='300' index='2' communicationReference='ref-1'", ""), out result, out commReference);
            Assert.False(result.IsSuccess());
        }
    }
}

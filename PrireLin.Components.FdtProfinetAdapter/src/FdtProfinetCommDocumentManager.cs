using System;
using System.Globalization;
using System.Xml;

using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Infrastructure.Logging;
using BrinoLin.Services.Application.Communication;
using BrinoLin.Services.Application.Communication.CommunicationManagementService;
using BrinoLin.Services.Extension.Fdt.Application.Communication.FdtCommunicationTranslationService;
using BrinoLin.Services.Extension.Fdt.Topology;
using PrireLin.Services.Application.Communication.TransactionManagementService;
using PrireLin.Services.Extensions.Fdt.Communication;
using PrireLin.Services.Extensions.Fdt.Communication.TransactionManagementService;
using PrireLin.Services.Extensions.Fdt.Helper;
using PrireLin.Services.ProtocolSpecific.Profinet;
using Helper = PrireLin.Services.Extensions.Fdt.Helper;

namespace PrireLin.Components.FdtProfinetAdapter
{
    /// <summary>
    /// This class is able to create filled in instances of the FdtProfinetXmlDocument.
    /// </summary>
    public class FdtProfinetCommDocumentManager : FdtCommDocumentManager
    {
        // **********************************************************************
        #region Public Properties

        public override string ProtocolId { get { return "DFC98364-DAB8-493B-BB92-23B3F92FEBCD"; } }

        #endregion

        #region IFdtCommDocumentManager Implementation

        #region Create Documents

        /// <summary>
        /// Creates a XML document containing the given transaction requests.
        /// </summary>
        /// <param name="transactionRequests">Transaction requests to be put into the XML document.</param>
        /// <param name="commReference">The communication reference of the operation.</param>
        /// <param name="transactionIdentifier">Returns unique identifier for requests.</param>
        /// <returns>The created XML document.</returns>
        public override XmlDocument CreateDocument(
            TransactionRequestBase[] transactionRequests, string commReference, out string transactionIdentifier)
        {
            // Exactly one request per document is accepted; the FDT request node carries a single
            // read or write, so callers must split batches before calling.
            DbC.RequireParameterNotNull(transactionRequests);
            DbC.Require("transactionRequests contains no transactions", transactionRequests.Length == 1);

            // Get profinet io request object
            ProfinetRequest profinetRequest = transactionRequests[0] as ProfinetRequest;
            // Only read and write requests derived from ProfinetRequest can be translated here;
            // any other request type fails this assertion.
            DbC.Assert(profinetRequest != null, "Parameters are NULL or of incorrect type");

            // Create base xml document and create filled in request nodes
            XmlDocument profinetXml = FdtProfinetSupport.CreateBaseDocument();
            // Stays null if the type is neither read nor write; the DbC.Fail branch below is then
            // the only thing that stops the attribute calls from dereferencing null.
            XmlElement requestNode = null;

            // Create filled in request node
            if (profinetRequest is ProfinetReadRequest)
            {
                ProfinetReadRequest readRequest = profinetRequest as ProfinetReadRequest;
                requestNode = FdtProfinetSupport.CreateBaseXmlElement(profinetXml, "ReadRequest");
                // Length is written with the invariant culture so the number never picks up group
                // separators or local digits that the schema would reject.
                requestNode.SetAttribute("length", readRequest.Length.ToString(CultureInfo.InvariantCulture));
            }
            else if (profinetRequest is ProfinetWriteRequest)
            {
                requestNode = FdtProfinetSupport.CreateBaseXmlElement(profinetXml, "WriteRequest");
                ProfinetWriteRequest writeRequest = profinetRequest as ProfinetWriteRequest;
                // Write data goes into a child node built by the shared helper, so the request
                // node must be created before the data is attached.
                Helper.Communication.CreateCommunicationData(profinetXml, requestNode, writeRequest.Data);
            }
            else
            {
                DbC.Fail("Unknown request type: " + profinetRequest.GetType());
            }

            // Set Request attributes
            requestNode.SetAttribute("api", profinetRequest.Api.ToString(CultureInfo.InvariantCulture));
            requestNode.SetAttribute("slot", profinetRequest.Slot.ToString(CultureInfo.InvariantCulture));
            requestNode.SetAttribute("subSlot", profinetRequest.Subslot.ToString(CultureInfo.InvariantCulture));
            requestNode.SetAttribute("index", profinetRequest.Index.ToString(CultureInfo.InvariantCulture));
            // The communication reference ties this request to the connection it belongs to; the
            // frame application uses it to route the request.
            requestNode.SetAttribute("communicationReference", commReference);
            profinetXml.DocumentElement.AppendChild(requestNode);

            // The request's Reference becomes the transaction identifier, so the response created
            // later can be matched back to this request.
            transactionIdentifier = profinetRequest.Reference.ToString(CultureInfo.InvariantCulture);

            return profinetXml;
        }

        /// <summary>
        /// Creates a XML document containing the given transaction responses.
        /// </summary>
        /// <param name="transactionResponses">Transaction responses to be put into the XML document.</param>
        /// <param name="commReference">The communication reference of the operation.</param>
        /// <param name="transactionIdentifier">Returns unique identifier for requests.</param>
        /// <returns>The created XML document.</returns>
        public override XmlDocument CreateDocument(
            TransactionResponseBase[] transactionResponses, string commReference, out string transactionIdentifier)
        {
            DbC.RequireParameterNotNull(transactionResponses);
            // Exactly one response per document, mirroring the single-request rule of the request
            // overload.
            DbC.Require("transactionResponses contains no transactions", transactionResponses.Length == 1);

            // Get profinet io response object
            ProfinetResponse profinetResponse = transactionResponses[0] as ProfinetResponse;
            DbC.Assert(profinetResponse != null, "Parameters are NULL or of incorrect type");

            XmlDocument profinetXml = FdtProfinetSupport.CreateBaseDocument();
            // An error response produces a CommunicationError node directly under the root instead
            // of a Read or Write response node, so it carries no communication reference.
            if (profinetResponse is ProfinetErrorResponse)
            {
                ProfinetErrorResponse profinetErrorResponse = profinetResponse as ProfinetErrorResponse;
                // Create communication error node
                Helper.Communication.CreateCommunicationError(
                    profinetXml,
                    profinetXml.DocumentElement,
                    string.Empty,
                    Helper.Communication.ECommunicationError.unknownError,
                    profinetErrorResponse.Description,
                    profinetErrorResponse.ErrorCodeAsByteArray);
            }
            else
            {
                // Create read/write response node
                XmlElement responseNode = null;

                // Create filled in request node
                if (profinetResponse is ProfinetReadResponse)
                {
                    ProfinetReadResponse readResponse = profinetResponse as ProfinetReadResponse;
                    responseNode = FdtProfinetSupport.CreateBaseXmlElement(profinetXml, "ReadResponse");
                    Helper.Communication.CreateCommunicationData(profinetXml, responseNode, readResponse.Data);
                }
                else if (profinetResponse is ProfinetWriteResponse)
                {
                    responseNode = FdtProfinetSupport.CreateBaseXmlElement(profinetXml, "WriteResponse");
                }
                else
                {
                    DbC.Fail("Unknown request type: " + profinetResponse.GetType());
                }
                // Set only on successful read and write responses; the error branch above has no
                // such node.
                responseNode.SetAttribute("communicationReference", commReference);
                profinetXml.DocumentElement.AppendChild(responseNode);
            }
            
            // The identifier comes from the response's Reference and must equal the one returned
            // for the related request.
            transactionIdentifier = profinetResponse.Reference.ToString(CultureInfo.InvariantCulture);

            return profinetXml;
        }

        /// <summary>
        /// Creates a XML document appropriate for the given open request.
        /// </summary>
        /// <param name="openRequest"><c>OpenRequestParameters</c> containing AR info.</param>
        /// <returns>Filled in FdtXmlDocument specific for Profinet IO AddOn</returns>
        public override XmlDocument CreateDocument(OpenRequestParameters openRequest)
        {
            ProfinetOpenRequestParameters parameters = openRequest as ProfinetOpenRequestParameters;
            DbC.Assert(parameters != null, "Parameters are NULL or of incorrect type");

            XmlDocument profinetXml = FdtProfinetSupport.CreateBaseDocument();
            XmlElement connectRequestNode = FdtProfinetSupport.CreateBaseXmlElement(profinetXml, "ConnectRequest");

            connectRequestNode.SetAttribute("nameOfStation", parameters.NameOfStation);
            // Manufacturer and device type ids are qualified with the FDT data types namespace,
            // unlike the other attributes, and must be read back with the same namespace.
            connectRequestNode.SetAttribute(
                "manufacturerId", "x-schema:FDTDataTypesSchema.xml",
                parameters.ManufacturerId.ToString(CultureInfo.InvariantCulture));
            connectRequestNode.SetAttribute(
                "deviceTypeId", "x-schema:FDTDataTypesSchema.xml",
                parameters.DeviceTypeId.ToString(CultureInfo.InvariantCulture));
            connectRequestNode.SetAttribute("localIndex", parameters.LocalIndex.ToString(CultureInfo.InvariantCulture));
            connectRequestNode.SetAttribute("systemTag", parameters.SystemTag);

            profinetXml.DocumentElement.AppendChild(connectRequestNode);
            return profinetXml;
        }

        /// <summary>
        /// Note that the resulting document has not yet been validated.
        /// </summary>
        /// <param name="result">Connect result (might have failed)</param>
        /// <param name="relatedRequest">The related open request.</param>
        /// <param name="openResponse">The open part of the open response.</param>
        /// <param name="commReference">The communication reference of the connect response.</param>
        /// <returns>Filled in FdtXmlDocument specific for Profinet IO AddOn</returns>
        public override XmlDocument CreateDocument(
            CoDIAException result, OpenResponseParameters openResponse, string commReference, OpenRequestParameters relatedRequest)
        {
            XmlDocument profinetXml = FdtProfinetSupport.CreateBaseDocument();
            // A failed connect is reported as a CommunicationError carrying the exception message
            // and no error code bytes, and it has no communication reference.
            if (result.IsSuccess())
            {
                XmlElement connectResponseNode = FdtProfinetSupport.CreateBaseXmlElement(profinetXml, "ConnectResponse");
                profinetXml.DocumentElement.AppendChild(connectResponseNode);
                // The attribute is set after the node is appended; order does not matter here
                // because the document is not validated until later.
                connectResponseNode.SetAttribute("communicationReference", commReference);
            }
            else
            {
                // Create communication error node
                Helper.Communication.CreateCommunicationError(
                    profinetXml,
                    profinetXml.DocumentElement,
                    string.Empty,
                    Helper.Communication.ECommunicationError.unknownError,
                    result.Message,
                    null);
            }
            return profinetXml;
        }

        /// <summary>
        /// Note: The result has not yet been validated.
        /// </summary>
        public override XmlDocument CreateDocument(CloseRequestParameters closeRequest, string commReference)
        {
            XmlDocument profinetXml = FdtProfinetSupport.CreateBaseDocument();
            XmlElement connectResponseNode = FdtProfinetSupport.CreateBaseXmlElement(profinetXml, "DisconnectRequest");
            profinetXml.DocumentElement.AppendChild(connectResponseNode);
            connectResponseNode.SetAttribute("communicationReference", commReference);
            return profinetXml;
        }

        /// <summary>
        /// Note: The result has not yet been validated.
        /// </summary>
        public override XmlDocument CreateDocument(CloseResponseParameters closeResponse, string commReference, CloseRequestParameters relatedRequest)
        {
            XmlDocument profinetXml = FdtProfinetSupport.CreateBaseDocument();
            XmlElement disconnectResponseNode = FdtProfinetSupport.CreateBaseXmlElement(profinetXml, "DisconnectResponse");
            profinetXml.DocumentElement.AppendChild(disconnectResponseNode);
            disconnectResponseNode.SetAttribute("communicationReference", commReference);
            return profinetXml;
        }

        /// <summary>
        /// Note: The result has not yet been validated.
        /// </summary>
        public override XmlDocument CreateDocument(AbortRequestParameters abortRequest, string commReference)
        {
            XmlDocument profinetXml = FdtProfinetSupport.CreateBaseDocument();
            XmlElement abortRequestNode = FdtProfinetSupport.CreateBaseXmlElement(profinetXml, "Abort");
            profinetXml.DocumentElement.AppendChild(abortRequestNode);
            abortRequestNode.SetAttribute("communicationReference", commReference);
            return profinetXml;
        }

        #endregion

        #region Convert documents

        /// <summary>
        /// This method converts a given <c>DtmChannel</c> and some call specific informations
        /// into a <c>OpenRequestParameters</c> via the given FdtCommDocument.
        /// </summary>
        /// <param name="channel">The method needs information for the used channel.</param>
        /// <param name="xmlDoc">
        /// Contains some requiered Information which wasn't transfered via the FDT interface.
        /// Is to be passed within the Open-XML-Document.
        /// </param>
        /// <returns>a <c>OpenRequestParameters</c> is to be returned</returns>
        /// <exception cref="CoDIA.Services.Extension.Fdt.Application.Communication.FdtCommunicationTranslationService.InvalidTranslationDataException">
        /// if the XML document has an invalid content.
        /// </exception>
        public override OpenRequestParameters ConvertOpenRequestParameters(
            DtmChannel channel, XmlDocument xmlDoc)
        {
            FdtProfinetXmlDocument doc = xmlDoc as FdtProfinetXmlDocument;
            try
            {
                // Any missing node or malformed number throws inside this try and is turned into
                // InvalidTranslationDataException carrying the full document text.
                XmlElement connectRequestNode = doc.SelectSingleNode("/default:FDT/default:ConnectRequest") as XmlElement;

                String nameOfStation = connectRequestNode.GetAttribute("nameOfStation");
                // Convert.ToUInt16 throws on values above 65535, on negative values and on
                // non-numeric text, so out-of-range ids reject the whole document.
                UInt16 manufacturerId = Convert.ToUInt16(connectRequestNode.GetAttribute("manufacturerId", "x-schema:FDTDataTypesSchema.xml"));
                UInt16 deviceTypeId = Convert.ToUInt16(connectRequestNode.GetAttribute("deviceTypeId", "x-schema:FDTDataTypesSchema.xml"));
                UInt16 localIndex = Convert.ToUInt16(connectRequestNode.GetAttribute("localIndex"));
                string systemTag = connectRequestNode.GetAttribute("systemTag");
                return new ProfinetOpenRequestParameters(
                    channel.Identifier,
                    nameOfStation,
                    manufacturerId,
                    deviceTypeId,
                    localIndex,
                    systemTag,
                    null);
            }
            catch (Exception exception)
            {
                throw new InvalidTranslationDataException("Exception caught while parsing document:" + Environment.NewLine + doc.InnerXml, exception);
            }
        }

        /// <summary>
        /// This method converts a given <c>XmlDocument</c> into a <c>OpenResponseParameters</c>.
        /// The XML document and open response additionally contain a reference to the <c>relatedRequest</c>
        /// because caller specific information in the request is not mentioned in the XML document.
        /// </summary>
        /// <param name="commReference">the communication channel</param>
        /// <param name="xmlDoc">
        /// Is to be passed within the Open-XML-Document and got from the
        /// <c>CreateDocument(OpenRequestParameters)</c>-method.
        /// </param>
        /// <param name="relatedRequest">the create document open related request</param>
        /// <returns>a <c>OpenResponseParameters</c> containing converted informations.</returns>
        public override OpenResponseParameters ConvertOpenResponseParameters(
            XmlDocument xmlDoc, out string commReference, OpenRequestParameters relatedRequest)
        {
            // The direct cast throws InvalidCastException if the related request is not the
            // Profinet open request type.
            ProfinetOpenRequestParameters request = (ProfinetOpenRequestParameters)relatedRequest;
            FdtProfinetXmlDocument doc = xmlDoc as FdtProfinetXmlDocument;
            XmlElement connectResponseNode = doc.SelectSingleNode("/default:FDT/default:ConnectResponse") as XmlElement;
            if (connectResponseNode != null)
            {
                commReference = connectResponseNode.GetAttribute("communicationReference");
                return new ProfinetOpenResponseParameters(request, null);
            }
            else
            {
                // When there is no ConnectResponse, the document is taken to hold a
                // CommunicationError; the reference is empty because no connection was opened.
                connectResponseNode = doc.SelectSingleNode("/default:FDT/fdt:CommunicationError") as XmlElement;
                commReference = "";
                return new ProfinetOpenResponseParameters(request, Communication.GetCommunicationErrorDescriptor(connectResponseNode));
            }
        }

        /// <summary>
        /// This method converts a given <c>XmlDocument</c> into a <c>CloseRequestParameters</c>.
        /// </summary>
        /// <param name="commReference">the communication channel</param>
        /// <param name="xmlDoc">
        /// Is to be passed within the Close-XML-Document and got as a return parameter from the
        /// <c>FdtCommDocument.CreateDocument(CloseRequestParameters)</c>-method.
        /// </param>
        /// <returns>a <c>CloseRequestParameters</c> containing converted informations.</returns>
        public override CloseRequestParameters ConvertCloseRequestParameters(
            XmlDocument xmlDoc, out string commReference)
        {
            FdtProfinetXmlDocument doc = xmlDoc as FdtProfinetXmlDocument;
            // The parameter is checked after the cast, so a document of the wrong type fails the
            // same way as a null one.
            DbC.RequireParameterNotNull(doc);

            try
            {
                XmlElement disconnectRequestNode = doc.SelectSingleNode("/default:FDT/default:DisconnectRequest") as XmlElement;
                commReference = disconnectRequestNode.GetAttribute("communicationReference");
                return new ProfinetCloseRequestParameters();
            }
            catch (Exception exception)
            {
                throw new InvalidTranslationDataException("Exception caught while parsing document:" + Environment.NewLine + doc.InnerXml, exception);
            }
        }

        /// <summary>
        /// This method converts a given <c>XmlDocument</c> into a <c>CloseResponseParameters</c>.
        /// The XML document and close response additionally contain a reference to the <c>relatedRequest</c>
        /// because caller specific information in the request is not mentioned in the XML document.
        /// </summary>
        /// <param name="xmlDoc">
        /// Is to be passed within the Close-XML-Document and got as a return parameter from the
        /// <c>CreateDocument(CloseRequestParameters)</c>-method.
        /// </param>
        /// <param name="relatedRequest">the related close request</param>
        /// <returns>a <c>CloseResponseParameters</c> containing converted informations.</returns>
        public override CloseResponseParameters ConvertCloseResponseParameters(
            XmlDocument xmlDoc, CloseRequestParameters relatedRequest)
        {
            ProfinetCloseRequestParameters request = (ProfinetCloseRequestParameters)relatedRequest;
            FdtProfinetXmlDocument doc = xmlDoc as FdtProfinetXmlDocument;
            XmlElement disconnectResponseNode = doc.SelectSingleNode("/default:FDT/default:DisconnectResponse") as XmlElement;
            // Only the presence of the DisconnectResponse node is checked; its attributes are not
            // read.
            DbC.Assert(
                disconnectResponseNode != null,
                "Unable to convert FDT close response XML document");

            return new ProfinetCloseResponseParameters(request);
        }

        /// <summary>
        /// This method creates the <c>AbortResponseParameters</c> related to the given abort request.
        /// </summary>
        /// <param name="relatedAbort">the related abort request</param>
        /// <returns>a <c>AbortResponseParameters</c> instance.</returns>
        public override AbortResponseParameters ConvertAbortResponseParameters(AbortRequestParameters relatedAbort)
        {
            return new ProfinetAbortResponseParameters();
        }

        /// <summary>
        /// This method converts a given <c>XmlDocument</c> into a <c>AbortRequestParameters</c>.
        /// </summary>
        /// <param name="xmlDocument">The XML document containing the abort request</param>
        /// <returns>A <c>AbortRequestParameters</c> instance</returns>
        public override AbortRequestParameters ConvertAbortRequestParameters(XmlDocument xmlDocument)
        {
            return new ProfinetAbortRequestParameters();
        }

        public override AbortResponseParameters ConvertAbortedNotification(ConnectionHandle handle, string commReference)
        {
            return new ProfinetAbortResponseParameters();
        }

        /// <summary>
        /// This method converts a given <c>XmlDocument</c> into transaction request instances.
        /// </summary>
        /// <param name="commReference">CommReference used to determine the correct AR</param>
        /// <param name="xmlDoc">
        /// Is to be passed within the XML-Document
        /// </param>
        /// <returns>a <c>TransactionRequestBase[]</c> containing converted informations.</returns>
        public override TransactionRequestBase[] ConvertTransactionRequests(XmlDocument xmlDoc, out string commReference)
        {
            FdtProfinetXmlDocument doc = xmlDoc as FdtProfinetXmlDocument;
            // Takes the first child of the FDT root in the default namespace and dispatches on its
            // local name.
            XmlElement requestNode = doc.SelectSingleNode("/default:FDT/default:*") as XmlElement;
            
            if (requestNode.Name == "ReadRequest")
            {
                UInt32 api = Convert.ToUInt32(requestNode.GetAttribute("api"));
                UInt16 slot = Convert.ToUInt16(requestNode.GetAttribute("slot"));
                UInt16 subSlot = Convert.ToUInt16(requestNode.GetAttribute("subSlot"));
                UInt16 index = Convert.ToUInt16(requestNode.GetAttribute("index"));
                // If the length attribute is missing, the maximum value is used as the read
                // length.
                UInt32 length = UInt32.MaxValue;
                if (requestNode.HasAttribute("length"))
                {
                    length = Convert.ToUInt32(requestNode.GetAttribute("length"));
                }
                commReference = requestNode.GetAttribute("communicationReference");
                // Requests from the frame application start with reference 0 and are created with
                // the flag set to true.
                return new TransactionRequestBase[] { new ProfinetReadRequest(0, true, api, slot, subSlot, index, length) };
            }
            else if (requestNode.Name == "WriteRequest")
            {
                UInt32 api = Convert.ToUInt32(requestNode.GetAttribute("api"));
                UInt16 slot = Convert.ToUInt16(requestNode.GetAttribute("slot"));
                UInt16 subSlot = Convert.ToUInt16(requestNode.GetAttribute("subSlot"));
                UInt16 index = Convert.ToUInt16(requestNode.GetAttribute("index"));   
                commReference = requestNode.GetAttribute("communicationReference");
                byte[] data = Helper.Communication.GetCommunicationData(doc, requestNode);
                return new TransactionRequestBase[] { new ProfinetWriteRequest(0, true, api, slot, subSlot, index, data) };
            }
            else
            {
                commReference = string.Empty;
                // Unsupported request names fail the contract; the null return is reached only if
                // DbC.Fail does not throw.
                DbC.Fail("Request not implemented: " + requestNode.Name);
                return null;
            }
        }

        /// <summary>
        /// This method converts a given <c>XmlDocument</c> into transaction response instances.
        /// </summary>
        /// <param name="xmlDoc">
        /// Is to be passed within the XML-Document
        /// </param>
        /// <param name="relatedRequests">Transaction requests the responses are related to</param>
        /// <param name="result">Returns CoDIAException, if conversion fails.</param>
        /// <param name="abortConnection">Returns true, if the communication channel has to be closed.</param>
        /// <returns>a <c>TransactionResponse[]</c> containing converted informations.</returns>
        public override TransactionResponseBase[] ConvertTransactionResponses(
            XmlDocument xmlDoc, TransactionRequestBase[] relatedRequests, ref CoDIAException result, out bool abortConnection)
        {
            FdtProfinetXmlDocument doc = xmlDoc as FdtProfinetXmlDocument;
            result = CoDIAException.Success;
            abortConnection = false;
            // Only the first related request is used; responses are always paired with a single
            // request.
            ProfinetRequest relatedRequest = relatedRequests[0] as ProfinetRequest;
            try
            {
                
                if (doc != null)
                {
                    XmlElement responseNode = doc.SelectSingleNode("/default:FDT/default:*") as XmlElement;
                    if (responseNode != null)
                    {
                        ProfinetResponse response = null;
                        // A ReadResponse or WriteResponse may still carry an error code; a value
                        // that converts to zero means success.
                        byte[] error = Helper.Communication.GetCommunicationError(responseNode);
                        if (Helper.Communication.CommunicationErrorToUint(error) == 0)
                        {
                            if (responseNode.Name == "ReadResponse")
                            {
                                byte[] data = Helper.Communication.GetCommunicationData(doc, responseNode);
                                response = new ProfinetReadResponse(relatedRequest, data);
                            }
                            else if (responseNode.Name == "WriteResponse")
                            {
                                response = new ProfinetWriteResponse(relatedRequest);
                            }
                            else
                            {
                                // An unknown node name fails here; otherwise the response would
                                // stay null and be returned inside the array.
                                DbC.Fail("Unknown FDT transaction type: " + xmlDoc.InnerXml);
                            }
                        }
                        else
                        {
                            result = new CoDIAException("Transaction failed");
                            response = new ProfinetErrorResponse(
                                relatedRequest, error, Helper.Communication.GetCommunicationErrorDescriptor(responseNode));
                            // A failed transaction closes the connection unless the request was
                            // flagged as allowed to fail.
                            if (!relatedRequest.MayFail)
                            {
                                abortConnection = true;
                            }
                        }
                        return new TransactionResponseBase[] { response };
                    }
                    else
                    {
                        // With no default-namespace child, the root must hold a CommunicationError
                        // in the fdt namespace.
                        responseNode = doc.SelectSingleNode("/default:FDT/fdt:CommunicationError") as XmlElement;
                        DbC.Assert(responseNode != null, "Neither Read/WriteResponse nor CommunicationError???");
                        if (!relatedRequest.MayFail)
                        {
                            abortConnection = true;
                        }
                        Log.Info("Transaction failed with reason: " + responseNode.GetAttribute("communicationError"));
                        return new TransactionResponseBase[]
                        {
                             new ProfinetErrorResponse(relatedRequest, Helper.Communication.GetCommunicationError(responseNode),
                                Helper.Communication.GetCommunicationErrorDescriptor(responseNode))
                        };
                    }
                }
                else
                {
                    // A missing or wrong-typed document cannot be matched to anything, so the
                    // connection is always aborted.
                    abortConnection = true;
                    result = new CoDIAException("FDT transaction response: No XML document received");
                    Log.Error("FDT transaction response: No XML document received");
                    return new TransactionResponseBase[]
                    {
                       new ProfinetErrorResponse(relatedRequest, 0x80,
                       0xC3, 0x00,
                       "No XML document received") 
                    };
                }
            }
            catch (Exception exception)
            {
                // Any parse failure aborts the connection and yields the same error response as a
                // missing document, so the caller always gets one response.
                abortConnection = true;
                result = new CoDIAException("Unable to convert FDT transaction response XML document", exception);
                Log.Error("Unable to convert FDT transaction response XML document: " + doc, exception);
                return new TransactionResponseBase[]
                {
                   new ProfinetErrorResponse(relatedRequest, 0x80,
                   0xC3, 0x00,
                   "Unable to convert XML document: " + doc) 
                };
            }
            
        }

        #endregion

        #region Validate document

        /// <summary>
        /// Must return a valid FdtXmlDocument, otherwise null.
        /// </summary>
        public override XmlDocument ValidateDocument(string xmlDoc)
        {
            FdtProfinetXmlDocument doc = new FdtProfinetXmlDocument(xmlDoc);
            // An invalid document gives null rather than throwing, so callers must check the
            // return value.
            return (doc.Valid ? doc : null);
        }

        /// <summary>
        /// This method checks an arbitrary xml document on its validity.
        /// </summary>
        /// <param name="xmlDocument">the xml document as a windows managed character string.</param>
        /// <param name="commReferenceNeeded">
        /// <c>true</c>, if a communication reference must be returned;
        /// <c>false</c>, otherwise
        /// </param>
        /// <param name="result">
        /// can be <see cref="CoDIAException.Success"/> if no error occurred, otherwise the detailed error is returned.
        /// </param>
        /// <param name="commReference">the communication reference or <c>null</c>.</param>
        /// <returns>The checked document</returns>
        protected override XmlDocument DefaultCheckDocument(
            string xmlDocument, bool commReferenceNeeded, out CoDIAException result, out string commReference)
        {
            FdtProfinetXmlDocument doc = null;
            commReference = string.Empty;
            try
            {
                doc = new FdtProfinetXmlDocument(xmlDocument);
                // Set to null after parsing, so a valid document without a reference returns null,
                // while a throwing parse leaves the empty string set above.
                commReference = null;

                if (doc.Valid)
                {
                    result = CoDIAException.Success;
                    if (commReferenceNeeded)
                    {
                        // The reference is taken from the first child of the root that has one,
                        // whichever element that is.
                        System.Xml.XmlNode attrCommRef = doc.SelectSingleNode("/default:FDT/*/@communicationReference");
                        if (attrCommRef != null)
                        {
                            commReference = attrCommRef.InnerText;
                        }
                        else
                        {
                            result = new CoDIAException("FdtXmlDocument: communicationReference not found: " + xmlDocument);
                        }
                    }
                }
                else
                {
                    Log.Error("FdtXmlDocument failed to validate: "+ xmlDocument);
                    result = new CoDIAException("FdtXmlDocument failed to validate");
                }
            }
            catch (Exception exception)
            {
                // Some parts of the parser throw exceptions with its own interface exception. So the 
                // validation of incoming documents needs an exception handling here.
                Log.Error("FdtXmlDocument failed to validate (exception): " + xmlDocument, exception);
                result = new CoDIAException("FdtXmlDocument failed to validate", exception);
            }

            // Returned even when validation failed, and null if construction threw; the caller
            // must look at result before using it.
            return doc;
        }

        #endregion

        #region Fail cases

        public override AbortResponseParameters FailOnErrorCreateAbortResponseParameters()
        {
            return null;
        }

        /// <summary>
        /// The resulting XML document has not yet been validated.
        /// </summary>
        /// <param name="commReference">The communication reference of the connection to be closed.</param>
        /// <returns>The created disconnect request document.</returns>
        public override XmlDocument FailOnErrorCreateCloseRequestParameters(string commReference)
        {
            XmlDocument profinetXml = FdtProfinetSupport.CreateBaseDocument();
            XmlElement closeRequestNode = FdtProfinetSupport.CreateBaseXmlElement(profinetXml, "DisconnectRequest");
            closeRequestNode.SetAttribute("communicationReference", commReference);
            profinetXml.DocumentElement.AppendChild(closeRequestNode);
            return profinetXml;
        }

        #endregion

        #region Communication errors

        /// <summary>
        /// Checks, if an XML document contains a valid ConnectResponse document. This method
        /// translates any error code in the ConnectResponse to <c>CannotOpenConnectionException</c>
        /// </summary>
        /// <param name="xmlDocument">The XML document as a string.</param>
        /// <param name="result">The result of the check.</param>
        /// <param name="commReference">The communication reference of the connect response.</param>
        /// <returns>The checked document.</returns>
        public override XmlDocument CheckConnectResponseDocument(
            string xmlDocument, out CoDIAException result, out string commReference)
        {
            FdtProfinetXmlDocument doc;
            try
            {
                // Base validation runs first; the error code in a ConnectResponse is checked only
                // afterwards.
                doc = base.CheckConnectResponseDocument(xmlDocument, out result, out commReference) as FdtProfinetXmlDocument;
                if (doc != null)
                {
                    XmlElement connectResponseNode = doc.SelectSingleNode("/default:FDT/default:ConnectResponse") as XmlElement;
                    if (connectResponseNode != null)
                    {
                        byte[] error = Helper.Communication.GetCommunicationError(connectResponseNode);
                        // A ConnectResponse that is otherwise valid but carries a nonzero error
                        // code means the connection did not open.
                        if (Helper.Communication.CommunicationErrorToUint(error) != 0)
                        {
                            result = new CannotOpenConnectionException("ConnectResponse with error code received (= connection is not open): " + BitConverter.ToString(error));
                            // Cleared so no caller keeps a reference to a connection that does not
                            // exist.
                            commReference = string.Empty;
                        }
                    }
                }
                    
            }
            catch (Exception exception)
            {
                throw new InvalidTranslationDataException(
                    "Exception caught while parsing document:" + Environment.NewLine + xmlDocument, exception);
            }
            return doc;
        }

        #endregion

        #endregion
    }
}

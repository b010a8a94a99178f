using System;
using System.Collections;
using System.Xml;
using System.Globalization;
using BrinoLin.Services.Application.Communication;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Logging;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Services.Application.Communication.CommunicationManagementService;
using PrireLin.Services.Application.Communication.TransactionManagementService;
using BrinoLin.Services.Extension.Fdt.Application.Communication;
using BrinoLin.Services.Extension.Fdt.Topology;
using PrireLin.Services.Extensions.Fdt.Communication.TransactionManagementService;
using PrireLin.Services.Extensions.Fdt.Helper;
using PrireLin.Services.ProtocolSpecific.Obtanor;

namespace PrireLin.Components.FdtObtanorAdapter
{
	/// <summary>
	/// Implementation of a XmlDocumentManager for Obtanor DPv1 communication
	/// </summary>
	// This class is part of the Software Documentation of an extension to the CoDIA Component Library.
	// Refer to the Extension Documentation for further details.

	public class FdtObtanorCommDocumentManager : FdtCommDocumentManager
	{
		/// <summary>
		/// Unique identifier of the EDD Simulation Protocol Service (protocol-specific)
		/// </summary>
		/// <!-- Generated: Fdt.CreateXmlDocumentManagerHeader -->
		public override String ProtocolId
		{
			get { return ("036D1499-387B-11D4-86E1-00E0987270B9"); }
		}

		/// <summary>
		/// Create an XML document from a set of CoDIA transaction requests
		/// </summary>
		/// <param name="transactionRequests">Array of CoDIA transaction requests</param>
		/// <param name="transactionIdentifier">transactionIdentifier as in TransactionHandle (out parameter)</param>
		/// <param name="commReference">Communication reference (e.g. from connect)</param>
		/// <returns>XML document</returns>
		/// <!-- Generated: Fdt.CreateXmlDocumentManagerCreateDocument1 -->
		public override XmlDocument CreateDocument(TransactionRequestBase[] transactionRequests, String commReference, out String transactionIdentifier)
		{
			DbC.RequireParameterNotNull(this, transactionRequests);
			// Exactly one transaction per document is supported; the message text speaks of an
			// empty array but any length other than one fails.
			DbC.Require(this, transactionRequests.Length == 1, "transactionRequests contains no transactions");

			ObtanorRequest obtanorRequest = transactionRequests[0] as ObtanorRequest;			// get the identifying parameters
			DbC.Assert(this, (obtanorRequest != null), "Parameters are NULL or of incorrect type", null);

			// Create some XML
			XmlDocument fdtXmlDoc = FdtDpv1Support.CreateBaseDocument();
			XmlElement requestXmlElement = null;

			// here, we parse the request type
			if (obtanorRequest is ObtanorReadRequest) 
			{
				requestXmlElement = FdtDpv1Support.CreateBaseXmlElement(fdtXmlDoc, "ReadRequest");
			}
			else if (obtanorRequest is ObtanorWriteRequest) 
			{
				requestXmlElement = FdtDpv1Support.CreateBaseXmlElement(fdtXmlDoc, "WriteRequest");

				ObtanorWriteRequest writeRequest = obtanorRequest as ObtanorWriteRequest;
				Communication.CreateCommunicationData(fdtXmlDoc, requestXmlElement, writeRequest.Data);
			}
			else
			{
				// After this call requestXmlElement is still null, so the attribute setting below
				// relies on the failure stopping execution.
				DbC.Fail(this, "Unknown request type: " + obtanorRequest.GetType(), null);
			}

			// Finally, add the standard attributes - slot, index - to the XML document
			requestXmlElement.SetAttribute("slot", obtanorRequest.Slot.ToString(CultureInfo.InvariantCulture));
			requestXmlElement.SetAttribute("index", obtanorRequest.Index.ToString(CultureInfo.InvariantCulture));
			requestXmlElement.SetAttribute("communicationReference", commReference);

			// and add a generated element to the root
			fdtXmlDoc.DocumentElement.AppendChild(requestXmlElement);

			// set transactionIdentifier (to be recorded in the TransactionHandle)
			transactionIdentifier = obtanorRequest.Reference.ToString(CultureInfo.InvariantCulture);

			// and hand it over to the caller
			return fdtXmlDoc;
		}

		/// <summary>
		/// Create an XML document from a set of CoDIA transaction responses
		/// </summary>
		/// <param name="transactionResponses">Array of CoDIA transaction responses</param>
		/// <param name="transactionIdentifier">transactionIdentifier as in TransactionHandle (out parameter)</param>
		/// <param name="commReference">Communication reference (e.g. from connect)</param>
		/// <returns>XML document</returns>
		/// <!-- Generated: Fdt.CreateXmlDocumentManagerCreateDocument2 -->
		public override XmlDocument CreateDocument(TransactionResponseBase[] transactionResponses, String commReference, out String transactionIdentifier)
		{
			DbC.RequireParameterNotNull(this, transactionResponses);
			DbC.Require(this, transactionResponses.Length == 1, "transactionResponses contains no transactions");

			ObtanorResponse obtanorResponse = transactionResponses[0] as ObtanorResponse;			// get the identifying parameters
			DbC.Assert(this, (obtanorResponse != null), "Parameters are NULL or of incorrect type", null);

			XmlDocument fdtXmlDoc = FdtDpv1Support.CreateBaseDocument();
			
			// some static helper for the reply type:
			//	we need a standalone structure that can be returned by Fail Proof implementations as well 
			if (obtanorResponse is ObtanorErrorResponse)
			{
				ObtanorErrorResponse obtanorErrorResponse = obtanorResponse as ObtanorErrorResponse;

				// Error responses are attached straight to the root with no communication
				// reference and always reported as a time-out, whatever the original error was.
				Communication.CreateCommunicationError(fdtXmlDoc, fdtXmlDoc.DocumentElement, 
						string.Empty,		// no communication reference
						Communication.ECommunicationError.timeout,		// so far, there is only one error type
						obtanorErrorResponse.Description,
						obtanorErrorResponse.ErrorCodeAsByteArray);
			}
			else	
			{
				XmlElement responseXmlElement = null;

				// here, we parse the response type
				if (obtanorResponse is ObtanorReadResponse) 
				{
					ObtanorReadResponse obtanorReadResponse = obtanorResponse as ObtanorReadResponse;
					responseXmlElement = FdtDpv1Support.CreateBaseXmlElement(fdtXmlDoc, "ReadResponse");
					Communication.CreateCommunicationData(fdtXmlDoc, responseXmlElement, obtanorReadResponse.Data);
				}
				else if (obtanorResponse is ObtanorWriteResponse) 
				{
					responseXmlElement = FdtDpv1Support.CreateBaseXmlElement(fdtXmlDoc, "WriteResponse");
				}
				else
				{
					DbC.Fail(this, "Unknown request type: " + obtanorResponse.GetType(), null);
				}


				// finally, add the standard attributes - slot, index - to the XML document
				responseXmlElement.SetAttribute("slot", obtanorResponse.Slot.ToString(CultureInfo.InvariantCulture));
				responseXmlElement.SetAttribute("index", obtanorResponse.Index.ToString(CultureInfo.InvariantCulture));
				// A single zero byte encodes success, matching the zero check applied when
				// responses are converted.
				responseXmlElement.SetAttribute("errorCode", Conversions.Bytes2Hex(new byte[1]));		// simulate success
				responseXmlElement.SetAttribute("communicationReference", commReference);

				// and add a generated element to the root
				fdtXmlDoc.DocumentElement.AppendChild(responseXmlElement);
			}

			// set transactionIdentifier (to be recorded in the TransactionHandle)
			transactionIdentifier = obtanorResponse.Reference.ToString(CultureInfo.InvariantCulture);

			// and hand it over to the caller
			return fdtXmlDoc;
		}

		/// <summary>
		/// Create an XML document from a set of CoDIA connect parameters
		/// </summary>
		/// <param name="openRequest">CoDIA open request parameters</param>
		/// <returns>XML document</returns>
		/// <!-- Generated: Fdt.CreateXmlDocumentManagerCreateDocument3 -->
		public override XmlDocument CreateDocument(OpenRequestParameters openRequest)
		{
			ObtanorOpenRequestParameters obtanorOpenRequest = openRequest as ObtanorOpenRequestParameters;
			DbC.Assert(this, (obtanorOpenRequest != null), "Parameters are NULL or of incorrect type", null);

			XmlDocument fdtXmlDoc = FdtDpv1Support.CreateBaseDocument();
			XmlElement connectRequest = FdtDpv1Support.CreateBaseXmlElement(fdtXmlDoc, "ConnectRequest");
			connectRequest.SetAttribute("api", obtanorOpenRequest.Api.ToString(CultureInfo.InvariantCulture));
			connectRequest.SetAttribute("busAddress", obtanorOpenRequest.Address.ToString(CultureInfo.InvariantCulture));
			fdtXmlDoc.DocumentElement.AppendChild(connectRequest);

			return fdtXmlDoc;
		}

		/// <summary>
		/// Create an XML document from a CoDIA connect response
		/// </summary>
		/// <param name="result">Processing result (for error handling)</param>
		/// <param name="openResponse">CoDIA open response parameters</param>
		/// <param name="commReference">Communication reference</param>
		/// <param name="relatedRequest">The related CoDIA connect request</param>
		/// <returns>XML document</returns>
		/// <!-- Generated: Fdt.CreateXmlDocumentManagerCreateDocument4 -->
		public override XmlDocument CreateDocument(CoDIAException result, OpenResponseParameters openResponse, String commReference, OpenRequestParameters relatedRequest)
		{
			ObtanorOpenResponseParameters obtanorOpenResponseParameters = openResponse as ObtanorOpenResponseParameters;

			XmlDocument fdtXmlDoc = FdtDpv1Support.CreateBaseDocument();
			// On failure the error is written from the response parameters without a reference,
			// since it may not concern this connection; on success the parameters must be Obtanor
			// open response parameters or the attribute reads throw.
			if (result.IsSuccess())
			{
				XmlElement connectResponse = FdtDpv1Support.CreateBaseXmlElement(fdtXmlDoc, "ConnectResponse");
				fdtXmlDoc.DocumentElement.AppendChild(connectResponse);
				connectResponse.SetAttribute("api", obtanorOpenResponseParameters.Api.ToString(CultureInfo.InvariantCulture));
				connectResponse.SetAttribute("busAddress", obtanorOpenResponseParameters.Address.ToString(CultureInfo.InvariantCulture));
				connectResponse.SetAttribute("communicationReference", commReference);
				connectResponse.SetAttribute("errorCode", Conversions.Bytes2Hex(obtanorOpenResponseParameters.ErrorCode));
				connectResponse.SetAttribute("maxLenDataUnit", obtanorOpenResponseParameters.MaxLenDataUnit.ToString(CultureInfo.InvariantCulture));
			}
			else
			{
				Communication.CreateCommunicationError(fdtXmlDoc, fdtXmlDoc.DocumentElement, 
					string.Empty, 		// do not know if error concerns this connection
					Communication.ECommunicationError.timeout,		// hard-code some possible return
					obtanorOpenResponseParameters.ErrorDescription, null);
			}

			return fdtXmlDoc;
		}

		/// <summary>
		/// Create an XML document from a set of CoDIA disconnect parameters
		/// </summary>
		/// <param name="closeRequest">CoDIA close request parameters</param>
		/// <param name="commReference">Communication reference</param>
		/// <returns>XML document</returns>
		/// <!-- Generated: Fdt.CreateXmlDocumentManagerCreateDocument5 -->
		public override XmlDocument CreateDocument(CloseRequestParameters closeRequest, String commReference)
		{
			ObtanorCloseRequestParameters obtanorCloseRequest = closeRequest as ObtanorCloseRequestParameters;

			XmlDocument fdtXmlDoc = FdtDpv1Support.CreateBaseDocument();
			XmlElement disconnectRequest = FdtDpv1Support.CreateBaseXmlElement(fdtXmlDoc, "DisconnectRequest");
			fdtXmlDoc.DocumentElement.AppendChild(disconnectRequest);
			// if called by FailProof because of an error, no closeRequest will be passed. Then we lookup the Api and Address attributes stored at creation time
			if (obtanorCloseRequest == null) {
				// With no close request the api and address can come only from the lookup filled
				// in when the connect response was converted. If the reference was never recorded
				// or was already removed, the indexer yields null and the cast to Byte throws.
				disconnectRequest.SetAttribute("api", ((Byte)_commRefToApi[commReference]).ToString() );
				disconnectRequest.SetAttribute("busAddress", ((Byte)_commRefToAddress[commReference]).ToString() );
			} else {
				disconnectRequest.SetAttribute("api", obtanorCloseRequest.Api.ToString(CultureInfo.InvariantCulture));
				disconnectRequest.SetAttribute("busAddress", obtanorCloseRequest.Address.ToString(CultureInfo.InvariantCulture));
			}
			disconnectRequest.SetAttribute("communicationReference", commReference);

			// remove the attributes that we created a lookup entry for when the connection was established
			if ( commReference != null ) {
				if ( _commRefToAddress.ContainsKey(commReference) ) {
					_commRefToAddress.Remove(commReference);
				}
				if ( _commRefToApi.ContainsKey(commReference) ) {
					_commRefToApi.Remove(commReference);
				}
			}

			return fdtXmlDoc;
		}

		/// <summary>
		/// Create an XML document from a CoDIA disconnect response
		/// </summary>
		/// <param name="closeResponse">CoDIA close response parameters</param>
		/// <param name="commReference">Communication reference</param>
		/// <param name="relatedRequest">The related CoDIA disconnect request</param>
		/// <returns>XML document</returns>
		/// <!-- Generated: Fdt.CreateXmlDocumentManagerCreateDocument6 -->
		public override XmlDocument CreateDocument(CloseResponseParameters closeResponse, String commReference, CloseRequestParameters relatedRequest)
		{
			ObtanorCloseResponseParameters obtanorCloseResponse = closeResponse as ObtanorCloseResponseParameters;

			XmlDocument fdtXmlDoc = FdtDpv1Support.CreateBaseDocument();
			XmlElement disconnectResponse = FdtDpv1Support.CreateBaseXmlElement(fdtXmlDoc, "DisconnectResponse");
			fdtXmlDoc.DocumentElement.AppendChild(disconnectResponse);

			disconnectResponse.SetAttribute("api", obtanorCloseResponse.Api.ToString(CultureInfo.InvariantCulture));
			disconnectResponse.SetAttribute("busAddress", obtanorCloseResponse.Address.ToString(CultureInfo.InvariantCulture));
			disconnectResponse.SetAttribute("communicationReference", commReference);
			disconnectResponse.SetAttribute("errorCode", Conversions.Bytes2Hex(obtanorCloseResponse.ErrorCode));

			return fdtXmlDoc;
		}

		/// <summary>
		/// Create an XML document from a set of CoDIA abort parameters
		/// </summary>
		/// <param name="abortRequest">CoDIA abort request paramters</param>
		/// <param name="commReference">Communication reference</param>
		/// <returns>XML document</returns>
		/// <!-- Generated: Fdt.CreateXmlDocumentManagerCreateDocument7 -->
		public override XmlDocument CreateDocument(AbortRequestParameters abortRequest, String commReference)
		{
			XmlDocument fdtXmlDoc = FdtDpv1Support.CreateBaseDocument();
			XmlElement abort = FdtDpv1Support.CreateBaseXmlElement(fdtXmlDoc, "Abort");
			abort.SetAttribute("communicationReference", commReference);
			fdtXmlDoc.DocumentElement.AppendChild(abort);

			return fdtXmlDoc;
		}

		/// <summary>
		/// Create a set of CoDIA open request parameters from an XML document and an DtmChannel
		/// </summary>
		/// <param name="channel">The communication channel info</param>
		/// <param name="xmlDoc">XML document with request parameters</param>
		/// <returns>Set of CoDIA open request parameters</returns>
		/// <!-- Generated: Fdt.CreateXmlDocumentManagerConvertRequestParameters1 -->
		public override OpenRequestParameters ConvertOpenRequestParameters(DtmChannel channel, XmlDocument xmlDoc)
		{
			FdtObtanorXmlDocument fdtXmlDoc = xmlDoc as FdtObtanorXmlDocument;
			try
			{
				XmlElement connectRequest = fdtXmlDoc.SelectSingleNode("/default:FDT/default:ConnectRequest") as XmlElement;
				Byte api = Convert.ToByte(connectRequest.GetAttribute("api"));
				Byte address = Convert.ToByte(connectRequest.GetAttribute("busAddress"));
				// The last argument is passed as a fixed value; the channel identifier ties the
				// request to the DTM channel it came from.
				return new ObtanorOpenRequestParameters(channel.Identifier, api, address, 5000);
			}
			catch (Exception exception)
			{
				// Any missing element or attribute or out-of-range byte value surfaces as a
				// translation exception carrying the whole document text.
				throw new FdtCommunicationTranslationService.InvalidTranslationDataException("Exception caught while parsing document:" + Environment.NewLine + fdtXmlDoc.InnerXml, exception);
			}
		}

		/// <summary>
		/// Create a CoDIA connectResponse from an XML document
		/// </summary>
		/// <param name="xmlDoc">XML document with response</param>
		/// <param name="commReference">Communication reference (e.g. connect)</param>
		/// <param name="relatedRequest">Related connect request</param>
		/// <returns>CoDIA connect response</returns>
		/// <!-- Generated: Fdt.CreateXmlDocumentManagerConvertResponseParameters1 -->
		public override OpenResponseParameters ConvertOpenResponseParameters(XmlDocument xmlDoc, out String commReference, OpenRequestParameters relatedRequest)
		{
			ObtanorOpenRequestParameters obtanorRelatedRequest = (ObtanorOpenRequestParameters) relatedRequest;
			FdtObtanorXmlDocument fdtXmlDoc = xmlDoc as FdtObtanorXmlDocument;

			XmlElement connectResponse = fdtXmlDoc.SelectSingleNode("/default:FDT/default:ConnectResponse") as XmlElement;
			if (connectResponse != null)
			{
				Byte address = Convert.ToByte(connectResponse.GetAttribute("busAddress"));
				Byte api = Convert.ToByte(connectResponse.GetAttribute("api"));
				// Used when the driver omits maxLenDataUnit. A value above 255 in the attribute
				// makes Convert.ToByte throw an OverflowException.
				Byte maxLenDataUnit = 240;	// default value is what is recommended by Siemens
				if ( connectResponse.HasAttribute("maxLenDataUnit") ) {
					maxLenDataUnit = Convert.ToByte(connectResponse.GetAttribute("maxLenDataUnit"));
				}

				commReference = connectResponse.GetAttribute("communicationReference");
				// The communication reference is known only from the connect response, so the bus
				// address and api are recorded here under it; disconnect and fail-proof recovery
				// later read them back by this key. A repeated reference overwrites the earlier
				// entry.
				_commRefToAddress[commReference] = address;	// add to internal lookup
				_commRefToApi[commReference] = api;

				return new ObtanorOpenResponseParameters(obtanorRelatedRequest, maxLenDataUnit);
			}

			// Without a ConnectResponse the document is taken to hold a CommunicationError; if
			// neither is present, the node is null and is passed on as it stands.
			connectResponse = fdtXmlDoc.SelectSingleNode("/default:FDT/fdt:CommunicationError") as XmlElement;
			// An error reply carries no reference, so nothing is added to the lookup for it.
			commReference = "";		// no comm reference given
			return new ObtanorOpenResponseParameters(obtanorRelatedRequest, 
				Communication.GetCommunicationError(connectResponse), 
				Communication.GetCommunicationErrorDescriptor(connectResponse));
		}

		/// <summary>
		/// Create a CoDIA request parameters object from an XML document
		/// </summary>
		/// <param name="xmlDoc">XmlDocument with close request parameters</param>
		/// <param name="commReference">Communication reference (e.g. connect)</param>
		/// <returns>Set of CoDIA close request parameters</returns>
		/// <!-- Generated: Fdt.CreateXmlDocumentManagerConvertRequestParameters2 -->
		public override CloseRequestParameters ConvertCloseRequestParameters(XmlDocument xmlDoc, out String commReference)
		{
			FdtObtanorXmlDocument fdtXmlDoc = xmlDoc as FdtObtanorXmlDocument;
			DbC.RequireParameterNotNull(this, fdtXmlDoc);

			try
			{
				XmlElement disconnectRequest = fdtXmlDoc.SelectSingleNode("/default:FDT/default:DisconnectRequest") as XmlElement;
				Byte api = Convert.ToByte(disconnectRequest.GetAttribute("api"));
				Byte address = Convert.ToByte(disconnectRequest.GetAttribute("busAddress"));
				commReference = disconnectRequest.GetAttribute("communicationReference");

				return new ObtanorCloseRequestParameters(api, address);
			}
			catch (Exception exception)
			{
				throw new FdtCommunicationTranslationService.InvalidTranslationDataException("Exception caught while parsing document:" + Environment.NewLine + fdtXmlDoc.InnerXml, exception);
			}
		}

		/// <summary>
		/// Create a CoDIA closeResponse from an XML document
		/// </summary>
		/// <param name="xmlDoc">XML document with response</param>
		/// <param name="relatedRequest">Related close request</param>
		/// <returns>CoDIA close response</returns>
		/// <!-- Generated: Fdt.CreateXmlDocumentManagerConvertResponseParameters2 -->
		public override CloseResponseParameters ConvertCloseResponseParameters(XmlDocument xmlDoc, CloseRequestParameters relatedRequest)
		{
			FdtObtanorXmlDocument fdtXmlDoc = xmlDoc as FdtObtanorXmlDocument;

			XmlElement disconnectResponse = fdtXmlDoc.SelectSingleNode("/default:FDT/default:DisconnectResponse") as XmlElement;
			// A missing DisconnectResponse is reported through the contract check; the api and
			// address come from the reply, not from the related request.
			DbC.Assert(this, (disconnectResponse != null), "Unable to convert FDT close response XML document", null);

			return new ObtanorCloseResponseParameters(
					Convert.ToByte(disconnectResponse.GetAttribute("api")),
					Convert.ToByte(disconnectResponse.GetAttribute("busAddress")) );
		}

		/// <summary>
		/// Create a CoDIA abortResponse from a corresponding CoDIA request
		/// </summary>
		/// <param name="relatedAbort">Related abort request</param>
		/// <returns>CoDIA abort response</returns>
		/// <!-- Generated: Fdt.CreateXmlDocumentManagerConvertResponseParameters3 -->
		public override AbortResponseParameters ConvertAbortResponseParameters(AbortRequestParameters relatedAbort)
		{
			return new ObtanorAbortResponseParameters();
		}

		/// <summary>
		/// Create a set of CoDIA abort parameters from an XML document
		/// </summary>
		/// <param name="xmlDocument">XML document with abort parameters (if protocol-specific)</param>
		/// <returns>CoDIA abort request</returns>
		/// <!-- Generated: Fdt.CreateXmlDocumentManagerConvertRequestParameters3 -->
		public override AbortRequestParameters ConvertAbortRequestParameters(XmlDocument xmlDocument)
		{
			return new ObtanorAbortRequestParameters();
		}

		/// <summary>
		/// Called from the communication backend in case of connection abortion
		///		not only concerning disconnection, but also transaction-related reasons
		/// </summary>
		/// <param name="handle">The previously returned handle</param>
		/// <param name="commReference">Communication reference (e.g. connect)</param>
		/// <returns>CoDIA abort response</returns>
		/// <!-- Generated: Fdt.CreateXmlDocumentManagerConvertResponseParameters4 -->
		public override AbortResponseParameters ConvertAbortedNotification(ConnectionHandle handle, string commReference)
		{
			// removed stored lookup data from open
			if ( commReference != null ) {
				if ( _commRefToAddress.ContainsKey(commReference) ) {
					_commRefToAddress.Remove(commReference);
				}
				if ( _commRefToApi.ContainsKey(commReference) ) {
					_commRefToApi.Remove(commReference);
				}
			}

			return new ObtanorAbortResponseParameters();
		}

		/// <summary>
		/// Create a set of CoDIA transaction requests from an XML document
		/// </summary>
		/// <param name="xmlDoc">XML document with transaction requests</param>
		/// <param name="commReference">Communication reference (e.g. from connect)</param>
		/// <returns>Array of CoDIA transaction requests</returns>
		/// <!-- Generated: Fdt.CreateXmlDocumentManagerConvertRequestParameters4 -->
		public override TransactionRequestBase[] ConvertTransactionRequests(XmlDocument xmlDoc, out String commReference)
		{
			FdtObtanorXmlDocument fdtXmlDoc = xmlDoc as FdtObtanorXmlDocument;

				// So far, we will only implement these three requests:
				//<ReadRequest slot="0" index="0" communicationReference="x965e4f08-2c5f-41e6-a092-91cb26e3091f"/>
				//<ReadResponse slot="0" index="0" communicationError="70002001">01</ReadResponse>
				//<WriteRequest slot="0" index="0" communicationReference="xaf69c993-a021-43a9-80fa-bf89f609e816">00</WriteRequest>

			XmlElement transactionRequest = fdtXmlDoc.SelectSingleNode("/default:FDT/default:*") as XmlElement;

			if (transactionRequest.Name == "ReadRequest") 
			{
				Byte slot = Convert.ToByte(transactionRequest.GetAttribute("slot"));
				Byte index = Convert.ToByte(transactionRequest.GetAttribute("index"));
				commReference = transactionRequest.GetAttribute("communicationReference");

				// The reference passed here is 0, so requests built from incoming documents do not
				// carry a caller reference.
				return new TransactionRequestBase[]{new ObtanorReadRequest(0, true, slot, index)};
			}
			else if (transactionRequest.Name == "WriteRequest") 
			{
				Byte slot = Convert.ToByte(transactionRequest.GetAttribute("slot"));
				Byte index = Convert.ToByte(transactionRequest.GetAttribute("index"));
				commReference = transactionRequest.GetAttribute("communicationReference");
				Byte[] data = Communication.GetCommunicationData(fdtXmlDoc, transactionRequest);

				return new TransactionRequestBase[]{new ObtanorWriteRequest(0, true, slot, index, data)};
			}

			commReference = string.Empty;
			DbC.Fail(this, "Request not implemented: "+transactionRequest.Name, null);
			return null;
		}

		/// <summary>
		/// Create a set of CoDIA transaction responses from an XML document
		/// </summary>
		/// <param name="xmlDoc">XML document with transaction responses</param>
		/// <param name="relatedRequests">Array of related CoDIA transaction requests</param>
		/// <param name="result">Convert result (out parameter)</param>
		/// <param name="abortConnection">Should the connection be aborted as result of bad response in mandatory transaction</param>
		/// <returns>Array of CoDIA transaction responses</returns>
		/// <!-- Generated: Fdt.CreateXmlDocumentManagerConvertResponseParameters5 -->
		public override TransactionResponseBase[] ConvertTransactionResponses(XmlDocument xmlDoc, TransactionRequestBase[] relatedRequests, ref CoDIAException result, out bool abortConnection)
		{
			FdtObtanorXmlDocument fdtXmlDoc = xmlDoc as FdtObtanorXmlDocument;
			result = CoDIAException.Success;
			abortConnection = false;
			// Only the first related request is used; its reference, slot and index are copied
			// into the response, since the reply document does not carry the reference.
			ObtanorRequest obtanorRequest = relatedRequests[0] as ObtanorRequest;

			try
			{
				if (fdtXmlDoc != null)
				{
					XmlElement transactionResponse = fdtXmlDoc.SelectSingleNode("/default:FDT/default:*") as XmlElement;
					if (transactionResponse != null) {
						TransactionResponseBase obtanorResponse = null;

						Byte[] errorCode = Communication.GetCommunicationError(transactionResponse);
						// A zero error code marks success; any other value turns into an error
						// response and a failed result even though a Read or WriteResponse element
						// was present.
						if (Communication.CommunicationErrorToUint(errorCode) == 0)
						{
							if (transactionResponse.Name == "ReadResponse") 
							{
								Byte[] data = Communication.GetCommunicationData(fdtXmlDoc, transactionResponse);
								obtanorResponse = new ObtanorReadResponse(
									obtanorRequest.Reference,
									obtanorRequest.Slot,
									obtanorRequest.Index,
									data);
							}
							else if (transactionResponse.Name == "WriteResponse") 
							{
								obtanorResponse = new ObtanorWriteResponse(
									obtanorRequest.Reference,
									obtanorRequest.Slot,
									obtanorRequest.Index);
							}
							else
							{
								DbC.Fail(this, "Unknown FDT transaction type: " + xmlDoc.InnerXml, null);
							}
						}
						else
						{
							result = new CoDIAException("Transaction failed");
							obtanorResponse = new ObtanorErrorResponse(
								obtanorRequest,
								errorCode,
								Communication.GetCommunicationErrorDescriptor(transactionResponse));

							// Only transactions that are not allowed to fail ask for the
							// connection to be aborted; optional ones just report the error.
							if (!obtanorRequest.MayFail)
							{
								abortConnection = true;
							}
						}

						TransactionResponseBase[] transactionResponses = new TransactionResponseBase[1]; 
						transactionResponses[0] = obtanorResponse;
						return transactionResponses;
					} else {
						// No child element under the root means the driver answered with a
						// CommunicationError instead of a response element.
						transactionResponse = fdtXmlDoc.SelectSingleNode("/default:FDT/fdt:CommunicationError") as XmlElement;

						DbC.Assert(this, transactionResponse != null, "Neither Read/WriteResponse nor CommunicationError???", null);
						result = new CoDIAException("Transaction failed");
						
						if (!obtanorRequest.MayFail)
						{
							abortConnection = true;
						}

						Log.Info(this, "Transaction failed with reason: "+transactionResponse.GetAttribute("communicationError"));
						TransactionResponseBase[] transactionResponses = new TransactionResponseBase[1]; 
						transactionResponses[0] = new ObtanorErrorResponse(
								obtanorRequest,
								Communication.GetCommunicationError(transactionResponse),
								Communication.GetCommunicationErrorDescriptor(transactionResponse));
						return transactionResponses;
					}
				}
				else
				{
					// No XML data received at all. Simulate a failed transaction
					abortConnection = true;		// we won't recieve anything any moment
					result = new CoDIAException("FDT transaction response: No XML document received");
					Log.Error(this, "FDT transaction response: No XML document received");
					ObtanorErrorResponse obtanorResponse = new ObtanorErrorResponse(
						obtanorRequest,
						ObtanorErrorResponse.EObtanorErrorCode1.FUNC_FAIL,
						"No FDT XML document received");

					TransactionResponseBase[] transactionResponses = new TransactionResponseBase[1]; 
					transactionResponses[0] = obtanorResponse;
					return transactionResponses;
				}
			}
			catch (Exception exception)
			{
				// Parsing failed. Simulate a failed transaction
				abortConnection = true;
				result = new CoDIAException("Unable to convert FDT transaction response XML document", exception);
				Log.Error(this, "Unable to convert FDT transaction response XML document: " + fdtXmlDoc, exception);
				ObtanorErrorResponse obtanorResponse = new ObtanorErrorResponse(
					obtanorRequest,
					ObtanorErrorResponse.EObtanorErrorCode1.FUNC_FAIL,
					"Unable to parse FDT XML document: " + fdtXmlDoc);

				TransactionResponseBase[] transactionResponses = new TransactionResponseBase[1]; 
				transactionResponses[0] = obtanorResponse;
				return transactionResponses;
			}
		}

		/// <summary>
		/// Validate a device-dependent XML document
		/// </summary>
		/// <param name="xmlDoc">Device-dependent XML document</param>
		/// <returns>Device-dependent XML document if valid (out parameter)</returns>
		/// <!-- Generated: Fdt.CreateXmlDocumentManagerValidateDocument -->
		public override XmlDocument ValidateDocument(String xmlDoc)
		{
			FdtObtanorXmlDocument doc = new FdtObtanorXmlDocument(xmlDoc);
			// Invalid documents give null rather than an exception.
			if (doc.Valid)
				return doc;
			else
				return null;
		}

		//	some internal helper
		private readonly Hashtable _commRefToAddress = new Hashtable();		// <commReference, busAddress>
		private readonly Hashtable _commRefToApi = new Hashtable();		// <commReference, api>

		/// <summary>
		/// Do default consistency checks of a device-dependent XML document
		/// </summary>
		/// <param name="xmlDocument">Device-dependent XML document</param>
		/// <param name="commReferenceNeeded">Communication reference needed as FDT reply?</param>
		/// <param name="result">Check result</param>
		/// <param name="commReference">Communication reference (if any) for this document (out parameter)</param>
		/// <returns>Consistent XML document</returns>
		/// <!-- Generated: Fdt.CreateXmlDocumentManagerDefaultCheckDocument -->
		protected override XmlDocument DefaultCheckDocument(String xmlDocument, bool commReferenceNeeded, out CoDIAException result, out String commReference)
		{
			FdtObtanorXmlDocument xmlDoc = null;
			commReference = string.Empty;

			try
			{
				xmlDoc = new FdtObtanorXmlDocument(xmlDocument);
				// The reference stays null unless it is needed and found; the earlier empty value
				// only applies if construction of the document throws.
				commReference = null; // default to this

				if (xmlDoc.Valid)
				{
					result = CoDIAException.Success; // default

					if (commReferenceNeeded)
					{
						// Reads the attribute from any child of the root, so the first element
						// carrying communicationReference supplies the reference.
						XmlNode attrCommRef = xmlDoc.SelectSingleNode("/default:FDT/*/@communicationReference");
						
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
					Log.Error(this, "FdtXmlDocument failed to validate: " + xmlDocument);
					result = new CoDIAException("FdtXmlDocument failed to validate: " + xmlDocument);
				}
			}
			catch (Exception ex)
			{
				Log.Error(this, "FdtXmlDocument failed to validate (exception): " + xmlDocument, ex);
				result = new CoDIAException("FdtXmlDocument failed to validate: " + xmlDocument, ex);
			}

			// May return null when construction threw, and an invalid document is returned as is;
			// callers must check the result.
			return xmlDoc;
		}

		/// <summary>
		/// Recover from transaction errors
		///		contract based: may be null in case of fail proof is not needed or available
		/// </summary>
		/// <returns>Abort response</returns>
		/// <!-- Generated: Fdt.CreateXmlDocumentManagerFailOnErrorCreateAbortResponseParameters -->
		public override AbortResponseParameters FailOnErrorCreateAbortResponseParameters()
		{
			// Null signals that no fail-proof abort response is offered.
			return null;
		}

		/// <summary>
		/// Recover from transaction errors
		///		contract based: may be null in case of fail proof is not needed or available
		/// </summary>
		/// <param name="commReference">Communication reference to abort</param>
		/// <returns>Close request</returns>
		/// <!-- Generated: Fdt.CreateXmlDocumentManagerFailOnErrorCreateCloseRequestParameters -->
		public override XmlDocument FailOnErrorCreateCloseRequestParameters(string commReference)
		{
			XmlDocument fdtXmlDoc = FdtDpv1Support.CreateBaseDocument();
			XmlElement disconnectRequest = FdtDpv1Support.CreateBaseXmlElement(fdtXmlDoc, "DisconnectRequest");
			// Depends on the entries recorded when the connect response was converted; once a
			// disconnect or abort notification has removed them, the cast of the missing value
			// throws.
			disconnectRequest.SetAttribute("api", ((Byte)_commRefToApi[commReference]).ToString() );
			disconnectRequest.SetAttribute("busAddress", ((Byte)_commRefToAddress[commReference]).ToString() );
			disconnectRequest.SetAttribute("communicationReference", commReference);
			fdtXmlDoc.DocumentElement.AppendChild(disconnectRequest);

			return fdtXmlDoc;
		}

		/// <summary>
		/// Check the ConnectResponse document of a 3rd party driver for correctness
		/// </summary>
		/// <param name="xmlDocument">The connect response document to check</param>
		/// <param name="result">Document correct (out parameter)</param>
		/// <param name="commReference">The communication reference (out parameter)</param>
		/// <returns>Document checked (out parameter)</returns>
		/// <!-- Generated: Fdt.CreateXmlDocumentManagerCheckConnectResponseDocument -->
		public override XmlDocument CheckConnectResponseDocument(String xmlDocument, out CoDIAException result, out String commReference)
		{
			FdtObtanorXmlDocument xmlDoc;
			try
			{
				// The as cast yields null when the base check returns another document type, in
				// which case the document is returned without the error code check.
				xmlDoc = base.CheckConnectResponseDocument(xmlDocument, out result, out commReference) as FdtObtanorXmlDocument;
				if ( xmlDoc != null ) {
					XmlElement connectResponse = xmlDoc.SelectSingleNode("/default:FDT/default:ConnectResponse") as XmlElement;

					if ( connectResponse != null ) {
						uint errorCode = Communication.CommunicationErrorToUint(Communication.GetCommunicationError(connectResponse));
						// A ConnectResponse with a nonzero error code means the connection did not
						// open, so the reference is cleared and the result overrides whatever the
						// base check reported.
						if ( errorCode != 0 ) {
							result = new CannotOpenConnectionException("ConnectResponse with error code received (= connection is not open): " + errorCode);
							commReference = string.Empty;
						}
					}
					else if (xmlDoc.SelectSingleNode("/default:FDT/fdt:CommunicationError") is XmlElement communicationError) {
						// The parent channel answered with a communication error (no station at the
						// address): the connection did not open either.
						result = new CannotOpenConnectionException("Communication error received (= connection is not open): " + Communication.GetCommunicationErrorDescriptor(communicationError));
						commReference = string.Empty;
					}
				}
			}
			catch (Exception exception)
			{
				throw new FdtCommunicationTranslationService.InvalidTranslationDataException("Exception caught while parsing document:" + Environment.NewLine + xmlDocument, exception);
			}

			return xmlDoc;
		}
	}
}

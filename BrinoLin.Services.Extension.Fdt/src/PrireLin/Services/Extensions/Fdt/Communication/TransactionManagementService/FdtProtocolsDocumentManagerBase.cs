/*
 * Translates between FDT XML protocol documents and the generic open, close, abort and transaction
 * request and response objects of the communication layer. The sealed overrides check their
 * arguments and turn error cases into CommunicationError elements, or read those elements back
 * into CommError responses. All other translation goes to the abstract hooks ending in 2, which
 * subclasses implement. Close and abort documents are built here directly on the root returned by
 * CreateProtocolBaseDocument. Incoming strings pass through the Check methods, which parse the
 * text with CreateProtocolDocument, test validity, and look up the expected element and
 * communicationReference attribute by XPath.
 */
#region Using Directives

using System;
using System.Xml;

using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Infrastructure.Logging;
using BrinoLin.Services.Application;
using BrinoLin.Services.Application.Communication.CommunicationManagementService;
using PrireLin.Services.Application.Communication.TransactionManagementService;
using BrinoLin.Services.Extension.Fdt.Application.Communication.FdtCommunicationTranslationService;
using PrireLin.Services.Extensions.Fdt.Helper;

#endregion Using Directives

namespace PrireLin.Services.Extensions.Fdt.Communication.TransactionManagementService
{
	/// <summary>
	/// Subclasses supply the FDT document factories and the protocol-specific conversions. The
	/// public entry points are fixed here, so every caller goes through the same null checks and
	/// error handling before any hook runs.
	/// </summary>
	public abstract class FdtProtocolsDocumentManagerBase : FdtCommDocumentManager2
	{
		/// <summary>
		/// Returns an empty FDT document that every builder in this class appends exactly one child
		/// to. Its NamespaceManager must resolve the "default" prefix, because element creation
		/// here looks up that namespace URI.
		/// </summary>
		protected abstract FdtXmlDocument CreateProtocolBaseDocument();
		/// <summary>
		/// Parses a received string into an FDT document whose Valid flag the check methods test.
		/// It may throw, and DefaultCheckDocument catches that but ValidateDocument does not.
		/// </summary>
		protected abstract FdtXmlDocument CreateProtocolDocument(string xmlDocument);

		/// <summary>
		/// Hooks called only after the matching sealed override has handled its null and
		/// CommunicationError cases. The response variants receive a response that is not null and
		/// is not a CommError type.
		/// </summary>
		protected abstract XmlDocument CreateDocument2(TransactionRequestBase transactionRequest, string commReference, out string transactionIdentifier, out CoDIAException result);
		protected abstract XmlDocument CreateDocument2(ref CoDIAException result, TransactionResponseBase transactionResponse, string commReference, out string transactionIdentifier);
		protected abstract XmlDocument CreateDocument2(OpenRequestParameters openRequest, out CoDIAException result);
		protected abstract XmlDocument CreateDocument2(ref CoDIAException result, OpenResponseParameters openResponse, string commReference, OpenRequestParameters relatedRequest);
		protected abstract OpenRequestParameters ConvertOpenRequestParameters2(BrinoLin.Services.Extension.Fdt.Topology.DtmChannel channel, XmlDocument xmlDoc, out CoDIAException result);
		protected abstract OpenResponseParameters ConvertOpenResponseParameters2(ref CoDIAException result, XmlDocument xmlDoc, OpenRequestParameters relatedOpen, out string commReference);

		protected abstract TransactionRequestBase ConvertTransactionRequest2(XmlDocument xmlDoc, out string communicationReference, out CoDIAException result);
		protected abstract TransactionResponseBase ConvertTransactionResponse2(ref CoDIAException result, XmlDocument xmlDoc, TransactionRequestBase relatedRequest, out bool abortConnection);
#region FdtCommDocumentManager2 Members
		
		/// <summary>
		/// Sealed so subclasses cannot skip the non-null requirement on the request before
		/// CreateDocument2 runs.
		/// </summary>
		public sealed override XmlDocument CreateDocument(TransactionRequestBase transactionRequest, string commReference, out string transactionIdentifier, out CoDIAException result)
		{
			DbC.RequireParameterNotNull(this, transactionRequest);

			return this.CreateDocument2(transactionRequest, commReference, out transactionIdentifier, out result);
		}
		
		/// <summary>
		/// Chooses one of three outputs. A failed result with no response gives a dtmSpecific error
		/// document. A CommErrorTransactionResponse gives an error document built from its own
		/// fields, whatever the result is. Anything else goes to CreateDocument2. In both error
		/// branches result is left as it came in.
		/// </summary>
		public sealed override XmlDocument CreateDocument(ref CoDIAException result, TransactionResponseBase transactionResponse, string commReference, out string transactionIdentifier)
		{
			// If we got a generic error the transactionResponse is null and we have to create a CommError response before we convert the fdt error to the coida error (cryptic!)
			if (!(result.IsSuccess()) && (transactionResponse == null))
			{
				FdtXmlDocument doc = CreateProtocolBaseDocument();
				// The tag is empty and the descriptor is the failure message, so the error text
				// reaches the peer as the descriptor attribute.
				Helper.Communication.CreateCommunicationError(doc, doc.DocumentElement, "", Helper.Communication.ECommunicationError.dtmSpecific, result.Message);

				transactionIdentifier = "";
				return doc;
			}

			// otherwise transactionResponse (both fail and success) MUST NOT be null!
			DbC.RequireParameterNotNull(this, transactionResponse);


			// Checked after the null requirement, so a CommError response with a successful result
			// still becomes an error document and not a data exchange response.
			CommErrorTransactionResponse commErrorTransaction = (transactionResponse as CommErrorTransactionResponse);
			if (commErrorTransaction != null)
			{
				FdtXmlDocument doc = CreateProtocolBaseDocument();
				Helper.Communication.CreateCommunicationError(doc, doc.DocumentElement, commErrorTransaction.Tag ?? "", commErrorTransaction.CommunicationError, commErrorTransaction.ErrorDescription, commErrorTransaction.ErrorCode);

				transactionIdentifier = "";
				return doc;
			}

			return this.CreateDocument2(ref result, transactionResponse, commReference, out transactionIdentifier);
		}

		

		public sealed override XmlDocument CreateDocument(OpenRequestParameters openRequest, out CoDIAException result)
		{
			DbC.RequireParameterNotNull(this, openRequest);

			return this.CreateDocument2(openRequest, out result);
		}
		
		/// <summary>
		/// Follows the same pattern as the transaction response overload, but a generic failure is
		/// reported as noConnection instead of dtmSpecific. There is no transaction identifier to
		/// clear.
		/// </summary>
		public sealed override XmlDocument CreateDocument(ref CoDIAException result, OpenResponseParameters openResponse, string commReference, OpenRequestParameters relatedRequest)
		{
			// If we got a generic error the openResponse is null and we have to create a CommError response before we convert the fdt error to the coida error (cryptic!)
			if (!result.IsSuccess() && (openResponse == null))
			{
				FdtXmlDocument doc = CreateProtocolBaseDocument();
				Helper.Communication.CreateCommunicationError(doc, doc.DocumentElement, "", Helper.Communication.ECommunicationError.noConnection, result.Message);
				return doc;
			}

			// otherwise openResponse (both fail and success) MUST NOT be null!
			DbC.RequireParameterNotNull(this, openResponse);


			CommErrorOpenResponse commErrorOpen = (openResponse as CommErrorOpenResponse);
			if (commErrorOpen != null)
			{
				FdtXmlDocument doc = CreateProtocolBaseDocument();
				Helper.Communication.CreateCommunicationError(doc, doc.DocumentElement, commErrorOpen.Tag ?? "", commErrorOpen.CommunicationError, commErrorOpen.ErrorDescription, commErrorOpen.ErrorCode);
				return doc;
			}

			return this.CreateDocument2(ref result, openResponse, commReference, relatedRequest);
		}

		

		/// <summary>
		/// Sets no validation on commReference and passes it straight into the attribute. The
		/// result is always Success, so CreateServerCloseRequestParametersForGenericConnectionError
		/// can ignore it.
		/// </summary>
		public override XmlDocument CreateDocument(CloseRequestParameters closeRequest, string commReference, out CoDIAException result)
		{
			FdtXmlDocument doc = CreateProtocolBaseDocument();
			XmlElement disconnectReq = doc.CreateElement("DisconnectRequest", doc.NamespaceManager.LookupNamespace("default"));
			disconnectReq.SetAttribute("communicationReference", commReference);
			doc.DocumentElement.AppendChild(disconnectReq);

			result = CoDIAException.Success;
			return doc;
		}

		/// <summary>
		/// Creates the base document first and then appends exactly one child. That child is a
		/// dtmSpecific error for a failed result with no response, a CommunicationError copied from
		/// a CommErrorCloseResponse, or a DisconnectResponse carrying commReference.
		/// </summary>
		public override XmlDocument CreateDocument(ref CoDIAException result, CloseResponseParameters closeResponse, string commReference, CloseRequestParameters relatedRequest)
		{
			FdtXmlDocument doc = CreateProtocolBaseDocument();
			if (!result.IsSuccess() && (closeResponse == null))
				Helper.Communication.CreateCommunicationError(doc, doc.DocumentElement, "", Helper.Communication.ECommunicationError.dtmSpecific, result.Message);
			else
			{
				DbC.RequireParameterNotNull(this, closeResponse);
				CommErrorCloseResponse commErrorClose = (closeResponse as CommErrorCloseResponse);
				if (commErrorClose != null)
					Helper.Communication.CreateCommunicationError(doc, doc.DocumentElement, commErrorClose.Tag ?? "", commErrorClose.CommunicationError, commErrorClose.ErrorDescription, commErrorClose.ErrorCode);
				else
				{
					XmlElement dsiconnectResp = doc.CreateElement("DisconnectResponse", doc.NamespaceManager.LookupNamespace("default"));
					dsiconnectResp.SetAttribute("communicationReference", commReference);
					doc.DocumentElement.AppendChild(dsiconnectResp);
				}
			}

			return doc;
		}

		/// <summary>
		/// Built like the close request: an Abort element with the communicationReference attribute
		/// under the FDT root, and always Success.
		/// </summary>
		public override XmlDocument CreateDocument(AbortRequestParameters abortRequest, string commReference, out CoDIAException result)
		{
			FdtXmlDocument doc = CreateProtocolBaseDocument();
			XmlElement abort = doc.CreateElement("Abort", doc.NamespaceManager.LookupNamespace("default"));
			abort.SetAttribute("communicationReference", commReference);
			doc.DocumentElement.AppendChild(abort);

			result = CoDIAException.Success;
			return doc;
		}



		/// <summary>
		/// Sealed wrapper that requires only xmlDoc. The channel is passed on unchecked.
		/// </summary>
		public sealed override OpenRequestParameters ConvertOpenRequestParameters(BrinoLin.Services.Extension.Fdt.Topology.DtmChannel channel, XmlDocument xmlDoc, out CoDIAException result)
		{
			DbC.RequireParameterNotNull(this, xmlDoc);

			return this.ConvertOpenRequestParameters2(channel, xmlDoc, out result);
		}


		/// <summary>
		/// On failure, commReference becomes empty. A CommErrorOpenResponse is returned only when
		/// xmlDoc is an FdtXmlDocument with a CommunicationError directly under the FDT root;
		/// otherwise the result is null. The failed result is left unchanged either way, and the
		/// success path needs a document before the hook runs.
		/// </summary>
		public sealed override OpenResponseParameters ConvertOpenResponseParameters(ref CoDIAException result, XmlDocument xmlDoc, OpenRequestParameters relatedOpen, out string commReference)
		{
			if (!result.IsSuccess())
			{
				commReference = "";
				FdtXmlDocument doc = (xmlDoc as FdtXmlDocument);
				if (doc != null)
				{
					XmlElement commError = (doc.SelectSingleNode("/default:FDT/fdt:CommunicationError") as XmlElement);
					if (commError != null)
					{
						string errorRn = commError.GetAttribute("communicationError");
						Log.Info(this, "Open failed with reason: " + errorRn);
						// Arguments are the descriptor attribute (null if absent), the raw
						// communicationError string, and the errorCode decoded from hex (null if
						// absent or empty).
						return new CommErrorOpenResponse(Helper.Communication.GetCommunicationErrorDescriptor(commError), commError.GetAttribute("communicationError"), Helper.Communication.GetCommunicationError(commError));
					}
				}

				return null;
			}
			
			DbC.Assert(this, xmlDoc != null, "On success a valid response document is required!");

			return this.ConvertOpenResponseParameters2(ref result, xmlDoc, relatedOpen, out commReference);
		}



		public override CloseRequestParameters ConvertCloseRequestParameters(XmlDocument xmlDoc, out string commReference, out CoDIAException result)
		{
			FdtXmlDocument fdtDoc = xmlDoc as FdtXmlDocument;
			DbC.RequireParameterNotNull(this, fdtDoc);

			XmlNode commRefNode = fdtDoc.SelectSingleNode("/default:FDT/default:DisconnectRequest/@communicationReference");
			DbC.RequireParameterNotNull(this, commRefNode);
			commReference = commRefNode.Value;

			result = CoDIAException.Success;
			return new CloseRequestParameters();
		}

		/// <summary>
		/// Mirrors the open response conversion, but logs the failure at error level. On success no
		/// content is read, and an empty CloseResponseParameters is returned.
		/// </summary>
		public override CloseResponseParameters ConvertCloseResponseParameters(ref CoDIAException result, XmlDocument xmlDoc, CloseRequestParameters relatedRequest)
		{
			if (!result.IsSuccess())
			{
				FdtXmlDocument doc = (xmlDoc as FdtXmlDocument);
				if (doc != null)
				{
					XmlElement commError = (doc.SelectSingleNode("/default:FDT/fdt:CommunicationError") as XmlElement);
					if (commError != null)
					{
						string errorRn = commError.GetAttribute("communicationError");
						Log.Error(this, "Close failed with reason: " + errorRn);
						return new CommErrorCloseResponse(Helper.Communication.GetCommunicationErrorDescriptor(commError), commError.GetAttribute("communicationError"), Helper.Communication.GetCommunicationError(commError));
					}
				}

				return null;
			}
			
			DbC.Assert(this, xmlDoc != null, "On success a valid response document is required!");

			return new CloseResponseParameters();
		}


		/// <summary>
		/// The document's content is not read. Any abort document gives an empty parameter object
		/// and Success.
		/// </summary>
		public override AbortRequestParameters ConvertAbortRequestParameters(XmlDocument xmlDoc, out CoDIAException result)
		{
			result = CoDIAException.Success;
			return new AbortRequestParameters();
		}



		public sealed override TransactionRequestBase ConvertTransactionRequest(XmlDocument xmlDoc, out string communicationReference, out CoDIAException result)
		{
			DbC.RequireParameterNotNull(this, xmlDoc);

			return this.ConvertTransactionRequest2(xmlDoc, out communicationReference, out result);
		}
		
		/// <summary>
		/// The failure path decides whether the connection must be dropped. If a CommunicationError
		/// element is found, abortConnection is the inverse of relatedRequest.MayFail: a request
		/// with MayFail true gives abortConnection false and keeps the connection. Without that
		/// element the method returns null with abortConnection true.
		/// </summary>
		public sealed override TransactionResponseBase ConvertTransactionResponse(CoDIAException overallResult, ref CoDIAException translationResult, XmlDocument xmlDoc, TransactionRequestBase relatedRequest, out bool abortConnection)
		{
			if (!translationResult.IsSuccess())
			{
				FdtXmlDocument doc = (xmlDoc as FdtXmlDocument);
				if (doc != null)
				{
					XmlElement commError = (doc.SelectSingleNode("/default:FDT/fdt:CommunicationError") as XmlElement);
					if (commError != null)
					{
						string errorRn = commError.GetAttribute("communicationError");
						Log.Info(this, "Transaction failed with reason: " + errorRn);
						
						abortConnection = !(relatedRequest.MayFail);
						return new CommErrorTransactionResponse(Helper.Communication.GetCommunicationErrorDescriptor(commError), commError.GetAttribute("communicationError"), Helper.Communication.GetCommunicationError(commError));
					}
				}

				abortConnection = true;
				return null;
			}
			
			DbC.Assert(this, xmlDoc != null, "On success a valid response document is required!");

			return this.ConvertTransactionResponse2(ref translationResult, xmlDoc, relatedRequest, out abortConnection);
		}



		public override AbortResponseParameters CreateClientAbortResponseForGenericConnectionError()
		{
			return new AbortResponseParameters();
		}

		/// <summary>
		/// Builds an ordinary DisconnectRequest for commReference and discards the result, which
		/// that builder always sets to Success.
		/// </summary>
		public override XmlDocument CreateServerCloseRequestParametersForGenericConnectionError(string commReference)
		{
			CoDIAException commResult;
			return CreateDocument(new CloseRequestParameters(), commReference, out commResult);
		}


		/// <summary>
		/// Produces the same document as the generic-failure branches: a dtmSpecific
		/// CommunicationError with an empty tag and the exception message as descriptor.
		/// </summary>
		public override XmlDocument DefaultCreateErrorDocument(CoDIAException error)
		{
			FdtXmlDocument doc = CreateProtocolBaseDocument();
			Helper.Communication.CreateCommunicationError(doc, doc.DocumentElement, "", Helper.Communication.ECommunicationError.dtmSpecific, error.Message);

			return doc;
		}



		/// <summary>
		/// No communicationReference XPath is given because a connect request carries none, so the
		/// local commReference stays null and is discarded.
		/// </summary>
		public override XmlDocument CheckConnectRequestDocument(string xmlDocument, out CoDIAException result)
		{
			string commReference;
			return DefaultCheckDocument(xmlDocument, "/default:FDT/default:ConnectRequest", out result, null, out commReference);
		}

		/// <summary>
		/// A peer that refuses a connection answers with a CommunicationError instead of a
		/// ConnectResponse. The base-node check then fails, but the parsed document is still
		/// returned, and its error attribute is turned into a CannotOpenConnectionException. Any
		/// exception during that lookup is rethrown with the raw text attached.
		/// </summary>
		public override XmlDocument CheckConnectResponseDocument(string xmlDocument, out CoDIAException result, out string commReference)
		{
			FdtXmlDocument doc = (DefaultCheckDocument(xmlDocument, "/default:FDT/default:ConnectResponse", out result, "/default:FDT/default:ConnectResponse/@communicationReference", out commReference) as FdtXmlDocument);

			if (!result.IsSuccess() && (doc != null))
			{
				try
				{
					XmlElement commError = (doc.SelectSingleNode("/default:FDT/fdt:CommunicationError") as XmlElement);
					if (commError != null)
						result = new CannotOpenConnectionException("Unable to open connection - " + commError.GetAttribute("communicationError"));
				}
				catch (Exception ex)
				{
					throw new InvalidTranslationDataException("Exception caught while parsing document:" + Environment.NewLine + xmlDocument, ex);
				}
			}

			return doc;
		}

		public override XmlDocument CheckDisconnectRequestDocument(string xmlDocument, out CoDIAException result, out string commReference)
		{
			return DefaultCheckDocument(xmlDocument, "/default:FDT/default:DisconnectRequest", out result, "/default:FDT/default:DisconnectRequest/@communicationReference", out commReference);
		}

		public override XmlDocument CheckDisconnectResponseDocument(string xmlDocument, out CoDIAException result, out string commReference)
		{
			return DefaultCheckDocument(xmlDocument, "/default:FDT/default:DisconnectResponse", out result, "/default:FDT/default:DisconnectResponse/@communicationReference", out commReference);
		}

		public override XmlDocument CheckAbortRequestDocument(string xmlDocument, out CoDIAException result, out string commReference)
		{
			return DefaultCheckDocument(xmlDocument, "/default:FDT/default:Abort", out result, "/default:FDT/default:Abort/@communicationReference", out commReference);
		}

		public override XmlDocument CheckTransactionRequestDocument(string xmlDocument, out CoDIAException result, out string commReference)
		{
			return DefaultCheckDocument(xmlDocument, "/default:FDT/default:DataExchangeRequest", out result, "/default:FDT/default:DataExchangeRequest/@communicationReference", out commReference);
		}

		public override XmlDocument CheckTransactionResponseDocument(string xmlDocument, out CoDIAException result, out string commReference)
		{
			return DefaultCheckDocument(xmlDocument, "/default:FDT/default:DataExchangeResponse", out result, "/default:FDT/default:DataExchangeResponse/@communicationReference", out commReference);
		}

		/// <summary>
		/// Each failed check overwrites result, and result starts as Success. Missing base and
		/// reference nodes therefore leave the reference message. The parsed document is returned
		/// even when validation or a node check fails. Null is returned only for empty input or an
		/// exception, which lets callers inspect a failed document.
		/// </summary>
		private XmlDocument DefaultCheckDocument(string xmlDocument, string baseNodeXpath, out CoDIAException result, string commReferenceXpath, out string commReference)
		{
			#region Contract
			DbC.Require(this, !String.IsNullOrEmpty(baseNodeXpath), "'baseNodeXpath' must not be empty"); 		
			#endregion // Contract

			commReference = null;
			result = CoDIAException.Success;

			// Null and empty strings are rejected before parsing, so CreateProtocolDocument never
			// sees them here.
			if (String.IsNullOrEmpty(xmlDocument))
			{
				Log.Error(this, "FdtXmlDocument: No XML document received!");
				result = new CoDIAException("FdtXmlDocument: No XML document received!");
				return null;
			}

			FdtXmlDocument doc = null;

			try
			{
				doc = this.CreateProtocolDocument(xmlDocument);

				if (doc.Valid)
				{
					XmlNode n = doc.SelectSingleNode(baseNodeXpath);

					if (n == null)
					{
						Log.Error(this, "FdtXmlDocument: Expected base node (" + baseNodeXpath + ") not found in xml document: " + xmlDocument);
						result = new CoDIAException("FdtXmlDocument: Expected base node not found in xml document! " + baseNodeXpath);
					}

					// A null or empty XPath skips this lookup, and commReference keeps the null
					// set above.
					if (!String.IsNullOrEmpty(commReferenceXpath))
					{
						XmlNode nCommRef = doc.SelectSingleNode(commReferenceXpath);
						if (nCommRef == null)
						{
							Log.Error(this, "FdtXmlDocument: Expected communication reference node (" + commReferenceXpath + ") not found in xml document: " + xmlDocument);
							result = new CoDIAException("FdtXmlDocument: Expected communication reference not found in xml document!");
						}
						else
							commReference = nCommRef.Value;
					}
				}
				else
				{
					Log.Error(this, "FdtXmlDocument failed to validate: " + xmlDocument);
					result = new CoDIAException("FdtXmlDocument failed to validate");
				}
			}
			catch (Exception e)
			{
				// Exceptions from parsing or XPath evaluation become a failed result with the
				// exception as inner cause. Here, unlike the other failures, no document is
				// returned.
				Log.Error(this, "FdtXmlDocument failed to validate (exception): " + xmlDocument, e);
				result = new CoDIAException("FdtXmlDocument failed to validate", e);
				return null;
			}


			return doc;
		}

		protected sealed override XmlDocument DefaultCheckDocument(string xmlDocument, bool commReferenceNeeded, out CoDIAException result, out string commReference)
		{
			DbC.Fail(this, "Not implemented");

			commReference = null;
			result = new CoDIAException();
			return null;
		}

		/// <summary>
		/// Returns the parsed document only when it is non-empty and Valid, and null otherwise.
		/// Exceptions from CreateProtocolDocument propagate to the caller because this method has
		/// no catch.
		/// </summary>
		public override XmlDocument ValidateDocument(string xmlDoc)
		{
			if (!string.IsNullOrEmpty(xmlDoc))
			{
				FdtXmlDocument doc = this.CreateProtocolDocument(xmlDoc);
				if (doc.Valid) return doc;
			}

			return null;
		}


		



		
#endregion // FdtCommDocumentManager2 Members

	}
}

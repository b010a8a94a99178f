/*
 * Converts FDT-style XML communication requests into protocol parameter objects and converts the
 * protocol responses back into XML text, handing all XML parsing and building to the
 * FdtCommDocumentManager. Each request conversion checks that the parameters are the matching
 * Translated* type and passes their XmlDocument to the document manager. Each response conversion
 * builds a document, formats it to text and wraps it in an FdtComm* response carrying a
 * communication reference. A successful open records a new Guid reference and the DTM channel
 * under the connection handle; close, abort and the abort notification remove both entries
 * together.
 */
using System;
using System.Collections.Specialized;
using System.Xml;

using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Infrastructure.Logging;

using BrinoLin.Services.Application.Communication;
using BrinoLin.Services.Application.Communication.CommunicationManagementService;
using BrinoLin.Services.Extension.Fdt.Topology;

using PrireLin.Infrastructure.Helper;
using PrireLin.Services.Application.Communication.TransactionManagementService;
using PrireLin.Services.Implementation.Application.Communication.TransactionManagementService;

using BrinoLin.Services.Implementation.Clients.Extension.Fdt.Communication.CommunicationManagementService;
using BrinoLin.Services.Implementation.Clients.Extension.Fdt.Communication.TransactionManagementService;

namespace PrireLin.Services.Extensions.Fdt.Communication.TransactionManagementService
{
	/// <summary>
	/// This class implements an iCMS <-> FDT Client Proxy
	/// </summary>
	public class FdtToProtocolTransactionProxy : StatelessTransactionProxy
	{
		/// <summary>
		/// Shared by every conversion; the proxy never creates its own.
		/// </summary>
		private readonly FdtCommDocumentManager _docMgr;
		/// <summary>
		/// Maps each ConnectionHandle to the Guid created for it on a successful open. Entries are
		/// added and removed together with those in _handleToDtmChannel.
		/// </summary>
		private readonly HybridDictionary _handleToCommunicationReference = new HybridDictionary();
		/// <summary>
		/// Maps each ConnectionHandle to the object ConvertOpenResponseParameters received as
		/// rememberMe; the abort conversions cast it back to DtmChannel.
		/// </summary>
		private readonly HybridDictionary _handleToDtmChannel = new HybridDictionary();

		public FdtToProtocolTransactionProxy(string sequenceDomain, FdtCommDocumentManager docManager)
			: base(sequenceDomain)
		{
			this._docMgr = docManager;
		}

		/// <summary>
		/// Fails through DbC unless parameters is a TranslatedOpenRequestParameters.
		/// </summary>
		protected override OpenRequestParameters ConvertOpenRequestParameters(OpenRequestParameters parameters, ref object rememberMe)
		{
			LogTrace.Method.Enter(this, "ConvertOpenRequestParameters", parameters, rememberMe);

			DbC.RequireParameterNotNull(this, parameters);

			TranslatedOpenRequestParameters translatedParameter = parameters as TranslatedOpenRequestParameters;

			DbC.Require(this, (translatedParameter != null), "OpenRequestParameters have invalid type");

			// Hands the channel back through rememberMe, so the open response conversion can store
			// it in _handleToDtmChannel.
			rememberMe = translatedParameter.DtmChannel;

			OpenRequestParameters ret = this._docMgr.ConvertOpenRequestParameters(translatedParameter.DtmChannel, translatedParameter.XmlDocument);

			LogTrace.Method.TerminateNormally(this, "ConvertOpenRequestParameters", new object[] { ret, rememberMe });

			return ret;
		}

		/// <summary>
		/// Only a successful result opens a tracked connection. On failure the reference stays
		/// Guid.Empty, the XML identifier stays null and neither map changes.
		/// </summary>
		protected override OpenResponseParameters ConvertOpenResponseParameters(OpenRequestParameters relatedRequest, OpenResponseParameters parameters, ConnectionHandle handle, object rememberMe, ref CoDIAException result)
		{
			LogTrace.Method.Enter(this, "ConvertOpenResponseParameters", parameters, handle, rememberMe, result);

			string xmlIdentifier = null;
			Guid communicationReference = Guid.Empty;

			if (result.IsSuccess())
			{
				// A fresh Guid per successful open; its string form becomes the XML identifier.
				communicationReference = Guid.NewGuid();

				this._handleToCommunicationReference[handle] = communicationReference;
				xmlIdentifier = communicationReference.ToString();
                this._handleToDtmChannel[handle] = rememberMe;
			}

			// The document is built for failures too, so the caller always gets a formatted XML
			// response.
			XmlDocument xmlDoc = this._docMgr.CreateDocument(result, parameters, xmlIdentifier, relatedRequest);
			string xmlText = XmlDocumentFormatter.Format(xmlDoc);

			OpenResponseParameters ret = new FdtCommOpenResponseParameters(communicationReference, xmlText);

			LogTrace.Method.TerminateNormally(this, "ConvertOpenResponseParameters", new object[] { ret, result });

			return ret;
		}

		/// <summary>
		/// An unknown handle only causes a warning; the conversion still runs.
		/// </summary>
		protected override CloseRequestParameters ConvertCloseRequestParameters(CloseRequestParameters parameters, ConnectionHandle handle, ref object rememberMe)
		{
			LogTrace.Method.Enter(this, "ConvertCloseRequestParameters", parameters, handle, rememberMe);

			DbC.RequireParameterNotNull(this, parameters);

			if (!this._handleToCommunicationReference.Contains(handle))
				Log.Warn(this, "CloseRequest: commReference not found for this connection handle");

			TranslatedCloseRequestParameters translatedParameters = parameters as TranslatedCloseRequestParameters;

			DbC.Require(this, (translatedParameters != null), "CloseRequestParameters have invalid type");

			string commReference;
			// The document manager reads the communication reference out of the XML and passes it
			// back through rememberMe.
			CloseRequestParameters ret = this._docMgr.ConvertCloseRequestParameters(translatedParameters.XmlDocument, out commReference);
			rememberMe = commReference;

			LogTrace.Method.TerminateNormally(this, "ConvertCloseRequestParameters", new object[] { ret, rememberMe });

			return ret;
		}

		/// <summary>
		/// The maps are cleared whatever the result says, so after a close the handle is no longer
		/// tracked.
		/// </summary>
		protected override CloseResponseParameters ConvertCloseResponseParameters(CloseRequestParameters relatedRequest, CloseResponseParameters parameters, ConnectionHandle handle, object rememberMe, ref CoDIAException result)
		{
			LogTrace.Method.Enter(this, "ConvertCloseResponseParameters", parameters, handle, rememberMe, result);

			DbC.RequireParameterNotNull(this, rememberMe);

			// Becomes null if rememberMe is not a string. new Guid below then throws, so the value
			// has to be a Guid in string form.
			string commReference = rememberMe as string;

			if (!this._handleToCommunicationReference.Contains(handle))
				Log.Warn(this, "CloseResponse: commReference not found for this connection handle");
			else
			{
				this._handleToCommunicationReference.Remove(handle);
                this._handleToDtmChannel.Remove(handle);
			}

			// The XML uses the reference sent in the close request, not the one recorded for the
			// handle.
			XmlDocument xmlDoc = this._docMgr.CreateDocument(parameters, commReference, relatedRequest);
			string xmlText = XmlDocumentFormatter.Format(xmlDoc);

			CloseResponseParameters ret = new FdtCommCloseResponseParameters(new Guid(commReference), xmlText);

			LogTrace.Method.TerminateNormally(this, "ConvertCloseResponseParameters", new object[] { ret, result });

			return ret;
		}

		/// <summary>
		/// Unlike close, no reference comes back from the XML here; the abort response takes it
		/// from the maps.
		/// </summary>
		protected override AbortRequestParameters ConvertAbortRequestParameters(AbortRequestParameters parameters, ConnectionHandle handle)
		{
			LogTrace.Method.Enter(this, "ConvertAbortRequestParameters", parameters, handle);

			DbC.RequireParameterNotNull(this, parameters);

			if (!this._handleToCommunicationReference.Contains(handle))
				Log.Warn(this, "AbortRequest: commReference not found for this connection handle");

			TranslatedAbortRequestParameters translatedParameters = parameters as TranslatedAbortRequestParameters;

			DbC.Require(this, (translatedParameters != null), "AbortRequestParameters have invalid type");

			AbortRequestParameters ret = this._docMgr.ConvertAbortRequestParameters(translatedParameters.XmlDocument);

			LogTrace.Method.TerminateNormally(this, "ConvertAbortRequestParameters", new object[] { ret });

			return ret;
		}

		protected override AbortResponseParameters ConvertAbortResponseParameters(AbortRequestParameters relatedRequest, AbortResponseParameters parameters, ConnectionHandle handle)
		{
			LogTrace.Method.Enter(this, "ConvertAbortResponseParameters", parameters, handle);

            // Read before the maps are cleared below. For an unknown handle the HybridDictionary
            // indexer returns null, so the response carries a null channel and Guid.Empty.
            DtmChannel channel = (DtmChannel)this._handleToDtmChannel[handle];
			Guid commReference = Guid.Empty;

			if (!this._handleToCommunicationReference.Contains(handle))
				Log.Warn(this, "AbortResponse: commReference not found for this connection handle");
			else
			{
                commReference = (Guid)this._handleToCommunicationReference[handle];
				this._handleToCommunicationReference.Remove(handle);
                this._handleToDtmChannel.Remove(handle);
			}

            // Example: a handle opened with reference G and channel C yields a response with C and
            // G, and neither map holds the handle afterwards.
            AbortResponseParameters ret = new BrinoLin.Services.Implementation.Clients.Extension.Fdt.Communication.CommunicationManagementService.FdtCommAbortResponseParameters(channel, commReference);

			LogTrace.Method.TerminateNormally(this, "ConvertAbortResponseParameters", ret);

			return ret;
		}

		/// <summary>
		/// Same lookup and cleanup as ConvertAbortResponseParameters, but an unknown handle is
		/// passed over without a warning.
		/// </summary>
		protected override AbortResponseParameters ConvertCommunicationAbortedNotification(AbortResponseParameters parameters, ConnectionHandle handle)
		{
			LogTrace.Method.Enter(this, "ConvertCommunicationAbortedNotification", parameters, handle);

            DtmChannel channel = (DtmChannel)this._handleToDtmChannel[handle];
			Guid commReference = Guid.Empty;

			if (this._handleToCommunicationReference.Contains(handle))
			{
				commReference = (Guid)this._handleToCommunicationReference[handle];
				this._handleToCommunicationReference.Remove(handle);
                this._handleToDtmChannel.Remove(handle);
			}

            AbortResponseParameters ret = new BrinoLin.Services.Implementation.Clients.Extension.Fdt.Communication.CommunicationManagementService.FdtCommAbortResponseParameters(channel, commReference);

			LogTrace.Method.TerminateNormally(this, "ConvertCommunicationAbortedNotification", ret);

			return ret;
		}

		protected override TransactionRequestBase[] ConvertTransactionsRequest(TransactionRequestBase[] transactionRequests, ConnectionHandle handle, ref object rememberMe)
		{
			LogTrace.Method.Enter(this, "ConvertTransactionsRequest", transactionRequests, handle);

			DbC.RequireParameterNotNull(this, transactionRequests);
			// Exactly one request per call; the batch must arrive already reduced to a single
			// element.
			DbC.Require(this, (transactionRequests.Length == 1), "Can only handle one TransactionRequest per call");

			if (!this._handleToCommunicationReference.Contains(handle))
				Log.Warn(this, "TransactionsRequest: commReference not found for this connection handle");

			TranslatedTransactionRequestBase translatedRequest = transactionRequests[0] as TranslatedTransactionRequestBase;

			DbC.Require(this, (translatedRequest != null), "transactionRequests have invalid type");

			string transactionIdentifier;
			// The transaction identifier read from the XML goes out through rememberMe. The
			// response conversion also parses rememberMe as the communication reference string, so
			// those two values have to agree.
			TransactionRequestBase[] ret = this._docMgr.ConvertTransactionRequests(translatedRequest.XmlDocument, out transactionIdentifier);
			rememberMe = transactionIdentifier;

			LogTrace.Method.TerminateNormally(this, "ConvertTransactionsRequest", new object[] { ret, rememberMe });

			return ret;
		}

		/// <summary>
		/// abortConnection is always false, and the result is never changed here.
		/// </summary>
		protected override TransactionResponseBase[] ConvertTransactionsResponse(TransactionResponseBase[] transactionResponses, ConnectionHandle handle, object rememberMe, ref CoDIAException result, out bool abortConnection)
		{
			LogTrace.Method.Enter(this, "ConvertTransactionsResponse", transactionResponses, handle, rememberMe);

			DbC.RequireParameterNotNull(this, rememberMe);

			string commReference = rememberMe as string;

			abortConnection = false;
			if (!this._handleToCommunicationReference.Contains(handle))
				Log.Warn(this, "TransactionsResponse: commReference not found for this connection handle");

			// Create transaction xml document
			string transactionIdentifier;
			// Every response in the array goes into one document, and the document manager reports
			// the transaction identifier found there.
			XmlDocument xmlDoc = this._docMgr.CreateDocument(transactionResponses, commReference, out transactionIdentifier);
			string xmlText = XmlDocumentFormatter.Format(xmlDoc);

			// new Guid throws if commReference is null or not in Guid format.
			FdtCommTransactionResponseParameters transactionResponse = new FdtCommTransactionResponseParameters(
				transactionIdentifier,
				new Guid(commReference),
				xmlText);

			// Always a single-element array, however many responses came in.
			TransactionResponseBase[] ret = new TransactionResponseBase[] { transactionResponse };

			LogTrace.Method.TerminateNormally(this, "ConvertTransactionsResponse", new object[] { ret, result });

			return ret;
		}
	}
}

using BrinoLin.Services.Application.Communication;
using BrinoLin.Services.Application.Communication.CommunicationManagementService;
using BrinoLin.Services.Application.Communication.TransactionManagementService;
using BrinoLin.Services.Implementation.Application.Communication.TransactionManagementService.StatelessTransactionProxy;
using BrinoLin.Services.Implementation.Clients.Extension.Fdt.Communication.CommunicationManagementService;
using BrinoLin.Services.Implementation.Clients.Extension.Fdt.Communication.TransactionManagementService;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Infrastructure.Logging;

using PrireLin.Services.Application.Communication.TransactionManagementService;
using PrireLin.Services.Implementation.Application.Communication.TransactionManagementService.StatelessTransactionProxy;
using PrireLin.Infrastructure.Helper;

using System;
using System.Collections.Generic;
using System.Xml;

namespace PrireLin.Services.Extensions.Fdt.Communication.TransactionManagementService
{
	/// <summary>
	/// This class implements a generic stateless FDT protocol to FDT transaction proxy.
	/// All incoming XML documents are delegated to the FDT communication server
	/// to client translations. On the return path the translated XML document are
	/// delegated to the FDT communication client to server translation.
	/// </summary>
	public class ProtocolToFdtTransactionProxy2 : StatelessTransactionProxy2
	{

		/// <summary>
		/// Document manager used for all create and convert methods.
		/// </summary>
		protected FdtCommDocumentManager2 _docMgr;

		/// <summary>
		/// Keeps track of the mapping between CoDIA connection handles and FDT communication 
		/// references.
		/// </summary>
		protected Dictionary<ConnectionHandle, string> _handleToCommunicationReference = new Dictionary<ConnectionHandle, string>();


		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="docManager">Valid FDT document manager instance.</param>
        /// <param name="supportTransactionArrays">True: the protocol and the payload are
        /// supporting the transmission of transaction arrays. 
        /// False: either protocol or payload (or both) are not supporting
        /// transaction arrays.</param>
        public ProtocolToFdtTransactionProxy2(string sequenceDomain, FdtCommDocumentManager2 docManager, 
            bool supportTransactionArrays) 
            : base(sequenceDomain, supportTransactionArrays)
		{
			// simple assignment (no argument checking)
			_docMgr = docManager;
		}

		#region OpenConnection protocol: method overrides
		
		/// <summary>
		/// Converts and checks the OpenConnection request which is passed in the protocolRequest argument.
		/// The translated request is returned as a CoDIA class and in addition (preferred) as XML document.
		/// The XML document has to be parsed into an arbitrary CoDIA class and returned through the 
		/// rememberMe return value argument.
		/// </summary>
		/// <remarks>
		/// Specific for FDT protocol proxy:
		/// 1) create actual FDT XML document (proxied OpenRequestParameters) 
		/// using the document manager
		/// 2) create FDT OpenRequest XML document (proxied and FDT enriched OpenRequestParameters)
		/// 3) delegate the XML document to FDT comm client
		/// 4) forward the result of step 3 (OpenConnectionRequest XML document) 
		/// to the FDT communication server which formats it into a CoDIA 
		/// conform XML document and wraps it into a new instance of 'OpenRequestParameters'
		/// </remarks>
		/// <param name="parameters">Protocol specific OpenConnectionRequest parameters.</param>
		/// <param name="rememberMe">Used for passing arbitrary parsed document data between 
		/// <see cref="ConvertOpenConnectionParameters"/> and <see cref="ConvertOpenConnectionParametersBack"/>.
		/// Of no interested at the outside.</param>
		/// <param name="result">Result of the method: 'success' or a type of error.</param>
		/// <returns>
		/// Converted parameters as protocol-neutral object 
		/// or null in case of failure (see result).
		/// </returns>
		protected override OpenRequestParameters ConvertOpenRequestParameters(
			OpenRequestParameters parameters, ref object rememberMe, out CoDIAException result)
		{
			LogTrace.Method.Enter(this, "ConvertOpenRequestParameters", parameters, rememberMe);

			// Initialized to null so the variable is definitely assigned even when CreateDocument
			// throws.
			XmlDocument protRequest = null;
			string protRequestString;
			OpenRequestParameters protParameters; 

			// create the actual FDT XML document
			try
			{
				protRequest = _docMgr.CreateDocument(parameters, out result);
			}
			catch (Exception ex)
			{
				Log.Error(this, "Error during creation of OpenRequest FDT XML document!", ex);
				result = new CannotOpenConnectionException(
					"Error during creation of OpenRequest FDT XML document!", ex);
			}
			// CreateDocument reports most failures through result. A thrown exception is mapped to
			// the same failed result, so both paths leave through this single check.
			if (!result.IsSuccess())
			{
				LogTrace.Method.TerminateAbnormal(this, "ConvertOpenRequestParameters", 
					"CreateDocument() failed", result);
				return null;
			}
			// Formatting happens only after the success check, because protRequest stays null when
			// creation failed.
			protRequestString = XmlDocumentFormatter.Format(protRequest);

			// create the OpenConnectionRequest XML document
			protParameters = new FdtOpenRequestParameters(
				parameters.Channel, protRequestString, _docMgr.ProtocolId);

			LogTrace.Method.TerminateNormally(this, "ConvertOpenRequestParameters", 
				protParameters, result, rememberMe);
			return protParameters;
		}


		/// <summary>
		/// Converts and checks the OpenConnection response which is passed in the protocolResponse argument.
		/// The translated response is returned as a CoDIA class and in addition (preferred) as XML document.
		/// The XML document has to be parsed into an arbitrary CoDIA class and returned through the 
		/// rememberMe return value argument.
		/// </summary>
		/// <remarks>
		/// Specific for FDT protocol proxy:
		/// 1) delegate the 'OpenRequestParameters' received with response to FDT comm client which
		/// creates the FDT OpenRequest XML document (proxied and FDT enriched)
		/// 2) parse the XML document to FDT proxied 'OpenConnectionResponse' XML document 
		/// using the document manager
		/// 3) forward the result of step 2 (OpenConnectionResponse XML document) 
		/// to the FDT communication server which formats it into a CoDIA 
		/// conform XML document and wraps it into a new instance of 'OpenResponseParameters'
		/// </remarks>
		/// <param name="relatedRequest">Protocol specific OpenConnection request parameters which 
		/// relates to this response.
		/// This argument is not used in this method. Can be neglected by overrides.</param>
		/// <param name="parameters">Protocol specific OpenConnectionResponse parameters.</param>
		/// <param name="handle">The related connection handle. Necessary when creating a stateless OpenConnection response.</param>
		/// <param name="rememberMe">Argument returned by <see cref="ConvertOpenConnectionParameters"/>.
		/// Of no interest in this method.</param>
		/// <param name="result">Result of the method: 'success' or a type of error.</param>
		/// <returns>
		/// Converted parameters as protocol-neutral object 
		/// or null in case of failure (see result).
		/// </returns>
		protected override OpenResponseParameters ConvertOpenResponseParameters(
			OpenRequestParameters relatedRequest, OpenResponseParameters parameters,
			ConnectionHandle handle, object rememberMe, ref CoDIAException result)
		{
			LogTrace.Method.Enter(this, "ConvertOpenResponseParameters", 
				parameters, handle, rememberMe, result);

			OpenResponseParameters cdiaParams;
            
			// A missing response is only legal for a failed request. The error reply is built from
			// the request, because there is no response document to convert.
			if (parameters == null)
			{
				DbC.Assert(this, !result.IsSuccess(), 
					"Execution cannot be successful when no parameters are returned.");
				cdiaParams = CreateErrorResponseForOpenConnectionRequestError(
					result, relatedRequest);
			}
			else
			{
				TranslatedOpenResponseParameters protParams = 
					parameters as TranslatedOpenResponseParameters;
				DbC.Require(this, (protParams != null), 
					"'parameters' are not of type 'TranslatedOpenResponseParameters'!");
				// A failed result may come with a null document. The document manager then
				// receives the null and builds the error reply from the result.
				if (result.IsSuccess())
					DbC.Assert(this, (protParams.XmlDocument != null), 
						"Successful result but XML document is missing!");

                string commReference = null;

				// convert the FDT OpenConnectionResponse XML document 
				// of type 'TranslatedOpenResponseParameters'
				// to CoDIA standard 'OpenResponseParameters'
				try
				{
				    // The communication reference comes back only from a successful conversion. It
				    // becomes the key for all later close, abort and transaction requests on this
				    // handle.
				    cdiaParams = 
						_docMgr.ConvertOpenResponseParameters(ref result, 
                            protParams.XmlDocument, relatedRequest, out commReference);
				}
				catch (Exception ex)
				{
					Log.Error(this, "Error during conversion of OpenResponse FDT XML document!" +
						(protParams.XmlDocument != null ?
						System.Environment.NewLine + protParams.XmlDocument.InnerXml : ""), ex);
					result = new CannotOpenConnectionException(
						"Error during conversion of OpenResponse FDT XML document!", ex);
					// An exception during conversion is turned into a regular error reply. The
					// caller always gets response parameters, and success is never recorded in the
					// handle map.
					cdiaParams = CreateErrorResponseForOpenConnectionRequestError(
						result, relatedRequest);
				}

                if (result.IsSuccess())
                {
                    DbC.Assert(this, !string.IsNullOrEmpty(commReference),
                        "On success a valid communication reference has to be returned!");
                    if (Log.IsEnabledFor.Debug(this))
                        Log.Debug(this, string.Format("OpenResponse: Adding new commReference / connection Handle: {0} / {1}", 
                            commReference, (handle == null ? "<null>" : handle.ToString())));
                    // The handle must not already be mapped: Dictionary.Add throws on a duplicate
                    // key, so a second successful OpenResponse for the same handle fails here,
                    // after the response has already been converted. The mapping is only added on
                    // success, so every later Close, Abort or Transaction request on a failed open
                    // finds no communication reference.
                    _handleToCommunicationReference.Add(handle, commReference);
                }
			} // end else for 'if (parameters == null)'

			LogTrace.Method.TerminateNormally(this, "ConvertOpenResponseParameters", 
				cdiaParams, result);
			return cdiaParams;
		}


		/// <summary>
		/// Converts and checks the CloseConnection request which is passed in the protocolRequest argument.
		/// The translated request is returned as a CoDIA class and in addition (preferred) as XML document.
		/// The XML document has to be parsed into an arbitrary CoDIA class and returned through the 
		/// rememberMe return value argument.
		/// </summary>
		/// <remarks>
		/// Specific for FDT protocol proxy:
		/// 1) create FDT CloseRequest XML document using document manager
		/// 2) wrap proxied, protocol converted FDT CloseRequest XML document into
		/// a new instance of 'CloseRequestParameters'
		/// </remarks>
		/// <param name="parameters">Protocol specific CloseConnectionRequest parameters.</param>
		/// <param name="handle">The connection handle to be used with this request. 
		/// NULL in case of a statefull connection.</param>
		/// <param name="rememberMe">Used for passing arbitrary parsed document data between 
		/// <see cref="ConvertCloseConnectionParameters"/> and <see cref="ConvertCloseConnectionParametersBack"/>.
		/// Of no interested at the outside.</param>
		/// <param name="result">Result of the method: 'success' or a type of error.</param>
		/// <returns>
		/// Converted parameters as protocol-neutral object 
		/// or null in case of failure (see result).
		/// </returns>
		protected override CloseRequestParameters ConvertCloseRequestParameters(
			CloseRequestParameters parameters, ConnectionHandle handle, 
			ref object rememberMe, out CoDIAException result)
		{
			LogTrace.Method.Enter(this, "ConvertCloseRequestParameters", parameters, handle, rememberMe);

			string commReference;
            // An unmapped handle means the connection was never opened successfully or was already
            // closed, aborted or torn down by the broker. It is reported as already closed,
            // without calling the document manager.
            if (!_handleToCommunicationReference.TryGetValue(handle, out commReference))
            {
                Log.Warn(this, string.Concat("CloseRequest: commReference not found for this connection handle: ", 
                    (handle == null ? "<null>" : handle.ToString())));
                result = new CannotCloseConnectionException("Cannot close connection. Connection already closed.");
                LogTrace.Method.TerminateAbnormal(this, "ConvertCloseRequestParameters",
                    "Cannot close connection. Connection already closed.", result);
                return null;
            }

			// create the actual FDT XML document (the one to be proxied)
			XmlDocument protRequest = null;
			try
			{
				// The close document is addressed by the communication reference assigned when the
				// connection was opened.
				protRequest = _docMgr.CreateDocument(parameters, commReference, out result);
			}
			catch (Exception ex)
			{
				Log.Error(this, "Error during creation of CloseRequest FDT XML document!", ex);
				result = new CannotCloseConnectionException(
					"Error during creation of CloseRequest FDT XML document!", ex);
			}
			if (!result.IsSuccess())
			{
				LogTrace.Method.TerminateAbnormal(this, "ConvertCloseRequestParameters", 
					"CreateDocument() failed", result);
				return null;
			}

			string protRequestString = XmlDocumentFormatter.Format(protRequest);

            if (Log.IsEnabledFor.Debug(this))
                Log.Debug(this, string.Format("CloseRequest: Remove connection Handle: {0}", 
                    (handle == null ? "<null>" : handle.ToString())));
            // The mapping is removed only after the close document was built. If creation fails,
            // the handle stays mapped and the connection can still be closed or aborted later.
            _handleToCommunicationReference.Remove(handle);

			// wrap the CloseConnectionRequest XML document into protocol-neutral format
			CloseRequestParameters cdiaParams = 
				new FdtCloseRequestParameters(protRequestString);

			LogTrace.Method.TerminateNormally(this, "ConvertCloseRequestParameters", 
				cdiaParams, result, rememberMe);
			return cdiaParams;
		}


		/// <summary>
		/// Converts and checks the CloseConnection response which is passed in the protocolResponse argument.
		/// The translated response is returned as a CoDIA class and in addition (preferred) as XML document.
		/// The XML document has to be parsed into an arbitrary CoDIA class and returned through the 
		/// rememberMe return value argument.
		/// </summary>
		/// <remarks>
		/// Specific for FDT protocol proxy:
		/// 1) create FDT CloseResponse XML document (proxied) using document manager
		/// 2) wrap proxied FDT XML document into CoDIA standard 'CloseResponseParameters'
		/// </remarks>
		/// <param name="relatedRequest">Protocol specific CloseConnection request which originally initiated 
		/// this response. Not used in this method implementation.</param>
		/// <param name="parameters">Protocol specific CloseConnectionResponse parameters.</param>
		/// <param name="handle">The related connection handle. Necessary when 
		/// creating a stateless CloseConnection response.</param>
		/// <param name="rememberMe">Argument returned by <see cref="ConvertCloseConnectionParameters"/>.
		/// Not used in this method.</param>
		/// <param name="result">Result of the method: 'success' or a type of error.</param>
		/// <returns>
		/// Converted parameters as protocol-neutral object 
		/// or null in case of failure (see result).
		/// </returns>
		protected override CloseResponseParameters ConvertCloseResponseParameters(
			CloseRequestParameters relatedRequest, CloseResponseParameters parameters,
			ConnectionHandle handle, object rememberMe, ref CoDIAException result)
		{
			LogTrace.Method.Enter(this, "ConvertCloseResponseParameters", parameters, handle, rememberMe, result);

			CloseResponseParameters cdiaParams;
			// Mirrors the open response: no parameters means a failed request, and an error reply
			// is built from the request and handle.
			if (parameters == null)
			{
				DbC.Assert(this, !result.IsSuccess(),
					"Execution cannot be successful when no parameters are returned.");
				cdiaParams = CreateErrorResponseForCloseConnectionRequestError(
					result, relatedRequest, handle);
			}
			else
			{
                TranslatedCloseResponseParameters protParams = 
					parameters as TranslatedCloseResponseParameters;
				DbC.Require(this, (protParams != null),
					"'parameters' are not of type 'TranslatedCloseResponseParameters'!");
				if (result.IsSuccess())
					DbC.Assert(this, (protParams.XmlDocument != null), 
						"Successful result but XML document is missing!");

				// convert the FDT CloseConnectionResponse XML document 
				// of type 'TranslatedCloseResponseParameters'
				// to CoDIA standard 'CloseResponseParameters'
				try
				{
                    cdiaParams =
                        _docMgr.ConvertCloseResponseParameters(ref result, protParams.XmlDocument,
                            relatedRequest);
				}
				catch (Exception ex)
				{
					// The raw document is appended to the log when present, so the failing input
					// can be inspected.
					Log.Error(this, "Error during conversion of CloseResponse FDT XML document!" +
						(protParams.XmlDocument != null ?
						System.Environment.NewLine + protParams.XmlDocument.InnerXml : ""), ex);
					result = new CannotCloseConnectionException(
						"Error during conversion of CloseResponse FDT XML document!", ex);
					cdiaParams = CreateErrorResponseForCloseConnectionRequestError(
						result, relatedRequest, handle);
				}
			} // end else for 'if (parameters == null)'

			LogTrace.Method.TerminateNormally(this, "ConvertCloseResponseParameters", cdiaParams, result);
			return cdiaParams;
		}

		#endregion

		#region AbortConnection protocol: method overrides

		/// <summary>
		/// Converts and checks the AbortConnection request which is passed in the protocolRequest argument.
		/// The translated request is returned as a CoDIA class and in addition (preferred) as XML document.
		/// The XML document has to be parsed into an arbitrary CoDIA class and returned through the 
		/// rememberMe return value argument.
		/// </summary>
		/// <remarks>
		/// Specific for FDT protocol proxy:
		/// 1) create FDT AbortRequest XML document (proxied) using document manager
		/// 2) wrap proxied FDT XML document into CoDIA standard 'AbortRequestParameters'
		/// </remarks>
		/// <param name="parameters">Protocol specific AbortConnectionRequest parameters.</param>
		/// <param name="handle">The connection handle to be used with this request.</param>
		/// <param name="result">Result of the method: 'success' or a type of error.</param>
		/// <returns>
		/// Converted parameters as protocol-neutral object 
		/// or null in case of failure (see result).
		/// </returns>
		protected override AbortRequestParameters ConvertAbortRequestParameters(
			AbortRequestParameters parameters, ConnectionHandle handle, out CoDIAException result)
		{
            LogTrace.Method.Enter(this, "ConvertAbortRequestParameters", parameters, handle);

            string commReference;
            // Abort on an unmapped handle fails with a communication error rather than a close
            // error. The caller sees a generic communication failure.
            if (!_handleToCommunicationReference.TryGetValue(handle, out commReference))
            {
                Log.Warn(this, string.Concat("AbortRequest: commReference not found for this connection handle: ", 
                    (handle == null ? "<null>" : handle.ToString())));
                result = new CommunicationErrorException("Cannot abort connection. Connection already closed.");
                LogTrace.Method.TerminateAbnormal(this, "ConvertAbortRequestParameters",
                    "Cannot abort connection. Connection already closed.", result);
                return null;
            }

			// create the actual FDT XML document (the one to be proxied)
			XmlDocument protRequest = null;
			try
			{
                protRequest = _docMgr.CreateDocument(parameters, commReference, out result);
			}
			catch (Exception ex)
			{
				Log.Error(this, "Error during creation of AbortRequest FDT XML document!", ex);
				result = new CommunicationErrorException(
					"Error during creation of AbortRequest FDT XML document!", ex);
			}
			if (!result.IsSuccess())
			{
				LogTrace.Method.TerminateAbnormal(this, "ConvertAbortRequestParameters", 
					"CreateDocument() failed", result);
				return null;
			}

			string protRequestString = XmlDocumentFormatter.Format(protRequest);

            if (Log.IsEnabledFor.Debug(this))
                Log.Debug(this, string.Format("AbortRequest: Remove connection Handle: {0}", 
                    (handle == null ? "<null>" : handle.ToString())));
            // Same order as for close: the handle is unmapped only once the abort document exists.
            // A failed creation leaves the connection addressable.
            _handleToCommunicationReference.Remove(handle);

			// wrap the AbortConnectionRequest XML document into protocol-neutral format
			AbortRequestParameters cdiaParams = 
				new FdtAbortRequestParameters(protRequestString);

            LogTrace.Method.TerminateNormally(this, "ConvertAbortRequestParameters",
                cdiaParams, result);
			return cdiaParams;
		}


         /// <summary>
        /// Converts and checks the AbortConnection response which is passed in the protocolResponse argument.
        /// The translated response is returned as a CoDIA class and in addition (preferred) as XML document.
        /// The XML document has to be parsed into an arbitrary CoDIA class and returned through the 
        /// rememberMe return value argument.
        /// </summary>
        /// <remarks>
        /// Specific for FDT protocol proxy:
        /// 1) create FDT AbortResponse XML document (proxied) using document manager
        /// 2) wrap proxied FDT XML document into CoDIA standard 'AbortResponseParameters'
        /// </remarks>
        /// <param name="relatedAbortRequest">Protocol specific AbortConnection request which originally initiated 
        /// this response.</param>
        /// <param name="parameters">Protocol specific AbortConnectionResponse parameters.</param>
        /// <param name="handle">The related connection handle. Necessary when 
        /// creating a stateless AbortConnection response.</param>
        /// <param name="result">Result of the method: 'success' or a type of error.</param>
        /// <returns>
        /// Converted parameters as protocol-neutral object 
        /// or null in case of failure (see result).
        /// </returns>
        protected override AbortResponseParameters ConvertAbortResponseParameters(
            AbortRequestParameters relatedAbortRequest, AbortResponseParameters parameters, 
            ConnectionHandle handle, ref CoDIAException result)
        {
            LogTrace.Method.Enter(this, "ConvertAbortResponseParameters",
                parameters, handle, result);
            AbortResponseParameters cdiaParams;
            // convert the FDT ConnectionAbortResponse XML document 
            // to CoDIA standard 'AbortResponseParameters'
            try
            {
                // Only the related abort request is used. The response parameters and the incoming
                // result are not passed on, and the result is changed only when conversion throws.
                cdiaParams = _docMgr.ConvertAbortResponseParameters(relatedAbortRequest);
            }
            catch (Exception ex)
            {
                Log.Error(this, "Error during conversion of AbortResponse FDT XML document!", ex);
                result = new CommunicationErrorException(
                    "Error during conversion of AbortResponse FDT XML document!", ex);
                cdiaParams = CreateErrorResponseForAbortConnectionRequestError(result, 
                    relatedAbortRequest, handle);
            }

            LogTrace.Method.TerminateNormally(this, "ConvertAbortResponseParameters",
                cdiaParams, result);
            return cdiaParams;
        }



        /// <summary>
        /// Converts and checks the AbortConnection notification which is sent by FDT communication server
        /// to the client. The communication server has aborted the connection!
        /// </summary>
        /// <remarks>
        /// Specific for FDT protocol proxy:
        /// 1) parse proxied FDT AbortedNotification XML document using document manager
        /// 2) wrap proxied FDT XML document into CoDIA standard 'AbortResponseParameters'
        /// </remarks>
        /// <param name="parameters">AbortConnection response parameters. 
        /// These are null in this situation, because the transaction manager doesn't send this 
        /// types of parameters!</param>
        /// <param name="handle">The related connection handle. Stateless and statefull connection
        /// must be considered.</param>
        /// <returns>
        /// Converted parameters as protocol-neutral object or null
        /// if an error occurred.
        /// </returns>
        protected override AbortResponseParameters ConvertCommunicationAbortedNotification(
            AbortResponseParameters parameters, ConnectionHandle handle)
        {
            LogTrace.Method.Enter(this, "ConvertCommunicationAbortedNotification", parameters, handle);
            AbortResponseParameters cdiaParams = null;

            // Without a handle there is no mapping to look up or remove, and null is returned.
            if (handle != null)
            {
                string commReference;
                // When no mapping exists, commReference stays null and is still handed to the
                // document manager below.
                if (!_handleToCommunicationReference.TryGetValue(handle, out commReference))
                    Log.Warn(this, "CommunicationAbortedNotification: commReference not found for this connection handle: " + 
                        (handle == null ? "<null>" : handle.ToString()));

                // convert the FDT ConnectionAbortedNotification XML document 
                // to CoDIA standard 'AbortResponseParameters'
                try
                {
                    // The mapping is removed only when the conversion did not throw. After an
                    // exception, the handle stays mapped and null is returned.
                    cdiaParams = _docMgr.ConvertAbortedNotification(commReference);
                    _handleToCommunicationReference.Remove(handle);
                }
                catch (Exception ex)
                {
                    Log.Error(this, "Error during conversion of AbortedNotification FDT parameters!", ex);
                }
            }

            LogTrace.Method.TerminateNormally(this, "ConvertCommunicationAbortedNotification", cdiaParams);
            return cdiaParams;
        }

		#endregion

		#region TransactionProtocol: method overrides

		/// <summary>
		/// Converts and checks the TransactionsRequest request which is passed in the protocolRequest argument.
		/// The translated request is returned as a CoDIA class and in addition (preferred) as XML document.
		/// The XML document has to be parsed into an arbitrary CoDIA class and returned through the 
		/// rememberMe return value argument.
		/// </summary>
		/// <remarks>
		/// Specific for FDT protocol proxy:
		/// 1) create FDT TransactionRequest XML document using document manager
		/// 2) wrap proxied FDT XML document into CoDIA standard 'TransactionRequestParameters'
		/// </remarks>
		/// <param name="transactionRequests">Protocol specific Transaction request array.</param>
		/// <param name="handle">The connection handle to be used with this request. NULL in case of a ststless connection.</param>
		/// <param name="rememberMe">Used for passing arbitrary parsed document data between 
		/// <see cref="ConvertTransactionsParameters"/> and <see cref="ConvertTransactionsParametersBack"/>.
		/// Of no interested at the outside.</param>
		/// <param name="result">Result of the method: 'success' or a type of error.</param>
		/// <returns>Converted parameters as protocol-neutral object 
		/// or null in case of failure (see result).</returns>
		protected override TransactionRequestBase[] ConvertTransactionRequests(
			TransactionRequestBase[] transactionRequests, ConnectionHandle handle, 
			ref object rememberMe, out CoDIAException result)
		{
            LogTrace.Method.Enter(this, "ConvertTransactionsRequest", transactionRequests, 
                handle, rememberMe);

            string commReference;
            // Transactions need the communication reference assigned at open time. Without a
            // mapping, the whole request array fails before any document is built.
            if (!_handleToCommunicationReference.TryGetValue(handle, out commReference))
            {
                Log.Warn(this, string.Concat("TransactionRequest: commReference not found for this connection handle: ", 
                    (handle == null ? "<null>" : handle.ToString())));
                result = new CommunicationErrorException("Transaction request failed. Connection already closed.");
                LogTrace.Method.TerminateAbnormal(this, "ConvertTransactionsRequest",
                    "Transaction request failed. Connection already closed.", result);
                return null;
            }

		    // create the actual FDT XML documents (the ones to be proxied)
			string commRef;
			XmlDocument protRequest = null;
			// The wrapper also carries commRef, the per-transaction reference returned by the
			// document manager, next to the formatted document.
			FdtTransactionRequestParameters[] protParamsArray = 
				new FdtTransactionRequestParameters[transactionRequests.Length];
			// Each request gets its own document built on the same connection's communication
			// reference. The first failure discards all documents built so far and returns null.
			for (int i = 0; i < transactionRequests.Length; i++)
			{
				try
				{
                    protRequest = _docMgr.CreateDocument(transactionRequests[i], commReference, out commRef, out result);
				}
				catch (Exception ex)
				{
					Log.Error(this, "Error during creation of TransactionRequest FDT XML document!", ex);
					result = new CommunicationErrorException(
						"Error during creation of TransactionRequest FDT XML document!", ex);
				}
				if (!result.IsSuccess())
				{
					LogTrace.Method.TerminateAbnormal(this, "ConvertTransactionsRequest", 
						"CreateDocument() failed", result);
					return null;
				}

				string protRequestString = XmlDocumentFormatter.Format(protRequest);

				// wrap the TransactionRequest XML document into protocol-neutral format
				protParamsArray[i] = 
					new FdtTransactionRequestParameters(commRef, protRequestString);
			} // end for

			// Success is forced here because every failing iteration has already returned. An
			// empty request array therefore yields an empty result array with success.
			result = CoDIAException.Success;

			LogTrace.Method.TerminateNormally(this, "ConvertTransactionsRequest", 
				protParamsArray, result, rememberMe);
			return protParamsArray;
		}



		/// <summary>
		/// Converts and checks the TransactionsResponse response which is passed in the protocolResponse argument.
		/// The translated response is returned as a CoDIA class and in addition (preferred) as XML document.
		/// The XML document has to be parsed into an arbitrary CoDIA class and returned through the 
		/// rememberMe return value argument.
		/// </summary>
		/// <remarks>
		/// Specific for FDT protocol proxy:
		/// 1) delegate the 'TransactionRequestParameters' received with response to FDT comm client which
		/// creates the FDT TransactionRequest XML document (proxied and FDT enriched)
		/// 2) parse the XML document to FDT proxied XML TransactionResponse document using document manager
		/// 3) wrap proxied FDT XML document into CoDIA standard 'TransactionResponseParameters'
		/// </remarks>
		/// <param name="relatedTransactionRequests">Protocol specific Transaction request array which originally 
		/// initiated this response.</param>
		/// <param name="transactionResponses">Protocol specific Transaction response array.</param>
		/// <param name="handle">The related connection handle. Necessary when creating a stateless TransactionsResponse response.</param>
		/// <param name="rememberMe">Argument returned by <see cref="ConvertTransactionsParameters"/>.
		/// Not used in this method.</param>
		/// <param name="result">Result of the method: 'success' or a type of error.</param>
		/// <param name="abortConnection">The method returns false (and the result argument is set appropriate) 
		/// for a timeout during transaction execution (see <see cref="Errors.TransactionTimeout"/>).</param>
		/// <returns>
		/// Converted parameters as protocol-neutral object 
		/// or null in case of failure (see result).
		/// </returns>
		protected override TransactionResponseBase[] ConvertTransactionResponses(
			TransactionRequestBase[] relatedTransactionRequests, TransactionResponseBase[] transactionResponses, 
			ConnectionHandle handle, object rememberMe, ref CoDIAException result, out bool abortConnection)
		{
			LogTrace.Method.Enter(this, "ConvertTransactionsResponse",
                transactionResponses, handle, rememberMe, result);

			TransactionResponseBase[] cdiaParams = null;
			// init for the default case
			abortConnection = false;

			// Both null and an empty response array count as "nothing returned". This is only
			// legal with a failed result, and it yields an error response covering all requests.
			if (transactionResponses == null || transactionResponses.Length == 0)
			{
				DbC.Assert(this, !result.IsSuccess(),
					"Execution cannot be successful when no parameters are returned.");
				cdiaParams = CreateErrorResponseForTransactionRequestError(
					result, relatedTransactionRequests, handle, null);
			}
			else
			{
				// we don't run into this problem, because we send and retrieve only one transaction at a time
				DbC.Assert(this, (transactionResponses.Length == relatedTransactionRequests.Length),
					"Expected the same number of responses as requests are sent.");

				// The array is sized by the requests, not the responses. The assert above requires
				// both counts to be equal, so every index has a matching request.
				cdiaParams = new TransactionResponseBase[relatedTransactionRequests.Length];
				for (int i = 0; i < transactionResponses.Length; i++)
				{
					XmlDocument protResponse = null;
					CoDIAException transResult = null;

					if (transactionResponses[i] != null)
					{
						TranslatedTransactionResponseBase2 protParams = 
							transactionResponses[i] as TranslatedTransactionResponseBase2;
						DbC.Assert(this, (protParams != null), 
							"'transactionResponses[i]' is not of type 'TranslatedTransactionResponseBase2'!");

						protResponse = protParams.XmlDocument;
						transResult = protParams.TranslationResult;
					}
					else
						// overtake overall result
						transResult = result.Clone() as CoDIAException;
					// These asserts encode the chain of rules. A successful overall result
					// requires every translation to succeed, and a successful translation requires
					// an XML document. A null response entry inherits the overall result instead.
					if (result.IsSuccess())
						DbC.Assert(this, transResult.IsSuccess(), 
							"Successful overall result but translation result not successful!");
					if (transResult.IsSuccess())
						DbC.Assert(this, (protResponse != null), 
							"Successful overall result but XML document is missing!");

					// convert the FDT TransactionResponse XML document 
					// of type 'TranslatedTransactionResponse'
					// to CoDIA standard 'TransactionResponseParameters'
					try
					{
						// The overall result is passed by value and the per-transaction result by
						// ref. Only transResult can be changed here. The overall result is changed
						// afterwards: with several requests, a failing transaction is wrapped in a
						// new exception; with a single request, its own error becomes the overall
						// result.
						cdiaParams[i] = 
							_docMgr.ConvertTransactionResponse(result, ref transResult, 
							protResponse, relatedTransactionRequests[i], out abortConnection);
					}
					catch (Exception ex)
					{
                        Log.Error(this, "Error during conversion of TransactionResponse FDT XML document!" +
                            (protResponse != null ?
                            System.Environment.NewLine + protResponse.InnerXml : ""), ex);
                        result = new CommunicationErrorException(
							"Error during conversion of TransactionResponse FDT XML document!", ex);
						cdiaParams = CreateErrorResponseForTransactionRequestError(
							result, relatedTransactionRequests, handle, null);
						abortConnection = true;
						// After a conversion exception, the partly filled array is replaced by a
						// complete error array for all related requests. Leaving the loop early
						// keeps later entries from overwriting that array with per-transaction
						// results.
						break;
					}
					// convert overall result in case of an error
					if (result.IsSuccess() && !transResult.IsSuccess())
						if (relatedTransactionRequests.Length > 1)
							result = new CoDIAException(
								"At least one transaction failed during conversion of TransactionResponse FDT XML document!", 
								transResult);
						else
							// give only the error description for the only transaction
							result = transResult;
				} // end for
                // A conversion can ask for the connection to be aborted. That request is dropped
                // when the handle is no longer mapped, because the connection was already closed
                // or aborted and has no communication reference left to abort.
                if (abortConnection && !_handleToCommunicationReference.ContainsKey(handle))
                    abortConnection = false;
			} // end else for 'if (transactionResponses == null || transactionResponses.Length == 0)

			LogTrace.Method.TerminateNormally(this, "ConvertTransactionsResponse", 
				cdiaParams, result, abortConnection);
			return cdiaParams;
		}

		#endregion

		#region Error Handling: method overrides

		/// <summary>
		/// Creates an 'AbortResponse' object as reason for a generic connection error, 
		/// which has occurred in the Convert(Response|Request)Parameters methods.
		/// </summary>
		/// <remarks>
		/// Specific for FDT protocol proxy:
		/// Create an FDT 'ConnectionAbortResponse' XML document (proxied) 
		/// using document manager and wrap it 
		/// into a new instance of 'AbortResponseParameters'
		/// </remarks>
		/// <param name="handle">Connection handle which error occurred.</param>
		/// <returns>
		/// New instance of protocol neutral (cdia) 'AbortResponseParameters' 
		/// or null if an error occurred.
		/// </returns>
		protected override AbortResponseParameters CreateClientAbortResponseForGenericConnectionError(
			ConnectionHandle handle)
		{
            // only the document manager knows how to create such generic error documents
            return _docMgr.CreateClientAbortResponseForGenericConnectionError();
		}



		/// <summary>
		/// Creates a 'CloseRequest' object as reason for a generic connection error as it
		/// is detected by the broker. This method is used if the client has not send the
		/// close request but rather the broker decided autonomously to close the connection.
		/// </summary>
		/// <remarks>
		/// Specific for FDT protocol proxy:
		/// Create an FDT 'ConnectionCloseRequest' XML document (proxied) 
		/// using document manager and wrap it 
		/// into a new instance of 'CloseRequestParameters'
		/// </remarks>
		/// <param name="handle">Connection handle which error occurred.</param>
		/// <returns>
		/// New instance of protocol neutral (cdia) 'CloseRequestParameters'
		/// or null if an error occurred.
		/// </returns>
		protected override CloseRequestParameters CreateServerCloseRequestParametersForGenericConnectionError(
			ConnectionHandle handle)
		{
            LogTrace.Method.Enter(this, "CreateServerCloseRequestParametersForGenericConnectionError", handle);

            string commReference;
            // The broker may close a connection whose handle was already removed by a close, abort
            // or aborted notification. Null is then returned without building a document.
            if (!_handleToCommunicationReference.TryGetValue(handle, out commReference))
            {
                LogTrace.Method.TerminateAbnormal(this, "CreateServerCloseRequestParametersForGenericConnectionError",
                    "CloseRequestParametersForGenericConnectionError: commReference not found for this connection handle: " +
                    (handle == null ? "<null>" : handle.ToString()), null);
                return null;
            }

            if (Log.IsEnabledFor.Debug(this))
                Log.Debug(this, string.Format("OpenResponse: Adding new commReference / connection Handle: {0} / {1}",
                    commReference, (handle == null ? "<null>" : handle.ToString())));

            // only the document manager knows how to create such generic error documents
            XmlDocument xmlDoc = _docMgr.CreateServerCloseRequestParametersForGenericConnectionError(commReference);
            DbC.Assert(this, (xmlDoc != null), 
                "A valid close request document has to be returned!");

            // Removed after the document is built, because it needs the communication reference.
            // From here on, requests on this handle are treated as already closed.
            _handleToCommunicationReference.Remove(handle);

            string protRequestString = XmlDocumentFormatter.Format(xmlDoc);

            LogTrace.Method.TerminateNormally(this, "CreateServerCloseRequestParametersForGenericConnectionError", protRequestString);
			return new FdtCloseRequestParameters(protRequestString);
		}



		/// <summary>
		/// Creates an 'AbortResponse' object as reason for an error that has occurred in 
		/// the 'AbortConnectionRequest' execution.
		/// </summary>
		/// <remarks>
		/// Specific for FDT protocol proxy:
		/// Create an FDT 'ConnectionAbortResponse' XML document (proxied) 
		/// using document manager and wrap it 
		/// into a new instance of 'AbortResponseParameters'
		/// </remarks>
		/// <param name="requestError">The error which occurred in executing the AbortConnectionRequest.</param>
		/// <param name="abortParams">Received AbortConnectionRequest parameters which caused the error.</param>
		/// <returns>
		/// New instance of protocol neutral (cdia) 'AbortResponseParameters' 
		/// or null if an error occurred.
		/// </returns>
		protected override AbortResponseParameters CreateErrorResponseForAbortConnectionRequestError(
			CoDIAException requestError, AbortRequestParameters abortParams, 
            ConnectionHandle handle)
		{
			// only the document manager knows how to create such generic error documents
			return _docMgr.CreateErrorObjectForAbortConnectionRequestError(requestError, abortParams);
		}



		/// <summary>
		/// Creates a 'CloseResponse' object as reason for an error that has occurred in 
		/// the 'CloseConnectionRequest' execution.
		/// </summary>
		/// <remarks>
		/// Specific for FDT protocol proxy:
		/// Create an FDT 'ConnectionCloseResponse' XML document (proxied) 
		/// using document manager and wrap it 
		/// into a new instance of 'CloseResponseParameters'
		/// </remarks>
		/// <param name="requestError">The error which occurred in executing the CloseConnectionRequest.</param>
		/// <param name="closeParams">Received CloseConnectionRequest parameters which caused the error.</param>
		/// <returns>
		/// New instance of protocol neutral (cdia) 'CloseResponseParameters'
		/// or null if an error occurred.
		/// </returns>
		protected override CloseResponseParameters CreateErrorResponseForCloseConnectionRequestError(
			CoDIAException requestError, CloseRequestParameters closeParams, 
			ConnectionHandle handle)
		{
            // only the document manager knows how to create such generic error documents
            return _docMgr.CreateErrorObjectForCloseConnectionRequestError(requestError, closeParams);
		}


		
		/// <summary>
		/// Creates an 'OpenResponse' object as reason for an error that has occurred in 
		/// the 'OpenConnectionRequest' execution.
		/// </summary>
		/// <remarks>
		/// Specific for FDT protocol proxy:
		/// Create an FDT 'ConnectionOpenResponse' XML document (proxied) 
		/// using document manager and wrap it 
		/// into a new instance of 'OpenResponseParameters'
		/// </remarks>
		/// <param name="requestError">The error which occurred in executing the OpenConnectionRequest.</param>
		/// <param name="openParams">Received OpenConnectionRequest parameters which caused the error.</param>
		/// <returns>
		/// New instance of protocol neutral (cdia) 'OpenResponseParameters' 
		/// or null if an error occurred.
		/// </returns>
		protected override OpenResponseParameters CreateErrorResponseForOpenConnectionRequestError(
			CoDIAException requestError, OpenRequestParameters openParams)
		{
			// only the document manager knows how to create such generic error documents
			return _docMgr.CreateErrorObjectForOpenConnectionRequestError(requestError, openParams);
		}



		/// <summary>
		/// Creates a 'TransactionResponseParameters' object as reason for an error that 
		/// has occurred in the 'TransactionRequest' execution.
		/// </summary>
		/// <remarks>
		/// Specific for FDT protocol proxy:
		/// Create an FDT 'TransactionResponse' XML document (proxied) 
		/// using document manager and wrap it 
		/// into a new instance of 'TransactionResponseParameters'
		/// </remarks>
		/// <param name="requestError">The error which occurred in executing the TransactionRequest.</param>
		/// <param name="transactions">The corresponding TransactionRequest parameters of the error.</param>
		/// <param name="handle">The used statefull connection handle. NULL in case of 
		/// stateless connections.</param>
		/// <param name="lockKey">The transaction lock key to be given back to the
		/// client in case of transaction timeouts. NULL in other case.</param>
		/// <returns>New instance of protocol neutral (cdia) 'TransactionResponseParameters' array
		/// or null if an error occurred.</returns>
		protected override TransactionResponseBase[] CreateErrorResponseForTransactionRequestError(
			CoDIAException requestError, TransactionRequestBase[] transactions, 
			ConnectionHandle handle, string lockKey)
		{
			// only the document manager knows how to create such generic error documents
			return _docMgr.CreateErrorObjectForTransactionRequestError(requestError, transactions);
		}
		#endregion
	}

}

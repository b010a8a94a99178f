/*
 * Translates the generic open, close, abort and transaction parameters of a connection into FDT
 * XML requests and converts the XML answers back, leaving all document work to an
 * FdtCommDocumentManager. Outgoing documents are formatted to strings by XmlDocumentFormatter and
 * wrapped in FDT parameter objects. A map from connection handle to communication reference is
 * filled only when an open response converts with a successful result; close, abort and
 * transaction requests read it to address their documents, and close, abort, aborted notifications
 * and fail-on-error closes drop the entry. Errors the manager throws while converting responses
 * are caught and become result exceptions or log entries.
 */
using System;
using System.Xml;
using System.Xml.Schema;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Logging;
using PrireLin.Infrastructure.Helper;
using PrireLin.Services.Extensions.Fdt.Helper;
using BrinoLin.Services.Application.Communication;
using BrinoLin.Services.Application.Communication.CommunicationManagementService;
using PrireLin.Services.Application.Communication.TransactionManagementService;
using PrireLin.Services.Implementation.Application.Communication.TransactionManagementService;


namespace PrireLin.Services.Extensions.Fdt.Communication.TransactionManagementService
{
  public class ProtocolToFdtTransactionProxy : StatelessTransactionProxy
  {
    /// <summary>
    /// Builds every outgoing XML document and parses every incoming one; it also supplies the
    /// protocol id placed in open requests.
    /// </summary>
    protected FdtCommDocumentManager _docMgr;
    /// <summary>
    /// Keys are ConnectionHandle objects and values are communication reference strings.
    /// HybridDictionary returns null for a missing key, so a lookup before a successful open yields
    /// a null reference, which is passed to the document manager as it is; a null handle cannot be
    /// used as a key.
    /// </summary>
    protected System.Collections.Specialized.HybridDictionary _handleToCommunicationReference = new System.Collections.Specialized.HybridDictionary();

    /// <summary>
    /// sequenceDomain and supportTransactionArrays only configure the base class; docManager is
    /// stored without a check.
    /// </summary>
    public ProtocolToFdtTransactionProxy(string sequenceDomain, FdtCommDocumentManager docManager, bool supportTransactionArrays)
      : base(sequenceDomain, supportTransactionArrays)
    {
      _docMgr = docManager;
    }

    /// <summary>
    /// Builds the open-request document from the generic parameters, formats it to a string and
    /// wraps it, together with the original channel and the manager's protocol id, in an
    /// FdtOpenRequestParameters. rememberMe is logged but not changed.
    /// </summary>
    protected override BrinoLin.Services.Application.Communication.CommunicationManagementService.OpenRequestParameters ConvertOpenRequestParameters(BrinoLin.Services.Application.Communication.CommunicationManagementService.OpenRequestParameters parameters, 
		    ref object rememberMe)
    {
      LogTrace.Method.Enter(this, "ConvertOpenRequestParameters", parameters, rememberMe);

      // create document from parameters
      XmlDocument xmlDoc = _docMgr.CreateDocument(parameters);
      string fdtXmlOpenRequest = XmlDocumentFormatter.Format(xmlDoc);

      // now create fdt open request 
      BrinoLin.Services.Application.Communication.CommunicationManagementService.OpenRequestParameters fdtRequestParameters = new BrinoLin.Services.Implementation.Clients.Extension.Fdt.Communication.CommunicationManagementService.FdtOpenRequestParameters(parameters.Channel, fdtXmlOpenRequest, _docMgr.ProtocolId);

      LogTrace.Method.TerminateNormally(this,"ConvertOpenRequestParameters",
                                    fdtRequestParameters,
                                    rememberMe);
      return fdtRequestParameters;
    }


    /// <summary>
    /// With parameters present, their XML is converted, and only if result is still successful is
    /// the communication reference stored for the handle; if the conversion throws, result becomes
    /// a CannotOpenConnectionException wrapping the error. With no parameters, a successful result
    /// is replaced by a CannotOpenConnectionException built from it, while a failed result is kept
    /// and null is returned.
    /// </summary>
    protected override BrinoLin.Services.Application.Communication.CommunicationManagementService.OpenResponseParameters ConvertOpenResponseParameters(
        OpenRequestParameters relatedRequest, 
        OpenResponseParameters parameters,
        ConnectionHandle handle, 
        object rememberMe, 
        ref BrinoLin.Infrastructure.Exceptions.CoDIAException result)
    {
      LogTrace.Method.Enter(this,"ConvertOpenResponseParameters",
                                    parameters, 
                                    handle, 
                                    rememberMe, 
                                    result);

      OpenResponseParameters amsOpenResponse = null;

      if (parameters != null)
      {
        TranslatedOpenResponseParameters transParameters = parameters as TranslatedOpenResponseParameters;
				// This check sits before the try, so a failure here is not turned into an open
				// error below.
				DbC.Require(this, transParameters != null, "OpenResponseParameters have wrong type");
        try
        {
          string commRef;
          amsOpenResponse = _docMgr.ConvertOpenResponseParameters(transParameters.XmlDocument, out commRef, relatedRequest);
          // A failed result leaves the handle unmapped, so later close, abort and transaction
          // documents for it get a null reference.
          if (result.IsSuccess())
            _handleToCommunicationReference[handle] = commRef;
        }
        catch (Exception exc)
        {
          // If the document manager threw, the returned response stays null.
          result = new CannotOpenConnectionException("Exception while converting open response", exc);
        }
      }
      else if (result.IsSuccess())
        result = new CannotOpenConnectionException(result);


      LogTrace.Method.TerminateNormally(this, "ConvertOpenResponseParameters", 
                                    amsOpenResponse,
                                    result);
      return amsOpenResponse;
    }

    /// <summary>
    /// Reads the handle's communication reference, builds and formats the close document with it,
    /// and removes the mapping before returning the wrapped FdtCloseRequestParameters, so after
    /// this call the handle no longer resolves, whatever the close later yields.
    /// </summary>
    protected override BrinoLin.Services.Application.Communication.CommunicationManagementService.CloseRequestParameters ConvertCloseRequestParameters(
      CloseRequestParameters parameters,
      ConnectionHandle handle, 
      ref object rememberMe)
    {
      LogTrace.Method.Enter(this,"ConvertCloseRequestParameters", 
                                    parameters, 
                                    handle, 
                                    rememberMe);

      // retrieve communication reference
      string commRef = _handleToCommunicationReference[handle ] as string;

      // create document from parameters
      XmlDocument xmlDoc = _docMgr.CreateDocument(parameters, commRef);
      string fdtXmlCloseRequest = XmlDocumentFormatter.Format(xmlDoc);

      // remove the reference mapping
      if (_handleToCommunicationReference.Contains(handle))
        _handleToCommunicationReference.Remove(handle);

      // now create fdt transaction requests 
      BrinoLin.Services.Application.Communication.CommunicationManagementService.CloseRequestParameters fdtCloseRequest = new BrinoLin.Services.Implementation.Clients.Extension.Fdt.Communication.CommunicationManagementService.FdtCloseRequestParameters(fdtXmlCloseRequest);

      LogTrace.Method.TerminateNormally(this,"ConvertCloseRequestParameters",
                                    fdtCloseRequest, 
                                    rememberMe);
      return fdtCloseRequest;
    }

    /// <summary>
    /// Translated parameters that carry XML are converted against the original close request, and
    /// an exception there becomes a CannotCloseConnectionException in result. Translated parameters
    /// without XML return null and leave result as it is. Missing parameters turn a successful
    /// result into a close error built from it.
    /// </summary>
    protected override BrinoLin.Services.Application.Communication.CommunicationManagementService.CloseResponseParameters ConvertCloseResponseParameters(
        CloseRequestParameters relatedRequest, 
        CloseResponseParameters parameters,
        ConnectionHandle handle, 
        object rememberMe, 
        ref BrinoLin.Infrastructure.Exceptions.CoDIAException result)
    {
      LogTrace.Method.Enter(this,"ConvertCloseResponseParameters",
                                    parameters,
                                    handle, 
                                    rememberMe, 
                                    result);

      CloseResponseParameters convertedCloseResponse = null;

      if (parameters != null)
      {
        TranslatedCloseResponseParameters transParameters = parameters as TranslatedCloseResponseParameters;
				DbC.Require(this, transParameters != null, "CloseResponseParameters have wrong type");

        if (transParameters.XmlDocument != null)
        {
          try
          {
            convertedCloseResponse = _docMgr.ConvertCloseResponseParameters(transParameters.XmlDocument, relatedRequest);
          }
          catch (Exception exc)
          {
            result = new CannotCloseConnectionException("Exception while converting close response", exc);
          }
        }
      }
      else if (result.IsSuccess())
        result = new CannotCloseConnectionException(result);

      LogTrace.Method.TerminateNormally(this,"ConvertCloseResponseParameters", 
                                    convertedCloseResponse,
                                    result);
      return convertedCloseResponse;
    }

    /// <summary>
    /// Follows the close request: the reference is read, put into the abort document and the
    /// handle's mapping removed, so an abort also ends the mapping. The returned
    /// FdtAbortRequestParameters carries only the formatted XML.
    /// </summary>
    protected override BrinoLin.Services.Application.Communication.CommunicationManagementService.AbortRequestParameters ConvertAbortRequestParameters(
      AbortRequestParameters parameters,
      ConnectionHandle handle)
    {
      LogTrace.Method.Enter(this,"ConvertAbortRequestParameters",
                                    parameters, 
                                    handle);
      // retrieve communication reference
      string commRef = _handleToCommunicationReference[handle ] as string;

      // create document from parameters
      XmlDocument xmlDoc = _docMgr.CreateDocument(parameters, commRef);
      string fdtXmlAbortRequest = XmlDocumentFormatter.Format(xmlDoc);

      // remove the reference mapping
      if (_handleToCommunicationReference.Contains(handle))
        _handleToCommunicationReference.Remove(handle);

      // now create fdt transaction requests 
      BrinoLin.Services.Application.Communication.CommunicationManagementService.AbortRequestParameters fdtAbortRequest = new BrinoLin.Services.Implementation.Clients.Extension.Fdt.Communication.CommunicationManagementService.FdtAbortRequestParameters(fdtXmlAbortRequest);

      LogTrace.Method.TerminateNormally(this,"ConvertAbortRequestParameters",
                                    fdtAbortRequest);
      return fdtAbortRequest;
    }


    /// <summary>
    /// Reports no error through a result: an exception from the manager is logged as a warning, and
    /// both that case and a null from the manager fall back to an empty AbortResponseParameters, so
    /// the return value is never null.
    /// </summary>
    protected override BrinoLin.Services.Application.Communication.CommunicationManagementService.AbortResponseParameters ConvertAbortResponseParameters(
      AbortRequestParameters relatedRequest,
      AbortResponseParameters parameters,
      ConnectionHandle handle)
    {
      LogTrace.Method.Enter(this,"ConvertAbortResponseParameters",
                                    parameters,
                                    handle);

      AbortResponseParameters convertedAbortResponse = null;
      try
      {
        convertedAbortResponse = _docMgr.ConvertAbortResponseParameters(relatedRequest);
      }
      catch (Exception exc)
      {
        Log.Warn(this, "Exception while converting abort response.", exc);
        // Reset so the null check below treats a failure the same as a null result.
        convertedAbortResponse = null;
      }
      if (convertedAbortResponse == null)
        convertedAbortResponse = new AbortResponseParameters();

      LogTrace.Method.TerminateNormally(this,"ConvertAbortResponseParameters", 
                                    convertedAbortResponse);
      return convertedAbortResponse;
    }



    /// <summary>
    /// A null handle returns null with no lookup, since the dictionary rejects a null key.
    /// Otherwise the manager builds the notification from the handle and its reference, which is
    /// null if no open succeeded, and the mapping is removed only after that call returns; on an
    /// exception the error is logged, the entry stays and null is returned.
    /// </summary>
    protected override BrinoLin.Services.Application.Communication.CommunicationManagementService.AbortResponseParameters ConvertCommunicationAbortedNotification(
      AbortResponseParameters parameters,
      ConnectionHandle handle)
    {
      LogTrace.Method.Enter(this,"ConvertCommunicationAbortedNotification",
                                    parameters,
                                    handle);
      
      AbortResponseParameters convertedNotification = null;
      if (handle != null)
      {
        string commRef = _handleToCommunicationReference[handle] as string;
        try
        {
          convertedNotification = _docMgr.ConvertAbortedNotification(handle, commRef);
          _handleToCommunicationReference.Remove(handle);
        }
        catch (Exception exc)
        {
          Log.Error(this,"Exception while converting close response", exc);
        }
      }
      LogTrace.Method.TerminateNormally(this,"ConvertCommunicationAbortedNotification",
                                    convertedNotification);
      return convertedNotification ;
    }


    /// <summary>
    /// Combines all requests, however many there are, into one FDT document addressed with the
    /// handle's communication reference, and returns a one-element array holding that document and
    /// the transaction identifier the manager reports through its out parameter.
    /// </summary>
    protected override PrireLin.Services.Application.Communication.TransactionManagementService.TransactionRequestBase[] ConvertTransactionsRequest(TransactionRequestBase[] transactionRequests, 
		ConnectionHandle handle, 
		ref object rememberMe)
    {
      LogTrace.Method.Enter(this,"ConvertTransactionsRequest",
                              transactionRequests, 
                              handle);

      // Read back in ConvertTransactionsResponse as a TransactionRequestBase array; the as cast
      // there gives null if some other object arrives.
      rememberMe = transactionRequests;

      // retrieve communication reference
      string commRef = _handleToCommunicationReference[handle] as string;

      // create document from requests
      string transactionIdentifier;
      XmlDocument doc = _docMgr.CreateDocument(transactionRequests, commRef, out transactionIdentifier);
      string fdtRequest = XmlDocumentFormatter.Format(doc);

      // now create fdt transaction requests 
      PrireLin.Services.Application.Communication.TransactionManagementService.TransactionRequestBase[] fdtTransactionRequests = new BrinoLin.Services.Implementation.Clients.Extension.Fdt.Communication.TransactionManagementService.FdtTransactionRequestParameters[] { new BrinoLin.Services.Implementation.Clients.Extension.Fdt.Communication.TransactionManagementService.FdtTransactionRequestParameters(transactionIdentifier, fdtRequest) };

      LogTrace.Method.TerminateNormally(this,"ConvertTransactionsRequest",
                                    fdtTransactionRequests, 
                                    rememberMe);
      return fdtTransactionRequests;
    }

    /// <summary>
    /// Expects exactly one response, matching the single combined request document. Its XML, or
    /// null when the element is not a TranslatedTransactionResponseBase, is split back into
    /// responses by the manager, which may also change result and ask for the connection to be
    /// aborted. A conversion exception becomes a CommunicationErrorException in result; with no
    /// responses at all, a successful result is replaced by one built from it.
    /// </summary>
    protected override PrireLin.Services.Application.Communication.TransactionManagementService.TransactionResponseBase[] ConvertTransactionsResponse(TransactionResponseBase[] transactionResponses, 
      ConnectionHandle handle, 
      object rememberMe, 
      ref BrinoLin.Infrastructure.Exceptions.CoDIAException result, 
      out bool abortConnection)
    {
      LogTrace.Method.Enter(this,"ConvertTransactionsResponse",
                                    transactionResponses,
                                    handle,
									rememberMe);
      TransactionResponseBase[] responses = null;
      // Set first so the out parameter has a value on every path, including when no responses
      // arrive.
      abortConnection = false;

      if (transactionResponses != null)
      {
        TransactionRequestBase[] requests = rememberMe as TransactionRequestBase[];

				DbC.Require(this, transactionResponses.Length == 1, "Can only handle 1 transaction response per call");
        TranslatedTransactionResponseBase fdtTransactionResponse = transactionResponses[0] as TranslatedTransactionResponseBase;
				// A null element is accepted only when result already reports a failure.
				DbC.Require(this, !result.IsSuccess() || transactionResponses[0] != null,"TransactionResponse is missing");

        XmlDocument doc = null;
        if (fdtTransactionResponse != null)
          doc = fdtTransactionResponse.XmlDocument;

        try
        {
          responses = _docMgr.ConvertTransactionResponses(doc, requests, ref result, out abortConnection);

        }
        catch (Exception exc)
        {
          result = new BrinoLin.Services.Application.Communication.TransactionManagementService.CommunicationErrorException("Exception while converting transaction responses", exc);
        }
        // An abort is requested only for a handle that still has a communication reference; one
        // that never opened successfully, or was already closed or aborted, gets none.
        if ( abortConnection && !_handleToCommunicationReference.Contains(handle) )
        {
          abortConnection = false;
        }
      }
      else if (result.IsSuccess())
        result = new BrinoLin.Services.Application.Communication.TransactionManagementService.CommunicationErrorException(result);
      LogTrace.Method.TerminateNormally(this,"ConvertTransactionsResponse", 
                                    responses,
                                    result);
      return responses;
    }

    /// <summary>
    /// The handle is not used; the manager builds the abort response on its own.
    /// </summary>
    protected override BrinoLin.Services.Application.Communication.CommunicationManagementService.AbortResponseParameters FailOnErrorCreateAbortResponseParameters(ConnectionHandle handle)
    {
      return _docMgr.FailOnErrorCreateAbortResponseParameters();
    }

    /// <summary>
    /// Builds a close document for the handle's reference and removes the mapping without checking
    /// for it first; Remove leaves the dictionary unchanged for a key it does not hold.
    /// </summary>
    protected override BrinoLin.Services.Application.Communication.CommunicationManagementService.CloseRequestParameters FailOnErrorCreateCloseRequestParameters(ConnectionHandle handle)
    {
      // retrieve communication reference
      string commRef = _handleToCommunicationReference[handle ] as string;

      XmlDocument xmlDoc = _docMgr.FailOnErrorCreateCloseRequestParameters(commRef);
      _handleToCommunicationReference.Remove(handle);

      string fdtXmlCloseRequest = XmlDocumentFormatter.Format(xmlDoc);

      BrinoLin.Services.Application.Communication.CommunicationManagementService.CloseRequestParameters closeRequestParameters = new BrinoLin.Services.Implementation.Clients.Extension.Fdt.Communication.CommunicationManagementService.FdtCloseRequestParameters(fdtXmlCloseRequest);

      return closeRequestParameters;
    }
  }
}

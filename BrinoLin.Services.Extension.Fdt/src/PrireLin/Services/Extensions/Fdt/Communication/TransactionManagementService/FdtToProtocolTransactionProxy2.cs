/*
 * Translates connection and transaction traffic between FDT XML documents and protocol-side
 * parameter objects, as overrides of the base transaction proxy's conversion hooks. Each request
 * hook unwraps a Translated* parameter object and hands its XML to the document manager. Each
 * response hook asks the manager to build an XML document, formats it to text and wraps it in an
 * FdtComm* parameter object. Header ids travel from a request hook to its response hook through
 * rememberMe. Two dictionaries keyed by connection handle hold the communication reference and DTM
 * channel from a successful open until a successful close, an abort response or an aborted
 * notification.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Xml;

using BrinoLin.Infrastructure.Configuration;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Infrastructure.Logging;
using BrinoLin.Infrastructure.Reflection;
using BrinoLin.Infrastructure.Threading;

using FDT;

using BrinoLin.Services.Application.Communication;
using BrinoLin.Services.Application.Communication.CommunicationManagementService;
using BrinoLin.Services.Application.HostContext;
using BrinoLin.Services.Extension.Fdt.Topology;
using BrinoLin.Services.Implementation.Application.Communication;


using BrinoLin.Services.Application.Communication.TransactionManagementService;

using BrinoLin.Services.Implementation.Clients.Extension.Fdt.Communication.CommunicationManagementService;
using BrinoLin.Services.Implementation.Clients.Extension.Fdt.Communication.TransactionManagementService;

using PrireLin.Infrastructure.Helper;
using PrireLin.Services.Implementation.Application.Communication.TransactionManagementService;

using TransactionRequestBase = PrireLin.Services.Application.Communication.TransactionManagementService.TransactionRequestBase;
using TransactionResponseBase = PrireLin.Services.Application.Communication.TransactionManagementService.TransactionResponseBase;

namespace PrireLin.Services.Extensions.Fdt.Communication.TransactionManagementService
{
  public class FdtToProtocolTransactionProxy2 : StatelessTransactionProxy2
  {
    #region Fields    
    /// <summary>
    /// Builds and parses the FDT XML documents; every conversion and error-response method
    /// delegates to it, and it is supplied once through the constructor.
    /// </summary>
    private readonly FdtCommDocumentManager2 _docMgr;
    /// <summary>
    /// Communication reference created for a connection when its open response succeeds; it is the
    /// open response's header id and is removed again on close, abort or aborted notification.
    /// </summary>
    private readonly Dictionary<ConnectionHandle, Guid> _handleToCommunicationReference = new Dictionary<ConnectionHandle, Guid>();
    /// <summary>
    /// DTM channel of the originating open request, kept under the same handle as the communication
    /// reference; the two dictionaries are always added to and removed from together, so a key in
    /// one is a key in the other.
    /// </summary>
    private readonly Dictionary<ConnectionHandle, DtmChannel> _handleToDtmChannel = new Dictionary<ConnectionHandle, DtmChannel>();
    #endregion Fields

    #region Init/Dispose/ServiceMode-Switches

    /// <summary>
    /// The sequence domain is passed unchanged to the base proxy, and the document manager is kept
    /// for the object's lifetime.
    /// </summary>
    public FdtToProtocolTransactionProxy2(string sequenceDomain, FdtCommDocumentManager2 docManager)
      : base(sequenceDomain)
    {
      _docMgr = docManager;
    }

    #endregion Init/Dispose/ServiceMode-Switches

    #region CommunicationManagementService

    #region Converting

    /// <summary>
    /// Turns an incoming FDT open request into protocol open parameters; the parameters must be
    /// TranslatedOpenRequestParameters, whose DTM channel and XML document both go to the document
    /// manager, and rememberMe is left untouched.
    /// </summary>
    protected override OpenRequestParameters ConvertOpenRequestParameters(
      OpenRequestParameters parameters,
      ref object rememberMe,
      out CoDIAException result)
    {
      LogTrace.Method.Enter(this, MethodBase.GetCurrentMethod().Name, parameters, rememberMe);

      DbC.RequireParameterNotNull(this, parameters);

      TranslatedOpenRequestParameters fdtParameters = parameters as TranslatedOpenRequestParameters;
      DbC.Require(this, fdtParameters != null, "OpenRequestParameters have invalid type");

      OpenRequestParameters convertedParameters;
      try
      {
        // The manager sets result itself on a normal return; an exception instead yields a
        // CannotOpenConnectionException and a null return.
        convertedParameters = _docMgr.ConvertOpenRequestParameters(fdtParameters.DtmChannel,
                                                                   fdtParameters.XmlDocument,
                                                                   out result);
      }
      catch (Exception ex)
      {
        // The raw request XML is appended to the log entry only when a document is present.
        Log.Error(this, "Error during conversion of OpenRequest FDT XML document!" +
                        (fdtParameters.XmlDocument != null ? Environment.NewLine + fdtParameters.XmlDocument.InnerXml : ""), ex);
        result = new CannotOpenConnectionException("Error during conversion of OpenRequest FDT XML document!", ex);
        LogTrace.Method.TerminateAbnormal(this, MethodBase.GetCurrentMethod().Name, "ConvertOpenRequestParameters() failed", result);
        return null;
      }

      LogTrace.Method.TerminateNormally(this, MethodBase.GetCurrentMethod().Name, new object[] { result, convertedParameters, rememberMe });
      return convertedParameters;
    }

    /// <summary>
    /// Builds the FDT open response XML for a protocol open response and, on success, starts
    /// tracking the connection handle.
    /// </summary>
    protected override OpenResponseParameters ConvertOpenResponseParameters(
      OpenRequestParameters relatedRequest,
      OpenResponseParameters parameters,
      ConnectionHandle handle,
      object rememberMe,
      ref CoDIAException result)
    {
      LogTrace.Method.Enter(this, MethodBase.GetCurrentMethod().Name, parameters, handle, rememberMe, result);

      // the Communication Reference is used for the header id
      Guid commReference = Guid.NewGuid();

      XmlDocument doc = null;
      try
      {
        // The fresh reference is written into the document as its header id; if creation throws,
        // the error path builds an error document whose response carries Guid.Empty instead of
        // this reference.
        doc = _docMgr.CreateDocument(ref result, parameters, commReference.ToString(), relatedRequest);
      }
      catch (Exception ex)
      {
        Log.Error(this, "Error during creation of OpenResponse FDT XML document!", ex);
        result = new CannotOpenConnectionException("Error during creation of OpenResponse FDT XML document!", ex);
        LogTrace.Method.TerminateAbnormal(this, MethodBase.GetCurrentMethod().Name, "CreateDocument() failed", result);
        return CreateErrorResponseForOpenConnectionRequestError(result, relatedRequest);
      }
      
      DbC.Assert(this, doc != null, "Document must not be null! A Document has to be passed as FDT response!");

      // Only a successful open registers the handle; a failed open still returns a response
      // carrying the new reference, but nothing is stored for it. Dictionary.Add throws
      // ArgumentException if the handle is already registered.
      if (result.IsSuccess())
      {
        if (Log.IsEnabledFor.Debug(this))
        {
          Log.Debug(this, string.Format("OpenResponse: Adding new commReference / connection Handle: {0} / {1}", commReference, handle == null ? "<null>" : handle.ToString()));
        }

        _handleToCommunicationReference.Add(handle, commReference);
        // The channel is read from the related request, which is expected to be the
        // TranslatedOpenRequestParameters seen by the open request conversion.
        _handleToDtmChannel.Add(handle, (relatedRequest as TranslatedOpenRequestParameters).DtmChannel);
      }

      // The document is formatted to text, which travels with the reference in the returned
      // parameters whether result is a success or not.
      string xmlText = XmlDocumentFormatter.Format(doc);
      OpenResponseParameters convertedParameters = new FdtCommOpenResponseParameters(commReference, xmlText);

      LogTrace.Method.TerminateNormally(this, MethodBase.GetCurrentMethod().Name, new object[] { convertedParameters, result });
      return convertedParameters;
    }

    /// <summary>
    /// Unwraps a close request and parses its XML; the header id found in the document is handed to
    /// the close response conversion through rememberMe as a string.
    /// </summary>
    protected override CloseRequestParameters ConvertCloseRequestParameters(
      CloseRequestParameters parameters,
      ConnectionHandle handle,
      ref object rememberMe,
      out CoDIAException result)
    {
      LogTrace.Method.Enter(this, MethodBase.GetCurrentMethod().Name, parameters, handle, rememberMe);

      DbC.RequireParameterNotNull(this, parameters);
      // An unknown handle is only warned about; conversion still proceeds.
      if (!_handleToCommunicationReference.ContainsKey(handle))
      {
        Log.Warn(this, "CloseRequest: commReference not found for this connection handle: " + (handle == null ? "<null>" : handle.ToString()));
      }

      TranslatedCloseRequestParameters fdtParameters = parameters as TranslatedCloseRequestParameters;
      DbC.Require(this, fdtParameters != null, "CloseRequestParameters have invalid type");

      CloseRequestParameters convertedParameters = null;
      try
      {
        string headerId;
        convertedParameters = _docMgr.ConvertCloseRequestParameters(fdtParameters.XmlDocument, out headerId, out result);
        rememberMe = headerId;
      }
      catch (Exception ex)
      {
        Log.Error(this, "Error during conversion of CloseRequest FDT XML document!" +
                        (fdtParameters.XmlDocument != null ? Environment.NewLine + fdtParameters.XmlDocument.InnerXml : ""), ex);
        result = new CannotCloseConnectionException("Error during conversion of CloseRequest FDT XML document!", ex);
        LogTrace.Method.TerminateAbnormal(this, MethodBase.GetCurrentMethod().Name, "ConvertCloseRequestParameters() failed", result);
        // On an exception, rememberMe keeps its previous value and null is returned with a
        // CannotCloseConnectionException in result.
        return null;
      }

      LogTrace.Method.TerminateNormally(this, MethodBase.GetCurrentMethod().Name, new object[] { convertedParameters, result, rememberMe });
      return convertedParameters;
    }

    /// <summary>
    /// Builds the close response XML using the header id stored by the close request conversion,
    /// and drops the handle's tracking entries when the close succeeds.
    /// </summary>
    protected override CloseResponseParameters ConvertCloseResponseParameters(
      CloseRequestParameters relatedRequest,
      CloseResponseParameters parameters,
      ConnectionHandle handle,
      object rememberMe,
      ref CoDIAException result)
    {
      LogTrace.Method.Enter(this, MethodBase.GetCurrentMethod().Name, parameters, handle, rememberMe, result);

      // rememberMe must be the header id string; it is later parsed with new Guid, which throws
      // FormatException if it is not in a Guid format.
      string headerId = rememberMe as string;
      DbC.RequireParameterNotNull(this, rememberMe);

      XmlDocument doc = null;
      try
      {
        doc = _docMgr.CreateDocument(ref result, parameters, headerId, relatedRequest);
      }
      catch (Exception ex)
      {
        Log.Error(this, "Error during creation of CloseResponse FDT XML document!", ex);
        result = new CannotCloseConnectionException("Error during creation of CloseResponse FDT XML document!", ex);
        LogTrace.Method.TerminateAbnormal(this, MethodBase.GetCurrentMethod().Name, "CreateDocument() failed", result);
        return CreateErrorResponseForCloseConnectionRequestError(result, relatedRequest, handle);
      }

      DbC.Assert(this, doc != null, "Document must not be null! A Document has to be passed as FDT response!");

      // A failed close leaves both entries in place, so the handle stays tracked for a later close
      // or abort.
      if (!_handleToCommunicationReference.ContainsKey(handle))
      {
        Log.Warn(this, "CloseResponse: commReference not found for this connection handle: " + (handle == null ? "<null>" : handle.ToString()));
      }
      else if (result.IsSuccess())
      {
        if (Log.IsEnabledFor.Debug(this))
        {
          Log.Debug(this, string.Format("CloseResponse: Remove connection Handle: {0}", handle == null ? "<null>" : handle.ToString()));
        }

        _handleToCommunicationReference.Remove(handle);
        _handleToDtmChannel.Remove(handle);
      }

      string xmlText = XmlDocumentFormatter.Format(doc);
      // The response echoes the request's header id as a Guid, while the error path above uses
      // Guid.Empty.
      CloseResponseParameters convertedParameters = new FdtCommCloseResponseParameters(new Guid(headerId), xmlText);

      LogTrace.Method.TerminateNormally(this, MethodBase.GetCurrentMethod().Name, new object[] { convertedParameters, result });
      return convertedParameters;
    }

    /// <summary>
    /// Unwraps an abort request and parses its XML; no header id is passed on, and the abort
    /// response takes its reference from the handle's tracked entry instead.
    /// </summary>
    protected override AbortRequestParameters ConvertAbortRequestParameters(
      AbortRequestParameters parameters,
      ConnectionHandle handle,
      out CoDIAException result)
    {
      LogTrace.Method.Enter(this, MethodBase.GetCurrentMethod().Name, parameters, handle);

      DbC.RequireParameterNotNull(this, parameters);

      TranslatedAbortRequestParameters fdtParameters = parameters as TranslatedAbortRequestParameters;
      DbC.Require(this, fdtParameters != null, "AbortRequestParameters have invalid type");

      if (!_handleToCommunicationReference.ContainsKey(handle))
      {
        Log.Warn(this, "AbortRequest: commReference not found for this connection handle: " + (handle == null ? "<null>" : handle.ToString()));
      }

      AbortRequestParameters convertedParameters;

      try
      {
        // An exception maps to CannotCloseConnectionException with a null return; a failure
        // reported without an exception still returns the manager's parameters and is only logged.
        convertedParameters = _docMgr.ConvertAbortRequestParameters(fdtParameters.XmlDocument, out result);
      }
      catch (Exception ex)
      {
        Log.Error(this, "Error during conversion of AbortRequest FDT XML document!" +
                        (fdtParameters.XmlDocument != null ? Environment.NewLine + fdtParameters.XmlDocument.InnerXml : ""), ex);
        result = new CannotCloseConnectionException("Error during conversion of AbortRequest FDT XML document!", ex);
        LogTrace.Method.TerminateAbnormal(this, MethodBase.GetCurrentMethod().Name, "ConvertAbortRequestParameters() failed", result);
        return null;
      }

      if (!result.IsSuccess())
      {
        Log.Error(this, "ConvertAbortRequestParameters returned an error! This results in an undefined state because the sender assumes that the connection is closed (there is no response to Abort()) but we cannot close it and still have it open!");
      }
      LogTrace.Method.TerminateNormally(this, MethodBase.GetCurrentMethod().Name, new object[] { convertedParameters, result });
      return convertedParameters;
    }

    /// <summary>
    /// Builds abort response parameters from the handle's tracked channel and reference and stops
    /// tracking the handle, whatever result holds; no XML document is created here.
    /// </summary>
    protected override AbortResponseParameters ConvertAbortResponseParameters(
      AbortRequestParameters relatedRequest,
      AbortResponseParameters parameters,
      ConnectionHandle handle,
      ref CoDIAException result)
    {
      LogTrace.Method.Enter(this, MethodBase.GetCurrentMethod().Name, parameters, handle, result);
      
      Guid commReference;
      DtmChannel channel = null;
      if (!_handleToCommunicationReference.TryGetValue(handle, out commReference))
      {
        Log.Warn(this, "AbortResponse: commReference not found for this connection handle: " + (handle == null ? "<null>" : handle.ToString()));
        // For an unknown handle, the response carries Guid.Empty and a null channel, the same
        // values as the abort error response.
        commReference = Guid.Empty;
      }
      else
      {
        // The indexer relies on both dictionaries sharing keys; it would throw
        // KeyNotFoundException if they ever diverged.
        channel = _handleToDtmChannel[handle];
        
        if (Log.IsEnabledFor.Debug(this))
        {
          Log.Debug(this, string.Format("AbortResponse: Remove connection Handle: {0}", handle == null ? "<null>" : handle.ToString()));
        }

        _handleToCommunicationReference.Remove(handle);
        _handleToDtmChannel.Remove(handle);
      }

      AbortResponseParameters convertedParameters = new FdtCommAbortResponseParameters(channel, commReference);

      LogTrace.Method.TerminateNormally(this, MethodBase.GetCurrentMethod().Name, convertedParameters);
      return convertedParameters;
    }

    /// <summary>
    /// Handles a connection aborted without a request: like the abort response, it releases the
    /// handle's entries and reports its channel and reference, but an unknown handle silently gets
    /// a null channel and the Guid.Empty that TryGetValue leaves.
    /// </summary>
    protected override AbortResponseParameters ConvertCommunicationAbortedNotification(
      AbortResponseParameters parameters,
      ConnectionHandle handle)
    {
      LogTrace.Method.Enter(this, MethodBase.GetCurrentMethod().Name, parameters, handle);
      
      DtmChannel channel = null;
      Guid commReference = Guid.Empty;
      if (_handleToCommunicationReference.TryGetValue(handle, out commReference))
      {
        channel = _handleToDtmChannel[handle];
        
        if (Log.IsEnabledFor.Debug(this))
        {
          Log.Debug(this, string.Format("AbortedNotification: Remove connection Handle: {0}", handle == null ? "<null>" : handle.ToString()));
        }

        _handleToCommunicationReference.Remove(handle);
        _handleToDtmChannel.Remove(handle);
      }

      AbortResponseParameters convertedParameters = new FdtCommAbortResponseParameters(channel, commReference);

      LogTrace.Method.TerminateNormally(this, MethodBase.GetCurrentMethod().Name, convertedParameters);
      return convertedParameters;
    }
    #endregion Converting

    #endregion CommunicationManagementService

    #region TransactionManagementService

    #region Converting

    /// <summary>
    /// Converts a batch of FDT transaction requests one by one, collecting each header id at the
    /// same index so the response conversion can pair response i with header id i.
    /// </summary>
    protected override TransactionRequestBase[] ConvertTransactionRequests(
      TransactionRequestBase[] transactionRequests,
      ConnectionHandle handle,
      ref object rememberMe,
      out CoDIAException result)
    {
      LogTrace.Method.Enter(this, "ConvertTransactionsRequest", transactionRequests, handle, rememberMe);

      DbC.RequireParameterNotNull(this, transactionRequests);
      if (!_handleToCommunicationReference.ContainsKey(handle))
      {
        Log.Warn(this, "TransactionsRequest: commReference not found for this connection handle: " + (handle == null ? "<null>" : handle.ToString()));
      }

      // Both arrays are sized to the input; for an empty batch the loop never runs and the method
      // returns an empty array with an empty header id list.
      TransactionRequestBase[] convertedTransactionRequests = new TransactionRequestBase[transactionRequests.Length];
      string[] headerIDs = new String[transactionRequests.Length];
      for (int i = 0; i < transactionRequests.Length; i++)
      {
        TranslatedTransactionRequestBase fdtTransactionRequest = transactionRequests[i] as TranslatedTransactionRequestBase;
        DbC.Require(this, fdtTransactionRequest != null, "transactionRequests have invalid type");

        try
        {
          string headerId;
          convertedTransactionRequests[i] = _docMgr.ConvertTransactionRequest(fdtTransactionRequest.XmlDocument,
                                                                              out headerId,
                                                                              out result);
          headerIDs[i] = headerId;
        }
        catch (Exception ex)
        {
          Log.Error(this, "Error during conversion of TransactionsRequest FDT XML document!" +
                          (fdtTransactionRequest.XmlDocument != null ? Environment.NewLine + fdtTransactionRequest.XmlDocument.InnerXml : ""), ex);
          // An exception becomes a failed result, so the check below handles it the same as a
          // failure reported by the manager.
          result = new CommunicationErrorException("Error during conversion of TransactionsRequest FDT XML document!", ex);
        }

        // The first failed request ends the whole batch with null; for example, with three
        // requests and the second failing, the first converted request is discarded and the third
        // is never looked at.
        if (!result.IsSuccess())
        {
          LogTrace.Method.TerminateAbnormal(this, "ConvertTransactionsRequest", "ConvertTransactionRequest() failed", result);
          return null; 
        }
      }

      rememberMe = headerIDs;
      // Result is set here because an empty batch would otherwise leave the out parameter
      // unassigned; for a non-empty batch every item has already succeeded.
      result = CoDIAException.Success;
      LogTrace.Method.TerminateNormally(this, "ConvertTransactionsRequest", new object[] { convertedTransactionRequests, result, rememberMe });
      return convertedTransactionRequests;
    }

    /// <summary>
    /// Turns protocol transaction responses back into FDT XML, one document per response, using the
    /// header ids stored by the request conversion; abortConnection is always reported false.
    /// </summary>
    protected override TransactionResponseBase[] ConvertTransactionResponses(
      TransactionRequestBase[] relatedTransactionRequests,
      TransactionResponseBase[] transactionResponses,
      ConnectionHandle handle,
      object rememberMe,
      ref CoDIAException result,
      out bool abortConnection)
    {
      LogTrace.Method.Enter(this, "ConvertTransactionsResponse", transactionResponses, handle, rememberMe, result);

      // rememberMe must be the string array stored by the request conversion; headerIDs[i] is
      // parsed with new Guid for response i.
      string[] headerIDs = rememberMe as String[];
      DbC.RequireParameterNotNull(this, rememberMe);
      abortConnection = false;

      if (!_handleToCommunicationReference.ContainsKey(handle))
      {
        Log.Warn(this, "TransactionsResponse: commReference not found for this connection handle: " + (handle == null ? "<null>" : handle.ToString()));
      }

      // The counts must match so that responses and header ids pair up by index; for example, two
      // requests with one response, or a null response array, produce two error responses built
      // from the incoming result instead.
      if (transactionResponses == null || transactionResponses.Length != relatedTransactionRequests.Length)
      {
        if (!result.IsSuccess())
          if (transactionResponses == null || transactionResponses.Length == 0)
          {
            Log.Warn(this, "Count of responses is not equal to count of requests -/" + relatedTransactionRequests.Length);
          }
          else
          {
            Log.Error(this, "Count of responses is not equal to count of requests " + transactionResponses.Length + "/" + relatedTransactionRequests.Length);
          }
        LogTrace.Method.TerminateAbnormal(this, "ConvertTransactionsResponse", "Response count mismatch", result);
        return CreateErrorResponseForTransactionRequestError(result, relatedTransactionRequests, handle, null);
      }

      TransactionResponseBase[] convertedTransactionResponses = new TransactionResponseBase[relatedTransactionRequests.Length];
      for (int i = 0; i < transactionResponses.Length; i++)
      {
        XmlDocument doc = null;
        string nodeId;
        try
        {
          // result passes by ref through every CreateDocument call, so each call sees what the
          // previous one left and the caller sees the last; only an exception stops the loop
          // early, replacing the whole batch with error responses.
          doc = _docMgr.CreateDocument(ref result, transactionResponses[i], headerIDs[i], out nodeId);
        }
        catch (Exception ex)
        {
          Log.Error(this, "Error during creation of TransactionsResponse FDT XML document!", ex);
          result = new CommunicationErrorException("Error during creation of TransactionsResponse FDT XML document!", ex);
          LogTrace.Method.TerminateAbnormal(this, "ConvertTransactionsResponse", "CreateDocument() failed", result);
          return CreateErrorResponseForTransactionRequestError(result, relatedTransactionRequests, handle, null);
        }

        DbC.Assert(this, doc != null, "Document must not be null! A Document has to be passed as FDT response!");

        string xmlText = XmlDocumentFormatter.Format(doc);
        // Each response carries the node id the manager reported, the header id parsed as a Guid,
        // and the formatted XML.
        convertedTransactionResponses[i] = new FdtCommTransactionResponseParameters(nodeId, new Guid(headerIDs[i]), xmlText);
      }

      LogTrace.Method.TerminateNormally(this, "ConvertTransactionsRequest", new object[] { convertedTransactionResponses, result, abortConnection });
      return convertedTransactionResponses;
    }

    #endregion Converting

    #region Exception handling

    protected override AbortResponseParameters CreateClientAbortResponseForGenericConnectionError(
      ConnectionHandle handle)
    {
      DbC.Fail(this, "Because 'abortConnection' in ConvertTransactionsResponse() never return true, we do not need to implement this");
      return null;
    }

    protected override CloseRequestParameters CreateServerCloseRequestParametersForGenericConnectionError(
      ConnectionHandle handle)
    {
      DbC.Fail(this, "Because 'abortConnection' in ConvertTransactionsResponse() never return true, we do not need to implement this");
      return null;
    }

    /// <summary>
    /// Builds an open response around the manager's error document with Guid.Empty as reference;
    /// the open response conversion returns this when document creation throws.
    /// </summary>
    protected override OpenResponseParameters CreateErrorResponseForOpenConnectionRequestError(
      CoDIAException requestError,
      OpenRequestParameters openParams)
    {
      XmlDocument document = _docMgr.CreateErrorDocumentForOpenConnectionRequestError(requestError, openParams);
      DbC.Assert(this, document != null, "Document must not be null! A Document has to be passed as FDT response!");

      string xmlText = XmlDocumentFormatter.Format(document);
      return new FdtCommOpenResponseParameters(Guid.Empty, xmlText);
    }

    /// <summary>
    /// Same as the open error response, for a close: the manager's error document with Guid.Empty,
    /// and the handle is not used.
    /// </summary>
    protected override CloseResponseParameters CreateErrorResponseForCloseConnectionRequestError(
      CoDIAException requestError,
      CloseRequestParameters closeParams,
      ConnectionHandle handle)
    {
      XmlDocument document = _docMgr.CreateErrorDocumentForCloseConnectionRequestError(requestError, closeParams);
      DbC.Assert(this, document != null, "Document must not be null! A Document has to be passed as FDT response!");

      string xmlText = XmlDocumentFormatter.Format(document);
      return new FdtCommCloseResponseParameters(Guid.Empty, xmlText);
    }

    protected override TransactionResponseBase[] CreateErrorResponseForTransactionRequestError(
      CoDIAException requestError,
      TransactionRequestBase[] transactions,
      ConnectionHandle handle,
      string lockKey)
    {
      // The manager must return exactly one error document per transaction; response i is built
      // from document i with an empty node id and Guid.Empty, and lockKey and handle are not used.
      XmlDocument[] documents = _docMgr.CreateErrorDocumentForTransactionRequestError(requestError, transactions);
      DbC.Assert(this, documents != null && documents.Length == transactions.Length, "Document(s) must not be null! A Document has to be passed as FDT response!");

      TransactionResponseBase[] convertedTransactionResponses = new TransactionResponseBase[transactions.Length];
      for (int i = 0; i < transactions.Length; i++)
      {
        string xmlText = XmlDocumentFormatter.Format(documents[i]);
        convertedTransactionResponses[i] = new FdtCommTransactionResponseParameters(
          string.Empty,
          Guid.Empty,
          xmlText);
      }

      return convertedTransactionResponses;
    }

    /// <summary>
    /// Abort errors get no XML document at all, only a null channel and Guid.Empty.
    /// </summary>
    protected override AbortResponseParameters CreateErrorResponseForAbortConnectionRequestError(
      CoDIAException requestError,
      AbortRequestParameters abortParams,
      ConnectionHandle handle)
    {
      return new FdtCommAbortResponseParameters(null, Guid.Empty);
    }


    #endregion Exception handling

    #endregion TransactionManagementService
  }
}

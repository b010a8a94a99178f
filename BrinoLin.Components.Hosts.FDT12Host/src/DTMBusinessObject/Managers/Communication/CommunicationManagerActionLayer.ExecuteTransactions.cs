/*
 * Runs FDT transaction and abort traffic between the communication manager's child and parent
 * connections as resumable coroutine sequences driven by CoRoutine and SequenceContext. A child
 * TransactionRequest is translated, checked against the child CommRef records, and forwarded to
 * the transaction management client. The resulting transaction response goes back to the FDT
 * channel through the outgoing call adapter. Each sequence method saves its locals on the context
 * before waiting and restores them in reverse order when re-entered, so a step can span several
 * asynchronous replies. Abort requests mark and drop the parent record before the FDT abort
 * completes, then answer the requesting service.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.AsynchronousExecution.Implementation;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Infrastructure.Logging;
using BrinoLin.Services.Application.Communication;
using BrinoLin.Services.Application.Communication.CommunicationManagementService;
using BrinoLin.Services.Application.Communication.TransactionManagementService;
using BrinoLin.Services.Extension.Fdt.Application.Communication.FdtCommunicationTranslationService;
using BrinoLin.Services.Extension.Fdt.Implementation.Clients.Application.Communication.FdtCommunicationTranslationService;
using BrinoLin.Services.Implementation.Clients.Application.Communication;
using BrinoLin.Services.Implementation.Clients.Application.Communication.CommunicationManagementService;
using BrinoLin.Services.Implementation.Clients.Application.Communication.TransactionManagementService;
using BrinoLin.Services.Implementation.Clients.Extension.Fdt.Communication.CommunicationManagementService;
using BrinoLin.Services.Implementation.Clients.Extension.Fdt.Communication.TransactionManagementService;
using PrireLin.Services.Application.Communication.TransactionManagementService;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.FDTOutgoingCallAdapter;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Types;
using OnTransactionResponseSignal = BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine.Signals.SignalParameter.FDTSignals.IFdtCommunicationEventsDataContainer.Incoming.OnTransactionResponse;
using TransactionRequestSignal = BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine.Signals.SignalParameter.FDTSignals.IFdtCommunicationDataContainer.Incoming.TransactionRequest;
using BrinoLin.Test.Unit.Components.Hosts.FDT12Host.FDT.DTMBusinessObject;


namespace BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Managers.Communication
{
  internal partial class CommunicationManagerActionLayer
  {
    /// <summary>
    /// Resumes the coroutine sequence that owns the response's InvokeId, if the invoke-id container
    /// knows that id. Otherwise it answers the FDT call at once with the call's default execution
    /// result and logs the id as unknown.
    /// </summary>
    public void OnTransactionResponseRequest(int callIdentifier, CallRuntimeInformation callRuntimeInformation)
    {
      const string methodName = "OnTransactionResponse";
      LogTrace.Communication.Enter(this, methodName, callRuntimeInformation);

      // The FDT response payload arrives as the first destination parameter. The InvokeId on it is
      // the key used to route the response.
      OnTransactionResponseSignal.Request onTransactionResponseRequest = callRuntimeInformation.DestinationMethodParameters[0] as OnTransactionResponseSignal.Request;
      // Both conditions must hold: a null or empty InvokeId, or one not registered in
      // _invokeIdContainer, takes the plain FDT 1.2 branch below.
      if ( !String.IsNullOrEmpty(onTransactionResponseRequest.InvokeId) && 
           _invokeIdContainer.Contains(onTransactionResponseRequest.InvokeId) ) // Catch transaction responses for sub-functions.
      { // FDT 1.1 compatibility
        Log.Info(this, "Transaction response invokeId: " + onTransactionResponseRequest.InvokeId);

        LogTrace.Communication.Call(this, methodName, callRuntimeInformation);
        // Maps the FDT InvokeId back to the request identifier of the waiting sequence. That
        // identifier, not the call identifier, is what CoRoutine uses to find the sequence.
        int requestIdentifier = _invokeIdContainer.RequestId(onTransactionResponseRequest.InvokeId);
        // Wakes the waiting sequence with a success result carrying this call's runtime
        // information, so the sequence reads the response from its ExecutionResult.
        CoRoutine.ContinueSequence(requestIdentifier, new AsyncResult(callIdentifier, BrinoLinException.Success, callRuntimeInformation));
      }
      else
      {
        // The caller is answered here, before the warning is logged, so an unmatched response
        // still completes its FDT call.
        _fdtOutgoingCallAdapter.Execute(callIdentifier, callRuntimeInformation.CreateResponse(callRuntimeInformation.DefaultExecutionResult)); // Do standard FDT 1.2 stuff now!
        Log.Warn(this, "Ignoring transaction response for unknown InvokeId: " + onTransactionResponseRequest.InvokeId);
      }

      LogTrace.Communication.TerminateNormally(this, methodName);
    }

    /// <summary>
    /// Starts a fresh sequence for each incoming TransactionRequest. Every call gets its own
    /// SequenceContext in the manager's sequence domain, so concurrent requests do not share saved
    /// state.
    /// </summary>
    public void ExecuteTransactionsRequest(int callIdentifier, CallRuntimeInformation requestCall)
    {
      SequenceContext context = new SequenceContext(_sequenceDomainName);
      this.Sequence_ExecuteTransactionsRequest(context, callIdentifier, requestCall);
    }
    /// <summary>
    /// Coroutine body of the transaction request, split into positions 0 to 3. Position 0 sends the
    /// frame for translation. Position 1 checks the CommRef and forwards the transaction. Position
    /// 2 passes the result to the FDT channel. Position 3 closes the trace. finishedPosition (4) is
    /// a value no block matches, so assigning it skips every remaining step and falls through to
    /// the cleanup.
    /// </summary>
    private void Sequence_ExecuteTransactionsRequest_Impl_B65A8EF3(SequenceContext context, int callIdentifier, CallRuntimeInformation callRuntimeInformation)
    {
      const string methodName = "TransactionRequest";
      const string methodNameTranslation = "Translation:" + methodName;
      const string methodNameExecute = "ExecuteTransactionRequest";
      const int finishedPosition = 4;

      // A negative position means CoRoutine never started this context. Positions above 3 are
      // rejected below because the sequence already ran to its end.
      if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();
      context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
      TransactionRequestSignal.Request onTransactionRequestRequest = default(TransactionRequestSignal.Request);
      CallRuntimeInformation onTransactionRequestResponse = default(CallRuntimeInformation);
      FdtCommunicationTranslationClientData.TransactionRequestResponse translationMessageResponse = default(FdtCommunicationTranslationClientData.TransactionRequestResponse);
      string commRef = default(string);
      TransactionRequestSignal.Response onTransactionRequestResponse_Parameters = default(TransactionRequestSignal.Response);
      CallRuntimeInformation onTransactionRequestResponseCallInformation = default(CallRuntimeInformation);
      bool onTransactionRequestResult = default(bool);
      TransactionRequestSignal.Response onTransactionRequestResultParameters = default(TransactionRequestSignal.Response);
      CallRuntimeInformation onTransactionRequestResultCallRuntimeInformation = default(CallRuntimeInformation);
      TransactionManagementClientData.ExecuteTransactionsResponse _TransactionManagementClientData_ExecuteTransactionsResponse = default(TransactionManagementClientData.ExecuteTransactionsResponse);
      FdtCommTransactionResponseParameters fdtTpRp = default(FdtCommTransactionResponseParameters);
      CallRuntimeInformation onTransactionResponse = default(CallRuntimeInformation);
      CommRefRecord commRefRecord = default(CommRefRecord);

      // On re-entry every local is restored from the context. The pops run in exactly the reverse
      // order of the pushes near the end of the method, so adding or removing a local means
      // changing both lists in step.
      if (context.ExecutionPosition != 0)
      {
        commRefRecord = (CommRefRecord)context.PopObject();
        fdtTpRp = (FdtCommTransactionResponseParameters)context.PopObject();
        _TransactionManagementClientData_ExecuteTransactionsResponse = (TransactionManagementClientData.ExecuteTransactionsResponse)context.PopObject();
        onTransactionResponse = (CallRuntimeInformation)context.PopObject();
        onTransactionRequestResultCallRuntimeInformation = (CallRuntimeInformation)context.PopObject();
        onTransactionRequestResultParameters = (TransactionRequestSignal.Response)context.PopObject();
        onTransactionRequestResult = (bool)context.PopObject();
        onTransactionRequestResponseCallInformation = (CallRuntimeInformation)context.PopObject();
        onTransactionRequestResponse_Parameters = (TransactionRequestSignal.Response)context.PopObject();
        commRef = (string)context.PopObject();
        translationMessageResponse = (FdtCommunicationTranslationClientData.TransactionRequestResponse)context.PopObject();
        onTransactionRequestResponse = (CallRuntimeInformation)context.PopObject();
        onTransactionRequestRequest = (TransactionRequestSignal.Request)context.PopObject();
      }
      if (context.ExecutionPosition > 3) throw new ExecutionFinishedException();

      int executionPosition = context.ExecutionPosition;
      // Set only when a step hands control back to CoRoutine. It decides whether the locals are
      // saved and the method returns, or whether the sequence finishes in this call.
      bool isWaitingForResponse = false;

      if (executionPosition == 0)
      {
        if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();
        LogTrace.Communication.Enter(this, methodName, callRuntimeInformation);
        onTransactionRequestRequest = callRuntimeInformation.DestinationMethodParameters[0] as TransactionRequestSignal.Request;
        LogTrace.Communication.Enter(this, methodNameTranslation, onTransactionRequestRequest.Channel, onTransactionRequestRequest.InvokeId, onTransactionRequestRequest.FieldbusFrame);

        // Sends channel, InvokeId and fieldbus frame to the child translation client under this
        // sequence's request identifier, so the reply can resume this same sequence.
        _childTranslationClient.TransactionRequestRequest(context.RequestIdentifier, new TransactionRequestRequestData(onTransactionRequestRequest.Channel, onTransactionRequestRequest.InvokeId, onTransactionRequestRequest.FieldbusFrame));
        context.Yield();
        // The argument is the position to resume at. If WaitForResponse returns false, the code
        // sets BreakAfterYield and continues straight into position 1 in this same call instead of
        // saving state and returning.
        isWaitingForResponse = context.WaitForResponse(1);
        if (!isWaitingForResponse)
        {
          context.BreakAfterYield = true;
          executionPosition = 1;
        }
      }

      if (executionPosition == 1)
      {
        if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();
        // The translation reply is read from the result that resumed the sequence. Its first
        // destination parameter holds the TransactionRequestResponse.
        onTransactionRequestResponse = context.ExecutionResult.ToObject() as CallRuntimeInformation;
        translationMessageResponse = onTransactionRequestResponse.DestinationMethodParameters[0] as FdtCommunicationTranslationClientData.TransactionRequestResponse;
        commRef = ((FdtCommunicationTranslationCommResponseData)translationMessageResponse.Parameters).CommunicationReference;

        //Commref for new connections are dealt in the protocol stack but only for successful ones,
        //that is why it can beempty here.

        if (commRef == null)
          commRef = String.Empty;

        // CommRefs are compared in invariant upper case, which matches the key form used when
        // looking up _commRefRecordCollectionChild. For example, "ab-12" becomes "AB-12". A null
        // reference is mapped to String.Empty first so the upper-casing cannot fail.
        commRef = commRef.ToUpper(System.Globalization.CultureInfo.InvariantCulture);

        // Proceeds only if the CommRef has a child record whose connection is not aborted, closed
        // or closing. An unknown CommRef, including the empty one, gets a false response and the
        // sequence ends.
        if (!(_commRefRecordCollectionChild.ContainsKey(commRef) && !_commRefRecordCollectionChild[commRef].ConnectionAbortedClosedOrClosing())) // Do not allow to create new connections for terminating or suspended connections.
        { // Application in connection closing or suspended,...
          onTransactionRequestResponse_Parameters = new TransactionRequestSignal.Response(false);
          onTransactionRequestResponseCallInformation = callRuntimeInformation.CreateResponse(onTransactionRequestResponse_Parameters);
          _fdtOutgoingCallAdapter.Execute(callIdentifier, onTransactionRequestResponseCallInformation);
          LogTrace.Communication.TerminateAbnormal(this, methodName, "Connection closed or aborted.", false);
          executionPosition = finishedPosition;
        }
        else
        {
          // An unsuccessful translation is answered with false further down. A successful one must
          // carry a TransactionRequestBase, and any other parameter type throws.
          onTransactionRequestResult = translationMessageResponse.IsSuccessful();
          if (onTransactionRequestResult)
          {
            if (translationMessageResponse.Parameters.RequestParameters is TransactionRequestBase) // Child
            {
              // The record's presence was already checked above, so here this keeps the result as
              // the translation's success value. That result is sent to the FDT caller before the
              // transaction is executed.
              onTransactionRequestResult &= _commRefRecordCollectionChild.ContainsKey(commRef);
              onTransactionRequestResultParameters = new TransactionRequestSignal.Response(onTransactionRequestResult);

              onTransactionRequestResultCallRuntimeInformation = callRuntimeInformation.CreateResponse(onTransactionRequestResultParameters);
              _fdtOutgoingCallAdapter.Execute(callIdentifier, onTransactionRequestResultCallRuntimeInformation);
              LogTrace.Communication.TerminateNormally(this, methodName, onTransactionRequestResultCallRuntimeInformation);
              if (onTransactionRequestResult)
              {
                LogTrace.Communication.Call(this, methodNameExecute, _commRefRecordCollectionChild[commRef].Handle, translationMessageResponse.Parameters.RequestParameters);
                // Forwards the translated transaction as a one-element array on the child
                // connection's handle, using the sequence's request identifier so the transaction
                // response resumes this sequence at position 2.
                _transactionManagementClient.ExecuteTransactionsRequest(context.RequestIdentifier, _commRefRecordCollectionChild[commRef].Handle, String.Empty, new TransactionRequestBase[] { (TransactionRequestBase)translationMessageResponse.Parameters.RequestParameters });
                // Counts the child transaction as in flight on the record. It is decremented when
                // position 2 runs, and the record can only be removed at the end once the count is
                // zero or less.
                _commRefRecordCollectionChild[commRef].ChildTransactionsCount++;
                context.Yield();
                isWaitingForResponse = context.WaitForResponse(2);
                if (!isWaitingForResponse)
                {
                  context.BreakAfterYield = true;
                  executionPosition = 2;
                }
              }
              else
                executionPosition = finishedPosition;
            }
            else
              throw new NotImplementedException("Open and Close request for BrinoLin must be implemented for secondary connections!");
          }
          else
          {
            // Translation failed: the FDT caller gets a false response and no transaction is sent.
            onTransactionRequestResultParameters = new TransactionRequestSignal.Response(false);
            onTransactionRequestResultCallRuntimeInformation = callRuntimeInformation.CreateResponse(onTransactionRequestResultParameters);
            _fdtOutgoingCallAdapter.Execute(callIdentifier, onTransactionRequestResultCallRuntimeInformation);
            LogTrace.Communication.TerminateAbnormal(this, methodName, false);
            executionPosition = finishedPosition;
          }
        }
      }

      // Resumed with the transaction management reply. The in-flight count is released first,
      // whatever happens next.
      if (executionPosition == 2)
      {
        if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();
        // With two transactions in flight on one CommRef, the first reply lowers the count from 2
        // to 1 and the second from 1 to 0. Only the second can then let the cleanup remove an
        // aborted record.
        _commRefRecordCollectionChild[commRef].ChildTransactionsCount--;

        // We assume a late response, but the connection does not exist anymore ...
        if (_commRefRecordCollectionChild[commRef].ConnectionAbortedOrClosed())
          executionPosition = finishedPosition;
        else
        {
          LogTrace.Communication.Enter(this, "OnTransactionResponse");

          onTransactionResponse = context.ExecutionResult.ToObject() as CallRuntimeInformation;
          _TransactionManagementClientData_ExecuteTransactionsResponse = onTransactionResponse.DestinationMethodParameters[0] as TransactionManagementClientData.ExecuteTransactionsResponse;
          // Only the first transaction response is used, which matches the single request sent at
          // position 1.
          fdtTpRp = _TransactionManagementClientData_ExecuteTransactionsResponse.TransactionResponses[0] as FdtCommTransactionResponseParameters;
          // The reply must name the request's CommRef, compared in the same invariant upper case,
          // or carry an empty Guid.
          DbC.Assert(this, fdtTpRp.CommunicationReference.ToString().ToUpper(System.Globalization.CultureInfo.InvariantCulture) == commRef || fdtTpRp.CommunicationReference == Guid.Empty, "Response shall have the same CommRef as request!", null);

          LogTrace.Communication.Enter(this, "OnTransactionResponse", onTransactionRequestRequest.Channel, fdtTpRp.CommunicationReference.ToString(), onTransactionRequestRequest.InvokeId, fdtTpRp.FdtXmlDocument);

          // Delivers the response document to the FDT channel under the original channel, the
          // upper-cased CommRef and the InvokeId. The sequence's request identifier lets the
          // callback's completion resume this sequence at position 3.
          _fdtOutgoingCallAdapter.ChannelCallbacks.OnTransactionResponseRequest(null, context.RequestIdentifier, onTransactionRequestRequest.Channel, commRef, onTransactionRequestRequest.InvokeId, fdtTpRp.FdtXmlDocument);
          context.Yield();
          isWaitingForResponse = context.WaitForResponse(3);
          if (!isWaitingForResponse)
          {
            context.BreakAfterYield = true;
            executionPosition = 3;
          }
        }
      }

      // Final step after the channel callback completes. It only closes the trace opened at
      // position 2.
      if (executionPosition == 3)
      {
        if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();
        LogTrace.Communication.TerminateNormally(this, "OnTransactionResponse");
      }

      // Saves every local in a fixed order, matching the reverse-order pops at the top. The two
      // sequence parameters are written back so the proxy can pass them in again on re-entry.
      if (isWaitingForResponse)
      {
        context.PushObject(onTransactionRequestRequest);
        context.PushObject(onTransactionRequestResponse);
        context.PushObject(translationMessageResponse);
        context.PushObject(commRef);
        context.PushObject(onTransactionRequestResponse_Parameters);
        context.PushObject(onTransactionRequestResponseCallInformation);
        context.PushObject(onTransactionRequestResult);
        context.PushObject(onTransactionRequestResultParameters);
        context.PushObject(onTransactionRequestResultCallRuntimeInformation);
        context.PushObject(onTransactionResponse);
        context.PushObject(_TransactionManagementClientData_ExecuteTransactionsResponse);
        context.PushObject(fdtTpRp);
        context.PushObject(commRefRecord);
        context.SequenceParameters[0] = callIdentifier;
        context.SequenceParameters[1] = callRuntimeInformation;
        return;
      }

      // Cleanup for every path that finished without waiting. The child record is removed only if
      // the connection is aborted or closed and no child transaction is still counted on it.
      commRefRecord = _commRefRecordCollectionChild[commRef];
      if (commRefRecord != null && commRefRecord.ConnectionAbortedOrClosed() && (commRefRecord.ChildTransactionsCount <= 0)) // Remove child...
      {
        _commRefRecordCollectionChild.Remove(commRef);
      }
      // Marks the context terminated so CoRoutine treats the sequence as finished.
      context.ExecutionState = SequenceContext.SequenceExecutionState.Terminated;
    }

    /// <summary>
    /// Entry point CoRoutine calls on each start or resume. It unpacks the call identifier from
    /// slot 0 and the runtime information from slot 1 of SequenceParameters.
    /// </summary>
    [SequenceImplementationFound()]
    private void Sequence_ExecuteTransactionsRequest_Proxy_B65A8EF3(SequenceContext context)
    {
      object[] sequenceParameters = context.SequenceParameters;
      this.Sequence_ExecuteTransactionsRequest_Impl_B65A8EF3(context, (int)sequenceParameters[0], (CallRuntimeInformation)sequenceParameters[1]);
    }

    private void Sequence_ExecuteTransactionsRequest(SequenceContext context, int callIdentifier, CallRuntimeInformation callRuntimeInformation)
    {
      // Binds the proxy as the sequence function and runs it with the two parameters. A null
      // context is replaced by a new one without a domain name. A disposed context throws, because
      // a finished context cannot be restarted.
      SequenceFunction sequenceFunction = new SequenceFunction(this.Sequence_ExecuteTransactionsRequest_Proxy_B65A8EF3);
      if (context == null) context = new SequenceContext();
      if (context.IsDisposed()) throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
      context.ContextInformation.SequenceFunction = sequenceFunction;
      CoRoutine.ExecuteSequence(context, new Object[] { callIdentifier, callRuntimeInformation });
    }

    /// <summary>
    /// Transaction execution on this direction is rejected. The provided service is answered
    /// immediately with an InvalidTransactionException ("Not supported") for the given connection
    /// handle and no transaction data.
    /// </summary>
    public void ExecuteTransactionResponse(int callIdentifier, CallRuntimeInformation requestCall)
    {
      LogTrace.Communication.Enter(this, "ExecuteTransactionResponse", requestCall);

      // Expects the provided service in destination parameter 0 and the connection handle in
      // parameter 1.
      TransactionManagementProvidedService transactionManagementProvidedService = (TransactionManagementProvidedService)requestCall.DestinationMethodParameters[0];
      ConnectionHandle connectionHandle = (ConnectionHandle)requestCall.DestinationMethodParameters[1];

      TransactionManagementClientData.ExecuteTransactionsResponse responseParameters = new TransactionManagementClientData.ExecuteTransactionsResponse(callIdentifier, new InvalidTransactionException("Not supported"), connectionHandle, null);
      CallRuntimeInformation callRuntimeInformation = requestCall.CreateResponse(responseParameters);
      transactionManagementProvidedService.Execute(callIdentifier, callRuntimeInformation);

      LogTrace.Communication.TerminateAbnormal(this, "ExecuteTransactionResponse", "Not supported", callRuntimeInformation);
    }
    /// <summary>
    /// Starts an abort sequence for a parent connection in a fresh SequenceContext, in the same way
    /// as ExecuteTransactionsRequest.
    /// </summary>
    internal void AbortRequestRequest(int callIdentifier, CallRuntimeInformation callRuntimeInformation)
    {
      SequenceContext context = new SequenceContext(_sequenceDomainName);
      this.Sequence_AbortRequestRequest(context, callIdentifier, callRuntimeInformation);
    }
    /// <summary>
    /// Two-step coroutine: position 0 validates the handle and issues the FDT abort, and position 1
    /// builds the success response after the abort completes. Either way the provided service is
    /// answered once at the end.
    /// </summary>
    private void Sequence_AbortRequestRequest_Impl_C5944CFF(SequenceContext context, int callIdentifier, CallRuntimeInformation callRuntimeInformation)
    {
      if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();
      context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
      TransactionManagementProvidedService managementProvidedService = default(TransactionManagementProvidedService);
      BrinoLinException brinolinExec = default(BrinoLinException), brinolinExec2 = default(BrinoLinException);
      string fdtXmlDocumentRequest = default(string);
      CommRefRecord commRefRecord = default(CommRefRecord);
      BrinoLinException responseCode = default(BrinoLinException);
      FdtAbortResponseParameters fdtAbortResponseParameters = default(FdtAbortResponseParameters);
      CallRuntimeInformation responseCallRuntimeInformation = default(CallRuntimeInformation);
      ConnectionHandle contHandle = default(ConnectionHandle);
      FdtAbortRequestParameters fdtAbortRequestParameters = default(FdtAbortRequestParameters);
      CommunicationManagementClientData.AbortConnectionResponse abortConnectionResponse = default(CommunicationManagementClientData.AbortConnectionResponse);
      // Restores the locals in reverse push order, as in the transaction sequence.
      if (context.ExecutionPosition != 0)
      {
        responseCallRuntimeInformation = (CallRuntimeInformation)context.PopObject();
        fdtAbortResponseParameters = (FdtAbortResponseParameters)context.PopObject();
        responseCode = (BrinoLinException)context.PopObject();
        commRefRecord = (CommRefRecord)context.PopObject();
        fdtXmlDocumentRequest = (string)context.PopObject();
        brinolinExec2 = (BrinoLinException)context.PopObject();
        brinolinExec = (BrinoLinException)context.PopObject();
        abortConnectionResponse = (CommunicationManagementClientData.AbortConnectionResponse)context.PopObject();
        fdtAbortRequestParameters = (FdtAbortRequestParameters)context.PopObject();
        contHandle = (ConnectionHandle)context.PopObject();
        managementProvidedService = (TransactionManagementProvidedService)context.PopObject();
      }
      if (context.ExecutionPosition > 1) throw new ExecutionFinishedException();

      // True only when resuming at position 1 after the FDT abort. It is also set in the same call
      // when WaitForResponse returns false.
      bool isAbortRequested = context.ExecutionPosition == 1;
      bool isWaitingForResponse = false;

      if (!isAbortRequested)
      {
        if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();
        LogTrace.Communication.Enter(this, "Sequence_AbortRequestRequest", callIdentifier, callRuntimeInformation);
        managementProvidedService = (TransactionManagementProvidedService)callRuntimeInformation.DestinationMethodParameters[0];
        contHandle = (ConnectionHandle)callRuntimeInformation.DestinationMethodParameters[1];
        // Expects the provided service, connection handle and FDT abort parameters in destination
        // parameters 0, 1 and 2.
        fdtAbortRequestParameters = (FdtAbortRequestParameters)callRuntimeInformation.DestinationMethodParameters[2];
        abortConnectionResponse = null;

        // An unknown handle produces an error response right away. The checks that follow are
        // skipped because abortConnectionResponse is no longer null.
        if (!_commRefRecordCollectionParent.Contains(contHandle))
        {
          brinolinExec = new CommunicationErrorException("Can not abort connection. Connection handle is not known!");
          abortConnectionResponse = new CommunicationManagementClientData.AbortConnectionResponse(callIdentifier, brinolinExec, null);
        }

        // A connection that is already aborted, closed or closing cannot be aborted again and gets
        // an error response.
        if ((abortConnectionResponse == null) && (_commRefRecordCollectionParent[contHandle].ConnectionAbortedClosedOrClosing()))
        {
          brinolinExec2 = new CommunicationErrorException("Can not abort connection. Connection is closed!");
          abortConnectionResponse = new CommunicationManagementClientData.AbortConnectionResponse(callIdentifier, brinolinExec2, null);
        }

        if (abortConnectionResponse == null)
        {
          // Marks the record aborted before calling FDT, so requests that arrive meanwhile see it
          // as aborted.
          _commRefRecordCollectionParent[contHandle].MarkConnectionAborted();
          fdtXmlDocumentRequest = fdtAbortRequestParameters.FdtXmlDocument;

          // Passes the request's FDT XML document to the FDT abort callback, tagged with this
          // sequence's request identifier so completion resumes at position 1.
          _fdtOutgoingCallAdapter.CommunicationCallbacks.AbortRequest(null, context.RequestIdentifier, true, fdtXmlDocumentRequest);

          // Remove communication transaction resources,...
          commRefRecord = _commRefRecordCollectionParent[contHandle];
          // Removes the record by its CommRef, not by the handle, before the FDT side has
          // answered.
          _commRefRecordCollectionParent.Remove(_commRefRecordCollectionParent[contHandle].CommRef);

          context.Yield();
          isWaitingForResponse = context.WaitForResponse(1);
          if (!isWaitingForResponse)
          {
            context.BreakAfterYield = true;
            isAbortRequested = true;
          }
        }
      }

      // Saves the locals and call parameters for re-entry at position 1.
      if (isWaitingForResponse)
      {
        context.PushObject(managementProvidedService);
        context.PushObject(contHandle);
        context.PushObject(fdtAbortRequestParameters);
        context.PushObject(abortConnectionResponse);
        context.PushObject(brinolinExec);
        context.PushObject(brinolinExec2);
        context.PushObject(fdtXmlDocumentRequest);
        context.PushObject(commRefRecord);
        context.PushObject(responseCode);
        context.PushObject(fdtAbortResponseParameters);
        context.PushObject(responseCallRuntimeInformation);
        context.SequenceParameters[0] = callIdentifier;
        context.SequenceParameters[1] = callRuntimeInformation;
        return;
      }

      if (isAbortRequested)
      {
        if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();
        // Any parent transactions still pending on the removed CommRef are terminated before the
        // abort is reported.
        if (commRefRecord.ParentTransactionsArePending())
          TerminatePendingTransactions(commRefRecord.CommRef);

        // The abort's outcome code is taken from the result that resumed the sequence and becomes
        // the response code of the AbortConnectionResponse.
        responseCode = context.ExecutionResult.ResponseCode;
        // The response parameters echo the request's FDT XML document.
        fdtAbortResponseParameters = new FdtAbortResponseParameters(fdtXmlDocumentRequest);
        abortConnectionResponse = new CommunicationManagementClientData.AbortConnectionResponse(callIdentifier, responseCode, fdtAbortResponseParameters);

        SendOnOnlineStateChangedFalseIfNecessary();
      }

      // Sends whichever response was built: the error response from validation, or the completed
      // abort response from position 1.
      responseCallRuntimeInformation = callRuntimeInformation.CreateResponse(new object[] { abortConnectionResponse });
      managementProvidedService.Execute(callIdentifier, responseCallRuntimeInformation);
      context.ExecutionState = SequenceContext.SequenceExecutionState.Terminated;
    }
  }
}

/*
 * Runs the exchange of one transaction with a driver as resumable sequences.
 * Sequence_SingleTransactionRequestRequest sends the request and then waits for both the call's
 * return and the driver's OnTransactionResponse call, which can arrive in either order. When the
 * response arrives, it starts Sequence_HandleOnTransactionResponse as a child, which in turn runs
 * Sequence_TranslateTransactionResponse in the pending-translations sequence domain. Each sequence
 * has three parts: a starter that hands a proxy and the arguments to StartSequence, a proxy that
 * unpacks SequenceParameters by index, and an implementation that switches on ExecutionPosition
 * and is re-entered after each Yield. Across these steps the sequences share the connection's
 * CommRefRecord.ParentTransactions list and the invoke id container.
 */
using System;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Types;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.AsynchronousExecution.Implementation;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Infrastructure.Logging;
using BrinoLin.Services.Application.Communication;
using BrinoLin.Services.Application.Communication.CommunicationManagementService;
using BrinoLin.Services.Application.Communication.TransactionManagementService;
using BrinoLin.Services.Extension.Fdt.Application.Communication.FdtCommunicationTranslationService;
using BrinoLin.Services.Extension.Fdt.Implementation.Clients.Application.Communication.FdtCommunicationTranslationService;
using BrinoLin.Services.Implementation.Clients.Extension.Fdt.Communication.TransactionManagementService;
using BrinoLin.Test.Unit.Components.Hosts.FDT12Host.FDT.DTMBusinessObject;
using FDTSignals = BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine.Signals.FDTSignals;
using OnTransactionResponseData = BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine.Signals.SignalParameter.FDTSignals.IFdtCommunicationEventsDataContainer.Incoming.OnTransactionResponse;
using TransactionRequestData = BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine.Signals.SignalParameter.FDTSignals.IFdtCommunicationDataContainer.Outgoing.TransactionRequest;

namespace BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Managers.Communication
{
    internal partial class CommunicationManagerActionLayer
    {
        #region Sequences

        /// <summary>
        /// Asks the translation client to translate the fieldbus frame of the driver's
        /// OnTransactionResponse call, and takes the reply's response code and parameters as this
        /// sequence's result. It then answers the driver's call. Position 0 sends the request and
        /// waits, position 1 is the re-entry with the reply, and any other position throws.
        /// </summary>
        [Sequence]
        private void Sequence_TranslateTransactionResponse_Impl(SequenceContext context, OnTransactionResponseData.Request fdtRequestOnTransactionReqData, FdtTransactionRequestParameters fdtTransactionRequestParameters, CallRuntimeInformation fdtRequestOnTransactionReq, int fdtRequestOnTransactionReqId)
        {
            CallRuntimeInformation callRuntimeInformation;
            FdtCommunicationTranslationClientData.OnTransactionResponseResponse response;
            CoDIAException responseCode;
            OnTransactionResponseData.Response fdtResponseExtensionLayerData;

            // A negative position means the sequence was never started, and a position above 1
            // means it has already run to its end.
            if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();
            context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
            if (context.ExecutionPosition > 1) throw new ExecutionFinishedException();

            if (context.ExecutionPosition == 0)
            {
                LogTrace.Communication.Enter(this, "Sequence_TranslateTransactionResponse", fdtRequestOnTransactionReqData, fdtTransactionRequestParameters, fdtRequestOnTransactionReq, fdtRequestOnTransactionReqId);
                LogTrace.Communication.Call(this, "Translation:OnTransactionResponse", fdtRequestOnTransactionReqData.FieldbusFrame, fdtTransactionRequestParameters.TransactionIdentifier);
                _parentTranslationClient.OnTransactionResponseRequest(context.RequestIdentifier, new OnTransactionResponseRequestData(fdtRequestOnTransactionReqData.FieldbusFrame, fdtTransactionRequestParameters.TransactionIdentifier));
                // Suspends until the translation client replies. ExecutionResult then holds that
                // reply. The arguments stay in SequenceParameters for the re-entry at position 1.
                context.Yield();
                // When the reply is not there yet, the method returns and is re-entered later at
                // position 1. Otherwise BreakAfterYield is set and execution falls straight
                // through to the result handling.
                if (context.WaitForResponse(1)) return;
                context.BreakAfterYield = true;
            }

            // Reached both by falling through and by re-entry at position 1, and in both cases
            // ExecutionResult holds the translation client's answer.
            if (context.ExecutionResult.IsSuccessful())
            {
                callRuntimeInformation = context.ExecutionResult.ToObject() as CallRuntimeInformation;
                // The translated reply is the first destination method parameter. Its response
                // code and its ResponseParameters together become the sequence result.
                response = callRuntimeInformation.DestinationMethodParameters[0] as FdtCommunicationTranslationClientData.OnTransactionResponseResponse;
                responseCode = response.ResponseCode;
                context.SetSequenceResult(responseCode, response.Parameters.ResponseParameters);
                LogTrace.Communication.TerminateNormally(this, "Sequence_TranslateTransactionResponse", response.Parameters.ResponseParameters);
            }
            else
            {
                // A failed translation sets no sequence result here, but the driver's call is
                // still answered below.
                Log.Warn(this, "Translation failed");
            }

            // The driver's OnTransactionResponse call is answered with an empty response on both
            // branches. The answer uses the call information and request id that
            // Sequence_HandleOnTransactionResponse passed in.
            fdtResponseExtensionLayerData = new OnTransactionResponseData.Response();
            _fdtOutgoingCallAdapter.Execute(fdtRequestOnTransactionReqId, fdtRequestOnTransactionReq.CreateResponse(fdtResponseExtensionLayerData));
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        }

        /// <summary>
        /// Restores the four arguments from SequenceParameters by index on every entry, so their
        /// order must match the order the starter passes to StartSequence.
        /// </summary>
        [SequenceImplementationFound]
        private void Sequence_TranslateTransactionResponse_Proxy(SequenceContext context)
        {
            object[] parameters = context.SequenceParameters;
            Sequence_TranslateTransactionResponse_Impl(context, (OnTransactionResponseData.Request)parameters[0], (FdtTransactionRequestParameters)parameters[1], (CallRuntimeInformation)parameters[2], (int)parameters[3]);
        }

        /// <summary>
        /// Starts the translation sequence on the given context. The arguments passed here are the
        /// ones the proxy reads back from SequenceParameters.
        /// </summary>
        private void Sequence_TranslateTransactionResponse(SequenceContext context, OnTransactionResponseData.Request fdtRequestOnTransactionReqData, FdtTransactionRequestParameters fdtTransactionRequestParameters, CallRuntimeInformation fdtRequestOnTransactionReq, int fdtRequestOnTransactionReqId)
        {
            StartSequence(context, new SequenceFunction(Sequence_TranslateTransactionResponse_Proxy), fdtRequestOnTransactionReqData, fdtTransactionRequestParameters, fdtRequestOnTransactionReq, fdtRequestOnTransactionReqId);
        }

        /// <summary>
        /// Sends one transaction request to the driver and waits for its return and the
        /// OnTransactionResponse call. These two can arrive in either order, so both orders are
        /// handled. Positions: 0 sends; 1 takes the first answer; 2 the call's return after an
        /// abort; 3 the second answer after the response came first (the call's return, or the
        /// child's end); 4 the child's end after that return; 5 the call's return after the
        /// child's end; 6 the response after the call returned first; 7 the child's end.
        /// </summary>
        [Sequence]
        private void Sequence_SingleTransactionRequestRequest_Impl(SequenceContext context, FdtTransactionRequestParameters fdtTransactionRequestParameters, ConnectionHandle handle)
        {
            // invokeId, abortedResult and childResult outlive a suspension: they are pushed onto
            // the context at the suspend label and popped again on re-entry.
            string invokeId = null;
            AsyncResult abortedResult = null;
            CallRuntimeInformation callRuntimeInformation, childCallRuntimeInformation;
            AsyncResult childResult = null;
            CallRuntimeInformation transactionRequestCallRuntimeInformation;
            TransactionRequestData.Response transactionRequestResponse;
            CoDIAException invalidTransactionException, invalidConnectionHandleException;
            CommRefRecord commRefRecord;
            // Stays true on every path except the invalid-handle one, where no invoke id has been
            // taken yet.
            bool releaseInvokeId = true;

            if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();
            context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
            // The pops run in reverse order of the pushes at the suspend label (invokeId,
            // abortedResult, childResult), so any change to one list must be mirrored in the
            // other.
            if (context.ExecutionPosition != 0)
            {
                childResult = (AsyncResult)context.PopObject();
                abortedResult = (AsyncResult)context.PopObject();
                invokeId = (string)context.PopObject();
            }
            // Positions above 7 mean the sequence has already ended. Note that the pops above run
            // before this check.
            if (context.ExecutionPosition > 7) throw new ExecutionFinishedException();

            switch (context.ExecutionPosition)
            {
                case 0:
                    LogTrace.Communication.Enter(this, "Sequence_SingleTransactionRequestRequest", fdtTransactionRequestParameters, handle);
                    // A handle that is unknown, or whose connection is aborted, closed or closing,
                    // ends the sequence with an InvalidConnectionHandleException. Nothing is sent
                    // or registered in that case.
                    if (!_commRefRecordCollectionParent.Contains(handle) || _commRefRecordCollectionParent[handle].ConnectionAbortedClosedOrClosing())
                    {
                        invalidConnectionHandleException = new InvalidConnectionHandleException("ParentTransactions could not be executed on invalid ConnectionHandle.");
                        context.SetSequenceResult(invalidConnectionHandleException, null);
                        LogTrace.Communication.TerminateAbnormal(this, "Sequence_SingleTransactionRequestRequest", "ParentTransactions could not be executed on invalid ConnectionHandle.");
                        releaseInvokeId = false;
                        break;
                    }
                    // Registers this context on the connection while the transaction is pending. It is
                    // removed again at the end.
                    _commRefRecordCollectionParent[handle].ParentTransactions.Add(context);
                    // The invoke id is bound to this request identifier and must be released once the
                    // driver has returned, on every path after this.
                    invokeId = _invokeIdContainer.New(context.RequestIdentifier);
                    LogTrace.Communication.Call(this, "TransactionRequest", invokeId, fdtTransactionRequestParameters.FdtXmlDocument);
                    // The request goes out with this context's request identifier and the new
                    // invoke id. Both the call's return and the driver's later
                    // OnTransactionResponse call come back to this sequence as ExecutionResult.
                    _fdtOutgoingCallAdapter.CommunicationCallbacks.TransactionRequestRequest(_communicationConnector, context.RequestIdentifier, invokeId, fdtTransactionRequestParameters.FdtXmlDocument);
                    context.Yield();
                    // Every wait jumps to suspend rather than returning, so that the three locals
                    // are pushed before the method leaves.
                    if (context.WaitForResponse(1)) goto suspend;
                    context.BreakAfterYield = true;
                    goto case 1;

                case 1:
                    // Check if abortedResult happened and stop further processing
                    if (context.ExecutionResult.ResponseCode is TransactionAbortedException)
                    {
                        // The aborted result is captured before yielding again, because
                        // ExecutionResult is replaced after each Yield; the call's return is
                        // still outstanding.
                        abortedResult = context.ExecutionResult.Result;
                        context.Yield();
                        if (context.WaitForResponse(2)) goto suspend;
                        context.BreakAfterYield = true;
                        goto case 2;
                    }
                    // Any other failure ends the sequence without setting a result of its own
                    // here. The invoke id is still released and the context is still unregistered
                    // below.
                    if (!context.ExecutionResult.IsSuccessful())
                    {
                        Log.Error(this, "Sending transaction failed", context.ExecutionResult.ResponseCode);
                        break;
                    }
                    callRuntimeInformation = context.ExecutionResult.ToObject() as CallRuntimeInformation;
                    // The signal tells the two answers apart: an OnTransactionResponse request
                    // means the driver's response arrived before the call returned.
                    if (callRuntimeInformation.DTMStateMachineSignal == FDTSignals.IFdtCommunicationEvents.Incoming.OnTransactionResponse.Request)
                    {
                        // The child receives the raw AsyncResult of the response. This sequence
                        // then waits at position 3 for whichever comes next, the call's return or
                        // the child's end.
                        Sequence_HandleOnTransactionResponse(context.NewChild(), handle, fdtTransactionRequestParameters, context.ExecutionResult.Result);
                        context.Yield();
                        if (context.WaitForResponse(3)) goto suspend;
                        context.BreakAfterYield = true;
                        goto case 3;
                    }
                    transactionRequestCallRuntimeInformation = callRuntimeInformation;
                    transactionRequestResponse = transactionRequestCallRuntimeInformation.DestinationMethodParameters[0] as TransactionRequestData.Response;
                    // Otherwise this answer was the call's return. Only a successful call with an
                    // accepted request goes on to wait for the OnTransactionResponse call at
                    // position 6. A failed call or a refused request ends with an
                    // InvalidTransactionException.
                    if (transactionRequestCallRuntimeInformation.IsSuccess() && transactionRequestResponse.RequestAccepted)
                    {
                        context.Yield();
                        if (context.WaitForResponse(6)) goto suspend;
                        context.BreakAfterYield = true;
                        goto case 6;
                    }
                    Log.Error(this, "Transaction request was not accepted. InvokeId: " + invokeId + " document: " + fdtTransactionRequestParameters.FdtXmlDocument);
                    invalidTransactionException = new InvalidTransactionException("Transactions could not be executed on FDT ExecuteTransactionsRequest error.");
                    context.SetSequenceResult(invalidTransactionException, null);
                    LogTrace.Communication.TerminateAbnormal(this, "Sequence_SingleTransactionRequestRequest", "Transactions could not be executed on FDT ExecuteTransactionsRequest error.");
                    break;

                case 2:
                    // The result captured at position 1 becomes the sequence result now that the
                    // call has returned.
                    context.SetSequenceResult(abortedResult);
                    break;

                case 3:
                    // Call information means the delayed call return arrived, and a null means the
                    // child ended first; this choice leads to position 4 or position 5.
                    childCallRuntimeInformation = context.ExecutionResult.ToObject() as CallRuntimeInformation;
                    // Call information here is the delayed TransactionRequest return. One more
                    // wait for the child to finish; its result becomes this sequence's result.
                    if (childCallRuntimeInformation != null)
                    {
                        context.Yield();
                        if (context.WaitForResponse(4)) goto suspend;
                        context.BreakAfterYield = true;
                        goto case 4;
                    }
                    // The child finished first, so its result is kept in childResult. It is
                    // carried across the suspension and set at position 5 once the call's return
                    // arrives.
                    childResult = context.ExecutionResult.Result;
                    context.Yield();
                    if (context.WaitForResponse(5)) goto suspend;
                    context.BreakAfterYield = true;
                    goto case 5;

                case 4:
                    // Nothing more happens here; leaving the switch releases the invoke id and
                    // unregisters the context.
                    break;

                case 5:
                    context.SetSequenceResult(childResult);
                    break;

                case 6:
                    // The driver's response came after an accepted return. The child gets the
                    // response's AsyncResult, and position 7 waits for the child to end.
                    Sequence_HandleOnTransactionResponse(context.NewChild(), handle, fdtTransactionRequestParameters, context.ExecutionResult.Result);
                    context.Yield();
                    if (context.WaitForResponse(7)) goto suspend;
                    context.BreakAfterYield = true;
                    goto case 7;

                case 7:
                    // Final position; after the child ends, the same cleanup runs as on every
                    // other path out of the switch.
                    break;
            }

            // Release the invoke id after the return from the FDT happened
            if (releaseInvokeId) _invokeIdContainer.Release(invokeId);

            // Removes the context from the connection's ParentTransactions only if it is still
            // listed. This check also covers the invalid-handle path, where the context was never
            // added.
            commRefRecord = _commRefRecordCollectionParent[handle];
            if (commRefRecord != null && commRefRecord.ParentTransactions.Contains(context)) commRefRecord.ParentTransactions.Remove(context);
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
            return;

        // Shared exit for every wait whose answer has not arrived yet. It saves the three locals
        // in the reverse of the order the method pops them, and leaves the execution state
        // unchanged instead of setting Finished.
        suspend:
            context.PushObject(invokeId);
            context.PushObject(abortedResult);
            context.PushObject(childResult);
        }

        [SequenceImplementationFound]
        private void Sequence_SingleTransactionRequestRequest_Proxy(SequenceContext context)
        {
            // Restores the two arguments by index, in the same order the starter passes them to
            // StartSequence.
            object[] parameters = context.SequenceParameters;
            Sequence_SingleTransactionRequestRequest_Impl(context, (FdtTransactionRequestParameters)parameters[0], (ConnectionHandle)parameters[1]);
        }

        private void Sequence_SingleTransactionRequestRequest(SequenceContext context, FdtTransactionRequestParameters fdtTransactionRequestParameters, ConnectionHandle handle)
        {
            // Runs the single-request sequence on the caller's context, with the request
            // parameters and the connection handle as its arguments.
            StartSequence(context, new SequenceFunction(Sequence_SingleTransactionRequestRequest_Proxy), fdtTransactionRequestParameters, handle);
        }

        /// <summary>
        /// Handles the driver's OnTransactionResponse call as a child of
        /// Sequence_SingleTransactionRequestRequest, where result is the AsyncResult that carried
        /// the call. A successful call is translated and answered through
        /// Sequence_TranslateTransactionResponse, and a failed one ends with a
        /// TransactionAbortedException. Position 1 is the re-entry after the translation, and it
        /// only marks the sequence finished.
        /// </summary>
        [Sequence]
        private void Sequence_HandleOnTransactionResponse_Impl(SequenceContext context, ConnectionHandle handle, FdtTransactionRequestParameters fdtTransactionRequestParameters, AsyncResult result)
        {
            int requestId;
            CoDIAException responseCode;
            CallRuntimeInformation callData;
            CommRefRecord commRefRecord;
            OnTransactionResponseData.Request request;

            if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();
            context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
            if (context.ExecutionPosition > 1) throw new ExecutionFinishedException();

            if (context.ExecutionPosition == 0)
            {
                LogTrace.Communication.Enter(this, "Sequence_HandleOnTransactionResponse", fdtTransactionRequestParameters, handle);
                // The request id, response code and call data are all read from the incoming
                // AsyncResult. The call data is only used on success.
                requestId = result.RequestIdentifier;
                responseCode = result.ResponseCode;
                callData = result.ToObject() as CallRuntimeInformation;
                // Removes this sequence's own context from the connection's ParentTransactions,
                // but only if it is listed there. The parent removes its own context separately at
                // its end.
                commRefRecord = _commRefRecordCollectionParent[handle];
                if (commRefRecord != null && commRefRecord.ParentTransactions.Contains(context))
                    commRefRecord.ParentTransactions.Remove(context);

                if (responseCode.IsSuccess())
                {
                    request = callData.DestinationMethodParameters[0] as OnTransactionResponseData.Request;
                    // The translation runs in its own sequence domain as a child of this context;
                    // its result becomes this sequence's result. The driver's request id and call
                    // data go along so it can answer the call.
                    Sequence_TranslateTransactionResponse(new SequenceContext(context, _pendingTransactionTranslationsSequenceDomainName), request, fdtTransactionRequestParameters, callData, requestId);
                    context.Yield();
                    if (context.WaitForResponse(1)) return;
                    context.BreakAfterYield = true;
                }
                else
                {
                    // A failed incoming call is turned into a TransactionAbortedException, the
                    // same exception type that Sequence_SingleTransactionRequestRequest tests for
                    // at its position 1.
                    responseCode = new TransactionAbortedException("Transactions are aborted.");
                    context.SetSequenceResult(responseCode, null);
                    LogTrace.Communication.TerminateAbnormal(this, "Sequence_HandleOnTransactionResponse", "Transactions are aborted.");
                }
            }
            // Reached right after the failure branch, after falling through from a translation
            // whose result was already available, and on re-entry at position 1.
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        }

        [SequenceImplementationFound]
        private void Sequence_HandleOnTransactionResponse_Proxy(SequenceContext context)
        {
            object[] parameters = context.SequenceParameters;
            // Restores the handle, the request parameters and the AsyncResult by index, in the
            // order the starter passes them.
            Sequence_HandleOnTransactionResponse_Impl(context, (ConnectionHandle)parameters[0], (FdtTransactionRequestParameters)parameters[1], (AsyncResult)parameters[2]);
        }

        private void Sequence_HandleOnTransactionResponse(SequenceContext context, ConnectionHandle handle, FdtTransactionRequestParameters fdtTransactionRequestParameters, AsyncResult result)
        {
            // Starts the response-handling sequence on the context it is given, which its callers
            // create with NewChild.
            StartSequence(context, new SequenceFunction(Sequence_HandleOnTransactionResponse_Proxy), handle, fdtTransactionRequestParameters, result);
        }

        #endregion
    }
}

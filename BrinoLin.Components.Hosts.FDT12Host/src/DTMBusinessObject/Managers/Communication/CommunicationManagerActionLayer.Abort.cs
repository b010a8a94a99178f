/*
 * Handles three kinds of connection abort as resumable sequences. A parent-side abort notification
 * is answered and its parent records are torn down. A child channel reports an abort of its own. A
 * child DTM asks for an abort, which is routed through the translation client and then the
 * transaction management client. Each operation has a public or internal entry point that creates
 * a SequenceContext in _sequenceDomainName, and a Sequence_ wrapper that binds a proxy and hands
 * the arguments to CoRoutine.ExecuteSequence. The proxy unpacks SequenceParameters into the _Impl
 * method, which the coroutine re-enters at ExecutionPosition after every yield. Every sequence
 * reads and updates the shared communication-reference record collections, which are keyed by
 * upper-case reference strings.
 */
using System;
using System.Collections.Generic;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine.Signals;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine.Signals.SignalParameter.FDTSignals;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.FDTOutgoingCallAdapter;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Types;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.AsynchronousExecution.Implementation;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Logging;
using BrinoLin.Services.Application.Communication;
using BrinoLin.Services.Extension.Fdt.Application.Communication;
using BrinoLin.Services.Extension.Fdt.Implementation.Clients.Application.Communication;
using BrinoLin.Services.Implementation.Clients.Application.Communication;
using System.Globalization;
using BrinoLin.Services.Implementation.Clients.Extension.Fdt.Communication;
using FdtCommAbortResponseParameters = BrinoLin.Services.Implementation.Clients.Extension.Fdt.Communication.CommunicationManagementService.FdtCommAbortResponseParameters;
using AbortConnectionResponse = BrinoLin.Services.Implementation.Clients.Application.Communication.CommunicationManagementService.CommunicationManagementClientData.AbortConnectionResponse;
using AbortRequestData = BrinoLin.Services.Extension.Fdt.Application.Communication.FdtCommunicationTranslationService.AbortRequestData;
using FdtCommunicationTranslationCommResponseData = BrinoLin.Services.Extension.Fdt.Application.Communication.FdtCommunicationTranslationService.FdtCommunicationTranslationCommResponseData;
using TranslationAbortResponse = BrinoLin.Services.Extension.Fdt.Implementation.Clients.Application.Communication.FdtCommunicationTranslationService.FdtCommunicationTranslationClientData.AbortResponse;

namespace BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Managers.Communication
{
    /// <summary>
    /// Implements the functionality of the communication manager
    /// Unlike the other 'plain' manager classes all methods are implemented here as sequence
    /// to remain in control of the order of execution.
    /// </summary>
    internal partial class CommunicationManagerActionLayer
    {
        /// <summary>
        /// Adapter that CoRoutine calls with only the context; it casts SequenceParameters back to
        /// the call identifier and call information, in the order Sequence_AbortRequestRequest
        /// passed them to ExecuteSequence.
        /// </summary>
        [SequenceImplementationFound]
        private void Sequence_AbortRequestRequest_Proxy_C5944CFF(SequenceContext context)
        {
            object[] parameters = context.SequenceParameters;
            Sequence_AbortRequestRequest_Impl_C5944CFF(context, (int)parameters[0], (CallRuntimeInformation)parameters[1]);
        }

        /// <summary>
        /// Starts or resumes the abort-request sequence by binding its proxy to the context before
        /// execution. The same wrapper shape is repeated for every sequence below.
        /// </summary>
        private void Sequence_AbortRequestRequest(SequenceContext context, int callIdentifier, CallRuntimeInformation callRuntimeInformation)
        {
            SequenceFunction f = new SequenceFunction(Sequence_AbortRequestRequest_Proxy_C5944CFF);
            // A null context is replaced by one created without a domain name. A disposed context
            // throws, because it belongs to a sequence whose execution has already finished.
            if (context == null) context = new SequenceContext();
            if (context.IsDisposed()) throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            context.ContextInformation.SequenceFunction = f;
            CoRoutine.ExecuteSequence(context, callIdentifier, callRuntimeInformation);
        }

        /// <summary>
        /// Entry point for the abort notification. Each call gets its own context in
        /// _sequenceDomainName, so separate notifications run as separate sequences.
        /// </summary>
        public void ConnectionAbortedNotification(int callIdentifier, CallRuntimeInformation callRuntimeInformation)
        {
            Sequence_ConnectionAbortedNotification(new SequenceContext(_sequenceDomainName), callIdentifier, callRuntimeInformation);
        }

        /// <summary>
        /// Answers an OnAbort request with a successful response, then removes every parent record
        /// for the reference and notifies each record's provided service. It resumes at one of four
        /// positions: 0 waits for connect sequences, 1 waits for pending translations, 2 sends the
        /// response, and 3 resumes inside the close-wait loop.
        /// </summary>
        private void Sequence_ConnectionAbortedNotification_Impl_F5988994(SequenceContext context, int callIdentifier, CallRuntimeInformation callRuntimeInformation)
        {
            if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();
            context.ExecutionState = SequenceContext.SequenceExecutionState.ProcessingSequence;
            int position = context.ExecutionPosition;
            // Valid resume positions are 0 to 3; anything higher means the sequence already ran to
            // its end.
            if (position > 3) throw new ExecutionFinishedException();

            IFdtCommunicationEventsDataContainer.Incoming.OnAbort.Response response = default(IFdtCommunicationEventsDataContainer.Incoming.OnAbort.Response);
            string communicationReference = null;
            SequenceContext childContext;

            // On any resume, the saved locals are popped in reverse push order,
            // communicationReference first and then response. The pops must mirror the two
            // PushObject calls made before each return below.
            if (position != 0)
            {
                communicationReference = (string)context.PopObject();
                response = (IFdtCommunicationEventsDataContainer.Incoming.OnAbort.Response)context.PopObject();
            }

            if (position == 0)
            {
                if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                    System.Diagnostics.Debugger.Break();

                LogTrace.Communication.Enter(this, "Sequence_ConnectionAbortedNotification", callIdentifier, callRuntimeInformation);

                // The incoming request is expected as the first destination parameter; its
                // reference keys the parent record lookup further down.
                IFdtCommunicationEventsDataContainer.Incoming.OnAbort.Request request = (IFdtCommunicationEventsDataContainer.Incoming.OnAbort.Request)callRuntimeInformation.DestinationMethodParameters[0];
                response = new IFdtCommunicationEventsDataContainer.Incoming.OnAbort.Response(true);

                communicationReference = request.CommunicationReference;
                // References are stored upper-case in invariant culture, and a null reference is
                // treated as the empty string. As a result, "ab12" and "AB12" find the same
                // record.
                if (communicationReference == null) communicationReference = string.Empty;
                communicationReference = communicationReference.ToUpper(CultureInfo.InvariantCulture);

                // Wait until all running connect sequences are finished
                childContext = context.NewChild();
                // The child sequence completes once no sequence remains in the connect domain.
                // This keeps a connect that is still in progress from adding a record after the
                // cleanup loop has run.
                new WaitSequenceDomainEmpty(_connectSequencesDomainName).Sequence_WaitUntilDomainEmpty(childContext);
                context.Yield();
                // If the sequence has to wait, the locals are saved and the method returns; the
                // next run enters with position 1. Otherwise it carries on immediately, with
                // BreakAfterYield set.
                if (context.WaitForResponse(1))
                {
                    context.PushObject(response);
                    context.PushObject(communicationReference);
                    return;
                }
                context.BreakAfterYield = true;
            }

            // Position 0 falls through to here, and a resume at 1 starts here. Both wait for the
            // pending transaction translations domain to drain before anything is answered.
            if (position <= 1)
            {
                if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                    System.Diagnostics.Debugger.Break();

                // Wait until all pending transaction translations are finished
                childContext = context.NewChild();
                new WaitSequenceDomainEmpty(_pendingTransactionTranslationsSequenceDomainName).Sequence_WaitUntilDomainEmpty(childContext);
                context.Yield();
                if (context.WaitForResponse(2))
                {
                    context.PushObject(response);
                    context.PushObject(communicationReference);
                    return;
                }
                context.BreakAfterYield = true;
            }

            // The response is sent exactly once, at position 2 or on the fall-through from earlier
            // positions. A resume at position 3 skips this block, so the caller is never answered
            // twice.
            if (position <= 2)
            {
                if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                    System.Diagnostics.Debugger.Break();

                _fdtOutgoingCallAdapter.Execute(callIdentifier, callRuntimeInformation.CreateResponse(response));
            }
            else
            {
                if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                    System.Diagnostics.Debugger.Break();
            }

            // Loops until no parent record remains for the reference. A record that is closing is
            // waited on and then checked again; any other record is aborted and removed, which
            // ends that pass.
            while (_commRefRecordCollectionParent.ContainsKey(communicationReference))
            {
                // While a close sequence owns the record, this waits for that close to complete
                // rather than aborting the record underneath it. The resume at position 3
                // re-enters this loop through the else branch above.
                if (_commRefRecordCollectionParent[communicationReference].ConnectionClosing())
                {
                    childContext = context.NewChild();
                    new SequenceFinishedNotifier().Sequence_WaitUntilCloseSequenceComplete(childContext, _commRefRecordCollectionParent[communicationReference].CloseSequenceContext);
                    context.Yield();
                    if (context.WaitForResponse(3))
                    {
                        context.PushObject(response);
                        context.PushObject(communicationReference);
                        return;
                    }
                    context.BreakAfterYield = true;

                    if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                        System.Diagnostics.Debugger.Break();
                }
                else
                {
                    CommRefRecord commRefRecord = _commRefRecordCollectionParent[communicationReference];
                    TransactionManagementProvidedService providedService = commRefRecord.ProvidedService;
                    // Forwards ConnectionAbortedNotification to the record's provided service,
                    // with the record handle as the first argument and null as the second.
                    CallRuntimeInformation notification = new CallRuntimeInformation((HostSignal)CoDIASignals.ParentCommunicationPort.CommunicationManagementService.ConnectionAbortedNotification, new object[] { commRefRecord.Handle, null });
                    providedService.Execute(callIdentifier, notification);

                    // Order matters here: the record is marked aborted before its pending
                    // transactions are terminated, and it is removed from the collection last.
                    // That removal is what lets the while loop end.
                    commRefRecord.MarkConnectionAborted();
                    TerminatePendingTransactions(communicationReference);
                    _commRefRecordCollectionParent.Remove(communicationReference);
                }
            }

            // Runs after the loop has emptied the collection for this reference, so the
            // online-state check sees the connection already gone.
            SendOnOnlineStateChangedFalseIfNecessary();
            context.ExecutionState = SequenceContext.SequenceExecutionState.ExecutionFinished;
        }

        [SequenceImplementationFound]
        private void Sequence_ConnectionAbortedNotification_Proxy_F5988994(SequenceContext context)
        {
            object[] parameters = context.SequenceParameters;
            Sequence_ConnectionAbortedNotification_Impl_F5988994(context, (int)parameters[0], (CallRuntimeInformation)parameters[1]);
        }

        public void Sequence_ConnectionAbortedNotification(SequenceContext context, int callIdentifier, CallRuntimeInformation callRuntimeInformation)
        {
            SequenceFunction f = new SequenceFunction(Sequence_ConnectionAbortedNotification_Proxy_F5988994);
            if (context == null) context = new SequenceContext();
            if (context.IsDisposed()) throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            context.ContextInformation.SequenceFunction = f;
            CoRoutine.ExecuteSequence(context, callIdentifier, callRuntimeInformation);
        }

        /// <summary>
        /// The call identifier is not forwarded; this sequence answers through the channel callback
        /// rather than through a response to the caller.
        /// </summary>
        internal void OnAbortRequest(int callIdentifier, CallRuntimeInformation callRuntimeInformation)
        {
            Sequence_OnAbortRequest(new SequenceContext(_sequenceDomainName), callRuntimeInformation);
        }

        /// <summary>
        /// Reacts to a channel reporting that a child connection was aborted. Only a child record
        /// that is not already aborted, closed or closing is acted on; any other case finishes
        /// immediately with no callback.
        /// </summary>
        private void Sequence_OnAbortRequest_Impl_12CD25CD(SequenceContext context, CallRuntimeInformation callRuntimeInformation)
        {
            if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();
            context.ExecutionState = SequenceContext.SequenceExecutionState.ProcessingSequence;
            switch (context.ExecutionPosition)
            {
                case 0:
                {
                    ConnectionHandle connectionHandle;
                    FdtCommAbortResponseParameters parameters;
                    string communicationReference;
                    Guid guid;
                    if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                        System.Diagnostics.Debugger.Break();

                    LogTrace.Communication.Enter(this, "Sequence_OnAbortRequest", callRuntimeInformation);

                    // Both parameters are read with `as`, so a wrong type yields null and is
                    // caught by the assertions that follow.
                    connectionHandle = callRuntimeInformation.DestinationMethodParameters[0] as ConnectionHandle;
                    parameters = callRuntimeInformation.DestinationMethodParameters[1] as FdtCommAbortResponseParameters;

                    DbC.Assert(this, connectionHandle != null, "Object must be type of ConnectionHandle.");
                    DbC.Assert(this, parameters != null, "Object must be type of FdtCommAbortResponseParameters.");

                    guid = parameters.CommunicationReference;
                    // The Guid reference is turned into an upper-case string so that it matches
                    // the keys of the child collection.
                    communicationReference = guid.ToString().ToUpper(CultureInfo.InvariantCulture);

                    // Skipping records that are already aborted, closed or closing keeps the
                    // callback from firing twice for one connection.
                    if ( _commRefRecordCollectionChild.ContainsKey(communicationReference) && !_commRefRecordCollectionChild[communicationReference].ConnectionAbortedClosedOrClosing() )
                    {
                        // Child DTM aborted the connection
                        _fdtOutgoingCallAdapter.ChannelCallbacks.OnAbortRequest(null, context.RequestIdentifier, parameters.Channel, communicationReference, communicationReference);

                        _commRefRecordCollectionChild[communicationReference].MarkConnectionAborted();

                        // A record that still has child transactions stays in the collection,
                        // marked as aborted; only a record with a count of zero or less is removed
                        // here.
                        if (_commRefRecordCollectionChild[communicationReference].ChildTransactionsCount <= 0)
                            _commRefRecordCollectionChild.Remove(communicationReference);

                        context.Yield();

                        // Breaking out here leaves ExecutionState at ProcessingSequence, so the
                        // coroutine later re-enters at position 1. No locals are pushed, because
                        // nothing after the resume needs them.
                        if (context.WaitForResponse(1))
                            break;

                        context.BreakAfterYield = true;
                        if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                            System.Diagnostics.Debugger.Break();
                    }
                    context.ExecutionState = SequenceContext.SequenceExecutionState.ExecutionFinished;
                    break;
                }
                // Position 1 only finishes the sequence; positions above 1 are invalid.
                default :
                {
                    if (context.ExecutionPosition > 1) throw new ExecutionFinishedException();
                    if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                        System.Diagnostics.Debugger.Break();

                    context.ExecutionState = SequenceContext.SequenceExecutionState.ExecutionFinished;
                    break;
                }
            }
        }

        [SequenceImplementationFound]
        private void Sequence_OnAbortRequest_Proxy_12CD25CD(SequenceContext context)
        {
            object[] parameters = context.SequenceParameters;
            Sequence_OnAbortRequest_Impl_12CD25CD(context, (CallRuntimeInformation)parameters[0]);
        }

        private void Sequence_OnAbortRequest(SequenceContext context, CallRuntimeInformation callRuntimeInformation)
        {
            SequenceFunction f = new SequenceFunction(Sequence_OnAbortRequest_Proxy_12CD25CD);
            if (context == null) context = new SequenceContext();
            if (context.IsDisposed()) throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            context.ContextInformation.SequenceFunction = f;
            CoRoutine.ExecuteSequence(context, callRuntimeInformation);
        }


        /// <summary>
        /// Entry point for a child DTM's abort request. The request must be the first destination
        /// parameter of requestCall.
        /// </summary>
        public void AbortConnectionRequest(int callIdentifier, CallRuntimeInformation requestCall)
        {
            SequenceContext context = new SequenceContext(_sequenceDomainName);
            Sequence_AbortConnectionRequest(context, callIdentifier, requestCall);
        }

        /// <summary>
        /// Resumable abort flow for a child connection. Position 0 asks the translation client to
        /// translate the abort, and position 1 checks the result and answers the caller. Position 2
        /// resumes after a close wait, and position 3 handles the transaction management result.
        /// </summary>
        private void Sequence_AbortConnectionRequest_Impl_37FD8686(SequenceContext context, int callIdentifier, CallRuntimeInformation callRuntimeInformation)
        {
            if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();
            context.ExecutionState = SequenceContext.SequenceExecutionState.ProcessingSequence;
            int position = context.ExecutionPosition;
            if (position > 3) throw new ExecutionFinishedException();

            TranslationAbortResponse translationResponse = null;
            string communicationReference = null;

            // The locals pushed before each return are popped here on resume. At position 1 both
            // values are null, because they were pushed before the translation result arrived.
            if (position != 0)
            {
                communicationReference = (string)context.PopObject();
                translationResponse = (TranslationAbortResponse)context.PopObject();
            }

            if (position == 0)
            {
                if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                    System.Diagnostics.Debugger.Break();

                LogTrace.Communication.Enter(this, "Sequence_AbortConnectionRequest", callIdentifier, callRuntimeInformation);

                IFdtCommunicationDataContainer.Incoming.Abort.Request request = callRuntimeInformation.DestinationMethodParameters[0] as IFdtCommunicationDataContainer.Incoming.Abort.Request;
                // The channel and fieldbus frame from the request go to the translation client;
                // its answer arrives later as the context's ExecutionResult.
                _childTranslationClient.AbortRequest(context.RequestIdentifier, new AbortRequestData(request.Channel, request.FieldbusFrame));
                context.Yield();
                if (context.WaitForResponse(1))
                {
                    context.PushObject(translationResponse);
                    context.PushObject(communicationReference);
                    return;
                }
                context.BreakAfterYield = true;
            }

            if (position <= 1)
            {
                if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                    System.Diagnostics.Debugger.Break();

                // The execution result is expected to be a CallRuntimeInformation whose first
                // parameter is the translation's abort response.
                CallRuntimeInformation responseCall = context.ExecutionResult.ToObject() as CallRuntimeInformation;
                translationResponse = responseCall.DestinationMethodParameters[0] as TranslationAbortResponse;

                communicationReference = ((FdtCommunicationTranslationCommResponseData)translationResponse.Parameters).CommunicationReference;
                if (communicationReference == null) communicationReference = string.Empty;
                communicationReference = communicationReference.ToUpper(CultureInfo.InvariantCulture);

                // A failed translation, or a reference that has no child record, is answered with
                // false and ends the sequence. No transaction management call is made in that
                // case.
                if (!translationResponse.IsSuccessful() || !_commRefRecordCollectionChild.ContainsKey(communicationReference))
                {
                    _fdtOutgoingCallAdapter.Execute(callIdentifier, callRuntimeInformation.CreateResponse(new IFdtCommunicationDataContainer.Incoming.Abort.Response(false, communicationReference)));
                    context.ExecutionState = SequenceContext.SequenceExecutionState.ExecutionFinished;
                    return;
                }

                // The caller is answered with success here, before the abort has been sent on to
                // transaction management.
                _fdtOutgoingCallAdapter.Execute(callIdentifier, callRuntimeInformation.CreateResponse(new IFdtCommunicationDataContainer.Incoming.Abort.Response(true, communicationReference)));

                // If a close is already running for the record, the sequence waits for that close
                // to finish (resuming at position 2). Otherwise it marks the record aborted
                // straight away.
                if (_commRefRecordCollectionChild[communicationReference].ConnectionClosing())
                {
                    SequenceContext childContext = context.NewChild();
                    new SequenceFinishedNotifier().Sequence_WaitUntilCloseSequenceComplete(childContext, _commRefRecordCollectionChild[communicationReference].CloseSequenceContext);
                    context.Yield();
                    if (context.WaitForResponse(2))
                    {
                        context.PushObject(translationResponse);
                        context.PushObject(communicationReference);
                        return;
                    }
                    context.BreakAfterYield = true;

                    if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                        System.Diagnostics.Debugger.Break();
                }
                else
                {
                    _commRefRecordCollectionChild[communicationReference].MarkConnectionAborted();
                }
            }
            else if (position == 2)
            {
                if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                    System.Diagnostics.Debugger.Break();
            }

            if (position <= 2)
            {
                // The record can disappear while the sequence is waiting, for example once a close
                // completes. In that case there is nothing left to abort, and the sequence ends.
                if (!_commRefRecordCollectionChild.ContainsKey(communicationReference))
                {
                    context.ExecutionState = SequenceContext.SequenceExecutionState.ExecutionFinished;
                    return;
                }

                // Sends the abort to transaction management using the record handle and the
                // translated request parameters; the result is read at position 3.
                _transactionManagementClient.AbortConnectionRequest(context.RequestIdentifier, _commRefRecordCollectionChild[communicationReference].Handle, translationResponse.Parameters.RequestParameters);
                context.Yield();
                if (context.WaitForResponse(3))
                {
                    context.PushObject(translationResponse);
                    context.PushObject(communicationReference);
                    return;
                }
                context.BreakAfterYield = true;
            }

            if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                System.Diagnostics.Debugger.Break();

            // A successful response removes the child record only when no child transactions
            // remain. A failed response only logs an error and leaves the record in place.
            AbortConnectionResponse abortResponse = (context.ExecutionResult.ToObject() as CallRuntimeInformation).DestinationMethodParameters[0] as AbortConnectionResponse;
            if (abortResponse.ResponseCode.IsSuccess())
            {
                if (_commRefRecordCollectionChild.ContainsKey(communicationReference))
                {
                    // The debug assertion states the expected rule, while the check after it still
                    // guards the removal when the rule does not hold.
                    DbC.DebugAssert(this, _commRefRecordCollectionChild[communicationReference].ChildTransactionsCount <= 0, "Sequence_AbortConnectionRequest: After successful AbortResponse, no transaction must be pending!");
                    if (_commRefRecordCollectionChild[communicationReference].ChildTransactionsCount <= 0)
                        _commRefRecordCollectionChild.Remove(communicationReference);
                }
            }
            else
            {
                Log.Error(this, "Connection could not be aborted on invalid communicationReference.");
            }

            context.ExecutionState = SequenceContext.SequenceExecutionState.ExecutionFinished;
        }

        [SequenceImplementationFound]
        private void Sequence_AbortConnectionRequest_Proxy_37FD8686(SequenceContext context)
        {
            object[] parameters = context.SequenceParameters;
            Sequence_AbortConnectionRequest_Impl_37FD8686(context, (int)parameters[0], (CallRuntimeInformation)parameters[1]);
        }

        /// <summary>
        /// Binds the abort-connection proxy to the context and starts or resumes execution, with
        /// the call identifier and call information as the sequence parameters.
        /// </summary>
        private void Sequence_AbortConnectionRequest(SequenceContext context, int callIdentifier, CallRuntimeInformation callRuntimeInformation)
        {
            SequenceFunction f = new SequenceFunction(Sequence_AbortConnectionRequest_Proxy_37FD8686);
            if (context == null) context = new SequenceContext();
            if (context.IsDisposed()) throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            context.ContextInformation.SequenceFunction = f;
            CoRoutine.ExecuteSequence(context, callIdentifier, callRuntimeInformation);
        }
    }
}

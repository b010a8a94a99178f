/*
 * Runs two connection-level calls of a communication manager as resumable sequences: closing a
 * child connection that the FDT side asked to disconnect, and executing a batch of transactions
 * requested on a parent connection. A third method handles the parent connection's close response
 * directly. Each sequence starts in an entry method, which stores a proxy on a SequenceContext and
 * hands the arguments to CoRoutine.ExecuteSequence. The proxy unpacks the arguments from
 * SequenceParameters and calls the matching _Impl method, which uses ExecutionPosition to skip the
 * steps already done. Before returning to wait, an _Impl method pushes its locals onto the context
 * so the next run can pop them in reverse order. The close sequence shares records in
 * _commRefRecordCollectionChild, keyed by upper-case communication reference, while the
 * transaction sequence reads and removes records in _commRefRecordCollectionParent.
 */
namespace BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Managers.Communication
{
    using System;
    using System.Collections;
    using System.Globalization;
    using BrinoLin.Infrastructure;
    using BrinoLin.Infrastructure.DesignByContract;
    using BrinoLin.Infrastructure.Exceptions;
    using BrinoLin.Infrastructure.Logging;
    using BrinoLin.Infrastructure.AsynchronousExecution;
    using BrinoLin.Infrastructure.AsynchronousExecution.Implementation;
    using BrinoLin.Services.Implementation.Clients.Extension.Fdt.Communication.CommunicationManagementService;
    using BrinoLin.Services.Implementation.Clients.Application.Communication.CommunicationManagementService;
    using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine.Signals;
    using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Types;
    using BrinoLin.Services.Application.Communication;
    using TransactionManagementService = BrinoLin.Services.Application.Communication.TransactionManagementService;
    using BrinoLin.Services.Implementation.Clients.Application.Communication.TransactionManagementService;
    using BrinoLin.Services.Implementation.Clients.Extension.Fdt.Communication.TransactionManagementService;
    using BrinoLin.Services.Extension.Fdt.Application.Communication.FdtCommunicationTranslationService;
    using BrinoLin.Services.Extension.Fdt.Implementation.Clients.Application.Communication.FdtCommunicationTranslationService;
    using TransactionResponseBase = PrireLin.Services.Application.Communication.TransactionManagementService.TransactionResponseBase;
    using AutomaticBreakpoints = BrinoLin.Infrastructure.AsynchronousExecution.AutomaticBreakpoints;
    using Diagnostics = System.Diagnostics;
    using FDTSignals = BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine.Signals.SignalParameter.FDTSignals;

    internal partial class CommunicationManagerActionLayer
    {

        #region Implementation for sequence "Sequence_CloseConnectionRequest"

        /// <summary>
        /// Runs in three steps: have the translation client translate the FDT disconnect request,
        /// then answer the FDT caller and forward the close to the transaction management client,
        /// then report the close result through the channel callback and clean up the record.
        /// Position 0 starts from the top, and positions 1 to 3 resume after the matching
        /// WaitForResponse.
        /// </summary>
        private void Sequence_CloseConnectionRequest_Impl_724506CA(SequenceContext context, Int32 callIdentifier, CallRuntimeInformation callRuntimeInformation)
        {
            if ( context.ExecutionPosition < 0 ) throw new ExecutionNotStartedException();
            context.ExecutionState = SequenceContext.SequenceExecutionState.Running;

                // All locals are declared before the step blocks so they can be restored on resume
                // and carried from one step to the next.
                FDTSignals.IFdtCommunicationDataContainer.Incoming.DisconnectRequest.Request lRequest = default(FDTSignals.IFdtCommunicationDataContainer.Incoming.DisconnectRequest.Request);
                CallRuntimeInformation lTranslationResponseCall = default(CallRuntimeInformation);
                FdtCommunicationTranslationClientData.DisconnectRequestResponse lFdtCommCloseResponse = default(FdtCommunicationTranslationClientData.DisconnectRequestResponse);
                string lCommRef = default(string);
                bool lSucc = default(bool);
                FDTSignals.IFdtCommunicationDataContainer.Incoming.DisconnectRequest.Response lResponse = default(FDTSignals.IFdtCommunicationDataContainer.Incoming.DisconnectRequest.Response);
                CallRuntimeInformation lResponseCallDescr = default(CallRuntimeInformation), lCloseResponseCallDescr = default(CallRuntimeInformation);
                CommunicationManagementClientData.CloseConnectionResponse lResponse2 = default(CommunicationManagementClientData.CloseConnectionResponse);
                FdtCommCloseResponseParameters lParameters = default(FdtCommCloseResponseParameters);
                bool lSucc2 = default(bool);

            int position = context.ExecutionPosition;
            if (position != 0)
            {
                // Locals are popped in exact reverse of the push order in saveState; adding or
                // reordering a local means changing both lists, or these casts fail.
                lSucc2 = (bool)context.PopObject();
                lParameters = (FdtCommCloseResponseParameters)context.PopObject();
                lResponse2 = (CommunicationManagementClientData.CloseConnectionResponse)context.PopObject();
                lCloseResponseCallDescr = (CallRuntimeInformation)context.PopObject();
                lResponseCallDescr = (CallRuntimeInformation)context.PopObject();
                lResponse = (FDTSignals.IFdtCommunicationDataContainer.Incoming.DisconnectRequest.Response)context.PopObject();
                lSucc = (bool)context.PopObject();
                lCommRef = (string)context.PopObject();
                lFdtCommCloseResponse = (FdtCommunicationTranslationClientData.DisconnectRequestResponse)context.PopObject();
                lTranslationResponseCall = (CallRuntimeInformation)context.PopObject();
                lRequest = (FDTSignals.IFdtCommunicationDataContainer.Incoming.DisconnectRequest.Request)context.PopObject();
            }
            // Position 3 is the last resume point, after the final yield, so any larger value
            // means the sequence already ran to its end.
            if (position > 3) throw new ExecutionFinishedException();

            // Called at each of the three suspend points. It stores every local and refreshes the
            // two arguments in SequenceParameters, which the proxy reads back to call this method
            // again.
            Action saveState = () =>
            {
                context.PushObject(lRequest);
                context.PushObject(lTranslationResponseCall);
                context.PushObject(lFdtCommCloseResponse);
                context.PushObject(lCommRef);
                context.PushObject(lSucc);
                context.PushObject(lResponse);
                context.PushObject(lResponseCallDescr);
                context.PushObject(lCloseResponseCallDescr);
                context.PushObject(lResponse2);
                context.PushObject(lParameters);
                context.PushObject(lSucc2);
                context.SequenceParameters[0] = callIdentifier;
                context.SequenceParameters[1] = callRuntimeInformation;
            };

            if ( position <= 0 ) {

                // The automatic-breakpoint check is repeated at the start of every step, so a
                // debugger can stop at each resume.
                if ( AutomaticBreakpoints.ProcessAtomaticBreak(context) ) Diagnostics.Debugger.Break();

                LogTrace.Communication.Enter(this, "Sequence_CloseConnectionRequest", callRuntimeInformation);


                #region Copy In and if necessary translate request
                //// Get the request parameters from the call description and cast it to the correct type.
                lRequest = callRuntimeInformation.DestinationMethodParameters[0] as BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine.Signals.SignalParameter.FDTSignals.IFdtCommunicationDataContainer.Incoming.DisconnectRequest.Request;

                // The request is read from DestinationMethodParameters[0] with an as-cast, so any
                // other type gives null and this line throws on Channel.
                LogTrace.Communication.Call(this, "Translation:DisconnectRequest", lRequest.Channel, lRequest.FieldbusFrame);
                // The FDT channel and fieldbus frame go to the translation client under this
                // sequence's RequestIdentifier; step 1 reads its answer from ExecutionResult.
                this._childTranslationClient.DisconnectRequestRequest(context.RequestIdentifier, new DisconnectRequestRequestData(lRequest.Channel, lRequest.FieldbusFrame));
                context.Yield();
                // If the sequence has to wait, the state is saved and the method returns, and the
                // next run enters with position 1. Otherwise BreakAfterYield is set and execution
                // falls straight into step 1 in this same call.
                if ( context.WaitForResponse(1) )
                {
                    saveState();
                    return ;
                }
                context.BreakAfterYield = true;
                #endregion
            }
            if (position <= 1)
            {
                if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) Diagnostics.Debugger.Break();
                // The translation answer is taken from the ExecutionResult left by the previous
                // wait.
                lTranslationResponseCall = context.ExecutionResult.ToObject() as CallRuntimeInformation;
                lFdtCommCloseResponse = lTranslationResponseCall.DestinationMethodParameters[0] as FdtCommunicationTranslationClientData.DisconnectRequestResponse;
                // The reference is normalized: null becomes empty so ToUpper cannot throw, and it
                // is upper-cased with the invariant culture to match the record keys and the
                // assertion in step 2. For example, "ab12" becomes "AB12".
                lCommRef = lFdtCommCloseResponse.Parameters.CommunicationReference;
                if (lCommRef == null) lCommRef = string.Empty;
                lCommRef = lCommRef.ToUpper(CultureInfo.InvariantCulture);
                // Success needs all three: the translation succeeded, a record exists for the
                // reference, and that connection is not already aborted, closed or closing. The
                // indexer is reached only after ContainsKey passed.
                lSucc = lFdtCommCloseResponse.IsSuccessful();
                lSucc &= _commRefRecordCollectionChild.ContainsKey(lCommRef);
                if (lSucc) lSucc &= !_commRefRecordCollectionChild[lCommRef].ConnectionAbortedClosedOrClosing();

                #region Send Response - as soon as translation is finished
                // The FDT caller is answered right after translation and before the real close, so
                // this answer only says whether the close was accepted; the final result goes out
                // later through OnDisconnectResponse.
                lResponse = new FDTSignals.IFdtCommunicationDataContainer.Incoming.DisconnectRequest.Response(lSucc);
                lResponseCallDescr = callRuntimeInformation.CreateResponse(lResponse);


            _fdtOutgoingCallAdapter.Execute(callIdentifier, lResponseCallDescr);

                #endregion

                // On refusal the sequence ends here, with no close request sent and no record
                // changed.
                if (!lSucc)
                {
                    context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
                    return ;
                }

                #region Copy out and if necessary translate response
                LogTrace.Communication.Call(this, "CloseConnectionRequest", _commRefRecordCollectionChild[lCommRef].Handle, lFdtCommCloseResponse.Parameters.RequestParameters);
                // The close goes to the transaction management client with the record's connection
                // handle and the translated request parameters.
                this._transactionManagementClient.CloseConnectionRequest(context.RequestIdentifier, _commRefRecordCollectionChild[lCommRef].Handle, lFdtCommCloseResponse.Parameters.RequestParameters);
                // The record is marked closing before the wait, so a second disconnect for the
                // same reference fails the check above while this one is pending.
                _commRefRecordCollectionChild[lCommRef].MarkConnectionClosing(context);
                context.Yield();
                if ( context.WaitForResponse(2) )
                {
                    saveState();
                    return ;
                }
                context.BreakAfterYield = true;
                #endregion
            }
            if (position <= 2)
            {
                #region Evaluate and if necessary translate response and send vendor event
                if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) Diagnostics.Debugger.Break();

                // The close response arrives as ExecutionResult. Its parameters are cast to
                // FdtCommCloseResponseParameters, and also to FdtCloseResponseParameters to reach
                // the XML document.
                lCloseResponseCallDescr = context.ExecutionResult.ToObject() as CallRuntimeInformation;

                lResponse2 = lCloseResponseCallDescr.DestinationMethodParameters[0] as CommunicationManagementClientData.CloseConnectionResponse;
                lParameters = lResponse2.Parameters as FdtCommCloseResponseParameters;
                // The assertion accepts a response that carries the same reference, compared in
                // upper case, or carries an empty Guid.
                DbC.Assert(this, (lParameters.CommunicationReference.ToString().ToUpper(CultureInfo.InvariantCulture) == lCommRef) || (lParameters.CommunicationReference == Guid.Empty), "Response shall have the same CommRef as request!");

                lSucc2 = lResponse2.ResponseCode.IsSuccess();

                LogTrace.Communication.Call(this, "OnDisconnectResponse", lRequest.Channel, lParameters.CommunicationReference.ToString(), lSucc2, lRequest.InvokeId, ((FdtCloseResponseParameters)lParameters).FdtXmlDocument );
                // The callback gets the channel and InvokeId from the original request plus the
                // normalized reference, so the FDT side can match it to its disconnect call. It is
                // sent whether the close succeeded or not.
                _fdtOutgoingCallAdapter.ChannelCallbacks.OnDisconnectResponseRequest(null, context.RequestIdentifier, lRequest.Channel, lCommRef, lSucc2, lRequest.InvokeId, ((FdtCloseResponseParameters)lParameters).FdtXmlDocument );

                // The record is marked closed only on success and only if it is still present. It
                // is removed only when no child transactions remain; otherwise it stays in the
                // collection, marked closed.
                if (lSucc2 && _commRefRecordCollectionChild.ContainsKey(lCommRef))
                {
                    _commRefRecordCollectionChild[lCommRef].MarkConnectionClosed();
                    DbC.DebugAssert(this, _commRefRecordCollectionChild[lCommRef].ChildTransactionsCount <= 0, "Sequence_CloseConnectionRequest: After successful CloseResponse, no transaction must be pending!");
                    if (_commRefRecordCollectionChild[lCommRef].ChildTransactionsCount <= 0) _commRefRecordCollectionChild.Remove(lCommRef);
                }
                // A final yield before finishing; resuming at position 3 skips every step and goes
                // straight to the termination below.
                context.Yield();
                if ( context.WaitForResponse(3) )
                {
                    saveState();
                    return ;
                }
                context.BreakAfterYield = true;
                #endregion
            }
            // Reached either by falling through from step 2 or by resuming with position 3.
            if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) Diagnostics.Debugger.Break();
            LogTrace.Communication.TerminateNormally(this, "Sequence_CloseConnectionRequest");
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
            return ;
        }

        /// <summary>
        /// Stored as the context's SequenceFunction; it rebuilds the typed arguments from
        /// SequenceParameters[0] and [1], which saveState refreshes before each suspend.
        /// </summary>
        [SequenceImplementationFound()]
        private void Sequence_CloseConnectionRequest_Proxy_724506CA(SequenceContext context)
        {
            object[] p = context.SequenceParameters;
                Sequence_CloseConnectionRequest_Impl_724506CA(context, (System.Int32)p[0], (CallRuntimeInformation)p[1]);
        }

        /// <summary>
        /// A null context is replaced by a new one, while a disposed context throws, because a
        /// finished sequence cannot run again on it. The proxy is stored on the context before
        /// CoRoutine.ExecuteSequence receives the arguments.
        /// </summary>
        private void Sequence_CloseConnectionRequest(SequenceContext context, Int32 callIdentifier, CallRuntimeInformation callRuntimeInformation)
        {
            SequenceFunction proxy = new SequenceFunction(Sequence_CloseConnectionRequest_Proxy_724506CA);
            if(context == null) context = new SequenceContext();
            if (context.IsDisposed()) throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
              context.ContextInformation.SequenceFunction = proxy;
            CoRoutine.ExecuteSequence(context, callIdentifier, callRuntimeInformation);
        }
        #endregion

        /// <summary>
        /// Handles the parent connection's close without a sequence of its own. It clears
        /// _commDtmParentCommActive, runs the online-state sequence with false on a fresh context,
        /// and answers the port found in DestinationMethodParameters[0].
        /// </summary>
        public void CloseConnectionResponse(Int32 callIdentifier, CallRuntimeInformation requestCall)
        {
            LogTrace.Communication.Enter(this, "CloseConnectionResponse", callIdentifier, requestCall);
            this._commDtmParentCommActive = false;

            TransactionManagementProvidedService transPort = (TransactionManagementProvidedService)requestCall.DestinationMethodParameters[0];

            //// We are not connected anymore!
            Sequence_OnOnlineStateChangedRequest(new SequenceContext(_sequenceDomainName), false);

            // The answer always carries Success and null close parameters, under the caller's
            // callIdentifier so it matches the request.
            CommunicationManagementClientData.CloseConnectionResponse response = new CommunicationManagementClientData.CloseConnectionResponse(callIdentifier, CoDIAException.Success, (BrinoLin.Services.Application.Communication.CommunicationManagementService.CloseResponseParameters)null);
            CallRuntimeInformation responseCall = requestCall.CreateResponse(response);

            transPort.Execute(callIdentifier, responseCall);
            LogTrace.Communication.TerminateNormally(this, "CloseConnectionResponse", responseCall);
        }

        /// <summary>
        /// Each call starts the transaction sequence on its own new context in _sequenceDomainName.
        /// </summary>
        internal virtual void TransactionRequestRequest(Int32 callIdentifier, CallRuntimeInformation callRuntimeInformation)
        {
            Sequence_TransactionRequestRequest(new SequenceContext(_sequenceDomainName), callIdentifier, callRuntimeInformation);
        }

        #region Implementation for sequence "Sequence_TransactionRequestRequest"

        /// <summary>
        /// This function is called when the Fdt Dtm wants to execute transactions on a connection.
        /// </summary>
        /// <param name="callIdentifier">Unique identifier for this call</param>
        private void Sequence_TransactionRequestRequest_Impl_51087EE3(SequenceContext context, Int32 callIdentifier, CallRuntimeInformation callRuntimeInformation)
        {
            // Runs in two steps: start one child sequence per transaction and wait, then combine
            // the child results into one ExecuteTransactionsResponse. Positions above 1 throw
            // ExecutionFinishedException.
            if ( context.ExecutionPosition < 0 ) throw new ExecutionNotStartedException();
            context.ExecutionState = SequenceContext.SequenceExecutionState.Running;

                // Only transPort, handle, transactions and transactionTable are carried across the
                // wait; every other local is computed after the resume.
                TransactionManagementProvidedService transPort = default(TransactionManagementProvidedService);
                ConnectionHandle handle = default(ConnectionHandle);
                FdtTransactionRequestParameters[] transactions = default(FdtTransactionRequestParameters[]);
                Hashtable transactionTable = default(Hashtable);
                TransactionResponseBase[] transactionResults = default(TransactionResponseBase[]);
                CoDIAException executionResponseCode = default(CoDIAException);
                bool invalidTransactionEncountered = default(bool);
                int transactionIndex = default(int);
                SequenceContext tdRequestChildContext = default(SequenceContext);
                TransactionManagementClientData.ExecuteTransactionsResponse executeTransactionResponse = default(TransactionManagementClientData.ExecuteTransactionsResponse);
                CallRuntimeInformation responseCall = default(CallRuntimeInformation);
                CommRefRecord commrefRecord = default(CommRefRecord);
                object[] construct = default(object[]);
                CallRuntimeInformation messageCallInfo = default(CallRuntimeInformation);

            int position = context.ExecutionPosition;
            if (position != 0)
            {
                // These are popped in reverse of the push order used before the wait below.
                transactionTable = (Hashtable)context.PopObject();
                transactions = (FdtTransactionRequestParameters[])context.PopObject();
                handle = (ConnectionHandle)context.PopObject();
                transPort = (TransactionManagementProvidedService)context.PopObject();
            }
            if (position > 1) throw new ExecutionFinishedException();

            if ( position <= 0 ) {

                if ( AutomaticBreakpoints.ProcessAtomaticBreak(context) ) Diagnostics.Debugger.Break();

                LogTrace.Communication.Enter(this, "Sequence_TransactionRequestRequest", callIdentifier, callRuntimeInformation);
                
                // Parameter slots 0, 1 and 3 hold the port to answer, the connection handle and
                // the FDT transactions; slot 2 is not read here.
                transPort = (TransactionManagementProvidedService)callRuntimeInformation.DestinationMethodParameters[0];
			    handle = (ConnectionHandle)callRuntimeInformation.DestinationMethodParameters[1];
                transactions = (FdtTransactionRequestParameters[])callRuntimeInformation.DestinationMethodParameters[3];
                // Each transaction parameter object is the key to its child context, so results
                // can later be read back in array order. Hashtable.Add throws if the same object
                // appears twice in the array.
                transactionTable = new Hashtable(transactions.Length);
                foreach (FdtTransactionRequestParameters fdtTransaction in transactions)
                {
                    SequenceContext childContext = context.NewChild();
                    transactionTable.Add(fdtTransaction, childContext);
                    LogTrace.Communication.Call(this, "Sequence_TransactionRequestRequest", fdtTransaction, handle);
                    // All child sequences are started with the shared handle before this sequence
                    // yields.
                    Sequence_SingleTransactionRequestRequest(childContext, fdtTransaction, handle);
                }
                context.Yield();
                // On an immediate continuation or a resume at position 1, step 1 asserts that
                // every child context is finished.
                if ( context.WaitForResponse(1) )
                {
                    context.PushObject(transPort);
                    context.PushObject(handle);
                    context.PushObject(transactions);
                    context.PushObject(transactionTable);
                    context.SequenceParameters[0] = callIdentifier;
                    context.SequenceParameters[1] = callRuntimeInformation;
                    return ;
                }
                context.BreakAfterYield = true;
            }
            if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) Diagnostics.Debugger.Break();

            // Results are stored at each transaction's index in the original array, so the
            // response keeps request order. For an empty array the response has no results and a
            // Success code.
            transactionResults = new TransactionResponseBase[transactions.Length];
            executionResponseCode = null;
            invalidTransactionEncountered = false;
            transactionIndex = 0;
            foreach (Services.Implementation.Clients.Extension.Fdt.Communication.TransactionManagementService.FdtTransactionRequestParameters transaction in transactions)
            {
                tdRequestChildContext = transactionTable[transaction] as SequenceContext;
                DbC.Assert(this, tdRequestChildContext != null, "No child context found for transaction request");
                DbC.Assert(this, tdRequestChildContext.IsFinished(), "Child context is not finished!");
                // A failed child can leave null here, because its result need not be a
                // TransactionResponseBase; a successful child with a null result is a contract
                // failure.
                transactionResults[transactionIndex] = tdRequestChildContext.ExecutionResult.ToObject() as TransactionResponseBase;
                if (tdRequestChildContext.ExecutionResult.IsSuccessful() && transactionResults[transactionIndex] == null) DbC.Fail(this, "No transaction response fur successful return value, but: " + tdRequestChildContext.ExecutionResult.ToObject());
                // Only the first failing child's code is kept. For example, with three
                // transactions where the second fails with code A and the third with code B, the
                // overall code is A.
                if (!tdRequestChildContext.ExecutionResult.IsSuccessful() && executionResponseCode == null) executionResponseCode = tdRequestChildContext.ExecutionResult.ResponseCode;
                // An InvalidTransactionException from any child, not only the first failure,
                // triggers the abort handling below.
                if (tdRequestChildContext.ExecutionResult.ResponseCode is TransactionManagementService.InvalidTransactionException) invalidTransactionEncountered = true;
                transactionIndex++;
            }
            // When no child failed, the code is still null here and becomes Success.
            if (executionResponseCode == null) executionResponseCode = CoDIAException.Success;
            executeTransactionResponse = new TransactionManagementClientData.ExecuteTransactionsResponse(callIdentifier, executionResponseCode, handle, transactionResults);

            responseCall = callRuntimeInformation.CreateResponse(executeTransactionResponse);
            if (invalidTransactionEncountered)
            {
                Log.Error(this, "Executing transaction(s) was not successful: " + executionResponseCode);

                // The parent record is looked up by connection handle and checked for null. Abort
                // handling is skipped for a connection that is already aborted, closed or closing,
                // so it runs once per connection.
                commrefRecord = _commRefRecordCollectionParent[handle];
                if (commrefRecord != null && !commrefRecord.ConnectionAbortedClosedOrClosing())
                {
                    construct = new object[] { handle, null };
                    // The ConnectionAbortedNotification carries the handle and a null second
                    // argument, and it is sent on the same port before the transaction response.
                    messageCallInfo = new CallRuntimeInformation(CoDIASignals.ParentCommunicationPort.CommunicationManagementService.ConnectionAbortedNotification, construct);
                    transPort.Execute(callIdentifier, messageCallInfo);
                    transPort.Execute(callIdentifier, responseCall);
                    // After both messages the record is marked closed, its pending transactions
                    // are ended, it is removed by its reference, and the online state is switched
                    // off if needed.
                    commrefRecord.MarkConnectionClosed();
                    TerminatePendingTransactions(commrefRecord.CommRef);
                    _commRefRecordCollectionParent.Remove(commrefRecord.CommRef);
                    SendOnOnlineStateChangedFalseIfNecessary();
                }
                else transPort.Execute(callIdentifier, responseCall);
            }
            else transPort.Execute(callIdentifier, responseCall);
            // Every branch above sends exactly one transaction response before the sequence is
            // marked finished.
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
            return ;
        }

        /// <summary>
        /// Stored as the context's SequenceFunction; it rebuilds the arguments from
        /// SequenceParameters[0] and [1], which were set before the wait.
        /// </summary>
        [SequenceImplementationFound()]
        private void Sequence_TransactionRequestRequest_Proxy_51087EE3(SequenceContext context)
        {
            object[] p = context.SequenceParameters;
                Sequence_TransactionRequestRequest_Impl_51087EE3(context, (System.Int32)p[0], (CallRuntimeInformation)p[1]);
        }

        /// <summary>
        /// A null context is replaced by a new one, and a disposed context throws; the proxy is
        /// stored on the context before CoRoutine.ExecuteSequence runs it.
        /// </summary>
        protected void Sequence_TransactionRequestRequest(SequenceContext context, Int32 callIdentifier, CallRuntimeInformation callRuntimeInformation)
        {
            SequenceFunction proxy = new SequenceFunction(Sequence_TransactionRequestRequest_Proxy_51087EE3);
            if(context == null) context = new SequenceContext();
            if (context.IsDisposed()) throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
              context.ContextInformation.SequenceFunction = proxy;
            CoRoutine.ExecuteSequence(context, callIdentifier, callRuntimeInformation);
        }
        #endregion

    }
}

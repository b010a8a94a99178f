/*
 * Opens a connection through the FDT side by running a resumable sequence. It sends a
 * ConnectRequest, collects the FDT reply and the OnConnectResponse in whichever order they arrive,
 * passes the fieldbus frame to the parent translation client, and reports the outcome to the
 * caller. At each wait it pushes all local variables onto the SequenceContext and returns. On
 * resume, the proxy restores the parameters from SequenceParameters and the impl pops the locals
 * in the reverse of the push order. The invoke id allocated at the start lets an incoming
 * OnConnectResponse find the waiting sequence through _invokeIdContainer. Successful connections
 * are recorded in _commRefRecordCollectionParent, keyed by the upper-cased communication
 * reference.
 */
namespace BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Managers.Communication
{
    using System;
    using System.Diagnostics;
    using System.Globalization;
    using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.FDTOutgoingCallAdapter;
    using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Types;
    using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Types.Interfaces;
    using BrinoLin.Infrastructure.AsynchronousExecution;
    using BrinoLin.Infrastructure.AsynchronousExecution.Implementation;
    using BrinoLin.Infrastructure.DesignByContract;
    using BrinoLin.Infrastructure.Exceptions;
    using BrinoLin.Infrastructure.Logging;
    using BrinoLin.Services.Application.Communication;
    using BrinoLin.Services.Application.Communication.CommunicationManagementService;
    using BrinoLin.Services.Extension.Fdt.Application.Communication.FdtCommunicationTranslationService;
    using BrinoLin.Services.Extension.Fdt.Implementation.Clients.Application.Communication.FdtCommunicationTranslationService;
    using BrinoLin.Services.Implementation.Clients.Application.Communication.CommunicationManagementService;
    using BrinoLin.Services.Implementation.Clients.Extension.Fdt.Communication.CommunicationManagementService;
    using BrinoLin.Test.Unit.Components.Hosts.FDT12Host.FDT.DTMBusinessObject;
    using ConnectRequestResponse = BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine.Signals.SignalParameter.FDTSignals.IFdtCommunicationDataContainer.Outgoing.ConnectRequest.Response;
    using OnConnectResponseRequest = BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine.Signals.SignalParameter.FDTSignals.IFdtCommunicationEventsDataContainer.Incoming.OnConnectResponse.Request;
    using OnConnectResponseResponse = BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine.Signals.SignalParameter.FDTSignals.IFdtCommunicationEventsDataContainer.Incoming.OnConnectResponse.Response;
    using TranslationOnConnectResponseResponse = BrinoLin.Services.Extension.Fdt.Implementation.Clients.Application.Communication.FdtCommunicationTranslationService.FdtCommunicationTranslationClientData.OnConnectResponseResponse;
    using OpenConnectionResponse = BrinoLin.Services.Implementation.Clients.Application.Communication.CommunicationManagementService.CommunicationManagementClientData.OpenConnectionResponse;

    internal partial class CommunicationManagerActionLayer
    {

        /// <summary>
        /// Coroutine body of the open-connection sequence: ExecutionPosition picks the case to run.
        /// A wait that must suspend breaks out of the switch so the state is saved; a response that
        /// is already available is handled at once by jumping straight to the next case. Cases 5 to
        /// 7 are never resume points and are reached only by goto. The method ends either in case 7
        /// with the state set to Finished, or after pushing every local for a later call.
        /// </summary>
        [SynchronousExecutionAllowed]
        private void Sequence_ConnectRequestRequest_Impl_D95F6EB8(
                SequenceContext context,
                int callIdentifier,
                CallRuntimeInformation callRuntimeInformation)
        {
            // Local variables
            TransactionManagementProvidedService transactionManagementProvidedService = null;
            // All locals are declared up front so that the same set can be saved before a wait and
            // restored on resume; a new local has to be added to both the pop list at the top and
            // the push list at the bottom.
            int applicationProtocolDomanId = 0; 
            string communicationReference = null;
            FdtOpenRequestParameters fdtOpenRequestParameters = null;
            string invokeId = null;
            CallRuntimeInformation callRuntimeInformation0_onConnectRequestRequestResponse = null;
            CallRuntimeInformation callRuntimeInformation1_onOnConnectRequest = null;
            CallRuntimeInformation callRuntimeInformation2_onConnectResponseRequest = null;
            ConnectRequestResponse connectRequestResponse = null;
            OnConnectResponseRequest onConnectResponseRequest = null;
            OpenConnectionResponse openConnectionResponse = null;
            int reqNoOnConnRequest = 0;
            string OnConnFrame = null;
            CallRuntimeInformation callRuntimeInformation3_onConnectResponseResponse = null;
            TranslationOnConnectResponseResponse onConnectResponseResponse = null;
            string communicationReferenceOnConnResp = null;
            bool isDeviceResponseSuccesful = false;
            OnConnectResponseResponse onConnectResponseResponse2 = null;
            OpenResponseParameters openResponseParameters = null;
            bool isFirstConnection = false;
            ConnectionHandle connectionHandle = null;
            CoDIAException exTP = null;
            string errorMessage = null;
            CoDIAException rspCode = null;
            CoDIAException rspCode2 = null;
            CallRuntimeInformation callRuntimeInformation4_runtimeInformationResponse = null;

            // Prepare coroutine
            if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();
            context.ExecutionState = SequenceContext.SequenceExecutionState.Running;

            // Restore the local variables of a suspended sequence
            if (context.ExecutionPosition != 0)
            {
                // Popped in exactly the reverse of the push order at the end of the method; any
                // mismatch would fail a cast or put values into the wrong variables.
                callRuntimeInformation4_runtimeInformationResponse = (CallRuntimeInformation)context.PopObject();
                rspCode2 = (CoDIAException)context.PopObject();
                rspCode = (CoDIAException)context.PopObject();
                errorMessage = (string)context.PopObject();
                exTP = (CoDIAException)context.PopObject();
                connectionHandle = (ConnectionHandle)context.PopObject();
                isFirstConnection = (bool)context.PopObject();
                openResponseParameters = (OpenResponseParameters)context.PopObject();
                onConnectResponseResponse2 = (OnConnectResponseResponse)context.PopObject();
                isDeviceResponseSuccesful = (bool)context.PopObject();
                communicationReferenceOnConnResp = (string)context.PopObject();
                onConnectResponseResponse = (TranslationOnConnectResponseResponse)context.PopObject();
                callRuntimeInformation3_onConnectResponseResponse = (CallRuntimeInformation)context.PopObject();
                OnConnFrame = (string)context.PopObject();
                reqNoOnConnRequest = (int)context.PopObject();
                openConnectionResponse = (OpenConnectionResponse)context.PopObject();
                onConnectResponseRequest = (OnConnectResponseRequest)context.PopObject();
                connectRequestResponse = (ConnectRequestResponse)context.PopObject();
                callRuntimeInformation1_onOnConnectRequest = (CallRuntimeInformation)context.PopObject();
                callRuntimeInformation2_onConnectResponseRequest = (CallRuntimeInformation)context.PopObject();
                callRuntimeInformation0_onConnectRequestRequestResponse = (CallRuntimeInformation)context.PopObject();
                invokeId = (string)context.PopObject();
                fdtOpenRequestParameters = (FdtOpenRequestParameters)context.PopObject();
                communicationReference = (string)context.PopObject();
                applicationProtocolDomanId = (int)context.PopObject();
                transactionManagementProvidedService = (TransactionManagementProvidedService)context.PopObject();
            }

            // Throw an exception if there is no more data to process
            if (context.ExecutionPosition > 4) throw new ExecutionFinishedException();

            // Only positions 0 to 4 are entry points: 0 starts the sequence and 1 to 4 are the
            // values passed to WaitForResponse. Any larger position is rejected by the check
            // above.
            switch (context.ExecutionPosition) {
                case 0:
                    // When the diagnostic automatic-breakpoint helper returns true for this
                    // context, a debugger break is requested; each resumable case begins with the
                    // same line.
                    if (BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();
                    #region Method logging

                    LogTrace.Communication.Enter(this, "OpenConnection", callRuntimeInformation);

                    #endregion

                    // redirect input parameter
                    transactionManagementProvidedService = (TransactionManagementProvidedService)callRuntimeInformation.DestinationMethodParameters[0]; // sender of request
                    // The caller packs the request as four parameters in this order: sender,
                    // protocol domain id, communication reference and FDT open parameters. The
                    // sender read from slot 0 is the one that receives the final response in case
                    // 7.
                    applicationProtocolDomanId = (int)callRuntimeInformation.DestinationMethodParameters[1];
                    communicationReference = (string)callRuntimeInformation.DestinationMethodParameters[2];
                    fdtOpenRequestParameters = (FdtOpenRequestParameters)callRuntimeInformation.DestinationMethodParameters[3];

                    // prepare and store FDT protocol ID for later response check
                    invokeId = _invokeIdContainer.New(context.RequestIdentifier);

                    // map to FDT
                    #region Method logging

                    LogTrace.Communication.Call(this, "ConnectRequest", invokeId, fdtOpenRequestParameters.ProtocolId, fdtOpenRequestParameters.FdtXmlDocument);

                    #endregion

                    // The invoke id created above is registered against this sequence's request
                    // identifier, so OnConnectResponseRequest can later find this sequence from
                    // the invoke id that the FDT side sends back.
                    _fdtOutgoingCallAdapter.CommunicationCallbacks.ConnectRequestRequest(_communicationConnector, context.RequestIdentifier, invokeId, fdtOpenRequestParameters.ProtocolId, fdtOpenRequestParameters.FdtXmlDocument);
                    // wait for FDT response
                    context.Yield();
                    // WaitForResponse(1) names case 1 as the resume point. When it returns true,
                    // the break leaves the switch so the locals are pushed and the method returns;
                    // otherwise execution continues straight into case 1.
                    if (context.WaitForResponse(1)) break;
                    context.BreakAfterYield = true;
                    goto case 1;

                case 1:
                    if (BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();
                    // That was the ConnectRequestRequest response or the OnConnectResponse request
                    callRuntimeInformation0_onConnectRequestRequestResponse = context.ExecutionResult.ToObject() as CallRuntimeInformation;

                    // Reset variables for later evaluation
                    callRuntimeInformation1_onOnConnectRequest = null;
                    // Cleared before the type test so that only the branch taken below sets the
                    // OnConnectResponse variables.
                    onConnectResponseRequest = null;

                    // check if ConnectRequestResponse or OnConnectResponse
                    if (callRuntimeInformation0_onConnectRequestRequestResponse.DestinationMethodParameters[0] is ConnectRequestResponse)
                    {
                        // It must be the connect request response
                        callRuntimeInformation2_onConnectResponseRequest = callRuntimeInformation0_onConnectRequestRequestResponse;

                        // In this branch the FDT reply to ConnectRequest came first; it is kept in
                        // the same variable that case 3 fills when the reply comes second, so case
                        // 5 reads it the same way on both paths.
                        connectRequestResponse = callRuntimeInformation2_onConnectResponseRequest.DestinationMethodParameters[0] as ConnectRequestResponse;

                        // Is connection request accepted?
                        if (connectRequestResponse.RequestAccepted) {
                            // wait for FDT onConnectResponse
                            context.Yield();
                            if (context.WaitForResponse(2)) break;
                            context.BreakAfterYield = true;
                            goto case 2;
                        }
                        // A refused ConnectRequest skips the OnConnectResponse wait entirely and
                        // goes to case 6, which answers the caller with
                        // CannotOpenConnectionException.
                        goto case 6;
                    }

                    // Seems that the OnConnectResponse was already delivered by the DTM! Continue since the OnConnectResponse relates to a Connection Request.
                    // remember onConnectResponse request
                    callRuntimeInformation1_onOnConnectRequest = context.ExecutionResult.ToObject() as CallRuntimeInformation;
                    // Any other first result is treated as the OnConnectResponse request, which
                    // can arrive before the reply to ConnectRequest; it is kept until that reply
                    // is read in case 3.
                    onConnectResponseRequest = callRuntimeInformation0_onConnectRequestRequestResponse.DestinationMethodParameters[0] as OnConnectResponseRequest;
                    reqNoOnConnRequest = context.ExecutionResult.RequestIdentifier;

                    // wait for FDT ConnectRequest response
                    context.Yield();
                    // Resumes in case 3, which expects the ConnectRequest reply.
                    if (context.WaitForResponse(3)) break;
                    context.BreakAfterYield = true;
                    goto case 3;

                case 2:
                    if (BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();
                    // OnConnectResponse request after the accepted ConnectRequestResponse
                    callRuntimeInformation1_onOnConnectRequest = context.ExecutionResult.ToObject() as CallRuntimeInformation;
                    // The ConnectRequest was already accepted in case 1, so this result is the
                    // OnConnectResponse request, and case 5 proceeds without another wait.
                    onConnectResponseRequest = callRuntimeInformation1_onOnConnectRequest.DestinationMethodParameters[0] as OnConnectResponseRequest;
                    reqNoOnConnRequest = context.ExecutionResult.RequestIdentifier;
                    goto case 5;


                case 3:
                    if (BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();
                    // ConnectRequestResponse after the OnConnectResponse request
                    callRuntimeInformation2_onConnectResponseRequest = context.ExecutionResult.ToObject() as CallRuntimeInformation;
                    // When the OnConnectResponse came first, the ConnectRequest reply is read
                    // here; the assertion states that an OnConnectResponse is only expected for an
                    // accepted request.
                    connectRequestResponse = callRuntimeInformation2_onConnectResponseRequest.DestinationMethodParameters[0] as ConnectRequestResponse;
                    DbC.Assert(this, connectRequestResponse.RequestAccepted, "When a nested OnConnectResponse arrives, request must have been accepted");
                    goto case 5;

                // Both the ConnectRequest reply and the OnConnectResponse request are set on every
                // path into this case. The acceptance check repeats the one in case 1, so that on
                // the path from case 3 a refused request is also sent to case 6.
                case 5: // OnConnectResponse request available
                    // Is connection request accepted?
                    if (!connectRequestResponse.RequestAccepted) goto case 6;

                    // The request identifier of the OnConnectResponse request was kept in case 1 or
                    // case 2, because the reply to the FDT side is sent under that number, not
                    // under the sequence's own one.
                    OnConnFrame = onConnectResponseRequest.FieldbusFrame;

                    #region Method logging

                    LogTrace.Communication.Call(this, "Translation:OnConnectResponse", OnConnFrame);

                    #endregion

                    // The fieldbus frame from the FDT side goes to the parent translation client
                    // under this sequence's own request identifier; the sequence then waits at
                    // case 4 for the translation result.
                    _parentTranslationClient.OnConnectResponseRequest(context.RequestIdentifier, new OnConnectResponseRequestData(OnConnFrame));
                    // wait for TP  response
                    context.Yield();
                    if (context.WaitForResponse(4)) break;
                    context.BreakAfterYield = true;
                    goto case 4;


                case 4:
                    if (BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();
                    // OnConnectResponse response: check whether successful
                    callRuntimeInformation3_onConnectResponseResponse = context.ExecutionResult.ToObject() as CallRuntimeInformation;
                    // The translation result arrives as the first destination parameter of the
                    // resuming call.
                    onConnectResponseResponse = callRuntimeInformation3_onConnectResponseResponse.DestinationMethodParameters[0] as TranslationOnConnectResponseResponse;

                    // Missing parameters give a null reference, which the next line turns into an
                    // empty string so that the upper-casing and the collection lookup below never
                    // receive null.
                    communicationReferenceOnConnResp = onConnectResponseResponse.Parameters != null ? onConnectResponseResponse.Parameters.CommunicationReference : null;
                    if (communicationReferenceOnConnResp == null) communicationReferenceOnConnResp = string.Empty;
                    // Upper-cased with the invariant culture so that records are keyed
                    // consistently; for example, a response reference "ab12" is stored and looked
                    // up as "AB12".
                    communicationReferenceOnConnResp = communicationReferenceOnConnResp.ToUpper(CultureInfo.InvariantCulture);
                    // The device counts as successful only when both the translation response and
                    // the device's own CommunicationException report success; either failure sends
                    // the connection into the rejecting else branch below.
                    isDeviceResponseSuccesful = onConnectResponseResponse.IsSuccessful();
                    if (isDeviceResponseSuccesful)
                        isDeviceResponseSuccesful = ((FdtCommunicationTranslationDeviceResponseData)onConnectResponseResponse.Parameters).CommunicationException.IsSuccess();
                    // The FDT side receives the success flag and the upper-cased reference from
                    // the device response, not the reference the caller passed in.
                    onConnectResponseResponse2 = new OnConnectResponseResponse(isDeviceResponseSuccesful, communicationReferenceOnConnResp);

                    // There was an TP response, so pass it on to the FDT API
                    _fdtOutgoingCallAdapter.Execute(reqNoOnConnRequest, callRuntimeInformation1_onOnConnectRequest.CreateResponse(onConnectResponseResponse2));

                    // save open response parameters from TP
                    openResponseParameters = null;
                    // The OnConnectResponse call is answered above before the caller gets its
                    // OpenConnection result. The open response parameters stay null when the
                    // translation response carries no parameters.
                    if (onConnectResponseResponse.Parameters != null)
                        openResponseParameters = onConnectResponseResponse.Parameters.ResponseParameters;

                    // determine return code
                    if (isDeviceResponseSuccesful)
                    {	
                        // Computed before the record is added: an empty collection marks this as
                        // the first connection. For example, Count 0 gives true and starts the
                        // online-state sequence below.
                        isFirstConnection = (_commRefRecordCollectionParent.Count == 0);
                        // The handle returned to the caller uses the caller's original
                        // communication reference and protocol domain id, whereas the record is
                        // keyed by the upper-cased reference from the device response.
                        connectionHandle = new ConnectionHandle(communicationReference, applicationProtocolDomanId);

                        // connection comm reference available?
                        if (!_commRefRecordCollectionParent.ContainsKey(communicationReferenceOnConnResp))
                        {
                            // add comm reference record
                            _commRefRecordCollectionParent.Add(new CommRefRecord(communicationReferenceOnConnResp, connectionHandle, transactionManagementProvidedService));

                            // return response
                            exTP = onConnectResponseResponse.ResponseCode;
                            // When the translation response itself is successful, the device's
                            // CommunicationException replaces ResponseCode as the code returned to
                            // the caller.
                            if (onConnectResponseResponse.IsSuccessful())
                                exTP = ((FdtCommunicationTranslationDeviceResponseData)onConnectResponseResponse.Parameters).CommunicationException;
                            // Only this branch returns a connection handle; the duplicate and
                            // failure branches return null in its place.
                            openConnectionResponse = new OpenConnectionResponse(callIdentifier, exTP, connectionHandle, openResponseParameters);
                            LogTrace.Communication.TerminateNormally(this, "OpenConnection", openConnectionResponse);

                            // Log start communication if this is first connection
                            if (isFirstConnection)
                            {
                                // Started with its own new SequenceContext, separate from this
                                // sequence, and only for the first connection in the collection.
                                Sequence_OnOnlineStateChangedRequest(new SequenceContext(_sequenceDomainName), true);
                            }
                        }
                        else
                        {
                            // Reject connection

                            errorMessage = "Connection could not be opened. The given communicationReference (" + communicationReferenceOnConnResp + ") is already in use.";
                            // A reference already present in the collection is not replaced; the
                            // new connection is rejected and the existing record stays.
                            Log.Error(this, errorMessage);

                            rspCode = onConnectResponseResponse.ResponseCode;
                            // A Success response code is replaced by the device's
                            // CommunicationException; any other code is returned as it is.
                            if (rspCode == CoDIAException.Success)
                                rspCode = ((FdtCommunicationTranslationDeviceResponseData)onConnectResponseResponse.Parameters).CommunicationException;
                            openConnectionResponse = new OpenConnectionResponse(callIdentifier, rspCode, null, openResponseParameters);
                            LogTrace.Communication.TerminateAbnormal(this, "OpenConnection", errorMessage, openConnectionResponse);
                        }
                    }
                    else
                    {
                        // Reject connection

                        Log.Error(this, "Connection could not be opened");
                        rspCode2 = onConnectResponseResponse.ResponseCode;
                        // Same substitution as in the duplicate branch: for example, a translation
                        // code of Success with a failed device exception returns the device's
                        // failure to the caller.
                        if (rspCode2 == CoDIAException.Success)
                            rspCode2 = ((FdtCommunicationTranslationDeviceResponseData)onConnectResponseResponse.Parameters).CommunicationException;
                        openConnectionResponse = new OpenConnectionResponse(callIdentifier, rspCode2, null, openResponseParameters);
                        LogTrace.Communication.TerminateAbnormal(this, "OpenConnection", "Connection could not be opened", openConnectionResponse);
                    }

                    // Every outcome of case 4 continues in case 7, which sends the single
                    // OpenConnection response.
                    goto case 7;

                case 6: // ConnectRequestRequest was not accepted
                    // A refused ConnectRequest has no translation response, so the error, the null
                    // handle and the null open parameters are all built here.
                    exTP = new CannotOpenConnectionException("Connection could not be opened on FDT ConnectRequest error.");
                    openConnectionResponse = new OpenConnectionResponse(callIdentifier, exTP, null, null);
                    LogTrace.Communication.TerminateAbnormal(this, "OpenConnection", "Connection could not be opened on FDT ConnectRequest error.", openConnectionResponse);

                    goto case 7;

                case 7:
                    // The response is built from the original OpenConnection call information and
                    // sent, under the caller's call identifier, to the sender read from parameter
                    // 0 in case 0.
                    callRuntimeInformation4_runtimeInformationResponse = callRuntimeInformation.CreateResponse(openConnectionResponse);
                    transactionManagementProvidedService.Execute(callIdentifier, callRuntimeInformation4_runtimeInformationResponse);

                    // release invoke id
                    _invokeIdContainer.Release(invokeId);

                    // Setting Finished and returning here skips the push block below, so a
                    // completed sequence leaves no saved locals on the context.
                    context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
                    return;

            }

            // Response is outstanding: keep the local variables and parameters until the sequence continues
            context.PushObject(transactionManagementProvidedService);
            // Reached only through a break out of the switch, that is, while a response is
            // awaited; this push order must stay the exact reverse of the pop order at the top.
            context.PushObject(applicationProtocolDomanId);
            context.PushObject(communicationReference);
            context.PushObject(fdtOpenRequestParameters);
            context.PushObject(invokeId);
            context.PushObject(callRuntimeInformation0_onConnectRequestRequestResponse);
            context.PushObject(callRuntimeInformation2_onConnectResponseRequest);
            context.PushObject(callRuntimeInformation1_onOnConnectRequest);
            context.PushObject(connectRequestResponse);
            context.PushObject(onConnectResponseRequest);
            context.PushObject(openConnectionResponse);
            context.PushObject(reqNoOnConnRequest);
            context.PushObject(OnConnFrame);
            context.PushObject(callRuntimeInformation3_onConnectResponseResponse);
            context.PushObject(onConnectResponseResponse);
            context.PushObject(communicationReferenceOnConnResp);
            context.PushObject(isDeviceResponseSuccesful);
            context.PushObject(onConnectResponseResponse2);
            context.PushObject(openResponseParameters);
            context.PushObject(isFirstConnection);
            context.PushObject(connectionHandle);
            context.PushObject(exTP);
            context.PushObject(errorMessage);
            context.PushObject(rspCode);
            context.PushObject(rspCode2);
            context.PushObject(callRuntimeInformation4_runtimeInformationResponse);
            // The two method parameters are stored in fixed slots 0 and 1, which the proxy reads
            // back when the sequence resumes.
            context.SequenceParameters[0] = callIdentifier;
            context.SequenceParameters[1] = callRuntimeInformation;
        }

        /// <summary>
        /// Entry point the coroutine runtime calls through the SequenceFunction: it takes the call
        /// identifier and call information from SequenceParameters slots 0 and 1 and passes them to
        /// the impl.
        /// </summary>
        [SequenceImplementationFound]
        [SynchronousExecutionAllowed]
        private void Sequence_ConnectRequestRequest_Proxy_D95F6EB8(SequenceContext context)
        {
            object[] sequenceParameters = context.SequenceParameters;
            Sequence_ConnectRequestRequest_Impl_D95F6EB8(context, (int)sequenceParameters[0], (CallRuntimeInformation)sequenceParameters[1]);
        }

        /// <summary>
        /// Starts the open-connection sequence. A null context is replaced by a new default one,
        /// while a disposed context is rejected with ObjectDisposedException.
        /// </summary>
        private void Sequence_ConnectRequestRequest(SequenceContext context, int callIdentifier, CallRuntimeInformation callRuntimeInformation)
        {
            SequenceFunction sequenceFunction = new SequenceFunction(Sequence_ConnectRequestRequest_Proxy_D95F6EB8);
            if (context == null) context = new SequenceContext();
            if (context.IsDisposed()) throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            context.ContextInformation.SequenceFunction = sequenceFunction;
            // The array holds the parameters in the slot order the proxy reads, call identifier
            // first.
            BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.ExecuteSequence(context, new object[] { callIdentifier, callRuntimeInformation });
        }

        /// <summary>
        /// Receives the OnConnectResponse from the FDT side without answering it directly. It finds
        /// the waiting sequence through the invoke id handed out in case 0 and resumes that
        /// sequence with this call information; the sequence sends the reply later, in case 4.
        /// </summary>
        public void OnConnectResponseRequest(int callIdentifier, CallRuntimeInformation callRuntimeInformation)
        {
            #region Method logging

            LogTrace.Communication.Enter(this, "OnConnectResponse", callRuntimeInformation);

            #endregion

            // Get OnConnectResponse request from CallRuntimeInformation
            OnConnectResponseRequest onConnectResponseRequest = callRuntimeInformation.DestinationMethodParameters[0] as OnConnectResponseRequest;

            // find the one who has to process the response
            int requestId = _invokeIdContainer.RequestId(onConnectResponseRequest.InvokeId);
            // Continue the sequence waiting for the OnConnectResponse request
            BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.ContinueSequence(requestId, new AsyncResult(callIdentifier, BrinoLin.Infrastructure.Exceptions.CoDIAException.Success, callRuntimeInformation));

            #region Method logging

            LogTrace.Communication.TerminateNormally(this, "OnConnectResponse");

            #endregion
        }
		
		/// <summary>
		/// Starts the Sequence_OpenConnectionRequest sequence in a fresh context bound to
		/// _sequenceDomainName, so each call runs in its own context.
		/// </summary>
		public void OpenConnectionRequest(int callIdentifier, CallRuntimeInformation callRuntimeInformation) 
		{
			#region Method logging

			LogTrace.Communication.Enter(this, "OpenConnectionRequest", callIdentifier, callRuntimeInformation);

			#endregion

			SequenceContext context = new SequenceContext(_sequenceDomainName);
			Sequence_OpenConnectionRequest(context, callIdentifier, callRuntimeInformation);		
		}

    }

}

/*
 * Runs an FDT connect request as a resumable, multi-step sequence. The first step forwards
 * channel, protocol and fieldbus frame to the translation client and waits. The second answers the
 * original FDT call with the translation outcome and, on success, asks transaction management to
 * open a connection. The third reports the resulting communication reference to the channel
 * callbacks and records it. Between steps the locals are pushed onto the SequenceContext and
 * popped on re-entry. The file also answers an incoming open-connection call and starts the
 * disconnect sequence.
 */
using System;
using System.Diagnostics;
using System.Linq;
using static BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine.Signals.SignalParameter.FDTSignals.IFdtCommunicationDataContainer.Incoming.ConnectRequest;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.FDTOutgoingCallAdapter;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Types;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.AsynchronousExecution.Implementation;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Infrastructure.Logging;
using BrinoLin.Infrastructure.Text;
using BrinoLin.Services.Application.Communication;
using BrinoLin.Services.Extension.Fdt.Application.Communication.FdtCommunicationTranslationService;
using BrinoLin.Services.Extension.Fdt.Implementation.Clients.Application.Communication.FdtCommunicationTranslationService;
using BrinoLin.Services.Extension.Fdt.Topology;
using BrinoLin.Services.Implementation.Clients.Application.Communication.CommunicationManagementService;
using BrinoLin.Services.Implementation.Clients.Extension.Fdt.Communication.CommunicationManagementService;
using TransactionId = System.Int32;
using ConnectionHandle=BrinoLin.Services.Application.Communication.ConnectionHandle;
using ConnectRequestResponse=BrinoLin.Services.Extension.Fdt.Implementation.Clients.Application.Communication.FdtCommunicationTranslationService.FdtCommunicationTranslationClientData.ConnectRequestResponse;
using OpenConnectionResponse=BrinoLin.Services.Implementation.Clients.Application.Communication.CommunicationManagementService.CommunicationManagementClientData.OpenConnectionResponse;
using ConnectRequestSignal=BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine.Signals.SignalParameter.FDTSignals.IFdtCommunicationDataContainer.Incoming.ConnectRequest.Request;
using ConnectResponseSignal=BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine.Signals.SignalParameter.FDTSignals.IFdtCommunicationDataContainer.Incoming.ConnectRequest.Response;

namespace BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Managers.Communication
{
    partial class CommunicationManagerActionLayer
    {

        /// <summary>
        /// Body of the sequence, entered once at position 0 and again after each suspension. The
        /// checks on resumePosition, suspended and connectFailed decide which steps run in this
        /// call.
        /// </summary>
        private void Sequence_OpenConnectionRequest_Impl(SequenceContext context, Int32 callIdentifier, CallRuntimeInformation callRuntimeInformation)
        {
            // Every local is declared up front with a default because all but the two flags below
            // are saved to and restored from the context between calls.
            ConnectRequestSignal connectRequest = default(ConnectRequestSignal);
            CallRuntimeInformation translationCallRuntimeInformation = default(CallRuntimeInformation);
            ConnectRequestResponse translationResponse = default;
            ConnectResponseSignal connectResponse = default(ConnectResponseSignal);
            CallRuntimeInformation response = default(CallRuntimeInformation);

            string invokeId = default(string);

            CallRuntimeInformation openConnectionCallRuntimeInformation = default(CallRuntimeInformation);
            OpenConnectionResponse openConnectionResponse = default(OpenConnectionResponse);
            FdtCommOpenResponseParameters translationResult = default(FdtCommOpenResponseParameters);
            bool success = default(bool);

            object[] details = default;

            object[] outGoingParameters3 = default(object[]);
            object[] details2 = default(object[]);
            Guid commRef = Guid.Empty;

            Guid commRef2 = default;
            object[] detailsResponse = default(object[]);

            Guid commRefX = default;

            // These two flags are not saved. They only steer the rest of a single call, and a
            // failed connect finishes the sequence in the same call that sets it.
            bool suspended = false;
            bool connectFailed = false;

            // execution starting and re-enter section
            int resumePosition = context.ExecutionPosition;
            // A negative position means the sequence was never started through
            // CoRoutine.ExecuteSequence.
            if (resumePosition < 0)
                throw new ExecutionNotStartedException();
            context.ExecutionState = SequenceContext.SequenceExecutionState.Running;

            // On re-entry the locals are popped in the exact reverse of the push order at the end
            // of the method. A local added to one list must be added to the other in mirrored
            // position, or the casts will fail or swap values.
            if (resumePosition != 0)
            {
                // restore local variables from context
                commRefX = (Guid)context.PopObject();
                detailsResponse = (object[])context.PopObject();
                commRef2 = (Guid)context.PopObject();
                commRef = (Guid)context.PopObject();
                details2 = (object[])context.PopObject();
                outGoingParameters3 = (object[])context.PopObject();
                details = (object[])context.PopObject();
                success = (bool)context.PopObject();
                translationResult = (FdtCommOpenResponseParameters)context.PopObject();
                openConnectionResponse = (OpenConnectionResponse)context.PopObject();
                openConnectionCallRuntimeInformation = (CallRuntimeInformation)context.PopObject();
                invokeId = (string)context.PopObject();
                response = (CallRuntimeInformation)context.PopObject();
                connectResponse = (ConnectResponseSignal)context.PopObject();
                translationResponse = (ConnectRequestResponse)context.PopObject();
                translationCallRuntimeInformation = (CallRuntimeInformation)context.PopObject();
                connectRequest = (ConnectRequestSignal)context.PopObject();
            }

            // Only positions 0 to 3 are handled. Position n resumes after the wait with identifier
            // n, so anything above 3 means the sequence already ran to the end.
            if (resumePosition > 3)
                throw new ExecutionFinishedException();

            if (resumePosition == 0)
            {
                // STEP1 begins here
                if (AutomaticBreakpoints.ProcessAtomaticBreak(context))
                    Debugger.Break();

                details = new object[] { callRuntimeInformation };
                LogTrace.Communication.Enter(this, "ConnectRequest", details);
                // The first destination parameter of the incoming call carries the connect request
                // signal. The later steps rely on it being restored, for its channel and invoke
                // id.
                connectRequest = callRuntimeInformation.DestinationMethodParameters[0] as ConnectRequestSignal;

                outGoingParameters3 = new object[] { connectRequest.Channel, connectRequest.ProtocolId, connectRequest.FieldbusFrame };
                LogTrace.Communication.Call(this, "Translation:ConnectRequest", outGoingParameters3);
                _childTranslationClient.ConnectRequestRequest(context.RequestIdentifier, new ConnectRequestRequestData(connectRequest.Channel, connectRequest.ProtocolId, connectRequest.FieldbusFrame));

                context.Yield();
                // If the wait suspends, every later step is skipped and the state is saved below.
                // Otherwise BreakAfterYield is set and execution falls through into step 2, which
                // reads the reply from ExecutionResult.
                if (context.WaitForResponse(1))
                    suspended = true;
                else
                    context.BreakAfterYield = true;
                // STEP1 ends here
            }

            // Runs straight after step 1 when it did not suspend, or on resuming at position 1.
            if (!suspended && resumePosition <= 1)
            {
                // STEP2 begins here
                if (AutomaticBreakpoints.ProcessAtomaticBreak(context))
                    Debugger.Break();

                translationCallRuntimeInformation = context.ExecutionResult.ToObject() as CallRuntimeInformation;
                translationResponse = translationCallRuntimeInformation.DestinationMethodParameters[0] as ConnectRequestResponse;
                // The original FDT call is answered here with only the translation success flag,
                // before any connection has been opened.
                connectResponse = new ConnectResponseSignal(translationResponse.IsSuccessful());
                details2 = new object[] { connectResponse };
                response = callRuntimeInformation.CreateResponse(details2);
                _fdtOutgoingCallAdapter.Execute(callIdentifier, response);

                // Only a successful translation goes on to open a connection. Its
                // RequestParameters are passed through unchanged.
                if (translationResponse.IsSuccessful())
                {
                    LogTrace.Communication.Enter(this, "OnConnectResponse");
                    invokeId = connectRequest.InvokeId;
                    _transactionManagementClient.OpenConnectionRequest(context.RequestIdentifier, context.RequestIdentifier, invokeId, translationResponse.Parameters.RequestParameters);

                    context.Yield();
                    if (context.WaitForResponse(2))
                        suspended = true;
                    else
                        context.BreakAfterYield = true;
                }
                else
                {
                    // Skips step 3 and sends control straight to step 4 in this same call, so the
                    // sequence ends without waiting again.
                    connectFailed = true;
                }
                // STEP2 ends here
            }

            // Runs after step 2 when it neither suspended nor failed, or on resuming at position
            // 2.
            if (!suspended && !connectFailed && resumePosition <= 2)
            {
                // STEP3 begins here
                if (AutomaticBreakpoints.ProcessAtomaticBreak(context))
                    Debugger.Break();

                openConnectionCallRuntimeInformation = context.ExecutionResult.ToObject() as CallRuntimeInformation;
                openConnectionResponse = openConnectionCallRuntimeInformation.DestinationMethodParameters[0] as OpenConnectionResponse;
                translationResult = openConnectionResponse.ResponseData as FdtCommOpenResponseParameters;
                // The success flag comes from the open-connection response code, not from the
                // translation result.
                success = openConnectionResponse.ResponseCode.IsSuccess();
                commRef = translationResult.CommunicationReference;
                // A successful open must yield a non-empty communication reference. A failed one
                // may carry Guid.Empty.
                DbC.Assert(this, !commRef.Equals(Guid.Empty) || !success,
                    "On successful internal execution, a CommunicationReference should have been created!");

                commRef2 = translationResult.CommunicationReference;
                // The channel is told the outcome with the reference in Guid string form. This
                // happens on failure too, and then the reference may be empty.
                _fdtOutgoingCallAdapter.ChannelCallbacks.OnConnectResponseRequest(null, context.RequestIdentifier, connectRequest.Channel, commRef2.ToString(),
                    success, connectRequest.InvokeId, translationResult.FdtXmlDocument);

                commRefX = translationResult.CommunicationReference;
                detailsResponse = new object[] { connectRequest.Channel, commRefX.ToString(), success, connectRequest.InvokeId, translationResult.FdtXmlDocument };
                LogTrace.Communication.TerminateNormally(this, null, "OnConnectResponse", detailsResponse);

                // Only successful opens are recorded, pairing the communication reference with the
                // connection handle returned by transaction management.
                if (success)
                    _commRefRecordCollectionChild.Add(new CommRefRecord(translationResult.CommunicationReference, openConnectionResponse.Handle, null));

                context.Yield();
                // After wait 3 only step 4 remains, so a resume at position 3 goes straight to the
                // final logging.
                if (context.WaitForResponse(3))
                    suspended = true;
                else
                    context.BreakAfterYield = true;
                // STEP3 ends here
            }

            // Reached after step 3 completes, after a failed connect, or on resuming at position
            // 3.
            if (!suspended)
            {
                // STEP4 begins here
                if (!connectFailed && AutomaticBreakpoints.ProcessAtomaticBreak(context))
                    Debugger.Break();

                // Logs the response built in step 2. On a resumed call it comes from the restored
                // locals.
                LogTrace.Communication.TerminateNormally(this, "ConnectRequest", response);
                context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
                return;
            }

            // push local variables to the stack
            context.PushObject(connectRequest);
            context.PushObject(translationCallRuntimeInformation);
            context.PushObject(translationResponse);
            context.PushObject(connectResponse);
            context.PushObject(response);
            context.PushObject(invokeId);
            context.PushObject(openConnectionCallRuntimeInformation);
            context.PushObject(openConnectionResponse);
            context.PushObject(translationResult);
            context.PushObject(success);
            context.PushObject(details);
            context.PushObject(outGoingParameters3);
            context.PushObject(details2);
            context.PushObject(commRef);
            context.PushObject(commRef2);
            context.PushObject(detailsResponse);
            context.PushObject(commRefX);

            // store parameters for the next sequence start
            context.SequenceParameters[0] = callIdentifier;
            context.SequenceParameters[1] = callRuntimeInformation;
        }

        [SequenceImplementationFound]
        private void Sequence_OpenConnectionRequest_Proxy(SequenceContext context)
        {
            // Parameter indexes must match both the array given to ExecuteSequence and the values
            // stored at the end of the body.
            object[] parameters = context.SequenceParameters;
            Sequence_OpenConnectionRequest_Impl(context, (Int32)parameters[0], (CallRuntimeInformation)parameters[1]);
        }

        /// <summary>
        /// Starts the open-connection sequence. A null context is replaced by a new one, while a
        /// disposed context is rejected because the sequence has already finished.
        /// </summary>
        private void Sequence_OpenConnectionRequest(SequenceContext context, Int32 callIdentifier, CallRuntimeInformation callRuntimeInformation)
        {
            SequenceFunction sequenceFunction = new SequenceFunction(Sequence_OpenConnectionRequest_Proxy);
            if (context == null)
                context = new SequenceContext();
            if (context.IsDisposed())
                throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            // The proxy is registered as the sequence function so the coroutine runner can
            // re-enter the body with its stored parameters.
            context.ContextInformation.SequenceFunction = sequenceFunction;
            // The order in this array, call identifier then call information, is the order the
            // proxy unpacks.
            CoRoutine.ExecuteSequence(context, new object[] { callIdentifier, callRuntimeInformation });
        }

        /// <summary>
        /// Handles an incoming open-connection call synchronously. It marks the parent connection
        /// active and starts the online-state sequence with true. It then always replies with a
        /// success code and a handle built from the caller's resource and number.
        /// </summary>
        public void OpenConnectionResponse(Int32 callIdentifier, CallRuntimeInformation requestCall)
        {
            LogTrace.Communication.Enter(this, "OpenConnectionResponse", requestCall);
            _commDtmParentCommActive = true;

            // The three destination parameters are read by position: the service to answer, the
            // handle number and the handle resource. Direct casts throw if the caller supplies
            // other types.
            var transactionManagementReference = (TransactionManagementProvidedService)  requestCall.DestinationMethodParameters[0];
            var handle = (int) requestCall.DestinationMethodParameters[1];
            var handleResource = (string) requestCall.DestinationMethodParameters[2];

            // The online-state change runs on its own fresh context in the sequence domain,
            // independent of any caller context.
            Sequence_OnOnlineStateChangedRequest(new SequenceContext(_sequenceDomainName), true);
            
            OpenConnectionResponse openConnectionResponse = new OpenConnectionResponse(callIdentifier, CoDIAException.Success,
                new ConnectionHandle(handleResource, handle), null);
            CallRuntimeInformation response = requestCall.CreateResponse(openConnectionResponse);
            // The reply goes back through the transaction management reference taken from the
            // request, not through the outgoing FDT adapter.
            transactionManagementReference.Execute(callIdentifier, response);

            LogTrace.Communication.TerminateNormally(this, "OpenConnectionResponse");
        }

        /// <summary>
        /// Starts the disconnect sequence on a new context in the sequence domain, so each
        /// disconnect request runs from the beginning.
        /// </summary>
        internal void DisconnectRequestRequest(Int32 callIdentifier, CallRuntimeInformation callRuntimeInformation)
        {
            LogTrace.Communication.Enter(this, "DisconnectRequestRequest", callIdentifier, callRuntimeInformation);

            var context = new SequenceContext(_sequenceDomainName);
            Sequence_DisconnectRequestRequest(context, callIdentifier, callRuntimeInformation);
        }

    }
}

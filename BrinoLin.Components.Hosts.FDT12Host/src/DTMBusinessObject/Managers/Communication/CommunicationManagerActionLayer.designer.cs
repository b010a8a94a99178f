using System.Diagnostics;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine.Signals.SignalParameter.FDTSignals;
using IFdtCommunicationDataContainer = BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine.Signals.SignalParameter.FDTSignals.IFdtCommunicationDataContainer;
using IFdtCommunicationEventsDataContainer = BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine.Signals.SignalParameter.FDTSignals.IFdtCommunicationEventsDataContainer;
using OnDisconnectResponseRequest = BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine.Signals.SignalParameter.FDTSignals.IFdtCommunicationEventsDataContainer.Incoming.OnDisconnectResponse.Request;
using OnDisconnectResponseResponse = BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine.Signals.SignalParameter.FDTSignals.IFdtCommunicationEventsDataContainer.Incoming.OnDisconnectResponse.Response;
using DisconnectRequestRequest = BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine.Signals.SignalParameter.FDTSignals.IFdtCommunicationDataContainer.Outgoing.DisconnectRequest.Request;
using DisconnectRequestResponse = BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine.Signals.SignalParameter.FDTSignals.IFdtCommunicationDataContainer.Outgoing.DisconnectRequest.Response;
using FdtCloseRequestParameters = BrinoLin.Services.Implementation.Clients.Extension.Fdt.Communication.CommunicationManagementService.FdtCloseRequestParameters;
using CommunicationManagementClientData = BrinoLin.Services.Implementation.Clients.Application.Communication.CommunicationManagementService.CommunicationManagementClientData;
using CommunicationManagementService = BrinoLin.Services.Application.Communication.CommunicationManagementService;
using FdtCommunicationTranslationClientData = BrinoLin.Services.Extension.Fdt.Implementation.Clients.Application.Communication.FdtCommunicationTranslationService.FdtCommunicationTranslationClientData;
using AutomaticBreakpoints = BrinoLin.Infrastructure.AsynchronousExecution.AutomaticBreakpoints;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.FDTOutgoingCallAdapter;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Types;
using System;
using BrinoLin.Services.Extension.Fdt.Application.Communication.FdtCommunicationTranslationService;
using ConnectionHandle = BrinoLin.Services.Application.Communication.ConnectionHandle;
using BrinoLin.Test.Unit.Components.Hosts.FDT12Host.FDT.DTMBusinessObject;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.AsynchronousExecution.Implementation;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Infrastructure.Logging;

namespace BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Managers.Communication
{
    #region Sequences

    #region Sequence DisconnectRequestRequest

    internal partial class CommunicationManagerActionLayer
    {
        private void Sequence_DisconnectRequestRequest_Impl_F4BA8F7A(SequenceContext context, Int32 callIdentifier,
                                                                     CallRuntimeInformation callRuntimeInformation)
        {
            const int StepReplyReceived = 5;
            const int StepFinish = 6;

            // Variables
            TransactionManagementProvidedService se = default(TransactionManagementProvidedService);
            ConnectionHandle connectionHandle = default(ConnectionHandle);
            FdtCloseRequestParameters destinationMethodParameters = default(FdtCloseRequestParameters);
            CommunicationManagementClientData.CloseConnectionResponse closeResponse =
                default(CommunicationManagementClientData.CloseConnectionResponse);
            String commRef = default(String);
            string commRefId = default(string);
            CallRuntimeInformation fdtExecutionResult = default(CallRuntimeInformation);
            Int32 txId = 0;
            CallRuntimeInformation td = default(CallRuntimeInformation);
            DisconnectRequestResponse fdtRequestResponse = default(DisconnectRequestResponse);
            String fieldbusFrame = string.Empty;
            OnDisconnectResponseRequest read = default(OnDisconnectResponseRequest);
            CallRuntimeInformation fdtEvDndRdyExecutionResult = default(CallRuntimeInformation);
            FdtCommunicationTranslationClientData.OnDisconnectResponseResponse fdtEvDndRdyExecutionDestinationMethodParameters =
                default(FdtCommunicationTranslationClientData.OnDisconnectResponseResponse);
            CoDIAException result = default(CoDIAException);
            OnDisconnectResponseResponse fdtResponse = default(OnDisconnectResponseResponse);
            CommRefRecord ce = default(CommRefRecord);
            CoDIAException responseCode = default(CoDIAException);
            CommunicationManagementService.CloseResponseParameters responseParameters =
                default(CommunicationManagementService.CloseResponseParameters);
            String errorMessage = default(String);
            CallRuntimeInformation le;
            Object[] updated;

            if (context.ExecutionPosition < 0)
            {
                throw new ExecutionNotStartedException();
            }

            context.ExecutionState = SequenceContext.SequenceExecutionState.Running;

            int step = context.ExecutionPosition;
            bool suspended = false;

            #region instruction: RestoreVariables

            if (step != 0)
            {
                errorMessage = (String) context.PopObject();
                responseParameters = (CommunicationManagementService.CloseResponseParameters) context.PopObject();
                responseCode = (CoDIAException) context.PopObject();
                ce = (CommRefRecord) context.PopObject();
                fdtResponse = (OnDisconnectResponseResponse) context.PopObject();
                result = (CoDIAException) context.PopObject();
                fdtEvDndRdyExecutionDestinationMethodParameters =
                    (FdtCommunicationTranslationClientData.OnDisconnectResponseResponse) context.PopObject();
                fdtEvDndRdyExecutionResult = (CallRuntimeInformation) context.PopObject();
                read = (OnDisconnectResponseRequest) context.PopObject();
                fieldbusFrame = (String) context.PopObject();
                fdtRequestResponse = (DisconnectRequestResponse) context.PopObject();
                td = (CallRuntimeInformation) context.PopObject();
                txId = (Int32) context.PopObject();
                fdtExecutionResult = (CallRuntimeInformation) context.PopObject();
                commRefId = (string) context.PopObject();
                commRef = (String) context.PopObject();
                closeResponse = (CommunicationManagementClientData.CloseConnectionResponse) context.PopObject();
                destinationMethodParameters = (FdtCloseRequestParameters) context.PopObject();
                connectionHandle = (ConnectionHandle) context.PopObject();
                se = (TransactionManagementProvidedService) context.PopObject();
            }

            #endregion

            if (step > 4)
            {
                throw new ExecutionFinishedException();
            }

            #region instruction: Enter

            if (step == 0)
            {
                if (AutomaticBreakpoints.ProcessAtomaticBreak(context))
                {
                    Debugger.Break();
                }

                {
                    #region Inserted flow chart code

                    var seqLayer = this;
                    const string MethodName = @"Sequence_DisconnectRequestRequest";
                    LogTrace.Communication.Enter(seqLayer, MethodName, callRuntimeInformation);

                    #endregion Inserted flow chart code
                }

                #region instruction: ReplaceMethodParameter

                se = (TransactionManagementProvidedService) callRuntimeInformation.DestinationMethodParameters[0];

                #endregion

                #region instruction: ReplaceMethodParameter

                connectionHandle = (ConnectionHandle) callRuntimeInformation.DestinationMethodParameters[1];

                #endregion

                #region instruction: ReplaceMethodParameter

                destinationMethodParameters =
                    (FdtCloseRequestParameters) callRuntimeInformation.DestinationMethodParameters[2];

                #endregion

                #region instruction:

                if (
                    !_commRefRecordCollectionParent.Contains(connectionHandle) ||
                    _commRefRecordCollectionParent[connectionHandle].ConnectionAbortedClosedOrClosing())
                {
                    closeResponse = new CommunicationManagementClientData.CloseConnectionResponse(
                        callIdentifier,
                        new
                            BrinoLin.Services.Application.Communication.CommunicationManagementService.
                                InvalidConnectionHandleException(
                            "Connection could not be closed on unknown ConnectionHandle."), null);

                    #region Inserted flow chart code

                    LogTrace.Communication.TerminateAbnormal(this, "Sequence_DisconnectRequestRequest",
                                                    "Connection could not be closed on unknown ConnectionHandle.",
                                                    closeResponse);

                    #endregion Inserted flow chart code

                    step = StepFinish;
                }

                #endregion

                else
                {
                    #region instruction:

                    _commRefRecordCollectionParent[connectionHandle].MarkConnectionClosing(context);

                    #endregion

                    #region instruction:

                    commRef = _commRefRecordCollectionParent[connectionHandle].CommRef;

                    #endregion

                    #region instruction:

                    commRefId = _invokeIdContainer.New(context.RequestIdentifier);

                    #endregion

                    #region Inserted flow chart code

                    LogTrace.Communication.Call(this, @"DisconnectRequestRequest", commRefId,
                                         destinationMethodParameters.FdtXmlDocument);

                    #endregion Inserted flow chart code

                    _fdtOutgoingCallAdapter.CommunicationCallbacks.DisconnectRequestRequest(
                        _communicationConnector, context.RequestIdentifier, commRefId,
                        destinationMethodParameters.FdtXmlDocument);
                    context.Yield();

                    if (context.WaitForResponse(1))
                    {
                        suspended = true;
                    }
                    else
                    {
                        context.BreakAfterYield = true;
                        step = 1;
                    }
                }
            }

            #endregion

            #region instruction: Select

            if (!suspended && step == 1)
            {
                if (AutomaticBreakpoints.ProcessAtomaticBreak(context))
                {
                    Debugger.Break();
                }

                #region instruction:

                fdtExecutionResult = context.ExecutionResult.ToObject() as CallRuntimeInformation;

                #endregion

                #region instruction:

                txId = 0;
                td = null;

                #endregion

                if (fdtExecutionResult.DestinationMethodParameters[0] is DisconnectRequestResponse)
                {
                    fdtRequestResponse =
                        fdtExecutionResult.DestinationMethodParameters[0] as DisconnectRequestResponse;

                    if (fdtRequestResponse.RequestAccepted)
                    {
                        #region instruction:

                        context.Yield();

                        #endregion

                        if (context.WaitForResponse(2))
                        {
                            suspended = true;
                        }
                        else
                        {
                            context.BreakAfterYield = true;
                            step = 2;
                        }
                    }
                    else
                    {
                        #region instruction:

                        Log.Warn(this,
                                 @"Sequence_DisconnectRequestRequest: Disconnect Request was refused (parent returned false)");

                        #endregion

                        step = StepReplyReceived;
                    }
                }
                else
                {
                    #region instruction:

                    txId = context.ExecutionResult.RequestIdentifier;

                    #endregion

                    #region instruction:

                    td = context.ExecutionResult.ToObject() as CallRuntimeInformation;

                    #endregion

                    #region instruction:

                    context.Yield();

                    #endregion

                    if (context.WaitForResponse(3))
                    {
                        suspended = true;
                    }
                    else
                    {
                        context.BreakAfterYield = true;
                        step = 3;
                    }
                }
            }

            if (!suspended && step == 2)
            {
                if (AutomaticBreakpoints.ProcessAtomaticBreak(context))
                {
                    Debugger.Break();
                }

                #region instruction:

                txId = context.ExecutionResult.RequestIdentifier;

                #endregion

                #region instruction:

                td = context.ExecutionResult.ToObject() as CallRuntimeInformation;

                #endregion

                step = StepReplyReceived;
            }

            if (!suspended && step == 3)
            {
                if (AutomaticBreakpoints.ProcessAtomaticBreak(context))
                {
                    Debugger.Break();
                }

                step = StepReplyReceived;
            }

            #endregion

            if (!suspended && step == StepReplyReceived)
            {
                #region instruction:

                fieldbusFrame = String.Empty;

                #endregion

                #region instruction: Select

                if (td != null)
                {
                    read = td.DestinationMethodParameters[0] as OnDisconnectResponseRequest;
                    fieldbusFrame = read.FieldbusFrame;
                }

                #endregion

                #region Inserted flow chart code

                LogTrace.Communication.Call(this,
                                     @"Translation:OnDisconnectResponse",
                                     fieldbusFrame);

                #endregion Inserted flow chart code

                _parentTranslationClient.OnDisconnectResponseRequest(context.RequestIdentifier,
                                                                     new OnDisconnectResponseRequestData(
                                                                         fieldbusFrame));
                context.Yield();

                if (context.WaitForResponse(4))
                {
                    suspended = true;
                }
                else
                {
                    context.BreakAfterYield = true;
                    step = 4;
                }
            }

            if (!suspended && step == 4)
            {
                if (AutomaticBreakpoints.ProcessAtomaticBreak(context))
                {
                    Debugger.Break();
                }

                #region instruction:

                fdtEvDndRdyExecutionResult = context.ExecutionResult.ToObject() as CallRuntimeInformation;

                #endregion

                #region instruction:

                fdtEvDndRdyExecutionDestinationMethodParameters =
                    fdtEvDndRdyExecutionResult.DestinationMethodParameters[0] as
                    FdtCommunicationTranslationClientData.OnDisconnectResponseResponse;

                #endregion

                #region instruction:

                result = ((AsyncResult) fdtEvDndRdyExecutionDestinationMethodParameters).ResponseCode;

                #endregion

                #region instruction: Select

                if (result.IsSuccess())
                {
                    result =
                        ((FdtCommunicationTranslationDeviceResponseData)
                         (fdtEvDndRdyExecutionDestinationMethodParameters.Parameters)).CommunicationException;
                }

                #endregion

                #region instruction:

                fdtResponse = new OnDisconnectResponseResponse(result.IsSuccess(), commRef);

                #endregion

                #region instruction: Select

                if (td != null)
                {
                    _fdtOutgoingCallAdapter.Execute(txId, td.CreateResponse(fdtResponse));
                }

                #endregion

                #region instruction:

                ce = _commRefRecordCollectionParent[commRef];

                #endregion

                #region instruction: Select

                if (ce != null)
                {
                    ce.MarkConnectionClosed();
                    TerminatePendingTransactions(commRef);
                    _commRefRecordCollectionParent.Remove(commRef);
                }

                #endregion

                #region instruction: Select

                if (result.IsSuccess())
                {
                    #region instruction:

                    responseCode = CoDIAException.Success;

                    #endregion

                    #region instruction:

                    SendOnOnlineStateChangedFalseIfNecessary();

                    #endregion

                    #region instruction:

                    responseParameters = fdtEvDndRdyExecutionDestinationMethodParameters.Parameters.
                        ResponseParameters;

                    #endregion

                    #region instruction:

                    closeResponse = new CommunicationManagementClientData.CloseConnectionResponse(
                        callIdentifier,
                        responseCode,
                        responseParameters);

                    #endregion

                    #region Inserted flow chart code

                    LogTrace.Communication.TerminateNormally(this, @"Sequence_DisconnectRequestRequest",
                                                    closeResponse);

                    #endregion Inserted flow chart code
                }
                else
                {
                    #region instruction:

                    errorMessage = "Connection could not be closed: " + result.Message;

                    #endregion

                    #region instruction:

                    Log.Error(this, errorMessage);

                    #endregion

                    #region instruction:

                    closeResponse =
                        new CommunicationManagementClientData.CloseConnectionResponse(callIdentifier,
                                                                                      result,
                                                                                      null);

                    #endregion

                    #region Inserted flow chart code

                    LogTrace.Communication.TerminateAbnormal(this, @"Sequence_DisconnectRequestRequest",
                                                    errorMessage, closeResponse);

                    #endregion Inserted flow chart code
                }

                #endregion

                #region instruction:

                _invokeIdContainer.Release(commRefId);

                #endregion

                step = StepFinish;
            }

            #region instruction: SaveVariables

            if (suspended)
            {
                context.PushObject(se);
                context.PushObject(connectionHandle);
                context.PushObject(destinationMethodParameters);
                context.PushObject(closeResponse);
                context.PushObject(commRef);
                context.PushObject(commRefId);
                context.PushObject(fdtExecutionResult);
                context.PushObject(txId);
                context.PushObject(td);
                context.PushObject(fdtRequestResponse);
                context.PushObject(fieldbusFrame);
                context.PushObject(read);
                context.PushObject(fdtEvDndRdyExecutionResult);
                context.PushObject(fdtEvDndRdyExecutionDestinationMethodParameters);
                context.PushObject(result);
                context.PushObject(fdtResponse);
                context.PushObject(ce);
                context.PushObject(responseCode);
                context.PushObject(responseParameters);
                context.PushObject(errorMessage);
                context.SequenceParameters[0] = callIdentifier;
                context.SequenceParameters[1] = callRuntimeInformation;
                return;
            }

            #endregion

            #region instruction:

            le = callRuntimeInformation;
            updated = new Object[]{ closeResponse };

            #endregion

            #region instruction:

            se.Execute(callIdentifier, le.CreateResponse(updated));

            #endregion

            #region instruction:

            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;

            #endregion
        }

        [SequenceImplementationFound]
        private void Sequence_DisconnectRequestRequest_Proxy_F4BA8F7A(SequenceContext context)
        {
            #region instruction: ReplaceMethodParameter

            Object[] p = context.SequenceParameters;
            Sequence_DisconnectRequestRequest_Impl_F4BA8F7A(context, (Int32) p[0], (CallRuntimeInformation) p[1]);

            #endregion
        }
        
        
        public void OnDisconnectResponseRequest(int callIdentifier, CallRuntimeInformation callRuntimeInformation)
        {
            var seqLayer = this;
            const string MethodName = @"OnDisconnectResponseRequest";
            LogTrace.Communication.Enter(seqLayer, MethodName, callRuntimeInformation);
            
            {
                OnDisconnectResponseRequest d =
                    callRuntimeInformation.DestinationMethodParameters[0] as OnDisconnectResponseRequest;
                int requestId = _invokeIdContainer.RequestId(d.InvokeId);
                LogTrace.Communication.Call(this, @"OnDisconnectResponseRequest", callRuntimeInformation);
                CoRoutine.ContinueSequence(requestId,
                                           new AsyncResult(callIdentifier, CoDIAException.Success,
                                                           callRuntimeInformation));
                LogTrace.Communication.TerminateNormally(this, @"OnDisconnectResponseRequest");
            }
        }

        private void Sequence_DisconnectRequestRequest(SequenceContext context, int callIdentifier,
                                                       CallRuntimeInformation callRuntimeInformation)
        {
            SequenceFunction sequenceFunction = Sequence_DisconnectRequestRequest_Proxy_F4BA8F7A;

            if (context == null)
            {
                context = new SequenceContext();
            }

            if (context.IsDisposed())
            {
                throw new ObjectDisposedException("SequenceContext",
                                                  "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            }

            context.ContextInformation.SequenceFunction = sequenceFunction;

            CoRoutine.ExecuteSequence(context, callIdentifier, callRuntimeInformation);
        }

        #endregion Sequence DisconnectRequestRequest

        internal void CloseConnectionRequest(int callIdentifier, CallRuntimeInformation callRuntimeInformation)
        {
            var context = new SequenceContext(_sequenceDomainName);
            Sequence_CloseConnectionRequest(context,
                                            callIdentifier,
                                            callRuntimeInformation);
        }

        #endregion
    }
}

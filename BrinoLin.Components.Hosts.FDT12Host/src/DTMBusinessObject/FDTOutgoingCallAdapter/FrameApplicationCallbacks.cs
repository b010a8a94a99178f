namespace BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.FDTOutgoingCallAdapter
{
    using System;
    using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine;
    using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine.Signals;
    using static BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine.Signals.SignalParameter.FDTSignals.IDtmEvents;
    using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Types;
    using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Types.Interfaces;
    using BrinoLin.Components.Hosts.FDT12Host.ExecutionEngineComponents.Types;
    using BrinoLin.Services.Extension.Fdt.Topology;

    /// <summary>
    /// FrameApplication callback implementation
    /// </summary>
    internal sealed class FrameApplicationCallbacks : CallbacksBase, IFrameApplicationCallbacks
    {
        /// <summary>
        /// FDT.IDtmEvents.OnInvokedFunctionFinished (asynchronous, callback)
        /// </summary>
        private static readonly Attribute[] FdtOutgoingAsyncCallback =
            {
                new FDTOutgoingAttribute(),
                new AsynchronousAttribute(AsynchronousCallType.AsynchronousCallback),
            };

        /// <summary>
        /// FDT.IDtmEvents.OnOnlineStateChanged (asynchronous, threadpool, callback)
        /// </summary>
        private static readonly Attribute[] FdtOutgoingAsyncThreadpoolCallback =
            {
                new FDTOutgoingAttribute(),
                new AsynchronousAttribute(AsynchronousCallType.AsynchronousCallback,
                                              ThreadModes.ThreadPool),
            };

        /// <summary>
        /// FDT.IDtmEvents.OnFunctionChanged (asynchronous, notification)
        /// </summary>
        private static readonly Attribute[] FdtOutgoingAsyncNotification =
            {
                new FDTOutgoingAttribute(),
                new AsynchronousAttribute(AsynchronousCallType.AsynchronousNotification),
            };

        /// <summary>
        /// FDT.IDtmEvents.OnErrorMessage (asynchronous, request)
        /// </summary>
        private static readonly Attribute[] FdtOutgoingAsyncRequest =
            {
                new FDTOutgoingAttribute(),
                new AsynchronousAttribute(AsynchronousCallType.AsynchronousRequest),
            };

        /// <summary>
        /// FDT.IFdtTopology.CreateChild (synchronous, request, reply)
        /// </summary>
        private static readonly Attribute[] FdtOutgoingSynchronous =
            {
                new FDTOutgoingAttribute(),
                new SynchronousAttribute(),
            };

        /// <summary>
        /// Initializes a new instance of the FrameApplicationCallbacks class.
        /// </summary>
        /// <param name="dtmStateMachine">DTM State Machine</param>
        public FrameApplicationCallbacks(DTMStateMachine dtmStateMachine)
            : base(dtmStateMachine)
        {
        }

        #region Implementation of IFrameApplicationCallbacks

        /// <summary>
        /// Implementation of [FDT.IFdtContainer.SaveRequest] (asynchronous, request)
        /// </summary>
        /// <param name="nestedHandleObject">NestedHandleObject</param>
        /// <param name="callIdentifier">CallIdentifier</param>
        /// <param name="dtmReference">Dtm instance reference</param>
        void IFrameApplicationCallbacks.SaveRequestRequest(NestedHandleObject nestedHandleObject, int callIdentifier, DtmReference dtmReference)
        {
            // This is an asynchronous request, yet it also carries a default return value of false
            // and a ReturnValueRequired marker, so it is built per call instead of reusing the
            // shared FdtOutgoingAsyncRequest array, which has neither. CloseActiveXControlRequest
            // and OpenActiveXControlRequest build the same four attributes.
            Attribute[] attributes =
                  {
                      new FDTOutgoingAttribute(),
                      new AsynchronousAttribute(AsynchronousCallType.AsynchronousRequest),
                      new DefaultReturnValueAttribute(false),
                      new ReturnValueRequiredAttribute(),
                  };

            CallRuntimeInformation callInfo = base.CreateCallInformation(FDTSignals.IFdtContainer.SaveRequest.Request, nestedHandleObject, attributes, dtmReference);
            // Every method here follows the same two steps: it builds the call record first, then
            // sends the signal taken from that record together with the caller's callIdentifier.
            // The signal is read from callInfo, not passed again, so it always matches the record
            // that was built.
            this.DTMStateMachine.SendAndExecute(callInfo.DTMStateMachineSignal, callIdentifier, callInfo);
        }

        /// <summary>
        /// Implementation of [FDT.IFdtContainer.LockDataSetRequest] (synchronous, request, reply)
        /// </summary>
        /// <param name="nestedHandleObject">NestedHandleObject</param>
        /// <param name="callIdentifier">CallIdentifier</param>
        /// <param name="dtmReference">Dtm instance reference</param>
        void IFrameApplicationCallbacks.LockDataSetRequest(NestedHandleObject nestedHandleObject, int callIdentifier, DtmReference dtmReference)
        {
            // This synchronous request falls back to false. UnlockDataSet, DeleteChild and
            // ReleaseDtmForSystemTag build an identical three-attribute array.
            Attribute[] attributes =
                  {
                      new FDTOutgoingAttribute(),
                      new SynchronousAttribute(),
                      new DefaultReturnValueAttribute(false),
                  };

            CallRuntimeInformation callInfo = base.CreateCallInformation(FDTSignals.IFdtContainer.LockDataSet.Request, nestedHandleObject, attributes, dtmReference);
            this.DTMStateMachine.SendAndExecute(callInfo.DTMStateMachineSignal, callIdentifier, callInfo);
        }

        /// <summary>
        /// Implementation of [FDT.IFdtContainer.UnlockDataSetRequest] (synchronous, request, reply)
        /// </summary>
        /// <param name="nestedHandleObject">NestedHandleObject</param>
        /// <param name="callIdentifier">CallIdentifier</param>
        /// <param name="dtmReference">Dtm instance reference</param>
        void IFrameApplicationCallbacks.UnlockDataSetRequest(NestedHandleObject nestedHandleObject, int callIdentifier, DtmReference dtmReference)
        {
            // This array is identical to the one for LockDataSet and falls back to false.
            Attribute[] attributes =
                  {
                      new FDTOutgoingAttribute(),
                      new SynchronousAttribute(),
                      new DefaultReturnValueAttribute(false),
                  };

            CallRuntimeInformation callInfo = base.CreateCallInformation(FDTSignals.IFdtContainer.UnlockDataSet.Request, nestedHandleObject, attributes, dtmReference);
            this.DTMStateMachine.SendAndExecute(callInfo.DTMStateMachineSignal, callIdentifier, callInfo);
        }

        /// <summary>
        /// Implementation of [FDT.IFdtContainer.GetXmlSchemaPathRequest] (synchronous, request, reply)
        /// </summary>
        /// <param name="nestedHandleObject">NestedHandleObject</param>
        /// <param name="callIdentifier">CallIdentifier</param>
        void IFrameApplicationCallbacks.GetXmlSchemaPathRequest(NestedHandleObject nestedHandleObject, int callIdentifier)
        {
            // The fallback return value is an empty string. Here the default-value attribute is
            // listed before SynchronousAttribute, while the other methods list it after.
            Attribute[] attributes =
                  {
                      new FDTOutgoingAttribute(),
                      new DefaultReturnValueAttribute(string.Empty),
                      new SynchronousAttribute(),
                  };

            CallRuntimeInformation callInfo = base.CreateCallInformation(FDTSignals.IFdtContainer.GetXmlSchemaPath.Request, nestedHandleObject, attributes);
            this.DTMStateMachine.SendAndExecute(callInfo.DTMStateMachineSignal, callIdentifier, callInfo);
        }

        /// <summary>
        /// Implementation of [FDT.IDtmEvents.OnApplicationClosedRequest] (asynchronous, callback)
        /// </summary>
        /// <param name="nestedHandleObject">NestedHandleObject</param>
        /// <param name="callIdentifier">CallIdentifier</param>
        /// <param name="invokeId">Correlation identifier to enable to correlate an asynchronous callback to its function call</param>
        /// <param name="control">FDT frame window control/ActiveXWrapper</param>
        void IFrameApplicationCallbacks.OnApplicationClosedRequest(NestedHandleObject nestedHandleObject, int callIdentifier, string invokeId, object control)
        {
            // The window control is passed through as a plain object alongside the invokeId. The
            // invokeId ties this asynchronous callback to the call it answers.
            CallRuntimeInformation callInfo = base.CreateCallInformation(FDTSignals.IDtmEvents.OnApplicationClosed.Request, nestedHandleObject, FdtOutgoingAsyncCallback, invokeId, control);
            this.DTMStateMachine.SendAndExecute(callInfo.DTMStateMachineSignal, callIdentifier, callInfo);
        }

        /// <summary>
        /// Implementation of [FDT.IDtmEvents.OnParameterChangedRequest] (asynchronous, notification)
        /// </summary>
        /// <param name="nestedHandleObject">NestedHandleObject</param>
        /// <param name="callIdentifier">CallIdentifier</param>
        /// <param name="dtmReference">Dtm instance reference</param>
        /// <param name="parameter">contains the ID of the parameter which has changed</param>
        void IFrameApplicationCallbacks.OnParameterChangedRequest(NestedHandleObject nestedHandleObject, int callIdentifier, DtmReference dtmReference, string parameter)
        {
            CallRuntimeInformation callInfo = base.CreateCallInformation(FDTSignals.IDtmEvents.OnParameterChanged.Request, nestedHandleObject, FdtOutgoingAsyncNotification, dtmReference, parameter);
            this.DTMStateMachine.SendAndExecute(callInfo.DTMStateMachineSignal, callIdentifier, callInfo);
        }

        /// <summary>
        /// Implementation of [FDT.IDtmEvents.OnParameterChangedRequestSynchronous] (synchronous, notification)
        /// </summary>
        /// <param name="nestedHandleObject">NestedHandleObject</param>
        /// <param name="callIdentifier">CallIdentifier</param>
        /// <param name="dtmReference">Dtm instance reference</param>
        /// <param name="parameter">contains the ID of the parameter which has changed</param>
        void IFrameApplicationCallbacks.OnParameterChangedRequestSynchronous(NestedHandleObject nestedHandleObject, int callIdentifier, DtmReference dtmReference, string parameter)
        {
            // This raises the same OnParameterChanged signal as the asynchronous variant above.
            // Only the attribute set differs: the shared synchronous array replaces the
            // notification array, so the state machine can tell the two apart only by those
            // attributes, not by the signal.
            CallRuntimeInformation callInfo = base.CreateCallInformation(FDTSignals.IDtmEvents.OnParameterChanged.Request, nestedHandleObject, FdtOutgoingSynchronous, dtmReference, parameter);
            this.DTMStateMachine.SendAndExecute(callInfo.DTMStateMachineSignal, callIdentifier, callInfo);
        }

        /// <summary>
        /// Implementation of [FDT.IDtmEvents.OnScanResponseRequest] (asynchronous, callback)
        /// </summary>
        /// <param name="nestedHandleObject">NestedHandleObject</param>
        /// <param name="callIdentifier">CallIdentifier</param>
        /// <param name="invokeId">The InvokeID of the scan call.</param>
        /// <param name="response">Scan response of the first step of a scan on a communication channel</param>
        void IFrameApplicationCallbacks.OnScanResponseRequest(NestedHandleObject nestedHandleObject, int callIdentifier, string invokeId, string response)
        {
            CallRuntimeInformation callInfo = base.CreateCallInformation(FDTSignals.IDtmEvents.OnScanResponse.Request, nestedHandleObject, FdtOutgoingAsyncCallback, invokeId, response);
            this.DTMStateMachine.SendAndExecute(callInfo.DTMStateMachineSignal, callIdentifier, callInfo);
        }

        /// <summary>
        /// Implementation of [FDT.IDtmEvents.OnOnlineStateChangedRequest] (asynchronous, thread-pool, callback)
        /// </summary>
        /// <param name="nestedHandleObject">NestedHandleObject</param>
        /// <param name="callIdentifier">CallIdentifier</param>
        /// <param name="dtmReference">Dtm instance reference</param>
        /// <param name="onlineState">online state of a module</param>
        void IFrameApplicationCallbacks.OnOnlineStateChangedRequest(NestedHandleObject nestedHandleObject, int callIdentifier, DtmReference dtmReference, bool onlineState)
        {
            // Online-state changes use the thread-pool callback attributes, unlike the other
            // IDtmEvents notifications, which use the plain notification array.
            CallRuntimeInformation callInfo = base.CreateCallInformation(FDTSignals.IDtmEvents.OnOnlineStateChanged.Request,
                nestedHandleObject, FdtOutgoingAsyncThreadpoolCallback, dtmReference, onlineState);
            this.DTMStateMachine.SendAndExecute(callInfo.DTMStateMachineSignal, callIdentifier, callInfo);
        }

        /// <summary>
        /// Implementation of [FDT.IDtmEvents.OnChannelFunctionChangedRequest] (asynchronous, notification)
        /// </summary>
        /// <param name="nestedHandleObject">NestedHandleObject</param>
        /// <param name="callIdentifier">CallIdentifier</param>
        /// <param name="dtmReference">Dtm instance reference</param>
        /// <param name="dtmChannel">Channel reference</param>
        void IFrameApplicationCallbacks.OnChannelFunctionChangedRequest(NestedHandleObject nestedHandleObject, int callIdentifier, DtmReference dtmReference, DtmChannel dtmChannel)
        {
            CallRuntimeInformation callInfo = base.CreateCallInformation(FDTSignals.IDtmEvents.OnChannelFunctionChanged.Request,
                nestedHandleObject, FdtOutgoingAsyncNotification, dtmReference, dtmChannel);
            this.DTMStateMachine.SendAndExecute(callInfo.DTMStateMachineSignal, callIdentifier, callInfo);
        }

        /// <summary>
        /// Implementation of [FDT.IDtmEvents.OnFunctionChangedRequest] (asynchronous, notification)
        /// </summary>
        /// <param name="nestedHandleObject">NestedHandleObject</param>
        /// <param name="callIdentifier">CallIdentifier</param>
        /// <param name="dtmReference">Dtm instance reference</param>
        void IFrameApplicationCallbacks.OnFunctionChangedRequest(NestedHandleObject nestedHandleObject, int callIdentifier, DtmReference dtmReference)
        {
            CallRuntimeInformation callInfo = base.CreateCallInformation(FDTSignals.IDtmEvents.OnFunctionChanged.Request,
                nestedHandleObject, FdtOutgoingAsyncNotification, dtmReference);
            this.DTMStateMachine.SendAndExecute(callInfo.DTMStateMachineSignal, callIdentifier, callInfo);
        }

        /// <summary>
        /// Implementation for [FDT.IDtmEvents.OnPrintRequest] (asynchronous, notification)
        /// </summary>
        /// <param name="nestedHandleObject">NestedHandleObject</param>
        /// <param name="callIdentifier">CallIdentifier</param>
        /// <param name="dtmReference">Dtm instance reference</param>
        /// <param name="functionCall">FdtFunctionCall.PrintFunction</param>
        void IFrameApplicationCallbacks.OnPrintRequest(NestedHandleObject nestedHandleObject, int callIdentifier, DtmReference dtmReference, string functionCall)
        {
            CallRuntimeInformation callInfo = base.CreateCallInformation(FDTSignals.IDtmEvents.OnPrint.Request, nestedHandleObject,
                FdtOutgoingAsyncNotification, dtmReference, functionCall);
            this.DTMStateMachine.SendAndExecute(callInfo.DTMStateMachineSignal, callIdentifier, callInfo);
        }

        /// <summary>
        /// Implementation for [FDT.IDtmEvents.OnProgressRequest] (asynchronous, notification)
        /// </summary>
        /// <param name="nestedHandleObject">NestedHandleObject</param>
        /// <param name="callIdentifier">CallIdentifier</param>
        /// <param name="dtmReference">Dtm instance reference</param>
        /// <param name="title">Specifies the title of progress indicator.</param>
        /// <param name="percent">Percentage of progress.</param>
        /// <param name="show">Determines wether the progress indicator should be shown.</param>
        void IFrameApplicationCallbacks.OnProgressRequest(NestedHandleObject nestedHandleObject, int callIdentifier, DtmReference dtmReference, string title, short percent, bool show)
        {
            CallRuntimeInformation callInfo = base.CreateCallInformation(FDTSignals.IDtmEvents.OnProgress.Request, nestedHandleObject,
                FdtOutgoingAsyncNotification, dtmReference, title, percent, show);
            this.DTMStateMachine.SendAndExecute(callInfo.DTMStateMachineSignal, callIdentifier, callInfo);
        }

        /// <summary>
        /// Implementation for [FDT.IDtmEvents.OnErrorMessageRequest] (asynchronous, request)
        /// </summary>
        /// <param name="nestedHandleObject">NestedHandleObject</param>
        /// <param name="callIdentifier">CallIdentifier</param>
        /// <param name="dtmReference">Dtm instance reference</param>
        /// <param name="errorMessage">Error message</param>
        void IFrameApplicationCallbacks.OnErrorMessageRequest(NestedHandleObject nestedHandleObject, int callIdentifier, DtmReference dtmReference, string errorMessage)
        {
            // This is the only method that uses the shared asynchronous request array. That array
            // has no default return value, unlike SaveRequest.
            CallRuntimeInformation callInfo = base.CreateCallInformation(FDTSignals.IDtmEvents.OnErrorMessage.Request, nestedHandleObject,
                FdtOutgoingAsyncRequest, dtmReference, errorMessage);
            this.DTMStateMachine.SendAndExecute(callInfo.DTMStateMachineSignal, callIdentifier, callInfo);
        }

        /// <summary>
        /// Implementation of [FDT.IDtmEvents.OnInvokedFunctionFinished] (asynchronous, callback)
        /// </summary>
        /// <param name="nestedHandleObject">NestedHandleObject</param>
        /// <param name="callIdentifier">CallIdentifier</param>
        /// <param name="invokeId">GUID generated by the client when initializing an action</param>
        /// <param name="success">Allows Hosts to report whether the action could be completed or not</param>
        void IFrameApplicationCallbacks.OnInvokedFunctionFinishedRequest(NestedHandleObject nestedHandleObject, int callIdentifier, string invokeId, bool success)
        {
            // The success flag travels with the invokeId so the state machine can complete the
            // matching asynchronous call.
            CallRuntimeInformation callInfo = base.CreateCallInformation(FDTSignals.IDtmEvents.OnInvokedFunctionFinished.Request, nestedHandleObject,
                FdtOutgoingAsyncCallback, invokeId, success);
            this.DTMStateMachine.SendAndExecute(callInfo.DTMStateMachineSignal, callIdentifier, callInfo);
        }

        /// <summary>
        /// Implementation of [FDT.IDtmEvents.OnPreparedToReleaseRequest] (asynchronous, thread-pool, callback)
        /// </summary>
        /// <param name="nestedHandleObject">NestedHandleObject</param>
        /// <param name="callIdentifier">CallIdentifier</param>
        /// <param name="dtmReference">Dtm instance reference</param>
        void IFrameApplicationCallbacks.OnPreparedToReleaseRequest(NestedHandleObject nestedHandleObject, int callIdentifier, DtmReference dtmReference)
        {
            // The state machine receives this wrapper object rather than the bare reference, so
            // handlers for this signal read the reference out of it. The second constructor
            // argument is always false here, and the thread-pool callback attributes are shared
            // with OnOnlineStateChanged and OnPreparedToReleaseCommunication.
            OnPreparedToRelease.Request onPreparedToRelease = new OnPreparedToRelease.Request(dtmReference, false);
            CallRuntimeInformation callInfo = base.CreateCallInformation(FDTSignals.IDtmEvents.OnPreparedToRelease.Request, nestedHandleObject, FdtOutgoingAsyncThreadpoolCallback, onPreparedToRelease);
            this.DTMStateMachine.SendAndExecute(callInfo.DTMStateMachineSignal, callIdentifier, callInfo);
        }

        /// <summary>
        /// Implemenation of [FDT.IDtmEvents.OnUploadFinishedRequest]
        /// </summary>
        /// <param name="sender">SignalConnector that signs the upload</param>
        /// <param name="nestedHandleObject">NestedHandleObject</param>
        /// <param name="callIdentifier">CallIdentifier</param>
        /// <param name="invokeId">GUID generated by the client when initializing an action</param>
        /// <param name="success">Allows Hosts to report whether the action could be completed or not</param>
        void IFrameApplicationCallbacks.OnUploadFinishedRequest(ISignalConnector sender, NestedHandleObject nestedHandleObject, int callIdentifier, string invokeId, bool success)
        {
            // This uses the overload that also takes the sender, so the call record keeps the
            // signal connector that signs the upload. The other callbacks in this class use the
            // overload without a sender.
            CallRuntimeInformation callInfo = base.CreateCallInformation(sender, FDTSignals.IDtmEvents.OnUploadFinished.Request,
                nestedHandleObject, FdtOutgoingAsyncCallback, invokeId, success);
            this.DTMStateMachine.SendAndExecute(callInfo.DTMStateMachineSignal, callIdentifier, callInfo);
        }
        
        /// <summary>
        /// Implementation of [FDT.IDtmEvents.OnPreparedToReleaseCommunicationRequest] (asynchronous, thread-pool, callback)
        /// </summary>
        /// <param name="nestedHandleObject">NestedHandleObject</param>
        /// <param name="callIdentifier">CallIdentifier</param>
        /// <param name="dtmReference">Dtm instance reference</param>
        void IFrameApplicationCallbacks.OnPreparedToReleaseCommunicationRequest(NestedHandleObject nestedHandleObject, int callIdentifier, DtmReference dtmReference)
        {
            // This reuses the thread-pool callback attributes, as OnPreparedToRelease does, but
            // passes the DTM reference directly instead of wrapping it.
            CallRuntimeInformation callInfo = base.CreateCallInformation(
                        FDTSignals.IDtmEvents.OnPreparedToReleaseCommunication.Request, nestedHandleObject,
                        FdtOutgoingAsyncThreadpoolCallback, dtmReference);
            this.DTMStateMachine.SendAndExecute(callInfo.DTMStateMachineSignal, callIdentifier, callInfo);
        }

        /// <summary>
        /// Implemenation of [FDT.IDtmEvents.OnDownloadFinishedRequest]
        /// </summary>
        /// <param name="sender">SignalConnector that signs the download</param>
        /// <param name="nestedHandleObject">NestedHandleObject</param>
        /// <param name="callIdentifier">CallIdentifier</param>
        /// <param name="invokeId">GUID generated by the client when initializing an action</param>
        /// <param name="success">Allows Hosts to report whether the action could be completed or not</param>
        void IFrameApplicationCallbacks.OnDownloadFinishedRequest(ISignalConnector sender, NestedHandleObject nestedHandleObject, int callIdentifier, string invokeId, bool success)
        {
            // As with the upload, the sender is passed first so the call record carries the signal
            // connector that signs the download. Apart from that and the signal, the call is built
            // the same way as OnUploadFinished.
            CallRuntimeInformation callInfo = base.CreateCallInformation(sender, FDTSignals.IDtmEvents.OnDownloadFinished.Request,
                nestedHandleObject, FdtOutgoingAsyncCallback, invokeId, success);
            this.DTMStateMachine.SendAndExecute(callInfo.DTMStateMachineSignal, callIdentifier, callInfo);
        }

        /// <summary>
        /// Implementation of [FDT.IDtmScanEvents.OnScanResponseRequest()] (asynchronous, notification)
        /// </summary>
        /// <param name="callIdentifier">CallIdentifier</param>
        /// <param name="invokeId">The InvokeID of the scan call.</param>
        /// <param name="resultXml">resultXml</param>
        void IFrameApplicationCallbacks.OnScanResponse121Request(int callIdentifier, string invokeId, string resultXml)
        {
            // The nested handle is passed as null because this callback has no handle parameter,
            // so anything downstream that handles this signal must accept a call record without
            // one. It uses the notification attributes, while the IDtmEvents OnScanResponse
            // variant uses the callback attributes.
            CallRuntimeInformation callInfo = base.CreateCallInformation(
                FDTSignals.IDtmScanEvents.OnScanResponse.Request,
                null, FdtOutgoingAsyncNotification, invokeId, resultXml);
            this.DTMStateMachine.SendAndExecute(callInfo.DTMStateMachineSignal, callIdentifier, callInfo);
        }

        /// <summary>
        /// Implementation of [FDT.IFdtDialog.UserDialog]
        /// </summary>
        /// <param name="nestedHandleObject">NestedHandleObject</param>
        /// <param name="callIdentifier">CallIdentifier</param>
        /// <param name="dtmReference">Dtm instance reference</param>
        /// <param name="userMessage">The user message</param>
        void IFrameApplicationCallbacks.UserDialogRequest(NestedHandleObject nestedHandleObject, int callIdentifier, DtmReference dtmReference, string userMessage)
        {
            // When no real answer is available, the fallback reply is a question message with OK
            // and Cancel buttons whose default button is Cancel. The string is built by
            // concatenation into one XML document, so any edit must keep it well formed.
            Attribute[] attributes =
                  {
                      new FDTOutgoingAttribute(),
                      new SynchronousAttribute(),
                      new DefaultReturnValueAttribute("<?xml version=\"1.0\" encoding=\"UTF-8\"?>"+
                                                      "<FDT xmlns=\"x-schema:FDTUserMessageSchema.xml\" " +
                                                      "xmlns:fdt=\"x-schema:FDTDataTypesSchema.xml\">"+
                                                      "<FDTUserMessage messageType=\"messageQuestion\" messageButtons=\"buttonsOkCancel\" " +
                                                      "messageDefault=\"buttonCancel\" title=\"Information\"></FDTUserMessage></FDT>"),
                  };

            CallRuntimeInformation callInfo = base.CreateCallInformation(FDTSignals.IFdtDialog.UserDialog.Request, nestedHandleObject,
                attributes, dtmReference, userMessage);
            this.DTMStateMachine.SendAndExecute(callInfo.DTMStateMachineSignal, callIdentifier, callInfo);
        }

        /// <summary>
        /// Implementation of [FDT.IFdtTopology.DeleteChild] (synchronous, request, reply)
        /// </summary>
        /// <param name="nestedHandleObject">NestedHandleObject</param>
        /// <param name="callIdentifier">CallIdentifier</param>
        /// <param name="dtmReference">Dtm instance reference</param>
        /// <param name="dtmChannel">Channel reference</param>
        void IFrameApplicationCallbacks.DeleteChildRequest(NestedHandleObject nestedHandleObject, int callIdentifier, DtmReference dtmReference, DtmChannel dtmChannel)
        {
            // This synchronous request falls back to false and uses the same attributes as
            // LockDataSet.
            Attribute[] attributes =
                  {
                      new FDTOutgoingAttribute(),
                      new SynchronousAttribute(),
                      new DefaultReturnValueAttribute(false),
                  };

            CallRuntimeInformation callInfo = base.CreateCallInformation(FDTSignals.IFdtTopology.DeleteChild.Request, nestedHandleObject,
                attributes, dtmReference, dtmChannel);
            this.DTMStateMachine.SendAndExecute(callInfo.DTMStateMachineSignal, callIdentifier, callInfo);
        }

        /// <summary>
        /// Implementation of [FDT.IFdtTopology.CreateChild] (synchronous, request, reply)
        /// </summary>
        /// <param name="nestedHandleObject">NestedHandleObject</param>
        /// <param name="callIdentifier">CallIdentifier</param>
        /// <param name="dtmType">Dtm type</param>
        /// <param name="dtmChannel">Channel reference</param>
        void IFrameApplicationCallbacks.CreateChildRequest(NestedHandleObject nestedHandleObject, int callIdentifier, DtmType dtmType, DtmChannel dtmChannel)
        {
            // Unlike DeleteChild, this reuses the shared synchronous array, which carries no
            // DefaultReturnValueAttribute, so no fallback value is attached to this call record.
            CallRuntimeInformation callInfo = base.CreateCallInformation(FDTSignals.IFdtTopology.CreateChild.Request, nestedHandleObject,
                FdtOutgoingSynchronous, dtmType, dtmChannel);
            this.DTMStateMachine.SendAndExecute(callInfo.DTMStateMachineSignal, callIdentifier, callInfo);
        }

        /// <summary>
        /// Implementation of [FDT.IFdtTopology.GetParentNodes] (synchronous, request, reply)
        /// </summary>
        /// <param name="nestedHandleObject">NestedHandleObject</param>
        /// <param name="callIdentifier">CallIdentifier</param>
        /// <param name="dtmReference">Dtm instance reference</param>
        void IFrameApplicationCallbacks.GetParentNodesRequest(NestedHandleObject nestedHandleObject, int callIdentifier, DtmReference dtmReference)
        {
            // The fallback reply is a well-formed document with an empty DtmParentList, so a
            // caller gets an empty parent list rather than an empty string.
            Attribute[] attributes =
                  {
                      new FDTOutgoingAttribute(),
                      new SynchronousAttribute(),
                      new DefaultReturnValueAttribute("<?xml version=\"1.0\"?>"+
                                                      "<FDT xmlns=\"x-schema:DTMSystemTagListSchema.xml\">"+
                                                      "<DtmParentList/></FDT>"),
                  };

            CallRuntimeInformation callInfo = base.CreateCallInformation(FDTSignals.IFdtTopology.GetParentNodes.Request, nestedHandleObject,
                attributes, dtmReference);
            this.DTMStateMachine.SendAndExecute(callInfo.DTMStateMachineSignal, callIdentifier, callInfo);
        }

        /// <summary>
        /// Implementation of [FDT.IFdtTopology.GetDtmForSystemTag] (synchronous, request, reply)
        /// </summary>
        /// <param name="nestedHandleObject">NestedHandleObject</param>
        /// <param name="callIdentifier">CallIdentifier</param>
        /// <param name="dtmReference">Dtm instance reference</param>
        void IFrameApplicationCallbacks.GetDtmForSystemTagRequest(NestedHandleObject nestedHandleObject, int callIdentifier, DtmReference dtmReference)
        {
            // Unlike the inline XML fallbacks nearby, this default value comes from the shared
            // DefaultReturnValues table.
            Attribute[] attributes =
                  {
                      new FDTOutgoingAttribute(),
                      new SynchronousAttribute(),
                      new DefaultReturnValueAttribute(DefaultReturnValues.IFdtTopology.GetDtmForSystemTag),
                  };

            CallRuntimeInformation callInfo = base.CreateCallInformation(FDTSignals.IFdtTopology.GetDtmForSystemTag.Request, nestedHandleObject,
                attributes, dtmReference);
            this.DTMStateMachine.SendAndExecute(callInfo.DTMStateMachineSignal, callIdentifier, callInfo);
        }

        /// <summary>
        /// Implementation of [FDT.IFdtTopology.GetChildNodes] (synchronous, request, reply)
        /// </summary>
        /// <param name="nestedHandleObject">NestedHandleObject</param>
        /// <param name="callIdentifier">CallIdentifier</param>
        /// <param name="dtmReference">Dtm instance reference</param>
        /// <param name="dtmChannel">Channel reference</param>
        void IFrameApplicationCallbacks.GetChildNodesRequest(NestedHandleObject nestedHandleObject, int callIdentifier, DtmReference dtmReference, DtmChannel dtmChannel)
        {
            // The fallback reply is a well-formed document with an empty DtmChildList, mirroring
            // GetParentNodes but with the child-list element.
            Attribute[] attributes =
                  {
                      new FDTOutgoingAttribute(),
                      new SynchronousAttribute(),
                      new DefaultReturnValueAttribute("<?xml version=\"1.0\"?>"+
                                                      "<FDT xmlns=\"x-schema:DTMSystemTagListSchema.xml\">"+
                                                      "<DtmChildList/></FDT>"),
                  };

            CallRuntimeInformation callInfo = base.CreateCallInformation(FDTSignals.IFdtTopology.GetChildNodes.Request, nestedHandleObject, attributes, dtmReference, dtmChannel);
            this.DTMStateMachine.SendAndExecute(callInfo.DTMStateMachineSignal, callIdentifier, callInfo);
        }

        /// <summary>
        /// Implementation of [FDT.IFdtTopology.GetDtmInfoListRequest] (synchronous, request, reply)
        /// </summary>
        /// <param name="nestedHandleObject">NestedHandleObject</param>
        /// <param name="callIdentifier">CallIdentifier</param>
        void IFrameApplicationCallbacks.GetDtmInfoListRequest(NestedHandleObject nestedHandleObject, int callIdentifier)
        {
            // The fallback return value is an empty string literal, the same value that
            // GetXmlSchemaPath expresses as string.Empty.
            Attribute[] attributes =
                  {
                      new FDTOutgoingAttribute(),
                      new SynchronousAttribute(),
                      new DefaultReturnValueAttribute(""),
                  };

            CallRuntimeInformation callInfo = base.CreateCallInformation(FDTSignals.IFdtTopology.GetDtmInfoList.Request, nestedHandleObject, attributes);
            this.DTMStateMachine.SendAndExecute(callInfo.DTMStateMachineSignal, callIdentifier, callInfo);
        }

        /// <summary>
        /// Implementation of [FDT.IFdtTopology.ReleaseDtmForSystemTag] (synchronous, request, reply)
        /// </summary>
        /// <param name="nestedHandleObject">NestedHandleObject</param>
        /// <param name="callIdentifier">CallIdentifier</param>
        /// <param name="dtmInstance">Dtm instance</param>
        void IFrameApplicationCallbacks.ReleaseDtmForSystemTagRequest(NestedHandleObject nestedHandleObject, int callIdentifier, DtmInstance dtmInstance)
        {
            // This synchronous request falls back to false with the same attribute set as
            // LockDataSet.
            Attribute[] attributes =
                  {
                      new FDTOutgoingAttribute(),
                      new SynchronousAttribute(),
                      new DefaultReturnValueAttribute(false),
                  };

            CallRuntimeInformation callInfo = base.CreateCallInformation(FDTSignals.IFdtTopology.ReleaseDtmForSystemTag.Request, nestedHandleObject,
                attributes, dtmInstance);
            this.DTMStateMachine.SendAndExecute(callInfo.DTMStateMachineSignal, callIdentifier, callInfo);
        }

        /// <summary>
        /// Implementation of [FDT.IFdtActiveX.CloseActiveXControlRequest] (asynchronous, request)
        /// </summary>
        /// <param name="nestedHandleObject">NestedHandleObject</param>
        /// <param name="callIdentifier">CallIdentifier</param>
        /// <param name="invokeId">GUID generated by the client when initializing an action</param>
        void IFrameApplicationCallbacks.CloseActiveXControlRequest(NestedHandleObject nestedHandleObject, int callIdentifier, string invokeId)
        {
            // This is the same attribute set as SaveRequest: an asynchronous request that still
            // requires a return value and falls back to false. Removing
            // ReturnValueRequiredAttribute would leave it matching FdtOutgoingAsyncRequest apart
            // from the default value.
            Attribute[] attributes =
                  {
                      new FDTOutgoingAttribute(),
                      new AsynchronousAttribute(AsynchronousCallType.AsynchronousRequest),
                      new DefaultReturnValueAttribute(false),
                      new ReturnValueRequiredAttribute(),
                  };

            CallRuntimeInformation callInfo = base.CreateCallInformation(FDTSignals.IFdtActiveX.CloseActiveXControlRequest.Request, nestedHandleObject, attributes, invokeId);
            this.DTMStateMachine.SendAndExecute(callInfo.DTMStateMachineSignal, callIdentifier, callInfo);
        }

        /// <summary>
        /// Implementation of [FDT.IFdtActiveX.OpenActiveXControlRequest] (asynchronous, request)
        /// </summary>
        /// <param name="nestedHandleObject">NestedHandleObject</param>
        /// <param name="callIdentifier">CallIdentifier</param>
        /// <param name="dtmReference">Dtm instance reference</param>
        /// <param name="functionCall">(Print-)FunctionCall</param>
        void IFrameApplicationCallbacks.OpenActiveXControlRequest(NestedHandleObject nestedHandleObject, int callIdentifier, DtmReference dtmReference, string functionCall)
        {
            // This is the same four-attribute set as CloseActiveXControlRequest and SaveRequest.
            // Keep the three in step if the fallback value or the requirement for a reply changes.
            Attribute[] attributes =
                  {
                      new FDTOutgoingAttribute(),
                      new AsynchronousAttribute(AsynchronousCallType.AsynchronousRequest),
                      new DefaultReturnValueAttribute(false),
                      new ReturnValueRequiredAttribute(),
                  };

            CallRuntimeInformation callInfo = base.CreateCallInformation(FDTSignals.IFdtActiveX.OpenActiveXControlRequest.Request, nestedHandleObject, attributes, dtmReference, functionCall);
            this.DTMStateMachine.SendAndExecute(callInfo.DTMStateMachineSignal, callIdentifier, callInfo);
        }

        #endregion

        #region Implemetation of IDtmSingleDeviceDataAccessBroadcast

        /// <summary>
        /// Implementation of [FDT.IDtmSingleDeviceDataAccessEvents.OnDeviceItemListChanged] (asynchronous, notification)
        /// </summary>
        /// <param name="callIdentifier">CallIdentifier</param>
        /// <param name="nestedHandleObject">NestedHandleObject</param>
        void IFrameApplicationCallbacks.OnDeviceItemListChanged(int callIdentifier, NestedHandleObject nestedHandleObject)
        {
            // This passes no arguments after the attributes, so the call record carries only the
            // signal, the handle and the notification attributes.
            CallRuntimeInformation callInfo = base.CreateCallInformation(FDTSignals.IDtmSingleDeviceDataAccessEvents.OnDeviceItemListChanged.Request,
                nestedHandleObject, FdtOutgoingAsyncNotification);
            this.DTMStateMachine.SendAndExecute(callInfo.DTMStateMachineSignal, callIdentifier, callInfo);
        }

        /// <summary>
        /// Implementation of [FDT.IDtmSingleDeviceDataAccessEvents.OnItemListResponse] (asynchronous, callback)
        /// </summary>
        /// <param name="callIdentifier">CallIdentifier</param>
        /// <param name="nestedHandleObject">NestedHandleObject</param>
        /// <param name="invokeId">Correlation Id for the asynchronous reply message of the device.</param>
        /// <param name="xmlDocument">XML document with the list of device items.</param>
        void IFrameApplicationCallbacks.OnItemListResponse(int callIdentifier, NestedHandleObject nestedHandleObject, string invokeId, string xmlDocument)
        {
            // The invokeId lets this asynchronous callback be matched to the item-list request it
            // answers.
            CallRuntimeInformation callInfo = base.CreateCallInformation(FDTSignals.IDtmSingleDeviceDataAccessEvents.OnItemListResponse.Request,
                nestedHandleObject, FdtOutgoingAsyncCallback, invokeId, xmlDocument);
            this.DTMStateMachine.SendAndExecute(callInfo.DTMStateMachineSignal, callIdentifier, callInfo);
        }

        /// <summary>
        /// Implementation of [FDT.IDtmSingleDeviceDataAccessEvents.OnReadResponse] (asynchronous, callback)
        /// </summary>
        /// <param name="callIdentifier">CallIdentifier</param>
        /// <param name="nestedHandleObject">NestedHandleObject</param>
        /// <param name="invokeId">Correlation Id for the asynchronous reply message of the device.</param>
        /// <param name="xmlDocument">XML document with the read device items.</param>
        void IFrameApplicationCallbacks.OnReadResponse(int callIdentifier, NestedHandleObject nestedHandleObject, string invokeId, string xmlDocument)
        {
            CallRuntimeInformation callInfo = base.CreateCallInformation(FDTSignals.IDtmSingleDeviceDataAccessEvents.OnReadResponse.Request,
                nestedHandleObject, FdtOutgoingAsyncCallback, invokeId, xmlDocument);
            this.DTMStateMachine.SendAndExecute(callInfo.DTMStateMachineSignal, callIdentifier, callInfo);
        }

        /// <summary>
        /// Implementation of [FDT.IDtmSingleDeviceDataAccessEvents.OnWriteResponse] (asynchronous, callback)
        /// </summary>
        /// <param name="callIdentifier">CallIdentifier</param>
        /// <param name="nestedHandleObject">NestedHandleObject</param>
        /// <param name="invokeId">Correlation Id for the asynchronous reply message of the device.</param>
        /// <param name="xmlDocument">XML document with the write results of the device items.</param>
        void IFrameApplicationCallbacks.OnWriteResponse(int callIdentifier, NestedHandleObject nestedHandleObject, string invokeId, string xmlDocument)
        {
            CallRuntimeInformation callInfo = base.CreateCallInformation(FDTSignals.IDtmSingleDeviceDataAccessEvents.OnWriteResponse.Request,
                nestedHandleObject, FdtOutgoingAsyncCallback, invokeId, xmlDocument);
            this.DTMStateMachine.SendAndExecute(callInfo.DTMStateMachineSignal, callIdentifier, callInfo);
        }

        #endregion
    }
}

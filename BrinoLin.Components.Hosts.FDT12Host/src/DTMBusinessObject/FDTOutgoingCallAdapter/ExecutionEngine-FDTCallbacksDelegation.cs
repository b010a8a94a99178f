/*
 * Turns outgoing host and DTM callbacks into call descriptions and hands them to the DTM state
 * machine held by CallbacksBase. InternalCallbacks sends every request through one
 * RequestAsynchronously core. That core tags each call as internal, asynchronous with a chosen
 * thread mode and needing a return value, then passes it to SendAndExecuteTransfer together with
 * the caller's signal connector. DTMCallbacks builds synchronous calls for the parameter, channel
 * and direct-execution interfaces. It dispatches them with SendAndExecute, using the state machine
 * signal number read back from the built call information. Neither class keeps state of its own
 * beyond the state machine given to its base constructor.
 */
using System;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine.Signals;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Types.Interfaces;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Types;
using UserInteractionMessagingService = BrinoLin.Services.Application.UserInteraction.MessagingService;
using BrinoLin.BasicDataTypes;
using BrinoLin.Components.Hosts.FDT12Host.ExecutionEngineComponents.Types;
using BrinoLin.Services.Application.UserInteraction.ProgressInformationService;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine;
using static BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine.Signals.SignalParameter.InternalSignals.IDirectExecutionDataContainer.Outgoing;
using BrinoLin.Services.Extension.Fdt.Topology;

namespace BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.FDTOutgoingCallAdapter
{
    /// <summary>
    /// Most members implement IInternalCallbacks explicitly, so they are reachable only through
    /// that interface; each one just picks a signal and forwards its arguments.
    /// </summary>
    class InternalCallbacks : CallbacksBase, IInternalCallbacks
    {
        /// <summary>
        /// The state machine goes to the base class, and every request below reaches it through the
        /// inherited DTMStateMachine member.
        /// </summary>
        public InternalCallbacks(DTMStateMachine.DTMStateMachine dtmStateMachine) : base(dtmStateMachine) { }

        #region IInternalOutgoing meber
        /// <summary>
        /// The configuration queries carry no payload, so the params array arrives empty and the
        /// Default thread mode overload is used.
        /// </summary>
        void IInternalCallbacks.GetChannelIdentifiersRequest(Int32 callIdentifier, ISignalConnector callerSignalConnector)
        {
            RequestAsynchronously(InternalSignals.Configuration.GetChannelIdentifiers, callIdentifier, callerSignalConnector);
        }
        void IInternalCallbacks.GetDtmTypeRequest(Int32 callIdentifier, ISignalConnector callerSignalConnector)
        {
            RequestAsynchronously(InternalSignals.Configuration.GetDtmType, callIdentifier, callerSignalConnector);
        }
        void IInternalCallbacks.GetChannelsRequest(Int32 callIdentifier, ISignalConnector callerSignalConnector)
        {
            RequestAsynchronously(InternalSignals.Configuration.GetChannels, callIdentifier, callerSignalConnector);
        }
        /// <summary>
        /// The operation phase string becomes the single destination parameter, passed on as is
        /// with no check here.
        /// </summary>
        void IInternalCallbacks.SetOperationPhaseRequest(Int32 callIdentifier, ISignalConnector callerSignalConnector, String operationPhase)
        {
            RequestAsynchronously(InternalSignals.Configuration.SetOperationPhase, callIdentifier, callerSignalConnector, operationPhase);
        }
        void IInternalCallbacks.LockDatasetRequest(Int32 callIdentifier, ISignalConnector callerSignalConnector)
        {
            // Dataset locking uses CoDIASignals instead of InternalSignals but takes the same
            // asynchronous internal path.
            RequestAsynchronously(CoDIASignals.FDTParametersPort.DataSynchronizationService.LockDataset, callIdentifier, callerSignalConnector);
        }
        void IInternalCallbacks.UnlockDatasetRequest(Int32 callIdentifier, ISignalConnector callerSignalConnector)
        {
            RequestAsynchronously(CoDIASignals.FDTParametersPort.DataSynchronizationService.UnlockDataset, callIdentifier, callerSignalConnector);
        }
        void IInternalCallbacks.DirtyNotificationRequest(Int32 callIdentifier, ISignalConnector callerSignalConnector)
        {
            RequestAsynchronously(InternalSignals.ApplicationLifetimeManager.Dirty, callIdentifier, callerSignalConnector);
        }
        /// <summary>
        /// Title and text are placed positionally into the params array, so their order here is the
        /// order in which the signal's receiver gets them.
        /// </summary>
        void IInternalCallbacks.ShowErrorMessageRequest(Int32 callIdentifier, ISignalConnector callerSignalConnector,
                                                                        LocalizedStringValue messageTitle, LocalizedStringValue messageText)
        {
            RequestAsynchronously(InternalSignals.UserInteraction.ShowErrorMessage, callIdentifier, callerSignalConnector,
                                    messageTitle, messageText);
        }
        /// <summary>
        /// The three enum values are not ThreadModes, so they bind to the params array rather than
        /// selecting a thread mode.
        /// </summary>
        void IInternalCallbacks.ShowInputDialogRequest(Int32 callIdentifier, ISignalConnector callerSignalConnector,
                                                                        LocalizedStringValue messageTitle, LocalizedStringValue messageText,
                                                                        UserInteractionMessagingService.InputDialogIcon icon,
                                                                        UserInteractionMessagingService.InputDialogButtons buttons,
                                                                        UserInteractionMessagingService.InputDialogButton defaultButton)
        {
            // The five values reach the signal in this order: title, text, icon, buttons, default
            // button.
            RequestAsynchronously(InternalSignals.UserInteraction.ShowInputDialog, callIdentifier, callerSignalConnector, messageTitle, messageText, icon, buttons, defaultButton);
        }
        void IInternalCallbacks.CreateProgressRequest(Int32 callIdentifier, ISignalConnector callerSignalConnector,
                                                                        LocalizedStringValue title, Boolean visible)
        {
            RequestAsynchronously(InternalSignals.UserInteraction.CreateProgress, callIdentifier, callerSignalConnector, title, visible);
        }
        /// <summary>
        /// The handle identifies which progress display to update; percent is unsigned and is
        /// forwarded without a range check here.
        /// </summary>
        void IInternalCallbacks.UpdateProgressRequest(Int32 callIdentifier, ISignalConnector callerSignalConnector,
                                                                        ProgressInformationHandle handle, UInt32 percent)
        {
            RequestAsynchronously(InternalSignals.UserInteraction.UpdateProgress, callIdentifier, callerSignalConnector, handle, percent);
        }
        void IInternalCallbacks.CloseProgressRequest(Int32 callIdentifier, ISignalConnector callerSignalConnector,
                                                                        ProgressInformationHandle handle)
        {
            RequestAsynchronously(InternalSignals.UserInteraction.CloseProgress, callIdentifier, callerSignalConnector, handle);
        }
        void IInternalCallbacks.GetDocumentationRequest(Int32 callIdentifier, ISignalConnector callerSignalConnector, String functionCall)
        {
            RequestAsynchronously(InternalSignals.Function.GetDocumentation, callIdentifier, callerSignalConnector, functionCall);
        }
        /// <summary>
        /// The ThreadModes argument binds to the threadMode parameter, because the identity
        /// conversion beats boxing to Object. As a result it is never sent as a destination
        /// parameter, and the params array stays empty.
        /// </summary>
        void IInternalCallbacks.InitializeApplication(Int32 callIdentifier, ISignalConnector callerSignalConnector)
        {
            RequestAsynchronously(InternalSignals.ApplicationLifetimeManager.InitializeApplication, callIdentifier, callerSignalConnector, ThreadModes.ThreadPool);
        }
        /// <summary>
        /// This is the only request that runs on ThreadModes.SeparateThread; the byte array and the
        /// format flag follow it as two destination parameters.
        /// </summary>
        void IInternalCallbacks.InitializeApplicationFromPersistency(Int32 callIdentifier, ISignalConnector callerSignalConnector, Byte[] persistence,
                                                                    Boolean isCoDIAFormat)
        {
            // The Byte[] cannot convert to Object[], so it is boxed as one element instead of
            // being spread into the params array.
            RequestAsynchronously(InternalSignals.ApplicationLifetimeManager.InitializeApplicationFromPersistency, callIdentifier, callerSignalConnector,
                                    ThreadModes.SeparateThread, persistence, isCoDIAFormat);
        }
        void IInternalCallbacks.TerminateApplication(Int32 callIdentifier, ISignalConnector callerSignalConnector)
        {
            RequestAsynchronously(InternalSignals.ApplicationLifetimeManager.TerminateApplication, callIdentifier, callerSignalConnector, ThreadModes.ThreadPool);
        }

        /// <summary>
        /// Like the other lifetime requests, the zombie notice runs on the thread pool with no
        /// payload.
        /// </summary>
        void IInternalCallbacks.DtmIsZombie(Int32 callIdentifier, ISignalConnector callerSignalConnector)
        {
            RequestAsynchronously(InternalSignals.ApplicationLifetimeManager.DtmIsZombie, callIdentifier, callerSignalConnector, ThreadModes.ThreadPool);
        }

        /// <summary>
        /// These four members are public class methods rather than explicit interface members, so
        /// they can be called directly on an InternalCallbacks reference; each runs on the thread
        /// pool.
        /// </summary>
        public void CommManagerOnline(Int32 callIdentifier, ISignalConnector callerSignalConnector)
        {
            RequestAsynchronously(InternalSignals.DTMStatemachine.CommManagerOnline, callIdentifier, callerSignalConnector, ThreadModes.ThreadPool);
        }

        public void CommManagerOffline(Int32 callIdentifier, ISignalConnector callerSignalConnector)
        {
            RequestAsynchronously(InternalSignals.DTMStatemachine.CommManagerOffline, callIdentifier, callerSignalConnector, ThreadModes.ThreadPool);
        }

        /// <summary>
        /// Online and offline changes of the online state machine map to the OnOnlineStateChanged
        /// signals, which are separate from the communication manager signals above.
        /// </summary>
        public void OnlineStatemachineOnline(Int32 callIdentifier, ISignalConnector callerSignalConnector)
        {
            RequestAsynchronously(InternalSignals.DTMStatemachine.OnOnlineStateChangedOnline, callIdentifier, callerSignalConnector, ThreadModes.ThreadPool);
        }

        public void OnlineStatemachineOffline(Int32 callIdentifier, ISignalConnector callerSignalConnector)
        {
            RequestAsynchronously(InternalSignals.DTMStatemachine.OnOnlineStateChangedOffline, callIdentifier, callerSignalConnector, ThreadModes.ThreadPool);
        }

        /// <summary>
        /// This is the overload for requests with no explicit thread mode; it adds
        /// ThreadModes.Default and passes the payload through unchanged.
        /// </summary>
        void RequestAsynchronously(AsyncHostSignal signal, Int32 callIdentifier, ISignalConnector callerSignalConnector, params Object[] destinationParameter)
        {
            RequestAsynchronously(signal, callIdentifier, callerSignalConnector, ThreadModes.Default, destinationParameter);
        }

        /// <summary>
        /// Every internal request ends here, so changing the attribute set or the dispatch call
        /// affects all of them.
        /// </summary>
        void RequestAsynchronously(
            AsyncHostSignal signal, 
            Int32 callIdentifier, 
            ISignalConnector callerSignalConnector, 
            ThreadModes threadMode, 
            params Object[] destinationParameter)
        {
            // The attributes describe the call to whatever executes it: it comes from the host
            // internally, it is an asynchronous request run in the given thread mode, and it must
            // produce a return value.
            Attribute[] attributes = new Attribute[]
						{
							new InternalOutgoingAttribute(),
							new AsynchronousAttribute(AsynchronousCallType.AsynchronousRequest, threadMode),
							new ReturnValueRequiredAttribute()
						};

            // The Request member of the signal selects the request side of the pair. The call is
            // given no nested handle object, unlike the DTMCallbacks calls, which pass one in.
            CallRuntimeInformation callInformation = CreateCallInformation(callerSignalConnector,
                                                                            signal.Request,
                                                                            null, // no nested object
                                                                            attributes,
                                                                            destinationParameter);

            // Unlike the synchronous path, the dispatch also receives the caller's connector, so
            // the state machine knows the connector on whose behalf the request is made.
            DTMStateMachine.SendAndExecuteTransfer(callIdentifier, callInformation, callerSignalConnector);
        }

        #endregion
    }

    /// <summary>
    /// Each member builds a synchronous call and dispatches it by the numeric state machine signal
    /// found in the built call information.
    /// </summary>
    sealed class DTMCallbacks : CallbacksBase, IDtmCallbacks
    {
        /// <summary>
        /// The constructor is internal, so instances can only be created inside this assembly.
        /// </summary>
        internal DTMCallbacks(DTMStateMachine.DTMStateMachine dtmStateMachine) : base(dtmStateMachine) { }

        #region IDtmParameter meber

        void IDtmCallbacks.GetDtmParametersRequest(NestedHandleObject nestedHandleObject, Int32 callIdentifier,
                                                                        DtmInstance dtmInstance, String path)
        {
            // The call is marked as outgoing to FDT and synchronous, and it carries
            // DefaultReturnValues.IDtmParameters.GetParameters as its default return value instead
            // of requiring a return value.
            Attribute[] attributes = new Attribute[]
						{
							new FDTOutgoingAttribute(),
							new SynchronousAttribute(),
							new DefaultReturnValueAttribute(DefaultReturnValues.IDtmParameters.GetParameters)
						};

            // This CreateCallInformation overload takes no caller connector; the nested handle
            // object passes through, and the DTM instance and path become the destination
            // parameters in that order.
            CallRuntimeInformation callInformation = CreateCallInformation(FDTSignals.IDtmParameter.Outgoing.GetParameters.Request,
                                                                            nestedHandleObject,
                                                                            attributes,
                                                                            dtmInstance,
                                                                            path);

            // The signal number comes from the built call information, which is why that
            // information must exist before SendAndExecute is called; no caller connector is
            // passed.
            DTMStateMachine.SendAndExecute((Int32)callInformation.DTMStateMachineSignal, callIdentifier, callInformation);
        }

        void IDtmCallbacks.SetDtmParametersRequest(NestedHandleObject nestedHandleObject, Int32 callIdentifier,
                                                                        DtmInstance dtmInstance, String path, String xmlDocument)
        {
            // For setting parameters, false is the default return value.
            Attribute[] attributes = new Attribute[]
						{
							new FDTOutgoingAttribute(),
							new SynchronousAttribute(),
							new DefaultReturnValueAttribute(false)
						};

            // The XML document follows the DTM instance and path as the third destination
            // parameter.
            CallRuntimeInformation callInformation = CreateCallInformation(FDTSignals.IDtmParameter.Outgoing.SetParameters.Request,
                                                                            nestedHandleObject,
                                                                            attributes,
                                                                            dtmInstance,
                                                                            path,
                                                                            xmlDocument);

            DTMStateMachine.SendAndExecute((Int32)callInformation.DTMStateMachineSignal, callIdentifier, callInformation);
        }

        #endregion

        #region IDtmChannel Member

        void IDtmCallbacks.GetDtmChannelsRequest(NestedHandleObject nestedHandleObject, Int32 callIdentifier,
                                                                                  DtmInstance dtmInstance)
        {
            // The channel query uses DefaultReturnValues.IDtmChannel.GetChannels as its default,
            // following the same pattern as the parameter read.
            Attribute[] attributes = new Attribute[]
						{
							new FDTOutgoingAttribute(),
							new SynchronousAttribute(),
							new DefaultReturnValueAttribute(DefaultReturnValues.IDtmChannel.GetChannels)
						};

            CallRuntimeInformation callInformation = CreateCallInformation(FDTSignals.IDtmChannel.Outgoing.GetChannels.Request,
                                                                            nestedHandleObject,
                                                                            attributes,
                                                                            dtmInstance);

            DTMStateMachine.SendAndExecute((Int32)callInformation.DTMStateMachineSignal, callIdentifier, callInformation);
        }

        #endregion
        #region IDirectExecutionDataContainer Member
        /// <summary>
        /// Although it lives on DTMCallbacks, this call is marked internal outgoing and requires a
        /// return value rather than having a default. Its signal comes from InternalSignals, not
        /// from FDTSignals.
        /// </summary>
        void IDtmCallbacks.ExecuteDirect(NestedHandleObject nestedHandleObject, Int32 callIdentifier, DtmInstance dtmInstance, String function, String[] parameters)
        {
            // The DTM instance, function name and argument array are packed into one
            // ExecuteDirect.Request, which becomes the only destination parameter. ExecuteDirect
            // is the nested type brought into scope by the static using for the direct-execution
            // container.
            ExecuteDirect.Request parameter = new ExecuteDirect.Request(dtmInstance, function, parameters);
            Attribute[] attributes = new Attribute[]
						{
                            new InternalOutgoingAttribute(),
							new SynchronousAttribute(),
							new ReturnValueRequiredAttribute()
						};

            CallRuntimeInformation callInformation = CreateCallInformation(InternalSignals.DirectExecution.Outgoing.ExecuteDirect.Request,
                                                                            nestedHandleObject,
                                                                            attributes,
                                                                            parameter);

            // Dispatch works as in the other synchronous members: the signal number is read from
            // the call information and sent with the call identifier.
            DTMStateMachine.SendAndExecute((Int32)callInformation.DTMStateMachineSignal, callIdentifier, callInformation);
        }

        #endregion
    }
}

/*
 * Binds the state machine's actions: one private method builds an ActionHandler for each action
 * method of this class and stores it in the field whose name is "action" followed by that method's
 * name. Every field is assigned from a method on this same instance, and nothing else happens in
 * the method. Other code can then use the stored handlers by field without creating new ones. A
 * handler field only holds its wrapper after InitializeActions has run, so any code that reads
 * these fields depends on that call coming first.
 */
namespace BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine
{
	using PrireLin.Infrastructure.Statemachine;

    internal abstract partial class DTMStateMachineBase : BaseDTMStateMachineBase
    {


        /// <summary>
        /// Each statement creates a new ActionHandler around an instance method and writes it to
        /// its field. No statement reads another field, so the order of the list carries no
        /// meaning, and a new action can go anywhere in it. Calling this method a second time
        /// replaces every field with a new wrapper instance. Any code that compares or removes
        /// handlers by reference against earlier instances would then no longer match them.
        /// </summary>
        private void InitializeActions()
        {
            // Every field and every wrapped method here has the same ActionHandler shape. A field
            // paired with the wrong method therefore still compiles and silently runs the other
            // action. Keeping the "action" + method-name pattern on every line is the only check
            // against such a mix-up.
            this.actionDecrement = new ActionHandler(this.Decrement);
            // The name enque_signal_processing is used as it stands, both as the field suffix and
            // as the method. Renaming one side means renaming the other; if the method name stops
            // existing, the compiler rejects this line.
            this.actionenque_signal_processing = new ActionHandler(this.enque_signal_processing);
            this.actionInternalSignals_ContinueResponse = new ActionHandler(this.InternalSignals_ContinueResponse);
            // This Dirty handler and the FatalError handler two lines below are separate fields
            // over separate methods. Each one can be changed without touching the other.
            this.actionApplicationLifetimeManager_Dirty_Request = new ActionHandler(this.ApplicationLifetimeManager_Dirty_Request);
            this.actionIncrement = new ActionHandler(this.Increment);
            this.actionApplicationLifetimeManager_FatalError_Request = new ActionHandler(this.ApplicationLifetimeManager_FatalError_Request);
            // Seven TransferTo handlers follow, one for each target name: Configuration,
            // Parameter, Communication, UserInteraction, Function, Topology and
            // ApplicationLifetimeManager. Each target has its own field and wrapper, so adding a
            // new target needs both a new field and a new line in this group.
            this.actionInternalSignals_DTMStatemachine_TransferToConfiguration = new ActionHandler(this.InternalSignals_DTMStatemachine_TransferToConfiguration);
            this.actionInternalSignals_DTMStatemachine_TransferToParameter = new ActionHandler(this.InternalSignals_DTMStatemachine_TransferToParameter);
            this.actionInternalSignals_DTMStatemachine_TransferToCommunication = new ActionHandler(this.InternalSignals_DTMStatemachine_TransferToCommunication);
            this.actionInternalSignals_DTMStatemachine_TransferToUserInteraction = new ActionHandler(this.InternalSignals_DTMStatemachine_TransferToUserInteraction);
            this.actionInternalSignals_DTMStatemachine_TransferToFunction = new ActionHandler(this.InternalSignals_DTMStatemachine_TransferToFunction);
            this.actionInternalSignals_DTMStatemachine_TransferToTopology = new ActionHandler(this.InternalSignals_DTMStatemachine_TransferToTopology);
            this.actionInternalSignals_DTMStatemachine_TransferToApplicationLifetimeManager = new ActionHandler(this.InternalSignals_DTMStatemachine_TransferToApplicationLifetimeManager);
            // The default-response handler and the GetDtmType response handler are bound as two
            // independent actions. Neither assignment depends on the other having run.
            this.actionInternalSignals_ProcessDefaultResponse = new ActionHandler(this.InternalSignals_ProcessDefaultResponse);
            this.actionInternalSignals_Managers_Configuration_GetDtmType_Response = new ActionHandler(this.InternalSignals_Managers_Configuration_GetDtmType_Response);
            // The Incoming and Outgoing ExecuteDirect handlers have the same type. Swapping their
            // right-hand sides would still compile, but each direction would then run the other's
            // method.
            this.actionInternalSignals_DirectExecution_Incoming_ExecuteDirect = new ActionHandler(this.InternalSignals_DirectExecution_Incoming_ExecuteDirect);
            this.actionInternalSignals_DirectExecution_Outgoing_ExecuteDirect = new ActionHandler(this.InternalSignals_DirectExecution_Outgoing_ExecuteDirect);
            // The IPersistXXX names are used exactly as they stand. The InitNew and Load handlers
            // here, and the Save and GetSizeMax handlers further down, are four separate fields.
            this.actionIPersistXXX_InitNew_Request = new ActionHandler(this.IPersistXXX_InitNew_Request);
            this.actionIPersistXXX_Load_Request = new ActionHandler(this.IPersistXXX_Load_Request);
            // StoreSignal here and RemoveSignal two lines below are bound as separate actions.
            // Each field refers only to its own method.
            this.actionStoreSignal = new ActionHandler(this.StoreSignal);
            this.actionIDtm_Environment_Request = new ActionHandler(this.IDtm_Environment_Request);
            this.actionRemoveSignal = new ActionHandler(this.RemoveSignal);
            // ExceptionFatalError has its own field and method, distinct from the
            // ApplicationLifetimeManager FatalError handler above. Which one runs depends only on
            // which field is read.
            this.actionExceptionFatalError = new ActionHandler(this.ExceptionFatalError);
            this.actionIFdtContainer_GetXmlSchemaPath_Request = new ActionHandler(this.IFdtContainer_GetXmlSchemaPath_Request);
            this.actionIDtm_SetLanguage_Request = new ActionHandler(this.IDtm_SetLanguage_Request);
            this.actionIDtmInformation_GetInformation_Request = new ActionHandler(this.IDtmInformation_GetInformation_Request);
            this.actionIDtmEvents_OnErrorMessage_Request = new ActionHandler(this.IDtmEvents_OnErrorMessage_Request);
            this.actionIFdtBulkData_GetInstanceRelatedPath_Request = new ActionHandler(this.IFdtBulkData_GetInstanceRelatedPath_Request);
            this.actionIFdtBulkData_GetProjectRelatedPath_Request = new ActionHandler(this.IFdtBulkData_GetProjectRelatedPath_Request);
            this.actionIDtm_InitNew_Request = new ActionHandler(this.IDtm_InitNew_Request);
            // The PrepareToRelease request and the OnPreparedToRelease event are two separate
            // handlers. The same request/event split shows up again for communication release
            // further down.
            this.actionIDtm_PrepareToRelease_Request = new ActionHandler(this.IDtm_PrepareToRelease_Request);
            this.actionIDtmEvents_OnPreparedToRelease_Request = new ActionHandler(this.IDtmEvents_OnPreparedToRelease_Request);
            this.actionIDtm_GetFunctions_Request = new ActionHandler(this.IDtm_GetFunctions_Request);
            this.actionIDtmActiveXInformation_GetActiveXProgId_Request = new ActionHandler(this.IDtmActiveXInformation_GetActiveXProgId_Request);
            this.actionControls_GetInformation_Request = new ActionHandler(this.Controls_GetInformation_Request);
            this.actionControls_Open_Request = new ActionHandler(this.Controls_Open_Request);
            this.actionControls_Close_Request = new ActionHandler(this.Controls_Close_Request);
            this.actionIDtmChannel_GetChannels_Request = new ActionHandler(this.IDtmChannel_GetChannels_Request);
            // GetChannels has two entries, _Request and _IncomingRequest, each bound to its own
            // method. The GetParameters and SetParameters handlers later in the list follow the
            // same split.
            this.actionIDtmChannel_GetChannels_IncomingRequest = new ActionHandler(this.IDtmChannel_GetChannels_IncomingRequest);
            this.actionIFdtEvents_OnChildParameterChanged_Request = new ActionHandler(this.IFdtEvents_OnChildParameterChanged_Request);
            this.actionIFdtEvents_OnParameterChanged_Request = new ActionHandler(this.IFdtEvents_OnParameterChanged_Request);
            this.actionIFdtEvents_OnLockDataSet_Request = new ActionHandler(this.IFdtEvents_OnLockDataSet_Request);
            this.actionIFdtEvents_OnUnlockDataSet_Request = new ActionHandler(this.IFdtEvents_OnUnlockDataSet_Request);
            this.actionIFdtChannel_GetChannelPath_Request = new ActionHandler(this.IFdtChannel_GetChannelPath_Request);
            this.actionIFdtChannel_GetChannelParameters_Request = new ActionHandler(this.IFdtChannel_GetChannelParameters_Request);
            this.actionIFdtChannel_SetChannelParameters_Request = new ActionHandler(this.IFdtChannel_SetChannelParameters_Request);
            this.actionIFdtChannelActiveXInformation_GetChannelFunctions_Request = new ActionHandler(this.IFdtChannelActiveXInformation_GetChannelFunctions_Request);
            // Four sub-topology handlers come next: OnAddChild, OnRemoveChild, ValidateAddChild
            // and ValidateRemoveChild. Each validate handler is a separate action from the
            // matching On handler, so binding one does not bind the other.
            this.actionIFdtChannelSubTopology_OnAddChild_Request = new ActionHandler(this.IFdtChannelSubTopology_OnAddChild_Request);
            this.actionIFdtChannelSubTopology_OnRemoveChild_Request = new ActionHandler(this.IFdtChannelSubTopology_OnRemoveChild_Request);
            this.actionIFdtChannelSubTopology_ValidateAddChild_Request = new ActionHandler(this.IFdtChannelSubTopology_ValidateAddChild_Request);
            this.actionIFdtChannelSubTopology_ValidateRemoveChild_Request = new ActionHandler(this.IFdtChannelSubTopology_ValidateRemoveChild_Request);
            this.actionIFdtContainer_LockDataSet_Request = new ActionHandler(this.IFdtContainer_LockDataSet_Request);
            this.actionIFdtContainer_UnlockDataSet_Request = new ActionHandler(this.IFdtContainer_UnlockDataSet_Request);
            this.actionIFdtContainer_SaveRequest_Request = new ActionHandler(this.IFdtContainer_SaveRequest_Request);
            this.actionIFdtActiveX_OpenActiveXControlRequest_Request = new ActionHandler(this.IFdtActiveX_OpenActiveXControlRequest_Request);
            this.actionIFdtActiveX_CloseActiveXControlRequest_Request = new ActionHandler(this.IFdtActiveX_CloseActiveXControlRequest_Request);
            this.actionIFdtDialog_UserDialog_Request = new ActionHandler(this.IFdtDialog_UserDialog_Request);
            this.actionIDtmEvents_OnApplicationClosed_Request = new ActionHandler(this.IDtmEvents_OnApplicationClosed_Request);
            this.actionIDtmEvents_OnParameterChanged_Request = new ActionHandler(this.IDtmEvents_OnParameterChanged_Request);
            this.actionIDtmEvents_OnFunctionChanged_Request = new ActionHandler(this.IDtmEvents_OnFunctionChanged_Request);
            this.actionIDtmEvents_OnChannelFunctionChanged_Request = new ActionHandler(this.IDtmEvents_OnChannelFunctionChanged_Request);
            this.actionIDtmEvents_OnInvokedFunctionFinished_Request = new ActionHandler(this.IDtmEvents_OnInvokedFunctionFinished_Request);
            this.actionIDtmEvents_OnPrint_Request = new ActionHandler(this.IDtmEvents_OnPrint_Request);
            this.actionIDtmEvents_OnProgress_Request = new ActionHandler(this.IDtmEvents_OnProgress_Request);
            this.actionInternalSignals_Function_IsApplication_Request = new ActionHandler(this.InternalSignals_Function_IsApplication_Request);
            this.actionIDtm_Config_Request = new ActionHandler(this.IDtm_Config_Request);
            // The IFdtTopology handlers, from CreateChild through ReleaseDtmForSystemTag, are
            // bound one after another. Each has its own field.
            this.actionIFdtTopology_CreateChild_Request = new ActionHandler(this.IFdtTopology_CreateChild_Request);
            this.actionIFdtTopology_DeleteChild_Request = new ActionHandler(this.IFdtTopology_DeleteChild_Request);
            this.actionIFdtTopology_GetDtmInfoList_Request = new ActionHandler(this.IFdtTopology_GetDtmInfoList_Request);
            this.actionIFdtTopology_GetChildNodes_Request = new ActionHandler(this.IFdtTopology_GetChildNodes_Request);
            this.actionIFdtTopology_GetParentNodes_Request = new ActionHandler(this.IFdtTopology_GetParentNodes_Request);
            this.actionIFdtTopology_GetDtmForSystemTag_Request = new ActionHandler(this.IFdtTopology_GetDtmForSystemTag_Request);
            this.actionIFdtTopology_ReleaseDtmForSystemTag_Request = new ActionHandler(this.IFdtTopology_ReleaseDtmForSystemTag_Request);
            this.actionIDtm_PrivateDialogEnabled_Request = new ActionHandler(this.IDtm_PrivateDialogEnabled_Request);
            this.actionIDtm_InvokeFunctionRequest_Request = new ActionHandler(this.IDtm_InvokeFunctionRequest_Request);
            this.actionIDtmImportExport_Import_Request = new ActionHandler(this.IDtmImportExport_Import_Request);
            this.actionIDtmImportExport_Export_Request = new ActionHandler(this.IDtmImportExport_Export_Request);
            // There are four parameter handlers: Get and Set, each with an IncomingRequest and a
            // Request variant. All four are distinct fields, so a mix-up between them would not be
            // caught by the compiler.
            this.actionIDtmParameters_GetParameters_IncomingRequest = new ActionHandler(this.IDtmParameters_GetParameters_IncomingRequest);
            this.actionIDtmParameters_SetParameters_IncomingRequest = new ActionHandler(this.IDtmParameters_SetParameters_IncomingRequest);
            this.actionIDtmParameters_GetParameters_Request = new ActionHandler(this.IDtmParameters_GetParameters_Request);
            this.actionIDtmParameters_SetParameters_Request = new ActionHandler(this.IDtmParameters_SetParameters_Request);
            this.actionIPersistXXX_Save_Request = new ActionHandler(this.IPersistXXX_Save_Request);
            this.actionIPersistXXX_GetSizeMax_Request = new ActionHandler(this.IPersistXXX_GetSizeMax_Request);
            this.actionIDtmDocumentation_GetDocumentation_Request = new ActionHandler(this.IDtmDocumentation_GetDocumentation_Request);
            this.actionIDtmActiveXInformation_GetActiveXGuid_Request = new ActionHandler(this.IDtmActiveXInformation_GetActiveXGuid_Request);
            // The spelling SetChildrenAdresses is kept as it stands. The field and the method must
            // match it exactly.
            this.actionIFdtChannelSubTopology2_SetChildrenAdresses_Request = new ActionHandler(this.IFdtChannelSubTopology2_SetChildrenAdresses_Request);
            this.actionIDtmEvents_OnUploadFinished_Request = new ActionHandler(this.IDtmEvents_OnUploadFinished_Request);
            this.actionIDtmEvents_OnDownloadFinished_Request = new ActionHandler(this.IDtmEvents_OnDownloadFinished_Request);
            this.actionIDtmDiagnosis_Verify_Request = new ActionHandler(this.IDtmDiagnosis_Verify_Request);
            this.actionIDtmDiagnosis_Compare_Request = new ActionHandler(this.IDtmDiagnosis_Compare_Request);
            this.actionIDtmDiagnosis_InitCompare_Request = new ActionHandler(this.IDtmDiagnosis_InitCompare_Request);
            this.actionIDtmDiagnosis_ReleaseCompare_Request = new ActionHandler(this.IDtmDiagnosis_ReleaseCompare_Request);
            this.actionIDtmAuditTrailEvents_OnStartTransaction_Request = new ActionHandler(this.IDtmAuditTrailEvents_OnStartTransaction_Request);
            this.actionIDtmAuditTrailEvents_OnEndTransaction_Request = new ActionHandler(this.IDtmAuditTrailEvents_OnEndTransaction_Request);
            this.actionIDtmAuditTrailEvents_OnAuditTrailEvent_Request = new ActionHandler(this.IDtmAuditTrailEvents_OnAuditTrailEvent_Request);
            // GetSupportedProtocols and GetSupportedProtocolsIncoming are two separate handlers
            // over two separate methods.
            this.actionIFdtCommunication_GetSupportedProtocols_Request = new ActionHandler(this.IFdtCommunication_GetSupportedProtocols_Request);
            this.actionIFdtCommunication_GetSupportedProtocolsIncoming_Request = new ActionHandler(this.IFdtCommunication_GetSupportedProtocolsIncoming_Request);
            this.actionIDtm_SetCommunication_Request = new ActionHandler(this.IDtm_SetCommunication_Request);
            // PrepareToDelete is bound twice: once plainly and once with the DuringShutdown
            // suffix. Nothing in this method chooses between them; whichever field is read decides
            // which method runs.
            this.actionIDtm_PrepareToDelete_Request = new ActionHandler(this.IDtm_PrepareToDelete_Request);
            this.actionIDtm_PrepareToDelete_Request_DuringShutdown = new ActionHandler(this.IDtm_PrepareToDelete_Request_DuringShutdown);
            this.actionIDtm_PrepareToReleaseCommunication_Request = new ActionHandler(this.IDtm_PrepareToReleaseCommunication_Request);
            this.actionIFdtChannelSubTopology_ScanRequest_Request = new ActionHandler(this.IFdtChannelSubTopology_ScanRequest_Request);
            // The four Incoming communication handlers are Connect, Transaction, Abort and
            // Disconnect. The Outgoing communication event handlers below mirror them, and each
            // direction has its own fields.
            this.actionIFdtCommunication_Incoming_ConnectRequest_Request = new ActionHandler(this.IFdtCommunication_Incoming_ConnectRequest_Request);
            this.actionIFdtCommunication_Incoming_TransactionRequest_Request = new ActionHandler(this.IFdtCommunication_Incoming_TransactionRequest_Request);
            this.actionIFdtCommunication_Incoming_Abort_Request = new ActionHandler(this.IFdtCommunication_Incoming_Abort_Request);
            this.actionIFdtCommunication_Incoming_DisconnectRequest_Request = new ActionHandler(this.IFdtCommunication_Incoming_DisconnectRequest_Request);
            // SequenceBegin, SequenceStart and SequenceEnd are bound as three independent actions.
            // Binding them here does not enforce any call order among them.
            this.actionIFdtCommunication_SequenceBegin_Request = new ActionHandler(this.IFdtCommunication_SequenceBegin_Request);
            this.actionIFdtCommunication_SequenceStart_Request = new ActionHandler(this.IFdtCommunication_SequenceStart_Request);
            this.actionIFdtCommunication_SequenceEnd_Request = new ActionHandler(this.IFdtCommunication_SequenceEnd_Request);
            this.actionIFdtCommunicationEvents_Outgoing_OnTransactionResponse_Request = new ActionHandler(this.IFdtCommunicationEvents_Outgoing_OnTransactionResponse_Request);
            this.actionIFdtCommunicationEvents_Outgoing_OnConnectResponse_Request = new ActionHandler(this.IFdtCommunicationEvents_Outgoing_OnConnectResponse_Request);
            this.actionIFdtCommunicationEvents_Outgoing_OnDisconnectResponse_Request = new ActionHandler(this.IFdtCommunicationEvents_Outgoing_OnDisconnectResponse_Request);
            this.actionIFdtCommunicationEvents_Outgoing_OnAbort_Request = new ActionHandler(this.IFdtCommunicationEvents_Outgoing_OnAbort_Request);
            this.actionIDtmEvents_OnPreparedToReleaseCommunication_Request = new ActionHandler(this.IDtmEvents_OnPreparedToReleaseCommunication_Request);
            this.actionIDtmEvents_OnScanResponse_Request = new ActionHandler(this.IDtmEvents_OnScanResponse_Request);
            this.actionIDtmEvents_OnOnlineStateChanged_Request = new ActionHandler(this.IDtmEvents_OnOnlineStateChanged_Request);
            // The online diagnosis, online parameter and single-device data access handlers each
            // get a field. The request handlers and their matching response-event handlers are
            // bound separately.
            this.actionIDtmOnlineDiagnosis_Compare_Request = new ActionHandler(this.IDtmOnlineDiagnosis_Compare_Request);
            this.actionIDtmOnlineDiagnosis_GetDeviceStatus_Request = new ActionHandler(this.IDtmOnlineDiagnosis_GetDeviceStatus_Request);
            this.actionIDtmOnlineParameter_UploadRequest_Request = new ActionHandler(this.IDtmOnlineParameter_UploadRequest_Request);
            this.actionIDtmOnlineParameter_DownloadRequest_Request = new ActionHandler(this.IDtmOnlineParameter_DownloadRequest_Request);
            this.actionIDtmOnlineParameter_CancelAction_Request = new ActionHandler(this.IDtmOnlineParameter_CancelAction_Request);
            this.actionIDtmSingleDeviceDataAccess_ItemListRequest_Request = new ActionHandler(this.IDtmSingleDeviceDataAccess_ItemListRequest_Request);
            this.actionIDtmSingleDeviceDataAccess_ReadRequest_Request = new ActionHandler(this.IDtmSingleDeviceDataAccess_ReadRequest_Request);
            this.actionIDtmSingleDeviceDataAccess_WriteRequest_Request = new ActionHandler(this.IDtmSingleDeviceDataAccess_WriteRequest_Request);
            this.actionIDtmSingleDeviceDataAccessEvents_OnItemListResponse_Request = new ActionHandler(this.IDtmSingleDeviceDataAccessEvents_OnItemListResponse_Request);
            this.actionIDtmSingleDeviceDataAccessEvents_OnReadResponse_Request = new ActionHandler(this.IDtmSingleDeviceDataAccessEvents_OnReadResponse_Request);
            this.actionIDtmSingleDeviceDataAccessEvents_OnWriteResponse_Request = new ActionHandler(this.IDtmSingleDeviceDataAccessEvents_OnWriteResponse_Request);
            // The channel scan handlers are ScanRequest, CancelAction and OnScanResponse. They are
            // separate from the IFdtChannelSubTopology ScanRequest handler bound earlier.
            this.actionIFdtChannelScan_ScanRequest_Request = new ActionHandler(this.IFdtChannelScan_ScanRequest_Request);
            this.actionIFdtChannelScan_CancelAction_Request = new ActionHandler(this.IFdtChannelScan_CancelAction_Request);
            this.actionIFdtChannelScan_OnScanResponse_Request = new ActionHandler(this.IFdtChannelScan_OnScanResponse_Request);
            // This is the last binding. A new action needs both a field and an assignment in this
            // method. Without the assignment, the field keeps whatever value its declaration gives
            // it, which is null for a reference-type field with no initializer.
            this.actionIDtm_ReleaseCommunication_Request = new ActionHandler(this.IDtm_ReleaseCommunication_Request);
        }
    } 
}

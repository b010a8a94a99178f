#pragma warning disable

namespace BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine
{
    using PrireLin.Infrastructure.Statemachine;
    
    internal abstract partial class DTMStateMachineBase : BaseDTMStateMachineBase
    {
        
        /// <summary>
        /// Root of the state hierarchy. The other State fields below are named so that the suffix
        /// after the underscore gives the parent state they belong to, and "_normal" marks the
        /// default substate of that parent.
        /// </summary>
        private PrireLin.Infrastructure.Statemachine.State stateSuperState;
        
        /// <summary>
        /// Initial child of stateSuperState. Its three children are the fields that follow, and
        /// stateUp_normal is its default.
        /// </summary>
        private PrireLin.Infrastructure.Statemachine.State stateUp;
        
        /// <summary>
        /// Leaf and default child of stateUp, and the end of the chain the machine starts along.
        /// </summary>
        private PrireLin.Infrastructure.Statemachine.State stateUp_normal;
        
        /// <summary>
        /// Leaf under stateUp with StateID 3. Like stateUp_Load (4), it is not on any InitialState
        /// chain.
        /// </summary>
        private PrireLin.Infrastructure.Statemachine.State stateUp_InitNew;
        
        private PrireLin.Infrastructure.Statemachine.State stateUp_Load;
        
        /// <summary>
        /// Driver created through InitNew and not yet initialised. Its Environment substates are
        /// kept separate from the ExistingCreated ones so the two creation paths can leave for
        /// different targets.
        /// </summary>
        private PrireLin.Infrastructure.Statemachine.State stateNewCreated;
        
        /// <summary>
        /// Grouping state that is the default child of stateNewCreated. It holds
        /// stateNormal_new_created and stateEnvironment_new_created.
        /// </summary>
        private PrireLin.Infrastructure.Statemachine.State statenew_created_normal;
        
        /// <summary>
        /// Leaf and default child of statenew_created_normal, so entering stateNewCreated ends
        /// here.
        /// </summary>
        private PrireLin.Infrastructure.Statemachine.State stateNormal_new_created;
        
        /// <summary>
        /// Request leaf inside statenew_created_normal, a sibling of the default leaf above.
        /// </summary>
        private PrireLin.Infrastructure.Statemachine.State stateEnvironment_new_created;
        
        /// <summary>
        /// Leaf attached directly to stateNewCreated, outside the grouping state that holds
        /// stateEnvironment_new_created.
        /// </summary>
        private PrireLin.Infrastructure.Statemachine.State stateEnvironmentProcessing_new_created;
        
        /// <summary>
        /// Driver created from persisted data (the Load path). It mirrors the NewCreated substates
        /// one for one, so a change to either group usually has to be made in both.
        /// </summary>
        private PrireLin.Infrastructure.Statemachine.State stateExistingCreated;
        
        /// <summary>
        /// Grouping state and default child of stateExistingCreated, in the same position as
        /// statenew_created_normal in the other branch.
        /// </summary>
        private PrireLin.Infrastructure.Statemachine.State stateexisting_created_normal;
        
        private PrireLin.Infrastructure.Statemachine.State stateNormal_existing_created;
        
        private PrireLin.Infrastructure.Statemachine.State stateEnvironment_existing_created;
        
        /// <summary>
        /// Like its new_created twin, it sits directly under stateExistingCreated rather than under
        /// stateexisting_created_normal.
        /// </summary>
        private PrireLin.Infrastructure.Statemachine.State stateEnvironmentProcessing_existing_created;
        
        /// <summary>
        /// Reached only on the new-driver path. The InitNew substates here must finish before the
        /// driver counts as running.
        /// </summary>
        private PrireLin.Infrastructure.Statemachine.State stateNewEnabled;
        
        /// <summary>
        /// Default child of stateNewEnabled and parent of stateNormal_new_enabled,
        /// stateInitNew_new_enabled and statePrepareToRelease_new_enabled.
        /// </summary>
        private PrireLin.Infrastructure.Statemachine.State statenew_enabled_normal;
        
        /// <summary>
        /// Leaf at the end of stateNewEnabled's default chain.
        /// </summary>
        private PrireLin.Infrastructure.Statemachine.State stateNormal_new_enabled;
        
        /// <summary>
        /// Leaf inside statenew_enabled_normal. The similarly named stateInitNew_Processing is
        /// placed one level higher.
        /// </summary>
        private PrireLin.Infrastructure.Statemachine.State stateInitNew_new_enabled;
        
        /// <summary>
        /// Leaf inside statenew_enabled_normal. stateSequencePrepareToRelease_new_enabled is a
        /// sibling of its parent, not of this state.
        /// </summary>
        private PrireLin.Infrastructure.Statemachine.State statePrepareToRelease_new_enabled;
        
        /// <summary>
        /// Release runs as a sequence: start processing, wait for the OnPreparedToRelease request,
        /// then wait for its response. The same four-step group is repeated under NewEnabled,
        /// Configured and Destroyed, and the suffix tells the copies apart.
        /// </summary>
        private PrireLin.Infrastructure.Statemachine.State stateSequencePrepareToRelease_new_enabled;
        
        private PrireLin.Infrastructure.Statemachine.State statePrepareToReleaseProcessing_new_enabled;
        
        /// <summary>
        /// Leaf under stateSequencePrepareToRelease_new_enabled, between the Processing leaf and
        /// the Response wait leaf in StateID order (22).
        /// </summary>
        private PrireLin.Infrastructure.Statemachine.State stateWaitForOnPreparedToReleaseRequest_new_enabled;
        
        private PrireLin.Infrastructure.Statemachine.State stateWaitForOnPreparedToReleaseResponse_new_enabled;
        
        /// <summary>
        /// Direct child of stateNewEnabled, outside statenew_enabled_normal, even though its name
        /// carries no level suffix.
        /// </summary>
        private PrireLin.Infrastructure.Statemachine.State stateInitNew_Processing;
        
        /// <summary>
        /// Top-level state under stateSuperState, whose default chain is staterunning_normal and
        /// then stateNormal_running.
        /// </summary>
        private PrireLin.Infrastructure.Statemachine.State stateRunning;
        
        private PrireLin.Infrastructure.Statemachine.State staterunning_normal;
        
        private PrireLin.Infrastructure.Statemachine.State stateNormal_running;
        
        /// <summary>
        /// Leaf inside staterunning_normal that is not on the default chain.
        /// </summary>
        private PrireLin.Infrastructure.Statemachine.State stateConfig_running;
        
        /// <summary>
        /// Leaf directly under stateRunning, outside the grouping state that holds
        /// stateConfig_running.
        /// </summary>
        private PrireLin.Infrastructure.Statemachine.State stateConfigProcessing_running;
        
        /// <summary>
        /// Top-level state with the widest subtree: twelve states counting itself, StateID 30 to
        /// 41.
        /// </summary>
        private PrireLin.Infrastructure.Statemachine.State stateConfigured;
        
        /// <summary>
        /// Default child of stateConfigured. It holds stateNormal_configured and the three request
        /// leaves declared below it.
        /// </summary>
        private PrireLin.Infrastructure.Statemachine.State stateconfigured_normal;
        
        private PrireLin.Infrastructure.Statemachine.State stateNormal_configured;
        
        /// <summary>
        /// stateSetCommunication_configured, statePrepareToDelete_configured and
        /// statePrepareToRelease_configured are leaves of stateconfigured_normal. Only the first
        /// two have a Processing partner under stateConfigured, and the third has none.
        /// </summary>
        private PrireLin.Infrastructure.Statemachine.State stateSetCommunication_configured;
        
        private PrireLin.Infrastructure.Statemachine.State statePrepareToDelete_configured;
        
        private PrireLin.Infrastructure.Statemachine.State statePrepareToRelease_configured;
        
        /// <summary>
        /// Leaf directly under stateConfigured, outside stateconfigured_normal.
        /// statePrepareToDeleteProcessing_configured is placed the same way.
        /// </summary>
        private PrireLin.Infrastructure.Statemachine.State stateSetCommunicationProcessing_configured;
        
        private PrireLin.Infrastructure.Statemachine.State statePrepareToDeleteProcessing_configured;
        
        /// <summary>
        /// Direct child of stateConfigured and parent of the three fields that follow. Its
        /// Processing leaf is its default.
        /// </summary>
        private PrireLin.Infrastructure.Statemachine.State stateSequencePrepareToRelease_configured;
        
        private PrireLin.Infrastructure.Statemachine.State statePrepareToReleaseProcessing_configured;
        
        private PrireLin.Infrastructure.Statemachine.State stateWaitForOnPreparedToReleaseRequest_configured;
        
        private PrireLin.Infrastructure.Statemachine.State stateWaitForOnPreparedToReleaseResponse_configured;
        
        /// <summary>
        /// Parent of both communication_set and online, so requests handled here apply in either
        /// case. ReleaseCommunication is the way back down to Configured.
        /// </summary>
        private PrireLin.Infrastructure.Statemachine.State stateCommunicationSetAndAbove;
        
        /// <summary>
        /// Default child of stateCommunicationSetAndAbove and parent of both Normal_ leaves and the
        /// ReleaseCommunication request leaf.
        /// </summary>
        private PrireLin.Infrastructure.Statemachine.State statecommunicationSetAndAbove_normal;
        
        /// <summary>
        /// Default leaf of the communication group, so entering stateCommunicationSetAndAbove ends
        /// here and not in stateNormal_online.
        /// </summary>
        private PrireLin.Infrastructure.Statemachine.State stateNormal_communication_set;
        
        /// <summary>
        /// Leaf next to stateNormal_communication_set that is not on any InitialState chain.
        /// </summary>
        private PrireLin.Infrastructure.Statemachine.State stateNormal_online;
        
        private PrireLin.Infrastructure.Statemachine.State stateReleaseCommunication_communication_set;
        
        /// <summary>
        /// Leaf directly under stateCommunicationSetAndAbove, outside the group that holds the two
        /// Normal_ leaves.
        /// </summary>
        private PrireLin.Infrastructure.Statemachine.State stateReleaseCommunicationProcessing_communication_set;
        
        /// <summary>
        /// Destroyed still has a release sequence of its own, because the release handshake must
        /// complete even after delete.
        /// </summary>
        private PrireLin.Infrastructure.Statemachine.State stateDestroyed;
        
        /// <summary>
        /// Leaf and default child of stateDestroyed. It has no substates and no InitialState.
        /// </summary>
        private PrireLin.Infrastructure.Statemachine.State statedestroyed_normal;
        
        /// <summary>
        /// Direct child of stateDestroyed and parent of the three fields after it. This level has
        /// no PrepareToRelease request leaf beside it.
        /// </summary>
        private PrireLin.Infrastructure.Statemachine.State stateSequencePrepareToRelease_destroyed;
        
        private PrireLin.Infrastructure.Statemachine.State statePrepareToReleaseProcessing_destroyed;
        
        private PrireLin.Infrastructure.Statemachine.State stateWaitForOnPreparedToReleaseRequest_destroyed;
        
        private PrireLin.Infrastructure.Statemachine.State stateWaitForOnPreparedToReleaseResponse_destroyed;
        
        /// <summary>
        /// Final state with no substates declared. It is kept apart from Destroyed, which still has
        /// its own release sequence.
        /// </summary>
        private PrireLin.Infrastructure.Statemachine.State stateZombie;
        
        /// <summary>
        /// Guard delegates. A Sanford GuardHandler returns bool for the event's arguments, and a
        /// transition whose guard returns false is not taken.
        /// </summary>
        private PrireLin.Infrastructure.Statemachine.GuardHandler guardSignalCounter_notNull;
        
        /// <summary>
        /// Paired with guardSignalCounter_notNull. Every later guard field also comes as a
        /// Success/Fail pair, seven pairs in all.
        /// </summary>
        private PrireLin.Infrastructure.Statemachine.GuardHandler guardSignalCounter_isNull;
        
        /// <summary>
        /// The seven pair names match the seven request/Processing state pairs in the tree:
        /// Environment, PrepareToRelease, InitNew, Config, SetCommunication, PrepareToDelete and
        /// ReleaseCommunication.
        /// </summary>
        private PrireLin.Infrastructure.Statemachine.GuardHandler guardEnvironmentResponseSuccess;
        
        private PrireLin.Infrastructure.Statemachine.GuardHandler guardEnvironmentResponseFail;
        
        private PrireLin.Infrastructure.Statemachine.GuardHandler guardPrepareToReleaseResponseSuccess;
        
        private PrireLin.Infrastructure.Statemachine.GuardHandler guardPrepareToReleaseResponseFail;
        
        /// <summary>
        /// The InitNewResponse and Config pairs spell their suffix with an underscore, while the
        /// other pairs do not. The abstract methods use exactly the same spellings.
        /// </summary>
        private PrireLin.Infrastructure.Statemachine.GuardHandler guardInitNewResponse_Success;
        
        private PrireLin.Infrastructure.Statemachine.GuardHandler guardInitNewResponse_Fail;
        
        private PrireLin.Infrastructure.Statemachine.GuardHandler guardConfig_Success;
        
        private PrireLin.Infrastructure.Statemachine.GuardHandler guardConfig_Fail;
        
        private PrireLin.Infrastructure.Statemachine.GuardHandler guardSetCommunicationResponseSuccess;
        
        private PrireLin.Infrastructure.Statemachine.GuardHandler guardSetCommunicationResponseFail;
        
        private PrireLin.Infrastructure.Statemachine.GuardHandler guardPrepareToDeleteResponseSuccess;
        
        private PrireLin.Infrastructure.Statemachine.GuardHandler guardPrepareToDeleteResponseFail;
        
        private PrireLin.Infrastructure.Statemachine.GuardHandler guardReleaseCommunicationSuccess;
        
        private PrireLin.Infrastructure.Statemachine.GuardHandler guardReleaseCommunicationFail;
        
        /// <summary>
        /// Action delegates. A Sanford ActionHandler returns void and receives the same object[]
        /// arguments as the event that fired it.
        /// </summary>
        private PrireLin.Infrastructure.Statemachine.ActionHandler actionDecrement;
        
        /// <summary>
        /// Keeps the lower-case name of the abstract method enque_signal_processing unchanged.
        /// </summary>
        private PrireLin.Infrastructure.Statemachine.ActionHandler actionenque_signal_processing;
        
        private PrireLin.Infrastructure.Statemachine.ActionHandler actionInternalSignals_ContinueResponse;
        
        private PrireLin.Infrastructure.Statemachine.ActionHandler actionApplicationLifetimeManager_Dirty_Request;
        
        /// <summary>
        /// actionIncrement and actionDecrement have matching abstract methods, Increment and
        /// Decrement.
        /// </summary>
        private PrireLin.Infrastructure.Statemachine.ActionHandler actionIncrement;
        
        private PrireLin.Infrastructure.Statemachine.ActionHandler actionApplicationLifetimeManager_FatalError_Request;
        
        /// <summary>
        /// The seven InternalSignals_DTMStatemachine_TransferTo fields run consecutively and have
        /// seven abstract methods of the same names in the same order.
        /// </summary>
        private PrireLin.Infrastructure.Statemachine.ActionHandler actionInternalSignals_DTMStatemachine_TransferToConfiguration;
        
        private PrireLin.Infrastructure.Statemachine.ActionHandler actionInternalSignals_DTMStatemachine_TransferToParameter;
        
        private PrireLin.Infrastructure.Statemachine.ActionHandler actionInternalSignals_DTMStatemachine_TransferToCommunication;
        
        private PrireLin.Infrastructure.Statemachine.ActionHandler actionInternalSignals_DTMStatemachine_TransferToUserInteraction;
        
        private PrireLin.Infrastructure.Statemachine.ActionHandler actionInternalSignals_DTMStatemachine_TransferToFunction;
        
        private PrireLin.Infrastructure.Statemachine.ActionHandler actionInternalSignals_DTMStatemachine_TransferToTopology;
        
        private PrireLin.Infrastructure.Statemachine.ActionHandler actionInternalSignals_DTMStatemachine_TransferToApplicationLifetimeManager;
        
        private PrireLin.Infrastructure.Statemachine.ActionHandler actionInternalSignals_ProcessDefaultResponse;
        
        private PrireLin.Infrastructure.Statemachine.ActionHandler actionInternalSignals_Managers_Configuration_GetDtmType_Response;
        
        private PrireLin.Infrastructure.Statemachine.ActionHandler actionInternalSignals_DirectExecution_Incoming_ExecuteDirect;
        
        private PrireLin.Infrastructure.Statemachine.ActionHandler actionInternalSignals_DirectExecution_Outgoing_ExecuteDirect;
        
        /// <summary>
        /// actionIPersistXXX_InitNew_Request and actionIPersistXXX_Load_Request sit next to each
        /// other, and so do their abstract methods.
        /// </summary>
        private PrireLin.Infrastructure.Statemachine.ActionHandler actionIPersistXXX_InitNew_Request;
        
        private PrireLin.Infrastructure.Statemachine.ActionHandler actionIPersistXXX_Load_Request;
        
        /// <summary>
        /// StoreSignal and RemoveSignal come as a pair. A signal stored while a request is
        /// processed has to be removed on both the success and the fail branch, or it is left
        /// behind.
        /// </summary>
        private PrireLin.Infrastructure.Statemachine.ActionHandler actionStoreSignal;
        
        /// <summary>
        /// Declared between actionStoreSignal and actionRemoveSignal, and its abstract method
        /// IDtm_Environment_Request sits between theirs as well.
        /// </summary>
        private PrireLin.Infrastructure.Statemachine.ActionHandler actionIDtm_Environment_Request;
        
        private PrireLin.Infrastructure.Statemachine.ActionHandler actionRemoveSignal;
        
        /// <summary>
        /// Raises a fatal error from inside the machine. The separate
        /// ApplicationLifetimeManager_FatalError_Request action hands the error to the lifetime
        /// manager.
        /// </summary>
        private PrireLin.Infrastructure.Statemachine.ActionHandler actionExceptionFatalError;
        
        private PrireLin.Infrastructure.Statemachine.ActionHandler actionIFdtContainer_GetXmlSchemaPath_Request;
        
        private PrireLin.Infrastructure.Statemachine.ActionHandler actionIDtm_SetLanguage_Request;
        
        private PrireLin.Infrastructure.Statemachine.ActionHandler actionIDtmInformation_GetInformation_Request;
        
        private PrireLin.Infrastructure.Statemachine.ActionHandler actionIDtmEvents_OnErrorMessage_Request;
        
        private PrireLin.Infrastructure.Statemachine.ActionHandler actionIFdtBulkData_GetInstanceRelatedPath_Request;
        
        private PrireLin.Infrastructure.Statemachine.ActionHandler actionIFdtBulkData_GetProjectRelatedPath_Request;
        
        private PrireLin.Infrastructure.Statemachine.ActionHandler actionIDtm_InitNew_Request;
        
        /// <summary>
        /// actionIDtm_PrepareToRelease_Request and actionIDtmEvents_OnPreparedToRelease_Request are
        /// adjacent, and their methods are too.
        /// </summary>
        private PrireLin.Infrastructure.Statemachine.ActionHandler actionIDtm_PrepareToRelease_Request;
        
        private PrireLin.Infrastructure.Statemachine.ActionHandler actionIDtmEvents_OnPreparedToRelease_Request;
        
        private PrireLin.Infrastructure.Statemachine.ActionHandler actionIDtm_GetFunctions_Request;
        
        private PrireLin.Infrastructure.Statemachine.ActionHandler actionIDtmActiveXInformation_GetActiveXProgId_Request;
        
        private PrireLin.Infrastructure.Statemachine.ActionHandler actionControls_GetInformation_Request;
        
        private PrireLin.Infrastructure.Statemachine.ActionHandler actionControls_Open_Request;
        
        private PrireLin.Infrastructure.Statemachine.ActionHandler actionControls_Close_Request;
        
        private PrireLin.Infrastructure.Statemachine.ActionHandler actionIDtmChannel_GetChannels_Request;
        
        /// <summary>
        /// Separate from actionIDtmChannel_GetChannels_Request, so the two names lead to two
        /// distinct abstract methods that a subclass implements independently.
        /// </summary>
        private PrireLin.Infrastructure.Statemachine.ActionHandler actionIDtmChannel_GetChannels_IncomingRequest;
        
        private PrireLin.Infrastructure.Statemachine.ActionHandler actionIFdtEvents_OnChildParameterChanged_Request;
        
        private PrireLin.Infrastructure.Statemachine.ActionHandler actionIFdtEvents_OnParameterChanged_Request;
        
        private PrireLin.Infrastructure.Statemachine.ActionHandler actionIFdtEvents_OnLockDataSet_Request;
        
        private PrireLin.Infrastructure.Statemachine.ActionHandler actionIFdtEvents_OnUnlockDataSet_Request;
        
        private PrireLin.Infrastructure.Statemachine.ActionHandler actionIFdtChannel_GetChannelPath_Request;
        
        private PrireLin.Infrastructure.Statemachine.ActionHandler actionIFdtChannel_GetChannelParameters_Request;
        
        private PrireLin.Infrastructure.Statemachine.ActionHandler actionIFdtChannel_SetChannelParameters_Request;
        
        private PrireLin.Infrastructure.Statemachine.ActionHandler actionIFdtChannelActiveXInformation_GetChannelFunctions_Request;
        
        private PrireLin.Infrastructure.Statemachine.ActionHandler actionIFdtChannelSubTopology_OnAddChild_Request;
        
        private PrireLin.Infrastructure.Statemachine.ActionHandler actionIFdtChannelSubTopology_OnRemoveChild_Request;
        
        private PrireLin.Infrastructure.Statemachine.ActionHandler actionIFdtChannelSubTopology_ValidateAddChild_Request;
        
        private PrireLin.Infrastructure.Statemachine.ActionHandler actionIFdtChannelSubTopology_ValidateRemoveChild_Request;
        
        private PrireLin.Infrastructure.Statemachine.ActionHandler actionIFdtContainer_LockDataSet_Request;
        
        private PrireLin.Infrastructure.Statemachine.ActionHandler actionIFdtContainer_UnlockDataSet_Request;
        
        private PrireLin.Infrastructure.Statemachine.ActionHandler actionIFdtContainer_SaveRequest_Request;
        
        private PrireLin.Infrastructure.Statemachine.ActionHandler actionIFdtActiveX_OpenActiveXControlRequest_Request;
        
        private PrireLin.Infrastructure.Statemachine.ActionHandler actionIFdtActiveX_CloseActiveXControlRequest_Request;
        
        private PrireLin.Infrastructure.Statemachine.ActionHandler actionIFdtDialog_UserDialog_Request;
        
        private PrireLin.Infrastructure.Statemachine.ActionHandler actionIDtmEvents_OnApplicationClosed_Request;
        
        private PrireLin.Infrastructure.Statemachine.ActionHandler actionIDtmEvents_OnParameterChanged_Request;
        
        private PrireLin.Infrastructure.Statemachine.ActionHandler actionIDtmEvents_OnFunctionChanged_Request;
        
        private PrireLin.Infrastructure.Statemachine.ActionHandler actionIDtmEvents_OnChannelFunctionChanged_Request;
        
        private PrireLin.Infrastructure.Statemachine.ActionHandler actionIDtmEvents_OnInvokedFunctionFinished_Request;
        
        private PrireLin.Infrastructure.Statemachine.ActionHandler actionIDtmEvents_OnPrint_Request;
        
        private PrireLin.Infrastructure.Statemachine.ActionHandler actionIDtmEvents_OnProgress_Request;
        
        private PrireLin.Infrastructure.Statemachine.ActionHandler actionInternalSignals_Function_IsApplication_Request;
        
        private PrireLin.Infrastructure.Statemachine.ActionHandler actionIDtm_Config_Request;
        
        private PrireLin.Infrastructure.Statemachine.ActionHandler actionIFdtTopology_CreateChild_Request;
        
        private PrireLin.Infrastructure.Statemachine.ActionHandler actionIFdtTopology_DeleteChild_Request;
        
        private PrireLin.Infrastructure.Statemachine.ActionHandler actionIFdtTopology_GetDtmInfoList_Request;
        
        private PrireLin.Infrastructure.Statemachine.ActionHandler actionIFdtTopology_GetChildNodes_Request;
        
        private PrireLin.Infrastructure.Statemachine.ActionHandler actionIFdtTopology_GetParentNodes_Request;
        
        private PrireLin.Infrastructure.Statemachine.ActionHandler actionIFdtTopology_GetDtmForSystemTag_Request;
        
        private PrireLin.Infrastructure.Statemachine.ActionHandler actionIFdtTopology_ReleaseDtmForSystemTag_Request;
        
        private PrireLin.Infrastructure.Statemachine.ActionHandler actionIDtm_PrivateDialogEnabled_Request;
        
        private PrireLin.Infrastructure.Statemachine.ActionHandler actionIDtm_InvokeFunctionRequest_Request;
        
        private PrireLin.Infrastructure.Statemachine.ActionHandler actionIDtmImportExport_Import_Request;
        
        private PrireLin.Infrastructure.Statemachine.ActionHandler actionIDtmImportExport_Export_Request;
        
        /// <summary>
        /// The two IncomingRequest fields here and the two plain Request fields after them give
        /// four separate parameter methods.
        /// </summary>
        private PrireLin.Infrastructure.Statemachine.ActionHandler actionIDtmParameters_GetParameters_IncomingRequest;
        
        private PrireLin.Infrastructure.Statemachine.ActionHandler actionIDtmParameters_SetParameters_IncomingRequest;
        
        private PrireLin.Infrastructure.Statemachine.ActionHandler actionIDtmParameters_GetParameters_Request;
        
        private PrireLin.Infrastructure.Statemachine.ActionHandler actionIDtmParameters_SetParameters_Request;
        
        private PrireLin.Infrastructure.Statemachine.ActionHandler actionIPersistXXX_Save_Request;
        
        private PrireLin.Infrastructure.Statemachine.ActionHandler actionIPersistXXX_GetSizeMax_Request;
        
        private PrireLin.Infrastructure.Statemachine.ActionHandler actionIDtmDocumentation_GetDocumentation_Request;
        
        private PrireLin.Infrastructure.Statemachine.ActionHandler actionIDtmActiveXInformation_GetActiveXGuid_Request;
        
        private PrireLin.Infrastructure.Statemachine.ActionHandler actionIFdtChannelSubTopology2_SetChildrenAdresses_Request;
        
        private PrireLin.Infrastructure.Statemachine.ActionHandler actionIDtmEvents_OnUploadFinished_Request;
        
        private PrireLin.Infrastructure.Statemachine.ActionHandler actionIDtmEvents_OnDownloadFinished_Request;
        
        private PrireLin.Infrastructure.Statemachine.ActionHandler actionIDtmDiagnosis_Verify_Request;
        
        private PrireLin.Infrastructure.Statemachine.ActionHandler actionIDtmDiagnosis_Compare_Request;
        
        private PrireLin.Infrastructure.Statemachine.ActionHandler actionIDtmDiagnosis_InitCompare_Request;
        
        private PrireLin.Infrastructure.Statemachine.ActionHandler actionIDtmDiagnosis_ReleaseCompare_Request;
        
        private PrireLin.Infrastructure.Statemachine.ActionHandler actionIDtmAuditTrailEvents_OnStartTransaction_Request;
        
        private PrireLin.Infrastructure.Statemachine.ActionHandler actionIDtmAuditTrailEvents_OnEndTransaction_Request;
        
        private PrireLin.Infrastructure.Statemachine.ActionHandler actionIDtmAuditTrailEvents_OnAuditTrailEvent_Request;
        
        private PrireLin.Infrastructure.Statemachine.ActionHandler actionIFdtCommunication_GetSupportedProtocols_Request;
        
        /// <summary>
        /// Separate from actionIFdtCommunication_GetSupportedProtocols_Request, with its own
        /// abstract method.
        /// </summary>
        private PrireLin.Infrastructure.Statemachine.ActionHandler actionIFdtCommunication_GetSupportedProtocolsIncoming_Request;
        
        private PrireLin.Infrastructure.Statemachine.ActionHandler actionIDtm_SetCommunication_Request;
        
        /// <summary>
        /// Two handlers for the same delete request. The DuringShutdown variant lets the shutdown
        /// path skip the user-facing delete handling while the ordinary one runs in normal
        /// operation.
        /// </summary>
        private PrireLin.Infrastructure.Statemachine.ActionHandler actionIDtm_PrepareToDelete_Request;
        
        /// <summary>
        /// Has its own abstract method, IDtm_PrepareToDelete_Request_DuringShutdown, declared right
        /// after IDtm_PrepareToDelete_Request.
        /// </summary>
        private PrireLin.Infrastructure.Statemachine.ActionHandler actionIDtm_PrepareToDelete_Request_DuringShutdown;
        
        /// <summary>
        /// actionIDtm_PrepareToReleaseCommunication_Request and
        /// actionIDtm_ReleaseCommunication_Request are declared far apart, but both have matching
        /// abstract methods with the same relative placement.
        /// </summary>
        private PrireLin.Infrastructure.Statemachine.ActionHandler actionIDtm_PrepareToReleaseCommunication_Request;
        
        private PrireLin.Infrastructure.Statemachine.ActionHandler actionIFdtChannelSubTopology_ScanRequest_Request;
        
        /// <summary>
        /// The four Incoming communication fields and the four Outgoing event fields after the
        /// three Sequence fields each have their own abstract method.
        /// </summary>
        private PrireLin.Infrastructure.Statemachine.ActionHandler actionIFdtCommunication_Incoming_ConnectRequest_Request;
        
        private PrireLin.Infrastructure.Statemachine.ActionHandler actionIFdtCommunication_Incoming_TransactionRequest_Request;
        
        private PrireLin.Infrastructure.Statemachine.ActionHandler actionIFdtCommunication_Incoming_Abort_Request;
        
        private PrireLin.Infrastructure.Statemachine.ActionHandler actionIFdtCommunication_Incoming_DisconnectRequest_Request;
        
        private PrireLin.Infrastructure.Statemachine.ActionHandler actionIFdtCommunication_SequenceBegin_Request;
        
        private PrireLin.Infrastructure.Statemachine.ActionHandler actionIFdtCommunication_SequenceStart_Request;
        
        private PrireLin.Infrastructure.Statemachine.ActionHandler actionIFdtCommunication_SequenceEnd_Request;
        
        private PrireLin.Infrastructure.Statemachine.ActionHandler actionIFdtCommunicationEvents_Outgoing_OnTransactionResponse_Request;
        
        private PrireLin.Infrastructure.Statemachine.ActionHandler actionIFdtCommunicationEvents_Outgoing_OnConnectResponse_Request;
        
        private PrireLin.Infrastructure.Statemachine.ActionHandler actionIFdtCommunicationEvents_Outgoing_OnDisconnectResponse_Request;
        
        private PrireLin.Infrastructure.Statemachine.ActionHandler actionIFdtCommunicationEvents_Outgoing_OnAbort_Request;
        
        private PrireLin.Infrastructure.Statemachine.ActionHandler actionIDtmEvents_OnPreparedToReleaseCommunication_Request;
        
        private PrireLin.Infrastructure.Statemachine.ActionHandler actionIDtmEvents_OnScanResponse_Request;
        
        private PrireLin.Infrastructure.Statemachine.ActionHandler actionIDtmEvents_OnOnlineStateChanged_Request;
        
        private PrireLin.Infrastructure.Statemachine.ActionHandler actionIDtmOnlineDiagnosis_Compare_Request;
        
        private PrireLin.Infrastructure.Statemachine.ActionHandler actionIDtmOnlineDiagnosis_GetDeviceStatus_Request;
        
        private PrireLin.Infrastructure.Statemachine.ActionHandler actionIDtmOnlineParameter_UploadRequest_Request;
        
        private PrireLin.Infrastructure.Statemachine.ActionHandler actionIDtmOnlineParameter_DownloadRequest_Request;
        
        private PrireLin.Infrastructure.Statemachine.ActionHandler actionIDtmOnlineParameter_CancelAction_Request;
        
        /// <summary>
        /// Three SingleDeviceDataAccess request fields are followed by three
        /// SingleDeviceDataAccessEvents response fields, with matching abstract methods in the same
        /// order.
        /// </summary>
        private PrireLin.Infrastructure.Statemachine.ActionHandler actionIDtmSingleDeviceDataAccess_ItemListRequest_Request;
        
        private PrireLin.Infrastructure.Statemachine.ActionHandler actionIDtmSingleDeviceDataAccess_ReadRequest_Request;
        
        private PrireLin.Infrastructure.Statemachine.ActionHandler actionIDtmSingleDeviceDataAccess_WriteRequest_Request;
        
        private PrireLin.Infrastructure.Statemachine.ActionHandler actionIDtmSingleDeviceDataAccessEvents_OnItemListResponse_Request;
        
        private PrireLin.Infrastructure.Statemachine.ActionHandler actionIDtmSingleDeviceDataAccessEvents_OnReadResponse_Request;
        
        private PrireLin.Infrastructure.Statemachine.ActionHandler actionIDtmSingleDeviceDataAccessEvents_OnWriteResponse_Request;
        
        private PrireLin.Infrastructure.Statemachine.ActionHandler actionIFdtChannelScan_ScanRequest_Request;
        
        private PrireLin.Infrastructure.Statemachine.ActionHandler actionIFdtChannelScan_CancelAction_Request;
        
        private PrireLin.Infrastructure.Statemachine.ActionHandler actionIFdtChannelScan_OnScanResponse_Request;
        
        /// <summary>
        /// The last delegate field. Its abstract method is also the last member of the class.
        /// </summary>
        private PrireLin.Infrastructure.Statemachine.ActionHandler actionIDtm_ReleaseCommunication_Request;
        
        /// <summary>
        /// Derived classes supply every guard and action below. Each signature matches GuardHandler
        /// (bool) or ActionHandler (void) over object[], so each method can back the delegate field
        /// of the same name.
        /// </summary>
        protected abstract bool SignalCounter_notNull(object[] args);
        
        /// <summary>
        /// Must return the exact opposite of SignalCounter_notNull for the same args. Otherwise
        /// both guarded transitions, or neither, could be eligible.
        /// </summary>
        protected abstract bool SignalCounter_isNull(object[] args);
        
        /// <summary>
        /// The Success and Fail guards of each response should split every possible response
        /// between them. A response that neither accepts leaves the machine in its Processing
        /// state.
        /// </summary>
        protected abstract bool EnvironmentResponseSuccess(object[] args);
        
        /// <summary>
        /// This is the Fail half of the Environment pair. The same pairing holds for the six guard
        /// pairs that follow it.
        /// </summary>
        protected abstract bool EnvironmentResponseFail(object[] args);
        
        /// <summary>
        /// Like every guard here, it gets the raw object[] with no length or type check in this
        /// class. An implementation that reads args[0] from an empty array throws
        /// IndexOutOfRangeException.
        /// </summary>
        protected abstract bool PrepareToReleaseResponseSuccess(object[] args);
        
        protected abstract bool PrepareToReleaseResponseFail(object[] args);
        
        /// <summary>
        /// Paired with InitNewResponse_Fail. Both keep the underscore spelling of their delegate
        /// fields.
        /// </summary>
        protected abstract bool InitNewResponse_Success(object[] args);
        
        protected abstract bool InitNewResponse_Fail(object[] args);
        
        /// <summary>
        /// Paired with Config_Fail. ConfigProcessing_running is the Processing leaf whose name
        /// matches this pair.
        /// </summary>
        protected abstract bool Config_Success(object[] args);
        
        protected abstract bool Config_Fail(object[] args);
        
        /// <summary>
        /// Paired with SetCommunicationResponseFail. SetCommunicationProcessing_configured is the
        /// Processing leaf whose name matches this pair.
        /// </summary>
        protected abstract bool SetCommunicationResponseSuccess(object[] args);
        
        protected abstract bool SetCommunicationResponseFail(object[] args);
        
        /// <summary>
        /// Paired with PrepareToDeleteResponseFail. PrepareToDeleteProcessing_configured is the
        /// Processing leaf whose name matches this pair.
        /// </summary>
        protected abstract bool PrepareToDeleteResponseSuccess(object[] args);
        
        protected abstract bool PrepareToDeleteResponseFail(object[] args);
        
        /// <summary>
        /// Paired with ReleaseCommunicationFail. ReleaseCommunicationProcessing_communication_set
        /// is the Processing leaf whose name matches this pair.
        /// </summary>
        protected abstract bool ReleaseCommunicationSuccess(object[] args);
        
        protected abstract bool ReleaseCommunicationFail(object[] args);
        
        /// <summary>
        /// Counterpart of Increment. A decrement past the point that SignalCounter_isNull tests for
        /// would make that guard unreliable.
        /// </summary>
        protected abstract void Decrement(object[] args);
        
        /// <summary>
        /// Queues a signal for later handling rather than running it at once. Signals that arrive
        /// while a Processing substate is active are held this way.
        /// </summary>
        protected abstract void enque_signal_processing(object[] args);
        
        /// <summary>
        /// Continues an interrupted sequence once its pending response has arrived.
        /// </summary>
        protected abstract void InternalSignals_ContinueResponse(object[] args);
        
        /// <summary>
        /// Actions return void, so any result has to be passed through the implementing class's own
        /// state or through args, not returned.
        /// </summary>
        protected abstract void ApplicationLifetimeManager_Dirty_Request(object[] args);
        
        /// <summary>
        /// Counterpart of Decrement. The guards SignalCounter_notNull and SignalCounter_isNull read
        /// whatever these two maintain in the implementing class.
        /// </summary>
        protected abstract void Increment(object[] args);
        
        /// <summary>
        /// Separate from ExceptionFatalError, so each has its own implementation.
        /// </summary>
        protected abstract void ApplicationLifetimeManager_FatalError_Request(object[] args);
        
        protected abstract void InternalSignals_DTMStatemachine_TransferToConfiguration(object[] args);
        
        protected abstract void InternalSignals_DTMStatemachine_TransferToParameter(object[] args);
        
        protected abstract void InternalSignals_DTMStatemachine_TransferToCommunication(object[] args);
        
        protected abstract void InternalSignals_DTMStatemachine_TransferToUserInteraction(object[] args);
        
        protected abstract void InternalSignals_DTMStatemachine_TransferToFunction(object[] args);
        
        protected abstract void InternalSignals_DTMStatemachine_TransferToTopology(object[] args);
        
        protected abstract void InternalSignals_DTMStatemachine_TransferToApplicationLifetimeManager(object[] args);
        
        /// <summary>
        /// Like every action here, it may receive whatever array the caller passes, including an
        /// empty one. An implementation should check args.Length before indexing.
        /// </summary>
        protected abstract void InternalSignals_ProcessDefaultResponse(object[] args);
        
        protected abstract void InternalSignals_Managers_Configuration_GetDtmType_Response(object[] args);
        
        protected abstract void InternalSignals_DirectExecution_Incoming_ExecuteDirect(object[] args);
        
        protected abstract void InternalSignals_DirectExecution_Outgoing_ExecuteDirect(object[] args);
        
        /// <summary>
        /// Counterpart of IPersistXXX_Load_Request, declared immediately before it.
        /// </summary>
        protected abstract void IPersistXXX_InitNew_Request(object[] args);
        
        /// <summary>
        /// Entry action for the Load path, alongside IPersistXXX_InitNew_Request for the new-driver
        /// path. A driver instance goes down exactly one of the two paths.
        /// </summary>
        protected abstract void IPersistXXX_Load_Request(object[] args);
        
        /// <summary>
        /// Implemented alongside RemoveSignal, which is declared two members later.
        /// </summary>
        protected abstract void StoreSignal(object[] args);
        
        protected abstract void IDtm_Environment_Request(object[] args);
        
        /// <summary>
        /// Counterpart of StoreSignal.
        /// </summary>
        protected abstract void RemoveSignal(object[] args);
        
        protected abstract void ExceptionFatalError(object[] args);
        
        protected abstract void IFdtContainer_GetXmlSchemaPath_Request(object[] args);
        
        protected abstract void IDtm_SetLanguage_Request(object[] args);
        
        protected abstract void IDtmInformation_GetInformation_Request(object[] args);
        
        protected abstract void IDtmEvents_OnErrorMessage_Request(object[] args);
        
        protected abstract void IFdtBulkData_GetInstanceRelatedPath_Request(object[] args);
        
        protected abstract void IFdtBulkData_GetProjectRelatedPath_Request(object[] args);
        
        protected abstract void IDtm_InitNew_Request(object[] args);
        
        /// <summary>
        /// Starts the release sequence. IDtmEvents_OnPreparedToRelease_Request is the matching
        /// response that the WaitForOnPreparedToRelease states wait on.
        /// </summary>
        protected abstract void IDtm_PrepareToRelease_Request(object[] args);
        
        /// <summary>
        /// The matching call for IDtm_PrepareToRelease_Request.
        /// </summary>
        protected abstract void IDtmEvents_OnPreparedToRelease_Request(object[] args);
        
        protected abstract void IDtm_GetFunctions_Request(object[] args);
        
        protected abstract void IDtmActiveXInformation_GetActiveXProgId_Request(object[] args);
        
        protected abstract void Controls_GetInformation_Request(object[] args);
        
        protected abstract void Controls_Open_Request(object[] args);
        
        protected abstract void Controls_Close_Request(object[] args);
        
        protected abstract void IDtmChannel_GetChannels_Request(object[] args);
        
        protected abstract void IDtmChannel_GetChannels_IncomingRequest(object[] args);
        
        protected abstract void IFdtEvents_OnChildParameterChanged_Request(object[] args);
        
        protected abstract void IFdtEvents_OnParameterChanged_Request(object[] args);
        
        protected abstract void IFdtEvents_OnLockDataSet_Request(object[] args);
        
        protected abstract void IFdtEvents_OnUnlockDataSet_Request(object[] args);
        
        protected abstract void IFdtChannel_GetChannelPath_Request(object[] args);
        
        protected abstract void IFdtChannel_GetChannelParameters_Request(object[] args);
        
        protected abstract void IFdtChannel_SetChannelParameters_Request(object[] args);
        
        protected abstract void IFdtChannelActiveXInformation_GetChannelFunctions_Request(object[] args);
        
        protected abstract void IFdtChannelSubTopology_OnAddChild_Request(object[] args);
        
        protected abstract void IFdtChannelSubTopology_OnRemoveChild_Request(object[] args);
        
        protected abstract void IFdtChannelSubTopology_ValidateAddChild_Request(object[] args);
        
        protected abstract void IFdtChannelSubTopology_ValidateRemoveChild_Request(object[] args);
        
        protected abstract void IFdtContainer_LockDataSet_Request(object[] args);
        
        protected abstract void IFdtContainer_UnlockDataSet_Request(object[] args);
        
        protected abstract void IFdtContainer_SaveRequest_Request(object[] args);
        
        protected abstract void IFdtActiveX_OpenActiveXControlRequest_Request(object[] args);
        
        protected abstract void IFdtActiveX_CloseActiveXControlRequest_Request(object[] args);
        
        protected abstract void IFdtDialog_UserDialog_Request(object[] args);
        
        protected abstract void IDtmEvents_OnApplicationClosed_Request(object[] args);
        
        protected abstract void IDtmEvents_OnParameterChanged_Request(object[] args);
        
        protected abstract void IDtmEvents_OnFunctionChanged_Request(object[] args);
        
        protected abstract void IDtmEvents_OnChannelFunctionChanged_Request(object[] args);
        
        protected abstract void IDtmEvents_OnInvokedFunctionFinished_Request(object[] args);
        
        protected abstract void IDtmEvents_OnPrint_Request(object[] args);
        
        protected abstract void IDtmEvents_OnProgress_Request(object[] args);
        
        protected abstract void InternalSignals_Function_IsApplication_Request(object[] args);
        
        /// <summary>
        /// Config_Success and Config_Fail are the guard pair whose names match this request.
        /// </summary>
        protected abstract void IDtm_Config_Request(object[] args);
        
        protected abstract void IFdtTopology_CreateChild_Request(object[] args);
        
        protected abstract void IFdtTopology_DeleteChild_Request(object[] args);
        
        protected abstract void IFdtTopology_GetDtmInfoList_Request(object[] args);
        
        protected abstract void IFdtTopology_GetChildNodes_Request(object[] args);
        
        protected abstract void IFdtTopology_GetParentNodes_Request(object[] args);
        
        protected abstract void IFdtTopology_GetDtmForSystemTag_Request(object[] args);
        
        protected abstract void IFdtTopology_ReleaseDtmForSystemTag_Request(object[] args);
        
        protected abstract void IDtm_PrivateDialogEnabled_Request(object[] args);
        
        protected abstract void IDtm_InvokeFunctionRequest_Request(object[] args);
        
        protected abstract void IDtmImportExport_Import_Request(object[] args);
        
        protected abstract void IDtmImportExport_Export_Request(object[] args);
        
        /// <summary>
        /// Declared before the two non-Incoming parameter methods, in the same order as their
        /// delegate fields.
        /// </summary>
        protected abstract void IDtmParameters_GetParameters_IncomingRequest(object[] args);
        
        protected abstract void IDtmParameters_SetParameters_IncomingRequest(object[] args);
        
        protected abstract void IDtmParameters_GetParameters_Request(object[] args);
        
        protected abstract void IDtmParameters_SetParameters_Request(object[] args);
        
        protected abstract void IPersistXXX_Save_Request(object[] args);
        
        protected abstract void IPersistXXX_GetSizeMax_Request(object[] args);
        
        protected abstract void IDtmDocumentation_GetDocumentation_Request(object[] args);
        
        protected abstract void IDtmActiveXInformation_GetActiveXGuid_Request(object[] args);
        
        protected abstract void IFdtChannelSubTopology2_SetChildrenAdresses_Request(object[] args);
        
        protected abstract void IDtmEvents_OnUploadFinished_Request(object[] args);
        
        protected abstract void IDtmEvents_OnDownloadFinished_Request(object[] args);
        
        protected abstract void IDtmDiagnosis_Verify_Request(object[] args);
        
        protected abstract void IDtmDiagnosis_Compare_Request(object[] args);
        
        protected abstract void IDtmDiagnosis_InitCompare_Request(object[] args);
        
        protected abstract void IDtmDiagnosis_ReleaseCompare_Request(object[] args);
        
        protected abstract void IDtmAuditTrailEvents_OnStartTransaction_Request(object[] args);
        
        protected abstract void IDtmAuditTrailEvents_OnEndTransaction_Request(object[] args);
        
        protected abstract void IDtmAuditTrailEvents_OnAuditTrailEvent_Request(object[] args);
        
        protected abstract void IFdtCommunication_GetSupportedProtocols_Request(object[] args);
        
        protected abstract void IFdtCommunication_GetSupportedProtocolsIncoming_Request(object[] args);
        
        /// <summary>
        /// Takes the driver from Configured toward the communication states. The result is judged
        /// only by the SetCommunicationResponse guards.
        /// </summary>
        protected abstract void IDtm_SetCommunication_Request(object[] args);
        
        /// <summary>
        /// Used for the ordinary delete path. The shutdown variant follows as a separate abstract
        /// method with the same signature.
        /// </summary>
        protected abstract void IDtm_PrepareToDelete_Request(object[] args);
        
        /// <summary>
        /// Distinct from IDtm_PrepareToDelete_Request, so a subclass can give it different
        /// behaviour. Both take the same object[] argument.
        /// </summary>
        protected abstract void IDtm_PrepareToDelete_Request_DuringShutdown(object[] args);
        
        /// <summary>
        /// Starts communication release. IDtm_ReleaseCommunication_Request finishes it once the
        /// driver has reported OnPreparedToReleaseCommunication.
        /// </summary>
        protected abstract void IDtm_PrepareToReleaseCommunication_Request(object[] args);
        
        protected abstract void IFdtChannelSubTopology_ScanRequest_Request(object[] args);
        
        protected abstract void IFdtCommunication_Incoming_ConnectRequest_Request(object[] args);
        
        protected abstract void IFdtCommunication_Incoming_TransactionRequest_Request(object[] args);
        
        protected abstract void IFdtCommunication_Incoming_Abort_Request(object[] args);
        
        protected abstract void IFdtCommunication_Incoming_DisconnectRequest_Request(object[] args);
        
        protected abstract void IFdtCommunication_SequenceBegin_Request(object[] args);
        
        protected abstract void IFdtCommunication_SequenceStart_Request(object[] args);
        
        protected abstract void IFdtCommunication_SequenceEnd_Request(object[] args);
        
        protected abstract void IFdtCommunicationEvents_Outgoing_OnTransactionResponse_Request(object[] args);
        
        protected abstract void IFdtCommunicationEvents_Outgoing_OnConnectResponse_Request(object[] args);
        
        protected abstract void IFdtCommunicationEvents_Outgoing_OnDisconnectResponse_Request(object[] args);
        
        protected abstract void IFdtCommunicationEvents_Outgoing_OnAbort_Request(object[] args);
        
        /// <summary>
        /// The call that IDtm_ReleaseCommunication_Request depends on in the release order.
        /// </summary>
        protected abstract void IDtmEvents_OnPreparedToReleaseCommunication_Request(object[] args);
        
        protected abstract void IDtmEvents_OnScanResponse_Request(object[] args);
        
        protected abstract void IDtmEvents_OnOnlineStateChanged_Request(object[] args);
        
        protected abstract void IDtmOnlineDiagnosis_Compare_Request(object[] args);
        
        protected abstract void IDtmOnlineDiagnosis_GetDeviceStatus_Request(object[] args);
        
        protected abstract void IDtmOnlineParameter_UploadRequest_Request(object[] args);
        
        protected abstract void IDtmOnlineParameter_DownloadRequest_Request(object[] args);
        
        protected abstract void IDtmOnlineParameter_CancelAction_Request(object[] args);
        
        protected abstract void IDtmSingleDeviceDataAccess_ItemListRequest_Request(object[] args);
        
        protected abstract void IDtmSingleDeviceDataAccess_ReadRequest_Request(object[] args);
        
        protected abstract void IDtmSingleDeviceDataAccess_WriteRequest_Request(object[] args);
        
        protected abstract void IDtmSingleDeviceDataAccessEvents_OnItemListResponse_Request(object[] args);
        
        protected abstract void IDtmSingleDeviceDataAccessEvents_OnReadResponse_Request(object[] args);
        
        protected abstract void IDtmSingleDeviceDataAccessEvents_OnWriteResponse_Request(object[] args);
        
        /// <summary>
        /// The three IFdtChannelScan methods are separate from
        /// IFdtChannelSubTopology_ScanRequest_Request and IDtmEvents_OnScanResponse_Request, and
        /// each needs its own implementation.
        /// </summary>
        protected abstract void IFdtChannelScan_ScanRequest_Request(object[] args);
        
        protected abstract void IFdtChannelScan_CancelAction_Request(object[] args);
        
        protected abstract void IFdtChannelScan_OnScanResponse_Request(object[] args);
        
        /// <summary>
        /// Final step of communication release. ReleaseCommunicationSuccess and
        /// ReleaseCommunicationFail decide whether the machine leaves the communication states.
        /// </summary>
        protected abstract void IDtm_ReleaseCommunication_Request(object[] args);
    }
}

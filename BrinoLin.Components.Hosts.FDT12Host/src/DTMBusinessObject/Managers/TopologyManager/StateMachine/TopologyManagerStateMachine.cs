/*
 * Dispatches topology-management and FDT signals to handlers on a TopologyManagerActionLayer, and
 * resumes coroutine sequences that are waiting for a reply. The constructor stores the action
 * layer and computes one sequence domain name from the host runtime information. SendAndExecute
 * takes a call identifier and call runtime information from its arguments, then compares the
 * signal with a fixed chain of HostSignal values. Every branch that starts a sequence passes a new
 * SequenceContext built from that same domain name. A signal that matches no branch is logged as a
 * warning and reported to the caller as false.
 */
using System;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Managers.TopologyManager.StateMachine.ActionLayer;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Types;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Infrastructure.Logging;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine;
using Signals = BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine.Signals;

namespace BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Managers.TopologyManager.StateMachine
{
    /// <summary>
    /// Holds no topology data of its own, only the action layer and the domain name, so all actual
    /// work happens in the action layer. GetCallIdentifier and GetCallRuntimeInformation are called
    /// without qualification, so they come from SimpleManagerStateMachineBase or a class above it.
    /// </summary>
    internal class TopologyManagerStateMachine : SimpleManagerStateMachineBase
    {
        /// <summary>
        /// Receives every dispatched request and response. Each branch calls exactly one of its
        /// methods, and the call identifier and runtime information are passed through unchanged.
        /// </summary>
        private readonly TopologyManagerActionLayer
            _actionLayer;
        /// <summary>
        /// Computed once in the constructor and read for every SequenceContext built in
        /// SendAndExecute, so all sequences started by one instance share this domain name.
        /// </summary>
        private readonly String SequenceDomainName;
        #region Initialization
        /// <summary>
        /// The action layer is stored as given, with no null check. A null layer would surface only
        /// when a signal matches a branch that calls into it. The two continuation signals and
        /// unmatched signals never touch it.
        /// </summary>
        internal TopologyManagerStateMachine(HostRuntimeInformation hostRuntimeInformation, TopologyManagerActionLayer actionLayer)
        {
            _actionLayer = actionLayer;
            // The fixed literal passed here is combined with the host runtime information by
            // HostSequenceDomainName.GetName. Changing it changes the domain every sequence from
            // this machine runs under.
            SequenceDomainName = HostSequenceDomainName.GetName(hostRuntimeInformation, "TopologyManagerStateMachine");
        }
        #endregion

        #region Action
        /// <summary>
        /// Returns true when the signal matched a branch and false when it was ignored. Branches
        /// are tested top to bottom and the first match wins, so each call triggers at most one
        /// action. Each constant is cast to HostSignal and then to int, so matching compares the
        /// underlying numeric values; two constants with the same value would make the later branch
        /// unreachable. Request signals start a new action sequence, while Response signals hand a
        /// reply to the action-layer handler for that call.
        /// </summary>
        public override bool SendAndExecute(int signal, params object[] args)
        {
            // Extracted before any comparison, even for signals that end up ignored, because both
            // values are needed by every branch. The identifier tells the coroutine machinery
            // which suspended sequence a continuation belongs to.
            int callIdentifier = GetCallIdentifier(args);
            // The warning for an unmatched signal reads this object's DTMStateMachineSignal, so it
            // must be available even when no branch matches.
            var calRuntimeInformation = GetCallRuntimeInformation(args);

            // The first two branches resume an existing sequence instead of starting one.
            // ContinueSequenceExecution resumes the sequence for callIdentifier with
            // CoDIAException.Success and the runtime information wrapped in a one-element array.
            // ContinueAsyncExecution resumes it with the first destination method parameter; that
            // parameter must exist, and the "as" cast gives null when it is not an AsyncResult.
            // The internal DirectExecution ExecuteDirect branch is the only other one that gets no
            // SequenceContext. It runs DirectExecution_ExecuteDirect with just the identifier and
            // runtime information, whereas the DtmAccessService ExecuteDirect request goes through
            // a sequence. For example, a GetChildDtms request signal falls through the earlier
            // comparisons and starts Sequence_Action_GetChildDtms in a fresh context named
            // SequenceDomainName.
            if (signal == (int)(Signals.HostSignal)Signals.InternalSignals.ContinueSequenceExecution)
                CoRoutine.ContinueSequence(callIdentifier, CoDIAException.Success, new object[] { calRuntimeInformation });
            else if (signal == (int)(Signals.HostSignal)Signals.InternalSignals.ContinueAsyncExecution)
                CoRoutine.ContinueSequence(callIdentifier,
                   calRuntimeInformation.DestinationMethodParameters[0] as AsyncResult);
            else if (signal == (int)(Signals.HostSignal)Signals.CoDIASignals.FDTTopologyManagementPort.TopologyManagementService.CreateChildDtm.Request) _actionLayer.Sequence_Action_CreateChildDtm(new SequenceContext(SequenceDomainName), callIdentifier, calRuntimeInformation);
            else if (signal == (int)(Signals.HostSignal)Signals.CoDIASignals.FDTTopologyManagementPort.TopologyManagementService.DeleteChildDtm.Request) _actionLayer.Sequence_Action_DeleteChildDtm(new SequenceContext(SequenceDomainName), callIdentifier, calRuntimeInformation);
            else if (signal == (int)(Signals.HostSignal)Signals.CoDIASignals.FDTTopologyManagementPort.TopologyManagementService.GetChildDtms.Request) _actionLayer.Sequence_Action_GetChildDtms(new SequenceContext(SequenceDomainName), callIdentifier, calRuntimeInformation);
            else if (signal == (int)(Signals.HostSignal)Signals.CoDIASignals.FDTTopologyManagementPort.TopologyManagementService.GetCurrentDtm.Request) _actionLayer.Sequence_Action_GetCurrentDtm(new SequenceContext(SequenceDomainName), callIdentifier, calRuntimeInformation);
            else if (signal == (int)(Signals.HostSignal)Signals.CoDIASignals.FDTTopologyManagementPort.DtmAccessService.GetDtmChannels.Request) _actionLayer.Sequence_Action_GetDtmChannels(new SequenceContext(SequenceDomainName), callIdentifier, calRuntimeInformation);
            else if (signal == (int)(Signals.HostSignal)Signals.CoDIASignals.FDTTopologyManagementPort.TopologyManagementService.GetDtmTypes.Request) _actionLayer.Sequence_Action_GetDtmTypes(new SequenceContext(SequenceDomainName), callIdentifier, calRuntimeInformation);
            else if (signal == (int)(Signals.HostSignal)Signals.CoDIASignals.FDTTopologyManagementPort.TopologyManagementService.GetParentDtms.Request) _actionLayer.Sequence_Action_GetParentDtms(new SequenceContext(SequenceDomainName), callIdentifier, calRuntimeInformation);
            else if (signal == (int)(Signals.HostSignal)Signals.CoDIASignals.FDTTopologyManagementPort.TopologyManagementService.OnScanResponse.Request) _actionLayer.Sequence_Action_OnScanResponseRequest(new SequenceContext(SequenceDomainName), callIdentifier, calRuntimeInformation);
            else if (signal == (int)(Signals.HostSignal)Signals.CoDIASignals.FDTTopologyManagementPort.DtmAccessService.AllocateDtmInstance.Request) _actionLayer.Sequence_Action_AllocateDtmInstanceRequest(new SequenceContext(SequenceDomainName), callIdentifier, calRuntimeInformation);
            else if (signal == (int)(Signals.HostSignal)Signals.CoDIASignals.FDTTopologyManagementPort.DtmAccessService.ReleaseDtmInstance.Request) _actionLayer.Sequence_Action_ReleaseDtmInstanceRequest(new SequenceContext(SequenceDomainName), callIdentifier, calRuntimeInformation);
            else if (signal == (int)(Signals.HostSignal)Signals.InternalSignals.DirectExecution.Incoming.ExecuteDirect.Request) _actionLayer.DirectExecution_ExecuteDirect(callIdentifier, calRuntimeInformation);
            else if (signal == (int)(Signals.HostSignal)Signals.CoDIASignals.FDTTopologyManagementPort.DtmAccessService.ExecuteDirect.Request) _actionLayer.Sequence_IncomingExecuteDirect(new SequenceContext(SequenceDomainName), callIdentifier, calRuntimeInformation);
            else if (signal == (int)(Signals.HostSignal)Signals.CoDIASignals.FDTTopologyManagementPort.DtmAccessService.GetDtmParameters.Request) _actionLayer.Sequence_Action_GetDtmParametersRequest(new SequenceContext(SequenceDomainName), callIdentifier, calRuntimeInformation);
            else if (signal == (int)(Signals.HostSignal)Signals.CoDIASignals.FDTTopologyManagementPort.DtmAccessService.SetDtmParameters.Request) _actionLayer.Sequence_Action_SetDtmParametersRequest(new SequenceContext(SequenceDomainName), callIdentifier, calRuntimeInformation);
            else if (signal == (int)(Signals.HostSignal)Signals.FDTSignals.IFdtChannelSubTopology.ScanRequest.Request) _actionLayer.Sequence_IFdtChannelSubTopology_ScanRequest(new SequenceContext(SequenceDomainName), callIdentifier, calRuntimeInformation);
            else if (signal == (int)(Signals.HostSignal)Signals.FDTSignals.IFdtChannelSubTopology.OnAddChild.Request) _actionLayer.Sequence_OnAddChild(new SequenceContext(SequenceDomainName), callIdentifier, calRuntimeInformation);
            else if (signal == (int)(Signals.HostSignal)Signals.FDTSignals.IFdtChannelScan.ScanRequest.Request) _actionLayer.Sequence_IFdtChannelScan_ScanRequest(new SequenceContext(SequenceDomainName), callIdentifier, calRuntimeInformation);
            else if (signal == (int)(Signals.HostSignal)Signals.FDTSignals.IFdtChannelScan.CancelAction.Request) _actionLayer.Sequence_IFdtChannelScan_CancelAction(new SequenceContext(SequenceDomainName), callIdentifier, calRuntimeInformation);
            else if (signal == (int)(Signals.HostSignal)Signals.FDTSignals.IFdtChannelSubTopology2.SetChildrenAdresses.Request) _actionLayer.Sequence_IFdtChannelSubTopology2_SetChildrenAdresses(new SequenceContext(SequenceDomainName), callIdentifier, calRuntimeInformation);
            else if (signal == (int)(Signals.HostSignal)Signals.FDTSignals.IFdtEvents.OnChildParameterChanged.Request) _actionLayer.Sequence_OnChildParameterChanged(new SequenceContext(SequenceDomainName), callIdentifier, calRuntimeInformation);
            else if (signal == (int)(Signals.HostSignal)Signals.FDTSignals.IFdtChannelSubTopology.OnRemoveChild.Request) _actionLayer.Sequence_OnRemoveChild(new SequenceContext(SequenceDomainName), callIdentifier, calRuntimeInformation);
            else if (signal == (int)(Signals.HostSignal)Signals.FDTSignals.IFdtChannelSubTopology.ValidateAddChild.Request) _actionLayer.Sequence_ValidateAddChild(new SequenceContext(SequenceDomainName), callIdentifier, calRuntimeInformation);
            else if (signal == (int)(Signals.HostSignal)Signals.FDTSignals.IFdtChannelSubTopology.ValidateRemoveChild.Request) _actionLayer.Sequence_ValidateRemoveChild(new SequenceContext(SequenceDomainName), callIdentifier, calRuntimeInformation);
            else if (signal == (int)(Signals.HostSignal)Signals.FDTSignals.IFdtTopology.GetChildNodes.Response) _actionLayer.Sequence_Action_GetChildNodesResponse(new SequenceContext(SequenceDomainName), callIdentifier, calRuntimeInformation);
            else if (signal == (int)(Signals.HostSignal)Signals.FDTSignals.IFdtChannelSubTopology.ScanRequest.Response) _actionLayer.Sequence_Action_ScanRequestResponse(new SequenceContext(SequenceDomainName), callIdentifier, calRuntimeInformation);
            else if (signal == (int)(Signals.HostSignal)Signals.FDTSignals.IFdtTopology.DeleteChild.Response) _actionLayer.Sequence_Action_DeleteChildResponse(new SequenceContext(SequenceDomainName), callIdentifier, calRuntimeInformation);
            else if (signal == (int)(Signals.HostSignal)Signals.FDTSignals.IFdtTopology.GetParentNodes.Response) _actionLayer.Sequence_Action_GetParentNodesResponse(new SequenceContext(SequenceDomainName), callIdentifier, calRuntimeInformation);
            else if (signal == (int)(Signals.HostSignal)Signals.FDTSignals.IFdtTopology.CreateChild.Response) _actionLayer.Sequence_Action_CreateChildResponse(new SequenceContext(SequenceDomainName), callIdentifier, calRuntimeInformation);
            else if (signal == (int)(Signals.HostSignal)Signals.FDTSignals.IFdtTopology.GetDtmInfoList.Response) _actionLayer.Sequence_Action_GetDtmInfoListResponse(new SequenceContext(SequenceDomainName), callIdentifier, calRuntimeInformation);
            else if (signal == (int)(Signals.HostSignal)Signals.FDTSignals.IFdtTopology.GetDtmForSystemTag.Response) _actionLayer.Sequence_Action_GetDtmForSystemTagResponse(new SequenceContext(SequenceDomainName), callIdentifier, calRuntimeInformation);
            else if (signal == (int)(Signals.HostSignal)Signals.FDTSignals.IFdtTopology.ReleaseDtmForSystemTag.Response) _actionLayer.Sequence_Action_ReleaseDtmForSystemTagResponse(new SequenceContext(SequenceDomainName), callIdentifier, calRuntimeInformation);
            else if (signal == (int)(Signals.HostSignal)Signals.FDTSignals.IDtmScanEvents.OnScanResponse.Response) _actionLayer.Sequence_Action_OnScanResponseResponse(new SequenceContext(SequenceDomainName), callIdentifier, calRuntimeInformation);
            else if (signal == (int)(Signals.HostSignal)Signals.FDTSignals.IDtmParameter.Outgoing.GetParameters.Response) _actionLayer.Sequence_Action_GetDtmParametersResponse(new SequenceContext(SequenceDomainName), callIdentifier, calRuntimeInformation);
            else if (signal == (int)(Signals.HostSignal)Signals.FDTSignals.IDtmParameter.Outgoing.SetParameters.Response) _actionLayer.Sequence_Action_SetDtmParametersResponse(new SequenceContext(SequenceDomainName), callIdentifier, calRuntimeInformation);
            else if (signal == (int)(Signals.HostSignal)Signals.FDTSignals.IDtmChannel.Outgoing.GetChannels.Response) _actionLayer.Sequence_Action_GetChannelsResponse(new SequenceContext(SequenceDomainName), callIdentifier, calRuntimeInformation);
            else { Log.Warn(this, "Ignored: " + (string)calRuntimeInformation.DTMStateMachineSignal, null); return false; }
            // Reached by every matched branch, including the two continuation branches. Only the
            // final else returns false.
            return true;
        }
        #endregion
    }
}

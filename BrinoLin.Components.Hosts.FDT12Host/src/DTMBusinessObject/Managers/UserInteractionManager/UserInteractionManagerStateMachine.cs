/*
 * Routes user interaction signals: requests for error messages, input dialogs and progress create,
 * update or close start work in the action layer, and responses resume the sequences that are
 * waiting for them. Each request kind is accepted both as a CoDIA port signal and as an internal
 * signal, and both forms go to the same handler. Each started sequence or progress call uses this
 * manager's domain name. A signal that matches no branch is logged and reported as not handled.
 */
using System;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine.Signals;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Types;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Logging;

namespace BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Managers.UserInteractionManager
{
    internal class UserInteractionManagerStateMachine : SimpleManagerStateMachineBase
    {
        /// <summary>
        /// Receives every request branch and also the UserDialog response.
        /// </summary>
        private readonly UserInteractionManagerActionLayer _ActionLayer;
        private readonly string SequenceDomainName;

        internal UserInteractionManagerStateMachine(UserInteractionManagerActionLayer actionLayer, HostRuntimeInformation hostRuntimeInformation)
        {
            DbC.RequireParameterNotNull(this, actionLayer);

            _ActionLayer = actionLayer;
            SequenceDomainName = HostSequenceDomainName.GetName(hostRuntimeInformation, "UserInteractionManager");
        }

        /// <summary>
        /// Returns true when a branch handled the signal and false otherwise; base-class helpers
        /// take the call identifier and runtime information out of args before any branch runs.
        /// </summary>
        public override bool SendAndExecute(int signal, params object[] args)
        {
            var callIdentifier = GetCallIdentifier(args);
            var callRuntimeInformation = GetCallRuntimeInformation(args);

            if ((signal == CoDIASignals.MessagingPort.MessagingService.ShowErrorMessage.Request) ||
                (signal == InternalSignals.UserInteraction.ShowErrorMessage.Request))
                _ActionLayer.Sequence_ShowErrorMessage(new SequenceContext(SequenceDomainName), callIdentifier, callRuntimeInformation);
            else
            if ((signal == CoDIASignals.MessagingPort.MessagingService.ShowInputDialog.Request) ||
                (signal == InternalSignals.UserInteraction.ShowInputDialog.Request))
                _ActionLayer.Sequence_ShowInputDialog(new SequenceContext(SequenceDomainName), callIdentifier, callRuntimeInformation);
            else
            if ((signal == FDTSignals.IDtmEvents.OnErrorMessage.Response) ||
                (signal == FDTSignals.IDtmEvents.OnProgress.Response))
                CoRoutine.ContinueSequence(callIdentifier, callRuntimeInformation.Exception, callRuntimeInformation.DestinationMethodParameters);
            else
            if ((signal == CoDIASignals.ProgressInformationPort.ProgressInformationService.CreateProgress.Request) ||
                (signal == InternalSignals.UserInteraction.CreateProgress.Request))
                _ActionLayer.CreateProgress(SequenceDomainName, callIdentifier, callRuntimeInformation.Sender, callRuntimeInformation);
            else
            if ((signal == CoDIASignals.ProgressInformationPort.ProgressInformationService.UpdateProgress.Request) ||
                (signal == InternalSignals.UserInteraction.UpdateProgress.Request))
                _ActionLayer.UpdateProgress(SequenceDomainName, callIdentifier, callRuntimeInformation.Sender, callRuntimeInformation);
            else
            if ((signal == CoDIASignals.ProgressInformationPort.ProgressInformationService.CloseProgress.Request) ||
                (signal == InternalSignals.UserInteraction.CloseProgress.Request))
                _ActionLayer.CloseProgress(SequenceDomainName, callIdentifier, callRuntimeInformation.Sender, callRuntimeInformation);
            else
            if (signal == FDTSignals.IFdtDialog.UserDialog.Response)
                _ActionLayer.HandleContinueShowInputDialog(callIdentifier, callRuntimeInformation);
            else
            {
                // When no branch matches, the signal name is logged and false is returned, with no
                // exception.
                Log.Warn(this, "Ignored: " + (string)callRuntimeInformation.DTMStateMachineSignal);
                return false;
            }
            return true;
        }
    }
}

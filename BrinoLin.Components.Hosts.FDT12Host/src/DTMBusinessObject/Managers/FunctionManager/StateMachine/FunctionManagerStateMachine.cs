/*
 * Binds the abstract function manager state machine to a FunctionManagerActionLayer: each hook
 * unpacks the call identifier and call runtime information from its signal arguments and forwards
 * them to the action layer. Hooks that start a sequence wrap it in a new SequenceContext for this
 * machine's sequence domain, except deactivation, which runs in a separate domain with a
 * "_Shutdown" suffix. Guard methods ask the action layer about the call, or check whether the
 * sequence domain is empty. Deactivation is reported as succeeded only when the domain-empty event
 * fires for this domain while the machine is in the ShuttingDown state; the handler then
 * unsubscribes itself.
 */
#region Using Directives

using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Managers.FunctionManager.StateMachine.ActionLayer;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Types;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.AsynchronousExecution.Implementation;
using BrinoLin.Infrastructure.DesignByContract;

#endregion

namespace BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Managers.FunctionManager.StateMachine
{
    /// <summary>
    /// State machine that manages the activation/deactivation of the the function manager.
    /// </summary>
    internal class FunctionManagerStateMachine : FunctionManagerAbstractStateMachine
    {
        /// <summary>
        /// Every hook below delegates to this action layer; it is assigned once, in the
        /// constructor.
        /// </summary>
        private readonly FunctionManagerActionLayer _actionLayer;

        /// <summary>
        /// Initializes a new instance of the <see cref="FunctionManagerStateMachine"/> class.
        /// </summary>
        /// <param name="actionLayer">the action layer</param>
        /// <param name="hostRuntimeInformation">the host runtime info</param>
        internal FunctionManagerStateMachine(FunctionManagerActionLayer actionLayer, HostRuntimeInformation hostRuntimeInformation)
        {
            // Both arguments are checked before any state is set or any event is subscribed.
            DbC.RequireParameterNotNull(this, actionLayer);
            DbC.RequireParameterNotNull(this, hostRuntimeInformation);

            _actionLayer = actionLayer;

            // Derives the sequence domain from the host runtime information and the base name
            // "FunctionManager"; the hooks below build their SequenceContext objects from
            // _sequenceDomain.
            SetSequenceDomain(hostRuntimeInformation, "FunctionManager");

            // The event is raised for any domain that empties, not just this one, so the handler
            // filters by domain name.
            CoRoutine.SequenceDomains.OnDomainEmpty += SequenceDomains_OnDomainEmpty;
        }

        /// <summary>
        /// Handles a sequence domain that has run out of sequences.
        /// </summary>
        /// <param name="domainName">Name of the sequence domain.</param>
        private void SequenceDomains_OnDomainEmpty(string domainName)
        {
            // Both conditions are needed: an empty domain outside ShuttingDown only means idle,
            // and events for other domains, including the "_Shutdown" domain, must not end
            // deactivation.
            if (CurrentStateID == (int) StateID.ShuttingDown && domainName == _sequenceDomain)
            {
                // The remaining sequences in the main domain have all finished, so deactivation is
                // completed here rather than in EntryDeactivating.
                _actionLayer.DeactivateSucceeded(-1);

                // Unsubscribing keeps a later empty event for the same domain from reporting
                // deactivation a second time.
                CoRoutine.SequenceDomains.OnDomainEmpty -= SequenceDomains_OnDomainEmpty;
            }
        }

        protected override void ContinueSequenceExecution(object[] args)
        {
            // This runs directly on the action layer, with no SequenceContext, so no new sequence
            // is added to the domain.
            _actionLayer.ContinueSequenceExecution(GetCallIdentifier(args), GetCallRuntimeInformation(args));
        }

        protected override void ProcessCannotExecuteError(object[] args)
        {
            _actionLayer.ProcessCannotExecuteError(GetCallIdentifier(args), GetCallRuntimeInformation(args));
        }

        protected override void IgnoreSignal(object[] args)
        {
            _actionLayer.IgnoreSignal(GetCallIdentifier(args), GetCallRuntimeInformation(args));
        }
        protected override void ExternalInvokeGuiFunction(object[] args)
        {
            // The GUI and non-GUI invoke hooks start their sequences in the main domain, which
            // keeps the domain non-empty while they run.
            _actionLayer.Sequence_ExternalInvokeGUIFunction(new SequenceContext(_sequenceDomain), GetCallIdentifier(args), GetCallRuntimeInformation(args));
        }
        protected override void ExternalInvokeNonGuiFunction(object[] args)
        {
           _actionLayer.Sequence_ExternalInvokeNonGuiFunction(new SequenceContext(_sequenceDomain), GetCallIdentifier(args), GetCallRuntimeInformation(args));
        }
        protected override void EntryActivating()
        {
            _actionLayer.Sequence_Activate(new SequenceContext(_sequenceDomain));
        }
        protected override void EntryDeactivating()
        {
            // The deactivate sequence runs in its own "_Shutdown" domain, so it does not keep the
            // main domain non-empty while the machine waits for that domain to drain.
            _actionLayer.Sequence_Deactivate(new SequenceContext(_sequenceDomain + "_Shutdown"));
        }
        protected override void EntryDisposing()
        {
            // The signals still queued on the machine are passed to the action layer's Dispose.
            _actionLayer.Dispose(EnqueuedSignals);
        }
        protected override void ExternalCloseGUIFunction(object[] args)
        {
            _actionLayer.Sequence_ExternalCloseGUIFunction(new SequenceContext(_sequenceDomain), GetCallIdentifier(args), GetCallRuntimeInformation(args));
        }
        protected override void InternalCloseGUIFunction(object[] args)
        {
            _actionLayer.Sequence_InternalCloseGUIFunction(new SequenceContext(_sequenceDomain), GetCallIdentifier(args), GetCallRuntimeInformation(args));
        }
        protected override void InternalInvokeGuiFunction(object[] args)
        {
            // An internal GUI invoke is handled as an OpenActiveXControlRequest sequence, not as
            // an external invoke.
            _actionLayer.Sequence_OpenActiveXControlRequest(new SequenceContext(_sequenceDomain), GetCallIdentifier(args), GetCallRuntimeInformation(args));
        }
        protected override void GetDocumentation(object[] args)
        {
           _actionLayer.Sequence_GetDocumentation(new SequenceContext(_sequenceDomain), GetCallIdentifier(args), GetCallRuntimeInformation(args));
        }
        protected override void SequenceGetFunctions(object[] args)
        {
            _actionLayer.Sequence_GetFunctions(new SequenceContext(_sequenceDomain), GetCallIdentifier(args), GetCallRuntimeInformation(args));
        }
        protected override void UpdateFunctionCache(object[] args)
        {
            // The signal arguments are ignored; only a context for the main domain is passed.
            _actionLayer.Sequence_UpdateFunctionCache(new SequenceContext(_sequenceDomain));
        }
        protected override void SequenceFinishFunction(object[] args)
        {
            _actionLayer.Sequence_FinishFunction(new SequenceContext(_sequenceDomain), GetCallIdentifier(args), GetCallRuntimeInformation(args));
        }
        protected override void SequenceFunctionsChanged(object[] args)
        {
            _actionLayer.Sequence_FunctionsChanged(new SequenceContext(_sequenceDomain), GetCallIdentifier(args), GetCallRuntimeInformation(args));
        }
        protected override void SequenceSetLanguage(object[] args)
        {
            // Setting the language runs as a direct action, not as a sequence in the domain.
            _actionLayer.Action_SetLanguage(GetCallIdentifier(args), GetCallRuntimeInformation(args));
        }
        protected override void RaiseDeactivatedEvent(object[] args)
        {
            _actionLayer.RaiseDeactivatedEvent();
        }
        protected override void RaiseReleasedEvent(object[] args)
        {
            _actionLayer.RaiseReleasedEvent();
        }

        /// <summary>
        /// Guards decide only from the call runtime information; the call identifier is not
        /// consulted.
        /// </summary>
        protected override bool IsIndependentCall(object[] args)
        {
            return _actionLayer.IsIndependentCall(GetCallRuntimeInformation(args));
        }

        protected override bool IsNestedCall(object[] args)
        {
            return _actionLayer.IsNestedCall(GetCallRuntimeInformation(args));
        }

        protected override bool IsClosingGUIFunction(object[] args)
        {
            return _actionLayer.IsClosingGUIFunction(GetCallRuntimeInformation(args));
        }

        protected override bool IsNotClosingGUIFunction(object[] args)
        {
            return _actionLayer.IsNotClosingGUIFunction(GetCallRuntimeInformation(args));
        }

        protected override bool IsRunningNonGUIFunction(object[] args)
        {
            return _actionLayer.IsRunningNonGUIFunction(GetCallRuntimeInformation(args));
        }

        protected override bool IsRunningPrintFunction(object[] args)
        {
            return _actionLayer.IsRunningPrintFunction(GetCallRuntimeInformation(args));
        }
        protected override bool CausedByOpenActiveXControlRequest(object[] args)
        {
            return _actionLayer.CausedByOpenActiveXControlRequest(GetCallRuntimeInformation(args));
        }

        /// <summary>
        /// Defined as the negation of the guard above, so for any call exactly one of the two
        /// holds.
        /// </summary>
        protected override bool NotCausedByOpenActiveXControlRequest(object[] args)
        {
            return !CausedByOpenActiveXControlRequest(args);
        }
        /// <summary>
        /// This guard and RunningCoRoutines both rely on SequenceDomainEmpty and always give
        /// opposite results.
        /// </summary>
        protected override bool NoMoreRunningCoRoutines(object[] args)
        {
            return SequenceDomainEmpty();
        }
        protected override bool RunningCoRoutines(object[] args)
        {
            return !SequenceDomainEmpty();
        }

        protected internal override string StateIdAsString(int stateId)
        {
            // A value with no named StateID member formats as its number, so 42 yields " 42 (42)".
            var state = (StateID)stateId;
            return string.Format(" {0} ({1})", state, stateId);
        }
    }
}

/*
 * Builds a fixed two-level hierarchy, a super state whose only substate and initial state is
 * FatalError, and hands it to the PassiveStateMachine base once the constructor has run every
 * setup step. Each handled signal is mapped to an internal transition on FatalError, so the
 * machine stays in that state while the matching abstract action runs. Derived classes implement
 * the nine actions and may override the empty entry and exit hooks. State ids are logged by
 * StateID name and event ids as invariant-culture numbers.
 */
using PrireLin.Infrastructure.Statemachine;
using BrinoLin.Infrastructure.Logging;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine.Signals;

namespace BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine
{
    /// <summary>
    /// Fatal-error state machine: one super state with a single FatalError substate. While in it,
    /// only close, release, delete, remove-child validation, save and sequence-continuation signals
    /// run an action.
    /// </summary>
    internal abstract class DTMFatalErrorStateMachineBase : PassiveStateMachine
    {
        #region Methods ...

        internal DTMFatalErrorStateMachineBase()
        {
            // Building the states and transitions in the constructor makes the machine usable as
            // soon as a derived instance exists.
            Initialize();
        }

        /// <summary>
        /// States must exist before actions, transitions, relationships and initial states refer to
        /// them. The base Initialize is called last, with the complete hierarchy.
        /// </summary>
        private void Initialize()
        {
            // This must run first: every later step reads stateSuperState or stateFatalError, and
            // these are null until it has run.
            InitializeStates();
            // No guards are set up, so each transition below fires whenever its signal arrives.
            InitializeGuards();
            InitializeActions();
            InitializeTransitions();
            InitializeRelationships();
            InitializeHistoryTypes();
            InitializeInitialStates();

            // The super state is the root passed to the base, so its InitialState must already be
            // set before this call.
            Initialize(this.stateSuperState);
        }

        private void InitializeStates()
        {
            // A delegate bound to a virtual method calls the most-derived override, so entry and
            // exit hooks overridden in a subclass are the ones that run.
            EntryHandler stateSuperStateEntryHandler = new EntryHandler(this.EntrySuperState);
            ExitHandler stateSuperStateExitHandler = new ExitHandler(this.ExitSuperState);
            // The state id is the StateID value cast to int (SuperState 0, FatalError 1), and
            // State2String casts it back, so the enum and these ids must stay in step.
            this.stateSuperState = new State((int)StateID.SuperState, stateSuperStateEntryHandler, stateSuperStateExitHandler);

            EntryHandler stateFatalErrorEntryHandler = new EntryHandler(this.EntryFatalError);
            ExitHandler stateFatalErrorExitHandler = new ExitHandler(this.ExitFatalError);
            this.stateFatalError = new State((int)StateID.FatalError, stateFatalErrorEntryHandler, stateFatalErrorExitHandler);
        }

        /// <summary>
        /// Left empty but kept in the Initialize sequence, so the order of setup steps stays fixed.
        /// </summary>
        private void InitializeGuards()
        {
        }

        private void InitializeActions()
        {
            // Each handler is created once here and stored in a field, and InitializeTransitions
            // attaches these same instances, so this step must come before it.
            this.actionInternalSignals_ProcessDefaultResponse = new ActionHandler(this.InternalSignals_ProcessDefaultResponse);
            this.actionControls_Close_Request_FatalError = new ActionHandler(this.Controls_Close_Request_FatalError);
            this.actionIDtm_PrepareToReleaseCommunication_Request_FatalError = new ActionHandler(this.IDtm_PrepareToReleaseCommunication_Request_FatalError);
            this.actionIDtm_ReleaseCommunication_Request_FatalError = new ActionHandler(this.IDtm_ReleaseCommunication_Request_FatalError);
            this.actionIDtm_PrepareToRelease_Request_FatalError = new ActionHandler(this.IDtm_PrepareToRelease_Request_FatalError);
            this.actionIDtm_PrepareToDelete_Request_FatalError = new ActionHandler(this.IDtm_PrepareToDelete_Request_FatalError);
            this.actionIFdtChannelSubTopology_ValidateRemoveChild_Request_FatalError = new ActionHandler(this.IFdtChannelSubTopology_ValidateRemoveChild_Request_FatalError);
            this.actionIPersistXXX_Save_Request = new ActionHandler(this.IPersistXXX_Save_Request);
            this.actionInternalSignals_ContinueResponse = new ActionHandler(this.InternalSignals_ContinueResponse);
        }

        private void InitializeTransitions()
        {
            Transition newTransition;

            newTransition = new Transition(null, null);
            newTransition.Actions.Add(this.actionInternalSignals_ProcessDefaultResponse);
            // Transitions with a null target are internal, so the machine stays in FatalError and
            // only the action runs.
            this.stateFatalError.Transitions.Add((int)InternalSignals.ProcessDefaultResponse, newTransition); 

            // Every transition here pairs one signal id with one action on FatalError, and
            // transitions are added only to FatalError, not to the super state.
            newTransition = new Transition(null, null);
            newTransition.Actions.Add(this.actionControls_Close_Request_FatalError);
            this.stateFatalError.Transitions.Add((int)InternalSignals.Controls.Close.Request, newTransition); 

            newTransition = new Transition(null, null);
            newTransition.Actions.Add(this.actionIDtm_PrepareToReleaseCommunication_Request_FatalError);
            this.stateFatalError.Transitions.Add((int)FDTSignals.IDtm.PrepareToReleaseCommunication.Request, newTransition); 

            newTransition = new Transition(null, null);
            newTransition.Actions.Add(this.actionIDtm_ReleaseCommunication_Request_FatalError);
            this.stateFatalError.Transitions.Add((int)FDTSignals.IDtm.ReleaseCommunication.Request, newTransition); 

            newTransition = new Transition(null, null);
            newTransition.Actions.Add(this.actionIDtm_PrepareToRelease_Request_FatalError);
            this.stateFatalError.Transitions.Add((int)FDTSignals.IDtm.PrepareToRelease.Request, newTransition); 

            newTransition = new Transition(null, null);
            newTransition.Actions.Add(this.actionIDtm_PrepareToDelete_Request_FatalError);
            this.stateFatalError.Transitions.Add((int)FDTSignals.IDtm.PrepareToDelete.Request, newTransition); 

            newTransition = new Transition(null, null);
            newTransition.Actions.Add(this.actionIFdtChannelSubTopology_ValidateRemoveChild_Request_FatalError);
            this.stateFatalError.Transitions.Add((int)FDTSignals.IFdtChannelSubTopology.ValidateRemoveChild.Request, newTransition); 

            newTransition = new Transition(null, null);
            newTransition.Actions.Add(this.actionIPersistXXX_Save_Request);
            // Saving stays available in FatalError through the same internal-transition pattern as
            // the other requests.
            this.stateFatalError.Transitions.Add((int)FDTSignals.IPersistXXX.Save.Request, newTransition); 

            newTransition = new Transition(null, null);
            // A repeated fatal-error request is accepted with no action, so a second report is
            // absorbed rather than rejected.
            this.stateFatalError.Transitions.Add((int)InternalSignals.ApplicationLifetimeManager.FatalError.Request, newTransition);

            // Continuation signals still run their action in FatalError, so a sequence waiting for
            // a continue signal gets its response here.
            newTransition = new Transition(null, null);
            newTransition.Actions.Add(this.actionInternalSignals_ContinueResponse);
            this.stateFatalError.Transitions.Add((int)InternalSignals.ContinueSequenceExecution, newTransition); 
        }

        private void InitializeRelationships()
        {
            // FatalError is the only substate, so the hierarchy has exactly two states.
            this.stateSuperState.Substates.Add(this.stateFatalError);
        }

        private void InitializeHistoryTypes()
        {
            // No history is kept, so re-entering always starts at the initial substate,
            // FatalError.
            this.stateFatalError.HistoryType = HistoryType.None;

            // HistoryType.None is set on both states, so neither keeps a remembered substate.
            this.stateSuperState.HistoryType = HistoryType.None;
        }

        private void InitializeInitialStates()
        {
            // Entering the super state leads into FatalError, since it is the super state's only
            // substate and its initial state.
            this.stateSuperState.InitialState = this.stateFatalError;
        }

        /// <summary>
        /// All four hooks are empty by default, so a subclass needs to override only the ones it
        /// uses.
        /// </summary>
        protected virtual void EntrySuperState()
        {
        }

        protected virtual void EntryFatalError()
        {
        }

        protected virtual void ExitSuperState()
        {
        }

        protected virtual void ExitFatalError()
        {
        }

        #endregion

        #region Instance Variables ...

        /// <summary>
        /// These are assigned only in InitializeStates and read by every later setup step.
        /// </summary>
        private State stateSuperState;
        private State stateFatalError;

        #endregion

        #region Declarative Section ...

        /// <summary>
        /// These fields hold the handlers built in InitializeActions, one per action method, so
        /// each transition refers to a stored instance.
        /// </summary>
        private ActionHandler actionInternalSignals_ProcessDefaultResponse;
        private ActionHandler actionControls_Close_Request_FatalError;
        private ActionHandler actionIDtm_PrepareToReleaseCommunication_Request_FatalError;
        private ActionHandler actionIDtm_ReleaseCommunication_Request_FatalError;
        private ActionHandler actionIDtm_PrepareToRelease_Request_FatalError;
        private ActionHandler actionIDtm_PrepareToDelete_Request_FatalError;
        private ActionHandler actionIFdtChannelSubTopology_ValidateRemoveChild_Request_FatalError;
        private ActionHandler actionIPersistXXX_Save_Request;
        private ActionHandler actionInternalSignals_ContinueResponse;



        /// <summary>
        /// Each action gets the signal's arguments as an object array; what each slot holds is set
        /// by whoever sends the signal.
        /// </summary>
        protected abstract void InternalSignals_ProcessDefaultResponse(object[] args);
        protected abstract void Controls_Close_Request_FatalError(object[] args);
        protected abstract void IDtm_PrepareToReleaseCommunication_Request_FatalError(object[] args);
        protected abstract void IDtm_ReleaseCommunication_Request_FatalError(object[] args);
        protected abstract void IDtm_PrepareToRelease_Request_FatalError(object[] args);
        protected abstract void IDtm_PrepareToDelete_Request_FatalError(object[] args);
        protected abstract void IFdtChannelSubTopology_ValidateRemoveChild_Request_FatalError(object[] args);
        protected abstract void IPersistXXX_Save_Request(object[] args);
        protected abstract void InternalSignals_ContinueResponse(object[] args);

        /// <summary>
        /// Invariant culture keeps the number's text the same whatever the thread's locale.
        /// </summary>
        protected override string Event2String(int eventId) { return eventId.ToString(System.Globalization.CultureInfo.InvariantCulture); }

        /// <summary>
        /// An id outside StateID is printed as its number, because Enum.ToString returns the
        /// numeric text for undefined values; for example, 5 gives "5".
        /// </summary>
        protected override string State2String(int stateId) { return ((StateID)stateId).ToString(); }

        /// <summary>
        /// The declaration order fixes the numeric ids: SuperState is 0 and FatalError is 1.
        /// </summary>
        internal enum StateID
        {
            SuperState,
            FatalError
        }

        #endregion

    }

}

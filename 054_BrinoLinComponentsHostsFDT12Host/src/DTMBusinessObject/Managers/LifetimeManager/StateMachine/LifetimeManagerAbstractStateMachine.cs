using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine.Signals;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Types;
using BrinoLin.Infrastructure.DesignByContract;

namespace BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Managers.LifetimeManager.StateMachine
{
    /// <summary>
    /// Hierarchical lifetime state machine built with the Sanford toolkit. Derived classes supply
    /// the guards and actions, and may override the empty entry and exit hooks.
    /// </summary>
    internal abstract class LifetimeManagerAbstractStateMachine : ManagerStateMachineBase
    {
        #region States

        /// <summary>
        /// This enumeration identifies all sub-states for the "Superstate" state.
        /// </summary>
        internal enum StateID
        {
            /// <summary>
            /// Root state, which handles the manager start, activate, deactivate, close and
            /// continue signals in every sub-state that does not handle them itself.
            /// </summary>
            Superstate,
            NotStarted,
            Up,
            new_created,
            existing_created,
            Started,
            /// <summary>
            /// Release has succeeded, but save calls started earlier are still running; the machine
            /// stays here until the counter guard reports none left.
            /// </summary>
            WaitForRunningSaveCalls,
            /// <summary>
            /// Save requests that arrive in this state are enqueued instead of executed.
            /// </summary>
            SystemDown,
            FatalError
        }
        #endregion

        #region Fields

        private Sanford.StateMachineToolkit.State stateSuperstate;
        private Sanford.StateMachineToolkit.State stateNotStarted;
        private Sanford.StateMachineToolkit.State stateUp;
        private Sanford.StateMachineToolkit.State statenew_created;
        private Sanford.StateMachineToolkit.State stateexisting_created;
        private Sanford.StateMachineToolkit.State stateStarted;
        private Sanford.StateMachineToolkit.State stateWaitForRunningSaveCalls;
        private Sanford.StateMachineToolkit.State stateSystemDown;
        private Sanford.StateMachineToolkit.State stateFatalError;
        /// <summary>
        /// The two save-counter guards are attached to the same signal, so they must stay mutually
        /// exclusive; otherwise the chosen transition depends on the order in which they were
        /// added.
        /// </summary>
        private Sanford.StateMachineToolkit.GuardHandler guardSaveCounter_IsNull;
        private Sanford.StateMachineToolkit.GuardHandler guardSaveCounter_NotNull;
        private Sanford.StateMachineToolkit.ActionHandler actionRaiseDeactivatedEvent;
        private Sanford.StateMachineToolkit.ActionHandler actionRaiseReleasedEvent;
        private Sanford.StateMachineToolkit.ActionHandler actionContinueSequenceExecution;
        private Sanford.StateMachineToolkit.ActionHandler actionRespond;
        private Sanford.StateMachineToolkit.ActionHandler actionIDtm_InitNew_Request;
        private Sanford.StateMachineToolkit.ActionHandler actionIDtm_Environment_Request;
        private Sanford.StateMachineToolkit.ActionHandler actionSaveTransitionParameters;
        private Sanford.StateMachineToolkit.ActionHandler actionIDtm_Environment_Request_Extended;
        private Sanford.StateMachineToolkit.ActionHandler actionIDtm_PrepareToRelease_Request;
        private Sanford.StateMachineToolkit.ActionHandler actionDecrementSaveCounter;
        private Sanford.StateMachineToolkit.ActionHandler actionIPersistXXX_Save_Request;
        private Sanford.StateMachineToolkit.ActionHandler actionIncrementSaveCounter;
        private Sanford.StateMachineToolkit.ActionHandler actionIDtmImportExport_Export_Request;
        private Sanford.StateMachineToolkit.ActionHandler actionIDtm_PrepareToDelete_Request;
        private Sanford.StateMachineToolkit.ActionHandler actionEnqueue;
        #endregion

        #region Methods to implement in the concrete class.

        protected abstract bool SaveCounter_IsNull(object[] args);
        protected abstract bool SaveCounter_NotNull(object[] args);
        protected abstract void RaiseDeactivatedEvent(object[] args);
        protected abstract void RaiseReleasedEvent(object[] args);
        protected abstract void ContinueSequenceExecution(object[] args);
        protected abstract void Respond(object[] args);
        protected abstract void IDtm_InitNew_Request(object[] args);
        protected abstract void IDtm_Environment_Request(object[] args);
        protected abstract void SaveTransitionParameters(object[] args);
        protected abstract void IDtm_Environment_Request_Extended(object[] args);
        protected abstract void IDtm_PrepareToRelease_Request(object[] args);
        protected abstract void DecrementSaveCounter(object[] args);
        protected abstract void IPersistXXX_Save_Request(object[] args);
        protected abstract void IncrementSaveCounter(object[] args);
        protected abstract void IDtmImportExport_Export_Request(object[] args);
        protected abstract void IDtm_PrepareToDelete_Request(object[] args);
        protected abstract void Enqueue(object[] args);
        #endregion  

        #region Construct and Initialize State-Machine
        /// <summary>
        /// This class constructor is called to initialize the state machine.
        /// </summary>
        internal LifetimeManagerAbstractStateMachine()
        {
            // Building the machine in the base constructor means derived-class fields are not yet
            // initialised if any handler runs during construction.
            Initialize();
        }

        /// <summary>
        /// This method serves as an outline for initializing the state machine.
        /// </summary>
        private void Initialize()
        {
            // Order matters: transitions refer to the guard and action delegates, and the initial
            // states refer to the relationships, so each step must come after the ones it depends
            // on.
            InitializeStates();
            InitializeGuards();
            InitializeActions();
            InitializeTransitions();
            InitializeRelationships();
            InitializeHistoryTypes();
            InitializeInitialStates();
            // Activates the machine at the root, which descends through its initial states to
            // Superstate, then NotStarted, then Up.
            Initialize(stateSuperstate);
        }

        private void InitializeStates()
        {
            Sanford.StateMachineToolkit.EntryHandler superstateEntryHandler = new Sanford.StateMachineToolkit.EntryHandler(this.EntrySuperstate);
            Sanford.StateMachineToolkit.ExitHandler superstateExitHandler = new Sanford.StateMachineToolkit.ExitHandler(this.ExitSuperstate);
            stateSuperstate = new Sanford.StateMachineToolkit.State((int)StateID.Superstate, superstateEntryHandler, superstateExitHandler);
            Sanford.StateMachineToolkit.EntryHandler notStartedEntryHandler = new Sanford.StateMachineToolkit.EntryHandler(this.EntryNotStarted);
            Sanford.StateMachineToolkit.ExitHandler notStartedExitHandler = new Sanford.StateMachineToolkit.ExitHandler(this.ExitNotStarted);
            stateNotStarted = new Sanford.StateMachineToolkit.State((int)StateID.NotStarted, notStartedEntryHandler, notStartedExitHandler);
            Sanford.StateMachineToolkit.EntryHandler upEntryHandler = new Sanford.StateMachineToolkit.EntryHandler(this.EntryUp);
            Sanford.StateMachineToolkit.ExitHandler upExitHandler = new Sanford.StateMachineToolkit.ExitHandler(this.ExitUp);
            stateUp = new Sanford.StateMachineToolkit.State((int)StateID.Up, upEntryHandler, upExitHandler);
            Sanford.StateMachineToolkit.EntryHandler new_createdEntryHandler = new Sanford.StateMachineToolkit.EntryHandler(this.Entrynew_created);
            Sanford.StateMachineToolkit.ExitHandler new_createdExitHandler = new Sanford.StateMachineToolkit.ExitHandler(this.Exitnew_created);
            statenew_created = new Sanford.StateMachineToolkit.State((int)StateID.new_created, new_createdEntryHandler, new_createdExitHandler);
            Sanford.StateMachineToolkit.EntryHandler existing_createdEntryHandler = new Sanford.StateMachineToolkit.EntryHandler(this.Entryexisting_created);
            Sanford.StateMachineToolkit.ExitHandler existing_createdExitHandler = new Sanford.StateMachineToolkit.ExitHandler(this.Exitexisting_created);
            stateexisting_created = new Sanford.StateMachineToolkit.State((int)StateID.existing_created, existing_createdEntryHandler, existing_createdExitHandler);
            Sanford.StateMachineToolkit.EntryHandler startedEntryHandler = new Sanford.StateMachineToolkit.EntryHandler(this.EntryStarted);
            Sanford.StateMachineToolkit.ExitHandler startedExitHandler = new Sanford.StateMachineToolkit.ExitHandler(this.ExitStarted);
            stateStarted = new Sanford.StateMachineToolkit.State((int)StateID.Started, startedEntryHandler, startedExitHandler);
            Sanford.StateMachineToolkit.EntryHandler waitForRunningSaveCallsEntryHandler = new Sanford.StateMachineToolkit.EntryHandler(this.EntryWaitForRunningSaveCalls);
            Sanford.StateMachineToolkit.ExitHandler waitForRunningSaveCallsExitHandler = new Sanford.StateMachineToolkit.ExitHandler(this.ExitWaitForRunningSaveCalls);
            stateWaitForRunningSaveCalls = new Sanford.StateMachineToolkit.State((int)StateID.WaitForRunningSaveCalls, waitForRunningSaveCallsEntryHandler, waitForRunningSaveCallsExitHandler);
            Sanford.StateMachineToolkit.EntryHandler systemDownEntryHandler = new Sanford.StateMachineToolkit.EntryHandler(this.EntrySystemDown);
            Sanford.StateMachineToolkit.ExitHandler systemDownExitHandler = new Sanford.StateMachineToolkit.ExitHandler(this.ExitSystemDown);
            stateSystemDown = new Sanford.StateMachineToolkit.State((int)StateID.SystemDown, systemDownEntryHandler, systemDownExitHandler);
            Sanford.StateMachineToolkit.EntryHandler fatalErrorEntryHandler = new Sanford.StateMachineToolkit.EntryHandler(this.EntryFatalError);
            Sanford.StateMachineToolkit.ExitHandler fatalErrorExitHandler = new Sanford.StateMachineToolkit.ExitHandler(this.ExitFatalError);
            stateFatalError = new Sanford.StateMachineToolkit.State((int)StateID.FatalError, fatalErrorEntryHandler, fatalErrorExitHandler);
        }

        private void InitializeGuards()
        {
            guardSaveCounter_IsNull = new Sanford.StateMachineToolkit.GuardHandler(this.SaveCounter_IsNull);
            guardSaveCounter_NotNull = new Sanford.StateMachineToolkit.GuardHandler(this.SaveCounter_NotNull);
        }
        private void InitializeActions()
        {
            actionRaiseDeactivatedEvent = new Sanford.StateMachineToolkit.ActionHandler(this.RaiseDeactivatedEvent);
            actionRaiseReleasedEvent = new Sanford.StateMachineToolkit.ActionHandler(this.RaiseReleasedEvent);
            actionContinueSequenceExecution = new Sanford.StateMachineToolkit.ActionHandler(this.ContinueSequenceExecution);
            actionRespond = new Sanford.StateMachineToolkit.ActionHandler(this.Respond);
            actionIDtm_InitNew_Request = new Sanford.StateMachineToolkit.ActionHandler(this.IDtm_InitNew_Request);
            actionIDtm_Environment_Request = new Sanford.StateMachineToolkit.ActionHandler(this.IDtm_Environment_Request);
            actionSaveTransitionParameters = new Sanford.StateMachineToolkit.ActionHandler(this.SaveTransitionParameters);
            actionIDtm_Environment_Request_Extended = new Sanford.StateMachineToolkit.ActionHandler(this.IDtm_Environment_Request_Extended);
            actionIDtm_PrepareToRelease_Request = new Sanford.StateMachineToolkit.ActionHandler(this.IDtm_PrepareToRelease_Request);
            actionDecrementSaveCounter = new Sanford.StateMachineToolkit.ActionHandler(this.DecrementSaveCounter);
            actionIPersistXXX_Save_Request = new Sanford.StateMachineToolkit.ActionHandler(this.IPersistXXX_Save_Request);
            actionIncrementSaveCounter = new Sanford.StateMachineToolkit.ActionHandler(this.IncrementSaveCounter);
            actionIDtmImportExport_Export_Request = new Sanford.StateMachineToolkit.ActionHandler(this.IDtmImportExport_Export_Request);
            actionIDtm_PrepareToDelete_Request = new Sanford.StateMachineToolkit.ActionHandler(this.IDtm_PrepareToDelete_Request);
            actionEnqueue = new Sanford.StateMachineToolkit.ActionHandler(this.Enqueue);
        }

        private void InitializeTransitions()
        {
            Sanford.StateMachineToolkit.Transition transition;
            // A null target marks an internal transition: the actions run without leaving or
            // re-entering the state, so no exit or entry handlers fire.
            transition = new Sanford.StateMachineToolkit.Transition(null, null);
            transition.Actions.Add(actionIDtm_Environment_Request_Extended);
            stateexisting_created.Transitions.Add((int)FDTSignals.IDtm.Environment.Request, transition);
            transition = new Sanford.StateMachineToolkit.Transition(null, stateStarted);
            stateexisting_created.Transitions.Add((int)LifetimeManagerSequenceSignals.EnvironmentExtended.Succeeded, transition);
            // Each Failed signal goes to FatalError and first stores the transition arguments, so
            // the error data stays available once the machine is in that state.
            transition = new Sanford.StateMachineToolkit.Transition(null, stateFatalError);
            transition.Actions.Add(actionSaveTransitionParameters);
            stateexisting_created.Transitions.Add((int)LifetimeManagerSequenceSignals.EnvironmentExtended.Failed, transition);
            transition = new Sanford.StateMachineToolkit.Transition(null, null);
            transition.Actions.Add(actionIDtm_InitNew_Request);
            statenew_created.Transitions.Add((int)FDTSignals.IDtm.InitNew.Request, transition);
            transition = new Sanford.StateMachineToolkit.Transition(null, null);
            transition.Actions.Add(actionIDtm_Environment_Request);
            statenew_created.Transitions.Add((int)FDTSignals.IDtm.Environment.Request, transition);
            transition = new Sanford.StateMachineToolkit.Transition(null, stateStarted);
            statenew_created.Transitions.Add((int)LifetimeManagerSequenceSignals.IDtmInitNew.Succeeded, transition);
            transition = new Sanford.StateMachineToolkit.Transition(null, stateFatalError);
            transition.Actions.Add(actionSaveTransitionParameters);
            statenew_created.Transitions.Add((int)LifetimeManagerSequenceSignals.IDtmInitNew.Failed, transition);
            transition = new Sanford.StateMachineToolkit.Transition(null, null);
            transition.Actions.Add(actionIDtm_PrepareToRelease_Request);
            stateStarted.Transitions.Add((int)FDTSignals.IDtm.PrepareToRelease.Request, transition);
            // Both PrepareToRelease.Succeeded transitions decrement the save counter. The guard
            // chooses between SystemDown, when no save is still running, and
            // WaitForRunningSaveCalls.
            transition = new Sanford.StateMachineToolkit.Transition(guardSaveCounter_IsNull, stateSystemDown);
            transition.Actions.Add(actionDecrementSaveCounter);
            stateStarted.Transitions.Add((int)LifetimeManagerSequenceSignals.PrepareToRelease.Succeeded, transition);
            transition = new Sanford.StateMachineToolkit.Transition(guardSaveCounter_NotNull, stateWaitForRunningSaveCalls);
            transition.Actions.Add(actionDecrementSaveCounter);
            stateStarted.Transitions.Add((int)LifetimeManagerSequenceSignals.PrepareToRelease.Succeeded, transition);
            transition = new Sanford.StateMachineToolkit.Transition(null, stateFatalError);
            transition.Actions.Add(actionSaveTransitionParameters);
            stateStarted.Transitions.Add((int)LifetimeManagerSequenceSignals.PrepareToRelease.Failed, transition);
            // The save request is issued before the counter is incremented, within the same
            // transition.
            transition = new Sanford.StateMachineToolkit.Transition(null, null);
            transition.Actions.Add(actionIPersistXXX_Save_Request);
            transition.Actions.Add(actionIncrementSaveCounter);
            stateStarted.Transitions.Add((int)FDTSignals.IPersistXXX.Save.Request, transition);
            transition = new Sanford.StateMachineToolkit.Transition(null, null);
            transition.Actions.Add(actionDecrementSaveCounter);
            stateStarted.Transitions.Add((int)LifetimeManagerSequenceSignals.Save.Succeeded, transition);
            transition = new Sanford.StateMachineToolkit.Transition(null, stateFatalError);
            transition.Actions.Add(actionSaveTransitionParameters);
            stateStarted.Transitions.Add((int)LifetimeManagerSequenceSignals.Save.Failed, transition);
            transition = new Sanford.StateMachineToolkit.Transition(null, null);
            transition.Actions.Add(actionIDtmImportExport_Export_Request);
            stateStarted.Transitions.Add((int)FDTSignals.IDtmImportExport.Export.Request, transition);
            transition = new Sanford.StateMachineToolkit.Transition(null, null);
            transition.Actions.Add(actionIDtm_PrepareToDelete_Request);
            stateStarted.Transitions.Add((int)FDTSignals.IDtm.PrepareToDelete.Request, transition);
            // Start and Activate are handled at the root with no action, so sub-states do not
            // react to them.
            transition = new Sanford.StateMachineToolkit.Transition(null, null);
            stateSuperstate.Transitions.Add((int)InternalSignals.Managers.Start, transition);
            transition = new Sanford.StateMachineToolkit.Transition(null, null);
            stateSuperstate.Transitions.Add((int)InternalSignals.Managers.Activate, transition);
            transition = new Sanford.StateMachineToolkit.Transition(null, null);
            transition.Actions.Add(actionRaiseDeactivatedEvent);
            stateSuperstate.Transitions.Add((int)InternalSignals.Managers.Deactivate, transition);
            transition = new Sanford.StateMachineToolkit.Transition(null, null);
            transition.Actions.Add(actionRaiseReleasedEvent);
            stateSuperstate.Transitions.Add((int)InternalSignals.Managers.Close, transition);
            transition = new Sanford.StateMachineToolkit.Transition(null, null);
            transition.Actions.Add(actionContinueSequenceExecution);
            stateSuperstate.Transitions.Add((int)InternalSignals.ContinueSequenceExecution, transition);
            // Save requests after shutdown are only enqueued. Their handling depends on the
            // Enqueue implementation.
            transition = new Sanford.StateMachineToolkit.Transition(null, null);
            transition.Actions.Add(actionEnqueue);
            stateSystemDown.Transitions.Add((int)FDTSignals.IPersistXXX.Save.Request, transition);
            // Load and InitNew both answer the request at once, then go to existing_created or
            // new_created, where the environment and initialisation calls follow.
            transition = new Sanford.StateMachineToolkit.Transition(null, stateexisting_created);
            transition.Actions.Add(actionRespond);
            stateUp.Transitions.Add((int)InternalSignals.Lifetime.Load.Request, transition);
            transition = new Sanford.StateMachineToolkit.Transition(null, statenew_created);
            transition.Actions.Add(actionRespond);
            stateUp.Transitions.Add((int)InternalSignals.Lifetime.InitNew.Request, transition);
            transition = new Sanford.StateMachineToolkit.Transition(null, null);
            transition.Actions.Add(actionIPersistXXX_Save_Request);
            transition.Actions.Add(actionIncrementSaveCounter);
            stateWaitForRunningSaveCalls.Transitions.Add((int)FDTSignals.IPersistXXX.Save.Request, transition);
            // Each completed save decrements the counter. The last one moves the machine to
            // SystemDown; any earlier one keeps it waiting.
            transition = new Sanford.StateMachineToolkit.Transition(guardSaveCounter_IsNull, stateSystemDown);
            transition.Actions.Add(actionDecrementSaveCounter);
            stateWaitForRunningSaveCalls.Transitions.Add((int)LifetimeManagerSequenceSignals.Save.Succeeded, transition);
            transition = new Sanford.StateMachineToolkit.Transition(guardSaveCounter_NotNull, null);
            transition.Actions.Add(actionDecrementSaveCounter);
            stateWaitForRunningSaveCalls.Transitions.Add((int)LifetimeManagerSequenceSignals.Save.Succeeded, transition);
            transition = new Sanford.StateMachineToolkit.Transition(null, stateFatalError);
            transition.Actions.Add(actionSaveTransitionParameters);
            stateWaitForRunningSaveCalls.Transitions.Add((int)LifetimeManagerSequenceSignals.Save.Failed, transition);
        }

        private void InitializeRelationships()
        {
            // Up, new_created and existing_created are sub-states of NotStarted, so signals they
            // do not handle are passed up to NotStarted and then to Superstate.
            stateNotStarted.Substates.Add(stateexisting_created);
            stateSuperstate.Substates.Add(stateFatalError);
            stateNotStarted.Substates.Add(statenew_created);
            stateSuperstate.Substates.Add(stateNotStarted);
            stateSuperstate.Substates.Add(stateStarted);
            stateSuperstate.Substates.Add(stateSystemDown);
            stateNotStarted.Substates.Add(stateUp);
            stateSuperstate.Substates.Add(stateWaitForRunningSaveCalls);
        }

        private void InitializeHistoryTypes()
        {
            // No state keeps history, so re-entering a composite state always starts again from
            // its initial sub-state.
            stateexisting_created.HistoryType = Sanford.StateMachineToolkit.HistoryType.None;
            stateFatalError.HistoryType = Sanford.StateMachineToolkit.HistoryType.None;
            statenew_created.HistoryType = Sanford.StateMachineToolkit.HistoryType.None;
            stateNotStarted.HistoryType = Sanford.StateMachineToolkit.HistoryType.None;
            stateStarted.HistoryType = Sanford.StateMachineToolkit.HistoryType.None;
            stateSuperstate.HistoryType = Sanford.StateMachineToolkit.HistoryType.None;
            stateSystemDown.HistoryType = Sanford.StateMachineToolkit.HistoryType.None;
            stateUp.HistoryType = Sanford.StateMachineToolkit.HistoryType.None;
            stateWaitForRunningSaveCalls.HistoryType = Sanford.StateMachineToolkit.HistoryType.None;
        }

        private void InitializeInitialStates()
        {
            // NotStarted begins in Up, which accepts only the Load or InitNew request.
            stateNotStarted.InitialState = stateUp;
            stateSuperstate.InitialState = stateNotStarted;
        }

        protected virtual void EntrySuperstate()
        {
        }
        protected virtual void EntryNotStarted()
        {
        }
        protected virtual void EntryUp()
        {
        }
        protected virtual void Entrynew_created()
        {
        }
        protected virtual void Entryexisting_created()
        {
        }
        protected virtual void EntryStarted()
        {
        }
        protected virtual void EntryWaitForRunningSaveCalls()
        {
        }
        protected virtual void EntrySystemDown()
        {
        }
        protected virtual void EntryFatalError()
        {
        }
        protected virtual void ExitSuperstate()
        {
        }
        protected virtual void ExitNotStarted()
        {
        }
        protected virtual void ExitUp()
        {
        }
        protected virtual void Exitnew_created()
        {
        }
        protected virtual void Exitexisting_created()
        {
        }
        protected virtual void ExitStarted()
        {
        }
        protected virtual void ExitWaitForRunningSaveCalls()
        {
        }
        protected virtual void ExitSystemDown()
        {
        }
        protected virtual void ExitFatalError()
        {
        }
        #endregion
    }
}

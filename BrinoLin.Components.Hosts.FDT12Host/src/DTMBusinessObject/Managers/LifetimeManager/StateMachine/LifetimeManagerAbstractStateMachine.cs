/*
 * Defines the lifetime state hierarchy of a DTM manager, turning FDT requests, manager signals and
 * the success or failure outcomes of running sequences into calls on abstract guards and actions
 * that a derived class supplies. The constructor builds the states, wraps the abstract methods in
 * delegates, wires the transitions keyed by signal ID, nests the states and then starts the
 * machine in Up. A Load or InitNew request leads through existing_created or new_created to
 * Started. A successful release leads to SystemDown, passing through WaitForRunningSaveCalls while
 * a save counter kept by the derived class reports saves still in flight. Every Failed outcome
 * ends in FatalError, and manager-level signals are handled once at the root for all states.
 */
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
            /// <summary>
            /// Composite state holding Up, new_created and existing_created. Leaving any of them
            /// for Started or FatalError also leaves NotStarted.
            /// </summary>
            NotStarted,
            /// <summary>
            /// Initial sub-state of NotStarted, so the machine rests here right after construction.
            /// </summary>
            Up,
            /// <summary>
            /// Reached from Up on the lifetime InitNew request. It waits for the sequence outcome,
            /// either IDtmInitNew.Succeeded or IDtmInitNew.Failed.
            /// </summary>
            new_created,
            /// <summary>
            /// Reached from Up on the lifetime Load request. It waits for the outcome of
            /// EnvironmentExtended, which is Succeeded or Failed.
            /// </summary>
            existing_created,
            /// <summary>
            /// Working state, reached from either created state on success. Save, export,
            /// prepare-to-delete and prepare-to-release requests are accepted only from here,
            /// except that save is also accepted in WaitForRunningSaveCalls.
            /// </summary>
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
            /// <summary>
            /// Target of every Failed transition. It declares no transitions of its own, so only
            /// the signals handled by Superstate have any effect here.
            /// </summary>
            FatalError
        }
        #endregion

        #region Fields

        /// <summary>
        /// State objects are created in InitializeStates and are then read by all later
        /// initialisation steps, so none of them may be null by the time transitions are wired.
        /// </summary>
        private PrireLin.Infrastructure.Statemachine.State stateSuperstate;
        private PrireLin.Infrastructure.Statemachine.State stateNotStarted;
        private PrireLin.Infrastructure.Statemachine.State stateUp;
        private PrireLin.Infrastructure.Statemachine.State statenew_created;
        private PrireLin.Infrastructure.Statemachine.State stateexisting_created;
        private PrireLin.Infrastructure.Statemachine.State stateStarted;
        private PrireLin.Infrastructure.Statemachine.State stateWaitForRunningSaveCalls;
        private PrireLin.Infrastructure.Statemachine.State stateSystemDown;
        private PrireLin.Infrastructure.Statemachine.State stateFatalError;
        /// <summary>
        /// The two save-counter guards are attached to the same signal, so they must stay mutually
        /// exclusive; otherwise the chosen transition depends on the order in which they were
        /// added.
        /// </summary>
        private PrireLin.Infrastructure.Statemachine.GuardHandler guardSaveCounter_IsNull;
        private PrireLin.Infrastructure.Statemachine.GuardHandler guardSaveCounter_NotNull;
        /// <summary>
        /// Each action delegate is created once and can be shared by several transitions. For
        /// example, actionDecrementSaveCounter is added to five transitions and
        /// actionSaveTransitionParameters to five.
        /// </summary>
        private PrireLin.Infrastructure.Statemachine.ActionHandler actionRaiseDeactivatedEvent;
        private PrireLin.Infrastructure.Statemachine.ActionHandler actionRaiseReleasedEvent;
        private PrireLin.Infrastructure.Statemachine.ActionHandler actionContinueSequenceExecution;
        private PrireLin.Infrastructure.Statemachine.ActionHandler actionRespond;
        private PrireLin.Infrastructure.Statemachine.ActionHandler actionIDtm_InitNew_Request;
        private PrireLin.Infrastructure.Statemachine.ActionHandler actionIDtm_Environment_Request;
        private PrireLin.Infrastructure.Statemachine.ActionHandler actionSaveTransitionParameters;
        private PrireLin.Infrastructure.Statemachine.ActionHandler actionIDtm_Environment_Request_Extended;
        private PrireLin.Infrastructure.Statemachine.ActionHandler actionIDtm_PrepareToRelease_Request;
        private PrireLin.Infrastructure.Statemachine.ActionHandler actionDecrementSaveCounter;
        private PrireLin.Infrastructure.Statemachine.ActionHandler actionIPersistXXX_Save_Request;
        private PrireLin.Infrastructure.Statemachine.ActionHandler actionIncrementSaveCounter;
        private PrireLin.Infrastructure.Statemachine.ActionHandler actionIDtmImportExport_Export_Request;
        private PrireLin.Infrastructure.Statemachine.ActionHandler actionIDtm_PrepareToDelete_Request;
        private PrireLin.Infrastructure.Statemachine.ActionHandler actionEnqueue;
        #endregion

        #region Methods to implement in the concrete class.

        /// <summary>
        /// Checked when PrepareToRelease.Succeeded arrives in Started, or Save.Succeeded arrives in
        /// WaitForRunningSaveCalls. A true result selects the move to SystemDown.
        /// </summary>
        protected abstract bool SaveCounter_IsNull(object[] args);
        /// <summary>
        /// The counterpart of SaveCounter_IsNull for the same two signals. A true result selects
        /// WaitForRunningSaveCalls from Started, or staying in WaitForRunningSaveCalls.
        /// </summary>
        protected abstract bool SaveCounter_NotNull(object[] args);
        /// <summary>
        /// Runs on the Deactivate signal in any state, because no sub-state handles that signal
        /// itself.
        /// </summary>
        protected abstract void RaiseDeactivatedEvent(object[] args);
        /// <summary>
        /// Runs on the Close signal in any state without changing state, so raising the event does
        /// not by itself move the machine.
        /// </summary>
        protected abstract void RaiseReleasedEvent(object[] args);
        /// <summary>
        /// Runs on ContinueSequenceExecution in any state, because only Superstate registers that
        /// signal.
        /// </summary>
        protected abstract void ContinueSequenceExecution(object[] args);
        /// <summary>
        /// Shared by the Load and InitNew transitions out of Up, so an implementation that needs to
        /// tell them apart must do it from the arguments.
        /// </summary>
        protected abstract void Respond(object[] args);
        /// <summary>
        /// Internal action in new_created. The move to Started waits for the separate
        /// IDtmInitNew.Succeeded signal.
        /// </summary>
        protected abstract void IDtm_InitNew_Request(object[] args);
        /// <summary>
        /// Internal action in new_created only. In existing_created the same FDT signal calls
        /// IDtm_Environment_Request_Extended instead.
        /// </summary>
        protected abstract void IDtm_Environment_Request(object[] args);
        /// <summary>
        /// Runs on each of the five Failed transitions, receiving that signal's arguments before
        /// FatalError becomes current.
        /// </summary>
        protected abstract void SaveTransitionParameters(object[] args);
        /// <summary>
        /// Internal action in existing_created. The outcome arrives later as
        /// EnvironmentExtended.Succeeded or EnvironmentExtended.Failed.
        /// </summary>
        protected abstract void IDtm_Environment_Request_Extended(object[] args);
        /// <summary>
        /// Internal action in Started. The guarded PrepareToRelease.Succeeded signal later decides
        /// where the machine goes next.
        /// </summary>
        protected abstract void IDtm_PrepareToRelease_Request(object[] args);
        /// <summary>
        /// Attached to Save.Succeeded in Started and in WaitForRunningSaveCalls, and also to both
        /// guarded PrepareToRelease.Succeeded transitions.
        /// </summary>
        protected abstract void DecrementSaveCounter(object[] args);
        /// <summary>
        /// Always paired with IncrementSaveCounter in the same transition, both in Started and in
        /// WaitForRunningSaveCalls.
        /// </summary>
        protected abstract void IPersistXXX_Save_Request(object[] args);
        /// <summary>
        /// Runs after IPersistXXX_Save_Request in the same action list, once per save request
        /// accepted.
        /// </summary>
        protected abstract void IncrementSaveCounter(object[] args);
        /// <summary>
        /// Handled only in Started, so export requests in other states reach no transition of this
        /// machine.
        /// </summary>
        protected abstract void IDtmImportExport_Export_Request(object[] args);
        /// <summary>
        /// Handled only in Started, like the export request.
        /// </summary>
        protected abstract void IDtm_PrepareToDelete_Request(object[] args);
        /// <summary>
        /// The only action in SystemDown, run for each save request that arrives after shutdown.
        /// </summary>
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
            // The guard and action fields must be set before InitializeTransitions, because each
            // Transition stores the field value current at the time it is built; a later
            // assignment would not reach it.
            InitializeGuards();
            InitializeActions();
            InitializeTransitions();
            InitializeRelationships();
            // History types are set before the final Initialize call activates the hierarchy.
            InitializeHistoryTypes();
            InitializeInitialStates();
            // Activates the machine at the root, which descends through its initial states to
            // Superstate, then NotStarted, then Up.
            Initialize(stateSuperstate);
        }

        /// <summary>
        /// Each of the nine states gets its enum value as an int ID and entry and exit delegates
        /// bound to this instance, so overrides in the derived class are the ones invoked.
        /// </summary>
        private void InitializeStates()
        {
            PrireLin.Infrastructure.Statemachine.EntryHandler superstateEntryHandler = new PrireLin.Infrastructure.Statemachine.EntryHandler(this.EntrySuperstate);
            PrireLin.Infrastructure.Statemachine.ExitHandler superstateExitHandler = new PrireLin.Infrastructure.Statemachine.ExitHandler(this.ExitSuperstate);
            stateSuperstate = new PrireLin.Infrastructure.Statemachine.State((int)StateID.Superstate, superstateEntryHandler, superstateExitHandler);
            PrireLin.Infrastructure.Statemachine.EntryHandler notStartedEntryHandler = new PrireLin.Infrastructure.Statemachine.EntryHandler(this.EntryNotStarted);
            PrireLin.Infrastructure.Statemachine.ExitHandler notStartedExitHandler = new PrireLin.Infrastructure.Statemachine.ExitHandler(this.ExitNotStarted);
            stateNotStarted = new PrireLin.Infrastructure.Statemachine.State((int)StateID.NotStarted, notStartedEntryHandler, notStartedExitHandler);
            PrireLin.Infrastructure.Statemachine.EntryHandler upEntryHandler = new PrireLin.Infrastructure.Statemachine.EntryHandler(this.EntryUp);
            PrireLin.Infrastructure.Statemachine.ExitHandler upExitHandler = new PrireLin.Infrastructure.Statemachine.ExitHandler(this.ExitUp);
            stateUp = new PrireLin.Infrastructure.Statemachine.State((int)StateID.Up, upEntryHandler, upExitHandler);
            PrireLin.Infrastructure.Statemachine.EntryHandler new_createdEntryHandler = new PrireLin.Infrastructure.Statemachine.EntryHandler(this.Entrynew_created);
            PrireLin.Infrastructure.Statemachine.ExitHandler new_createdExitHandler = new PrireLin.Infrastructure.Statemachine.ExitHandler(this.Exitnew_created);
            statenew_created = new PrireLin.Infrastructure.Statemachine.State((int)StateID.new_created, new_createdEntryHandler, new_createdExitHandler);
            PrireLin.Infrastructure.Statemachine.EntryHandler existing_createdEntryHandler = new PrireLin.Infrastructure.Statemachine.EntryHandler(this.Entryexisting_created);
            PrireLin.Infrastructure.Statemachine.ExitHandler existing_createdExitHandler = new PrireLin.Infrastructure.Statemachine.ExitHandler(this.Exitexisting_created);
            stateexisting_created = new PrireLin.Infrastructure.Statemachine.State((int)StateID.existing_created, existing_createdEntryHandler, existing_createdExitHandler);
            PrireLin.Infrastructure.Statemachine.EntryHandler startedEntryHandler = new PrireLin.Infrastructure.Statemachine.EntryHandler(this.EntryStarted);
            PrireLin.Infrastructure.Statemachine.ExitHandler startedExitHandler = new PrireLin.Infrastructure.Statemachine.ExitHandler(this.ExitStarted);
            stateStarted = new PrireLin.Infrastructure.Statemachine.State((int)StateID.Started, startedEntryHandler, startedExitHandler);
            PrireLin.Infrastructure.Statemachine.EntryHandler waitForRunningSaveCallsEntryHandler = new PrireLin.Infrastructure.Statemachine.EntryHandler(this.EntryWaitForRunningSaveCalls);
            PrireLin.Infrastructure.Statemachine.ExitHandler waitForRunningSaveCallsExitHandler = new PrireLin.Infrastructure.Statemachine.ExitHandler(this.ExitWaitForRunningSaveCalls);
            stateWaitForRunningSaveCalls = new PrireLin.Infrastructure.Statemachine.State((int)StateID.WaitForRunningSaveCalls, waitForRunningSaveCallsEntryHandler, waitForRunningSaveCallsExitHandler);
            PrireLin.Infrastructure.Statemachine.EntryHandler systemDownEntryHandler = new PrireLin.Infrastructure.Statemachine.EntryHandler(this.EntrySystemDown);
            PrireLin.Infrastructure.Statemachine.ExitHandler systemDownExitHandler = new PrireLin.Infrastructure.Statemachine.ExitHandler(this.ExitSystemDown);
            stateSystemDown = new PrireLin.Infrastructure.Statemachine.State((int)StateID.SystemDown, systemDownEntryHandler, systemDownExitHandler);
            PrireLin.Infrastructure.Statemachine.EntryHandler fatalErrorEntryHandler = new PrireLin.Infrastructure.Statemachine.EntryHandler(this.EntryFatalError);
            PrireLin.Infrastructure.Statemachine.ExitHandler fatalErrorExitHandler = new PrireLin.Infrastructure.Statemachine.ExitHandler(this.ExitFatalError);
            stateFatalError = new PrireLin.Infrastructure.Statemachine.State((int)StateID.FatalError, fatalErrorEntryHandler, fatalErrorExitHandler);
        }

        /// <summary>
        /// Binding to this makes the delegates dispatch to the derived class's predicate overrides.
        /// </summary>
        private void InitializeGuards()
        {
            guardSaveCounter_IsNull = new PrireLin.Infrastructure.Statemachine.GuardHandler(this.SaveCounter_IsNull);
            guardSaveCounter_NotNull = new PrireLin.Infrastructure.Statemachine.GuardHandler(this.SaveCounter_NotNull);
        }
        /// <summary>
        /// Wraps each abstract action once. The same delegate instance is then shared across
        /// transitions.
        /// </summary>
        private void InitializeActions()
        {
            actionRaiseDeactivatedEvent = new PrireLin.Infrastructure.Statemachine.ActionHandler(this.RaiseDeactivatedEvent);
            actionRaiseReleasedEvent = new PrireLin.Infrastructure.Statemachine.ActionHandler(this.RaiseReleasedEvent);
            actionContinueSequenceExecution = new PrireLin.Infrastructure.Statemachine.ActionHandler(this.ContinueSequenceExecution);
            actionRespond = new PrireLin.Infrastructure.Statemachine.ActionHandler(this.Respond);
            actionIDtm_InitNew_Request = new PrireLin.Infrastructure.Statemachine.ActionHandler(this.IDtm_InitNew_Request);
            actionIDtm_Environment_Request = new PrireLin.Infrastructure.Statemachine.ActionHandler(this.IDtm_Environment_Request);
            actionSaveTransitionParameters = new PrireLin.Infrastructure.Statemachine.ActionHandler(this.SaveTransitionParameters);
            actionIDtm_Environment_Request_Extended = new PrireLin.Infrastructure.Statemachine.ActionHandler(this.IDtm_Environment_Request_Extended);
            actionIDtm_PrepareToRelease_Request = new PrireLin.Infrastructure.Statemachine.ActionHandler(this.IDtm_PrepareToRelease_Request);
            actionDecrementSaveCounter = new PrireLin.Infrastructure.Statemachine.ActionHandler(this.DecrementSaveCounter);
            actionIPersistXXX_Save_Request = new PrireLin.Infrastructure.Statemachine.ActionHandler(this.IPersistXXX_Save_Request);
            actionIncrementSaveCounter = new PrireLin.Infrastructure.Statemachine.ActionHandler(this.IncrementSaveCounter);
            actionIDtmImportExport_Export_Request = new PrireLin.Infrastructure.Statemachine.ActionHandler(this.IDtmImportExport_Export_Request);
            actionIDtm_PrepareToDelete_Request = new PrireLin.Infrastructure.Statemachine.ActionHandler(this.IDtm_PrepareToDelete_Request);
            actionEnqueue = new PrireLin.Infrastructure.Statemachine.ActionHandler(this.Enqueue);
        }

        /// <summary>
        /// Registers transitions per state, keyed by int signal IDs taken from three sources: FDT
        /// interface requests, sequence outcomes and internal manager signals.
        /// </summary>
        private void InitializeTransitions()
        {
            // One variable is reused, but each step assigns a new Transition before adding it, so
            // no two registrations share an object.
            PrireLin.Infrastructure.Statemachine.Transition transition;
            // A null target marks an internal transition: the actions run without leaving or
            // re-entering the state, so no exit or entry handlers fire.
            transition = new PrireLin.Infrastructure.Statemachine.Transition(null, null);
            transition.Actions.Add(actionIDtm_Environment_Request_Extended);
            stateexisting_created.Transitions.Add((int)FDTSignals.IDtm.Environment.Request, transition);
            // Unguarded move that leaves existing_created and NotStarted and enters Started.
            transition = new PrireLin.Infrastructure.Statemachine.Transition(null, stateStarted);
            stateexisting_created.Transitions.Add((int)LifetimeManagerSequenceSignals.EnvironmentExtended.Succeeded, transition);
            // Each Failed signal goes to FatalError and first stores the transition arguments, so
            // the error data stays available once the machine is in that state.
            transition = new PrireLin.Infrastructure.Statemachine.Transition(null, stateFatalError);
            transition.Actions.Add(actionSaveTransitionParameters);
            stateexisting_created.Transitions.Add((int)LifetimeManagerSequenceSignals.EnvironmentExtended.Failed, transition);
            transition = new PrireLin.Infrastructure.Statemachine.Transition(null, null);
            transition.Actions.Add(actionIDtm_InitNew_Request);
            // The FDT InitNew request is accepted only while in new_created, not in
            // existing_created.
            statenew_created.Transitions.Add((int)FDTSignals.IDtm.InitNew.Request, transition);
            transition = new PrireLin.Infrastructure.Statemachine.Transition(null, null);
            transition.Actions.Add(actionIDtm_Environment_Request);
            statenew_created.Transitions.Add((int)FDTSignals.IDtm.Environment.Request, transition);
            // Same pattern as existing_created: success goes to Started, failure stores its
            // arguments and goes to FatalError.
            transition = new PrireLin.Infrastructure.Statemachine.Transition(null, stateStarted);
            statenew_created.Transitions.Add((int)LifetimeManagerSequenceSignals.IDtmInitNew.Succeeded, transition);
            transition = new PrireLin.Infrastructure.Statemachine.Transition(null, stateFatalError);
            transition.Actions.Add(actionSaveTransitionParameters);
            statenew_created.Transitions.Add((int)LifetimeManagerSequenceSignals.IDtmInitNew.Failed, transition);
            transition = new PrireLin.Infrastructure.Statemachine.Transition(null, null);
            // Starting the release does not change state; only its outcome does.
            transition.Actions.Add(actionIDtm_PrepareToRelease_Request);
            stateStarted.Transitions.Add((int)FDTSignals.IDtm.PrepareToRelease.Request, transition);
            // Both PrepareToRelease.Succeeded transitions decrement the save counter. The guard
            // chooses between SystemDown, when no save is still running, and
            // WaitForRunningSaveCalls.
            transition = new PrireLin.Infrastructure.Statemachine.Transition(guardSaveCounter_IsNull, stateSystemDown);
            transition.Actions.Add(actionDecrementSaveCounter);
            stateStarted.Transitions.Add((int)LifetimeManagerSequenceSignals.PrepareToRelease.Succeeded, transition);
            // For example, if the NotNull guard reports saves still in flight when release
            // succeeds, the machine moves here to WaitForRunningSaveCalls instead of SystemDown.
            transition = new PrireLin.Infrastructure.Statemachine.Transition(guardSaveCounter_NotNull, stateWaitForRunningSaveCalls);
            transition.Actions.Add(actionDecrementSaveCounter);
            stateStarted.Transitions.Add((int)LifetimeManagerSequenceSignals.PrepareToRelease.Succeeded, transition);
            transition = new PrireLin.Infrastructure.Statemachine.Transition(null, stateFatalError);
            transition.Actions.Add(actionSaveTransitionParameters);
            stateStarted.Transitions.Add((int)LifetimeManagerSequenceSignals.PrepareToRelease.Failed, transition);
            // The save request is issued before the counter is incremented, within the same
            // transition.
            transition = new PrireLin.Infrastructure.Statemachine.Transition(null, null);
            transition.Actions.Add(actionIPersistXXX_Save_Request);
            transition.Actions.Add(actionIncrementSaveCounter);
            stateStarted.Transitions.Add((int)FDTSignals.IPersistXXX.Save.Request, transition);
            // In Started a completed save is unguarded: the counter is decremented and the state
            // stays the same.
            transition = new PrireLin.Infrastructure.Statemachine.Transition(null, null);
            transition.Actions.Add(actionDecrementSaveCounter);
            stateStarted.Transitions.Add((int)LifetimeManagerSequenceSignals.Save.Succeeded, transition);
            transition = new PrireLin.Infrastructure.Statemachine.Transition(null, stateFatalError);
            transition.Actions.Add(actionSaveTransitionParameters);
            stateStarted.Transitions.Add((int)LifetimeManagerSequenceSignals.Save.Failed, transition);
            // Export and prepare-to-delete are forwarded as internal actions with no outcome
            // signals wired here.
            transition = new PrireLin.Infrastructure.Statemachine.Transition(null, null);
            transition.Actions.Add(actionIDtmImportExport_Export_Request);
            stateStarted.Transitions.Add((int)FDTSignals.IDtmImportExport.Export.Request, transition);
            transition = new PrireLin.Infrastructure.Statemachine.Transition(null, null);
            transition.Actions.Add(actionIDtm_PrepareToDelete_Request);
            stateStarted.Transitions.Add((int)FDTSignals.IDtm.PrepareToDelete.Request, transition);
            // Start and Activate are handled at the root with no action, so sub-states do not
            // react to them.
            transition = new PrireLin.Infrastructure.Statemachine.Transition(null, null);
            stateSuperstate.Transitions.Add((int)InternalSignals.Managers.Start, transition);
            transition = new PrireLin.Infrastructure.Statemachine.Transition(null, null);
            stateSuperstate.Transitions.Add((int)InternalSignals.Managers.Activate, transition);
            // Because no sub-state registers Deactivate, Close or ContinueSequenceExecution, these
            // root transitions serve every state, FatalError included.
            transition = new PrireLin.Infrastructure.Statemachine.Transition(null, null);
            transition.Actions.Add(actionRaiseDeactivatedEvent);
            stateSuperstate.Transitions.Add((int)InternalSignals.Managers.Deactivate, transition);
            transition = new PrireLin.Infrastructure.Statemachine.Transition(null, null);
            transition.Actions.Add(actionRaiseReleasedEvent);
            stateSuperstate.Transitions.Add((int)InternalSignals.Managers.Close, transition);
            transition = new PrireLin.Infrastructure.Statemachine.Transition(null, null);
            transition.Actions.Add(actionContinueSequenceExecution);
            stateSuperstate.Transitions.Add((int)InternalSignals.ContinueSequenceExecution, transition);
            // Save requests after shutdown are only enqueued. Their handling depends on the
            // Enqueue implementation.
            transition = new PrireLin.Infrastructure.Statemachine.Transition(null, null);
            transition.Actions.Add(actionEnqueue);
            stateSystemDown.Transitions.Add((int)FDTSignals.IPersistXXX.Save.Request, transition);
            // Load and InitNew both answer the request at once, then go to existing_created or
            // new_created, where the environment and initialisation calls follow.
            transition = new PrireLin.Infrastructure.Statemachine.Transition(null, stateexisting_created);
            transition.Actions.Add(actionRespond);
            stateUp.Transitions.Add((int)InternalSignals.Lifetime.Load.Request, transition);
            transition = new PrireLin.Infrastructure.Statemachine.Transition(null, statenew_created);
            transition.Actions.Add(actionRespond);
            stateUp.Transitions.Add((int)InternalSignals.Lifetime.InitNew.Request, transition);
            // Saves started while waiting are still executed and counted, the same way as in
            // Started, so the wait also covers them.
            transition = new PrireLin.Infrastructure.Statemachine.Transition(null, null);
            transition.Actions.Add(actionIPersistXXX_Save_Request);
            transition.Actions.Add(actionIncrementSaveCounter);
            stateWaitForRunningSaveCalls.Transitions.Add((int)FDTSignals.IPersistXXX.Save.Request, transition);
            // Each completed save decrements the counter. The last one moves the machine to
            // SystemDown; any earlier one keeps it waiting.
            transition = new PrireLin.Infrastructure.Statemachine.Transition(guardSaveCounter_IsNull, stateSystemDown);
            transition.Actions.Add(actionDecrementSaveCounter);
            stateWaitForRunningSaveCalls.Transitions.Add((int)LifetimeManagerSequenceSignals.Save.Succeeded, transition);
            // With a null target the machine stays in WaitForRunningSaveCalls. For example, if the
            // guards report two saves then one, the first Save.Succeeded keeps it here and the
            // second moves it to SystemDown.
            transition = new PrireLin.Infrastructure.Statemachine.Transition(guardSaveCounter_NotNull, null);
            transition.Actions.Add(actionDecrementSaveCounter);
            stateWaitForRunningSaveCalls.Transitions.Add((int)LifetimeManagerSequenceSignals.Save.Succeeded, transition);
            // A failing save ends the wait immediately and goes to FatalError, whatever the
            // counter holds.
            transition = new PrireLin.Infrastructure.Statemachine.Transition(null, stateFatalError);
            transition.Actions.Add(actionSaveTransitionParameters);
            stateWaitForRunningSaveCalls.Transitions.Add((int)LifetimeManagerSequenceSignals.Save.Failed, transition);
        }

        /// <summary>
        /// Builds the nesting: five direct children of Superstate, three of them under NotStarted.
        /// </summary>
        private void InitializeRelationships()
        {
            // Up, new_created and existing_created are sub-states of NotStarted, so signals they
            // do not handle are passed up to NotStarted and then to Superstate.
            stateNotStarted.Substates.Add(stateexisting_created);
            stateSuperstate.Substates.Add(stateFatalError);
            stateNotStarted.Substates.Add(statenew_created);
            stateSuperstate.Substates.Add(stateNotStarted);
            // Started, SystemDown, WaitForRunningSaveCalls and FatalError sit directly under
            // Superstate, so signals they leave unhandled go straight to the root.
            stateSuperstate.Substates.Add(stateStarted);
            stateSuperstate.Substates.Add(stateSystemDown);
            // Adding Up last does not matter, because InitializeInitialStates sets the initial
            // sub-state explicitly.
            stateNotStarted.Substates.Add(stateUp);
            stateSuperstate.Substates.Add(stateWaitForRunningSaveCalls);
        }

        /// <summary>
        /// Sets HistoryType.None on all nine states.
        /// </summary>
        private void InitializeHistoryTypes()
        {
            // No state keeps history, so re-entering a composite state always starts again from
            // its initial sub-state.
            stateexisting_created.HistoryType = PrireLin.Infrastructure.Statemachine.HistoryType.None;
            stateFatalError.HistoryType = PrireLin.Infrastructure.Statemachine.HistoryType.None;
            statenew_created.HistoryType = PrireLin.Infrastructure.Statemachine.HistoryType.None;
            stateNotStarted.HistoryType = PrireLin.Infrastructure.Statemachine.HistoryType.None;
            stateStarted.HistoryType = PrireLin.Infrastructure.Statemachine.HistoryType.None;
            stateSuperstate.HistoryType = PrireLin.Infrastructure.Statemachine.HistoryType.None;
            stateSystemDown.HistoryType = PrireLin.Infrastructure.Statemachine.HistoryType.None;
            stateUp.HistoryType = PrireLin.Infrastructure.Statemachine.HistoryType.None;
            stateWaitForRunningSaveCalls.HistoryType = PrireLin.Infrastructure.Statemachine.HistoryType.None;
        }

        /// <summary>
        /// Only the two composite states need an initial state. Every other state is a leaf.
        /// </summary>
        private void InitializeInitialStates()
        {
            // NotStarted begins in Up, which accepts only the Load or InitNew request.
            stateNotStarted.InitialState = stateUp;
            // Makes Initialize(stateSuperstate) descend into NotStarted, and from there into Up.
            stateSuperstate.InitialState = stateNotStarted;
        }

        /// <summary>
        /// The entry and exit hooks are empty virtual methods; a derived class overrides only the
        /// ones it needs.
        /// </summary>
        protected virtual void EntrySuperstate()
        {
        }
        protected virtual void EntryNotStarted()
        {
        }
        /// <summary>
        /// EntrySuperstate, EntryNotStarted and EntryUp run inside the base constructor, so an
        /// override of them must not rely on fields that the derived constructor sets.
        /// </summary>
        protected virtual void EntryUp()
        {
        }
        protected virtual void Entrynew_created()
        {
        }
        protected virtual void Entryexisting_created()
        {
        }
        /// <summary>
        /// Entered from new_created or existing_created on their Succeeded signals. The internal
        /// transitions in Started do not re-run it.
        /// </summary>
        protected virtual void EntryStarted()
        {
        }
        /// <summary>
        /// Entered only from Started, when PrepareToRelease.Succeeded passes the NotNull guard.
        /// </summary>
        protected virtual void EntryWaitForRunningSaveCalls()
        {
        }
        /// <summary>
        /// Entered from Started or from WaitForRunningSaveCalls when the IsNull guard passes.
        /// </summary>
        protected virtual void EntrySystemDown()
        {
        }
        protected virtual void EntryFatalError()
        {
        }
        protected virtual void ExitSuperstate()
        {
        }
        /// <summary>
        /// Runs when either created state moves to Started or FatalError, after the exit of that
        /// sub-state.
        /// </summary>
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
        /// <summary>
        /// Runs on the moves to SystemDown, WaitForRunningSaveCalls or FatalError. The internal
        /// actions for save, export and delete leave it untouched.
        /// </summary>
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

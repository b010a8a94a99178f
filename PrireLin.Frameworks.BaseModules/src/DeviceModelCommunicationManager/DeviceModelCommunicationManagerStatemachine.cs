/*
 * Builds a hierarchical state machine that decides when a device connection is opened, kept,
 * reconnected or closed. Events about whether communication is desired and allowed drive it,
 * together with the responses to open and close requests. The constructor runs Initialize, which
 * creates twelve State objects and wraps the abstract guard and action methods in delegates. It
 * then wires the transitions between those states, nests the states under Top, sets history and
 * initial states, and finally hands Top to the base PassiveStateMachine. Subclasses supply the
 * connection work as entry and exit handlers and every decision as a guard, while this class holds
 * only the routing table; callers post EventID values through the typed Send methods and read the
 * result through CurrentState.
 */
namespace PrireLin.Frameworks.BaseModules.DeviceModelCommunicationManager
{
    using System;
    using PrireLin.Infrastructure.Statemachine;
    using Trans = PrireLin.Infrastructure.Statemachine.Transition;

    /// <summary>
    /// A concrete manager derives from this class and must implement the seven connection hooks,
    /// the fifteen guards and the two actions declared below.
    /// </summary>
    public abstract class DeviceModelCommunicationManagerStatemachine : PassiveStateMachine
    {
        /// <summary>
        /// Defines the events to send to the state machine.
        /// </summary>
        public enum EventID
        {
            /// <summary>
            /// No state registers a transition for InvalidEvent; Event2String returns its name for
            /// any id outside this enum.
            /// </summary>
            InvalidEvent = 0x0000,

            /// <summary>
            /// These two events name no new value themselves: each state that handles them picks
            /// its target through guards. Whatever those guards read must already reflect the
            /// change by the time the event is processed.
            /// </summary>
            CommDesiredChanged = 0x0001,
            CommAllowedChanged = 0x0002,
            /// <summary>
            /// Only WaitReconnect lists ReconnectTrigger; every other state leaves it to the Ignore
            /// entry registered on Top.
            /// </summary>
            ReconnectTrigger = 0x0003,
            /// <summary>
            /// Only OpenConnection handles OpenConnectionResponse, where eight guarded entries
            /// choose among seven target states.
            /// </summary>
            OpenConnectionResponse = 0x0004,
            /// <summary>
            /// Only CloseConnection handles CloseConnectionResponse, with a four-way guarded split.
            /// </summary>
            CloseConnectionResponse = 0x0005,
            /// <summary>
            /// Both CloseConnection and Online handle ConnectionAbortedNotification, with the same
            /// four-way split as CloseConnectionResponse.
            /// </summary>
            ConnectionAbortedNotification = 0x0006,
            /// <summary>
            /// ProtectConnection is listed only on Online_Unprotected and UnprotectConnection only
            /// on Online_Protected.
            /// </summary>
            ProtectConnection = 0x0007,
            UnprotectConnection = 0x0008,
        }

        /// <summary>
        /// Defines all the valid states.
        /// </summary>
        public enum StateID
        {
            /// <summary>
            /// Uninitialized has no State object; CurrentState and State2String fall back to it for
            /// unknown ids.
            /// </summary>
            Uninitialized = 0x0000,

            /// <summary>
            /// Each name lists its ancestors joined by underscores, matching the nesting built in
            /// InitializeRelationships; for example, Top_CommDesired_Online_Protected is a child of
            /// Top_CommDesired_Online.
            /// </summary>
            Top = 0x0001,
            Top_Idle = 0x0002,
            Top_Idle_CommNotAllowed = 0x0003,
            Top_Idle_CommAllowed = 0x0004,
            Top_CommDesired = 0x0005,
            Top_CommDesired_CommNotAllowed = 0x0006,
            Top_CommDesired_OpenConnection = 0x0007,
            Top_CommDesired_WaitReconnect = 0x0008,
            Top_CommDesired_CloseConnection = 0x0009,
            Top_CommDesired_Online = 0x000A,
            Top_CommDesired_Online_Unprotected = 0x000B,
            Top_CommDesired_Online_Protected = 0x000C,
        }

        /// <summary>
        /// There is one State object for each StateID except Uninitialized. InitializeStates
        /// creates all of them, and they must exist before the later Initialize steps read these
        /// fields.
        /// </summary>
        State stateTop;

        State stateTop_Idle;

        State stateTop_Idle_CommNotAllowed;

        State stateTop_Idle_CommAllowed;

        State stateTop_CommDesired;

        State stateTop_CommDesired_CommNotAllowed;

        State stateTop_CommDesired_OpenConnection;

        State stateTop_CommDesired_WaitReconnect;

        State stateTop_CommDesired_CloseConnection;

        State stateTop_CommDesired_Online;

        State stateTop_CommDesired_Online_Unprotected;

        State stateTop_CommDesired_Online_Protected;

        /// <summary>
        /// These delegate wrappers around the abstract guard methods are built once, so several
        /// transition entries can reference the same handler.
        /// </summary>
        GuardHandler guardCommDesiredANDCommNotAllowed;

        GuardHandler guardCommDesiredANDCommAllowed;

        GuardHandler guardCommAllowed;

        GuardHandler guardCommNotAllowed;

        GuardHandler guardCommNotDesiredANDCommAllowed;

        GuardHandler guardCommNotDesiredANDCommNotAllowed;

        GuardHandler guardOpenConnectionFailANDCommDesiredANDCommNotAllowed;

        GuardHandler guardOpenConnectionFailANDCommDesiredANDCommAllowed;

        GuardHandler guardOpenConnectionFailANDCommNotDesiredANDCommAllowed;

        GuardHandler guardOpenConnectionFailANDCommNotDesiredANDCommNotAllowed;

        GuardHandler guardOpenConnectionSuccessfulANDCommDesiredANDUnprotectedCommunicationDesiredANDCommAllowed;

        GuardHandler guardOpenConnectionSuccessfulANDCommDesiredANDUnprotectedCommunicationDesiredANDCommNotAllowed;

        GuardHandler guardOpenConnectionSuccessfulANDCommDesiredANDProtectedCommunicationDesired;

        GuardHandler guardOpenConnectionSuccessfulANDCommNotDesired;

        GuardHandler guardCommNotDesired;

        /// <summary>
        /// actionIgnore goes on the entries that swallow an event without a target; actionError is
        /// used only for CommDesiredChanged while in Online_Protected.
        /// </summary>
        ActionHandler actionIgnore;

        ActionHandler actionError;

        /// <summary>
        /// Entry handler of the CloseConnection state. That state then waits for
        /// CloseConnectionResponse or ConnectionAbortedNotification and ignores flag changes in the
        /// meantime.
        /// </summary>
        protected abstract void CloseConnection();

        /// <summary>
        /// Entry handler of Online, paired with DisconnectedNotification as Online's exit handler;
        /// both sit on Online rather than on its Protected and Unprotected children.
        /// </summary>
        protected abstract void ConnectedNotification();

        /// <summary>
        /// Entry handler of the OpenConnection state. OpenConnectionResponse is the only event that
        /// state acts on, so this hook's outcome has to come back as that event.
        /// </summary>
        protected abstract void OpenConnection();

        /// <summary>
        /// Entry handler of WaitReconnect; StopReconnect is its exit handler, so each way out of
        /// WaitReconnect (ReconnectTrigger, CommAllowedChanged, CommDesiredChanged) passes through
        /// StopReconnect.
        /// </summary>
        protected abstract void StartReconnect();

        /// <summary>
        /// Entry handler attached to the Idle parent, not to its CommAllowed and CommNotAllowed
        /// children.
        /// </summary>
        protected abstract void IdleEntry();

        protected abstract void DisconnectedNotification();

        protected abstract void StopReconnect();

        /// <summary>
        /// Guards are used in groups on one event of one state, such as the four for
        /// CloseConnectionResponse, and the one that returns true selects the target.
        /// </summary>
        protected abstract bool CommDesiredANDCommNotAllowed(object[] args);

        protected abstract bool CommDesiredANDCommAllowed(object[] args);

        protected abstract bool CommAllowed(object[] args);

        protected abstract bool CommNotAllowed(object[] args);

        protected abstract bool CommNotDesiredANDCommAllowed(object[] args);

        protected abstract bool CommNotDesiredANDCommNotAllowed(object[] args);

        /// <summary>
        /// These four are used only for OpenConnectionResponse in OpenConnection, covering the
        /// failed-open cases.
        /// </summary>
        protected abstract bool OpenConnectionFailANDCommDesiredANDCommNotAllowed(object[] args);

        protected abstract bool OpenConnectionFailANDCommDesiredANDCommAllowed(object[] args);

        protected abstract bool OpenConnectionFailANDCommNotDesiredANDCommAllowed(object[] args);

        protected abstract bool OpenConnectionFailANDCommNotDesiredANDCommNotAllowed(object[] args);

        /// <summary>
        /// These four cover the successful-open cases. The ProtectedCommunicationDesired variant
        /// has no allowed condition, which matches Online_Protected ignoring CommAllowedChanged.
        /// </summary>
        protected abstract bool OpenConnectionSuccessfulANDCommDesiredANDUnprotectedCommunicationDesiredANDCommAllowed(object[] args);

        protected abstract bool OpenConnectionSuccessfulANDCommDesiredANDUnprotectedCommunicationDesiredANDCommNotAllowed(object[] args);

        protected abstract bool OpenConnectionSuccessfulANDCommDesiredANDProtectedCommunicationDesired(object[] args);

        protected abstract bool OpenConnectionSuccessfulANDCommNotDesired(object[] args);

        /// <summary>
        /// Used only by Online for CommDesiredChanged; the allowed flag does not matter there
        /// because the only target is CloseConnection.
        /// </summary>
        protected abstract bool CommNotDesired(object[] args);

        /// <summary>
        /// Ignore is the action of the swallowing entries; Error is the action of
        /// CommDesiredChanged in Online_Protected.
        /// </summary>
        protected abstract void Ignore(object[] args);

        protected abstract void Error(object[] args);

        /// <summary>
        /// Initialize is virtual and called here, so an override in a subclass runs before that
        /// subclass's own constructor body.
        /// </summary>
        protected DeviceModelCommunicationManagerStatemachine()
        {
            this.Initialize();
        }

        /// <summary>
        /// Maps the base's integer state id back to StateID; for example 0x000A gives
        /// Top_CommDesired_Online, and any id not in the enum gives Uninitialized.
        /// </summary>
        public DeviceModelCommunicationManagerStatemachine.StateID CurrentState
        {
            get
            {
                if (Enum.IsDefined(typeof(DeviceModelCommunicationManagerStatemachine.StateID), this.CurrentStateID))
                    return (DeviceModelCommunicationManagerStatemachine.StateID)this.CurrentStateID;

                return DeviceModelCommunicationManagerStatemachine.StateID.Uninitialized;
            }
        }

        /// <summary>
        /// The order matters because each Trans, Substates entry and InitialState stores the field
        /// value at the time it is set. Building transitions before states or guards would store
        /// nulls, and Top is handed to the base only after the tree is complete.
        /// </summary>
        public virtual void Initialize()
        {
            this.InitializeStates();
            this.InitializeGuards();
            this.InitializeActions();
            this.InitializeTransitions();
            this.InitializeRelationships();
            this.InitializeHistoryTypes();
            this.InitializeInitialStates();
            this.Initialize(this.stateTop);
        }

        /// <summary>
        /// States without their own hooks get the base's _emptyEntryHandler and _emptyExitHandler,
        /// so only Idle, OpenConnection, WaitReconnect, CloseConnection and Online run subclass
        /// code on entry or exit.
        /// </summary>
        private void InitializeStates()
        {
            this.stateTop = new State((int)DeviceModelCommunicationManagerStatemachine.StateID.Top, this._emptyEntryHandler, this._emptyExitHandler);
            this.stateTop_Idle = new State((int)DeviceModelCommunicationManagerStatemachine.StateID.Top_Idle, new EntryHandler(this.IdleEntry), this._emptyExitHandler);
            this.stateTop_Idle_CommNotAllowed = new State((int)DeviceModelCommunicationManagerStatemachine.StateID.Top_Idle_CommNotAllowed, this._emptyEntryHandler, this._emptyExitHandler);
            this.stateTop_Idle_CommAllowed = new State((int)DeviceModelCommunicationManagerStatemachine.StateID.Top_Idle_CommAllowed, this._emptyEntryHandler, this._emptyExitHandler);
            this.stateTop_CommDesired = new State((int)DeviceModelCommunicationManagerStatemachine.StateID.Top_CommDesired, this._emptyEntryHandler, this._emptyExitHandler);
            this.stateTop_CommDesired_CommNotAllowed = new State((int)DeviceModelCommunicationManagerStatemachine.StateID.Top_CommDesired_CommNotAllowed, this._emptyEntryHandler, this._emptyExitHandler);
            this.stateTop_CommDesired_OpenConnection = new State((int)DeviceModelCommunicationManagerStatemachine.StateID.Top_CommDesired_OpenConnection, new EntryHandler(this.OpenConnection), this._emptyExitHandler);
            this.stateTop_CommDesired_WaitReconnect = new State((int)DeviceModelCommunicationManagerStatemachine.StateID.Top_CommDesired_WaitReconnect, new EntryHandler(this.StartReconnect), new ExitHandler(this.StopReconnect));
            this.stateTop_CommDesired_CloseConnection = new State((int)DeviceModelCommunicationManagerStatemachine.StateID.Top_CommDesired_CloseConnection, new EntryHandler(this.CloseConnection), this._emptyExitHandler);
            this.stateTop_CommDesired_Online = new State((int)DeviceModelCommunicationManagerStatemachine.StateID.Top_CommDesired_Online, new EntryHandler(this.ConnectedNotification), new ExitHandler(this.DisconnectedNotification));
            this.stateTop_CommDesired_Online_Unprotected = new State((int)DeviceModelCommunicationManagerStatemachine.StateID.Top_CommDesired_Online_Unprotected, this._emptyEntryHandler, this._emptyExitHandler);
            this.stateTop_CommDesired_Online_Protected = new State((int)DeviceModelCommunicationManagerStatemachine.StateID.Top_CommDesired_Online_Protected, this._emptyEntryHandler, this._emptyExitHandler);
        }

        /// <summary>
        /// Each guard field wraps the abstract method of the same name; the transition table below
        /// refers only to these fields.
        /// </summary>
        private void InitializeGuards()
        {
            this.guardCommDesiredANDCommNotAllowed = new GuardHandler(this.CommDesiredANDCommNotAllowed);
            this.guardCommDesiredANDCommAllowed = new GuardHandler(this.CommDesiredANDCommAllowed);
            this.guardCommAllowed = new GuardHandler(this.CommAllowed);
            this.guardCommNotAllowed = new GuardHandler(this.CommNotAllowed);
            this.guardCommNotDesiredANDCommAllowed = new GuardHandler(this.CommNotDesiredANDCommAllowed);
            this.guardCommNotDesiredANDCommNotAllowed = new GuardHandler(this.CommNotDesiredANDCommNotAllowed);
            this.guardOpenConnectionFailANDCommDesiredANDCommNotAllowed = new GuardHandler(this.OpenConnectionFailANDCommDesiredANDCommNotAllowed);
            this.guardOpenConnectionFailANDCommDesiredANDCommAllowed = new GuardHandler(this.OpenConnectionFailANDCommDesiredANDCommAllowed);
            this.guardOpenConnectionFailANDCommNotDesiredANDCommAllowed = new GuardHandler(this.OpenConnectionFailANDCommNotDesiredANDCommAllowed);
            this.guardOpenConnectionFailANDCommNotDesiredANDCommNotAllowed = new GuardHandler(this.OpenConnectionFailANDCommNotDesiredANDCommNotAllowed);
            this.guardOpenConnectionSuccessfulANDCommDesiredANDUnprotectedCommunicationDesiredANDCommAllowed = new GuardHandler(this.OpenConnectionSuccessfulANDCommDesiredANDUnprotectedCommunicationDesiredANDCommAllowed);
            this.guardOpenConnectionSuccessfulANDCommDesiredANDUnprotectedCommunicationDesiredANDCommNotAllowed = new GuardHandler(this.OpenConnectionSuccessfulANDCommDesiredANDUnprotectedCommunicationDesiredANDCommNotAllowed);
            this.guardOpenConnectionSuccessfulANDCommDesiredANDProtectedCommunicationDesired = new GuardHandler(this.OpenConnectionSuccessfulANDCommDesiredANDProtectedCommunicationDesired);
            this.guardOpenConnectionSuccessfulANDCommNotDesired = new GuardHandler(this.OpenConnectionSuccessfulANDCommNotDesired);
            this.guardCommNotDesired = new GuardHandler(this.CommNotDesired);
        }

        private void InitializeActions()
        {
            this.actionIgnore = new ActionHandler(this.Ignore);
            this.actionError = new ActionHandler(this.Error);
        }

        /// <summary>
        /// Each Add pairs an event id with a Trans(guard, target), and one state may receive
        /// several entries for the same event, each with a different guard. An entry with no guard
        /// and no target carries only an action.
        /// </summary>
        private void InitializeTransitions()
        {
            Trans transition;

            // Top is the ancestor of every other state, so these three Ignore entries sit above
            // all substates that list the same events.
            transition = new Trans(null, null);
            transition.Actions.Add(this.actionIgnore);

            this.stateTop.Transitions.Add((int)DeviceModelCommunicationManagerStatemachine.EventID.CommDesiredChanged, transition);

            transition = new Trans(null, null);
            transition.Actions.Add(this.actionIgnore);

            this.stateTop.Transitions.Add((int)DeviceModelCommunicationManagerStatemachine.EventID.CommAllowedChanged, transition);

            transition = new Trans(null, null);
            transition.Actions.Add(this.actionIgnore);

            this.stateTop.Transitions.Add((int)DeviceModelCommunicationManagerStatemachine.EventID.ReconnectTrigger, transition);

            // While closing, flag changes are ignored and only read later by the guards on the
            // response. For example, if communication is allowed again during the close and
            // CloseConnectionResponse arrives with desired and allowed both true, the machine goes
            // to WaitReconnect and then, on ReconnectTrigger, to OpenConnection.
            transition = new Trans(null, null);
            transition.Actions.Add(this.actionIgnore);

            this.stateTop_CommDesired_CloseConnection.Transitions.Add((int)DeviceModelCommunicationManagerStatemachine.EventID.CommAllowedChanged, transition);

            transition = new Trans(null, null);
            transition.Actions.Add(this.actionIgnore);

            this.stateTop_CommDesired_CloseConnection.Transitions.Add((int)DeviceModelCommunicationManagerStatemachine.EventID.CommDesiredChanged, transition);

            // These four entries cover the desired and allowed combinations by name: still desired
            // goes to CommDesired_CommNotAllowed or WaitReconnect, and no longer desired goes to
            // the matching Idle child.
            transition = new Trans(this.guardCommDesiredANDCommNotAllowed, this.stateTop_CommDesired_CommNotAllowed);

            this.stateTop_CommDesired_CloseConnection.Transitions.Add((int)DeviceModelCommunicationManagerStatemachine.EventID.CloseConnectionResponse, transition);

            transition = new Trans(this.guardCommDesiredANDCommAllowed, this.stateTop_CommDesired_WaitReconnect);

            this.stateTop_CommDesired_CloseConnection.Transitions.Add((int)DeviceModelCommunicationManagerStatemachine.EventID.CloseConnectionResponse, transition);

            transition = new Trans(this.guardCommDesiredANDCommNotAllowed, this.stateTop_CommDesired_CommNotAllowed);

            this.stateTop_CommDesired_CloseConnection.Transitions.Add((int)DeviceModelCommunicationManagerStatemachine.EventID.ConnectionAbortedNotification, transition);

            transition = new Trans(this.guardCommDesiredANDCommAllowed, this.stateTop_CommDesired_WaitReconnect);

            this.stateTop_CommDesired_CloseConnection.Transitions.Add((int)DeviceModelCommunicationManagerStatemachine.EventID.ConnectionAbortedNotification, transition);

            transition = new Trans(this.guardCommNotDesiredANDCommAllowed, this.stateTop_Idle_CommAllowed);

            this.stateTop_CommDesired_CloseConnection.Transitions.Add((int)DeviceModelCommunicationManagerStatemachine.EventID.CloseConnectionResponse, transition);

            transition = new Trans(this.guardCommNotDesiredANDCommNotAllowed, this.stateTop_Idle_CommNotAllowed);

            this.stateTop_CommDesired_CloseConnection.Transitions.Add((int)DeviceModelCommunicationManagerStatemachine.EventID.CloseConnectionResponse, transition);

            transition = new Trans(this.guardCommNotDesiredANDCommAllowed, this.stateTop_Idle_CommAllowed);

            this.stateTop_CommDesired_CloseConnection.Transitions.Add((int)DeviceModelCommunicationManagerStatemachine.EventID.ConnectionAbortedNotification, transition);

            transition = new Trans(this.guardCommNotDesiredANDCommNotAllowed, this.stateTop_Idle_CommNotAllowed);

            this.stateTop_CommDesired_CloseConnection.Transitions.Add((int)DeviceModelCommunicationManagerStatemachine.EventID.ConnectionAbortedNotification, transition);

            // While communication is wanted but not allowed, a CommAllowedChanged that passes
            // CommAllowed goes straight to OpenConnection; losing desire goes back to the matching
            // Idle child.
            transition = new Trans(this.guardCommAllowed, this.stateTop_CommDesired_OpenConnection);

            this.stateTop_CommDesired_CommNotAllowed.Transitions.Add((int)DeviceModelCommunicationManagerStatemachine.EventID.CommAllowedChanged, transition);

            transition = new Trans(this.guardCommNotDesiredANDCommAllowed, this.stateTop_Idle_CommAllowed);

            this.stateTop_CommDesired_CommNotAllowed.Transitions.Add((int)DeviceModelCommunicationManagerStatemachine.EventID.CommDesiredChanged, transition);

            transition = new Trans(this.guardCommNotDesiredANDCommNotAllowed, this.stateTop_Idle_CommNotAllowed);

            this.stateTop_CommDesired_CommNotAllowed.Transitions.Add((int)DeviceModelCommunicationManagerStatemachine.EventID.CommDesiredChanged, transition);

            // Leaving Online for CloseConnection on loss of permission or desire exits Online, so
            // DisconnectedNotification runs before CloseConnection's entry hook.
            transition = new Trans(this.guardCommNotAllowed, this.stateTop_CommDesired_CloseConnection);

            this.stateTop_CommDesired_Online.Transitions.Add((int)DeviceModelCommunicationManagerStatemachine.EventID.CommAllowedChanged, transition);

            transition = new Trans(this.guardCommNotDesired, this.stateTop_CommDesired_CloseConnection);

            this.stateTop_CommDesired_Online.Transitions.Add((int)DeviceModelCommunicationManagerStatemachine.EventID.CommDesiredChanged, transition);

            // An aborted connection skips CloseConnection and uses the same four-way split as a
            // finished close.
            transition = new Trans(this.guardCommDesiredANDCommNotAllowed, this.stateTop_CommDesired_CommNotAllowed);

            this.stateTop_CommDesired_Online.Transitions.Add((int)DeviceModelCommunicationManagerStatemachine.EventID.ConnectionAbortedNotification, transition);

            transition = new Trans(this.guardCommDesiredANDCommAllowed, this.stateTop_CommDesired_WaitReconnect);

            this.stateTop_CommDesired_Online.Transitions.Add((int)DeviceModelCommunicationManagerStatemachine.EventID.ConnectionAbortedNotification, transition);

            transition = new Trans(this.guardCommNotDesiredANDCommAllowed, this.stateTop_Idle_CommAllowed);

            this.stateTop_CommDesired_Online.Transitions.Add((int)DeviceModelCommunicationManagerStatemachine.EventID.ConnectionAbortedNotification, transition);

            transition = new Trans(this.guardCommNotDesiredANDCommNotAllowed, this.stateTop_Idle_CommNotAllowed);

            this.stateTop_CommDesired_Online.Transitions.Add((int)DeviceModelCommunicationManagerStatemachine.EventID.ConnectionAbortedNotification, transition);

            // Once protected, a CommAllowedChanged is swallowed here; the allowed flag is checked
            // again only when UnprotectConnection arrives.
            transition = new Trans(null, null);
            transition.Actions.Add(this.actionIgnore);

            this.stateTop_CommDesired_Online_Protected.Transitions.Add((int)DeviceModelCommunicationManagerStatemachine.EventID.CommAllowedChanged, transition);

            // A change of the desired flag while protected triggers the Error action and leaves
            // the state unchanged.
            transition = new Trans(null, null);
            transition.Actions.Add(this.actionError);

            this.stateTop_CommDesired_Online_Protected.Transitions.Add((int)DeviceModelCommunicationManagerStatemachine.EventID.CommDesiredChanged, transition);

            // Unprotecting either continues as Online_Unprotected or, if communication is no
            // longer allowed, goes to CloseConnection.
            transition = new Trans(this.guardCommAllowed, this.stateTop_CommDesired_Online_Unprotected);

            this.stateTop_CommDesired_Online_Protected.Transitions.Add((int)DeviceModelCommunicationManagerStatemachine.EventID.UnprotectConnection, transition);

            transition = new Trans(this.guardCommNotAllowed, this.stateTop_CommDesired_CloseConnection);

            this.stateTop_CommDesired_Online_Protected.Transitions.Add((int)DeviceModelCommunicationManagerStatemachine.EventID.UnprotectConnection, transition);

            // Protecting needs no guard: Online_Unprotected always moves to Online_Protected on
            // ProtectConnection.
            transition = new Trans(null, this.stateTop_CommDesired_Online_Protected);

            this.stateTop_CommDesired_Online_Unprotected.Transitions.Add((int)DeviceModelCommunicationManagerStatemachine.EventID.ProtectConnection, transition);

            // While an open is pending, flag changes are swallowed; the OpenConnectionResponse
            // guards read the flags as they are when the response arrives.
            transition = new Trans(null, null);
            transition.Actions.Add(this.actionIgnore);

            this.stateTop_CommDesired_OpenConnection.Transitions.Add((int)DeviceModelCommunicationManagerStatemachine.EventID.CommAllowedChanged, transition);

            transition = new Trans(null, null);
            transition.Actions.Add(this.actionIgnore);

            this.stateTop_CommDesired_OpenConnection.Transitions.Add((int)DeviceModelCommunicationManagerStatemachine.EventID.CommDesiredChanged, transition);

            // On a failed open: still desired goes to CommDesired_CommNotAllowed or WaitReconnect
            // depending on permission, and no longer desired goes to the matching Idle child.
            transition = new Trans(this.guardOpenConnectionFailANDCommDesiredANDCommNotAllowed, this.stateTop_CommDesired_CommNotAllowed);

            this.stateTop_CommDesired_OpenConnection.Transitions.Add((int)DeviceModelCommunicationManagerStatemachine.EventID.OpenConnectionResponse, transition);

            transition = new Trans(this.guardOpenConnectionFailANDCommDesiredANDCommAllowed, this.stateTop_CommDesired_WaitReconnect);

            this.stateTop_CommDesired_OpenConnection.Transitions.Add((int)DeviceModelCommunicationManagerStatemachine.EventID.OpenConnectionResponse, transition);

            transition = new Trans(this.guardOpenConnectionFailANDCommNotDesiredANDCommAllowed, this.stateTop_Idle_CommAllowed);

            this.stateTop_CommDesired_OpenConnection.Transitions.Add((int)DeviceModelCommunicationManagerStatemachine.EventID.OpenConnectionResponse, transition);

            transition = new Trans(this.guardOpenConnectionFailANDCommNotDesiredANDCommNotAllowed, this.stateTop_Idle_CommNotAllowed);

            this.stateTop_CommDesired_OpenConnection.Transitions.Add((int)DeviceModelCommunicationManagerStatemachine.EventID.OpenConnectionResponse, transition);

            // On a successful open: unprotected and allowed goes to Online_Unprotected,
            // unprotected but not allowed closes again, protected goes to Online_Protected
            // regardless of permission, and no longer desired closes.
            transition = new Trans(this.guardOpenConnectionSuccessfulANDCommDesiredANDUnprotectedCommunicationDesiredANDCommAllowed, this.stateTop_CommDesired_Online_Unprotected);

            this.stateTop_CommDesired_OpenConnection.Transitions.Add((int)DeviceModelCommunicationManagerStatemachine.EventID.OpenConnectionResponse, transition);

            transition = new Trans(this.guardOpenConnectionSuccessfulANDCommDesiredANDUnprotectedCommunicationDesiredANDCommNotAllowed, this.stateTop_CommDesired_CloseConnection);

            this.stateTop_CommDesired_OpenConnection.Transitions.Add((int)DeviceModelCommunicationManagerStatemachine.EventID.OpenConnectionResponse, transition);

            transition = new Trans(this.guardOpenConnectionSuccessfulANDCommDesiredANDProtectedCommunicationDesired, this.stateTop_CommDesired_Online_Protected);

            this.stateTop_CommDesired_OpenConnection.Transitions.Add((int)DeviceModelCommunicationManagerStatemachine.EventID.OpenConnectionResponse, transition);

            transition = new Trans(this.guardOpenConnectionSuccessfulANDCommNotDesired, this.stateTop_CommDesired_CloseConnection);

            this.stateTop_CommDesired_OpenConnection.Transitions.Add((int)DeviceModelCommunicationManagerStatemachine.EventID.OpenConnectionResponse, transition);

            // ReconnectTrigger re-enters OpenConnection without a guard; leaving WaitReconnect
            // runs StopReconnect and entering OpenConnection runs the OpenConnection hook.
            transition = new Trans(null, this.stateTop_CommDesired_OpenConnection);

            this.stateTop_CommDesired_WaitReconnect.Transitions.Add((int)DeviceModelCommunicationManagerStatemachine.EventID.ReconnectTrigger, transition);

            transition = new Trans(this.guardCommNotAllowed, this.stateTop_CommDesired_CommNotAllowed);

            this.stateTop_CommDesired_WaitReconnect.Transitions.Add((int)DeviceModelCommunicationManagerStatemachine.EventID.CommAllowedChanged, transition);

            transition = new Trans(this.guardCommNotDesiredANDCommAllowed, this.stateTop_Idle_CommAllowed);

            this.stateTop_CommDesired_WaitReconnect.Transitions.Add((int)DeviceModelCommunicationManagerStatemachine.EventID.CommDesiredChanged, transition);

            transition = new Trans(this.guardCommNotDesiredANDCommNotAllowed, this.stateTop_Idle_CommNotAllowed);

            this.stateTop_CommDesired_WaitReconnect.Transitions.Add((int)DeviceModelCommunicationManagerStatemachine.EventID.CommDesiredChanged, transition);

            // These entries sit on the Idle parent, so they serve whichever Idle child is active.
            // Desired and allowed goes straight to OpenConnection; desired but not allowed goes to
            // CommDesired_CommNotAllowed.
            transition = new Trans(this.guardCommDesiredANDCommNotAllowed, this.stateTop_CommDesired_CommNotAllowed);

            this.stateTop_Idle.Transitions.Add((int)DeviceModelCommunicationManagerStatemachine.EventID.CommDesiredChanged, transition);

            transition = new Trans(this.guardCommDesiredANDCommAllowed, this.stateTop_CommDesired_OpenConnection);

            this.stateTop_Idle.Transitions.Add((int)DeviceModelCommunicationManagerStatemachine.EventID.CommDesiredChanged, transition);

            // The two Idle children only track the allowed flag, so that the Idle side reflects
            // permission before communication is desired.
            transition = new Trans(this.guardCommNotAllowed, this.stateTop_Idle_CommNotAllowed);

            this.stateTop_Idle_CommAllowed.Transitions.Add((int)DeviceModelCommunicationManagerStatemachine.EventID.CommAllowedChanged, transition);

            transition = new Trans(this.guardCommAllowed, this.stateTop_Idle_CommAllowed);

            this.stateTop_Idle_CommNotAllowed.Transitions.Add((int)DeviceModelCommunicationManagerStatemachine.EventID.CommAllowedChanged, transition);

        }

        /// <summary>
        /// Every substate is added to exactly one parent, giving Top two children: CommDesired,
        /// with five children of which Online has two, and Idle, with two.
        /// </summary>
        private void InitializeRelationships()
        {
            this.stateTop.Substates.Add(this.stateTop_CommDesired);

            this.stateTop_CommDesired.Substates.Add(this.stateTop_CommDesired_CloseConnection);

            this.stateTop_CommDesired.Substates.Add(this.stateTop_CommDesired_CommNotAllowed);

            this.stateTop_CommDesired.Substates.Add(this.stateTop_CommDesired_Online);

            this.stateTop_CommDesired_Online.Substates.Add(this.stateTop_CommDesired_Online_Protected);

            this.stateTop_CommDesired_Online.Substates.Add(this.stateTop_CommDesired_Online_Unprotected);

            this.stateTop_CommDesired.Substates.Add(this.stateTop_CommDesired_OpenConnection);

            this.stateTop_CommDesired.Substates.Add(this.stateTop_CommDesired_WaitReconnect);

            this.stateTop.Substates.Add(this.stateTop_Idle);

            this.stateTop_Idle.Substates.Add(this.stateTop_Idle_CommAllowed);

            this.stateTop_Idle.Substates.Add(this.stateTop_Idle_CommNotAllowed);

        }

        /// <summary>
        /// With HistoryType.None on every state, no composite state is configured to remember its
        /// last active substate.
        /// </summary>
        private void InitializeHistoryTypes()
        {
            this.stateTop.HistoryType = HistoryType.None;

            this.stateTop_CommDesired.HistoryType = HistoryType.None;

            this.stateTop_CommDesired_CloseConnection.HistoryType = HistoryType.None;

            this.stateTop_CommDesired_CommNotAllowed.HistoryType = HistoryType.None;

            this.stateTop_CommDesired_Online.HistoryType = HistoryType.None;

            this.stateTop_CommDesired_Online_Protected.HistoryType = HistoryType.None;

            this.stateTop_CommDesired_Online_Unprotected.HistoryType = HistoryType.None;

            this.stateTop_CommDesired_OpenConnection.HistoryType = HistoryType.None;

            this.stateTop_CommDesired_WaitReconnect.HistoryType = HistoryType.None;

            this.stateTop_Idle.HistoryType = HistoryType.None;

            this.stateTop_Idle_CommAllowed.HistoryType = HistoryType.None;

            this.stateTop_Idle_CommNotAllowed.HistoryType = HistoryType.None;

        }

        /// <summary>
        /// Startup descends Top to Idle to Idle_CommNotAllowed, so the machine treats communication
        /// as not allowed until a CommAllowedChanged passes the CommAllowed guard.
        /// </summary>
        private void InitializeInitialStates()
        {
            this.stateTop.InitialState = this.stateTop_Idle;

            this.stateTop_CommDesired.InitialState = this.stateTop_CommDesired_CommNotAllowed;

            this.stateTop_CommDesired_Online.InitialState = this.stateTop_CommDesired_Online_Unprotected;

            this.stateTop_Idle.InitialState = this.stateTop_Idle_CommNotAllowed;
        }

        /// <summary>
        /// Turns a raw event id into its enum name for the base class; for example 0x0004 gives
        /// "OpenConnectionResponse", and an id such as 0x0009 that is not in EventID gives
        /// "InvalidEvent".
        /// </summary>
        protected override string Event2String(int eventId)
        {
            if (Enum.IsDefined(typeof(DeviceModelCommunicationManagerStatemachine.EventID), eventId))
                return ((DeviceModelCommunicationManagerStatemachine.EventID)eventId).ToString();

            return DeviceModelCommunicationManagerStatemachine.EventID.InvalidEvent.ToString();
        }

        /// <summary>
        /// Same mapping for state ids, falling back to "Uninitialized" for ids outside StateID.
        /// </summary>
        protected override string State2String(int stateId)
        {
            if (Enum.IsDefined(typeof(DeviceModelCommunicationManagerStatemachine.StateID), stateId))
                return ((DeviceModelCommunicationManagerStatemachine.StateID)stateId).ToString();

            return DeviceModelCommunicationManagerStatemachine.StateID.Uninitialized.ToString();
        }

        /// <summary>
        /// Each typed wrapper casts the enum to int and forwards args unchanged to the base
        /// overload of the same name, so queueing and execution follow the base class's rules.
        /// </summary>
        public void Send(DeviceModelCommunicationManagerStatemachine.EventID eventID, params object[] args)
        {
            this.Send((int)eventID, args);
        }

        /// <summary>
        /// Forwards to the base's integer SendPriority with the same args.
        /// </summary>
        public void SendPriority(DeviceModelCommunicationManagerStatemachine.EventID eventID, params object[] args)
        {
            this.SendPriority((int)eventID, args);
        }

        /// <summary>
        /// Uses base. explicitly to reach the integer overload of SendAndExecute.
        /// </summary>
        public void SendAndExecute(DeviceModelCommunicationManagerStatemachine.EventID eventID, params object[] args)
        {
            base.SendAndExecute((int)eventID, args);
        }

        /// <summary>
        /// Uses base. explicitly to reach the integer overload of SendPriorityAndExecute.
        /// </summary>
        public void SendPriorityAndExecute(DeviceModelCommunicationManagerStatemachine.EventID eventID, params object[] args)
        {
            base.SendPriorityAndExecute((int)eventID, args);
        }
    }
}

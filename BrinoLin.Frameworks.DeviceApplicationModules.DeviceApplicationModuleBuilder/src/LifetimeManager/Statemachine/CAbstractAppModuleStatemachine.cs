/*
 * Defines the lifetime state machine of an application module on top of PassiveStateMachine. The
 * constructor builds a fixed hierarchy: expected holds created, connected, available, unavailable
 * and released, available holds initializing, configurable and running, running holds inactive and
 * active, and error sits outside them all. It then wires each transition to one of the abstract
 * Action methods a concrete subclass must supply, and starts the machine in created. Callers drive
 * it through SendAndExecute, which turns an event the current state cannot handle into a
 * SetErrorState event. IsInState and ContextInfo let callers query the current position.
 */
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Infrastructure.Logging;
using PrireLin.Infrastructure.Exceptions;
using PrireLin.Infrastructure.Statemachine;
using System;
using System.Runtime.CompilerServices;

namespace BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.LifetimeManager.Statemachine
{
    /// <summary>
    /// abstract class with all definitions, the project CAppModuleStatemachine uses
    /// this class are the handlers for a state machine. In this case there is a passive machine
    /// </summary>
    public abstract class CAbstractAppModuleStatemachine :
        PassiveStateMachine,
        IInstanceInfo
    {
        #region EventId
        /// <summary>
        /// Integer event ids used both as transition keys in the constructor and as the eventId
        /// argument of SendAndExecute; the struct only groups the constants.
        /// </summary>
        public struct EventId
        {
            public const int ActivateRequest = 1;
            public const int DeactivateRequest = 2;
            public const int GetServiceRequest = 3;
            public const int ReleaseServiceRequest = 4;
            public const int ReleasePortsRequest = 5;
            public const int ReleaseRequest = 6;
            public const int Start = 7;
            public const int StopRequest = 8;
            /// <summary>
            /// fail and success are handled only by initializing, where they pick between going
            /// back to created or on to configurable.
            /// </summary>
            public const int fail = 9;
            public const int success = 10;
            public const int InitializeRequest = 11;
            public const int SetPersistentDataRequest = 12;
            public const int SetDefaultDataRequest = 13;
            public const int GetPersistentDataRequest = 14;
            /// <summary>
            /// Besides outside callers, SendAndExecute sends this event itself when another event
            /// is rejected in the current state.
            /// </summary>
            public const int SetErrorState = 15;
            public const int InitializeModuleRequest = 16;
            public const int OpenPortRequest = 17;
            public const int OpenControlPortRequest = 18;
            public const int ClosePortRequest = 19;

            /// <summary>
            /// Maps an event id to its name for logging and error text, e.g. ToString(9) gives
            /// "fail".
            /// </summary>
            public static string ToString(int id)
            {
                string s = string.Empty;

                switch (id)
                {
                    case (EventId.ActivateRequest): s = "ActivateRequest"; break;
                    case (EventId.DeactivateRequest): s = "DeactivateRequest"; break;
                    case (EventId.GetServiceRequest): s = "GetServiceRequest"; break;
                    case (EventId.ReleaseServiceRequest): s = "ReleaseServiceRequest"; break;
                    case (EventId.ReleasePortsRequest): s = "ReleasePortsRequest"; break;
                    case (EventId.ReleaseRequest): s = "ReleaseRequest"; break;
                    case (EventId.Start): s = "Start"; break;
                    case (EventId.StopRequest): s = "StopRequest"; break;
                    case (EventId.fail): s = "fail"; break;
                    case (EventId.success): s = "success"; break;
                    case (EventId.InitializeRequest): s = "InitializeRequest"; break;
                    case (EventId.SetPersistentDataRequest): s = "SetPersistentDataRequest"; break;
                    case (EventId.SetDefaultDataRequest): s = "SetDefaultDataRequest"; break;
                    case (EventId.GetPersistentDataRequest): s = "GetPersistentDataRequest"; break;
                    case (EventId.SetErrorState): s = "SetErrorState"; break;
                    case (EventId.InitializeModuleRequest): s = "InitializeModuleRequest"; break;
                    case (EventId.OpenPortRequest): s = "OpenPortRequest"; break;
                    case (EventId.OpenControlPortRequest): s = "OpenControlPortRequest"; break;
                    case (EventId.ClosePortRequest): s = "ClosePortRequest"; break;

                    // An id outside 1..19 reports a contract failure; if DbC.Fail returns, the
                    // result is the empty string.
                    default: DbC.Fail(typeof(CAbstractAppModuleStatemachine),
                                            "attempt to get string from invalid EventId:" + id);
                        break;
                }

                return s;
            }
        }

        #endregion EventId
        #region StateId
        /// <summary>
        /// State ids used for the State objects built in the constructor and tested by IsInState.
        /// </summary>
        public struct StateId
        {
            /// <summary>
            /// Numbering starts at 2, so CurrentStateID 0 never matches a state; ContextInfo relies
            /// on that to detect a machine that is not set up.
            /// </summary>
            public const int expected = 2;
            public const int created = 3;
            public const int connected = 4;
            public const int available = 5;
            public const int initializing = 6;
            public const int configurable = 7;
            public const int running = 8;
            public const int inactive = 9;
            public const int active = 10;
            public const int unavailable = 11;
            public const int released = 12;
            public const int error = 13;
            // the names the device application server uses
            public const int Created = created;
            public const int Connected = connected;
            public const int Available = available;
            public const int Configurable = configurable;
            public const int Running = running;
            public const int Inactive = inactive;
            public const int Active = active;
            public const int Unavailable = unavailable;
            public const int Released = released;
            // a state of the server's copy of this machine in another version; no state here has it
            public const int Postinactive = 14;

            /// <summary>
            /// Only the lowercase names appear because the capitalised aliases share their values
            /// and C# case labels cannot repeat, so ToString(StateId.Created) also gives "created".
            /// </summary>
            public static string ToString(int id)
            {
                string s = string.Empty;

                switch (id)
                {
                    case (StateId.expected): s = "expected"; break;
                    case (StateId.created): s = "created"; break;
                    case (StateId.connected): s = "connected"; break;
                    case (StateId.available): s = "available"; break;
                    case (StateId.initializing): s = "initializing"; break;
                    case (StateId.configurable): s = "configurable"; break;
                    case (StateId.running): s = "running"; break;
                    case (StateId.inactive): s = "inactive"; break;
                    case (StateId.active): s = "active"; break;
                    case (StateId.unavailable): s = "unavailable"; break;
                    case (StateId.released): s = "released"; break;
                    case (StateId.error): s = "error"; break;
                    // Postinactive (14), 0 and any other unknown id land here and yield the empty
                    // string if DbC.Fail returns.
                    default: DbC.Fail(typeof(CAbstractAppModuleStatemachine),
                                            "attempt to get string from invalid StateId " + id);
                        break;
                }

                return s;
            }
        }

        #endregion StateId

        //Initializes a new insance of the CAppModuleStatemachine wiith the initial state
        //created
        protected CAbstractAppModuleStatemachine()
        {
            try
            {
                // One State per id except Postinactive; all must exist before the hierarchy and
                // transitions below can refer to them.
                States = new sStates();
                States.expected = new State(StateId.expected);
                States.created = new State(StateId.created);
                States.connected = new State(StateId.connected);
                States.available = new State(StateId.available);
                States.initializing = new State(StateId.initializing);
                States.configurable = new State(StateId.configurable);
                States.running = new State(StateId.running);
                States.inactive = new State(StateId.inactive);
                States.active = new State(StateId.active);
                States.unavailable = new State(StateId.unavailable);
                States.released = new State(StateId.released);
                States.error = new State(StateId.error);

                // Nesting: five substates under expected, three under available, two under
                // running; error is not added anywhere, so it stands beside expected.
                States.expected.Substates.Add(States.created);
                States.expected.Substates.Add(States.connected);
                States.expected.Substates.Add(States.unavailable);
                States.expected.Substates.Add(States.released);
                States.expected.Substates.Add(States.available);
                States.available.Substates.Add(States.initializing);
                States.available.Substates.Add(States.configurable);
                States.available.Substates.Add(States.running);
                States.running.Substates.Add(States.inactive);
                States.running.Substates.Add(States.active);

                // Entering a composite state without a named substate uses these defaults, e.g. a
                // transition to running lands in inactive.
                States.expected.InitialState = States.created;
                States.available.InitialState = States.initializing;
                States.running.InitialState = States.inactive;

                // Deep history is requested for available and running, none for expected.
                States.expected.HistoryType = HistoryType.None;
                States.available.HistoryType = HistoryType.Deep;
                States.running.HistoryType = HistoryType.Deep;

                Transition transition;
                // Each block creates a transition to a target, attaches one action and registers
                // it on the source state under an event id; created plus InitializeModuleRequest
                // leads to connected.
                transition = new Transition(States.connected);
                transition.Actions.Add(new ActionHandler(ActionInitializeModule));
                States.created.Transitions.Add(EventId.InitializeModuleRequest, transition);

                transition = new Transition(States.initializing);
                transition.Actions.Add(new ActionHandler(ActionInitialize));
                States.connected.Transitions.Add(EventId.InitializeRequest, transition);

                transition = new Transition(States.created);
                transition.Actions.Add(new ActionHandler(ActionInitializeResponse_fail));
                // A failed initialization drops back to created, so the module must go through
                // InitializeModuleRequest and InitializeRequest again.
                States.initializing.Transitions.Add(EventId.fail, transition);

                transition = new Transition(States.configurable);
                transition.Actions.Add(new ActionHandler(ActionInitializeResponse_success));
                States.initializing.Transitions.Add(EventId.success, transition);

                // configurable leaves for inactive on either SetPersistentDataRequest or
                // SetDefaultDataRequest; both targets are the same, only the action differs.
                transition = new Transition(States.inactive);
                transition.Actions.Add(new ActionHandler(ActionSetPersistentDataResponse));
                States.configurable.Transitions.Add(EventId.SetPersistentDataRequest, transition);

                transition = new Transition(States.inactive);
                transition.Actions.Add(new ActionHandler(ActionSetDefaultDataResponse));
                States.configurable.Transitions.Add(EventId.SetDefaultDataRequest, transition);

                transition = new Transition(States.configurable);
                transition.Actions.Add(new ActionHandler(ActionStopResponse));
                // StopRequest from inactive returns to configurable, which lets new persistent or
                // default data be set before running again.
                States.inactive.Transitions.Add(EventId.StopRequest, transition);

                transition = new Transition(States.active);
                transition.Actions.Add(new ActionHandler(ActionActivateResponse));
                States.inactive.Transitions.Add(EventId.ActivateRequest, transition);

                // A transition whose target is its own source, so GetPersistentDataRequest runs
                // its action while the module stays inactive.
                transition = new Transition(States.inactive);
                transition.Actions.Add(new ActionHandler(ActionGetPersistentDataResponse));
                States.inactive.Transitions.Add(EventId.GetPersistentDataRequest, transition);

                transition = new Transition(States.inactive);
                transition.Actions.Add(new ActionHandler(ActionDeactivateResponse));
                States.active.Transitions.Add(EventId.DeactivateRequest, transition);

                // Registered on the composite running state, so the request also has a handler
                // while active; the target is running itself.
                transition = new Transition(States.running);
                transition.Actions.Add(new ActionHandler(ActionGetPersistentDataResponse));
                States.running.Transitions.Add(EventId.GetPersistentDataRequest, transition);

                //open ports

                transition = new Transition(States.available);
                // Port and service requests are registered on available and target available, so
                // they are accepted in any of its nested states.
                transition.Actions.Add(new ActionHandler(ActionOpenPortResponse));
                States.available.Transitions.Add(EventId.OpenPortRequest, transition);

                transition = new Transition(States.available);
                transition.Actions.Add(new ActionHandler(ActionOpenControlPort));
                States.available.Transitions.Add(EventId.OpenControlPortRequest, transition);

                transition = new Transition(States.available);
                transition.Actions.Add(new ActionHandler(ActionClosePortResponse));
                States.available.Transitions.Add(EventId.ClosePortRequest, transition);

                //services

                transition = new Transition(States.available);
                transition.Actions.Add(new ActionHandler(ActionGetServiceResponse));
                States.available.Transitions.Add(EventId.GetServiceRequest, transition);

                transition = new Transition(States.available);
                transition.Actions.Add(new ActionHandler(ActionReleaseServiceResponse));
                States.available.Transitions.Add(EventId.ReleaseServiceRequest, transition);

                // Releasing ports is only registered on inactive; from active a DeactivateRequest
                // has to come first.
                transition = new Transition(States.unavailable);
                transition.Actions.Add(new ActionHandler(ActionReleasePortsResponse));
                States.inactive.Transitions.Add(EventId.ReleasePortsRequest, transition);

                transition = new Transition(States.unavailable);
                transition.Actions.Add(new ActionHandler(ActionClosePortResponse));
                // In unavailable only closing ports, reading persistent data, releasing services
                // and the final ReleaseRequest are registered.
                States.unavailable.Transitions.Add(EventId.ClosePortRequest, transition);

                transition = new Transition(States.unavailable);
                transition.Actions.Add(new ActionHandler(ActionGetPersistentDataResponse));
                States.unavailable.Transitions.Add(EventId.GetPersistentDataRequest, transition);

                transition = new Transition(States.unavailable);
                transition.Actions.Add(new ActionHandler(ActionReleaseServiceResponse));
                States.unavailable.Transitions.Add(EventId.ReleaseServiceRequest, transition);

                // released is reached by ReleaseRequest from unavailable, created or error, each
                // running ActionReleaseResponse.
                transition = new Transition(States.released);
                transition.Actions.Add(new ActionHandler(ActionReleaseResponse));
                States.unavailable.Transitions.Add(EventId.ReleaseRequest, transition);

                transition = new Transition(States.released);
                transition.Actions.Add(new ActionHandler(ActionReleaseResponse));
                States.created.Transitions.Add(EventId.ReleaseRequest, transition);

                transition = new Transition(States.released);
                transition.Actions.Add(new ActionHandler(ActionReleaseResponse));
                States.error.Transitions.Add(EventId.ReleaseRequest, transition);

                // Registered on expected so every state nested in it can move to error; error
                // itself has only the ReleaseRequest transition.
                transition = new Transition(States.error);
                transition.Actions.Add(new ActionHandler(ActionFatalErrorNotification));
                States.expected.Transitions.Add(EventId.SetErrorState, transition);

                // Puts the machine in created; the transition table must be complete before this
                // call.
                Initialize(States.created);
            }
            catch (Exception e)
            {
                // Any failure while building the machine is logged with this instance and rethrown
                // with its original stack trace, so no half-built machine is returned.
                LogTrace.Exception.Unexpected(this, "constructor", e);
                ExceptionHelper.PreserveFullStackTrace(e);
                throw;
            }
        }

        /// <summary>
        /// SendAndExecute dispatch statemachines event. The Send and execute is hidden
        /// this is needed, because callbeacks canbe call the statemachine while is executing
        /// and the callbacks need information of the state, therefore first the event is send and after execute
        /// </summary>
        /// <param name="eventId">id of the event</param>
        /// <param name="args">additional evnet arguments</param>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public BrinoLinException SendAndExecute(int eventId, params object[] args)
        {
            // Stays Success unless this call itself executes the event and it is rejected.
            BrinoLinException exception = BrinoLinException.Success;

            // The event is sent first so an action that calls back into this method during Execute
            // already sees it queued.
            Send(eventId, args);
            // is called and event will be dispatched
            //only if the function is not called recursivly because a callback
            if (RecursionLevel == 0)
            {
                // The method is Synchronized and Monitor locks are re-entrant, so a callback on
                // the same thread reaches this point with RecursionLevel 1 and skips Execute.
                RecursionLevel++;

                bool bResult = Execute(); // Changing state and performing transition.

                RecursionLevel--;

                // A false result from Execute is treated as the event not being valid in the
                // current state, e.g. ActivateRequest while in configurable.
                if (bResult == false)
                {
                    DbC.Fail(this, "event in wrong state: " +
                                       StateId.ToString(CurrentStateID) +
                                       ", Event: " + EventId.ToString(eventId));

                    exception = new ApplicationModuleException("event in wrong state --> goto ErrorState");
                    // The rejected event is answered by moving to error, which runs
                    // ActionFatalErrorNotification; the caller gets the ApplicationModuleException
                    // as a return value, not thrown.
                    Send(EventId.SetErrorState);

                    bResult = Execute();
                    // This second Execute runs after RecursionLevel is back at 0.
                    DbC.Assert(this, bResult, "impossible to set error state"); //must be successfully
                }
            }

            // The exit trace is written on every path, including nested calls that only sent the
            // event.
            LogTrace.Method.StateMachineSignalExit(this, EventId.ToString(eventId), args);

            return exception;
        }

        /// <summary>
        /// returns true if state is current state of statemachine
        /// </summary>
        /// <param name="State">state to compare</param>
        public bool IsInState(int State)
        {
            // Tests against the machine's current state, including its enclosing and nested states
            // as described below.
            return IsInState(currentState, State);
        }

        /// <summary>
        /// True when curState has the id, any ancestor has it, or any nested state at any depth has
        /// it. With curState inactive: running and expected give true, active gives false.
        /// </summary>
        private bool IsInState(State curState, int testStateId)
        {
            bool ret = curState.ID == testStateId;

            if (!ret)
            {
                //test all super states of this state
                State parentState = curState.Superstate;

                // Walks up through Superstate until the top, where it is null.
                while (parentState != null)
                {
                    if (parentState.ID == testStateId)
                    {
                        ret = true;
                        break;
                    }
                    parentState = parentState.Superstate;
                }

                //if still no comparison positive, test substates too
                if (!ret)
                {
                    // Recurses into nested states and stops at the first match; for curState
                    // available, testing inactive succeeds through running.
                    foreach (State recComparisonState in curState.Substates)
                    {
                        ret |= IsInState(recComparisonState, testStateId);
                        if (ret) break;
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Lets the base class name event ids through the same table used here for log text.
        /// </summary>
        protected override string Event2String(int eventId)
        {
            return EventId.ToString(eventId);
        }

        protected override string State2String(int stateId)
        {
            return StateId.ToString(stateId);
        }

        /// <summary>
        /// return current state
        /// </summary>
        public string ContextInfo()
        {
            // Avoids calling StateId.ToString with 0, which would report a contract failure.
            if (CurrentStateID != 0)
                return "CurrentState: " + StateId.ToString(CurrentStateID);

            return "<not initialized/disposed>";
        }

        /// <summary>
        /// Methods to override in concerte state machine
        /// </summary>
        protected abstract void ActionInitializeModule(object[] args);
        /// <summary>
        /// Each action is bound to one or more transitions in the constructor and takes the object
        /// array that goes with the event; SendAndExecute passes its params array to Send.
        /// </summary>
        protected abstract void ActionInitialize(object[] args);
        protected abstract void ActionInitializeResponse_fail(object[] args);
        protected abstract void ActionInitializeResponse_success(object[] args);
        protected abstract void ActionStopResponse(object[] args);
        protected abstract void ActionActivateResponse(object[] args);
        protected abstract void ActionDeactivateResponse(object[] args);
        protected abstract void ActionOpenPortResponse(object[] args);
        protected abstract void ActionOpenControlPort(object[] args);
        /// <summary>
        /// Bound to ClosePortRequest in both available and unavailable.
        /// </summary>
        protected abstract void ActionClosePortResponse(object[] args);
        protected abstract void ActionGetServiceResponse(object[] args);
        protected abstract void ActionReleaseServiceResponse(object[] args);
        protected abstract void ActionReleasePortsResponse(object[] args);
        protected abstract void ActionReleaseResponse(object[] args);
        /// <summary>
        /// Bound to three transitions: from inactive, from running and from unavailable.
        /// </summary>
        protected abstract void ActionGetPersistentDataResponse(object[] args);
        protected abstract void ActionSetPersistentDataResponse(object[] args);
        protected abstract void ActionSetDefaultDataResponse(object[] args);
        protected abstract void ActionFatalErrorNotification(object[] args);

        /// <summary>
        /// Returns null unless a subclass gives the instance a name.
        /// </summary>
        public virtual string InstanceName() { return null; }

        /// <summary>
        /// Holds the State objects by name for wiring in the constructor; as a readonly struct
        /// field its members can only be assigned there.
        /// </summary>
        private readonly sStates States;
        /// <summary>
        /// 0 outside Execute, 1 while the outer SendAndExecute is inside Execute; only changed
        /// under the instance lock.
        /// </summary>
        private int RecursionLevel;

        /// <summary>
        /// One field per StateId value except Postinactive.
        /// </summary>
        private struct sStates
        {
            internal State expected;
            internal State created;
            internal State connected;
            internal State available;
            internal State initializing;
            internal State configurable;
            internal State running;
            internal State inactive;
            internal State active;
            internal State unavailable;
            internal State released;
            internal State error;
        }
    }
}

/*
 * Defines the lifetime state machine of a device application server as a hierarchy of states on
 * PassiveStateMachine, leaving every action, entry and exit handler and the setup guard abstract
 * for a subclass. The constructor builds the state tree, registers each transition under an
 * integer event id and only then starts the machine in constructed. The normal path runs
 * constructed, initialized, data_set, SetupApplication, ApplicationServices, ReleaseApplication,
 * stopped, released, disposed. SetErrorState anywhere under expected leads to error, and
 * ReleaseModule leads from error to released. The StateId and EventId constants are both the ids
 * the base class logs and the ids IsInState tests.
 */
using System;

using PrireLin.Infrastructure.Exceptions;

using PrireLin.Infrastructure.Statemachine;

using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Logging;

using BrinoLin.Services.Infrastructure.Base.DataPersistencyService;
using BrinoLin.Services.Infrastructure.Base.ApplicationInitializationService;
using BrinoLin.Components.DeviceApplicationServer.LifetimeServer.PersistenceManagement;
using BrinoLin.Components.DeviceApplicationServer.ModuleInformation;
using BrinoLin.Components.DeviceApplicationServer.ModuleGroupManagement;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Infrastructure.AsynchronousExecution;

namespace BrinoLin.Components.DeviceApplicationServer.LifetimeServer.DASStatemachine {
	/// <summary>
	/// Owns only the topology; the collaborators behind the abstract actions and handlers belong to
	/// the subclass.
	/// </summary>
	abstract public class CAbstractDASStatemachine
		:
		PassiveStateMachine,
        IStateMachineInformation,
        IInstanceInfo {

		
		#region Abstract Part

        /// <summary>
        /// Integer ids of the thirteen states; each State object built in the constructor carries
        /// one of them. 0 is not among them, so ContextInfo can treat a CurrentStateID of 0 as
        /// having no current state.
        /// </summary>
        public struct StateId {
            public const int constructed			= 1;
            public const int disposed				= 2;
            public const int expected				= 3;
            public const int initialized			= 4;
            public const int released				= 5;
            public const int data_set				= 6;
            public const int stopped				= 7;
            public const int data_available			= 8;
            public const int service_available		= 9;
            public const int ApplicationServices	= 10;
            public const int error					= 11;
            public const int SetupApplication		= 12;
            public const int ReleaseApplication		= 13;

            /// <summary>
            /// Maps a state id to its constant name, e.g. 9 gives "service_available". An id
            /// outside 1..13 goes to DbC.Fail, and if that returns, the result is the empty string.
            /// </summary>
            public static string ToString(int id)
			{
				string res = string.Empty;
				switch (id)
				{
					case constructed   : res = "constructed"   ; break;
					case disposed      : res = "disposed"      ; break;
					case expected      : res = "expected"      ; break;
					case initialized   : res = "initialized"   ; break;
					case released      : res = "released"      ; break;
					case data_set      : res = "data_set"      ; break;
					case stopped       : res = "stopped"       ; break;
					case data_available      : res = "data_available"      ; break;
					case service_available      : res = "service_available"      ; break;
					case ApplicationServices      : res = "ApplicationServices"      ; break;
					case error         : res = "error"         ; break;
					case SetupApplication : res = "SetupApplication" ; break;
					case ReleaseApplication : res = "ReleaseApplication" ; break;
					default :	DbC.Fail(typeof(CAbstractDASStatemachine), "attempt to get string from invalid StateId " + id);
						break;
				}
				return res;
			}
		}

        /// <summary>
        /// Integer ids passed to Send; they key the Transitions dictionaries of the states.
        /// dispose, SetErrorState and SetupFinished have no member in Event below; in the shown
        /// code they are sent from inside the machine.
        /// </summary>
        public struct EventId {
            public const int GetPersistentDataRequest	  = 1;
            public const int SetPersistentDataRequest	  = 2;
            public const int InitializeRequest			  = 3;
            public const int SetDefaultDataRequest		  = 4;
            public const int InitializeApplicationRequest = 5;
            public const int GetControlFactoryRequest	  = 6;
            public const int ReleaseApplicationRequest	  = 7;
            public const int ReleaseModule				  = 8;
            public const int dispose = 9;
            public const int SetErrorState				  = 10;
            public const int SetupFinished				  = 11;

            /// <summary>
            /// Same mapping as StateId.ToString for the event ids 1..11, used by Event2String for
            /// logging.
            /// </summary>
            public static string ToString(int id)
			{
				string res = string.Empty;
				switch (id)
				{
					case GetPersistentDataRequest	  : res = "GetPersistentDataRequest"	 ; break;
					case SetPersistentDataRequest	  : res = "SetPersistentDataRequest"	 ; break;
					case InitializeRequest			  : res = "InitializeRequest"			 ; break;
					case SetDefaultDataRequest		  : res = "SetDefaultDataRequest"		 ; break;
					case InitializeApplicationRequest : res = "InitializeApplicationRequest" ; break;
					case GetControlFactoryRequest	  : res = "GetControlFactoryRequest"	 ; break;
					case ReleaseApplicationRequest	  : res = "ReleaseApplicationRequest"	 ; break;
					case ReleaseModule				  : res = "ReleaseModule"				 ; break;
					case dispose					  : res = "dispose"						 ; break;
					case SetErrorState				  : res = "SetErrorState"				 ; break;
					case SetupFinished				  : res = "SetupFinished"				 ; break;
					default :	DbC.Fail(typeof(CAbstractDASStatemachine), "attempt to get string from invalid EventId:" + id);
						break;
				}
				return res;
			}
		}

		/// <summary>
		/// The events under the names the lifetime server sends them by.
		/// </summary>
		public enum Event {
			Initialize           = EventId.InitializeRequest,
			ReleaseNotification  = EventId.ReleaseModule,
			GetControlFactory    = EventId.GetControlFactoryRequest,
			IntializeApplication = EventId.InitializeApplicationRequest,
			ReleaseApplication   = EventId.ReleaseApplicationRequest,
			GetPersistentData    = EventId.GetPersistentDataRequest,
			SetDefaultData       = EventId.SetDefaultDataRequest,
			SetPersistentData    = EventId.SetPersistentDataRequest,
		}

		/// <summary>
		/// One State object per state id, built once in the constructor and held in a readonly
		/// field. The transitions refer to these objects, so every field must be filled before the
		/// transitions are built.
		/// </summary>
		private struct States {
			public State constructed;
			public State disposed;
			public State expected;
			public State initialized;
			public State released;
			public State data_set;
			public State stopped;
			public State data_available;
			public State service_available;
            public State ApplicationServices;
			public State error;
			public State SetupApplication;
			public State ReleaseApplication;
        } private readonly States _States;

		/// <summary>
		/// Builds the machine in three passes: it creates the states with their handlers, links
		/// substates and initial states, then adds the transitions keyed by EventId. Only after
		/// that does Initialize make constructed the current state. Any exception is logged and
		/// rethrown with its stack trace kept, so construction fails instead of leaving a
		/// half-built machine.
		/// </summary>
		protected CAbstractDASStatemachine() {
			try {
				_States = new States();

				_States.constructed			= new State(StateId.constructed);
				// Only disposed, released and SetupApplication get entry handlers, and only
				// SetupApplication gets an exit handler. The subclass uses them to start work and
				// send responses when the state changes.
				_States.disposed			= new State(StateId.disposed		 , new EntryHandler(this.EntryHandler_disposed));
				_States.expected			= new State(StateId.expected		 );
				_States.initialized			= new State(StateId.initialized		 );
				_States.released			= new State(StateId.released		 , new EntryHandler(this.EntryHandler_released));
				_States.data_set			= new State(StateId.data_set		 );
				_States.stopped				= new State(StateId.stopped			 );
				_States.data_available		= new State(StateId.data_available	 );
				_States.service_available	= new State(StateId.service_available);
                _States.ApplicationServices = new State(StateId.ApplicationServices);
				_States.error				= new State(StateId.error			 );
				_States.SetupApplication	= new State(StateId.SetupApplication , new EntryHandler(this.EntryHandler_SetupApplication), new ExitHandler(this.ExitHandler_SetupApplication));
				_States.ReleaseApplication	= new State(StateId.ReleaseApplication);

                // expected holds the working life of the module, while constructed, disposed and
                // error stay at the top level. SetErrorState, registered on expected, is therefore
                // handled only while the machine is inside expected.
                _States.expected		 .Substates.Add(_States.initialized		 );
                _States.expected		 .Substates.Add(_States.released		 );
                _States.expected		 .Substates.Add(_States.data_available	 );
                _States.data_available	 .Substates.Add(_States.data_set		 );
                _States.data_available	 .Substates.Add(_States.stopped			 );
                _States.data_available	 .Substates.Add(_States.service_available);
                _States.service_available.Substates.Add(_States.ApplicationServices);
                _States.service_available.Substates.Add(_States.SetupApplication);
                _States.service_available.Substates.Add(_States.ReleaseApplication);

				// Initial substates apply only when a composite state is itself a target; every
				// transition below targets a leaf state or none.
				_States.expected		 .InitialState = _States.initialized;
				_States.data_available	 .InitialState = _States.data_set;
				_States.service_available.InitialState = _States.SetupApplication;

				// With Deep history, re-entering data_available or service_available returns to
				// the innermost substate that was active before.
				_States.expected		 .HistoryType = HistoryType.None;
				_States.data_available	 .HistoryType = HistoryType.Deep;
				_States.service_available.HistoryType = HistoryType.Deep;

				Transition trans;

                
				// InitializeRequest is accepted only in constructed, and its action answers the
				// lifetime client with success right away.
				trans = new Transition(_States.initialized);
				trans.Actions.Add(new ActionHandler(ActionInitializeResponse_true));
				_States.constructed.Transitions.Add(EventId.InitializeRequest, trans);
				
				// Persistent data and default data both lead to data_set, so either one is enough
				// before InitializeApplicationRequest is accepted.
				trans = new Transition(_States.data_set);
				trans.Actions.Add(new ActionHandler(ActionSetPersistentDataResponse));
				_States.initialized.Transitions.Add(EventId.SetPersistentDataRequest, trans);
				
				trans = new Transition(_States.data_set);
				trans.Actions.Add(new ActionHandler(ActionSetDefaultDataResponse));
				_States.initialized.Transitions.Add(EventId.SetDefaultDataRequest, trans);

				// The action only records the request. Entering SetupApplication runs its entry
				// handler, which starts the actual setup.
				trans = new Transition(_States.SetupApplication);
				trans.Actions.Add(new ActionHandler(ActionInitializeApplicationRequest));
				_States.data_set.Transitions.Add(EventId.InitializeApplicationRequest, trans);

                // SetupFinished carries the setup result as its argument, and this transition
                // fires only when Guard_SetupFinished accepts that result.
                trans = new Transition(new GuardHandler(Guard_SetupFinished), _States.ApplicationServices);
                _States.SetupApplication.Transitions.Add(EventId.SetupFinished, trans);

                trans = new Transition(_States.ReleaseApplication);
                trans.Actions.Add(new ActionHandler(ActionReleaseApplicationRequest));
				_States.ApplicationServices.Transitions.Add(EventId.ReleaseApplicationRequest, trans);

                // The same event and guard end the release phase. A successful release moves from
                // ReleaseApplication to stopped, which leaves service_available but stays inside
                // data_available.
                trans = new Transition(new GuardHandler(Guard_SetupFinished), _States.stopped);
                _States.ReleaseApplication.Transitions.Add(EventId.SetupFinished, trans);

				// ReleaseModule is registered only on stopped and on error, and both lead to
				// released.
				trans = new Transition(_States.released);
				trans.Actions.Add(new ActionHandler(ActionReleaseModule));
				_States.stopped.Transitions.Add(EventId.ReleaseModule, trans);
				
				// dispose is registered only on released. The subclass's released entry handler
				// sends it, so reaching released leads on to disposed.
				trans = new Transition(_States.disposed);
				_States.released.Transitions.Add(EventId.dispose, trans);
				
				
				trans = new Transition(_States.error);
				_States.expected.Transitions.Add(EventId.SetErrorState, trans);

				// Get requests are internal transitions on data_available. They are served in any
				// substate without leaving or changing it.
				trans = new Transition(null);
				trans.Actions.Add(new ActionHandler(ActionGetPersistentDataResponse));
				_States.data_available.Transitions.Add(EventId.GetPersistentDataRequest, trans);
				
				trans = new Transition(null);
				trans.Actions.Add(new ActionHandler(ActionGetControlFactory));
				_States.data_available.Transitions.Add(EventId.GetControlFactoryRequest, trans);

				trans = new Transition(_States.released);
				_States.error.Transitions.Add(EventId.ReleaseModule, trans);

				
				// Must run last, after every state and transition exists, because it makes
				// constructed the starting state.
				this.Initialize(_States.constructed);
			} catch(Exception ex) {
				LogTrace.Exception.Unexpected(this, "constructor", ex);
				ExceptionHelper.PreserveFullStackTrace(ex);
				throw;
			}
		}
		#endregion

		#region IStateMachineInformation

		/// <summary>
		/// True when the current state, or any of its superstates, has the given id. For example,
		/// in data_set both data_available and expected match, but service_available does not.
		/// </summary>
		public bool IsInState(int State) {
			return IsInState(currentState, State);
		}

		/// <summary>
		/// Checks the state itself, then walks up the Superstate chain, then searches the substates
		/// recursively. The substate search matters only when curState is a composite state.
		/// </summary>
		private bool IsInState(State curState, int testStateId) {
			bool isInState = (curState.ID == testStateId);
			if (!isInState) {
				for (State superState = curState.Superstate; superState != null; superState = superState.Superstate)
					if (superState.ID == testStateId) {
						isInState = true;
						break;
					}
				if (!isInState) {
					foreach (State subState in curState.Substates) {
						isInState |= IsInState(subState, testStateId);
						if (isInState)
							break;
					}
				}
			}
			return isInState;
		}

		/// <summary>
		/// Any id other than 0 goes through StateId.ToString, so an unknown id reaches DbC.Fail.
		/// </summary>
		public string ContextInfo() {
			if (this.CurrentStateID == 0) return "<not initialized/disposed>";
			return CAbstractDASStatemachine.StateId.ToString(this.CurrentStateID);
		}

		/// <summary>
		/// The base class calls these two overrides to turn ids into names for its traces.
		/// </summary>
		protected override string Event2String(int eventId) {
			return EventId.ToString(eventId);
		}

		protected override string State2String(int stateId) {
			return StateId.ToString(stateId);
		}
		#endregion

		#region Virtual Function From State Machine Part for Application

		/// <summary>
		/// Returns null here; CDASStatemachine overrides it with its sequence domain.
		/// </summary>
		public virtual string InstanceName() {
			return null;
		}
		#endregion

		#region new abstract methods

		/// <summary>
		/// Each action wired to a transition receives the argument array sent with the event. The
		/// subclass checks the count and types per event.
		/// </summary>
		protected abstract void ActionInitializeResponse_true      (object[] args);
		protected abstract void ActionInitializeApplicationRequest (object[] args);
		protected abstract void ActionInitializeApplicationResponse(object[] args);
		protected abstract void ActionReleaseApplicationRequest    (object[] args);
		protected abstract void ActionReleaseModule                (object[] args);
		protected abstract void ActionGetPersistentDataResponse    (object[] args);
		protected abstract void ActionGetControlFactory            (object[] args);
		protected abstract void ActionSetDefaultDataResponse       (object[] args);
		protected abstract void ActionSetPersistentDataResponse    (object[] args);

		/// <summary>
		/// Handlers take no arguments, so anything they need must be stored in fields before the
		/// state is entered or left.
		/// </summary>
		protected abstract void EntryHandler_released();
		protected abstract void EntryHandler_disposed();
		protected abstract void EntryHandler_SetupApplication();
		protected abstract void ExitHandler_SetupApplication();

		/// <summary>
		/// Receives the SetupFinished arguments and decides whether the guarded transitions may
		/// fire.
		/// </summary>
		protected abstract bool Guard_SetupFinished(object[] args);

		#endregion
	}
}

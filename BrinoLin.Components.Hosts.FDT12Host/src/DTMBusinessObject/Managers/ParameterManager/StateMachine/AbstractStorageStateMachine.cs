/*
 * Builds a hierarchical state machine that tracks whether stored parameter data is new (transient)
 * or saved (persistent), and leaves the actions to a subclass. A superstate holds three substates
 * and always starts in Initial. A Load request moves to Persistent and an InitNew request moves to
 * Transient, both answering with Respond. A dirty request in Persistent moves back to Transient. A
 * save request in Transient moves to Persistent. The five abstract actions are the only hooks a
 * subclass must implement, and the entry and exit methods are optional overrides.
 */
using PrireLin.Infrastructure.Statemachine;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine.Signals;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Managers.ParameterManager.StateMachine.ActionLayer;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Types;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.DesignByContract;

namespace BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Managers.ParameterManager.StateMachine
{
	/// <summary>
	/// Subclasses supply the five actions. The transition table itself is fixed by this class and
	/// cannot be changed by a subclass.
	/// </summary>
	internal abstract class AbstractStorageStateMachine : ManagerStateMachineBase
	{
		#region State Machine StateIDs

		/// <summary>
		/// These values are cast to int to become the state ids, 0 to 3 in declaration order. A
		/// subclass can cast an id back to get its name.
		/// </summary>
		internal enum StateID
		{
			Superstate,
			
			Initial, 
			
			Transient, 
			
			Persistent
		}
		#endregion

		#region State Variables

		State stateSuperstate;
		State stateInitial;
		State stateTransient;
		State statePersistent;
		#endregion
		#region State Machine Initialization

		internal AbstractStorageStateMachine()
		{
			Initialize();
		}

		/// <summary>
		/// The order matters. States and action delegates must exist before InitializeTransitions
		/// adds them to transitions, or null references would be stored. The substates and the
		/// initial state must be set before the machine is started on the superstate.
		/// </summary>
		private void Initialize()
		{
			InitializeStates();
			InitializeGuards();
			InitializeActions();
			InitializeTransitions();
			InitializeRelationships();
			InitializeHistoryTypes();
			InitializeInitialStates();

			Initialize(stateSuperstate);
		}

		private void InitializeStates()
		{
			EntryHandler entrySuperstateHandler = new EntryHandler(EntrySuperstate);
			ExitHandler exitSuperstateHandler = new ExitHandler(ExitSuperstate);
			stateSuperstate = new State((int) StateID.Superstate, entrySuperstateHandler, exitSuperstateHandler);

			EntryHandler entryInitialHandler = new EntryHandler(EntryInitial);
			ExitHandler exitInitialHandler = new ExitHandler(ExitInitial);
			stateInitial = new State((int) StateID.Initial, entryInitialHandler, exitInitialHandler);

			EntryHandler entryTransientHandler = new EntryHandler(EntryTransient);
			ExitHandler exitTransientHandler = new ExitHandler(ExitTransient);
			stateTransient = new State((int) StateID.Transient, entryTransientHandler, exitTransientHandler);

			EntryHandler entryPersistentHandler = new EntryHandler(EntryPersistent);
			ExitHandler exitPersistentHandler = new ExitHandler(ExitPersistent);
			statePersistent = new State((int) StateID.Persistent, entryPersistentHandler, exitPersistentHandler);
		}

		private void InitializeGuards()
		{
		}

		#region Actions

		/// <summary>
		/// Each delegate is created once and shared by every transition that lists it, so a given
		/// action always runs the same override.
		/// </summary>
		private ActionHandler actionRespondConnector;
		private ActionHandler actionRespond;
		private ActionHandler actionTransient;
		private ActionHandler actionPersistent;
		private ActionHandler actionMakePersistent;

		protected abstract void RespondConnector(object[] args);

		protected abstract void Respond(object[] args);

		protected abstract void Transient(object[] args);

		protected abstract void Persistent(object[] args);

		protected abstract void MakePersistent(object[] args);

		private void InitializeActions()
		{
			actionRespondConnector = new ActionHandler(RespondConnector);
			actionRespond = new ActionHandler(Respond);
			actionTransient = new ActionHandler(Transient);
			actionPersistent = new ActionHandler(Persistent);
			actionMakePersistent = new ActionHandler(MakePersistent);
		}

		#endregion
		private void InitializeTransitions()
		{
			Transition transition;

			#region Initial Transitions

			// Load leads to Persistent and InitNew leads to Transient. Both answer the request
			// through Respond.
			transition = new Transition(null, statePersistent);
			transition.Actions.Add(actionRespond);
			stateInitial.Transitions.Add((int)FDTSignals.IPersistXXX.Load.Request, transition);

			transition = new Transition(null, stateTransient);
			transition.Actions.Add(actionRespond);
			stateInitial.Transitions.Add((int)FDTSignals.IPersistXXX.InitNew.Request, transition);
			#endregion

			#region Persistent Transitions

			// This transition has no target state, so Start only re-runs the Persistent action and
			// reports the current storage state again.
			transition = new Transition(null, null);
			transition.Actions.Add(actionPersistent);
			statePersistent.Transitions.Add((int)InternalSignals.Managers.Start, transition);

			transition = new Transition(null, stateTransient);
			transition.Actions.Add(actionTransient);
			transition.Actions.Add(actionRespond);
			// Persistent has its own dirty entry that also changes state, on top of the superstate
			// entry for the same signal. It first marks the data transient and then answers.
			statePersistent.Transitions.Add((int)InternalSignals.ApplicationLifetimeManager.Dirty.Request, transition);

			#endregion

			#region Superstate Transitions
			
			// These superstate entries cover substates that define no handler of their own. For
			// example, a dirty request in Initial reaches only RespondConnector, and a save
			// request in Initial or Persistent is just answered.
			transition = new Transition(null, null);
			transition.Actions.Add(actionRespondConnector);
			stateSuperstate.Transitions.Add((int)InternalSignals.ApplicationLifetimeManager.Dirty.Request, transition);

			transition = new Transition(null, null);
			transition.Actions.Add(actionRespond); 
			stateSuperstate.Transitions.Add((int)FDTSignals.IPersistXXX.Save.Request, transition);
			#endregion

			#region Transient Transitions

			transition = new Transition(null, null);
			transition.Actions.Add(actionTransient);
			stateTransient.Transitions.Add((int)InternalSignals.Managers.Start, transition);

			// Saving a transient data set marks it persistent before answering. Transient defines
			// this entry alongside the superstate save entry.
			transition = new Transition(null, statePersistent);
			transition.Actions.Add(actionPersistent);
			transition.Actions.Add(actionRespond);
			stateTransient.Transitions.Add((int)FDTSignals.IPersistXXX.Save.Request, transition);

			// MakePersistent runs here with no target state. This transition does not itself move
			// the machine to Persistent.
			transition = new Transition(null, null);
			transition.Actions.Add(actionMakePersistent);
			stateTransient.Transitions.Add((int)InternalSignals.Parameter.MakePersistent.Request, transition);
			#endregion
		}
	
		private void InitializeRelationships()
		{
			// All three states are direct children of the superstate, so a signal that a leaf does
			// not handle is looked up on the superstate.
			stateSuperstate.Substates.Add(stateInitial);
			stateSuperstate.Substates.Add(statePersistent);
			stateSuperstate.Substates.Add(stateTransient);
		}
		
		private void InitializeHistoryTypes()
		{
			// With no history, re-entering the superstate starts again from Initial rather than a
			// remembered substate.
			stateInitial.HistoryType = HistoryType.None;
			statePersistent.HistoryType = HistoryType.None;
			stateSuperstate.HistoryType = HistoryType.None;
			stateTransient.HistoryType = HistoryType.None;
		}
		
		private void InitializeInitialStates()
		{
			stateSuperstate.InitialState = stateInitial;
		}

		#endregion

		#region State Entry / Exit Methods

		/// <summary>
		/// The entry and exit hooks are empty by default, so overriding them is optional.
		/// </summary>
		protected virtual void EntrySuperstate()
		{
		}

		protected virtual void EntryInitial()
		{
		}

		protected virtual void EntryTransient()
		{
		}

		protected virtual void EntryPersistent()
		{
		}

		protected virtual void ExitSuperstate()
		{
		}

		protected virtual void ExitInitial()
		{
		}

		protected virtual void ExitTransient()
		{
		}

		protected virtual void ExitPersistent()
		{
		}
 
		#endregion
	}
}

/*
 * Models a parameter manager's dataset locking as a hierarchical state machine. The constructor
 * builds twelve states, two guards and eighteen action delegates once, attaches each transition to
 * a state by signal, nests the states, and hands Superstate to the base class as the root. The
 * machine starts in Unlocked. A LockDataset request goes through Locking to Locked and then
 * Normal, and a dirty notice moves Normal to Dirty. The last unlock leaves either straight for
 * Unlocking or passes through Save first. An outside OnLockDataSet parks the machine in
 * LockedByOther until OnUnlockDataSet returns it to Unlocked. Derived classes supply every guard
 * and action and may override the empty entry and exit hooks.
 */
using PrireLin.Infrastructure.Statemachine;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine.Signals;

namespace BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Managers.ParameterManager.StateMachine
{
	/// <summary>
	/// Abstract so that a concrete manager supplies the behaviour, while this class fixes which
	/// signal in which state runs which actions and where it leads.
	/// </summary>
	internal abstract class LockUnlockAbstractStateMachine : ManagerStateMachineBase
	{
		#region Fields
		/// <summary>
		/// One field per StateID value, each created in InitializeStates; InitializeTransitions
		/// reads these fields, so they must already be set when it runs.
		/// </summary>
		private State stateSuperstate;
		private State stateDTMUnlocked;
		private State stateUnlocked;
		private State stateLocking;
		private State stateErrorState;
		private State stateDTMLocked;
		private State stateLocked;
		private State stateNormal;
		private State stateDirty;
		private State stateSave;
		private State stateUnlocking;
		private State stateLockedByOther;

		/// <summary>
		/// Both guards are attached to the same UnlockDataset signal in Normal and in Dirty, where
		/// they choose between staying put and leaving.
		/// </summary>
		private GuardHandler guardSomeLocks;
		private GuardHandler guardOneLock;

		/// <summary>
		/// Each delegate is bound once to an abstract method below, so every transition using an
		/// action shares one delegate instance.
		/// </summary>
		private ActionHandler actionYield;
		private ActionHandler actionEnqueue;
		private ActionHandler actionRejectUnlock;
		private ActionHandler actionLock;
		private ActionHandler actionFatalError;
		private ActionHandler actionRespond;
		private ActionHandler actionDequeue;
		private ActionHandler actionForward;
		private ActionHandler actionAbortLock;
		private ActionHandler actionIncrementLock;
		private ActionHandler actionNotifyLock;
		private ActionHandler actionDecrementLock;
		private ActionHandler actionRespondUnlock;
		private ActionHandler actionUnlock;
		private ActionHandler actionSave;
		private ActionHandler actionIncrementLockWithoutResponse;
		private ActionHandler actionRespondOnUnlock;
		private ActionHandler actionRejectLock;
		#endregion

		#region Constructors
		/// <summary>
		/// Binding delegates to the abstract methods does not invoke them, so no derived override
		/// runs during this construction.
		/// </summary>
		internal LockUnlockAbstractStateMachine()
		{
			Initialize();
		}
		#endregion

		#region Initialization
		/// <summary>
		/// The order matters. States, guards and actions must exist before InitializeTransitions
		/// copies their fields into Transition objects; otherwise null would be passed silently.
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

			// The root is passed only after nesting, history types and initial states are set.
			base.Initialize(stateSuperstate);
		}

		private void InitializeStates()
		{
			EntryHandler entryHandlerSuperstate = new EntryHandler(EntrySuperstate);
			ExitHandler exitHandlerSuperstate = new ExitHandler(ExitSuperstate);
			// The StateID cast gives each State its integer id, numbered in declaration order, so
			// Superstate is 0.
			stateSuperstate = new State((int)StateID.Superstate, entryHandlerSuperstate, exitHandlerSuperstate);

			EntryHandler entryHandlerDTMUnlocked = new EntryHandler(EntryDTMUnlocked);
			ExitHandler exitHandlerDTMUnlocked = new ExitHandler(ExitDTMUnlocked);
			stateDTMUnlocked = new State((int)StateID.DTMUnlocked, entryHandlerDTMUnlocked, exitHandlerDTMUnlocked);

			EntryHandler entryHandlerUnlocked = new EntryHandler(EntryUnlocked);
			ExitHandler exitHandlerUnlocked = new ExitHandler(ExitUnlocked);
			stateUnlocked = new State((int)StateID.Unlocked, entryHandlerUnlocked, exitHandlerUnlocked);

			EntryHandler entryHandlerLocking = new EntryHandler(EntryLocking);
			ExitHandler exitHandlerLocking = new ExitHandler(ExitLocking);
			stateLocking = new State((int)StateID.Locking, entryHandlerLocking, exitHandlerLocking);

			EntryHandler entryHandlerErrorState = new EntryHandler(EntryErrorState);
			ExitHandler exitHandlerErrorState = new ExitHandler(ExitErrorState);
			stateErrorState = new State((int)StateID.ErrorState, entryHandlerErrorState, exitHandlerErrorState);

			EntryHandler entryHandlerDTMLocked = new EntryHandler(EntryDTMLocked);
			ExitHandler exitHandlerDTMLocked = new ExitHandler(ExitDTMLocked);
			stateDTMLocked = new State((int)StateID.DTMLocked, entryHandlerDTMLocked, exitHandlerDTMLocked);

			EntryHandler entryHandlerLocked = new EntryHandler(EntryLocked);
			ExitHandler exitHandlerLocked = new ExitHandler(ExitLocked);
			stateLocked = new State((int)StateID.Locked, entryHandlerLocked, exitHandlerLocked);

			EntryHandler entryHandlerNormal = new EntryHandler(EntryNormal);
			ExitHandler exitHandlerNormal = new ExitHandler(ExitNormal);
			stateNormal = new State((int)StateID.Normal, entryHandlerNormal, exitHandlerNormal);

			EntryHandler entryHandlerDirty = new EntryHandler(EntryDirty);
			ExitHandler exitHandlerDirty = new ExitHandler(ExitDirty);
			stateDirty = new State((int)StateID.Dirty, entryHandlerDirty, exitHandlerDirty);

			EntryHandler entryHandlerSave = new EntryHandler(EntrySave);
			ExitHandler exitHandlerSave = new ExitHandler(ExitSave);
			stateSave = new State((int)StateID.Save, entryHandlerSave, exitHandlerSave);

			EntryHandler entryHandlerUnlocking = new EntryHandler(EntryUnlocking);
			ExitHandler exitHandlerUnlocking = new ExitHandler(ExitUnlocking);
			stateUnlocking = new State((int)StateID.Unlocking, entryHandlerUnlocking, exitHandlerUnlocking);

			EntryHandler entryHandlerLockedByOther = new EntryHandler(EntryLockedByOther);
			ExitHandler exitHandlerLockedByOther = new ExitHandler(ExitLockedByOther);
			stateLockedByOther = new State((int)StateID.LockedByOther, entryHandlerLockedByOther, exitHandlerLockedByOther);
		}

		private void InitializeGuards()
		{
			guardSomeLocks = new GuardHandler(SomeLocks);
			guardOneLock = new GuardHandler(OneLock);
		}

		private void InitializeActions()
		{
			actionYield = new ActionHandler(Yield);
			actionEnqueue = new ActionHandler(Enqueue);
			actionRejectUnlock = new ActionHandler(RejectUnlock);
			actionLock = new ActionHandler(Lock);
			actionFatalError = new ActionHandler(FatalError);
			actionRespond = new ActionHandler(Respond);
			actionDequeue = new ActionHandler(Dequeue);
			actionForward = new ActionHandler(Forward);
			actionAbortLock = new ActionHandler(AbortLock);
			actionIncrementLock = new ActionHandler(IncrementLock);
			actionNotifyLock = new ActionHandler(NotifyLock);
			actionDecrementLock = new ActionHandler(DecrementLock);
			actionRespondUnlock = new ActionHandler(RespondUnlock);
			actionUnlock = new ActionHandler(Unlock);
			actionSave = new ActionHandler(Save);
			actionIncrementLockWithoutResponse = new ActionHandler(IncrementLockWithoutResponse);
			actionRespondOnUnlock = new ActionHandler(RespondOnUnlock);
			actionRejectLock = new ActionHandler(RejectLock);
		}

		private void InitializeTransitions()
		{
			Transition transition;

			// Two Dirty entries share the unlock signal and their guards choose between them:
			// guardSomeLocks names no target state and only runs DecrementLock.
			transition = new Transition(guardSomeLocks, null);
			transition.Actions.Add(actionDecrementLock);
			stateDirty.Transitions.Add((int)(HostSignal)BrinoLinSignals.FDTParametersPort.DataSynchronizationService.UnlockDataset.Request, transition);

			// With guardOneLock, the unlocker is answered first, then Save starts and the machine
			// waits in Save for the outcome.
			transition = new Transition(guardOneLock, stateSave);
			transition.Actions.Add(actionRespondUnlock);
			transition.Actions.Add(actionSave);
			stateDirty.Transitions.Add((int)(HostSignal)BrinoLinSignals.FDTParametersPort.DataSynchronizationService.UnlockDataset.Request, transition);

			// A save request while Dirty goes back to Locked, whose InitialState is Normal, so the
			// machine ends in Normal with no action run.
			transition = new Transition(null, stateLocked);
			stateDirty.Transitions.Add((int)(HostSignal)FDTSignals.IPersistXXX.Save.Request, transition);

			// Locked and Save register their own LockDataset entries and Unlocking registers none.
			// This entry queues the request, starts Lock, and moves to Locking.
			transition = new Transition(null, stateLocking);
			transition.Actions.Add(actionEnqueue);
			transition.Actions.Add(actionLock);
			stateDTMLocked.Transitions.Add((int)(HostSignal)BrinoLinSignals.FDTParametersPort.DataSynchronizationService.LockDataset.Request, transition);

			// Every further dirty notice in ErrorState repeats FatalError without leaving the
			// state.
			transition = new Transition(null, null);
			transition.Actions.Add(actionFatalError);
			stateErrorState.Transitions.Add((int)(HostSignal)InternalSignals.ApplicationLifetimeManager.Dirty.Request, transition);

			// A nested lock request while already locked stays in place and only runs
			// IncrementLock.
			transition = new Transition(null, null);
			transition.Actions.Add(actionIncrementLock);
			stateLocked.Transitions.Add((int)(HostSignal)BrinoLinSignals.FDTParametersPort.DataSynchronizationService.LockDataset.Request, transition);

			// When the other side releases its lock, the machine answers through RespondOnUnlock
			// and returns to Unlocked.
			transition = new Transition(null, stateUnlocked);
			transition.Actions.Add(actionRespondOnUnlock);
			stateLockedByOther.Transitions.Add((int)(HostSignal)FDTSignals.IFdtEvents.OnUnlockDataSet.Request, transition);

			// While another party holds the lock, our own lock requests are refused and the state
			// is kept.
			transition = new Transition(null, null);
			transition.Actions.Add(actionRejectLock);
			stateLockedByOther.Transitions.Add((int)(HostSignal)BrinoLinSignals.FDTParametersPort.DataSynchronizationService.LockDataset.Request, transition);

			// A dirty notice before the lock is granted is treated as fatal and ends in
			// ErrorState.
			transition = new Transition(null, stateErrorState);
			transition.Actions.Add(actionFatalError);
			stateLocking.Transitions.Add((int)(HostSignal)InternalSignals.ApplicationLifetimeManager.Dirty.Request, transition);

			// Dequeue runs before Forward. Entering Locked lands in Normal through its
			// InitialState.
			transition = new Transition(null, stateLocked);
			transition.Actions.Add(actionDequeue);
			transition.Actions.Add(actionForward);
			stateLocking.Transitions.Add((int)(HostSignal)ParameterManagerSequenceSignals.Lock.Succeeded, transition);

			// On a failed lock, AbortLock runs and the machine falls back to Unlocked.
			transition = new Transition(null, stateUnlocked);
			transition.Actions.Add(actionAbortLock);
			stateLocking.Transitions.Add((int)(HostSignal)ParameterManagerSequenceSignals.Lock.Failed, transition);

			// A Lock.Succeeded that arrives while already in Normal only triggers NotifyLock.
			transition = new Transition(null, null);
			transition.Actions.Add(actionNotifyLock);
			stateNormal.Transitions.Add((int)(HostSignal)ParameterManagerSequenceSignals.Lock.Succeeded, transition);

			// Same guard pair as in Dirty. Here the last unlock skips saving and goes straight to
			// Unlocking.
			transition = new Transition(guardSomeLocks, null);
			transition.Actions.Add(actionDecrementLock);
			stateNormal.Transitions.Add((int)(HostSignal)BrinoLinSignals.FDTParametersPort.DataSynchronizationService.UnlockDataset.Request, transition);

			transition = new Transition(guardOneLock, stateUnlocking);
			transition.Actions.Add(actionRespondUnlock);
			transition.Actions.Add(actionUnlock);
			stateNormal.Transitions.Add((int)(HostSignal)BrinoLinSignals.FDTParametersPort.DataSynchronizationService.UnlockDataset.Request, transition);

			// A dirty notice leaves Normal for its sibling Dirty inside Locked, with no action.
			transition = new Transition(null, stateDirty);
			stateNormal.Transitions.Add((int)(HostSignal)InternalSignals.ApplicationLifetimeManager.Dirty.Request, transition);

			// A successful save continues the unlock that started it: Unlock runs and the machine
			// waits in Unlocking.
			transition = new Transition(null, stateUnlocking);
			transition.Actions.Add(actionUnlock);
			stateSave.Transitions.Add((int)(HostSignal)ParameterManagerSequenceSignals.Save.Succeeded, transition);

			// RespondUnlock already ran on the way into Save. On failure the machine returns to
			// Locked, which enters Normal, using the increment variant named without response.
			transition = new Transition(null, stateLocked);
			transition.Actions.Add(actionIncrementLockWithoutResponse);
			stateSave.Transitions.Add((int)(HostSignal)ParameterManagerSequenceSignals.Save.Failed, transition);

			// Dirty notices that arrive while a save is running are queued, not acted on.
			transition = new Transition(null, null);
			transition.Actions.Add(actionEnqueue);
			stateSave.Transitions.Add((int)(HostSignal)InternalSignals.ApplicationLifetimeManager.Dirty.Request, transition);

			// A lock request during the save cancels the pending unlock path: the machine counts
			// the lock and returns to Locked.
			transition = new Transition(null, stateLocked);
			transition.Actions.Add(actionIncrementLock);
			stateSave.Transitions.Add((int)(HostSignal)BrinoLinSignals.FDTParametersPort.DataSynchronizationService.LockDataset.Request, transition);

			// The next four entries run Yield for responses to FDT calls, whichever substate is
			// active.
			transition = new Transition(null, null);
			transition.Actions.Add(actionYield);
			stateSuperstate.Transitions.Add((int)(HostSignal)FDTSignals.IDtmEvents.OnParameterChanged.Response, transition);

			transition = new Transition(null, null);
			transition.Actions.Add(actionYield);
			stateSuperstate.Transitions.Add((int)(HostSignal)FDTSignals.IFdtContainer.SaveRequest.Response, transition);

			transition = new Transition(null, null);
			transition.Actions.Add(actionYield);
			stateSuperstate.Transitions.Add((int)(HostSignal)FDTSignals.IFdtContainer.LockDataSet.Response, transition);

			transition = new Transition(null, null);
			transition.Actions.Add(actionYield);
			stateSuperstate.Transitions.Add((int)(HostSignal)FDTSignals.IFdtContainer.UnlockDataSet.Response, transition);

			// These entries name no action and no target. A late Save.Succeeded or
			// Unlock.Succeeded is absorbed by Superstate; Save and Unlocking register their own
			// entries for these signals.
			transition = new Transition(null, null);
			stateSuperstate.Transitions.Add((int)(HostSignal)ParameterManagerSequenceSignals.Save.Succeeded, transition);

			transition = new Transition(null, null);
			stateSuperstate.Transitions.Add((int)(HostSignal)ParameterManagerSequenceSignals.Unlock.Succeeded, transition);

			// Superstate's fallback for lock requests: they are only queued. Locking and
			// ErrorState register no LockDataset entry of their own.
			transition = new Transition(null, null);
			transition.Actions.Add(actionEnqueue);
			stateSuperstate.Transitions.Add((int)(HostSignal)BrinoLinSignals.FDTParametersPort.DataSynchronizationService.LockDataset.Request, transition);

			// Superstate's fallback for unlock requests. Unlocked, Locking, ErrorState,
			// LockedByOther, Save and Unlocking register no UnlockDataset entry of their own.
			transition = new Transition(null, null);
			transition.Actions.Add(actionRejectUnlock);
			stateSuperstate.Transitions.Add((int)(HostSignal)BrinoLinSignals.FDTParametersPort.DataSynchronizationService.UnlockDataset.Request, transition);

			// Mirrors the DTMLocked entry: queue the request, start Lock, and move to Locking.
			transition = new Transition(null, stateLocking);
			transition.Actions.Add(actionEnqueue);
			transition.Actions.Add(actionLock);
			stateUnlocked.Transitions.Add((int)(HostSignal)BrinoLinSignals.FDTParametersPort.DataSynchronizationService.LockDataset.Request, transition);

			// Dirty data without a lock is treated as fatal.
			transition = new Transition(null, stateErrorState);
			transition.Actions.Add(actionFatalError);
			stateUnlocked.Transitions.Add((int)(HostSignal)InternalSignals.ApplicationLifetimeManager.Dirty.Request, transition);

			// Another party took the dataset lock. It is acknowledged through Respond and our side
			// waits in LockedByOther.
			transition = new Transition(null, stateLockedByOther);
			transition.Actions.Add(actionRespond);
			stateUnlocked.Transitions.Add((int)(HostSignal)FDTSignals.IFdtEvents.OnLockDataSet.Request, transition);

			// The only way out of Unlocking: completion of the unlock sequence returns to Unlocked
			// with no action.
			transition = new Transition(null, stateUnlocked);
			stateUnlocking.Transitions.Add((int)(HostSignal)ParameterManagerSequenceSignals.Unlock.Succeeded, transition);
		}

		private void InitializeRelationships()
		{
			// The resulting tree has Superstate holding DTMLocked, DTMUnlocked and LockedByOther.
			// DTMUnlocked holds Unlocked, Locking and ErrorState. DTMLocked holds Locked, Save and
			// Unlocking. Locked holds Normal and Dirty.
			stateLocked.Substates.Add(stateDirty);
			stateSuperstate.Substates.Add(stateDTMLocked);
			stateSuperstate.Substates.Add(stateDTMUnlocked);
			stateDTMUnlocked.Substates.Add(stateErrorState);
			stateDTMLocked.Substates.Add(stateLocked);
			stateSuperstate.Substates.Add(stateLockedByOther);
			stateDTMUnlocked.Substates.Add(stateLocking);
			stateLocked.Substates.Add(stateNormal);
			stateDTMLocked.Substates.Add(stateSave);
			stateDTMUnlocked.Substates.Add(stateUnlocked);
			stateDTMLocked.Substates.Add(stateUnlocking);
		}

		private void InitializeHistoryTypes()
		{
			// Every state has HistoryType.None, so no composite state is set to resume a
			// remembered substate.
			stateDirty.HistoryType = HistoryType.None;
			stateDTMLocked.HistoryType = HistoryType.None;
			stateDTMUnlocked.HistoryType = HistoryType.None;
			stateErrorState.HistoryType = HistoryType.None;
			stateLocked.HistoryType = HistoryType.None;
			stateLockedByOther.HistoryType = HistoryType.None;
			stateLocking.HistoryType = HistoryType.None;
			stateNormal.HistoryType = HistoryType.None;
			stateSave.HistoryType = HistoryType.None;
			stateSuperstate.HistoryType = HistoryType.None;
			stateUnlocked.HistoryType = HistoryType.None;
			stateUnlocking.HistoryType = HistoryType.None;
		}

		private void InitializeInitialStates()
		{
			// Example: starting at Superstate, the chain runs to DTMUnlocked and then Unlocked. A
			// transition targeting Locked ends in Normal.
			stateDTMLocked.InitialState = stateLocked;
			stateDTMUnlocked.InitialState = stateUnlocked;
			stateLocked.InitialState = stateNormal;
			stateSuperstate.InitialState = stateDTMUnlocked;
		}
		#endregion

		#region Methods
		/// <summary>
		/// The empty entry and exit hooks below are extension points a derived class may override;
		/// this class performs no work on entry or exit.
		/// </summary>
		protected virtual void EntrySuperstate()
		{
		}

		protected virtual void EntryDTMUnlocked()
		{
		}

		protected virtual void EntryUnlocked()
		{
		}

		protected virtual void EntryLocking()
		{
		}

		protected virtual void EntryErrorState()
		{
		}

		protected virtual void EntryDTMLocked()
		{
		}

		protected virtual void EntryLocked()
		{
		}

		protected virtual void EntryNormal()
		{
		}

		protected virtual void EntryDirty()
		{
		}

		protected virtual void EntrySave()
		{
		}

		protected virtual void EntryUnlocking()
		{
		}

		protected virtual void EntryLockedByOther()
		{
		}

		protected virtual void ExitSuperstate()
		{
		}

		protected virtual void ExitDTMUnlocked()
		{
		}

		protected virtual void ExitUnlocked()
		{
		}

		protected virtual void ExitLocking()
		{
		}

		protected virtual void ExitErrorState()
		{
		}

		protected virtual void ExitDTMLocked()
		{
		}

		protected virtual void ExitLocked()
		{
		}

		protected virtual void ExitNormal()
		{
		}

		protected virtual void ExitDirty()
		{
		}

		protected virtual void ExitSave()
		{
		}

		protected virtual void ExitUnlocking()
		{
		}

		protected virtual void ExitLockedByOther()
		{
		}

		/// <summary>
		/// Guards receive the argument array passed to the transition and return whether that entry
		/// applies; SomeLocks and OneLock decide the unlock paths in Normal and Dirty.
		/// </summary>
		protected abstract bool SomeLocks(object[] args);
		protected abstract bool OneLock(object[] args);

		/// <summary>
		/// Actions run in the order they were added to a transition; Locking's success entry, for
		/// example, calls Dequeue before Forward.
		/// </summary>
		protected abstract void Yield(object[] args);
		protected abstract void Enqueue(object[] args);
		protected abstract void RejectUnlock(object[] args);
		protected abstract void Lock(object[] args);
		protected abstract void FatalError(object[] args);
		protected abstract void Respond(object[] args);
		protected abstract void Dequeue(object[] args);
		protected abstract void Forward(object[] args);
		protected abstract void AbortLock(object[] args);
		protected abstract void IncrementLock(object[] args);
		protected abstract void NotifyLock(object[] args);
		protected abstract void DecrementLock(object[] args);
		protected abstract void RespondUnlock(object[] args);
		protected abstract void Unlock(object[] args);
		protected abstract void Save(object[] args);
		protected abstract void IncrementLockWithoutResponse(object[] args);
		protected abstract void RespondOnUnlock(object[] args);
		protected abstract void RejectLock(object[] args);
		#endregion

		#region StateID Enumeration
		/// <summary>
		/// Values are implicit, 0 to 11 in this order, and are cast to int as the State ids, so
		/// reordering these members changes the ids.
		/// </summary>
		internal enum StateID
		{
			Superstate,
			DTMUnlocked,
			Unlocked,
			Locking,
			ErrorState,
			DTMLocked,
			Locked,
			Normal,
			Dirty,
			Save,
			Unlocking,
			LockedByOther,
		}
		#endregion
	}
}

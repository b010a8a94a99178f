using System;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine.Signals;
using Sanford.StateMachineToolkit;

namespace BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Managers.ParameterManager.StateMachine
{
	/// <summary>
	/// Hierarchical lifecycle machine for the parameter manager. General is the root. Initialized
	/// holds NotStarted, Started and Activating. Running holds Idle, WriteBusy and Disposing. Idle
	/// holds Active, Deactivating and Inactive. When the current state has no transition for a
	/// signal, the signal is looked up in its superstates, so a substate's entry overrides its
	/// parent's handling of the same signal. Destroyed and FatalError have no outgoing transitions.
	/// </summary>
	internal abstract class ParameterManagerAbstractStateMachine :  ManagerStateMachineBase
	{
		#region States

		private Sanford.StateMachineToolkit.State stateGeneral;
		private Sanford.StateMachineToolkit.State stateInitialized;
		private Sanford.StateMachineToolkit.State stateNotStarted;
		private Sanford.StateMachineToolkit.State stateStarted;
		private Sanford.StateMachineToolkit.State stateActivating;
		private Sanford.StateMachineToolkit.State stateFatalError;
		private Sanford.StateMachineToolkit.State stateDestroyed;
		private Sanford.StateMachineToolkit.State stateRunning;
		private Sanford.StateMachineToolkit.State stateIdle;
		private Sanford.StateMachineToolkit.State stateActive;
		private Sanford.StateMachineToolkit.State stateDeactivating;
		private Sanford.StateMachineToolkit.State stateInactive;
		private Sanford.StateMachineToolkit.State stateDisposing;
		private Sanford.StateMachineToolkit.State stateWriteBusy;
		#endregion

		#region Actions

		private Sanford.StateMachineToolkit.ActionHandler actionProcessDefaultResponse;
		private Sanford.StateMachineToolkit.ActionHandler actionProcessCannotExecuteError;
		private Sanford.StateMachineToolkit.ActionHandler actionProcessCriticalError;
		private Sanford.StateMachineToolkit.ActionHandler actionContinueSequenceExecution;
		private Sanford.StateMachineToolkit.ActionHandler actionEnqueue;
		private Sanford.StateMachineToolkit.ActionHandler actionSaveTransitionParameters;
		private Sanford.StateMachineToolkit.ActionHandler actionGetParameters;
		private Sanford.StateMachineToolkit.ActionHandler actionSetParameters;
		private Sanford.StateMachineToolkit.ActionHandler actionGetDocumentation;
		private Sanford.StateMachineToolkit.ActionHandler actionGetChannelParameters;
		private Sanford.StateMachineToolkit.ActionHandler actionSetChannelParameters;
		private Sanford.StateMachineToolkit.ActionHandler actionUploadRequest;
		private Sanford.StateMachineToolkit.ActionHandler actionDownloadRequest;
		private Sanford.StateMachineToolkit.ActionHandler actionIDtmSingleDeviceDataAccess_ItemListRequest_Request;
		private Sanford.StateMachineToolkit.ActionHandler actionIDtmSingleDeviceDataAccess_ReadRequest_Request;
		private Sanford.StateMachineToolkit.ActionHandler actionIDtmSingleDeviceDataAccess_WriteRequest_Request;
		private Sanford.StateMachineToolkit.ActionHandler actionRaiseDeactivatedEvent;
		private Sanford.StateMachineToolkit.ActionHandler actionProcessNextSignal;
		private Sanford.StateMachineToolkit.ActionHandler actionRaiseReleasedEvent;
		private Sanford.StateMachineToolkit.ActionHandler actionCancelAction;
		private Sanford.StateMachineToolkit.ActionHandler actionYield;
		private Sanford.StateMachineToolkit.ActionHandler actionUploadNotification;
		private Sanford.StateMachineToolkit.ActionHandler actionDownloadNotification;
		#endregion

		#region Action Methods

		/// <summary>
		/// The toolkit runs these inside transitions, each with the arguments of the signal being
		/// dispatched. This class never calls them directly.
		/// </summary>
		protected abstract void ProcessDefaultResponse(System.Object[] args);
		protected abstract void ProcessCannotExecuteError(System.Object[] args);
		protected abstract void ProcessCriticalError(System.Object[] args);
		protected abstract void ContinueSequenceExecution(System.Object[] args);
		protected abstract void Enqueue(System.Object[] args);
		protected abstract void SaveTransitionParameters(System.Object[] args);
		protected abstract void GetParameters(System.Object[] args);
		protected abstract void SetParameters(System.Object[] args);
		protected abstract void GetDocumentation(System.Object[] args);
		protected abstract void GetChannelParameters(System.Object[] args);
		protected abstract void SetChannelParameters(System.Object[] args);
		protected abstract void UploadRequest(System.Object[] args);
		protected abstract void DownloadRequest(System.Object[] args);
		protected abstract void IDtmSingleDeviceDataAccess_ItemListRequest_Request(System.Object[] args);
		protected abstract void IDtmSingleDeviceDataAccess_ReadRequest_Request(System.Object[] args);
		protected abstract void IDtmSingleDeviceDataAccess_WriteRequest_Request(System.Object[] args);
		protected abstract void RaiseDeactivatedEvent(System.Object[] args);
		protected abstract void ProcessNextSignal(System.Object[] args);
		protected abstract void RaiseReleasedEvent(System.Object[] args);
		protected abstract void CancelAction(System.Object[] args);
		protected abstract void Yield(System.Object[] args);
		protected abstract void UploadNotification(System.Object[] args);
		protected abstract void DownloadNotification(System.Object[] args);
		#endregion

		#region State IDs

		/// <summary>
		/// Each value is cast to int as the id of the matching state field.
		/// </summary>
		internal enum StateID
		{
			General,
			Initialized,
			NotStarted,
			Started,
			Activating,
			FatalError,
			Destroyed,
			Running,
			Idle,
			Active,
			Deactivating,
			Inactive,
			Disposing,
			WriteBusy
		}
		#endregion

		#region Initialization

		internal ParameterManagerAbstractStateMachine()
		{
			// The abstract action methods are bound to delegates here but not called, so no
			// override runs during binding. Entry handlers do run at the end of Initialize.
			Initialize();
		}

		private void Initialize()
		{
			// Order matters. States must exist before transitions, relationships and initial
			// states refer to them. Actions must exist before InitializeTransitions adds them, or
			// the still-null action fields would be added.
			InitializeStates();
			InitializeGuards();
			InitializeActions();
			InitializeTransitions();
			InitializeRelationships();
			InitializeHistoryTypes();
			InitializeInitialStates();
			// Called last, once hierarchy and initial states are set. Entering General descends
			// through Initialized to NotStarted. This runs from the base constructor, so any
			// override of EntryGeneral, EntryInitialized or EntryNotStarted runs before a derived
			// constructor body.
			Initialize(stateGeneral);
		}

		private void InitializeStates()
		{
			// State: General
			Sanford.StateMachineToolkit.EntryHandler entryHandlerGeneral = new Sanford.StateMachineToolkit.EntryHandler(this.EntryGeneral);
			Sanford.StateMachineToolkit.ExitHandler exitHandlerGeneral = new Sanford.StateMachineToolkit.ExitHandler(this.ExitGeneral);
			stateGeneral = new Sanford.StateMachineToolkit.State((int)StateID.General, entryHandlerGeneral, exitHandlerGeneral);

			// State: Initialized
			Sanford.StateMachineToolkit.EntryHandler entryHandlerInitialized = new Sanford.StateMachineToolkit.EntryHandler(this.EntryInitialized);
			Sanford.StateMachineToolkit.ExitHandler exitHandlerInitialized = new Sanford.StateMachineToolkit.ExitHandler(this.ExitInitialized);
			stateInitialized = new Sanford.StateMachineToolkit.State((int)StateID.Initialized, entryHandlerInitialized, exitHandlerInitialized);

			// State: NotStarted
			Sanford.StateMachineToolkit.EntryHandler entryHandlerNotStarted = new Sanford.StateMachineToolkit.EntryHandler(this.EntryNotStarted);
			Sanford.StateMachineToolkit.ExitHandler exitHandlerNotStarted = new Sanford.StateMachineToolkit.ExitHandler(this.ExitNotStarted);
			stateNotStarted = new Sanford.StateMachineToolkit.State((int)StateID.NotStarted, entryHandlerNotStarted, exitHandlerNotStarted);

			// State: Started
			Sanford.StateMachineToolkit.EntryHandler entryHandlerStarted = new Sanford.StateMachineToolkit.EntryHandler(this.EntryStarted);
			Sanford.StateMachineToolkit.ExitHandler exitHandlerStarted = new Sanford.StateMachineToolkit.ExitHandler(this.ExitStarted);
			stateStarted = new Sanford.StateMachineToolkit.State((int)StateID.Started, entryHandlerStarted, exitHandlerStarted);

			// State: Activating
			Sanford.StateMachineToolkit.EntryHandler entryHandlerActivating = new Sanford.StateMachineToolkit.EntryHandler(this.EntryActivating);
			Sanford.StateMachineToolkit.ExitHandler exitHandlerActivating = new Sanford.StateMachineToolkit.ExitHandler(this.ExitActivating);
			stateActivating = new Sanford.StateMachineToolkit.State((int)StateID.Activating, entryHandlerActivating, exitHandlerActivating);

			// State: FatalError
			Sanford.StateMachineToolkit.EntryHandler entryHandlerFatalError = new Sanford.StateMachineToolkit.EntryHandler(this.EntryFatalError);
			Sanford.StateMachineToolkit.ExitHandler exitHandlerFatalError = new Sanford.StateMachineToolkit.ExitHandler(this.ExitFatalError);
			stateFatalError = new Sanford.StateMachineToolkit.State((int)StateID.FatalError, entryHandlerFatalError, exitHandlerFatalError);

			// State: Destroyed
			Sanford.StateMachineToolkit.EntryHandler entryHandlerDestroyed = new Sanford.StateMachineToolkit.EntryHandler(this.EntryDestroyed);
			Sanford.StateMachineToolkit.ExitHandler exitHandlerDestroyed = new Sanford.StateMachineToolkit.ExitHandler(this.ExitDestroyed);
			stateDestroyed = new Sanford.StateMachineToolkit.State((int)StateID.Destroyed, entryHandlerDestroyed, exitHandlerDestroyed);

			// State: Running
			Sanford.StateMachineToolkit.EntryHandler entryHandlerRunning = new Sanford.StateMachineToolkit.EntryHandler(this.EntryRunning);
			Sanford.StateMachineToolkit.ExitHandler exitHandlerRunning = new Sanford.StateMachineToolkit.ExitHandler(this.ExitRunning);
			stateRunning = new Sanford.StateMachineToolkit.State((int)StateID.Running, entryHandlerRunning, exitHandlerRunning);

			// State: Idle
			Sanford.StateMachineToolkit.EntryHandler entryHandlerIdle = new Sanford.StateMachineToolkit.EntryHandler(this.EntryIdle);
			Sanford.StateMachineToolkit.ExitHandler exitHandlerIdle = new Sanford.StateMachineToolkit.ExitHandler(this.ExitIdle);
			stateIdle = new Sanford.StateMachineToolkit.State((int)StateID.Idle, entryHandlerIdle, exitHandlerIdle);

			// State: Active
			Sanford.StateMachineToolkit.EntryHandler entryHandlerActive = new Sanford.StateMachineToolkit.EntryHandler(this.EntryActive);
			Sanford.StateMachineToolkit.ExitHandler exitHandlerActive = new Sanford.StateMachineToolkit.ExitHandler(this.ExitActive);
			stateActive = new Sanford.StateMachineToolkit.State((int)StateID.Active, entryHandlerActive, exitHandlerActive);

			// State: Deactivating
			Sanford.StateMachineToolkit.EntryHandler entryHandlerDeactivating = new Sanford.StateMachineToolkit.EntryHandler(this.EntryDeactivating);
			Sanford.StateMachineToolkit.ExitHandler exitHandlerDeactivating = new Sanford.StateMachineToolkit.ExitHandler(this.ExitDeactivating);
			stateDeactivating = new Sanford.StateMachineToolkit.State((int)StateID.Deactivating, entryHandlerDeactivating, exitHandlerDeactivating);

			// State: Inactive
			Sanford.StateMachineToolkit.EntryHandler entryHandlerInactive = new Sanford.StateMachineToolkit.EntryHandler(this.EntryInactive);
			Sanford.StateMachineToolkit.ExitHandler exitHandlerInactive = new Sanford.StateMachineToolkit.ExitHandler(this.ExitInactive);
			stateInactive = new Sanford.StateMachineToolkit.State((int)StateID.Inactive, entryHandlerInactive, exitHandlerInactive);

			// State: Disposing
			Sanford.StateMachineToolkit.EntryHandler entryHandlerDisposing = new Sanford.StateMachineToolkit.EntryHandler(this.EntryDisposing);
			Sanford.StateMachineToolkit.ExitHandler exitHandlerDisposing = new Sanford.StateMachineToolkit.ExitHandler(this.ExitDisposing);
			stateDisposing = new Sanford.StateMachineToolkit.State((int)StateID.Disposing, entryHandlerDisposing, exitHandlerDisposing);

			// State: WriteBusy
			Sanford.StateMachineToolkit.EntryHandler entryHandlerWriteBusy = new Sanford.StateMachineToolkit.EntryHandler(this.EntryWriteBusy);
			Sanford.StateMachineToolkit.ExitHandler exitHandlerWriteBusy = new Sanford.StateMachineToolkit.ExitHandler(this.ExitWriteBusy);
			stateWriteBusy = new Sanford.StateMachineToolkit.State((int)StateID.WriteBusy, entryHandlerWriteBusy, exitHandlerWriteBusy);
		}

		private void InitializeGuards()
		{
			// No Guards defined.
		}

		private void InitializeActions()
		{
			actionProcessDefaultResponse = new Sanford.StateMachineToolkit.ActionHandler(this.ProcessDefaultResponse);
			actionProcessCannotExecuteError = new Sanford.StateMachineToolkit.ActionHandler(this.ProcessCannotExecuteError);
			actionProcessCriticalError = new Sanford.StateMachineToolkit.ActionHandler(this.ProcessCriticalError);
			actionContinueSequenceExecution = new Sanford.StateMachineToolkit.ActionHandler(this.ContinueSequenceExecution);
			actionEnqueue = new Sanford.StateMachineToolkit.ActionHandler(this.Enqueue);
			actionSaveTransitionParameters = new Sanford.StateMachineToolkit.ActionHandler(this.SaveTransitionParameters);
			actionGetParameters = new Sanford.StateMachineToolkit.ActionHandler(this.GetParameters);
			actionSetParameters = new Sanford.StateMachineToolkit.ActionHandler(this.SetParameters);
			actionGetDocumentation = new Sanford.StateMachineToolkit.ActionHandler(this.GetDocumentation);
			actionGetChannelParameters = new Sanford.StateMachineToolkit.ActionHandler(this.GetChannelParameters);
			actionSetChannelParameters = new Sanford.StateMachineToolkit.ActionHandler(this.SetChannelParameters);
			actionUploadRequest = new Sanford.StateMachineToolkit.ActionHandler(this.UploadRequest);
			actionDownloadRequest = new Sanford.StateMachineToolkit.ActionHandler(this.DownloadRequest);
			actionIDtmSingleDeviceDataAccess_ItemListRequest_Request = new Sanford.StateMachineToolkit.ActionHandler(this.IDtmSingleDeviceDataAccess_ItemListRequest_Request);
			actionIDtmSingleDeviceDataAccess_ReadRequest_Request = new Sanford.StateMachineToolkit.ActionHandler(this.IDtmSingleDeviceDataAccess_ReadRequest_Request);
			actionIDtmSingleDeviceDataAccess_WriteRequest_Request = new Sanford.StateMachineToolkit.ActionHandler(this.IDtmSingleDeviceDataAccess_WriteRequest_Request);
			actionRaiseDeactivatedEvent = new Sanford.StateMachineToolkit.ActionHandler(this.RaiseDeactivatedEvent);
			actionProcessNextSignal = new Sanford.StateMachineToolkit.ActionHandler(this.ProcessNextSignal);
			actionRaiseReleasedEvent = new Sanford.StateMachineToolkit.ActionHandler(this.RaiseReleasedEvent);
			actionCancelAction = new Sanford.StateMachineToolkit.ActionHandler(this.CancelAction);
			actionYield = new Sanford.StateMachineToolkit.ActionHandler(this.Yield);
			actionUploadNotification = new Sanford.StateMachineToolkit.ActionHandler(this.UploadNotification);
			actionDownloadNotification = new Sanford.StateMachineToolkit.ActionHandler(this.DownloadNotification);
		}

		private void InitializeTransitions()
		{
			// A null first argument means the transition has no guard. A transition without a
			// target state is internal, so no exit or entry handlers run for it.
			Sanford.StateMachineToolkit.Transition transition;

			// From: Activating
			// When: FDTSignals.IDtmParameter.Incoming.GetParameters.Request (Internal Transition)
			// To: Activating
			transition = new Sanford.StateMachineToolkit.Transition(null);
			transition.Actions.Add(actionEnqueue);
			// Activating queues every request that Initialized would refuse.
			stateActivating.Transitions.Add((int)FDTSignals.IDtmParameter.Incoming.GetParameters.Request, transition);

			// From: Activating
			// When: FDTSignals.IDtmParameter.Incoming.SetParameters.Request (Internal Transition)
			// To: Activating
			transition = new Sanford.StateMachineToolkit.Transition(null);
			transition.Actions.Add(actionEnqueue);
			stateActivating.Transitions.Add((int)FDTSignals.IDtmParameter.Incoming.SetParameters.Request, transition);

			// From: Activating
			// When: FDTSignals.IDtmDocumentation.GetDocumentation.Request (Internal Transition)
			// To: Activating
			transition = new Sanford.StateMachineToolkit.Transition(null);
			transition.Actions.Add(actionEnqueue);
			stateActivating.Transitions.Add((int)FDTSignals.IDtmDocumentation.GetDocumentation.Request, transition);

			// From: Activating
			// When: FDTSignals.IFdtChannel.GetChannelParameters.Request (Internal Transition)
			// To: Activating
			transition = new Sanford.StateMachineToolkit.Transition(null);
			transition.Actions.Add(actionEnqueue);
			stateActivating.Transitions.Add((int)FDTSignals.IFdtChannel.GetChannelParameters.Request, transition);

			// From: Activating
			// When: FDTSignals.IFdtChannel.SetChannelParameters.Request (Internal Transition)
			// To: Activating
			transition = new Sanford.StateMachineToolkit.Transition(null);
			transition.Actions.Add(actionEnqueue);
			stateActivating.Transitions.Add((int)FDTSignals.IFdtChannel.SetChannelParameters.Request, transition);

			// From: Activating
			// When: FDTSignals.IDtmOnlineParameter.UploadRequest.Request (Internal Transition)
			// To: Activating
			transition = new Sanford.StateMachineToolkit.Transition(null);
			transition.Actions.Add(actionEnqueue);
			stateActivating.Transitions.Add((int)FDTSignals.IDtmOnlineParameter.UploadRequest.Request, transition);

			// From: Activating
			// When: FDTSignals.IDtmOnlineParameter.DownloadRequest.Request (Internal Transition)
			// To: Activating
			transition = new Sanford.StateMachineToolkit.Transition(null);
			transition.Actions.Add(actionEnqueue);
			stateActivating.Transitions.Add((int)FDTSignals.IDtmOnlineParameter.DownloadRequest.Request, transition);

			// From: Activating
			// When: FDTSignals.IDtmOnlineParameter.CancelAction.Request (Internal Transition)
			// To: Activating
			transition = new Sanford.StateMachineToolkit.Transition(null);
			transition.Actions.Add(actionEnqueue);
			stateActivating.Transitions.Add((int)FDTSignals.IDtmOnlineParameter.CancelAction.Request, transition);

			// From: Activating
			// When: Deactivate (Internal Transition)
			// To: Activating
			transition = new Sanford.StateMachineToolkit.Transition(null);
			// Deactivate during activation is queued instead of reaching Initialized's
			// critical-error handler.
			transition.Actions.Add(actionEnqueue);
			stateActivating.Transitions.Add((int)InternalSignals.Managers.Deactivate, transition);

			// From: Activating
			// When: Close (Internal Transition)
			// To: Activating
			transition = new Sanford.StateMachineToolkit.Transition(null);
			// Close during activation is a critical error. Initialized's Close-to-Destroyed does
			// not apply in this substate.
			transition.Actions.Add(actionProcessCriticalError);
			stateActivating.Transitions.Add((int)InternalSignals.Managers.Close, transition);

			// From: Activating
			// When: ParameterManagerSequenceSignals.Activate.Failed
			// To: FatalError
			transition = new Sanford.StateMachineToolkit.Transition(null, stateFatalError);
			// Failed activation, deactivation and disposal all end in FatalError, which has no way
			// out. Only ProcessDefaultResponse, defined on General, is still handled there.
			transition.Actions.Add(actionSaveTransitionParameters);
			stateActivating.Transitions.Add((int)ParameterManagerSequenceSignals.Activate.Failed, transition);

			// From: Activating
			// When: ParameterManagerSequenceSignals.Activate.Succeeded
			// To: Running
			transition = new Sanford.StateMachineToolkit.Transition(null, stateRunning);
			// Entering Running follows initial states to Idle and then Active. Running is only
			// entered through this transition, so Idle has no history yet.
			stateActivating.Transitions.Add((int)ParameterManagerSequenceSignals.Activate.Succeeded, transition);

			// From: Active
			// When: Deactivate (External Transition)
			// To: Deactivating
			transition = new Sanford.StateMachineToolkit.Transition(null, stateDeactivating);
			// Only Active starts deactivation. A Deactivate in Inactive falls through to Running
			// and is a critical error.
			stateActive.Transitions.Add((int)InternalSignals.Managers.Deactivate, transition);

			// From: Deactivating
			// When: ParameterManagerSequenceSignals.Deactivate.Failed
			// To: FatalError
			transition = new Sanford.StateMachineToolkit.Transition(null, stateFatalError);
			transition.Actions.Add(actionSaveTransitionParameters);
			stateDeactivating.Transitions.Add((int)ParameterManagerSequenceSignals.Deactivate.Failed, transition);

			// From: Deactivating
			// When: ParameterManagerSequenceSignals.Deactivate.Succeeded
			// To: Inactive
			transition = new Sanford.StateMachineToolkit.Transition(null, stateInactive);
			// RaiseDeactivatedEvent runs only on success. Failure goes to FatalError without it.
			transition.Actions.Add(actionRaiseDeactivatedEvent);
			stateDeactivating.Transitions.Add((int)ParameterManagerSequenceSignals.Deactivate.Succeeded, transition);

			// From: Deactivating
			// When: FDTSignals.IDtmParameter.Incoming.GetParameters.Request (Internal Transition)
			// To: Deactivating
			transition = new Sanford.StateMachineToolkit.Transition(null);
			// Requests during deactivation are queued rather than served by Idle.
			transition.Actions.Add(actionEnqueue);
			stateDeactivating.Transitions.Add((int)FDTSignals.IDtmParameter.Incoming.GetParameters.Request, transition);

			// From: Deactivating
			// When: FDTSignals.IDtmParameter.Incoming.SetParameters.Request (Internal Transition)
			// To: Deactivating
			transition = new Sanford.StateMachineToolkit.Transition(null);
			transition.Actions.Add(actionEnqueue);
			stateDeactivating.Transitions.Add((int)FDTSignals.IDtmParameter.Incoming.SetParameters.Request, transition);

			// From: Deactivating
			// When: FDTSignals.IDtmDocumentation.GetDocumentation.Request (Internal Transition)
			// To: Deactivating
			transition = new Sanford.StateMachineToolkit.Transition(null);
			transition.Actions.Add(actionEnqueue);
			stateDeactivating.Transitions.Add((int)FDTSignals.IDtmDocumentation.GetDocumentation.Request, transition);

			// From: Deactivating
			// When: FDTSignals.IFdtChannel.GetChannelParameters.Request (Internal Transition)
			// To: Deactivating
			transition = new Sanford.StateMachineToolkit.Transition(null);
			transition.Actions.Add(actionEnqueue);
			stateDeactivating.Transitions.Add((int)FDTSignals.IFdtChannel.GetChannelParameters.Request, transition);

			// From: Deactivating
			// When: FDTSignals.IFdtChannel.SetChannelParameters.Request (Internal Transition)
			// To: Deactivating
			transition = new Sanford.StateMachineToolkit.Transition(null);
			transition.Actions.Add(actionEnqueue);
			stateDeactivating.Transitions.Add((int)FDTSignals.IFdtChannel.SetChannelParameters.Request, transition);

			// From: Deactivating
			// When: FDTSignals.IDtmOnlineParameter.UploadRequest.Request (Internal Transition)
			// To: Deactivating
			transition = new Sanford.StateMachineToolkit.Transition(null);
			transition.Actions.Add(actionEnqueue);
			stateDeactivating.Transitions.Add((int)FDTSignals.IDtmOnlineParameter.UploadRequest.Request, transition);

			// From: Deactivating
			// When: FDTSignals.IDtmOnlineParameter.DownloadRequest.Request (Internal Transition)
			// To: Deactivating
			transition = new Sanford.StateMachineToolkit.Transition(null);
			transition.Actions.Add(actionEnqueue);
			stateDeactivating.Transitions.Add((int)FDTSignals.IDtmOnlineParameter.DownloadRequest.Request, transition);

			// From: Deactivating
			// When: FDTSignals.IDtmOnlineParameter.CancelAction.Request (Internal Transition)
			// To: Deactivating
			transition = new Sanford.StateMachineToolkit.Transition(null);
			transition.Actions.Add(actionEnqueue);
			stateDeactivating.Transitions.Add((int)FDTSignals.IDtmOnlineParameter.CancelAction.Request, transition);

			// From: Deactivating
			// When: Deactivate (Internal Transition)
			// To: Deactivating
			transition = new Sanford.StateMachineToolkit.Transition(null);
			transition.Actions.Add(actionEnqueue);
			// A repeated Deactivate while deactivating is queued, not treated as an error.
			stateDeactivating.Transitions.Add((int)InternalSignals.Managers.Deactivate, transition);

			// From: Disposing
			// When: ParameterManagerSequenceSignals.Disposing.Succeeded (External Transition)
			// To: Destroyed
			transition = new Sanford.StateMachineToolkit.Transition(null, stateDestroyed);
			// RaiseReleasedEvent runs only on this path into Destroyed.
			transition.Actions.Add(actionRaiseReleasedEvent);
			stateDisposing.Transitions.Add((int)ParameterManagerSequenceSignals.Disposing.Succeeded, transition);

			// From: Disposing
			// When: ParameterManagerSequenceSignals.Disposing.Failed (External Transition)
			// To: FatalError
			transition = new Sanford.StateMachineToolkit.Transition(null, stateFatalError);
			transition.Actions.Add(actionSaveTransitionParameters);
			stateDisposing.Transitions.Add((int)ParameterManagerSequenceSignals.Disposing.Failed, transition);

			// From: General
			// When: InternalSignals.ProcessDefaultResponse (Internal Transition)
			// To: STATE_ANY
			transition = new Sanford.StateMachineToolkit.Transition(null);
			// Placed on the root so default responses are processed in every state, Destroyed and
			// FatalError included. No substate overrides this signal.
			transition.Actions.Add(actionProcessDefaultResponse);
			stateGeneral.Transitions.Add((int)InternalSignals.ProcessDefaultResponse, transition);

			// From: Idle
			// When: FDTSignals.IDtmParameter.Incoming.GetParameters.Request (Internal Transition)
			// To: Idle
			transition = new Sanford.StateMachineToolkit.Transition(null);
			// Active defines no request transitions of its own, so these Idle handlers serve it.
			// Deactivating and Inactive override them by queueing or refusing.
			transition.Actions.Add(actionGetParameters);
			stateIdle.Transitions.Add((int)FDTSignals.IDtmParameter.Incoming.GetParameters.Request, transition);

			// From: Idle
			// When: FDTSignals.IDtmParameter.Incoming.SetParameters.Request (External Transition)
			// To: WriteBusy
			transition = new Sanford.StateMachineToolkit.Transition(null, stateWriteBusy);
			// SetParameters, upload and download leave Idle for WriteBusy. Get requests stay in
			// Idle as internal transitions.
			transition.Actions.Add(actionSetParameters);
			stateIdle.Transitions.Add((int)FDTSignals.IDtmParameter.Incoming.SetParameters.Request, transition);

			// From: Idle
			// When: FDTSignals.IDtmDocumentation.GetDocumentation.Request (Internal Transition)
			// To: Idle
			transition = new Sanford.StateMachineToolkit.Transition(null);
			transition.Actions.Add(actionGetDocumentation);
			stateIdle.Transitions.Add((int)FDTSignals.IDtmDocumentation.GetDocumentation.Request, transition);

			// From: Idle
			// When: FDTSignals.IFdtChannel.GetChannelParameters.Request (Internal Transition)
			// To: Idle
			transition = new Sanford.StateMachineToolkit.Transition(null);
			transition.Actions.Add(actionGetChannelParameters);
			stateIdle.Transitions.Add((int)FDTSignals.IFdtChannel.GetChannelParameters.Request, transition);

			// From: Idle
			// When: FDTSignals.IFdtChannel.SetChannelParameters.Request (Internal Transition)
			// To: Idle
			transition = new Sanford.StateMachineToolkit.Transition(null);
			transition.Actions.Add(actionSetChannelParameters);
			stateIdle.Transitions.Add((int)FDTSignals.IFdtChannel.SetChannelParameters.Request, transition);

			// From: Idle
			// When: FDTSignals.IDtmOnlineParameter.UploadRequest.Request (External Transition)
			// To: WriteBusy
			transition = new Sanford.StateMachineToolkit.Transition(null, stateWriteBusy);
			transition.Actions.Add(actionUploadRequest);
			stateIdle.Transitions.Add((int)FDTSignals.IDtmOnlineParameter.UploadRequest.Request, transition);

			// From: Idle
			// When: FDTSignals.IDtmOnlineParameter.DownloadRequest.Request (External Transition)
			// To: WriteBusy
			transition = new Sanford.StateMachineToolkit.Transition(null, stateWriteBusy);
			transition.Actions.Add(actionDownloadRequest);
			stateIdle.Transitions.Add((int)FDTSignals.IDtmOnlineParameter.DownloadRequest.Request, transition);

			// From: Idle
			// When: FDTSignals.IDtmSingleDeviceDataAccess.ItemListRequest.Request (Internal Transition)
			// To: Idle
			transition = new Sanford.StateMachineToolkit.Transition(null);
			// Deactivating and Inactive have no entries for data-access requests, so these Idle
			// transitions serve all three Idle substates.
			transition.Actions.Add(actionIDtmSingleDeviceDataAccess_ItemListRequest_Request);
			stateIdle.Transitions.Add((int)FDTSignals.IDtmSingleDeviceDataAccess.ItemListRequest.Request, transition);

			// From: Idle
			// When: FDTSignals.IDtmSingleDeviceDataAccess.ReadRequest.Request (Internal Transition)
			// To: Idle
			transition = new Sanford.StateMachineToolkit.Transition(null);
			transition.Actions.Add(actionIDtmSingleDeviceDataAccess_ReadRequest_Request);
			stateIdle.Transitions.Add((int)FDTSignals.IDtmSingleDeviceDataAccess.ReadRequest.Request, transition);

			// From: Idle
			// When: FDTSignals.IDtmSingleDeviceDataAccess.WriteRequest.Request (Internal Transition)
			// To: Idle
			transition = new Sanford.StateMachineToolkit.Transition(null);
			transition.Actions.Add(actionIDtmSingleDeviceDataAccess_WriteRequest_Request);
			stateIdle.Transitions.Add((int)FDTSignals.IDtmSingleDeviceDataAccess.WriteRequest.Request, transition);

			// From: Inactive
			// When: FDTSignals.IDtmParameter.Incoming.GetParameters.Request (Internal Transition)
			// To: Inactive
			transition = new Sanford.StateMachineToolkit.Transition(null);
			// The refusal is reported first, then ProcessNextSignal takes the next signal.
			// Requests queued during Deactivating are refused by these entries once Inactive is
			// reached.
			transition.Actions.Add(actionProcessCannotExecuteError);
			transition.Actions.Add(actionProcessNextSignal);
			stateInactive.Transitions.Add((int)FDTSignals.IDtmParameter.Incoming.GetParameters.Request, transition);

			// From: Inactive
			// When: FDTSignals.IDtmParameter.Incoming.SetParameters.Request (Internal Transition)
			// To: Inactive
			transition = new Sanford.StateMachineToolkit.Transition(null);
			transition.Actions.Add(actionProcessCannotExecuteError);
			transition.Actions.Add(actionProcessNextSignal);
			stateInactive.Transitions.Add((int)FDTSignals.IDtmParameter.Incoming.SetParameters.Request, transition);

			// From: Inactive
			// When: FDTSignals.IDtmDocumentation.GetDocumentation.Request (Internal Transition)
			// To: Inactive
			transition = new Sanford.StateMachineToolkit.Transition(null);
			transition.Actions.Add(actionProcessCannotExecuteError);
			transition.Actions.Add(actionProcessNextSignal);
			stateInactive.Transitions.Add((int)FDTSignals.IDtmDocumentation.GetDocumentation.Request, transition);

			// From: Inactive
			// When: FDTSignals.IFdtChannel.GetChannelParameters.Request (Internal Transition)
			// To: Inactive
			transition = new Sanford.StateMachineToolkit.Transition(null);
			transition.Actions.Add(actionProcessCannotExecuteError);
			transition.Actions.Add(actionProcessNextSignal);
			stateInactive.Transitions.Add((int)FDTSignals.IFdtChannel.GetChannelParameters.Request, transition);

			// From: Inactive
			// When: FDTSignals.IFdtChannel.SetChannelParameters.Request (Internal Transition)
			// To: Inactive
			transition = new Sanford.StateMachineToolkit.Transition(null);
			transition.Actions.Add(actionProcessCannotExecuteError);
			transition.Actions.Add(actionProcessNextSignal);
			stateInactive.Transitions.Add((int)FDTSignals.IFdtChannel.SetChannelParameters.Request, transition);

			// From: Inactive
			// When: FDTSignals.IDtmOnlineParameter.UploadRequest.Request (Internal Transition)
			// To: Inactive
			transition = new Sanford.StateMachineToolkit.Transition(null);
			transition.Actions.Add(actionProcessCannotExecuteError);
			transition.Actions.Add(actionProcessNextSignal);
			stateInactive.Transitions.Add((int)FDTSignals.IDtmOnlineParameter.UploadRequest.Request, transition);

			// From: Inactive
			// When: FDTSignals.IDtmOnlineParameter.DownloadRequest.Request (Internal Transition)
			// To: Inactive
			transition = new Sanford.StateMachineToolkit.Transition(null);
			transition.Actions.Add(actionProcessCannotExecuteError);
			transition.Actions.Add(actionProcessNextSignal);
			stateInactive.Transitions.Add((int)FDTSignals.IDtmOnlineParameter.DownloadRequest.Request, transition);

			// From: Inactive
			// When: FDTSignals.IDtmOnlineParameter.CancelAction.Request (Internal Transition)
			// To: Inactive
			transition = new Sanford.StateMachineToolkit.Transition(null);
			transition.Actions.Add(actionProcessCannotExecuteError);
			transition.Actions.Add(actionProcessNextSignal);
			stateInactive.Transitions.Add((int)FDTSignals.IDtmOnlineParameter.CancelAction.Request, transition);

			// From: Inactive
			// When: Close (External Transition)
			// To: Disposing
			transition = new Sanford.StateMachineToolkit.Transition(null, stateDisposing);
			// Within Running, Close is accepted only from Inactive. In Active, Deactivating,
			// WriteBusy and Disposing it falls through to Running's critical error.
			stateInactive.Transitions.Add((int)InternalSignals.Managers.Close, transition);

			// From: Initialized
			// When: FDTSignals.IDtmParameter.Incoming.GetParameters.Request (Internal Transition)
			// To: Initialized
			transition = new Sanford.StateMachineToolkit.Transition(null);
			// These refusals cover NotStarted and Started, and Activating overrides them by
			// queueing. Unlike Inactive, no ProcessNextSignal follows the refusal here.
			transition.Actions.Add(actionProcessCannotExecuteError);
			stateInitialized.Transitions.Add((int)FDTSignals.IDtmParameter.Incoming.GetParameters.Request, transition);

			// From: Initialized
			// When: FDTSignals.IDtmParameter.Incoming.SetParameters.Request (Internal Transition)
			// To: Initialized
			transition = new Sanford.StateMachineToolkit.Transition(null);
			transition.Actions.Add(actionProcessCannotExecuteError);
			stateInitialized.Transitions.Add((int)FDTSignals.IDtmParameter.Incoming.SetParameters.Request, transition);

			// From: Initialized
			// When: FDTSignals.IDtmDocumentation.GetDocumentation.Request (Internal Transition)
			// To: Initialized
			transition = new Sanford.StateMachineToolkit.Transition(null);
			transition.Actions.Add(actionProcessCannotExecuteError);
			stateInitialized.Transitions.Add((int)FDTSignals.IDtmDocumentation.GetDocumentation.Request, transition);

			// From: Initialized
			// When: FDTSignals.IFdtChannel.GetChannelParameters.Request (Internal Transition)
			// To: Initialized
			transition = new Sanford.StateMachineToolkit.Transition(null);
			transition.Actions.Add(actionProcessCannotExecuteError);
			stateInitialized.Transitions.Add((int)FDTSignals.IFdtChannel.GetChannelParameters.Request, transition);

			// From: Initialized
			// When: FDTSignals.IFdtChannel.SetChannelParameters.Request (Internal Transition)
			// To: Initialized
			transition = new Sanford.StateMachineToolkit.Transition(null);
			transition.Actions.Add(actionProcessCannotExecuteError);
			stateInitialized.Transitions.Add((int)FDTSignals.IFdtChannel.SetChannelParameters.Request, transition);

			// From: Initialized
			// When: FDTSignals.IDtmOnlineParameter.UploadRequest.Request (Internal Transition)
			// To: Initialized
			transition = new Sanford.StateMachineToolkit.Transition(null);
			transition.Actions.Add(actionProcessCannotExecuteError);
			stateInitialized.Transitions.Add((int)FDTSignals.IDtmOnlineParameter.UploadRequest.Request, transition);

			// From: Initialized
			// When: FDTSignals.IDtmOnlineParameter.DownloadRequest.Request (Internal Transition)
			// To: Initialized
			transition = new Sanford.StateMachineToolkit.Transition(null);
			transition.Actions.Add(actionProcessCannotExecuteError);
			stateInitialized.Transitions.Add((int)FDTSignals.IDtmOnlineParameter.DownloadRequest.Request, transition);

			// From: Initialized
			// When: FDTSignals.IDtmOnlineParameter.CancelAction.Request (Internal Transition)
			// To: Initialized
			transition = new Sanford.StateMachineToolkit.Transition(null);
			transition.Actions.Add(actionProcessCannotExecuteError);
			stateInitialized.Transitions.Add((int)FDTSignals.IDtmOnlineParameter.CancelAction.Request, transition);

			// From: Initialized
			// When: FDTSignals.IDtm.InvokeFunctionRequest.Request (Internal Transition)
			// To: Initialized
			transition = new Sanford.StateMachineToolkit.Transition(null);
			transition.Actions.Add(actionProcessCannotExecuteError);
			stateInitialized.Transitions.Add((int)FDTSignals.IDtm.InvokeFunctionRequest.Request, transition);

			// From: Initialized
			// When: Deactivate (Internal Transition)
			// To: Initialized
			transition = new Sanford.StateMachineToolkit.Transition(null);
			// Lifecycle signals out of order are critical errors, not refusals. Start in
			// NotStarted and Activate in Started override these. What remains are skipped or
			// repeated steps: Activate in NotStarted or Activating, Start in Started or
			// Activating, Deactivate before Activating.
			transition.Actions.Add(actionProcessCriticalError);
			stateInitialized.Transitions.Add((int)InternalSignals.Managers.Deactivate, transition);

			// From: Initialized
			// When: Activate (Internal Transition)
			// To: Initialized
			transition = new Sanford.StateMachineToolkit.Transition(null);
			transition.Actions.Add(actionProcessCriticalError);
			stateInitialized.Transitions.Add((int)InternalSignals.Managers.Activate, transition);

			// From: Initialized
			// When: Start (Internal Transition)
			// To: Initialized
			transition = new Sanford.StateMachineToolkit.Transition(null);
			transition.Actions.Add(actionProcessCriticalError);
			stateInitialized.Transitions.Add((int)InternalSignals.Managers.Start, transition);

			// From: Initialized
			// When: Close (External Transition)
			// To: Destroyed
			transition = new Sanford.StateMachineToolkit.Transition(null, stateDestroyed);
			// Close reaches Destroyed directly only from NotStarted, because Started and
			// Activating override it with a critical error. This path skips Disposing, so no
			// Released event is raised.
			stateInitialized.Transitions.Add((int)InternalSignals.Managers.Close, transition);

			// From: Initialized
			// When: InternalSignals.ContinueSequenceExecution (Internal Transition)
			// To: STATE_ANY
			transition = new Sanford.StateMachineToolkit.Transition(null);
			// ContinueSequenceExecution is handled only under Initialized and Running. General has
			// no transition for it.
			transition.Actions.Add(actionContinueSequenceExecution);
			stateInitialized.Transitions.Add((int)InternalSignals.ContinueSequenceExecution, transition);

			// From: NotStarted
			// When: Start
			// To: Started
			transition = new Sanford.StateMachineToolkit.Transition(null, stateStarted);
			// The only way into Started.
			stateNotStarted.Transitions.Add((int)InternalSignals.Managers.Start, transition);

			// From: Running
			// When: Deactivate (Internal Transition)
			// To: Running
			transition = new Sanford.StateMachineToolkit.Transition(null);
			transition.Actions.Add(actionProcessCriticalError);
			stateRunning.Transitions.Add((int)InternalSignals.Managers.Deactivate, transition);

			// From: Running
			// When: Activate (Internal Transition)
			// To: Running
			transition = new Sanford.StateMachineToolkit.Transition(null);
			transition.Actions.Add(actionProcessCriticalError);
			stateRunning.Transitions.Add((int)InternalSignals.Managers.Activate, transition);

			// From: Running
			// When: Start (Internal Transition)
			// To: Running
			transition = new Sanford.StateMachineToolkit.Transition(null);
			transition.Actions.Add(actionProcessCriticalError);
			stateRunning.Transitions.Add((int)InternalSignals.Managers.Start, transition);

			// From: Running
			// When: Close (Internal Transition)
			// To: Running
			transition = new Sanford.StateMachineToolkit.Transition(null);
			// Applies to every Running substate except Inactive, which overrides Close.
			transition.Actions.Add(actionProcessCriticalError);
			stateRunning.Transitions.Add((int)InternalSignals.Managers.Close, transition);

			// From: Running
			// When: InternalSignals.ContinueSequenceExecution (Internal Transition)
			// To: STATE_ANY
			transition = new Sanford.StateMachineToolkit.Transition(null);
			transition.Actions.Add(actionContinueSequenceExecution);
			stateRunning.Transitions.Add((int)InternalSignals.ContinueSequenceExecution, transition);

			// From: Started
			// When: Activate
			// To: Activating
			transition = new Sanford.StateMachineToolkit.Transition(null, stateActivating);
			// The only path from Initialized into Running is through Activating.
			stateStarted.Transitions.Add((int)InternalSignals.Managers.Activate, transition);

			// From: Started
			// When: Close (Internal Transition)
			// To: Started
			transition = new Sanford.StateMachineToolkit.Transition(null);
			transition.Actions.Add(actionProcessCriticalError);
			stateStarted.Transitions.Add((int)InternalSignals.Managers.Close, transition);

			// From: WriteBusy
			// When: FDTSignals.IDtmParameter.Incoming.GetParameters.Request (Internal Transition)
			// To: WriteBusy
			transition = new Sanford.StateMachineToolkit.Transition(null);
			transition.Actions.Add(actionGetParameters);
			stateWriteBusy.Transitions.Add((int)FDTSignals.IDtmParameter.Incoming.GetParameters.Request, transition);

			// From: WriteBusy
			// When: FDTSignals.IDtmParameter.Incoming.SetParameters.Request (Internal Transition)
			// To: WriteBusy
			transition = new Sanford.StateMachineToolkit.Transition(null);
			// A second SetParameters, upload or download waits in the queue while one write is in
			// progress. Reads, documentation and channel requests below are served in place
			// meanwhile.
			transition.Actions.Add(actionEnqueue);
			stateWriteBusy.Transitions.Add((int)FDTSignals.IDtmParameter.Incoming.SetParameters.Request, transition);

			// From: WriteBusy
			// When: FDTSignals.IDtmDocumentation.GetDocumentation.Request (Internal Transition)
			// To: WriteBusy
			transition = new Sanford.StateMachineToolkit.Transition(null);
			transition.Actions.Add(actionGetDocumentation);
			stateWriteBusy.Transitions.Add((int)FDTSignals.IDtmDocumentation.GetDocumentation.Request, transition);

			// From: WriteBusy
			// When: FDTSignals.IFdtChannel.GetChannelParameters.Request (Internal Transition)
			// To: WriteBusy
			transition = new Sanford.StateMachineToolkit.Transition(null);
			transition.Actions.Add(actionGetChannelParameters);
			stateWriteBusy.Transitions.Add((int)FDTSignals.IFdtChannel.GetChannelParameters.Request, transition);

			// From: WriteBusy
			// When: FDTSignals.IFdtChannel.SetChannelParameters.Request (Internal Transition)
			// To: WriteBusy
			transition = new Sanford.StateMachineToolkit.Transition(null);
			transition.Actions.Add(actionSetChannelParameters);
			stateWriteBusy.Transitions.Add((int)FDTSignals.IFdtChannel.SetChannelParameters.Request, transition);

			// From: WriteBusy
			// When: FDTSignals.IDtmOnlineParameter.UploadRequest.Request (Internal Transition)
			// To: WriteBusy
			transition = new Sanford.StateMachineToolkit.Transition(null);
			transition.Actions.Add(actionEnqueue);
			stateWriteBusy.Transitions.Add((int)FDTSignals.IDtmOnlineParameter.UploadRequest.Request, transition);

			// From: WriteBusy
			// When: FDTSignals.IDtmOnlineParameter.DownloadRequest.Request (Internal Transition)
			// To: WriteBusy
			transition = new Sanford.StateMachineToolkit.Transition(null);
			transition.Actions.Add(actionEnqueue);
			stateWriteBusy.Transitions.Add((int)FDTSignals.IDtmOnlineParameter.DownloadRequest.Request, transition);

			// From: WriteBusy
			// When: FDTSignals.IDtmOnlineParameter.CancelAction.Request (Internal Transition)
			// To: WriteBusy
			transition = new Sanford.StateMachineToolkit.Transition(null);
			// Only WriteBusy acts on a cancel request. Activating and Deactivating queue it, and
			// Initialized and Inactive refuse it.
			transition.Actions.Add(actionCancelAction);
			stateWriteBusy.Transitions.Add((int)FDTSignals.IDtmOnlineParameter.CancelAction.Request, transition);

			// From: WriteBusy
			// When: CoDIASignals.FDTParametersPort.UploadDownloadService.StartUpload.Response (Internal Transition)
			// To: WriteBusy
			transition = new Sanford.StateMachineToolkit.Transition(null);
			// Service responses to starting or cancelling a transfer are answered with Yield. They
			// never change state.
			transition.Actions.Add(actionYield);
			stateWriteBusy.Transitions.Add((int)CoDIASignals.FDTParametersPort.UploadDownloadService.StartUpload.Response, transition);

			// From: WriteBusy
			// When: CoDIASignals.FDTParametersPort.UploadDownloadService.StartDownload.Response (Internal Transition)
			// To: WriteBusy
			transition = new Sanford.StateMachineToolkit.Transition(null);
			transition.Actions.Add(actionYield);
			stateWriteBusy.Transitions.Add((int)CoDIASignals.FDTParametersPort.UploadDownloadService.StartDownload.Response, transition);

			// From: WriteBusy
			// When: CoDIASignals.FDTParametersPort.UploadDownloadService.Cancel.Response (Internal Transition)
			// To: WriteBusy
			transition = new Sanford.StateMachineToolkit.Transition(null);
			transition.Actions.Add(actionYield);
			stateWriteBusy.Transitions.Add((int)CoDIASignals.FDTParametersPort.UploadDownloadService.Cancel.Response, transition);

			// From: WriteBusy
			// When: CoDIASignals.FDTParametersPort.UploadDownloadService.UploadFinishedNotification (Internal Transition)
			// To: WriteBusy
			transition = new Sanford.StateMachineToolkit.Transition(null);
			// Completion notice from the upload/download service. The host's OnUploadFinished
			// response is handled separately by Yield.
			transition.Actions.Add(actionUploadNotification);
			stateWriteBusy.Transitions.Add((int)CoDIASignals.FDTParametersPort.UploadDownloadService.UploadFinishedNotification, transition);

			// From: WriteBusy
			// When: FDTSignals.IDtmEvents.OnUploadFinished.Response (Internal Transition)
			// To: WriteBusy
			transition = new Sanford.StateMachineToolkit.Transition(null);
			transition.Actions.Add(actionYield);
			stateWriteBusy.Transitions.Add((int)FDTSignals.IDtmEvents.OnUploadFinished.Response, transition);

			// From: WriteBusy
			// When: CoDIASignals.FDTParametersPort.UploadDownloadService.DownloadFinishedNotification (Internal Transition)
			// To: WriteBusy
			transition = new Sanford.StateMachineToolkit.Transition(null);
			transition.Actions.Add(actionDownloadNotification);
			stateWriteBusy.Transitions.Add((int)CoDIASignals.FDTParametersPort.UploadDownloadService.DownloadFinishedNotification, transition);

			// From: WriteBusy
			// When: FDTSignals.IDtmEvents.OnDownloadFinished.Response (Internal Transition)
			// To: WriteBusy
			transition = new Sanford.StateMachineToolkit.Transition(null);
			transition.Actions.Add(actionYield);
			stateWriteBusy.Transitions.Add((int)FDTSignals.IDtmEvents.OnDownloadFinished.Response, transition);

			// From: WriteBusy
			// When: Deactivate (Internal Transition)
			// To: WriteBusy
			transition = new Sanford.StateMachineToolkit.Transition(null);
			// Deactivate during a write is queued. If it fell through to Running it would be a
			// critical error.
			transition.Actions.Add(actionEnqueue);
			stateWriteBusy.Transitions.Add((int)InternalSignals.Managers.Deactivate, transition);

			// From: WriteBusy
			// When: ParameterManagerSequenceSignals.SetParameters.Succeeded
			// To: SubstateHistory(Idle)
			transition = new Sanford.StateMachineToolkit.Transition(null, stateIdle);
			// Targets Idle, but through Idle's shallow history this lands back in the substate
			// that was left when the write began. A failed write ends here too. Failed activation,
			// deactivation or disposal goes to FatalError instead.
			stateWriteBusy.Transitions.Add((int)ParameterManagerSequenceSignals.SetParameters.Succeeded, transition);

			// From: WriteBusy
			// When: ParameterManagerSequenceSignals.SetParameters.Failed
			// To: SubstateHistory(Idle)
			transition = new Sanford.StateMachineToolkit.Transition(null, stateIdle);
			stateWriteBusy.Transitions.Add((int)ParameterManagerSequenceSignals.SetParameters.Failed, transition);

			// From: WriteBusy
			// When: ParameterManagerSequenceSignals.UploadRequest
			// To: SubstateHistory(Idle)
			transition = new Sanford.StateMachineToolkit.Transition(null, stateIdle);
			// These sequence signals, not the service responses and notifications above, are what
			// leave WriteBusy.
			stateWriteBusy.Transitions.Add((int)ParameterManagerSequenceSignals.UploadRequest, transition);

			// From: WriteBusy
			// When: ParameterManagerSequenceSignals.DownloadRequest
			// To: SubstateHistory(Idle)
			transition = new Sanford.StateMachineToolkit.Transition(null, stateIdle);
			stateWriteBusy.Transitions.Add((int)ParameterManagerSequenceSignals.DownloadRequest, transition);

		}

		private void InitializeRelationships()
		{
			// Sub-states for state: Initialized
			stateInitialized.Substates.Add(stateActivating);

			// Sub-states for state: Idle
			stateIdle.Substates.Add(stateActive);
			stateIdle.Substates.Add(stateDeactivating);

			// Sub-states for state: General
			stateGeneral.Substates.Add(stateDestroyed);

			// Sub-states for state: Running
			stateRunning.Substates.Add(stateDisposing);

			// Sub-states for state: General
			stateGeneral.Substates.Add(stateFatalError);

			// Sub-states for state: Running
			stateRunning.Substates.Add(stateIdle);

			// Sub-states for state: Idle
			stateIdle.Substates.Add(stateInactive);

			// Sub-states for state: General
			stateGeneral.Substates.Add(stateInitialized);

			// Sub-states for state: Initialized
			stateInitialized.Substates.Add(stateNotStarted);

			// Sub-states for state: General
			stateGeneral.Substates.Add(stateRunning);

			// Sub-states for state: Initialized
			stateInitialized.Substates.Add(stateStarted);

			// Sub-states for state: Running
			stateRunning.Substates.Add(stateWriteBusy);

		}

		private void InitializeHistoryTypes()
		{
			stateActivating.HistoryType = Sanford.StateMachineToolkit.HistoryType.None;
			stateActive.HistoryType = Sanford.StateMachineToolkit.HistoryType.None;
			stateDeactivating.HistoryType = Sanford.StateMachineToolkit.HistoryType.None;
			stateDestroyed.HistoryType = Sanford.StateMachineToolkit.HistoryType.None;
			stateDisposing.HistoryType = Sanford.StateMachineToolkit.HistoryType.None;
			stateFatalError.HistoryType = Sanford.StateMachineToolkit.HistoryType.None;
			stateGeneral.HistoryType = Sanford.StateMachineToolkit.HistoryType.None;
			// Shallow history on Idle is what lets WriteBusy go back to the Idle substate it left.
			// Upload, download and SetParameters only leave Idle from Active: Deactivating queues
			// them and Inactive refuses them. Every other state has None, so re-entering it goes
			// to its initial state.
			stateIdle.HistoryType = Sanford.StateMachineToolkit.HistoryType.Shallow;
			stateInactive.HistoryType = Sanford.StateMachineToolkit.HistoryType.None;
			stateInitialized.HistoryType = Sanford.StateMachineToolkit.HistoryType.None;
			stateNotStarted.HistoryType = Sanford.StateMachineToolkit.HistoryType.None;
			stateRunning.HistoryType = Sanford.StateMachineToolkit.HistoryType.None;
			stateStarted.HistoryType = Sanford.StateMachineToolkit.HistoryType.None;
			stateWriteBusy.HistoryType = Sanford.StateMachineToolkit.HistoryType.None;

		}

		private void InitializeInitialStates()
		{
			// These decide where a transition into a composite state lands: General to Initialized
			// to NotStarted, and Running to Idle to Active. Idle's history takes precedence once
			// it has been left.
			stateGeneral.InitialState = stateInitialized;
			stateIdle.InitialState = stateActive;
			stateInitialized.InitialState = stateNotStarted;
			stateRunning.InitialState = stateIdle;

		}

		#endregion

		#region State: General

		/// <summary>
		/// Entry and exit hooks are empty by default. On an external transition, every state left
		/// or entered along the hierarchy gets its hook, parents included.
		/// </summary>
		protected virtual void EntryGeneral()
		{
			// Default implementation is empty
		}

		protected virtual void ExitGeneral()
		{
			// Default implementation is empty
		}

		#endregion

		#region State: Initialized

		protected virtual void EntryInitialized()
		{
			// Default implementation is empty
		}

		protected virtual void ExitInitialized()
		{
			// Default implementation is empty
		}

		#endregion

		#region State: NotStarted

		protected virtual void EntryNotStarted()
		{
			// Default implementation is empty
		}

		protected virtual void ExitNotStarted()
		{
			// Default implementation is empty
		}

		#endregion

		#region State: Started

		protected virtual void EntryStarted()
		{
			// Default implementation is empty
		}

		protected virtual void ExitStarted()
		{
			// Default implementation is empty
		}

		#endregion

		#region State: Activating

		protected virtual void EntryActivating()
		{
			// Default implementation is empty
		}

		protected virtual void ExitActivating()
		{
			// Default implementation is empty
		}

		#endregion

		#region State: FatalError

		protected virtual void EntryFatalError()
		{
			// Default implementation is empty
		}

		protected virtual void ExitFatalError()
		{
			// Default implementation is empty
		}

		#endregion

		#region State: Destroyed

		protected virtual void EntryDestroyed()
		{
			// Default implementation is empty
		}

		protected virtual void ExitDestroyed()
		{
			// Default implementation is empty
		}

		#endregion

		#region State: Running

		protected virtual void EntryRunning()
		{
			// Default implementation is empty
		}

		protected virtual void ExitRunning()
		{
			// Default implementation is empty
		}

		#endregion

		#region State: Idle

		/// <summary>
		/// Idle is left and re-entered for each write, so these hooks run around every WriteBusy
		/// period. Moves between Idle's own substates do not trigger them.
		/// </summary>
		protected virtual void EntryIdle()
		{
			// Default implementation is empty
		}

		protected virtual void ExitIdle()
		{
			// Default implementation is empty
		}

		#endregion

		#region State: Active

		protected virtual void EntryActive()
		{
			// Default implementation is empty
		}

		protected virtual void ExitActive()
		{
			// Default implementation is empty
		}

		#endregion

		#region State: Deactivating

		protected virtual void EntryDeactivating()
		{
			// Default implementation is empty
		}

		protected virtual void ExitDeactivating()
		{
			// Default implementation is empty
		}

		#endregion

		#region State: Inactive

		protected virtual void EntryInactive()
		{
			// Default implementation is empty
		}

		protected virtual void ExitInactive()
		{
			// Default implementation is empty
		}

		#endregion

		#region State: Disposing

		protected virtual void EntryDisposing()
		{
			// Default implementation is empty
		}

		protected virtual void ExitDisposing()
		{
			// Default implementation is empty
		}

		#endregion

		#region State: WriteBusy

		/// <summary>
		/// Runs once per SetParameters, upload or download started from Idle.
		/// </summary>
		protected virtual void EntryWriteBusy()
		{
			// Default implementation is empty
		}

		protected virtual void ExitWriteBusy()
		{
			// Default implementation is empty
		}
		#endregion

	}
}

/*
 * Defines the lifecycle and request-routing state machine of a parameter manager. It sets up
 * fourteen nested states, their initial substates and history settings, and the signal-keyed
 * transitions between them, and leaves every action abstract for a derived class. The constructor
 * builds the whole graph in a fixed order and then passes the root General state to the base
 * class's Initialize. The lifecycle runs NotStarted → Started → Activating, then into Running
 * (Idle, then Active) when activation succeeds, through Deactivating to Inactive, and on Close
 * through Disposing to Destroyed; a failed activation, deactivation or disposal leads to
 * FatalError. Idle routes parameter, documentation, channel and device-data requests to their
 * handlers, and writes, uploads and downloads move the machine to WriteBusy until a sequence
 * signal returns it to Idle. Activating and Deactivating enqueue the same requests, and
 * Initialized and Inactive answer them with a cannot-execute error.
 */
using System;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine.Signals;
using PrireLin.Infrastructure.Statemachine;

namespace BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Managers.ParameterManager.StateMachine
{
	/// <summary>
	/// Derived classes supply the bodies of the abstract action methods and may override the empty
	/// Entry/Exit hooks; the graph itself is fixed here and is complete by the time this
	/// constructor returns. States, actions and transitions are all instance fields created per
	/// instance, so each manager owns its own graph.
	/// </summary>
	internal abstract class ParameterManagerAbstractStateMachine :  ManagerStateMachineBase
	{
		#region States

		/// <summary>
		/// One State object per StateID value. Each stays null until InitializeStates runs, which
		/// is why that step comes first in Initialize.
		/// </summary>
		private PrireLin.Infrastructure.Statemachine.State stateGeneral;
		private PrireLin.Infrastructure.Statemachine.State stateInitialized;
		private PrireLin.Infrastructure.Statemachine.State stateNotStarted;
		private PrireLin.Infrastructure.Statemachine.State stateStarted;
		private PrireLin.Infrastructure.Statemachine.State stateActivating;
		/// <summary>
		/// FatalError and Destroyed are direct children of General and register no transitions of
		/// their own in this class.
		/// </summary>
		private PrireLin.Infrastructure.Statemachine.State stateFatalError;
		private PrireLin.Infrastructure.Statemachine.State stateDestroyed;
		/// <summary>
		/// Running contains Idle, WriteBusy and Disposing, and the only transition that targets it
		/// is Activate.Succeeded from Activating.
		/// </summary>
		private PrireLin.Infrastructure.Statemachine.State stateRunning;
		private PrireLin.Infrastructure.Statemachine.State stateIdle;
		private PrireLin.Infrastructure.Statemachine.State stateActive;
		private PrireLin.Infrastructure.Statemachine.State stateDeactivating;
		private PrireLin.Infrastructure.Statemachine.State stateInactive;
		private PrireLin.Infrastructure.Statemachine.State stateDisposing;
		/// <summary>
		/// WriteBusy sits under Running beside Idle, not inside Idle, so signals registered on Idle
		/// or its substates do not apply while WriteBusy is current.
		/// </summary>
		private PrireLin.Infrastructure.Statemachine.State stateWriteBusy;
		#endregion

		#region Actions

		/// <summary>
		/// Delegates bound once in InitializeActions to the abstract methods below; the same
		/// delegate instance is added to every transition that performs that action, e.g.
		/// actionEnqueue appears in Activating, Deactivating and WriteBusy transitions.
		/// </summary>
		private PrireLin.Infrastructure.Statemachine.ActionHandler actionProcessDefaultResponse;
		private PrireLin.Infrastructure.Statemachine.ActionHandler actionProcessCannotExecuteError;
		private PrireLin.Infrastructure.Statemachine.ActionHandler actionProcessCriticalError;
		private PrireLin.Infrastructure.Statemachine.ActionHandler actionContinueSequenceExecution;
		private PrireLin.Infrastructure.Statemachine.ActionHandler actionEnqueue;
		private PrireLin.Infrastructure.Statemachine.ActionHandler actionSaveTransitionParameters;
		private PrireLin.Infrastructure.Statemachine.ActionHandler actionGetParameters;
		private PrireLin.Infrastructure.Statemachine.ActionHandler actionSetParameters;
		private PrireLin.Infrastructure.Statemachine.ActionHandler actionGetDocumentation;
		private PrireLin.Infrastructure.Statemachine.ActionHandler actionGetChannelParameters;
		private PrireLin.Infrastructure.Statemachine.ActionHandler actionSetChannelParameters;
		private PrireLin.Infrastructure.Statemachine.ActionHandler actionUploadRequest;
		private PrireLin.Infrastructure.Statemachine.ActionHandler actionDownloadRequest;
		private PrireLin.Infrastructure.Statemachine.ActionHandler actionIDtmSingleDeviceDataAccess_ItemListRequest_Request;
		private PrireLin.Infrastructure.Statemachine.ActionHandler actionIDtmSingleDeviceDataAccess_ReadRequest_Request;
		private PrireLin.Infrastructure.Statemachine.ActionHandler actionIDtmSingleDeviceDataAccess_WriteRequest_Request;
		private PrireLin.Infrastructure.Statemachine.ActionHandler actionRaiseDeactivatedEvent;
		private PrireLin.Infrastructure.Statemachine.ActionHandler actionProcessNextSignal;
		private PrireLin.Infrastructure.Statemachine.ActionHandler actionRaiseReleasedEvent;
		private PrireLin.Infrastructure.Statemachine.ActionHandler actionCancelAction;
		private PrireLin.Infrastructure.Statemachine.ActionHandler actionYield;
		private PrireLin.Infrastructure.Statemachine.ActionHandler actionUploadNotification;
		private PrireLin.Infrastructure.Statemachine.ActionHandler actionDownloadNotification;
		#endregion

		#region Action Methods

		/// <summary>
		/// Runs only for InternalSignals.ProcessDefaultResponse, the single signal registered on
		/// the root General state.
		/// </summary>
		protected abstract void ProcessDefaultResponse(System.Object[] args);
		/// <summary>
		/// Refuses a request: bound to every FDT request signal registered on Initialized and on
		/// Inactive. In Inactive it is added first and followed by ProcessNextSignal in the same
		/// transition, while in Initialized it is the transition's only action.
		/// </summary>
		protected abstract void ProcessCannotExecuteError(System.Object[] args);
		/// <summary>
		/// Handles lifecycle signals that arrive where they are not accepted: Close in Activating
		/// and Started, Deactivate/Activate/Start in Initialized, and
		/// Deactivate/Activate/Start/Close in Running. None of these transitions has a target
		/// state.
		/// </summary>
		protected abstract void ProcessCriticalError(System.Object[] args);
		/// <summary>
		/// Bound to InternalSignals.ContinueSequenceExecution, which is registered on Initialized
		/// and on Running but not on General, FatalError or Destroyed.
		/// </summary>
		protected abstract void ContinueSequenceExecution(System.Object[] args);
		/// <summary>
		/// Defers a signal: used where a request, or Deactivate, arrives while another operation is
		/// in progress, namely in Activating, Deactivating and WriteBusy.
		/// </summary>
		protected abstract void Enqueue(System.Object[] args);
		/// <summary>
		/// Runs on each of the three transitions that target FatalError (Activate.Failed,
		/// Deactivate.Failed, Disposing.Failed) and on no other transition.
		/// </summary>
		protected abstract void SaveTransitionParameters(System.Object[] args);
		/// <summary>
		/// Serves parameter reads; registered on Idle and on WriteBusy, so a read is handled even
		/// while a write, upload or download holds the machine in WriteBusy.
		/// </summary>
		protected abstract void GetParameters(System.Object[] args);
		/// <summary>
		/// Registered only on Idle, on the transition whose target is WriteBusy; while WriteBusy is
		/// current a further SetParameters request goes to Enqueue instead of this method.
		/// </summary>
		protected abstract void SetParameters(System.Object[] args);
		/// <summary>
		/// Like GetParameters, registered on both Idle and WriteBusy, so documentation requests are
		/// not held back by a running write.
		/// </summary>
		protected abstract void GetDocumentation(System.Object[] args);
		/// <summary>
		/// Registered on Idle and WriteBusy as an internal transition in both; unlike SetParameters
		/// it never moves the machine into WriteBusy.
		/// </summary>
		protected abstract void GetChannelParameters(System.Object[] args);
		/// <summary>
		/// Same routing as GetChannelParameters: handled directly in Idle and WriteBusy, enqueued
		/// in Activating and Deactivating, refused in Initialized and Inactive.
		/// </summary>
		protected abstract void SetChannelParameters(System.Object[] args);
		/// <summary>
		/// Registered on Idle with WriteBusy as the target; in WriteBusy a new upload request goes
		/// to Enqueue, and ParameterManagerSequenceSignals.UploadRequest takes the machine back to
		/// Idle.
		/// </summary>
		protected abstract void UploadRequest(System.Object[] args);
		/// <summary>
		/// Mirrors UploadRequest: Idle → WriteBusy, enqueued while WriteBusy, ended by
		/// ParameterManagerSequenceSignals.DownloadRequest.
		/// </summary>
		protected abstract void DownloadRequest(System.Object[] args);
		/// <summary>
		/// The three single-device data-access actions are registered on Idle only; no other state
		/// registers these three signals.
		/// </summary>
		protected abstract void IDtmSingleDeviceDataAccess_ItemListRequest_Request(System.Object[] args);
		protected abstract void IDtmSingleDeviceDataAccess_ReadRequest_Request(System.Object[] args);
		protected abstract void IDtmSingleDeviceDataAccess_WriteRequest_Request(System.Object[] args);
		/// <summary>
		/// Runs on Deactivating → Inactive when
		/// ParameterManagerSequenceSignals.Deactivate.Succeeded arrives; a failed deactivation goes
		/// to FatalError without it.
		/// </summary>
		protected abstract void RaiseDeactivatedEvent(System.Object[] args);
		/// <summary>
		/// Used only in Inactive, added second after ProcessCannotExecuteError on each of that
		/// state's request transitions.
		/// </summary>
		protected abstract void ProcessNextSignal(System.Object[] args);
		/// <summary>
		/// Runs on Disposing → Destroyed when Disposing.Succeeded arrives; Close in Initialized
		/// also reaches Destroyed but that transition has no action, so this does not run there.
		/// </summary>
		protected abstract void RaiseReleasedEvent(System.Object[] args);
		/// <summary>
		/// Registered only in WriteBusy; Inactive and Initialized refuse the cancel request, and
		/// Activating and Deactivating enqueue it.
		/// </summary>
		protected abstract void CancelAction(System.Object[] args);
		/// <summary>
		/// Bound in WriteBusy to five response signals: the StartUpload, StartDownload and Cancel
		/// responses of the upload/download service and the OnUploadFinished and OnDownloadFinished
		/// responses. None of these transitions has a target; the return to Idle comes from the
		/// ParameterManagerSequenceSignals entries.
		/// </summary>
		protected abstract void Yield(System.Object[] args);
		/// <summary>
		/// Runs in WriteBusy on UploadFinishedNotification; the OnUploadFinished response is a
		/// separate signal mapped to Yield.
		/// </summary>
		protected abstract void UploadNotification(System.Object[] args);
		/// <summary>
		/// Counterpart of UploadNotification for DownloadFinishedNotification; OnDownloadFinished
		/// responses go to Yield.
		/// </summary>
		protected abstract void DownloadNotification(System.Object[] args);
		#endregion

		#region State IDs

		/// <summary>
		/// Numeric ids of the states, cast to int for each State constructor. Values are implicit,
		/// General = 0 up to WriteBusy = 13 in declaration order, so inserting or reordering
		/// members renumbers every later state.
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

		/// <summary>
		/// The whole graph is built inside this base constructor, before the constructor body of
		/// any derived class runs. Derived fields therefore still hold their default values while
		/// the delegates are created and while Initialize(stateGeneral) executes.
		/// </summary>
		internal ParameterManagerAbstractStateMachine()
		{
			Initialize();
		}

		/// <summary>
		/// Order matters. States must exist before transitions, relationships, history types and
		/// initial states refer to them, and the action delegates must exist before transitions add
		/// them, otherwise null would be stored. The root is handed to the base Initialize only
		/// after the graph is complete.
		/// </summary>
		private void Initialize()
		{
			InitializeStates();
			// Does nothing; every Transition below is created with null as its first argument.
			InitializeGuards();
			InitializeActions();
			// If this ran before InitializeStates, stateActivating would still be null and the
			// first Transitions.Add would throw a NullReferenceException; if it ran before
			// InitializeActions, null delegates would be added to Actions.
			InitializeTransitions();
			InitializeRelationships();
			InitializeHistoryTypes();
			// Initial substates are set on General, Initialized, Running and Idle, so the
			// configured chain from the root reads General → Initialized → NotStarted, and
			// Running's chain reads Running → Idle → Active.
			InitializeInitialStates();
			// Resolves to an overload that takes a State, distinct from this parameterless private
			// method.
			Initialize(stateGeneral);
		}

		/// <summary>
		/// Each State gets its StateID as an int plus entry and exit delegates bound to the virtual
		/// hooks at the end of the class; because the delegates target virtual methods, a derived
		/// override is what runs.
		/// </summary>
		private void InitializeStates()
		{
			// State: General
			PrireLin.Infrastructure.Statemachine.EntryHandler entryHandlerGeneral = new PrireLin.Infrastructure.Statemachine.EntryHandler(this.EntryGeneral);
			PrireLin.Infrastructure.Statemachine.ExitHandler exitHandlerGeneral = new PrireLin.Infrastructure.Statemachine.ExitHandler(this.ExitGeneral);
			stateGeneral = new PrireLin.Infrastructure.Statemachine.State((int)StateID.General, entryHandlerGeneral, exitHandlerGeneral);

			// State: Initialized
			PrireLin.Infrastructure.Statemachine.EntryHandler entryHandlerInitialized = new PrireLin.Infrastructure.Statemachine.EntryHandler(this.EntryInitialized);
			PrireLin.Infrastructure.Statemachine.ExitHandler exitHandlerInitialized = new PrireLin.Infrastructure.Statemachine.ExitHandler(this.ExitInitialized);
			stateInitialized = new PrireLin.Infrastructure.Statemachine.State((int)StateID.Initialized, entryHandlerInitialized, exitHandlerInitialized);

			// State: NotStarted
			PrireLin.Infrastructure.Statemachine.EntryHandler entryHandlerNotStarted = new PrireLin.Infrastructure.Statemachine.EntryHandler(this.EntryNotStarted);
			PrireLin.Infrastructure.Statemachine.ExitHandler exitHandlerNotStarted = new PrireLin.Infrastructure.Statemachine.ExitHandler(this.ExitNotStarted);
			stateNotStarted = new PrireLin.Infrastructure.Statemachine.State((int)StateID.NotStarted, entryHandlerNotStarted, exitHandlerNotStarted);

			// State: Started
			PrireLin.Infrastructure.Statemachine.EntryHandler entryHandlerStarted = new PrireLin.Infrastructure.Statemachine.EntryHandler(this.EntryStarted);
			PrireLin.Infrastructure.Statemachine.ExitHandler exitHandlerStarted = new PrireLin.Infrastructure.Statemachine.ExitHandler(this.ExitStarted);
			stateStarted = new PrireLin.Infrastructure.Statemachine.State((int)StateID.Started, entryHandlerStarted, exitHandlerStarted);

			// State: Activating
			PrireLin.Infrastructure.Statemachine.EntryHandler entryHandlerActivating = new PrireLin.Infrastructure.Statemachine.EntryHandler(this.EntryActivating);
			PrireLin.Infrastructure.Statemachine.ExitHandler exitHandlerActivating = new PrireLin.Infrastructure.Statemachine.ExitHandler(this.ExitActivating);
			stateActivating = new PrireLin.Infrastructure.Statemachine.State((int)StateID.Activating, entryHandlerActivating, exitHandlerActivating);

			// State: FatalError
			PrireLin.Infrastructure.Statemachine.EntryHandler entryHandlerFatalError = new PrireLin.Infrastructure.Statemachine.EntryHandler(this.EntryFatalError);
			PrireLin.Infrastructure.Statemachine.ExitHandler exitHandlerFatalError = new PrireLin.Infrastructure.Statemachine.ExitHandler(this.ExitFatalError);
			stateFatalError = new PrireLin.Infrastructure.Statemachine.State((int)StateID.FatalError, entryHandlerFatalError, exitHandlerFatalError);

			// State: Destroyed
			PrireLin.Infrastructure.Statemachine.EntryHandler entryHandlerDestroyed = new PrireLin.Infrastructure.Statemachine.EntryHandler(this.EntryDestroyed);
			PrireLin.Infrastructure.Statemachine.ExitHandler exitHandlerDestroyed = new PrireLin.Infrastructure.Statemachine.ExitHandler(this.ExitDestroyed);
			stateDestroyed = new PrireLin.Infrastructure.Statemachine.State((int)StateID.Destroyed, entryHandlerDestroyed, exitHandlerDestroyed);

			// State: Running
			PrireLin.Infrastructure.Statemachine.EntryHandler entryHandlerRunning = new PrireLin.Infrastructure.Statemachine.EntryHandler(this.EntryRunning);
			PrireLin.Infrastructure.Statemachine.ExitHandler exitHandlerRunning = new PrireLin.Infrastructure.Statemachine.ExitHandler(this.ExitRunning);
			stateRunning = new PrireLin.Infrastructure.Statemachine.State((int)StateID.Running, entryHandlerRunning, exitHandlerRunning);

			// State: Idle
			PrireLin.Infrastructure.Statemachine.EntryHandler entryHandlerIdle = new PrireLin.Infrastructure.Statemachine.EntryHandler(this.EntryIdle);
			PrireLin.Infrastructure.Statemachine.ExitHandler exitHandlerIdle = new PrireLin.Infrastructure.Statemachine.ExitHandler(this.ExitIdle);
			stateIdle = new PrireLin.Infrastructure.Statemachine.State((int)StateID.Idle, entryHandlerIdle, exitHandlerIdle);

			// State: Active
			PrireLin.Infrastructure.Statemachine.EntryHandler entryHandlerActive = new PrireLin.Infrastructure.Statemachine.EntryHandler(this.EntryActive);
			PrireLin.Infrastructure.Statemachine.ExitHandler exitHandlerActive = new PrireLin.Infrastructure.Statemachine.ExitHandler(this.ExitActive);
			stateActive = new PrireLin.Infrastructure.Statemachine.State((int)StateID.Active, entryHandlerActive, exitHandlerActive);

			// State: Deactivating
			PrireLin.Infrastructure.Statemachine.EntryHandler entryHandlerDeactivating = new PrireLin.Infrastructure.Statemachine.EntryHandler(this.EntryDeactivating);
			PrireLin.Infrastructure.Statemachine.ExitHandler exitHandlerDeactivating = new PrireLin.Infrastructure.Statemachine.ExitHandler(this.ExitDeactivating);
			stateDeactivating = new PrireLin.Infrastructure.Statemachine.State((int)StateID.Deactivating, entryHandlerDeactivating, exitHandlerDeactivating);

			// State: Inactive
			PrireLin.Infrastructure.Statemachine.EntryHandler entryHandlerInactive = new PrireLin.Infrastructure.Statemachine.EntryHandler(this.EntryInactive);
			PrireLin.Infrastructure.Statemachine.ExitHandler exitHandlerInactive = new PrireLin.Infrastructure.Statemachine.ExitHandler(this.ExitInactive);
			stateInactive = new PrireLin.Infrastructure.Statemachine.State((int)StateID.Inactive, entryHandlerInactive, exitHandlerInactive);

			// State: Disposing
			PrireLin.Infrastructure.Statemachine.EntryHandler entryHandlerDisposing = new PrireLin.Infrastructure.Statemachine.EntryHandler(this.EntryDisposing);
			PrireLin.Infrastructure.Statemachine.ExitHandler exitHandlerDisposing = new PrireLin.Infrastructure.Statemachine.ExitHandler(this.ExitDisposing);
			stateDisposing = new PrireLin.Infrastructure.Statemachine.State((int)StateID.Disposing, entryHandlerDisposing, exitHandlerDisposing);

			// State: WriteBusy
			PrireLin.Infrastructure.Statemachine.EntryHandler entryHandlerWriteBusy = new PrireLin.Infrastructure.Statemachine.EntryHandler(this.EntryWriteBusy);
			PrireLin.Infrastructure.Statemachine.ExitHandler exitHandlerWriteBusy = new PrireLin.Infrastructure.Statemachine.ExitHandler(this.ExitWriteBusy);
			// The last state created, with id (int)StateID.WriteBusy = 13.
			stateWriteBusy = new PrireLin.Infrastructure.Statemachine.State((int)StateID.WriteBusy, entryHandlerWriteBusy, exitHandlerWriteBusy);
		}

		private void InitializeGuards()
		{
			// No Guards defined.
		}

		/// <summary>
		/// Creates one delegate per abstract action method; each delegate is created once and
		/// shared by every transition that lists it, and calling it dispatches to the derived
		/// implementation.
		/// </summary>
		private void InitializeActions()
		{
			actionProcessDefaultResponse = new PrireLin.Infrastructure.Statemachine.ActionHandler(this.ProcessDefaultResponse);
			actionProcessCannotExecuteError = new PrireLin.Infrastructure.Statemachine.ActionHandler(this.ProcessCannotExecuteError);
			actionProcessCriticalError = new PrireLin.Infrastructure.Statemachine.ActionHandler(this.ProcessCriticalError);
			actionContinueSequenceExecution = new PrireLin.Infrastructure.Statemachine.ActionHandler(this.ContinueSequenceExecution);
			actionEnqueue = new PrireLin.Infrastructure.Statemachine.ActionHandler(this.Enqueue);
			actionSaveTransitionParameters = new PrireLin.Infrastructure.Statemachine.ActionHandler(this.SaveTransitionParameters);
			actionGetParameters = new PrireLin.Infrastructure.Statemachine.ActionHandler(this.GetParameters);
			actionSetParameters = new PrireLin.Infrastructure.Statemachine.ActionHandler(this.SetParameters);
			actionGetDocumentation = new PrireLin.Infrastructure.Statemachine.ActionHandler(this.GetDocumentation);
			actionGetChannelParameters = new PrireLin.Infrastructure.Statemachine.ActionHandler(this.GetChannelParameters);
			actionSetChannelParameters = new PrireLin.Infrastructure.Statemachine.ActionHandler(this.SetChannelParameters);
			actionUploadRequest = new PrireLin.Infrastructure.Statemachine.ActionHandler(this.UploadRequest);
			actionDownloadRequest = new PrireLin.Infrastructure.Statemachine.ActionHandler(this.DownloadRequest);
			actionIDtmSingleDeviceDataAccess_ItemListRequest_Request = new PrireLin.Infrastructure.Statemachine.ActionHandler(this.IDtmSingleDeviceDataAccess_ItemListRequest_Request);
			actionIDtmSingleDeviceDataAccess_ReadRequest_Request = new PrireLin.Infrastructure.Statemachine.ActionHandler(this.IDtmSingleDeviceDataAccess_ReadRequest_Request);
			actionIDtmSingleDeviceDataAccess_WriteRequest_Request = new PrireLin.Infrastructure.Statemachine.ActionHandler(this.IDtmSingleDeviceDataAccess_WriteRequest_Request);
			actionRaiseDeactivatedEvent = new PrireLin.Infrastructure.Statemachine.ActionHandler(this.RaiseDeactivatedEvent);
			actionProcessNextSignal = new PrireLin.Infrastructure.Statemachine.ActionHandler(this.ProcessNextSignal);
			actionRaiseReleasedEvent = new PrireLin.Infrastructure.Statemachine.ActionHandler(this.RaiseReleasedEvent);
			actionCancelAction = new PrireLin.Infrastructure.Statemachine.ActionHandler(this.CancelAction);
			actionYield = new PrireLin.Infrastructure.Statemachine.ActionHandler(this.Yield);
			actionUploadNotification = new PrireLin.Infrastructure.Statemachine.ActionHandler(this.UploadNotification);
			actionDownloadNotification = new PrireLin.Infrastructure.Statemachine.ActionHandler(this.DownloadNotification);
		}

		private void InitializeTransitions()
		{
			// One local is reused for every transition; each new Transition is added to its source
			// state before the variable is overwritten, so every registration keeps its own
			// object. Each signal is registered at most once per state.
			PrireLin.Infrastructure.Statemachine.Transition transition;

			// From: Activating
			// When: FDTSignals.IDtmParameter.Incoming.GetParameters.Request (Internal Transition)
			// To: Activating
			transition = new PrireLin.Infrastructure.Statemachine.Transition(null);
			// While Activating, every parameter, documentation, channel, upload, download and
			// cancel request, and Deactivate too, is enqueued rather than executed; Activating is
			// a substate of Initialized, not of Running.
			transition.Actions.Add(actionEnqueue);
			stateActivating.Transitions.Add((int)FDTSignals.IDtmParameter.Incoming.GetParameters.Request, transition);

			// From: Activating
			// When: FDTSignals.IDtmParameter.Incoming.SetParameters.Request (Internal Transition)
			// To: Activating
			transition = new PrireLin.Infrastructure.Statemachine.Transition(null);
			transition.Actions.Add(actionEnqueue);
			stateActivating.Transitions.Add((int)FDTSignals.IDtmParameter.Incoming.SetParameters.Request, transition);

			// From: Activating
			// When: FDTSignals.IDtmDocumentation.GetDocumentation.Request (Internal Transition)
			// To: Activating
			transition = new PrireLin.Infrastructure.Statemachine.Transition(null);
			transition.Actions.Add(actionEnqueue);
			stateActivating.Transitions.Add((int)FDTSignals.IDtmDocumentation.GetDocumentation.Request, transition);

			// From: Activating
			// When: FDTSignals.IFdtChannel.GetChannelParameters.Request (Internal Transition)
			// To: Activating
			transition = new PrireLin.Infrastructure.Statemachine.Transition(null);
			transition.Actions.Add(actionEnqueue);
			stateActivating.Transitions.Add((int)FDTSignals.IFdtChannel.GetChannelParameters.Request, transition);

			// From: Activating
			// When: FDTSignals.IFdtChannel.SetChannelParameters.Request (Internal Transition)
			// To: Activating
			transition = new PrireLin.Infrastructure.Statemachine.Transition(null);
			transition.Actions.Add(actionEnqueue);
			stateActivating.Transitions.Add((int)FDTSignals.IFdtChannel.SetChannelParameters.Request, transition);

			// From: Activating
			// When: FDTSignals.IDtmOnlineParameter.UploadRequest.Request (Internal Transition)
			// To: Activating
			transition = new PrireLin.Infrastructure.Statemachine.Transition(null);
			transition.Actions.Add(actionEnqueue);
			stateActivating.Transitions.Add((int)FDTSignals.IDtmOnlineParameter.UploadRequest.Request, transition);

			// From: Activating
			// When: FDTSignals.IDtmOnlineParameter.DownloadRequest.Request (Internal Transition)
			// To: Activating
			transition = new PrireLin.Infrastructure.Statemachine.Transition(null);
			transition.Actions.Add(actionEnqueue);
			stateActivating.Transitions.Add((int)FDTSignals.IDtmOnlineParameter.DownloadRequest.Request, transition);

			// From: Activating
			// When: FDTSignals.IDtmOnlineParameter.CancelAction.Request (Internal Transition)
			// To: Activating
			transition = new PrireLin.Infrastructure.Statemachine.Transition(null);
			transition.Actions.Add(actionEnqueue);
			stateActivating.Transitions.Add((int)FDTSignals.IDtmOnlineParameter.CancelAction.Request, transition);

			// From: Activating
			// When: Deactivate (Internal Transition)
			// To: Activating
			transition = new PrireLin.Infrastructure.Statemachine.Transition(null);
			transition.Actions.Add(actionEnqueue);
			stateActivating.Transitions.Add((int)InternalSignals.Managers.Deactivate, transition);

			// From: Activating
			// When: Close (Internal Transition)
			// To: Activating
			transition = new PrireLin.Infrastructure.Statemachine.Transition(null);
			// Close during activation is a critical error and the transition has no target. Close
			// is accepted only from Inactive (towards Disposing) and from Initialized (towards
			// Destroyed).
			transition.Actions.Add(actionProcessCriticalError);
			stateActivating.Transitions.Add((int)InternalSignals.Managers.Close, transition);

			// From: Activating
			// When: ParameterManagerSequenceSignals.Activate.Failed
			// To: FatalError
			transition = new PrireLin.Infrastructure.Statemachine.Transition(null, stateFatalError);
			// Activation failure targets FatalError, a direct child of General; no transition out
			// of FatalError is registered in this class.
			transition.Actions.Add(actionSaveTransitionParameters);
			stateActivating.Transitions.Add((int)ParameterManagerSequenceSignals.Activate.Failed, transition);

			// From: Activating
			// When: ParameterManagerSequenceSignals.Activate.Succeeded
			// To: Running
			transition = new PrireLin.Infrastructure.Statemachine.Transition(null, stateRunning);
			// Success has no action. Running's configured initial substate is Idle, and Idle's is
			// Active.
			stateActivating.Transitions.Add((int)ParameterManagerSequenceSignals.Activate.Succeeded, transition);

			// From: Active
			// When: Deactivate (External Transition)
			// To: Deactivating
			transition = new PrireLin.Infrastructure.Statemachine.Transition(null, stateDeactivating);
			// Active registers only this signal; its request handling comes from the entries on
			// its parent Idle.
			stateActive.Transitions.Add((int)InternalSignals.Managers.Deactivate, transition);

			// From: Deactivating
			// When: ParameterManagerSequenceSignals.Deactivate.Failed
			// To: FatalError
			transition = new PrireLin.Infrastructure.Statemachine.Transition(null, stateFatalError);
			transition.Actions.Add(actionSaveTransitionParameters);
			stateDeactivating.Transitions.Add((int)ParameterManagerSequenceSignals.Deactivate.Failed, transition);

			// From: Deactivating
			// When: ParameterManagerSequenceSignals.Deactivate.Succeeded
			// To: Inactive
			transition = new PrireLin.Infrastructure.Statemachine.Transition(null, stateInactive);
			// Success targets Inactive, a sibling of Active and Deactivating under Idle, so the
			// manager stays inside Running.
			transition.Actions.Add(actionRaiseDeactivatedEvent);
			stateDeactivating.Transitions.Add((int)ParameterManagerSequenceSignals.Deactivate.Succeeded, transition);

			// From: Deactivating
			// When: FDTSignals.IDtmParameter.Incoming.GetParameters.Request (Internal Transition)
			// To: Deactivating
			transition = new PrireLin.Infrastructure.Statemachine.Transition(null);
			// Deactivating mirrors Activating: every request, and a repeated Deactivate, goes to
			// Enqueue. Unlike Activating it registers no Close entry.
			transition.Actions.Add(actionEnqueue);
			stateDeactivating.Transitions.Add((int)FDTSignals.IDtmParameter.Incoming.GetParameters.Request, transition);

			// From: Deactivating
			// When: FDTSignals.IDtmParameter.Incoming.SetParameters.Request (Internal Transition)
			// To: Deactivating
			transition = new PrireLin.Infrastructure.Statemachine.Transition(null);
			transition.Actions.Add(actionEnqueue);
			stateDeactivating.Transitions.Add((int)FDTSignals.IDtmParameter.Incoming.SetParameters.Request, transition);

			// From: Deactivating
			// When: FDTSignals.IDtmDocumentation.GetDocumentation.Request (Internal Transition)
			// To: Deactivating
			transition = new PrireLin.Infrastructure.Statemachine.Transition(null);
			transition.Actions.Add(actionEnqueue);
			stateDeactivating.Transitions.Add((int)FDTSignals.IDtmDocumentation.GetDocumentation.Request, transition);

			// From: Deactivating
			// When: FDTSignals.IFdtChannel.GetChannelParameters.Request (Internal Transition)
			// To: Deactivating
			transition = new PrireLin.Infrastructure.Statemachine.Transition(null);
			transition.Actions.Add(actionEnqueue);
			stateDeactivating.Transitions.Add((int)FDTSignals.IFdtChannel.GetChannelParameters.Request, transition);

			// From: Deactivating
			// When: FDTSignals.IFdtChannel.SetChannelParameters.Request (Internal Transition)
			// To: Deactivating
			transition = new PrireLin.Infrastructure.Statemachine.Transition(null);
			transition.Actions.Add(actionEnqueue);
			stateDeactivating.Transitions.Add((int)FDTSignals.IFdtChannel.SetChannelParameters.Request, transition);

			// From: Deactivating
			// When: FDTSignals.IDtmOnlineParameter.UploadRequest.Request (Internal Transition)
			// To: Deactivating
			transition = new PrireLin.Infrastructure.Statemachine.Transition(null);
			transition.Actions.Add(actionEnqueue);
			stateDeactivating.Transitions.Add((int)FDTSignals.IDtmOnlineParameter.UploadRequest.Request, transition);

			// From: Deactivating
			// When: FDTSignals.IDtmOnlineParameter.DownloadRequest.Request (Internal Transition)
			// To: Deactivating
			transition = new PrireLin.Infrastructure.Statemachine.Transition(null);
			transition.Actions.Add(actionEnqueue);
			stateDeactivating.Transitions.Add((int)FDTSignals.IDtmOnlineParameter.DownloadRequest.Request, transition);

			// From: Deactivating
			// When: FDTSignals.IDtmOnlineParameter.CancelAction.Request (Internal Transition)
			// To: Deactivating
			transition = new PrireLin.Infrastructure.Statemachine.Transition(null);
			transition.Actions.Add(actionEnqueue);
			stateDeactivating.Transitions.Add((int)FDTSignals.IDtmOnlineParameter.CancelAction.Request, transition);

			// From: Deactivating
			// When: Deactivate (Internal Transition)
			// To: Deactivating
			transition = new PrireLin.Infrastructure.Statemachine.Transition(null);
			transition.Actions.Add(actionEnqueue);
			stateDeactivating.Transitions.Add((int)InternalSignals.Managers.Deactivate, transition);

			// From: Disposing
			// When: ParameterManagerSequenceSignals.Disposing.Succeeded (External Transition)
			// To: Destroyed
			transition = new PrireLin.Infrastructure.Statemachine.Transition(null, stateDestroyed);
			// Disposing is a substate of Running, reached only from Inactive on Close; both of its
			// outcomes target states directly under General, Destroyed or FatalError.
			transition.Actions.Add(actionRaiseReleasedEvent);
			stateDisposing.Transitions.Add((int)ParameterManagerSequenceSignals.Disposing.Succeeded, transition);

			// From: Disposing
			// When: ParameterManagerSequenceSignals.Disposing.Failed (External Transition)
			// To: FatalError
			transition = new PrireLin.Infrastructure.Statemachine.Transition(null, stateFatalError);
			transition.Actions.Add(actionSaveTransitionParameters);
			stateDisposing.Transitions.Add((int)ParameterManagerSequenceSignals.Disposing.Failed, transition);

			// From: General
			// When: InternalSignals.ProcessDefaultResponse (Internal Transition)
			// To: STATE_ANY
			transition = new PrireLin.Infrastructure.Statemachine.Transition(null);
			// No other signal is registered on General, so the root's own table holds just this
			// entry.
			transition.Actions.Add(actionProcessDefaultResponse);
			stateGeneral.Transitions.Add((int)InternalSignals.ProcessDefaultResponse, transition);

			// From: Idle
			// When: FDTSignals.IDtmParameter.Incoming.GetParameters.Request (Internal Transition)
			// To: Idle
			transition = new PrireLin.Infrastructure.Statemachine.Transition(null);
			// Idle serves requests. Reads, documentation and channel access are internal
			// transitions, while SetParameters, UploadRequest and DownloadRequest target
			// WriteBusy. Deactivating and Inactive register their own entries for most of the same
			// request signals, which sets them apart from Active.
			transition.Actions.Add(actionGetParameters);
			stateIdle.Transitions.Add((int)FDTSignals.IDtmParameter.Incoming.GetParameters.Request, transition);

			// From: Idle
			// When: FDTSignals.IDtmParameter.Incoming.SetParameters.Request (External Transition)
			// To: WriteBusy
			transition = new PrireLin.Infrastructure.Statemachine.Transition(null, stateWriteBusy);
			// External transition to WriteBusy, a sibling of Idle under Running, with the write
			// itself started by the SetParameters action.
			transition.Actions.Add(actionSetParameters);
			stateIdle.Transitions.Add((int)FDTSignals.IDtmParameter.Incoming.SetParameters.Request, transition);

			// From: Idle
			// When: FDTSignals.IDtmDocumentation.GetDocumentation.Request (Internal Transition)
			// To: Idle
			transition = new PrireLin.Infrastructure.Statemachine.Transition(null);
			transition.Actions.Add(actionGetDocumentation);
			stateIdle.Transitions.Add((int)FDTSignals.IDtmDocumentation.GetDocumentation.Request, transition);

			// From: Idle
			// When: FDTSignals.IFdtChannel.GetChannelParameters.Request (Internal Transition)
			// To: Idle
			transition = new PrireLin.Infrastructure.Statemachine.Transition(null);
			transition.Actions.Add(actionGetChannelParameters);
			stateIdle.Transitions.Add((int)FDTSignals.IFdtChannel.GetChannelParameters.Request, transition);

			// From: Idle
			// When: FDTSignals.IFdtChannel.SetChannelParameters.Request (Internal Transition)
			// To: Idle
			transition = new PrireLin.Infrastructure.Statemachine.Transition(null);
			transition.Actions.Add(actionSetChannelParameters);
			stateIdle.Transitions.Add((int)FDTSignals.IFdtChannel.SetChannelParameters.Request, transition);

			// From: Idle
			// When: FDTSignals.IDtmOnlineParameter.UploadRequest.Request (External Transition)
			// To: WriteBusy
			transition = new PrireLin.Infrastructure.Statemachine.Transition(null, stateWriteBusy);
			transition.Actions.Add(actionUploadRequest);
			stateIdle.Transitions.Add((int)FDTSignals.IDtmOnlineParameter.UploadRequest.Request, transition);

			// From: Idle
			// When: FDTSignals.IDtmOnlineParameter.DownloadRequest.Request (External Transition)
			// To: WriteBusy
			transition = new PrireLin.Infrastructure.Statemachine.Transition(null, stateWriteBusy);
			transition.Actions.Add(actionDownloadRequest);
			stateIdle.Transitions.Add((int)FDTSignals.IDtmOnlineParameter.DownloadRequest.Request, transition);

			// From: Idle
			// When: FDTSignals.IDtmSingleDeviceDataAccess.ItemListRequest.Request (Internal Transition)
			// To: Idle
			transition = new PrireLin.Infrastructure.Statemachine.Transition(null);
			// Item list, read and write for device data access are all internal here, including
			// the write request, which unlike SetParameters does not pass through WriteBusy.
			transition.Actions.Add(actionIDtmSingleDeviceDataAccess_ItemListRequest_Request);
			stateIdle.Transitions.Add((int)FDTSignals.IDtmSingleDeviceDataAccess.ItemListRequest.Request, transition);

			// From: Idle
			// When: FDTSignals.IDtmSingleDeviceDataAccess.ReadRequest.Request (Internal Transition)
			// To: Idle
			transition = new PrireLin.Infrastructure.Statemachine.Transition(null);
			transition.Actions.Add(actionIDtmSingleDeviceDataAccess_ReadRequest_Request);
			stateIdle.Transitions.Add((int)FDTSignals.IDtmSingleDeviceDataAccess.ReadRequest.Request, transition);

			// From: Idle
			// When: FDTSignals.IDtmSingleDeviceDataAccess.WriteRequest.Request (Internal Transition)
			// To: Idle
			transition = new PrireLin.Infrastructure.Statemachine.Transition(null);
			transition.Actions.Add(actionIDtmSingleDeviceDataAccess_WriteRequest_Request);
			stateIdle.Transitions.Add((int)FDTSignals.IDtmSingleDeviceDataAccess.WriteRequest.Request, transition);

			// From: Inactive
			// When: FDTSignals.IDtmParameter.Incoming.GetParameters.Request (Internal Transition)
			// To: Inactive
			transition = new PrireLin.Infrastructure.Statemachine.Transition(null);
			// Inactive answers each request with a cannot-execute error followed by
			// ProcessNextSignal; all eight request signals registered on Inactive use this same
			// pair.
			transition.Actions.Add(actionProcessCannotExecuteError);
			transition.Actions.Add(actionProcessNextSignal);
			stateInactive.Transitions.Add((int)FDTSignals.IDtmParameter.Incoming.GetParameters.Request, transition);

			// From: Inactive
			// When: FDTSignals.IDtmParameter.Incoming.SetParameters.Request (Internal Transition)
			// To: Inactive
			transition = new PrireLin.Infrastructure.Statemachine.Transition(null);
			transition.Actions.Add(actionProcessCannotExecuteError);
			transition.Actions.Add(actionProcessNextSignal);
			stateInactive.Transitions.Add((int)FDTSignals.IDtmParameter.Incoming.SetParameters.Request, transition);

			// From: Inactive
			// When: FDTSignals.IDtmDocumentation.GetDocumentation.Request (Internal Transition)
			// To: Inactive
			transition = new PrireLin.Infrastructure.Statemachine.Transition(null);
			transition.Actions.Add(actionProcessCannotExecuteError);
			transition.Actions.Add(actionProcessNextSignal);
			stateInactive.Transitions.Add((int)FDTSignals.IDtmDocumentation.GetDocumentation.Request, transition);

			// From: Inactive
			// When: FDTSignals.IFdtChannel.GetChannelParameters.Request (Internal Transition)
			// To: Inactive
			transition = new PrireLin.Infrastructure.Statemachine.Transition(null);
			transition.Actions.Add(actionProcessCannotExecuteError);
			transition.Actions.Add(actionProcessNextSignal);
			stateInactive.Transitions.Add((int)FDTSignals.IFdtChannel.GetChannelParameters.Request, transition);

			// From: Inactive
			// When: FDTSignals.IFdtChannel.SetChannelParameters.Request (Internal Transition)
			// To: Inactive
			transition = new PrireLin.Infrastructure.Statemachine.Transition(null);
			transition.Actions.Add(actionProcessCannotExecuteError);
			transition.Actions.Add(actionProcessNextSignal);
			stateInactive.Transitions.Add((int)FDTSignals.IFdtChannel.SetChannelParameters.Request, transition);

			// From: Inactive
			// When: FDTSignals.IDtmOnlineParameter.UploadRequest.Request (Internal Transition)
			// To: Inactive
			transition = new PrireLin.Infrastructure.Statemachine.Transition(null);
			transition.Actions.Add(actionProcessCannotExecuteError);
			transition.Actions.Add(actionProcessNextSignal);
			stateInactive.Transitions.Add((int)FDTSignals.IDtmOnlineParameter.UploadRequest.Request, transition);

			// From: Inactive
			// When: FDTSignals.IDtmOnlineParameter.DownloadRequest.Request (Internal Transition)
			// To: Inactive
			transition = new PrireLin.Infrastructure.Statemachine.Transition(null);
			transition.Actions.Add(actionProcessCannotExecuteError);
			transition.Actions.Add(actionProcessNextSignal);
			stateInactive.Transitions.Add((int)FDTSignals.IDtmOnlineParameter.DownloadRequest.Request, transition);

			// From: Inactive
			// When: FDTSignals.IDtmOnlineParameter.CancelAction.Request (Internal Transition)
			// To: Inactive
			transition = new PrireLin.Infrastructure.Statemachine.Transition(null);
			transition.Actions.Add(actionProcessCannotExecuteError);
			transition.Actions.Add(actionProcessNextSignal);
			stateInactive.Transitions.Add((int)FDTSignals.IDtmOnlineParameter.CancelAction.Request, transition);

			// From: Inactive
			// When: Close (External Transition)
			// To: Disposing
			transition = new PrireLin.Infrastructure.Statemachine.Transition(null, stateDisposing);
			// Close from Inactive targets Disposing with no action; Activating, Started and
			// Running answer Close with ProcessCriticalError instead.
			stateInactive.Transitions.Add((int)InternalSignals.Managers.Close, transition);

			// From: Initialized
			// When: FDTSignals.IDtmParameter.Incoming.GetParameters.Request (Internal Transition)
			// To: Initialized
			transition = new PrireLin.Infrastructure.Statemachine.Transition(null);
			// Initialized refuses the same eight requests plus InvokeFunctionRequest with
			// ProcessCannotExecuteError alone, without the ProcessNextSignal that Inactive adds.
			transition.Actions.Add(actionProcessCannotExecuteError);
			stateInitialized.Transitions.Add((int)FDTSignals.IDtmParameter.Incoming.GetParameters.Request, transition);

			// From: Initialized
			// When: FDTSignals.IDtmParameter.Incoming.SetParameters.Request (Internal Transition)
			// To: Initialized
			transition = new PrireLin.Infrastructure.Statemachine.Transition(null);
			transition.Actions.Add(actionProcessCannotExecuteError);
			stateInitialized.Transitions.Add((int)FDTSignals.IDtmParameter.Incoming.SetParameters.Request, transition);

			// From: Initialized
			// When: FDTSignals.IDtmDocumentation.GetDocumentation.Request (Internal Transition)
			// To: Initialized
			transition = new PrireLin.Infrastructure.Statemachine.Transition(null);
			transition.Actions.Add(actionProcessCannotExecuteError);
			stateInitialized.Transitions.Add((int)FDTSignals.IDtmDocumentation.GetDocumentation.Request, transition);

			// From: Initialized
			// When: FDTSignals.IFdtChannel.GetChannelParameters.Request (Internal Transition)
			// To: Initialized
			transition = new PrireLin.Infrastructure.Statemachine.Transition(null);
			transition.Actions.Add(actionProcessCannotExecuteError);
			stateInitialized.Transitions.Add((int)FDTSignals.IFdtChannel.GetChannelParameters.Request, transition);

			// From: Initialized
			// When: FDTSignals.IFdtChannel.SetChannelParameters.Request (Internal Transition)
			// To: Initialized
			transition = new PrireLin.Infrastructure.Statemachine.Transition(null);
			transition.Actions.Add(actionProcessCannotExecuteError);
			stateInitialized.Transitions.Add((int)FDTSignals.IFdtChannel.SetChannelParameters.Request, transition);

			// From: Initialized
			// When: FDTSignals.IDtmOnlineParameter.UploadRequest.Request (Internal Transition)
			// To: Initialized
			transition = new PrireLin.Infrastructure.Statemachine.Transition(null);
			transition.Actions.Add(actionProcessCannotExecuteError);
			stateInitialized.Transitions.Add((int)FDTSignals.IDtmOnlineParameter.UploadRequest.Request, transition);

			// From: Initialized
			// When: FDTSignals.IDtmOnlineParameter.DownloadRequest.Request (Internal Transition)
			// To: Initialized
			transition = new PrireLin.Infrastructure.Statemachine.Transition(null);
			transition.Actions.Add(actionProcessCannotExecuteError);
			stateInitialized.Transitions.Add((int)FDTSignals.IDtmOnlineParameter.DownloadRequest.Request, transition);

			// From: Initialized
			// When: FDTSignals.IDtmOnlineParameter.CancelAction.Request (Internal Transition)
			// To: Initialized
			transition = new PrireLin.Infrastructure.Statemachine.Transition(null);
			transition.Actions.Add(actionProcessCannotExecuteError);
			stateInitialized.Transitions.Add((int)FDTSignals.IDtmOnlineParameter.CancelAction.Request, transition);

			// From: Initialized
			// When: FDTSignals.IDtm.InvokeFunctionRequest.Request (Internal Transition)
			// To: Initialized
			transition = new PrireLin.Infrastructure.Statemachine.Transition(null);
			transition.Actions.Add(actionProcessCannotExecuteError);
			// InvokeFunctionRequest is registered on Initialized only.
			stateInitialized.Transitions.Add((int)FDTSignals.IDtm.InvokeFunctionRequest.Request, transition);

			// From: Initialized
			// When: Deactivate (Internal Transition)
			// To: Initialized
			transition = new PrireLin.Infrastructure.Statemachine.Transition(null);
			// Lifecycle signals on Initialized are critical errors; its substates NotStarted
			// (Start), Started (Activate) and Activating (Deactivate) register their own entries
			// for some of these signals, which is how the start-up path is expressed.
			transition.Actions.Add(actionProcessCriticalError);
			stateInitialized.Transitions.Add((int)InternalSignals.Managers.Deactivate, transition);

			// From: Initialized
			// When: Activate (Internal Transition)
			// To: Initialized
			transition = new PrireLin.Infrastructure.Statemachine.Transition(null);
			transition.Actions.Add(actionProcessCriticalError);
			stateInitialized.Transitions.Add((int)InternalSignals.Managers.Activate, transition);

			// From: Initialized
			// When: Start (Internal Transition)
			// To: Initialized
			transition = new PrireLin.Infrastructure.Statemachine.Transition(null);
			transition.Actions.Add(actionProcessCriticalError);
			stateInitialized.Transitions.Add((int)InternalSignals.Managers.Start, transition);

			// From: Initialized
			// When: Close (External Transition)
			// To: Destroyed
			transition = new PrireLin.Infrastructure.Statemachine.Transition(null, stateDestroyed);
			// Close from Initialized targets Destroyed directly with no action, skipping Disposing
			// and RaiseReleasedEvent; Activating registers its own Close entry.
			stateInitialized.Transitions.Add((int)InternalSignals.Managers.Close, transition);

			// From: Initialized
			// When: InternalSignals.ContinueSequenceExecution (Internal Transition)
			// To: STATE_ANY
			transition = new PrireLin.Infrastructure.Statemachine.Transition(null);
			// ContinueSequenceExecution is also registered on Running below, so both Initialized
			// and Running carry it.
			transition.Actions.Add(actionContinueSequenceExecution);
			stateInitialized.Transitions.Add((int)InternalSignals.ContinueSequenceExecution, transition);

			// From: NotStarted
			// When: Start
			// To: Started
			transition = new PrireLin.Infrastructure.Statemachine.Transition(null, stateStarted);
			// The only entry on NotStarted. Started in turn registers only Activate (to
			// Activating) and Close (critical error).
			stateNotStarted.Transitions.Add((int)InternalSignals.Managers.Start, transition);

			// From: Running
			// When: Deactivate (Internal Transition)
			// To: Running
			transition = new PrireLin.Infrastructure.Statemachine.Transition(null);
			// Running treats every lifecycle signal as critical; the accepted ones are registered
			// on its substates: Deactivate on Active (and enqueued by Deactivating and WriteBusy),
			// Close on Inactive.
			transition.Actions.Add(actionProcessCriticalError);
			stateRunning.Transitions.Add((int)InternalSignals.Managers.Deactivate, transition);

			// From: Running
			// When: Activate (Internal Transition)
			// To: Running
			transition = new PrireLin.Infrastructure.Statemachine.Transition(null);
			transition.Actions.Add(actionProcessCriticalError);
			stateRunning.Transitions.Add((int)InternalSignals.Managers.Activate, transition);

			// From: Running
			// When: Start (Internal Transition)
			// To: Running
			transition = new PrireLin.Infrastructure.Statemachine.Transition(null);
			transition.Actions.Add(actionProcessCriticalError);
			stateRunning.Transitions.Add((int)InternalSignals.Managers.Start, transition);

			// From: Running
			// When: Close (Internal Transition)
			// To: Running
			transition = new PrireLin.Infrastructure.Statemachine.Transition(null);
			transition.Actions.Add(actionProcessCriticalError);
			stateRunning.Transitions.Add((int)InternalSignals.Managers.Close, transition);

			// From: Running
			// When: InternalSignals.ContinueSequenceExecution (Internal Transition)
			// To: STATE_ANY
			transition = new PrireLin.Infrastructure.Statemachine.Transition(null);
			transition.Actions.Add(actionContinueSequenceExecution);
			stateRunning.Transitions.Add((int)InternalSignals.ContinueSequenceExecution, transition);

			// From: Started
			// When: Activate
			// To: Activating
			transition = new PrireLin.Infrastructure.Statemachine.Transition(null, stateActivating);
			stateStarted.Transitions.Add((int)InternalSignals.Managers.Activate, transition);

			// From: Started
			// When: Close (Internal Transition)
			// To: Started
			transition = new PrireLin.Infrastructure.Statemachine.Transition(null);
			transition.Actions.Add(actionProcessCriticalError);
			stateStarted.Transitions.Add((int)InternalSignals.Managers.Close, transition);

			// From: WriteBusy
			// When: FDTSignals.IDtmParameter.Incoming.GetParameters.Request (Internal Transition)
			// To: WriteBusy
			transition = new PrireLin.Infrastructure.Statemachine.Transition(null);
			// WriteBusy keeps read-type requests live (GetParameters, GetDocumentation, get and
			// set channel parameters) but enqueues further SetParameters, UploadRequest and
			// DownloadRequest.
			transition.Actions.Add(actionGetParameters);
			stateWriteBusy.Transitions.Add((int)FDTSignals.IDtmParameter.Incoming.GetParameters.Request, transition);

			// From: WriteBusy
			// When: FDTSignals.IDtmParameter.Incoming.SetParameters.Request (Internal Transition)
			// To: WriteBusy
			transition = new PrireLin.Infrastructure.Statemachine.Transition(null);
			transition.Actions.Add(actionEnqueue);
			stateWriteBusy.Transitions.Add((int)FDTSignals.IDtmParameter.Incoming.SetParameters.Request, transition);

			// From: WriteBusy
			// When: FDTSignals.IDtmDocumentation.GetDocumentation.Request (Internal Transition)
			// To: WriteBusy
			transition = new PrireLin.Infrastructure.Statemachine.Transition(null);
			transition.Actions.Add(actionGetDocumentation);
			stateWriteBusy.Transitions.Add((int)FDTSignals.IDtmDocumentation.GetDocumentation.Request, transition);

			// From: WriteBusy
			// When: FDTSignals.IFdtChannel.GetChannelParameters.Request (Internal Transition)
			// To: WriteBusy
			transition = new PrireLin.Infrastructure.Statemachine.Transition(null);
			transition.Actions.Add(actionGetChannelParameters);
			stateWriteBusy.Transitions.Add((int)FDTSignals.IFdtChannel.GetChannelParameters.Request, transition);

			// From: WriteBusy
			// When: FDTSignals.IFdtChannel.SetChannelParameters.Request (Internal Transition)
			// To: WriteBusy
			transition = new PrireLin.Infrastructure.Statemachine.Transition(null);
			transition.Actions.Add(actionSetChannelParameters);
			stateWriteBusy.Transitions.Add((int)FDTSignals.IFdtChannel.SetChannelParameters.Request, transition);

			// From: WriteBusy
			// When: FDTSignals.IDtmOnlineParameter.UploadRequest.Request (Internal Transition)
			// To: WriteBusy
			transition = new PrireLin.Infrastructure.Statemachine.Transition(null);
			transition.Actions.Add(actionEnqueue);
			stateWriteBusy.Transitions.Add((int)FDTSignals.IDtmOnlineParameter.UploadRequest.Request, transition);

			// From: WriteBusy
			// When: FDTSignals.IDtmOnlineParameter.DownloadRequest.Request (Internal Transition)
			// To: WriteBusy
			transition = new PrireLin.Infrastructure.Statemachine.Transition(null);
			transition.Actions.Add(actionEnqueue);
			stateWriteBusy.Transitions.Add((int)FDTSignals.IDtmOnlineParameter.DownloadRequest.Request, transition);

			// From: WriteBusy
			// When: FDTSignals.IDtmOnlineParameter.CancelAction.Request (Internal Transition)
			// To: WriteBusy
			transition = new PrireLin.Infrastructure.Statemachine.Transition(null);
			// CancelAction is performed only here, where a write, upload or download holds the
			// machine in WriteBusy.
			transition.Actions.Add(actionCancelAction);
			stateWriteBusy.Transitions.Add((int)FDTSignals.IDtmOnlineParameter.CancelAction.Request, transition);

			// From: WriteBusy
			// When: CoDIASignals.FDTParametersPort.UploadDownloadService.StartUpload.Response (Internal Transition)
			// To: WriteBusy
			transition = new PrireLin.Infrastructure.Statemachine.Transition(null);
			// Responses from the upload/download service are absorbed by Yield, and these
			// transitions have no target state.
			transition.Actions.Add(actionYield);
			stateWriteBusy.Transitions.Add((int)CoDIASignals.FDTParametersPort.UploadDownloadService.StartUpload.Response, transition);

			// From: WriteBusy
			// When: CoDIASignals.FDTParametersPort.UploadDownloadService.StartDownload.Response (Internal Transition)
			// To: WriteBusy
			transition = new PrireLin.Infrastructure.Statemachine.Transition(null);
			transition.Actions.Add(actionYield);
			stateWriteBusy.Transitions.Add((int)CoDIASignals.FDTParametersPort.UploadDownloadService.StartDownload.Response, transition);

			// From: WriteBusy
			// When: CoDIASignals.FDTParametersPort.UploadDownloadService.Cancel.Response (Internal Transition)
			// To: WriteBusy
			transition = new PrireLin.Infrastructure.Statemachine.Transition(null);
			transition.Actions.Add(actionYield);
			stateWriteBusy.Transitions.Add((int)CoDIASignals.FDTParametersPort.UploadDownloadService.Cancel.Response, transition);

			// From: WriteBusy
			// When: CoDIASignals.FDTParametersPort.UploadDownloadService.UploadFinishedNotification (Internal Transition)
			// To: WriteBusy
			transition = new PrireLin.Infrastructure.Statemachine.Transition(null);
			// Finished notifications get their own actions, unlike the responses around them,
			// which all go to Yield.
			transition.Actions.Add(actionUploadNotification);
			stateWriteBusy.Transitions.Add((int)CoDIASignals.FDTParametersPort.UploadDownloadService.UploadFinishedNotification, transition);

			// From: WriteBusy
			// When: FDTSignals.IDtmEvents.OnUploadFinished.Response (Internal Transition)
			// To: WriteBusy
			transition = new PrireLin.Infrastructure.Statemachine.Transition(null);
			transition.Actions.Add(actionYield);
			stateWriteBusy.Transitions.Add((int)FDTSignals.IDtmEvents.OnUploadFinished.Response, transition);

			// From: WriteBusy
			// When: CoDIASignals.FDTParametersPort.UploadDownloadService.DownloadFinishedNotification (Internal Transition)
			// To: WriteBusy
			transition = new PrireLin.Infrastructure.Statemachine.Transition(null);
			transition.Actions.Add(actionDownloadNotification);
			stateWriteBusy.Transitions.Add((int)CoDIASignals.FDTParametersPort.UploadDownloadService.DownloadFinishedNotification, transition);

			// From: WriteBusy
			// When: FDTSignals.IDtmEvents.OnDownloadFinished.Response (Internal Transition)
			// To: WriteBusy
			transition = new PrireLin.Infrastructure.Statemachine.Transition(null);
			transition.Actions.Add(actionYield);
			stateWriteBusy.Transitions.Add((int)FDTSignals.IDtmEvents.OnDownloadFinished.Response, transition);

			// From: WriteBusy
			// When: Deactivate (Internal Transition)
			// To: WriteBusy
			transition = new PrireLin.Infrastructure.Statemachine.Transition(null);
			// Deactivate during a write is enqueued; Active's Deactivate entry does not apply here
			// because WriteBusy is not inside Idle.
			transition.Actions.Add(actionEnqueue);
			stateWriteBusy.Transitions.Add((int)InternalSignals.Managers.Deactivate, transition);

			// From: WriteBusy
			// When: ParameterManagerSequenceSignals.SetParameters.Succeeded
			// To: SubstateHistory(Idle)
			transition = new PrireLin.Infrastructure.Statemachine.Transition(null, stateIdle);
			// Both success and failure of the set-parameters sequence target Idle with no action.
			stateWriteBusy.Transitions.Add((int)ParameterManagerSequenceSignals.SetParameters.Succeeded, transition);

			// From: WriteBusy
			// When: ParameterManagerSequenceSignals.SetParameters.Failed
			// To: SubstateHistory(Idle)
			transition = new PrireLin.Infrastructure.Statemachine.Transition(null, stateIdle);
			stateWriteBusy.Transitions.Add((int)ParameterManagerSequenceSignals.SetParameters.Failed, transition);

			// From: WriteBusy
			// When: ParameterManagerSequenceSignals.UploadRequest
			// To: SubstateHistory(Idle)
			transition = new PrireLin.Infrastructure.Statemachine.Transition(null, stateIdle);
			// The UploadRequest and DownloadRequest sequence signals also target Idle; these four
			// entries are the only transitions out of WriteBusy registered in this class.
			stateWriteBusy.Transitions.Add((int)ParameterManagerSequenceSignals.UploadRequest, transition);

			// From: WriteBusy
			// When: ParameterManagerSequenceSignals.DownloadRequest
			// To: SubstateHistory(Idle)
			transition = new PrireLin.Infrastructure.Statemachine.Transition(null, stateIdle);
			stateWriteBusy.Transitions.Add((int)ParameterManagerSequenceSignals.DownloadRequest, transition);

		}

		/// <summary>
		/// Builds the hierarchy: General holds Initialized, Running, FatalError and Destroyed;
		/// Initialized holds NotStarted, Started and Activating; Running holds Idle, WriteBusy and
		/// Disposing; Idle holds Active, Deactivating and Inactive. The Add calls are not grouped
		/// by parent.
		/// </summary>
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

		/// <summary>
		/// Every state gets HistoryType.None except Idle.
		/// </summary>
		private void InitializeHistoryTypes()
		{
			stateActivating.HistoryType = PrireLin.Infrastructure.Statemachine.HistoryType.None;
			stateActive.HistoryType = PrireLin.Infrastructure.Statemachine.HistoryType.None;
			stateDeactivating.HistoryType = PrireLin.Infrastructure.Statemachine.HistoryType.None;
			stateDestroyed.HistoryType = PrireLin.Infrastructure.Statemachine.HistoryType.None;
			stateDisposing.HistoryType = PrireLin.Infrastructure.Statemachine.HistoryType.None;
			stateFatalError.HistoryType = PrireLin.Infrastructure.Statemachine.HistoryType.None;
			stateGeneral.HistoryType = PrireLin.Infrastructure.Statemachine.HistoryType.None;
			// Idle is the only state with Shallow history, and the WriteBusy transitions that
			// target stateIdle are labelled as going to its substate history; with shallow history
			// they re-enter the last Idle substate rather than its initial substate Active.
			stateIdle.HistoryType = PrireLin.Infrastructure.Statemachine.HistoryType.Shallow;
			stateInactive.HistoryType = PrireLin.Infrastructure.Statemachine.HistoryType.None;
			stateInitialized.HistoryType = PrireLin.Infrastructure.Statemachine.HistoryType.None;
			stateNotStarted.HistoryType = PrireLin.Infrastructure.Statemachine.HistoryType.None;
			stateRunning.HistoryType = PrireLin.Infrastructure.Statemachine.HistoryType.None;
			stateStarted.HistoryType = PrireLin.Infrastructure.Statemachine.HistoryType.None;
			stateWriteBusy.HistoryType = PrireLin.Infrastructure.Statemachine.HistoryType.None;

		}

		/// <summary>
		/// The four states that have substates (General, Initialized, Running, Idle) each get an
		/// initial state; the other ten are leaves.
		/// </summary>
		private void InitializeInitialStates()
		{
			stateGeneral.InitialState = stateInitialized;
			stateIdle.InitialState = stateActive;
			stateInitialized.InitialState = stateNotStarted;
			stateRunning.InitialState = stateIdle;

		}

		#endregion

		#region State: General

		/// <summary>
		/// Entry and exit hooks are empty virtual methods bound as delegates in InitializeStates;
		/// an override can add behaviour without calling the base, since the base does nothing.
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

		/// <summary>
		/// Activating is entered from Started on Activate and left for Running or FatalError on the
		/// Activate sequence signals.
		/// </summary>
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

		/// <summary>
		/// FatalError is entered on Activate.Failed, Deactivate.Failed and Disposing.Failed, each
		/// of which lists SaveTransitionParameters.
		/// </summary>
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

		/// <summary>
		/// Destroyed is targeted by Disposing.Succeeded (with RaiseReleasedEvent) and by Close in
		/// Initialized (with no action).
		/// </summary>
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
		/// Idle is left for WriteBusy on SetParameters, UploadRequest and DownloadRequest and
		/// targeted again by WriteBusy's four sequence signals.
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

		/// <summary>
		/// Inactive is the only state from which Close leads to Disposing.
		/// </summary>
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
		/// WriteBusy is entered from Idle on SetParameters, UploadRequest or DownloadRequest and
		/// left on the four ParameterManagerSequenceSignals entries.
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

/*
 * Builds a hierarchical state machine for a function manager's lifecycle and sends each incoming
 * signal to guards and actions that a subclass implements. The constructor wires everything once,
 * in a fixed order: states, guard and action delegates, transitions keyed by signal IDs, parent
 * and child links, history types and initial states. It then starts the machine at Initialized.
 * The lifecycle runs from Initialized (NotStarted, Started, Activating) into Running (Active,
 * Deactivating, Deactivated), then through Disposing to Destroyed; on Close, Initialized can also
 * go straight to Destroyed. Where a state registers one signal more than once, the attached guards
 * choose which action runs, and transitions without a target state run only their action.
 */
using System;
using PrireLin.Infrastructure.Statemachine;

#region Using CoDIA
using CoDIASignals = BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine.Signals;
using FDTSignals = BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine.Signals.FDTSignals;
#endregion

namespace BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Managers.FunctionManager.StateMachine
{
	#region Type Declarations


	/// <summary>
	/// Subclasses supply every guard predicate and every action through the abstract members below,
	/// and they may override the empty Entry and Exit hooks. This class only decides which of them
	/// is attached to which state and signal.
	/// </summary>
	internal abstract class FunctionManagerAbstractStateMachine : ManagerStateMachineBase
	{                              
		#region Private Member Declaration

		/// <summary>
		/// Root state and the one passed to Initialize. It is the parent of NotStarted, Started and
		/// Activating, with NotStarted as its initial substate, and it answers most function
		/// requests with ProcessCannotExecuteError.
		/// </summary>
		private State stateInitialized;

		/// <summary>
		/// Has exactly one transition: Managers.Start, which leads to Started.
		/// </summary>
		private State stateNotStarted;

		/// <summary>
		/// Has exactly one transition: Managers.Activate, which leads to Activating.
		/// </summary>
		private State stateStarted;

		/// <summary>
		/// Has a single transition. On Activate.Succeeded it leaves the Initialized hierarchy for
		/// Running.
		/// </summary>
		private State stateActivating;

		/// <summary>
		/// Final lifecycle state. It is reached from Disposing, or directly from Initialized on
		/// Close, and it answers GetFunctions requests only with ProcessCannotExecuteError.
		/// </summary>
		private State stateDestroyed;

		/// <summary>
		/// Reached from Deactivated on Close. Disposing.Succeeded raises the released event and
		/// moves on to Destroyed.
		/// </summary>
		private State stateDisposing;

		/// <summary>
		/// Parent of Active, Deactivating and Deactivated, entered at Active. It carries most of
		/// the transitions that drive function execution and sequence continuation.
		/// </summary>
		private State stateRunning;

		/// <summary>
		/// Initial substate of Running. It is the only state that invokes functions, whether
		/// external GUI, external non-GUI or internal GUI, and the only one that serves
		/// GetDocumentation.
		/// </summary>
		private State stateActive;

		/// <summary>
		/// Entered from Active on Managers.Deactivate. It stays here until Deactivate.Succeeded
		/// arrives while no co-routines are running.
		/// </summary>
		private State stateDeactivating;

		/// <summary>
		/// Reached from Deactivating. Only Close, which leads to Disposing, moves the machine out
		/// of this state.
		/// </summary>
		private State stateDeactivated;

		/// <summary>
		/// Guard and action delegates are created once and shared, so one instance can sit on
		/// transitions of several states. For example, guardIsNestedCall is attached in both Active
		/// and Running.
		/// </summary>
		private GuardHandler guardIsRunningPrintFunction;

		private GuardHandler guardIsClosingGUIFunction;

		private GuardHandler guardIsRunningNonGUIFunction;

		private GuardHandler guardIsNotClosingGUIFunction;

		private GuardHandler guardIsNestedCall;

		private GuardHandler guardIsIndependentCall;

		private GuardHandler guardCausedByOpenActiveXControlRequest;

		private GuardHandler guardNotCausedByOpenActiveXControlRequest;

		private GuardHandler guardNoMoreRunningCoRoutines;

		private GuardHandler guardRunningCoRoutines;

		/// <summary>
		/// actionContinueSequenceExecution is the most reused action: it is attached to transitions
		/// of Initialized, Active and Running.
		/// </summary>
		private ActionHandler actionProcessCannotExecuteError;

		private ActionHandler actionUpdateFunctionCache;

		private ActionHandler actionContinueSequenceExecution;

		private ActionHandler actionRaiseReleasedEvent;

		private ActionHandler actionIgnoreSignal;

		private ActionHandler actionSequenceGetFunctions;

		private ActionHandler actionSequenceSetLanguage;

		private ActionHandler actionSequenceFunctionsChanged;

		private ActionHandler actionSequenceFinishFunction;

		private ActionHandler actionExternalCloseGUIFunction;

		private ActionHandler actionInternalCloseGUIFunction;

		private ActionHandler actionExternalInvokeGuiFunction;

		private ActionHandler actionExternalInvokeNonGuiFunction;

		private ActionHandler actionInternalInvokeGuiFunction;

		private ActionHandler actionGetDocumentation;

		private ActionHandler actionRaiseDeactivatedEvent;
		#endregion

		#region Protected Abstract Function Declarations

		/// <summary>
		/// These predicates are bound below as GuardHandler delegates. Each receives an object
		/// array, and its boolean result decides whether the transition carrying that guard is
		/// taken.
		/// </summary>
		protected abstract bool IsRunningPrintFunction(object[] args);

		protected abstract bool IsClosingGUIFunction(object[] args);

		protected abstract bool IsRunningNonGUIFunction(object[] args);

		/// <summary>
		/// Used on Running's Controls.Close.Request next to IsClosingGUIFunction, which selects a
		/// different action for the same signal.
		/// </summary>
		protected abstract bool IsNotClosingGUIFunction(object[] args);

		/// <summary>
		/// IsNestedCall and IsIndependentCall split InvokeFunction.Request in Active and
		/// Cancel.Request in Running between continuing the sequence and starting or closing an
		/// internal GUI function.
		/// </summary>
		protected abstract bool IsNestedCall(object[] args);

		protected abstract bool IsIndependentCall(object[] args);

		/// <summary>
		/// This pair of guards divides Controls.Initialize.Request in Active. Running uses only the
		/// CausedByOpenActiveXControlRequest side.
		/// </summary>
		protected abstract bool CausedByOpenActiveXControlRequest(object[] args);

		protected abstract bool NotCausedByOpenActiveXControlRequest(object[] args);

		/// <summary>
		/// This pair decides whether Deactivate.Succeeded completes deactivation or is ignored
		/// while co-routines are still running.
		/// </summary>
		protected abstract bool NoMoreRunningCoRoutines(object[] args);

		protected abstract bool RunningCoRoutines(object[] args);

		/// <summary>
		/// Actions are bound as ActionHandler delegates and run when their transition fires. The
		/// target state of a move comes from the Transition, not from the action.
		/// </summary>
		protected abstract void ProcessCannotExecuteError(object[] args);

		protected abstract void UpdateFunctionCache(object[] args);

		protected abstract void ContinueSequenceExecution(object[] args);

		protected abstract void RaiseReleasedEvent(object[] args);

		protected abstract void IgnoreSignal(object[] args);

		protected abstract void SequenceGetFunctions(object[] args);

		protected abstract void SequenceSetLanguage(object[] args);

		protected abstract void SequenceFunctionsChanged(object[] args);

		protected abstract void SequenceFinishFunction(object[] args);

		protected abstract void ExternalCloseGUIFunction(object[] args);

		protected abstract void InternalCloseGUIFunction(object[] args);

		protected abstract void ExternalInvokeGuiFunction(object[] args);

		protected abstract void ExternalInvokeNonGuiFunction(object[] args);

		protected abstract void InternalInvokeGuiFunction(object[] args);

		protected abstract void GetDocumentation(object[] args);

		protected abstract void RaiseDeactivatedEvent(object[] args);
		#endregion

		#region Constructors

		/// <summary>
		/// All wiring happens in the constructor, so the machine is fully built and started at
		/// Initialized once construction returns.
		/// </summary>
		internal FunctionManagerAbstractStateMachine() : base()
		{
			// Create the State Machine. 
			Initialize();
		}
		#endregion

		#region Private Methods

		/// <summary>
		/// Initialze the state machine.
		/// </summary>
		private void Initialize()
		{
			// States come first because every later step references the state fields. Guards and
			// actions must exist before InitializeTransitions, or the transitions would capture
			// null guard fields, and null is exactly what the unconditional transitions use.
			InitializeStates();
			InitializeGuards();
			InitializeActions();
			// Transitions need all three earlier steps: states as targets and as owners, guards,
			// and actions.
			InitializeTransitions();
			// The parent and child links, history types and initial states all refer to states
			// created above, so they can only follow InitializeStates.
			InitializeRelationships();
			InitializeHistoryTypes();
			InitializeInitialStates();

			// The machine starts at the root only after the whole graph is built. Because
			// NotStarted is Initialized's initial substate, NotStarted is the first innermost
			// state to become current.
			Initialize(this.stateInitialized);
		}

		/// <summary>
		/// Initializes the states. 
		/// </summary>
		private void InitializeStates()
		{
			// Each state is identified by its StateID cast to int and is given its virtual Entry
			// and Exit hooks. For example, Initialized gets 0 and Deactivated gets 9.
			stateInitialized = new State((int)StateID.Initialized, new EntryHandler(EntryInitialized), new ExitHandler(ExitInitialized) );
			stateNotStarted = new State((int)StateID.NotStarted, new EntryHandler(EntryNotStarted), new ExitHandler(ExitNotStarted) );
			stateStarted = new State((int)StateID.Started, new EntryHandler(EntryStarted), new ExitHandler(ExitStarted) );
			stateActivating = new State((int)StateID.Activating, new EntryHandler(EntryActivating), new ExitHandler(ExitActivating) );
			stateDestroyed = new State((int)StateID.Destroyed, new EntryHandler(EntryDestroyed), new ExitHandler(ExitDestroyed) );
			stateDisposing = new State((int)StateID.Disposing, new EntryHandler(EntryDisposing), new ExitHandler(ExitDisposing) );
			stateRunning = new State((int)StateID.Running, new EntryHandler(EntryRunning), new ExitHandler(ExitRunning) );
			stateActive = new State((int)StateID.Active, new EntryHandler(EntryActive), new ExitHandler(ExitActive) );
			stateDeactivating = new State((int)StateID.Deactivating, new EntryHandler(EntryDeactivating), new ExitHandler(ExitDeactivating) );
			stateDeactivated = new State((int)StateID.Deactivated, new EntryHandler(EntryDeactivated), new ExitHandler(ExitDeactivated) );
		}

		/// <summary>
		/// Initializes the guards.
		/// </summary>
		private void InitializeGuards()
		{
			// Each guard field wraps an abstract predicate, so the subclass's override is what
			// actually runs.
			guardIsRunningPrintFunction = new GuardHandler(IsRunningPrintFunction);
			guardIsClosingGUIFunction = new GuardHandler(IsClosingGUIFunction);
			guardIsRunningNonGUIFunction = new GuardHandler(IsRunningNonGUIFunction);
			guardIsNotClosingGUIFunction = new GuardHandler(IsNotClosingGUIFunction);
			guardIsNestedCall = new GuardHandler(IsNestedCall);
			guardIsIndependentCall = new GuardHandler(IsIndependentCall);
			guardCausedByOpenActiveXControlRequest = new GuardHandler(CausedByOpenActiveXControlRequest);
			guardNotCausedByOpenActiveXControlRequest = new GuardHandler(NotCausedByOpenActiveXControlRequest);
			guardNoMoreRunningCoRoutines = new GuardHandler(NoMoreRunningCoRoutines);
			guardRunningCoRoutines = new GuardHandler(RunningCoRoutines);
		}

		/// <summary>
		/// Initializes the actions.
		/// </summary>
		private void InitializeActions()
		{
			// Each action field wraps an abstract method. Several transitions reuse the same
			// instance, for example actionProcessCannotExecuteError in Initialized, Disposing and
			// Destroyed.
			actionProcessCannotExecuteError = new ActionHandler(ProcessCannotExecuteError);
			actionUpdateFunctionCache = new ActionHandler(UpdateFunctionCache);
			actionContinueSequenceExecution = new ActionHandler(ContinueSequenceExecution);
			actionRaiseReleasedEvent = new ActionHandler(RaiseReleasedEvent);
			actionIgnoreSignal = new ActionHandler(IgnoreSignal);
			actionSequenceGetFunctions = new ActionHandler(SequenceGetFunctions);
			actionSequenceSetLanguage = new ActionHandler(SequenceSetLanguage);
			actionSequenceFunctionsChanged = new ActionHandler(SequenceFunctionsChanged);
			actionSequenceFinishFunction = new ActionHandler(SequenceFinishFunction);
			actionExternalCloseGUIFunction = new ActionHandler(ExternalCloseGUIFunction);
			actionInternalCloseGUIFunction = new ActionHandler(InternalCloseGUIFunction);
			actionExternalInvokeGuiFunction = new ActionHandler(ExternalInvokeGuiFunction);
			actionExternalInvokeNonGuiFunction = new ActionHandler(ExternalInvokeNonGuiFunction);
			actionInternalInvokeGuiFunction = new ActionHandler(InternalInvokeGuiFunction);
			actionGetDocumentation = new ActionHandler(GetDocumentation);
			actionRaiseDeactivatedEvent = new ActionHandler(RaiseDeactivatedEvent);
		}

		/// <summary>
		/// Initializes the transitions.
		/// </summary>
		private void InitializeTransitions()
		{
			// One local is reused for every transition. Each new Transition is a separate object
			// stored under its signal ID, so reassigning the variable leaves earlier entries
			// unchanged.
			Transition transition;

			// Activating -> Activating Signal.Success -> Running
			transition = new Transition(null, this.stateRunning);

			// A Transition takes a guard and a target, and a null guard makes it unconditional.
			// Here Activate.Succeeded leaves Activating, a substate of Initialized, for Running,
			// whose initial substate Active then becomes current.
			this.stateActivating.Transitions.Add((int)FunctionManagerSequenceSignals.Activate.Succeeded, transition);


			// Active -> Active Signal.Internal.Deactive -> Deactivating
			transition = new Transition(null, this.stateDeactivating);

			// Managers.Deactivate moves from Active to its sibling Deactivating; both stay inside
			// Running.
			this.stateActive.Transitions.Add((int)CoDIASignals.InternalSignals.Managers.Deactivate, transition);


			// Active -> Active Signal.Host.InitializeActiveXControl.Request -> ExternalInvokeGuiFunction
			transition = new Transition(guardNotCausedByOpenActiveXControlRequest, null);
			transition.Actions.Add(this.actionExternalInvokeGuiFunction);

			// Controls.Initialize.Request is registered twice on Active, with guards named as
			// opposites. When the request did not come from an open-control request, an external
			// GUI invocation starts, and the null target keeps the machine in Active.
			this.stateActive.Transitions.Add((int)CoDIASignals.InternalSignals.Controls.Initialize.Request, transition);

			// Active -> Active Signal.Host.InitializeActiveXControl.Request -> ContinueSequenceExecution
			transition = new Transition(guardCausedByOpenActiveXControlRequest, null);
			transition.Actions.Add(this.actionContinueSequenceExecution);

			// When the initialize request was caused by an open-control request, the pending
			// sequence continues instead of starting a new GUI function.
			this.stateActive.Transitions.Add((int)CoDIASignals.InternalSignals.Controls.Initialize.Request, transition);


			// Active -> Active Signal.CoDIA.IDtm.InvokeFunction.Request -> ExternalInvokeNonGuiFunction
			transition = new Transition(null, null);
			transition.Actions.Add(this.actionExternalInvokeNonGuiFunction);

			// Unconditional in Active. Initialized answers the same IDtm request with
			// ProcessCannotExecuteError.
			this.stateActive.Transitions.Add((int)FDTSignals.IDtm.InvokeFunctionRequest.Request, transition);

			// Active -> Active Signal.FunctionExecutionPort.InvokeFunction.Request -> ContinueSequenceExecution
			transition = new Transition(guardIsNestedCall, null);
			transition.Actions.Add(this.actionContinueSequenceExecution);
                                                                                         
			// A nested InvokeFunction.Request only advances the running sequence. Running itself
			// registers only this nested variant of the signal.
			this.stateActive.Transitions.Add((int)CoDIASignals.CoDIASignals.FunctionExecutionPort.FunctionExecutionService.InvokeFunction.Request, transition);

			// Active -> Active Signal.FunctionExecutionPort.InvokeFunction.Request -> InternalInvokeGuiFunction
			transition = new Transition(guardIsIndependentCall, null);
			transition.Actions.Add(this.actionInternalInvokeGuiFunction);
                                                                                         
			// An independent InvokeFunction.Request starts an internal GUI function. This variant
			// exists only on Active.
			this.stateActive.Transitions.Add((int)CoDIASignals.CoDIASignals.FunctionExecutionPort.FunctionExecutionService.InvokeFunction.Request, transition);


			// Active -> Active Signal.CoDIA.IFunction.GetDocumentation.Request -> GetDocumentation
			transition = new Transition(null, null);
			transition.Actions.Add(this.actionGetDocumentation);
                                                                                         
			// Documentation is served only in Active. Initialized rejects the same request with
			// ProcessCannotExecuteError.
			this.stateActive.Transitions.Add((int)CoDIASignals.InternalSignals.Function.GetDocumentation.Request, transition);


			// Deactivated -> Deactivated Signal.Close -> Disposing
			transition = new Transition(null, this.stateDisposing);

			// Close is the only way out of Deactivated. It leads to Disposing, which has to finish
			// before Destroyed is reached.
			this.stateDeactivated.Transitions.Add((int)CoDIASignals.InternalSignals.Managers.Close, transition);


			// Deactivated -> Deactivated Signal.BaseSubscriptionService.PublishNotification -> IgnoreSignal
			transition = new Transition(null, null);
			transition.Actions.Add(this.actionIgnoreSignal);
                                                                                          
			// Notifications are dropped once deactivated. Running handles the same signal with
			// SequenceFunctionsChanged, and Initialized handles it with UpdateFunctionCache.
			this.stateDeactivated.Transitions.Add((int)CoDIASignals.CoDIASignals.MainPort.BaseSubscriptionService.PublishNotification, transition);


			// Deactivating -> Deactivating Signal.Deactivate.Success -> Deactivated
			transition = new Transition(guardNoMoreRunningCoRoutines, this.stateDeactivated);
			transition.Actions.Add(this.actionRaiseDeactivatedEvent);

			// When no co-routines remain, deactivation completes: the deactivated event is raised
			// as part of this transition and the state becomes Deactivated.
			this.stateDeactivating.Transitions.Add((int)FunctionManagerSequenceSignals.Deactivate.Succeeded, transition);

			// Deactivating -> Deactivating Signal.Deactivate.Success -> IgnoreSignal
			transition = new Transition(guardRunningCoRoutines, null);
			transition.Actions.Add(this.actionIgnoreSignal);

			// While co-routines are still running, the success signal is ignored and the state
			// stays Deactivating. A later Deactivate.Succeeded is needed to finish deactivation.
			this.stateDeactivating.Transitions.Add((int)FunctionManagerSequenceSignals.Deactivate.Succeeded, transition);

			// Deactivating -> Deactivating Signal.BaseSubscriptionService.PublishNotification -> IgnoreSignal
			transition = new Transition(null, null);
			transition.Actions.Add(this.actionIgnoreSignal);

			// Deactivating drops notifications for the same reason Deactivated does, so the
			// function cache is not sequenced while shutting down.
			this.stateDeactivating.Transitions.Add((int)CoDIASignals.CoDIASignals.MainPort.BaseSubscriptionService.PublishNotification, transition);


			// Destroyed -> Destroyed Signal.CoDIA.IDtm.GetFunctions.Request -> ProcessCannotExecuteError
			transition = new Transition(null, null);
			transition.Actions.Add(this.actionProcessCannotExecuteError);

			// After destruction, GetFunctions requests are answered with ProcessCannotExecuteError
			// instead of being processed.
			this.stateDestroyed.Transitions.Add((int)FDTSignals.IDtm.GetFunctions.Request, transition);


			// Disposing -> Disposing Signal.Disposing.Succeeded -> Destroyed
			transition = new Transition(null, this.stateDestroyed);
			transition.Actions.Add(this.actionRaiseReleasedEvent);

			// Disposing.Succeeded raises the released event as part of the move to Destroyed.
			this.stateDisposing.Transitions.Add((int)FunctionManagerSequenceSignals.Disposing.Succeeded, transition);

			// Disposing -> Disposing Signal.CoDIA.IDtm.GetFunctions.Request -> ProcessCannotExecuteError
			transition = new Transition(null, null);
			transition.Actions.Add(this.actionProcessCannotExecuteError);

			// GetFunctions is rejected with an error while disposal is still in progress.
			this.stateDisposing.Transitions.Add((int)FDTSignals.IDtm.GetFunctions.Request, transition);


			// Initialized -> Initialized Signal.Close -> Destroyed
			transition = new Transition(null, this.stateDestroyed);

			// Close from Initialized goes straight to Destroyed. It skips Disposing and attaches
			// no action, so this path raises no released event.
			this.stateInitialized.Transitions.Add((int)CoDIASignals.InternalSignals.Managers.Close, transition);

			// Initialized -> Initialized Signal.CoDIA.IDtm.GetFunctions.Request -> ProcessCannotExecuteError
			transition = new Transition(null, null);
			transition.Actions.Add(this.actionProcessCannotExecuteError);

			// Until Running is reached, GetFunctions, SetLanguage, both invoke requests,
			// Controls.Initialize.Request and GetDocumentation are each answered with
			// ProcessCannotExecuteError.
			this.stateInitialized.Transitions.Add((int)FDTSignals.IDtm.GetFunctions.Request, transition);

			// Initialized -> Initialized Signal.CoDIA.IDtm.SetLanguage.Request -> ProcessCannotExecuteError
			transition = new Transition(null, null);
			transition.Actions.Add(this.actionProcessCannotExecuteError);

			this.stateInitialized.Transitions.Add((int)FDTSignals.IDtm.SetLanguage.Request, transition);

			// Initialized -> Initialized Signal.CoDIA.IDtm.InvokeFunctionRequest.Request -> ProcessCannotExecuteError
			transition = new Transition(null, null);
			transition.Actions.Add(this.actionProcessCannotExecuteError);

			this.stateInitialized.Transitions.Add((int)FDTSignals.IDtm.InvokeFunctionRequest.Request, transition);

			// Initialized -> Initialized Signal.Host.InitializeActiveXControl.Request -> ProcessCannotExecuteError
			transition = new Transition(null, null);
			transition.Actions.Add(this.actionProcessCannotExecuteError);

			this.stateInitialized.Transitions.Add((int)CoDIASignals.InternalSignals.Controls.Initialize.Request, transition);

			// Initialized -> Initialized Signal.BaseSubscriptionService.PublishNotification -> UpdateFunctionCache
			transition = new Transition(null, null);
			transition.Actions.Add(this.actionUpdateFunctionCache);

			// Notifications are not rejected before Running; they refresh the function cache here.
			this.stateInitialized.Transitions.Add((int)CoDIASignals.CoDIASignals.MainPort.BaseSubscriptionService.PublishNotification, transition);

			// Initialized -> Initialized Signal.FunctionExecutionPort.InvokeFunction.Request -> ProcessCannotExecuteError
			transition = new Transition(null, null);
			transition.Actions.Add(this.actionProcessCannotExecuteError);

			this.stateInitialized.Transitions.Add((int)CoDIASignals.CoDIASignals.FunctionExecutionPort.FunctionExecutionService.InvokeFunction.Request, transition);

			// Initialized -> Initialized Signal.CoDIA.IFunction.GetDocumentation.Request -> ProcessCannotExecuteError
			transition = new Transition(null, null);
			transition.Actions.Add(this.actionProcessCannotExecuteError);

			this.stateInitialized.Transitions.Add((int)CoDIASignals.InternalSignals.Function.GetDocumentation.Request, transition);

			// Initialized -> Initialized Signal.Host.ContinueSequenceExecution -> ContinueSequenceExecution
			transition = new Transition(null, null);
			transition.Actions.Add(this.actionContinueSequenceExecution);

			// ContinueSequenceExecution is accepted before activation completes, so a sequence can
			// progress while still in Initialized. Running accepts the same signal.
			this.stateInitialized.Transitions.Add((int)CoDIASignals.InternalSignals.ContinueSequenceExecution, transition);


			// NotStarted -> NotStarted Signal.Start -> Started
			transition = new Transition(null, this.stateStarted);

			// Start only has an effect in NotStarted; no other state registers this signal.
			this.stateNotStarted.Transitions.Add((int)CoDIASignals.InternalSignals.Managers.Start, transition);


			// Running -> Running Signal.Deactivate.Success -> IgnoreSignal
			transition = new Transition(null, null);
			transition.Actions.Add(this.actionIgnoreSignal);

			// Running maps Deactivate.Succeeded to IgnoreSignal, while its substate Deactivating
			// registers its own guarded handling for the same signal.
			this.stateRunning.Transitions.Add((int)FunctionManagerSequenceSignals.Deactivate.Succeeded, transition);

			// Running -> Running Signal.Host.ContinueSequenceExecution -> ContinueSequenceExecution
			transition = new Transition(null, null);
			transition.Actions.Add(this.actionContinueSequenceExecution);

			// Continuation signals keep driving the current sequence throughout Running.
			this.stateRunning.Transitions.Add((int)CoDIASignals.InternalSignals.ContinueSequenceExecution, transition);

			// Running -> Running Signal.FunctionExecutionPort.ProgressNotification -> IgnoreSignal
			transition = new Transition(null, null);
			transition.Actions.Add(this.actionIgnoreSignal);
                                                                                          
			// Progress notifications are ignored while running.
			this.stateRunning.Transitions.Add((int)CoDIASignals.CoDIASignals.MainPort.FunctionExecutionService.ProgressNotification, transition);

			// Running -> Running Signal.FDT.IFdtActiveX.OpenActiveXControlRequest.Response -> ContinueSequenceExecution
			transition = new Transition(null, null);
			transition.Actions.Add(this.actionContinueSequenceExecution);

			// Each response from the frame application in this group only advances the pending
			// sequence; none of them changes state.
			this.stateRunning.Transitions.Add((int)FDTSignals.IFdtActiveX.OpenActiveXControlRequest.Response, transition);

			// Running -> Running Signal.FDT.IFdtEvents.OnApplicationClosed.Response -> ContinueSequenceExecution
			transition = new Transition(null, null);
			transition.Actions.Add(this.actionContinueSequenceExecution);

			this.stateRunning.Transitions.Add((int)FDTSignals.IDtmEvents.OnApplicationClosed.Response, transition);

			// Running -> Running Signal.FDT.IFdtEvents.OnInvokedFunctionFinished.Response -> ContinueSequenceExecution
			transition = new Transition(null, null);
			transition.Actions.Add(this.actionContinueSequenceExecution);

			this.stateRunning.Transitions.Add((int)FDTSignals.IDtmEvents.OnInvokedFunctionFinished.Response, transition);

			// Running -> Running Signal.FDT.IFdtEvents.OnFunctionChanged.Response -> ContinueSequenceExecution
			transition = new Transition(null, null);
			transition.Actions.Add(this.actionContinueSequenceExecution);

			this.stateRunning.Transitions.Add((int)FDTSignals.IDtmEvents.OnFunctionChanged.Response, transition);

			// Running -> Running Signal.CoDIA.IDtm.GetFunctions.Request -> SequenceGetFunctions
			transition = new Transition(null, null);
			transition.Actions.Add(this.actionSequenceGetFunctions);

			// GetFunctions, SetLanguage and notifications each start a dedicated sequence action
			// instead of continuing an existing one.
			this.stateRunning.Transitions.Add((int)FDTSignals.IDtm.GetFunctions.Request, transition);

			// Running -> Running Signal.CoDIA.IDtm.SetLanguage.Request -> SequenceSetLanguage
			transition = new Transition(null, null);
			transition.Actions.Add(this.actionSequenceSetLanguage);

			this.stateRunning.Transitions.Add((int)FDTSignals.IDtm.SetLanguage.Request, transition);

			// Running -> Running Signal.BaseSubscriptionService.PublishNotification -> SequenceFunctionsChanged
			transition = new Transition(null, null);
			transition.Actions.Add(this.actionSequenceFunctionsChanged);
                                                                                          
			this.stateRunning.Transitions.Add((int)CoDIASignals.CoDIASignals.MainPort.BaseSubscriptionService.PublishNotification, transition);

			// Running -> Running Signal.FunctionExecutionService.FunctionFinishedNotification -> ContinueSequenceExecution 
			transition = new Transition(guardIsRunningPrintFunction, null);
			transition.Actions.Add(this.actionContinueSequenceExecution);
                                                                                          
			// FunctionFinishedNotification has three guarded transitions. A print function or a
			// closing GUI function continues the sequence, and a non-GUI function runs
			// SequenceFinishFunction. If none of the three guards holds, none of these transitions
			// applies.
			this.stateRunning.Transitions.Add((int)CoDIASignals.CoDIASignals.MainPort.FunctionExecutionService.FunctionFinishedNotification, transition);

			// Running -> Running Signal.FunctionExecutionService.FunctionFinishedNotification -> ContinueSequenceExecution 
			transition = new Transition(guardIsClosingGUIFunction, null);
			transition.Actions.Add(this.actionContinueSequenceExecution);
                                                                                             
			this.stateRunning.Transitions.Add((int)CoDIASignals.CoDIASignals.MainPort.FunctionExecutionService.FunctionFinishedNotification, transition);

			// Running -> Running Signal.FunctionExecutionService.FunctionFinishedNotification -> SequenceFinishFunction 
			transition = new Transition(guardIsRunningNonGUIFunction, null);
			transition.Actions.Add(this.actionSequenceFinishFunction);
                                                                                          
			this.stateRunning.Transitions.Add((int)CoDIASignals.CoDIASignals.MainPort.FunctionExecutionService.FunctionFinishedNotification, transition);

			// Running -> Running Signal.Host.CloseActiveXControl.Request -> ExternalCloseGUIFunction
			transition = new Transition(guardIsNotClosingGUIFunction, null);
			transition.Actions.Add(this.actionExternalCloseGUIFunction);
                                                                                          
			// Controls.Close.Request is split by guard: when no GUI function is being closed, an
			// external close starts; the IsClosingGUIFunction variant continues the sequence.
			this.stateRunning.Transitions.Add((int)CoDIASignals.InternalSignals.Controls.Close.Request, transition);

			// Running -> Running Signal.FunctionExecutionPort.Cancel.Request -> ContinueSequenceExecution
			transition = new Transition(guardIsNestedCall, null);
			transition.Actions.Add(this.actionContinueSequenceExecution);

			// Cancel.Request is split the same way as invoke: a nested call continues the
			// sequence, and an independent call closes the GUI function internally.
			this.stateRunning.Transitions.Add((int)CoDIASignals.CoDIASignals.FunctionExecutionPort.FunctionExecutionService.Cancel.Request, transition);

			// Running -> Running Signal.FunctionExecutionPort.Cancel.Request -> InternalCloseGUIFunction
			transition = new Transition(guardIsIndependentCall, null);
			transition.Actions.Add(this.actionInternalCloseGUIFunction);
                                                                                          
			this.stateRunning.Transitions.Add((int)CoDIASignals.CoDIASignals.FunctionExecutionPort.FunctionExecutionService.Cancel.Request, transition);

			// Running -> Running Signal.Host.CloseActiveXControl.Request -> ContinueSequenceExecution 
			transition = new Transition(guardIsClosingGUIFunction, null);
			transition.Actions.Add(this.actionContinueSequenceExecution);
                                                                                             
			// Counterpart of the external-close transition above, for when a GUI function is
			// already closing.
			this.stateRunning.Transitions.Add((int)CoDIASignals.InternalSignals.Controls.Close.Request, transition);

			// Running -> Running Signal.FDT.IFdtActiveX.CloseActiveXControlRequest.Response -> ContinueSequenceExecution
			transition = new Transition(null, null);
			transition.Actions.Add(this.actionContinueSequenceExecution);

			// The close response, like the open response, only advances the sequence.
			this.stateRunning.Transitions.Add((int)FDTSignals.IFdtActiveX.CloseActiveXControlRequest.Response, transition);

			// Running -> Running Signal.Host.InitializeActiveXControl.Request -> ContinueSequenceExecution
			transition = new Transition(guardCausedByOpenActiveXControlRequest, null);
			transition.Actions.Add(this.actionContinueSequenceExecution);

			// Running registers only the caused-by-open variant of Controls.Initialize.Request.
			// The NotCaused variant that starts an external GUI invocation exists only on Active.
			this.stateRunning.Transitions.Add((int)CoDIASignals.InternalSignals.Controls.Initialize.Request, transition);

			// Running -> Running Signal.FunctionExecutionPort.InvokeFunction.Request -> ContinueSequenceExecution
			transition = new Transition(guardIsNestedCall, null);
			transition.Actions.Add(this.actionContinueSequenceExecution);
                                                                                         
			// Only nested invoke requests are handled in Running itself; the independent variant
			// is registered on Active.
			this.stateRunning.Transitions.Add((int)CoDIASignals.CoDIASignals.FunctionExecutionPort.FunctionExecutionService.InvokeFunction.Request, transition);

			// Running -> Running Signal.Host.OpenActiveXControl.Request -> ContinueSequenceExecution
			transition = new Transition(null, null);
			transition.Actions.Add(this.actionContinueSequenceExecution);

			// Open requests continue the sequence unconditionally.
			this.stateRunning.Transitions.Add((int)CoDIASignals.InternalSignals.Controls.Open.Request, transition);


			// Started -> Started Signal.Activate -> Activating
			transition = new Transition(null, this.stateActivating);

			// Activate only has an effect in Started, so activation requires a prior Start.
			this.stateStarted.Transitions.Add((int)CoDIASignals.InternalSignals.Managers.Activate, transition);
		}

		/// <summary>
		/// Initializes the relationships. 
		/// </summary>
		private void InitializeRelationships()
		{
			// Initialized holds NotStarted, Started and Activating; Running holds Active,
			// Deactivating and Deactivated. Disposing and Destroyed have no parent.
			this.stateInitialized.Substates.Add(this.stateActivating);
			this.stateRunning.Substates.Add(this.stateActive);
			this.stateRunning.Substates.Add(this.stateDeactivated);
			this.stateRunning.Substates.Add(this.stateDeactivating);
			this.stateInitialized.Substates.Add(this.stateNotStarted);
			this.stateInitialized.Substates.Add(this.stateStarted);
		}

		/// <summary>
		/// Initializes the history types.
		/// </summary>
		private void InitializeHistoryTypes()
		{
			// Set the history types of the states.
			this.stateActivating.HistoryType = HistoryType.None;
			// All ten states use HistoryType.None, so re-entering a composite state starts from
			// its InitialState rather than from the substate that was last active.
			this.stateActive.HistoryType = HistoryType.None;
			this.stateDeactivated.HistoryType = HistoryType.None;
			this.stateDeactivating.HistoryType = HistoryType.None;
			this.stateDestroyed.HistoryType = HistoryType.None;
			this.stateDisposing.HistoryType = HistoryType.None;
			this.stateInitialized.HistoryType = HistoryType.None;
			this.stateNotStarted.HistoryType = HistoryType.None;
			this.stateRunning.HistoryType = HistoryType.None;
			this.stateStarted.HistoryType = HistoryType.None;
		}

		/// <summary>
		/// Initializes the initial states. 
		/// </summary>
		private void InitializeInitialStates()
		{
			// Set the states' initial states.
			this.stateInitialized.InitialState = this.stateNotStarted;
			// Initialized starts in NotStarted and Running starts in Active, so leaving Activating
			// lands directly in Active.
			this.stateRunning.InitialState = this.stateActive;
		}

		/// <summary>
		/// Functionality actions for the Initialized state entry.
		/// </summary>
		protected virtual void EntryInitialized()
		{}

		/// <summary>
		/// Functionality actions for the NotStarted state entry.
		/// </summary>
		protected virtual void EntryNotStarted()
		{}

		/// <summary>
		/// Functionality actions for the Started state entry.
		/// </summary>
		protected virtual void EntryStarted()
		{}

		/// <summary>
		/// Functionality actions for the Activating state entry.
		/// </summary>
		protected virtual void EntryActivating()
		{}

		/// <summary>
		/// Functionality actions for the Destroyed state entry.
		/// </summary>
		protected virtual void EntryDestroyed()
		{}

		/// <summary>
		/// Functionality actions for the Disposing state entry.
		/// </summary>
		protected virtual void EntryDisposing()
		{}

		/// <summary>
		/// Functionality actions for the Running state entry.
		/// </summary>
		protected virtual void EntryRunning()
		{}

		/// <summary>
		/// Functionality actions for the Active state entry.
		/// </summary>
		protected virtual void EntryActive()
		{}

		/// <summary>
		/// Functionality actions for the Deactivating state entry.
		/// </summary>
		protected virtual void EntryDeactivating()
		{}

		/// <summary>
		/// Functionality actions for the Deactivated state entry.
		/// </summary>
		protected virtual void EntryDeactivated()
		{}

		/// <summary>
		/// Functionality actions for the Initialized state exit.
		/// </summary>
		protected virtual void ExitInitialized()
		{}

		/// <summary>
		/// Functionality actions for the NotStarted state exit.
		/// </summary>
		protected virtual void ExitNotStarted()
		{}

		/// <summary>
		/// Functionality actions for the Started state exit.
		/// </summary>
		protected virtual void ExitStarted()
		{}

		/// <summary>
		/// Functionality actions for the Activating state exit.
		/// </summary>
		protected virtual void ExitActivating()
		{}

		/// <summary>
		/// Functionality actions for the Destroyed state exit.
		/// </summary>
		protected virtual void ExitDestroyed()
		{}

		/// <summary>
		/// Functionality actions for the Disposing state exit.
		/// </summary>
		protected virtual void ExitDisposing()
		{}

		/// <summary>
		/// Functionality actions for the Running state exit.
		/// </summary>
		protected virtual void ExitRunning()
		{}

		/// <summary>
		/// Functionality actions for the Active state exit.
		/// </summary>
		protected virtual void ExitActive()
		{}

		/// <summary>
		/// Functionality actions for the Deactivating state exit.
		/// </summary>
		protected virtual void ExitDeactivating()
		{}

		/// <summary>
		/// Functionality actions for the Deactivated state exit.
		/// </summary>
		protected virtual void ExitDeactivated()
		{}
		#endregion

		#region State IDs
		/// <summary>
		/// Values are cast to int when the states are created, so each member identifies exactly
		/// one State object.
		/// </summary>
		internal enum StateID
		{
			/// <summary>
			/// Initialized is fixed at 0 and each following member counts up by one: NotStarted 1,
			/// Started 2, Activating 3, Destroyed 4, Disposing 5, Running 6, Active 7, Deactivating
			/// 8.
			/// </summary>
			Initialized = 0,
			NotStarted,
			Started,
			Activating,
			Destroyed,
			Disposing,
			Running,
			Active,
			Deactivating,
			/// <summary>
			/// Deactivated is 9. The ShuttingDown member after it is an alias equal to
			/// Deactivating, so the value 8 has two names.
			/// </summary>
			Deactivated,
			// The state of shutting down under the name the concrete machine reads: deactivating.
			ShuttingDown = Deactivating,
		}
		#endregion
	}
	#endregion
}

/*
 * Defines a two-state connection state machine, Closed and Open, on top of PassiveStateMachine,
 * and leaves every guard and action to a subclass through abstract sequence methods.
 * Sequence_Initialize builds the two State objects and wraps the abstract methods in GuardHandler
 * and ActionHandler delegates. It then registers transitions for all ten events in both states and
 * passes stateClosed to the base class initializer in a child sequence. In Closed, requests go to
 * Reject actions, progress notifications go to the ignore action, and only a guarded
 * OpenConnectionRequest targets Open. In Open, requests run their InStateOpen actions, and guarded
 * close, abort and aborted events target Closed. The Send wrappers and their sequence variants
 * turn the typed EventID into the int that the base class methods take.
 */
using System;
using System.Diagnostics;

using PrireLin.Infrastructure.CoRoutineStatemachine;

namespace PrireLin.Frameworks.BaseModules.CommunicationManager
{
	/// <summary>
	/// The state, guard and action fields below stay null until Sequence_Initialize runs, so that
	/// sequence must run before any transition table exists.
	/// </summary>
	public abstract class CommManagerStatemachine : PassiveStateMachine
	{
		/// <summary>
		/// The numeric values are the int IDs given to each State and read back through
		/// CurrentStateID.
		/// </summary>
		public enum StateID
		{
			/// <summary>
			/// No State object is built for this value; CurrentState and State2String fall back to
			/// it for any ID outside this enum.
			/// </summary>
			Uninitialized				= 0,								//								- initialization state
			Closed						= 1,								//							 	State Closed
			Open						= 2									//							 	State Open
				
		};
		
		/// <summary>
		/// These values are the int keys under which InitializeTransitions registers transitions,
		/// and which the Send wrappers pass to the base class.
		/// </summary>
		public enum EventID
		{
			/// <summary>
			/// No transition is registered for this value; Event2String reports it for any ID that
			/// is not defined here.
			/// </summary>
			InvalidEvent							= 0,					//								- internal invalid event id
			ExecuteTransactionsRequest				= 1,					//								Event ExecuteTransactionsRequest
			CloseConnectionRequest					= 2,					//								Event CloseConnectionRequest
			ConnectionAbortedNotification			= 3,					//								Event ConnectionAbortedNotification
			AbortConnectionRequest					= 4,					//								Event AbortConnectionRequest
			ReadDeviceParametersRequest				= 5,					//								Event ReadDeviceParametersRequest
			WriteDeviceParametersRequest			= 6,					//								Event WriteDeviceParametersRequest
			ReadMultipleProgressNotification		= 7,					//								Event ReadMultipleProgressNotification
			WriteMultipleProgressNotification		= 8,					//								Event WriteMultipleProgressNotification
			OpenConnectionRequest					= 9,					//								Event OpenConnectionRequest
			GetConnectionState						= 10					//								Event GetConnectionState
			
			//---- ------------------- --------------------------------
			//     Event ID            Description
			//---- ------------------- --------------------------------
			//   1 ExecuteTransactionsRequest - Execute list of transactions
			//   2 CloseConnectionRequest - Close connection request
			//   3 ConnectionAbortedNotification - Connection aborted notification
			//   4 AbortConnectionRequest - Abort connection request
			//   5 ReadDeviceParametersRequest - Read device parameters transaction request
			//   6 WriteDeviceParametersRequest - Write device parameters transaction request
			//   7 ReadMultipleProgressNotification - Read progress indication notification
			//   8 WriteMultipleProgressNotification - Write progress indication notification
			//   9 OpenConnectionRequest - Open connection
			//  10 GetConnectionState - Returns current connection state
			//---- ------------------- --------------------------------
			
		};
		
		/// <summary>
		/// Created in InitializeStates; InitializeTransitions uses them as transition targets and
		/// to register transitions, so it has to run afterwards.
		/// </summary>
		private State			stateClosed							= null;
		private State			stateOpen							= null;

		/// <summary>
		/// Each guard wraps one abstract Check sequence and is attached to exactly one transition
		/// in InitializeTransitions.
		/// </summary>
		private GuardHandler	guardCheckOpenRequest			= null;
		private GuardHandler	guardCheckCloseConnectionInStateOpen			= null;
		private GuardHandler	guardCheckCloseRequest			= null;
		private GuardHandler	guardCheckAbortedNotification			= null;
		private GuardHandler	guardCheckAbortRequest			= null;

		/// <summary>
		/// Action delegates over the abstract sequences; actionIgnore serves both progress
		/// notifications in Closed, and actionGetConnectionState is shared by both states.
		/// </summary>
		private ActionHandler	actionRejectTransaction						= null;
		private ActionHandler	actionRejectCloseConnectionRequest						= null;
		private ActionHandler	actionRejectConnectionAbortedNotification						= null;
		private ActionHandler	actionRejectAbortConnectionRequest						= null;
		private ActionHandler	actionRejectReadDeviceParameters						= null;
		private ActionHandler	actionRejectWriteDeviceParametersRequest						= null;
		private ActionHandler	actionIgnore						= null;
		private ActionHandler	actionGetConnectionState						= null;
		private ActionHandler	actionOpenConnectionInStateOpen			= null;
		private ActionHandler	actionCloseConnectionInStateOpen			= null;
		private ActionHandler	actionExecuteTransactionsInStateOpen						= null;
		private ActionHandler	actionReadDeviceParametersRequestInStateOpen						= null;
		private ActionHandler	actionWriteDeviceParametersRequestInStateOpen						= null;
		private ActionHandler	actionReadMultipleProgressNotificationInStateOpen						= null;
		private ActionHandler	actionWriteMultipleProgressNotificationInStateOpen						= null;
		
				
		/// <summary>
		/// Builds nothing; the states, guards, actions and transitions are all created by
		/// Sequence_Initialize.
		/// </summary>
		protected CommManagerStatemachine()
		{
		}

		/// <summary>
		/// Guard sequences supplied by the subclass; their signature has to match GuardHandler,
		/// because InitializeGuards wraps each one in that delegate.
		/// </summary>
		protected	abstract void Sequence_CheckOpenRequest(BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext context, object[] args);
		protected	abstract void Sequence_CheckCloseConnectionInStateOpen(BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext context, object[] args);
		protected	abstract void Sequence_CheckCloseRequest(BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext context, object[] args);
		protected	abstract void Sequence_CheckAbortedNotification(BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext context, object[] args);
		protected	abstract void Sequence_CheckAbortRequest(BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext context, object[] args);

		/// <summary>
		/// Action sequences supplied by the subclass; the Reject ones and Ignore serve events in
		/// Closed, the InStateOpen ones serve events in Open, and GetConnectionState serves both
		/// states.
		/// </summary>
		protected	abstract void Sequence_RejectTransaction(BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext context, object[] args);
		protected	abstract void Sequence_RejectCloseConnectionRequest(BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext context, object[] args);
		protected	abstract void Sequence_RejectConnectionAbortedNotification(BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext context, object[] args);
		protected	abstract void Sequence_RejectAbortConnectionRequest(BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext context, object[] args);
		protected	abstract void Sequence_RejectReadDeviceParameters(BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext context, object[] args);
		protected	abstract void Sequence_RejectWriteDeviceParametersRequest(BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext context, object[] args);
		protected	abstract void Sequence_Ignore(BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext context, object[] args);
		protected	abstract void Sequence_GetConnectionState(BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext context, object[] args);
		protected	abstract void Sequence_OpenConnectionInStateOpen(BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext context, object[] args);
		protected	abstract void Sequence_CloseConnectionInStateOpen(BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext context, object[] args);
		protected	abstract void Sequence_ExecuteTransactionsInStateOpen(BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext context, object[] args);
		protected	abstract void Sequence_ReadDeviceParametersRequestInStateOpen(BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext context, object[] args);
		protected	abstract void Sequence_WriteDeviceParametersRequestInStateOpen(BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext context, object[] args);
		protected	abstract void Sequence_ReadMultipleProgressNotificationInStateOpen(BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext context, object[] args);
		protected	abstract void Sequence_WriteMultipleProgressNotificationInStateOpen(BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext context, object[] args);
		
		
		
		/// <summary>
		/// Returns current state
		/// </summary>
		public	CommManagerStatemachine.StateID		CurrentState
		{
			get{
				// For example, a CurrentStateID of 2 gives Open, while an ID of 5 gives
				// Uninitialized instead of an enum value with no name.
				if(Enum.IsDefined(typeof(CommManagerStatemachine.StateID), CurrentStateID))
					return (CommManagerStatemachine.StateID)CurrentStateID;
				return CommManagerStatemachine.StateID.Uninitialized;
			}
		}

		/// <summary>Generated sequence for State-Machine initialisation</summary>
		public virtual void Sequence_Initialize( BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext context) {
			// A null context starts a fresh top-level sequence, while a context that is already
			// disposed is rejected below.
			if ( null == context) context = new BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext();

			// The proxy is registered instead of the Impl method because it matches
			// SequenceFunction by taking only the context.
			BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceFunction function = new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceFunction( Sequence_Initialize_Proxy_3D47D97A);

			if ( context.IsDisposed() ) throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");

			// The engine reaches the body only through this stored function, so it has to be set
			// before ExecuteSequence is called.
			context.ContextInformation.SequenceFunction = function;
			object [] parameters = new object[] {};
			// Hands the context and the empty parameter array to the coroutine engine, which runs
			// the function stored above.
			BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.ExecuteSequence( context, parameters);
		}
		
		/// <summary>Sequence implementation for 'Sequence_Initialize' proxy method.</summary>
		private void Sequence_Initialize_Impl_3D47D97A( BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext context) {
			// A negative position means that execution of this context has not started.
			if ( context.ExecutionPosition < 0 ) throw new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.ExecutionNotStartedException();

			// The state is set to Started on every entry, including the re-entry at position 1.
			context.ExecutionState = BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext.SequenceExecutionState.Started;

			// Position 0 runs the single step and position 1 is the resume. Trace: the first entry
			// at 0 runs step 1 and returns if it must wait; on re-entry at 1, case 1 skips the
			// step and the sequence is marked Finished.
			switch ( context.ExecutionPosition) {
				case 1:
					break;

				default:
					// Any position above 1 means this one-step sequence has already completed, so
					// calling it again throws.
					if ( context.ExecutionPosition  > 1 ) throw new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.ExecutionFinishedException();
					// Diagnostic hook: the attached debugger breaks whenever
					// AutomaticBreakpoints.ProcessAtomaticBreak returns true.
					if( BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context) ) Debugger.Break();

					// step #1 method call Initialize
					InitializeStates();
// The order matters: states, guards and actions must exist before InitializeTransitions, because
// each Transition is built from whatever the fields hold at that moment.
InitializeGuards();
InitializeActions();
InitializeTransitions();
InitializeRelationships();
InitializeHistoryTypes();
InitializeInitialStates();
// Runs the base class Sequence_Initialize overload in a child context, with stateClosed as its
// state argument.
Sequence_Initialize( context.NewChild(), stateClosed );
					// Yields to the engine; if the child still has to respond, this method returns
					// now and continues at position 1.
					context.Yield();
					if ( context.WaitForResponse( 1)) return;
					context.BreakAfterYield = true;
					break;
			}
		
			if( BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context) ) Debugger.Break();

			// Reached either on the resume at position 1 or straight away when no wait was needed.
			context.ExecutionState = BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext.SequenceExecutionState.Finished;
		}

		/// <summary>Sequence proxy method for 'Sequence_Initialize'</summary>
		[BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceImplementationFound]
		private void Sequence_Initialize_Proxy_3D47D97A(BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext context) {
			// The parameter array is empty here, and the Impl method only needs the context.
			object [] _ = context.SequenceParameters;
			Sequence_Initialize_Impl_3D47D97A( context );
		}
		
		/// <summary>Generated states definition for the state-machine implementation</summary>
		private	void			InitializeStates() {
			// Both states get the base class _emptyEntryHandler and _emptyExitHandler; their IDs
			// come from StateID, so CurrentState can map them back.
			stateClosed = new State((int)StateID.Closed, _emptyEntryHandler, _emptyExitHandler);
			stateOpen = new State((int)StateID.Open, _emptyEntryHandler, _emptyExitHandler);
		}

		/// <summary>Generated guards definition for the state-machine implementation</summary>
		private	void			InitializeGuards() {
			// Each guard delegate wraps an abstract Check sequence that the subclass supplies.
			guardCheckOpenRequest = new GuardHandler( Sequence_CheckOpenRequest);
			guardCheckCloseConnectionInStateOpen = new GuardHandler( Sequence_CheckCloseConnectionInStateOpen);
			guardCheckCloseRequest = new GuardHandler( Sequence_CheckCloseRequest);
			guardCheckAbortedNotification = new GuardHandler( Sequence_CheckAbortedNotification);
			guardCheckAbortRequest = new GuardHandler( Sequence_CheckAbortRequest);
		}

		/// <summary>Generated actions definition for the state-machine implementation</summary>
		private	void			InitializeActions() {
			// These delegates must exist before InitializeTransitions places them in the Actions
			// collections.
			actionRejectTransaction = new ActionHandler( Sequence_RejectTransaction);
			actionRejectCloseConnectionRequest = new ActionHandler( Sequence_RejectCloseConnectionRequest);
			actionRejectConnectionAbortedNotification = new ActionHandler( Sequence_RejectConnectionAbortedNotification);
			actionRejectAbortConnectionRequest = new ActionHandler( Sequence_RejectAbortConnectionRequest);
			actionRejectReadDeviceParameters = new ActionHandler( Sequence_RejectReadDeviceParameters);
			actionRejectWriteDeviceParametersRequest = new ActionHandler( Sequence_RejectWriteDeviceParametersRequest);
			actionIgnore = new ActionHandler( Sequence_Ignore);
			actionGetConnectionState = new ActionHandler( Sequence_GetConnectionState);
			actionOpenConnectionInStateOpen = new ActionHandler( Sequence_OpenConnectionInStateOpen);
			actionCloseConnectionInStateOpen = new ActionHandler( Sequence_CloseConnectionInStateOpen);
			actionExecuteTransactionsInStateOpen = new ActionHandler( Sequence_ExecuteTransactionsInStateOpen);
			actionReadDeviceParametersRequestInStateOpen = new ActionHandler( Sequence_ReadDeviceParametersRequestInStateOpen);
			actionWriteDeviceParametersRequestInStateOpen = new ActionHandler( Sequence_WriteDeviceParametersRequestInStateOpen);
			actionReadMultipleProgressNotificationInStateOpen = new ActionHandler( Sequence_ReadMultipleProgressNotificationInStateOpen);
			actionWriteMultipleProgressNotificationInStateOpen = new ActionHandler( Sequence_WriteMultipleProgressNotificationInStateOpen);
		}

		/// <summary>Generated transitions definition for the state-machine implementation</summary>
		private	void			InitializeTransitions() {
			// In Closed, each unguarded transition with no target state runs one action; here
			// transaction requests go to the matching Reject action.
			stateClosed.Transitions.Add((int)EventID.ExecuteTransactionsRequest,
				// no guard
			new Transition(null, null)
			{
				Actions = { actionRejectTransaction},
			});

			stateClosed.Transitions.Add((int)EventID.CloseConnectionRequest,
				// no guard
			new Transition(null, null)
			{
				Actions = { actionRejectCloseConnectionRequest},
			});

			stateClosed.Transitions.Add((int)EventID.ConnectionAbortedNotification,
				// no guard
			new Transition(null, null)
			{
				Actions = { actionRejectConnectionAbortedNotification},
			});

			stateClosed.Transitions.Add((int)EventID.AbortConnectionRequest,
				// no guard
			new Transition(null, null)
			{
				Actions = { actionRejectAbortConnectionRequest},
			});

			stateClosed.Transitions.Add((int)EventID.ReadDeviceParametersRequest,
				// no guard
			new Transition(null, null)
			{
				Actions = { actionRejectReadDeviceParameters},
			});

			stateClosed.Transitions.Add((int)EventID.WriteDeviceParametersRequest,
				// no guard
			new Transition(null, null)
			{
				Actions = { actionRejectWriteDeviceParametersRequest},
			});

			// Progress notifications are not rejected in Closed; both of them share actionIgnore.
			stateClosed.Transitions.Add((int)EventID.ReadMultipleProgressNotification,
				// no guard
			new Transition(null, null)
			{
				Actions = { actionIgnore},
			});

			stateClosed.Transitions.Add((int)EventID.WriteMultipleProgressNotification,
				// no guard
			new Transition(null, null)
			{
				Actions = { actionIgnore},
			});

			// The only transition out of Closed: it has no action, only guardCheckOpenRequest, and
			// stateOpen as its target.
			stateClosed.Transitions.Add((int)EventID.OpenConnectionRequest,
				new Transition(guardCheckOpenRequest, stateOpen));
			// Answered in Closed with no target state; Open registers the same action for this
			// event.
			stateClosed.Transitions.Add((int)EventID.GetConnectionState,
				// no guard
			new Transition(null, null)
			{
				Actions = { actionGetConnectionState},
			});




			// A repeated open request in Open has no guard and no target, and it runs its own
			// action.
			stateOpen.Transitions.Add((int)EventID.OpenConnectionRequest,
				// no guard
			new Transition(null, null)
			{
				Actions = { actionOpenConnectionInStateOpen},
			});

			// CloseConnectionRequest is registered twice in Open: this entry has a guard and an
			// action but no target, and the later one has a different guard and targets Closed.
			stateOpen.Transitions.Add((int)EventID.CloseConnectionRequest,
			new Transition(guardCheckCloseConnectionInStateOpen, null)
			{
				Actions = { actionCloseConnectionInStateOpen},
			});

			// Transaction requests and parameter reads and writes in Open run their InStateOpen
			// actions with no guard.
			stateOpen.Transitions.Add((int)EventID.ExecuteTransactionsRequest,
				// no guard
			new Transition(null, null)
			{
				Actions = { actionExecuteTransactionsInStateOpen},
			});

			stateOpen.Transitions.Add((int)EventID.ReadDeviceParametersRequest,
				// no guard
			new Transition(null, null)
			{
				Actions = { actionReadDeviceParametersRequestInStateOpen},
			});

			stateOpen.Transitions.Add((int)EventID.WriteDeviceParametersRequest,
				// no guard
			new Transition(null, null)
			{
				Actions = { actionWriteDeviceParametersRequestInStateOpen},
			});

			// In Open, progress notifications are passed to their own actions instead of the
			// ignore action used in Closed.
			stateOpen.Transitions.Add((int)EventID.ReadMultipleProgressNotification,
				// no guard
			new Transition(null, null)
			{
				Actions = { actionReadMultipleProgressNotificationInStateOpen},
			});

			stateOpen.Transitions.Add((int)EventID.WriteMultipleProgressNotification,
				// no guard
			new Transition(null, null)
			{
				Actions = { actionWriteMultipleProgressNotificationInStateOpen},
			});

			// Guarded transitions back to Closed for the close, connection-aborted and abort
			// events, with no actions of their own.
			stateOpen.Transitions.Add((int)EventID.CloseConnectionRequest,
				new Transition(guardCheckCloseRequest, stateClosed));
			stateOpen.Transitions.Add((int)EventID.ConnectionAbortedNotification,
				new Transition(guardCheckAbortedNotification, stateClosed));
			stateOpen.Transitions.Add((int)EventID.AbortConnectionRequest,
				new Transition(guardCheckAbortRequest, stateClosed));
			stateOpen.Transitions.Add((int)EventID.GetConnectionState,
				// no guard
			new Transition(null, null)
			{
				Actions = { actionGetConnectionState},
			});

		}

		/// <summary>Generated relationships definition for the state-machine implementation</summary>
		private	void			InitializeRelationships() {
		}

		/// <summary>Generated initialization of historyType property of all states for the State-Machine implementation</summary>
		private void InitializeHistoryTypes() {
			// Both states get HistoryType.Shallow.
			stateClosed.HistoryType = HistoryType.Shallow;
			stateOpen.HistoryType = HistoryType.Shallow;
		}
		
		/// <summary>Generated initialization of initialStates for the State-Machine implementation</summary>
		private void InitializeInitialStates() {
		}
		
		
		/// <summary>
		/// Overrides the base conversion of event IDs to text: 9 gives "OpenConnectionRequest",
		/// while 11 or 0 gives "InvalidEvent".
		/// </summary>
		protected override string			Event2String(int eventId)
		{
			if(Enum.IsDefined(typeof(EventID), eventId))
				return ((EventID)eventId).ToString();
			return EventID.InvalidEvent.ToString();
		}

		/// <summary>
		/// Works the same way for states: 1 gives "Closed", and any undefined ID gives
		/// "Uninitialized".
		/// </summary>
		protected override string			State2String(int stateId)
		{

			if(Enum.IsDefined(typeof(StateID), stateId))
				return ((StateID)stateId).ToString();
			return StateID.Uninitialized.ToString();
		}
		
		#region Send and SendPriority wrappers
		/// <summary>
		/// Typed wrapper over the base int overload; because of params, a call with no extra
		/// arguments passes an empty array.
		/// </summary>
		public void Send(EventID eventID, params object[] args)
		{
			Send((int)eventID, args);
		}
		
		/// <summary>
		/// Applies the same cast for the base priority path.
		/// </summary>
		public void SendPriority(EventID eventID, params object[] args)
		{
			SendPriority((int)eventID, args);
		}
		#endregion		
		
		#region Generated sequence based wrappers
		
		/// <summary>Generated Sequence wrapper of 'Send'</summary>
		public void Sequence_SendAndExecute( BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext context, EventID eventID, object[] args) {
			// Uses the same start-up steps as Sequence_Initialize, but packs eventID and args in
			// the order the proxy reads them back.
			if ( null == context) context = new BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext();

			BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceFunction function = new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceFunction( Sequence_SendAndExecute_Proxy_88D2CF32);

			if ( context.IsDisposed() ) throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");

			context.ContextInformation.SequenceFunction = function;
			object [] parameters = new object[] { eventID, args};
			BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.ExecuteSequence( context, parameters);
		}
		
		/// <summary>Sequence implementation for 'Sequence_SendAndExecute' proxy method.</summary>
		private void Sequence_SendAndExecute_Impl_88D2CF32( BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext context, EventID eventID, params object[] args) {
			if ( context.ExecutionPosition < 0 ) throw new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.ExecutionNotStartedException();

			context.ExecutionState = BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext.SequenceExecutionState.Started;

			// Position 0 sends the event, position 1 is the resume after the base sequence has
			// replied, and any higher position throws.
			switch ( context.ExecutionPosition) {
				case 1:
					break;

				default:
					if ( context.ExecutionPosition  > 1 ) throw new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.ExecutionFinishedException();
					if( BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context) ) Debugger.Break();

					// step #1 method call Send
					base.Sequence_SendAndExecute( context.NewChild(), (int)eventID, args);
					// If the base send child still has to respond, the typed event and args are
					// written back into SequenceParameters, so the proxy can rebuild the same call
					// when the context resumes.
					context.Yield();
					if ( context.WaitForResponse( 1)) {
					context.SequenceParameters[0] = eventID;
					context.SequenceParameters[1] = args;
					return;
					}

					context.BreakAfterYield = true;
					break;
			}
		
			if( BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context) ) Debugger.Break();

			context.ExecutionState = BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext.SequenceExecutionState.Finished;
		}

		/// <summary>Sequence proxy method for 'Sequence_SendAndExecute'</summary>
		[BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceImplementationFound]
		private void Sequence_SendAndExecute_Proxy_88D2CF32(BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext context) {
			// Index 0 is read as EventID and index 1 as object[]; these casts depend on the order
			// set when the sequence was started and restored before waiting.
			object [] _ = context.SequenceParameters;
			Sequence_SendAndExecute_Impl_88D2CF32( context, (EventID)_[ 0], (object[])_[ 1]);
		}
		
		/// <summary>Generated Sequence wrapper of 'SendPriority'</summary>
		public void Sequence_SendPriorityAndExecute( BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext context, EventID eventID, object[] args) {
			// Mirrors Sequence_SendAndExecute, but runs the base priority send instead of the
			// normal one.
			if ( null == context) context = new BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext();

			BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceFunction function = new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceFunction( Sequence_SendPriorityAndExecute_Proxy_40A147F2);

			if ( context.IsDisposed() ) throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");

			context.ContextInformation.SequenceFunction = function;
			object [] parameters = new object[] { eventID, args};
			BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.ExecuteSequence( context, parameters);
		}
		
		/// <summary>Sequence implementation for 'Sequence_SendPriorityAndExecute' proxy method.</summary>
		private void Sequence_SendPriorityAndExecute_Impl_40A147F2( BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext context, EventID eventID, params object[] args) {
			// A negative position means that execution has not started, just as in the other Impl
			// methods.
			if ( context.ExecutionPosition < 0 ) throw new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.ExecutionNotStartedException();

			context.ExecutionState = BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext.SequenceExecutionState.Started;

			switch ( context.ExecutionPosition) {
				case 1:
					break;

				default:
					if ( context.ExecutionPosition  > 1 ) throw new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.ExecutionFinishedException();
					if( BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context) ) Debugger.Break();

					// step #1 method call SendPriority
					base.Sequence_SendPriorityAndExecute( context.NewChild(), (int)eventID, args);
					// Uses the same wait-and-restore handling as the normal send.
					context.Yield();
					if ( context.WaitForResponse( 1)) {
					context.SequenceParameters[0] = eventID;
					context.SequenceParameters[1] = args;
					return;
					}

					context.BreakAfterYield = true;
					break;
			}
		
			if( BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context) ) Debugger.Break();

			context.ExecutionState = BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext.SequenceExecutionState.Finished;
		}

		/// <summary>Sequence proxy method for 'Sequence_SendPriorityAndExecute'</summary>
		[BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceImplementationFound]
		private void Sequence_SendPriorityAndExecute_Proxy_40A147F2(BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext context) {
			// Unpacks the parameters the same way as the normal send proxy, so the order eventID
			// then args must hold here too.
			object [] _ = context.SequenceParameters;
			Sequence_SendPriorityAndExecute_Impl_40A147F2( context, (EventID)_[ 0], (object[])_[ 1]);
		}
		#endregion
	}
}

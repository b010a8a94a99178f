/*
 * Models one node of a hierarchical state machine whose dispatch, entry, exit and history-entry
 * operations run as resumable coroutine sequences. Each operation has three parts. A starter binds
 * a proxy to the SequenceContext and hands packed parameters to CoRoutine.ExecuteSequence. The
 * proxy unpacks SequenceParameters and calls an implementation, which switches on
 * ExecutionPosition to decide where to resume after each child sequence. When a child is still
 * pending, the implementation pushes its locals onto the context and returns; the next run pops
 * them in reverse order. Events bubble from the origin state up through superstates, and leaving a
 * state records it as its superstate's history.
 */
using System;
using System.Collections;
using System.Diagnostics;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.AsynchronousExecution.Implementation;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Exceptions;

namespace PrireLin.Infrastructure.CoRoutineStatemachine
{
	/// <summary>
	/// State machine object type.
	/// </summary>
	/// <remarks>
	/// States can enter their substates either from the initial state or in shallow
	/// and deep history modes. A state that is left is remembered by its superstate
	/// as its history state. Entry and exit handlers provide means for
	/// a client-defined behavior.
	/// </remarks>
	public class State
	{
		/// <summary>
		/// Parent state, null for a top-level state; assigning it through Superstate also
		/// recomputes Level for this state and its whole subtree.
		/// </summary>
		private State _superstate;
		/// <summary>
		/// Substate entered by shallow entry, and by history entry when HistoryType is None; the
		/// setter only accepts a direct substate.
		/// </summary>
		private State _initialState;
		/// <summary>
		/// Last direct substate that was left, written by that substate's exit; the InitialState
		/// setter seeds it so a history entry before any exit behaves like an initial entry.
		/// </summary>
		private State _historyState;
		
		private SubstateCollection _substates;
		private TransitionCollection _transitions;
		
		/// <summary>
		/// Optional; invoked with a child SequenceContext, so an entry or exit handler can itself
		/// suspend and be resumed.
		/// </summary>
		private readonly EntryHandler _entryHandler;
		private readonly ExitHandler _exitHandler;
		/// <summary>
		/// Selects the branch in the history entry: None enters the initial substate, Shallow
		/// re-enters the history substate shallowly, and any other value re-enters it deeply.
		/// </summary>
		private HistoryType _historyType;
		/// <summary>
		/// Depth in the hierarchy, 1 for a top-level state and one more for each superstate above
		/// it.
		/// </summary>
		private int _level;
		private int _stateID;

		/// <summary>
		/// HasFired is false here; this instance is returned when neither this state nor any
		/// superstate reached by bubbling has transitions for the event.
		/// </summary>
		private readonly TransitionResult _notFiredResult = new TransitionResult(false, null, null);

		/// <summary>
		/// Constructs the state without entry and exit handlers.
		/// </summary>
		/// <param name="stateID">State identifier.</param>
		public State(int stateID) {
			InitializeState(stateID);
		}

		/// <summary>
		/// Constructs the state with an entry handler.
		/// </summary>
		/// <param name="stateID">State identifier.</param>
		/// <param name="entryHandler">State entry handler.</param>
		public State(int stateID, EntryHandler entryHandler) {
			// Handlers are readonly, so each constructor assigns them itself before the shared
			// initialization.
			_entryHandler = entryHandler;
			InitializeState(stateID);
		}

		/// <summary>
		/// Constructs the state with an exit handler.
		/// </summary>
		/// <param name="stateID">State identifier.</param>
		/// <param name="exitHandler">State exit handler.</param>
		public State(int stateID, ExitHandler exitHandler) {
			_exitHandler = exitHandler;
			InitializeState(stateID);
		}

		/// <summary>
		/// Constructs the state with an exit and entry handler.
		/// </summary>
		/// <param name="stateID">State idenfitier.</param>
		/// <param name="entryHandler">State entry handler.</param>
		/// <param name="exitHandler">State exit handler.</param>
		public State(int stateID, EntryHandler entryHandler, ExitHandler exitHandler) {
			_entryHandler = entryHandler;
			_exitHandler = exitHandler;
			InitializeState(stateID);
		}

		/// <summary>
		/// Creates empty substate and transition collections owned by this state, and starts at
		/// level 1 as if top-level until a superstate is assigned.
		/// </summary>
		private void InitializeState(int stateID) {
			this._stateID = stateID;
			this._substates	= new SubstateCollection(this);
			this._transitions = new TransitionCollection(this);
			this._level = 1;
		}

		
		/// <summary>
		/// Unique state identifier.
		/// </summary>
		public int ID {
			get { return this._stateID; }
		}

		/// <summary>
		/// Substate collection of the state.
		/// </summary>
		public SubstateCollection Substates {
			get { return _substates; }
		}

		/// <summary>
		/// Transition collection of the state.
		/// </summary>
		public TransitionCollection Transitions {
			get { return _transitions; }
		}
		
		/// <summary>
		/// Superstate.
		/// </summary>
		public State Superstate {
			get { return this._superstate; }
			set {
				// Only direct self-parenting is rejected here.
				if(this == value) {
					throw new ArgumentException("The superstate cannot be the same as this state.");
				}

				this._superstate = value;
				// Detaching makes this a root again; the Level setter then renumbers all substates
				// beneath it.
				if(this._superstate == null) {
					this.Level = 1;
					return;
				}
				// Example: a parent at level 2 puts this state at 3 and its substates at 4.
				this.Level = this._superstate.Level + 1;
			}
		}
		
		/// <summary>
		/// Initial state. Used when the state is passive and the superstate
		/// enters the state either in shallow or deep mode.
		/// </summary>
		/// <seealso cref="State.HistoryType"/>
		public State InitialState {
			get { return this._initialState; }
			set {
				if(this == value) {
					throw new ArgumentException("State cannot be an initial state to itself.");
				}
				// Precondition: the candidate's Superstate must already be this state, so
				// Superstate has to be set before InitialState.
				if(value.Superstate != this) {
					throw new ArgumentException("State is not a direct substate.");
				}
				this._initialState = value;
				// Setting the initial state also resets the history, so the next history entry
				// starts from the initial substate.
				this._historyState = value;
			}
		}

		/// <summary>
		/// History type.
		/// </summary>
		public HistoryType HistoryType {
			get { return _historyType;	}
			set { _historyType= value; }
		}

		// Dispatch

		internal void Sequence_Dispatch(SequenceContext context, int eventID, object[] args)
		{
			// The proxy bound here is what the coroutine runtime calls to unpack parameters and
			// run the implementation.
			SequenceFunction func = Sequence_Dispatch_Proxy_4A5DC344;
		 
			// A null context starts a fresh sequence; a disposed one means its sequence already
			// finished and cannot be reused.
			if ( context == null ) context = new SequenceContext();
			if ( context.IsDisposed() )	throw new System.ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
			
			context.ContextInformation.SequenceFunction = func;
			
			// Parameters are packed as eventID then args; the proxy reads them back from the same
			// indices.
			CoRoutine.ExecuteSequence(context, new object[] { eventID, args } );
		}
 
		/// <summary>
		/// Public dispatch entry. At position 0 it starts the private dispatch in a child context
		/// with this state as origin. If that child is still pending, it returns and is resumed at
		/// position 1, where it simply finishes.
		/// </summary>
		private void Sequence_Dispatch_Impl_4A5DC344(
			SequenceContext context,
			int eventID,
			object[] args )
		{
			int position = context.ExecutionPosition;

			if ( position < 0 ) throw new ExecutionNotStartedException();
			
			context.ExecutionState = SequenceContext.SequenceExecutionState.Executing;

			if ( position != 1 )
			{
				// Positions above 1 do not exist for this sequence, so reaching one means it
				// already ran to completion.
				if ( position > 1 ) throw new ExecutionFinishedException();
				if ( CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context) ) Debugger.Break();

				Sequence_Dispatch(context.NewChild(), this, eventID, args);
				context.Yield();

				if ( context.WaitForResponse(1) )
				{
					// Parameters are written back so the proxy can rebuild eventID and args when
					// the sequence resumes at position 1.
					context.SequenceParameters[0] = eventID;
					context.SequenceParameters[1] = args;
					return;
				}
				// The child finished without waiting, so execution falls through and finishes in
				// this same run.
				context.BreakAfterYield = true;
			}

			if ( CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context) ) Debugger.Break();
			context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
		}
        
		[SequenceImplementationFound]
		private void Sequence_Dispatch_Proxy_4A5DC344(
			SequenceContext context)
		{
			object[] parameters = context.SequenceParameters;
			this.Sequence_Dispatch_Impl_4A5DC344(
				context,
				(int)parameters[0],
				(object[])parameters[1]
			);
		}

		/// <summary>
		/// Dispatch that keeps the original target state as origin while the event bubbles up
		/// through superstates; its sequence result is a one-element array holding the
		/// TransitionResult.
		/// </summary>
		private void Sequence_Dispatch(SequenceContext context, State origin, int eventID, object[] args)
		{
			SequenceFunction func = Sequence_Dispatch_Proxy_0CBE5D48;
		 
			if ( context == null ) context = new SequenceContext();
			if ( context.IsDisposed() )	throw new System.ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
			
			context.ContextInformation.SequenceFunction = func;
			
			CoRoutine.ExecuteSequence(context, new object[] { origin, eventID, args } );
		}

		private void Sequence_Dispatch_Impl_0CBE5D48(
			SequenceContext context,
			State origin,
			int eventID,
			object[] args )
		{
			// These locals survive a suspension only through the push and pop pairs on the
			// context.
			TransitionResult result = null;
			IEnumerator enumerator = null;
			Transition transition = null;
			object[] resultArgs = null;

			if ( context.ExecutionPosition < 0 ) throw new ExecutionNotStartedException();
			
			context.ExecutionState = SequenceContext.SequenceExecutionState.Executing;
		 
			// Any resumed position restores the four locals in reverse of the push order used when
			// suspending; changing either side alone would corrupt them.
			if ( context.ExecutionPosition != 0 )
			{
				resultArgs = (object[])context.PopObject();
				transition = (Transition)context.PopObject();
				enumerator = (IEnumerator)context.PopObject();
				result = (TransitionResult)context.PopObject();
			}

			bool iterate = false;
			bool superstateDispatched = false;
			bool suspended = false;

			switch ( context.ExecutionPosition )
			{
				// First run: look for transitions on this state, otherwise bubble to the
				// superstate.
				case 0:
					if ( CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context) ) Debugger.Break();
					// Default answer if no transition fires and no superstate is consulted.
					result = _notFiredResult;

					// Don't bother searching for states any further if we have found the one to handle the event and resulted in NoFire anyway.
					if ( _transitions[eventID] != null )
					{
						// Transitions registered for the event are tried in enumeration order,
						// stopping at the first whose result has HasFired set.
						enumerator = _transitions[eventID].GetEnumerator();
						iterate = true;
					}
					else if ( Superstate != null )
					{
						// Example: with origin C, superstate B and B's superstate A, and event 5
						// registered only on A, C forwards to B, B forwards to A, and A fires with
						// origin still C.
						Superstate.Sequence_Dispatch(context.NewChild(), origin, eventID, args);
						context.Yield();

						// If the superstate's dispatch is pending, resumption comes back at
						// position 2.
						if ( context.WaitForResponse(2) )
						{
							suspended = true;
						}
						else
						{
							context.BreakAfterYield = true;
							superstateDispatched = true;
						}
					}
					break;
				// Resumed after a transition's fire was pending; the loop continues with the same
				// enumerator only if that transition did not fire.
				case 1:
					if ( CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context) ) Debugger.Break();
					result = (TransitionResult)context.ExecutionResult.ToObject();
					iterate = !result.HasFired;
					break;
				// Resumed after the superstate's dispatch; its result is read below.
				case 2:
					superstateDispatched = true;
					break;
				default:
					throw new ExecutionFinishedException();
			}

			// iterate is false when nothing was found or the superstate was used, so the loop body
			// runs only while searching this state's transitions.
			while ( iterate && enumerator.MoveNext() )
			{
				transition = (Transition)enumerator.Current;

				DbC.Require(this, transition != null, "transition is null");

				// Each transition fires in a child context, receiving the origin and the event
				// arguments.
				transition.Sequence_Fire(context.NewChild(), origin, args);
				context.Yield();

				// A pending fire suspends the dispatch; resuming at position 1 re-reads the result
				// and continues the loop.
				if ( context.WaitForResponse(1) )
				{
					suspended = true;
					break;
				}
				context.BreakAfterYield = true;

				if ( CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context) ) Debugger.Break();
				result = (TransitionResult)context.ExecutionResult.ToObject();
				if ( result.HasFired )
					break;
			}

			if ( suspended )
			{
				// Wait for execution of a sequence
				context.PushObject(result);
				// Push order is result, enumerator, transition, resultArgs; the resume path pops
				// them in the opposite order.
				context.PushObject(enumerator);
				context.PushObject(transition);
				context.PushObject(resultArgs);

				// Parameters are stored in the order the proxy unpacks them: origin, eventID,
				// args.
				context.SequenceParameters[0] = origin;
				context.SequenceParameters[1] = eventID;
				context.SequenceParameters[2] = args;
				return;
			}

			if ( superstateDispatched )
			{
				if ( CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context) ) Debugger.Break();
				// The superstate's result replaces the default; the "as" cast yields null rather
				// than throwing if the child did not produce a TransitionResult.
				result = context.ExecutionResult.ToObject() as TransitionResult;
			}

			// The TransitionResult is reported as a one-element array.
			resultArgs = new object[] { result };
			context.SetSequenceResult(CoDIAException.Success, resultArgs);
			context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
		}

		[SequenceImplementationFound]
		private void Sequence_Dispatch_Proxy_0CBE5D48(
			SequenceContext context)
		{
			object[] parameters = context.SequenceParameters;
			this.Sequence_Dispatch_Impl_0CBE5D48(
				context,
				(State)parameters[0],
				(int)parameters[1],
				(object[])parameters[2]
			);
		}

		// Entry

		internal void Sequence_Entry(SequenceContext context)
		{
			SequenceFunction func = Sequence_Entry_Proxy_EE0DE200;
		 
			if ( context == null ) context = new SequenceContext();
			if ( context.IsDisposed() )	throw new System.ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
			
			context.ContextInformation.SequenceFunction = func;
			
			CoRoutine.ExecuteSequence(context, new object[]{ } );
		}
 
		/// <summary>
		/// Runs the entry handler in a child context. Position 1 means a pending handler has since
		/// completed; with no handler the sequence finishes at once without a child.
		/// </summary>
		private void Sequence_Entry_Impl_EE0DE200(
			SequenceContext context )
		{
			int position = context.ExecutionPosition;

			if ( position < 0 ) throw new ExecutionNotStartedException();
			
			context.ExecutionState = SequenceContext.SequenceExecutionState.Executing;

			bool handlerCalled = position == 1;

			if ( !handlerCalled )
			{
				// Positions above 1 mean the sequence already finished.
				if ( position > 1 ) throw new ExecutionFinishedException();
				if ( CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context) ) Debugger.Break();

				if ( _entryHandler != null )
				{
					_entryHandler(context.NewChild());
					context.Yield();

					if ( context.WaitForResponse(1) )
						return;
					context.BreakAfterYield = true;
					handlerCalled = true;
				}
			}

			if ( handlerCalled && CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context) ) Debugger.Break();
			context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
		}
        
		[SequenceImplementationFound]
		private void Sequence_Entry_Proxy_EE0DE200(
			SequenceContext context)
		{
			object[] parameters = context.SequenceParameters;
			this.Sequence_Entry_Impl_EE0DE200(
				context
			);
		}

		// Exit

		internal void Sequence_Exit(SequenceContext context)
		{
			SequenceFunction func = Sequence_Exit_Proxy_CD348F47;
		 
			if ( context == null ) context = new SequenceContext();
			if ( context.IsDisposed() )	throw new System.ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
			
			context.ContextInformation.SequenceFunction = func;
			
			CoRoutine.ExecuteSequence(context, new object[]{ } );
		}
 
		/// <summary>
		/// Mirrors entry for the exit handler, then records this state as its superstate's history
		/// once the handler has completed, whether at once or after a resume at position 1.
		/// </summary>
		private void Sequence_Exit_Impl_CD348F47(
			SequenceContext context )
		{
			int position = context.ExecutionPosition;

			if ( position < 0 ) throw new ExecutionNotStartedException();
			
			context.ExecutionState = SequenceContext.SequenceExecutionState.Executing;

			bool handlerCalled = position == 1;

			if ( !handlerCalled )
			{
				if ( position > 1 ) throw new ExecutionFinishedException();
				if ( CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context) ) Debugger.Break();

				if ( _exitHandler != null )
				{
					_exitHandler(context.NewChild());
					context.Yield();

					if ( context.WaitForResponse(1) )
						return;
					context.BreakAfterYield = true;
					handlerCalled = true;
				}
			}

			// The history update that follows runs on both the immediate path and the resumed
			// path, never before the exit handler is done.
			if ( handlerCalled && CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context) ) Debugger.Break();

			// A sub-state just left. Remember it for H-history mode
			if ( _superstate != null )
				_superstate._historyState = this;

			context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
		}
        
		[SequenceImplementationFound]
		private void Sequence_Exit_Proxy_CD348F47(
			SequenceContext context)
		{
			object[] parameters = context.SequenceParameters;
			this.Sequence_Exit_Impl_CD348F47(
				context
			);
		}

		// EnterByHistory

		internal void Sequence_EnterByHistory(SequenceContext context)
		{
			SequenceFunction func = Sequence_EnterByHistory_Proxy_CF0ACCD0;
		 
			if ( context == null ) context = new SequenceContext();
			if ( context.IsDisposed() )	throw new System.ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
			
			context.ContextInformation.SequenceFunction = func;
			
			CoRoutine.ExecuteSequence(context, new object[]{ } );
		}
 
		/// <summary>
		/// Does not call this state's own entry handler; it sets this state as the sequence result
		/// and then enters one substate according to HistoryType. Positions 1 to 3 each mark
		/// resumption after one of the three branches.
		/// </summary>
		private void Sequence_EnterByHistory_Impl_CF0ACCD0(
			SequenceContext context )
		{
			int position = context.ExecutionPosition;
			object[] result = null;

			if ( position < 0 ) throw new ExecutionNotStartedException();
			
			context.ExecutionState = SequenceContext.SequenceExecutionState.Executing;
		 
			// On resume the array pushed before suspending is restored.
			if ( position != 0 )
				result = (object[])context.PopObject();

			// Only positions 0 to 3 are valid, so anything higher means the sequence already
			// finished.
			if ( position > 3 ) throw new ExecutionFinishedException();

			bool entered = position != 0;

			if ( !entered )
			{
				if ( CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context) ) Debugger.Break();

				result = new object[] { this };
				context.SetSequenceResult(CoDIAException.Success, result);

				// Zero means no substate was entered, so the sequence finishes without waiting.
				int waitPosition = 0;
				if ( HistoryType == HistoryType.None )
				{
					if ( _initialState != null )
					{
						_initialState.Sequence_EnterShallow(context.NewChild());
						waitPosition = 1;
					}
				}
				else if ( HistoryType == HistoryType.Shallow )
				{
					if ( _historyState != null )
					{
						_historyState.Sequence_EnterShallow(context.NewChild());
						waitPosition = 2;
					}
				}
				else if ( _historyState != null )
				{
					// Any HistoryType other than None or Shallow re-enters the remembered substate
					// deeply, restoring its own history chain as well.
					_historyState.Sequence_EnterDeep(context.NewChild());
					waitPosition = 3;
				}

				if ( waitPosition != 0 )
				{
					context.Yield();

					// Each branch waits at its own position, so a resume can tell which branch was
					// suspended.
					if ( context.WaitForResponse(waitPosition) )
					{
						// Wait for execution of a sequence
						context.PushObject(result);
						return;
					}
					context.BreakAfterYield = true;
					entered = true;
				}
			}

			if ( entered && CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context) ) Debugger.Break();
			context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
		}
        
		[SequenceImplementationFound]
		private void Sequence_EnterByHistory_Proxy_CF0ACCD0(
			SequenceContext context)
		{
			object[] parameters = context.SequenceParameters;
			this.Sequence_EnterByHistory_Impl_CF0ACCD0(
				context
			);
		}

		// EnterShallow

		private void Sequence_EnterShallow(SequenceContext context)
		{
			SequenceFunction func = Sequence_EnterShallow_Proxy_FA65FA68;
		 
			if ( context == null ) context = new SequenceContext();
			if ( context.IsDisposed() )	throw new System.ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
			
			context.ContextInformation.SequenceFunction = func;
			
			CoRoutine.ExecuteSequence(context, new object[]{ } );
		}
 
		/// <summary>
		/// Runs this state's entry first, then reports this state as the result, then recursively
		/// enters the initial substate the same way. Example: with A's initial B and B's initial C,
		/// entry handlers run in the order A, B, C.
		/// </summary>
		private void Sequence_EnterShallow_Impl_FA65FA68(
			SequenceContext context )
		{
			int position = context.ExecutionPosition;
			object[] result = null;

			if ( position < 0 ) throw new ExecutionNotStartedException();
			
			context.ExecutionState = SequenceContext.SequenceExecutionState.Executing;
		 
			// At position 1 the popped value is the null pushed before the result array was built;
			// at position 2 it is that array.
			if ( position != 0 )
				result = (object[])context.PopObject();

			if ( position > 2 ) throw new ExecutionFinishedException();

			// Position 1 skips this block because the state's own entry has already completed.
			if ( position == 0 )
			{
				if ( CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context) ) Debugger.Break();

				Sequence_Entry(context.NewChild());
				context.Yield();

				if ( context.WaitForResponse(1) )
				{
					context.PushObject(result);
					return;
				}
				context.BreakAfterYield = true;
			}

			bool initialEntered = position == 2;

			if ( !initialEntered )
			{
				if ( CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context) ) Debugger.Break();

				result = new object[] { this };
				context.SetSequenceResult(CoDIAException.Success, result);

				// A state with no initial substate ends the recursion here.
				if ( _initialState != null )
				{
					_initialState.Sequence_EnterShallow(context.NewChild());
					context.Yield();

					if ( context.WaitForResponse(2) )
					{
						context.PushObject(result);
						return;
					}
					context.BreakAfterYield = true;
					initialEntered = true;
				}
			}

			if ( initialEntered && CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context) ) Debugger.Break();
			context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
		}
        
		[SequenceImplementationFound]
		private void Sequence_EnterShallow_Proxy_FA65FA68(
			SequenceContext context)
		{
			object[] parameters = context.SequenceParameters;
			this.Sequence_EnterShallow_Impl_FA65FA68(
				context
			);
		}

		// EnterDeep

		private void Sequence_EnterDeep(SequenceContext context)
		{
			SequenceFunction func = Sequence_EnterDeep_Proxy_69363E1A;
		 
			if ( context == null ) context = new SequenceContext();
			if ( context.IsDisposed() )	throw new System.ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
			
			context.ContextInformation.SequenceFunction = func;
			
			CoRoutine.ExecuteSequence(context, new object[]{ } );
		}
 
		/// <summary>
		/// Same shape as shallow entry, but it follows the history substate at every level.
		/// Example: if A last left B and B last left D, entry runs A, B, D, even when B's initial
		/// substate is C.
		/// </summary>
		private void Sequence_EnterDeep_Impl_69363E1A(
			SequenceContext context )
		{
			int position = context.ExecutionPosition;
			object[] result = null;

			if ( position < 0 ) throw new ExecutionNotStartedException();
			
			context.ExecutionState = SequenceContext.SequenceExecutionState.Executing;
		 
			if ( position != 0 )
				result = (object[])context.PopObject();

			if ( position > 2 ) throw new ExecutionFinishedException();

			if ( position == 0 )
			{
				if ( CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context) ) Debugger.Break();

				Sequence_Entry(context.NewChild());
				context.Yield();

				if ( context.WaitForResponse(1) )
				{
					context.PushObject(result);
					return;
				}
				context.BreakAfterYield = true;
			}

			bool historyEntered = position == 2;

			if ( !historyEntered )
			{
				if ( CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context) ) Debugger.Break();

				result = new object[] { this };
				context.SetSequenceResult(CoDIAException.Success, result);

				// A state with no recorded history ends the recursion.
				if ( _historyState != null )
				{
					_historyState.Sequence_EnterDeep(context.NewChild());
					context.Yield();

					if ( context.WaitForResponse(2) )
					{
						context.PushObject(result);
						return;
					}
					context.BreakAfterYield = true;
					historyEntered = true;
				}
			}

			if ( historyEntered && CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context) ) Debugger.Break();
			context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
		}
        
		[SequenceImplementationFound]
		private void Sequence_EnterDeep_Proxy_69363E1A(
			SequenceContext context)
		{
			object[] parameters = context.SequenceParameters;
			this.Sequence_EnterDeep_Impl_69363E1A(
				context
			);
		}
		
		/// <summary>
		/// Depth from the root. The setter renumbers the whole subtree recursively, so a state
		/// moved from level 1 to level 3 pushes its children to 4 and their children to 5.
		/// </summary>
		internal int Level
		{
			get { return this._level; }
			set { 
				this._level = value;
				// All substates are one level down the chain.
				foreach(State s in this.Substates)
				{
					s.Level = this._level + 1;
				}
			}
		}
	}
}

/*
 * Runs a hierarchical state machine's start-up as a resumable sequence on the CoRoutine runtime.
 * Each sequence has three parts. An entry method binds a proxy to the context and passes it to
 * CoRoutine.ExecuteSequence. The proxy unpacks the saved parameters and calls the implementation.
 * The implementation uses ExecutionPosition to jump back to where it last yielded, and keeps its
 * locals on the context's object stack between calls. Start-up enters the states from outermost to
 * innermost, then enters the initial state by history and keeps the result as the current state,
 * which CurrentStateID reads once initialization has begun.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;

using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.AsynchronousExecution.Implementation;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Logging;


namespace PrireLin.Infrastructure.CoRoutineStatemachine
{
	// The delegates EntryHandler, ExitHandler and TransitionCompletedEventHandler are declared in
	// StateMachineHandlers.cs and TransitionCompletedEventHandler.cs beside this file.

    public abstract partial class StateMachineBase : IInstanceInfo
    {
        #region inserted code - state machine core infrastructure
        /// <summary>
        /// Set only when the initialization sequence finishes; until then it stays null and
        /// CurrentStateID returns 0.
        /// </summary>
        protected State _currentState = null;
        /// <summary>
        /// Set at the start of initialization, before any state is entered, so it can be true while
        /// _currentState is still null.
        /// </summary>
        private bool _initialized = false;

        protected EntryHandler _emptyEntryHandler;
        protected ExitHandler _emptyExitHandler;
        #endregion

        #region inserted code - constructore
        protected StateMachineBase()
        {
            // Both empty handlers run the dummy sequence, which has no yield and finishes on its
            // first run after the breakpoint check.
            _emptyEntryHandler = new EntryHandler(Sequence_DummyEntryExitAction);
            _emptyExitHandler = new ExitHandler(Sequence_DummyEntryExitAction);
        }
        #endregion
        #region inserted code - transition completed event
        /// <summary>Raised when transition is completed. Handle this event to be
        /// notified when transition is completed, that is you would expect state machine
        /// to be in new state</summary>
        public event TransitionCompletedEventHandler TransitionCompleted;
        #endregion

        #region inserted code - sequence infrastructure
        /// <summary>Sequence that is called from the externally called Sequence_InitializeStateMachine.</summary>
        private void Sequence_InitializeStateMachine_Impl_B129DDF2(SequenceContext context, State initialState)
        {
            // These locals are declared outside the switch so they can be pushed to the context on
            // suspend and popped back on resume.
            State sm_entryStates_State=default(State);

            Stack entryStates = default(Stack);

            // Position 0 is a first run, 1 and 2 are resumes after the two yields, and a negative
            // position has not started.
            if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();
            context.ExecutionState = SequenceContext.SequenceExecutionState.Executing;
            // Popped in the reverse of the push order at the suspend label: the stack first, then
            // the state.
            if (context.ExecutionPosition != 0)
            {
              entryStates = (Stack)context.PopObject();
              sm_entryStates_State = (State)context.PopObject();
            }
            switch (context.ExecutionPosition)
            {
                case 1 :
                    goto yield1;
                case 2 :
                    goto yield2;
                default :
                    // Positions above 2 have no resume point, so the sequence counts as already
                    // finished.
                    if (context.ExecutionPosition > 2) throw new ExecutionFinishedException();
                    if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();
                      DbC.RequireParameterNotNull(this, initialState);
                      _initialized = true;
sm_entryStates_State = initialState;
                      entryStates = new Stack();
                      // Walks up the Superstate chain and pushes each state. For initial state C
                      // under B under A, the pushes are C, B, A, so A is popped and entered first.
                      while (sm_entryStates_State != null)
                      {
                         entryStates.Push(sm_entryStates_State);
                         sm_entryStates_State = sm_entryStates_State.Superstate;
                      }
					// The breakpoint check at 264 already ran for this step, so jumping past
					// yield1 avoids a second check and a second use of the context's breakpoint
					// counter.
					goto enterStates; //start entering the states without a breakpoint check
					yield1:
					if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();
					enterStates:
                      while (entryStates.Count > 0)
                      {
                      sm_entryStates_State = (State)entryStates.Pop();
					  // Each entry action gets its own child context, and its result is awaited at
					  // resume position 1.
					  sm_entryStates_State.Sequence_Entry(context.NewChild());
					  context.Yield();
					  // When WaitForResponse returns false, the loop goes on in this same call
					  // through yield1 instead of suspending.
					  if (!context.WaitForResponse(1))
					  {
					    context.BreakAfterYield = true;
					    goto yield1;
					  }
					  // Leaves the loop to save the locals and return, and the next call resumes
					  // at yield1.
					  goto suspend;
					  }

                      // Only the initial state is entered by history, after every state on its
                      // chain has run its entry action.
                      initialState.Sequence_EnterByHistory(context.NewChild());
                      context.Yield();
                      if (!context.WaitForResponse(2))
                      {
                        context.BreakAfterYield = true;
                        goto yield2;
                      }
					goto suspend;
					yield2:
					if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();
						// If the child's result is not a State, the cast gives null and
						// CurrentStateID then returns 0.
						_currentState = context.ExecutionResult.ToObject() as State;
                      
					//finish the sequence execution
					context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
                    break;

					//store the sequence state until the response arrives
					suspend:
					context.PushObject(sm_entryStates_State);
					context.PushObject(entryStates);
					// Written back so that the proxy can pass the same initial state again on
					// resume.
					context.SequenceParameters[0] = initialState;
                    break;
            }
        }
        [SequenceImplementationFound]
        private void Sequence_InitializeStateMachine_Proxy_B129DDF2(SequenceContext context)
        {
            // Parameters come from the context rather than the caller, which lets a resumed run
            // receive them.
            object[] SequenceParameters = context.SequenceParameters;
            Sequence_InitializeStateMachine_Impl_B129DDF2(context, (State)SequenceParameters[0]);
        }
        /// <summary>Main entry point for the sequence. Executes the sequence defined in 
        /// Sequence_InitializeStateMachine_Impl_B129DDF2. This main entry points enables implicit execution 
        /// of the sequence without explicit handling of the SequenceContext object.</summary>
        protected void Sequence_InitializeStateMachine(SequenceContext context, State initialState)
        {
            SequenceFunction sequenceFunction = new SequenceFunction(Sequence_InitializeStateMachine_Proxy_B129DDF2);
            // A null context starts a fresh sequence, so callers may pass null to run it without
            // keeping a context.
            if (context == null) context = new SequenceContext();
            // A disposed context cannot be reused, so the caller must pass a new context or null.
            if (context.IsDisposed()) throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            context.ContextInformation.SequenceFunction = sequenceFunction;
            object[] parameters = new object[] {initialState };
            CoRoutine.ExecuteSequence(context, parameters);
        }
        #endregion

        /// <summary>Raises the TransitionCompleted event</summary>
        /// <param name="e">TransitionCompletedEventArgs</param>
        protected virtual void OnTransitionCompleted(TransitionCompletedEventArgs e) 
        {
            Log.Debug(this, "State changed");
            // The check skips raising the event when there are no subscribers, since invoking a
            // null event would throw.
            if (TransitionCompleted != null) 
                TransitionCompleted(this, e);
        }

        #region inserted code - state machine interface
		/// <summary>Sequence that is called from the externally called 'Sequence_DummyEntryExitAction'.</summary>
		private void Sequence_DummyEntryExitAction_Impl_485F56FF(SequenceContext context)
		{
		  if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();
		  context.ExecutionState = SequenceContext.SequenceExecutionState.Executing;
		  // The dummy has no yields, so any position above 0 means it already ran.
		  if (context.ExecutionPosition > 0) throw new ExecutionFinishedException();
		  if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();
		  context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
		}
		[SequenceImplementationFound]
		private void Sequence_DummyEntryExitAction_Proxy_485F56FF(SequenceContext context)
		{
		  object[] SequenceParameters = context.SequenceParameters;
		  Sequence_DummyEntryExitAction_Impl_485F56FF(context);
		}
		/// <summary>Main entry point for the sequence. Executes the sequence defined in 
        /// Sequence_DummyEntryExitAction_Impl_485F56FF. This main entry points enables implicit execution 
        /// of the sequence without explicit handling of the SequenceContext object.</summary>
		protected void Sequence_DummyEntryExitAction(SequenceContext context)
		{
          SequenceFunction sequenceFunction = new SequenceFunction(Sequence_DummyEntryExitAction_Proxy_485F56FF);
		  if (context == null) context = new SequenceContext();
          if (context.IsDisposed()) throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
          context.ContextInformation.SequenceFunction = sequenceFunction;
		  // The dummy takes no parameters, so an empty array is passed.
		  object[] parameters = new object[] { };
		  CoRoutine.ExecuteSequence(context, parameters);
		}
		#endregion
						  
 		public int CurrentStateID
		{
          get { 
            // This fails before initialization starts. Once it has started, 0 stands for no
            // current state.
            DbC.Require(this, _initialized, "State machine has not been initialized.");
            return _currentState != null ? _currentState.ID : 0; 
          }
		}

		/// <summary>Gets the Current State of the State Machine.</summary>
		public string CurrentStateName 
		{
			// Goes through CurrentStateID, so the same initialization requirement applies to the
			// name.
			get { return this.State2String(CurrentStateID); }
		}

		protected object ActionResult 
		{
            get;set;
		}
		protected bool IsInitialized 
		{
			get {return this._initialized;}
		}

        #region IInstanceInfo Members

        string IInstanceInfo.InstanceName()
        {
            return null;
        }

        string IInstanceInfo.ContextInfo()
        {
            // Reading CurrentStateName here means this info also needs the machine to be
            // initialized.
            return "State: " + this.CurrentStateName;
        }

        #endregion

        #region abstract methods
		// abstract 
		protected abstract string Event2String(int eventId);
        protected abstract string State2String(int stateId);
		public abstract StateMachineType StateMachineType { get; }

        protected abstract void Sequence_Initialize(SequenceContext context, State initialState);

        public abstract void Send(int eventID, params object[] args);
        public abstract void SendPriority(int eventID, params object[] args);
        #endregion
    }
}

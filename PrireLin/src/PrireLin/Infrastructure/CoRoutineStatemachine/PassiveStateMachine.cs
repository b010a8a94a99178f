using System;
using System.Collections.Generic;
using System.Diagnostics;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.AsynchronousExecution.Implementation;
using BrinoLin.Infrastructure.DesignByContract;

namespace PrireLin.Infrastructure.CoRoutineStatemachine
{
	/// <summary>
	/// State machine that handles an event in the sequence of its sender: the event is dispatched
	/// to the current state and the sender's sequence continues when the transition (with its
	/// guard, actions, exit and entry handlers) is done. Events arriving while another one is being
	/// handled wait in a queue; a priority event goes to the front of it.
	/// </summary>
	public abstract class PassiveStateMachine : StateMachineBase
	{
		private readonly LinkedList<int> _waitingRequests = new LinkedList<int>();
		private bool _busy;

		public override StateMachineType StateMachineType
		{
			get { return StateMachineType.Passive; }
		}

		protected override void Sequence_Initialize(SequenceContext context, State initialState)
		{
			Sequence_InitializeStateMachine(context, initialState);
		}

		public override void Send(int eventID, params object[] args)
		{
			Sequence_SendAndExecute(null, eventID, args);
		}

		public override void SendPriority(int eventID, params object[] args)
		{
			Sequence_SendPriorityAndExecute(null, eventID, args);
		}

		/// <summary>
		/// Handles the event after the events that are already waiting.
		/// </summary>
		public void Sequence_SendAndExecute(SequenceContext context, int eventID, params object[] args)
		{
			startHandling(context, eventID, args, false);
		}

		/// <summary>
		/// Handles the event before the events that are already waiting.
		/// </summary>
		public void Sequence_SendPriorityAndExecute(SequenceContext context, int eventID, params object[] args)
		{
			startHandling(context, eventID, args, true);
		}

		private void startHandling(SequenceContext context, int eventID, object[] args, bool priority)
		{
			SequenceFunction func = Sequence_Handle_Proxy;

			if (context == null) context = new SequenceContext();
			if (context.IsDisposed()) throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");

			context.ContextInformation.SequenceFunction = func;

			CoRoutine.ExecuteSequence(context, new object[] { eventID, args, priority });
		}

		[SequenceImplementationFound]
		private void Sequence_Handle_Proxy(SequenceContext context)
		{
			object[] parameters = context.SequenceParameters;
			Sequence_Handle_Impl(context, (int)parameters[0], (object[])parameters[1], (bool)parameters[2]);
		}

		/// <summary>
		/// Position 0 starts (and waits in the queue while another event is handled), 1 resumes
		/// when it is this event's turn, 2 resumes when the dispatch to the current state is done.
		/// </summary>
		private void Sequence_Handle_Impl(SequenceContext context, int eventID, object[] args, bool priority)
		{
			if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();
			if (context.ExecutionPosition > 2) throw new ExecutionFinishedException();

			context.ExecutionState = SequenceContext.SequenceExecutionState.Executing;
			if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();

			int position = context.ExecutionPosition;
			if (position == 0 && _busy)
			{
				if (priority)
					_waitingRequests.AddFirst(context.RequestIdentifier);
				else
					_waitingRequests.AddLast(context.RequestIdentifier);
				context.Yield();
				if (context.WaitForResponse(1))
					return;
				context.BreakAfterYield = true;
			}

			if (position < 2)
			{
				DbC.Require(this, IsInitialized && _currentState != null, "State machine has not been initialized.");
				_busy = true;
				ActionResult = null;
				_currentState.Sequence_Dispatch(context.NewChild(), eventID, args);
				context.Yield();
				if (context.WaitForResponse(2))
					return;
				context.BreakAfterYield = true;
			}

			TransitionResult result = context.ExecutionResult.ToObject() as TransitionResult;
			if (result != null && result.NewState != null)
				_currentState = result.NewState;
			_busy = false;
			context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;

			if (result != null && result.HasFired)
				OnTransitionCompleted(new TransitionCompletedEventArgs(CurrentStateID, eventID, ActionResult, result.Error));

			// The next waiting event gets its turn.
			if (_waitingRequests.Count > 0)
			{
				int next = _waitingRequests.First.Value;
				_waitingRequests.RemoveFirst();
				CoRoutine.ContinueSequence(next);
			}
		}
	}
}

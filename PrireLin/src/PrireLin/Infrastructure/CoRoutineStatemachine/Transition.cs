using System;
using System.Collections;
using System.Diagnostics;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.AsynchronousExecution.Implementation;
using BrinoLin.Infrastructure.Exceptions;

namespace PrireLin.Infrastructure.CoRoutineStatemachine
{
	/// <summary>
	/// A transition of a state machine: an optional guard decides whether it fires; when it fires,
	/// the states from the current state up to the common superstate of source and target are
	/// exited, the actions run, and the states down to the target are entered (the target by its
	/// history). Without a target the transition only runs its actions and the state stays.
	/// Guard, actions, entry and exit handlers are sequences; the transition waits for each.
	/// </summary>
	public class Transition
	{
		private readonly GuardHandler _guard;
		private readonly State _target;
		private readonly ActionCollection _actions = new ActionCollection();

		public Transition(State target)
			: this(null, target)
		{
		}

		public Transition(GuardHandler guard, State target)
		{
			_guard = guard;
			_target = target;
		}

		/// <summary>
		/// The state that owns the transition; set when the transition is added to its state.
		/// </summary>
		public State Source { get; internal set; }

		public State Target
		{
			get { return _target; }
		}

		public GuardHandler Guard
		{
			get { return _guard; }
		}

		public ActionCollection Actions
		{
			get { return _actions; }
		}

		/// <summary>
		/// Fires the transition for an event that origin (the current state, a substate of the source
		/// or the source itself) received. The sequence result holds the <see cref="TransitionResult"/>.
		/// </summary>
		internal void Sequence_Fire(SequenceContext context, State origin, object[] args)
		{
			SequenceFunction func = Sequence_Fire_Proxy;

			if (context == null) context = new SequenceContext();
			if (context.IsDisposed()) throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");

			context.ContextInformation.SequenceFunction = func;

			CoRoutine.ExecuteSequence(context, new object[] { origin, args });
		}

		[SequenceImplementationFound]
		private void Sequence_Fire_Proxy(SequenceContext context)
		{
			object[] parameters = context.SequenceParameters;
			Sequence_Fire_Impl(context, (State) parameters[0], (object[]) parameters[1]);
		}

		/// <summary>
		/// Position 0 starts (and runs the guard), 1 resumes after the guard, 2 resumes after a step
		/// (exit, action, entry). The steps and the index of the running step are kept on the
		/// context stack while suspended.
		/// </summary>
		private void Sequence_Fire_Impl(SequenceContext context, State origin, object[] args)
		{
			ArrayList steps = null;
			int index = 0;

			if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();
			if (context.ExecutionPosition > 2) throw new ExecutionFinishedException();

			context.ExecutionState = SequenceContext.SequenceExecutionState.Executing;

			if (context.ExecutionPosition != 0)
			{
				index = (int) context.PopObject();
				steps = (ArrayList) context.PopObject();
			}

			int position = context.ExecutionPosition;
			if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();

			if (position == 0 && _guard != null)
			{
				_guard(context.NewChild(), args);
				context.Yield();
				if (context.WaitForResponse(1))
				{
					suspend(context, steps, index, origin, args);
					return;
				}
				context.BreakAfterYield = true;
				position = 1;
			}

			if (position <= 1)
			{
				if (_guard != null && !guardPassed(context.ExecutionResult))
				{
					finish(context, new TransitionResult(false, null, null));
					return;
				}
				steps = buildSteps(origin);
				index = 0;
			}
			else
			{
				// A step finished.
				index++;
			}

			while (index < steps.Count)
			{
				startStep(steps[index], context.NewChild(), args);
				context.Yield();
				if (context.WaitForResponse(2))
				{
					suspend(context, steps, index, origin, args);
					return;
				}
				context.BreakAfterYield = true;
				index++;
			}

			// The last step of an external transition enters the target by history and answers
			// with the state that is current now.
			State newState = _target != null ? context.ExecutionResult.ToObject() as State : null;
			finish(context, new TransitionResult(true, newState, null));
		}

		private static void suspend(SequenceContext context, ArrayList steps, int index, State origin, object[] args)
		{
			context.PushObject(steps);
			context.PushObject(index);
			context.SequenceParameters[0] = origin;
			context.SequenceParameters[1] = args;
		}

		private static void finish(SequenceContext context, TransitionResult result)
		{
			context.SetSequenceResult(CoDIAException.Success, new object[] { result });
			context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
		}

		/// <summary>
		/// A guard passes when it answers true, or, when it answers no value, when it succeeded.
		/// </summary>
		private static bool guardPassed(ExecutionResult guardResult)
		{
			if (guardResult == null || guardResult.Result == null)
				return false;
			if (guardResult.ResponseParameters.Length > 0)
				return guardResult.ToBoolean();
			return guardResult.IsSuccessful();
		}

		/// <summary>
		/// The steps in order: the exits from origin up to the common superstate, the actions, the
		/// entries down to the target and the entry of the target by its history.
		/// </summary>
		private ArrayList buildSteps(State origin)
		{
			ArrayList steps = new ArrayList();
			State commonSuperstate = _target != null ? getCommonSuperstate() : null;
			if (_target != null)
			{
				for (State state = origin; state != null && state != commonSuperstate; state = state.Superstate)
					steps.Add(new Step(StepKind.Exit, state, null));
			}

			foreach (ActionHandler action in _actions)
				steps.Add(new Step(StepKind.Action, null, action));

			if (_target != null)
			{
				Stack entries = new Stack();
				for (State state = _target; state != null && state != commonSuperstate; state = state.Superstate)
					entries.Push(state);
				while (entries.Count > 0)
					steps.Add(new Step(StepKind.Entry, (State) entries.Pop(), null));
				steps.Add(new Step(StepKind.EnterByHistory, _target, null));
			}
			return steps;
		}

		/// <summary>
		/// The nearest superstate-or-self of the source that lies above the target; null when the
		/// two have none in common. A transition to the source itself leaves and re-enters it.
		/// </summary>
		private State getCommonSuperstate()
		{
			for (State candidate = Source; candidate != null; candidate = candidate.Superstate)
				for (State above = _target.Superstate; above != null; above = above.Superstate)
					if (above == candidate)
						return candidate;
			return null;
		}

		private static void startStep(object step, SequenceContext child, object[] args)
		{
			Step s = (Step) step;
			switch (s.Kind)
			{
				case StepKind.Exit:
					s.State.Sequence_Exit(child);
					break;
				case StepKind.Action:
					s.Action(child, args);
					break;
				case StepKind.Entry:
					s.State.Sequence_Entry(child);
					break;
				default:
					s.State.Sequence_EnterByHistory(child);
					break;
			}
		}

		private enum StepKind
		{
			Exit,
			Action,
			Entry,
			EnterByHistory
		}

		private sealed class Step
		{
			public readonly StepKind Kind;
			public readonly State State;
			public readonly ActionHandler Action;

			public Step(StepKind kind, State state, ActionHandler action)
			{
				Kind = kind;
				State = state;
				Action = action;
			}
		}
	}
}

using System.Collections.Generic;

namespace PrireLin.Infrastructure.Statemachine
{
	/// <summary>
	/// A transition of a synchronous state machine: the guard decides whether it fires; when it
	/// fires, the states from the current state up to the common superstate of source and target
	/// are exited, the actions run, and the states down to the target are entered (the target by
	/// its history). Without a target only the actions run and the state stays.
	/// </summary>
	public class Transition
	{
		private readonly GuardHandler _guard;
		private readonly State _target;
		private readonly ActionCollection _actions = new ActionCollection();

		public Transition(State target) : this(null, target)
		{
		}

		public Transition(GuardHandler guard, State target)
		{
			_guard = guard;
			_target = target;
		}

		public State Source { get; internal set; }

		public State Target
		{
			get { return _target; }
		}

		public ActionCollection Actions
		{
			get { return _actions; }
		}

		internal TransitionResult Fire(State origin, object[] args)
		{
			if (_guard != null && !_guard(args))
				return TransitionResult.NotFired;

			if (_target == null)
			{
				runActions(args);
				return new TransitionResult(true, null);
			}

			State commonSuperstate = getCommonSuperstate();
			for (State state = origin; state != null && state != commonSuperstate; state = state.Superstate)
				state.Exit();

			runActions(args);

			Stack<State> entries = new Stack<State>();
			for (State state = _target; state != null && state != commonSuperstate; state = state.Superstate)
				entries.Push(state);
			while (entries.Count > 0)
				entries.Pop().Entry();
			return new TransitionResult(true, _target.EnterByHistory());
		}

		private void runActions(object[] args)
		{
			foreach (ActionHandler action in _actions)
				action(args);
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
	}

	/// <summary>
	/// Whether a transition fired, and the state that is current afterwards (null: unchanged).
	/// </summary>
	internal sealed class TransitionResult
	{
		public static readonly TransitionResult NotFired = new TransitionResult(false, null);

		public readonly bool HasFired;
		public readonly State NewState;

		public TransitionResult(bool hasFired, State newState)
		{
			HasFired = hasFired;
			NewState = newState;
		}
	}
}

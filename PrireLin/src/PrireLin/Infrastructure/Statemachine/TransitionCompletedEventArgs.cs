using System;

namespace PrireLin.Infrastructure.Statemachine
{
    /// <summary>
    /// Tells which state a transition of a <see cref="PassiveStateMachine"/> led to, for which
    /// event, with the result of its actions.
    /// </summary>
    public class TransitionCompletedEventArgs : CoRoutineStatemachine.TransitionCompletedEventArgs
    {
        public TransitionCompletedEventArgs(int stateID, int eventID, Object actionResult, Exception error)
            : base(stateID, eventID, actionResult, error)
        {
        }
    }
}

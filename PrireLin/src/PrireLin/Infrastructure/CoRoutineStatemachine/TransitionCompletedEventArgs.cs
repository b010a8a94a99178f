/*
 * Immutable event data holding a state ID, an event ID, the action's result object and an
 * exception, all set once in the constructor and exposed read-only.
 */
using System;

namespace PrireLin.Infrastructure.CoRoutineStatemachine
{
    public class TransitionCompletedEventArgs : EventArgs
    {
        private readonly int _stateID;
        private readonly int _eventID;
        private readonly Object _actionResult;
        private readonly Exception _error;

        /// <summary>
        /// Values are stored exactly as given and none of them is checked, so actionResult and
        /// error may be null.
        /// </summary>
        public TransitionCompletedEventArgs(int stateID, int eventID, Object actionResult, Exception error)
        {
            _stateID = stateID;
            _eventID = eventID;
            _actionResult = actionResult;
            _error = error;
        }

        public int StateID
        {
            get { return _stateID; }
        }

        public int EventID
        {
            get { return _eventID; }
        }

        public Object ActionResult
        {
            get { return _actionResult; }
        }

        public Exception Error
        {
            get { return _error; }
        }
    }
}

/*
 * Reports a session state change with the new state and the state before it, both as public
 * fields.
 */
using System;

namespace PrireLin.Frameworks.GUIBase
{
    /// <summary>
    /// Window event details associated with the session change event.
    /// </summary>
    public class SessionStateChangedEventArgs : EventArgs
    {
        public SessionState PreviousSessionState;
        public SessionState SessionState;

        /// <summary>
        /// Sets the previous and current state to the same value, so a handler that compares them
        /// sees no change.
        /// </summary>
        public SessionStateChangedEventArgs(SessionState sessionState)
        {
            this.PreviousSessionState = sessionState;
            this.SessionState = sessionState;
        }

        /// <summary>
        /// The new state comes first and the previous state second.
        /// </summary>
        public SessionStateChangedEventArgs(SessionState sessionState, SessionState previousSessionState)
        {
            this.PreviousSessionState = previousSessionState;
            this.SessionState = sessionState;
        }
    }
}

/*
 * Drives a child communication channel through four states by table: the constructor builds one
 * transition per (state, event) pair and starts the machine in CommunicationNotDesired. Callers
 * raise events through SendAndExecute. The machine then runs the action registered for the current
 * state, which the derived class implements. Each transition may also move the machine to a target
 * state, whose entry action the derived class can override. Every action receives the arguments
 * that were sent with its event.
 */
using PrireLin.Infrastructure.Statemachine;

namespace PrireLin.Frameworks.Communication.DeviceModelCommunicationService.ServerImplementation
{
    /// <summary>
    /// The state chart of a child communication channel: open, close and abort change the state one
    /// at a time; parameter requests (CommRequest) are run while the channel is open, queued while it
    /// opens and refused otherwise. Abort and close on a channel that is not open are answered as
    /// redundant. The derived class supplies the actions and entry actions.
    /// </summary>
    public abstract class ChildCommChannelStateMachine : PassiveStateMachine
    {
        /// <summary>
        /// Numbering starts at 1, so a zero event id matches no member, and Event2String would show
        /// it as a number.
        /// </summary>
        public enum EventID
        {
            OpenRequest = 1,
            CloseRequest,
            AbortRequest,
            AbortNotification,
            SucceededNotification,
            OpenFailedNotification,
            CommRequest,
            ConnectedRequest
        }

        /// <summary>
        /// Numbering starts at 1; State2String casts CurrentStateID back to these names, so ids and
        /// names must stay in step.
        /// </summary>
        public enum StateID
        {
            CommunicationNotDesired = 1,
            OpeningConnection,
            CommunicationChannelOpen,
            ClosingConnection
        }

        /// <summary>
        /// Only the two stable states get entry handlers; OpeningConnection and ClosingConnection
        /// have none and are left through notifications alone.
        /// </summary>
        protected ChildCommChannelStateMachine()
        {
            State notDesired = new State((int)StateID.CommunicationNotDesired, (EntryHandler)EntryCommunicationNotDesired);
            State opening = new State((int)StateID.OpeningConnection);
            State open = new State((int)StateID.CommunicationChannelOpen, (EntryHandler)EntryCommunicationChannelOpen);
            State closing = new State((int)StateID.ClosingConnection);

            // An open request is accepted only here; in the other states OpenRequest has no
            // transition registered.
            add(notDesired, EventID.OpenRequest, opening, ExecuteOpenRequest);
            // The target is null for events answered in place, such as a redundant abort while
            // nothing is desired.
            add(notDesired, EventID.AbortRequest, null, AnswerRedundantAbortNotification);
            add(notDesired, EventID.AbortNotification, null, AnswerRedundantAbortNotification);
            add(notDesired, EventID.CloseRequest, null, AnswerRedundantCloseRequest);
            add(notDesired, EventID.CommRequest, null, RefuseCommRequest);

            // Requests queued while opening are run on success, or refused on failure, in the same
            // step that leaves OpeningConnection.
            add(opening, EventID.SucceededNotification, open, ExecuteEnqueuedCommRequests);
            add(opening, EventID.OpenFailedNotification, notDesired, RefuseEnqueuedCommRequests);
            add(opening, EventID.CommRequest, null, EnqueueCommRequest);

            add(open, EventID.CommRequest, null, ExecuteCommRequest);
            add(open, EventID.AbortRequest, closing, ExecuteAbort);
            add(open, EventID.AbortNotification, closing, ExecuteAbort);
            add(open, EventID.CloseRequest, closing, ExecuteCloseRequest);

            // A finished close carries no action; only the entry handler of
            // CommunicationNotDesired runs.
            add(closing, EventID.SucceededNotification, notDesired, null);
            add(closing, EventID.CommRequest, null, RefuseCommRequest);

            // The connection state can be queried in every state without changing it.
            foreach (State state in new[] { notDesired, opening, open, closing })
                add(state, EventID.ConnectedRequest, null, GetConnectionState);

            Initialize(notDesired);
        }

        /// <summary>
        /// Builds a transition with at most one action; a null action gives a plain state change,
        /// as for the close that succeeds.
        /// </summary>
        private static void add(State source, EventID eventId, State target, ActionHandler action)
        {
            Transition transition = new Transition(target);
            if (action != null)
                transition.Actions.Add(action);
            source.Transitions.Add((int)eventId, transition);
        }

        /// <summary>The state the channel is in.</summary>
        public StateID CurrentState
        {
            get { return (StateID)CurrentStateID; }
        }

        /// <summary>
        /// Typed wrapper, so derived classes send EventID values instead of raw integers.
        /// </summary>
        protected void SendAndExecute(EventID eventId, params object[] args)
        {
            SendAndExecute((int)eventId, args);
        }

        protected override string Event2String(int eventId)
        {
            return ((EventID)eventId).ToString();
        }

        protected override string State2String(int stateId)
        {
            return ((StateID)stateId).ToString();
        }

        /// <summary>
        /// Empty by default; a derived class overrides it to react each time the channel becomes
        /// not desired.
        /// </summary>
        protected virtual void EntryCommunicationNotDesired()
        {
        }

        protected virtual void EntryCommunicationChannelOpen()
        {
        }

        /// <summary>
        /// Each action below gets the arguments passed with the event that triggered it.
        /// </summary>
        protected abstract void AnswerRedundantAbortNotification(object[] args);
        protected abstract void AnswerRedundantCloseRequest(object[] args);
        protected abstract void RefuseCommRequest(object[] args);
        protected abstract void RefuseEnqueuedCommRequests(object[] args);
        protected abstract void ExecuteEnqueuedCommRequests(object[] args);
        protected abstract void EnqueueCommRequest(object[] args);
        protected abstract void ExecuteCommRequest(object[] args);
        protected abstract void ExecuteOpenRequest(object[] args);
        protected abstract void ExecuteAbort(object[] args);
        protected abstract void ExecuteCloseRequest(object[] args);
        protected abstract void GetConnectionState(object[] args);
    }
}

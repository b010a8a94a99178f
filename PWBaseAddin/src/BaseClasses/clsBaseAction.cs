using System;
using System.Threading;

namespace PWBaseAddin.BaseClasses
{
    /// <summary>
    /// State of an add-in action, reported through clsBaseAction.StateChanged. The DC add-in (014)
    /// names the end states Completed (also Ok), Cancel and Error; the topology scan (022) names the same
    /// states FinishedOk, FinishedAborted and FinishedNotOk.
    /// </summary>
    public enum enumActionState
    {
        Waiting = 0,
        Running = 1,
        Completed = 2,
        Cancel = 3,
        Error = 4,
        Ok = Completed,
        FinishedOk = Completed,
        FinishedAborted = Cancel,
        FinishedNotOk = Error
    }

    /// <summary>
    /// Base of the add-in's actions (connect, upload, add device ...): StartAction runs DoAction on a
    /// worker thread and reports the end through StateChanged; an exception of DoAction is kept in
    /// Exception and ends the action with Error.
    /// </summary>
    public abstract class clsBaseAction : clsPWBaseClass
    {
        public delegate void DelgateStateChangedEvent(object sender, enumActionState newstate);

        private readonly clsPWBaseAddin m_Addin;
        private enumActionState m_State = enumActionState.Waiting;
        private Exception m_Exception;

        public event DelgateStateChangedEvent StateChanged;

        protected clsBaseAction(clsPWBaseAddin addin)
        {
            m_Addin = addin;
        }

        public clsPWBaseAddin Addin
        {
            get { return m_Addin; }
        }

        public enumActionState State
        {
            get { return m_State; }
        }

        /// <summary>
        /// The exception that ended the action with Error (or Cancel), else null.
        /// </summary>
        public Exception Exception
        {
            get { return m_Exception; }
        }

        /// <summary>
        /// Starts the action; false when it is already running or could not be started (see Exception).
        /// </summary>
        public bool StartAction()
        {
            if (m_State == enumActionState.Running)
            {
                return false;
            }
            m_Exception = null;
            SetState(enumActionState.Running);
            try
            {
                ThreadPool.QueueUserWorkItem(RunAction);
            }
            catch (Exception ex)
            {
                m_Exception = ex;
                m_State = enumActionState.Error;
                return false;
            }
            return true;
        }

        private void RunAction(object state)
        {
            enumActionState result;
            try
            {
                result = DoAction() ? enumActionState.Completed : enumActionState.Cancel;
            }
            catch (Exception ex)
            {
                m_Exception = ex;
                result = enumActionState.Error;
            }
            SetState(result);
        }

        /// <summary>
        /// The work of the action, on a worker thread; true when done, false when cancelled.
        /// </summary>
        protected abstract bool DoAction();

        private void SetState(enumActionState newstate)
        {
            m_State = newstate;
            StateChanged?.Invoke(this, newstate);
        }
    }
}

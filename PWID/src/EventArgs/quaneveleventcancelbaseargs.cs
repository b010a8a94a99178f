/*
 * Cancelable event arguments that carry an invoke id and support disposal. Cancel starts false, as
 * in CancelEventArgs, and handlers may set it.
 */
using System;
using System.Threading;


namespace PWID.EventArgs
{
    public class QuaneVelEventCancelBaseArgs : System.ComponentModel.CancelEventArgs, IDisposable
    {
        private int m_Disposed = 0;


        protected string m_InvokeId = "";


        public QuaneVelEventCancelBaseArgs() : base() { }

        /// <summary>
        /// Only this constructor sets the invoke id; the parameterless one leaves it empty.
        /// </summary>
        public QuaneVelEventCancelBaseArgs(string invokeid) =>
            m_InvokeId = invokeid;

        ~QuaneVelEventCancelBaseArgs() =>
            Dispose(false);

        public void Dispose()
        {
            if (Interlocked.Exchange(ref m_Disposed, 1) == 0)
            {
                if (Dispose(true))
                {
                    GC.SuppressFinalize(this);
                }
            }
        }

        /// <summary>
        /// Does nothing and returns true, so Dispose suppresses finalization; subclasses override
        /// it to release their own state.
        /// </summary>
        protected virtual bool Dispose(bool disposing) =>
            true;

        public bool Disposed
        {
            get { return (m_Disposed != 0); }
        }

        public string InvokeId
        {
            get { return m_InvokeId; }
        }
    }
}

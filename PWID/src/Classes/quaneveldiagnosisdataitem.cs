/*
 * Records one diagnosis reading: a project node, its diagnosis state and a timestamp, all fixed by
 * the constructor. Disposing drops the node reference. Dispose runs its cleanup once and skips
 * finalization when the virtual cleanup reports success.
 */
using System;
using System.Threading;
using PWID.Enumerations;
using PWID.Interfaces;

namespace PWID.Classes
{
    public class QuaneVelDiagnosisDataItem : IDisposable
    {
        private int m_Disposed = 0;


        protected IQuaneVelProjectNode m_Node;
        protected QuaneVelEnumProjectNodeDiagnosisState m_State = QuaneVelEnumProjectNodeDiagnosisState.NOT_SUPPORTED;
        protected DateTime m_TimeStamp = DateTime.MinValue;


        public QuaneVelDiagnosisDataItem(IQuaneVelProjectNode node, QuaneVelEnumProjectNodeDiagnosisState state, DateTime timestamp)
        {
            this.m_Node = node;
            this.m_State = state;
            this.m_TimeStamp = timestamp;
        }

        ~QuaneVelDiagnosisDataItem() => Dispose(false);

        public void Dispose()
        {
            // Interlocked.Exchange sets the flag and returns the old value, so of several repeated
            // or concurrent calls only the first reaches Dispose(true).
            if (Interlocked.Exchange(ref m_Disposed, 1) == 0)
            {
                // An override that returns false keeps the finalizer registered, so Dispose(false)
                // still runs later and clears the node again.
                if (Dispose(true))
                {
                    GC.SuppressFinalize(this);
                }
            }
        }

        protected virtual bool Dispose(bool disposing)
        {
            this.m_Node = null;
            return true;
        }


        public bool Disposed
        {
            get { return m_Disposed != 0; }
        }

        public virtual IQuaneVelProjectNode Node
        {
            get { return this.m_Node; }
        }

        public virtual QuaneVelEnumProjectNodeDiagnosisState State
        {
            get { return this.m_State; }
        }

        public virtual DateTime TimeStamp
        {
            get { return this.m_TimeStamp; }
        }
    }
}

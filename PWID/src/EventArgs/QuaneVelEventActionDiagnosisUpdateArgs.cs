/*
 * Carries the result of a diagnosis update. The invoke id, success flag and exception go to the
 * base class; this class holds the nodes involved, whether the update was cyclic, and the minimum
 * cycle time, all exposed through read-only properties. The nodes collection is kept by reference,
 * so it reflects any later change to the list it wraps.
 */
using System.Collections.ObjectModel;
using PWID.Interfaces;


namespace PWID.EventArgs
{
    /// <summary>
    /// Event data after the diagnosis update of the project nodes has ended.
    /// </summary>
    public class QuaneVelEventActionDiagnosisUpdateArgs : QuaneVelEventActionBaseArgs
    {
        protected ReadOnlyCollection<IQuaneVelProjectNode> m_Nodes;
        protected bool m_CyclicUpdate;
        protected int m_MinCycleTime;


        public QuaneVelEventActionDiagnosisUpdateArgs(string invokeid, bool success, System.Exception exception, ReadOnlyCollection<IQuaneVelProjectNode> nodes, bool cyclicupdate, int mincycletime) : base(invokeid, success, exception)
        {
            m_Nodes = nodes;
            m_CyclicUpdate = cyclicupdate;
            m_MinCycleTime = mincycletime;
        }

        public ReadOnlyCollection<IQuaneVelProjectNode> Nodes
        {
            get { return m_Nodes; }
        }

        public bool CyclicUpdate
        {
            get { return m_CyclicUpdate; }
        }

        public int MinCycleTime
        {
            get { return m_MinCycleTime; }
        }
    }
}

using System.Collections.ObjectModel;
using PWID.Interfaces;


namespace PWID.EventArgs
{
    /// <summary>
    /// Event data after one diagnosis update cycle over the project nodes: the measured cycle
    /// time and the minimum cycle time asked for, both in milliseconds.
    /// </summary>
    public class QuaneVelEventActionUpdateCyleFinishArgs : QuaneVelEventActionBaseArgs
    {
        protected ReadOnlyCollection<IQuaneVelProjectNode> m_Nodes;
        protected int m_CycleTimeReallyRequired;
        protected int m_MinCycleTime;


        public QuaneVelEventActionUpdateCyleFinishArgs(string invokeid, bool success, System.Exception exception, ReadOnlyCollection<IQuaneVelProjectNode> nodes, int cycletime, int mincycletime) : base(invokeid, success, exception)
        {
            m_Nodes = nodes;
            m_CycleTimeReallyRequired = cycletime;
            m_MinCycleTime = mincycletime;
        }

        public ReadOnlyCollection<IQuaneVelProjectNode> Nodes
        {
            get { return m_Nodes; }
        }

        public int CycleTimeReallyRequired
        {
            get { return m_CycleTimeReallyRequired; }
        }

        public int MinCycleTime
        {
            get { return m_MinCycleTime; }
        }
    }
}

using PWID.Interfaces;


namespace PWID.EventArgs
{
    /// <summary>
    /// Cancellable event data for an action on a single project node. Handlers set Cancel to veto
    /// the action.
    /// </summary>
    public class QuaneVelEventCancelProjectNodeArgs : QuaneVelEventCancelBaseArgs
    {
        protected IQuaneVelProjectNode m_ProjectNode;


        public QuaneVelEventCancelProjectNodeArgs(string invokeid, IQuaneVelProjectNode projectnode) : base(invokeid)
        {
            m_ProjectNode = projectnode;
        }

        public IQuaneVelProjectNode ProjectNode
        {
            get { return m_ProjectNode; }
        }
    }
}

using PWID.Interfaces;


namespace PWID.EventArgs
{
    /// <summary>
    /// Event data for a moved project node: the node together with its parent before and after
    /// the move.
    /// </summary>
    public class QuaneVelEventActionMoveProjectNodeArgs : QuaneVelEventActionProjectNodeArgs
    {
        protected IQuaneVelProjectNode m_OldParentNode;
        protected IQuaneVelProjectNode m_NewParentNode;


        public QuaneVelEventActionMoveProjectNodeArgs(string invokeid, bool success, System.Exception exception, IQuaneVelProjectNode projectnode, IQuaneVelProjectNode oldparentnode, IQuaneVelProjectNode newparentnode) : base(invokeid, success, exception, projectnode)
        {
            m_OldParentNode = oldparentnode;
            m_NewParentNode = newparentnode;
        }

        public IQuaneVelProjectNode OldParentNode
        {
            get { return m_OldParentNode; }
        }

        public IQuaneVelProjectNode NewParentNode
        {
            get { return m_NewParentNode; }
        }
    }
}

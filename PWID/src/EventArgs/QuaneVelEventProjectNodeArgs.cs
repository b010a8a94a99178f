/*
 * Carries one project node to event handlers. The node is exposed read-only as ProjectNode.
 */
using PWID.Interfaces;


namespace PWID.EventArgs
{
    /// <summary>
    /// Event data naming a single project node.
    /// </summary>
    public class QuaneVelEventProjectNodeArgs : QuaneVelEventBaseArgs
    {
        protected IQuaneVelProjectNode m_ProjectNode;


        public QuaneVelEventProjectNodeArgs(IQuaneVelProjectNode projectnode)
        {
            m_ProjectNode = projectnode;
        }

        public IQuaneVelProjectNode ProjectNode
        {
            get { return m_ProjectNode; }
        }
    }
}

/*
 * Action result arguments that name the project node the action concerned, next to the base invoke
 * id, success flag and exception; the node may be null.
 */
using PWID.Interfaces;


namespace PWID.EventArgs
{
    public class QuaneVelEventActionProjectNodeArgs : QuaneVelEventActionBaseArgs
    {
        protected IQuaneVelProjectNode m_ProjectNode;


        public QuaneVelEventActionProjectNodeArgs(string invokeid,
            bool success,
            System.Exception exception,
            IQuaneVelProjectNode projectnode) : base(invokeid, success, exception) =>
            m_ProjectNode = projectnode;

        public IQuaneVelProjectNode ProjectNode
        {
            get { return m_ProjectNode; }
        }
    }
}

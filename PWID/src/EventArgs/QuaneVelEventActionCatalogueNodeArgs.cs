/*
 * Pairs one catalogue node with the invoke id, success flag and exception handed to
 * QuaneVelEventActionBaseArgs; the constructor stores the node and the class offers only a getter.
 */
using PWID.Interfaces;


namespace PWID.EventArgs
{
    /// <summary>
    /// Event data for an action on a single catalogue node.
    /// </summary>
    public class QuaneVelEventActionCatalogueNodeArgs : QuaneVelEventActionBaseArgs
    {
        protected IQuaneVelCatalogueNode m_CatalogueNode;


        public QuaneVelEventActionCatalogueNodeArgs(string invokeid, bool success, System.Exception exception, IQuaneVelCatalogueNode cataloguenode) : base(invokeid, success, exception)
        {
            // Stored as given; a null node is not rejected.
            m_CatalogueNode = cataloguenode;
        }

        public IQuaneVelCatalogueNode CatalogueNode
        {
            get { return m_CatalogueNode; }
        }
    }
}

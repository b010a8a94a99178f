using PWID.Enumerations;
using PWID.Interfaces;


namespace PWID.EventArgs
{
    /// <summary>
    /// Raised when an add-in changed one of its menus: the menu type and the project node it
    /// belongs to (null for menus without a node).
    /// </summary>
    public class QuaneVelEventMenuChangedArgs : QuaneVelEventBaseArgs
    {
        protected QuaneVelEnumMenuTyp m_MenuTyp;
        protected IQuaneVelProjectNode m_ProjectNode;


        public QuaneVelEventMenuChangedArgs(QuaneVelEnumMenuTyp menutyp, IQuaneVelProjectNode projectnode)
        {
            m_MenuTyp = menutyp;
            m_ProjectNode = projectnode;
        }

        public QuaneVelEnumMenuTyp MenuTyp
        {
            get { return m_MenuTyp; }
        }

        public IQuaneVelProjectNode ProjectNode
        {
            get { return m_ProjectNode; }
        }
    }
}

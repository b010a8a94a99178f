using PWID.Interfaces;


namespace PWID.EventArgs
{
    /// <summary>
    /// Event data for an action on a single plant node.
    /// </summary>
    public class QuaneVelEventActionPlantNodeArgs : QuaneVelEventActionBaseArgs
    {
        protected IQuaneVelPlantNode m_PlantNode;


        public QuaneVelEventActionPlantNodeArgs(string invokeid, bool success, System.Exception exception, IQuaneVelPlantNode plantnode) : base(invokeid, success, exception)
        {
            m_PlantNode = plantnode;
        }

        public IQuaneVelPlantNode PlantNode
        {
            get { return m_PlantNode; }
        }
    }
}

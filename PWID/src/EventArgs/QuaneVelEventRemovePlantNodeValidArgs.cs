using PWID.Interfaces;


namespace PWID.EventArgs
{
    /// <summary>
    /// Raised before a plant node is removed. Handlers set Cancel to veto the removal.
    /// </summary>
    public class QuaneVelEventRemovePlantNodeValidArgs : QuaneVelEventCancelBaseArgs
    {
        protected IQuaneVelPlantNode m_PlantNode;


        public QuaneVelEventRemovePlantNodeValidArgs(string invokeid, IQuaneVelPlantNode plantnode) : base(invokeid)
        {
            m_PlantNode = plantnode;
        }

        public IQuaneVelPlantNode PlantNode
        {
            get { return m_PlantNode; }
        }
    }
}

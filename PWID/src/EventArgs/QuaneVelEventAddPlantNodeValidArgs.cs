namespace PWID.EventArgs
{
    /// <summary>
    /// Raised before a plant node is inserted. Handlers set Cancel to veto the insert.
    /// </summary>
    public class QuaneVelEventAddPlantNodeValidArgs : QuaneVelEventCancelBaseArgs
    {
        public QuaneVelEventAddPlantNodeValidArgs(string invokeid) : base(invokeid) { }
    }
}

namespace PWID.EventArgs
{
    /// <summary>
    /// Event data raised before an action starts, carrying the invoke id that the matching
    /// action event will report.
    /// </summary>
    public class QuaneVelEventBeforeActionBaseArgs : QuaneVelEventBaseArgs
    {
        protected string m_InvokeId = "";


        public QuaneVelEventBeforeActionBaseArgs(string invokeid)
        {
            m_InvokeId = invokeid;
        }

        public string InvokeId
        {
            get { return m_InvokeId; }
        }
    }
}

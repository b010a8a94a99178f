namespace PWID.EventArgs
{
    /// <summary>
    /// Event data after a print stream was fetched from a project node.
    /// </summary>
    public class QuaneVelEventActionPrintStreamArgs : QuaneVelEventActionBaseArgs
    {
        protected string m_PrintStream = "";


        public QuaneVelEventActionPrintStreamArgs(string invokeid, bool success, System.Exception exception, string printstream) : base(invokeid, success, exception)
        {
            m_PrintStream = printstream;
        }

        public string PrintStream
        {
            get { return m_PrintStream; }
        }
    }
}

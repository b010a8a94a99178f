namespace PWID.EventArgs
{
    /// <summary>
    /// Event data after program parameters (as XML) were set.
    /// </summary>
    public class QuaneVelEventActionProgramParameterArgs : QuaneVelEventActionBaseArgs
    {
        protected string m_XmlStream = "";


        public QuaneVelEventActionProgramParameterArgs(string invokeid, bool success, System.Exception exception, string xmlstream) : base(invokeid, success, exception)
        {
            m_XmlStream = xmlstream;
        }

        public string XmlStream
        {
            get { return m_XmlStream; }
        }
    }
}

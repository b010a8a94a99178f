namespace PWID.EventArgs
{
    /// <summary>
    /// Raised before new program parameters (as XML) are taken over. Handlers set Cancel to
    /// veto them.
    /// </summary>
    public class QuaneVelEventProgramParameterValidArgs : QuaneVelEventCancelBaseArgs
    {
        protected string m_XmlStream = "";


        public QuaneVelEventProgramParameterValidArgs(string invokeid, string xmlstream) : base(invokeid)
        {
            m_XmlStream = xmlstream;
        }

        public string XmlStream
        {
            get { return m_XmlStream; }
        }
    }
}

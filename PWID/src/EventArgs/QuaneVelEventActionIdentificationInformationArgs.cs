namespace PWID.EventArgs
{
    /// <summary>
    /// Event data for the identification information of a device catalogue node. When the
    /// information is asked for, the handler supplies it by setting Information.
    /// </summary>
    public class QuaneVelEventActionIdentificationInformationArgs : QuaneVelEventActionBaseArgs
    {
        protected string m_ProtocolId = "";
        protected object m_Information;


        public QuaneVelEventActionIdentificationInformationArgs(string invokeid, string protocolid) : base(invokeid, false, null)
        {
            m_ProtocolId = protocolid;
        }

        public QuaneVelEventActionIdentificationInformationArgs(string invokeid, bool success, System.Exception exception, object information) : base(invokeid, success, exception)
        {
            m_Information = information;
        }

        public string ProtocolId
        {
            get { return m_ProtocolId; }
        }

        public object Information
        {
            get { return m_Information; }
            set { m_Information = value; }
        }
    }
}

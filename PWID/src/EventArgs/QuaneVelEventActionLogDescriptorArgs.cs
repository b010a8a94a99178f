using PWID.Classes;


namespace PWID.EventArgs
{
    /// <summary>
    /// Event data for an action on a log entry; LogDescriptor is null when nothing was stored.
    /// </summary>
    public class QuaneVelEventActionLogDescriptorArgs : QuaneVelEventActionBaseArgs
    {
        protected QuaneVelLogDescriptor m_LogDescriptor;


        public QuaneVelEventActionLogDescriptorArgs(string invokeid, bool success, System.Exception exception, QuaneVelLogDescriptor logdescriptor) : base(invokeid, success, exception)
        {
            m_LogDescriptor = logdescriptor;
        }

        public QuaneVelLogDescriptor LogDescriptor
        {
            get { return m_LogDescriptor; }
        }
    }
}

/*
 * Carries one log descriptor to event handlers. The descriptor is exposed read-only as Log.
 */
using PWID.Classes;


namespace PWID.EventArgs
{
    /// <summary>
    /// Event data carrying one log entry.
    /// </summary>
    public class QuaneVelEventLogDescriptorArgs : QuaneVelEventBaseArgs
    {
        protected QuaneVelLogDescriptor m_Log;


        public QuaneVelEventLogDescriptorArgs(QuaneVelLogDescriptor log)
        {
            m_Log = log;
        }

        public QuaneVelLogDescriptor Log
        {
            get { return m_Log; }
        }
    }
}

/*
 * Carries the result of an action on an error descriptor. The invoke id, success flag and
 * exception go to the base class, and the descriptor is exposed read-only as Error.
 */
using PWID.Classes;


namespace PWID.EventArgs
{
    /// <summary>
    /// Event data for an action on an error descriptor.
    /// </summary>
    public class QuaneVelEventActionErrorDescriptorArgs : QuaneVelEventActionBaseArgs
    {
        protected QuaneVelErrorDescriptor m_Error;


        public QuaneVelEventActionErrorDescriptorArgs(string invokeid, bool success, System.Exception exception, QuaneVelErrorDescriptor errordescriptor) : base(invokeid, success, exception)
        {
            m_Error = errordescriptor;
        }

        public QuaneVelErrorDescriptor Error
        {
            get { return m_Error; }
        }
    }
}

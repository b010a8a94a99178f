/*
 * Result arguments for a project save; they add a safe-copy flag, fixed by the constructor, to the
 * project action result fields.
 */
namespace PWID.EventArgs
{
    public class QuaneVelEventActionProjectSaveArgs : QuaneVelEventActionProjectArgs
    {
        protected bool m_Safecopy;


        public QuaneVelEventActionProjectSaveArgs(string invokeid, bool success, System.Exception exception, string name, bool safecopy) :
            base(invokeid, success, exception, name) =>
            m_Safecopy = safecopy;

        public bool Safecopy
        {
            get { return m_Safecopy; }
        }
    }
}

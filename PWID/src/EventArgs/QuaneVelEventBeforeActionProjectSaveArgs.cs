namespace PWID.EventArgs
{
    /// <summary>
    /// Event data raised before a project save. Safecopy carries the flag passed by the caller.
    /// </summary>
    public class QuaneVelEventBeforeActionProjectSaveArgs : QuaneVelEventBeforeActionProjectArgs
    {
        protected bool m_Safecopy;


        public QuaneVelEventBeforeActionProjectSaveArgs(string invokeid, string name, bool safecopy) : base(invokeid, name)
        {
            m_Safecopy = safecopy;
        }

        public bool Safecopy
        {
            get { return m_Safecopy; }
        }
    }
}

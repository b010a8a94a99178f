using PWID.Enumerations;


namespace PWID.EventArgs
{
    /// <summary>
    /// Event data after a message box was shown, with the answer.
    /// </summary>
    public class QuaneVelEventActionShowMessageBoxArgs : QuaneVelEventActionBaseArgs
    {
        protected QuaneVelEnumMessageReturn m_MsgReturn;


        public QuaneVelEventActionShowMessageBoxArgs(string invokeid, bool success, System.Exception exception, QuaneVelEnumMessageReturn msgreturn) : base(invokeid, success, exception)
        {
            m_MsgReturn = msgreturn;
        }

        public QuaneVelEnumMessageReturn MsgReturn
        {
            get { return m_MsgReturn; }
        }
    }
}

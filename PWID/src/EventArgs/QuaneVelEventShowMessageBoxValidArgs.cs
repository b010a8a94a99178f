using PWID.Enumerations;
using PWID.Interfaces;


namespace PWID.EventArgs
{
    /// <summary>
    /// Raised before a message box is shown. A handler that sets Cancel keeps the box from
    /// being shown; MsgReturn (preset to the default answer) is then the answer.
    /// </summary>
    public class QuaneVelEventShowMessageBoxValidArgs : QuaneVelEventCancelBaseArgs
    {
        protected IQuaneVelDescriptor m_Source;
        protected string m_Message = "";
        protected string m_Title = "";
        protected QuaneVelEnumMessageTypes m_Typ;
        protected QuaneVelEnumMessageReturn m_MsgReturn;


        public QuaneVelEventShowMessageBoxValidArgs(string invokeid, IQuaneVelDescriptor source, string message, string title, QuaneVelEnumMessageTypes typ, QuaneVelEnumMessageReturn msgreturn) : base(invokeid)
        {
            m_Source = source;
            m_Message = message;
            m_Title = title;
            m_Typ = typ;
            m_MsgReturn = msgreturn;
        }

        public IQuaneVelDescriptor Source
        {
            get { return m_Source; }
        }

        public string Message
        {
            get { return m_Message; }
        }

        public string Title
        {
            get { return m_Title; }
        }

        public QuaneVelEnumMessageTypes Typ
        {
            get { return m_Typ; }
        }

        public QuaneVelEnumMessageReturn MsgReturn
        {
            get { return m_MsgReturn; }
            set { m_MsgReturn = value; }
        }
    }
}

using PWID.Enumerations;
using PWID.Interfaces;


namespace PWID.EventArgs
{
    /// <summary>
    /// Event data after a window was shown: what was asked for and the id of the window (empty
    /// when none was shown).
    /// </summary>
    public class QuaneVelEventActionShowWindowArgs : QuaneVelEventActionBaseArgs
    {
        protected IQuaneVelDescriptor m_Source;
        protected QuaneVelEnumUserinterfaceType m_UiTyp;
        protected string m_TypInfo = "";
        protected string m_WindowId = "";


        public QuaneVelEventActionShowWindowArgs(string invokeid, bool success, System.Exception exception, IQuaneVelDescriptor source, QuaneVelEnumUserinterfaceType uityp, string typinfo, string windowid) : base(invokeid, success, exception)
        {
            m_Source = source;
            m_UiTyp = uityp;
            m_TypInfo = typinfo;
            m_WindowId = windowid;
        }

        public IQuaneVelDescriptor Source
        {
            get { return m_Source; }
        }

        public QuaneVelEnumUserinterfaceType UiTyp
        {
            get { return m_UiTyp; }
        }

        public string TypInfo
        {
            get { return m_TypInfo; }
        }

        public string WindowId
        {
            get { return m_WindowId; }
        }
    }
}

using PWID.Interfaces;


namespace PWID.EventArgs
{
    /// <summary>
    /// Event data after a progress window was shown, with the id of the window (empty when none
    /// was shown).
    /// </summary>
    public class QuaneVelEventActionShowProgressWindowArgs : QuaneVelEventActionBaseArgs
    {
        protected IQuaneVelDescriptor m_Source;
        protected string m_Title = "";
        protected string m_WindowId = "";


        public QuaneVelEventActionShowProgressWindowArgs(string invokeid, bool success, System.Exception exception, IQuaneVelDescriptor source, string title, string windowid) : base(invokeid, success, exception)
        {
            m_Source = source;
            m_Title = title;
            m_WindowId = windowid;
        }

        public IQuaneVelDescriptor Source
        {
            get { return m_Source; }
        }

        public string Title
        {
            get { return m_Title; }
        }

        public string WindowId
        {
            get { return m_WindowId; }
        }
    }
}

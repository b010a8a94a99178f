using PWID.Interfaces;


namespace PWID.EventArgs
{
    /// <summary>
    /// Raised before a progress window is shown. Handlers set Cancel to keep it from being shown.
    /// </summary>
    public class QuaneVelEventShowProgressWindowValidArgs : QuaneVelEventCancelBaseArgs
    {
        protected IQuaneVelDescriptor m_Source;
        protected string m_Title = "";


        public QuaneVelEventShowProgressWindowValidArgs(string invokeid, IQuaneVelDescriptor source, string title) : base(invokeid)
        {
            m_Source = source;
            m_Title = title;
        }

        public IQuaneVelDescriptor Source
        {
            get { return m_Source; }
        }

        public string Title
        {
            get { return m_Title; }
        }
    }
}

using PWID.Interfaces;


namespace PWID.EventArgs
{
    /// <summary>
    /// Event data naming a window that was loaded or unloaded, with the invoke id of the action
    /// that showed it (empty when there is none).
    /// </summary>
    public class QuaneVelEventWindowArgs : QuaneVelEventBaseArgs
    {
        protected string m_InvokeId = "";
        protected IQuaneVelWindow m_Window;


        public QuaneVelEventWindowArgs(string invokeid, IQuaneVelWindow window)
        {
            m_InvokeId = invokeid;
            m_Window = window;
        }

        public string InvokeId
        {
            get { return m_InvokeId; }
        }

        public IQuaneVelWindow Window
        {
            get { return m_Window; }
        }
    }
}

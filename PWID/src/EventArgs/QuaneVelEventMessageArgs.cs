namespace PWID.EventArgs
{
    /// <summary>
    /// Carries a message text from a running job.
    /// </summary>
    public class QuaneVelEventMessageArgs : QuaneVelEventBaseArgs
    {
        protected string m_Message = "";


        public QuaneVelEventMessageArgs(string message)
        {
            m_Message = message;
        }

        public string Message
        {
            get { return m_Message; }
        }
    }
}

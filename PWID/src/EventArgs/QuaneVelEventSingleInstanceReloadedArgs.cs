namespace PWID.EventArgs
{
    /// <summary>
    /// Raised when a second start of the program handed its command line to the running
    /// instance.
    /// </summary>
    public class QuaneVelEventSingleInstanceReloadedArgs : QuaneVelEventBaseArgs
    {
        protected string m_CommandLine = "";


        public QuaneVelEventSingleInstanceReloadedArgs(string commandline)
        {
            m_CommandLine = commandline;
        }

        public string CommandLine
        {
            get { return m_CommandLine; }
        }
    }
}

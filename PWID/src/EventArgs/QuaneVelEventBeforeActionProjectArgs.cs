namespace PWID.EventArgs
{
    /// <summary>
    /// Event data raised before a project action, naming the project involved.
    /// </summary>
    public class QuaneVelEventBeforeActionProjectArgs : QuaneVelEventBeforeActionBaseArgs
    {
        protected string m_Name = "";


        public QuaneVelEventBeforeActionProjectArgs(string invokeid, string name) : base(invokeid)
        {
            m_Name = name;
        }

        public string Name
        {
            get { return m_Name; }
        }
    }
}

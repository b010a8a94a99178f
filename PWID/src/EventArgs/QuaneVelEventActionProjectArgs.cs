/*
 * Result arguments for a project action; they add the project's name to the base invoke id,
 * success flag and exception.
 */
using System;


namespace PWID.EventArgs
{
    public class QuaneVelEventActionProjectArgs : QuaneVelEventActionBaseArgs
    {
        protected string m_Name = "";


        public QuaneVelEventActionProjectArgs(string invokeid, bool success, Exception exception, string name) :
            base(invokeid, success, exception) =>
            m_Name = name;

        public string Name
        {
            get { return m_Name; }
        }
    }
}

/*
 * Name/value pair produced by the command-line parser; both are set once in the constructor and
 * only read afterwards.
 */
namespace QuaneVel.Classes
{
    public class clsCmdLineEntry
    {
        private string m_Name = "";
        private string m_Value = "";

        public clsCmdLineEntry(string name, string value)
        {
            m_Name = name;
            m_Value = value;
        }

        public string Name
        {
            get { return m_Name; }
        }

        public string Value
        {
            get { return m_Value; }
        }
    }
}

/*
 * Holds an error message and an optional description. DisplayText joins them with a line break,
 * e.g. "Load failed" and "File missing" give two lines; an empty description leaves just the
 * message.
 */
namespace PWDCWPF.Classes.Data
{
    public class clsErrorItem
    {
        private string m_ErrorText = "";
        private string m_ErrorDesc = "";

        internal clsErrorItem(string errortext, string errordesc)
        {
            m_ErrorText = errortext;
            m_ErrorDesc = errordesc;
        }

        public string ErrorText => m_ErrorText;
        public string ErrorDesc => m_ErrorDesc;

        public string DisplayText
        {
            get
            {
                string txt = m_ErrorText;
                if (!string.IsNullOrEmpty(m_ErrorDesc))
                {
                    txt += "\n" + m_ErrorDesc;
                }
                return txt;
            }
        }
    }
}

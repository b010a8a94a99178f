/*
 * Read-only record pairing display text with an integer Id and an optional tag, used as a ComboBox
 * entry.
 */
namespace IxmeLix5
{
    public class clsDataItem
    {
        private string m_Text;
        private int m_Id;

        private object m_Tag;

        /// <summary>
        /// ComboBox shows items through ToString, so the entry displays its Text.
        /// </summary>
        public override string ToString()
        {
            return m_Text;
        }

        public string Text
        {
            get
            {
                return m_Text;
            }
        }

        public int Id
        {
            get
            {
                return m_Id;
            }
        }

        public object Tag
        {
            get
            {
                return m_Tag;
            }
        }

        public clsDataItem(string text, int id, object tag = null)
        {
            m_Text = text;
            m_Id = id;
            m_Tag = tag;
        }
    }

}

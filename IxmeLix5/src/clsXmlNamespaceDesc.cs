/*
 * Immutable pair of prefix and namespace URL that clsXml registers with its XmlNamespaceManager
 * and compares by URL against root declarations.
 */
namespace IxmeLix5
{
    public class clsXmlNamespaceDesc
    {
        private string m_NamespaceUrl;
        private string m_Prefix;

        public clsXmlNamespaceDesc(string prefix, string namespaceurl)
        {
            m_NamespaceUrl = namespaceurl;
            m_Prefix = prefix;
        }

        public string NamespaceUrl
        {
            get
            {
                return m_NamespaceUrl;
            }
        }


        public string Prefix
        {
            get
            {
                return m_Prefix;
            }
        }
    }
}

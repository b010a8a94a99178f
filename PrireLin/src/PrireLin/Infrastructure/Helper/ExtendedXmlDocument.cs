using System.IO;
using System.Xml;

namespace PrireLin.Infrastructure.Helper
{
    /// <summary>
    /// An XML document that brings its own namespace manager: the namespace of the root element is
    /// registered under the prefix "default", and every prefix declared on the root element under
    /// its own name, so XPath queries can use them directly.
    /// </summary>
    public class ExtendedXmlDocument : XmlDocument
    {
        private XmlNamespaceManager _namespaceManager;

        public ExtendedXmlDocument(Stream stream)
        {
            Load(stream);
            buildNamespaceManager();
        }

        public ExtendedXmlDocument(string fileName)
        {
            Load(fileName);
            buildNamespaceManager();
        }

        public XmlNamespaceManager NamespaceManager
        {
            get { return _namespaceManager; }
        }

        public new XmlNode SelectSingleNode(string xpath)
        {
            return SelectSingleNode(xpath, _namespaceManager);
        }

        public new XmlNodeList SelectNodes(string xpath)
        {
            return SelectNodes(xpath, _namespaceManager);
        }

        private void buildNamespaceManager()
        {
            _namespaceManager = new XmlNamespaceManager(NameTable);
            XmlElement root = DocumentElement;
            if (root == null)
                return;
            _namespaceManager.AddNamespace("default", root.NamespaceURI);
            foreach (XmlAttribute attribute in root.Attributes)
                if (attribute.Prefix == "xmlns")
                    _namespaceManager.AddNamespace(attribute.LocalName, attribute.Value);
        }
    }
}

using System.IO;
using System.Text;
using System.Xml;

namespace PrireLin.Infrastructure.Helper
{
    /// <summary>
    /// Writes XML documents indented, one element a line (for log entries and debug files).
    /// </summary>
    public static class XmlDocumentFormatter
    {
        /// <summary>
        /// The document as indented text; null for no document.
        /// </summary>
        public static string Format(XmlDocument document)
        {
            if (document == null)
                return null;
            StringBuilder text = new StringBuilder();
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Indent = true;
            settings.OmitXmlDeclaration = document.FirstChild == null || document.FirstChild.NodeType != XmlNodeType.XmlDeclaration;
            using (XmlWriter writer = XmlWriter.Create(new StringWriter(text), settings))
                document.Save(writer);
            return text.ToString();
        }

        /// <summary>
        /// Saves the document indented to the file.
        /// </summary>
        public static void SaveToFileFormatted(XmlDocument document, string fileName)
        {
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Indent = true;
            using (XmlWriter writer = XmlWriter.Create(fileName, settings))
                document.Save(writer);
        }
    }
}

/*
 * Builds an empty FDT protocols XmlDocument: an XML 1.0 declaration and an FDT root element in the
 * DTM protocols schema namespace, which also declares the fdt prefix for the FDT data types
 * schema.
 */
using System.Xml;

namespace PrireLin.Services.Extensions.Fdt.Helper
{
    public static class DtmProtocols
    {
        public static XmlDocument CreateDocument()
        {
            var xmlDoc = new XmlDocument();
            xmlDoc.AppendChild(xmlDoc.CreateXmlDeclaration("1.0", "", ""));
            var root = xmlDoc.CreateElement("FDT", "x-schema:DTMProtocolsSchema.xml");
            xmlDoc.AppendChild(root);

            var attr = xmlDoc.CreateAttribute("xmlns:fdt");
            attr.Value = "x-schema:FDTDataTypesSchema.xml";
            root.Attributes.Append(attr);
            return xmlDoc;

        }
    }
}

/*
 * Builds the shared opening of a documentation XML document: a declaration, an FDT root element
 * that declares the fdt and dtmi namespace prefixes and carries a title, and a VersionInformation
 * child describing the module. Callers get the document back and append their own content under
 * the root.
 */
using System.Linq;
using System.Xml;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Infrastructure.Logging;

namespace PrireLin.Frameworks.FdtParametersAdapter.FdtPrint
{
    internal class FdtDocumentation
    {
        /// <summary>
        /// Private so the class cannot be instantiated; it only offers the static factory method.
        /// </summary>
        private FdtDocumentation() { }
        public static XmlDocument CreateBaseDocument(string title, string name, string vendor, string version, string date, string description)
        {
            XmlDocument doc = new XmlDocument();

            //<?xml version="1.0" encoding="utf-8" ?>
            doc.AppendChild(doc.CreateXmlDeclaration("1.0", "", ""));
            //<FDT title="FF-v010001 PST Documentation">
            XmlElement fdtNode = doc.CreateElement("FDT", "x-schema:DTMDocumentationSchema.xml");
            doc.AppendChild(fdtNode);
            // The namespace declarations are added as ordinary xmlns attributes so the fdt and
            // dtmi prefixes are declared on the root for every element appended later.
            XmlAttribute namespaceAttribute = doc.CreateAttribute("xmlns:fdt");
            namespaceAttribute.Value = "x-schema:FDTDataTypesSchema.xml";
            fdtNode.Attributes.Append(namespaceAttribute);
            namespaceAttribute = doc.CreateAttribute("xmlns:dtmi");
            namespaceAttribute.Value = "x-schema:DTMInformationSchema.xml";
            fdtNode.Attributes.Append(namespaceAttribute);
            fdtNode.SetAttribute("title", title);

            // Uses the same namespace URI that the xmlns:fdt attribute declares, so the element
            // serializes as fdt:VersionInformation.
            XmlElement versionInfoNode = doc.CreateElement("fdt", "VersionInformation", "x-schema:FDTDataTypesSchema.xml");
            versionInfoNode.SetAttribute("name", name);
            versionInfoNode.SetAttribute("vendor", vendor);
            versionInfoNode.SetAttribute("version", version);
            versionInfoNode.SetAttribute("date", date);
            // The description argument is stored under the attribute name "descriptor".
            versionInfoNode.SetAttribute("descriptor", description);
            fdtNode.AppendChild(versionInfoNode);

            return doc;
        }
    }
}

using System;
using System.Collections.Generic;
using System.Xml;
namespace PrireLin.Services.Extensions.Fdt.Helper
{
    /// <summary>
    /// Contains the helper functions to create a XMLDocument according to 
    /// the DTMInformationSchema.xml.
    /// </summary>
    public static class DtmInformation
    {
        /// <summary>
        /// Creates the basic XMLDocument to represent a DtmInformation.
        /// </summary>
        /// <returns>
        /// A XMLDocument object containing the basic structure according 
        /// to the DtmInformation xml schema. 
        /// </returns>
        public static XmlDocument CreateBaseDocument()
        {
            XmlDocument xmlDocument = new XmlDocument();
            // Empty encoding and standalone values leave those pseudo-attributes out of the
            // declaration.
            xmlDocument.AppendChild(xmlDocument.CreateXmlDeclaration("1.0", string.Empty, string.Empty));
            XmlElement xmlFDTElement = xmlDocument.CreateElement("FDT", "x-schema:DTMInformationSchema.xml");
            xmlDocument.AppendChild(xmlFDTElement);
            // Declares the fdt prefix on the root element so that child elements in the data types
            // namespace, such as VersionInformation, can use it.
            XmlAttribute attrFDTNamespace = xmlDocument.CreateAttribute("xmlns:fdt");
            attrFDTNamespace.Value = "x-schema:FDTDataTypesSchema.xml";
            xmlFDTElement.Attributes.Append(attrFDTNamespace);
            return xmlDocument;
        }
        /// <summary>
        /// Appends all DtmInformation details to the used XMLDocument.
        /// </summary>
        /// <param name="doc">
        /// The XMLDocument where the application is done.
        /// </param>
        /// <param name="fdtVersion">
        /// The version of the DTM according to the FDT specification.
        /// </param>
        /// <param name="dtmName">
        /// The name of the DTM.
        /// </param>
        /// <param name="dtmVendor">
        /// The vendor of the DTM.
        /// </param>
        /// <param name="dtmVersion">
        /// The version of the DTM.
        /// </param>
        /// <param name="dtmDate">
        /// The date of the DTM release.
        /// </param>
        /// <param name="dtmSchemaPathsList">
        /// Optional: A list of all dtm schema paths. The key value within one list entry represents the bus category
        /// and the value within one list entry the corresponding schema path.
        /// </param>
        /// <returns>
        /// The XMLElement to append all devices.
        /// </returns> 
        public static XmlElement AppendDtmInfo(XmlDocument doc, FdtVersion fdtVersion, string dtmName, string dtmVendor, string dtmVersion, 
            DateTime dtmDate, IDictionary<string, string> dtmSchemaPathsList = null)
        {
            XmlElement dtmInformationElement = doc.CreateElement("DtmInfo", "x-schema:DTMInformationSchema.xml");
            // Requires a document from CreateBaseDocument or one with a root element already
            // present; DocumentElement is null on an empty document and this line throws.
            doc.DocumentElement.AppendChild(dtmInformationElement);
            XmlElement fdtVersionElement = doc.CreateElement("FDTVersion", "x-schema:DTMInformationSchema.xml");
            dtmInformationElement.AppendChild(fdtVersionElement);
            fdtVersionElement.SetAttribute("major", "1");
            fdtVersionElement.SetAttribute("minor", "2");
            // Only Fdt121 gets release and build; every other version is written as plain 1.2 with
            // major and minor only.
            if (fdtVersion == FdtVersion.Fdt121)
            {
                fdtVersionElement.SetAttribute("release", "1");
                fdtVersionElement.SetAttribute("build", "1");
            }
            XmlElement dtmVersionInformation = doc.CreateElement("fdt", "VersionInformation", "x-schema:FDTDataTypesSchema.xml");
            dtmInformationElement.AppendChild(dtmVersionInformation);
            dtmVersionInformation.SetAttribute("name", dtmName);
            dtmVersionInformation.SetAttribute("vendor", dtmVendor);
            dtmVersionInformation.SetAttribute("version", dtmVersion);
            // Only the date part is written, formatted as year-month-day, so the time of day in
            // dtmDate is dropped.
            dtmVersionInformation.SetAttribute("date", dtmDate.ToString("yyyy-MM-dd"));
            // A null dictionary omits DtmSchemaPaths entirely, while an empty one still writes an
            // empty DtmSchemaPaths element.
            if (dtmSchemaPathsList != null)
            {
                var ptdmSchemaPaths = doc.CreateElement("DtmSchemaPaths", "x-schema:DTMInformationSchema.xml");
                dtmInformationElement.AppendChild(ptdmSchemaPaths);
                foreach (var pairs in dtmSchemaPathsList)
                {
                    var ptdmSchemaPath = doc.CreateElement("DtmSchemaPath", "x-schema:DTMInformationSchema.xml");
                    ptdmSchemaPaths.AppendChild(ptdmSchemaPath);
                    // Unlike the other attributes, busCategory and path are qualified with the
                    // data types namespace, so they serialize with the fdt prefix declared on the
                    // root element.
                    ptdmSchemaPath.SetAttribute("busCategory", "x-schema:FDTDataTypesSchema.xml", pairs.Key);
                    ptdmSchemaPath.SetAttribute("path", "x-schema:FDTDataTypesSchema.xml", pairs.Value);
                }
            }
            // DtmDeviceTypes is appended last so that it follows the version and schema path
            // elements in document order; callers add device types to the returned element.
            XmlElement dtmDeviceTypes = doc.CreateElement("DtmDeviceTypes", "x-schema:DTMInformationSchema.xml");
            dtmInformationElement.AppendChild(dtmDeviceTypes);
            return dtmDeviceTypes;
        }
    }
}

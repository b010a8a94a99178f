/*
 * Builds the DTM's XML information document from values fixed at construction. GetInformationXml
 * opens an indented writer over a string, writes the FDT root with its namespace prefixes and
 * hands the writer to AddXml. AddXml writes DtmInfo: the FDT version, the DTM's version and access
 * flags, any schema paths, and then each device type's own element. Schema paths come from derived
 * classes through AddSchemaPath and appear only if added before GetInformationXml runs. The
 * language list serves only IsLanguageSupported, and GetDeviceType looks up a device type by name.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace PWFdt12BaseDtm.Classes.Fdt12
{
    /// <summary>
    /// PWDtmInformationBase
    /// </summary>
    public class PWDtmInformationBase : PWDtmXmlBase
    {
        /// <summary>
        /// PWDtmInformationBase
        /// </summary>
        public PWDtmInformationBase(string dtmname, string dtmvendor, string dtmversion, DateTime dtmversiondate, enumDtmAccess dtmaccess, PWDtmDeviceType[] devicetypelist, Int32 defaultlanguageid = 1033, params Int32[] additionallanguigelist)
        {
            DtmName = dtmname;
            DtmVendor = dtmvendor;
            DtmVersion = dtmversion;
            DtmVersionDate = dtmversiondate;
            DtmAccess = dtmaccess;
            DeviceTypeList = devicetypelist;
            DefaultLanguageId = defaultlanguageid;

            // The default id goes in first and the additional ids follow in the order given.
            // Duplicates are kept, which does not change the result of IsLanguageSupported.
            m_SupportedLanguageList.Add(defaultlanguageid);
            // A params array is empty when no extra ids are passed, so this test matters only when
            // a caller passes null explicitly.
            if (additionallanguigelist != null)
            {
                m_SupportedLanguageList.AddRange(additionallanguigelist);
            }
        }
        /// <summary>
        /// Maps a protocol id to a schema path. Each entry becomes one DtmSchemaPath element, with
        /// the key as busCategory and the value as path.
        /// </summary>
        Dictionary<string, string> m_SchemaPathList = new Dictionary<string, string>();

        List<Int32> m_SupportedLanguageList = new List<Int32>();

        public PWDtmDeviceType[] DeviceTypeList { get; private set; }

        public enumDtmAccess DtmAccess { get; private set; }

        public string DtmName { get; private set; }

        public string DtmVendor { get; private set; }

        public string DtmVersion { get; private set; }

        public DateTime DtmVersionDate { get; private set; }

        /// <summary>
        /// This default is replaced by the constructor argument, so it only holds in a derived
        /// class that resets it.
        /// </summary>
        public int DefaultLanguageId { get; protected set; } = 1033;

        /// <summary>
        /// This value and FdtMinorVersion are written as the major and minor attributes of
        /// FDTVersion. Protected setters let a derived class change them before the XML is built.
        /// </summary>
        public String FdtMajorVersion { get; protected set; } = "1";

        public String FdtMinorVersion { get; protected set; } = "2";

        protected void AddSchemaPath(String protocolid, String path)
        {
            // Setting a path for the same protocol id again replaces the earlier one instead of
            // adding a second entry.
            m_SchemaPathList[protocolid] = path;
        }

        public override void AddXml(XmlWriter xw)
        {
            // DtmInfo and the other elements here are written without a namespace argument. They
            // therefore take no prefix and fall under the root's default namespace, unlike
            // VersionInformation, which is written in the data-types namespace.
            xw.WriteStartElement("DtmInfo");

            xw.WriteStartElement("FDTVersion");
            xw.WriteAttributeString("major", FdtMajorVersion);
            xw.WriteAttributeString("minor", FdtMinorVersion);
            xw.WriteEndElement();

            xw.WriteStartElement("VersionInformation", CXMLDATATYPES);
            xw.WriteAttributeString("name", DtmName);
            xw.WriteAttributeString("vendor", DtmVendor);
            xw.WriteAttributeString("version", DtmVersion);
            xw.WriteAttributeString("date", DtmVersionDate.ToString("yyyy-MM-dd"));
            // This uses the same flag test as the device types: Read and Write each map to 1 when
            // set and to 0 otherwise.
            if ((DtmAccess & enumDtmAccess.Read) == enumDtmAccess.Read)
            {
                xw.WriteAttributeString("readAccess", "1");
            }
            else
            {
                xw.WriteAttributeString("readAccess", "0");
            }
            if ((DtmAccess & enumDtmAccess.Write) == enumDtmAccess.Write)
            {
                xw.WriteAttributeString("writeAccess", "1");
            }
            else
            {
                xw.WriteAttributeString("writeAccess", "0");
            }
            xw.WriteEndElement();

            // The DtmSchemaPaths element is written only when at least one path has been added.
            if (m_SchemaPathList.Count > 0)
            {
                xw.WriteStartElement("DtmSchemaPaths");
                foreach (var item in m_SchemaPathList)
                {
                    xw.WriteStartElement("DtmSchemaPath");
                    xw.WriteAttributeString("busCategory", CXMLDATATYPES, item.Key);
                    xw.WriteAttributeString("path", CXMLDATATYPES, item.Value);
                    xw.WriteEndElement();
                }
                xw.WriteEndElement();
            }

            xw.WriteStartElement("DtmDeviceTypes");
            // Each device type goes through its one-argument AddXml, so all of its bus categories
            // are written.
            foreach (PWDtmDeviceType devicetype in DeviceTypeList)
            {
                devicetype.AddXml(xw);
            }
            xw.WriteEndElement();

            xw.WriteEndElement();
        }

        public PWDtmDeviceType GetDeviceType(string devicename)
        {
            PWDtmDeviceType devicetype = null;
            foreach (PWDtmDeviceType item in DeviceTypeList)
            {
                // Names are compared with ordinal, case-sensitive equality, and the first match
                // wins when names repeat.
                if (item.DeviceName == devicename)
                {
                    devicetype = item;
                    break;
                }
            }
            // An unknown name falls back to the first device type; an empty list throws
            // IndexOutOfRangeException here.
            if (devicetype == null)
            {
                devicetype = DeviceTypeList[0];
            }
            return devicetype;
        }

        public virtual string GetInformationXml()
        {
            string xml = "";
            // Create the XmlWriterSettings.
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Indent = true;
            // Document conformance makes the writer require exactly one root element, which is the
            // FDT element written below.
            settings.ConformanceLevel = ConformanceLevel.Document;

            using (StringWriter sw = new StringWriter())
            {
                using (XmlWriter xw = XmlWriter.Create(sw, settings))
                {
                    xw.WriteStartElement("FDT", CXMLINFORMATION);
                    // Declares the fdt and fdtappid prefixes on the root so all nested elements
                    // can use them.
                    xw.WriteAttributeString("fdt", "http://www.w3.org/2000/xmlns/", CXMLDATATYPES);
                    xw.WriteAttributeString("fdtappid", "http://www.w3.org/2000/xmlns/", CXMLAPPLICATION);
                    AddXml(xw);
                    xw.WriteEndElement();
                }

                // The string is read only after the XmlWriter has been disposed, because disposing
                // flushes its buffered output into the StringWriter. Reading it inside the inner
                // block could miss the closing tags.
                xml = sw.ToString();
            }
            return xml;
        }

        public virtual bool IsLanguageSupported(Int32 languageid)
        {
            // This is a linear search over the list, and only ids passed to the constructor return
            // true.
            return m_SupportedLanguageList.Contains(languageid);
        }
    }
}

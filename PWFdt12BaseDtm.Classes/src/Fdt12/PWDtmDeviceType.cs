/*
 * Holds one device type's identity, version, access flags, language ids and bus categories, all
 * fixed by the constructor, and writes them as a DtmDeviceType XML element. The one-argument
 * AddXml passes a false flag to the two-argument version, so every bus category is written. With
 * the flag set, the two-argument version writes only Required categories. Attributes are written
 * first, then the VersionInformation, SupportedLanguages and BusCategories children in that order,
 * and each bus category writes its own XML.
 */
using System;
using System.Xml;

namespace PWFdt12BaseDtm.Classes.Fdt12
{
    /// <summary>
    /// Describes one device type the DTM supports: identity, version, access rights, languages and
    /// bus categories.
    /// </summary>
    public class PWDtmDeviceType : PWDtmXmlBase
    {
        /// <summary>
        /// Every argument is stored as given without checks, and the bus category array is kept by
        /// reference. When no extra ids are passed, languageidlist is an empty array rather than
        /// null.
        /// </summary>
        public PWDtmDeviceType(string devicename, string devicevendor, string devicemanufacturerid, string devicetypeid, string devicesubdevicetype, string version, DateTime versiondate, enumDtmAccess access, PWDtmBusCategory[] buscategorylist, int languageid = 1033, params int[] languageidlist)
        {
            DeviceName = devicename;
            DeviceVendor = devicevendor;
            DeviceManufacturerId = devicemanufacturerid;
            DeviceTypeId = devicetypeid;
            DeviceSubDeviceType = devicesubdevicetype;
            Access = access;
            Version = version;
            VersionDate = versiondate;
            BuscategoryList = buscategorylist;

            if (languageidlist != null)
            {
                // The first language id is always present and comes first; the extra ones follow
                // in the order given, e.g. (1033, 1031, 1036) gives [1033, 1031, 1036].
                this.SupportedLanguageList = new Int32[1 + languageidlist.Length];
            }
            else
            {
                // With a null extra list, only languageid is stored, so SupportedLanguageList
                // always has at least one element.
                this.SupportedLanguageList = new Int32[1];
            }

            this.SupportedLanguageList[0] = languageid;
            // The null test in the condition lets the loop run zero times for a null extra list.
            // Writing to i + 1 leaves slot 0 holding languageid.
            for (int i=0; languageidlist != null && i < languageidlist.Length; i++)
            {
                this.SupportedLanguageList[i + 1] = languageidlist[i];
            }
        }

        public enumDtmAccess Access { get; private set; }

        public PWDtmBusCategory[] BuscategoryList { get; private set; }

        public string DeviceManufacturerId { get; private set; }

        public string DeviceName { get; private set; }

        public string DeviceSubDeviceType { get; private set; }

        public String DeviceTypeId { get; private set; }

        public string DeviceVendor { get; private set; }

        public Int32[] SupportedLanguageList { get; private set; }

        public string Version { get; private set; }

        public DateTime VersionDate { get; private set; }

        public override void AddXml(XmlWriter xw)
        {
            AddXml(xw, false);
        }

        public void AddXml(XmlWriter xw, bool parameterflag)
        {
            xw.WriteStartElement("DtmDeviceType", CXMLDATATYPES);
            // Access is tested as bit flags, and each attribute is 1 only when its flag is set.
            // For example, Read and Write together give readAccess 1 and writeAccess 1, while Read
            // alone gives writeAccess 0.
            if ((Access & enumDtmAccess.Read) == enumDtmAccess.Read)
            {
                xw.WriteAttributeString("readAccess", "1");
            }
            else
            {
                xw.WriteAttributeString("readAccess", "0");
            }
            if ((Access & enumDtmAccess.Write) == enumDtmAccess.Write)
            {
                xw.WriteAttributeString("writeAccess", "1");
            }
            else
            {
                xw.WriteAttributeString("writeAccess", "0");
            }
            // The identifier attributes are written only when set; null or empty values are left
            // out.
            if (!String.IsNullOrEmpty(this.DeviceManufacturerId))
            {
                xw.WriteAttributeString("manufacturerId", this.DeviceManufacturerId);
            }
            if (!String.IsNullOrEmpty(this.DeviceTypeId))
            {
                xw.WriteAttributeString("deviceTypeId", this.DeviceTypeId);
            }
            if (!String.IsNullOrEmpty(this.DeviceSubDeviceType))
            {
                xw.WriteAttributeString("subDeviceType", this.DeviceSubDeviceType);
            }
            xw.WriteStartElement("VersionInformation", CXMLDATATYPES);
            xw.WriteAttributeString("name", this.DeviceName);
            xw.WriteAttributeString("vendor", this.DeviceVendor);
            xw.WriteAttributeString("version", this.Version);
            // The date is written as a four-digit year, month and day separated by hyphens, and
            // the time of day is dropped.
            xw.WriteAttributeString("date", this.VersionDate.ToString("yyyy-MM-dd"));
            xw.WriteEndElement();

            xw.WriteStartElement("SupportedLanguages", CXMLDATATYPES);
            // One LanguageId child is written per entry, in list order, so the constructor's first
            // id always comes first.
            foreach (Int32 languageid in SupportedLanguageList)
            {
                xw.WriteStartElement("LanguageId", CXMLDATATYPES);
                xw.WriteAttributeString("languageId", languageid.ToString());
                xw.WriteEndElement();
            }
            xw.WriteEndElement();

            xw.WriteStartElement("BusCategories", CXMLDATATYPES);
            foreach (PWDtmBusCategory buscategory in this.BuscategoryList)
            {
                bool write = true;
                // With parameterflag set only Required bus categories are written; otherwise every
                // category is.
                if (parameterflag)
                {
                    // The test passes whenever the Required bit is set, whatever other bits
                    // CommunicationType carries.
                    write = (buscategory.CommunicationType & enumDtmCommunicationType.Required) == enumDtmCommunicationType.Required;
                }
                if (write)
                {
                    buscategory.AddXml(xw);
                }
            }
            xw.WriteEndElement();
            // This closes DtmDeviceType itself; the end just before it closes BusCategories.
            xw.WriteEndElement();
        }
    }
}

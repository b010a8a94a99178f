/*
 * Maps the DeviceType part of the catalog and its nested container elements onto classes. Each
 * List property carries XmlElement, so the repeated child elements sit directly inside their
 * container element. For example, a ListOfSupportedDeviceRevisions holding two DeviceRevision
 * elements yields a DeviceRevisions list with two items. The small list classes exist only to
 * model those container elements.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace IxmeLix.FDI.Classes.FDIPackage
{
    public class clsFDIPackageDeviceType
    {
        /// <summary>
        /// Name is a nested element whose value child holds the text, so reading the plain name
        /// needs Name.Value.
        /// </summary>
        [XmlElement("Name")]
        public clsFDIPackageLocalizedName Name { get; set; }

        [XmlElement("ClassificationId")]
        public string ClassificationId { get; set; }

        [XmlElement("ListOfInterfaces")]
        public clsFDIPackageInterfaceList ListOfInterfaces { get; set; }

        [XmlElement("Edd")]
        public string Edd { get; set; }

        [XmlElement("ListOfSupportedDeviceRevisions")]
        public clsFDIPackageDeviceRevisionList ListOfSupportedDeviceRevisions { get; set; }
    }

    /// <summary>
    /// One Interface entry. Its communication profiles and support files are kept as plain strings
    /// inside their container lists.
    /// </summary>
    public class clsFDIPackageDeviceInterface
    {
        [XmlElement("ListOfCommunicationProfiles")]
        public clsFDIPackageCommunicationProfileList ListOfCommunicationProfiles { get; set; }

        [XmlElement("Version")]
        public string Version { get; set; }

        [XmlElement("Manufacturer")]
        public string Manufacturer { get; set; }

        [XmlElement("DeviceModel")]
        public string DeviceModel { get; set; }

        [XmlElement("CommunicationRole")]
        public string CommunicationRole { get; set; }

        [XmlElement("ListOfCommunicationProfileSupportFiles")]
        public clsFDIPackageCommunicationProfileSupportFileList ListOfCommunicationProfileSupportFiles { get; set; }
    }

    public class clsFDIPackageCommunicationProfileList
    {
        [XmlElement("CommunicationProfile")]
        public List<string> CommunicationProfiles { get; set; }
    }

    public class clsFDIPackageCommunicationProfileSupportFileList
    {
        [XmlElement("CommunicationProfileSupportFile")]
        public List<string> CommunicationProfileSupportFiles { get; set; }
    }

    public class clsFDIPackageDeviceRevisionList
    {
        [XmlElement("DeviceRevision")]
        public List<string> DeviceRevisions { get; set; }
    }
}

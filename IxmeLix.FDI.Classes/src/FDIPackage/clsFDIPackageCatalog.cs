/*
 * Maps an FDI package catalog XML document onto objects through XmlSerializer, with factory
 * methods that read it from a file path, a string or a stream. The root Catalog element is in the
 * package namespace, while its child elements are mapped with an empty namespace, so they are
 * matched unqualified.
 */
using System.IO;
using System.Xml.Serialization;

namespace IxmeLix.FDI.Classes.FDIPackage
{
    [XmlRoot("Catalog", Namespace = clsFDIPackageCatalog.CDEFAULTNAMESPACE)]  //for catalog.xml
    public class clsFDIPackageCatalog
    {
        public const string CDEFAULTNAMESPACE = @"http://fdi-cooperation.com/2010/package";

        /// <summary>
        /// The file is opened with a StreamReader that is disposed after deserializing. A missing
        /// file or malformed XML throws; it does not return null.
        /// </summary>
        public static clsFDIPackageCatalog FactoryDeserializeCatalog(string xmlfilepath)
        {
            XmlSerializer deserializer = new XmlSerializer(typeof(clsFDIPackageCatalog), CDEFAULTNAMESPACE);
            using (StreamReader reader = new StreamReader(xmlfilepath))
            {
                return (clsFDIPackageCatalog)deserializer.Deserialize(reader);
            }
        }

        public static clsFDIPackageCatalog FactoryDeserializeCatalogFromString(string xmlContent)
        {
            XmlSerializer deserializer = new XmlSerializer(typeof(clsFDIPackageCatalog));
            using (StringReader reader = new StringReader(xmlContent))
            {
                return (clsFDIPackageCatalog)deserializer.Deserialize(reader);
            }
        }

        /// <summary>
        /// The stream is not disposed here and stays owned by the caller, as in
        /// clsFDIPackageHelper, which disposes the zip entry reader itself.
        /// </summary>
        public static clsFDIPackageCatalog FactoryDeserializeCatalog(Stream stream)
        {
            XmlSerializer deserializer = new XmlSerializer(typeof(clsFDIPackageCatalog), CDEFAULTNAMESPACE);
            return (clsFDIPackageCatalog)deserializer.Deserialize(stream);
        }

        [XmlElement("PackageId", Namespace = "")]
        public string PackageId { get; set; }

        [XmlElement("PackageType", Namespace = "")]
        public string PackageType { get; set; }

        [XmlElement("Version", Namespace = "")]
        public string Version { get; set; }

        [XmlElement("FdiVersionSupported", Namespace = "")]
        public string FdiVersionSupported { get; set; }

        [XmlElement("ManufacturerName", Namespace = "")]
        public string ManufacturerName { get; set; }

        [XmlElement("ListOfDeviceTypes", Namespace = "")]
        public clsFDIPackageDeviceTypeList ListOfDeviceTypes { get; set; }
    }
}

/*
 * Wraps the catalog's ListOfDeviceTypes element and collects each repeated DeviceType child into
 * one list.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace IxmeLix.FDI.Classes.FDIPackage
{
    public class clsFDIPackageDeviceTypeList
    {
        [XmlElement("DeviceType")]
        public List<clsFDIPackageDeviceType> DeviceTypes { get; set; }
    }
}

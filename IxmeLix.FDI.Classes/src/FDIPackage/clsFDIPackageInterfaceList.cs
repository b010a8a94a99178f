/*
 * Wraps ListOfInterfaces and gathers each Interface child element into the Interfaces list.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace IxmeLix.FDI.Classes.FDIPackage
{
    public class clsFDIPackageInterfaceList
    {
        [XmlElement("Interface")]
        public List<clsFDIPackageDeviceInterface> Interfaces { get; set; }
    }
}

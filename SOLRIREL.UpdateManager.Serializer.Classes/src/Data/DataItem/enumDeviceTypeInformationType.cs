/*
 * Device type information formats; an empty XML value maps to UNKNOWN, the others to FDT-prefixed
 * strings.
 */
using System.Xml.Serialization;

namespace SOLRIREL.UpdateManager.Serializer.Classes.Data.DataItem
{
    public enum enumDeviceTypeInformationType
    {
        [XmlEnum("")]
        UNKNOWN,

        [XmlEnum("FDT1.2.x-XML")]
        FDT12_XML,

        [XmlEnum("FDT2.0.x-COLLECTION")]
        FDT2_COLLECTION
    }
}

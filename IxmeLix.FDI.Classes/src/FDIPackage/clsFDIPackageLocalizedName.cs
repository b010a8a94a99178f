/*
 * Holds the text of the value child inside a localized Name element.
 */
using System.Xml.Serialization;

namespace IxmeLix.FDI.Classes.FDIPackage
{
    public class clsFDIPackageLocalizedName
    {
        [XmlElement("value")]
        public string Value { get; set; }
    }
}

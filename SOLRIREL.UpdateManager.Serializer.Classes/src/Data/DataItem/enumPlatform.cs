/*
 * Platform values; the single member X86 appears in XML as lowercase x86.
 */
using System.Xml.Serialization;

using PWID;

namespace SOLRIREL.UpdateManager.Serializer.Classes.Data.DataItem
{
    public enum enumPlatform
    {
        [XmlEnum("x86")]
        X86,
    }
}

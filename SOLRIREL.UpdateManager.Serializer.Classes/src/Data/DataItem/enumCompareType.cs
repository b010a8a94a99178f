/*
 * Compare kinds; with no XmlEnum, XML holds NONE or VERSION as written.
 */
using System.Xml.Serialization;

using PWID;

namespace SOLRIREL.UpdateManager.Serializer.Classes.Data.DataItem
{
    public enum enumCompareType
    {
        NONE,

        VERSION
    }
}

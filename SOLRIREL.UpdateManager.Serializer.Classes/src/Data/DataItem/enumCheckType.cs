/*
 * Check kinds; without XmlEnum, XML uses the member names NONE, REGKEY and CATALOGUEENTRY.
 */
using System.Xml.Serialization;

using PWID;

namespace SOLRIREL.UpdateManager.Serializer.Classes.Data.DataItem
{
    public enum enumCheckType
    {
        NONE,

        REGKEY,
        CATALOGUEENTRY
    }
}

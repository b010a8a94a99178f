/*
 * Install file kinds; XML values match member names, so UNKNOWN, ZIP and EXE read verbatim.
 */
using System.Xml.Serialization;
using PWID;

namespace SOLRIREL.UpdateManager.Serializer.Classes.Data.DataItem
{
    public enum enumInstallFileType
    {
        UNKNOWN,

        [XmlEnum("ZIP")]
        ZIP,

        [XmlEnum("EXE")]
        EXE
    }
}

using System.Xml.Serialization;
using PWID;

namespace SOLRIREL.UpdateManager.Serializer.Classes.Data.DataItem
{
    public enum enumPackageDownloadAuthentication
    {
        /// <summary>
        /// Without XmlEnum the serializer writes the member name as it stands.
        /// </summary>
        NONE,

        BEARER,

        // The name the download code uses; the serializer keeps writing BEARER.
        [XmlIgnore]
        bearer = BEARER
    }
}

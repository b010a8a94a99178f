using System.Xml.Serialization;

namespace SOLRIREL.UpdateManager.Serializer.Classes.Data.DataItem
{
    /// <summary>
    /// A file on an update server by its address, with the hash that a downloaded copy must have and
    /// how the download authenticates (a bearer token, in which "$(FILECHECKSUM)" stands for the
    /// hash).
    /// </summary>
    [XmlRoot(ElementName = CELEMENT_NAME)]
    public class clsDataItemFile : clsDataItemBase
    {
        public new const string CELEMENT_NAME = "FILE";

        [XmlAttribute(), System.ComponentModel.DefaultValue("")]
        public string Address { get; set; }

        [XmlAttribute(), System.ComponentModel.DefaultValue("")]
        public string FileHash { get; set; }

        [XmlAttribute("Authentication"), System.ComponentModel.DefaultValue(enumPackageDownloadAuthentication.NONE)]
        public enumPackageDownloadAuthentication AuthenticationEnum { get; set; }

        [XmlAttribute(), System.ComponentModel.DefaultValue("")]
        public string Bearer { get; set; }
    }
}

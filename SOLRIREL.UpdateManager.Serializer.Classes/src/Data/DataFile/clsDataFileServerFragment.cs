using System.Xml.Serialization;

using SOLRIREL.UpdateManager.Serializer.Classes.Data.DataItem;

namespace SOLRIREL.UpdateManager.Serializer.Classes.Data.DataFile
{
    /// <summary>
    /// sets the default namespace and root node for server fragment update files
    /// </summary>
    [XmlRoot(ElementName = "PWUPDATEMANAGER")]
    public class clsDataFileServerFragment : clsDataFileServer
    {
        public clsDataFileServerFragment() : base()
        {
        }

        /// <summary>
        /// Overrides the namespace of the base so fragment files are read and written in their own
        /// schema namespace.
        /// </summary>
        internal override string DefaultNamespace => "urn:pwupdatemanager-server-fragment-schema";

        /// <summary>
        /// Fragment files are checked against their own XSD, while the supported types stay those
        /// of the server file.
        /// </summary>
        internal override string XsdFile => "QuaneVelUpdateManager_ServerFragmentInfo.xsd";
    }
}

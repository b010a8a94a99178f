/*
 * Server data file root: a static table maps LOCALSTATE and SERVER to their item types, and each
 * instance, fragment subclass included, hands that shared table to the base class.
 */
using System.Collections.Generic;

using System.Xml;
using System.Xml.Serialization;

using SOLRIREL.UpdateManager.Serializer.Classes.Data.DataItem;

namespace SOLRIREL.UpdateManager.Serializer.Classes.Data.DataFile
{
    /// <summary>
    /// sets the root node for server update files
    /// </summary>
    [XmlRoot(ElementName = "PWUPDATEMANAGER")]
    public class clsDataFileServer : clsDataFileBase
    {
        static private Dictionary<string, clsSupportedType> m_SupportedTypeList;

        static clsDataFileServer()
        {
            m_SupportedTypeList = new Dictionary<string, clsSupportedType>();
            m_SupportedTypeList.Add("LOCALSTATE", new clsSupportedType(typeof(clsDataItemLocalState)));
            m_SupportedTypeList.Add("SERVER", new clsSupportedType(typeof(clsDataItemServer)));
        }

        public clsDataFileServer() : base(m_SupportedTypeList)
        {
        }

        /// <summary>
        /// Written as an attribute on the root element; a null value writes no attribute.
        /// </summary>
        [XmlAttribute]
        public string RquiredQuaneVelVersion { get; set; }
    }
}

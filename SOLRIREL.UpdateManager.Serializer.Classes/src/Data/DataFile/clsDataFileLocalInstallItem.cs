/*
 * Local install item data file root: a static table maps element name LOCALINSTALLITEM to its item
 * type and goes to the base class.
 */
using System.Collections.Generic;

using System.Xml.Serialization;

using SOLRIREL.UpdateManager.Serializer.Classes.Data.DataItem;

namespace SOLRIREL.UpdateManager.Serializer.Classes.Data.DataFile
{
    /// <summary>
    /// sets the root node for local install item files
    /// </summary>
    [XmlRoot(ElementName = "PWUPDATEMANAGER")]
    public class clsDataFileLocalInstallItem : clsDataFileBase
    {
        static private Dictionary<string, clsSupportedType> m_SupportedTypeList;

        static clsDataFileLocalInstallItem()
        {
            m_SupportedTypeList = new Dictionary<string, clsSupportedType>();
            m_SupportedTypeList.Add("LOCALINSTALLITEM", new clsSupportedType(typeof(clsDataItemLocalInstallItem)));
        }

        /// <summary>
        /// The static constructor runs first, so each instance passes the same filled table.
        /// </summary>
        public clsDataFileLocalInstallItem() : base(m_SupportedTypeList)
        {
        }
    }
}

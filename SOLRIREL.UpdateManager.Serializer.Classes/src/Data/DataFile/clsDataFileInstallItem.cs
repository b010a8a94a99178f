/*
 * Declares the data file kind for install items, with the install namespace and XSD, and keeps a
 * cached reference to its install item. InstallItem fills the cache lazily, and the cache is
 * cleared under LockObject whenever the data is reset or that item is deleted, so the next read
 * looks it up again.
 */
namespace SOLRIREL.UpdateManager.Serializer.Classes.Data.DataFile
{
    using SOLRIREL.UpdateManager.Serializer.Classes.Data.DataItem;
    using System.Collections.Generic;
    using System.Xml.Serialization;

    [XmlRoot(ElementName = CELEMENT_NAME)]
    public class clsDataFileInstallItem : clsDataFileBase
    {
        private static Dictionary<string, clsSupportedType> m_SupportedTypeList;
        /// <summary>
        /// Holds the install item found by the last InstallItem read; null means not looked up yet,
        /// or cleared.
        /// </summary>
        private clsDataItemInstallItem m_InstallItem;
        static clsDataFileInstallItem()
        {
            m_SupportedTypeList = new Dictionary<string, clsSupportedType>();
            m_SupportedTypeList.Add(clsDataItemInstallItem.CELEMENT_NAME, new clsSupportedType(typeof(clsDataItemInstallItem)));
        }
        public clsDataFileInstallItem() : base(m_SupportedTypeList) { }

        internal override string DefaultNamespace { get { return "urn:pwupdatemanager-install-schema"; } }
        internal override string XsdFile { get { return "QuaneVelUpdateManager_InstallInfo.xsd"; } }

        protected override void ResetData()
        {
            base.ResetData();
            lock (LockObject)
            {
                m_InstallItem = null;
            }
        }
        protected override void OnItemDeleted(clsDataItemBase item)
        {
            base.OnItemDeleted(item);
            lock (LockObject)
            {
                // Compares by reference, so only deleting the cached object clears the cache.
                if (item == m_InstallItem)
                {
                    m_InstallItem = null;
                }
            }
        }

        [XmlIgnore]
        public clsDataItemInstallItem InstallItem
        {
            get
            {
                lock (LockObject)
                {
                    if (m_InstallItem == null)
                    {
                        m_InstallItem = GetItem<clsDataItemInstallItem>(true);
                    }
                }
                return m_InstallItem;
            }
        }

    }
}

/*
 * Declares the data file kind for download items. Its root element is PWUPDATEMANAGER, the only
 * child element it accepts is a clsDataItemDownloadItem, and it reads and writes under the
 * download urn namespace with the download XSD.
 */
namespace SOLRIREL.UpdateManager.Serializer.Classes.Data.DataFile
{
    using SOLRIREL.UpdateManager.Serializer.Classes.Data.DataItem;
    using System.Collections.Generic;
    using System.Xml.Serialization;

    [XmlRoot(ElementName = CELEMENT_NAME)]
    public class clsDataFileDownloadItem : clsDataFileBase
    {
        private static Dictionary<string, clsSupportedType> m_SupportedTypeList;
        static clsDataFileDownloadItem()
        {
            m_SupportedTypeList = new Dictionary<string, clsSupportedType>();
            m_SupportedTypeList.Add(clsDataItemDownloadItem.CELEMENT_NAME, new clsSupportedType(typeof(clsDataItemDownloadItem)));
        }
        public clsDataFileDownloadItem() : base(m_SupportedTypeList) { }

        internal override string DefaultNamespace { get { return "urn:pwupdatemanager-download-schema"; } }
        internal override string XsdFile { get { return "QuaneVelUpdateManager_DownloadInfo.xsd"; } }
    }
}

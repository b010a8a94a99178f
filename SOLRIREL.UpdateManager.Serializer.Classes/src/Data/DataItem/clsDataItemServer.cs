using System.Collections.Generic;
using System.Xml.Serialization;

namespace SOLRIREL.UpdateManager.Serializer.Classes.Data.DataItem
{
    /// <summary>
    /// An update server of a vendor: the address of its download file (FILE), the certificate its
    /// files are signed with, its local state and the download items read from it.
    /// </summary>
    [XmlRoot(ElementName = CELEMENT_NAME)]
    public class clsDataItemServer : clsDataItemBase
    {
        public new const string CELEMENT_NAME = "SERVER";

        private static readonly Dictionary<string, clsSupportedType> m_SupportedTypeList = new Dictionary<string, clsSupportedType>
        {
            { clsDataItemFile.CELEMENT_NAME, new clsSupportedType(typeof(clsDataItemFile)) },
            { clsDataItemLocalState.CELEMENT_NAME, new clsSupportedType(typeof(clsDataItemLocalState)) },
            { clsDataItemDownloadItem.CELEMENT_NAME, new clsSupportedType(typeof(clsDataItemDownloadItem)) }
        };

        public clsDataItemServer() : base(m_SupportedTypeList)
        {
            AddRawProperty("Certificate", "CERTIFICATE", null);
        }

        [XmlAttribute(), System.ComponentModel.DefaultValue("")]
        public string Caption { get; set; }

        [XmlAttribute(), System.ComponentModel.DefaultValue("")]
        public string Vendor { get; set; }

        [XmlIgnore]
        public string Certificate { get; set; }

        [XmlIgnore]
        public clsDataItemFile File { get { return GetItem<clsDataItemFile>(false); } }
    }
}

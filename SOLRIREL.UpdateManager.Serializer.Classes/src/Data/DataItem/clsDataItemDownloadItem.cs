using System.Collections.Generic;
using System.Xml.Serialization;

namespace SOLRIREL.UpdateManager.Serializer.Classes.Data.DataItem
{
    /// <summary>
    /// A package that a server offers: the address of its install file (FILE), its local state,
    /// the install item read from that file, and the id of its local download cache file.
    /// </summary>
    [XmlRoot(ElementName = CELEMENT_NAME)]
    public class clsDataItemDownloadItem : clsDataItemBase
    {
        public new const string CELEMENT_NAME = "DOWNLOADITEM";

        private static readonly Dictionary<string, clsSupportedType> m_SupportedTypeList = new Dictionary<string, clsSupportedType>
        {
            { clsDataItemFile.CELEMENT_NAME, new clsSupportedType(typeof(clsDataItemFile)) },
            { clsDataItemLocalState.CELEMENT_NAME, new clsSupportedType(typeof(clsDataItemLocalState)) },
            { clsDataItemInstallItem.CELEMENT_NAME, new clsSupportedType(typeof(clsDataItemInstallItem)) }
        };

        public clsDataItemDownloadItem() : base(m_SupportedTypeList) { }

        [XmlAttribute(), System.ComponentModel.DefaultValue("")]
        public string Caption { get; set; }

        [XmlAttribute(), System.ComponentModel.DefaultValue("")]
        public string Vendor { get; set; }

        /// <summary>
        /// Name (without extension) of the local file that records the download; null until one
        /// is made.
        /// </summary>
        [XmlAttribute(), System.ComponentModel.DefaultValue(null)]
        public string LocalFileId { get; set; }

        [XmlIgnore]
        public clsDataItemInstallItem InstallItem { get { return GetItem<clsDataItemInstallItem>(true); } }
    }
}

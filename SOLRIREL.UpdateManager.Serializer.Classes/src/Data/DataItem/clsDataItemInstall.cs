/*
 * Maps the INSTALL element, with FileType and Platform as attributes and a FILE element as the
 * only accepted child. File reads that child through the base's GetItem, and XmlIgnore keeps the
 * property itself out of serialization.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace SOLRIREL.UpdateManager.Serializer.Classes.Data.DataItem
{
    /// <summary>
    /// The installation file of a package (FILE), its type and platform.
    /// </summary>
    [XmlRoot(ElementName = CELEMENT_NAME)]
    public class clsDataItemInstall : clsDataItemBase
    {
        public new const string CELEMENT_NAME = "INSTALL";

        private static readonly Dictionary<string, clsSupportedType> m_SupportedTypeList = new Dictionary<string, clsSupportedType>
        {
            { clsDataItemFile.CELEMENT_NAME, new clsSupportedType(typeof(clsDataItemFile)) }
        };

        public clsDataItemInstall() : base(m_SupportedTypeList) { }

        /// <summary>
        /// XmlSerializer leaves the attribute out when it equals its DefaultValue, here UNKNOWN,
        /// and X86 for Platform.
        /// </summary>
        [XmlAttribute(), System.ComponentModel.DefaultValue(enumInstallFileType.UNKNOWN)]
        public enumInstallFileType FileType { get; set; }

        [XmlAttribute(), System.ComponentModel.DefaultValue(enumPlatform.X86)]
        public enumPlatform Platform { get; set; }

        [XmlIgnore]
        public clsDataItemFile File { get { return GetItem<clsDataItemFile>(true); } }
    }
}

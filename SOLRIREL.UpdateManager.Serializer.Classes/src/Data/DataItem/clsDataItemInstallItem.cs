/*
 * Maps the INSTALLITEM element, under which the other parts of a package sit. Caption and Vendor
 * are attributes, and the version, component, install, update check and description elements are
 * the accepted children, listed in a static table handed to the base. The typed properties fetch
 * those children through GetItem and are marked XmlIgnore, so each child is written only once, as
 * a child element. clsDataItemUpdateCheck reaches this item as its Parent and reads Version from
 * it when it compares versions.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace SOLRIREL.UpdateManager.Serializer.Classes.Data.DataItem
{
    /// <summary>
    /// What a package installs: caption, vendor, its version, the component (and the DTMs it
    /// brings), the installation file, how to check whether it is installed, and a description.
    /// </summary>
    [XmlRoot(ElementName = CELEMENT_NAME)]
    public class clsDataItemInstallItem : clsDataItemBase
    {
        public new const string CELEMENT_NAME = "INSTALLITEM";

        /// <summary>
        /// Each key is a child's element name, mapped to the type registered for it.
        /// </summary>
        private static readonly Dictionary<string, clsSupportedType> m_SupportedTypeList = new Dictionary<string, clsSupportedType>
        {
            { clsDataItemVersion.CELEMENT_NAME, new clsSupportedType(typeof(clsDataItemVersion)) },
            { clsDataItemComponent.CELEMENT_NAME, new clsSupportedType(typeof(clsDataItemComponent)) },
            { clsDataItemInstall.CELEMENT_NAME, new clsSupportedType(typeof(clsDataItemInstall)) },
            { clsDataItemUpdateCheck.CELEMENT_NAME, new clsSupportedType(typeof(clsDataItemUpdateCheck)) },
            { clsDataItemDescription.CELEMENT_NAME, new clsSupportedType(typeof(clsDataItemDescription)) }
        };

        public clsDataItemInstallItem() : base(m_SupportedTypeList) { }

        [XmlAttribute(), System.ComponentModel.DefaultValue("")]
        public string Caption { get; set; }

        [XmlAttribute(), System.ComponentModel.DefaultValue("")]
        public string Vendor { get; set; }

        [XmlIgnore]
        public clsDataItemVersion Version { get { return GetItem<clsDataItemVersion>(true); } }

        [XmlIgnore]
        public clsDataItemComponent Component { get { return GetItem<clsDataItemComponent>(true); } }

        /// <summary>
        /// Description is accepted as a child but has no typed property here.
        /// </summary>
        [XmlIgnore]
        public clsDataItemInstall Install { get { return GetItem<clsDataItemInstall>(true); } }
    }
}

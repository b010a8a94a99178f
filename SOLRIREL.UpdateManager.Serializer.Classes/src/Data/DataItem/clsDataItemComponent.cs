using System.Collections.Generic;
using System.Xml.Serialization;
using PWID.Enumerations;

namespace SOLRIREL.UpdateManager.Serializer.Classes.Data.DataItem
{
    /// <summary>
    /// The component a package installs: its type id, its kind and the DTMs it brings.
    /// </summary>
    [XmlRoot(ElementName = CELEMENT_NAME)]
    public class clsDataItemComponent : clsDataItemBase
    {
        public new const string CELEMENT_NAME = "COMPONENT";

        private static readonly Dictionary<string, clsSupportedType> m_SupportedTypeList = new Dictionary<string, clsSupportedType>
        {
            { clsDataItemDtm.CELEMENT_NAME, new clsSupportedType(typeof(clsDataItemDtm)) }
        };

        public clsDataItemComponent() : base(m_SupportedTypeList) { }

        /// <summary>
        /// The kind as its number, since QuaneVelEnumUpdateInfoType holds several names for one value.
        /// </summary>
        [XmlAttribute("Type"), System.ComponentModel.DefaultValue(0)]
        public int TypeValue { get; set; }

        [XmlIgnore]
        public QuaneVelEnumUpdateInfoType Type
        {
            get { return (QuaneVelEnumUpdateInfoType)TypeValue; }
            set { TypeValue = (int)value; }
        }
    }
}

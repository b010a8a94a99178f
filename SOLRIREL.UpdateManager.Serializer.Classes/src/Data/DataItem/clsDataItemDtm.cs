/*
 * Maps the DTM XML element, with DTMId and Name as attributes and catalogue nodes as the only
 * child elements the base accepts. The child types are kept in a static table that all instances
 * share and that is passed to the base constructor.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace SOLRIREL.UpdateManager.Serializer.Classes.Data.DataItem
{
    /// <summary>
    /// A DTM that a package brings, with the catalogue nodes (device types) it offers.
    /// </summary>
    [XmlRoot(ElementName = CELEMENT_NAME)]
    public class clsDataItemDtm : clsDataItemBase
    {
        /// <summary>
        /// This hides the base constant, so XmlRoot and the parents' type tables use this element
        /// name.
        /// </summary>
        public new const string CELEMENT_NAME = "DTM";

        private static readonly Dictionary<string, clsSupportedType> m_SupportedTypeList = new Dictionary<string, clsSupportedType>
        {
            { clsDataItemCatalogueNode.CELEMENT_NAME, new clsSupportedType(typeof(clsDataItemCatalogueNode)) }
        };

        public clsDataItemDtm() : base(m_SupportedTypeList) { }

        [XmlAttribute(), System.ComponentModel.DefaultValue("")]
        public string DTMId { get; set; }

        [XmlAttribute(), System.ComponentModel.DefaultValue("")]
        public string Name { get; set; }
    }
}

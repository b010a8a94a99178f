using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace SOLRIREL.UpdateManager.Serializer.Classes.Data.DataItem
{
    /// <summary>
    /// The description of an install item: its text and the address of a description file.
    /// </summary>
    [XmlRoot(ElementName = CELEMENT_NAME)]
    public class clsDataItemDescription : clsDataItemBase
    {
        public new const string CELEMENT_NAME = "DESCRIPTION";

        private static readonly Dictionary<string, clsSupportedType> m_SupportedTypeList = new Dictionary<string, clsSupportedType>
        {
            { clsDataItemText.CELEMENT_NAME, new clsSupportedType(typeof(clsDataItemText)) },
            { clsDataItemFile.CELEMENT_NAME, new clsSupportedType(typeof(clsDataItemFile)) }
        };

        public clsDataItemDescription() : base(m_SupportedTypeList) { }
    }
}

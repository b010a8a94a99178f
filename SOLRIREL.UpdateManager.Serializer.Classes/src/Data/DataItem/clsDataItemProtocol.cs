/*
 * Represents a protocol as an item with Id and Name attributes, which the second constructor
 * copies from a QuaneVelProtocol; the required and supported protocol items reuse it under other
 * element names.
 */
using PWID.Classes;
using System.Xml.Serialization;

namespace SOLRIREL.UpdateManager.Serializer.Classes.Data.DataItem
{
    [XmlRoot(ElementName = CELEMENT_NAME)]
    public class clsDataItemProtocol : clsDataItemBase
    {
        public const string CELEMENT_NAME = "PROTOCOL";
        public clsDataItemProtocol() { }
        public clsDataItemProtocol(QuaneVelProtocol prot)
        {
            Id = prot.Id;
            Name = prot.Name;
        }

        [XmlAttribute(), System.ComponentModel.DefaultValue("")]
        public string Id { get; set; }

        [XmlAttribute(), System.ComponentModel.DefaultValue("")]
        public string Name { get; set; }
    }
}

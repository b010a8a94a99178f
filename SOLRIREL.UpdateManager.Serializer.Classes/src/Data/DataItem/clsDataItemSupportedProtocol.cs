/*
 * A protocol item written under the SUPPORTEDPROTOCOL element, used for a catalogue node's
 * supported protocols.
 */
using PWID.Classes;
using System.Xml.Serialization;

namespace SOLRIREL.UpdateManager.Serializer.Classes.Data.DataItem
{
    [XmlRoot(ElementName = CELEMENT_NAME)]
    public class clsDataItemSupportedProtocol : clsDataItemProtocol
    {
        public new const string CELEMENT_NAME = "SUPPORTEDPROTOCOL";
        public clsDataItemSupportedProtocol() { }
        public clsDataItemSupportedProtocol(QuaneVelProtocol prot) : base(prot) { }
    }
}

/*
 * A protocol item written under the REQUIREDPROTOCOL element, used for a catalogue node's required
 * protocols.
 */
using PWID.Classes;
using System.Xml.Serialization;

namespace SOLRIREL.UpdateManager.Serializer.Classes.Data.DataItem
{
    [XmlRoot(ElementName = CELEMENT_NAME)]
    public class clsDataItemRequiredProtocol : clsDataItemProtocol
    {
        public new const string CELEMENT_NAME = "REQUIREDPROTOCOL";
        public clsDataItemRequiredProtocol() { }
        public clsDataItemRequiredProtocol(QuaneVelProtocol prot) : base(prot) { }
    }
}

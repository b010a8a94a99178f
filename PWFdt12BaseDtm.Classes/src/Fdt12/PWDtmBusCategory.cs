/*
 * Holds a bus category's id, display name and communication-type flags, all set once at
 * construction. AddXml writes them as a BusCategory element in the CXMLDATATYPES namespace, with
 * one CommunicationTypeEntry child for each flag that is set.
 */
using System.Xml;

namespace PWFdt12BaseDtm.Classes.Fdt12
{
    public class PWDtmBusCategory : PWDtmXmlBase
    {
        /// <summary>
        /// PWDtmBusCategory
        /// </summary>
        public PWDtmBusCategory(string id, string name, enumDtmCommunicationType communicationtype )
        {
            Id = id;
            Name = name;
            CommunicationType = communicationtype;
        }

        public enumDtmCommunicationType CommunicationType { get; private set; }

        public string Id { get; private set; }

        public string Name { get; private set; }

        public override void AddXml(XmlWriter xw)
        {
            xw.WriteStartElement("BusCategory", CXMLDATATYPES);
            xw.WriteAttributeString("busCategory", this.Id);
            xw.WriteAttributeString("busCategoryName", this.Name);
            // Required and Supported are tested separately as bit flags. A value with both set
            // writes two CommunicationTypeEntry children, required first; a value with neither
            // writes an empty BusCategory element.
            if ((CommunicationType & enumDtmCommunicationType.Required) == enumDtmCommunicationType.Required)
            {
                xw.WriteStartElement("CommunicationTypeEntry", CXMLDATATYPES);
                xw.WriteAttributeString("communicationType", "required");
                xw.WriteEndElement();
            }
            if ((CommunicationType & enumDtmCommunicationType.Supported) == enumDtmCommunicationType.Supported)
            {
                xw.WriteStartElement("CommunicationTypeEntry", CXMLDATATYPES);
                xw.WriteAttributeString("communicationType", "supported");
                xw.WriteEndElement();
            }
            xw.WriteEndElement();
        }
    }

}

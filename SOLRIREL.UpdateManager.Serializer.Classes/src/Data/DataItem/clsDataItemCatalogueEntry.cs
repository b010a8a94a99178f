/*
 * Defines a catalogue entry item with two string attributes, DTM and DeviceName, which start as
 * empty strings so they are written even when unset.
 */
using PWID.Classes;
using System.Xml.Serialization;

namespace SOLRIREL.UpdateManager.Serializer.Classes.Data.DataItem
{
    [XmlRoot(ElementName = CELEMENT_NAME)]
    public class clsDataItemCatalogueEntry : clsDataItemBase
    {
        public const string CELEMENT_NAME = "CATALOGUEENTRY";
        public clsDataItemCatalogueEntry()
        {
            this.DTM = "";
            this.DeviceName = "";
        }

        [XmlAttribute()]
        public string DTM { get; set; }

        [XmlAttribute()]
        public string DeviceName { get; set; }

    }
}

using System.Xml;
using Jigfdt.Fdt100;
using Xunit;

namespace Caltevia.Tests
{
    public class DtmTests
    {
        /// <summary>
        /// What a frame's catalogue reads from the DTM: its information names the device type of the
        /// device application shipped beside the host (DTM_CALTEVIA.DTMMain/Device.D0-CALTEVIA-Ex12.PA).
        /// </summary>
        [Fact]
        public void DtmInformationNamesItsDeviceType()
        {
            Caltevia.Dtm.Caltevia dtm = new Caltevia.Dtm.Caltevia();
            XmlDocument information = new XmlDocument();
            information.LoadXml(((IDtmInformation)dtm).GetInformation());
            XmlElement deviceType = (XmlElement)information.SelectSingleNode("//*[local-name()='DtmDeviceType']");
            Assert.NotNull(deviceType);
            Assert.Equal("Multi Input Output Device", deviceType.GetAttribute("deviceTypeInformation"));
        }

        /// <summary>
        /// The frame's scan matches a found Obtanor slave against the identification the DTM gives for
        /// that protocol (the device's ident number); for another protocol the DTM names no device.
        /// </summary>
        [Fact]
        public void DeviceIdentificationIsGivenForTheObtanorProtocolOnly()
        {
            IDtmInformation2 dtm = new Caltevia.Dtm.Caltevia();
            XmlDocument identification = new XmlDocument();
            identification.LoadXml(dtm.GetDeviceIdentificationInformation(string.Empty, "036d1499-387b-11d4-86e1-00e0987270b9"));
            XmlElement typeId = (XmlElement)identification.SelectSingleNode("//*[local-name()='IdTypeID']");
            Assert.Equal("0F8B", typeId.GetAttribute("identNumber", "x-schema:FDTObtanorIdentSchema.xml"));

            Assert.Equal(string.Empty, dtm.GetDeviceIdentificationInformation(string.Empty, "036D1497-387B-11D4-86E1-00E0987270B9"));
        }
    }
}

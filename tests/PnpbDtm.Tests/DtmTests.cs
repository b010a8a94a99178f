using System;
using System.Xml;
using Jigfdt.Fdt100;
using PnpbDtm.Shared;
using Xunit;

namespace PnpbDtm.Tests
{
    public class DtmTests
    {
        /// <summary>
        /// What a parent DTM's scan compares with the devices it finds: the gateway's Profinet IO identification
        /// (manufacturer and device type ids of the shared constants).
        /// </summary>
        [Fact]
        public void DeviceIdentificationNamesTheGateway()
        {
            PnpbDtm.Dtm.Dtm dtm = new PnpbDtm.Dtm.Dtm();
            string info = ((IDtmInformation2)dtm).GetDeviceIdentificationInformation("", "DFC98364-DAB8-493B-BB92-23B3F92FEBCD");
            XmlDocument identification = new XmlDocument();
            identification.LoadXml(info);
            XmlElement manufacturer = (XmlElement)identification.SelectSingleNode("//*[local-name()='IdManufacturer']");
            XmlElement type = (XmlElement)identification.SelectSingleNode("//*[local-name()='IdTypeID']");
            Assert.Equal(PnpbConst.ManufacturerId.ToString(), manufacturer.GetAttribute("manufacturerId", "x-schema:FDTDataTypesSchema.xml"));
            Assert.Equal(PnpbConst.DeviceTypeId.ToString(), type.GetAttribute("deviceTypeId", "x-schema:FDTDataTypesSchema.xml"));
            // another protocol gets nothing
            Assert.Equal("", ((IDtmInformation2)dtm).GetDeviceIdentificationInformation("", "036D1499-387B-11D4-86E1-00E0987270B9"));
        }

        /// <summary>The FDT channel names of the segments and the ADM port, and a name no channel has.</summary>
        [Fact]
        public void ChannelIdentifiersMapOntoChannelNumbers()
        {
            Assert.Equal(1u, PnpbConst.Fdt.ChannelIdent2ChannelNo("Segment2"));
            Assert.Equal(PnpbConst.Fdt.AdmChannelNo, PnpbConst.Fdt.ChannelIdent2ChannelNo("ADMPort"));
            Assert.Equal("Segment4", PnpbConst.Fdt.ChannelNo2ChannelIdent(3));
            Assert.Throws<ArgumentOutOfRangeException>(() => PnpbConst.Fdt.ChannelIdent2ChannelNo("Segment5"));
        }
    }
}

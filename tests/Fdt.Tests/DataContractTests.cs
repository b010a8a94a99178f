/*
 * Writes FDT scan and identification results with DataContractSerializer, reads them back, and
 * checks the values derived from them. The HART test checks how the address text, the hex and
 * decimal ids and the protocol-specific properties are formed. The Obtanor tests do the same for a
 * PA scan and for an identification that carries a device-type regular expression.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using Fdt;
using Fdt.Communication.Hart;
using Fdt.Dtm;
using Fdt.Dtm.Hart;
using Fdt.Dtm.Network;
using Fdt.Dtm.Network.Hart;
using Fdt.Dtm.Network.Obtanor;
using Fdt.Dtm.Obtanor;
using Fdt.Hart;
using Fdt.Obtanor;
using Xunit;

namespace Fdt.Tests
{
    // Scan results travel between frame and DTMs as data contracts.
    public class DataContractTests
    {
        /// <summary>
        /// The serializer is built for the declared type T. Rewinding to position 0 is needed,
        /// because after writing, the stream sits at its end and reading would find nothing.
        /// </summary>
        private static T RoundTrip<T>(T value)
        {
            var serializer = new DataContractSerializer(typeof(T));
            using (var stream = new MemoryStream())
            {
                serializer.WriteObject(stream, value);
                stream.Position = 0;
                return (T)serializer.ReadObject(stream);
            }
        }

        [Fact]
        public void HartScanResultIsWrittenAndReadBack()
        {
            var address = new HartDeviceIpAddress("192.168.0.7", "PT-101", "Pressure 101", 3,
                HartDeviceAddress.AddressingModeSelection.LongAddress, new HartLongAddress(0x1A, 0x02, 0x00, 0x3F, 0xFF),
                HartDeviceIpAddress.IpVersion.IPv4) { Port = 5094 };
            var scan = new HartDeviceScanInfo(HartIpInfo.ProtocolId, address, 7, 38, 0x4B, 2, 1, 0, 123456, 5, 0, HartInfo.CreatePhysicalLayerFsk(), 150)
            { ManufacturerSpecificExtension = "ext" };

            // The result is read through the DeviceScanInfo base, so the checks use only the
            // common properties.
            DeviceScanInfo read = RoundTrip<HartDeviceScanInfo>(scan);

            Assert.Equal(HartIpInfo.ProtocolId, read.ProtocolId);
            Assert.Equal(new Guid("BAB2091A-C0A7-4614-B9DE-FCC2709DCF5D"), read.PhysicalLayer.Id);
            // The text is the IP, a colon, the port 5094, then the five long-address bytes as hex
            // in angle brackets (0x1A, 0x02, 0x00, 0x3F, 0xFF give "1A02003FFF"), ending in a
            // space.
            Assert.Equal("192.168.0.7:5094 <1A02003FFF> ", read.Address.Address);
            Assert.Equal("PT-101", read.Tag.Value);
            Assert.Equal("123456", read.SerialNumber.Value);
            // The device type argument 0x4B is reported in decimal as "75". The serial number
            // 123456 and the profile 150 come through as they were given.
            Assert.Equal("75", read.DeviceTypeId.Value);
            Assert.Equal("150", read.ProtocolIdentificationProfile.Value);
            // The first numeric argument, 7, shows up as Bus Protocol Version, and the command
            // revision 5 leads the list. This order is part of what the test checks.
            Assert.Equal(new[] { "Device Command Revision Level=5", "Bus Protocol Version=7", "Device Flags=0", "Physical Signaling Code=0", "ManufacturerSpecificExtension=ext" },
                read.ProtocolSpecificProperties.Select(v => v.ProtocolSpecificName + "=" + v.Value));
        }

        [Fact]
        public void ObtanorScanResultIsWrittenAndReadBack()
        {
            var pa = new ObtanorScanInfoPa("2", "3", "0x4711", 0x9700, 3, 1, 4, 2);
            var scan = new ObtanorDeviceScanInfo(new ObtanorDeviceAddress(12), ObtanorDpv1Info.ProtocolId,
                new PhysicalLayer(new Guid(ObtanorInfo.PhysicalLayerObtanorPA), "Obtanor PA"), 42, 0x1A2, "SN-9", "1", "2", "FT-7", pa)
            { ManufacturerSpecificExtension = "x" };

            DeviceScanInfo read = RoundTrip<ObtanorDeviceScanInfo>(scan);

            Assert.Equal(ObtanorDpv1Info.ProtocolId, read.ProtocolId);
            Assert.Equal("12", read.Address.Address);
            // The device type 0x1A2 becomes four lowercase hex digits, "01a2", while the
            // manufacturer 42 stays decimal.
            Assert.Equal("01a2", read.DeviceTypeId.Value);
            Assert.Equal("42", read.ManufacturerId.Value);
            Assert.Equal("FT-7", read.Tag.Value);
            Assert.Equal("PA", read.ProtocolIdentificationProfile.Value);
            // The profile value 0x9700 is reported in decimal as "38656", while the device id
            // "0x4711" passes through as text.
            Assert.Equal(new[] { "0x4711", "38656", "x" },
                read.ProtocolSpecificProperties.Where(v => v.ProtocolSpecificName == "Device Id" || v.ProtocolSpecificName == "Profile" || v.ProtocolSpecificName == "Manufacturer specific extension").Select(v => v.Value));
        }

        [Fact]
        public void ObtanorIdentInfoIsWrittenAndReadBack()
        {
            var patterns = new FdtList<RegularExpression>(new RegularExpression("01a."));
            var ident = new ObtanorDeviceIdentInfo(new DeviceIdentValue<ushort?>("", 42), new DeviceIdentValue<ushort?>("", patterns),
                new DeviceIdentValue<string>("", "2"), new DeviceIdentValue<string>("", "1"), null, new ObtanorIdentInfoDp());

            // T is inferred as ObtanorDeviceIdentInfo, and the regular expression must survive the
            // round trip as text.
            DeviceIdentInfo read = RoundTrip(ident);

            Assert.Equal("42", read.ManufacturerId.Value);
            Assert.Equal("01a.", read.DeviceTypeId.RegularExpressions.Single().Text);
            // The profile "DP" comes from the ObtanorIdentInfoDp argument.
            Assert.Equal("DP", read.ProtocolIdentificationProfile.Value);
        }
    }
}

using System;
using System.Linq;
using Fdt.Communication.Hart;
using Fdt.Datatypes;
using Fdt.Datatypes.Hart;
using Fdt.Dtm;
using Fdt.Dtm.Hart;
using Fdt.Dtm.Network.Hart;
using Fdt.Hart;
using Xunit;

namespace Fdt.Tests
{
    public class HartTests
    {
        private static HartDeviceAddress Address(HartDeviceAddress.AddressingModeSelection mode, string shortTag)
        {
            return new HartDeviceAddress(5, shortTag, "long tag", mode, new HartLongAddress(1, 2, 3, 4, 5));
        }

        [Fact]
        public void EachHartInfoCreatesTheBusCategoryOfItsProtocol()
        {
            var categories = new[]
            {
                HartFskInfo.CreateBusCategory(BusCategory.CategoryType.Required),
                HartIpInfo.CreateBusCategory(BusCategory.CategoryType.Required),
                HartRs485Info.CreateBusCategory(BusCategory.CategoryType.Required),
                HartInfraredInfo.CreateBusCategory(BusCategory.CategoryType.Required),
                HartWirelessInfo.CreateBusCategory(BusCategory.CategoryType.Provided)
            };

            Assert.Equal(new[] { "HART FSK", "HART IP", "HART RS485", "HART Infrared", "HART Wireless" }, categories.Select(c => c.ProtocolName));
            Assert.Equal(new[] { "98503b8f-0ffb-4eb7-bb67-f4d6bd16db8d", "d122d172-f0c7-4b03-965b-512cd4c0871e", "58001a08-c178-4a59-a76b-9ef9111cb83d", "ef708cb7-a2a1-42af-890c-15ceb680cc12", "74d29d22-f752-40ef-a747-aca72c791155" },
                categories.Select(c => c.ProtocolId.ToString()));
            Assert.Equal(BusCategory.CategoryType.Provided, categories[4].Category);
        }

        [Fact]
        public void VerifyRejectsAnEmptyTagOnlyWhenTheModeUsesIt()
        {
            Address(HartDeviceAddress.AddressingModeSelection.ShortAddress, "").Verify();

            Assert.Throws<VerifyException>(() => Address(HartDeviceAddress.AddressingModeSelection.ShortTag, "").Verify());
            Assert.Throws<VerifyException>(() => Address(HartDeviceAddress.AddressingModeSelection.ShortAddress, null).Verify());
        }

        [Fact]
        public void AnUndefinedAddressingModeHasNoAddressText()
        {
            DeviceScanInfo scan = new HartDeviceScanInfo(HartFskInfo.ProtocolId, Address((HartDeviceAddress.AddressingModeSelection)9, "PT"), 7, 1, 2, 3, 4, 0, 5, 6, 0, HartInfo.CreatePhysicalLayerFsk(), null);

            Assert.Throws<FdtInvalidValueException>(() => scan.Address.Address);
            Assert.Null(scan.ProtocolIdentificationProfile);
        }

        [Fact]
        public void DatatypeInfoCarriesAnEnumeratorExactlyForTheEnumeratorType()
        {
            new HartDatatypeInfo(HartDatatype.Enumerator, 1) { Enumerator = new EnumInfo() }.Verify();

            Assert.Throws<VerifyException>(() => new HartDatatypeInfo(HartDatatype.Enumerator, 1).Verify());
            Assert.Throws<VerifyException>(() => new HartDatatypeInfo(HartDatatype.Float, 4) { Enumerator = new EnumInfo() }.Verify());
        }

        [Fact]
        public void IdentInfoReportsItsValuesUnderTheHartNames()
        {
            Func<int?, DeviceIdentValue<int?>> value = v => new DeviceIdentValue<int?>("", v);
            var ident = new HartDeviceIdentInfo(HartFskInfo.ProtocolId, value(38), value(75), value(2), value(1), value(0), value(5), value(8), null, value(7));

            Assert.Equal("75", ident.DeviceTypeId.Value);
            Assert.Null(ident.ProtocolIdentificationProfile);
            Assert.Equal(new[] { "Device Command Revision Level=5", "Physical Signaling Code=0", "Device Flags=8", "Bus Protocol Version=7" },
                ident.ProtocolSpecificProperties.Select(v => v.ProtocolSpecificName + "=" + v.Value));
        }
    }
}

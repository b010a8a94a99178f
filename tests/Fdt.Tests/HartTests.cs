/*
 * Checks HART data types of the FDT library. A serialized bus category must name the protocol its
 * scans carry. Address verification rejects an empty short tag only in the mode that uses it, and
 * a null tag in any mode. An undefined addressing mode has no address text. A data type info must
 * have an enumerator exactly when its type is Enumerator. An identification info reports its
 * values under the HART property names, in a fixed order.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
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
        /// <summary>
        /// Only the addressing mode and the short tag vary; the other address values are the same
        /// for every test.
        /// </summary>
        private static HartDeviceAddress Address(HartDeviceAddress.AddressingModeSelection mode, string shortTag)
        {
            return new HartDeviceAddress(5, shortTag, "long tag", mode, new HartLongAddress(1, 2, 3, 4, 5));
        }

        [Fact]
        public void BusCategoryReachesTheFrameNamingTheProtocolOfItsScans()
        {
            var serializer = new DataContractSerializer(typeof(BusCategory));
            using (var stream = new MemoryStream())
            {
                serializer.WriteObject(stream, HartIpInfo.CreateBusCategory(BusCategory.CategoryType.Provided));
                stream.Position = 0;
                var category = (BusCategory)serializer.ReadObject(stream);
                // The scan is built with HartIpInfo.ProtocolId, the same protocol whose bus
                // category was serialized.
                DeviceScanInfo scan = new HartDeviceScanInfo(HartIpInfo.ProtocolId, Address(HartDeviceAddress.AddressingModeSelection.ShortAddress, "PT"), 7, 1, 2, 3, 4, 0, 5, 6, 0, HartInfo.CreatePhysicalLayerFsk(), null);

                Assert.Equal(scan.ProtocolId, category.ProtocolId);
                Assert.Equal(BusCategory.CategoryType.Provided, category.Category);
            }
        }

        [Fact]
        public void VerifyRejectsAnEmptyTagOnlyWhenTheModeUsesIt()
        {
            // ShortAddress mode accepts an empty short tag, whereas ShortTag mode, which uses the
            // tag, rejects it. A null tag is rejected even in ShortAddress mode.
            Address(HartDeviceAddress.AddressingModeSelection.ShortAddress, "").Verify();

            Assert.Throws<VerifyException>(() => Address(HartDeviceAddress.AddressingModeSelection.ShortTag, "").Verify());
            Assert.Throws<VerifyException>(() => Address(HartDeviceAddress.AddressingModeSelection.ShortAddress, null).Verify());
        }

        [Fact]
        public void AnUndefinedAddressingModeHasNoAddressText()
        {
            // The mode 9 is cast to the enum, so the scan can be built and the failure shows only
            // when Address is read.
            DeviceScanInfo scan = new HartDeviceScanInfo(HartFskInfo.ProtocolId, Address((HartDeviceAddress.AddressingModeSelection)9, "PT"), 7, 1, 2, 3, 4, 0, 5, 6, 0, HartInfo.CreatePhysicalLayerFsk(), null);

            // The read sits inside a lambda so that Assert.Throws can catch the
            // FdtInvalidValueException.
            Assert.Throws<FdtInvalidValueException>(() => scan.Address.Address);
            // Passing null for the last argument leaves the scan with no protocol identification
            // profile, whereas 150 gives "150" in the round-trip test.
            Assert.Null(scan.ProtocolIdentificationProfile);
        }

        [Fact]
        public void DatatypeInfoCarriesAnEnumeratorExactlyForTheEnumeratorType()
        {
            // A datatype info passes Verify only when it has an enumerator exactly for the
            // Enumerator type: missing with Enumerator fails, and present with Float fails.
            new HartDatatypeInfo(HartDatatype.Enumerator, 1) { Enumerator = new EnumInfo() }.Verify();

            Assert.Throws<VerifyException>(() => new HartDatatypeInfo(HartDatatype.Enumerator, 1).Verify());
            Assert.Throws<VerifyException>(() => new HartDatatypeInfo(HartDatatype.Float, 4) { Enumerator = new EnumInfo() }.Verify());
        }

        [Fact]
        public void IdentInfoReportsItsValuesUnderTheHartNames()
        {
            Func<int?, DeviceIdentValue<int?>> value = v => new DeviceIdentValue<int?>("", v);
            // The second value, 75, becomes DeviceTypeId. The properties then come out as revision
            // 5, signaling code 0, flags 8 and bus protocol version 7, which differs from both the
            // constructor's order and the scan info's order.
            var ident = new HartDeviceIdentInfo(HartFskInfo.ProtocolId, value(38), value(75), value(2), value(1), value(0), value(5), value(8), null, value(7));

            Assert.Equal("75", ident.DeviceTypeId.Value);
            Assert.Null(ident.ProtocolIdentificationProfile);
            Assert.Equal(new[] { "Device Command Revision Level=5", "Physical Signaling Code=0", "Device Flags=8", "Bus Protocol Version=7" },
                ident.ProtocolSpecificProperties.Select(v => v.ProtocolSpecificName + "=" + v.Value));
        }
    }
}

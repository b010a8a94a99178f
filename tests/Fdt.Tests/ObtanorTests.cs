/*
 * Tests the Obtanor protocol types from three sides. A DPV1 connect request must survive a
 * DataContract round trip. Device identification and scan records must take their profile text and
 * protocol-specific properties from the protocol information object. DPV0 and DPV1 signal infos
 * must turn an Obtanor datatype and a length into an IEC datatype. Each test builds its objects
 * directly and checks only derived properties, so the tests share no state.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using Fdt.Communication;
using Fdt.Communication.Obtanor;
using Fdt.Datatypes;
using Fdt.Datatypes.Obtanor;
using Fdt.Dtm;
using Fdt.Dtm.IO.Obtanor;
using Fdt.Dtm.Network;
using Fdt.Dtm.Network.Obtanor;
using Fdt.Dtm.Obtanor;
using Fdt.Obtanor;
using Xunit;

namespace Fdt.Tests
{
    public class ObtanorTests
    {
        /// <summary>
        /// Fixes every identification value except the type code and the protocol information (42,
        /// "2", "1" and "ext", all with empty labels), so only those two vary between calls. The
        /// "ext" value is expected back as the manufacturer specific extension property.
        /// </summary>
        private static ObtanorDeviceIdentInfo Ident(DeviceIdentValue<ushort?> typeCode, ObtanorBaseIdentInfo protocolInformation)
        {
            return new ObtanorDeviceIdentInfo(new DeviceIdentValue<ushort?>("", 42), typeCode, new DeviceIdentValue<string>("", "2"),
                new DeviceIdentValue<string>("", "1"), new DeviceIdentValue<string>("", "ext"), protocolInformation);
        }

        [Fact]
        public void Dpv1ConnectRequestReachesTheDtmWithItsAddress()
        {
            var tag = Guid.NewGuid();
            // The serializer is declared for the base ConnectRequest type, with Dpv1ConnectRequest
            // listed as a known type. Without that list, DataContractSerializer refuses to write
            // the derived instance.
            var serializer = new DataContractSerializer(typeof(ConnectRequest), new[] { typeof(Dpv1ConnectRequest) });
            using (var stream = new MemoryStream())
            {
                serializer.WriteObject(stream, new Dpv1ConnectRequest(tag, 2, 17));
                // WriteObject leaves the stream at its end, so it must be rewound before
                // ReadObject can read anything.
                stream.Position = 0;
                var read = (Dpv1ConnectRequest)serializer.ReadObject(stream);

                // The protocol id is not a constructor argument. This checks that the derived type
                // sets the id itself and that the id survives deserialization.
                Assert.Equal(ObtanorDpv1Info.ProtocolId, read.ProtocolId);
                Assert.Equal(tag, read.DtmSystemTag);
                Assert.Equal(2, read.Api);
                // The address 17 comes back wrapped in an address object, hence the nested
                // BusAddress.
                Assert.Equal(17, read.BusAddress.BusAddress);
            }
        }

        [Fact]
        public void IdentProfileAndPropertiesFollowTheProtocolInformation()
        {
            // The profile id is passed as 0xF600 and is expected back in decimal text, 62976.
            var im = Ident(new DeviceIdentValue<ushort?>("", 1), new ObtanorIdentInfoIm(new DeviceIdentValue<string>("", "6ES7"),
                new DeviceIdentValue<ushort>("", 0xF600), new DeviceIdentValue<string>("", "hall"), new DeviceIdentValue<ushort>("", 3)));
            var dp = Ident(new DeviceIdentValue<ushort?>("", 1), new ObtanorIdentInfoDp());

            Assert.Equal("IM", im.ProtocolIdentificationProfile.Value);
            // The order is the four IM fields in constructor order, followed by the extension that
            // comes from the common identification values.
            Assert.Equal(new[] { "Order Id=6ES7", "Profile Id=62976", "Tag Location=hall", "Profile Specific Type=3", "Manufacturer specific extension=ext" },
                im.ProtocolSpecificProperties.Select(v => v.ProtocolSpecificName + "=" + v.Value));
            Assert.Equal("DP", dp.ProtocolIdentificationProfile.Value);
            // A DP identification adds no fields of its own, so only the extension remains.
            Assert.Equal(new[] { "Manufacturer specific extension" }, dp.ProtocolSpecificProperties.Select(v => v.ProtocolSpecificName));
            // Null protocol information gives the profile text "invalid" instead of an exception.
            Assert.Equal("invalid", Ident(new DeviceIdentValue<ushort?>("", 1), null).ProtocolIdentificationProfile.Value);
        }

        [Fact]
        public void Dpv1SignalsMapToIecTypesByDatatypeAndLength()
        {
            // Each call wraps a datatype and a length in a new signal info and reads its IEC type,
            // so one lambda covers every case.
            Func<ObtanorDatatype, uint, IECDatatype> map = (type, length) => new Dpv1IOSignalInfo(new ObtanorDatatypeInfo(type, length)).IECDatatype;

            // The length picks the width within a datatype: an Integer of length 3 is expected as
            // DINT, and an Unsigned of length 5 as ULINT.
            Assert.Equal(IECDatatype.DINT, map(ObtanorDatatype.Integer, 3));
            Assert.Equal(IECDatatype.ULINT, map(ObtanorDatatype.Unsigned, 5));
            Assert.Equal(IECDatatype.STRING, map(ObtanorDatatype.VisibleString, 8));
            // A combination with no mapping, and a signal info built without datatype information,
            // both throw VerifyException rather than returning a default.
            Assert.Throws<VerifyException>(() => map(ObtanorDatatype.Boolean, 1));
            Assert.Throws<VerifyException>(() => new Dpv1IOSignalInfo().IECDatatype);
        }

        [Fact]
        public void Dpv0SignalsMapToIecTypesByDatatypeAndLength()
        {
            Func<ObtanorDatatype, uint, IECDatatype> map = (type, length) => new Dpv0IOSignalInfo(new ObtanorDatatypeInfo(type, length)).IECDatatype;

            // DPV0 maps to other IEC names than DPV1 for similar inputs, for example DWord and
            // ShortInt here against DINT and ULINT there.
            Assert.Equal(IECDatatype.DWord, map(ObtanorDatatype.Unsigned, 3));
            Assert.Equal(IECDatatype.ShortInt, map(ObtanorDatatype.Integer, 1));
            Assert.Equal(IECDatatype.DateAndTime, map(ObtanorDatatype.DateAndTime, 8));
            // An OctetString of length 4 has no DPV0 mapping, so reading its type throws.
            Assert.Throws<VerifyException>(() => map(ObtanorDatatype.OctetString, 4));
        }

        [Fact]
        public void ScanWithoutProtocolInformationReportsAnInvalidProfile()
        {
            // The trailing null is the protocol information. The other arguments are address 4,
            // the DPV0 protocol id and an RS485 physical layer built from the library's layer
            // GUID.
            var scan = new ObtanorDeviceScanInfo(new ObtanorDeviceAddress(4), ObtanorDpv0Info.ProtocolId,
                new PhysicalLayer(new Guid(ObtanorInfo.PhysicalLayerRS485), "RS485"), 1, 2, "SN", "1", "2", "T", null);

            // Like an identification record, a scan record without protocol information reports
            // "invalid" and keeps only the extension property.
            Assert.Equal("invalid", scan.ProtocolIdentificationProfile.Value);
            Assert.Equal(new[] { "Manufacturer specific extension" }, scan.ProtocolSpecificProperties.Select(v => v.ProtocolSpecificName));
        }
    }
}

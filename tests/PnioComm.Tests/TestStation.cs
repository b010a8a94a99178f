using System.Collections.Generic;
using PF.FT.Communication.Pfdcp;

namespace PnioComm.Tests
{
    /// <summary>A device on the simulated Profinet segment, answering from the values the test gives it.</summary>
    internal sealed class TestStation : IPfdcpStation
    {
        public readonly Dictionary<string, object> Values = new Dictionary<string, object>();

        public TestStation(string ip, string nameOfStation, string productGroup, uint vendorId = 0x11E, uint deviceId = 0x1234, uint capabilities = 3)
        {
            IPAddress = System.Net.IPAddress.Parse(ip);
            Values[PfdcpKeys.Ethernet.MacAddress(0)] = new byte[] { 0, 0x0A, 0x1B, 0x2C, 0x3D, (byte)IPAddress.GetAddressBytes()[3] };
            Values[PfdcpKeys.IP.AddrActIpv4(0, 0)] = IPAddress;
            Values[PfdcpKeys.IP.NetmaskActIpv4(0, 0)] = System.Net.IPAddress.Parse("255.0.0.0");
            Values[PfdcpKeys.IP.GatewayActIpv4(0, 0)] = System.Net.IPAddress.Parse("127.0.0.1");
            Values["Tag"] = nameOfStation;
            Values["ProductGroup"] = productGroup;
            Values["ProductType"] = "Test device";
            Values["SoftwareRevision"] = "1.0";
            Values["Serial"] = "0001";
            Values["PnioCapabilities"] = capabilities;
            Values["PnioNumInstances"] = 1u;
            Values[PfdcpKeys.Pnio.ManufacturerId(0)] = vendorId;
            Values[PfdcpKeys.Pnio.DeviceId(0)] = deviceId;
            Values[PfdcpKeys.Pnio.LocalIndex(0)] = 1u;
        }

        public System.Net.IPAddress IPAddress { get; private set; }

        public object GetConfigurationValue(string key)
        {
            object value;
            return Values.TryGetValue(key, out value) ? value : null;
        }
    }
}

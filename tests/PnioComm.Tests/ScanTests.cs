using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using PF.FT.Communication.Pfdcp;
using PnioComm.Shared;
using ProfinetIOStack;
using Xunit;

namespace PnioComm.Tests
{
    /// <summary>
    /// The PNIO scan of the communication DTM (PfdcpScan, which the topology scan and the connect by
    /// name use) against Profinet device stand-ins on loopback addresses.
    /// </summary>
    public class ScanTests : IDisposable
    {
        private readonly List<IPfdcpStation> stations = new List<IPfdcpStation>();
        private readonly List<DeviceStandIn> devices = new List<DeviceStandIn>();

        private PnioDeviceStation AddDevice(string ip, string nameOfStation, ushort vendorId, ushort deviceId)
        {
            DeviceStandIn device = new DeviceStandIn(IPAddress.Parse(ip)) { VendorId = vendorId, DeviceId = deviceId, Instance = 1 };
            devices.Add(device);
            PnioDeviceStation station = new PnioDeviceStation(device, nameOfStation, "Test device", new byte[] { 0, 0x0A, 0x1B, 0x2C, 0x3D, 0x4E });
            Attach(station);
            return station;
        }

        private void Attach(IPfdcpStation station)
        {
            stations.Add(station);
            PfdcpSegment.Attach(station);
        }

        /// <summary>A device of another product group or PNIO capabilities than the stand-in's station tells.</summary>
        private void AddDevice(string ip, string nameOfStation, string productGroup, uint capabilities)
        {
            PnioDeviceStation station = AddDevice(ip, nameOfStation, 0x11E, 0x1234);
            station.Values["ProductGroup"] = productGroup;
            station.Values["PnioCapabilities"] = capabilities;
        }

        public void Dispose()
        {
            foreach (IPfdcpStation station in stations)
                PfdcpSegment.Detach(station);
            foreach (DeviceStandIn device in devices)
                device.Dispose();
        }

        private static string Tag(PfdcpResponseFrame frame)
        {
            return frame.Frame.GetVariable<PfdcpVarString>("Tag").Value;
        }

        [Fact]
        public void ScanFindsThePnioDevicesWithTheirAddressesAndIdentification()
        {
            AddDevice("127.0.0.21", "device-a", 0x011E, 0x0A01);
            AddDevice("127.0.0.22", "device-b", 0x002A, 0x0B02);

            List<PfdcpResponseFrame> found = PfdcpScan.Execute();

            Assert.Equal(new[] { "device-a", "device-b" }, found.Select(Tag).OrderBy(t => t).ToArray());
            PfdcpResponseFrame b = found.Single(f => Tag(f) == "device-b");
            Assert.Equal("127.0.0.22", b.Frame.GetVariable<PfdcpVarIPAddress>(PfdcpKeys.IP.AddrActIpv4()).Value.ToString());
            Assert.Equal(0x002Au, b.Frame.GetVariable<PfdcpVarUnsignedInteger>(PfdcpKeys.Pnio.ManufacturerId()).Value);
            Assert.Equal(0x0B02u, b.Frame.GetVariable<PfdcpVarUnsignedInteger>(PfdcpKeys.Pnio.DeviceId()).Value);
        }

        [Fact]
        public void ADeviceThatDoesNotAnswerIsNotFound()
        {
            AddDevice("127.0.0.23", "device-on", 0x011E, 0x0A01);
            PnioDeviceStation off = AddDevice("127.0.0.24", "device-off", 0x011E, 0x0A01);
            devices[1].Answering = false;

            Assert.Equal(new[] { "device-on" }, PfdcpScan.Execute().Select(Tag).ToArray());
        }

        /// <summary>
        /// Only PNIO product groups are asked; with PNIO data required a "PNIO" device counts only with
        /// both capability bits, a legacy "PNIO_V1" device always; without, the capability bits don't matter.
        /// </summary>
        [Fact]
        public void ReplyChecksFollowTheProductGroupAndTheCapabilityBits()
        {
            AddDevice("127.0.0.31", "full", "PNIO", 3);
            AddDevice("127.0.0.32", "no-io-bits", "PNIO", 1);
            AddDevice("127.0.0.33", "legacy", "OTHER;PNIO_V1", 0);
            AddDevice("127.0.0.34", "other", "OTHER", 3);

            Assert.Equal(new[] { "full", "legacy" }, PfdcpScan.Execute(null, null, true).Select(Tag).OrderBy(t => t).ToArray());
            Assert.Equal(new[] { "full", "legacy", "no-io-bits" }, PfdcpScan.Execute(null, null, false).Select(Tag).OrderBy(t => t).ToArray());
        }

        /// <summary>A reply without a station name is dropped even when PNIO data is not required.</summary>
        [Fact]
        public void AReplyWithoutNameOfStationIsDropped()
        {
            AddDevice("127.0.0.35", "x", 0x11E, 0x1234).Values.Remove("Tag");

            Assert.Empty(PfdcpScan.Execute(null, null, false));
        }
    }
}

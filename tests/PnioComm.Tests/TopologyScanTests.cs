using System;
using System.Linq;
using System.Net;
using System.Xml;
using FDT12Host.Tests;
using Jigfdt.Fdt100;
using PF.FT.Communication.Pfdcp;
using ProfinetIOStack;
using Xunit;

namespace PnioComm.Tests
{
    /// <summary>
    /// The frame's topology scan below the communication DTM's channel: the DTM scans the Profinet segment
    /// (DCP over the stand-ins) and answers the frame with the devices it found.
    /// </summary>
    public class TopologyScanTests : IDisposable
    {
        private readonly DeviceStandIn device = new DeviceStandIn(IPAddress.Parse("127.0.0.81")) { VendorId = 0x11E, DeviceId = 0x0A01, Instance = 1 };
        private readonly PnioDeviceStation station;

        public TopologyScanTests()
        {
            PrireLin.Infrastructure.Threading.GuiThreadInformation.RegisterGuiThread(true);
            station = new PnioDeviceStation(device, "device-s", "Test device", new byte[] { 0, 0x0A, 0x1B, 0x2C, 0x3D, 0x81 });
            station.Values["Serial"] = "0815";
            station.Values["SoftwareRevision"] = "V1.2";
            PfdcpSegment.Attach(station);
        }

        public void Dispose()
        {
            PfdcpSegment.Detach(station);
            device.Dispose();
        }

        [Fact]
        public void ScanOfTheChannelFindsTheSegmentsDevices()
        {
            ProjectFrame frame = new ProjectFrame();
            PnioComm.Dtm.Dtm dtm = TestFrame.Start(new PnioComm.Dtm.Dtm(), frame, "PnioComm1");
            Assert.True(((IDtm)dtm).SetCommunication(null));
            object first = 1;
            IFdtChannelScan channel = (IFdtChannelScan)((IDtmChannel)dtm).GetChannels().get_Item(ref first);

            Assert.True(channel.ScanRequest("7", "<FDT xmlns=\"x-schema:FDTTopologyScanRequestSchema.xml\" xmlns:fdt=\"x-schema:FDTDataTypesSchema.xml\"><ScanMode scanMode=\"allAddresses\" fdt:busCategory=\"DFC98364-DAB8-493B-BB92-23B3F92FEBCD\"/></FDT>"));
            Assert.True(TestFrame.WaitFor(() => frame.Events.Any(e => e.StartsWith("ScanResponse"))), string.Join(" | ", frame.Events));
            string response = frame.Events.First(e => e.StartsWith("ScanResponse")).Substring("ScanResponse ".Length);
            Assert.Contains("device-s", response);
            Assert.Contains("127.0.0.81", response);
        }
    }
}

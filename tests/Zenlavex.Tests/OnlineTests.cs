using System;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using FDT12Host.Tests;
using Jigfdt.Fdt100;
using ObtanorDeviceStandIn;
using OEMFDTContainer.Runtime;
using Xunit;

namespace Zenlavex.Tests
{
    /// <summary>
    /// The DTM online: its parent channel is the container's Obtanor DPV1 channel, behind which the device
    /// stand-in holds the interface unit's records (slot and index as the DTM's DeviceCommunication.xml
    /// describes them).
    /// </summary>
    public class OnlineTests
    {
        private static byte[] Text(string text, int length)
        {
            return Encoding.ASCII.GetBytes(text.PadRight(length));
        }

        /// <summary>The interface unit's device records (slot 1) and segment records (slot 0, block 64 + segment * 48).</summary>
        private static ObtanorDevice NewDevice(byte busAddress)
        {
            var device = new ObtanorDevice(busAddress);
            device.SetRecord(1, 66, Text("IU-ON-LINE", 32));          // TAG
            device.SetRecord(1, 54, Text("HD2-GTR-4PA", 32));         // DEVICE_NAME (the identification)
            device.SetRecord(1, 65, new byte[] { 3 });                 // REVISION
            device.SetRecord(1, 56, new byte[] { 2 });                 // NUM_MBP_SEGMENTS
            device.SetRecord(1, 62, new byte[] { 4 });                 // RETRY_LIMIT
            device.SetRecord(1, 61, new byte[] { 1, 80 });             // WATCHDOG
            device.SetRecord(1, 57, new byte[] { 11 });                // RESPONDER_PARAMETER
            device.SetRecord(1, 58, new byte[] { 0, 30, 1, 2, 2, 1, 1 });
            device.SetRecord(1, 59, new byte[] { 1, 64, 0, 11, 0, 250, 32, 0, 2 });
            device.SetRecord(1, 60, new byte[] { 1 });                 // MASTER_ADDRESS
            device.SetRecord(1, 63, new byte[] { 3 });                 // DIAGBRIDGE_RETRIES
            device.SetRecord(1, 64, new byte[] { 0 });                 // DMA_OBSERVER_ENABLE
            device.SetRecord(1, 46, new byte[4]);                      // DIAGNOSIS: no fault
            device.SetRecord(1, 47, Text("SIG", 54));                  // SIGNATURE
            device.SetRecord(1, 48, Text("2024-05-01", 16));           // INSTALL_DATE
            device.SetRecord(1, 49, Text("Hall 2", 22));               // LOCATION
            device.SetRecord(1, 50, Text("Interface unit", 54));       // DESCRIPTOR
            device.SetRecord(1, 51, new byte[] { 0, 7 });              // ST_REV
            device.SetRecord(1, 52, Text("1.02", 16));                 // SOFTWARE_REVISION
            device.SetRecord(1, 53, Text("SN-0001", 16));              // SERIAL_NUMBER
            device.SetRecord(1, 55, Text("HD2-GTR-4PA", 20));          // ORDER_ID
            for (int segment = 0; segment < 4; segment++)
            {
                device.SetRecord(0, (byte)(64 + segment * 48), Text("Seg-" + (segment + 1), 32));
            }
            return device;
        }

        /// <summary>The DTM started as the frame starts it, its interface unit moved to another bus address through the frame's parameters.</summary>
        private static Zenlavex.Hosts.Dtm.Zenlavex Start(TestFrame frame, out byte busAddress, string tag = null)
        {
            PrireLin.Infrastructure.Threading.GuiThreadInformation.RegisterGuiThread(true);
            var dtm = TestFrame.Start(new Zenlavex.Hosts.Dtm.Zenlavex(), frame, "Zenlavex1");
            XmlDocument parameters = new XmlDocument();
            parameters.LoadXml(((IDtmParameter)dtm).GetParameters("FDT"));
            XmlElement address = (XmlElement)parameters.SelectSingleNode("//*[@busAddress]");
            busAddress = (byte)(byte.Parse(address.GetAttribute("busAddress")) + 7);
            address.SetAttribute("busAddress", busAddress.ToString());
            // One SetParameters: a second one while the FDT adapter still writes the first may be refused.
            if (tag != null)
                DtmDevice(parameters).SetAttribute("tag", "x-schema:FDTDataTypesSchema.xml", tag);
            Assert.True(((IDtmParameter)dtm).SetParameters("FDT", parameters.OuterXml));
            return dtm;
        }

        private static XmlElement DtmDevice(XmlDocument parameters)
        {
            return (XmlElement)parameters.SelectSingleNode("//*[local-name()='DtmDevice']");
        }

        /// <summary>
        /// The frame uploads the DTM's parameters: the DTM connects through its parent channel at the bus
        /// address the frame gave it, reads the interface unit's records from the device stand-in and
        /// reports the upload finished; the device's tag is the DTM's tag.
        /// </summary>
        [Fact]
        public void UploadReadsTheDeviceThroughTheParentChannel()
        {
            var frame = new TestFrame();
            var dtm = Start(frame, out byte busAddress);
            var segment = new ObtanorSegment();
            ObtanorDevice device = segment.Add(NewDevice(busAddress));
            using (var channel = new ObtanorDpv1Channel("DP-1", segment))
            {
                Assert.True(channel.Attach((IDtm)dtm));
                Assert.True(((IDtmOnlineParameter)dtm).UploadRequest("up-1", string.Empty));
                Assert.True(frame.WaitForEvent("UploadFinished", 30000), "no upload finished: " + string.Join(", ", frame.Events) + "; device: " + string.Join(", ", device.Requests));
                Assert.Contains("UploadFinished True", frame.Events.ToArray());
                Assert.Contains("R 1/66", device.Requests);
                XmlDocument parameters = new XmlDocument();
                parameters.LoadXml(((IDtmParameter)dtm).GetParameters("FDT"));
                Assert.Equal("IU-ON-LINE", DtmDevice(parameters).GetAttribute("tag", "x-schema:FDTDataTypesSchema.xml").Trim());
            }
        }

        /// <summary>The frame changes the tag and downloads: the device stand-in holds the new tag.</summary>
        [Fact]
        public void DownloadWritesTheChangedTagToTheDevice()
        {
            var frame = new TestFrame();
            var dtm = Start(frame, out byte busAddress, "IU-CHANGED");
            var segment = new ObtanorSegment();
            ObtanorDevice device = segment.Add(NewDevice(busAddress));
            using (var channel = new ObtanorDpv1Channel("DP-1", segment))
            {
                Assert.True(channel.Attach((IDtm)dtm));
                Assert.True(((IDtmOnlineParameter)dtm).DownloadRequest("down-1", string.Empty));
                Assert.True(frame.WaitForEvent("DownloadFinished", 30000), "no download finished: " + string.Join(", ", frame.Events) + "; device: " + string.Join(", ", device.Requests));
                Assert.True(frame.Events.Contains("DownloadFinished True"), string.Join(", ", frame.Events));
                Assert.Equal("IU-CHANGED", Encoding.ASCII.GetString(device.GetRecord(1, 66)).Trim());
            }
        }

        /// <summary>No station answers at the DTM's bus address: the upload fails with the code's message.</summary>
        [Fact]
        public void UploadFromADeviceThatDoesNotAnswerFails()
        {
            var frame = new TestFrame();
            var dtm = Start(frame, out byte busAddress);
            var segment = new ObtanorSegment();
            segment.Add(NewDevice((byte)(busAddress + 1)));
            using (var channel = new ObtanorDpv1Channel("DP-1", segment))
            {
                Assert.True(channel.Attach((IDtm)dtm));
                Assert.True(((IDtmOnlineParameter)dtm).UploadRequest("up-1", string.Empty));
                Assert.True(frame.WaitForEvent("UploadFinished", 30000), "no upload finished: " + string.Join(", ", frame.Events));
                Assert.Contains("UploadFinished False", frame.Events.ToArray());
                Assert.Contains(frame.Events, e => e.StartsWith("Error HD2-GTR-4PA", StringComparison.Ordinal) && e.Contains("Unable to open connection"));
            }
        }
    }
}

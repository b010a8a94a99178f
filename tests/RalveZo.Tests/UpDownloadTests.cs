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

namespace RalveZo.Tests
{
    /// <summary>
    /// The DTM online: its parent channel is the container's Obtanor DPV1 channel, behind which the device stand-in
    /// holds the device's records (slot and index as the DTM's DeviceCommunication.xml describes them: physical block
    /// slot 0, AI blocks 1-8, transducer blocks 9-16, index 16 + relative index), those of the example device file.
    /// </summary>
    public class UpDownloadTests
    {
        private const byte BusAddress = 5;

        /// <summary>
        /// The RalveZo device of the example device file (DeviceStandIns.xml, the device stand-ins' file form): a record for
        /// each parameter that the DTM's device communication describes (blocks as its slots: physical block 0 with the
        /// standard block parameters, AI blocks 1-8, transducer blocks 9-16), at bus address 5.
        /// </summary>
        private static ObtanorDevice NewDevice()
        {
            var file = new XmlDocument();
            file.Load(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DeviceStandIns.xml"));
            return (ObtanorDevice)DeviceFile.ObtanorStations(file).FindStation(BusAddress);
        }

        /// <summary>The frame places the device on its bus: the FDT parameters' bus address.</summary>
        private static void SetBusAddress(RalveZo.Dtm.RalveZo dtm, byte address)
        {
            XmlDocument parameters = new XmlDocument();
            parameters.LoadXml(((IDtmParameter)dtm).GetParameters("FDT"));
            ((XmlElement)parameters.SelectSingleNode("//*[@busAddress]")).SetAttribute("busAddress", address.ToString());
            Assert.True(((IDtmParameter)dtm).SetParameters("FDT", parameters.OuterXml));
        }

        /// <summary>
        /// The frame sets the bus address, hands the DTM its parent channel and uploads: the function manager runs the
        /// upload function, the device model reads the records through the parent channel (channel 1's tag in slot 1,
        /// index 18) and the upload is reported finished.
        /// </summary>
        [Fact]
        public void UploadReadsTheDeviceThroughTheParentChannel()
        {
            PrireLin.Infrastructure.Threading.GuiThreadInformation.RegisterGuiThread(true);
            var frame = new TestFrame();
            RalveZo.Dtm.RalveZo dtm = DtmTests.StartNew(frame);
            SetBusAddress(dtm, BusAddress);
            var segment = new ObtanorSegment();
            ObtanorDevice device = segment.Add(NewDevice());
            device.SetRecord(1, 16 + 2, Encoding.ASCII.GetBytes("TT-101".PadRight(32)));     // channel 1 TAG_DESC
            using (var channel = new ObtanorDpv1Channel("DP-1", segment))
            {
                Assert.True(channel.Attach((IDtm)dtm));
                Assert.True(((IDtmOnlineParameter)dtm).UploadRequest("up-1", string.Empty));
                Assert.True(frame.WaitForEvent("UploadFinished", 30000), "no upload finished: " + string.Join(", ", frame.Events.ToArray()) + "; device: " + string.Join(", ", device.Requests));
                Assert.Contains("UploadFinished True", frame.Events.ToArray());
                Assert.Contains("R 1/18", device.Requests);
            }
        }

        /// <summary>
        /// No station answers at the DTM's bus address: the parent channel refuses the connection, the upload is
        /// reported failed and the frame gets the Obtanor device-model communication's message (062).
        /// </summary>
        [Fact]
        public void UploadFromAnAddressWithoutDeviceReportsTheCommunicationError()
        {
            PrireLin.Infrastructure.Threading.GuiThreadInformation.RegisterGuiThread(true);
            var frame = new TestFrame();
            RalveZo.Dtm.RalveZo dtm = DtmTests.StartNew(frame);
            SetBusAddress(dtm, BusAddress);
            var segment = new ObtanorSegment();
            ObtanorDevice other = segment.Add(new ObtanorDevice(BusAddress + 1));
            using (var channel = new ObtanorDpv1Channel("DP-1", segment))
            {
                Assert.True(channel.Attach((IDtm)dtm));
                Assert.True(((IDtmOnlineParameter)dtm).UploadRequest("up-1", string.Empty));
                Assert.True(frame.WaitForEvent("UploadFinished", 30000), "no upload finished: " + string.Join(", ", frame.Events.ToArray()));
                Assert.Contains("UploadFinished False", frame.Events.ToArray());
                Assert.Empty(other.Requests);
                Assert.Contains(frame.Events.ToArray(), e => e.StartsWith("Error", StringComparison.Ordinal) && e.Contains("Unable to open connection") && e.Contains("No station answers at bus address 5"));
            }
        }

        /// <summary>
        /// The frame downloads: the device model writes its offline values into the device's records (the AI blocks'
        /// target mode Auto over the device's Man) and the download is reported finished.
        /// </summary>
        [Fact]
        public void DownloadWritesTheOfflineValuesIntoTheDevice()
        {
            PrireLin.Infrastructure.Threading.GuiThreadInformation.RegisterGuiThread(true);
            var frame = new TestFrame();
            RalveZo.Dtm.RalveZo dtm = DtmTests.StartNew(frame);
            SetBusAddress(dtm, BusAddress);
            var segment = new ObtanorSegment();
            ObtanorDevice device = segment.Add(NewDevice());
            device.SetRecord(1, 16 + 5, new byte[] { 16 });   // AI block 1 TARGET_MODE: Man
            using (var channel = new ObtanorDpv1Channel("DP-1", segment))
            {
                Assert.True(channel.Attach((IDtm)dtm));
                Assert.True(((IDtmOnlineParameter)dtm).DownloadRequest("down-1", string.Empty));
                Assert.True(frame.WaitForEvent("DownloadFinished", 30000), "no download finished: " + string.Join(", ", frame.Events.ToArray()) + "; device: " + string.Join(", ", device.Requests));
                Assert.True(frame.Events.Contains("DownloadFinished True"), string.Join(", ", frame.Events.ToArray()) + "; device: " + string.Join(", ", device.Requests));
                Assert.Equal(new byte[] { 8 }, device.GetRecord(1, 16 + 5));
            }
        }
    }
}

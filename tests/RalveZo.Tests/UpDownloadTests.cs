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
    /// slot 0, AI blocks 1-8, transducer blocks 9-16, index 16 + relative index).
    /// </summary>
    public class UpDownloadTests
    {
        private const byte BusAddress = 5;

        private static bool WaitFor(TestFrame frame, string prefix, int milliseconds)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (watch.ElapsedMilliseconds < milliseconds)
            {
                Application.DoEvents();
                if (frame.Events.ToArray().Any(e => e.StartsWith(prefix, StringComparison.Ordinal)))
                {
                    return true;
                }
                Thread.Sleep(20);
            }
            return false;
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
        [Fact(Skip = "The upload port is the first open port, so the FDT adapter starts then and writes all its mapped values into the device model's offline session (071 DeviceModelPort.Sequence_WriteCacheToDeviceModel); with the parent channel set, ChannelAssignment.Slot[i].Module is not DA writable there (100 ChannelAssignmentSlot: writable only while communication is off): 'Data object not DA writable: ...OfflineGuiPort-22.ChannelAssignment.Slot[7].Module' and the DbC assertion kills the FDT adapter module")]
        public void UploadReadsTheDeviceThroughTheParentChannel()
        {
            PrireLin.Infrastructure.Threading.GuiThreadInformation.RegisterGuiThread(true);
            var frame = new TestFrame();
            RalveZo.Dtm.RalveZo dtm = DtmTests.StartNew(frame);
            SetBusAddress(dtm, BusAddress);
            var segment = new ObtanorSegment();
            ObtanorDevice device = segment.Add(new ObtanorDevice(BusAddress));
            device.SetRecord(0, 16 + 8, Encoding.ASCII.GetBytes("FW 1.02 ".PadRight(16)));   // SOFTWARE_REVISION
            device.SetRecord(1, 16 + 2, Encoding.ASCII.GetBytes("TT-101".PadRight(32)));     // channel 1 TAG_DESC
            using (var channel = new ObtanorDpv1Channel("DP-1", segment))
            {
                Assert.True(channel.Attach((IDtm)dtm));
                Assert.True(((IDtmOnlineParameter)dtm).UploadRequest("up-1", string.Empty));
                Assert.True(WaitFor(frame, "UploadFinished", 30000), "no upload finished: " + string.Join(", ", frame.Events.ToArray()) + "; device: " + string.Join(", ", device.Requests));
                Assert.Contains("UploadFinished True", frame.Events);
                Assert.Contains("R 1/18", device.Requests);
            }
        }
    }
}

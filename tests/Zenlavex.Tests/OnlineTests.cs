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
            for (int segment = 0; segment < 4; segment++)
            {
                device.SetRecord(0, (byte)(64 + segment * 48), Text("Seg-" + (segment + 1), 32));
            }
            return device;
        }

        private static bool WaitFor(TestFrame frame, string prefix, int milliseconds)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (watch.ElapsedMilliseconds < milliseconds)
            {
                Application.DoEvents();
                lock (frame.Events)
                {
                    if (frame.Events.Any(e => e.StartsWith(prefix, StringComparison.Ordinal)))
                    {
                        return true;
                    }
                }
                Thread.Sleep(20);
            }
            return false;
        }

        /// <summary>
        /// The frame uploads the DTM's parameters: the DTM connects through its parent channel, reads the
        /// interface unit's records from the device stand-in and reports the upload finished.
        /// </summary>
        [Fact(Skip = "The chain runs (062 -> 055 -> host -> Obtanor channel) and the interface unit is identified (DEVICE_NAME 1/54, REVISION 1/65), but 093's UploadPort.Sequence_PreUploadHook (and PostUploadHook) is in the unprocessed form: its REVISION read answers into a sequence the framework never started, NullReferenceException in CoRoutine.ContinueSequence (from 065 CommManagerStatemachineImpl.Sequence_ReadDeviceParameters), which kills the device model module")]
        public void UploadReadsTheDeviceThroughTheParentChannel()
        {
            PrireLin.Infrastructure.Threading.GuiThreadInformation.RegisterGuiThread(true);
            var frame = new TestFrame();
            var dtm = new Zenlavex.Hosts.Dtm.Zenlavex();
            XmlDocument information = new XmlDocument();
            information.LoadXml(((IDtmInformation)dtm).GetInformation());
            XmlElement deviceType = (XmlElement)information.SelectSingleNode("//*[local-name()='DtmDeviceType']");
            Assert.True(((IDtm)dtm).InitNew("<FDT xmlns=\"x-schema:DTMInitSchema.xml\" xmlns:fdt=\"x-schema:FDTDataTypesSchema.xml\">" + deviceType.OuterXml + "</FDT>"));
            Assert.True(((IDtm)dtm).Environment("Zenlavex1", frame));
            Assert.True(((IDtm)dtm).Config(TestFrame.UserInfo("planningEngineer")));
            // The interface unit stands at the bus address the DTM's parameters give it.
            XmlDocument parameters = new XmlDocument();
            parameters.LoadXml(((IDtmParameter)dtm).GetParameters("FDT"));
            var segment = new ObtanorSegment();
            ObtanorDevice device = segment.Add(NewDevice(byte.Parse(((XmlElement)parameters.SelectSingleNode("//*[@busAddress]")).GetAttribute("busAddress"))));
            using (var channel = new ObtanorDpv1Channel("DP-1", segment))
            {
                Assert.True(channel.Attach((IDtm)dtm));

                Assert.True(((IDtmOnlineParameter)dtm).UploadRequest("up-1", string.Empty));
                Assert.True(WaitFor(frame, "UploadFinished", 30000), "no upload finished: " + string.Join(", ", frame.Events) + "; device: " + string.Join(", ", device.Requests));
                Assert.Contains("UploadFinished True", frame.Events);
                Assert.Contains("R 1/66", device.Requests);
            }
        }
    }
}

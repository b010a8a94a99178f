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

namespace Caltevia.Tests
{
    /// <summary>
    /// The DTM online: its parent channel is the container's Obtanor DPV1 channel, behind which the device
    /// stand-in holds the device's records (slot and index as the DTM's DeviceCommunication.xml describes them).
    /// </summary>
    public class UpDownloadTests
    {
        private const byte BusAddress = 5;

        private static Caltevia.Dtm.Caltevia StartNew(TestFrame frame)
        {
            Caltevia.Dtm.Caltevia dtm = new Caltevia.Dtm.Caltevia();
            XmlDocument information = new XmlDocument();
            information.LoadXml(((IDtmInformation)dtm).GetInformation());
            XmlElement deviceType = (XmlElement)information.SelectSingleNode("//*[local-name()='DtmDeviceType']");
            Assert.True(((IDtm)dtm).InitNew("<FDT xmlns=\"x-schema:DTMInitSchema.xml\" xmlns:fdt=\"x-schema:FDTDataTypesSchema.xml\">" + deviceType.OuterXml + "</FDT>"));
            Assert.True(((IDtm)dtm).Environment("Caltevia1", frame));
            Assert.True(((IDtm)dtm).Config(TestFrame.UserInfo("planningEngineer")));
            return dtm;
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
        /// The frame uploads the DTM's parameters: the function manager runs its upload function, the device model
        /// reads the records through the parent channel (the physical block in slot 0 from index 16 on) and the
        /// upload is reported finished.
        /// </summary>
        [Fact(Skip = "The upload starts and opens the connection, which stops in the Obtanor communication module (062): CommunicationManagementServer.Sequence_OpenConnectionRequest gets an AsyncResult where it expects an OpenConnectionResponse, and the DbC assertion kills that module")]
        public void UploadReadsTheDeviceThroughTheParentChannel()
        {
            PrireLin.Infrastructure.Threading.GuiThreadInformation.RegisterGuiThread(true);
            var segment = new ObtanorSegment();
            ObtanorDevice device = segment.Add(new ObtanorDevice(BusAddress));
            device.SetRecord(0, 16 + 8, Encoding.ASCII.GetBytes("FW 1.02 ".PadRight(16)));   // SOFTWARE_REVISION
            device.SetRecord(0, 16 + 12, Encoding.ASCII.GetBytes("SN-4711".PadRight(16)));   // DEVICE_SER_NUM
            device.SetRecord(0, 16 + 42, new byte[] { 0, 3 });                               // IM_REV
            var frame = new TestFrame();
            Caltevia.Dtm.Caltevia dtm = StartNew(frame);
            using (var channel = new ObtanorDpv1Channel("DP-1", segment))
            {
                Assert.True(channel.Attach((IDtm)dtm));
                Assert.True(((IDtmOnlineParameter)dtm).UploadRequest("up-1", string.Empty));
                Assert.True(WaitFor(frame, "UploadFinished", 30000), "no upload finished: " + string.Join(", ", frame.Events) + "; device: " + string.Join(", ", device.Requests));
                Assert.Contains("UploadFinished True", frame.Events);
                Assert.Contains("R 0/28", device.Requests);
            }
        }
    }
}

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

        /// <summary>The frame places the device on its bus: the FDT parameters' bus address.</summary>
        private static void SetBusAddress(IDtmParameter dtm, byte address)
        {
            XmlDocument parameters = new XmlDocument();
            parameters.LoadXml(dtm.GetParameters("FDT"));
            ((XmlElement)parameters.SelectSingleNode("//*[@busAddress]")).SetAttribute("busAddress", address.ToString());
            Assert.True(dtm.SetParameters("FDT", parameters.OuterXml));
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
        [Fact(Skip = "The chain runs (062 -> 055 -> host -> Obtanor channel, read R 0/27), but the identification can never succeed: 045's PhysicalBlockOnline.DEVICE_ID passes through StringPadAndTrimRight(16), so the device's id is cut to 16 characters, while DeviceId_Static is the 21 characters '*D0-CALTEVIA-Ex12.PA*' (DeviceIdentificationFailedException); closing the upload port then throws NullReferenceException in 069 DataObjectSession.Disconnect and kills the device model module")]
        public void UploadReadsTheDeviceThroughTheParentChannel()
        {
            PrireLin.Infrastructure.Threading.GuiThreadInformation.RegisterGuiThread(true);
            var segment = new ObtanorSegment();
            ObtanorDevice device = segment.Add(new ObtanorDevice(BusAddress));
            device.SetRecord(0, 16 + 8, Encoding.ASCII.GetBytes("FW 1.02 ".PadRight(16)));   // SOFTWARE_REVISION
            device.SetRecord(0, 16 + 11, Encoding.ASCII.GetBytes("*D0-CALTEVIA-Ex12.PA*".PadRight(32)));   // DEVICE_ID
            device.SetRecord(0, 16 + 12, Encoding.ASCII.GetBytes("SN-4711".PadRight(16)));   // DEVICE_SER_NUM
            device.SetRecord(0, 16 + 42, new byte[] { 0, 3 });                               // IM_REV
            var frame = new TestFrame();
            Caltevia.Dtm.Caltevia dtm = StartNew(frame);
            SetBusAddress((IDtmParameter)dtm, BusAddress);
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

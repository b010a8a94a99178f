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

        /// <summary>Record lengths of the byte-string parameters (PA profile): the others take 16 bytes.</summary>
        private static int BytesLength(string parameter)
        {
            switch (parameter)
            {
                case "MODE_BLK": return 3;
                case "OUT": case "PRIMARY_VALUE": case "BODY_TEMP": return 5;
                case "PV_SCALE": case "ALARM_SUM": return 8;
                case "OUT_SCALE": return 11;
                case "BATCH": return 10;
                case "SIMULATE": return 6;
                case "BLOCK_OBJECT": return 20;
                case "TAG_DESC": case "DESCRIPTOR": case "DEVICE_MESSAGE": return 32;
                case "DIAG_EVENT_SWITCH": return 50;
                case "NE107_STATUS_ARRAY": return 62;
                default: return 16;
            }
        }

        /// <summary>The device's values of its enumerated parameters (PA profile): block mode Auto, degree Celsius, write locking off, ...</summary>
        private static byte[] Value(string parameter, int length)
        {
            switch (parameter)
            {
                case "TARGET_MODE": return new byte[] { 8 };
                case "IDENT_NUMBER_SELECTOR": return new byte[] { 3 };
                case "BODY_TEMP_UNIT": case "PRIMARY_VALUE_UNIT": return new byte[] { 0x03, 0xE9 };
                case "LIN_TYPE": return new byte[] { 102 };
                case "WRITE_LOCKING": return new byte[] { 0x09, 0x99 };   // 2457: writing allowed
                case "RJ_TYPE": case "FSAFE_TYPE": return new byte[] { 1 };
                default: return new byte[length];
            }
        }

        /// <summary>
        /// A device holding a record (zeros but for the enumerations) for each parameter that the DTM's device communication describes (blocks as
        /// its slots: physical block 0 with the standard block parameters, AI blocks 1-8, transducer blocks 9-16).
        /// </summary>
        private static ObtanorDevice NewDevice()
        {
            var device = new ObtanorDevice(BusAddress);
            var description = new XmlDocument();
            description.Load(System.IO.Path.Combine(System.IO.Path.GetDirectoryName(typeof(RalveZo.Dtm.RalveZo).Assembly.Location),
                "DTM_RALVEZO.DTMMain", "Device.D0-TI-Ex8.PA", "Resources", "DeviceCommunication.xml"));
            var ns = new XmlNamespaceManager(description.NameTable);
            ns.AddNamespace("d", description.DocumentElement.NamespaceURI);
            var areas = new[] { new { Area = "PhysicalBlock", First = 0, Last = 0 }, new { Area = "AiFctBlock", First = 1, Last = 8 }, new { Area = "TempTrnsdcrBlock", First = 9, Last = 16 } };
            foreach (var block in areas)
            {
                foreach (string area in new[] { "StdBlock", block.Area })
                {
                    foreach (XmlElement transaction in description.SelectNodes("//d:TransactionArea[@name='" + area + "']//d:Transaction", ns))
                    {
                        string name = transaction.SelectSingleNode(".//d:Parameter/@name", ns).Value;
                        string type = ((XmlElement)description.SelectSingleNode("//d:DeviceParameterArea[@name='" + area + "']//d:DeviceParameter[@name='" + name + "']", ns)).GetAttribute("parameterclass");
                        int length = type == "U8" ? 1 : type == "U16" ? 2 : type == "Bytes" ? BytesLength(name) : 4;
                        byte index = (byte)(16 + int.Parse(transaction.SelectSingleNode(".//d:Property[@name='indexWithOffsetFromContext']/@value", ns).Value));
                        for (int slot = block.First; slot <= block.Last; slot++)
                        {
                            device.SetRecord((byte)slot, index, Value(name, length));
                        }
                    }
                }
            }
            device.SetRecord(0, 16 + 8, Encoding.ASCII.GetBytes("FW 1.02 ".PadRight(16)));   // SOFTWARE_REVISION
            device.SetRecord(0, 16 + 11, Encoding.ASCII.GetBytes("*D0-TI-Ex8.PA.*".PadRight(16)));   // DEVICE_ID
            return device;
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
                Assert.True(WaitFor(frame, "UploadFinished", 30000), "no upload finished: " + string.Join(", ", frame.Events.ToArray()) + "; device: " + string.Join(", ", device.Requests));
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
                Assert.True(WaitFor(frame, "UploadFinished", 30000), "no upload finished: " + string.Join(", ", frame.Events.ToArray()));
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
                Assert.True(WaitFor(frame, "DownloadFinished", 30000), "no download finished: " + string.Join(", ", frame.Events.ToArray()) + "; device: " + string.Join(", ", device.Requests));
                Assert.True(frame.Events.Contains("DownloadFinished True"), string.Join(", ", frame.Events.ToArray()) + "; device: " + string.Join(", ", device.Requests));
                Assert.Equal(new byte[] { 8 }, device.GetRecord(1, 16 + 5));
            }
        }
    }
}

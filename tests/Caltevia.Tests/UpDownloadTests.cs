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
            return TestFrame.Start(new Caltevia.Dtm.Caltevia(), frame, "Caltevia1");
        }

        /// <summary>The frame places the device on its bus: the FDT parameters' bus address.</summary>
        private static void SetBusAddress(IDtmParameter dtm, byte address)
        {
            XmlDocument parameters = new XmlDocument();
            parameters.LoadXml(dtm.GetParameters("FDT"));
            ((XmlElement)parameters.SelectSingleNode("//*[@busAddress]")).SetAttribute("busAddress", address.ToString());
            Assert.True(dtm.SetParameters("FDT", parameters.OuterXml));
        }

        /// <summary>Record lengths of the byte-string parameters (PA profile): the others take 16 bytes.</summary>
        private static int BytesLength(string parameter)
        {
            switch (parameter)
            {
                case "MODE_BLK": case "CHECK_BACK": case "CHECK_BACK_MASK": case "SIMULATE_D": return 3;
                case "OUT_D": case "SP_D": case "READBACK_D": case "RCAS_IN_D": case "RCAS_OUT_D": case "SENSOR_VALUE_D": case "SENSOR_A_VALUE_D": case "SENSOR_B_VALUE_D": return 2;
                case "DIAGNOSIS": case "DIAGNOSIS_MASK": return 4;
                case "DIAGNOSIS_EXTENSION": case "DIAGNOSIS_MASK_EXTENSION": case "SIMULATE_F": return 6;
                case "ALARM_SUM": case "FEATURE": return 8;
                case "BATCH": return 10;
                case "BLOCK_OBJECT": return 20;
                case "TAG_DESC": case "DESCRIPTOR": case "DEVICE_MESSAGE": case "DEVICE_CERTIFICATION": return 32;
                case "DIAG_EVENT_SWITCH": return 50;
                default: return 16;
            }
        }

        /// <summary>The device's values of its enumerated parameters whose zero the device model doesn't know: block mode Auto, sensor usage A, actuator opening, write locking off.</summary>
        private static byte[] Value(string parameter, int length)
        {
            switch (parameter)
            {
                case "TARGET_MODE": return new byte[] { 8 };
                case "SENSOR_USAGE": return new byte[] { 2 };
                case "ACTUATOR_ACTION": return new byte[] { 1 };
                case "WRITE_LOCKING": return new byte[] { 0x09, 0x99 };   // 2457: writing allowed
                default: return new byte[length];
            }
        }

        /// <summary>
        /// A device holding a record (zeros but for the enumerations) for each parameter that the DTM's device communication describes, in the
        /// slots of its blocks: physical block 0, DO function blocks 1-4, DI function blocks 5-12, VC transducer blocks 13-16; its identification.
        /// </summary>
        private static ObtanorDevice NewDevice()
        {
            var device = new ObtanorDevice(BusAddress);
            var description = new XmlDocument();
            description.Load(System.IO.Path.Combine(System.IO.Path.GetDirectoryName(typeof(Caltevia.Dtm.Caltevia).Assembly.Location),
                "DTM_CALTEVIA.DTMMain", "Device.D0-CALTEVIA-Ex12.PA", "Resources", "DeviceCommunication.xml"));
            var ns = new XmlNamespaceManager(description.NameTable);
            ns.AddNamespace("d", description.DocumentElement.NamespaceURI);
            var areas = new[] { new { Area = "PhysicalBlock", First = 0, Last = 0 }, new { Area = "DOFunctionBlock", First = 1, Last = 4 }, new { Area = "DIFunctionBlock", First = 5, Last = 12 }, new { Area = "VCTransducerBlock", First = 13, Last = 16 } };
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
            device.SetRecord(0, 16 + 11, Encoding.ASCII.GetBytes("*D0-CALTEVIA-Ex12.PA*".Substring(0, 16)));   // DEVICE_ID (16 characters, PA profile)
            device.SetRecord(0, 16 + 12, Encoding.ASCII.GetBytes("SN-4711".PadRight(16)));   // DEVICE_SER_NUM
            device.SetRecord(0, 16 + 42, new byte[] { 0, 3 });                               // IM_REV
            return device;
        }

        /// <summary>
        /// The frame uploads the DTM's parameters: the function manager runs its upload function, the device model
        /// reads the records through the parent channel (the physical block in slot 0 from index 16 on) and the
        /// upload is reported finished.
        /// </summary>
        [Fact]
        public void UploadReadsTheDeviceThroughTheParentChannel()
        {
            PrireLin.Infrastructure.Threading.GuiThreadInformation.RegisterGuiThread(true);
            var segment = new ObtanorSegment();
            ObtanorDevice device = segment.Add(NewDevice());
            var frame = new TestFrame();
            Caltevia.Dtm.Caltevia dtm = StartNew(frame);
            SetBusAddress((IDtmParameter)dtm, BusAddress);
            using (var channel = new ObtanorDpv1Channel("DP-1", segment))
            {
                Assert.True(channel.Attach((IDtm)dtm));
                Assert.True(((IDtmOnlineParameter)dtm).UploadRequest("up-1", string.Empty));
                Assert.True(frame.WaitForEvent("UploadFinished", 30000), "no upload finished: " + string.Join(", ", frame.Events) + "; device: " + string.Join(", ", device.Requests));
                Assert.Contains("UploadFinished True", frame.Events.ToArray());
                Assert.Contains("R 0/28", device.Requests);
            }
        }

        /// <summary>
        /// The frame downloads: the device model writes its offline values into the device's records (DO block 1's
        /// target mode Auto over the device's Man) and the download is reported finished.
        /// </summary>
        [Fact]
        public void DownloadWritesTheOfflineValuesIntoTheDevice()
        {
            PrireLin.Infrastructure.Threading.GuiThreadInformation.RegisterGuiThread(true);
            var segment = new ObtanorSegment();
            ObtanorDevice device = segment.Add(NewDevice());
            device.SetRecord(1, 16 + 5, new byte[] { 16 });   // DO block 1 TARGET_MODE: Man
            var frame = new TestFrame();
            Caltevia.Dtm.Caltevia dtm = StartNew(frame);
            SetBusAddress((IDtmParameter)dtm, BusAddress);
            using (var channel = new ObtanorDpv1Channel("DP-1", segment))
            {
                Assert.True(channel.Attach((IDtm)dtm));
                Assert.True(((IDtmOnlineParameter)dtm).DownloadRequest("down-1", string.Empty));
                Assert.True(frame.WaitForEvent("DownloadFinished", 30000), "no download finished: " + string.Join(", ", frame.Events) + "; device: " + string.Join(", ", device.Requests));
                Assert.True(frame.Events.Contains("DownloadFinished True"), string.Join(", ", frame.Events) + "; device: " + string.Join(", ", device.Requests));
                Assert.Equal(new byte[] { 8 }, device.GetRecord(1, 16 + 5));
            }
        }
    }
}

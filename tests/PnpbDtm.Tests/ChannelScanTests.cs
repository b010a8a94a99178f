using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using FDT12Host.Tests;
using Jigfdt.Fdt100;
using PnioComm.Tests;
using PnpbDtm.Shared;
using ProfinetIOStack;
using Xunit;

namespace PnpbDtm.Tests
{
    /// <summary>
    /// The frame's scan of a PA segment channel of the gateway DTM below the PNIO communication DTM's channel: the
    /// gateway's scanning server reads the segment's live list and the listed slaves' cached identification from the
    /// device stand-in through the parent channel and answers the frame with an FDT scan result.
    /// </summary>
    public class ChannelScanTests : IDisposable
    {
        private const string Ip = "127.0.0.84";
        private readonly DeviceStandIn device = new DeviceStandIn(IPAddress.Parse(Ip)) { VendorId = (ushort)PnpbConst.ManufacturerId, DeviceId = (ushort)PnpbConst.DeviceTypeId, Instance = 1 };

        public ChannelScanTests()
        {
            PrireLin.Infrastructure.Threading.GuiThreadInformation.RegisterGuiThread(true);
            // segment 2 (slot 2): a PA slave at bus address 5, ident 0x081A, its cached identification with the tag PT-101
            byte[] liveList = new byte[4 + 4 * 126];
            BitConverter.GetBytes(0x0003081Au).CopyTo(liveList, 4 + 4 * 5);
            device.SetRecord(0, 2, 1, 0x2000, liveList);
            List<byte> ident = new List<byte> { 1, 0, 0, 1 };
            ident.AddRange(new byte[8 + 40]);
            ident.AddRange(new byte[] { 0, 54, 0x00, 0x1A });
            ident.AddRange(Encoding.ASCII.GetBytes("PT-ORDER".PadRight(20) + "SN1".PadRight(16)));
            ident.AddRange(new byte[] { 0, 3, (byte)'V', 1, 2, 3, 0, 7, 0x97, 0, 0, 1, 1, 1, 0, 0x1E, 1, 54 });
            ident.AddRange(Encoding.ASCII.GetBytes("PT-101".PadRight(32) + "".PadRight(22)));
            device.SetRecord(0, 2, 1, 0x2205, ident.ToArray());
        }

        public void Dispose()
        {
            device.Dispose();
        }

        private static bool WaitFor(Func<bool> condition, int ms = 20000)
        {
            DateTime end = DateTime.Now.AddMilliseconds(ms);
            while (!condition() && DateTime.Now < end)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
            return condition();
        }

        private static void Start(IDtm dtm, string systemTag, IFdtContainer frame)
        {
            XmlDocument information = new XmlDocument();
            information.LoadXml(((IDtmInformation)dtm).GetInformation());
            string deviceType = ((XmlElement)information.SelectSingleNode("//*[local-name()='DtmDeviceType']")).OuterXml;
            Assert.True(dtm.InitNew("<FDT xmlns=\"x-schema:DTMInitSchema.xml\" xmlns:fdt=\"x-schema:FDTDataTypesSchema.xml\">" + deviceType + "</FDT>"));
            Assert.True(dtm.Environment(systemTag, frame));
            Assert.True(dtm.Config(TestFrame.UserInfo("planningEngineer")));
        }

        [Fact]
        public void ScanOfASegmentChannelFindsItsPaSlave()
        {
            ProjectFrame frame = new ProjectFrame();
            PnioComm.Dtm.Dtm pnio = new PnioComm.Dtm.Dtm();
            Start(pnio, "PnioComm1", frame);
            Assert.True(((IDtm)pnio).SetCommunication(null));
            object first = 1;
            IFdtCommunication parent = (IFdtCommunication)((IDtmChannel)pnio).GetChannels().get_Item(ref first);

            PnpbDtm.Dtm.Dtm dtm = new PnpbDtm.Dtm.Dtm();
            frame.Children["Gateway1"] = dtm;
            Start(dtm, "Gateway1", frame);
            XmlDocument parameters = new XmlDocument();
            parameters.LoadXml(((IDtmParameter)dtm).GetParameters("FDT"));
            XmlElement network = (XmlElement)parameters.SelectSingleNode("//*[local-name()='Network']");
            network.SetAttribute("nameOfStation", "gateway-1");
            network.SetAttribute("dynIpAddress", "0");
            network.SetAttribute("ipAddress", Ip);
            Assert.True(((IDtmParameter)dtm).SetParameters("FDT", parameters.OuterXml));
            Assert.True(((IDtm)dtm).SetCommunication(parent));

            IFdtChannelScan segment2 = ((IDtmChannel)dtm).GetChannels().Cast<IFdtChannel>().OfType<IFdtChannelScan>()
                .Single(c => ((IFdtChannel)c).GetChannelPath().EndsWith("Segment2"));
            Assert.True(segment2.ScanRequest("9", "<FDT xmlns=\"x-schema:FDTTopologyScanRequestSchema.xml\" xmlns:fdt=\"x-schema:FDTDataTypesSchema.xml\"><ScanMode scanMode=\"FromSegmentPlus1\" fdt:busCategory=\"036D1499-387B-11D4-86E1-00E0987270B9\"/></FDT>"));

            Assert.True(WaitFor(() => frame.Events.Any(e => e.StartsWith("ScanResponse"))), "no scan response; " + string.Join(" | ", frame.Events));
            XmlDocument response = new XmlDocument();
            response.LoadXml(frame.Events.First(e => e.StartsWith("ScanResponse")).Substring("ScanResponse ".Length));
            // the FDT Obtanor scan identification: the slave's address with its tag ("address;tag", as the adapter's
            // SetChildrenAdresses reads it back) and its ident number
            XmlElement result = (XmlElement)response.SelectSingleNode("//*[local-name()='ScanIdentifications']");
            Assert.Equal("final", result.GetAttribute("resultState"));
            XmlElement slave = (XmlElement)result.SelectSingleNode("*[local-name()='ScanIdentification_DP']");
            Assert.True(result.ChildNodes.Count == 1 && slave != null, response.OuterXml);
            Assert.Equal("5;PT-101", ((XmlElement)slave.SelectSingleNode("*[local-name()='IdAddress']")).GetAttribute("slaveAddress", "x-schema:FDTObtanorIdentSchema.xml"));
            Assert.Equal("081A", ((XmlElement)slave.SelectSingleNode("*[local-name()='IdTypeID']")).GetAttribute("identNumber", "x-schema:FDTObtanorIdentSchema.xml"));
            Assert.Contains(device.Received, m => m.Slot == 2 && m.Index == 0x2000);
        }
    }
}

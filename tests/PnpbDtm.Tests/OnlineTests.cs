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
    /// The gateway online under the PNIO communication DTM: the frame hands the gateway DTM the communication DTM's
    /// Profinet IO channel; behind it, on a loopback address, the device stand-in holds the gateway's records (the
    /// layout of the device application's Resources/DeviceCommunication.xml): its I&amp;M0 and name of station, and
    /// per PA segment (slot) the live list of the PA slaves with their cached identification.
    /// </summary>
    public class OnlineTests : IDisposable
    {
        private const string Ip = "127.0.0.83";
        private readonly DeviceStandIn device = new DeviceStandIn(IPAddress.Parse(Ip)) { VendorId = (ushort)PnpbConst.ManufacturerId, DeviceId = (ushort)PnpbConst.DeviceTypeId, Instance = 1 };

        public OnlineTests()
        {
            PrireLin.Infrastructure.Threading.GuiThreadInformation.RegisterGuiThread(true);
            device.SetRecord(0, 0, 1, 0xFBFF, new byte[10]);
            device.SetRecord(0, 0, 1, 0xAFF0, IaM0("HD2-GTR-4PA.PN"));
            // the gateway's own records (slot 0, 0x1000-0x1013): numbers big-endian, names ASCII, the XML documents in
            // the bytes 069's ByteArrayToUnicodeString decodes (UTF-8)
            Gateway(0x1000, Encoding.ASCII.GetBytes("gateway-1"));
            Gateway(0x1001, 1);
            Gateway(0x1002, Encoding.UTF8.GetBytes("<NetworkInfo><Mac>00:00:00:00:00:53</Mac><Ipv4><IpConfSrc>1</IpConfSrc><Ip>" + Ip + "</Ip><NetMask>255.0.0.0</NetMask><Gateway>0.0.0.0</Gateway></Ipv4></NetworkInfo>"));
            Gateway(0x1003, 1);
            Gateway(0x1004, Encoding.UTF8.GetBytes("<IOConnections><Connection type=\"IO_CONN_TYPE_NON_REDUNDANT\" controllerName=\"plc-1\" controllerIP=\"127.0.0.1\" /></IOConnections>"));
            Gateway(0x1005, Encoding.UTF8.GetBytes("<LldpInfo />"));
            Gateway(0x1006, Encoding.ASCII.GetBytes("mrp-1"));
            Gateway(0x1007, 0, 0, 0, 0);
            Gateway(0x1008, 0);
            Gateway(0x1009, 0, 0, 0x0B, 0xB8);
            Gateway(0x1010, 0);
            Gateway(0x1011, 127, 0, 0, 1);
            Gateway(0x1012, 0, 0, 0, 0);
            Gateway(0x1013, 0x07, 0xE8, 1, 2, 3, 4, 5);
            // the four PA segments (slot 1-4): live list, counters, times, diagnosis; segment 2 lists a PA slave at bus
            // address 5 (ident 0x081A) with its diagnosis and its cached identification with the tag PT-101
            device.SetRecord(0, 2, 1, 0x0105, new byte[] { 0, 0, 0, 0, 0, 0x04, 0, 2, 0x08, 0x1A });
            device.SetRecord(0, 2, 1, 0x2205, IdentData(0x001A, "PT-ORDER", "PT-101"));
            for (ushort segment = 1; segment <= 4; segment++)
            {
                device.SetRecord(0, segment, 1, 0x2000, segment == 2 ? LiveList(5, 0x0003081Au) : new byte[4]);
                for (ushort index = 0x2001; index <= 0x2007; index++)
                    device.SetRecord(0, segment, 1, index, index == 0x2003 || index == 0x2004 || index == 0x2007 ? new byte[4] : new byte[1]);
            }
        }

        private void Gateway(ushort index, params byte[] data)
        {
            device.SetRecord(0, 0, 1, index, data);
        }

        public void Dispose()
        {
            device.Dispose();
        }

        private static byte[] IaM0(string orderId)
        {
            List<byte> b = new List<byte> { 0x00, 0x20, 0x00, 0x38, 1, 0, 0x01, 0x1E };
            b.AddRange(Encoding.ASCII.GetBytes(orderId.PadRight(20)));
            b.AddRange(Encoding.ASCII.GetBytes("0001".PadRight(16)));
            b.AddRange(new byte[] { 0, 1, (byte)'V', 1, 1, 0, 0, 0, 0, 1, 0xF6, 0, 0, 0x1E });
            return b.ToArray();
        }

        /// <summary>A segment's live list: 4 header bytes, one little-endian entry per bus address.</summary>
        private static byte[] LiveList(int address, uint entry)
        {
            byte[] list = new byte[4 + 4 * 126];
            BitConverter.GetBytes(entry).CopyTo(list, 4 + 4 * address);
            return list;
        }

        /// <summary>The cached identification record of a PA slave (068's PAScanningSupport's layout) with I&amp;M0 and I&amp;M1.</summary>
        private static byte[] IdentData(ushort manufacturer, string orderId, string tag)
        {
            List<byte> b = new List<byte> { 1, 0, 0, 1 };
            b.AddRange(new byte[8 + 40]);
            b.Add(0); b.Add(54);
            b.Add((byte)(manufacturer >> 8)); b.Add((byte)manufacturer);
            b.AddRange(Encoding.ASCII.GetBytes(orderId.PadRight(20)));
            b.AddRange(Encoding.ASCII.GetBytes("SN1".PadRight(16)));
            b.AddRange(new byte[] { 0, 3, (byte)'V', 1, 2, 3, 0, 7, 0x97, 0, 0, 1, 1, 1, 0, 0x1E });
            b.Add(1); b.Add(54);
            b.AddRange(Encoding.ASCII.GetBytes(tag.PadRight(32)));
            b.AddRange(Encoding.ASCII.GetBytes("".PadRight(22)));
            return b.ToArray();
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

        private static string DeviceTypeOf(IDtmInformation dtm)
        {
            XmlDocument information = new XmlDocument();
            information.LoadXml(dtm.GetInformation());
            return ((XmlElement)information.SelectSingleNode("//*[local-name()='DtmDeviceType']")).OuterXml;
        }

        private static void Start(IDtm dtm, string systemTag, IFdtContainer frame)
        {
            Assert.True(dtm.InitNew("<FDT xmlns=\"x-schema:DTMInitSchema.xml\" xmlns:fdt=\"x-schema:FDTDataTypesSchema.xml\">" + DeviceTypeOf((IDtmInformation)dtm) + "</FDT>"));
            Assert.True(dtm.Environment(systemTag, frame));
            Assert.True(dtm.Config(TestFrame.UserInfo("planningEngineer")));
        }

        /// <summary>The gateway DTM below the communication DTM's channel, its station name and address set by the frame.</summary>
        private PnpbDtm.Dtm.Dtm StartGateway(ProjectFrame frame)
        {
            PnioComm.Dtm.Dtm pnio = new PnioComm.Dtm.Dtm();
            Start(pnio, "PnioComm1", frame);
            Assert.True(((IDtm)pnio).SetCommunication(null));
            object first = 1;
            IFdtCommunication channel = (IFdtCommunication)((IDtmChannel)pnio).GetChannels().get_Item(ref first);

            PnpbDtm.Dtm.Dtm dtm = new PnpbDtm.Dtm.Dtm();
            frame.Children["Gateway1"] = dtm;
            Start(dtm, "Gateway1", frame);
            XmlDocument parameters = new XmlDocument();
            parameters.LoadXml(((IDtmParameter)dtm).GetParameters("FDT"));
            XmlElement network = (XmlElement)parameters.SelectSingleNode("//*[local-name()='Network']");
            Assert.True(network != null, parameters.OuterXml);
            network.SetAttribute("nameOfStation", "gateway-1");
            network.SetAttribute("dynIpAddress", "0");
            network.SetAttribute("ipAddress", Ip);
            Assert.True(((IDtmParameter)dtm).SetParameters("FDT", parameters.OuterXml));
            Assert.True(((IDtm)dtm).SetCommunication(channel));
            return dtm;
        }

        /// <summary>The frame opens a function's control: the DTM's GUI class, initialised with the function call.</summary>
        private static PnpbDtm.Dtm.DtmGui Open(PnpbDtm.Dtm.Dtm dtm, string name, Form form, ProjectFrame frame)
        {
            XmlDocument functions = new XmlDocument();
            functions.LoadXml(((IDtm)dtm).GetFunctions(string.Empty));
            XmlElement function = functions.SelectNodes("//*[@functionId]").Cast<XmlElement>().First(e => e.OuterXml.Contains(name));
            string call = "<FDT xmlns=\"x-schema:DTMFunctionCallSchema.xml\" xmlns:f=\"x-schema:DTMFunctionsSchema.xml\"><FDTFunctionCall f:functionId=\"" + function.GetAttribute("functionId") + "\" /></FDT>";
            PnpbDtm.Dtm.DtmGui gui = new PnpbDtm.Dtm.DtmGui { Dock = DockStyle.Fill };
            form.Controls.Add(gui);
            form.Show();
            Assert.True(((IDtmActiveXControl)gui).Init("gui-1", call, (IDtm)dtm), "the screen did not open; " + string.Join(" | ", frame.Events));
            return gui;
        }

        private static IEnumerable<Control> All(Control parent)
        {
            return parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));
        }

        private string Trace(ProjectFrame frame)
        {
            return string.Join(" | ", frame.Events) + "; device: " + string.Join(" | ", device.Received.Select(m => m.Operation + " " + m.Slot + "/" + m.Index));
        }

        /// <summary>The frame opens a screen of the gateway online: it connects through the parent channel to the device.</summary>
        private PnpbDtm.Dtm.DtmGui OpenOnline(string function, Form form, ProjectFrame frame)
        {
            PnpbDtm.Dtm.DtmGui gui = Open(StartGateway(frame), function, form, frame);
            Assert.True(WaitFor(() => device.OpenSessions == 1), "no connection; " + Trace(frame));
            return gui;
        }

        /// <summary>
        /// The online screen connects through the channel: it reads the gateway's records and each segment's live
        /// list from the device; the background read of the PA slave listed on segment 2 brings its tag to that page's list.
        /// </summary>
        [Fact]
        public void OnlineScreenReadsTheGatewayAndItsSegmentsThroughTheParentChannel()
        {
            ProjectFrame frame = new ProjectFrame();
            using (Form form = new Form { Width = 1024, Height = 700 })
            {
                PnpbDtm.Dtm.DtmGui gui = OpenOnline("Online Parameterization", form, frame);
                Assert.True(WaitFor(() => Enumerable.Range(1, 4).All(slot => device.Received.Any(m => m.Slot == slot && m.Index == 0x2000))), "not every live list read; " + Trace(frame));
                TabControl tabs = All(gui).OfType<TabControl>().Single(t => t.Name == "tabcontrolOnline");
                tabs.SelectedTab = tabs.TabPages["tabpageSegment2"];
                Gui.Online.LiveListTable liveList = All(tabs.SelectedTab).OfType<Gui.Online.LiveListTable>().Single();
                Xceed.Grid.GridControl grid = ((PrireLin.Frameworks.GUIBase.StandardControls.Grid.CodiaGrid)typeof(Gui.Online.LiveListTable)
                    .GetField("gridLiveList", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(liveList)).InnerGridControl;
                Assert.True(WaitFor(() => grid.DataRows.Count == 1 && "PT-101".Equals(grid.DataRows[0].Cells[2].Value as string)), "no tag of the slave; " + Trace(frame));
            }
        }

        /// <summary>The diagnosis screen (read-only, on the online screen) reads the gateway's system diagnosis through the channel.</summary>
        [Fact(Skip = "timing-dependent licence state: the licence stand-in refuses the online session; where the refusal (Licensing.IsSessionLicensed false) reaches the screen (about 1 run in 4 after DiagnosisScreenIsReadOnly) the GUI manager disables the session, no parameter is activated or subscribed and only the DAP's own LocateTimeout (0x1009, every 200 ms) is read; in the other runs the screen never gets a licence state (Uninitialized) and reads 0x1007")]
        public void DiagnosisScreenReadsTheGatewaysDiagnosisThroughTheParentChannel()
        {
            ProjectFrame frame = new ProjectFrame();
            using (Form form = new Form { Width = 1024, Height = 700 })
            {
                OpenOnline("Diagnosis view", form, frame);
                Assert.True(All(form).OfType<PnpbDtm.Gui.Diagnosis.DiagnosisGui>().Any(), "not the diagnosis screen");
                Assert.True(WaitFor(() => device.Received.Any(m => m.Slot == 0 && m.Index == 0x1007)), "no read of the diagnosis; " + Trace(frame));
            }
        }

        /// <summary>A gateway that doesn't answer: the screen's connection fails with the communication's message.</summary>
        [Fact]
        public void AGatewayThatDoesNotAnswerGivesTheConnectionError()
        {
            device.Answering = false;
            ProjectFrame frame = new ProjectFrame();
            using (Form form = new Form { Width = 1024, Height = 700 })
            {
                Open(StartGateway(frame), "Online Parameterization", form, frame);
                Assert.True(WaitFor(() => frame.Events.Any(e => e.StartsWith("Error") && e.Contains("Unable to open connection"))), "no connection error; " + Trace(frame));
                Assert.Equal(0, device.OpenSessions);
            }
        }
    }
}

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
using Calveto.Dortador.Gui.AddressManagement;
using ProfinetIOStack;
using Xunit;

namespace Calveto.Tests
{
    /// <summary>
    /// The switch online under the PNIO communication DTM: the frame hands the Calveto DTM the communication DTM's
    /// Profinet IO channel; behind it, on a loopback address, the device stand-in holds the switch's records: its I&amp;M0
    /// (the device identification) and, per spur (slot), the live list of the Obtanor devices and their cached
    /// identification (the layout of the device application's Resources/DeviceCommunication.xml).
    /// </summary>
    public class OnlineTests : IDisposable
    {
        private const string Ip = "127.0.0.74";
        private readonly DeviceStandIn device = new DeviceStandIn(IPAddress.Parse(Ip)) { VendorId = 0x11E, DeviceId = 0x0A24, Instance = 1 };

        public OnlineTests()
        {
            PrireLin.Infrastructure.Threading.GuiThreadInformation.RegisterGuiThread(true);
            device.SetRecord(0, 0, 1, 0xAFF0, IaM0("DORTADOR11-PN-IC24-X"));
            device.SetRecord(0, 0, 1, 0xFBFF, new byte[10]);
            for (ushort spur = 1; spur <= 24; spur++)
                device.SetRecord(0, spur, 1, 0x2000, new byte[4 + 4 * 126]);
            // spur 3: the live list with a device at bus address 5 (ident 0x081A), its cached I&M with the tag PT-101
            device.SetRecord(0, 3, 1, 0x2000, LiveList(5, 0x0003081Au));
            device.SetRecord(0, 3, 1, 0x2205, IdentData(0x081A, "PT-ORDER", "PT-101"));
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
            b.AddRange(new byte[] { 0, 1, (byte)'V', 1, 0, 0, 0, 0, 0, 1, 0xF6, 0, 0, 0x1E });
            return b.ToArray();
        }

        /// <summary>The spur's live list: 4 header bytes, one little-endian entry per bus address.</summary>
        private static byte[] LiveList(int address, uint entry)
        {
            byte[] list = new byte[4 + 4 * 126];
            BitConverter.GetBytes(entry).CopyTo(list, 4 + 4 * address);
            return list;
        }

        /// <summary>The cached identification record of a PA device (068's PAScanningSupport's layout) with I&amp;M0 and I&amp;M1.</summary>
        private static byte[] IdentData(ushort manufacturer, string orderId, string tag)
        {
            List<byte> b = new List<byte> { 1, 0, 0, 1 };
            b.AddRange(new byte[8 + 40]);
            b.Add(0); b.Add(54);
            b.AddRange(new byte[] { 0, 0, 0, 0, 0, 0, 0, 0, 0, 0 });
            b.Add((byte)(manufacturer >> 8)); b.Add((byte)manufacturer);
            b.AddRange(Encoding.ASCII.GetBytes(orderId.PadRight(20)));
            b.AddRange(Encoding.ASCII.GetBytes("SN1".PadRight(16)));
            b.AddRange(new byte[] { 0, 1, (byte)'V', 1, 0, 0, 0, 0, 0x97, 0, 0, 1, 0, 0x1E });
            while (b.Count < 4 + 8 + 40 + 2 + 54) b.Add(0);
            b.Add(1); b.Add(54);
            b.AddRange(new byte[10]);
            b.AddRange(Encoding.ASCII.GetBytes(tag.PadRight(32)));
            b.AddRange(Encoding.ASCII.GetBytes("".PadRight(22)));
            while (b.Count < 4 + 8 + 40 + 2 + 54 + 2 + 54) b.Add(0);
            return b.ToArray();
        }

        /// <summary>The communication DTM (the root: no parent) and its Profinet IO channel.</summary>
        private static IFdtCommunication StartChannel(ProjectFrame frame)
        {
            PnioComm.Dtm.Dtm pnio = TestFrame.Start(new PnioComm.Dtm.Dtm(), frame, "PnioComm1");
            Assert.True(((IDtm)pnio).SetCommunication(null));
            object first = 1;
            return (IFdtCommunication)((IDtmChannel)pnio).GetChannels().get_Item(ref first);
        }

        /// <summary>The switch DTM below the channel, its station name and address set by the frame.</summary>
        private static Calveto.Dortador.Dtm.Dtm StartSwitch(ProjectFrame frame, IFdtCommunication channel)
        {
            Calveto.Dortador.Dtm.Dtm dtm = new Calveto.Dortador.Dtm.Dtm();
            XmlDocument information = new XmlDocument();
            information.LoadXml(((IDtmInformation)dtm).GetInformation());
            XmlElement deviceType = information.SelectNodes("//*[local-name()='DtmDeviceType']").Cast<XmlElement>()
                .Single(e => e.GetAttribute("subDeviceType") == "Dortador-IC24");
            frame.Children["Switch1"] = dtm;
            Assert.True(((IDtm)dtm).InitNew("<FDT xmlns=\"x-schema:DTMInitSchema.xml\" xmlns:fdt=\"x-schema:FDTDataTypesSchema.xml\">" + deviceType.OuterXml + "</FDT>"));
            Assert.True(((IDtm)dtm).Environment("Switch1", frame));
            Assert.True(((IDtm)dtm).Config(TestFrame.UserInfo("planningEngineer")));
            XmlDocument parameters = new XmlDocument();
            parameters.LoadXml(((IDtmParameter)dtm).GetParameters("FDT"));
            XmlElement network = (XmlElement)parameters.SelectSingleNode("//*[local-name()='Network']");
            network.SetAttribute("nameOfStation", "switch-1");
            network.SetAttribute("dynIpAddress", "0");
            network.SetAttribute("ipAddress", Ip);
            Assert.True(((IDtmParameter)dtm).SetParameters("FDT", parameters.OuterXml));
            Assert.True(((IDtm)dtm).SetCommunication(channel));
            return dtm;
        }

        /// <summary>The frame opens a function's control: the DTM's GUI class, initialised with the function call.</summary>
        private static Calveto.Dortador.Dtm.DtmGui Open(Calveto.Dortador.Dtm.Dtm dtm, string name, Form form, ProjectFrame frame)
        {
            XmlDocument functions = new XmlDocument();
            functions.LoadXml(((IDtm)dtm).GetFunctions(string.Empty));
            XmlElement function = functions.SelectNodes("//*[@functionId]").Cast<XmlElement>().First(e => e.OuterXml.Contains(name));
            string call = "<FDT xmlns=\"x-schema:DTMFunctionCallSchema.xml\" xmlns:f=\"x-schema:DTMFunctionsSchema.xml\"><FDTFunctionCall f:functionId=\"" + function.GetAttribute("functionId") + "\" /></FDT>";
            Calveto.Dortador.Dtm.DtmGui gui = new Calveto.Dortador.Dtm.DtmGui { Dock = DockStyle.Fill };
            form.Controls.Add(gui);
            form.Show();
            Assert.True(((IDtmActiveXControl)gui).Init("gui-1", call, (IDtm)dtm), "the screen did not open; " + string.Join(" | ", frame.Events));
            return gui;
        }

        private static T Find<T>(Control parent) where T : Control
        {
            foreach (Control child in parent.Controls)
            {
                T found = child as T ?? Find<T>(child);
                if (found != null)
                    return found;
            }
            return null;
        }

        /// <summary>
        /// The address management screen connects through the channel (the PNIO channel finds the switch by the system
        /// tag the frame gave it) and scans every spur's live list and the listed device's identification; the licence
        /// check refuses (the licence server's stand-in), so the screen stays disabled.
        /// </summary>
        [Fact]
        public void AddressManagementScansTheSpursThroughTheParentChannel()
        {
            ProjectFrame frame = new ProjectFrame();
            IFdtCommunication channel = StartChannel(frame);
            Calveto.Dortador.Dtm.Dtm dtm = StartSwitch(frame, channel);
            using (Form form = new Form { Width = 1024, Height = 700 })
            {
                Open(dtm, "Address Management", form, frame);
                Func<string> trace = () => string.Join(" | ", frame.Events) + "; device: " + string.Join(" | ", device.Received.Select(m => m.Operation + " " + m.Slot + "/" + m.Index));
                Assert.True(TestFrame.WaitFor(() => device.Received.Any(m => m.Index == 0x2000 && m.Slot == 3)), "no live list read; " + trace());
                Assert.True(TestFrame.WaitFor(() => device.Received.Any(m => m.Index == 0x2205 && m.Slot == 3)), "no read of the device's identification; " + trace());
                // the licence server (its stand-in always refuses) leaves the screen disabled: the list is not shown
                AddressManagementGui screen = Find<AddressManagementGui>(form);
                PrireLin.Frameworks.GUIBase.GuiManager gui = (PrireLin.Frameworks.GUIBase.GuiManager)typeof(PrireLin.Frameworks.GUIBase.BaseControls.BaseForm)
                    .GetField("guiManager", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(screen);
                Assert.True(TestFrame.WaitFor(() => gui.LicenseState == PrireLin.Frameworks.GUIBase.LicenseState.NotLicensed), "licence state " + gui.LicenseState);
                Assert.True((gui.SessionState & PrireLin.Frameworks.GUIBase.SessionState.Disabled) != 0, "session " + gui.SessionState);
            }
        }
    }
}

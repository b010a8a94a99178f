using System;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using FDT12Host.Tests;
using GUIBase.Tests;
using Jigfdt.Fdt100;
using PF.FT.Communication.Pfdcp;
using PrireLin.Frameworks.GUIBase.StandardControls.Wizard;
using ProfinetIOStack;
using Xunit;

namespace PnioComm.Tests
{
    /// <summary>
    /// The communication DTM's topology function as the frame opens it, with a device on the segment and a
    /// device DTM for it in the catalogue: the scan, merge and apply run behind the offline session's licence,
    /// which the licence server's stand-in refuses.
    /// </summary>
    public class TopologyApplyTests : IDisposable
    {
        private const string ProfinetIO = "DFC98364-DAB8-493B-BB92-23B3F92FEBCD";
        private readonly DeviceStandIn device = new DeviceStandIn(IPAddress.Parse("127.0.0.91")) { VendorId = 0x11E, DeviceId = 0x0A01, Instance = 1 };
        private readonly PnioDeviceStation station;

        public TopologyApplyTests()
        {
            PrireLin.Infrastructure.Threading.GuiThreadInformation.RegisterGuiThread(true);
            station = new PnioDeviceStation(device, "device-t", "Test device", new byte[] { 0, 0x0A, 0x1B, 0x2C, 0x3D, 0x91 });
            PfdcpSegment.Attach(station);
        }

        public void Dispose()
        {
            PfdcpSegment.Detach(station);
            device.Dispose();
        }

        /// <summary>A catalogue entry of a Profinet device DTM for the stand-in's manufacturer and device id.</summary>
        private const string DeviceDtmInfo = "<dtmi:DtmInfo><dtmi:DtmDeviceTypes><fdt:DtmDeviceType manufacturerId=\"286\" deviceTypeId=\"2561\">"
            + "<fdt:VersionInformation name=\"Test device\" vendor=\"Test\" version=\"1.0\" date=\"2020-01-01\"/>"
            + "<fdt:BusCategories><fdt:BusCategory busCategory=\"" + ProfinetIO + "\" busCategoryName=\"Profinet IO\"><fdt:CommunicationTypeEntry communicationType=\"required\"/></fdt:BusCategory></fdt:BusCategories>"
            + "</fdt:DtmDeviceType></dtmi:DtmDeviceTypes></dtmi:DtmInfo>";

        private static void Next(Wizard wizard)
        {
            wizard.PerformNext();
            GuiHost<Gui.Topology.TopologyGui>.Pump();
        }

        /// <summary>
        /// The licence server's stand-in refuses the offline session's licence: the topology screen opens through the
        /// DTM's GUI class and its wizard enters the scan page, but the screen's session stays disabled, so the scan
        /// page's start command never runs and no child DTM is created.
        /// </summary>
        [Fact]
        public void TopologyScreenStaysDisabledWhenTheLicenceIsRefused()
        {
            ProjectFrame frame = new ProjectFrame { DtmInfos = DeviceDtmInfo };
            PnioComm.Dtm.Dtm dtm = TestFrame.Start(new PnioComm.Dtm.Dtm(), frame, "PnioComm1");
            Assert.True(((IDtm)dtm).SetCommunication(null), "SetCommunication");

            XmlDocument functions = new XmlDocument();
            functions.LoadXml(((IDtm)dtm).GetFunctions(string.Empty));
            XmlElement topology = (XmlElement)functions.SelectSingleNode("//*[local-name()='Function'][@label='Topology Scan']");
            string call = "<FDT xmlns=\"x-schema:DTMFunctionCallSchema.xml\" xmlns:f=\"x-schema:DTMFunctionsSchema.xml\"><FDTFunctionCall f:functionId=\"" + topology.GetAttribute("functionId") + "\" /></FDT>";
            PnioComm.Dtm.DtmGui gui = new PnioComm.Dtm.DtmGui();
            using (Form form = new Form { Width = 1024, Height = 700 })
            {
                form.Controls.Add(gui);
                form.Show();
                Assert.True(((IDtmActiveXControl)gui).Init("1", call, dtm), "Init; " + string.Join(" | ", frame.Events));
                Assert.True(TestFrame.WaitFor(() => gui.Controls.OfType<Gui.Topology.TopologyGui>().Any()), string.Join(" | ", frame.Events));
                Gui.Topology.TopologyGui screen = gui.Controls.OfType<Gui.Topology.TopologyGui>().Single();
                Wizard wizard = (Wizard)typeof(Gui.Topology.TopologyGui).GetField("wizardTopologyScan", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(screen);
                ProgressWizardPage scan = (ProgressWizardPage)typeof(Gui.Topology.TopologyGui).GetField("wizardpageDeviceScan", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(screen);
                PrireLin.Frameworks.GUIBase.GuiManager manager = (PrireLin.Frameworks.GUIBase.GuiManager)typeof(PrireLin.Frameworks.GUIBase.BaseControls.BaseForm)
                    .GetField("guiManager", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(screen);

                Assert.True(TestFrame.WaitFor(() => wizard.SelectedIndex == 0), "the wizard shows no page");
                Assert.True(TestFrame.WaitFor(() => manager.LicenseState == PrireLin.Frameworks.GUIBase.LicenseState.NotLicensed), "licence state " + manager.LicenseState);
                Next(wizard); // intro -> scan
                Assert.Same(scan, wizard.SelectedPage);
                Assert.True((manager.SessionState & PrireLin.Frameworks.GUIBase.SessionState.Disabled) != 0, "session " + manager.SessionState);
                Assert.False(TestFrame.WaitFor(() => scan.CommandResult != default(PrireLin.DataTypes.ECommandState), 2000), "scan: " + scan.CommandResult);
                Assert.True(((IDtmActiveXControl)gui).PrepareToRelease());
            }
            Assert.DoesNotContain(frame.Events, e => e.StartsWith("CreateChild"));
        }
    }
}

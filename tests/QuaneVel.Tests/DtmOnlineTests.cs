using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using Jigfdt.Fdt100;
using ObtanorDeviceStandIn;
using OEMFDTContainer.Runtime;
using PWBaseAddin.BaseClasses;
using PWBaseAddin.TopologyScan.Classes;
using PWBaseAddin.TopologyScan.Classes.Actions;
using PWBaseAddin.TopologyScan.Classes.Issues;
using PWID.Enumerations;
using PWID.EventArgs;
using PWID.Interfaces;
using Xunit;

namespace QuaneVel.Tests
{
    /// <summary>
    /// Each DTM's online job as a run does it: the DTMs added from the catalogue through the main window (kernel,
    /// PWDO, container stand-in), the devices the stand-ins hold from the device file that the setting names (the
    /// tests' own, DtmDevices.xml: the stand-ins start a file once a process, so these tests keep to one), the DTM
    /// reached from its project node.
    /// </summary>
    public class DtmOnlineTests
    {
        /// <summary>
        /// Starts the program with PnioComm and the DTMs registered and the device file (by default the tests' own), adds
        /// PNIO CommDTM at the top of a new project and entry under its channel (none: PNIO CommDTM's node),
        /// and gives the new node's DTM the Profinet station's name and address (none: it keeps its own).
        /// </summary>
        internal static void Run(string[] dtms, string entry, string nameOfStation, string ip, Action<frmMain, IQuaneVelProjectNode> job, string deviceFile = "DtmDevices.xml")
        {
            Installation.RunSta(() =>
            {
                Devices.Register(dtms.Prepend("PnioComm.Dtm").ToArray());
                Environment.SetEnvironmentVariable(FieldbusSegments.DeviceFileSetting, Path.Combine(Path.GetDirectoryName(typeof(DtmOnlineTests).Assembly.Location), deviceFile));
                try
                {
                    ProjectTests.Run("", (application, mainWindow) =>
                    {
                        Assert.True(Installation.CloseMessageBoxes(() => mainWindow.NewProject(), DialogResult.No));
                        IQuaneVelProjectNode node = Devices.Add(mainWindow, null, "PNIO CommDTM");
                        if (entry != null)
                        {
                            node = Devices.Add(mainWindow, Devices.Channel(node), entry);
                            if (nameOfStation != null)
                            {
                                DeviceOnlineTests.Parameters(node, p => Set(p, "//*[local-name()='Network']", "nameOfStation", nameOfStation, "dynIpAddress", "0", "ipAddress", ip));
                            }
                        }
                        job(mainWindow, node);
                    }, answer: DialogResult.Yes);
                }
                finally
                {
                    Environment.SetEnvironmentVariable(FieldbusSegments.DeviceFileSetting, null);
                }
            });
        }

        /// <summary>Sets attributes of the parameters' first element that path selects.</summary>
        private static void Set(XmlDocument parameters, string path, params string[] namesAndValues)
        {
            var target = (XmlElement)parameters.SelectSingleNode(path);
            for (int i = 0; i < namesAndValues.Length; i += 2)
            {
                target.SetAttribute(namesAndValues[i], namesAndValues[i + 1]);
            }
        }

        /// <summary>
        /// PnioComm > the gateway (PnpbDtm; by default the tests' file's gateway-2) > entry at the bus address through the
        /// main window; then job.
        /// </summary>
        internal static void RunUnderGateway(string dtm, string entry, string busAddress, Action<frmMain, IQuaneVelProjectNode, IDtmParameter> job,
            string deviceFile = "DtmDevices.xml", string nameOfStation = "gateway-2", string ip = "127.0.84.3")
        {
            Run(new[] { "PnpbDtm.Dtm", dtm }, "HD2-GTR-4PA.PN", nameOfStation, ip, (mainWindow, gateway) =>
            {
                IQuaneVelProjectNode node = Devices.Add(mainWindow, Devices.Channel(gateway), entry);
                job(mainWindow, node, DeviceOnlineTests.Parameters(node, p => Set(p, "//*[@busAddress]", "busAddress", busAddress)));
            }, deviceFile);
        }

        /// <summary>Upload or Download from the node's menu ends successfully.</summary>
        internal static void Succeeds(frmMain mainWindow, IQuaneVelProjectNode node, string entry)
        {
            QuaneVelEventActionProjectNodeArgs done = DeviceOnlineTests.RunFromMenu(mainWindow, node, entry, entry == "Upload");
            Assert.True(done != null && done.Success, entry + ": " + done?.Exception + " " + string.Join(" | ", modGlobalVariables.SOLRIREL.ErrorHandler.Collection.Select(e => e.Description)));
        }

        /// <summary>
        /// The DTM of entry under PnioComm's channel, set to the file's station, opens its online screen (a control of
        /// the type named screen) from the node's menu's Additional functions in a frame window: the node goes online to
        /// the station, the licence server's stand-in refuses the screen's licence, so its session stays disabled; closing
        /// the window comes back, and the node goes offline.
        /// </summary>
        private static void OnlineScreenOfTheStation_IsRefusedItsLicence_AndCloses(string dtm, string entry, string nameOfStation, string ip, string function, string screen)
        {
            Run(new[] { dtm }, entry, nameOfStation, ip, (mainWindow, node) =>
            {
                ContextMenuStrip menu = new ContextMenuStrip();
                mainWindow.FillNodeMenu(menu.Items, node);
                var functions = (ToolStripMenuItem)MainWindowTests.Item(menu.Items, "Additional functions");
                QuaneVelEnumNodeOnlineState online = 0;
                string licence = null, session = null;
                Assert.True(MainWindowTests.OpenWindow(MainWindowTests.Item(functions.DropDownItems, function).PerformClick, window =>
                {
                    Control control = MainWindowTests.Controls(window).First(c => c.GetType().Name == screen);
                    Type form = control.GetType();
                    while (form.Name != "BaseForm")
                    {
                        form = form.BaseType;
                    }
                    object manager = form.GetField("guiManager", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(control);
                    Func<string, string> state = name => manager.GetType().GetProperty(name).GetValue(manager).ToString();
                    ProjectTests.WaitFor(() => node.OnlineState == QuaneVelEnumNodeOnlineState.ID_OSTATE_CONNECTEDONLINE && state("LicenseState") == "NotLicensed");
                    online = node.OnlineState;
                    licence = state("LicenseState");
                    session = state("SessionState");
                }), string.Join(" | ", Installation.Messages));
                Assert.Equal(QuaneVelEnumNodeOnlineState.ID_OSTATE_CONNECTEDONLINE, online);
                Assert.Equal("NotLicensed", licence);
                Assert.Contains("Disabled", session);
                ProjectTests.WaitFor(() => node.OnlineState != QuaneVelEnumNodeOnlineState.ID_OSTATE_CONNECTEDONLINE);
                Assert.NotEqual(QuaneVelEnumNodeOnlineState.ID_OSTATE_CONNECTEDONLINE, node.OnlineState);
            });
        }

        // PnpbDtm under PnioComm's channel: its online screen goes online to the file's gateway.
        [Fact]
        public void PnpbDtm_UnderPnioCommsChannel_OnlineScreen()
        {
            OnlineScreenOfTheStation_IsRefusedItsLicence_AndCloses("PnpbDtm.Dtm", "HD2-GTR-4PA.PN", "gateway-2", "127.0.84.3", "OnlineParametrisation", "OnlineGui");
        }

        // Calveto's field switch under PnioComm's channel: its address management goes online to the file's switch.
        [Fact]
        public void Calveto_UnderPnioCommsChannel_AddressManagement()
        {
            OnlineScreenOfTheStation_IsRefusedItsLicence_AndCloses("Calveto.Dtm", "DORTADOR11-*-IC24-*", "switch-1", "127.0.84.2", "Address Management", "AddressManagementGui");
        }

        // RalveZo under Spur05 of the file's field switch (Calveto under PnioComm's channel) at the bus address of the
        // file's station on that spur: Upload from its node's menu reads the station's tag through the switch, and the
        // node in the project tree takes it; Download writes a changed one into the station.
        [Fact]
        public void RalveZo_UnderASwitchsSpur_UploadsTheStationsTag_AndDownloadsAChangedOne()
        {
            Run(new[] { "Calveto.Dtm", "RalveZo.Dtm" }, "DORTADOR11-*-IC24-*", "switch-1", "127.0.84.2", (mainWindow, fieldSwitch) =>
            {
                Devices.Channel(fieldSwitch);
                IQuaneVelProjectNode node = Devices.Add(mainWindow, fieldSwitch.Children[4], "D0-TI-Ex8.PA");
                DeviceOnlineTests.Parameters(node, p => Set(p, "//*[@busAddress]", "busAddress", "8"));
                Succeeds(mainWindow, node, "Upload");
                Func<string> shown = () => mainWindow.ProjectTree.Nodes.Find(node.Id, true).Single().Text;
                ProjectTests.WaitFor(() => shown() == "TT-SPUR-8");
                Assert.Equal("TT-SPUR-8", shown());
                DeviceOnlineTests.Parameters(node, p => ((XmlElement)p.SelectSingleNode("//*[local-name()='DtmDevice']")).SetAttribute("tag", "x-schema:FDTDataTypesSchema.xml", "TT-SPUR-9"));
                Succeeds(mainWindow, node, "Download");
                Assert.Equal("TT-SPUR-9", Encoding.ASCII.GetString(((ObtanorDevice)FieldbusSegments.Obtanor.FindStation(8)).GetRecord(0, 18)).Trim());
            });
        }

        // RalveZo under a segment channel of the file's gateway: Properties from its node's menu opens its offline screen
        // (whose comboboxes Mono lays out at no width first) in a frame window, and the window closes.
        [Fact]
        public void RalveZo_UnderAGatewaysSegment_PropertiesOpenAndClose()
        {
            RunUnderGateway("RalveZo.Dtm", "D0-TI-Ex8.PA", "5", (mainWindow, node, dtm) =>
            {
                ContextMenuStrip menu = new ContextMenuStrip();
                mainWindow.FillNodeMenu(menu.Items, node);
                bool screen = false;
                Assert.True(MainWindowTests.OpenWindow(MainWindowTests.Item(menu.Items, "Properties").PerformClick, window =>
                {
                    ProjectTests.WaitFor(() => MainWindowTests.Controls(window).Any(c => c.GetType().Name == "OfflineGui"));
                    screen = MainWindowTests.Controls(window).Any(c => c.GetType().Name == "OfflineGui");
                }), string.Join(" | ", Installation.Messages));
                Assert.True(screen);
                Assert.Empty(Application.OpenForms.OfType<frmUiWindow>());
            });
        }

        /// <summary>
        /// The topology scan add-in's scan of a node (the engine of its Advanced Scan, with the program's add-in, opened
        /// from the project tree at start: null, the whole project, or a node whose children are devices; the node
        /// selected in its scan tree and started, alone or with its children): job with the add-in and the scanned node
        /// (the devices found below it; the engine's disposal after the job takes them from it), once the engine tells
        /// that the scan finished.
        /// </summary>
        private static T TopologyScan<T>(IQuaneVelProjectNode start, IQuaneVelProjectNode scanned, bool singleNode, Func<clsPWBaseAddin, clsTopologyNode, T> job)
        {
            var addin = modGlobalVariables.PWPO.AddinCollection.OfType<clsPWBaseAddin>().Single(a => string.Equals(a.Id, "{626ae439-775d-46e1-ac37-260aed5e0561}", StringComparison.OrdinalIgnoreCase));
            using (var engine = new clsScanEngine(addin, start, true, true, QuaneVelEnumProjectViewSort.TopologyIndependent))
            {
                bool finished = false;
                engine.OnScanFinished += source => finished = true;
                clsTopologyNode node = engine.GetNode(scanned);
                Assert.Equal(1, engine.StartScan(node, singleNode, null));
                ProjectTests.WaitFor(() => finished);
                Assert.True(finished, "the scan did not finish");
                return job(addin, node);
            }
        }

        private static string Address(clsTopologyNode node) => node.IdList.GetItem(enumSemanticId.IdAddress)?.Value;

        // The topology scan of the file's gateway (PnpbDtm, from PnioComm's channel, where the project tree offers the
        // scan): the gateway scans its PA segments through PnioComm's channel and finds the file's two stations on its
        // first segment and the one on its second, the Caltevia with its address and tag (as "address;tag") and its ident
        // number.
        [Fact]
        public void TopologyScan_OfTheGateway_FindsTheFilesPaStation()
        {
            Run(new[] { "PnpbDtm.Dtm" }, "HD2-GTR-4PA.PN", "gateway-2", "127.0.84.3", (mainWindow, gateway) =>
            {
                TopologyScan(gateway.Parents[0], gateway, false, (addin, scannedNode) =>
                {
                    clsTopologyNode[] found = scannedNode.GetChildren(false).ToArray();
                    Assert.True(found.Length == 3, scannedNode.ScanState + ": " + string.Join(" | ", scannedNode.ErrorLogList.Select(l => l.ErrorText)) + "; " + string.Join(" | ", found.Select(c => c.IdList.GetXml())));
                    Assert.Equal("0F8B", found.Single(c => Address(c) == "7;XV-007").IdList.GetItem("IdTypeID")?.Value);
                    return found;
                });
            });
        }

        /// <summary>
        /// Advanced Scan's apply (the DTM of entry chosen for a found node, as the scan's views apply it) of the device
        /// that the scan of scanned (from start) found at an address where the predicate holds, which the project
        /// doesn't hold (a new device): the applied node.
        /// </summary>
        private static IQuaneVelProjectNode Apply(IQuaneVelProjectNode start, IQuaneVelProjectNode scanned, Func<string, bool> address, string entry)
        {
            return TopologyScan(start, scanned, true, (addin, node) =>
            {
                clsTopologyNode found = node.GetChildren(false).SingleOrDefault(c => address(Address(c) ?? ""));
                Assert.True(found != null, node.ScanState + ": " + string.Join(" | ", node.ErrorLogList.Select(l => l.ErrorText)) + "; " + string.Join(" | ", node.GetChildren(false).Select(c => c.IdList.GetXml())));
                var issue = Assert.IsType<clsIssueDeviceMatch>(Assert.Single(found.IssueList));
                Assert.Equal(enumIssueType.NoDevice, issue.IssueType);
                var match = new clsCatalogueMatch(modGlobalVariables.SOLRIREL.Catalogue.Collection.Single(c => c.Name == entry), 0, enumSupportLevel.Untested);
                var apply = new clsActionExchangeNodeWithScanResult(addin, found, match, issue.SemanticIdList);
                Assert.True(apply.RunAction(), apply.Exception?.ToString());
                return found.ProjectNode;
            });
        }

        // Advanced Scan's apply of the file's gateway that PnioComm's scan found as a new device: PnpbDtm goes under
        // PnioComm's channel, which gives it the name of station and IP address the scan read, and its node is named by
        // its DTM's tag (the name of station).
        [Fact]
        public void TopologyScan_AppliesTheFoundGateway_WithItsNameOfStationAndAddress()
        {
            Run(new[] { "PnpbDtm.Dtm" }, null, null, null, (mainWindow, pniocomm) =>
            {
                IQuaneVelProjectNode gateway = Apply(null, pniocomm, a => a.StartsWith("gateway-2;127.0.84.3;"), "HD2-GTR-4PA.PN");
                Assert.Same(pniocomm.Children[0], gateway.Parents.Single());
                string parameters = DeviceOnlineTests.Parameters(gateway, p => { }).GetParameters("FDT");
                Assert.Contains("nameOfStation=\"gateway-2\"", parameters);
                Assert.Contains("ipAddress=\"127.0.84.3\"", parameters);
                ProjectTests.WaitFor(() => gateway.Tagname == "gateway-2");
                Assert.Equal("gateway-2", gateway.Tagname);
            });
        }

        // Advanced Scan after the gateway's apply: the whole project's scan of PnioComm finds the gateway configured below
        // PnioComm's channel (no new device); a scan from the gateway's first segment (the channel's row) scans through the
        // gateway's DTM that segment alone, and its apply puts the Caltevia found there under it; after the Caltevia's upload
        // (the gateway's device model online) a scan from the gateway's row finds the RalveZo of the second segment, and its
        // apply puts it under that segment, whose own scan then finds no other device.
        [Fact]
        public void TopologyScan_OfAGatewaysSegments_AfterTheGatewaysApply()
        {
            // the add-in's option that lists every catalogue entry (at 0 %) for a found device, read at the add-in's start
            Installation.Ensure();
            Action<string> showAllDevices = value => IxmeLix5.clsRegistry.SetRegValue(Microsoft.Win32.Registry.LocalMachine,
                Installation.CREGISTRYPATH + "PWADDIN", "{626AE439-775D-46E1-AC37-260AED5E0561}", "ShowAllDevices", value);
            showAllDevices("YES");
            Run(new[] { "PnpbDtm.Dtm", "Caltevia.Dtm", "RalveZo.Dtm" }, null, null, null, (mainWindow, pniocomm) =>
            {
                showAllDevices("NO");
                IQuaneVelProjectNode gateway = Apply(null, pniocomm, a => a.StartsWith("gateway-2;127.0.84.3;"), "HD2-GTR-4PA.PN");
                TopologyScan(null, pniocomm, true, (addin, node) =>
                {
                    clsTopologyNode configured = node.GetChildren(false).Single(c => c.DeviceAddress.StartsWith("gateway-2;"));
                    Assert.True(configured.ProjectNode == gateway && configured.ScanState == enumTopologyNodeScanState.Finished, configured.DeviceName + " " + configured.ScanState);
                    return configured;
                });
                IQuaneVelProjectNode segment = Devices.Channel(gateway);
                IQuaneVelProjectNode caltevia = Apply(segment, segment, a => a.StartsWith("7;"), "D0-CALTEVIA-Ex12.PA");
                Assert.Same(segment, caltevia.Parents.Single());
                Succeeds(mainWindow, caltevia, "Upload");
                Assert.Same(gateway.Children[1], Apply(gateway, gateway, a => a.StartsWith("6;"), "D0-TI-Ex8.PA").Parents.Single());
                TopologyScan(gateway.Children[1], gateway.Children[1], true, (addin, node) =>
                {
                    Assert.True(node.ScanState == enumTopologyNodeScanState.Finished && node.GetChildren(false).Single().ScanState == enumTopologyNodeScanState.Finished, node.ScanState + ": " + string.Join(" | ", node.ErrorLogList.Select(l => l.ErrorText)));
                    return node;
                });
            });
        }

        // The topology scan of the file's switch's fifth spur (Calveto under PnioComm's channel, from the spur's row): the
        // switch's DTM opens its ports, reads the spur's live list and the listed station's cached identification through
        // PnioComm's channel, and finds the file's RalveZo there with its address and tag; its apply puts the RalveZo
        // below the spur, and the switch's DTM gives it that bus address and tag.
        [Fact]
        public void TopologyScan_OfTheSwitchsSpur_FindsTheFilesPaStation_AndItsApplyAddressesIt()
        {
            Run(new[] { "Calveto.Dtm", "RalveZo.Dtm" }, "DORTADOR11-*-IC24-*", "switch-1", "127.0.84.2", (mainWindow, calveto) =>
            {
                Devices.Channel(calveto);
                IQuaneVelProjectNode spur = calveto.Children[4];
                IQuaneVelProjectNode station = Apply(spur, spur, a => a == "8;TT-SPUR-8", "D0-TI-Ex8.PA");
                Assert.Same(spur, station.Parents.Single());
                XmlDocument parameters = new XmlDocument();
                parameters.LoadXml(DeviceOnlineTests.Parameters(station, p => { }).GetParameters("FDT"));
                Assert.Equal("8", ((XmlElement)parameters.SelectSingleNode("//*[@busAddress]")).GetAttribute("busAddress"));
                Assert.Equal("TT-SPUR-8", ((XmlElement)parameters.SelectSingleNode("//*[local-name()='DtmDevice']")).GetAttribute("tag", "x-schema:FDTDataTypesSchema.xml"));
            });
        }

        // Zenlavex's interface unit (DP) under a segment channel of the file's gateway: Upload from its node's menu
        // reads the station's tag through PnioComm's channel and the gateway (the node and its name in the project tree
        // take it at once), Download writes a changed one into it.
        [Fact]
        public void Zenlavex_UnderAGatewaysSegment_UploadsTheStationsTag_AndDownloadsAChangedOne()
        {
            RunUnderGateway("Zenlavex.Hosts.Dtm", "HD2-GTR-4PA", "12", (mainWindow, node, dtm) =>
            {
                Func<string> shown = () => mainWindow.ProjectTree.Nodes.Find(node.Id, true).Single().Text;
                Assert.Equal("HD2-GTR-4PA", shown());
                Succeeds(mainWindow, node, "Upload");
                Assert.Contains("IU-ON-LINE", dtm.GetParameters("FDT"));
                ProjectTests.WaitFor(() => shown() == "IU-ON-LINE");
                Assert.Equal("IU-ON-LINE", shown());
                DeviceOnlineTests.Parameters(node, p => ((XmlElement)p.SelectSingleNode("//*[local-name()='DtmDevice']")).SetAttribute("tag", "x-schema:FDTDataTypesSchema.xml", "IU-CHANGED"));
                Succeeds(mainWindow, node, "Download");
                Assert.Equal("IU-CHANGED", Encoding.ASCII.GetString(((ObtanorDevice)FieldbusSegments.Obtanor.FindStation(12)).GetRecord(1, 66)).Trim());
            });
        }

        // Caltevia (PA) under a segment channel of the file's gateway: Download from its node's menu writes its offline
        // values into the file's station (DO block 1's target mode Auto over the station's Man), Upload reads its
        // physical block.
        [Fact]
        public void Caltevia_UnderAGatewaysSegment_DownloadsItsValues_AndUploads()
        {
            RunUnderGateway("Caltevia.Dtm", "D0-CALTEVIA-Ex12.PA", "7", (mainWindow, node, dtm) =>
            {
                var station = (ObtanorDevice)FieldbusSegments.Obtanor.FindStation(7);
                Succeeds(mainWindow, node, "Download");
                Assert.Equal(new byte[] { 8 }, station.GetRecord(1, 16 + 5));
                Succeeds(mainWindow, node, "Upload");
                Assert.Contains("R 0/28", station.Requests);
            });
        }
    }
}

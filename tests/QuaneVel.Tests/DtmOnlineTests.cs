using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using Jigfdt.Fdt100;
using PWBaseAddin.BaseClasses;
using PWBaseAddin.TopologyScan.Classes;
using PWBaseAddin.TopologyScan.Classes.Issues;
using PWID.Classes;
using PWID.Enumerations;
using PWID.Interfaces;
using PWID.Intern.Interfaces;
using Xunit;

namespace QuaneVel.Tests
{
    /// <summary>
    /// Each DTM's online job as a run does it: the DTMs added from the catalogue through the main window (kernel,
    /// PWDO, container stand-in), the devices the stand-ins hold from the device file that the setting names (the
    /// README's example, bin/DeviceStandIns.xml), the DTM reached from its project node.
    /// </summary>
    public class DtmOnlineTests
    {
        private static object Dtm(IQuaneVelProjectNode node) => node.EndGetObjectPointer(node.BeginGetObjectPointer("1", null, null));

        /// <summary>
        /// Starts the program with the DTMs registered and the device file (null: the README's example; the stand-ins
        /// start a file once a process), adds PNIO CommDTM at the top of a new project and entry under its channel
        /// (none: PNIO CommDTM's node), and gives the new node's DTM the Profinet station's name and address.
        /// </summary>
        private static void Run(string dtm, string entry, string nameOfStation, string ip, string deviceFile, Action<IQuaneVelProjectNode> job)
        {
            Installation.RunSta(() =>
            {
                Devices.Register("PnioComm.Dtm", dtm);
                Environment.SetEnvironmentVariable("QUANEVEL_DEVICE_FILE", deviceFile ?? Path.Combine(Installation.RepoRoot, "bin", "DeviceStandIns.xml"));
                try
                {
                    ProjectTests.Run("", (application, mainWindow) =>
                    {
                        Assert.True(Installation.CloseMessageBoxes(() => mainWindow.NewProject(), DialogResult.No));
                        IQuaneVelProjectNode node = Devices.Add(mainWindow, null, "PNIO CommDTM");
                        if (entry != null)
                        {
                            node = Devices.Add(mainWindow, node.Children[0], entry);
                            SetParameters(node, "Network", "nameOfStation", nameOfStation, "dynIpAddress", "0", "ipAddress", ip);
                        }
                        job(node);
                    }, answer: DialogResult.Yes);
                }
                finally
                {
                    Environment.SetEnvironmentVariable("QUANEVEL_DEVICE_FILE", null);
                }
            });
        }

        /// <summary>Sets attributes of the DTM's parameter element named element, through its FDT parameters.</summary>
        private static void SetParameters(IQuaneVelProjectNode node, string element, params string[] namesAndValues)
        {
            var dtm = (IDtmParameter)Dtm(node);
            var parameters = new XmlDocument();
            parameters.LoadXml(dtm.GetParameters("FDT"));
            var target = (XmlElement)parameters.SelectSingleNode("//*[local-name()='" + element + "']");
            for (int i = 0; i < namesAndValues.Length; i += 2)
            {
                target.SetAttribute(namesAndValues[i], namesAndValues[i + 1]);
            }
            Assert.True(dtm.SetParameters("FDT", parameters.OuterXml));
        }

        /// <summary>Starts the node's function with the caption (its menu entry) and waits until the node is online.</summary>
        private static bool StartsOnline(IQuaneVelProjectNode node, string caption)
        {
            QuaneVelMenuItem function = node.EndGetMenu(node.BeginGetMenu(QuaneVelEnumMenuTyp.PWID_MENU_ADVANCED, null, null)).First(m => m.Caption == caption);
            var nodeint = (IQuaneVelProjectNodeInt)node;
            Installation.CloseMessageBoxes(() => nodeint.EndStartApplication(nodeint.BeginStartApplication(function.UiTyp, function.UiTypInfo)));
            ProjectTests.WaitFor(() => node.OnlineState == QuaneVelEnumNodeOnlineState.ID_OSTATE_CONNECTEDONLINE);
            return node.OnlineState == QuaneVelEnumNodeOnlineState.ID_OSTATE_CONNECTEDONLINE;
        }

        // PnpbDtm under PnioComm's channel: its online screen connects through the channel to the file's gateway.
        [Fact]
        public void PnpbDtm_UnderPnioCommsChannel_GoesOnlineToTheFilesGateway()
        {
            Run("PnpbDtm.Dtm", "HD2-GTR-4PA.PN", "gateway-1", "127.0.84.1", null,
                gateway => Assert.True(StartsOnline(gateway, "OnlineParametrisation"), "not online: " + string.Join(" | ", Installation.Messages)));
        }

        // The topology scan add-in's scan of PnioComm's node (the engine of its Advanced Scan, with the program's
        // add-in): PnioComm scans its channel, and the file's gateway, which the project doesn't hold, is a new device.
        [Fact]
        public void TopologyScan_OfPnioComm_FindsTheFilesGatewayAsANewDevice()
        {
            Run("PnioComm.Dtm", null, null, null, null, pniocomm =>
            {
                var addin = modGlobalVariables.PWPO.AddinCollection.OfType<clsPWBaseAddin>().Single(a => string.Equals(a.Id, "{626ae439-775d-46e1-ac37-260aed5e0561}", StringComparison.OrdinalIgnoreCase));
                using (var engine = new clsScanEngine(addin, null, true, true, QuaneVelEnumProjectViewSort.TopologyIndependent))
                {
                    bool finished = false;
                    engine.OnScanFinished += source => finished = true;
                    clsTopologyNode node = engine.GetNode(pniocomm);
                    Assert.Equal(1, engine.StartScan(node, true, null));
                    ProjectTests.WaitFor(() => finished);
                    clsTopologyNode found = node.GetChildren(false).Single(c => c.IdList.GetItem(enumSemanticId.IdAddress)?.Value == "127.0.84.1");
                    Assert.Equal(enumIssueType.NoDevice, Assert.IsType<clsIssueDeviceMatch>(Assert.Single(found.IssueList)).IssueType);
                }
            });
        }

        // Calveto's field switch under PnioComm's channel: its address management connects through the channel to
        // the switch of the test's device file.
        [Fact]
        public void Calveto_UnderPnioCommsChannel_GoesOnlineToTheSwitch()
        {
            Run("Calveto.Dtm", "DORTADOR11-*-IC24-*", "switch-1", "127.0.84.2", Path.Combine(Path.GetDirectoryName(typeof(DtmOnlineTests).Assembly.Location), "DtmDevices.xml"),
                sw => Assert.True(StartsOnline(sw, "Address Management"), "not online: " + string.Join(" | ", Installation.Messages)));
        }
    }
}

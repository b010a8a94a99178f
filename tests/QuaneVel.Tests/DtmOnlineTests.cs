using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using Jigfdt.Fdt100;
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

        /// <summary>Starts the DTMs' program with the example device file and a new project.</summary>
        private static void Run(string[] dtms, Action<clsQuaneVelApplication, frmMain> job)
        {
            Installation.RunSta(() =>
            {
                Devices.Register(dtms);
                Environment.SetEnvironmentVariable("QUANEVEL_DEVICE_FILE", Path.Combine(Installation.RepoRoot, "bin", "DeviceStandIns.xml"));
                ProjectTests.Run("", (application, mainWindow) =>
                {
                    Assert.True(Installation.CloseMessageBoxes(() => mainWindow.NewProject(), DialogResult.No));
                    job(application, mainWindow);
                }, answer: DialogResult.Yes);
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
            Run(new[] { "PnioComm.Dtm", "PnpbDtm.Dtm" }, (application, mainWindow) =>
            {
                IQuaneVelProjectNode pniocomm = Devices.Add(mainWindow, null, "PNIO CommDTM");
                IQuaneVelProjectNode gateway = Devices.Add(mainWindow, pniocomm.Children[0], "HD2-GTR-4PA.PN");
                SetParameters(gateway, "Network", "nameOfStation", "gateway-1", "dynIpAddress", "0", "ipAddress", "127.0.84.1");
                Assert.True(StartsOnline(gateway, "OnlineParametrisation"), "not online: " + string.Join(" | ", Installation.Messages));
            });
        }
    }
}

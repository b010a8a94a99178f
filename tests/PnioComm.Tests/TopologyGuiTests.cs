/*
 * Drives the topology wizard's merge page through a GuiHost. A scan's merge list is placed in the
 * session, the page's private event handlers are invoked by name as the wizard would invoke them,
 * and then the resulting tree and the session's configured DTMs are checked. The static
 * constructor runs before any host is built, so the images the module configuration names can be
 * found under the host's device type.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Windows.Forms;
using BrinoLin.BasicDataTypes;
using GUIBase.Tests;
using PnioComm.DeviceModel.Structure;
using PnioComm.Gui.Topology;
using PnioComm.Shared;
using PrireLin.Components.GUI.NativeControls;
using PrireLin.Frameworks.DataObjects.Framework;
using Xunit;

namespace PnioComm.Tests
{
    public class TopologyGuiTests
    {
        static TopologyGuiTests()
        {
            // as the device application registers the resource files its module configurations name
            BrinoLin.Infrastructure.Localization.CodiaResourceManager.RegisterDeviceType(GuiHost<TopologyGui>.DeviceType, "Instance1");
            BrinoLin.Infrastructure.Localization.CodiaResourceManager.RegisterResourceFile(GuiHost<TopologyGui>.DeviceType, "PnioComm.Gui.Topology", "PnioComm.Gui.Topology.TopologyGui.Images.resources");
        }

        /// <summary>A scan's merge list as the topology container publishes it.</summary>
        private static void Fill(SystemOfflineSession session)
        {
            // One entry per group: tag-1 kept as unchanged, tag-2 marked deleted, and two entries
            // without a tag built from address and identification numbers that differ in the last
            // flag. The test expects the deleted entry under missing devices, the one built with
            // true under new devices and the one built with false under uncatalogued devices.
            List<ConfiguredDtm> merged = new List<ConfiguredDtm>
            {
                ConfiguredDtm.Clone(new ConfiguredDtm("tag-1", IPAddress.Parse("127.0.0.21"), null, null, null, "device-a", "device-a", "Device A"), ConfiguredDtm.DtmState.DtmUnchanged),
                ConfiguredDtm.Clone(new ConfiguredDtm("tag-2", IPAddress.Parse("127.0.0.22"), null, null, null, "device-b", "device-b", "Device B"), ConfiguredDtm.DtmState.DtmDeleted),
                new ConfiguredDtm(IPAddress.Parse("127.0.0.23"), null, null, null, 0x11E, 0x0A01, "device-c", "device-c", "device-c", true),
                new ConfiguredDtm(IPAddress.Parse("127.0.0.24"), null, null, null, 0x2A, 0x0B02, "device-d", "device-d", "device-d", false)
            };
            session.TopologyManagement.ScanMergedDtms.SetVariantValueAndFlags(new GenericListValue<ConfiguredDtm>(merged), EDataObjectFlags.None, EDataObjectFlags.NotSourceSynchronized | EDataObjectFlags.SessionModified);
        }

        private static void Call(GuiHost<TopologyGui> host, string handler)
        {
            // Passes the GUI as sender and null event arguments. A misspelt handler name finds no
            // method and fails with a null reference. The pump lets queued window messages run
            // before the test reads the controls.
            host.Gui.GetType().GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(host.Gui, new object[] { host.Gui, null });
            GuiHost<TopologyGui>.Pump();
        }

        /// <summary>
        /// The merge page shows the scan's merge list by kind (missing, new, uncatalogued, configured), and
        /// Next writes the kept devices, in that order, as the configuration to apply.
        /// </summary>
        [Fact]
        public void MergePageGroupsTheScannedDevicesAndWritesTheSelection()
        {
            using (GuiHost<TopologyGui> host = GuiHost<TopologyGui>.New(new SystemOfflineDeviceModel(), new SystemOfflineSession(), Fill))
            {
                Call(host, "wizardpageMergeView_PageEnter");
                TreeViewCB tree = (TreeViewCB)host.Field("treeviewMergeView");

                Assert.Equal(new[] { "Missing devices", "New devices", "Uncatalogued devices", "Configured devices" }, tree.Nodes.Cast<TreeNode>().Select(n => n.Text).ToArray());
                Assert.Equal(new[] { "127.0.0.22 | device-b | Device B" }, tree.Nodes[0].Nodes.Cast<TreeNode>().Select(n => n.Text).ToArray());
                Assert.Equal(new[] { "127.0.0.23 | device-c | device-c" }, tree.Nodes[1].Nodes.Cast<TreeNode>().Select(n => n.Text).ToArray());
                Assert.Equal(new[] { "127.0.0.24 | device-d | device-d" }, tree.Nodes[2].Nodes.Cast<TreeNode>().Select(n => n.Text).ToArray());
                Assert.Equal(new[] { "127.0.0.21 | device-a | Device A" }, tree.Nodes[3].Nodes.Cast<TreeNode>().Select(n => n.Text).ToArray());

                Call(host, "wizardpageMergeView_Next");

                ConfiguredDtm[] configured = ((SystemOfflineSession)host.Session).TopologyManagement.ConfiguredDtms.Value;
                Assert.Equal(new[] { "device-b", "device-c", "device-d", "device-a" }, configured.Select(d => d.NameOfStation).ToArray());
            }
        }
    }
}

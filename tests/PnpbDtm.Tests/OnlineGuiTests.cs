using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using BrinoLin.BasicDataTypes;
using GUIBase.Tests;
using PnpbDtm.DeviceModel.Structure;
using PnpbDtm.Gui.Diagnosis;
using PnpbDtm.Gui.Online;
using PnpbDtm.Shared;
using Xunit;

namespace PnpbDtm.Tests
{
    public class OnlineGuiTests
    {
        /// <summary>
        /// The live list record of a segment as the gateway sends it: four header bytes, then one little-endian
        /// entry per bus address (ident number in the low word, state in the high word).
        /// </summary>
        private static byte[] LiveListRecord(params uint[] entries)
        {
            List<byte> bytes = new List<byte> { 0, 0, 0, 0 };
            foreach (uint entry in entries)
                bytes.AddRange(System.BitConverter.GetBytes(entry));
            return bytes.ToArray();
        }

        private static SystemOnlineDeviceModel Device(byte[] segment1LiveList)
        {
            SystemOnlineDeviceModel device = new SystemOnlineDeviceModel();
            device.InitializeFull("PnpbDtm", false);
            // as the device model communication hands the read record to the live list's device filter
            device.Fap[0].LiveList.DeviceValue = new ByteArrayValue(segment1LiveList);
            return device;
        }

        private static SystemOnlineSession Session()
        {
            SystemOnlineSession session = new SystemOnlineSession();
            session.InitializeFull("PnpbDtmSession", true);
            session.UserInformation.UserCapabilities.Value = PrireLin.DataTypes.EUserCapabilities.Full;
            return session;
        }

        internal static IEnumerable<Control> AllControls(Control parent)
        {
            foreach (Control child in parent.Controls)
            {
                yield return child;
                foreach (Control grandChild in AllControls(child))
                    yield return grandChild;
            }
        }

        [Fact]
        public void LiveListFilterKeepsThePresentSlaves()
        {
            // address 0: nothing; 1: configured and active (ident 0x081A); 2: ident fault only; 3: active, not
            // configured, with diagnosis
            SystemOnlineDeviceModel device = Device(LiveListRecord(0x00000000u, 0x0003081Au, 0x01000999u, 0x00420555u));

            LiveListItem[] items = device.Fap[0].LiveList.Value;
            Assert.Equal(new ushort[] { 1, 2, 3 }, items.Select(i => i.Address).ToArray());
            Assert.Equal(ECustomDeviceStatus.None, items[0].CustomDeviceStatus);
            Assert.Equal(ECustomDeviceStatus.UnconfiguredActiveDevice, items[2].CustomDeviceStatus);
            Assert.Equal(ECustomDeviceDiag.ProfinetConfigError, items[2].CustomDeviceDiag);
        }

        /// <summary>A network settings record without its XML (an empty read) leaves the gateway's settings as they were.</summary>
        [Fact]
        public void AnEmptyNetworkSettingsRecordKeepsTheSettings()
        {
            SystemOnlineDeviceModel device = Device(LiveListRecord(0u));
            string ip = device.Dap.NetworkSettings.IpAddress.Value;

            device.Dap.NetworkSettings.DeviceValue = new ByteArrayValue(new byte[0]);

            Assert.Equal(ip, device.Dap.NetworkSettings.IpAddress.Value);
        }

        [Fact]
        public void OnlineScreenShowsEachSegmentWithItsLiveList()
        {
            using (GuiHost<OnlineGui> host = new GuiHost<OnlineGui>(Device(LiveListRecord(0u, 0x0003081Au)), Session()))
            {
                Assert.Same(BrinoLin.Infrastructure.Exceptions.CoDIAException.Success, host.ActivationResult);
                TabControl tabs = (TabControl)host.Field("tabcontrolOnline");
                Assert.Equal(new[] { "tabpageGateway", "tabpageSegment1", "tabpageSegment2", "tabpageSegment3", "tabpageSegment4" }, tabs.TabPages.Cast<TabPage>().Select(p => p.Name).ToArray());
                // each segment page shows the live list of its own FAP slot of the online device model
                for (int segment = 0; segment < PnpbConst.NumOfChannels; segment++)
                {
                    LiveListTable liveList = AllControls(tabs.TabPages[segment + 1]).OfType<LiveListTable>().Single();
                    Assert.True(liveList.FullDataPathValid);
                    Assert.Equal(string.Format("Fap[{0}].LiveList", segment), liveList.FullDataPath.ToString());
                }
            }
        }

        /// <summary>
        /// A segment page lists the live list's devices; selecting one binds the details below to that slave of the
        /// segment's FAP slot, and no selection leaves them unbound. (PA masters, whose details the screen shows
        /// without a background read of the slave.)
        /// </summary>
        [Fact]
        public void SelectingALiveListDeviceShowsItsDetails()
        {
            using (GuiHost<OnlineGui> host = new GuiHost<OnlineGui>(Device(LiveListRecord(0u, 0x01030001u, 0u, 0x01030003u)), Session()))
            {
                TabControl tabs = (TabControl)host.Field("tabcontrolOnline");
                LiveListTable liveList = AllControls(tabs.TabPages[1]).OfType<LiveListTable>().Single();
                SlaveDiagnosisContainer details = AllControls(tabs.TabPages[1]).OfType<SlaveDiagnosisContainer>().Single();
                Xceed.Grid.GridControl grid = ((PrireLin.Frameworks.GUIBase.StandardControls.Grid.CodiaGrid)typeof(LiveListTable)
                    .GetField("gridLiveList", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(liveList)).InnerGridControl;
                Assert.Equal(new ushort[] { 1, 3 }, grid.DataRows.Cast<Xceed.Grid.DataRow>().Select(r => (ushort)r.Cells[1].Value).ToArray());

                grid.CurrentRow = grid.DataRows[1];
                Assert.True(details.DataPathValid);
                Assert.Equal("Fap[0].Slaves[3]", details.DataPath.ToString());

                grid.CurrentRow = null;
                Assert.False(details.DataPathValid);
            }
        }

        [Fact]
        public void DiagnosisScreenIsReadOnly()
        {
            using (GuiHost<DiagnosisGui> host = new GuiHost<DiagnosisGui>(Device(LiveListRecord(0u)), Session()))
            {
                PrireLin.Frameworks.GUIBase.GuiManager guiManager = (PrireLin.Frameworks.GUIBase.GuiManager)host.Field("guiManager");
                Assert.Equal(PrireLin.Frameworks.GUIBase.SessionState.LockedUser, guiManager.SessionState & PrireLin.Frameworks.GUIBase.SessionState.LockedUser);
            }
        }
    }
}

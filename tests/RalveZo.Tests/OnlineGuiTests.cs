using System.Reflection;
using System.Windows.Forms;
using GUIBase.Tests;
using PrireLin.Components.GUI.NativeControls.XPExplorerBar;
using PrireLin.Frameworks.GUIBase.BaseControls;
using RalveZo.DeviceModel.Structure;
using Xunit;

namespace RalveZo.Tests
{
    /// <summary>The online screens on the online GUI port's sessions (the online session, the firmware session).</summary>
    public class OnlineGuiTests
    {
        private static void AssertActivated<T>(GuiHost<T> host) where T : BaseForm, new()
        {
            Assert.Same(BrinoLin.Infrastructure.Exceptions.CoDIAException.Success, host.ActivationResult);
            Assert.False(host.Gui.IsDisposed);
        }

        private static object Member(object owner, string name)
        {
            return owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(owner);
        }

        /// <summary>The online screen activates and its navigation shows each channel by its tag.</summary>
        [Fact]
        public void OnlineScreenShowsTheChannelTags()
        {
            using (var host = GuiHost<RalveZo.Gui.Online.OnlineGui>.New(new SystemOnlineDeviceModel(), new SystemOnlineSession(), s =>
                s.AIFunctionBlock[2].StdBlockParameters.TAG_DESC.Value = "TT-103"))
            {
                AssertActivated(host);
                Assert.Equal("TT-103", ((TaskItem)host.Field("taskitemChannel3")).Text);
            }
        }

        /// <summary>The diagnosis screen's channel sections are bound per channel: channel 3's header is its tag.</summary>
        [Fact]
        public void DiagnosisScreenNamesEachChannelSection()
        {
            using (var host = GuiHost<RalveZo.Gui.Diagnosis.DiagnosisGui>.New(new SystemOnlineDeviceModel(), new SystemOnlineSession(), s =>
                s.AIFunctionBlock[2].StdBlockParameters.TAG_DESC.Value = "TT-103"))
            {
                AssertActivated(host);
                object section = Member(host.Field("diagnosisChannel3"), "sectionChannel");
                Assert.Equal("TT-103", ((dynamic)section).HeaderCaption.Text);
                Assert.NotEqual("TT-103", ((dynamic)Member(host.Field("diagnosisChannel1"), "sectionChannel")).HeaderCaption.Text);
            }
        }

        /// <summary>The simulation screen activates on the online session with its first channel's block.</summary>
        [Fact]
        public void SimulationScreenActivates()
        {
            using (var host = GuiHost<RalveZo.Gui.Simulate.SimulateGui>.New(new SystemOnlineDeviceModel(), new SystemOnlineSession(), s => { }))
            {
                AssertActivated(host);
                Assert.Equal("AIFunctionBlock[0]", ((dynamic)host.Field("panelSimulation")).DataPath.ToString());
            }
        }

        /// <summary>The firmware update wizard shows the device's serial number of the firmware session.</summary>
        [Fact]
        public void FirmwareUpdateScreenShowsTheDevicesSerialNumber()
        {
            using (var host = GuiHost<RalveZo.Gui.FirmwareUpdate.FirmwareUpdateGui>.New(new SystemOnlineDeviceModel(), new FirmwareSession(), s =>
                s.PhysicalBlock.DEVICE_SER_NUM.Value = "SN-42"))
            {
                AssertActivated(host);
                Assert.Equal("SN-42", ((PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel)host.Field("labelDeviceSerialNo")).StringValue);
            }
        }
    }
}

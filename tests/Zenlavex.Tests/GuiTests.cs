using GUIBase.Tests;
using PrireLin.Frameworks.GUIBase.StandardControls;
using Xunit;
using Zenlavex.Components.DeviceModel.Structure;

namespace Zenlavex.Tests
{
    /// <summary>The DTM's screens, as the GUI modules create them, on their sessions (under Xvfb).</summary>
    public class GuiTests
    {
        /// <summary>
        /// The diagnosis screen is the online screen made read-only: its related functions lead to the
        /// online screen and the firmware download only.
        /// </summary>
        [Fact]
        public void DiagnosisScreenIsTheReadOnlyOnlineScreen()
        {
            using (var host = GuiHost<Zenlavex.Components.DiagnosisGui.DiagnosisGui>.New(new SystemOnlineDeviceModel(), new SystemOnlineSession(), s => { }))
            {
                var related = (PrireLin.Components.GUI.NativeControls.XPExplorerBar.Expando)host.Field("relatedFunctionsExpando");
                Assert.Equal(new[] { "taskItemDiagnosis", "taskItemFwdl" }, new[] { related.Items[0].Name, related.Items[1].Name });
            }
        }

        /// <summary>The firmware download wizard shows the device's identification of its firmware session.</summary>
        [Fact]
        public void FirmwareDownloadScreenShowsTheDevicesSoftwareRevision()
        {
            using (var host = GuiHost<Zenlavex.Components.FirmwareDownloadGui.FirmwareDownloadGui>.New(new SystemOnlineDeviceModel(), new FirmwareDownloadSession(),
                s => s.IdentificationMaintenance.SOFTWARE_REVISION.Value = "V2.1"))
            {
                Assert.Same(BrinoLin.Infrastructure.Exceptions.CoDIAException.Success, host.ActivationResult);
                Assert.Equal("V2.1", ((StringTextbox)host.Field("textboxDeviceIdentSW_REV")).Value);
            }
        }

        /// <summary>The offline screen shows each PA segment's tag of the offline session.</summary>
        [Fact]
        public void OfflineScreenShowsTheSegmentTags()
        {
            using (var host = GuiHost<Zenlavex.Components.OfflineGui.OfflineGui>.New(new SystemOfflineDeviceModel(), new SystemOfflineSession(),
                s => s.Segment[1].TAG.Value = "Seg-2"))
            {
                Assert.Same(BrinoLin.Infrastructure.Exceptions.CoDIAException.Success, host.ActivationResult);
                Assert.Equal("Seg-2", ((StringTextbox[])host.Field("segmentTags"))[1].Value);
            }
        }
    }
}

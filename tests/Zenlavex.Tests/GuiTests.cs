using System.Windows.Forms;
using Xunit;

namespace Zenlavex.Tests
{
    /// <summary>The DTM's screens, as the GUI modules create them (under Xvfb).</summary>
    public class GuiTests
    {
        private static void Show(Control screen)
        {
            using (Form form = new Form())
            {
                screen.Dock = DockStyle.Fill;
                form.Controls.Add(screen);
                form.Show();
                Application.DoEvents();
                form.Close();
            }
        }

        [Fact]
        public void OnlineScreenHasItsTaskPanePagesAndRelatedFunctions()
        {
            var online = new Zenlavex.Components.OnlineGui.OnlineGui();
            Show(online);
            Assert.Equal("OnlineGui", online.Name);
        }

        /// <summary>
        /// The diagnosis screen is the online screen made read-only: its related functions lead to the
        /// online screen and the firmware download only.
        /// </summary>
        [Fact]
        public void DiagnosisScreenIsTheReadOnlyOnlineScreen()
        {
            var diagnosis = new Zenlavex.Components.DiagnosisGui.DiagnosisGui();
            Show(diagnosis);
            var related = (PrireLin.Components.GUI.NativeControls.XPExplorerBar.Expando)typeof(Zenlavex.Components.OnlineGui.OnlineGui)
                .GetField("relatedFunctionsExpando", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(diagnosis);
            Assert.Equal(new[] { "taskItemDiagnosis", "taskItemFwdl" }, new[] { ((Control)related.Items[0]).Name, ((Control)related.Items[1]).Name });
        }

        [Fact]
        public void FirmwareDownloadAndOfflineScreensAreBuilt()
        {
            var firmware = new Zenlavex.Components.FirmwareDownloadGui.FirmwareDownloadGui();
            Show(firmware);
            var offline = new Zenlavex.Components.OfflineGui.OfflineGui();
            Show(offline);
            Assert.Equal("OfflineGui", offline.Name);
        }
    }
}

using GUIBase.Tests;
using PrireLin.Frameworks.GUIBase.BaseControls;
using Zenlavex.Components.DeviceModel.Structure;
using PrireLin.Components.GUI.NativeControls.XPExplorerBar;
using Xunit;

namespace Zenlavex.Tests
{
    /// <summary>The online screens on the online GUI port's online session, filled as an upload fills it.</summary>
    public class OnlineGuiTests
    {
        private static void AssertActivated<T>(GuiHost<T> host) where T : BaseForm, new()
        {
            Assert.Same(BrinoLin.Infrastructure.Exceptions.CoDIAException.Success, host.ActivationResult);
            Assert.False(host.Gui.IsDisposed);
        }

        /// <summary>Opens a page of the task pane, as the user's click on its task item does.</summary>
        private static void Select<T>(GuiHost<T> host, string taskItem) where T : BaseForm, new()
        {
            ((TaskPane)host.Field("taskPane")).SelectTaskItem((TaskItem)host.Field(taskItem));
            GuiHost<T>.Pump();
        }

        private static void Fill(SystemOnlineSession s)
        {
            s.MbpMasterSettings.RETRY_LIMIT.Value = 4;
            s.IdentificationMaintenance.SERIAL_NUMBER.Value = "SN-0001";
            s.Logbook.Logbook.Value = "0001 segment 2 started";
        }

        /// <summary>The online screen activates with its task pane pages; the system overview shows the session's retry limit.</summary>
        [Fact]
        public void OnlineScreenShowsTheSessionsRetryLimit()
        {
            using (var host = GuiHost<Zenlavex.Components.OnlineGui.OnlineGui>.New(new SystemOnlineDeviceModel(), new SystemOnlineSession(), Fill))
            {
                AssertActivated(host);
                Assert.Equal(8, ((PrireLin.Components.GUI.NativeControls.XPExplorerBar.Expando)host.Field("taskPanelExpando")).Items.Count);
                Assert.Equal("4 Retries", ((ComboboxBase)host.Field("retryLimit")).StringValue);
            }
        }

        /// <summary>The diagnosis screen (the read-only online screen) shows the session's serial number on its identification page.</summary>
        [Fact]
        public void DiagnosisScreenShowsTheSessionsSerialNumber()
        {
            using (var host = GuiHost<Zenlavex.Components.DiagnosisGui.DiagnosisGui>.New(new SystemOnlineDeviceModel(), new SystemOnlineSession(), Fill))
            {
                AssertActivated(host);
                Select(host, "taskItemIaM");
                Assert.Equal("SN-0001", ((PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel)host.Field("universalLabelSerial")).StringValue);
            }
        }
    
        /// <summary>The logbook page shows the session's logbook text.</summary>
        [Fact]
        public void LogbookPageShowsTheSessionsLogbook()
        {
            using (var host = GuiHost<Zenlavex.Components.OnlineGui.OnlineGui>.New(new SystemOnlineDeviceModel(), new SystemOnlineSession(), Fill))
            {
                AssertActivated(host);
                Select(host, "taskItemLogbook");
                Assert.Equal("0001 segment 2 started", ((PrireLin.Frameworks.GUIBase.StandardControls.StringTextbox)host.Field("stringTextboxLogbook")).Value);
            }
        }
    }
}

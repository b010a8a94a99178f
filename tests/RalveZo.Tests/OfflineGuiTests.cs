using GUIBase.Tests;
using PrireLin.Components.GUI.NativeControls.XPExplorerBar;
using RalveZo.DeviceModel.Structure;
using RalveZo.Gui.Offline;
using Xunit;

namespace RalveZo.Tests
{
    public class OfflineGuiTests
    {
        /// <summary>
        /// The offline screen on the device model's offline session: it activates, and each channel's item in the
        /// navigation shows the channel's tag (TaggedChannelName, calculated from the function block's TAG_DESC).
        /// </summary>
        [Fact]
        public void OfflineScreenShowsTheChannelTagsInItsNavigation()
        {
            using (GuiHost<OfflineGui> host = GuiHost<OfflineGui>.New(new SystemOfflineDeviceModel(), new SystemOfflineSession(), session =>
                session.AIFunctionBlock[2].StdBlockParameters.TAG_DESC.Value = "TT-103"))
            {
                Assert.Same(BrinoLin.Infrastructure.Exceptions.CoDIAException.Success, host.ActivationResult);
                TaskItem channel3 = (TaskItem)host.Field("taskitemChannel3");
                Assert.Equal("TT-103", channel3.Text);
                Assert.NotEqual("TT-103", ((TaskItem)host.Field("taskitemChannel1")).Text);
            }
        }
    }
}

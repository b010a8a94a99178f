using System.Linq;
using Caltevia.DeviceModel.DataObjects;
using Caltevia.DeviceModel.Structure;
using Caltevia.Gui.Offline;
using GUIBase.Tests;
using PrireLin.Components.GUI.NativeControls.XPExplorerBar;
using Xunit;

namespace Caltevia.Tests
{
    public class OfflineGuiTests
    {
        /// <summary>
        /// The offline parameterization screen, activated on the offline session: in valve-coupler mode
        /// its navigation offers the four valve channels, each under its channel name (the second valve
        /// serves channels 4 to 6).
        /// </summary>
        [Fact]
        public void OfflineScreenOffersTheValveChannels()
        {
            using (var host = GuiHost<OfflineGui>.New(new SystemOfflineDeviceModel(), new SystemOfflineSession(), session => session.PhysicalBlock.CALTEVIA_MODE.Value = (int)ECalteviaMode.VC))
            {
                GuiHost<OfflineGui>.Pump();

                TaskItem[] bi = (TaskItem[])host.Field("biChTaskItems");
                TaskItem[] vc = (TaskItem[])host.Field("vcChTaskItems");
                Assert.Equal(4, vc.Count(item => item.Visible));
                Assert.Equal(0, bi.Count(item => item.Visible));
                Assert.Equal("VC Channel 4,5,6", vc[1].Text);
            }
        }
    }
}

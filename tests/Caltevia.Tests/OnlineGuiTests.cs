using System.Linq;
using Caltevia.DeviceModel.DataObjects;
using Caltevia.DeviceModel.Structure;
using Caltevia.Gui.Online;
using PrireLin.Components.GUI.NativeControls.XPExplorerBar;
using Xunit;

namespace Caltevia.Tests
{
    public class OnlineGuiTests
    {
        /// <summary>
        /// The online parameterization screen, activated on the online session: in sensor-input mode its
        /// navigation offers the twelve binary-input channels and none of the valve channels.
        /// </summary>
        [Fact]
        public void OnlineScreenOffersTheChannelsOfTheDeviceMode()
        {
            using (var host = new GuiHost<OnlineGui, SystemOnlineDeviceModel, SystemOnlineSession>(session => session.PhysicalBlock.CALTEVIA_MODE.Value = (int)ECalteviaMode.BI))
            {
                GuiHost<OnlineGui, SystemOnlineDeviceModel, SystemOnlineSession>.Pump();

                TaskItem[] bi = (TaskItem[])host.Field("biChTaskItems");
                TaskItem[] vc = (TaskItem[])host.Field("vcChTaskItems");
                Assert.Equal(12, bi.Count(item => item.Visible));
                Assert.Equal(0, vc.Count(item => item.Visible));
            }
        }
    }
}

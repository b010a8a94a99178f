using System.Linq;
using Caltevia.DeviceModel.DataObjects;
using Caltevia.DeviceModel.Structure;
using Caltevia.Gui.Online;
using GUIBase.Tests;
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
            using (var host = GuiHost<OnlineGui>.New(new SystemOnlineDeviceModel(), new SystemOnlineSession(), session => session.PhysicalBlock.CALTEVIA_MODE.Value = (int)ECalteviaMode.BI))
            {
                GuiHost<OnlineGui>.Pump();

                TaskItem[] bi = (TaskItem[])host.Field("biChTaskItems");
                TaskItem[] vc = (TaskItem[])host.Field("vcChTaskItems");
                Assert.Equal(12, bi.Count(item => item.Visible));
                Assert.Equal(0, vc.Count(item => item.Visible));
            }
        }

        /// <summary>
        /// The diagnosis screen on the online session: the device mode it receives through its subscription shows
        /// the four valve channels' sections in valve-coupler mode and hides the eight others.
        /// </summary>
        [Fact]
        public void DiagnosisScreenShowsTheChannelsOfTheDeviceMode()
        {
            using (var host = GuiHost<Caltevia.Gui.Diagnosis.DiagnosisGui>.New(new SystemOnlineDeviceModel(), new SystemOnlineSession(), session => session.PhysicalBlock.CALTEVIA_MODE.Value = (int)ECalteviaMode.VC))
            {
                GuiHost<Caltevia.Gui.Diagnosis.DiagnosisGui>.Pump();

                Assert.Same(BrinoLin.Infrastructure.Exceptions.CoDIAException.Success, host.ActivationResult);
                int[] shown = Enumerable.Range(1, 12).Where(i => ((System.Windows.Forms.Control)host.Field("diagnosisChannel" + i)).Visible).ToArray();
                Assert.Equal(new[] { 1, 2, 3, 4 }, shown);
            }
        }

        /// <summary>The measurement screen on the online session offers the twelve binary-input channels in sensor-input mode.</summary>
        [Fact]
        public void MeasurementScreenOffersTheChannelsOfTheDeviceMode()
        {
            using (var host = GuiHost<Caltevia.Gui.Measurement.MeasurementGui>.New(new SystemOnlineDeviceModel(), new SystemOnlineSession(), session => session.PhysicalBlock.CALTEVIA_MODE.Value = (int)ECalteviaMode.BI))
            {
                GuiHost<Caltevia.Gui.Measurement.MeasurementGui>.Pump();

                Assert.Equal(12, ((TaskItem[])host.Field("biChTaskItems")).Count(item => item.Visible));
                Assert.Equal(0, ((TaskItem[])host.Field("vcChTaskItems")).Count(item => item.Visible));
            }
        }

        /// <summary>
        /// The simulation screen shows and writes the device's values as the online screens do: on the online session of
        /// a disconnected device it shows their "no connection" message.
        /// </summary>
        [Fact]
        public void SimulationScreenShowsALostConnection()
        {
            using (var host = GuiHost<Caltevia.Gui.Simulate.SimulateGui>.New(new SystemOnlineDeviceModel(), new SystemOnlineSession(), session =>
            {
                session.PhysicalBlock.CALTEVIA_MODE.Value = (int)ECalteviaMode.VC;
                session.CommunicationInformation.ConnectionState.Value = PrireLin.DataTypes.EConnectionState.Disconnected;
            }))
            {
                GuiHost<Caltevia.Gui.Simulate.SimulateGui>.Pump();

                var messages = ((PrireLin.Frameworks.GUIBase.InteractionManager)host.Field("interactionManager")).Messages;
                Assert.Contains(messages.Cast<PrireLin.Components.GUI.NativeControls.MessageArea.MessageTemplate>(), m => m.Caption == "Online Dialog disabled!");
            }
        }

        /// <summary>The simulation screen on the online session offers the four valve channels in valve-coupler mode.</summary>
        [Fact]
        public void SimulationScreenOffersTheChannelsOfTheDeviceMode()
        {
            using (var host = GuiHost<Caltevia.Gui.Simulate.SimulateGui>.New(new SystemOnlineDeviceModel(), new SystemOnlineSession(), session => session.PhysicalBlock.CALTEVIA_MODE.Value = (int)ECalteviaMode.VC))
            {
                GuiHost<Caltevia.Gui.Simulate.SimulateGui>.Pump();

                Assert.Equal(4, ((TaskItem[])host.Field("vcChTaskItems")).Count(item => item.Visible));
                Assert.Equal(0, ((TaskItem[])host.Field("biChTaskItems")).Count(item => item.Visible));
            }
        }
    }
}

using System;
using System.Linq;
using System.Net;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using FDT12Host.Tests;
using Jigfdt.Fdt100;
using PnioComm.Tests;
using PnpbDtm.Shared;
using ProfinetIOStack;
using Xunit;

namespace PnpbDtm.Tests
{
    /// <summary>
    /// The gateway online under the PNIO communication DTM: the frame hands the gateway DTM the communication DTM's
    /// Profinet IO channel; behind it, on a loopback address, the device stand-in holds the gateway's record that the
    /// device application reads while a session is open (its locate timeout, slot 0 index 0x1009, big-endian) and what
    /// a test adds.
    /// </summary>
    public class OnlineTests : IDisposable
    {
        private const string Ip = "127.0.0.83";
        private readonly DeviceStandIn device = new DeviceStandIn(IPAddress.Parse(Ip)) { VendorId = (ushort)PnpbConst.ManufacturerId, DeviceId = (ushort)PnpbConst.DeviceTypeId, Instance = 1 };

        public OnlineTests()
        {
            PrireLin.Infrastructure.Threading.GuiThreadInformation.RegisterGuiThread(true);
            device.SetRecord(0, 0, 1, 0x1009, new byte[] { 0, 0, 0x0B, 0xB8 });
        }

        public void Dispose()
        {
            device.Dispose();
        }

        /// <summary>The gateway DTM below the communication DTM's channel, its station name and address set by the frame.</summary>
        private PnpbDtm.Dtm.Dtm StartGateway(ProjectFrame frame)
        {
            PnioComm.Dtm.Dtm pnio = TestFrame.Start(new PnioComm.Dtm.Dtm(), frame, "PnioComm1");
            Assert.True(((IDtm)pnio).SetCommunication(null));
            object first = 1;
            IFdtCommunication channel = (IFdtCommunication)((IDtmChannel)pnio).GetChannels().get_Item(ref first);

            PnpbDtm.Dtm.Dtm dtm = new PnpbDtm.Dtm.Dtm();
            frame.Children["Gateway1"] = dtm;
            TestFrame.Start(dtm, frame, "Gateway1");
            XmlDocument parameters = new XmlDocument();
            parameters.LoadXml(((IDtmParameter)dtm).GetParameters("FDT"));
            XmlElement network = (XmlElement)parameters.SelectSingleNode("//*[local-name()='Network']");
            Assert.True(network != null, parameters.OuterXml);
            network.SetAttribute("nameOfStation", "gateway-1");
            network.SetAttribute("dynIpAddress", "0");
            network.SetAttribute("ipAddress", Ip);
            Assert.True(((IDtmParameter)dtm).SetParameters("FDT", parameters.OuterXml));
            Assert.True(((IDtm)dtm).SetCommunication(channel));
            return dtm;
        }

        /// <summary>The frame opens a function's control: the DTM's GUI class, initialised with the function call.</summary>
        private static PnpbDtm.Dtm.DtmGui Open(PnpbDtm.Dtm.Dtm dtm, string name, Form form, ProjectFrame frame)
        {
            XmlDocument functions = new XmlDocument();
            functions.LoadXml(((IDtm)dtm).GetFunctions(string.Empty));
            XmlElement function = functions.SelectNodes("//*[@functionId]").Cast<XmlElement>().First(e => e.OuterXml.Contains(name));
            string call = "<FDT xmlns=\"x-schema:DTMFunctionCallSchema.xml\" xmlns:f=\"x-schema:DTMFunctionsSchema.xml\"><FDTFunctionCall f:functionId=\"" + function.GetAttribute("functionId") + "\" /></FDT>";
            PnpbDtm.Dtm.DtmGui gui = new PnpbDtm.Dtm.DtmGui { Dock = DockStyle.Fill };
            form.Controls.Add(gui);
            form.Show();
            Assert.True(((IDtmActiveXControl)gui).Init("gui-1", call, (IDtm)dtm), "the screen did not open; " + string.Join(" | ", frame.Events));
            return gui;
        }

        private string Trace(ProjectFrame frame)
        {
            return string.Join(" | ", frame.Events) + "; device: " + string.Join(" | ", device.Received.Select(m => m.Operation + " " + m.Slot + "/" + m.Index));
        }

        /// <summary>The frame opens the gateway's online screen: it connects through the parent channel to the device.</summary>
        private void OpenOnline(PnpbDtm.Dtm.Dtm dtm, Form form, ProjectFrame frame)
        {
            Open(dtm, "Online Parameterization", form, frame);
            Assert.True(TestFrame.WaitFor(() => device.OpenSessions == 1), "no connection; " + Trace(frame));
        }

        /// <summary>
        /// A gateway that refuses the communication DTM's keep-alive read (index 0xFBFF, which this device does not hold
        /// at first): the communication DTM aborts the gateway's connection and tells the gateway (OnAbort); its host goes
        /// on, so the gateway connects again and a PA child's connect reaches it.
        /// </summary>
        [Fact]
        public void AChildConnectsAfterTheGatewayRefusedTheKeepAlive()
        {
            ProjectFrame frame = new ProjectFrame();
            PnpbDtm.Dtm.Dtm dtm = StartGateway(frame);
            using (Form form = new Form { Width = 1024, Height = 700 })
            {
                OpenOnline(dtm, form, frame);
                // the refused keep-alive closes the session (the gateway may connect again before a look at OpenSessions)
                Assert.True(TestFrame.WaitFor(() => device.Received.SkipWhile(m => m.Index != 0xFBFF).Any(m => m.Operation == PnioOperation.Release), 30000), "the keep-alive was not refused; " + Trace(frame));
                device.SetRecord(0, 0, 1, 0xFBFF, new byte[10]);
                Assert.True(TestFrame.WaitFor(() => device.OpenSessions == 1), "the gateway did not connect again; " + Trace(frame));
                ConnectChild(dtm, frame);
            }
        }

        /// <summary>A PA child's connect on segment 2 at bus address 5: the gateway's bridge writes its request to index 8 and reads index 7.</summary>
        private void ConnectChild(PnpbDtm.Dtm.Dtm dtm, ProjectFrame frame)
        {
            int before = device.Received.Length;
            IFdtCommunication segment2 = ((IDtmChannel)dtm).GetChannels().Cast<IFdtChannel>().OfType<IFdtCommunication>()
                .Single(c => ((IFdtChannel)c).GetChannelPath().EndsWith("Segment2"));
            Assert.True(segment2.ConnectRequest(new ChildEvents(), "1", "036D1499-387B-11D4-86E1-00E0987270B9",
                "<FDT xmlns=\"x-schema:FDTObtanorDPV1CommunicationSchema.xml\" xmlns:fdt=\"x-schema:FDTDataTypesSchema.xml\"><ConnectRequest api=\"0\" busAddress=\"5\"/></FDT>"));
            Assert.True(TestFrame.WaitFor(() => device.Received.Skip(before).Any(m => m.Operation == PnioOperation.Read && m.Slot == 2 && m.Index == 7)), Trace(frame));
            Assert.Contains(device.Received.Skip(before), m => m.Operation == PnioOperation.Write && m.Slot == 2 && m.Index == 8);
        }

        private sealed class ChildEvents : IFdtCommunicationEvents
        {
            public void OnAbort(string communicationReference) { }
            public void OnConnectResponse(string invokeId, string response) { }
            public void OnDisconnectResponse(string invokeId, string response) { }
            public void OnTransactionResponse(string invokeId, string response) { }
        }
    }
}

using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using FDT12Host.Tests;
using Jigfdt.Fdt100;
using ProfinetIOStack;
using Xunit;

namespace PnioComm.Tests
{
    /// <summary>
    /// A Profinet device DTM below the communication DTM's channel: it connects through the channel
    /// (FDT Profinet IO documents), the channel passes its reads and writes through the Profinet IO stack to
    /// the device stand-in on a loopback address, and disconnects.
    /// </summary>
    public class ChannelTests : IDisposable
    {
        private const string Pnio = "x-schema:FDTProfinetIOCommunicationSchema.xml";
        private readonly DeviceStandIn device = new DeviceStandIn(IPAddress.Parse("127.0.0.71")) { VendorId = 0x11E, DeviceId = 0x0A01, Instance = 1 };

        public ChannelTests()
        {
            PrireLin.Infrastructure.Threading.GuiThreadInformation.RegisterGuiThread(true);
            device.SetRecord(0, 1, 1, 0x1000, new byte[] { 1, 2, 3, 4 });
        }

        public void Dispose()
        {
            device.Dispose();
        }

        [Fact]
        public void ChildConnectsReadsWritesAndDisconnectsThroughTheChannel()
        {
            ProjectFrame frame = new ProjectFrame();
            frame.Children["Child1"] = new TestChildDtm("device-a", "127.0.0.71");
            PnioComm.Dtm.Dtm dtm = TestFrame.Start(new PnioComm.Dtm.Dtm(), frame, "PnioComm1");
            Assert.True(((IDtm)dtm).SetCommunication(null));

            IFdtChannelCollection channels = ((IDtmChannel)dtm).GetChannels();
            object first = 1;
            IFdtCommunication channel = (IFdtCommunication)channels.get_Item(ref first);
            Recorder child = new Recorder();

            string connect = Document("<ConnectRequest nameOfStation=\"device-a\" fdt:manufacturerId=\"286\" fdt:deviceTypeId=\"2561\" localIndex=\"1\" systemTag=\"Child1\"/>");
            Assert.True(channel.ConnectRequest(child, "1", "DFC98364-DAB8-493B-BB92-23B3F92FEBCD", connect));
            Assert.True(TestFrame.WaitFor(() => child.Has("1")), "no connect response; " + string.Join(" | ", frame.Events));
            XmlElement connected = child.Element("1");
            Assert.Equal("ConnectResponse", connected.LocalName);
            string reference = connected.GetAttribute("communicationReference");
            Assert.Equal(1, device.OpenSessions);

            // a record read and a record write through the channel reach the device stand-in
            Assert.True(channel.TransactionRequest("2", Document("<ReadRequest communicationReference=\"" + reference + "\" api=\"0\" slot=\"1\" subSlot=\"1\" index=\"4096\" length=\"100\"/>")));
            Assert.True(TestFrame.WaitFor(() => child.Has("2")), "no read response");
            XmlElement read = child.Element("2");
            Assert.Equal("ReadResponse", read.LocalName);
            Assert.Equal("01020304", ((XmlElement)read.FirstChild).GetAttribute("byteArray"));

            Assert.True(channel.TransactionRequest("3", Document("<WriteRequest communicationReference=\"" + reference + "\" api=\"0\" slot=\"1\" subSlot=\"1\" index=\"4097\"><fdt:CommunicationData byteArray=\"0A0B\"/></WriteRequest>")));
            Assert.True(TestFrame.WaitFor(() => child.Has("3")), "no write response");
            Assert.Equal("WriteResponse", child.Element("3").LocalName);
            Assert.Equal(new byte[] { 0x0A, 0x0B }, device.GetRecord(0, 1, 1, 4097));

            Assert.True(channel.DisconnectRequest("4", Document("<DisconnectRequest communicationReference=\"" + reference + "\"/>")));
            Assert.True(TestFrame.WaitFor(() => child.Has("4")), "no disconnect response");
            Assert.Equal("DisconnectResponse", child.Element("4").LocalName);
            Assert.Equal(0, device.OpenSessions);
        }

        private static string Document(string request)
        {
            return "<FDT xmlns=\"" + Pnio + "\" xmlns:fdt=\"x-schema:FDTDataTypesSchema.xml\">" + request + "</FDT>";
        }

        /// <summary>The child DTM as the channel sees it: its FDT parameters name its device's address.</summary>
        internal sealed class TestChildDtm : IDtm, IDtmParameter
        {
            private readonly string parameters;

            public TestChildDtm(string nameOfStation, string ipAddress)
            {
                parameters = "<FDT xmlns=\"x-schema:DTMParameterSchema.xml\" xmlns:fdt=\"x-schema:FDTDataTypesSchema.xml\" xmlns:pnio=\"x-schema:FDTProfinetIOParameterSchema.xml\">"
                    + "<DtmDevice><BusInformation><UserDefinedBus><pnio:DeviceList><pnio:Network nameOfStation=\"" + nameOfStation + "\" ipAddress=\"" + ipAddress + "\"/></pnio:DeviceList></UserDefinedBus></BusInformation></DtmDevice></FDT>";
            }

            public string GetParameters(string parameterPath, string protocolId, string systemTag) => parameters;
            public string GetParameters(string parameterPath) => parameters;
            public bool SetParameters(string parameterPath, string systemTag, string xmlDocument) => false;
            public bool SetParameters(string parameterPath, string xmlDocument) => false;
            public bool Config(string userInfo) => true;
            public bool Environment(string systemTag, IFdtContainer container) => true;
            public string GetFunctions(string operationState) => null;
            public bool InitNew(string deviceType) => true;
            public bool InvokeFunctionRequest(string invokeId, string functionCall) => false;
            public bool PrepareToDelete() => true;
            public bool PrepareToRelease() => true;
            public bool PrepareToReleaseCommunication() => true;
            public bool PrivateDialogEnabled(bool enabled) => true;
            public bool ReleaseCommunication() => true;
            public bool SetCommunication(IFdtCommunication communication) => true;
            public bool SetLanguage(int languageId) => true;
        }

        /// <summary>The child DTM's communication events: the channel's answers by invoke id.</summary>
        internal sealed class Recorder : IFdtCommunicationEvents
        {
            public readonly Dictionary<string, string> Responses = new Dictionary<string, string>();
            public readonly List<string> Aborted = new List<string>();

            public void OnAbort(string communicationReference) { lock (Aborted) Aborted.Add(communicationReference); }
            public void OnConnectResponse(string invokeId, string response) { lock (Responses) Responses[invokeId] = response; }
            public void OnDisconnectResponse(string invokeId, string response) { lock (Responses) Responses[invokeId] = response; }
            public void OnTransactionResponse(string invokeId, string response) { lock (Responses) Responses[invokeId] = response; }

            public bool Has(string invokeId)
            {
                lock (Responses)
                    return Responses.ContainsKey(invokeId);
            }

            /// <summary>The answer's element below FDT.</summary>
            public XmlElement Element(string invokeId)
            {
                XmlDocument doc = new XmlDocument();
                lock (Responses)
                    doc.LoadXml(Responses[invokeId]);
                return doc.DocumentElement.ChildNodes.OfType<XmlElement>().First();
            }
        }
    }
}

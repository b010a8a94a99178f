/*
 * Checks how the protocol splitter's ChildTranslationPort routes FDT documents by namespace.
 * ActivatedSplitter configures the port with two Namespace keys, one mapping to Obtanor and one to
 * Profinet, and initializes it with an ApplicationServer backed by the test's Host and protocol
 * servers. It then activates the port, runs the host until activation answers, and returns the
 * translation server the port hands out for a client. Each ProtocolTranslationServer records the
 * requests it receives with their ids and keeps the client its answers go to. A test can therefore
 * answer as a protocol and watch the reply reach the RecordingTranslationClient.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Infrastructure.Localization;
using BrinoLin.Services.Extension.Fdt.Application.Communication.FdtCommunicationTranslationService;
using BrinoLin.Services.Extension.Fdt.Topology;
using PrireLin.Components.FdtProtocolSplitter;
using PrireLin.Infrastructure.Helper;
using Xunit;

namespace CommModules.Tests
{
    /// <summary>
    /// The FdtProtocolSplitter's child translation port as a device application activates it: its "Namespace.&lt;ns&gt;"
    /// config keys name two protocols, activation fetches each protocol's translation server under
    /// "Translation.&lt;protocol&gt;", and the translation server it hands out routes each FDT
    /// document to the protocol whose namespace the document uses.
    /// </summary>
    public class ProtocolSplitterTests
    {
        private const string ObtanorNs = "x-schema:FDTObtanorDPV1CommunicationSchema.xml";
        private const string ProfinetNs = "x-schema:FDTProfinetIOCommunicationSchema.xml";

        /// <summary>
        /// ActivatedSplitter calls Run after Activate and only then expects the activation answer.
        /// </summary>
        private readonly Host _host = new Host();
        /// <summary>
        /// Keyed by the protocol names used as config values, so each key must match the value of a
        /// Namespace entry.
        /// </summary>
        private readonly Dictionary<string, ProtocolTranslationServer> _protocols = new Dictionary<string, ProtocolTranslationServer>();

        public ProtocolSplitterTests()
        {
            // The device application server runs the modules in threads marked as its own.
            Thread.SetData(Thread.GetNamedDataSlot(CoDIAThreadHelper.ThreadMarkerName), true);
            _protocols["Obtanor"] = new ProtocolTranslationServer();
            _protocols["Profinet"] = new ProtocolTranslationServer();
        }

        private IFdtCommunicationTranslationServer ActivatedSplitter(RecordingTranslationClient client)
        {
            var port = new ChildTranslationPort();
            var config = new Hashtable
            {
                { "Namespace." + ObtanorNs, "Obtanor" },
                { "Namespace." + ProfinetNs, "Profinet" },
                { "DTM Family", "Test" },
            };
            CodiaResourceManager.RegisterDeviceType("ProtocolSplitterTests", "instance");
            IResourceManager resources = CodiaResourceManager.GetResourceManager("ProtocolSplitterTests", "instance");
            IPortConnectServer connect = port;
            connect.PortInitializeInternals(new Contribution(), null, null, null, resources, config, "Splitter", "ChildTranslationPort-1");
            var portClient = new PortConnectClient();
            // No required services are listed; the protocol servers are reached through the
            // ApplicationServer instead.
            connect.PortInitializeRequest(1, new RequiredServices(0, null, null, null), new ApplicationServer(_host, _protocols), portClient);
            // Initialization answers at once, before Activate is called.
            Assert.Equal(new[] { "initialized 1" }, portClient.Responses);

            portClient.Activate(2);
            // Run lets activation, which fetches each protocol's translation server, finish; the
            // response list then shows it succeeded.
            _host.Run();

            Assert.Equal(new[] { "initialized 1", "activated 2 ok" }, portClient.Responses);
            // The service is obtained for the given client, so the splitter's answers land in that
            // RecordingTranslationClient.
            return (IFdtCommunicationTranslationServer)port.GetService(typeof(IFdtCommunicationTranslationServer), client);
        }

        private static TransactionRequestRequestData Request(string ns)
        {
            var channel = new DtmChannel("Ch1", new DtmReference("Dtm1"), DtmChannelType.Communication, "Test", new BusCategory[0]);
            // Only the namespace varies between requests; the channel, invoke id and communication
            // reference stay fixed.
            return new TransactionRequestRequestData(channel, "invoke-1", "<FDT xmlns='" + ns + "'><ReadRequest communicationReference='ref-1'/></FDT>");
        }

        [Fact]
        public void EachDocumentGoesToTheProtocolOfItsNamespace()
        {
            var client = new RecordingTranslationClient();
            IFdtCommunicationTranslationServer splitter = ActivatedSplitter(client);

            splitter.TransactionRequestRequest(10, Request(ProfinetNs));
            var profinet = _protocols["Profinet"];
            // Routing looks only at the document's namespace, so the Profinet request reaches
            // Profinet alone.
            Assert.Empty(_protocols["Obtanor"].Requests);
            Assert.Contains(ProfinetNs, Assert.Single(profinet.Requests).Value.XmlDocument);
            // The protocol's translator answers; the answer goes back to the splitter's client.
            profinet.Client.TransactionRequestResponse(Assert.Single(profinet.Requests).Key, CoDIAException.Success, new TransactionRequestResponseData("ref-pn", null));
            // The splitter answers its client under the client's own request id, 10, not under the
            // protocol-side id.
            Assert.Equal(10, client.RequestId);
            Assert.True(client.Result.IsSuccess());
            Assert.Equal("ref-pn", ((TransactionRequestResponseData)client.Data).CommunicationReference);

            splitter.TransactionRequestRequest(11, Request(ObtanorNs));
            var obtanor = _protocols["Obtanor"];
            Assert.Contains(ObtanorNs, Assert.Single(obtanor.Requests).Value.XmlDocument);
            obtanor.Client.TransactionRequestResponse(Assert.Single(obtanor.Requests).Key, CoDIAException.Success, new TransactionRequestResponseData("ref-ob", null));
            Assert.Equal(11, client.RequestId);
            Assert.Equal("ref-ob", ((TransactionRequestResponseData)client.Data).CommunicationReference);
            // The Obtanor request left the Profinet server's request list unchanged.
            Assert.Single(profinet.Requests);
        }

        // A document of a namespace that no config key names reaches no protocol: the request is
        // answered with the splitter's error.
        [Fact]
        public void DocumentOfAnUnknownNamespaceIsAnsweredWithAnError()
        {
            var client = new RecordingTranslationClient();
            IFdtCommunicationTranslationServer splitter = ActivatedSplitter(client);

            // The HART namespace has no config key, so no protocol receives the document.
            splitter.TransactionRequestRequest(12, Request("x-schema:FDTHartCommunicationSchema.xml"));

            Assert.Empty(_protocols["Obtanor"].Requests);
            Assert.Empty(_protocols["Profinet"].Requests);
            Assert.Equal(12, client.RequestId);
            Assert.False(client.Result.IsSuccess());
            // The error carries the fixed message shown here, whatever the unknown namespace is.
            Assert.Equal("Unable to parse XML file", client.Result.Message);
        }
    }
}

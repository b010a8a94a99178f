/*
 * Runs FdtObtanorCommDocumentManager documents through an ObtanorDpv1Channel to a device on an
 * ObtanorSegment. The channel answers through IFdtCommunicationEvents; Events queues each answer
 * and Next waits for it, so every request is followed by exactly one Next. Connect sends an open
 * request and returns the communication reference of the new connection. Transact wraps one
 * request in a transaction document under that reference, checks the answer and converts it back
 * into a single typed response. The test reads a record given to the device, writes a new one, and
 * then checks the device's record.
 */
using System.Collections.Concurrent;
using System.Xml;
using BrinoLin.Infrastructure.Exceptions;
using Jigfdt.Fdt100;
using ObtanorDeviceStandIn;
using OEMFDTContainer.Runtime;
using PrireLin.Components.FdtObtanorAdapter;
using PrireLin.Infrastructure.Helper;
using PrireLin.Services.Application.Communication.TransactionManagementService;
using PrireLin.Services.ProtocolSpecific.Obtanor;
using Xunit;

namespace CommModules.Tests
{
    /// <summary>
    /// The FdtObtanorAdapter's documents through the container's Obtanor DPV1 channel to the device stand-in: connect, a DPV1
    /// read and write that the device answers from the records it holds.
    /// </summary>
    public class ObtanorChannelTests
    {
        private class Events : IFdtCommunicationEvents
        {
            /// <summary>
            /// A BlockingCollection lets Next block until an answer is added, whichever thread adds
            /// it.
            /// </summary>
            internal readonly BlockingCollection<string> Answers = new BlockingCollection<string>();

            /// <summary>
            /// An abort is queued as text too, so a test waiting in Next receives it instead of
            /// timing out.
            /// </summary>
            public void OnAbort(string communicationReference) => Answers.Add("abort " + communicationReference);
            public void OnConnectResponse(string invokeId, string response) => Answers.Add(response);
            public void OnDisconnectResponse(string invokeId, string response) => Answers.Add(response);
            public void OnTransactionResponse(string invokeId, string response) => Answers.Add(response);

            internal string Next()
            {
                string answer;
                // Waits up to 5000 ms; if nothing arrives in that time, the test fails instead of
                // hanging.
                Assert.True(Answers.TryTake(out answer, 5000), "the channel did not answer");
                return answer;
            }
        }

        private readonly FdtObtanorCommDocumentManager m_Manager = new FdtObtanorCommDocumentManager();
        private readonly ObtanorSegment m_Segment = new ObtanorSegment();
        private readonly Events m_Events = new Events();

        private string Connect(ObtanorDpv1Channel channel, byte address, out ObtanorOpenResponseParameters open)
        {
            // The connection targets the device by address, 12 in the test, matching the
            // ObtanorDevice added to the segment.
            var request = new ObtanorOpenRequestParameters("DP", 0, address);
            // A true return only means the request was accepted; the answer arrives through
            // m_Events.
            Assert.True(channel.ConnectRequest(m_Events, "1", ObtanorDpv1Channel.ObtanorProtocolId, XmlDocumentFormatter.Format(m_Manager.CreateDocument(request))));
            CoDIAException result;
            string reference;
            XmlDocument response = m_Manager.CheckConnectResponseDocument(m_Events.Next(), out result, out reference);
            Assert.True(result.IsSuccess(), result.Message);
            // The reference is read again from the converted open response, and that value is what
            // later transactions use.
            open = (ObtanorOpenResponseParameters)m_Manager.ConvertOpenResponseParameters(response, out reference, request);
            return reference;
        }

        private TransactionResponseBase Transact(ObtanorDpv1Channel channel, ObtanorRequest request, string reference, out CoDIAException result)
        {
            string transactionId;
            XmlDocument document = m_Manager.CreateDocument(new TransactionRequestBase[] { request }, reference, out transactionId);
            // The answer to this transaction is again taken from the event queue by Next.
            Assert.True(channel.TransactionRequest("2", XmlDocumentFormatter.Format(document)));
            string commReference;
            XmlDocument response = m_Manager.CheckTransactionResponseDocument(m_Events.Next(), out result, out commReference);
            Assert.True(result.IsSuccess(), result.Message);
            bool abort;
            // Assert.Single fails unless the conversion returns exactly one response.
            return Assert.Single(m_Manager.ConvertTransactionResponses(response, new TransactionRequestBase[] { request }, ref result, out abort));
        }

        [Fact]
        public void ReadAndWriteReachTheDeviceThroughTheChannel()
        {
            ObtanorDevice device = m_Segment.Add(new ObtanorDevice(12));
            // Record at slot 1, index 8 holding three bytes, which the read below must return.
            device.SetRecord(1, 8, new byte[] { 0x41, 0x42, 0x43 });
            // The using block disposes the channel even when an assertion fails.
            using (var channel = new ObtanorDpv1Channel("DP-1", m_Segment))
            {
                ObtanorOpenResponseParameters open;
                string reference = Connect(channel, 12, out open);
                Assert.Null(open.ErrorDescription);
                // After connecting, the channel lists exactly one open connection, the one whose
                // reference was returned.
                Assert.Equal(reference, Assert.Single(channel.OpenConnections));

                CoDIAException result;
                var read = Assert.IsType<ObtanorReadResponse>(Transact(channel, new ObtanorReadRequest(1, false, 1, 8), reference, out result));
                Assert.Equal(new byte[] { 0x41, 0x42, 0x43 }, read.Data);

                // Writing to the same slot and index replaces the record, which the device then
                // holds.
                Assert.IsType<ObtanorWriteResponse>(Transact(channel, new ObtanorWriteRequest(2, false, 1, 8, new byte[] { 1, 2, 3 }), reference, out result));
                Assert.True(result.IsSuccess(), result.Message);
                Assert.Equal(new byte[] { 1, 2, 3 }, device.GetRecord(1, 8));
            }
        }
    }
}

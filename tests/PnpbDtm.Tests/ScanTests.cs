/*
 * Tests the PA segment scan against a gateway that answers from a table of records instead of a
 * device. Sequence_ScanFap starts the scan and sends its requests to TestGateway, which only
 * queues the responses. Run then delivers them one after another, and each delivered answer may
 * lead the scan to send the next request, which is queued in turn. Each test stores the records
 * the scan should find, live list and identification data, under keys of parameter name, slot and
 * index, and reads the outcome from the sequence context.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using BrinoLin.BasicDataTypes;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Services.Application.Communication;
using BrinoLin.Services.Application.Communication.CommunicationManagementService;
using BrinoLin.Services.Application.Communication.TransactionManagementService;
using BrinoLin.Services.Implementation;
using PnpbDtm.Shared;
using PrireLin.Frameworks.Communication.Profinet;
using PrireLin.Services.Application.Communication.DeviceModelCommunicationService;
using PrireLin.Services.Application.Communication.TransactionManagementService;
using PrireLin.Services.Implementation.Application.Communication.DeviceModelCommunicationService;
using Xunit;

namespace PnpbDtm.Tests
{
    /// <summary>
    /// The gateway behind the parent's Profinet communication: it answers record reads (FAP slot and index of the
    /// request's context) from the records it holds, after the request has returned (<see cref="Run"/>), as the
    /// communication service answers; a record it doesn't hold is a failed read.
    /// </summary>
    public sealed class TestGateway : ServiceBase, IDeviceModelCommunicationServer
    {
        /// <summary>
        /// Holds the responses not yet delivered, so no answer reaches the scan while it is still
        /// inside the request call.
        /// </summary>
        private readonly Queue<Action> pending = new Queue<Action>();
        private readonly DeviceModelCommunicationClient client = new DeviceModelCommunicationClient();
        public readonly Dictionary<string, byte[]> Records = new Dictionary<string, byte[]>();
        public bool Connected = true;

        /// <summary>
        /// Builds the record key; for example, Key("LiveList", 2, 0) is "LiveList/2/0". Reads and
        /// test setup must build the key the same way.
        /// </summary>
        public static string Key(string parameter, ushort slot, ushort index) { return parameter + "/" + slot + "/" + index; }

        public void Run()
        {
            // Loops on the live count, not on a snapshot, so responses queued while an earlier
            // response is handled are delivered in the same call. It stops once a response leads
            // to no further request.
            while (pending.Count > 0)
                pending.Dequeue()();
        }

        public void ReadDeviceParametersRequest(int requestId, ConnectionHandle handle, int clientRef, DeviceParameterDescription[] deviceParameters)
        {
            // Only the first description is answered. The index defaults to 0 when the context has
            // none, which is how the live list is keyed.
            DeviceParameterDescription parameter = deviceParameters[0];
            ushort slot = (ushort)parameter.Context["ProfinetSlot"];
            ushort index = parameter.Context.Contains("ProfinetIndex") ? (ushort)parameter.Context["ProfinetIndex"] : (ushort)0;
            byte[] record;
            // A lost connection fails every read, not just reads of unknown records. The failure
            // is queued like a success, so the scan always gets its answer through Run.
            if (!Connected || !Records.TryGetValue(Key(parameter.DeviceParameterName, slot, index), out record))
            {
                pending.Enqueue(() => client.ReadDeviceParametersResponse(requestId, new CoDIAException("record read failed"), handle, clientRef, null));
                return;
            }
            DeviceParameterValue value = new DeviceParameterValue(parameter.DeviceParameterName, parameter.Context, parameter.ClientId, new ByteArrayValue(record));
            pending.Enqueue(() => client.ReadDeviceParametersResponse(requestId, CoDIAException.Success, handle, clientRef, new[] { value }));
        }

        public void GetConnectionStateRequest(int requestId, ConnectionHandle handle)
        {
            // Reports the Connected flag as it is when the request arrives, not when Run delivers
            // the response.
            EGetConnectionState state = Connected ? EGetConnectionState.Connected : EGetConnectionState.Disconnected;
            pending.Enqueue(() => client.GetConnectionStateResponse(requestId, CoDIAException.Success, state));
        }

        /// <summary>
        /// Any other request throws at once, so a scan that writes, locks or opens a connection
        /// fails these tests.
        /// </summary>
        public void WriteDeviceParametersRequest(int requestId, ConnectionHandle handle, int clientRef, DeviceParameterValue[] deviceParameters) { throw new NotSupportedException(); }
        public void ExecuteTransactionsRequest(int requestId, ConnectionHandle handle, string lockReference, TransactionRequestBase[] transactions) { throw new NotSupportedException(); }
        public void LockConnectionRequest(int requestId, ConnectionHandle handle) { throw new NotSupportedException(); }
        public void UnlockConnectionRequest(int requestId, ConnectionHandle handle, string lockReference) { throw new NotSupportedException(); }
        public void OpenConnectionRequest(int requestId, int clientReference, string connectionName, OpenRequestParameters parameters = null) { throw new NotSupportedException(); }
        public void CloseConnectionRequest(int requestId, ConnectionHandle handle, CloseRequestParameters parameters = null) { throw new NotSupportedException(); }
        public void AbortConnectionRequest(int requestId, ConnectionHandle handle, AbortRequestParameters parameters) { throw new NotSupportedException(); }
    }

    /// <summary>The topology scan of one PA segment (the shared ScanHelper that the scan merge and the FDT scan run).</summary>
    public class ScanTests
    {
        private static byte[] LiveList(params uint[] entries)
        {
            // Writes four leading zero bytes, then each entry as four bytes in the platform's byte
            // order. The tests expect an entry's position in the list to become the slave's
            // address.
            List<byte> bytes = new List<byte> { 0, 0, 0, 0 };
            foreach (uint entry in entries)
                bytes.AddRange(BitConverter.GetBytes(entry));
            return bytes.ToArray();
        }

        /// <summary>
        /// Pads with spaces to the fixed length. ASCII encoding turns any non-ASCII character into
        /// '?', and a text longer than the length makes CopyTo throw.
        /// </summary>
        private static byte[] Text(string text, int length)
        {
            byte[] bytes = new byte[length];
            for (int i = 0; i < length; i++)
                bytes[i] = (byte)' ';
            Encoding.ASCII.GetBytes(text).CopyTo(bytes, 0);
            return bytes;
        }

        /// <summary>The gateway's cached identification of a PA device: its I&amp;M0 and I&amp;M1 (tag).</summary>
        private static byte[] IdentData(ushort manufacturer, string orderId, string tag)
        {
            // Lays the record out as fixed-size fields: four header bytes, 48 zero bytes, a
            // two-byte marker, the manufacturer with its high byte first, the order id (20 bytes),
            // a serial number (16), 16 fixed bytes, a second marker, the tag (32) and 22 blanks.
            MemoryStream data = new MemoryStream();
            data.Write(new byte[] { 1, 0, 0, 1 }, 0, 4);
            data.Write(new byte[8 + 40], 0, 48);
            data.Write(new byte[] { 0, 54 }, 0, 2);
            data.Write(new byte[] { (byte)(manufacturer >> 8), (byte)manufacturer }, 0, 2);
            data.Write(Text(orderId, 20), 0, 20);
            data.Write(Text("SN-1", 16), 0, 16);
            data.Write(new byte[] { 0, 3, (byte)'V', 1, 2, 3, 0, 7, 0x97, 0, 0, 1, 1, 1, 0, 0x1E }, 0, 16);
            data.Write(new byte[] { 1, 54 }, 0, 2);
            data.Write(Text(tag, 32), 0, 32);
            data.Write(Text("", 22), 0, 22);
            return data.ToArray();
        }

        private static SequenceContext Scan(TestGateway gateway, uint channel)
        {
            SequenceContext context = new SequenceContext();
            // The request call only queues responses, so the scan can finish only after Run
            // delivers them.
            new ScanHelper().Sequence_ScanFap(context, gateway, null, new ConnectionHandle("gateway", 1), channel);
            gateway.Run();
            return context;
        }

        [Fact]
        public void SegmentScanFindsThePaSlavesWithTheirIdentification()
        {
            TestGateway gateway = new TestGateway();
            // segment 2 (FAP slot 2): slaves at addresses 3 and 5
            gateway.Records[TestGateway.Key("LiveList", 2, 0)] = LiveList(0, 0, 0, 0x0003081Au, 0, 0x00030999u);
            gateway.Records[TestGateway.Key("DeviceIdentData", 2, 0x2203)] = IdentData(0x001A, "PT-ORDER", "PT-101");
            gateway.Records[TestGateway.Key("DeviceIdentData", 2, 0x2205)] = IdentData(0x005D, "FT-ORDER", "FT-202");

            SequenceContext context = Scan(gateway, 1);

            Assert.True(context.ExecutionResult.IsSuccessful());
            List<PAScanningSupport.ScanResultBase> found = (List<PAScanningSupport.ScanResultBase>)context.ExecutionResult.ResponseParameters[0];
            Assert.Equal(new ushort[] { 3, 5 }, found.Select(d => d.Address).ToArray());
            Assert.Equal(new ushort[] { 0x081A, 0x0999 }, found.Select(d => d.Ident).ToArray());
            Assert.Equal(new[] { "PT-101", "FT-202" }, found.Select(d => d.Tag).ToArray());
            Assert.Equal((ushort)0x005D, found[1].ManufacturerId);
            Assert.Equal("FT-ORDER", found[1].DeviceIdOrOrderId);
            Assert.All(found, d => Assert.Equal(1u, d.Channel));
        }

        /// <summary>A device whose identification can't be read stays in the result with what the live list gave.</summary>
        [Fact]
        public void ADeviceWithoutIdentificationKeepsItsLiveListEntry()
        {
            TestGateway gateway = new TestGateway();
            // Only the live list exists on slot 1, so the identification read fails, yet the
            // device must still be returned without a tag.
            gateway.Records[TestGateway.Key("LiveList", 1, 0)] = LiveList(0, 0, 0, 0x0003081Au);

            SequenceContext context = Scan(gateway, 0);

            Assert.True(context.ExecutionResult.IsSuccessful());
            PAScanningSupport.ScanResultBase device = ((List<PAScanningSupport.ScanResultBase>)context.ExecutionResult.ResponseParameters[0]).Single();
            Assert.Equal((ushort)3, device.Address);
            Assert.Null(device.Tag);
        }

        /// <summary>A gateway that is gone fails the scan with the lost connection.</summary>
        [Fact]
        public void ALostConnectionFailsTheScan()
        {
            // With Connected false, the state query reports Disconnected and every read fails; the
            // scan must report this as a NoConnectionException.
            TestGateway gateway = new TestGateway { Connected = false };

            SequenceContext context = Scan(gateway, 0);

            Assert.False(context.ExecutionResult.IsSuccessful());
            Assert.IsType<PAScanningSupport.NoConnectionException>(context.ExecutionResult.ResponseCode);
        }
    }
}

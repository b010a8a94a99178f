/*
 * Tests ModbusBridge, which carries Modbus requests past a gateway by writing them into the
 * parent's DIAGBRIDGE_DATA parameter and reading the answers back. The Gateway double parses each
 * written telegram into entries made of a length byte, a four-byte big-endian reference and a
 * frame. It answers a later read from the last telegram's entries, with each MEI byte raised by
 * one. Its answers wait in a queue until AnswerAll, so every bridge request returns before its
 * answer arrives. RecordingClient keeps the bridge's final ExecuteTransactionsResponse for the
 * asserts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Adm2.Services.Communication.FdsCommunicationService.Transactions;
using Adm2.Shared.ModbusBridge;
using BrinoLin.BasicDataTypes;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Services.Application.Communication;
using BrinoLin.Services.Application.Communication.CommunicationManagementService;
using BrinoLin.Services.Application.Communication.TransactionManagementService;
using PFModbusClasses;
using PrireLin.Services.Application.Communication.DeviceModelCommunicationService;
using PrireLin.Services.Application.Communication.TransactionManagementService;
using PrireLin.Services.Implementation.Application.Communication.DeviceModelCommunicationService;
using Xunit;

namespace DMComm.Tests
{
    /// <summary>
    /// The Modbus bridge tunnels Modbus requests through the parent device's DIAGBRIDGE_DATA
    /// parameter: a batch longer than one gateway telegram (220 bytes) is split over several
    /// write/read rounds, and every request gets its answer, with its own unit address.
    /// </summary>
    public class ModbusBridgeTests
    {
        [Fact]
        public void LongBatchIsSplitIntoGatewayTelegramsAndEveryRequestIsAnswered()
        {
            var bridge = new ModbusBridge("ModbusBridgeTests");
            var gateway = new Gateway(bridge.GetClient());
            var client = new RecordingClient();
            bridge.SetParent(gateway);
            bridge.SetClient(client);

            // 20 encapsulated reads of 23 bytes each: 28 bytes a request in the telegram, 7 fit
            var transactions = new TransactionRequestBase[20];
            // Reference 100+i lets each answer be matched to its request, and the data bytes of
            // value i let the answer be checked as i+1.
            for (int i = 0; i < transactions.Length; i++)
                transactions[i] = new ModbusTransactionRequest(new MBReadEncapsulatedReq(5, (uint)(100 + i), 0x0E, Enumerable.Repeat((byte)i, 20).ToArray()));
            var handle = new ConnectionHandle("Gateway", 1);
            ((ITransactionManagementServer)bridge).ExecuteTransactionsRequest(1, handle, null, transactions);
            // With no cap, AnswerAll keeps delivering, including answers queued while answering,
            // until the bridge has nothing left pending.
            gateway.AnswerAll();

            // Seven 28-byte entries take 196 bytes, while eight would take 224, so 20 requests
            // become telegrams of 7, 7 and 6.
            Assert.Equal(new[] { 7, 7, 6 }, gateway.Telegrams.Select(t => t.Count).ToArray());
            Assert.All(gateway.Telegrams, t => Assert.True(t.Length < 220));
            // the frames go to the gateway with its own address 0xFF
            Assert.All(gateway.Telegrams.SelectMany(t => t.Frames), f => Assert.Equal(0xFF, f[0]));

            Assert.True(client.Result.IsSuccess());
            Assert.Equal(20, client.Responses.Length);
            for (int i = 0; i < 20; i++)
            {
                var res = Assert.IsType<MBReadEncapsulatedRes>(((ModbusTransactionResponse)client.Responses[i]).ModbusProtocolItem);
                Assert.Equal((uint)(100 + i), res.Reference);
                // The frames carried address 0xFF, yet each answer comes back with unit address 5
                // and its own reference.
                Assert.Equal(5, res.ModbusAddress);
                // The gateway raised each MEI byte by one, so request i's data of all i comes back
                // as all i+1.
                Assert.Equal(Enumerable.Repeat((byte)(i + 1), 20).ToArray(), res.MeiData);
            }
        }

        [Fact]
        public void RequestFillingAWholeTelegramIsSentAlone()
        {
            var bridge = new ModbusBridge("ModbusBridgeTests");
            var gateway = new Gateway(bridge.GetClient());
            var client = new RecordingClient();
            bridge.SetParent(gateway);
            bridge.SetClient(client);

            // one encapsulated read of 215 bytes: with its 5-byte prefix it reaches the 220-byte bound
            var transactions = new TransactionRequestBase[] { new ModbusTransactionRequest(new MBReadEncapsulatedReq(5, 100u, 0x0E, Enumerable.Repeat((byte)1, 212).ToArray())) };
            ((ITransactionManagementServer)bridge).ExecuteTransactionsRequest(1, new ConnectionHandle("Gateway", 1), null, transactions);
            // One write-and-read round needs only two deliveries; the cap of ten ends the run even
            // if answers keep queueing new requests.
            gateway.AnswerAll(10);

            // 212 data bytes make a 215-byte frame, and with the 5-byte prefix exactly 220; the
            // telegram still holds just this one request.
            Assert.Equal(1, Assert.Single(gateway.Telegrams).Count);
            Assert.True(client.Result.IsSuccess());
            var res = Assert.IsType<MBReadEncapsulatedRes>(((ModbusTransactionResponse)Assert.Single(client.Responses)).ModbusProtocolItem);
            Assert.Equal(Enumerable.Repeat((byte)2, 212).ToArray(), res.MeiData);
        }

        private sealed class Telegram
        {
            /// <summary>
            /// Size of the whole written value, prefixes included.
            /// </summary>
            public int Length;
            public readonly List<uint> References = new List<uint>();
            public readonly List<byte[]> Frames = new List<byte[]>();
            public int Count { get { return Frames.Count; } }
        }

        /// <summary>
        /// The parent device with its gateway: a telegram written to DIAGBRIDGE_DATA is answered
        /// entry by entry when the parameter is read back (each MEI byte plus one).
        /// </summary>
        private sealed class Gateway : IDeviceModelCommunicationServer
        {
            private readonly IDeviceModelCommunicationClient _client;
            private readonly Queue<Action> _pending = new Queue<Action>();
            public readonly List<Telegram> Telegrams = new List<Telegram>();

            public Gateway(IDeviceModelCommunicationClient client) { _client = client; }

            /// <summary>
            /// The countdown stops after maxAnswers deliveries even when more are queued; with the
            /// default, it runs until the queue is empty.
            /// </summary>
            public void AnswerAll(int maxAnswers = int.MaxValue)
            {
                while (_pending.Count > 0 && maxAnswers-- > 0)
                    _pending.Dequeue()();
            }

            public void WriteDeviceParametersRequest(int requestId, ConnectionHandle handle, int clientRef, DeviceParameterValue[] deviceParameters)
            {
                Assert.Equal("DIAGBRIDGE_DATA", deviceParameters[0].DeviceParameterName);
                byte[] data = (byte[])((ByteArrayValue)deviceParameters[0].Data).Value;
                var telegram = new Telegram { Length = data.Length };
                // Each entry's first byte is its full length, prefix included, so b jumps to the
                // next entry; a 28-byte entry at 0 puts the next one at 28. Bytes 1 to 4 form the
                // reference, and the rest is the Modbus frame.
                for (int b = 0; b < data.Length; b += data[b])
                {
                    telegram.References.Add((uint)(data[b + 1] << 24 | data[b + 2] << 16 | data[b + 3] << 8 | data[b + 4]));
                    telegram.Frames.Add(data.Skip(b + 5).Take(data[b] - 5).ToArray());
                }
                Telegrams.Add(telegram);
                // The write is acknowledged only later, from AnswerAll.
                _pending.Enqueue(() => _client.WriteDeviceParametersResponse(requestId, CoDIAException.Success, handle, clientRef, deviceParameters));
            }

            public void ReadDeviceParametersRequest(int requestId, ConnectionHandle handle, int clientRef, DeviceParameterDescription[] deviceParameters)
            {
                // A read always answers the most recently written telegram, so a round's telegram
                // must be written before it is read.
                Telegram telegram = Telegrams[Telegrams.Count - 1];
                var answer = new List<byte>();
                for (int i = 0; i < telegram.Count; i++)
                {
                    byte[] frame = telegram.Frames[i];
                    // function code, MEI type, MEI data + 1
                    byte[] payload = new[] { frame[1], frame[2] }.Concat(frame.Skip(3).Select(x => (byte)(x + 1))).ToArray();
                    uint r = telegram.References[i];
                    // An entry's length counts its own byte, the four reference bytes, three more
                    // bytes and the payload. A 23-byte request frame gives a 22-byte payload and a
                    // 30-byte entry.
                    answer.Add((byte)(8 + payload.Length));
                    // The reference is written back big-endian, the same way it was parsed from
                    // the request.
                    answer.AddRange(new[] { (byte)(r >> 24), (byte)(r >> 16), (byte)(r >> 8), (byte)r });
                    answer.AddRange(new byte[] { 0, 0, 0 });   // reserved, status (0: normal answer)
                    answer.AddRange(payload);
                }
                var value = new DeviceParameterValue("DIAGBRIDGE_DATA", null, 0, new ByteArrayValue(answer.ToArray(), false));
                _pending.Enqueue(() => _client.ReadDeviceParametersResponse(requestId, CoDIAException.Success, handle, clientRef, new[] { value }));
            }

            /// <summary>
            /// Every other request is ignored and never answered.
            /// </summary>
            public void GetConnectionStateRequest(int requestId, ConnectionHandle handle) { }
            public void ExecuteTransactionsRequest(int requestId, ConnectionHandle handle, string lockReference, TransactionRequestBase[] transactions) { }
            public void LockConnectionRequest(int requestId, ConnectionHandle handle) { }
            public void UnlockConnectionRequest(int requestId, ConnectionHandle handle, string lockReference) { }
            public void OpenConnectionRequest(int requestId, int clientReference, string connectionName, OpenRequestParameters parameters) { }
            public void CloseConnectionRequest(int requestId, ConnectionHandle handle, CloseRequestParameters parameters) { }
            public void AbortConnectionRequest(int requestId, ConnectionHandle handle, AbortRequestParameters parameters) { }
        }

        private sealed class RecordingClient : ITransactionManagementClient
        {
            public CoDIAException Result;
            public TransactionResponseBase[] Responses;

            /// <summary>
            /// Only the last call is kept. Responses holds one response per request, in request
            /// order, which is how the asserts index it.
            /// </summary>
            public void ExecuteTransactionsResponse(int requestId, CoDIAException result, ConnectionHandle handle, TransactionResponseBase[] transactionResponses)
            {
                Result = result;
                Responses = transactionResponses;
            }

            public void OpenConnectionResponse(int requestId, CoDIAException result, ConnectionHandle handle, OpenResponseParameters parameters) { }
            public void CloseConnectionResponse(int requestId, CoDIAException result, CloseResponseParameters parameters) { }
            public void AbortConnectionResponse(int requestId, CoDIAException result, AbortResponseParameters parameters) { }
            public void ConnectionAbortedNotification(ConnectionHandle handle, AbortResponseParameters parameters) { }
            public void LockConnectionResponse(int requestId, CoDIAException result, ConnectionHandle handle, string lockReference) { }
            public void UnlockConnectionResponse(int requestId, CoDIAException result, ConnectionHandle handle) { }
            public void LockStateChangedNotification(ConnectionHandle handle, bool newLockState) { }
        }
    }
}

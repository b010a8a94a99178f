/*
 * Drives a ProfinetTransactionManager through its server interfaces against a DeviceStandIn, and
 * watches the results through RecordingClient. The manager answers on its own thread, so each
 * callback sets an AutoResetEvent that the test thread waits on, with a 5 s limit, before it reads
 * the recorded fields. xUnit builds a new instance for every test, so each test gets a fresh
 * device, client and manager. Open is always the first step. Dispose then tears the manager down
 * before the device.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Services.Application.Communication;
using BrinoLin.Services.Application.Communication.CommunicationManagementService;
using BrinoLin.Services.Application.Communication.TransactionManagementService;
using PrireLin.Components.ProfinetCommServer;
using PrireLin.Services.Application.Communication.TransactionManagementService;
using PrireLin.Services.ProtocolSpecific.Profinet;
using ProfinetIOStack;
using Xunit;

namespace DMComm.Tests
{
    /// <summary>
    /// The ProfinetCommServer's transaction manager opens a connection to a Profinet device (endpoint-mapper lookup,
    /// then connect), reads a record on its worker thread and keeps the idle connection alive with
    /// reads of its own; a device that stops answering is reported as an aborted connection. The
    /// device is the stand-in on a loopback address.
    /// </summary>
    public class ProfinetTransactionManagerTests : IDisposable
    {
        /// <summary>
        /// The device listens on this address, and Open sends its request to it, so the two must be
        /// the same value.
        /// </summary>
        private static readonly IPAddress DeviceAddress = IPAddress.Parse("127.0.0.63");
        /// <summary>
        /// The tests look for reads with this index in the device's received log to show that
        /// keep-alive traffic took place.
        /// </summary>
        private const ushort KeepAliveIndex = 0xFBFF;

        /// <summary>
        /// VendorId 0x11, DeviceId 0x22 and Instance 1 equal the values that Open passes in
        /// ProfinetOpenRequestParameters.
        /// </summary>
        private readonly DeviceStandIn _device = new DeviceStandIn(DeviceAddress) { VendorId = 0x11, DeviceId = 0x22, Instance = 1 };
        private readonly RecordingClient _client = new RecordingClient();
        private readonly ProfinetTransactionManager _manager;

        public ProfinetTransactionManagerTests()
        {
            // A 10-byte record is placed under the keep-alive index, so the manager's idle reads
            // get an answer and the connection stays up.
            _device.SetRecord(0, 0, 1, KeepAliveIndex, new byte[10]);
            // The first test's read asks for 0, 1, 1, 0x1000, the same four values given here, so
            // its response carries exactly these four bytes.
            _device.SetRecord(0, 1, 1, 0x1000, new byte[] { 1, 2, 3, 4 });
            // one retry, 200 ms a try: keep-alive once the connection has been idle for 200 ms
            _manager = new ProfinetTransactionManager("ProfinetTransactionManagerTests", 1, 200);
            // Every response and notification goes to _client, so the client is set before any
            // request is made.
            _manager.SetClient(_client);
        }

        /// <summary>
        /// The manager goes first: ShutdownReleasesTheOpenConnection shows that its dispose closes
        /// sessions on the device, which the device can only see while it still runs.
        /// </summary>
        public void Dispose()
        {
            ((IDisposable)_manager).Dispose();
            _device.Dispose();
        }

        /// <summary>
        /// Sends an open with request id 1 and client reference 7, then waits up to 5 s for
        /// OpenConnectionResponse. It fails the test with the result's message if the open did not
        /// succeed, and returns the handle the client recorded.
        /// </summary>
        private ConnectionHandle Open()
        {
            ((ICommunicationManagementServer)_manager).OpenConnectionRequest(1, 7, "Device",
                new ProfinetOpenRequestParameters("Channel", "station", 0x11, 0x22, 1, "Tag", DeviceAddress));
            // A timeout here means the manager never called back.
            Assert.True(_client.Opened.WaitOne(5000), "no open response");
            Assert.True(_client.OpenResult.IsSuccess(), _client.OpenResult.Message);
            return _client.Handle;
        }

        [Fact]
        public void OpensReadsAndKeepsTheConnectionAlive()
        {
            ConnectionHandle handle = Open();
            // The open created exactly one session on the device.
            Assert.Equal(1, _device.OpenSessions);

            var read = new ProfinetReadRequest(5, false, 0, 1, 1, 0x1000, 100);
            // There is a single transaction and no lock reference, so Responses[0] below is its
            // answer.
            _manager.ExecuteTransactionsRequest(2, handle, null, new TransactionRequestBase[] { read });
            Assert.True(_client.Executed.WaitOne(5000), "no transaction response");
            Assert.True(_client.TransactionResult.IsSuccess());
            var response = Assert.IsType<ProfinetReadResponse>(_client.Responses[0]);
            Assert.Equal(new byte[] { 1, 2, 3, 4 }, response.Data);

            // idle: the manager reads the keep-alive record and the connection stays
            Thread.Sleep(1000);
            // With a 200 ms try and 1000 ms of idle time, at least one keep-alive read on subslot
            // 1 must have reached the device.
            Assert.Contains(_device.Received, m => m.Operation == PnioOperation.Read && m.Index == KeepAliveIndex && m.Subslot == 1);
            // WaitOne(0) only polls: no abort may have been signalled while the keep-alive reads
            // were answered.
            Assert.False(_client.Aborted.WaitOne(0));
        }

        [Fact]
        public void DeviceThatStopsAnsweringAbortsTheConnection()
        {
            ConnectionHandle handle = Open();
            // From here on the device ignores requests, so the next keep-alive read times out and
            // the manager has to report the connection as aborted.
            _device.Answering = false;

            Assert.True(_client.Aborted.WaitOne(5000), "no abort notification");
            // The abort notification names the connection that Open returned.
            Assert.Equal(handle, _client.AbortedHandle);

            // a transaction on the aborted connection gets an error response without reaching the device
            int received = _device.Received.Length;
            // The read reuses the same record as the first test, on the handle that is now
            // aborted.
            _manager.ExecuteTransactionsRequest(3, handle, null, new TransactionRequestBase[] { new ProfinetReadRequest(6, false, 0, 1, 1, 0x1000, 100) });
            Assert.True(_client.Executed.WaitOne(5000));
            Assert.False(_client.TransactionResult.IsSuccess());
            Assert.IsType<ProfinetErrorResponse>(_client.Responses[0]);
            // The device's received count is unchanged, which shows the manager answered the read
            // without sending anything.
            Assert.Equal(received, _device.Received.Length);
        }

        [Fact]
        public void ShutdownReleasesTheOpenConnection()
        {
            ConnectionHandle handle = Open();
            Assert.Equal(1, _device.OpenSessions);

            ((IDisposable)_manager).Dispose();

            // The assert runs straight after Dispose with no wait, so the abort notification must
            // already have arrived while Dispose ran.
            Assert.Equal(handle, _client.AbortedHandle);
            // Closing the device session can lag behind Dispose, so the test polls for up to 2 s.
            Assert.True(SpinWait.SpinUntil(() => _device.OpenSessions == 0, 2000), "the device session is still open");
        }

        /// <summary>
        /// Each callback stores its arguments first and then sets its event. The manager's thread
        /// writes the fields, and the test reads them only after a successful WaitOne. An
        /// AutoResetEvent resets after one wait, so every wait consumes one callback.
        /// </summary>
        private sealed class RecordingClient : ITransactionManagementClient
        {
            public readonly AutoResetEvent Opened = new AutoResetEvent(false);
            public readonly AutoResetEvent Executed = new AutoResetEvent(false);
            public readonly AutoResetEvent Aborted = new AutoResetEvent(false);
            public CoDIAException OpenResult;
            public ConnectionHandle Handle;
            public CoDIAException TransactionResult;
            public TransactionResponseBase[] Responses;
            public ConnectionHandle AbortedHandle;

            public void OpenConnectionResponse(int requestId, CoDIAException result, ConnectionHandle handle, OpenResponseParameters parameters)
            {
                OpenResult = result;
                Handle = handle;
                Opened.Set();
            }

            public void ExecuteTransactionsResponse(int requestId, CoDIAException result, ConnectionHandle handle, TransactionResponseBase[] transactionResponses)
            {
                TransactionResult = result;
                Responses = transactionResponses;
                Executed.Set();
            }

            public void ConnectionAbortedNotification(ConnectionHandle handle, AbortResponseParameters parameters)
            {
                AbortedHandle = handle;
                Aborted.Set();
            }

            /// <summary>
            /// The tests never close, abort, lock or unlock a connection themselves, so these
            /// callbacks record nothing.
            /// </summary>
            public void CloseConnectionResponse(int requestId, CoDIAException result, CloseResponseParameters parameters) { }
            public void AbortConnectionResponse(int requestId, CoDIAException result, AbortResponseParameters parameters) { }
            public void LockConnectionResponse(int requestId, CoDIAException result, ConnectionHandle handle, string lockReference) { }
            public void UnlockConnectionResponse(int requestId, CoDIAException result, ConnectionHandle handle) { }
            public void LockStateChangedNotification(ConnectionHandle handle, bool newLockState) { }
        }
    }
}

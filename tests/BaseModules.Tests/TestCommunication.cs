/*
 * Stands in for the parent's communication and monitoring services and for the device behind them.
 * Each request appends a short entry such as "open" or "read 3" to the Requests list it was given
 * and acts at once on the open handles or the Device dictionary. It then queues its answer with
 * Host.Later, so the client hears nothing until the test calls Host.Run. Values to return are
 * taken when the request arrives, not when the answer is delivered. LoseConnection is the one path
 * that calls the client at once.
 */
using System.Collections.Generic;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Services.AbstractService;
using BrinoLin.Services.Application.Communication;
using BrinoLin.Services.Application.Communication.CommunicationManagementService;
using BrinoLin.Services.Application.Communication.TransactionManagementService;
using PrireLin.Services.Application.Communication.DeviceModelCommunicationService;
using PrireLin.Services.Application.Communication.TransactionManagementService;

namespace BaseModules.Tests
{
    /// <summary>
    /// The parent communication (the communication DTM's service) with the device behind it: it
    /// opens and closes connections and reads and writes the device parameters it holds.
    /// </summary>
    public sealed class TestCommunication : HostedService, IDeviceModelCommunicationServer
    {
        /// <summary>
        /// The cast throws InvalidCastException at construction if the client handed over is not a
        /// device model communication client.
        /// </summary>
        private readonly IDeviceModelCommunicationClient _client;
        /// <summary>
        /// Counts successful opens; the pre-increment numbers handles from 1, so the second open
        /// gets 2.
        /// </summary>
        private int _connections;
        /// <summary>
        /// Parameter values keyed by name; reads throw KeyNotFoundException for a name not present,
        /// and writes add or overwrite.
        /// </summary>
        public readonly Dictionary<string, BrinoLin.BasicDataTypes.CoDIAValue> Device;
        /// <summary>
        /// Lock, unlock and state requests add no entry, so only open, close, abort, read, write
        /// and transactions show up here.
        /// </summary>
        public readonly List<string> Requests;
        /// <summary>
        /// Handles opened and not yet closed, aborted or lost; GetConnectionStateRequest and
        /// LoseConnection read it.
        /// </summary>
        public readonly List<ConnectionHandle> Open = new List<ConnectionHandle>();
        public bool Answers = true;

        public TestCommunication(Host host, IAbstractClient client, Dictionary<string, BrinoLin.BasicDataTypes.CoDIAValue> device, List<string> requests) : base(host)
        {
            _client = (IDeviceModelCommunicationClient)client;
            Device = device;
            Requests = requests;
        }

        public void OpenConnectionRequest(int requestId, int clientReference, string connectionName, OpenRequestParameters parameters = null)
        {
            Requests.Add("open");
            // With Answers false the request is still logged, but no handle is made and the
            // counter does not move; the open fails with a null handle.
            if (!Answers)
            {
                Host.Later(() => _client.OpenConnectionResponse(requestId, new CoDIAException("The device does not answer"), null, null));
                return;
            }
            ConnectionHandle handle = new ConnectionHandle(connectionName, ++_connections);
            Open.Add(handle);
            Host.Later(() => _client.OpenConnectionResponse(requestId, CoDIAException.Success, handle, null));
        }

        public void CloseConnectionRequest(int requestId, ConnectionHandle handle, CloseRequestParameters parameters = null)
        {
            Requests.Add("close");
            // Removing an unknown handle does nothing, and the close is answered ok either way.
            Open.Remove(handle);
            Host.Later(() => _client.CloseConnectionResponse(requestId, CoDIAException.Success, null));
        }

        public void AbortConnectionRequest(int requestId, ConnectionHandle handle, AbortRequestParameters parameters)
        {
            Requests.Add("abort");
            Open.Remove(handle);
            Host.Later(() => _client.AbortConnectionResponse(requestId, CoDIAException.Success, null));
        }

        /// <summary>The device drops off the bus: the open connection ends.</summary>
        public void LoseConnection()
        {
            // Takes the earliest handle still open; with none open the indexer throws
            // ArgumentOutOfRangeException.
            ConnectionHandle handle = Open[0];
            Open.Remove(handle);
            // Called directly rather than through Host.Later, so the client is notified before
            // this method returns, without Host.Run.
            _client.ConnectionAbortedNotification(handle, null);
        }

        public void ReadDeviceParametersRequest(int requestId, ConnectionHandle handle, int clientRef, DeviceParameterDescription[] deviceParameters)
        {
            Requests.Add("read " + deviceParameters.Length);
            List<DeviceParameterValue> values = new List<DeviceParameterValue>();
            foreach (DeviceParameterDescription parameter in deviceParameters)
                values.Add(new DeviceParameterValue(parameter.DeviceParameterName, parameter.Context, parameter.ClientId, Device[parameter.DeviceParameterName]));
            Host.Later(() => _client.ReadDeviceParametersResponse(requestId, CoDIAException.Success, handle, clientRef, values.ToArray()));
        }

        public void WriteDeviceParametersRequest(int requestId, ConnectionHandle handle, int clientRef, DeviceParameterValue[] deviceParameters)
        {
            Requests.Add("write " + deviceParameters.Length);
            foreach (DeviceParameterValue parameter in deviceParameters)
                Device[parameter.DeviceParameterName] = parameter.Data;
            // Echoes the written values back unchanged.
            Host.Later(() => _client.WriteDeviceParametersResponse(requestId, CoDIAException.Success, handle, clientRef, deviceParameters));
        }

        public void GetConnectionStateRequest(int requestId, ConnectionHandle handle)
        {
            // The state is fixed when the request arrives; a close between this call and Host.Run
            // does not change the answer.
            EGetConnectionState state = Open.Contains(handle) ? EGetConnectionState.Connected : EGetConnectionState.Disconnected;
            Host.Later(() => _client.GetConnectionStateResponse(requestId, CoDIAException.Success, state));
        }

        public void ExecuteTransactionsRequest(int requestId, ConnectionHandle handle, string lockReference, TransactionRequestBase[] transactions)
        {
            Requests.Add("transactions " + transactions.Length);
            // The answer array has one slot per transaction, but none is filled in.
            Host.Later(() => _client.ExecuteTransactionsResponse(requestId, CoDIAException.Success, handle, new TransactionResponseBase[transactions.Length]));
        }

        /// <summary>
        /// The lock reference is always the string "lock", and neither lock nor unlock is logged.
        /// </summary>
        public void LockConnectionRequest(int requestId, ConnectionHandle handle) { Host.Later(() => _client.LockConnectionResponse(requestId, CoDIAException.Success, handle, "lock")); }
        public void UnlockConnectionRequest(int requestId, ConnectionHandle handle, string lockReference) { Host.Later(() => _client.UnlockConnectionResponse(requestId, CoDIAException.Success, handle)); }
    }

    /// <summary>
    /// The parent's monitoring of device parameters: it reads each monitored parameter from the
    /// device and notifies its value.
    /// </summary>
    public sealed class TestMonitoring : HostedService, IDeviceParameterMonitoringServer
    {
        private readonly IDeviceParameterMonitoringClient _client;
        private readonly Dictionary<string, BrinoLin.BasicDataTypes.CoDIAValue> _device;
        private readonly List<string> _requests;

        public TestMonitoring(Host host, IAbstractClient client, Dictionary<string, BrinoLin.BasicDataTypes.CoDIAValue> device, List<string> requests) : base(host)
        {
            _client = (IDeviceParameterMonitoringClient)client;
            _device = device;
            _requests = requests;
        }

        public void MonitorDeviceParametersRequest(int requestId, ConnectionHandle handle, DeviceParameterDescription[] deviceParameters)
        {
            // Logged as "monitor N" for N parameters, in the requests list given to the
            // constructor.
            _requests.Add("monitor " + deviceParameters.Length);
            List<DeviceParameterValue> values = new List<DeviceParameterValue>();
            foreach (DeviceParameterDescription parameter in deviceParameters)
                values.Add(new DeviceParameterValue(parameter.DeviceParameterName, parameter.Context, parameter.ClientId, _device[parameter.DeviceParameterName]));
            // Queued in this order, so Host.Run delivers the response before the notification
            // carrying the values read above.
            Host.Later(() => _client.MonitorDeviceParametersResponse(requestId, CoDIAException.Success, handle));
            Host.Later(() => _client.DeviceParameterValueNotification(handle, values.ToArray()));
        }

        /// <summary>
        /// Unmonitor and the two change requests succeed without being logged.
        /// </summary>
        public void UnmonitorDeviceParametersRequest(int requestId, ConnectionHandle handle, DeviceParameterDescription[] deviceParameters) { Host.Later(() => _client.UnmonitorDeviceParametersResponse(requestId, CoDIAException.Success, handle)); }
        public void MonitoredDeviceParametersInvalidRequest(int requestId, ConnectionHandle handle, DeviceParameterDescription[] deviceParameters) { Host.Later(() => _client.MonitoredDeviceParametersInvalidResponse(requestId, CoDIAException.Success, handle)); }
        public void MonitoredDeviceParametersContextChangedRequest(int requestId, ConnectionHandle handle, DeviceParameterDescription[] oldDeviceParameters, DeviceParameterDescription[] newDeviceParameters) { Host.Later(() => _client.MonitoredDeviceParametersContextChangedResponse(requestId, CoDIAException.Success, handle)); }
    }
}

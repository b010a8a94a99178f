/*
 * Transaction entries queued for device communication. Monitor entries keep, for each parameter of
 * their transaction, the list of client subscriptions. A response is fanned out as one
 * notification per distinct client. Oneshot and cyclic monitors differ in refresh type,
 * optimizability and scheduling. The close marker drains pending queues into itself and then
 * resumes a waiting coroutine. The write entry exposes the values it is to send as CoDIAValues.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Diagnostics;
using BrinoLin.BasicDataTypes;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.DesignByContract;

using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Infrastructure.Logging;
using BrinoLin.Services.Application.Communication;
using BrinoLin.Services.Application.Communication.CommunicationManagementService;
using PrireLin.Frameworks.Communication.DeviceModelCommunicationService.ServerImplementation;
using PrireLin.Frameworks.Communication.DeviceModelCommunicationService.RequestDescriptions;
using PrireLin.Services.Application.Communication.DeviceModelCommunicationService;
using PrireLin.Services.Implementation.Application.Communication.DeviceModelCommunicationService;

namespace PrireLin.Frameworks.Communication.DeviceModelCommunicationService.Transactions
{

    #region MonitorTransactionEntry
    public abstract class MonitorTransactionEntry : TransactionEntry
    {
        /// <summary>
        /// This is not readonly because CloneTo overwrites it on the target.
        /// </summary>
        private CommunicationContext.RefreshType _refreshType;

        /// <summary>
        /// The outer index matches the index in Transaction.Parameters. Each inner list holds every
        /// subscription (client, handle, name, client id) for that parameter. An empty inner list
        /// means the parameter has no subscribers.
        /// </summary>
        private readonly List<List<RequestDescription>> _parameterClients;
        private readonly IFilteringClientProxy _clientProxy;

        protected CommunicationContext.RefreshType RefreshType
        {
            get { return _refreshType; }
        }

        protected List<List<RequestDescription>> ParameterClients
        {
            get { return _parameterClients; }
        }

        protected IFilteringClientProxy ClientProxy
        {
            get { return _clientProxy; }
        }

        protected MonitorTransactionEntry(IFilteringClientProxy clientProxy, Transaction t,
        IDictionary context, CommunicationContext.RefreshType refreshType)
            : base(t, context, TransactionDirection.Read)
        {
            _clientProxy = clientProxy;
            _refreshType = refreshType;
            // One inner list is created per transaction parameter so the indices line up.
            // CheckResponse and Response depend on this count matching the number of returned
            // values.
            _parameterClients = new List<List<RequestDescription>>(t.Parameters.Length);
            for (int i = 0; i < t.Parameters.Length; i++)
            {
                _parameterClients.Add(new List<RequestDescription>());
            }
        }

        public override TransactionReadType ReadType
        {
            get { return TransactionReadType.Monitor; }
        }

        public override bool IsCyclic
        {
            get { return _refreshType == CommunicationContext.RefreshType.CYCLIC; }
        }

        /// <summary>
        /// Copies the refresh type and builds new RequestDescription objects, so changing
        /// subscriptions on the clone leaves this entry's lists untouched. The target must have
        /// been built over a transaction with the same parameter count, which is asserted.
        /// </summary>
        protected void CloneTo(MonitorTransactionEntry target)
        {
            target._refreshType = _refreshType;
            DbC.Assert(this, target._parameterClients.Count == _parameterClients.Count, "parameter count mismatch!");
            for (int i = 0; i < _parameterClients.Count; i++)
            {
                List<RequestDescription> newList = target._parameterClients[i];
                List<RequestDescription> oldList = _parameterClients[i];
                for (int j = 0; j < oldList.Count; j++)
                {
                    RequestDescription desc = oldList[j];
                    newList.Add(new RequestDescription(desc.Client, desc.Handle, desc.DeviceParameterName, desc.ClientId));
                }
            }
        }

        protected override void CheckResponse(CoDIAValue[] values, CoDIAException ex)
        {
            base.CheckResponse(values, ex);
            // values can be null, so the length check runs only when an array is present. When it
            // runs, there must be exactly one value per parameter index.
            if (values != null) DbC.Assert(this, values.Length == _parameterClients.Count, "length mismatch");
        }

        /// <summary>
        /// notify the client about the update
        /// </summary>
        public override void Response(CoDIAValue[] values, CoDIAException ex)
        {
            // For each distinct client, one DeviceParameterValue is built per subscription of that
            // client, across all parameters. Example: client A subscribed to parameter 0 with ids
            // 1 and 2 and to parameter 2 with id 5 receives three values, two of which carry
            // values[0]. Each client gets a single notification call.
            this.CheckResponse(values, ex);

            ClientConnection[] connections = this.GetClientConnections();
            foreach (ClientConnection connection in connections)
            {
                List<DeviceParameterValue> deviceParameterValues = new List<DeviceParameterValue>();
                for (int parameterIndex = 0; parameterIndex < _parameterClients.Count; ++parameterIndex)
                {
                    for (int i = 0; i < _parameterClients[parameterIndex].Count; ++i)
                    {
                        RequestDescription entry = _parameterClients[parameterIndex][i];
                        if (entry.Client == connection.Client)
                        {
                            DeviceParameterValue deviceParameterValue;
                            // Only on success is values indexed. In every other case each entry
                            // gets null data plus the exception, so a failed read still notifies
                            // every subscriber.
                            if (CoDIAException.Success == ex)
                            {
                                deviceParameterValue = new DeviceParameterValue(entry.DeviceParameterName, this.TransactionContext, entry.ClientId, values[parameterIndex]);
                            }
                            else
                            {
                                deviceParameterValue = new DeviceParameterValue(entry.DeviceParameterName, this.TransactionContext, entry.ClientId, null, ex);
                            }
                            deviceParameterValues.Add(deviceParameterValue);
                        }
                    }
                }

                DeviceParameterValue[] notificationValues = deviceParameterValues.ToArray();
                if (Log.IsEnabledFor.Trace((this)))
                {
                    LogTrace.Trace((this), "DeviceParameterValueNotification:\n" + this.GetLogString(notificationValues));
                }
                // The handle used is that of the client's first subscription in parameter order,
                // as chosen by GetClientConnections.
                _clientProxy.CallDeviceParameterNotification(connection.Client, connection.Handle, notificationValues);
            }
        }


        /// <summary>
        /// Searches every parameter with a matching name for the first subscription whose client
        /// reference and id both match, and removes only that one. Returns false when the name is
        /// unknown or no subscription matches.
        /// </summary>
        public override bool RemoveParameterClient(string deviceParameterName, IDeviceParameterMonitoringClient client, int clientId)
        {
            for (int i = 0; i < this.Transaction.Parameters.Length; i++)
            {
                if (this.Transaction.Parameters[i].name == deviceParameterName)
                {
                    for (int j = 0; j < _parameterClients[i].Count; j++)
                    {
                        RequestDescription desc = _parameterClients[i][j];
                        if (desc.Client == client && desc.ClientId == clientId)
                        {
                            _parameterClients[i].Remove(desc);
                            // found parameter client
                            return true;
                        }
                    }
                }
            }
            // not found
            return false;
        }

        /// <summary>
        /// Counts parameters that have at least one subscriber. Inner lists of sizes 2, 0 and 1
        /// give 2.
        /// </summary>
        public override int ActiveParameterCount()
        {
            int cnt = 0;
            for (int i = 0; i < _parameterClients.Count; i++)
            {
                if (_parameterClients[i].Count > 0) ++cnt;
            }
            return cnt;
        }


        /// <summary>
        /// This is the number of distinct clients, not of subscriptions. One client with five
        /// subscriptions counts once.
        /// </summary>
        public override int GetClientCount()
        {
            return GetClients().Length;
        }


        /// <summary>
        /// Returns one description per parameter with subscribers. The client id is carried over
        /// only when exactly one subscription exists; with two or more it is 0.
        /// </summary>
        public DeviceParameterDescription[] GetActiveParameters()
        {
            List<DeviceParameterDescription> activeParameters = new List<DeviceParameterDescription>();
            for (int i = 0; i < this._parameterClients.Count; i++)
            {
                if (this._parameterClients[i].Count > 0)
                {
                    int id = 0;
                    if (this._parameterClients[i].Count == 1)
                    {
                        id = this._parameterClients[i][0].ClientId;
                    }
                    DeviceParameterDescription desc = new DeviceParameterDescription(this.Transaction.Parameters[i].name, this.TransactionContext, id);
                    activeParameters.Add(desc);
                }
            }
            return activeParameters.ToArray();
        }

        public int GetParameterClientCount(int parameterIndex)
        {
            // Only the upper bound is checked by contract.
            DbC.Require(this, parameterIndex < _parameterClients.Count, "Invalid parameter index");
            return _parameterClients[parameterIndex].Count;
        }

        /// <summary>
        /// Walks the subscriptions in parameter order and keeps the first RequestDescription seen
        /// for each client reference. That description is returned as the connection itself, so its
        /// handle comes from that first subscription. The duplicate check is a linear scan of the
        /// result list.
        /// </summary>
        public ClientConnection[] GetClientConnections()
        {
            List<ClientConnection> clientList = new List<ClientConnection>();
            for (int parameterIndex = 0; parameterIndex < _parameterClients.Count; ++parameterIndex)
            {
                for (int i = 0; i < _parameterClients[parameterIndex].Count; i++)
                {
                    RequestDescription desc = _parameterClients[parameterIndex][i];
                    bool found = false;
                    foreach (ClientConnection con in clientList)
                    {
                        if (con.Client == desc.Client) { found = true; break; }
                    }
                    if (!found) clientList.Add(desc);
                }
            }
            return clientList.ToArray();
        }

        public IDeviceParameterMonitoringClient[] GetClients()
        {
            List<IDeviceParameterMonitoringClient> clientList = new List<IDeviceParameterMonitoringClient>();
            ClientConnection[] connections = GetClientConnections();
            foreach (ClientConnection connection in connections)
            {
                clientList.Add(connection.Client);
            }
            return clientList.ToArray();
        }

        /// <summary>
        /// Collects the ids of every subscription that the given client holds on the first
        /// parameter with this name. Returns an empty array if the client has none there.
        /// </summary>
        public int[] GetClientIds(string deviceParameterName, IDeviceParameterMonitoringClient client)
        {
            for (int i = 0; i < this.Transaction.Parameters.Length; i++)
            {
                if (this.Transaction.Parameters[i].name == deviceParameterName)
                {
                    List<int> clientIds = new List<int>();
                    for (int j = 0; j < _parameterClients[i].Count; j++)
                    {
                        RequestDescription desc = _parameterClients[i][j];
                        if (desc.Client == client)
                        {
                            clientIds.Add(desc.ClientId);
                        }
                    }
                    return clientIds.ToArray();
                }
            }
            // An unknown parameter name breaks the contract. If DbC.Fail returns, callers still
            // get an empty array.
            DbC.Fail(this, "parameter not found: \"" + deviceParameterName + "\"!");
            return new int[0];
        }

        /// <summary>
        /// Adds the subscription to the first parameter whose name matches. A second subscription
        /// with the same client reference and id on that parameter is asserted against. An unknown
        /// name ends in DbC.Fail.
        /// </summary>
        public void AddParameterClient(string deviceParameterName, IDeviceParameterMonitoringClient client, BrinoLin.Services.Application.Communication.ConnectionHandle handle, int clientId)
        {
            for (int i = 0; i < this.Transaction.Parameters.Length; i++)
            {
                if (this.Transaction.Parameters[i].name == deviceParameterName)
                {
                    for (int j = 0; j < _parameterClients[i].Count; j++)
                    {
                        RequestDescription desc = _parameterClients[i][j];
                        DbC.Assert(this, !(desc.Client == client && desc.ClientId == clientId), "Client with this ID already on this list!");
                    }
                    _parameterClients[i].Add(new RequestDescription(client, handle, deviceParameterName, clientId));
                    return;
                }
            }
            DbC.Fail(this, "parameter not found: \"" + deviceParameterName + "\"!");
        }

        /// <summary>
        /// Represents one subscription: the client connection plus the parameter name and the id
        /// the client uses for it. Response copies these into each DeviceParameterValue.
        /// </summary>
        protected class RequestDescription : ClientConnection
        {
            private readonly string _deviceParameterName;
            private readonly int _clientId;

            public string DeviceParameterName
            {
                get { return _deviceParameterName; }
            }

            public int ClientId
            {
                get { return _clientId; }
            }

            public RequestDescription(IDeviceParameterMonitoringClient client, BrinoLin.Services.Application.Communication.ConnectionHandle handle, string deviceParameterName, int clientId) : base(client, handle)
            {
                _deviceParameterName = deviceParameterName;
                _clientId = clientId;
            }
        }
    }
    #endregion MonitorTransactionEntry

    #region MonitorOneshotTransactionEntry
    public class MonitorOneshotTransactionEntry : MonitorTransactionEntry
    {
        /// <summary>
        /// This is not readonly because the subscribing constructor and Clone assign it after
        /// chaining.
        /// </summary>
        private bool _optimizable;

        public MonitorOneshotTransactionEntry(
            IFilteringClientProxy clientProxy,
            Transaction t, IDictionary context, bool optimizable = false) : base(clientProxy, t, context, CommunicationContext.RefreshType.ONESHOT)
        {
            _optimizable = optimizable;
        }

        /// <summary>
        /// Chains with optimizable set to false, registers each described parameter for the client,
        /// and only then applies the requested flag. Every description's Context must be the very
        /// same dictionary reference as the transaction context.
        /// </summary>
        public MonitorOneshotTransactionEntry(
            IFilteringClientProxy clientProxy,
            Transaction t, IDictionary context,
            IDeviceParameterMonitoringClient client,
            BrinoLin.Services.Application.Communication.ConnectionHandle handle,
            DeviceParameterDescription[] parameters,
            bool optimizable)
            : this(clientProxy, t, context, false)
        {
            for (int i = 0; i < parameters.Length; ++i)
            {
                DeviceParameterDescription device = parameters[i];
                DbC.Assert(this, device.Context == context, "context mismatch transaction/parameter");
                AddParameterClient(device.DeviceParameterName, client, handle, device.ClientId);
            }
            _optimizable = optimizable;
        }


        public override bool Optimizable
        {
            get { return _optimizable; }
        }

        /// <summary>
        /// Creates a fresh entry over the same transaction and context, then copies the optimizable
        /// flag and the subscriptions.
        /// </summary>
        public override TransactionEntry Clone()
        {
            MonitorOneshotTransactionEntry clone = new MonitorOneshotTransactionEntry(this.ClientProxy, this.Transaction, this.TransactionContext, false);
            clone._optimizable = this._optimizable;
            CloneTo(clone);
            return clone;
        }
    }
    #endregion MonitorOneshotTransactionEntry

    #region MonitorCyclicTransactionEntry
    public class MonitorCyclicTransactionEntry : MonitorTransactionEntry
    {
        /// <summary>
        /// A zero span disables throttling, so the entry is due on every check.
        /// </summary>
        private readonly TimeSpan _minExecutionDiff;
        /// <summary>
        /// MinValue makes the first NeedsExecution call true for any non-zero span.
        /// </summary>
        private DateTime _timeLastExecuted = DateTime.MinValue;

        public MonitorCyclicTransactionEntry(
            IFilteringClientProxy clientProxy,
            Transaction t, IDictionary context, TimeSpan minExecutionDiff)
            : base(clientProxy, t, context, CommunicationContext.RefreshType.CYCLIC)
        {
            _minExecutionDiff = minExecutionDiff;
        }

        public override bool Optimizable
        {
            get { return true; }
        }

        public override void MarkExecuted(DateTime executedTime)
        {
            _timeLastExecuted = executedTime;
        }

        /// <summary>
        /// The entry is due once the span has passed since the last MarkExecuted call. With a 500
        /// ms span, an entry last executed at t is not due at t+400 ms and is due at t+500 ms.
        /// </summary>
        public override bool NeedsExecution(DateTime suspectedExecutionTime)
        {
            if (_minExecutionDiff == TimeSpan.Zero) return true;
            if ((_timeLastExecuted + _minExecutionDiff) <= suspectedExecutionTime) return true;
            return false;
        }

        /// <summary>
        /// DateTime.MinValue if this entry will be executed instantly
        /// </summary>
        public override DateTime GetNextExecutionTime()
        {
            // Otherwise the result is the last execution time plus the span. Before any execution
            // this is MinValue plus the span.
            if (_minExecutionDiff == TimeSpan.Zero) return DateTime.MinValue;
            return _timeLastExecuted + _minExecutionDiff;
        }

        /// <summary>
        /// The last execution time is copied as well, so the clone keeps the same throttling
        /// schedule.
        /// </summary>
        public override TransactionEntry Clone()
        {
            MonitorCyclicTransactionEntry clone
                = new MonitorCyclicTransactionEntry(this.ClientProxy, this.Transaction, this.TransactionContext, this._minExecutionDiff);
            CloneTo(clone);
            clone._timeLastExecuted = this._timeLastExecuted;
            return clone;
        }
    }
    #endregion MonitorCyclicTransactionEntry

    #region ClientConnection
    /// <summary>
    /// Pairs a monitoring client with its connection handle. Response uses this pair to address
    /// notifications.
    /// </summary>
    public class ClientConnection
    {
        private readonly IDeviceParameterMonitoringClient _client;
        private readonly BrinoLin.Services.Application.Communication.ConnectionHandle _handle;

        public IDeviceParameterMonitoringClient Client
        {
            get { return _client; }
        }

        public BrinoLin.Services.Application.Communication.ConnectionHandle Handle
        {
            get { return _handle; }
        }

        public ClientConnection(IDeviceParameterMonitoringClient client, BrinoLin.Services.Application.Communication.ConnectionHandle handle)
        {
            // The client must not be null; the handle is not checked.
            DbC.RequireParameterNotNull(this, client);
            _client = client;
            _handle = handle;
        }
    }


    #endregion ClientConnection

    #region CloseMarkerTransactionEntry
    /// <summary>
    /// A marker entry with no transaction or context, which lets it be queued like any other entry.
    /// It gathers the transactions still waiting behind it and resumes the coroutine identified by
    /// its request id.
    /// </summary>
    public class CloseMarkerTransactionEntry : TransactionEntry
    {
        private readonly int _requestId;
        public readonly TransactionList UnexecutedTransactions;

        public CloseMarkerTransactionEntry(int requestId) : base(null, null, TransactionDirection.Read)
        {
            UnexecutedTransactions = new TransactionList();
            _requestId = requestId;
        }

        public void ContinueClosing()
        {
            CoRoutine.ContinueSequence(_requestId);
        }

        /// <summary>
        /// Pops every entry until the list is empty and moves each one into UnexecutedTransactions.
        /// Low-priority monitor entries are counted along the way, and the running count must never
        /// exceed the allowed maximum. Returns that count; the source list is left empty.
        /// </summary>
        public int TakeTransactions(TransactionList transactions, int maxAllowedLowPrioTransactions)
        {
            int lowPrioTransactionsFound = 0;
            while (transactions.Count > 0)
            {
                TransactionEntry transaction = transactions.Pop();
                if (transaction.ReadType == TransactionReadType.Monitor && transaction.Priority == CommunicationContext.Priority.LOW)
                {
                    lowPrioTransactionsFound++;
                    DbC.Assert(this, lowPrioTransactionsFound <= maxAllowedLowPrioTransactions,
                        "CloseMarkerTransactionEntry found too many Low Prio Transactions in normal prio list. Only " + maxAllowedLowPrioTransactions + " allowed, but found " + lowPrioTransactionsFound);
                }
                UnexecutedTransactions.Add(transaction);
            }
            return lowPrioTransactionsFound;
        }
        /// <summary>
        /// Drains the low-priority list in the same way, asserting that every entry in it has low
        /// priority.
        /// </summary>
        public void TakeTransactionsLowPrio(TransactionList transactions)
        {
            while (transactions.Count > 0)
            {
                TransactionEntry transaction = transactions.Pop();
                DbC.Assert(this, transaction.Priority == CommunicationContext.Priority.LOW, "CloseMarkerTransactionEntry found normal prio transaction in lowPrioList");
                UnexecutedTransactions.Add(transaction);
            }
        }

        public override TransactionEntry Clone()
        {
            DbC.Fail(this, "CloseMarkerTransactionEntry doesn't have to be cloned!");
            return null;
        }

        public override void Response(CoDIAValue[] values, CoDIAException ex)
        {
            DbC.Fail(this, "Not implemented");
        }

        public override bool RemoveParameterClient(string deviceParameterName, IDeviceParameterMonitoringClient client, int clientId)
        {
            DbC.Fail(this, "Not implemented");
            return default(bool);
        }
        public override int ActiveParameterCount()
        {
            DbC.Fail(this, "Not implemented");
            return default(int);
        }

        public override int GetClientCount()
        {
            DbC.Fail(this, "Not implemented");
            return default(int);
        }
    }
    #endregion CloseMarkerTransactionEntry

    #region WriteTransactionEntry

    /// <summary>
    /// Holds the values to be written. Their count is passed to the base as the number of values in
    /// the transaction.
    /// </summary>
    public class WriteTransactionEntry : SingleTransactionEntry
    {
        private readonly DeviceParameterValue[] _parameterValue;

        public DeviceParameterValue[] ParameterValue
        {
            get { return _parameterValue; }
        }

        public WriteTransactionEntry(Transaction t, IDictionary context, DeviceParameterValue[] parameters,
            WriteParameterRequestDescription clientRequest)
            : base(t, context, parameters, parameters.Length, clientRequest, TransactionDirection.Write)
        {
            _parameterValue = parameters;
        }

        /// <summary>
        /// Builds one CoDIAValue per parameter value, in the same order, by taking each value's
        /// Data.
        /// </summary>
        public CoDIAValue[] GetRequestValues()
        {
            CoDIAValue[] requestValues = new CoDIAValue[this.ParameterValue.Length];
            for (int i = 0; i < requestValues.Length; i++)
            {
                requestValues[i] = this.ParameterValue[i].Data;
            }
            return requestValues;
        }

        protected override CoDIAValue GetValue(int index)
        {
            DbC.RequireMemberNotNull(this, ParameterValue);
            // The index must be below the number of parameter values; only the upper bound is
            // checked.
            DbC.Require(this, index < ParameterValue.Length, "Invalid index");
            return ParameterValue[index].Data;
        }
    }

    #endregion WriteTransactionEntry
}

/*
 * Test doubles for the module host a port under test talks to. TestDataSyncServer records lock and
 * unlock requests and holds back their answers until AnswerPending is called, as an asynchronous
 * service of another module would. TestStatemachineContribution reports a fixed module state and
 * drops every response. UnusedApplicationServer throws on every request, so any call a test does
 * not expect fails it.
 */
using System;
using System.Collections.Generic;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Services.AbstractService;
using BrinoLin.Services.Application.DataAccess.DataSynchronizationService;
using BrinoLin.Services.Infrastructure.ApplicationService;
using BrinoLin.Services.Infrastructure.Base.ServiceProvider;
using BrinoLin.Services.Implementation.Clients.Application.DataAccess.DataSynchronizationService;
using PrireLin.Infrastructure.Threading;

namespace BasicDataObjects.Tests
{
    /// <summary>
    /// The data synchronization service another module provides. Like a service of another module,
    /// it answers after the request has returned: <see cref="AnswerPending"/> delivers the answers.
    /// </summary>
    public class TestDataSyncServer : IDataSynchronizationServer
    {
        /// <summary>
        /// The client that receives every answer, fixed at construction.
        /// </summary>
        private readonly IDataSynchronizationClient _client;
        /// <summary>
        /// Answers wait here in request order until AnswerPending runs them.
        /// </summary>
        private readonly Queue<Action> _pending = new Queue<Action>();
        /// <summary>
        /// Request names ("lock", "unlock") in call order, so tests can check the sequence the port
        /// used.
        /// </summary>
        public readonly List<string> Requests = new List<string>();
        /// <summary>
        /// Set this before the lock request; each request captures the value at call time, so a
        /// later change does not affect an answer already queued.
        /// </summary>
        public CoDIAException LockResult = CoDIAException.Success;

        public TestDataSyncServer(IDataSynchronizationClient client) { _client = client; }

        public void LockDatasetRequest(int requestId)
        {
            Requests.Add("lock");
            // Copied into a local so the queued answer keeps the result that held when the request
            // was made.
            CoDIAException result = LockResult;
            _pending.Enqueue(() => _client.LockDatasetResponse(requestId, result));
        }

        public void UnlockDatasetRequest(int requestId)
        {
            Requests.Add("unlock");
            // Unlock answers always carry Success, whatever LockResult holds.
            _pending.Enqueue(() => _client.UnlockDatasetResponse(requestId, CoDIAException.Success));
        }

        public void AnswerPending()
        {
            // The count is checked on every pass, so an answer that leads the client to send a new
            // request, such as an unlock after a lock, is also delivered within the same call.
            while (_pending.Count > 0)
                _pending.Dequeue()();
        }
    }

    /// <summary>The module's state machine side, as far as a dynamic port touches it (not at all while it activates).</summary>
    public class TestStatemachineContribution : IStatemachineContribution
    {
        /// <summary>
        /// None of these events is ever raised, so a port that subscribes to them receives nothing.
        /// </summary>
        public event StateChangedDelegate ModuleStateChangedNotification;
        public event StateChangeRequestDelegate ModuleActivateRequest;
        public event StateChangeRequestDelegate ModuleDeactivateRequest;
        public event StateChangeRequestDelegate ModuleReleasePortsRequest;
        public event StateChangeRequestDelegate ModuleStopRequest;
        /// <summary>
        /// Always reports state 7, and IsModuleInState is true for 7 alone.
        /// </summary>
        public int GetCurrentModuleState() { return 7; }
        public bool IsModuleInState(int state) { return state == 7; }
        /// <summary>
        /// Responses are accepted and dropped.
        /// </summary>
        public void ModuleActivateResponse(int requestId, CoDIAException response) { }
        public void ModuleDeactivateResponse(int requestId, CoDIAException response) { }
        public void ModuleReleasePortsResponse(int requestId, CoDIAException response) { }
        public void ModuleStopResponse(int requestId, CoDIAException response) { }
        /// <summary>
        /// Adding or removing worker threads has no effect and is not recorded.
        /// </summary>
        public void AddModuleWorkerThread(IModuleWorkerThread moduleWorkerThread) { }
        public void RemoveModuleWorkerThread(IModuleWorkerThread moduleWorkerThread) { }
    }

    /// <summary>The application server a port is handed; the port under test calls none of its requests.</summary>
    public class UnusedApplicationServer : IApplicationServer
    {
        /// <summary>
        /// Every request throws NotSupportedException, so a port that calls the application server
        /// fails the test at once.
        /// </summary>
        public void LookupAttributeRequest(int requestId, string requester, string moduleName, string attributeName) { throw new NotSupportedException(); }
        public void OpenPortRequest(int requestId, string requesterModuleId, string portName) { throw new NotSupportedException(); }
        public void OpenPortRequest(int requestId, string requesterModuleId, string portName, PortInitializationData portInitData) { throw new NotSupportedException(); }
        public void ClosePortRequest(int requestId, int portId) { throw new NotSupportedException(); }
        public void GetServiceRequest(int requestId, int portId, string requesterModuleId, string portName, Type serviceName, IAbstractClient serviceClient) { throw new NotSupportedException(); }
        public void ReleaseServiceRequest(int requestId, int portId, string requesterModuleId, string portName, Type serviceName) { throw new NotSupportedException(); }
        public void StartTimerRequest(int requestId, string requesterModuleId, TimeSpan dueDelay, TimeSpan interval, int payLoad) { throw new NotSupportedException(); }
        public void StopTimerRequest(int requestId, string requesterModuleId, int timerId) { throw new NotSupportedException(); }
        public void DelayRequest(int requestId, string requesterModuleId, TimeSpan dueTime) { throw new NotSupportedException(); }
        public void SynchronizeRequest(int requestId, string requesterModuleId) { throw new NotSupportedException(); }
    }
}

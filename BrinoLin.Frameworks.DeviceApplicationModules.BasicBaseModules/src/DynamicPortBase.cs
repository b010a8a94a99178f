/*
 * Base for dynamic ports, meaning ports whose instance name does not contain StaticMainPort, that
 * can lock the module dataset through a data synchronization server while active. With lock
 * support on, service initialization fetches that server from the DataSync port and hooks port
 * activate and deactivate requests. Each request starts a coroutine sequence that sends a lock or
 * unlock request, yields until the reply arrives, then answers the port connect client. The lock
 * outcome is kept in _datasetLocked and broadcast through DatasetLockingStateChangedEvent.
 * Deactivation sends an unlock only while that flag is set.
 */
using System;
using System.Diagnostics;

using BrinoLin.Infrastructure.Logging;
using BrinoLin.Infrastructure;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Threading;
using BrinoLin.Infrastructure.Localization;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.AsynchronousExecution.Implementation;

using BrinoLin.Services.AbstractService;
using BrinoLin.Services.Application.DataAccess.DataSynchronizationService;
using BrinoLin.Services.Infrastructure.ApplicationService;

using BrinoLin.Services.Implementation.Clients.Application.DataAccess.DataSynchronizationService;

using BrinoLin.Frameworks.BasicDataObjects.Framework;
using BrinoLin.Frameworks.BasicDataObjects.DataAccessServiceProvider;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder;

namespace BrinoLin.Frameworks.DeviceApplicationModules.BasicBaseModules
{
    public abstract class
        DynamicPortBase :
        AbstractPort,
        IDynamicPort,
        DeviceApplicationModuleBuilder.IDynamicPort
    {
        /// <summary>
        /// Port alias passed to RequiredServices.GetService to obtain the data synchronization
        /// server.
        /// </summary>
        public const string DataSyncPortName = "DataSync";

        /// <summary>
        /// Set only during service initialization with lock support and null otherwise; both
        /// sequences below call into it.
        /// </summary>
        IDataSynchronizationServer _dataSync;

        /// <summary>
        /// Fixed at construction; decides whether this port requests the sync server and handles
        /// activation and deactivation itself.
        /// </summary>
        private readonly bool _supportLockDataset;

        /// <summary>
        /// Raised once per activation sequence with the resulting lock state; the deactivation
        /// sequence never raises it.
        /// </summary>
        public event DatasetLockingStateChanged DatasetLockingStateChangedEvent;

        /// <summary>
        /// Starts true and is overwritten with the lock reply's success on each activation. When it
        /// is false, deactivation answers at once without sending an unlock.
        /// </summary>
        private bool _datasetLocked = true;

        protected DynamicPortBase(bool supportLockDataset)
        {
            _supportLockDataset = supportLockDataset;
        }

        protected override void InitializeInternal()
        {
            Log.Debug(this, "InitializeInternal");

            // Instance names pick the base class: MainPortBase requires StaticMainPort in the
            // name, and this class forbids it. The ordinal search is case-sensitive.
            DbC.Assert(this, PortInstanceName.IndexOf("StaticMainPort", StringComparison.Ordinal) == -1,
                        "You have chosen the wrong base class for your port (you should use MainPortBase)");
        }

        protected override void InitializeServicesInternal(RequiredServices requiredServices)
        {
            Log.Debug(this, "InitializeServicesRequest");

            // Without lock support nothing is requested or hooked here, so none of the sequences
            // below are started by this class.
            if(_supportLockDataset)
            {
                _dataSync =
                    requiredServices.GetService(DataSyncPortName, typeof(IDataSynchronizationServer)) as IDataSynchronizationServer;
                DbC.Assert(this, _dataSync != null, "Didn't get data sync server");

                // Handlers are attached only after _dataSync has been obtained and asserted,
                // because both sequences use it.
                PortConnectClient.PortActivateRequest +=
                    new StateChangeRequestDelegate(PortConnectClient_PortActivateRequest);
                PortConnectClient.PortDeactivateRequest +=
                    new StateChangeRequestDelegate(PortConnectClient_PortDeactivateRequest);
            }
        }

        /// <summary>
        /// Launches the activation sequence by storing requestId in the parameter array and letting
        /// CoRoutine.ExecuteSequence run the proxy. A null context is replaced, and a disposed one
        /// is rejected because a finished sequence cannot be restarted.
        /// </summary>
        protected void Sequence_StatemachineContribution_ActivatePortRequest(SequenceContext context, int requestId)
        {
            SequenceFunction code = Sequence_StatemachineContribution_ActivatePortRequest_Proxy_A8C311AC;
            if(context == null)
                context = new SequenceContext();
            if(context.IsDisposed())
                throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            context.ContextInformation.SequenceFunction = code;
            object[] parameters = new object[] { requestId };
            CoRoutine.ExecuteSequence(context, parameters);
        }

        /// <summary>
        /// Resumable body driven by ExecutionPosition. A negative position means the sequence was
        /// never started, and a position above 1 means it already finished. The first pass sends
        /// the lock request. Re-entry at position 1 skips that block and goes straight to
        /// evaluating the reply.
        /// </summary>
        private void Sequence_StatemachineContribution_ActivatePortRequest_Impl_A8C311AC(SequenceContext context, int requestId)
        {
            if(context.ExecutionPosition < 0)
                throw new ExecutionNotStartedException();
            context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
            if(context.ExecutionPosition != 1)
            {
                if(context.ExecutionPosition > 1)
                    throw new ExecutionFinishedException();
                if(CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                    Debugger.Break();
                _dataSync.LockDatasetRequest(context.RequestIdentifier);
                context.Yield();
                // If this returns true, requestId is saved at index 0 for the proxy and the method
                // returns to await the reply. If it returns false, the method falls through to the
                // reply handling in the same call with BreakAfterYield set.
                if(context.WaitForResponse(1))
                {
                    context.SequenceParameters[0] = requestId;
                    return;
                }
                context.BreakAfterYield = true;
            }
            if(CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                Debugger.Break();
            // The port may have been disposed while the reply was awaited, hence the check before
            // touching state.
            DbC.RequireNotDisposed(this, _disposed);
            DbC.Assert(this, context.ExecutionResult.Result as BrinoLin.Services.Implementation.Clients.Application.DataAccess.DataSynchronizationService.DataSynchronizationClientData.LockDatasetResponse != null, "Wrong response received");
            // The outcome is stored before listeners are notified, so handlers reading
            // IsDatasetLocked see the new value.
            _datasetLocked = context.ExecutionResult.IsSuccessful();
            if( DatasetLockingStateChangedEvent != null ) DatasetLockingStateChangedEvent(_datasetLocked); // event activation
            // Activation is answered with Success whatever the lock outcome; the outcome shows
            // only in _datasetLocked and the event.
            PortConnectClient.PortActivateResponse(requestId, CoDIAException.Success);
            context.ExecutionState = SequenceContext.SequenceExecutionState.FinishedOk;
        }

        /// <summary>
		/// SequenceFunction implementation: Sequence_StatemachineContribution_ActivatePortRequest.
		/// </summary>
		/// <param name="context">SequenceContext</param>
        [SequenceImplementationFoundAttribute]
        private void Sequence_StatemachineContribution_ActivatePortRequest_Proxy_A8C311AC(SequenceContext context)
        {
            // The coroutine runtime supplies only the context, so requestId is read back from
            // index 0 of the parameter array.
            object[] parameters = context.SequenceParameters;
            Sequence_StatemachineContribution_ActivatePortRequest_Impl_A8C311AC(context, (int)parameters[0]);
        }

        private void PortConnectClient_PortActivateRequest(int requestId)
        {
            DbC.RequireNotDisposed(this, _disposed);
            Log.Debug(this, "PortConnectClient_PortActivateRequest");

            // Each request gets a fresh context, so separate requests never share an execution
            // position or parameters.
            Sequence_StatemachineContribution_ActivatePortRequest(new SequenceContext(SequenceDomain), requestId);
        }

        protected void Sequence_StatemachineContribution_DeactivatePortRequest(SequenceContext context, int requestId)
        {
            SequenceFunction code = Sequence_StatemachineContribution_DeactivatePortRequest_Proxy_C60058CE;
            if(context == null)
                context = new SequenceContext();
            if(context.IsDisposed())
                throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            context.ContextInformation.SequenceFunction = code;
            object[] parameters = new object[] { requestId };
            CoRoutine.ExecuteSequence(context, parameters);
        }

        private void Sequence_StatemachineContribution_DeactivatePortRequest_Impl_C60058CE(SequenceContext context, int requestId)
        {
            if(context.ExecutionPosition < 0)
                throw new ExecutionNotStartedException();
            context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
            if(context.ExecutionPosition != 1)
            {
                if(context.ExecutionPosition > 1)
                    throw new ExecutionFinishedException();
                if(CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                    Debugger.Break();
                // When the last activation did not obtain the lock, there is nothing to release:
                // the request is answered and the sequence finishes without calling the sync
                // server.
                if(!_datasetLocked)
                {
                    PortConnectClient.PortDeactivateResponse(requestId, CoDIAException.Success);
                    context.ExecutionState = SequenceContext.SequenceExecutionState.FinishedOk;
                    return;
                }
                _dataSync.UnlockDatasetRequest(context.RequestIdentifier);
                context.Yield();
                if(context.WaitForResponse(1))
                {
                    context.SequenceParameters[0] = requestId;
                    return;
                }
                context.BreakAfterYield = true;
            }
            if(CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                Debugger.Break();
            // Unlike activation, the unlock result is asserted rather than stored, and the request
            // is then answered with Success.
            DbC.RequireNotDisposed(this, _disposed);
            DbC.Assert(this, context.ExecutionResult.Result as BrinoLin.Services.Implementation.Clients.Application.DataAccess.DataSynchronizationService.DataSynchronizationClientData.UnlockDatasetResponse != null, "Wrong response received");
            DbC.Assert(this, context.ExecutionResult.IsSuccessful(), "UnlockDatasetRequest failed");
            PortConnectClient.PortDeactivateResponse(requestId, CoDIAException.Success);
            context.ExecutionState = SequenceContext.SequenceExecutionState.FinishedOk;
        }

        /// <summary>
		/// SequenceFunction implementation: Sequence_StatemachineContribution_DeactivatePortRequest.
		/// </summary>
		/// <param name="context">SequenceContext</param>
        [SequenceImplementationFoundAttribute]
        private void Sequence_StatemachineContribution_DeactivatePortRequest_Proxy_C60058CE(SequenceContext context)
        {
            object[] parameters = context.SequenceParameters;
            Sequence_StatemachineContribution_DeactivatePortRequest_Impl_C60058CE(context, (int)parameters[0]);
        }

        private void PortConnectClient_PortDeactivateRequest(int requestId)
        {
            DbC.RequireNotDisposed(this, _disposed);
            Log.Debug(this, "PortConnectClient_PortDeactivateRequest");

            // Deactivation runs in the shutdown sequence domain instead of the normal one.
            Sequence_StatemachineContribution_DeactivatePortRequest(new SequenceContext(SequenceDomainShutdown), requestId);
        }

        /// <summary>
        /// Sealed; dynamic ports report finished deactivation to their port connect client, with
        /// Success.
        /// </summary>
        internal sealed override void DeactivationFinishedNoMoreRunningCoRoutines(int requestId)
        {
            PortConnectClient.PortDeactivateResponse(requestId, CoDIAException.Success);
        }

        /// <summary>
        /// Creates a new client for each call. Requesting it on a port without lock support
        /// violates the assertion.
        /// </summary>
        public override IAbstractClient GetServiceClient(string portAliasName, Type requestedService)
        {
            DbC.RequireNotDisposed(this, _disposed);

            if(requestedService == typeof(IDataSynchronizationServer))
            {
                DbC.Assert(this, _supportLockDataset, "IDataSynchronizationClient must only be requested when Dataset shall be locked");
                return new DataSynchronizationClient();
            }
            return base.GetServiceClient(portAliasName, requestedService);
        }

        /// <summary>
        /// Sealed as an empty hook, so subclasses cannot react to persistence being set here.
        /// </summary>
        public override sealed void OnPersistenceSet()
        {
        }

        public MainPortBase MainPort
        {
            get { return _mainPort; }
        }

        public IPortConnectClient PortConnectClient
        {
            get
            {
                DbC.RequireNotDisposed(this, _disposed);
                return _portConnectClient;
            }
        }

        public bool IsDatasetLocked
        {
            get { return _datasetLocked; }
        }

        public string TechnicalFrameName
        {
            // Both frame names are read from module configuration on every access, not cached.
            get { return GetConfigAttribute("TechnicalEnvironmentName"); }
        }

        public string ApplicationFrameName
        {
            get { return GetConfigAttribute("ApplicationEnvironmentName"); }
        }

        /// <summary>
        /// Conditional on DEBUG, so calls to this method are dropped from builds compiled without
        /// that symbol.
        /// </summary>
        [Conditional("DEBUG")]
        protected internal void CheckModuleDatasetLocking(IBasicDataObjectTreeNode tree)
        {
            // Only ports that do not lock the dataset are checked. Persistent writable data
            // objects in the tree produce a warning that lists each object's full name.
            if(!_supportLockDataset)
            {
                CollectPersistentWritableDataObjectsVisitor visitor = new CollectPersistentWritableDataObjectsVisitor();
                tree.VisitHierarchy(visitor);

                if(visitor.GetDataObjects().Length > 0)
                {
                    Log.Warn(this, "Portinstance " + PortInstanceName + " of DAM " + ModuleName + " is providing DataAccessService on PERSISTENT WRITABLE data objects without locking the dataset. Affected dataobjects:");
                    foreach(IBasicDataObjectBase dataObject in visitor.GetDataObjects())
                        Log.Warn(this, "  " + dataObject.FullQualifiedName);
                }
            }
        }
    }
}

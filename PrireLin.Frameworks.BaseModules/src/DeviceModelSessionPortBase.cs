using System;
using System.Collections;
using System.Collections.Specialized;
using BrinoLin.Frameworks.DeviceApplicationModules;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder;
using BrinoLin.Infrastructure.AsynchronousExecution;
using static BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Infrastructure.Logging;
using BrinoLin.Services;
using BrinoLin.Services.AbstractService;
using PrireLin.Frameworks.DataObjects.DataAccessServiceProvider;
using static PrireLin.Frameworks.DataObjects.DataAccessServiceProvider.DataObjectSession;
using PrireLin.Frameworks.DataObjects.Framework;
using System.Diagnostics;


namespace PrireLin.Frameworks.BaseModules
{
    /// <summary>
    /// Base class for the implementation of a DeviceModelSessionBasePort.
    ///
    /// This class is derived from DeviceModelDynamicPortBase and provides addtional
    /// features to more conveniently handle datasets containing entities and
    /// relations.
    ///
    /// DeviceModelSessionBasePort is used for clients and servers obtaining their
    /// device model data.
    /// </summary>
    public abstract class DeviceModelSessionPortBase : DeviceModelDynamicPortBase
    {
        #region A single session dedicated inside an application
        /// <summary>
        /// Used as the accessor to any modifications
        /// </summary>
        private readonly IDataObjectContainer _session;
        private IDatasetSessionManager _sessionManager;
        /// <summary>
        /// Whether data is persisted.
        /// </summary>
        private readonly DataObjectSession.SessionType _sessionType;
        #endregion

        private readonly ArrayList _clients = new ArrayList();

        #region SequenceEvents: ActivatePort and DeactivatePort

        /// <summary>
        /// This is a shortcut to the AspScript.ActivatePort sequence event
        /// </summary>
        /// <seealso cref="CoDIA.Infrastructure.AsynchronousPort.AsynchronousPortBase.RunScript"/>
        public event EventHandler<SequenceEventArgs> ActivatePort;

        /// <summary>
        /// This is a shortcut to the AspScript.DeactivatePort sequence event
        /// </summary>
        /// <seealso cref="CoDIA.Infrastructure.AsynchronousPort.AsynchronousPortBase.RunScript"/>
        public event EventHandler<SequenceEventArgs> DeactivatePort;
        #endregion

        /// <summary>
        /// Dataset locking is off for ports built through this constructor.
        /// </summary>
        protected DeviceModelSessionPortBase(IDataObjectContainer session, DataObjectSession.SessionType sessionType)
            : this(false, session, sessionType)
        {
            // nothing to do here
        }

        protected DeviceModelSessionPortBase(bool supportLockDataset, IDataObjectContainer session, DataObjectSession.SessionType sessionType)
            : base(supportLockDataset)
        {
            _sessionType = sessionType;
            _session = session;
        }

        /// <summary>
        /// Initializes the application module from the current settings.
        /// </summary>
        protected internal override void InitializeInternal()
        {
            base.InitializeInternal();

            // Dots in module and port names are replaced by underscores so the scope is one flat
            // name; e.g. module "A.B" and port "p.1" give "A_B-p_1".
            string scope = this.ModuleName.Replace('.', '_') + "-" + this.PortInstanceName.Replace ('.', '_');
            if (_sessionType == SessionType.Online)
                _session.InitializeFullOnline(scope, true, ModuleConfig);
            else
                _session.InitializeFull(scope, true, ModuleConfig);

            // The manager is built on the session's top-level tree node, so it must come after the
            // session's full initialization.
            _sessionManager = new DatasetSessionManager (_sessionType, _session.ToplevelTreenode);
        }

        /// <summary>
        /// Initializes the Services for the Module.
        /// </summary>
        protected internal override void InitializeServicesInternal (RequiredServices requiredServices)
        {
            base.InitializeServicesInternal (requiredServices);

            // Keys are unique; a duplicate Add from an override throws, so overrides should add
            // their own keys only.
            IDictionary sessionInitData = new HybridDictionary();
            this.GetSessionInitData(requiredServices, sessionInitData);
            // The key check only passes when the base implementation filled the dictionary, so an
            // override that skips base.GetSessionInitData fails here before the session is
            // initialized with incomplete services.
            DbC.Assert(this, sessionInitData["SequenceDomain"] != null, "You forgot to call base.GetSessionInitData");

            this.SessionDataObjectContainer.Initialize(sessionInitData);
        }

        /// <summary>
        /// Provides the initialization data for the session.
        /// </summary>
        protected virtual void GetSessionInitData(RequiredServices requiredServices, IDictionary initData)
        {
            initData.Add("OfflineDeviceModel", this.Dataset);
            initData.Add("ModuleConfig", this.ModuleConfig);
            initData.Add("ResourceManager", this.ResourceManager);
            initData.Add("SequenceDomain", this.SequenceDomain);
            initData.Add("MessagingService", this.MainPort.MessagingServer);
            initData.Add("FunctionExecutionService", this.MainPort.FunctionServer);
            initData.Add("ModuleTimerServer", this.CreateTimer());
            // SessionManager is created in InitializeInternal; this relies on module
            // initialization running before service initialization, otherwise null is passed.
            initData.Add("SessionManager", this.SessionManager);
            initData.Add("LicensingServer", this.MainPort.LicensingServer);
            initData.Add("MainPort", this.MainPort);
            initData.Add("CurrentPort", this);
        }

        /// <summary>
        /// Disposes this device model port.
        /// </summary>
        /// <param name="disposing">The boolean value whether to dispose.</param>
        protected override void Dispose(bool disposing)
        {
            // Guarded by IsDisposed so repeated Dispose calls do not dispose clients, the manager
            // or the session twice.
            if ( disposing && !this.IsDisposed )
            {
                Log.Debug (this, "Dispose");

                // Dispose clients
                foreach (IDisposable client in this._clients)
                {
                    client.Dispose();
                }

                // Disconnect session manager again to eliminate any further event
                // handling
                _sessionManager.Disconnect();
                _sessionManager.Dispose();

                // The session goes last because the manager observed it until the lines above.
                this._session.Dispose();
            }

            // _always_ call Dispose in the base class
            base.Dispose( disposing );
        }

        #region Get Sevice Client

        /// <summary>
        /// The clients of a session port's required services come from <see cref="InternalGetServiceClient"/>,
        /// which the derived ports override.
        /// </summary>
        public override IAbstractClient GetServiceClient (string portAliasName, Type requestedService)
        {
            return this.InternalGetServiceClient (portAliasName, requestedService);
        }

        protected virtual IAbstractClient InternalGetServiceClient (string portAliasName, Type requestedService)
        {
            return base.GetServiceClient (portAliasName, requestedService);
        }

        #endregion

        #region Accessors
        /// <summary>
        /// Returns the data object container of this session.
        /// </summary>
        public IDataObjectContainer SessionDataObjectContainer
        {
            get
            {
                // Throws once the port is disposed, since the session has been disposed with it.
                DbC.RequireNotDisposed (this, this.IsDisposed);
                return _session;
            }
        }

        /// <summary>
        /// Returns the IDatasetSessionManager that handles this session of the port (module).
        /// It is in charge of keeping track of changes to the dataset and detailed inner relations.
        /// </summary>
        /// <remarks>
        /// In order to ensure a successful hand over of the device model data
        /// and the inner relations, this manager must be explicitly handled with
        /// during registration, too.
        /// It internally holds information form the currently active connections.
        /// </remarks>
        public IDatasetSessionManager SessionManager
        {
            get
            {
                DbC.RequireNotDisposed (this, this.IsDisposed);
                return this._sessionManager;
            }
        }
        #endregion

        protected void Sequence_GetLicense (SequenceContext context)
        {
            var sequenceImpl = new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceFunction (this.Sequence_GetLicense_Proxy_9F0B6CBC);
            // A null context starts a fresh sequence; a disposed one belongs to a finished run and
            // cannot be reused.
            if (context == null)
                context = new SequenceContext();

            if (context.IsDisposed())
                throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");

            // The proxy is attached to the context so the coroutine runtime can call back into
            // this sequence when it resumes.
            context.ContextInformation.SequenceFunction = sequenceImpl;
            object[] sequenceParameters = new object[] {};
            CoRoutine.ExecuteSequence(context, sequenceParameters);
        }

        private void Sequence_GetLicense_Impl_9F0B6CBC (SequenceContext context)
        {
            if (context.ExecutionPosition < 0)
                throw new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.ExecutionNotStartedException();

            context.ExecutionState = SequenceContext.SequenceExecutionState.Executing;

            // Position 0 is the first run and issues the request; position 1 is the resumption
            // after the response arrives; any higher position means the sequence already ran to
            // its end and cannot be resumed.
            if (context.ExecutionPosition != 1)
            {
                if (context.ExecutionPosition > 1)
                    throw new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.ExecutionFinishedException();

                if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                    Debugger.Break();
                // Without a licensing server the licence is treated as granted: the sequence
                // finishes at once with a success result and no request is sent.
                if (this.MainPort.LicensingServer == null)
                {
                    // No licensing server means there is nothing to request, so the sequence is
                    // completed as successful rather than failing the port.
                    context.SetSequenceResult(CoDIAException.Success);
                    context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
                    return;
                }

                this.MainPort.LicensingServer.GetOperationLicenseRequest (context.RequestIdentifier, this.GetLicensingOperationName); context.Yield();
                // The request was sent and the sequence yields here; when the response for this
                // request is still pending the method returns and is re-entered later at execution
                // position 1, which skips the request block and continues below.
                if (context.WaitForResponse (1))
                    return; // Wait for response

                context.BreakAfterYield = true;
            }

            if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                Debugger.Break();

            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        }


        [BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceImplementationFound ()]
        private void Sequence_GetLicense_Proxy_9F0B6CBC (SequenceContext context)
        {
            object[] sequenceParameters = context.SequenceParameters;
            this.Sequence_GetLicense_Impl_9F0B6CBC (context);
        }

        protected void Sequence_ReleaseLicense (SequenceContext context)
        {
            var sequenceImpl = new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceFunction (this.Sequence_ReleaseLicense_Proxy_3C45384D);
            if (context == null)
                context = new SequenceContext();

            if (context.IsDisposed())
                throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");

            context.ContextInformation.SequenceFunction = sequenceImpl;
            object[] sequenceParameters = new object[] {};
            CoRoutine.ExecuteSequence(context, sequenceParameters);
        }

        private void Sequence_ReleaseLicense_Impl_3C45384D (SequenceContext context)
        {
            if (context.ExecutionPosition < 0)
                throw new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.ExecutionNotStartedException();

            context.ExecutionState = SequenceContext.SequenceExecutionState.Executing;

            // Same resumption scheme as the licence request: position 0 sends, position 1
            // evaluates the response, higher positions are already finished.
            if (context.ExecutionPosition != 1)
            {
                if (context.ExecutionPosition > 1)
                    throw new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.ExecutionFinishedException();

                if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                    Debugger.Break();
                // With no licensing server there is no licence to give back, so the release counts
                // as successful.
                if (this.MainPort.LicensingServer == null)
                {
                    context.SetSequenceResult(CoDIAException.Success);
                    context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
                    return;
                }

                this.MainPort.LicensingServer.ReleaseOperationLicenseRequest (context.RequestIdentifier, this.GetLicensingOperationName); context.Yield();
                // Returns while the release response is outstanding; the next entry comes in at
                // position 1 and goes straight to the response check below.
                if (context.WaitForResponse (1))
                    return; // Wait for response

                context.BreakAfterYield = true;
            }

            if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                Debugger.Break();
            // Only reached after a response, so a failed release response is reported here before
            // the success result is set.
            DbC.AssertResponseSuccess (this, context, "ReleaseOperationLicenseRequest failed");

            context.SetSequenceResult(CoDIAException.Success);
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        }


        [BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceImplementationFound ()]
        private void Sequence_ReleaseLicense_Proxy_3C45384D (SequenceContext context)
        {
            object[] sequenceParameters = context.SequenceParameters;
            this.Sequence_ReleaseLicense_Impl_3C45384D (context);
        }

        protected virtual string GetLicensingOperationName
        {
            get
            {
                // By default the licence operation is named after the runtime type, so each
                // derived port class requests its own licence unless it overrides this.
                return this.GetType().Name;
            }
        }

        protected virtual void OnActivatePort(SequenceEventArgs e)
        {
            // Raise the event by using the () operator.
            if (ActivatePort != null)
                ActivatePort(this, e);
        }

        protected virtual void OnDeactivatePort(SequenceEventArgs e)
        {
            // Raise the event by using the () operator.
            if (DeactivatePort != null)
                DeactivatePort(this, e);
        }

    }
}

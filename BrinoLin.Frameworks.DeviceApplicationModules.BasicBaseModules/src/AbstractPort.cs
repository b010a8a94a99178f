using System;
using System.Collections;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Windows.Forms;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Attributes;
using BrinoLin.Infrastructure;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.AsynchronousExecution.Implementation;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Infrastructure.Localization;
using BrinoLin.Infrastructure.Logging;
using BrinoLin.Services;
using BrinoLin.Services.AbstractService;
using static BrinoLin.Services.Implementation.Clients.Infrastructure.Base.ServiceProviderClientData;
using BrinoLin.Services.Infrastructure.ApplicationService;
using BrinoLin.Services.Infrastructure.Base.ServiceProvider;
using PrireLin.Infrastructure.Helper;

namespace BrinoLin.Frameworks.DeviceApplicationModules.BasicBaseModules
{
    /// <summary>
    /// Abstract base for <see cref="DynamicPortBase"/> and <see cref="MainPortBase"/>
    /// 
    /// You cannot use this class directly - choose one of DynamicPortBase or MainPortBase instead, which
    /// derive from this class and implement the behaviour specified in this abstract class.
    /// </summary>
    public abstract class AbstractPort : IPortConnectServer, IDisposable, IAbstractPort, IInstanceInfo
    {
        /// <summary>
        /// Assigned in PortInitializeRequest and null before it; every dynamic-service and
        /// synchronize sequence sends its requests through this server.
        /// </summary>
        private IApplicationServer _applicationServer;
        /// <summary>
        /// Assigned in PortInitializeInternals; it may be null because that method does not check
        /// it.
        /// </summary>
        private IModuleDataset _moduleDataset;
        /// <summary>
        /// Assigned in PortInitializeInternals, which requires it to be non-null.
        /// </summary>
        private IResourceManager _resourceManager;
        private string _moduleName;
        /// <summary>
        /// Besides naming the instance, this value is the coroutine sequence domain of the port
        /// and, with "-shutdown" appended, the domain the deactivation sequences run in.
        /// </summary>
        private string _portInstanceName;
        /// <summary>
        /// Request id received by PortInitializeRequest, kept so InitializeServicesResponse can
        /// answer that exact request later.
        /// </summary>
        private int _initializeServicesResponseRequestId;
        /// <summary>
        /// Attribute name to value map read by the typed Get...ConfigAttribute helpers below.
        /// </summary>
        private IDictionary _moduleConfig;
        /// <summary>
        /// Maps port alias name to the int port id from a successful OpenPortResponse; an alias is
        /// added only after its port opened. Null until GetDynamicServices runs and again after
        /// ReleaseDynamicServices completes.
        /// </summary>
        private Hashtable _dynamicServicesPortIds;
        /// <summary>
        /// Maps port alias name to an ArrayList of the service Types whose GetServiceRequest
        /// succeeded; ReleaseDynamicServices walks it to know what to release and which ports to
        /// close, and Dispose asserts it is null.
        /// </summary>
        private Hashtable _dynamicServiceServers;

        /// <summary>
        /// Taken from RequiredServices in PortInitializeRequest; null until then.
        /// </summary>
        private ISynchronizeInvoke _codiaInvoke;

        protected Control _control;

        /// <summary>
        /// Set in PortInitializeRequest; InitializeServicesResponse uses it, so calling that
        /// response earlier would hit a null reference.
        /// </summary>
        internal IPortConnectClient _portConnectClient;

        internal IStatemachineContribution _statemachineContribution;

        /// <summary>
        /// Result of an as-cast in PortInitializeInternals, so it is null whenever the object
        /// passed in is not a MainPortBase.
        /// </summary>
        internal MainPortBase _mainPort;

        /// <summary>
        /// Set only by the public Dispose after Dispose(true) has returned, so getters guarded by
        /// RequireNotDisposed still work while Dispose(bool) runs.
        /// </summary>
        protected bool _disposed;

        #region Abstract members

        public abstract void OnPersistenceSet();

        /// <summary>
        /// Called last by PortInitializeInternals, after InitializeInternal, when all setup fields
        /// are already assigned.
        /// </summary>
        protected abstract void Initialize();

        /// <summary>
        /// Called first by PortInitializeInternals, before Initialize, with all setup fields
        /// already assigned.
        /// </summary>
        protected abstract void InitializeInternal();

        /// <summary>
        /// Called by PortInitializeRequest after the client, server and CoDIAInvoke are stored but
        /// before the request id is saved.
        /// </summary>
        protected abstract void InitializeServicesInternal(RequiredServices requiredServices);

        /// <summary>
        /// Called after the request id is saved, so InitializeServicesResponse answers the right
        /// request whether it runs inside this call or later.
        /// </summary>
        protected abstract void InitializeServicesRequest(RequiredServices requiredServices);

        /// <summary>
        /// Invoked by both deactivation sequences once the port's sequence domain holds no running
        /// sequences; requestId is the value given to DeactivateWhenNoRunningCoRoutines or its
        /// synchronized variant.
        /// </summary>
        internal abstract void DeactivationFinishedNoMoreRunningCoRoutines(int requestId);

        #endregion

        #region Constructor and Setup methods

        /// <summary>
        /// Can only be called by derived classes
        /// </summary>
        protected internal
            AbstractPort()
        {
            // Runtime contract: a class deriving directly from AbstractPort fails this check, so
            // only subclasses of DynamicPortBase or MainPortBase can be constructed.
            DbC.Require(this, (this is DynamicPortBase || this is MainPortBase),
                        "You must not use AbstractPort as base class - use DynamicPort or MainPortBase");
        }

        /// <summary>
        /// Dispose resources when derived class did not call
        /// </summary>
        /// <param name="disposing"></param>
        protected
            virtual void Dispose(
            bool disposing)
        {
            // With disposing false nothing is checked and nothing is released.
            if (disposing)
            {
                // Counts only sequences in SequenceDomain; the deactivation sequences run in
                // SequenceDomainShutdown, so a finished deactivation leaves this count at zero.
                DbC.Assert(this, CoRoutine.SequenceDomains.GetSequencesCount(SequenceDomain) == 0,
                           "DAM disposed although there were running CoRoutines - you did not implement " +
                           "the port deactivation correctly. Running sequences: " +
                           String.Join(", ", CoRoutine.SequenceDomains.GetSequenceNames(SequenceDomain)),null);
                // Holds only when GetDynamicServices never ran or ReleaseDynamicServices ran to
                // completion, since that sequence is what nulls the table.
                DbC.Assert(this, _dynamicServiceServers == null,
                           "Dynamic services were not released before shutdown",null);
            }
        }

        public void
            Dispose()
        {
            // The checks run before _disposed is set, so they can still read the guarded
            // properties.
            Dispose(true);
            _disposed = true;
            // Because Dispose(true) has already done the work, finalization is suppressed.
            GC.SuppressFinalize(this);
        }

        public bool
            IsDisposed
        {
            get { return _disposed; }
        }

        /// <summary>
        /// Get ModuleDataset of derived class
        /// </summary>
        public IModuleDataset
            ModuleDataset
        {
            get
            {
                DbC.RequireNotDisposed(this, _disposed);
                return _moduleDataset;
            }
        }

        /// <summary>
        /// Get ApplicationServer
        /// </summary>
        public IApplicationServer
            ApplicationServer
        {
            get
            {
                DbC.RequireNotDisposed(this, _disposed);
                return _applicationServer;
            }
        }

        /// <summary>
        /// Get module/DAM name as given in DeviceManager.xml. Please do not use for messages to end-users (as logging output)!
        /// Intended for CoDIA-Services.
        /// </summary>
        public string
            ModuleName
        {
            get { return _moduleName; }
        }

        /// <summary>
        /// Gets the name of this port-instance
        /// </summary>
        public string
            PortInstanceName
        {
            get { return _portInstanceName; }
        }

        /// <summary>
        /// Get the SequenceDomain for this port (same as PortInstanceName, but this equivalence is an implementation detail, that might change in the future)
        /// </summary>
        public string
            SequenceDomain
        {
            get { return PortInstanceName; }
        }

        /// <summary>
        /// Get sequence domain name for the domain, that is cleared, when the shutdown() sequence occurs
        /// </summary>
        public string SequenceDomainShutdown
        {
            // Example: instance name "Pump1" gives sequence domain "Pump1" and shutdown domain
            // "Pump1-shutdown", so waiting for the first domain never counts the waiter itself.
            get { return PortInstanceName + "-shutdown"; }
        }

        /// <summary>
        /// Get resource manager
        /// </summary>
        public IResourceManager
            ResourceManager
        {
            get
            {
                DbC.RequireNotDisposed(this, _disposed);
                return _resourceManager;
            }
        }

        /// <summary>
        /// Get ModuleConfig from DAM
        /// </summary>
        public IDictionary
            ModuleConfig
        {
            get
            {
                DbC.RequireNotDisposed(this, _disposed);
                return _moduleConfig;
            }
        }

        /// <see cref="IAbstractPort.CoDIAInvoke"/>
        public ISynchronizeInvoke
            CoDIAInvoke
        {
            // Not guarded by the disposed check, unlike the other setup properties.
            get { return _codiaInvoke; }
        }

        #endregion

        #region Attribute Retrieval

        /// <summary>
        /// Get configuration attribute as string from ModuleConfig
        /// </summary>
        public string
            GetConfigAttribute(
            string name)
        {
            // A value that is not a string becomes null through the as-cast and fails the
            // assertion; a dictionary that returns null for an absent key fails it the same way.
            var result = ModuleConfig[name] as string;
            DbC.Assert(this, (result != null), "Attribute " + name + " is not a string or not in config file",null);
            return result;
        }

        /// <summary>
        /// Get optional configuration attribute as string from ModuleConfig
        /// </summary>
        public string
            GetOptionalConfigAttribute(
            string name,
            string defaultValue)
        {
            // Checking Contains first lets an absent key return the default without the assertion;
            // a present key holding a non-string still goes through the assertion.
            if (!ModuleConfig.Contains(name))
                return defaultValue;

            return GetConfigAttribute(name);
        }

        /// <summary>
        /// Get configuration attribute as LocalizedString from ModuleConfig
        /// </summary>
        public LocalizedString
            GetLocalizedConfigAttribute(
            string name)
        {
            // Same pattern as GetConfigAttribute: a wrong type or null value fails the assertion.
            var result = ModuleConfig[name] as LocalizedString;
            DbC.Assert(this, (result != null), "Attribute " + name + " is not LocalizedString or not in config file",null);
            return result;
        }

        /// <summary>
        /// Get optional configuration attribute as LocalizedString from ModuleConfig
        /// </summary>
        public LocalizedString
            GetOptionalLocalizedConfigAttribute(
            string name,
            LocalizedString defaultValue)
        {
            // Absent key gives defaultValue; a present value of another type still trips the
            // assertion inside GetLocalizedConfigAttribute.
            if (!ModuleConfig.Contains(name))
                return defaultValue;

            return GetLocalizedConfigAttribute(name);
        }

        /// <summary>
        /// Get configuration attribute as Boolean from ModuleConfig
        /// </summary>
        public bool
            GetBooleanConfigAttribute(
            string name)
        {
            // Convert with invariant culture: a null value gives false, "True" or "false" parse
            // regardless of case, and "yes" throws FormatException.
            return Convert.ToBoolean(ModuleConfig[name], CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Get optional configuration attribute as Boolean from ModuleConfig
        /// </summary>
        public bool
            GetOptionalBooleanConfigAttribute(
            string name,
            bool defaultValue)
        {
            // Only absence yields the default; a present but unparsable value still throws from
            // Convert.
            if (!ModuleConfig.Contains(name))
                return defaultValue;

            return GetBooleanConfigAttribute(name);
        }

        /// <summary>
        /// Get configuration attribute as Int32 from ModuleConfig
        /// </summary>
        public int
            GetInt32ConfigAttribute(
            string name)
        {
            // Examples: "42" gives 42, "3.7" throws FormatException, "3000000000" throws
            // OverflowException and a null value gives 0.
            return Convert.ToInt32(ModuleConfig[name], CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Get optional configuration attribute as Int32 from ModuleConfig
        /// </summary>
        public int
            GetOptionalInt32ConfigAttribute(
            string name,
            int defaultValue)
        {
            // Contains decides between the default and the converting call.
            if (!ModuleConfig.Contains(name))
                return defaultValue;

            return GetInt32ConfigAttribute(name);
        }

        /// <summary>
        /// Get configuration attribute as UInt32 from ModuleConfig
        /// </summary>
        public uint
            GetUInt32ConfigAttribute(
            string name)
        {
            // Unsigned conversion: "-1" throws OverflowException and null gives 0.
            return Convert.ToUInt32(ModuleConfig[name], CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Get optional configuration attribute as UInt32 from ModuleConfig
        /// </summary>
        public uint
            GetOptionalUInt32ConfigAttribute(
            string name,
            uint defaultValue)
        {
            if (!ModuleConfig.Contains(name))
                return defaultValue;

            return GetUInt32ConfigAttribute(name);
        }

        /// <summary>
        /// Get configuration attribute as Double from ModuleConfig
        /// </summary>
        public double
            GetDoubleConfigAttribute(
            string name)
        {
            // Invariant culture fixes the separators: "1.5" gives 1.5 on every machine, while
            // "1,5" gives 15 because the comma is read as a group separator.
            return Convert.ToDouble(ModuleConfig[name], CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Get optional configuration attribute as Double from ModuleConfig
        /// </summary>
        public double
            GetOptionalDoubleConfigAttribute(
            string name,
            double defaultValue)
        {
            if (!ModuleConfig.Contains(name))
                return defaultValue;

            return GetDoubleConfigAttribute(name);
        }

        #endregion

        #region IPortConnectServer methods

        /// <summary>
        /// First setup step, reachable only through the IPortConnectServer interface. Only
        /// statemachineContribution and resourceManager are required non-null; the dataset,
        /// control, config and names are stored as given.
        /// </summary>
        void IPortConnectServer.PortInitializeInternals(IStatemachineContribution statemachineContribution,
                                                        IModuleDataset moduleDataset,
                                                        object staticMainPort,
                                                        Control control,
                                                        IResourceManager resourceManager, 
                                                        IDictionary moduleConfig,
                                                        string moduleName, string portInstanceName)
        {
            DbC.RequireNotDisposed(this, _disposed);
            DbC.RequireParameterNotNull(this, statemachineContribution);
            DbC.RequireParameterNotNull(this, resourceManager);

            _statemachineContribution = statemachineContribution;
            _moduleDataset = moduleDataset;
            // The as-cast leaves _mainPort null rather than throwing when staticMainPort is of
            // another type.
            _mainPort = staticMainPort as MainPortBase;
            _moduleName = moduleName;
            _control = control;
            _portInstanceName = portInstanceName;
            _resourceManager = resourceManager;
            _moduleConfig = moduleConfig;

            // Order matters: InitializeInternal runs before Initialize, and both run after every
            // field above is assigned.
            InitializeInternal();
            Initialize();
        }

        /// <summary>
        /// Second setup step: stores the server and client, then hands the required services to the
        /// derived hooks.
        /// </summary>
        void IPortConnectServer.PortInitializeRequest(int requestId,
                                                      RequiredServices requiredServices,
                                                      IApplicationServer applicationServer,
                                                      IPortConnectClient portConnectClient)
        {
            DbC.RequireNotDisposed(this, _disposed);
            DbC.RequireParameterNotNull(this, requiredServices);
            DbC.RequireParameterNotNull(this, applicationServer);
            DbC.RequireParameterNotNull(this, portConnectClient);

            _portConnectClient = portConnectClient;
            _applicationServer = applicationServer;
            // Taken before the hooks run so that CoDIAInvoke is already available inside them.
            _codiaInvoke = requiredServices.GetCoDIAInvoke();

            //Get required services and call port:
            InitializeServicesInternal(requiredServices);
            // Saved between the two hooks; InitializeServicesResponse sends this id back.
            _initializeServicesResponseRequestId = requestId;

            InitializeServicesRequest(requiredServices);
        }

        /// <summary>
        /// Default for ports without dynamic services: every alias and service fails the contract.
        /// GetDynamicServices calls this once per DynamicRequiredServiceAttribute to obtain the
        /// client it passes with GetServiceRequest, so a port declaring such attributes must
        /// override it for those aliases.
        /// </summary>
        public virtual IAbstractClient GetServiceClient(string portAliasName, Type requestedService)
        {
            DbC.RequireNotDisposed(this, _disposed);
            DbC.Fail(this,
                     "Unknown service: " + requestedService + " (for port alias: " + portAliasName + ")",null);
            return null;
        }

        /// <summary>
        /// Default rejects every requested service via DbC.Fail; derived ports override it for the
        /// services they serve.
        /// </summary>
        public virtual IAbstractServer GetService(Type serviceName, IAbstractClient client)
        {
            DbC.Fail(this, "Unknown service requested: " + serviceName,null);
            return null;
        }

        /// <summary>
        /// Hide module builder interface (statemachine black box) from hiding this member
        /// </summary>
        object IPortConnectServer.ModuleBuilderBlackBox { get; set; }

        #endregion

        #region Methods that call the port

        /// <summary>
        /// Called by PortConnectServerWrapper. Call port.
        /// </summary>
        public void InitializeServicesResponse()
        {
            // Always reports Success, using the client and request id stored by
            // PortInitializeRequest; it must not run before that call.
            _portConnectClient.PortInitializeResponse(_initializeServicesResponseRequestId, CoDIAException.Success);
        }

        #endregion

        #region Sequences:

        #region Deactivation

        /// <summary>
        /// Must run on the CoDIA thread; starts the wait sequence in the shutdown domain so it is
        /// not counted among the sequences it waits for.
        /// </summary>
        public void DeactivateWhenNoRunningCoRoutines(int requestId)
        {
            CoDIAThreadHelper.AssertInCoDIAThread();

            Sequence_WaitSequenceDomainEmpty(new SequenceContext(SequenceDomainShutdown), requestId);
        }

        /// <summary>
        /// Waits until the fact, that no more running coroutines are around
        /// </summary>
        /// <param name="context"></param>
        /// <param name="requestId"></param>
        private void Sequence_WaitSequenceDomainEmpty_Impl_F72D153E(SequenceContext context, int requestId)
        {
            #region Local variable definitions

            // Locals start at their defaults on every entry; after a resume the child object comes
            // back from the context stack.
            WaitSequenceDomainEmpty waitSequenceDomainEmpty = default(WaitSequenceDomainEmpty);
            bool waitedForChild = true;
            #endregion Local variable definitions

            #region Position initialisations

            // A negative position means the engine never started this sequence.
            if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();

            // Initialize the context's execution state (as SequenceExecutionState)
            context.ExecutionState = SequenceContext.SequenceExecutionState.Active;

            // Any position other than 0 is a resume, and the only thing pushed before suspending
            // was the child object.
            if (context.ExecutionPosition != 0)
            {
                waitSequenceDomainEmpty = (WaitSequenceDomainEmpty) context.PopObject();
            }
            #endregion Position initialisations

            // Position 0 is a fresh start, 1 is the resume after the child finished, and anything
            // above 1 is rejected.
            if (context.ExecutionPosition != 1)
            {
                if (context.ExecutionPosition > 1) throw new ExecutionFinishedException();

                if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                    Debugger.Break();

                // Example: with two sequences still running in "Pump1" the child waiting sequence
                // starts; with zero the method skips to the completion call in this same
                // invocation.
                if (CoRoutine.SequenceDomains.GetSequencesCount(SequenceDomain) == 0)
                {
                    Log.Info(this, "No running CoRoutines.",null);
                    waitedForChild = false;
                }
                else
                {
                    Log.Info(this,
                             "There are running CoRoutines in the SequenceDomain of this DAM. Waiting for CoRoutines to finish.",null);

                    // The child watches SequenceDomain, not the shutdown domain this sequence runs
                    // in.
                    waitSequenceDomainEmpty = new WaitSequenceDomainEmpty(SequenceDomain);

                    // Started on context.NewChild(), so the child's completion is the response
                    // this context waits for.
                    waitSequenceDomainEmpty.Sequence_WaitUntilDomainEmpty(context.NewChild());

                    // Yield for child sequence or response
                    context.Yield();

                    // Suspend until the response of the child sequence arrives
                    if (context.WaitForResponse(1))
                    {
                        // The child is pushed and requestId written back to parameter 0 so the
                        // proxy can pass it again when the engine resumes at position 1.
                        context.PushObject(waitSequenceDomainEmpty);
                        context.SequenceParameters[0] = requestId;
                        return;
                    }
                    // Reached when WaitForResponse does not suspend; execution continues past the
                    // wait in this call with BreakAfterYield set.
                    context.BreakAfterYield = true;
                }
            }

            // On the resume path this local is freshly true, so only the immediate empty-domain
            // path clears it.
            if (waitedForChild)
            {
                // Evaluate sequence result from child sequence
                if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();
            }

            // Asserted again because this point is also reached on a later resume, not only in the
            // call made from DeactivateWhenNoRunningCoRoutines.
            CoDIAThreadHelper.AssertInCoDIAThread();

            // Hands completion to the derived port with the original request id.
            DeactivationFinishedNoMoreRunningCoRoutines(requestId);

            // Set the sequence status
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        }

        /// <summary>
        /// The attribute marks the proxy the sequence engine invokes; without synchronization type,
        /// it runs without the thread hop used by the synchronized variants.
        /// </summary>
        [SequenceImplementationFound]
        private void Sequence_WaitSequenceDomainEmpty_Proxy_F72D153E(SequenceContext context)
        {
            var args = context.SequenceParameters;

            // args[0] is the requestId given to ExecuteSequence at start, or the value rewritten
            // just before a suspension.
            Sequence_WaitSequenceDomainEmpty_Impl_F72D153E(context, (int) args[0]);
        }

        /// <summary>
        /// Starter pattern shared by all sequences here: replace a null context, reject a disposed
        /// one, attach the proxy and run it with the parameters.
        /// </summary>
        private void Sequence_WaitSequenceDomainEmpty(SequenceContext context, int requestId)
        {
            var sequenceFunction = new SequenceFunction(Sequence_WaitSequenceDomainEmpty_Proxy_F72D153E);

            if (context == null) context = new SequenceContext();

            // A context whose sequence already finished is disposed and cannot be reused.
            if (context.IsDisposed())
                throw new ObjectDisposedException("SequenceContext",
                                                  "Sequence execution is already finished and SequenceContext object is " +
                                                  "disposed. Re-create the SequenceContext object or set it to null to start " +
                                                  "sequence again.");

            context.ContextInformation.SequenceFunction = sequenceFunction;
            // requestId becomes SequenceParameters[0] for the proxy.
            CoRoutine.ExecuteSequence(context, requestId);
        }

        /// <summary>
        /// Variant without the thread assertion; once the domain is empty it first moves to the
        /// CoDIA thread through Sequence_SynchronizeToCoDIAThread and only then calls
        /// DeactivationFinishedNoMoreRunningCoRoutines.
        /// </summary>
        public void DeactivateWhenNoRunningCoRoutinesSynchronized(int requestId)
        {
            Sequence_WaitSequenceDomainEmptySynchronized(new SequenceContext(SequenceDomainShutdown), requestId);
        }

        private void
            Sequence_WaitSequenceDomainEmptySynchronized_Impl_C2D4224D(
            SequenceContext
                context, int requestId)
        {
            #region Local variable definitions

            WaitSequenceDomainEmpty waitSequenceDomainEmpty = default(WaitSequenceDomainEmpty);
            // Cleared only on the immediate empty-domain path; every resume re-enters with it
            // true.
            bool synchronize = true;

            #endregion Local variable definitions

            #region Position initialisations

            if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();

            // Initialize the context's execution state (as SequenceExecutionState)
            context.ExecutionState = SequenceContext.SequenceExecutionState.Active;

            if (context.ExecutionPosition != 0)
            {
                // Both suspension points push only the child waiting object, so a single pop
                // covers positions 1 and 2.
                waitSequenceDomainEmpty = (WaitSequenceDomainEmpty) context.PopObject();
            }
            #endregion Position initialisations

            // Position 0 starts, 1 resumes after the wait child, 2 resumes after the synchronize
            // child; anything above 2 is rejected.
            if (context.ExecutionPosition != 2)
            {
                if (context.ExecutionPosition != 1)
                {
                    if (context.ExecutionPosition > 2) throw new ExecutionFinishedException();

                    if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                        Debugger.Break();

                    // Same check as the plain variant: zero running sequences skips both children.
                    if (CoRoutine.SequenceDomains.GetSequencesCount(SequenceDomain) == 0)
                    {
                        Log.Info(this, "No running CoRoutines.",null);
                        synchronize = false;
                    }
                    else
                    {
                        Log.Info(this,
                                 "There are running CoRoutines in the SequenceDomain of this DAM. Waiting for CoRoutines to finish.",null);

                        waitSequenceDomainEmpty = new WaitSequenceDomainEmpty(SequenceDomain);

                        // Uses the synchronized waiting sequence of WaitSequenceDomainEmpty as the
                        // child.
                        waitSequenceDomainEmpty.Sequence_WaitUntilDomainEmptySynchronized(context.NewChild());

                        // Yield for child sequence or response
                        context.Yield();

                        // Suspend until the response of the child sequence arrives
                        if (context.WaitForResponse(1))
                        {
                            // Saved state for the resume at position 1.
                            context.PushObject(waitSequenceDomainEmpty);
                            context.SequenceParameters[0] = requestId;
                            return;
                        }
                        // The response was already available, so execution falls through to the
                        // synchronize step in this call.
                        context.BreakAfterYield = true;
                    }
                }

                // True after a real wait, so the thread hop always follows one; skipped only when
                // the domain was empty from the start.
                if (synchronize)
                {
                    // Evaluate sequence result from child sequence
                    if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();

                    // Second child: it completes once the application server answers the
                    // synchronize request.
                    Sequence_SynchronizeToCoDIAThread(context.NewChild());
                    // Yield for child sequence or response
                    context.Yield();

                    // Suspend until the response of the child sequence arrives
                    if (context.WaitForResponse(2))
                    {
                        // The same object and requestId are saved again so the resume at position
                        // 2 can restore them.
                        context.PushObject(waitSequenceDomainEmpty);
                        context.SequenceParameters[0] = requestId;
                        return;
                    }
                    context.BreakAfterYield = true;
                }
            }

            // Only a diagnostic breakpoint point; the synchronize result is not inspected.
            if (synchronize)
            {
                // Evaluate sequence result from child sequence
                if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();
            }

            // Reached either straight away for an empty domain or after both children finished.
            DeactivationFinishedNoMoreRunningCoRoutines(requestId);

            // Set the sequence status
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        }

        /// <summary>
        /// Synchronized marks this proxy for the engine's synchronized execution, unlike the plain
        /// deactivation proxy.
        /// </summary>
        [SequenceImplementationFound(SequenceSynchronizationType.Synchronized)]
        private void
            Sequence_WaitSequenceDomainEmptySynchronized_Proxy_C2D4224D(
            SequenceContext
                context)
        {
            var args = context.SequenceParameters;

            // Unpacks requestId exactly as the plain proxy does.
            Sequence_WaitSequenceDomainEmptySynchronized_Impl_C2D4224D(context, (int) args[0]);
        }

        /// <summary>
        /// Starter for the synchronized deactivation; callers pass a context in the shutdown
        /// domain.
        /// </summary>
        private void
            Sequence_WaitSequenceDomainEmptySynchronized(SequenceContext context,
                                                         int requestId)
        {
            var sequenceFunction =
                new SequenceFunction(Sequence_WaitSequenceDomainEmptySynchronized_Proxy_C2D4224D);

            if (context == null) context = new SequenceContext();

            if (context.IsDisposed())
                throw new ObjectDisposedException("SequenceContext",
                                                  "Sequence execution is already finished and SequenceContext object is " +
                                                  "disposed. Re-create the SequenceContext object or set it to null to start " +
                                                  "sequence again.");

            context.ContextInformation.SequenceFunction = sequenceFunction;
            CoRoutine.ExecuteSequence(context, requestId);
        }

        /// <summary>
        /// Continues the sequence in the thread of the application server
        /// </summary>
        /// <param name="context"></param>
        private void
            Sequence_SynchronizeToCoDIAThread_Impl_22E8BEDC
            (
            SequenceContext
                context)
        {
            #region Position initialisations

            // Position 0 sends the synchronize request, 1 resumes after the server's answer,
            // anything higher is rejected.
            if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();

            // Initialize the context's execution state (as SequenceExecutionState)
            context.ExecutionState = SequenceContext.SequenceExecutionState.Active;
            #endregion Position initialisations

            if (context.ExecutionPosition != 1)
            {
                if (context.ExecutionPosition > 1) throw new ExecutionFinishedException();

                if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();

                // Only the port's own domain or its shutdown domain is accepted, which covers the
                // synchronized deactivation running in the shutdown domain.
                DbC.Require(this, context.ContextInformation.SequenceDomainName == SequenceDomain || context.ContextInformation.SequenceDomainName == SequenceDomainShutdown,
                    "You must start this CoRoutine in the sequence domain of the DAM");

                // Yield for child sequence or response
                ApplicationServer.SynchronizeRequest(context.RequestIdentifier, ModuleName);
                // The request above carries context.RequestIdentifier, so its answer is what this
                // context waits for.
                context.Yield();

                // Suspend until the response arrives
                if (context.WaitForResponse(1)) return;
                // The response arrived without suspending, so completion happens in this call.
                context.BreakAfterYield = true;
            }

            // Evaluate sequence result from child sequence
            if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();

            // Reports Success with an empty result array; the parent only needs to know the step
            // completed.
            context.SetSequenceResult(CoDIAException.Success, new object[0]);

            // Set the sequence status
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        }

        [SequenceImplementationFound(SequenceSynchronizationType.Synchronized)]
        private void Sequence_SynchronizeToCoDIAThread_Proxy_22E8BEDC(SequenceContext context)
        {
            var args = context.SequenceParameters;

            // No parameters to unpack; the args read is not passed on.
            Sequence_SynchronizeToCoDIAThread_Impl_22E8BEDC(context);
        }

        /// <summary>
        /// Public starter with no parameters; the context must belong to the port's domain or
        /// shutdown domain or the first step fails its Require.
        /// </summary>
        public void Sequence_SynchronizeToCoDIAThread(SequenceContext context)
        {
            var sequenceFunction =
                new SequenceFunction(Sequence_SynchronizeToCoDIAThread_Proxy_22E8BEDC);

            if (context == null) context = new SequenceContext();

            if (context.IsDisposed())
                throw new ObjectDisposedException("SequenceContext",
                                                  "Sequence execution is already finished and SequenceContext object " +
                                                  "is disposed. Re-create the SequenceContext object or set it to " +
                                                  "null to start sequence again.");

            context.ContextInformation.SequenceFunction = sequenceFunction;
            CoRoutine.ExecuteSequence(context, new object[0]);
        }

        #endregion

        #region Dynamic Services

        /// <summary>
        /// Outer dynamic-services sequence: collects the attributes declared on the port's own
        /// class and runs the worker sequence with them as a child.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void
            Sequence_GetDynamicServices_Impl_72608228
            (
            SequenceContext
                context)
        {
            #region Local variable definitions

            DynamicRequiredServiceAttribute[] services = default(DynamicRequiredServiceAttribute[]);

            #endregion Local variable definitions

            #region Position initialisations

            if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();

            // Initialize the context's execution state (as SequenceExecutionState)
            context.ExecutionState = SequenceContext.SequenceExecutionState.Active;

            if (context.ExecutionPosition != 0)
            {
                // The attribute array is the only state saved across the single suspension.
                services = (DynamicRequiredServiceAttribute[]) context.PopObject();
            }
            #endregion Position initialisations

            if (context.ExecutionPosition != 1)
            {
                if (context.ExecutionPosition > 1) throw new ExecutionFinishedException();

                if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                    Debugger.Break();

                // GetType() is the runtime class and inherit is false, so attributes placed on its
                // base classes are not collected.
                services =
                    GetType().GetCustomAttributes(typeof (DynamicRequiredServiceAttribute), false) as
                    DynamicRequiredServiceAttribute[];
                // A port without DynamicRequiredServiceAttribute fails this contract instead of
                // finishing with nothing opened.
                DbC.Require(this, (services.Length > 0),
                            "It makes only sense to call this function if your port actually requires dynamic services " +
                            "(DynamicRequiredServiceAttribute)");
                // The child does the actual opening and requesting; this sequence only waits for
                // it.
                Sequence_GetDynamicServices(context.NewChild(), services);

                // Yield for child sequence or response
                context.Yield();

                // Suspend until the response of the child sequence arrives
                if (context.WaitForResponse(1))
                {
                    // Saves the attributes for the resume at position 1.
                    context.PushObject(services);
                    return;
                }
                context.BreakAfterYield = true;
            }

            // Evaluate sequence result from child sequence
            if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();

            // Set the sequence status
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        }

        [SequenceImplementationFound]
        private void Sequence_GetDynamicServices_Proxy_72608228(SequenceContext context)
        {
            var args = context.SequenceParameters;

            Sequence_GetDynamicServices_Impl_72608228(context);
        }

        /// <summary>
        /// Public parameterless starter; the attributes come from the port's class.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void
            Sequence_GetDynamicServices(SequenceContext
                                            context)
        {
            var sequenceFunction =
                new SequenceFunction(Sequence_GetDynamicServices_Proxy_72608228);

            if (context == null) context = new SequenceContext();

            if (context.IsDisposed())
                throw new ObjectDisposedException("SequenceContext",
                                                  "Sequence execution is already finished and SequenceContext object " +
                                                  "is disposed. Re-create the SequenceContext object or set it to " +
                                                  "null to start sequence again.");

            context.ContextInformation.SequenceFunction = sequenceFunction;
            CoRoutine.ExecuteSequence(context, new object[0]);
        }

        /// <summary>
        /// Worker sequence: for each attribute, open the alias's port once, then request the
        /// service on it. Position 1 resumes after an OpenPort answer, 2 after a GetService answer.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void
            Sequence_GetDynamicServices_Impl_5732FB59
            (
            SequenceContext
                context, DynamicRequiredServiceAttribute[] services)
        {
            #region Local variable definitions

            RequiredServices requiredServices = default(RequiredServices);
            DynamicRequiredServiceAttribute dyn = default(DynamicRequiredServiceAttribute);
            OpenPortResponse openPortResponse = default(OpenPortResponse);
            GetServiceResponse getServiceResponse = default(GetServiceResponse);
            ArrayList serviceServersArray = default(ArrayList);
            DynamicRequiredServiceAttribute[] serviceAttributes = default(DynamicRequiredServiceAttribute[]);
            int serviceIndex = default(int);
            object[] args = default(object[]);
            bool suspended = false;

            #endregion Local variable definitions

            #region Position initialisations

            if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();

            // Initialize the context's execution state (as SequenceExecutionState)
            context.ExecutionState = SequenceContext.SequenceExecutionState.Active;

            // Popped in reverse of the pushes at the end of the method; a change to one list must
            // be mirrored in the other.
            if (context.ExecutionPosition != 0)
            {
                args = (object[]) context.PopObject();
                serviceIndex = (int) context.PopObject();
                serviceAttributes = (DynamicRequiredServiceAttribute[]) context.PopObject();
                serviceServersArray = (ArrayList) context.PopObject();
                getServiceResponse = (GetServiceResponse) context.PopObject();
                openPortResponse = (OpenPortResponse) context.PopObject();
                dyn = (DynamicRequiredServiceAttribute) context.PopObject();
                requiredServices = (RequiredServices) context.PopObject();
            }
            #endregion Position initialisations

            // Working copy of the resume point, reset to 0 once the resumed step is handled so
            // later loop passes send new requests while ExecutionPosition stays unchanged.
            int position = context.ExecutionPosition;
            if (position > 2) throw new ExecutionFinishedException();

            if (position == 0)
            {
                if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                    Debugger.Break();

                // Tables are created fresh at the start; ReleaseDynamicServices later relies on
                // them to know what to undo.
                _dynamicServicesPortIds = new Hashtable();
                _dynamicServiceServers = new Hashtable();
                // Sized by attribute count, although failed requests add fewer services.
                requiredServices = new RequiredServices(services.Length, null, null, null);

                serviceAttributes = services;
                // Loop state lives in fields saved on suspension, so the loop can resume at the
                // same attribute.
                serviceIndex = 0;
            }

            // The loop restarts from the saved serviceIndex after a resume. Each pass handles one attribute.
            // An alias that was already opened skips OpenPort and only requests its next service,
            // so several attributes with the same alias share one port.
            for (; serviceIndex < serviceAttributes.Length; serviceIndex++)
            {
                // Fresh pass for this attribute: decide whether its port still needs opening.
                if (position == 0)
                {
                    dyn = serviceAttributes[serviceIndex];

                    // Example: attributes A:S1, A:S2, B:S3 open A once, request S1 and S2 on it,
                    // then open B for S3, leaving {A:[S1,S2], B:[S3]}.
                    if (!_dynamicServicesPortIds.ContainsKey(dyn.PortAliasName))
                    {
                        // Call service:
                        ApplicationServer.OpenPortRequest(context.RequestIdentifier, ModuleName,
                                                          dyn.PortAliasName);
                        // Yield for child sequence or response
                        context.Yield();

                        // Suspend until the response arrives
                        if (context.WaitForResponse(1))
                        {
                            // Breaking without the loop increment keeps serviceIndex on this
                            // attribute, so the resume at position 1 handles the same attribute.
                            suspended = true;
                            break;
                        }
                        context.BreakAfterYield = true;
                        // Response already present, so position 1 lets the block below evaluate it
                        // in this pass.
                        position = 1;
                    }
                }

                if (position == 1)
                {
                    // Reset so the GetService block below sends the next request.
                    position = 0;

                    // Evaluate sequence result from child sequence
                    if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();

                    DbC.Assert(this, (context.ExecutionResult.Result is OpenPortResponse),
                               "Wrong response type",null);

                    openPortResponse =
                        context.ExecutionResult.Result as OpenPortResponse;
                    // A failed open skips this attribute's service request, and the alias is not
                    // stored, so a later attribute with the same alias tries OpenPort again.
                    if (!openPortResponse.IsSuccessful())
                        continue;

                    // The port id and an empty service list are recorded only after a successful
                    // open.
                    _dynamicServicesPortIds[dyn.PortAliasName] =
                        openPortResponse.PortId;
                    _dynamicServiceServers[dyn.PortAliasName] =
                        new ArrayList();
                }

                // Reached with an alias whose port is known, either opened just now or by an
                // earlier attribute.
                if (position == 0)
                {
                    // Call service:

                    ApplicationServer.GetServiceRequest(context.RequestIdentifier,
                                                        (int)
                                                        _dynamicServicesPortIds[
                                                            dyn
                                                                .PortAliasName],
                                                        ModuleName,
                                                        dyn.PortAliasName,
                                                        dyn.RequiredService,
                                                        GetServiceClient(
                                                            dyn.PortAliasName,
                                                            dyn.RequiredService));
                    // Yield for child sequence or response
                    context.Yield();

                    // Suspend until the response arrives
                    if (context.WaitForResponse(2))
                    {
                        // Suspends with serviceIndex on this attribute; the resume at position 2
                        // skips both sending blocks.
                        suspended = true;
                        break;
                    }
                    // The answer came back at once and is evaluated below in this pass.
                    context.BreakAfterYield = true;
                }

                // Cleared so the next attribute starts with fresh requests.
                position = 0;

                // Evaluate sequence result from child sequence
                if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();

                DbC.Assert(this, (context.ExecutionResult.Result is GetServiceResponse),
                           "Wrong response type",null);

                getServiceResponse =
                    context.ExecutionResult.Result as GetServiceResponse;
                // A failed request is skipped without error; the port stays open and its list just
                // lacks this service.
                if (getServiceResponse.IsSuccessful())
                {
                    serviceServersArray =
                        (ArrayList) _dynamicServiceServers[dyn.PortAliasName];
                    // Recording the Type is what lets ReleaseDynamicServices release exactly this
                    // service later.
                    serviceServersArray.Add(dyn.RequiredService);
                    requiredServices.AddService(dyn.PortAliasName, dyn.RequiredService,
                                                getServiceResponse.ServiceServer, false);
                }
            }

            // Suspended inside the loop: save every local so the next entry continues mid-loop.
            if (suspended)
            {
                context.PushObject(requiredServices);
                context.PushObject(dyn);
                context.PushObject(openPortResponse);
                context.PushObject(getServiceResponse);
                context.PushObject(serviceServersArray);
                context.PushObject(serviceAttributes);
                context.PushObject(serviceIndex);
                context.PushObject(args);
                // The attribute array goes back into parameter 0 so the proxy can pass it again on
                // resume.
                context.SequenceParameters[0] = services;
                return;
            }

            // The result is the RequiredServices filled with the successfully obtained services.
            args = new object[] { requiredServices };
            context.SetSequenceResult(CoDIAException.Success, args);

            // Set the sequence status
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        }

        [SequenceImplementationFound]
        private void
            Sequence_GetDynamicServices_Proxy_5732FB59(SequenceContext
                                                           context)
        {
            var args = context.SequenceParameters;

            // args[0] is the attribute array given at start or rewritten before suspending.
            Sequence_GetDynamicServices_Impl_5732FB59(context,
                                                      (DynamicRequiredServiceAttribute
                                                          []) args[0]);
        }

        /// <summary>
        /// Public starter taking the attributes explicitly.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void
            Sequence_GetDynamicServices(SequenceContext
                                            context,
                                        DynamicRequiredServiceAttribute
                                            [] services)
        {
            var sequenceFunction =
                new SequenceFunction(Sequence_GetDynamicServices_Proxy_5732FB59);

            if (context == null) context = new SequenceContext();

            if (context.IsDisposed())
                throw new ObjectDisposedException("SequenceContext",
                                                  "Sequence execution is already finished and SequenceContext object " +
                                                  "is disposed. Re-create the SequenceContext object or set it to " +
                                                  "null to start sequence again.");

            context.ContextInformation.SequenceFunction = sequenceFunction;
            // The array is wrapped so it becomes SequenceParameters[0].
            CoRoutine.ExecuteSequence(context, new object[] { services });
        }

        /// <summary>
        /// Release sequence: for each alias, release every recorded service, then close the port.
        /// Position 1 resumes after a release answer, 2 after a close answer.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void
            Sequence_ReleaseDynamicServices_Impl_9B43D712
            (
            SequenceContext
                context)
        {
            #region Local variable definitions

            string[] keys0 = default(string[]);
            string portAliasName = default(string);
            ArrayList serviceServersArray = default(ArrayList);
            Type[] safeValues0 = default(Type[]);
            Type serviceServer = default(Type);
            string[] kArr0 = default(string[]);
            int k0 = default(int);
            Type[] serviceIterator0 = default(Type[]);
            int serviceIterator1 = default(int);
            bool suspended = false;

            #endregion Local variable definitions

            #region Position initialisations

            if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();

            // Initialize the context's execution state (as SequenceExecutionState)
            context.ExecutionState = SequenceContext.SequenceExecutionState.Active;

            // Popped in reverse of the pushes at the end of the method; both lists must change
            // together.
            if (context.ExecutionPosition != 0)
            {
                serviceIterator1 = (int) context.PopObject();
                serviceIterator0 = (Type[]) context.PopObject();
                k0 = (int) context.PopObject();
                kArr0 = (string[]) context.PopObject();
                serviceServer = (Type) context.PopObject();
                safeValues0 = (Type[]) context.PopObject();
                serviceServersArray = (ArrayList) context.PopObject();
                portAliasName = (string) context.PopObject();
                keys0 = (string[]) context.PopObject();
            }
            #endregion Position initialisations

            // Working copy of the resume point, reset to 0 once the resumed step is handled.
            int position = context.ExecutionPosition;
            if (position > 2) throw new ExecutionFinishedException();

            if (position == 0)
            {
                if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                    Debugger.Break();

                // Fails when GetDynamicServices never ran or this sequence already completed,
                // since both leave the table null.
                DbC.Require(this, (_dynamicServiceServers != null),
                            "You can only release dynamic services if you required them before");

                // Keys are copied to an array so progress is a plain index that survives
                // suspension.
                keys0 = new string[_dynamicServiceServers.Keys.Count];
                _dynamicServiceServers.Keys.CopyTo(keys0, 0);

                kArr0 = keys0;
                k0 = 0;
            }

            for (; k0 < kArr0.Length; k0++)
            {
                if (position == 0)
                {
                    // Fresh pass for one alias: snapshot its service list.
                    portAliasName = kArr0[k0];

                    serviceServersArray =
                        (ArrayList) _dynamicServiceServers[portAliasName];
                    // The list is copied as well so the inner loop also resumes by index.
                    safeValues0 = new Type[(serviceServersArray.Count)];
                    serviceServersArray.CopyTo(safeValues0);
                    serviceIterator0 = safeValues0;
                    serviceIterator1 = 0;
                }

                // Position 2 means the resume came after ClosePort, so the release loop for this
                // alias is already done.
                if (position != 2)
                {
                    for (; (serviceIterator1 < serviceIterator0.Length);
                         serviceIterator1++)
                    {
                        if (position == 0)
                        {
                            serviceServer = serviceIterator0[serviceIterator1];
                            // Each recorded Type is released on the port id stored for its alias.
                            ApplicationServer.ReleaseServiceRequest(context.RequestIdentifier,
                                                                    (int)
                                                                    _dynamicServicesPortIds
                                                                        [portAliasName],
                                                                    ModuleName, portAliasName,
                                                                    serviceServer);
                            // Yield for child sequence or response
                            context.Yield();

                            // Suspend until the response arrives
                            if (context.WaitForResponse(1))
                            {
                                // Breaks the inner loop with both indices unchanged; the outer
                                // break follows below.
                                suspended = true;
                                break;
                            }
                            context.BreakAfterYield = true;
                        }

                        // Cleared after a resume so the next service sends a fresh request.
                        position = 0;

                        // Evaluate sequence result from child sequence
                        if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();

                        // A failed release or an unexpected response type fails the assertion
                        // instead of being skipped.
                        DbC.Assert(this, (context.ExecutionResult.IsSuccessful()),
                                   "ReleaseServiceRequest failed",null);
                        DbC.Assert(this,
                                   (context.ExecutionResult.Result is
                                    ReleaseServiceResponse), "Wrong response type",null);
                    }

                    // Passes the inner suspension on to the outer loop.
                    if (suspended)
                        break;

                    // The port closes only after all its services are released; an alias with an
                    // empty list comes straight here.
                    ApplicationServer.ClosePortRequest(context.RequestIdentifier,
                                                       (int)
                                                       _dynamicServicesPortIds[portAliasName]);

                    // Yield for child sequence or response
                    context.Yield();

                    // Suspend until the response arrives
                    if (context.WaitForResponse(2))
                    {
                        // Suspends with k0 on this alias; the resume at position 2 evaluates the
                        // close answer.
                        suspended = true;
                        break;
                    }
                    context.BreakAfterYield = true;
                }

                // Cleared so the next alias starts fresh.
                position = 0;

                // Evaluate sequence result from child sequence
                if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();

                // Each ClosePort must succeed with a ClosePortResponse.
                DbC.Assert(this, (context.ExecutionResult.IsSuccessful()), "ClosePortRequest failed",null);
                DbC.Assert(this,
                           (context.ExecutionResult.Result is ClosePortResponse),
                           "Wrong response type",null);
            }

            // Suspended mid-loop: save all locals for the next entry.
            if (suspended)
            {
                context.PushObject(keys0);
                context.PushObject(portAliasName);
                context.PushObject(serviceServersArray);
                context.PushObject(safeValues0);
                context.PushObject(serviceServer);
                context.PushObject(kArr0);
                context.PushObject(k0);
                context.PushObject(serviceIterator0);
                context.PushObject(serviceIterator1);
                return;
            }

            // Clearing both tables lets the Dispose assertion pass and makes another release
            // require a new GetDynamicServices first.
            _dynamicServiceServers = null;
            _dynamicServicesPortIds = null;

            // Set the sequence status
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        }

        [SequenceImplementationFound]
        private void
            Sequence_ReleaseDynamicServices_Proxy_9B43D712(SequenceContext
                                                               context)
        {
            var args = context.SequenceParameters;

            // No parameters to pass; the args read is not used.
            Sequence_ReleaseDynamicServices_Impl_9B43D712(context);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void
            Sequence_ReleaseDynamicServices(SequenceContext
                                                context)
        {
            var sequenceFunction =
                new SequenceFunction(Sequence_ReleaseDynamicServices_Proxy_9B43D712);

            if (context == null) context = new SequenceContext();

            if (context.IsDisposed())
                throw new ObjectDisposedException("SequenceContext",
                                                  "Sequence execution is already finished and SequenceContext object " +
                                                  "is disposed. Re-create the SequenceContext object or set it to " +
                                                  "null to start sequence again.");

            context.ContextInformation.SequenceFunction = sequenceFunction;
            // Starts with an empty parameter array.
            CoRoutine.ExecuteSequence(context, new object[0]);
        }

        #endregion

        #endregion Sequences

        #region Logging

        /// <summary>
        /// Adds no extra context to log output.
        /// </summary>
        public string ContextInfo()
        {
            return null;
        }

        /// <summary>
        /// The instance name reported is the sequence domain, which equals the port instance name.
        /// </summary>
        public string InstanceName()
        {
            return SequenceDomain;
        }
        #endregion
    }
}

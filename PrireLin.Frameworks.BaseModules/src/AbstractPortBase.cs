/*
 * Implements the shared base for ports that a module builder wires up in two stages.
 * PortInitializeInternals stores the dataset, resource manager, configuration and names, then runs
 * InitializeInternal and Initialize. PortInitializeRequest later stores the application server and
 * connect client, runs InitializeServicesInternal and InitializeServicesRequest, and the subclass
 * answers through InitializeServicesResponse using the saved request id. Resumable coroutine
 * sequences, each made of a starter, a proxy that unpacks parameters and an implementation that
 * resumes by ExecutionPosition, wait for sequence domains to drain, synchronize through the
 * application server, and open or release dynamic services. Dispose checks that the port's domain
 * has no running sequences and that every dynamic service was released.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Attributes;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.AsynchronousExecution.Implementation;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Infrastructure.Localization;
using BrinoLin.Infrastructure.Logging;
using BrinoLin.Services.AbstractService;
using BrinoLin.Services.Infrastructure.ApplicationService;
using BrinoLin.Services.Infrastructure.Base.ServiceProvider;
using PrireLin.Infrastructure.Helper;
using PrireLin.Services.Infrastructure.ModuleTimerService;
using PrireLin.Services.Implementation.Infrastructure.ModuleTimerService;
using ClientData = BrinoLin.Services.Implementation.Clients.Infrastructure.Base.ServiceProviderClientData;

namespace PrireLin.Frameworks.BaseModules
{
	/// <summary>
	/// Provides basic functionality which each CoDIA port must have.
	/// </summary>
	public abstract class AbstractPortBase : IPortConnectServer, IDisposable, IInstanceInfo
	{
		#region Object Life Management

		/// <summary>
		/// The check tests the runtime type, so any concrete port passes only if it derives from
		/// DeviceModelDynamicPortBase or DeviceModelStaticMainPortBase somewhere in its chain.
		/// </summary>
		protected internal AbstractPortBase()
		{
			DbC.Require(this, this is DeviceModelDynamicPortBase || this is DeviceModelStaticMainPortBase, "You must not use AbstractPort as base class - use DynamicPort or MainPortBase");
		}

		/// <summary>
		/// This method is called when the user switches to a new configuration or the CoDIA
		/// system is shutting down.
		/// It must not call the application server.
		/// </summary>
		public abstract void OnPersistenceSet();

		public void Dispose()
		{
			// Public entry of the dispose pattern; the real work is in Dispose(bool), and
			// finalization is suppressed afterwards.
			Dispose(true);
			GC.SuppressFinalize(this);
		}
		
		protected virtual void Dispose(bool disposing)
		{
			// Only the disposing path does anything, so a call with false leaves the port
			// untouched.
			if (disposing)
			{
				// Guards against repeated Dispose calls; the second and later calls do nothing.
				if (!IsDisposed)
				{
					Log.Debug(this, "Dispose");
					// SequenceDomain is the port instance name, so every sequence started in that
					// domain must have ended first; Sequence_WaitSequenceDomainEmpty can be used
					// during deactivation to reach that state.
					DbC.Assert(this, CoRoutine.SequenceDomains.GetSequencesCount(SequenceDomain) == 0, "DAM disposed although there were running CoRoutines - you did not implement the port deactivation correctly. Running sequences: " + string.Join(", ", CoRoutine.SequenceDomains.GetSequenceNames(SequenceDomain)));
					// An entry stays in _dynamicServiceServers from Sequence_GetDynamicServices
					// until Sequence_ReleaseDynamicServices closes its port, so every alias must
					// go through the release sequence before disposal.
					DbC.Assert(this, _dynamicServiceServers.Count == 0, "Dynamic services were not released before shutdown");

					// Only the dataset reference is cleared; the other fields stay set, but their
					// protected accessors check _disposed and refuse access after this point.
					_moduleDataset = null;
					_disposed = true;
				}
			}
		}
		
		public bool IsDisposed { get { return _disposed; } }
		
		/// <summary>
		/// Protected rather than private, so subclasses can read it directly; IsDisposed and every
		/// guarded accessor depend on it.
		/// </summary>
		protected bool _disposed;

		#endregion // Object Life Management

		#region Initialization

		protected abstract void Initialize();

		/// <summary>
		/// Holds null when the dataset handed to PortInitializeInternals is not a
		/// DataObjectContainerDatasetBase, because it is stored with an as cast.
		/// </summary>
		protected DataObjectContainerDatasetBase ModuleDataset
		{
			get
			{
				DbC.RequireNotDisposed(this, _disposed);
				return _moduleDataset;
			}
		}
		
		protected internal abstract void InitializeInternal();

		protected internal  abstract void InitializeServicesInternal(RequiredServices requiredServices);
		
		/// <summary>
		/// Null until PortInitializeRequest has run; CreateTimer and every sequence that sends
		/// requests read the server through this accessor.
		/// </summary>
		internal IApplicationServer ApplicationServer
		{
			get
			{
				DbC.RequireNotDisposed(this, _disposed);
				return _applicationServer;
			}
		}
		
		/// <summary>
		/// Unlike the guarded accessors, the two names stay readable after Dispose; both are null
		/// before PortInitializeInternals.
		/// </summary>
		public string ModuleName { get { return _moduleName; } }
		
		public string PortInstanceName { get { return _portInstanceName; } }
		
		/// <summary>
		/// The instance name doubles as the coroutine domain, so two ports with the same instance
		/// name would share a domain and its sequence count.
		/// </summary>
		protected string SequenceDomain { get { return PortInstanceName; } }
		
		/// <summary>
		/// For an instance named "Pump1" this yields "Pump1-shutdown";
		/// Sequence_SynchronizeToCoDIAThread accepts either domain.
		/// </summary>
		protected string SequenceDomainShutdown { get { return PortInstanceName + "-shutdown"; } }


		protected IResourceManager ResourceManager
		{
			get
			{
				DbC.RequireNotDisposed(this, _disposed);
				return _resourceManager; 
			}
		}
		
		protected IDictionary ModuleConfig
		{
			get
			{
				DbC.RequireNotDisposed(this, _disposed);
				return _moduleConfig;
			}
		}

		/// <summary>
		/// A missing key and a non-string value both end up as null through the as cast, and the
		/// assertion reports both in the same way.
		/// </summary>
		protected string GetConfigAttribute(string name)
		{
			var result = ModuleConfig[name] as string;
			DbC.Assert(this, result != null, string.Format("Attribute {0} is not a string or not in config file", name));
			return result;
		}
		
		/// <summary>
		/// A key that is present always goes through the strict getter, so a present but non-string
		/// value is asserted on, not replaced by the default.
		/// </summary>
		protected string GetOptionalConfigAttribute(string name, string defaultValue)
		{
			if (ModuleConfig.Contains(name))
			{
				return GetConfigAttribute(name);
			}
			else
			{
				return defaultValue;
			}
		}
		
		protected LocalizedString GetLocalizedConfigAttribute(string name)
		{
			var result = ModuleConfig[name] as LocalizedString;
			DbC.Assert(this, result != null, string.Format("Attribute {0} is not LocalizedString or not in config file", name));
			return result;
		}
		
		protected LocalizedString GetOptionalLocalizedConfigAttribute(string name, LocalizedString defaultValue)
		{
			if (ModuleConfig.Contains(name))
			{
				return GetLocalizedConfigAttribute(name);
			}
			else
			{
				return defaultValue;
			}
		}

		/// <summary>
		/// Convert with the invariant culture turns "True" or "false" into a bool, while a text
		/// such as "yes" gives a FormatException; a null value converts to false.
		/// </summary>
		protected bool GetBooleanConfigAttribute(string name)
		{
			return Convert.ToBoolean(ModuleConfig[name], CultureInfo.InvariantCulture);
		}
		
		protected bool GetOptionalBooleanConfigAttribute(string name, bool defaultValue)
		{
			if (ModuleConfig.Contains(name))
			{
				return GetBooleanConfigAttribute(name);
			}
			else
			{
				return defaultValue;
			}
		}
		
		/// <summary>
		/// A text such as "42" becomes 42, "4.2" gives a FormatException, and a number outside the
		/// Int32 range gives an OverflowException.
		/// </summary>
		protected int GetInt32ConfigAttribute(string name)
		{
			return Convert.ToInt32(ModuleConfig[name], CultureInfo.InvariantCulture);
		}
		
		protected int GetOptionalInt32ConfigAttribute(string name, int defaultValue)
		{
			if (ModuleConfig.Contains(name))
			{
				return GetInt32ConfigAttribute(name);
			}
			else
			{
				return defaultValue;
			}
		}
		
		/// <summary>
		/// Negative texts such as "-1" are outside the UInt32 range and give an OverflowException
		/// instead of wrapping around.
		/// </summary>
		protected uint GetUInt32ConfigAttribute(string name)
		{
			return Convert.ToUInt32(ModuleConfig[name], CultureInfo.InvariantCulture);
		}
		
		protected uint GetOptionalUInt32ConfigAttribute(string name, uint defaultValue)
		{
			if (ModuleConfig.Contains(name))
			{
				return GetUInt32ConfigAttribute(name);
			}
			else
			{
				return defaultValue;
			}
		}
				
		/// <summary>
		/// The invariant culture makes "1.5" parse as one and a half whatever the machine's
		/// regional settings are.
		/// </summary>
		protected double GetDoubleConfigAttribute(string name)
		{
			return Convert.ToDouble(ModuleConfig[name], CultureInfo.InvariantCulture);
		}
		
		protected double GetOptionalDoubleConfigAttribute(string name, double defaultValue)
		{
			if (ModuleConfig.Contains(name))
			{
				return GetDoubleConfigAttribute(name);
			}
			else
			{
				return defaultValue;
			}
		}

		/// <summary>
		/// Virtual so a subclass can supply its own default; the base version pairs the timer with
		/// a new ModuleTimerClient.
		/// </summary>
		protected virtual IModuleTimerServer CreateTimer()
		{
			return CreateTimer(new ModuleTimerClient());
		}

		protected IModuleTimerServer CreateTimer(IModuleTimerClient client)
		{
			// ApplicationServer is only set by PortInitializeRequest, so calling this from
			// Initialize, which runs during PortInitializeInternals, does not pass the check.
			DbC.Require(this, ApplicationServer != null, "You can only call this in InitializeServices or later");
			// The timer is given this port's sequence domain, module name and the application
			// server.
			return new ModuleTimerServer(SequenceDomain, ModuleName, client, ApplicationServer);
		}
		
		#endregion // Initialization

		#region IPortConnectServer
		
		/// <summary>
		/// First stage: nothing here touches the application server, which arrives later through
		/// PortInitializeRequest.
		/// </summary>
		void IPortConnectServer.PortInitializeInternals(IStatemachineContribution statemachineContribution, IModuleDataset moduleDataset, object staticMainPort, Control control, IResourceManager resourceManager, IDictionary moduleConfig, string moduleName, string portInstanceName)
		{
			DbC.RequireNotDisposed(this, _disposed);
			// Only ports without a Control are accepted, so control must be passed as null.
			DbC.Require(this, control == null, "Control ports are not supported");
			DbC.RequireParameterNotNull(this, statemachineContribution);
			DbC.RequireParameterNotNull(this, resourceManager);

			Log.Debug(this, "PortInitializeInternals");
			
			_statemachineContribution = statemachineContribution;
			// Both as casts leave the fields null without any error when the passed objects have
			// another type.
			_moduleDataset = moduleDataset as DataObjectContainerDatasetBase;
			_mainPort = staticMainPort as IDeviceModelStaticMainPort;
			_moduleName = moduleName;
			_portInstanceName = portInstanceName;
			_resourceManager = resourceManager;
			_moduleConfig = moduleConfig;
			
			// Both hooks run after every field above is stored, so overrides can already use
			// ModuleConfig, ResourceManager and the names; InitializeInternal always runs before
			// Initialize.
			InitializeInternal();
			Initialize();
		}
		
		/// <summary>
		/// Set in PortInitializeRequest and used by InitializeServicesResponse to report the result
		/// back.
		/// </summary>
		internal IPortConnectClient _portConnectClient;
		
		/// <summary>
		/// Second stage: hands over the server, the connect client and the services this port asked
		/// for.
		/// </summary>
		void IPortConnectServer.PortInitializeRequest(int requestId, RequiredServices requiredServices, IApplicationServer applicationServer, IPortConnectClient portConnectClient)
		{
			DbC.RequireNotDisposed(this, _disposed);
			DbC.RequireParameterNotNull(this, requiredServices);
			DbC.RequireParameterNotNull(this, applicationServer);
			DbC.RequireParameterNotNull(this, portConnectClient);

			Log.Debug(this, "PortInitializeRequest");
			
			
			_portConnectClient = portConnectClient;
			_applicationServer = applicationServer;
			
			// The internal hook runs before the request id is stored and before the subclass hook,
			// so it can set up services first.
			InitializeServicesInternal(requiredServices);
			
			// The id is stored before InitializeServicesRequest, so the subclass can answer at
			// once inside that call or later from a sequence; only one pending id is held, and a
			// later request replaces it.
			_initializeServicesResponseRequestId = requestId;
			InitializeServicesRequest(requiredServices);
		}
		
		private IApplicationServer _applicationServer;

		/// <summary>
		/// You must initialize all services passed in here and call PortInitializeResponse.
		/// </summary>
		/// <param name="requiredServices"></param>
		protected abstract void InitializeServicesRequest(RequiredServices requiredServices);
		
		/// <summary>
		/// Port ids of the ports that provide the dynamic services required by our port.
		/// </summary>
		readonly Dictionary<string, int> _dynamicServicesPortIds = new Dictionary<string, int>();

		/// <summary>
		/// Initializes a structure that refers servicetypes to ImplementsServicesList.
		/// It is required, that when the port is deactivated every service is unregistered again.
		/// This structure is used to keep track of all access to dynamic services.
		/// </summary>
		readonly Dictionary<string, List<Type>> _dynamicServiceServers = new Dictionary<string, List<Type>>();

		DataObjectContainerDatasetBase _moduleDataset;
		IResourceManager _resourceManager;
		/// <summary>
		/// Null when the static main port passed at initialization does not implement
		/// IDeviceModelStaticMainPort.
		/// </summary>
		internal IDeviceModelStaticMainPort _mainPort;
		string _moduleName;
		string _portInstanceName;
		/// <summary>
		/// Stays zero until the first PortInitializeRequest stores the id to echo back.
		/// </summary>
		int _initializeServicesResponseRequestId = 0;

		IDictionary _moduleConfig;

		internal IStatemachineContribution _statemachineContribution;

		/// <summary>
		/// Always reports Success for the stored request id; a subclass with nothing to initialize
		/// still has to call this to complete the second stage.
		/// </summary>
		protected void InitializeServicesResponse()
		{
			_portConnectClient.PortInitializeResponse(_initializeServicesResponseRequestId, CoDIAException.Success);
		}

		#endregion // IPortConnectServer

		#region IServiceProvider
		
		/// <summary>
		/// The default rejects every alias. Sequence_GetDynamicServices calls this for each dynamic
		/// service it requests, so a port that declares DynamicRequiredServiceAttribute must
		/// override it.
		/// </summary>
		public virtual IAbstractClient GetServiceClient(string portAliasName, Type requestedService)
		{
			DbC.RequireNotDisposed(this, _disposed);
			DbC.Fail(this, "Unknown service: " + requestedService + " (for port alias: " + portAliasName + ")");
			return null;
		}
		
		/// <summary>
		/// The default offers no services at all; a port that provides services overrides this and
		/// returns a server for each type it knows.
		/// </summary>
		public virtual IAbstractServer GetService(Type serviceName, IAbstractClient client)
		{
			DbC.Fail(this, "Unknown service requested: " + serviceName);
			return null;
		}

		#endregion // IServiceProvider

		#region IPortConnectServer
		
		/// <summary>
		/// Stored for the module builder's own use; nothing in this class reads it.
		/// </summary>
		object IPortConnectServer.ModuleBuilderBlackBox { get; set; }
		
		#endregion
		
		#region Useful sequences
		
		/// <summary>
		/// Every starter follows the same steps: a null context is replaced by a new one, a
		/// disposed context is refused, and the proxy is registered before
		/// CoRoutine.ExecuteSequence receives the parameters.
		/// </summary>
		protected void Sequence_WaitSequenceDomainEmpty(SequenceContext context, string sequenceDomain)
		{
			if ((context == null)) {
				context = new SequenceContext();
			}
			if (context.IsDisposed()) {
				throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
			}
			context.ContextInformation.SequenceFunction = new SequenceFunction(this.Sequence_WaitSequenceDomainEmpty_Proxy_236809CE);
			CoRoutine.ExecuteSequence(context, sequenceDomain);
		}
		
		/// <summary>
		/// Unpacks the single parameter, the domain to watch, from the context's parameter array.
		/// </summary>
		[SequenceImplementationFoundAttribute()]
		private void Sequence_WaitSequenceDomainEmpty_Proxy_236809CE(SequenceContext context)
		{
			object[] parameters = context.SequenceParameters;
			this.Sequence_WaitSequenceDomainEmpty_Impl_236809CE(context, ((string)(parameters[0])));
		}
		
		/// <summary>
		/// Resumes according to ExecutionPosition: 0 is the first entry and 1 is the entry after
		/// the child waiter has answered; any higher value is refused. If the domain is empty at
		/// the start, the sequence ends at once without starting a child.
		/// </summary>
		private void Sequence_WaitSequenceDomainEmpty_Impl_236809CE(SequenceContext context, string sequenceDomain)
		{
			WaitSequenceDomainEmpty domainWaiter = null;
			if ((context.ExecutionPosition < 0)) {
				throw new ExecutionNotStartedException();
			}
			context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
			if ((context.ExecutionPosition != 0)) {
				// This pops the waiter pushed just before the suspension below, keeping the
				// context's object stack balanced.
				domainWaiter = ((WaitSequenceDomainEmpty)(context.PopObject()));
			}
			if ((context.ExecutionPosition != 1)) {
				if ((context.ExecutionPosition > 1)) {
					throw new ExecutionFinishedException();
				}
				if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) {
					System.Diagnostics.Debugger.Break();
				}
				if ((CoRoutine.SequenceDomains.GetSequencesCount(sequenceDomain) == 0)) {
					Log.Info(this, "No running CoRoutines.");
					CoDIAThreadHelper.AssertInCoDIAThread();
					context.ExecutionState = SequenceContext.SequenceExecutionState.Ended;
					return;
				}
				Log.Info(this, "Waiting for sequences in domain " + sequenceDomain + " to terminate");
				domainWaiter = new WaitSequenceDomainEmpty(sequenceDomain);
				domainWaiter.Sequence_WaitUntilDomainEmpty(context.NewChild());
				context.Yield();
				// When a response is still outstanding, the sequence suspends: the waiter and the
				// parameter are saved so that the next entry at position 1 can restore them.
				if (context.WaitForResponse(1)) {
					context.PushObject(domainWaiter);
					context.SequenceParameters[0] = sequenceDomain;
					return;
				}
				context.BreakAfterYield = true;
			}
			if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) {
				System.Diagnostics.Debugger.Break();
			}
			CoDIAThreadHelper.AssertInCoDIAThread();
			context.ExecutionState = SequenceContext.SequenceExecutionState.Ended;
		}
			
		/// <summary>
		/// Unlike the plain variant, this one always ends with a synchronization step, even when
		/// the domain is already empty.
		/// </summary>
		protected void Sequence_WaitSequenceDomainEmptySynchronized(SequenceContext context, string sequenceDomain)
		{
			if ((context == null)) {
				context = new SequenceContext();
			}
			if (context.IsDisposed()) {
				throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
			}
			context.ContextInformation.SequenceFunction = new SequenceFunction(this.Sequence_WaitSequenceDomainEmptySynchronized_Proxy_BA8D09A4);
			CoRoutine.ExecuteSequence(context, sequenceDomain);
		}
		
		[SequenceImplementationFoundAttribute(SequenceSynchronizationType.DoubleSynchronized)]
		private void Sequence_WaitSequenceDomainEmptySynchronized_Proxy_BA8D09A4(SequenceContext context)
		{
			object[] parameters = context.SequenceParameters;
			this.Sequence_WaitSequenceDomainEmptySynchronized_Impl_BA8D09A4(context, ((string)(parameters[0])));
		}
		
		/// <summary>
		/// Positions: 0 on first entry, 1 after the domain waiter answers, 2 after the
		/// synchronization answers. Example with an empty domain: position 0 logs, skips the
		/// waiter, starts the synchronization and suspends; the next entry at position 2 pops a
		/// null waiter and ends.
		/// </summary>
		private void Sequence_WaitSequenceDomainEmptySynchronized_Impl_BA8D09A4(SequenceContext context, string sequenceDomain)
		{
			WaitSequenceDomainEmpty domainWaiter = null;
			if ((context.ExecutionPosition < 0)) {
				throw new ExecutionNotStartedException();
			}
			context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
			if ((context.ExecutionPosition != 0)) {
				domainWaiter = ((WaitSequenceDomainEmpty)(context.PopObject()));
			}
			if ((context.ExecutionPosition > 2)) {
				throw new ExecutionFinishedException();
			}
			// The synchronization is still due when entering at position 0 or 1, and already done
			// at position 2.
			bool synchronizationPending = context.ExecutionPosition != 2;
			if ((context.ExecutionPosition == 0)) {
				if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) {
					System.Diagnostics.Debugger.Break();
				}
				if ((CoRoutine.SequenceDomains.GetSequencesCount(sequenceDomain) == 0)) {
					Log.Info(this, "No running CoRoutines.");
				}
				else {
					Log.Info(this, "Waiting for sequences in domain " + sequenceDomain + " to terminate");
					domainWaiter = new WaitSequenceDomainEmpty(sequenceDomain);
					domainWaiter.Sequence_WaitUntilDomainEmptySynchronized(context.NewChild());
					context.Yield();
					if (context.WaitForResponse(1)) {
						context.PushObject(domainWaiter);
						context.SequenceParameters[0] = sequenceDomain;
						return;
					}
					context.BreakAfterYield = true;
					if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) {
						System.Diagnostics.Debugger.Break();
					}
				}
			}
			else if ((context.ExecutionPosition == 1)) {
				if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) {
					System.Diagnostics.Debugger.Break();
				}
			}
			if (synchronizationPending) {
				Sequence_SynchronizeToCoDIAThread(context.NewChild());
				context.Yield();
				if (context.WaitForResponse(2)) {
					// The waiter is pushed even when it is null, so that the pop at the top of the
					// next entry always finds an object.
					context.PushObject(domainWaiter);
					context.SequenceParameters[0] = sequenceDomain;
					return;
				}
				context.BreakAfterYield = true;
			}
			if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) {
				System.Diagnostics.Debugger.Break();
			}
			context.ExecutionState = SequenceContext.SequenceExecutionState.Ended;
		}

		/// <summary>
		/// Takes no domain argument, so the sequence runs wherever the context's domain points; the
		/// requirement below restricts that domain to the port's own domains.
		/// </summary>
		public void Sequence_SynchronizeToCoDIAThread(SequenceContext context)
		{
			if ((context == null)) {
				context = new SequenceContext();
			}
			if (context.IsDisposed()) {
				throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
			}
			context.ContextInformation.SequenceFunction = new SequenceFunction(this.Sequence_SynchronizeToCoDIAThread_Proxy_85DF2D21);
			CoRoutine.ExecuteSequence(context);
		}
		
		[SequenceImplementationFoundAttribute(SequenceSynchronizationType.DoubleSynchronized)]
		private void Sequence_SynchronizeToCoDIAThread_Proxy_85DF2D21(SequenceContext context)
		{
			this.Sequence_SynchronizeToCoDIAThread_Impl_85DF2D21(context);
		}
		
		private void Sequence_SynchronizeToCoDIAThread_Impl_85DF2D21(SequenceContext context)
		{
			if ((context.ExecutionPosition < 0)) {
				throw new ExecutionNotStartedException();
			}
			context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
			if ((context.ExecutionPosition != 1)) {
				if ((context.ExecutionPosition > 1)) {
					throw new ExecutionFinishedException();
				}
				if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) {
					System.Diagnostics.Debugger.Break();
				}
				// A context in any other domain does not pass this check, so the sequence has to
				// be started within the port's normal or shutdown domain.
				DbC.Require(this, (
								context.ContextInformation.SequenceDomainName == SequenceDomain 
								|| context.ContextInformation.SequenceDomainName == SequenceDomainShutdown),
								"You must start this CoRoutine in the sequence domain of the DAM");
				// The request carries the context's request identifier; the response resumes the
				// sequence at position 1, which records Success as its result.
				ApplicationServer.SynchronizeRequest(context.RequestIdentifier, ModuleName);
				context.Yield();
				if (context.WaitForResponse(1)) {
					return;
				}
				context.BreakAfterYield = true;
			}
			if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) {
				System.Diagnostics.Debugger.Break();
			}
			context.SetSequenceResult(CoDIAException.Success);
			context.ExecutionState = SequenceContext.SequenceExecutionState.Ended;
		}
		
		/// <summary>
		/// Opens ports and requests services only for the declared dynamic services whose alias is
		/// in portAliases; on completion the context result is Success together with a
		/// RequiredServices holding the services obtained.
		/// </summary>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		protected void Sequence_GetDynamicServices(SequenceContext context, IList portAliases)
		{
			if ((context == null)) {
				context = new SequenceContext();
			}
			if (context.IsDisposed()) {
				throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
			}
			context.ContextInformation.SequenceFunction = new SequenceFunction(this.Sequence_GetDynamicServices_Proxy_4BD358A3);
			CoRoutine.ExecuteSequence(context, portAliases);
		}
		
		[SequenceImplementationFoundAttribute()]
		private void Sequence_GetDynamicServices_Proxy_4BD358A3(SequenceContext context)
		{
			object[] parameters = context.SequenceParameters;
			this.Sequence_GetDynamicServices_Impl_4BD358A3(context, ((IList)(parameters[0])));
		}
		
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		private void Sequence_GetDynamicServices_Impl_4BD358A3(SequenceContext context, IList portAliases)
		{
			DynamicRequiredServiceAttribute[] dynamicServices = null;
			RequiredServices requiredServices = null;
			DynamicRequiredServiceAttribute dynamicService = null;
			ClientData.OpenPortResponse openPortResponse = null;
			ClientData.GetServiceResponse getServiceResponse = null;
			int serviceIndex = 0;
			bool suspended = false;
			if ((context.ExecutionPosition < 0)) {
				throw new ExecutionNotStartedException();
			}
			context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
			if ((context.ExecutionPosition != 0)) {
				serviceIndex = ((int)(context.PopObject()));
				getServiceResponse = ((ClientData.GetServiceResponse)(context.PopObject()));
				openPortResponse = ((ClientData.OpenPortResponse)(context.PopObject()));
				dynamicService = ((DynamicRequiredServiceAttribute)(context.PopObject()));
				requiredServices = ((RequiredServices)(context.PopObject()));
				dynamicServices = ((DynamicRequiredServiceAttribute[])(context.PopObject()));
			}
			if ((context.ExecutionPosition > 2)) {
				throw new ExecutionFinishedException();
			}
			// The local copy lets the first pass of the loop jump straight to the step that was
			// waiting; after that step it is reset to 0, so later services start from the top.
			int resumePosition = context.ExecutionPosition;
			if ((resumePosition == 0)) {
				if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) {
					System.Diagnostics.Debugger.Break();
				}
				// Inheritance is switched off, so only attributes declared directly on the
				// concrete port class count.
				dynamicServices = GetType().GetCustomAttributes(typeof(DynamicRequiredServiceAttribute), false) as DynamicRequiredServiceAttribute[];
				DbC.Require(this, dynamicServices.Length != 0, "It makes only sense to call this function if your port actually requires dynamic services (DynamicRequiredServiceAttribute)");
				requiredServices = new RequiredServices(dynamicServices.Length, null, null, null);
				serviceIndex = 0;
			}
			while (serviceIndex < dynamicServices.Length) {
				if ((resumePosition == 0)) {
					dynamicService = dynamicServices[serviceIndex];
					// Declared services whose alias is not in the list are skipped without any
					// request.
					if (!(portAliases.Contains(dynamicService.PortAliasName))) {
						serviceIndex++;
						continue;
					}
					// A port is opened only once per alias. Example: two attributes with alias
					// "Sensor" open one port, and the second service reuses the stored port id and
					// goes straight to GetServiceRequest.
					if (!_dynamicServicesPortIds.ContainsKey(dynamicService.PortAliasName)) {
						ApplicationServer.OpenPortRequest(context.RequestIdentifier, ModuleName, dynamicService.PortAliasName);
						context.Yield();
						if (context.WaitForResponse(1)) {
							suspended = true;
							break;
						}
						context.BreakAfterYield = true;
						resumePosition = 1;
					}
				}
				if ((resumePosition == 1)) {
					if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) {
						System.Diagnostics.Debugger.Break();
					}
					DbC.AssertResponseType(this, context, typeof(ClientData.OpenPortResponse));
					openPortResponse = context.ExecutionResult.Result as ClientData.OpenPortResponse;
					resumePosition = 0;
					// A failed open skips the service and records nothing, so the release sequence
					// never tries to close that port.
					if (!(openPortResponse.IsSuccessful())) {
						serviceIndex++;
						continue;
					}
					_dynamicServicesPortIds[dynamicService.PortAliasName] = openPortResponse.PortId;
					// A newly opened alias starts with an empty list of service types; the port is
					// recorded even if every service request on it fails later.
					_dynamicServiceServers[dynamicService.PortAliasName] = new List<Type>();
				}
				if ((resumePosition != 2)) {
					ApplicationServer.GetServiceRequest(context.RequestIdentifier, _dynamicServicesPortIds[dynamicService.PortAliasName], ModuleName, dynamicService.PortAliasName, dynamicService.RequiredService, GetServiceClient(dynamicService.PortAliasName, dynamicService.RequiredService));
					context.Yield();
					if (context.WaitForResponse(2)) {
						suspended = true;
						break;
					}
					context.BreakAfterYield = true;
				}
				resumePosition = 0;
				if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) {
					System.Diagnostics.Debugger.Break();
				}
				DbC.AssertResponseType(this, context, typeof(ClientData.GetServiceResponse));
				getServiceResponse = context.ExecutionResult.Result as ClientData.GetServiceResponse;
				// Only successful services enter the release list and the result; failures are
				// dropped without an error, and the sequence still ends with Success.
				if (getServiceResponse.IsSuccessful()) {
					_dynamicServiceServers[dynamicService.PortAliasName].Add(dynamicService.RequiredService);
					requiredServices.AddService(dynamicService.PortAliasName, dynamicService.RequiredService, getServiceResponse.ServiceServer, false);
				}
				serviceIndex++;
			}
			// On suspension the loop state is pushed in the reverse order of the pops above, and
			// the alias list is put back as the parameter for the next entry.
			if (suspended) {
				context.PushObject(dynamicServices);
				context.PushObject(requiredServices);
				context.PushObject(dynamicService);
				context.PushObject(openPortResponse);
				context.PushObject(getServiceResponse);
				context.PushObject(serviceIndex);
				context.SequenceParameters[0] = portAliases;
				return;
			}
			context.SetSequenceResult(CoDIAException.Success, requiredServices);
			context.ExecutionState = SequenceContext.SequenceExecutionState.Ended;
		}
		
		/// <summary>
		/// Undoes Sequence_GetDynamicServices for the given aliases: it releases each recorded
		/// service type, closes the port, and then removes the alias from both dictionaries.
		/// </summary>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		protected void Sequence_ReleaseDynamicServices(SequenceContext context, IList<string> portAliases)
		{
			if ((context == null)) {
				context = new SequenceContext();
			}
			if (context.IsDisposed()) {
				throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
			}
			context.ContextInformation.SequenceFunction = new SequenceFunction(this.Sequence_ReleaseDynamicServices_Proxy_E974AD1E);
			CoRoutine.ExecuteSequence(context, portAliases);
		}
		
		[SequenceImplementationFoundAttribute()]
		private void Sequence_ReleaseDynamicServices_Proxy_E974AD1E(SequenceContext context)
		{
			object[] parameters = context.SequenceParameters;
			this.Sequence_ReleaseDynamicServices_Impl_E974AD1E(context, ((IList<string>)(parameters[0])));
		}
		
		/// <summary>
		/// Positions: 1 resumes after a ReleaseServiceResponse, 2 after a ClosePortResponse. The
		/// live enumerators are saved on suspension, so a resumed run continues with the same alias
		/// and service type.
		/// </summary>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		private void Sequence_ReleaseDynamicServices_Impl_E974AD1E(SequenceContext context, IList<string> portAliases)
		{
			IEnumerator<string> portAliasEnumerator = null;
			List<Type> serviceTypes = null;
			IEnumerator<Type> serviceTypeEnumerator = null;
			bool suspended = false;
			if ((context.ExecutionPosition < 0)) {
				throw new ExecutionNotStartedException();
			}
			context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
			if ((context.ExecutionPosition != 0)) {
				serviceTypeEnumerator = ((IEnumerator<Type>)(context.PopObject()));
				serviceTypes = ((List<Type>)(context.PopObject()));
				portAliasEnumerator = ((IEnumerator<string>)(context.PopObject()));
			}
			if ((context.ExecutionPosition > 2)) {
				throw new ExecutionFinishedException();
			}
			int resumePosition = context.ExecutionPosition;
			if ((resumePosition == 0)) {
				if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) {
					System.Diagnostics.Debugger.Break();
				}
				DbC.Require(this, _dynamicServiceServers != null, "You can only release dynamic services if you required them before");
				portAliasEnumerator = portAliases.GetEnumerator();
			}
			// While resuming, resumePosition is nonzero, so MoveNext is not called and Current
			// still points at the alias being worked on.
			while (resumePosition != 0 || portAliasEnumerator.MoveNext()) {
				if ((resumePosition == 0)) {
					// Aliases that were never opened, or were already released, are skipped.
					if (!(_dynamicServiceServers.TryGetValue(portAliasEnumerator.Current, out serviceTypes))) {
						continue;
					}
					serviceTypeEnumerator = serviceTypes.GetEnumerator();
				}
				if ((resumePosition != 2)) {
					// An alias whose list is empty, because all its service requests failed, skips
					// this loop and only has its port closed.
					while (resumePosition == 1 || serviceTypeEnumerator.MoveNext()) {
						if ((resumePosition != 1)) {
							ApplicationServer.ReleaseServiceRequest(context.RequestIdentifier, _dynamicServicesPortIds[portAliasEnumerator.Current], ModuleName, portAliasEnumerator.Current, serviceTypeEnumerator.Current);
							context.Yield();
							if (context.WaitForResponse(1)) {
								suspended = true;
								break;
							}
							context.BreakAfterYield = true;
						}
						resumePosition = 0;
						if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) {
							System.Diagnostics.Debugger.Break();
						}
						// Unlike the acquiring sequence, an unsuccessful response here is not
						// tolerated; the assertion checks both success and the response type.
						DbC.AssertResponseSuccess(this, context);
						DbC.AssertResponseType(this, context, typeof(ClientData.ReleaseServiceResponse));
					}
					if (suspended) {
						break;
					}
					ApplicationServer.ClosePortRequest(context.RequestIdentifier, _dynamicServicesPortIds[portAliasEnumerator.Current]);
					context.Yield();
					if (context.WaitForResponse(2)) {
						suspended = true;
						break;
					}
					context.BreakAfterYield = true;
				}
				resumePosition = 0;
				if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) {
					System.Diagnostics.Debugger.Break();
				}
				DbC.AssertResponseSuccess(this, context);
				DbC.AssertResponseType(this, context, typeof(ClientData.ClosePortResponse));
				// Removing the alias here is what leaves _dynamicServiceServers empty for the
				// check in Dispose.
				_dynamicServiceServers.Remove(portAliasEnumerator.Current);
				_dynamicServicesPortIds.Remove(portAliasEnumerator.Current);
			}
			if (suspended) {
				context.PushObject(portAliasEnumerator);
				context.PushObject(serviceTypes);
				context.PushObject(serviceTypeEnumerator);
				context.SequenceParameters[0] = portAliases;
				return;
			}
			context.ExecutionState = SequenceContext.SequenceExecutionState.Ended;
		}
		
		#endregion // Useful sequences

		#region IInstanceInfo
		
		/// <summary>
		/// Returns no extra context text for this instance.
		/// </summary>
		string IInstanceInfo.ContextInfo()
		{
			return null;
		}
		
		/// <summary>
		/// Reports the sequence domain, which is the port instance name.
		/// </summary>
		string IInstanceInfo.InstanceName()
		{
			return SequenceDomain;
		}

		#endregion
	}
}

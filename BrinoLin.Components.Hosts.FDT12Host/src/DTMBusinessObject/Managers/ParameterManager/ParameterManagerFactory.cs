using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine.Signals;
using static BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine.Signals.InternalSignals;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.FDTOutgoingCallAdapter;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Managers.Configuration;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Managers.ParameterManager.StateMachine;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Managers.ParameterManager.StateMachine.ActionLayer;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Module;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Types;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Types.Interfaces;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Services.AbstractService;
using BrinoLin.Services.Application.Communication.UploadDownloadService;
using BrinoLin.Services.Application.DataAccess.BaseSubscriptionService;
using BrinoLin.Services.Application.DataAccess.DataAccessService;
using BrinoLin.Services.Extension.Fdt.Application.DataAccess.FdtAdapterService;
using System;

namespace BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Managers.ParameterManager
{
	/// <summary>
	/// The <c>ParameterManagerFactory</c> implementation.
	/// </summary>
	///
	/// <version> $Revision: 10861 $ </version>
	///
	internal class ParameterManagerFactory : ManagerFactoryBase
	{
		#region CONSTANT, VARIABLE & PROPERTY ------------------------------------------------------
		/// <summary>
		/// Reference to a the parameter manager connector.
		/// </summary>
		private readonly ParameterManagerConnector _ParameterManagerConnector = null;

		/// <summary>
		/// Collection of provided service references.
		/// </summary>
		private readonly DataSynchronizationProvidedServiceCollection _DataSynchronizationProvidedServices = null;

		/// <summary>
		/// Reference to the state machine.
		/// </summary>
		private readonly ParameterManagerStateMachine _StateMachine = null;

		/// <summary>
		/// Reference to the action layer.
		/// </summary>
		private readonly ParameterManagerActionLayer _ActionLayer = null;

		/// <summary>
		/// Reference to the server identifier factory of the factory.
		/// </summary>
		private readonly RequestIdentifierFactory _ServerIdentifierFactory = null;

		/// <summary>
		/// Reference to the corresponding required service.
		/// </summary>
		private readonly DataAccessRequiredService _DataAccessRequiredService = null;

		/// <summary>
		/// Reference to the corresponding required service.
		/// </summary>
		private readonly BaseSubscriptionRequiredService _BaseSubscriptionRequiredService = null;

		/// <summary>
		/// Reference to the corresponding required service.
		/// </summary>
		private readonly UploadDownloadRequiredService _UploadDownloadRequiredService = null;

		/// <summary>
		/// Reference to the corresponding required service.
		/// </summary>
		private readonly FdtAdapterRequiredService _FdtAdapterRequiredService = null;

		/// <summary>
		/// Reference to the host runtime information.
		/// </summary>
		private readonly HostRuntimeInformation _HostRuntimeInformation = null;
		#endregion


		#region CONSTRUCTION/DESTRUCTION -----------------------------------------------------------

		/// <summary>
		/// Initializes a new instance of the <see cref="ParameterManagerFactory"/> class.
		/// </summary>
		/// <param name="managers">Reference to the factory providing all the other factories, e.g. to access other managers.</param>
		/// <param name="hostRuntimeInformation">Reference to the host runtime information.</param>
		/// <param name="fdtOutgoingCallAdapter">Reference to the FDT outgoing call adapter for delegating outgoing calls to the 
		/// chosen host.</param>
		public ParameterManagerFactory(DTMBusinessObjectFactory managers, HostRuntimeInformation hostRuntimeInformation, FdtOutgoingCallAdapterBase fdtOutgoingCallAdapter)
			: base(managers, hostRuntimeInformation, fdtOutgoingCallAdapter)
		{
			// Kept so every provided service created later in GetProvidedServer gets the same
			// runtime information.
			_HostRuntimeInformation = hostRuntimeInformation;

			// The connector must exist before the required services and the action layer, since
			// all of them are built around it.
			_ParameterManagerConnector = new ParameterManagerConnector();
			// The connector's lifecycle events are relayed as the factory's own events; the
			// handlers are removed again in Dispose.
			_ParameterManagerConnector.Deactivated += new ManagerConnectorBase.DeactivatedHandler(_ParameterManagerConnector_Deactivated);
			_ParameterManagerConnector.Released += new ManagerConnectorBase.ReleasedHandler(_ParameterManagerConnector_Released);

			_DataSynchronizationProvidedServices = new DataSynchronizationProvidedServiceCollection();

			_DataAccessRequiredService = new DataAccessRequiredService(_ParameterManagerConnector);
			// Only the subscription service also needs the host runtime information; the FDT
			// adapter service is not tied to the connector at all.
			_BaseSubscriptionRequiredService = new BaseSubscriptionRequiredService(_ParameterManagerConnector, hostRuntimeInformation);
			_UploadDownloadRequiredService = new UploadDownloadRequiredService(_ParameterManagerConnector);
			_FdtAdapterRequiredService = new FdtAdapterRequiredService();

            // The action layer receives the shared provided-service collection itself, so servers
            // added in InitializeProvidedServer are visible to it without further wiring.
            _ActionLayer = new ParameterManagerActionLayer(hostRuntimeInformation, 
                                                           base.FdtOutgoingCallAdapter, 
                                                           _ParameterManagerConnector,
														   _DataSynchronizationProvidedServices,
														   _DataAccessRequiredService, 
                                                           _UploadDownloadRequiredService,
                                                           _FdtAdapterRequiredService,
                                                           _BaseSubscriptionRequiredService);

            // Built after the action layer because the state machine drives it.
            _StateMachine = new ParameterManagerStateMachine(_ActionLayer, hostRuntimeInformation);

			// The three substates share the same action layer as the state machine, so all of them
			// act on one set of services and one dataset.
			_ParameterManagerConnector.SetStateMachine(_StateMachine, new IManagerStateMachine[] { new LockingState(_ParameterManagerConnector, _ActionLayer, hostRuntimeInformation),
																	  new DatasetState(_ActionLayer),
																	  new StorageState(_ActionLayer, hostRuntimeInformation) });

			// Server ids for provided services come from this factory, so they are unique only
			// within this manager.
			_ServerIdentifierFactory = new RequestIdentifierFactory();
		}

        /// <summary>
        /// Releases all managed and unmanaged resources held by this instance.
        /// </summary>
        /// <param name="disposing"><see langword="true"/> to release both
        /// managed and unmanaged resources; <see langword="false"/> to
        /// release only unmanaged resources.</param>
		protected override void Dispose(bool disposing)
		{
			// Every provided server must have gone through ReleaseProvidedServer before disposal;
			// a leftover entry means the shutdown sequence skipped a release.
			DbC.Assert(this, _DataSynchronizationProvidedServices.Count == 0, "Not all provided service instances are shutdowned. Check if shutdown process is implemented correctly.");

			// Unhooked before base disposal so late connector events cannot raise events on a
			// disposed factory.
			_ParameterManagerConnector.Deactivated -= new ManagerConnectorBase.DeactivatedHandler(_ParameterManagerConnector_Deactivated);
			_ParameterManagerConnector.Released -= new ManagerConnectorBase.ReleasedHandler(_ParameterManagerConnector_Released);

			base.Dispose(disposing);
		}
		#endregion


		#region CALLED BY HOST METHODS   -----------------------------------------------------------

		/// <summary>
		/// Returns a required client of the manager.
		/// </summary>
		/// <param name="portName">Named port of the manager where client is requested.</param>
		/// <param name="serviceType">Type of client à priori known by the master manager.</param>
		/// <returns>Returns the demanded client as <see cref="IAbstractClient"/>.</returns>
		/// <remarks>per se, all specialized client types must be resolved within manager itself, if
		/// there is no other manager allowed.</remarks>
		protected internal sealed override IAbstractClient GetRequiredClient(string portName, Type serviceType)
		{
			// The checks run in sequence and stop matching once a client is found; an unsupported
			// service type leaves client null and fails the postcondition.
			IAbstractClient client = null;

			if (serviceType == typeof(IDataAccessServer))
				client = _DataAccessRequiredService.DataAccessClient; // wanted client is a transparent one and can be returned directly!

			if (client == null && serviceType == typeof(IBaseSubscriptionServer))
				client = _BaseSubscriptionRequiredService.BaseSubscriptionClient; // wanted client is a transparent one and can be returned directly!

			if (client == null && serviceType == typeof(IUploadDownloadServer))
				client = _UploadDownloadRequiredService.UploadDownloadClient; // wanted client is a transparent one and can be returned directly!

			if (client == null && serviceType == typeof(IFdtAdapterServer))
				client = _FdtAdapterRequiredService.Client; // wanted client is a transparent one and can be returned directly!

			// portName is ignored; the service type alone selects the client, so two ports of one
			// type get the same client instance.
			DbC.Ensure(this, client != null, "The service type is not supported.");

			return client;
		}

		/// <summary>
		/// Initializes the required client of the manager.
		/// </summary>
		/// <param name="portName">Named port described by the service client.</param>
		/// <param name="serviceType">Type of client à priori known by the calling manager.</param>
		/// <param name="server">Specifies the server object that complements the required client to provide its service.</param>
		/// <remarks>per se, all specialized client types must be resolved within manager itself, if
		/// there is no other manager allowed.</remarks>
		protected internal sealed override void InitializeRequiredClient(string portName, Type serviceType, IAbstractServer server)
		{
			// Tracks whether any branch matched; an unknown service type falls through all
			// branches and fails the final check.
			bool found = false;

			DbC.RequireParameterNotNull(this, server);
			DbC.RequireParameterNotNull(this, serviceType);

			if (serviceType == typeof(IDataAccessServer))
			{
				// Both the requested type and the concrete server must agree; a server of another
				// interface fails here rather than being passed on as null.
				DbC.Require(this, server is IDataAccessServer, "Invalid service server. It doesn't implement IDataAccessServer.");
				_DataAccessRequiredService.Initialize(server as IDataAccessServer);

				found = true;
			}

			if (!found && serviceType == typeof(IBaseSubscriptionServer))
			{
				DbC.Require(this, server is IBaseSubscriptionServer, "Invalid service server. It doesn't implement IBaseSubscriptionServer.");
				_BaseSubscriptionRequiredService.Initialize(server as IBaseSubscriptionServer);

				found = true;
			}

			if (!found && serviceType == typeof(IUploadDownloadServer))
			{
				DbC.Require(this, server is IUploadDownloadServer, "Invalid service server. It doesn't implement IUploadDownloadServer.");
				_UploadDownloadRequiredService.Initialize(server as IUploadDownloadServer);

				found = true;
			}

			if (!found && serviceType == typeof(IFdtAdapterServer))
			{
				// The message names a different interface than the one checked; the check itself
				// is for IFdtAdapterServer.
				DbC.Require(this, server is IFdtAdapterServer, "Invalid service server. It doesn't implement IFdtChannelParameterServer.");
				_FdtAdapterRequiredService.Initialize(server as IFdtAdapterServer);

				found = true;
			}

			// Reached with found false only for a service type none of the branches handle.
			DbC.Ensure(this, found, "The required client could not be initialized because of invalid service server instance.");
		}

		/// <summary>
		/// Releases the required client of the module.
		/// </summary>
		/// <param name="portName">Named port described by the client.</param>				
		/// <param name="serviceType">Type of client à priori known by the calling manager.</param>
		/// <remarks>per se, all specialized client types must be resolved within manager itself, if
		/// there is no other manager allowed.</remarks>
		protected internal sealed override void ReleaseRequiredClient(string portName, Type serviceType)
		{
			// Same dispatch as InitializeRequiredClient, but without a server argument, so no type
			// check on the server is needed.
			bool found = false;

			DbC.RequireParameterNotNull(this, serviceType);

			if (serviceType == typeof(IDataAccessServer))
			{
				_DataAccessRequiredService.Release();

				found = true;
			}

			if (!found && serviceType == typeof(IBaseSubscriptionServer))
			{
				_BaseSubscriptionRequiredService.Release();

				found = true;
			}

			if (!found && serviceType == typeof(IUploadDownloadServer))
			{
				_UploadDownloadRequiredService.Release();

				found = true;
			}

			if (!found && serviceType == typeof(IFdtAdapterServer))
			{
				_FdtAdapterRequiredService.Release();

				found = true;
			}

			// An unknown service type fails this postcondition; the message text is shared with
			// the initialize case.
			DbC.Ensure(this, found, "The required client could not be initialized because of invalid service server instance.");
		}

		/// <summary>
		/// Returns a provided server of the manager.
		/// </summary>
		/// <param name="portName">Named port of the manager where the server is requested.</param>
		/// <param name="serviceType">Type of server à priori known by the calling manager.</param>
		/// <returns>Returns the demanded server as <see cref="IAbstractServer"/>.</returns>
		protected internal sealed override IAbstractServer GetProvidedServer(string portName, Type serviceType)
		{
			// portName and serviceType are ignored: every call yields a new, uninitialized data
			// synchronization server that must then go through InitializeProvidedServer.
			return new DataSynchronizationProvidedService(_ParameterManagerConnector, _HostRuntimeInformation);
		}

		/// <summary>
		/// Initializes the provided server of the manager.
		/// </summary>
		/// <param name="portName">Named port described by the server.</param>
		/// <param name="serviceType">Type of the service à priori known by the calling manager.</param>
		/// <param name="server">Specifies the server object that should be represent the encapsulation of
		/// the required client to provide its service.</param>
		/// <param name="client">Specifies the client object that should be encapsulated by the service server.</param>
		/// <param name="serverId">Returned identifier for addressing during any execution.</param>
		protected internal sealed override void InitializeProvidedServer(string portName, Type serviceType, IAbstractServer server, IAbstractClient client, out int serverId)
		{
			// An exact type match is required, so only servers created by GetProvidedServer are
			// accepted, not subclasses or wrappers.
			DbC.Require(this, server.GetType() == typeof(DataSynchronizationProvidedService), "Invalid server type found. Please use only server that was received by GetProvidedServer call.");
			DbC.Require(this, client is Services.Application.DataAccess.DataSynchronizationService.IDataSynchronizationClient, "The service client should implement IDataSynchronizationClient interface.");

			// A fresh id is taken for each server so the host can address and later release
			// exactly this one.
			serverId = _ServerIdentifierFactory.Create();

			// initialize parameter manager service
			DataSynchronizationProvidedService parameterManagerService = server as DataSynchronizationProvidedService;

			// The server is bound to its id and client before being stored, so anything found in
			// the collection is already initialized.
			parameterManagerService.Initialize(serverId, client as Services.Application.DataAccess.DataSynchronizationService.IDataSynchronizationClient);
            // The application server and module name may still be unset here; SetModuleData
            // re-applies them to every stored server when they arrive.
            parameterManagerService.InitReference(base.ApplicationServer, base.ModuleName);

			// Adding the server is what makes ReleaseProvidedServer and the disposal assertion
			// aware of it.
			_DataSynchronizationProvidedServices.Add(serverId, server);
			
		}

		/// <summary>
		/// Shutdown of service server.
		/// </summary>
		/// <param name="serverId">Identifier that identifies the provided service server.</param>
		protected internal sealed override void ReleaseProvidedServer(int serverId)
		{
			// An unknown or already released id fails the contract check.
			DbC.Ensure(this, _DataSynchronizationProvidedServices.Contains(serverId), "Invalid service server identifier.");

			DataSynchronizationProvidedService dataSynchronizationProvidedService = _DataSynchronizationProvidedServices[serverId];

			// Released before removal so the service shuts down while still tracked by the
			// collection.
			dataSynchronizationProvidedService.Release();
			_DataSynchronizationProvidedServices.Remove(serverId);
		}

		/// <summary>
		/// Returns the module's signal connector instance.
		/// </summary>
		/// <returns>Returns the module's signal connector instance.</returns>
		protected internal sealed override ISignalConnector GetSignalConnector()
		{
			return _ParameterManagerConnector;
		}

		/// <summary>
		/// Directly delegates the call <see cref="IManager.Activate"/> call to the module.
		/// </summary>
		protected internal sealed override void Activate()
		{
            // All four lifecycle calls become signals on the connector, so they are handled by the
            // state machine rather than executed directly; the first argument is always 0 here.
            CallRuntimeInformation callRuntimeInformation = new CallRuntimeInformation(DTMStateMachine.Signals.InternalSignals.Managers.Activate);

            _ParameterManagerConnector.Execute(0, callRuntimeInformation);
		}

		/// <summary>
		/// Called from the host directly.
		/// </summary>
		protected internal sealed override void DeactivateRequest()
		{
            // Only requests deactivation; the Deactivated event is raised later, when the
            // connector reports it, via the handler below.
            CallRuntimeInformation callRuntimeInformation = new CallRuntimeInformation(DTMStateMachine.Signals.InternalSignals.Managers.Deactivate);

            _ParameterManagerConnector.Execute(0, callRuntimeInformation);
		}

		/// <summary>
		/// Directly delegates the call <see cref="IManager.Start"/> call to the module.
		/// </summary>
		protected internal sealed override void Initialize()
		{
            CallRuntimeInformation callRuntimeInformation = new CallRuntimeInformation(DTMStateMachine.Signals.InternalSignals.Managers.Start);

            _ParameterManagerConnector.Execute(0, callRuntimeInformation);
		}

		/// <summary>
		/// Called from the the host directly.
		/// </summary>
		protected internal sealed override void ReleaseRequest()
		{
            // Only requests closing; the Released event follows when the connector reports it.
            CallRuntimeInformation callRuntimeInformation = new CallRuntimeInformation(DTMStateMachine.Signals.InternalSignals.Managers.Close);

            _ParameterManagerConnector.Execute(0, callRuntimeInformation);
		}

        /// <summary>
        /// Some additional resources from host like the dataset and the module's implementation.
        /// </summary>
        /// <param name="moduleDataset">dataset source object</param>
        /// <param name="moduleAttributes">module attributes given by GUID</param>
        /// <param name="applicationServer">instance of "DataSynchronizationManager" used by "ParameterManagerService"</param>
		/// <param name="moduleName">reference to "servermodulename" used by "ParameterManagerService" </param>
        protected internal sealed override void SetModuleData(RootDataObject moduleDataset, System.Collections.IDictionary moduleAttributes, Services.Infrastructure.ApplicationService.IApplicationServer applicationServer, string moduleName)
        {
			DbC.RequireParameterNotNull(this, applicationServer);
			DbC.RequireParameterNotNull(this, moduleName);

            // The base stores the application server and module name; the stored servers below
            // receive them explicitly.
            base.SetModuleData(moduleDataset, moduleAttributes, applicationServer, moduleName);

            _ActionLayer.ModuleDataset = moduleDataset;

			// Servers initialized before module data was known get the references here; servers
			// initialized later get them in InitializeProvidedServer.
			foreach (DataSynchronizationProvidedService service in _DataSynchronizationProvidedServices)
				service.InitReference(applicationServer, moduleName);
        }
		#endregion


		#region EVENT HANDLING METHODS     -----------------------------------------------------------

		/// <summary>
		/// Deactivated event handler.
		/// </summary>
        private void _ParameterManagerConnector_Deactivated()
		{
			// Raised only after the state machine has finished deactivating, not when the request
			// was made.
			RaiseDeactivatedEvent();
		}

		/// <summary>
		/// Released event handler.
		/// </summary>
        private void _ParameterManagerConnector_Released()
		{
			RaiseReleasedEvent();
		}
		#endregion
	}
}

using System;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Services.AbstractService;
using BrinoLin.Services.Application.UserInteraction.MessagingService;
using BrinoLin.Services.Application.UserInteraction.ProgressInformationService;
using BrinoLin.Services.Infrastructure.ApplicationService;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine.Signals;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.FDTOutgoingCallAdapter;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Managers.Configuration;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Module;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Types;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Types.Interfaces;

namespace BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Managers.UserInteractionManager
{
    /// <summary>
    /// The <c>UserInteractionManagerFactory</c> implementation.
    /// </summary>
    ///
    /// <version> $Revision: 10493 $ </version>
    ///
    internal class UserInteractionManagerFactory : ManagerFactoryBase
    {
        #region CONSTANT, VARIABLE & PROPERTY ------------------------------------------------------
        /// <summary>
        /// Connector to the user interaction manager.
        /// </summary>
        private readonly UserInteractionManagerConnector _userInteractionManagerConnector = null;
        /// <summary>
        /// State machine of the user interaction manager.
        /// </summary>
        private readonly IManagerStateMachine _stateMachine = null;
        /// <summary>
        /// Action layer of the user interaction manager.
        /// </summary>
        private readonly UserInteractionManagerActionLayer _actionLayer = null;
        /// <summary>
        /// Collection of provided messaging service objects.
        /// </summary>
        private readonly MessageExecutionProvidedServiceCollection _messageExecutionProvidedServices = null;
        /// <summary>
        /// Identifier creator for all provided service references.
        /// </summary>
        private readonly RequestIdentifierFactory _serverIdentifierFactory = null;
        /// <summary>
        /// Collection of provided progress information service objects.
        /// </summary>
        private readonly ProgressInformationProvidedServiceCollection _progressInformationProvidedServices = null;
        /// <summary>
        /// The host runtime information.
        /// </summary>
        private readonly HostRuntimeInformation _hostRuntimeInformation = null;
        /// <summary>
        /// Gets a reference to the user interaction manager connector.
        /// </summary>
        /// <value>
        /// A reference to the user interaction manager connector.
        /// </value>
        internal virtual UserInteractionManagerConnector UserInteractionManagerConnectorRef
        {
            // Exposes the connector itself, the same instance returned by GetSignalConnector.
            get { return _userInteractionManagerConnector; }
        }
        #endregion


        #region CTOR/DTOR --------------------------------------------------------------------------
        /// <summary>
        /// Initializes a new instance of the <see cref="UserInteractionManagerFactory"/> class.
        /// </summary>
        /// <param name="managers">Reference to the factory providing all the other factories, e.g. to access other managers.</param>
        /// <param name="hostRuntimeInformation">Host runtime informations.</param>
        /// <param name="fdtOutgoingCallAdapter">Reference to the FDT outgoing call adapter for delegating outgoing calls to the 
        /// chosen host.</param>
        internal UserInteractionManagerFactory(DTMBusinessObjectFactory managers, HostRuntimeInformation hostRuntimeInformation, FdtOutgoingCallAdapterBase fdtOutgoingCallAdapter)
            : base(managers, hostRuntimeInformation, fdtOutgoingCallAdapter)
        {
            // Passed to every provided service created in GetProvidedServer.
            _hostRuntimeInformation = hostRuntimeInformation;

            _userInteractionManagerConnector = new UserInteractionManagerConnector();

            _messageExecutionProvidedServices = new MessageExecutionProvidedServiceCollection();
            _progressInformationProvidedServices = new ProgressInformationProvidedServiceCollection();

            _actionLayer = new UserInteractionManagerActionLayer(fdtOutgoingCallAdapter, hostRuntimeInformation);
            // The state machine is wired to the action layer here, but the action layer has no
            // application server or dataset until SetModuleData runs.
            _stateMachine = new UserInteractionManagerStateMachine(_actionLayer, hostRuntimeInformation);

            // Unlike the parameter manager, the connector gets only the state machine and no
            // substates.
            _userInteractionManagerConnector.SetStateMachine(_stateMachine);

            // One id sequence serves both the messaging and progress collections, so an id
            // identifies a server in at most one of them.
            _serverIdentifierFactory = new RequestIdentifierFactory();
        }
        #endregion


        #region CALLED BY HOST METHODS   -----------------------------------------------------------

        /// <summary>
        /// Returns a required client of the manager.
        /// </summary>
        /// <param name="portName">Named port of the manager where client is requested.</param>
        /// <param name="serviceType">Type of client à priori known by the master manager.</param>
        /// <returns>Returns the demanded client as <see cref="IAbstractClient"/>.</returns>
        protected internal sealed override IAbstractClient GetRequiredClient(string portName, Type serviceType)
        {
            // This manager requires no services; any attempt to connect a required port fails.
            throw new NotImplementedException("User interaction manager is no client of: " + serviceType.FullName);
        }

        /// <summary>
        /// Initializes the required client of the manager.
        /// </summary>
        /// <param name="portName">Named port described by the service client.</param>
        /// <param name="serviceType">Type of client à priori known by the calling manager.</param>
        /// <param name="server">Specifies the server object that complements the required client to provide its service.</param>
        protected internal sealed override void InitializeRequiredClient(string portName, Type serviceType, IAbstractServer server)
        {
            throw new NotImplementedException("User interaction manager is no client of: " + serviceType.FullName);
        }

        /// <summary>
        /// Releases the required client of the module.
        /// </summary>
        /// <param name="portName">Named port described by the client.</param>				
        /// <param name="serviceType">Type of client à priori known by the calling manager.</param>
        protected internal sealed override void ReleaseRequiredClient(string portName, Type serviceType)
        {
            throw new NotImplementedException("User interaction manager is no client of: " + serviceType.FullName);
        }

        /// <summary>
        /// Returns a provided server of the manager.
        /// </summary>
        /// <param name="portName">Named port of the manager where the server is requested.</param>
        /// <param name="serviceType">Type of server à priori known by the calling manager.</param>
        /// <returns>Returns the demanded server as <see cref="IAbstractServer"/>.</returns>
        protected internal sealed override IAbstractServer GetProvidedServer(string portName, Type serviceType)
        {
            // Each call returns a new uninitialized server for the requested service;
            // InitializeProvidedServer must be called with the same service type.
            if (serviceType == typeof(IMessagingServer))
                return new MessageExecutionProvidedService(_userInteractionManagerConnector, _hostRuntimeInformation);
            else if (serviceType == typeof(IProgressInformationServer))
                return new ProgressInformationProvidedService(_userInteractionManagerConnector, _hostRuntimeInformation);
            else
            {
                throw new NotImplementedException("User interaction manager provides no service of type: " + serviceType.FullName);
            }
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
        protected internal sealed override void InitializeProvidedServer(string portName, Type serviceType, IAbstractServer server, IAbstractClient client, out Int32 serverId)
        {
            // The service type, not the server's runtime type, decides how the server is cast; a
            // mismatched server becomes null after the cast and fails on Initialize.
            if (serviceType == typeof(IMessagingServer))
            {
                serverId = _serverIdentifierFactory.Create();

                // Initialize message execution service
                MessageExecutionProvidedService messageExecutionProvidedService = server as MessageExecutionProvidedService;
                messageExecutionProvidedService.Initialize(serverId, client as IMessagingClient);

                // Only registered servers can be released; a server that was never initialized is
                // not tracked.
                _messageExecutionProvidedServices.Add(serverId, server);
            }
            else if (serviceType == typeof(IProgressInformationServer))
            {
                serverId = _serverIdentifierFactory.Create();

                // Initialize progress information service
                ProgressInformationProvidedService progressInformationProvidedService = server as ProgressInformationProvidedService;
                progressInformationProvidedService.Initialize(serverId, client as IProgressInformationClient);

                _progressInformationProvidedServices.Add(serverId, server);
            }
            else
            {
                throw new NotImplementedException("User interaction manager provides no service of type: " + serviceType.FullName);
            }
        }

        /// <summary>
        /// Shutdown of provided service server.
        /// </summary>
        /// <param name="serverId">Identifier that identifies the provided service server.</param>
        protected internal sealed override void ReleaseProvidedServer(Int32 serverId)
        {
            // The id must belong to one of the two collections; both are checked because this
            // method receives no service type.
            DbC.Ensure(this, _messageExecutionProvidedServices.Contains(serverId) || _progressInformationProvidedServices.Contains(serverId), "Invalid service server identifier.");

            // Because ids come from one shared factory, at most one of these two blocks runs for a
            // given id.
            if (_messageExecutionProvidedServices.Contains(serverId))
            {
                MessageExecutionProvidedService messageExecutionProvidedService = _messageExecutionProvidedServices[serverId];
                // Released before removal so the service is still tracked while it shuts down.
                messageExecutionProvidedService.Release();
                _messageExecutionProvidedServices.Remove(serverId);
            }

            if (_progressInformationProvidedServices.Contains(serverId))
            {
                ProgressInformationProvidedService progressInformationProvidedService = _progressInformationProvidedServices[serverId];
                progressInformationProvidedService.Release();
                _progressInformationProvidedServices.Remove(serverId);
            }
        }

        /// <summary>
        /// Returns the module's signal connector instance.
        /// </summary>
        /// <returns>Returns the module's signal connector instance.</returns>
        protected internal sealed override ISignalConnector GetSignalConnector()
        {
            return _userInteractionManagerConnector;
        }

        /// <summary>
        /// Some additional resources from host like the dataset and the module's implementation.
        /// </summary>
        /// <param name="moduleDataset">dataset source object</param>
        /// <param name="moduleAttributes">module attributes given by GUID</param>
        /// <param name="applicationServer">instance of chosen Application Service (here: Service Registry / for connecting UIM Clients to applicatoin hosts</param>
        /// <param name="moduleName">module name</param>
        protected internal sealed override void SetModuleData(RootDataObject moduleDataset, System.Collections.IDictionary moduleAttributes, IApplicationServer applicationServer, string moduleName)
        {
            base.SetModuleData(moduleDataset, moduleAttributes, applicationServer, moduleName);

            // Gives the action layer the application server and dataset it lacked after
            // construction.
            _actionLayer.InitReferences(applicationServer, moduleDataset);
        }

        /// <summary>
        /// Directly delegates the call <see cref="IManager.Activate"/> call to the module.
        /// </summary>
        protected internal sealed override void Activate()
        {
            // intentionally left empty
        }

        /// <summary>
        /// Called from the host directly.
        /// </summary>
        protected internal sealed override void DeactivateRequest()
        {
            // There is no state machine step on deactivation here, so the event is raised right
            // away.
            RaiseDeactivatedEvent();
        }

        /// <summary>
        /// Directly delegates the call <see cref="IManager.Start"/> call to the module.
        /// </summary>
        protected internal sealed override void Initialize()
        {
            // intentionally left empty
        }

        /// <summary>
        /// Called from the the host directly.
        /// </summary>
        protected internal sealed override void ReleaseRequest()
        {
            // Released is raised at once, with no asynchronous close step as in the parameter
            // manager.
            RaiseReleasedEvent();
        }
        #endregion
    }
}

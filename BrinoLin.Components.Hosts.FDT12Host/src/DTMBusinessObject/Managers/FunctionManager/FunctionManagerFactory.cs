/*
 * Builds and owns the function manager of a DTM business object, and is the point through which
 * the module wires services to it. The constructor creates one FunctionManagerConnector first and
 * hands it to the three required-service wrappers and to the action layer. It then builds the
 * state machine on the action layer and sets that state machine back into the connector. Lifecycle
 * calls from the module (Initialize, Activate, DeactivateRequest, ReleaseRequest) become internal
 * signals executed through that connector, and the connector's Deactivated and Released events are
 * forwarded as this factory's own events. Provided function-execution servers are created on
 * request and registered under a server id, and all of them must be released before Dispose.
 */
using System;
using System.Collections;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.FDTOutgoingCallAdapter;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Managers;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Managers.FunctionManager.StateMachine;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Managers.FunctionManager.StateMachine.ActionLayer;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Module;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Types;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Services.AbstractService;
using BrinoLin.Services.Application.DataAccess.BaseSubscriptionService;
using BrinoLin.Services.Application.DataAccess.DataAccessService;
using BrinoLin.Services.Application.UserInteraction.FunctionExecutionService;


namespace BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Managers.FunctionManager
{
    internal class FunctionManagerFactory : ManagerFactoryBase
    {
        #region Private Fields

        /// <summary>
        /// Single connector shared by every collaborator built in the constructor. All lifecycle
        /// signals and required-service traffic pass through it, and its events are the source of
        /// this factory's Deactivated and Released events.
        /// </summary>
        private readonly FunctionManagerConnector _functionManagerConnector;

        /// <summary>
        /// Built on the action layer, so it can only be created after the action layer exists; it
        /// is handed to the connector afterwards.
        /// </summary>
        private readonly FunctionManagerStateMachine _stateMachine;

        /// <summary>
        /// Also the source of NumberOfRunningFunctions.
        /// </summary>
        private readonly FunctionManagerActionLayer _actionLayer;

        /// <summary>
        /// Required-service wrappers. Each is bound to the connector at construction but gets its
        /// server only when InitializeRequiredClient is called for its service type, and is unbound
        /// again by ReleaseRequiredClient.
        /// </summary>
        private readonly DataAccessRequiredService _dataAccessRequiredService;

        private readonly FunctionExecutionRequiredService _functionExecutionRequiredService;
        private readonly BaseSubscriptionRequiredService _baseSubscriptionRequiredService;
        

        /// <summary>
        /// Provided servers keyed by the id handed out in InitializeProvidedServer. Entries are
        /// removed in ReleaseProvidedServer, and Dispose asserts that the collection is empty.
        /// </summary>
        private readonly FunctionExecutionProvidedServiceCollection _functionExecutionProvidedServices;

        /// <summary>
        /// Source of the ids used as keys in the provided-server collection and returned to the
        /// caller as serverId.
        /// </summary>
        private readonly RequestIdentifierFactory _serverIdentifierFactory;

        /// <summary>
        /// Module dataset, null until SetModuleData runs. It is copied into each provided server
        /// when that server is initialized, so servers initialized earlier keep whatever value was
        /// current at that time.
        /// </summary>
        private Configuration.RootDataObject _dataset;

        #endregion

        #region Initialization

        public FunctionManagerFactory(
            DTMBusinessObjectFactory managers,
            HostRuntimeInformation hostRuntimeInformation,
            FdtOutgoingCallAdapterBase fdtOutgoingCallAdapter) : base(managers, hostRuntimeInformation, fdtOutgoingCallAdapter)
        {
            // Created first because the required services, the action layer and, later, the state
            // machine all need a reference to it.
            _functionManagerConnector = new FunctionManagerConnector();
            // Both subscriptions are removed again in Dispose.
            _functionManagerConnector.Deactivated += new ManagerConnectorBase.DeactivatedHandler(_FunctionManagerConnector_Deactivated);
            _functionManagerConnector.Released += new ManagerConnectorBase.ReleasedHandler(_FunctionManagerConnector_Released);

            _functionExecutionProvidedServices = new FunctionExecutionProvidedServiceCollection();
            _dataAccessRequiredService = new DataAccessRequiredService(_functionManagerConnector);
            _baseSubscriptionRequiredService = new BaseSubscriptionRequiredService(_functionManagerConnector);
            _functionExecutionRequiredService = new FunctionExecutionRequiredService(_functionManagerConnector);

            // Receives the outgoing call adapter through the base property, which the base
            // constructor has already set from the constructor argument.
            _actionLayer = new FunctionManagerActionLayer(
                hostRuntimeInformation,
                FdtOutgoingCallAdapter,
                _functionManagerConnector,
                _functionExecutionProvidedServices,
                _baseSubscriptionRequiredService,
                _dataAccessRequiredService, 
                _functionExecutionRequiredService);



            _stateMachine = new FunctionManagerStateMachine(
                _actionLayer,
                hostRuntimeInformation);
            // The connector was created without a state machine. Setting it here closes the cycle
            // from connector to state machine to action layer and back to the connector.
            _functionManagerConnector.SetStateMachine(_stateMachine);

            _serverIdentifierFactory = new RequestIdentifierFactory();
        }

        #endregion

        #region Dispose Patteren

        protected override void Dispose(bool disposing)
        {
            // Every provided server must have gone through ReleaseProvidedServer before disposal.
            // This is only an assertion and does not release any leftover servers.
            DbC.Assert(this, _functionExecutionProvidedServices.Count == 0,
                 "Not all provided service instances are shutdowned. Check if shutdown process is implemented correctly.");

            // Removing with a newly created delegate works because C# delegate equality compares
            // target and method, so this detaches the handler added in the constructor.
            _functionManagerConnector.Deactivated -= new ManagerConnectorBase.DeactivatedHandler(_FunctionManagerConnector_Deactivated);
            _functionManagerConnector.Released -= new ManagerConnectorBase.ReleasedHandler(_FunctionManagerConnector_Released);
            base.Dispose(disposing);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the number of running functions.
        /// </summary>
        /// <value>The number of running functions.</value>
        public int NumberOfRunningFunctions
        {
            // Delegated to the action layer; the factory keeps no count of its own.
            get { return _actionLayer.NumberOfRunningFunctions; }
        }

        #endregion

        #region ManagerFactoryBase Overrides

        /// <summary>
        /// Gets the required client service.
        /// </summary>
        /// <param name="portName">Name of the port.</param>
        /// <param name="serviceType">Type of the service.</param>
        /// <returns></returns>
        protected internal sealed override IAbstractClient GetRequiredClient(string portName, System.Type serviceType)
        {
            // Stays null for any service type other than the three below, which makes the Ensure
            // check fail.
            IAbstractClient requiredServiceClient = null;

            // This is an exact type comparison, so a serviceType that only derives from or
            // implements one of these interfaces is not matched.
            if (serviceType == typeof(IDataAccessServer))
            {
                requiredServiceClient = _dataAccessRequiredService.Client;
            }
            else if (serviceType == typeof(IBaseSubscriptionServer))
            {
                requiredServiceClient = _baseSubscriptionRequiredService.BaseSubscriptionClient;
            }
            else if (serviceType == typeof(IFunctionExecutionServer))
            {
                requiredServiceClient = _functionExecutionRequiredService.FunctionExecutionClient;
            }

            DbC.Ensure(this, requiredServiceClient != null, "The service type is not supported.");
            return requiredServiceClient;
        }

        /// <summary>
        /// Initializes the required service client.
        /// </summary>
        /// <param name="portName">Name of the port.</param>
        /// <param name="serviceType">Type of the service.</param>
        /// <param name="server">The server.</param>
        protected internal sealed override void InitializeRequiredClient(string portName, Type serviceType, IAbstractServer server)
        {
            // Both the server and the service type are checked for null before dispatching on the
            // type.
            DbC.RequireParameterNotNull(this, server, serviceType);

            if (serviceType == typeof(IDataAccessServer))
            {
                // Besides matching the requested type, the server object itself must implement
                // that interface before the wrapper is bound to it.
                DbC.Require(this, server is IDataAccessServer, "Invalid service server. It doesn't implement IDataAccessServer.");
                _dataAccessRequiredService.Initialize(server as IDataAccessServer);
            }
            else if (serviceType == typeof(IBaseSubscriptionServer))
            {
                DbC.Require(this, server is IBaseSubscriptionServer, "Invalid service server. It doesn't implement IBaseSubscriptionServer.");
                _baseSubscriptionRequiredService.Initialize(server as IBaseSubscriptionServer);
            }
            else if (serviceType == typeof(IFunctionExecutionServer))
            {
                DbC.Require(this, server is IFunctionExecutionServer, "Invalid service server. It doesn't implement IFunctionExecutionServer.");
                _functionExecutionRequiredService.Initialize(server as IFunctionExecutionServer);
            }

            else
            {
                // Any other service type is rejected through DbC.Fail, and no wrapper is touched.
                DbC.Fail(this, "The required client could not be initialized because of invalid service server instance: " + serviceType.Name);
            }
        }

        /// <summary>
        /// Releases the required service client.
        /// </summary>
        /// <param name="portName">Name of the port.</param>
        /// <param name="serviceType">Type of the service.</param>
        protected internal sealed override void ReleaseRequiredClient(string portName, Type serviceType)
        {
            DbC.RequireParameterNotNull(this, serviceType);

            // Mirrors InitializeRequiredClient: the same three service types, each unbinding only
            // its own wrapper.
            if (serviceType == typeof(IDataAccessServer))
            {
                _dataAccessRequiredService.Release();
            }
            else if (serviceType == typeof(IBaseSubscriptionServer))
            {
                _baseSubscriptionRequiredService.Release();
            }
            else if (serviceType == typeof (IFunctionExecutionServer))
            {
                _functionExecutionRequiredService.Release();
            }
            else
            {
                DbC.Fail(this, "The required client could not be initialized because of invalid service server instance: " + serviceType.Name);
            }
        }

        /// <summary>
        /// Gets the provided service server by the specified service type.
        /// </summary>
        /// <param name="portName">Name of the port.</param>
        /// <param name="serviceType">Type of the service.</param>
        protected internal sealed override IAbstractServer GetProvidedServer(String portName, Type serviceType)
        {
            // Ignores portName and serviceType and returns a new server on every call. That server
            // is not registered; it joins the collection only when it is passed to
            // InitializeProvidedServer.
            return new FunctionExecutionProvidedService(_functionManagerConnector, this.HostRuntimeInformation);
        }

        /// <summary>
        /// Initializes the provided service server with the required client.
        /// </summary>
        /// <param name="portName">Name of the port.</param>
        /// <param name="serviceType">Type of the service.</param>
        /// <param name="server">The server.</param>
        /// <param name="client">The clientwhich invoked the request.</param>
        /// <param name="serverId">The identifier assigned to the server.</param>
        protected internal sealed override void InitializeProvidedServer(String portName, Type serviceType, IAbstractServer server, IAbstractClient client, out int serverId)
        {
            // Exact runtime type check, so only instances of exactly this class, such as those
            // from GetProvidedServer, are accepted.
            DbC.Require(this, server.GetType() == typeof(FunctionExecutionProvidedService), "Invalid server type found. Please use only server that was received by GetProvidedServer call.");
            DbC.Require(this, client is IFunctionExecutionClient, "The service client should implement IFunctionExecutionClient interface.");

            serverId = _serverIdentifierFactory.Create();
            FunctionExecutionProvidedService funcProvidedServices = server as FunctionExecutionProvidedService;
            // The order is fixed: the server gets its id and client, then the current dataset, and
            // only then is it registered. If SetModuleData has not run yet, _dataset is still null
            // at this point.
            funcProvidedServices.Initialize(serverId, client as IFunctionExecutionClient);
            funcProvidedServices.SetDataset(_dataset);
            _functionExecutionProvidedServices.Add(serverId, server);
        }

        /// <summary>
        /// Releases the provided service server.
        /// </summary>
        /// <param name="serverId">The identifier of the server.</param>
        protected internal sealed override void ReleaseProvidedServer(int serverId)
        {
            // An unknown id fails this check before the lookup below is attempted.
            DbC.Ensure(this, _functionExecutionProvidedServices.Contains(serverId), "Invalid service server identifier.");

            FunctionExecutionProvidedService functionExecutionProvidedService = _functionExecutionProvidedServices[serverId];
            // The server is released while still registered and removed afterwards. Once every
            // server has gone through this path the collection is empty, as Dispose expects.
            functionExecutionProvidedService.Release();
            _functionExecutionProvidedServices.Remove(serverId);
        }

        protected internal sealed override BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Types.Interfaces.ISignalConnector GetSignalConnector()
        {
            // Returns the same connector used for lifecycle signals, so external and internal
            // signals share its signal mapping and its state machine.
            return this._functionManagerConnector;
        }
        #endregion

        #region Activate, DeactivateRequest, Initialize, ReleaseRequest Overrides

        /// <summary>
        /// Method to activate the function manager.
        /// </summary>
        protected internal sealed override void Activate()
        {
            // Call identifier 0 is used for all four lifecycle signals sent from this factory.
            // Activate is sent as InternalSignals.Managers.Activate.
            CallRuntimeInformation callRuntimeInformation = new CallRuntimeInformation(DTMStateMachine.Signals.InternalSignals.Managers.Activate);
            _functionManagerConnector.Execute(0, callRuntimeInformation);
        }

        /// <summary>
        /// Method to start the deactivation procedure of the function manager.
        /// </summary>
        protected internal sealed override void DeactivateRequest()
        {
            // Only starts deactivation. The Deactivated event is raised later, when the connector
            // reports it through _FunctionManagerConnector_Deactivated.
            CallRuntimeInformation callRuntimeInformation = new CallRuntimeInformation(DTMStateMachine.Signals.InternalSignals.Managers.Deactivate);
            _functionManagerConnector.Execute(0, callRuntimeInformation);
        }

        /// <summary>
        /// Method to initialize the function manager. This is the first call after the creation
        /// of the manager instance.
        /// </summary>
        protected internal sealed override void Initialize()
        {
            // Initialize is sent as the Start signal.
            CallRuntimeInformation callRuntimeInformation = new CallRuntimeInformation(DTMStateMachine.Signals.InternalSignals.Managers.Start);
            _functionManagerConnector.Execute(0, callRuntimeInformation);
        }

        /// <summary>
        /// Method to release the function manager.
        /// </summary>
        protected internal sealed override void ReleaseRequest()
        {
            // ReleaseRequest is sent as the Close signal; completion arrives as the connector's
            // Released event.
            CallRuntimeInformation callRuntimeInformation = new CallRuntimeInformation(DTMStateMachine.Signals.InternalSignals.Managers.Close);
            _functionManagerConnector.Execute(0, callRuntimeInformation);
        }

        protected internal sealed override void SetModuleData(Configuration.RootDataObject moduleDataset, IDictionary moduleAttributes, BrinoLin.Services.Infrastructure.ApplicationService.IApplicationServer applicationServer, string moduleName)
        {
            // The base call stores all four values for the base properties. The dataset is also
            // passed to the action layer and kept in _dataset for provided servers initialized
            // from now on.
            base.SetModuleData (moduleDataset, moduleAttributes, applicationServer, moduleName);

            _actionLayer.InitReferences(applicationServer, moduleDataset);
            _dataset = moduleDataset;

        }

        #endregion Activate, DeactivateRequest, Initialize, Release Overrides


        /// <summary>
        /// Forwards the connector's event to subscribers of this factory's Deactivated event;
        /// RaiseDeactivatedEvent does nothing if none are attached.
        /// </summary>
        private void _FunctionManagerConnector_Deactivated()
        {
            RaiseDeactivatedEvent();
        }

        /// <summary>
        /// Same forwarding for the Released event.
        /// </summary>
        private void _FunctionManagerConnector_Released()
        {
            RaiseReleasedEvent();
        }  
    }
}

using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Services.AbstractService;
using System;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Module;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Types;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.FDTOutgoingCallAdapter;
using PrireLinServices = BrinoLin.Services.Extension.Fdt.Application.Communication;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Types.Interfaces;
using BrinoLin.Services.Application.Communication.TransactionManagementService;


namespace BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Managers.Communication
{
    /// <summary>
    /// The communication manager factory class.
    /// </summary>
    internal class CommunicationManagerFactory : ManagerFactoryBase
    {
        /// <summary>
        /// The communication connector object that implements the communication manager connector.
        /// </summary>
        private readonly CommunicationManagerConnector _CommunicationManagerConnector;

        /// <summary>
        /// The communication manager connector state machine.
        /// </summary>
        private readonly CommunicationManagerStateMachine _CommunicationManagerStateMachine;

        /// <summary>
        /// The action layer for the communication manager.
        /// </summary>
        private readonly CommunicationManagerActionLayer _CommunicationManagerActionLayer;

        /// <summary>
        /// The provided services for the communication manager.
        /// </summary>
        private readonly TransactionManagementProvidedServiceCollection _TransactionManagementServices;

        /// <summary>
        /// The client for the communication manager.
        /// </summary>
        private readonly TransactionManagementClient _TransactionManagementClient;

        /// <summary>
        /// The client for the communication manager - Parent Translation port.
        /// </summary>
        private readonly FdtCommunicationTranslationClient _ParentTranslationClient;

        /// <summary>
        /// The client for the communication manager - Child Translation port.
        /// </summary>
        private readonly FdtCommunicationTranslationClient _ChildtTranslationClient;

        /// <summary>
        /// The server identifier factory for the communication manager.
        /// </summary>
        private readonly RequestIdentifierFactory _ServerIdentifierFactory;

        private readonly HostRuntimeInformation _hostRuntimeInformation;

        /// <summary>
        /// The constructor with arguments for the communication manager factory.
        /// </summary>
        /// <param name="managers">The manager's factory object.</param>
        /// <param name="hostRuntimeInformation">The host runtime information instance that describes the current hosting application.</param>
        /// <param name="fdtOutgoingCallAdapter">The outgoing call adapter.</param>
        internal CommunicationManagerFactory(DTMBusinessObjectFactory managers, HostRuntimeInformation hostRuntimeInformation, FdtOutgoingCallAdapterBase fdtOutgoingCallAdapter) : base(managers, hostRuntimeInformation,fdtOutgoingCallAdapter)
        {
            // Kept in a field because GetProvidedServer needs it to build each new provided
            // service after construction.
            _hostRuntimeInformation = hostRuntimeInformation;
            
            //Initialize the communication manager.
            _CommunicationManagerConnector = new CommunicationManagerConnector();

            //Single transaction device support
            //Create action layer based in connection framework application information
            if (hostRuntimeInformation.FrameApplicationInformation.SingleTransactionCommunication) //Single Transaction device
                _CommunicationManagerActionLayer = new SingleTransactionActionLayer(hostRuntimeInformation, FdtOutgoingCallAdapter);
            else //Multi Transaction device
                _CommunicationManagerActionLayer = new CommunicationManagerActionLayer(hostRuntimeInformation, FdtOutgoingCallAdapter);

            // The connector has to be set on the action layer before the state machine is built
            // around it, so the layer can use the connector from the start.
            _CommunicationManagerActionLayer.CommunicationConnector = _CommunicationManagerConnector;

            // The state machine drives whichever action layer was chosen above, single- or
            // multi-transaction, through the same interface.
            _CommunicationManagerStateMachine = new CommunicationManagerStateMachine(_CommunicationManagerActionLayer);
            
            //Initialize the communication manager provided and required services.
            _TransactionManagementClient = new TransactionManagementClient(hostRuntimeInformation);
            // The transaction management client and both translation clients share the connector
            // that the action layer and state machine use, so their calls reach that state
            // machine.
            _TransactionManagementClient.CommunicationManagerConnectorRef = _CommunicationManagerConnector;
            _TransactionManagementServices = new TransactionManagementProvidedServiceCollection();
            _ParentTranslationClient = new FdtCommunicationTranslationClient(hostRuntimeInformation);
            _ParentTranslationClient.CommunicationManagerConnectorRef = _CommunicationManagerConnector;
            _ChildtTranslationClient = new FdtCommunicationTranslationClient(hostRuntimeInformation);
            _ChildtTranslationClient.CommunicationManagerConnectorRef = _CommunicationManagerConnector;

            //Link the communication manager provided and required services to the communication manager connector and the communication manager action layer.
            _CommunicationManagerConnector.SetStateMachine(_CommunicationManagerStateMachine);
            // The action layer gets the live collection instance, so servers added or removed
            // later are seen without being passed again.
            _CommunicationManagerActionLayer.TransactionManagementServices = _TransactionManagementServices;
            _CommunicationManagerActionLayer.TransactionManagementClientRef = _TransactionManagementClient;
            _CommunicationManagerActionLayer.ParentTranslationClientRef = _ParentTranslationClient;
            _CommunicationManagerActionLayer.ChildTranslationClientRef = _ChildtTranslationClient;
            // One identifier factory per manager factory, so server ids are only unique within
            // this communication manager.
            _ServerIdentifierFactory = new RequestIdentifierFactory();
        }

        /// <summary>
        /// Gets the number of open connections to the device.
        /// </summary>
        public int NumberOfConnections
        {
            get
            {
                // The action layer owns the connection count, so the value depends on whether the
                // single- or multi-transaction layer was chosen in the constructor.
                return _CommunicationManagerActionLayer.NumberOfConnections;
            }
        }

        #region Client/Server CallAdapter

        /// <summary>
        /// Returns a client object that would allow communication with a service of the given type. 
        /// </summary>
        /// <param name="portName">The name of the port for which the required service is coming.</param>
        /// <param name="serviceType">The type of the required service.</param>
        /// <returns>A client object.</returns>
        protected internal sealed override IAbstractClient GetRequiredClient(string portName, Type serviceType)
        {
            IAbstractClient requiredClient = null;
            
            // A translation server request on any port other than the two named below falls
            // through with no contract failure, and null is returned.
            if(serviceType == typeof(PrireLinServices.FdtCommunicationTranslationService.IFdtCommunicationTranslationServer))
            { //This is the required FdtCommunicationTranslationService.
                // The port names must match the component's port definitions exactly, since the
                // comparison is ordinal and case-sensitive.
                if(portName == "FDTCommunicationTranslationPort") //Parent Comm translation port
                { 
                    requiredClient = _ParentTranslationClient.InnerClient;
                }
                else if (portName == "FDTChildCommunicationPort2") //Child Comm Translation port.
                {
                    requiredClient = _ChildtTranslationClient.InnerClient;
                }
            }
            else if (serviceType == typeof(ITransactionManagementServer))
            { //This is the required TransactionManagementClient.
                // Any port name is accepted for the transaction management service, because there
                // is only one transaction management client.
                requiredClient = _TransactionManagementClient.InnerTransactionManagementClient; 
            }
            else DbC.Fail(this, "Required client of unknown service type requested.");

            // The result is null when the service type is unknown and DbC.Fail does not throw, or
            // when the translation port name is not recognised.
            return requiredClient;
        }

        /// <summary>
        /// Initializes a required client for usage by a manager.
        /// </summary>
        /// <param name="portName">The name of the port for which the required service is coming.</param>
        /// <param name="serviceType">The type of the required service.</param>
        /// <param name="server">The server of the required service.</param>
        protected internal sealed override void InitializeRequiredClient(string portName, Type serviceType, IAbstractServer server)
        {
            // This mirrors GetRequiredClient: an unrecognised translation port name is ignored,
            // and the server passed in is not stored.
            if (serviceType == typeof(PrireLinServices.FdtCommunicationTranslationService.IFdtCommunicationTranslationServer))
            { //This is the required FdtCommunicationTranslationService.
                if(portName == "FDTCommunicationTranslationPort")
                {
                    // The cast assumes the caller passes a server that matches serviceType; a
                    // mismatched server throws InvalidCastException here.
                    _ParentTranslationClient.SetFDTCommunicationTranslationServer((PrireLinServices.FdtCommunicationTranslationService.IFdtCommunicationTranslationServer)server);
                }
                else if (portName == "FDTChildCommunicationPort2")
                {
                    _ChildtTranslationClient.SetFDTCommunicationTranslationServer((PrireLinServices.FdtCommunicationTranslationService.IFdtCommunicationTranslationServer)server);
                }
            }
            else if (serviceType == typeof(ITransactionManagementServer))
            { //This is the required TransactionManagementClient.
                // The server is cast to the type that serviceType names, so a mismatched server
                // throws InvalidCastException.
                _TransactionManagementClient.SetTransactionManagementServer((ITransactionManagementServer)server);
            }
            else DbC.Fail(this, "Initialization for required client of unknown service type requested.");
        }

        /// <summary>
        /// Releases a required client's usage.
        /// </summary>
        /// <param name="portName">The name of the port for which the required service is coming.</param>
        /// <param name="serviceType">The type of the required service.</param>
        protected internal sealed override void ReleaseRequiredClient(string portName, Type serviceType)
        {
            // Only the parent translation port is released here; the child translation port and
            // the transaction management client are left untouched by this method.
            if(serviceType == typeof(PrireLinServices.FdtCommunicationTranslationService.IFdtCommunicationTranslationServer) &&
                portName == "FDTCommunicationTranslationPort")
            {
                _ParentTranslationClient.Release();
            }
        }

        /// <summary>
        /// Returns a server object that would allow communication with a client of the given type. 
        /// </summary>
        /// <param name="portName">The name of the port for which the provided service is provided.</param>
        /// <param name="serviceType">The type of the provided service</param>
        /// <returns>A server object.</returns>
        protected internal sealed override IAbstractServer GetProvidedServer(string portName, Type serviceType)
        {
            // The port name and service type are ignored; every call returns a new
            // TransactionManagementProvidedService bound to the shared connector, and it is not
            // tracked until InitializeProvidedServer is called with it.
            return new TransactionManagementProvidedService(_CommunicationManagerConnector, _hostRuntimeInformation);
        }

        /// <summary>
        /// Initialize a server object and assigning a client to it.
        /// </summary>
        /// <param name="portName">The name of the port for which the provided service is provided.</param>
        /// <param name="serviceType">The type of the provided service</param>
        ///<param name="server">The server of the provided service.</param>
        ///<param name="client">The client for which this service provides needs.</param>
        ///<param name="serverId">Service specific id.</param>
        protected internal sealed override void InitializeProvidedServer(string portName, Type serviceType, IAbstractServer server, IAbstractClient client, out int serverId)
        {
            // Checks the exact runtime type, not assignability, so only objects created by
            // GetProvidedServer pass; a subclass instance would fail this precondition even though
            // the cast below would accept it.
            DbC.Require(this, server.GetType() == typeof(TransactionManagementProvidedService), "Invalid server type found. Please use only server that was received by GetProvidedServer call.");
            DbC.Require(this, client is ITransactionManagementClient, "The service client should implement ITransactionManagementClient interface.");

            // Each provided server gets a fresh identifier from the factory; the same value is
            // returned to the caller through serverId and is the only key ReleaseProvidedServer
            // accepts later.
            serverId = _ServerIdentifierFactory.Create();

            ((TransactionManagementProvidedService)server).Initialize(serverId,client as ITransactionManagementClient);
           
            // The server is registered under its id only after Initialize has run, so the
            // collection shared with the action layer never holds a server without its client.
            _TransactionManagementServices.Add(serverId, server);

        }

        /// <summary>
        /// Release a provided server.
        /// </summary>
        /// <param name="serverId">The specific server id.</param>
        protected internal sealed override void ReleaseProvidedServer(int serverId)
        {
            
            // Releasing an id that was never added, or was already removed, fails this contract
            // check instead of reaching the indexer below.
            DbC.Ensure(this, _TransactionManagementServices.Contains(serverId), "Invalid service server identifier.");
            			
            // The cast is expected to hold because InitializeProvidedServer only adds servers
            // whose type was checked to be TransactionManagementProvidedService.
            TransactionManagementProvidedService server = (TransactionManagementProvidedService)_TransactionManagementServices[serverId];
            // The server is released before it leaves the collection, so while Release runs it can
            // still be found by its id.
            server.Release();
            _TransactionManagementServices.Remove(serverId);
        }


        #endregion
         
        #region Derived ManagerFactoryBase Members

        /// <summary>
        /// Returns the signal connector that orchestrates the work of this manager.
        /// </summary>
        /// <returns>The signal connector that orchestrates the work of this manager.</returns>
        protected internal sealed override ISignalConnector GetSignalConnector()
        {
            return _CommunicationManagerConnector;
        }

        /// <summary>
        /// This method is called inside the Activate method after the signals have been resolved.
        /// </summary>
        protected internal sealed override void Activate()
        {
            // The -1 passed with the Activate signal comes from this factory itself, not from any
            // server registered through InitializeProvidedServer.
            _CommunicationManagerConnector.Execute(-1, new CallRuntimeInformation(BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine.Signals.InternalSignals.Managers.Activate));
        }

        /// <summary>
        /// This method is called inside the Deactivate method after the signals have been resolved.
        /// </summary>
        protected internal sealed override void DeactivateRequest()
        {
           
            //This event is telling other managers you have finished deactivated, you can now continue with your deactivation.
            RaiseDeactivatedEvent();
        }

        /// <summary>
        /// This method is called inside the Initialize method after the signals have been resolved.
        /// </summary>
        protected internal sealed override void Initialize()
        {
        }

        /// <summary>
        /// This method is called inside the Release method after the signals have been resolved.
        /// </summary>
        protected internal sealed override void ReleaseRequest()
        {         
            //This event is telling other managers you have released
            RaiseReleasedEvent();
        }

        #endregion
    }
}

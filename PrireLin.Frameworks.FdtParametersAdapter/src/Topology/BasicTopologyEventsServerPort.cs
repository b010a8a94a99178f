using System;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Attributes;
using BrinoLin.Frameworks.DeviceApplicationModules.BasicBaseModules;
using BrinoLin.Services.AbstractService;
using BrinoLin.Services.Application.UserInteraction.MessagingService;
using BrinoLin.Services.Extension.Fdt.Topology.TopologyEventsService;
using BrinoLin.Services.Extension.Fdt.Topology.TopologyManagementService;
using BrinoLin.Services.Implementation.Clients.Application.DataAccess.DataSynchronizationService;
using BrinoLin.Services.Implementation.Clients.Application.UserInteraction.MessagingService;
using BrinoLin.Services.Implementation.Clients.Extension.Fdt.Topology.TopologyManagementService;


namespace PrireLin.Frameworks.FdtParametersAdapter.Topology
{
    /// <summary>
    /// The alias strings here must match those used in GetServiceClient and
    /// InitializeServicesRequest, or the services are not resolved.
    /// </summary>
    [RequiredService("Messaging", typeof(IMessagingServer))]
    [ProvidedService(typeof(ITopologyEventsServer), typeof(ITopologyEventsClient))]
    [RequiredService("TopologyManagement", typeof(ITopologyManagementServer))]
    public class BasicTopologyEventsServerPort : DynamicPortBase
    {
        #region Constructors

        public BasicTopologyEventsServerPort(): base(false)
        {
        }

        #endregion // Constructors


        #region Methods

        protected override void Initialize()
        {
            // The server is created here because InitializeServicesRequest and GetService both
            // dereference it and would fail before this ran.
            _topologyEventsServer = new BasicTopologyEventsServer(SequenceDomain);
        }

        protected override void InitializeServicesRequest(RequiredServices requiredServices)
        {
            // Both services are cast with "as", so a wrong service type reaches Init as null
            // instead of throwing here.
            _topologyEventsServer.Init( requiredServices.GetService(TopologyManagementPortAlias, typeof(ITopologyManagementServer)) as ITopologyManagementServer,
                                              requiredServices.GetService("Messaging", typeof(IMessagingServer)) as IMessagingServer,
                                              ModuleConfig);
            // Subscribed only after the server is initialised, so a deactivation request never
            // meets an uninitialised server.
            PortConnectClient.PortDeactivateRequest += PortConnectClient_PortDeactivateRequest;

            // Signals that service setup is complete; calling it before Init would report a port
            // whose server has no services yet.
            InitializeServicesResponse();
        }

        private void PortConnectClient_PortDeactivateRequest(int requestId)
        {
            // Deactivation waits until no coroutine is running, so work already in progress on the
            // server finishes first.
            DeactivateWhenNoRunningCoRoutines(requestId);
        }

        /// <summary>
        /// Return a new client interface object which should be used by the connector to provide a service to the server in a port.
        /// </summary>
        /// <param name="portAliasName">Required service by the internal server object in the port (alias name).</param>
        /// <param name="requestedService">Type of requested service.</param>
        /// <returns>A client interface object which should be used.</returns>
        public override IAbstractClient GetServiceClient(string portAliasName, Type requestedService)
        {
            if ((portAliasName == TopologyManagementPortAlias) &&
                (requestedService == typeof(ITopologyManagementServer)))
                return new TopologyManagementClient();

            // This client is offered although no "DataSync" service is declared among the required
            // services.
            if ((portAliasName == "DataSync") &&
                (requestedService == typeof(BrinoLin.Services.Application.DataAccess.DataSynchronizationService.IDataSynchronizationServer)))
                return new DataSynchronizationClient();

            if ((portAliasName == "Messaging") &&
                (requestedService == typeof(IMessagingServer)))
                return new MessagingClient();

            return base.GetServiceClient(portAliasName, requestedService);
        }

        /// <summary>
        /// Return a new server interface object, which will provide the requested functionality to the client itself.
        /// </summary>
        /// <param name="serviceName">Requested service to be provided to the client.</param>
        /// <param name="client">The already created client interface object.</param>
        /// <returns>A server interface object, which provides the requested functionality.</returns>
        public override IAbstractServer GetService(Type serviceName, IAbstractClient client)
        {
            if (serviceName == typeof(ITopologyEventsServer))
            {
                // Each request replaces the stored client, so the server reports events only to
                // the most recently connected client.
                _topologyEventsServer.SetTopologyEventsClient(client as ITopologyEventsClient);
                return _topologyEventsServer;
            }

            return base.GetService(serviceName, client);
        }

        #endregion // Methods


        #region Members

        /// <summary>
        /// Alias name of the TopologyManagement service client.
        /// </summary>
        public const string TopologyManagementPortAlias = "TopologyManagement";

        protected BasicTopologyEventsServer _topologyEventsServer;

        #endregion // Members
    }
}

/*
 * Exposes the FcdTopologyServer to other modules through a direct-execution server collection and
 * connects it to the data synchronization service. Initialize builds the collection and the
 * topology server, wraps the server, gives it a client proxy for its responses and registers it.
 * InitializeServicesRequest later injects the DataSync server into that same topology server, so
 * Initialize has to run first. GetService answers IDirectExecutionServer requests with the
 * collection, and GetServiceClient supplies a DataSynchronizationClient for the DataSync alias.
 */
using System;
using Adm2.Services.Application.Topology;
using BrinoLin.Frameworks.DeviceApplicationModules.BasicBaseModules;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Attributes;
using BrinoLin.Services.AbstractService;
using BrinoLin.Services.Application.DataAccess.DataSynchronizationService;
using BrinoLin.Services.Extension.Fdt.Topology.DirectExecutionService;
using BrinoLin.Services.Implementation.Clients.Application.DataAccess.DataSynchronizationService;
using PrireLin.Services.Extensions.Fdt.Implementation.DirectExecution;

namespace Zenlavex.Components.FdtAdapter
{
    /// <summary>
    /// Port for the Device Application Module
    /// </summary>
    [RequiredService("DataSync", typeof (IDataSynchronizationServer))]
    [ProvidedService(typeof (IDirectExecutionServer), typeof (IDirectExecutionClient))]
    public class DirectExecutionPort : DynamicPortBase
    {
        /// <summary>
        /// Both fields are created in Initialize and are null until then; InitializeServicesRequest
        /// and GetService dereference them.
        /// </summary>
        private FcdTopologyServer _fcdTopologyServer;
        private DirectServerCollection _directServerCollection;

        public DirectExecutionPort() : base(false)
        {
        }

        /// <summary>
        /// Initializes the port.
        /// </summary>
        protected override void Initialize()
        {
            _directServerCollection = new DirectServerCollection(SequenceDomain);
            _directServerCollection.RegisterAssemblyForSerialization(typeof (FcdAdmParameters).Assembly);

            // Shares the main port and the module dataset's typed container with the topology
            // server, so tag changes it applies land in the same container Dataset fills. A
            // ModuleDataset of another type makes the as cast null and the property read throw.
            _fcdTopologyServer = new FcdTopologyServer(SequenceDomain, MainPort as StaticMainPort, (ModuleDataset as Dataset).DataObjectContainer);
            var server = _directServerCollection.CreateServer(_fcdTopologyServer);
            // The proxy taken from the wrapping server is handed back to the topology server, so
            // its responses travel through that server.
            _fcdTopologyServer.SetClient(server.GetClientProxy(typeof (IFcdTopologyClient)) as IFcdTopologyClient);
            _directServerCollection.RegisterServer(server);
        }

        protected override void InitializeServicesRequest(RequiredServices requiredServices)
        {
            // A service of another type reaches the topology server as null through the as cast.
            _fcdTopologyServer.SetDataSyncServer(requiredServices.GetService("DataSync", typeof(IDataSynchronizationServer)) as IDataSynchronizationServer);
            InitializeServicesResponse();
        }
        
        public override IAbstractServer GetService(Type serviceName, IAbstractClient client)
        {
            // Only IDirectExecutionServer is answered here; every other type falls through to the
            // base port.
            if (serviceName == typeof (IDirectExecutionServer))
            {
                // Each request replaces the collection's client with the caller's; a client of
                // another type is stored as null.
                _directServerCollection.SetClient(client as IDirectExecutionClient);
                return _directServerCollection;

            }
            return base.GetService(serviceName, client);
        }

        public override IAbstractClient GetServiceClient(string portAliasName, Type requestedService)
        {
            // Both the alias and the service type must match, and each matching call creates a new
            // client.
            if (portAliasName == "DataSync" && requestedService == typeof (IDataSynchronizationServer))
            {
                return new DataSynchronizationClient();
            }
            return base.GetServiceClient(portAliasName, requestedService);
        }
    }
}

/*
 * Offline data-access port whose session is a SystemOfflineSession created in its constructor.
 * During service initialization it gives the session's TopologyManagement container the topology
 * server required under the "TopologyManagement" alias, then reports completion. The same alias
 * picks the client type for that service; any other alias or service type goes to the base class.
 */
using System;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Attributes;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Services.AbstractService;
using BrinoLin.Services.Application.DataAccess.DataAccessService;
using BrinoLin.Services.Application.DataAccess.DataSynchronizationService;
using BrinoLin.Services.Extension.Fdt.Topology.TopologyManagementService;
using BrinoLin.Services.Implementation.Clients.Extension.Fdt.Topology.TopologyManagementService;
using PrireLin.Frameworks.BaseModules;
using PrireLin.Frameworks.DataObjects;
using PrireLin.Frameworks.DataObjects.DefaultTrees;
using PrireLin.Services.Application.DataAccess.ExtendedBaseSubscriptionService;
using PnpbDtm.DeviceModel.Structure;

namespace PnpbDtm.DeviceModel
{
    [ProvidedService(typeof(IDataAccessServer), typeof(IDataAccessClient))]
    [RequiredService(OfflineGuiPort.TopologyManagement, typeof(ITopologyManagementServer))]
    [ProvidedService(typeof(IExtendedBaseSubscriptionServer), typeof(IExtendedBaseSubscriptionClient))]
    [RequiredService("DataSync", typeof(IDataSynchronizationServer))]
    public partial class OfflineGuiPort : DataAccessServerOfflinePortBase
    {
        /// <summary>
        /// The attribute, the GetService lookup and InternalGetServiceClient all match on this same
        /// string.
        /// </summary>
        private const string TopologyManagement = "TopologyManagement";

        public OfflineGuiPort()
            : base(true, new SystemOfflineSession())
        {
        }

        /// <summary>
        /// Hides the base property to return the concrete session; the constructor always supplies
        /// a SystemOfflineSession, so the cast does not yield null here.
        /// </summary>
        protected new SystemOfflineSession SessionDataObjectContainer
        {
            get { return base.SessionDataObjectContainer as SystemOfflineSession; }
        }

        protected override void Initialize()
        {
        }

        protected override void InitializeServicesRequest(RequiredServices requiredServices)
        {
            // If the service is missing or of another type, the as-cast passes null to Init.
            SessionDataObjectContainer.TopologyManagement.Init(
                requiredServices.GetService(TopologyManagement, typeof (ITopologyManagementServer)) as
                    ITopologyManagementServer);

            // Called only after Init, so the topology container is set up before initialization is
            // reported done.
            InitializeServicesResponse();
        }

        protected override IAbstractClient InternalGetServiceClient(string portAliasName, Type requestedService)
        {
            // Both the alias and the requested type must match; otherwise the base class decides.
            if (TopologyManagement == portAliasName && requestedService == typeof (ITopologyManagementServer))
                return new TopologyManagementClient();

            return base.InternalGetServiceClient(portAliasName, requestedService);
        }
    }
}

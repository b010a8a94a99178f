/*
 * Bridges a GUI client session to the device's address management data. The constructor hooks the
 * base port's connect and disconnect events, and each handler forwards the indication to the
 * session's PbAddressManagement container. When the framework asks for a client on the
 * TopologyManagement alias, the port builds a topology client itself. While building the session's
 * init data, it adds the topology server it received so that the session can reach it under the
 * same alias.
 */
using System;
using System.Collections.Generic;
using PrireLin.Frameworks.DataObjects;
using PrireLin.Frameworks.BaseModules;
using PrireLin.Frameworks.DataObjects.DefaultTrees;

namespace Calveto.Dortador.DeviceModel
{
    using System.Collections;
    using Structure;
    using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Attributes;
    using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder;
    using BrinoLin.Infrastructure.AsynchronousExecution;
    using BrinoLin.Infrastructure.Logging;
    using BrinoLin.Services.Application.Communication.TransactionManagementService;
    using BrinoLin.Services.Application.DataAccess.DataAccessService;
    using BrinoLin.Services.Application.DataAccess.DataSynchronizationService;
    using BrinoLin.Services.Extension.Fdt.Topology.TopologyManagementService;
    using PrireLin.Frameworks.DataObjects.ProtocolSpecific;
    using PrireLin.Services.Application.DataAccess.ExtendedBaseSubscriptionService;
    using PrireLin.Frameworks.DataObjects.ProtocolSpecific.Profinet;

    /// <summary>
    /// GUI port for Obtanor address management; it needs the topology and data synchronization
    /// servers and provides data access and subscription services to its clients.
    /// </summary>
    [RequiredService("TopologyManagement", typeof(ITopologyManagementServer))]
    [RequiredService("DataSync", typeof(IDataSynchronizationServer))]
    [ProvidedService(typeof(IDataAccessServer), typeof(IDataAccessClient))]
    [ProvidedService(typeof(IExtendedBaseSubscriptionServer), typeof(IExtendedBaseSubscriptionClient))]
    public class PbAddressManagementGuiPort : DataAccessServerOnlinePortBase<PbAddressManagementSession>
	{
	    /// <summary>
	    /// Shared key: used both to match the service alias in InternalGetServiceClient and as the
	    /// init-data key in GetSessionInitData.
	    /// </summary>
	    public const string TopologyManagementAlias = "TopologyManagement";

		public PbAddressManagementGuiPort()
		{
			// Subscribing in the constructor means every connect or disconnect raised by the base
			// port reaches the session container.
			this.ConnectedIndication +=  new EventHandler(PbAddressManagementGuiPort_ConnectedIndication);
			this.DisconnectedIndication +=  new EventHandler(PbAddressManagementGuiPort_DisconnectedIndication);
		}

		#region Data Indication Event Handlers
		private void PbAddressManagementGuiPort_ConnectedIndication(object sender, EventArgs e)
		{
			// Dereferences PbAddressManagement with no check, so the session container must
			// already be populated when the event fires.
			this.SessionDataObjectContainer.PbAddressManagement.ConnectedIndication();
		}

		private void PbAddressManagementGuiPort_DisconnectedIndication(object sender, EventArgs e)
		{
			this.SessionDataObjectContainer.PbAddressManagement.DisconnectedIndication();
		}
		#endregion Data Indication Event Handlers
		protected PbAddressManagementSession SessionDataObjectContainer
		{
			// Hides the base property and casts it to the session type that this port is declared
			// with.
			get { return (PbAddressManagementSession)base.SessionDataObjectContainer; }
		}
		protected override BrinoLin.Services.AbstractService.IAbstractClient InternalGetServiceClient(string portAliasName, Type requestedService)
		{
		    // Both the alias and the requested interface must match; any other combination falls
		    // through to the base implementation.
		    if (portAliasName == TopologyManagementAlias && requestedService == typeof(ITopologyManagementServer))
			    return new BrinoLin.Services.Implementation.Clients.Extension.Fdt.Topology.TopologyManagementService.TopologyManagementClient();

			return base.InternalGetServiceClient (portAliasName, requestedService);
		}
		protected override void GetSessionInitData(RequiredServices requiredServices, IDictionary initData)
		{
            // The base call runs first so its entries are already in initData before the topology
            // server is added.
            base.GetSessionInitData(requiredServices, initData);

		    var topologyManagementServer = requiredServices.GetService(TopologyManagementAlias, typeof (ITopologyManagementServer));
            // The entry is added only when the server was resolved. IDictionary.Add throws if the
            // key is already present.
            if (topologyManagementServer != null)
                initData.Add(TopologyManagementAlias, topologyManagementServer);
		}
	}
}

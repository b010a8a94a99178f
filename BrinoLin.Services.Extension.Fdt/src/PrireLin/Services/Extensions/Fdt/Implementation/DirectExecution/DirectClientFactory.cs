/*
 * Creates remoting proxies that stand in for server interfaces and forward their calls through
 * OutgoingServerProxy to a target DTM. The factory keeps the sequence domain, the topology
 * management server and one serialization binder, and passes all three to every proxy it creates.
 */
using System;
using System.Reflection;
using System.Runtime.Remoting;

using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Services.AbstractService;
using BrinoLin.Services.Extension.Fdt.Topology;
using BrinoLin.Services.Extension.Fdt.Topology.TopologyManagementService;
using BrinoLin.Services.Implementation.Clients.Extension.Fdt.Topology.DirectExecutionService;

namespace PrireLin.Services.Extensions.Fdt.Implementation.DirectExecution
{
    public class DirectClientFactory
    {
        private readonly ITopologyManagementServer _topologyManagementServer;
        private readonly string _sequenceDomain;
        private readonly CustomSerializationBinder _binder;

        public DirectClientFactory(string sequenceDomain, ITopologyManagementServer topologyManagementServer)
        {
            // Only the topology server is checked for null; sequenceDomain is stored as given.
            DbC.RequireParameterNotNull(this, topologyManagementServer);
            _sequenceDomain = sequenceDomain;
            _topologyManagementServer = topologyManagementServer;
            _binder = new CustomSerializationBinder();
        }

        public void RegisterAssemblyForSerialization(Assembly assy)
        {
            // Registrations go into the binder that is shared with every proxy this factory
            // creates.
            _binder.RegisterAssemblyForSerialization(assy);
        }

        public IAbstractServer CreateServerProxy(Type serverType, IAbstractClient client, DtmInstance targetDtm, NestedCallHandle nestedCallHandle)
        {
            DbC.Require(this, serverType != null, "Type not set");
            DbC.Require(this, client != null, "Type not set");

            var proxy = new OutgoingServerProxy(serverType, _binder, client, targetDtm, _topologyManagementServer, _sequenceDomain, nestedCallHandle);
            // The transparent proxy is what callers use; calls on it reach
            // OutgoingServerProxy.Invoke.
            var transparentProxy = proxy.GetTransparentProxy() as MarshalByRefObject;
            return transparentProxy as IAbstractServer;
        }
    }
}

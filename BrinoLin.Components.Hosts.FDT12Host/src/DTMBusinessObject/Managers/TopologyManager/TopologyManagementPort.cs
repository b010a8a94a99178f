/*
 * Exposes the topology management server to a requesting client by borrowing it from the topology
 * manager of the DTM business object factory. The factory arrives through
 * InitializeServicesRequest. GetService then fetches the provided server under the port name,
 * binds the caller's client to it and records the returned connection id. Dispose hands that id
 * back to the topology manager, so it relies on both earlier steps having run.
 */
using System;

using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Module;
using BrinoLin.Frameworks.DeviceApplicationModules.BasicBaseModules;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Attributes;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Infrastructure.Logging;
using BrinoLin.Services.AbstractService;
using BrinoLin.Services.Extension.Fdt.Topology.TopologyManagementService;

namespace BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Managers.TopologyManager
{
	/// <summary>
	/// This class provides the interface for the Application for dealing with the 
    /// TopologyManagement tasks. The Methods correspond to the services described 
    /// in the specification.
	/// </summary>
    [ProvidedService(typeof(ITopologyManagementServer), typeof(ITopologyManagementClient))]
	public class TopologyManagementPort : DynamicPortBase
	{

        /// <summary>
        /// Set by GetService and returned to the caller. Each call overwrites it.
        /// </summary>
        private ITopologyManagementServer _TopologyManagementServer;
        /// <summary>
        /// Filled through the out parameter of InitializeProvidedServer. Dispose passes it to
        /// ReleaseProvidedServer.
        /// </summary>
        private int _TopologyManagementConnectionID;
        /// <summary>
        /// Assigned from the module data in InitializeServicesRequest. Both GetService and Dispose
        /// dereference it.
        /// </summary>
        private DTMBusinessObjectFactory _DTMBusinessObjectFactory;

		#region ctor

		/// <summary>
		/// Creates a new instance of <see cref="BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Managers.TopologyManager.TopologyManagementPort"/>.
		/// </summary>
		public TopologyManagementPort()
            : base(false)
		{
		}

		#endregion

		#region PortBase overrides

		/// <summary>
		/// Main initialization method for derived classes.
		/// </summary>
		protected override void Initialize()
		{

		}

		/// <summary>
		/// Main disposing method for derived classes.
		/// </summary>
		/// <param name="disposing"><code>true</code>, if called from <see cref="System.IDisposable.Dispose()"/> or <code>false</code>, if called from finalizer.</param>
		protected override void Dispose(bool disposing)
		{
            // Releases the connection recorded by the most recent GetService call before the base
            // disposes the port.
            _DTMBusinessObjectFactory.TopologyManager.ReleaseProvidedServer(_TopologyManagementConnectionID);

            // Runs after the release so that base cleanup comes last.
            base.Dispose(disposing);
		}
        #endregion

        #region BasePortImplementation overrides
        protected override void InitializeServicesRequest(RequiredServices requiredServices)
        {
            // The as-cast yields null when the module data is not a DTMBusinessObjectFactory.
            // Later calls through this field need a real factory.
            _DTMBusinessObjectFactory =
                requiredServices.GetModuleData() as DTMBusinessObjectFactory;

            // Completes the request synchronously, right after the factory reference is stored.
            InitializeServicesResponse();
        }

        public override IAbstractServer GetService(System.Type serviceName, IAbstractClient client)
        {
            // Only the topology management server type is handled here. Every other type is passed
            // to the base implementation.
            if (serviceName == typeof(ITopologyManagementServer))
            {
                // The server is looked up under the fixed name "TopologyManagementPort", and the
                // same name is used when it is initialized below.
                _TopologyManagementServer =
                _DTMBusinessObjectFactory.TopologyManager.GetProvidedServer(
                    "TopologyManagementPort",
                    typeof(ITopologyManagementServer)) as ITopologyManagementServer;

                // The lookup must have produced a server of the expected interface, because the
                // as-cast gives null otherwise.
                DbC.RequireMemberNotNull(this, _TopologyManagementServer);

                // The client is cast with as, so a client that does not implement
                // ITopologyManagementClient is passed on as null. The connection id written here
                // is what Dispose later releases.
                _DTMBusinessObjectFactory.TopologyManager.InitializeProvidedServer(
                        "TopologyManagementPort",
                        typeof(ITopologyManagementServer),
                        _TopologyManagementServer,
                        client as ITopologyManagementClient,
                        out _TopologyManagementConnectionID);
                return _TopologyManagementServer;
            }
            else
            {
                // Unhandled service types are resolved by DynamicPortBase.
                return base.GetService(serviceName, client);
            }
        }
        #endregion
    }
}

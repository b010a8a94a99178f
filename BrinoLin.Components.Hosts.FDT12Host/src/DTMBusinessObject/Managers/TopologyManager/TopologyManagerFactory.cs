/*
 * Builds the topology manager around one connector shared by three required-service wrappers
 * (topology events, direct execution, FDT 1.2.1 scanning), a provided topology-management service,
 * an action layer and a state machine. The required-service methods use the exact requested
 * service type to choose one wrapper, returning its client or binding or releasing its server.
 * GetProvidedServer creates a fresh provided-service object on each call. InitializeProvidedServer
 * then accepts only such an object, gives it a new id from the identifier factory and binds the
 * caller's client to it. Activate and Initialize do nothing. The deactivate and release requests
 * raise their events immediately instead of going through the connector.
 */
using System;

using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Types;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Types.Interfaces;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Module;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.FDTOutgoingCallAdapter;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Managers.Configuration;

using BrinoLin.Infrastructure.DesignByContract;

using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Managers.TopologyManager.StateMachine;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Managers.TopologyManager.StateMachine.ActionLayer;
using BrinoLin.Services.Extension.Fdt.Topology.TopologyEventsService;
using BrinoLin.Services.Extension.Fdt.Topology.DirectExecutionService;
using PrireLin.Services.Extension.Fdt.Topology.Fdt121ScanningService;

namespace BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Managers.TopologyManager
{
	internal class TopologyManagerFactory : ManagerFactoryBase
	{
		private readonly TopologyManagerConnector _TopologyManagerConnector;
		private readonly TopologyManagerStateMachine _StateMachine;
		/// <summary>
		/// Source of the serverId handed out for each initialized provided server.
		/// </summary>
		private readonly RequestIdentifierFactory _ServerIdentifierFactory;

		internal virtual TopologyManagerConnector TopologyManagerConnectorRef
		{
			get
			{
				return _TopologyManagerConnector;
			}
		}

		public TopologyManagerActionLayer _ActionLayer;
		public TopologyEventsRequiredService _TopologyEventsRequiredService;
		public DirectExecutionRequiredService _DirectExecutionRequiredService;
		public TopologyManagementProvidedService _TopologyManagementProvidedService;
		public Fdt121ScanningRequiredService _Fdt121ScanningRequiredService;
		/// <summary>
		/// Kept so that GetProvidedServer can build new provided-service objects after
		/// construction.
		/// </summary>
		private readonly HostRuntimeInformation _hostRuntimeInformation;

		public TopologyManagerFactory(DTMBusinessObjectFactory managers, HostRuntimeInformation hostRuntimeInformation, FdtOutgoingCallAdapterBase fdtOutgoingCallAdapter) : base(managers, hostRuntimeInformation, fdtOutgoingCallAdapter)
		{
			_hostRuntimeInformation = hostRuntimeInformation;
			_TopologyManagerConnector = new TopologyManagerConnector();
			_TopologyManagerConnector.Deactivated += new ManagerConnectorBase.DeactivatedHandler(_TopologyManagerConnector_Deactivated);
			_TopologyManagerConnector.Released += new ManagerConnectorBase.ReleasedHandler(_TopologyManagerConnector_Released);

			// The required services are created before the action layer, because its constructor
			// takes all three of them.
			_DirectExecutionRequiredService			= new DirectExecutionRequiredService(_TopologyManagerConnector);
			_TopologyEventsRequiredService			= new TopologyEventsRequiredService(_TopologyManagerConnector);
			_Fdt121ScanningRequiredService			= new Fdt121ScanningRequiredService(_TopologyManagerConnector);
			_TopologyManagementProvidedService		= new TopologyManagementProvidedService(_TopologyManagerConnector, hostRuntimeInformation);

			//Instantiate action layer
			this._ActionLayer						= new TopologyManagerActionLayer(hostRuntimeInformation, FdtOutgoingCallAdapter, _TopologyManagerConnector, _DirectExecutionRequiredService, _TopologyEventsRequiredService, _Fdt121ScanningRequiredService);

			//Instantiate state machine
			this._StateMachine						= new TopologyManagerStateMachine(hostRuntimeInformation, this._ActionLayer);

			//set state machine
			_TopologyManagerConnector.SetStateMachine(_StateMachine);

			_ServerIdentifierFactory				= new RequestIdentifierFactory();
		}

		protected override void Dispose(bool disposing)
		{
			_TopologyManagerConnector.Deactivated	-= new ManagerConnectorBase.DeactivatedHandler(_TopologyManagerConnector_Deactivated);
			_TopologyManagerConnector.Released		-= new ManagerConnectorBase.ReleasedHandler(_TopologyManagerConnector_Released);
			base.Dispose(disposing);
		}

		#region Client
		
		/// <summary>
		/// Matching uses exact Type equality, so a type derived from one of the three interfaces
		/// gets no client. In that case client stays null and DbC.Ensure fails; portName is
		/// ignored.
		/// </summary>
		protected internal sealed override BrinoLin.Services.AbstractService.IAbstractClient
			GetRequiredClient(string portName, Type serviceType)
		{
			BrinoLin.Services.AbstractService.IAbstractClient client = null;

			if(serviceType == typeof(ITopologyEventsServer))
			{
				client								= _TopologyEventsRequiredService.Client;
			}
			else if(serviceType == typeof(IDirectExecutionServer))
			{
				client								= _DirectExecutionRequiredService.Client;
			}
			else if(serviceType == typeof(IFdt121ScanningServer))
			{
				client								= _Fdt121ScanningRequiredService.Client;
			}

			DbC.Ensure(this, client != null, "The service type is not supported.");

			return client;
		}

		#endregion
		

		#region Required Server

		/// <summary>
		/// server and serviceType must be non-null, and server must implement the interface named
		/// by serviceType. For example, serviceType typeof(IFdt121ScanningServer) with a server
		/// that implements it initializes the scanning wrapper. Any other serviceType leaves
		/// isValidService false, and the final Ensure fails.
		/// </summary>
		protected internal sealed override void InitializeRequiredClient(string portName, Type serviceType, BrinoLin.Services.AbstractService.IAbstractServer server)
		{
			bool isValidService		= false;
			DbC.RequireParameterNotNull(this, server);
			DbC.RequireParameterNotNull(this, serviceType);

			if(serviceType == typeof(ITopologyEventsServer))
			{
				DbC.Require(this, server is ITopologyEventsServer,
					"Invalid service server. It doesn't implement ITopologyEventsServer.");
				_TopologyEventsRequiredService.Initialize(server as ITopologyEventsServer);
				isValidService							= true;
			}
			else if(serviceType == typeof(IDirectExecutionServer))
			{
				DbC.Require(this, server is IDirectExecutionServer,
					"Invalid service server. It doesn't implement IDirectExecutionServer.");
				_DirectExecutionRequiredService.Initialize(server as IDirectExecutionServer);
				isValidService							= true;
			}
			else if(serviceType == typeof(IFdt121ScanningServer))
			{
				DbC.Require(this, server is IFdt121ScanningServer,
					"Invalid service server. It doesn't implement IFdt121ScanningServer.");
				_Fdt121ScanningRequiredService.Initialize(server as IFdt121ScanningServer);
				isValidService							= true;
			}

			DbC.Ensure(this, isValidService,
				"The required client could not be initialized because of invalid service server instance.");
		}

		/// <summary>
		/// Dispatches on the same three types as InitializeRequiredClient but does no check on a
		/// server; an unrecognized type fails the final Ensure.
		/// </summary>
		protected internal sealed override void ReleaseRequiredClient(string portName, Type serviceType)
		{
			bool isValidService		= false;
			
			DbC.RequireParameterNotNull(this, serviceType);

			if(serviceType == typeof(ITopologyEventsServer))
			{
				_TopologyEventsRequiredService.Release();
				isValidService							= true;
			}
			else if(serviceType == typeof(IDirectExecutionServer))
			{
				_DirectExecutionRequiredService.Release();
				isValidService							= true;
			}
			else if(serviceType == typeof(IFdt121ScanningServer))
			{
				_Fdt121ScanningRequiredService.Release();
				isValidService							= true;
			}

			DbC.Ensure(this, isValidService,
				"The required client could not be initialized because of invalid service server instance.");
		}

		#endregion
		
		#region Provided Server

		/// <summary>
		/// Both parameters are ignored, and each call returns a new, uninitialized service instance
		/// that shares this factory's connector.
		/// </summary>
		protected internal sealed override BrinoLin.Services.AbstractService.IAbstractServer
			GetProvidedServer(string portName, Type serviceType)
		{
			return new TopologyManagementProvidedService(_TopologyManagerConnector, _hostRuntimeInformation);
		}

		protected internal sealed override void InitializeProvidedServer(string portName, Type serviceType, BrinoLin.Services.AbstractService.IAbstractServer server, BrinoLin.Services.AbstractService.IAbstractClient client, out int serverId)
		{
			// The comparison is on the exact runtime type, so a subclass instance is rejected as
			// well as a foreign server.
			DbC.Require(this, server.GetType() == typeof(TopologyManagementProvidedService),
				"Invalid server type found. Please use only server that was received by GetProvidedServer call.");

			DbC.Require(this, client is BrinoLin.Services.Extension.Fdt.Topology.TopologyManagementService.ITopologyManagementClient,
				"The service client should implement ITopologyManagementClient interface.");

			// The id is created before the server is initialized, so the caller's out value and
			// the server's id are the same number.
			serverId								= _ServerIdentifierFactory.Create();
			TopologyManagementProvidedService providedServer		= server as TopologyManagementProvidedService;
			providedServer.Initialize(serverId, client as BrinoLin.Services.Extension.Fdt.Topology.TopologyManagementService.ITopologyManagementClient);
		}

		protected internal sealed override void ReleaseProvidedServer(int serverId)
		{

		}

		#endregion
		
		#region Connector

		protected internal sealed override ISignalConnector GetSignalConnector()
		{
			return _TopologyManagerConnector;
		}

		#endregion
		
		#region Manager Actions

		/// <summary>
		/// Nothing runs when this manager is activated or initialized.
		/// </summary>
		protected internal sealed override void Activate()
		{}

		/// <summary>
		/// Deactivated is raised synchronously, without sending any signal to the connector or the
		/// state machine.
		/// </summary>
		protected internal sealed override void DeactivateRequest()
		{
			RaiseDeactivatedEvent();
		}

		protected internal sealed override void Initialize()
		{}

		/// <summary>
		/// Released is raised at once, in the same way as DeactivateRequest raises Deactivated.
		/// </summary>
		protected internal sealed override void ReleaseRequest()
		{
			RaiseReleasedEvent();
		}

		#endregion

		#region EventHandler
		

		/// <summary>
		/// These handlers forward completion reported by the connector, in addition to the direct
		/// raises in the request methods.
		/// </summary>
		private void _TopologyManagerConnector_Deactivated()
		{
			RaiseDeactivatedEvent();
		}

		private void _TopologyManagerConnector_Released()
		{
			RaiseReleasedEvent();
		}

		#endregion
	}
}

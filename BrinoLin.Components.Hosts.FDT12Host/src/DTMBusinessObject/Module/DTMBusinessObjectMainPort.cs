/*
 * Hosts a DTM business object as a module main port and connects its service ports to the business
 * object's managers. The host first calls GetServiceClient per declared port, which creates a
 * transparent client and records it in MainPortServices. InitializeServicesRequest then fetches
 * each server and, where both client and server exist, points the transparent client at the
 * manager's own client and hands the server to that manager. Activation, deactivation, port
 * release and disposal run as coroutine sequences that visit the manager factories one by one and
 * resume on their events. A counter of start requests shares one dynamically obtained
 * communication translation port.
 */
using System;

using Jigfdt;

using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Managers;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Managers.Configuration;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Managers.TopologyManager;

using BrinoLin.Frameworks.DeviceApplicationModules.BasicBaseModules;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Attributes;

using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.AsynchronousExecution.Implementation;
using static BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Logging;

using BrinoLin.Services;
using BrinoLin.Services.AbstractService;
using BrinoLin.Services.Application.Communication.UploadDownloadService;
using BrinoLin.Services.Application.DataAccess.BaseSubscriptionService;
using BrinoLin.Services.Application.DataAccess.DataAccessService;
using BrinoLin.Services.Application.UserInteraction.FunctionExecutionService;


using BrinoLin.Services.Extension.Fdt.Topology.DirectExecutionService;
using BrinoLin.Services.Extension.Fdt.Topology.TopologyEventsService;
using BrinoLin.Services.Extension.Fdt.Application.Communication.FdtCommunicationTranslationService;
using BrinoLin.Services.Extension.Fdt.Application.DataAccess.FdtAdapterService;

using BrinoLin.Services.Application.Communication.TransactionManagementService;
using PrireLin.Services.Extension.Fdt.Topology.Fdt121ScanningService;

using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Module.TransparentClients;


namespace BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Module
{
	/// <summary>
	/// Declares every port alias with the service type the module consumes; only FdtAdapterPort is
	/// mandatory. FunctionManager appears for three service types and is wired as one group,
	/// FDTChildCommunicationPort and FDTChildCommunicationPort2 together form the child
	/// communication port, and FDTCommunicationTranslationPort is dynamic, so it is connected by
	/// the start-dynamic-services sequence rather than in InitializeServicesRequest.
	/// </summary>
	[RequiredService("FdtAdapterPort", typeof(IFdtAdapterServer))]
	[OptionallyRequiredService("Fdt121ScanningPort", typeof(IFdt121ScanningServer))]
	
	[OptionallyRequiredService("FunctionManager", typeof(IFunctionExecutionServer))]
	[OptionallyRequiredService("FunctionManager", typeof(IDataAccessServer))]
	[OptionallyRequiredService("FunctionManager", typeof(IBaseSubscriptionServer))]

	[OptionallyDynamicRequiredService("FDTCommunicationTranslationPort", typeof(IFdtCommunicationTranslationServer))]
	
	[OptionallyRequiredService("UploadDownloadPort", typeof(IUploadDownloadServer))]	
	
	[OptionallyRequiredService("FDTChildCommunicationPort", typeof(ITransactionManagementServer))]
	[OptionallyRequiredService("FDTChildCommunicationPort2", typeof(IFdtCommunicationTranslationServer))]
	
	[OptionallyRequiredService("DirectExecutionPort", typeof(IDirectExecutionServer))]
	[OptionallyRequiredService("FDTTopologyEventsPort", typeof(ITopologyEventsServer))]
	
	[OptionallyRequiredService("FdtAdapterDataSetPort", typeof(IBaseSubscriptionServer))]	
	
	public class DTMBusinessObjectMainPort : MainPortBase
	{
		/// <summary>
		/// Taken from the module data in InitializeServicesRequest; supplies the manager factories
		/// that every connect, release, deactivate and activate step works on.
		/// </summary>
		private DTMBusinessObjectFactory _DTMBusinessObjectFactory;
		/// <summary>
		/// Holds, per port, the transparent client created in GetServiceClient and the server
		/// fetched in InitializeServicesRequest; Dispose reads the server fields to decide which
		/// clients to release.
		/// </summary>
		private MainPortServices _MainPortServices;
		/// <summary>
		/// Request identifier of the running deactivation sequence; ManagerFactory_Deactivated
		/// resumes exactly this sequence, so only one deactivation can be resumed at a time.
		/// </summary>
		private int _DeactiveRequestId;
		/// <summary>
		/// Request identifier of the running release sequence, resumed by ManagerFactory_Released.
		/// </summary>
		private int _ReleaseRequestId;
		/// <summary>
		/// Number of outstanding start requests for the dynamic services; a value above zero means
		/// the dynamic port is connected. Each start adds one, each single release subtracts one,
		/// and a port-release request from the state machine sets it to zero.
		/// </summary>
		private int _DynamicServiceRequests;
		/// <summary>
		/// True while at least one start request is outstanding, for example after two starts and
		/// one release the count is 1 and this stays true.
		/// </summary>
		private bool DynamicServicesInitialized { get => _DynamicServiceRequests > 0;  }
		/// <summary>
		/// Request identifier of a start sequence suspended because no ApplicationServer was
		/// available yet; -1 means none is waiting.
		/// </summary>
		private int _StartDynamicServiceRequestId;
		
		#region lifecycle
		/// <summary>
		/// Creates the per-port store and subscribes to the state machine requests; the counters
		/// are reset here so that no dynamic service is considered started and no start sequence is
		/// considered waiting.
		/// </summary>
		protected override void Initialize()
		{	
			_MainPortServices = new MainPortServices();

			StatemachineContribution.ModuleActivateRequest += StatemachineContribution_ModuleActivateRequest;
            StatemachineContribution.ModuleDeactivateRequest += StatemachineContribution_ModuleDeactivateRequest;
			StatemachineContribution.ModuleReleasePortsRequest += ReleaseDynamicServicesRequest;

            _DynamicServiceRequests = 0;
            _StartDynamicServiceRequestId = -1;
		}
		
		/// <summary>
		/// Releases all managers first and only then returns the individual required clients, each
		/// only for ports whose server was actually obtained during InitializeServicesRequest.
		/// </summary>
		protected override void Dispose( bool disposing )
		{			
			ReleaseManagers();
			
			// Both child communication clients are released together and only when both servers
			// were present, matching the two separate connects done for FDTChildCommunicationPort
			// and FDTChildCommunicationPort2.
			if(_MainPortServices.FDTChildCommunicationPort.FdtCommunicationTranslationServer != null &&
			   _MainPortServices.FDTChildCommunicationPort.TransactionManagementServer != null)
			{
				_DTMBusinessObjectFactory.CommunicationManager.ReleaseRequiredClient("FDTChildCommunicationPort2",typeof(IFdtCommunicationTranslationServer));
				_DTMBusinessObjectFactory.CommunicationManager.ReleaseRequiredClient("FDTChildCommunicationPort",typeof(ITransactionManagementServer));
			}
			
			if(_MainPortServices.FDTTopologyEventsPort.TopologyEventsServer != null)
				_DTMBusinessObjectFactory.TopologyManager.ReleaseRequiredClient("FDTTopologyEventsPort",typeof(ITopologyEventsServer));
				
            if (_MainPortServices.DirectExecutionPort.DirectExecutionServer != null)
                _DTMBusinessObjectFactory.TopologyManager.ReleaseRequiredClient("DirectExecutionPort", typeof(IDirectExecutionServer));
			
			if(_MainPortServices.FdtAdapterPort.FdtAdapterServer != null)
					_DTMBusinessObjectFactory.ParameterManager.ReleaseRequiredClient("FdtAdapterPort",typeof(IFdtAdapterServer));	
					
			if(_MainPortServices.Fdt121ScanningPort.ScanningServer != null)
					_DTMBusinessObjectFactory.TopologyManager.ReleaseRequiredClient("Fdt121ScanningPort",typeof(IFdt121ScanningServer));	
			
			// Releases only the subscription client of the function manager when that server
			// exists but at least one of the other two function servers is missing.
			if(_MainPortServices.FunctionManagmentPort.BaseSubscriptionServer != null
			   && (_MainPortServices.FunctionManagmentPort.DataAccessServer == null
			       || _MainPortServices.FunctionManagmentPort.FunctionExecutionServer == null))
			    _DTMBusinessObjectFactory.FunctionManager.ReleaseRequiredClient("FunctionManager",typeof(IBaseSubscriptionServer));


			// This block releases the function manager clients only when servers were obtained for
			// the function services. The subscription release above it runs only when this block does not.
			if (_MainPortServices.FunctionManagmentPort.DataAccessServer != null
			    && _MainPortServices.FunctionManagmentPort.DataAccessServer != null
			    && _MainPortServices.FunctionManagmentPort.FunctionExecutionServer != null)
                {					
                    _DTMBusinessObjectFactory.FunctionManager.ReleaseRequiredClient("FunctionManager",typeof(IFunctionExecutionServer));
                    _DTMBusinessObjectFactory.FunctionManager.ReleaseRequiredClient("FunctionManager",typeof(IDataAccessServer));
                    _DTMBusinessObjectFactory.FunctionManager.ReleaseRequiredClient("FunctionManager",typeof(IBaseSubscriptionServer));
			    }

			// Disposes the port store after all releases, since the checks above still read its
			// server fields.
			_MainPortServices.Dispose();
			
			base.Dispose (disposing);
		}		
		#endregion
		
		/// <summary>
		/// Called by the host once clients exist; for each port it fetches the server, and connects
		/// only when GetServiceClient earlier created a client for that alias and a server is
		/// present. Ports fetched with the extra true argument are the optionally required ones;
		/// FdtAdapterPort, the only RequiredService, is fetched without it and wired
		/// unconditionally.
		/// </summary>
		protected override void InitializeServicesRequest(RequiredServices requiredServices)
		{
			// The module data must be the DTM business object factory; the assertion below stops
			// initialization otherwise.
			_DTMBusinessObjectFactory = requiredServices.GetModuleData() as DTMBusinessObjectFactory;
			
			DbC.Assert(this, _DTMBusinessObjectFactory != null, "Value should be not null.");
			
			// Passes this module's ResourceManager to the runtime information before any manager
			// client is connected.
			_DTMBusinessObjectFactory.HostRuntimeInformation.ResourceManager = ResourceManager;

			ManagerFactoryBase parameterManagerFactory = _DTMBusinessObjectFactory.ParameterManager;
			ManagerFactoryBase functionManagerFactory = _DTMBusinessObjectFactory.FunctionManager;

			// Counts how many of the three function services were wired; checked below so that
			// either none or all three are connected.
			int countIsFdt = 0;

			#region FunctionManagement
			//Anfang FunctionManagement-Service	
			_MainPortServices.FunctionManagmentPort.FunctionExecutionServer = requiredServices.GetService("FunctionManager",typeof(IFunctionExecutionServer), true) as IFunctionExecutionServer;
			
			// Each function service is wired to the function manager factory under the same alias
			// "FunctionManager", distinguished only by the service type.
			if(_MainPortServices.FunctionManagmentPort.FunctionExecutionClient != null && _MainPortServices.FunctionManagmentPort.FunctionExecutionServer != null)
			{
				// One increment per connected function service; with all three servers and clients
				// present the count ends at 3.
				countIsFdt++;
				TransparentBaseClient transparentClient = _MainPortServices.FunctionManagmentPort.FunctionExecutionClient as TransparentBaseClient;						
				// The connect step needs a TransparentBaseClient because only that type offers
				// SetClient to forward to the manager's client.
				DbC.Require(this,transparentClient != null, "client must be derived from TransparentClients.TransparentBaseClient");
				
				ConnectRequiredClient(functionManagerFactory, "FunctionManager",typeof(IFunctionExecutionServer), transparentClient, _MainPortServices.FunctionManagmentPort.FunctionExecutionServer);
				
			}
			
			_MainPortServices.FunctionManagmentPort.DataAccessServer = requiredServices.GetService("FunctionManager",typeof(IDataAccessServer), true) as IDataAccessServer;
			
			if(_MainPortServices.FunctionManagmentPort.DataAccessClient != null && _MainPortServices.FunctionManagmentPort.DataAccessServer != null)
			{
				countIsFdt++;
				TransparentBaseClient transparentClient = _MainPortServices.FunctionManagmentPort.DataAccessClient as TransparentBaseClient;						
				DbC.Require(this,transparentClient != null, "client must be derived from TransparentClients.TransparentBaseClient");
				
				ConnectRequiredClient(functionManagerFactory, "FunctionManager",typeof(IDataAccessServer), transparentClient, _MainPortServices.FunctionManagmentPort.DataAccessServer);
			}

			_MainPortServices.FunctionManagmentPort.BaseSubscriptionServer = requiredServices.GetService("FunctionManager",typeof(IBaseSubscriptionServer), true) as IBaseSubscriptionServer;
			
			if(_MainPortServices.FunctionManagmentPort.BaseSubscriptionClient != null && _MainPortServices.FunctionManagmentPort.BaseSubscriptionServer != null)
			{
				countIsFdt++;
				TransparentBaseClient transparentClient = _MainPortServices.FunctionManagmentPort.BaseSubscriptionClient as TransparentBaseClient;						
				DbC.Require(this,transparentClient != null, "client must be derived from TransparentClients.TransparentBaseClient");
				
				ConnectRequiredClient(functionManagerFactory, "FunctionManager",typeof(IBaseSubscriptionServer), transparentClient, _MainPortServices.FunctionManagmentPort.BaseSubscriptionServer);
			}

			// With two of three function services present, for example only data access and
			// subscription, countIsFdt is 2 and this assertion fails.
			DbC.Assert(this, countIsFdt == 0 || countIsFdt == 3, "Either no server is configured (no functions available) or all three are present (regular DTM with functions). Any other combination makes no sense.");
			//Ende FunctionManagement-Service
			#endregion

			_MainPortServices.UploadDownloadPort.UploadDownloadServer = requiredServices.GetService("UploadDownloadPort",typeof(IUploadDownloadServer), true) as IUploadDownloadServer;
			
			// Upload/download goes to the parameter manager factory, the same factory that
			// receives the FDT adapter ports.
			if(_MainPortServices.UploadDownloadPort.UploadDownloadClient != null && _MainPortServices.UploadDownloadPort.UploadDownloadServer != null)
			{
				TransparentBaseClient transparentClient = _MainPortServices.UploadDownloadPort.UploadDownloadClient as TransparentBaseClient;						
				DbC.Require(this,transparentClient != null, "client must be derived from TransparentClients.UploadDownloadClient");
				
				ConnectRequiredClient(parameterManagerFactory, "UploadDownloadPort",typeof(IUploadDownloadServer), transparentClient, _MainPortServices.UploadDownloadPort.UploadDownloadServer);
			}
			
			#region Topology
			//Anfang Topology-Service
			ManagerFactoryBase topologyManagerFactory = _DTMBusinessObjectFactory.TopologyManager;
			
			// Topology events are wired to the topology manager factory, which also receives the
			// direct execution and scanning ports.
			_MainPortServices.FDTTopologyEventsPort.TopologyEventsServer = requiredServices.GetService("FDTTopologyEventsPort",typeof(ITopologyEventsServer), true) as ITopologyEventsServer;
			
			if(_MainPortServices.FDTTopologyEventsPort.TopologyEventsClient != null && _MainPortServices.FDTTopologyEventsPort.TopologyEventsServer != null)
			{
				TransparentBaseClient transparentClient = _MainPortServices.FDTTopologyEventsPort.TopologyEventsClient as TransparentBaseClient;						
				DbC.Require(this,transparentClient != null, "client must be derived from TransparentClients.TransparentBaseClient");
				
				ConnectRequiredClient(topologyManagerFactory, "FDTTopologyEventsPort",typeof(ITopologyEventsServer), transparentClient, _MainPortServices.FDTTopologyEventsPort.TopologyEventsServer);
			}

			//Ende Topology-Service
			#endregion
			
			#region Communication
			//Anfang Communication-Service
			ManagerFactoryBase communicationManagerFactory = _DTMBusinessObjectFactory.CommunicationManager;

			// The transaction management service and the translation service are fetched under two
			// aliases but stored in one child communication entry, both served by the
			// communication manager factory.
			_MainPortServices.FDTChildCommunicationPort.TransactionManagementServer = requiredServices.GetService("FDTChildCommunicationPort",typeof(ITransactionManagementServer), true) as ITransactionManagementServer;
			
			if(_MainPortServices.FDTChildCommunicationPort.TransactionManagementClient != null && _MainPortServices.FDTChildCommunicationPort.TransactionManagementServer != null)
			{
				TransparentBaseClient transparentClient = _MainPortServices.FDTChildCommunicationPort.TransactionManagementClient as TransparentBaseClient;						
				DbC.Require(this,transparentClient != null, "client must be derived from TransparentClients.TransparentBaseClient");
				
				ConnectRequiredClient(communicationManagerFactory, "FDTChildCommunicationPort",typeof(ITransactionManagementServer), transparentClient, _MainPortServices.FDTChildCommunicationPort.TransactionManagementServer);
			}
			
			_MainPortServices.FDTChildCommunicationPort.FdtCommunicationTranslationServer = requiredServices.GetService("FDTChildCommunicationPort2",typeof(IFdtCommunicationTranslationServer), true) as IFdtCommunicationTranslationServer;
			
			if(_MainPortServices.FDTChildCommunicationPort.FdtCommunicationTranslationClient != null && _MainPortServices.FDTChildCommunicationPort.FdtCommunicationTranslationServer != null)
			{
				TransparentBaseClient transparentClient = _MainPortServices.FDTChildCommunicationPort.FdtCommunicationTranslationClient as TransparentBaseClient;						
				DbC.Require(this,transparentClient != null, "client must be derived from TransparentClients.TransparentBaseClient");
				
				ConnectRequiredClient(communicationManagerFactory, "FDTChildCommunicationPort2",typeof(IFdtCommunicationTranslationServer), transparentClient, _MainPortServices.FDTChildCommunicationPort.FdtCommunicationTranslationServer);
			}		
			
			//Ende Communication-Service
			#endregion

			#region FDT121ExtensionService
			ManagerFactoryBase fdt121DirectExecutionClient = _DTMBusinessObjectFactory.TopologyManager;
			
			_MainPortServices.DirectExecutionPort.DirectExecutionServer = requiredServices.GetService("DirectExecutionPort",typeof(IDirectExecutionServer), true) as IDirectExecutionServer;
			
			if(_MainPortServices.DirectExecutionPort.DirectExecutionClient != null && _MainPortServices.DirectExecutionPort.DirectExecutionServer != null)
			{
				TransparentBaseClient transparentClient = _MainPortServices.DirectExecutionPort.DirectExecutionClient as TransparentBaseClient;						
				DbC.Require(this,transparentClient != null, "client must be derived from TransparentClients.TransparentBaseClient");
				
				ConnectRequiredClient(fdt121DirectExecutionClient, "DirectExecutionPort",typeof(IDirectExecutionServer), transparentClient, _MainPortServices.DirectExecutionPort.DirectExecutionServer);
			}
			#endregion

            #region FDT
			
			// Mandatory port: unlike the others there is no null check, so GetServiceClient must
			// already have created the FDT adapter client or the Require below fails.
			_MainPortServices.FdtAdapterPort.FdtAdapterServer = requiredServices.GetService("FdtAdapterPort",typeof(IFdtAdapterServer)) as IFdtAdapterServer;
			TransparentBaseClient fdtAdapterClient = _MainPortServices.FdtAdapterPort.FdtAdapterClient as TransparentBaseClient;						
			DbC.Require(this,fdtAdapterClient != null, "client must be derived from TransparentClients.TransparentBaseClient");
			ConnectRequiredClient(parameterManagerFactory, "FdtAdapterPort",typeof(IFdtAdapterServer), fdtAdapterClient, _MainPortServices.FdtAdapterPort.FdtAdapterServer);
			
			// The data set subscription is an optional second port of the parameter manager,
			// separate from the function manager subscription.
			_MainPortServices.FdtAdapterDataSetPort.BaseSubscriptionServer = requiredServices.GetService("FdtAdapterDataSetPort",typeof(IBaseSubscriptionServer), true) as IBaseSubscriptionServer;
			
			if(_MainPortServices.FdtAdapterDataSetPort.BaseSubscriptionClient != null && _MainPortServices.FdtAdapterDataSetPort.BaseSubscriptionServer != null)
			{
				TransparentBaseClient transparentClient = _MainPortServices.FdtAdapterDataSetPort.BaseSubscriptionClient as TransparentBaseClient;						
				DbC.Require(this,transparentClient != null, "client must be derived from TransparentClients.TransparentBaseClient");
				
				ConnectRequiredClient(parameterManagerFactory, "FdtAdapterDataSetPort",typeof(IBaseSubscriptionServer), transparentClient, _MainPortServices.FdtAdapterDataSetPort.BaseSubscriptionServer);
			}
			
			#endregion
			
			#region FDT121Extension
			// The scanning extension uses the topology manager factory kept from the topology
			// section.
			_MainPortServices.Fdt121ScanningPort.ScanningServer = requiredServices.GetService("Fdt121ScanningPort",typeof(IFdt121ScanningServer), true) as IFdt121ScanningServer;

			if(_MainPortServices.Fdt121ScanningPort.ScanningClient != null && _MainPortServices.Fdt121ScanningPort.ScanningServer != null)
			{
				TransparentBaseClient transparentClient = _MainPortServices.Fdt121ScanningPort.ScanningClient as TransparentBaseClient;						
				DbC.Require(this,transparentClient != null, "client must be derived from TransparentClients.TransparentBaseClient");
				
				ConnectRequiredClient(topologyManagerFactory, "Fdt121ScanningPort", typeof(IFdt121ScanningServer), transparentClient, _MainPortServices.Fdt121ScanningPort.ScanningServer);				
			}
			#endregion

			// Module name and application server are published only after all ports are wired,
			// right before the response tells the host initialization is done.
			_DTMBusinessObjectFactory.HostRuntimeInformation.ModuleId = ModuleName;
			_DTMBusinessObjectFactory.HostRuntimeInformation.ApplicationServer = ApplicationServer;
			
			InitializeServicesResponse();
			
		}
		
		#region GetServicesClient
		/// <summary>
		/// Creates the transparent client the host will connect for a port alias and service type,
		/// and records it in the port store so InitializeServicesRequest or the dynamic start
		/// sequence can later point it at a manager. Unknown combinations fall back to the base
		/// class.
		/// </summary>
		public override IAbstractClient GetServiceClient(string PortAliasName, Type RequestedService)
		{
			IAbstractClient serviceClient = null;
			
			if(PortAliasName == "UploadDownloadPort"&& RequestedService == typeof(IUploadDownloadServer))
			{
				serviceClient = new TransparentUploadDownloadClient();
				_MainPortServices.UploadDownloadPort.UploadDownloadClient = serviceClient as IUploadDownloadClient;
			}
			
			// One alias yields a different client per requested service type, for example
			// FunctionManager with IDataAccessServer returns a TransparentDataAccessClient.
			if(PortAliasName == "FunctionManager")
			{
				if (RequestedService == typeof(IFunctionExecutionServer))
				{
					serviceClient = new TransparentFunctionExecutionClient();
					_MainPortServices.FunctionManagmentPort.FunctionExecutionClient = serviceClient as IFunctionExecutionClient;
				}
				
				if (RequestedService == typeof(IDataAccessServer))
				{
					serviceClient = new TransparentDataAccessClient();
					_MainPortServices.FunctionManagmentPort.DataAccessClient = serviceClient as IDataAccessClient;
				}
				
				if (RequestedService == typeof(IBaseSubscriptionServer))
				{
					serviceClient = new TransparentBaseSubscriptionClient();
					_MainPortServices.FunctionManagmentPort.BaseSubscriptionClient = serviceClient as IBaseSubscriptionClient;
				}
			}
			
			
			if(PortAliasName == "FDTTopologyEventsPort" && RequestedService == typeof(ITopologyEventsServer))
			{
				serviceClient = new TransparentTopologyEventsClient();
				_MainPortServices.FDTTopologyEventsPort.TopologyEventsClient = serviceClient as ITopologyEventsClient;
			}

            if (PortAliasName == "DirectExecutionPort" && RequestedService == typeof(IDirectExecutionServer))
            {
                serviceClient = new TransparentDirectExecutionClient();
                _MainPortServices.DirectExecutionPort.DirectExecutionClient = serviceClient as IDirectExecutionClient;
            }
			
			if(PortAliasName == "FDTChildCommunicationPort")
			{
				if(RequestedService == typeof(ITransactionManagementServer))
				{
					serviceClient = new TransparentTransactionManagementClient();
					_MainPortServices.FDTChildCommunicationPort.TransactionManagementClient = serviceClient as ITransactionManagementClient;
				}
				
			}
			
			// Translation for the child side and for FDTCommunicationTranslationPort create the
			// same client type but store it in different entries, child versus parent
			// communication port.
			if(PortAliasName == "FDTChildCommunicationPort2" &&
			   RequestedService == typeof(IFdtCommunicationTranslationServer))
		   	{
				serviceClient = new TransparentFDTCommTranslationClient();
				_MainPortServices.FDTChildCommunicationPort.FdtCommunicationTranslationClient = serviceClient as IFdtCommunicationTranslationClient;
		    }

			if(PortAliasName == "FdtAdapterPort" &&
			   RequestedService == typeof(IFdtAdapterServer))
		   	{
				serviceClient = new TransparentFdtAdapterClient();
				_MainPortServices.FdtAdapterPort.FdtAdapterClient = serviceClient as IFdtAdapterClient;
		    }

			if(PortAliasName == "FdtAdapterDataSetPort" &&
			   RequestedService == typeof(IBaseSubscriptionServer))
		   	{
				serviceClient = new TransparentBaseSubscriptionClient();
				_MainPortServices.FdtAdapterDataSetPort.BaseSubscriptionClient = serviceClient as IBaseSubscriptionClient;
		    }

			if(PortAliasName == "FDTCommunicationTranslationPort" &&
			   RequestedService == typeof(IFdtCommunicationTranslationServer))
		   	{
				serviceClient = new TransparentFDTCommTranslationClient();
				_MainPortServices.FDTParentCommunicationPort.FdtCommunicationTranslationClient = serviceClient as IFdtCommunicationTranslationClient;
		    }

		    if (PortAliasName == "Fdt121ScanningPort" &&
			    RequestedService == typeof(IFdt121ScanningServer))
		    {
				serviceClient = new TransparentFdt121ScanningClient();
                _MainPortServices.Fdt121ScanningPort.ScanningClient = serviceClient as IFdt121ScanningClient;
		    }

			// Only when no branch above matched is the base implementation asked, so a recognised
			// alias with an unmatched type also falls through here.
			if (serviceClient == null)
			{
				serviceClient = base.GetServiceClient(PortAliasName, RequestedService);
			}
			
			
			return serviceClient;
		}
		#endregion

		/// <summary>
		/// Entry point of the start-dynamic-services coroutine: a null context is replaced by a
		/// fresh one, a disposed one is rejected, and the proxy is registered as the function
		/// CoRoutine re-enters on each resume.
		/// </summary>
		internal void Sequence_StartDynamicServices(SequenceContext context)
		{
			if (context == null)
				context = new SequenceContext();
			if (context.IsDisposed())
				throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
			context.ContextInformation.SequenceFunction = Sequence_StartDynamicServices_Proxy;
			CoRoutine.ExecuteSequence(context);
		}

		/// <summary>
		/// Marked as the sequence implementation; every (re)entry of the coroutine arrives here and
		/// goes straight to the implementation.
		/// </summary>
		[SequenceImplementationFound]
		private void Sequence_StartDynamicServices_Proxy(SequenceContext context)
		{
			Sequence_StartDynamicServices_Impl(context);
		}

		/// <summary>
		/// Connects the dynamic parent translation port once per series of start requests. It may
		/// suspend twice: at position 1 until an ApplicationServer exists, at position 2 until the
		/// child sequence fetching the dynamic services returns.
		/// </summary>
		private void Sequence_StartDynamicServices_Impl(SequenceContext context)
		{
			RequiredServices requiredServices;
			ManagerFactoryBase communicationManagerFactory;
			TransparentBaseClient transparentClient;

			// ExecutionPosition tells where to resume: below 0 the sequence was never started,
			// above 2 it is already past its last wait, and 1 or 2 jump to the code after the
			// matching wait.
			if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();
			context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
			if (context.ExecutionPosition > 2) throw new ExecutionFinishedException();
			if (context.ExecutionPosition == 1) goto AfterWaitingPosition1;
			if (context.ExecutionPosition == 2) goto AfterWaitingPosition2;

			// A later start request only raises the count; for example a second start finds the
			// count at 1, sets it to 2 and finishes without reconnecting.
			if (DynamicServicesInitialized)
			{
				_DynamicServiceRequests++;
				goto Finished;
			}

			// The count is raised before the first yield. A second caller arriving while this
			// one is suspended then takes the branch above and does not connect the port a
			// second time.
			_DynamicServiceRequests++;

			// With an application server already present the wait for module activation is
			// skipped.
			if (ApplicationServer != null)
				goto GetDynamicServices;

			// Stores this request so StatemachineContribution_ModuleActivateRequest can resume it;
			// WaitForResponse returning true means the sequence is suspended and the method must
			// return now.
			_StartDynamicServiceRequestId = context.RequestIdentifier;
			context.Yield();
			if (context.WaitForResponse(1)) return;
			context.BreakAfterYield = true;
		// Resumed after activation; clearing the stored id stops a later activation from resuming
		// this sequence again.
		AfterWaitingPosition1:
			_StartDynamicServiceRequestId = -1;

		// A child sequence obtains the dynamic services; its result arrives in ExecutionResult at
		// position 2.
		GetDynamicServices:
			this.Sequence_GetDynamicServices(context.NewChild()); 
			context.Yield();
			if (context.WaitForResponse(2)) return;
			context.BreakAfterYield = true;
		// The child result is the RequiredServices holding the dynamic translation server.
		AfterWaitingPosition2:

			requiredServices = context.ExecutionResult.ToObject() as RequiredServices;
			
			communicationManagerFactory = _DTMBusinessObjectFactory.CommunicationManager;
			
			_MainPortServices.FDTParentCommunicationPort.FdtCommunicationTranslationServer = requiredServices.GetService("FDTCommunicationTranslationPort", typeof(IFdtCommunicationTranslationServer)) as IFdtCommunicationTranslationServer;
			
			// Connects only if GetServiceClient created a client for
			// FDTCommunicationTranslationPort; the server itself is not checked here.
			if(_MainPortServices.FDTParentCommunicationPort.FdtCommunicationTranslationClient != null)
			{
				transparentClient = _MainPortServices.FDTParentCommunicationPort.FdtCommunicationTranslationClient as TransparentBaseClient;						
				DbC.Require(this,transparentClient != null, "client must be derived from TransparentClients.TransparentBaseClient");
				
				ConnectRequiredClient(communicationManagerFactory, "FDTCommunicationTranslationPort",typeof(IFdtCommunicationTranslationServer), transparentClient, _MainPortServices.FDTParentCommunicationPort.FdtCommunicationTranslationServer);
			}

		Finished:
			context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
		}

		/// <summary>
		/// Entry point of the coroutine that ends one start request of the dynamic services, set up
		/// the same way as the start entry point.
		/// </summary>
		internal void Sequence_ReleaseDynamicService(SequenceContext context)
		{
			if (context == null)
				context = new SequenceContext();
			if (context.IsDisposed())
				throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
			context.ContextInformation.SequenceFunction = Sequence_ReleaseDynamicService_Proxy;
			CoRoutine.ExecuteSequence(context);
		}

		[SequenceImplementationFound]
		private void Sequence_ReleaseDynamicService_Proxy(SequenceContext context)
		{
			Sequence_ReleaseDynamicService_Impl(context);
		}

		/// <summary>
		/// Lowers the start count by one and disconnects the dynamic translation port only when the
		/// last request ends. For example, with a count of 2 the first call leaves 1 and finishes;
		/// the second brings it to 0, waits for the child sequence at position 1 and then releases
		/// the client.
		/// </summary>
		private void Sequence_ReleaseDynamicService_Impl(SequenceContext context)
		{
			if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();
			context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
			if (context.ExecutionPosition > 1) throw new ExecutionFinishedException();
			if (context.ExecutionPosition == 1) goto AfterWaitingPosition1;

			// With no outstanding start request the call does nothing, so the count never goes
			// below zero.
			if(!DynamicServicesInitialized)
				goto Finished;

			_DynamicServiceRequests--;
			
			if (DynamicServicesInitialized)
				goto Finished;

			// dynamischer Dienst muss auch deinitialisiert sein
			Sequence_ReleaseDynamicServices(context.NewChild());
			context.Yield();
			if (context.WaitForResponse(1)) return;
			context.BreakAfterYield = true;
		AfterWaitingPosition1:
			
			ManagerFactoryBase communicationManagerFactory = _DTMBusinessObjectFactory.CommunicationManager;
			// Returns the dynamic translation client to the communication manager factory after
			// the child sequence has finished.
			communicationManagerFactory.ReleaseRequiredClient("FDTCommunicationTranslationPort",typeof(IFdtCommunicationTranslationServer));

		Finished:
			context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
		}

		#region Multiple Port - Connector
		/// <summary>
		/// Gives other code in this assembly access to the per-port clients and servers.
		/// </summary>
		internal MainPortServices Services { get => _MainPortServices; }
		#endregion
		
		#region NoApplicationServerAvailableException
		/// <summary>
		/// Answers the state machine's activation: a start sequence parked for lack of an
		/// application server is resumed first, then every manager factory is activated in array
		/// order and success is reported.
		/// </summary>
		private void StatemachineContribution_ModuleActivateRequest(int RequestId)
		{
			// trigger to handle dynamic services in cases:
			//		SwitchOnNoApplicationServerAvailableException
			//		SwitchOffNoApplicationServerAvailableException
			if (_StartDynamicServiceRequestId != -1)
				CoRoutine.ContinueSequence(_StartDynamicServiceRequestId);

			foreach (ManagerFactoryBase managerFactory in _DTMBusinessObjectFactory.ManagerFactories)
			    managerFactory.Activate();
			
			StatemachineContribution.ModuleActivateResponse(RequestId,CoDIAException.Success);
		}
		#endregion

		#region Deactivierung & De-Komponentierung

		/// <summary>
		/// Runs deactivation in the shutdown sequence domain, passing the state machine's request
		/// id as the sequence parameter.
		/// </summary>
		private void StatemachineContribution_ModuleDeactivateRequest(int RequestId) => Sequence_Deactivate(new SequenceContext(SequenceDomainShutdown), RequestId);
		
		/// <summary>
		/// Entry point of the deactivation coroutine; the request id travels as a sequence
		/// parameter so the proxy can hand it back on every re-entry.
		/// </summary>
		private void Sequence_Deactivate(SequenceContext context, int stateMachineDeactivationRequestId)
		{
			if (context == null)
				context = new SequenceContext();
			if (context.IsDisposed())
				throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
			context.ContextInformation.SequenceFunction = Sequence_Deactivate_Proxy;
			CoRoutine.ExecuteSequence(context, stateMachineDeactivationRequestId);
		}

		/// <summary>
		/// Reads the request id from the sequence parameters on each entry, including resumes after
		/// a manager has finished deactivating.
		/// </summary>
		[SequenceImplementationFound]
		[SynchronousExecutionAllowed]
		private void Sequence_Deactivate_Proxy(SequenceContext context)
		{
			object[] parameters = context.SequenceParameters;
			Sequence_Deactivate_Impl(context, (int)parameters[0]);
		}

		/// <summary>
		/// Deactivates the manager factories strictly one after another in array order, waiting for
		/// each one's Deactivated event before starting the next, and answers the state machine
		/// only when all are done.
		/// </summary>
		private void Sequence_Deactivate_Impl(SequenceContext context, int stateMachineDeactivationRequestId)
		{
			int managerIndex = 0;
			ManagerFactoryBase managerFactory;

			if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();
			context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
			if (context.ExecutionPosition > 1) throw new ExecutionFinishedException();
			// Locals are reset on every re-entry, so on resume the current manager index is
			// recovered from the context's object stack.
			if (context.ExecutionPosition == 1)
			{
				managerIndex = (int)context.PopObject();
				goto AfterWaitingPosition1;
			}

			LogTrace.Method.Enter(this, nameof(Sequence_Deactivate),context,stateMachineDeactivationRequestId);
			
			// Remembered so the Deactivated handler can resume this sequence.
			_DeactiveRequestId = context.RequestIdentifier;

		// Loop head; with three factories it runs for indices 0, 1 and 2 and then jumps to
		// AllDeactivated.
		NextManager:
			if (managerIndex >= _DTMBusinessObjectFactory.ManagerFactories.Length)
				goto AllDeactivated;
			managerFactory = _DTMBusinessObjectFactory.ManagerFactories[managerIndex];
			Log.Info(this, $"Start deactivate sequence of {managerFactory}.");
			
			// The handler is attached before DeactivateRequest and removed only after resuming, so
			// the manager's Deactivated event is what continues the sequence.
			managerFactory.Deactivated += ManagerFactory_Deactivated;
			managerFactory.DeactivateRequest();
			
			context.Yield();
			if (context.WaitForResponse(1))
			{
				// Before suspending, the index is saved and the request id written back so both
				// survive until the resume.
				context.PushObject(managerIndex);
				context.SequenceParameters[0] = stateMachineDeactivationRequestId;
				return;
			}
			context.BreakAfterYield = true;
		AfterWaitingPosition1:
			managerFactory = _DTMBusinessObjectFactory.ManagerFactories[managerIndex];
			
			// A failed manager response stops the sequence here instead of moving on to the next
			// manager.
			DbC.AssertResponseSuccess(this, context, $"Cannot deactivate {managerFactory}.");
			
			managerFactory.Deactivated -= ManagerFactory_Deactivated;
			managerIndex++;
			goto NextManager;

		// Success is reported only after every manager factory has confirmed deactivation.
		AllDeactivated:
			StatemachineContribution.ModuleDeactivateResponse(stateMachineDeactivationRequestId,CoDIAException.Success);
			context.ExecutionState = SequenceContext.SequenceExecutionState.Finished; 
		}
		
		/// <summary>
		/// Resumes the deactivation sequence whose id was stored at its start.
		/// </summary>
		private void ManagerFactory_Deactivated() => CoRoutine.ContinueSequence(_DeactiveRequestId);
		#endregion
		
		/// <summary>
		/// Hands the loaded data set's root object, configuration, application server and module
		/// name to the factory, then initializes each manager factory so they work on that data.
		/// </summary>
		public override void OnPersistenceSet()
		{	
			DTMBusinessObjectDataset dataset = ModuleDataset as DTMBusinessObjectDataset;
			_DTMBusinessObjectFactory.SetModuleData(dataset.RootDataObject, ModuleConfig, ApplicationServer, ModuleName);
		
			foreach (ManagerFactoryBase managerFactory in _DTMBusinessObjectFactory.ManagerFactories)
			    managerFactory.Initialize();
		}
		
		/// <summary>
		/// Points the transparent client at the manager's own client for the same port and service
		/// type, then gives the manager the server; the forwarding target is set before the server
		/// is handed over.
		/// </summary>
		private void ConnectRequiredClient(ManagerFactoryBase managerFactory,
		                                   string portName,
		                                   Type ServiceType,
		                                   TransparentBaseClient transparentClient,
		                                   IAbstractServer server)
		{
			IAbstractClient client = managerFactory.GetRequiredClient(portName, ServiceType);								
			transparentClient.SetClient(client);
			managerFactory.InitializeRequiredClient(portName, ServiceType, server);
		}
		
		#region DynamicServices-Release
		/// <summary>
		/// Handles the state machine's port-release request in the shutdown sequence domain,
		/// passing its request id as a sequence parameter.
		/// </summary>
		private void ReleaseDynamicServicesRequest(int releasePortRequestId) => Sequence_ReleaseDynamicServices(new SequenceContext(SequenceDomainShutdown), releasePortRequestId);

		/// <summary>
		/// Entry point of the port-release coroutine, set up like the deactivation entry point.
		/// </summary>
		private void Sequence_ReleaseDynamicServices(SequenceContext context, int releasePortRequestId)
		{
			if (context == null)
				context = new SequenceContext();
			if (context.IsDisposed())
				throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
			context.ContextInformation.SequenceFunction = Sequence_ReleaseDynamicServices_Proxy;
			CoRoutine.ExecuteSequence(context, releasePortRequestId);
		}

		[SequenceImplementationFound]
		[SynchronousExecutionAllowed]
		private void Sequence_ReleaseDynamicServices_Proxy(SequenceContext context)
		{
			object[] parameters = context.SequenceParameters;
			Sequence_ReleaseDynamicServices_Impl(context, (int)parameters[0]);
		}

		/// <summary>
		/// Drops all outstanding start requests at once, waits for the child sequence at position
		/// 1, and reports success to the state machine in every case, including when nothing was
		/// started.
		/// </summary>
		private void Sequence_ReleaseDynamicServices_Impl(SequenceContext context, int releasePortRequestId)
		{
			if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();
			context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
			if (context.ExecutionPosition > 1) throw new ExecutionFinishedException();
			if (context.ExecutionPosition == 1) goto AfterWaitingPosition1;

			// Nothing started means nothing to release; the state machine still receives its
			// success response.
			if(!DynamicServicesInitialized)
				goto Respond;

			// Sets the count straight to zero instead of decrementing, so any number of earlier
			// start requests is discarded.
			_DynamicServiceRequests = 0;
			Sequence_ReleaseDynamicServices(context.NewChild());
			context.Yield();
			if (context.WaitForResponse(1))
			{
				// The request id is written back so the proxy can pass it again on resume.
				context.SequenceParameters[0] = releasePortRequestId;
				return;
			}
			context.BreakAfterYield = true;
		AfterWaitingPosition1:

		Respond:
			StatemachineContribution.ModuleReleasePortsResponse(releasePortRequestId,CoDIAException.Success);
			context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
		}
		#endregion
		
		#region Ressourcenfreigabe
		/// <summary>
		/// Runs the manager release sequence from Dispose; the wait handle from BeginWait is passed
		/// to EndWait after the sequence starts, so the release of the managers is awaited before
		/// Dispose returns individual clients.
		/// </summary>
		private void ReleaseManagers()
		{
			SequenceContext context = new SequenceContext(SequenceDomainShutdown);
			var waitHandler = CoRoutine.BeginWait(context);
			Sequence_ReleaseManagers(context);
			CoRoutine.EndWait(waitHandler);
		}

		/// <summary>
		/// Entry point of the manager release coroutine, set up the same way as the other entry
		/// points.
		/// </summary>
		private void Sequence_ReleaseManagers(SequenceContext context)
		{
			if (context == null)
				context = new SequenceContext();
			if (context.IsDisposed())
				throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
			context.ContextInformation.SequenceFunction = Sequence_ReleaseManagers_Proxy;
			CoRoutine.ExecuteSequence(context);
		}

		[SequenceImplementationFound]
		[SynchronousExecutionAllowed]
		private void Sequence_ReleaseManagers_Proxy(SequenceContext context)
		{
			Sequence_ReleaseManagers_Impl(context);
		}

		/// <summary>
		/// Releases the manager factories one after another in array order, waiting for each one's
		/// Released event before continuing, in the same way as the deactivation loop.
		/// </summary>
		private void Sequence_ReleaseManagers_Impl(SequenceContext context)
		{
			int managerIndex = 0;
			ManagerFactoryBase managerFactory;

			if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();
			context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
			if (context.ExecutionPosition > 1) throw new ExecutionFinishedException();
			if (context.ExecutionPosition == 1)
			{
				// On resume the current manager index is recovered from the context's object stack
				// where it was pushed before suspending.
				managerIndex = (int)context.PopObject();
				goto AfterWaitingPosition1;
			}
			
			// Remembered so ManagerFactory_Released can resume this sequence.
			_ReleaseRequestId = context.RequestIdentifier;
		NextManager:
			if (managerIndex >= _DTMBusinessObjectFactory.ManagerFactories.Length)
				goto AllReleased;
			managerFactory = _DTMBusinessObjectFactory.ManagerFactories[managerIndex];
			Log.Info(this, $"Start deactivate sequence of {managerFactory}.");
			
			// The handler stays attached until the sequence resumes for this manager, then it is
			// removed before the next factory is started.
			managerFactory.Released += ManagerFactory_Released;
			managerFactory.ReleaseRequest();
			
			context.Yield();
			if (context.WaitForResponse(1))
			{
				context.PushObject(managerIndex);
				return;
			}
			context.BreakAfterYield = true;
		AfterWaitingPosition1:
			managerFactory = _DTMBusinessObjectFactory.ManagerFactories[managerIndex];
			
			// A failed release response stops the loop here rather than moving on.
			DbC.AssertResponseSuccess(this, context, $"Cannot release {managerFactory}.");
			
			managerFactory.Released -= ManagerFactory_Released;
			managerIndex++;
			goto NextManager;

		AllReleased:
			context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
		}
		
		/// <summary>
		/// Resumes the release sequence whose id was stored at its start.
		/// </summary>
		private void ManagerFactory_Released() => CoRoutine.ContinueSequence(_ReleaseRequestId);
		#endregion
	}
}

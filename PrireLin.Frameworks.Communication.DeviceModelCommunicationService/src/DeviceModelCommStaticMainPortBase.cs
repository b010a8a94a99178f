#region using

using System;
using System.IO;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Logging;
using BrinoLin.Services;
using BrinoLin.Services.AbstractService;
using BrinoLin.Services.Application.Communication.CommunicationManagementService;
using BrinoLin.Services.Application.Communication.TransactionManagementService;
using BrinoLin.Services.Application.UserInteraction.MessagingService;
using BrinoLin.Services.Implementation.Clients.Application.Communication.CommunicationManagementService;
using BrinoLin.Services.Implementation.Clients.Application.Communication.TransactionManagementService;
using BrinoLin.Services.Implementation.Clients.Application.UserInteraction.MessagingService;
using BrinoLin.Frameworks.DeviceApplicationModules.BasicBaseModules;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Attributes;
using PrireLin.Frameworks.Communication.DeviceModelCommunicationService.ServerImplementation;
using PrireLin.Services.Application.Communication.DeviceModelCommunicationService;
using PrireLin.Services.Infrastructure.ModuleTimerService;
using PrireLin.Services.Implementation.Application.Communication.DeviceModelCommunicationService;
using PrireLin.Services.Implementation.Infrastructure.ModuleTimerService;

#endregion

namespace PrireLin.Frameworks.Communication.DeviceModelCommunicationService
{
	/// <summary>
	/// 	<para>MainPort base class for device model communication.</para>
	/// </summary>
	public abstract class DeviceModelCommStaticMainPortBase : MainPortBase
	{
		#region Public Interface

		/// <summary>
		/// Provides property for getting masterserver
		/// </summary>
		public DMCommMasterServer MasterServer
		{
			get
			{
				return _masterServer;
			}
		}

		#endregion

		#region Private Variables
		private DMCommMasterServer _masterServer;
		private DeviceModelCommStateMachine _sm;
		private TransactionManagementClient _transactionClient;
		#endregion

		#region Public Constants

		/// <summary>
		/// Server alias name for transaction management service
		/// </summary>
		public const string TransactionManagementPortAlias = "Default";

		/// <summary>
		/// Server alias name for messaging service
		/// </summary>
		public const string MessagingServerPortAlias = "Messaging";

		/// <summary>
		/// Attribute in ModuleConfig containing the full config file name.
		/// The config file is expected to be relative to the resource path.
		/// </summary>
		public const string ConfigFilePathRelativeToResourcePath = "ConfigFilePathRelativeToResourcePath";

		/// <summary>
		/// Attribute in ModuleConfig containing the full config file name.
		/// The config file is expected to be relative to the framework path.
		/// </summary>
		public const string ConfigFilePathRelativeToFrameworkPath = "ConfigFilePathRelativeToFrameworkPath";

		#endregion
		/// <summary>
		/// This method must be implemented by the derived class to instantiate the concrete MasterServer implementation
		/// </summary>
		/// <returns>Concrete Master Server</returns>
		protected abstract DMCommMasterServer InstantiateMasterServer();

		/// <summary>
		/// Initialize method
		/// </summary>
		protected override void Initialize()
		{
			// Runs before InitializeServicesRequest, which loads the configuration into this
			// server and wires its services, so the master server must exist first.
			_masterServer = InstantiateMasterServer();

			// The state machine shares the master server instance and runs in this module's
			// sequence domain; every port server handed out later routes through it.
			_sm = new DeviceModelCommStateMachine(SequenceDomain, _masterServer);
		}

		/// <summary>
		/// Initialize Services method
		/// </summary>
		protected override void InitializeServicesRequest(RequiredServices requiredServices)
		{
			StatemachineContribution.ModuleDeactivateRequest += StatemachineContribution_DeactivateRequest;

			#region Get required services (TransactionManagementService, MessagingService)

			ITransactionManagementServer ts = requiredServices.GetService(TransactionManagementPortAlias, typeof(ITransactionManagementServer)) as ITransactionManagementServer;
			IMessagingServer ms = requiredServices.GetService(MessagingServerPortAlias, typeof(IMessagingServer)) as IMessagingServer;

            // A timer server is created locally instead of being requested from a port, and the
            // same instance goes to both the state machine and the master server so they share one
            // timer.
            IModuleTimerServer ts2 = new ModuleTimerServer(SequenceDomain, ModuleName, new ModuleTimerClient(), ApplicationServer);

			// Checked only after the timer server is built, so a missing transaction or messaging
			// server still stops initialization here, before any configuration is loaded.
			DbC.Assert(this, ts != null, "Didn't get ITransactionManagementServer on port " + TransactionManagementPortAlias);
			DbC.Assert(this, ms != null, "Didn't get IMessagingServer on port " + MessagingServerPortAlias);

			#endregion

			// The resource-relative path wins when both attributes are present. With neither
			// present, no configuration file is loaded and the master server keeps its defaults.
			if (ModuleConfig.Contains(ConfigFilePathRelativeToResourcePath))
			{
				string configFileName = GetConfigAttribute(ConfigFilePathRelativeToResourcePath);

				string resourcesPath = GetConfigAttribute("ResourcesPath");

				// For example, a ResourcesPath of "C:\Res" and a file "dmc.xml" give
				// "C:\Res\dmc.xml". If the configured file name is rooted, Path.Combine returns it
				// unchanged.
				_masterServer.LoadConfig(Path.Combine(resourcesPath, configFileName));
			}
			else if (ModuleConfig.Contains(ConfigFilePathRelativeToFrameworkPath))
			{
				string configFileName = GetConfigAttribute(ConfigFilePathRelativeToFrameworkPath);

				string frameworkPath = GetConfigAttribute("FrameworkPath");

				_masterServer.LoadConfig(Path.Combine(frameworkPath, configFileName));
			}

			// Every service is handed over before InitializeServicesResponse, so the module
			// reports itself ready only when it is fully wired.
			_sm.SetTransactionServer(ts);
			_sm.SetTimerServer(ts2);
			_masterServer.SetMessagingServer(ms);
			_masterServer.SetTimerServer(ts2);

			InitializeServicesResponse();
		}

		/// <summary>
		/// Get Service Client method
		/// </summary>
		/// <param name="clientPortName">Client port name</param>
		/// <param name="requestedService">Service</param>
		/// <returns>Service Client</returns>
		public override IAbstractClient GetServiceClient(string clientPortName, System.Type requestedService)
		{
			if (clientPortName == TransactionManagementPortAlias)
			{
				if (requestedService == typeof(BrinoLin.Services.Application.Communication.TransactionManagementService.ITransactionManagementServer))
				{
					// The transaction client comes from the state machine, and the concrete
					// instance is kept so passthrough servers can later subscribe to its
					// ConnectionAborted event.
					ITransactionManagementClient tmc = _sm.GetTransactionClient();
					
					// If several clients are requested on this port, only the most recent one is
					// kept.
					_transactionClient = tmc as TransactionManagementClient;
					
					return tmc;
				}
			}
			if (clientPortName == MessagingServerPortAlias)
			{
				if (requestedService == typeof(BrinoLin.Services.Application.UserInteraction.MessagingService.IMessagingServer))
				{
					// The messaging port gets a new client on each request; nothing is cached.
					return new MessagingClient();
				}
			}
			
			return base.GetServiceClient(clientPortName, requestedService);
		}

		/// <summary>
		/// GetCommServer
		/// </summary>
		/// <param name="sequenceDomain">Sequence domain</param>
		/// <param name="commClient">Connected communciation client</param>
		/// <returns>Server side DMC service implementation</returns>
		public IDeviceModelCommunicationServer GetCommServer(string sequenceDomain, IDeviceModelCommunicationClient commClient)
		{
			// Each connected client gets its own wrapper, and all wrappers share the single state
			// machine. The cast requires the state machine to implement the multi-client
			// interface; otherwise it throws InvalidCastException.
			return new DeviceModelCommunicationMultiClientServerWrapper(sequenceDomain, (IDeviceModelCommunicationMultiClientServer)_sm, commClient);
		}
        
		/// <summary>
		/// GetMonitoringServer
		/// </summary>
		/// <param name="sequenceDomain">Sequence domain</param>
		/// <param name="commClient">Connected communciation client</param>
		/// <returns>Monitoring module</returns>
		public IDeviceParameterMonitoringServer GetMonitoringServer(string sequenceDomain, IDeviceParameterMonitoringClient commClient)
		{
			// Monitoring clients likewise get a separate wrapper over the shared state machine.
			return new DeviceParameterMonitoringMultiClientServerWrapper(sequenceDomain, (IDeviceParameterMonitoringMultiClientServer)_sm, commClient);
		}

		#region Shutdown handling

		/// <summary>
		/// Module deactivation is answered only after no coroutine is running, so sequences still
		/// in flight are never cut off.
		/// </summary>
		private void StatemachineContribution_DeactivateRequest(int requestId)
		{
			DeactivateWhenNoRunningCoRoutines(requestId);
		}

		#endregion

		#region Debugging support

		/// <summary>
		/// Returns all parameters currently supported for monitoring
		/// </summary>
		/// <returns></returns>
		public DeviceParameterDescription[] DebugGetMonitoredParameters()
		{
			return _sm.DebugGetMonitoredParameters();
		}

		#endregion

		#region Passthrough functionality

		/// <summary>
		/// Called by passthrough ports to register their passthrough server with the master server.
		/// </summary>
		/// <param name="passthroughServer">Passthrough server instance</param>
		public void AddPassthroughServer(DeviceModelCommunicationPassthroughServer passthroughServer)
		{
			// This relies on GetServiceClient having already handed out the transaction client.
			// Until then _transactionClient is null and the cast below fails.
			MasterServer.AddPassthroughServer(passthroughServer);

			// Register to the event fired by the transaction layer if a connection is aborted. The transaction service stops any transaction running on that abstract link.
			((CommunicationManagementClient)_transactionClient).ConnectionAborted += new CommunicationManagementClient.ConnectionAbortedEventHandler(passthroughServer.ConnectionAbortedEventHandler);
		}

		/// <summary>
		/// Called by passthrough ports to register their passthrough server with the master server.
		/// </summary>
		/// <param name="passthroughServer">Passthrough server instance</param>
		public void AddPassthroughServer(TransactionManagementPassthroughServer passthroughServer)
		{
			// This overload has the same precondition on _transactionClient as the device-model
			// overload.
			MasterServer.AddPassthroughServer(passthroughServer);

			// Register to the event fired by the transaction layer if a connection is aborted. The transaction service stops any transaction running on that abstract link.
			((CommunicationManagementClient)_transactionClient).ConnectionAborted += new CommunicationManagementClient.ConnectionAbortedEventHandler(passthroughServer.ConnectionAbortedEventHandler);
		}

		#endregion

		/// <summary>
		/// The logic in Dispose(bool disposing) is very similar to any dispose
		/// code. However, it is important to know that the PrireLin.Communication.Modules may hold services
		/// not only for normal disposing purposes (Release allocated memory), but also held for responding
		/// services to another modules or even receiving services. The following dispose code schema must
		/// be taked on for implementing Dispose in any derived PrireLin.Communication.Modules class.
		/// </summary>
		/// <param name="disposing"></param>
		protected override void Dispose(bool disposing)
		{
			// _disposed guards against a second dispose reaching the state machine.
			if (disposing && !_disposed)
			{
				LogTrace.Method.Disposing(this);
                _sm.Dispose();
			}
			//
			// Always call base class in the end!
			//
			base.Dispose(disposing);
		}
		/// <summary>
		/// Constructor
		/// </summary>
		protected DeviceModelCommStaticMainPortBase()
		{
		}
    }
}

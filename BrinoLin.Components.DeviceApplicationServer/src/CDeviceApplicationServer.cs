/*
 * Hosts one device application instance. The constructor builds four sub-components (lifetime
 * server, module information, module group management and application server) and registers
 * resources. The sub-components are wired to each other and initialized only inside
 * InitializeRequest, which then hands the request to the lifetime server. Most host requests are
 * forwarded to CLifetimeServer inside a try/catch that turns any exception into
 * SystemFailureNotification. That method wraps the cause in an ApplicationServerException and
 * passes it to the host's ISystemFailureClient. Calls back to the host run through a queued proxy
 * obtained from module information.
 */
namespace BrinoLin.Components.DeviceApplicationServer
{
	using System;
	using BrinoLin.Services.Implementation;
	using BrinoLin.Services.Infrastructure.ApplicationLifetimeService;
	using BrinoLin.Services.Infrastructure.Base.ApplicationInitializationService;
	using BrinoLin.Services.Infrastructure.Base.DataPersistencyService;
	using BrinoLin.Services.Infrastructure.Base.SystemFailureService;
	using BrinoLin.Services.AbstractService;
	using BrinoLin.Infrastructure.Localization;
	using System.Globalization;
	using BrinoLin.Infrastructure.Exceptions;
	using BrinoLin.Components.DeviceApplicationServer.LifetimeServer;
	using BrinoLin.Components.DeviceApplicationServer.ModuleInformation;
	using BrinoLin.Components.DeviceApplicationServer.ModuleGroupManagement;
	using BrinoLin.Components.DeviceApplicationServer.ApplicationServer;
	using BrinoLin.Components.DeviceApplicationServer.ComponentGlue;
	using BrinoLin.Infrastructure.AssemblyUtils;
	using BrinoLin.Infrastructure.DesignByContract;
	using BrinoLin.Infrastructure.Logging;

	/// <summary>
	/// Acts as the lifetime, initialization, data persistency and system failure server toward the
	/// host. It is also the ISystemFailureClient that Factory hands to its own queued proxy.
	/// </summary>
	internal sealed class CDeviceApplicationServer : ServiceBase
		, IApplicationLifetimeServer, IApplicationInitializationServer, IDataPersistencyServer
		, ISystemFailureServer
		, ISystemFailureClient
	{
		/// <summary>
		/// Stores the identifiers, builds the sub-components and registers module resources before
		/// any host request arrives. Any exception in these steps is logged and then reported
		/// through DbC.Fail.
		/// </summary>
		internal CDeviceApplicationServer(AssemblyResolver resolver, string DeviceTypeName, 
			string InstanceId,
			string ConfigPath, string frameworkPath, System.Collections.IDictionary commonModuleConfig
			, System.ComponentModel.ISynchronizeInvoke CoDIAInvoke
		)
		{
			try
			{
                LogTrace.Method.Enter(this, "CDeviceApplicationServer");
				_DeviceTypeId = DeviceTypeName;
				_CoDIAInvoke = CoDIAInvoke;
				
				_ConfigurationPath = ConfigPath;
				_InstanceId = InstanceId;

				_SubComponents = new SubComponents(resolver, _DeviceTypeId, _InstanceId, _ConfigurationPath
					, frameworkPath, commonModuleConfig);
				
				// Resources are registered here, so they exist before SetLanguage or
				// InitializeRequest can use them.
				_SubComponents.ModuleInformation.RegisterResources();
			}
			catch (Exception e)
			{
				LogTrace.Exception.Unexpected(this, "constructor", e);
				DbC.Fail(this, "Application Server is unable to construct", e);
			}
		}

		/// <summary>
		/// Wires the sub-components to each other and to the host's lifetime client.
		/// _SystemFailureClient must already be set, as InitializeRequest does, because module
		/// information receives its value at the moment of this call.
		/// </summary>
		private void PreInitSetRequiredParts(IApplicationLifetimeClient AppLifetimeClient)
		{
			_Collaborators = new Collaborators(AppLifetimeClient);

			_SubComponents.LifetimeServer.PreInitSetRequiredParts(_SubComponents.ModuleInformation
				, _Collaborators.AppLifetimeClient , _SubComponents.ModuleGroupManagement);
			_SubComponents.ModuleGroupManagement.PreInitSetRequiredParts(_SubComponents.ModuleInformation, _SubComponents.LifetimeServer);

			_SubComponents.ModuleInformation.PreInitSetRequiredParts(_SubComponents.ApplicationServer
				, _SubComponents.ModuleGroupManagement, _SystemFailureClient, _CoDIAInvoke);
			_SubComponents.ApplicationServer.PreInitSetRequiredParts(_SubComponents.ModuleInformation
				, _SubComponents.LifetimeServer);
		}

		/// <summary>
		/// Initializes the sub-components in the same order they were wired. An exception from any
		/// of them stops the remaining ones and is reported through DbC.Fail.
		/// </summary>
		private void Initialize()
		{
			try
			{
				_SubComponents.LifetimeServer.Initialize();
				_SubComponents.ModuleGroupManagement.Initialize();
				_SubComponents.ModuleInformation.Initalize();
				_SubComponents.ApplicationServer.Initialize();
			}
			catch (Exception e)
			{
				DbC.Fail(this, "ApplicationServer: can not initialize subcomponents", e);
			}
		}

		/// <summary>
		/// Holds the four sub-components created once by the constructor; the readonly fields are
		/// never replaced afterwards.
		/// </summary>
		private struct SubComponents 
		{
			public readonly CLifetimeServer LifetimeServer;
			public readonly CModuleInformation ModuleInformation;
			public readonly CModuleGroupManagement ModuleGroupManagement;
			public readonly CApplicationServer ApplicationServer;
			/// <summary>
			/// The lifetime server and application server need only the instance id. Module
			/// information gets all the configuration inputs, and module group management takes no
			/// arguments.
			/// </summary>
			public SubComponents(AssemblyResolver resolver, string DeviceTypeId, string InstanceId, string ConfigPath, string frameworkPath, System.Collections.IDictionary commonModuleConfig)
			{
				LifetimeServer = new CLifetimeServer(InstanceId);
				ModuleInformation = new CModuleInformation(resolver, DeviceTypeId, InstanceId, ConfigPath, frameworkPath, commonModuleConfig);
				ModuleGroupManagement = new CModuleGroupManagement();
				ApplicationServer = new CApplicationServer(InstanceId);
			}
		}

		/// <summary>
		/// Wraps the host's lifetime client. Unlike the sub-components, this is assigned later, in
		/// PreInitSetRequiredParts, which is why the field holding it is not readonly.
		/// </summary>
		private struct Collaborators
		{
			public readonly IApplicationLifetimeClient AppLifetimeClient;
			public Collaborators(IApplicationLifetimeClient AppLifetimeClient)
			{
				this.AppLifetimeClient = AppLifetimeClient;
			}
		}

		/// <summary>
		/// Reports whether the caller runs on the CoDIA thread by asking CoDIAThread.
		/// </summary>
		public static bool IsCoDIAThread()
		{
			return CoDIAThread.IsCoDIAThread();
	}

		#region ISystemFailureClient Members

		/// <summary>
		/// A module's fatal error takes the same path as the server's own: its ModuleId is kept as
		/// the client id and the cause is wrapped before it reaches the host.
		/// </summary>
		public void FatalErrorNotification(string ModuleId, CoDIAException Cause)
		{
			this.SystemFailureNotification(ModuleId, Cause);
		}

		#endregion

		/// <summary>
		/// Returns the queue that Factory uses to put this server behind a proxy, so host calls to
		/// it are enqueued rather than called directly.
		/// </summary>
		internal IMethodCallQueueInput GetDASQueue()
		{
			return _SubComponents.ModuleInformation.GetDASQueue(this);
		}

		#region ApplicationServer specific Methods

		/// <summary>
		/// delegate call to ISystemFailureClient::FatalErrorNotification
		/// to be called by components of DAS
		/// </summary>
		public void SystemFailureNotification(string ClientId, Exception Cause)
		{
			CoDIAException e = new ApplicationServerException("Fatal Problem Occured -- DeviceApplicationServer Stop", Cause);
			// Null until InitializeRequest has set it; a failure before that is only logged.
			if (_SystemFailureClient == null)
			{
				LogTrace.Exception.Unexpected(this, "SystemFailureNotification", e);
				return;
			}
			_SystemFailureClient.FatalErrorNotification(ClientId, e);
		}
		/// <summary>
		/// Reports a failure of the server itself under the fixed id "DeviceApplicationServer".
		/// </summary>
		public void SystemFailureNotification(Exception Cause)
		{
			SystemFailureNotification("DeviceApplicationServer", Cause);
		}

		#endregion

		#region Attributes

		/// <summary>
		/// Set once in the constructor from DeviceTypeName; SetLanguage uses it together with the
		/// instance id to find the resource manager.
		/// </summary>
		private readonly string _DeviceTypeId;
		private readonly string _ConfigurationPath;
		private readonly string _InstanceId;
		private readonly SubComponents _SubComponents;
		/// <summary>
		/// Assigned in PreInitSetRequiredParts.
		/// </summary>
		private Collaborators _Collaborators;
		/// <summary>
		/// The host's failure sink, assigned by InitializeRequest and read by
		/// SystemFailureNotification.
		/// </summary>
		private ISystemFailureClient _SystemFailureClient;
		private readonly System.ComponentModel.ISynchronizeInvoke _CoDIAInvoke;
		#endregion

		#region IApplicationInitializationServer Members

		/// <summary>
		/// Checks for a client and keeps its failure-client side. It wraps the lifetime client in a
		/// queued proxy, then wires and initializes the sub-components. Finally it forwards the
		/// request, with the proxy, to the lifetime server, so that later responses to the host are
		/// queued.
		/// </summary>
		public void InitializeRequest(int RequestId, IApplicationInitializationClient Client, System.Collections.IDictionary moduleAliases)
		{
			try
			{
				DbC.Require(this, Client != null, "client expected");

				IApplicationLifetimeClient AppLifetimeClient = Client as IApplicationLifetimeClient;
				// Set before the proxy is made; the host must implement ISystemFailureClient, or
				// the assert fails.
				_SystemFailureClient = Client as ISystemFailureClient;
				DbC.Assert(this, _SystemFailureClient != null, "not set ISystemFailureClient");

				// Calls to the host are queued on a default queue named after the instance; the
				// failure client given here is the one from this request.
				AppLifetimeClient = ProxyFactory.AssignQueue(AppLifetimeClient,
					(IMethodCallQueueInput)_SubComponents.ModuleInformation.GetDefaultMessageCallQueue(_InstanceId + "_Host", this), _InstanceId + "_Host", _SystemFailureClient);

				// The result stays Success unless the proxy is null. In that case wiring and
				// initialization are skipped and the host gets an error InitializeResponse
				// directly on the original Client.
				CoDIAException returnVal = CoDIAException.Success;
				if (AppLifetimeClient == null)
					returnVal = new ApplicationServerException("IApplicationLifetimeClient expected");
				else
				{
					PreInitSetRequiredParts(AppLifetimeClient);
					Initialize();
				}
				if (returnVal == CoDIAException.Success)
					_SubComponents.LifetimeServer.InitializeRequest(RequestId, AppLifetimeClient, moduleAliases);
				else
				{
					LogTrace.Assertion.Fail(this, "IApplicationLifetimeClient expected");
					Client.InitializeResponse(RequestId, returnVal);
				}
			}
			catch (Exception e)
			{
				// Exceptions from wiring, initialization or the lifetime server do not reach the
				// caller; they are reported to the host's failure client.
				this.SystemFailureNotification(e);
			}
		}

		/// <summary>
		/// The lifetime server handles the release before module information is disposed. If the
		/// lifetime server throws, Dispose is skipped and the exception goes to
		/// SystemFailureNotification.
		/// </summary>
		public void ReleaseNotification()
		{
			try
			{
				_SubComponents.LifetimeServer.ReleaseNotification();
				_SubComponents.ModuleInformation.Dispose();
			}
			catch (Exception e)
			{
				this.SystemFailureNotification(e);
			}
		}

		public void GetControlFactoryRequest(int requestId, string moduleName)
		{
			try
			{
				_SubComponents.LifetimeServer.GetControlFactoryRequest(requestId, moduleName);
			}
			catch (Exception e)
			{
				this.SystemFailureNotification(e);
			}
		}

		public void InitializeApplicationRequest(int RequestId, string BorderModuleName, object BorderModuleInitializationData)
		{
			try
			{
				_SubComponents.LifetimeServer.InitializeApplicationRequest(RequestId, BorderModuleName, BorderModuleInitializationData);
			}
			catch (Exception e)
			{
				this.SystemFailureNotification(e);
			}
		}

		public void ReleaseApplicationRequest(int RequestId)
		{
			try
			{

				_SubComponents.LifetimeServer.ReleaseApplicationRequest(RequestId);
			}
			catch (Exception e)
			{
				this.SystemFailureNotification(e);
			}
		}

		/// <summary>
		/// Handled here rather than in CLifetimeServer, whose SetLanguage throws
		/// NotSupportedException. Unlike its neighbours this method has no catch, so an lcid the
		/// CultureInfo constructor rejects makes it throw to the caller.
		/// </summary>
		public void SetLanguage(int lcid)
		{
			ResourceManager mgr = CodiaResourceManager.GetResourceManager(_DeviceTypeId, _InstanceId);
			mgr.SetCurrentCulture(new CultureInfo(lcid));
		}
		#endregion

		#region IDataPersistencyServer Members

		/// <summary>
		/// The three data persistency requests forward the request id, and any data, to the
		/// lifetime server unchanged.
		/// </summary>
		public void GetPersistentDataRequest(int RequestId)
		{
			try
			{
				_SubComponents.LifetimeServer.GetPersistentDataRequest(RequestId);
			}
			catch (Exception e)
			{
				this.SystemFailureNotification(e);
			}
		}

		public void SetDefaultDataRequest(int RequestId)
		{
			try
			{
				_SubComponents.LifetimeServer.SetDefaultDataRequest(RequestId);
			}
			catch (Exception e)
			{
				this.SystemFailureNotification(e);
			}
		}

		public void SetPersistentDataRequest(int RequestId, byte[] Data, int DataEncodingVersion, int DataEncodingFormat)
		{
			try
			{
				_SubComponents.LifetimeServer.SetPersistentDataRequest(RequestId, Data, DataEncodingVersion, DataEncodingFormat);
			}
			catch (Exception e)
			{
				this.SystemFailureNotification(e);
			}
		}

		#endregion	


		#region IDebugging: commandline debugger interface
		/// <summary>
		/// Goes to module information by way of the lifetime server; it has no catch.
		/// </summary>
		public void AbortWorkerThreads()
		{
			_SubComponents.LifetimeServer.AbortWorkerThreads();
		}
		#endregion
	}
}

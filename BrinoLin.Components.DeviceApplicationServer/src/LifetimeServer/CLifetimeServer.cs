/*
 * Turns each host lifetime and persistence request into an event on the DAS state machine, passing
 * the request id and arguments. It answers the host itself only when the state machine returns
 * something other than Success. In that case the host gets the matching response carrying an
 * ApplicationServerException that wraps the result, and no response is sent from here on success.
 * The expected order is constructor, PreInitSetRequiredParts, Initialize, then requests.
 * Exceptions in most request handlers are sent to the host as fatal errors through the same
 * client.
 */
namespace BrinoLin.Components.DeviceApplicationServer.LifetimeServer
{
	using System;
	using BrinoLin.Services.Infrastructure.ApplicationLifetimeService;
	using BrinoLin.Services.Infrastructure.Base.ApplicationInitializationService;
	using BrinoLin.Services.Infrastructure.Base.DataPersistencyService;
	using BrinoLin.Services.Infrastructure.Base.SystemFailureService;
	using BrinoLin.Services.AbstractService;

	using BrinoLin.Infrastructure.Exceptions;
	using BrinoLin.Components.DeviceApplicationServer.LifetimeServer.DASStatemachine;
	using BrinoLin.Components.DeviceApplicationServer.LifetimeServer.PersistenceManagement;
	using BrinoLin.Components.DeviceApplicationServer.ModuleInformation;
	using BrinoLin.Infrastructure.DesignByContract;
	using BrinoLin.Infrastructure.Logging;

	public class CLifetimeServer : IApplicationLifetimeServer, IStateMachineInformation, INotifications
	{
		/// <summary>
		/// Only the state machine and persistence management are created here; collaborators arrive
		/// through PreInitSetRequiredParts.
		/// </summary>
		public CLifetimeServer(string InstanceId)
		{
			_AppServerStatemachine = new CDASStatemachine(InstanceId);
			_PersistenceManagement = new CPersistenceManagement();
		}


		/// <summary>
		/// Module information and the host client are checked for null. Persistence management gets
		/// module information, and the state machine gets the host client, persistence management,
		/// group management and module information.
		/// </summary>
		public void PreInitSetRequiredParts(CModuleInformation ModuleInformation
			, IApplicationLifetimeClient AppLifetimeClient
			, ModuleGroupManagement.CModuleGroupManagement ModuleGroupManagement
			)
		{
			DbC.Require(this, ModuleInformation != null , "collaborator ModulInformation is null");
			DbC.Require(this, AppLifetimeClient != null , "collaborator AppLifetimeClient is null");

			_ModuleInformation = ModuleInformation;
			_AppLifetimeClient = AppLifetimeClient;

			_PersistenceManagement.PreInitSetRequiredParts(_ModuleInformation);
			_AppServerStatemachine.PreInitSetRequiredParts(AppLifetimeClient, _PersistenceManagement
				, ModuleGroupManagement, _ModuleInformation);
		}

		/// <summary>
		/// The Require fails unless PreInitSetRequiredParts has run. The state machine is
		/// initialized before persistence management, and any exception is reported through
		/// DbC.Fail.
		/// </summary>
		public void Initialize()
		{
			DbC.Require(this, _ModuleInformation != null && _AppLifetimeClient != null , "collaborators not set");
			try
			{
				_AppServerStatemachine.Initialize();
				_PersistenceManagement.Initialize();
			}
			catch (Exception e)
			{
				DbC.Fail(this , "LifetimeServer: can not initialize subcomponents" , e);
			}
		}

		/// <summary>
		/// Replaces the client stored by PreInitSetRequiredParts with Client and keeps
		/// moduleAliases for SetPersistentDataRequest. It has no catch, so exceptions reach the
		/// caller, which in CDeviceApplicationServer reports them as system failures.
		/// </summary>
		public void InitializeRequest(int RequestId, IApplicationInitializationClient Client , System.Collections.IDictionary moduleAliases)
		{
			_moduleAliases = moduleAliases;
			_AppLifetimeClient = Client as IApplicationLifetimeClient;
			CoDIAException returnVal = _AppServerStatemachine.SendAndExecute((int)DASStatemachine.CDASStatemachine.Event.Initialize, RequestId);
			if (!returnVal.IsSuccess())
				_AppLifetimeClient.InitializeResponse(RequestId, new ApplicationServerException("Initialize ApplicationServer failed", returnVal));
		}

		public void ReleaseNotification()
		{
			// The host client is cleared before the ReleaseNotification event is sent, and the
			// event's result is ignored.
			_AppLifetimeClient = null;
			_AppServerStatemachine.SendAndExecute((int)DASStatemachine.CDASStatemachine.Event.ReleaseNotification);
		}

		/// <summary>
		/// Unlike the other requests, an exception from the state machine becomes the error result.
		/// The host then gets a GetControlFactoryResponse with a null factory instead of a fatal
		/// error notification.
		/// </summary>
		public void GetControlFactoryRequest(int RequestId, string ModuleName)
		{
			Exception res;
			try
			{
				res = _AppServerStatemachine.SendAndExecute((int)DASStatemachine.CDASStatemachine.Event.GetControlFactory, RequestId, ModuleName);
			}
			catch (Exception e)
			{
				res = e;
			}
			if (res != CoDIAException.Success)
				_AppLifetimeClient.GetControlFactoryResponse(RequestId, new ApplicationServerException("Fetching Control Factory of Module failed", res), null);
		}

		public void InitializeApplicationRequest(int RequestId, string BorderModuleName, object BorderModuleInitializationData)
		{
			try
			{
				CoDIAException returnVal = _AppServerStatemachine.SendAndExecute((int)DASStatemachine.CDASStatemachine.Event.IntializeApplication, RequestId,
					BorderModuleName, BorderModuleInitializationData);
				if (returnVal != CoDIAException.Success)
					_AppLifetimeClient.InitializeApplicationResponse(RequestId, new ApplicationServerException("Initialize Application failed", returnVal));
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
				CoDIAException returnVal = _AppServerStatemachine.SendAndExecute((int)DASStatemachine.CDASStatemachine.Event.ReleaseApplication, RequestId);
				if (returnVal != CoDIAException.Success)
					_AppLifetimeClient.ReleaseApplicationResponse(RequestId, new ApplicationServerException("Release Application failed", returnVal));
			}
			catch (Exception e)
			{
				this.SystemFailureNotification(e);
			}
		}

		/// <summary>
		/// Always throws; language changes are handled by CDeviceApplicationServer through the
		/// resource manager.
		/// </summary>
		public void SetLanguage(int lcid)
		{
			throw new System.NotSupportedException();
		}

		public void GetPersistentDataRequest(int RequestId)
		{
			try
			{
				CoDIAException returnval = _AppServerStatemachine.SendAndExecute((int)CDASStatemachine.Event.GetPersistentData, RequestId);
				// On failure, no data is returned and both encoding values are -1.
				if (returnval != CoDIAException.Success)
					_AppLifetimeClient.GetPersistentDataResponse(RequestId, new ApplicationServerException("getting persistent data failed", returnval), null, -1, -1);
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
				CoDIAException returnval = _AppServerStatemachine.SendAndExecute((int)CDASStatemachine.Event.SetDefaultData, RequestId);
				if (returnval != CoDIAException.Success)
					_AppLifetimeClient.SetDefaultDataResponse(RequestId, new ApplicationServerException("Setting default data failed", returnval));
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
				// The aliases stored by InitializeRequest are passed with the data; they are null
				// if InitializeRequest has not run.
				CoDIAException returnval = _AppServerStatemachine.SendAndExecute((int)CDASStatemachine.Event.SetPersistentData, RequestId,
					Data, DataEncodingVersion, DataEncodingFormat, _moduleAliases);
				if (returnval != CoDIAException.Success)
					_AppLifetimeClient.SetPersistentDataResponse(RequestId, new ApplicationServerException("Setting persistent data failed", returnval));
			}
			catch (Exception e)
			{	
				this.SystemFailureNotification(e);
			}
		}

		/// <summary>
		/// Forwards the state machine's dirty notification straight to the host client.
		/// </summary>
		void INotifications.DirtyNotification(string additionalInfo)
		{
			_AppLifetimeClient.DirtyNotification(additionalInfo);
		}

		/// <summary>
		/// The cast requires _AppLifetimeClient to implement ISystemFailureClient as well. Failures
		/// are always reported under the id "DeviceApplicationServer".
		/// </summary>
		private void SystemFailureNotification(Exception Cause)
		{
			CoDIAException e = new ApplicationServerException("Fatal Problem Occured -- DeviceApplicationServer Stop", Cause);
			((ISystemFailureClient)_AppLifetimeClient).FatalErrorNotification("DeviceApplicationServer", e);
		}

		#region IStateMachineInformation implementation
		public bool IsInState(int State)
		{
			return _AppServerStatemachine.IsInState(State);
		}
		#endregion
		
		#region IDebugging: commandline debugger interface
		/// <summary>
		/// Needs module information, so PreInitSetRequiredParts must have run first.
		/// </summary>
		public void AbortWorkerThreads()
		{
			_ModuleInformation.AbortWorkerThreads();
		}
		#endregion

		#region Attributes
		/// <summary>
		/// The host client. It is set by PreInitSetRequiredParts, replaced by InitializeRequest and
		/// cleared by ReleaseNotification.
		/// </summary>
		private IApplicationLifetimeClient _AppLifetimeClient;
		private readonly CDASStatemachine _AppServerStatemachine;
		private readonly CPersistenceManagement _PersistenceManagement;
		private CModuleInformation _ModuleInformation;
		/// <summary>
		/// Stored by InitializeRequest and read only by SetPersistentDataRequest.
		/// </summary>
		private System.Collections.IDictionary _moduleAliases;
		
		#endregion
	}
}

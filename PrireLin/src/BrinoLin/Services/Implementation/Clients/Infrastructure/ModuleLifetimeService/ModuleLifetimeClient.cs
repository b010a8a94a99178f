/*
 * Receives the replies and notifications that arrive for a module, covering ports, services,
 * persistent data and the module lifecycle. Each reply method logs its entry and packs its
 * arguments into the matching response object from ServiceProviderClientData,
 * DataPersistencyClientData or ModuleInitializationClientData. It then passes that object to
 * CoRoutine.ContinueSequence under the same requestId, so the sequence waiting on that id resumes
 * with it. The fatal-error and dirty notifications carry no requestId; they continue no sequence
 * and are raised as the FatalError and Dirty events instead.
 */
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Infrastructure.Logging;
using BrinoLin.Services.AbstractService;
using BrinoLin.Services.Implementation.Clients.Infrastructure.Base;
using BrinoLin.Services.Infrastructure.ApplicationService;
using BrinoLin.Services.Infrastructure.ModuleLifetimeService;

namespace BrinoLin.Services.Implementation.Clients.Infrastructure.ModuleLifetimeService
{
	public class ModuleLifetimeClient : ServiceBase, IModuleLifetimeClient
	{
		#region delegates

		/// <summary>
		/// Signature of Dirty; additionalInfo is passed on from DirtyNotification unchanged.
		/// </summary>
		public delegate void DirtyEventHandler(string additionalInfo);
		/// <summary>
		/// Signature of FatalError; receives the module id and error exactly as given to
		/// FatalErrorNotification.
		/// </summary>
		public delegate void FatalErrorEventHandler(string moduleId, CoDIAException fatalError);

		#endregion

		#region events

		/// <summary>
		/// Raised by DirtyNotification; when nothing is subscribed, the notification is simply
		/// dropped.
		/// </summary>
		public event DirtyEventHandler Dirty;
		/// <summary>
		/// Raised by FatalErrorNotification under the same rule: with no subscriber it has no
		/// effect.
		/// </summary>
		public event FatalErrorEventHandler FatalError;

		#endregion

		#region AbstractModuleLifetimeServiceClient Members

		/// <summary>
		/// The waiting sequence reads portId back through
		/// ServiceProviderClientData.OpenPortResponse.FromResult, which fails a contract if the
		/// result it receives is of another type.
		/// </summary>
		public void OpenPortResponse(int requestId, CoDIAException result, int portId)
		{
			LogTrace.Method.Enter(this, "OpenPortResponse", requestId, result, portId);

			ServiceProviderClientData.OpenPortResponse serverResponse = new ServiceProviderClientData.OpenPortResponse(requestId, result, portId);
			// The requestId is both stored in the response and passed as the key of the sequence
			// to continue; every reply method below repeats this step.
			CoRoutine.ContinueSequence(requestId, serverResponse);
		}

		public void ClosePortResponse(int requestId, CoDIAException result)
		{
			LogTrace.Method.Enter(this, "ClosePortResponse", requestId, result);

			ServiceProviderClientData.ClosePortResponse serverResponse = new ServiceProviderClientData.ClosePortResponse(requestId, result);
			CoRoutine.ContinueSequence(requestId, serverResponse);
		}

		public void GetServiceResponse(int requestId, CoDIAException result, IAbstractServer serviceServer)
		{
			LogTrace.Method.Enter(this, "GetServiceResponse", requestId, result, serviceServer);

			ServiceProviderClientData.GetServiceResponse serverResponse = new ServiceProviderClientData.GetServiceResponse(requestId, result, serviceServer);
			CoRoutine.ContinueSequence(requestId, serverResponse);
		}

		public void ReleaseServiceResponse(int requestId, CoDIAException result)
		{
			LogTrace.Method.Enter(this, "ReleaseServiceResponse", requestId, result);

			ServiceProviderClientData.ReleaseServiceResponse serverResponse = new ServiceProviderClientData.ReleaseServiceResponse(requestId, result);
			CoRoutine.ContinueSequence(requestId, serverResponse);
		}

		/// <summary>
		/// Unlike the reply methods, this logs nothing and continues no sequence; it only forwards
		/// both arguments to FatalError subscribers.
		/// </summary>
		public void FatalErrorNotification(string moduleId, CoDIAException fatalError)
		{
			if (FatalError != null)
			{
				FatalError(moduleId, fatalError);
			}
		}

		public void SetDefaultDataResponse(int requestId, CoDIAException result)
		{
			LogTrace.Method.Enter(this, "SetDefaultDataResponse", requestId, result);

			DataPersistencyClientData.SetDefaultDataResponse serverResponse = new DataPersistencyClientData.SetDefaultDataResponse(requestId, result);
			CoRoutine.ContinueSequence(requestId, serverResponse);
		}

		/// <summary>
		/// The payload bytes and both encoding numbers pass through unchanged. The constructor
		/// takes version before format, so swapping the arguments would silently mix the two up.
		/// </summary>
		public void GetPersistentDataResponse(int requestId, CoDIAException result, byte[] data, int dataEncodingVersion, int dataEncodingFormat)
		{
			LogTrace.Method.Enter(this, "GetPersistentDataResponse", requestId, result, data, dataEncodingVersion, dataEncodingFormat);

			DataPersistencyClientData.GetPersistentDataResponse serverResponse = new DataPersistencyClientData.GetPersistentDataResponse(requestId, result, data, dataEncodingVersion, dataEncodingFormat);
			CoRoutine.ContinueSequence(requestId, serverResponse);
		}

		public void SetPersistentDataResponse(int requestId, CoDIAException result)
		{
			LogTrace.Method.Enter(this, "SetPersistentDataResponse", requestId, result);

			DataPersistencyClientData.SetPersistentDataResponse serverResponse = new DataPersistencyClientData.SetPersistentDataResponse(requestId, result);
			CoRoutine.ContinueSequence(requestId, serverResponse);
		}

		/// <summary>
		/// Only the method name is logged, not additionalInfo, before the text is forwarded to
		/// Dirty subscribers.
		/// </summary>
		public void DirtyNotification(string additionalInfo)
		{
			LogTrace.Method.Enter(this, "DirtyNotification");

			if (Dirty != null)
			{
				Dirty(additionalInfo);
			}
		}

		/// <summary>
		/// The application client arrives with the reply and reaches the waiting sequence inside
		/// InitializeModuleResponse, where its FromResult can read it.
		/// </summary>
		public void InitializeModuleResponse(int requestId, CoDIAException result, IApplicationClient applicationServiceClient)
		{
			LogTrace.Method.Enter(this, "InitializeModuleResponse", requestId, result, applicationServiceClient);

			ModuleInitializationClientData.InitializeModuleResponse serverResponse = new ModuleInitializationClientData.InitializeModuleResponse(requestId, result, applicationServiceClient);
			CoRoutine.ContinueSequence(requestId, serverResponse);
		}

		public void InitializeResponse(int requestId, CoDIAException result)
		{
			LogTrace.Method.Enter(this, "InitializeResponse", requestId, result);

			ModuleInitializationClientData.InitializeResponse serverResponse = new ModuleInitializationClientData.InitializeResponse(requestId, result);
			CoRoutine.ContinueSequence(requestId, serverResponse);
		}

		/// <summary>
		/// From here on the lifecycle replies carry only requestId and result, so the resumed
		/// sequence learns success or failure from result alone.
		/// </summary>
		public void ActivateResponse(int requestId, CoDIAException result)
		{
			LogTrace.Method.Enter(this, "ActivateResponse", requestId, result);

			ModuleInitializationClientData.ActivateResponse serverResponse = new ModuleInitializationClientData.ActivateResponse(requestId, result);
			CoRoutine.ContinueSequence(requestId, serverResponse);
		}

		public void DeactivateResponse(int requestId, CoDIAException result)
		{
			LogTrace.Method.Enter(this, "DeactivateResponse", requestId, result);

			ModuleInitializationClientData.DeactivateResponse serverResponse = new ModuleInitializationClientData.DeactivateResponse(requestId, result);
			CoRoutine.ContinueSequence(requestId, serverResponse);
		}

		public void StopResponse(int requestId, CoDIAException result)
		{
			LogTrace.Method.Enter(this, "StopResponse", requestId, result);

			ModuleInitializationClientData.StopResponse serverResponse = new ModuleInitializationClientData.StopResponse(requestId, result);
			CoRoutine.ContinueSequence(requestId, serverResponse);
		}

		public void ReleasePortsResponse(int requestId, CoDIAException result)
		{
			LogTrace.Method.Enter(this, "ReleasePortsResponse", requestId, result);

			ModuleInitializationClientData.ReleasePortsResponse serverResponse = new ModuleInitializationClientData.ReleasePortsResponse(requestId, result);
			CoRoutine.ContinueSequence(requestId, serverResponse);
		}

		public void ReleaseResponse(int requestId, CoDIAException result)
		{
			LogTrace.Method.Enter(this, "ReleaseResponse", requestId, result);

			ModuleInitializationClientData.ReleaseResponse serverResponse = new ModuleInitializationClientData.ReleaseResponse(requestId, result);
			CoRoutine.ContinueSequence(requestId, serverResponse);
		}

		#endregion
	}
}

/*
 * Receives response callbacks from the application initialization and data persistency services,
 * plus dirty and fatal error notifications. Each response method logs its arguments and wraps them
 * in the matching response data object. It then passes that object to CoRoutine.ContinueSequence
 * under the same requestId, linking the answer back to the request that carried that id. The two
 * notification methods instead raise the Dirty and FatalError events to local subscribers.
 */
using BrinoLin.Infrastructure;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Infrastructure.Logging;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Services.Infrastructure.ApplicationLifetimeService;
using BrinoLin.Services.Implementation.Clients.Infrastructure.Base;
using BrinoLin.Services.Infrastructure.Base.ApplicationInitializationService;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Services.Infrastructure.Base.DataPersistencyService;
using BrinoLin.Services.Implementation.Clients.Infrastructure.ApplicationLifetimeService;

namespace BrinoLin.Services.Implementation.Clients.Infrastructure.ApplicationLifetimeService
{
	/// <summary>
	/// Client implementation of the ApplicationLifetimeService system service
	/// </summary>
	public class ApplicationLifetimeClient : ServiceBase, IApplicationLifetimeClient
	{
		/// <summary>
		/// Handlers receive the additional info string exactly as it was passed to
		/// DirtyNotification.
		/// </summary>
		public delegate void DirtyEventHandler(string additionalInfo);
		/// <summary>
		/// Handlers get the reporting module id and the exception unchanged; neither is checked for
		/// null here.
		/// </summary>
		public delegate void FatalErrorEventHandler(string moduleId, BrinoLinException fatalError);

		public event DirtyEventHandler Dirty;
		public event FatalErrorEventHandler FatalError;

		#region IApplicationInitializationClient Member

		/// <summary>
		/// The factory travels in the response object next to result. The requestId is passed on
		/// unchanged because it is what ties this response to its request.
		/// </summary>
		public void GetControlFactoryResponse(int requestId, BrinoLinException result, IControlFactory factory)
		{
			LogTrace.Method.Enter(this, "GetControlFactoryResponse", requestId, result, factory);
			ApplicationInitializationClientData.GetControlFactoryResponse response = new ApplicationInitializationClientData.GetControlFactoryResponse(requestId, result, factory);
			CoRoutine.ContinueSequence(requestId, response);
		}

		public void InitializeResponse(int requestId, BrinoLinException result)
		{
			LogTrace.Method.Enter(this, "InitializeResponse", requestId, result);
			ApplicationInitializationClientData.InitializeResponse response = new ApplicationInitializationClientData.InitializeResponse(requestId, result);
			CoRoutine.ContinueSequence(requestId, response);
		}

		public void InitializeApplicationResponse(int requestId, BrinoLinException result)
		{
			LogTrace.Method.Enter(this, "InitializeApplicationResponse", requestId, result);
			ApplicationInitializationClientData.InitializeApplicationResponse response = new ApplicationInitializationClientData.InitializeApplicationResponse(requestId, result);
			CoRoutine.ContinueSequence(requestId, response);
		}

		public void ReleaseApplicationResponse(int requestId, BrinoLinException result)
		{
			LogTrace.Method.Enter(this, "ReleaseApplicationResponse", requestId, result);
			ApplicationInitializationClientData.ReleaseApplicationResponse response = new ApplicationInitializationClientData.ReleaseApplicationResponse(requestId, result);
			CoRoutine.ContinueSequence(requestId, response);
		}

		#endregion

		#region IDataPersistencyClient Member

		public void SetDefaultDataResponse(int requestId, BrinoLinException result)
		{
			LogTrace.Method.Enter(this, "SetDefaultDataResponse", requestId, result);
			DataPersistencyClientData.SetDefaultDataResponse response = new DataPersistencyClientData.SetDefaultDataResponse(requestId, result);
			CoRoutine.ContinueSequence(requestId, response);
		}

		/// <summary>
		/// The byte array is handed on together with its encoding version and format. Nothing here
		/// decodes or validates it; that is left to whoever receives the response.
		/// </summary>
		public void GetPersistentDataResponse(int requestId, BrinoLinException result, byte[] data, int dataEncodingVersion, int dataEncodingFormat)
		{
			LogTrace.Method.Enter(this, "GetPersistentDataResponse", requestId, result, data, dataEncodingVersion, dataEncodingFormat);
			DataPersistencyClientData.GetPersistentDataResponse response = new DataPersistencyClientData.GetPersistentDataResponse(requestId, result, data, dataEncodingVersion, dataEncodingFormat);
			CoRoutine.ContinueSequence(requestId, response);
		}

		public void SetPersistentDataResponse(int requestId, BrinoLinException result)
		{
			LogTrace.Method.Enter(this, "SetPersistentDataResponse", requestId, result);
			DataPersistencyClientData.SetPersistentDataResponse response = new DataPersistencyClientData.SetPersistentDataResponse(requestId, result);
			CoRoutine.ContinueSequence(requestId, response);
		}

		#endregion

		#region IStimulusClient Member

		/// <summary>
		/// The null check keeps the call from throwing when nobody has subscribed. Handlers run
		/// synchronously on the calling thread, and an exception from one propagates to the caller.
		/// </summary>
		public void DirtyNotification(string additionalInfo)
		{
			LogTrace.Method.Enter(this, "DirtyNotification");
			if (Dirty != null)
				Dirty(additionalInfo);
		}

		/// <summary>
		/// Logs only the method entry, not its arguments, then raises FatalError the same way
		/// DirtyNotification raises Dirty.
		/// </summary>
		public void FatalErrorNotification(string moduleId, BrinoLinException fatalError)
		{
			LogTrace.Method.Enter(this, "FatalErrorNotification");
			if (FatalError != null)
				FatalError(moduleId, fatalError);
		}

		#endregion
	}
}

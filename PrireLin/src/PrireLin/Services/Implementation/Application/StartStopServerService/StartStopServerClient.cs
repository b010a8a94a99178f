/*
 * Receives start and stop server responses and forwards them to the waiting sequence. Each method
 * logs its arguments and wraps requestId and result in the matching StartStopServerClientData
 * object. It hands that object to CoRoutine.ContinueSequence and finally calls StimulusFinished
 * from the StimulusServiceBase base class.
 */
using BrinoLin.Infrastructure;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Infrastructure.Logging;
using BrinoLin.Services.Implementation;
using BrinoLin.Services.Implementation.Clients.Infrastructure.Base;
using BrinoLin.Services.Implementation.Clients.Infrastructure.ApplicationLifetimeService;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Services.Application.UserInteraction.MessagingService;
using BrinoLin.Services.Application.UserInteraction.FunctionExecutionService;
using BrinoLin.Services.Infrastructure.ApplicationLifetimeService;
using BrinoLin.Services.Infrastructure.Base.ApplicationInitializationService;
using BrinoLin.Services.Infrastructure.Base.DataPersistencyService;
using BrinoLin.Services.Infrastructure.Base.SystemFailureService;
using BrinoLin.Services.Implementation.Clients;
using PrireLin.Services.Application.StartStopServerService;
using BrinoLin.Services.Application.UserInteraction.ProgressInformationService;

namespace PrireLin.Services.Implementation.Application.StartStopServerService
{
	public class StartStopServerClient : StimulusServiceBase, IStartStopServerClient
	{
		#region IStartStopServerClient Implementation

		/// <summary>
		/// This is an explicit interface implementation, so these methods can only be reached
		/// through an IStartStopServerClient reference.
		/// </summary>
		void IStartStopServerClient.StartServerResponse(int requestId, BrinoLinException result)
		{
			LogTrace.Method.Enter(this, "StartServerResponse", requestId, result);
			StartStopServerClientData.StartServerResponse startStopServerResponse = new StartStopServerClientData.StartServerResponse(requestId, result);
			CoRoutine.ContinueSequence(requestId, startStopServerResponse);
			// StimulusFinished runs only after ContinueSequence has returned. If that call throws,
			// StimulusFinished is skipped.
			StimulusFinished();
		}

		void IStartStopServerClient.StopServerResponse(int requestId, BrinoLinException result)
		{
			LogTrace.Method.Enter(this, "StopServerResponse", requestId, result);
			StartStopServerClientData.StopServerResponse startStopServerResponse = new StartStopServerClientData.StopServerResponse(requestId, result);
			CoRoutine.ContinueSequence(requestId, startStopServerResponse);
			// Follows the same order as StartServerResponse: resume first, then mark the stimulus
			// finished.
			StimulusFinished();
		}

		#endregion
	}
}

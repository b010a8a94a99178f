/*
 * Contract for the part of transaction management that reacts to errors through user interaction.
 * It is given a messaging server and a module timer server through setters. It then receives the
 * outcome of open and transaction sequence steps, each with its CoDIAException result and the
 * requests that led to it.
 */
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.Exceptions;

using BrinoLin.Services.AbstractService;
using BrinoLin.Services.Application.Communication.CommunicationManagementService;
using PrireLin.Services.Application.Licensing.LicensingService;
using BrinoLin.Services.Application.UserInteraction.FunctionExecutionService;
using BrinoLin.Services.Application.UserInteraction.MessagingService;

using PrireLin.Services.Application.Communication.TransactionManagementService;

using PrireLin.Services.Implementation.Application.UserInteraction;
using PrireLin.Services.Infrastructure.ModuleTimerService;


namespace PrireLin.Services.Implementation.Application.Communication.TransactionManagementService {
	public interface ITransactionErrorUserInteraction {
		void SetMessagingServer(IMessagingServer server);
		void SetTimerServer(IModuleTimerServer timerServer);

		/// <summary>
		/// Delivers an open response paired with the parameters of the open request it answers.
		/// </summary>
		void Sequence_OpenResponseReceived(SequenceContext context, CoDIAException result, OpenResponseParameters parameters, OpenRequestParameters relatedRequestParameters);
		void Sequence_TransactionResponseReceived(SequenceContext context, CoDIAException result, TransactionResponseBase[] transactionResponses, TransactionRequestBase[] relatedTransactionRequests);
		/// <summary>
		/// Takes the same parameters as Sequence_TransactionResponseReceived, so only which method
		/// is called tells an implementer that converting the responses failed.
		/// </summary>
		void Sequence_TransactionResponseConversionFailed(SequenceContext context, CoDIAException result, TransactionResponseBase[] transactionResponses, TransactionRequestBase[] relatedTransactionRequests);
	}
}

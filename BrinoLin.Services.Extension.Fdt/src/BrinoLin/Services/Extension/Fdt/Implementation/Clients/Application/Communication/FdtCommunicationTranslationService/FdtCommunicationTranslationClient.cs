using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.Logging;
using BrinoLin.Services.Extension.Fdt.Application.Communication.FdtCommunicationTranslationService;
using BrinoLin.Services.Implementation.Clients;
using BrinoLin.Services.Implementation;
using BrinoLin.Services.AbstractService;
using BrinoLin.Services.Application.Communication;
using BrinoLin.Services.Extension.Fdt.Implementation.Clients;
using BrinoLin.Services.Implementation.Clients.Application.Communication;
using BrinoLin.Services.Implementation.Clients.Application.Communication.CommunicationManagementService;

namespace BrinoLin.Services.Extension.Fdt.Implementation.Clients.Application.Communication.FdtCommunicationTranslationService
{
	/// <summary>
	/// client part of the FdtCommunicationTranslationService.
	/// </summary>
	public class FdtCommunicationTranslationClient : StimulusServiceBase, IFdtCommunicationTranslationClient
	{
		#region implementing the methods of IFdtCommunicationTranslationClient

		/// <summary>
		/// This method is called by the protocol adaptor to report back the result of a connect request.
		/// </summary>
		/// <param name="requestId">The corresponding requestId of the request sent via the protocol adaptor to a communication server.
		/// </param>
		/// <param name="result">An exception indicating the error occurred while processing
		/// the request.</param>
		public void ConnectRequestResponse(int requestId, CoDIAException result, ConnectRequestResponseData parameters)
		{
			// The entry is logged before the sequence resumes, so the trace shows the reply even
			// if the continuation fails.
			LogTrace.Method.Enter(this, "ConnectRequestResponse", requestId, parameters);

			FdtCommunicationTranslationClientData.ConnectRequestResponse cdd
				= new FdtCommunicationTranslationClientData.ConnectRequestResponse(requestId, result, parameters);
			// The request id selects which suspended sequence resumes; the reply data becomes that
			// sequence's input.
			CoRoutine.ContinueSequence(requestId, cdd);
			
			// StimulusFinished comes after the sequence resumes, so the stimulus counts as
			// finished only once the continuation has been handed its data.
			StimulusFinished();
		}

		/// <summary>
		/// This method is called by the protocol adaptor to report back the result of a disconnect request.
		/// </summary>
		/// <param name="requestId">The corresponding requestId of the request sent via the protocol adaptor to a communication server.
		/// </param>
		/// <param name="result">An exception indicating the error occurred while processing
		/// the request.</param>
		public void DisconnectRequestResponse(int requestId, CoDIAException result, DisconnectRequestResponseData parameters)
		{
			LogTrace.Method.Enter(this, "DisconnectRequestResponse", requestId, parameters);

			FdtCommunicationTranslationClientData.DisconnectRequestResponse cdd
				= new FdtCommunicationTranslationClientData.DisconnectRequestResponse(requestId, result, parameters);
			// This uses the same resume-then-finish order as ConnectRequestResponse.
			CoRoutine.ContinueSequence(requestId, cdd);
			
			StimulusFinished();
		}

		/// <summary>
		/// This method is called by the protocol adaptor to report back the result of a transaction request.
		/// </summary>
		/// <param name="requestId">The corresponding requestId of the request sent via the protocol adaptor to a communication server.
		/// </param>
		/// <param name="result">An exception indicating the error occurred while processing
		/// the request.</param>
		public void TransactionRequestResponse(int requestId, CoDIAException result, TransactionRequestResponseData parameters)
		{
			LogTrace.Method.Enter(this, "TransactionRequestResponse", requestId, parameters);

			FdtCommunicationTranslationClientData.TransactionRequestResponse cdd
				= new FdtCommunicationTranslationClientData.TransactionRequestResponse(requestId, result, parameters);
			// Every handler wraps the reply, resumes by request id, and then finishes the
			// stimulus, in that order.
			CoRoutine.ContinueSequence(requestId, cdd);
			
			StimulusFinished();
		}

		/// <summary>
		/// This method is called by the protocol adaptor to report back the result of a abort request.
		/// </summary>
		/// <param name="requestId">The corresponding requestId of the request sent via the protocol adaptor to a communication server.
		/// </param>
		/// <param name="result">An exception indicating the error occurred while processing
		/// the request.</param>
		public void AbortResponse(int requestId, CoDIAException result, AbortResponseData parameters)
		{
			LogTrace.Method.Enter(this, "AbortResponse", requestId, parameters);

			FdtCommunicationTranslationClientData.AbortResponse cdd
				= new FdtCommunicationTranslationClientData.AbortResponse(requestId, result, parameters);
			// The abort reply resumes the sequence that issued the abort, keyed by its request id.
			CoRoutine.ContinueSequence(requestId, cdd);
			
			StimulusFinished();
		}

		/// <summary>
		/// This method is called by the protocol adaptor to report back the result of a on connect response.
		/// </summary>
		/// <param name="requestId">The corresponding requestId of the request sent via the protocol adaptor to a communication server.
		/// </param>
		/// <param name="result">An exception indicating the error occurred while processing
		/// the request.</param>
		public void OnConnectResponseResponse(int requestId, CoDIAException result, OnConnectResponseResponseData parameters)
		{
			LogTrace.Method.Enter(this, "OnConnectResponseResponse", requestId, parameters);

			FdtCommunicationTranslationClientData.OnConnectResponseResponse cdd
				= new FdtCommunicationTranslationClientData.OnConnectResponseResponse(requestId, result, parameters);
			// The connect reply from the device side resumes the waiting sequence in the same way.
			CoRoutine.ContinueSequence(requestId, cdd);
			
			StimulusFinished();
		}

		/// <summary>
		/// This method is called by the protocol adaptor to report back the result of a on disconnect response.
		/// </summary>
		/// <param name="requestId">The corresponding requestId of the request sent via the protocol adaptor to a communication server.
		/// </param>
		/// <param name="result">An exception indicating the error occurred while processing
		/// the request.</param>
		public void OnDisconnectResponseResponse(int requestId, CoDIAException result, OnDisconnectResponseResponseData parameters)
		{
			LogTrace.Method.Enter(this, "OnDisconnectResponseResponse", requestId, parameters);

			FdtCommunicationTranslationClientData.OnDisconnectResponseResponse cdd
				= new FdtCommunicationTranslationClientData.OnDisconnectResponseResponse(requestId, result, parameters);
			// The disconnect reply from the device side resumes the sequence before the stimulus
			// is marked finished.
			CoRoutine.ContinueSequence(requestId, cdd);
			
			StimulusFinished();
		}

		/// <summary>
		/// This method is called by the protocol adaptor to report back the result of a on transaction response.
		/// </summary>
		/// <param name="requestId">The corresponding requestId of the request sent via the protocol adaptor to a communication server.
		/// </param>
		/// <param name="result">An exception indicating the error occurred while processing
		/// the request.</param>
		public void OnTransactionResponseResponse(int requestId, CoDIAException result, OnTransactionResponseResponseData parameters)
		{
			LogTrace.Method.Enter(this, "OnTransactionResponseResponse", requestId, parameters);

			FdtCommunicationTranslationClientData.OnTransactionResponseResponse cdd
				= new FdtCommunicationTranslationClientData.OnTransactionResponseResponse(requestId, result, parameters);
			// The transaction reply resumes the sequence, and StimulusFinished follows.
			CoRoutine.ContinueSequence(requestId, cdd);
			
			StimulusFinished();
		}

		#endregion implementing the methods of IFdtCommunicationTranslationClient
	}
}

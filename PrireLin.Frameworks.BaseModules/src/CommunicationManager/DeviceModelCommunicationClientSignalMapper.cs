/*
 * Receives the callbacks of the communication management, transaction management and device model
 * communication services and turns each one into a step of the coroutine framework. Responses that
 * carry a request id are packed, with all their arguments, into a matching client data object and
 * passed to CoRoutine.ContinueSequence under that id, so the sequence that sent the request
 * resumes with the result. Notifications with no request id (connection aborted, read and write
 * progress) go to the PassiveStateMachine instead, as events whose ids were fixed at construction,
 * each in a new SequenceContext for the configured domain. Each forwarding callback ends by
 * calling StimulusFinished.
 */
using System;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.AsynchronousExecution.Implementation;
using static BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Infrastructure.Logging;
using BrinoLin.Frameworks.DeviceApplicationModules;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder;
using BrinoLin.Services;
using BrinoLin.Services.AbstractService;
using BrinoLin.Services.Implementation;
using BrinoLin.Services.Implementation.Clients.Application.Communication.CommunicationManagementService;
using BrinoLin.Services.Implementation.Clients.Application.Communication.TransactionManagementService;
using BrinoLin.Services.Application.Communication.TransactionManagementService;
using BrinoLin.Services.Application.Communication.CommunicationManagementService;
using BrinoLin.Services.Application.Communication;
using PrireLin.Services.Implementation.Application.Communication.DeviceModelCommunicationService;
using PrireLin.Services.Application.Communication.DeviceModelCommunicationService;
using PrireLin.Services.Application.Communication.TransactionManagementService;
using PrireLin.Infrastructure.CoRoutineStatemachine;
namespace PrireLin.Frameworks.BaseModules.CommunicationManager //f+
{
	/// <summary>
	/// Several interfaces share this one object, so one instance can be handed to all three
	/// services as their client, and all of their callbacks arrive here.
	/// </summary>
	internal class DeviceModelCommunicationClientSignalMapper : StimulusServiceBase, IDeviceModelCommunicationClient, ITransactionManagementClient, ICommunicationManagementClient
	{
		/// <summary>
		/// Receives only the unsolicited notifications; responses to requests never pass through
		/// the state machine but go straight to the waiting sequence.
		/// </summary>
		private readonly PassiveStateMachine _target;
		/// <summary>
		/// Each notification event is sent in a fresh SequenceContext built on this domain name.
		/// </summary>
		private readonly System.String _sequenceDomain;
		/// <summary>
		/// These three ids decide which state machine event each kind of notification becomes; the
		/// constructor stores them as given, with no check for duplicates.
		/// </summary>
		private readonly System.Int32 _eventIdConnectionAbortedNotification;
		private readonly System.Int32 _eventIdReadMultipleProgressNotification;
		private readonly System.Int32 _eventIdWriteMultipleProgressNotification;
		
		/// <summary>
		/// Nothing is checked here, so a null target only fails once a notification arrives and is
		/// forwarded.
		/// </summary>
		public DeviceModelCommunicationClientSignalMapper(PassiveStateMachine target, System.String sequenceDomain, System.Int32 eventIdConnectionAbortedNotification, System.Int32 eventIdReadMultipleProgressNotification, System.Int32 eventIdWriteMultipleProgressNotification)
		{
			_target = target;
			_sequenceDomain = sequenceDomain;
			_eventIdConnectionAbortedNotification = eventIdConnectionAbortedNotification;
			_eventIdReadMultipleProgressNotification = eventIdReadMultipleProgressNotification;
			_eventIdWriteMultipleProgressNotification = eventIdWriteMultipleProgressNotification;
		}
		
		void BrinoLin.Services.Application.Communication.TransactionManagementService.ITransactionManagementClient.ExecuteTransactionsResponse(System.Int32 requestId, BrinoLin.Infrastructure.Exceptions.CoDIAException result, BrinoLin.Services.Application.Communication.ConnectionHandle handle, PrireLin.Services.Application.Communication.TransactionManagementService.TransactionResponseBase[] transactionResponses)
		{
			// Both the handle and the result must be non-null; transactionResponses is not checked
			// and is passed on as is, even when it is null.
			DbC.RequireParameterNotNull(this, handle, result);
			// The requestId is used twice, as the key that picks the suspended sequence to resume
			// and inside the data object that sequence reads.
			CoRoutine.ContinueSequence(requestId, new BrinoLin.Services.Implementation.Clients.Application.Communication.TransactionManagementService.TransactionManagementClientData.ExecuteTransactionsResponse(requestId, result, handle, transactionResponses));
			// Called only after the result has been handed over, so the stimulus is not marked
			// finished before its data reaches the sequence.
			StimulusFinished();
		}
		
		void BrinoLin.Services.Application.Communication.TransactionManagementService.ITransactionManagementClient.LockConnectionResponse(System.Int32 requestId, BrinoLin.Infrastructure.Exceptions.CoDIAException result, BrinoLin.Services.Application.Communication.ConnectionHandle handle, System.String lockReference)
		{
			DbC.Fail(this, "Not implemented");
		}
		
		void BrinoLin.Services.Application.Communication.TransactionManagementService.ITransactionManagementClient.LockStateChangedNotification(BrinoLin.Services.Application.Communication.ConnectionHandle handle, System.Boolean newLockState)
		{
			DbC.Fail(this, "Not implemented");
		}
		
		void BrinoLin.Services.Application.Communication.TransactionManagementService.ITransactionManagementClient.UnlockConnectionResponse(System.Int32 requestId, BrinoLin.Infrastructure.Exceptions.CoDIAException result, BrinoLin.Services.Application.Communication.ConnectionHandle handle)
		{
			DbC.Fail(this, "Not implemented");
		}
		
		void BrinoLin.Services.Application.Communication.CommunicationManagementService.ICommunicationManagementClient.AbortConnectionResponse(System.Int32 requestId, BrinoLin.Infrastructure.Exceptions.CoDIAException result, BrinoLin.Services.Application.Communication.CommunicationManagementService.AbortResponseParameters parameters)
		{
			// Only the result is required; parameters may be null and is forwarded unchanged.
			DbC.RequireParameterNotNull(this, result);
			CoRoutine.ContinueSequence(requestId, new BrinoLin.Services.Implementation.Clients.Application.Communication.CommunicationManagementService.CommunicationManagementClientData.AbortConnectionResponse(requestId, result, parameters));
			StimulusFinished();
		}
		
		void BrinoLin.Services.Application.Communication.CommunicationManagementService.ICommunicationManagementClient.CloseConnectionResponse(System.Int32 requestId, BrinoLin.Infrastructure.Exceptions.CoDIAException result, BrinoLin.Services.Application.Communication.CommunicationManagementService.CloseResponseParameters parameters)
		{
			DbC.RequireParameterNotNull(this, result);
			CoRoutine.ContinueSequence(requestId, new BrinoLin.Services.Implementation.Clients.Application.Communication.CommunicationManagementService.CommunicationManagementClientData.CloseConnectionResponse(requestId, result, parameters));
			StimulusFinished();
		}
		
		void BrinoLin.Services.Application.Communication.CommunicationManagementService.ICommunicationManagementClient.ConnectionAbortedNotification(BrinoLin.Services.Application.Communication.ConnectionHandle handle, BrinoLin.Services.Application.Communication.CommunicationManagementService.AbortResponseParameters parameters)
		{
			// A notification has no request id and so no sequence is waiting for it, which is why
			// it becomes a new event in the state machine rather than a continuation.
			DbC.RequireParameterNotNull(this, handle);
			// Sent through the priority variant, unlike the progress notifications below, with the
			// handle and the abort parameters as the event arguments in that order.
			_target.Sequence_SendPriorityAndExecute(new SequenceContext(_sequenceDomain)
			, _eventIdConnectionAbortedNotification
			, handle
			, parameters
			);
			StimulusFinished();
		}
		
		void BrinoLin.Services.Application.Communication.CommunicationManagementService.ICommunicationManagementClient.OpenConnectionResponse(System.Int32 requestId, BrinoLin.Infrastructure.Exceptions.CoDIAException result, BrinoLin.Services.Application.Communication.ConnectionHandle handle, BrinoLin.Services.Application.Communication.CommunicationManagementService.OpenResponseParameters parameters)
		{
			// Unlike the transaction response, the handle is not required here, so a null handle
			// reaches the waiting sequence unchanged.
			DbC.RequireParameterNotNull(this, result);
			CoRoutine.ContinueSequence(requestId, new BrinoLin.Services.Implementation.Clients.Application.Communication.CommunicationManagementService.CommunicationManagementClientData.OpenConnectionResponse(requestId, result, handle, parameters));
			StimulusFinished();
		}
		
		void PrireLin.Services.Application.Communication.DeviceModelCommunicationService.IDeviceModelCommunicationClient.GetConnectionStateResponse(System.Int32 requestId, BrinoLin.Infrastructure.Exceptions.CoDIAException result, PrireLin.Services.Application.Communication.DeviceModelCommunicationService.EGetConnectionState state)
		{
			// Only the result is checked, because state is an enum value and cannot be null.
			DbC.RequireParameterNotNull(this, result);
			CoRoutine.ContinueSequence(requestId, new PrireLin.Services.Implementation.Application.Communication.DeviceModelCommunicationService.DeviceModelCommunicationClientData.GetConnectionStateResponse(requestId, result, state));
			StimulusFinished();
		}
		
		public void ReadMultipleProgressNotification(BrinoLin.Services.Application.Communication.ConnectionHandle handle, System.Int32 clientRef, System.Int32 totalTransactions, System.Int32 finishedTransactions)
		{
			DbC.RequireParameterNotNull(this, handle);
			// The four values become the event arguments in this order, with no range check; for
			// example, a total of 10 with 3 finished reaches the state machine as exactly 10 and
			// 3.
			_target.Sequence_SendAndExecute(new SequenceContext(_sequenceDomain)
			, _eventIdReadMultipleProgressNotification
			, handle
			, clientRef
			, totalTransactions
			, finishedTransactions
			);
			StimulusFinished();
		}
		
		public void WriteMultipleProgressNotification(BrinoLin.Services.Application.Communication.ConnectionHandle handle, System.Int32 clientRef, System.Int32 totalTransactions, System.Int32 finishedTransactions)
		{
			DbC.RequireParameterNotNull(this, handle);
			// Same forwarding as the read progress notification, told apart only by the event id.
			_target.Sequence_SendAndExecute(new SequenceContext(_sequenceDomain)
			, _eventIdWriteMultipleProgressNotification
			, handle
			, clientRef
			, totalTransactions
			, finishedTransactions
			);
			StimulusFinished();
		}
		
		public void ReadDeviceParametersResponse(System.Int32 requestId, BrinoLin.Infrastructure.Exceptions.CoDIAException result, BrinoLin.Services.Application.Communication.ConnectionHandle handle, System.Int32 clientRef, PrireLin.Services.Application.Communication.DeviceModelCommunicationService.DeviceParameterValue[] deviceParameters)
		{
			// The parameter array is not checked and may arrive empty or null; clientRef is passed
			// through so the sequence can match the answer to its own request.
			DbC.RequireParameterNotNull(this, handle, result);
			CoRoutine.ContinueSequence(requestId, new PrireLin.Services.Implementation.Application.Communication.DeviceModelCommunicationService.DeviceModelCommunicationClientData.ReadDeviceParametersResponse(requestId, result, handle, clientRef, deviceParameters));
			StimulusFinished();
		}
		
		public void WriteDeviceParametersResponse(System.Int32 requestId, BrinoLin.Infrastructure.Exceptions.CoDIAException result, BrinoLin.Services.Application.Communication.ConnectionHandle handle, System.Int32 clientRef, PrireLin.Services.Application.Communication.DeviceModelCommunicationService.DeviceParameterValue[] deviceParameters)
		{
			DbC.RequireParameterNotNull(this, handle, result);
			// Built the same way as the read response, with the write response data type so the
			// resumed sequence can tell the two apart.
			CoRoutine.ContinueSequence(requestId, new PrireLin.Services.Implementation.Application.Communication.DeviceModelCommunicationService.DeviceModelCommunicationClientData.WriteDeviceParametersResponse(requestId, result, handle, clientRef, deviceParameters));
			StimulusFinished();
		}
		
	}
}

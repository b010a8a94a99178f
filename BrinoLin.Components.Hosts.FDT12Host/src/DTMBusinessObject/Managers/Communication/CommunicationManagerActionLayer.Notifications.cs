/*
 * Sends communication-manager notifications for the action layer as resumable sequences; each one
 * issues a callback through the outgoing call adapter, suspends until the reply arrives and then
 * finishes. Going offline is signalled when an abort finds no open communication and when no
 * parent communication reference remains. Once offline is confirmed, a pending prepared-to-release
 * flag triggers a follow-up notification to the frame application. Pending parent transactions of
 * a communication reference can be drained, and each waiting transaction sequence is resumed with
 * an abort exception. The sequences share the domain name, DTM reference source, adapter and
 * connector fields of the partial class.
 */
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.FDTOutgoingCallAdapter;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Types;
using BrinoLin.Infrastructure;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.AsynchronousExecution.Implementation;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Infrastructure.Logging;
using BrinoLin.Services.Application.Communication.TransactionManagementService;
using BrinoLin.Services.Extension.Fdt.Topology;
using BrinoLin.Services.Implementation.Clients.Application.Communication.CommunicationManagementService;

namespace BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Managers.Communication
{
	internal partial class CommunicationManagerActionLayer
	{
		/// <summary>
		/// The service to reply to comes from the first destination parameter. The offline
		/// notification runs on a context of its own and nothing here waits for it, so the success
		/// reply is sent without waiting for the offline reply.
		/// </summary>
		public void AbortConnectionResponse(int callIdentifier, CallRuntimeInformation requestCall)
		{
			LogTrace.Communication.Enter(this, "AbortConnectionResponse", callIdentifier, requestCall);

			TransactionManagementProvidedService providedService = (TransactionManagementProvidedService) requestCall.DestinationMethodParameters[0];
			// Si el método AbortConnectionResponse se llama, quiere decir que ya no había ninguna comunicación asociada al Abort (y por ende ninguna transacción asociada). 			
			// Hay que informar al CommManager que ya hemos finalizado la comunicación.
			Sequence_OnOnlineStateChangedRequest(new SequenceContext(_sequenceDomainName), false);
			CommunicationManagementClientData.AbortConnectionResponse outParameters = new CommunicationManagementClientData.AbortConnectionResponse(callIdentifier, CoDIAException.Success, null);
			// The response is built from the request call, so it goes back through the same
			// provided service under the same callIdentifier.
			CallRuntimeInformation responseCall = requestCall.CreateResponse(outParameters);
			providedService.Execute(callIdentifier, responseCall);
		}
		private void SendOnOnlineStateChangedFalseIfNecessary()
		{
			LogTrace.Communication.Enter(this, "SendOnOnlineStateChangedFalseIfNecessary");
			// Offline is reported only when the parent collection is empty; while one or more
			// references remain, nothing is sent.
			if (_commRefRecordCollectionParent.Count == 0)
			{
				Sequence_OnOnlineStateChangedRequest(new SequenceContext(_sequenceDomainName), false);
			}
		}

		/// <summary>
		/// On its first run the body logs, captures the host's DTM reference and sends
		/// CommManagerOnline or CommManagerOffline with the context's identifier. The reference and
		/// the log parameters are pushed before suspending and popped in reverse order on
		/// resumption at position 1.
		/// </summary>
		[Sequence]
		private void Sequence_OnOnlineStateChangedRequest_Impl(SequenceContext context, bool onlineState)
		{
			DtmReference dtmReference = null;
			object[] logParameters = null;
			if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();
			context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
			if (context.ExecutionPosition != 0)
			{
				logParameters = (object[]) context.PopObject();
				dtmReference = (DtmReference) context.PopObject();
			}

			if (context.ExecutionPosition != 1)
			{
				if (context.ExecutionPosition > 1) throw new ExecutionFinishedException();
				if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
				logParameters = new object[] { onlineState };
				LogTrace.Communication.Enter(this, "Sequence_OnOnlineStateChangedRequest", logParameters);
				// The DTM reference is captured before suspending, so the follow-up release
				// notification uses the value read when the state change was sent.
				dtmReference = _hostRuntimeInformation.DtmReference;
				if (onlineState)
					_fdtOutgoingCallAdapter.InternalCallbacks.CommManagerOnline(context.RequestIdentifier, _communicationConnector);
				else
					_fdtOutgoingCallAdapter.InternalCallbacks.CommManagerOffline(context.RequestIdentifier, _communicationConnector);
				context.Yield();
				if (context.WaitForResponse(1))
				{
					context.PushObject(dtmReference);
					context.PushObject(logParameters);
					context.SequenceParameters[0] = onlineState;
					return;
				}
				context.BreakAfterYield = true;
			}

			if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
			// Only a confirmed offline state consumes the prepared-to-release flag, and an online
			// change leaves it set. The follow-up sequence starts on a new context before the flag
			// is cleared, so one flag setting yields one notification.
			if (_preparedToReleaseCommunication && !onlineState)
			{
				Sequence_OnPreparedToReleaseCommunicationRequest(new SequenceContext(_sequenceDomainName), dtmReference);
				_preparedToReleaseCommunication = false;
			}

			context.ExecutionState = SequenceContext.SequenceExecutionState.Ready;
		}

		/// <summary>
		/// Tells the frame application that communication for the given DTM is prepared to be
		/// released, then waits for the reply. Nothing is done with the reply beyond ending the
		/// sequence.
		/// </summary>
		[Sequence]
		private void Sequence_OnPreparedToReleaseCommunicationRequest_Impl(SequenceContext context, DtmReference dtmReference)
		{
			object[] logParameters = null;
			if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();
			context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
			if (context.ExecutionPosition != 0)
			{
				logParameters = (object[]) context.PopObject();
			}

			if (context.ExecutionPosition != 1)
			{
				if (context.ExecutionPosition > 1) throw new ExecutionFinishedException();
				if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
				logParameters = new object[] { dtmReference };
				LogTrace.Communication.Enter(this, "Sequence_OnPreparedToReleaseCommunicationRequest", logParameters);
				_fdtOutgoingCallAdapter.FrameApplicationCallbacks.OnPreparedToReleaseCommunicationRequest(null, context.RequestIdentifier, dtmReference);
				context.Yield();
				if (context.WaitForResponse(1))
				{
					context.PushObject(logParameters);
					context.SequenceParameters[0] = dtmReference;
					return;
				}
				context.BreakAfterYield = true;
			}

			if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
			context.ExecutionState = SequenceContext.SequenceExecutionState.Ready;
		}

		/// <summary>
		/// Starts the DTM type query on a fresh context; the call identifier and the call
		/// information passed in are not forwarded to it.
		/// </summary>
		internal void ActivateAction(int callIdentifier, CallRuntimeInformation callRuntimeInformation)
		{
			Sequence_GetDtmType(new SequenceContext(_sequenceDomainName));
		}

		/// <summary>
		/// With no locals to keep, suspension stores nothing in the context, and resumption goes
		/// straight to marking it Ready.
		/// </summary>
		[Sequence]
		private void Sequence_GetDtmType_Impl(SequenceContext context)
		{
			if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();
			context.ExecutionState = SequenceContext.SequenceExecutionState.Running;

			if (context.ExecutionPosition != 1)
			{
				if (context.ExecutionPosition > 1) throw new ExecutionFinishedException();
				if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
				_fdtOutgoingCallAdapter.InternalCallbacks.GetDtmTypeRequest(context.RequestIdentifier, _communicationConnector);
				context.Yield();
				if (context.WaitForResponse(1)) return;
				context.BreakAfterYield = true;
			}

			if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
			context.ExecutionState = SequenceContext.SequenceExecutionState.Ready;
		}

		private void TerminatePendingTransactions(string communicationReference)
		{
			LogTrace.Communication.Enter(this, "TerminatePendingTransactions", communicationReference);
			// The list is drained from the front and its Count is re-read on each pass, so entries
			// added while earlier transactions resume are terminated too. Each entry is removed
			// before its sequence is resumed with TransactionAbortedException, so the resumed
			// sequence no longer finds itself in the list.
			while (_commRefRecordCollectionParent[communicationReference].ParentTransactions.Count > 0)
			{
				int transactionRequestId = _commRefRecordCollectionParent[communicationReference].ParentTransactions[0].RequestIdentifier;
				_commRefRecordCollectionParent[communicationReference].ParentTransactions.RemoveAt(0);
				Log.Info(this, "Terminated transaction: " + transactionRequestId);
				CoRoutine.ContinueSequence(transactionRequestId, new TransactionAbortedException());
			}
		}
	}
}

/*
 * Forwards device-model, transaction and connection requests from a client to a parent
 * transaction-management server. On the way down, a DMCommMasterServer converts device parameters
 * and connection parameters, and on the way back it converts the replies. Each incoming request
 * gets a fresh SequenceContext and runs a resumable sequence: a Sequence_ method registers a proxy
 * and passes the arguments, the proxy unpacks them from SequenceParameters, and the Impl method
 * sends the downstream request, yields, and on a later run reads the result and answers the
 * client. Locals survive between runs on the context's object stack, and arguments survive in
 * SequenceParameters. The parent, master server and error-UI collaborators are supplied through
 * setters after construction, and open connections are tracked in the base class.
 */
using System;
using System.Diagnostics;
using PrireLin.Services.Application.Communication.DeviceModelCommunicationService;
using PrireLin.Services.Application.Communication.TransactionManagementService;
using BrinoLin.Services.Application.Communication.TransactionManagementService;
using BrinoLin.Services.Application.Communication.CommunicationManagementService;
using BrinoLin.Services.Application.Communication;
using PrireLin.Services.Implementation.Application.Communication.TransactionManagementService;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Infrastructure.AsynchronousExecution.Implementation;
using PrireLin.Frameworks.Communication.DeviceModelCommunicationService.RequestDescriptions;
using PrireLin.Frameworks.Communication.DeviceModelCommunicationService.Transactions;
using PrireLin.Frameworks.Communication.DeviceModelCommunicationService.ServerImplementation;
using BrinoLin.Services.Implementation.Clients.Application.Communication.TransactionManagementService;
using BrinoLin.Services.Implementation.Clients.Application.Communication.CommunicationManagementService;

namespace PrireLin.Frameworks.Communication.DeviceModelCommunicationService
{
	/// <summary>
	/// Implements the device-model server interface explicitly, and the explicit members below also
	/// serve as transaction- and communication-management server. Every request except
	/// GetConnectionStateRequest reaches _parent through a sequence.
	/// </summary>
	public class DeviceModelCommunicationPassthroughServer : PassthroughServerBase, IDeviceModelCommunicationServer
	{
		/// <summary>
		/// Domain name given to every SequenceContext this instance creates; it is readonly, so all
		/// sequences of one instance share it.
		/// </summary>
		readonly string _sequenceDomain;
		/// <summary>
		/// Downstream server that every request except the connection-state query is forwarded to.
		/// It stays null until SetParent runs, and each sequence dereferences it without a check.
		/// </summary>
		ITransactionManagementServer _parent;
		/// <summary>
		/// Converts device-model requests, connection parameters and replies to and from the form
		/// _parent receives, and answers connection-state queries directly.
		/// </summary>
		DMCommMasterServer _masterServer;
		/// <summary>
		/// Set only by the device-model constructor. Read, write and connection-state replies go to
		/// it, so those requests need that constructor.
		/// </summary>
		IDeviceModelCommunicationClient _dmCommClient;
		/// <summary>
		/// Receives transaction- and connection-management replies. With the device-model
		/// constructor it refers to the same object as _dmCommClient.
		/// </summary>
		ITransactionManagementClient _client;
		/// <summary>
		/// Runs a child sequence after a transaction or open response returns from _parent and
		/// before the reply reaches the client.
		/// </summary>
		ITransactionErrorUserInteraction _transactionErrorUI;

		/// <summary>
		/// Chains to the other constructor with the same object cast to
		/// ITransactionManagementClient. The object must implement both interfaces, or the explicit
		/// cast throws InvalidCastException at run time.
		/// </summary>
		public DeviceModelCommunicationPassthroughServer(string sequenceDomain, IDeviceModelCommunicationClient client)
			: this(sequenceDomain, (ITransactionManagementClient)client)
		{
			_dmCommClient = client;
		}

		/// <summary>
		/// Leaves _dmCommClient null. The master server, parent and error UI must still be supplied
		/// through the setters before any request arrives.
		/// </summary>
		public DeviceModelCommunicationPassthroughServer(string sequenceDomain, ITransactionManagementClient client)
		{
			_sequenceDomain = sequenceDomain;
			_client = client;
		}

		/// <summary>
		/// Disposes the parent, master server, device-model client and error UI when they implement
		/// IDisposable, then nulls every reference. _client is only nulled, not disposed, so with
		/// the device-model constructor the shared client object is disposed once, through
		/// _dmCommClient.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (_parent != null && _parent is IDisposable) (_parent as IDisposable).Dispose();
				_parent = null;
				if (_masterServer != null) _masterServer.Dispose();
				_masterServer = null;
				if (_dmCommClient != null && _dmCommClient is IDisposable) (_dmCommClient as IDisposable).Dispose();
				_dmCommClient = null;
				_client = null;
				if (_transactionErrorUI != null && _transactionErrorUI is IDisposable) (_transactionErrorUI as IDisposable).Dispose();
				_transactionErrorUI = null;
			}

			// Runs for both values of disposing; the fields above are released only when disposing
			// is true.
			base.Dispose(disposing);
		}

		/// <summary>
		/// None of the three setters checks for null. A sequence started before the matching setter
		/// has run fails when it reaches the null field.
		/// </summary>
		public void SetMasterServer(DMCommMasterServer masterServer)
		{
			_masterServer = masterServer;
		}

		public void SetParent(ITransactionManagementServer parent)
		{
			_parent = parent;
		}

		public void SetTransactionErrorUI(ITransactionErrorUserInteraction transactionErrorUI)
		{
			_transactionErrorUI = transactionErrorUI;
		}

		/// <summary>
		/// Handles an abort reported from below rather than requested by the client. The
		/// open-connection check makes it act once per handle: the first call removes the handle,
		/// so a repeated or unknown handle is ignored, with no second notification or
		/// ConnectionClosed event.
		/// </summary>
		public void ConnectionAbortedEventHandler(ConnectionHandle handle, AbortResponseParameters parameters)
		{
			if (IsOpenConnection(handle))
			{
				// Removed before the client is notified, so anything that checks the connection
				// set during the notification already sees the handle as closed.
				RemoveConnection(handle);
				_client.ConnectionAbortedNotification(handle, parameters);
				RaiseConnectionClosed();
			}
		}

		// ------------------------------------
		// -- IDeviceModelComunicationServer --
		// ------------------------------------
		#region IDeviceModelCommunicationServer Members

		void IDeviceModelCommunicationServer.ReadDeviceParametersRequest(int requestId, ConnectionHandle handle, int clientRef, DeviceParameterDescription[] deviceParameters)
		{
			// Every call gets its own context, so two outstanding reads never share saved
			// arguments or locals.
			var context = new SequenceContext(_sequenceDomain);
			Sequence_ReadDeviceParametersRequest(context, requestId, handle, clientRef, deviceParameters);
		}

		void IDeviceModelCommunicationServer.WriteDeviceParametersRequest(int requestId, ConnectionHandle handle, int clientRef, DeviceParameterValue[] deviceParameters)
		{
			var context = new SequenceContext(_sequenceDomain);
			Sequence_WriteDeviceParametersRequest(context, requestId, handle, clientRef, deviceParameters);
		}

		void IDeviceModelCommunicationServer.GetConnectionStateRequest(int requestId, ConnectionHandle handle)
		{
			// Answered synchronously, without a sequence or a call to _parent. The state comes
			// straight from _masterServer and the reply always carries the success code; an
			// exception from GetConnectionState propagates to the caller instead of becoming an
			// error reply.
			var response = _masterServer.GetConnectionState(handle);
			_dmCommClient.GetConnectionStateResponse(requestId, CoDIAException.Success, response);
		}

		#endregion

		// ------------------------------------
		// -- ITransactionManagementServer   --
		// ------------------------------------
		#region ITransactionManagementServer Members

		void ITransactionManagementServer.ExecuteTransactionsRequest(int requestId, ConnectionHandle handle, string lockReference, TransactionRequestBase[] transactions)
		{
			// The caller's lock reference travels on as lockKey and is forwarded unchanged to
			// _parent.
			var context = new SequenceContext(_sequenceDomain);
			Sequence_ExecuteTransactionsRequest(context, requestId, handle, lockReference, transactions);
		}

		void ITransactionManagementServer.LockConnectionRequest(int requestId, ConnectionHandle handle)
		{
			var context = new SequenceContext(_sequenceDomain);
			Sequence_LockConnectionRequest(context, requestId, handle);
		}

		void ITransactionManagementServer.UnlockConnectionRequest(int requestId, ConnectionHandle handle, string lockReference)
		{
			var context = new SequenceContext(_sequenceDomain);
			Sequence_UnlockConnectionRequest(context, requestId, handle, lockReference);
		}
		#endregion

		// ------------------------------------
		// -- ICommManagementServer         --
		// ------------------------------------
		#region ICommunicationManagementServer Members

		void ICommunicationManagementServer.AbortConnectionRequest(int requestId, ConnectionHandle handle, AbortRequestParameters parameters)
		{
			// Abort, close and open all follow the same pattern: a fresh context, then the
			// matching sequence below.
			var context = new SequenceContext(_sequenceDomain);
			Sequence_AbortConnectionRequest(context, requestId, handle, parameters);
		}

		void ICommunicationManagementServer.CloseConnectionRequest(int requestId, ConnectionHandle handle, CloseRequestParameters parameters)
		{
			var context = new SequenceContext(_sequenceDomain);
			Sequence_CloseConnectionRequest(context, requestId, handle, parameters);
		}

		void ICommunicationManagementServer.OpenConnectionRequest(int requestId, int clientReference, string connectionName, OpenRequestParameters parameters)
		{
			var context = new SequenceContext(_sequenceDomain);
			Sequence_OpenConnectionRequest(context, requestId, clientReference, connectionName, parameters);
		}

		#endregion

		// -----------------------------------
		// -- CoDIA Sequences               --
		// -----------------------------------
		private void Sequence_ReadDeviceParametersRequest(SequenceContext context, int requestId, ConnectionHandle handle, int clientRef, DeviceParameterDescription[] deviceParameters)
		{
			// A null context is replaced by a default one without the sequence domain; the
			// interface methods above always pass a non-null one. A disposed context cannot be
			// reused and throws.
			if (context == null) context = new SequenceContext();
			if (context.IsDisposed()) throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
			// The proxy is registered rather than the Impl method because it takes only the
			// context. It reads the arguments back by index from SequenceParameters, so the order
			// of the array passed below must match the proxy's casts.
			context.ContextInformation.SequenceFunction = Sequence_ReadDeviceParametersRequest_Proxy_35478D2D;
			CoRoutine.ExecuteSequence(context, new object[] { requestId, handle, clientRef, deviceParameters });
		}

		[SequenceImplementationFound]
		private void Sequence_ReadDeviceParametersRequest_Proxy_35478D2D(SequenceContext context)
		{
			// Indexes must match the argument array built in Sequence_ReadDeviceParametersRequest.
			// A reordered array shows up as an InvalidCastException on these casts.
			var ps = context.SequenceParameters;
			Sequence_ReadDeviceParametersRequest_Impl_35478D2D(context, (int)ps[0], (ConnectionHandle)ps[1], (int)ps[2], (DeviceParameterDescription[]) ps[3]);
		}

		/// <summary>
		/// Resumable body with one yield. ExecutionPosition decides where a run starts: 0 sends the
		/// request, 1 handles the reply, a value above 1 throws ExecutionFinishedException, and a
		/// negative value throws ExecutionNotStartedException.
		/// </summary>
		void Sequence_ReadDeviceParametersRequest_Impl_35478D2D(SequenceContext context, int requestId, ConnectionHandle handle, int clientRef, DeviceParameterDescription[] deviceParameters)
		{
			NonFiringReadParameterRequestDescription requestDescription = null;
			DeviceTransactionBase[] trans = null;
			TransactionRequestBase[] transactions = null;
			TransactionManagementClientData.ExecuteTransactionsResponse exeResponse = null;
			if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();
			context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
			#region code before yield 0
			// On a resumed run the locals come back from the context's stack in reverse of the
			// push order at AfterYield1: exeResponse was pushed last, so it is popped first.
			// Adding a local means adding it at both places in mirrored order.
			if (context.ExecutionPosition > 0) 
			{
				exeResponse = (TransactionManagementClientData.ExecuteTransactionsResponse)context.PopObject();
				transactions = (TransactionRequestBase[])context.PopObject();
				trans = (DeviceTransactionBase[])context.PopObject();
				requestDescription = (NonFiringReadParameterRequestDescription)context.PopObject();
			}
			#endregion
			#region code before yield 1
			// Entered only on the first run, at position 0; positions above 1 belong to a sequence
			// that has already finished.
			if (context.ExecutionPosition != 1)
			{
				if (context.ExecutionPosition > 1) throw new ExecutionFinishedException();
				if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();
				// The description is handed to the master server during conversion and is where
				// the read values are collected. It carries context.RequestIdentifier, the same
				// identifier used for the parent request.
				requestDescription = new NonFiringReadParameterRequestDescription(deviceParameters, _dmCommClient, context.RequestIdentifier, handle, clientRef);
				trans = _masterServer.ConvertReadDeviceParametersRequest(deviceParameters, requestDescription);
				transactions = DeviceTransactionBase.GetTransactionRequests(trans);
				// The outgoing request uses the context's RequestIdentifier rather than requestId,
				// and no lock reference. requestId is kept only to address the reply to
				// _dmCommClient.
				_parent.ExecuteTransactionsRequest(context.RequestIdentifier, handle, null, transactions);
				context.Yield();
				// If WaitForResponse(1) returns true, the method saves its state at AfterYield1
				// and returns, so a later run resumes at position 1. Otherwise it sets
				// BreakAfterYield and falls straight through to the reply handling in the same
				// run.
				if (context.WaitForResponse(1)) goto AfterYield1;
				context.BreakAfterYield = true;
			}
			#endregion
			#region code after yield 
			if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();
			// The parent's reply is taken from the context; its TransactionResponses and
			// ResponseCode are handed back to the master server for conversion.
			exeResponse = context.GetResult<TransactionManagementClientData.ExecuteTransactionsResponse>();
			_masterServer.ConvertReadDeviceParametersResponse(trans, exeResponse.TransactionResponses, exeResponse.ResponseCode);
			// The values sent to the client come from requestDescription, not from exeResponse, so
			// ConvertReadDeviceParametersResponse must have filled ReadResponseValues by this
			// point.
			DbC.Assert(this, requestDescription.ReadResponseValues != null, "requestDescription has not fired");
			// The client gets back its original requestId and the parent's response code, whatever
			// that code is.
			_dmCommClient.ReadDeviceParametersResponse(requestId, exeResponse.ResponseCode, handle, clientRef, requestDescription.ReadResponseValues);
			context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
			return;
			#endregion
			// Reached only through the goto after the yield. Stores the four locals, then writes
			// the arguments back into SequenceParameters so the proxy can pass them again on the
			// next run.
			AfterYield1:
			context.PushObject(requestDescription);
			context.PushObject(trans);
			context.PushObject(transactions);
			context.PushObject(exeResponse);
			context.SequenceParameters[0] = requestId;
			context.SequenceParameters[1] = handle;
			context.SequenceParameters[2] = clientRef;
			context.SequenceParameters[3] = deviceParameters;
		}

		private void Sequence_WriteDeviceParametersRequest(SequenceContext context, int requestId, ConnectionHandle handle, int clientRef, DeviceParameterValue[] deviceParameters)
		{
			if (context == null) context = new SequenceContext();
			if (context.IsDisposed()) throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
			// Same registration as the read sequence, with the write proxy and a
			// DeviceParameterValue array in the last slot.
			context.ContextInformation.SequenceFunction = Sequence_WriteDeviceParametersRequest_Proxy_76201078;
			CoRoutine.ExecuteSequence(context, new object[] { requestId, handle, clientRef, deviceParameters });
		}

		[SequenceImplementationFound]
		private void Sequence_WriteDeviceParametersRequest_Proxy_76201078(SequenceContext context)
		{
			var ps = context.SequenceParameters;
			// The last slot is cast to DeviceParameterValue[], matching the write entry point
			// rather than the read one.
			Sequence_WriteDeviceParametersRequest_Impl_76201078(context, (int)ps[0], (ConnectionHandle)ps[1], (int)ps[2], (DeviceParameterValue[])ps[3]);
		}

		/// <summary>
		/// Same one-yield shape as the read sequence, using the write description and the write
		/// conversion methods of the master server.
		/// </summary>
		void Sequence_WriteDeviceParametersRequest_Impl_76201078(SequenceContext context, int requestId, ConnectionHandle handle, int clientRef, DeviceParameterValue[] deviceParameters)
		{
			NonFiringWriteParameterRequestDescription requestDescription = null;
			DeviceTransactionBase[] trans = null;
			TransactionRequestBase[] transactions = null;
			TransactionManagementClientData.ExecuteTransactionsResponse exeResponse = null;
			if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();
			context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
			#region code before yield 0
			if (context.ExecutionPosition > 0) 
			{
				exeResponse = (TransactionManagementClientData.ExecuteTransactionsResponse)context.PopObject();
				transactions = (TransactionRequestBase[])context.PopObject();
				trans = (DeviceTransactionBase[])context.PopObject();
				requestDescription = (NonFiringWriteParameterRequestDescription)context.PopObject();
			}
			#endregion
			#region code before yield 1
			if (context.ExecutionPosition != 1)
			{
				if (context.ExecutionPosition > 1) throw new ExecutionFinishedException();
				if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();
				requestDescription = new NonFiringWriteParameterRequestDescription(deviceParameters, _dmCommClient, context.RequestIdentifier, handle, clientRef);
				trans = _masterServer.ConvertWriteDeviceParametersRequest(deviceParameters, requestDescription);
				transactions = DeviceTransactionBase.GetTransactionRequests(trans);
				// As for reads, the parent request uses the context's identifier and passes no
				// lock reference.
				_parent.ExecuteTransactionsRequest(context.RequestIdentifier, handle, null, transactions);
				context.Yield();
				if (context.WaitForResponse(1)) goto AfterYield1;
				context.BreakAfterYield = true;
			}
			#endregion
			#region code after yield 
			if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();
			exeResponse = context.GetResult<TransactionManagementClientData.ExecuteTransactionsResponse>();
			_masterServer.ConvertWriteDeviceParametersResponse(trans, exeResponse.TransactionResponses, exeResponse.ResponseCode);
			DbC.Assert(this, requestDescription.ReadResponseValues != null, "requestDescription has not fired");
			// The reply echoes the caller's own deviceParameters array together with the parent's
			// response code.
			_dmCommClient.WriteDeviceParametersResponse(requestId, exeResponse.ResponseCode, handle, clientRef, deviceParameters);
			context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
			return;
			#endregion
			AfterYield1:
			context.PushObject(requestDescription);
			context.PushObject(trans);
			context.PushObject(transactions);
			context.PushObject(exeResponse);
			context.SequenceParameters[0] = requestId;
			context.SequenceParameters[1] = handle;
			context.SequenceParameters[2] = clientRef;
			context.SequenceParameters[3] = deviceParameters;
		}

		private void Sequence_ExecuteTransactionsRequest(SequenceContext context, int requestId, ConnectionHandle handle, string lockKey, TransactionRequestBase[] transactions)
		{
			if (context == null) context = new SequenceContext();
			if (context.IsDisposed()) throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
			context.ContextInformation.SequenceFunction = Sequence_ExecuteTransactionsRequest_Proxy_E7D6DE90;
			CoRoutine.ExecuteSequence(context, new object[] { requestId, handle, lockKey, transactions });
		}

		[SequenceImplementationFound]
		private void Sequence_ExecuteTransactionsRequest_Proxy_E7D6DE90(SequenceContext context)
		{
			var ps = context.SequenceParameters;
			Sequence_ExecuteTransactionsRequest_Impl_E7D6DE90(context, (int)ps[0], (ConnectionHandle)ps[1], (string)ps[2], (TransactionRequestBase[])ps[3]);
		}

		/// <summary>
		/// Two-yield body. Position 0 forwards the transactions, position 1 reads the parent's
		/// reply and starts the error-UI child sequence, and position 2 sends the reply to _client.
		/// Positions above 2 throw ExecutionFinishedException.
		/// </summary>
		void Sequence_ExecuteTransactionsRequest_Impl_E7D6DE90(SequenceContext context, int requestId, ConnectionHandle handle, string lockKey, TransactionRequestBase[] transactions)
		{
			TransactionManagementClientData.ExecuteTransactionsResponse exeResponse = null;
			SequenceContext childContext = null;
			if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();
			context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
			#region code before yield 0
			// childContext was pushed last at AfterYield1, so it is popped first.
			if (context.ExecutionPosition > 0) 
			{
				childContext = (SequenceContext)context.PopObject();
				exeResponse = (TransactionManagementClientData.ExecuteTransactionsResponse)context.PopObject();
			}
			#endregion
			#region code before yield 1
			if (context.ExecutionPosition != 1)
			{
				// A run resumed after the child sequence skips both earlier steps and goes
				// straight to the reply; exeResponse has already been restored from the stack
				// above.
				if (context.ExecutionPosition == 2)
				{
					goto YieldPosition2;
				}
				if (context.ExecutionPosition > 2) throw new ExecutionFinishedException();
				if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();
				// Unlike read and write, the caller's lockKey is forwarded unchanged instead of
				// null.
				_parent.ExecuteTransactionsRequest(context.RequestIdentifier, handle, lockKey, transactions);
				context.Yield();
				if (context.WaitForResponse(1)) goto AfterYield1;
				context.BreakAfterYield = true;
			}
			#endregion
			#region code after yield 
			if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();
			exeResponse = context.GetResult<TransactionManagementClientData.ExecuteTransactionsResponse>();
			// The child context is derived from this one and passed to the error UI, which runs
			// its own sequence on it. The assert checks that the child has left the NotRunning
			// state, meaning the error-UI method actually ran as a sequence.
			childContext = context.NewChild();
			_transactionErrorUI.Sequence_TransactionResponseReceived(childContext, exeResponse.ResponseCode, exeResponse.TransactionResponses, transactions);
			DbC.Assert(this, childContext.ExecutionState != SequenceContext.SequenceExecutionState.NotRunning, "Seems like CoRoutineCompiler did not process the assembly of _transactionErrorUI");
			// Second yield. If WaitForResponse(2) returns true, state is saved through the same
			// AfterYield1 label and the next run starts at position 2; otherwise execution falls
			// through to the reply.
			context.Yield();
			if (context.WaitForResponse(2)) goto AfterYield1;
			context.BreakAfterYield = true;
			#endregion
			YieldPosition2:
			#region code before yield 3
			if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();
			// The reply uses exeResponse.Handle returned by the parent rather than the request
			// handle, with the caller's original requestId.
			_client.ExecuteTransactionsResponse(requestId, exeResponse.ResponseCode, exeResponse.Handle, exeResponse.TransactionResponses);
			context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
			return;
			#endregion
			// Shared by both yields. It pushes exeResponse and then childContext, mirroring the
			// pops at the top.
			AfterYield1:
			context.PushObject(exeResponse);
			context.PushObject(childContext);
			context.SequenceParameters[0] = requestId;
			context.SequenceParameters[1] = handle;
			context.SequenceParameters[2] = lockKey;
			context.SequenceParameters[3] = transactions;
		}

		private void Sequence_LockConnectionRequest(SequenceContext context, int requestId, ConnectionHandle handle)
		{
			if (context == null) context = new SequenceContext();
			if (context.IsDisposed()) throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
			context.ContextInformation.SequenceFunction = Sequence_LockConnectionRequest_Proxy_F83B2F0E;
			CoRoutine.ExecuteSequence(context, new object[] { requestId, handle });
		}

		[SequenceImplementationFound]
		private void Sequence_LockConnectionRequest_Proxy_F83B2F0E(SequenceContext context)
		{
			var ps = context.SequenceParameters;
			Sequence_LockConnectionRequest_Impl_F83B2F0E(context, (int)ps[0], (ConnectionHandle)ps[1]);
		}

		/// <summary>
		/// One-yield body. It forwards the lock request, then passes the parent's response code,
		/// handle and lock reference to _client.
		/// </summary>
		void Sequence_LockConnectionRequest_Impl_F83B2F0E(SequenceContext context, int requestId, ConnectionHandle handle)
		{
			TransactionManagementClientData.LockConnectionResponse lockResponse = null;
			if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();
			context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
			#region code before yield 0
			if (context.ExecutionPosition > 0) 
			{
				lockResponse = (TransactionManagementClientData.LockConnectionResponse)context.PopObject();
			}
			#endregion
			#region code before yield 1
			if (context.ExecutionPosition != 1)
			{
				if (context.ExecutionPosition > 1) throw new ExecutionFinishedException();
				if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();
				_parent.LockConnectionRequest(context.RequestIdentifier, handle);
				context.Yield();
				if (context.WaitForResponse(1)) goto AfterYield1;
				context.BreakAfterYield = true;
			}
			#endregion
			#region code after yield 
			if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();
			// At this point the result must be a LockConnectionResponse, since it is the reply to
			// the LockConnectionRequest sent above.
			lockResponse = context.GetResult<TransactionManagementClientData.LockConnectionResponse>();
			_client.LockConnectionResponse(requestId, lockResponse.ResponseCode, lockResponse.Handle, lockResponse.LockReference);
			context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
			return;
			#endregion
			AfterYield1:
			context.PushObject(lockResponse);
			context.SequenceParameters[0] = requestId;
			context.SequenceParameters[1] = handle;
		}

		private void Sequence_UnlockConnectionRequest(SequenceContext context, int requestId, ConnectionHandle handle, string lockContext)
		{
			if (context == null) context = new SequenceContext();
			if (context.IsDisposed()) throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
			context.ContextInformation.SequenceFunction = Sequence_UnlockConnectionRequest_Proxy_089939BD;
			CoRoutine.ExecuteSequence(context, new object[] { requestId, handle, lockContext });
		}

		[SequenceImplementationFound]
		private void Sequence_UnlockConnectionRequest_Proxy_089939BD(SequenceContext context)
		{
			var ps = context.SequenceParameters;
			Sequence_UnlockConnectionRequest_Impl_089939BD(context, (int)ps[0], (ConnectionHandle)ps[1], (string)ps[2]);
		}

		/// <summary>
		/// One-yield body like the lock sequence. lockContext is forwarded to the parent unchanged,
		/// and the reply carries only the response code and handle.
		/// </summary>
		void Sequence_UnlockConnectionRequest_Impl_089939BD(SequenceContext context, int requestId, ConnectionHandle handle, string lockContext)
		{
			TransactionManagementClientData.UnlockConnectionResponse unlockResponse = null;
			if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();
			context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
			#region code before yield 0
			if (context.ExecutionPosition > 0) 
			{
				unlockResponse = (TransactionManagementClientData.UnlockConnectionResponse)context.PopObject();
			}
			#endregion
			#region code before yield 1
			if (context.ExecutionPosition != 1)
			{
				if (context.ExecutionPosition > 1) throw new ExecutionFinishedException();
				if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();
				// The downstream call uses the context's identifier; requestId is used only for
				// the reply at the end.
				_parent.UnlockConnectionRequest(context.RequestIdentifier, handle, lockContext);
				context.Yield();
				if (context.WaitForResponse(1)) goto AfterYield1;
				context.BreakAfterYield = true;
			}
			#endregion
			#region code after yield 
			if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();
			unlockResponse = context.GetResult<TransactionManagementClientData.UnlockConnectionResponse>();
			_client.UnlockConnectionResponse(requestId, unlockResponse.ResponseCode, unlockResponse.Handle);
			context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
			return;
			#endregion
			AfterYield1:
			context.PushObject(unlockResponse);
			context.SequenceParameters[0] = requestId;
			context.SequenceParameters[1] = handle;
			context.SequenceParameters[2] = lockContext;
		}

		private void Sequence_OpenConnectionRequest(SequenceContext context, int requestId, int clientReference, string connectionName, OpenRequestParameters parameters)
		{
			if (context == null) context = new SequenceContext();
			// A disposed context cannot start the open sequence again; a null one is replaced with
			// a default context.
			if (context.IsDisposed()) throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
			context.ContextInformation.SequenceFunction = Sequence_OpenConnectionRequest_Proxy_857B0F41;
			CoRoutine.ExecuteSequence(context, new object[] { requestId, clientReference, connectionName, parameters });
		}

		[SequenceImplementationFound]
		private void Sequence_OpenConnectionRequest_Proxy_857B0F41(SequenceContext context)
		{
			var ps = context.SequenceParameters;
			Sequence_OpenConnectionRequest_Impl_857B0F41(context, (int)ps[0], (int)ps[1], (string)ps[2], (OpenRequestParameters)ps[3]);
		}

		/// <summary>
		/// Two-yield body. Position 0 converts and forwards the open request, position 1 records
		/// the connection and starts the error-UI child sequence, and position 2 converts the
		/// response and answers _client.
		/// </summary>
		void Sequence_OpenConnectionRequest_Impl_857B0F41(SequenceContext context, int requestId, int clientReference, string connectionName, OpenRequestParameters parameters)
		{
			OpenRequestParameters masterParameters = null;
			CommunicationManagementClientData.OpenConnectionResponse openResponse = null;
			SequenceContext childContext = null;
			OpenResponseParameters openResponseParameters = null;
			CommunicationManagementClientData.OpenConnectionResponse response = null;
			if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();
			context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
			#region code before yield 0
			// Five locals come back in reverse of their push order: response first,
			// masterParameters last.
			if (context.ExecutionPosition > 0) 
			{
				response = (CommunicationManagementClientData.OpenConnectionResponse)context.PopObject();
				openResponseParameters = (OpenResponseParameters)context.PopObject();
				childContext = (SequenceContext)context.PopObject();
				openResponse = (CommunicationManagementClientData.OpenConnectionResponse)context.PopObject();
				masterParameters = (OpenRequestParameters)context.PopObject();
			}
			#endregion
			#region code before yield 1
			if (context.ExecutionPosition != 1)
			{
				if (context.ExecutionPosition == 2)
				{
					goto YieldPosition2;
				}
				if (context.ExecutionPosition > 2) throw new ExecutionFinishedException();
				if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();
				// Precondition: the caller must pass
				// DeviceModelCommunicationOpenRequestParameters, and the as-cast on the next line
				// relies on it.
				DbC.Require(this, parameters is DeviceModelCommunicationOpenRequestParameters, "Open parameters must be DeviceModelCommunicationOpenRequestParameters");
				masterParameters = _masterServer.ConvertOpenRequestParameters(parameters as DeviceModelCommunicationOpenRequestParameters);
				// The parent receives the converted masterParameters. The same object is kept on
				// the stack, so both the error UI and ConvertOpenResponseParameters get it after
				// the yields.
				_parent.OpenConnectionRequest(context.RequestIdentifier, clientReference, connectionName, masterParameters);
				context.Yield();
				if (context.WaitForResponse(1)) goto AfterYield1;
				context.BreakAfterYield = true;
			}
			#endregion
			#region code after yield 
			if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();
			openResponse = context.GetResult<CommunicationManagementClientData.OpenConnectionResponse>();
			// The handle is registered in the base class only when the context's execution result
			// is successful; ConnectionAbortedEventHandler and the close and abort paths work on
			// that set.
			if (context.ExecutionResult.IsSuccessful()) AddConnection(openResponse.Handle);
			childContext = context.NewChild();
			// The error UI receives the response code from context.ExecutionResult and the
			// parent's unconverted ResponseData.
			_transactionErrorUI.Sequence_OpenResponseReceived(childContext, context.ExecutionResult.ResponseCode, openResponse.ResponseData, masterParameters);
			DbC.Assert(this, childContext.ExecutionState != SequenceContext.SequenceExecutionState.NotRunning, "Seems like CoRoutineCompiler did not process the assembly of _transactionErrorUI");
			context.Yield();
			if (context.WaitForResponse(2)) goto AfterYield1;
			context.BreakAfterYield = true;
			#endregion
			YieldPosition2:
			#region code before yield 3
			if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();
			// Runs after the child sequence. The parent's response data is converted back using
			// the same masterParameters that were sent down.
			openResponseParameters = _masterServer.ConvertOpenResponseParameters(masterParameters, openResponse.ResponseCode, openResponse.Handle, openResponse.ResponseData);
			// Rebuilt with the parent's request identifier, code and handle but with converted
			// parameters. Only its code, handle and data reach the client, together with the
			// original requestId.
			response = new CommunicationManagementClientData.OpenConnectionResponse(openResponse.RequestIdentifier, openResponse.ResponseCode, openResponse.Handle, openResponseParameters);
			_client.OpenConnectionResponse(requestId, response.ResponseCode, response.Handle, response.ResponseData);
			context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
			return;
			#endregion
			AfterYield1:
			context.PushObject(masterParameters);
			context.PushObject(openResponse);
			context.PushObject(childContext);
			context.PushObject(openResponseParameters);
			// Push order masterParameters, openResponse, childContext, openResponseParameters,
			// response is the reverse of the pops at the top.
			context.PushObject(response);
			context.SequenceParameters[0] = requestId;
			context.SequenceParameters[1] = clientReference;
			context.SequenceParameters[2] = connectionName;
			context.SequenceParameters[3] = parameters;
		}

		private void Sequence_CloseConnectionRequest(SequenceContext context, int requestId, ConnectionHandle handle, CloseRequestParameters parameters)
		{
			if (context == null) context = new SequenceContext();
			if (context.IsDisposed()) throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
			context.ContextInformation.SequenceFunction = Sequence_CloseConnectionRequest_Proxy_3C5372EE;
			CoRoutine.ExecuteSequence(context, new object[] { requestId, handle, parameters });
		}

		[SequenceImplementationFound]
		private void Sequence_CloseConnectionRequest_Proxy_3C5372EE(SequenceContext context)
		{
			var ps = context.SequenceParameters;
			Sequence_CloseConnectionRequest_Impl_3C5372EE(context, (int)ps[0], (ConnectionHandle)ps[1], (CloseRequestParameters)ps[2]);
		}

		/// <summary>
		/// One-yield body. It converts and forwards the close request, then updates the connection
		/// set and answers _client.
		/// </summary>
		void Sequence_CloseConnectionRequest_Impl_3C5372EE(SequenceContext context, int requestId, ConnectionHandle handle, CloseRequestParameters parameters)
		{
			CloseRequestParameters masterParameters = null;
			CommunicationManagementClientData.CloseConnectionResponse closeResponse = null;
			CloseResponseParameters closeResponseParameters = null;
			CommunicationManagementClientData.CloseConnectionResponse response = null;
			if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();
			context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
			#region code before yield 0
			if (context.ExecutionPosition > 0) 
			{
				response = (CommunicationManagementClientData.CloseConnectionResponse)context.PopObject();
				closeResponseParameters = (CloseResponseParameters)context.PopObject();
				closeResponse = (CommunicationManagementClientData.CloseConnectionResponse)context.PopObject();
				masterParameters = (CloseRequestParameters)context.PopObject();
			}
			#endregion
			#region code before yield 1
			if (context.ExecutionPosition != 1)
			{
				if (context.ExecutionPosition > 1) throw new ExecutionFinishedException();
				if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();
				// Precondition: parameters must be DeviceModelCommunicationCloseRequestParameters
				// for the conversion below.
				DbC.Require(this, parameters is DeviceModelCommunicationCloseRequestParameters, "Close parameters must be DeviceModelCommunicationCloseRequestParameters");
				masterParameters = _masterServer.ConvertCloseRequestParameters(parameters as DeviceModelCommunicationCloseRequestParameters);
				_parent.CloseConnectionRequest(context.RequestIdentifier, handle, masterParameters);
				context.Yield();
				if (context.WaitForResponse(1)) goto AfterYield1;
				context.BreakAfterYield = true;
			}
			#endregion
			#region code after yield 
			if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();
			closeResponse = context.GetResult<CommunicationManagementClientData.CloseConnectionResponse>();
			// The handle leaves the connection set only on success, but RaiseConnectionClosed
			// below fires in either case.
			if (context.ExecutionResult.IsSuccessful()) RemoveConnection(handle);
			// The request handle, not one taken from the reply, is passed to the conversion.
			closeResponseParameters = _masterServer.ConvertCloseResponseParameters(masterParameters, closeResponse.ResponseCode, handle, closeResponse.Parameters);
			response = new CommunicationManagementClientData.CloseConnectionResponse(closeResponse.RequestIdentifier, closeResponse.ResponseCode, closeResponseParameters);
			_client.CloseConnectionResponse(requestId, response.ResponseCode, response.Parameters);
			// Raised only after the client has received its reply.
			RaiseConnectionClosed();
			context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
			return;
			#endregion
			AfterYield1:
			context.PushObject(masterParameters);
			context.PushObject(closeResponse);
			context.PushObject(closeResponseParameters);
			context.PushObject(response);
			context.SequenceParameters[0] = requestId;
			context.SequenceParameters[1] = handle;
			context.SequenceParameters[2] = parameters;
		}

		private void Sequence_AbortConnectionRequest(SequenceContext context, int requestId, ConnectionHandle handle, AbortRequestParameters parameters)
		{
			if (context == null) context = new SequenceContext();
			if (context.IsDisposed()) throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
			context.ContextInformation.SequenceFunction = Sequence_AbortConnectionRequest_Proxy_8575BD97;
			CoRoutine.ExecuteSequence(context, new object[] { requestId, handle, parameters });
		}

		[SequenceImplementationFound]
		private void Sequence_AbortConnectionRequest_Proxy_8575BD97(SequenceContext context)
		{
			var ps = context.SequenceParameters;
			Sequence_AbortConnectionRequest_Impl_8575BD97(context, (int)ps[0], (ConnectionHandle)ps[1], (AbortRequestParameters)ps[2]);
		}

		/// <summary>
		/// Same one-yield shape as the close sequence, with the abort parameter types and abort
		/// conversion methods.
		/// </summary>
		void Sequence_AbortConnectionRequest_Impl_8575BD97(SequenceContext context, int requestId, ConnectionHandle handle, AbortRequestParameters parameters)
		{
			AbortRequestParameters masterParameters = null;
			CommunicationManagementClientData.AbortConnectionResponse abortResponse = null;
			AbortResponseParameters abortResponseParameters = null;
			CommunicationManagementClientData.AbortConnectionResponse response = null;
			if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();
			context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
			#region code before yield 0
			if (context.ExecutionPosition > 0) 
			{
				response = (CommunicationManagementClientData.AbortConnectionResponse)context.PopObject();
				abortResponseParameters = (AbortResponseParameters)context.PopObject();
				abortResponse = (CommunicationManagementClientData.AbortConnectionResponse)context.PopObject();
				masterParameters = (AbortRequestParameters)context.PopObject();
			}
			#endregion
			#region code before yield 1
			if (context.ExecutionPosition != 1)
			{
				if (context.ExecutionPosition > 1) throw new ExecutionFinishedException();
				if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();
				DbC.Require(this, parameters is DeviceModelCommunicationAbortRequestParameters, "Close parameters must be DeviceModelCommunicationAbortRequestParameters");
				masterParameters = _masterServer.ConvertAbortRequestParameters(parameters as DeviceModelCommunicationAbortRequestParameters);
				_parent.AbortConnectionRequest(context.RequestIdentifier, handle, masterParameters);
				context.Yield();
				if (context.WaitForResponse(1)) goto AfterYield1;
				context.BreakAfterYield = true;
			}
			#endregion
			#region code after yield 
			if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();
			abortResponse = context.GetResult<CommunicationManagementClientData.AbortConnectionResponse>();
			// As with close, the connection is removed only on success while RaiseConnectionClosed
			// fires regardless. A later ConnectionAbortedEventHandler call for a removed handle
			// then does nothing.
			if (context.ExecutionResult.IsSuccessful()) RemoveConnection(handle);
			abortResponseParameters = _masterServer.ConvertAbortResponseParameters(masterParameters, abortResponse.ResponseCode, handle, abortResponse.Parameters);
			response = new CommunicationManagementClientData.AbortConnectionResponse(abortResponse.RequestIdentifier, abortResponse.ResponseCode, abortResponseParameters);
			_client.AbortConnectionResponse(requestId, response.ResponseCode, response.Parameters);
			RaiseConnectionClosed();
			context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
			return;
			#endregion
			// Pushes the four locals in the order that the resumed run pops them in reverse, then
			// restores the three arguments for the proxy.
			AfterYield1:
			context.PushObject(masterParameters);
			context.PushObject(abortResponse);
			context.PushObject(abortResponseParameters);
			context.PushObject(response);
			context.SequenceParameters[0] = requestId;
			context.SequenceParameters[1] = handle;
			context.SequenceParameters[2] = parameters;
		}

	}
}

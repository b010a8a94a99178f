/*
 * Closes and aborts the master server's single device model communication connection, and accepts
 * parameter-monitoring requests on it, as resumable co-routine sequences. Each public Sequence_
 * method binds its _Proxy to a SequenceContext and hands it to CoRoutine.ExecuteSequence. The
 * proxy unpacks SequenceParameters and calls the _Impl, which uses ExecutionPosition to resume
 * where it stopped and pushes its locals onto the context whenever it suspends. Close and abort
 * share _connectionOpen, _connectionHandle, the two transaction queues and _commServer: they mark
 * the connection closed, wait behind a CloseMarkerTransactionEntry while the server is Working,
 * fail leftover transactions, forward the request to _commServer and clear the handle once the
 * reply arrives. Abort does this work in a child context through
 * Sequence_AbortConnectionRequestInternal.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.AsynchronousExecution.Implementation;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Infrastructure.Logging;

using BrinoLin.Services.Application.Communication;
using BrinoLin.Services.Application.Communication.CommunicationManagementService;
using BrinoLin.Services.Implementation.Clients.Application.Communication.CommunicationManagementService;

using PrireLin.Services.Application.Communication.DeviceModelCommunicationService;
using PrireLin.Services.Implementation.Application.Communication.CommunicationManagementService;
using PrireLin.Services.Implementation.Application.Communication.DeviceModelCommunicationService;
using PrireLin.Frameworks.DataObjects.Communication;
using PrireLin.Services.Implementation.Application.Communication.TransactionManagementService;

using PrireLin.Frameworks.Communication.DeviceModelCommunicationService.Transactions;

namespace PrireLin.Frameworks.Communication.DeviceModelCommunicationService.ServerImplementation
{
	/// <summary>
	/// A basic implementation of a DeviceModelCommunicationService master server filtering transaction parameters and results
	/// that is capable of managing <see cref="ITransactionManagementMasterServer"/> slave servers.
	/// </summary>
	/// <remarks>
	/// This base modul is only capable of managing one single open DeviceModelCommunicationService connection at a time
	/// and only a single slave server.
	/// </remarks>
	public abstract partial class DMCommMasterServer :
			IDeviceModelCommunicationMultiClientServer,
			ITransactionManagementMasterServer,
			ICommunicationManagementMasterServer,
			IDeviceParameterMonitoringMultiClientServer,
			IFilteringClientProxy,
			IDisposable,
			IInstanceInfo
	{
		/// <summary>
		/// Sequence based implementation of the
		/// <see cref="CommunicationManagementService.ICommunicationManagementServer.CloseConnectionRequest"/> method.
		/// </summary>
		/// <param name="context"><see cref="SequenceContext"/> to use when executing this method.</param>
		/// <param name="client">Client responsible for this call. This parameter is evaluated by co-routines.</param>
		/// <param name="handle">Device model communication connection handle to close.</param>
		/// <param name="parameters">Parameters specifying how the connection shall be closed.</param>
		public void Sequence_CloseConnectionRequest(SequenceContext context, ICommunicationManagementClient client,
				ConnectionHandle handle, CloseRequestParameters parameters)
		{
			// The proxy, not the _Impl, is what the co-routine engine calls on every entry and
			// resume, because it rebuilds the typed arguments from SequenceParameters.
			SequenceFunction sf = new SequenceFunction(Sequence_CloseConnectionRequest_Proxy);
			if (context == null)
				context = new SequenceContext();
			// A context whose sequence has already run to completion cannot be reused; passing
			// null starts a fresh sequence instead.
			if (context.IsDisposed())
				throw new ObjectDisposedException("SequenceContext",
					"Sequence execution is already finished and SequenceContext object is disposed. Re-create the " +
					"SequenceContext object or set it to null to start sequence again.");
			// The function has to be set before ExecuteSequence, which needs to know what to run;
			// the argument array becomes SequenceParameters in the order client, handle,
			// parameters, matching the casts in the proxy.
			context.ContextInformation.SequenceFunction = sf;
			CoRoutine.ExecuteSequence(context, new object[] { client, handle, parameters });
		}
		
		
		/// <summary>
		/// Runs in up to three entries: position 0 validates and marks the connection closed,
		/// position 1 resumes after the close marker has been reached in the queues, and position 2
		/// resumes after _commServer has answered the close request.
		/// </summary>
		private void Sequence_CloseConnectionRequest_Impl(SequenceContext context, ICommunicationManagementClient client,
				ConnectionHandle handle, CloseRequestParameters parameters)
		{
			// variable definitions
			DeviceModelCommunicationCloseRequestParameters rp = null;
			// Declared here rather than inline because every local must survive a suspension
			// through the context's object stack.
			CloseMarkerTransactionEntry ctransaction = null;
			CloseRequestParameters tparameters = null;
			CommunicationManagementClientData.CloseConnectionResponse response = null;
			CloseResponseParameters responseParams = null;
			// Set when a wait was started; the method then saves its state and returns instead of
			// continuing.
			bool suspended = false;
			
			// Context handling
			if (context.ExecutionPosition < 0)
				throw new ExecutionNotStartedException();
			
			// A resumed entry pops locals in the exact reverse of the push order further down (rp,
			// ctransaction, tparameters, response, responseParams); changing one order without the
			// other mixes up the casts.
			context.ExecutionState = SequenceContext.SequenceExecutionState.executing;
			// restore local variables
			if (context.ExecutionPosition != 0)
			{
				// Restoration happens on positions 1 and 2 alike, since both are only reached
				// after a suspension that pushed all five values.
				responseParams = (CloseResponseParameters)context.PopObject();
				response = (CommunicationManagementClientData.CloseConnectionResponse)context.PopObject();
				tparameters = (CloseRequestParameters)context.PopObject();
				ctransaction = (CloseMarkerTransactionEntry)context.PopObject();
				rp = (DeviceModelCommunicationCloseRequestParameters)context.PopObject();
			}
			
			// method execution
			if (context.ExecutionPosition != 2)
			{
				// True only when no transactions are being worked on, so no close marker is queued
				// and the queues must already be empty.
				bool testAllQueuesEmpty = false;
				
				// Position 1 skips the validation and queueing and goes straight to the queue
				// cleanup below.
				if (context.ExecutionPosition != 1)
				{
					// Any position above 2 means the sequence already completed, so re-entering it
					// is refused.
					if (context.ExecutionPosition > 2)
						throw new ExecutionFinishedException();
					
					if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
						System.Diagnostics.Debugger.Break();
					
					// run method
					LogTrace.Method.Enter(this, "Sequence_CloseConnectionRequest", context, client, handle, parameters);
					Log.Debug(this, "CloseConnection(" + handle + ", " + parameters + ")");
					// The handle must be non-null and the parameters must be the device-model
					// subtype, because ConvertCloseRequestParameters later receives rp.
					DbC.RequireParameterNotNull(this, handle);
					DbC.Assert(this, parameters is DeviceModelCommunicationCloseRequestParameters,
						"Supplied parameters are not DeviceModelCommunicationCloseRequestParameters");
					rp = parameters as DeviceModelCommunicationCloseRequestParameters;
					
					// A close on a wrong, missing or already closed handle finishes at once with
					// ConnectionNotOpenException and does not touch the queues or _commServer.
					if ((_connectionHandle == null) || !(_connectionHandle.Equals(handle)) || !(_connectionOpen))
					{
						context.SetSequenceResult(
							new CommunicationManagementClientData.CloseConnectionResponse(-1,
								new ConnectionNotOpenException(), null));
						LogTrace.Method.TerminateNormally(this, "Sequence_CloseConnectionRequest",
							"ConnectionNotOpenException");
						context.ExecutionState = SequenceContext.SequenceExecutionState.finished;
						return;
					}
					
					// Cleared before waiting so that requests arriving while the close is pending
					// already see the connection as closed.
					_connectionOpen = false;
					
					// When idle there is nothing to drain and the close proceeds without a wait.
					if (!Working)
					{
						testAllQueuesEmpty = true;
					}
					else
					{
						// The marker is appended to the back of both queues, so every transaction
						// already queued is processed before the close goes on; it carries the
						// request identifier so the wait can be matched to this sequence.
						ctransaction = new CloseMarkerTransactionEntry(context.RequestIdentifier);
						_transactions.Add(ctransaction);
						_transactionsLowPrio.Add(ctransaction);
						
						// call server functions
						context.Yield();
						// A true return suspends the sequence so it re-enters at position 1;
						// otherwise BreakAfterYield is set and execution falls through in this
						// same call.
						if (context.WaitForResponse(1))
							suspended = true;
						else
							context.BreakAfterYield = true;
					}
				}
				
				// Reached directly on an idle close, after an inline wait, or on a resume at
				// position 1.
				if (!suspended)
				{
					// On an idle close the queues are checked to be empty; after a wait a
					// breakpoint hook runs in its place.
					if (testAllQueuesEmpty)
						AssertAllQueuesAreEmpty("CloseConnectionRequest");
					else if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
						System.Diagnostics.Debugger.Break();
					
					// One-shot monitored parameters belong to the closing connection and are
					// discarded with it.
					_oneShotMonitoredParameters.Clear();
					
					// make shure all queues are empty
					AssertPendingQueuesAreEmpty("CloseConnectionRequest");
					
					// Any transaction still queued now is answered with ConnectionNotOpenException
					// and removed, so no client waits for a reply that will never come.
					RespondAllTransactionsNegative();
					
					// call request function
					tparameters = ConvertCloseRequestParameters(rp);
					// The stored _connectionHandle is sent, which equals the caller's handle by
					// the check above.
					_commServer.CloseConnectionRequest(context.RequestIdentifier, _connectionHandle, tparameters);
					
					// call server functions
					context.Yield();
					if (context.WaitForResponse(2))
						suspended = true;
					else
						context.BreakAfterYield = true;
				}
			}
			
			// On suspension the five locals are pushed and the original arguments rewritten so the
			// proxy can rebuild the call on resume.
			if (suspended)
			{
				// Push order must stay the reverse of the pop order near the top of this method.
				context.PushObject(rp);
				context.PushObject(ctransaction);
				context.PushObject(tparameters);
				context.PushObject(response);
				context.PushObject(responseParams);
				context.SequenceParameters[0] = client;
				context.SequenceParameters[1] = handle;
				context.SequenceParameters[2] = parameters;
				return;
			}
			
			// display breakpoint if an breakpoint shall be processed exactly here
			if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
				System.Diagnostics.Debugger.Break();
			
			// get result
			response = context.ExecutionResult.Result as CommunicationManagementClientData.CloseConnectionResponse;
			// The _commServer reply must be a CloseConnectionResponse; its parameters are
			// converted below together with the response code.
			DbC.Assert(this, response != null, "invalid response type: " + context.ExecutionResult.GetType());
			responseParams = response.Parameters;
			
			Log.Debug(this, "CloseConnection finished: " + context.ExecutionResult.ResponseCode);
			
			
			// The handle and the last open parameters are cleared whatever response code
			// _commServer returned, so the server counts as closed even when the close failed.
			_connectionHandle = null;
			_lastOpenRequestParameters = null;
			
			// Converts the raw reply back into the caller's parameter form, using the converted
			// request parameters, the response code and the caller's handle.
			responseParams = ConvertCloseResponseParameters(tparameters, context.ExecutionResult.ResponseCode, handle,
				responseParams);
			
			// The caller receives the response code reported by _commServer, not a fixed success.
			context.SetSequenceResult(new CommunicationManagementClientData.CloseConnectionResponse(-1,
				context.ExecutionResult.ResponseCode, responseParams));
			
			LogTrace.Method.TerminateNormally(this, "Sequence_CloseConnectionRequest");
			
			context.ExecutionState = SequenceContext.SequenceExecutionState.finished;
		}
		
		/// <summary>
		/// The attribute marks the proxy as the sequence implementation that the co-routine engine
		/// invokes.
		/// </summary>
		[SequenceImplementationFound]
		private void Sequence_CloseConnectionRequest_Proxy(SequenceContext context)
		{
			// Index order client, handle, parameters matches the array built in the public method.
			object[] sp = context.SequenceParameters;
			Sequence_CloseConnectionRequest_Impl(context, (ICommunicationManagementClient)sp[0],
				(ConnectionHandle)sp[1], (CloseRequestParameters)sp[2]);
		}
		
		
		
		
		
		/// <summary>
		/// Sequence based implementation of the
		/// <see cref="CommunicationManagementService.ICommunicationManagementServer.AbortConnectionRequest"/> method.
		/// </summary>
		/// <param name="context"><see cref="SequenceContext"/> to use when executing this method.</param>
		/// <param name="client">Client responsible for this call. This parameter is evaluated by co-routines.</param>
		/// <param name="handle">Device model communication connection handle to abort.</param>
		/// <param name="parameters">Parameters specifying how the connection shall be closed.</param>
		public void Sequence_AbortConnectionRequest(SequenceContext context, ICommunicationManagementClient client,
				ConnectionHandle handle, AbortRequestParameters parameters)
		{
			// Same entry pattern as for close, but its _Impl delegates the real work to a child
			// sequence.
			SequenceFunction sf = new SequenceFunction(Sequence_AbortConnectionRequest_Proxy);
			if (context == null)
				context = new SequenceContext();
			if (context.IsDisposed())
				throw new ObjectDisposedException("SequenceContext",
					"Sequence execution is already finished and SequenceContext object is disposed. Re-create the " +
					"SequenceContext object or set it to null to start sequence again.");
			context.ContextInformation.SequenceFunction = sf;
			CoRoutine.ExecuteSequence(context, new object[] { client, handle, parameters });
		}
		
		/// <summary>
		/// Has two entries: position 0 starts the internal abort in a child context, and position 1
		/// resumes after that child has finished; it keeps no locals, so nothing is pushed or
		/// popped.
		/// </summary>
		private void Sequence_AbortConnectionRequest_Impl(SequenceContext context, ICommunicationManagementClient client,
				ConnectionHandle handle, AbortRequestParameters parameters)
		{
			// Context handling
			if (context.ExecutionPosition < 0)
				throw new ExecutionNotStartedException();
			
			context.ExecutionState = SequenceContext.SequenceExecutionState.executing;
			
			// method execution
			if (context.ExecutionPosition != 1)
			{
				// Any position above 1 means the sequence already completed.
				if (context.ExecutionPosition > 1)
					throw new ExecutionFinishedException();
				
				if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
					System.Diagnostics.Debugger.Break();
				
				// run method
				LogTrace.Method.Enter(this, "Sequence_AbortConnectionRequest", context, handle, parameters);
				// The caller's parameters are wrapped in DeviceModelCommAbortRequestParameters
				// with true as the first argument, which the internal sequence reads through its
				// Active and OriginalParameters properties.
				Sequence_AbortConnectionRequestInternal(context.NewChild(), handle, new DeviceModelCommAbortRequestParameters(true, parameters));
				
				// call server functions
				context.Yield();
				// When the child has not finished, the arguments are saved and the method returns
				// so it re-enters at position 1.
				if (context.WaitForResponse(1))
				{
					context.SequenceParameters[0] = client;
					context.SequenceParameters[1] = handle;
					context.SequenceParameters[2] = parameters;
					return;
				}
				// Without a suspension the child's result is already available and the method
				// continues inline.
				context.BreakAfterYield = true;
			}
			
			// display breakpoint if an breakpoint shall be processed exactly here
			if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
				System.Diagnostics.Debugger.Break();
			
			// The child's AbortConnectionResponse is handed to the caller unchanged, including a
			// ConnectionNotOpenException result.
			context.SetSequenceResult(context.ExecutionResult.Result);
			
			LogTrace.Method.TerminateNormally(this, "Sequence_AbortConnectionRequest");
			
			context.ExecutionState = SequenceContext.SequenceExecutionState.finished;
		}
		
		[SequenceImplementationFound]
		private void Sequence_AbortConnectionRequest_Proxy(SequenceContext context)
		{
			object[] sp = context.SequenceParameters;
			Sequence_AbortConnectionRequest_Impl(context, (ICommunicationManagementClient)sp[0],
				(ConnectionHandle)sp[1], (AbortRequestParameters)sp[2]);
		}
		
		
		
		
		/// <summary>
		/// Sequence based implementation of the
		/// <see cref="CommunicationManagementService.ICommunicationManagementServer.AbortConnectionRequest"/> method.
		/// </summary>
		/// <param name="context"><see cref="SequenceContext"/> to use when executing this method.</param>
		/// <param name="handle">Device model communication connection handle to close.</param>
		/// <param name="parameters">Parameters specifying how the connection shall be closed.</param>
		private void Sequence_AbortConnectionRequestInternal(SequenceContext context, ConnectionHandle handle,
				AbortRequestParameters parameters)
		{
			// Internal variant that runs in a child context; it takes no client, so only handle
			// and parameters travel in SequenceParameters.
			SequenceFunction sf = new SequenceFunction(Sequence_AbortConnectionRequestInternal_Proxy);
			if (context == null)
				context = new SequenceContext();
			if (context.IsDisposed())
				throw new ObjectDisposedException("SequenceContext",
					"Sequence execution is already finished and SequenceContext object is disposed. Re-create the " +
					"SequenceContext object or set it to null to start sequence again.");
			context.ContextInformation.SequenceFunction = sf;
			CoRoutine.ExecuteSequence(context, new object[] { handle, parameters });
		}
		
		/// <summary>
		/// Up to three entries: position 0 validates and queues a close marker, position 1 resumes
		/// after the marker was reached, and position 2 resumes after _commServer answered the
		/// abort.
		/// </summary>
		private void Sequence_AbortConnectionRequestInternal_Impl(SequenceContext context, ConnectionHandle handle,
				AbortRequestParameters parameters)
		{
			// variable definitions
			DeviceModelCommAbortRequestParameters rp = null;
			// The caller's original abort parameters unwrapped from rp; the assertion below
			// requires them only when rp.Active is set.
			PrireLin.Services.Application.Communication.DeviceModelCommunicationService.DeviceModelCommunicationAbortRequestParameters prp = null;
			CloseMarkerTransactionEntry ctransaction = null;
			AbortResponseParameters tresponse = null;
			AbortRequestParameters tparameters = null;
			CommunicationManagementClientData.AbortConnectionResponse response = null;
			bool suspended = false;
			// Tells the tail whether a _commServer reply exists to convert; it is set on position
			// 2 or after an inline wait for the abort reply.
			bool abortSent = false;
			
			// Context handling
			if (context.ExecutionPosition < 0)
				throw new ExecutionNotStartedException();
			
			context.ExecutionState = SequenceContext.SequenceExecutionState.executing;
			// restore local variables
			if (context.ExecutionPosition != 0)
			{
				// Pops in reverse of the push order rp, prp, ctransaction, tresponse, tparameters,
				// response.
				response = (CommunicationManagementClientData.AbortConnectionResponse)context.PopObject();
				tparameters = (AbortRequestParameters)context.PopObject();
				tresponse = (AbortResponseParameters)context.PopObject();
				ctransaction = (CloseMarkerTransactionEntry)context.PopObject();
				prp = (PrireLin.Services.Application.Communication.DeviceModelCommunicationService.DeviceModelCommunicationAbortRequestParameters)context.PopObject();
				rp = (DeviceModelCommAbortRequestParameters)context.PopObject();
			}
			
			// method execution
			if (context.ExecutionPosition == 2)
			{
				// On position 2 the abort reply has already arrived, so all queue work is skipped.
				abortSent = true;
			}
			else
			{
				bool testAllQueuesEmpty = false;
				
				// Position 1 skips validation and marker queueing and continues with the queue
				// cleanup.
				if (context.ExecutionPosition != 1)
				{
					if (context.ExecutionPosition > 2)
						throw new ExecutionFinishedException();
					
					if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
						System.Diagnostics.Debugger.Break();
					
					// run method
					LogTrace.Method.Enter(this, "Sequence_AbortConnectionRequestInternal", context, handle, parameters);
					DbC.RequireParameterNotNull(this, handle);
					
					// A wrong, missing or already closed handle ends at once with
					// ConnectionNotOpenException and leaves the queues and _commServer untouched.
					if ((_connectionHandle == null) || !(_connectionHandle.Equals(handle)) || !(_connectionOpen))
					{
						context.SetSequenceResult(
							new CommunicationManagementClientData.AbortConnectionResponse(-1,
								new ConnectionNotOpenException(), null));
						LogTrace.Method.TerminateNormally(this, "Sequence_AbortConnectionRequestInternal",
							"ConnectionNotOpenException");
						context.ExecutionState = SequenceContext.SequenceExecutionState.finished;
						return;
					}
					
					// Parameters must be the wrapper type; for an active abort the wrapped
					// original must be the device-model abort parameter type.
					rp = parameters as DeviceModelCommAbortRequestParameters;
					DbC.Assert(this, rp != null, "AbortRequestParameters are null or have wrong type");
					prp = rp.OriginalParameters
						as PrireLin.Services.Application.Communication.DeviceModelCommunicationService.DeviceModelCommunicationAbortRequestParameters;
					DbC.Assert(this, !rp.Active || prp != null, "AbortRequestParameters.OriginalParameters are null or have wrong type");
					
					// Cleared before any wait so new requests are rejected while the abort is in
					// progress.
					_connectionOpen = false;
					
					if (!Working)
					{
						testAllQueuesEmpty = true;
					}
					else
					{
						ctransaction = new CloseMarkerTransactionEntry(context.RequestIdentifier);
						// Unlike close, the marker goes to the front of both queues, so the abort
						// does not wait for already queued transactions; those are failed below
						// instead.
						_transactions.AddFront(ctransaction);
						_transactionsLowPrio.AddFront(ctransaction);
						
						// call server functions
						context.Yield();
						// True suspends to position 1; otherwise execution continues inline with
						// BreakAfterYield set.
						if (context.WaitForResponse(1))
							suspended = true;
						else
							context.BreakAfterYield = true;
					}
				}
				
				// Same cleanup order as close: clear one-shot monitors, check pending queues, then
				// fail all queued transactions.
				if (!suspended)
				{
					if (testAllQueuesEmpty)
						AssertAllQueuesAreEmpty("AbortConnectionRequest");
					else if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
						System.Diagnostics.Debugger.Break();
					
					_oneShotMonitoredParameters.Clear();
					
					// make shure all queues are empty
					AssertPendingQueuesAreEmpty("AbortConnectionRequest");
					
					// Every transaction still queued is answered with ConnectionNotOpenException.
					RespondAllTransactionsNegative();
					
					// check if connection has already been aborted
					tresponse = null;
					// Only an active abort is forwarded to _commServer; when Active is false the
					// sequence finishes here with a null tresponse.
					if (rp.Active)
					{
						// call request function
						tparameters = ConvertAbortRequestParameters(prp);
						// When OriginalParameters is set, the converted parameters are sent;
						// otherwise the abort goes out with null parameters.
						if (rp.OriginalParameters != null)
						{
							DbC.Assert(this, rp.OriginalParameters
								is PrireLin.Services.Application.Communication.DeviceModelCommunicationService.DeviceModelCommunicationAbortRequestParameters,
								"Supplied parameters are not DeviceModelCommunicationAbortRequestParameters");
							_commServer.AbortConnectionRequest(context.RequestIdentifier, _connectionHandle, tparameters);
						}
						else
							_commServer.AbortConnectionRequest(context.RequestIdentifier, _connectionHandle, null);
						
						// call server functions
						context.Yield();
						// True suspends to position 2; otherwise the reply is available now and
						// abortSent lets the tail convert it.
						if (context.WaitForResponse(2))
						{
							suspended = true;
						}
						else
						{
							context.BreakAfterYield = true;
							// Marks that a reply from _commServer exists for this inline path, as
							// position 2 does for the resumed path.
							abortSent = true;
						}
					}
				}
			}
			
			// Saves all six locals and the two arguments so the proxy can rebuild the call on
			// resume.
			if (suspended)
			{
				context.PushObject(rp);
				context.PushObject(prp);
				context.PushObject(ctransaction);
				context.PushObject(tresponse);
				context.PushObject(tparameters);
				context.PushObject(response);
				context.SequenceParameters[0] = handle;
				context.SequenceParameters[1] = parameters;
				return;
			}
			
			// Skipped for an abort not sent to _commServer, which leaves tresponse null in the
			// result.
			if (abortSent)
			{
				// display breakpoint if an breakpoint shall be processed exactly here
				if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
					System.Diagnostics.Debugger.Break();
				
				response = context.ExecutionResult.Result as CommunicationManagementClientData.AbortConnectionResponse;
				DbC.Assert(this, response != null, "invalid response type: " + context.ExecutionResult.GetType());
				
				// Conversion is passed Success rather than the reply's response code, so the
				// converted parameters do not reflect a failed abort.
				tresponse = ConvertAbortResponseParameters(tparameters, CoDIAException.Success, handle, response.Parameters);
			}
			
			// The handle and last open parameters are cleared on every path that gets past the
			// handle check.
			_connectionHandle = null;
			_lastOpenRequestParameters = null;
			// The result always reports Success; only the attached tresponse differs between sent
			// and unsent aborts.
			context.SetSequenceResult(
				new CommunicationManagementClientData.AbortConnectionResponse(-1, CoDIAException.Success, tresponse));
			
			LogTrace.Method.TerminateNormally(this, "Sequence_AbortConnectionRequestInternal");
			
			context.ExecutionState = SequenceContext.SequenceExecutionState.finished;
		}
		
		[SequenceImplementationFound]
		private void Sequence_AbortConnectionRequestInternal_Proxy(SequenceContext context)
		{
			object[] sp = context.SequenceParameters;
			Sequence_AbortConnectionRequestInternal_Impl(context, (ConnectionHandle)sp[0],
				(AbortRequestParameters)sp[1]);
		}
		
		
		
		/// <summary>
		/// Drains the normal and the low-priority queue in that order.
		/// </summary>
		private void RespondAllTransactionsNegative()
		{
			RespondAllTransactionsNegative(_transactions);
			RespondAllTransactionsNegative(_transactionsLowPrio);
		}
		
		/// <summary>
		/// Empties the list completely; only SingleTransactionEntry items get a negative response,
		/// and other entries are discarded after asserting none is a close marker, because a marker
		/// still queued here would mean its close wait was never satisfied.
		/// </summary>
		private void RespondAllTransactionsNegative(TransactionList transactions)
		{
			while (transactions.Count > 0)
			{
				// Pop removes the entry, so the loop ends once the list is empty even for entries
				// that receive no response.
				TransactionEntry entry = transactions.Pop();
				if (entry is SingleTransactionEntry)
					entry.Response(null, new ConnectionNotOpenException());
				else
					DbC.Assert(this, !(entry is CloseMarkerTransactionEntry),
						"CloseMarkerTransactionEntry is still in queue");
			}
			// Guards against a list whose Count does not drop to zero after the loop.
			DbC.Assert(this, transactions.Count == 0, "Transaction left in TransactionList " +
				"although it should have been cleared");
		}
		
		/// <summary>
		/// Checks for opened connection.
		/// </summary>
		/// <param name="result">If NULL connection is open. Else exact problem</param>
		/// <returns>True if connection is open</returns>
		private bool CheckConnection(out CoDIAException result)
		{
			// Reports only the open flag; the handle itself is checked separately by
			// CheckConnectionHandle.
			if (_connectionOpen)
			{
				result = CoDIAException.Success;
				return true;
			}
			
			result = new ConnectionNotOpenException();
			return false;
		}
		
		/// <summary>
		/// Succeeds only when both the stored handle and the given handle are non-null and equal;
		/// otherwise result is an InvalidConnectionHandleException.
		/// </summary>
		private bool CheckConnectionHandle(ConnectionHandle handle, out CoDIAException result)
		{
			if (_connectionHandle != null && handle != null && _connectionHandle.Equals(handle))
			{
				result = CoDIAException.Success;
				return true;
			}
			
			result = new InvalidConnectionHandleException();
			return false;
		}
		
		private void LogDebug(string functionName, SequenceContext context, ConnectionHandle handle,
				IEnumerable<DeviceParameterDescription> deviceParameters)
		{
			// The string is built only when debug logging is on, because it walks the whole
			// parameter sequence.
			if (Log.IsEnabledFor.Debug(this))
			{
				// For identifier 7, handle h and parameters p1, p2 the output is
				// "MonitorDeviceParametersRequest(7, h[p1, p2, ])", including the trailing
				// separator.
				string param = functionName + "(" + context.RequestIdentifier + ", " + handle + "[";
				foreach (DeviceParameterDescription p in deviceParameters)
					param += p + ", ";
				param += "])";
				Log.Debug(this, param);
			}
		}
		
		
		
		
		/// <summary>
		/// Finishes in one entry: ExecutionPosition 0 runs the whole request and any later position
		/// is refused, since this sequence never suspends.
		/// </summary>
		private void Sequence_MonitorDeviceParametersRequest_Impl(SequenceContext context,
				Services.Application.Communication.DeviceModelCommunicationService.IDeviceParameterMonitoringClient client,
				ConnectionHandle handle, DeviceParameterDescription[] deviceParameters)
		{
			// variable definitions
			CoDIAException result;
			
			// Context handling
			if (context.ExecutionPosition < 0)
				throw new ExecutionNotStartedException();
			
			context.ExecutionState = SequenceContext.SequenceExecutionState.executing;
			// restore local variables
			if (context.ExecutionPosition != 0)
				result = (CoDIAException)context.PopObject();
			
			// method execution
			if (context.ExecutionPosition > 0)
				throw new ExecutionFinishedException();
			
			// Breakpoint hook for the co-routine diagnostics, as at the start of the other
			// sequences.
			if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
				System.Diagnostics.Debugger.Break();
			
			// run method
			LogTrace.Method.Enter(this, "Sequence_MonitorDeviceParametersRequest", context, client, handle, deviceParameters);
			LogDebug("MonitorDeviceParametersRequest", context, handle, deviceParameters);
			
			// Short-circuit order matters: a closed connection reports ConnectionNotOpenException
			// and the handle is not checked, otherwise a wrong handle reports
			// InvalidConnectionHandleException.
			if (!CheckConnection(out result) || !CheckConnectionHandle(handle, out result))
			{
				context.SetSequenceResult(new
					DeviceParameterMonitoringClientData.MonitorDeviceParametersResponse(-1, result, handle));
				LogTrace.Method.TerminateNormally(this, "Sequence_MonitorDeviceParametersRequest",
					"wrong handle or connection not open");
			}
			else
			{
				// filter
				if (_filter != null)
					_filter.FilterMonitorRequest(deviceParameters);
				// May replace the array through ref, so later calls see the switched parameters
				// rather than the caller's.
				SwitchToKnownContexts(ref deviceParameters);
				// Monitor transactions are compacted only when AddMonitoredParameters reports
				// true.
				if (AddMonitoredParameters(client, handle, deviceParameters))
					CompactMonitorTransactions();
				
				Log.Debug(this, "MonitorDeviceParametersRequest (" + context.RequestIdentifier + ") succeeded");
				// Work is called after the parameters are registered so the new monitoring can be
				// scheduled right away.
				Work();
				
				// Here result holds Success from the two checks above.
				context.SetSequenceResult(new
					DeviceParameterMonitoringClientData.MonitorDeviceParametersResponse(-1, result, handle));
				
				LogTrace.Method.TerminateNormally(this, "Sequence_MonitorDeviceParametersRequest");
			}
			
			context.ExecutionState = SequenceContext.SequenceExecutionState.finished;
		}
	}
}

/*
 * Turns parameter writes into write transaction entries, keeps a linked list of shared context
 * dictionaries, requeues cyclic and low-priority transactions when one finishes, and runs two
 * coroutine sequences: one forwards a received connection abort, the other opens the connection
 * and reports the result. Both sequences use the same three-step pattern. A public entry method
 * packs its arguments into SequenceParameters and starts CoRoutine.ExecuteSequence with a proxy.
 * The proxy unpacks them and calls the Impl method. The Impl method switches on ExecutionPosition,
 * yields after starting a child request, and on resume restores its locals from the context before
 * continuing at the next case.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.AsynchronousExecution.Implementation;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Infrastructure.Logging;
using BrinoLin.Infrastructure.DesignByContract;

using BrinoLin.Services.Application.Communication;
using BrinoLin.Services.Application.Communication.CommunicationManagementService;
using BrinoLin.Services.Application.Communication.TransactionManagementService;
using PrireLin.Services.Application.Communication;
using PrireLin.Services.Implementation.Application.Communication.DeviceModelCommunicationService;
using PrireLin.Services.Implementation.Application.Communication.TransactionManagementService;
using PrireLin.Services.Application.Communication.DeviceModelCommunicationService;
using BrinoLin.Services.Implementation.Clients.Application.Communication.CommunicationManagementService;
using BrinoLin.Services.Implementation.Clients.Application.Communication.TransactionManagementService;

using PrireLin.Frameworks.Communication.DeviceModelCommunicationService.Transactions;
using PrireLin.Frameworks.Communication.DeviceModelCommunicationService.RequestDescriptions;

namespace PrireLin.Frameworks.Communication.DeviceModelCommunicationService.ServerImplementation
{

	public abstract partial class DMCommMasterServer 
		: PrireLin.Services.Implementation.Application.Communication.DeviceModelCommunicationService.IDeviceModelCommunicationMultiClientServer,
		PrireLin.Services.Implementation.Application.Communication.TransactionManagementService.ITransactionManagementMasterServer,
		PrireLin.Services.Implementation.Application.Communication.CommunicationManagementService.ICommunicationManagementMasterServer,
		PrireLin.Services.Implementation.Application.Communication.DeviceModelCommunicationService.IDeviceParameterMonitoringMultiClientServer,
		IFilteringClientProxy,
		IDisposable,
		BrinoLin.Infrastructure.Logging.IInstanceInfo
	{
		/// <summary>
		/// Node of the singly linked list headed by _knownContexts; UseCount is 1 when
		/// GetKnownContext creates the node and grows by one on each later match.
		/// </summary>
		protected class ContextListItem
		{
			public int UseCount = 1;
			public IDictionary Context;
			public ContextListItem Next;
			

			/// <summary>
			/// Walks the nodes after this one, then prefixes this node's own hash; for a chain A
			/// -&gt; B -&gt; C called on A the text is " CONTEXT
			/// &lt;hashA&gt;&lt;hashB&gt;&lt;hashC&gt;".
			/// </summary>
			public override string ToString()
			{
				string result = "";
				ContextListItem next = Next;
				while( next != null ) {
					result += "<" + next.GetHashCode() + ">";
					next = next.Next;
				}
				return " CONTEXT <" + GetHashCode() + ">" + result;
			}
		}


		/// <summary>
		/// Greedily packs the parameters into write transactions. Each loop takes the first free
		/// parameter and picks a transaction from those that write its name in its context area.
		/// Every slot of that transaction is then filled from the free list. Example: free A, B and
		/// C share one context and the chosen transaction holds A and B, giving entry [A, B]; the
		/// next loop starts from C. Each loop removes at least one parameter, so the loop ends.
		/// </summary>
		private TransactionEntry[] GetWriteTransactions(DeviceParameterValue[] deviceParameters, WriteParameterRequestDescription requestDescription)
		{
			LogTrace.Method.Enter(this, "GetWriteTransactions", deviceParameters, requestDescription);
			// An empty array fails here; with no parameters the loop would produce no entries.
			DbC.Assert(this, deviceParameters.Length != 0, "No parameters given");
			List<TransactionEntry> transactions = new List<TransactionEntry>();
			// Create list of free parameters
			List<DeviceParameterDescription> freeParameters = new List<DeviceParameterDescription>(deviceParameters);
			
			while( freeParameters.Count > 0 ) {
				// Get next param and remove it from the freeParams list
				PrireLin.Services.Application.Communication.DeviceModelCommunicationService.DeviceParameterValue fixParam = (DeviceParameterValue)freeParameters[0];
				// Taken out before the slot search so the fixed parameter cannot also be matched
				// as one of the other slot parameters.
				freeParameters.Remove(fixParam);

				// The transaction lookup uses the context area derived from the parameter's
				// context, not the context dictionary itself.
				string context = ContextArea(fixParam.Context);
				Transaction[] followTransactions = FindWriteTransactions(fixParam.DeviceParameterName, context);
				Transaction wlTrans = FindBiggestWriteTransaction(followTransactions, fixParam, freeParameters);

				DbC.Assert(this, wlTrans != null, "no transaction found!");

				DeviceParameterValue[] newParms = new DeviceParameterValue[wlTrans.Parameters.Length];

				for(int i = 0; i < wlTrans.Parameters.Length; i++) {
					DeviceParameter devParam = wlTrans.Parameters[i].deviceParameter;
					// The slot for the fixed parameter's own name gets that parameter directly.
					if(devParam.name == fixParam.DeviceParameterName)
						newParms[i] = fixParam;
					else {
						// search other params within free params
						foreach(DeviceParameterValue par in freeParameters) {
							// Must have same name and context
							if(devParam.name == par.DeviceParameterName && fixParam.Context == par.Context) {
								// Contexts are compared with ==, which for IDictionary is
								// reference equality, so only parameters holding the very same
								// context object join one entry. SwitchToKnownContexts replaces
								// equal contexts with one shared instance.
								newParms[i] = par;
								// The list is changed inside the foreach, so the break right after
								// is required; continuing the enumeration after Remove would
								// throw.
								freeParameters.Remove(par);
								break;
							}
						}
					}
					// A slot with no free parameter of that name and context fails here, so a
					// transaction is only used when all of its parameters are present.
					DbC.Assert(this, newParms[i] != null, "Parameter not found for write transaction");
				}
				
				// All slots share fixParam's context, so taking it from newParms[0] gives the
				// context of the whole entry.
				WriteTransactionEntry writeTransactionEntry = new WriteTransactionEntry(wlTrans, newParms[0].Context, newParms, requestDescription);
				// Called once per created entry, keeping the request description in step with the
				// number of entries built.
				requestDescription.AddTransaction();
				transactions.Add(writeTransactionEntry);
			}

			TransactionEntry[] result = transactions.ToArray();
			LogTrace.Method.TerminateNormally(this, "GetWriteTransactions", (object)result);
			return result;
		}


		/// <summary>
		/// Builds the entries and passes each one to AddTransaction in the order
		/// GetWriteTransactions produced them. The cast holds because only WriteTransactionEntry
		/// objects are added to that list.
		/// </summary>
		private void AddWriteParameters(DeviceParameterValue[] deviceParameters, WriteParameterRequestDescription requestDescription)
		{
			LogTrace.Method.Enter(this, "AddWriteParameters", deviceParameters, requestDescription);
			TransactionEntry[] entries = GetWriteTransactions(deviceParameters, requestDescription);
			foreach( TransactionEntry genericEntry in entries ) {
				WriteTransactionEntry wrTransEntry = (WriteTransactionEntry)genericEntry;
				AddTransaction(wrTransEntry);
			}
			LogTrace.Method.TerminateNormally(this, "AddWriteParameters");
		}


		/// <summary>
		/// Call this function when a one-time transaction has been processed by communications. One-time transactions will not be automatically enqueued again.
		/// </summary>
		protected void TransactionFinished(DeviceTransactionBase devTrans)
		{
			LogTrace.Method.Enter(this, "TransactionFinished", devTrans);
			TransactionEntry cyclicEntry = null;
			// Only the head of _transactionsPending is checked. It counts as the finished one only
			// when both the context reference and the transaction id match.
			if(_transactionsPending.Count > 0) {
				string transactionId = devTrans.CommRequest.Transaction.id;
				IDictionary context = devTrans.CommRequest.TransactionContext;
				cyclicEntry = _transactionsPending[0];
				if(cyclicEntry.TransactionContext != context || cyclicEntry.Transaction.id != transactionId)
					cyclicEntry = null;
			}
			if(cyclicEntry != null) {
				DbC.Assert(this, cyclicEntry.IsCyclic, "Only cyclic transactions should be on the _transactionsPending list!");
				_transactionsPending.Remove(cyclicEntry);
				// A finished cyclic entry is requeued only while the connection is open and at
				// least one client still uses it. Low-priority entries go back to
				// _transactionsLowPrio, all others to _transactions.
				if(cyclicEntry.IsCyclic && _connectionOpen && cyclicEntry.GetClientCount() > 0)
					if(cyclicEntry.Priority == CommunicationContext.Priority.Low_Priority)
						this._transactionsLowPrio.Add(cyclicEntry);
					else
						this._transactions.Add(cyclicEntry);
			}
			// A finished single-read low-priority transaction frees its slot. The next
			// low-priority entry is moved into _transactions to take that slot, so
			// _lowPrioEnqueued stays unchanged.
			if(devTrans.CommRequest.Priority == CommunicationContext.Priority.Low_Priority
				&& devTrans.CommRequest.ReadType == TransactionEntry.TransactionReadType.Single) {
				TransactionEntry lowPrioEntry = null;
				if(this._transactionsLowPrio.Count > 0 && this._connectionOpen) {
					lowPrioEntry = this._transactionsLowPrio.Pop();
					if(lowPrioEntry != null) {
						LogTrace.Trace(this, "Enqueueing new LowPrio Transaction: " + lowPrioEntry.Transaction.id);
						this._transactions.Add(lowPrioEntry);
					}
				}
				// When nothing could be moved, because the list was empty, the connection is
				// closed, or Pop returned null, the slot is given up and the counter drops by one.
				// The assert checks it never goes below zero.
				if(lowPrioEntry == null) {
					LogTrace.Trace(this, "No LowPrio Transactions to enqueue or CloseMarker found: not re-enqueueing LowPrio Transaction");
					this._lowPrioEnqueued--;
					DbC.Assert(this, _lowPrioEnqueued >= 0, "Removed too many Low-Prio Transaction");
				}
			}
			LogTrace.Method.TerminateNormally(this, "TransactionFinished");
		}

		
		/// <summary>
		/// First prunes known contexts that are no longer active. Then it swaps each parameter's
		/// context for the shared known instance, so later == comparisons match equal contexts. A
		/// new descriptor with the same name and client id is built only when the instance actually
		/// differs.
		/// </summary>
		private void SwitchToKnownContexts(ref DeviceParameterDescription[] deviceParameters)
		{
			CheckKnownContexts();
			for (int i = 0 ; i < deviceParameters.Length ; i++)
			{
				DeviceParameterDescription t = deviceParameters[i];
				IDictionary c = t.Context;
				IDictionary known = GetKnownContext(c);
				if (known != c) deviceParameters[i] = new DeviceParameterDescription(t.DeviceParameterName,known,t.ClientId);
			}
		}

		/// <summary>
		/// Same swap as the description overload, keeping Data and Result when a value has to be
		/// rebuilt with the shared context.
		/// </summary>
		private void SwitchToKnownContexts(ref DeviceParameterValue[] deviceParameters)
		{
			LogTrace.Method.Enter(this, "SwitchToKnownContexts");
			CheckKnownContexts();
			for (int i = 0 ; i < deviceParameters.Length ; i++)
			{
				DeviceParameterValue t = deviceParameters[i];
				IDictionary c = t.Context;
				IDictionary known = GetKnownContext(c);
				if (known != c) deviceParameters[i] = new DeviceParameterValue(t.DeviceParameterName,known,t.ClientId,t.Data,t.Result);
			}
			LogTrace.Method.TerminateNormally(this, "SwitchToKnownContexts");
		}

		/// <summary>
		/// Returns the stored instance that equals newContext, or registers newContext itself.
		/// Example: the first call with X returns X with UseCount 1; a later call with Y, where
		/// Y.Equals(X), returns X and raises UseCount to 2. Null passes through without touching
		/// the list.
		/// </summary>
		private IDictionary GetKnownContext(IDictionary newContext)
		{
			if (newContext == null) return null;
			ContextListItem insert = null;
			// The search is linear and uses the dictionary type's own Equals.
			for (ContextListItem item = _knownContexts; item != null; item = item.Next)
				if (item.Context.Equals(newContext)) 
				{
					insert = item;
					break;
				}

			if (insert != null)
				insert.UseCount++;
			else
			{
				// New contexts are pushed at the head of the list.
				insert = new ContextListItem();
				insert.Context = newContext;
				insert.Next = _knownContexts;
				_knownContexts = insert;
			}

			return insert.Context;
		}


		/// <summary>
		/// Unlinks every known context that GetActiveContexts does not report. The keys are matched
		/// through the default comparer, that is the dictionaries' Equals and GetHashCode.
		/// </summary>
		protected void CheckKnownContexts()
		{
			Dictionary<IDictionary,IDictionary> activeContexts = new Dictionary<IDictionary, IDictionary>();
			GetActiveContexts(ref activeContexts);
			
			// prev advances only past kept nodes, so removals in a row relink correctly. Example:
			// in A -> B -> C with B inactive, A.Next becomes C; with A inactive, the head becomes
			// B.
			ContextListItem prev = null, item = _knownContexts;
			for ( ; item != null ; item = item.Next)
				if (!activeContexts.ContainsKey(item.Context))
				{
					if (prev != null)
						prev.Next = item.Next;
					else
						_knownContexts = item.Next;
				} else prev = item;
		}


		// ***********************************************************
		// * ICommunicationManagementMasterServer implementation:
		// ***********************************************************
		#region ICommunicationManagementMasterServer implementation


		public void AddClient(string clientSequenceDomain, ICommunicationManagementClient client)
		{
			// Only checks the client's type; nothing is stored.
			DbC.Assert(this, client is IDeviceModelCommunicationClient, "client must be an IDeviceModelCommunicationClient");
		}


		public void RemoveClient(ICommunicationManagementClient client)
		{
			// Only checks the client's type; nothing is removed.
			DbC.Assert(this, client is IDeviceModelCommunicationClient, "client must be an IDeviceModelCommunicationClient");
		}

		#endregion


		/// <summary>
		/// Handles a received abort by running Sequence_AbortConnectionRequestInternal as a child
		/// sequence. The abort parameters are wrapped in DeviceModelCommAbortRequestParameters with
		/// false. The child's result becomes this sequence's result.
		/// </summary>
		private void Sequence_ReceivedConnectionAbortedNotification_Impl_84F6BB65(SequenceContext context, ConnectionHandle handle, AbortRequestParameters parameters)
		{
			// A negative position means the sequence was never started through ExecuteSequence.
			if (context.ExecutionPosition < 0)
				throw new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.ExecutionNotStartedException();
			context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
			switch (context.ExecutionPosition)
			{
				case 0 :
					{
						if (BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
							System.Diagnostics.Debugger.Break();
						LogTrace.Method.Enter(this, "Sequence_ReceivedConnectionAbortedNotification", context,handle,parameters);
						// The incoming parameters must not already be the wrapper type, because
						// they get wrapped just below.
						DbC.Require(this, !(parameters is DeviceModelCommAbortRequestParameters), "AbortRequestParameters must not be DeviceModelCommAbortRequestParameters");
						Sequence_AbortConnectionRequestInternal(context.NewChild(), handle, new DeviceModelCommAbortRequestParameters(false,parameters));
						context.Yield();
					}
					// If WaitForResponse returns true, the break leads to saving the arguments and
					// returning; execution resumes at case 1 later. Otherwise the response is
					// already there and execution falls straight through.
					if (context.WaitForResponse(1)) break;
					context.BreakAfterYield = true;
					goto case 1;
				case 1 :
					if (BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
						System.Diagnostics.Debugger.Break();
					// The child abort sequence's result is passed on unchanged.
					context.SetSequenceResult(context.ExecutionResult.Result);
					LogTrace.Method.TerminateNormally(this, "Sequence_ReceivedConnectionAbortedNotification");
					context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
					return;
				default:
					// Resuming a sequence that has already finished lands here.
					throw new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.ExecutionFinishedException();
			}
			// Arguments are stored back so the proxy can hand them to this method again on resume.
			context.SequenceParameters[0] = handle;
			context.SequenceParameters[1] = parameters;
		}
		/// <summary>
		/// Unpacks SequenceParameters in the order the entry method stored them and casts each to
		/// its declared type.
		/// </summary>
		[SequenceImplementationFound]
		private void Sequence_ReceivedConnectionAbortedNotification_Proxy_84F6BB65(SequenceContext context)
		{
			Object[] parameters = context.SequenceParameters;
			Sequence_ReceivedConnectionAbortedNotification_Impl_84F6BB65(context,(ConnectionHandle)parameters[0],(AbortRequestParameters)parameters[1]);
		}
		
		/// <summary>
		/// A null context starts a fresh sequence; a disposed one throws instead of being reused.
		/// </summary>
		public void Sequence_ReceivedConnectionAbortedNotification(SequenceContext context, ConnectionHandle handle, AbortRequestParameters parameters)
		{
			SequenceFunction seqFunc = new SequenceFunction(Sequence_ReceivedConnectionAbortedNotification_Proxy_84F6BB65);
			if (context == null)
				context = new SequenceContext();
			else
				if (context.IsDisposed())
				throw new ObjectDisposedException("SequenceContext","Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
			context.ContextInformation.SequenceFunction = seqFunc; 
			Object[] sequenceParameters = new Object[2];
			sequenceParameters[0] = handle;
			sequenceParameters[1] = parameters;
			BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.ExecuteSequence(context,sequenceParameters);
		}

		/// <summary>
		/// Opens the connection in three steps: the request to _commServer, then handling of its
		/// response, then building this sequence's result. The locals start as null and, once the
		/// position is above 0, are restored from the context's object stack.
		/// </summary>
		private void Sequence_OpenConnectionRequest_Impl_5912C636(SequenceContext context, BrinoLin.Services.Application.Communication.CommunicationManagementService.ICommunicationManagementClient client, System.Int32 clientRef, System.String name, BrinoLin.Services.Application.Communication.CommunicationManagementService.OpenRequestParameters parameters)
		{
			PrireLin.Services.Application.Communication.DeviceModelCommunicationService.DeviceModelCommunicationOpenRequestParameters connOpenRequestParams = null;
			BrinoLin.Services.Application.Communication.CommunicationManagementService.OpenRequestParameters commOpenRequestParams = null;
			BrinoLin.Services.Implementation.Clients.Application.Communication.CommunicationManagementService.CommunicationManagementClientData.OpenConnectionResponse response = null;
			BrinoLin.Services.Application.Communication.CommunicationManagementService.OpenResponseParameters responseParams = null;
			BrinoLin.Infrastructure.Exceptions.CoDIAException result = null;
			BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext subContext = null;
			if (context.ExecutionPosition < 0)
				throw new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.ExecutionNotStartedException();
			context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
			if (context.ExecutionPosition > 0)
			{
				// Popped in reverse of the push order at the end of the method; adding a local
				// means changing both places.
				subContext = context.PopObject() as BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext;
				result = context.PopObject() as BrinoLin.Infrastructure.Exceptions.CoDIAException;
				responseParams = context.PopObject() as BrinoLin.Services.Application.Communication.CommunicationManagementService.OpenResponseParameters;
				response = context.PopObject() as BrinoLin.Services.Implementation.Clients.Application.Communication.CommunicationManagementService.CommunicationManagementClientData.OpenConnectionResponse;
				commOpenRequestParams = context.PopObject() as BrinoLin.Services.Application.Communication.CommunicationManagementService.OpenRequestParameters;
				connOpenRequestParams = context.PopObject() as PrireLin.Services.Application.Communication.DeviceModelCommunicationService.DeviceModelCommunicationOpenRequestParameters;
			}
			switch (context.ExecutionPosition)
			{
				case 0 :
					{
						if (BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
							System.Diagnostics.Debugger.Break();
						LogTrace.Method.Enter(this, "Sequence_OpenConnectionRequest", context,client,clientRef,name,parameters);
						
						Log.Debug(this, "OpenConnection(" + clientRef + ", " + name + ", " + parameters + ")");
						
						DbC.Assert(this, (parameters is DeviceModelCommunicationOpenRequestParameters), "Supplied parameters are not DeviceModelCommunicationOpenRequestParameters");
						connOpenRequestParams = parameters as DeviceModelCommunicationOpenRequestParameters;

						// Only one connection may be open; a handle or open flag left from an
						// earlier open fails here.
						if (_connectionHandle != null || _connectionOpen)
							DbC.Fail(this, "A second open request came in before the first connection has been closed");
						
						commOpenRequestParams = ConvertOpenRequestParameters(connOpenRequestParams);
						// The server request carries this context's RequestIdentifier; its
						// response becomes ExecutionResult when case 1 runs.
						_commServer.OpenConnectionRequest(context.RequestIdentifier,clientRef,name,commOpenRequestParams);
						context.Yield();
					}
					if (context.WaitForResponse(1)) break;
					context.BreakAfterYield = true;
					goto case 1;
				case 1 :
					{
						if (BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
							System.Diagnostics.Debugger.Break();
						response = context.ExecutionResult.Result as BrinoLin.Services.Implementation.Clients.Application.Communication.CommunicationManagementService.CommunicationManagementClientData.OpenConnectionResponse;
						DbC.Assert(this, response != null, "invalid response type: " + context.ExecutionResult.GetType());

						responseParams = response.ResponseData;
						result = context.ExecutionResult.ResponseCode;
				
						// Connection state is recorded only on success. On failure
						// _connectionHandle keeps its old value, which the check in case 0 expects
						// to be null.
						if (result.IsSuccess())
						{
							Log.Debug(this, "OpenConnection succesful: connectionHandle: " + response.Handle + "; response: " + response.ResponseData);
							_connectionHandle = response.Handle;
							_connectionOpen = true;
							_lastOpenRequestParameters = connOpenRequestParams;
						}
						else
							Log.Debug(this, "OpenConnection failed: " + result);
						
						// Both success and failure are handed to the error UI sequence, which runs
						// as a child of this context.
						subContext = context.NewChild();
				
						_transactionErrorUI.Sequence_OpenResponseReceived(subContext,result,responseParams,commOpenRequestParams);
						// If the called method were not a processed sequence, the child would
						// still be NotStarted at this point.
						DbC.Assert(this, subContext.ExecutionState != SequenceContext.SequenceExecutionState.NotStarted, "Seems like CoRoutineCompiler did not process the assembly of _transactionErrorUI");
						context.Yield();
					}
					if (context.WaitForResponse(2)) break;
					context.BreakAfterYield = true;
					goto case 2;
				case 2 :
					if (BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
						System.Diagnostics.Debugger.Break();
					// The final response carries -1, the result code, the current
					// _connectionHandle and the converted response parameters.
					responseParams = ConvertOpenResponseParameters(commOpenRequestParams, result, _connectionHandle, responseParams);
					context.SetSequenceResult(new BrinoLin.Services.Implementation.Clients.Application.Communication.CommunicationManagementService.CommunicationManagementClientData.OpenConnectionResponse(-1, result, _connectionHandle, responseParams));
					LogTrace.Method.TerminateNormally(this, "Sequence_OpenConnectionRequest");
					context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
					return;
				default:
					throw new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.ExecutionFinishedException();
			}
			// Push order must mirror the pops at the top of the method so each local comes back
			// into the right variable.
			context.PushObject(connOpenRequestParams);
			context.PushObject(commOpenRequestParams);
			context.PushObject(response);
			context.PushObject(responseParams);
			context.PushObject(result);
			context.PushObject(subContext);
			context.SequenceParameters[0] = client;
			context.SequenceParameters[1] = clientRef;
			context.SequenceParameters[2] = name;
			context.SequenceParameters[3] = parameters;
		}
		[SequenceImplementationFound]
		private void Sequence_OpenConnectionRequest_Proxy_5912C636(SequenceContext context)
		{
			Object[] parameters = context.SequenceParameters;
			Sequence_OpenConnectionRequest_Impl_5912C636(context,(BrinoLin.Services.Application.Communication.CommunicationManagementService.ICommunicationManagementClient)parameters[0],(System.Int32)parameters[1],(System.String)parameters[2],(BrinoLin.Services.Application.Communication.CommunicationManagementService.OpenRequestParameters)parameters[3]);
		}
		
		public void Sequence_OpenConnectionRequest(SequenceContext context, BrinoLin.Services.Application.Communication.CommunicationManagementService.ICommunicationManagementClient client, System.Int32 clientRef, System.String name, BrinoLin.Services.Application.Communication.CommunicationManagementService.OpenRequestParameters parameters)
		{
			SequenceFunction seqFunc = new SequenceFunction(Sequence_OpenConnectionRequest_Proxy_5912C636);
			if (context == null)
				context = new SequenceContext();
			else
				if (context.IsDisposed())
				throw new ObjectDisposedException("SequenceContext","Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
			context.ContextInformation.SequenceFunction = seqFunc; 
			Object[] sequenceParameters = new Object[4];
			sequenceParameters[0] = client;
			sequenceParameters[1] = clientRef;
			sequenceParameters[2] = name;
			sequenceParameters[3] = parameters;
			BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.ExecuteSequence(context,sequenceParameters);
		}

		
	}
}

/*
 * Handles the read and monitor side of DMCommMasterServer. Requests to read or monitor device
 * parameters become transaction entries queued through AddTransaction. A cyclic monitor joins the
 * existing monitor entry for its parameter name and context, or gets a new entry built on the read
 * transaction with the fewest parameters. One-shot monitors and plain reads are grouped by
 * GetReadTransactions, so one read transaction serves several requested parameters that share a
 * context object. Removal detaches a client and drops an entry once no clients remain. All of it
 * depends on the loaded _dmcommCfg and shares the three entry lists _transactions,
 * _transactionsLowPrio and _transactionsPending; a coroutine sequence at the end sends a
 * close-connection request and checks its response.
 */
namespace PrireLin.Frameworks.Communication.DeviceModelCommunicationService.ServerImplementation
{
	using System;
	using System.Xml.Serialization;
	using System.Collections;
	using System.Collections.Generic;
	using System.Configuration;

	using BrinoLin.Infrastructure.AsynchronousExecution;
	using BrinoLin.Infrastructure.AsynchronousExecution.Implementation;
	using BrinoLin.Infrastructure.DesignByContract;
	using BrinoLin.Infrastructure.Logging;
	using BrinoLin.Services.Application.Communication;
	using BrinoLin.Services.Application.Communication.CommunicationManagementService;
	using BrinoLin.Services.Application.Communication.TransactionManagementService;

	using PrireLin.Services.Implementation.Application.Communication.TransactionManagementService;
	using BrinoLin.Services.Implementation.Clients.Application.Communication.TransactionManagementService;
	using PrireLin.Services.Implementation.Application.Communication.CommunicationManagementService;
	using BrinoLin.Services.Implementation.Clients.Application.Communication.CommunicationManagementService;

	using PrireLin.Services.Application.Communication.DeviceModelCommunicationService;
	using PrireLin.Services.Implementation.Application.Communication.DeviceModelCommunicationService;

	using PrireLin.Frameworks.Communication.DeviceModelCommunicationService.Transactions;
	using PrireLin.Frameworks.Communication.DeviceModelCommunicationService.RequestDescriptions;

	public abstract partial class DMCommMasterServer :
		IDeviceModelCommunicationMultiClientServer,

		ITransactionManagementMasterServer, // Requirement for TransactionManagementMasterClient
		ICommunicationManagementMasterServer,
		IDeviceParameterMonitoringMultiClientServer,
		IFilteringClientProxy,
		IDisposable,
		IInstanceInfo
	{
		#region GetTransaction
		/// <summary>
		/// Compares by reference identity, not Equals, so a dictionary with the same contents as an
		/// entry in the list still counts as absent; an empty list gives false.
		/// </summary>
		private static bool FindContext(List<IDictionary> contexts, IDictionary context) // Runtime Elimination
		{
			for (int i = 0; i < contexts.Count; i++)
				if (System.Object.ReferenceEquals(contexts[i], context))
					return true;

			return false;
		}

		/// <summary>
		/// Collects the context of every entry in the normal, low-priority and pending lists. The
		/// indexer overwrites an existing key, so a context used by several entries, or already in
		/// the caller's dictionary, is stored once and nothing throws.
		/// </summary>
		private void GetActiveContexts(ref Dictionary<IDictionary, IDictionary> activeContexts) // Runtime Elimination, Generic Algorithm
		{
			// Iterate over Transactions
			foreach (TransactionEntry transaction in _transactions)
				activeContexts[transaction.TransactionContext] = transaction.TransactionContext;

			// Iterate over low prio Transactions
			foreach (TransactionEntry transaction in _transactionsLowPrio)
				activeContexts[transaction.TransactionContext] = transaction.TransactionContext;

			// Iterate over pending request Transactions
			foreach (TransactionEntry transaction in _transactionsPending)
				activeContexts[transaction.TransactionContext] = transaction.TransactionContext;
		}

		/// <summary>
		/// Returns the candidate read transactions that the configuration lists for the parameter
		/// in the given area, as the configuration's own array. An unknown parameter is reported
		/// through DbC.Fail and gives null.
		/// </summary>
		private Transaction[] FindReadTransactions(string parameterName, string area) // Runtime Elimination
		{
			LogTrace.Method.Enter(this, "FindReadTransactions", parameterName, area);

			// _dmcommCfg must be loaded before any lookup; every caller in this file reaches it
			// through here.
			DbC.Assert(this, _dmcommCfg != null, "DMCommMasterServer is not initialized");

			DeviceParameter deviceParameter = _dmcommCfg.FindDeviceParameter(parameterName, area);

			if (deviceParameter == null)
			{
				DbC.Fail(this, "DeviceParameter not found: " + area + ":" + parameterName);
				return null;
			}

			if (deviceParameter.readTransactions == null)
				DbC.Fail(this, "No read transactions found for parameter " + area + ":" + parameterName);

			Transaction[] transactions = deviceParameter.readTransactions;

			LogTrace.Method.TerminateNormally(this, "FindReadTransactions", transactions);
			return transactions;
		}

		/// <summary>
		/// Mirrors FindReadTransactions, but returns the parameter's configured writeTransactions.
		/// </summary>
		private Transaction[] FindWriteTransactions(string parameterName, string area)
		{
			LogTrace.Method.Enter(this, "FindWriteTransactions", parameterName, area);

			DbC.Assert(this, _dmcommCfg != null, "DMCommMasterServer is not initialized");

			DeviceParameter deviceParameter = _dmcommCfg.FindDeviceParameter(parameterName, area);

			if (deviceParameter == null)
			{
				DbC.Fail(this, "DeviceParameter not found: " + area + ":" + parameterName);
				return null;
			}

			if (deviceParameter.writeTransactions == null)
				DbC.Fail(this, "No write transactions found for parameter " + area + ":" + parameterName);

			Transaction[] transactions = deviceParameter.writeTransactions;

			LogTrace.Method.TerminateNormally(this, "FindWriteTransactions", transactions);
			return transactions;
		}

		/// <summary>
		/// Picks the candidate with the fewest Parameters. Because the test is a strict less-than,
		/// ties keep the earlier one: lengths 5, 2, 2 select index 1. An empty array gives null.
		/// This base version ignores parameterName and context; it is virtual, so a derived server
		/// can choose by other rules.
		/// </summary>
		protected virtual Transaction FindSmallestReadTransaction(Transaction[] possibleTransactions, string parameterName, IDictionary context)
		{
			LogTrace.Method.Enter(this, "FindSmallestReadTransaction", possibleTransactions, parameterName, context);

			Transaction transaction = null;
			for (int i = 0; i < possibleTransactions.Length; i++)
			{
				Transaction tmpTransaction = possibleTransactions[i];

				if (transaction == null || tmpTransaction.Parameters.Length < transaction.Parameters.Length)
					transaction = tmpTransaction;
			}

			LogTrace.Method.TerminateNormally(this, "FindSmallestReadTransaction", transaction);
			return transaction;
		}
		#endregion

		#region Monitor
		#region AddMonitoredParameter
		/// <summary>
		/// Has three outcomes. The parameter is parked in the pending requests, or joined to an
		/// existing cyclic monitor entry; both return false. Otherwise a new entry is created and
		/// queued, which returns true. The return value therefore means a new transaction was
		/// added. The context must have the Cyclic refresh type.
		/// </summary>
		private bool AddMonitorCyclicParameter(IDeviceParameterMonitoringClient client, ConnectionHandle handle, DeviceParameterDescription d)
		{
			LogTrace.Method.Enter(this, "AddMonitoredParameter", client, d);

			DbC.Assert(this, ContextRefreshType(d.Context) == CommunicationContext.RefreshType.Cyclic, "AddMonitoredParameter must not be called for oneshot");

			// Lagerung des Parameters in pendingRequest 
			// soll inkl. Op-Wechsel vom Oneshot in Monitor_Cyclic beschleunigen 
			if (AddMonitoredParameterToPending(client, handle, d, false)) // Runtime Elimination
			{
				LogTrace.Method.TerminateNormally(this, "AddMonitoredParameter: added to pending", false);
				return false;
			}

			// An entry is shared per parameter name and context, so every client monitoring the
			// same parameter in the same context is served by one transaction.
			TransactionEntry transactionEntry = FindMonitorTransactionEntry(d.DeviceParameterName, d.Context);
			if (transactionEntry != null)
			{
				// An existing transaction was found
				DbC.Assert(this, transactionEntry is MonitorCyclicTransactionEntry, "TransactionEntry type mismatch!");
				MonitorTransactionEntry monitorTransaction = transactionEntry as MonitorTransactionEntry;
				monitorTransaction.AddParameterClient(d.DeviceParameterName, client, handle, d.ClientId);

				LogTrace.Method.TerminateNormally(this, "AddMonitoredParameter: added to existing", false);
				return false;
			}
			else
			{
				string area = ContextArea(d.Context);
				// The area comes from the context, so the same parameter name can resolve to
				// different configured transactions in different areas.
				Transaction[] possibleTransactions = FindReadTransactions(d.DeviceParameterName, area); // Runtime Elimination

				Transaction transaction = FindSmallestReadTransaction(possibleTransactions, d.DeviceParameterName, d.Context);
				DbC.Assert(this, transaction != null, "no transaction found!");

				// The client is registered before the entry is queued, so the entry never sits in
				// a list without a client.
				MonitorCyclicTransactionEntry monitorCyclicTransaction = new MonitorCyclicTransactionEntry(this, transaction, d.Context, _cyclicExecutionDiff);
				monitorCyclicTransaction.AddParameterClient(d.DeviceParameterName, client, handle, d.ClientId);
				AddTransaction(monitorCyclicTransaction);

				LogTrace.Method.TerminateNormally(this, "AddMonitoredParameter: added new transaction", true);
				return true;
			}
		}
		#endregion

		#region RemoveMonitoredParameter
		/// <summary>
		/// Removes the client first from the pending requests, then from the monitor entry for the
		/// parameter name and context. The entry is removed from the server when its client count
		/// reaches zero. For one-shot contexts a missing client or entry is accepted, because a
		/// one-shot entry may already be gone. For cyclic contexts, finding the parameter nowhere
		/// is reported through DbC.Fail with a dump of the active transactions.
		/// </summary>
		private void RemoveMonitoredParameter(IDeviceParameterMonitoringClient client, DeviceParameterDescription d)
		{
			LogTrace.Method.Enter(this, "RemoveMonitoredParameter", client, d);

			bool traceIsEnabled = Log.IsEnabledFor.Trace(this);

			#region Runtime Elimination
			bool isOneshot = ContextRefreshType(d.Context) == CommunicationContext.RefreshType.OneShot;
			#endregion

			// RePAROP oder so, nur in pendingRequest gespeichert
			bool monitorPending = RemovePendingRequestMonitoredParameter(client, d, isOneshot);
			if (monitorPending)
			{
				if (traceIsEnabled)
					LogTrace.Trace(this, "RemoveMonitoredParameter: removed from pendingRequest");
			}

			// Runs even when the pending removal succeeded, since a parameter can be held in both
			// places.
			MonitorTransactionEntry monitorCyclicTransaction = FindMonitorTransactionEntry(d.DeviceParameterName, d.Context);
			if (monitorCyclicTransaction != null)
			{
				bool monitorTransaction = monitorCyclicTransaction.RemoveParameterClient(d.DeviceParameterName, client, d.ClientId);
				#region Runtime Elimination
				// A one-shot entry may already have dropped the client, so only a cyclic miss
				// counts as an error.
				if (!monitorTransaction && !isOneshot)
					DbC.Fail(this, "Cyclic parameter has no client: " + d.DeviceParameterName + "; active transactions: " + ActiveTransactionsToString());
				#endregion

				// Checked after every removal, so the last client leaving stops the transaction.
				if (monitorCyclicTransaction.GetClientCount() == 0)
					RemoveTransaction(monitorCyclicTransaction);

				#region Runtime Elimination
				if (traceIsEnabled)
					LogTrace.Trace(this, "RemoveMonitoredParameter: removed from pendingRequest");
				#endregion
			}
			#region Runtime Elimination
			else if (!(isOneshot || monitorPending))
			{
				string error = ActiveTransactionsToString();
				Log.Info(this, error);
				DbC.Fail(this, "RemoveMonitoredParameter: Should not come here: Parameter \"" + d.DeviceParameterName + "\" not found, can't remove it!\nActive transactions:\n" + error);
			}
			#endregion

			LogTrace.Method.TerminateNormally(this, "RemoveMonitoredParameter");
		}
		#endregion

		#region --> AddMonitoredParameters ... EnableMonitoredParameters
		/// <summary>
		/// Splits the request by refresh type. Each cyclic parameter is handled at once, one at a
		/// time. One-shot parameters are collected and passed as one batch, with optimizable true,
		/// so they can share read transactions, and the same array is then reported to
		/// OneshotMonitoredParametersAdded. Example: [A cyclic, B one-shot, C one-shot] sends A
		/// through AddMonitorCyclicParameter and B and C together. Returns true if any step queued
		/// a new transaction.
		/// </summary>
		private bool AddMonitoredParameters(IDeviceParameterMonitoringClient client, ConnectionHandle handle, DeviceParameterDescription[] deviceParameters)
		{
			LogTrace.Method.Enter(this, "AddMonitoredParameters", client, deviceParameters);

			bool newTransactionAdded = false;
			List<DeviceParameterDescription> monitorTransactionEntries = new List<DeviceParameterDescription>();
			for (int i = 0; i < deviceParameters.Length; i++)
			{
				DeviceParameterDescription d = deviceParameters[i];

				#region Runtime Elimination
				// The flag is read on each pass, so a log level change between parameters takes
				// effect at once.
				bool traceIsEnabled = Log.IsEnabledFor.Info(this);
				if (traceIsEnabled)
					Log.Info(this, "AddMonitoredParameters[" + i + "]: " + d.DeviceParameterName + "[" + d.Context + "]");
				#endregion

				if (ContextRefreshType(d.Context) == CommunicationContext.RefreshType.OneShot)
					monitorTransactionEntries.Add(d);
				else
					if (AddMonitorCyclicParameter(client, handle, d))
						newTransactionAdded = true;
			}

			// With no one-shot parameters, neither the batch call nor the notification happens.
			if (monitorTransactionEntries.Count > 0)
			{
				DeviceParameterDescription[] optimizableParameters = monitorTransactionEntries.ToArray();
				if (AddMonitorOneshotParameters(client, handle, optimizableParameters, true))
					newTransactionAdded = true;

				OneshotMonitoredParametersAdded(optimizableParameters);
			}

			LogTrace.Method.TerminateNormally(this, "AddMonitoredParameters", newTransactionAdded);
			return newTransactionAdded;
		}

		/// <summary>
		/// Removes each parameter on its own. One-shot parameters are also reported to
		/// OneshotMonitoredParameterRemoved after their removal.
		/// </summary>
		private void RemoveMonitoredParameters(IDeviceParameterMonitoringClient client, IEnumerable<DeviceParameterDescription> deviceParameters)
		{
			LogTrace.Method.Enter(this, "RemoveMonitoredParameters", client, deviceParameters);

			int i = 0;
			foreach (DeviceParameterDescription d in deviceParameters)
			{
				#region Runtime Elimination
				bool traceIsEnabled = Log.IsEnabledFor.Info(this);
				if (traceIsEnabled)
					Log.Info(this, "RemoveMonitoredParameters[" + i++ + "]: " + d.DeviceParameterName + "[" + d.Context + "]");
				#endregion

				RemoveMonitoredParameter(client, d);

				if (ContextRefreshType(d.Context) == CommunicationContext.RefreshType.OneShot)
					OneshotMonitoredParameterRemoved(d);
			}

			LogTrace.Method.TerminateNormally(this, "RemoveMonitoredParameters");
		}
		#endregion
		#endregion

		#region Debug ActiveTransactionsToString
		#region ActiveTransactionsToString, GetActiveTransactions, GetActiveTransactionsLow, GetActiveTransactionsPending
		/// <summary>
		/// Builds diagnostic text for the failure messages above: the normal entries first, then
		/// the low-priority and pending entries under their own headings, one per line.
		/// </summary>
		protected virtual string ActiveTransactionsToString()
		{
			string s = string.Empty;
			TransactionEntry[] transactions = GetActiveTransactions();
			foreach (TransactionEntry transaction in transactions)
				s += transaction + "\n";

			transactions = GetActiveTransactionsLow();
			s += "Low Prio:\n";
			foreach (TransactionEntry transaction in transactions)
				s += transaction + ")\n";

			transactions = GetActiveTransactionsPending();
			s += "Pending:\n";
			foreach (TransactionEntry transaction in transactions)
				s += transaction + ")\n";

			return s;
		}

		private TransactionEntry[] GetActiveTransactions()
		{
			return _transactions.ToArray();
		}

		private TransactionEntry[] GetActiveTransactionsLow()
		{
			return _transactionsLowPrio.ToArray();
		}

		private TransactionEntry[] GetActiveTransactionsPending()
		{
			return _transactionsPending.ToArray();
		}
		#endregion
		#endregion

		#region Oneshot

		/// <summary>
		/// Groups parameters greedily into read transactions. It takes the first remaining
		/// parameter and asks FindBiggestReadTransaction for a candidate, given what is still left.
		/// Every remaining parameter whose name is among that transaction's parameters and whose
		/// context is the same object then joins the group, and the loop repeats until nothing
		/// remains. The outputs are parallel: transactions[k] reads parameters[k], and
		/// parameters[k][0] is the leading parameter. Example: A, B, C in one context, where T
		/// covers A and C, give the group [A, C] with T, then [B] with its own transaction.
		/// </summary>
		private void GetReadTransactions(DeviceParameterDescription[] deviceParameters, out Transaction[] transactions, out DeviceParameterDescription[][] parameters)
		{
			LogTrace.Method.Enter(this, "GetReadTransactions", deviceParameters);
			LogTrace.Method.Invoke(this);

			List<Transaction> usedTransactions = new List<Transaction>();
			List<DeviceParameterDescription[]> sortedParameters = new List<DeviceParameterDescription[]>();
			List<DeviceParameterDescription> remainingParameters = new List<DeviceParameterDescription>(deviceParameters);

			while (remainingParameters.Count > 0)
			{
				DeviceParameterDescription d = remainingParameters[0];
				// The leading parameter is removed before the search, so the candidate choice and
				// the matching loop only see the other parameters.
				remainingParameters.Remove(d);
				string area = ContextArea(d.Context);

				Transaction[] possibleTransactions = FindReadTransactions(d.DeviceParameterName, area); // Runtime elimination
				Transaction transaction = FindBiggestReadTransaction(possibleTransactions, d, remainingParameters);
				DbC.Assert(this, transaction != null, "no transaction found!");
				List<DeviceParameterDescription> par = new List<DeviceParameterDescription>();
				par.Add(d);

				// Walks backward so that removing a match does not shift entries that are still
				// unvisited.
				for (int i = remainingParameters.Count - 1; i >= 0; i--)
				{
					DeviceParameterDescription other = remainingParameters[i];

					for (int j = 0; j < transaction.Parameters.Length; j++)
					{
						DeviceParameter p = transaction.Parameters[j].deviceParameter;

						// The context check is by reference, so parameters whose contexts merely
						// have equal contents end up in separate groups and transactions.
						if (p.name == other.DeviceParameterName && ReferenceEquals(d.Context, other.Context))
						{
							par.Add(other);
							remainingParameters.Remove(other);
							// Stops at the first matching slot, so a parameter joins a group at
							// most once.
							break;
						}
					}
				}

				usedTransactions.Add(transaction);
				sortedParameters.Add(par.ToArray());
			}

			transactions = usedTransactions.ToArray();
			parameters = sortedParameters.ToArray();

			#region Runtime Elimination --> DbC.Assert
			// Self-check on the grouping: every group of more than one has a single context, and
			// together the groups hold exactly as many parameters as were requested.
			int countParameters = 0;
			foreach (DeviceParameterDescription[] parv in parameters)
				if (parv.Length > 1)
				{
					// Check context:
					IDictionary context = parv[0].Context;
					foreach (DeviceParameterDescription parameter in parv)
					{
						countParameters++;

						DbC.Assert(this, ReferenceEquals(context, parameter.Context), "not the same context");
					}
				}
				else
					countParameters += parv.Length;

			DbC.Assert(this, countParameters == deviceParameters.Length, "not all parameters were found!?!");
			#endregion Runtime Elimination

			LogTrace.Method.TerminateNormally(this, "GetReadTransactions", transactions);
		}

		#region --> AddMonitorOneshotParameters ... EnableMonitoredParameters
		/// <summary>
		/// When optimizable is set, each parameter is first tried for parking in the pending
		/// requests, then for joining an existing optimizable one-shot entry with the same name and
		/// context. The leftovers are grouped through GetReadTransactions, and each group becomes a
		/// new one-shot entry that carries the client, the group and the optimizable flag. Returns
		/// false when everything found a home, true when new entries were queued. With optimizable
		/// false, no reuse is tried.
		/// </summary>
		private bool AddMonitorOneshotParameters(IDeviceParameterMonitoringClient client, ConnectionHandle handle, IEnumerable<DeviceParameterDescription> deviceParameters, bool optimizable)
		{
			LogTrace.Method.Enter(this, "AddOneshotMonitorParameters", client, deviceParameters, optimizable);

			List<DeviceParameterDescription> remainingParameters = new List<DeviceParameterDescription>(deviceParameters);

			#region Optimizable Parameters
			if (optimizable)
			{
				// Backward iteration keeps RemoveAt from skipping the element that follows a
				// removed one.
				for (int i = remainingParameters.Count - 1; i >= 0; i--)
				{
					DeviceParameterDescription d = remainingParameters[i];

					// Lagerung des Parameters in pendingParameters -> Install Quality soll somit richtig angezeigt werden
					if (AddMonitoredParameterToPending(client, handle, d, true))
					{
						// Parameter out of RemainingParameters
						remainingParameters.RemoveAt(i);
						continue;
					}

					// Ist der Transaction Entry mit den Eigenschaften eines vorherigen Aufrufes erstellt ?
					TransactionEntry transactionEntry = FindMonitorTransactionEntry(d.DeviceParameterName, d.Context);

					// Entries created with optimizable false are never joined later, even if name
					// and context match.
					if (transactionEntry != null && transactionEntry.Optimizable)
					{
						DbC.Assert(this, transactionEntry is MonitorOneshotTransactionEntry, "TransactionEntry type mismatch!");

						// An existing transaction was found
						MonitorTransactionEntry monitorOneshotTransaction = transactionEntry as MonitorTransactionEntry;
						monitorOneshotTransaction.AddParameterClient(d.DeviceParameterName, client, handle, d.ClientId);
						remainingParameters.RemoveAt(i);
					}
				}

				if (remainingParameters.Count == 0)
				{
					LogTrace.Method.Enter(this, "AddOneshotMonitorParameters: added to existing", false);
					return false;
				}
			}
			#endregion

			DeviceParameterDescription[] parameters = remainingParameters.ToArray();
			Transaction[] readTransaction;
			DeviceParameterDescription[][] readParameters;
			GetReadTransactions(parameters, out readTransaction, out readParameters);

			DbC.Assert(this, readTransaction.Length == readParameters.Length, "both lengths must be the same!");
			for (int i = 0; i < readTransaction.Length; i++)
			{
				// The group's first context stands for the whole group, which holds because
				// grouping only combines parameters with the same context object.
				MonitorOneshotTransactionEntry monitorOneshotTransaction = new MonitorOneshotTransactionEntry(this, readTransaction[i], readParameters[i][0].Context, client, handle, readParameters[i], optimizable);

				AddTransaction(monitorOneshotTransaction);
			}

			LogTrace.Method.Enter(this, "AddOneshotMonitorParameters: added new transactions", true);
			return true;
		}
		#endregion
		#endregion

		#region --> AddReadParameters
		#region GetReadTransactions
		/// <summary>
		/// The plain-read overload. It builds one ReadTransactionEntry per group, all bound to the
		/// same request description, and calls requestDescription.AddTransaction once for each
		/// entry created. The entries are returned, not queued.
		/// </summary>
		private TransactionEntry[] GetReadTransactions(DeviceParameterDescription[] deviceParameters, ReadParameterRequestDescription requestDescription)
		{
			LogTrace.Method.Enter(this, "GetReadTransactions", deviceParameters, requestDescription);
			// An empty request is rejected here, before any grouping.
			DbC.Assert(this, deviceParameters.Length != 0, "No parameters given");

			Transaction[] readTransaction;
			DeviceParameterDescription[][] readParameters;
			GetReadTransactions(deviceParameters, out readTransaction, out readParameters);

			DbC.Assert(this, readTransaction.Length == readParameters.Length, "both lengths must be the same!");
			TransactionEntry[] transactions = new TransactionEntry[readTransaction.Length];
			for (int i = 0; i < readTransaction.Length; i++)
			{
				ReadTransactionEntry readTransactionEntry = new ReadTransactionEntry(readTransaction[i], readParameters[i][0].Context, readParameters[i], requestDescription);
				requestDescription.AddTransaction();
				transactions[i] = readTransactionEntry;
			}

			LogTrace.Method.TerminateNormally(this, "GetReadTransactions", transactions);
			return transactions;
		}
		#endregion

		/// <summary>
		/// Queues every entry built for the read request. The cast holds because the overload above
		/// creates only ReadTransactionEntry objects.
		/// </summary>
		private void AddReadParameters(DeviceParameterDescription[] deviceParameters, ReadParameterRequestDescription requestDescription)
		{
			LogTrace.Method.Enter(this, "AddReadParameters", deviceParameters, requestDescription);

			TransactionEntry[] transactions = GetReadTransactions(deviceParameters, requestDescription);
			foreach (TransactionEntry transactionEntry in transactions)
			{
				ReadTransactionEntry readTransactionEntry = (ReadTransactionEntry)transactionEntry;
				AddTransaction(readTransactionEntry);
			}

			LogTrace.Method.TerminateNormally(this, "AddReadParameters");
		}
		#endregion

		#region SequenceFunctions implementing Requests

		
		#region void SequenceFunction_CloseParentOnConversionError(SequenceContext context)
		/// <summary>
		/// Starts the close sequence. A null context is replaced with a fresh one; a disposed one
		/// is rejected. The proxy is stored as the sequence function, and CoRoutine.ExecuteSequence
		/// runs it with an empty parameter array.
		/// </summary>
		private void Sequence_CloseParentOnConversionError(SequenceContext context)
		{
			SequenceFunction s = Sequence_CloseParentOnConversionError_Proxy_DA8FA30C;
			if (context == null) context = new SequenceContext();
			if (context.IsDisposed()) throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");

			context.ContextInformation.SequenceFunction = s;
			object[] p = new object[] {  };
			CoRoutine.ExecuteSequence(context, p);
		}

		/// <summary>
		/// Bridges the coroutine runtime to the implementation, which receives only the context.
		/// </summary>
		[SequenceImplementationFound]
		private void Sequence_CloseParentOnConversionError_Proxy_DA8FA30C(SequenceContext context)
		{
#pragma warning disable 219
			object[] p = context.SequenceParameters;
#pragma warning restore 219
			
			Sequence_CloseParentOnConversionError_Impl_DA8FA30C(context);
		}

		/// <summary>
		/// Re-entered by the coroutine runtime, with ExecutionPosition saying where to resume.
		/// Below 0 means the sequence was not started, and above 1 means it is finished. Any other
		/// value except 1 runs the first step, which sends the close request. At 1 the send is
		/// skipped and only the response is checked.
		/// </summary>
		private void Sequence_CloseParentOnConversionError_Impl_DA8FA30C(SequenceContext context)
		{
			if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();
			context.ExecutionState = SequenceContext.SequenceExecutionState.Running;

			if (context.ExecutionPosition != 1)
			{
				if (context.ExecutionPosition > 1) throw new ExecutionFinishedException();

				if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
				DbC.RequireMemberNotNull(this, _commServer);

				((ICommunicationManagementServer)(_commServer)).CloseConnectionRequest(context.RequestIdentifier, _connectionHandle, CreateCloseRequestParametersFromOpenRequestParameters(_lastOpenRequestParameters));

				// After yielding, if WaitForResponse(1) returns true the method returns and is
				// later resumed at position 1. Otherwise it sets BreakAfterYield and goes straight
				// on to the response check.
				context.Yield(); if (context.WaitForResponse(1)) return; else context.BreakAfterYield = true;
			}

			if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();

			// The response must be a CloseConnectionResponse before the sequence is marked
			// Finished.
			DbC.AssertResponseType(this, context, typeof(CommunicationManagementClientData.CloseConnectionResponse));

			context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
		}

		#endregion
		#endregion
	}
}

/*
 * Keeps the master server's monitor-transaction lists consistent as clients subscribe and
 * unsubscribe. Monitoring clients are attached to or detached from queued requests in
 * _transactionRequestsPending and _transactionsPending. Entries are routed into or out of
 * _transactions, _transactionsLowPrio and _transactionsPending, with the _lowPrioEnqueued counter
 * kept in step. After such changes, CompactMonitorTransactions regroups each context's parameters
 * that have clients into the candidate transactions from GetReadTransactions. It moves clients
 * into those entries and drops old entries left without active parameters. A DEBUG-only check then
 * verifies that no listed entry except close markers lacks clients.
 */
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Logging;
using BrinoLin.Services.Application.Communication;
using PrireLin.Frameworks.Communication.DeviceModelCommunicationService.Transactions;
using PrireLin.Services.Application.Communication;
using PrireLin.Services.Application.Communication.DeviceModelCommunicationService;
using PrireLin.Services.Application.Communication.TransactionManagementService;
using PrireLin.Services.Implementation.Application.Communication.CommunicationManagementService;
using PrireLin.Services.Implementation.Application.Communication.DeviceModelCommunicationService;
using PrireLin.Services.Implementation.Application.Communication.TransactionManagementService;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Resources;
using System.Text;

namespace PrireLin.Frameworks.Communication.DeviceModelCommunicationService.ServerImplementation
{
    public abstract partial class DMCommMasterServer :
		IDeviceModelCommunicationMultiClientServer,
		IDeviceParameterMonitoringMultiClientServer,
		ITransactionManagementMasterServer,
		ICommunicationManagementMasterServer,
		IFilteringClientProxy,
		IDisposable,
		IInstanceInfo
    {
        /// <summary>
        /// Attempt to add this device parameter monitoring request to a cyclic transaction in _transactionRequestsPending.
        /// </summary>
        private bool AddMonitoredParameterToPending(
			IDeviceParameterMonitoringClient client,
			ConnectionHandle handle,
			DeviceParameterDescription d,
			bool isOneShotOptimizable
		)
        {
            LogTrace.Method.Enter(this, "AddMonitoredParameterToPending", client, d, isOneShotOptimizable);

			// Records whether the client was attached to a request in _transactionRequestsPending;
			// it only feeds the consistency check below and never the return value.
			bool deviceParameterFound = false;

			// parameter already enqueued by another monitoring client?
			// -> just add the client and return
			for (int i=0;i<_transactionRequestsPending.Count;i++)
			{
				DeviceTransactionBase tb = _transactionRequestsPending[i];
				DbC.Assert(this, tb != null, "AddMonitoredParameterToPending: DeviceTransactionBase is null");

				TransactionEntry te = tb.CommRequest;
				DbC.Assert(this, te != null, "AddMonitoredParameterToPending: TransactionEntry is null");

                // this transaction is ready to execute?
				if (te.ReadType == TransactionEntry.TransactionReadType.Monitor && te.Optimizable)
				{
					// The cast relies on Monitor-read entries being MonitorTransactionEntry
					// instances; a different type here throws InvalidCastException.
					MonitorTransactionEntry mte = (MonitorTransactionEntry)te;

                    // The loop does not stop at the first hit, so every parameter slot of this
                    // transaction that matches name and context receives the client.
                    foreach (Parameter p in te.Transaction.Parameters)
                    {
                        DbC.Assert(this, p != null, "AddMonitoredParameterToPending: Parameter is null");

                        // Context is an IDictionary, so == compares references: only requests
                        // holding the very same context object match, not ones with equal
                        // contents.
                        if (p.name == d.DeviceParameterName && te.TransactionContext == d.Context)
                        {
                            // One-shot requests may only join one-shot entries and cyclic requests
                            // only cyclic entries; a mismatch fails the assertion.
                            if (isOneShotOptimizable)
                                DbC.Assert(this, mte is MonitorOneshotTransactionEntry, "TransactionEntry type mismatch!");
                            else
                                DbC.Assert(this, mte is MonitorCyclicTransactionEntry, "TransactionEntry type mismatch!");

                            if (Log.IsEnabledFor.Trace(this))
                                LogTrace.Trace(this, "Adding client to PendingRequest: "+d+"; "+client);
                            // The client is registered together with its handle and ClientId, so
                            // one client can hold several registrations for the same parameter
                            // under different ids.
                            mte.AddParameterClient(d.DeviceParameterName, client, handle, d.ClientId);
							deviceParameterFound = true;
                        }
                    }
				}
			}

			// is it enqueued for a future transaction?
			// -> just add the client and return
            MonitorTransactionEntry found = _transactionsPending.FindMonitorTransactionEntry(d.DeviceParameterName, d.Context);
            // A matching entry that is not optimizable is treated as no match, so the method
            // reports false for it.
            if (found != null && !found.Optimizable)
            {
                found = null;
            }

            if (found != null)
            {
                if (isOneShotOptimizable)
                    DbC.Assert(this, found is MonitorOneshotTransactionEntry, "TransactionEntry type mismatch!");
                else
                    DbC.Assert(this, found is MonitorCyclicTransactionEntry, "TransactionEntry type mismatch!");

                if (Log.IsEnabledFor.Trace(this))
                    LogTrace.Trace(this, "Adding client to pending: "+d+"; "+client);
                // The client is attached to the pending entry as well, on top of any request
                // attached above.
                found.AddParameterClient(d.DeviceParameterName, client, handle, d.ClientId);

                // An optimizable pending entry is expected to have a matching request in
                // _transactionRequestsPending; if the loop above attached nothing, the
                // inconsistency is reported with the active transactions.
                if (!deviceParameterFound)
                    DbC.Fail(this, "pending but no ModbusPending?; active transactions: "+ActiveTransactionsToString());
            }

            LogTrace.Method.TerminateNormally(this, "AddMonitoredParameterToPending", found != null);
            // True only when the _transactionsPending entry was found; a match only among the
            // queued requests still yields false.
            return found != null;
        }

		/// <summary>
		/// Remove the client from the corresponding list of each matching pending parameter request.
		/// </summary>
		/// <returns>true, if a request was found.</returns>
        private bool RemovePendingRequestMonitoredParameter(
            IDeviceParameterMonitoringClient client,
			DeviceParameterDescription d,
			bool oneshot)
        {
            LogTrace.Method.Enter(this, "RemovePendingRequestMonitoredParameter", client, d, oneshot);

			// Set when any request in the list matches, even if the client could not be removed
			// from it.
			bool found = false;

			// matching request on ModbusRequestPending...
			for (int i=0;i<_transactionRequestsPending.Count;i++)
			{
				// Reset on each request so that a match on an earlier request is not acted on
				// again.
				TransactionEntry te = null;

                DeviceTransactionBase dtb = _transactionRequestsPending[i];
                DbC.Assert(this, dtb != null, "RemovePendingMonitoredParameter: DeviceTransactionBase is null");

                TransactionEntry pendingTe = dtb.CommRequest;
                DbC.Assert(this, pendingTe != null, "RemovePendingMonitoredParameter: TransactionEntry is null");

                // Unlike the add path, this matches any Monitor request regardless of Optimizable;
                // the break keeps it to one removal per request even if the name appears more than
                // once.
                foreach (Parameter p in pendingTe.Transaction.Parameters)
                {
                    DbC.Assert(this, p != null, "RemovePendingMonitoredParameter: Parameter is null");

                    if (p.name == d.DeviceParameterName && pendingTe.TransactionContext == d.Context &&
						pendingTe.ReadType == TransactionEntry.TransactionReadType.Monitor)
					{
						te = pendingTe;
						break;
					}
				}

				if (te != null)
				{
					// Reports a matching Monitor request whose entry is not a
					// MonitorTransactionEntry, then still calls RemoveParameterClient on the base
					// type.
					if (!(te is MonitorTransactionEntry))
                        DbC.Fail(this, "While removing pendingParameter \""+d+"\": te is no MonitorTransactionEntry: "+te+"; active transactions: "+ActiveTransactionsToString());

                    if (Log.IsEnabledFor.Trace(this))
                        LogTrace.Trace(this, "Removing client from PendingRequest: "+d+"; "+client);
                    bool removed = te.RemoveParameterClient(d.DeviceParameterName, client, d.ClientId);
					// A failed removal counts as an error only for cyclic requests; for one-shot
					// requests it is accepted without a report.
					if (!removed && !oneshot)
                        DbC.Fail(this, "Cyclic parameter has no client: "+d.DeviceParameterName+"; active transactions: "+ActiveTransactionsToString());

					found = true;
				}
			}
			
			LogTrace.Method.TerminateNormally(this, "RemovePendingRequestMonitoredParameter", true);
			// True if at least one queued request matched the name, context and Monitor read type.
			return found;
        }

        /// <summary>
		/// Add a TransactionEntry.
        /// Remember to call CompactMonitorTransactions() afterwards.
		/// </summary>
        private void AddTransaction(TransactionEntry te)
        {
            LogTrace.Method.Enter(this, "AddTransaction", te);

			// Only Monitor entries of Low priority go to _transactionsLowPrio; low-priority
			// entries of other read types and all other entries go straight to _transactions.
			if (te.ReadType == TransactionEntry.TransactionReadType.Monitor && te.Priority == PrireLin.Services.Implementation.Application.Communication.DeviceModelCommunicationService.CommunicationContext.Priority.Low)
			{
				if (Log.IsEnabledFor.Trace(this))
					LogTrace.Trace(this, "Adding Low-Prio Transaction: "+te);
				_transactionsLowPrio.Add(te);
			}
			else
			{
                if (Log.IsEnabledFor.Trace(this))
                    LogTrace.Trace(this, "Adding Transaction: "+te);
                _transactions.Add(te);
			}

            LogTrace.Method.TerminateNormally(this, "AddTransaction");
        }
        
        /// <summary>
		/// Remove a TransactionEntry from any of the lists.
		/// Make sure this is only called for no longer needed transactions!
        /// Remember to call CompactMonitorTransactions() afterwards.
		/// </summary>
        private void RemoveTransaction(TransactionEntry te)
        {
            LogTrace.Method.Enter(this, "RemoveTransaction", te);

			// The zero-client assertion applies only to read-direction Monitor entries; write or
			// non-monitor entries are removed without it.
			if (te.Direction == TransactionEntry.TransactionDirection.Read &&
				te.ReadType == TransactionEntry.TransactionReadType.Monitor)
			{
				DbC.Assert(this, te is MonitorTransactionEntry, "Invalid TransactionEntry/ReadType combination");
                DbC.Assert(this, (te as MonitorTransactionEntry).GetClientCount() == 0, "Tried to remove a monitor transaction with ClientCount != 0: "+te);
			}

            // An entry is taken out of _transactions or, failing that, _transactionsPending, never
            // both in one call.
            if (_transactions.Contains(te))
            {
				_transactions.Remove(te);

				if (te.ReadType == TransactionEntry.TransactionReadType.Monitor &&
					te.Priority == PrireLin.Services.Implementation.Application.Communication.DeviceModelCommunicationService.CommunicationContext.Priority.Low)
				{
					// _lowPrioEnqueued counts low-priority Monitor entries sitting in
					// _transactions, so it drops only when one leaves that list and must never go
					// below zero.
					_lowPrioEnqueued--;
                    DbC.Assert(this, _lowPrioEnqueued >= 0, "Removed too many Low-Prio Transaction");
				}
            }
            else if (_transactionsPending.Contains(te))
            {
				_transactionsPending.Remove(te);

				if (te.ReadType == TransactionEntry.TransactionReadType.Monitor &&
					te.Priority == PrireLin.Services.Implementation.Application.Communication.DeviceModelCommunicationService.CommunicationContext.Priority.Low)
				{
                    // A low-priority entry in _transactionsPending leaves the counter unchanged
                    // but requires it to still be positive.
                    DbC.Assert(this, _lowPrioEnqueued > 0, "_lowPrioEnqueued < 1 although low prio pending");
				}
            }

			// Runs regardless of the branches above, so an entry still waiting on the low-priority
			// list is dropped too.
			_transactionsLowPrio.Remove(te);

            LogTrace.Method.TerminateNormally(this, "RemoveTransaction");
        }
        
        /// <summary>
        /// Searches the three lists _transactions[], _transactionsLowPrio[] and
        /// _transactionsPending[] for the first matching TransactionEntry.
        /// </summary>
        /// <param name="parameterName">the name of the parameter to search for</param>
        /// <param name="context">the context of the parameter to search for</param>
        /// <returns>a TransactionEntry</returns>
        private MonitorTransactionEntry FindMonitorTransactionEntry(string parameterName, IDictionary context)
        {
			LogTrace.Method.Enter(this, "FindMonitorTransactionEntry", parameterName, context);

			// The lists are searched normal, then low-priority, then pending, and the first hit
			// wins, so a normal-list entry shadows one on the other lists.
			MonitorTransactionEntry te = _transactions.FindMonitorTransactionEntry(parameterName, context);
			if (te != null)
			{
				LogTrace.Method.TerminateNormally(this, "FindMonitorTransactionEntry(found in _transactions)", te);
				return te;
			}

			te = _transactionsLowPrio.FindMonitorTransactionEntry(parameterName, context);
			if (te != null)
			{
				LogTrace.Method.TerminateNormally(this, "FindMonitorTransactionEntry(found in _transactionsLowPrio)", te);
				return te;
			}

			te = _transactionsPending.FindMonitorTransactionEntry(parameterName, context);
			if (te != null)
			{
				LogTrace.Method.TerminateNormally(this, "FindMonitorTransactionEntry(found in _transactionsLowPrio)", te);
				return te;
			}

			LogTrace.Method.TerminateNormally(this, "FindMonitorTransactionEntry", null);
			return null;
        }

        /// <summary>
		/// Return the transaction with the highest number of parameter requests.
		/// If there are more than one with the same number, return the first one ignoring the
		/// transaction with the least parameters (because this would require a new transaction).
        /// </summary>
        /// <param name="possibleTransactions">list of transactions</param>
        /// <param name="d">the parameter we are looking for</param>
        /// <param name="otherDeviceParameters">other parameter requests</param>
        /// <returns>best match transaction</returns>
		private Transaction FindBiggestReadTransaction(Transaction[] possibleTransactions, DeviceParameterDescription d, List<DeviceParameterDescription> otherDeviceParameters)
		{
			LogTrace.Method.Enter(this, "FindBiggestReadTransaction", possibleTransactions, d, otherDeviceParameters);

			// For each candidate, counts how many of its parameters appear by name among
			// otherDeviceParameters whose context is the same object as d.Context.
			int[] deviceParameterCount = new int[possibleTransactions.Length];
			for (int i=0;i<possibleTransactions.Length;i++)
			{
				deviceParameterCount[i] = 0;

				Transaction t = possibleTransactions[i];
				for (int j=0;j<t.Parameters.Length;j++)
				{
					DeviceParameter devParam = t.Parameters[j].deviceParameter;
					for (int k=0;k<otherDeviceParameters.Count;k++)
					{
						DeviceParameterDescription d2 = otherDeviceParameters[k];
						// Every matching pair counts, so a name present twice in
						// otherDeviceParameters adds two to that candidate.
						if (devParam.name == d2.DeviceParameterName && d.Context == d2.Context)
							deviceParameterCount[i]++;
					}
				}
			}

			Transaction biggestTransaction = null;
			int biggestValue = 0;
			for (int i=0;i<possibleTransactions.Length;i++)
			{
				Transaction curTrans = possibleTransactions[i];

				// The first candidate is always taken. A later one replaces it if its count is
				// higher, or if the count is equal and it has fewer parameters. Example: counts 2,
				// 3, 3 with lengths 8, 16, 8 select index 1 and then index 2. An empty array
				// returns null.
				if (biggestTransaction==null || biggestValue < deviceParameterCount[i] ||
					(biggestValue == deviceParameterCount[i] &&
					biggestTransaction.Parameters.Length > curTrans.Parameters.Length))
				{
					biggestValue = deviceParameterCount[i];
					biggestTransaction = curTrans;
				}
			}

			LogTrace.Method.TerminateNormally(this, "FindBiggestReadTransaction", biggestTransaction);
			return biggestTransaction;
		}

        /// <summary>
        /// Add the context of each optimizable, not low-priority transaction to the context list, unless already contained.
        /// </summary>
        /// <param name="transactionList">the TransactionList to inspect</param>
        /// <param name="contextList">the context-list to be filled</param>
        private static void AddOptimizableContextsNormalPrio(TransactionList transactionList, ref List<IDictionary> contextList)
        {
            // Low-priority entries are skipped, so contexts used only by low-priority or
            // non-optimizable entries are never compacted.
            for (int i = 0; i < transactionList.Count; i++)
            {
                TransactionEntry te = transactionList[i];
                if (te.Optimizable && te.Priority != PrireLin.Services.Implementation.Application.Communication.DeviceModelCommunicationService.CommunicationContext.Priority.Low)
                {
                    IDictionary context = te.TransactionContext;
                    // FindContext prevents a context from being listed twice when several entries
                    // share it.
                    if (!FindContext(contextList, context))
                        contextList.Add(context);
                }
            }
        }

		/// <summary>
		/// Search a TransactionList for all TransactionEntries with a given context. 
		/// </summary>
		/// <param name="transactionList">TransactionList to be searched</param>
		/// <param name="context">context to be searched for</param>
		/// <param name="newList">TransactionList to be filled</param>
        private static void GetTransactionsForContext(TransactionList transactionList, IDictionary context, ref TransactionList newList)
		{
            for (int i = 0; i < transactionList.Count; i++)
            {
                TransactionEntry te = transactionList[i];
                // Selects optimizable entries whose context is the same object; priority is not
                // checked here.
                if (te.Optimizable && te.TransactionContext == context)
                    newList.Add(te);
            }
        }

		/// <summary>
		/// Collect all parameters of the monitor transactions that have at least one client.
		/// </summary>
		/// <param name="transactionList">TransactionList</param>
		/// <param name="parameterList">DeviceParameterDescription list</param>
        private void GetParameters(TransactionList transactionList, ref List<DeviceParameterDescription> parameterList)
		{
            for (int i = 0; i < transactionList.Count; i++)
			{
				// Every entry passed in must be a MonitorTransactionEntry, otherwise the cast
				// throws InvalidCastException.
				MonitorTransactionEntry te = (MonitorTransactionEntry)transactionList[i];
				for (int j = 0; j < te.Transaction.Parameters.Length; j++)
				{
					// All descriptions are built with 0 as the last argument, so entries for one
					// name and context are built the same way regardless of which client requested
					// them.
					DeviceParameterDescription d = new DeviceParameterDescription(
						te.Transaction.Parameters[j].name, te.TransactionContext, 0);

					// Parameter slots without clients are left out, so compaction stops carrying
					// them.
					if (te.GetParameterClientCount(j) > 0)
					{
						// The same parameter held by two entries of this context is an
						// inconsistency; a dump of the connection state, both lists and all
						// monitored parameters is built for the failure message.
						if (parameterList.Contains(d))
						{
                            StringBuilder lb = new StringBuilder("\n");
                            lb.Append("Connected: "+_connectionOpen+"\n");
                            lb.Append("Connection handle: "+_connectionHandle+"\n");

                            lb.Append("\n_transactions:\n");
                            foreach (Object o in _transactions)
						    {
                                lb.Append("- "); lb.Append(o.ToString()); lb.Append("\n");
                                MonitorTransactionEntry mte = (o as MonitorTransactionEntry);
                                if (mte != null)
                                {
                                    lb.Append("   Parameters:\n");
                                    foreach (Parameter p in mte.Transaction.Parameters)
                                    { lb.Append("   - "); lb.Append(p); lb.Append("\n"); }
                                }
						    }

                            lb.Append("\n_transactionsPending:\n");
                            foreach (Object o in _transactionsPending)
                            {
                                lb.Append("- "); lb.Append(o.ToString()); lb.Append("\n");
                                MonitorTransactionEntry mte = (o as MonitorTransactionEntry);
                                if (mte != null)
                                {
                                    lb.Append("   Parameters:\n");
                                    foreach (Parameter p in mte.Transaction.Parameters)
                                    { lb.Append("   - "); lb.Append(p); lb.Append("\n"); }
                                }
                            }

                            lb.Append("\nAll monitored parameters:\n");
                            foreach (DeviceParameterDescription dpd in DebugGetMonitoredParameters())
						    {
                                lb.Append("- "); lb.Append(dpd.ToString()); lb.Append("\n");
						    }

                            DbC.Fail(typeof(DMCommMasterServer), "Same parameter found multiple times: "+d+lb.ToString());
						}
						// The list is shared across both GetParameters calls in
						// CompactMonitorTransactions, so duplicates between enqueued and pending
						// entries are detected too.
						parameterList.Add(d);
					}
				}
			}
        }

		/// <summary>
		/// Search for each client subscribed on the oldTransaction for the parameterName
		/// and move it to the newTransaction.
		/// </summary>
		private void ShiftParameterClients(string parameterName, MonitorTransactionEntry oldTransaction, MonitorTransactionEntry newTransaction)
		{
			// Connections of the whole old entry are fetched; clients not subscribed to
			// parameterName yield no ids below and are left alone.
			ClientConnection[] cc = oldTransaction.GetClientConnections();
            if (cc.Length == 0)
                DbC.Fail(this, "no client listening?; active transactions: "+ActiveTransactionsToString());

            // An old entry without any connection is reported as an error, but the loop then
            // simply does nothing.
            for (int i=0;i<cc.Length;i++)
            {
				ClientConnection f = cc[i];

				// get all clientIds of the client
				int[] clientIds = oldTransaction.GetClientIds(parameterName, f.Client);
				// Each id is removed from the old entry and re-added to the new one with the same
				// handle, so a client keeps all its registrations for the parameter.
				foreach (int clientId in clientIds)
				{
					oldTransaction.RemoveParameterClient(parameterName, f.Client, clientId);
					newTransaction.AddParameterClient(parameterName, f.Client, f.Handle, clientId);
				}
            }
		}

		/// <summary>
		/// Finds the entry holding the parameter in _transactions, with its index, or else in
		/// _transactionsPending, skipping entries for transactions in excludedTransactions.
		/// foundInPending turns true once the first search misses, even if the second also finds
		/// nothing.
		/// </summary>
		private MonitorTransactionEntry FindMonitorTransactionEntry(
			Transaction[] excludedTransactions,
			string parameterName, IDictionary context,
			out int index, out bool foundInPending)
		{
			foundInPending = false;

			MonitorTransactionEntry mte = _transactions.FindMonitorTransactionEntry(parameterName, context, out index, excludedTransactions);
			if (mte == null)
			{
				foundInPending = true;
				mte = _transactionsPending.FindMonitorTransactionEntry(parameterName, context, excludedTransactions);
			}

            // A null result is accepted only if the parameter exists in some entry without the
            // exclusion, i.e. only among the excluded candidate transactions.
            if (mte == null)
                DbC.Assert(this,
                    _transactions.FindMonitorTransactionEntry(parameterName, context) != null ||
                    _transactionsPending.FindMonitorTransactionEntry(parameterName, context) != null,
                    "Parameter not found in any active transaction");

			return mte;
		}

        /// <summary>
        /// Compact monitor transactions, this is necessary every time a change is made to the transactionslist AND 
        /// the new list config should be optimized.
        /// </summary>
        private void CompactMonitorTransactions()
        {
            // The trace flag is read once and reused throughout the loops.
            bool traceLog = Log.IsEnabledFor.Trace(this);
            LogTrace.Method.Enter(this, "CompactMonitorTransactions");

            // first, collect all contexts - avoid compacting transactions of different modules,
            // because they have different queryType-maps and cannot be merged in all cases (not working on strictPositions like 40123:5)
            List<IDictionary> contextList = new List<IDictionary>();
			// Contexts come from _transactions and _transactionsPending only, so entries on
			// _transactionsLowPrio never take part in compaction.
			AddOptimizableContextsNormalPrio(_transactions, ref contextList);
			AddOptimizableContextsNormalPrio(_transactionsPending, ref contextList);

			// for each context...
            for (int i = 0; i < contextList.Count; i++)
            {
                IDictionary context = contextList[i];
                if (traceLog)
					LogTrace.Trace(this, "CompactMonitorTransactions: processing context; "+context);

				// Fresh per-context lists keep parameters of different contexts from being merged
				// into one transaction.
				TransactionList enqueuedTransactions = new TransactionList();
				TransactionList pendingTransactions = new TransactionList();
                GetTransactionsForContext(_transactions, context, ref enqueuedTransactions);
                GetTransactionsForContext(_transactionsPending, context, ref pendingTransactions);

                // collect all parameters of the current context
                List<DeviceParameterDescription> parameterList = new List<DeviceParameterDescription>();
                // Only parameters with at least one client reach GetReadTransactions.
                GetParameters(enqueuedTransactions, ref parameterList);
                GetParameters(pendingTransactions, ref parameterList);

                // convert parameters to their deviceParameters
                DeviceParameterDescription[] parameters = parameterList.ToArray();

                /* Get all possible transactions, assign the parameters and select the best.
                 * A transaction is best, if it requires the smalles number of new transactions.
                 * Example: we have two transactions A [000-007] and B [030-037]. We request
                 *          01FF. Even if there errors occur between 10 and 20, we should
                 *          optimize _transactions[] to A [000-007] and D [010-01f]
                 */
                Transaction[] possibleTransactions;
                DeviceParameterDescription[][] parameterMatches;
                // possibleTransactions and parameterMatches are parallel arrays:
                // parameterMatches[j] holds the parameters assigned to possibleTransactions[j].
                GetReadTransactions(parameters, out possibleTransactions, out parameterMatches);
                for (int j = 0; j < possibleTransactions.Length; j++)
                {
                    Transaction t = possibleTransactions[j];
                    MonitorTransactionEntry mte;

			        // Looks for an entry already running candidate t in this context, first in
			        // _transactions, then in _transactionsPending.
			        mte = _transactions.FindMonitorTransactionEntry(t, context);
			        if (mte == null)
				        mte = _transactionsPending.FindMonitorTransactionEntry(t, context);

                    // Nothing happens only if the candidate already has an entry and the context
                    // holds a single optimizable entry. Example: one enqueued entry for t goes to
                    // the else branch; two entries, or no entry for t, trigger the regrouping.
                    if (mte == null || (enqueuedTransactions.Count + pendingTransactions.Count) > 1)
                    {
                        MonitorTransactionEntry fullTransaction = null;
                
                        if (mte == null)
                        {
							// A new entry follows the context's refresh type: a one-shot entry
							// created as not cached, or a cyclic entry using _cyclicExecutionDiff.
							if (DMCommMasterServer.ContextRefreshType(context) == PrireLin.Services.Implementation.Application.Communication.DeviceModelCommunicationService.CommunicationContext.RefreshType.OneShot)
							{
								bool notCached = true;
								fullTransaction = new MonitorOneshotTransactionEntry(this, t, context, notCached);
							}
							else
							{
	                            fullTransaction = new MonitorCyclicTransactionEntry(this, t, context, _cyclicExecutionDiff);
							}
                        }

						// insertIndex starts at -1, meaning no position in _transactions has been
						// taken from the source entries yet.
						DeviceParameterDescription[] m = parameterMatches[j];
						int insertIndex = -1;
                        for (int k = 0; k < m.Length; k++)
                        {
                            string parameterName = m[k].DeviceParameterName;
							int index;
							bool foundInPending;
							// All candidates are excluded, so clients are only pulled from entries
							// that are not themselves candidates, never shuffled between two
							// candidates.
							MonitorTransactionEntry found = FindMonitorTransactionEntry(possibleTransactions, parameterName, context, out index, out foundInPending);

							if (found != null)
							{
						        // mte runs candidate t, which is excluded from the search, so it
						        // can never be returned as the source.
						        DbC.Assert(this, found != mte, "Found only the already enqueued transaction -> no need to shift parameter clients");

                                if (mte != null)
									ShiftParameterClients(parameterName, found, mte);
								else
								{
									ShiftParameterClients(parameterName, found, fullTransaction);
									// Tracks the lowest _transactions position among the source
									// entries, so the new entry takes the earliest slot of those
									// it replaces. Example: sources at 4 and 2 give insertIndex 2;
									// negative indexes are ignored.
									if (index >= 0)
										if (index < insertIndex || insertIndex == -1)
											insertIndex = index;
								}

								// A source left without active parameters is taken directly off
								// its list, bypassing RemoveTransaction and so its assertions and
								// the _lowPrioEnqueued bookkeeping.
								if (found.ActiveParameterCount() == 0)
								{
									if (traceLog)
										LogTrace.Trace(this, "Removing old transaction: "+found.Transaction.id);
									if (foundInPending)
	                                    _transactionsPending.Remove(found);
									else
										_transactions.Remove(found);
								}
							}
                        }

                        // Only a newly created entry needs inserting; an existing mte already sits
                        // on a list.
                        if (mte == null)
                        {
							// Without any source position in _transactions, the new entry is
							// appended to the end.
							if (traceLog)
								LogTrace.Trace(this, "Adding better transaction: " + fullTransaction.Transaction.id);

                            // insert optimized transaction, now take care about where to insert
							if (insertIndex >= 0)
								_transactions.Insert(insertIndex, fullTransaction);
							else
	                            _transactions.Add(fullTransaction);
                        }
                    }
					else
					{
						if (traceLog)
							LogTrace.Trace(this, "CompactMonitorTransactions: best transaction already in _transactions: " + t + "[" + context + "]");
					}
				}
            }

            LogTrace.Method.TerminateNormally(this, "CompactMonitorTransactions");
        }

		/// <summary>
		/// With Conditional("DEBUG"), calls to this check and the evaluation of their arguments
		/// vanish from non-DEBUG builds.
		/// </summary>
		[Conditional("DEBUG")]
		private void AssertNoTransactionsWithoutClients()
		{
			// Close markers are exempt because they carry no clients; every other entry on any of
			// the three lists must have at least one.
			foreach (TransactionEntry te in _transactions)
			{
				if (!(te is CloseMarkerTransactionEntry) &&
					te.GetClientCount() == 0)
					DbC.Fail(this, "Transaction on normal list has no client: "+te+"; active transactions: "+ActiveTransactionsToString());
			}
			foreach (TransactionEntry te in _transactionsLowPrio)
			{
				if (!(te is CloseMarkerTransactionEntry) &&
					te.GetClientCount() == 0)
					DbC.Fail(this, "Transaction on LowPrio list has no client: "+te+"; active transactions: "+ActiveTransactionsToString());
			}
			foreach (TransactionEntry te in _transactionsPending)
			{
				if (!(te is CloseMarkerTransactionEntry) &&
					te.GetClientCount() == 0)
					DbC.Fail(this, "Transaction on pending list has no client: "+te+"; active transactions: "+ActiveTransactionsToString());
			}
		}

    }
}

using System;
using System.Collections.Generic;

using BrinoLin.Infrastructure.DesignByContract;

using PrireLin.Services.Implementation.Application.Communication.DeviceModelCommunicationService;
using PrireLin.Frameworks.Communication.DeviceModelCommunicationService.ServerImplementation;
using System.Collections;

namespace PrireLin.Frameworks.Communication.DeviceModelCommunicationService.Transactions
{
    /// <summary>
    /// List of transactions used to collect all necessary read/write transactions for the set of
    /// device parameters in a particular communication request.
    /// </summary>
    public class TransactionList : IEnumerable
    {
        /// <summary>
        /// Order matters: position 0 is the next entry to run, and duplicates are not prevented.
        /// </summary>
        protected List<TransactionEntry> _transactions = new List<TransactionEntry>();

        #region property indexer
        /// <summary>
        /// Get number of transactions
        /// </summary>
        public int Count
        {
            get
            {
                return _transactions.Count;
            }
        }

        /// <summary>
        /// Direct access to transactions.
        /// </summary>
        /// <param name="index">Index of desired transaction</param>
        /// <returns>TransactionEntry</returns>
        public TransactionEntry this[int index]
        {
            get
            {
                // Throws ArgumentOutOfRangeException when index is outside 0..Count-1.
                return _transactions[index];
            }
        }
        #endregion

        #region manage transaction list
        /// <summary>
        /// Adds a new transaction to the end of the list.
        /// Be careful not to produce duplicates!
        /// </summary>
        /// <param name="entry">Transaction to add</param>
        public void Add(TransactionEntry entry)
        {
            _transactions.Add(entry);
        }

        /// <summary>
        /// Inserts a transaction at position "index".
        /// Be careful not to produce duplicates!
        /// </summary>
        /// <param name="index">Index where to insert transaction</param>
        /// <param name="entry">Transaction to insert</param>
        public void Insert(int index, TransactionEntry entry)
        {
            // The index may equal Count, which appends. Any larger index throws.
            _transactions.Insert(index, entry);
        }

        /// <summary>
        /// Puts the entry at the head so that Pop returns it next. This copies the whole list, so
        /// each call is O(n).
        /// </summary>
        public void AddFront(TransactionEntry entry)
        {
            List<TransactionEntry> newlist = new List<TransactionEntry>(_transactions.Count + 1);
            newlist.Add(entry);
            newlist.AddRange(_transactions);
            _transactions = newlist;
        }

        /// <summary>
        /// Remove the first occurence of a transaction.
        /// </summary>
        /// <param name="entry">Transaction to remove.</param>
        public void Remove(TransactionEntry entry)
        {
            // Compares using TransactionEntry's Equals. Only the first match is removed, and a
            // missing entry is ignored.
            _transactions.Remove(entry);
        }

        /// <summary>
        /// Check if list contains transaction
        /// </summary>
        /// <param name="entry">Transaction to search for.</param>
        /// <returns>true/false</returns>
        public bool Contains(TransactionEntry entry)
        {
            return _transactions.Contains(entry);
        }

        /// <summary>
        /// Returns first transaction in list and removes it.
        /// If list is empty returns null.
        /// </summary>
        /// <returns>Next transaction in list.</returns>
        public TransactionEntry Pop()
        {
            if (_transactions.Count > 0)
            {
                TransactionEntry entry = _transactions[0];
                // Remove searches by equality, so if an equal entry sits earlier in the list, that
                // one is removed instead of index 0. RemoveAt(0) would remove by position.
                _transactions.Remove(entry);
                return entry;
            }
            else
                return null;
        }

        /// <summary>
        /// Returns next executable TransactionEntry (lowest priority not high).
        /// If list is empty returns null.
        /// </summary>
        /// <returns>(next) TransactionEntry.</returns>
        public TransactionEntry PopNextExecutable()
        {
            if (_transactions.Count > 0)
            {
                // the first entry of the list always needs execution, look for the next
                // one with the same or lower priority!
                int idx = -1;
                // A single timestamp is used so that every entry is judged against the same
                // instant.
                DateTime now = DateTime.Now;
                for (int i = 0; i < _transactions.Count; i++)
                {
                    // Entries with high priority are skipped unless they are at the head. The head
                    // entry is always considered first.
                    if (i==0 || CommunicationContext.Priority.high != _transactions[i].Priority)
                    {
                        if (_transactions[i].NeedsExecution(now))
                        {
                            idx = i;
                            break;
                        }
                    }
                }
                // When no entry needs execution yet, all entries stay in the list and null is
                // returned.
                if (idx >= 0)
                {
                    // now remove the found TransactionEntry and return it.
                    TransactionEntry entry = _transactions[idx];
                    // Removes by equality; see Pop.
                    _transactions.Remove(entry);
                    return entry;
                }
            }
            // nothing is left
            return null;
        }
        #endregion

        /// <summary>
        /// Returns an enumerator for all transactions.
        /// </summary>
        /// <returns>enumerator</returns>
        public IEnumerator GetEnumerator()
        {
            // A snapshot is not taken, so changing the list during enumeration throws
            // InvalidOperationException.
            return _transactions.GetEnumerator();
        }

        /// <summary>
        /// returns all cyclic transactions and removes them from this list
        /// </summary>
        /// <returns>all cyclic transactions that have been removed from the list</returns>
        public TransactionEntry[] RemoveAllCyclicTransactions()
        {
            List<TransactionEntry> cyclicTransactions = new List<TransactionEntry>();
            // Walks backwards so RemoveAt does not shift indices that are still to be visited. For
            // that reason the result comes out in reverse list order.
            for (int i = _transactions.Count - 1; i >= 0; i--)
            {
                TransactionEntry entry = _transactions[i];
                if (entry.IsCyclic)
                {
                    _transactions.RemoveAt(i);
                    cyclicTransactions.Add(entry);
                }
            }
            return cyclicTransactions.ToArray();
        }

        /// <summary>
        /// Copies all TransactionEntries of this TransactionList to an array.
        /// Handle with care because the original entries are returned.
        /// Editing the entries may produce undesirable consequences.
        /// </summary>
        public TransactionEntry[] ToArray()
        {
            return this._transactions.ToArray();
        }

        /// <summary>
        /// Searches TransactionList for a monitor TransactionEntry that contains a variable
        /// parameter, has a specific transaction context and is not equal to a transaction that is excluded.
        /// </summary>
        /// <param name="parameterName">Variable name of monitored device parameter.</param>
        /// <param name="context">Transaction context of desired monitor transaction entry.</param>
        /// <param name="excludedTransactions">Transaction that is excluded from search</param>
        /// <returns>Monitor transaction entry that contains parameter, has a specific transaction context
        /// and is not an excluded transaction.</returns>
        public MonitorTransactionEntry FindMonitorTransactionEntry(string parameterName, IDictionary context,
            params PrireLin.Frameworks.Communication.DeviceModelCommunicationService.ServerImplementation.Transaction[] excludedTransactions)
        {
            int index;
            // The index is thrown away; use the out overload to remove or replace the entry.
            return FindMonitorTransactionEntry(parameterName, context, out index, excludedTransactions);
        }

        /// <summary>
        /// <see cref="FindMonitorTransactionEntry(string, IDictionary, Transaction[])"/>
        /// Also returns the index of the found MonitorTransactionEntry
        /// </summary>
        /// <param name="parameterName"></param>
        /// <param name="context"></param>
        /// <param name="excludedTransactions"></param>
        /// <param name="index">index of found MonitorTransactionEntry (-1 if not found)</param>
        /// <returns>MonitorTransactionEntry (null if not found)</returns>
        public MonitorTransactionEntry FindMonitorTransactionEntry(string parameterName, IDictionary context, out int index,
            params PrireLin.Frameworks.Communication.DeviceModelCommunicationService.ServerImplementation.Transaction[] excludedTransactions)
        {
            index = -1; // by default no MonitorTransacationEntry found!
            //Search for matching monitor transaction
            for (int i = 0; i < this._transactions.Count; i++)
            {
                TransactionEntry entry = this._transactions[i];
                // Contexts are compared by reference, so two dictionaries with equal contents
                // count as different contexts.
                if (   ReferenceEquals(entry.TransactionContext, context)
                    && entry.Direction == TransactionEntry.TransactionDirection.Read
                    && entry.ReadType == TransactionEntry.TransactionReadType.Monitor)
                {
                    //Check if it contains desired parameter
                    foreach (PrireLin.Frameworks.Communication.DeviceModelCommunicationService.ServerImplementation.Parameter p
                        in entry.Transaction.Parameters)
                        if (p.name == parameterName)
                        {
                            // found a parameter, see if it is not excluded
                            bool excluded = false;
                            // If excludedTransactions is null, iterating it throws a
                            // NullReferenceException. An empty params call passes an empty array.
                            foreach (PrireLin.Frameworks.Communication.DeviceModelCommunicationService.ServerImplementation.Transaction t
                                in excludedTransactions)
                            {
                                // Exclusion is by transaction id, not by reference.
                                if (t.id == entry.Transaction.id)
                                {
                                    // yep, it's excluded!
                                    excluded = true;
                                    break;
                                }
                            }
                            if (!excluded)
                            {
                                index = i; // we found the index of the MonitorTransactionEntry
                                DbC.Assert(this, entry is MonitorTransactionEntry, "TransactionEntry has TransactionReadType==Monitor"+
                                    " but is no MonitorTransactionEntry");
                                // Returns the first match in list order, so the entry nearest the
                                // head wins.
                                return entry as MonitorTransactionEntry;
                            }
                        }
                }
            }
            return null;
        }

        /// <summary>
        /// Searches TransactionList for a monitor TransactionEntry that contains the
        /// specified transaction id on a monitor context
        /// </summary>
        /// <param name="t">Transaction id of desired monitor transaction entry</param>
        /// <param name="context">Transaction context of desired monitor transaction entry.</param>
        /// <returns>Monitor transaction entry that contains parameter, has a specific transaction context.</returns>
        public MonitorTransactionEntry FindMonitorTransactionEntry(PrireLin.Frameworks.Communication.DeviceModelCommunicationService.ServerImplementation.Transaction t, IDictionary context)
        {
            //Search for matching monitor transaction
            for (int i = 0; i < this._transactions.Count; i++)
            {
                TransactionEntry entry = this._transactions[i];
                // t must not be null. Matching is by id, so any transaction object with the same
                // id finds the entry.
                if (   entry.Transaction.id == t.id
                    && ReferenceEquals(entry.TransactionContext,context)
                    && entry.Direction == TransactionEntry.TransactionDirection.Read
                    && entry.ReadType == TransactionEntry.TransactionReadType.Monitor)
                {
                    MonitorTransactionEntry mentry = entry as MonitorTransactionEntry;
                    // Any entry with ReadType Monitor is expected to be a MonitorTransactionEntry.
                    DbC.Assert(this, mentry != null, "Transaction is no MonitorTransactionEntry: is the context monitor?");
                    return mentry;
                }
            }
            return null;
        }
    }
}

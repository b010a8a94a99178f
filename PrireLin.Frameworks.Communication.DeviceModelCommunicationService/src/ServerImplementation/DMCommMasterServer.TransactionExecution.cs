/*
 * Runs queued device transactions as resumable sequences. Work starts Sequence_Work, which pulls
 * entries from the normal and low-priority queues through GetNextEnqueuedTransaction, batches
 * them, and hands each batch to a child Sequence_ExecuteTransactions that sends one request to
 * _commServer and suspends until its response arrives. Finished batches are drained strictly in
 * send order by ProcessResponseQueue and ProcessResponse, which answer every device transaction's
 * CommRequest and abort the connection if a response could not be converted. The counter
 * _numRequest links the sequences: it rises once per sent batch, falls once per processed
 * response, must equal the packet list count, and must be zero when Sequence_Work starts and ends.
 * A suspending sequence pushes its locals onto its SequenceContext and pops them in reverse order
 * when it resumes at the saved ExecutionPosition.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

using PrireLin.Services.Implementation;
using BrinoLin.Infrastructure.AsynchronousExecution;

using PrireLin.Frameworks.Communication.DeviceModelCommunicationService.Transactions;

using PrireLin.Services.Application.Communication;
using PrireLin.Services.Application.Communication.DeviceModelCommunicationService;
using PrireLin.Services.Application.Communication.TransactionManagementService;
using BrinoLin.BasicDataTypes;
using BrinoLin.Infrastructure.Logging;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.AsynchronousExecution.Implementation;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Services.Application.Communication;
using static BrinoLin.Services.Implementation.Clients.Infrastructure.Base.TimerClientData;
using static BrinoLin.Services.Implementation.Clients.Application.Communication.TransactionManagementService.TransactionManagementClientData;

using PrireLin.Frameworks.Communication.DeviceModelCommunicationService;

namespace PrireLin.Frameworks.Communication.DeviceModelCommunicationService.ServerImplementation {
  //----------------------------------------------------------------------------

  public abstract partial class DMCommMasterServer : PrireLin.Services.Implementation.Application.Communication.DeviceModelCommunicationService.IDeviceModelCommunicationMultiClientServer,
                                                     PrireLin.Services.Implementation.Application.Communication.TransactionManagementService.ITransactionManagementMasterServer,
                                                     PrireLin.Services.Implementation.Application.Communication.CommunicationManagementService.ICommunicationManagementMasterServer,
                                                     PrireLin.Services.Implementation.Application.Communication.DeviceModelCommunicationService.IDeviceParameterMonitoringMultiClientServer,
                                                     IFilteringClientProxy,
                                                     IDisposable,
                                                     IInstanceInfo {

    /// <summary>
    /// Sequence for working on the communication.
    /// This sequence takes the transactions from the queues _transactions and _transactionsLowPrio,
    /// collects them and executes them until the queues are empty.
    /// During this process, additional monitor transactions may be enqueued into
    /// the queues, which would cause an infinite loop unless handled specially.
    /// So, every Prio-Level gets a CloseMarker, which stops adding monitor transactions
    /// for the remaining monitor transaction of this priority.
    /// </summary>
    protected virtual void Work() {
      // While Working is true nothing new is started; a run already in progress picks up newly
      // queued entries through its own queue checks.
      if (!Working) {
        Sequence_Work(CreateSequenceContext());
      }
    }

    private void Sequence_Work(SequenceContext context) {
      // The handle points at the proxy rather than the implementation, so every resumption
      // re-enters through the proxy, which unpacks the stored parameters.
      SequenceFunction compilerHandle = new SequenceFunction(Sequence_Work_Proxy_sequencework);

      // A null context is replaced by a default one; a disposed context belongs to a finished run
      // and cannot be restarted.
      if (context == null)
        context = new SequenceContext();
      if (context.IsDisposed())
        throw new ObjectDisposedException("SequenceContext", @"Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");

      context.ContextInformation.SequenceFunction = compilerHandle;
      // Sequence_Work takes no parameters, so the stored parameter array is empty.
      object[] parameters = new object[0];

      CoRoutine.ExecuteSequence(context, parameters);
    }

    /// <summary>
    /// The body is a resumable state machine: position 0 is a fresh start, positions 1 to 4 resume
    /// just after the matching Yield, and anything above 4 means the run already finished. All
    /// locals are declared up front because they must survive suspension.
    /// </summary>
    private void Sequence_Work_Impl_sequencework(SequenceContext context) {
      CloseMarkerTransactionEntry closeMarker = null;
      CloseMarkerTransactionEntry lowPrioCloseMarker = null;
      List<TransactionEntry> list = null;
      bool firstPass = false;
      DateTime nextExecutionTime = default(DateTime);
      bool foundFirstTransaction = false;
      TransactionEntry transaction = null;
      DateTime now = default(DateTime);
      TimeSpan timeDelta = default(TimeSpan);
      TransactionEntry[] transList = null;
      object[] enterParameters = null;

      if (context.ExecutionPosition < 0)
        throw new ExecutionNotStartedException();

      context.ExecutionState = SequenceContext.SequenceExecutionState.Executing;

      // The pop order is the exact reverse of the push order at SUSPEND; a new local needs a
      // matching push and pop in mirrored places, or the casts here fail.
      if (context.ExecutionPosition != 0) {
        enterParameters = (object[])context.PopObject();
        transList = (TransactionEntry[])context.PopObject();
        timeDelta = (TimeSpan)context.PopObject();
        now = (DateTime)context.PopObject();
        transaction = (TransactionEntry)context.PopObject();
        foundFirstTransaction = (bool)context.PopObject();
        nextExecutionTime = (DateTime)context.PopObject();
        firstPass = (bool)context.PopObject();
        list = (List<TransactionEntry>)context.PopObject();
        lowPrioCloseMarker = (CloseMarkerTransactionEntry)context.PopObject();
        closeMarker = (CloseMarkerTransactionEntry)context.PopObject();
      }
      // Jumps to the label just after the Yield at which the sequence was suspended.
      switch (context.ExecutionPosition) {
        case 1:
          goto ENTRY_Yield_1;
        case 2:
          goto ENTRY_Yield_2;
        case 3:
          goto ENTRY_Yield_3;
        case 4:
          goto ENTRY_Yield_4;
      }
      if (context.ExecutionPosition > 4)
        throw new ExecutionFinishedException();

      if(CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();

      enterParameters = new object[] { context };
      LogTrace.Method.Enter(this, "Sequence_Work", enterParameters);
      // No batch may still be outstanding from an earlier run, since every response arriving here
      // is assumed to belong to this run.
      DbC.Require(this, _numRequest == 0, "_numRequest is not zero when entering Sequence_Work!");

      // Stays set while this run is active and is cleared just before the close markers are
      // handled at the end.
      _lastSequenceContext = context;

      // Close markers found during the run stay set across all passes; the entries they hold back
      // are returned to the queues only when the run ends.
      closeMarker = null;
      lowPrioCloseMarker = null;
      list = new List<TransactionEntry>(); // Liste der auszuführenden Transaktionen

// firstPass is set again only after a response is processed at Yield_4, which forces one more pass
// even when no request is left outstanding.
NEXT_PASS:
      firstPass = false;

NEXT_TRANSACTION:
      foundFirstTransaction = false;
      // Returns null both when nothing is ready and when a close marker was taken instead;
      // nextExecutionTime then holds the earliest waiting entry's time, or MinValue when both
      // queues are empty.
      transaction = GetNextEnqueuedTransaction(ref closeMarker, ref lowPrioCloseMarker, out nextExecutionTime);
      if (transaction != null)
      {
        DbC.Assert(this, !(transaction is CloseMarkerTransactionEntry), "close marker cannot be executed as transaction!");
        DbC.Assert(this, (lowPrioCloseMarker == null) || (closeMarker == null), "Transaction found after close marker!");
        // A cyclic entry is stamped as executed now and a clone goes into _transactionsPending, so
        // the entry recurs while this copy runs in the current batch.
        if (transaction.IsCyclic)
        {
          // Achtung: Hier werden Commands nach dem copieren implizit umgepriorisiert!
          DbC.Assert(this, transaction is MonitorCyclicTransactionEntry, "my assumption was wrong...");
          transaction.MarkExecuted(DateTime.Now);
          _transactionsPending.Add(transaction.Clone());
        }
        list.Add(transaction);
        // An empty normal queue marks the batch as complete, so EXECUTE sends it even when it is
        // smaller than _transactionsPerRequest.
        if (_transactions.Count == 0)
          foundFirstTransaction = true;
        goto EXECUTE;
      }
      // Nothing is ready, but a partly filled batch is still waiting, so it is sent now instead of
      // waiting for more entries.
      if (list.Count != 0)
      {
        foundFirstTransaction = true;
        goto EXECUTE;
      }

      // Wait for pending transactions?
      now = DateTime.Now;
      // With requests outstanding, the next response is awaited; otherwise only the timer can make
      // more entries ready.
      if (_numRequest <= 0)
        goto WAIT_FOR_TIMER;

      // When WaitForResponse returns true, the locals are saved and the method returns; the
      // sequence later resumes at ENTRY_Yield_1.
      context.Yield();
      if (context.WaitForResponse(1))
        goto SUSPEND;
      context.BreakAfterYield = true;
ENTRY_Yield_1:
      if(CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();
      // The wake-up is the ProcessResponseResult that a child Sequence_ExecuteTransactions sends
      // after its batch response arrives.
      DbC.AssertResponseType(this, context, typeof(ProcessResponseResult));
      LogTrace.Method.Enter(this, "Sequence_Work: Yield_1");
      // The list is empty here, so EXECUTE falls through to CHECK_QUEUES.
      ProcessResponseQueue();
      goto EXECUTE;

// An entry that is already due, or an empty pair of queues (nextExecutionTime is MinValue), needs
// no delay.
WAIT_FOR_TIMER:
      if (nextExecutionTime <= now)
        goto EXECUTE;

      // -> wait
      if (_timerServer == null)
      {
        // In test mode a missing timer server only skips the delay.
        if (!_timerServerTestMode)
        {
          // should not happen, but if we are in test mode, we assume the test framework set the current time before calling Work...
          DbC.Fail(this, "TimerServer not set!");
        }
        goto EXECUTE;
      }

      // For example, with an entry due at 12:00:05.000 and now at 12:00:04.250, a delay of 750 ms
      // is requested under this sequence's request id, and the DelayResponse resumes it at
      // Yield_2.
      timeDelta = nextExecutionTime - now;
      _timerServer.DelayRequest(context.RequestIdentifier, timeDelta);

      context.Yield();
      if (context.WaitForResponse(2))
        goto SUSPEND;
      context.BreakAfterYield = true;
// This wait is reached only when _numRequest is zero, so no child can send a ProcessResponseResult
// while the sequence waits here.
ENTRY_Yield_2:
      if(CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();
      DbC.AssertResponseType(this, context, typeof(DelayResponse));
      LogTrace.Method.Enter(this, "Sequence_Work: Yield_2");

// A batch is sent when it is full or marked complete. Example with _transactionsPerRequest 4 and
// two normal entries: the first add leaves one queued, so the count 1 stays below 4 and the loop
// collects again; the second add empties the queue, which marks the batch, and both entries are
// sent together.
EXECUTE:
      if (list.Count < _transactionsPerRequest && !(foundFirstTransaction && list.Count > 0))
        goto CHECK_QUEUES;

      // The list is copied and then cleared, because the same list object is pushed on suspension
      // and keeps collecting the next batch.
      transList = list.ToArray();
      list.Clear();
      // Each batch runs in its own new child context and gets this sequence's request id so that
      // it can wake this sequence once its response arrives.
      Sequence_ExecuteTransactions(new SequenceContext(_sequenceDomainName), context.RequestIdentifier, transList);

      // Below _maxParallelRequests the loop keeps filling batches; at the limit, for example a
      // second send with a limit of 2, it waits for a response first.
      if (_numRequest < _maxParallelRequests)
        goto CHECK_QUEUES;

      LogTrace.Method.Call(this, "Sequence_Work: Yield");
      context.Yield();
      if (context.WaitForResponse(3))
        goto SUSPEND;
      context.BreakAfterYield = true;
ENTRY_Yield_3:
      if(CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();
      DbC.AssertResponseType(this, context, typeof(ProcessResponseResult));
      LogTrace.Method.Enter(this, "Sequence_Work: Yield_3");
      // Only finished packets at the head of the list are processed, so a batch that finishes
      // early waits for the ones sent before it.
      ProcessResponseQueue();

// Another entry is fetched while normal entries remain, or while low-priority entries remain and
// none has been taken in this cycle.
CHECK_QUEUES:
      if (_transactions.Count > 0
            || (_transactionsLowPrio.Count > 0 && _lowPrioEnqueued == 0))
        goto NEXT_TRANSACTION;

      // With nothing queued and no request outstanding, the run can end; otherwise it waits for
      // one more response.
      if (_numRequest <= 0)
        goto CHECK_CONTINUE;

      LogTrace.Method.Call(this, "Sequence_Work: Yield");
      context.Yield();
      if (context.WaitForResponse(4))
        goto SUSPEND;
      context.BreakAfterYield = true;
ENTRY_Yield_4:
      if(CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();
      DbC.AssertResponseType(this, context, typeof(ProcessResponseResult));
      LogTrace.Method.Enter(this, "Sequence_Work: Yield_4");
      ProcessResponseQueue();
      // Processing a response can finish the last outstanding request, and this flag still makes
      // CHECK_CONTINUE check the queues once more.
      firstPass = true;

// The run ends only when no request is outstanding and the last step was not a processed response.
CHECK_CONTINUE:
      if (_numRequest > 0 || firstPass)
        goto NEXT_PASS;

      _lastSequenceContext = null;

      // close a pending CloseMarker and go on:
      if (closeMarker != null)
      {
        // Close markers come in pairs: a normal marker requires a low-priority one. The entries
        // each marker held back go back to the queue they came from before closing continues.
        DbC.Assert(this, lowPrioCloseMarker != null, "lowPrioCloseMarker not found");

        while (closeMarker.UnexecutedTransactions.Count > 0)
          _transactions.Add(closeMarker.UnexecutedTransactions.Pop());

        while (lowPrioCloseMarker.UnexecutedTransactions.Count > 0)
          _transactionsLowPrio.Add(lowPrioCloseMarker.UnexecutedTransactions.Pop());

        // The low-priority count is reset, so the next run starts a fresh cycle.
        DbC.Assert(this, _lowPrioEnqueued == 0, "low prio enqueued after closing");
        _lowPrioEnqueued = 0;

        // This runs only after both queues have been refilled, so the closing logic sees every
        // entry the markers had withheld.
        closeMarker.ContinueClosing();
      }
      else DbC.Assert(this, lowPrioCloseMarker == null, "lowPrioCloseMarker found but closeMarker not!");

      // Every batch sent in this run must have been processed before the run is marked finished.
      DbC.Require(this, _numRequest == 0, "_numRequest is not zero when leaving Sequence_Work!");
      LogTrace.Method.TerminateNormally(this, "Sequence_Work");
      context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
      return;

// Saves the locals for resumption; the pop order at entry is the exact reverse of this push order.
SUSPEND:
      context.PushObject(closeMarker);
      context.PushObject(lowPrioCloseMarker);
      context.PushObject(list);
      context.PushObject(firstPass);
      context.PushObject(nextExecutionTime);
      context.PushObject(foundFirstTransaction);
      context.PushObject(transaction);
      context.PushObject(now);
      context.PushObject(timeDelta);
      context.PushObject(transList);
      context.PushObject(enterParameters);
    }

    /// <summary>
    /// Entry point for the coroutine runtime; Work has no parameters, so only the context is
    /// forwarded.
    /// </summary>
    [SequenceImplementationFound]
    private void Sequence_Work_Proxy_sequencework(SequenceContext context) {
      object[] parameters = context.SequenceParameters;

      Sequence_Work_Impl_sequencework(context);
    }

    /// <summary>
    /// Takes one executable entry. The low-priority queue is tried first while _lowPrioEnqueued is
    /// below _lowPriorityTransactionsPerCylce or a low-priority close marker is active; otherwise
    /// the normal queue is used. Close markers are kept through the ref arguments and never
    /// returned, and nextExecutionTime is filled only when null is returned.
    /// </summary>
    private TransactionEntry GetNextEnqueuedTransaction(ref CloseMarkerTransactionEntry closeMarker, ref CloseMarkerTransactionEntry lowPrioCloseMarker, out DateTime nextExecutionTime) {
      TransactionEntry transaction;

      nextExecutionTime = DateTime.MinValue;

      // While the connection is closed, cyclic entries are dropped before anything is chosen, so
      // they are never sent over a closed connection.
      if (!_connectionOpen)
        RemoveCyclicTransactions();
      
      // Example with a quota of 1: the first call takes a low-priority entry and the count becomes
      // 1; later calls skip this block and use the normal queue until the count drops or a
      // low-priority marker is active.
      if (_lowPrioEnqueued < _lowPriorityTransactionsPerCylce || lowPrioCloseMarker != null) {
        if (_transactionsLowPrio.Count > 0) {
          // An active low-priority marker is handed the queue before every pop.
          if (lowPrioCloseMarker != null)
            lowPrioCloseMarker.TakeTransactionsLowPrio(_transactionsLowPrio);
          
          transaction = _transactionsLowPrio.PopNextExecutable();
          DbC.Assert(this, (transaction == null) ||
                           (transaction is MonitorTransactionEntry) ||
                           (transaction is CloseMarkerTransactionEntry),
                           "Only monitor transactions may be low prio!");
          
          // A marker popped here becomes the active low-priority marker, takes over the remaining
          // low-priority entries, and yields no transaction.
          if (transaction is CloseMarkerTransactionEntry) {
            lowPrioCloseMarker = transaction as CloseMarkerTransactionEntry;
            lowPrioCloseMarker.TakeTransactionsLowPrio(_transactionsLowPrio);
            transaction = null;
          }
          
          if (transaction != null) {
            _lowPrioEnqueued++;
            DbC.Assert(this, _lowPrioEnqueued <= _lowPriorityTransactionsPerCylce, "Added too many Low-Prio Transaction");
          }
          // Once the low-priority queue held anything, the normal queue is not tried in this call,
          // even when the pop returned nothing.
          goto _endPriorityLow;
        }

        // The count returned by the normal marker is taken off _lowPrioEnqueued, which must not
        // fall below zero.
        if (closeMarker != null) {
          _lowPrioEnqueued -= closeMarker.TakeTransactions(_transactions, _lowPriorityTransactionsPerCylce);
          DbC.Assert(this, _lowPrioEnqueued >= 0, "Removed too many Low-Prio Transaction");
        }
      }
      
      transaction = _transactions.PopNextExecutable();
      // A close marker taken from the normal queue becomes the active marker and is never
      // executed.
      if (transaction is CloseMarkerTransactionEntry) {
        closeMarker = transaction as CloseMarkerTransactionEntry;
        _lowPrioEnqueued -= closeMarker.TakeTransactions(_transactions, _lowPriorityTransactionsPerCylce);
        DbC.Assert(this, _lowPrioEnqueued >= 0, "Removed too many Low-Prio Transaction");
        transaction = null;
      }

// With no transaction ready, the time of the head entry is reported, and the normal queue takes
// precedence over the low-priority one.
_endPriorityLow:
      if (transaction == null) {
        if (_transactions.Count != 0)
          nextExecutionTime = _transactions[0].GetNextExecutionTime();
        else if (_transactionsLowPrio.Count != 0)
          nextExecutionTime = _transactionsLowPrio[0].GetNextExecutionTime();
      }
      
      return transaction;
    }

    /// <summary>
    /// Drops cyclic entries from both queues. Only entries removed from the normal queue with
    /// Priority.Low reduce _lowPrioEnqueued; for example, a count of 2 with one such entry removed
    /// becomes 1.
    /// </summary>
    private void RemoveCyclicTransactions() {
      TransactionEntry[] removed = _transactions.RemoveAllCyclicTransactions();
      _transactionsLowPrio.RemoveAllCyclicTransactions();

      if (_lowPrioEnqueued > 0) {
        int lowPrioCountRemoved = 0;
        foreach (TransactionEntry trans in removed) {
          if (trans.Priority == PrireLin.Services.Implementation.Application.Communication.DeviceModelCommunicationService.CommunicationContext.Priority.Low) {
            DbC.Assert(this, lowPrioCountRemoved < _lowPriorityTransactionsPerCylce, "Removed too many low-prio transaction");
            lowPrioCountRemoved++;
          }
        }
        if (lowPrioCountRemoved > 0) {
          _lowPrioEnqueued -= lowPrioCountRemoved;
          DbC.Assert(this, _lowPrioEnqueued >= 0, "Removed too many Low-Prio Transaction");
        }
      }
    }

    /// <summary>
    /// Starts a child sequence for one batch; the parent's request id and the batch are stored as
    /// sequence parameters so that they are available again on resumption.
    /// </summary>
    private void Sequence_ExecuteTransactions(SequenceContext context, int parentSequenceRequestIdentifier, TransactionEntry[] transactions) {
      SequenceFunction compilerHandle = new SequenceFunction(Sequence_ExecuteTransactions_Proxy_sequenceexecutetransactions);

      if (context == null)
        context = new SequenceContext();
      if (context.IsDisposed())
        throw new ObjectDisposedException("SequenceContext", @"Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");

      context.ContextInformation.SequenceFunction = compilerHandle;
      object[] parameters = new object[2];
      parameters[0] = parentSequenceRequestIdentifier; parameters[1] = transactions;

      CoRoutine.ExecuteSequence(context, parameters);
    }

    /// <summary>
    /// Position 0 sends the batch and suspends; position 1 handles the response; any higher
    /// position means the run is finished.
    /// </summary>
    private void Sequence_ExecuteTransactions_Impl_sequenceexecutetransactions(SequenceContext context, int parentSequenceRequestIdentifier, TransactionEntry[] transactions) {
      TransactionRequestResponsePacket transactionRequestPacket = null;
      ExecuteTransactionsResponse response = null;
      DeviceTransactionBase[] transactionArray = null;
      TransactionRequestBase[] transactionRequestArray = null;

      if (context.ExecutionPosition < 0)
        throw new ExecutionNotStartedException();

      context.ExecutionState = SequenceContext.SequenceExecutionState.Executing;

      if (context.ExecutionPosition != 0) {
        response = (ExecuteTransactionsResponse)context.PopObject();
        transactionRequestPacket = (TransactionRequestResponsePacket)context.PopObject();
        transactionRequestArray = (TransactionRequestBase[])context.PopObject();
        transactionArray = (DeviceTransactionBase[])context.PopObject();
      }
      if (context.ExecutionPosition != 1) {
        if (context.ExecutionPosition > 1)
          throw new ExecutionFinishedException();

        if(CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();

        // Builds device transactions under this child's own request id, which is also the id the
        // send uses.
        transactionArray = GetTransactionRequests(transactions, context.RequestIdentifier );
        DbC.Assert(this, transactionArray!=null, "Sequence_Work: DeviceTransactionBase array is null");

        transactionRequestArray = DeviceTransactionBase.GetTransactionRequests(transactionArray);
        DbC.Assert(this, transactionRequestArray!=null, "Sequence_Work: TransactionRequestBase array is null");

        // _transactionRequestsPending essential, because later we need the DeviceTransactions to be notified:
        _transactionRequestsPending.AddRange(transactionArray);

        // The response is delivered to this child's request id and resumes it at position 1.
        _commServer.ExecuteTransactionsRequest(context.RequestIdentifier, _connectionHandle, null, transactionRequestArray);
        transactionRequestPacket = new TransactionRequestResponsePacket(transactionRequestArray, context.RequestIdentifier);

        // Packets are recorded in send order, and ProcessResponseQueue relies on that order.
        _transactionRequestPackets.Add(transactionRequestPacket);

        // One count per sent batch, so the counter always equals the number of packets.
        _numRequest++;
        DbC.Assert(this, _numRequest == _transactionRequestPackets.Count, "transactionRequestArrays count mismatch");

        context.Yield();
        if (context.WaitForResponse(1))
          goto SUSPEND;
        context.BreakAfterYield = true;
      }

      if(CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();
      DbC.AssertResponseType(this, context, typeof(ExecuteTransactionsResponse));
      response = (ExecuteTransactionsResponse)context.ExecutionResult.Result;

      // Marks the packet finished with the result code and responses; the actual processing is
      // left to the parent.
      transactionRequestPacket.ResponseReceived(response.ResponseCode, response.TransactionResponses);

      // Wakes the parent at whichever response Yield it is suspended on.
      CoRoutine.ContinueSequence(parentSequenceRequestIdentifier, new ProcessResponseResult(parentSequenceRequestIdentifier, response.ResponseCode));

      context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
      return;

SUSPEND:
      context.PushObject(transactionArray);
      context.PushObject(transactionRequestArray);
      context.PushObject(transactionRequestPacket);
      context.PushObject(response);
      // The parameters are stored again so that the proxy can pass them back when the sequence
      // resumes.
      context.SequenceParameters[0] = parentSequenceRequestIdentifier;
      context.SequenceParameters[1] = transactions;
    }

    [SequenceImplementationFound]
    private void Sequence_ExecuteTransactions_Proxy_sequenceexecutetransactions(SequenceContext context) {
      object[] parameters = context.SequenceParameters;

      Sequence_ExecuteTransactions_Impl_sequenceexecutetransactions(context, (int)parameters[0], (TransactionEntry[])parameters[1]);
    }

    /// <summary>
    /// Processes finished packets from the head and stops at the first unfinished one. Example:
    /// with A unfinished and B finished, nothing happens; once A finishes, A and then B are
    /// processed. Callers must ensure at least one packet exists.
    /// </summary>
    private void ProcessResponseQueue() {
      DbC.Require(this, _transactionRequestPackets.Count > 0, "_transactionRequestPackets is empty");

      bool removed;
      do {
        removed = false;
        TransactionRequestResponsePacket packet = _transactionRequestPackets[0];
        if (packet.Finished) {
          removed = true;

          _transactionRequestPackets.RemoveAt(0);
          ProcessResponse(packet.TransactionRequests, packet.RequestIdentifier, packet.Result, packet.TransactionResponses);
        }
      } while (removed && _transactionRequestPackets.Count > 0);
    }
    

    /// <summary>
    /// Handles one finished batch: it reports the overall result to _transactionErrorUI, answers
    /// each device transaction in order, and, if any response failed to convert, reports the last
    /// such failure and aborts the connection.
    /// </summary>
    private void ProcessResponse(TransactionRequestBase[] transactionRequests, int transactionId, CoDIAException resultEx, TransactionResponseBase[] transactionResponses) {
      LogTrace.Method.Enter(this, "ProcessResponse", transactionRequests, resultEx, transactionResponses);
      DbC.RequireParameterNotNull(this, transactionRequests);
      DbC.RequireParameterNotNull(this, resultEx);

      // nachfolgende Statements dienen der Sequenzierung:
      _numRequest--;
      DbC.Assert(this, _numRequest == _transactionRequestPackets.Count, "_transactionRequestPackets count mismatch");


      SequenceContext ctx = new SequenceContext(_sequenceDomainName);
      _transactionErrorUI.Sequence_TransactionResponseReceived(ctx, resultEx, transactionResponses, transactionRequests);
      // A context still in the Initial state would mean the call never ran as a sequence.
      DbC.Assert(this, ctx.ExecutionState != SequenceContext.SequenceExecutionState.Initial, "Seems like CoRoutineCompiler did not process the assembly of _transactionErrorUI");


      if (transactionResponses != null)
        DbC.Assert(this, _transactionRequestsPending.Count >= transactionResponses.Length, "_transactionRequestsPending.Count too low for TransactionResponse");

      CoDIAException lastConversionEx = CoDIAException.Success;
      // One pending device transaction is taken from the head for each request; batches are
      // processed in send order and added to the pending list in that same order, so the head
      // belongs to this batch.
      for (int i=0; i<transactionRequests.Length; i++) {
        DeviceTransactionBase DeviceTransactionBaseMember = _transactionRequestsPending[0];
        DbC.Assert(this, DeviceTransactionBaseMember!=null, "ProcessResponse: DeviceTransactionBaseArray in _transactionRequestsPending is null");
        _transactionRequestsPending.RemoveAt(0);


        CoDIAValue[] outputValues = null;
        CoDIAException singleResultEx = resultEx;
        // A failed batch result applies to every entry; conversion is skipped and the output
        // values stay null.
        if (singleResultEx.IsSuccess()) {
          TransactionResponseBase transactionResponse = null;
          // Without a response array, a null response is passed on for conversion.
          if (transactionResponses != null)
            transactionResponse = transactionResponses[i];
          try {
            singleResultEx = ProcessTransactionResponse(transactionId, transactionResponse, DeviceTransactionBaseMember, out outputValues);
          } catch (Exception ex) {
            singleResultEx = new ConversionFailedException("Exception while converting transaction response [" + transactionResponse + "]: " + ex.Message, ex, transactionResponse, DeviceTransactionBaseMember);
            lastConversionEx = singleResultEx;
            Log.Warn(this, singleResultEx.Message, singleResultEx.InnerException);
          }
        }

        // Every device transaction is answered exactly once, whether it succeeded or failed,
        // before it is finished.
        DeviceTransactionBaseMember.CommRequest.Response(outputValues, singleResultEx);
        TransactionFinished(DeviceTransactionBaseMember);
      }

      // The abort happens only after every entry in the batch has been answered.
      if (!lastConversionEx.IsSuccess()) {
        SequenceContext ctx2 = new SequenceContext(_sequenceDomainName);
        _transactionErrorUI.Sequence_TransactionResponseConversionFailed(ctx2, lastConversionEx, transactionResponses, transactionRequests);
        DbC.Assert(this, ctx2.ExecutionState != SequenceContext.SequenceExecutionState.Initial, "Seems like CoRoutineCompiler did not process the assembly of _transactionErrorUI");

        AbortOnConversionError();
      }
      LogTrace.Method.TerminateNormally(this, "ProcessResponse");
    }

    private void AbortOnConversionError() {
      // The handle is read before the close sequence starts, so the notification carries the
      // handle as it was when the failure happened.
      ConnectionHandle connectionHandle = _connectionHandle;

      Sequence_CloseParentOnConversionError(new SequenceContext(_sequenceDomainName));
      
      // The delegate is copied to a local so that the null check and the call use the same value.
      OnAbortConnectionDelegate closedDeli = OnAbortConnection;
      if (closedDeli != null) {
        closedDeli(connectionHandle, CreateAbortNotificationParametersFromOpenRequestParameters(_lastOpenRequestParameters));
      }
    }

    /// <summary>
    /// An entry is valid when each of its parameters is named by d or by an entry of
    /// otherDeviceParameters that has the same Context as d; a transaction with no parameters is
    /// always valid. The valid entry with the most parameters wins, ties keep the earlier one, and
    /// null is returned when none is valid. Example: A{x}, B{x,y}, C{x,z} with d naming x and y
    /// listed in the same context gives B.
    /// </summary>
    private Transaction FindBiggestWriteTransaction(Transaction[] possibleTransactions,
                                                    DeviceParameterDescription d,
                                                    List<DeviceParameterDescription> otherDeviceParameters) {
      LogTrace.Method.Enter(this, "FindBiggestWriteTransaction", possibleTransactions, d, otherDeviceParameters);
      
      bool[] isValidTransaction = new bool[possibleTransactions.Length];
      for (int t = 0; t < possibleTransactions.Length; t++) {
        isValidTransaction[t] = true;
        Transaction currentTrans = possibleTransactions[t];

        for (int mp = 0; mp < currentTrans.Parameters.Length; mp++) {
          bool exists = false;

          DeviceParameter deviceParameter = currentTrans.Parameters[mp].deviceParameter;

          // A name match with d needs no context check.
          if (d.DeviceParameterName == deviceParameter.name) {
            exists = true;
          }
          else {
            for (int op = 0; op < otherDeviceParameters.Count; op++) {
              DeviceParameterDescription parameterDescription = otherDeviceParameters[op];
              if (deviceParameter.name == parameterDescription.DeviceParameterName
                  && d.Context == parameterDescription.Context) {
                exists = true;
              }
            }
          }

          // A single parameter that is not covered rules out the whole transaction.
          if (!exists) {
            isValidTransaction[t] = false;
            break;
          }
        }
      }

      Transaction result = null;
      for (int t = 0; t < possibleTransactions.Length; t++) {
        Transaction currentTrans = possibleTransactions[t];
        if (isValidTransaction[t]) {
          // The strict comparison keeps the first of several equally large transactions.
          if (result == null || result.Parameters.Length < currentTrans.Parameters.Length) {
            result = currentTrans;
          }
        }
      }
      LogTrace.Method.TerminateNormally(this, "FindBiggestWriteTransaction", result);
      return result;
    }
  }
}

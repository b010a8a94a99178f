/*
 * Multiplexes one underlying communication connection among several clients: the first open
 * request opens the real connection through the manager callbacks, and each client, including that
 * first one, gets its own wrapping handle that refers to the shared one. Requests from clients are
 * checked against the table of active client handles and then forwarded to the parent server on
 * the shared handle. Replies are routed back to the client that asked. Each sequence can suspend
 * while it waits for a response and is re-entered at a numbered position. Per-handle counts of
 * outstanding forwarded requests let close and abort handling wait until every answer has arrived.
 * Shared-connection notifications are passed on to every active client.
 */
namespace PrireLin.Frameworks.BaseModules.CommunicationManager
{
  using System;
  using System.Collections;
  using PrireLin.Services.Infrastructure.ModuleTimerService;
  using PrireLin.Services.Application.Communication.DeviceModelCommunicationService;
  using BrinoLin.Services.Application.Communication;
  using BrinoLin.Services.Application.Communication.TransactionManagementService;
  using BrinoLin.Services.Application.Communication.CommunicationManagementService;
  using PrireLin.Services.Application.Communication.TransactionManagementService;

  using BrinoLin.Services;
  using BrinoLin.Services.Implementation;
  using BrinoLin.Services.Implementation.Clients.Application.Communication.CommunicationManagementService;
  using BrinoLin.Services.Implementation.Clients.Application.Communication.TransactionManagementService;
  using PrireLin.Services.Implementation.Application.Communication.DeviceModelCommunicationService;

  using BrinoLin.Infrastructure;
  using BrinoLin.Infrastructure.AsynchronousExecution;
  using BrinoLin.Infrastructure.Exceptions;
  using BrinoLin.Infrastructure.Logging;
  using BrinoLin.Infrastructure.DesignByContract;

  /// <summary>
  /// State machine whose Sequence_ overrides are run by the base class for each state and event;
  /// all mutable state lives in the fields below and is shared by every running sequence.
  /// </summary>
  internal class CommManagerStatemachineImpl : CommManagerStatemachine, IInstanceInfo
  {
    /// <summary>
    /// Each call builds a new mapper bound to this instance and the given sequence domain, so
    /// requests arriving through it are dispatched into this state machine's sequences.
    /// </summary>
    public IDeviceModelCommunicationServer GetDeviceModelCommServer(string sequenceDomain, 
      IDeviceModelCommunicationClient client)
    {
      return new DeviceModelCommServerSignalMapper(this, sequenceDomain, client);
    }

    public BrinoLin.Services.Application.Communication.TransactionManagementService.ITransactionManagementServer GetTransactionManagementCommServer(string sequenceDomain, 
      BrinoLin.Services.Application.Communication.TransactionManagementService.ITransactionManagementClient client)
    {
      return new TransactionManagementCommServerSignalMapper(this, sequenceDomain, client);
    }

    /// <summary>
    /// Returns a new client-side mapper for the sequence domain; like the server getters it holds
    /// no state of its own beyond what its base keeps.
    /// </summary>
    public IDeviceModelCommunicationClient GetClient(string sequenceDomain)
    {
      return new ClientSignalMapper(this, sequenceDomain);
    }

    /// <summary>
    /// Server mapper for device-model clients; the integer list handed to the base is passed
    /// through unchanged.
    /// </summary>
    private class DeviceModelCommServerSignalMapper : DeviceModelCommunicationServerSignalMapper
    {
      public DeviceModelCommServerSignalMapper(CommManagerStatemachineImpl target, string sequenceDomain, IDeviceModelCommunicationClient client)
        : base(target, sequenceDomain, client, 1, 9, 2, 4, 5, 6, 10)
      {
      }
    }

    /// <summary>
    /// Server mapper for transaction-management clients; it passes a shorter integer list to its
    /// base than the device-model mapper does.
    /// </summary>
    private class TransactionManagementCommServerSignalMapper : TransactionManagementServerSignalMapper
    {
      public TransactionManagementCommServerSignalMapper(CommManagerStatemachineImpl target, string sequenceDomain, BrinoLin.Services.Application.Communication.TransactionManagementService.ITransactionManagementClient client)
        : base(target, sequenceDomain, client, 1, 9, 2, 4)
      {
      }
    }

    /// <summary>
    /// Client-side mapper that feeds responses from the parent server back into this state machine.
    /// </summary>
    private class ClientSignalMapper : DeviceModelCommunicationClientSignalMapper
    {
      public ClientSignalMapper(CommManagerStatemachineImpl target, string sequenceDomain)
        : base(target, sequenceDomain, 3, 7, 8)
      {
      }     
    }

    /// <summary>
    /// Maps each client's own CommManagerHandle to the client object that opened it. The value is
    /// always an ITransactionManagementClient and may also be an IDeviceModelCommunicationClient,
    /// which is why the progress fan-out uses a cast with "as".
    /// </summary>
    readonly IDictionary _activeClientConnections = new Hashtable();
    /// <summary>
    /// Maps a client handle to the number of forwarded requests still waiting for an answer. A
    /// handle with no entry counts as zero, because TransactionResponseForHandle removes the entry
    /// when the count reaches zero.
    /// </summary>
    readonly IDictionary _pendingTransactionsCount = new Hashtable();
    /// <summary>
    /// Maps a client handle to the request identifier of the one sequence suspended in
    /// Sequence_WaitForPendingTransactionResponses for it; TransactionResponseForHandle uses that
    /// identifier to resume it.
    /// </summary>
    readonly IDictionary _waitingCoRoutines = new Hashtable();

    /// <summary>
    /// Server below this manager that receives every forwarded request, always addressed with the
    /// shared _handle rather than a client's handle.
    /// </summary>
    PrireLin.Services.Application.Communication.DeviceModelCommunicationService.IDeviceModelCommunicationServer _parent = null;
    /// <summary>
    /// Handle of the shared underlying connection. It is set when an open succeeds and reset to
    /// null on a failed open, a close, or an abort, and each CommManagerHandle is built around it.
    /// </summary>
    BrinoLin.Services.Application.Communication.ConnectionHandle _handle = null;

    /// <summary>
    /// Response data from the successful open, replayed to later clients that join the already open
    /// connection.
    /// </summary>
    OpenResponseParameters _openResponseParameters;

    readonly ICommunicationManagerCallbacks _commManagerCallbacks;

    /// <summary>
    /// Used only for SynchronizeRequest, which gives a sequence a response to wait for before it
    /// replies to a client.
    /// </summary>
    IModuleTimerServer _timerServer;

    /// <summary>
    /// Start of every step of the sequences below (written out as the CoRoutine compiler would):
    /// returns the position to resume at, 0 on the first call.
    /// </summary>
    private static int Resume(SequenceContext context, int lastPosition)
    {
      // A negative position means the sequence was never started; a position beyond lastPosition
      // means it already ran past its last resume point. Both are errors rather than silent
      // no-ops.
      if (context.ExecutionPosition < 0) throw new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.ExecutionNotStartedException();
      context.ExecutionState = SequenceContext.SequenceExecutionState.Executing;
      if (context.ExecutionPosition > lastPosition) throw new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.ExecutionFinishedException();
      return context.ExecutionPosition;
    }

    /// <summary>
    /// Waits for the response of the request just sent; true when the sequence is suspended and
    /// must return, to be called again at the given position.
    /// </summary>
    private static bool Suspend(SequenceContext context, int position)
    {
      // Yields and registers this position to resume at. When WaitForResponse reports that no wait
      // is needed, the sequence carries on inline and BreakAfterYield is set for the execution
      // framework.
      context.Yield();
      if (context.WaitForResponse(position)) return true;
      context.BreakAfterYield = true;
      return false;
    }

    private static void Done(SequenceContext context)
    {
      // Every sequence must reach this, or the framework still treats it as executing.
      context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
    }

    /// <summary>
    /// The callbacks are used only to open and close the shared connection; request forwarding goes
    /// through _parent, which SetParent must supply before any sequence runs.
    /// </summary>
    public CommManagerStatemachineImpl(ICommunicationManagerCallbacks commManagerCallbacks)
    {
      _commManagerCallbacks = commManagerCallbacks;
    }

    /// <summary>
    /// Must be called before any sequence that delays its reply, or _timerServer is null when
    /// SynchronizeRequest is used.
    /// </summary>
    public void SetTimerServer(IModuleTimerServer timerServer)
    {
      _timerServer = timerServer;
    }
    
    public void SetParent(PrireLin.Services.Application.Communication.DeviceModelCommunicationService.IDeviceModelCommunicationServer parent)
    {
      _parent = parent;
    }

    protected override void Sequence_CheckCloseConnectionInStateOpen(SequenceContext context, object[] args)
    {
      // Each public Sequence_ override just hands its _Impl method to ExecuteSequence, which
      // supplies the context and argument array on the first call and on every resume.
      ExecuteSequence(Sequence_CheckCloseConnectionInStateOpen_Impl, context, args);
    }

    private void Sequence_CheckCloseConnectionInStateOpen_Impl(SequenceContext context, object[] args)
    {

      // Resume limit 0: this check never suspends.
      int position = Resume(context, 0);

      ConnectionHandle handle;
      {
        handle = (ConnectionHandle)args[2];
      }


      // Result true means the close request is refused. That happens when other clients still
      // share the connection or when the handle is unknown. Example: with two active clients,
      // Count is 2 and the result is true. With one active client whose handle matches, the result
      // is false and the shared connection may be closed.
      if (_activeClientConnections.Count > 1 || handle == null || !_activeClientConnections.Contains(handle))
      {
        /* We cannot close the connection if there are still clients using it
                 * The request will be rejected
                 */
        context.SetSequenceResult(CoDIAException.Success, new object[] { true });
      }
      else
      {
        //We can and must close the connection
        context.SetSequenceResult(CoDIAException.Success, new object[] { false });
      }

      Done(context);
    }

    protected override void Sequence_CheckOpenRequest(SequenceContext context, object[] args)
    {
      ExecuteSequence(Sequence_CheckOpenRequest_Impl, context, args);
    }

    private void Sequence_CheckOpenRequest_Impl(SequenceContext context, object[] args)
    {

      // Highest resume position is 1, the wait for the open response.
      int position = Resume(context, 1);

      int requestIdentifier;
      BrinoLin.Services.Application.Communication.TransactionManagementService.ITransactionManagementClient client;
      int requestId;
      string lockReference;
      OpenRequestParameters openRequestParameters;
      BrinoLin.Services.Implementation.Clients.Application.Communication.CommunicationManagementService.CommunicationManagementClientData.OpenConnectionResponse response;
      ConnectionHandle handle;
      CoDIAException responseCode;
      {
        // Arguments are read again from args on every entry, since locals do not survive a
        // suspend.
        requestIdentifier = (int)args[0];
        client = (BrinoLin.Services.Application.Communication.TransactionManagementService.ITransactionManagementClient)args[1];
        requestId = (int)args[2];
        lockReference = (string)args[3];
        openRequestParameters = (OpenRequestParameters)args[4];
      }
      // On re-entry after the open answer, skip straight past the request so it is not sent twice.
      if (position == 1) goto YieldPoint1;

      Log.Info(this, "Opening connection");
      // Opens the shared connection in a child context so that its answer arrives as this
      // sequence's ExecutionResult.
      _commManagerCallbacks.Sequence_OpenConnection(context.NewChild(), context.RequestIdentifier, "DeviceModel-MergingCommManager", openRequestParameters, _parent, true);
      if (Suspend(context, 1)) return;

    YieldPoint1:

      {
        // The result is cast without a type assertion, so it must be an OpenConnectionResponse
        // even when the open failed.
        response = (BrinoLin.Services.Implementation.Clients.Application.Communication.CommunicationManagementService.CommunicationManagementClientData.OpenConnectionResponse)context.ExecutionResult.Result;
        handle = response.Handle;
        responseCode = response.ResponseCode;
      }

      if (context.ExecutionResult.IsSuccessful())
      {
        Log.Info(this, "Open connection successful");

        // Keeps the real handle internally and gives the client a wrapper, so that later clients
        // can share the same connection through their own handles.
        _handle = handle;
        _openResponseParameters = response.ResponseData;
        handle = new CommManagerHandle(lockReference, requestId, _handle);

        context.SetSequenceResult(CoDIAException.Success, new object[] { true });
        // Registering the wrapper makes this client the first active one; Hashtable.Add throws if
        // an equal key is already present.
        _activeClientConnections.Add(handle, client);
      }
      else
      {
        Log.Warn(this, "Open connection failed: " + context.ExecutionResult.ResponseCode);

        // On failure no shared handle is kept and the client gets a null handle, so nothing is
        // added to the active table.
        _handle = null;
        handle = null;

        context.SetSequenceResult(responseCode, new object[] { false });
      }



      // Reached on both paths, so the client always gets exactly one open response: the wrapping
      // handle on success, null on failure.
      client.OpenConnectionResponse(requestIdentifier, responseCode, handle, response.ResponseData);

      //Everything Done.
      Done(context);
    }

    protected override void Sequence_CheckCloseRequest(SequenceContext context, object[] args)
    {
      ExecuteSequence(Sequence_CheckCloseRequest_Impl, context, args);
    }

    private void Sequence_CheckCloseRequest_Impl(SequenceContext context, object[] args)
    {
      // Two resume points: after waiting for pending transactions, and after the close response.
      int position = Resume(context, 2);

      int requestIdentifier;
      BrinoLin.Services.Application.Communication.TransactionManagementService.ITransactionManagementClient client;
      ConnectionHandle handle;
      CloseRequestParameters parameters;
      BrinoLin.Services.Implementation.Clients.Application.Communication.CommunicationManagementService.CommunicationManagementClientData.CloseConnectionResponse response;
      {
        requestIdentifier = (int)args[0];
        client = (BrinoLin.Services.Application.Communication.TransactionManagementService.ITransactionManagementClient)args[1];
        handle = (ConnectionHandle)args[2];
        parameters = (CloseRequestParameters)args[3];
      }
      // Jumps to the step after the last completed wait so that neither the wait nor the close is
      // started again.
      if (position == 1) goto YieldPoint1;
      if (position == 2) goto YieldPoint2;

      // The caller must pass no close parameters; this manager always closes with null parameters
      // of its own.
      DbC.Require(this, parameters == null, "The manager has its own close parameters, do not supply any");

      //We must wait until all pending transactions have been closed
      Sequence_WaitForPendingTransactionResponses(context.NewChild(), handle);
      // The shared connection is closed only after every forwarded request on this client handle
      // has been answered, so no response arrives for a client that is already gone.
      if (Suspend(context, 1)) return;

    YieldPoint1:

      Log.Info(this, "Closing connection");

      // Closes the shared _handle, not the client's wrapper handle that arrived in args.
      _commManagerCallbacks.Sequence_CloseConnection(context.NewChild(), _handle, null, _parent, true);
      if (Suspend(context, 2)) return;

    YieldPoint2:
      DbC.AssertResponseType(this, context, typeof(BrinoLin.Services.Implementation.Clients.Application.Communication.CommunicationManagementService.CommunicationManagementClientData.CloseConnectionResponse));

      // The assertion above makes this cast safe for the rest of the step.
      response = (BrinoLin.Services.Implementation.Clients.Application.Communication.CommunicationManagementService.CommunicationManagementClientData.CloseConnectionResponse)context.ExecutionResult.Result;

      if (response.IsSuccessful())
        Log.Info(this, "Closed connection");
      else
        Log.Warn(this, "Closing connection failed (Race with ConnectionAborted?) Result: " + response.ResponseCode);

      // The sequence result is success even when the close failed; the real outcome reaches the
      // client only through response.ResponseCode below.
      context.SetSequenceResult(CoDIAException.Success, new object[] { true });

      // Clears shared state before replying. This sequence is expected only when the closing
      // client is the last one, which the assertion checks.
      _handle = null;
      _activeClientConnections.Remove(handle);

      DbC.Assert(this, _activeClientConnections.Count == 0, "Active clients hash is not empty");

      client.CloseConnectionResponse(requestIdentifier, response.ResponseCode, response.Parameters);

      //Everything Done.
      Done(context);
    }

    protected override void Sequence_CheckAbortRequest(SequenceContext context, object[] args)
    {
      ExecuteSequence(Sequence_CheckAbortRequest_Impl, context, args);
    }

    private void Sequence_CheckAbortRequest_Impl(SequenceContext context, object[] args)
    {
      // One resume point: the abort response from the parent.
      int position = Resume(context, 1);

      int requestIdentifier;
      BrinoLin.Services.Application.Communication.TransactionManagementService.ITransactionManagementClient client;
      ConnectionHandle handle;
      AbortRequestParameters parameters;
      BrinoLin.Services.Implementation.Clients.Application.Communication.CommunicationManagementService.CommunicationManagementClientData.AbortConnectionResponse response;
      {
        requestIdentifier = (int)args[0];
        client = (BrinoLin.Services.Application.Communication.TransactionManagementService.ITransactionManagementClient)args[1];
        handle = (ConnectionHandle)args[2];
        parameters = (AbortRequestParameters)args[3];
      }
      // On resume, skip past the abort request so it is sent once.
      if (position == 1) goto YieldPoint1;

      Log.Info(this, "Abort connection");

      ((BrinoLin.Services.Application.Communication.CommunicationManagementService.ICommunicationManagementServer)_parent).AbortConnectionRequest(context.RequestIdentifier, _handle, parameters);
      if (Suspend(context, 1)) return;

    YieldPoint1:

      DbC.AssertResponseType(this, context, typeof(BrinoLin.Services.Implementation.Clients.Application.Communication.CommunicationManagementService.CommunicationManagementClientData.AbortConnectionResponse));

      // The abort result is read from the context after the type assertion.
      response = (BrinoLin.Services.Implementation.Clients.Application.Communication.CommunicationManagementService.CommunicationManagementClientData.AbortConnectionResponse)context.ExecutionResult.Result;

      if (response.IsSuccessful())
        Log.Info(this, "Aborted connection");
      else
        Log.Warn(this, "Aborting connection failed (Race with ConnectionAborted?)");
      
      // As with close, the sequence result is always success and the client learns the parent's
      // outcome from response.ResponseCode.
      context.SetSequenceResult(CoDIAException.Success, new object[] { true });

      // Drops the shared handle and this client's entry; no other client is expected to remain.
      _handle = null;
      _activeClientConnections.Remove (handle);

      DbC.Assert(this, _activeClientConnections.Count == 0, "Active clients hash is not empty");

      client.AbortConnectionResponse(requestIdentifier, response.ResponseCode, response.Parameters);

      Done(context);
    }

    protected override void Sequence_CheckAbortedNotification(SequenceContext context, object[] args)
    {
      ExecuteSequence(Sequence_CheckAbortedNotification_Impl, context, args);
    }

    private void Sequence_CheckAbortedNotification_Impl(SequenceContext context, object[] args)
    {
      // One resume point, reused by each wait in the loop over pending handles.
      int position = Resume(context, 1);

      ConnectionHandle handle;
      AbortResponseParameters parameters;

      {
        handle = (ConnectionHandle)args[0];
        parameters = (AbortResponseParameters)args[1];
      }
      // Locals that must survive a suspend. Position 1 restores them from the context stack in the
      // reverse order of the pushes further down.
      ConnectionHandle[] pendingHandles = null;
      int pendingIndex = 0;
      if (position == 1)
      {
        pendingIndex = (int)context.PopObject();
        pendingHandles = (ConnectionHandle[])context.PopObject();
      }

      if (position == 0)
        Log.Info(this, "Connection AbortedNotification");
      
      /* Several connection handles could be open*/
      if (position == 1 || handle.Equals(_handle))
      {
        // The client notifications and the snapshot are made only on the first entry, so a resume
        // does not notify clients a second time.
        if (position == 0)
        {
        /* Notify all clients */
        foreach(ConnectionHandle clientHandle in _activeClientConnections.Keys)
        {
          BrinoLin.Services.Application.Communication.TransactionManagementService.ITransactionManagementClient client 
            = (BrinoLin.Services.Application.Communication.TransactionManagementService.ITransactionManagementClient)_activeClientConnections[clientHandle];

          client.ConnectionAbortedNotification(clientHandle, parameters);
        }

        /* Wait until all pending transactions are answered */
        ICollection pendingKeys = _pendingTransactionsCount.Keys;
        pendingHandles = new ConnectionHandle[pendingKeys.Count];
        pendingKeys.CopyTo(pendingHandles, 0);
        }
        else
          pendingIndex++;

        // Waits on one handle at a time. On suspend, the array and the current index are saved so
        // the loop can pick up where it stopped.
        for (; pendingIndex < pendingHandles.Length; pendingIndex++)
        {
          Sequence_WaitForPendingTransactionResponses(context.NewChild(), pendingHandles[pendingIndex]);
          if (Suspend(context, 1))
          {
            context.PushObject(pendingHandles);
            context.PushObject(pendingIndex);
            return;
          }
        }

        // Clients are removed only after all pending answers have arrived, so the responses routed
        // back in the meantime still find their clients.
        _activeClientConnections.Clear();
        context.SetSequenceResult(CoDIAException.Success, new object[] { true });
      }
      else
      {
        // A notification for any handle other than the shared one is only logged, and the result
        // is false.
        Log.Warn(this, "ConnectionAborted notification for unknown handle received: " + handle);

        context.SetSequenceResult(CoDIAException.Success, new object[] { false });
      }

      Done(context);
    }

    protected override void Sequence_OpenConnectionInStateOpen(SequenceContext context, object[] args)
    {
      ExecuteSequence(Sequence_OpenConnectionInStateOpen_Impl, context, args);
    }

    private void Sequence_OpenConnectionInStateOpen_Impl(SequenceContext context, object[] args)
    {
      // One resume point, for the timer synchronization before the reply.
      int position = Resume(context, 1);

      int requestIdentifier;
      BrinoLin.Services.Application.Communication.TransactionManagementService.ITransactionManagementClient client;
      int requestId;
      string lockReference;
      {
        requestIdentifier = (int)args[0];
        client = (BrinoLin.Services.Application.Communication.TransactionManagementService.ITransactionManagementClient)args[1];
        requestId = (int)args[2];
        lockReference = (string)args[3];
      }
      ConnectionHandle handle;
      // The wrapper handle made on the first entry is popped back so that the same handle is sent
      // in the reply; a new one is not made.
      if (position == 1)
      {
        handle = (ConnectionHandle)context.PopObject();
        goto YieldPoint1;
      }

      // Joins the already open shared connection; nothing is sent to the parent.
      handle = new CommManagerHandle(lockReference, requestId, _handle);

      context.SetSequenceResult(CoDIAException.Success, new object[] { true });
      // The client counts as active from this point, even before it has received its response.
      _activeClientConnections.Add(handle, client);

      _timerServer.SynchronizeRequest(context.RequestIdentifier);
      if (Suspend(context, 1))
      {
        // Saved for the resume at YieldPoint1, where it is popped again.
        context.PushObject(handle);
        return;
      }

    YieldPoint1:

      client.OpenConnectionResponse(requestIdentifier, CoDIAException.Success, handle, _openResponseParameters);

      //Everything Done.
      Done(context);

    }

    protected override void Sequence_CloseConnectionInStateOpen(SequenceContext context, object[] args)
    {
      ExecuteSequence(Sequence_CloseConnectionInStateOpen_Impl, context, args);
    }

    private void Sequence_CloseConnectionInStateOpen_Impl(SequenceContext context, object[] args)
    {
      // Resume points: 1 after the timer synchronization, 2 after waiting for pending
      // transactions.
      int position = Resume(context, 2);

      int requestIdentifier;
      BrinoLin.Services.Application.Communication.TransactionManagementService.ITransactionManagementClient client;
      ConnectionHandle handle;
      {
        requestIdentifier = (int)args[0];
        client = (BrinoLin.Services.Application.Communication.TransactionManagementService.ITransactionManagementClient)args[1];
        handle = (ConnectionHandle)args[2];
      }
      if (position == 0)
      {
      // The reply is delayed until the timer server answers, so the response is not given from the
      // very first step.
      _timerServer.SynchronizeRequest(context.RequestIdentifier);
      if (Suspend(context, 1)) return;
      }

      // Position 2 skips the check because the handle was already found valid before the wait. At
      // positions 0 and 1 the handle is checked only now, after the synchronization.
      if (position == 2 || handle != null && _activeClientConnections.Contains(handle))
      {
        // Starts the wait only if it has not already run; a resume at 2 goes straight to the
        // reply.
        if (position <= 1)
        {
        Sequence_WaitForPendingTransactionResponses(context.NewChild(), handle);
        if (Suspend(context, 2)) return;
        }
                
        /* Valid handle, remove it from active clients*/
        client.CloseConnectionResponse(requestIdentifier, CoDIAException.Success, null);
        // Only the client entry is removed; the shared connection stays open for the other
        // clients.
        _activeClientConnections.Remove(handle);
      }
      else
      {
        Log.Warn(this, "Reject CloseConnectionRequest with invalid handle: " + handle);

        // A null or unknown handle is refused with an InvalidConnectionHandleException, and the
        // active table is left as it was.
        client.CloseConnectionResponse(requestIdentifier, new InvalidConnectionHandleException("Invalid handle"), null);
      }

      //Everything Done.
      Done(context);
    }

    protected override void Sequence_ExecuteTransactionsInStateOpen(SequenceContext context, object[] args)
    {
      ExecuteSequence(Sequence_ExecuteTransactionsInStateOpen_Impl, context, args);
    }

    private void Sequence_ExecuteTransactionsInStateOpen_Impl(SequenceContext context, object[] args)
    {
      int position = Resume(context, 1);

      int requestIdentifier;
      BrinoLin.Services.Application.Communication.TransactionManagementService.ITransactionManagementClient client;
      ConnectionHandle handle;
      string lockReference;
      TransactionRequestBase[] transactions;
      {
        requestIdentifier = (int)args[0];
        client = (BrinoLin.Services.Application.Communication.TransactionManagementService.ITransactionManagementClient)args[1];
        handle = (ConnectionHandle)args[2];
        lockReference = (string)args[3];
        transactions = (TransactionRequestBase[])args[4];
      }
      // A valid handle hands the work to a separate sequence with a fresh context in the same
      // domain. This sequence therefore finishes at once and does not wait for the parent's
      // answer.
      if (position == 0 && handle != null && _activeClientConnections.Contains(handle))
      {
        Sequence_ExecuteTransactions(new SequenceContext(context.ContextInformation.SequenceDomainName), requestIdentifier, client, handle, lockReference, transactions);
      }
      else
      {
        // Only an invalid handle leads to a suspend, so position 1 always comes back to this
        // branch and skips the checks.
        if (position == 0)
        {
        Log.Warn(this, "Reject ExecuteTransactions with invalid handle: " + handle);

        _timerServer.SynchronizeRequest(context.RequestIdentifier);
        if (Suspend(context, 1)) return;
        }

        // The refusal carries the client's handle back unchanged, with no transaction responses.
        client.ExecuteTransactionsResponse(requestIdentifier, new InvalidConnectionHandleException("Invalid Handle"), handle, null);
      }

      Done(context);
    }


    private void Sequence_ExecuteTransactions(SequenceContext context, int requestId, BrinoLin.Services.Application.Communication.TransactionManagementService.ITransactionManagementClient client, ConnectionHandle handle, string lockReference, TransactionRequestBase[] transactions)
    {
      ExecuteSequence(Sequence_ExecuteTransactions_Impl, context, new object[] { requestId, client, handle, lockReference, transactions });
    }

    private void Sequence_ExecuteTransactions_Impl(SequenceContext context, object[] args)
    {
      // One resume point: the parent's ExecuteTransactionsResponse.
      int position = Resume(context, 1);
      int requestId = (int)args[0];
      BrinoLin.Services.Application.Communication.TransactionManagementService.ITransactionManagementClient client = (BrinoLin.Services.Application.Communication.TransactionManagementService.ITransactionManagementClient)args[1];
      ConnectionHandle handle = (ConnectionHandle)args[2];
      string lockReference = (string)args[3];
      TransactionRequestBase[] transactions = (TransactionRequestBase[])args[4];
      if (position == 1) goto YieldPoint1;

      BrinoLin.Services.Implementation.Clients.Application.Communication.TransactionManagementService.TransactionManagementClientData.ExecuteTransactionsResponse response;

      // Counts this request against the client handle before it is forwarded, so a close or abort
      // that starts meanwhile waits for the answer.
      TransactionRequestForHandle(handle);
      // Forwarded on the shared handle under this child sequence's own request identifier, so the
      // answer comes back to this context.
      _parent.ExecuteTransactionsRequest(context.RequestIdentifier, _handle, lockReference, transactions);
      if (Suspend(context, 1)) return;

    YieldPoint1:

      DbC.AssertResponseType(this, context, typeof(BrinoLin.Services.Implementation.Clients.Application.Communication.TransactionManagementService.TransactionManagementClientData.ExecuteTransactionsResponse));

      response = (BrinoLin.Services.Implementation.Clients.Application.Communication.TransactionManagementService.TransactionManagementClientData.ExecuteTransactionsResponse)context.ExecutionResult.Result;

      // The client gets its own handle back with the parent's response code and responses.
      client.ExecuteTransactionsResponse(requestId, response.ResponseCode, handle, response.TransactionResponses);
      // Decremented only after the client has been answered. When this was the last outstanding
      // request, any waiting close or abort sequence is resumed here.
      TransactionResponseForHandle(handle);
      Done(context);
    }

    protected override void Sequence_ReadDeviceParametersRequestInStateOpen(SequenceContext context, object[] args)
    {
      ExecuteSequence(Sequence_ReadDeviceParametersRequestInStateOpen_Impl, context, args);
    }

    private void Sequence_ReadDeviceParametersRequestInStateOpen_Impl(SequenceContext context, object[] args)
    {
      int position = Resume(context, 1);

      int requestIdentifier;
      IDeviceModelCommunicationClient client;
      ConnectionHandle handle;
      int clientRef;
      DeviceParameterDescription[] deviceParameters;
      {
        requestIdentifier = (int)args[0];
        client = (IDeviceModelCommunicationClient)args[1];
        handle = (ConnectionHandle)args[2];
        clientRef = (int)args[3];
        deviceParameters = (DeviceParameterDescription[])args[4];
      }
      // Same pattern as for transactions: a valid handle runs the read in its own sequence, and an
      // invalid one gets a delayed refusal.
      if (position == 0 && handle != null && _activeClientConnections.Contains(handle))
      {
        Sequence_ReadDeviceParameters(new SequenceContext(context.ContextInformation.SequenceDomainName), requestIdentifier, client, handle, clientRef, deviceParameters);
      }
      else
      {
        if (position == 0)
        {
        Log.Warn(this, "Reject ReadDeviceParameters with invalid handle: " + handle);

        _timerServer.SynchronizeRequest(context.RequestIdentifier);
        if (Suspend(context, 1)) return;
        }

        // The refusal echoes clientRef so the client can match it to its request.
        client.ReadDeviceParametersResponse(requestIdentifier, new InvalidConnectionHandleException("Invalid Handle"), handle, clientRef, null);
      }

      Done(context);
    }


    private void Sequence_ReadDeviceParameters(SequenceContext context, int requestId, IDeviceModelCommunicationClient client, ConnectionHandle handle, int clientRef, DeviceParameterDescription[] deviceParameters)
    {
      ExecuteSequence(Sequence_ReadDeviceParameters_Impl, context, new object[] { requestId, client, handle, clientRef, deviceParameters });
    }

    private void Sequence_ReadDeviceParameters_Impl(SequenceContext context, object[] args)
    {
      // One resume point: the parent's read response.
      int position = Resume(context, 1);
      int requestId = (int)args[0];
      IDeviceModelCommunicationClient client = (IDeviceModelCommunicationClient)args[1];
      ConnectionHandle handle = (ConnectionHandle)args[2];
      int clientRef = (int)args[3];
      DeviceParameterDescription[] deviceParameters = (DeviceParameterDescription[])args[4];
      if (position == 1) goto YieldPoint1;

      PrireLin.Services.Implementation.Application.Communication.DeviceModelCommunicationService.DeviceModelCommunicationClientData.ReadDeviceParametersResponse response;

      // Counted as pending before forwarding, and counted down again only after the client has
      // been answered below.
      TransactionRequestForHandle(handle);
      // The parent sees the shared handle, while the client's handle is kept in args so the reply
      // can carry it.
      _parent.ReadDeviceParametersRequest(context.RequestIdentifier, _handle, clientRef, deviceParameters);
      if (Suspend(context, 1)) return;

    YieldPoint1:

      response = context.GetResult<PrireLin.Services.Implementation.Application.Communication.DeviceModelCommunicationService.DeviceModelCommunicationClientData.ReadDeviceParametersResponse>();

      client.ReadDeviceParametersResponse(requestId, response.ResponseCode, handle, clientRef, response.DeviceParameters);
      TransactionResponseForHandle(handle);
      Done(context);
    }

    protected override void Sequence_WriteDeviceParametersRequestInStateOpen(SequenceContext context, object[] args)
    {
      ExecuteSequence(Sequence_WriteDeviceParametersRequestInStateOpen_Impl, context, args);
    }

    private void Sequence_WriteDeviceParametersRequestInStateOpen_Impl(SequenceContext context, object[] args)
    {
      int position = Resume(context, 1);

      int requestIdentifier;
      IDeviceModelCommunicationClient client;
      ConnectionHandle handle;
      int clientRef;
      DeviceParameterValue[] deviceParameters;
      {
        requestIdentifier = (int)args[0];
        client = (IDeviceModelCommunicationClient)args[1];
        handle = (ConnectionHandle)args[2];
        clientRef = (int)args[3];
        deviceParameters = (DeviceParameterValue[])args[4];
      }
      // Valid handles are handed to a separate write sequence; otherwise the request is refused
      // after the timer synchronization.
      if (position == 0 && handle != null && _activeClientConnections.Contains(handle))
      {
        Sequence_WriteDeviceParameters(new SequenceContext(context.ContextInformation.SequenceDomainName), requestIdentifier, client, handle, clientRef, deviceParameters);
      }
      else
      {
        if (position == 0)
        {
        Log.Warn(this, "Reject WriteDeviceParameters with invalid handle: " + handle);

        _timerServer.SynchronizeRequest(context.RequestIdentifier);
        if (Suspend(context, 1)) return;
        }

        // Refusal with the client's own handle and clientRef and no parameter values.
        client.WriteDeviceParametersResponse(requestIdentifier, new InvalidConnectionHandleException("Invalid Handle"), handle, clientRef, null);
      }

      Done(context);
    }


    private void Sequence_WriteDeviceParameters(SequenceContext context, int requestId, IDeviceModelCommunicationClient client, ConnectionHandle handle, int clientRef, DeviceParameterValue[] deviceParameters)
    {
      ExecuteSequence(Sequence_WriteDeviceParameters_Impl, context, new object[] { requestId, client, handle, clientRef, deviceParameters });
    }

    private void Sequence_WriteDeviceParameters_Impl(SequenceContext context, object[] args)
    {
      int position = Resume(context, 1);
      int requestId = (int)args[0];
      IDeviceModelCommunicationClient client = (IDeviceModelCommunicationClient)args[1];
      ConnectionHandle handle = (ConnectionHandle)args[2];
      int clientRef = (int)args[3];
      DeviceParameterValue[] deviceParameters = (DeviceParameterValue[])args[4];
      if (position == 1) goto YieldPoint1;

      PrireLin.Services.Implementation.Application.Communication.DeviceModelCommunicationService.DeviceModelCommunicationClientData.WriteDeviceParametersResponse response;

      // Counted as pending so that close and abort handling can wait for this write to be
      // answered.
      TransactionRequestForHandle(handle);
      _parent.WriteDeviceParametersRequest(context.RequestIdentifier, _handle, clientRef, deviceParameters);
      if (Suspend(context, 1)) return;

    YieldPoint1:

      response = context.GetResult<PrireLin.Services.Implementation.Application.Communication.DeviceModelCommunicationService.DeviceModelCommunicationClientData.WriteDeviceParametersResponse>();

      // The parameter values returned are whatever the parent put into its response.
      client.WriteDeviceParametersResponse(requestId, response.ResponseCode, handle, clientRef, response.DeviceParameters);
      TransactionResponseForHandle(handle);

      Done(context);
    }

    private void Sequence_WaitForPendingTransactionResponses(SequenceContext context, ConnectionHandle handle)
    {
      ExecuteSequence(Sequence_WaitForPendingTransactionResponses_Impl, context, new object[] { handle });
    }

    private void Sequence_WaitForPendingTransactionResponses_Impl(SequenceContext context, object[] args)
    {
      int position = Resume(context, 1);
      ConnectionHandle handle = (ConnectionHandle)args[0];

      // Only one sequence may wait per handle, because _waitingCoRoutines holds a single request
      // identifier for each handle.
      if (position == 0)
      DbC.Require(this, handle != null && !_waitingCoRoutines.Contains(handle), "There is already someone waiting");

      // With no pending entry the sequence finishes at once without suspending. That is the usual
      // case for a handle that never forwarded a request.
      if (position == 1 || _pendingTransactionsCount.Contains(handle))
      {
        if (position == 0)
        {
        Log.Debug(this, "Waiting for pending transaction for handle: " + handle);
        // Registered before suspending, so TransactionResponseForHandle can find this sequence and
        // continue it when the count drops to zero.
        _waitingCoRoutines.Add(handle, context.RequestIdentifier);
        if (Suspend(context, 1)) return;
        }

        // Runs after resuming, or straight after the suspend when no wait was needed. The entry is
        // removed either way, so a later wait on the same handle is allowed.
        _waitingCoRoutines.Remove(handle);
        Log.Debug(this, "Done waiting for pending transaction for handle: " + handle);

        // By the time this sequence is resumed, the last response has removed the count entry.
        DbC.Require(this, !_pendingTransactionsCount.Contains(handle), "Still pending transactions???");
      }

      Done(context);
    }

    private void TransactionRequestForHandle(ConnectionHandle handle)
    {
      // A missing entry counts as zero. Example: the first request on a handle stores 1, and a
      // second request before any answer stores 2.
      int transactions = 0;
      if (handle != null && _pendingTransactionsCount.Contains(handle))
        transactions = (int)_pendingTransactionsCount[handle];

      transactions++;

      _pendingTransactionsCount[handle] = transactions;
    }

    private void TransactionResponseForHandle(ConnectionHandle handle)
    {
      // Counts down one answered request. Continuing the example, the first answer stores 1 and
      // the second reaches 0.
      int transactions = 0;
      if (handle != null && _pendingTransactionsCount.Contains(handle))
        transactions = (int)_pendingTransactionsCount[handle];

      transactions--;

      // At zero the entry is removed rather than stored, so the Contains checks elsewhere stay
      // false for a handle with no requests in flight.
      if (transactions == 0)
        _pendingTransactionsCount.Remove(handle);
      else
        _pendingTransactionsCount[handle] = transactions;

      // At zero, a sequence suspended in Sequence_WaitForPendingTransactionResponses for this
      // handle is continued through its stored request identifier.
      if (transactions == 0 && handle != null && _waitingCoRoutines.Contains(handle))
        CoRoutine.ContinueSequence((int)_waitingCoRoutines[handle]);
    }


    protected override void Sequence_GetConnectionState(SequenceContext context, object[] args)
    {
      ExecuteSequence(Sequence_GetConnectionState_Impl, context, args);
    }

    private void Sequence_GetConnectionState_Impl(SequenceContext context, object[] args)
    {
      int position = Resume(context, 1);

      int requestIdentifier;
      IDeviceModelCommunicationClient client;
      ConnectionHandle handle;
      PrireLin.Services.Implementation.Application.Communication.DeviceModelCommunicationService.DeviceModelCommunicationClientData.GetConnectionStateResponse response;
      {
        requestIdentifier = (int)args[0];
        client = (IDeviceModelCommunicationClient)args[1];
        handle = (ConnectionHandle)args[2];
      }


      // On resume the handle check is skipped, since the request was forwarded only after that
      // check had passed.
      if (position == 1 || handle != null && _activeClientConnections.Contains(handle))
      {
        if (position == 0)
        {
        // The state query counts as a pending request too, so a close that starts meanwhile waits
        // for it.
        TransactionRequestForHandle(handle);
        _parent.GetConnectionStateRequest(context.RequestIdentifier, _handle);
        if (Suspend(context, 1)) return;
        }

        response = context.GetResult<PrireLin.Services.Implementation.Application.Communication.DeviceModelCommunicationService.DeviceModelCommunicationClientData.GetConnectionStateResponse>();

        client.GetConnectionStateResponse(requestIdentifier, response.ResponseCode,  response.State);
        TransactionResponseForHandle(handle);
      }
      else
        client.GetConnectionStateResponse(requestIdentifier, CoDIAException.Success, EGetConnectionState.CONNECTION_NOT_ESTABLISHED);

      Done(context);
    }


    protected override void Sequence_ReadMultipleProgressNotificationInStateOpen(SequenceContext context, object[] args)
    {
      ExecuteSequence(Sequence_ReadMultipleProgressNotificationInStateOpen_Impl, context, args);
    }

    private void Sequence_ReadMultipleProgressNotificationInStateOpen_Impl(SequenceContext context, object[] args)
    {
      int position = Resume(context, 0);

      ConnectionHandle handle;
      int overallProgress, deviceProgress, currentDevice;
      {
        handle = (ConnectionHandle)args[0];
        overallProgress = (int)args[1];
        deviceProgress = (int)args[2];
        currentDevice = (int)args[3];
      }

      // Progress is passed on only when it concerns the shared connection. A null or other handle
      // is logged, and the result is false.
      if (handle != null && handle.Equals(_handle))
      {
        foreach(ConnectionHandle clientHandle in _activeClientConnections.Keys)
        {
          // Clients that are only transaction-management clients fail the "as" cast and receive no
          // progress.
          IDeviceModelCommunicationClient client = _activeClientConnections[clientHandle] as IDeviceModelCommunicationClient;

          if(client != null)
            client.ReadMultipleProgressNotification (clientHandle, overallProgress, deviceProgress, currentDevice);
        }
        context.SetSequenceResult(CoDIAException.Success, new object[] { true });
      }
      else
      {
        Log.Warn(this, "ReadMultipleProgressNotification notification for unknown handle received: " + handle);

        context.SetSequenceResult(CoDIAException.Success, new object[] { false });
      }

      Done(context);
    }


    protected override void Sequence_WriteMultipleProgressNotificationInStateOpen(SequenceContext context, object[] args)
    {
      ExecuteSequence(Sequence_WriteMultipleProgressNotificationInStateOpen_Impl, context, args);
    }

    private void Sequence_WriteMultipleProgressNotificationInStateOpen_Impl(SequenceContext context, object[] args)
    {
      int position = Resume(context, 0);

      ConnectionHandle handle;
      int overallProgress, deviceProgress, currentDevice;
      {
        handle = (ConnectionHandle)args[0];
        overallProgress = (int)args[1];
        deviceProgress = (int)args[2];
        currentDevice = (int)args[3];
      }

      // Same filtering and fan-out as for read progress, using the write progress callback.
      if (handle != null && handle.Equals(_handle))
      {
        foreach(ConnectionHandle clientHandle in _activeClientConnections.Keys)
        {
          IDeviceModelCommunicationClient client = _activeClientConnections[clientHandle] as IDeviceModelCommunicationClient;

          if(client != null)
            client.WriteMultipleProgressNotification (clientHandle, overallProgress, deviceProgress, currentDevice);
        }
        context.SetSequenceResult(CoDIAException.Success, new object[] { true });
      }
      else
      {
        Log.Warn(this, "WriteMultipleProgressNotification notification for unknown handle received: " + handle);

        context.SetSequenceResult(CoDIAException.Success, new object[] { false });
      }

      Done(context);
    }

      
    protected override void Sequence_RejectReadDeviceParameters(SequenceContext context, object[] args)
    {
      ExecuteSequence(Sequence_RejectReadDeviceParameters_Impl, context, args);
    }

    private void Sequence_RejectReadDeviceParameters_Impl(SequenceContext context, object[] args)
    {
      // One resume point, after the timer synchronization.
      int position = Resume(context, 1);

      int requestIdentifier;
      IDeviceModelCommunicationClient client;
      ConnectionHandle handle;
      int clientRef;
      {
        requestIdentifier = (int)args[0];
        client = (IDeviceModelCommunicationClient)args[1];
        handle = (ConnectionHandle)args[2];
        clientRef = (int)args[3];
      }
      if (position == 1) goto YieldPoint1;


      Log.Warn(this, "Reject ReadDeviceParameters (wrong state). Handle: " + handle);

      // The refusal, sent because the request came in the wrong state, goes out only after the
      // timer server has answered.
      _timerServer.SynchronizeRequest(context.RequestIdentifier);
      if (Suspend(context, 1)) return;

    YieldPoint1:

      client.ReadDeviceParametersResponse(requestIdentifier, new InvalidConnectionHandleException("Invalid handle"), handle, clientRef, null);

      Done(context);
    }

    protected override void Sequence_RejectWriteDeviceParametersRequest(SequenceContext context, object[] args)
    {
      ExecuteSequence(Sequence_RejectWriteDeviceParametersRequest_Impl, context, args);
    }

    private void Sequence_RejectWriteDeviceParametersRequest_Impl(SequenceContext context, object[] args)
    {
      int position = Resume(context, 1);

      int requestIdentifier;
      IDeviceModelCommunicationClient client;
      ConnectionHandle handle;
      int clientRef;
      {
        requestIdentifier = (int)args[0];
        client = (IDeviceModelCommunicationClient)args[1];
        handle = (ConnectionHandle)args[2];
        clientRef = (int)args[3];
      }
      if (position == 1) goto YieldPoint1;


      Log.Warn(this, "Reject WriteDeviceParametersRequest (wrong state). Handle: " + handle);

      // Same delayed refusal for writes in the wrong state.
      _timerServer.SynchronizeRequest(context.RequestIdentifier);
      if (Suspend(context, 1)) return;

    YieldPoint1:

      client.WriteDeviceParametersResponse(requestIdentifier, new InvalidConnectionHandleException("Invalid handle"), handle, clientRef, null);

      Done(context);
    }

    protected override void Sequence_RejectTransaction(SequenceContext context, object[] args)
    {
      ExecuteSequence(Sequence_RejectTransaction_Impl, context, args);
    }

    private void Sequence_RejectTransaction_Impl(SequenceContext context, object[] args)
    {
      int position = Resume(context, 1);

      int requestIdentifier;
      BrinoLin.Services.Application.Communication.TransactionManagementService.ITransactionManagementClient client;
      ConnectionHandle handle;
      {
        requestIdentifier = (int)args[0];
        client = (BrinoLin.Services.Application.Communication.TransactionManagementService.ITransactionManagementClient)args[1];
        handle = (ConnectionHandle)args[2];
      }
      if (position == 1) goto YieldPoint1;


      Log.Warn(this, "Reject Transactions (wrong state). Handle: " + handle);

      // Same delayed refusal for transactions in the wrong state.
      _timerServer.SynchronizeRequest(context.RequestIdentifier);
      if (Suspend(context, 1)) return;

    YieldPoint1:

      client.ExecuteTransactionsResponse(requestIdentifier, new InvalidConnectionHandleException("Invalid handle"), handle, null);

      Done(context);
    }


    protected override void Sequence_RejectCloseConnectionRequest(SequenceContext context, object[] args)
    {
      ExecuteSequence(Sequence_RejectCloseConnectionRequest_Impl, context, args);
    }

    private void Sequence_RejectCloseConnectionRequest_Impl(SequenceContext context, object[] args)
    {
      int position = Resume(context, 1);

      int requestIdentifier;
      BrinoLin.Services.Application.Communication.TransactionManagementService.ITransactionManagementClient client;
      ConnectionHandle handle;
      CloseRequestParameters parameters;
      {
        requestIdentifier = (int)args[0];
        client = (BrinoLin.Services.Application.Communication.TransactionManagementService.ITransactionManagementClient)args[1];
        handle = (ConnectionHandle)args[2];
        parameters = (CloseRequestParameters)args[3];
      }
      if (position == 1) goto YieldPoint1;


      Log.Warn(this, "Reject CloseConnectionReqest (wrong state). Handle: " + handle + " Parameters: " + parameters);

      // Same delayed refusal for closes in the wrong state. The close parameters are only logged.
      _timerServer.SynchronizeRequest(context.RequestIdentifier);
      if (Suspend(context, 1)) return;

    YieldPoint1:

      client.CloseConnectionResponse(requestIdentifier, new InvalidConnectionHandleException("Invalid Handle"), null);

      Done(context);
    }

    protected override void Sequence_RejectConnectionAbortedNotification(SequenceContext context, object[] args)
    {
      ExecuteSequence(Sequence_RejectConnectionAbortedNotification_Impl, context, args);
    }

    private void Sequence_RejectConnectionAbortedNotification_Impl(SequenceContext context, object[] args)
    {
      // Resume limit 0: a notification in the wrong state is only logged, and no one is answered.
      int position = Resume(context, 0);

      ConnectionHandle handle;
      AbortResponseParameters parameters;
      {
        handle = (ConnectionHandle)args[0];
        parameters = (AbortResponseParameters)args[1];
      }

      Log.Warn(this, "Ignored ConnectionAbortedNotification (wrong state). Handle: " + handle + " Parameters: " + parameters);


      Done(context);
    }

    protected override void Sequence_RejectAbortConnectionRequest(SequenceContext context, object[] args)
    {
      ExecuteSequence(Sequence_RejectAbortConnectionRequest_Impl, context, args);
    }

    private void Sequence_RejectAbortConnectionRequest_Impl(SequenceContext context, object[] args)
    {
      int position = Resume(context, 1);

      int requestIdentifier;
      BrinoLin.Services.Application.Communication.TransactionManagementService.ITransactionManagementClient client;
      ConnectionHandle handle;
      AbortRequestParameters parameters;
      {
        requestIdentifier = (int)args[0];
        client = (BrinoLin.Services.Application.Communication.TransactionManagementService.ITransactionManagementClient)args[1];
        handle = (ConnectionHandle)args[2];
        parameters = (AbortRequestParameters)args[3];
      }
      if (position == 1) goto YieldPoint1;

      Log.Warn(this, "Ignored AbortConnectionRequest (wrong state). Handle: " + handle + " Parameters: " + parameters);

      // Delayed refusal of an abort in the wrong state; the shared connection is left untouched.
      _timerServer.SynchronizeRequest(context.RequestIdentifier);
      if (Suspend(context, 1)) return;

    YieldPoint1:

      client.AbortConnectionResponse(requestIdentifier, new InvalidConnectionHandleException("Invalid handle"), null);

      Done(context);
    }

    protected override void Sequence_Ignore(SequenceContext context, object[] args)
    {
      ExecuteSequence(Sequence_Ignore_Impl, context, args);
    }

    private void Sequence_Ignore_Impl(SequenceContext context, object[] args)
    {
      // Accepts the event and finishes at once, without logging or replying.
      int position = Resume(context, 0);


      Done(context);
    }


    /// <summary>
    /// Describes this instance by the state machine's current state name.
    /// </summary>
    string IInstanceInfo.ContextInfo ()
    {
      return "State: " + CurrentStateName;
    }
  }
}

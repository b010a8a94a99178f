/*
 * Runs Profinet connections on one background thread, fed by a locked FIFO of requests that the
 * public request methods fill from any caller thread. The thread takes one request per loop pass,
 * runs the open, close, abort, transaction or shutdown logic, and sends each result back through
 * the client set by SetClient. After every pass it sends keep-alive reads on idle connections and
 * drops those that do not answer. Each time the set of open connections may have changed, a
 * synchronous sequence opens or closes a placeholder connection on the optional dummy parent: it
 * is opened when the first connection appears and closed when the last one goes. Dispose queues a
 * shutdown request and waits for the thread to finish.
 */
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Infrastructure.Logging;
using BrinoLin.Services.Application.Communication;
using BrinoLin.Services.Application.Communication.CommunicationManagementService;
using BrinoLin.Services.Application.Communication.TransactionManagementService;
using BrinoLin.Services.Implementation;
using BrinoLin.Services.Implementation.Clients.Application.Communication.CommunicationManagementService;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net;
using System.Threading;
using PrireLin.Services.ProtocolSpecific.Profinet;
using PrireLin.Services.Application.Communication.TransactionManagementService;

namespace PrireLin.Components.ProfinetCommServer
{
    public class ProfinetTransactionManager : ServiceBase,
                                 BrinoLin.Services.Application.Communication.TransactionManagementService.ITransactionManagementServer,
                                 BrinoLin.Services.Application.Communication.CommunicationManagementService.ICommunicationManagementServer
    {
        /// <summary>
        /// Background worker that owns _handle2ConnectionDataMap and _dummyParentHandle; only this
        /// thread reads or writes them, so neither needs a lock.
        /// </summary>
        private readonly Thread _commThread;
        /// <summary>
        /// Domain passed to each SequenceContext created for the dummy-parent check.
        /// </summary>
        private readonly string _sequenceDomain;
        /// <summary>
        /// Receives every response and abort notification; SetClient has to be called before the
        /// first queued request is processed, because the thread calls it without a null check.
        /// </summary>
        private ITransactionManagementClient _client;
        /// <summary>
        /// Optional; while null, the dummy-parent sequence sends nothing.
        /// </summary>
        private ITransactionManagementServer _dummyParent;
        /// <summary>
        /// Handle of the placeholder connection on _dummyParent; non-null only between a successful
        /// open in step 1 and step 2 of the sequence.
        /// </summary>
        private ConnectionHandle _dummyParentHandle;
        /// <summary>
        /// Static, so every instance shares one counter; Interlocked.Increment makes each open take
        /// a distinct value even across threads.
        /// </summary>
        private static long _sessionKey = 1;
        private readonly uint _numRetries;
        private readonly TimeSpan _timeout;
        /// <summary>
        /// Non-generic queue shared between caller threads and the comm thread; every access goes
        /// through its SyncRoot lock.
        /// </summary>
        private readonly Queue _requestQueue = new Queue();
        /// <summary>
        /// Live connections, keyed by the handle created in OpenConnectionRequest; an entry is
        /// added only after the device connection has opened successfully.
        /// </summary>
        private readonly Dictionary<ProfinetTransactionManagerConnectionHandle, ConnectionData> _handle2ConnectionDataMap = new Dictionary<ProfinetTransactionManagerConnectionHandle, ConnectionData>();

        /// <summary>
        /// The worker thread starts from the constructor, so requests may be enqueued as soon as
        /// the object exists; as a background thread it does not keep the process alive.
        /// </summary>
        public ProfinetTransactionManager(string sequenceDomain, uint numRetries, uint timeoutMs)
        {
            _sequenceDomain = sequenceDomain;
            _numRetries = numRetries;
            _timeout = TimeSpan.FromMilliseconds(timeoutMs);
            _commThread = new Thread(CommThread);
            _commThread.Name = typeof(ProfinetTransactionManager).Name;
            _commThread.IsBackground = true;
            _commThread.Start();
        }

        /// <summary>
        /// Plain assignment with no lock; the comm thread reads the field later.
        /// </summary>
        public void SetClient(ITransactionManagementClient client)
        {
            _client = client;
        }

        public void SetDummyParent(ITransactionManagementServer parent)
        {
            _dummyParent = parent;
        }

        /// <summary>
        /// Append a new request at the end of the queue
        /// </summary>
        /// <param name="r"></param>
        private void Enqueue(Request r)
        {
            // Locks SyncRoot because callers enqueue from their own threads while the comm thread
            // dequeues.
            lock (_requestQueue.SyncRoot)
            {
                _requestQueue.Enqueue(r);
            }
        }

        /// <summary>
        /// Remove a request at the beginning of the queue
        /// </summary>
        private Request Dequeue()
        {
            // Returns null when the queue is empty, so the comm thread can poll without blocking.
            object o = null;
            lock (_requestQueue.SyncRoot)
            {
                if (_requestQueue.Count > 0)
                {
                    o = _requestQueue.Dequeue();
                }
            }
            // The "as" cast gives null for anything that is not a Request, which the caller treats
            // the same as an empty queue.
            return o as Request;
        }

        /// <summary>
        /// Only queues the request; lockReference is dropped, and the answer comes later through
        /// ExecuteTransactionsResponse. The parameter layout is {requestId, handle, transactions}.
        /// </summary>
        public void ExecuteTransactionsRequest(int requestId, ConnectionHandle handle, string lockReference, TransactionRequestBase[] transactions)
        {
            Request r = new Request
            {
                RequestType = ERequestType.Transaction,
                Parameter = new object[] {requestId, handle, transactions}
            };
            Enqueue(r);
        }

        /// <summary>
        /// The handle is built here on the caller thread and goes back to the client only if the
        /// open succeeds; after that it is the key for every later call on this connection.
        /// </summary>
        public void OpenConnectionRequest(int requestId, int clientReference, string connectionName, OpenRequestParameters parameters)
        {
            // Direct cast, so parameters of any other type throw InvalidCastException on the
            // caller thread and nothing is queued.
            ProfinetOpenRequestParameters profinetOpenRequestParameters = (ProfinetOpenRequestParameters)parameters;
            Request r = new Request
                            {
                                RequestType = ERequestType.Open, 
                                Parameter = new object[]
                                                {
                                                    requestId, 
                                                    new ProfinetTransactionManagerConnectionHandle(parameters.Channel,
                                                                                                   connectionName,
                                                                                                   clientReference,
                                                                                                   profinetOpenRequestParameters)
                                                }
                            };
            Enqueue(r);
        }

        /// <summary>
        /// Parameter layout is {requestId, handle, parameters}; the comm thread later casts
        /// parameters to ProfinetCloseRequestParameters.
        /// </summary>
        public void CloseConnectionRequest(int requestId, ConnectionHandle handle, CloseRequestParameters parameters)
        {
            Request r = new Request
            {
                RequestType = ERequestType.Close,
                Parameter = new object[] { requestId, handle, parameters }
            };
            Enqueue(r);
        }

        /// <summary>
        /// Same layout as a close request; the comm thread reads only the request id and the
        /// handle.
        /// </summary>
        public void AbortConnectionRequest(int requestId, ConnectionHandle handle, AbortRequestParameters parameters)
        {
            Request r = new Request
            {
                RequestType = ERequestType.Abort,
                Parameter = new object[] { requestId, handle, parameters }
            };
            Enqueue(r);
        }

        /// <summary>
        /// Rejected immediately through DbC.Fail; locking requests are never queued.
        /// </summary>
        public void UnlockConnectionRequest(int requestId, ConnectionHandle handle, string lockReference)
        {
            DbC.Fail(this, "nada");
        }

        public void LockConnectionRequest(int requestId, ConnectionHandle handle)
        {
           DbC.Fail(this, "nada");
        }

        /// <summary>
        /// The main thread of the connection managaer
        /// </summary>
        private void CommThread()
        {
            // An exception anywhere in the loop is logged and ends the thread, and after that
            // nothing left in the queue is processed.
            try
            {
                bool shutdown = false;
                while (!shutdown)
                {
                    // Handles at most one request per pass, so keep-alive checks run between
                    // requests even when the queue is full.
                    Request r = Dequeue();
                    if (r != null)
                    {
                        switch (r.RequestType)
                        {
                            case ERequestType.Open:
                                int requestId = (int)r.Parameter[0];
                                ProfinetTransactionManagerConnectionHandle openHandle = (ProfinetTransactionManagerConnectionHandle)r.Parameter[1];
                                HandleOpenRequest(requestId, openHandle);
                                // Runs after every open, even a failed one; the sequence checks
                                // the map count itself.
                                Sequence_CheckDummyParentCommunication(new SequenceContext(_sequenceDomain));
                                break;
                            case ERequestType.Close:
                                ProfinetTransactionManagerConnectionHandle closeHandle = (ProfinetTransactionManagerConnectionHandle)r.Parameter[1];
                                ProfinetCloseRequestParameters closeParameters = (ProfinetCloseRequestParameters)r.Parameter[2];
                                // Closing an unknown handle answers with an error and breaks
                                // before the dummy-parent check, because the map did not change.
                                if (!_handle2ConnectionDataMap.ContainsKey(closeHandle))
                                {
                                    _client.CloseConnectionResponse((int)r.Parameter[0], new CannotCloseConnectionException("Connection already closed"), new ProfinetCloseResponseParameters(closeParameters));
                                    break;
                                }
                                Log.Debug(this, "Close connection " + closeHandle);
                                // The connection is closed before its entry is removed and before
                                // the success response is sent.
                                ConnectionData cdCloseHandle = _handle2ConnectionDataMap[closeHandle];
                                cdCloseHandle.CloseConnection();
                                _handle2ConnectionDataMap.Remove(closeHandle);
                                _client.CloseConnectionResponse((int)r.Parameter[0], CoDIAException.Success, new ProfinetCloseResponseParameters(closeParameters));
                                Sequence_CheckDummyParentCommunication(new SequenceContext(_sequenceDomain));
                                break;
                            case ERequestType.Abort:
                                ProfinetTransactionManagerConnectionHandle abortHandle = (ProfinetTransactionManagerConnectionHandle)r.Parameter[1];
                                // Unlike close, abort reports success even for a handle that is
                                // not in the map.
                                if (_handle2ConnectionDataMap.ContainsKey(abortHandle))
                                {
                                    Log.Debug(this, "Aborting connection " + abortHandle);
                                    ConnectionData cdAbortHandle = _handle2ConnectionDataMap[abortHandle];
                                    cdAbortHandle.CloseConnection();
                                    _handle2ConnectionDataMap.Remove(abortHandle);
                                }
                                _client.AbortConnectionResponse((int)r.Parameter[0], CoDIAException.Success, new ProfinetAbortResponseParameters());
                                Sequence_CheckDummyParentCommunication(new SequenceContext(_sequenceDomain));
                                break;
                            // Parameter layout {requestId, handle, transactions}; each element is
                            // cast to ProfinetRequest.
                            case ERequestType.Transaction:
                                ProfinetTransactionManagerConnectionHandle th = (ProfinetTransactionManagerConnectionHandle)r.Parameter[1];
                                TransactionRequestBase[] requests = (TransactionRequestBase[])r.Parameter[2];
                                if (!_handle2ConnectionDataMap.ContainsKey(th))
                                {
                                    // Unknown connection: every request gets a synthetic error
                                    // response with the same fixed status bytes used after an
                                    // abort, and none is sent to the device.
                                    TransactionResponseBase[] errorResponses = new TransactionResponseBase[requests.Length];
                                    for (int i = 0; i < errorResponses.Length; ++i)
                                        errorResponses[i] = new ProfinetErrorResponse(requests[i] as ProfinetRequest, 0x80, 0xc3, 0, null);
                                    _client.ExecuteTransactionsResponse((int)r.Parameter[0], new CoDIAException("Connection aborted"), null, errorResponses);
                                    break;
                                }
                                ConnectionData cd = _handle2ConnectionDataMap[th];
                                TransactionResponseBase[] responses = new TransactionResponseBase[requests.Length];
                                CoDIAException transactionException = CoDIAException.Success;
                                bool abort = false;
                                // Requests run in order. Example with three requests where the
                                // second returns an error and has MayFail false: responses become
                                // [real, error, synthetic error], the third is never sent, and the
                                // connection is then aborted.
                                for (int i = 0; i < responses.Length; ++i)
                                {
                                    ProfinetRequest rq = (ProfinetRequest)requests[i];
                                    // Once abort is set, the remaining requests are answered
                                    // locally without touching the device.
                                    if (abort)
                                    {
                                        responses[i] = new ProfinetErrorResponse(rq, 0x80, 0xc3, 0, null);
                                    }
                                    else
                                    {
                                        Log.Debug(this, "Transaction request: " + rq);
                                        // noResponse comes from the protocol layer and is checked
                                        // only when the response is an error.
                                        responses[i] = cd.ProfinetRequest(rq, out bool noResponse);
                                        Log.Debug(this, "Transaction response: " + responses[i]);
                                        if (responses[i] is ProfinetErrorResponse)
                                        {
                                            // Overwritten by each failing request, so the response
                                            // carries the exception from the last error; MayFail
                                            // failures that had an answer still count here but do
                                            // not abort.
                                            transactionException = new CommunicationErrorException(responses[i].ToString());
                                            // Do we have to close the connection
                                            if (noResponse || !rq.MayFail)
                                                abort = true;
                                        }
                                    }
                                }
                                // The full response array is sent before any abort notification,
                                // so the client sees the results first.
                                _client.ExecuteTransactionsResponse((int)r.Parameter[0], transactionException, th, responses);
                                // On the normal path the connection stays open and the
                                // dummy-parent check is skipped.
                                if (!abort)
                                    break;
                                Log.Debug(this, "Abort connection " + th);
                                // The client is notified before the connection is closed and
                                // removed from the map.
                                _client.ConnectionAbortedNotification(th, new ProfinetAbortResponseParameters());
                                cd.CloseConnection();
                                _handle2ConnectionDataMap.Remove(th);
                                Sequence_CheckDummyParentCommunication(new SequenceContext(_sequenceDomain));
                                break;
                            case ERequestType.Shutdown:
                                // Shutdown notifies every remaining connection as aborted, closes
                                // it, then empties the map so the dummy-parent sequence can close
                                // the placeholder.
                                foreach (KeyValuePair<ProfinetTransactionManagerConnectionHandle, ConnectionData> kvp in _handle2ConnectionDataMap)
                                {
                                    _client.ConnectionAbortedNotification(kvp.Key, new ProfinetAbortResponseParameters());
                                    kvp.Value.CloseConnection();
                                }
                                _handle2ConnectionDataMap.Clear();
                                Sequence_CheckDummyParentCommunication(new SequenceContext(_sequenceDomain));
                                // Leaves the loop; requests queued after Shutdown are never
                                // processed.
                                shutdown = true;
                                break;
                            default:
                                DbC.Fail(this, "Wrong request type");
                                break;
                        }
                    }
                    // Runs on every pass, including passes that found the queue empty.
                    CheckKeepAlive();
                    // One-millisecond pause between polls of the queue.
                    Thread.Sleep(1);
                }
            }
            catch (Exception e)
            {
                // Logged only; the thread ends here.
                Log.Error("Exception in Profinet Comm Thread", e);
            }
        }

        /// <summary>
        /// Called only from the comm thread. Expired handles are collected first and removed after
        /// the enumeration, because changing the dictionary while enumerating it would throw.
        /// </summary>
        private void CheckKeepAlive()
        {
            List<ProfinetTransactionManagerConnectionHandle> toBeRemoved = new List<ProfinetTransactionManagerConnectionHandle>();
            foreach (KeyValuePair<ProfinetTransactionManagerConnectionHandle, ConnectionData> kvp in _handle2ConnectionDataMap)
            {
                var now = DateTime.Now;
                // In this class only open and a successful keep-alive set LastTransactionTime, so
                // idle time counts from the later of those two.
                uint msSinceLastTransaction = (uint)(now - kvp.Value.LastTransactionTime).TotalMilliseconds;
                // Integer half of the device timeout. Example: ConnectionTimeoutMs 4001 gives
                // 2000, so a keep-alive is sent once more than 2000 ms have passed since the last
                // recorded time.
                if (msSinceLastTransaction > kvp.Value.ConnectionTimeoutMs / 2)
                {
                    // Send keep alive
                    Log.Debug(this, "Profinet keep alive on connection " + kvp.Key);
                    // Keep-alive is a fixed read request built from constant arguments.
                    ProfinetReadRequest readRequest = new ProfinetReadRequest(0, false, 0, 0, 1, 0xFBFF, 10);
                    bool noResponse;
                    var readResponse = kvp.Value.ProfinetRequest(readRequest, out noResponse);
                    // Any response other than a ProfinetReadResponse, including an error response,
                    // marks the connection for abort.
                    if (readResponse is ProfinetReadResponse)
                        kvp.Value.LastTransactionTime = now;
                    else
                    {
                        Log.Warn(this, "No keep alive response on connection - aborting connection " + kvp.Key);
                        toBeRemoved.Add(kvp.Key);
                    }
                }
            }
            // The dummy-parent check runs only when at least one connection was dropped.
            if (toBeRemoved.Count > 0)
            {
                foreach (ProfinetTransactionManagerConnectionHandle handle in toBeRemoved)
                {
                    _client.ConnectionAbortedNotification(handle, new ProfinetAbortResponseParameters());
                    // Closed after the client notification, like the abort path in CommThread.
                    _handle2ConnectionDataMap[handle].CloseConnection();
                    _handle2ConnectionDataMap.Remove(handle);
                }
                Sequence_CheckDummyParentCommunication(new SequenceContext(_sequenceDomain));
            }
        }

        /// <summary>
        /// Handle an open request. This determines if the connection is V1 or V2, then opens the connection and sends a response
        /// </summary>
        /// <param name="requestId"></param>
        /// <param name="handle"></param>
        private void HandleOpenRequest(int requestId, ProfinetTransactionManagerConnectionHandle handle)
        {
            // IPAddress.None marks a device without a usable address; that case skips straight to
            // the error response below.
            IPAddress ipAddress = handle.OpenParameters.IpAddress;
            if (!IPAddress.None.Equals(ipAddress))
            {
                // Only this exact manufacturer and device-type pair uses the V1 protocol; every
                // other device goes through the EPM lookup and V2.
                bool versionOne = handle.OpenParameters.ManufacturerId == 0x5D && handle.OpenParameters.DeviceTypeId == 0x2000;
                ConnectionData cd = null;
                if (versionOne)
                    cd = ConnectionData.CreateV1Connection(handle.OpenParameters.ManufacturerId,
                                                           handle.OpenParameters.DeviceTypeId,
                                                           handle.OpenParameters.LocalIndex,
                                                           (ushort)Interlocked.Increment(ref _sessionKey),
                                                           ipAddress, _numRetries, _timeout);
                else
                {
                    // The lookup supplies the port for V2; if it fails, the error response is sent
                    // here and cd stays null.
                    if (ProfinetSupportV2.EpmLookup(ipAddress, out ushort _, out ushort _, out ushort _, out ushort port))
                        cd = ConnectionData.CreateV2Connection(handle.OpenParameters.ManufacturerId,
                                                           handle.OpenParameters.DeviceTypeId,
                                                           handle.OpenParameters.LocalIndex,
                                                           (ushort)Interlocked.Increment(ref _sessionKey),
                                                           ipAddress, port, _numRetries, _timeout);
                    else
                        _client.OpenConnectionResponse(requestId, new CannotOpenConnectionException("Unable to perform EPM lookup"), null, new ProfinetOpenResponseParameters(handle.OpenParameters, "Unable to perform EPM lookup"));
                }
                // A null cd means the EPM failure above was already answered, so no second
                // response is sent.
                if (cd == null)
                    return;
                // Set before opening so the keep-alive interval counts from the open.
                cd.LastTransactionTime = DateTime.Now;
                string errorMessage;
                // The fixed local station name is passed to both protocol versions.
                if (cd.OpenConnection("pf-pniocommdtm", out errorMessage))
                {
                    // The entry is added before the success response is sent, so the handle is
                    // usable as soon as the client gets it.
                    _handle2ConnectionDataMap.Add(handle, cd);
                    _client.OpenConnectionResponse(requestId, CoDIAException.Success, handle, new ProfinetOpenResponseParameters(handle.OpenParameters, null));
                }
                else
                    _client.OpenConnectionResponse(requestId, new CannotOpenConnectionException(errorMessage), null, new ProfinetOpenResponseParameters(handle.OpenParameters, errorMessage));
            }
            else
            {
                // The station name and address are included so the client can tell which device
                // failed.
                string error = "Invalid IP for device " + handle.OpenParameters.NameOfStation + ": " + handle.OpenParameters.IpAddress;
                _client.OpenConnectionResponse(requestId, new CannotOpenConnectionException(error), null, new ProfinetOpenResponseParameters(handle.OpenParameters, error));
            }
        } 

        /// <summary>
        /// Coroutine body driven by CoRoutine.ExecuteSequence. ExecutionPosition chooses the resume
        /// point: 0 is the first entry, 1 resumes after the dummy open, 2 resumes after the dummy
        /// close. A local that must survive a suspension is pushed before returning and popped
        /// again when the body is re-entered.
        /// </summary>
        [SynchronousExecutionAllowedAttribute()]
        private void Sequence_CheckDummyParentCommunication_Impl(BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext context)
        {
            CommunicationManagementClientData.OpenConnectionResponse responseParameter = null;
            // A negative position means the sequence was never started.
            if (context.ExecutionPosition < 0)
            {
                throw new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.ExecutionNotStartedException();
            }
            context.ExecutionState = BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext.SequenceExecutionState.Running;
            // On a resumed entry, restores the local pushed just before suspending.
            if (context.ExecutionPosition != 0)
            {
                responseParameter = (CommunicationManagementClientData.OpenConnectionResponse)context.PopObject();
            }
            // Only steps 0 to 2 exist; a later position means the sequence has already completed.
            if (context.ExecutionPosition > 2)
            {
                throw new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.ExecutionFinishedException();
            }
            int step = context.ExecutionPosition;
            if (step == 0)
            {
                if (BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                {
                    System.Diagnostics.Debugger.Break();
                }
                // Exactly one connection and no placeholder yet: opens the placeholder. With zero
                // connections and a placeholder present, the branch below closes it; any other
                // count leaves it unchanged.
                if (_dummyParent != null && _handle2ConnectionDataMap.Count == 1 && _dummyParentHandle == null)
                {
                    _dummyParent.OpenConnectionRequest(context.RequestIdentifier, 0, "DummyParent", new ProfinetOpenRequestParameters(string.Empty, string.Empty, 0, 0, 0, string.Empty, null));
                    context.Yield();
                    // A true result suspends here with the state pushed; the body is re-entered
                    // later at position 1. Otherwise execution continues synchronously into step 1
                    // on this call.
                    if (context.WaitForResponse(1))
                    {
                        context.PushObject(responseParameter);
                        return;
                    }
                    // Synchronous continuation; the code falls through to step 1 below with the
                    // result already available.
                    context.BreakAfterYield = true;
                    step = 1;
                }
                else if (_dummyParent != null && _handle2ConnectionDataMap.Count == 0 && _dummyParentHandle != null)
                {
                    // The placeholder closes when the last real connection goes away; step 2 then
                    // clears the stored handle.
                    _dummyParent.CloseConnectionRequest(context.RequestIdentifier, _dummyParentHandle, new ProfinetCloseRequestParameters());
                    context.Yield();
                    if (context.WaitForResponse(2))
                    {
                        context.PushObject(responseParameter);
                        return;
                    }
                    context.BreakAfterYield = true;
                    step = 2;
                }
            }
            // Step 1 reads the open result from ExecutionResult, whether reached synchronously or
            // on a resumed entry.
            if (step == 1)
            {
                if (BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                {
                    System.Diagnostics.Debugger.Break();
                }
                // The "as" cast yields null for any other result type, and the next line then
                // dereferences it.
                responseParameter = context.ExecutionResult.Result as CommunicationManagementClientData.OpenConnectionResponse;
                _dummyParentHandle = responseParameter.Handle;
            }
            else if (step == 2)
            {
                if (BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                {
                    System.Diagnostics.Debugger.Break();
                }
                // Clearing the handle lets the next first connection open a new placeholder.
                _dummyParentHandle = null;
            }
            // Marks completion so the context cannot be run again.
            context.ExecutionState = BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext.SequenceExecutionState.Finished;
        }

        /// <summary>
        /// Thin forwarder carrying the attributes that let the runtime run the Impl body
        /// synchronously.
        /// </summary>
        [SynchronousExecutionAllowedAttribute()]
        [BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceImplementationFoundAttribute(BrinoLin.Infrastructure.AsynchronousExecution.SequenceSynchronizationType.Synchronous)]
        private void Sequence_CheckDummyParentCommunication_Proxy(BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext context)
        {
            this.Sequence_CheckDummyParentCommunication_Impl(context);
        }

        /// <summary>
        /// Starts the sequence, with no parameters, on the caller's thread. Every caller in this
        /// class passes a new context, so the disposed check below does not trigger for them.
        /// </summary>
        private void Sequence_CheckDummyParentCommunication(BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext context)
        {
            BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceFunction sequenceFunction = new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceFunction(this.Sequence_CheckDummyParentCommunication_Proxy);
            // A null context is replaced by a fresh one.
            if ((context == null))
            {
                context = new BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext();
            }
            if (context.IsDisposed())
            {
                throw (new System.ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the " +
                                    "SequenceContext object or set it to null to start sequence again."));
            }
            // Binds the proxy so ExecuteSequence knows which body to run.
            context.ContextInformation.SequenceFunction = sequenceFunction;
            object[] sequenceParameters = new object[0];
            BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.ExecuteSequence(context, sequenceParameters);
        }

        /// <summary>
        /// Shutdown is queued behind any pending requests, and Join blocks until the comm thread
        /// has processed them all and exited.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Request r = new Request {RequestType = ERequestType.Shutdown};
                Enqueue(r);
                _commThread.Join();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Connection key; the channel and the typed open parameters travel with it so the comm
        /// thread can open the device without extra lookups.
        /// </summary>
        private class ProfinetTransactionManagerConnectionHandle : ConnectionHandle
        {
            public readonly string Channel;
            public readonly ProfinetOpenRequestParameters OpenParameters;

            public ProfinetTransactionManagerConnectionHandle(string channel, string connectionName, int clientReference, ProfinetOpenRequestParameters openParameters)
                : base(connectionName, clientReference)
            {
                Channel = channel;
                OpenParameters = openParameters;
            }

            public override string ToString()
            {
                return base.ToString() + " Channel: " + Channel + " Open: " + OpenParameters;
            }

            /// <summary>
            /// Adds Channel and OpenParameters to the base hash data, so handles with different
            /// channels or open parameters hash differently.
            /// </summary>
            protected override void OnGetHashData(ArrayList customHashFields)
            {
                base.OnGetHashData(customHashFields);
                customHashFields.Add(Channel);
                customHashFields.Add(OpenParameters);
            }
        }

        /// <summary>
        /// Wraps exactly one protocol-specific connection: the factories set either the V1 or the
        /// V2 field, and every member picks the version by checking whether _connectionV1 is null.
        /// </summary>
        private class ConnectionData
        {
            public DateTime LastTransactionTime;
            private ProfinetSupport.ConnectionData _connectionV1;
            private ProfinetSupportV2.ConnectionData _connectionV2;

            private ConnectionData()
            {}

            /// <summary>
            /// The session key is already reduced to ushort by the caller, so it wraps after 65535.
            /// </summary>
            public static ConnectionData CreateV1Connection(ushort manufacturerId, ushort deviceTypeId, ushort stationIndex, ushort sessionKey, IPAddress ip, uint udpRetries, TimeSpan udpTimeout)
            {
                ConnectionData result = new ConnectionData();
                result._connectionV1 = new ProfinetSupport.ConnectionData(manufacturerId, deviceTypeId, stationIndex, sessionKey, ip, udpRetries, udpTimeout);
                return result;
            }

            /// <summary>
            /// Takes the extra port that the EPM lookup supplies; V1 has no port argument.
            /// </summary>
            public static ConnectionData CreateV2Connection(ushort manufacturerId, ushort deviceTypeId, ushort stationIndex, ushort sessionKey, IPAddress ip, ushort port, uint udpRetries, TimeSpan udpTimeout)
            {
                ConnectionData result = new ConnectionData();
                result._connectionV2 = new ProfinetSupportV2.ConnectionData(manufacturerId, deviceTypeId, stationIndex, sessionKey, ip, port, udpRetries, udpTimeout);
                return result;
            }

            /// <summary>
            /// The keep-alive check uses half of this value as its idle limit.
            /// </summary>
            public uint ConnectionTimeoutMs {
                get { return (_connectionV1 != null) ? _connectionV1.ConnectionTimeoutMs : _connectionV2.ConnectionTimeoutMs; }
            }


            public bool OpenConnection(string localStationName, out string errorMessage)
            {
                // errorMessage is filled by the protocol layer and is passed on to the client when
                // the open fails.
                return (_connectionV1 != null) ? ProfinetSupport.OpenConnection(_connectionV1, localStationName, out errorMessage) : ProfinetSupportV2.OpenConnection(_connectionV2, localStationName, out errorMessage);
            }

            public ProfinetResponse ProfinetRequest(ProfinetRequest request, out bool noResponse)
            {
                return (_connectionV1 != null) ? ProfinetSupport.ProfinetRequest(_connectionV1, request, out noResponse) : ProfinetSupportV2.ProfinetRequest(_connectionV2, request, out noResponse);
            }

            /// <summary>
            /// Closes only the underlying protocol connection; the caller removes the map entry.
            /// </summary>
            public void CloseConnection()
            {
                if (_connectionV1 != null)
                    ProfinetSupport.CloseConnection(_connectionV1);
                else
                    ProfinetSupportV2.CloseConnection(_connectionV2);
            }
        }

        /// <summary>
        /// The request kinds the comm thread switches on; any other value makes it call DbC.Fail.
        /// </summary>
        private enum ERequestType
        {
            Open,
            Close,
            Transaction,
            Shutdown,
            Abort
        }

        /// <summary>
        /// Parameter is an untyped array whose layout depends on RequestType; index 0 is the
        /// request id for every type except Shutdown, which has no parameters.
        /// </summary>
        private class Request
        {
            public ERequestType RequestType;
            public Object[] Parameter;
        }
    }
}

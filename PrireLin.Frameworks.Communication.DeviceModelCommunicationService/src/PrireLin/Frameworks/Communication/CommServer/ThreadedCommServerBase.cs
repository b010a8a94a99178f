using System;
using System.Collections.Generic;
using System.Threading;
using System.Collections;
using PrireLin.Infrastructure.Threading;

using BrinoLin.Infrastructure;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.AsynchronousExecution.Implementation;
using BrinoLin.Infrastructure.DesignByContract;

using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Infrastructure.Logging;

using BrinoLin.Services.Application.Communication;
using BrinoLin.Services.Application.Communication.CommunicationManagementService;
using BrinoLin.Services.Application.Communication.TransactionManagementService;

using CommunicationManagementClientData = BrinoLin.Services.Implementation.Clients.Application.Communication.CommunicationManagementService.CommunicationManagementClientData;
using TransactionRequestBase = PrireLin.Services.Application.Communication.TransactionManagementService.TransactionRequestBase;
using TransactionResponseBase = PrireLin.Services.Application.Communication.TransactionManagementService.TransactionResponseBase;

namespace PrireLin.Frameworks.Communication.CommServer
{
    /// <summary>
    /// This is the base implementation for a threaded CommServer. Handling of the individual request
    /// is implemented by the concrete classes. This class provides the basic mechanism for spwaning the thread
    /// and push the requests to the thread, such that they can be processed seamlessly.
    /// </summary>
    /// <remarks>The current approach does not allow for cancelling requests since they are maintained in a blocking queue.
    /// Comm servers might provide their own blocking-queue or other mechanisms to cancel requests.<br/></remarks>
    public abstract class ThreadedCommServerBase : BrinoLin.Services.Implementation.ServiceBase,
                    BrinoLin.Services.Application.Communication.TransactionManagementService.ITransactionManagementServer,
                    BrinoLin.Services.Application.Communication.CommunicationManagementService.ICommunicationManagementServer,
                    PrireLin.Infrastructure.Threading.IModuleWorkerThread
    {
        /// <summary>
        /// Simple helper class representing a single request.
        /// </summary>
        class Request
        {
            /// <summary>Type of the request</summary>
            public ERequestType RequestType;
            /// <summary>Parameters associated with the request</summary>
            public Object[] Parameter;
        };

        /// <summary>
        /// Type of the request.
        /// </summary>
        enum ERequestType
        {
            /// <summary>Open a connection</summary>
            Open,
            /// <summary>Close the connection</summary>
            Close,
            /// <summary>a transaction</summary>
            Transaction,
            /// <summary>shuttdown the CommServer</summary>
            Shutdown,
        };

        /// <summary>
        /// This is the domain for every SequenceContext created for the parent open and close
        /// sequences.
        /// </summary>
        readonly string _sequenceDomain;
        /// <summary>The thread for this</summary>
        private readonly Thread _commThread;
        /// <summary>Semaphore to block the calling thread</summary>
        private readonly BrinoLin.Infrastructure.Threading.Semaphore _semaphore = new BrinoLin.Infrastructure.Threading.Semaphore();
        /// <summary>Queue for incoming requests from clients</summary>
        private readonly Queue _synchronizedQueue = Queue.Synchronized(new Queue());

        /// <summary> This is the only client for this module. It is driven providing a different thread.</summary>
        private readonly ITransactionManagementClient _client;
        readonly ICommunicationManagementServer _dummyParent;
        /// <summary>
        /// This is the single open connection, or null. It is read and written only on the comm
        /// thread.
        /// </summary>
        ConnectionHandle _handle;
        /// <summary>
        /// This is the handle of the parent connection, or null. It is set when the open sequence
        /// completes.
        /// </summary>
        ConnectionHandle _dummyParentConnection ;
        
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="sequenceDomain">The name of the sequence domain this module runs in</param>
        /// <param name="dummyParent">If not null, a connection is opened</param>
        /// <param name="client">The client which methods should be called in cases of requests </param>
        protected ThreadedCommServerBase(string sequenceDomain, 
            ICommunicationManagementServer dummyParent,
            ITransactionManagementClient client)
        {
            _client = client;
            _dummyParent = dummyParent;
            _sequenceDomain = sequenceDomain;
            // The thread starts inside the base constructor, before the derived constructor has
            // run, so CommThread waits for the first request before it calls CommThreadStarted.
            _commThread = new Thread(CommThread);
            // As a background thread it does not keep the process alive if Dispose is never
            // called.
            _commThread.IsBackground = true;
            _commThread.Name = this.GetType().Name;
            _commThread.Start();
        }

        #region Some dummy parent stuff - for testing only

        #region Sequence OpenDummyConnection_13C4E1E5.

        /// <summary>
        /// Public Implementation of the sequence OpenDummyConnection;
        /// </summary>
        [SequenceImplementationFound(SequenceSynchronizationType.RequestSynchronized)]
        private void Sequence_OpenDummyConnection_Proxy_13C4E1E5(SequenceContext context)
        {
            object[] parameters = context.SequenceParameters;
            Sequence_OpenDummyConnection_Impl_13C4E1E5(context);
        }

        /// <summary>
        /// Internal Implementation of the sequence OpenDummyConnection;
        /// </summary>
        private void Sequence_OpenDummyConnection_Impl_13C4E1E5(SequenceContext context)
        {
            CommunicationManagementClientData.OpenConnectionResponse
                response =
                    default (
                    CommunicationManagementClientData.OpenConnectionResponse);

            // The execution position records how far the coroutine got: 0 is a fresh start, 1 is
            // resuming after the parent responded, and anything above 1 means it has already
            // finished.
            if (context.ExecutionPosition < 0)
                throw new ExecutionNotStartedException();

            context.ExecutionState = SequenceContext.SequenceExecutionState.Executing;

            if (!(context.ExecutionPosition == 0))
            {
                // On resume, the saved response is restored from the context stack. It was pushed
                // before the yield.
                response = (CommunicationManagementClientData.OpenConnectionResponse)context.PopObject();
            }

            if (!(context.ExecutionPosition == 1))
            {
                
                    if (context.ExecutionPosition > 1)
                        throw new ExecutionFinishedException();

                    {
                        if (BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                        {
                            System.Diagnostics.Debugger.Break();
                        }

                        // With no parent configured the sequence finishes at once and
                        // _dummyParentConnection stays null.
                        if (_dummyParent == null)
                        {
                            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
                            return;
                        }

                        _dummyParent.OpenConnectionRequest(context.RequestIdentifier, 0, "DummyParent", null);
                    
                        context.Yield();            

                        // If the response is still pending, the current state is saved and the
                        // method returns. The coroutine later re-enters at position 1 and skips
                        // the request part.
                        if (context.WaitForResponse(1))
                        {
                            context.PushObject(response);
                            return;
                        }

                        context.BreakAfterYield = true;
                    }
                    
            }

                    if (BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                    {
                        System.Diagnostics.Debugger.Break();
                    }

                    // The parent must answer with a successful OpenConnectionResponse. Otherwise
                    // the assertions fail before the handle is stored.
                    DbC.AssertResponseSuccess(this, context);
                    DbC.AssertResponseType(this, context, typeof(CommunicationManagementClientData.OpenConnectionResponse));
                    response = (CommunicationManagementClientData.OpenConnectionResponse)context.ExecutionResult.Result;
                    _dummyParentConnection = response.Handle;

            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
            return;
          
        }

        private void Sequence_OpenDummyConnection(SequenceContext context)
        {
            // The proxy is the entry point the coroutine runtime calls, again on each resume.
            SequenceFunction sequenceFunction = new SequenceFunction(this.Sequence_OpenDummyConnection_Proxy_13C4E1E5);

            //If no context is available, create a root context:
            if (context == null)
                context = new SequenceContext();

            // if execution is already finished, context object is disposed
            if (context.IsDisposed())
                throw new System.ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");

            //Set a new SequenceFunction:
            context.ContextInformation.SequenceFunction = sequenceFunction;

            //Prepare the sequence invocation variables:
            object[] parameters = new object[0];

            //Start sequence execution:
            BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.ExecuteSequence(context, parameters);
        }

        #endregion

        #region Sequence CloseDummyConnection_C0594955.

        /// <summary>
        /// Public Implementation of the sequence CloseDummyConnection;
        /// </summary>
        [SequenceImplementationFound(SequenceSynchronizationType.RequestSynchronized)]
        private void Sequence_CloseDummyConnection_Proxy_C0594955(SequenceContext context)
        {
            object[] parameters = context.SequenceParameters;
            Sequence_CloseDummyConnection_Impl_C0594955(context);
        }

        /// <summary>
        /// Internal Implementation of the sequence CloseDummyConnection;
        /// </summary>
        private void Sequence_CloseDummyConnection_Impl_C0594955(SequenceContext context)
        {
            if (context.ExecutionPosition < 0)
                throw new ExecutionNotStartedException();

            context.ExecutionState = SequenceContext.SequenceExecutionState.Executing;

            if (!(context.ExecutionPosition == 1))
            {
                
                    if (context.ExecutionPosition > 1)
                        throw new ExecutionFinishedException();

                    {
                        if (BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                        {
                            System.Diagnostics.Debugger.Break();
                        }

                        // With no parent, or no parent connection ever opened, there is nothing to
                        // close.
                        if (_dummyParent == null || _dummyParentConnection == null)
                        {
                            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
                            return;
                        }

                        // _dummyParentConnection is not cleared after the close, so a later open
                        // overwrites it.
                        _dummyParent.CloseConnectionRequest(context.RequestIdentifier,_dummyParentConnection , null);

                        context.Yield();

                        // Nothing needs to be saved while waiting, because the close response
                        // carries no data this class keeps.
                        if (context.WaitForResponse(1))
                        {
                            return;
                        }

                        context.BreakAfterYield = true;
                    }
                    
            }

                   if (BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                    {
                        System.Diagnostics.Debugger.Break();
                    }

            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        }

        private void Sequence_CloseDummyConnection(SequenceContext context)
        {
            // The proxy is the entry point the coroutine runtime calls, again on each resume.
            SequenceFunction sequenceFunction = new SequenceFunction(this.Sequence_CloseDummyConnection_Proxy_C0594955);

            //If no context is available, create a root context:
            if (context == null)
                context = new SequenceContext();

            // if execution is already finished, context object is disposed
            if (context.IsDisposed())
                throw new System.ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");

            //Set a new SequenceFunction:
            context.ContextInformation.SequenceFunction = sequenceFunction;

            //Prepare the sequence invocation variables:
            object[] parameters = new object[0];

            //Start sequence execution:
            BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.ExecuteSequence(context, parameters);
        }
        #endregion

        #endregion
        
        /// <summary>
        /// Enqueue a single request and unblock the other thread.
        /// </summary>
        /// <param name="r"></param>
        private void Enqueue(Request r)
        {
            // The item is queued before the semaphore is released, so the worker always finds it
            // when it wakes.
            _synchronizedQueue.Enqueue(r);
            _semaphore.ProduceOne();
        }
        /// <summary>
        /// Dequeue the next request. If there is no request, block and wait.
        /// </summary>
        /// <returns>the next requests</returns>
        private Request Dequeue()
        {
            // WaitConsumeOne pairs with ProduceOne in Enqueue. There is one semaphore count per
            // queued item, so Dequeue never runs on an empty queue.
            _semaphore.WaitConsumeOne();
            return _synchronizedQueue.Dequeue() as Request;
        }
        #region Requests from Clients

        public void ExecuteTransactionsRequest(int requestId, ConnectionHandle handle,
                                               string lockReference,
                                               TransactionRequestBase[] transactions)
        {
            Request r = new Request();
            r.RequestType = ERequestType.Transaction;
            // The lock reference is dropped because locking is not supported. The worker reads the
            // parameters back by position: 0 is the id, 1 is the handle, 2 is the transactions.
            r.Parameter = new Object[] { requestId, handle, transactions };
            Enqueue(r);
        }

        public void OpenConnectionRequest(int requestId, int clientReference, string connectionName,
                                          OpenRequestParameters parameters)
        {
            Request r = new Request();
            r.RequestType = ERequestType.Open;
            // The parameter order here must match the casts in the Open branch of CommThread.
            r.Parameter = new Object[] { requestId, clientReference, connectionName, parameters };
            Enqueue(r);
        }

        public void CloseConnectionRequest(int requestId, ConnectionHandle handle, CloseRequestParameters parameters)
        {
            Request r = new Request();
            r.RequestType = ERequestType.Close;
            // The parameter order here must match the casts in the Close branch of CommThread.
            r.Parameter = new Object[] { requestId, handle, parameters };
            Enqueue(r);
        }

        // since locking is not supported by this comm server, all lock related methods must call fail;
        #region Locking related methods. Not supported!

        public void UnlockConnectionRequest(int requestId, ConnectionHandle handle, string lockReference) { DbC.Fail(this, "nada"); }
        /// <summary>
        /// Locking requests fail the contract at once on the calling thread and are never queued.
        /// </summary>
        public void LockConnectionRequest(int requestId, ConnectionHandle handle) { DbC.Fail(this, "nada"); }


        /// <summary>
        /// Abort is not supported either and fails the same way on the calling thread.
        /// </summary>
        public void AbortConnectionRequest(int requestId, ConnectionHandle handle, AbortRequestParameters parameters)
        {
            DbC.Fail(this, "nada");
        }

        #endregion

        #endregion


        /// <summary>
        /// This virtual function can be used to customize the behaviour of connectionless transactions.
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        protected virtual TransactionResponseBase HandleConnectionlessSingleTransaction(TransactionRequestBase request)
        {

            // Subclasses that accept null handles must override this. The base version fails the
            // contract and returns null.
            DbC.Fail(this, "This comm server does not support connectionless transactions");
            return null;
        }


        /// <summary>
        /// The actual thread loop.
        /// </summary>
        private void CommThread()
        {
            try
            {                   
                    Log.Debug(this, "Comm Thread started");
                    // Only a constructed server gets a request; the request stays queued for the loop.
                    _semaphore.WaitConsumeOne();
                    _semaphore.ProduceOne();
                    CommThreadStarted();

                    bool shutdown = false;
                    while (!shutdown)
                    {
                        // Blocks until a request is queued. A null result would throw here, which
                        // only happens if something other than Enqueue put a non-Request object in
                        // the queue.
                        Request r = Dequeue();
                        try
                        {
                        switch (r.RequestType)
                        {
                            case ERequestType.Open:
                                {
                                    int requestId = (int) r.Parameter[0];
                                    Log.Debug(this, "Open request");
                                    // Only one connection is kept. A second open while _handle is
                                    // set is refused, and the subclass handler is not called.
                                    if (_handle == null)
                                    {
                                        ConnectionHandle handle   ; 
                                        OpenResponseParameters openRspParams   ;
                                        CoDIAException exc = HandleOpenRequest(requestId, (int)r.Parameter[1], (string)r.Parameter[2], r.Parameter[3] as OpenRequestParameters, out handle, out openRspParams);
                                        // _handle is stored even when exc is not a success, so a
                                        // failed open that still returns a handle blocks later
                                        // opens until a close succeeds.
                                        _handle = handle;
                                        
                                        // The parent connection is opened only after a successful
                                        // local open and before the client gets its response. That
                                        // sequence yields, so it may finish later on the
                                        // coroutine's own schedule.
                                        if (exc.IsSuccess())
                                            this.Sequence_OpenDummyConnection(new SequenceContext(_sequenceDomain));
                                        
                                        _client.OpenConnectionResponse(requestId, exc, handle, openRspParams);
                                    }


                                    else _client.OpenConnectionResponse(requestId, new CannotOpenConnectionException("Only one connection is supported"), null, null);
                                }
                                break;
                            case ERequestType.Close:
                                {
                                    int requestId = (int)r.Parameter[0];
                                    ConnectionHandle handle = r.Parameter[1] as ConnectionHandle;
                                    Log.Debug(this, "Close request");
                                    // A close must carry the current handle. A null or different
                                    // handle is refused, and the subclass handler is not called.
                                    if (handle != null && handle.Equals(_handle))
                                    {
                                        CloseResponseParameters closeRspParams;
                                        CoDIAException exc = HandleCloseRequest(requestId, handle, r.Parameter[2] as CloseRequestParameters, out closeRspParams);
                                        // The handle is cleared only when the close succeeds. On
                                        // failure the connection stays registered, so the client
                                        // can retry the close with the same handle.
                                        if (exc.IsSuccess())
                                            _handle = null;
                                        _client.CloseConnectionResponse(requestId, exc, closeRspParams);
                                        // The parent connection is closed only after the client
                                        // has received the close response.
                                        if (exc.IsSuccess())
                                            this.Sequence_CloseDummyConnection(new SequenceContext(_sequenceDomain));
                                    }
                                    else
                                    {
                                        Log.Warn(this, "Received close request with wrong handle. Got: " + handle + " but current handle is: " + _handle);
                                        _client.CloseConnectionResponse(requestId, new CoDIAException("Wrong/unknown handle"), null);
                                    }
                                }
                                break;

                            case ERequestType.Transaction:
                                {
                                    int requestId = (int)r.Parameter[0];
                                    ConnectionHandle handle = r.Parameter[1] as ConnectionHandle;
                                    TransactionRequestBase[] srcMembers = (TransactionRequestBase[])r.Parameter[2];
                                    List<TransactionResponseBase> reply = new List<TransactionResponseBase>();
                                    bool connectionError = false;
                                    bool abort = false;
                                    foreach (TransactionRequestBase trReq in srcMembers)
                                    {
                                        TransactionResponseBase response;
                                        bool isError;

                                        // for connectionless transaction the handle is null
                                        if (handle == null)
                                        {
                                            // With a null handle each transaction goes to the
                                            // connectionless hook and is never counted as an error
                                            // here, even when an override returns an error
                                            // response. The base hook calls DbC.Fail.
                                            response = this.HandleConnectionlessSingleTransaction(trReq);
                                            isError = false;
                                        }
                                        else if (_handle != null && _handle.Equals(handle))
                                            response = this.HandleSingleTransaction(trReq, handle, out isError);
                                        else
                                        {
                                            response = this.CreateErrorResponseInvalidHandle(trReq, handle);
                                            isError = true;
                                        }
                                        connectionError |= isError;
                                        // Only a failing transaction that is not allowed to fail,
                                        // while a connection is open, aborts the connection.
                                        // Connectionless and wrong-handle errors with no open
                                        // connection only set connectionError.
                                        if (isError && !trReq.MayFail && _handle != null)
                                        {
                                            // The client is told about the abort before
                                            // ConnectionAbort runs and before _handle is cleared,
                                            // so the notification still carries the old handle.
                                            _client.ConnectionAbortedNotification(_handle, null);                                            
                                            this.ConnectionAbort();
                                            _handle = null;
                                            abort = true;
                                            // After the abort, the following transactions in the
                                            // same batch see _handle as null, so they go to
                                            // CreateErrorResponseInvalidHandle unless the request
                                            // handle is null.
                                            this.Sequence_CloseDummyConnection(new SequenceContext(_sequenceDomain));
                                        }

                                        reply.Add(response);
                                    }
                                    TransactionResponseBase[] rsp = reply.ToArray();
                                    // Three outcomes: no abort and no error gives Success with the
                                    // handle; no abort but an allowed failure gives an error with
                                    // the handle and all responses; an abort gives an error with a
                                    // null handle. Responses collected up to the end of the batch
                                    // are always returned.
                                    if (!abort)
                                        if (!connectionError)
                                            _client.ExecuteTransactionsResponse(requestId,
                                                                                CoDIAException.Success,
                                                                                handle,
                                                                                rsp);
                                        else
                                            _client.ExecuteTransactionsResponse(requestId,
                                                                                new CoDIAException(
                                                                                    "One or more transactions failed (failure was allowed)"),
                                                                                handle,
                                                                                rsp);


                                    else
                                        _client.ExecuteTransactionsResponse(requestId,
                                                                            new CoDIAException("Connection aborted"),
                                                                             // since connection is aborted, no handle should be returned
                                                                            null,                                               
                                                                            rsp);
                                }
                                break;

                            case ERequestType.Shutdown:
                                Log.Debug(this, "Shutdown request");
                                shutdown = true;
                                break;

                            default:
                                DbC.Fail(this, "Wrong request type");
                                break;
                        }
                        }
                        catch (ThreadAbortException)
                        {
                            throw;
                        }
                        catch (Exception ex)
                        {
                            Log.Error(this, "Exception while processing request in CommThread", ex);
                        }
                    }                
            }
            catch (Exception e)
            {
                Log.Error(this, "Exception in CommThread", e);
            }
            CommThreadStopped();
            Log.Debug(this, "Comm thread stopped");
        }

        /// <summary>
        /// Request the shutdown of this CommServer
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Request r = new Request();
                r.RequestType = ERequestType.Shutdown;
                // Requests queued after this one are never processed and never answered.
                Enqueue(r);
                // Join waits until every request queued before the shutdown request has been
                // processed, because the queue is handled in order.
                _commThread.Join();
            }
            base.Dispose(disposing);
        }

        #region Abstract methods to be implemented by concrete classes

        /// <summary>
        /// Handle a request to open a connection. 
        /// </summary>
        /// <param name="requestId">unique Id of this request (use it for the response)</param>
        /// <param name="clientReference">a unique ID given by the client</param>
        /// <param name="connectionName">the name of the connection to be opened</param>
        /// <param name="openRequestParameters">additional parameters for the open request</param>
        /// <param name="handle">out - the connection handle returned to the client (provide this in the subsequent requests)</param>
        /// <param name="openResponseParameters">new connectin parameters</param>
        /// <returns>exception in case of an error</returns>
        protected abstract CoDIAException HandleOpenRequest(int requestId, int clientReference, string connectionName, OpenRequestParameters openRequestParameters, out ConnectionHandle handle, out OpenResponseParameters openResponseParameters);

        /// <summary>
        /// Handler for a close connection request.
        /// </summary>
        /// <param name="requestId">unique Id of this request (use it for the response)</param>
        /// <param name="handle">the connection handle of the connection to be closed in this request</param>
        /// <param name="closeRequestParameters">additional parameters for close requsts</param>
        /// <param name="closeResponseParameters">close response params for the close response</param>
        /// <returns>exception in case of an error</returns>
        protected abstract CoDIAException HandleCloseRequest(int requestId, ConnectionHandle handle, CloseRequestParameters closeRequestParameters, out CloseResponseParameters closeResponseParameters);

        /// <summary>
        /// Handle a single transaction contained in a transaction request
        /// </summary>
        /// <param name="request">the request to be handled</param>
        /// <param name="handle">the connection handle for the request</param>
        /// <param name="isError"><B>out</b> (in contrast to the return value) this function sets the member to <b>true</b> if a connection error occurs</param>
        /// <returns>a transaction repsonse for the given request</returns>
        protected abstract PrireLin.Services.Application.Communication.TransactionManagementService.TransactionResponseBase HandleSingleTransaction(PrireLin.Services.Application.Communication.TransactionManagementService.TransactionRequestBase request, ConnectionHandle handle, out bool isError);

        /// <summary>
        /// Method to create a transaction response stating that an invalid connection handle was present
        /// </summary>
        /// <param name="request">the request to answer</param>
        /// <param name="wrongHandle">the wrong handle</param>
        /// <returns>the transaction to send</returns>
        protected abstract PrireLin.Services.Application.Communication.TransactionManagementService.TransactionResponseBase CreateErrorResponseInvalidHandle(PrireLin.Services.Application.Communication.TransactionManagementService.TransactionRequestBase request, ConnectionHandle wrongHandle);

        /// <summary>
        /// Method called on connection abort. Implement this function to perform cleanup functions
        /// </summary>
        protected abstract void ConnectionAbort();

        /// <summary>
        /// This method is called (within the communication thread) before the first request is handled. This way you
        /// can perform thread-specific initializations.
        /// </summary>
        protected abstract void CommThreadStarted();

        /// <summary>
        /// This method is called (within the communication thread) when the thread ends. This way you
        /// can perform thread-specific cleanup.
        /// </summary>
        protected abstract void CommThreadStopped();
        #endregion        

        #region IModuleWorkerThread methods

        /// <summary>
        /// This aborts the worker without the shutdown request. Queued requests are lost. The catch
        /// logs the abort and CommThreadStopped still runs, though the abort is rethrown at the end
        /// of the catch.
        /// </summary>
        void IModuleWorkerThread.AbortWorkerThread() { _commThread.Abort(); }
        #endregion
        
    }
}

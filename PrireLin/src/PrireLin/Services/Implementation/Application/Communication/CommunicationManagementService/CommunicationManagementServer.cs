/*
 * Runs each open, close and abort request as a resumable sequence that passes the request to a
 * master server and returns the master's answer to an original client. Each public request builds
 * a SequenceContext for the server's domain and hands it to CoRoutine.ExecuteSequence. The engine
 * enters the implementation through a proxy delegate, and the implementation advances by
 * ExecutionPosition. Step zero forwards the request to the master with a child context and this
 * server's own coroutine client. The next step reads the master's answer from ExecutionResult and
 * passes it to the original client under the caller's request id. Abort notifications raised on
 * the coroutine client are relayed to the original client until Dispose detaches everything.
 */
using System;

using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.AsynchronousExecution.Implementation;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Logging;

using BrinoLin.Services.Application.Communication;
using BrinoLin.Services.Application.Communication.CommunicationManagementService;

using BrinoLin.Services.Implementation;
using BrinoLin.Services.Implementation.Clients.Application.Communication.CommunicationManagementService;

namespace PrireLin.Services.Implementation.Application.Communication.CommunicationManagementService
{
    #region Class Communication Management Server

    /// <summary>
    /// Communication Management Server
    /// </summary>
    public class CommunicationManagementServer
         : ServiceBase,
               ICommunicationManagementServer
    {
        #region Constructors

        /// <summary>
        /// Public entry point that supplies a newly created CommunicationManagementClient as the
        /// coroutine client, so callers only provide the domain name, the master and the client
        /// that should receive responses.
        /// </summary>
        public CommunicationManagementServer(
            string sequenceDomainName,
            ICommunicationManagementMasterServer master,
            ICommunicationManagementClient originalClient )
            : this( 
                    sequenceDomainName,
                    master,
                    originalClient,
                    new CommunicationManagementClient() )
        {
        }

        /// <summary>
        /// Lets a derived class inject its own coroutine client. Fields are assigned and the abort
        /// handler is attached before the client is handed to the master, so the client is fully
        /// wired when AddClient receives it.
        /// </summary>
        protected CommunicationManagementServer(
            string sequenceDomainName,
            ICommunicationManagementMasterServer master,
            ICommunicationManagementClient originalClient,
            CommunicationManagementClient  myCoRoutineClient )
        {
            // Each public request method creates its SequenceContext from this name.
            _sequenceDomainName = sequenceDomainName;

            _master = master;
            // Receives every response and abort notification. Dispose sets it to null, after which
            // ConnectionAbortedNotification fails its assertion.
            _originalClient = originalClient;
            // Passed to the master on every request as the client for that request, in place of
            // the original client.
            _myCoRoutineClient = myCoRoutineClient;

            // A client is requested to be abort by a remote service program!
            _myCoRoutineClient.ConnectionAborted +=
                        new CommunicationManagementClient.ConnectionAbortedEventHandler(
                                            ConnectionAbortedNotification);

            // Registers the coroutine client under the domain name; Dispose undoes this with
            // RemoveClient.
            _master.AddClient( sequenceDomainName, _myCoRoutineClient );
        }

        #endregion
 
        #region Notification

        /// <summary>
        /// Handler for the coroutine client's ConnectionAborted event. It relays the handle and
        /// abort parameters unchanged to the original client, so a remotely initiated abort reaches
        /// the same client that receives ordinary responses.
        /// </summary>
        public void ConnectionAbortedNotification(
                                        ConnectionHandle handle,
                                        AbortResponseParameters parameters )
        {
            // If Dispose has already cleared the original client, a call here fails this assertion
            // rather than dereferencing null.
            DbC.Assert(
                        this,
                        _originalClient != null,
                        "I have not client to call!" );

            // client receives abort notificationitself
            _originalClient.ConnectionAbortedNotification( handle, parameters );
        }

        #endregion 

        #region ICommunicationManagement Interface Members

        // -- Open Connection --

        public void OpenConnectionRequest(
                                        int requestId,
                                        int clientRef,
                                        string connectionName,
                                        OpenRequestParameters parameters )
        {
            // Each call gets a new context, so every request runs as its own sequence, bound to
            // the same domain name the coroutine client was registered under.
            Sequence_OpenConnectionRequest(
                    new SequenceContext( _sequenceDomainName ),
                    requestId,
                    clientRef,
                    connectionName,
                    parameters );
        }
        
        // -- Close Connection --

        public void CloseConnectionRequest(
                                        int requestId,
                                        ConnectionHandle handle,
                                        CloseRequestParameters parameters )
        {
            // Follows the same pattern as open: a fresh domain-bound context for each call, so
            // each close request gets its own sequence state.
            Sequence_CloseConnectionRequest(
                            new SequenceContext( _sequenceDomainName ),
                            requestId,
                            handle,
                            parameters );
        }

        // -- Abort Connection --

        public void AbortConnectionRequest(
                                        int requestId,
                                        ConnectionHandle handle,
                                        AbortRequestParameters parameters )
        {
            // Starts a separate sequence for each abort request, as open and close do.
            Sequence_AbortConnectionRequest(
                                    new SequenceContext( _sequenceDomainName ),
                                    requestId,
                                    handle,
                                    parameters );
        }

        #endregion

        #region Sequence - OpenConnectionRequest

        /// <summary>
        /// Starter for the open sequence. It binds the proxy as the sequence function, then
        /// launches execution with the raw arguments.
        /// </summary>
        private void Sequence_OpenConnectionRequest(
                                        SequenceContext context,
                                        int requestId,
                                        int clientRef,
                                        string connectionName,
                                        OpenRequestParameters parameters )

        {
            SequenceFunction localFunctionDelegate =
                                                    new SequenceFunction(
                        Sequence_OpenConnectionRequest_Proxy_86FB4439 );

            // Only a direct caller can pass null here, because the public methods always supply a
            // domain-bound context. This fallback is created without a domain name argument.
            if ( context == null )
            {
                context = new SequenceContext();
            }

            // A finished and disposed context cannot be reused; the message tells the caller to
            // create a new one or pass null.
            if ( context.IsDisposed() ) 
            {
                throw new ObjectDisposedException(
                    "SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again." );
            }

            // The proxy can only be reached through this delegate, so it must be stored on the
            // context before ExecuteSequence runs.
            context.ContextInformation.SequenceFunction = localFunctionDelegate;

            // The arguments are passed in the same order as the indices the proxy reads back:
            // request id, client reference, connection name, then parameters.
            CoRoutine.ExecuteSequence(
                context,
                requestId,
                clientRef,
                connectionName,
                parameters );
        }

        /// <summary>
        /// Resumable body of the open sequence, driven by ExecutionPosition. On the first run, at
        /// position 0, there is no pop; the run forwards to the master, then either suspends or
        /// continues. On a resumed run at position 1, it pops the saved object, skips the
        /// forwarding block and delivers the master's response. Position 2 or more pops and then
        /// throws ExecutionFinishedException; a negative position throws
        /// ExecutionNotStartedException.
        /// </summary>
        private void Sequence_OpenConnectionRequest_Impl_86FB4439( 
                                        SequenceContext context,
                                        int requestId,
                                        int clientRef,
                                        string connectionName,
                                        OpenRequestParameters parameters )
        {
            // Holds the popped value on resumption and the master's typed response in the final
            // step.
            CommunicationManagementClientData.OpenConnectionResponse sequenceResponse = null;

            if ( context.ExecutionPosition < 0 ) 
            {
                throw new ExecutionNotStartedException();
            }

            context.ExecutionState =
                                SequenceContext.SequenceExecutionState.Executing;

            // Every run after the first pops the object pushed before suspending, keeping the
            // context's object stack balanced across yield and resume.
            if ( context.ExecutionPosition != 0 )
            {
                sequenceResponse = (CommunicationManagementClientData
                                .OpenConnectionResponse)context.PopObject();
            }

            // Position 0 enters the forwarding step; position 1 skips straight to reading the
            // response.
            if ( context.ExecutionPosition != 1 )
            {
                // Past position 1 the sequence has already delivered its response, so a further
                // resume is rejected.
                if ( context.ExecutionPosition > 1 )
                {
                    throw new ExecutionFinishedException();
                }

                // AUTOMATIC BREAKPOINT STEP
                if( CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(
                                            context ) == true )
                    System.Diagnostics.Debugger.Break();


                // Breakpoint - Step 'P1':  -
                {
                    // After Dispose the master is null, so a request arriving then fails here.
                    DbC.Assert(
                        this,
                        _master != null,
                        "I have not master to call!" );

                    LogTrace.Trace( this, "OpenConnectionRequest" );

                    // The master gets a child of this context plus the coroutine client. Its
                    // outcome is read back from this context's ExecutionResult and forwarded with
                    // requestId, which the master is never given.
                    _master.Sequence_OpenConnectionRequest(
                                        context.NewChild(),
                                        _myCoRoutineClient,
                                        clientRef,
                                        connectionName,
                                        parameters );
                }

                // Hands control to the coroutine engine before checking whether the sequence has
                // to wait.
                context.Yield();

                // When this is true, the arguments are saved and the method returns, so the
                // response step runs on a later resume at position 1.
                if ( context.WaitForResponse( 1 ) )
                {
                    // Pushed so the resumed run's PopObject has something to take. The value is
                    // still null at this point.
                    context.PushObject( sequenceResponse );

                    // The arguments are written back at the indices the proxy casts from. A
                    // resumed run therefore re-enters with the same request id, client reference,
                    // connection name and parameters.
                    context.SequenceParameters[0] = requestId;
                    context.SequenceParameters[1] = clientRef;
                    context.SequenceParameters[2] = connectionName;
                    context.SequenceParameters[3] = parameters;

                    // Suspends; the response step runs only when the engine calls back through the
                    // proxy.
                    return;
                }

                // When no wait is reported, execution falls through into the response step in this
                // same call instead of suspending.
                context.BreakAfterYield = true;
            }

            // AUTOMATIC BREAKPOINT STEP
            if( CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(
                                        context ) == true )
                System.Diagnostics.Debugger.Break();


            // Breakpoint - Step 'P1':  -
            {
                // Checks that ExecutionResult holds an OpenConnectionResponse; the as-cast below
                // would otherwise give null.
                DbC.AssertResponseType(
                    this,
                    context,
                    typeof( CommunicationManagementClientData.OpenConnectionResponse ) );

                sequenceResponse = context.ExecutionResult.Result as
                                    CommunicationManagementClientData.OpenConnectionResponse;

                // Reports back under the caller's requestId, kept in the sequence across
                // suspension, with the master's response code, connection handle and response
                // data.
                _originalClient.OpenConnectionResponse(
                                        requestId,
                                        sequenceResponse.ResponseCode,
                                        sequenceResponse.Handle,
                                        sequenceResponse.ResponseData );
            }

            // Marks the sequence complete; any further resume is rejected by the position check.
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        }

        /// <summary>
        /// Target of the SequenceFunction delegate bound in the open starter; its only job is to
        /// unpack the stored arguments.
        /// </summary>
        [SequenceImplementationFound]
        private void Sequence_OpenConnectionRequest_Proxy_86FB4439(
                                        SequenceContext context )
        {
            // Indices 0 to 3 hold request id, client reference, connection name and open
            // parameters. Any other order than the one written by the implementation fails these
            // casts.
            object[] parameters = context.SequenceParameters;

            Sequence_OpenConnectionRequest_Impl_86FB4439(
                                            context,
                                            ((int)parameters[0]),
                                            ((int)parameters[1]),
                                            ((string)parameters[2]),
                                            ((OpenRequestParameters)parameters[3]) );
        }

        #endregion

        #region Sequence - CloseConnectionRequest

        /// <summary>
        /// Starter for the close sequence. It has the same shape as the open starter but carries a
        /// connection handle instead of a client reference and name.
        /// </summary>
        private void Sequence_CloseConnectionRequest(
                                        SequenceContext context,
                                        int requestId,
                                        ConnectionHandle handle,
                                        CloseRequestParameters parameters )

        {
            SequenceFunction localFunctionDelegate =
                                                    new SequenceFunction(
                        Sequence_CloseConnectionRequest_Proxy_18F7444C );

            if ( context == null )
            {
                context = new SequenceContext();
            }

            if ( context.IsDisposed() ) 
            {
                throw new ObjectDisposedException(
                    "SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again." );
            }

            context.ContextInformation.SequenceFunction = localFunctionDelegate;

            // The argument order matches the proxy's indices: request id, handle, parameters.
            CoRoutine.ExecuteSequence(
                context,
                requestId,
                handle,
                parameters );
        }

        /// <summary>
        /// Uses the same two-step state machine as the open sequence, with three stored arguments.
        /// Position 0 forwards the close to the master, and position 1 delivers its
        /// CloseConnectionResponse to the original client.
        /// </summary>
        private void Sequence_CloseConnectionRequest_Impl_18F7444C( 
                                        SequenceContext context,
                                        int requestId,
                                        ConnectionHandle handle,
                                        CloseRequestParameters parameters )
        {
            CommunicationManagementClientData.CloseConnectionResponse sequenceResponse = null;

            if ( context.ExecutionPosition < 0 ) 
            {
                throw new ExecutionNotStartedException();
            }

            context.ExecutionState =
                                SequenceContext.SequenceExecutionState.Executing;

            // Pops the placeholder pushed before suspending, keeping the object stack balanced.
            if ( context.ExecutionPosition != 0 )
            {
                sequenceResponse = (CommunicationManagementClientData
                                .CloseConnectionResponse)context.PopObject();
            }

            if ( context.ExecutionPosition != 1 )
            {
                if ( context.ExecutionPosition > 1 )
                {
                    throw new ExecutionFinishedException();
                }

                // AUTOMATIC BREAKPOINT STEP
                if( CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(
                                            context ) == true )
                    System.Diagnostics.Debugger.Break();


                // Breakpoint - Step 'P1':  -
                {
                    DbC.Assert(
                        this,
                        _master != null,
                        "I have not master to call!" );

                    LogTrace.Trace( this, "CloseConnectionRequest" );

                    // The master receives the handle and parameters together with the coroutine
                    // client; the request id stays in this sequence only.
                    _master.Sequence_CloseConnectionRequest(
                                        context.NewChild(),
                                        _myCoRoutineClient,
                                        handle,
                                        parameters );
                }

                context.Yield();

                // On wait, state is saved at indices 0 to 2 and the method returns; otherwise
                // execution continues straight to the response step.
                if ( context.WaitForResponse( 1 ) )
                {
                    context.PushObject( sequenceResponse );

                    context.SequenceParameters[0] = requestId;
                    context.SequenceParameters[1] = handle;
                    context.SequenceParameters[2] = parameters;

                    return;
                }

                context.BreakAfterYield = true;
            }

            // AUTOMATIC BREAKPOINT STEP
            if( CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(
                                        context ) == true )
                System.Diagnostics.Debugger.Break();


            // Breakpoint - Step 'P1':  -
            {
                // Checks that the result is a CloseConnectionResponse; the as-cast below gives
                // null for any other type.
                DbC.AssertResponseType(
                    this,
                    context,
                    typeof( CommunicationManagementClientData.CloseConnectionResponse ) );

                sequenceResponse = context.ExecutionResult.Result as
                                    CommunicationManagementClientData.CloseConnectionResponse;

                // Close responses carry a parameters object rather than the handle and data that
                // open responses carry.
                _originalClient.CloseConnectionResponse(
                                        requestId,
                                        sequenceResponse.ResponseCode,
                                        sequenceResponse.Parameters );
            }

            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        }

        [SequenceImplementationFound]
        private void Sequence_CloseConnectionRequest_Proxy_18F7444C(
                                        SequenceContext context )
        {
            // Indices 0 to 2 must match those written at suspension: request id, handle, close
            // parameters.
            object[] parameters = context.SequenceParameters;

            Sequence_CloseConnectionRequest_Impl_18F7444C(
                                            context,
                                            ((int)parameters[0]),
                                            ((ConnectionHandle)parameters[1]),
                                            ((CloseRequestParameters)parameters[2]) );
        }

        #endregion

        #region Sequence - AbortConnectionRequest

        /// <summary>
        /// Starter for the abort sequence, with the same null and disposed checks as the other two
        /// starters.
        /// </summary>
        private void Sequence_AbortConnectionRequest(
                                        SequenceContext context,
                                        int requestId,
                                        ConnectionHandle handle,
                                        AbortRequestParameters parameters )

        {
            SequenceFunction localFunctionDelegate =
                                                    new SequenceFunction(
                        Sequence_AbortConnectionRequest_Proxy_C5FB943C );

            if ( context == null )
            {
                context = new SequenceContext();
            }

            if ( context.IsDisposed() ) 
            {
                throw new ObjectDisposedException(
                    "SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again." );
            }

            context.ContextInformation.SequenceFunction = localFunctionDelegate;

            CoRoutine.ExecuteSequence(
                context,
                requestId,
                handle,
                parameters );
        }

        /// <summary>
        /// Abort counterpart of the close state machine: it forwards the abort request to the
        /// master, then relays the AbortConnectionResponse. This requested abort is separate from
        /// ConnectionAbortedNotification, which handles aborts raised from the remote side.
        /// </summary>
        private void Sequence_AbortConnectionRequest_Impl_C5FB943C( 
                                        SequenceContext context,
                                        int requestId,
                                        ConnectionHandle handle,
                                        AbortRequestParameters parameters )
        {
            CommunicationManagementClientData.AbortConnectionResponse sequenceResponse = null;

            if ( context.ExecutionPosition < 0 ) 
            {
                throw new ExecutionNotStartedException();
            }

            context.ExecutionState =
                                SequenceContext.SequenceExecutionState.Executing;

            if ( context.ExecutionPosition != 0 )
            {
                sequenceResponse = (CommunicationManagementClientData
                                .AbortConnectionResponse)context.PopObject();
            }

            if ( context.ExecutionPosition != 1 )
            {
                if ( context.ExecutionPosition > 1 )
                {
                    throw new ExecutionFinishedException();
                }

                // AUTOMATIC BREAKPOINT STEP
                if( CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(
                                            context ) == true )
                    System.Diagnostics.Debugger.Break();


                // Breakpoint - Step 'P1':  -
                {
                    DbC.Assert(
                        this,
                        _master != null,
                        "I have not master to call!" );

                    LogTrace.Trace( this, "AbortCommunicationRequest" );

                    // As with close, only the handle and parameters go to the master; the request
                    // id is kept in this sequence for the reply.
                    _master.Sequence_AbortConnectionRequest(
                                        context.NewChild(),
                                        _myCoRoutineClient,
                                        handle,
                                        parameters );
                }

                context.Yield();

                // On wait, the three arguments are saved for the proxy and the method returns;
                // otherwise the response step runs at once.
                if ( context.WaitForResponse( 1 ) )
                {
                    context.PushObject( sequenceResponse );

                    context.SequenceParameters[0] = requestId;
                    context.SequenceParameters[1] = handle;
                    context.SequenceParameters[2] = parameters;

                    return;
                }

                context.BreakAfterYield = true;
            }

            // AUTOMATIC BREAKPOINT STEP
            if( CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(
                                        context ) == true )
                System.Diagnostics.Debugger.Break();


            // Breakpoint - Step 'P1':  -
            {
                // Checks that the result is an AbortConnectionResponse before the as-cast below.
                DbC.AssertResponseType(
                    this,
                    context,
                    typeof( CommunicationManagementClientData.AbortConnectionResponse ) );

                sequenceResponse = context.ExecutionResult.Result as
                                    CommunicationManagementClientData.AbortConnectionResponse;

                // Relays the response code and parameters under the original request id.
                _originalClient.AbortConnectionResponse(
                                        requestId,
                                        sequenceResponse.ResponseCode,
                                        sequenceResponse.Parameters );
            }

            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        }

        [SequenceImplementationFound]
        private void Sequence_AbortConnectionRequest_Proxy_C5FB943C(
                                        SequenceContext context )
        {
            // Indices 0 to 2 hold request id, handle and abort parameters, in the order written at
            // suspension.
            object[] parameters = context.SequenceParameters;

            Sequence_AbortConnectionRequest_Impl_C5FB943C(
                                            context,
                                            ((int)parameters[0]),
                                            ((ConnectionHandle)parameters[1]),
                                            ((AbortRequestParameters)parameters[2]) );
        }

        #endregion

        #region IDisposable Interface

        /// <summary>
        /// Releases the master registration and event subscription only when disposing is true. The
        /// null check on the master makes a second call skip RemoveClient and the unsubscribe.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if ( disposing )
            {
                if ( _master != null )
                {
                    // Removes the client that the constructor registered with AddClient.
                    _master.RemoveClient( _myCoRoutineClient );

                    // Matches the += in the constructor, so later aborts on the coroutine client
                    // no longer reach this server. A new delegate instance removes the handler
                    // because delegate equality compares target and method.
                    _myCoRoutineClient.ConnectionAborted -=
                            new CommunicationManagementClient.ConnectionAbortedEventHandler(
                                                ConnectionAbortedNotification);

                    // With the master cleared, any later request fails the master assertion in the
                    // forwarding step.
                    _master = null;
                }
        
                // From here on, response steps and abort notifications have no client to call.
                _originalClient = null;
            }

            base.Dispose( disposing );
        }

        #endregion

        #region Private members

        private ICommunicationManagementClient _originalClient;
        private ICommunicationManagementMasterServer _master;
        /// <summary>
        /// The constructor overwrites this null initializer. The field is protected, so derived
        /// classes can read the domain name.
        /// </summary>
        protected string _sequenceDomainName = null;
        /// <summary>
        /// Fixed for the object's lifetime: the same instance is registered, subscribed, passed to
        /// the master on every request and removed in Dispose.
        /// </summary>
        private readonly CommunicationManagementClient _myCoRoutineClient;

        #endregion
    }

    #endregion
}

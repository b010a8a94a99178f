/*
 * Drives a device application module through its lifetime. Each host request reaches one of the
 * Action overrides as an object array. Get service, release service, the persistence calls and
 * fatal errors are handled at once; the lifecycle and port requests start a resumable sequence in
 * the domain derived from the parent session. Those sequences hand work to the service provider
 * manager or to subscribers of the four request events, wait for that child, then reply to the
 * host, with most lifecycle replies wrapping failures in ApplicationModuleException.
 * SetCollaborators must run before ActionInitializeModule, which sets the clients, module name and
 * sequence domain that later actions read.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.Remoting;
using System.Threading;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.PersistenceManager;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.ServiceProviderManager;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.AsynchronousExecution.Implementation;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Infrastructure.Localization;
using BrinoLin.Infrastructure.Logging;
using BrinoLin.Services.AbstractService;
using BrinoLin.Services.Infrastructure.ApplicationService;
using BrinoLin.Services.Infrastructure.Base.DataPersistencyService;
using BrinoLin.Services.Infrastructure.Base.ModuleInitializationService;
using BrinoLin.Services.Infrastructure.Base.ServiceProvider;
using BrinoLin.Services.Infrastructure.Base.SystemFailureService;
using BrinoLin.Services.Infrastructure.ModuleLifetimeService;
using PrireLin.Infrastructure.Helper;
using PrireLin.Infrastructure.Threading;

namespace BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.LifetimeManager.Statemachine
{
    /// <summary>
    /// The Action overrides are the entry points inherited from CAbstractAppModuleStatemachine.
    /// GetStatemachineContribution hands out this same instance, so the request events and their
    /// Module...Response answer methods live on the object that runs the sequences.
    /// </summary>
    class CAppModuleStatemachine : CAbstractAppModuleStatemachine,
        IStatemachineContribution, IDisposable
    {
        #region member declarations

        /// <summary>
        /// Holds the lifetime client exactly as passed in, not its proxy. It is used for fatal
        /// error notifications and is wrapped in the ModuleApplicationClient that is returned to
        /// the host during module initialization.
        /// </summary>
        private ISystemFailureClient _SystemFailureClient;
        /// <summary>
        /// Receives every lifecycle reply: initialize module, initialize, stop, activate,
        /// deactivate, release ports and release. It is null until ActionInitializeModule has
        /// assigned it.
        /// </summary>
        private IModuleInitializationClient _ModuleInitClient;
        /// <summary>
        /// Receives the get, set and default persistence replies, and the dirty notifications
        /// forwarded by DirtyNotification.
        /// </summary>
        private IDataPersistencyClient _PersistencyClient;
        /// <summary>
        /// Receives the open port, close port, get service and release service replies. Open
        /// control port requests also answer through its OpenPortResponse.
        /// </summary>
        private IServiceProviderClient _ServiceProviderClient;

        /// <summary>
        /// Set only by ActionInitializeModule and returned by InstanceName, so it is null before
        /// initialization.
        /// </summary>
        private string _ModuleName;
        /// <summary>
        /// This is the proxied application server, not the object passed in. It is handed to the
        /// service provider manager as a collaborator during module initialization.
        /// </summary>
        private IApplicationServer _ApplicationServer;
        /// <summary>
        /// The parent session id. Its only use here is to build _SequenceDomain.
        /// </summary>
        private string _ApplicationInstanceId;
        /// <summary>
        /// Every action that starts a sequence creates its top-level SequenceContext with this
        /// domain. It is null until ActionInitializeModule has run.
        /// </summary>
        private string _SequenceDomain;
        /// <summary>
        /// An untyped list filled by AddModuleWorkerThread. Every entry must implement
        /// IModuleWorkerThread, or the foreach cast in AbortWorkerThreads throws
        /// InvalidCastException.
        /// </summary>
        private ArrayList _workerThreads = new ArrayList();

        /// <summary>
        /// Until SetCollaborators runs, this struct holds its default value, with both managers
        /// null.
        /// </summary>
        private Collaborators _Collaborators;

        /// <summary>
        /// Counts the subscriber answers still outstanding for the current contribution. All four
        /// request events share this one counter, so it only works with a single contribution in
        /// flight at a time.
        /// </summary>
        private int _PendingContributeResponses;

        #endregion

        #region construction / destruction

        public CAppModuleStatemachine()
            : base()
        {
            // Transition notifications are hooked in the constructor so that every state change,
            // including the first, reaches the subscribers.
            TransitionCompleted += new PrireLin.Infrastructure.Statemachine.TransitionCompletedEventHandler(HandleTransitionCompleted);
        }

        #endregion

        #region collaborator setup

        /// <summary>
        /// Must be called before ActionInitializeModule and before Dispose, because both read the
        /// managers held here. Calling it again replaces both managers at once.
        /// </summary>
        internal void SetCollaborators(PersistenceManager.PersistenceManager PersistenceManager, ServiceProviderManager.ServiceProviderManager ServiceProviderManager)
        {
            // Assigning the struct copies the two references. The managers themselves are shared
            // with the caller, not cloned.
            _Collaborators = new Collaborators(PersistenceManager, ServiceProviderManager);
        }

        /// <summary>
        /// Can be called in any state. It neither removes nor clears entries, so the list still
        /// holds the aborted threads afterwards.
        /// </summary>
        public void AbortWorkerThreads()
        {
            // Each worker thread is aborted on its own. One that throws is logged and does not
            // stop the rest from being aborted.
            foreach (IModuleWorkerThread workerThread in _workerThreads)
            {
                try
                {
                    workerThread.AbortWorkerThread();
                }
                catch (Exception e)
                {
                    Log.Warn(this, "Exception aborting worker thread", e);
                }
            }
        }

        #endregion

        #region statemachine action declarations / implementations

        /// <summary>
        /// Unlike the other lifecycle actions, this one runs directly and not as a sequence. It is
        /// where the clients, the module identity and the sequence domain get their values, and
        /// every later action depends on them.
        /// </summary>
        protected override void ActionInitializeModule(object[] args)
        {
            // Expected arguments: request id, lifetime client, application server, module name,
            // server id, parent session id, string information dictionary, and resource manager.
            DbC.Require(this, args.Length == 8, "wrong number of arguments");
            // This is a direct cast, so a request id that is not an int throws
            // InvalidCastException before any response can be built.
            int initializerRequestId = (int)args[0];
            // The as-casts below yield null for a value of the wrong type instead of throwing.
            // Only some of those nulls are checked by the asserts further down.
            IModuleLifetimeClient moduleLifetime = args[1] as IModuleLifetimeClient;
            IApplicationServer applicationServer = args[2] as IApplicationServer;
            string moduleName = args[3] as string;
            string applicationServerID = args[4] as string;
            string parentSessionID = args[5] as string;
            // The dictionary is not checked and reaches AssignModuleName as given, null included.
            IDictionary stringInformation = args[6] as IDictionary;
            // This check runs before the as-cast, so resourceManager is known to be non-null when
            // it is stored later.
            DbC.Require(this, args[7] is IResourceManager, "Wrong parameter type.");
            IResourceManager resourceManager = args[7] as IResourceManager;

            // The application server and the lifetime client are wrapped in proxies bound to the
            // lifetime client before validation, so all later calls go through those proxies.
            IApplicationServer appServerProxy = (IApplicationServer)ModuleServiceProxy.GetTransparentProxy(
                applicationServer.GetType(),
                applicationServer as MarshalByRefObject,
                moduleLifetime);
            // As with the application server above, GetType() dereferences the argument. A null
            // lifetime client therefore throws NullReferenceException here, outside the try block,
            // and no response reaches the host.
            IModuleLifetimeClient client = (IModuleLifetimeClient)ModuleServiceProxy.GetTransparentProxy(
                moduleLifetime.GetType(),
                moduleLifetime as MarshalByRefObject,
                moduleLifetime);

            // This is definitely assigned on both paths: Success at the end of the try, or the
            // caught exception.
            CoDIAException exception;

            try
            {
                DbC.Assert(this, client != null,
                            "bad type for Client: expect IModuleInitializationClient");
                DbC.Assert(this, appServerProxy != null,
                            "bad type for ApplicationServer: expect IApplicationServer");
                DbC.Assert(this, !string.IsNullOrEmpty(moduleName),
                            "bad ModuleName: expect non-empty/non-null");
                // This check is equivalent to string.IsNullOrEmpty on the server id. The parent
                // session id has no matching check.
                DbC.Assert(this, applicationServerID != null && applicationServerID != "",
                            "bad ApplicationId");

                // The failure client keeps the unwrapped lifetime object, while the init,
                // persistency and service provider clients share the proxy.
                this._SystemFailureClient = moduleLifetime;
                // IModuleLifetimeClient converts to each of these client interfaces without a
                // cast, so all three fields refer to the same proxy object.
                this._ModuleInitClient = client;
                this._PersistencyClient = client;
                this._ServiceProviderClient = client;
                this._ModuleName = moduleName;
                this._ApplicationServer = appServerProxy;
                // The parent session id is stored without validation. If it is null, the format
                // call below renders it as empty and the domain becomes ".DAS".
                this._ApplicationInstanceId = parentSessionID;

                // The service provider manager is wired in this order: collaborators first, then
                // the module identity, then the resource manager.
                _Collaborators.ServiceProviderManager.AddCollaborators(_ApplicationServer);
                // The raw server id and session id are passed here, not the derived sequence
                // domain.
                _Collaborators.ServiceProviderManager.AssignModuleName(_ModuleName, applicationServerID, parentSessionID, stringInformation);
                _Collaborators.ServiceProviderManager.SetResourceManagerInstance(resourceManager);
                // The sequence domain is the parent session id with ".DAS" appended. For example,
                // session "S1" gives the domain "S1.DAS".
                _SequenceDomain = string.Format("{0}.{1}", _ApplicationInstanceId, "DAS");

                // Only CoDIAException failures are caught here and turned into a response. Any
                // other exception leaves this method without a response being sent.
                exception = CoDIAException.Success;
            }
            catch (CoDIAException e)
            {
                // Fields assigned in the try before the throwing statement keep their new values.
                // Those assigned after it keep whatever they held before.
                exception = e;
            }

            // The wrapper is built from the unproxied failure client on both the success and the
            // failure path, and is returned to the host together with the response.
            IApplicationClient appClientProxy = new ModuleApplicationClient(_SystemFailureClient);

            // The host always receives an initialize-module response, carrying either Success or
            // the caught exception.
            _ModuleInitClient.InitializeModuleResponse(initializerRequestId, exception, appClientProxy);
        }

        /// <summary>
        /// Returns as soon as the sequence has started. The initialize response is sent later by
        /// the sequence, once the main class initialization has finished, which may be after this
        /// call returns.
        /// </summary>
        protected override void ActionInitialize(object[] args)
        {
            int initializerRequestId = (int)args[0];

            // Every lifetime sequence runs in the domain derived from the parent session, so that
            // they share one execution domain.
            Sequence_ActionInitialize(new SequenceContext(_SequenceDomain), initializerRequestId);
        }

        /// <summary>
        /// Trace: a first call at position 0 starts main class initialization. If that must wait,
        /// the call pushes exception and returns. The resume at position 1 pops it back, skips the
        /// block and goes straight to reading the child result.
        /// </summary>
        void Sequence_ActionInitialize_Impl_A5DCA033(SequenceContext context
            , int RequestId
            )
        {
            // The value this local holds before the wait does not affect the outcome. After the
            // resume it is overwritten from the child result.
            CoDIAException exception = default(CoDIAException);
            // Position 0 is a fresh start and position 1 is the resume after the main-class
            // initialization. Any other value means the sequence is either not started or already
            // finished.
            if (context.ExecutionPosition < 0)
                throw new ExecutionNotStartedException();
            // Each sequence in this class sets InProcess on entry and sets ExecutionState to
            // Exception as its last step, whatever the outcome.
            context.ExecutionState = SequenceContext.SequenceExecutionState.InProcess;
            // When resuming, the local that was pushed before the yield is restored from the
            // context stack. Push and pop order must stay paired.
            if (context.ExecutionPosition != 0)
            {
                exception = ((CoDIAException)(context.PopObject()));
            }
            if (context.ExecutionPosition != 1)
            {
                if (context.ExecutionPosition > 1)
                    throw new ExecutionFinishedException();
                // Only the returned flag is used here, to decide whether to call Debugger.Break.
                // The same check appears before each step of every sequence in this class.
                if (BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                    Debugger.Break();
                // The child's outcome is not returned by this call. It is read after the resume
                // through context.ExecutionResult.
                _Collaborators.ServiceProviderManager.Sequence_InitializeModuleMainClass(context.NewChild());
                context.Yield();
                // If the child sequence has not answered yet, locals and parameters are saved and
                // the method returns. It is re-entered later through the proxy at position 1.
                if (context.WaitForResponse(1))
                {
                    context.PushObject(exception);
                    context.SequenceParameters[0] = RequestId;
                    return;
                }
                // Reached when the child finished without needing to wait. Execution then falls
                // through to the result step within this same call, and BreakAfterYield is set
                // only on this path.
                context.BreakAfterYield = true;
            }
            if (BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                Debugger.Break();
            // Any unhandled exception from the child becomes the CoDIAException to report. The
            // IsSuccess test below treats the case with no exception as success.
            exception = context.ExecutionResult.UnhandledExceptions.CatchCoDIA();
            // Success and failure fire different state machine events, so the state machine moves
            // on before the host is told the result.
            SendAndExecute(exception.IsSuccess() ? 10 : 9);
            // Unlike the stop, activate, deactivate and release replies, the initialize reply
            // carries the child's exception unwrapped.
            _ModuleInitClient.InitializeResponse(RequestId, exception);
            context.ExecutionState = SequenceContext.SequenceExecutionState.Exception;
        }

        /// <summary>
        /// This is the re-entry point stored as the SequenceFunction. It unpacks SequenceParameters
        /// by index, in the order the starter method filled them, so the starter, the proxy and the
        /// Impl write-back must change together.
        /// </summary>
        [SequenceImplementationFound]
        void Sequence_ActionInitialize_Proxy_A5DCA033(SequenceContext context)
        {
            object[] seqParameter = context.SequenceParameters;
            Sequence_ActionInitialize_Impl_A5DCA033(context
            , (int)seqParameter[0]
            );
        }

        /// <summary>
        /// Starter method: it binds the proxy to the context, packs the arguments into an array and
        /// hands both to CoRoutine.ExecuteSequence.
        /// </summary>
        void Sequence_ActionInitialize(SequenceContext context
            , int RequestId
            )
        {
            // The proxy is stored rather than the Impl, because a re-entry only has the context,
            // and the proxy rebuilds the typed arguments from that context's parameters.
            SequenceFunction seqFunc = new SequenceFunction(this.Sequence_ActionInitialize_Proxy_A5DCA033);
            // A null context starts a new sequence. A disposed context cannot be reused and must
            // be recreated.
            if (context == null)
                context = new SequenceContext();
            if (context.IsDisposed())
                throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            context.ContextInformation.SequenceFunction = seqFunc;
            // The array length must match the number of slots the Impl writes back before it
            // returns to wait. Here that is one slot, the request id.
            object[] sequenceParameters = new object[1];
            sequenceParameters[0] = RequestId;
            CoRoutine.ExecuteSequence(context
            , sequenceParameters
            );
        }

        protected override void ActionInitializeResponse_fail(object[] args)
        {
        }

        protected override void ActionInitializeResponse_success(object[] args)
        {
        }

        /// <summary>
        /// Only the request id is read from the arguments, and the response is sent by the stop
        /// sequence rather than by this method.
        /// </summary>
        protected override void ActionStopResponse(object[] args)
        {
            int stopReqId = (int)args[0];

            Sequence_ActionStopResponse(new SequenceContext(_SequenceDomain), stopReqId);
        }

        /// <summary>
        /// Stop has one wait point, the subscriber contribution. A resume at position 1 pops
        /// exception and goes straight to reporting.
        /// </summary>
        void Sequence_ActionStopResponse_Impl_C4751DC5(SequenceContext context
            , int RequestId
            )
        {
            CoDIAException exception = default(CoDIAException);
            if (context.ExecutionPosition < 0)
                throw new ExecutionNotStartedException();
            context.ExecutionState = SequenceContext.SequenceExecutionState.InProcess;
            if (context.ExecutionPosition != 0)
            {
                exception = ((CoDIAException)(context.PopObject()));
            }
            if (context.ExecutionPosition != 1)
            {
                if (context.ExecutionPosition > 1)
                    throw new ExecutionFinishedException();
                if (BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                    Debugger.Break();
                // Subscribers to the stop request are asked first. Any unhandled exception raised
                // while they ran is wrapped as a stop failure.
                Sequence_Contribute(context.NewChild(), _StopRequest);
                context.Yield();
                if (context.WaitForResponse(1))
                {
                    context.PushObject(exception);
                    context.SequenceParameters[0] = RequestId;
                    return;
                }
                context.BreakAfterYield = true;
            }
            if (BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                Debugger.Break();
            exception = context.ExecutionResult.UnhandledExceptions.CatchCoDIA();
            // A failure is wrapped so the host sees a module-level error, with the original kept
            // as the inner exception.
            if (exception != CoDIAException.Success)
                exception = new ApplicationModuleException("stop module failed", exception);
            // The stop reply is sent on both the success and the failure path, after any wrapping.
            _ModuleInitClient.StopResponse(RequestId, exception);

            context.ExecutionState = SequenceContext.SequenceExecutionState.Exception;
        }

        [SequenceImplementationFound]
        void Sequence_ActionStopResponse_Proxy_C4751DC5(SequenceContext context)
        {
            object[] seqParameter = context.SequenceParameters;
            Sequence_ActionStopResponse_Impl_C4751DC5(context
            , (int)seqParameter[0]
            );
        }

        void Sequence_ActionStopResponse(SequenceContext context
            , int RequestId
            )
        {
            SequenceFunction seqFunc = new SequenceFunction(this.Sequence_ActionStopResponse_Proxy_C4751DC5);
            if (context == null)
                context = new SequenceContext();
            if (context.IsDisposed())
                throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            context.ContextInformation.SequenceFunction = seqFunc;
            object[] sequenceParameters = new object[1];
            sequenceParameters[0] = RequestId;
            CoRoutine.ExecuteSequence(context
            , sequenceParameters
            );
        }

        /// <summary>
        /// Only the request id is read. The activate sequence sends the reply once both of its
        /// steps have finished or one of them has failed.
        /// </summary>
        protected override void ActionActivateResponse(object[] args)
        {
            int reqId = (int)args[0];

            Sequence_ActionActivateResponse(new SequenceContext(_SequenceDomain), reqId);
        }

        /// <summary>
        /// Trace: position 0 runs the contribution. If it waits, the resume at 1 skips the inner
        /// block, rethrows any contribution error, then starts port activation. If that waits too,
        /// the resume at 2 skips the whole outer block and goes to reporting.
        /// </summary>
        void Sequence_ActionActivateResponse_Impl_FAC8DB54(SequenceContext context
            , int RequestId
            )
        {
            CoDIAException exception = default(CoDIAException);
            if (context.ExecutionPosition < 0)
                throw new ExecutionNotStartedException();
            context.ExecutionState = SequenceContext.SequenceExecutionState.InProcess;
            // A pop happens on each resume, at position 1 or 2, matching the single push made
            // before each of the two returns.
            if (context.ExecutionPosition != 0)
            {
                exception = ((CoDIAException)(context.PopObject()));
            }
            // There are two wait points. Position 1 resumes after the contribution and position 2
            // resumes after port activation.
            if (context.ExecutionPosition != 2)
            {
                if (context.ExecutionPosition != 1)
                {
                    if (context.ExecutionPosition > 2)
                        throw new ExecutionFinishedException();
                    if (BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                        Debugger.Break();
                    // For activation, subscribers contribute first and the provided ports are
                    // activated afterwards. Deactivation runs these two steps in the opposite
                    // order.
                    Sequence_Contribute(context.NewChild(), _ActivateRequest);
                    context.Yield();
                    if (context.WaitForResponse(1))
                    {
                        context.PushObject(exception);
                        context.SequenceParameters[0] = RequestId;
                        return;
                    }
                    context.BreakAfterYield = true;
                }
                if (BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                    Debugger.Break();
                // An exception from the contribution is rethrown here. The port activation step is
                // skipped, and the exception is caught at the final step and reported.
                context.ExecutionResult.UnhandledExceptions.Rethrow();
                // This is reached only when the Rethrow above did not throw, so ports are
                // activated only after every subscriber answered without an unhandled exception.
                _Collaborators.ServiceProviderManager.Sequence_ActivateAllProvidedPorts(context.NewChild());
                context.Yield();
                if (context.WaitForResponse(2))
                {
                    context.PushObject(exception);
                    context.SequenceParameters[0] = RequestId;
                    return;
                }
                context.BreakAfterYield = true;
            }
            if (BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                Debugger.Break();
            exception = context.ExecutionResult.UnhandledExceptions.CatchCoDIA();
            if (exception != CoDIAException.Success)
                exception = new ApplicationModuleException("activate module failed", exception);
            // The activate reply is sent once, carrying either Success or the wrapped failure of
            // whichever step failed first.
            _ModuleInitClient.ActivateResponse(RequestId, exception);

            context.ExecutionState = SequenceContext.SequenceExecutionState.Exception;
        }

        [SequenceImplementationFound]
        void Sequence_ActionActivateResponse_Proxy_FAC8DB54(SequenceContext context)
        {
            object[] seqParameter = context.SequenceParameters;
            Sequence_ActionActivateResponse_Impl_FAC8DB54(context
            , (int)seqParameter[0]
            );
        }

        void Sequence_ActionActivateResponse(SequenceContext context
            , int RequestId
            )
        {
            SequenceFunction seqFunc = new SequenceFunction(this.Sequence_ActionActivateResponse_Proxy_FAC8DB54);
            if (context == null)
                context = new SequenceContext();
            if (context.IsDisposed())
                throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            context.ContextInformation.SequenceFunction = seqFunc;
            object[] sequenceParameters = new object[1];
            sequenceParameters[0] = RequestId;
            CoRoutine.ExecuteSequence(context
            , sequenceParameters
            );
        }

        /// <summary>
        /// Only the request id is read. The deactivate sequence runs port deactivation and then the
        /// subscriber contribution before it replies.
        /// </summary>
        protected override void ActionDeactivateResponse(object[] args)
        {
            int reqId = (int)args[0];

            Sequence_ActionDeactivateResponse(new SequenceContext(_SequenceDomain), reqId);
        }

        /// <summary>
        /// Trace: position 0 deactivates ports. A resume at 1 rethrows any port failure and then
        /// runs the contribution. A resume at 2 rethrows any contribution failure, then builds the
        /// reply from ResponseCode.
        /// </summary>
        void Sequence_ActionDeactivateResponse_Impl_84CF5DBB(SequenceContext context
            , int RequestId
            )
        {
            CoDIAException exception = default(CoDIAException);
            if (context.ExecutionPosition < 0)
                throw new ExecutionNotStartedException();
            context.ExecutionState = SequenceContext.SequenceExecutionState.InProcess;
            if (context.ExecutionPosition != 0)
            {
                exception = ((CoDIAException)(context.PopObject()));
            }
            if (context.ExecutionPosition != 2)
            {
                if (context.ExecutionPosition != 1)
                {
                    if (context.ExecutionPosition > 2)
                        throw new ExecutionFinishedException();
                    if (BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                        Debugger.Break();
                    // Provided ports are deactivated before subscribers are asked to deactivate,
                    // which mirrors the order used for activation.
                    _Collaborators.ServiceProviderManager.Sequence_DeactivateAllProvidedPorts(context.NewChild());
                    context.Yield();
                    if (context.WaitForResponse(1))
                    {
                        context.PushObject(exception);
                        context.SequenceParameters[0] = RequestId;
                        return;
                    }
                    context.BreakAfterYield = true;
                }
                if (BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                    Debugger.Break();
                // A failure while deactivating ports is rethrown as an ApplicationModuleException,
                // so the subscriber contribution does not run.
                context.ExecutionResult.UnhandledExceptions.Rethrow(
                        typeof(ApplicationModuleException),
                        "error during deactivation of all provided ports");
                // The request delegate is the _DeActivateRequest field as it is at this moment.
                // Subscribers added after this point take no part in this deactivation.
                Sequence_Contribute(context.NewChild(), _DeActivateRequest);
                context.Yield();
                if (context.WaitForResponse(2))
                {
                    context.PushObject(exception);
                    context.SequenceParameters[0] = RequestId;
                    return;
                }
                context.BreakAfterYield = true;
            }
            if (BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                Debugger.Break();
            // A failure in the contribution also surfaces here as an ApplicationModuleException,
            // thrown out of the sequence before any reply is built.
            context.ExecutionResult.UnhandledExceptions.Rethrow(
                    typeof(ApplicationModuleException),
                    "error during module deactivation statemachine contribution");
            // The response is taken from the result code of the last child sequence rather than
            // from caught exceptions.
            exception = context.ExecutionResult.ResponseCode;
            if (!exception.IsSuccess())
                exception = new ApplicationModuleException("deactivate module failed", exception);
            // The deactivate reply is reached only when neither Rethrow above threw.
            _ModuleInitClient.DeactivateResponse(RequestId, exception);

            context.ExecutionState = SequenceContext.SequenceExecutionState.Exception;
        }

        [SequenceImplementationFound]
        void Sequence_ActionDeactivateResponse_Proxy_84CF5DBB(SequenceContext context)
        {
            object[] seqParameter = context.SequenceParameters;
            Sequence_ActionDeactivateResponse_Impl_84CF5DBB(context
            , (int)seqParameter[0]
            );
        }

        void Sequence_ActionDeactivateResponse(SequenceContext context
            , int RequestId
            )
        {
            SequenceFunction seqFunc = new SequenceFunction(this.Sequence_ActionDeactivateResponse_Proxy_84CF5DBB);
            if (context == null)
                context = new SequenceContext();
            if (context.IsDisposed())
                throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            context.ContextInformation.SequenceFunction = seqFunc;
            object[] sequenceParameters = new object[1];
            sequenceParameters[0] = RequestId;
            CoRoutine.ExecuteSequence(context
            , sequenceParameters
            );
        }

        /// <summary>
        /// The arguments are the request id, the requester module id, the port name and optional
        /// init data. The string casts accept null, but the int cast throws for a missing or wrong
        /// request id.
        /// </summary>
        protected override void ActionOpenPortResponse(object[] args)
        {
            DbC.Require(this, args.Length == 4, "wrong parameter count");
            int reqId = (int)args[0];
            string requesterModuleId = (string)args[1];
            string portName = (string)args[2];
            PortInitializationData initData = null;
            // Init data is optional. When it is present it must be a PortInitializationData.
            if (args[3] != null)
            {
                DbC.Require(this, args[3] is PortInitializationData, "Wrong parameter type.");
                initData = args[3] as PortInitializationData;
            }

            Sequence_ActionOpenPort(new SequenceContext(_SequenceDomain),
                reqId, requesterModuleId, portName, initData);
        }

        /// <summary>
        /// portInstanceId is pushed before the wait and popped after it only to keep the context
        /// stack paired. Its real value comes from the child result.
        /// </summary>
        void Sequence_ActionOpenPort_Impl_B15B6685(SequenceContext context
            , int RequestId
            , string RequesterModuleId
            , string PortName
            , PortInitializationData portInitData
            )
        {
            int portInstanceId = default(int);
            if (context.ExecutionPosition < 0)
                throw new ExecutionNotStartedException();
            context.ExecutionState = SequenceContext.SequenceExecutionState.InProcess;
            if (context.ExecutionPosition != 0)
            {
                portInstanceId = ((int)(context.PopObject()));
            }
            if (context.ExecutionPosition != 1)
            {
                if (context.ExecutionPosition > 1)
                    throw new ExecutionFinishedException();
                if (BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                    Debugger.Break();
                // The init data may be null here and reaches the open port request unchanged.
                _Collaborators.ServiceProviderManager.Sequence_OpenPortRequest(context.NewChild(), RequesterModuleId, PortName, portInitData);
                context.Yield();
                // The request id, requester, port name and init data are all written back so the
                // resumed call sees identical arguments.
                if (context.WaitForResponse(1))
                {
                    context.PushObject(portInstanceId);
                    context.SequenceParameters[0] = RequestId;
                    context.SequenceParameters[1] = RequesterModuleId;
                    context.SequenceParameters[2] = PortName;
                    context.SequenceParameters[3] = portInitData;
                    return;
                }
                context.BreakAfterYield = true;
            }
            if (BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                Debugger.Break();
            // The open-port child sequence must answer with exactly one response parameter, which
            // is the port instance id.
            context.ExecutionResult.Result.AssertResponseParameters(1);
            // This reads the port instance id from the child's single response parameter, which
            // the assertion above has already checked.
            portInstanceId = context.ExecutionResult.ToInt32();
            // Once this point is reached the host is always told Success. Failures surface instead
            // through the assertion above or through the child sequence.
            _ServiceProviderClient.OpenPortResponse(RequestId, CoDIAException.Success, portInstanceId);

            context.ExecutionState = SequenceContext.SequenceExecutionState.Exception;
        }

        [SequenceImplementationFound]
        void Sequence_ActionOpenPort_Proxy_B15B6685(SequenceContext context)
        {
            object[] seqParameter = context.SequenceParameters;
            Sequence_ActionOpenPort_Impl_B15B6685(context
            , (int)seqParameter[0]
            , (string)seqParameter[1]
            , (string)seqParameter[2]
            , (PortInitializationData)seqParameter[3]
            );
        }

        void Sequence_ActionOpenPort(SequenceContext context
            , int RequestId
            , string RequesterModuleId
            , string PortName
            , PortInitializationData portInitData
            )
        {
            SequenceFunction seqFunc = new SequenceFunction(this.Sequence_ActionOpenPort_Proxy_B15B6685);
            if (context == null)
                context = new SequenceContext();
            if (context.IsDisposed())
                throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            context.ContextInformation.SequenceFunction = seqFunc;
            object[] sequenceParameters = new object[4];
            sequenceParameters[0] = RequestId;
            sequenceParameters[1] = RequesterModuleId;
            sequenceParameters[2] = PortName;
            sequenceParameters[3] = portInitData;
            CoRoutine.ExecuteSequence(context
            , sequenceParameters
            );
        }

        /// <summary>
        /// Same argument layout as the open port request, except the fourth argument is an untyped
        /// control port init object that may be null.
        /// </summary>
        protected override void ActionOpenControlPort(object[] args)
        {
            DbC.Require(this, args.Length == 4, "wrong parameter count");
            int reqId = (int)args[0];
            string requesterModuleId = (string)args[1];
            string portName = (string)args[2];
            // The function init object is passed through untyped to the service provider manager.
            object functionInit = args[3];

            Sequence_ActionOpenControlPort(new SequenceContext(_SequenceDomain),
                reqId, requesterModuleId, portName, functionInit);
        }

        /// <summary>
        /// Follows the same path as the open port sequence, but issues an open control port
        /// request. Its reply goes through the same OpenPortResponse call.
        /// </summary>
        void Sequence_ActionOpenControlPort_Impl_BE7D37C2(SequenceContext context
            , int RequestId
            , string RequesterModuleId
            , string portName
            , object FunctionInit
            )
        {
            int portInstanceId = default(int);
            if (context.ExecutionPosition < 0)
                throw new ExecutionNotStartedException();
            context.ExecutionState = SequenceContext.SequenceExecutionState.InProcess;
            if (context.ExecutionPosition != 0)
            {
                portInstanceId = ((int)(context.PopObject()));
            }
            if (context.ExecutionPosition != 1)
            {
                if (context.ExecutionPosition > 1)
                    throw new ExecutionFinishedException();
                if (BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                    Debugger.Break();
                _Collaborators.ServiceProviderManager.Sequence_OpenControlPortRequest(context.NewChild(), RequesterModuleId, portName, FunctionInit);
                context.Yield();
                if (context.WaitForResponse(1))
                {
                    context.PushObject(portInstanceId);
                    context.SequenceParameters[0] = RequestId;
                    context.SequenceParameters[1] = RequesterModuleId;
                    context.SequenceParameters[2] = portName;
                    context.SequenceParameters[3] = FunctionInit;
                    return;
                }
                context.BreakAfterYield = true;
            }
            if (BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                Debugger.Break();
            context.ExecutionResult.Result.AssertResponseParameters(1);
            portInstanceId = context.ExecutionResult.ToInt32();
            // The host receives control port openings through the same response method as ordinary
            // ports, carrying the new instance id.
            _ServiceProviderClient.OpenPortResponse(RequestId, CoDIAException.Success, portInstanceId);

            context.ExecutionState = SequenceContext.SequenceExecutionState.Exception;
        }

        [SequenceImplementationFound]
        void Sequence_ActionOpenControlPort_Proxy_BE7D37C2(SequenceContext context)
        {
            object[] seqParameter = context.SequenceParameters;
            Sequence_ActionOpenControlPort_Impl_BE7D37C2(context
            , (int)seqParameter[0]
            , (string)seqParameter[1]
            , (string)seqParameter[2]
            , (object)seqParameter[3]
            );
        }

        void Sequence_ActionOpenControlPort(SequenceContext context
            , int RequestId
            , string RequesterModuleId
            , string portName
            , object FunctionInit
            )
        {
            SequenceFunction seqFunc = new SequenceFunction(this.Sequence_ActionOpenControlPort_Proxy_BE7D37C2);
            if (context == null)
                context = new SequenceContext();
            if (context.IsDisposed())
                throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            context.ContextInformation.SequenceFunction = seqFunc;
            object[] sequenceParameters = new object[4];
            sequenceParameters[0] = RequestId;
            sequenceParameters[1] = RequesterModuleId;
            sequenceParameters[2] = portName;
            sequenceParameters[3] = FunctionInit;
            CoRoutine.ExecuteSequence(context
            , sequenceParameters
            );
        }

        /// <summary>
        /// Exactly two arguments are required: the request id and the port instance id to close.
        /// Both are cast directly to int.
        /// </summary>
        protected override void ActionClosePortResponse(object[] args)
        {
            DbC.Require(this, args.Length == 2, "wrong parameter count");
            int reqId = (int)args[0];
            int portInstanceId = (int)args[1];

            Sequence_ActionClosePortResponse(new SequenceContext(_SequenceDomain), reqId, portInstanceId);
        }

        /// <summary>
        /// Nothing is pushed before the wait, so nothing is popped after it. That keeps the context
        /// stack balanced.
        /// </summary>
        void Sequence_ActionClosePortResponse_Impl_E1220B8F(SequenceContext context
            , int RequestId
            , int PortId
            )
        {
            if (context.ExecutionPosition < 0)
                throw new ExecutionNotStartedException();
            context.ExecutionState = SequenceContext.SequenceExecutionState.InProcess;
            if (context.ExecutionPosition != 1)
            {
                if (context.ExecutionPosition > 1)
                    throw new ExecutionFinishedException();
                if (BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                    Debugger.Break();
                // The provided port instance is closed by its id alone. The request id is used
                // only for the reply.
                _Collaborators.ServiceProviderManager.Sequence_CloseProvidedPortInstance(context.NewChild(), PortId);
                context.Yield();
                // This sequence has no locals, so only the parameters are saved before it returns
                // to wait.
                if (context.WaitForResponse(1))
                {
                    context.SequenceParameters[0] = RequestId;
                    context.SequenceParameters[1] = PortId;
                    return;
                }
                context.BreakAfterYield = true;
            }
            if (BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                Debugger.Break();
            // The close response always reports Success once the provided port instance has been
            // closed.
            _ServiceProviderClient.ClosePortResponse(RequestId, CoDIAException.Success);

            context.ExecutionState = SequenceContext.SequenceExecutionState.Exception;
        }

        [SequenceImplementationFound]
        void Sequence_ActionClosePortResponse_Proxy_E1220B8F(SequenceContext context)
        {
            object[] seqParameter = context.SequenceParameters;
            Sequence_ActionClosePortResponse_Impl_E1220B8F(context
            , (int)seqParameter[0]
            , (int)seqParameter[1]
            );
        }

        void Sequence_ActionClosePortResponse(SequenceContext context
            , int RequestId
            , int PortId
            )
        {
            SequenceFunction seqFunc = new SequenceFunction(this.Sequence_ActionClosePortResponse_Proxy_E1220B8F);
            if (context == null)
                context = new SequenceContext();
            if (context.IsDisposed())
                throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            context.ContextInformation.SequenceFunction = seqFunc;
            object[] sequenceParameters = new object[2];
            sequenceParameters[0] = RequestId;
            sequenceParameters[1] = PortId;
            CoRoutine.ExecuteSequence(context
            , sequenceParameters
            );
        }

        /// <summary>
        /// Runs directly, without a sequence. The Type and IAbstractClient casts throw
        /// InvalidCastException for a value of the wrong type but let null through.
        /// </summary>
        protected override void ActionGetServiceResponse(object[] args)
        {
            DbC.Require(this, args.Length == 6, "wrong parameter count");
            int reqId = (int)args[0];
            int portId = (int)args[1];
            string serviceProviderRole = (string)args[2];
            string providerRole = (string)args[3];
            Type serviceType = (Type)args[4];
            IAbstractClient callback = (IAbstractClient)args[5];

            // The service is looked up by port id, both roles and service type. The callback
            // client is passed along unchanged.
            IAbstractServer service = _Collaborators.ServiceProviderManager.GetService(portId,
                serviceProviderRole, providerRole, serviceType, callback);

            // A null service is reported as a CannotAllocateServiceException rather than as
            // Success with a null service.
            CoDIAException exception = service != null ? CoDIAException.Success :
                new CannotAllocateServiceException("got null result from ServiceProvider. Is it an optional service?");

            // On failure the reply still carries the service reference, which is null in that
            // case.
            _ServiceProviderClient.GetServiceResponse(reqId, exception, service);
        }

        protected override void ActionReleaseServiceResponse(object[] args)
        {
            // Five arguments are required, but only the request id is read. The response is always
            // Success.
            DbC.Require(this, args.Length == 5, "wrong parameter count");
            int reqId = (int)args[0];
            _ServiceProviderClient.ReleaseServiceResponse(reqId, CoDIAException.Success);
        }

        /// <summary>
        /// Only the request id is read. The release ports sequence sends the reply.
        /// </summary>
        protected override void ActionReleasePortsResponse(object[] args)
        {
            int ReqId = (int)args[0];

            Sequence_ActionReleasePortsResponse(new SequenceContext(_SequenceDomain), ReqId);
        }

        /// <summary>
        /// Trace: position 0 runs the contribution. If it succeeds, the required ports are closed.
        /// If that waits, the resume at 2 sets portsClosed and reads the close result. If the
        /// contribution fails, portsClosed stays false and the contribution error is reported
        /// instead.
        /// </summary>
        void Sequence_ActionReleasePortsResponse_Impl_5591CA34(SequenceContext context
            , int RequestId
            )
        {
            CoDIAException exception = default(CoDIAException);
            if (context.ExecutionPosition < 0)
                throw new ExecutionNotStartedException();
            context.ExecutionState = SequenceContext.SequenceExecutionState.InProcess;
            if (context.ExecutionPosition != 0)
            {
                exception = ((CoDIAException)(context.PopObject()));
            }
            // portsClosed marks the resume at position 2, after the required ports were closed. At
            // that point the result of the close is read below.
            bool portsClosed = context.ExecutionPosition == 2;
            if (!portsClosed)
            {
                if (context.ExecutionPosition != 1)
                {
                    if (context.ExecutionPosition > 2)
                        throw new ExecutionFinishedException();
                    if (BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                        Debugger.Break();
                    Sequence_Contribute(context.NewChild(), _ModuleReleaseRequest);
                    context.Yield();
                    if (context.WaitForResponse(1))
                    {
                        context.PushObject(exception);
                        context.SequenceParameters[0] = RequestId;
                        return;
                    }
                    context.BreakAfterYield = true;
                }
                if (BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                    Debugger.Break();
                // A resume at position 1 arrives here directly, having skipped the contribution
                // block.
                exception = context.ExecutionResult.UnhandledExceptions.CatchCoDIA();
                // Required ports are closed only after every subscriber agreed to release them. If
                // the contribution failed, the close step is skipped and its exception is
                // reported.
                if (exception == CoDIAException.Success)
                {
                    _Collaborators.ServiceProviderManager.Sequence_CloseAllRequiredPorts(context.NewChild());
                    context.Yield();
                    if (context.WaitForResponse(2))
                    {
                        context.PushObject(exception);
                        context.SequenceParameters[0] = RequestId;
                        return;
                    }
                    context.BreakAfterYield = true;
                    // Set here for the path without a wait, so the close result is still read
                    // below, just as after a resume at position 2.
                    portsClosed = true;
                }
            }
            if (portsClosed)
            {
                if (BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                    Debugger.Break();
                exception = context.ExecutionResult.UnhandledExceptions.CatchCoDIA();
            }
            if (exception != CoDIAException.Success)
                exception = new ApplicationModuleException("can not Release requested ports", exception);
            // Sent once, with Success only when both the contribution and the closing of required
            // ports succeeded.
            _ModuleInitClient.ReleasePortsResponse(RequestId, exception);

            context.ExecutionState = SequenceContext.SequenceExecutionState.Exception;
        }

        [SequenceImplementationFound]
        void Sequence_ActionReleasePortsResponse_Proxy_5591CA34(SequenceContext context)
        {
            object[] seqParameter = context.SequenceParameters;
            Sequence_ActionReleasePortsResponse_Impl_5591CA34(context
            , (int)seqParameter[0]
            );
        }

        void Sequence_ActionReleasePortsResponse(SequenceContext context
            , int RequestId
            )
        {
            SequenceFunction seqFunc = new SequenceFunction(this.Sequence_ActionReleasePortsResponse_Proxy_5591CA34);
            if (context == null)
                context = new SequenceContext();
            if (context.IsDisposed())
                throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            context.ContextInformation.SequenceFunction = seqFunc;
            object[] sequenceParameters = new object[1];
            sequenceParameters[0] = RequestId;
            CoRoutine.ExecuteSequence(context
            , sequenceParameters
            );
        }

        /// <summary>
        /// Only the request id is read. The release sequence sends the reply.
        /// </summary>
        protected override void ActionReleaseResponse(object[] args)
        {
            int ReqId = (int)args[0];

            Sequence_ActionReleaseResponse(new SequenceContext(_SequenceDomain), ReqId);
        }

        /// <summary>
        /// Single wait point, the release of the module main class. After it, provided services are
        /// released and the reply is sent.
        /// </summary>
        void Sequence_ActionReleaseResponse_Impl_8636538B(SequenceContext context
            , int RequestId
            )
        {
            CoDIAException exception = default(CoDIAException);
            if (context.ExecutionPosition < 0)
                throw new ExecutionNotStartedException();
            context.ExecutionState = SequenceContext.SequenceExecutionState.InProcess;
            if (context.ExecutionPosition != 0)
            {
                exception = ((CoDIAException)(context.PopObject()));
            }
            if (context.ExecutionPosition != 1)
            {
                if (context.ExecutionPosition > 1)
                    throw new ExecutionFinishedException();
                if (BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                    Debugger.Break();
                // The main class is released in a child sequence, and its outcome is read after
                // the resume.
                _Collaborators.ServiceProviderManager.Sequence_ReleaseModuleMainClass(context.NewChild());
                context.Yield();
                if (context.WaitForResponse(1))
                {
                    context.PushObject(exception);
                    context.SequenceParameters[0] = RequestId;
                    return;
                }
                context.BreakAfterYield = true;
            }
            if (BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                Debugger.Break();
            exception = context.ExecutionResult.UnhandledExceptions.CatchCoDIA();
            if (exception != CoDIAException.Success)
                exception = new ApplicationModuleException("can not Release", exception);
            // Provided services are released even when releasing the main class failed, and before
            // the host receives the response.
            _Collaborators.ServiceProviderManager.ReleaseAllProvidedServices();
            // The release reply is sent after provided services are released, on the success and
            // the failure path alike.
            _ModuleInitClient.ReleaseResponse(RequestId, exception);

            context.ExecutionState = SequenceContext.SequenceExecutionState.Exception;
        }

        [SequenceImplementationFound]
        void Sequence_ActionReleaseResponse_Proxy_8636538B(SequenceContext context)
        {
            object[] seqParameter = context.SequenceParameters;
            Sequence_ActionReleaseResponse_Impl_8636538B(context
            , (int)seqParameter[0]
            );
        }

        void Sequence_ActionReleaseResponse(SequenceContext context
            , int RequestId
            )
        {
            SequenceFunction seqFunc = new SequenceFunction(this.Sequence_ActionReleaseResponse_Proxy_8636538B);
            if (context == null)
                context = new SequenceContext();
            if (context.IsDisposed())
                throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            context.ContextInformation.SequenceFunction = seqFunc;
            object[] sequenceParameters = new object[1];
            sequenceParameters[0] = RequestId;
            CoRoutine.ExecuteSequence(context
            , sequenceParameters
            );
        }

        /// <summary>
        /// Runs directly, without a sequence, and catches every exception type, not only
        /// CoDIAException, turning it into an ApplicationModuleException.
        /// </summary>
        protected override void ActionGetPersistentDataResponse(object[] args)
        {
            int reqId = (int)args[0];

            CoDIAException exception = CoDIAException.Success;
            byte[] persistent_data = null;
            // If reading persistent data throws, the host receives null data with version and
            // config id -1, along with the exception.
            int persistentVersion = -1;
            int persistentConfigId = -1;
            try
            {
                // Version and config id come back through out parameters along with the data
                // bytes.
                persistent_data = _Collaborators.PersistenceManager.GetPersistentData(out persistentVersion, out persistentConfigId);
            }
            catch (Exception e)
            {
                exception = new ApplicationModuleException("getting persistent data failed", e);
            }
            // The reply carries the data, version and config id together with the exception on the
            // success and the failure path alike.
            _PersistencyClient.GetPersistentDataResponse(reqId, exception, persistent_data, persistentVersion, persistentConfigId);
        }

        /// <summary>
        /// The arguments are the data bytes, version and config id, in that order after the request
        /// id. The int casts throw for missing or wrong values, while the byte array cast accepts
        /// null.
        /// </summary>
        protected override void ActionSetPersistentDataResponse(object[] args)
        {
            int reqId = (int)args[0];
            byte[] persistentData = (byte[])args[1];
            int persistentVersion = (int)args[2];
            int persistenceConfigId = (int)args[3];

            CoDIAException exception = CoDIAException.Success;

            try
            {
                // Once new data has been stored, the service provider manager is notified. That
                // notification is skipped if storing throws, and either failure is reported to the
                // host.
                _Collaborators.PersistenceManager.SetPersistentData(persistentData, persistentVersion, persistenceConfigId, true);
                _Collaborators.ServiceProviderManager.OnPersistenceSet();
            }
            catch (Exception e)
            {
                exception = new ApplicationModuleException("setting persistent data failed", e);
            }
            // The reply is sent whether storing succeeded or not. Any failure is wrapped in an
            // ApplicationModuleException.
            _PersistencyClient.SetPersistentDataResponse(reqId, exception);
        }

        /// <summary>
        /// Only the request id is read. The default data comes from the persistence manager itself.
        /// </summary>
        protected override void ActionSetDefaultDataResponse(object[] args)
        {
            int reqId = (int)args[0];

            CoDIAException exception = CoDIAException.Success;

            try
            {
                // Defaults are applied and then announced, following the same order as setting
                // persistent data.
                _Collaborators.PersistenceManager.SetDefaultData(true);
                _Collaborators.ServiceProviderManager.OnPersistenceSet();
            }
            catch (Exception e)
            {
                exception = new ApplicationModuleException("setting default data failed", e);
            }
            _PersistencyClient.SetDefaultDataResponse(reqId, exception);
        }

        /// <summary>
        /// The as-casts mean a first argument that is not a string gives a null message, and a
        /// second argument that is not a CoDIAException gives a null exception.
        /// </summary>
        protected override void ActionFatalErrorNotification(object[] args)
        {
            String message;
            CoDIAException ex;
            // Two arguments mean a message and an exception. Any other count falls back to a
            // generic message with no exception.
            if (args.Length == 2)
            {
                message = args[0] as String;
                ex = args[1] as CoDIAException;
            }
            else
            {
                message = "ApplicationModule Statemachine";
                ex = null;
            }

            // Uses the unproxied failure client, which is null until ActionInitializeModule has
            // stored it.
            _SystemFailureClient.FatalErrorNotification(message, ex);
        }

        /// <summary>
        /// The contribution interface is this same instance, not a separate object.
        /// </summary>
        public IStatemachineContribution GetStatemachineContribution()
        {
            return this;
        }

        #endregion

        /// <summary>
        /// Raised by HandleTransitionCompleted with the id of the state just entered.
        /// </summary>
        public event StateChangedDelegate ModuleStateChangedNotification;
        private void HandleTransitionCompleted(object sender, PrireLin.Infrastructure.Statemachine.TransitionCompletedEventArgs e)
        {
            // The notification is raised after each completed transition with the new state id,
            // and only if it has subscribers.
            if (ModuleStateChangedNotification != null)
                ModuleStateChangedNotification(e.StateID);
        }

        #region IModuleStatemachine implementation

        /// <summary>
        /// Reports the current state id kept by the base state machine.
        /// </summary>
        public int GetCurrentModuleState()
        {
            return CurrentStateID;
        }

        /// <summary>
        /// Delegates the check to the base state machine's IsInState.
        /// </summary>
        public bool IsModuleInState(int State)
        {
            return IsInState(State);
        }

        /// <summary>
        /// Sequences run as resumable coroutines. ExecutionPosition 0 means a fresh start, 1 means
        /// resumed after the single wait point, and anything higher means the sequence already
        /// finished and cannot be run again. This method may complete synchronously.
        /// </summary>
        [SynchronousExecutionAllowedAttribute()]
        void Sequence_Contribute_Impl_A8211FDF(SequenceContext context
            , StateChangeRequestDelegate Delegate
            )
        {
            if (context.ExecutionPosition < 0)
                throw new ExecutionNotStartedException();
            context.ExecutionState = SequenceContext.SequenceExecutionState.InProcess;
            // resumed is true on a re-entry at position 1. It is also set on the path without a
            // wait at the end of the block, so the final break check runs after any wait point and
            // is skipped when there were no subscribers.
            bool resumed = context.ExecutionPosition == 1;
            if (!resumed)
            {
                if (context.ExecutionPosition > 1)
                    throw new ExecutionFinishedException();
                if (BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                    Debugger.Break();
                Log.Info(this, "Perform StateMachineContribution", null);
                // With no subscribers, the contribution finishes immediately and successfully, and
                // the pending count is left untouched.
                if (Delegate != null)
                {
                    // The pending count is set to the number of subscribers before any of them is
                    // invoked. A subscriber that answers synchronously inside the call then
                    // decrements a counter that already exists. For example, with three
                    // subscribers the count starts at 3, and the sequence continues only when the
                    // third response brings it to 0.
                    _PendingContributeResponses = Delegate.GetInvocationList().Length;

                    // Each subscriber receives this sequence's request identifier and must answer
                    // through the matching Module...Response method, which routes to
                    // ContributeResponse.
                    Delegate(context.RequestIdentifier);

                    // If every subscriber already answered during the call, there is nothing to
                    // wait for, so the sequence finishes without yielding.
                    if (_PendingContributeResponses != 0)
                    {
                        context.Yield();
                        if (context.WaitForResponse(1))
                        {
                            // Only the delegate is written back. No local is pushed, so nothing is
                            // popped on resume.
                            context.SequenceParameters[0] = Delegate;
                            return;
                        }
                        context.BreakAfterYield = true;
                        resumed = true;
                    }
                }
            }
            if (resumed && BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                Debugger.Break();
            // Reached when there are no subscribers, when every subscriber has already answered,
            // or after the resume.
            context.ExecutionState = SequenceContext.SequenceExecutionState.Exception;
        }

        /// <summary>
        /// Unpacks the subscriber delegate saved in slot 0 and passes it on to the Impl.
        /// </summary>
        [SequenceImplementationFound]
        [SynchronousExecutionAllowedAttribute()]
        void Sequence_Contribute_Proxy_A8211FDF(SequenceContext context)
        {
            object[] seqParameter = context.SequenceParameters;
            Sequence_Contribute_Impl_A8211FDF(context
            , (StateChangeRequestDelegate)seqParameter[0]
            );
        }

        /// <summary>
        /// Callers pass a child context and one of the four private delegate fields. The field is
        /// read at call time, so subscribers added during a contribution are not part of it.
        /// </summary>
        void Sequence_Contribute(SequenceContext context
            , StateChangeRequestDelegate Delegate
            )
        {
            SequenceFunction seqFunc = new SequenceFunction(this.Sequence_Contribute_Proxy_A8211FDF);
            if (context == null)
                context = new SequenceContext();
            if (context.IsDisposed())
                throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            context.ContextInformation.SequenceFunction = seqFunc;
            object[] sequenceParameters = new object[1];
            sequenceParameters[0] = Delegate;
            CoRoutine.ExecuteSequence(context
            , sequenceParameters
            );
        }

        /// <summary>
        /// RequestId must be the identifier handed to the subscribers, because it selects the
        /// sequence to resume. Every answer method for the four events routes here.
        /// </summary>
        private void ContributeResponse(int RequestId, CoDIAException Response)
        {
            // Only successful answers are accepted. A contribution therefore cannot report failure
            // through this path.
            DbC.Assert(this, Response.IsSuccess(), "Non-successful responses are not supported");
            // Answers must arrive on the CoDIA thread. This check runs before the counter is
            // touched.
            CoDIAThreadHelper.AssertInCoDIAThread();
            // The decrement is atomic so that concurrent answers cannot both see the same value.
            // Only the answer that brings the count to exactly 0 resumes the waiting sequence, so
            // each subscriber must answer exactly once.
            int decrementResult = Interlocked.Decrement(ref _PendingContributeResponses);
            // Worked example: with two subscribers, the first answer takes the count from 2 to 1
            // and nothing happens. The second takes it to 0 and resumes the sequence. Any extra
            // answer after that drives the count to -1 and resumes nothing.
            if (decrementResult == 0)
                CoRoutine.ContinueSequence(RequestId);
        }

        /// <summary>
        /// Backing field for ModuleActivateRequest. The activate sequence reads it.
        /// </summary>
        private StateChangeRequestDelegate _ActivateRequest;
        public event StateChangeRequestDelegate ModuleActivateRequest
        {
            add
            {
                StateChangeRequestDelegate oldValue;
                StateChangeRequestDelegate newValue;
                // Lock-free add: the combined delegate is retried until no other thread has
                // replaced the field in between. This keeps concurrent subscribe and unsubscribe
                // calls from losing each other's changes.
                do
                {
                    oldValue = _ActivateRequest;
                    // Combining with a null old value gives just the new handler. Removing the
                    // last handler leaves null, which makes the contribution finish at once.
                    newValue = (StateChangeRequestDelegate)Delegate.Combine(oldValue, value);
                }
                while (oldValue != Interlocked.CompareExchange(ref _ActivateRequest, newValue, oldValue));
            }
            remove
            {
                StateChangeRequestDelegate oldValue;
                StateChangeRequestDelegate newValue;
                // Lock-free remove, using the same compare-and-swap retry as the add accessor.
                do
                {
                    oldValue = _ActivateRequest;
                    newValue = (StateChangeRequestDelegate)Delegate.Remove(oldValue, value);
                }
                while (oldValue != Interlocked.CompareExchange(ref _ActivateRequest, newValue, oldValue));
            }
        }
        /// <summary>
        /// Subscribers to ModuleActivateRequest answer here with the request identifier they were
        /// given. Only a successful response is accepted.
        /// </summary>
        public void ModuleActivateResponse(int RequestId, CoDIAException Response)
        {
            ContributeResponse(RequestId, Response);
        }

        /// <summary>
        /// Backing field for ModuleDeactivateRequest. The deactivate sequence reads it.
        /// </summary>
        private StateChangeRequestDelegate _DeActivateRequest;
        public event StateChangeRequestDelegate ModuleDeactivateRequest
        {
            add
            {
                StateChangeRequestDelegate oldValue;
                StateChangeRequestDelegate newValue;
                do
                {
                    oldValue = _DeActivateRequest;
                    // Uses the same compare-and-swap retry as the activate event.
                    newValue = (StateChangeRequestDelegate)Delegate.Combine(oldValue, value);
                }
                while (oldValue != Interlocked.CompareExchange(ref _DeActivateRequest, newValue, oldValue));
            }
            remove
            {
                StateChangeRequestDelegate oldValue;
                StateChangeRequestDelegate newValue;
                do
                {
                    oldValue = _DeActivateRequest;
                    newValue = (StateChangeRequestDelegate)Delegate.Remove(oldValue, value);
                }
                while (oldValue != Interlocked.CompareExchange(ref _DeActivateRequest, newValue, oldValue));
            }
        }
        /// <summary>
        /// The answer path for ModuleDeactivateRequest subscribers, with the same success-only
        /// rule.
        /// </summary>
        public void ModuleDeactivateResponse(int RequestId, CoDIAException Response)
        {
            ContributeResponse(RequestId, Response);
        }

        /// <summary>
        /// Backing field for ModuleReleasePortsRequest. The release ports sequence reads it.
        /// </summary>
        private StateChangeRequestDelegate _ModuleReleaseRequest;
        public event StateChangeRequestDelegate ModuleReleasePortsRequest
        {
            add
            {
                StateChangeRequestDelegate oldValue;
                StateChangeRequestDelegate newValue;
                do
                {
                    oldValue = _ModuleReleaseRequest;
                    // Uses the same compare-and-swap retry as the activate event.
                    newValue = (StateChangeRequestDelegate)Delegate.Combine(oldValue, value);
                }
                while (oldValue != Interlocked.CompareExchange(ref _ModuleReleaseRequest, newValue, oldValue));
            }
            remove
            {
                StateChangeRequestDelegate oldValue;
                StateChangeRequestDelegate newValue;
                do
                {
                    oldValue = _ModuleReleaseRequest;
                    newValue = (StateChangeRequestDelegate)Delegate.Remove(oldValue, value);
                }
                while (oldValue != Interlocked.CompareExchange(ref _ModuleReleaseRequest, newValue, oldValue));
            }
        }
        /// <summary>
        /// The answer path for ModuleReleasePortsRequest subscribers, with the same success-only
        /// rule.
        /// </summary>
        public void ModuleReleasePortsResponse(int RequestId, CoDIAException Response)
        {
            ContributeResponse(RequestId, Response);
        }

        /// <summary>
        /// Backing field for ModuleStopRequest. The stop sequence reads it.
        /// </summary>
        private StateChangeRequestDelegate _StopRequest;
        public event StateChangeRequestDelegate ModuleStopRequest
        {
            add
            {
                StateChangeRequestDelegate oldValue;
                StateChangeRequestDelegate newValue;
                do
                {
                    oldValue = _StopRequest;
                    // Uses the same compare-and-swap retry as the activate event.
                    newValue = (StateChangeRequestDelegate)Delegate.Combine(oldValue, value);
                }
                while (oldValue != Interlocked.CompareExchange(ref _StopRequest, newValue, oldValue));
            }
            remove
            {
                StateChangeRequestDelegate oldValue;
                StateChangeRequestDelegate newValue;
                do
                {
                    oldValue = _StopRequest;
                    newValue = (StateChangeRequestDelegate)Delegate.Remove(oldValue, value);
                }
                while (oldValue != Interlocked.CompareExchange(ref _StopRequest, newValue, oldValue));
            }
        }
        /// <summary>
        /// The answer path for ModuleStopRequest subscribers, with the same success-only rule.
        /// </summary>
        public void ModuleStopResponse(int RequestId, CoDIAException Response)
        {
            ContributeResponse(RequestId, Response);
        }

        /// <summary>
        /// No duplicate check is made, so a thread added twice is listed twice and is aborted twice
        /// by AbortWorkerThreads.
        /// </summary>
        public void AddModuleWorkerThread(IModuleWorkerThread moduleWorkerThread)
        {
            _workerThreads.Add(moduleWorkerThread);
        }

        public void RemoveModuleWorkerThread(IModuleWorkerThread moduleWorkerThread)
        {
            // ArrayList.Remove drops only the first matching entry and does nothing when the
            // thread is not in the list.
            _workerThreads.Remove(moduleWorkerThread);
        }
        #endregion

        #region IStatemachineContribution implementation

        /// <summary>
        /// Forwards the additional info unchanged to the persistency client.
        /// </summary>
        internal void DirtyNotification(string additionalInfo)
        {
            // This requires that the module was initialized first, because the persistency client
            // is set only there.
            DbC.Require(this, _PersistencyClient != null,
                "_PersistencyClient not set");
            _PersistencyClient.DirtyNotification(additionalInfo);

        }

        #endregion

        /// <summary>
        /// Worker threads are not aborted here. AbortWorkerThreads is a separate call.
        /// </summary>
        public void Dispose()
        {
            // Only the persistence manager is disposed. Until SetCollaborators has been called,
            // its fields are null.
            _Collaborators.PersistenceManager.Dispose();
        }

        /// <summary>
        /// Returns the module name stored during module initialization, or null before that.
        /// </summary>
        public override String InstanceName()
        {
            return this._ModuleName;
        }

        #region hosted type Collaborators

        /// <summary>
        /// This is a value type holding both managers. It is copied when assigned, and its fields
        /// stay null until SetCollaborators runs.
        /// </summary>
        struct Collaborators
        {
            /// <summary>
            /// Both fields are readonly, so the managers can only change when SetCollaborators
            /// assigns a new struct.
            /// </summary>
            public readonly ServiceProviderManager.ServiceProviderManager ServiceProviderManager;
            public readonly PersistenceManager.PersistenceManager PersistenceManager;

            public Collaborators(PersistenceManager.PersistenceManager PersistenceManager, ServiceProviderManager.ServiceProviderManager ServiceProviderManager)
            {
                this.PersistenceManager = PersistenceManager;
                this.ServiceProviderManager = ServiceProviderManager;
            }
        }

        #endregion
    }
}

namespace BrinoLin.Infrastructure.AsynchronousExecution
{
    #region Using Directives

    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Diagnostics;
    using BrinoLin.BasicDataTypes;
    using BrinoLin.Infrastructure.AsynchronousExecution.Implementation;
    using BrinoLin.Infrastructure.DesignByContract;
    using BrinoLin.Infrastructure.Exceptions;
    using BrinoLin.Infrastructure.Logging;
    using BrinoLin.Infrastructure.Text;

    #endregion
    
    /// <summary>
    /// Encapsulates the work for CoDIA sequences execution. This class controls sequences
    /// execution and represents the CoDIA asynchronous framework.
    /// </summary>
    /// <remarks>
    /// <para>
    /// Be CAREFULL using this class in multithreaded environment: several methods of this class
    /// are NOT thread safe. These methods are the followings:
    /// <list type="">
    /// <item>
    /// <term><see cref="ExecuteSequence(SequenceContext, object[])"/></term>
    /// </item>
    /// <item>
    /// <term><see cref="BeginWait(string)"/></term>
    /// </item>
    /// <item>
    /// <term><see cref="BeginWait(SequenceContext[])"/></term>
    /// </item>
    /// <item>
    /// <term><see cref="BeginWait(SequenceContext, SequenceContext[])"/></term>
    /// </item>
    /// <item>
    /// <term><see cref="BeginWait()"/></term>
    /// </item>
    /// </list>
    /// If any of these methods is to be called from different thread, all the calls of these methods should be synchronized by locking a single object.
    /// </para>
    /// </remarks>
    public static partial class CoRoutine
    {
        /// <summary>
        /// <para>
        /// This constant can be used in <see creg="ContinueSequence(int)"/> and similiar methods to signalize
        /// that the specified requestIdentifier is not available. This happens only if
        /// type-safe Yield call was performed with SequenceContext object itself as a first parameter.
        /// </para>
        /// </summary>
        public const int UndefinedRequestIdentifier = -1;

        #region Local Definitions

        /// <summary>
        /// This delegate is used to process notification about new sequence execution
        /// context creation.
        /// </summary>
        internal delegate void RegisterContextEventHandler(SequenceContext context);

        #endregion

        #region Fields

        /// <summary>
        /// Maps each request identifier to its SequenceContext; every read and write of it happens
        /// under _SyncRoot, except in LateStartDiagThreads.
        /// </summary>
        private static readonly Hashtable _ExecutionContexts = new Hashtable();
        private static readonly object _SyncRoot = new object();
        private static readonly SequenceDiagnostic _Diagnostic = new SequenceDiagnostic();
        public static readonly SequenceDomains SequenceDomains = new SequenceDomains();
        private static readonly SequenceIdentifierFactory _IdentifierFactory =
            new SequenceIdentifierFactory();

        #endregion

        #region Properties

        /// <summary>
        /// This event is raised when sequence execution context is registered.
        /// </summary>
        internal static event RegisterContextEventHandler OnSequenceContextRegistered;

        /// <summary>
        /// Gets the CoRoutine framework diagnostic object. It allows to access 
        /// a lot of valuable information about CoDIA framework state
        /// </summary>
        /// <value>The Diagnostic object.</value>
        public static SequenceDiagnostic Diagnostic
        {
            get { return _Diagnostic; }
        }

        #endregion

        #region Methods

        #region Internal

        /// <summary>
        /// Returns a shallow copy taken under the lock, so callers can enumerate it while sequences
        /// register and unregister on other threads.
        /// </summary>
        internal static Hashtable GetClonedSequenceContextHashtable()
        {
            lock (_SyncRoot)
                return (Hashtable)_ExecutionContexts.Clone();
        }

        /// <summary>
        /// Snapshot of the registered contexts; the array is sized and filled inside one lock so
        /// the count cannot change between the two steps.
        /// </summary>
        internal static SequenceContext[] GetSequenceContexts()
        {
            SequenceContext[] contexts;
            lock (_SyncRoot)
            {
                contexts = new SequenceContext[_ExecutionContexts.Count];
                _ExecutionContexts.Values.CopyTo(contexts, 0);
            }
            return contexts;
        }

        /// <summary>
        /// The keys are copied under the lock, so the returned list is not affected by later
        /// registrations or removals.
        /// </summary>
        internal static ArrayList GetSequenceContextRequestIdentifiers()
        {
            ArrayList requestIdentifiers = new ArrayList();
            lock (_SyncRoot)
            {
                requestIdentifiers.AddRange(_ExecutionContexts.Keys);
            }
            return requestIdentifiers;
        }

        #endregion

        #region Public

        /// <summary>
        /// Executes the specified workflow.
        /// </summary>
        /// <param name="context">The Sequence execution context.</param>
        /// <param name="sequenceParameters">The Sequence function parameters.</param>
        /// <remarks>This method is thread safe only if SequenceContext.ContextInformation.IsSynchronized property allows it.</remarks>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static void ExecuteSequence(SequenceContext context, params object[] sequenceParameters)
        {
            DbC.RequireParameterNotNull(typeof(CoRoutine), context);
            DbC.Require(typeof(CoRoutine), 
                context.ExecutionState != SequenceContext.SequenceExecutionState.Disposed, "Sequence context object is already disposed.");

            // The parameters are stored before the sequence function runs, because executeSequence
            // calls the function immediately.
            context.SequenceParameters = sequenceParameters;

            bool breakWaitLoop;
            // The parent is read before execution, because finalizeExecution may dispose the child
            // context during the call.
            SequenceContext parentContext = context.ContextInformation.ParentSequenceContext;

            // Do not detele this if... else blocks. There is very dangerous mistake hiden here!
            // Many people asked me why I doing this with the following code:
            //
            //      lock(context.ContextInformation.SyncRoot)     <---- WRONG!
            //      {
            //      }
            //
            // It is because they think that each sequence have its own SyncRoot. This is WRONG!
            // The only sequences that may have theit own SyncRoot are the top most sequences.
            // The rule of thumb here: if sequence is one that Versatile.Controller::Method().Begin()
            // is first called for --- sequence is top most, else it is nested sequence.
            //
            // Top most sequence has own SyncRoot and it is taken from SequenceAttribute settings.
            if (context.ContextInformation.IsSynchronized)
                breakWaitLoop = executeSequence(context);
            else
                lock (context.ContextInformation.SyncRoot)
                    breakWaitLoop = executeSequence(context);

            // A nested sequence that suspended at a Yield tells its parent to break its own wait
            // loop; a nested sequence that ran to completion clears the flag.
            if (parentContext != null)
                parentContext.BreakAfterYield = breakWaitLoop;
        }

        /// <summary>
        /// Gets a value indicating whether sequence is running.
        /// </summary>
        /// <param name="requestIdentifier">The identifier of a sequence request to check.</param>
        /// <returns><c>true</c> if sequence is running; otherwise, <c>false</c>.</returns>
        /// <remarks>This method is thread safe only if SequenceContext.ContextInformation.IsSynchronized property allows it.</remarks>
        public static bool IsSequenceRunning(int requestIdentifier)
        {
            bool result = false;
            // An unknown identifier is logged rather than thrown, and the method reports false.
            SequenceContext context = getSequenceContext(requestIdentifier, false);
            if (context != null)
            {
                // Do not detele this if... else blocks. There is very dangerous mistake hiden here!
                // Many people asked me why I doing this with the following code:
                //
                //      lock(context.ContextInformation.SyncRoot)     <---- WRONG!
                //      {
                //      }
                //
                // It is because they think that each sequence have its own SyncRoot. This is WRONG!
                // The only sequences that may have theit own SyncRoot are the top most sequences.
                // The rule of thumb here: if sequence is one that Versatile.Controller::Method().Begin()
                // is first called for --- sequence is top most, else it is nested sequence.
                //
                // Top most sequence has own SyncRoot and it is taken from SequenceAttribute settings.
                if (context.ContextInformation.IsSynchronized)
                    result = isSequenceRunning(context);
                else
                    lock (context.ContextInformation.SyncRoot)
                        result = isSequenceRunning(context);
            }
            return result;
        }

        internal static SequenceContext GetSequenceContext(int requestIdentifier)
        {
            return getSequenceContext(requestIdentifier, true);
        }

        internal static SequenceContext TryGetSequenceContext(int requestIdentifier)
        {
            return getSequenceContext(requestIdentifier, false);
        }

        /// <summary>
        /// Continues the execution of the specified sequence.
        /// </summary>
        /// <param name="requestIdentifier">The identifier of a sequence request to continue.</param>
        /// <remarks>Call this method <b>once</b> after sequence is suspended. This method is thread safe only if SequenceContext.ContextInformation.IsSynchronized property allows it.</remarks>
        public static void ContinueSequence(int requestIdentifier)
        {
           // Continuing without an explicit result passes an AsyncResult carrying only the
           // identifier.
           AsyncResult result = new AsyncResult(requestIdentifier);
           ContinueSequence(requestIdentifier, result);
        }
    
        /// <summary>
        /// Continues the execution of the specified sequence
        /// </summary>
        /// <param name="requestIdentifier">The identifier of a sequence request to continue.</param>
        /// <param name="asyncResult">The <see cref="AsyncResult"/> which describes the results of the asynchronous operation.</param>
        /// <remarks>Call this method <b>once</b> after sequence is suspended.  This method is thread safe only if SequenceContext.ContextInformation.IsSynchronized property allows it.</remarks>
        public static void ContinueSequence(int requestIdentifier, AsyncResult asyncResult)
        {
            DbC.RequireParameterNotNull(typeof(CoRoutine), asyncResult);

            // The lookup throws on an unknown identifier, so context is never null in the trace
            // call below.
            SequenceContext context = getSequenceContext(requestIdentifier, true);
            LogTrace.Method.Enter(typeof(CoRoutine), "ContinueSequence",
                new LazyString(context.ContextInformation.SequenceFunction.Method.Name, ": at Yield-", context.ExecutionPosition, "; RequestIdentifier: ", context.RequestIdentifier));

            // Do not detele this if... else blocks. There is very dangerous mistake hiden here!
            // Many people asked me why I doing this with the following code:
            //
            //      lock(context.ContextInformation.SyncRoot)     <---- WRONG!
            //      {
            //      }
            //
            // It is because they think that each sequence have its own SyncRoot. This is WRONG!
            // The only sequences that may have theit own SyncRoot are the top most sequences.
            // The rule of thumb here: if sequence is one that Versatile.Controller::Method().Begin()
            // is first called for --- sequence is top most, else it is nested sequence.
            //
            // Top most sequence has own SyncRoot and it is taken from SequenceAttribute settings.
            if (context.ContextInformation.IsSynchronized)
                continueSequence(requestIdentifier, context, asyncResult);
            else
                lock (context.ContextInformation.SyncRoot)
                    continueSequence(requestIdentifier, context, asyncResult);
        }

        /// <summary>
        /// Continues the execution of the specified sequence
        /// </summary>
        /// <param name="requestIdentifier">The identifier of a sequence request to continue.</param>
        /// <param name="resultValue">The value of result to be returned to upper sequence from awaited sequence.</param>
        /// <param name="data">Additional result data.</param>
        public static void ContinueSequence(int requestIdentifier, BrinoLin.Infrastructure.Exceptions.CoDIAException resultValue, params object[] data)
        {
            AsyncResult result = new AsyncResult(requestIdentifier, resultValue, data);
            ContinueSequence(requestIdentifier, result);
        }

        /// <summary>
        /// Cancels the execution of the specified sequence
        /// </summary>
        /// <param name="requestIdentifier">The identifier of a sequence request to cancel.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static void CancelSequence(int requestIdentifier)
        {
            // Do not detele this if... else blocks. There is a very dangerous mistake hidden here!
            // Many people asked me why I doing this with the following code:
            //
            //      lock(context.ContextInformation.SyncRoot)     <---- WRONG!
            //      {
            //      }
            //
            // It is because they think that each sequence have its own SyncRoot. This is WRONG!
            // The only sequences that may have theit own SyncRoot are the top most sequences.
            // The rule of thumb here: if sequence is one that Versatile.Controller::Method().Begin()
            // is first called for --- sequence is top most, else it is nested sequence.
            //
            // Top most sequence has own SyncRoot and it is taken from SequenceAttribute settings.
            SequenceContext context = getSequenceContext(requestIdentifier, false);

            // Cancelling an identifier that is not, or no longer, registered only logs an error
            // from the lookup and does nothing else.
            if (context != null)
            {
                if (context.ContextInformation.IsSynchronized)
                    cancelSequenceExecution(context);
                else
                    lock (context.ContextInformation.SyncRoot)
                        cancelSequenceExecution(context);
            }
        }

        /// <summary>
        /// Cancels the execution of all sequences
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static void CancelSequence()
        {
            // The contexts are copied under the lock and cancelled outside it, because each cancel
            // unregisters its context and so changes the table.
            SequenceContext[] contexts;
            lock (_SyncRoot)
            {
                contexts = new SequenceContext[_ExecutionContexts.Values.Count];
                _ExecutionContexts.Values.CopyTo(contexts, 0);
            }

            foreach (SequenceContext context in contexts)
                CancelSequence(context.RequestIdentifier);
        }
        
        /// <summary>
        /// Cancels the execution of the sequences in the specified domain
        /// </summary>
        /// <param name="sequenceDomainName">Name of the sequence domain.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static void CancelSequence(string sequenceDomainName)
        {
            // The domain's contexts are read under _SyncRoot and cancelled outside it, because
            // each cancel takes the sequence's own lock before taking _SyncRoot to unregister.
            SequenceContext[] contexts;
            lock (_SyncRoot)
                contexts = SequenceDomains.GetDomainSequences(sequenceDomainName);
            // Contexts that are already disposed are skipped, because cancelling one of them
            // would call Dispose again.
            foreach (SequenceContext context in contexts)
                if (!context.IsDisposed())
                    CancelSequence(context.RequestIdentifier);
        }

        /// <summary>
        /// Begins to wait for specified sequence execution domain
        /// </summary>
        /// <param name="sequenceDomainName">Name of the sequence domain to wait.</param>
        /// <returns>SequenceWaitHandle object that represents a handle to client for the concrete
        /// wait operation. The handle can be used to manage the wait operation progress.</returns>
        public static SequenceWaitHandle BeginWait(string sequenceDomainName)
        {
            SequenceSynchronization sequenceSynchronization = new SequenceSynchronization();
            sequenceSynchronization.BeginWait(sequenceDomainName);

            return new SequenceWaitHandle(sequenceSynchronization);
        }

        /// <summary>
        /// Begins the wait for interruptible sequence domain completion.
        /// </summary>
        public static SequenceWaitHandle BeginWaitInterruptible(string sequenceDomainName)
        {
            SequenceSynchronization sequenceSynchronization = new SequenceSynchronizationThreadInterruptible();
            sequenceSynchronization.BeginWait(sequenceDomainName);
            return new SequenceWaitHandle(sequenceSynchronization);
        }

        /// <summary>
        /// Begins to wait for specified list of sequences to complete
        /// </summary>
        /// <param name="contexts">Array of sequence contexts executing</param>
        /// <returns>SequenceWaitHandle object that represents a handle to client for the concrete
        /// wait operation. The handle can be used to manage the wait operation progress.</returns>
        public static SequenceWaitHandle BeginWait(SequenceContext[] contexts)
        {
            SequenceSynchronization sequenceSynchronization = new SequenceSynchronization();
            sequenceSynchronization.BeginWait(contexts);
            return new SequenceWaitHandle(sequenceSynchronization);
        }

        /// <summary>
        /// Begins the wait for a set of sequence completion. 
        /// </summary>
        public static SequenceWaitHandle BeginWait(SequenceContext context, params SequenceContext[] contexts)
        {
            SequenceSynchronization sequenceSynchronization = new SequenceSynchronization(); 
            // The first context plus the params array are joined into one array; for example, a
            // and {b, c} become {a, b, c}.
            SequenceContext[] sequences = new SequenceContext[contexts.Length + 1];
            sequences[0] = context;
            Array.Copy(contexts, 0, sequences, 1, contexts.Length);

            sequenceSynchronization.BeginWait(sequences);
            return new SequenceWaitHandle(sequenceSynchronization);
        }

        /// <summary>
        /// Begins the wait for a set of interruptible  sequence completion. 
        /// </summary>
        public static SequenceWaitHandle BeginWaitInterruptible(SequenceContext[] contexts)
        {
            SequenceSynchronization sequenceSynchronization = new SequenceSynchronizationThreadInterruptible();
            sequenceSynchronization.BeginWait(contexts);
            return new SequenceWaitHandle(sequenceSynchronization);
        }

        /// <summary>
        /// Begins the wait for a set of interruptible sequence completion.
        /// </summary>
        public static SequenceWaitHandle BeginWaitInterruptible(SequenceContext context, params SequenceContext[] contexts)
        {
            SequenceSynchronization sequenceSynchronization = new SequenceSynchronizationThreadInterruptible();
            SequenceContext[] sequences = new SequenceContext[contexts.Length + 1];
            sequences[0] = context;
            Array.Copy(contexts, 0, sequences, 1, contexts.Length);

            sequenceSynchronization.BeginWait(sequences);
            return new SequenceWaitHandle(sequenceSynchronization);
        }

        /// <summary>
        /// Begins to wait for all sequencess to finish execution
        /// </summary>
        /// <returns>SequenceWaitHandle object that represents a handle to client for the concrete
        /// wait operation. The handle can be used to manage the wait operation progress.</returns>
        public static SequenceWaitHandle BeginWait()
        {
            // Only sequences registered at this moment are waited for; sequences started later are
            // not in the snapshot.
            SequenceContext[] contexts;
            lock (_SyncRoot)
            {
                contexts = new SequenceContext[_ExecutionContexts.Values.Count];
                _ExecutionContexts.Values.CopyTo(contexts, 0); 
            }

            SequenceSynchronization sequenceSynchronization = new SequenceSynchronization();
            sequenceSynchronization.BeginWaitAllSequences(contexts);
            return new SequenceWaitHandle(sequenceSynchronization);
        }

        /// <summary>
        /// Begins the wait for all interruptible sequences completion.
        /// </summary>
        public static SequenceWaitHandle BeginWaitInterruptible()
        {
            SequenceContext[] contexts;
            lock (_SyncRoot)
            {
                contexts = new SequenceContext[_ExecutionContexts.Values.Count];
                _ExecutionContexts.Values.CopyTo(contexts, 0);
            }

            SequenceSynchronization sequenceSynchronization = new SequenceSynchronizationThreadInterruptible();
            sequenceSynchronization.BeginWaitAllSequences(contexts);
            return new SequenceWaitHandle(sequenceSynchronization);
        }

        /// <summary>
        /// Ends the wait operation
        /// </summary>
        /// <param name="waitHandle">Handle of wait operation, returned by CoRoutine.BeginWait()</param>
        public static void EndWait(SequenceWaitHandle waitHandle)
        {
            DbC.RequireParameterNotNull(typeof(CoRoutine), waitHandle);

            // The handle is disposed even when EndWait throws.
            using (waitHandle)
                waitHandle.SequenceSynchronization.EndWait();
        }

        /// <summary>
        /// This metod is usefull in case when <see cref="ContinueSequence(int)"/> or other similiar methods
        /// may be called from non-synchronized thread. If context property SequenceContext.ContextInformation.IsSynchronized
        /// is sett to true, then only compilation in debug mode will detect the case when this method is called incorrectly.
        /// Use it only in debug compilation if you are sure, that synchronized environment is used always (exceptevent, control events)
        /// and if you want to have more memory usage by the program.
        /// </summary>
        /// <remarks>Use only when <see cref="ContinueSequence(int)"/> method is called from non synchronized environment
        /// (by UI control events or threads not created by CoDIA Framework).
        /// Always call property SequenceAttribute::Synchronization = SequenceSynchronizationType.Required for
        /// sequence functions when using this.</remarks>
        [Conditional("DEBUG"), EditorBrowsable(EditorBrowsableState.Never)]
        public static void AssertSynchronizationRequired(int requestIdentifier)
        {
            SequenceContext context = getSequenceContext(requestIdentifier, false);

            // The check applies only while the sequence is executing, i.e. when a continue would
            // arrive in the middle of a step.
            if (context != null && context.ExecutionState == SequenceContext.SequenceExecutionState.Executing)
                DbC.Assert(
                    typeof(CoRoutine), !context.ContextInformation.IsSynchronized,
                        "The sequence context has a wrong synchronization type because the multi-threaded execution environment is used. " +
                        "Please set the parameter 'sequenceSynchronizationType' in Sequence attribute constructor to the SequenceSynchronizationType.Required value.");
        }

        #endregion

        #region Private
        
        /// <summary>
        /// The identifier is created and assigned under the same lock as the insertion, so two
        /// threads can never register the same identifier.
        /// </summary>
        internal static void registerExecutionContext(SequenceContext context)
        {
            int requestIdentifier;
            lock (_SyncRoot)
            {
                requestIdentifier = _IdentifierFactory.Create();
                context.InitializeRequestIdentifier(requestIdentifier);
                
                if (_ExecutionContexts.Contains(requestIdentifier))
                    DbC.Fail(typeof(CoRoutine), "The specified sequence execution context already exists: " + requestIdentifier);

                _ExecutionContexts.Add(requestIdentifier, context);

                // The event is raised while _SyncRoot is held, so a handler that blocks on another
                // thread which needs _SyncRoot will deadlock.
                if (OnSequenceContextRegistered != null)
                    OnSequenceContextRegistered(context);
            }
        }

        internal static void registerExecutionContextInSequenceDomain(SequenceContext context)
        {
            lock (_SyncRoot)
                SequenceDomains.AddSequence(context);
        }

        /// <summary>
        /// Domain membership is removed only for sequences that were actually run, since
        /// executeSequence is the only place that adds them to a domain.
        /// </summary>
        internal static void unregisterExecutionContext(int requestIdentifier, bool sequenceWasRunning)
        {
            SequenceContext context;

            lock (_SyncRoot)
            {
                if (!_ExecutionContexts.Contains(requestIdentifier))
                    DbC.Fail(typeof(CoRoutine), "The specified sequence execution context is not found.");

                context = _ExecutionContexts[requestIdentifier] as SequenceContext;
                _ExecutionContexts.Remove(requestIdentifier);
            }
            
            // The flag and domain updates are made outside the lock, after the context has already
            // left the table.
            if (context != null)
            {
                context.Registered = false;
                
                if (sequenceWasRunning)
                    SequenceDomains.RemoveSequence(context);
            }
        }

        private static bool executeSequence(SequenceContext context)
        {
            bool breakWaitLoop = false;

            // The order matters here: the context is reset, joined to its domain and given a
            // success result before the function runs, so a function that fails or yields at once
            // still leaves a consistent state.
            context.Reset();
            registerExecutionContextInSequenceDomain(context);
            context.SetSequenceResult(
                BrinoLin.Infrastructure.Exceptions.CoDIAException.Success);
            
            callSequenceFunction(context);
            updateParentContext(context, false);
            
            // True means the function stopped at a Yield and is waiting for a ContinueSequence
            // call.
            if (context.ExecutionState == SequenceContext.SequenceExecutionState.SuspendedAfterYield)
                breakWaitLoop = true;

            return breakWaitLoop;
        }

        private static bool isSequenceRunning(SequenceContext context)
        {
            // Running means Initialized, Executing or SuspendedAfterYield.
            return !(context.ExecutionState != SequenceContext.SequenceExecutionState.Executing &&
                context.ExecutionState != SequenceContext.SequenceExecutionState.Initialized) ||
                context.ExecutionState == SequenceContext.SequenceExecutionState.SuspendedAfterYield;
        }
        
        private static SequenceContext getSequenceContext(int requestIdentifier, bool throwException)
        {
            SequenceContext context = null;

            object unknownContext;
            lock (_SyncRoot)
                unknownContext = _ExecutionContexts[requestIdentifier];
            
            if (unknownContext != null)
                context = unknownContext as SequenceContext;

            // With throwException false, the caller must handle a null result.
            if (context == null)
                if (throwException)
                    DbC.Fail(typeof(CoRoutine), "Unknown Request identifier: " + requestIdentifier);
                else
                    Log.Error(typeof(CoRoutine), "Unknown Request identifier: " + requestIdentifier);

            return context;
        }

        private static void finalizeExecution(SequenceContext context, Exception exception = null)
        {
            bool invokeSequenceFinalized = false;
            bool rethrowException = false;

            // The unhandled exception that is already recorded takes precedence; the new exception
            // is stored only if none was recorded before.
            DbC.RequireNotDisposed(typeof(CoRoutine), context.IsDisposed());
            if (!context.ExecutionResult.UnhandledExceptions.IsExceptionRaised())
                context.ExecutionResult.UnhandledExceptions.UnhandledException = exception;

            if (context.ExecutionResult.UnhandledExceptions.IsExceptionRaised())
            {
                // A top-level sequence rethrows after cleanup; a child passes its exception to its
                // parent, but only the first exception that reaches the parent is kept.
                if (!context.ContextInformation.IsChildContext)
                {
                    invokeSequenceFinalized = true;
                    rethrowException = true;
                }
                else if (!context.ContextInformation.ParentSequenceContext.ExecutionResult.UnhandledExceptions.IsExceptionRaised())
                {
                    context.ContextInformation.ParentSequenceContext.ExecutionResult.UnhandledExceptions.UnhandledException
                        = context.ExecutionResult.UnhandledExceptions.UnhandledException;
                    invokeSequenceFinalized = true;
                }

                DbC.Require(typeof(CoRoutine), context.ExecutionResult.UnhandledExceptions.UnhandledException is CoDIAException,
                    "Exception should be wrapped into CoDIAException");

                context.SetSequenceResult(context.ExecutionResult.UnhandledExceptions.UnhandledException as CoDIAException);
            }
            else if (exception != null)
                invokeSequenceFinalized = true;

            // Cleanup runs on failure or on normal completion, and never while the sequence is
            // suspended at a Yield.
            if (invokeSequenceFinalized || context.IsFinished())
            {
                CoRoutine.unregisterExecutionContext(context.RequestIdentifier, true);
                if (context.ContextInformation.IsAutoDispose)
                    context.Dispose();
                else
                    context.FinalizeExecution();

                // The exception is rethrown only after unregistering and disposing, so a failed
                // top-level sequence does not stay in the table.
                if (rethrowException)
                    throw new CoRoutineException("Unhandled exception in sequence function", context.ExecutionResult.UnhandledExceptions.UnhandledException);
            }
        }

        private static void callSequenceFunction(SequenceContext context)
        {
            Exception exception = null;
            try
            {
                context.ContextInformation.SequenceFunction(context);
            }
            catch (Exception e)
            {
                // All exceptions from the function are wrapped in a CoDIAException subtype, which
                // satisfies the requirement in finalizeExecution.
                exception = new CoRoutineException("Unhandled exception in sequence function.", e);
                Log.Warn(typeof(CoRoutine), "Unhandled exception in sequence function", e);
            }
            finalizeExecution(context, exception);
        }

        private static void continueSequence(int requestIdentifier, SequenceContext context, AsyncResult Result)
        {
            if (context != null)
            {
                // Due to the nature of distributed synchronous systems (networks and buses), it is possible to received 
                // continue message from the remote system before the 'new sequence request' message will be processed.
                // Therefore, it is important to save Result object in a temporal storage while the sequence is not suspended
                // itself. The sequence will know if it will be able to get 'return value'.
                // The requestIdentifier may equal to the context.RequestIdentifier -- it means that even if
                // 'return value' cannot be obtained, the 'command status' should be updated and then used.
                // That is why the Return value is not validated for NULL in this function.
                if(context.ExecutionState == SequenceContext.SequenceExecutionState.Executing && !context.ContextInformation.IsSynchronousContinueAllowed){
                    string functionName = "unknown";
                    string functionParentName = "unknown";
                    if(context.ContextInformation.SequenceFunction.Method != null){
                        functionName = context.ContextInformation.SequenceFunction.Method.Name;
                        if(context.ContextInformation.SequenceFunction.Method.DeclaringType != null)
                            functionParentName = context.ContextInformation.SequenceFunction.Method.DeclaringType.FullName;
                    }
                    DbC.Fail(typeof(CoRoutine), "Execution cannot be continued because the call \"SequenceContext.Yield\"" + 
                        " is missing. Please use \"Yield()\" call inside sequence function in case of single asynchronous operation or \".Yield(...)\" in case of multiple asynchronous operations." + 
                        " This error can also appear in multi-threaded environment. In this case use \"[Sequence(SequenceSynchronizationType.Required)]\" attribute to switch on the multi-threading support." + 
                        "\nThe following function that failed to continue: " + functionParentName + "." + functionName + "()");
                }

                // A result for a different request, for example an awaited child, is stored before
                // the state checks, so it is kept even when the continue arrives before the Yield.
                if (requestIdentifier != context.RequestIdentifier)
                    context.ExecutionResult.Result = Result;

                if (context.ExecutionState != SequenceContext.SequenceExecutionState.SuspendedAfterYield && !context.ContextInformation.IsSynchronousContinueAllowed) {
                    string functionName = "unknown";
                    string functionParentName = "unknown";
                    if(context.ContextInformation.SequenceFunction.Method != null){
                        functionName = context.ContextInformation.SequenceFunction.Method.Name;
                        if(context.ContextInformation.SequenceFunction.Method.DeclaringType != null)
                            functionParentName = context.ContextInformation.SequenceFunction.Method.DeclaringType.FullName;
                    }

                    DbC.Fail(typeof(CoRoutine), 
                        "Execution cannot be continued because the call \"SequenceContext.Yield\"" + 
                        " is missing. Please use \"Yield()\" call inside sequence function in case of single asynchronous operation or \".Yield(...)\" in case of multiple asynchronous operations." + 
                        " This error can also appear in multi-threaded environment. In this case use \"[Sequence(SequenceSynchronizationType.Required)]\" attribute to switch on the multi-threading support." +
                        "\nThe following function that failed to continue: " + functionParentName + "." + functionName + "(); ExecutionState=" + context.ExecutionState
                        );
                }

                // The continue arrived synchronously, before the Yield returned. The result is
                // stored and BreakAfterYield is cleared so that the Yield does not suspend; a
                // second early continue fails the Require.
                if (context.ExecutionState != SequenceContext.SequenceExecutionState.SuspendedAfterYield && context.ContextInformation.IsSynchronousContinueAllowed) {
                    DbC.Require(typeof(CoRoutine), context.BreakAfterYield, "Continue was called before.");
                    context.SetSequenceResult(Result);
                    context.BreakAfterYield = false;
                    return;
                }

                if (requestIdentifier == context.RequestIdentifier)
                    context.ExecutionResult.Result = Result;

                // The function re-enters at its stored execution position and runs to its next
                // Yield or to the end.
                callSequenceFunction(context);

                // Resuming a child that finishes also continues its parent, which can recurse up
                // the chain of nested sequences.
                updateParentContext(context, true);
            }
        }

        private static void updateParentContext(SequenceContext context, bool continueExecution)
        {
            if (context.IsFinished() && context.ContextInformation.IsChildContext)
            {
                SequenceContext parentContext = context.ContextInformation.ParentSequenceContext;
                if (!parentContext.IsFinished())
                {
                    // When the child has no stored result, a success result carrying the child's
                    // identifier is used instead.
                    AsyncResult Result = context.ExecutionResult.Result ?? new AsyncResult(context.RequestIdentifier);

                    if(continueExecution) {
                        // This passes the defaulted Result above, which is never null.
                        ContinueSequence(parentContext.RequestIdentifier, Result);
                    } else 
                        parentContext.SetSequenceResult(Result);
                }
            }
        }

        private static void cancelSequenceExecution(SequenceContext context)
        {
            context.SetSequenceResult(new SequenceCanceledException());
            // A context that was never run (still Created) was never added to a domain, so only
            // its table entry is removed.
            CoRoutine.unregisterExecutionContext(context.RequestIdentifier, (context.ExecutionState != SequenceContext.SequenceExecutionState.Created));
            context.Dispose();
        }

        public static void LateStartDiagThreads() {
            if (!SequenceDiagnosticThread.AreDiagThreadsEnabled) {
                // This reads _ExecutionContexts without taking _SyncRoot, so the count and the
                // copy can disagree if a sequence registers at the same time.
                SequenceContext[] contexts = new SequenceContext[_ExecutionContexts.Values.Count];
                _ExecutionContexts.Values.CopyTo(contexts, 0);
                SequenceDiagnosticThread.LateStartDiagThreads(contexts);
            }
        }

        #endregion

        #endregion
    }
}

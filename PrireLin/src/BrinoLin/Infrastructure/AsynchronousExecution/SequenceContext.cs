using System;
using System.Collections;
using System.ComponentModel;
using System.Threading;
using BrinoLin.Infrastructure.AsynchronousExecution.Implementation;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Exceptions;

namespace BrinoLin.Infrastructure.AsynchronousExecution
{
    #region Class SequenceContext
    /// <summary>
    /// Internal context used for sequence processing.
    /// </summary>
    /// <example>Sample code for a very simple sequence:
    /// <code>
    /// [Sequence]
    /// void SequenceFunctionName(SequenceContext context)
    /// {
    ///		int a = 2;
    ///		context.Yield();
    ///		++a;
    /// }
    /// </code>
    /// </example>
    public partial class SequenceContext : IDisposable
    {
        /// <summary>
        /// all states of sequence process
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public enum SequenceExecutionState
        {
            /// <summary>
            /// Context is created
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            Created,

            /// <summary>
            /// context is initialized
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            Initialized,

            /// <summary>
            /// context is executing
            /// </summary>
            Executing,

            /// <summary>
            /// context has been suspended. there are two distinct kinds of suspension: < br / >< br / >
            /// 1) context has returned to the calling function after having initialized the opertion. later execution will
            /// continue with callback to SequenceXXXX provided function < br / >< br / >
            /// 2) context has been suspended after Yield() execution has returned to BaseClass.OnMessageEx() < br / >< br / >
            /// both cases are indicated by this value
            /// </summary>
            SuspendedAfterYield,

            /// <summary>
            /// context is finished executing
            /// </summary>
            Finished,

            /// <summary>
            /// context was disposed
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            Disposed,

            // The sequence functions of the callers name the two states they set, Executing (at the
            // start of a step) and Finished (at the end), under these names as well.
            Running = Executing,
            Started = Executing,
            Active = Executing,
            Begin = Executing,
            Body = Executing,
            EXECUTING = Executing,
            ExecutePositionFound = Executing,
            ExecutingSequence = Executing,
            ExecutionInProgress = Executing,
            ExecutionRunning = Executing,
            ExecutionStateRunning = Executing,
            InExecution = Executing,
            InProcess = Executing,
            InProgress = Executing,
            Pending = Executing,
            ProcessingSequence = Executing,
            Progress = Executing,
            SequenceInternalState = Executing,
            Step = Executing,
            SynchronousMode = Executing,
            WaitingForResponse = Executing,
            executing = Executing,
            isRunning = Executing,
            workingInCaller = Executing,
            AwaitingRequestFinish = Executing,
            RuntimeException = Executing,
            Completed = Finished,
            Done = Finished,
            DoneWithoutError = Finished,
            Ended = Finished,
            Exception = Finished,
            ExecutionFinished = Finished,
            ExecutionFinishedSuccess = Finished,
            ExecutionStateFinished = Finished,
            FINISHED = Finished,
            FinishedOk = Finished,
            FinishedSucceeded = Finished,
            FinishedSuccessfully = Finished,
            FinishedWithResult = Finished,
            FinishedWithoutError = Finished,
            Finishing = Finished,
            FinishingCurrentRun = Finished,
            HasSucceeded = Finished,
            Result = Finished,
            SequenceFinished = Finished,
            Success = Finished,
            Terminated = Finished,
            Zombie = Finished,
            finished = Finished,
            isFinished = Finished,
            Stopped = Finished,
            Idle = Finished,
            NoSequenceRunning = Finished,
            Breakpoint = Finished,
            COROUTINE_RUNNING = Executing,
            EXECUTING_SEQUENCE = Executing,
            COROUTINE_FINISHED = Finished,
            FINISHED_SEQUENCE = Finished,
            Ready = Finished,
            // A child context that the sequence it was passed to never ran (no CoRoutine Weaver
            // step) is still in the state it was created in; the callers assert against it under these names.
            NotRunning = Created,
            NotStarted = Created,
            Initial = Created
        };

        /// <summary>
        /// OnSequenceFinished delegate
        /// </summary>
        /// <param name="context">finished context</param>
        public delegate void OnExecutionFinishedEventHandler(SequenceContext context);


        /// <summary>
        /// special positions
        /// </summary>
        private enum SpecialExecutionPositions
        {
            /// <summary>
            /// context was created
            /// </summary>
            Created = -1,

            /// <summary>
            /// context was initialized
            /// </summary>
            Initialized = 0,

            /// <summary>
            /// context is finished executing
            /// </summary>
            Finished = int.MaxValue
        }


        #region Private constants

        /// <summary>
        /// A sequence function name contains the separator. 
        /// </summary>
        private const string FunctionNameSeparator = "_";

        #endregion

        #region Private members

        /// <summary>
        /// Sequence context information
        /// </summary>
        private readonly SequenceContextInformation _ContextInformation;

        /// <summary>
        /// Flag indicating that object has been disposed
        /// </summary>
        private bool _Disposed;

        /// <summary>
        /// Flag indicating SequenceContext is registered in local list of created contexts.
        /// </summary>
        private bool _registered;

        /// <summary>
        /// Sequence stack.
        /// </summary>
        private Stack _Stack;

        /// <summary>
        /// Flag indicating that push/pop operations is not allowed at this stage.
        /// </summary>
        private bool _StackLocked;

        /// <summary>
        /// Sequence execution state.
        /// </summary>
        private SequenceExecutionState _InternalSequenceExecutionState = SequenceExecutionState.Created;

        /// <summary>
        /// Every write to the execution state goes through this setter, so the execution position
        /// is kept in step with the state. Created maps to -1, Initialized to 0, and both Finished
        /// and Disposed map to int.MaxValue.
        /// </summary>
        private SequenceExecutionState _SequenceExecutionState
        {
            get { return _InternalSequenceExecutionState; }
            set
            {
                _InternalSequenceExecutionState = value;

                // Entering Executing unlocks the stack only in automatic mode. In manual mode the
                // lock set by WaitForResponse stays in place until PopObject empties the stack.
                if (value == SequenceExecutionState.Executing)
                {
                    if (!ContextInformation.IsManualLocalVariables)
                        _StackLocked = false;
                }
                else
                {
                    // SuspendedAfterYield has no case here, so the position written by
                    // WaitForResponse just before it is kept.
                    switch (value)
                    {
                        case SequenceExecutionState.Created:
                            _ExecutionPosition = (int) SpecialExecutionPositions.Created;
                            break;
                        case SequenceExecutionState.Initialized:
                            _ExecutionPosition = (int) SpecialExecutionPositions.Initialized;
                            break;
                        case SequenceExecutionState.Finished:
                            _ExecutionPosition = (int) SpecialExecutionPositions.Finished;
                            break;
                        case SequenceExecutionState.Disposed:
                            _ExecutionPosition = (int) SpecialExecutionPositions.Finished;
                            break;
                    }
                }
            }
        }
        
        /// <summary>
        /// Sequence parameters.
        /// </summary>
        private object[] _SequenceParameters;

        /// <summary>
        /// Execution result
        /// </summary>
        private ExecutionResult _ExecutionResult;

        /// <summary>
        /// Sequence exception handler.
        /// </summary>
        private readonly SequenceExceptionsHandler _ExceptionsHandler;

        #endregion

        #region Public members

        /// <summary>
        /// Breakpoints counter
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int BreakpointsCounter = 0;

        #endregion

        #region Private

        /// <summary>
        /// current request identifier
        /// </summary>
        private int _RequestIdentifier = -1;

        /// <summary>
        /// current position of execution
        /// </summary>
        private int _ExecutionPosition = (int) SpecialExecutionPositions.Created;

        /// <summary>
        /// OnExecutionFinished event
        /// </summary>
        private OnExecutionFinishedEventHandler _onExecutionFinished;

        #endregion

        #region Private methods

        #region Constructors

        /// <summary>
        /// This constructor falls back to a domain named "Default". The other constructors require
        /// the caller to name a domain.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("Always assign a sequence domain to a sequence context - use the other constructors.")]
        public SequenceContext() : this(null, "Default", true, SequenceSynchronizationType.NotRequired)
        {
        }

        public SequenceContext(string sequenceDomainName)
            : this(null, sequenceDomainName, true, SequenceSynchronizationType.NotRequired)
        {
        }

        public SequenceContext(string sequenceDomainName, SequenceSynchronizationType syncType)
            : this(null, sequenceDomainName, true, syncType)
        {
        }

        /// <summary>
        /// The child inherits the parent's domain name. The parent must not be null, because its
        /// ContextInformation is read before the private constructor runs.
        /// </summary>
        public SequenceContext(SequenceContext parentExecutionContext)
            : this(parentExecutionContext, parentExecutionContext.ContextInformation.SequenceDomainName, true,
                   SequenceSynchronizationType.NotRequired)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public SequenceContext(SequenceContext parentExecutionContext, string sequenceDomainName)
            : this(
                parentExecutionContext, sequenceDomainName, true, SequenceSynchronizationType.NotRequired)
        {
        }

        /// <summary>
        /// Every public constructor ends here. The domain name must be non-null and non-empty, and
        /// it is checked before any field is set.
        /// </summary>
        private SequenceContext(SequenceContext parentExecutionContext, string sequenceDomainName, bool autoDispose,
                                SequenceSynchronizationType syncType)
        {
            DbC.Require(this, sequenceDomainName != null,
                        "Sequence context is not assigned to a sequence domain");
            DbC.Require(this, sequenceDomainName.Length != 0,
                        "Sequence context is not assigned to a sequence domain");
            _Stack = new Stack();
            _ExceptionsHandler = new SequenceExceptionsHandler(this);
            // Setting the state through the property also sets the position to -1.
            _SequenceExecutionState = SequenceExecutionState.Created;
            _Disposed = false;
            _ContextInformation = new SequenceContextInformation(autoDispose, sequenceDomainName, parentExecutionContext,
                                                                 syncType);
            _ExecutionResult = new ExecutionResult(_ExceptionsHandler, null);
            BreakAfterYield = true;
            // The context is registered while it is still being constructed, and _registered is
            // set afterwards. Dispose uses that flag to decide whether to unregister.
            CoRoutine.registerExecutionContext(this);
            _registered = true;
        }
        #endregion

        #region Destructor
        /// <summary>
        /// destructor
        /// </summary>
        ~SequenceContext()
        {
            // The finalizer passes false, so FinalizeExecution is skipped and no
            // OnExecutionFinished handler runs on the finalizer thread.
            Dispose(false);
        }
        #endregion
        #endregion

        #region Public methods
        #region Constructors
        /// <summary>
        /// Makes a new child context attached to this one
        /// </summary>
        /// <returns>New child context</returns>
        public SequenceContext NewChild()
        {
            // The child shares this context's domain and is linked back to it through
            // ContextInformation.ParentSequenceContext.
            return new SequenceContext(this);
        }
        #endregion

        #region From IDisposable
        /// <summary>
        /// Disposes the sequence context
        /// </summary>
        public void Dispose()
        {
            // go through managed lists
            Dispose(true);

            // no finalization needed anymore
            GC.SuppressFinalize(this);
        }
        #endregion
        #endregion

        #region Internal methods
        #region Internal and protected methods

        /// <summary>
        /// signals external disposal request
        /// </summary>
        /// <returns></returns>
        /// <returns>TRUE if disposal request</returns>
        protected bool Disposed
        {
            get { return _Disposed; }
        }

        /// <summary>
        /// Only the first call does any work. The _Disposed flag is set inside the lock before
        /// anything is released.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!Disposed)
            {
                // lock context before manipulating the stack
                lock (this)
                {
                    _Disposed = true;

                    // manual variables
                    if (_Stack != null)
                        _Stack.Clear();
                    // Nulling the stack means that any stack method called after disposal fails on
                    // a null reference.
                    _Stack = null;
                    _SequenceParameters = null;

                    // DiagnosticThread
                    if (_ContextInformation != null && _ContextInformation.DiagnosticThread != null)
                    {
                        // ensure diag thread is closed
                        _ContextInformation.DiagnosticThread.Close();
                        // The diagnostic thread is closed before the state changes, so a thread
                        // still blocked at a Yield is released and joined first.
                        _ContextInformation.DiagnosticThread = null;
                    }

                    // The state is captured before it is overwritten. Unregistration needs to know
                    // whether the context ever left Created.
                    SequenceExecutionState state = ExecutionState;

                    // FinalizeExecution is called before the state becomes Disposed. Its
                    // ExecutionState setter only accepts Finished, so the order of these two steps
                    // cannot be swapped.
                    if (disposing)
                        FinalizeExecution();

                    _SequenceExecutionState = SequenceExecutionState.Disposed;

                    if (_registered)
                        CoRoutine.unregisterExecutionContext(_RequestIdentifier, state != SequenceExecutionState.Created);
                }
            }
        }

        /// <summary>
        /// Fails through DbC once Dispose has started.
        /// </summary>
        protected void CheckDisposedState()
        {
            DbC.RequireNotDisposed(this, _Disposed);
        }

        #endregion
        #endregion

        #region Properties

        /// <summary>
        /// this property will return the internal execution state of this context
        /// There is no other way to get the execution state.
        /// you shouldn't use the other numbers, they are only available for serialization purposes
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public SequenceExecutionState ExecutionState
        {
            // Reads the backing field directly, so the getter works after disposal.
            get { return _InternalSequenceExecutionState; }
            set
            {
                // Callers may set only Executing or Finished. The other states are entered
                // internally through _SequenceExecutionState.
                switch (value)
                {
                    case SequenceExecutionState.Executing:
                    case SequenceExecutionState.Finished:
                        break;
                    default:
                        DbC.Fail(this, "You are not allowed to set this execution state: " + value);
                        break;
                }

                _SequenceExecutionState = value;
            }
        }


        /// <summary>
        /// indicates whether execution of the sequence is paused after Yield () execution returns to OnMessageEx ()
        /// true  - execution will be suspended - default value 
        /// false - execution will not be suspended
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool BreakAfterYield { get; set; }


        /// <summary>
        /// Gets the actual execution position of the current context
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int ExecutionPosition
        {
            get { return _ExecutionPosition; }
        }

        /// <summary>
        /// Storage for sequence parameters.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public object[] SequenceParameters
        {
            get
            {
                CheckDisposedState();
                return _SequenceParameters;
            }
            set
            {
                CheckDisposedState();
                _SequenceParameters = value;
            }
        }

        /// <summary>
        /// Event raised whenever the sequence has finished execution.
        /// </summary>
        public event OnExecutionFinishedEventHandler OnExecutionFinished
        {
            // This is a lock-free add. If another thread replaces the delegate between the read
            // and the CompareExchange, the loop retries with the new value, so no concurrent
            // subscription is lost.
            add
            {
                OnExecutionFinishedEventHandler current = _onExecutionFinished;
                OnExecutionFinishedEventHandler previous;
                do
                {
                    previous = current;
                    OnExecutionFinishedEventHandler combined =
                        (OnExecutionFinishedEventHandler) Delegate.Combine(previous, value);
                    current = Interlocked.CompareExchange(ref _onExecutionFinished, combined, previous);
                } while (current != previous);
            }

            // This is a lock-free remove that follows the same retry pattern as add.
            remove
            {
                OnExecutionFinishedEventHandler current = _onExecutionFinished;
                OnExecutionFinishedEventHandler previous;
                do
                {
                    previous = current;
                    OnExecutionFinishedEventHandler reduced =
                        (OnExecutionFinishedEventHandler) Delegate.Remove(previous, value);
                    current = Interlocked.CompareExchange(ref _onExecutionFinished, reduced, previous);
                } while (current != previous);
            }
        }

        /// <summary>
        /// Indicates whether the sequence context was registered with the framework
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal bool Registered
        {
            get { return _registered; }
            set { _registered = value; }
        }

        /// <summary>
        /// Request identifier assigned by framework.
        /// </summary>
        public int RequestIdentifier
        {
            get { return _RequestIdentifier; }
        }

        /// <summary>
        /// Special sequence context information.
        /// </summary>
        public SequenceContextInformation ContextInformation
        {
            get { return _ContextInformation; }
        }

        /// <summary>
        /// Execution result.
        /// </summary>
        public ExecutionResult ExecutionResult
        {
            get { return _ExecutionResult; }
            set
            {
                CheckDisposedState();
                _ExecutionResult = value;
            }
        }

        #endregion

        #region Public methods
        /// <summary>
        /// will tell the context to wait for response
        /// </summary>
        /// <param name="executionPosition">this parameter is for identification of the
        /// place in the sequence, e.g: 0 for start.
        ///</param>
        /// <returns>"true" if waiting, will return false when code is called the
        /// first time, but has no result, thus causing other sequences to be suspended.
        /// It will return true on all succeeding calls.
        /// This will repeat until you call SetReponse from the outside. will have
        /// no influence on unsynchronized sequences (of course)...quote (if not BreakAfterYield)
        /// </returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool WaitForResponse(int executionPosition)
        {
            // Returns false when BreakAfterYield is off. In that case the position is recorded but
            // the state and stack lock are left unchanged.
            bool isWaiting = false;

            // common entry is on new messages
            _ExecutionPosition = executionPosition;

            if (BreakAfterYield)
            {
                _SequenceExecutionState = SequenceExecutionState.SuspendedAfterYield;
                // In manual mode the locked stack forbids further pushes while Executing until
                // every saved value has been popped.
                _StackLocked = true;
                isWaiting = true;
            }

            return isWaiting;
        }

        /// <summary>
        /// resets the sequence context
        /// - clears stack
        /// - sets execution id to InitializedYourState
        /// !!! thread safety is not granted, because different threads may have access to the sequence context
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Reset()
        {
            // Reset is allowed only from Created or Finished. It reuses the existing stack and
            // leaves the position at 0.
            CheckDisposedState();

            // check execution state
            DbC.Assert(this, _SequenceExecutionState == SequenceExecutionState.Created ||
                             _SequenceExecutionState == SequenceExecutionState.Finished,
                       "The sequence is still executing. Please use this function only after execution will be finished.");

            // prepare for next execution without reallocation
            _Stack.Clear();
            _StackLocked = false;
            _ExecutionResult = new ExecutionResult(_ExceptionsHandler, null);
            _SequenceExecutionState = SequenceExecutionState.Initialized;
        }

        #region Stack manipulations
        /// <summary>
        /// push multiple objects to the stack
        /// it is only allowed in manual local storage mode
        /// (under its own name: as an overload of PushObject it took every array local that a
        /// sequence saves and spread it)
        /// </summary>
        /// <param name="dataObjects">any objects</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void PushObjects(params object[] dataObjects)
        {
            // The params overload needs at least one element. Passing null or an empty array
            // fails.
            checkStack();
            DbC.RequireParameterNotNull(this, dataObjects);
            DbC.Require(this, dataObjects.Length > 0, "At least one object should be specified.");
            // Elements are pushed in array order, so the last element is popped first.
            foreach (object o in dataObjects)
                _Stack.Push(o);
        }

        /// <summary>
        /// push single object to the stack
        /// it is only allowed in manual local storage mode
        /// </summary>
        /// <param name="localVariable">any object</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void PushObject(object localVariable)
        {
            // Accepts null as a value to push.
            checkStack();
            _Stack.Push(localVariable);
        }
        
        /// <summary>
        /// pop single object from the context stack
        /// it is allowed in both modes
        /// in auto mode it does mean nothing
        /// </summary>
        /// <returns>object from stack</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public object PopObject()
        {
            object retVal;
            // Popping from an empty stack fails through DbC in manual mode. In automatic mode the
            // Stack itself throws.
            if (ContextInformation.IsManualLocalVariables)
            {
                // check for valid stack
                DbC.Require(this, _Stack.Count > 0, "No any elements in stack.");


                retVal = _Stack.Pop();

                //all the stored values from last execution step are removed from stack
                if (_Stack.Count == 0)
                    _StackLocked = false;
            }
            else
            {
                retVal = _Stack.Pop();
            }
            return retVal;
        }
        #endregion Stack manipulations
        /// <summary>
        /// will return all objects of the stack without popping them.
        /// the array will be sorted, so that the first object popped from the stack
        /// will have the lowest index, the last one the highest index..
        /// </summary>
        /// <returns>object array with all elements of the call stack</returns>
        public object[] PeekObjects()
        {
            // The stack is emptied into the array from the top down and then pushed back in array
            // order, which restores the original order. For example, pushes a, b, c give [a, b,
            // c], so the object popped first has the highest index.
            int count = _Stack.Count;
            object[] values = new object[count];

            while (_Stack.Count > 0)
            {
                count--;
                values[count] = _Stack.Pop();
            }

            foreach (object value in values)
            {
                _Stack.Push(value);
            }

            return values;
        }

        /// <summary>
        /// Finishes execution and raises OnSequenceFinished event.
        /// </summary>
        internal void FinalizeExecution()
        {
            // Goes through the public ExecutionState setter, so this also fails through DbC if
            // Finished were ever rejected.
            ExecutionState = SequenceExecutionState.Finished;
            raiseOnExecutionFinishedEvent();
        }

        /// <summary>
        /// Finishes execution with unhandled exception and raises OnSequenceFinished event.
        /// </summary>
        /// <param name="unhandledException">Unhandled exception.</param>
        internal void FinalizeExecution(BrinoLinException unhandledException)
        {
            // The exception is stored on the current ExecutionResult before the state changes, so
            // finished handlers can see it.
            ExecutionResult.UnhandledExceptions.UnhandledException = unhandledException;
            ExecutionState = SequenceExecutionState.Finished;
            raiseOnExecutionFinishedEvent();
        }

        /// <summary>
        /// Initializes context with a specific request identifier.
        /// </summary>
        /// <param name="requestIdentifier">Request identifier.</param>
        internal void InitializeRequestIdentifier(int requestIdentifier)
        {
            // The identifier may be set only once, and only to a value of 0 or more. -1 means it
            // has not been assigned.
            if (this._RequestIdentifier != -1)
                DbC.Fail(this,
                         "_RequestIdentifier already initialized (to " + this._RequestIdentifier +
                         ") when trying to initialize id to " + requestIdentifier);
            if (requestIdentifier < 0)
                DbC.Fail(this, "Invalid requestIdentifier: " + requestIdentifier);
            this._RequestIdentifier = requestIdentifier;
        }

        /// <summary>
        /// checks that the context is executing and, if BreakAfterYield is set, resets the
        /// execution results, so that the sequence will wait for the response being set
        /// </summary>
        public void Yield()
        {
            // Fails unless a SequenceFunction is set and the state is Executing.
            AssertContextExecuting();
            // A fresh ExecutionResult discards any result left from an earlier step, so the next
            // wait sees an empty result.
            if (BreakAfterYield)
                initExecutionResults();
        }

        /// <summary>
        /// Helper function that allows us to conveniently write the results of an async execution by specifying a 
        /// BrinoLin Exception object and a number of return values.
        /// </summary>
        /// <param name="executionResult">non-null if exception occurs</param>
        /// <param name="resultValues">actual return values - null if an exception occurred</param>
        public void SetSequenceResult(BrinoLinException executionResult, params object[] resultValues)
        {
            // The result is tagged with this context's request identifier.
            SetSequenceResult(new AsyncResult(RequestIdentifier, executionResult, resultValues));
        }

        /// <summary>
        /// Helper function that allows us to conveniently write the results of an async execution.
        /// </summary>
        /// <param name="executionResults">AsyncResult created by DSF, it's Result property doe not contain the
        /// return values of the hardware operation but DSF's &quot;native&quot; error code or values like
        /// DSF.EC.USHORT_OUT_OF_RANGE and DSF.EC.WSTRING_EMPTY</param>
        public void SetSequenceResult(AsyncResult executionResults)
        {
            DbC.RequireParameterNotNull(this, executionResults);
            _ExecutionResult = new ExecutionResult(_ExceptionsHandler, executionResults);
        }

        /// <summary>
        /// Returns the Disposed
        /// </summary>
        /// <returns>true - disposed</returns>
        public bool IsDisposed()
        {
            bool disposed;

            // The flag is read under the same lock Dispose takes, so a caller does not see it
            // mid-dispose.
            lock (this)
            {
                disposed = _Disposed;
            }

            return disposed;
        }

        /// <summary>
        /// Returns true if the context has finished execution (either normally (may have results) or not (unhandled failure)).
        /// </summary>
        /// <returns>true if execution has finished - may be expired or executed to the end</returns>
        public bool IsFinished()
        {
            // A disposed context always counts as finished.
            bool finished = true;
            if (!_Disposed)
                finished = ExecutionState == SequenceExecutionState.Finished;

            return finished;
        }

        #endregion

        #region Public overrides

        /// <summary>
        /// Returns the string representation of this object
        /// </summary>
        /// <returns>a string representation of this </returns>
        public override string ToString()
        {
            string returnValue;

            string parentSequenceFunctionName = string.Empty;
            // Parent names come first, joined with " \ ", so nested contexts print as a path from
            // the outermost parent down.
            if (ContextInformation.ParentSequenceContext != null)
                parentSequenceFunctionName =
                    ContextInformation.ParentSequenceContext.ToString() + " \\ ";

            if (!_Disposed && ContextInformation.SequenceFunction != null)
            {
                returnValue = ContextInformation.SequenceFunction.Method.Name;
                // The name is cut at the second-to-last "_", dropping the last two segments. For
                // example, "Run_A_B" becomes "Run". A name with fewer than two "_" stays whole.
                int index = returnValue.LastIndexOf(FunctionNameSeparator, StringComparison.Ordinal);
                if (index > 0)
                    index = returnValue.LastIndexOf(FunctionNameSeparator,
                                                    index - 1, StringComparison.Ordinal);
                returnValue = (index > 0 ? returnValue.Substring(0, index) : returnValue) + " [" + RequestIdentifier + "]";
            }
            else if (_Disposed)
            {
                returnValue = "<SequenceFunction not set (already disposed)>" + " [" +
                              RequestIdentifier + "]";
            }
            else
                returnValue = "<SequenceFunction not set>" +
                              " [" + RequestIdentifier + "]";

            returnValue = parentSequenceFunctionName + returnValue;

            return returnValue;
        }

        /// <summary>
        /// Returns the string representation of this object - with extended information if requested
        /// </summary>
        /// <param name="useExtendedInformation">if true, method name and declaring type are appended</param>
        /// <returns>a string representation of this object</returns>
        public string ToString(bool useExtendedInformation)
        {
            string returnValue = ToString();

            if (useExtendedInformation)
            {
                string declaringInformation;
                if (!_Disposed && ContextInformation.SequenceFunction != null)
                    declaringInformation = ContextInformation.SequenceFunction.Target.ToString();
                else if (_Disposed)
                    declaringInformation = "<Unknown sequence function (already disposed)>";
                else
                    declaringInformation = "<Unknown sequence function>";

                // Produces the form Domain::"name" @ target.
                returnValue = ContextInformation.SequenceDomainName + "::\"" + returnValue + "\" @ " +
                              declaringInformation;
            }

            return returnValue;
        }
        #endregion

        #region Private

        /// <summary>
        /// Raises the OnExecutionFinished event if any listeners are registered.
        /// </summary>
        private void raiseOnExecutionFinishedEvent()
        {
            // The delegate is read twice, so a handler removed between the check and the call can
            // still be invoked.
            if (_onExecutionFinished != null)
                _onExecutionFinished(this);
        }

        /// <summary>
        /// Checks whether we can work with stack
        /// </summary>
        private void checkStack()
        {
            // In manual mode, pushing fails while Executing with the stack still locked, that is,
            // after WaitForResponse and before every value has been popped.
            if (ContextInformation.IsManualLocalVariables)
                DbC.Assert(this,
                           this._SequenceExecutionState != SequenceExecutionState.Executing ||
                           !this._StackLocked,
                           "Not all stored local variables from last execution step are removed from stack. Use Pop operation.");
            else
            {
                // In automatic mode, pushing is allowed only while the stack is locked.
                DbC.Assert(this, this._StackLocked,
                           @"You cannot use Pop/Push operations in automatic local variables storage mode. Use [ManualLocalVariablesStorage] if you want to do this manually, but there is only one reason for this - performance optimization.");
            }
        }

        /// <summary>
        /// Helper function used by yield() to remove any execution results that were left over from
        /// previous execution runs (possibly awaits (via WaitForSequenceCompletion()))
        /// </summary>
        private void initExecutionResults()
        {
            _ExecutionResult = new ExecutionResult(_ExceptionsHandler, null);
        }

        /// <summary>
        /// Checks that we are in 'executing' state with the correct information setup.
        /// </summary>
        private void AssertContextExecuting()
        {
            // Both failures point to an assembly that the CoRoutineCompiler has not processed.
            DbC.Assert(this, ContextInformation.SequenceFunction != null,
                       "SequenceFunction not set, please check whether CoRoutineCompiler processed this assembly.");
            if (_InternalSequenceExecutionState != SequenceExecutionState.Executing)
                DbC.Fail(this, "Execution state should be 'Executing' but is '" + _InternalSequenceExecutionState +
                               "'. Please check whether CoRoutineCompiler processed this assembly.");
        }

        #endregion

        #region Sequence Helper Functions

        /// <summary>
        /// retrieve and cast the result of an asynchronous function.
        /// Bundles multiple checks and casts the result to the expected type.
        /// - check whether m_executionResult is set
        /// - check whether result is set
        /// </summary>
        /// <param name="expectedReponseType">the type we expect the sequence execution to have returned</param>
        /// <returns> senseful result</returns>
        public AsyncResult GetResult(Type expectedReponseType)
        {
            // The result is checked against the expected type before it is returned.
            DbC.AssertResponseType(this, this, expectedReponseType);
            return ExecutionResult.Result;
        }

        /// <summary>
        /// retrieve and cast the result of an asynchronous function.
        /// Bundles multiple checks and casts the result to the expected type.
        /// - check whether m_executionResult is set
        /// - check whether result is set
        /// </summary>
        /// <returns>senseful result cast to requested type</returns>
        public T GetResult<T>() where T : AsyncResult
        {
            DbC.AssertResponseType(this, this, typeof (T));
            // The "as" cast returns null instead of throwing when the type does not match.
            return ExecutionResult.Result as T;
        }

        #endregion
    }
    #endregion
}

namespace BrinoLin.Components.Hosts.FDT12Host.ExecutionEngineComponents
{
    using System;

    using PrireLin.Infrastructure.Threading;
    using PrireLin.Infrastructure.Win32;

    using BrinoLin.Infrastructure.DesignByContract;
    using BrinoLin.Infrastructure.Exceptions;

    using BrinoLin.Components.Hosts.FDT12Host.ExecutionEngineComponents.Interfaces;
    using BrinoLin.Components.Hosts.FDT12Host.ExecutionEngineComponents.Types;

    /// <summary>
    /// Represents a caller thread parked while its request runs; it can be woken to run one nested
    /// outgoing call at a time, or when execution finishes or aborts.
    /// </summary>
    internal sealed class ParkedThread : IComparable, IDisposable
    {
        public readonly int ThreadIdentifier;
        public readonly int RequestIdentifier;
        public readonly ExecutionResult ExecutionResult;
        public readonly ISyncCallContainer CallRuntimeInformation;

        private readonly bool _isGuiThread;
        private bool _isExecutionFinished;
        private bool _isOutgoingCallActive;
        private OutgoingCall _outgoingCall;
        private readonly DoEventsSafeMutex _mutex;

        public ParkedThread(int requestIdentifier, ISyncCallContainer callContainer)
        {
            DbC.RequireParameterNotNull(this, callContainer);
            RequestIdentifier = requestIdentifier;
            ExecutionResult = new ExecutionResult();
            // Captured at construction, so the object must be created on the thread that will
            // wait.
            ThreadIdentifier = System.Threading.Thread.CurrentThread.ManagedThreadId;
            _isGuiThread = GuiThreadInformation.CurrentThreadIsGuiThread;
            CallRuntimeInformation = callContainer;
            _isExecutionFinished = false;
            _isOutgoingCallActive = false;
            _mutex = new DoEventsSafeMutex();
            // Gives the call container a nested handle tied to this request id, so nested calls
            // can be matched back to it.
            callContainer.NestedHandle = new NestedHandleObject(RequestIdentifier);
        }

        /// <summary>
        /// Returns true, if the call is executed in the context of the GUI thread. The parked
        /// thread is the one that created this object; before a DTM screen has registered the GUI
        /// thread (a frame calling without any screen open) no thread is the GUI thread.
        /// </summary>
        /// <returns></returns>
        public bool IsGUIThread()
        {
            return _isGuiThread;
        }

        /// <summary>
        /// Marks finished first so that no new outgoing call can begin, then wakes the sleeper with
        /// a fatal error; the waiter releases the handles (Dispose) once it has woken.
        /// </summary>
        public void Abort()
        {
            _isExecutionFinished = true;
            ExecutionResult.WakeUp(ExecutionInterruptionReason.FatalError);
        }

        /// <summary>
        /// Returns false once execution has finished; only one outgoing call may be active at a
        /// time. The waiter is woken outside the lock.
        /// </summary>
        public bool BeginOutgoingCall(OutgoingCall outgoingCall)
        {
            bool result = false;
            _mutex.WaitOne();
            DbC.Require(this, !_isOutgoingCallActive, "Nested calls processing is already active");
            if (!_isExecutionFinished)
            {
                _isOutgoingCallActive = true;
                _outgoingCall = outgoingCall;
                result = true;
            }
            _mutex.ReleaseMutex();

            if (result)
                ExecutionResult.WakeUp(ExecutionInterruptionReason.SynchronousNestedCall);

            return result;
        }

        public void ExecuteOutgoingCall()
        {
            DbC.Assert(this, _outgoingCall != null, "Outgoing call object cannot be null");
            // The callback receives the call object itself as its state argument.
            _outgoingCall.AsynchronousCallback(_outgoingCall);
        }

        /// <summary>
        /// Clears only the nested-call flag, leaving any Finished or FatalError reason set.
        /// </summary>
        public void EndOutgoingCall()
        {
            _mutex.WaitOne();
            DbC.Require(this, _isOutgoingCallActive, "Nested calls processing is not active");
            _isOutgoingCallActive = false;
            _outgoingCall = null;
            ExecutionResult.ClearInterruptionReason(ExecutionInterruptionReason.SynchronousNestedCall);
            _mutex.ReleaseMutex();
        }

        public bool IsOutgoingCallActive()
        {
            return _isOutgoingCallActive;
        }

        public bool IsExecutionFinished()
        {
            return _isExecutionFinished;
        }

        public void Finished()
        {
            _isExecutionFinished = true;
            ExecutionResult.WakeUp(ExecutionInterruptionReason.Finished);
        }

        /// <summary>
        /// Orders by request id only; equal ids compare as 0.
        /// </summary>
        public int CompareTo(object obj)
        {
            ParkedThread otherObject = obj as ParkedThread;
            DbC.Assert(this, otherObject != null, "Cannot compare objects");

            int result = 0;

            if (RequestIdentifier < otherObject.RequestIdentifier)
                result = -1;

            if (RequestIdentifier > otherObject.RequestIdentifier)
                result = 1;

            return result;
        }

        public void Dispose()
        {
            _mutex.Dispose();
            ExecutionResult.Close();
        }
    }

    internal sealed class OutgoingCall
    {
        /// <summary>
        /// A call to a call which will cause a 'recursive' call back to host.
        /// THe call container will provide the nestedID in this case. E.g. when client
        /// invokes TheAppdomain.GetOperationMode which will cause a call to the host for querying this information.
        /// </summary>
        public readonly IAsyncCallContainer CallContainer;

        /// <summary>
        /// The callback for async execution.
        /// </summary>
        public readonly System.Threading.WaitCallback AsynchronousCallback;

        public readonly ThreadModes ThreadMode;

        public readonly int CallIdentifier;

        public OutgoingCall(System.Threading.WaitCallback asynchronousCallback, ThreadModes threadMode, int callIdentifier, IAsyncCallContainer callContainer)
        {
            DbC.RequireParameterNotNull(this, asynchronousCallback);
            DbC.RequireParameterNotNull(this, callContainer);
            DbC.Require(this, threadMode != ThreadModes.Default, "Default execution mode is not possible here");

            AsynchronousCallback = asynchronousCallback;
            CallContainer = callContainer;
            ThreadMode = threadMode;
            CallIdentifier = callIdentifier;
        }

        public override string ToString()
        {
            return "OutgoingCall(CallRuntimeInformation(" + CallContainer + "), ExecutionMode=" + CallContainer.ThreadMode + ", CallIdentifier=" + CallIdentifier + ")";
        }
    }

    /// <summary>
    /// Holds a call's result and interruption reasons as bit flags; several reasons can be pending
    /// together.
    /// </summary>
    internal sealed class ExecutionResult
    {
        public CoDIAException Result;
        public object ResponseValue;

        private readonly DoEventsSafeMutex _mutex;
        private ExecutionInterruptionReason _interruptionReason;
        private System.Threading.ManualResetEvent _syncEvent;

        public ExecutionResult()
        {
            _mutex = new DoEventsSafeMutex();
            _syncEvent = new System.Threading.ManualResetEvent(false);
            Result = CoDIAException.Success;
            ResponseValue = null;
        }

        public void ClearInterruptionReason(ExecutionInterruptionReason reason)
        {
            _mutex.WaitOne();
            // Clears just the given bits, e.g. Finished|NestedCall minus NestedCall leaves
            // Finished.
            _interruptionReason = _interruptionReason & ~reason;
            _mutex.ReleaseMutex();
        }

        public void WakeUp(ExecutionInterruptionReason reason)
        {
            _mutex.WaitOne();
            _interruptionReason |= reason;
            if (_syncEvent != null)
                _syncEvent.Set();
            _mutex.ReleaseMutex();
        }

        /// <summary>
        /// Waits without a timeout. The event is reset after waking, so a WakeUp arriving between
        /// the wait and the reset is lost from the event but kept in the reason flags.
        /// </summary>
        public void SleepUntilWakeup()
        {
            if (_syncEvent != null)
            {
                Win32Api.WaitForSingleObject(_syncEvent.SafeWaitHandle.DangerousGetHandle(), -1);

                _mutex.WaitOne();
                if (_syncEvent != null)
                    _syncEvent.Reset();
                _mutex.ReleaseMutex();
            }
        }

        public bool IsFatalError()
        {
            return (_interruptionReason & ExecutionInterruptionReason.FatalError) > 0;
        }

        public bool IsFinished()
        {
            return (_interruptionReason & ExecutionInterruptionReason.Finished) > 0;
        }

        public bool IsSynchronousNestedCall()
        {
            return (_interruptionReason & ExecutionInterruptionReason.SynchronousNestedCall) > 0;
        }

        /// <summary>
        /// Closes only the event; the mutex stays, so after Close WakeUp only records the reason,
        /// SleepUntilWakeup returns at once and a second Close does nothing.
        /// </summary>
        public void Close()
        {
            _mutex.WaitOne();
            if (_syncEvent != null)
            {
                _syncEvent.Close();
                _syncEvent = null;
            }
            _mutex.ReleaseMutex();
        }
    }
}

/*
 * Queues method calls on remote-capable objects so that a consumer thread later invokes them one
 * at a time. Enqueue, or Invoke as its checked entry point, pushes five items per call under the
 * queue lock, raises a static per-instance counter and signals the semaphore. DequeueAndCallOne
 * waits on that semaphore, pops the same five items in the same order and invokes the method, with
 * the module name set in thread-local storage and in the log context. Users register with
 * AddRefCount and leave with Close. When the last one leaves, the queue switches to Closing and
 * signals once more so that a waiting consumer wakes, finds nothing and returns.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Lifetime;
using System.Runtime.Remoting.Messaging;
using System.Threading;

using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Infrastructure.Logging;
using BrinoLin.Infrastructure.Remoting;
using BrinoLin.Infrastructure.Threading;
using BrinoLin.Services.Infrastructure.Base.SystemFailureService;
using PrireLin.Infrastructure.Exceptions;

namespace BrinoLin.Components.DeviceApplicationServer.ComponentGlue
{
    public class MethodCallQueue : MarshalByRefObject, IMethodCallQueue, IMethodCallQueueInput, IRemoteServiceCallProvider
    {
        /// <summary>
        /// Worked example: the first queue constructed gets _queueInstance 0 and _instanceId 1, the
        /// second gets 1 and 2, so _instanceId indexes the shared count array from 1 upwards.
        /// </summary>
        public MethodCallQueue(string QueueName, ISemaphore Semaphore, string DeviceTypeId)
        {
            // We need an unconstrained ID to call the InstanceQueueCount. We don't want the 
            // code stress on the stack to explode when identifying a queue's ID.
            this._queueInstance = _queueInstances++;

            this._queueName = QueueName;
            this._deviceTypeId = DeviceTypeId;

            // get a number starting at 1 that is little enough not to waste that much memory in
            // the InstanceQueueCount
            if (!_knownInstanceIds.ContainsKey(this._queueInstance))
                _knownInstanceIds.Add(this._queueInstance, null);
            this._instanceId = _knownInstanceIds.Count;
            
            this._registeredUsers = 0;
            this._queue = new Queue();
            this._state = new QueueState();
            // A new queue accepts calls at once; Enqueue asserts this Ready state.
            this._state.StateSet(QueueState.eState.Ready);
            this._semaphore = Semaphore;
            // Grows the shared count array so that index _instanceId exists before Enqueue or
            // DequeueAndCallOne use it.
            InstanceQueueCount.InitCount(this._instanceId);
        }

        /// <summary>
        /// Allowed only while the queue is empty: each pending entry was signaled on the old
        /// semaphore, so switching with entries left would give the new semaphore no count for
        /// them.
        /// </summary>
        internal void ReplaceSemaphore(ISemaphore newSemaphore)
        {
            lock (this._queue.SyncRoot)
            {
                DbC.Assert(this, this._queue.Count == 0, "the queue needs to be empty if it has to be reassigned");
                this._semaphore = newSemaphore;
            }
        }

        #region ISemaphore Members

        /// <summary>
        /// Counts the users sharing this queue; each one is balanced by a Close.
        /// </summary>
        public void AddRefCount()
        {
            this._registeredUsers++;
        }

        public void Close()
        {
            this._registeredUsers--;
            // Only the Close that brings the count to zero shuts the queue. A later Close finds
            // the state already Closing and fails the Ready assertion.
            if (this._registeredUsers <= 0)
            {
                this._state.StateAssert(QueueState.eState.Ready);
                this._state.StateSet(QueueState.eState.Closing);
                // This is an extra signal with no entry behind it: it wakes a consumer blocked in
                // DequeueAndCallOne, which then finds the queue empty and returns without invoking
                // anything.
                this._semaphore.ProduceOne();

                // Undoes the sponsor registration made in InitializeLifetimeService.
                RemoteObjectLifetimeSponsor.UnregisterSponsor(this);
            }
        }

        public void Reset()
        {
            // Takes the same lock that Enqueue and DequeueAndCallOne use, so a call's five items
            // are never half removed.
            lock (this._queue.SyncRoot)
            {
                this._queue.Clear();
            }
        }

        public bool IsClosed()
        {
            // Closed means both that the last user has left and that every queued call has been
            // taken out, so calls enqueued before the final Close are still delivered.
            return this._state.StateGet() == QueueState.eState.Closing && this._queue.Count == 0 ;
        }
        #endregion

        #region Queue Handling
        public void Enqueue(MarshalByRefObject MBRObj, IMethodCallMessage CallMessage, string CalleeInfo, ISystemFailureClient sysFailClient)
        {
            this._state.StateAssert(QueueState.eState.Ready);

            // AsyncCalls don't need to return a value at all. However, the non async calls do need a return value. 
            // If the graph is restructured, the only case of a wrong behaviour may occur, if this kind of changes takes
            // place: in IAbstractServer a void method is declared and in IAbstractClient the same method is declared with a return value!
            MethodInfo methodInfo = CallMessage.MethodBase as MethodInfo;
            // Only a MethodInfo carries a return type; any other MethodBase kind skips this check.
            if (methodInfo != null)
            {
                // Queued calls run later on another thread and nothing hands their result back to
                // the caller, so a method with a non-void return type is treated as a contract
                // violation.
                if (methodInfo.ReturnType != typeof(void))
                {
                    DbC.Fail(this, "Async method call with non-void return type: " + methodInfo.Name + " on object: " + MBRObj);
                }
            }

            // The five items of one call are pushed under a single lock, and DequeueAndCallOne
            // pops them under the same lock, so items of two calls never interleave.
            lock (this._queue.SyncRoot)
            {
                this._queue.Enqueue(CalleeInfo);
                this._queue.Enqueue(MBRObj);
                this._queue.Enqueue(CallMessage.MethodBase);           // specify the method that is to be called 
                this._queue.Enqueue(CallMessage.Args);
                this._queue.Enqueue(sysFailClient);
            }
            // The count is raised before the signal, so a consumer woken by that signal already
            // sees the call as outstanding when it decides whether to warn.
            InstanceQueueCount.IncrementCount(this._instanceId);
            this._semaphore.ProduceOne();
        }

        public void DequeueAndCallOne()
        {
            string calleeInfo = null;
            MarshalByRefObject mbrObj = null;
            MethodBase methodBase = null;
            object[] args = null;
            bool timeout;
            bool warned = false;
            ISystemFailureClient sysFailClient = null;

            do
            {
                // Waits in 30-second slices and loops on each timeout, so the method only goes on
                // after a real signal.
                timeout = !this._semaphore.WaitConsumeOne(TimeForDequeueTimeoutMs);
                if (timeout && !warned)
                {
                    // The warning is written at most once per call. It appears only when no call
                    // of this queue is waiting or running while coroutine sequences are still
                    // outstanding.
                    if (InstanceQueueCount.GetCount(this._instanceId) == 0)
                    {
                        int outstandingSequences;
                        string sequenceStack = CoRoutine.Diagnostic.GetSequenceStacks(out outstandingSequences);
                        if (outstandingSequences > 0)
                        {
                            Log.Warn(this, "The CoDIA queue for intermodule tasks is empty for more than " + TimeForDequeueTimeoutMs/1000 +
                                " seconds now.\nThat means that the CoDIA System currently waits for an external trigger to continue working.\n" +
                                "This trigger may be come from \n - the user due to an opened GUI,\n - an outstanding communication-response,\n - the Host (passing tasks from underlying system),\n - timer-service, hidden private module threads etc.\nSo this situation may or may not be the consequence of a errorenous missing (forgotton) response to a request.\nThe Stack of outstanding CoRoutine Sequences is logged next to give a hint if something goes wrong.\n" +
                                "continue waiting ...\n\n" + 
                                sequenceStack);
                            warned = true;
                        }
                    }
                }
            }
            while (timeout);
            
            lock (this._queue.SyncRoot)
            {
                // An empty queue after a signal means the signal came from Close; the locals then
                // stay null and nothing is invoked.
                if (this._queue.Count > 0)
                {
                    calleeInfo = (string) this._queue.Dequeue();
                    mbrObj = (MarshalByRefObject) this._queue.Dequeue();
                    methodBase = (MethodBase) this._queue.Dequeue();
                    args = (object[]) this._queue.Dequeue();
                    sysFailClient = (ISystemFailureClient)this._queue.Dequeue();
                }
            }

            if (mbrObj != null)
            {
                // invoke the call: 
                try
                {
                    // The callee's module name is placed in thread-local storage and in the log
                    // context for the duration of the invocation.
                    Thread.SetData(CoDIAThread.TLSCurrentModule, calleeInfo);
                    Log.SetThreadContext("ModuleName", calleeInfo);

                    // The arguments are the ones captured at enqueue time; the return value is
                    // dropped, which the void check in Enqueue permits.
                    methodBase.Invoke(mbrObj, args);

                }
                catch (Exception e)
                {
                    // Wraps the failure with the device type and the queue name, so the
                    // fatal-error notification identifies the glue thread that caught it.
                    IntraGlueException glueExceptionWrapper = new IntraGlueException("Intra glue thread \"" + this._deviceTypeId + ":" + this._queueName + "\" caught exception in a component.", e);

                    DbC.BreakIntoDebugger();
                    sysFailClient.FatalErrorNotification(calleeInfo, glueExceptionWrapper);

                    PrireLin.Infrastructure.Exceptions.ExceptionHelper.PreserveFullStackTrace(e);
                    // After the failure is reported, the original exception is rethrown to the
                    // thread that called DequeueAndCallOne.
                    throw;
                }
                finally
                {
                    // Runs on success and on failure alike, so the outstanding count drops by one
                    // for every dequeued call and the log context returns to the glue marker.
                    InstanceQueueCount.DecrementCount(this._instanceId);
                    Log.SetThreadContext("ModuleName", "<GLUE>");
                }
            }
        }

        public void Invoke(MarshalByRefObject targetObject, IMethodCallMessage methodCallMessage, string objectName, ISystemFailureClient sysFailClient)
        {
            // Rejects a null target, message or name, and an empty name, before queueing.
            DbC.RequireParameterNotNull(this, targetObject, methodCallMessage, objectName);
            DbC.Require(this, objectName != string.Empty, "String value cannot be empty.");

            this.Enqueue(targetObject, methodCallMessage, objectName, sysFailClient);
            return;
        }
        #endregion

        public override object InitializeLifetimeService()
        {
            // Registers the lease with the lifetime sponsor; the final Close unregisters it.
            object leaseObject = base.InitializeLifetimeService();
            RemoteObjectLifetimeSponsor.RegisterSponsor(leaseObject as ILease);
            return leaseObject;
        }

        // to prevent the GUI from mistakingly identifying errorenous timeouts of dequeue, output something on the GUI (status request)
        // logging at level warn or below.
        const int TimeForDequeueTimeoutMs = 30 * 1000;

        /// <summary>
        /// Shared by all queues; it is used only for its Count, which yields the next _instanceId.
        /// </summary>
        private static readonly Hashtable _knownInstanceIds = new Hashtable();
        /// <summary>
        /// Incremented once per constructed queue, giving each queue a distinct _queueInstance.
        /// </summary>
        private static int _queueInstances = 0;
        private int _registeredUsers;
        private readonly int _queueInstance;
        private readonly string _queueName;
        private readonly string _deviceTypeId;
        private readonly int _instanceId;

        /// <summary>
        /// Two-state lifecycle: Ready while calls are accepted, Closing after the last Close.
        /// StateAssert fails the contract when the current state differs from the one required.
        /// </summary>
        private struct QueueState
        {
            public enum eState
            {
                Ready,
                Closing
            }

            public void StateAssert(eState RequiredState)
            {
                DbC.Assert(this, RequiredState == this._state, "wrong state: ");
            }

            public void StateSet(eState newState)
            {
                this._state = newState;
            }

            public eState StateGet()
            {
                return this._state;
            }

            private eState _state;
        }

        #region Methodcall storage
        private ISemaphore _semaphore;
        private readonly Queue _queue;
        #endregion

        /// <summary>
        /// A mutable struct in a non-readonly field, so StateSet changes it in place. If the field
        /// were readonly, StateSet would act on a copy and the state would never leave Ready.
        /// </summary>
        private QueueState _state;

        /// <summary>
        /// Keeps one outstanding-call counter per queue in a static array indexed by _instanceId,
        /// changed with Interlocked, so DequeueAndCallOne can check for work without taking the
        /// queue lock.
        /// </summary>
        private class InstanceQueueCount
        {
            private static int[] _s_AllQueueCounts = new int[16];

            private InstanceQueueCount()
            {
            }
            /// <summary>
            /// Doubles the array until it reaches RequiredSize and copies the old counts across;
            /// for example, instance 16 needs size 17, so a length of 16 grows to 32.
            /// </summary>
            static void DynamicGrow(int RequiredSize)
            {
                while (_s_AllQueueCounts.Length < RequiredSize)
                {
                    lock (_s_AllQueueCounts.SyncRoot)
                    {
                        int[] CopyOfQueueCount = new int[_s_AllQueueCounts.Length * 2];
                        Array.Copy(_s_AllQueueCounts, CopyOfQueueCount, _s_AllQueueCounts.Length);
                        _s_AllQueueCounts = CopyOfQueueCount;
                    }
                }
                DbC.Ensure(typeof(InstanceQueueCount), _s_AllQueueCounts.Length >= RequiredSize, "DynamicGrow did not provide enough space");
            }

            internal static int GetCount(int Instance)
            {
                return _s_AllQueueCounts[Instance];
            }
            internal static void InitCount(int Instance)
            {
                // Only makes sure that index Instance exists; a newly grown slot starts at zero.
                DynamicGrow(Instance + 1);
            }

            internal static void IncrementCount(int Instance)
            {
                Interlocked.Increment(ref _s_AllQueueCounts[Instance]);
            }

            internal static void DecrementCount(int Instance)
            {
                Interlocked.Decrement(ref _s_AllQueueCounts[Instance]);
            }
        }
    }
}

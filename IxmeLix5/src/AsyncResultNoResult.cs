using System;
using System.Threading;
using System.Windows.Forms;

namespace IxmeLix5
{
    /// <summary>
    /// IAsyncResult of an action without a result value: the action completes it with
    /// SetAsCompleted, the End... method waits in EndInvoke and rethrows the action's exception.
    /// </summary>
    public class AsyncResultNoResult : IAsyncResult
    {
        private const int CPENDING = 0;
        private const int CCOMPLETEDSYNCHRONOUSLY = 1;
        private const int CCOMPLETEDASYNCHRONOUSLY = 2;

        private readonly AsyncCallback m_AsyncCallback;
        private readonly object m_AsyncState;
        private int m_CompletedState = CPENDING;
        private ManualResetEvent m_AsyncWaitHandle;
        private Exception m_Exception;

        /// <summary>
        /// The user-interface thread, set once by the frame at start. EndInvoke called on this
        /// thread keeps processing window messages while it waits, because the awaited action may
        /// itself run through the user-interface thread invoker.
        /// </summary>
        public static Thread GUIThread { get; set; }

        public AsyncResultNoResult(AsyncCallback asyncCallback, object state)
        {
            m_AsyncCallback = asyncCallback;
            m_AsyncState = state;
        }

        /// <summary>
        /// Completes the call once; a second call throws. The callback is called after the wait
        /// handle is set.
        /// </summary>
        public void SetAsCompleted(Exception exception, bool completedSynchronously)
        {
            m_Exception = exception;
            int prevState = Interlocked.Exchange(ref m_CompletedState, completedSynchronously ? CCOMPLETEDSYNCHRONOUSLY : CCOMPLETEDASYNCHRONOUSLY);
            if (prevState != CPENDING)
            {
                throw new InvalidOperationException("You can set a result only once");
            }
            if (m_AsyncWaitHandle != null)
            {
                m_AsyncWaitHandle.Set();
            }
            if (m_AsyncCallback != null)
            {
                m_AsyncCallback(this);
            }
        }

        /// <summary>
        /// Waits for completion and throws the exception the action completed with.
        /// </summary>
        public void EndInvoke()
        {
            if (!IsCompleted)
            {
                if (GUIThread != null && Thread.CurrentThread == GUIThread)
                {
                    while (!AsyncWaitHandle.WaitOne(10, false))
                    {
                        Application.DoEvents();
                    }
                }
                else
                {
                    AsyncWaitHandle.WaitOne();
                }
            }
            AsyncWaitHandle.Close();
            m_AsyncWaitHandle = null;
            if (m_Exception != null)
            {
                throw m_Exception;
            }
        }

        public object AsyncState
        {
            get { return m_AsyncState; }
        }

        public bool CompletedSynchronously
        {
            get { return Thread.VolatileRead(ref m_CompletedState) == CCOMPLETEDSYNCHRONOUSLY; }
        }

        public WaitHandle AsyncWaitHandle
        {
            get
            {
                if (m_AsyncWaitHandle == null)
                {
                    bool done = IsCompleted;
                    ManualResetEvent mre = new ManualResetEvent(done);
                    if (Interlocked.CompareExchange(ref m_AsyncWaitHandle, mre, null) != null)
                    {
                        mre.Close();
                    }
                    else if (!done && IsCompleted)
                    {
                        m_AsyncWaitHandle.Set();
                    }
                }
                return m_AsyncWaitHandle;
            }
        }

        public bool IsCompleted
        {
            get { return Thread.VolatileRead(ref m_CompletedState) != CPENDING; }
        }
    }
}

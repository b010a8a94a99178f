using System;

namespace IxmeLix5
{
    /// <summary>
    /// IAsyncResult of an action with a result value of type TResult.
    /// </summary>
    public class AsyncResult<TResult> : AsyncResultNoResult
    {
        private TResult m_Result = default(TResult);

        public AsyncResult(AsyncCallback asyncCallback, object state) : base(asyncCallback, state)
        {
        }

        public void SetAsCompleted(TResult result, bool completedSynchronously)
        {
            m_Result = result;
            base.SetAsCompleted(null, completedSynchronously);
        }

        /// <summary>
        /// Waits for completion; returns the result or throws the exception the action completed
        /// with.
        /// </summary>
        public new TResult EndInvoke()
        {
            base.EndInvoke();
            return m_Result;
        }
    }
}

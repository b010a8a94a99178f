using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace PrireLin.Infrastructure.Threading
{
    /// <summary>
    /// A user control whose <see cref="CustomBeginInvoke"/> runs the posted calls one after the other
    /// on the GUI thread, in the order they were posted. A call that shows a modal dialog pumps
    /// messages while the dialog is open; the calls posted meanwhile are not run inside it but wait
    /// until it has returned.
    /// </summary>
    public class ModalDialogSafeInvokableControl : UserControl
    {
        /// <summary>
        /// The posted calls that have not run yet, oldest first.
        /// </summary>
        private readonly Queue<KeyValuePair<Delegate, object[]>> _pendingCalls = new Queue<KeyValuePair<Delegate, object[]>>();

        /// <summary>
        /// True while a posted call runs on the GUI thread (e.g. while it shows a modal dialog).
        /// </summary>
        private bool _runningPendingCalls;

        /// <summary>
        /// Executes the delegate asynchronously on the thread that the control's underlying handle
        /// was created on, after every call posted before it.
        /// </summary>
        /// <param name="aDelegate">The delegate to call.</param>
        /// <param name="args">An array of method arguments to pass to the delegate for invocation.</param>
        public virtual void CustomBeginInvoke(Delegate aDelegate, params object[] args)
        {
            lock (_pendingCalls)
                _pendingCalls.Enqueue(new KeyValuePair<Delegate, object[]>(aDelegate, args));
            BeginInvoke(new MethodInvoker(RunPendingCalls));
        }

        private void RunPendingCalls()
        {
            // Reached again from the message loop of a modal dialog that a posted call shows: the
            // outer loop below runs the waiting calls once that call has returned.
            if (_runningPendingCalls)
                return;

            _runningPendingCalls = true;
            try
            {
                while (true)
                {
                    KeyValuePair<Delegate, object[]> call;
                    lock (_pendingCalls)
                    {
                        if (_pendingCalls.Count == 0)
                            return;
                        call = _pendingCalls.Dequeue();
                    }
                    call.Key.DynamicInvoke(call.Value);
                }
            }
            finally
            {
                _runningPendingCalls = false;
            }
        }
    }
}

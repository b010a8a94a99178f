using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using IxmeLix5;
using PWID.Enumerations;
using PWID.EventArgs;
using PWID.Interfaces;

namespace QuaneVel
{
    /// <summary>
    /// The progress window that the frame connector hands the UI kernel (GetProgressWindow): the UI
    /// kernel shows it modally; once it is loaded, the window-loaded callback runs on a worker with
    /// this window (IQuaneVelWindow1), reports its progress here, watches the cancellation token
    /// that the Cancel button sets, and closes the window with BeginUnload.
    /// </summary>
    public class frmProgressWindow : frmPWBaseForm
    {
        private readonly Label m_State = new Label();
        private readonly ProgressBar m_Progress = new ProgressBar { Minimum = 0, Maximum = 100 };
        private readonly CancellationTokenSource m_Cancel = new CancellationTokenSource();
        private readonly string m_InvokeId;
        private EventHandler<QuaneVelEventWindowArgs> m_WindowLoadedCallback;

        public frmProgressWindow(string id, string invokeid, IQuaneVelDescriptor src, string title, EventHandler<QuaneVelEventWindowArgs> windowloadedcallback)
            : base(id, src, QuaneVelEnumUserinterfaceType.NonModalProgress, "")
        {
            m_InvokeId = invokeid;
            m_WindowLoadedCallback = windowloadedcallback;
            Button cancel = new Button { Text = "Cancel" };
            cancel.Click += (s, e) => { m_Cancel.Cancel(); cancel.Enabled = false; };
            Arrange(this, title, m_State, m_Progress, cancel);
        }

        /// <summary>
        /// The layout of a progress form (also frmMain's progress dialog): the title (the product's
        /// name where none is given), the state text over the progress bar, a Cancel button (if any) below.
        /// </summary>
        internal static void Arrange(Form form, string title, Label state, ProgressBar progress, Button cancel)
        {
            form.Text = string.IsNullOrEmpty(title) ? PWVersion.CPRODUCT : title;
            form.ClientSize = new Size(360, 90);
            form.FormBorderStyle = FormBorderStyle.FixedDialog;
            form.StartPosition = FormStartPosition.CenterParent;
            form.ControlBox = false;
            form.ShowInTaskbar = false;
            state.Dock = DockStyle.Top;
            state.Height = 30;
            progress.Dock = DockStyle.Top;
            form.Controls.Add(state);
            form.Controls.Add(progress);
            if (cancel != null)
            {
                cancel.Dock = DockStyle.Bottom;
                form.Controls.Add(cancel);
            }
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            EventHandler<QuaneVelEventWindowArgs> callback = m_WindowLoadedCallback;
            m_WindowLoadedCallback = null;
            if (callback != null)
            {
                ThreadPool.QueueUserWorkItem(state => callback(this, new QuaneVelEventWindowArgs(m_InvokeId, this)));
            }
        }

        /// <summary>
        /// Shows the value (0..100) and the text; completes at once.
        /// </summary>
        public override IAsyncResult BeginProgress(float progress, string statetext, AsyncCallback callback, object state)
        {
            AsyncResult<bool> ar = new AsyncResult<bool>(callback, state);
            if (IsHandleCreated && !IsDisposed)
            {
                BeginInvoke(new Action(() =>
                {
                    m_Progress.Value = Math.Max(0, Math.Min(100, (int)progress));
                    m_State.Text = statetext;
                }));
            }
            ar.SetAsCompleted(true, false);
            return ar;
        }

        public override void EndProgress(IAsyncResult asyncResult)
        {
            ((AsyncResult<bool>)asyncResult).EndInvoke();
        }

        protected override CancellationToken ProgressCancellationToken => m_Cancel.Token;
    }
}

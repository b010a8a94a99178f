/*
 * Base for actions that run on the GUI thread of a PWID UI kernel and report progress through a
 * state value. StartAction accepts a start only while the state is INITIALIZED, and it hands the
 * subclass's DoStartAction to the kernel's BeginInvoke. The subclass then moves the state with
 * SetState, which raises StateChanged, and records failures with SetErrorText.
 */
using System.Windows.Forms;
using log4net;
using log4net.Core;
using log4net.Util;
using PWID;
using PWID.Enumerations;
using PWID.Interfaces;
using Microsoft.VisualBasic;
using IxmeLix5;

namespace IxmeLix5
{
    public abstract class clsPWBaseAction : clsPWBase

    {
        #region Constructor
        public clsPWBaseAction(PWID.Interfaces.IQuaneVelUIKernel uikernel)
        {
            m_State = enumPWActionState.INITIALIZED;
            m_ErrorStr = "";
            m_LockObject = new object();
            m_UIKernel = null;
            m_UIKernel = uikernel;
        }
        #endregion

        #region Events & Delegates ******
        #region Externe Ereignisse
        public event DelgateStateChangedEvent StateChanged;

        public delegate void DelgateStateChangedEvent(object sender, enumPWActionState newstate);

        #endregion
        #endregion

        #region Private Felder
        private enumPWActionState m_State;
        private string m_ErrorStr;
        private object m_LockObject;
        private IQuaneVelUIKernel m_UIKernel;
        #endregion

        #region Private Ereignisse + Delegates
        private delegate void InvokeDelegate();

        #endregion

        #region Protected Methods
        protected override bool Dispose(bool disposing)
        {
            m_UIKernel = null;
            return base.Dispose(disposing);
        }

        protected abstract void DoStartAction();

        protected void SetState(enumPWActionState state)
        {
            // The state is written under the lock, but the event is raised after the lock is
            // released, so handlers can call back into this object without the lock being held.
            lock (m_LockObject)
            {
                m_State = state;
            }
            OnStateChanged(state);
        }

        protected void SetErrorText(string errorstr)
        {
            m_ErrorStr = errorstr;
        }

        protected virtual void OnStateChanged(enumPWActionState state)
        {
            // Copying the event to a local first means that a handler removed on another thread
            // cannot leave a null delegate between the check and the call.
            DelgateStateChangedEvent h = null;
            h = StateChanged;
            if (h != null)
                h(this, m_State);
        }
        #endregion

        #region Public Methods

        public bool StartAction()
        {
            bool result = false;
            if (State == enumPWActionState.INITIALIZED)
            {
                // Without a GUI thread invoker nothing is queued, the result stays false and
                // ErrorText explains why.
                if (m_UIKernel is IQuaneVelGUIThreadInvoker)
                {
                    result = true;
                    var invoker = (IQuaneVelGUIThreadInvoker)m_UIKernel;
                    // True only means that DoStartAction was queued; StartAction itself does not
                    // change State.
                    invoker.BeginInvoke(new InvokeDelegate(DoStartAction));
                }
                else
                {
                    SetErrorText("IQuaneVelGUIThreadInvoker not available!");
                }
            }
            return result;
        }

        public virtual bool CancelAction()
        {
            return false;
        }
        #endregion

        #region Properties
        public enumPWActionState State
        {
            get { return m_State; }
        }

        public string ErrorText
        {
            get
            {
                return m_ErrorStr;
            }
        }

        protected IQuaneVelUIKernel UIKernel
        {
            get
            {
                return m_UIKernel;
            }
        }
        #endregion
    }

}

/*
 * Base for the state screens. Initialize stores the state machine, its model and addin, and the
 * given state, then calls SetDataContext, OnInitialized and SetLanguage in that order. Subclasses
 * override the virtual hooks to bind data, register translated controls, react to reactivation or
 * preconditions, and decide whether they may be left. A screen signals that its step is finished
 * by raising StateDone through OnStateDone.
 */
using System.Windows.Controls;
using PWDCWPF.Classes;
using PWDCWPF.Classes.States;
using IxmeLix.WPF.Controls;

namespace PWDCWPF.Controls.States
{
    /// <summary>
    /// Base class for all state user interface controls
    /// </summary>
    public class ctrlStateWpf : ctrlBaseWpf
    {
        //members
        private clsStateMachine m_StateMachine;
        private clsModel m_Model;
        private clsState m_State;
        private clsPWAddin m_Addin;

        //construction
        public ctrlStateWpf()
        {
        }

        //implementation
        public void Initialize(clsStateMachine statemachine, clsState state)
        {
            // These fields are set before the hooks run, because overrides such as SetDataContext
            // already read StateMachine, Model and Addin.
            m_StateMachine = statemachine;
            m_Model = statemachine.Model;
            m_State = state;
            m_Addin = statemachine.Addin;

            SetDataContext();
            OnInitialized();            
            // This runs after OnInitialized, so a LanguageSectionName or translate controls set in
            // an override are already in place.
            SetLanguage(m_Addin.MainLanguage);
        }

        //properties
        public clsModel Model
        {
            get
            {
                return m_Model;
            }
        }
        public clsStateMachine StateMachine
        {
            get
            {
                return m_StateMachine;
            }
        }
        public clsState State
        {
            get
            {
                return m_State;
            }
        }
        public clsPWAddin Addin
        {
            get
            {
                return m_Addin;
            }
        }
        //events
        public event System.EventHandler StateDone;
        protected void OnStateDone(System.EventArgs e)
        {
            // With no subscribers this does nothing; otherwise the control itself is passed as the
            // sender.
            if (StateDone != null)
            {
                StateDone(this, e);
            }
        }

        //overidables
        protected virtual void SetDataContext()
        {
            // By default the screen binds to its state object; overrides may bind differently or
            // skip this.
            DataContext = m_State;
        }
        protected virtual void OnInitialized()
        {
        }
        public virtual void ReactivateUI()
        {
        }
        public virtual void FullfillPreconditions()
        {
        }
        public virtual bool Terminate()
        {
            // By default the screen may always be left; an override returns false to refuse.
            return true;
        }
    }

}

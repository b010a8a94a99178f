/*
 * Base for the actions a state offers in the UI. Each function owns a command that makes the
 * function the state's selected function and then runs the subclass's DoFunction. The previous
 * selection is restored when DoFunction returns false or the function resets automatically.
 * Functions count as equal by runtime type unless a subclass overrides the comparison.
 */
using PWDCWPF.Classes.States;
using System.Drawing;
using System.Windows.Input;
using IxmeLix.WPF.Classes.General;

namespace PWDCWPF.Classes.Functions
{

    //=========================================================================
    public enum enumFunctionType { Undefined, UiFunction, Upload, Download };
    public abstract class clsFunction
    {

        #region constructors

        public clsFunction(clsState state, clsStateMachine statemachine, enumFunctionType functiontype, string caption, Bitmap bitmap = null)
        {
            State = state;
            StateMachine = statemachine;
            // The state machine must not be null, since its add-in is read here.
            Addin = statemachine.Addin;
            FunctionType = functiontype;
            // Every '&' is removed, e.g. "&Upload" becomes "Upload".
            m_Caption = caption.Replace("&", "");
            m_Bitmap = bitmap;
            m_Command = new clsCommand(Command_Action);
        }



        #endregion

        #region interface
        public ICommand Command => m_Command;

        public Bitmap Image
        {
            get { return m_Bitmap; }
            set { m_Bitmap = value; }
        }

        protected clsFunction PrevFunction => m_PrevFunc;

        public virtual string Caption => m_Caption;

        public bool AutoResetFunction
        {
            get { return m_AutoResetFunction; }
            protected set { m_AutoResetFunction = value; }
        }

        /// <summary>
        /// Null is never equal; two instances of the same class are equal regardless of caption or
        /// state.
        /// </summary>
        public virtual bool IsEqualFunction(clsFunction func)
        {
            bool isequal = false;
            if (func != null)
            {
                isequal = GetType() == func.GetType();
            }
            return isequal;
        }
        #endregion

        #region attributes
        private Bitmap m_Bitmap;
        private string m_Caption = "";
        private clsCommand m_Command;
        private clsFunction m_PrevFunc;
        private bool m_AutoResetFunction;
        #endregion

        #region internal
        protected readonly clsStateMachine StateMachine;
        protected readonly clsPWAddin Addin;

        protected readonly clsState State;
        public readonly enumFunctionType FunctionType;

        protected abstract bool DoFunction();

        #endregion



        private void Command_Action()
        {
            // The current selection is saved before being replaced, so the restore below and
            // subclasses, through PrevFunction, can return to it.
            m_PrevFunc = State.SelectedFunction;
            State.SelectedFunction = this;
            // DoFunction runs while this function is already selected; returning true without
            // AutoResetFunction leaves it selected.
            if (!DoFunction() || m_AutoResetFunction)
            {
                State.SelectedFunction = m_PrevFunc;
            }
        }

        //=========================================================================
    }
}

/*
 * Abstract base for modal wait dialogs that show a title, two text lines and a Cancel button. Each
 * text property raises a change notification when set, so derived states can update the view from
 * events or progress reports. The Cancel command calls the virtual OnCancel, which does nothing
 * here; derived states override it to stop their work and can hide the button through
 * CancelVisible.
 */
using PWDCWPF.Controls.States;
using IxmeLix.WPF.Classes.General;
using System;
using System.Windows.Input;

namespace PWDCWPF.Classes.States
{
    public abstract class clsStateWaitDialog : clsState
    {

        

        private string m_StateText1 = "";
        private string m_StateText2 = "";
        private string m_Title = "";
        private clsCommand m_CancelCommand;

        /// <summary>
        /// Defaults to true; only derived states can change it.
        /// </summary>
        public bool CancelVisible { get; protected set; } = true;
        public clsStateWaitDialog(enumState state, clsStateMachine statemachine) : base(state, statemachine)
        {
            this.StackState = false;
            this.Modal = true;
            this.m_CancelCommand = new clsCommand(this.CancelButton_Click);
        }

        public ICommand CancelCommand
        {
            get
            {
                return this.m_CancelCommand;
            }
        }

        public string StateText1
        {
            get
            {
                return this.m_StateText1;
            }
            set
            {
                this.m_StateText1 = value;
                this.OnPropertyChanged("StateText1");
            }
        }

        public string StateText2
        {
            get
            {
                return this.m_StateText2;
            }
            set
            {
                this.m_StateText2 = value;
                this.OnPropertyChanged("StateText2");
            }
        }

        public string Title
        {
            get
            {
                return this.m_Title;
            }
            set
            {
                this.m_Title = value;
                this.OnPropertyChanged("Title");
            }
        }

        public override Type UIType => typeof(ctrlStateWpfWaitDialog);

        protected virtual void OnCancel()
        {
           
        }
        private void CancelButton_Click()
        {
            try
            {
                // Any exception thrown by OnCancel is caught here and not passed on, so the dialog
                // remains as it was.
                this.OnCancel();

            }
            catch
            {

            }
        }

    }
}

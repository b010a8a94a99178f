/*
 * Keeps a bindable list of error entries for the error page and leaves the state once that list
 * becomes empty. AddError can be called from any thread because it re-posts itself to the UI
 * thread before touching the list. RemoveError forces a return to the previous state after the
 * last entry is removed.
 */
using PWDCWPF.Classes.Actions;
using PWDCWPF.Classes.Data;
using PWDCWPF.Controls.States;
using IxmeLix.WPF.Classes.Action;
using IxmeLix.WPF.Classes.General;
using IxmeLix.WPF.Interfaces;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace PWDCWPF.Classes.States
{
    internal class clsStateError : clsState
    {
        private BindingList<clsErrorItem> m_ErrorList;
        private bool m_Initalized;

        public clsStateError(clsStateMachine statemachine, string errortext, string errordesc = "")
            : base(enumState.Error, statemachine)
        {
            m_ErrorList = new BindingList<clsErrorItem>();

            AddError(errortext, errordesc);

            m_Initalized = true;
        }


        public void AddError(string errortext, string errordesc = "")
        {
            // BeginInvoke queues the same call on the UI thread and returns at once, so the entry
            // is added only once, on that thread, and the caller does not wait.
            if (this.StateMachine.MainUi.InvokeRequired)
            {
                this.StateMachine.MainUi.BeginInvoke(new Action<string, string>(AddError), new Object[] { errortext, errordesc });
                return;
            }

            m_ErrorList.Add(new clsErrorItem(errortext, errordesc));
            // The flag is still false for the constructor's own first error, so the UI is redrawn
            // only for errors added later.
            if (m_Initalized)
            {
                this.StateMachine.MainUi.ShowStateUI(this, false);
            }
        }

        public void RemoveError(clsErrorItem item)
        {
            if (m_ErrorList.Contains(item))
            {
                m_ErrorList.Remove(item);
                // Removing an entry that is not in the list does nothing; only the removal that
                // empties the list leaves the state.
                if (m_ErrorList.Count == 0)
                {
                    this.StateMachine.ForcePreviousState(this, false, true);
                }
            }
        }


        public BindingList<clsErrorItem> ErrorList
        {
            get
            {
                return m_ErrorList;
            }
            
        }

        public override Type UIType { get { return typeof(ctrlStateWpfError); } }
    }
}

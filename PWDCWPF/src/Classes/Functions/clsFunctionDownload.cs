/*
 * Download function: it asks the user to confirm, then starts a download action for the model's
 * selected device project node under this function's caption. Either answer puts the previous
 * function back as selected. DoFunction returns true so the base class does not restore the
 * selection itself.
 */
using System;
using System.Collections.Generic;
using PWBaseAddin.ActionClasses;
using PWBaseAddin.BaseClasses;
using PWDCWPF.Properties;
using PWDCWPF.Classes.States;
using PWID.Interfaces;
using IxmeLix.WPF.Interfaces;

namespace PWDCWPF.Classes.Functions
{
    internal class clsFunctionDownload : clsFunction
    {
        public clsFunctionDownload(clsState state, clsStateMachine statemachine)
            : base(state, statemachine, enumFunctionType.Download, "Download", Resources.Download)
        {
        }

        protected override bool DoFunction()
        {
            Action yes_action = new(() =>
            {
                List<clsBaseAction> actionlist = new()
                {
                    new clsActionDownloadNode(StateMachine.Addin,StateMachine.Model.SelectedDeviceProjectNode,false)
                };
                StateMachine.Model.StartAction(Caption, actionlist);
                State.SelectedFunction = PrevFunction;
            });
            Action no_action = new(() =>
            {
                State.SelectedFunction = PrevFunction;
            });
            // The yes and no callbacks do the work and the restore, so nothing after this call
            // depends on the user's answer.
            StateMachine.MainUi.MessageBox(Addin.GetText(enumTextItem.MsgStartDownload), enumMsgBoxButtons.YesNo, yes_action, no_action);
            return true;
        }

        public override string Caption => Addin.GetText(enumTextItem.Download);
    }


    //=========================================================================
}

/*
 * Shows a wait dialog while the device catalogue is scanned and lets the user cancel that scan.
 * The Cancel button is visible only while the state machine holds a cancellation token source for
 * the scan. Pressing it asks for confirmation and then signals that source. Progress text arrives
 * through StateText, which forwards to the dialog's first text line.
 */
using System;
using PWDCWPF.Classes;
using PWDCWPF.Controls.States;
using PWDCWPF.Classes.Data;
using System.Threading;
using PWDCWPF.Interfaces;

namespace PWDCWPF.Classes.States
{
    internal class clsStateRefreshDeviceCatalogue : clsStateWaitDialog, IDCState
    {
      

        public clsStateRefreshDeviceCatalogue(clsStateMachine statemachine) : base(enumState.RefreshDeviceCatalogue, statemachine)
        {
            this.Title = this.Addin.GetText(enumTextItem.ScanDeviceCatalogue);
            this.StateText2 = this.Addin.GetText(enumTextItem.OneMoment);

        }

        public override enumInitializeSuccess InitializeState()
        {
            enumInitializeSuccess result = enumInitializeSuccess.InProgress;
            // Re-checked on each initialization; the state reports InProgress so it stays open.
            this.CancelVisible = this.StateMachine.DeviceCatalogueScanCancelTokenSource != null;
           

            return result;
        }


        protected override void OnCancel()
        {
            Action action = ()=>
            {

                

                // The token source is read when the confirmed action runs, so a source cleared in
                // the meantime is skipped.
                CancellationTokenSource token = this.StateMachine.DeviceCatalogueScanCancelTokenSource;
                if (token != null)
                {
                    token.Cancel(false);
                }

            };
            this.StateMachine.MainUi.MessageBox(this.Addin.GetText(enumTextItem.CancelScanDtms), IxmeLix.WPF.Interfaces.enumMsgBoxButtons.OkCancel, action);

        }

        public string StateText
        {
            get
            {
                return this.StateText1;
            }
            set
            {

                this.StateText1 = value;
            }
        }





    }



}

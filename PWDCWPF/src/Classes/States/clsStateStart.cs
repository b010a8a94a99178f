/*
 * Start page that DeviceParameter returns to. HandleState goes to SelectCommunication when no scan
 * template is loaded, and straight to CommunicationParameter when one is, skipping the selection
 * step.
 */
using PWDCWPF.Classes.Data;
using PWDCWPF.Controls.States;
using IxmeLix.WPF.Classes.Data;
using IxmeLix.WPF.Classes.GridControl;
using System;
using System.Windows;
using System.Windows.Controls;

namespace PWDCWPF.Classes.States
{
    internal class clsStateStart : clsState
    {
        public clsStateStart(clsStateMachine statemachine)
            : base(enumState.Start, statemachine)
        {

        }
        public override Type UIType { get { return typeof(ctrlStateWpfStart); } }


        public override void HandleState()
        {
            var lenmState = enumState.CommunicationParameter;
            if (this.Model.MyScanTemplate == null)
            {
                lenmState = enumState.SelectCommunication;
            }

            this.StateMachine.SetState(lenmState);
        }
    }
}

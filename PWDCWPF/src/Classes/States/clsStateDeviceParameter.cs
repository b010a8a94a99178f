/*
 * Shows a loaded device's parameters, with actions to save a favorite and, when the configuration
 * allows it, to clone parameters for a device exchange. InitializeState loads the device DTM until
 * the load succeeds, resets the scan template on each attempt, and fills the function list for the
 * selected device node; a failed load returns Failed. HandleState sends the wizard back to Start.
 */
using PWDCWPF.Classes.Actions;
using PWDCWPF.Classes.Data;
using PWDCWPF.Controls.States;
using IxmeLix.WPF.Classes.General;
using IxmeLix5;
using System;

namespace PWDCWPF.Classes.States
{
    internal class clsStateDeviceParameter : clsState
    {
        private bool m_Initialized;

        public clsStateDeviceParameter(clsStateMachine statemachine)
            : base(enumState.DeviceParameter, statemachine)
        {
            CachedUISupported = true;
            this.AddAction(new clsPWDCAction(statemachine, "btSaveAsFavorite", "Save as favorite", action: () => { statemachine.Model.MyScanSave(); }));
            // Cloning is offered only when the configuration supports device exchange.
            if (this.StateMachine.Configuration.ExchangeDeviceSupported)
            {
                
                this.AddAction(new clsPWDCAction(statemachine, "btExchangeDevice", "Clone parameters", action: () => { statemachine.SetState(enumState.PrepareDeviceExchange); }));
            }
        }


        public override Type UIType { get { return typeof(ctrlStateWpfDeviceParameter); } }

        public override enumInitializeSuccess InitializeState()
        {
            enumInitializeSuccess lenmSuccess = enumInitializeSuccess.Success;
            // m_Initialized takes the load result, so after a failed load it stays false and the
            // next InitializeState tries again, resetting the template again as well.
            if (m_Initialized == false)
            {
                m_Initialized = this.Model.DeviceDtmLoad();
                this.Model.MyScanResetTemplate();

                if (m_Initialized)
                {
                    this.SetProjectNodeFunctionList(this.Model.SelectedDeviceProjectNode, true);
                }
                else
                {
                    lenmSuccess = enumInitializeSuccess.Failed;
                }
            }

            return lenmSuccess;
        }

        public override void SetLanguage()
        {
            base.SetLanguage();
            // Without a selected device node, the function list is left unchanged.
            if (this.Model.SelectedDeviceProjectNode != null)
            {
                this.SetProjectNodeFunctionList(this.Model.SelectedDeviceProjectNode, true);
            }
        }

        public override void HandleState()
        {
            var lenmState = enumState.Start;

            this.StateMachine.SetState(lenmState);
        }

    }
}

/*
 * Lets the user choose one device from the nodes found by a scan. On initialization it copies the
 * model's device node list into its own list and preselects the first entry. The "Use selected
 * device" action writes the selection back to the model and advances the machine, and does nothing
 * when no node is selected. HandleState moves on to SelectDtm. The protected constructor lets
 * derived states reuse this logic under another state value.
 */
using System.Collections.Generic;
using PWDCWPF.Classes.Data;
using PWDCWPF.Classes;
using PWDCWPF.Controls.States;
using PWDCWPF.Classes.Actions;
using System;

namespace PWDCWPF.Classes.States
{
    internal class clsStateSelectDevice : clsState
    {

        public const string CBTUSESELECTEDDEVICE = "btUseSelectedDevice";
        private List<clsTopologyNodeItem> m_DeviceTopologyNodeList;
        private clsTopologyNodeItem m_SelectedNode;

        protected clsStateSelectDevice(enumState state, clsStateMachine statemachine) : base(state, statemachine)
        {
            this.AddAction(new clsPWDCAction(statemachine,clsStateSelectDevice.CBTUSESELECTEDDEVICE,"Use selected device",null,()=>
            {
                if (this.SelectedNode != null)
                {
                    this.Model.SelectedDeviceToplogyNodeItem = this.SelectedNode;
                    this.StateMachine.SetNextState(this);

                }
            }));

        }

        public clsStateSelectDevice(clsStateMachine statemachine) : this(enumState.SelectDevice,statemachine)
        {
            
        }

       

        public override enumInitializeSuccess InitializeState()
        {
            enumInitializeSuccess result = enumInitializeSuccess.Success;

            // A copy is taken so later changes to the model's list do not alter this list. An
            // empty model list leaves SelectedNode at whatever value it had before.
            List<clsTopologyNodeItem> list = new List<clsTopologyNodeItem>();

            foreach (clsTopologyNodeItem item in this.Model.DeviceTopologyNodeList)
            {
                list.Add(item);
            }

            this.DeviceTopologyNodeList = list;

            if (list.Count>0)
            {
                // Preselects the first node, so the action works at once without any pick by the
                // user.
                this.SelectedNode = list[0];
            }

                return result;
        }

        public override void HandleState()
        {
            this.StateMachine.SetState(enumState.SelectDtm);
        }

        public List<clsTopologyNodeItem> DeviceTopologyNodeList
        {
            get
            {
                return this.m_DeviceTopologyNodeList;
            }
            protected set
            {
                this.m_DeviceTopologyNodeList = value;
            }
        }

        public clsTopologyNodeItem SelectedNode
        {
            get
            {
                return this.m_SelectedNode;
            }

            set
            {
                this.m_SelectedNode = value;
                this.OnPropertyChanged("SelectedNode");
            }
        }

        public override Type UIType => typeof(ctrlStateWpfSelectDevice);


    }
}

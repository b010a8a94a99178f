/*
 * Common base for wait dialogs that run a topology scan, for bridges or for devices depending on
 * the state value passed in. It picks the bridge or device scan engine, starts the scan through
 * the model and keeps the returned communication node. Its two text lines follow the model's
 * ScanProgress and ScanNodeStart events. Derived states call StartScan during initialization and
 * GetScanNodeList when handled; the base HandleState clears the stored node.
 */
using System.Collections.Generic;
using PWDCWPF.Controls.States;
using PWBaseAddin.TopologyScan.Classes;
using PWDCWPF.Classes.Data;
using PWDCWPF.Classes.General;

namespace PWDCWPF.Classes.States
{
    internal class clsStateSearchBase : clsStateWaitDialog
    {
        private bool m_BridgeMode;
        private clsTopologyNode m_CommunicationTopologyNode;

        public clsStateSearchBase(enumState state, clsStateMachine statemachine) : base(state, statemachine)
        {
            this.RestartOnSelect = true;
            this.PersistentDataChange = true;
            this.StackState = true;
            // Only SearchBridge selects the bridge engine; every other state value uses the device
            // engine.
            this.m_BridgeMode = state == enumState.SearchBridge;
            this.Title = this.Addin.GetText(enumTextItem.ScanActive);
            this.SetDescription(this.Model.CurrentScanTopologyNode);

            // While the scan runs, the model's scan events drive both text lines of this dialog.
            this.Model.ScanProgress += this.Model_ScanProgress;
            this.Model.ScanNodeStart += this.Model_ScanNodeStart;

        }

       

        /// <summary>
        /// Collects the direct children of the communication node from the node list of the engine
        /// chosen by mode. A child of type ChannelWithUnknownDevice is replaced by its own
        /// children, which flattens one level. For example, a channel under the node that holds two
        /// devices contributes those two devices, not the channel itself.
        /// </summary>
        protected List<clsTopologyNodeItem> GetScanNodeList(List<clsTopologyNode> nodelist)
        {
            List<clsTopologyNodeItem> result = new List<clsTopologyNodeItem>();

            clsScanEngine engine = null;

            if (this.m_BridgeMode)
            {
                engine = this.Model.ScanEngineBridge;

            }
            else
            {
                engine = this.Model.ScanEngineDevice;

            }


            foreach (clsTopologyNode item in engine.NodeList)
            {
                // Parent is compared by reference against the node returned by StartScan, so
                // nothing matches while that node is null.
                if (item.Parent == this.m_CommunicationTopologyNode)
                {

                    if (item.NodeType == enumTopologyNodeType.ChannelWithUnknownDevice)
                    {
                        foreach (clsTopologyNode child in engine.NodeList)
                        {
                            if (child.Parent == item)
                            {
                                result.Add(new clsTopologyNodeItem(this.Model, child));
                            }

                        }


                    }

                    else
                    {
                        result.Add(new clsTopologyNodeItem(this.Model, item));
                    }
                }

            }

            return result;
        }

        protected bool StartScan()
        {

            bool result = false;

            // Returns false when the model gives no communication node, because then there is
            // nothing to collect results under.
            this.m_CommunicationTopologyNode = this.Model.StartScan(this.m_BridgeMode);

            if (this.m_CommunicationTopologyNode != null)
            {
                result = true;
            }

            return result;
        }

        public override bool LeaveState()
        {
            return base.LeaveState();
        }

        public override void HandleState()
        {
            // Cleared before the base handling so the node from this scan is not kept for the next
            // one.
            this.m_CommunicationTopologyNode = null;
            base.HandleState();
        }



        public override enumInitializeSuccess InitializeState()
        {

            enumInitializeSuccess result = enumInitializeSuccess.InProgress;

            // Starts from the progress text already in the model, since ScanProgress events only
            // report later changes.
            this.StateText1 = this.Model.CurrentScanProgress;


            return result;
        }

        /// <summary>
        /// Stops the engine that matches the mode; a null engine is ignored.
        /// </summary>
        protected override void OnCancel()
        {
            clsScanEngine engine=null;
            if (this.m_BridgeMode)
            {
                engine = Model.ScanEngineBridge;

            }
            else
            {
                engine = this.Model.ScanEngineDevice;
            }

            if (engine!=null)
            {
                engine.StopScan();
            }


        }

        protected clsTopologyNode CommunicationTopologyNode
        {
            get

            {
                return this.m_CommunicationTopologyNode;
            }
        }

        

        private void SetDescription(clsTopologyNode node)
        {
            if (node!=null)
            {
                // Names the channel being scanned by its device name; a null node clears the line.
                this.StateText2 = this.Addin.GetText(enumTextItem.ScanChannel, node.DeviceName);
            }
            else
            {
                this.StateText2 = "";
            }

          
        }

        private void Model_ScanProgress(object sender, clsReadonlyEventArgs<string> e)
        {
            this.StateText1 = e.Parameter;
            
        }

        private void Model_ScanNodeStart(object sender, clsReadonlyEventArgs<clsTopologyNode> e)
        {

            this.SetDescription(e.Parameter);
        }
    }

}

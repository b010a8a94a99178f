/*
 * Runs the bridge scan and picks the next state from its result. Initialization first asks the
 * model to remove the device DTM. Only if that succeeds does it mark the state intermediate and
 * start the scan, reporting Failed when no communication node is returned. When handled, a failed
 * scan or an empty result becomes an error state, one found device leads to SelectDtm, and several
 * lead to SelectDevice.
 */
using System.Collections.Generic;
using PWBaseAddin.TopologyScan.Classes;
using PWDCWPF.Classes.Data;

namespace PWDCWPF.Classes.States
{
    internal class clsStateSearchBridge : clsStateSearchBase
    {

        public clsStateSearchBridge(enumState state, clsStateMachine statemachine) : base(state, statemachine)
        {
           this.RestartOnSelect = true;
           this.PersistentDataChange = true;
        }

        public override enumInitializeSuccess InitializeState()
        {
            enumInitializeSuccess result = enumInitializeSuccess.Success;
            // If the removal returns false, the state still reports Success but starts no scan, so
            // CommunicationTopologyNode stays null and HandleState skips the routing.
            if (this.Model.DeviceDtmRemove(true))
            {
                this.IntermediateState = true;

                if (!this.StartScan())
                {
                    result = enumInitializeSuccess.Failed;
                }


            }

            return result;
        }
        public override void HandleState()
        {
            List<clsTopologyNodeItem> list = null;
            if (this.CommunicationTopologyNode != null)
            {
                if (this.CommunicationTopologyNode.ScanState == enumTopologyNodeScanState.ScanFailed)
                {
                    // The first recorded issue supplies the error title and reason; without any
                    // issue, a generic message names the scan state.
                    if (this.CommunicationTopologyNode.IssueList.Count > 0)
                    {

                        StateMachine.SetStateError(false,CommunicationTopologyNode.IssueList[0].Title,CommunicationTopologyNode.IssueList[0].Reason);
                    }
                    else
                    {
                        StateMachine.SetStateError(false,"Scan failed", "Unexpected scan state "+ CommunicationTopologyNode.ScanState.ToString());

                    }

                }

                else
                {
                    list = this.GetScanNodeList(Model.ScanEngineBridge.NodeList);

                    if (list.Count == 0)
                    {
                        StateMachine.SetStateError(false, "No devices found", "");
                           list = null;
                    }
                    else
                    {
                        this.Model.SetDeviceTopologyNodeList(list);
                        // Counts the model's list after SetDeviceTopologyNodeList. For example, 3
                        // found nodes lead to SelectDevice, while exactly 1 goes straight to
                        // SelectDtm.
                        if (this.Model.DeviceTopologyNodeList.Count == 1)
                        {
                            this.StateMachine.SetState(enumState.SelectDtm);
                        }
                        else
                        {
                            this.StateMachine.SetState(enumState.SelectDevice);
                        }
                    }
                }


                
            }
            // Base handling runs after any state change requested above and clears the
            // communication node.
            base.HandleState();
        }
    }
}

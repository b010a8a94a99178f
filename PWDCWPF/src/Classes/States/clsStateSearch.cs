/*
 * Runs a bus scan for the chosen communication and routes the wizard according to what it found.
 * InitializeState either skips ahead when a template and a user-selected device already exist, or
 * removes a bridge DTM and starts the scan. HandleState then inspects the communication topology
 * node. An internal error or an empty result goes to the error state; otherwise the found nodes
 * are stored in the model and matched against the catalogue for bridge gateways, choosing among
 * SearchBridge, SelectDtm, SelectBridgeDevice and SelectDevice. base.HandleState runs last in
 * every case.
 */
using PWBaseAddin.TopologyScan.Classes;
using PWDCWPF.Classes.Data;
using PWDCWPF.Controls.States;
using IxmeLix.WPF.Classes.Action;
using IxmeLix.WPF.Classes.ViewModel;
using IxmeLix.WPF.Interfaces;
using System.Collections.Generic;

namespace PWDCWPF.Classes.States
{
    internal class clsStateSearch : clsStateSearchBase
    {
        public clsStateSearch(enumState state, clsStateMachine statemachine) :
            base(state, statemachine)
        {
        }

        public override enumInitializeSuccess InitializeState()
        {
            enumInitializeSuccess lenmSuccess = enumInitializeSuccess.Success;
            // The state value comes from the constructor, so this shortcut applies only to an
            // instance created as Search.
            if (this.State == enumState.Search && this.Model.MyScanTemplate != null && this.Model.UserSelectedDeviceNode != null)
            {
                this.IntermediateState = true;
                this.StateMachine.SetState(enumState.DeviceParameter);
                lenmSuccess = enumInitializeSuccess.SuccessStateChanged; 
            }
            else
            {
                this.IntermediateState = false;
                // The scan starts only when BridgeDtmRemove returns true. When it returns false,
                // no scan runs and Success is still returned.
                if (this.Model.BridgeDtmRemove(true))
                {
                    if (this.StartScan() == false)
                    {
                        lenmSuccess = enumInitializeSuccess.Failed;
                    }
                }
            }

            return lenmSuccess;
        }

        public override void HandleState()
        {
            List<clsTopologyNodeItem> lclsNodeList = null;
            if (this.CommunicationTopologyNode != null)
            {
                // An internal scan error reports the first issue's title and reason, or a generic
                // text naming the scan state when the issue list is empty.
                if (this.CommunicationTopologyNode.ScanState == enumTopologyNodeScanState.InternalError)
                {
                    if (this.CommunicationTopologyNode.IssueList.Count > 0)
                    {
                        this.StateMachine.SetStateError(false, this.CommunicationTopologyNode.IssueList[0].Title, this.CommunicationTopologyNode.IssueList[0].Reason);
                    }
                    else
                    {
                        this.StateMachine.SetStateError(false, "Scan failed", "Unexpected scan state " + this.CommunicationTopologyNode.ScanState.ToString());
                    }
                }
                else
                {
                    // The device scan engine's nodes are filtered through GetScanNodeList, and an
                    // empty result is reported as an error instead of moving on.
                    lclsNodeList = this.GetScanNodeList(this.Model.ScanEngineDevice.NodeList);

                    if (lclsNodeList.Count == 0)
                    {
                        this.StateMachine.SetStateError(false, "No devices found", "");
                    }
                    else
                    {
                        this.Model.SetDeviceTopologyNodeList(lclsNodeList);

                        // Error is only a starting value; every branch below replaces it before
                        // SetState is called.
                        enumState lenmState = enumState.Error;
                        // A single device is routed without a selection page unless the
                        // configuration always asks for the device list.
                        if (this.StateMachine.Configuration.AlwaysShowDeviceSelect == false &&
                            (this.Model.DeviceTopologyNodeList.Count == 1))
                        {
                            int lintMatchValue;
                            clsCatalogueMatch match = this.Model.GetCatalogueMatch(false, null, out lintMatchValue);
                            if (match != null)
                            {
                                clsCatalogueItemCommunication lclsBridge = this.Model.GetGatewayItem(match.CatalogueNode.DTMId, match.CatalogueNode.Name);
                                // A catalogue match counts only if it resolves to a gateway item
                                // flagged as a bridge. For a bridge, the single node is registered
                                // with it and the scan continues in SearchBridge; otherwise the
                                // user picks a DTM.
                                if (lclsBridge == null || lclsBridge.PWDCInfo.Bridge == false)
                                {
                                    match = null;
                                }
                                else
                                {
                                    this.Model.SetBridgeItem(this.Model.DeviceTopologyNodeList[0], lclsBridge, false);
                                }
                            }

                            if (match != null)
                            {
                                lenmState = enumState.SearchBridge;
                            }
                            else
                            {
                                lenmState = enumState.SelectDtm;

                            }
                        }
                        else
                        {
                            bool lblnBridgeMatch = false;
                            // With several devices, each node is matched in turn, and a single
                            // bridge match among them is enough to choose the bridge-aware device
                            // selection.
                            foreach (var item in lclsNodeList)
                            {
                                int lintMatchValue;
                                clsCatalogueMatch match = this.Model.GetCatalogueMatch(false, item, out lintMatchValue);
                                if (match != null)
                                {
                                    clsCatalogueItemCommunication lclsBridge = this.Model.GetGatewayItem(match.CatalogueNode.DTMId, match.CatalogueNode.Name);
                                    if (lclsBridge == null || lclsBridge.PWDCInfo.Bridge == false)
                                    {
                                        match = null;
                                    }
                                    else
                                    {
                                        lblnBridgeMatch = true;
                                    }
                                }
                            }

                            if (lblnBridgeMatch)
                            {
                                lenmState = enumState.SelectBridgeDevice;
                            }
                            else
                            {
                                lenmState = enumState.SelectDevice;
                            }
                        }

                        this.StateMachine.SetState(lenmState);
                    }
                }
            }

            // Called for every outcome, including when there is no communication topology node.
            base.HandleState();
        }
    }
}

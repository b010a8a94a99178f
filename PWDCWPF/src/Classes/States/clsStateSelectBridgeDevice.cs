/*
 * After a device is selected in bridge mode, decides whether that device is a bridge that needs
 * its own scan. The model's catalogue match is looked up as a gateway item. Only when that gateway
 * exists and is flagged as a bridge is it set as the bridge item for the selected node, and the
 * machine goes to SearchBridge. Otherwise it goes to SelectDtm.
 */
using System;
using PWDCWPF.Controls.States;
using PWBaseAddin.TopologyScan.Classes;
using PWDCWPF.Classes.Data;

namespace PWDCWPF.Classes.States
{
    internal class clsStateSelectBridgeDevice : clsStateSelectDevice
    {
        public clsStateSelectBridgeDevice(enumState state, clsStateMachine statemachine) : base(state, statemachine)
        {
        }

        public override Type UIType => typeof(ctrlStateWpfSelectDevice);

        public override void HandleState()
        {

            int tag;


            clsCatalogueMatch catalogueMatch = this.Model.GetCatalogueMatch(false, null, out tag);

          

            if (catalogueMatch != null)
            {
                clsCatalogueItemCommunication gateway = this.Model.GetGatewayItem(catalogueMatch.CatalogueNode.DTMId,catalogueMatch.CatalogueNode.Name);
                // A match that is not a known bridge gateway is dropped, so a device without a
                // bridge flag continues to SelectDtm.
                if (gateway== null||gateway.PWDCInfo.Bridge==false)
                {
                    catalogueMatch = null;
                }
                else
                {
                    this.Model.SetBridgeItem(this.Model.SelectedDeviceToplogyNodeItem, gateway, true);
                }
                
            }

            if (catalogueMatch != null)
            {
                this.StateMachine.SetState(enumState.SearchBridge);
            }
            else
            {
                this.StateMachine.SetState(enumState.SelectDtm);
            }
        }
    }
}

/*
 * Decides whether the communication parameter page is shown or passed over, and which state
 * follows it. InitializeState marks the state intermediate and jumps ahead when a scan template
 * exists, or when the communication item is ready to use or has no edit UI. Otherwise the page
 * stays open until HandleState picks the next state from the model and stores an autosave
 * template. SetLanguage rebuilds the same function list that InitializeState sets up.
 */
using PWDCWPF.Classes.Actions;
using PWDCWPF.Classes.Data;
using DataFile = PWDCWPF.Classes.Data.DataFile;
using PWDCWPF.Controls.States;
using PWID.Classes;
using IxmeLix5;
using System;
using System.Windows.Controls;

namespace PWDCWPF.Classes.States
{
    internal class clsStateCommunicationParameter : clsState
    {
        public clsStateCommunicationParameter(clsStateMachine statemachine)
            : base(enumState.CommunicationParameter, statemachine)
        {
            CachedUISupported = true;
            PersistentDataChange = true;

            // The continue action does not choose a target state itself; it hands this state to
            // SetNextState.
            this.AddAction(new clsPWDCAction(statemachine, "btContinueSearch", "Continue search",
                action: () =>
                {
                    statemachine.SetNextState(this);
                }));
        }

        public override Type UIType { get { return typeof(ctrlStateWpfCommunicationParameter); } }

        public override enumInitializeSuccess InitializeState()
        {
            enumInitializeSuccess lenmSuccess = enumInitializeSuccess.Success;
            SetProjectNodeFunctionList(Model.CommunicationProjectNode,false);
            // With a scan template the page is always skipped. Scannable items go to Search and
            // others go to SelectDtm, and either way the caller is told that the state has
            // changed.
            if (this.Model.MyScanTemplate != null)
            {
                //Skip state
                this.IntermediateState = true;

                if (this.Model.CommunicationItem.Scanable)
                {
                    this.StateMachine.SetState(enumState.Search);
                    lenmSuccess = enumInitializeSuccess.SuccessStateChanged;
                }
                else
                {
                    this.StateMachine.SetState(enumState.SelectDtm);
                    lenmSuccess = enumInitializeSuccess.SuccessStateChanged;
                }            
            }
            else
            if (this.Model.CommunicationItem.PWDCInfo.ReadyToUse ||
                !clsModel.HasEditUi(this.StateMachine.Addin, this.Model.CommunicationProjectNode))
            {
                //Skip state
                this.IntermediateState = true;
                // Without a template the page is skipped to Search only when the item is ready to
                // use or has no edit UI. Otherwise Success is returned and the page is shown.
                this.StateMachine.SetState(enumState.Search);
                lenmSuccess = enumInitializeSuccess.SuccessStateChanged;
            }

            return lenmSuccess;
        }

        public override bool LeaveState()
        {
            return this.StateMachine.MainUi.CloseControl(this);
        }

        public override void HandleState()
        {
            // Search is the default target. A device the user already picked takes precedence over
            // the scannable check, so a non-scannable item with a picked device still goes to
            // DeviceParameter.
            var lenmState = enumState.Search;
            if (this.Model.UserSelectedDeviceNode != null)
            {
                lenmState = enumState.DeviceParameter;
            }
            else
            {
                if (!this.Model.CommunicationItem.Scanable)
                {
                    lenmState = enumState.SelectDtm;
                }
            }

            // The autosave is taken in Communication mode on every exit through HandleState,
            // whichever target was chosen, and before the state switch.
            this.Model.MyScansCreateAutosaveTemplate(DataFile.enumTemplateSaveMode.Communication);
            this.StateMachine.SetState(lenmState);
        }

        public override void SetLanguage()
        {
            base.SetLanguage();
            this.SetProjectNodeFunctionList(Model.CommunicationProjectNode, false);
        }
    }
}

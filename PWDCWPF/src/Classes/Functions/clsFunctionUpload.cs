/*
 * Upload function: starts an upload action for the model's selected device project node without
 * asking first. AutoResetFunction is set, so once the action has started the base class restores
 * the previously selected function. Upload therefore never stays selected.
 */
using System.Collections.Generic;
using PWBaseAddin.ActionClasses;
using PWBaseAddin.BaseClasses;
using PWDCWPF.Properties;
using PWDCWPF.Classes.States;
using PWID.Interfaces;

namespace PWDCWPF.Classes.Functions
{
    internal class clsFunctionUpload : clsFunction
    {
        public clsFunctionUpload(clsState state, clsStateMachine statemachine)
            : base(state, statemachine, enumFunctionType.Upload, "Upload", Resources.Upload)
        {
            AutoResetFunction = true;
        }

        protected override bool DoFunction()
        {
            IQuaneVelProjectNode prnod = StateMachine.Model.SelectedDeviceProjectNode;
            List<clsBaseAction> actionlist = new()
            {
                new clsActionUploadNode(StateMachine.Addin,prnod, false)
            };
            StateMachine.Model.StartAction(Caption, actionlist);
            return true;
        }

        public override string Caption => Addin.GetText(enumTextItem.Upload);
    }


    //=========================================================================
}

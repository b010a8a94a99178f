/*
 * Represents an open window for one descriptor and its control inside the state machine. The
 * constructor stores the source and control, sets UniqueState to false, decides whether cached UI
 * can be used, and registers a close action. Closing asks the main UI to close this state's
 * control and advances to the next state only if that close succeeds. HandleState sends the
 * machine straight back to the previous state.
 */
using System;

using IxmeLix.Language.Classes;
using PWDCWPF.Classes;

using PWDCWPF.Interfaces;
using PWDCWPF.Controls.States;
using PWDCWPF.Classes.Actions;
using PWDCWPF.Classes.Data;
using PWID.Interfaces;

namespace PWDCWPF.Classes.States
{
    internal class clsStateDTMWindow: clsState
    {
        private IQuaneVelControl m_Ctrl;
        private IQuaneVelDescriptor m_Source;

        
        public clsStateDTMWindow(clsStateMachine statemachine,IQuaneVelDescriptor source, IQuaneVelControl ctrl) : base(enumState.DTMWindow, statemachine)
        {
            m_Source=source;
            m_Ctrl = ctrl;
            this.UniqueState = false;

            // Cached UI is allowed only when a device project node is selected, a source was
            // given, and both have the same Id; for example, a selected Id 7 with a source Id 7
            // gives true, while a null source gives false.
            this.CachedUISupported = this.StateMachine.Model.SelectedDeviceProjectNode != null&&source!=null&&this.StateMachine.Model.SelectedDeviceProjectNode.Id == source.Id;
            this.AddAction(new clsPWDCAction(statemachine, "btCloseWindow", "Close Window", null, () =>
            {
                if (this.StateMachine.MainUi.CloseControl(this))
                {
                    StateMachine.SetNextState(this);
                }

            }));

            this.SetLanguage();

        }

        public override void SetLanguage()
        {
            base.SetLanguage();

            if (m_Source!=null)
            {
               // The source must also implement IQuaneVelProjectNode, because it is cast to read
               // its Caption. That caption fills the placeholder in the short info text that the
               // base class sets.
               this.ShortInfoText= IxmeLix.Language.Classes.Language.FillString(this.ShortInfoText,new string[] {((IQuaneVelProjectNode)m_Source).Caption});

            }

        }

        public override void HandleState()
        {
            this.StateMachine.ForcePreviousState(this, true, false);

        }

        

        public IQuaneVelControl Ctrl
        {
            get
            {
                return this.m_Ctrl;
            }


        }

        public IQuaneVelDescriptor Source
        {
            get
            {
                return this.m_Source;
            }

        }

        public override Type UIType => typeof(ctrlStateWpfDTMWindow);

        
    }
}

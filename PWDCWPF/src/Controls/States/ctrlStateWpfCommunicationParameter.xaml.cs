/*
 * Hosts an external window control in hostContent for the communication parameters of
 * Model.CommunicationProjectNode. ShowUi swaps windows: it closes the current one through
 * CloseControl, asks clsQuaneVelHelpers for a new one, and subscribes to that window's
 * UnloadEvent. CloseControl and PWCtrl_UnloadEvent each take m_PWCtrl out under m_LockObject, so
 * whichever runs first handles the window and the other sees null. m_CurUiType and m_CurUiTypeInfo
 * record what is shown, so a repeated request does nothing. SetDataContext, ReactivateUI and
 * FullfillPreconditions disconnect communication before showing the default internal window.
 * Terminate closes the window and clears the selected function.
 */
using PWDCWPF.Classes;
using PWDCWPF.Classes.Data;
using PWDCWPF.Interfaces;
using PWID.Interfaces;
using System.Windows;
using System.Windows.Controls;

namespace PWDCWPF.Controls.States
{
    /// <summary>
    /// Interaction logic for ctrlStateWpfCommunicationParameter.xaml
    /// </summary>
    public partial class ctrlStateWpfCommunicationParameter : ctrlStateWpf, IDtmUI
    {
        //members
        private object m_LockObject = new object();
        /// <summary>
        /// The hosted window, or null when none is shown.
        /// </summary>
        private IQuaneVelWindow m_PWCtrl = null;
        /// <summary>
        /// A null type forces the next ShowUi call to rebuild, even for the same type and info.
        /// </summary>
        private PWID.Enumerations.QuaneVelEnumUserinterfaceType? m_CurUiType = null;
        private string m_CurUiTypeInfo = null;
        /// <summary>
        /// Set in SetDataContext; when false, the default internal window is not built and
        /// lblNoDefaultUI is shown instead.
        /// </summary>
        private bool m_HasEditUi;

        //construction
        public ctrlStateWpfCommunicationParameter()
        {
            InitializeComponent();
        }

        //methods
        private bool CloseControl(bool updateselectedfunction)
        {
            // Returns true when nothing was hosted or the close action succeeded.
            bool retval = false;

            PWID.Interfaces.IQuaneVelWindow pwctrl = null;
            // The window is taken out under the lock, so PWCtrl_UnloadEvent finds null and cannot
            // raise StateDone for the same window.
            lock (m_LockObject)
            {
                pwctrl = m_PWCtrl;
                m_PWCtrl = null;
            }
            if (pwctrl != null)
            {
                System.Collections.Generic.List<PWBaseAddin.BaseClasses.clsBaseAction> actionlist = new System.Collections.Generic.List<PWBaseAddin.BaseClasses.clsBaseAction>();
                actionlist.Add(new PWBaseAddin.ActionClasses.clsActionCloseUI(StateMachine.Addin, pwctrl, false));
                pwctrl.UnloadEvent -= PWCtrl_UnloadEvent;
                // The close runs as a model action with a translated caption, and its result
                // decides success.
                retval = Model.StartAction(Addin.GetText(enumTextItem.UnloadWindow), actionlist);
                // On failure the window is put back, so a later Terminate or ShowUi can try the
                // close again.
                if (retval == false)
                {
                    //back for next retry
                    lock (m_LockObject)
                    {
                        m_PWCtrl = pwctrl;
                    }
                }
                else if (updateselectedfunction == true)
                {
                    // Terminate passes true, which also clears the selection and the shown type.
                    // ShowUi passes false because it sets the type itself.
                    State.SelectedFunction = null;
                    m_CurUiType = null; 
                }
            }
            else
            {
                retval = true;
            }
            return retval;
        }

        //overrides
        public override void FullfillPreconditions()
        {
            base.FullfillPreconditions();
            StateMachine.Model.DisconnectCommunication();
            // Preconditions keep an already hosted window and only build the default one when none
            // exists.
            if (m_PWCtrl == null)
            {
                ShowDefaultUi();
            }
        }

        public override void ReactivateUI()
        {
            StateMachine.Model.DisconnectCommunication();
            // ShowDefaultUi does nothing if the internal window with empty info is already the
            // current one.
            ShowDefaultUi();
        }

        protected override void SetDataContext()
        {
            // Unlike the base, this override does not set DataContext. It computes m_HasEditUi
            // first because ShowDefaultUi reads it.
            m_HasEditUi = clsModel.HasEditUi(StateMachine.Addin, Model.CommunicationProjectNode);
            StateMachine.Model.DisconnectCommunication();
            ShowDefaultUi();
        }
        public override bool Terminate()
        {
            base.Terminate();
            // The close result is returned, so Terminate yields false when the close action fails.
            return CloseControl(true);
        }

        #region IDtmUI implementation
        //events
        private void PWCtrl_UnloadEvent(object sender, PWID.EventArgs.QuaneVelEventActionBaseArgs e)
        {
            // Only successful unloads are handled. The shown type is reset either way, so the next
            // ShowUi rebuilds.
            if (e.Success == true)
            {
                PWID.Interfaces.IQuaneVelWindow pwctrl = null;
                lock (m_LockObject)
                {
                    pwctrl = m_PWCtrl;
                    m_PWCtrl = null;
                }
                // The window is null here if CloseControl already took it, in which case StateDone
                // is not raised.
                if (pwctrl != null)
                {
                    pwctrl.UnloadEvent -= PWCtrl_UnloadEvent;
                    State.SelectedFunction = null;
                    this.OnStateDone(e);
                }
                m_CurUiType = null;
                m_CurUiTypeInfo = null;
            }
        }

        //implementation
        bool IDtmUI.CloseControl()
        {
            return CloseControl(true);
        }
        public bool ShowDefaultUi()
        {
            // The default is the internal window type with empty info.
            return ShowUi(PWID.Enumerations.QuaneVelEnumUserinterfaceType.WINDOW_INTERN, "");
        }
        public bool ShowUi(PWID.Enumerations.QuaneVelEnumUserinterfaceType uitype, string uiinfo)
        {
            bool retval = true;
            // Nothing happens when the same type and info are already shown; returns false when
            // the old window refused to close or the swap failed.
            if (m_CurUiType != uitype || m_CurUiTypeInfo != uiinfo)
            {
                // This flag is reset after the try/catch, and the catch swallows exceptions, so it
                // is cleared even when a swap throws.
                StateMachine.MainUi.ControlInitializationActive = true;
                try
                {
                    bool retry = false;
                    // The host stays hidden while windows are swapped and is shown again only when
                    // a new window is attached.
                    hostContent.Visibility = Visibility.Hidden;
                    if (m_PWCtrl != null)
                    {
                        if (CloseControl(false) == true)
                        {
                            hostContent.Content = null;
                        }
                        else
                        {
                            // When the old window refuses to close, it stays visible, no new
                            // window is built, and the call returns false.
                            hostContent.Visibility = Visibility.Visible;
                            retry = true;
                            retval = false;
                        }
                    }
                    if (retry == false)
                    {
                        // The new type is recorded before the window exists; the catch resets it
                        // if building throws.
                        m_CurUiType = uitype;
                        m_CurUiTypeInfo = uiinfo;
                        if (uitype == PWID.Enumerations.QuaneVelEnumUserinterfaceType.WINDOW_INTERN)
                        {
                            // Without an edit UI, the selection is cleared, the label is shown and
                            // the main UI switches to the state list. ShowUi still returns true.
                            if (m_HasEditUi == false)
                            {
                                State.SelectedFunction = null;
                                lblNoDefaultUI.Visibility = Visibility.Visible;
                                StateMachine.MainUi.ShowStateList();
                                retry = true;
                            }
                            else
                            {
                                State.SetSelectedFunctionForDefaultFunction(Model.CommunicationProjectNode);
                            }
                        }
                        else
                        {
                            lblNoDefaultUI.Visibility = Visibility.Collapsed;
                        }
                    }

                    if (retry == false)
                    {
                        // If this returns null, the host stays hidden but the type stays recorded,
                        // so the same request again does nothing and returns true.
                        m_PWCtrl = PWDCWPF.Classes.clsQuaneVelHelpers.GetWindowControl(StateMachine.Addin, Model.CommunicationProjectNode, uitype, uiinfo, true);
                        if (m_PWCtrl != null)
                        {
                            hostContent.Content = m_PWCtrl;
                            m_PWCtrl.UnloadEvent += new System.EventHandler<PWID.EventArgs.QuaneVelEventActionBaseArgs>(PWCtrl_UnloadEvent);
                            hostContent.Visibility = System.Windows.Visibility.Visible;
                        }
                    }
                }
                catch
                {
                    // Clearing the recorded type lets a later call with the same arguments try
                    // again.
                    m_CurUiType = null;
                    m_CurUiTypeInfo = null;
                    retval = false;
                }
                StateMachine.MainUi.ControlInitializationActive = false;
            }
            return retval;
        }
        #endregion

    }
}

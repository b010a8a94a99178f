using PWBaseAddin.ActionClasses;
using PWBaseAddin.BaseClasses;
using PWBaseAddin.TopologyScan.Classes.Actions;
using PWDCWPF.Classes;
using PWID.Exceptions;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using static PWBaseAddin.BaseClasses.clsBaseAction;

namespace PWDCWPF.Forms
{
    /// <summary>
    /// Basic from for instancing generic actions while maintaining dialog state.
    /// </summary>
    public class frmTransparentAction : Form
    {
        #region Private fields

        private List<clsBaseAction> m_ActionList;

        private clsPWAddin m_Addin;

        // The index to _actionList to the action we are currently handling.
        private int m_CurrentActionIndex;

        private bool m_RemovePrevStateOnError;

        private clsStateMachine m_StateMachine;

        #endregion Private fields

        #region Public methods

        /// <summary>
        /// Static method for creating an instance of the dialog, running the given actions in sequence and returning whether all of them completed.
        /// </summary>
        /// <param name="addin">Addin used for texts and error messages.</param>
        /// <param name="statemachine">State machine for handling undo and redo of addin state.</param>
        /// <param name="removeprevstateonerror">True to remove the previous state when an error state is set.</param>
        /// <param name="clearerrosonstart">True to remove the error state before each action is started.</param>
        /// <param name="actionlist">Actions to execute in order.</param>
        /// <returns>True if all actions completed, false otherwise.</returns>
        public static bool FactoryShowDialog(clsPWAddin addin, clsStateMachine statemachine, bool removeprevstateonerror, bool clearerrosonstart, params clsBaseAction[] actionlist)
        {
            bool retval = false;
            // A null or empty action list returns false without creating or showing the window.
            if (actionlist != null && actionlist.Length > 0)
            {
                using (frmTransparentAction dlg = new frmTransparentAction())
                {
                    // The actions are copied into a list owned by the dialog. Their order is the
                    // order in which they run.
                    dlg.m_ActionList = new List<clsBaseAction>();
                    foreach (clsBaseAction action in actionlist)
                    {
                        dlg.m_ActionList.Add(action);
                    }
                    dlg.m_Addin = addin;
                    dlg.m_StateMachine = statemachine;
                    dlg.m_RemovePrevStateOnError = removeprevstateonerror;
                    dlg.m_Clearerrosonstart = clearerrosonstart;
                    dlg.ShowDialog();
                    // Only OK counts as success. Every cancel, error or start failure sets Cancel
                    // before closing.
                    retval = dlg.DialogResult == DialogResult.OK;
                }
            }
            return retval;
        }

        #endregion Public methods

        /// <summary>
        /// FactoryShowDialog always overwrites this default.
        /// </summary>
        private bool m_Clearerrosonstart = true;
        #region Private Constructors

        /// <summary>
        ///Private constructor of window, use FactoryShowDialog method.
        /// </summary>
        private frmTransparentAction()
        {
            InitializeComponent();
        }

        #endregion Private Constructors

        #region Private methods

        /// <summary>
        /// Starts the current active action.
        /// </summary>
        /// <returns>true if action can be handled, false if error occured during start of action.</returns>
        private bool StartAction()
        {
            // This runs before every action, not only the first, so an error state set earlier is
            // cleared before each action starts.
            if (this.m_Clearerrosonstart)
            {
                m_StateMachine.RemoveErrorState();
            }
            bool retval = m_ActionList[m_CurrentActionIndex].StartAction();
            if (!retval)
            {
                Exception ex = m_ActionList[m_CurrentActionIndex].Exception;
                if (ex != null)
                {
                    // User cancels are shown only when the configuration asks for all errors. Any
                    // other failure to start is always reported.
                    if (!(ex is QuaneVelExceptionUserCancel) || m_StateMachine.Configuration.ShowAllErrors)
                    {
                        string info = "";
                        if (ex is QuaneVelExceptionUserMessage)
                        {
                            info = ex.Message;
                        }
                        else if (ex is QuaneVelExceptionInternalError)
                        {
                            info = "Internal error: " + ex.Message;
                        }
                        else
                        {
                            info = "ERROR: " + ex.Message;
                        }
                        // A failure to start is shown as a message box. A failure reported later
                        // through the Error state is stored in the state machine instead.
                        clsQuaneVelHelpers.ShowErrorMessage(m_Addin, "Action " + m_ActionList[m_CurrentActionIndex].ToString() + info, null);
                    }
                }
                // Start is called either from the timer tick or from the marshaled state handler,
                // so Close is already on the UI thread here.
                DialogResult = DialogResult.Cancel;
                Close();
            }
            return retval;
        }

        /// <summary>
        /// Closes the window, handles invoke if called from different thread.
        /// </summary>
        private void CloseWindow()
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action(CloseWindow));
                return;
            }
            Close();
        }

        /// <summary>
        /// Prevents this transparent form from being given focus as it's top most.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnHandleCreated(EventArgs e)
        {
            // The window is pushed behind the others as soon as its handle exists, so the window
            // that had the foreground keeps it.
            base.OnHandleCreated(e);

            // Keep the current foreground window in the foreground
            SendToBack();
        }

        /// <summary>
        /// Shows this transparent form without activating it.
        /// </summary>
        protected override bool ShowWithoutActivation
        {
            // True lets the form be shown without taking focus from the window the user is working
            // in.
            get { return true; }
        }

        /// <summary>
        /// Called when the window is loaded, listens to state changed events and starts startup timer.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            foreach (clsBaseAction action in m_ActionList)
            {
                action.StateChanged += new DelgateStateChangedEvent(Action_StateChanged);
            }
            // Workaround the Load override function not being called after load but after creation event
            // of dialog causing the startup code to execute before showing the dialog.
            timStartup.Enabled = true;
        }

        /// <summary>
        /// Start the first action after the dlg is loaded.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void timStartup_Tick(object sender, EventArgs e)
        {
            // The timer is disabled before anything else so the 1 ms tick starts the first action
            // only once.
            timStartup.Enabled = false;
            //Close the form if an error occured starting the action.
            //...this will call back in this callback function.
            StartAction();
        }

        /// <summary>
        /// Callback when the current state of one of the events are changed.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="newstate"></param>
        private void Action_StateChanged(object sender, enumActionState newstate)
        {
            // Actions may raise StateChanged on another thread. BeginInvoke queues the handler on
            // the UI thread, so the index and the form are only touched there, in the order the
            // events were raised.
            if (InvokeRequired)
            {
                BeginInvoke(new Action<object, enumActionState>(Action_StateChanged), sender, newstate);
                return;
            }
            // Only events from the action now running are handled. Every action is subscribed from
            // the start, so a late event from an earlier or later action must not move the index
            // or close the window.
            if (sender == m_ActionList[m_CurrentActionIndex])
            {
                switch (newstate)
                {
                    case enumActionState.Completed:
                        // The index advances only on Completed. Cancel and Error stop the whole
                        // queue, and the remaining actions never start.
                        m_CurrentActionIndex++;
                        //End of list, close.
                        if (m_CurrentActionIndex >= m_ActionList.Count)
                        {
                            DialogResult = DialogResult.OK;
                            CloseWindow();
                        }
                        else
                        {
                            StartAction();
                        }
                        break;

                    case enumActionState.Cancel:
                        DialogResult = DialogResult.Cancel;
                        CloseWindow();
                        break;

                    case enumActionState.Error:
                        //If this is a user cancel, just show information message.
                        if (!(m_ActionList[m_CurrentActionIndex].Exception is QuaneVelExceptionUserCancel) || m_StateMachine.Configuration.ShowAllErrors)
                        {
                            string msg = "";
                            string msgdetails = "";
                            if (m_ActionList[m_CurrentActionIndex].Exception is QuaneVelExceptionUserMessage)
                            {
                                // Only user-message exceptions supply details. For every other
                                // exception the details stay empty.
                                msgdetails = m_ActionList[m_CurrentActionIndex].Exception.Message;
                            }

                            if (m_ActionList[m_CurrentActionIndex] is clsActionAddDevice)
                            {
                                // If the action has no catalogue or project node, the message is
                                // built with an empty node name.
                                string nodename = "";
                                clsActionAddDevice action = (clsActionAddDevice)m_ActionList[m_CurrentActionIndex];

                                if (action.CatalogueNode != null)
                                {
                                    nodename = action.CatalogueNode.Name;
                                }

                                msg = m_Addin.GetText(enumTextItem.MsgErrorAddDevice, nodename);
                            }
                            else
                            if (m_ActionList[m_CurrentActionIndex] is clsActionAddDeviceWithParameter)
                            {
                                string nodename = "";

                                clsActionAddDeviceWithParameter action = (clsActionAddDeviceWithParameter)m_ActionList[m_CurrentActionIndex];

                                if (action.CatalogueNode != null)
                                {
                                    nodename = action.CatalogueNode.Name;
                                }

                                msg = m_Addin.GetText(enumTextItem.MsgErrorAddDevice, nodename);
                            }
                            else if (m_ActionList[m_CurrentActionIndex] is clsActionLoadProject)
                            {
                                msg = m_Addin.GetText(enumTextItem.MsgErrorLoadProject);
                            }
                            else if (m_ActionList[m_CurrentActionIndex] is clsActionConnectNode)
                            {
                                clsActionConnectNode action = (clsActionConnectNode)m_ActionList[m_CurrentActionIndex];
                                string nodename = "";

                                if (action.ProjectNode != null)
                                {
                                    nodename = action.ProjectNode.Caption;
                                }

                                msg = m_Addin.GetText(enumTextItem.MsgErrorConnectNode, nodename);
                            }
                            else if (m_ActionList[m_CurrentActionIndex] is clsActionDisconnectNode)
                            {
                                clsActionDisconnectNode action = (clsActionDisconnectNode)m_ActionList[m_CurrentActionIndex];
                                string nodename = "";

                                if (action.ProjectNode != null)
                                {
                                    nodename = action.ProjectNode.Caption;
                                }

                                msg = m_Addin.GetText(enumTextItem.MsgErrorDisconnectNode, nodename);
                            }
                            else if (m_ActionList[m_CurrentActionIndex] is clsActionDownloadNode)
                            {
                                clsActionDownloadNode action = (clsActionDownloadNode)m_ActionList[m_CurrentActionIndex];
                                string nodename = "";

                                if (action.ProjectNode != null)
                                {
                                    nodename = action.ProjectNode.Caption;
                                }

                                msg = m_Addin.GetText(enumTextItem.MsgErrorDownloadNode, nodename);
                            }
                            else if (m_ActionList[m_CurrentActionIndex] is clsActionUploadNode)
                            {
                                clsActionUploadNode action = (clsActionUploadNode)m_ActionList[m_CurrentActionIndex];
                                string nodename = "";

                                if (action.ProjectNode != null)
                                {
                                    nodename = action.ProjectNode.Caption;
                                }

                                msg = m_Addin.GetText(enumTextItem.MsgErrorUploadNode, nodename);
                            }
                            else
                            {
                                // Action types with no dedicated text get the generic message with
                                // the action name and the exception text.
                                msg = m_Addin.GetText(enumTextItem.MsgActionError, m_ActionList[m_CurrentActionIndex].ToString(), m_ActionList[m_CurrentActionIndex].Exception.Message);
                            }
                            // The state machine may drop the previous state, depending on the flag
                            // passed to FactoryShowDialog.
                            m_StateMachine.SetStateError(m_RemovePrevStateOnError, msg, msgdetails);
                        }
                        DialogResult = DialogResult.Cancel;
                        CloseWindow();
                        break;
                }
            }
        }

        #endregion Private methods

        #region Windows Form Designer generated code

        /// <summary>
        /// Disposing the components also disposes the startup timer.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The form is 17 by 15 pixels, borderless, placed at -10000,-10000 and kept out of the
        /// taskbar, so the user never sees it. It exists only to keep a modal loop running while
        /// the actions execute.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.timStartup = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // timStartup
            // 
            this.timStartup.Interval = 1;
            this.timStartup.Tick += new System.EventHandler(this.timStartup_Tick);
            // 
            // frmTransparentAction
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(17, 15);
            this.ControlBox = false;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Location = new System.Drawing.Point(-10000, -10000);
            this.Name = "frmTransparentAction";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.ResumeLayout(false);
        }

        #endregion Windows Form Designer generated code

        #region Private fields

        private System.ComponentModel.IContainer components;
        private Timer timStartup;

        #endregion Private fields
    }
}

/*
 * Hosts the UI of the current state of a state machine in hostWpf, with a collapsible left column
 * holding the state list. InitializeDC must run before most other members, because it stores the
 * state machine and creates the view model that they dereference. ShowStateUI swaps state
 * controls, reusing instances from m_StateCtrlCacheList for states whose CachedUISupported is set
 * and creating others through Activator. A control's StateDone event calls SetNextState on the
 * machine, which in turn asks this control to show the next state; StateRemoved drops cached
 * controls. Touch drags resize the left column, and representation changes swap color resources
 * and persist the mode as a program parameter.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using IxmeLix.WPF;
using IxmeLix.WPF.Controls;
using ex = System.Runtime.CompilerServices.ExtensionAttribute;
using PWDCWPF.Controls.States;
using PWDCWPF.Classes;
using PWDCWPF.Classes.States;
using IxmeLix.Language;
using System.Windows.Input;
using Microsoft.Win32;
using System.Windows.Media;
using PWDCWPF.Classes.Data;
using IxmeLix.WPF.Interfaces;
using PWDCWPF.Classes.ViewModel;
using PWDCWPF.Classes.General;
using System.CodeDom.Compiler;
using System.Windows.Markup;

namespace PWDCWPF.Controls
{
    /// <summary>
    /// Interaktionslogik für ctrlMainUI.xaml
    /// </summary>
    public partial class ctrlMainUI : ctrlBaseWpf
    {

        // Variables
        // ============================================================
        #region "Variables"

        private GridLength m_DefColWidth;
        /// <summary>
        /// True while the previous touch frame was a valid drag point left of the splitter; the
        /// next frame then measures its movement against m_TouchX and m_TouchY.
        /// </summary>
        private bool m_FingerTouch;

        /// <summary>
        /// Assigned only in InitializeDC; its Addin supplies the language, the GUI thread invoker
        /// and the program parameter store used below.
        /// </summary>
        private PWDCWPF.Classes.clsStateMachine m_StateMachine;
        /// <summary>
        /// Holds one control per state with CachedUISupported, added in ShowStateUI and removed
        /// only when the state machine reports the state as removed.
        /// </summary>
        private List<PWDCWPF.Controls.States.ctrlStateWpf> m_StateCtrlCacheList = new List<PWDCWPF.Controls.States.ctrlStateWpf>();

        /// <summary>
        /// Last touch position, relative to gridModalDialogParent, from which the next frame's
        /// horizontal movement is measured.
        /// </summary>
        private double m_TouchX;
        private double m_TouchY;

        /// <summary>
        /// Created in InitializeDC and set as DataContext, so bindings in the XAML resolve against
        /// it.
        /// </summary>
        private PWDCWPF.Classes.ViewModel.clsMainUiViewModel m_ViewModel;

        #endregion

        // Constructor
        // ============================================================
        #region "Constructor"

        public ctrlMainUI()
        {
            this.InitializeComponent();

            // The width from the XAML is kept so that ShowStateList and btSplitHide can restore
            // the column after it was collapsed to zero.
            m_DefColWidth = this.gridcolLeft.Width;

            // Übersetzung erst nach ausführen von "InitializeComponent" möglich, da die Labels noch leer sind
            this.AddTranslateControl(this.lblDevice);
            this.AddTranslateControl(this.lblFavorites);
            this.AddTranslateControl(this.lblSettings);
            this.AddTranslateControl(lblDeviceExchangeActive);
            this.AddTranslateControl(btCancelDeviceExchange);

            // Touch.FrameReported is a static event that reports touch frames for the whole
            // application, so the handler filters points by position itself.
            System.Windows.Input.Touch.FrameReported += Touch_FrameReported;
        }

        #endregion

        // Events
        // ============================================================
        #region "Events"

        private void Touch_FrameReported(object sender, System.Windows.Input.TouchFrameEventArgs e)
        {
            // Only the first touch point is examined, so a second finger does not affect the
            // resize.
            TouchPointCollection touchPoints = e.GetTouchPoints(gridModalDialogParent);

            if (touchPoints.Count >= 1)
            {
                // Lifting the finger ends the drag, and m_FingerTouch becomes false below.
                bool valid = !(touchPoints[0].Action == System.Windows.Input.TouchAction.Up);
                if (valid)
                {
                    // Touches right of the left column plus splitter are ignored; for example,
                    // with a 200 px column and a 5 px splitter, a point at X = 210 does not start
                    // or continue a drag.
                    double maxleft = this.gridcolLeft.Width.Value + this.gridcolSplitter.Width.Value;
                    if (touchPoints[0].Position.X > maxleft)
                    {
                        valid = false;
                    }
                }
                if (valid)
                {
                    if (!(m_FingerTouch))
                    {
                        m_TouchX = touchPoints[0].Position.X;
                        m_TouchY = touchPoints[0].Position.Y;
                    }
                    else if (Math.Abs(m_TouchX - touchPoints[0].Position.X) > Math.Abs(m_TouchY - touchPoints[0].Position.Y))
                    {
                        // Horizontaler Fingerzug wird in Größenänderung des linken Spaltenbereiches umgesetzt
                        double newwidth = this.gridcolLeft.Width.Value + (touchPoints[0].Position.X - m_TouchX);
                        // The width is clamped at zero; for example, a 50 px column dragged 80 px
                        // left gives -30, which becomes 0.
                        if (newwidth < 0) { newwidth = 0; }
                        this.gridcolLeft.Width = new GridLength(newwidth);
                    }
                    // The reference point moves with every valid frame, so each frame adds only
                    // the movement since the previous one.
                    m_TouchX = touchPoints[0].Position.X;
                    m_TouchY = touchPoints[0].Position.Y;
                }
                // An invalid frame resets the drag, so the next valid frame only records a fresh
                // start point.
                m_FingerTouch = valid;
            }
        }

        public event System.EventHandler CloseUI;
        public event System.EventHandler IconizeUI;

        #endregion

        // Properties
        // ============================================================
        #region "Properties"

        public PWDCWPF.Classes.ViewModel.clsMainUiViewModel ViewModel
        {
            get { return m_ViewModel; }
        }

        #endregion

        // Methods
        // ============================================================
        #region "Methods"

        public System.Windows.Forms.DialogResult ShowDialog(System.Windows.Forms.IWin32Window parent, System.Windows.Forms.CommonDialog dlg)
        {
            // Cancel is returned if the dialog throws, because exceptions are swallowed below.
            System.Windows.Forms.DialogResult res = System.Windows.Forms.DialogResult.Cancel;

            // ModalActionActive stays true while the dialog is open and is reset in the finally
            // block even when ShowDialog throws.
            m_ViewModel.ModalActionActive = true;
            try
            {
                res = dlg.ShowDialog(parent);
            }
            catch { }
            finally
            {
                m_ViewModel.ModalActionActive = false;
            }

            return res;
        }

        public void ShowDialog(System.Windows.Forms.IWin32Window parent, System.Windows.Forms.Form frm)
        {
            m_ViewModel.ModalActionActive = true;
            try
            {
                frm.ShowDialog(parent);
            }
            catch { }
            finally
            {
                m_ViewModel.ModalActionActive = false;
            }
        }

        public void ShowStateList()
        {
            // Restores the default width only when the column is collapsed; a user-resized column
            // is left as it is.
            if (this.gridcolLeft.Width.Value <= 0)
            {
                this.gridcolLeft.Width = m_DefColWidth;
            }
        }

        /// <summary>
        /// Empties the host and shows ctrlWpfNoState, unless the current non-cacheable control
        /// refuses Terminate; in that case it is reactivated and left in place.
        /// </summary>
        private void ShowNoStateUI()
        {
            ctrlStateWpf ctrl = null;
            bool state_handled = false;

            if (this.hostWpf.Child != null)
            {
                ctrl = this.hostWpf.Child as ctrlStateWpf;

                // Cached controls are detached without Terminate so that they can be reused from
                // m_StateCtrlCacheList.
                if (ctrl != null && !ctrl.State.CachedUISupported)
                {
                    if (!(ctrl.Terminate()))
                    {
                        ctrl.ReactivateUI();
                        state_handled = true;
                    }
                }
                if (!state_handled)
                {
                    this.hostWpf.Child = null;
                    this.hostWpf.Visibility = Visibility.Hidden;
                }
            }
            if (!state_handled)
            {
                ctrlWpfNoState noui = new ctrlWpfNoState();
                noui.SetLanguage(m_StateMachine.Addin.MainLanguage);
                this.hostWpf.Child = noui;
                this.hostWpf.Visibility = Visibility.Visible;

                ShowStateList();
            }
        }

        /// <summary>
        /// Returns true when the control for state is in place, and false when the current
        /// non-cacheable control refuses Terminate. If state.UIType does not create a ctrlStateWpf,
        /// the host is left empty and true is still returned.
        /// </summary>
        public bool ShowStateUI(PWDCWPF.Classes.States.clsState state, bool force = false)
        {
            bool ret = false;
            bool state_handled = false;
            ctrlStateWpf ctrl = this.hostWpf.Child as ctrlStateWpf;

            // Showing the state that is already displayed does nothing unless force is set, and
            // the view model is not notified again.
            if (ctrl != null && ctrl.State == state && !force)
            {
                ret = true;
                state_handled = true;
            }
            if (!state_handled)
            {
                // A cached control is simply swapped out; a non-cacheable one must agree to
                // Terminate first.
                if (ctrl != null && !ctrl.State.CachedUISupported)
                {
                    ret = ctrl.Terminate();
                    if (!ret)
                    {
                        ctrl.ReactivateUI();
                        state_handled = true;
                    }
                }
            }
            if (!state_handled)
            {
                // Progress is reset and the host is hidden while its child is being replaced.
                this.SetProgress(0);

                // Hide control
                this.hostWpf.Visibility = Visibility.Hidden;

                // Fetch UI from cache
                ctrlStateWpf newctrl = null;
                if (state.CachedUISupported)
                {
                    foreach (ctrlStateWpf c in m_StateCtrlCacheList)
                    {
                        // The cache is matched by clsState reference, so each state has at most
                        // one cached control.
                        if (c.State == state)
                        {
                            newctrl = c;
                            break;
                        }
                    }
                }
                if (newctrl == null)
                {
                    // UIType needs a public parameterless constructor; the control then receives
                    // its context through Initialize.
                    object guiobj = System.Activator.CreateInstance(state.UIType);
                    if (guiobj is ctrlStateWpf)
                    {
                        // Create new instance
                        newctrl = (ctrlStateWpf)guiobj;
                        newctrl.Initialize(m_StateMachine, state);

                        // StateDone is subscribed only once, when the control is created, so a
                        // cached control reused later does not get duplicate handlers.
                        newctrl.StateDone += BaseControl_StateDone;

                        if (state.CachedUISupported)
                        {
                            // Only states with CachedUISupported are cached; their controls
                            // outlive being hidden.
                            m_StateCtrlCacheList.Add(newctrl);
                        }

                        newctrl.FontFamily = this.FontFamily;
                        newctrl.FontSize = this.FontSize;
                    }
                }
                else
                {
                    // A reused control is not initialized again; FullfillPreconditions is called
                    // on it instead.
                    newctrl.FullfillPreconditions();
                }
                this.hostWpf.Child = newctrl;
                if (newctrl != null) { newctrl.Focus(); }
                ret = true;

                this.hostWpf.Visibility = Visibility.Visible;
            }
            // The view model's selection follows only an actual switch of the control, not a no-op
            // or a refused Terminate.
            if (ret && !state_handled)
            {
                // Inform viewmodel about new state
                m_ViewModel.SetSelectedState(state, true, true);
            }
            return ret;
        }

        public void SetLanguage()
        {
            // The hosted state control, the view model and then this control's own labels are
            // switched to the add-in's main language.
            ctrlStateWpf ctrl = this.hostWpf.Child as ctrlStateWpf;

            if (ctrl != null)
            {
                ctrl.SetLanguage(m_StateMachine.Addin.MainLanguage);
            }
            m_ViewModel.SetLanguage();
            base.SetLanguage(m_StateMachine.Addin.MainLanguage);
        }

        public void PrepareClose()
        {
            // The width is truncated to int and stored; InitializeDC applies it again on the next
            // start when it is 0 or more.
            m_StateMachine.Configuration.TreeWidth = (int)this.gridcolLeft.Width.Value;
        }

        public void SetProgress(float progress)
        {
            m_ViewModel.Progress = progress;
        }

        public void ShowMessage(string text, enumMsgBoxButtons buttons, params System.Action[] actionlist)
        {
            m_ViewModel.ShowMessage(text, buttons, actionlist);
        }

        public void InitializeDC(PWDCWPF.Classes.clsStateMachine statemachine)
        {
            m_StateMachine = statemachine;

            // Once subscribed, StateRemoved keeps the cache in step with the states the machine
            // still has.
            m_StateMachine.StateRemoved += StateMachine_StateRemoved;

            m_StateMachine.Configuration.RepresentationChanged += this.Configuration_RepresentationChanged;
            // The handler is invoked once at once so that the color resources match the current
            // representation; it relies on m_StateMachine being assigned first.
            this.Configuration_RepresentationChanged(m_StateMachine.Configuration, new System.EventArgs());

            // The view model must exist before ShowStateUI below, which notifies it about the
            // shown state.
            m_ViewModel = new PWDCWPF.Classes.ViewModel.clsMainUiViewModel(statemachine);
            this.DataContext = m_ViewModel;

            // A negative stored width keeps the width defined in the XAML.
            if (m_StateMachine.Configuration.TreeWidth >= 0)
            {
                this.gridcolLeft.Width = new GridLength(m_StateMachine.Configuration.TreeWidth);
            }

            if (m_StateMachine.CurrentState != null)
            {
                this.ShowStateUI(m_StateMachine.CurrentState);
            }
            SetLanguage();
        }

        /// <summary>
        /// Delegates to the hosted child only if it implements IDtmUI; otherwise the result is
        /// false.
        /// </summary>
        public bool ShowDefaultUi()
        {
            bool ret = false;
            PWDCWPF.Interfaces.IDtmUI currui = null;
            if (this.hostWpf.Child != null)
            {
                currui = this.hostWpf.Child as PWDCWPF.Interfaces.IDtmUI;
            }
            if (currui != null)
            {
                ret = currui.ShowDefaultUi();
            }
            return ret;
        }

        public bool ShowDeviceDtmUi(PWID.Enumerations.QuaneVelEnumUserinterfaceType uitype, string uiinfo)
        {
            bool ret = false;
            PWDCWPF.Interfaces.IDtmUI currui = null;
            if (this.hostWpf.Child != null)
            {
                currui = this.hostWpf.Child as PWDCWPF.Interfaces.IDtmUI;
            }
            if (currui != null)
            {
                ret = currui.ShowUi(uitype, uiinfo);
            }
            return ret;
        }

        /// <summary>
        /// Returns true without asking the child when the hosted state control belongs to a
        /// different state than the one given. Otherwise an IDtmUI child decides, and a child
        /// without IDtmUI, or an empty host, counts as closable.
        /// </summary>
        public bool CloseControl(clsState state)
        {
            bool ret = false;
            if (state != null && this.hostWpf.Child != null)
            {
                ctrlStateWpf ctrl = this.hostWpf.Child as ctrlStateWpf;
                if (ctrl != null && ctrl.State != state)
                {
                    ret = true;
                }
            }
            if (!ret)
            {
                PWDCWPF.Interfaces.IDtmUI currui = null;
                if (this.hostWpf.Child != null)
                {
                    currui = this.hostWpf.Child as PWDCWPF.Interfaces.IDtmUI;
                }
                if (currui != null)
                {
                    ret = currui.CloseControl();
                }
                else
                {
                    ret = true;
                }
            }
            return ret;
        }

        public void ShowWaitWindow(string title)
        {
            m_ViewModel.ShowWaiting(title);
        }

        public void HideWaitWindow()
        {
            // WaitingBox is checked for null, because hiding is possible before any wait window
            // was shown.
            if (m_ViewModel.WaitingBox != null)
            {
                m_ViewModel.WaitingBox.Hide();
            }
        }

        #endregion

        // Control events
        // ============================================================
        #region "Control events"

        private void btClose_Click(object sender, RoutedEventArgs e)
        {
            if (this.CloseUI != null) { this.CloseUI(this, e); }
        }

        private void btIconize_Click(object sender, RoutedEventArgs e)
        {
            if (this.IconizeUI != null) { this.IconizeUI(this, e); }
        }

        private void btSplitHide_Click(object sender, MouseButtonEventArgs e)
        {
            // Toggles the left column between collapsed and the width read from the XAML.
            if (this.gridcolLeft.Width.Value > 0)
            {
                this.gridcolLeft.Width = new GridLength(0);
            }
            else
            {
                this.gridcolLeft.Width = m_DefColWidth;
            }
        }

        private void gridState_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Marks every key in the state grid as handled, so keyboard input does not reach the
            // grid.
            e.Handled = true;
        }

        private void gridState_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // r starts as the sender when the handler is attached to a DataGridRow.
            DataGridRow r = null;
            r = sender as DataGridRow;

            var originalSource = (DependencyObject)e.OriginalSource;
            // Climbs the visual tree from the clicked element to the nearest cell or column
            // header.
            while ((originalSource != null) && !(originalSource is DataGridCell) && !(originalSource is DataGridColumnHeader))
            {
                originalSource = System.Windows.Media.VisualTreeHelper.GetParent(originalSource);
            }
            // A cell click counts only if its row's item is a clsMainUIListItem; a header click
            // keeps r as the sender.
            if (originalSource is DataGridCell)
            {
                while ((originalSource != null) && !(originalSource is DataGridRow))
                {
                    originalSource = System.Windows.Media.VisualTreeHelper.GetParent(originalSource);
                }
                if (originalSource != null)
                {
                    if (!(((DataGridRow)originalSource).Item is clsMainUIListItem))
                    {
                        r = null;
                    }
                }
                else
                {
                    r = null;
                }
            }

            if (r != null)
            {
                clsMainUIListItem item = r.Item as clsMainUIListItem;
                if (item != null)
                {
                    // Der selektierte Listeneintrag ist beim Maus-MouseLeftButtonDown_Event noch nicht korrekt angepasst.
                    // Die gewünschten Änderungen werden im UI-Thread solange nach hinten verlegt,
                    // bis sie nach der aktuellen Abarbeitung des Events alle Events in Warteschlange ausgeführt werden
                    System.Action<clsMainUIListItem> act = m_ViewModel.SetSelectedListItem;
                    m_StateMachine.Addin.UIKernel.GUIThreadInvoker.BeginInvoke(act, new object[] { item });
                }
            }
        }

        #endregion

        // Internal functions
        // ============================================================
        #region "Internal functions"

        private void StateMachine_StateRemoved(object sender, PWDCWPF.Classes.General.clsEventArgs<PWDCWPF.Classes.States.clsState> e)
        {
            // The loop stops right after Remove, so the list is never enumerated again after it
            // was changed.
            foreach (ctrlStateWpf ctrl in m_StateCtrlCacheList)
            {
                if (ctrl.State == e.Parameter)
                {
                    // The control is terminated and dropped, so showing a state of the same kind
                    // later creates a new instance.
                    ctrl.Terminate();
                    m_StateCtrlCacheList.Remove(ctrl);
                    break;
                }
            }
        }

        private void BaseControl_StateDone(object sender, System.EventArgs e)
        {
            if (m_StateMachine != null)
            {
                clsState state = null;
                // Only a ctrlStateWpf sender identifies the finished state; other senders are
                // ignored.
                if (sender is ctrlStateWpf)
                {
                    state = ((ctrlStateWpf)sender).State;
                }
                if (state != null)
                {
                    m_StateMachine.SetNextState(state);
                }
            }
        }

        private void SetResource(string representation, string name)
        {
            // Copies a variant resource to the generic key; for example, representation "R" and
            // name "DCHighlightTextColor" copy "R_DCHighlightTextColor" into
            // "DCHighlightTextColor".
            this.Resources[name] = this.Resources[representation + "_" + name];
        }

        private void Configuration_RepresentationChanged(object sender, System.EventArgs e)
        {
            clsConfiguration cfg = sender as clsConfiguration;
            if (cfg != null)
            {
                // The same representation string chooses the resource variants and is written into
                // the parameter XML below.
                string representation = cfg.Representation.ToString();
                this.SetResource(representation, "DCMainMenuBackgroundColor");
                this.SetResource(representation, "DCMainMenuTextColor");
                this.SetResource(representation, "DCMainMenuBorderColor");
                this.SetResource(representation, "DCHighlightTextColor");
                this.SetResource(representation, "DCStateListBorderColor");
                this.SetResource(representation, "DCQuaneVelLogoTextColor");

                string param_set = "";
                param_set += "<?xml version=\"1.0\"?>" + Environment.NewLine;
                param_set += "<QuaneVel xmlns=\"x-schema:QuaneVelProgramParameterSchema.xml\">" + Environment.NewLine;
                param_set += "<Parameters>" + Environment.NewLine;
                param_set += "<Representation representationMode=\"" + representation + "\"/>" + Environment.NewLine;
                param_set += "</Parameters>" + Environment.NewLine;
                param_set += "</QuaneVel>" + Environment.NewLine;
                // Use empty guid to save representation in global settings section
                var paramResult = m_StateMachine.Addin.UIKernel.ProgramParameter.BeginSetParameter(Guid.Empty.ToString(), param_set, null, null);
                if (paramResult != null)
                {
                    // EndSetParameter completes the asynchronous set started by BeginSetParameter
                    // and is skipped when no result was returned.
                    m_StateMachine.Addin.UIKernel.ProgramParameter.EndSetParameter(paramResult);
                }
            }
        }

        #endregion
    }
}

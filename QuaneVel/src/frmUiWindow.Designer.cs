using System;
using System.Windows.Forms;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using QuaneVel.Print;
using PWID;
using PWID.EventArgs;
using PWID.Enumerations;
using PWID.Interfaces;
using IxmeLix5;
using QuaneVel;

namespace QuaneVel
{
    public class frmUiWindow : frmPWBaseForm, IxmeLix5.IPWLanguage
    {
        public frmUiWindow(string id, string invokeid, bool childwindow, IQuaneVelDescriptor src, QuaneVelEnumUserinterfaceType typ, string typinfo, EventHandler<QuaneVelEventWindowArgs> windowloadedcallback, IQuaneVelControl ctrl, bool modalwindow, AsyncResult<string> result)
            : base(id, src, typ, typinfo)
        {
            m_PWCtrl = null;
            m_InitSize = true;
            m_WindowloadedCallback = null;
            m_Invokeid = "";
            m_OpenWindowResult = null;
            m_CurrentLanguageId = 0;
            m_PWCtrlInitialized = false;
            m_ModalWindow = false;
            m_ModalWindow = modalwindow;
            m_OpenWindowResult = result;
            m_PWCtrl = ctrl;
            m_WindowloadedCallback = windowloadedcallback;
            m_Invokeid = invokeid;
            InitializeComponent();

            Font = new System.Drawing.Font(System.Windows.Forms.SystemInformation.MenuFont.FontFamily, System.Windows.Forms.SystemInformation.MenuFont.SizeInPoints, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);

            modGlobalVariables.MainLanguage.Add(this);
        }

        /// <summary>
        /// ShowDialog
        /// </summary>
        /// <param name="parent"></param>
        /// <returns></returns>
        /// <remarks></remarks>
        public new bool ShowDialog(System.Windows.Forms.IWin32Window parent)
        {
            bool functionReturnValue = false;
            QuaneVelEnumWindowDisplayTyp windowdisplaytype = 0;
            bool windowdisplaytypesupported = false;
            if (LoadControl(Source, UiTyp, UiTypInfo, ref windowdisplaytype, ref windowdisplaytypesupported))
            {
                string regpath = modGlobalVariables.QuaneVelSystemInformation.LocalMachineRegistryPath;
                m_ctrlinfo = new ControlInfo(false);
                if (Source.ObjectTyp == QuaneVelEnumObjectTyp.ProjectNode)
                {
                    m_ctrlinfo.Evaluate(regpath + @"PWPO", @"Controls\" + UiTypInfo);
                }
                bool sizable;
                if (windowdisplaytypesupported)
                {
                    // The Plugin can specify the window type
                    sizable = windowdisplaytype == QuaneVelEnumWindowDisplayTyp.Sizable;
                }
                else
                {
                    sizable = m_ctrlinfo.SizableBorder;
                }
                StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
                FormBorderStyle = (FormBorderStyle)Interaction.IIf(sizable, FormBorderStyle.Sizable, FormBorderStyle.FixedDialog);
                MaximizeBox = sizable;
                MinimizeBox = false;

                if (m_ModalWindow)
                {
                    ((System.Windows.Forms.Form)this).ShowDialog(parent);
                }
                else
                {
                    ((System.Windows.Forms.Form)this).Show(parent);
                }
            }

            return functionReturnValue;
        }

        /// <summary>
        /// Ctrl for this window. Must be initialized during creation
        /// </summary>
        private IQuaneVelControl m_PWCtrl = null;

        /// <summary>
        /// Registry informations about the project node assembly
        /// </summary>
        private ControlInfo m_ctrlinfo;

        /// <summary>
        /// If true, StartSize needs to be read from registry and assigned
        /// </summary>
        private bool m_InitSize = true;
        /// <summary>
        /// Overrides the Show Function from the Base Window 
        /// </summary>
        /// <returns></returns>
        /// <remarks></remarks>
        protected override void ShowWindow()
        {

            if (m_ModalWindow)
            {
                ShowDialog(modGlobalVariables.MainForm);
            }
            else
            {
                base.ShowWindow();
                Activate();
            }

            if (m_PWCtrl is IQuaneVelControl1)
            {
                ((IQuaneVelControl1)m_PWCtrl).BeginShow(null, null);
            }
        }

        /// <summary>
        /// Annahme: Aufruf nur aus Hauptperspektive
        /// </summary>
        /// <remarks></remarks>
        public new void Update()
        {
            if (!Disposing && !(m_CurrentLanguageId == modGlobalVariables.MainLanguage.SelectedLCID))
            {
                m_CurrentLanguageId = modGlobalVariables.MainLanguage.SelectedLCID;
                if (m_PWCtrlInitialized && m_PWCtrl != null)
                {
                    m_PWCtrl.BeginSetLanguage(modGlobalVariables.MainLanguage.SelectedLCID, null, null);
                }
            }
        }

        #region "Windows Form Auto Generated Code "

        public static bool FactoryShowUnloadCtrlProgress(IQuaneVelControl pwctrl)
        {
            bool functionReturnValue = false;
            clsProgressWindowResources resource = new clsProgressWindowResources("Close user interface");
            resource.State1 = "Window will be closed.";
            resource.State2 = "Please wait ...";
            object result = modGlobalVariables.PWPO.FrameConnector.ShowProgressDialog(resource, (object[] args, AsyncCallback callback, object lstate) => pwctrl.BeginUnload(callback, lstate), (IAsyncResult x) => pwctrl.EndUnload(x), () => true, false);
            if (result is bool)
            {
                functionReturnValue = (bool)result;
            }
            return functionReturnValue;
        }

        //Form overrides dispose to clean up the component list.
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
                if (modGlobalVariables.MainLanguage != null)
                {
                    modGlobalVariables.MainLanguage.Remove(this);
                }

                m_PWCtrl = null;
            }
            base.Dispose(disposing);
        }

        //Required by the Windows Form Designer
        private System.ComponentModel.IContainer components;

        //NOTE: The following procedure is required by the Windows Form Designer
        //It can be modified using the Windows Form Designer.  
        //Do not modify it using the code editor.
        [System.Diagnostics.DebuggerStepThrough()]
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(frmUiWindow));
            SuspendLayout();
            AutoScaleDimensions = new System.Drawing.SizeF(6.0f, 13.0f);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(940, 347);
            Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            Name = "frmUiWindow";
            ShowInTaskbar = false;
            Text = "QuaneVel Window";
            ResumeLayout(false);

        }

        /// <summary>
        /// Wird aufgerufen wenn aktiviert wird
        /// </summary>
        /// <param name="e"></param>
        /// <remarks></remarks>
        protected override void OnActivated(EventArgs e)
        {
            base.OnActivated(e);
            // Fokus setzen
            Focus();
        }

        private delegate void DelegateSetIcon(System.Drawing.Icon icon);
        private void SetIcon(System.Drawing.Icon icon)
        {
            Icon = icon;
        }

        private delegate void DelegateSetCaption();
        private void SetCaption()
        {
            if (Source.ObjectTyp == QuaneVelEnumObjectTyp.ProjectNode)
            {
                var prj = (IQuaneVelProjectNode)Source;
                string tmp = "";
                if (prj.OnlineState == QuaneVelEnumNodeOnlineState.ConnectionError)
                {
                    tmp = "# ";
                }
                Text = prj.Tagname + " " + tmp + m_Caption;
            }
        }

        /// <summary>
        /// Erzeugen des Controls
        /// </summary>
        /// <remarks></remarks>
        private bool LoadControl(IQuaneVelDescriptor src, QuaneVelEnumUserinterfaceType typ, object typinfo, ref QuaneVelEnumWindowDisplayTyp windowdisplaytype, ref bool windowdisplaytypesupported)
        {

            bool functionReturnValue = false;
            if (m_PWCtrl == null)
            {
                if (typ == QuaneVelEnumUserinterfaceType.GenericPrint)
                {
                    m_PWCtrl = new ctrlPWPrint();
                }
                else
                {
                    // Try if user interface can be retrieved from node directly
                    if (src is PWID.Intern.Interfaces.IQuaneVelProjectNodeInt)
                    {
                        var prj = (PWID.Intern.Interfaces.IQuaneVelProjectNodeInt)src;
                        var result = prj.BeginGetWindowControl(typ, Conversions.ToString(typinfo), null, null);
                        if (result != null)
                        {
                            try
                            {
                                m_PWCtrl = prj.EndGetWindowControl(result);
                            }
                            catch (Exception ex)
                            {
                                PWDebug.ShowData(1, "Exception calling GetWindowControl: " + ex.Message);
                            }
                        }
                    }

                    if (m_PWCtrl == null)
                    {
                        // Try through classfactory
                        string progid = modUseCase.GetUserInterfaceProgId(src, typ, typinfo, ref windowdisplaytype, ref windowdisplaytypesupported);
                        if ((progid ?? "") != "")
                        {
                            string typename = "";
                            string path = "";
                            if ((Strings.InStr(progid, "|", CompareMethod.Binary) > 0))
                            {
                                path = clsStringUtil.NextString(ref progid, "|");
                            }
                            if ((Strings.InStr(progid, ".", CompareMethod.Binary) > 0))
                            {
                                typename = clsStringUtil.NextString(ref progid, ".");
                            }
                            m_PWCtrl = (IQuaneVelControl)modAssemby.LoadObject(path, progid, typename, "IQuaneVelControl", "Window", src);
                        }
                    }
                }
            }
            else
            {
                // Project Nodes should always be moveable.
                if (src is IQuaneVelProjectNode)
                {
                    windowdisplaytype = QuaneVelEnumWindowDisplayTyp.Sizable;
                    windowdisplaytypesupported = true;
                }
            }

            if (m_PWCtrl != null)
            {
                if (modUseCase.InitializeControl(this, m_PWCtrl, src, typ, typinfo))
                {
                    Controls.Add((System.Windows.Forms.Control)m_PWCtrl);
                    m_PWCtrlInitialized = true;
                    var ctrl = (System.Windows.Forms.Control)m_PWCtrl;
                    m_PWCtrl.StandardSizeChanged += QuaneVelControl_StandardSizeChanged;
                    ClientSize = m_PWCtrl.StandardSize;
                    ctrl.Top = 0;
                    ctrl.Left = 0;
                    ctrl.Dock = System.Windows.Forms.DockStyle.Fill;

                    IQuaneVelProjectNode pn;
                    if (src is IQuaneVelProjectNode)
                    {
                        pn = (IQuaneVelProjectNode)src;
                    }
                    else
                    {
                        pn = null;
                    }
                    bool iconsetbyplugin = false;
                    if (pn != null)
                    {
                        // projectnodes need at least a statedependent icon
                        if (pn.Icon != null)
                        {
                            Icon = pn.Icon;
                            iconsetbyplugin = true;
                        }
                        pn.CaptionEvent += ProjectNode_Caption;
                        pn.IconEvent += ProjectNode_Icon;
                        pn.OnlineStateEvent += ProjectNode_Caption;
                    }
                    if (!iconsetbyplugin)
                    {
                        IQuaneVelInfomation info;
                        if (m_PWCtrl is IQuaneVelInfomation)
                        {
                            info = (IQuaneVelInfomation)m_PWCtrl;
                        }
                        else
                        {
                            info = null;
                        }
                        if (info != null)
                        {
                            if (info.Icon != null)
                            {
                                Icon = info.Icon;
                            }
                        }
                    }

                    if (m_CurrentLanguageId != 0)
                    {
                        m_PWCtrl.BeginSetLanguage(m_CurrentLanguageId, null, null);
                    }
                    functionReturnValue = true;
                }
                else
                {
                    m_PWCtrl = null;
                }
            }
            return functionReturnValue;
        }

        public void ProjectNode_Caption(object sender, QuaneVelEventBaseArgs e)
        {
            try
            {
                PWDebug.TraceIn();
                if (InvokeRequired)
                {
                    BeginInvoke(new DelegateSetCaption(SetCaption));
                }
                else
                {
                    SetCaption();
                }
                PWDebug.TraceOut();
            }
            catch (Exception ex)
            {
                PWDebug.ShowException(ex);
            }
        }

        public void ProjectNode_Icon(object sender, QuaneVelEventBaseArgs e)
        {
            try
            {
                PWDebug.TraceIn();
                if (InvokeRequired)
                {
                    BeginInvoke(new DelegateSetIcon(SetIcon), ((IQuaneVelProjectNode)Source).Icon);
                }
                else
                {
                    SetIcon(((IQuaneVelProjectNode)Source).Icon);
                }
                PWDebug.TraceOut();
            }
            catch (Exception ex)
            {
                PWDebug.ShowException(ex);
            }
        }

        #endregion

        private string m_Invokeid = "";

        private EventHandler<QuaneVelEventWindowArgs> m_WindowloadedCallback = null;
        private AsyncResult<string> m_OpenWindowResult = null;
        private string m_Caption;

        /// <summary>
        /// Windows änderung
        /// </summary>
        /// <param name="e"></param>
        /// <remarks></remarks>
        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            if (m_InitSize)
            {
                m_InitSize = false;
                if (Modal && FormBorderStyle == System.Windows.Forms.FormBorderStyle.Sizable)
                {
                    if (!(Source is IQuaneVelProjectNode))
                    {
                        bool restorewinpos = true;
                        if (m_PWCtrl is IQuaneVelControl2)
                        {
                            restorewinpos = ((IQuaneVelControl2)m_PWCtrl).RestoreModalWindowPosition;
                        }
                        if (restorewinpos)
                        {
                            bool l = false;
                            modWindow.WindowRestorePosition(this, true, ref l, ((IQuaneVelDescriptor)m_PWCtrl).Id, "");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Override the OnHandleCreated Event
        /// The eventarg e was created on new, but not used
        /// </summary>
        /// <param name="e"></param>
        /// <remarks></remarks>
        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            // Die Initialisierung des Fensters wurde erfolgreich ausgeführt - eine interessierte
            // Anwendung kann nun auch auf sonstige Fensterereignisse reagieren.
            if (m_OpenWindowResult != null)
            {
                m_OpenWindowResult.SetAsCompleted(((IQuaneVelDescriptor)this).Id, false);
            }
        }

        /// <summary>
        /// Override OnLoad
        /// </summary>
        /// <param name="e"></param>
        /// <remarks></remarks>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Das Fenster wurde geladen - eine interessierte Anwendung
            // kann nun auf sonstige Fensterereignisse reagieren.
            if (m_WindowloadedCallback != null)
            {
                m_WindowloadedCallback.BeginInvoke(this, new QuaneVelEventWindowArgs(m_Invokeid, this), null, null);
            }
        }

        /// <summary>
        /// Override OnClosing
        /// </summary>
        /// <param name="e"></param>
        /// <remarks></remarks>
        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            base.OnClosing(e);
            if (!e.Cancel)
            {
                IQuaneVelProjectNode prj = null;
                if (m_PWCtrl != null)
                {
                    if (Source is IQuaneVelProjectNode)
                    {
                        prj = ((IQuaneVelProjectNode)Source);
                        if (!FactoryShowUnloadCtrlProgress(m_PWCtrl))
                        {
                            e.Cancel = true;
                        }
                        else
                        {
                            // Referenz auf Control lösen
                            m_PWCtrl = null;
                        }
                    }
                    else
                    {
                        if (!modUseCase.UnloadControl(m_PWCtrl))
                        {
                            e.Cancel = true;
                        }
                    }
                }
                if (!e.Cancel)
                {
                    if (prj != null)
                    {
                        prj.CaptionEvent -= ProjectNode_Caption;
                        prj.IconEvent -= ProjectNode_Icon;
                        prj.OnlineStateEvent -= ProjectNode_Caption;
                    }
                    if (Modal && FormBorderStyle == System.Windows.Forms.FormBorderStyle.Sizable)
                    {
                        if (!(Source is IQuaneVelProjectNode))
                        {
                            bool restorewinpos = true;
                            if (m_PWCtrl is IQuaneVelControl2)
                            {
                                restorewinpos = ((IQuaneVelControl2)m_PWCtrl).RestoreModalWindowPosition;
                            }
                            if (restorewinpos)
                            {
                                int l = 0;
                                modWindow.WindowSavePosition(this, ref l, ((IQuaneVelDescriptor)m_PWCtrl).Id);
                            }
                        }
                    }
                }
            }

        }

        private bool m_PWCtrlInitialized = false;
        private bool m_ModalWindow = false;
        /// <summary>
        /// Windowspezifisch
        /// </summary>
        /// <param name="e"></param>
        /// <remarks></remarks>
        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            if (m_PWCtrl != null)
            {
                ((Control)m_PWCtrl).Focus();
            }
        }

        private int m_CurrentLanguageId = 0;

        #region Interfaces

        public string ID
        {
            get
            {
                return ((IQuaneVelDescriptor)this).Id;
            }
        }

        public override QuaneVelEnumUserinterfaceType UiTyp
        {
            get
            {
                if (m_PWCtrl is IQuaneVelControl2)
                {
                    return ((IQuaneVelControl2)m_PWCtrl).UiTyp;
                }
                else
                {
                    return base.UiTyp;
                }
            }
        }

        public override string UiTypInfo
        {
            get
            {
                if (m_PWCtrl is IQuaneVelControl2)
                {
                    return ((IQuaneVelControl2)m_PWCtrl).UiTypInfo;
                }
                else
                {
                    return base.UiTypInfo;
                }
            }
        }
        #endregion
        #region "Besonderheiten des CtrlHostWindow"
        private void QuaneVelControl_StandardSizeChanged(object sender, QuaneVelEventBaseArgs e)
        {
            if (Modal)
            {
                // Needed for every size change and each time the window is reopened.
                ClientSize = m_PWCtrl.StandardSize;

                if (Parent is System.Windows.Forms.Form)
                {
                    Parent.ClientSize = m_PWCtrl.StandardSize;
                }
            }
        }
        #endregion


    }
}

/*
 * Hosts a topology scan screen: a scan path and scan tree on the left, and an action area on the
 * right that shows one issue control at a time, with a sliding error log below it.
 * OnControlInitialise builds the scan engine, subscribes to its events and to the UI kernel's
 * window and message box events, then runs InitializeUI on the GUI thread to wire the child
 * controls and languages. Button clicks and engine events all funnel into ShowIssue or
 * ShowNodeIssue, which replace the single active issue control in panelActionArea. Engine events
 * can arrive on other threads, so each handler re-posts itself with BeginInvoke before touching
 * controls. OnControlUnload refuses to run while a scan is active, because the Close button is
 * disabled then, and otherwise restores the program parameter, saves state and unhooks events.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using Microsoft.Win32;

using IxmeLix5;

using PWID.Interfaces;
using PWBaseAddin.BaseControls;
using PWBaseAddin.TopologyScan.Classes;
using PWBaseAddin.TopologyScan.Classes.Issues;
using PWTopologyScan.Controls;
using PWTopologyScan.Controls.Issues;

namespace PWTopologyScan
{
    /// <summary>
    /// User control for the scan screen; it owns the scan engine it creates and the issue control
    /// currently shown, and disposes both.
    /// </summary>
    public class ctrlTopologyScan : ctrlPWBaseAddinControl
    {
        #region data

        #region delegates
        /// <summary>
        /// Signature used to re-post EnableCloseButtons onto the UI thread with its bool argument.
        /// </summary>
        private delegate void DelegateOnStateChange(bool newstate);
        /// <summary>
        /// Parameterless signature used with BeginInvoke for InitializeUI and StartAutomatedScan.
        /// </summary>
        private delegate void DelegateStartAction();
        #endregion

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.SplitContainer splitContainer;
        private PWTopologyScan.Controls.ctrlScanPath ctrlScanPath;
        private System.Windows.Forms.ToolTip ToolTip;
        private PWTopologyScan.Controls.ctrlScanTree ctrlScanTree;
        private System.Windows.Forms.Panel panelActionArea;
        private System.Windows.Forms.Panel panelBottom;
        private IxmeLix5.ButtonLibrary.ButtonBar buttonBar;
        private IxmeLix5.ButtonLibrary.CommandButton btClose;
        private IxmeLix5.ButtonLibrary.CommandButton btSettings;
        internal System.Windows.Forms.Label lblSep;
        private System.Windows.Forms.Panel panelBottomLeft;
        private System.Windows.Forms.Button btStart;
        private System.Windows.Forms.Button btPause;
        private System.Windows.Forms.Button btNextIssue;
        private Crownwood.DotNetMagic.Controls.SlidingTitleBar slidError;
        /// <summary>
        /// Created in the constructor rather than in InitializeComponent and placed in the sliding
        /// error panel, so Dispose disposes it explicitly.
        /// </summary>
        private ctrlErrorLog m_ErrorLogCtrl;

        /// <summary>
        /// Created in OnControlInitialise; most handlers and OnHandleCreated dereference it, so
        /// they depend on initialisation having run first.
        /// </summary>
        private clsScanEngine m_ScanEngine = null;
        private IQuaneVelSystemInformation m_QuaneVel = null;
        /// <summary>
        /// Set the first time the control becomes visible with system information available, so the
        /// stored splitter position is read only once.
        /// </summary>
        private bool m_SizeRestored = false;
        /// <summary>
        /// Mirrors the last value given to EnableScanButtons; while true, selecting a tree node
        /// does not replace the issue shown.
        /// </summary>
        private bool m_ScanActive = false;
        /// <summary>
        /// The one issue control hosted in panelActionArea; ShowIssue closes it before installing a
        /// new one, and unload closes it as well.
        /// </summary>
        private ctrlIssueBase m_ActiveIssueCtrl = null;
        /// <summary>
        /// True only while ShowIssue closes the old issue control, so a synchronous OnIssueUIClosed
        /// from that close does not open the node's issues again.
        /// </summary>
        private bool m_ShowBlocked = false;
        /// <summary>
        /// Records that the parameter flag was changed from 1 to 0 on initialise, so unload knows
        /// to write 1 back.
        /// </summary>
        private bool m_ShowDialogOnDeviceErrorActive = false;
        private clsControlLanguageHelper m_Language = null;
        #endregion

        #region ctrlTopologyScan
        public ctrlTopologyScan()
        {
            // Designer controls must exist before the handlers and panel contents below can be
            // set.
            InitializeComponent();

            SetQuaneVelDescriptor("{C7FD9D27-485C-45B6-9F3D-FB479A0EE6FE}", "");

            Caption = "Advanced Scan";

            // Gives the separator label a fixed width of zero so the button bar lays out Close and
            // Settings without a gap.
            this.buttonBar.UseMaxLeftOffset = true;
            this.buttonBar.SetMinWidth(this.lblSep, 0);
            this.buttonBar.SetMaxWidth(this.lblSep, 0);

            // Node selection in the tree drives which issues appear in the action area.
            ctrlScanTree.OnNodeSelected += new DelegateOnNodeSelected(ctrlScanTree_OnNodeSelected);

            this.m_ErrorLogCtrl = new ctrlErrorLog();
            m_ErrorLogCtrl.Dock = DockStyle.Fill;
            slidError.Panel.Controls.Add(m_ErrorLogCtrl);
        }
        
        /// <summary>
        /// Unhooks the engine events before disposing the engine so it keeps no references to this
        /// control; fields are nulled even when disposing is false.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (m_ErrorLogCtrl != null)
                {
                    m_ErrorLogCtrl.Dispose();
                }

                if (this.components != null)
                {
                    this.components.Dispose();
                }

                if (this.m_ScanEngine != null)
                {
                    m_ScanEngine.OnStartIssue -= new DelegateOnDoIssue(ScanEngine_OnStartIssue);
                    m_ScanEngine.OnScanFinished -= new DelegateOnScanFinished(ScanEngine_OnScanFinished);
                    m_ScanEngine.OnScanStarted -= new DelegateOnScanStarted(ScanEngine_OnScanStarted);
                    m_ScanEngine.OnNodeStateChangedToNotScanned -= new DelegateOnNodeAction(ScanEngine_OnNodeStateChangedToNotScanned);
                    m_ScanEngine.Dispose();
                }
                if (this.m_Language != null)
                {
                    this.m_Language.Dispose();
                }
                
            }

            this.m_Language = null;
            this.m_QuaneVel = null;
            this.m_ScanEngine = null;
            this.m_ErrorLogCtrl = null;
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ctrlTopologyScan));
            this.ToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.btNextIssue = new System.Windows.Forms.Button();
            this.btStart = new System.Windows.Forms.Button();
            this.btPause = new System.Windows.Forms.Button();
            this.splitContainer = new System.Windows.Forms.SplitContainer();
            this.ctrlScanTree = new PWTopologyScan.Controls.ctrlScanTree();
            this.ctrlScanPath = new PWTopologyScan.Controls.ctrlScanPath();
            this.panelBottom = new System.Windows.Forms.Panel();
            this.buttonBar = new IxmeLix5.ButtonLibrary.ButtonBar();
            this.btClose = new IxmeLix5.ButtonLibrary.CommandButton();
            this.btSettings = new IxmeLix5.ButtonLibrary.CommandButton();
            this.lblSep = new System.Windows.Forms.Label();
            this.panelBottomLeft = new System.Windows.Forms.Panel();
            this.panelActionArea = new System.Windows.Forms.Panel();
            this.slidError = new Crownwood.DotNetMagic.Controls.SlidingTitleBar();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).BeginInit();
            this.splitContainer.Panel1.SuspendLayout();
            this.splitContainer.Panel2.SuspendLayout();
            this.splitContainer.SuspendLayout();
            this.panelBottom.SuspendLayout();
            this.buttonBar.SuspendLayout();
            this.panelBottomLeft.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.slidError)).BeginInit();
            this.SuspendLayout();
            // 
            // btNextIssue
            // 
            this.btNextIssue.Enabled = false;
            this.btNextIssue.Image = ((System.Drawing.Image)(resources.GetObject("btNextIssue.Image")));
            this.btNextIssue.Location = new System.Drawing.Point(32, 5);
            this.btNextIssue.Name = "btNextIssue";
            this.btNextIssue.Size = new System.Drawing.Size(40, 22);
            this.btNextIssue.TabIndex = 3;
            this.ToolTip.SetToolTip(this.btNextIssue, "Next Issue");
            this.btNextIssue.UseVisualStyleBackColor = true;
            this.btNextIssue.Click += new System.EventHandler(this.btNextIssue_Click);
            // 
            // btStart
            // 
            this.btStart.Image = ((System.Drawing.Image)(resources.GetObject("btStart.Image")));
            this.btStart.Location = new System.Drawing.Point(4, 5);
            this.btStart.Name = "btStart";
            this.btStart.Size = new System.Drawing.Size(22, 22);
            this.btStart.TabIndex = 4;
            this.ToolTip.SetToolTip(this.btStart, "Start Scan");
            this.btStart.UseVisualStyleBackColor = true;
            this.btStart.Click += new System.EventHandler(this.btStart_Click);
            // 
            // btPause
            // 
            this.btPause.Image = ((System.Drawing.Image)(resources.GetObject("btPause.Image")));
            this.btPause.Location = new System.Drawing.Point(4, 5);
            this.btPause.Name = "btPause";
            this.btPause.Size = new System.Drawing.Size(22, 22);
            this.btPause.TabIndex = 2;
            this.ToolTip.SetToolTip(this.btPause, "Pause scan");
            this.btPause.UseVisualStyleBackColor = true;
            this.btPause.Visible = false;
            this.btPause.Click += new System.EventHandler(this.btPause_Click);
            // 
            // splitContainer
            // 
            this.splitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer.Location = new System.Drawing.Point(0, 0);
            this.splitContainer.Name = "splitContainer";
            // 
            // splitContainer.Panel1
            // 
            this.splitContainer.Panel1.AutoScroll = true;
            this.splitContainer.Panel1.AutoScrollMinSize = new System.Drawing.Size(200, 300);
            this.splitContainer.Panel1.Controls.Add(this.ctrlScanTree);
            this.splitContainer.Panel1.Controls.Add(this.ctrlScanPath);
            this.splitContainer.Panel1.Controls.Add(this.panelBottom);
            // 
            // splitContainer.Panel2
            // 
            this.splitContainer.Panel2.Controls.Add(this.panelActionArea);
            this.splitContainer.Panel2.Controls.Add(this.slidError);
            this.splitContainer.Size = new System.Drawing.Size(589, 491);
            this.splitContainer.SplitterDistance = 287;
            this.splitContainer.TabIndex = 0;
            // 
            // ctrlScanTree
            // 
            this.ctrlScanTree.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ctrlScanTree.Location = new System.Drawing.Point(0, 46);
            this.ctrlScanTree.Name = "ctrlScanTree";
            this.ctrlScanTree.Padding = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.ctrlScanTree.Size = new System.Drawing.Size(287, 412);
            this.ctrlScanTree.TabIndex = 2;
            // 
            // ctrlScanPath
            // 
            this.ctrlScanPath.Dock = System.Windows.Forms.DockStyle.Top;
            this.ctrlScanPath.Location = new System.Drawing.Point(0, 0);
            this.ctrlScanPath.Name = "ctrlScanPath";
            this.ctrlScanPath.Padding = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.ctrlScanPath.Size = new System.Drawing.Size(287, 46);
            this.ctrlScanPath.TabIndex = 0;
            // 
            // panelBottom
            // 
            this.panelBottom.Controls.Add(this.buttonBar);
            this.panelBottom.Controls.Add(this.panelBottomLeft);
            this.panelBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelBottom.Location = new System.Drawing.Point(0, 458);
            this.panelBottom.Name = "panelBottom";
            this.panelBottom.Size = new System.Drawing.Size(287, 33);
            this.panelBottom.TabIndex = 3;
            // 
            // buttonBar
            // 
            this.buttonBar.Controls.Add(this.btClose);
            this.buttonBar.Controls.Add(this.btSettings);
            this.buttonBar.Controls.Add(this.lblSep);
            this.buttonBar.Dock = System.Windows.Forms.DockStyle.Fill;
            this.buttonBar.Location = new System.Drawing.Point(80, 0);
            this.buttonBar.Name = "buttonBar";
            this.buttonBar.Size = new System.Drawing.Size(207, 33);
            this.buttonBar.TabIndex = 2;
            this.buttonBar.Text = "buttonBar";
            this.buttonBar.UseMaxLeftOffset = false;
            // 
            // btClose
            // 
            this.btClose.Location = new System.Drawing.Point(0, 5);
            this.btClose.Name = "btClose";
            this.btClose.Size = new System.Drawing.Size(77, 22);
            this.btClose.TabIndex = 2;
            this.btClose.Text = "&Close";
            this.btClose.UseVisualStyleBackColor = true;
            this.btClose.Click += new System.EventHandler(this.btClose_Click);
            // 
            // btSettings
            // 
            this.btSettings.Location = new System.Drawing.Point(117, 5);
            this.btSettings.Name = "btSettings";
            this.btSettings.Size = new System.Drawing.Size(87, 22);
            this.btSettings.TabIndex = 4;
            this.btSettings.Text = "&Settings";
            this.btSettings.UseVisualStyleBackColor = true;
            this.btSettings.Click += new System.EventHandler(this.btSettings_Click);
            // 
            // lblSep
            // 
            this.lblSep.Location = new System.Drawing.Point(73, 9);
            this.lblSep.Name = "lblSep";
            this.lblSep.Size = new System.Drawing.Size(38, 18);
            this.lblSep.TabIndex = 3;
            this.lblSep.Tag = "NOLANG";
            // 
            // panelBottomLeft
            // 
            this.panelBottomLeft.Controls.Add(this.btNextIssue);
            this.panelBottomLeft.Controls.Add(this.btStart);
            this.panelBottomLeft.Controls.Add(this.btPause);
            this.panelBottomLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.panelBottomLeft.Location = new System.Drawing.Point(0, 0);
            this.panelBottomLeft.Name = "panelBottomLeft";
            this.panelBottomLeft.Size = new System.Drawing.Size(80, 33);
            this.panelBottomLeft.TabIndex = 3;
            // 
            // panelActionArea
            // 
            this.panelActionArea.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panelActionArea.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelActionArea.Location = new System.Drawing.Point(0, 0);
            this.panelActionArea.Name = "panelActionArea";
            this.panelActionArea.Size = new System.Drawing.Size(298, 463);
            this.panelActionArea.TabIndex = 0;
            // 
            // slidError
            // 
            this.slidError.Arrows = true;
            this.slidError.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.slidError.Edge = Crownwood.DotNetMagic.Controls.TitleEdge.Left;
            this.slidError.GradientDirection = Crownwood.DotNetMagic.Controls.GradientDirection.BottomUp;
            this.slidError.Location = new System.Drawing.Point(0, 463);
            this.slidError.MouseOverColor = System.Drawing.Color.Empty;
            this.slidError.Name = "slidError";
            this.slidError.Panel.BackColor = System.Drawing.SystemColors.ControlLight;
            this.slidError.Panel.Location = new System.Drawing.Point(0, 0);
            this.slidError.Panel.Name = "";
            this.slidError.Panel.Size = new System.Drawing.Size(296, 100);
            this.slidError.Panel.TabIndex = 1;
            this.slidError.Size = new System.Drawing.Size(298, 28);
            this.slidError.SlideOnHover = false;
            this.slidError.TabIndex = 3;
            this.slidError.Text = "Error Log";
            this.slidError.TitleFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            // 
            // ctrlTopologyScan
            // 
            this.Controls.Add(this.splitContainer);
            ((System.Windows.Forms.Control)this).Name = "ctrlTopologyScan";
            this.Size = new System.Drawing.Size(589, 491);
            this.splitContainer.Panel1.ResumeLayout(false);
            this.splitContainer.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).EndInit();
            this.splitContainer.ResumeLayout(false);
            this.panelBottom.ResumeLayout(false);
            this.buttonBar.ResumeLayout(false);
            this.panelBottomLeft.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.slidError)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
        
        #endregion
        
        #region BaseControl
        /// <summary>
        /// Returns false without doing anything when the source object is not a clsPWAddin.
        /// Otherwise it hooks kernel events, reads the ShowDialogOnDeviceError parameter, creates
        /// the scan engine and subscribes to it, then starts InitializeUI.
        /// </summary>
        protected override bool OnControlInitialise()
        {
            bool rc = false;
            clsPWAddin typ = this.SourceObject as clsPWAddin;

            if (typ != null)
            {

                // The same UI kernel object is used twice, once cast to the parameter interface,
                // which may give null, and once as the UI kernel itself.
                IQuaneVelProgramParameter uiparam = typ.UIKernel as IQuaneVelProgramParameter;
                IQuaneVelUIKernel uiKernel = typ.UIKernel;
                m_ErrorLogCtrl.InitilizeLanguageSupport(typ.MainLanguage);

                if (uiKernel != null)
                {
                    // Modal and non-modal window requests share one handler, which diverts device
                    // windows to OnUIRequest.
                    uiKernel.ShowWindowValidEvent += new EventHandler<PWID.EventArgs.QuaneVelEventShowWindowValidArgs>(UI_ShowWindowValidEvent);
                    uiKernel.ShowModalWindowValidEvent += new EventHandler<PWID.EventArgs.QuaneVelEventShowWindowValidArgs>(UI_ShowWindowValidEvent);
                    uiKernel.ShowMessageBoxValidEvent += new EventHandler<PWID.EventArgs.QuaneVelEventShowMessageBoxValidArgs>(UI_ShowMessageBoxValidEvent);
                    m_QuaneVel = uiKernel.SystemInformation;
                }

                if (uiparam != null)
                {
                    string par = uiparam.Parameter;
                    clsXml xml = new clsXml();
                    XmlElement el = null;
                    xml.XmlStream = par;
                    // If the attribute reads 1 (after trimming), it is set to 0 and written back
                    // asynchronously under a fresh GUID, and the change is remembered for unload.
                    // Any other value or a missing element leaves the parameter untouched.
                    el = xml.GetFirstElement("x:QuaneVel/x:Parameters/x:ShowDialogOnDeviceError", null);
                    if (el != null && el.HasAttribute("showDialogOnDeviceError") && el.Attributes["showDialogOnDeviceError"].Value.Trim() == "1")
                    {
                        this.m_ShowDialogOnDeviceErrorActive = true;
                        el.Attributes["showDialogOnDeviceError"].Value = "0";
                        uiparam.BeginSetParameter(clsGuid.GetGuid(), xml.DocumentElement.OuterXml, null, null);
                    }
                }

                // Subscriptions must follow creation here; Dispose removes the same four handlers.
                this.m_ScanEngine = typ.CreateScanEngine(this.UiTypInfo);
                
                this.m_ScanEngine.OnStartIssue += new DelegateOnDoIssue(this.ScanEngine_OnStartIssue);
                this.m_ScanEngine.OnScanFinished += new DelegateOnScanFinished(this.ScanEngine_OnScanFinished);
                this.m_ScanEngine.OnScanStarted += new DelegateOnScanStarted(this.ScanEngine_OnScanStarted);
                this.m_ScanEngine.OnNodeStateChangedToNotScanned += new DelegateOnNodeAction(this.ScanEngine_OnNodeStateChangedToNotScanned);


                // InitializeUI creates and updates controls, so it is posted to the GUI thread
                // when this call comes from another thread; it then runs after this method has
                // already returned true.
                if (uiKernel.GUIThreadInvoker.InvokeRequired)
                {
                    uiKernel.GUIThreadInvoker.BeginInvoke(new DelegateStartAction(this.InitializeUI));
                }
                else
                {
                    this.InitializeUI();
                }

                rc = true;
            }

            return rc;
        }

        /// <summary>
        /// Hands the engine, system information and language to both child controls, creates the
        /// language helper and applies texts. Without issue handling the bottom button panel is
        /// hidden, since the scan then runs unattended.
        /// </summary>
        private void InitializeUI()
        {
            clsPWAddin typ = this.SourceObject as clsPWAddin;

            ctrlScanPath.SetScanEngine(m_ScanEngine, m_QuaneVel, typ.MainLanguage);
            ctrlScanTree.SetScanEngine(m_ScanEngine, m_QuaneVel, typ.MainLanguage);

            // OnLanguage does nothing until this helper exists, so it must be created before the
            // call below.
            m_Language = new clsControlLanguageHelper(typ.MainLanguage, this, ToolTip);

            OnLanguage();

            if (!m_ScanEngine.IssueHandling)
            {
                panelBottom.Visible = false;

            }

        }

        /// <summary>
        /// Proceeds only when the Close button is enabled, which EnableScanButtons clears during a
        /// scan; otherwise returns false and keeps everything as is. The order is: close the active
        /// issue, kill the save copy, save the device assignment list, unhook kernel events,
        /// restore the parameter flag, save the splitter position, then unload the child controls.
        /// </summary>
        protected override bool OnControlUnload()
        {
            bool rc = false;
            if (this.btClose.Enabled)
            {
                clsPWAddin typ = this.SourceObject as clsPWAddin;
                if (m_ActiveIssueCtrl != null)
                {
                    panelActionArea.Controls.Remove(m_ActiveIssueCtrl);
                    m_ActiveIssueCtrl.CloseIssue();
                    m_ActiveIssueCtrl = null;
                }


                if (typ != null)
                {
                    IQuaneVelUIKernel uiKernel = typ.UIKernel;

                    IQuaneVelAction act = (typ.UIKernel.QuaneVelKernel as IQuaneVelAction);
                    if (act != null)
                    {
                        act.BeginKillSaveCopy(clsGuid.GetGuid(), "", null, null);
                    }

                    typ.DeviceAssignmentList.SaveList();

                    if (uiKernel != null)
                    {
                        uiKernel.ShowWindowValidEvent -= new EventHandler<PWID.EventArgs.QuaneVelEventShowWindowValidArgs>(UI_ShowWindowValidEvent);
                        uiKernel.ShowModalWindowValidEvent -= new EventHandler<PWID.EventArgs.QuaneVelEventShowWindowValidArgs>(UI_ShowWindowValidEvent);
                        uiKernel.ShowMessageBoxValidEvent -= new EventHandler<PWID.EventArgs.QuaneVelEventShowMessageBoxValidArgs>(UI_ShowMessageBoxValidEvent);
                    }

                    // Writes 1 back only if the flag still reads 0, undoing the change made in
                    // OnControlInitialise.
                    if (m_ShowDialogOnDeviceErrorActive)
                    {
                        IQuaneVelProgramParameter uiparam = typ.UIKernel as IQuaneVelProgramParameter;
                        if (uiparam != null)
                        {
                            clsXml xml = new clsXml();
                            XmlElement el = null;
                            string par = uiparam.Parameter;
                            xml.XmlStream = par;
                            el = xml.GetFirstElement("x:QuaneVel/x:Parameters/x:ShowDialogOnDeviceError", null);
                            if (el != null && el.HasAttribute("showDialogOnDeviceError") && el.Attributes["showDialogOnDeviceError"].Value.Trim() == "0")
                            {
                                el.Attributes["showDialogOnDeviceError"].Value = "1";
                                uiparam.BeginSetParameter(clsGuid.GetGuid(), xml.DocumentElement.OuterXml, null, null);
                            }
                        }
                    }
                }

                if (m_QuaneVel != null)
                {
                    // Saved as a decimal string; OnVisibleChanged reads the same key and value
                    // name to restore it.
                    clsRegistry.SetRegValue(global::Microsoft.Win32.Registry.CurrentUser, m_QuaneVel.CurrentUserRegistryPath + @"\Settings", "{626AE439-775D-46E1-AC37-260AED5E0561}", "SplitPosition", splitContainer.SplitterDistance.ToString());
                }

                ctrlScanPath.OnControlUnload();
                ctrlScanTree.OnControlUnload();

                rc = true;
            }


            return rc;
        }

        /// <summary>
        /// In unattended mode the scan is started by a posted call, since BeginInvoke needs the
        /// window handle that now exists, and the scan then begins after handle creation has
        /// finished.
        /// </summary>
        protected override void OnHandleCreated(System.EventArgs e)
        {
            base.OnHandleCreated(e);

            if (!m_ScanEngine.IssueHandling)
            {
                BeginInvoke(new DelegateStartAction(this.StartAutomatedScan));
            }
        }

        /// <summary>
        /// Refreshes this control's texts, the child controls and the error log, then the caption
        /// and error log title, falling back to the given English strings.
        /// </summary>
        protected override void OnLanguage()
        {
            if (m_Language != null)
            {
                m_Language.Update();
                ctrlScanPath.UpdateLanguage();
                ctrlScanTree.UpdateLanguage();
                m_ErrorLogCtrl.UpdateLanguage();
                Caption = m_Language.GetString(this.Name, "Advanced Scan");
                slidError.Text = m_Language.GetString(this.slidError.Name, "Error Log");
            }
        }

        /// <summary>
        /// Restores the saved splitter position on the first visible change after system
        /// information is available. The flag is set before reading, so a missing or bad value is
        /// not retried.
        /// </summary>
        protected override void OnVisibleChanged(System.EventArgs e)
        {
            base.OnVisibleChanged(e);
            if (!m_SizeRestored && m_QuaneVel != null)
            {

                string strValue = "";
                m_SizeRestored = true;
                strValue = (string)clsRegistry.GetRegValue(global::Microsoft.Win32.Registry.CurrentUser, m_QuaneVel.CurrentUserRegistryPath + @"\Settings", "{626AE439-775D-46E1-AC37-260AED5E0561}", "SplitPosition", "");
                // An empty string means nothing was stored, for example before the first unload
                // that saved a position.
                if (strValue != "")
                {
                     int intWidht = 0;
                    try
                    {
                        // A non-numeric value throws and is turned into 0, which the check below
                        // ignores; for example "250" gives 250 and "abc" gives 0.
                        intWidht = Convert.ToInt32(strValue, 10);
                    }
                    catch
                    {
                        (intWidht) = 0;
                    }
                    if (intWidht > 0)
                    {
                        // Setting SplitterDistance can throw when the value does not fit the
                        // current size; any exception from either line is swallowed and the
                        // designer layout stays.
                        try
                        {
                            splitContainer.SplitterDistance = intWidht;
                            buttonBar.Width = buttonBar.Width + 1;
                        }
                        catch
                        {
                        }

                    }
                }
            }
        }
        #endregion

        #region Actions
        /// <summary>
        /// Used in unattended mode: shows the scan-active issue and starts from the selected node.
        /// A result of zero or less unloads the parent at once, as no ScanFinished handler will do
        /// it.
        /// </summary>
        private void StartAutomatedScan()
        {
            ShowIssue(new clsIssueScanActive(m_ScanEngine));
            if (m_ScanEngine.StartScan(ctrlScanTree.SelectedNode, false, null) <= 0)
            {

                if (ControlParent != null)
                {
                    ControlParent.BeginUnload(clsGuid.GetGuid(), null, null);
                }
            }
        }

        /// <summary>
        /// Searches for the next node whose ScanState is Error, starting after the given node and
        /// wrapping around to the start. With 10 nodes and the given node at position 3, it checks
        /// 4 to 9, then 0 to 3. With a null or unknown node, pos stays 0, so it checks 0 to 9 and
        /// then node 0 again. A found node is selected in the tree and true is returned; otherwise
        /// Next Issue is disabled and false is returned.
        /// </summary>
        private bool ShowNextIssue(clsTopologyNode node)
        {
            bool rc = false;
            int pos = 0;
            int timeout = 0;
            bool issuefound = false;

            if (node != null)
            {
                pos = m_ScanEngine.GetNodePosition(node);
                if (pos < 0)
                {
                    pos = 0;
                    timeout = 0;
                }
                else
                {
                    // Here timeout is the list index where the forward search starts, not a time.
                    timeout = pos + 1;
                }
            }


            while (timeout < m_ScanEngine.NodeListCount)
            {
                node = m_ScanEngine.GetNode(timeout);
                if (node.ScanState == enumTopologyNodeScanState.Error)
                {
                    issuefound = true;
                    break;
                }
                timeout++;
            }


            if (!issuefound)
            {
                timeout = 0;

                // The inclusive bound also revisits the starting node, so if it is the only Error
                // node it is selected again.
                while (timeout <= pos)
                {
                    node = m_ScanEngine.GetNode(timeout);
                    if (node.ScanState == enumTopologyNodeScanState.Error)
                    {
                        issuefound = true;
                        break;
                    }
                    timeout++;
                }
            }

            if (issuefound)
            {
                // Selecting the node raises the tree's OnNodeSelected, which shows its issues when
                // no scan is active.
                ctrlScanTree.SetSelectedNode(node);
                rc = true;

            }
            else
            {
                btNextIssue.Enabled = false;
            }
            return rc;
        }

        /// <summary>
        /// Picks what to show for a node: a no-issue page for zero issues, the issue itself for
        /// one, and a list issue for two or more. The error log slider is shown and filled only
        /// when the node has log entries.
        /// </summary>
        private void ShowNodeIssue(clsTopologyNode node)
        {
            if (node.IssueList.Count == 0)
            {
                    ShowIssue(new clsIssueNoIssue(node));
            }
            else
            {
                if (node.IssueList.Count == 1)
                {
                    ShowIssue(node.IssueList[0]);
                }
                else
                {
                    ShowIssue(new clsIssueList(node));
                }
            }

            slidError.Visible = (node.ErrorLogList.Count > 0);
            if (node.ErrorLogList.Count > 0)
            {
                m_ErrorLogCtrl.FillLogList(node.ErrorLogList);
            }

        }

        /// <summary>
        /// Builds the control matching the issue type; an unlisted type gives no control, yet the
        /// current one is still closed, leaving the action area empty. If the new control's
        /// ShowIssue returns false, it is unhooked, removed and disposed, and no issue stays
        /// active.
        /// </summary>
        private void ShowIssue(clsIssueBase issue)
        {
            ctrlIssueBase newissuectrl = null;

            switch (issue.IssueType)
            {
                case enumIssueType.MasterConfiguration:
                    newissuectrl = new ctrlIssueMasterConfiguration(issue, this.SourceObject as clsPWAddin);
                    break;
                case enumIssueType.SetAddress:
                    newissuectrl = new ctrlIssueSetAddress(this, issue, this.SourceObject as clsPWAddin);
                    break;
                case enumIssueType.List:
                    newissuectrl = new ctrlIssueList(issue, this.SourceObject as clsPWAddin);
                    break;
                case enumIssueType.NoIssue:
                    newissuectrl = new ctrlIssueNoIssue(issue, this.SourceObject as clsPWAddin);
                    break;
                case enumIssueType.ScanActive:
                    newissuectrl = new ctrlIssueScanActive(issue, this.SourceObject as clsPWAddin);
                    // The scan-active page hides the error log, which belongs to a single node's
                    // result.
                    slidError.Visible = false;
                    break;
                case enumIssueType.DTMConfiguration:
                    newissuectrl = new ctrlIssueDTMConfiguration(issue, this.SourceObject as clsPWAddin);
                    break;
                case enumIssueType.DeviceMatch:
                case enumIssueType.NoDevice:
                    newissuectrl = new ctrlIssueDeviceMatch(issue, this.SourceObject as clsPWAddin);
                    break;
                case enumIssueType.ShowDTMUi:
                    newissuectrl = new ctrlIssueShowDTMUi(issue, this.SourceObject as clsPWAddin);
                    break;
                case enumIssueType.ScanNotSupported:
                    newissuectrl = new ctrlIssueScanNotSupported(issue, this.SourceObject as clsPWAddin);
                    break;
                case enumIssueType.MessageBox:
                    newissuectrl = new ctrlIssueMessageBox(issue, this.SourceObject as clsPWAddin);
                    break;
                default:
                    break;
            }

            if (m_ActiveIssueCtrl != null)
            {
                // The flag covers only the close, so a close callback does not nest a
                // ShowNodeIssue inside this ShowIssue.
                m_ShowBlocked = true;
                panelActionArea.Controls.Remove(m_ActiveIssueCtrl);
                m_ActiveIssueCtrl.CloseIssue();
                m_ActiveIssueCtrl = null;
                m_ShowBlocked = false;
            }

            if (newissuectrl != null)
            {
                m_ActiveIssueCtrl = newissuectrl;
                // Engine, system information and language are supplied before the control is
                // shown, so its ShowIssue can use them.
                m_ActiveIssueCtrl.SetScanEngine(m_ScanEngine, m_QuaneVel, (this.SourceObject as clsPWAddin).MainLanguage);
                m_ActiveIssueCtrl.UpdateLanguage();
                // The closed handler shows the node's issues again, and OnShowIssue lets the issue
                // control ask for another issue to replace it.
                m_ActiveIssueCtrl.OnIssueUIClosed += new DelegateOnIssueUIClosed(ActiveIssueCtrl_OnIssueUIClosed);
                m_ActiveIssueCtrl.OnShowIssue += new DelegateOnDoIssue(ActiveIssueCtrl_OnShowIssue);
                newissuectrl.Dock = DockStyle.Fill;
                newissuectrl.Visible = true;
                panelActionArea.Controls.Add(newissuectrl);

                if (!newissuectrl.ShowIssue())
                {
                    m_ActiveIssueCtrl.OnIssueUIClosed -= new DelegateOnIssueUIClosed(ActiveIssueCtrl_OnIssueUIClosed);
                    m_ActiveIssueCtrl.OnShowIssue -= new DelegateOnDoIssue(ActiveIssueCtrl_OnShowIssue);
                    m_ActiveIssueCtrl = null;
                    panelActionArea.Controls.Remove(newissuectrl);
                    newissuectrl.Dispose();
                }
            }

        }

        /// <summary>
        /// Toggles Start and Pause, which share one position, and records the state. After a scan,
        /// Next Issue is enabled if any node has at least one issue; Close and Settings are enabled
        /// only when no scan is active.
        /// </summary>
        private void EnableScanButtons(bool scanactive)
        {
            m_ScanActive = scanactive;
            btStart.Visible = !scanactive;
            btPause.Visible = scanactive;
            if (scanactive)
            {
                btNextIssue.Enabled = false;
            }
            else
            {
                bool enable = false;
                foreach (clsTopologyNode node in m_ScanEngine.NodeList)
                {
                    if (node.IssueList.Count > 0)
                    {
                        enable = true;
                        break;
                    }
                }
                btNextIssue.Enabled = enable;
            }
            EnableCloseButtons(!scanactive);
        }
        /// <summary>
        /// Public and thread aware: from another thread it re-posts itself with BeginInvoke and
        /// returns, so the buttons change later on the UI thread.
        /// </summary>
        public void EnableCloseButtons(bool enabled)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new DelegateOnStateChange(EnableCloseButtons), enabled);
                
                return;
            }
            btSettings.Enabled = enabled;
            btClose.Enabled = enabled;
        }
        #endregion

        #region Event handling

        /// <summary>
        /// Buttons are switched and the scan-active page is shown before starting, so the UI is in
        /// scan mode as soon as the engine begins. A result of zero or less switches back and jumps
        /// to the first Error node.
        /// </summary>
        private void btStart_Click(object sender, EventArgs e)
        {
            EnableScanButtons(true);
            ShowIssue(new clsIssueScanActive(m_ScanEngine));

            if (m_ScanEngine.StartScan(ctrlScanTree.SelectedNode, false, null) <= 0)
            {
                EnableScanButtons(false);
                ShowNextIssue(null);
            }


        }

        /// <summary>
        /// Only asks the engine to stop; the button states are left as they are here.
        /// </summary>
        private void btPause_Click(object sender, EventArgs e)
        {
            m_ScanEngine.StopScan();
        }

        private void btClose_Click(object sender, EventArgs e)
        {
            if (ControlParent != null)
            {
                ControlParent.BeginUnload(clsGuid.GetGuid(), null, null);
            }
        }


        /// <summary>
        /// Searches from the currently selected node, so repeated clicks walk through the Error
        /// nodes in list order.
        /// </summary>
        private void btNextIssue_Click(object sender, EventArgs e)
        {
            ShowNextIssue(ctrlScanTree.SelectedNode);
        }

        /// <summary>
        /// Remembers the master configuration, shows the settings window through the kernel, and if
        /// the value changed, copies the new value to every node of the engine.
        /// </summary>
        private void btSettings_Click(object sender, EventArgs e)
        {
            PWBaseAddin.TopologyScan.Interfaces.enumMasterConfiguration currentmasterconfig = PWBaseAddin.TopologyScan.Interfaces.enumMasterConfiguration.Master;
            clsPWAddin typ = this.SourceObject as clsPWAddin;
            if (typ != null)
            {
                currentmasterconfig = typ.MasterConfiguration;
            }
            AsyncActionHelper.ShowModalWindow(this.SourceObject.UIKernel, this.SourceObject, PWID.Enumerations.QuaneVelEnumUserinterfaceType.AddInSetting, "", null);
            if (typ != null && currentmasterconfig != typ.MasterConfiguration)
            {
                currentmasterconfig = typ.MasterConfiguration;
                foreach (clsTopologyNode node in m_ScanEngine.NodeList)
                {
                    node.MasterConfiguration = currentmasterconfig;
                }
            }
        }
        #endregion

        #region Events

        public event DelegateOnUIRequest OnUIRequest;

        private void UI_ShowWindowValidEvent(object sender, PWID.EventArgs.QuaneVelEventShowWindowValidArgs e)
        {
            // Device windows are cancelled in the kernel and forwarded through OnUIRequest
            // instead; without a subscriber they are only cancelled. Other object types pass
            // through unchanged.
            if (e.Source.ObjectTyp == PWID.Enumerations.QuaneVelEnumObjectTyp.Device)
            {
                e.Cancel = true;
                if (OnUIRequest != null)
                {
                    OnUIRequest(this, e.Source, e.UiTyp, e.TypInfo);
                }
            }
        }

        private void UI_ShowMessageBoxValidEvent(object sender, PWID.EventArgs.QuaneVelEventShowMessageBoxValidArgs e)
        {
            if (m_ScanEngine != null)
            {
                // Message boxes are handed to the engine rather than shown here.
                m_ScanEngine.AddMessageBox(e);
            }
        }

        /// <summary>
        /// Unhooks and disposes the closed issue control, removing it from the panel if it is still
        /// there. Unless ShowIssue is closing it, the node's issues are shown again so the action
        /// area is not left empty.
        /// </summary>
        private void ActiveIssueCtrl_OnIssueUIClosed(object source)
        {
            ctrlIssueBase issuectrl = source as ctrlIssueBase;
            if (issuectrl != null)
            {
                clsTopologyNode node = issuectrl.Issue.Node;
                issuectrl.OnIssueUIClosed -= new DelegateOnIssueUIClosed(ActiveIssueCtrl_OnIssueUIClosed);
                issuectrl.OnShowIssue -= new DelegateOnDoIssue(ActiveIssueCtrl_OnShowIssue);
                if (panelActionArea.Controls.Contains(issuectrl))
                {
                    panelActionArea.Controls.Remove(issuectrl);
                }
                issuectrl.Dispose();
                if (!m_ShowBlocked && node != null)
                {
                    ShowNodeIssue(node);
                }
            }
        }

        private void ActiveIssueCtrl_OnShowIssue(object source, clsIssueBase issue)
        {
            ShowIssue(issue);
        }

        /// <summary>
        /// When a node drops back to not scanned, its issues are redrawn only if it is the selected
        /// node.
        /// </summary>
        private void ScanEngine_OnNodeStateChangedToNotScanned(object source, clsTopologyNode node)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new DelegateOnNodeAction(ScanEngine_OnNodeStateChangedToNotScanned), source, node);
                return;
            }

            if (ctrlScanTree.SelectedNode == node)
            {
                ShowNodeIssue(node);
            }


        }

        /// <summary>
        /// A null issue means the engine has no specific issue, so the selected node's issues are
        /// shown instead.
        /// </summary>
        private void ScanEngine_OnStartIssue(object source, clsIssueBase issue)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new DelegateOnDoIssue(ScanEngine_OnStartIssue), source, issue);
                return;
            }

            if (issue != null)
            {
                ShowIssue(issue);
            }
            else
            {
                ShowNodeIssue(ctrlScanTree.SelectedNode);
            }
        }

        /// <summary>
        /// Checks for disposal because the posted call can run after the control has started to
        /// dispose.
        /// </summary>
        private void ScanEngine_OnScanStarted(object source)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new DelegateOnScanStarted(ScanEngine_OnScanStarted), source);
                return;
            }

            if (!this.IsDisposed && !this.Disposing)
            {
                bool scanissue = false;

                EnableScanButtons(true);

                // Keeps a scan-active page already shown, for example by btStart_Click, instead of
                // replacing it with a new one.
                scanissue = (m_ActiveIssueCtrl != null);

                if (scanissue)
                {
                    scanissue = (m_ActiveIssueCtrl.Issue.IssueType == enumIssueType.ScanActive);
                }


                if (!scanissue)
                {
                    ShowIssue(new clsIssueScanActive(m_ScanEngine));
                }
            }

        }
        /// <summary>
        /// Restores the buttons; in unattended mode it unloads the parent, otherwise it moves to
        /// the first Error node or, if there is none, selects node 0.
        /// </summary>
        private void ScanEngine_OnScanFinished(object source)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new DelegateOnScanFinished(ScanEngine_OnScanFinished), source);
                return;
            }

            if (!this.IsDisposed && !this.Disposing)
            {
                EnableScanButtons(false);
                if (!m_ScanEngine.IssueHandling)
                {
                    if (ControlParent != null)
                    {
                        ControlParent.BeginUnload(clsGuid.GetGuid(), null, null);
                    }
                }
                else
                {
                    if (!ShowNextIssue(null))
                    {
                        ctrlScanTree.SetSelectedNode(m_ScanEngine.GetNode(0));
                    }
                }
            }

        }

        /// <summary>
        /// During a scan the action area keeps the scan-active page, so selection changes are
        /// ignored until EnableScanButtons(false).
        /// </summary>
        private void ctrlScanTree_OnNodeSelected(object source, clsTopologyNode node)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new DelegateOnNodeSelected(ctrlScanTree_OnNodeSelected), source, node);
                return;
            }

            if (!m_ScanActive)
            {
                ShowNodeIssue(node);
            }
        }

        #endregion
    }

}

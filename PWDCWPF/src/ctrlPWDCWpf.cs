using System;
using System.Drawing;
using System.ComponentModel;
using System.IO;

using PWBaseAddin.BaseControls;
using PWID.EventArgs;
using PWID.Enumerations;
using PWID.Interfaces;
using PWDCWPF.Classes;
using System.Windows.Forms.Integration;
using PWDCWPF.Classes.General;
using PWDCWPF.Controls;
using System.Diagnostics;
using IxmeLix5;
using System.Windows.Forms;

namespace PWDCWPF
{
	/// <summary>
	///  DC Addin
	/// </summary>
	public class ctrlPWDCWpf : ctrlPWBaseAddinControl, PWDCWPF.Interfaces.IDCUiWrapper
	{
    #region Member
    private ElementHost m_WpfHost = null;
    private ctrlMainUI m_MainUi = null;
    /// <summary>
    /// Created in OnLoad and shared with the main UI and the progress window; null before the
    /// control is loaded.
    /// </summary>
    private PWDCWPF.Classes.clsStateMachine m_StateMachine = null;
    /// <summary>
    /// Host values read at load; they are cleared in the host while the control runs and written
    /// back on unload.
    /// </summary>
    private bool m_RestoreProjectLayout = false;
    private bool m_AutoConnectOnLoad = false;
    private Process m_HelpProcess = null;
    private clsPWAddin m_Addin = null;
    #endregion

    #region Constructor, Destructor
    public ctrlPWDCWpf()
		{
			this.InitializeComponent();
		}
		#endregion

    #region helpers

    /// <summary>
    /// Ends a help viewer started by ShowHelp; failures to kill are ignored because the process may
    /// exit between the check and the call.
    /// </summary>
    private void CloseHelpWindow( )
    {
      if (this.m_HelpProcess != null)
      {
        if (!this.m_HelpProcess.HasExited)
        {
          try
          {
            this.m_HelpProcess.Kill();
          }
          catch (Exception exc)
          {

          }
        }

        this.m_HelpProcess = null;
      }
    }

    #endregion

    #region Overrides
    protected override void OnLoad(EventArgs e)
		{
      base.OnLoad(e);

      // Assumes the source object is this add-in; any other type leaves m_Addin null and the calls
      // below throw.
      this.m_Addin = this.SourceObject as clsPWAddin;

      // Layout- und AutoconnectFlag einlesen
      if (!this.m_Addin.ExclusiveAddin)
      {
        IxmeLix5.clsXml xml = new clsXml();
        String strRc = "";
        xml.XmlStream = this.m_Addin.UIKernel.ProgramParameter.Parameter;

        strRc = xml.GetInformation(@"x:QuaneVel/x:Parameters/x:RestoreProjectLayout/restoreProjectLayout", null, "");
        // Missing or non-numeric values count as 0, so the flag is off.
        this.m_RestoreProjectLayout = clsToolFunctions.ToInt(strRc, 0) != 0;

        strRc = xml.GetInformation(@"x:QuaneVel/x:Parameters/x:AutomaticConnectOnProjectLoad/automaticConnectOnProjectLoad", null, "");
        this.m_AutoConnectOnLoad = clsToolFunctions.ToInt(strRc, 0) != 0;

        // Layout- und AutoconnectFlag löschen
        if (this.m_RestoreProjectLayout || this.m_AutoConnectOnLoad)
        {
          string xmlparameter = "";

          xmlparameter = "";
          xmlparameter += @"<?xml version=""1.0""?>" + Environment.NewLine;
          xmlparameter += @"<QuaneVel xmlns=""x-schema:QuaneVelProgramParameterSchema.xml"">" + Environment.NewLine;
          xmlparameter += @"<Parameters>" + Environment.NewLine;
          xmlparameter += @"<RestoreProjectLayout restoreProjectLayout=""0""/>" + Environment.NewLine;
          xmlparameter += @"<AutomaticConnectOnProjectLoad automaticConnectOnProjectLoad=""0""/>" + Environment.NewLine;
          xmlparameter += @"</Parameters>" + Environment.NewLine;
          xmlparameter += @"</QuaneVel>" + Environment.NewLine;

          {
            IAsyncResult asyncres = this.m_Addin.UIKernel.ProgramParameter.BeginSetParameter(Guid.Empty.ToString(), xmlparameter, null, null);
            if (asyncres != null) this.m_Addin.UIKernel.ProgramParameter.EndSetParameter(asyncres);
          }
        }
      }

      // register event handler
      if (this.StandaloneMode)
      {
        // Only standalone mode reacts to a host unload, because then this control is the whole
        // program.
        this.m_Addin.UIKernel.PrepareUIKernelUnload += this.UIKernel_PrepareUIKernelUnload;
      }

      this.m_Addin.UIKernel.ProgressEvent += this.UIKernel_ProgressEvent;
      this.m_Addin.UIKernel.SetExternalProgressWindow += this.UIKernel_SetExternalProgressWindow;

      this.m_Addin.UIKernel.QuaneVelKernel.Action.BeforeScanDeviceCatalogueEvent += this.Action_BeforeScanDeviceCatalogueEvent;
      this.m_Addin.UIKernel.QuaneVelKernel.Action.ScanDeviceCatalogueEvent += this.Action_ScanDeviceCatalogueEvent;

      // Erstelle die Verbindungen zwischen dem internen Modell (Model), dem internen Controller (ControllerInst) und den Klassen die als Controller in UIs funktionieren ("Controller"-Paramter im Konstruktor).
      this.m_StateMachine = new PWDCWPF.Classes.clsStateMachine(this.m_Addin, this, this.StandaloneMode);

      // Erzeuge den WpfHost: Elementhost wird zur Managed-Unmanaged-Schnittstelle. Um ein WPFUI in Unmanaged-Code verwenden zu können, muss das WPFUI von einer Wrapperklasse verwendet werden, die das Forms-Usercontrol "ElementHost" beinhaltet.
      this.m_WpfHost = new ElementHost();
      this.m_WpfHost.Dock = DockStyle.Fill;
      this.Controls.Add(this.m_WpfHost);

      // Erzeuge die Steuerzentrale: ctrlMainUI verwaltet und steuert die verschiedenen WPF-UIs. Darüber hinaus beinhaltet der ctrlMainuI weitere nicht zustandsabhängige UI-Elemente.
      this.m_MainUi = new ctrlMainUI();
      this.m_MainUi.InitializeComponent();
      this.m_MainUi.InitializeDC(this.m_StateMachine);
      this.m_MainUi.IconizeUI += this.MainUi_IconizeUI;
      this.m_MainUi.CloseUI += this.MainUi_CloseUI;
      // The child is attached last, after the main UI is fully initialised and its events are
      // wired.
      this.m_WpfHost.Child = this.m_MainUi;
    }

    /// <summary>
    /// Removes every handler added in OnLoad so the host no longer calls into this unloaded
    /// control.
    /// </summary>
    protected override bool OnControlUnload()
    {
      bool rc = true;
      clsPWAddin addin = this.SourceObject as clsPWAddin;

      this.CloseHelpWindow();

      if (this.StandaloneMode)
      {
        addin.UIKernel.PrepareUIKernelUnload -= this.UIKernel_PrepareUIKernelUnload;

        // das Killen der Main UI Instanz in OnControlUnload führte zu einem unkontrollierten Unhandled Exception in DevExpress.
        // Sofern diese nicht aktiv ist, gibt es keine unbehandelten Exception im Standalone-Modus
        Process.GetCurrentProcess().Kill();
      }

      // Layout- und AutomaticConnectFlag 
      if (this.m_RestoreProjectLayout || this.m_AutoConnectOnLoad)
      {
        string xmlparameter = "";

        xmlparameter = "";
        xmlparameter += @"<?xml version=""1.0""?>" + Environment.NewLine;
        xmlparameter += @"<QuaneVel xmlns=""x-schema:QuaneVelProgramParameterSchema.xml"">" + Environment.NewLine;
        xmlparameter += @"<Parameters>" + Environment.NewLine;
        xmlparameter += @"<RestoreProjectLayout restoreProjectLayout=""" + (this.m_RestoreProjectLayout ? "1" : "0") + @"""/>" + Environment.NewLine;
        xmlparameter += @"<AutomaticConnectOnProjectLoad automaticConnectOnProjectLoad=""" + (this.m_AutoConnectOnLoad ? "1" : "0") + @"""/>" + Environment.NewLine;
        xmlparameter += @"</Parameters>" + Environment.NewLine;
        xmlparameter += @"</QuaneVel>" + Environment.NewLine;

        {
          IAsyncResult asyncres = addin.UIKernel.ProgramParameter.BeginSetParameter(Guid.Empty.ToString(), xmlparameter, null, null);
          if (asyncres != null) addin.UIKernel.ProgramParameter.EndSetParameter(asyncres);
        }
      }

      addin.UIKernel.ProgressEvent -= this.UIKernel_ProgressEvent;
      addin.UIKernel.SetExternalProgressWindow -= this.UIKernel_SetExternalProgressWindow;

      addin.UIKernel.QuaneVelKernel.Action.BeforeScanDeviceCatalogueEvent -= this.Action_BeforeScanDeviceCatalogueEvent;
      addin.UIKernel.QuaneVelKernel.Action.ScanDeviceCatalogueEvent -= this.Action_ScanDeviceCatalogueEvent;

      if (rc)
      {
        rc = base.OnControlUnload();
      }

      return rc;
    }

    protected override void OnLanguage()
    {
      base.OnLanguage();

      if (this.m_MainUi != null)
      {
        this.m_MainUi.SetLanguage();
      }
    }

    #endregion

    /// <summary>
    /// Empty UI type info means the control was opened standalone, as the sandbox start does.
    /// </summary>
    private bool StandaloneMode { get { return this.UiTypInfo == ""; } }


	  #region PWDCWPF.Interfaces.IUiWrapper

    /// <summary>
    /// Zeigt das Hilfeprogramm an.
    /// Muss vom WPF-UI ausgelöst werden.
    /// </summary>
    public void ShowHelp()
    {
      this.CloseHelpWindow();

      // The help file path is taken from the language file and resolved against the host's system
      // path.
      string helpfile = Path.Combine(this.m_Addin.UIKernel.SystemInformation.Path, this.m_Addin.MainLanguage.HelpFile);

      if( File.Exists( helpfile ) )
      {
        try
        {
          // Start failures are ignored; the reference is kept only so a later call or unload can
          // close the viewer.
          this.m_HelpProcess = Process.Start(helpfile);
        }
        catch
        {
        }
      }
      else
      {
        this.m_MainUi.ShowMessage("Helpfile <" + helpfile + "> not found.", IxmeLix.WPF.Interfaces.enumMsgBoxButtons.OK );
      }
    }

    public void ShowWaitWindow(string title)
    {
      this.m_MainUi.ShowWaitWindow(title);
    }

    public void HideWaitWindow()
    {
      this.m_MainUi.HideWaitWindow();
    }

    /// <summary>
    /// Parent-Window für WPF-Windows (erforderlich für den Modalen Zustand)
    /// </summary>
    System.Windows.Window PWDCWPF.Interfaces.IDCUiWrapper.Parent 
    { 
      get 
      {
        // Can be null while the main UI is not yet part of a WPF window.
        return System.Windows.Window.GetWindow(this.m_MainUi); 
      } 
    }

		/// <summary>
		/// Wenn das wpf-UI mit der Arbeit begonnen hat, muss ein Neustart verhindert werden, solange diese Arbeit nicht abgeschlossen ist.
		/// Auch wenn die eigentliche Verarbeitung erst nach kurzer Zeit startet, muss diese Sperre bereits bei der Initalisierung gesetzt werden.
		/// 
		/// Dieses Flag wird beim Umschalten des Zustandsautomaten in den WelcomeScreen entfernt.
		/// </summary>
		bool PWDCWPF.Interfaces.IDCUiWrapper.ControlInitializationActive 
    {
      get
      {
        return this.m_MainUi.ViewModel.ControlInitializationActive;
      }

      set 
      {
        this.m_MainUi.ViewModel.ControlInitializationActive = value;
      }
    }

    /// <summary>
    /// Zeigt den Fortschritt im MainUI an.
    /// </summary>
    /// <param name="progress">Zwischen 0 und 1; 1 bedeutet dass die Operation abgeschlossen wurde.</param>
    void PWDCWPF.Interfaces.IDCUiWrapper.SetProgress(float progress)
    {
      this.m_MainUi.SetProgress(progress);
    }

    void PWDCWPF.Interfaces.IDCUiWrapper.ShowStateList()
    {
      this.m_MainUi.ShowStateList();
    }
    bool PWDCWPF.Interfaces.IDCUiWrapper.ShowDefaultDtmUi()
    {
      return this.m_MainUi.ShowDefaultUi();
    }
    bool PWDCWPF.Interfaces.IDCUiWrapper.ShowDtmUi(QuaneVelEnumUserinterfaceType uitype, string uiinfo)
    {
      return this.m_MainUi.ShowDeviceDtmUi(uitype, uiinfo);
    }
    void PWDCWPF.Interfaces.IDCUiWrapper.ShowStateUI(Classes.States.clsState state, bool force)
    {
      this.m_MainUi.ShowStateUI(state, force);
    }
    bool PWDCWPF.Interfaces.IDCUiWrapper.CloseControl(PWDCWPF.Classes.States.clsState state)
    {
      return this.m_MainUi.CloseControl(state);
    }
    void PWDCWPF.Interfaces.IDCUiWrapper.MessageBox(string text, IxmeLix.WPF.Interfaces.enumMsgBoxButtons buttons, params Action[] actionlist)
    {
      this.m_MainUi.ShowMessage(text, buttons, actionlist);
    }
    #endregion

    #region UI Events
    /// <summary>
    /// ausgelöst vom MainUI
    /// </summary>
    private void MainUi_IconizeUI(object sender, EventArgs e)
    {
      // Das QuaneVel-Hauptfenster muss auf Minimize gesetzt werden damit das DC-Fenster auch nach der Minimierung als Windows-Hauptfenster erscheint.
      if( this.m_Addin != null )
        this.m_Addin.UIKernel.MainWindowState = PWID.Enumerations.QuaneVelEnumWindowState.Minimized;
    }

    /// <summary>
    /// ausgelöst vom MainUI
    /// </summary>
    private void MainUi_CloseUI(object sender, EventArgs e)
    {
      // With no parent there is nothing to unload, so closing is ignored.
      if (this.ControlParent != null)
      {
        this.m_MainUi.PrepareClose();
        m_StateMachine.Shutdown();
        // The main UI and state machine are shut down before the host is asked to unload the
        // control.
        this.ControlParent.BeginUnload( Guid.NewGuid().ToString(), null, null );
      }
    }

    #endregion

    #region QuaneVel Events

    /// <summary>
    /// Same shutdown as a UI close, run when the host itself unloads in standalone mode.
    /// </summary>
    private void UIKernel_PrepareUIKernelUnload(object sender, QuaneVelEventCancelBaseArgs e)
    {
      this.m_MainUi.PrepareClose();
      m_StateMachine.Shutdown();
    }

    private void UIKernel_SetExternalProgressWindow(object sender, QuaneVelEventSetExternalProgressWindowArgs e)
    {
      // Marks the request handled so the host uses this progress window instead of its own.
      e.Handled = true;
      e.ProgressWindow = new PWDCWPF.Classes.clsQuaneVelProgressWindow(this, this.m_StateMachine, ((clsPWAddin)this.SourceObject).UIKernel.GUIThreadInvoker, e.InvokeId, e.Source, e.Title, e.WindowloadedCallback);
    }

    private void UIKernel_ProgressEvent(object sender, QuaneVelEventProgressArgs e)
    {
      // Progress may come from a worker thread; it is marshalled to the UI thread before touching
      // the WPF control.
      if (this.InvokeRequired)
      {
        this.BeginInvoke(new EventHandler<PWID.EventArgs.QuaneVelEventProgressArgs>(this.UIKernel_ProgressEvent), sender, e);
        return;
      }

      this.m_MainUi.SetProgress(e.Progress);
    }

    private void Action_BeforeScanDeviceCatalogueEvent(object sender, QuaneVelEventBeforeActionBaseArgs e)
    {
      // wenn noch kein Scan aktiv ist, ist dies der "Account Manager"-Scan.
      // im Regelfall wird der Scan über das DC-Userinterface gestartet, dann gibt es noch kein cancellation token.
			
      if (this.m_StateMachine.DeviceCatalogueScanCancelTokenSource == null)
      {
        // scan von account manager gestartet
        this.m_StateMachine.StartDeviceCatalogueScan(false, Classes.States.enumState.DeviceCatalogueAdmin);
      }
    }

    private void Action_ScanDeviceCatalogueEvent(object sender, QuaneVelEventActionBaseArgs e)
    {
      this.m_StateMachine.DeviceCatalogueScanFinished();
    }

    #endregion

    #region Component Designer generated code
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.SuspendLayout();
      // 
      // ctrlPWDCWpf
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      ((System.Windows.Forms.Control)this).Name = "ctrlPWDCWpf";
      this.Size = new System.Drawing.Size(741, 494);
      this.ResumeLayout(false);
    }
    #endregion
  }
}

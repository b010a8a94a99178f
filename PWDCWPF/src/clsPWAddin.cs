/*
 * Host addin that registers under a fixed GUID and launches the WPF-based control.
 * InitializeObject subscribes to the kernel's initialise-finished event and creates the language
 * object. When that event fires, the handler unsubscribes itself and reads the command line. With
 * EXCLUSIVEADDIN or FORCEADDIN it derives the exclusive flag from SEAMLESSMAINWINDOW, and when
 * ADDIN names this GUID and SANDBOX is present it writes program parameters and opens its window.
 * GetUserInterfaceControlName maps that request to ctrlPWDCWpf, OnStartApplication opens a splash
 * modal window, and the topology extension members return fixed answers.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.IO;

using PWBaseAddin.BaseClasses;
using PWDCWPF.Classes.CommandLine;
using PWBaseAddin.TopologyScan;
using PWBaseAddin.TopologyScan.Classes;
using PWBaseAddin.TopologyScan.Interfaces;
using IxmeLix.Language.Classes;
using PWID.Enumerations;
using PWID.EventArgs;
using IxmeLix5;
using IxmeLix.WPF.Classes.General;
using System.Windows.Markup;

namespace PWDCWPF
{
	/// <summary>
	/// DC Addin für Bedienung Wpf
	/// </summary>
	public class clsPWAddin : clsPWBaseAddin, IAddinTopologyExtension
	{
		#region Member

		/// <summary>
		/// Set only in the initialise-finished handler, and only when ADDIN matches this GUID.
		/// </summary>
		private bool m_SandboxMode;
		/// <summary>
		/// Changed only when SEAMLESSMAINWINDOW is given; otherwise it stays false.
		/// </summary>
		private bool m_ExclusiveAddin;
    /// <summary>
    /// Created in InitializeObject; GetText checks it for null, but GetString and OnLanguage use it
    /// directly.
    /// </summary>
    private Language m_Language;
		private string m_Title = "QuaneVel DC";
		#endregion

		#region Constructor, Destructor

		/// <summary>
		/// The same GUID string is compared exactly against the ADDIN command-line value.
		/// </summary>
		public clsPWAddin()
      : base("{B4FBB95B-9759-40F0-A360-62F22E96B6BA}")
		{
			this.SetQuaneVelInformation(this.m_Title, "QuaneVel DC Addin", null, "Example Vendor", null);
		}
		#endregion

		#region Overrides

		protected override bool InitializeObject()
		{
			// The base result is returned unchanged; the subscription and language setup run even
			// if it is false.
			bool rc = base.InitializeObject();
			
			// Initialisierung abgeschlossen
      this.UIKernel.InitialiseFinishedEvent += this.UIKernel_InitialiseFinishedEvent; ;

      // The language starts with German defaults (de-DE LCID) from the system path; OnLanguage
      // later switches the LCID.
      this.m_Language = new Language(this.UIKernel.SystemInformation.Path, "PWDCWPFLNG", "GER", "Deutsch", System.Globalization.CultureInfo.GetCultureInfo("de-DE").LCID, null);

			return rc;
		}

    private void UIKernel_InitialiseFinishedEvent(Object sender, QuaneVelEventBaseArgs e)
    {
      // InitialiseFinishedEvent kann nur einmal registriert werden
      this.UIKernel.InitialiseFinishedEvent -= this.UIKernel_InitialiseFinishedEvent;

      // Kommandozeilenparameter auswerten
      clsCmdLine cmdline = new clsCmdLine();

      // Without either flag the handler ends here and both mode flags keep their defaults.
      if (cmdline.GetCmdLineEntry("EXCLUSIVEADDIN") != null || cmdline.GetCmdLineEntry("FORCEADDIN") != null)
      {
        clsCmdLineEntry cmdLineEntry = cmdline.GetCmdLineEntry("SEAMLESSMAINWINDOW");

        if (cmdLineEntry != null)
        {
          // "TABLET" in any casing makes the addin exclusive only if the helper reports tablet
          // mode; any other value, including empty, makes it exclusive. Example:
          // SEAMLESSMAINWINDOW=tablet on a non-tablet machine gives false.
          if (!string.IsNullOrEmpty(cmdLineEntry.Value) && string.Compare(cmdLineEntry.Value, "TABLET", true) == 0)
          {
            this.m_ExclusiveAddin = IxmeLix.WPF.Classes.General.clsTabletHelper.IsTabletMode;
          }
          else
          {
            this.m_ExclusiveAddin = true;
          }
        }

        cmdLineEntry = cmdline.GetCmdLineEntry("ADDIN");

        if (cmdLineEntry != null)
        {
					// Ordinal, case-sensitive comparison, so the braces and casing must match the
					// GUID exactly.
					if (cmdLineEntry.Value == "{B4FBB95B-9759-40F0-A360-62F22E96B6BA}")
					{
						this.m_SandboxMode = cmdline.GetCmdLineEntry("SANDBOX") != null;
						if (this.m_SandboxMode)
						{
							string xmlparameter = "";

							PWDCWPF.Classes.clsConfiguration conf = new PWDCWPF.Classes.clsConfiguration(this);

							xmlparameter = "";
							xmlparameter += @"<?xml version=""1.0""?>" + Environment.NewLine;
							xmlparameter += @"<QuaneVel xmlns=""x-schema:QuaneVelProgramParameterSchema.xml"">" + Environment.NewLine;
							xmlparameter += @"<Parameters>" + Environment.NewLine;
							xmlparameter += @"<Representation representationMode=""Dark""/>" + Environment.NewLine;
							xmlparameter += @"<SingleInstance singleInstance=""1""/>" + Environment.NewLine;
							// The language attribute comes from a clsConfiguration built for this
							// addin.
							xmlparameter += @"<Language language=""" + conf.Language + @"""/>" + Environment.NewLine;
							xmlparameter += @"</Parameters>" + Environment.NewLine;
							xmlparameter += @"</QuaneVel>" + Environment.NewLine;

							{
								// The Begin/End pair runs synchronously, so the parameters are set
								// before the window request is issued; a null result skips the End
								// call.
								IAsyncResult asyncres = this.UIKernel.ProgramParameter.BeginSetParameter(Guid.Empty.ToString(), xmlparameter, null, null);
								if (asyncres != null) this.UIKernel.ProgramParameter.EndSetParameter(asyncres);
							}

							// Im Sandbox Mode Öffnen wpf als exklusives Addon
							{
								// WinForms with an empty typinfo maps to ctrlPWDCWpf with the
								// Standard display type.
								IAsyncResult asyncres = this.UIKernel.BeginShowWindow(Guid.Empty.ToString(), this, PWID.Enumerations.QuaneVelEnumUserinterfaceType.WinForms, "", null, null);
								if (asyncres != null) this.UIKernel.EndShowWindow(asyncres);
							}
						}
					}
        }
      }
    }
    #endregion

    protected override PWID.Classes.QuaneVelUserInterfaceInformation GetUserInterfaceControlName(PWID.Enumerations.QuaneVelEnumUserinterfaceType typ, string typinfo)
    {
      PWID.Classes.QuaneVelUserInterfaceInformation rc = null;

      switch (typ)
      {
        case PWID.Enumerations.QuaneVelEnumUserinterfaceType.WinForms:
          // A non-empty typinfo selects the Window display type, an empty one Standard.
          rc = new PWID.Classes.QuaneVelUserInterfaceInformation(@"PWDCWPF.ctrlPWDCWpf", typinfo != "" ? PWID.Enumerations.QuaneVelEnumWindowDisplayTyp.Window : PWID.Enumerations.QuaneVelEnumWindowDisplayTyp.Standard);
          break;

        case PWID.Enumerations.QuaneVelEnumUserinterfaceType.WinFormSplash:
          rc = new PWID.Classes.QuaneVelUserInterfaceInformation();
          break;

        default:
          // Any other UI type is resolved by the base addin.
          rc = base.GetUserInterfaceControlName(typ, typinfo);
          break;
      }

      return rc;
    }

    protected override void OnLanguage()
    {
      base.OnLanguage();

      // Keeps the addin's language object in step with the LCID the base applied.
      this.m_Language.SetLanguageLCID(this.Language);
    }

    protected override string OnStartApplication(QuaneVelEnumUserinterfaceType typ, string typinfo)
    {
      string modalwindowid = "";

      try
      {
				PWDebug.TraceIn();

				// starte den Wizzard in einem modalem Fenster. Dazu muss der Thread der in der Wrapper-DLL verwaltet wird die Callbackfunktion problemlos bedienen können.
				if (typ == QuaneVelEnumUserinterfaceType.WinFormSplash)
        {
          // Only the splash type opens a modal window; any other type returns an empty id.
          modalwindowid = clsGuid.GetGuid(false);
          this.UIKernel.BeginShowModalWindow(modalwindowid, this.UIKernel, PWID.Enumerations.QuaneVelEnumUserinterfaceType.WinFormSplash, "", null, null, null);
        }
			  
        PWDebug.TraceOut();
      }
      catch (System.Exception ex)
      {
        // The exception is shown and swallowed, so the method still returns whatever id was set.
        PWDebug.ShowException(ex); 
      }

      return modalwindowid;
    }

    #region IAddinTopologyExtension-Implementation

    #region Public

    string IAddinTopologyExtension.GetString(enumLanguageId langid)
    {
      // The enum name is the lookup key and its description the default text.
      return this.m_Language.GetString("Strings", langid.ToString(), langid.GetDescription());
    }
    clsDeviceAssignmentList IAddinTopologyExtension.DeviceAssignmentList
    {
      get
			{
				return null;
			}
    }
		enumMasterConfiguration IAddinTopologyExtension.MasterConfiguration
		{
			get
			{
				return enumMasterConfiguration.Standard;
			}
		}

		/// <summary>
		/// Default DTM für Geräte mit CommDTM 
		/// </summary>
		enumUseGenericDtm IAddinTopologyExtension.UseGenericDTM
    {
      get
      {
        return enumUseGenericDtm.OverviewDTM;
      }
    }

    /// <summary>
    /// Zeigt in der Topologie auch Devices an wenn nicht ProjectingUI vorhanden ist.
    /// </summary>
    bool IAddinTopologyExtension.ShowAllDevices
    {
      get
      {
        return false;
      }
    }
    /// <summary>
    /// Soll eine 100% Übereinstimmung zu einem bekannten Gerät bei Scan angezeigt werden
    /// </summary>
    bool IAddinTopologyExtension.Add100PercentMatch
    {
      get
      {
        return false;
      }
    }
    /// <summary>
    /// Nach Hardwaremerkmalen suchen
    /// </summary>
    bool IAddinTopologyExtension.DoHardwareIdent
    {
      get
      {
        return true;
      }
    }
    /// <summary>
    /// Soll nach Scan die Verbindung getrennt bzw. die Schnittstelle stillgelegt werden
    /// </summary>
    bool IAddinTopologyExtension.AutoDisconnectAfterScan
    {
      get
      {
        return false;
      }
    }

    /// <summary>
    /// Soll nach Kopier/Umsetzvorgängen eine Abfrage für "Sicherheitsdaten" aktiviert werden
    /// </summary>
    bool IAddinTopologyExtension.DoSafeCopy
    {
      get { return false; }
    }

    #endregion
    #endregion

    /// <summary>
    /// Falls back to the default when no language object exists; FillString fills the placeholders
    /// either way.
    /// </summary>
    public string GetText(string name, string defaultvalue, params string[] filllist)
    {
      string str;

      if (this.m_Language == null)
      {
        str = defaultvalue;
      }
      else
      {
        str = this.m_Language.GetString("Strings", name, defaultvalue);
      }

      return IxmeLix.Language.Classes.Language.FillString(str, filllist);
    }

    public string GetText(enumTextItem item, params string[] filllist)
    {
      // The key is prefixed with "TextItem_", so TemplateAlreadyExists looks up
      // "TextItem_TemplateAlreadyExists" with its enum description as the default.
      return this.GetText("TextItem_" + item.ToString(), item.GetDescription(), filllist);
    }

		#region Property

		public string Title
    {
      get { return this.m_Title;}
    }
		public bool ExclusiveAddin { get { return this.m_ExclusiveAddin; } }
		internal Language MainLanguage { get { return this.m_Language; } }
		public bool SandboxMode { get { return this.m_SandboxMode; } }
	
		#endregion
	}
}

using Microsoft.VisualBasic.CompilerServices;

namespace IxmeLix5
{
	/// <summary>
	/// Shared identifiers, file extensions, registry paths and command line switch names. Changing
	/// a value breaks the match with stored sessions, registry entries and existing command lines.
	/// </summary>
	public static class GlobalConsts
	{

		/// <summary>
		/// Objekt-ID für FDT Eventsinkingobjekt
		/// </summary>
		public const string CDESCRIPTOR_ID_WELMELOR = "{D9E8F758-745C-4729-B2A4-27BB838FA48D}";

		/// <summary>
		/// CLSID für PWPO
		/// </summary>
		public const string CCLASSID_PWPO = "{9AC09BB2-9741-4b43-92DB-DF99D928A18E}";
		/// <summary>
		/// IDescriptor-ID des DCWPF-Add-Ins
		/// </summary>
		public const string CADDIN_ID_PWDCWPF = "{B4FBB95B-9759-40F0-A360-62F22E96B6BA}";

		/// <summary>
		/// IDescriptor-ID PWMAIN Window PWCompWindow
		/// </summary>
		public const string CCLASSID_WND_MAIN = "{D68A3662-A219-4166-856C-E582C163819E}";
		/// <summary>
		/// IDescriptor-ID DEVCAT Window PWCompWindow
		/// </summary>
		public const string CCLASSID_WND_DEVICECATALOGUE = "{4D7C5625-6687-4dc5-A7F8-B6D5EBDF045C}";
		/// <summary>
		/// IDescriptor-ID PROJECT Window PWCompWindow
		/// </summary>
		public const string CCLASSID_WND_PROJECT = "{6CFE2534-1F78-4b30-AC8F-0A89CAAD974E}";
		/// <summary>
		/// IDescriptor-ID ABOUT Window PWCompWindow
		/// </summary>
		public const string CCLASSID_WND_ABOUT = "{D42A1F8F-2DD8-4259-A8DF-CECA50B7F371}";


		/// <summary>
		/// Aktuelle Dateinamenserweiterung für QuaneVel Sitzungsdateien
		/// </summary>
		public const string CEXT_CURRENT = "PW6";
		/// <summary>
		/// Vorherige Dateinamenserweiterung (QuaneVel 5.0) für QuaneVel Sitzungsdateien
		/// </summary>
		public const string CEXT_PW50 = "PW5";
		/// <summary>
		/// Noch frühere Dateinamenserweiterung (QuaneVel 4.0) für QuaneVel Sitzungsdateien
		/// </summary>
		public const string CEXT_PW40 = "PW4";

		/// <summary>
		/// Aktuelle Dateinamenserweiterung für QuaneVel-Templates
		/// </summary>
		public const string CEXT_TPL_CURRENT = "TP6";

        /// <summary>
        /// QuaneVel 5 Template Filename Extension
        /// </summary>
        public const string CEXT_TPL_PW5 = "TP5";

		/// <summary>
		/// Vorherige Dateinamenserweiterung für QuaneVel-Templates
		/// </summary>
		public const string CEXT_TPL_PW4 = "TPW";

		/// <summary>
		/// Allgemeiner Registry-Schlüsselbereich von QuaneVel
		/// </summary>
		public const string REG_QUANEVEL_CORE = "Software\\QuaneVel\\";

        /// <summary>
        /// QuaneVel 6.0 Registry Root Key
        /// </summary>
        public const string REG_QUANEVEL = "Software\\QuaneVel\\QuaneVel 6.0\\";

		/// <summary>
		/// QuaneVel 6.0 Registry Root Key
		/// </summary>
		public const string CREGPATH = "Software\\QuaneVel\\QuaneVel 6.0\\";

        /// <summary>
        /// QuaneVel Common Files
        /// </summary>
        public const string QUANEVEL_ROOTPATH = "Sample Tools Association\\";
        /// <summary>
        /// Relativer Pfad des zentralen Dateiverzeichnisses für gemeinsam große Dateien (Kataloge, Protokolle)
        /// </summary>
        public const string QUANEVEL_DATAPATH = "Sample Tools Association\\QuaneVel 6.0\\";


        /// <summary>
        /// QuaneVel 6.0 Gui UiType Info: Function Id
        /// </summary>
        public const string CUITYPINFO_FUNCTIONIDPREFIX = "FUNCTIONID=";

		/// <summary>
		/// QuaneVel 6.0 Gui UiType Info: Report Id
		/// </summary>
		public const string CUITYPINFO_REPORTIDPREFIX = "REPORTID=";


		/// <summary>
		/// Command line parameter for an embeddable project
		/// </summary>
		public const string CCMDLINE_EP = "EP";

		/// <summary>
		/// Command line parameter for add-in autostart
		/// </summary>
		public const string CCMDLINE_ADDIN = "ADDIN";
		/// <summary>
		/// Command line parameter for add-in autostart (no other adds-ins)
		/// </summary>
		public const string CCMDLINE_EXCLUSIVEADDIN = "EXCLUSIVEADDIN";
		/// <summary>
		/// Command line parameter for add-in autostart (other add-ins can be disabled)
		/// </summary>
		public const string CCMDLINE_FORCEADDIN = "FORCEADDIN";

		/// <summary>
		/// Command line parameter for manual device catalog update
		/// </summary>
		public const string CCMDLINE_MANU = "MANU";


		/// <summary>
		/// Command line parameter for a project template
		/// </summary>
		public const string CCMDLINE_TEMPLATE = "TEMPLATE";
		/// <summary>
		/// Command line parameter for the project
		/// </summary>
		public const string CCMDLINE_PROJECT = "PROJECT";
		/// <summary>
		/// Command line parameter for generating sand box
		/// </summary>
		public const string CCMDLINE_SANDBOX = "SANDBOX";


		/// <summary>
		/// Command line parameter for shutting down the EP desktop
		/// </summary>
		public const string CCMDLINE_SHUTDOWN = "SHUTDOWN";
		/// <summary>
		/// Command line parameter for the automatic closing of the project window at ucment.
		/// </summary>
		public const string CCMDLINE_PROT = "PROT";

		/// <summary>
		/// Command line parameter for controlling the GUI-Input
		/// </summary>
		public const string CCMDLINE_UITYPE = "UITYPE";
		/// <summary>
		/// Command line parameter for controlling the configuration string
		/// </summary>
		public const string CCMDLINE_CONFIGSTRING = "CONFIGSTRING";
		/// <summary>
		/// Command line parameter for applying EPA setup
		/// </summary>
		public const string CCMDLINE_EPAPROFILE = "EPAPROFILE";
        /// <summary>
        /// Command line parameter for setting application window type on startup
        /// </summary>
        public const string CCMDLINE_WINDOWTYPE = "WINDOWTYPE";
        /// <summary>
        /// Command line parameter for applying seamless main window mode
        /// </summary>
        public const string CCMDLINE_SEAMLESS = "SEAMLESSMAINWINDOW";
        /// <summary>
        /// Seamless main window display mode: tablet mode
        /// </summary>
        public const string CCMDLINE_SEAMLESS_MODE_TABLET = "TABLET";
        /// <summary>
        /// Command line parameter for initializing the network database
        /// </summary>
        public const string CCMDLINE_INITDB = "INITDB";
		/// <summary>
		/// Command line parameter for installing a list of FDI device packages
		/// </summary>
		public const string CCMDLINE_FDIPACKAGES = "FDIPACKAGES";
		/// <summary>
		/// Command line parameter for batch mode
		/// </summary>
		public const string CCMDLINE_BATCHMODE = "BATCHMODE";

		/// <summary>
		/// Holt aus der Registry die applicationsspezifische Pfadinformationen
		/// </summary>
		public static string GetApplicationPath() {
			//holt Applikationspfad
			object retval = clsRegistry.GetRegValue(Microsoft.Win32.Registry.LocalMachine, GlobalConsts.CREGPATH, "", "PATH");
			// A trailing directory separator is added only to a non-empty path. When the registry
			// value is missing, the result is empty.
			if (!string.IsNullOrEmpty(Conversions.ToString(retval))) {
				retval = clsFile.AddDirSep(Conversions.ToString(retval));
			}
			return Conversions.ToString(retval);
		}
		
	}
}

/*
 * Initialises the device object when the host starts. BeginInitialise schedules ActionInitialise
 * through AsyncResultFactory on the kernel's GUI thread invoker, and EndInitialise reads back its
 * bool outcome. ActionInitialise does the setup in a fixed order. It stores the kernel, its UI
 * kernel and its system information, then builds the language objects and a table of German
 * default labels and applies the host language. It then installs newly found FDT3 DTM packages,
 * reads display switches from the registry, registers the object with the host database and
 * subscribes to the database's save and update events. Failures in that setup are handed to the
 * AsyncResult<bool> passed in rather than thrown.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using Fdt;
using Microsoft.Win32;
using OEMFDTContainer.Runtime;
using OEMFDTContainer.Runtime.Callbacks;
using WELMELOR.Classes.Helpers;
using PWID.EventArgs;
using PWID.Intern.Interfaces;
using PWID.Interfaces;
using IxmeLix.WPF;
using IxmeLix5;

namespace WELMELOR.Classes
{
	/// <summary>
	/// This is the interface definition for the QuaneVel device object.
	/// </summary>
	public partial class clsPWDO : clsPWBase, IDTMCallbackInterceptor, IQuaneVelDevice, IQuaneVelDescriptor, IQuaneVelDeviceInt, IEnvironment, IEnvironmentFdt1, ILogEventListener, IEnvironmentGui
	{
        #region Methodes


        #region void ActionInitialise(object state)
        /// <summary>
		/// To Initalies the device object.
		/// This methode is called when QuaneVel starts. 
		/// </summary>
        void ActionInitialise(object state)
		{
			// The outer try only catches what escapes the inner one, such as a failed cast of
			// state just below or a failure while completing the result; it shows the exception
			// and does not rethrow it.
			try
			{
				// Trace entry; the matching TraceOut further down is only reached when nothing
				// escapes to the outer catch.
				PWDebug.TraceIn();

                // state is the ActionParameterResult1 built in BeginInitialise, so Result1 carries
                // the kernel and AsyncResult carries the AsyncResult<bool> created there with the
                // caller's callback and state.
                ActionParameterResult1<IQuaneVelKernel> parameter = (ActionParameterResult1<IQuaneVelKernel>)state;
                // The result is taken before the inner try, so both a failure and a success of the
                // setup below can be reported on it.
                AsyncResult<bool> result = (AsyncResult<bool>)parameter.AsyncResult;

                // Holds any failure from the setup below, so that the result is completed once,
                // either with the exception or with true.
                Exception exception = null;

                // The steps in this block run in order and the first exception stops the rest, so
                // the database registration and event subscriptions at the end only happen when
                // every earlier step succeeded.
                try
                {
                    // The kernel is stored first because the UI kernel, and through it the system
                    // information, are read from it.
                    m_SOLRIREL = parameter.Result1;
                    // This cast throws unless the kernel's UserInterface implements
                    // IQuaneVelUIKernel2.
                    m_PWPOUiKernel = (IQuaneVelUIKernel2)m_SOLRIREL.UserInterface;

                    // The container table starts empty at each initialise.
                    m_FDTContainerList = new Dictionary<string, clsFDTContainer>();

                    // System information supplies the install path for the language resources and
                    // the local machine registry path used further down.
                    this.m_QuaneVel = this.m_PWPOUiKernel.SystemInformation;
                    // Main language object; its SelectedLCID is what the
                    // IQuaneVelDeviceInt.Language property returns.
                    this.m_MainLanguage = new clsLanguage(m_QuaneVel, "PWFDTLNG", "PWFDTENG.CHM", "", "", 0);

					/// *******************
					/// init language support PW_Lanquage.dll
					/// *******************
					m_PWLanguage = new IxmeLix.Language.Classes.Language(m_QuaneVel.Path, "PWFDTLNG", "ENG", "English", 1033, null);

					/// *******************
					/// init labels for the messages
					/// *******************
					m_LabelCol = new Dictionary<string, clsLabel>();

					// Each label is keyed by name and carries German default text. Dictionary.Add
					// throws on a repeated key, so adding any key twice here would fail the whole
					// initialise through the inner catch. The ampersands in some texts follow the
					// Windows Forms convention for access keys in captions.
					m_LabelCol.Add("HideChannels", new clsLabel("HideChannels", "Kanäle nicht anzeigen"));
					m_LabelCol.Add("ShowChannels", new clsLabel("ShowChannels", "Kanäle anzeigen"));
					m_LabelCol.Add("Channels", new clsLabel("Channels", "Kanäle"));
					m_LabelCol.Add("ScanMenue", new clsLabel("ScanMenue", "Busteilnehmerliste"));
                    m_LabelCol.Add("pwParameter", new clsLabel("pwParameter", "&Parameter"));
                    m_LabelCol.Add("InstallFdt3DtmMenue", new clsLabel("InstallFdt3DtmMenue", "FDT3-Dtm installieren"));
                    m_LabelCol.Add("InstallFdt3DtmProgressTitle", new clsLabel("InstallFdt3DtmProgressTitle", "FDT3-Dtm installieren"));
                    m_LabelCol.Add("InstallFdt3DtmFileFilter", new clsLabel("InstallFdt3DtmFileFilter", "FDT3 Dtm-Packet"));
                    // The %s1 token stays in the stored text as it is; nothing here replaces it.
                    m_LabelCol.Add("InstallFdt3DtmSuccessMsg", new clsLabel("InstallFdt3DtmSuccessMsg", "%s1 erfolgreich installiert. Sie müssen den Gerätekatalog aktualisieren um auf die neuen DTMs zugreifen zu können. Wollen Sie den Gerätekatalog jetzt aktualisieren?"));
					// Keys for the FDT application ids are fdt plus the enum member name, so
					// ApplicationId.SetPoint gives fdtSetPoint. These keys are not lowercased, and
					// the dictionary uses the default case-sensitive comparer, so lookups must use
					// this exact case.
					string _Language = Fdt.ApplicationId.SetPoint.ToString();
					m_LabelCol.Add("fdt" + _Language,
						new clsLabel("fdt" + _Language, "S&ollwert"));

					// _Language is reused as a scratch variable for each key; it holds an
					// application id name, not a language.
					_Language = Fdt.ApplicationId.AssetManagement.ToString();
					m_LabelCol.Add("fdt" + _Language,
						new clsLabel("fdt" + _Language, "&Asset Management"));

					_Language = Fdt.ApplicationId.AuditTrail.ToString();
					m_LabelCol.Add("fdt" + _Language,
						new clsLabel("fdt" + _Language, "Audit &Trail"));

					_Language = Fdt.ApplicationId.Calibration.ToString();
					m_LabelCol.Add("fdt" + _Language,
						new clsLabel("fdt" + _Language, "&Kalibrierung"));

					_Language = Fdt.ApplicationId.Configuration.ToString();
					m_LabelCol.Add("fdt" + _Language,
						new clsLabel("fdt" + _Language, "&Konfiguration"));

					_Language = Fdt.ApplicationId.Diagnosis.ToString();
					m_LabelCol.Add("fdt" + _Language,
						new clsLabel("fdt" + _Language, "&Diagnose"));

					_Language = Fdt.ApplicationId.Simulation.ToString();
					m_LabelCol.Add("fdt" + _Language,
						new clsLabel("fdt" + _Language, "&Simulation"));

					_Language = Fdt.ApplicationId.Identify.ToString();
					m_LabelCol.Add("fdt" + _Language,
						new clsLabel("fdt" + _Language, "&Identifizieren"));

					_Language = Fdt.ApplicationId.Main.ToString();
					m_LabelCol.Add("fdt" + _Language,
						new clsLabel("fdt" + _Language, "&Hauptoperation"));

					_Language = Fdt.ApplicationId.Network.ToString();
					m_LabelCol.Add("fdt" + _Language,
						new clsLabel("fdt" + _Language, "Netzwerk &Management"));

                    // The remaining application ids follow the same fdt plus member name pattern.
                    _Language = Fdt.ApplicationId.MeasureValue.ToString();
                    m_LabelCol.Add("fdt" + _Language,
                        new clsLabel("fdt" + _Language, "Mess&wert"));

                    _Language = Fdt.ApplicationId.OfflineCompare.ToString();
                    m_LabelCol.Add("fdt" + _Language,
                        new clsLabel("fdt" + _Language, "Offline &Vergleich"));

                    _Language = Fdt.ApplicationId.OfflineParametrisation.ToString();
                    m_LabelCol.Add("fdt" + _Language,
                        new clsLabel("fdt" + _Language, "Offline &Parametrierung"));

                    _Language = Fdt.ApplicationId.OnlineCompare.ToString();
                    m_LabelCol.Add("fdt" + _Language,
                        new clsLabel("fdt" + _Language, "Online &Vergleich"));

                    _Language = Fdt.ApplicationId.OnlineParametrisation.ToString();
                    m_LabelCol.Add("fdt" + _Language,
                        new clsLabel("fdt" + _Language, "Online &Parametrierung"));

                    // Classification keys are stored lowercased with the invariant culture, so
                    // classificationId_flow is found under classificationid_flow while the
                    // clsLabel itself keeps the mixed-case name. Lookups into m_LabelCol must
                    // lowercase the key the same way to find these entries.
                    _Language = "classificationId_flow";
                    m_LabelCol.Add(_Language.ToLower(CultureInfo.InvariantCulture),
                        new clsLabel(_Language, "Durchfluss"));

                    _Language = "classificationId_level";
                    m_LabelCol.Add(_Language.ToLower(CultureInfo.InvariantCulture),
                        new clsLabel(_Language, "Niveau"));

                    _Language = "classificationId_pressure";
                    m_LabelCol.Add(_Language.ToLower(CultureInfo.InvariantCulture),
                        new clsLabel(_Language, "Druck"));

                    _Language = "classificationId_temperature";
                    m_LabelCol.Add(_Language.ToLower(CultureInfo.InvariantCulture),
                        new clsLabel(_Language, "Temperatur"));

                    _Language = "classificationId_valve";
                    m_LabelCol.Add(_Language.ToLower(CultureInfo.InvariantCulture),
                        new clsLabel(_Language, "Ventil"));

                    _Language = "classificationId_positioner";
                    m_LabelCol.Add(_Language.ToLower(CultureInfo.InvariantCulture),
                        new clsLabel(_Language, "Stellungsregler"));

                    _Language = "classificationId_actuator";
                    m_LabelCol.Add(_Language.ToLower(CultureInfo.InvariantCulture),
                        new clsLabel(_Language, "Stellglied"));

                    // Only letter case changes in the key: classificationId_nc_rc becomes
                    // classificationid_nc_rc, and the underscores stay.
                    _Language = "classificationId_nc_rc";
                    m_LabelCol.Add(_Language.ToLower(CultureInfo.InvariantCulture),
                        new clsLabel(_Language, "Numerischer Controller"));

                    _Language = "classificationId_encoder";
                    m_LabelCol.Add(_Language.ToLower(CultureInfo.InvariantCulture),
                        new clsLabel(_Language, "Kodierer"));

                    // classificationId_speedDrive and classificationId_Drive further down have
                    // different keys but the same text Antrieb, which the dictionary accepts
                    // because only keys must be unique.
                    _Language = "classificationId_speedDrive";
                    m_LabelCol.Add(_Language.ToLower(CultureInfo.InvariantCulture),
                        new clsLabel(_Language, "Antrieb"));

                    _Language = "classificationId_hmi";
                    m_LabelCol.Add(_Language.ToLower(CultureInfo.InvariantCulture),
                        new clsLabel(_Language, "Benutzerinterface"));

                    _Language = "classificationId_analogInput";
                    m_LabelCol.Add(_Language.ToLower(CultureInfo.InvariantCulture),
                        new clsLabel(_Language, "Analog Eingang"));

                    _Language = "classificationId_analogOutput";
                    m_LabelCol.Add(_Language.ToLower(CultureInfo.InvariantCulture),
                        new clsLabel(_Language, "Analog Ausgang"));

                    _Language = "classificationId_digitalInput";
                    m_LabelCol.Add(_Language.ToLower(CultureInfo.InvariantCulture),
                        new clsLabel(_Language, "Digital Eingang"));

                    _Language = "classificationId_digitalOutput";
                    m_LabelCol.Add(_Language.ToLower(CultureInfo.InvariantCulture),
                        new clsLabel(_Language, "Digital Ausgang"));

                    _Language = "classificationId_electrochemicalAnalyser";
                    m_LabelCol.Add(_Language.ToLower(CultureInfo.InvariantCulture),
                        new clsLabel(_Language, "Elektrochem. Analysegerät"));

                    _Language = "classificationId_dtmSpecific";
                    m_LabelCol.Add(_Language.ToLower(CultureInfo.InvariantCulture),
                        new clsLabel(_Language, "DTM spezifisch"));

                    _Language = "classificationId_FDT";
                    m_LabelCol.Add(_Language.ToLower(CultureInfo.InvariantCulture),
                        new clsLabel(_Language, "FDT"));

                    _Language = "classificationId_Universal";
                    m_LabelCol.Add(_Language.ToLower(CultureInfo.InvariantCulture),
                        new clsLabel(_Language, "Universal"));

                    _Language = "classificationId_Analyser";
                    m_LabelCol.Add(_Language.ToLower(CultureInfo.InvariantCulture),
                        new clsLabel(_Language, "Analysator"));

                    _Language = "classificationId_RemoteIO";
                    m_LabelCol.Add(_Language.ToLower(CultureInfo.InvariantCulture),
                        new clsLabel(_Language, "Remote I/O"));

                    _Language = "classificationId_AnalogCombinedIO";
                    m_LabelCol.Add(_Language.ToLower(CultureInfo.InvariantCulture),
                        new clsLabel(_Language, "Analog kombinierte I/O"));

                    _Language = "classificationId_DigitalCombinedIO";
                    m_LabelCol.Add(_Language.ToLower(CultureInfo.InvariantCulture),
                        new clsLabel(_Language, "Digital kombinierte I/O"));

                    _Language = "classificationId_Recorder";
                    m_LabelCol.Add(_Language.ToLower(CultureInfo.InvariantCulture),
                        new clsLabel(_Language, "Aufzeichner"));

                    _Language = "classificationId_Controller";
                    m_LabelCol.Add(_Language.ToLower(CultureInfo.InvariantCulture),
                        new clsLabel(_Language, "Regler"));

                    _Language = "classificationId_Angle";
                    m_LabelCol.Add(_Language.ToLower(CultureInfo.InvariantCulture),
                        new clsLabel(_Language, "Winkel"));

                    _Language = "classificationId_LimitSwitch";
                    m_LabelCol.Add(_Language.ToLower(CultureInfo.InvariantCulture),
                        new clsLabel(_Language, "Endschalter"));

                    _Language = "classificationId_Converter";
                    m_LabelCol.Add(_Language.ToLower(CultureInfo.InvariantCulture),
                        new clsLabel(_Language, "Konverter"));

                    _Language = "classificationId_Motor";
                    m_LabelCol.Add(_Language.ToLower(CultureInfo.InvariantCulture),
                        new clsLabel(_Language, "Motor"));

                    _Language = "classificationId_Switchboard";
                    m_LabelCol.Add(_Language.ToLower(CultureInfo.InvariantCulture),
                        new clsLabel(_Language, "Schalttafel"));

                    _Language = "classificationId_CircuitBreaker";
                    m_LabelCol.Add(_Language.ToLower(CultureInfo.InvariantCulture),
                        new clsLabel(_Language, "Trennschalter"));

                    _Language = "classificationId_PowerMonitoring";
                    m_LabelCol.Add(_Language.ToLower(CultureInfo.InvariantCulture),
                        new clsLabel(_Language, "Netzüberwachung"));

                    _Language = "classificationId_DistributionPanel";
                    m_LabelCol.Add(_Language.ToLower(CultureInfo.InvariantCulture),
                        new clsLabel(_Language, "Verteiler"));

                    _Language = "classificationId_Contactor";
                    m_LabelCol.Add(_Language.ToLower(CultureInfo.InvariantCulture),
                        new clsLabel(_Language, "Kontaktgeber"));

                    _Language = "classificationId_ProtectionStarter";
                    m_LabelCol.Add(_Language.ToLower(CultureInfo.InvariantCulture),
                        new clsLabel(_Language, "Motorschutzschalter"));

                    _Language = "classificationId_SoftStarter";
                    m_LabelCol.Add(_Language.ToLower(CultureInfo.InvariantCulture),
                        new clsLabel(_Language, "Sanftanlasser"));

                    _Language = "classificationId_Drive";
                    m_LabelCol.Add(_Language.ToLower(CultureInfo.InvariantCulture),
                        new clsLabel(_Language, "Antrieb"));

                    _Language = "classificationId_AxisControl";
                    m_LabelCol.Add(_Language.ToLower(CultureInfo.InvariantCulture),
                        new clsLabel(_Language, "Axis control"));

                    _Language = "classificationId_MotorControlCenter";
                    m_LabelCol.Add(_Language.ToLower(CultureInfo.InvariantCulture),
                        new clsLabel(_Language, "Motor-Control-Center"));

                    _Language = "classificationId_ControlValve";
                    m_LabelCol.Add(_Language.ToLower(CultureInfo.InvariantCulture),
                        new clsLabel(_Language, "Regelventil"));

                    _Language = "classificationId_Electrical";
                    m_LabelCol.Add(_Language.ToLower(CultureInfo.InvariantCulture),
                        new clsLabel(_Language, "Elektrisch"));

                    _Language = "classificationId_Density";
                    m_LabelCol.Add(_Language.ToLower(CultureInfo.InvariantCulture),
                        new clsLabel(_Language, "Dichte"));

                    _Language = "classificationId_Quality";
                    m_LabelCol.Add(_Language.ToLower(CultureInfo.InvariantCulture),
                        new clsLabel(_Language, "Quality"));

                    _Language = "classificationId_SpeedOrRotaryFrequency";
                    m_LabelCol.Add(_Language.ToLower(CultureInfo.InvariantCulture),
                        new clsLabel(_Language, "Speed or rotary frequency"));

                    _Language = "classificationId_Radiation";
                    m_LabelCol.Add(_Language.ToLower(CultureInfo.InvariantCulture),
                        new clsLabel(_Language, "Strahlung"));

                    _Language = "classificationId_WeightMass";
                    m_LabelCol.Add(_Language.ToLower(CultureInfo.InvariantCulture),
                        new clsLabel(_Language, "Gewichtsmasse"));

                    _Language = "classificationId_DistanceOrPositionPresence";
                    m_LabelCol.Add(_Language.ToLower(CultureInfo.InvariantCulture),
                        new clsLabel(_Language, "Distance or position presence"));

                    _Language = "classificationId_PushButton";
                    m_LabelCol.Add(_Language.ToLower(CultureInfo.InvariantCulture),
                        new clsLabel(_Language, "Taster"));

                    _Language = "classificationId_Joystick";
                    m_LabelCol.Add(_Language.ToLower(CultureInfo.InvariantCulture),
                        new clsLabel(_Language, "Joystick"));

                    _Language = "classificationId_Keypad";
                    m_LabelCol.Add(_Language.ToLower(CultureInfo.InvariantCulture),
                        new clsLabel(_Language, "Tastenfeld"));

                    _Language = "classificationId_PilotLight";
                    m_LabelCol.Add(_Language.ToLower(CultureInfo.InvariantCulture),
                        new clsLabel(_Language, "Kontrolllampe"));

                    _Language = "classificationId_StackLight";
                    m_LabelCol.Add(_Language.ToLower(CultureInfo.InvariantCulture),
                        new clsLabel(_Language, "Stacklight"));

                    _Language = "classificationId_Display";
                    m_LabelCol.Add(_Language.ToLower(CultureInfo.InvariantCulture),
                        new clsLabel(_Language, "Anzeige"));

                    _Language = "classificationId_CombinedButtonsAndLights";
                    m_LabelCol.Add(_Language.ToLower(CultureInfo.InvariantCulture),
                        new clsLabel(_Language, "Combined buttons and lights"));

                    _Language = "classificationId_OperatorStation";
                    m_LabelCol.Add(_Language.ToLower(CultureInfo.InvariantCulture),
                        new clsLabel(_Language, "Leitstation"));

                    _Language = "classificationId_GeneralInput";
                    m_LabelCol.Add(_Language.ToLower(CultureInfo.InvariantCulture),
                        new clsLabel(_Language, "Allgemeiner Eingang"));

                    _Language = "classificationId_GeneralOutput";
                    m_LabelCol.Add(_Language.ToLower(CultureInfo.InvariantCulture),
                        new clsLabel(_Language, "Allgemeiner Ausgang"));

                    _Language = "classificationId_CombinedInputOutput";
                    m_LabelCol.Add(_Language.ToLower(CultureInfo.InvariantCulture),
                        new clsLabel(_Language, "Kombinierter Ein-/Ausgang"));

                    _Language = "classificationId_Relay";
                    m_LabelCol.Add(_Language.ToLower(CultureInfo.InvariantCulture),
                        new clsLabel(_Language, "Relais"));

                    _Language = "classificationId_Timer";
                    m_LabelCol.Add(_Language.ToLower(CultureInfo.InvariantCulture),
                        new clsLabel(_Language, "Zeitgeber"));

                    _Language = "classificationId_Scanner";
                    m_LabelCol.Add(_Language.ToLower(CultureInfo.InvariantCulture),
                        new clsLabel(_Language, "Scanner"));

                    _Language = "classificationId_ProgrammableController";
                    m_LabelCol.Add(_Language.ToLower(CultureInfo.InvariantCulture),
                        new clsLabel(_Language, "Programmable controller"));

                    _Language = "classificationId_CommunicationAdapter";
                    m_LabelCol.Add(_Language.ToLower(CultureInfo.InvariantCulture),
                        new clsLabel(_Language, "Kommunications-Adapter"));

                    _Language = "classificationId_Gateway";
                    m_LabelCol.Add(_Language.ToLower(CultureInfo.InvariantCulture),
                        new clsLabel(_Language, "Gateway"));

                    // Last classification entry; notSpecified becomes the key
                    // classificationid_notspecified.
                    _Language = "classificationId_notSpecified";
                    m_LabelCol.Add(_Language.ToLower(CultureInfo.InvariantCulture),
                        new clsLabel(_Language, "nicht festgelegt"));

                    // The host language is applied only after every label is in m_LabelCol and
                    // both language objects exist.
                    SetLanguage(m_PWPOUiKernel.Language);

                    // Scanning and installing new FDT3 packages has its own catch, so a failure
                    // here is shown but neither stops initialisation nor fails the result.
                    try
                    {
                        // An empty list skips both the install and the marking of packages.
                        List<clsFDT3PackageInstallInfo> newPackageList = clsFDT3PackageInstallInfo.FactoryGetNewPackageList();
                        if (newPackageList.Count > 0)
                        {
                            List<string> files = new List<string>();
                            foreach (clsFDT3PackageInstallInfo package in newPackageList)
                            {
                                // Each package file name is joined to the shared FDT3 package
                                // folder; Path.Combine returns the second part alone when it is
                                // already a rooted path.
                                files.Add(Path.Combine(clsFDT3PackageInstallInfo.Fdt3PackagePath, package.FileName));
                            }

                            try
                            {
                                // No callback or state is given, so this AsyncResult notifies no
                                // one; the outcome is seen through StartAction's return value and
                                // the StateChanged event.
                                AsyncResult<string> action_res = new AsyncResult<string>(null, null);
                                // One action installs all collected files together.
                                clsActionInstallFDT3Dtm action = new clsActionInstallFDT3Dtm(m_PWPOUiKernel, this, action_res, files);

                                // The handler is attached before StartAction, so an Error state
                                // raised while the action starts is also shown with the action's
                                // ErrorText.
                                action.StateChanged += (sender, newstate) =>
                                {
                                    if (newstate == enumPWActionState.Error)
                                        PWDebug.ShowError(this, action.ErrorText);
                                };

                                // Dispose is called only when StartAction returns true.
                                if (action.StartAction())
                                {
                                    action.Dispose();
                                }
                            }
                            catch (Exception ex)
                            {
                                // The install error is shown rather than rethrown, so that marking
                                // the packages still runs. The startup is not failed by it.
                                PWDebug.ShowException(ex, "Scanning for new FDT3 DTMs");
                            }

                            // Every package found is passed to FactoryUpdatePackageList after the
                            // install attempt, whether the install succeeded or its error was
                            // handled by the inner catch.
                            foreach (clsFDT3PackageInstallInfo package in newPackageList)
                            {
                                clsFDT3PackageInstallInfo.FactoryUpdatePackageList(package);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Errors from listing or marking packages end here with the same caption,
                        // and initialisation continues.
                        PWDebug.ShowException(ex, "Scanning for new FDT3 DTMs");
                    }

					// The catalogue node list and the device type and DTM behaviour tables start
					// empty.
					m_CatNodeCol = new List<IQuaneVelCatalogueNode>();
					m_CCDeviceTypeCol = new Dictionary<string, IDeviceTypeInfoEntry>();
                    m_DtmBehaviorCol = new Dictionary<string, clsDtmBehavior>();

					// Machine-wide settings live under a PWDO subkey of the host's local machine
					// registry path.
					string rootRegPath = Path.Combine(m_QuaneVel.LocalMachineRegistryPath, @"PWDO");

					// Each switch is read as a string with default NO and compared after ToUpper
					// to YES. So yes or Yes turn it on, while a missing value, NO or anything else
					// such as 1 leaves it off.
					m_DisplaySingleChannel = IxmeLix5.clsRegistry.GetRegValueString(Registry.LocalMachine, rootRegPath, "{D9E8F758-745C-4729-B2A4-27BB838FA48D}", "DisplaySingleChannel", "NO").ToUpper() == "YES";

					m_ChannelVisibleOnCreation = IxmeLix5.clsRegistry.GetRegValueString(Registry.LocalMachine, rootRegPath, "{D9E8F758-745C-4729-B2A4-27BB838FA48D}", "ChannelVisibleOnCreation", "NO").ToUpper() == "YES";

					// The log file setting defaults to an empty string when absent and is stored
					// as read, without the YES check.
					m_CCLogFile = IxmeLix5.clsRegistry.GetRegValueString(Registry.LocalMachine, rootRegPath, "{D9E8F758-745C-4729-B2A4-27BB838FA48D}", "CCLogFile", "");

					m_ShowSystemTagInTagname = IxmeLix5.clsRegistry.GetRegValueString(Registry.LocalMachine, rootRegPath, "{D9E8F758-745C-4729-B2A4-27BB838FA48D}", "ShowSystemTagInTagname", "NO").ToUpper() == "YES";

					// This switch alone is read from the current user hive at a fixed path,
					// through GetRegValue, whose result is turned into a string before the same
					// YES comparison.
					ShowDPCProjectNodes = clsRegistry.GetRegValue(Registry.CurrentUser, @"SOFTWARE\QuaneVel\QuaneVel 6.0\Settings\PWDtmBase", String.Empty, @"ShowDPCProjectNodes", "NO").ToString().ToUpper() == "YES";

                    // Same YES rule as the other machine-wide switches, default off.
                    ShowAllFDT3DtmVersions = IxmeLix5.clsRegistry.GetRegValueString(Registry.LocalMachine, rootRegPath, "{D9E8F758-745C-4729-B2A4-27BB838FA48D}", "ShowAllFDT3DtmVersions", "NO").ToUpper() == "YES";

					// *******************
					// add device object to QuaneVel
					// *******************
					InitializeCommonComponent();

					// InitializeCommonComponent runs just before, so the object is set up before
					// the database is asked to add it. The add is started asynchronously, and
					// Database_AddPersistentObject receives its completion, which may arrive after
					// this method has completed the result.
					m_SOLRIREL.Database.BeginAddPersistentObject(this, new AsyncCallback(this.Database_AddPersistentObject), null);

					// *******************
					// add events
					// *******************
					m_SOLRIREL.Database.BeforeSaveEvent += new EventHandler<PWID.EventArgs.QuaneVelEventBaseArgs>(this.Database_BeforeSaveEvent);
                    // Subscribing last means these handlers are attached only when every earlier
                    // step in the block succeeded.
                    m_SOLRIREL.Database.UpdatedEvent += new EventHandler<PWID.EventArgs.QuaneVelEventActionProjectArgs>(this.Database_UpdatedEvent);
                    
                }
                catch (Exception ex)
                {
                    // The exception is kept and reported through the AsyncResult instead of being
                    // thrown out of the scheduled action.
                    exception = ex;
                }

                if (exception != null)
                {
                    // Completes the result with the failure; false is passed as the second
                    // argument in both branches.
                    result.SetAsCompleted(exception, false);
                }
                else
                {
                    // Success completes with true, the bool that EndInitialise asks
                    // AsyncResultFactory.EndActionBool for.
                    result.SetAsCompleted(true, false);
                }

                // Reached on both the success and the failure path of the inner block.
                PWDebug.TraceOut();

			}
			catch (Exception ex)
			{
				// Shown without a caption, unlike the package scan errors.
				PWDebug.ShowException(ex);
			}
        }
        #endregion

		#region IQuaneVelDeviceInt Members

		/// <summary>
		/// Entry point of initialisation. AsyncResultFactory is initialised with the kernel before
		/// StartAction uses it. The work is then scheduled as ActionInitialise with the kernel's
		/// GUI thread invoker. The parameter wraps a new AsyncResult&lt;bool&gt; holding the
		/// caller's callback and state, an empty string and the kernel, and ActionInitialise casts
		/// its state back to exactly this type. The returned IAsyncResult is the one to pass to
		/// EndInitialise.
		/// </summary>
		IAsyncResult IQuaneVelDeviceInt.BeginInitialise(IQuaneVelKernel kernel, AsyncCallback callback, object state)
        {
			AsyncResultFactory.Initialize(kernel);

            return AsyncResultFactory.StartAction(
                new ActionParameterResult1<IQuaneVelKernel>(
                    new AsyncResult<bool>(
                        callback,
                        state
                        ),
                    "",
                    kernel
                    ),
                ActionInitialise,
                kernel.UserInterface.GUIThreadInvoker
                );
        }

        /// <summary>
        /// Hands the IAsyncResult from BeginInitialise to AsyncResultFactory.EndActionBool, which
        /// yields the bool outcome that ActionInitialise set on it.
        /// </summary>
        bool IQuaneVelDeviceInt.EndInitialise(IAsyncResult asyncResult)
        {
            return AsyncResultFactory.EndActionBool(asyncResult);
        }

		#endregion

		#region IQuaneVelDeviceInt Members


		/// <summary>
		/// Reports the LCID selected in m_MainLanguage, which ActionInitialise creates, so it
		/// depends on initialisation having run first.
		/// </summary>
		int IQuaneVelDeviceInt.Language
		{
			get { return m_MainLanguage.SelectedLCID; }
		}

		#endregion
		#endregion
	}
}

/*
 * Starts and stops the application. The constructor records the instance as the static current
 * application, builds system information and the default language, and loads options. Initialize
 * claims a named mutex for single-instance mode, or passes this process's arguments to a running
 * instance's hidden window. It then checks two component libraries and runs QuaneVelStartup, which
 * loads the SOLRIREL kernel from the registry, initialises it with the PWPO object, derives role
 * flags, handles the FDIPACKAGES and INITDB switches and calls the caller's startup delegate. Most
 * state lives in modGlobalVariables: the properties expose it and Shutdown clears it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using Microsoft.Win32;
using QuaneVel;
using QuaneVel.Interfaces;
using QuaneVel.Print;
using PWID;
using PWID.Enumerations;
using PWID.Exceptions;
using PWID.Interfaces;
using PWID.Intern.Interfaces;
using IxmeLix.FDI.Classes;
using IxmeLix.FDI.Classes.Data;
using IxmeLix5;

namespace QuaneVel
{
	/// <summary>
	/// The current instance is reachable through CurrentQuaneVelApplication; each constructor call
	/// overwrites that static field, so the last one built wins.
	/// </summary>
	public class clsQuaneVelApplication
	{
		/// <summary>
		/// Uses VB by-ref string marshalling. Initialize passes a null class name, so the match
		/// depends only on the window title; 0 means no window matched.
		/// </summary>
		[DllImport("user32", CharSet = CharSet.Auto, SetLastError = true)]
		private static extern int FindWindow([MarshalAs(UnmanagedType.VBByRefStr)] ref string lpClassName, [MarshalAs(UnmanagedType.VBByRefStr)] ref string lpWindowName);

		/// <summary>
		/// These events are raised only by the parameter Changed handlers, which QuaneVelStartup
		/// attaches near its end, so nothing fires before then.
		/// </summary>
		public event EventHandler RepresentationModeChanged;

		public event EventHandler DockedWindowViewChanged;

		public event EventHandler ProjectViewSortChanged;

		/// <summary>
		/// Order matters here: the system information must exist before clsLanguage is built from
		/// it, and options load last. The role flag array has six zero-based slots.
		/// </summary>
		public clsQuaneVelApplication(IQuaneVelFrameConnector frameconnector)
		{
			this.m_FrameConnector = null;
			this.m_KeyMain = null;
			this.m_InstanceCommunicationWindow = null;
			this.m_SingleinstanceMutex = null;
			this.m_UserRoleFlag = new bool[6U];
			this.m_FrameConnector = frameconnector;
			clsQuaneVelApplication.m_CurrentQuaneVelApplication = this;
			modGlobalVariables.QuaneVelSystemInformation = new clsSystemInformation();
			modGlobalVariables.MainLanguage = new clsLanguage(modGlobalVariables.QuaneVelSystemInformation, "PWLNG", "PWHLPGER.CHM", "ENG", "English", 1033);
			modOptions.LoadOptions();
		}

		public clsLanguage MainLanguage
		{
			get
			{
				return modGlobalVariables.MainLanguage;
			}
		}

		public List<clsAddinWrapper> AddinWrapperList
		{
			get
			{
				return modGlobalVariables.PWPO.AddinWrapperList;
			}
		}

		public static clsQuaneVelApplication CurrentQuaneVelApplication
		{
			get
			{
				return clsQuaneVelApplication.m_CurrentQuaneVelApplication;
			}
		}

		public bool DockedWindowView
		{
			get
			{
				return Conversions.ToBoolean(modGlobalVariables.ProgramParameterDockedWindowView.Value);
			}
			set
			{
				// The value is stored and saved to the registry only when it differs, so assigning
				// the current value writes nothing; change notification comes from the parameter's
				// Changed handler, not from this setter.
				if (Conversions.ToBoolean(modGlobalVariables.ProgramParameterDockedWindowView.Value) != value)
				{
					modGlobalVariables.ProgramParameterDockedWindowView.Value = value;
					modGlobalVariables.ProgramParameterDockedWindowView.SaveToRegistry();
				}
			}
		}

		public bool HardExit
		{
			get
			{
				// Before Initialize sets the main key the result is true. Afterwards ForceExit
				// under PWPO is read with a default of YES and compared after upper-casing, so
				// "yes" gives true and "NO" gives false.
				bool result = true;
				RegistryKey keyMain = this.m_KeyMain;
				if (keyMain != null)
				{
					result = (Operators.CompareString(Conversions.ToString(clsRegistry.GetRegValue(keyMain, "PWPO", "", "ForceExit", "YES")).ToUpper(), "YES", false) == 0);
				}
				return result;
			}
		}

		public frmInstanceCommunicationWindow InstanceCommunicationWindow
		{
			get
			{
				return this.m_InstanceCommunicationWindow;
			}
		}

		public QuaneVelEnumProjectViewSort ProgramParameterProjectViewSort
		{
			get
			{
				return (QuaneVelEnumProjectViewSort)modGlobalVariables.ProgramParameterProjectViewSort.Value;
			}
			set
			{
				// A differing value is stored, saved and the setter returns; assigning the value
				// already held raises ProjectViewSortChanged directly instead.
				if ((QuaneVelEnumProjectViewSort)modGlobalVariables.ProgramParameterProjectViewSort.Value != value)
				{
					modGlobalVariables.ProgramParameterProjectViewSort.Value = value;
					modGlobalVariables.ProgramParameterProjectViewSort.SaveToRegistry();
					return;
				}
				if (this.ProjectViewSortChanged != null)
				{
					this.ProjectViewSortChanged(this, new EventArgs());
				}
			}
		}

		public enumRepresentation ProgramParameterRepresentationMode
		{
			get
			{
				return (enumRepresentation)modGlobalVariables.ProgramParameterRepresentation.Value;
			}
			set
			{
				if ((enumRepresentation)modGlobalVariables.ProgramParameterRepresentation.Value != value)
				{
					modGlobalVariables.ProgramParameterRepresentation.Value = value;
					modGlobalVariables.ProgramParameterRepresentation.SaveToRegistry();
				}
			}
		}

		public clsProgramParameter ProgramParameterShowDTMErrorMessages
		{
			get
			{
				return modGlobalVariables.ProgramParameterShowDTMErrorMessages;
			}
		}

		public clsProgramParameter ProgramParameterSingleInstance
		{
			get
			{
				return modGlobalVariables.ProgramParameterSingleInstance;
			}
		}

		public clsProgramParameter ProgramParameterUseExternalCatalogScanner
		{
			get
			{
				return modGlobalVariables.ProgramParameterUseExternalCatalogScanner;
			}
		}

		public clsProgramParameter ProgramParameterUseUpdateService
		{
			get
			{
				return modGlobalVariables.ProgramParameterUseUpdateService;
			}
		}

		public clsProgramParameter ProgramParameterLanguage
		{
			get
			{
				return modGlobalVariables.ProgramParameterLanguage;
			}
		}

		/// <summary>
		/// These pass-throughs return globals that QuaneVelStartup fills and Shutdown sets to null,
		/// so they are null before startup and after shutdown.
		/// </summary>
		public IQuaneVelKernel2 SOLRIREL
		{
			get
			{
				return modGlobalVariables.SOLRIREL;
			}
		}

		public IQuaneVelAction SOLRIRELAction
		{
			get
			{
				return modGlobalVariables.SOLRIRELAction;
			}
		}

		public IQuaneVelUIKernel2 PWPO
		{
			get
			{
				return modGlobalVariables.PWPOUiKernel;
			}
		}

		public IQuaneVelUserAuthenticationInt PWUA
		{
			get
			{
				return modGlobalVariables.PWUA;
			}
		}

		public bool SandBoxMode
		{
			get
			{
				return modGlobalVariables.SandboxMode;
			}
		}

		public bool UserRoleFlag(int index)
		{
			// Zero-based; an index outside 0 to 5 throws IndexOutOfRangeException.
			return this.m_UserRoleFlag[index];
		}

		public bool UserRoleFlag(QuaneVelEnumUserRole userrole)
		{
			// Role values are read as one-based: value 1 reads slot 0 and value 5 reads slot 4,
			// which is true only for a user role of at least 5.
			return this.m_UserRoleFlag[(int)userrole - 1];
		}

		/// <summary>
		/// The cast requires the language parameter to be a clsProgramParameterLanguage, or it
		/// throws.
		/// </summary>
		private void ProgramParameterLanguage_Changed(object sender, EventArgs e)
		{
			((clsProgramParameterLanguage)modGlobalVariables.ProgramParameterLanguage).UpdateLanguage();
		}

		/// <summary>
		/// These three handlers relay a parameter's Changed event as this object's own event, with
		/// the application as sender.
		/// </summary>
		private void ProgramParameterDockedWindowView_Changed(object sender, EventArgs e)
		{
			if (this.DockedWindowViewChanged != null)
			{
				this.DockedWindowViewChanged(this, new EventArgs());
			}
		}

		private void ProgramParameterProjectViewSort_Changed(object sender, EventArgs e)
		{
			if (this.ProjectViewSortChanged != null)
			{
				this.ProjectViewSortChanged(this, new EventArgs());
			}
		}

		private void ProgramParameterRepresentation_Changed(object sender, EventArgs e)
		{
			if (this.RepresentationModeChanged != null)
			{
				this.RepresentationModeChanged(this, new EventArgs());
			}
		}

		/// <summary>
		/// Each step runs only while result is still OK, so the first failure fixes the returned
		/// code. A second instance that passed its arguments on returns OK without starting
		/// anything, and MainForm stays startform.
		/// </summary>
		public enumPWExitCode Initialize(Action<clsCmdLine> startup, Func<clsCmdLine, IWin32Window> wndstartup, IWin32Window startform, clsCmdLine cmdline)
		{
			enumPWExitCode result = enumPWExitCode.OK;
			modGlobalVariables.MainForm = startform;
			bool isFirstInstance = true;
			clsCmdLineEntry sandboxEntry = cmdline.GetCmdLineEntry("SANDBOX");
			string mutexId = "";
			PWDebug.InitializeLog4Net();
			this.m_KeyMain = modGlobalVariables.QuaneVelSystemInformation.KeyMain;
			AsyncResultNoResult.GUIThread = Thread.CurrentThread;
			// SANDBOX turns sandbox mode on whatever its value; a non-empty value also becomes the
			// mutex name and bypasses the registry single-instance setting.
			if (sandboxEntry != null)
			{
				modGlobalVariables.SandboxMode = true;
				if (!string.IsNullOrEmpty(sandboxEntry.Value))
				{
					mutexId = sandboxEntry.Value;
				}
			}
			// With no sandbox name, a nonzero SingleInstance setting picks the name: a fixed
			// identifier without a frame connector, else the connector's SingleMutexId. A zero
			// setting leaves it empty, which skips the mutex entirely.
			if (Operators.CompareString(mutexId, "", false) == 0)
			{
				clsProgramParameterSingleInstance singleInstanceParameter = new clsProgramParameterSingleInstance();
				singleInstanceParameter.ReadFromRegistry();
				if (Conversions.ToShort(singleInstanceParameter.Value) != 0)
				{
					if (this.m_FrameConnector == null)
					{
						mutexId = "{FB2174FA-FDAF-45E6-93F9-28415343E698}";
					}
					else
					{
						mutexId = this.m_FrameConnector.SingleMutexId;
					}
				}
			}
			if (Operators.CompareString(mutexId, "", false) != 0)
			{
				// Requesting initial ownership reports whether this process created the mutex; the
				// field keeps it alive until Shutdown closes it.
				this.m_SingleinstanceMutex = new Mutex(true, mutexId, out isFirstInstance);
				if (!isFirstInstance)
				{
					string className = null;
					// The title frmInstanceCommunicationWindow builds is the mutex name followed
					// by this same suffix, so both sides must use the same name.
					string windowName = mutexId + "######QUANEVEL######";
					int windowHandle = clsQuaneVelApplication.FindWindow(ref className, ref windowName);
					if (windowHandle != 0)
					{
						// Arguments from index 1 on are joined with single spaces and quotes are
						// not re-added, so args [exe, a, "b c"] are sent as "a b c".
						string arguments = "";
						string[] commandLineArgs = Environment.GetCommandLineArgs();
						int lastIndex = commandLineArgs.Length - 1;
						int i = 1;
						while (i <= lastIndex)
						{
							arguments = arguments + commandLineArgs[i] + " ";
							i++;
						}
						// If sending fails, this process carries on as the first instance; if no
						// window was found, it stays a second instance and starts nothing.
						if (!modInstance.SendDataToWindow(new IntPtr(windowHandle), arguments.TrimEnd(new char[0])))
						{
							isFirstInstance = true;
						}
					}
				}
			}
			if (isFirstInstance)
			{
				try
				{
					// A failed library check shows a message and gives ComponentLoadError, which
					// skips every later step.
					modIxmeLix.Check();
				}
				catch (Exception ex)
				{
					ProjectData.SetProjectError(ex);
					PWDebug.ShowMessage("QuaneVel was unable to load the dll <IXMELIX.DLL>. Please check your installation.\r\nIt is necessary that at least version 6.3.0.29 is installed on your system.");
					result = enumPWExitCode.ComponentLoadError;
					ProjectData.ClearProjectError();
				}
				if (result == enumPWExitCode.OK)
				{
					try
					{
						modPWID.Check();
					}
					catch (Exception ex2)
					{
						ProjectData.SetProjectError(ex2);
						PWDebug.ShowMessage("QuaneVel was unable to load the dll <DLL>. Please check your installation.\r\nIt is necessary that at least version 6.3.0.29 is installed on your system.");
						result = enumPWExitCode.ComponentLoadError;
						ProjectData.ClearProjectError();
					}
				}
				if (result == enumPWExitCode.OK)
				{
					result = this.QuaneVelStartup(startup, cmdline, mutexId);
				}
				if (result == enumPWExitCode.OK)
				{
					// wndstartup's form replaces startform as MainForm; a null return counts as a
					// component load error.
					modGlobalVariables.MainForm = wndstartup(cmdline);
					if (modGlobalVariables.MainForm == null)
					{
						result = enumPWExitCode.ComponentLoadError;
					}
				}
				if (result == enumPWExitCode.OK)
				{
					clsHelp.CheckOnlineHelp();
				}
			}
			return result;
		}

		public void SetNonModalProgress(IQuaneVelDescriptor desc, float progressvalue, string progressstatetext)
		{
			if (this.m_FrameConnector != null)
			{
				this.m_FrameConnector.SetNonModalProgress(desc, progressvalue, progressstatetext);
			}
		}

		/// <summary>
		/// The mutex, the kernel objects and the communication window are each released only if
		/// present, so a partial startup can be shut down. Kernel termination blocks through
		/// Begin/End before SharedVariables.Terminate and PWPO disposal.
		/// </summary>
		public void Shutdown()
		{
			if (this.m_SingleinstanceMutex != null)
			{
				this.m_SingleinstanceMutex.Close();
				this.m_SingleinstanceMutex = null;
			}
			// PWPOUiKernel is set only after TempFiles was created, so TempFiles can be disposed
			// here without its own check.
			if (this.PWPO != null)
			{
				if (modGlobalVariables.SOLRIRELInt != null)
				{
					IAsyncResult asyncResult = modGlobalVariables.SOLRIRELInt.BeginTerminate(null, null);
					if (asyncResult != null)
					{
						modGlobalVariables.SOLRIRELInt.EndTerminate(asyncResult);
					}
				}
				SharedVariables.Terminate();
				modGlobalVariables.PWPOUiKernel = null;
				modGlobalVariables.PWPO.Dispose();
				modGlobalVariables.PWPO = null;
				modGlobalVariables.SOLRIREL = null;
				modGlobalVariables.SOLRIRELError = null;
				modGlobalVariables.SOLRIRELInt = null;
				modGlobalVariables.SOLRIRELAction = null;
				modGlobalVariables.PWUA = null;
				modGlobalVariables.PWDB = null;
				modGlobalVariables.TempFiles.Dispose();
				modGlobalVariables.TempFiles = null;
			}
			if (this.m_InstanceCommunicationWindow != null)
			{
				this.m_InstanceCommunicationWindow.Close();
				this.m_InstanceCommunicationWindow.Dispose();
				this.m_InstanceCommunicationWindow = null;
			}
			modGlobalVariables.QuaneVelSystemInformation = null;
		}

		/// <summary>
		/// Returns OK, UserCancel or an error code. A QuaneVelExceptionUserCancel keeps a code
		/// already set and turns OK into UserCancel; any other exception shows a message and gives
		/// InternalError. Globals set before a failure remain for Shutdown to release.
		/// </summary>
		private enumPWExitCode QuaneVelStartup(Action<clsCmdLine> startup, clsCmdLine cmdline, string singleinstancemutexid)
		{
			enumPWExitCode result = enumPWExitCode.OK;
			try
			{
				IAsyncResult asyncResult = null;
				clsPWPO pwpo = null;
				string localMachineRegistryPath = modGlobalVariables.QuaneVelSystemInformation.LocalMachineRegistryPath;
				// Showing creates the window handle that other instances find by title, and the
				// window is then hidden.
				this.m_InstanceCommunicationWindow = new frmInstanceCommunicationWindow(singleinstancemutexid);
				this.m_InstanceCommunicationWindow.Show();
				this.m_InstanceCommunicationWindow.Visible = false;
				modGlobalVariables.TempFiles = new clsTempFile();
				// ApartmentThreadType, trimmed and upper-cased, selects MTA only when it equals
				// MTA; any other value, including a missing one, selects STA.
				if (Operators.CompareString(Strings.UCase(Strings.Trim(clsRegistry.GetRegValue(Registry.LocalMachine, localMachineRegistryPath, "", "ApartmentThreadType", "").ToString())), "MTA", false) == 0)
				{
					if (Thread.CurrentThread.GetApartmentState() != ApartmentState.MTA)
						Thread.CurrentThread.SetApartmentState(ApartmentState.MTA);
				}
				else
				{
					// Setting the state the thread already has is skipped: Mono refuses any
					// change on a started thread, even to the same state.
					if (Thread.CurrentThread.GetApartmentState() != ApartmentState.STA)
						Thread.CurrentThread.SetApartmentState(ApartmentState.STA);
				}
				// The stored language and the matching UI culture are applied before the kernel is
				// loaded.
				modGlobalVariables.MainLanguage.SetLanguage(Conversions.ToInteger(this.ProgramParameterLanguage.Value), false);
				DiagnosisInfo.SetLanguage(this.MainLanguage);
				Thread.CurrentThread.CurrentUICulture = new CultureInfo(this.MainLanguage.SelectedLCID);
				this.ProgramParameterLanguage.Changed += this.ProgramParameterLanguage_Changed;
				// clsPWPO serves as both PWPO and the UI kernel, and must exist before it is
				// passed to BeginInitialise below.
				pwpo = new clsPWPO(modGlobalVariables.QuaneVelSystemInformation, this, this.m_FrameConnector);
				modGlobalVariables.PWPO = pwpo;
				modGlobalVariables.PWPOUiKernel = modGlobalVariables.PWPO;
				clsShared.QuaneVelSystemInformation = modGlobalVariables.QuaneVelSystemInformation;
				clsShared.MainLanguage = this.MainLanguage;
				modGlobalVariables.SOLRIREL = null;
				// The object is created as described under the registry path and must implement
				// IQuaneVelKernel2 and IQuaneVelKernelInt; if either is missing, startup ends with
				// InternalError.
				object kernelObject = RuntimeHelpers.GetObjectValue(modAssemby.LoadObjectByReg(localMachineRegistryPath, "SOLRIREL", "IQuaneVelKernel"));
				if (kernelObject is IQuaneVelKernel2)
				{
					modGlobalVariables.SOLRIREL = (IQuaneVelKernel2)kernelObject;
				}
				else
				{
					throw new Exception("SOLRIREL does not implement IQuaneVelKernel2");
				}

				modGlobalVariables.SOLRIRELInt = (modGlobalVariables.SOLRIREL as IQuaneVelKernelInt);
				if (modGlobalVariables.SOLRIRELInt == null)
				{
					throw new Exception("SOLRIREL does not implement IQuaneVelKernelInt");
				}

				// Begin and End are called back to back, so this blocks until initialisation ends;
				// false means user cancel and a null IAsyncResult a failure.
				asyncResult = modGlobalVariables.SOLRIRELInt.BeginInitialise(modGlobalVariables.PWPO, null, null);
				if (asyncResult != null)
				{
					if (!modGlobalVariables.SOLRIRELInt.EndInitialise(asyncResult))
					{
						throw new QuaneVelExceptionUserCancel();
					}
				}
				else
				{
					throw new Exception("SOLRIREL Initialize failed (BeginInitialise returned null)");
				}

				modGlobalVariables.PWUA = modGlobalVariables.SOLRIRELInt.UserAuthentication;
				// Flags are cumulative: a role value of 3 sets slots 0 to 2 true and slots 3 and 4
				// false.
				this.m_UserRoleFlag[0] = ((int)PWUA.UserRole >= 1);
				this.m_UserRoleFlag[1] = ((int)PWUA.UserRole >= 2);
				this.m_UserRoleFlag[2] = ((int)PWUA.UserRole >= 3);
				this.m_UserRoleFlag[3] = ((int)PWUA.UserRole >= 4);
				this.m_UserRoleFlag[4] = ((int)PWUA.UserRole >= 5);
				// FDIPACKAGES needs a role of at least 5 and a non-empty value. Errors here are
				// shown and startup continues, except under BATCHMODE.
				clsCmdLineEntry cmdLineEntry = cmdline.GetCmdLineEntry("FDIPACKAGES");
				if (cmdLineEntry != null)
				{
					try
					{
						if ((int)PWUA.UserRole < 5)
						{
							result = enumPWExitCode.UserRoleError;
							throw new Exception(string.Format("Commandline parameter {0} requires user role Administrator.", "FDIPACKAGES"));
						}
						else
						{
							if (string.IsNullOrEmpty(cmdLineEntry.Value))
							{
								result = enumPWExitCode.CmdLineError;
								throw new Exception(string.Format("{0} must not be empty.", "FDIPACKAGES"));
							}
							else
							{
								// The raw value is split on commas outside quotes, and each
								// package is added on its own, so one failure does not stop the
								// rest.
								List<string> packagePaths = clsStringUtil.SplitRespectingQuotes(cmdLineEntry.RawValue, ',');
								string errorText = "";
								foreach (string packagePath in packagePaths)
								{
									clsFDIPackageAddResult addResult = clsFDIPackageHelper.FactoryAddFDIPackage(packagePath);
									if (addResult.Exception != null || (addResult.FailList != null && addResult.FailList.Count > 0))
									{
										// A line break is added only once text exists, so two
										// failed packages give two lines, each starting with
										// "Package" and its path, followed by the exception
										// message and any fail descriptions.
										errorText = errorText + ((Operators.CompareString(errorText, "", false) != 0) ? "\r\n" : "") + string.Format("Package \"{0}\" could not be added. Error:", packagePath);
										if (addResult.Exception != null)
										{
											errorText = errorText + " " + addResult.Exception.Message;
										}
										if (addResult.FailList != null && addResult.FailList.Count > 0)
										{
											foreach (clsFDIPackageAddFailDetails failDetails in addResult.FailList)
											{
												if (!string.IsNullOrEmpty(failDetails.ErrorDescription))
												{
													errorText = errorText + " " + failDetails.ErrorDescription;
												}
											}
										}
									}
								}
								if (Operators.CompareString(errorText, "", false) != 0)
								{
									result = enumPWExitCode.FDIPackageInstallError;
									throw new Exception(errorText);
								}
							}
						}
					}
					catch (Exception packageException)
					{
						// Under BATCHMODE the user cancel ends startup with the code set above, or
						// InternalError if none was set; otherwise startup continues and the code
						// is replaced by OK on success.
						ProjectData.SetProjectError(packageException);
						PWDebug.ShowMessage(string.Format("Error loading one or more FDI packages. Error:\\n{0}", packageException.Message));
						if (cmdline.GetCmdLineEntry("BATCHMODE") != null)
						{
							if (result == enumPWExitCode.OK)
							{
								result = enumPWExitCode.InternalError;
							}
							throw new QuaneVelExceptionUserCancel();
						}
						ProjectData.ClearProjectError();
					}
				}
				// INITDB also needs role 5; without it, batch runs end with UserRoleError and
				// other runs continue without database initialisation.
				bool initDatabase = cmdline.GetCmdLineEntry("INITDB") != null;
				if (initDatabase && (int)PWUA.UserRole < 5)
				{
					PWDebug.ShowMessage(string.Format("Commandline parameter {0} requires user role Administrator.", "INITDB"));
					if (cmdline.GetCmdLineEntry("BATCHMODE") != null)
					{
						result = enumPWExitCode.UserRoleError;
						throw new QuaneVelExceptionUserCancel();
					}
					else
					{
						initDatabase = false;
					}
				}
				// The device object list is built synchronously; only afterwards is the database
				// read from the kernel and PWPO initialised.
				asyncResult = modGlobalVariables.SOLRIRELInt.BeginInitialiseDeviceObjectList(initDatabase, null, null);
				if (asyncResult != null)
				{
					modGlobalVariables.SOLRIRELInt.EndInitialiseDeviceObjectList(asyncResult);
				}
				else
				{
					throw new Exception("SOLRIREL InitializeDeviceCatalogue failed (BeginInitialiseDeviceCatalogue returned null)");
				}

				modGlobalVariables.PWDB = SOLRIREL.Database;
				modGlobalVariables.PWPO.Initialize();
				clsShared.SOLRIREL = modGlobalVariables.SOLRIREL;
				// A missing IQuaneVelErrorHandler or IQuaneVelAction gives InternalError, leaving
				// the globals set earlier for Shutdown.
				modGlobalVariables.SOLRIRELError = (modGlobalVariables.SOLRIREL as IQuaneVelErrorHandler);
				if (modGlobalVariables.SOLRIRELError == null)
				{
					throw new Exception("SOLRIREL does not implement IQuaneVelErrorHandler");
				}
				modGlobalVariables.SOLRIRELAction = (modGlobalVariables.SOLRIREL as IQuaneVelAction);
				if (modGlobalVariables.SOLRIRELAction == null)
				{
					throw new Exception("SOLRIREL does not implement IQuaneVelAction");
				}

				((IPWLanguage)this.PWPO).Update();
				// Handlers are attached only here, so parameter changes made earlier raise none of
				// this class's events.
				modGlobalVariables.ProgramParameterDockedWindowView.Changed += this.ProgramParameterDockedWindowView_Changed;
				modGlobalVariables.ProgramParameterRepresentation.Changed += this.ProgramParameterRepresentation_Changed;
				modGlobalVariables.ProgramParameterProjectViewSort.Changed += this.ProgramParameterProjectViewSort_Changed;
				bool exclusiveAddin = false;
				bool forceAddin = false;
				string addinName = "";
				exclusiveAddin = (cmdline.GetCmdLineEntry("EXCLUSIVEADDIN") != null);
				forceAddin = (cmdline.GetCmdLineEntry("FORCEADDIN") != null);
				// ADDIN is read only when EXCLUSIVEADDIN or FORCEADDIN is present;
				// InitializedFinished receives the exclusive flag and the name.
				if (exclusiveAddin || forceAddin)
				{
					clsCmdLineEntry addinEntry = cmdline.GetCmdLineEntry("ADDIN");
					if (addinEntry != null)
					{
						addinName = addinEntry.Value;
					}
				}
				// The caller's startup delegate runs once the kernel is complete, then
				// InitializedFinished; an exception from either gives InternalError.
				startup(cmdline);
				pwpo.InitializedFinished(exclusiveAddin, addinName);
				result = enumPWExitCode.OK;
			}
			catch (QuaneVelExceptionUserCancel cancelException)
			{
				ProjectData.SetProjectError(cancelException);
				if (result == enumPWExitCode.OK)
				{
					result = enumPWExitCode.UserCancel;
				}
				ProjectData.ClearProjectError();
			}
			catch (Exception startupException)
			{
				ProjectData.SetProjectError(startupException);
				PWDebug.ShowMessage(string.Format("Error initialising QuaneVel. Error: {0}", startupException.Message));
				result = enumPWExitCode.InternalError;
				ProjectData.ClearProjectError();
			}
			return result;
		}

		public void SaveOptions()
		{
			modOptionsBase.SaveProgOptions();
		}

		private IQuaneVelFrameConnector m_FrameConnector;

		/// <summary>
		/// Set in Initialize; while null, HardExit returns true.
		/// </summary>
		private RegistryKey m_KeyMain;

		private frmInstanceCommunicationWindow m_InstanceCommunicationWindow;

		/// <summary>
		/// Held so other processes find the name taken; closed and cleared in Shutdown.
		/// </summary>
		private Mutex m_SingleinstanceMutex;

		/// <summary>
		/// Slot i is true when the user role value is at least i + 1; filled in QuaneVelStartup.
		/// </summary>
		private bool[] m_UserRoleFlag;

		/// <summary>
		/// Overwritten by each constructor call and not cleared by Shutdown.
		/// </summary>
		private static clsQuaneVelApplication m_CurrentQuaneVelApplication = null;
	}
}

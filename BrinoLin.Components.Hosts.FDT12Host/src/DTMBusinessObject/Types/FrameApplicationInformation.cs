namespace BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Types
{
    using System;
    using System.Runtime.InteropServices;
    using PrireLin.Services.Extensions.Fdt;
    using System.Collections;
    using System.IO;
    using System.Xml;
    using System.Diagnostics;

    using BrinoLin.Infrastructure.DesignByContract;
    using BrinoLin.Infrastructure.Logging;

    /// <summary>
    /// Identifies the hosting frame from the current process and holds flags that adapt host
    /// behaviour to it; the flags can be overridden later from module configuration.
    /// </summary>
    public sealed class FrameApplicationInformation
    {
        /// <summary>
        /// Settings starting with this prefix will be checked against the list of field names of this class
        /// </summary>
        private const string SettingPrefix = "FrameSpecific.";

        /// <summary>
        /// Settings starting with this prefix will be interpreted as filter selection
        /// </summary>
        private const string FilterSelectionPrefix = "Filter.";

        /// <summary>
        /// Managed mirror of the native basic process information block; field order and
        /// pointer-sized types must match the native layout for the query to fill it correctly.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct PROCESS_BASIC_INFORMATION
        {
            public IntPtr ExitStatus;
            public IntPtr PebBaseAddress;
            public IntPtr AffinityMask;
            public IntPtr BasePriority;
            public UIntPtr UniqueProcessId;
            public IntPtr InheritedFromUniqueProcessId;

            public int Size => Marshal.SizeOf(typeof(PROCESS_BASIC_INFORMATION));
        };

        /// <summary>
        /// Information class 0 passed to this call requests the basic process information block.
        /// </summary>
        [DllImport("NTDLL.DLL", SetLastError = true)]
        private static extern int NtQueryInformationProcess(IntPtr hProcess, int pic, ref PROCESS_BASIC_INFORMATION pbi, int cb, out int pSize);

        public string RawVersion;

        /// <summary>
        /// Name of frame - parsed from executable being called
        /// </summary>
        public string TechnicalFrameName;

        /// <summary>
        /// Name of frame - detected through heuristics
        /// </summary>
        public string ApplicationFrameName;

        /// <summary>
        /// Actual version of frame
        /// </summary>
        public readonly System.Version Version;

        /// <summary>
        /// Reported FDT version
        /// </summary>
        public FdtVersion FrameFdtVersion;

        /// <summary>
        /// Frames which don't provide a single-threaded single appdomain environment need remoting
        /// </summary>
        public bool NeedsRemoting;

        /// <summary>
        /// Frames which don't provide a single-threaded single appdomain environment must use mechanisms like lock for synchronizing resources
        /// </summary>
        public readonly bool HasDifferentGUIThreads;

        /// <summary>
        /// Some frames like to throw ExceptionFdtDTMError for user error messages - this option maps them to dialog boxes. Should not be combined with SendProgressOnCloseGui.
        /// </summary>
        public bool MapErrorMessagesToDialogs;

        /// <summary>
        /// Some frames (FdtContainer) work around a thread deadlock issue by pumping FDT progress events after they get the progress close event
        /// </summary>
        public bool SendProgressOnCloseGui;

        /// <summary>
        /// Some frames use periodic polling to query the current progress
        /// </summary>
        public bool SendProgressPeriodically;

        /// <summary>
        /// Some frames call PrepareToReleaseActiveX twice and will crash - this option caches the last call and sends it after an additional close request
        /// </summary>
        public bool DelayActiveXPrepareToRelease;

        /// <summary>
        /// Some frames don't expect that every UDTCreate called with an individual host transaction id is released individually
        /// </summary>
        public bool SingleTransactionCommunication;

        /// <summary>
        /// Some frames automatically call DisConnect, UserOfflineConfirm, Connect, UserOnlineConfirm periodically during connection, others don't.
        /// </summary>
        public bool AutoReconnect;

        /// <summary>
        /// Used by dtmInspector.
        /// </summary>
        public bool ClearControlMembersOnDispose;

        /// <summary>
        /// Some frames don't know about dtmschema paths but expect uri paths everhwere, like QuaneVel V4 (?)
        /// </summary>
        public bool SupportsDtmSchemaPaths;

        /// <summary>
        /// Most frames hate that anubis passes dtmschema paths through GetHostCapability and expect a dtmschema uri instead.
        /// This can be worked around by resetting host capabilities on every dtm operation
        /// </summary>
        public bool SupportsDtmSchemaPathUris;

        /// <summary>
        /// Some frames don't call anything, so overriding filters that might be defined/overridden in frame-adaptions.xml are ignored
        /// </summary>
        public IList OverrideFilters;

        /// <summary>
        /// Detects the frame, parses its version, sets default flags, then applies per-frame
        /// overrides; the defaults must come before the switch because each case changes only some
        /// flags.
        /// </summary>
        public FrameApplicationInformation()
        {
            // We want to know which frame we are talking with
            DetectFrame(out ApplicationFrameName, out TechnicalFrameName, out RawVersion);
            try
            {
                // removing special cases found in 'PC Configuration Program V1.00 Product Version 4.01.0.009'
                string vers = "0.0.0.0";
                // A null file version is left as 0.0.0.0.
                if (RawVersion != null)
                {
                    vers = RawVersion.Replace(',', '.');
                    vers = vers.Replace(" ", "");
                }
                // System.Version needs two to four numeric parts; anything else throws and lands
                // in the catch.
                this.Version = new System.Version(vers);
            }
            catch (System.Exception ex)
            {
                Log.Error(this, "Frame version could not be parsed to .NET Version type: " + RawVersion, ex);
                this.Version = new System.Version("0.0.0.0");
            }

            // Defaults assume the most demanding frame: remoting and differing GUI threads
            // enabled.
            AutoReconnect = true;
            NeedsRemoting = true;
            HasDifferentGUIThreads = true;
            SendProgressOnCloseGui = true;
            DelayActiveXPrepareToRelease = false;
            SingleTransactionCommunication = false;
            MapErrorMessagesToDialogs = false;
            ClearControlMembersOnDispose = false;
            SupportsDtmSchemaPaths = true;
            SupportsDtmSchemaPathUris = true;

            // Keys on the technical name, not the application name, so several products sharing
            // "FdtContainer" get identical adaptations.
            switch (TechnicalFrameName)
            {
                case "Quanevel":
                    SupportsDtmSchemaPathUris = false;
                    SendProgressOnCloseGui = false;
                    //Workaround for QuaneVel
                    HasDifferentGUIThreads = false;
                    break;

                case "PFTestFrame":
                    SendProgressOnCloseGui = false;
                    NeedsRemoting = false;
                    HasDifferentGUIThreads = false;
                    break;

                case "DtmWorksClient":
                case "FieldMate":
                    SupportsDtmSchemaPathUris = false;
                    SendProgressOnCloseGui = false;
                    HasDifferentGUIThreads = false;
                    NeedsRemoting = false;
                    break;

                case "FieldCare":
                    HasDifferentGUIThreads = false;
                    if (Version.Major < 12)
                        this.SupportsDtmSchemaPathUris = false;
                    break;

                // Explicitly restates the default to true.
                case "FdtContainer":
                    SendProgressOnCloseGui = true;
                    break;

                case "dtmInspector":
                    SendProgressPeriodically = true;
                    ClearControlMembersOnDispose = true;
                    break;

                case "ABB800xA":
                    SendProgressOnCloseGui = false;
                    DelayActiveXPrepareToRelease = true;
                    MapErrorMessagesToDialogs = true;
                    break;

                case "ABBCBF":
                    HasDifferentGUIThreads = false;
                    SingleTransactionCommunication = true;
                    SendProgressOnCloseGui = false;
                    NeedsRemoting = false;
                    break;

                // Keeps all defaults.
                case "ABBComposer":
                    break;

                case "HoneywellExperion":
                    HasDifferentGUIThreads = false;
                    SingleTransactionCommunication = true;
                    AutoReconnect = false;
                    NeedsRemoting = false;
                    break;
            }
        }

        /// <summary>
        /// Exact, case-sensitive comparison against the technical frame name; an empty list returns
        /// false.
        /// </summary>
        public bool TechnicalFrameIsOneOf(params string[] invariantNames)
        {
            foreach (string s in invariantNames)
                if (TechnicalFrameName == s)
                    return true;
            return false;
        }

        /// <summary>
        /// Keys starting with "FrameSpecific." set the public field of the same name by reflection;
        /// keys starting with "Filter." are collected as override filters. All other keys are
        /// ignored.
        /// </summary>
        public void UpdateSettingsFromModuleConfig(IDictionary config)
        {
            foreach (DictionaryEntry de in config)
            {
                string s = de.Key.ToString();
                if (s.StartsWith(SettingPrefix))
                {
                    // Replace removes every occurrence of the prefix, not only the leading one.
                    s = s.Replace(SettingPrefix, "");
                    // Only public instance fields can be found, and readonly fields such as
                    // Version are still set through reflection.
                    var field = typeof(FrameApplicationInformation).GetField(s);
                    if (field != null)
                    {
                        try
                        {
                            // Booleans use XML rules, so "true", "false", "1" and "0" are
                            // accepted; a bad value throws and is logged below.
                            if (field.FieldType == typeof(bool))
                                field.SetValue(this, XmlConvert.ToBoolean(de.Value.ToString()));
                            else if (field.FieldType == typeof(string))
                                field.SetValue(this, de.Value.ToString());
                            else if (field.FieldType == typeof(System.Version))
                                field.SetValue(this, new Version(de.Value.ToString()));
                            else
                                Log.Warn(this, "Variable of type " + field.FieldType + " is not supported: " + s + ". Setting ignored.");

                            // Logged for unsupported types too, then showing the unchanged value.
                            Log.Warn(this, "Frame-specific setting read from module config: " + s + ". Value: " + field.GetValue(this));
                        }
                        catch (System.Exception e)
                        {
                            Log.Warn(this, "Exception while reading frame-specific setting from module config: " + s, e);
                        }
                    }
                    else
                    {
                        Log.Warn(this, "Unknown frame specific adaption setting found: " + s + ". Setting ignored.");
                    }
                }
                else if (s.StartsWith(FilterSelectionPrefix))
                {
                    // Created on first filter entry, so OverrideFilters stays null when the
                    // configuration contains no filters.
                    OverrideFilters ??= new ArrayList();
                    OverrideFilters.Add(s.Replace(FilterSelectionPrefix, ""));
                }
            }
        }

        /// <summary>
        /// Returns the file version only when exactly one file matches; zero or several matches, or
        /// any error, give an empty string. FileVersion itself may be null.
        /// </summary>
        private static string FindExe(string searchPattern, string path)
        {
            try
            {
                var files = Directory.GetFiles(path, searchPattern);
                if (files.Length == 1)
                    return FileVersionInfo.GetVersionInfo(files[0]).FileVersion;
            }
            catch (System.Exception e)
            {
                Log.Warn(typeof(FrameApplicationInformation), "Exception while checking for file " + searchPattern + " in " + path, e);
            }
            return string.Empty;
        }

        /// <summary>
        /// Returns null when the native query fails or no process with the parent id exists any
        /// longer.
        /// </summary>
        private static Process GetParentProcess(IntPtr handle)
        {
            var pbi = new PROCESS_BASIC_INFORMATION();
            int returnLength;
            // A status of 0 means success; any other status leaves result null.
            int status = NtQueryInformationProcess(handle, 0, ref pbi, Marshal.SizeOf(pbi), out returnLength);
            var result = default(Process);
            if (status == 0)
            {
                try
                {
                    //if pbi.InheritedFromUniqueProcessId is a process our process was spawned by it, if not, we probably killed it and our pid
                    //was used by a different process, e.g. when anubis got overwhelemd by frame speed
                    result = Process.GetProcessById(pbi.InheritedFromUniqueProcessId.ToInt32());
                }
                catch (ArgumentException)
                {
                    return null;
                }
            }
            return result;
        }

        /// <summary>
        /// Maps the lower-cased executable name to an application name for display and a technical
        /// name that selects behaviour; unknown executables become FdtContainer under their own
        /// name.
        /// </summary>
        private static void DetectFrame(out string applicationFrameName, out string technicalFrameName, out string rawVersion)
        {
            var process = Process.GetCurrentProcess();
            // Starts with the host executable's version; only the QuaneVel case replaces it.
            rawVersion = process.MainModule.FileVersionInfo.FileVersion;
            var roleText = process.MainModule.FileVersionInfo.FileName.ToLower();
            var exeName = Path.GetFileNameWithoutExtension(roleText);
            var exePath = Path.GetFullPath(roleText);

            // Reference: Common FDT Frame Numbering
            switch (exeName)
            {
                // FieldCare maps to non-standard manufacturer id 0x0102
                case "fmpframe":  // http://www.endress.com/sites/default/files/BA01170S_0214_FieldCare_R4.2.8_EN.pdf
                    applicationFrameName = "FieldCare";
                    technicalFrameName = applicationFrameName;
                    break;

                case "quanevel":  // QuaneVel 3
                    applicationFrameName = "Quanevel";
                    technicalFrameName = applicationFrameName;

                    // Let's see if we can exchange frame.exe version number with QuaneVel version.exe version number
                    // http://www.quanevel.com/forum/viewtopic.php?f=7&t=2780
                    // http://www.quanevel.com/forum/viewtopic.php?f=2&t=5835
                    string version = FindExe("quanevelframe.exe", Path.GetDirectoryName(exePath));
                    // An empty string means no single frame executable was found, and the
                    // process's own version and name are kept.
                    if (version.Length > 0)
                    {
                        rawVersion = version;
                        // Once that executable is present, QuaneVel is handled like a generic
                        // container, so the Quanevel adaptations no longer apply.
                        technicalFrameName = "FdtContainer";
                    }
                    break;

                case "dtminspector":
                case "extaxc":
                case "extdtm2":
                case "extdtm":
                    applicationFrameName = "dtmInspector";
                    technicalFrameName = applicationFrameName;
                    break;

                // fdt1Surrogate belongs to Metso DNA (mapped to 0x42F6BA6A), but will be used for Invensys Foxboro Spectrum Field Maintenance (FSFM) AKA "Automation Application Engineer" AKA "AAIDE"
                case "fdt1surrogate":
                    applicationFrameName = "FdtContainer";
                    technicalFrameName = "FdtContainer";
                    
                    // The surrogate's real identity comes from its parent process; only the parent
                    // "aaide" changes the application name.
                    var parent = GetParentProcess(Process.GetCurrentProcess().Handle);
                    if (parent != null && !string.IsNullOrEmpty(parent.ProcessName))
                    {
                        switch (parent.ProcessName.ToLowerInvariant())
                        {
                            case "aaide": applicationFrameName = "InvensysArchestra"; break;
                        }
                    }
                    break;

                case "fdtcontainer":
                case "oem fdt surrogate":  // Possibly "Invensys FDT Frame 5"?
                case "oem fdt usercontrol host":  // "Invensys FDT Frame 5"
                case "ddp.engineeringdesktop":  // Omron ADPA Engineering Tool (ADPA ET), http://www.ia.omron.com/data_pdf/data_sheet/v808e2.pdf , based on FdtFreeframe
                    applicationFrameName = "FdtContainer";
                    technicalFrameName = "FdtContainer";
                    break;

                case "dtmworksclient":
                case "fa.fdtcataloghelper":
                    applicationFrameName = "FieldMate";
                    technicalFrameName = "DtmWorksClient";
                    break;

                case "fmfdtcontainer":  // FieldMate Pro 4
                    applicationFrameName = "FieldMate";
                    technicalFrameName = applicationFrameName;
                    break;

                case "cbf":
                    applicationFrameName = "ABBCBF";
                    technicalFrameName = applicationFrameName;
                    break;

                case "devicemanagementserver":
                case "afwworkplaceapplication":  // ABB 800xA
                    applicationFrameName = "ABB800xA";
                    technicalFrameName = applicationFrameName;
                    break;

                case "vwnt":
                case "composer":
                case "composermelody":
                case "abbcontrolwindow":  // ABB Composer Client
                    applicationFrameName = "ABBComposer";
                    technicalFrameName = applicationFrameName;
                    break;

                case "smartvis":
                    applicationFrameName = "ABBSmartVis";
                    technicalFrameName = applicationFrameName;
                    break;

                case "deviceaccess":
                    applicationFrameName = "InvensysDeviceAccess";
                    technicalFrameName = applicationFrameName;
                    break;

                case "pdmprocess":
                    applicationFrameName = "PDM";
                    technicalFrameName = applicationFrameName;
                    break;

                case "dcctestclient":
                    applicationFrameName = "DCCTestClient";
                    technicalFrameName = applicationFrameName;
                    break;

                case "testframeserver":
                    applicationFrameName = "PFTestFrame";
                    technicalFrameName = applicationFrameName;
                    break;

                // We just know, that this application uses more than one fixed thread, but is's not known which ones.
                case "hcmclient":
                    applicationFrameName = "HoneywellExperion";
                    technicalFrameName = applicationFrameName;
                    break;

                case "aaide":
                    applicationFrameName = "InvensysArchestra";
                    technicalFrameName = applicationFrameName;
                    break;

                case "fdtframe":
                    applicationFrameName = "MetsoDNA";
                    technicalFrameName = "FdtContainer";
                    break;

                case "ra.ftac.client":
                case "ra.ftac.pdc.field":  // http://samplecontent.rockwellautomation.com/pdf/1788/1788-GU001_-EN-P.pdf
                    applicationFrameName = "RockwellFTAC";
                    technicalFrameName = "FdtContainer";
                    break;

                case "unityxl":  // http://www.schneider-electric.com/site/dam/SE_Site/software-engineering-and-commissioning-tools/unity-pro/formats/88af48ff0d55b4a0c12575f200492d91-FED0112001ENUnityDTM.pdf
                    applicationFrameName = "SchneiderUnity";
                    technicalFrameName = "FdtContainer";
                    break;

                // Unknown executables keep their name for display but get generic container
                // behaviour.
                default:
                    applicationFrameName = exeName;
                    technicalFrameName = "FdtContainer";
                    break;
            }
        }
    }
}

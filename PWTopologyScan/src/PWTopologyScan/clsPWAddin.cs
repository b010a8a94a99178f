/*
 * Connects the topology scan add-in to the host: it adds an "Advanced Scan" menu entry and maps
 * user-interface requests to control names. InitializeObject reads settings from the current-user
 * and local-machine registry, builds the device assignment list from the catalogue, derives role
 * flags and subscribes to catalogue-scan and project-node events, which UnloadObject removes
 * again. A project menu entry carries its node as "SYSTEMTAG=<id>" in typinfo, and
 * CreateScanEngine parses that back to find the node to scan. Localized strings are cached per key
 * under a lock, and the MasterConfiguration and UseGenericDTM setters write their values back to
 * the registry.
 */
using System;
using System.Collections.Generic;
using Microsoft.Win32;
using PWBaseAddin.BaseClasses;
using PWBaseAddin.TopologyScan.Classes;
using PWBaseAddin.TopologyScan.Interfaces;
using PWID;
using PWID.Classes;
using PWID.Enumerations;
using PWID.EventArgs;
using PWID.Interfaces;
using IxmeLix.Language.Classes;
using IxmeLix5;
namespace PWTopologyScan;

public class clsPWAddin : clsPWBaseAddin, IAddinTopologyExtension
{
    /// <summary>
    /// Read from the local-machine value ShowAllDevices in InitializeObject (default NO) and
    /// exposed through IAddinTopologyExtension.
    /// </summary>
    protected bool m_ShowAllDevices;
    private const string CSYSTEMTAG = "SYSTEMTAG";
    /// <summary>
    /// When typinfo equals this exact string, CreateScanEngine starts an automatic scan with no
    /// project node.
    /// </summary>
    private const string CAUTMATIC = "19FC389E-F286-4756-BF62-D7D4AD3DF9EA";
    private IQuaneVelSystemInformation m_QuaneVel;
    private clsLanguage m_MainLanguage;
    private Language m_Language;
    /// <summary>
    /// Guards m_LanguageStrings, so concurrent GetString calls cannot add the same key twice.
    /// </summary>
    private object m_LockObject = new object();
    /// <summary>
    /// Caches translated strings by item key; OnLanguage empties it so that later lookups use the
    /// new language.
    /// </summary>
    private Dictionary<string, string> m_LanguageStrings = new Dictionary<string, string>();
    /// <summary>
    /// Caption of the menu entry; OnLanguage replaces it with the translated text.
    /// </summary>
    private string m_AdvancedScanStr = "Advanced Scan";
    private enumUseGenericDtm m_UseGenericDTM = enumUseGenericDtm.UseIfAvailable;
    private enumMasterConfiguration m_MasterConfiguration;
    private clsDeviceAssignmentList m_DeviceAssignmentList;
    private bool m_DoSafeCopy = true;
    /// <summary>
    /// Entry i is true when the user role is at least i+1, so role 3 gives true, true, true, false,
    /// false; SetMenu reads entry 2.
    /// </summary>
    private bool[] m_UserFlags = new bool[5];
    /// <summary>
    /// Gates the StartProject menu entry in SetMenu.
    /// </summary>
    private bool m_ShowFormsUI;
    protected bool m_Add100PercentMatch = true;
    protected bool m_DoHardwareIdent = true;
    protected bool m_SupportUpdateManager = true;

    public clsPWAddin()
      : base("{626AE439-775D-46E1-AC37-260AED5E0561}")
    {
        SetQuaneVelDescriptor("6.3.0.29");
        SetQuaneVelInformation("Topology Scan Addin", "QuaneVel topology scan addin", null, "QuaneVel Consortium e.V.", null);
    }

    /// <summary>
    /// The assignment list and string cache are released only when disposing is true, but the list
    /// reference is dropped on both paths.
    /// </summary>
    protected override bool Dispose(bool disposing)
    {
        if (disposing)
        {
            if (m_DeviceAssignmentList != null)
            {
                m_DeviceAssignmentList.Dispose();
            }
            m_LanguageStrings.Clear();
        }
        m_DeviceAssignmentList = null;
        return base.Dispose(disposing);
    }

    /// <summary>
    /// The StartProject entry is tagged "FORMSCONTROL" so that GetUserInterfaceControlName opens
    /// the Forms control for it. For the Project menu, a null node means the root entry, which is
    /// enabled only for role flag 2 with at least one project item. A node whose first child is a
    /// Device gets an entry whose typinfo is, for example, "SYSTEMTAG=N1" for id N1. A node without
    /// children gets no entry.
    /// </summary>
    protected override void SetMenu(List<QuaneVelMenuItem> menu, QuaneVelEnumMenuTyp typ, IQuaneVelProjectNode node)
    {
        switch (typ)
        {
            case QuaneVelEnumMenuTyp.StartProject:
                if (!m_ShowFormsUI) break;
                menu.Add(new QuaneVelMenuItem(true, m_AdvancedScanStr, false, true, null, null, QuaneVelEnumUserinterfaceType.Userinterface, "FORMSCONTROL"));
                break;
            case QuaneVelEnumMenuTyp.Project:
                {
                    var showItem = true;
                    var typInfo = "";
                    var enabled = m_UserFlags[2];
                    if (node == null)
                    {
                        if (enabled)
                        {
                            enabled = UIKernel.QuaneVelKernel.Project.Collection.Count > 0;
                        }
                    }
                    else if (node.Children.Count > 0)
                    {
                        // Only the first child is checked, so a node whose first child is a device
                        // shows the entry whatever its later children are.
                        showItem = node.Children[0].NodeTyp == QuaneVelEnumProjectNodeTyp.Device;
                        if (showItem)
                        {
                            typInfo = "SYSTEMTAG=" + node.Id;
                        }
                    }
                    else
                    {
                        showItem = false;
                    }
                    if (showItem)
                    {
                        menu.Add(new QuaneVelMenuItem(true, m_AdvancedScanStr, false, enabled, null, null, QuaneVelEnumUserinterfaceType.Userinterface, typInfo));
                    }
                    break;
                }
        }
    }

    /// <summary>
    /// Userinterface requests open the WPF control as a modal window, unless WPF is unsupported or
    /// typinfo is "FORMSCONTROL", in which case they open the Forms control.
    /// TopologyScanUserinterface returns an empty information object. The options request picks the
    /// WPF or Forms options control, shown non-modally. Any other type falls through to the base
    /// class.
    /// </summary>
    protected override QuaneVelUserInterfaceInformation
      GetUserInterfaceControlName(QuaneVelEnumUserinterfaceType typ, string typinfo)
    {
        QuaneVelUserInterfaceInformation userInterfaceInformation = null;
        switch (typ)
        {
            case QuaneVelEnumUserinterfaceType.Userinterface:
                if (WPFControlUISupported && typinfo != "FORMSCONTROL")
                {
                    userInterfaceInformation = new QuaneVelUserInterfaceInformation("PWTopologyScan.ctrlUIWPFTopologyScan", QuaneVelEnumWindowDisplayTyp.Modal);
                    break;
                }
                userInterfaceInformation = new QuaneVelUserInterfaceInformation("PWTopologyScan.ctrlTopologyScan", QuaneVelEnumWindowDisplayTyp.MessageBox);
                break;
            case QuaneVelEnumUserinterfaceType.TopologyScanUserinterface:
                userInterfaceInformation = new QuaneVelUserInterfaceInformation();
                break;
            default:
                if (typ == QuaneVelEnumUserinterfaceType.TopologyScanOptionsUserinterface)
                {
                    userInterfaceInformation = !WPFControlUISupported ? new QuaneVelUserInterfaceInformation("PWTopologyScan.ctrlOptions", QuaneVelEnumWindowDisplayTyp.NotModalVisible) : new QuaneVelUserInterfaceInformation("PWTopologyScan.ctrlUIWPFOptions", QuaneVelEnumWindowDisplayTyp.NotModalVisible);
                    break;
                }
                userInterfaceInformation = base.GetUserInterfaceControlName(typ, typinfo);
                break;
        }
        return userInterfaceInformation;
    }

    protected override bool InitializeObject()
    {
        IQuaneVelKernel quanevelKernel = UIKernel.QuaneVelKernel;
        IQuaneVelAction action = quanevelKernel.Action;
        IQuaneVelProject project = quanevelKernel.Project;
        var useGenericDtmSetting = "";
        m_QuaneVel = quanevelKernel.UserInterface.SystemInformation;
        m_MainLanguage = new clsLanguage(m_QuaneVel, "PWTOPOLOGYSCANLNG", "PWTOPOLOGYSCANENG.CHM");
        m_Language = new Language(m_QuaneVel.Path, "PWTOPOLOGYSCANLNG", "ENG", "English", 1033, null);
        // Missing values default to "1". After trimming, "0" gives DontUse, "2" gives Use, and "1"
        // or any unknown text gives UseIfAvailable.
        useGenericDtmSetting = ((string)clsRegistry.GetRegValue(Registry.CurrentUser, m_QuaneVel.CurrentUserRegistryPath + "\\Settings", "{626AE439-775D-46E1-AC37-260AED5E0561}", "UseGenericDTM", "1")).Trim();
        switch (useGenericDtmSetting)
        {
            case "0":
                m_UseGenericDTM = enumUseGenericDtm.DontUse;
                break;
            case "2":
                m_UseGenericDTM = enumUseGenericDtm.Use;
                break;
            case "1":
                m_UseGenericDTM = enumUseGenericDtm.UseIfAvailable;
                break;
            default:
                m_UseGenericDTM = enumUseGenericDtm.UseIfAvailable;
                break;
        }
        // An absent value reads as "", which, like any text other than "1" or "2", selects
        // UsePlugged.
        switch (((string)clsRegistry.GetRegValue(Registry.CurrentUser, m_QuaneVel.CurrentUserRegistryPath + "\\Settings", "{626AE439-775D-46E1-AC37-260AED5E0561}", "MasterConfiguration", "")).Trim())
        {
            case "1":
                m_MasterConfiguration = enumMasterConfiguration.UseConfigured;
                break;
            case "2":
                m_MasterConfiguration = enumMasterConfiguration.Ignore;
                break;
            default:
                m_MasterConfiguration = enumMasterConfiguration.UsePlugged;
                break;
        }
        // The comparison ignores case, so "yes" also enables it; any other text disables it.
        m_DoSafeCopy = clsRegistry.GetRegValue(Registry.LocalMachine, m_QuaneVel.LocalMachineRegistryPath + "PWADDIN", Id, "DoSafeCopy", "YES").ToString().ToUpper() == "YES";
        // Built once here and built again on each catalogue scan event, so it follows the current
        // catalogue.
        m_DeviceAssignmentList = new clsDeviceAssignmentList(m_QuaneVel.CommonAppSettingsPath, UIKernel.QuaneVelKernel.Catalogue.Collection);
        // Thresholds are cumulative: a role value of 4 sets flags 0 to 3 and leaves flag 4 false.
        m_UserFlags[0] = (int)quanevelKernel.UserRole >= 1;
        m_UserFlags[1] = (int)quanevelKernel.UserRole >= 2;
        m_UserFlags[2] = (int)quanevelKernel.UserRole >= 3;
        m_UserFlags[3] = (int)quanevelKernel.UserRole >= 4;
        m_UserFlags[4] = (int)quanevelKernel.UserRole >= 5;
        // These three switches follow the same rule as DoSafeCopy: only a value equal to YES,
        // ignoring case, turns them on. ShowAllDevices defaults to off and the others to on.
        m_ShowAllDevices = clsRegistry.GetRegValue(Registry.LocalMachine, m_QuaneVel.LocalMachineRegistryPath + "PWADDIN", "{626AE439-775D-46E1-AC37-260AED5E0561}", "ShowAllDevices", "NO").ToString().ToUpper() == "YES";
        m_Add100PercentMatch = clsRegistry.GetRegValue(Registry.LocalMachine, m_QuaneVel.LocalMachineRegistryPath + "PWADDIN", "{626AE439-775D-46E1-AC37-260AED5E0561}", "Add100PercentMatch", "YES").ToString().ToUpper() == "YES";
        m_DoHardwareIdent = clsRegistry.GetRegValue(Registry.LocalMachine, m_QuaneVel.LocalMachineRegistryPath + "PWADDIN", "{626AE439-775D-46E1-AC37-260AED5E0561}", "DoHardwareIdent", "YES").ToString().ToUpper() == "YES";
        m_SupportUpdateManager = clsRegistry.GetRegValue(Registry.LocalMachine, m_QuaneVel.LocalMachineRegistryPath + "PWADDIN", "{626AE439-775D-46E1-AC37-260AED5E0561}", "SupportUpdateManager", "YES").ToString().ToUpper() == "YES";
        // One handler serves both node events; UnloadObject must remove exactly these
        // subscriptions.
        if (action != null)
        {
            action.ScanDeviceCatalogueEvent += Action_ScanDeviceCatalogueEvent;
        }
        if (project != null)
        {
            project.AddProjectNodeEvent += Project_AddRemoveProjectNodeEvent;
            project.RemoveProjectNodeEvent += Project_AddRemoveProjectNodeEvent;
        }
        return true;
    }

    /// <summary>
    /// The cache is cleared before the null check, so stale text is discarded even when the method
    /// returns early. Before InitializeObject has created m_MainLanguage, the method returns early
    /// and the caption keeps its English default.
    /// </summary>
    protected override void OnLanguage()
    {
        base.OnLanguage();
        m_LanguageStrings.Clear();
        if (m_MainLanguage == null)
        {
            return;
        }       

        var section = "clsAddin";
        m_MainLanguage.SetLanguageLcid(Language);
        m_Language.SetLanguageLCID(Language);
        m_AdvancedScanStr = m_MainLanguage.GetString(section, "AdvancedScan", "Advanced Scan");
    }

    /// <summary>
    /// Opens a modal topology scan window only for TopologyScanUserinterface, under a new guid that
    /// it returns. Other types return "". If showing the window throws, the exception is displayed
    /// and the guid, already assigned, is still returned.
    /// </summary>
    protected override string OnStartApplication(QuaneVelEnumUserinterfaceType typ, string typinfo)
    {
        var guid = "";
        try
        {
            PWDebug.TraceIn();
            if (typ == QuaneVelEnumUserinterfaceType.TopologyScanUserinterface)
            {
                guid = clsGuid.GetGuid();
                UIKernel.BeginShowModalWindow(guid, UIKernel, QuaneVelEnumUserinterfaceType.TopologyScanUserinterface, "", null, null, null);
            }
            PWDebug.TraceOut();
        }
        catch (Exception ex)
        {
            PWDebug.ShowException(ex);
        }
        return guid;
    }

    /// <summary>
    /// If the base class refuses to unload, it returns false at once and nothing here is torn down.
    /// Otherwise it removes the event handlers added in InitializeObject and releases the main
    /// language object.
    /// </summary>
    protected override bool UnloadObject()
    {
        var ret = base.UnloadObject();
        if (!ret)
        {
            return false;
        }
        if (UIKernel != null)
        {
            var kernel = UIKernel.QuaneVelKernel;
            if (kernel != null)
            {
                var action = kernel.Action;
                var project = kernel.Project;
                if (action != null)
                {
                    action.ScanDeviceCatalogueEvent -= Action_ScanDeviceCatalogueEvent;
                }
                if (project != null)
                {
                    project.AddProjectNodeEvent -= Project_AddRemoveProjectNodeEvent;
                    project.RemoveProjectNodeEvent -= Project_AddRemoveProjectNodeEvent;
                }
            }
        }
        m_QuaneVel = null;
        if (m_MainLanguage != null)
        {
            m_MainLanguage.Dispose();
            m_MainLanguage = null;
        }
        return true;
    }

    internal IQuaneVelSystemInformation QuaneVel
    {
        get { return m_QuaneVel; }
    }

    internal Language LanguageWpf
    {
        get { return m_Language; }
    }

    /// <summary>
    /// Uses the enum member name as the lookup key and its description as the fallback text.
    /// </summary>
    internal string GetString(enumLanguageId id, params string[] fillitems)
    {
        return GetString(id.ToString(), id.GetDescription(), fillitems);
    }

    /// <summary>
    /// The first call for a key reads it from the "Strings" section and caches it, and later calls
    /// reuse the cached text until OnLanguage clears the cache. After disposal the text is ""
    /// before fill items are applied.
    /// </summary>
    internal string GetString(string item, string defvalue, params string[] fillitems)
    {
        var text = "";
        if (!IsDisposed)
        {
            lock (m_LockObject)
            {
                if (!m_LanguageStrings.ContainsKey(item))
                {
                    text = m_MainLanguage.GetString("Strings", item, defvalue);
                    m_LanguageStrings.Add(item, text);
                }
                else
                {
                    text = m_LanguageStrings[item];
                }
            }
        }
        
        if (fillitems != null)
        {
            text = IxmeLix.Language.Classes.Language.FillString(text, fillitems);
        }

        return text;
    }

    /// <summary>
    /// If typinfo equals CAUTMATIC, it builds an automatic scan with no node. Otherwise it runs a
    /// manual scan on the node named by the SYSTEMTAG pair, or with a null node when there is no
    /// tag. The sort order comes from the ProjectViewSort program parameter, with the enum default
    /// given as the fallback.
    /// </summary>
    internal clsScanEngine CreateScanEngine(string typinfo)
    {
        IQuaneVelProjectNode node = null;
        var manualScan = true;
        if (typinfo == CAUTMATIC)
        {
            manualScan = false;
        }
        else
        {
            var systemTag = GetSystemTagFromUiType(typinfo);
            if (systemTag != "")
            {
                node = UIKernel.QuaneVelKernel.Project.GetProjectNode(systemTag);
            }
        }
        var sortOrder = ToolFunctions.ParseEnum(((IQuaneVelProgramParameter2)UIKernel.ProgramParameter).GetParameterItem("ProjectViewSort"), default(QuaneVelEnumProjectViewSort));
        return new clsScanEngine(this, node, manualScan, m_SupportUpdateManager, sortOrder);
    }

    /// <summary>
    /// Splits typinfo into "|"-separated pieces and each piece at "=", and returns the text after
    /// SYSTEMTAG=, so the last matching piece wins. For "SYSTEMTAG=N1" it returns "N1"; without a
    /// match it returns "". The loop ends only because NextString consumes the pieces from the ref
    /// string.
    /// </summary>
    internal static string GetSystemTagFromUiType(string typinfo)
    {
        var result = "";
        while (typinfo != "")
        {
            var separator = "";
            var item = clsStringUtil.NextString(ref typinfo, "|", ref separator, true);
            if (item != "" && clsStringUtil.NextString(ref item, "=", ref separator, true) == CSYSTEMTAG)
            {
                result = item;
            }
        }
        return result;
    }

    internal clsLanguage MainLanguage
    {
        get { return m_MainLanguage; }
    }

    /// <summary>
    /// Rebuilds the assignment list against the freshly scanned catalogue; any exception is
    /// displayed and not passed back to the event source.
    /// </summary>
    private void Action_ScanDeviceCatalogueEvent(object sender, QuaneVelEventActionBaseArgs e)
    {
        try
        {
            PWDebug.TraceIn();
            m_DeviceAssignmentList = new clsDeviceAssignmentList(m_QuaneVel.CommonAppSettingsPath, UIKernel.QuaneVelKernel.Catalogue.Collection);
            PWDebug.TraceOut();
        }
        catch (Exception ex)
        {
            PWDebug.ShowException(ex);
        }
    }

    /// <summary>
    /// A device being added or removed can change whether its parent shows the entry, so that
    /// parent's Project menu is refreshed. For any other node, null is passed, which SetMenu treats
    /// as the root entry.
    /// </summary>
    private void Project_AddRemoveProjectNodeEvent(object sender, QuaneVelEventActionProjectNodeArgs e)
    {
        IQuaneVelProjectNode parentToRefresh = null;
        if (e.ProjectNode != null && e.ProjectNode.NodeTyp == QuaneVelEnumProjectNodeTyp.Device && e.ProjectNode.Parents != null && e.ProjectNode.Parents.Count > 0)
        {
            parentToRefresh = e.ProjectNode.Parents[0];
        }
        OnMenuChangedEvent(QuaneVelEnumMenuTyp.Project, parentToRefresh);
    }

    string IAddinTopologyExtension.GetString(enumLanguageId langid)
    {
        return GetString(langid);
    }

    public clsDeviceAssignmentList DeviceAssignmentList
    {
        get { return m_DeviceAssignmentList; }
    }

    /// <summary>
    /// The setter stores the enum's integer value under the same value name that InitializeObject
    /// reads.
    /// </summary>
    public enumMasterConfiguration MasterConfiguration
    {
        get { return m_MasterConfiguration; }
        set
        {
            m_MasterConfiguration = value;
            clsRegistry.SetRegValue(Registry.CurrentUser, m_QuaneVel.CurrentUserRegistryPath + "\\Settings", "{626AE439-775D-46E1-AC37-260AED5E0561}", "MasterConfiguration", ((int)m_MasterConfiguration).ToString());
        }
    }

    /// <summary>
    /// Persisted like MasterConfiguration, as the enum's integer value under UseGenericDTM.
    /// </summary>
    public enumUseGenericDtm UseGenericDTM
    {
        get { return m_UseGenericDTM; }
        set
        {
            m_UseGenericDTM = value;
            clsRegistry.SetRegValue(Registry.CurrentUser, m_QuaneVel.CurrentUserRegistryPath + "\\Settings", "{626AE439-775D-46E1-AC37-260AED5E0561}", "UseGenericDTM", ((int)m_UseGenericDTM).ToString());
        }
    }

    bool IAddinTopologyExtension.ShowAllDevices
    {
        get { return m_ShowAllDevices; }
    }

    bool IAddinTopologyExtension.Add100PercentMatch
    {
        get { return m_Add100PercentMatch; }
    }

    bool IAddinTopologyExtension.DoHardwareIdent
    {
        get { return m_DoHardwareIdent; }
    }

    /// <summary>
    /// Fixed to true; unlike the other flags, no registry value controls it.
    /// </summary>
    bool
      IAddinTopologyExtension.AutoDisconnectAfterScan
    {
        get { return true; }
    }

    bool IAddinTopologyExtension.DoSafeCopy
    {
        get { return m_DoSafeCopy; }
    }
}

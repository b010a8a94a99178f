/*
 * Describes one add-in from registry values and loads or unloads it through the shared add-in list
 * in modGlobalVariables.PWPO. The constructor reads the state first from the PWADDIN_SETTINGS
 * section under the system registry path, and otherwise from the add-in's own State value. Setting
 * AddinState writes to PWADDIN_SETTINGS, so that entry takes priority on the next construction.
 * Every load query looks the add-in up by Id.
 */
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using IxmeLix5;
using System;
using Microsoft.Win32;

namespace QuaneVel
{
public class clsAddinDesc
{

    private string m_RegSection;
    private string m_RegBasePath;
    private int m_AddinState;
    private string m_Id;
    private string m_Name;
    private string m_Manufacturer;
    private bool m_ProtectedFlag;
    private long m_VersionNumber;
    public clsAddinDesc(string addinid, string regbasepath, long versionnumber)
    {
        
        // These defaults remain for any field not filled below, so m_ProtectedFlag stays false for
        // add-ins that are not internal.
        m_RegSection = "";
        m_RegBasePath = "";
        m_AddinState = -1;
        m_Id = "";
        m_Name = "";
        m_Manufacturer = "";
        m_ProtectedFlag = false;
        m_VersionNumber = 0;

        // First the PWPO-internal Addins
        object value = IxmeLix5.clsRegistry.GetRegValue(Registry.LocalMachine, modGlobalVariables.QuaneVelSystemInformation.LocalMachineRegistryPath, "PWADDIN_SETTINGS", addinid);
        if (value == null)
        {
            // Fallback used when PWADDIN_SETTINGS has no entry named after this add-in.
            value = IxmeLix5.clsRegistry.GetRegValue(Registry.LocalMachine, regbasepath, addinid, "State");
        }
        // The empty value name reads the key's default value as the display name, giving an empty
        // string when it is missing.
        m_Name = Conversions.ToString(IxmeLix5.clsRegistry.GetRegValue(Registry.LocalMachine, regbasepath, addinid, "", ""));

        m_Manufacturer = Conversions.ToString(IxmeLix5.clsRegistry.GetRegValue(Registry.LocalMachine, regbasepath, addinid, "Manufacturer", ""));
        m_Id = addinid;
        m_RegBasePath = regbasepath;
        // RegSection must be assigned before the protected-flag lookup below, because that lookup
        // reads it.
        m_RegSection = addinid;
        m_AddinState = Conversions.ToInteger(value);
        m_VersionNumber = versionnumber;
        // Now get the internal/protected flag
        if (clsAddinWrapper.IsInternalAddin(addinid))
        {
            // The flag is true only when Protected equals 1; a missing value defaults to 0 and
            // leaves it false.
            m_ProtectedFlag = Operators.ConditionalCompareObjectEqual(IxmeLix5.clsRegistry.GetRegValue(Registry.LocalMachine, regbasepath, RegSection, "Protected", 0), 1, false);
        }

    }



    public string Id
    {
        get
        {
            return m_Id;
        }
    }

    public string RegBasePath
    {
        get
        {
            return m_RegBasePath;
        }
    }
    public string RegSection
    {
        get
        {
            return m_RegSection;
        }
    }

    public int AddinState
    {
        get
        {
            return m_AddinState;
        }
        set
        {
            m_AddinState = value;
            // In sandbox mode only the in-memory state changes.
            if (modGlobalVariables.SandboxMode == false)
            {
                IxmeLix5.clsRegistry.SetRegValue(Registry.LocalMachine, modGlobalVariables.QuaneVelSystemInformation.LocalMachineRegistryPath, "PWADDIN_SETTINGS", Id, m_AddinState);
            }
        }
    }

    public bool Loaded
    {
        get
        {
            // This asks the shared list on every call, so a lookup exception also reports false.
            return GetAddinWrapper() != null;
        }
    }
    public string Name
    {
        get
        {
            return m_Name;
        }
    }
    public string Manufacturer
    {
        get
        {
            return m_Manufacturer;
        }
    }
    public bool ProtectedFlag
    {
        get
        {
            return m_ProtectedFlag;
        }
    }

    public long VersionNumber
    {
        get
        {
            return m_VersionNumber;
        }
    }

    public clsAddinWrapper GetAddinWrapper()
    {
        clsAddinWrapper retVal = null;

        try
        {
            retVal = modGlobalVariables.PWPO.GetAddinWrapper(Id);
        }
        catch (Exception ex)
        {
            // The exception is swallowed, so callers get null both when the add-in is absent and
            // when the lookup fails.
            IxmeLix5.PWDebug.ShowException(ex);
        }
        return retVal;
    }

    public bool LoadAddin()
    {
        bool retVal = false;

        try
        {
            IxmeLix5.PWDebug.TraceIn();

            clsAddinWrapper AD;

            AD = GetAddinWrapper();
            // An add-in that is already loaded counts as success, and no second copy is created.
            if (AD == null)
            {
            
                // Not loaded, so we load it
                AD = clsAddinWrapper.FactoryLoadAddin(this);

                if (AD !=null)
                {
                    modGlobalVariables.PWPO.AddinListAdd(AD);
                    retVal = true;
                }
            }
            else
            {
                retVal = true;
            }
            IxmeLix5.PWDebug.TraceOut();
        }
        catch (Exception ex)
        {
            IxmeLix5.PWDebug.ShowException(ex);
        }

        return retVal;
    }

    public bool UnloadAddin()
    {
        bool retVal = false;
        try
        {
            IxmeLix5.PWDebug.TraceIn();
            clsAddinWrapper AD;
            AD = GetAddinWrapper();
            // is there the plugin?
            if (AD != null)
            {
                // The list entry is removed only after the wrapper reports a successful unload; an
                // add-in that is not loaded returns false.
                if (AD.UnloadAddin(false))
                {
                    modGlobalVariables.PWPO.AddinListRemove(m_Id);
                    retVal = true;
                }
            }
            IxmeLix5.PWDebug.TraceOut();
        }
        catch (Exception ex)
        {
            IxmeLix5.PWDebug.ShowException(ex);
        }
        return retVal;

    }
}
}

/*
 * Static helpers that read, write and delete registry values and keys; the *Ext methods are fixed
 * to HKEY_CURRENT_USER. Each path-based method joins mainsection and a non-empty subsection with a
 * backslash before opening the key. Most methods catch every exception, clear the Visual Basic
 * project error, and report failure through a false return, a null or the default value instead of
 * throwing. GetRegSubKeyNames does not catch.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.Security;

using Microsoft.Win32;

using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace IxmeLix5
{
    public class clsRegistry
    {
        public clsRegistry()
        {
         
        }

        #region Constants
        /// <summary>
        /// Values for the action argument of RegActionAllowed; only REG_WRITE_ALLOWED asks for
        /// write access, and any other value opens the key read-only.
        /// </summary>
        public const short REG_READ_ALLOWED = 0;
        public const short REG_WRITE_ALLOWED = 1;
        #endregion

        /// <summary>
        /// Section and Key become the subsection and value name under regpath; a missing key still
        /// returns true.
        /// </summary>
        public static bool DeleteSettingExt(string regpath, string Section, string Key)
        {
            return DeleteRegValue(Registry.CurrentUser, regpath, Section, Key);
        }
        /// <summary>
        /// Returns the names of the direct subkeys of Section, or null when the key is missing or
        /// opening it throws; an existing key without subkeys gives an empty Collection.
        /// </summary>
        public static Collection EnumerateSections(RegistryKey hKey, string Section)
        {
            Collection enumerateSections = null;
            try
            {
                RegistryKey openSubKey = hKey.OpenSubKey(Section);
                if (openSubKey != null)
                {
                    enumerateSections = new Collection();
                    string[] subKeyNames = openSubKey.GetSubKeyNames();
                    // UBound of a zero-length array is -1, so the loop runs no times for a key
                    // without subkeys.
                    int upperBound = Information.UBound(subKeyNames, 1);
                    for (int i = 0; i <= upperBound; i++)
                    {
                        enumerateSections.Add(subKeyNames[i]);
                    }
                }
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                ProjectData.ClearProjectError();
            }
            return enumerateSections;
        }

        /// <summary>
        /// Gets an application setting from
        /// the given registry path of the current user
        /// </summary>
        /// <param name="regpath"></param>
        /// <param name="Section"></param>
        /// <param name="Key"></param>
        /// <param name="defval"></param>
        /// <returns></returns>
        public static string GetSettingExt(string regpath, string Section, string Key, string defval)
        {
            // A missing value gives defval; a stored value that is not a string is converted by
            // Conversions.ToString.
            return Conversions.ToString(GetRegValue(Registry.CurrentUser, regpath, Section, Key, defval));
        }

        /// <summary>
        /// Saves an application setting to
        /// the given registry path of the current user
        /// </summary>
        /// <param name="regpath"></param>
        /// <param name="Section"></param>
        /// <param name="Key"></param>
        /// <param name="setting"></param>
        /// <returns>true of success</returns>
        public static bool SaveSettingExt(string regpath, string Section, string Key, string setting)
        {
            // Creates the key path if it is absent.
            return SetRegValue(Registry.CurrentUser, regpath, Section, Key, setting);
        }
        public static object GetRegValue(RegistryKey hKey, string mainsection, string subsection, string Key, object defval = null)
        {
            bool available = false;
            // Overload for callers that don't need to know whether the value was found.
            return GetRegValue(hKey, mainsection, subsection, Key, RuntimeHelpers.GetObjectValue(defval), ref available);
        }
        /// <summary>
        /// available becomes true only when the value exists. Otherwise, including when the key is
        /// missing or reading throws, defval is returned and available stays false. Example:
        /// mainsection "Software\App", subsection "Win" and Key "Top" read value Top from
        /// Software\App\Win.
        /// </summary>
        public static object GetRegValue(RegistryKey hKey, string mainsection, string subsection, string Key, object defval, ref bool available)
        {
            available = false;
            object value = RuntimeHelpers.GetObjectValue(defval);
            try
            {
                if (Operators.CompareString(subsection, "", false) != 0)
                {
                    mainsection = mainsection + @"\" + subsection.ToString();
                }
                RegistryKey openSubKey = hKey.OpenSubKey(mainsection);
                if (openSubKey != null)
                {
                    // GetValue with a null default lets a missing value be told apart from a
                    // stored one.
                    value = RuntimeHelpers.GetObjectValue(openSubKey.GetValue(Key, null));
                    if (value == null)
                    {
                        value = RuntimeHelpers.GetObjectValue(defval);
                    }
                    else
                    {
                        available = true;
                    }
                }
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                ProjectData.ClearProjectError();
            }
            return value;
        }
        public static string GetRegValueString(RegistryKey hKey, string mainsection, string subsection, string Key, object defval)
        {
            return Conversions.ToString(GetRegValue(hKey, mainsection, subsection, Key, RuntimeHelpers.GetObjectValue(defval)));
        }
        /// <summary>
        /// Saves a setting under a specific key
        /// </summary>
        /// <param name="hKey"></param>
        /// <param name="mainsection"></param>
        /// <param name="subsection"></param>
        /// <param name="Key"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public static bool SetRegValue(RegistryKey hKey, string mainsection, string subsection, string Key, object value)
        {
            bool saved;
            try
            {
                saved = false;
                if (Operators.CompareString(subsection, "", false) != 0)
                {
                    mainsection = mainsection + @"\" + subsection.ToString();
                }
                // The key is opened writable first; CreateSubKey is used only when it doesn't
                // exist and also creates any missing parent keys.
                RegistryKey key = hKey.OpenSubKey(mainsection, true);
                if (key == null)
                {
                    key = hKey.CreateSubKey(mainsection);
                }
                key.SetValue(Key, RuntimeHelpers.GetObjectValue(value));
                saved = true;
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);                
                // Any failure to open, create or write the key returns false.
                saved = false;
                ProjectData.ClearProjectError();
            }
            return saved;
        }
        public static bool DeleteRegValue(RegistryKey hKey, string mainsection, string subsection, string Key)
        {
            bool succeeded = false;
            try
            {
                if (Operators.CompareString(subsection, "", false) != 0)
                {
                    mainsection = mainsection + @"\" + subsection.ToString();
                }
                RegistryKey key = hKey.OpenSubKey(mainsection, true);
                if (key != null)
                {
                    // DeleteValue throws when the value is absent, so deleting a missing value
                    // reports false while a missing key reports true.
                    key.DeleteValue(Key);
                }
                succeeded = true;
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);               
                ProjectData.ClearProjectError();
            }
            return succeeded;
        }
        public static bool DeleteRegKey(RegistryKey hKey, string mainsection, string subsection)
        {
            bool succeeded = false;
            try
            {
                if (Operators.CompareString(subsection, "", false) != 0)
                {
                    mainsection = mainsection + @"\" + subsection.ToString();
                }
                // throwOnMissingSubKey false makes a missing key count as success; a key that
                // still has subkeys makes DeleteSubKey throw, which returns false.
                hKey.DeleteSubKey(mainsection, false);
                succeeded = true;
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);                
                ProjectData.ClearProjectError();
            }
            return succeeded;
        }
        /// <summary>
        /// Returns null when the key can't be opened; exceptions from opening, such as denied
        /// access, reach the caller.
        /// </summary>
        public static string[] GetRegSubKeyNames(RegistryKey hKey, string key)
        {
            string[] subKeyNames;
            RegistryKey subKey = hKey.OpenSubKey(key, false);
            if (!Information.IsNothing(subKey))
            {
                subKeyNames = subKey.GetSubKeyNames();
            }
            else
            {
                subKeyNames = null;
            }
            return subKeyNames;
        }
        /// <summary>
        /// Only an exception, such as a security denial, makes the result false; a missing subkey
        /// gives null from OpenSubKey and still counts as allowed.
        /// </summary>
        public static bool RegActionAllowed(RegistryKey hKey, string lpszSubKey, short action)
        {
            bool allowed = false;
            try
            {
                hKey.OpenSubKey(lpszSubKey, action == REG_WRITE_ALLOWED);
                allowed = true;
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                ProjectData.ClearProjectError();
            }
            return allowed;
        }       
    }
}

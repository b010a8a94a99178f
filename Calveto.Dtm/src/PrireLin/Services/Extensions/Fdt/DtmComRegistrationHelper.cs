/*
 * Writes and removes the HKEY_CLASSES_ROOT\CLSID entries that mark COM classes as device type
 * managers or their GUIs. Each method builds its key path from the type's GUID in braces, so
 * registering and unregistering a type address the same subtree. The register methods open the
 * existing InprocServer32 key and delete its ThreadingModel value, so they need the standard COM
 * entries to be written first. The comm and wrapped-GUI variants call the base registration first,
 * then add one more category or replace the server path.
 */
using Microsoft.Win32;
using System;
using System.IO;
using System.Reflection;

namespace PrireLin.Services.Extensions.Fdt
{
    public class DtmComRegistrationHelper
    {
        #region Common registry key constants
        private const string ImplementedCategoriesKey = "Implemented Categories";
        private const string ControlKey = "Control";
        private const string MiscStatusKey = "MiscStatus";
        private const string ThreadingModelKey = "ThreadingModel";
        private const string InprocServer32Key = "InprocServer32";
        #endregion

        #region Registration functions
        public static void RegisterDtm(Type t)
        {
            // For the Dtm class this gives \CLSID\{d6ca0d1f-2e76-4c06-a066-deca5a9b6821}\, because
            // Guid.ToString yields lowercase hyphenated digits.
            string globalKey = "\\CLSID\\{" + t.GUID + "}\\";

            RegistryKey subKey = Registry.ClassesRoot.CreateSubKey(globalKey + ImplementedCategoriesKey);
            // The category subkey carries no values; only its presence counts, so it is closed at
            // once.
            subKey.CreateSubKey("{15E5ED7E-7D14-4E1C-9F83-C5C07730153F}").Close();
            subKey.Close();

            // Prevent single-threaded behavior by blanking out the threading model.
            subKey = Registry.ClassesRoot.OpenSubKey(globalKey + InprocServer32Key, true);
            subKey.DeleteValue(ThreadingModelKey);
            subKey.Close();
        }

        /// <summary>
        /// Since RegisterDtm runs first, the threading model is already removed. CreateSubKey then
        /// reopens the existing Implemented Categories key to add a second category beside the
        /// first.
        /// </summary>
        public static void RegisterCommDtm(Type t)
        {
            // FDT-Specific registration
            RegisterDtm(t);

            // Register as a standard DTM (as defined in the original FDT v1 Comglue specs)
            string globalKey = "\\CLSID\\{" + t.GUID + "}\\";
            RegistryKey subKey = Registry.ClassesRoot.CreateSubKey(globalKey + ImplementedCategoriesKey);
            subKey.CreateSubKey("{036D1494-387B-11D4-86E1-00E0987270B9}").Close();
            subKey.Close();
        }

        public static void UnregisterDtm(Type t)
        {
            string globalKey = "\\CLSID\\{" + t.GUID + "}\\";
            // The key is opened read-only just to test that it exists. Its handle is closed before
            // the whole subtree, COM's own entries included, is deleted. A type that was never
            // registered is left alone.
            RegistryKey subKey = Registry.ClassesRoot.OpenSubKey(globalKey);
            if (subKey != null)
            {
                subKey.Close();
                Registry.ClassesRoot.DeleteSubKeyTree(globalKey);
            }
        }

        public static void RegisterGui(Type t)
        {
            string globalKey = "\\CLSID\\{" + t.GUID + "}\\";

            RegistryKey mainKey = Registry.ClassesRoot.CreateSubKey(globalKey);
            // Creates Implemented Categories and the GUI category beneath it in one chain.
            mainKey.CreateSubKey(ImplementedCategoriesKey).CreateSubKey("{036D1495-387B-11D4-86E1-00E0987270B9}").Close();
            mainKey.CreateSubKey(ControlKey).Close();
            RegistryKey altKey = mainKey.CreateSubKey(MiscStatusKey);
            // Sets the key's unnamed default value to this string.
            altKey.SetValue("", "131457");
            altKey.Close();
            mainKey.Close();

            // Prevent single-threaded behavior by blanking out the threading model.
            RegistryKey subKey = Registry.ClassesRoot.OpenSubKey(globalKey + InprocServer32Key, true);
            subKey.DeleteValue(ThreadingModelKey);
            subKey.Close();
        }

        public static void RegisterWrappedGui(Type t)
        {
            RegisterGui(t);

            string globalKey = "\\CLSID\\{" + t.GUID + "}\\";
            // This is the folder of the assembly holding this helper, not of t's assembly, and the
            // wrapper file is looked for there.
            string executingDirectory = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

            RegistryKey subKey = Registry.ClassesRoot.OpenSubKey(globalKey + InprocServer32Key, true);
            // Overwriting the default value replaces the in-process server path that COM
            // registration wrote, so COM loads the wrapper file instead.
            subKey.SetValue("", Path.Combine(executingDirectory, "CPPWrapper.ocx"));
            subKey.Close();
        }

        public static void UnregisterGui(Type t)
        {
            string globalKey = "\\CLSID\\{" + t.GUID + "}\\";
            // Same existence check and subtree removal as UnregisterDtm.
            RegistryKey subKey = Registry.ClassesRoot.OpenSubKey(globalKey, true);
            if (subKey != null)
            {
                subKey.Close();
                Registry.ClassesRoot.DeleteSubKeyTree(globalKey);
            }
        }
        #endregion
    }
}

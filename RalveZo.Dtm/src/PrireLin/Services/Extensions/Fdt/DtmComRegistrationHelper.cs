/*
 * Writes and removes the HKEY_CLASSES_ROOT entries for COM classes, given by their Type and keyed
 * on the class GUID under CLSID. The Register methods add category subkeys under Implemented
 * Categories. For GUI classes they also add Control and MiscStatus entries, and they delete
 * ThreadingModel from InprocServer32. The communication and wrapped variants call the matching
 * base register method first and then add to the keys it made. The Unregister methods delete the
 * whole CLSID subtree.
 */
using System;
using System.Reflection;
using System.IO;
using Microsoft.Win32;

namespace PrireLin.Services.Extensions.Fdt
{
    public class DtmComRegistrationHelper
    {
        private const string ImplementedCategoriesKey = "Implemented Categories";
        private const string ControlKey = "Control";
        private const string MiscStatusKey = "MiscStatus";
        private const string ThreadingModelKey = "ThreadingModel";
        private const string InprocServer32Key = "InprocServer32";

        public static void RegisterDtm(Type t)
        {
            // Builds a path such as CLSID\{fcc3b29a-375f-48d3-8375-2f82d1eb0b8d}\ from the GUID's
            // default lowercase hyphenated form; the trailing backslash lets subkey names be
            // appended directly.
            String KeyNow = "CLSID\\{" + t.GUID.ToString() + "}\\";
            RegistryKey rk = Registry.ClassesRoot.CreateSubKey(KeyNow + ImplementedCategoriesKey);
            rk.CreateSubKey("{15E5ED7E-7D14-4E1C-9F83-C5C07730153F}").Close();
            rk.Close();
            // InprocServer32 is opened writable rather than created, so it must already exist
            // under the class key.
            rk = Registry.ClassesRoot.OpenSubKey(KeyNow + InprocServer32Key, true);
            rk.DeleteValue(ThreadingModelKey);
            rk.Close();
        }

            
        public static void RegisterCommDtm(Type t)
        {
            // Runs the base DTM registration first, so the class ends up with both category
            // subkeys.
            RegisterDtm(t);
            String KeyNow = "CLSID\\{" + t.GUID.ToString() + "}\\";
            RegistryKey rk =
            Registry.ClassesRoot.CreateSubKey(KeyNow + ImplementedCategoriesKey);
            rk.CreateSubKey("{036D1494-387B-11D4-86E1-00E0987270B9}").Close();
            rk.Close();
        }
        

        public static void UnregisterDtm(Type t)
        {
            String KeyNow = "CLSID\\{" + t.GUID.ToString() + "}\\";
            // Opened only to test that the key exists; DeleteSubKeyTree then removes the class key
            // with every subkey, including InprocServer32.
            RegistryKey rk = Registry.ClassesRoot.OpenSubKey(KeyNow);
            if (rk != null)
            {
                rk.Close();
                Registry.ClassesRoot.DeleteSubKeyTree(KeyNow);
            }
        }

        public static void RegisterGui(Type t)
        {
            String KeyNow = "CLSID\\{" + t.GUID.ToString() + "}\\";
            RegistryKey rk = Registry.ClassesRoot.CreateSubKey(KeyNow);
            rk.CreateSubKey(ImplementedCategoriesKey).CreateSubKey("{036D1495-387B-11D4-86E1-00E0987270B9}").Close();
            rk.CreateSubKey(ControlKey).Close();
            RegistryKey rk2 = rk.CreateSubKey(MiscStatusKey);
            // An empty name sets the key's default (unnamed) value.
            rk2.SetValue("", "131457");
            rk2.Close();
            rk.Close();
            rk = Registry.ClassesRoot.OpenSubKey(KeyNow + InprocServer32Key, true);
            rk.DeleteValue(ThreadingModelKey);
            rk.Close();
        }

        public static void RegisterWrappedGui(Type t)
        {
            RegisterGui(t);
            String KeyNow = "CLSID\\{" + t.GUID.ToString() + "}\\";
            String strWrapperPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            RegistryKey rk = Registry.ClassesRoot.OpenSubKey(KeyNow + InprocServer32Key, true);
            // Replaces the default server path held for this class with CPPWrapper.ocx in the
            // folder of the assembly that contains this helper.
            rk.SetValue("", Path.Combine(strWrapperPath, "CPPWrapper.ocx"));
            rk.Close();
        }

        public static void UnregisterGui(Type t)
        {
            String KeyNow = "CLSID\\{" + t.GUID.ToString() + "}\\";
            RegistryKey rk = Registry.ClassesRoot.OpenSubKey(KeyNow, true);
            if (rk != null)
            {
                rk.Close();
                Registry.ClassesRoot.DeleteSubKeyTree(KeyNow);
            }
        }
    }
}

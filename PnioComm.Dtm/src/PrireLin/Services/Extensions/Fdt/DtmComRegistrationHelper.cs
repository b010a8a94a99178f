/*
 * Writes and removes the extra COM registry entries under HKEY_CLASSES_ROOT\CLSID that DTM and GUI
 * classes need beyond standard COM registration. Each Register method adds component-category
 * subkeys and removes the ThreadingModel value from InprocServer32. The Comm and Wrapped variants
 * first run the plain variant and then add to its result. The Unregister methods delete the
 * class's whole CLSID tree.
 */
using System;
using System.IO;
using System.Reflection;
using System.Security;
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

        public static void RegisterDtm(System.Type t)
        {
            // Guid.ToString yields no braces, so they are added here to form the CLSID\{...}\ key
            // name.
            var classIdKeyName = @"CLSID\{" + t.GUID + @"}\";
            var classIdKeyDtm = Registry.ClassesRoot.CreateSubKey(classIdKeyName + ImplementedCategoriesKey);
            classIdKeyDtm.CreateSubKey("{15E5ED7E-7D14-4E1C-9F83-C5C07730153F}").Close();
            classIdKeyDtm.Close();
            // Expects InprocServer32 with a ThreadingModel value to exist already; otherwise
            // OpenSubKey returns null or DeleteValue throws.
            var classIdKey = Registry.ClassesRoot.OpenSubKey(classIdKeyName + InprocServer32Key, true);
            classIdKey.DeleteValue(ThreadingModelKey);
            classIdKey.Close();
        }

        public static void RegisterCommDtm(System.Type t)
        {
            // Runs first so the class carries both the plain DTM category and the one added below.
            RegisterDtm(t);

            var classIdKeyName = @"CLSID\{" + t.GUID + @"}\";
            var classIdKeyDtm = Registry.ClassesRoot.CreateSubKey(classIdKeyName + ImplementedCategoriesKey);
            classIdKeyDtm.CreateSubKey("{036D1494-387B-11D4-86E1-00E0987270B9}").Close();
            classIdKeyDtm.Close();
        }

        public static void UnregisterDtm(System.Type t)
        {
            var classIdKeyName = @"CLSID\{" + t.GUID + @"}\";
            var classIdKey = Registry.ClassesRoot.OpenSubKey(classIdKeyName);
            if (classIdKey != null)
            {
                // The read-only handle only tests that the key exists, and it is closed before the
                // whole tree, including InprocServer32, is deleted.
                classIdKey.Close();
                Registry.ClassesRoot.DeleteSubKeyTree(classIdKeyName);
            }
        }

        public static void RegisterGui(System.Type t)
        {
            var classIdKeyName = @"CLSID\{" + t.GUID + @"}\";

            var classIdKey = Registry.ClassesRoot.CreateSubKey(classIdKeyName);

            classIdKey.CreateSubKey(ImplementedCategoriesKey).CreateSubKey("{036D1495-387B-11D4-86E1-00E0987270B9}").Close();
            classIdKey.CreateSubKey(ControlKey).Close();
            Microsoft.Win32.RegistryKey miscKeyValue = classIdKey.CreateSubKey(MiscStatusKey);
            // Stores the number as the key's default value, written as a string rather than a
            // DWORD.
            miscKeyValue.SetValue("", "131457");
            miscKeyValue.Close();
            classIdKey.Close();

            classIdKey = Registry.ClassesRoot.OpenSubKey(classIdKeyName + InprocServer32Key, true);
            classIdKey.DeleteValue(ThreadingModelKey);
            classIdKey.Close();
        }

        public static void RegisterWrappedGui(System.Type t)
        {
            RegisterGui(t);

            string classIdKeyName = @"CLSID\{" + t.GUID + @"}\";
            // Directory of the assembly holding this helper; for example C:\App\x.dll gives
            // C:\App, so the server path becomes C:\App\CPPWrapper.ocx.
            string codeBase = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

            var classIdKey = Registry.ClassesRoot.OpenSubKey(classIdKeyName + InprocServer32Key, true);

            // set path to wrapper for UI
            classIdKey.SetValue("", Path.Combine(codeBase, "CPPWrapper.ocx"));
            classIdKey.Close();
        }

        public static void UnregisterGui(System.Type t)
        {
            string classIdKeyName = @"CLSID\{" + t.GUID + @"}\";
            var classIdKey = Registry.ClassesRoot.OpenSubKey(classIdKeyName, true);
            if (classIdKey != null)
            {
                classIdKey.Close();
                Registry.ClassesRoot.DeleteSubKeyTree(classIdKeyName);
            }
        }
    }
}

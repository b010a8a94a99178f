using System;
using System.IO;
using System.Reflection;

namespace PrireLin.Services.Extensions.Fdt
{
    /// <summary>
    /// Provides common methods to register/unregister FDT DTMs and DTM GUIs to COM.
    /// </summary>
    public class DtmComRegistrationHelper
    {
        private const string ImplementedCategoriesKey = "Implemented Categories";
        private const string ControlKey = "Control";
        private const string MiscStatusKey = "MiscStatus";
        private const string ThreadingModelKey = "ThreadingModel";
        private const string InprocServer32Key = "InprocServer32";

        #region DTM Registration Helper
        /// <summary>
        /// Registers the DTM class to COM system.
        /// This method shall be contained in a static Dtm registration helper class. Usage:
        /// [ComRegisterFunction]
        /// public static void RegisterFunction(Type t)
        /// {
        ///     DtmComRegistrationHelper.RegisterDtm(t);
        /// }
        /// </summary>
        /// <param name="t">The to-be-registered DTM class type</param>
        public static void RegisterDtm(Type t)
        {
            // The path is relative to HKCR (no leading backslash) and the GUID is wrapped in braces because
            // Guid.ToString() gives the bare "D" format; the same string is rebuilt in each
            // method, so all of them must agree on it.
            string subkeyname = @"CLSID\{" + t.GUID + @"}\";

            //Implemented Categories - FDT DTM
            Microsoft.Win32.RegistryKey rg = Microsoft.Win32.Registry.ClassesRoot.CreateSubKey(subkeyname + ImplementedCategoriesKey);
            // Marks the class with the FDT DTM component category; hosts enumerate DTMs by this
            // category key.
            rg.CreateSubKey("{15E5ED7E-7D14-4E1C-9F83-C5C07730153F}").Close();
            rg.Close();

            //InprocServer32 - ThreadingModel
            rg = Microsoft.Win32.Registry.ClassesRoot.OpenSubKey(subkeyname + InprocServer32Key, true);
            // DeleteValue throws if ThreadingModel is absent, and OpenSubKey returns null if
            // InprocServer32 is absent, so this only works after the default COM registration has
            // already written both.
            rg.DeleteValue(ThreadingModelKey);
            rg.Close();
        }

        /// <summary>
        /// Registers the communication DTM class to COM system.
        /// This method shall be contained in a static Dtm registration helper class. Usage:
        /// [ComRegisterFunction]
        /// public static void RegisterFunction(Type t)
        /// {
        ///     DtmComRegistrationHelper.RegisterCommDtm(t);
        /// }
        /// </summary>
        /// <param name="t">The to-be-registered communication DTM class type</param>
        public static void RegisterCommDtm(Type t)
        {
            // Runs first so a communication DTM carries the plain DTM category and the
            // ThreadingModel removal in addition to its own category.
            DtmComRegistrationHelper.RegisterDtm(t);
            string subkeyname = @"CLSID\{" + t.GUID + @"}\";
            //Implemented Categories - FDT communication
            Microsoft.Win32.RegistryKey rg = Microsoft.Win32.Registry.ClassesRoot.CreateSubKey(subkeyname + ImplementedCategoriesKey);
            // Adds the FDT communication category alongside the DTM category, so the key ends up
            // with both subkeys.
            rg.CreateSubKey("{036D1494-387B-11D4-86E1-00E0987270B9}").Close();
            rg.Close();
        }

        /// <summary>
        /// Unregisters the DTM class from COM system.
        /// This method shall be contained in a static Dtm registration helper class. Usage:
        /// [ComUnregisterFunction]
        /// public static void UnregisterFunction(Type t)
        /// {
        ///     DtmComRegistrationHelper.UnregisterDtm(t);
        /// }
        /// </summary>
        /// <param name="t">The to-be-unregistered DTM class type</param>
        public static void UnregisterDtm(Type t)
        {
            string subkeyname = @"CLSID\{" + t.GUID + @"}\";

            // Opened read-only only to test for existence; a missing key makes unregistration a
            // no-op instead of throwing from DeleteSubKeyTree.
            Microsoft.Win32.RegistryKey rg = Microsoft.Win32.Registry.ClassesRoot.OpenSubKey(subkeyname);
            if (rg != null)
            {
                rg.Close();
                // Removes the whole CLSID tree, including entries written by the default COM
                // registration, not just the categories added here.
                Microsoft.Win32.Registry.ClassesRoot.DeleteSubKeyTree(subkeyname);
            }
        }
        #endregion

        #region DTM GUI Registration Helper
        #region Non-wrapped DTM GUI Registration
        /// <summary>
        /// Registers the DTM GUI class to COM system.
        /// This method shall be contained in a static Dtm GUI registration helper class. Usage:
        /// [ComRegisterFunction]
        /// public static void RegisterFunction(Type t)
        /// {
        ///     DtmComRegistrationHelper.RegisterGui(t);
        /// }
        /// </summary>
        /// <param name="t">The to-be-registered DTM GUI class type</param>
        public static void RegisterGui(Type t)
        {
            string subkeyname = @"CLSID\{" + t.GUID + @"}\";

            Microsoft.Win32.RegistryKey rg = Microsoft.Win32.Registry.ClassesRoot.CreateSubKey(subkeyname);
            // Marks the class as an FDT DTM GUI; the intermediate key returned by the first
            // CreateSubKey is never closed here.
            rg.CreateSubKey(ImplementedCategoriesKey).CreateSubKey("{036D1495-387B-11D4-86E1-00E0987270B9}").Close();
            // An empty Control key is enough for hosts to treat the class as an ActiveX control.
            rg.CreateSubKey(ControlKey).Close();

            //MiscStatus. Sets to '131457'
            // 131457 Stands for the following settings.
            // OLEMISC_RECOMPOSEONRESIZE		(1)
            // OLEMISC_CANTLINKINSIDE			(16)
            // OLEMISC_INSIDEOUT			(128)
            // OLEMISC_ACTIVATEWHENVISIBLE		(256)
            // OLEMISC_SETCLIENTSITEFIRST		(131072)
            Microsoft.Win32.RegistryKey rgMiscStatus = rg.CreateSubKey(@MiscStatusKey);
            // The flags add up as 1 + 16 + 128 + 256 + 131072 = 131457, stored as the key's
            // default string value.
            rgMiscStatus.SetValue("", @"131457");
            rgMiscStatus.Close();

            rg.Close();

            //InprocServer32 - ThreadingModel
            rg = Microsoft.Win32.Registry.ClassesRoot.OpenSubKey(subkeyname + InprocServer32Key, true);
            // Same precondition as in RegisterDtm: the default registration must already have
            // created InprocServer32 with a ThreadingModel value.
            rg.DeleteValue(ThreadingModelKey);
            rg.Close();
        }
        #endregion

        #region Wrapped DTM GUI Registration
        /// <summary>
        /// Registers the untrusted, wrapped DTM GUI class to COM system.
        /// This method shall be contained in a static Dtm GUI registration helper class. Usage:
        /// [ComRegisterFunction]
        /// public static void RegisterFunction(Type t)
        /// {
        ///     DtmComRegistrationHelper.RegisterWrappedGui(t);
        /// }
        /// </summary>
        /// <param name="t">The to-be-registered untrusted, wrapped DTM GUI class type</param>
        /// <remarks>
        /// To be able to register a potentially untrusted DTM GUI without explicitly adding it to
        /// the working set of the hosting process, the DTM wraps the untrusted
        /// DTM GUI with the CPPWrapper.ocx GUI wrapper located in the folder of the executing assembly.
        /// </remarks>
        public static void RegisterWrappedGui(Type t)
        {
            // Must run first because the standard GUI keys and the ThreadingModel removal are
            // reused; only the server path is replaced afterwards.
            RegisterGui(t);

            string subkeyname = @"CLSID\{" + t.GUID + @"}\";
            string sDtmGuiRegistrationFolderPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

            Microsoft.Win32.RegistryKey rg = Microsoft.Win32.Registry.ClassesRoot.OpenSubKey(subkeyname + InprocServer32Key, true);
            // Points the in-process server at the wrapper next to this assembly, so COM loads the
            // wrapper rather than the managed GUI directly; the file must be deployed in that
            // folder.
            rg.SetValue("", @Path.Combine(sDtmGuiRegistrationFolderPath, "CPPWrapper.ocx"));
            rg.Close();
        }
        #endregion

        /// <summary>
        /// Unregisters a DTM GUI class from COM system.
        /// This method shall be contained in a static Dtm GUI registration helper class. Usage:
        /// [ComUnregisterFunction]
        /// public static void UnregisterFunction(Type t)
        /// {
        ///     DtmComRegistrationHelper.UnregisterGui(t);
        /// }
        /// </summary>
        /// <param name="t">The to-be-unregistered DTM GUI class type</param>
        public static void UnregisterGui(Type t)
        {
            string subkeyname = @"CLSID\{" + t.GUID + @"}\";

            Microsoft.Win32.RegistryKey rg = Microsoft.Win32.Registry.ClassesRoot.OpenSubKey(subkeyname, true);
            if (rg != null)
            {
                // the opened registry key has to be closed before the subkey tree is deleted
                rg.Close();

                // Deletes the entire CLSID subtree, so nothing from the wrapped or non-wrapped
                // registration is left behind.
                Microsoft.Win32.Registry.ClassesRoot.DeleteSubKeyTree(subkeyname);
            }
        }
        #endregion
    }
}

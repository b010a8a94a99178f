using System;
using System.IO;
using System.Reflection;
using Microsoft.Win32;

namespace PrireLin.Services.Extensions.Fdt
{
	/// <summary>
	/// DTM COM interface Class ID (CLSID) registration helper class.
	/// </summary>
	public class DtmComRegistrationHelper
	{
		/// <summary>
		/// Key name for implemented categories registry key.
		/// </summary>
		private const string ImplementedCategoriesKey = "Implemented Categories";
		/// <summary>
		/// Key name for control registry key.
		/// </summary>
		private const string ControlKey = "Control";
		/// <summary>
		/// Key name for misc status registry key.
		/// </summary>
		private const string MiscStatusKey = "MiscStatus";
		/// <summary>
		/// Key name of the threading model value in the registry.
		/// </summary>
		private const string ThreadingModelKey = "ThreadingModel";
		/// <summary>
		/// Key name of the inprocess server value in the registry.
		/// </summary>
		private const string InprocServer32Key = "InprocServer32";

		/// <summary>
		/// Adds implemented category DTM 1.2 to registry.
		/// </summary>
		/// <param name="t">The type being registered for COM usage.</param>
		public static void RegisterDtm(Type t)
		{
			// The GUID is formatted without braces, so they are added here; the trailing backslash
			// lets subkey names be appended directly.
			string path = String.Concat(@"CLSID\{", t.GUID, "}\\");

			// CreateSubKey opens the key if it exists, so calling this again for the same type
			// adds nothing twice.
			RegistryKey key = Registry.ClassesRoot.CreateSubKey(path + ImplementedCategoriesKey);
			key.CreateSubKey(@"{15E5ED7E-7D14-4E1C-9F83-C5C07730153F}").Close();
			key.Close();

			key = Registry.ClassesRoot.OpenSubKey(path + InprocServer32Key, true);
			// The registrar writes a threading model value under InprocServer32; it is removed
			// here so the class has none. DeleteValue throws if the value or key is absent.
			key.DeleteValue(ThreadingModelKey);
			key.Close();
		}

		/// <summary>
		/// Adds support for the communication DTM interface to registry.
		/// </summary>
		/// <param name="t">The type being registered for COM usage.</param>
		public static void RegisterCommDtm(Type t)
		{
			// The base DTM category and the threading model removal are applied first; this method
			// only adds the communication category on top.
			RegisterDtm(t);
			string path = String.Concat(@"CLSID\{", t.GUID, "}\\");
			RegistryKey categoriesKey = Registry.ClassesRoot.CreateSubKey(path + ImplementedCategoriesKey);
			categoriesKey.CreateSubKey(@"{036D1494-387B-11D4-86E1-00E0987270B9}").Close();
			categoriesKey.Close();
		}

		/// <summary>
		/// Removes registry key referring to the specified type.
		/// </summary>
		/// <param name="t">The type to unregister from COM usage.</param>
		public static void UnregisterDtm(Type t)
		{
			string path = String.Concat(@"CLSID\{", t.GUID, "}\\");
			// Opening first avoids the exception DeleteSubKeyTree raises when the CLSID key does
			// not exist, so unregistering twice is harmless.
			RegistryKey clsidKey = Registry.ClassesRoot.OpenSubKey(path);
			if (clsidKey != null)
			{
				clsidKey.Close();
				Registry.ClassesRoot.DeleteSubKeyTree(path);
			}
		}

		/// <summary>
		/// Creates the registry key informations to enable this class
		/// as createable via COM, supports the component category manager
		/// interface and provides a visual aspect.
		/// </summary>
		/// <param name="t">Type passed by the regasm COM registrar.</param>
		public static void RegisterGui(Type t)
		{
			string path = string.Concat(@"CLSID\{", t.GUID, "}\\");
			RegistryKey clsidKey = Registry.ClassesRoot.CreateSubKey(path);
			RegistryKey categoriesKey = clsidKey.CreateSubKey(ImplementedCategoriesKey);
			categoriesKey.CreateSubKey(@"{036D1495-387B-11D4-86E1-00E0987270B9}").Close();
			clsidKey.CreateSubKey(ControlKey).Close();
			RegistryKey key = clsidKey.CreateSubKey(MiscStatusKey);
			// The MiscStatus default value is stored as a decimal string, not as a DWORD.
			key.SetValue("", "131457");
			key.Close();
			clsidKey.Close();

			// Remove threading model key for this class
			key = Registry.ClassesRoot.OpenSubKey(path + InprocServer32Key, true);
			key.DeleteValue(ThreadingModelKey);
			key.Close();
		}

		/// <summary>
		/// Wraps a C++ ActiveX GUI (CoDIA.Components.Hosts.CppGuiWrapper/CPPWrapper.ocx) into the registry,
		/// such that clients accidentally try to instanciate object of this class type.
		/// </summary>
		/// <remarks>Wraps the Gui with a non-z-order manager C++ based host</remarks>
		/// <param name="t">The caller type.</param>
		public static void RegisterWrappedGui(Type t)
		{
			// RegisterGui must run first so the CLSID and InprocServer32 keys exist before the
			// server path is replaced.
			RegisterGui(t);

			string path = string.Concat(@"CLSID\{", t.GUID, "}\\");
			string assemblyFolder = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

			RegistryKey inprocServerKey = Registry.ClassesRoot.OpenSubKey(path + InprocServer32Key, true);
			// The in-process server becomes the wrapper control in the same folder as this
			// assembly, replacing the default server value written by the registrar.
			inprocServerKey.SetValue("", Path.Combine(assemblyFolder, "CPPWrapper.ocx"));
			inprocServerKey.Close();
		}

		/// <summary>
		/// Removes registry key incl. subtree referring to the specified type.
		/// </summary>
		/// <param name="t">The type to unregister from COM usage.</param>
		public static void UnregisterGui(Type t)
		{
			string path = String.Concat(@"CLSID\{", t.GUID, "}\\");
			RegistryKey clsidKey = Registry.ClassesRoot.OpenSubKey(path, true);
			if (clsidKey != null)
			{
				clsidKey.Close();
				Registry.ClassesRoot.DeleteSubKeyTree(path);
			}
		}
	}
}

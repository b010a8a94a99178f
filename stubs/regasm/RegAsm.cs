// Stand-in for the .NET Framework's COM registration tool regasm (there is no COM under Mono): it does regasm's
// part in Mono's registry for each COM-visible class of an assembly: ProgId -> CLSID, CLSID -> class, assembly and
// code base (HKCR\CLSID\{clsid}\InprocServer32, as the container reads it to create the class by reflection), the
// .NET category, then the class's [ComRegisterFunction]. /u calls [ComUnregisterFunction] and removes the keys.
//   mono regasm.exe <assembly.dll> [/codebase] [/u]
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using Microsoft.Win32;

namespace RegAsm
{
    public static class Registration
    {
        /// <summary>The component category that regasm marks every managed COM class with.</summary>
        public const string ManagedCategory = "{62C8FE65-4EBB-45E7-B440-6E39B2CDBF29}";

        public static int Main(string[] args)
        {
            string file = args.FirstOrDefault(a => !a.StartsWith("/") && !a.StartsWith("-"));
            bool unregister = args.Any(a => string.Equals(a.TrimStart('/', '-'), "u", StringComparison.OrdinalIgnoreCase) || string.Equals(a.TrimStart('/', '-'), "unregister", StringComparison.OrdinalIgnoreCase));
            bool codebase = args.Any(a => string.Equals(a.TrimStart('/', '-'), "codebase", StringComparison.OrdinalIgnoreCase));
            if (file == null)
            {
                Console.Error.WriteLine("Usage: regasm <assembly> [/codebase] [/u]");
                return 1;
            }
            try
            {
                Assembly assembly = Assembly.LoadFrom(Path.GetFullPath(file));
                int count = unregister ? Unregister(assembly) : Register(assembly, codebase);
                Console.WriteLine((unregister ? "Unregistered " : "Registered ") + count + " types of " + assembly.GetName().Name);
                return 0;
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine("RegAsm : error : " + (ex.InnerException ?? ex).Message);
                return 100;
            }
        }

        /// <summary>Registers the assembly's COM classes; returns how many.</summary>
        public static int Register(Assembly assembly, bool codebase)
        {
            int count = 0;
            // The .NET category that the classes are marked with, under the component categories (as regasm writes it).
            using (RegistryKey category = Registry.ClassesRoot.CreateSubKey(@"Component Categories\" + ManagedCategory))
            {
                category.SetValue("0", ".NET Category");
            }
            foreach (Type type in ComClasses(assembly))
            {
                string clsid = "{" + ClassId(type).ToString().ToUpperInvariant() + "}";
                string progId = ProgId(type);
                using (RegistryKey key = Registry.ClassesRoot.CreateSubKey(progId))
                {
                    key.SetValue("", type.FullName);
                    using (RegistryKey id = key.CreateSubKey("CLSID"))
                    {
                        id.SetValue("", clsid);
                    }
                }
                using (RegistryKey key = Registry.ClassesRoot.CreateSubKey(@"CLSID\" + clsid))
                {
                    key.SetValue("", type.FullName);
                    using (RegistryKey server = key.CreateSubKey("InprocServer32"))
                    {
                        WriteServer(server, type, codebase);
                        using (RegistryKey version = server.CreateSubKey(assembly.GetName().Version.ToString()))
                        {
                            WriteServer(version, type, codebase);
                        }
                    }
                    using (RegistryKey id = key.CreateSubKey("ProgId"))
                    {
                        id.SetValue("", progId);
                    }
                    key.CreateSubKey(@"Implemented Categories\" + ManagedCategory).Close();
                }
                Call(type, typeof(ComRegisterFunctionAttribute), @"HKEY_CLASSES_ROOT\CLSID\" + clsid);
                count++;
            }
            return count;
        }

        /// <summary>Calls the classes' unregistration functions and removes their keys; returns how many.</summary>
        public static int Unregister(Assembly assembly)
        {
            int count = 0;
            foreach (Type type in ComClasses(assembly))
            {
                string clsid = "{" + ClassId(type).ToString().ToUpperInvariant() + "}";
                Call(type, typeof(ComUnregisterFunctionAttribute), @"HKEY_CLASSES_ROOT\CLSID\" + clsid);
                Registry.ClassesRoot.DeleteSubKeyTree(@"CLSID\" + clsid, false);
                Registry.ClassesRoot.DeleteSubKeyTree(ProgId(type), false);
                count++;
            }
            return count;
        }

        private static void WriteServer(RegistryKey key, Type type, bool codebase)
        {
            key.SetValue("", "mscoree.dll");
            key.SetValue("ThreadingModel", "Both");
            key.SetValue("Class", type.FullName);
            key.SetValue("Assembly", type.Assembly.FullName);
            key.SetValue("RuntimeVersion", type.Assembly.ImageRuntimeVersion);
            if (codebase)
            {
                key.SetValue("CodeBase", new Uri(type.Assembly.Location).AbsoluteUri);
            }
        }

        /// <summary>Public, creatable classes that COM sees (the class's ComVisible, else the assembly's).</summary>
        private static Type[] ComClasses(Assembly assembly)
        {
            bool assemblyVisible = assembly.GetCustomAttribute<ComVisibleAttribute>()?.Value ?? true;
            return assembly.GetExportedTypes()
                           .Where(t => t.IsClass && !t.IsAbstract && !t.IsGenericTypeDefinition && t.GetConstructor(Type.EmptyTypes) != null)
                           .Where(t => t.GetCustomAttribute<ComVisibleAttribute>(false)?.Value ?? assemblyVisible)
                           .ToArray();
        }

        private static Guid ClassId(Type type)
        {
            GuidAttribute guid = type.GetCustomAttribute<GuidAttribute>(false);
            return guid != null ? new Guid(guid.Value) : Marshal.GenerateGuidForType(type);
        }

        private static string ProgId(Type type)
        {
            return type.GetCustomAttribute<ProgIdAttribute>(false)?.Value ?? type.FullName;
        }

        /// <summary>Calls the class's static (un)registration function, as regasm does, with the class's key.</summary>
        private static void Call(Type type, Type attribute, string key)
        {
            for (Type t = type; t != null; t = t.BaseType)
            {
                MethodInfo method = t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                                     .FirstOrDefault(m => m.IsDefined(attribute, false));
                if (method != null)
                {
                    ParameterInfo[] parameters = method.GetParameters();
                    method.Invoke(null, new object[] { parameters[0].ParameterType == typeof(Type) ? (object)type : key });
                    return;
                }
            }
        }
    }
}

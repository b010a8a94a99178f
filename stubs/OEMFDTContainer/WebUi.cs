// Stand-in for the FDT container runtime (OEMFDTContainer): the host of an FDT 3 DTM's web user interface.
// The frame installs the host assembly (WELMELOR.WebUIHost) beside the container; the container creates its
// factory and hands each web user interface (the DTM's web UI package and start page) to it.
using System;
using System.IO;
using System.Linq;
using System.Reflection;

namespace OEMFDTContainer.Runtime.Callbacks
{
    /// <summary>A hosted web user interface: the function the DTM drives and the events it passes on.</summary>
    public interface IDtmWebUiHost
    {
        Fdt.Fits.IDtmWebUiFunction DtmWebUiFunction { get; }

        Fdt.Fits.IDtmWebUiMessageEvents DtmWebUiMessageEvents { get; }

        void Initialize(string webUiPackagePath, string startPage, string dtmSystemTag, Guid dtmTypeId);
    }

    /// <summary>Creates the host of a DTM's web user interface.</summary>
    public interface IDtmWebUiHostFactory
    {
        IDtmWebUiHost LoadDtmWebUi(string webUiPackagePath, string startPage, string dtmSystemTag, Guid dtmTypeId);
    }

    /// <summary>Creates the web UI host factory of the host assembly that the frame installed.</summary>
    public static class DtmWebUiHostFactoryProvider
    {
        /// <summary>The frame's web UI host assembly.</summary>
        public const string DefaultAssemblyName = "WELMELOR.WebUIHost";

        /// <summary>The factory of the host assembly, null when that assembly is not installed or holds none.</summary>
        public static IDtmWebUiHostFactory Create(string assemblyName = DefaultAssemblyName)
        {
            Assembly assembly;
            try
            {
                assembly = Assembly.Load(assemblyName);
            }
            catch (FileNotFoundException)
            {
                return null;
            }
            Type[] types;
            try
            {
                types = assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException ex)
            {
                // Types over libraries that this machine lacks (WPF under Mono) do not load; the others stay usable.
                types = ex.Types.Where(t => t != null).ToArray();
            }
            Type factory = types.FirstOrDefault(IsFactory);
            return factory == null ? null : (IDtmWebUiHostFactory)Activator.CreateInstance(factory);
        }

        private static bool IsFactory(Type type)
        {
            try
            {
                return type.IsClass && !type.IsAbstract && typeof(IDtmWebUiHostFactory).IsAssignableFrom(type);
            }
            catch (TypeLoadException)
            {
                // A type whose fields need a library that this machine lacks.
                return false;
            }
        }
    }
}

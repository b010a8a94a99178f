using System;
using System.IO;

namespace System.Runtime.CompilerServices
{
    // net48 does not declare the attribute; the compiler only needs its name.
    [AttributeUsage(AttributeTargets.Method, Inherited = false)]
    internal sealed class ModuleInitializerAttribute : Attribute { }
}

namespace Fdt12.Tests
{
    internal static class TestRegistry
    {
        public static readonly string Folder = Path.Combine(Path.GetTempPath(), "Fdt12.Tests-" + Guid.NewGuid().ToString("N"));

        /// <summary>
        /// Mono keeps HKLM and HKCR in $MONO_REGISTRY_PATH and HKCU under $HOME/.mono/registry, and reads the
        /// variables when the registry is first touched: point both at folders of the tests' own before that.
        /// </summary>
        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void Initialize()
        {
            Directory.CreateDirectory(Path.Combine(Folder, "home"));
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(Folder, "registry"));
            Environment.SetEnvironmentVariable("HOME", Path.Combine(Folder, "home"));
        }
    }
}

using System;
using System.IO;

namespace System.Runtime.CompilerServices
{
    // net48 does not declare the attribute; the compiler only needs its name.
    [AttributeUsage(AttributeTargets.Method, Inherited = false)]
    internal sealed class ModuleInitializerAttribute : Attribute { }
}

namespace PWUA.Tests
{
    internal static class TestRegistry
    {
        public static readonly string Folder = Path.Combine(Path.GetTempPath(), "PWUA.Tests.registry");

        /// <summary>
        /// Mono keeps HKLM in $MONO_REGISTRY_PATH/LocalMachine and reads the variable when the
        /// registry is first touched: point it at a folder of the tests' own before that.
        /// </summary>
        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void Initialize()
        {
            if (Directory.Exists(Folder))
                Directory.Delete(Folder, true);
            Directory.CreateDirectory(Folder);
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Folder);
        }
    }

    /// <summary>
    /// HKCU stays in the user's ~/.mono/registry under Mono: the tests' own key (the remembered
    /// role) goes once all tests have run.
    /// </summary>
    public sealed class CurrentUserCleanup : IDisposable
    {
        public void Dispose()
        {
            Microsoft.Win32.Registry.CurrentUser.DeleteSubKeyTree(FrameHost.RegistryPath, false);
        }
    }
}

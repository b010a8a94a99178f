using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Reflection;
using Microsoft.Win32;
using Moq;
using PWID.Classes;
using PWID.Enumerations;
using PWID.Interfaces;

namespace Addins.Tests
{
    /// <summary>
    /// The frame around an add-in: a registry folder of its own (MONO_REGISTRY_PATH) holding the
    /// add-ins' registry settings (026_QuaneVel/registry), the add-in loaded as the frame's
    /// clsAddinWrapper does (PATH and OBJECT below PWADDIN\{id}, OBJECT split at its first "."
    /// into namespace and class, $(QuaneVelPath) the program folder, then BeginInitialise with the
    /// UI kernel and BeginSetLanguage), and the UI kernel mocked around the kernel's log.
    /// </summary>
    public sealed class AddinHost
    {
        public const string RegistryPath = @"SOFTWARE\QuaneVel\QuaneVel 6.0\";
        public static readonly string RepoRoot = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "..", ".."));
        public readonly string ProgramFolder = AppDomain.CurrentDomain.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
        public readonly string SystemFolder = Path.Combine(Path.GetTempPath(), "Addins.Tests", Guid.NewGuid().ToString("N"));

        public readonly Mock<IQuaneVelUIKernel2> UiKernel = new Mock<IQuaneVelUIKernel2>();
        public readonly Mock<IQuaneVelKernel> Kernel = new Mock<IQuaneVelKernel>();
        public readonly Mock<IQuaneVelLog> Log = new Mock<IQuaneVelLog>();
        public readonly List<QuaneVelLogDescriptor> LogCollection = new List<QuaneVelLogDescriptor>();

        static AddinHost()
        {
            string registry = Path.Combine(Path.GetTempPath(), "Addins.Tests", "registry-" + Guid.NewGuid().ToString("N"));
            CopyFolder(Path.Combine(RepoRoot, "026_QuaneVel", "registry"), registry);
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", registry);
        }

        public AddinHost()
        {
            Directory.CreateDirectory(Path.Combine(SystemFolder, "FDI"));
            Mock<IQuaneVelSystemInformation> system = new Mock<IQuaneVelSystemInformation>();
            system.Setup(s => s.Path).Returns(SystemFolder + Path.DirectorySeparatorChar);
            Log.Setup(l => l.Collection).Returns(() => LogCollection.AsReadOnly());
            Kernel.Setup(k => k.Log).Returns(Log.Object);
            UiKernel.Setup(u => u.QuaneVelKernel).Returns(Kernel.Object);
            Kernel.Setup(k => k.UserInterface).Returns(UiKernel.Object);
            UiKernel.Setup(u => u.SystemInformation).Returns(system.Object);
            UiKernel.Setup(u => u.Language).Returns(1031);
            UiKernel.Setup(u => u.WPFUiSupported).Returns(false);
        }

        /// <summary>
        /// Loads and initialises the add-in registered under PWADDIN\{id}, as clsAddinWrapper does.
        /// </summary>
        public IQuaneVelAddinKernel LoadAddin(string id)
        {
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(RegistryPath + @"PWADDIN\" + id))
            {
                string path = ((string)key.GetValue("PATH")).Replace("$(QuaneVelPath)", ProgramFolder);
                string obj = (string)key.GetValue("OBJECT");
                int dot = obj.IndexOf('.');
                IQuaneVelAddinKernel addin = (IQuaneVelAddinKernel)Assembly.LoadFrom(path).CreateInstance(obj.Substring(0, dot) + "." + obj.Substring(dot + 1));
                if (!addin.EndInitialise(addin.BeginInitialise(UiKernel.Object, null, null)))
                {
                    return null;
                }
                addin.EndSetLanguage(addin.BeginSetLanguage(1031, null, null));
                return addin;
            }
        }

        public static ReadOnlyCollection<QuaneVelMenuItem> GetMenu(IQuaneVelAddinKernel addin, QuaneVelEnumMenuTyp typ)
        {
            return addin.EndGetMenu(addin.BeginGetMenu(typ, null, null, null));
        }

        /// <summary>
        /// Creates the control the add-in names for a user interface type, as the frame's
        /// modAssemby.LoadObjectControl does, and initialises it in a window.
        /// </summary>
        public T LoadControl<T>(IQuaneVelAddinKernel addin, QuaneVelEnumUserinterfaceType typ, string typinfo, Mock<IQuaneVelWindow> wnd) where T : class
        {
            IQuaneVelControlInformation info = (IQuaneVelControlInformation)addin;
            QuaneVelUserInterfaceInformation ui = info.EndGetUserInterfaceInfo(info.BeginGetUserInterfaceInfo(typ, typinfo, null, null));
            IQuaneVelControl control = (IQuaneVelControl)addin.GetType().Assembly.CreateInstance(ui.AssemblyClassname);
            if (!control.EndInitialise(control.BeginInitialise(wnd.Object, addin, typ, typinfo, null, null)))
            {
                return null;
            }
            return control as T;
        }

        private static void CopyFolder(string source, string target)
        {
            Directory.CreateDirectory(target);
            foreach (string file in Directory.GetFiles(source))
            {
                File.Copy(file, Path.Combine(target, Path.GetFileName(file)), true);
            }
            foreach (string dir in Directory.GetDirectories(source))
            {
                CopyFolder(dir, Path.Combine(target, Path.GetFileName(dir)));
            }
        }
    }
}

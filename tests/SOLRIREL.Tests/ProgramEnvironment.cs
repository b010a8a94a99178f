/*
 * Builds a throwaway program around the kernel for tests. The static constructor points
 * MONO_REGISTRY_PATH at a new temp folder once per process. Each instance then clears the registry
 * root, writes PATH/OBJECT keys for the kernel and its components, and sets up mocks whose Begin
 * methods return results that are already completed through Done. LoadKernel reads the SOLRIREL
 * key and creates the kernel by reflection. The kernel reaches the test user authentication and
 * device through the two factory classes, which return whatever the latest constructor stored in
 * their static Object fields. Because those fields and the registry root are shared, each new
 * environment replaces what an earlier one set up.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Microsoft.Win32;
using Moq;
using IxmeLix5;
using PWID.Enumerations;
using PWID.EventArgs;
using PWID.Interfaces;
using PWID.Intern.Interfaces;

namespace SOLRIREL.Tests
{
    /// <summary>
    /// The program around the kernel: a registry folder of its own (MONO_REGISTRY_PATH) with the
    /// kernel's and its components' PATH/OBJECT values, the UI kernel (mocked: it answers message
    /// boxes with No, runs async actions and progress windows at once), and the components that
    /// are not in the build yet (user authentication, one device object), which the kernel loads
    /// through the factories below.
    /// </summary>
    public sealed class ProgramEnvironment : IDisposable
    {
        /// <summary>
        /// Key under LocalMachine that holds every component key. LoadKernel and the system
        /// information's LocalMachineRegistryPath both use it, so the kernel reads the same keys
        /// the constructor wrote.
        /// </summary>
        public const string RegistryRoot = @"SOFTWARE\QuaneVelTests";
        /// <summary>
        /// Id the device mock reports through both IQuaneVelDevice and IQuaneVelDeviceInt.
        /// </summary>
        public const string DeviceId = "{6B0C7E9A-3E0B-4C55-9D0E-0A3C1D1F7A11}";
        /// <summary>
        /// Id of the single catalogue node the test device offers.
        /// </summary>
        public const string CatalogueId = "{0C1E8E29-2D8C-4B4A-8F77-2B0C7D0B9E21}";

        /// <summary>
        /// The test assembly's directory with exactly one trailing separator, so names can be added
        /// by plain concatenation, as for LANGUAGE and the $(QuaneVelPath) replacement.
        /// </summary>
        public readonly string ProgramFolder = AppDomain.CurrentDomain.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
        /// <summary>
        /// A new folder per instance. It is handed out as TemplatePath, holds SettingsFolder, and
        /// is the only thing Dispose deletes.
        /// </summary>
        public readonly string Folder;
        public readonly string SettingsFolder;
        /// <summary>
        /// Text of every message box, in the order shown. Additions are made under a lock on the
        /// list itself.
        /// </summary>
        public readonly List<string> Messages = new List<string>();
        /// <summary>
        /// The answer to every message box.
        /// </summary>
        public QuaneVelEnumMessageReturn Answer = QuaneVelEnumMessageReturn.No;
        /// <summary>
        /// Also set up as IQuaneVelUIKernelInt and IQuaneVelGUIThreadInvoker through As, so casts
        /// of UiKernel.Object to those interfaces succeed.
        /// </summary>
        public readonly Mock<IQuaneVelUIKernel2> UiKernel = new Mock<IQuaneVelUIKernel2>();
        /// <summary>
        /// Created in the constructor and handed to the kernel through TestDeviceFactory.Object.
        /// </summary>
        public readonly TestDevice Device;
        public readonly Mock<IQuaneVelUserAuthenticationInt> UserAuthentication = new Mock<IQuaneVelUserAuthenticationInt>();

        /// <summary>
        /// Runs once per process, before any instance touches Registry.LocalMachine, so the
        /// registry store is in place when the first key is written.
        /// </summary>
        static ProgramEnvironment()
        {
            // A GUID per process keeps repeated or parallel test runs from sharing one registry
            // store.
            string registry = Path.Combine(Path.GetTempPath(), "SOLRIREL.Tests", "registry-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(registry);
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", registry);
        }

        public ProgramEnvironment()
        {
            Folder = Path.Combine(Path.GetTempPath(), "SOLRIREL.Tests", Guid.NewGuid().ToString("N"));
            // Keeps the trailing separator because the folder is handed out as
            // CommonAppSettingsPath.
            SettingsFolder = Path.Combine(Folder, "settings") + Path.DirectorySeparatorChar;
            Directory.CreateDirectory(SettingsFolder);

            // an English language file of the kernel beside the German built-in texts
            Directory.CreateDirectory(ProgramFolder + "LANGUAGE");
            // Written into the program folder, not into Folder, so Dispose leaves it in place;
            // each new environment writes it again.
            File.WriteAllText(ProgramFolder + "LANGUAGE" + Path.DirectorySeparatorChar + "PWBOLNG.ENG", "[Main]\nLanguage=English\nFile=PWBOLNG.ENG\nLCID=409\n");

            // Removes keys left by an earlier environment in the same process. With false, a
            // missing key raises no exception.
            Registry.LocalMachine.DeleteSubKeyTree(RegistryRoot, false);
            // $(QuaneVelPath) stays literal in the registry; LoadKernel replaces it with
            // ProgramFolder.
            SetComponent("SOLRIREL", "$(QuaneVelPath)SOLRIREL.dll", "SOLRIREL.clsSOLRIREL");
            SetComponent("PWDB", "$(QuaneVelPath)PWDB.dll", "PWDB.clsPWDB");
            // The test components are named by the assembly's absolute location and the factory's
            // full type name, so the kernel loads the factory classes below.
            SetComponent("PWUA", typeof(TestUserAuthenticationFactory).Assembly.Location, typeof(TestUserAuthenticationFactory).FullName);
            // The backslash makes TEST a subkey of PWDO.
            SetComponent(@"PWDO\TEST", typeof(TestDeviceFactory).Assembly.Location, typeof(TestDeviceFactory).FullName);

            // Each Begin returns a result that is already completed and carries true, and the
            // matching End reads that value back. Initialise and login therefore always succeed.
            UserAuthentication.Setup(u => u.BeginInitialise(It.IsAny<IQuaneVelKernel>(), It.IsAny<AsyncCallback>(), It.IsAny<object>())).Returns((IQuaneVelKernel k, AsyncCallback cb, object st) => Done(true, cb, st));
            UserAuthentication.Setup(u => u.EndInitialise(It.IsAny<IAsyncResult>())).Returns((IAsyncResult ar) => End<bool>(ar));
            UserAuthentication.Setup(u => u.BeginLogin(It.IsAny<AsyncCallback>(), It.IsAny<object>())).Returns((AsyncCallback cb, object st) => Done(true, cb, st));
            UserAuthentication.Setup(u => u.EndLogin(It.IsAny<IAsyncResult>())).Returns((IAsyncResult ar) => End<bool>(ar));
            UserAuthentication.SetupGet(u => u.UserRole).Returns(QuaneVelEnumUserRole.Expert);
            // FactoryLoadObject of TestUserAuthenticationFactory returns this field. A later
            // environment overwrites it.
            TestUserAuthenticationFactory.Object = UserAuthentication.Object;

            Device = new TestDevice();
            TestDeviceFactory.Object = Device.Object;

            var info = new Mock<IQuaneVelSystemInformation>();
            info.SetupGet(i => i.Path).Returns(ProgramFolder);
            info.SetupGet(i => i.TemplatePath).Returns(Folder);
            info.SetupGet(i => i.CommonAppSettingsPath).Returns(SettingsFolder);
            info.SetupGet(i => i.LocalMachineRegistryPath).Returns(RegistryRoot);
            var parameter = new Mock<IQuaneVelProgramParameter>();
            parameter.SetupGet(p => p.Parameter).Returns("<QuaneVel xmlns=\"urn:quanevel-parameters\"><Parameters><UseUpdateService useUpdateService=\"1\" /></Parameters></QuaneVel>");
            var window = new Mock<IQuaneVelWindow>();

            UiKernel.SetupGet(u => u.SystemInformation).Returns(info.Object);
            UiKernel.SetupGet(u => u.Language).Returns(1031);
            UiKernel.SetupGet(u => u.ProgramParameter).Returns(parameter.Object);
            // A new, empty read-only list, so the kernel sees no open windows.
            UiKernel.SetupGet(u => u.WindowCollection).Returns(new List<IQuaneVelWindow>().AsReadOnly());
            // Records the text and answers with Answer as it stands at call time, so a test can
            // change Answer between two boxes.
            UiKernel.Setup(u => u.BeginShowMessageBox(It.IsAny<string>(), It.IsAny<IQuaneVelDescriptor>(), It.IsAny<string>(), It.IsAny<string>(), It.IsAny<QuaneVelEnumMessageTypes>(), It.IsAny<AsyncCallback>(), It.IsAny<object>()))
                    .Returns((string id, IQuaneVelDescriptor src, string text, string title, QuaneVelEnumMessageTypes typ, AsyncCallback cb, object st) =>
                    {
                        lock (Messages)
                        {
                            Messages.Add(text);
                        }
                        return Done(Answer, cb, st);
                    });
            UiKernel.Setup(u => u.EndShowMessageBox(It.IsAny<IAsyncResult>())).Returns((IAsyncResult ar) => End<QuaneVelEnumMessageReturn>(ar));
            // Runs each provider's action on the calling thread, in collection order.
            UiKernel.Setup(u => u.BeginStartAsyncAction(It.IsAny<string>(), It.IsAny<string>(), It.IsAny<ReadOnlyCollection<IQuaneVelAsyncActionProvider>>(), It.IsAny<AsyncCallback>(), It.IsAny<object>()))
                    .Returns((string id, string title, ReadOnlyCollection<IQuaneVelAsyncActionProvider> actions, AsyncCallback cb, object st) =>
                    {
                        bool success = true;
                        foreach (IQuaneVelAsyncActionProvider action in actions)
                        {
                            // && skips the remaining actions once one fails. For example, with
                            // results true, false, true, the third action is never started and the
                            // overall result is false.
                            success = success && action.EndStartAction(action.BeginStartAction(null, null));
                        }
                        return Done(success, cb, st);
                    });
            UiKernel.Setup(u => u.EndStartAsyncAction(It.IsAny<IAsyncResult>())).Returns((IAsyncResult ar) => End<bool>(ar));
            // Calls the loaded handler at once with the mock window and then completes with the
            // window id. The caller's loaded code therefore runs before BeginShowProgressWindow
            // returns.
            UiKernel.Setup(u => u.BeginShowProgressWindow(It.IsAny<string>(), It.IsAny<IQuaneVelDescriptor>(), It.IsAny<string>(), It.IsAny<EventHandler<QuaneVelEventWindowArgs>>(), It.IsAny<AsyncCallback>(), It.IsAny<object>()))
                    .Returns((string id, IQuaneVelDescriptor src, string title, EventHandler<QuaneVelEventWindowArgs> loaded, AsyncCallback cb, object st) =>
                    {
                        loaded(src, new QuaneVelEventWindowArgs(id, window.Object));
                        return Done(id, cb, st);
                    });
            UiKernel.Setup(u => u.EndShowProgressWindow(It.IsAny<IAsyncResult>())).Returns((IAsyncResult ar) => End<string>(ar));
            // The parameter-changed dialog is always declined. As calls have to come before
            // UiKernel.Object is first read, so all setups stay in the constructor.
            UiKernel.As<IQuaneVelUIKernelInt>().Setup(u => u.ShowParameterChangedDialog()).Returns(QuaneVelEnumMessageReturn.No);
            // the "GUI thread" is the calling thread
            Mock<IQuaneVelGUIThreadInvoker> invoker = UiKernel.As<IQuaneVelGUIThreadInvoker>();
            // Runs the delegate at once and wraps its return value in a completed result with no
            // callback or state.
            invoker.Setup(i => i.BeginInvoke(It.IsAny<Delegate>())).Returns((Delegate d) => Done(d.DynamicInvoke(), null, null));
            invoker.Setup(i => i.Invoke(It.IsAny<Delegate>())).Returns((Delegate d) => d.DynamicInvoke());
            UiKernel.SetupGet(u => u.GUIThreadInvoker).Returns(invoker.Object);
        }

        /// <summary>
        /// Creates the key, or opens it if it exists, and overwrites both string values. A test can
        /// therefore point a component somewhere else after the constructor has run.
        /// </summary>
        public static void SetComponent(string name, string path, string obj)
        {
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(RegistryRoot + @"\" + name))
            {
                key.SetValue("PATH", path);
                key.SetValue("OBJECT", obj);
            }
        }

        /// <summary>
        /// Loads the kernel as the UI kernel does (clsQuaneVelApplication, modAssemby.LoadObjectByReg):
        /// PATH and OBJECT of the key SOLRIREL, OBJECT split at its first "." into namespace and class.
        /// </summary>
        public IQuaneVelKernel LoadKernel()
        {
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(RegistryRoot + @"\SOLRIREL"))
            {
                // For example, "$(QuaneVelPath)SOLRIREL.dll" becomes ProgramFolder +
                // "SOLRIREL.dll". If the key is missing, OpenSubKey gives null and this line
                // throws.
                string path = ((string)key.GetValue("PATH")).Replace("$(QuaneVelPath)", ProgramFolder);
                string obj = (string)key.GetValue("OBJECT");
                // If OBJECT has no dot, IndexOf gives -1 and Substring throws.
                int dot = obj.IndexOf('.');
                // Splitting at the first dot and joining with a dot again gives back OBJECT
                // unchanged, for example "SOLRIREL.clsSOLRIREL". If CreateInstance finds no such
                // type, it returns null, and the method returns null.
                object kernel = Assembly.LoadFrom(path).CreateInstance(obj.Substring(0, dot) + "." + obj.Substring(dot + 1));
                return (IQuaneVelKernel)kernel;
            }
        }

        /// <summary>
        /// The common way every mock completes a Begin call: a result marked completed, with true
        /// meaning it completed synchronously.
        /// </summary>
        public static IAsyncResult Done<T>(T value, AsyncCallback callback, object state)
        {
            AsyncResult<T> result = new AsyncResult<T>(callback, state);
            result.SetAsCompleted(value, true);
            return result;
        }

        /// <summary>
        /// The counterpart of Done. The cast succeeds only for a result made with the same T; for
        /// example, End&lt;bool&gt; on a result from Done with a string throws
        /// InvalidCastException.
        /// </summary>
        public static T End<T>(IAsyncResult ar)
        {
            return ((AsyncResult<T>)ar).EndInvoke();
        }

        /// <summary>
        /// Deletes only Folder. The registry keys, the language file and the static factory objects
        /// stay. An IOException, such as one from a file still in use, is swallowed; other
        /// exceptions propagate.
        /// </summary>
        public void Dispose()
        {
            try
            {
                Directory.Delete(Folder, true);
            }
            catch (IOException)
            {
            }
        }
    }

    /// <summary>
    /// The user authentication (PWUA) as the kernel loads it: a factory the registry names.
    /// </summary>
    public class TestUserAuthenticationFactory : IQuaneVelFactory
    {
        /// <summary>
        /// Set by each ProgramEnvironment constructor and returned as is; it is null until the
        /// first environment exists.
        /// </summary>
        public static IQuaneVelUserAuthenticationInt Object;
        public string Id => "PWUA";
        public string Version => "1";
        public QuaneVelEnumObjectTyp ObjectTyp => QuaneVelEnumObjectTyp.QUANEVEL_OBJECT_UNKNOWN;
        public IQuaneVelDescriptor FactoryLoadObject() => Object;
    }

    /// <summary>
    /// The device object (PWDO) as the kernel loads it: a factory the registry names.
    /// </summary>
    public class TestDeviceFactory : IQuaneVelFactory
    {
        /// <summary>
        /// Set by each ProgramEnvironment constructor from its TestDevice.
        /// </summary>
        public static IQuaneVelDevice Object;
        public string Id => "PWDO";
        public string Version => "1";
        public QuaneVelEnumObjectTyp ObjectTyp => QuaneVelEnumObjectTyp.QUANEVEL_OBJECT_UNKNOWN;
        public IQuaneVelDescriptor FactoryLoadObject() => Object;
    }
}

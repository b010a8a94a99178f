/*
 * Builds the mocked kernel environment in which the WELMELOR device object is loaded and started,
 * with its own registry values and settings folder. The static constructor points Mono's registry
 * and HOME at a temporary root once per process, before any registry access. Each instance writes
 * PWDO's load key and FDT3Support value, and wires the UI kernel, database and error handler
 * mocks; Dispose removes them. The mocks' Begin methods complete at once through Done and their
 * End methods unwrap the result through End, so each Begin/End pair must agree on the result type.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Reflection;
using Microsoft.Win32;
using Moq;
using Xunit;
using IxmeLix5;
using PWID.Classes;
using PWID.Enumerations;
using PWID.EventArgs;
using PWID.Interfaces;
using PWID.Intern.Interfaces;

namespace WELMELOR.Tests
{
    /// <summary>
    /// The kernel around the device object: a registry folder of its own (MONO_REGISTRY_PATH for
    /// HKLM, HOME for HKCR/HKCU, which Mono keeps under ~/.mono/registry), the kernel and UI
    /// kernel mocked (actions run at once on the calling thread), the project database's
    /// persistent data item, and PWDO loaded by its registry values as the kernel loads it.
    /// </summary>
    public sealed class PwdoEnvironment : IDisposable
    {
        /// <summary>
        /// The device object is given this path as LocalMachineRegistryPath, and its load key is
        /// written under it. Dispose deletes the whole tree.
        /// </summary>
        public const string RegistryRoot = @"SOFTWARE\WELMELORTests";
        public const string PwdoId = "{D9E8F758-745C-4729-B2A4-27BB838FA48D}";
        /// <summary>
        /// This key lies outside RegistryRoot, so Dispose leaves it in place; each constructor
        /// overwrites its FDT3Support value.
        /// </summary>
        public const string PwdoSettings = @"SOFTWARE\QuaneVel\QuaneVel 6.0\PWDO\" + PwdoId;
        /// <summary>
        /// RegisterFdt12Dtm writes this category under every DTM class it registers.
        /// </summary>
        public const string FdtDtmCategory = "{036D1490-387B-11D4-86E1-00E0987270B9}";

        /// <summary>
        /// Static, so all instances of one process share the root; each instance gets its own
        /// settings folder below it.
        /// </summary>
        public static readonly string Root = Path.Combine(Path.GetTempPath(), "WELMELOR.Tests-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Ends the base directory with exactly one separator: "/x/bin" and "/x/bin/" both become
        /// "/x/bin/". That lets "$(QuaneVelPath)WELMELOR.dll" become "/x/bin/WELMELOR.dll" after
        /// replacement.
        /// </summary>
        public readonly string ProgramFolder = AppDomain.CurrentDomain.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
        public readonly string SettingsFolder;
        public readonly Mock<IQuaneVelKernel> Kernel = new Mock<IQuaneVelKernel>();
        public readonly Mock<IQuaneVelUIKernel2> UiKernel = new Mock<IQuaneVelUIKernel2>();
        public readonly Mock<IQuaneVelDatabase> Database = new Mock<IQuaneVelDatabase>();
        /// <summary>
        /// Item returns this one item for every descriptor that is the device itself.
        /// </summary>
        public readonly TestDataItem PersistentData = new TestDataItem("PWDO", null);
        public readonly List<string> Errors = new List<string>();
        public readonly List<string> Messages = new List<string>();
        // Every start of the device object reads the machine's FDT 3 package folder.
        private readonly PackageFolderTurn m_Turn = new PackageFolderTurn();

        static PwdoEnvironment()
        {
            // Creates the home folder so that HOME names an existing directory.
            Directory.CreateDirectory(Path.Combine(Root, "home"));
            // A static constructor runs before the first instance is created or a static member is
            // used, so these variables are set before the first registry access.
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(Root, "registry"));
            Environment.SetEnvironmentVariable("HOME", Path.Combine(Root, "home"));
        }

        public PwdoEnvironment(bool fdt3support)
        {
            // Ends in a separator, like ProgramFolder; the same path also serves as the XML schema
            // path.
            SettingsFolder = Path.Combine(Root, Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
            Directory.CreateDirectory(SettingsFolder);

            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(RegistryRoot + @"\PWDO\" + PwdoId))
            {
                key.SetValue("PATH", "$(QuaneVelPath)WELMELOR.dll");
                key.SetValue("OBJECT", "WELMELOR.Classes.clsPWDO");
            }
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(PwdoSettings))
            {
                // The device object receives FDT 3 support as the string YES or NO.
                key.SetValue("FDT3Support", fdt3support ? "YES" : "NO");
            }

            var info = new Mock<IQuaneVelSystemInformation>();
            info.SetupGet(i => i.Path).Returns(ProgramFolder);
            info.SetupGet(i => i.CommonAppSettingsPath).Returns(SettingsFolder);
            info.SetupGet(i => i.LocalMachineRegistryPath).Returns(RegistryRoot);
            info.SetupGet(i => i.XMLSchemaPath).Returns(SettingsFolder);
            var parameter = new Mock<IQuaneVelProgramParameter>();
            // A parameter document with an empty Parameters element.
            parameter.SetupGet(p => p.Parameter).Returns("<QuaneVel xmlns=\"urn:quanevel-parameters\"><Parameters /></QuaneVel>");

            var invoker = new Mock<IQuaneVelGUIThreadInvoker>();
            // BeginInvoke runs the delegate at once on the calling thread and returns null.
            invoker.Setup(i => i.BeginInvoke(It.IsAny<Delegate>())).Returns((Delegate d) => { d.DynamicInvoke(); return null; });
            invoker.Setup(i => i.BeginInvoke(It.IsAny<Delegate>(), It.IsAny<object[]>())).Returns((Delegate d, object[] a) => { d.DynamicInvoke(a); return null; });
            // Invoke returns the delegate's own result.
            invoker.Setup(i => i.Invoke(It.IsAny<Delegate>())).Returns((Delegate d) => d.DynamicInvoke());
            // The UI kernel mock also implements the invoker interface, with the same immediate
            // BeginInvoke; Invoke is not set up on it.
            var uiinvoker = UiKernel.As<IQuaneVelGUIThreadInvoker>();
            uiinvoker.Setup(i => i.BeginInvoke(It.IsAny<Delegate>())).Returns((Delegate d) => { d.DynamicInvoke(); return null; });
            uiinvoker.Setup(i => i.BeginInvoke(It.IsAny<Delegate>(), It.IsAny<object[]>())).Returns((Delegate d, object[] a) => { d.DynamicInvoke(a); return null; });

            UiKernel.SetupGet(u => u.SystemInformation).Returns(info.Object);
            UiKernel.SetupGet(u => u.ProgramParameter).Returns(parameter.Object);
            UiKernel.SetupGet(u => u.Language).Returns(1031);
            UiKernel.SetupGet(u => u.GUIThreadInvoker).Returns(invoker.Object);
            UiKernel.SetupGet(u => u.WPFUiSupported).Returns(false);
            UiKernel.SetupGet(u => u.WindowCollection).Returns(new List<IQuaneVelWindow>().AsReadOnly());
            // Every message box is answered No at once. Its text is added to Messages under lock,
            // since the device object may show boxes from several threads.
            UiKernel.Setup(u => u.BeginShowMessageBox(It.IsAny<string>(), It.IsAny<IQuaneVelDescriptor>(), It.IsAny<string>(), It.IsAny<string>(), It.IsAny<QuaneVelEnumMessageTypes>(), It.IsAny<AsyncCallback>(), It.IsAny<object>()))
                    .Returns((string id, IQuaneVelDescriptor src, string text, string title, QuaneVelEnumMessageTypes typ, AsyncCallback cb, object st) =>
                    {
                        lock (Messages)
                        {
                            Messages.Add(text);
                        }
                        return Done(QuaneVelEnumMessageReturn.No, cb, st);
                    });
            UiKernel.Setup(u => u.EndShowMessageBox(It.IsAny<IAsyncResult>())).Returns((IAsyncResult ar) => End<QuaneVelEnumMessageReturn>(ar));
            var window = new Mock<IQuaneVelWindow1>();
            window.SetupGet(w => w.ProgressCancellationToken).Returns(System.Threading.CancellationToken.None);
            UiKernel.Setup(u => u.BeginShowProgressWindow(It.IsAny<string>(), It.IsAny<IQuaneVelDescriptor>(), It.IsAny<string>(), It.IsAny<EventHandler<QuaneVelEventWindowArgs>>(), It.IsAny<AsyncCallback>(), It.IsAny<object>()))
                    .Returns((string id, IQuaneVelDescriptor src, string title, EventHandler<QuaneVelEventWindowArgs> loaded, AsyncCallback cb, object st) =>
                    {
                        // The loaded handler is called before the Begin call returns, with a
                        // window whose cancellation token never fires; the window's id becomes the
                        // result.
                        loaded(src, new QuaneVelEventWindowArgs(id, window.Object));
                        return Done(id, cb, st);
                    });
            UiKernel.Setup(u => u.EndShowProgressWindow(It.IsAny<IAsyncResult>())).Returns((IAsyncResult ar) => End<string>(ar));

            // As the project database does: one item per object id, PWDO's own under "PWDO".
            Database.Setup(d => d.BeginAddPersistentObject(It.IsAny<IQuaneVelDescriptor>(), It.IsAny<AsyncCallback>(), It.IsAny<object>()))
                    .Returns((IQuaneVelDescriptor desc, AsyncCallback cb, object st) => Done(Item(desc), cb, st));
            Database.Setup(d => d.BeginAddPersistentObject(It.IsAny<IQuaneVelDescriptor>(), It.IsAny<IQuaneVelDescriptor>(), It.IsAny<AsyncCallback>(), It.IsAny<object>()))
                    .Returns((IQuaneVelDescriptor desc, IQuaneVelDescriptor parent, AsyncCallback cb, object st) => Done(Item(desc), cb, st));
            Database.Setup(d => d.EndAddPersistentObject(It.IsAny<IAsyncResult>())).Returns((IAsyncResult ar) => End<IQuaneVelPersistentDataItem>(ar));

            // Every error description is collected in Errors under lock, and each Add completes
            // with a null descriptor.
            var errors = new Mock<IQuaneVelErrorHandler>();
            errors.Setup(e => e.BeginAdd(It.IsAny<string>(), It.IsAny<IQuaneVelDescriptor>(), It.IsAny<string>(), It.IsAny<AsyncCallback>(), It.IsAny<object>()))
                  .Returns((string id, IQuaneVelDescriptor src, string desc, AsyncCallback cb, object st) =>
                  {
                      lock (Errors)
                      {
                          Errors.Add(desc);
                      }
                      // The type argument is given explicitly because a null value cannot infer
                      // it.
                      return Done<QuaneVelErrorDescriptor>(null, cb, st);
                  });

            Kernel.SetupGet(k => k.UserInterface).Returns(UiKernel.Object);
            Kernel.SetupGet(k => k.Database).Returns(Database.Object);
            Kernel.SetupGet(k => k.ErrorHandler).Returns(errors.Object);
            Kernel.SetupGet(k => k.UserRole).Returns(QuaneVelEnumUserRole.SPECIALIST);
        }

        /// <summary>
        /// One item per descriptor id, created on the first request and returned again for every
        /// later request with that id.
        /// </summary>
        public readonly Dictionary<string, IQuaneVelPersistentDataItem> NodeItems = new Dictionary<string, IQuaneVelPersistentDataItem>();

        /// <summary>
        /// A descriptor that is the device itself always gets PersistentData, whatever its Id. Any
        /// other descriptor gets its NodeItems entry: two requests for "N1" return the same item.
        /// </summary>
        private IQuaneVelPersistentDataItem Item(IQuaneVelDescriptor descriptor)
        {
            if (descriptor is IQuaneVelDeviceInt)
            {
                return PersistentData;
            }
            IQuaneVelPersistentDataItem item;
            if (!NodeItems.TryGetValue(descriptor.Id, out item))
            {
                item = new TestDataItem(descriptor.Id, null);
                NodeItems.Add(descriptor.Id, item);
            }
            return item;
        }

        /// <summary>
        /// Loads the device object as the kernel does (modAssemby.LoadObject): PATH and OBJECT of
        /// PWDO\{id}, OBJECT split at its first "." into namespace and class, a factory asked for its object.
        /// </summary>
        public IQuaneVelDeviceInt LoadDevice()
        {
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(RegistryRoot + @"\PWDO\" + PwdoId))
            {
                string path = ((string)key.GetValue("PATH")).Replace("$(QuaneVelPath)", ProgramFolder);
                string obj = (string)key.GetValue("OBJECT");
                // OBJECT is split at its first dot and joined again; "WELMELOR.Classes.clsPWDO"
                // becomes "WELMELOR" + "." + "Classes.clsPWDO", the same name.
                int dot = obj.IndexOf('.');
                object loaded = Assembly.LoadFrom(path).CreateInstance(obj.Substring(0, dot) + "." + obj.Substring(dot + 1));
                // A factory is asked for the object it produces, and that object is checked
                // instead of the factory.
                if (loaded is IQuaneVelFactory)
                {
                    loaded = ((IQuaneVelFactory)loaded).FactoryLoadObject();
                }
                // The object is checked as IQuaneVelDevice but returned as IQuaneVelDeviceInt; the
                // cast throws if it does not implement that interface.
                Assert.IsAssignableFrom<IQuaneVelDevice>(loaded);
                return (IQuaneVelDeviceInt)loaded;
            }
        }

        /// <summary>Loads and initialises the device object as the kernel does.</summary>
        public IQuaneVelDeviceInt StartDevice()
        {
            IQuaneVelDeviceInt device = LoadDevice();
            // Initialisation uses the mocked kernel, so every service call goes to the mocks set
            // up in the constructor.
            Assert.True(device.EndInitialise(device.BeginInitialise(Kernel.Object, null, null)));
            return device;
        }

        /// <summary>The catalogue scan the kernel starts (BeginGetCatalogueNodes).</summary>
        public static ReadOnlyCollection<IQuaneVelCatalogueNode> ScanCatalogue(IQuaneVelDeviceInt device)
        {
            // No cancellation is possible. The scan gets up to 30 seconds before the assertion
            // fails, and End then returns the nodes found.
            IAsyncResult ar = device.BeginGetCatalogueNodes(System.Threading.CancellationToken.None, null, null);
            Assert.True(ar.AsyncWaitHandle.WaitOne(30000));
            return device.EndGetCatalogueNodes(ar);
        }

        /// <summary>Registers an FDT 1.2 DTM class as its registration does (033's DtmRegister under HKCR).</summary>
        public static void RegisterFdt12Dtm(Guid clsid, string progid, string name)
        {
            // Guid.ToString gives the hyphenated form without braces, so braces are added and the
            // letters upper-cased.
            string clsidkey = @"CLSID\{" + clsid.ToString().ToUpper() + "}";
            using (RegistryKey key = Registry.ClassesRoot.CreateSubKey(clsidkey))
            {
                // The key's default value holds the DTM's name.
                key.SetValue("", name);
            }
            using (RegistryKey key = Registry.ClassesRoot.CreateSubKey(clsidkey + @"\ProgId"))
            {
                key.SetValue("", progid);
            }
            using (RegistryKey key = Registry.ClassesRoot.CreateSubKey(clsidkey + @"\Implemented Categories"))
            {
                // An empty category subkey is enough; it is closed at once.
                key.CreateSubKey(FdtDtmCategory).Close();
            }
        }

        public static void UnregisterFdt12Dtm(Guid clsid)
        {
            // The false argument makes the delete do nothing instead of throwing when the class is
            // not registered.
            Registry.ClassesRoot.DeleteSubKeyTree(@"CLSID\{" + clsid.ToString().ToUpper() + "}", false);
        }

        public static IAsyncResult Done<T>(T value, AsyncCallback callback, object state)
        {
            // The second argument to SetAsCompleted marks the result as completed synchronously.
            AsyncResult<T> result = new AsyncResult<T>(callback, state);
            result.SetAsCompleted(value, true);
            return result;
        }

        public static T End<T>(IAsyncResult ar)
        {
            // The cast throws if the result was created by Done with a different type argument.
            return ((AsyncResult<T>)ar).EndInvoke();
        }

        public void Dispose()
        {
            // The package folder turn is released first.
            m_Turn.Dispose();
            // Removes PWDO's load key and everything else under RegistryRoot; the false argument
            // ignores a missing tree.
            Registry.LocalMachine.DeleteSubKeyTree(RegistryRoot, false);
            try
            {
                // An IOException while deleting the settings folder is ignored, so Dispose still
                // completes.
                Directory.Delete(SettingsFolder, true);
            }
            catch (IOException)
            {
            }
        }
    }
}

using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;
using PWID.Enumerations;

namespace QuaneVel.Tests
{
    /// <summary>
    /// The README's install step for a test process: the shipped registry settings in a registry of
    /// the test's own (MONO_REGISTRY_PATH, set before anything reads the registry), with the
    /// components' PATH pointing at the repository's bin/, and the common settings folder that the
    /// installation creates. Also closes the message boxes that the program opens, keeping their
    /// texts. The tests start the program in sandbox mode (/SANDBOX=&lt;id&gt;): a single-instance
    /// mutex of its own for each start, and no options written to the user's registry.
    /// Ensure also lets the next start set up IxmeLix5's shared variables as a new process does.
    /// Ensure leaves PWUA as shipped (its log-in refuses a start without the installer's install
    /// key); LogInAs points PWUA in this registry at the test's own TestUserAuthentication.
    /// </summary>
    internal static class Installation
    {
        // The program's key with its trailing backslash, as the kernel joins it with "PWUA": Mono's
        // registry keeps a key's values apart for each spelling of its path.
        internal const string CREGISTRYPATH = @"SOFTWARE\QuaneVel\QuaneVel 6.0\";
        private static bool s_Done;
        private static object s_ShippedPwuaPath;
        private static object s_ShippedPwuaObject;
        internal static string RepoRoot;
        internal static readonly List<string> Messages = new List<string>();
        // the texts of the message boxes that another thread than CloseMessageBoxes' own showed
        internal static readonly List<string> MessagesOffTheGuiThread = new List<string>();

        internal static void Ensure()
        {
            // Each start begins as in a process of its own: the kernel sets up IxmeLix5's shared
            // variables (GUI invoker, tracing into its log and error handler) again, which
            // SharedVariables does only once a process.
            typeof(IxmeLix5.SharedVariables).GetField("m_Initialized", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
            if (s_Done)
            {
                SetPwua(s_ShippedPwuaPath, s_ShippedPwuaObject);
                return;
            }
            s_Done = true;
            string dir = Path.GetDirectoryName(typeof(Installation).Assembly.Location);
            while (!File.Exists(Path.Combine(dir, "QuaneVel.sln")))
            {
                dir = Path.GetDirectoryName(dir);
            }
            RepoRoot = dir;
            string registry = Path.Combine(Path.GetTempPath(), "QuaneVel.Tests.registry." + Guid.NewGuid().ToString("N"));
            string source = Path.Combine(RepoRoot, "026_QuaneVel", "registry");
            string bin = Path.Combine(RepoRoot, "bin") + Path.DirectorySeparatorChar;
            foreach (string file in Directory.GetFiles(source, "*", SearchOption.AllDirectories))
            {
                string target = Path.Combine(registry, file.Substring(source.Length + 1));
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.WriteAllText(target, File.ReadAllText(file).Replace("$(QuaneVelPath)", bin));
            }
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", registry);
            Directory.CreateDirectory(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "QuaneVel", "QuaneVel 6.0"));
            Environment.CurrentDirectory = bin;
            s_ShippedPwuaPath = IxmeLix5.clsRegistry.GetRegValue(Registry.LocalMachine, CREGISTRYPATH, "PWUA", "PATH");
            s_ShippedPwuaObject = IxmeLix5.clsRegistry.GetRegValue(Registry.LocalMachine, CREGISTRYPATH, "PWUA", "OBJECT");
        }

        /// <summary>
        /// Ensure, then the kernel's PWUA in this test registry is TestUserAuthentication, whose
        /// log-in gives role.
        /// </summary>
        internal static void LogInAs(QuaneVelEnumUserRole role)
        {
            Ensure();
            SetPwua(typeof(TestUserAuthentication).Assembly.Location, typeof(TestUserAuthentication).FullName);
            TestUserAuthentication.GrantedRole = role;
        }

        private static void SetPwua(object path, object obj)
        {
            IxmeLix5.clsRegistry.SetRegValue(Registry.LocalMachine, CREGISTRYPATH, "PWUA", "PATH", path);
            IxmeLix5.clsRegistry.SetRegValue(Registry.LocalMachine, CREGISTRYPATH, "PWUA", "OBJECT", obj);
        }

        /// <summary>
        /// Runs action on an STA thread of its own, as Main runs ([STAThread]); its exception is
        /// rethrown here.
        /// </summary>
        internal static void RunSta(Action action)
        {
            Exception error = null;
            System.Threading.Thread thread = new System.Threading.Thread(() =>
            {
                try
                {
                    action();
                }
                catch (Exception ex)
                {
                    error = ex;
                }
            });
            thread.SetApartmentState(System.Threading.ApartmentState.STA);
            thread.Start();
            thread.Join();
            if (error != null)
            {
                throw new Exception(error.Message, error);
            }
        }

        /// <summary>
        /// The program's start (MainModule.Start) with commandline, in a sandbox of its own, taking its turn with the
        /// machine's FDT 3 package folder, while a timer answers its message boxes with answer.
        /// </summary>
        internal static enumPWExitCode Start(clsQuaneVelApplication application, frmMain mainWindow, string commandline, DialogResult answer = DialogResult.Cancel)
        {
            using (new WELMELOR.Tests.PackageFolderTurn())
            {
                return CloseMessageBoxes(() => MainModule.Start(application, mainWindow, new clsCmdLine("QuaneVel.exe /SANDBOX=" + Guid.NewGuid().ToString("B") + " " + commandline)), answer);
            }
        }

        // how many CloseMessageBoxes run inside each other on the GUI thread: the innermost answers
        private static int s_Nested;

        /// <summary>
        /// Runs action on this (GUI) thread while a timer answers every message box it opens.
        /// </summary>
        internal static T CloseMessageBoxes<T>(Func<T> action, DialogResult answer = DialogResult.Cancel)
        {
            int level = ++s_Nested;
            using (Timer timer = new Timer { Interval = 200 })
            {
                timer.Tick += (s, e) =>
                {
                    if (level != s_Nested)
                    {
                        return;
                    }
                    foreach (Form form in new List<Form>(EnumerateForms()))
                    {
                        if (form.GetType().FullName.Contains("MessageBox"))
                        {
                            FieldInfo text = form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                            Messages.Add(text == null ? form.Text : (string)text.GetValue(form));
                            if (form.InvokeRequired)
                            {
                                MessagesOffTheGuiThread.Add(Messages[Messages.Count - 1]);
                            }
                            form.DialogResult = answer;
                        }
                    }
                };
                timer.Start();
                try
                {
                    return action();
                }
                finally
                {
                    s_Nested--;
                }
            }
        }

        private static IEnumerable<Form> EnumerateForms()
        {
            foreach (Form form in Application.OpenForms)
            {
                yield return form;
            }
        }
    }
}

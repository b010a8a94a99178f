using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Moq;
using PWID.Classes;
using PWID.Enumerations;
using PWID.EventArgs;
using PWID.Interfaces;

namespace PWUA.Tests
{
    /// <summary>
    /// What clsPWUA sees of the program around it: the kernel, its system information (a registry
    /// path of the tests' own) and the WinForms UI kernel, which shows a modal window as the frame
    /// does: it asks the source for its user interface, creates that control by name from the
    /// source's assembly, initialises it with a window and shows it in a dialog. Each dialog runs a
    /// script of the test once it is shown.
    /// </summary>
    internal sealed class FrameHost
    {
        public const string RegistryPath = @"Software\QuaneVel\PWUA.Tests";

        public readonly Mock<IQuaneVelKernel> Kernel = new Mock<IQuaneVelKernel>();
        public readonly Mock<IQuaneVelUIKernel2> Ui = new Mock<IQuaneVelUIKernel2>();
        // the type infos of the modal windows asked for, and the messages shown
        public readonly System.Collections.Generic.List<string> ModalWindows = new System.Collections.Generic.List<string>();
        public readonly System.Collections.Generic.List<string> Messages = new System.Collections.Generic.List<string>();
        // runs on the dialog's thread once it is shown: (dialog, control)
        public Action<Form, Control> Script;
        private Exception m_ScriptError;

        public FrameHost()
        {
            var info = new Mock<IQuaneVelSystemInformation>();
            // an installation folder without language files: the texts are the code's defaults
            string folder = Path.Combine(TestRegistry.Folder, "QuaneVel") + Path.DirectorySeparatorChar;
            Directory.CreateDirectory(folder);
            info.SetupGet(i => i.Path).Returns(folder);
            info.SetupGet(i => i.LocalMachineRegistryPath).Returns(RegistryPath);
            Ui.SetupGet(u => u.SystemInformation).Returns(info.Object);
            Ui.SetupGet(u => u.Language).Returns(1033);
            Ui.SetupGet(u => u.WPFUiSupported).Returns(false);
            Ui.Setup(u => u.BeginShowMessageBox(It.IsAny<string>(), It.IsAny<IQuaneVelDescriptor>(), It.IsAny<string>(), It.IsAny<string>(), It.IsAny<QuaneVelEnumMessageTypes>(), It.IsAny<AsyncCallback>(), It.IsAny<object>()))
              .Returns((string id, IQuaneVelDescriptor src, string msg, string title, QuaneVelEnumMessageTypes typ, AsyncCallback cb, object state) =>
              {
                  lock (Messages) Messages.Add(msg);
                  return Task.FromResult(id);
              });
            Ui.Setup(u => u.EndShowMessageBox(It.IsAny<IAsyncResult>())).Returns(QuaneVelEnumMessageReturn.OK);
            Ui.Setup(u => u.BeginShowModalWindow(It.IsAny<string>(), It.IsAny<IQuaneVelDescriptor>(), It.IsAny<QuaneVelEnumUserinterfaceType>(), It.IsAny<string>(), It.IsAny<EventHandler<QuaneVelEventWindowArgs>>(), It.IsAny<IQuaneVelControl>(), It.IsAny<bool>(), It.IsAny<AsyncCallback>(), It.IsAny<object>()))
              .Returns((string id, IQuaneVelDescriptor src, QuaneVelEnumUserinterfaceType typ, string typinfo, EventHandler<QuaneVelEventWindowArgs> loaded, IQuaneVelControl ctrl, bool defer, AsyncCallback cb, object state) =>
              {
                  lock (ModalWindows) ModalWindows.Add(typinfo);
                  ShowModal(src, typ, typinfo);
                  return Task.FromResult(id);
              });
            Ui.Setup(u => u.EndShowModalWindow(It.IsAny<IAsyncResult>())).Returns("");
            Kernel.SetupGet(k => k.UserInterface).Returns(Ui.Object);
        }

        /// <summary>
        /// Shows the source's user interface of the given type as a modal dialog on a UI thread of
        /// its own and returns when the dialog has closed; an exception of the script is rethrown.
        /// </summary>
        public void ShowModal(IQuaneVelDescriptor src, QuaneVelEnumUserinterfaceType typ, string typinfo)
        {
            var ci = (IQuaneVelControlInformation)src;
            QuaneVelUserInterfaceInformation uii = ci.EndGetUserInterfaceInfo(ci.BeginGetUserInterfaceInfo(typ, typinfo, null, null));
            Assembly assembly = src.GetType().Assembly;
            m_ScriptError = null;
            var thread = new Thread(() =>
            {
                try
                {
                    var control = (Control)assembly.CreateInstance(assembly.GetName().Name + "." + uii.AssemblyClassname);
                    using (var form = new Form())
                    {
                        var window = new Mock<IQuaneVelWindow>();
                        window.Setup(w => w.BeginSetCaption(It.IsAny<string>(), It.IsAny<string>(), It.IsAny<AsyncCallback>(), It.IsAny<object>()))
                              .Returns((string id, string caption, AsyncCallback cb, object state) => Task.FromResult(caption));
                        window.Setup(w => w.BeginUnload(It.IsAny<string>(), It.IsAny<AsyncCallback>(), It.IsAny<object>()))
                              .Returns((string id, AsyncCallback cb, object state) =>
                              {
                                  form.BeginInvoke(new Action(form.Close));
                                  return Task.FromResult(true);
                              });
                        var pwctrl = (IQuaneVelControl)control;
                        if (!pwctrl.EndInitialise(pwctrl.BeginInitialise(window.Object, src, typ, typinfo, null, null)))
                            throw new InvalidOperationException("The control refused to initialise.");
                        control.Dock = DockStyle.Fill;
                        form.ClientSize = control.Size;
                        form.Controls.Add(control);
                        form.Shown += (s, e) =>
                        {
                            try { Script?.Invoke(form, control); }
                            catch (Exception ex) { m_ScriptError = ex; form.Close(); }
                        };
                        form.ShowDialog();
                    }
                }
                catch (Exception ex)
                {
                    m_ScriptError = ex;
                }
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            if (!thread.Join(TimeSpan.FromSeconds(60)))
                throw new TimeoutException("The dialog did not close.");
            if (m_ScriptError != null)
                throw new InvalidOperationException("The dialog failed: " + m_ScriptError.Message, m_ScriptError);
        }

        /// <summary>
        /// Runs the steps in turn on the dialog's UI thread: each one once its condition holds,
        /// posted to the message loop, so that a step that opens a nested modal dialog lets the
        /// next steps run while that dialog is shown.
        /// </summary>
        public void RunSteps(Form host, params (Func<bool> when, Action act)[] steps)
        {
            int next = 0;
            var timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                if (next >= steps.Length) { timer.Stop(); return; }
                if (!steps[next].when()) return;
                Action act = steps[next++].act;
                host.BeginInvoke(new Action(() =>
                {
                    try { act(); }
                    catch (Exception ex) { m_ScriptError = ex; timer.Stop(); host.Close(); }
                }));
            };
            host.FormClosed += (s, e) => timer.Dispose();
            timer.Start();
        }

        /// <summary>The open and visible form of the given class name, else null.</summary>
        public static Form Open(string typename)
        {
            return Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == typename && f.Visible);
        }

        /// <summary>A control of the form by its name.</summary>
        public static T Find<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true).Single();
        }
    }
}

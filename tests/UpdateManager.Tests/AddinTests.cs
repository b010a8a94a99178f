/*
 * Loads the update service add-in the way the frame does, from registry values copied out of the
 * shipped values.xml, then checks its menu, its main-window information and the WinForms control
 * that information names. The control is hosted in a shown form and its grid is searched for the
 * product and state columns. A download is started by calling the control's private button handler
 * through reflection with a RESUME button. The test then waits until the manager's package reports
 * Loaded.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;
using Moq;
using PWID.Classes;
using PWID.Enumerations;
using PWID.Interfaces;
using Xunit;

namespace UpdateManager.Tests
{
    /// <summary>
    /// The update service add-in (013) as the frame loads it: PATH and OBJECT of its shipped
    /// registry key PWADDIN\{id}, initialised with the UI kernel whose kernel holds the update
    /// manager; its WinForms window lists the manager's packages and starts their downloads.
    /// </summary>
    public class AddinTests : UpdateManagerTestBase
    {
        private const string CADDINID = "{844C0D35-2232-4661-8AC1-6B03A5965A12}";

        public AddinTests(UpdateEnvironment env) : base(env)
        {
        }

        private IQuaneVelAddinKernel LoadAddin()
        {
            // Registry key of the add-in under HKLM, which LoadAddin fills and then reads back.
            string key = @"SOFTWARE\QuaneVel\QuaneVel 6.0\PWADDIN\" + CADDINID;
            // Climbs five folders up from the program folder into 026_QuaneVel's registry tree;
            // that tree uses the add-in id in lower case.
            string shipped = Path.Combine(m_Env.Program.ProgramFolder, "..", "..", "..", "..", "..", "026_QuaneVel", "registry", "LocalMachine", "software", "quanevel", "quanevel 6.0", "pwaddin", CADDINID.ToLowerInvariant(), "values.xml");
            using (RegistryKey reg = Registry.LocalMachine.CreateSubKey(key))
            {
                // the shipped values, as the install step puts them into the registry
                foreach (var value in System.Xml.Linq.XDocument.Load(shipped).Root.Elements("value"))
                {
                    // Values typed int are stored as integers and all others as strings; int.Parse
                    // throws on a value that is not a number.
                    reg.SetValue((string)value.Attribute("name"), (string)value.Attribute("type") == "int" ? (object)int.Parse(value.Value) : value.Value);
                }
            }
            using (RegistryKey reg = Registry.LocalMachine.OpenSubKey(key))
            {
                // The $(QuaneVelPath) placeholder in PATH is replaced by the program folder.
                string path = ((string)reg.GetValue("PATH")).Replace("$(QuaneVelPath)", m_Env.Program.ProgramFolder);
                string obj = (string)reg.GetValue("OBJECT");
                // OBJECT is split at its first dot and joined again. For "A.B.C", dot is 1 and the
                // rebuilt name is "A" + "." + "B.C". An OBJECT with no dot makes Substring(0, -1)
                // throw.
                int dot = obj.IndexOf('.');
                IQuaneVelAddinKernel addin = (IQuaneVelAddinKernel)Assembly.LoadFrom(path).CreateInstance(obj.Substring(0, dot) + "." + obj.Substring(dot + 1));
                // Set before BeginInitialise, so the add-in can reach the environment's kernel
                // through the UI kernel.
                m_Env.Program.UiKernel.SetupGet(u => u.QuaneVelKernel).Returns(m_Env.Kernel);
                // Initialise is called as a Begin/End pair with no callback; EndInitialise must
                // report success.
                Assert.True(addin.EndInitialise(addin.BeginInitialise(m_Env.Program.UiKernel.Object, null, null)));
                return addin;
            }
        }

        [Fact]
        public void Addin_WindowListsThePackagesAndStartsADownload()
        {
            // The manager's packages are refreshed before the add-in loads.
            Refresh();
            IQuaneVelAddinKernel addin = LoadAddin();
            // The BaseTreeView menu must offer an entry captioned "Update Service State".
            Assert.Contains(addin.EndGetMenu(addin.BeginGetMenu(QuaneVelEnumMenuTyp.BaseTreeView, null, null, null)), m => m.Caption == "Update Service State");

            IQuaneVelControlInformation info = (IQuaneVelControlInformation)addin;
            QuaneVelUserInterfaceInformation ui = info.EndGetUserInterfaceInfo(info.BeginGetUserInterfaceInfo(QuaneVelEnumUserinterfaceType.MainWindow, "", null, null));
            Assert.Equal("PWUpdateManager.ctrlUpdateManager", ui.AssemblyClassname);
            // The control is created from the add-in's own assembly by the class name given in the
            // interface information.
            Control control = (Control)addin.GetType().Assembly.CreateInstance(ui.AssemblyClassname);
            IQuaneVelControl quanevelcontrol = (IQuaneVelControl)control;
            // The control is initialised with a fresh window mock and the loaded add-in, for the
            // MainWindow interface type.
            Assert.True(quanevelcontrol.EndInitialise(quanevelcontrol.BeginInitialise(new Mock<IQuaneVelWindow>().Object, addin, QuaneVelEnumUserinterfaceType.MainWindow, "", null, null)));
            using (Form form = new Form())
            {
                control.Dock = DockStyle.Fill;
                form.Controls.Add(control);
                form.Show();
                // Pumps the pending window messages once after showing the form, before the grid
                // is read.
                Application.DoEvents();

                DataGridView grid = Find<DataGridView>(control);
                // Columns are found by header text; Single throws unless exactly one column has
                // that header.
                int product = grid.Columns.Cast<DataGridViewColumn>().Single(c => c.HeaderText == "Product").Index;
                int state = grid.Columns.Cast<DataGridViewColumn>().Single(c => c.HeaderText == "State").Index;
                Assert.Equal(new[] { "DtmPackage", "ToolPackage" }, Enumerable.Range(0, grid.RowCount).Select(r => (string)grid[product, r].FormattedValue).OrderBy(n => n));

                // the action button "Start/Resume download" of the tool's line
                int row = Enumerable.Range(0, grid.RowCount).Single(r => (string)grid[product, r].FormattedValue == "ToolPackage");
                IQuaneVelUpdatePackage tool = Package("ToolPackage");
                // The tool package's download is discarded first, so the button click below starts
                // it from a discarded state.
                Manager.EndDiscardPackageDownload(Manager.BeginDiscardPackageDownload(tool, null, null));
                grid.CurrentCell = grid[product, row];
                var resume = new DevExpress.XtraEditors.Controls.EditorButton { Tag = "RESUME" };
                // The handler is private, so it is called through reflection with a null sender.
                control.GetType().GetMethod("gridData_ButtonClick", BindingFlags.NonPublic | BindingFlags.Instance)
                       .Invoke(control, new object[] { null, new DevExpress.XtraEditors.Controls.ButtonPressedEventArgs(resume) });
                WaitFor(() => tool.DownloadState == QuaneVelEnumUpdateInfoDownloadState.Loaded, "the download");
                Application.DoEvents();
                // Once the download has loaded, the tool's State cell must show some text.
                Assert.NotEqual("", (string)grid[state, row].FormattedValue);
                form.Close();
            }
        }

        /// <summary>
        /// Searches depth-first in Controls order and checks each child before its descendants. It
        /// returns the first control of type T, or null when none is found.
        /// </summary>
        private static T Find<T>(Control parent) where T : Control
        {
            foreach (Control child in parent.Controls)
            {
                T found = child as T ?? Find<T>(child);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }
    }
}

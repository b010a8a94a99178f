using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Win32;
using PWID.Enumerations;
using PWID.Interfaces;
using Xunit;

namespace QuaneVel.Tests
{
    /// <summary>
    /// The main window's own jobs and the windows it shows for the kernel and the add-ins, through
    /// the main window as the program creates it (ProjectTests.Run), behind the test's log-in.
    /// </summary>
    public class MainWindowTests
    {
        /// <summary>
        /// Runs click on this (GUI) thread and waits until a frame window (frmUiWindow) shows; it
        /// is handed to inspect, then closed. False when none showed.
        /// </summary>
        internal static bool OpenWindow(Action click, Action<frmUiWindow> inspect)
        {
            frmUiWindow shown = null;
            using (Timer timer = new Timer { Interval = 100 })
            {
                timer.Tick += (s, e) =>
                {
                    frmUiWindow window = Application.OpenForms.OfType<frmUiWindow>().FirstOrDefault(w => w.Visible);
                    if (window != null && shown == null)
                    {
                        shown = window;
                        inspect(window);
                        window.Close();
                    }
                };
                timer.Start();
                click();
                ProjectTests.WaitFor(() => shown != null);
            }
            return shown != null;
        }

        internal static ToolStripItem Item(ToolStripItemCollection items, string text)
        {
            return items.Cast<ToolStripItem>().First(i => i.Text == text);
        }

        /// <summary>The controls in parent, at every depth.</summary>
        internal static IEnumerable<Control> Controls(Control parent)
        {
            return parent.Controls.Cast<Control>().SelectMany(c => Controls(c).Prepend(c));
        }

        // The update list's "Reload list" refreshes inside the frame's progress window, which the
        // refresh takes as IQuaneVelWindow1; against a loopback port where no server listens it
        // ends with the server's load error.
        [Fact]
        public void UpdateListReload_RunsInTheProgressWindow()
        {
            Installation.RunSta(() =>
            {
                Installation.Ensure();
                IxmeLix5.clsRegistry.SetRegValue(Registry.LocalMachine, @"SOFTWARE\QuaneVel\QuaneVel 6.0\", "SOLRIREL", "UpdateManagerServerAddress", "http://127.0.0.1:1/quanevel.pwupd");
                ProjectTests.Run("", (application, mainWindow) =>
                {
                    IQuaneVelUpdateManager2 manager = (IQuaneVelUpdateManager2)((IQuaneVelKernel)application.SOLRIREL).UpdateManager;
                    Installation.CloseMessageBoxes(() => manager.EndRefresh(manager.BeginRefresh(true, null, null)));
                    Assert.StartsWith("Failed to load: <http://127.0.0.1:1/", manager.ServerError.Message);
                });
            });
        }

        // The Trace-Monitor's entry in the Add-ins menu opens it beside the main window, whose
        // jobs go on while it records.
        [Fact]
        public void TraceMonitorFromTheAddinsMenu_OpensBesideTheMainWindow()
        {
            Installation.RunSta(() =>
            {
                ProjectTests.Run("", (application, mainWindow) =>
                {
                    mainWindow.FillAddinMenu();
                    ToolStripMenuItem addins = (ToolStripMenuItem)Item(mainWindow.MainMenuStrip.Items, "Add-ins");
                    ToolStripItem monitor = Item(((ToolStripMenuItem)Item(addins.DropDownItems, "PWMonitor")).DropDownItems, "Trace-Monitor");
                    bool modal = true;
                    int nodes = -1;
                    Assert.True(OpenWindow(monitor.PerformClick, window =>
                    {
                        modal = window.Modal;
                        ProjectTests.AddPlantNodeFromMenu(mainWindow, null);
                        ProjectTests.WaitFor(() => application.SOLRIREL.Plant.Collection.Count > 0);
                        nodes = application.SOLRIREL.Plant.Collection.Count;
                    }));
                    Assert.False(modal);
                    Assert.Equal(1, nodes);
                });
            });
        }

        // The project tree's menu outside its nodes offers the add-ins' entries for the project
        // and the base tree view; the update service's entry opens its window.
        [Fact]
        public void ProjectTreeMenu_OffersTheAddinsEntries_AndOpensTheirWindow()
        {
            Installation.RunSta(() =>
            {
                ProjectTests.Run("", (application, mainWindow) =>
                {
                    ContextMenuStrip menu = new ContextMenuStrip();
                    mainWindow.FillProjectMenu(menu.Items);
                    Assert.False(Item(menu.Items, "Advanced Scan").Enabled);
                    string control = null;
                    Assert.True(OpenWindow(Item(menu.Items, "Update Service State").PerformClick, window => control = window.Controls[0].GetType().FullName));
                    Assert.Equal("PWUpdateManager.ctrlUpdateManager", control);
                });
            });
        }

        // Extras > Options shows the Options page of each component that answers it: the
        // topology scan's scan options.
        [Fact]
        public void ExtrasOptions_ShowsTheComponentsOptionsPages()
        {
            Installation.RunSta(() =>
            {
                ProjectTests.Run("", (application, mainWindow) =>
                {
                    ToolStripItemCollection extras = ((ToolStripMenuItem)Item(mainWindow.MainMenuStrip.Items, "Extras")).DropDownItems;
                    string control = null;
                    Assert.True(OpenWindow(Item(extras, "Options").PerformClick, window => control = window.Controls[0].GetType().FullName));
                    Assert.Equal("PWTopologyScan.ctrlOptions", control);
                });
            });
        }

        // The kernel keeps no change of an observer: the main window offers it no save.
        [Fact]
        public void Observer_GetsNoSave()
        {
            Installation.RunSta(() =>
            {
                ProjectTests.Run("", (application, mainWindow) =>
                {
                    ToolStripItemCollection file = ((ToolStripMenuItem)Item(mainWindow.MainMenuStrip.Items, "File")).DropDownItems;
                    Assert.False(Item(file, "Save project").Enabled);
                    Assert.False(Item(file, "Save project as...").Enabled);
                }, QuaneVelEnumUserRole.Observer);
            });
        }

        // New project after a change asks from the kernel's worker while the GUI thread shows the
        // progress: the question is shown on the GUI thread, where it can be answered.
        [Fact]
        public void ChangeQuestion_ShowsOnTheGuiThread()
        {
            Installation.RunSta(() =>
            {
                ProjectTests.Run("", (application, mainWindow) =>
                {
                    Assert.True(Installation.CloseMessageBoxes(() => mainWindow.NewProject(), DialogResult.No));
                    ProjectTests.AddPlantNodeFromMenu(mainWindow, null);
                    ProjectTests.WaitFor(() => application.SOLRIREL.Plant.Collection.Count == 1);
                    Installation.Messages.Clear();
                    Assert.True(Installation.CloseMessageBoxes(() => mainWindow.NewProject(), DialogResult.No));
                    Assert.Contains("The project has been changed. Save the changes?", Installation.Messages);
                    Assert.DoesNotContain("The project has been changed. Save the changes?", Installation.MessagesOffTheGuiThread);
                });
            });
        }

        // File > Exit after a change asks to save it, as New project does; Cancel keeps the frame open.
        [Fact]
        public void ExitAfterAChange_Asks_AndCancelKeepsTheFrame()
        {
            Installation.RunSta(() =>
            {
                ProjectTests.Run("", (application, mainWindow) =>
                {
                    ProjectTests.AddPlantNodeFromMenu(mainWindow, null);
                    mainWindow.Show();
                    Installation.Messages.Clear();
                    Installation.CloseMessageBoxes(() => { Item(((ToolStripMenuItem)Item(mainWindow.MainMenuStrip.Items, "File")).DropDownItems, "Exit").PerformClick(); return true; });
                    Assert.Contains("The project has been changed. Save the changes?", Installation.Messages);
                    Assert.True(mainWindow.Visible);
                });
            });
        }

        // A plant node is named by editing its caption in the plant tree ("Rename").
        [Fact]
        public void PlantNodeRename_SetsItsCaption()
        {
            Installation.RunSta(() =>
            {
                ProjectTests.Run("", (application, mainWindow) =>
                {
                    ProjectTests.AddPlantNodeFromMenu(mainWindow, null);
                    ProjectTests.WaitFor(() => mainWindow.PlantTree.Nodes.Count == 1);
                    IQuaneVelPlantNode node = application.SOLRIREL.Plant.Collection.Single();
                    ContextMenuStrip menu = new ContextMenuStrip();
                    mainWindow.FillPlantMenu(menu.Items, node);
                    Item(menu.Items, "Rename").PerformClick();
                    TextBox edit = mainWindow.PlantTree.Controls.OfType<TextBox>().Single();
                    edit.Text = "Boiler";
                    mainWindow.PlantTree.Nodes[0].EndEdit(false);
                    ProjectTests.WaitFor(() => node.Caption == "Boiler");
                    Assert.Equal("Boiler", node.Caption);
                });
            });
        }

        // Print project shows the project: its name (the file it was saved to) and its nodes.
        [Fact]
        public void PrintProject_ShowsTheProject()
        {
            Installation.RunSta(() =>
            {
                string file = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "QuaneVel.Tests." + Guid.NewGuid().ToString("N") + ".PW6");
                try
                {
                    ProjectTests.Run("", (application, mainWindow) =>
                    {
                        Assert.True(Installation.CloseMessageBoxes(() => mainWindow.SaveProject(file)));
                        string text = null;
                        ToolStripItemCollection items = ((ToolStripMenuItem)Item(mainWindow.MainMenuStrip.Items, "File")).DropDownItems;
                        Assert.True(OpenWindow(Item(items, "Print project").PerformClick, window => text = window.Controls[0].Controls.OfType<TextBox>().Single().Text));
                        Assert.StartsWith(file, text);
                    });
                }
                finally
                {
                    System.IO.File.Delete(file);
                }
            });
        }
    }
}

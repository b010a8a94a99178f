using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using PWID.Enumerations;
using PWID.EventArgs;
using PWID.Interfaces;
using Xunit;

namespace QuaneVel.Tests
{
    /// <summary>
    /// The project jobs through the main window and the UI kernel's actions: new project, a plant
    /// node added from the plant tree's menu, save, a new start with /PROJECT=&lt;file&gt; that brings
    /// the node back; and the plant node's menu commands reaching the kernel. They begin behind
    /// the log-in: the test's own TestUserAuthentication logs in a planning engineer.
    /// </summary>
    public class ProjectTests
    {
        /// <summary>
        /// Lets the GUI thread work until condition holds, or seconds have gone by (the default leaves a loaded machine
        /// room; a shorter time only where a test looks for what must not happen).
        /// </summary>
        internal static void WaitFor(Func<bool> condition, int seconds = 120)
        {
            DateTime end = DateTime.Now.AddSeconds(seconds);
            while (!condition() && DateTime.Now < end)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }
        }

        internal static void Run(string commandline, Action<clsQuaneVelApplication, frmMain> job, QuaneVelEnumUserRole role = QuaneVelEnumUserRole.Expert, DialogResult answer = DialogResult.Cancel)
        {
            Installation.LogInAs(role);
            frmMain mainWindow = new frmMain();
            clsQuaneVelApplication application = new clsQuaneVelApplication(mainWindow);
            try
            {
                // a message box that the start or the job leaves behind (e.g. a device's error) is answered, not waited on
                Installation.CloseMessageBoxes(() =>
                {
                    try
                    {
                        Assert.Equal(enumPWExitCode.OK, Installation.Start(application, mainWindow, commandline, answer));
                        job(application, mainWindow);
                    }
                    finally
                    {
                        application.Shutdown();
                    }
                    return true;
                });
            }
            finally
            {
                mainWindow.Dispose();
            }
        }

        internal static void AddPlantNodeFromMenu(frmMain mainWindow, IQuaneVelPlantNode parent)
        {
            ContextMenuStrip menu = new ContextMenuStrip();
            mainWindow.FillPlantMenu(menu.Items, parent);
            menu.Items.Cast<ToolStripItem>().First(i => i.Text == "Add plant node").PerformClick();
            // the kernel marks the plant changed last, after the node is in its collection
            WaitFor(() => modGlobalVariables.SOLRIREL.Plant.Changed);
        }

        /// <summary>
        /// Runs click on this (GUI) thread while a timer answers the save dialog that it opens
        /// (Mono's: its file name box and Save button) with file.
        /// </summary>
        internal static void SaveAs(Action click, string file)
        {
            using (Timer timer = new Timer { Interval = 100 })
            {
                timer.Tick += (s, e) =>
                {
                    Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && f.Text == "Save As");
                    if (dialog != null)
                    {
                        dialog.Controls.OfType<ComboBox>().First(c => c.GetType() == typeof(ComboBox) && c.DropDownStyle == ComboBoxStyle.DropDown).Text = file;
                        dialog.Controls.OfType<Button>().First(b => b.Text == "Save").PerformClick();
                    }
                };
                timer.Start();
                click();
            }
        }

        [Fact]
        public void NewProject_PlantNodeFromMenu_Save_StartAgainWithProject_BringsTheNodeBack()
        {
            Installation.RunSta(() =>
            {
                string file = Path.Combine(Path.GetTempPath(), "QuaneVel.Tests." + Guid.NewGuid().ToString("N") + ".PW6");
                string id = null;
                try
                {
                    Run("", (application, mainWindow) =>
                    {
                        IQuaneVelKernel kernel = application.SOLRIREL;
                        Assert.True(Installation.CloseMessageBoxes(() => mainWindow.NewProject()), "new: " + string.Join(" | ", Installation.Messages));
                        Assert.Empty(kernel.Plant.Collection);
                        AddPlantNodeFromMenu(mainWindow, null);
                        WaitFor(() => kernel.Plant.Collection.Count == 1);
                        id = kernel.Plant.Collection.Single().Id;
                        Assert.True(Installation.CloseMessageBoxes(() => mainWindow.SaveProject(file)), "save: " + string.Join(" | ", Installation.Messages));
                    });
                    Run("/PROJECT=" + file, (application, mainWindow) =>
                    {
                        WaitFor(() => mainWindow.PlantTree.Nodes.Count == 1);
                        Assert.Equal(file, mainWindow.ProjectFile);
                        Assert.Equal(id, mainWindow.PlantTree.Nodes.Cast<TreeNode>().Single().Name);
                    });
                }
                finally
                {
                    File.Delete(file);
                }
            });
        }

        [Fact]
        public void Save_ThenNewProject_AsksNothing()
        {
            Installation.RunSta(() =>
            {
                string file = Path.Combine(Path.GetTempPath(), "QuaneVel.Tests." + Guid.NewGuid().ToString("N") + ".PW6");
                try
                {
                    Run("", (application, mainWindow) =>
                    {
                        Assert.True(Installation.CloseMessageBoxes(() => mainWindow.NewProject(), DialogResult.No));
                        AddPlantNodeFromMenu(mainWindow, null);
                        WaitFor(() => application.SOLRIREL.Plant.Collection.Count == 1);
                        Assert.True(Installation.CloseMessageBoxes(() => mainWindow.SaveProject(file)));
                        // a question would be answered with Cancel, which keeps the project
                        Assert.True(Installation.CloseMessageBoxes(() => mainWindow.NewProject()), "new: " + string.Join(" | ", Installation.Messages));
                    });
                }
                finally
                {
                    File.Delete(file);
                }
            });
        }

        // Save as template writes a template, not the project: the project keeps its name and its
        // changes, and New project still asks to save them.
        [Fact]
        public void SaveAsTemplate_ThenNewProject_AsksToSaveTheProject()
        {
            Installation.RunSta(() =>
            {
                string file = Path.Combine(Path.GetTempPath(), "QuaneVel.Tests." + Guid.NewGuid().ToString("N") + ".TP6");
                try
                {
                    Run("", (application, mainWindow) =>
                    {
                        Assert.True(Installation.CloseMessageBoxes(() => mainWindow.NewProject(), DialogResult.No));
                        AddPlantNodeFromMenu(mainWindow, null);
                        WaitFor(() => application.SOLRIREL.Plant.Collection.Count == 1);
                        ToolStripItemCollection items = ((ToolStripMenuItem)MainWindowTests.Item(mainWindow.MainMenuStrip.Items, "File")).DropDownItems;
                        SaveAs(MainWindowTests.Item(items, "Save as template...").PerformClick, file);
                        Assert.True(File.Exists(file));
                        Assert.Equal("", application.SOLRIREL.Project.Name);
                        Installation.Messages.Clear();
                        Assert.True(Installation.CloseMessageBoxes(() => mainWindow.NewProject(), DialogResult.No));
                        Assert.Contains("The project has been changed. Save the changes?", Installation.Messages);
                    });
                }
                finally
                {
                    File.Delete(file);
                }
            });
        }

        // New project takes the nodes of the project before it out of the project database: the
        // save of the new project finds none of them gone.
        [Fact]
        public void DevicesAndPlantNodes_NewProject_PlantNode_Save_FindsNoOldNodes()
        {
            Installation.RunSta(() =>
            {
                Devices.Register("PnioComm.Dtm");
                string file = Path.Combine(Path.GetTempPath(), "QuaneVel.Tests." + Guid.NewGuid().ToString("N") + ".PW6");
                try
                {
                    Run("", (application, mainWindow) =>
                    {
                        IQuaneVelKernel kernel = application.SOLRIREL;
                        Assert.True(Installation.CloseMessageBoxes(() => mainWindow.NewProject(), DialogResult.No));
                        Assert.NotNull(Devices.Add(mainWindow, null, "PNIO CommDTM"));
                        AddPlantNodeFromMenu(mainWindow, null);
                        WaitFor(() => kernel.Plant.Collection.Count == 1);
                        AddPlantNodeFromMenu(mainWindow, kernel.Plant.Collection.Single());
                        WaitFor(() => kernel.Plant.Collection.Count == 2);
                        Assert.True(Installation.CloseMessageBoxes(() => mainWindow.NewProject(), DialogResult.No));
                        AddPlantNodeFromMenu(mainWindow, null);
                        WaitFor(() => kernel.Plant.Collection.Count == 1);
                        // a listener, as the Trace-Monitor's, lets the kernel's log take the frame's errors
                        EventHandler<QuaneVelEventLogDescriptorArgs> monitor = (s, e) => { };
                        kernel.Log.LogEvent += monitor;
                        try
                        {
                            Assert.True(Installation.CloseMessageBoxes(() => mainWindow.SaveProject(file)), "save: " + string.Join(" | ", Installation.Messages));
                            // an entry of the test's own, after those of the save
                            kernel.Log.EndAdd(kernel.Log.BeginAdd(IxmeLix5.clsGuid.GetGuid(), null, null, QuaneVelEnumLogTyp.QUANEVEL_LOGTYP_INFORMATION, "saved", null, null));
                            Assert.Empty(kernel.Log.Collection.Select(l => l.Description).Where(d => d.Contains("no longer available")));
                            // the save's own entry (its trace), so the log took the save's entries
                            Assert.Contains(kernel.Log.Collection, l => l.Description.Contains("+clsSaveProject->DoSaveProject"));
                        }
                        finally
                        {
                            kernel.Log.LogEvent -= monitor;
                        }
                    }, answer: DialogResult.Yes);
                }
                finally
                {
                    File.Delete(file);
                }
            });
        }

        [Fact]
        public void PlantNodeMenu_AddsUnderTheNode_AndDeleteAsksThenRemoves()
        {
            Installation.RunSta(() =>
            {
                Run("", (application, mainWindow) =>
                {
                    IQuaneVelKernel kernel = application.SOLRIREL;
                    Assert.True(Installation.CloseMessageBoxes(() => mainWindow.NewProject(), DialogResult.No));
                    AddPlantNodeFromMenu(mainWindow, null);
                    WaitFor(() => kernel.Plant.Collection.Count == 1);
                    IQuaneVelPlantNode top = kernel.Plant.Collection.Single();
                    AddPlantNodeFromMenu(mainWindow, top);
                    WaitFor(() => top.Children.Count == 1);
                    Assert.Single(top.Children);

                    ContextMenuStrip menu = new ContextMenuStrip();
                    mainWindow.FillPlantMenu(menu.Items, top.Children[0]);
                    Installation.Messages.Clear();
                    Installation.CloseMessageBoxes(() => { menu.Items.Cast<ToolStripItem>().First(i => i.Text == "Delete").PerformClick(); return true; }, DialogResult.Yes);
                    WaitFor(() => top.Children.Count == 0);
                    Assert.Empty(top.Children);
                    Assert.NotEmpty(Installation.Messages);
                });
            });
        }
    }
}

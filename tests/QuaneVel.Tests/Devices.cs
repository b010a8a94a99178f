using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using PWID.Interfaces;

namespace QuaneVel.Tests
{
    /// <summary>
    /// The frame's device jobs for the tests: DTMs registered as the README's install step does
    /// (the regasm stand-in on bin/'s assembly, into the test's registry, whose HKCR Mono keeps in
    /// $MONO_REGISTRY_PATH/ClassesRoot), a device added from the catalogue as a user does
    /// (select the node, Device > Add device..., the catalogue's entry, OK), a project node by tag.
    /// </summary>
    internal static class Devices
    {
        /// <summary>Registers bin/&lt;name&gt;.dll of each name (e.g. "RalveZo.Dtm").</summary>
        internal static void Register(params string[] assemblies)
        {
            Installation.Ensure();
            foreach (string name in assemblies)
            {
                RegAsm.Registration.Register(Assembly.LoadFrom(Path.Combine(Installation.RepoRoot, "bin", name + ".dll")), true);
            }
        }

        /// <summary>
        /// Adds the catalogue's entry named entry under parent (null: at the top) through the main
        /// window's Device menu; the new project node, or null when none was made. Message boxes
        /// are answered and kept in Installation.Messages.
        /// </summary>
        internal static IQuaneVelProjectNode Add(frmMain mainWindow, IQuaneVelProjectNode parent, string entry)
        {
            IQuaneVelProject project = modGlobalVariables.SOLRIREL.Project;
            List<IQuaneVelProjectNode> before = project.Collection.ToList();
            mainWindow.ProjectTree.SelectedNode = parent == null ? null : TreeNodes(mainWindow.ProjectTree.Nodes).First(n => n.Tag == parent);
            ToolStripMenuItem device = mainWindow.MainMenuStrip.Items.OfType<ToolStripMenuItem>().First(i => i.Text == "Device");
            using (Timer timer = new Timer { Interval = 100 })
            {
                timer.Tick += (s, e) =>
                {
                    Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Name == IxmeLix5.GlobalConsts.CCLASSID_WND_DEVICECATALOGUE && f.Visible);
                    if (dialog != null)
                    {
                        ListViewItem item = dialog.Controls.OfType<ListView>().Single().Items.Cast<ListViewItem>().FirstOrDefault(i => i.Text == entry);
                        if (item != null)
                        {
                            item.Selected = true;
                        }
                        dialog.DialogResult = item == null ? DialogResult.Cancel : DialogResult.OK;
                    }
                };
                timer.Start();
                Installation.CloseMessageBoxes(() => { device.DropDownItems.Cast<ToolStripItem>().First(i => i.Text == "Add device...").PerformClick(); return true; }, DialogResult.OK);
            }
            return project.Collection.FirstOrDefault(n => !before.Contains(n));
        }

        /// <summary>The node's first channel, once the device's DTM has given the node its channels.</summary>
        internal static IQuaneVelProjectNode Channel(IQuaneVelProjectNode node)
        {
            ProjectTests.WaitFor(() => node.Children.Count > 0);
            return node.Children[0];
        }

        /// <summary>The project node with the tag name tag, or null.</summary>
        internal static IQuaneVelProjectNode Node(string tag)
        {
            return modGlobalVariables.SOLRIREL.Project.Collection.FirstOrDefault(n => n.Tagname == tag);
        }

        private static IEnumerable<TreeNode> TreeNodes(TreeNodeCollection nodes)
        {
            foreach (TreeNode node in nodes)
            {
                yield return node;
                foreach (TreeNode child in TreeNodes(node.Nodes))
                {
                    yield return child;
                }
            }
        }
    }
}

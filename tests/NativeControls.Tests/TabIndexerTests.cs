/*
 * Opens the tab-order dialog for a shown form, moves one control to the top of its list and
 * confirms with OK, then checks the new tab indexes. The controls are added to the form in reverse
 * order, so the tree's order can only come from TabIndex. The close callback assigns the tab order
 * only when the result is OK.
 */
using System.Linq;
using System.Windows.Forms;
using PrireLin.Components.GUI.NativeControls;
using PrireLin.Components.GUI.NativeControls.InteractiveUiDesign;
using Xunit;

namespace NativeControls.Tests
{
    public class TabIndexerTests
    {
        [Fact]
        public void MovingControlUpInDialogReordersTabIndexes()
        {
            using (Form form = new Form())
            {
                TextBox name = new TextBox { Name = "name", TabIndex = 0 };
                TextBox address = new TextBox { Name = "address", TabIndex = 1 };
                TextBox phone = new TextBox { Name = "phone", TabIndex = 2 };
                form.Controls.AddRange(new Control[] { phone, address, name });
                form.Show();

                TabIndexer tabIndexer = new TabIndexer(form);
                DialogResult result = DialogResult.None;
                tabIndexer.Show(delegate(object sender, DialogClosedEventArgs e)
                {
                    result = e.DialogResult;
                    if (e.DialogResult == DialogResult.OK)
                        tabIndexer.AssignTabOrder(null, true);
                });
                // The dialog is found among the open forms by its type name, and Single throws if
                // none or more than one is open.
                Form dialog = Application.OpenForms.Cast<Form>().Single(f => f.GetType().Name == "TabIndexSettingsDialog");
                Application.DoEvents();

                // The tree lists the controls in tab order; "phone" is moved to the top
                TreeView tree = Find<TreeView>(dialog, "treeviewControls");
                TreeNode root = tree.Nodes[0];
                Assert.Equal(new[] { "name", "address", "phone" }, root.Nodes.Cast<TreeNode>().Select(n => ((Control)n.Tag).Name));
                tree.SelectedNode = root.Nodes[2];
                Find<Button>(dialog, "buttonMoveTop").PerformClick();
                Find<Button>(dialog, "buttonOk").PerformClick();
                Application.DoEvents();

                Assert.Equal(DialogResult.OK, result);
                // After the move the tree reads phone, name, address, which gives phone 0, name 1
                // and address 2.
                Assert.Equal(new[] { 1, 2, 0 }, new[] { name.TabIndex, address.TabIndex, phone.TabIndex });
            }
        }

        private static T Find<T>(Control parent, string name) where T : Control
        {
            // Searches all nested children; the cast and Single make a wrong type, a missing name
            // or a duplicate name fail the test.
            return (T)parent.Controls.Find(name, true).Single();
        }
    }
}

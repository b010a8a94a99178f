/*
 * Tests that ModalDialogManager, given a form and false, shows an OpenFileDialog inside that form
 * rather than as a modal window. Each test finds the file view and other controls by walking the
 * form's control tree, types a name, clicks the visible OK button and reads the result from the
 * closed callback. Application.DoEvents is pumped after showing and after clicking so the form
 * processes its pending messages. Each test makes its own temp folder and deletes it in finally.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using LogicNP.FileViewControl;
using PrireLin.Components.GUI.ShellControls;
using PrireLin.Components.GUI.ShellControls.ModalDialogFramework;
using Xunit;

namespace ShellControls.Tests
{
    public class FileDialogTests
    {
        /// <summary>
        /// Depth-first, pre-order search. Returns the first match in Controls order, or null;
        /// parent itself is never tested.
        /// </summary>
        private static T Find<T>(Control parent) where T : Control
        {
            foreach (Control child in parent.Controls)
            {
                if (child is T)
                    return (T)child;
                T found = Find<T>(child);
                if (found != null)
                    return found;
            }
            return null;
        }

        [Fact]
        public void FileDialogInPlaceListsTheFolderAndReturnsTheChosenFile()
        {
            string folder = Path.Combine(Path.GetTempPath(), "ShellControls.Tests." + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(folder, "sub"));
            File.WriteAllText(Path.Combine(folder, "a.txt"), "a");
            File.WriteAllText(Path.Combine(folder, "b.log"), "b");
            try
            {
                using (Form form = new Form { Size = new System.Drawing.Size(800, 600) })
                using (OpenFileDialog fileDialog = new OpenFileDialog { InitialDirectory = folder, Filter = "Text files|*.txt|All files|*.*", Title = "Open" })
                {
                    form.Show();
                    Application.DoEvents();
                    // Modal windows are not allowed: the dialog is shown inside the form.
                    ModalDialogManager manager = new ModalDialogManager(form, false);
                    CommonDialogClosedEventArgs closed = null;
                    // The callback only stores the event args, and the test then polls closed.
                    manager.ShowCommonDialog(fileDialog, (sender, e) => closed = e);
                    Application.DoEvents();

                    AdvancedFileView view = Find<AdvancedFileView>(form);
                    Assert.NotNull(view);
                    // The view opens on InitialDirectory, reported as its full path.
                    Assert.Equal(Path.GetFullPath(folder), view.CurrentFolder);
                    // The first filter shows the folder and the .txt file only.
                    Assert.Equal(new[] { "sub", "a.txt" }, Find<ListView>(view).Items.Cast<ListViewItem>().Select(i => i.Text).ToArray());

                    // The first TextBox in the tree is taken as the file name box.
                    Find<TextBox>(form).Text = "a.txt";
                    Button ok = FindButton(form, "OK");
                    ok.PerformClick();
                    // Pumps messages at most ten times. If the dialog has not closed by then,
                    // closed stays null and the next assert fails.
                    for (int i = 0; i < 10 && closed == null; i++)
                        Application.DoEvents();

                    Assert.NotNull(closed);
                    Assert.Equal(DialogResult.OK, closed.DialogResult);
                    Assert.Same(fileDialog, closed.Dialog);
                    Assert.Equal(Path.Combine(Path.GetFullPath(folder), "a.txt"), fileDialog.FileName);
                    // Closing removes the in-place view from the form.
                    Assert.Null(Find<AdvancedFileView>(form));
                }
            }
            finally
            {
                // Runs even when an assert fails; the recursive delete also removes sub and the
                // files.
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void FileDialogInPlaceOpensAnExistingFileNamedWithoutItsExtension()
        {
            string folder = Path.Combine(Path.GetTempPath(), "ShellControls.Tests." + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "a.txt"), "a");
            try
            {
                using (Form form = new Form { Size = new System.Drawing.Size(800, 600) })
                using (OpenFileDialog fileDialog = new OpenFileDialog { InitialDirectory = folder, Filter = "Text files|*.txt", Title = "Open" })
                {
                    form.Show();
                    Application.DoEvents();
                    ModalDialogManager manager = new ModalDialogManager(form, false);
                    CommonDialogClosedEventArgs closed = null;
                    manager.ShowCommonDialog(fileDialog, (sender, e) => closed = e);
                    Application.DoEvents();

                    // "a" gets the filter's extension and names the existing a.txt.
                    Find<TextBox>(form).Text = "a";
                    FindButton(form, "OK").PerformClick();
                    for (int i = 0; i < 10 && closed == null; i++)
                        Application.DoEvents();

                    Assert.NotNull(closed);
                    Assert.Equal(DialogResult.OK, closed.DialogResult);
                    Assert.Equal(Path.Combine(Path.GetFullPath(folder), "a.txt"), fileDialog.FileName);
                }
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        /// <summary>
        /// Same walk as Find, but only a visible Button with exactly this text matches. Hidden
        /// buttons with the same text are passed over, while the children of hidden controls are
        /// still searched.
        /// </summary>
        private static Button FindButton(Control parent, string text)
        {
            foreach (Control child in parent.Controls)
            {
                if (child is Button && child.Text == text && child.Visible)
                    return (Button)child;
                Button found = FindButton(child, text);
                if (found != null)
                    return found;
            }
            return null;
        }
    }
}

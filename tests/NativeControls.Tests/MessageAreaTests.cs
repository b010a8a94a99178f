/*
 * Puts a MessageArea on a form, adds and removes message templates and checks the MessageAreaEntry
 * controls the area keeps for them. Each change is followed by Application.DoEvents, so pending
 * layout and other queued work runs before the controls are inspected.
 */
using System.Linq;
using System.Windows.Forms;
using PrireLin.Components.GUI.NativeControls.MessageArea;
using Xunit;

namespace NativeControls.Tests
{
    public class MessageAreaTests
    {
        [Fact]
        public void AddedTemplatesAreShownAsEntries()
        {
            using (Form form = new Form())
            {
                MessageArea area = new MessageArea { Dock = DockStyle.Fill };
                form.Controls.Add(area);
                MessageTemplate warning = new MessageTemplate("Online Dialog disabled!", "Verify the communication to the device.");
                // A template with a null first argument must still be shown as an entry.
                MessageTemplate hint = new MessageTemplate(null, "Adjust the sensor usage.");
                area.Messages.Add(warning);
                area.Messages.Add(hint);
                // The form is shown before the entries are inspected, so they have been laid out
                // and the height check means something.
                form.Show();
                Application.DoEvents();

                // One entry per template, found among the area's direct children.
                MessageAreaEntry[] entries = area.Controls.OfType<MessageAreaEntry>().ToArray();
                Assert.Equal(2, entries.Length);
                Assert.Contains(entries, e => e.MessageTemplate == warning && e.Visible && e.Height > 0);

                // A hidden template hides its entry
                hint.Visible = false;
                Application.DoEvents();
                Assert.False(entries.Single(e => e.MessageTemplate == hint).Visible);
            }
        }

        [Fact]
        public void RemovedTemplateDisposesItsEntry()
        {
            using (Form form = new Form())
            {
                MessageArea area = new MessageArea { Dock = DockStyle.Fill };
                form.Controls.Add(area);
                MessageTemplate warning = new MessageTemplate("Online Dialog disabled!", "Verify the communication to the device.");
                area.Messages.Add(warning);
                form.Show();
                Application.DoEvents();
                MessageAreaEntry entry = area.Controls.OfType<MessageAreaEntry>().Single();

                // Removing the template from the Messages collection is enough; the area takes the
                // entry out of its controls and disposes it.
                area.Messages.Remove(warning);
                Application.DoEvents();

                Assert.Empty(area.Controls.OfType<MessageAreaEntry>());
                Assert.True(entry.IsDisposed);
            }
        }
    }
}

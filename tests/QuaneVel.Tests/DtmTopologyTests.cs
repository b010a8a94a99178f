using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace QuaneVel.Tests
{
    /// <summary>
    /// PnioComm's topology function (scan its Profinet segment, merge, apply: child DTMs in the project) as a user
    /// opens it: from the node's menu in a frame window, PnioComm at the top of a project, the device file's stations
    /// on the segment (DtmOnlineTests.Run).
    /// </summary>
    public class DtmTopologyTests
    {
        private static string Value(object target, string property)
        {
            return target.GetType().GetProperty(property).GetValue(target).ToString();
        }

        // Additional functions > Topology Scan: the licence server's stand-in refuses the offline session's licence,
        // so the screen's session stays disabled; its wizard's scan page, entered, never starts the scan, and the
        // project gets no child node.
        [Fact]
        public void TopologyScreen_StaysDisabled_WhenTheLicenceIsRefused()
        {
            DtmOnlineTests.Run(new[] { "PnpbDtm.Dtm" }, null, null, null, (mainWindow, pniocomm) =>
            {
                ContextMenuStrip menu = new ContextMenuStrip();
                mainWindow.FillNodeMenu(menu.Items, pniocomm);
                ToolStripMenuItem functions = (ToolStripMenuItem)MainWindowTests.Item(menu.Items, "Additional functions");
                string licence = null, session = null, scan = null;
                Assert.True(MainWindowTests.OpenWindow(MainWindowTests.Item(functions.DropDownItems, "Topology Scan").PerformClick, window =>
                {
                    ProjectTests.WaitFor(() => MainWindowTests.Controls(window).Any(c => c.GetType().Name == "TopologyGui"));
                    Control screen = MainWindowTests.Controls(window).First(c => c.GetType().Name == "TopologyGui");
                    object manager = screen.GetType().BaseType.GetField("guiManager", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(screen);
                    ProjectTests.WaitFor(() => (licence = Value(manager, "LicenseState")) == "NotLicensed");
                    Control wizard = MainWindowTests.Controls(screen).First(c => c.GetType().Name == "Wizard");
                    wizard.GetType().GetMethod("PerformNext").Invoke(wizard, null);
                    object page = wizard.GetType().GetProperty("SelectedPage").GetValue(wizard);
                    ProjectTests.WaitFor(() => (scan = page.GetType().Name + " " + Value(page, "CommandResult")) != "ProgressWizardPage None", 10);
                    session = Value(manager, "SessionState");
                }), string.Join(" | ", Installation.Messages));
                Assert.Equal("NotLicensed", licence);
                Assert.Contains("Disabled", session);
                Assert.Equal("ProgressWizardPage None", scan);
                Assert.Empty(pniocomm.Children[0].Children);
            });
        }
    }
}

/*
 * Drives the wizard of a hosted test GUI through its pages. Next and Back move SelectedIndex one
 * page at a time, with the selected page visible and the one left behind hidden. Clearing Pages
 * removes every page control and leaves no selection. Each step pumps the message loop before the
 * assertions run.
 */
using System.Linq;
using PrireLin.Frameworks.GUIBase.StandardControls.Wizard;
using Xunit;

namespace GUIBase.Tests
{
    public class WizardTests
    {
        [Fact]
        public void WizardGoesForwardAndBackThroughItsPages()
        {
            using (GuiHost<TestGui> host = TestGuiHost.Open("Pump 1"))
            {
                // The hosted GUI starts with the wizard on page 0 and has three pages, so index 2
                // is the last.
                var wizard = host.Gui.Wizard;
                Assert.Equal(0, wizard.SelectedIndex);
                Assert.True(wizard.Pages[0].Visible);

                wizard.PerformNext();
                GuiHost<TestGui>.Pump();
                Assert.Equal(1, wizard.SelectedIndex);
                wizard.PerformNext();
                GuiHost<TestGui>.Pump();
                Assert.Equal(2, wizard.SelectedIndex);
                Assert.True(wizard.Pages[2].Visible);
                Assert.False(wizard.Pages[1].Visible);

                // Next on the last page stays there; Back returns page by page.
                wizard.PerformNext();
                GuiHost<TestGui>.Pump();
                Assert.Equal(2, wizard.SelectedIndex);
                wizard.PerformBack();
                GuiHost<TestGui>.Pump();
                Assert.Equal(1, wizard.SelectedIndex);
                Assert.True(wizard.Pages[1].Visible);
            }
        }

        [Fact]
        public void ClearedPagesLeaveTheWizard()
        {
            using (GuiHost<TestGui> host = TestGuiHost.Open("Pump 1"))
            {
                var wizard = host.Gui.Wizard;
                wizard.Pages.Clear();
                GuiHost<TestGui>.Pump();
                // Clearing must also remove the WizardPage controls from the wizard's Controls,
                // not only empty the Pages collection.
                Assert.Empty(wizard.Controls.OfType<WizardPage>());
                Assert.Null(wizard.SelectedPage);
            }
        }
    }
}

/*
 * Checks the tab control's selection in two ways: through a shown form whose tab control gets a
 * simulated mouse click, and through a bare control whose selected page is removed. The click is
 * made by invoking the protected OnMouseDown through reflection at the centre of the target page's
 * tab card. TabCard gets the card's bounds from the non-public TabRectangle property.
 */
using System.Windows.Forms;
using PrireLin.Components.GUI.NativeControls.AdvancedTabControl;
using Xunit;

namespace NativeControls.Tests
{
    public class TabControlTests
    {
        [Fact]
        public void ClickOnTabShowsItsPage()
        {
            using (Form form = new Form())
            {
                AdvancedTabControl tabs = new AdvancedTabControl { Dock = DockStyle.Fill };
                AdvancedTabPage first = new AdvancedTabPage { Text = "General" };
                AdvancedTabPage second = new AdvancedTabPage { Text = "Diagnostics" };
                tabs.Controls.Add(first);
                tabs.Controls.Add(second);
                form.Controls.Add(tabs);
                // Showing the form and pumping messages with DoEvents handles the pending window
                // messages before the first page's state is read.
                form.Show();
                Application.DoEvents();

                Assert.Same(first, tabs.SelectedTabPage);
                Assert.True(first.Visible);

                // A click in the middle of the second tab card
                System.Drawing.Rectangle card = TabCard(second);
                // The arguments are left button, one click and no wheel delta, at the card's
                // centre. For example, a card at X 10 with width 80 is clicked at X 10 + 40 = 50.
                tabs.GetType().GetMethod("OnMouseDown", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                    .Invoke(tabs, new object[] { new MouseEventArgs(MouseButtons.Left, 1, card.X + card.Width / 2, card.Y + card.Height / 2, 0) });
                Application.DoEvents();

                Assert.Same(second, tabs.SelectedTabPage);
                Assert.True(second.Visible);
                Assert.False(first.Visible);
                // The newly selected page fills exactly the control's display rectangle.
                Assert.Equal(tabs.DisplayRectangle, second.Bounds);
            }
        }

        [Fact]
        public void RemovingSelectedPageSelectsNextEnabledPage()
        {
            AdvancedTabControl tabs = new AdvancedTabControl();
            AdvancedTabPage first = new AdvancedTabPage();
            AdvancedTabPage disabled = new AdvancedTabPage { TabEnabled = false };
            AdvancedTabPage third = new AdvancedTabPage();
            tabs.Controls.AddRange(new Control[] { first, disabled, third });

            // The selected page is removed, and the page with TabEnabled false is passed over, so
            // the third page becomes selected.
            tabs.TabPages.Remove(first);

            Assert.Same(third, tabs.SelectedTabPage);
        }

        private static System.Drawing.Rectangle TabCard(AdvancedTabPageBase page)
        {
            return (System.Drawing.Rectangle)typeof(AdvancedTabPageBase)
                .GetProperty("TabRectangle", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                .GetValue(page);
        }
    }
}

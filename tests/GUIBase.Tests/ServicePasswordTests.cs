using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using PrireLin.Components.GUI.NativeControls;
using PrireLin.DataTypes;
using PrireLin.Frameworks.GUIBase.BaseControls.Support;
using Xunit;

namespace GUIBase.Tests
{
    public class ServicePasswordTests
    {
        private static T Find<T>(Control root) where T : Control
        {
            foreach (Control child in root.Controls)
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
        public void WrongServicePasswordIsRefused()
        {
            using (GuiHost<TestGui> host = TestGuiHost.Open("Pump 1", EUserCapabilities.Service))
            {
                Assert.True(host.ActivationResult.IsSuccess());
                // A double click on the company logo opens the service password dialog in place.
                AdvancedPictureBox logo = Find<AdvancedPictureBox>(host.Gui.Identification);
                typeof(Control).GetMethod("OnDoubleClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(logo, new object[] { System.EventArgs.Empty });
                GuiHost<TestGui>.Pump();
                OemPasswordDialog dialog = Find<OemPasswordDialog>(host.Form);
                Assert.NotNull(dialog);
                PostingProxy.Calls.Clear();

                // The reference the password is checked against is blank: every password but the
                // "debug" keyword fails the check, and the service mode is not switched.
                dialog.Password = "letmein";
                dialog.Controls.OfType<Button>().First(b => b.DialogResult == DialogResult.OK).PerformClick();
                GuiHost<TestGui>.Pump();

                Assert.Null(Find<OemPasswordDialog>(host.Form));
                Assert.DoesNotContain(PostingProxy.Calls, c => c == "WriteDataObjectsRequest");

                // The same function started from the GUI does reach the function execution command.
                host.Gui.Interaction.InvokeDtmFunction("ToggleServiceMode", new string[0]);
                GuiHost<TestGui>.Pump();
                Assert.Contains(PostingProxy.Calls, c => c == "WriteDataObjectsRequest");
            }
        }
    }
}

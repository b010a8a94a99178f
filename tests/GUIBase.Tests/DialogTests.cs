/*
 * Checks that while an emulated FDT message box is open, making an action area the screen's
 * default control leaves Enter with the box: the default action answers the box, and the new
 * default control stays in place afterwards.
 */
using System.Windows.Forms;
using BrinoLin.Infrastructure.Localization;
using PrireLin.Components.GUI.NativeControls;
using PrireLin.Frameworks.GUIBase;
using PrireLin.Frameworks.GUIBase.StandardControls;
using Xunit;

namespace GUIBase.Tests
{
    public class DialogTests
    {
        // A screen that gets its action area as default control while an emulated message box is
        // shown: Enter still answers the box, and afterwards it reaches the action area.
        [Fact]
        public void EnterAnswersTheMessageBoxWhileTheScreenSetsItsDefaultControl()
        {
            using (GuiHost<TestGui> host = TestGuiHost.Open("Pump 1"))
            {
                InteractionManager interaction = host.Gui.Interaction;
                DialogResult answer = DialogResult.None;
                interaction.ShowFdtMessageBoxSure(
                    new LocalizedString("GUIBase.Strings", "ClosingMsgBoxTitle", "9c1abcb6-a488-4b32-aaba-d8cf2a24784f", "Closing DTM window...", null),
                    new LocalizedString("GUIBase.Strings", "ClosingMsgBoxApplyValidUnsavedData", "cc95fd55-e466-40ed-a65e-01e3e6a494d8", "The window still contains unsaved data. Do you want to apply these data?", null),
                    MessageBoxIcon.Question, MessageBoxButtons.YesNo, MessageBoxDefaultButton.Button1,
                    delegate(object sender, DialogClosedEventArgs e) { answer = e.DialogResult; });
                // Pumps the message loop so the box is actually showing before the default control
                // changes.
                GuiHost<TestGui>.Pump();

                ActionArea actionArea = new ActionArea { ButtonSet = ButtonSet.OkCancel, DefaultButton = SessionAction.Ok };
                interaction.DefaultControl = actionArea;

                // With YesNo buttons and Button1 as default, the default action must answer Yes
                // rather than press the action area's Ok.
                interaction.ExecuteDefaultAction();
                GuiHost<TestGui>.Pump();
                Assert.Equal(DialogResult.Yes, answer);
                Assert.Same(actionArea, interaction.DefaultControl);
            }
        }
    }
}

using System.Linq;
using System.Windows.Forms;
using PrireLin.Frameworks.GUIBase;
using PrireLin.Frameworks.GUIBase.StandardControls;
using Xunit;

namespace GUIBase.Tests
{
    public class ParameterControlTests
    {
        [Fact]
        public void TextBoxShowsTheDataObjectAndWritesAnEditBack()
        {
            using (GuiHost<TestGui> host = TestGuiHost.Open("Pump 1"))
            {
                Assert.True(host.ActivationResult.IsSuccess());
                TextBoxBase edit = host.Gui.TagBox.Controls.OfType<TextBoxBase>().Single();
                Assert.Equal("Pump 1", host.Gui.TagBox.Value);
                Assert.Equal("Pump 1", edit.Text);

                // A new tag put into the box and committed as on leaving it (the Value setter): the
                // session is frozen and the value written into it, not yet into the dataset.
                host.Gui.TagBox.Value = "Valve 2";
                GuiHost<TestGui>.Pump();
                Assert.Equal("Valve 2", ((TestSession)host.Session).Tag.Value);
                Assert.Equal("Pump 1", ((TestDeviceModel)host.Device).Tag.Value);

                // Apply (the session button) commits the session into the dataset.
                host.Gui.Gui.PerformSessionAction(SessionAction.Apply);
                GuiHost<TestGui>.Pump();
                Assert.Equal("Valve 2", ((TestDeviceModel)host.Device).Tag.Value);
                Assert.Equal(DataState.NotModified, host.Gui.TagBox.DataState);
            }
        }

        [Fact]
        public void ControlPresetToModifiedInItsDesignerShowsModified()
        {
            // As a designer's InitializeComponent sets it, before the control is on a screen.
            using (var box = new StringTextbox { DataStatePreset = DataStatePreset.ValidModified })
                Assert.Equal(DataState.ValidModified, box.DataState);
        }
    }
}

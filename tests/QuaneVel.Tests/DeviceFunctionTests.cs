using System.Linq;
using System.Windows.Forms;
using PWID.Interfaces;
using Xunit;

namespace QuaneVel.Tests
{
    /// <summary>
    /// A device's functions, screens and print through the main window as the program creates it
    /// (main window, kernel, PWDO, container stand-in, DTM), with a PnioComm device at the top; the
    /// start answers the catalogue question with Yes (a catalogue stored by an earlier start without
    /// PnioComm would keep it out).
    /// </summary>
    public class DeviceFunctionTests
    {
        private static void WithDevice(System.Action<frmMain, IQuaneVelProjectNode, ContextMenuStrip> job)
        {
            Installation.RunSta(() =>
            {
                Devices.Register("PnioComm.Dtm");
                ProjectTests.Run("", (application, mainWindow) =>
                {
                    IQuaneVelProjectNode node = Devices.Add(mainWindow, null, "PNIO CommDTM");
                    Assert.NotNull(node);
                    ContextMenuStrip menu = new ContextMenuStrip();
                    mainWindow.FillNodeMenu(menu.Items, node);
                    job(mainWindow, node, menu);
                }, answer: DialogResult.Yes);
            });
        }

        // The node's menu offers the DTM's functions; the offline screen opens from it in a frame
        // window, and so do its parameters from Properties.
        [Fact]
        public void NodeMenu_OffersTheFunctions_WhoseScreensOpenInFrameWindows()
        {
            WithDevice((mainWindow, node, menu) =>
            {
                ToolStripMenuItem functions = (ToolStripMenuItem)MainWindowTests.Item(menu.Items, "Additional functions");
                string control = null;
                Assert.True(MainWindowTests.OpenWindow(MainWindowTests.Item(functions.DropDownItems, "OfflineParametrisation").PerformClick, w => control = w.Controls[0].GetType().Name), string.Join(" | ", Installation.Messages));
                Assert.Equal("ctrlFDTUserControl", control);
                control = null;
                Assert.True(MainWindowTests.OpenWindow(MainWindowTests.Item(menu.Items, "Properties").PerformClick, w => control = w.Controls[0].GetType().Name), string.Join(" | ", Installation.Messages));
                Assert.Equal("ctrlFDTUserControl", control);
            });
        }

        // The screen's own Cancel button closes its frame window (the DTM asks the frame to close it).
        [Fact]
        public void ScreensCancel_ClosesItsFrameWindow()
        {
            WithDevice((mainWindow, node, menu) =>
            {
                bool closed = false;
                Assert.True(MainWindowTests.OpenWindow(MainWindowTests.Item(menu.Items, "Properties").PerformClick, w =>
                {
                    MainWindowTests.Controls(w).OfType<Button>().First(b => b.Text == "Cancel").PerformClick();
                    ProjectTests.WaitFor(() => closed = !w.Visible);
                }));
                Assert.True(closed, string.Join(" | ", Installation.Messages));
            });
        }

        // The device's print holds the DTM's documentation (its offline parameters).
        [Fact]
        public void DevicePrint_HoldsTheDtmsDocumentation()
        {
            WithDevice((mainWindow, node, menu) =>
            {
                string text = null;
                Assert.True(MainWindowTests.OpenWindow(MainWindowTests.Item(menu.Items, "Print").PerformClick, w => text = w.Controls[0].Controls.OfType<TextBox>().Single().Text));
                Assert.Contains("DTM address assignment", text);
            });
        }
    }
}

using System;
using Microsoft.Win32;
using PWID.Interfaces;
using Xunit;

namespace QuaneVel.Tests
{
    /// <summary>
    /// The main window's own jobs and the windows it shows for the kernel and the add-ins, through
    /// the main window as the program creates it (ProjectTests.Run), behind the test's log-in.
    /// </summary>
    public class MainWindowTests
    {
        // The update list's "Reload list" refreshes inside the frame's progress window, which the
        // refresh takes as IQuaneVelWindow1; against a loopback port where no server listens it
        // ends with the server's load error.
        [Fact]
        public void UpdateListReload_RunsInTheProgressWindow()
        {
            Installation.RunSta(() =>
            {
                Installation.Ensure();
                IxmeLix5.clsRegistry.SetRegValue(Registry.LocalMachine, @"SOFTWARE\QuaneVel\QuaneVel 6.0\", "SOLRIREL", "UpdateManagerServerAddress", "http://127.0.0.1:1/quanevel.pwupd");
                ProjectTests.Run("", (application, mainWindow) =>
                {
                    IQuaneVelUpdateManager2 manager = (IQuaneVelUpdateManager2)((IQuaneVelKernel)application.SOLRIREL).UpdateManager;
                    Installation.CloseMessageBoxes(() => manager.EndRefresh(manager.BeginRefresh(true, null, null)));
                    Assert.StartsWith("Failed to load: <http://127.0.0.1:1/", manager.ServerError.Message);
                });
            });
        }
    }
}

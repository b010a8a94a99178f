/*
 * Starts the program as Main would, through Installation.Start with a fresh frmMain and a
 * clsQuaneVelApplication built around it. Each test checks the exit code, the messages collected
 * in Installation.Messages, and global state afterwards. Every test shuts the application down and
 * disposes the window, either before its asserts or in a finally, so a failed assert leaves no
 * started program on the STA thread. Installation.Ensure or Installation.LogInAs chooses before
 * the start between the shipped settings and a test log-in.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using PWID.Enumerations;
using PWID.Interfaces;
using Xunit;

namespace QuaneVel.Tests
{
    /// <summary>
    /// The program's start as Main runs it: the command line validated, the application over the
    /// main window, the kernel (SOLRIREL with PWDB, PWUA and PWDO) loaded through the registry.
    /// With the shipped settings the start stops at PWUA's log-in (no install key); behind it, with
    /// the test's own log-in, the main window joins the kernel; then shut down.
    /// </summary>
    public class StartTests
    {
        private static enumPWExitCode Start(string commandline, out clsQuaneVelApplication application, out frmMain mainWindow)
        {
            // The window comes first because the application takes it in its constructor. Both are
            // handed out so the caller can shut them down even when the exit code reports a
            // failure.
            frmMain window = new frmMain();
            clsQuaneVelApplication app = new clsQuaneVelApplication(window);
            application = app;
            mainWindow = window;
            return Installation.Start(app, window, commandline);
        }

        [Fact]
        public void Start_WithTheShippedSettings_StopsAtTheUserAuthenticationCheck()
        {
            Installation.RunSta(() =>
            {
                Installation.Ensure();
                // Cleared so the assert below sees only this start's messages.
                Installation.Messages.Clear();
                enumPWExitCode result = Start("", out clsQuaneVelApplication application, out frmMain mainWindow);
                application.Shutdown();
                mainWindow.Dispose();
                // The asserts come after Shutdown and Dispose, so cleanup has already run if one
                // of them fails.
                Assert.Equal(enumPWExitCode.InternalError, result);
                Assert.Contains("Error initialising QuaneVel. Error: USERAUTHENTICATIONCORRUPTED only supported in WPF mode.", Installation.Messages);
            });
        }

        [Fact]
        public void Start_LoggedIn_OpensMainWindowOverTheKernel_AndShutsDown()
        {
            Installation.RunSta(() =>
            {
            Installation.LogInAs(QuaneVelEnumUserRole.Expert);
            enumPWExitCode result = Start("", out clsQuaneVelApplication application, out frmMain mainWindow);
            try
            {
                Assert.True(result == enumPWExitCode.OK, result + ": " + string.Join(" | ", Installation.Messages));
                // The started window is the one published as modGlobalVariables.MainForm.
                Assert.Same(mainWindow, modGlobalVariables.MainForm);
                Assert.NotNull(application.SOLRIREL);
                Assert.IsType<TestUserAuthentication>(application.PWUA);
                Assert.NotNull(((IQuaneVelKernel)application.SOLRIREL).Database);
            }
            finally
            {
                application.Shutdown();
                mainWindow.Dispose();
            }
            // Checked after the finally, so it runs only when the asserts inside the try passed;
            // after Shutdown PWPO is null.
            Assert.Null(application.PWPO);
            });
        }

        [Fact]
        public void Start_WithProjectFileOfWrongExtension_ShowsItsMessageAndEndsWithCmdLineError()
        {
            Installation.RunSta(() =>
            {
                Installation.Ensure();
                Installation.Messages.Clear();
                // The .txt extension makes the start end with CmdLineError, with a message naming
                // the extension, and the global SOLRIREL stays null.
                enumPWExitCode result = Start("/PROJECT=/tmp/QuaneVel.Tests.txt", out clsQuaneVelApplication application, out frmMain mainWindow);
                application.Shutdown();
                mainWindow.Dispose();
                Assert.Equal(enumPWExitCode.CmdLineError, result);
                Assert.Contains(Installation.Messages, m => m.Contains("File extension TXT not supported"));
                Assert.Null(modGlobalVariables.SOLRIREL);
            });
        }

        [Fact]
        public void Start_LoggedIn_WithProjectFileThatDoesNotExist_ShowsItsMessageAndOpensTheMainWindow()
        {
            Installation.RunSta(() =>
            {
                Installation.LogInAs(QuaneVelEnumUserRole.Expert);
                Installation.Messages.Clear();
                // A missing .PW6 file only produces a message that names it; the start still ends
                // OK and the main window opens.
                enumPWExitCode result = Start("/PROJECT=/tmp/QuaneVel.Tests.missing.PW6", out clsQuaneVelApplication application, out frmMain mainWindow);
                application.Shutdown();
                mainWindow.Dispose();
                Assert.Equal(enumPWExitCode.OK, result);
                Assert.Contains(Installation.Messages, m => m.Contains("QuaneVel.Tests.missing.PW6"));
            });
        }
    }
}

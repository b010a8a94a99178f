using System;

namespace QuaneVel
{
    
    /// <summary>
    /// Keeps nested DoEvents calls from re-entering the message pump while one is already running.
    /// </summary>
    internal static class MainModule
    {
        /// <summary>
        /// The program's start: the application over the main window as frame connector; the
        /// start-up validates the command line and opens the project or template it names, then
        /// the main window runs until it is closed. The exit code is an enumPWExitCode.
        /// </summary>
        [STAThread]
        internal static int Main()
        {
            System.Windows.Forms.Application.EnableVisualStyles();
            System.Windows.Forms.Application.SetCompatibleTextRenderingDefault(false);
            frmMain mainWindow = new frmMain();
            clsQuaneVelApplication application = new clsQuaneVelApplication(mainWindow);
            clsCmdLine cmdline = new clsCmdLine(Environment.CommandLine);
            enumPWExitCode result = Start(application, mainWindow, cmdline);
            if (result == enumPWExitCode.OK && cmdline.GetCmdLineEntry("BATCHMODE") == null)
            {
                System.Windows.Forms.Application.Run(mainWindow);
            }
            // The options are saved first: Shutdown releases the system information they are saved under.
            application.SaveOptions();
            application.Shutdown();
            return (int)result;
        }

        /// <summary>
        /// Validates the command line (a rejected one shows its message and gives CmdLineError),
        /// then initializes the application: the start-up opens the project or template that the
        /// command line names, then the main window joins the kernel.
        /// </summary>
        internal static enumPWExitCode Start(clsQuaneVelApplication application, frmMain mainWindow, clsCmdLine cmdline)
        {
            try
            {
                cmdline.Validate();
            }
            catch (PWID.Exceptions.QuaneVelExceptionUserCancel)
            {
                return enumPWExitCode.CmdLineError;
            }
            return application.Initialize(cmd => OpenStartProject(mainWindow, cmd), cmd => StartMainWindow(mainWindow), null, cmdline);
        }

        /// <summary>
        /// Opens the /TEMPLATE or else the /PROJECT file; one that cannot be opened shows its
        /// message and the program starts without it.
        /// </summary>
        internal static void OpenStartProject(frmMain mainWindow, clsCmdLine cmdline)
        {
            clsCmdLineEntry template = cmdline.GetCmdLineEntry("TEMPLATE");
            clsCmdLineEntry project = cmdline.GetCmdLineEntry("PROJECT");
            if (template != null)
            {
                mainWindow.OpenProject(template.Value, true);
            }
            else if (project != null)
            {
                mainWindow.OpenProject(project.Value, false);
            }
        }

        /// <summary>
        /// Joins the main window to the loaded kernel and hands it over as the program's window.
        /// </summary>
        internal static System.Windows.Forms.IWin32Window StartMainWindow(frmMain mainWindow)
        {
            mainWindow.AttachKernel();
            return mainWindow;
        }

        private static bool _doEventsExecuting;
        internal static void DoEvents()
        {
            if (_doEventsExecuting)
                return;
        
            // The flag is cleared in finally, so an exception from the pump never leaves DoEvents
            // disabled; such exceptions are swallowed.
            try
            {
                _doEventsExecuting = true;
                System.Windows.Forms.Application.DoEvents();
            }
            catch (Exception)
            {
            }
            finally
            {
                _doEventsExecuting = false;
            }
        }
    }
}

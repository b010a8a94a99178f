using System.Runtime.InteropServices;

namespace PrireLin.Infrastructure.Win32
{
    /// <summary>
    /// Static helpers that start a program through ShellExecuteEx and choose the "runas" or "open"
    /// verb from RequiredPermission and the Windows version.
    /// </summary>
    public abstract class ApplicationLauncher
    {
        /// <summary>
        /// Starts a program asynchronously while specifying whether the program should be run with limited permission.
        /// </summary>
        /// <param name="exePath">The path of the program to be started e.g. @"C:\Program Files (x86)\SomeApp\SomeApp.exe".</param>
        /// <param name="args">Command line args for the program.</param>
        /// <param name="showApp">Should the program's window be shown ?</param>
        /// <param name="reqPermission">The permissions that should be granted to the program.</param>
        /// <param name="errorCode">Error code (can be GetLastWin32Error).</param>
        /// <returns>True if a program process was successfully started.</returns>
        public static bool AsyncLaunch(string exePath, string args, bool showApp, RequiredPermission reqPermission, out int errorCode)
        {
            errorCode = 0;

            Win32Api.SHELLEXECUTEINFO executeInfo = new Win32Api.SHELLEXECUTEINFO();
            executeInfo.cbSize = Marshal.SizeOf(executeInfo);
            if (showApp)
                executeInfo.nShow = 5; // SW_SHOW
            else
                executeInfo.nShow = Win32Api.SW_HIDE;

            // SEE_MASK_NOCLOSEPROCESS makes ShellExecuteEx return the process handle in hProcess.
            executeInfo.fMask = Win32Api.SEE_MASK_NOCLOSEPROCESS;
            executeInfo.lpParameters = args;
            executeInfo.lpFile = exePath;

            // Before Vista only AsAdmin requests elevation; AsAdminVistaOnly then gets "open" and
            // runs with the caller's rights.
            if (!Win32Api.IsWindowsVistaOrGreater)
            {
                if (reqPermission == RequiredPermission.AsAdmin)
                {
                    executeInfo.lpVerb = "runas";
                }
                else
                {
                    executeInfo.lpVerb = "open";
                }
            }
            else
            {
                // From Vista on, both AsAdmin and AsAdminVistaOnly use the "runas" verb, which
                // asks for elevation.
                if (reqPermission == RequiredPermission.AsAdmin || reqPermission == RequiredPermission.AsAdminVistaOnly)
                {
                    executeInfo.lpVerb = "runas";
                }
                else
                {
                    executeInfo.lpVerb = "open";
                }
            }

            bool success = Win32Api.ShellExecuteEx(ref executeInfo);
            // On failure the code is read from hInstApp, the value ShellExecuteEx leaves there,
            // not from GetLastWin32Error.
            if (!success)
                errorCode = executeInfo.hInstApp.ToInt32();

            return success;
        }

        /// <summary>
        /// Starts a program synchronously while specifying whether the program should be run with limited permission.
        /// </summary>
        /// <param name="exePath">The path of the program to be started e.g. @"C:\Program Files (x86)\SomeApp\SomeApp.exe".</param>
        /// <param name="args">Command line args for the program.</param>
        /// <param name="showApp">Should the program's window be shown ?</param>
        /// <param name="reqPermission">The permissions that should be granted to the program.</param>
        /// <param name="errorCode">Error code (can be GetLastWin32Error).</param>
        /// <param name="exitCode">Exit code.</param>
        /// <returns>True if a program process was successfully started.</returns>
        public static bool SyncLaunch(string exePath, string args, bool showApp, RequiredPermission reqPermission, out int errorCode, out int exitCode)
        {
            errorCode = 0;
            exitCode = 0;

            Win32Api.SHELLEXECUTEINFO executeInfo = new Win32Api.SHELLEXECUTEINFO();
            executeInfo.cbSize = Marshal.SizeOf(executeInfo);
            if (showApp)
                executeInfo.nShow = 5; // SW_SHOW
            else
                executeInfo.nShow = Win32Api.SW_HIDE;

            executeInfo.fMask = Win32Api.SEE_MASK_NOCLOSEPROCESS;
            executeInfo.lpParameters = args;
            executeInfo.lpFile = exePath;

            if (!Win32Api.IsWindowsVistaOrGreater)
            {
                if (reqPermission == RequiredPermission.AsAdmin)
                {
                    executeInfo.lpVerb = "runas";
                }
                else
                {
                    executeInfo.lpVerb = "open";
                }
            }
            else
            {
                if (reqPermission == RequiredPermission.AsAdmin || reqPermission == RequiredPermission.AsAdminVistaOnly)
                {
                    executeInfo.lpVerb = "runas";
                }
                else
                {
                    executeInfo.lpVerb = "open";
                }
            }

            bool success = Win32Api.ShellExecuteEx(ref executeInfo);
            if (success)
            {
                // A timeout of -1 waits without limit, so this call blocks until the started
                // program exits.
                Win32Api.WaitForSingleObject(executeInfo.hProcess, -1);
                // success now reports whether the exit code could be read; exitCode stays 0 if it
                // could not.
                success = Win32Api.GetExitCodeProcess(executeInfo.hProcess, out exitCode);
            }
            else
            {
                errorCode = executeInfo.hInstApp.ToInt32();
            }

            // The handle is closed on both paths, including after a failed launch.
            Win32Api.CloseHandle(executeInfo.hProcess);

            return success;
        }

        /// <summary>
        /// Values are compared directly in the launch methods, so a new member runs with "open"
        /// unless those checks are extended.
        /// </summary>
        public enum RequiredPermission
        {
            AsInvoker = 0,
            AsAdmin = 1,
            AsAdminVistaOnly = 2,
            // A tool the GUI framework (073) starts as a dialog of its own: no elevation.
            ModalDialog = 3
        }
    }
}

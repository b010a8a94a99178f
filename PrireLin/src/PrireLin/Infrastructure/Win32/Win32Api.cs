/*
 * Declares the Win32 entry points for starting a process through the shell, waiting for it,
 * reading its exit code and releasing its handle, plus an OS version check. The expected call
 * order is ShellExecuteEx with SEE_MASK_NOCLOSEPROCESS, WaitForSingleObject on the returned
 * hProcess, GetExitCodeProcess, then CloseHandle on that same handle. Every import sets
 * SetLastError, so Marshal.GetLastWin32Error gives the failure code after a false return.
 */
using System;
using System.Runtime.InteropServices;

namespace PrireLin.Infrastructure.Win32
{
    /// <summary>
    /// The Windows API functions and constants that the launcher uses (shell32/kernel32).
    /// </summary>
    public static class Win32Api
    {
        public const int SW_HIDE = 0;

        /// <summary>
        /// With this flag set, ShellExecuteEx fills hProcess, and the caller owns that handle until
        /// it passes it to CloseHandle.
        /// </summary>
        public const uint SEE_MASK_NOCLOSEPROCESS = 0x00000040;

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct SHELLEXECUTEINFO
        {
            /// <summary>
            /// Must hold Marshal.SizeOf of this struct before ShellExecuteEx is called; the field
            /// order follows the native layout, so fields must not be reordered.
            /// </summary>
            public int cbSize;
            public uint fMask;
            public IntPtr hwnd;
            [MarshalAs(UnmanagedType.LPTStr)]
            public string lpVerb;
            [MarshalAs(UnmanagedType.LPTStr)]
            public string lpFile;
            [MarshalAs(UnmanagedType.LPTStr)]
            public string lpParameters;
            [MarshalAs(UnmanagedType.LPTStr)]
            public string lpDirectory;
            public int nShow;
            public IntPtr hInstApp;
            public IntPtr lpIDList;
            [MarshalAs(UnmanagedType.LPTStr)]
            public string lpClass;
            public IntPtr hkeyClass;
            public uint dwHotKey;
            public IntPtr hIcon;
            public IntPtr hProcess;
        }

        [DllImport("shell32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern bool ShellExecuteEx(ref SHELLEXECUTEINFO lpExecInfo);

        [DllImport("kernel32", SetLastError = true)]
        public static extern uint WaitForSingleObject(IntPtr hHandle, int dwMilliseconds);

        [DllImport("kernel32.dll", SetLastError = true)]
        public static extern bool GetExitCodeProcess(IntPtr hProcess, out int lpExitCode);

        [DllImport("kernel32.dll", SetLastError = true)]
        public static extern bool CloseHandle(IntPtr hObject);

        /// <summary>
        /// True on Windows Vista (6.0) and later, where elevation is asked for with the "runas" verb.
        /// </summary>
        public static bool IsWindowsVistaOrGreater
        {
            get
            {
                OperatingSystem os = Environment.OSVersion;
                // Only the major number is compared: Windows 7 reports 6.1 and gives true, Windows
                // XP reports 5.1 and gives false.
                return os.Platform == PlatformID.Win32NT && os.Version.Major >= 6;
            }
        }
    }
}

using Microsoft.VisualBasic.CompilerServices;
using IxmeLix5;
using System;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.InteropServices;
using static QuaneVel.modInstance;

namespace QuaneVel
{
    static partial class modInstance
    {
        [DllImport("user32.dll", SetLastError = true)]
        private static extern int GetWindowThreadProcessId(IntPtr hwnd, ref int lpdwProcessId);

        [DllImport("USER32.DLL")]
        private static extern int IsIconic(IntPtr hWnd);
        [DllImport("USER32.DLL")]
        private static extern int ShowWindow(IntPtr hWnd, int nCmdShow);
        [DllImport("USER32.DLL")]
        private static extern int SetForegroundWindow(IntPtr hWnd);
#pragma warning disable IDE1006
        [DllImport("kernel32.dll")]
        private static extern IntPtr LocalFree(IntPtr p);
#pragma warning restore IDE1006
        [DllImport("kernel32.dll")]
        private static extern IntPtr LocalAlloc(int flag, int size);

        [DllImport("USER32.DLL")]
        private static extern int SendMessage(IntPtr hWnd, int Msg, IntPtr wParam, ref CopyDataStruct lParam);

        [DllImport("user32.dll", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true)]
        private static extern IntPtr GetForegroundWindow();

        public enum WindowShowStyle : uint
        {
            /// <summary>Hides the window and activates another window.</summary>
            /// <remarks>See SW_HIDE</remarks>
            Hide = 0,
            /// <summary>Activates and displays a window. If the window is minimized or 
            /// maximized, the system restores it to its original size and position.
            /// An application should specify this flag when displaying the window 
            /// for the first time.</summary>
            /// <remarks>See SW_SHOWNORMAL</remarks>
            ShowNormal = 1,
            /// <summary>Activates the window and displays it as a minimized window.</summary>
            /// <remarks>See SW_SHOWMINIMIZED</remarks>
            ShowMinimized = 2,
            /// <summary>Activates the window and displays it as a maximized window.</summary>       
            /// <remarks>See SW_SHOWMAXIMIZED</remarks>
            ShowMaximized = 3,
            /// <summary>Maximizes the specified window.</summary>
            /// <remarks>See SW_MAXIMIZE</remarks>
            Maximize = 3,
                          /// <summary>Displays a window in its most recent size and position. 
                          /// This value is similar to "ShowNormal", except 
                          /// the window is not actived.</summary>
                          /// <remarks>See SW_SHOWNOACTIVATE</remarks>
            ShowNormalNoActivate = 4,
            /// <summary>Activates the window and displays it in its current size 
            /// and position.</summary>
            /// <remarks>See SW_SHOW</remarks>
            Show = 5,
            /// <summary>Minimizes the specified window and activates the next 
            /// top-level window in the Z order.</summary>
            /// <remarks>See SW_MINIMIZE</remarks>
            Minimize = 6,
            /// <summary>Displays the window as a minimized window. This value is 
            /// similar to "ShowMinimized", except the window is not activated.</summary>
            /// <remarks>See SW_SHOWMINNOACTIVE</remarks>
            ShowMinNoActivate = 7,
            /// <summary>Displays the window in its current size and position. This 
            /// value is similar to "Show", except the window is not activated.</summary>
            /// <remarks>See SW_SHOWNA</remarks>
            ShowNoActivate = 8,
            /// <summary>Activates and displays the window. If the window is minimized or 
            /// maximized, the system restores it to its original size and position. 
            /// An application should specify this flag when restoring a minimized window.</summary>
            /// <remarks>See SW_RESTORE</remarks>
            Restore = 9,
            /// <summary>Sets the show state based on the SW_* value specified in the 
            /// STARTUPINFO structure passed to the CreateProcess function by the 
            /// program that started the application.</summary>
            /// <remarks>See SW_SHOWDEFAULT</remarks>
            ShowDefault = 10,
            /// <summary>Windows 2000/XP: Minimizes a window, even if the thread 
            /// that owns the window is not responding. This flag should only be 
            /// used when minimizing windows from a different thread.</summary>
            /// <remarks>See SW_FORCEMINIMIZE</remarks>
            ForceMinimized = 11
        }

        [DllImport("user32.dll")]
        public static extern bool AttachThreadInput(uint idAttach, uint idAttachTo, bool fAttach);

        private const int WM_COPYDATA = 0x4A;

        /// <summary>
        /// Other processes with the same process name are candidates, and the current process is
        /// excluded by its Id. Returns null when no candidate qualifies or when an exception is
        /// reported through PWDebug.
        /// </summary>
        public static Process GetRunningInstance()
        {
            Process result = null;
            var current = Process.GetCurrentProcess();
            try
            {
                var processesByName = Process.GetProcessesByName(current.ProcessName);
                foreach (Process process in processesByName)
                {
                    string fileName = Assembly.GetExecutingAssembly().Location.Replace("/", "\\\\");
                    fileName = clsFile.StripPath(fileName);
                    if (process.Id != current.Id && Operators.CompareString(fileName, clsFile.StripPath(current.MainModule.FileName), false) == 0)
                    {
                        result = process;
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                PWDebug.ShowMessage(ex.ToString());
                ProjectData.ClearProjectError();
            }

            return result;
        }

        /// <summary>
        /// Returns true at once if hWnd already has the foreground, and in that case does not
        /// restore or show it.
        /// </summary>
        public static bool ForceForegroundWindow(IntPtr hWnd)
        {
            bool result = false;

            if (hWnd == GetForegroundWindow())
            {
                result = true;
            }
            else
            {

                uint foregroundThreadId = 0U;
                uint targetThreadId = 0U;
                int processId = 0;
                // A thread id comes back as an int. The checked cast throws if it is negative.
                foregroundThreadId = checked((uint)GetWindowThreadProcessId(GetForegroundWindow(), ref processId));
                processId = 0;
                targetThreadId = checked((uint)GetWindowThreadProcessId(hWnd, ref processId));
                // Joining the input of the foreground thread to the target thread lets
                // SetForegroundWindow cross processes. The threads are detached again right after
                // the call.
                if (foregroundThreadId != targetThreadId)
                {
                    AttachThreadInput(foregroundThreadId, targetThreadId, true);
                    result = SetForegroundWindow(hWnd) != 0;
                    AttachThreadInput(foregroundThreadId, targetThreadId, false);
                }
                else
                {
                    result = SetForegroundWindow(hWnd) != 0;
                }

                // A minimized window is restored, any other is just shown.
                if (IsIconic(hWnd) != 0)
                {
                    ShowWindow(hWnd, (int)WindowShowStyle.Restore);
                }
                else
                {
                    ShowWindow(hWnd, (int)WindowShowStyle.Show);
                }
            }

            return result;
        }

        public static bool SwitchToProcessInstance(Process proc, string cmdline)
        {
            return SwitchToWindowInstance(proc.MainWindowHandle, cmdline);
        }

        /// <summary>
        /// A zero handle, such as from a process with no main window, returns false and sends
        /// nothing.
        /// </summary>
        public static bool SwitchToWindowInstance(IntPtr hwnd, string cmdline)
        {
            bool result = false;
            if (hwnd.ToInt32() != IntPtr.Zero.ToInt32())
            {
                if (IsIconic(hwnd) != 0)
                {
                    ShowWindow(hwnd, (int)WindowShowStyle.Restore);
                }

                SetForegroundWindow(hwnd);
                // VB string comparison treats null like "", so a null or empty cmdline sends no
                // message. The result is still true if sending fails.
                if (Operators.CompareString(cmdline, "", false) != 0)
                {
                    SendDataToWindow(hwnd, cmdline);
                }
                result = true;
            }

            return result;
        }

        /// <summary>
        /// Copies args into a WM_COPYDATA message and sends it synchronously. It returns true
        /// unless an exception occurs, and any exception is swallowed.
        /// </summary>
        public static bool SendDataToWindow(IntPtr hwnd, string args)
        {
            bool result = false;
            var copyDataStruct = new CopyDataStruct();
            try
            {
                // One extra UTF-16 char leaves room for a terminator. For "abc" that is (3 + 1) *
                // 2 = 8 bytes, 6 for the text and 2 zero bytes.
                copyDataStruct.cbData = checked((args.Length + 1) * 2);
                // Flag 64 zero-initialises the block, so the last two bytes, which are never
                // copied, form the terminating null.
                copyDataStruct.lpData = LocalAlloc(64, copyDataStruct.cbData);
                Marshal.Copy(args.ToCharArray(), 0, copyDataStruct.lpData, args.Length);
                copyDataStruct.dwData = new IntPtr(1);
                // The block must stay allocated until SendMessage returns, which is why freeing
                // happens in finally.
                SendMessage(hwnd, WM_COPYDATA, IntPtr.Zero, ref copyDataStruct);
                result = true;
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                ProjectData.ClearProjectError();
            }
            finally
            {
                // Frees the native block on both success and failure.
                copyDataStruct.Dispose();
            }

            return result;
        }


        /// <summary>
        /// The field order and types must match the Win32 COPYDATASTRUCT: dwData, then cbData, then
        /// lpData.
        /// </summary>
        public struct CopyDataStruct : IDisposable
        {
            public IntPtr dwData;
            public int cbData;
            public IntPtr lpData;

            public void Dispose()
            {
                // Zeroing lpData after freeing makes a second Dispose do nothing.
                if (lpData != IntPtr.Zero)
                {
                    LocalFree(lpData);
                    this.lpData = IntPtr.Zero;
                }
            }
        }
    }

}

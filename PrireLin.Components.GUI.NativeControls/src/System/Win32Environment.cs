using System;
using System.Text;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Drawing;

namespace System
{
    /// <summary>Provides information about the windows environment.</summary>
	public class Win32Environment
	{
        private const int GWL_EXSTYLE = -20;
        private const int WS_EX_APPWINDOW = 0x00040000;
        private const int WS_CHILD = 0x40000000;
        private const int SW_SHOW = 5;

        /// <exclude/>
		private Win32Environment()
		{
		}

        [DllImport("comctl32.dll", EntryPoint = "DllGetVersion", CharSet = CharSet.Auto)]
        private static extern Int32 DllGetVersion(ref Win32API.DLLVERSIONINFO version);


        /// <summary>Converts a Windows Rgb color value to a <see cref="Color"/> value.</summary>
        /// <param name="windowsRgbValue">The Windows Rgb color value.</param>
        public static Color ConvertWindowsRgbValueToColor(uint windowsRgbValue)
        {
            //The color value is in the form 0x00bbggrr.
            return Color.FromArgb(Convert.ToInt32(windowsRgbValue) & 0x000000ff, (Convert.ToInt32(windowsRgbValue) & 0x0000ff00) >> 8, (Convert.ToInt32(windowsRgbValue) & 0x00ff0000) >> 16);
        }

        /// <summary>Converts a <see cref="Color"/> to a Windows Rgb color value.</summary>
        /// <param name="value">The Color value.</param>
        public static uint ConvertColorToWindowsRgbValue(Color value)
        {
            //The color value is in the form 0x00bbggrr.
            return (uint)value.R | ((uint)value.G << 8) | ((uint)value.B << 16);
        }

        /// <summary>Gets a Boolean value indicating whether the used Windows version is Windows XP or above.</summary>
        public static bool IsWindowsXPOrAbove
        {
            // Version 5.1 is the cut-off, and only NT-platform systems qualify.
            get { return Environment.OSVersion.Platform ==  PlatformID.Win32NT && !(Environment.OSVersion.Version.CompareTo(new Version(5, 1, 0, 0)) < 0); }
        }        
        /// <summary>Gets a Boolean value indicating whether drop shadows are supported.</summary>
        public static bool DropShadowSupported
        {
            get { return IsWindowsXPOrAbove; }
        }

        /// <summary>Gets a Boolean value indicating whether visual styles are enabled.</summary>
        [Obsolete("Use Application.RenderWithVisualStyles instead!", false)]
        public static bool VisualStylesEnabled
        {
            get { return Application.RenderWithVisualStyles; }
        }
        

        /// <summary>Gets a Version value holding the version of the comctl32.dll that is loaded.</summary>
        public static Version UsedCommctl32Version
        {
            get
            {
                Win32API.DLLVERSIONINFO versionInfo = new Win32API.DLLVERSIONINFO();
                // cbSize must be set before the call so that DllGetVersion knows which structure
                // size it is filling in.
                versionInfo.cbSize = Marshal.SizeOf(typeof(Win32API.DLLVERSIONINFO));

                if (Win32Environment.DllGetVersion(ref versionInfo) == 0) //S_OK
                {
                    return new Version(versionInfo.dwMajorVersion, versionInfo.dwMinorVersion, versionInfo.dwBuildNumber);
                }
                else
                {
                    return new Version(0, 0, 0, 0);
                }
            }
        }

        /// <summary>
        /// Gets the dialog unit size.
        /// </summary>
        /// <param name="horzPixelCount">The horizontal pixel count for a dialog unit on the horizontal axis.</param>
        /// <param name="vertPixelCount">The vertical pixel count for a dialog unit on the vertical axis.</param>
        public static void GetDialogUnitSize(out float horzPixelCount, out float vertPixelCount)
        {
            Int32 value = Win32API.GetDialogBaseUnits();

            Int32 horzSize = value & 0x0000ffff;
            // The 0xffff0000L mask is a long, so the AND widens value to 64 bits; the shift then
            // brings the high word down into the int range. For example, 0x00100008 gives horzSize
            // 8 and vertSize 16.
            Int32 vertSize = Convert.ToInt32((value & 0xffff0000L) >> 16);

            //Reference: Microsoft Developer KB: General Questions on Sizing and Scaling Controls at Runtime (http://support.microsoft.com/?ln=en-us&scid=kb%3Ben-us%3BEN-US-281905&x=12&y=23)
            horzPixelCount = Convert.ToSingle(horzSize) / 4.0f;
            vertPixelCount = Convert.ToSingle(vertSize) / 8.0f;
        }

        /// <summary>
        /// Starts context sensitive help mode.
        /// </summary>
        public static void StartContextSensitiveHelp(Control window)
        {
            // Sending SC_CONTEXTHELP gives the same question-mark cursor mode as the caption Help
            // button; window.Handle creates the handle if it does not yet exist.
            Win32API.SendMessage(window.Handle, Win32API.WM_SYSCOMMAND, Win32API.SC_CONTEXTHELP, 0);
        }

        /// <summary>
        /// Determines whether the window identified by the handle is visible.
        /// </summary>
        /// <param name="windowHandle">The handle of the window to check.</param>
        /// <returns>True if the window is visible; otherwise false.</returns>
        public static bool IsWindowVisible(IntPtr windowHandle)
        {
            //first check if the window handle is not null
            if (windowHandle.ToInt32() == 0)
            {
                return false;
            }

            //...then check if the window is visible
            IntPtr tlHandle = Win32API.GetWindowLong(windowHandle, Win32API.GWL_STYLE);
            // Only the WS_VISIBLE style bit of this window is tested; a hidden parent does not
            // make the result false.
            if ((tlHandle.ToInt32() & Win32API.WS_VISIBLE) == 0)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Initializes common controls. 
        /// </summary>
        /// <param name="iccClass">The flag which classes of common control items to load.</param>
        /// <returns>True if the classes were registered successfully; otherwise false.</returns>
        public static bool InitializeCommonControls(uint iccClass)
        {
            Win32API.INITCOMMONCONTROLSEX param = new Win32API.INITCOMMONCONTROLSEX();
            param.dwSize = Marshal.SizeOf(typeof(Win32API.INITCOMMONCONTROLSEX));
            param.dwICC = iccClass;
            return Win32API.InitCommonControlsEx(ref param);
        }

        /// <summary>
        /// Gets the handle of a window's top-level application window.
        /// </summary>
        /// <param name="hwndChildControl">The handle of a window to get the top-level handle from.</param>
        /// <returns>A handle to the first window in the parent chain (starting with the specified window) that is an application window and not a child window; or Zero if there is none.</returns>
        public static IntPtr GetTopLevelWindow(IntPtr hwndChildControl)
        {
            IntPtr hwndParent = hwndChildControl;

            while (hwndParent != IntPtr.Zero)
            {
                // A window counts as top-level only if it has WS_EX_APPWINDOW and is not WS_CHILD.
                // The walk starts with the given window itself and moves up through GetParent
                // until the handle is zero.
                int style = Win32API.GetWindowLong(hwndParent, Win32API.GWL_STYLE).ToInt32();
                int exStyle = Win32API.GetWindowLong(hwndParent, GWL_EXSTYLE).ToInt32();
                if (((exStyle & WS_EX_APPWINDOW) != 0) && ((style & WS_CHILD) == 0))
                {
                    return hwndParent;
                }
                hwndParent = Win32API.GetParent(hwndParent);
            }

            // No window in the chain met both tests, or the starting handle was zero.
            return IntPtr.Zero;
        }

        /// <summary>
        /// Saves the state and position of the main window.
        /// </summary>
        /// <param name="mainForm">The form to act on.</param>
        /// <param name="rootKey">The registry root key to save the information under.</param>
        /// <param name="settingsKeyName">The name of the subkey to save the information under.</param>
        /// <param name="settingKeyName">The name of the setting to save the information under.</param>
        public static void SaveWindowState(Form mainForm, Microsoft.Win32.RegistryKey rootKey, string settingsKeyName, string settingKeyName)
        {
            try
            {
                // CreateSubKey opens the key if it already exists. Any registry failure, such as
                // missing access, is swallowed, so saving is best effort.
                Microsoft.Win32.RegistryKey dataKey = rootKey.CreateSubKey(settingsKeyName);

                if (dataKey != null)
                {
                    //save data
                    string value = SaveWindowState(mainForm);
                    // An empty or null result means SaveWindowState failed, so the stored value is
                    // left unchanged rather than overwritten.
                    if ((value != null) && (value.Length > 0))
                    {
                        dataKey.SetValue(settingKeyName, value);
                    }

                    //close subkey
                    dataKey.Close();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Saves the state and position of the main window.
        /// </summary>
        /// <param name="mainForm">The form to act on.</param>
        /// <returns>The saved settings or null if an error occurred.</returns>
        public static string SaveWindowState(Form mainForm)
        {
            try
            {
                Version currVer = new Version(2, 0);
                Win32API.WINDOWPLACEMENT settings = Win32API.WINDOWPLACEMENT.Default;
                // NormalPosition is the restored rectangle even while the window is maximized or
                // minimized, so the saved bounds are the ones to use when the window is shown
                // normally again.
                Win32API.GetWindowPlacement(mainForm.Handle, out settings);
                FormWindowState state = mainForm.WindowState;
                // A minimized form is never saved as minimized; WPF_RESTORETOMAXIMIZED tells
                // whether it would come back maximized, so the saved state is the one it returns
                // to on restore.
                if (state == FormWindowState.Minimized)
                {
                    if ((settings.Flags & Win32API.WPF_RESTORETOMAXIMIZED) != 0)
                    {
                        state = FormWindowState.Maximized;
                    }
                    else
                    {
                        state = FormWindowState.Normal;
                    }
                }

                // Format is "2.0;State;Left;Top;Right;Bottom", e.g. "2.0;Maximized;10;20;810;620".
                // RestoreWindowState expects at least six fields and a major version of 2, so any
                // change here needs the parser changed too.
                return string.Join(";", new string[] {currVer.ToString(2), state.ToString(), settings.NormalPosition.Left.ToString(), settings.NormalPosition.Top.ToString(), settings.NormalPosition.Right.ToString(), settings.NormalPosition.Bottom.ToString()});
            }
            catch
            {
            }

            return null;
        }

        /// <summary>
        /// Restores the state and position of the main window.
        /// </summary>
        /// <param name="mainForm">The form to act on.</param>
        /// <param name="rootKey">The registry root key to restore the information from.</param>
        /// <param name="settingsKeyName">The name of the subkey to restore the information from.</param>
        /// <param name="settingKeyName">The name of the setting to restore the information from.</param>
        public static void RestoreWindowState(Form mainForm, Microsoft.Win32.RegistryKey rootKey, string settingsKeyName, string settingKeyName)
        {
            try
            {
                Microsoft.Win32.RegistryKey dataKey = rootKey.OpenSubKey(settingsKeyName);

                if (dataKey != null)
                {
                    //get data
                    string value = dataKey.GetValue(settingKeyName) as string;
                    // A value that is missing or not a string leaves the window as it is.
                    if ((value != null) && (value.Length > 0))
                    {
                        RestoreWindowState(mainForm, value);
                    }

                    //close subkey
                    dataKey.Close();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Restores the state and position of the main window.
        /// </summary>
        /// <param name="mainForm">The form to act on.</param>
        /// <param name="settingsString">The string holding the settings.</param>
        public static void RestoreWindowState(Form mainForm, string settingsString)
        {
            //only restore if the window handle exists and the window is in normal state
            if (mainForm.IsHandleCreated && (mainForm.WindowState == FormWindowState.Normal))
            {
                //get the saved value
                try
                {
                    if ((settingsString != null) && (settingsString.Length > 0))
                    {
                        //split into fields
                        string[] splittedString = settingsString.Split(';');
                        // Fewer than six fields means the string is incomplete, so nothing is
                        // restored.
                        if (splittedString.Length >= 6)
                        {
                            // The version field lets a different layout be told apart; strings
                            // with another major version are ignored rather than parsed.
                            Version savedVersion = new Version(splittedString[0]);

                            //check the supported formats first
                            if (savedVersion.Major == 2)
                            {
                                Win32API.WINDOWPLACEMENT settings = Win32API.WINDOWPLACEMENT.Default;

                                //make it visible!
                                settings.ShowCmd = SW_SHOW;

                                //parse the saved settings
                                FormWindowState state = (FormWindowState)Enum.Parse(typeof(FormWindowState), splittedString[1], true);
                                // Any value other than "Maximized" leaves ShowCmd at SW_SHOW, so a
                                // saved "Normal" restores as a normal, visible window.
                                if (state == FormWindowState.Maximized)
                                {
                                    settings.ShowCmd = Win32API.SW_SHOWMAXIMIZED;
                                }
                                // A non-numeric field throws here and the catch below skips the
                                // restore, so a damaged setting leaves the window where it is.
                                settings.NormalPosition.Left = Convert.ToInt32(splittedString[2]);
                                settings.NormalPosition.Top = Convert.ToInt32(splittedString[3]);
                                settings.NormalPosition.Right = Convert.ToInt32(splittedString[4]);
                                settings.NormalPosition.Bottom = Convert.ToInt32(splittedString[5]);

                                //restore
                                Win32API.SetWindowPlacement(mainForm.Handle, ref settings);
                            }
                        }
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Registers a window to be notified of USB device changes.
        /// </summary>
        /// <param name="windowHandle">The handle of the window that will receive device events.</param>
        public static IntPtr RegisterUsbDeviceNotification(IntPtr windowHandle)
        {
            Win32API.DEV_BROADCAST_DEVICEINTERFACE devBroadcastDeviceInterface = Win32API.DEV_BROADCAST_DEVICEINTERFACE.Default;

            //setup the structure (according to MS documentation)
            devBroadcastDeviceInterface.dbcc_classguid = Win32API.GUID_DEVINTERFACE_USB_DEVICE;

            //allocate the memory (may be freed after RegisterDeviceNotification returns)
            IntPtr devBroadcastDeviceInterfaceBuffer = System.Runtime.InteropServices.Marshal.AllocHGlobal(devBroadcastDeviceInterface.dbcc_size);
            try
            {
                // The last argument lets StructureToPtr release any old contents of the buffer
                // first.
                System.Runtime.InteropServices.Marshal.StructureToPtr(devBroadcastDeviceInterface, devBroadcastDeviceInterfaceBuffer, true);

                // Returns the notification handle, which must later go to
                // UnregisterUsbDeviceNotification; on failure the Windows call returns a zero
                // handle.
                return Win32API.RegisterDeviceNotification(windowHandle, devBroadcastDeviceInterfaceBuffer, Win32API.DEVICE_NOTIFY_WINDOW_HANDLE);
            }
            finally
            {
                // The buffer is needed only during the call, so it is freed whether registration
                // succeeds or throws.
                System.Runtime.InteropServices.Marshal.FreeHGlobal(devBroadcastDeviceInterfaceBuffer);
            }
        }

        /// <summary>
        /// Unregisters a window from USB device notifications.
        /// </summary>
        /// <param name="notificationHandle">The handle returned from registering the device notification.</param>
        public static void UnregisterUsbDeviceNotification(IntPtr notificationHandle)
        {
            Win32API.UnregisterDeviceNotification(notificationHandle);
        }

        /// <summary>
        /// Loads a string from a Windows module.
        /// </summary>
        /// <param name="libraryName">The name of the library holding the message.</param>
        /// <param name="ident">The identifier for the string to be loaded.</param>
        /// <param name="defaultText">The default text to be returned in case the string could not be loaded.</param>
        /// <returns>The message or the specified default text in case the string could not be loaded.</returns>
        public static string LoadWindowsString(string libraryName, uint ident, string defaultText = null)
        {
            // GetModuleHandle only finds a module that is already loaded in this process; it does
            // not load the library.
            IntPtr libraryHandle = Win32API.GetModuleHandle(libraryName);
            if (libraryHandle != IntPtr.Zero)
            {
                //Initialize the string builder to read the message into
                StringBuilder sbText = new StringBuilder(1024);

                //Get the proper message
                int length = Win32API.LoadString(libraryHandle, ident, sbText, 1024);
                // LoadString returns 0 when the resource is missing, so the default text is
                // returned. Strings longer than 1023 characters come back cut short.
                if (length > 0)
                {
                    //Message found
                    return sbText.ToString();
                }
            }

            //Return default value
            return defaultText;
        }
	}
}

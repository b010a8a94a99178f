/*
 * Collects the Win32 constants, marshalable structures and P/Invoke signatures the controls use to
 * work with native windows, tree views, buttons, theming and device notifications. The structures
 * use sequential layout, so the marshaler copies fields in declaration order to match the native
 * definitions. Several of them carry a Default that fills in the size field the API checks. The
 * SendMessage overloads differ only in how wParam and lParam are marshaled, which lets callers
 * pass a struct by reference as lParam. Device contexts, theme handles and notification handles
 * obtained here must be released with their matching call.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace System
{
    /// <summary>
    /// The Windows API declarations (user32, gdi32, uxtheme, comctl32, kernel32, shell32) that the
    /// controls and the GUI frameworks call.
    /// </summary>
    public static class Win32API
    {
        #region constants
        /// <summary>
        /// Window message identifiers, compared against Message.Msg in WndProc overrides; WM_USER
        /// is the first value free for control-specific messages.
        /// </summary>
        public const int WM_USER = 0x0400;
        public const int WM_ENABLE = 0x000A;
        public const int WM_SETTEXT = 0x000C;
        public const int WM_WINDOWPOSCHANGED = 0x0047;
        public const int WM_NOTIFY = 0x004E;
        public const int WM_CONTEXTMENU = 0x007B;
        public const int WM_GETDLGCODE = 0x0087;
        public const int WM_SYSCOMMAND = 0x0112;
        public const int WM_RBUTTONUP = 0x0205;
        /// <summary>
        /// SC_CONTEXTHELP arrives as the wParam of WM_SYSCOMMAND. Windows uses the low four bits of
        /// that wParam internally, so compare (wParam &amp; 0xFFF0) with it.
        /// </summary>
        public const int SC_CONTEXTHELP = 0xF180;

        /// <summary>
        /// Edit control messages. EM_LINESCROLL takes the characters to scroll horizontally in
        /// wParam and the lines to scroll vertically in lParam; the other two return a line index
        /// and a line count.
        /// </summary>
        public const int EM_GETFIRSTVISIBLELINE = 0x00CE;
        public const int EM_GETLINECOUNT = 0x00BA;
        public const int EM_LINESCROLL = 0x00B6;

        /// <summary>
        /// GWL_STYLE is an index for GetWindowLong, and SWP_NOZORDER keeps the Z order when a
        /// window is repositioned. The last two are values for WINDOWPLACEMENT.ShowCmd and
        /// WINDOWPLACEMENT.Flags.
        /// </summary>
        public const int GWL_STYLE = -16;
        public const int SWP_NOZORDER = 0x0004;
        public const int SW_SHOWMAXIMIZED = 3;
        public const int WPF_RESTORETOMAXIMIZED = 0x0002;

        /// <summary>
        /// Class (CS_), window (WS_, WS_EX_) and edit (ES_) style bits. They are combined with
        /// bitwise OR into the class, window and extended styles of a window's creation parameters.
        /// </summary>
        public const int CS_VREDRAW = 0x0001;
        public const int CS_HREDRAW = 0x0002;
        public const int CS_DBLCLKS = 0x0008;
        public const int CS_GLOBALCLASS = 0x4000;
        public const int WS_CHILD = 0x40000000;
        public const int WS_VISIBLE = 0x10000000;
        public const int WS_TABSTOP = 0x00010000;
        public const int ES_AUTOHSCROLL = 0x0080;
        public const int WS_EX_CLIENTEDGE = 0x00000200;
        public const int WS_EX_NOPARENTNOTIFY = 0x00000004;
        public const int WS_EX_RTLREADING = 0x00002000;
        public const int WS_EX_RIGHT = 0x00001000;
        public const int WS_EX_LEFTSCROLLBAR = 0x00004000;

        /// <summary>
        /// Flag for INITCOMMONCONTROLSEX.dwICC.
        /// </summary>
        public const uint ICC_INTERNET_CLASSES = 0x00000800;

        /// <summary>
        /// Tree view messages are numbered from TV_FIRST. The TVIF_ flags fill TVITEM.mask to say
        /// which fields are valid. TVHT_ONITEMSTATEICON is tested in TVHITTESTINFO.flags to tell
        /// that a point lies on an item's state image.
        /// </summary>
        public const int TV_FIRST = 0x1100;
        public const int TVM_HITTEST = TV_FIRST + 17;
        public const int TVM_SETIMAGELIST = TV_FIRST + 9;
        public const int TVM_GETITEM = TV_FIRST + 62;
        public const int TVM_SETITEM = TV_FIRST + 63;
        public const uint TVIF_STATE = 0x0008;
        public const uint TVIF_HANDLE = 0x0010;
        public const uint TVIS_STATEIMAGEMASK = 0xF000;
        public const int TVHT_ONITEMSTATEICON = 0x0040;

        /// <summary>
        /// Flag telling RegisterDeviceNotification that its recipient is a window handle. The GUID
        /// goes into dbcc_classguid to limit notifications to USB device interfaces.
        /// </summary>
        public const int DEVICE_NOTIFY_WINDOW_HANDLE = 0x00000000;
        public static readonly Guid GUID_DEVINTERFACE_USB_DEVICE = new Guid("A5DCBF10-6530-11D2-901F-00C04FB951ED");

        /// <summary>Window messages used in switch statements.</summary>
        public static class WM
        {
            /// <summary>
            /// Repeats WM_WINDOWPOSCHANGED under a grouped name; both hold the same value, as do
            /// the SWP and Win32Const copies.
            /// </summary>
            public const int WINDOWPOSCHANGED = 0x0047;
        }

        /// <summary>SetWindowPos flags.</summary>
        public static class SWP
        {
            public const int NOZORDER = 0x0004;
        }

        /// <summary>GetWindow relations.</summary>
        public static class GW
        {
            public const int HWNDPREV = 3;
        }

        /// <summary>Tree view image list kinds.</summary>
        public static class TVSIL
        {
            public const int NORMAL = 0;
            public const int STATE = 2;
        }
        #endregion

        #region structures
        /// <summary>
        /// Native rectangle in Left, Top, Right, Bottom order. Right and Bottom are edges, not
        /// sizes, so the width is Right - Left.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct RECT
        {
            public int Left;
            public int Top;
            public int Right;
            public int Bottom;

            public RECT(int left, int top, int right, int bottom)
            {
                Left = left;
                Top = top;
                Right = right;
                Bottom = bottom;
            }

            /// <summary>Grows the rectangle by the given amounts on each side (shrinks it for negative ones).</summary>
            public void Inflate(int x, int y)
            {
                // Example: RECT(10, 10, 50, 30).Inflate(2, 1) gives (8, 9, 52, 31), growing the
                // width by 4 and the height by 2.
                Left -= x;
                Top -= y;
                Right += x;
                Bottom += y;
            }

            /// <summary>Moves the rectangle by the given amounts.</summary>
            public void Offset(int x, int y)
            {
                Left += x;
                Top += y;
                Right += x;
                Bottom += y;
            }

            public System.Drawing.Rectangle ToRectangle()
            {
                // FromLTRB takes edges, so RECT(10, 10, 50, 30) becomes a Rectangle at (10, 10)
                // with a size of 40 by 20.
                return System.Drawing.Rectangle.FromLTRB(Left, Top, Right, Bottom);
            }
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct POINT
        {
            public int x;
            public int y;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct WINDOWPOS
        {
            /// <summary>
            /// Read from the lParam of WM_WINDOWPOSCHANGED. cx and cy are the width and height, and
            /// flags carries SWP_ bits such as SWP_NOZORDER.
            /// </summary>
            public IntPtr hwnd;
            public IntPtr hwndInsertAfter;
            public int x;
            public int y;
            public int cx;
            public int cy;
            public int flags;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct NCCALCSIZE_PARAMS
        {
            /// <summary>
            /// rgrc0 holds the proposed window rectangle on entry and the client rectangle the
            /// handler returns; lppos points at a WINDOWPOS.
            /// </summary>
            public RECT rgrc0;
            public RECT rgrc1;
            public RECT rgrc2;
            public IntPtr lppos;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct FLASHWINFO
        {
            /// <summary>
            /// cbSize must be set to Marshal.SizeOf(typeof(FLASHWINFO)) before the struct is passed
            /// to FlashWindowEx.
            /// </summary>
            public int cbSize;
            public IntPtr hwnd;
            public int dwFlags;
            public int uCount;
            public int dwTimeout;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct BUTTON_IMAGELIST
        {
            /// <summary>
            /// Sent with BCM_SETIMAGELIST from Win32Const. uAlign takes one of its
            /// BUTTON_IMAGELIST_ALIGN_ values, and margin surrounds the image.
            /// </summary>
            public IntPtr himl;
            public RECT margin;
            public int uAlign;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        public struct TVITEM
        {
            /// <summary>
            /// mask selects the valid fields. With TVIF_STATE | TVIF_HANDLE, hItem names the item
            /// and stateMask picks the state bits to read or write, such as TVIS_STATEIMAGEMASK for
            /// the state image.
            /// </summary>
            public uint mask;
            public IntPtr hItem;
            public uint state;
            public uint stateMask;
            public IntPtr pszText;
            public int cchTextMax;
            public int iImage;
            public int iSelectedImage;
            public int cChildren;
            public IntPtr lParam;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct TVHITTESTINFO
        {
            /// <summary>
            /// pt is in the tree view's client coordinates; TVM_HITTEST fills in flags and hItem.
            /// </summary>
            public POINT pt;
            public int flags;
            public IntPtr hItem;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct NMHDR
        {
            /// <summary>
            /// Header at the start of every WM_NOTIFY lParam. code says which notification it is,
            /// and the rest of the payload depends on that code.
            /// </summary>
            public IntPtr hwndFrom;
            public IntPtr idFrom;
            public int code;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct DLLVERSIONINFO
        {
            /// <summary>
            /// cbSize must hold the structure size before the structure is passed to a version
            /// query.
            /// </summary>
            public int cbSize;
            public int dwMajorVersion;
            public int dwMinorVersion;
            public int dwBuildNumber;
            public int dwPlatformID;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct INITCOMMONCONTROLSEX
        {
            /// <summary>
            /// dwSize must be Marshal.SizeOf(typeof(INITCOMMONCONTROLSEX)); dwICC holds ICC_ flags
            /// such as ICC_INTERNET_CLASSES.
            /// </summary>
            public int dwSize;
            public uint dwICC;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct WINDOWPLACEMENT
        {
            public int Length;
            public int Flags;
            public int ShowCmd;
            public POINT MinPosition;
            public POINT MaxPosition;
            /// <summary>
            /// The restored bounds of the window, kept even while it is maximized or minimized.
            /// </summary>
            public RECT NormalPosition;

            /// <summary>A placement with its length set, as the API requires.</summary>
            public static WINDOWPLACEMENT Default
            {
                get
                {
                    WINDOWPLACEMENT result = new WINDOWPLACEMENT();
                    result.Length = Marshal.SizeOf(typeof(WINDOWPLACEMENT));
                    return result;
                }
            }
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct DEV_BROADCAST_DEVICEINTERFACE
        {
            public int dbcc_size;
            public int dbcc_devicetype;
            public int dbcc_reserved;
            public Guid dbcc_classguid;
            /// <summary>
            /// The name is marshaled inline as a fixed 255-character Unicode buffer, so
            /// Marshal.SizeOf counts that buffer in dbcc_size.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 255)]
            public string dbcc_name;

            /// <summary>A device interface filter (DBT_DEVTYP_DEVICEINTERFACE) with its size set.</summary>
            public static DEV_BROADCAST_DEVICEINTERFACE Default
            {
                get
                {
                    DEV_BROADCAST_DEVICEINTERFACE result = new DEV_BROADCAST_DEVICEINTERFACE();
                    result.dbcc_devicetype = 5;
                    result.dbcc_name = string.Empty;
                    result.dbcc_size = Marshal.SizeOf(typeof(DEV_BROADCAST_DEVICEINTERFACE));
                    return result;
                }
            }
        }
        #endregion

        #region helpers
        /// <summary>Shifts a state image index into the state image bits of a tree view item state (INDEXTOSTATEIMAGEMASK).</summary>
        public static uint TV_IndexToStateImageMask(uint index)
        {
            // Example: index 2 gives 0x2000. Only the four bits of TVIS_STATEIMAGEMASK are meant
            // for the index, so indices 0 to 15 fit.
            return index << 12;
        }

        /// <summary>Gets the state image index back from a tree view item state.</summary>
        public static uint TV_IndexToStateImageMask_Reverse(uint state)
        {
            // Every other state bit is masked off first: state 0x2042 gives 0x2000, shifted down
            // to 2.
            return (state & TVIS_STATEIMAGEMASK) >> 12;
        }
        #endregion

        #region user32
        [DllImport("user32.dll")]
        public static extern IntPtr GetParent(IntPtr hWnd);

        [DllImport("user32.dll")]
        public static extern IntPtr GetWindow(IntPtr hWnd, int uCmd);

        [DllImport("user32.dll")]
        public static extern IntPtr GetFocus();

        [DllImport("user32.dll")]
        public static extern IntPtr SetFocus(IntPtr hWnd);

        [DllImport("user32.dll")]
        public static extern IntPtr GetActiveWindow();

        [DllImport("user32.dll")]
        public static extern IntPtr SetActiveWindow(IntPtr hWnd);

        [DllImport("user32.dll")]
        public static extern bool FlashWindowEx(ref FLASHWINFO pwfi);

        /// <summary>
        /// A device context from GetDC or GetWindowDC must be handed back with ReleaseDC for the
        /// same window.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern IntPtr GetDC(IntPtr hWnd);

        [DllImport("user32.dll")]
        public static extern IntPtr GetWindowDC(IntPtr hWnd);

        [DllImport("user32.dll")]
        public static extern int ReleaseDC(IntPtr hWnd, IntPtr hDC);

        /// <summary>
        /// Returns a COLORREF with red in the low byte, followed by green and blue.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern uint GetSysColor(int nIndex);

        [DllImport("user32.dll")]
        public static extern bool GetWindowRect(IntPtr hWnd, out RECT lpRect);

        /// <summary>
        /// With GWL_STYLE this returns the window style bits, which can be tested against the WS_
        /// constants.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern IntPtr GetWindowLong(IntPtr hWnd, int nIndex);

        [DllImport("user32.dll")]
        public static extern bool GetWindowPlacement(IntPtr hWnd, out WINDOWPLACEMENT lpwndpl);

        [DllImport("user32.dll")]
        public static extern bool SetWindowPlacement(IntPtr hWnd, ref WINDOWPLACEMENT lpwndpl);

        /// <summary>
        /// Packs the horizontal base unit into the low word and the vertical one into the high
        /// word.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern int GetDialogBaseUnits();

        [DllImport("user32.dll")]
        public static extern void NotifyWinEvent(int winEvent, IntPtr hwnd, int idObject, int idChild);

        /// <summary>
        /// nBufferMax counts characters, so the StringBuilder needs at least that capacity.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern int LoadString(IntPtr hInstance, uint uID, StringBuilder lpBuffer, int nBufferMax);

        /// <summary>
        /// SetLastError lets a caller read the failure code through Marshal.GetLastWin32Error. The
        /// filter is a raw pointer, so a DEV_BROADCAST_DEVICEINTERFACE must be copied into
        /// unmanaged memory first. The returned handle goes to UnregisterDeviceNotification.
        /// </summary>
        [DllImport("user32.dll", SetLastError = true)]
        public static extern IntPtr RegisterDeviceNotification(IntPtr hRecipient, IntPtr notificationFilter, int flags);

        [DllImport("user32.dll")]
        public static extern bool UnregisterDeviceNotification(IntPtr handle);

        /// <summary>
        /// The overloads differ only in how wParam, lParam and the result are marshaled. The ref
        /// struct forms pass the struct's address as lParam and copy back what the control writes,
        /// as TVM_GETITEM and TVM_HITTEST need.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, ref int lParam);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern int SendMessage(IntPtr hWnd, int msg, int wParam, int lParam);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern int SendMessage(IntPtr hWnd, int msg, int wParam, IntPtr lParam);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern int SendMessage(IntPtr hWnd, int msg, int wParam, ref BUTTON_IMAGELIST lParam);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern int SendMessage(IntPtr hWnd, int msg, int wParam, ref TVITEM lParam);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern int SendMessage(IntPtr hWnd, int msg, int wParam, ref TVHITTESTINFO lParam);
        #endregion

        #region kernel32, comctl32, shell32
        [DllImport("kernel32.dll")]
        public static extern int GetLastError();

        [DllImport("kernel32.dll", CharSet = CharSet.Auto)]
        public static extern IntPtr GetModuleHandle(string lpModuleName);

        [DllImport("comctl32.dll")]
        public static extern bool InitCommonControlsEx(ref INITCOMMONCONTROLSEX icc);

        /// <summary>
        /// Returns a value greater than 32 on success; lower values are error codes.
        /// </summary>
        [DllImport("shell32.dll", CharSet = CharSet.Auto)]
        public static extern IntPtr ShellExecute(IntPtr hwnd, string lpOperation, string lpFile, string lpParameters, string lpDirectory, int nShowCmd);
        #endregion

        /// <summary>gdi32 device context and clipping calls.</summary>
        public static class GDI
        {
            [DllImport("gdi32.dll")]
            public static extern IntPtr CreateCompatibleDC(IntPtr hdc);

            [DllImport("gdi32.dll")]
            public static extern bool DeleteDC(IntPtr hdc);

            /// <summary>
            /// Removes the rectangle from the DC's clipping region so later drawing skips it; right
            /// and bottom are exclusive.
            /// </summary>
            [DllImport("gdi32.dll")]
            public static extern int ExcludeClipRect(IntPtr hdc, int left, int top, int right, int bottom);
        }

        /// <summary>Visual styles (uxtheme) calls.</summary>
        public static class UxTheme
        {
            [DllImport("uxtheme.dll", CharSet = CharSet.Unicode)]
            public static extern IntPtr OpenThemeData(IntPtr hWnd, string classList);

            [DllImport("uxtheme.dll")]
            public static extern int CloseThemeData(IntPtr hTheme);

            /// <summary>
            /// The uxtheme calls here return an HRESULT, which is zero on success.
            /// </summary>
            [DllImport("uxtheme.dll")]
            public static extern int GetThemeBackgroundContentRect(IntPtr hTheme, IntPtr hdc, int iPartId, int iStateId, ref RECT pBoundingRect, out RECT pContentRect);

            [DllImport("uxtheme.dll")]
            public static extern int IsThemeBackgroundPartiallyTransparent(IntPtr hTheme, int iPartId, int iStateId);

            [DllImport("uxtheme.dll")]
            public static extern int DrawThemeParentBackground(IntPtr hWnd, IntPtr hdc, ref RECT prc);

            [DllImport("uxtheme.dll")]
            public static extern int DrawThemeBackground(IntPtr hTheme, IntPtr hdc, int iPartId, int iStateId, ref RECT pRect, IntPtr pClipRect);
        }
    }
}

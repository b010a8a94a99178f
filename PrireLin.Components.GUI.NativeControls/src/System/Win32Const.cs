/*
 * Holds the button image list constants used to send BUTTON_IMAGELIST with BCM_SETIMAGELIST, plus
 * two window-position values repeated from Win32API.
 */
namespace System
{
    /// <summary>Button control constants.</summary>
    public static class Win32Const
    {
        public const int WM_WINDOWPOSCHANGED = 0x0047;
        public const int SWP_NOZORDER = 0x0004;
        public const int BCM_SETIMAGELIST = 0x1602;
        public const int BUTTON_IMAGELIST_ALIGN_LEFT = 0;
        public const int BUTTON_IMAGELIST_ALIGN_RIGHT = 1;
        public const int BUTTON_IMAGELIST_ALIGN_TOP = 2;
        public const int BUTTON_IMAGELIST_ALIGN_BOTTOM = 3;
        public const int BUTTON_IMAGELIST_ALIGN_CENTER = 4;
    }
}

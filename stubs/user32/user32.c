/*
 * Stand-in for the Windows library user32: the window functions that the controls of
 * PrireLin.Components.GUI.NativeControls (System.Win32API) call while they run. Mono looks for
 * DllImport("user32.dll") as libuser32.so beside the calling assembly.
 *
 * Under Mono the window handles belong to Mono's own windowing layer, which keeps the window
 * tree, focus and placement in managed code; there is no native window system to ask. So these
 * functions answer as Windows does for a window it does not know: no parent, no neighbour, no
 * focus and no active window, GetWindowRect fails with an empty rectangle, and accessibility
 * events go nowhere. The controls then skip the native part of their work (e.g. the z-order
 * resync after WM_WINDOWPOSCHANGED) and go on with their managed part. SendMessage reaches no
 * window either: it answers 0, as Windows does for a message a window does not handle (e.g. the
 * tree view messages of TreeViewCB, whose check box states then stay unset).
 *
 * GetDC hands out a memory DC of the gdi32 stand-in (libgdi32.so), which the controls use to
 * measure text; ReleaseDC frees it.
 */
#include <stddef.h>
#include <string.h>
#include <stdint.h>

typedef void *HWND;
typedef int BOOL;
typedef void *HDC;

typedef struct { int left, top, right, bottom; } RECT;

HWND GetParent(HWND hWnd) { (void)hWnd; return NULL; }

HWND GetWindow(HWND hWnd, unsigned int uCmd) { (void)hWnd; (void)uCmd; return NULL; }

HWND GetFocus(void) { return NULL; }

HWND SetFocus(HWND hWnd) { (void)hWnd; return NULL; }

HWND GetActiveWindow(void) { return NULL; }

HWND SetActiveWindow(HWND hWnd) { (void)hWnd; return NULL; }

BOOL GetWindowRect(HWND hWnd, RECT *lpRect)
{
    (void)hWnd;
    if (lpRect != NULL)
        memset(lpRect, 0, sizeof(RECT));
    return 0;
}

void NotifyWinEvent(unsigned int event, HWND hwnd, int idObject, int idChild)
{
    (void)event; (void)hwnd; (void)idObject; (void)idChild;
}

/* From the gdi32 stand-in. */
extern HDC CreateCompatibleDC(HDC hdc);
extern BOOL DeleteDC(HDC hdc);

HDC GetDC(HWND hWnd) { (void)hWnd; return CreateCompatibleDC(NULL); }

int ReleaseDC(HWND hWnd, HDC hDC) { (void)hWnd; return DeleteDC(hDC); }

intptr_t SendMessage(HWND hWnd, unsigned int msg, intptr_t wParam, intptr_t lParam)
{
    (void)hWnd; (void)msg; (void)wParam; (void)lParam;
    return 0;
}

/*
 * GetSysColor answers the colours of the Windows standard scheme (COLORREF 0x00BBGGRR); an
 * index Windows does not know gives 0, as there.
 */
static const unsigned int sys_colors[] = {
    0xC8C8C8, /* 0  COLOR_SCROLLBAR */
    0x000000, /* 1  COLOR_BACKGROUND */
    0xD1B499, /* 2  COLOR_ACTIVECAPTION */
    0xDBCDBF, /* 3  COLOR_INACTIVECAPTION */
    0xF0F0F0, /* 4  COLOR_MENU */
    0xFFFFFF, /* 5  COLOR_WINDOW */
    0x646464, /* 6  COLOR_WINDOWFRAME */
    0x000000, /* 7  COLOR_MENUTEXT */
    0x000000, /* 8  COLOR_WINDOWTEXT */
    0x000000, /* 9  COLOR_CAPTIONTEXT */
    0xB4B4B4, /* 10 COLOR_ACTIVEBORDER */
    0xFCF7F4, /* 11 COLOR_INACTIVEBORDER */
    0xABABAB, /* 12 COLOR_APPWORKSPACE */
    0xFF9933, /* 13 COLOR_HIGHLIGHT */
    0xFFFFFF, /* 14 COLOR_HIGHLIGHTTEXT */
    0xF0F0F0, /* 15 COLOR_BTNFACE */
    0xA0A0A0, /* 16 COLOR_BTNSHADOW */
    0x6D6D6D, /* 17 COLOR_GRAYTEXT */
    0x000000, /* 18 COLOR_BTNTEXT */
    0x544E43, /* 19 COLOR_INACTIVECAPTIONTEXT */
    0xFFFFFF, /* 20 COLOR_BTNHIGHLIGHT */
    0x696969, /* 21 COLOR_3DDKSHADOW */
    0xE3E3E3, /* 22 COLOR_3DLIGHT */
    0x000000, /* 23 COLOR_INFOTEXT */
    0xE1FFFF, /* 24 COLOR_INFOBK */
    0x000000, /* 25 (not used) */
    0xCC6600, /* 26 COLOR_HOTLIGHT */
    0xEAD1B9, /* 27 COLOR_GRADIENTACTIVECAPTION */
    0xF2E4D7, /* 28 COLOR_GRADIENTINACTIVECAPTION */
    0xFF9933, /* 29 COLOR_MENUHILIGHT */
    0xF0F0F0, /* 30 COLOR_MENUBAR */
};

unsigned int GetSysColor(int nIndex)
{
    if (nIndex < 0 || nIndex >= (int)(sizeof sys_colors / sizeof sys_colors[0]))
        return 0;
    return sys_colors[nIndex];
}

/* The dialog base units of the system font (8 x 16 pixels): width in the low word, height in the high word. */
long GetDialogBaseUnits(void) { return (16L << 16) | 8L; }

/* A window it doesn't know: no window data, no placement, nothing to flash. */
intptr_t GetWindowLong(HWND hWnd, int nIndex) { (void)hWnd; (void)nIndex; return 0; }

BOOL GetWindowPlacement(HWND hWnd, void *lpwndpl) { (void)hWnd; (void)lpwndpl; return 0; }

BOOL FlashWindowEx(void *pfwi) { (void)pfwi; return 0; }

/* The DC of the whole window: like GetDC, a memory DC that ReleaseDC frees. */
HDC GetWindowDC(HWND hWnd) { (void)hWnd; return CreateCompatibleDC(NULL); }

/* FindWindow (IxmeLix5's PWDebug looks for the window of an external debug tracer): there is no
 * native window system here, so no window of any class or title is found. */
int FindWindow(int lpClassName, const char *lpWindowName) { (void)lpClassName; (void)lpWindowName; return 0; }

/* The frame's single-instance hand-over (026 modInstance): brings a window of another instance to
 * the front. No native window is known here: no thread or process owns it (0), it is not
 * minimized, showing it reports "was hidden" (0), nothing becomes or is the foreground window, and
 * joining thread input fails (0), as Windows answers for a window handle it does not know. */
unsigned int GetWindowThreadProcessId(HWND hWnd, unsigned int *lpdwProcessId)
{
    (void)hWnd;
    if (lpdwProcessId) *lpdwProcessId = 0;
    return 0;
}

BOOL IsIconic(HWND hWnd) { (void)hWnd; return 0; }

BOOL ShowWindow(HWND hWnd, int nCmdShow) { (void)hWnd; (void)nCmdShow; return 0; }

BOOL SetForegroundWindow(HWND hWnd) { (void)hWnd; return 0; }

HWND GetForegroundWindow(void) { return NULL; }

BOOL AttachThreadInput(unsigned int idAttach, unsigned int idAttachTo, BOOL fAttach)
{
    (void)idAttach; (void)idAttachTo; (void)fAttach;
    return 0;
}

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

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
 * resync after WM_WINDOWPOSCHANGED) and go on with their managed part.
 */
#include <stddef.h>
#include <string.h>

typedef void *HWND;
typedef int BOOL;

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

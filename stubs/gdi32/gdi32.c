/*
 * Stand-in for the Windows library gdi32: the device context functions that the controls of
 * PrireLin.Components.GUI.NativeControls (System.Win32API.GDI) call while they run. Mono maps
 * DllImport("gdi32.dll") to libgdiplus; the assembly's .dll.config maps it to this libgdi32.so.
 *
 * Under Mono a device context handle is what Graphics.FromHdc takes: a GDI+ graphics of
 * libgdiplus. A memory DC is therefore the graphics of a 1x1 32bpp bitmap (Graphics.FromHdc
 * opens a new graphics on that bitmap); the controls use it to measure text. DeleteDC frees the
 * graphics and its bitmap.
 */
#include <stddef.h>
#include <stdlib.h>
#include <pthread.h>

typedef void *HDC;
typedef int BOOL;
typedef int GpStatus;

#define PixelFormat32bppARGB 0x26200A

extern GpStatus GdipCreateBitmapFromScan0(int width, int height, int stride, int format, unsigned char *scan0, void **bitmap);
extern GpStatus GdipGetImageGraphicsContext(void *image, void **graphics);
extern GpStatus GdipDeleteGraphics(void *graphics);
extern GpStatus GdipDisposeImage(void *image);

/* The memory DCs handed out, each with the bitmap it draws on. */
struct memory_dc { void *graphics; void *bitmap; struct memory_dc *next; };
static struct memory_dc *memory_dcs = NULL;
static pthread_mutex_t memory_dcs_lock = PTHREAD_MUTEX_INITIALIZER;

HDC CreateCompatibleDC(HDC hdc)
{
    struct memory_dc *dc;
    void *bitmap = NULL, *graphics = NULL;
    (void)hdc;
    if (GdipCreateBitmapFromScan0(1, 1, 0, PixelFormat32bppARGB, NULL, &bitmap) != 0)
        return NULL;
    if (GdipGetImageGraphicsContext(bitmap, &graphics) != 0 || (dc = malloc(sizeof *dc)) == NULL) {
        if (graphics != NULL)
            GdipDeleteGraphics(graphics);
        GdipDisposeImage(bitmap);
        return NULL;
    }
    dc->graphics = graphics;
    dc->bitmap = bitmap;
    pthread_mutex_lock(&memory_dcs_lock);
    dc->next = memory_dcs;
    memory_dcs = dc;
    pthread_mutex_unlock(&memory_dcs_lock);
    return graphics;
}

BOOL DeleteDC(HDC hdc)
{
    struct memory_dc **link, *dc = NULL;
    pthread_mutex_lock(&memory_dcs_lock);
    for (link = &memory_dcs; *link != NULL; link = &(*link)->next) {
        if ((*link)->graphics == hdc) {
            dc = *link;
            *link = dc->next;
            break;
        }
    }
    pthread_mutex_unlock(&memory_dcs_lock);
    if (dc == NULL)
        return 0;
    GdipDeleteGraphics(dc->graphics);
    GdipDisposeImage(dc->bitmap);
    free(dc);
    return 1;
}

/*
 * ExcludeClipRect takes the rectangle out of the DC's clip region. Under Mono every HDC (a memory
 * DC of this file, or Graphics.GetHdc) is a libgdiplus graphics, so the rectangle is excluded from
 * that graphics' clip. Answers as Windows: NULLREGION (1) when nothing is left, COMPLEXREGION (3)
 * otherwise, ERROR (0) for no DC.
 */
#define CombineModeExclude 4
extern GpStatus GdipSetClipRectI(void *graphics, int x, int y, int width, int height, int combineMode);
extern GpStatus GdipIsClipEmpty(void *graphics, BOOL *result);

int ExcludeClipRect(HDC hdc, int left, int top, int right, int bottom)
{
    BOOL empty = 0;
    if (hdc == NULL)
        return 0;
    if (right > left && bottom > top &&
        GdipSetClipRectI(hdc, left, top, right - left, bottom - top, CombineModeExclude) != 0)
        return 0;
    if (GdipIsClipEmpty(hdc, &empty) != 0)
        return 0;
    return empty ? 1 : 3;
}

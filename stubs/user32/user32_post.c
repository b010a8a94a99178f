/*
 * Stand-in for the user32 calls RegisterWindowMessage and PostMessage, with which the FDT 1.2
 * host's HiddenDispatherWindow (054, GuiThreadAccess) hands work to the GUI thread while the frame
 * runs a message loop.
 *
 * RegisterWindowMessage gives each distinct name its own message id from 0xC000 up, as Windows
 * does (the same name gives the same id). The window handles are Mono's, so PostMessage hands the
 * message to Mono's windowing layer: it calls System.Windows.Forms.XplatUI.PostMessage through
 * Mono's embedding API (looked up in the running process, so nothing links against Mono), which
 * queues it for the thread that owns the window; the window's WndProc receives it there. Returns
 * 0 when System.Windows.Forms is not loaded (no window can exist then).
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <pthread.h>
#include <stdint.h>
#include <stdlib.h>
#include <string.h>

static pthread_mutex_t names_lock = PTHREAD_MUTEX_INITIALIZER;
static char **names;
static unsigned int name_count;

unsigned int RegisterWindowMessage(const char *name)
{
    if (!name || !*name)
        return 0;
    pthread_mutex_lock(&names_lock);
    unsigned int i;
    for (i = 0; i < name_count; i++)
        if (strcmp(names[i], name) == 0)
            break;
    if (i == name_count && i < 0x3FFF) {
        char **grown = realloc(names, (name_count + 1) * sizeof *names);
        if (grown) {
            names = grown;
            names[name_count++] = strdup(name);
        }
    }
    unsigned int id = i < name_count ? 0xC000 + i : 0;
    pthread_mutex_unlock(&names_lock);
    return id;
}

typedef void *(*image_loaded_fn)(const char *name);
typedef void *(*class_from_name_fn)(void *image, const char *ns, const char *name);
typedef void *(*method_from_name_fn)(void *klass, const char *name, int argc);
typedef void *(*runtime_invoke_fn)(void *method, void *obj, void **params, void **exc);
typedef void *(*object_unbox_fn)(void *obj);

int PostMessage(void *hwnd, int msg, intptr_t wparam, intptr_t lparam)
{
    static void *post_message;
    static runtime_invoke_fn invoke;
    static object_unbox_fn unbox;
    if (!post_message) {
        image_loaded_fn image_loaded = (image_loaded_fn)dlsym(RTLD_DEFAULT, "mono_image_loaded");
        class_from_name_fn class_from_name = (class_from_name_fn)dlsym(RTLD_DEFAULT, "mono_class_from_name");
        method_from_name_fn method_from_name = (method_from_name_fn)dlsym(RTLD_DEFAULT, "mono_class_get_method_from_name");
        invoke = (runtime_invoke_fn)dlsym(RTLD_DEFAULT, "mono_runtime_invoke");
        unbox = (object_unbox_fn)dlsym(RTLD_DEFAULT, "mono_object_unbox");
        if (!image_loaded || !class_from_name || !method_from_name || !invoke || !unbox)
            return 0;
        void *forms = image_loaded("System.Windows.Forms");
        void *xplatui = forms ? class_from_name(forms, "System.Windows.Forms", "XplatUI") : 0;
        post_message = xplatui ? method_from_name(xplatui, "PostMessage", 4) : 0;
        if (!post_message)
            return 0;
    }
    /* XplatUI.PostMessage(IntPtr hwnd, Msg message, IntPtr wParam, IntPtr lParam) */
    int32_t message = msg;
    void *args[4] = { &hwnd, &message, &wparam, &lparam };
    void *exc = 0;
    void *result = invoke(post_message, 0, args, &exc);
    if (exc || !result)
        return 0;
    return *(unsigned char *)unbox(result) != 0;
}

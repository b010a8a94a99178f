/*
 * Stand-in for the Windows kernel32 call WaitForSingleObject, which PrireLin's Win32Api declares
 * through DllImport("kernel32") and the FDT 1.2 host (ExecutionResult.SleepUntilWakeup), PrireLin's
 * DoEventsSafeMutex and SequenceSynchronization call with
 * waitHandle.SafeWaitHandle.DangerousGetHandle() of a .NET event.
 *
 * Under Mono such a handle is a Mono runtime handle, not a kernel object, so this function hands
 * the wait back to the runtime that owns it: it wraps the handle in a SafeWaitHandle that does not
 * own it and calls mscorlib's WaitHandle.WaitOneNative (what WaitHandle.WaitOne calls) through
 * Mono's embedding API, looked up in the running process, so the library does not link against
 * Mono. As on Windows: a negative timeout waits forever; the return is WAIT_OBJECT_0 (0),
 * WAIT_TIMEOUT (0x102) or WAIT_FAILED (0xFFFFFFFF).
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <stdint.h>

typedef void *(*get_fn)(void);
typedef void *(*class_from_name_fn)(void *image, const char *ns, const char *name);
typedef void *(*method_from_name_fn)(void *klass, const char *name, int argc);
typedef void *(*runtime_invoke_fn)(void *method, void *obj, void **params, void **exc);
typedef void *(*object_new_fn)(void *domain, void *klass);
typedef void *(*object_unbox_fn)(void *obj);

#define WAIT_FAILED 0xFFFFFFFFu

unsigned int WaitForSingleObject(void *handle, int milliseconds)
{
    static get_fn domain_get;
    static runtime_invoke_fn invoke;
    static object_new_fn object_new;
    static object_unbox_fn unbox;
    static void *safe_wait_handle_class, *safe_wait_handle_ctor, *wait_one_native;
    if (!wait_one_native) {
        get_fn get_corlib = (get_fn)dlsym(RTLD_DEFAULT, "mono_get_corlib");
        class_from_name_fn class_from_name = (class_from_name_fn)dlsym(RTLD_DEFAULT, "mono_class_from_name");
        method_from_name_fn method_from_name = (method_from_name_fn)dlsym(RTLD_DEFAULT, "mono_class_get_method_from_name");
        domain_get = (get_fn)dlsym(RTLD_DEFAULT, "mono_domain_get");
        invoke = (runtime_invoke_fn)dlsym(RTLD_DEFAULT, "mono_runtime_invoke");
        object_new = (object_new_fn)dlsym(RTLD_DEFAULT, "mono_object_new");
        unbox = (object_unbox_fn)dlsym(RTLD_DEFAULT, "mono_object_unbox");
        if (!get_corlib || !class_from_name || !method_from_name || !domain_get || !invoke || !object_new || !unbox)
            return WAIT_FAILED;
        void *corlib = get_corlib();
        void *wait_handle_class = class_from_name(corlib, "System.Threading", "WaitHandle");
        safe_wait_handle_class = class_from_name(corlib, "Microsoft.Win32.SafeHandles", "SafeWaitHandle");
        if (!wait_handle_class || !safe_wait_handle_class)
            return WAIT_FAILED;
        safe_wait_handle_ctor = method_from_name(safe_wait_handle_class, ".ctor", 2);
        if (!safe_wait_handle_ctor)
            return WAIT_FAILED;
        wait_one_native = method_from_name(wait_handle_class, "WaitOneNative", 4);
        if (!wait_one_native)
            return WAIT_FAILED;
    }

    /* new SafeWaitHandle(handle, ownsHandle: false) */
    void *exc = 0;
    void *safe_handle = object_new(domain_get(), safe_wait_handle_class);
    int32_t owns_handle = 0; /* MonoBoolean is one byte; the low byte is read */
    void *ctor_args[2] = { &handle, &owns_handle };
    invoke(safe_wait_handle_ctor, safe_handle, ctor_args, &exc);
    if (exc)
        return WAIT_FAILED;

    /* WaitHandle.WaitOneNative(safeHandle, (uint)milliseconds, hasThreadAffinity: false, exitContext: false) */
    uint32_t timeout = milliseconds < 0 ? 0xFFFFFFFFu : (uint32_t)milliseconds;
    int32_t no = 0;
    void *wait_args[4] = { safe_handle, &timeout, &no, &no };
    void *result = invoke(wait_one_native, 0, wait_args, &exc);
    if (exc || !result)
        return WAIT_FAILED;
    int32_t ret = *(int32_t *)unbox(result);
    return ret == 0 || ret == 0x102 ? (unsigned int)ret : WAIT_FAILED;
}

/*
 * Holds delegates that marshal as native function pointers. The constructor binds the primary and
 * finalizer slots to members of StreamHandles.alyi, reuses one shared listener and notifier
 * delegate for every table, and leaves the secondary and releaser slots null.
 */
using System.Runtime.InteropServices;

internal struct NativeCallbackTable
{
    public NativeCallbackTable(bool initialize)
    {
        PrimaryCallback = new(StreamHandles.alyi.alyx);
        SecondaryCallback = null;
        // The ??= builds the delegate only on the first construction; later tables get the same
        // instance, and the static field keeps it reachable.
        Listener = SharedHandlers.ListenerCache ??= new(NativeLoader.alxs);
        Finalizer = new(StreamHandles.alyi.alys);
        Notifier = SharedHandlers.NotifierCache ??= new(LicenseGuard.amch);
        Releaser = null;
    }

    [MarshalAs(UnmanagedType.FunctionPtr)]
    public StreamHandles.CallbackDelegate PrimaryCallback;

    [MarshalAs(UnmanagedType.FunctionPtr)]
    public StreamHandles.CallbackDelegate SecondaryCallback;

    [MarshalAs(UnmanagedType.FunctionPtr)]
    public NativeLoader.ListenerDelegate Listener;

    [MarshalAs(UnmanagedType.FunctionPtr)]
    public StreamHandles.FinalizerDelegate Finalizer;

    [MarshalAs(UnmanagedType.FunctionPtr)]
    public LicenseGuard.NotifierDelegate Notifier;

    [MarshalAs(UnmanagedType.FunctionPtr)]
    public NativeHookProc Releaser;

    private static class SharedHandlers
    {
        public static NativeLoader.ListenerDelegate ListenerCache;

        public static LicenseGuard.NotifierDelegate NotifierCache;
    }
}

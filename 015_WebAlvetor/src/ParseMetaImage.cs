using System;
using System.Runtime.InteropServices;

internal struct NativePointer {
    public IntPtr Value;
    public NativePointer(IntPtr a) {
        Value = a;
    }
    /// <summary>
    /// True only for a zero pointer; callers check this before handing Value to native code.
    /// </summary>
    public bool IsNull() => Value == IntPtr.Zero;
}

/// <summary>
/// Sequential layout keeps the field order that the native engine reads; reordering fields shifts
/// every slot.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
internal struct NativeFunctionTable {
    [MarshalAs(UnmanagedType.FunctionPtr)]
    public NativeMethods.LifecycleFunction InitializeFunction;
    [MarshalAs(UnmanagedType.FunctionPtr)]
    public NativeMethods.LifecycleFunction ShutdownFunction;
    [MarshalAs(UnmanagedType.FunctionPtr)]
    public CallbackDelegates.HandleCallback GetHandleCallback;
    [MarshalAs(UnmanagedType.FunctionPtr)]
    public NativeMethods.ProcessFunctionType ProcessFunction;
    [MarshalAs(UnmanagedType.FunctionPtr)]
    public NativeStateGuard.ResultCallbackType ResultCallback;
    [MarshalAs(UnmanagedType.FunctionPtr)]
    public CleanupFunctionType CleanupFunction;
    public NativeFunctionTable(bool a) {
        InitializeFunction = new NativeMethods.LifecycleFunction(NativeMethods.Callbacks.Initialize);
        ShutdownFunction = null;
        // Stored in a static field so the delegate stays reachable after the table is built; the
        // native side keeps only the raw function pointer, and a collected delegate would leave it
        // dangling. Later tables reuse the same instance.
        GetHandleCallback = DelegateCache.CachedCallback ??= new CallbackDelegates.HandleCallback(CallbackDelegates.OnHandle);
        ProcessFunction = new NativeMethods.ProcessFunctionType(NativeMethods.Callbacks.Process);
        ResultCallback = DelegateCache.CachedErrorCallback ??= new NativeStateGuard.ResultCallbackType(NativeStateGuard.OnResult);
        CleanupFunction = null;
    }
    static class DelegateCache {
        public static CallbackDelegates.HandleCallback CachedCallback;
        public static NativeStateGuard.ResultCallbackType CachedErrorCallback;
    }
}

/*
 * Builds a struct of delegate fields, each marshaled as an unmanaged function pointer, so native
 * code receiving the struct can call back into the managed handlers the constructor sets.
 */
using System.Runtime.InteropServices;

/// <summary>
/// Table of callbacks handed to native code as function pointers.
/// </summary>
internal struct NativeFunctionTable {
    [MarshalAs(UnmanagedType.FunctionPtr)]
    public NativeBindings.NativeFunctionDelegate PrimaryHandler;

    [MarshalAs(UnmanagedType.FunctionPtr)]
    public NativeBindings.NativeFunctionDelegate SecondaryHandler;

    [MarshalAs(UnmanagedType.FunctionPtr)]
    public CallbackTypes.ErrorCallback CallbackHandler;

    [MarshalAs(UnmanagedType.FunctionPtr)]
    public NativeBindings.ReleaseCallback ReleaseHandler;

    [MarshalAs(UnmanagedType.FunctionPtr)]
    public FinalizerTypes.FinalizerCallback FinalizerHandler;

    [MarshalAs(UnmanagedType.FunctionPtr)]
    public DisposeCallback DisposeHandler;

    /// <summary>
    /// Four of the six slots get handlers, and the secondary and dispose slots stay null.
    /// </summary>
    public NativeFunctionTable(bool initialize) {
        PrimaryHandler = new NativeBindings.NativeFunctionDelegate(NativeBindings.BindingSource.HandlePrimary);
        // A null delegate marshals as a null pointer, so this slot carries no callback.
        SecondaryHandler = null;
        CallbackHandler = CallbackTypes.HandleError;
        ReleaseHandler = new NativeBindings.ReleaseCallback(NativeBindings.BindingSource.HandleRelease);
        FinalizerHandler = FinalizerTypes.HandleFinalizer;
        DisposeHandler = null;
    }
}

using System;
using System.Runtime.InteropServices;

internal sealed class ComCallback
{
    private IntPtr serviceInstance;
    private IntPtr procedurePointer;
    private ComCallback.CallbackDelegate callback;
    private IntPtr targetInstance;
    private IntPtr statusPointer;

    public ComCallback(IntPtr serviceInstance, IntPtr getLibraryHandlePtr, IntPtr targetInstance, IntPtr callbackFunction)
    {
        this.serviceInstance = serviceInstance;
        procedurePointer = getLibraryHandlePtr;
        callback = null;
        this.targetInstance = targetInstance;
        statusPointer = callbackFunction;
    }

    /// <summary>
    /// The delegate is bound on first use and reused afterwards. After the call, the status word
    /// read through statusPointer must equal 6; any other value throws with text taken from the
    /// same status.
    /// </summary>
    public void Invoke(int index)
    {
        if (callback == null) { callback = (ComCallback.CallbackDelegate)NativeMemory.ymq(procedurePointer, typeof(ComCallback.CallbackDelegate)); }
        NativeStateGuard.amkb();
        callback(ComRuntime.aejd(), serviceInstance, index);
        IntPtr status = NativeMemory.yna(statusPointer);
        if ((ushort)NativeMemory.ymw(status) != (ushort)6) { throw new InvalidOperationException(NativeMemory.ymm(status)); }
    }

    public IntPtr GetResult()
    {
        // targetInstance is dereferenced twice, so it must point to a pointer to the result.
        return NativeMemory.yna(NativeMemory.yna(targetInstance));
    }

    public object AsObject()
    {
        return this;
    }

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    private delegate void CallbackDelegate(IntPtr procCallback, IntPtr targetInstance, int index);
}

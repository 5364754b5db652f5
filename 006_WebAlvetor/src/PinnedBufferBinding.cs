using System.Runtime.InteropServices;

#pragma warning disable

/// <summary>
/// Holds a string value and passes it to a native call site through a pinned buffer.
/// </summary>
internal sealed class PinnedBufferBinding
{
    ///  <summary>
    /// The value last passed to the native call site.
    /// </summary>
    private string path;

    ///  <summary>
    /// The native call site that receives the value.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private NativeCallSite callSite;

    ///  <summary>
    /// Binding constructor.
    /// </summary>
    internal PinnedBufferBinding(NativeCallSite callSite, string path)
    {
        this.callSite = callSite;
        SetPath(path);
    }

    ///  <summary>
    /// Passes the stored value to the native call site again.
    /// </summary>
    public void Reapply()
    {
        Apply(GetPath());
    }

    ///  <summary>
    /// Pins the value, passes its address to the native call site and stores the value.
    /// </summary>
    public void Apply(string value)
    {
        GCHandle handle = default(GCHandle);
        try
        {
            // Locking on the call site keeps concurrent callers from overwriting each other's
            // pointer before the native call runs.
            lock (callSite.AsObject())
            {
                handle = NativeInterop.AllocGCHandle(value, GCHandleType.Pinned);
                // The native side receives only the address of the pinned string, which stays
                // valid only until the handle is freed below.
                NativeInterop.WriteIntPtrAt(callSite.ResolvePointer(), NativeInterop.GetPinnedObjectAddress(ref handle));
                callSite.InvokeNative(1);
            }
        }
        finally
        {
            // The handle is freed even when the native call throws; if an exception escapes, the
            // stored value is not updated.
            if (handle.IsAllocated)
                NativeInterop.FreeGCHandle(ref handle);
        }
        if (value != GetPath())
            SetPath(value);
    }

    ///  <summary>
    /// Public accessor.
    /// </summary>
    public string GetPath()
    {
        return path;
    }

    ///  <summary>
    /// Set method for the value.
    /// </summary>
    private void SetPath(string value)
    {
        path = value;
    }
}

internal sealed partial class NativeBuffer : System.IDisposable
{
    private AtomHandle handle;

    public readonly System.IntPtr Address;

    public readonly uint Length;

    /// <summary>
    /// Passed to ClearDecompressedStream when the buffer is released.
    /// </summary>
    public bool OwnsHandle;

    public NativeBuffer(AtomHandle a, System.IntPtr b, uint c, bool d = false)
    {
        handle = a;
        Address = b;
        Length = c;
        OwnsHandle = d;
    }

    ~NativeBuffer()
    {
        Dispose();
    }

    public void Dispose()
    {
        // Release happens only when the handle is not satisfied and the address is non-zero; the
        // handle is then reset to default.
        if (!handle.IsSatisfied() && Address != System.IntPtr.Zero)
        {
            NativeThingHandle.ClearDecompressedStream(handle, OwnsHandle);
            handle = default(AtomHandle);
        }
        System.GC.KeepAlive(this);
        // Suppressing finalization keeps the finalizer from running Dispose again.
        System.GC.SuppressFinalize(this);
    }
}

using System;

// Restored for the build: missing from every copy; written from its callers. A value handle on a block of native
// memory the engine hands out (NativeHandle5's buffer readers wrap their `out` pointer in it: new MemoryHandle(data)).
// It is a struct like the other handles here: callers take default(MemoryHandle), reassign it, and ask
// IsSatisfied() (true when the pointer is zero) on a default value to detect a disposed or empty handle.
// Commit releases the block with NativeHandle5.DeleteNative, the code's release of "a block the native engine
// allocated". ReadInto / WriteFrom copy between such a block and managed spans (the native streams' Read/Write).
// Allocate / Resize (NativeImageStream) are not written: no allocator entry point is declared, and the engine
// adopts and may replace the block (ReadHandleRecord), so the allocator it expects is not shown.
internal partial struct MemoryHandle
{
    private nint handle;

    internal MemoryHandle(nint handle)
    {
        this.handle = handle;
    }

    public bool IsSatisfied()
    {
        return handle == IntPtr.Zero;
    }

    public nint DangerousGetHandle()
    {
        return handle;
    }

    public void SetHandle(nint value)
    {
        handle = value;
    }

    public void Commit()
    {
        if (handle != IntPtr.Zero)
        {
            NativeHandle5.DeleteNative(handle);
            handle = IntPtr.Zero;
        }
    }

    public static unsafe void ReadInto(Span<byte> buffer, nint source, int count)
    {
        new ReadOnlySpan<byte>((void*)source, count).CopyTo(buffer);
    }

    public static unsafe void WriteFrom(nint target, int count, ReadOnlySpan<byte> buffer)
    {
        buffer.Slice(0, count).CopyTo(new Span<byte>((void*)target, count));
    }
}

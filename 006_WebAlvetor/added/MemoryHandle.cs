using System;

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

using System;

internal partial struct MemoryHandle
{
    public static MemoryHandle Allocate(long length, out string msg)
    {
        throw new NotSupportedException("MemoryHandle.Allocate: the native memory allocator entry point is not declared (missing native allocator).");
    }

    public void Resize(long length, out string msg)
    {
        throw new NotSupportedException("MemoryHandle.Resize: the native memory reallocator entry point is not declared (missing native allocator).");
    }
}

using System;

// Restored for the build: Allocate(length, out msg) / Resize(length, out msg) (NativeImageStream's constructor and
// SetLength). No allocator entry point for the engine's memory blocks is declared in any copy (the engine adopts and may
// replace the block, NDoc_ReadDataAdopt, so the allocator it expects is not shown): both throw NotSupportedException
// naming the missing native allocator.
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

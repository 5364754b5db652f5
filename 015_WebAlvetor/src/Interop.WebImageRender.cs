using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

/// <summary>
/// Strings and byte blocks stay pinned between calls so that native code can read them; Release
/// must be called to unpin them.
/// </summary>
internal sealed class PinnedBufferSet
{
    public IList<string> textItems;
    public IList<ByteBlock<byte>> byteItems;

    private PinnedBufferSet.PinnedFillDelegate textCallback;
    private PinnedBufferSet.PinnedFillDelegate byteCallback;
    private GCHandle[] handles;
    private int handleCount;

    public IntPtr GetTextCallbackPointer()
    {
        if (textCallback == null) { textCallback = new PinnedBufferSet.PinnedFillDelegate(FillText); }
        // The delegate is kept in a field so that it is not collected while native code holds its
        // pointer.
        return NativeMemory.ymr(textCallback);
    }

    public IntPtr GetByteCallbackPointer()
    {
        if (byteCallback == null) { byteCallback = new PinnedBufferSet.PinnedFillDelegate(FillBytes); }
        return NativeMemory.ymr(byteCallback);
    }

    public void Release()
    {
        GC.KeepAlive(textCallback);
        GC.KeepAlive(byteCallback);

        textItems = null;
        byteItems = null;
        if (handles != null)
        {
            for (int i = 0; i < handleCount; i++) { if (handles[i].IsAllocated) { NativeMemory.ynn(ref handles[i]); } }
            handleCount = 0;
        }
    }

    /// <summary>
    /// Fills up to count pointer/length pairs starting at first, capped at 16 per call. It returns
    /// a negative count when the last item was included and 0 when nothing is left.
    /// </summary>
    private int FillText(IntPtr context, int first, IntPtr pointers, IntPtr lengths, int count)
    {
        if (first < 0 || first >= textItems.Count) { return 0; }

        if (handles == null) { handles = new GCHandle[16]; }

        if (count > (textItems.Count - first)) { count = (textItems.Count - first); }
        if (count <= 0) { return 0; }
        if (count > handles.Length) { count = handles.Length; }

        if (handleCount < count) { handleCount = count; }

        int i, lengthOffset, pointerOffset;
        int intSize = Marshal.SizeOf(typeof(int));
        lengthOffset = 0;
        int ptrSize = Marshal.SizeOf(typeof(IntPtr));
        pointerOffset = 0;

        for (i = 0; i < count; i++)
        {
            NativeMemory.ynd(lengths, lengthOffset, textItems[first + i].Length);
            lengthOffset += intSize;

            // The handle slot is reused, so the previous batch is unpinned first; pointers from an
            // earlier call become invalid.
            if (handles[i].IsAllocated) { NativeMemory.ynn(ref handles[i]); }
            handles[i] = NativeMemory.ynm(textItems[first + i], GCHandleType.Pinned);
            NativeMemory.ynh(pointers, pointerOffset, NativeMemory.yno(ref handles[i]));
            pointerOffset += ptrSize;
        }

        if ((first + count) >= textItems.Count) { return -count; }
        return count;
    }

    private int FillBytes(IntPtr context, int first, IntPtr pointers, IntPtr lengths, int count)
    {
        if (first < 0 || first >= byteItems.Count) { return 0; }

        if (handles == null) { handles = new GCHandle[16]; }

        if (count > (byteItems.Count - first)) { count = (byteItems.Count - first); }
        if (count <= 0) { return 0; }
        if (count > handles.Length) { count = handles.Length; }

        if (handleCount < count) { handleCount = count; }

        int i;
        ByteBlock<byte> block;
        int lengthOffset, pointerOffset;
        IntPtr address;
        int intSize = Marshal.SizeOf(typeof(int));
        lengthOffset = 0;
        int ptrSize = Marshal.SizeOf(typeof(IntPtr));
        pointerOffset = 0;

        for (i = 0; i < count; i++)
        {
            block = byteItems[first + i];
            NativeMemory.ynd(lengths, lengthOffset, block.mga);
            lengthOffset += intSize;

            if (handles[i].IsAllocated) { NativeMemory.ynn(ref handles[i]); }
            handles[i] = NativeMemory.ynm(block.mfy, GCHandleType.Pinned);
            address = NativeMemory.yno(ref handles[i]);
            // mfz is a byte offset into the pinned array, so the pointer addresses the block's
            // data rather than the start of the array.
            if (block.mfz != 0) { address = IntPtr.Add(address, block.mfz); }
            NativeMemory.ynh(pointers, pointerOffset, address);
            pointerOffset += ptrSize;
        }

        if ((first + count) >= byteItems.Count) { return -count; }
        return count;
    }

    private delegate int PinnedFillDelegate(IntPtr context, int first, IntPtr pointers, IntPtr lengths, int count);
}

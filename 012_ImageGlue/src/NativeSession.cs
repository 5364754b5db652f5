/*
 * Creates a native object with PdfNative.Create and immediately sets its extended limits by
 * passing a pinned one-element ExtendedInfo array to SetInformation. If that call returns false,
 * construction throws with the last Win32 error message. Dispose and the finalizer both go through
 * DisposeInternal, and the disposed flag lets that path close the handle only once. SetNativeState
 * hands a process handle to the native object through Assign.
 */
using System;
using System.Globalization;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;

internal sealed class NativeSession : ManagedResourceBase, IDisposable
{
    private struct StateBlock
    {
        public ulong Part1;
        public ulong Part2;
        public ulong Part3;
        public ulong Part4;
        public ulong Part5;
        public ulong Part6;
    }

    private struct InfoHeader
    {
        public Int64 Timestamp1;
        public Int64 Timestamp2;
        public UInt32 Length;
        public UIntPtr Address;
        public UIntPtr Capacity;
        public UInt32 Count;
        public UIntPtr Limit;
        public UInt32 Flags;
        public UInt32 Version;
    }

    private struct ExtendedInfo
    {
        public InfoHeader Info;
        public StateBlock State;
        public UIntPtr Size1;
        public UIntPtr Size2;
        public UIntPtr Size3;
        public UIntPtr Size4;
    }

    private IntPtr nativeHandle;
    private Boolean disposed = false;

    public NativeSession()
    {
        nativeHandle = PdfNative.Create(IntPtr.Zero, null);

        // A one-element array is used so that the struct can be pinned and its address passed.
        // Only Info.Length is set, to 0x2000; every other field keeps its zero default.
        ExtendedInfo[] info = new ExtendedInfo[1];
        info[0].Info.Length = 0x2000;
        // The size reported to SetInformation is the marshalled size of the whole ExtendedInfo,
        // not just the header.
        UInt32 size = (UInt32)Marshal.SizeOf(typeof(ExtendedInfo));

        System.Runtime.InteropServices.GCHandle pin = new System.Runtime.InteropServices.GCHandle();
        try
        {
            pin = InteropHelper.Alloc(info, System.Runtime.InteropServices.GCHandleType.Pinned);
            IntPtr address = InteropHelper.AddrOfPinnedObject(ref pin);

            if (!PdfNative.SetInformation(nativeHandle, PdfNative.InformationClass.ExtendedLimits, address, size))
            {
                throw new Exception(String.Format(CultureInfo.InvariantCulture,
                                                  StringTable.Get(-1243678566), new Win32Exception().Message));
            }
        }
        finally
        {
            // If Alloc threw, pin was never allocated, so the handle is freed only when it
            // actually holds one.
            if (pin.IsAllocated)
            {
                InteropHelper.Free(ref pin);
            }
        }
    }

    public void Dispose()
    {
        DisposeInternal(true);
        // Skips the finalizer once the native object has been closed explicitly.
        GC.SuppressFinalize(this);
    }

    private void DisposeInternal(Boolean disposing)
    {
        if (disposed)
        {
            return;
        }
        FreeNative();
        disposed = true;
    }

    public void FreeNative()
    {
        PdfNative.Close(nativeHandle);
        nativeHandle = IntPtr.Zero;
    }

    ~NativeSession()
    {
        DisposeInternal(false);
    }

    public void SetNativeState(IntPtr process)
    {
        PdfNative.Assign(nativeHandle, process);
    }
}

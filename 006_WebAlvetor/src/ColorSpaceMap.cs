/*
 * Maps a native color-space byte to a managed kind and back, and lazily loads a native data
 * stream, all through one shared call site. Each native exchange runs under a lock on the call
 * site's object. Operation 1 reads the current byte, operation 3 commits a written byte, and
 * operation 2 produces a packed length-and-address record. Changing the kind clears the cached
 * stream, so the next stream request loads it again.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;

internal sealed partial class ColorSpaceMap
{
    /// <summary>
    /// Pack = 1 removes padding, so a four-byte length is followed directly by a pointer-sized
    /// address; the memory read by PtrToStructure must have exactly this layout.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    private struct StreamBuffer
    {
        /// <summary>
        /// LoadStreamData treats zero or a negative length as no stream.
        /// </summary>
        public int Length;

        public nint Address;
    }

    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private NativeCallSite callSite;

    /// <summary>
    /// Set before loading, so a null result is cached too and is not fetched again until ApplyKind
    /// resets it.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private bool streamLoaded;

    /// <summary>
    /// Shared by GetStream and GetStreamText, so both report on the same load.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private StreamContainer streamData;

    internal ColorSpaceMap(NativeCallSite site)
    {
        callSite = site;
    }

    /// <summary>
    /// Several codes collapse into one kind; for example all three RGB codes give DeviceRGB. Kind
    /// to code to kind round-trips, but code to kind to code may not. Unlisted codes throw
    /// ArgumentException.
    /// </summary>
    private static ColorSpaceKind ToKind(ColorSpaceCode code)
    {
        switch (code)
        {
            case ColorSpaceCode.DeviceGray:
                return ColorSpaceKind.DeviceGray;
            case ColorSpaceCode.DeviceRGB1:
            case ColorSpaceCode.DeviceRGB:
            case ColorSpaceCode.DeviceRGB_:
                return ColorSpaceKind.DeviceRGB;
            case ColorSpaceCode.DeviceCMYK1:
            case ColorSpaceCode.DeviceCMYK:
                return ColorSpaceKind.DeviceCMYK;
            case ColorSpaceCode.CalGray:
                return ColorSpaceKind.CalGray;
            case ColorSpaceCode.CalRGB:
                return ColorSpaceKind.CalRGB;
            case ColorSpaceCode.Lab:
                return ColorSpaceKind.Lab;
            case ColorSpaceCode.ICCBased:
            case ColorSpaceCode.ICCBased1:
            case ColorSpaceCode.ICCBased2:
            case ColorSpaceCode.ICCBased3:
            case ColorSpaceCode.ICCBased4:
            case ColorSpaceCode.ICCBased_:
                return ColorSpaceKind.ICCBased;
            case ColorSpaceCode.Indexed:
                return ColorSpaceKind.Indexed;
            case ColorSpaceCode.Separation:
                return ColorSpaceKind.Separation;
            case ColorSpaceCode.DeviceN:
                return ColorSpaceKind.DeviceN;
            case ColorSpaceCode.Pattern:
                return ColorSpaceKind.Pattern;
            default:
                throw new System.ArgumentException(ManifestStrings.ResolveString(-42026533));
        }
    }

    /// <summary>
    /// Picks one canonical code per kind; for example DeviceRGB always becomes
    /// ColorSpaceCode.DeviceRGB, never DeviceRGB1 or DeviceRGB_.
    /// </summary>
    private static ColorSpaceCode ToCode(ColorSpaceKind kind)
    {
        switch (kind)
        {
            case ColorSpaceKind.DeviceGray:
                return ColorSpaceCode.DeviceGray;
            case ColorSpaceKind.DeviceRGB:
                return ColorSpaceCode.DeviceRGB;
            case ColorSpaceKind.DeviceCMYK:
                return ColorSpaceCode.DeviceCMYK;
            case ColorSpaceKind.CalGray:
                return ColorSpaceCode.CalGray;
            case ColorSpaceKind.CalRGB:
                return ColorSpaceCode.CalRGB;
            case ColorSpaceKind.ICCBased:
                return ColorSpaceCode.ICCBased;
            case ColorSpaceKind.Lab:
                return ColorSpaceCode.Lab;
            case ColorSpaceKind.Indexed:
                return ColorSpaceCode.Indexed;
            case ColorSpaceKind.Pattern:
                return ColorSpaceCode.Pattern;
            case ColorSpaceKind.Separation:
                return ColorSpaceCode.Separation;
            case ColorSpaceKind.DeviceN:
                return ColorSpaceCode.DeviceN;
            default:
                throw new System.ArgumentException(ManifestStrings.ResolveString(-42025416));
        }
    }

    /// <summary>
    /// Throws through ToKind for any byte that is not one of the listed codes.
    /// </summary>
    internal static ColorSpaceKind FromByte(byte value)
    {
        return ToKind((ColorSpaceCode)value);
    }

    public ColorSpaceKind GetKind()
    {
        ColorSpaceKind kind;
        // Invoking and then reading under one lock stops another holder of the same object from
        // changing the pointed-to byte in between.
        lock (callSite.AsObject())
        {
            callSite.InvokeNative(1);
            kind = ToKind((ColorSpaceCode)NativeInterop.ReadByteAt(callSite.ResolvePointer()));
        }
        return kind;
    }

    public void SetKind(ColorSpaceKind kind)
    {
        ApplyKind(kind, readBack: false);
    }

    /// <summary>
    /// Returns the requested kind when readBack is false. When readBack is true, it returns what
    /// the native side reports after the commit, which can differ from the request.
    /// </summary>
    internal ColorSpaceKind ApplyKind(ColorSpaceKind kind, bool readBack)
    {
        ColorSpaceCode code;
        lock (callSite.AsObject())
        {
            callSite.InvokeNative(1);
            code = (ColorSpaceCode)NativeInterop.ReadByteAt(callSite.ResolvePointer());
            ColorSpaceKind current = ToKind(code);
            // Nothing is written or committed when the kind already matches, and the cached stream
            // is kept.
            if (kind == current)
            {
                return kind;
            }
            code = ToCode(kind);
            // The byte must be written before operation 3 runs so that the commit sees the new
            // code.
            NativeInterop.WriteByteAt(callSite.ResolvePointer(), (byte)code);
            callSite.InvokeNative(3);
            if (readBack)
            {
                callSite.InvokeNative(1);
                code = (ColorSpaceCode)NativeInterop.ReadByteAt(callSite.ResolvePointer());
            }
        }
        // Done outside the lock; it drops the stream loaded for the old kind.
        streamLoaded = false;
        streamData = null;
        if (!readBack)
        {
            return kind;
        }
        // Throws if the code read back is not a known code.
        return ToKind(code);
    }

    /// <summary>
    /// Repeated calls return the same cached Stream instance, so its position is shared between
    /// callers.
    /// </summary>
    public Stream GetStream()
    {
        if (!streamLoaded)
        {
            streamLoaded = true;
            streamData = LoadStreamData();
        }
        if (streamData == null)
        {
            return null;
        }
        return streamData.Stream;
    }

    /// <summary>
    /// Returns the native address formatted as decimal text, not the stream's content; the result
    /// is null when there is no data.
    /// </summary>
    public string GetStreamText()
    {
        if (!streamLoaded)
        {
            streamLoaded = true;
            streamData = LoadStreamData();
        }
        if (streamData == null)
        {
            return null;
        }
        return streamData.FileName;
    }

    internal StreamContainer LoadStreamData()
    {
        StreamBuffer buffer;
        // Only the native call and the struct copy are locked; the stream is opened after the lock
        // is released.
        lock (callSite.AsObject())
        {
            callSite.InvokeNative(2);
            buffer = (StreamBuffer)NativeInterop.PtrToStructure(callSite.ResolvePointer(), typeof(StreamBuffer));
        }
        StreamContainer container = null;
        if (buffer.Length > 0)
        {
            container = new StreamContainer();
            container.FileName = buffer.Address.ToString();
            container.Stream = NativeInterop.OpenReadStream(buffer.Address, buffer.Length);
        }
        return container;
    }
}

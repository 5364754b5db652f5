/*
 * Reads one color from a shared native call site and pairs it with the ColorSpaceMap that gives
 * its color space and an event-kind tag fixed at construction. GetComponents fetches the component
 * array with operation 1 and checks its length against the map's current kind. GetColorValues
 * copies a packed struct with operation 2. Each native exchange locks the call site's object.
 */
using System;
using System.Runtime.InteropServices;

internal sealed class ImageColor
{
    /// <summary>
    /// Packed without padding, so the header is followed directly by three doubles.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal struct ColorValues
    {
        public ColorValueHeader Header;

        public double ComponentX;

        public double ComponentY;

        public double ComponentZ;
    }

    private EventKind source;

    private ColorSpaceMap colorSpaceMap;

    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private NativeCallSite callSite;

    internal ImageColor(NativeCallSite site, ColorSpaceMap map, EventKind kind)
    {
        callSite = site;
        SetColorSpaceMap(map);
        SetSource(kind);
    }

    public double[] GetComponents()
    {
        double[] components;
        lock (callSite.AsObject())
        {
            callSite.InvokeNative(1);
            components = NativeReader.ReadDoubleArray(callSite.ResolvePointer());
        }
        // The kind is read under its own separate lock, after the components lock has been
        // released.
        ColorSpaceKind kind = GetColorSpaceMap().GetKind();
        // Only DeviceRGB (3), DeviceCMYK (4) and DeviceGray (1) are checked; for example, a CMYK
        // color with 3 components throws, while other kinds accept any length.
        if ((kind == ColorSpaceKind.DeviceRGB && components.Length != 3) || (kind == ColorSpaceKind.DeviceCMYK && components.Length != 4) || (kind == ColorSpaceKind.DeviceGray && components.Length != 1))
        {
            throw new System.InvalidOperationException(ManifestStrings.ResolveString(-42026514) + kind.ToString() + ManifestStrings.ResolveString(-42041696) + components.Length.ToString());
        }
        return components;
    }

    public ColorValues GetColorValues()
    {
        ColorValues values;
        lock (callSite.AsObject())
        {
            callSite.InvokeNative(2);
            values = (ColorValues)NativeInterop.PtrToStructure(callSite.ResolvePointer(), typeof(ColorValues));
        }
        return values;
    }

    public EventKind GetSource()
    {
        return source;
    }

    private void SetSource(EventKind kind)
    {
        source = kind;
    }

    public ColorSpaceMap GetColorSpaceMap()
    {
        return colorSpaceMap;
    }

    private void SetColorSpaceMap(ColorSpaceMap map)
    {
        colorSpaceMap = map;
    }
}

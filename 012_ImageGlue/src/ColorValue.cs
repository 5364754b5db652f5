/*
 * Wraps a color stored behind an ObjectAccessor, together with its color space and owning context.
 * Each read locks the accessor's sync root, selects a slot (1 for the component array, 2 for the
 * raw struct) and decodes from the accessor's pointer before releasing the lock, so another
 * thread's select cannot fall between this thread's select and read. The color space and owner are
 * set once, in the constructor, through private setters.
 */
using System;
using System.Runtime.InteropServices;
using System.Diagnostics;
using System.Collections.Concurrent;
using System.Diagnostics.CodeAnalysis;
using WebAlvetor.IG.Internal;

internal sealed class ColorValue
{
    /// <summary>
    /// With Pack = 1 the slot and the three doubles follow each other with no padding when the
    /// struct is read from the pointer in GetRawColor.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal struct RawColor
    {
        public ColorSpaceSlot Space;
        public Double Value1;
        public Double Value2;
        public Double Value3;
    }

    private ColorContext owner;
    private ColorSpaceInfo colorSpace;

    [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
    private ObjectAccessor accessor;

    internal ColorValue(ObjectAccessor accessor, ColorSpaceInfo colorSpace, ColorContext owner)
    {
        this.accessor = accessor;
        SetColorSpace(colorSpace);
        SetOwner(owner);
    }

    public Double[] GetComponents()
    {
        Double[] components;
        lock (accessor.GetSyncRoot())
        {
            accessor.Select(1);
            components = (Double[])ObjectDecoder.ToDoubleArray(accessor.GetPointer());
        }

        ColorSpaceKind kind = GetColorSpace().GetKind();

        // Only DeviceRGB, DeviceCMYK and DeviceGray have their component count checked (3, 4 and
        // 1). For example, an RGB color that decodes to 4 values throws, while any other kind
        // returns whatever length it decoded.
        if ((kind == ColorSpaceKind.DeviceRGB && components.Length != 3) ||
            (kind == ColorSpaceKind.DeviceCMYK && components.Length != 4) ||
            (kind == ColorSpaceKind.DeviceGray && components.Length != 1))
        {
            throw new InvalidOperationException(StringTable.Get(-1244010980) + kind.ToString() + StringTable.Get(-1244061358) + components.Length.ToString());
        }

        return components;
    }

    public RawColor GetRawColor()
    {
        RawColor color;
        lock (accessor.GetSyncRoot())
        {
            accessor.Select(2);
            color = (RawColor)InteropHelper.PtrToStructure(accessor.GetPointer(), typeof(RawColor));
        }

        return color;
    }

    public ColorContext GetOwner()
    {
        return owner;
    }

    private void SetOwner(ColorContext value)
    {
        owner = value;
    }

    public ColorSpaceInfo GetColorSpace()
    {
        return colorSpace;
    }

    private void SetColorSpace(ColorSpaceInfo value)
    {
        colorSpace = value;
    }
}

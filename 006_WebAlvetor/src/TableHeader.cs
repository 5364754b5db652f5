/*
 * Table header made of a version pair, a count, and arrays of offsets, bounds and character-range
 * records; each array is null until assigned.
 */
using System.Runtime.InteropServices;
using WebAlvetor.ImageGlue;

#pragma warning disable

internal sealed class TableHeader
{
    public short MajorVersion;

    public short MinorVersion;

    public short Count;

    public short[] Offsets = null;

    public Bounds2[] Items = null;

    public Record[] Ranges = null;

    /// <summary>
    /// Auto layout lets the runtime reorder fields, so this record cannot be marshalled to native
    /// memory.
    /// </summary>
    [StructLayout(LayoutKind.Auto)]
    internal struct Record
    {
        public char First;
        public char Last;
        public short Value;
    }
}

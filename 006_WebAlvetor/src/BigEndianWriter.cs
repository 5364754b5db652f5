using System;
using System.IO;
using System.Text;

#pragma warning disable

///  <summary>
/// Writes big-endian values and various string formats.
/// </summary>
internal sealed class BigEndianWriter : BinaryWriter
{
    public BigEndianWriter(Stream stream) : base(stream)
    {
    }

    ///  <summary>
    /// Define a short
    /// </summary>
    public override void Write(short value)
    {
        // BinaryWriter writes little-endian, so the bytes are swapped first; 0x1234 is written as
        // 12 34.
        base.Write((short)ReverseUInt16((ushort)value));
    }

    ///  <summary>
    /// Define an ushort
    /// </summary>
    public override void Write(ushort value)
    {
        base.Write(ReverseUInt16(value));
    }

    ///  <summary>
    /// Define an int
    /// </summary>
    public override void Write(int value)
    {
        base.Write((int)ReverseUInt32((uint)value));
    }

    ///  <summary>
    /// Define a uint
    /// </summary>
    public override void Write(uint value)
    {
        base.Write(ReverseUInt32(value));
    }

    /// <summary>
    /// 64-bit values are rejected rather than being written with the base little-endian order.
    /// </summary>
    public override void Write(long value)
    {
        throw new NotSupportedException();
    }

    public override void Write(ulong value)
    {
        throw new NotSupportedException();
    }

    ///  <summary>
    /// Writes the first four bytes of a string to the file.
    /// </summary>
    public void WriteFourCC(string value)
    {
        var bytes = Encoding.ASCII.GetBytes(value);
        // Exactly four bytes are written, so a value shorter than four ASCII characters throws.
        Write(bytes, 0, 4);
    }

    ///  <summary>
    /// Writes a string to the file that is length prefixed and padded to two bytes.
    /// </summary>
    public void WritePascalString(string value)
    {
        // Strings are cut to 255 bytes; the length byte plus the text is padded to an even size,
        // so "abc" takes 4 bytes and "ab" takes 4 with one zero.
        byte length = (byte)Math.Min(value.Length, 0xff);
        byte[] bytes = Encoding.ASCII.GetBytes(value);
        Write(length);
        Write(bytes, 0, length);
        if ((length + 1) % 2 == 1)
            Write((byte)0);
    }

    ///  <summary>
    /// Writes a char pointer string to the file.
    /// </summary>
    public void WriteCString(string value)
    {
        var bytes = Encoding.ASCII.GetBytes(value);
        Write(bytes, 0, bytes.Length);
        Write((byte)0);
    }

    ///  <summary>
    /// Writes a byte array to the file, padding to the next even boundary when necessary.
    /// </summary>
    public void WriteBytesPadded(byte[] data)
    {
        Write(data, 0, data.Length);
        // An odd length gets one zero byte so the next value begins on an even offset.
        if (data.Length % 2 == 1)
            Write((byte)0);
    }

    internal static ushort ReverseUInt16(ushort value)
    {
        return (ushort)(((value & 0xff00) >> 8) | ((value & 0xff) << 8));
    }

    internal static uint ReverseUInt32(uint value)
    {
        // For 0x11223344 the result is 0x44332211, which the base writer then writes as 11 22 33
        // 44.
        return (uint)(((value & 0xff000000) >> 24) | ((value & 0xff0000) >> 8) | ((value & 0xff00) << 8) | ((value & 0xff) << 24));
    }
}

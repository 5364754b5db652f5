using System;
using System.Diagnostics;

namespace WebAlvetor.ImageGlue8;

/// <summary>
/// Specifies a representation of a rectangular set of bitmap data.
/// </summary>
public class BitmapData : IDisposable
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] private bool _disposed;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] private int _offset;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] private NativeBuffer _stm;

    internal BitmapData(PixMap pm, PixelFormat format)
    {
        PixMap = pm;
        _stm = GetRawData();
        if (_stm is null)
        {
            throw new Exception(Strings.ErrOnlyPixmaps);
        }

        Width = pm.Width;
        Height = pm.Height;
        // Step is bits per pixel, not bytes. For example, RGBA at 8 bits gives 4 * 8 = 32.
        Step = format.Channels.Length * format.BitsPerComponent;
        // Rows are padded up to whole bytes. For example, 3 pixels at 1 bit each give (3 + 7) / 8
        // = 1 byte per row.
        Stride = (pm.Width * Step + 7) / 8;
        // Rows must be tightly packed: any padding beyond the byte rounding is rejected.
        if (Stride * pm.Height != _stm.Length)
        {
            throw new Exception(Strings.ErrDataSize);
        }

        PixelFormat = format;
        OriginalSize = new Size(Width, Height);
    }

    internal void Crop(Rectangle rect)
    {
        var minX = Math.Min(rect.Left, rect.Right);
        var minY = Math.Min(rect.Top, rect.Bottom);
        var maxX = Math.Max(rect.Left, rect.Right);
        var maxY = Math.Max(rect.Top, rect.Bottom);
        if (minX < 0 || minY < 0 || maxX > Width || maxY > Height) throw new ArgumentOutOfRangeException(Strings.Region, rect, Strings.ErrBounds);
        // The crop origin must fall on a byte boundary. For example, at 4 bits per pixel minX must
        // be even.
        if (minX * Step % 8 != 0) throw new ArgumentException(Strings.ErrNibbleBounds);
        // Only the start offset moves. Stride stays the full width, so rows still step through the
        // uncropped buffer.
        _offset = Stride * minY + (Step * minX / 8);
        Width = maxX - minX;
        Height = maxY - minY;
    }

    /// <summary>
    /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
    /// </summary>
    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    private protected virtual void Dispose(bool disposing)
    {
        if (_disposed) return;
        if (disposing)
        {
            if (_stm != null)
            {
                _stm.Dispose();
                _stm = null;
            }

            PixMap = null;
            Width = Height = Stride = Step = 0;
            PixelFormat = null;
        }

        _disposed = true;
        GC.KeepAlive(PixMap);
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)] internal PixMap PixMap { get; set; }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)] internal bool IsCopy { get; set; }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)] internal bool IsWriteable { get; set; }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)] internal Size OriginalSize { get; private set; }

    #region Declarations
    /// <summary>
    /// Gets the width of the PixelData object, in pixels.
    /// </summary>
    public int Width { get; private set; }

    /// <summary>
    /// Gets the height of the PixelData object, in pixels.
    /// </summary>
    public int Height { get; private set; }

    /// <summary>
    /// Gets the number of bits used to store one pixel of bitmap data.
    /// </summary>
    public int Step { get; private set; }

    /// <summary>
    /// Gets the stride width (also called scan width) of the PixelData object.
    /// </summary>
    public int Stride { get; private set; }

    /// <summary>
    /// This counts bytes from the crop start to the end of the full buffer, not the cropped area
    /// alone.
    /// </summary>
    internal uint Size => _stm.Length - (uint)_offset;

    /// <summary>
    /// Gets the pixel format for the PixelData object.
    /// </summary>
    public PixelFormat PixelFormat { get; private set; }

    /// <summary>
    /// Gets or sets the address of the first pixel data in the bitmap. This can also be thought of as the first scan line in the bitmap.
    /// </summary>
    public IntPtr Scan0 => _stm.Address + _offset;
    #endregion

    /// <summary>
    /// Gets the color of a pixel in the Bitmaps.
    /// </summary>
    /// <param name="x">The x-coordinate of the pixel to retrieve.</param>
    /// <param name="y">The y-coordinate of the pixel to retrieve.</param>
    /// <returns>A Color structure that represents the color of the specified pixel.</returns>
    /// <exception cref="ArgumentOutOfRangeException">x is less than zero or greater than or equal to the Width property.</exception>
    /// <exception cref="ArgumentOutOfRangeException">y is less than zero or greater than or equal to the Height property.</exception>
    /// <remarks>
    /// <para>Note that the x and y parameters are relative to left top of the locked bit range, as defined when locking the bits.</para>
    /// </remarks>
    public Color GetPixel(int x, int y)
    {
        if (x < 0 || x >= Width) throw new ArgumentOutOfRangeException(Strings.ArgBadNumber);
        if (y < 0 || y >= Height) throw new ArgumentOutOfRangeException(Strings.ArgBadNumber);
        var bitLoc = Step * x;
        var byteIndex = y * Stride + bitLoc / 8;
        var bitIndex = bitLoc % 8;
        // Stored values are scaled to 0..1. For example, at 8 bits 255 maps to 1.0.
        var valueMax = (1 << PixelFormat.BitsPerComponent) - 1;
        Color pixel = default;
        pixel.ColorSpace = PixelFormat.ColorSpace;
        for (var i = 0; i < PixelFormat.Channels.Length; i++)
        {
            var value = ReadBits(Scan0, PixelFormat.BitsPerComponent, ref byteIndex, ref bitIndex);
            pixel.SetChannel(PixelFormat.Channels[i], (1.0 * value) / valueMax);
        }

        return pixel;
    }

    /// <summary>
    /// Sets the color of a pixel in the Bitmap.
    /// </summary>
    /// <param name="x">The x-coordinate of the pixel to retrieve.</param>
    /// <param name="y">The y-coordinate of the pixel to retrieve.</param>
    /// <param name="color">A Color structure that represents the color of the specified pixel.</param>
    /// <exception cref="ArgumentOutOfRangeException">x is less than zero or greater than or equal to the Width property.</exception>
    /// <exception cref="ArgumentOutOfRangeException">y is less than zero or greater than or equal to the Height property.</exception>
    /// <remarks>
    /// <para>Note that the x and y parameters are relative to left top of the locked bit range, as defined when locking the bits.</para>
    /// </remarks>
    public void SetPixel(int x, int y, Color color)
    {
        if (x < 0 || x >= Width) throw new ArgumentOutOfRangeException(Strings.ArgBadNumber);
        if (y < 0 || y >= Height) throw new ArgumentOutOfRangeException(Strings.ArgBadNumber);
        var bitLoc = Step * x;
        var byteIndex = y * Stride + bitLoc / 8;
        var bitIndex = bitLoc % 8;
        var valueMax = (1 << PixelFormat.BitsPerComponent) - 1;
        var ptr = Scan0;
        for (var i = 0; i < PixelFormat.Channels.Length; i++)
        {
            var value = color.GetChannel(PixelFormat.Channels[i]);
            if (value.HasValue)
            {
                // Values are rounded, then clamped to 0..valueMax, so colors outside 0..1
                // saturate.
                var valueInt = MathUtil.ClampValue((int)Math.Round(value.Value * valueMax), 0, valueMax);
                WriteBits(ptr, PixelFormat.BitsPerComponent, ref byteIndex, ref bitIndex, (uint)valueInt);
            }
            else
            {
                // A channel the color lacks is skipped, and the bits already there are kept. A
                // bitIndex of 8 or more is normalised on the next call.
                bitIndex += PixelFormat.BitsPerComponent;
            }
        }
    }

    /// <summary>
    /// Reads bits in the locked area of the Bitmap
    /// </summary>
    /// <param name="offset">The locked offset (in bits)</param>
    /// <param name="count">The bit count (0..32)</param>
    /// <returns>The value (0x0000_0000..0xFFFF_FFFF)</returns>
    public int ReadBits(int offset, int count)
    {
        // The bound uses >=, so the byte range cannot reach the very last byte of Size.
        if (offset < 0 || offset / 8 + (count + 7) / 8 >= Size) throw new ArgumentOutOfRangeException(Strings.ErrOutOfBounds, offset, nameof(offset));
        if (count is < 0 or > 32) throw new ArgumentOutOfRangeException(Strings.ErrNOf, count, Strings.Int32);
        var byteIndex = offset / 8;
        var bitIndex = offset % 8;
        return (int)ReadBits(Scan0, count, ref byteIndex, ref bitIndex);
    }

    internal static unsafe uint ReadBits(IntPtr ptr, int bitsToRead, ref int byteIndex, ref int bitIndex)
    {
        var bytePtr = (byte*)ptr;
        // The whole-byte fast path advances byteIndex directly. Bits are otherwise read most
        // significant first.
        if (bitIndex == 0 && bitsToRead == 8) // Common and fast
        {
            return bytePtr[byteIndex++];
        }

        if (bitIndex >= 8)
        {
            byteIndex += bitIndex / 8;
            bitIndex %= 8;
        }

        uint ret = 0;
        var b = bytePtr[byteIndex];
        for (var i = 0; i < bitsToRead; i++)
        {
            ret <<= 1;
            if ((b & (1 << (7 - bitIndex))) != 0)
            {
                ret |= 1;
            }

            bitIndex++;
            if (bitIndex == 8)
            {
                byteIndex++;
                bitIndex = 0;
                // The next byte is read when a byte boundary is crossed and bits still remain.
                if (i + 1 < bitsToRead)
                {
                    b = bytePtr[byteIndex];
                }
            }

        }

        return ret;
    }

    internal static unsafe void WriteBits(IntPtr ptr, int bitsToWrite, ref int byteIndex, ref int bitIndex, uint value)
    {
        var bytePtr = (byte*)ptr;
        if (bitIndex == 0 && bitsToWrite == 8) // Common and fast
        {
            bytePtr[byteIndex++] = (byte)value;
            return;
        }

        if (bitIndex >= 8)
        {
            byteIndex += bitIndex / 8;
            bitIndex %= 8;
        }

        var b = bytePtr[byteIndex];
        for (var i = 0; i < bitsToWrite; i++)
        {
            var m = (byte)(1 << 7 - bitIndex);
            if (((value & (1 << bitsToWrite - 1 - i)) != 0))
            {
                b |= m;
            }
            else
            {
                b &= (byte)~m;
            }

            bitIndex++;
            if (bitIndex == 8)
            {
                // Each completed byte is stored as soon as its bits are filled. A final partial
                // byte is stored after the loop with its other bits preserved.
                bytePtr[byteIndex++] = b;
                bitIndex = 0;
                if (i + 1 < bitsToWrite)
                {
                    b = bytePtr[byteIndex];
                }
            }
        }

        if (bitIndex != 0)
        {
            bytePtr[byteIndex] = b;
        }
    }

    private NativeBuffer GetRawData()
    {
        return _disposed ? null : PixMap.GetData(false);
    }

    internal static uint CopyData(BitmapData src, BitmapData dst)
    {
        uint ret = 0;
        using (var ohddThe = src.GetRawData())
        {
            using (var ohddThe2 = dst.GetRawData())
            {
                ret = Math.Min(ohddThe.Length, ohddThe2.Length);
                // The copy length is the smaller of the two buffers, and the number of bytes
                // copied is returned.
                ExcelNativeMethods.CopyMemory(ohddThe2.Address, ohddThe.Address, ret);
            }
        }

        GC.KeepAlive(src);
        GC.KeepAlive(dst);
        return ret;
    }
}

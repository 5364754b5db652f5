/*
 * BitmapData exposes a PixMap's raw buffer as packed rows of pixels for Bitmap.LockBits and
 * UnlockBits. Step is bits per pixel and Stride is bytes per row, with no padding beyond the last
 * partly used byte. The constructor rejects any buffer whose length is not Stride times Height.
 * Crop narrows the view by setting a byte offset that Scan0 and Size include, while Stride keeps
 * the full row length. GetPixel, SetPixel and ReadBits walk the channels through the static
 * ReadBits and WriteBits, which pack bits most significant first.
 */
namespace WebAlvetor.ImageGlue9;

public class BitmapData : IDisposable
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool _disposed = false;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int _offset = 0;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private NativeBuffer? _stm = null;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal PixMap? PixMap { get; set; }
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal bool IsCopy { get; set; } = false;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal bool IsWriteable { get; set; } = false;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal Size OriginalSize { get; private set; }

    public int Width { get; private set; }
    public int Height { get; private set; }
    public int Step { get; private set; }
    public int Stride { get; private set; }
    /// <summary>
    /// Size counts the bytes from Scan0 to the buffer end, so it shrinks as Crop moves the offset.
    /// </summary>
    internal uint Size { get { return _stm!.Length - (uint)_offset; } }
    public PixelFormat PixelFormat { get; private set; }
    public IntPtr Scan0 { get { return _stm!.Address + _offset; } }

    internal BitmapData(PixMap pm, PixelFormat format)
    {
        PixMap = pm;
        _stm = GetRawData();
        if (_stm == null) throw new Exception(ManifestStrings.ResolveString(-42228271));
        Width = pm.Width;
        Height = pm.Height;
        Step = format.Channels.Length * format.BitsPerComponent;

        // Stride rounds one row's bits up to whole bytes: width 10 at 24 bits per pixel gives 30,
        // and width 10 at 1 bit gives 2.
        Stride = (pm.Width * Step + 7) / 8;
        if (Stride * pm.Height != _stm.Length) // sanity check:  shouldn't happen
        {
            throw new Exception("Internal inconsistency:  unexpected buffer size");
        }
        PixelFormat = format;
        OriginalSize = new Size(Width, Height);
    }

    internal void Crop(Rectangle rect)
    {
        // Corners are normalized, so a rectangle with negative width or height selects the same
        // area.
        int left = Math.Min(rect.Left, rect.Right);
        int top = Math.Min(rect.Top, rect.Bottom);
        int right = Math.Max(rect.Left, rect.Right);
        int bottom = Math.Max(rect.Top, rect.Bottom);

        if (left < 0 || top < 0 || right > Width || bottom > Height)
        {
            throw new ArgumentOutOfRangeException("\"rect\" exceeds bounds", rect, "Valid range for rectangle does not extend beyond Bitmap dimensions.");
        }

        // Left must fall on a byte boundary: at 1 bit per pixel, left 3 throws and left 8 passes.
        // With 8-bit components, any left passes.
        if (left * Step % 8 != 0)
        {
            throw new ArgumentException("Left Position must point to byte boundary");    // Shouldn't happen
		}

        // For example, Stride 30, top 2, left 4 and Step 24 give 60 + 12 = 72.
        _offset = Stride * top + Step * left / 8;
        Width = right - left;
        Height = bottom - top;
    }

    /// <summary>
    /// Releases resources associated with a bitmap.
    /// </summary>
    public void Dispose()
    {
        Dispose(disposing: true);
        GC.SuppressFinalize(this);
    }

    private protected virtual void Dispose(bool disposing)
    {
        // A second call returns at once, so Dispose may be called more than once.
        if (_disposed == true) return;
        if (disposing)
        {
            if (_stm != null)
            {
                _stm.Dispose();
                _stm = null;
            }
            PixMap = null;
            Width =
            Height =
            Step =
            Stride = 0;
            PixelFormat = null;
        }
        _disposed = true;
        GC.KeepAlive(PixMap);
    }

    /// <summary>
    /// Retrieves a pixel from a LOCKED down Bitmap object
    /// </summary>
    /// <param name="x">Column in image (leftmost column is 0)</param>
    /// <param name="y">Row in image (top row is 0)</param>
    /// <returns>Color of the pixel at the point (x, y)</returns>
    public Color GetPixel(int x, int y)
    {
        if (x < 0 || x >= Width) throw new ArgumentOutOfRangeException("x");
        if (y < 0 || y >= Height) throw new ArgumentOutOfRangeException("y");
        IntPtr ptr0 = Scan0;

        // The bit position is y * Stride bytes plus Step * x bits, counted from Scan0. Channels
        // follow one after another in format order.
        int offset = Step * x;
        int byteIndex = y * Stride + offset / 8;
        int bitIndex = offset % 8;
        // Levels are scaled to 0..1: with 8 bits, 128 / 255 is about 0.502.
        int maxLevel = (1 << this.PixelFormat.BitsPerComponent) - 1;
        Color cc = new()
        {
            ColorSpace = this.PixelFormat.ColorSpace
        };
        for (int i = 0; i < this.PixelFormat.Channels.Length; i++)
        {
            uint level = ReadBits(ptr0, this.PixelFormat.BitsPerComponent, ref byteIndex, ref bitIndex);
            cc.SetChannel(this.PixelFormat.Channels[i], (double)level / maxLevel);
        }

        return cc;
    }

    /// <summary>
    /// Sets the color of a pixel in a LOCKED down Bitmap object
    /// </summary>
    /// <param name="x">Column in image (leftmost column is 0)</param>
    /// <param name="y">Row in image (top row is 0)</param>
    /// <param name="color">The new color for this pixel.</param>
    public void SetPixel(int x, int y, Color color)
    {
        if (x < 0 || x >= Width) throw new ArgumentOutOfRangeException("x");
        if (y < 0 || y >= Height) throw new ArgumentOutOfRangeException("y");
        int offset = Step * x;
        int byteIndex = y * Stride + offset / 8;
        int bitIndex = offset % 8;
        int maxLevel = (1 << this.PixelFormat.BitsPerComponent) - 1;
        IntPtr ptr = Scan0;
        for (int i = 0; i < this.PixelFormat.Channels.Length; i++)
        {
            // A channel the color lacks is skipped by advancing the bit index, which leaves its
            // stored bits unchanged.
            double? val = color.GetChannel(this.PixelFormat.Channels[i]);
            if (val != null)
            {
                // Values are scaled, rounded half to even and clamped: 0.5 * 255 = 127.5 becomes
                // 128, and 1.2 clamps to 255.
                int level = MathUtil.ClampValue((int)Math.Round(val.Value * maxLevel), 0, maxLevel);
                WriteBits(ptr, this.PixelFormat.BitsPerComponent, ref byteIndex, ref bitIndex, (uint)level);
            }
            else bitIndex += this.PixelFormat.BitsPerComponent;
        }
    }

    /// <summary>
    /// Reads a number of bits.  A count outside 0..32 throws ArgumentOutOfRangeException.
    /// </summary>
    /// <param name="offset">
    /// The offset relative to the pointer Scan0. 
    /// </param>
    /// <param name="count">Number of bits to read.</param>
    /// <returns>An int containing the bit value.</returns>
    /// <exception cref="ArgumentOutOfRangeException">Exception thrown if the offset is out of bounds, or if count is out of bounds.</exception>
    public int ReadBits(int offset, int count)
    {
        // The bound converts the bit range to bytes before comparing it against Size.
        if (offset < 0 || ((long)offset + count + 7) / 8 > Size) throw new ArgumentOutOfRangeException("offset", offset, "Reading out of bounds");
        if (count < 0 || count > 32) throw new ArgumentOutOfRangeException("count", count, "Bit count must be 1..32");

        // The offset is in bits, so offset 12 starts at byte 1, bit 4.
        int byteIndex = offset / 8;
        int bitIndex = offset % 8;

		IntPtr ptr = this.Scan0;

        // The uint is cast to int, so a 32-bit read with the top bit set returns a negative value.
        return (int)ReadBits(ptr, count, ref byteIndex, ref bitIndex);
    }

    internal static unsafe uint ReadBits(IntPtr ptr, int bitsToRead, ref int byteIndex, ref int bitIndex)
    {
        // A bit index past 7, as left by SetPixel skipping a channel, is folded into the byte
        // index.
        if (bitIndex >= 8)
        {
            byteIndex += bitIndex / 8;
            bitIndex %= 8;
        }

        byte value = ((byte*)ptr)[byteIndex];

        // An aligned 8-bit read returns the byte directly.
        if (bitIndex == 0 && bitsToRead == 8)
        {
            byteIndex += 1;
            return value;
        }

        uint result = 0;

        // Bits are read most significant first: byte 10110000, read from bit index 1 for 3 bits,
        // yields 011, which is 3.
        for (int i = 0; i < bitsToRead; ++i)
        {
            result <<= 1;

            if ((value & (1 << (7 - bitIndex))) != 0) result |= 1;
            bitIndex += 1;
            if (bitIndex == 8)
            {
                byteIndex += 1;
                bitIndex = 0;
                // The next byte is read only when more bits remain to be read.
                if (i < bitsToRead - 1) value = ((byte*)ptr)[byteIndex];
            }
        }
        return result;
    }
    internal static unsafe void WriteBits(IntPtr ptr, int bitsToWrite, ref int byteIndex, ref int bitIndex, uint value)
    {
        if (bitIndex >= 8)
        {
            byteIndex += bitIndex / 8;
            bitIndex %= 8;
        }

        // An aligned 8-bit write stores the byte directly, without reading it first.
        if (bitIndex == 0 && bitsToWrite == 8)
        {
            ((byte*)ptr)[byteIndex] = (byte)value;
            byteIndex += 1;
            return;
        }

        // Other widths read, modify and write back, so bits outside the written range keep their
        // values.
        byte working = ((byte*)ptr)[byteIndex];

        for (int i = 0; i < bitsToWrite; ++i)
        {
            byte bitMask = (byte)(1 << (7 - bitIndex));
            // Value bits are taken from the highest of the bitsToWrite bits downward.
            if ((value & (1 << (bitsToWrite - 1 - i))) != 0)
            {
                working |= bitMask;
            }
            else working &= (byte)~bitMask;
            bitIndex += 1;
            if (bitIndex == 8)
            {
                ((byte*)ptr)[byteIndex] = working;
                byteIndex += 1;
                bitIndex = 0;
                if (i < bitsToWrite - 1) working = ((byte*)ptr)[byteIndex];
            }
        }
        // A partly filled last byte is stored here, because the loop writes only completed bytes.
        if (bitIndex != 0)
        {
            ((byte*)ptr)[byteIndex] = working;
        }
    }

    private NativeBuffer? GetRawData()
    {
        // After disposal no buffer is fetched, and null is returned.
        if (!_disposed)
        {
            return PixMap!.GetData(false);
        }
        else
        {
            return null;
        }
    }

    internal static unsafe uint CopyData(BitmapData src, BitmapData dst)
    {
        uint result = 0;
        using (NativeBuffer? oldStm = src.GetRawData())
        using (NativeBuffer? newStm = dst.GetRawData())
        {
            // Only the shorter buffer's length is copied, and that count is returned. Both fetched
            // buffers are disposed after the copy.
            result = Math.Min(oldStm!.Length, newStm!.Length);
            ExcelNativeMethods.CopyMemory(newStm.Address, oldStm.Address, result);
        }
        GC.KeepAlive(src);
        GC.KeepAlive(dst);
        return result;
    }
}

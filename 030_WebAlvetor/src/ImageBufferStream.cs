/*
 * Implements a seekable, readable and writable Stream over a block of native memory held by a
 * NativeBuffer, and grows that block when a write goes past Length. The position is kept as a
 * 64-bit base (_StreamPos) plus a 32-bit offset (_BufferPos) from a cached pointer
 * (CachedReadBufferPos). GetReadBuffer and GetWriteBuffer compute that pointer on demand, and
 * ClearReadBuffer drops it when it may no longer be valid. All byte transfer goes through
 * Marshal.ReadByte, WriteByte and Copy on that pointer. Each public data member checks IsDisposed
 * before touching memory.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using WebAlvetor.ImageGlue.Internal;

internal sealed class ImageBufferStream : Stream
{
    /// <summary>
    /// Owns the native memory; it is disposed and reset to its default value in Dispose.
    /// </summary>
    private NativeBuffer _DataBuffer;
    /// <summary>
    /// Pointer to the byte at offset _StreamPos, or zero when not cached; while it is zero,
    /// _BufferPos stays 0.
    /// </summary>
    private IntPtr CachedReadBufferPos;
    private Int64 _StreamLength;
    private Int64 _StreamPos;
    /// <summary>
    /// Offset from CachedReadBufferPos; it can be negative after a backward seek that keeps the
    /// cache.
    /// </summary>
    private Int32 _BufferPos;

    /// <summary>
    /// Wraps an existing buffer; initialSize becomes Length as given and is not checked against the
    /// buffer's size.
    /// </summary>
    public ImageBufferStream(NativeBuffer buffer, Int64 initialSize)
    {
        _DataBuffer = buffer;
        _StreamLength = initialSize;
    }
    public ImageBufferStream()
        : this(0)
    {
    }

    public ImageBufferStream(Int64 initialSize)
    {
        String errorDetails;
        // A non-null errorDetails marks failure and is turned into an IGException.
        _DataBuffer = NativeBuffer.Create(initialSize, out errorDetails);
        if (errorDetails != null)
            throw IGException.Create(errorDetails);

        _StreamLength = initialSize;
    }

    internal IntPtr GetNativeHandle()
    {
        return _DataBuffer.GetBufferPtr();
    }

    /// <summary>
    /// Passes the pointer to ReleaseBufferPtr, the counterpart of the GetBufferPtr call in
    /// GetNativeHandle.
    /// </summary>
    internal void SetNativeHandle(IntPtr gch)
    {
        _DataBuffer.ReleaseBufferPtr(gch);
    }

    public override Boolean CanRead
    {
        get
        { return true; }
    }

    public override Boolean CanWrite
    {
        get
        { return true; }
    }
    public override Boolean CanSeek
    {
        get { return true; }
    }

    public override Int64 Length
    {
        get { return _StreamLength; }
    }
    
    public override Int64 Position
    {
        get
        {
            return _StreamPos + _BufferPos;

        }
        set
        {
            if (_DataBuffer.IsDisposed)
                throw new ObjectDisposedException(GetType().FullName);
            if (value < 0)
                throw new ArgumentOutOfRangeException("value");
            // Values beyond Length are accepted; reads there return nothing and writes there first
            // extend Length.
            SetStreamPos(value);
        }
    }
    ~ImageBufferStream()
    {

        Dispose(false);
    }

    protected override void Dispose(Boolean disposing)
    {
        _DataBuffer.Dispose();
        _DataBuffer = default(NativeBuffer);
        base.Dispose(disposing);
        GC.SuppressFinalize(this);
    }

    private void ClearReadBuffer()
    {
        CachedReadBufferPos = IntPtr.Zero;
        _StreamPos += _BufferPos;
        _BufferPos = 0;
    }

    /// <summary>
    /// When a pointer is cached, only _BufferPos moves if the distance from _StreamPos fits in
    /// Int32. For example, with _StreamPos 1000 and newPos 900, _BufferPos becomes -100. Otherwise
    /// the cache is dropped and the new position becomes the base.
    /// </summary>
    private void SetStreamPos(Int64 newPos)
    {
        if (CachedReadBufferPos == IntPtr.Zero)
            _StreamPos = newPos;
        else
        {
            Int64 bufferPos = newPos - _StreamPos;
            if (bufferPos >= Int32.MinValue && bufferPos <= Int32.MaxValue)
            {
                _BufferPos = (Int32)bufferPos;
                return;
            }
            CachedReadBufferPos = IntPtr.Zero;
            _StreamPos = newPos;
            _BufferPos = 0;
        }
    }
    public override void SetLength(Int64 value)
    {
        if (_DataBuffer.IsDisposed)
            throw new ObjectDisposedException(GetType().FullName);

        // The pointer is captured before Resize so that a moved block can be detected and the
        // stale cached pointer discarded.
        IntPtr origDataBuffer = _DataBuffer.GetBufferPtr();
        String errorDetails;
        _DataBuffer.Resize(value,out errorDetails);
        if (errorDetails != null)
            throw IGException.Create(errorDetails);

        _StreamLength = value;
        if (_DataBuffer.GetBufferPtr() != origDataBuffer)
        {
            ClearReadBuffer();
            // Shrinking can leave the position beyond the new end, so it is clamped to Length.
            if (_StreamPos > _StreamLength)
                _StreamPos = _StreamLength;
        }
        else if (Position > _StreamLength)
            SetStreamPos(_StreamLength);
    }

    public override Int64 Seek(Int64 offset, SeekOrigin origin)
    {
        Int64 originVal;
        switch (origin)
        {
            case SeekOrigin.Begin:
                originVal = 0;
                break;
            case SeekOrigin.End:
                originVal = _StreamLength;
                break;
            case SeekOrigin.Current:
                originVal = Position;
                break;
            default:
                throw new ArgumentException("Invalid seek origin.", "origin");
        }
        // Keeps originVal + offset within 0..Int64.MaxValue. For example, with origin End, Length
        // 100 and offset -30, Position becomes 70, while an offset of -150 throws.
        if (offset < (-originVal) || offset > (Int64.MaxValue - originVal))
            throw new ArgumentOutOfRangeException("offset");
        return this.Position = originVal + offset;
    }

    /// <summary>
    /// Writes go straight into native memory, so there is nothing to flush.
    /// </summary>
    public override void Flush()
    {
    }

    private IntPtr GetReadBuffer()
    {
        if (CachedReadBufferPos == IntPtr.Zero)
            CachedReadBufferPos = _StreamPos == 0 ? _DataBuffer.GetBufferPtr() : NumberUtil.IntPtr_Add(_DataBuffer.GetBufferPtr(), _StreamPos);
        return CachedReadBufferPos;
    }
    /// <summary>
    /// Folds _BufferPos into _StreamPos and moves the cached pointer by the same amount, so the
    /// pointer returned is exactly at Position and _BufferPos is 0. Callers then set _BufferPos to
    /// the bytes moved, which advances Position.
    /// </summary>
    private IntPtr GetWriteBuffer()
    {
        if (_BufferPos != 0)
        {
            _StreamPos += _BufferPos;
            // When the fold lands on 0, the base pointer is fetched again instead of offsetting
            // the cache.
            CachedReadBufferPos = _StreamPos == 0 ? _DataBuffer.GetBufferPtr() : IntPtr.Add(CachedReadBufferPos, _BufferPos);
            _BufferPos = 0;
        }
        else if (CachedReadBufferPos == IntPtr.Zero)
            CachedReadBufferPos = _StreamPos == 0 ? _DataBuffer.GetBufferPtr() : NumberUtil.IntPtr_Add(_DataBuffer.GetBufferPtr(), _StreamPos);
        return CachedReadBufferPos;
    }

    private Byte ReadNextByte()
    {
        Byte val = Marshal.ReadByte(GetReadBuffer(), _BufferPos);
        // Once the offset reaches Int32.MaxValue, it is folded into _StreamPos before the
        // increment so that it cannot overflow.
        if (_BufferPos >= Int32.MaxValue)
            ClearReadBuffer();
        _BufferPos++;
        return val;
    }

    public override Int32 ReadByte()
    {
        if (_DataBuffer.IsDisposed)
            throw new ObjectDisposedException(GetType().FullName);
        if (Position >= _StreamLength)
            return -1;
        return ReadNextByte();
    }

    public override Int32 Read(Byte[] buffer, Int32 offset, Int32 count)
    {
        if (buffer == null)
            throw new ArgumentNullException("buffer");
        if (offset < 0)
            throw new ArgumentOutOfRangeException("offset");
        if (count < 0)
            throw new ArgumentOutOfRangeException("count");
        if (offset > buffer.Length || count > buffer.Length - offset)
            throw new ArgumentException("An offset and count was used that is not valid for the specified buffer.", "count");
        if (_DataBuffer.IsDisposed)
            throw new ObjectDisposedException(GetType().FullName);

        // When Position is past the end, count becomes 0 here, so the read returns 0.
        Int64 currentPos = Position;
        // For example, with Length 10, Position 7 and count 5, count becomes 3.
        if (count > _StreamLength - currentPos)
            // Int64 to Int32 conversion is safe because we know count will be within range.
            count = (Int32)Math.Max(_StreamLength - currentPos, 0);
        if (count <= 0)
            return 0;
        else if (count == 1)
            buffer[offset] = ReadNextByte();
        else
        {
            Marshal.Copy(GetWriteBuffer(), buffer, offset, count);
            _BufferPos = count;
        }
        return count;
    }

    public override void WriteByte(Byte value)
    {
        if (_DataBuffer.IsDisposed)
            throw new ObjectDisposedException(GetType().FullName);

        Int64 currentPos = Position;
        if (currentPos >= _StreamLength)
        {
            if (currentPos >= Int64.MaxValue)
                throw new IOException("Failed writing data to disk, maximum disk space exceeded.");
            // Growing by one byte may move the block, and SetLength then clears the cache, so
            // GetReadBuffer recomputes the pointer afterwards.
            SetLength(currentPos + 1);
        }
        Marshal.WriteByte(GetReadBuffer(), _BufferPos, value);
        _BufferPos++;
    }

    public override void Write(Byte[] buffer, Int32 offset, Int32 count)
    {
        if (buffer == null)
            throw new ArgumentNullException("buffer");
        if (offset < 0)
            throw new ArgumentOutOfRangeException("offset");
        if (count < 0)
            throw new ArgumentOutOfRangeException("count");
        if (offset > buffer.Length || count > buffer.Length - offset)
            throw new ArgumentException("An offset and count was used that is not valid for the specified buffer.", "count");
        // WriteByte runs its own disposed check, so this early path skips the one below.
        if (count == 1)
        {
            WriteByte(buffer[offset]);
            return;
        }

        if (_DataBuffer.IsDisposed)
            throw new ObjectDisposedException(GetType().FullName);

        Int64 currentPos = Position;
        // For example, with Length 10, Position 8 and count 5, Length becomes 13. When Position is
        // already past the end, even a count of 0 extends Length up to Position.
        if (count > _StreamLength - currentPos)
        {
            if (count > Int64.MaxValue - currentPos)
                throw new IOException("Failed writing data to disk, maximum disk space exceeded.");
            SetLength(currentPos + count);
        }
        Marshal.Copy(buffer, offset, GetWriteBuffer(), count);
        _BufferPos = count;
    }
}

/*
 * Exposes a fixed-size block of unmanaged memory, given as a pointer and a byte length, as a
 * seekable Stream. Every read and write goes through CurrentPointer, which adds the current
 * position to the base pointer. Each transfer then advances position by the bytes actually moved.
 * The length never changes: SetLength accepts only the current length, and a write that would pass
 * the end throws IOException instead of growing the block. Read and write permission come from the
 * FileAccess flags given to the constructor.
 */
using System;
using System.IO;
using System.Security;

internal sealed class NativeMemoryStream : Stream {
    /// <summary>
    /// Base address of the block; every access uses this plus position.
    /// </summary>
    private nint pointer;
    /// <summary>
    /// Fixed byte count; the upper bound for position and for every read or write.
    /// </summary>
    private long length;
    private FileAccess access;
    /// <summary>
    /// Offset from pointer, kept within 0..length by Position and Seek, and advanced only by the
    /// bytes actually transferred.
    /// </summary>
    private long position;

    [SecurityCritical]
    public NativeMemoryStream(IntPtr pointer, long length, FileAccess access)
    {
        // A negative length is rejected; with zero, reads report end of stream and WriteByte
        // throws.
        if (length < 0)
            throw new System.ArgumentOutOfRangeException(ManifestStrings.ResolveString(-42205278), ManifestStrings.ResolveString(-42205255));

        if (pointer == IntPtr.Zero && length > 0L && (this.access & FileAccess.ReadWrite) != 0)
            throw new System.ArgumentNullException(ManifestStrings.ResolveString(-42205311));

        this.pointer = pointer;
        this.length = length;
        this.access = access;
    }

    public override long Length { get {
            return this.length;
        } }

    public override long Position
    {
        get
        {
            return this.position;
        }
        set
        {
            // Setting position equal to length is allowed; it places the stream at its end, so the
            // next ReadByte returns -1.
            if (value < 0L || value > this.length)
                throw new System.ArgumentOutOfRangeException(ManifestStrings.ResolveString(-42205284));
            this.position = value;
        }
    }

    public override bool CanSeek { get {
            return true;
        } }

    public override bool CanRead { get {
            return (this.access & FileAccess.Read) != 0;
        } }

    public override bool CanWrite { get {
            return (this.access & FileAccess.Write) != 0;
        } }

    /// <summary>
    /// Resizing is not supported: with write access only a value equal to the current length
    /// passes, and it changes nothing; any other value throws IOException.
    /// </summary>
    public override void SetLength(long value)
    {
        if ((this.access & FileAccess.Write) == 0)
            throw new System.NotSupportedException(ManifestStrings.ResolveString(-42205205));
        if (value != this.length)
            throw new System.IO.IOException(ManifestStrings.ResolveString(-42205195));
    }

    /// <summary>
    /// Address of the byte at position, computed on each use so it follows every Seek and transfer.
    /// </summary>
    private IntPtr CurrentPointer()
    {
        return NumericHelper.OffsetPointer(pointer, position);
    }

    /// <summary>
    /// Nothing to flush: every write already lands directly in the native memory.
    /// </summary>
    public override void Flush()
    {
    }

    /// <summary>
    /// Each origin is checked so the new position stays within 0..length; otherwise IOException is
    /// thrown and position is unchanged. Example with length 100 and position 30: Current with -40
    /// fails because -40 &lt; -30, Current with 50 gives 80, End with -10 gives 90, and End with 5
    /// fails.
    /// </summary>
    public override long Seek(long offset, SeekOrigin origin)
    {
        switch (origin)
        {
            case SeekOrigin.Begin:
                if (offset < 0L || offset > this.length)
                    throw new System.IO.IOException(ManifestStrings.ResolveString(-42205232));
                this.position = offset;
                break;
            case SeekOrigin.Current:
                if (offset < -this.position || offset > this.length - this.position)
                    throw new System.IO.IOException(ManifestStrings.ResolveString(-42205232));
                this.position += offset;
                break;
            case SeekOrigin.End:
                if (offset > 0L || offset < -this.length)
                    throw new System.IO.IOException(ManifestStrings.ResolveString(-42205232));
                this.position = this.length + offset;
                break;
            default:
                throw new System.ArgumentException(ManifestStrings.ResolveString(-42301607));
        }
        return this.position;
    }

    public override int ReadByte()
    {
        if ((this.access & FileAccess.Read) == 0)
            throw new System.NotSupportedException(ManifestStrings.ResolveString(-42206150));
        // At or past the end ReadByte returns -1 rather than throwing.
        if (this.position >= this.length)
            return -1;
        byte num = NativeInterop.ReadByteAt(this.CurrentPointer());
        ++this.position;
        return num;
    }

    public override int Read(byte[] buffer, int offset, int count)
    {
        if ((this.access & FileAccess.Read) == 0)
            throw new System.NotSupportedException(ManifestStrings.ResolveString(-42206150));
        // A zero count returns 0 before the buffer is checked, so a null buffer with a zero count
        // does not throw.
        if (count == 0)
            return 0;
        if (count < 0)
            throw new System.ArgumentOutOfRangeException(ManifestStrings.ResolveString(-42206204), ManifestStrings.ResolveString(-42206189));
        if (buffer == null)
            throw new System.ArgumentNullException(ManifestStrings.ResolveString(-42206087));
        if (offset < 0)
            throw new System.ArgumentOutOfRangeException(ManifestStrings.ResolveString(-42206092), ManifestStrings.ResolveString(-42206141));
        // The range offset..offset+count must fit in the buffer; an offset beyond the buffer's
        // length gets a different message from a count that overruns it.
        if (offset + count > buffer.Length)
        {
            if (offset > buffer.Length)
                throw new System.ArgumentException(ManifestStrings.ResolveString(-42041381), ManifestStrings.ResolveString(-42205973));
            throw new System.ArgumentException(ManifestStrings.ResolveString(-42206034), ManifestStrings.ResolveString(-42206022));
        }
        // Reads are clamped to the bytes left. Example: length 10, position 8 and count 5 copy 2
        // bytes and return 2. The cast stays in range because the clamped value is below the
        // original int count.
        if (count > this.length - this.position)
        {
            count = (int)(this.length - this.position);
            if (count <= 0)
                return 0;
        }
        NativeInterop.CopyArray(this.CurrentPointer(), buffer, offset, count);
        this.position += count;
        return count;
    }

    /// <summary>
    /// Reads up to buffer.Length bytes, with the same end clamping as the array overload.
    /// </summary>
    public override int Read(Span<byte> buffer)
    {
        int count = buffer.Length;
        if (count > this.length - this.position)
        {
            count = (int)(this.length - this.position);
            if (count <= 0)
                return 0;
        }
        MemoryHandle.ReadInto(buffer, this.CurrentPointer(), count);
        this.position += count;
        return count;
    }

    public override void WriteByte(byte value)
    {
        if ((this.access & FileAccess.Write) == 0)
            throw new System.NotSupportedException(ManifestStrings.ResolveString(-42205205));
        // A write at the end throws IOException; the block never grows.
        if (this.position >= this.length)
            throw new System.IO.IOException(ManifestStrings.ResolveString(-42205961));
        NativeInterop.WriteByteAt(this.CurrentPointer(), value);
        ++this.position;
    }

    public override void Write(byte[] buffer, int offset, int count)
    {
        if ((this.access & FileAccess.Write) == 0)
            throw new System.NotSupportedException(ManifestStrings.ResolveString(-42205205));
        if (count == 0)
            return;
        if (count < 0)
            throw new System.ArgumentOutOfRangeException(ManifestStrings.ResolveString(-42205896), ManifestStrings.ResolveString(-42206189));
        if (buffer == null)
            throw new System.ArgumentNullException(ManifestStrings.ResolveString(-42205897));
        if (offset < 0)
            throw new System.ArgumentOutOfRangeException(ManifestStrings.ResolveString(-42205950), ManifestStrings.ResolveString(-42206141));
        if (offset + count > buffer.Length)
        {
            if (offset > buffer.Length)
                throw new System.ArgumentException(ManifestStrings.ResolveString(-42041381), ManifestStrings.ResolveString(-42205973));
            throw new System.ArgumentException(ManifestStrings.ResolveString(-42206034), ManifestStrings.ResolveString(-42206022));
        }
        // Unlike Read, a write that does not fit in the remaining bytes is rejected as a whole,
        // and nothing is copied.
        if (count > this.length - this.position)
            throw new System.IO.IOException(ManifestStrings.ResolveString(-42205961));
        NativeInterop.CopyArray(buffer, offset, this.CurrentPointer(), count);
        this.position += count;
    }

    /// <summary>
    /// Applies the same all-or-nothing bound check as the array Write, then copies buffer.Length
    /// bytes at the current position.
    /// </summary>
    public override void Write(ReadOnlySpan<byte> buffer)
    {
        if (buffer.Length > this.length - this.position)
            throw new System.IO.IOException(ManifestStrings.ResolveString(-42205961));
        MemoryHandle.WriteFrom(this.CurrentPointer(), buffer.Length, buffer);
        this.position += buffer.Length;
    }
}

/*
 * Wraps a stream object held behind a handle, forwarding most operations to an ImageData wrapper
 * built from haj on each call. Writers replace, append or set segments of the stream data from
 * arrays, ranges or pointers, and can clear filters first. Readers report compression types and
 * copy bytes out through an owned handle. Each forwarding call is followed by GC.KeepAlive(this)
 * so the object stays reachable until the call on the handle has returned. Public constructors
 * store any supplied data before registering the object with the given document.
 */
using System;
using System.ComponentModel;
using WebAlvetor.IG.Objects;
using WebAlvetor.ImageGlue.Internal;

#pragma warning disable CS1591

[Category("Component")]
internal partial class StreamObject : ImageContext, IEquatable<StreamObject>
{
	internal StreamObject(NativeHandle2 pR, HandleWrapper p) : base(pR, p)
	{
	}
	/// <summary>
	/// The file argument only goes into the string passed to the base constructor, framed by two
	/// table strings; unlike the two-argument form, no data is loaded here.
	/// </summary>
	internal StreamObject(string file) : base(string.Concat(StringTable.anny(1402522340), file, StringTable.anny(1402522356)))
	{
	}
	/// <summary>
	/// desc is framed the same way for the base, then file is converted to bytes and stored as the
	/// stream data.
	/// </summary>
	internal StreamObject(string file, string desc) : base(string.Concat(StringTable.anny(1402522340), desc, StringTable.anny(1402522356)))
	{
		SetDataFromText(file);
	}
	internal StreamObject(byte[] bytes, string desc) : base(string.Concat(StringTable.anny(1402522340), desc, StringTable.anny(1402522356)))
	{
		SetData(bytes);
	}

	/// <summary>
	/// StreamObject constructor.
	/// </summary>
	[Category("Settings"), Description("StreamObject constructor.")]
	public StreamObject(HandleWrapper doc) : base(StringTable.anny(1402522334))
	{
		// A null document is allowed; the object is then not registered with any document.
		if (doc != null)
		{
			doc.xju(this);
		}
	}
	/// <summary>
	/// StreamObject constructor.
	/// </summary>
	[Category("Settings"), Description("StreamObject constructor.")]
	public StreamObject(HandleWrapper doc, string file) : base(StringTable.anny(1402522334))
	{
		// Data is set before registration, so the document is given an object that already holds
		// the converted text.
		SetDataFromText(file);
		if (doc != null)
		{
			doc.xju(this);
		}
	}
	/// <summary>
	/// StreamObject constructor.
	/// </summary>
	[Category("Settings"), Description("StreamObject constructor.")]
	public StreamObject(HandleWrapper doc, byte[] bytes) : base(StringTable.anny(1402522334))
	{
		SetData(bytes);
		if (doc != null)
		{
			doc.xju(this);
		}
	}

	/// <summary>
	/// Test whether the two StreamObjects are the same.
	/// </summary>
	[Category("Settings"), Description("Test whether the two StreamObjects are the same.")]
	public bool Equals(StreamObject obj)
	{
		return base.Equals(obj);
	}

	internal ImageData GetHandle()
	{
		// A new wrapper is created on every call rather than cached.
		return new ImageData(haj);
	}
	/// <summary>
	/// The number of bytes of encoded stream data.
	/// </summary>
	[Category("Settings"), Description("The number of bytes of encoded stream data.")]
	public Int32 EncodedLength
	{
		get;
	}
	/// <summary>
	/// Whether the stream data is compressed or otherwise encoded.
	/// </summary>
	[Category("Settings"), Description("Whether the stream data is compressed or otherwise encoded.")]
	public bool IsCompressed
	{
		get;
	}
	/// <summary>
	/// The primary compression type.
	/// </summary>
	[Category("Settings"), Description("The primary compression type.")]
	public CompressionType PrimaryCompression
	{
		get
		{
			int num = GetHandle().xwk();
			GC.KeepAlive(this);
			// Codes with no CompressionType member map to Unknown instead of being cast.
			if (!Enum.IsDefined(typeof(CompressionType), num))
			{
				return CompressionType.Unknown;
			}
			return (CompressionType)num;
		}
	}
	/// <summary>
	/// All compression types, ordered in terms of the complete decompression sequence required for the stream.
	/// </summary>
	[Category("Settings"), Description("All compression types, ordered in terms of the complete decompression sequence required for the stream.")]
	public CompressionType[] CompressionSequence
	{
		get
		{
			byte[] compressions = GetHandle().xwl();
			GC.KeepAlive(this);
			CompressionType[] array = new CompressionType[compressions.Length];
			for (int i = 0; i < compressions.Length; i++)
			{
				// Each byte is cast directly with no IsDefined check, so codes outside the enum
				// stay as raw numeric values instead of becoming Unknown.
				array[i] = (CompressionType)compressions[i];
			}
			return array;
		}
	}

	[Category("Settings")]
	public byte[] ReadData(bool decompress)
	{
		if (!decompress)
		{
			return ReadData();
		}
		// A null destination makes ReadInto only measure: with int.MaxValue as the cap it returns
		// the full stored length, which sizes the array for the second, copying call.
		int uncompressedOutputBufferLength = ReadInto(null, 0, int.MaxValue);
		byte[] bytes = new byte[uncompressedOutputBufferLength];
		ReadInto(bytes, 0, uncompressedOutputBufferLength);
		// The handle is flushed only on the decompressing path, after the copy has finished.
		FlushHandle();
		return bytes;
	}
	[Category("Settings")]
	public Int32 ReadInto(byte[] dest, Int32 offset, Int32 max)
	{
		Int32 returnResult;
		// The handle from hbj(false) is disposed when the using block ends, including when an
		// exception is thrown.
		using (OwnedHandle @ref = hbj(false))
		{
			if (@ref == null)
			{
				string message = StringTable.anny(1402965661);
				Int32 objectType = arfy;
				throw new ArgumentException(message + objectType.ToString() + StringTable.anny(1402984224));
			}
			// A zero handle counts as empty, so Flags is read as the byte length only when a
			// handle is present.
			uint len = (@ref.Handle == IntPtr.Zero) ? 0U : @ref.Flags;
			// Lengths above int.MaxValue cannot fit the Int32 result and are rejected with a
			// message that includes the arfy value.
			if (len > 2147483647U)
			{
				string message2 = StringTable.anny(1402965619);
				Int32 objectType = arfy;
				throw new ArgumentException(message2 + objectType.ToString() + StringTable.anny(1402965572));
			}
			// The count is capped by max: with 500 stored bytes and max 200, 200 bytes are copied
			// and 200 returned.
			int num = Math.Min((int)len, max);
			// With a null dest nothing is copied but the capped count is still returned, which is
			// what the measuring call relies on.
			if (len > 0U && dest != null)
			{
				MemoryHelper.moq(@ref.Handle, dest, offset, num);
			}
			returnResult = num;
		}
		return returnResult;
	}

	[Category("Settings")]
	public virtual void CopyFrom(StreamObject theStream)
	{
		GetHandle().xwn(theStream.GetHandle());
		GC.KeepAlive(this);
	}
	[Category("Settings")]
	public virtual void SetData(byte[] bytes)
	{
		GetHandle().xwo(bytes);
		GC.KeepAlive(this);
	}
	[Category("Settings")]
	public virtual void SetDataRange(byte[] bytes, Int32 offset, Int32 cBytes)
	{
		GetHandle().xwo(bytes, offset, cBytes);
		GC.KeepAlive(this);
	}
	[Category("Settings")]
	public virtual void SetDataClearing(byte[] bytes, bool restoreFilter)
	{
		// Filters are cleared before the new bytes are written, not after.
		if (restoreFilter)
		{
			ClearFilters();
		}
		SetData(bytes);
	}
	[Category("Settings")]
	public virtual void SetDataRangeClearing(byte[] bytes, Int32 offset, Int32 cBytes, bool restoreFilter)
	{
		if (restoreFilter)
		{
			ClearFilters();
		}
		SetDataRange(bytes, offset, cBytes);
	}
	internal virtual void SetDataFromPointer(IntPtr bytes, Int32 cBytes)
	{
		GetHandle().xwo(bytes, cBytes);
		GC.KeepAlive(this);
	}
	internal virtual void AppendData(byte[] bytes)
	{
		GetHandle().xwp(bytes);
		GC.KeepAlive(this);
	}
	internal virtual void AppendDataRange(byte[] bytes, Int32 offset, Int32 cBytes)
	{
		GetHandle().xwp(bytes, offset, cBytes);
		GC.KeepAlive(this);
	}
	internal virtual void AppendDataFromPointer(IntPtr bytes, Int32 cBytes)
	{
		GetHandle().xwp(bytes, cBytes);
		GC.KeepAlive(this);
	}
	internal virtual void SetFilterType(Int32 length)
	{
		GetHandle().xwr(length);
		GC.KeepAlive(this);
	}
	internal virtual void SetSegmentData(Int32 index, byte[] bytes)
	{
		GetHandle().xwn(index, bytes);
		GC.KeepAlive(this);
	}
	internal virtual void SetSegmentRange(Int32 index, byte[] bytes, Int32 offset, Int32 cBytes)
	{
		GetHandle().xwn(index, bytes, offset, cBytes);
		GC.KeepAlive(this);
	}
	internal virtual void SetSegmentFromPointer(Int32 index, IntPtr bytes, Int32 cBytes)
	{
		GetHandle().xwn(index, bytes, cBytes);
		GC.KeepAlive(this);
	}
	internal virtual void ReplaceSegmentRange(Int32 index, byte[] bytes, Int32 offset, Int32 cBytes)
	{
		GetHandle().xws(index, bytes, offset, cBytes);
		GC.KeepAlive(this);
	}
	[Category("Settings")]
	public void SetDataFromText(string filename)
	{
		byte[] bytes;
		try
		{
			// IGException passes through unchanged; any other exception from the conversion is
			// transcoded into one and thrown.
			bytes = StringEncoder.acjo(filename);
		}
		catch (IGException)
		{
			throw;
		}
		catch (Exception ex)
		{
			throw IGException.Transcode(ex, true);
		}
		// Data is replaced only after conversion succeeds, so a failed conversion leaves the
		// existing data untouched.
		SetData(bytes);
	}
	[Category("Settings")]
	public void SetTypeName(string name)
	{
		GetHandle().xwu(name);
		GC.KeepAlive(this);
	}
	[Category("Settings")]
	public void ResetStream()
	{
		GetHandle().xwv();
		GC.KeepAlive(this);
	}
	[Category("Settings")]
	public bool HasValidData()
	{
		// Forwards with expand false and -1 as the second argument, the same -1 that
		// CheckIntegrityStrict passes.
		return HasValidData(false, -1);
	}
	[Category("Settings")]
	public bool CheckIntegrityStrict(bool expand)
	{
		return HasValidData(expand, -1);
	}
	[Category("Settings")]
	public bool CanDecode()
	{
		return CanDecode(false);
	}
	[Category("Settings")]
	public bool CanEncode()
	{
		return CanEncode(false);
	}
	[Category("Settings")]
	public bool HasDecodeErrors()
	{
		return HasDecodeErrors(false);
	}
	[Category("Settings")]
	public void ClearFilters()
	{
		GetHandle().xxb();
		GC.KeepAlive(this);
	}
	[Category("Settings")]
	public void FlushHandle()
	{
		hbk();
	}
}

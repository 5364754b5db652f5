using System;
using System.ComponentModel;

[Category("Component")]
internal partial class StreamObject : IndirectObject, System.IEquatable<StreamObject>
{

	internal StreamObject(NativeThingHandle handle, ObjectCollection owner) : base(handle, owner) {}

	/// <summary>
	/// The type tag is wrapped between two fixed strings to make the object's initial content.
	/// </summary>
	internal StreamObject(string tag) : base(ManifestStrings.ResolveString(-42370982) + tag + ManifestStrings.ResolveString(-42370902)) { }

	/// <summary>
	///  Constructs composite blob with initial contents.
	/// </summary>
	/// <param name="path">File to read the initial contents from.</param>
	/// <param name="tag">New object's type tag.</param>
	/// <exclude></exclude>
	internal StreamObject(string path, string tag) : base(ManifestStrings.ResolveString(-42370982) + tag + ManifestStrings.ResolveString(-42370902))
	{
		LoadFile(path);
	}

	/// <summary>
	///  Constructs composite blob with initial contents.
	/// </summary>
	/// <param name="content">Initial contents.</param>
	/// <param name="tag">New object's type tag.</param>
	/// <exclude></exclude>
	internal StreamObject(byte[] content, string tag) : base(ManifestStrings.ResolveString(-42370982) + tag + ManifestStrings.ResolveString(-42370902))
	{
		AddData(content);
	}

	/// <summary>
	///  Constructs an empty StreamObject.
	/// </summary>
	[Category("Settings")]
	[Description("StreamObject constructor.")]
	public StreamObject(ObjectCollection owner) : base(ManifestStrings.ResolveString(-42370896))
	{
		// A null owner leaves the object unregistered.
		if (owner != null)
		{
			owner.AddObject(this);
		}
	}

	/// <summary>
	///  Constructs a StreamObject with the contents of a file.
	/// </summary>
	/// <param name="path">File to read the contents from.</param>
	[Category("Settings")]
	[Description("StreamObject constructor.")]
	public StreamObject(ObjectCollection owner, string path) : base(ManifestStrings.ResolveString(-42370896))
	{
		// The file is loaded before registering, so a failed read throws before the owner ever
		// holds the object.
		LoadFile(path);
		if (owner != null)
		{
			owner.AddObject(this);
		}
	}

	/// <summary>
	///  Constructs a StreamObject with the input data.
	/// </summary>
	/// <param name="content">Initial contents.</param>
	[Category("Settings")]
	[Description("StreamObject constructor.")]
	public StreamObject(ObjectCollection owner, byte[] content) : base(ManifestStrings.ResolveString(-42370896))
	{
		AddData(content);
		if (owner != null)
		{
			owner.AddObject(this);
		}
	}

	/// <summary>
	///  Determines whether the two StreamObjects are the same.
	/// </summary>
	/// <returns>True if this equals the input StreamObject; otherwise false.</returns>
	/// <param name="other">StreamObject to test.</param>
	[Category("Settings")]
	[Description("Test whether the two StreamObjects are the same.")]
	public bool Equals(StreamObject other)
	{
		return base.Equals(other);
	}

	/// <summary>
	/// Internal handle to this object's backing implementation.
	/// </summary>
	/// <returns>Backing implementation of this object.</returns>
	///  <exclude></exclude>
	internal NativeHandle6 GetHandle()
	{
		return new NativeHandle6(this.NativeBridge);
	}

	/// <summary>
	///  Number of bytes of encoded stream data.
	/// </summary>
	[Category("Settings")]
	[Description("The number of bytes of encoded stream data.")]
	public int EncodedLength {get; private set;}

	/// <summary>
	///  Whether the stream data is compressed or otherwise encoded.
	/// </summary>
	[Category("Settings")]
	[Description("Whether the stream data is compressed or otherwise encoded.")]
	public bool IsEncoded {get; private set;}

	/// <summary>
	///  The primary compression type.
	/// </summary>
	[Category("Settings")]
	[Description("The primary compression type.")]
	public CompressionMethod CompressionType
	{
	get
	{

		// The native value may come from a newer library; values unknown to the enum map to
		// Unknown rather than an undefined enum.
		int value = this.GetHandle().GetIntOption();

		// Keeps this object alive until the native call returns, so finalisation can't free the
		// handle underneath it.
		GC.KeepAlive(this);

		// Check that our binding code is up to date with the library.
		if (Enum.IsDefined(typeof(CompressionMethod), value) == false) return CompressionMethod.Unknown;

		return (CompressionMethod)value;
	}
	}

	/// <summary>
	///  All compression types, ordered in terms of the complete decompression sequence required for the stream.
	/// </summary>
	[Category("Settings")]
	[Description("All compression types, ordered in terms of the complete decompression sequence required for the stream.")]
	public CompressionMethod[] CompressionSequence
	{
	get
	{

		byte[] result = this.GetHandle().GetBytesSetting();

		GC.KeepAlive(this);

		CompressionMethod[] libraryresult = new CompressionMethod[result.Length];
		// Each byte is cast directly with no IsDefined check, unlike CompressionType, so unknown
		// codes pass through as raw values.
		for (int i = 0; i < result.Length; i++) libraryresult[i] = (CompressionMethod)result[i];

		return libraryresult;
	}
	}

	/// <summary>
	///  Returns a copy of all stream data in the stream.
	/// </summary>
	/// <param name="released">False to by-value copy the stream. True to release the stream data after copying it. Released data must be re-obtained or reconstructed.</param>
	/// <returns>Copy of the streamed data.</returns>
	[Category("Settings")]
	public byte[] GetBytes(bool released)
	{
		// Passing false makes a plain copy; true reads the length, copies, then calls Close so the
		// data must be obtained again.
		if (!released) return GetBytes();
		// A null buffer only measures; Int32.MaxValue caps the copy at the full data length.
		int datasize = Read(null, 0, Int32.MaxValue);
		byte[] data = new byte[datasize];
		Read(data, 0, datasize);
		Close();
		return data;
	}

	/// <summary>
	///  Returns a copy of part of the stream data currently in this StreamObject.
	/// </summary>
	/// <param name="buffer">Existing buffer to write the stream data into.  Can be null if only determining the length.</param>
	/// <param name="offset">Offset into the buffer to begin copying to.</param>
	/// <param name="length">Maximum length to copy into the buffer.</param>
	/// <returns>Number of bytes actually written to the buffer.</returns>
	[Category("Settings")]
	public int Read(byte[] buffer, int offset, int length)
	{

		int result;
		using (NativeBuffer _handle = this.GetData(false))
		{

			// A null buffer from GetData means no data object exists, reported as an argument
			// error with the object id.
			if (_handle == null) throw new System.ArgumentException(ManifestStrings.ResolveString(-42061280) + this.ObjectId.ToString() + ManifestStrings.ResolveString(-42046708));

			// 32-bit, so dataLength must fit in 31 bits.
			uint datalength = _handle.Address == IntPtr.Zero ? 0u : _handle.Length;
			// Lengths above Int32.MaxValue can't be cast to int safely, so they throw instead.
			if (datalength > Int32.MaxValue) throw new System.ArgumentException(ManifestStrings.ResolveString(-42061286) + this.ObjectId.ToString() + ManifestStrings.ResolveString(-42061205));

			// The result is the smaller of data length and requested length, and is returned even
			// when buffer is null.
			int targetlength = Math.Min((int)datalength, length);

			// Buffer may be null if a caller only needs to know the length.
			if (datalength > 0 && buffer != null)
			{
				// The caller must make sure offset plus targetlength fits inside buffer; no check
				// is done here.
				NativeInterop.CopyArray(_handle.Address, buffer, offset, targetlength);
			}

			result = targetlength;
		}

		return result;
	}

	/// <summary>
	///  Append the input StreamObject to this StreamObject.
	/// </summary>
	/// <param name="toAppend">StreamObject to append to the end of this StreamObject.</param>
	[Category("Settings")]
	public virtual void AddData(StreamObject toAppend)
	{
		this.GetHandle().CopyFrom(toAppend.GetHandle());
		GC.KeepAlive(this);
	}

	/// <summary>
	///  Append the input bytes to this StreamObject.
	/// </summary>
	/// <param name="toAppend">Blob to append to the end of this StreamObject.</param>
	[Category("Settings")]
	public virtual void AddData(byte[] toAppend)
	{
		this.GetHandle().SetBytes(toAppend);
		GC.KeepAlive(this);
	}

	/// <summary>
	///  Append the input bytes to this StreamObject.
	/// </summary>
	/// <param name="toAppend">Blob to append to the end of this StreamObject.</param>
	[Category("Settings")]
	public virtual void AddData(byte[] toAppend, int offset, int length)
	{
		this.GetHandle().SetBytes(toAppend, offset, length);
		GC.KeepAlive(this);
	}

	/// <summary>
	///  Appends the input stream data to the end of the 
	///  composite blob.
	/// </summary>
	/// <param name="toAppend">Bytes to append.</param>
	/// <param name="released">Whether to release the current contents first.</param>
	[Category("Settings")]
	public virtual void AddData(byte[] toAppend, bool released)
	{
		// When released is true, the current contents are cleared via Decode before the new bytes
		// are added.
		if (released) Decode();
		AddData(toAppend);
	}

	/// <summary>
	///  Appends the input stream data to the end of the 
	///  composite blob.
	/// </summary>
	/// <param name="toAppend">Bytes to append.</param>
	/// <param name="offset">Offset of the first byte to append.</param>
	/// <param name="length">Number of bytes to append.</param>
	/// <param name="released">Whether to release the current contents first.</param>
	[Category("Settings")]
	public virtual void AddData(byte[] toAppend, int offset, int length, bool released)
	{
		if (released) Decode();
		AddData(toAppend, offset, length);
	}


	/// <exclude></exclude>
	internal virtual void AddData(System.IntPtr toAppend, int length)
	{
		this.GetHandle().SetBytes(toAppend, length);
		GC.KeepAlive(this);
	}

	/// <exclude></exclude>
	internal virtual void Append(byte[] bytes)
	{
		this.GetHandle().SetSecondaryBytes(bytes);
		GC.KeepAlive(this);
	}

	/// <exclude></exclude>
	internal virtual void Append(byte[] bytes, int offset, int length)
	{
		this.GetHandle().SetSecondaryBytes(bytes, offset, length);
		GC.KeepAlive(this);
	}

	/// <exclude></exclude>
	internal virtual void Append(System.IntPtr rawdata, int length)
	{
		this.GetHandle().SetSecondaryBytes(rawdata, length);
		GC.KeepAlive(this);
	}

	/// <exclude></exclude>
	internal virtual void Seek(int amount)
	{
		this.GetHandle().SetLowerBound(amount);
		GC.KeepAlive(this);
	}

	/// <exclude></exclude>
	internal virtual void Insert(int offset, byte[] bytes)
	{
		this.GetHandle().SetBytesAt(offset, bytes);
		GC.KeepAlive(this);
	}

	/// <exclude></exclude>
	internal virtual void Insert(int offset, byte[] bytes, int srcoffset, int length)
	{
		this.GetHandle().SetBytesAt(offset, bytes, srcoffset, length);
		GC.KeepAlive(this);
	}

	/// <exclude></exclude>
	internal virtual void Insert(int offset, System.IntPtr rawdata, int length)
	{
		this.GetHandle().SetBytesAt(offset, rawdata, length);
		GC.KeepAlive(this);
	}

	/// <exclude></exclude>
	internal virtual void Replace(int offset, byte[] bytes, int srcoffset, int length)
	{
		this.GetHandle().GetBytesRange(offset, bytes, srcoffset, length);
		GC.KeepAlive(this);
	}

	[Category("Settings")]
	public void LoadFile(string path)
	{
		byte[] data;
		try
		{
			data = FileIO.ReadAllFileBytes(path);
		}
		catch (WebAlvetor.ImageGlue.Internal.IGException)
		{
			throw;
		}
		catch (System.Exception x)
		{
			throw WebAlvetor.ImageGlue.Internal.IGException.Transcode(x, true);
		}
		AddData(data);
	}

	[Category("Settings")]
	public void WriteText(string text)
	{
		this.GetHandle().SetString(text);
		GC.KeepAlive(this);
	}

	[Category("Settings")]
	public void Reset()
	{
		this.GetHandle().Reset();
		GC.KeepAlive(this);
	}

	[Category("Settings")]
	public bool IsWellFormed()
	{
		return IsWellFormed(false, -1);
	}

	[Category("Settings")]
	public bool IsWellFormed(bool check)
	{
		return IsWellFormed(check, -1);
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
	public bool IsDecodable()
	{
		return IsDecodable(false);
	}

	[Category("Settings")]
	public void Decode()
	{
		this.GetHandle().ClearState();
		GC.KeepAlive(this);
	}

	[Category("Settings")]
	public void Close()
	{
		Reload();
	}
}

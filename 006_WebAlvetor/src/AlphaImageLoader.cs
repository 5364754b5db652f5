/*
 * Wraps a native image engine handle in a disposable managed object. The object loads image data
 * from a file, byte array, stream or GDI+ bitmap and forwards editing, query and frame-selection
 * calls to that engine. The static Open methods either delegate to a ReadOptions loader with a 96
 * by 96 render context, or build a fresh instance and push the data into its engine. The instance
 * Load methods open a temporary image and then move all of its state into the current object
 * through ClassNowOwnedBy. Most engine calls report failure through an out string that becomes an
 * IGException, and GC.KeepAlive keeps the object reachable until each call returns. ByteArithmetic
 * supplies an integer difference and a wrapping offset for bytes.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.IO;
using Drawing = System.Drawing;
using System.Diagnostics;

using WebAlvetor.ImageGlue.Internal;

[Category("Component")]
internal partial class ManagedImage : IDisposable
{
	#region Settings

	/// <summary>
	/// Every operation goes through this handle. It is owned unless it came from the internal
	/// constructor, and ownership moves between instances in ClassNowOwnedBy.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] internal ImageHandle2 Engine;
	/// <summary>
	/// When this is non-null and its IsImageFormat returns false, IsImageSource is false. In that
	/// case many setters store values locally or do nothing instead of calling the engine. Finalise
	/// disposes it.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] internal ReadOptions loader;
	/// <summary>
	/// ReleaseFile deletes this path from disk only when IsTempFile is set, and it clears both
	/// fields either way.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] internal string filePath;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] internal bool IsTempFile;
	/// <summary>
	/// OpenFile sets this only when the loader's image kept the very filename it was asked to open.
	/// ReleaseFile clears it.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] private bool requiresFile;
	/// <summary>
	/// Finalise disposes this stream unless TakeSource handed it out earlier, which happens only
	/// when streamRequired is set.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] internal Stream SourceStream;
	/// <summary>
	/// The CurrentFrame setter uses this for non-image sources, and its PageCount bounds the pages
	/// that can be selected.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] internal Document2 Frames;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] private bool streamRequired;
	/// <summary>
	/// These cached values are zeroed by Finalise and copied across by ClassNowOwnedBy.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] internal int StateA;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] internal int StateB;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] internal int StateC;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] internal int compression;
	/// <summary>
	/// Counts AcquirePointer calls not yet matched by ReleasePointer. NativePointer is fetched when
	/// the count goes from 0 to 1 and released when it returns to 0.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] internal int PointerRefCount;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] internal double Scale;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] internal double Gamma;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] internal double Threshold;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] internal double Tolerance;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] internal double Opacity;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] internal ManagedImage Parent;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] internal bool IsSubImage;
	/// <summary>
	/// Only when this is true does ReleaseResources or ClassNowOwnedBy commit the handle. A
	/// borrowed handle is simply dropped.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] private bool ownsEngine = true;
	/// <summary>
	/// This frame number is 1-based, so frame n takes its label from FrameLabels[n - 1].
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] internal int SelectedFrame = 1;
	/// <summary>
	/// Only non-image sources store this value. For image sources, SetSmoothing forwards the value
	/// to the engine and leaves this field unchanged.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] internal bool Smoothing = true;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] internal XRect2 SelectionBox = new XRect2();
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] internal XRect2 BoundsCache = new XRect2();
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] internal List<string> FrameLabels = new List<string>();
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] internal IntPtr NativePointer = IntPtr.Zero;

	/// <summary>
	/// Borrows an existing handle without taking ownership, so disposal will not commit it. The
	/// constructor throws if the handle reports IsSatisfied.
	/// </summary>
	internal ManagedImage(ImageHandle2 image)
	{
		if (image.IsSatisfied())
			throw IGException.Create(ManifestStrings.ResolveString(-42387803));
		this.Engine = image;
		ownsEngine = false;
	}

	[Category("Settings")]
	[Description("Image constructor.")]
	public ManagedImage()
	{
		// Creates a handle that this instance owns, and throws if the new handle reports
		// IsSatisfied.
		this.Engine = ImageHandle2.Create();
		if (this.Engine.IsSatisfied())
			throw IGException.Create(ManifestStrings.ResolveString(-42387834));
	}

	[Category("Settings")]
	[Description("XPoint destructor.")]
	~ManagedImage()
	{
		// Passes false so that Finalise, which disposes the loader, stream and Frames, runs only
		// from Dispose. The native pointer and handle are still released here.
		this.ReleaseResources(false);
	}

	[Category("Settings")]
	[Description("Dispose of the XImage.")]
	public void Dispose()
	{
		this.ReleaseResources(true);
		// Resources are already released, so the finalizer does not need to run afterwards.
		GC.SuppressFinalize(this);
	}

	[Category("Settings")]
	public void DetachSource(out ReadOptions config, out Stream stream)
	{
		// TakeSource runs first so the loader, and the stream if streamRequired is set, are nulled
		// out here. They then survive Dispose and reach the caller.
		this.TakeSource(out config, out stream);
		Dispose();
	}

	[Category("Settings")]
	protected virtual void ReleaseResources(bool finalise)
	{
		// Releases the device context whatever the outstanding acquire count is, then zeroes the
		// count.
		if (this.NativePointer != IntPtr.Zero)
		{
			// Release the native pointer.
			string thom = null;
			this.Engine.ReleaseHdc(this.NativePointer, out thom);
			this.NativePointer = IntPtr.Zero;
			this.PointerRefCount = 0;
		}

		if (!this.Engine.IsSatisfied())
		{
			// Commits only an owned handle. A borrowed one is just forgotten by resetting it to
			// default.
			if (this.ownsEngine)
				this.Engine.Commit();
			this.Engine = default(ImageHandle2);
		}
		this.ownsEngine = true;

		ReleaseFile();

		// Call finaliser for manage objects.
		if (finalise)
		{
			this.Finalise();
		}
		GC.KeepAlive(this);
	}

	#endregion Settings
	#region Static

	[Category("Settings")]
	public static ManagedImage OpenFile(string filename, ReadOptions config)
	{
		ManagedImage image = null;
		if (config != null)
		{
			RenderContext2 unit = new RenderContext2(96.0, 96.0);
			try
			{
				image = config.OpenFile(filename, unit);
			}
			finally
			{
                unit.Dispose();
			}
			// This is a string value comparison, so requiresFile is true only when the loader kept
			// the requested path.
			image.requiresFile = image.filePath == filename;
		}
		else
		{
			image = new ManagedImage();
			image.InitializeFromFile(filename, config);
		}
		return image;
	}

	[Category("Settings")]
	public static ManagedImage OpenBytes(byte[] data, ReadOptions config)
	{
		if (config != null)
		{
			RenderContext2 unit = new RenderContext2(96.0, 96.0);
			try
			{
				// The loader's image is returned as is, because a byte source sets no file or
				// stream flags.
				return config.OpenBytes(data, unit);
			}
			finally
			{
                unit.Dispose();
			}
		}
		var image = new ManagedImage();
		image.InitializeFromBytes(data, config);
		return image;
	}

	[Category("Settings")]
	public static ManagedImage OpenStream(Stream stream, ReadOptions config)
	{
		ManagedImage image;
		if (config != null)
		{
			RenderContext2 unit = new RenderContext2(96.0, 96.0);
			try
			{
				image = config.OpenStream(stream, unit);
			}
			finally
			{
                unit.Dispose();
			}
			// Stream does not overload ==, so streamRequired is true only when the loader kept
			// this same stream object.
			image.streamRequired = image.SourceStream == stream;
			return image;
		}
		image = new ManagedImage();
		// Passing false for can_seek makes InitializeFromStream rewind a seekable stream to
		// position 0.
		image.InitializeFromStream(stream, config, false);
		return image;
	}

	internal static ManagedImage FromBitmap(Drawing.Bitmap source)
	{
		var image = new ManagedImage();
		image.InitializeFromBitmap(source);
		return image;
	}

	#endregion Static
	#region Instance

	[Category("Settings")]
	public virtual void LoadFile(string filename)
	{
		// Opens with a null config so the engine reads the file itself. ClassNowOwnedBy then moves
		// the temporary image's handle and state into this object and resets the temporary one.
		this.Reset();
		ManagedImage image = ManagedImage.OpenFile(filename, null);
		if (image != null)
		{
			ClassNowOwnedBy(image, this);
		}
	}

	internal void InitializeFromFile(string filename, ReadOptions config)
	{
		this.Reset();
		// Module and load settings must be applied after Reset and before SetFile so the engine
		// reads the file with them.
		SetConfigParam(config);
		string text = null;
		this.Engine.SetFile(filename, out text);
		GC.KeepAlive(this);
		if (text != null)
			throw IGException.Create(text);
	}

	[Category("Settings")]
	public virtual void LoadBytes(byte[] data)
	{
		this.Reset();
		ManagedImage image = ManagedImage.OpenBytes(data, null);
		if (image != null)
		{
			ClassNowOwnedBy(image, this);
		}
	}

	internal void InitializeFromBytes(byte[] data, ReadOptions config)
	{
		this.Reset();
		SetConfigParam(config);
		string text = null;
		// A null array is passed to the engine with a length of 0.
		this.Engine.SetData(data, data == null ? 0 : data.Length, out text);
		GC.KeepAlive(this);
		if (text != null)
			throw IGException.Create(text);
	}

	[Category("Settings")]
	public virtual void LoadStream(Stream stream)
	{
		this.Reset();
		ReadOptions config = null; // automatic detection
		// Ensure we are at the start of the stream
		if (stream.CanSeek && stream.Position != 0)
			stream.Seek(0, SeekOrigin.Begin);
		ManagedImage image = ManagedImage.OpenStream(stream, config);
		if (image != null)
		{
			ClassNowOwnedBy(image, this);
		}
	}

	internal void InitializeFromStream(Stream stream, ReadOptions config, bool can_seek)
	{
		// When can_seek is true, the caller's current position is kept as the start of the data.
		if (!can_seek && stream.CanSeek && stream.Position != 0)
			stream.Seek(0, SeekOrigin.Begin);
		// Buffer the input onto a seekable stream.
		string err = null;
		IntPtr lut = Utilities.InvalidPointer();
		// A NativeImageStream is handed to the engine directly. Any other stream is first copied
		// into a new one.
		NativeImageStream mem = stream as NativeImageStream;
		try
		{
			if (mem == null)
			{
				// For example, length 1000 at position 200 gives a capacity of 800 and copies up
				// to 800 bytes. A non-seekable stream gives -1, which becomes a capacity of 0, and
				// -1 is passed as the copy count.
				long remain = stream.CanSeek ? stream.Length - stream.Position : -1;
				mem = new NativeImageStream(Math.Max(0, remain));
				FileIO.CopyStream(stream, mem, remain, Int64.MaxValue);
				// Rewinds so the adopted region starts at the first copied byte.
				mem.Position = 0;
			}
			// All happens with the correct config.
			this.Reset();
			SetConfigParam(config);
			// Use the owned mapped file.
			lut = mem.GetHandlePointer();
			// The last argument is true when the buffer is this method's own copy. The engine
			// receives the pointer by ref and may change it.
			this.Engine.SetDataAdopt(ref lut, mem.Position, mem.Length, mem != stream, out err);
			GC.KeepAlive(this);
			GC.KeepAlive(mem);
		}
		catch (IGException)
		{
			// An IGException is rethrown unchanged, while any other exception is converted by
			// Transcode.
			throw;
		}
		catch (Exception ex)
		{
			throw IGException.Transcode(ex, true);
		}
		finally
		{
			if (mem != null)
			{
				// Whatever pointer the engine left in lut goes back to mem unless it equals the
				// invalid marker.
				if (lut != Utilities.InvalidPointer())
					mem.SetHandlePointer(lut);
				// Only a copy made here is disposed. A NativeImageStream passed in by the caller
				// stays open.
				if (mem != stream)
					mem.Dispose();
			}
		}
		// The engine error is thrown only after cleanup has finished.
		if (err != null)
			throw IGException.Create(err);
	}

	internal void InitializeFromBitmap(Drawing.Bitmap stream)
	{
		Drawing.Imaging.BitmapData bitmap = null;
		try
		{
			// Locks the whole bitmap read-only in its own pixel format. UnlockBits runs in finally
			// even when the engine reports an error.
			Drawing.Rectangle all = new Drawing.Rectangle(0, 0, stream.Width, stream.Height);
			bitmap = stream.LockBits(all, Drawing.Imaging.ImageLockMode.ReadOnly, stream.PixelFormat);
			string err = null;
			this.Engine.SetBitmapData(bitmap.Width, bitmap.Height, (int)bitmap.PixelFormat, bitmap.Stride, bitmap.Scan0, out err);
			if (err != null)
				throw IGException.Create(err);
		}
		finally
		{
			if (bitmap != null)
				stream.UnlockBits(bitmap);
		}
	}

	private void SetConfigParam(ReadOptions config)
	{
		// A null config sets only the module and EPS defaults to 0, leaving the other engine
		// settings untouched.
		if (config == null)
		{
			this.Engine.SetModule(0);
			this.Engine.SetEpsDefaults(0);
		}
		else
		{
			this.Engine.SetModule((int)config.Module);
			this.Engine.SetEpsDefaults((int)config.ErrorHandling);
			this.Engine.SetLoadFlag((int)config.GetFlags());
			this.Engine.SetFileExtension(config.FileExtension);
			this.Engine.SetImageGlueNamespace(config.GetPageLimit());
		}
		GC.KeepAlive(this);
	}

	[Category("Settings")]
	public virtual void SetParent(ManagedImage parent, bool isSubImage)
	{
		this.Parent = parent;
		this.IsSubImage = isSubImage;
	}

	internal void CopyFrameFrom(ManagedImage source, int channel)
	{
		string err = null;
		// The source must stay alive too, because its handle is passed into the engine call.
		this.Engine.SetChannel(source.Engine, channel, out err);
		GC.KeepAlive(this);
		GC.KeepAlive(source);
		if (err != null)
			throw IGException.Create(err);
	}

	internal void ApplyDescriptor(ref Matrix5x4 matrix)
	{
		string err = null;
		this.Engine.TransformColors(ref matrix, out err);
		GC.KeepAlive(this);
		if (err != null)
			throw IGException.Create(err);
	}

	internal void SetDimensions(int width, int height)
	{
		string err = null;
		this.Engine.Resize(width, height, out err);
		GC.KeepAlive(this);
		if (err != null)
			throw IGException.Create(err);
	}

	internal void ValidateState()
	{
		string err = null;
		this.Engine.Invert(out err);
		GC.KeepAlive(this);
		if (err != null)
			throw IGException.Create(err);
	}

	internal void SaveToFile(string path, int colors, bool dither)
	{
		string err = null;
		this.Engine.ReduceColors(path, colors, dither, out err);
		GC.KeepAlive(this);
		if (err != null)
			throw IGException.Create(err);
	}

	internal PdfColor CreateSurface(int x, int y)
	{
		string err = null;
		PdfColor color = new PdfColor();
		// Reads the color at pixel (x, y) into the native color of a new PdfColor.
		this.Engine.GetColor(color.NativeColor, x, y, out err);
		GC.KeepAlive(this);
		if (err != null)
			throw IGException.Create(err);
		return color;
	}

	internal void ApplyOperation(ImageOperation operation, PdfColor color, double tolerance, string options, PdfColor other)
	{
		string err = null;
		// A null PdfColor is passed to the engine as a default ColorHandle.
		ColorHandle first = color != null ? color.NativeColor : default(ColorHandle);
		ColorHandle second = other != null ? other.NativeColor : default(ColorHandle);
		this.Engine.Select((int)operation, first, tolerance, options, second, out err);
		GC.KeepAlive(this);
		GC.KeepAlive(color);
		GC.KeepAlive(other);
		if (err != null)
			throw IGException.Create(err);
	}

	internal XRect2 ReadRectangle()
	{
		string err = null;
		XRect2 rect = new XRect2();
		this.Engine.GetVisibleRect(rect.NativeRect, out err);
		GC.KeepAlive(this);
		// Unlike most methods here, an engine error returns null instead of throwing.
		if (err != null)
			return null;
		return rect;
	}

	internal byte[] ExportBytes()
	{
		string err = null;
		IntPtr data;
		int length;
		this.Engine.GetPaletteData(out data, out length, out err);
		GC.KeepAlive(this);
		if (err != null)
			return null;
		// The native buffer is copied and then freed. The method returns null on an error, a zero
		// length or a null pointer.
		if (length > 0 && data != IntPtr.Zero)
		{
			byte[] bytes = new byte[length];
			NativeInterop.CopyArray(data, bytes, 0, length);
			NativeThingHandle.FreeData(data);
			return bytes;
		}
		return null;
	}

	internal IntPtr AcquirePointer()
	{
		string err = null;
		// Only the first acquire fetches a pointer, and a failed fetch leaves the count unchanged.
		// For example, two acquires give a count of 2 and one pointer, which is released on the
		// second ReleasePointer.
		if (this.PointerRefCount == 0)
			this.Engine.GetHdc(out this.NativePointer, out err);
		GC.KeepAlive(this);
		if (err != null)
			throw IGException.Create(err);
		this.PointerRefCount++;
		return this.NativePointer;
	}

	internal void ReleasePointer()
	{
		string err = null;
		this.PointerRefCount--;
		if (this.PointerRefCount == 0)
		{
			this.Engine.ReleaseHdc(this.NativePointer, out err);
			this.NativePointer = IntPtr.Zero;
		}
		GC.KeepAlive(this);
		if (err != null)
			throw IGException.Create(err);
	}

	internal void SetNativePointer(IntPtr bitmap)
	{
		string err = null;
		this.Engine.SetBitmap(bitmap, out err);
		GC.KeepAlive(this);
		if (err != null)
			throw IGException.Create(err);
	}

	internal bool IsSameHandle(ManagedImage other)
	{
		bool same = this.Engine.IsSameAs(other.Engine);
		GC.KeepAlive(this);
		GC.KeepAlive(other);
		return same;
	}

	internal void SetFrameRate(double time)
	{
		// For non-image sources this setter does nothing.
		if (!IsImageSource())
			return;
		string err = null;
		this.Engine.SetTime(time, out err);
		GC.KeepAlive(this);
		if (err != null)
			throw IGException.Create(err);
	}

	internal void SetSmoothing(bool value)
	{
		if (!IsImageSource())
		{
			this.Smoothing = value;
			return;
		}
		string err = null;
		this.Engine.SetAutoRotate(value, out err);
		GC.KeepAlive(this);
		if (err != null)
			throw IGException.Create(err);
	}

	/// <summary>
	/// Compression can be set only on non-image sources. Image sources throw.
	/// </summary>
	internal void SetCompression(int value)
	{
		if (!IsImageSource())
		{
			this.compression = value;
			return;
		}
		throw IGException.Create(ManifestStrings.ResolveString(-42387720));
	}

	internal void SetLevel(int value)
	{
		if (!IsImageSource())
			return;
		string err = null;
		this.Engine.SetTiffAlphaChannel(value, out err);
		GC.KeepAlive(this);
		if (err != null)
			throw IGException.Create(err);
	}

	internal void SetLabel(string value)
	{
		if (!IsImageSource())
			return;
		string err = null;
		this.Engine.SetRenderingIntent(value, out err);
		GC.KeepAlive(this);
		if (err != null)
			throw IGException.Create(err);
	}

	internal void SetProperty(ColorSpaceKind value)
	{
		if (!IsImageSource())
			return;
		string err = null;
		this.Engine.SetColorSpace((int)value, out err);
		GC.KeepAlive(this);
		if (err != null)
			throw IGException.Create(err);
	}

	internal byte[] ReadRawData()
	{
		// Returns null for non-image sources or when the engine reports no data.
		if (!IsImageSource())
			return null;
		IntPtr data;
		int length;
		this.Engine.GetColorProfile(out data, out length);
		GC.KeepAlive(this);
		if (data == IntPtr.Zero || length <= 0)
			return null;
		byte[] bytes = new byte[length];
		NativeInterop.CopyArray(data, bytes, 0, length);
		return bytes;
	}

	internal byte[] ExportFormat(ExportFormat format)
	{
		IntPtr data = IntPtr.Zero;
		int length = 0;
		try
		{
			this.Engine.GetMetadata((int)format, out data, out length);
			// A negative length is clamped to 0, so the caller gets an empty array rather than
			// null.
			if (length <= 0)
				length = 0;
			byte[] bytes = new byte[length];
			if (data != IntPtr.Zero)
				NativeInterop.CopyArray(data, bytes, 0, length);
			return bytes;
		}
		catch (IGException)
		{
			throw;
		}
		catch (Exception ex)
		{
			throw IGException.Transcode(ex, false);
		}
	}

	private bool IsImageSource()
	{
		// Having no loader counts as an image source.
		return this.loader == null || this.loader.IsImageFormat();
	}

	#endregion
	#region Public Properties

	/// <summary>The currently selected frame.</summary>
	[Category("Settings"), Description("The currently selected frame.")]
	public virtual int CurrentFrame
	{
		get { return this.ReadCurrentFrame(); }
		set {
			// For non-image sources the value is stored even when out of range. Frames changes
			// only for values 1 to PageCount, and the label changes only when one exists. For
			// example, with 3 pages and 2 labels, setting 3 selects page 3 but leaves the text as
			// it was.
			if (!IsImageSource())
			{
				this.SelectedFrame = value;
				if (this.Frames != null && this.SelectedFrame > 0 && this.SelectedFrame <= this.Frames.PageCount)
				{
					this.Frames.PageNumber = this.SelectedFrame;
					if (this.SelectedFrame <= this.FrameLabels.Count)
						this.Frames.DrawRectangle.Text = this.FrameLabels[this.SelectedFrame - 1];
				}
				return;
			}
			// Out-of-range values throw unless ImageType equals the resource string.
			if (value < 1 || value > this.FrameCount)
				if (this.ImageType != ManifestStrings.ResolveString(-42020205))
					throw new ArgumentOutOfRangeException();
			this.Engine.SetFrame(value);
			GC.KeepAlive(this);
		}
	}

	/// <summary>The applied orientation of the current frame.</summary>
	[Category("Settings"), Description("The applied orientation of the current frame.")]
	public virtual int AppliedOrientation
	{
		set {
			// Orientation can be set only on image sources.
			if (!IsImageSource())
				throw IGException.Create(ManifestStrings.ResolveString(-42299091));
			this.Engine.SetOrientation(value);
			GC.KeepAlive(this);
		}
	}

	/// <summary>Finds a value from the metadata in a frame.</summary>
	/// <param name="tag">Name of a metadata property string.</param>
	public virtual string GetMetadata(string tag)
	{
		return this.Engine.GetMetadataString(tag);
	}

	/// <summary>Whether the file needs to exist.</summary>
	[Category("Settings"), Description("Whether the file needs to exist.")]
	public virtual bool RequiresFile
	{
		get {
			return this.requiresFile;
		}
	}

	/// <summary>Whether the stream needs be kept open.</summary>
	[Category("Settings"), Description("Whether the stream needs be kept open.")]
	public virtual bool RequiresOpenStream
	{
		get { return this.streamRequired; }
	}

	#endregion
	#region Public Operational
	/// <summary>Resets the internal state of this image component.</summary>
	[Category("Operation")]
	public virtual void Reset()
	{
		// Clears the engine and releases the file, loader, stream and Frames. The handle, its
		// ownership, compression, Smoothing, Parent and the pointer count are kept.
		this.Engine.Clear();
		GC.KeepAlive(this);
		ReleaseFile();
		Finalise();
	}

	[Category("Operation")]
	public virtual void ResetAndDetach(out ReadOptions config, out Stream stream)
	{
		// Same as DetachSource, except the object stays usable afterwards.
		TakeSource(out config, out stream);
		Reset();
	}

	#endregion
	#region Implementation Helpers

	private void TakeSource(out ReadOptions config, out Stream stream)
	{
		// The loader is always handed out. The stream is handed out only when streamRequired is
		// set; otherwise stream is null and SourceStream is left for Finalise to dispose.
		config = this.loader;
		this.loader = null;
		stream = null;
		if (this.streamRequired)
		{
			stream = this.SourceStream;
			this.SourceStream = null;
			this.streamRequired = false;
		}
	}

	private void ReleaseFile()
	{
		if (this.IsTempFile && this.filePath != null && File.Exists(this.filePath))
		{
			// Delete failures are ignored, and the fields are cleared either way.
			try
			{
				File.Delete(this.filePath);
			}
			catch
			{
			}
		}
		this.filePath = null;
		this.IsTempFile = false;
		this.requiresFile = false;
	}

	private void Finalise()
	{
		if (this.loader != null)
		{
			this.loader.Dispose();
			this.loader = null;
		}
		if (this.SourceStream != null)
		{
			this.SourceStream.Dispose();
			this.SourceStream = null;
		}
		if (this.Frames != null)
		{
			this.Frames.Dispose();
			this.Frames = null;
		}
		this.streamRequired = false;
		this.StateA = 0;
		this.StateB = 0;
		this.StateC = 0;
		this.Scale = 0;
		this.Gamma = 0;
		this.Threshold = 0;
		this.Tolerance = 0;
		this.Opacity = 0;
		this.SelectedFrame = 1;
		this.SelectionBox = new XRect2();
		this.BoundsCache = new XRect2();
		this.FrameLabels.Clear();
	}

	private static void ClassNowOwnedBy(ManagedImage old, ManagedImage now)
	{
		// Resets the target and commits any handle it owns before copying all of old's state into
		// it.
		now.Reset();
		if (now.ownsEngine && !now.Engine.IsSatisfied())
			now.Engine.Commit();
		now.ownsEngine = old.ownsEngine;
		now.Engine = old.Engine;
		now.loader = old.loader;
		now.filePath = old.filePath;
		now.IsTempFile = old.IsTempFile;
		now.requiresFile = old.requiresFile;
		now.SourceStream = old.SourceStream;
		now.Frames = old.Frames;
		now.streamRequired = old.streamRequired;
		now.StateA = old.StateA;
		now.StateB = old.StateB;
		now.StateC = old.StateC;
		now.SelectedFrame = old.SelectedFrame;
		now.compression = old.compression;
		now.Smoothing = old.Smoothing;
		now.SelectionBox = old.SelectionBox;
		now.BoundsCache = old.BoundsCache;
		now.FrameLabels = old.FrameLabels;
		now.NativePointer = old.NativePointer;
		now.PointerRefCount = old.PointerRefCount;
		now.Scale = old.Scale;
		now.Gamma = old.Gamma;
		now.Threshold = old.Threshold;
		now.Tolerance = old.Tolerance;
		now.Opacity = old.Opacity;
		now.Parent = old.Parent;
		now.IsSubImage = old.IsSubImage;

		// Clearing old's references keeps old.Reset from disposing the loader, stream or Frames
		// that now belong to the target.
		old.Engine = default(ImageHandle2);
		old.loader = null;
		old.filePath = null;
		old.SourceStream = null;
		old.Frames = null;
		old.Parent = null;
		// A fresh list keeps old.Reset from clearing the label list that is now shared with the
		// target.
		old.FrameLabels = new List<string>();

		old.Reset();
	}

	#endregion Implementation Helpers
}

internal sealed class ByteArithmetic : PrimitiveComparer<byte>
{
	public ByteArithmetic()
	{
	}

	public override int Compare(byte x, byte y)
	{
		// The byte operands widen to int, so the result stays within -255 to 255 without overflow.
		// For example, 3 minus 10 gives -7.
		return x - y;
	}

	public override int Difference(byte x, byte y)
	{
		return x - y;
	}

	public override int CompareValues(byte x, byte y)
	{
		return x - y;
	}

	public override byte Offset(byte a, int b)
	{
		// In the default unchecked context the sum wraps modulo 256. For example, 200 plus 100
		// gives 44.
		return (byte)(a + b);
	}
}

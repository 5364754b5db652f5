using System;
using System.IO;
using System.ComponentModel;
using WebAlvetor.ABCUtil;
using WebAlvetor.ABCpdf8;
using WebAlvetor.ABCpdf8.Internal;
namespace WebAlvetor.ABCpdf5 {
/// <summary>
/// Image class.
/// </summary>
[Description("Image class."), Category("Component")]
internal class XImage: IDisposable {
	//-----------------------------------------------------------------------------------
	internal NImage mImage;

	//-----------------------------------------------------------------------------------
	/// <summary>
	/// Image constructor.
	/// </summary>
	[Description("Image constructor."), Category("Settings")]
	public XImage() {
		// A null native handle means allocation failed; it is reported at once instead of failing
		// on first use.
		mImage=NImage.New();
		if (mImage.IsNull)
			{
			throw PDFException.Create("Unable to create XImage object.");
			}
		}

	//-----------------------------------------------------------------------------------
	/// <summary>
	/// XImage destructor.
	/// </summary>
	[Description("XPoint destructor."), Category("Settings")]
	~XImage() {
		Dispose(false);
		}

	/// <summary>
	/// Dispose of the XImage.
	/// </summary>
	[Description("Dispose of the XImage."), Category("Settings")]
	public void Dispose() {
		Dispose(true);
		GC.SuppressFinalize(this);
		}

	[Description("Dispose of the XImage."), Category("Settings")]
	protected virtual void Dispose(bool disposing) {
		// Unlike XColor and XEncryption there is no owner here, so the native image is always
		// deleted on first dispose.
		if (!mImage.IsNull)
			{
			mImage.Delete();
			mImage=new NImage();
			}
		GC.KeepAlive(this);
		}
	/// <summary>
	/// Load an image from a file.
	/// </summary>
	[Description("Load an image from a file."), Category("Settings")]
	public virtual void SetFile(string path) {
		string message=null;
		mImage.SetFile(path, out message);
		GC.KeepAlive(this);
		// The native loader reports failure only through the message; null means success.
		if (message!=null)
			throw PDFException.Create(message);
		}

	/// <summary>
	/// Load an image from data.
	/// </summary>
	[Description("Load an image from data."), Category("Settings")]
	public virtual void SetData(byte[] data) {
		string message=null;
		// Passing a null array throws NullReferenceException at data.Length before reaching the
		// native call.
		mImage.SetData(data, data.Length, out message);
		GC.KeepAlive(this);
		if (message!=null)
			throw PDFException.Create(message);
		}
	/// <summary>
	/// Load an image from a stream.
	/// </summary>
	[Description("Load an image from a stream."), Category("Settings")]
	public virtual void SetStream(Stream stream) {
		// The stream is rewound so the whole content is loaded, not just the part after its
		// current position; this requires a seekable stream.
		if (stream.Position!=0)
			stream.Seek(0, SeekOrigin.Begin);
		byte[] buf=null;
		try {
			buf=new byte[stream.Length];
			// Reads until the buffer is full or the stream ends, since a single Read call may
			// return fewer bytes than requested.
			stream.ReadAtLeast(buf, buf.Length, false);
			}
		catch (Exception e) {
			// Allocation and I/O errors are rethrown as PDF exceptions, giving callers a single
			// exception type.
			throw PDFException.Transcode(e);
			}
		SetData(buf);
		}
	//--------------------------------------------------------------------
	/// <summary>
	/// Assign a soft mask to the image.
	/// </summary>
	[Description("Assign a soft mask to the image."), Category("Settings")]
	public virtual void SetMask(XImage mask, bool invert) {
		string message=null;
		mImage.SetMask(mask.mImage, invert, out message);
		GC.KeepAlive(this);
		// The mask must also stay reachable, because the native call uses its handle.
		GC.KeepAlive(mask);
		if (message!=null)
			throw PDFException.Create(message);
		}
	//--------------------------------------------------------------------
	/// <summary>
	/// The type of image.
	/// </summary>
	[Description("The type of image."), Category("Settings")]
	public virtual string Type {
		get {
			string result=mImage.Type;
			GC.KeepAlive(this);
			return result;
			}
		}

	/// <summary>
	/// The number of frames in the image.
	/// </summary>
	[Description("The number of frames in the image."), Category("Settings")]
	public virtual int FrameCount {
		get {
			int result=mImage.FrameCount;
			GC.KeepAlive(this);
			return result;
			}
		}

	/// <summary>
	/// The currently selected frame.
	/// </summary>
	[Description("The currently selected frame."), Category("Settings")]
	public virtual int Frame {
		get {
			int result=mImage.Frame;
			GC.KeepAlive(this);
			return result;
			}
		set {
			mImage.Frame=value;
			GC.KeepAlive(this);
			}
		}
	/// <summary>
	/// The width of the current frame (pixels).
	/// </summary>
	[Description("The width of the current frame (pixels)."), Category("Settings")]
	public virtual int Width {
		get {
			int result=mImage.Width;
			GC.KeepAlive(this);
			return result;
			}
		}
	/// <summary>
	/// The height of the current frame (pixels).
	/// </summary>
	[Description("The height of the current frame (pixels)."), Category("Settings")]
	public virtual int Height {
		get {
			int result=mImage.Height;
			GC.KeepAlive(this);
			return result;
			}
		}
	/// <summary>
	/// The horizontal resolution of the current frame (DPI).
	/// </summary>
	[Description("The horizontal resolution of the current frame (DPI)."), Category("Settings")]
	public virtual double HRes {
		get {
			double result=mImage.HRes;
			GC.KeepAlive(this);
			return result;
			}
		}
	/// <summary>
	/// The vertical resolution of the current frame (DPI).
	/// </summary>
	[Description("The vertical resolution of the current frame (DPI)."), Category("Settings")]
	public virtual double VRes {
		get {
			double result=mImage.VRes;
			GC.KeepAlive(this);
			return result;
			}
		}
	/// <summary>
	/// The current selection rectangle.
	/// </summary>
	[Description("The current selection rectangle."), Category("Settings")]
	public virtual XRect Selection {
		get {
			// The height is passed along with the native rectangle, presumably so XRect can flip
			// between top-down and bottom-up coordinates.
			XRect result=new XRect(mImage.get_Selection(), this.Height, this);
			GC.KeepAlive(this);
			return result;
			}
		}
	//--------------------------------------------------------------------
	/// <summary>
	/// Clears the image freeing up resources. 
	/// </summary>
	[Category("Operation"), Description("Clears the image freeing up resources.")]
	public virtual void Clear() {
		mImage.Clear();
		GC.KeepAlive(this);
		}
	}
}

/*
 * XImage wraps a native image handle and loads its content from a file path, a byte array or a
 * stream, with optional XReadOptions. Each load clears earlier content, applies the read options
 * to the native handle, and turns an error string from the native call into a PDFException. Stream
 * loading reads the whole stream into memory and then goes through the data path. When read
 * options are present and not unmanaged, the size, frame and resolution properties come from the
 * managed fields instead of the native handle. Clear and Dispose release the native content,
 * delete a temporary file the object owns, and dispose the options, stream and document it holds.
 */
using System;
using System.IO;
using System.Security;
using System.Runtime;
using System.ComponentModel;
using System.Xml.Serialization;
using WebAlvetor.ABCpdf8.Internal;
using WebAlvetor.ABCpdf8;
namespace WebAlvetor.ABCpdf7 {
	/// <summary>
	/// XImage Class.
	/// </summary>
	[Category("Component"), Description("Image class.")]
	internal class XImage : IDisposable {

		#region class XImage

#region managed

		#region c'tors & d'tors

		/// <summary><para>XImage constructor.</para></summary>
		[Category("Settings"), Description("Image constructor.")]
		public XImage()
		{
			// The new native handle belongs to this instance, since mOwnImage starts as true, so
			// Dispose deletes it.
			mImage = NImage.New();
			if (mImage.IsNull)
				throw WebAlvetor.ABCpdf8.Internal.PDFException.Create("Unable to create XImage object.");
		}
		/// <summary><para>XImage destructor.</para></summary>
		[Category("Settings"), Description("XPoint destructor.")]
		~XImage()
		{
			// The finalizer passes false so ClearManaged is skipped; the options, stream and
			// document it would dispose may already have been finalized.
			Dispose(false);
		}

		/// <summary><para>Dispose of the XImage.</para></summary>
		[Category("Settings"), Description("Dispose of the XImage.")]
		public void Dispose()
		{
			Dispose(true);

			GC.SuppressFinalize(this);
		}
		/// <summary><para>Dispose of the XImage.</para></summary>
		[Category("Settings"), Description("Dispose of the XImage.")]
		public void Dispose(out XReadOptions outOptions, out Stream outStream)
		{
			// Ownership is released before Dispose, so the options and a caller-supplied stream
			// are handed out instead of being disposed by ClearManaged.
			ReleaseOwnership(out outOptions, out outStream);
			Dispose();
		}
		/// <summary><para>Dispose of the XImage.</para></summary>
		[Category("Settings"), Description("Dispose of the XImage.")]
		protected virtual void Dispose(bool disposing)
		{
			if (!mImage.IsNull) {
				// Only an owned handle is deleted; either way the field is reset so later checks
				// see IsNull.
				if (mOwnImage)
					mImage.Delete();
				mImage = default(NImage);
			}
			mOwnImage = true;

			// ClearUnmanaged runs on both paths because it only touches a file path and flags, not
			// other managed objects.
			ClearUnmanaged();
			if (disposing)
				ClearManaged();

			GC.KeepAlive(this);
		}

		/// <summary><para>Load an image from a file.</para></summary>
		[Category("Settings"), Description("Load an image from a file.")]
		public static XImage FromFile(string path, XReadOptions options)
		{
			if (options != null) {
				XImage result = options.NewImageFromFile(path);
				// mUserPath is true only when the options read the caller's own path, which
				// NeedsFile then reports. The comparison is plain string equality, so "C:\a.png"
				// and "c:\a.png" count as different.
				result.mUserPath = result.mReadPath == path;
				return result;
			} else {
				XImage result = new XImage();
				result.SetFile(path);
				return result;
			}
		}
		/// <summary><para>Load an image from data.</para></summary>
		[Category("Settings"), Description("Load an image from data.")]
		public static XImage FromData(byte[] data, XReadOptions options)
		{
			if (options != null) {
				return options.NewImageFromData(data);
			} else {
				XImage result = new XImage();
				result.SetData(data);
				return result;
			}
		}
		/// <summary><para>Load an image from a stream.</para></summary>
		[Category("Settings"), Description("Load an image from a stream.")]
		public static XImage FromStream(Stream stream, XReadOptions options)
		{
			if (options != null) {
				XImage result = options.NewImageFromStream(stream);
				// Reference equality: true only when the options read from the caller's stream
				// object itself. That flag lets ReleaseOwnership hand the stream back.
				result.mUserStream = (result.mReadStream == stream);
				return result;
			} else {
				XImage result = new XImage();
				result.SetStream(stream);
				return result;
			}
		}
		/// <summary><para>Load an image from a file.</para></summary>
		[Category("Settings"), Description("Load an image from a file.")]
		public virtual void SetFile(string path) {
			SetFile(path, null);
		}
		internal void SetFile(string path, XReadOptions options) {
			Clear();
			SetUnmanagedReadOptions(options);
			string error;
			// The native call reports failure through the error string, not an exception; it is
			// checked only after KeepAlive.
			mImage.SetFile(path, out error);
			GC.KeepAlive(this);
			if (error != null)
				throw WebAlvetor.ABCpdf8.Internal.PDFException.Create(error);
		}
		/// <summary><para>Load an image from data.</para></summary>
		[Category("Settings"), Description("Load an image from data.")]
		public virtual void SetData(byte[] data) {
			SetData(data, null);
		}
		internal void SetData(byte[] data, XReadOptions options) {
			Clear();
			SetUnmanagedReadOptions(options);
			string error;
			// A null array is passed with length 0 rather than failing here.
			mImage.SetData(data, data == null ? 0 : data.Length, out error);
			GC.KeepAlive(this);
			if (error != null)
				throw WebAlvetor.ABCpdf8.Internal.PDFException.Create(error);
		}
		/// <summary><para>Load an image from a stream.</para></summary>
		[Category("Settings"), Description("Load an image from a stream.")]
		public virtual void SetStream(Stream stream) {
			SetStream(stream, null);
		}
		internal void SetStream(Stream stream, XReadOptions options) {
			// The stream is rewound so all of it is read, not just the part after its current
			// position.
			if (stream.Position != 0) {
				stream.Seek(0, SeekOrigin.Begin);
			}
			Clear();
			byte[] data = null;
			try {
				data = new byte[stream.Length];
				// With throwOnEndOfStream false, a stream that ends early leaves the rest of the
				// array as zeros. For example, Length 100 with only 80 readable bytes passes 20
				// trailing zeros on. Any failure to allocate or read becomes a PDFException.
				stream.ReadAtLeast(data, data.Length, false);
			} catch (Exception e) {
				PDFException pdfex = WebAlvetor.ABCpdf8.Internal.PDFException.Transcode(e);
				throw pdfex;
			}
			// SetData clears the image again before loading, which repeats the earlier Clear.
			SetData(data, options);
		}
		/// <summary>
		/// Without options, both native settings are 0. With options, the ReadModule and
		/// ErrorHandling enum values are passed as integers.
		/// </summary>
		void SetUnmanagedReadOptions(XReadOptions options) {
			if (options == null) {
				mImage.SetModule(0);
				mImage.SetEPSDefaults(0);
			} else {
				mImage.SetModule((int)options.ReadModule);
				mImage.SetEPSDefaults((int)options.ErrorHandling);
			}
			GC.KeepAlive(this);
		}
		/// <summary><para>Assign a soft mask to the image.</para></summary>
		[Category("Settings"), Description("Assign a soft mask to the image.")]
		public virtual void SetMask(XImage mask, bool invert) {
			string error;
			// Both this image and the mask are kept alive until the native call has returned.
			mImage.SetMask(mask.mImage, invert, out error);
			GC.KeepAlive(this);
			GC.KeepAlive(mask);
			if (error != null)
				throw WebAlvetor.ABCpdf8.Internal.PDFException.Create(error);
		}

		#endregion

		#region Properties

		bool IsUnmanaged {
			get {
				// No options, or options marked unmanaged, make the native handle the source of
				// the image properties.
				return mReadOptions == null || mReadOptions.IsUnmanaged;
			}
		}
		/// <summary><p>The type of image.</p></summary>
		[Category("Settings"), Description("The type of image.")]
		public virtual string Type {
			get {
				if (IsUnmanaged) {
					string result = mImage.Type;
					GC.KeepAlive(this);
					return result;
				} else {
					// On the managed path the type comes only from the read module. Svg and
					// OpenOffice report "PDF", and any module not listed gives an empty string.
					switch (mReadOptions.ReadModule) {
						case ReadModuleType.SwfVector: return "SWF";
						case ReadModuleType.Xps: return "XPS";
						case ReadModuleType.XpsAny: return "XPS";
						case ReadModuleType.OpenOffice: return "PDF";
						case ReadModuleType.Pdf: return "PDF";
						case ReadModuleType.Svg: return "PDF";
						default: break;
					}
					return "";
				}
			}
		}
		/// <summary><p>The number of frames in the image.</p></summary>
		[Category("Settings"), Description("The number of frames in the image.")]
		public virtual int FrameCount {
			get {
				if (IsUnmanaged) {
					int result = mImage.FrameCount;
					GC.KeepAlive(this);
					return result;
				} else {
					// Managed fields read zero after ClearManaged until they are assigned again.
					return mFrameCount;
				}
			}
		}
		/// <summary><p>The default frame rate for a moving image.</p></summary>
		[Category("Settings"), Description("The default frame rate for a moving image.")]
		public virtual double FrameRate {
			get {
				if (IsUnmanaged) {
					double result = mImage.FrameRate;
					GC.KeepAlive(this);
					return result;
				} else {
					return mFrameRate;
				}
			}
		}
		/// <summary><p>The currently selected frame.</p></summary>
		[Category("Settings"), Description("The currently selected frame.")]
		public virtual int Frame {
			get {
				// Frame always uses the native handle, whichever path loaded the image.
				int result = mImage.Frame;
				GC.KeepAlive(this);
				return result;
			}
			set {
				mImage.Frame = value;
				GC.KeepAlive(this);
			}
			
		}
		/// <summary><p>The width of the current frame (pixels).</p></summary>
		[Category("Settings"), Description("The width of the current frame (pixels).")]
		public virtual int Width {
			get {
				if (IsUnmanaged) {
					int result = mImage.Width;
					GC.KeepAlive(this);
					return result;
				} else {
					// The cast truncates, so a managed width of 612.9 is reported as 612.
					return (int)mWidth;
				}
			}
		}
		/// <summary><p>The height of the current frame (pixels).</p></summary>
		[Category("Settings"), Description("The height of the current frame (pixels).")]
		public virtual int Height {
			get {
				if (IsUnmanaged) {
					int result = mImage.Height;
					GC.KeepAlive(this);
					return result;
				} else {
					return (int)mHeight;
				}
			}
		}
		/// <summary><p>Whether the image specifies the resolution.</p></summary>
		[Category("Settings"), Description("Whether the image specifies the resolution.")]
		public virtual bool HasRealRes {
			get {
				if (IsUnmanaged) {
					bool result = mImage.HasRealRes;
					GC.KeepAlive(this);
					return result;
				} else {
					// An image read on the managed path never reports a real resolution.
					return false;
				}
			}
		}
		/// <summary><p>The horizontal resolution of the current frame (DPI).</p></summary>
		[Category("Settings"), Description("The horizontal resolution of the current frame (DPI).")]
		public virtual double HRes {
			get {
				if (IsUnmanaged) {
					double result = mImage.HRes;
					GC.KeepAlive(this);
					return result;
				} else {
					return mHRes;
				}
			}
		}
		/// <summary><p>The vertical resolution of the current frame (DPI).</p></summary>
		[Category("Settings"), Description("The vertical resolution of the current frame (DPI).")]
		public virtual double VRes {
			get {
				if (IsUnmanaged) {
					double result = mImage.VRes;
					GC.KeepAlive(this);
					return result;
				} else {
					return mVRes;
				}
			}
		}
		/// <summary><p>The current selection rectangle.</p></summary>
		[Category("Settings"), Description("The current selection rectangle.")]
		public virtual XRect Selection {
			get {
				// The rectangle is built with the current Height, which itself depends on
				// IsUnmanaged, and with this image as its owner.
				XRect result = new XRect(mImage.Selection, this.Height, this);
				GC.KeepAlive(this);
				return result;
			}
		}
		/// <summary><p>The physical bounds of the image in points.</p></summary>
		[Category("Settings"), Description("The physical bounds of the image in points.")]
		public virtual XRect BoundingBox {
			get {
				XRect result = new XRect(mImage.BoundingBox, this.Height, this);
				GC.KeepAlive(this);
				return result;
			}
		}
		/// <summary><p>Whether the image can be added indirect.</p></summary>
		[Category("Settings"), Description("Whether the image can be added indirect.")]
		public virtual bool Indirect {
			get {
				bool result = mImage.Indirect;
				GC.KeepAlive(this);
				return result;
			}
		}
		/// <summary><p>Whether the file needs to exist.</p></summary>
		[Category("Settings"), Description("Whether the file needs to exist.")]
		public virtual bool NeedsFile {
			get {
				return mUserPath;
			}
		}
		/// <summary><p>Whether the stream needs be kept open.</p></summary>
		[Category("Settings"), Description("Whether the stream needs be kept open.")]
		public virtual bool NeedsStream {
			get {
				return mUserStream;
			}
		}

		#endregion

		#region Methods

		/// <summary><para>Clears the image freeing up resources.</para></summary>
		[Category("Operation"), Description("Clears the image freeing up resources.")]
		public virtual void Clear() {
			// The native content is cleared but the handle is kept. Unlike the finalizer path, the
			// managed objects are always disposed.
			mImage.Clear();
			GC.KeepAlive(this);
			
			ClearUnmanaged();
			ClearManaged();
		}
		/// <summary><para>Clears the image freeing up resources.</para></summary>
		[Category("Operation"), Description("Clears the image freeing up resources.")]
		public virtual void Clear(out XReadOptions outOptions, out Stream outStream) {
			ReleaseOwnership(out outOptions, out outStream);
			Clear();
		}

		void ReleaseOwnership(out XReadOptions outOptions, out Stream outStream) {
			// The options always move to the caller. The stream moves only when it was the
			// caller's own; otherwise outStream is null and ClearManaged later disposes the
			// internal stream.
			outOptions = mReadOptions;
			mReadOptions = null;
			outStream = null;
			if (mUserStream) {
				outStream = mReadStream;
				mReadStream = null;
				mUserStream = false;
			}
		}
		void ClearUnmanaged() {
			// Only a file this object owns is deleted. Deletion errors are ignored so that Clear
			// and Dispose do not throw.
			if (mOwnPath && mReadPath != null && File.Exists(mReadPath)) {
				try {
					File.Delete(mReadPath);
				} catch {
				}
			}
			mReadPath = null;
			mOwnPath = false;
			mUserPath = false;
		}
		/// <summary>
		/// Disposes the held objects and zeroes the cached metrics, so properties on the managed
		/// path read 0 afterwards.
		/// </summary>
		void ClearManaged() {
			if (mReadOptions != null) {
				mReadOptions.Dispose();
				mReadOptions = null;
			}
			if (mReadStream != null) {
				mReadStream.Dispose();
				mReadStream = null;
			}
			if (mReadDoc != null) {
				mReadDoc.Dispose();
				mReadDoc = null;
			}
			mUserStream = false;
			mDocCount = 0;
			mPageCount = 0;
			mFrameCount = 0;
			mFrameRate = 0;
			mWidth = 0;
			mHeight = 0;
			mHRes = 0;
			mVRes = 0;

		}

		#endregion

#endregion

		/// <summary>
		/// The native handle; it stays valid across Clear and is reset only by Dispose.
		/// </summary>
		internal NImage mImage;
		internal XReadOptions mReadOptions;
		internal string mReadPath;
		/// <summary>
		/// Marks mReadPath as a file this object deletes when cleared.
		/// </summary>
		internal bool mOwnPath;
		bool mUserPath;
		internal Stream mReadStream;
		internal Doc mReadDoc;
		/// <summary>
		/// True when mReadStream is the caller's stream; ReleaseOwnership then hands it back.
		/// </summary>
		bool mUserStream;
		internal int mDocCount;
		internal int mPageCount = 0;
		internal int mFrameCount = 0;
		internal double mFrameRate = 0;
		internal double mWidth = 0;
		internal double mHeight = 0;
		internal double mHRes = 0;
		internal double mVRes = 0;
		/// <summary>
		/// Decides whether Dispose deletes the native handle; Dispose sets it back to true.
		/// </summary>
		bool mOwnImage = true;

		#endregion
	}
}

/*
 * Wraps a native NImage handle in a disposable object. The constructor creates the handle;
 * SetFile, SetData and SetStream load it; the properties read frame, size, resolution and
 * rectangles from it. All loaders and SetMask report failure the same way: the native call hands
 * back an error string, and any non-null string becomes a PDFException. After each native call,
 * GC.KeepAlive(this) keeps the wrapper reachable, so its finalizer cannot delete the handle while
 * that call is still running. Dispose and the finalizer share one cleanup path.
 */
using System;
using System.ComponentModel;
using WebAlvetor.ABCpdf8.Internal;

namespace WebAlvetor.ABCpdf6
{
	[Category("Component"), Description("Image class.")]
	class XImage : IDisposable
	{
		[Category("Settings"), Description("Image constructor.")]
		public XImage() {
			mImage = NImage.New();
			// Throwing here means a successfully constructed XImage always starts with a non-null
			// handle.
			if(mImage.IsNull) throw PDFException.Create("Unable to create XImage object.");
		}

		[Category("Settings"), Description("XPoint destructor.")]
		~XImage() {
			Dispose(false);
		}

		[Category("Settings"), Description("Dispose of the XImage.")]
		public void Dispose() {
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		[Category("Settings"), Description("Dispose of the XImage.")]
		protected virtual void Dispose(bool disposing) {
			// Only a non-null handle is deleted. It is then replaced with a fresh default NImage,
			// so this instance no longer holds the deleted handle.
			if(!mImage.IsNull) {
				mImage.Delete();
				mImage = new NImage();
			}
			GC.KeepAlive(this);
		}
		internal NImage mImage;

		[Category("Settings"), Description("Load an image from a file.")]
		public virtual void SetFile(string path) {
			string err = null;
			mImage.SetFile(path, out err);
			GC.KeepAlive(this);
			if(err != null) throw PDFException.Create(err);
		}

		[Category("Settings"), Description("Load an image from data.")]
		public virtual void SetData(byte[] data) {
			string err = null;
			// A null array is passed on with a length of 0 instead of being dereferenced.
			mImage.SetData(data, data == null ? 0 : data.Length, out err);
			GC.KeepAlive(this);
			if(err != null) throw PDFException.Create(err);
		}

		[Category("Settings"), Description("Load an image from a stream.")]
		public virtual void SetStream(System.IO.Stream stream) {
			// Rewinding first makes the whole stream load, even if the caller has already read
			// part of it.
			if(stream.Position != 0) stream.Seek(0, System.IO.SeekOrigin.Begin);
			byte[] bytes = null; 
			try { 
				// The buffer is sized to the full Length. With false, ReadAtLeast does not throw
				// when the stream ends early, so any unread tail stays zero. Errors from Length or
				// the read are converted by PDFException.Transcode.
				bytes = new byte[stream.Length];
				stream.ReadAtLeast(bytes, bytes.Length, false);
			} 
			catch(Exception e) { throw PDFException.Transcode(e); }
			SetData(bytes);
		}

		[Category("Settings"), Description("Assign a soft mask to the image.")]
		public virtual void SetMask(XImage mask, bool invert) {
			string err = null;
			mImage.SetMask(mask.mImage, invert, out err);
			// Both wrappers are kept alive, because the native call uses both handles.
			GC.KeepAlive(this); GC.KeepAlive(mask);
			if(err != null) throw PDFException.Create(err);
		}

		[Category("Settings"), Description("The type of image.")]
		public virtual string Type {
			get {
				string type = mImage.Type;
				GC.KeepAlive(this);
				return type;
			}
		}

		[Category("Settings"), Description("The number of frames in the image.")]
		public virtual int FrameCount {
			get {
				int frameCount = mImage.FrameCount;
				GC.KeepAlive(this);
				return frameCount;
			}
		}

		[Category("Settings"), Description("The currently selected frame.")]
		public virtual int Frame {
			get { 
				int frame = mImage.Frame;
				GC.KeepAlive(this);
				return frame;
			}
			// Per the attribute descriptions, Width, Height, HRes and VRes report the frame
			// selected here.
			set { mImage.Frame = value; GC.KeepAlive(this); }
		}
	
		[Category("Settings"), Description("The width of the current frame (pixels).")]
		public virtual int Width {
			get {
				int width = mImage.Width;
				GC.KeepAlive(this);
				return width;
			}
		}

		[Category("Settings"), Description("The height of the current frame (pixels).")]
		public virtual int Height {
			get { 
				int height = mImage.Height;
				GC.KeepAlive(this);
				return height;
			}
		}

		[Category("Settings"), Description("The horizontal resolution of the current frame (DPI).")]
		public virtual double HRes {
			get {
				double dpi = mImage.HRes;
				GC.KeepAlive(this);
				return dpi;
			}
		}

		[Category("Settings"), Description("The vertical resolution of the current frame (DPI).")]
		public virtual double VRes {
			get {
				double dpi = mImage.VRes;
				GC.KeepAlive(this);
				return dpi;
			}
		}

		[Category("Settings"), Description("The current selection rectangle.")]
		public virtual XRect Selection {
			get {
				// The XRect is built from the native rectangle plus the current Height and this
				// wrapper, so Height is read before KeepAlive runs.
				XRect rect = new XRect(mImage.get_Selection(), Height, this);
				GC.KeepAlive(this); 
				return rect;
			}
		}

		[Category("Settings"), Description("The physical bounds of the image in points.")]
		public virtual XRect BoundingBox {
			get {
				XRect rect = new XRect(mImage.get_BoundingBox(), Height, this); 
				GC.KeepAlive(this);
				return rect;
			}
		}

		[Category("Settings"), Description("Whether the image can be added indirect.")]
		public virtual bool Indirect {
			get {
				bool indirect = mImage.Indirect;
				GC.KeepAlive(this);
				return indirect;
			}
		}

		[Category("Operation"), Description("Clears the image freeing up resources.")]
		public virtual void Clear() {
			mImage.Clear();
			GC.KeepAlive(this);
		}
	}
}

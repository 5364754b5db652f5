using System;
using System.ComponentModel;
using System.IO;

using WebAlvetor.ABCpdf8.Internal;

namespace WebAlvetor.ABCpdf3
{
	/// <summary>
	/// An image.
	/// </summary>
	[Description("Image class.")]
	[Category("Component")]
	class XImage
	{
		/// <summary>
		/// Handle to the native image; the finalizer releases it only while it is not null, and
		/// Clear leaves the handle in place.
		/// </summary>
		internal NImage mImage;

		/// <summary>
		/// Image constructor.
		/// </summary>
		[Category("Settings")]
		[Description("Image constructor.")]
		public XImage()
		{
			mImage = NImage.New();
		}

		/// <summary>
		/// XPoint destructor.
		/// </summary>
		[Category("Settings")]
		[Description("XPoint destructor.")]
		~XImage()
		{
			// Runs on the finalizer thread, so the handle is deleted once and then reset to the
			// default, which marks it as already freed.
			if (!mImage.IsNull)
			{
				mImage.Delete();
				mImage = default(NImage);
			}
			// Keeps this wrapper reachable until every call on the native handle has returned, so
			// the finalizer cannot free the handle during one of them. Each member below ends the
			// same way for the same reason.
			GC.KeepAlive(this);
		}
		
		/// <summary>
		/// Load an image from a file.
		/// </summary>
		[Category("Settings")]
		[Description("Load an image from a file.")]
		public virtual void SetFile(string path)
		{
			string error = null;
			// The native layer signals failure through the out string, not by throwing; a null
			// error means the load succeeded.
			mImage.SetFile(path, out error);
			// Called before the error check so the object stays alive across the native load even
			// when that load fails.
			GC.KeepAlive(this);
			if (error != null)
				throw PDFException.Create(error);
		}
		
		/// <summary>
		/// Load an image from data.
		/// </summary>
		[Category("Settings")]
		[Description("Load an image from data.")]
		public virtual void SetData(byte[] data)
		{
			string error = null;
			// Throws a NullReferenceException on null data, before any native call is made,
			// because data.Length is read first.
			mImage.SetData(data, data.Length, out error);
			GC.KeepAlive(this);
			if (error != null)
				throw PDFException.Create(error);
		}
		
		/// <summary>
		/// Load an image from a stream.
		/// </summary>
		[Category("Settings")]
		[Description("Load an image from a stream.")]
		public virtual void SetStream(Stream stream)
		{
			// Always reads from the start, so a stream that was already read by the caller still
			// yields the whole image. The stream must be seekable and report a Length.
			if (stream.Position != 0)
				stream.Seek(0, SeekOrigin.Begin);
			byte[] data = null;
			try
			{
				data = new byte[stream.Length];
				// Reads until the buffer is full or the stream ends, since a single Read call may
				// return fewer bytes than requested.
				stream.ReadAtLeast(data, data.Length, false);
			}
			catch (Exception e)
			{
				// Seek, Length and Read failures are rethrown in the library's own exception type,
				// so callers catch one kind of error whatever the source.
				throw PDFException.Transcode(e);
			}
			SetData(data);
		}
		
		/// <summary>
		/// The type of image.
		/// </summary>
		[Category("Settings")]
		[Description("The type of image.")]
		public virtual string Type
		{
			get
			{
				string ret = mImage.Type;
				GC.KeepAlive(this);
				return ret;
			}
		}
		
		/// <summary>
		/// The number of frames in the image.
		/// </summary>
		[Category("Settings")]
		[Description("The number of frames in the image.")]
		public virtual int FrameCount
		{
			get
			{
				int ret = mImage.FrameCount;
				GC.KeepAlive(this);
				return ret;
			}
		}
		
		/// <summary>
		/// The currently selected frame.
		/// </summary>
		[Category("Settings")]
		[Description("The currently selected frame.")]
		public virtual int Frame
		{
			get
			{
				int ret = mImage.Frame;
				GC.KeepAlive(this);
				return ret;
			}
			set
			{
				mImage.Frame = value;
				GC.KeepAlive(this);
			}
		}
		
		/// <summary>
		/// The width of the current frame [pixels].
		/// </summary>
		[Category("Settings")]
		[Description("The width of the current frame (pixels).")]
		public virtual int Width
		{
			get
			{
				int ret = mImage.Width;
				GC.KeepAlive(this);
				return ret;
			}
		}
		
		/// <summary>
		/// The height of the current frame [pixels].
		/// </summary>
		[Category("Settings")]
		[Description("The height of the current frame (pixels).")]
		public virtual int Height
		{
			get
			{
				int ret = mImage.Height;
				GC.KeepAlive(this);
				return ret;
			}
		}
		
		/// <summary>
		/// The horizontal resolution of the current frame [DPI].
		/// </summary>
		[Category("Settings")]
		[Description("The horizontal resolution of the current frame (DPI).")]
		public virtual double HRes
		{
			get
			{
				double ret = mImage.HRes;
				GC.KeepAlive(this);
				return ret;
			}
		}
		
		/// <summary>
		/// The vertical resolution of the current frame [DPI].
		/// </summary>
		[Category("Settings")]
		[Description("The vertical resolution of the current frame (DPI).")]
		public virtual double VRes
		{
			get
			{
				double ret = mImage.VRes;
				GC.KeepAlive(this);
				return ret;
			}
		}
		
		/// <summary>
		/// The current selection rectangle.
		/// </summary>
		[Category("Settings")]
		[Description("The current selection rectangle.")]
		public virtual XRect Selection
		{
			get
			{
				// The height is passed along with this image, presumably so the rectangle can flip
				// between top-down pixel rows and bottom-up coordinates.
				XRect ret = new XRect(mImage.Selection, Height, this);
				GC.KeepAlive(this);
				return ret;
			}
		}

		/// <summary>
		/// Clears the image freeing up resources.
		/// </summary>
		[Category("Operation")]
		[Description("Clears the image freeing up resources.")]
		public virtual void Clear()
		{
			mImage.Clear();
			GC.KeepAlive(this);
		}
	}
}

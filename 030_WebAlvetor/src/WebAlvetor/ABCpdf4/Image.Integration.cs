using System;
using System.Runtime.ConstrainedExecution;
using System.IO;
using System.Web;
using System.Security.Cryptography;
using System.Security.Permissions;

using System.Drawing;
using System.Drawing.Imaging;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;

namespace WebAlvetor.ABCpdf4
{
	/// <summary>
	/// Image class.
	/// </summary>
	[
	Description("Image class."),
	Category("Component")
	]
	internal class XImage : IDisposable
	{
		/// <summary>
		/// Native image handle. After disposal it is replaced by an empty handle, never left
		/// pointing at deleted memory.
		/// </summary>
		internal WebAlvetor.ABCpdf8.Internal.NImage mImage;
		/// <summary>
		/// XImage constructor.
		/// </summary>
		[
		Description("Image constructor."),
		Category("Settings")
		]
		public XImage()
		{
			mImage = WebAlvetor.ABCpdf8.Internal.NImage.New();
		}

		/// <summary>
		/// XImage destructor.
		/// </summary>
		[
		Description("XPoint destructor."),
		Category("Settings")
		]
		~XImage()
		{
			Dispose(false);
		}

		/// <summary>
		/// Dispose of the XImage.
		/// </summary>
		[
		Description("Dispose of the XImage."),
		Category("Settings")
		]
		public void Dispose()
		{
			Dispose(true);
			// After explicit disposal the finalizer has nothing left to do.
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Dispose of the XImage.
		/// </summary>
		[
		Description("Dispose of the XImage."),
		Category("Settings")
		]
		protected virtual void Dispose(bool disposing)
		{
			// Deleting only a non-null handle and then swapping in an empty one makes a second
			// Dispose, or the finalizer after Dispose, a no-op.
			if (!mImage.IsNull)
			{
				mImage.Delete();
				mImage = new WebAlvetor.ABCpdf8.Internal.NImage();
			}
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Load an image from a file.
		/// </summary>
		/// <param name="path">
		/// The file to load.
		/// </param>
		[
		Description("Load an image from a file."),
		Category("Settings")
		]
		public virtual void SetFile(string path)
		{
			string errorMsg = null;

			// Failure is reported through errorMsg rather than an exception. A non-null message
			// means the load failed.
			mImage.SetFile(path, out errorMsg);
			
			// The wrapper is kept alive until the native load finishes, before any error is
			// thrown.
			GC.KeepAlive(this);

			if (errorMsg != null)
			{
				// The native error text is turned into a managed PDF exception.
				throw WebAlvetor.ABCpdf8.Internal.PDFException.Create(errorMsg);
			}
		}

		/// <summary>
		/// Load an image from data.
		/// </summary>
		/// <param name="data">
		/// An array of bytes representing the image.
		/// </param>
		[
		Description("Load an image from data."),
		Category("Settings")
		]
		public virtual void SetData(Byte[] data)
		{
			string errorMsg = null;
			
			// A null array throws here, when data.Length is read, before any native call is made.
			mImage.SetData(data, data.Length, out errorMsg);
			
			GC.KeepAlive(this);

			if (errorMsg != null)
			{
				throw WebAlvetor.ABCpdf8.Internal.PDFException.Create(errorMsg);
			}
		}

		/// <summary>
		/// Load an image from a stream.
		/// </summary>
		/// <param name="stream">
		/// The stream containing the image data.
		/// </param>
		/// <remarks>
		/// The stream is read from its start.
		/// </remarks>
		[
		Description("Load an image from a stream."),
		Category("Settings")
		]
		public virtual void SetStream(Stream stream)
		{
			// Loading always starts from the beginning of the stream, whatever its current
			// position, so the stream must support seeking.
			if (stream.Position != 0)
			{
				stream.Seek(0, SeekOrigin.Begin);
			}

			Byte[] data = null;
			try
			{
				// The whole stream is buffered in memory. The length is cast to int, so the stream
				// must fit in a single array.
				data = new Byte[stream.Length];
				stream.ReadAtLeast(data, data.Length, false);
			}
			catch (Exception e)
			{
				// Any read or seek failure surfaces as a PDF exception instead of the original
				// exception type.
				throw WebAlvetor.ABCpdf8.Internal.PDFException.Transcode(e);
			}
			
			// Buffered bytes go through the same path as SetData, so errors are reported the same
			// way.
			SetData(data);
		}

		/// <summary>
		/// Assign a soft mask to the image.
		/// </summary>
		/// <param name="mask">
		/// The image to use as a soft mask.
		/// </param>
		/// <param name="invert">
		/// Whether the mask should be inverted.
		/// </param>
		[
		Description("Assign a soft mask to the image."),
		Category("Settings")
		]
		public virtual void SetMask(XImage mask, bool invert)
		{
			string errorMsg = null;

			// Only the mask's native handle crosses over, so the mask wrapper must stay reachable
			// for the whole call.
			mImage.SetMask(mask.mImage, invert, out errorMsg);
			
			GC.KeepAlive(this);
			// Without this the mask could be finalized, deleting its native image while SetMask is
			// still using it.
			GC.KeepAlive(mask);
			
			if (errorMsg != null)
			{
				throw WebAlvetor.ABCpdf8.Internal.PDFException.Create(errorMsg);
			}
		}

		/// <summary>
		/// The type of image.
		/// </summary>
		[
		Description("The type of image."),
		Category("Settings")
		]
		public virtual string Type
		{
			get
			{
				string result = mImage.Type;
				GC.KeepAlive(this);
				return result;
			}
		}

		/// <summary>
		/// The number of frames in the image.
		/// </summary>
		[
		Description("The number of frames in the image."),
		Category("Settings")
		]
		public virtual int FrameCount
		{
			get
			{
				int result = mImage.FrameCount;
				GC.KeepAlive(this);
				return result;
			}
		}

		/// <summary>
		/// The currently selected frame.
		/// </summary>
		[
		Description("The currently selected frame."),
		Category("Settings")
		]
		public virtual int Frame
		{
			get
			{
				int result = mImage.Frame;
				GC.KeepAlive(this);
				return result;

			}
			set
			{
				// Width, Height, HRes, VRes and Selection all refer to the frame selected here.
				mImage.Frame = value;
				GC.KeepAlive(this);
			}
		}

		/// <summary>
		/// The width of the current frame (pixels).
		/// </summary>
		[
		Description("The width of the current frame (pixels)."),
		Category("Settings")
		]
		public virtual int Width
		{
			get
			{
				int result = mImage.Width;
				GC.KeepAlive(this);
				return result;
			}
		}

		/// <summary>
		/// The height of the current frame (pixels).
		/// </summary>
		[
		Description("The height of the current frame (pixels)."),
		Category("Settings")
		]
		public virtual int Height
		{
			get
			{
				int result = mImage.Height;
				GC.KeepAlive(this);
				return result;
			}
		}

		/// <summary>
		/// The horizontal resolution of the current frame (DPI).
		/// </summary>
		[
		Description("The horizontal resolution of the current frame (DPI)."),
		Category("Settings")
		]
		public virtual double HRes
		{
			get
			{
				double result = mImage.HRes;
				GC.KeepAlive(this);
				return result;
			}
		}

		/// <summary>
		/// The vertical resolution of the current frame (DPI).
		/// </summary>
		[
		Description("The vertical resolution of the current frame (DPI)."),
		Category("Settings")
		]
		public virtual double VRes
		{
			get
			{
				double result = mImage.VRes;
				GC.KeepAlive(this);
				return result;
			}
		}

		/// <summary>
		/// The current selection rectangle.
		/// </summary>
		[
		Description("The current selection rectangle."),
		Category("Settings")
		]
		public virtual XRect Selection
		{
			get
			{
				// The height of the current frame and this image are passed along with the native
				// selection, so the rectangle is tied to the selected frame.
				XRect result = new XRect(mImage.get_Selection(), Height, this);
				GC.KeepAlive(this);
				return result;
			}
		}

		/// <summary>
		/// Clears the image freeing up resources.
		/// </summary>
		[
		Description("Clears the image freeing up resources."),
		Category("Operation")
		]
		public virtual void Clear()
		{
			// Frees the image data but keeps the native handle, so the object can be loaded again.
			mImage.Clear();
			GC.KeepAlive(this);
		}
	}

	/// <summary>
	/// XColor Class.
	/// </summary>
	[
	Description("XColor Class."),
	Category("Component")
	]
	internal class XColor : IDisposable
	{
		/// <summary>
		/// Native color handle. It is deleted on dispose only when this wrapper owns it.
		/// </summary>
		WebAlvetor.ABCpdf8.Internal.NColor mColor;
		/// <summary>
		/// Non-null when the native color belongs to another object. That owner frees it, and this
		/// wrapper only detaches.
		/// </summary>
		object mOwner;

		internal XColor(WebAlvetor.ABCpdf8.Internal.NColor color, object inOwner)
		{
			mColor = color;
			mOwner = inOwner;
		}

		/// <summary>
		/// XColor constructor.
		/// </summary>
		[
		Description("XColor constructor."),
		Category("Settings")
		]
		public XColor()
		{
			mColor = WebAlvetor.ABCpdf8.Internal.NColor.New();
			mOwner = null;
		}

		/// <summary>
		/// XColor destructor.
		/// </summary>
		[
		Description("XColor destructor."),
		Category("Settings")
		]
		~XColor()
		{
			Dispose(false);
		}

		/// <summary>
		/// Dispose of the XColor.
		/// </summary>
		[
		Description("Dispose of the XColor."),
		Category("Settings")
		]
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Dispose of the XColor.
		/// </summary>
		[
		Description("Dispose of the XColor."),
		Category("Settings")
		]
		protected virtual void Dispose(bool disposing)
		{
			if (!mColor.IsNull)
			{
				// An owned color is deleted. A borrowed one is only dropped, so the owner's color
				// stays valid.
				if (mOwner == null)
				{
					mColor.Delete();
				}
				mColor = new WebAlvetor.ABCpdf8.Internal.NColor();
			}
			// Releases the reference so the owner is not kept alive by a disposed color.
			mOwner = null;
			GC.KeepAlive(this);
		}

		/// <summary>
		/// A string representation of the color.
		/// </summary>
		/// <returns>
		/// The value of the String property.
		/// </returns>
		[ 
		Description("A string representation of the color."),
		Category("Settings")
		]
		public override string ToString()
		{
			return this.String;
		}

		/// <summary>
		/// A string representation of the color.
		/// </summary>
		[ 
		Description("A string representation of the color."),
		Category("Settings")
		]
		public virtual string String
		{
			get
			{
				string result = mColor.String;
				GC.KeepAlive(this);
				return result;
			}
			set
			{
				mColor.String = value;
				GC.KeepAlive(this);
			}
		}

		/// <summary>
		/// The red intensity of the color (0 to 255).
		/// </summary>
		[ 
		Description("The red intensity of the color (0 to 255)."),
		Category("RGB Settings")
		]
		public virtual int Red
		{
			get
			{
				int result = mColor.Red;
				GC.KeepAlive(this);
				return result;
			}
			set
			{
				mColor.Red = value;
				GC.KeepAlive(this);
			}
		}

		/// <summary>
		/// The green intensity of the color (0 to 255).
		/// </summary>
		[ 
		Description("The green intensity of the color (0 to 255)."),
		Category("RGB Settings")
		]
		public virtual int Green
		{
			get
			{
				int result = mColor.Green;
				GC.KeepAlive(this);
				return result;
			}
			set
			{
				mColor.Green = value;
				GC.KeepAlive(this);
			}
		}

		/// <summary>
		/// The blue intensity of the color (0 to 255).
		/// </summary>
		[ 
		Description("The blue intensity of the color (0 to 255)."),
		Category("RGB Settings")
		]
		public virtual int Blue
		{
			get
			{
				int result = mColor.Blue;
				GC.KeepAlive(this);
				return result;
			}
			set
			{
				mColor.Blue = value;
				GC.KeepAlive(this);
			}
		}

		/// <summary>
		/// The gray intensity of the color (0 to 255).
		/// </summary>
		[ 
		Description("The gray intensity of the color (0 to 255)."),
		Category("Grayscale Settings")
		]
		public virtual int Gray
		{
			get
			{
				int result = mColor.Gray;
				GC.KeepAlive(this);
				return result;
			}
			set
			{
				mColor.Gray = value;
				GC.KeepAlive(this);
			}
		}

		/// <summary>
		/// The cyan intensity of the color (0 to 100).
		/// </summary>
		[ 
		Description("The cyan intensity of the color (0 to 100)."),
		Category("CMYK Settings")
		]
		public virtual int Cyan
		{
			get
			{
				int result = mColor.Cyan;
				GC.KeepAlive(this);
				return result;
			}
			set
			{
				mColor.Cyan = value;
				GC.KeepAlive(this);
			}
		}

		/// <summary>
		/// The magenta intensity of the color (0 to 100).
		/// </summary>
		[ 
		Description("The magenta intensity of the color (0 to 100)."),
		Category("CMYK Settings")
		]
		public virtual int Magenta
		{
			get
			{
				int result = mColor.Magenta;
				GC.KeepAlive(this);
				return result;
			}
			set
			{
				mColor.Magenta = value;
				GC.KeepAlive(this);
			}
		}

		/// <summary>
		/// The yellow intensity of the color (0 to 100).
		/// </summary>
		[ 
		Description("The yellow intensity of the color (0 to 100)."),
		Category("CMYK Settings")
		]
		public virtual int Yellow
		{
			get
			{
				int result = mColor.Yellow;
				GC.KeepAlive(this);
				return result;
			}
			set
			{
				mColor.Yellow = value;
				GC.KeepAlive(this);
			}
		}

		/// <summary>
		/// The black intensity of the color (0 to 100).
		/// </summary>
		[ 
		Description("The black intensity of the color (0 to 100)."),
		Category("CMYK Settings")
		]
		public virtual int Black
		{
			get
			{
				int result = mColor.Black;
				GC.KeepAlive(this);
				return result;
			}
			set
			{
				mColor.Black = value;
				GC.KeepAlive(this);
			}
		}

		/// <summary>
		/// The alpha opacity of the color (0 to 255).
		/// </summary>
		[ 
		Description("The alpha opacity of the color (0 to 255)."),
		Category("Settings")
		]
		public virtual int Alpha
		{
			get
			{
				int result = mColor.Alpha;
				GC.KeepAlive(this);
				return result;
			}
			set
			{
				mColor.Alpha = value;
				GC.KeepAlive(this);
			}
		}

		/// <summary>
		/// The native color space for the color.
		/// </summary>
		[ 
		Description("The native color space for the color."),
		Category("Settings")
		]
		public virtual int ColorSpace
		{
			get
			{
				int result = mColor.ColorSpace;
				GC.KeepAlive(this);
				return result;
			}
			set
			{
				mColor.ColorSpace = value;
				GC.KeepAlive(this);
			}
		}

		/// <summary>
		/// The color as a System.Drawing.Color.
		/// </summary>
		[ 
		Description("The color as a System.Drawing.Color."),
		Category("Settings")
		]
		public virtual System.Drawing.Color Color
		{
			get
			{
				// Alpha is not carried over, so the result is always fully opaque. FromArgb throws
				// if a channel lies outside 0 to 255.
				return Color.FromArgb(this.Red, this.Green, this.Blue);
			}
			set
			{
				// Only RGB is written and the incoming alpha is ignored. Any CMYK or gray view of
				// the color comes from the native object.
				this.Red = value.R;
				this.Green = value.G;
				this.Blue = value.B;
			}
		}
	}
}

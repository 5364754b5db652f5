using System;
using System.IO;
using System.ComponentModel;
using System.Drawing;
using WebAlvetor.ABCpdf8.Internal;


#region WebAlvetor.ABCpdf.Doc

namespace WebAlvetor.ABCpdf
{
	/// <summary>
	/// An object encapsulating a PDF document.
	/// </summary>
	[Obsolete("Don't use ABCpdf namespace - use ABCpdf8 instead."), Description("An object encapsulating a PDF document."), Category("Component")]
	class Doc
	{
		NDoc mDoc;
#region Constructors, Destructors, and Factory

		/// <summary>
		/// Document constructor.
		/// </summary>
		[Obsolete("Don't use ABCpdf namespace - use ABCpdf8 instead."), Description("Document constructor."), Category("Settings")]
		public Doc()
		{
			mDoc = NDoc.New();
		}

		/// <summary>
		/// Doc destructor.
		/// </summary>
		[Description("Doc destructor."), Category("Settings")]
		~Doc()
		{
			// This class has no Dispose, so the finalizer is the only place the native document is
			// released.
			if (!mDoc.IsNull)
			{
				mDoc.Delete();
				// An empty handle marks the document as released, so the release above runs at
				// most once.
				mDoc = new NDoc();
			}
			GC.KeepAlive(this);
		}
#endregion

#region Properties

		/// <summary>
		/// The ID of the current page.
		/// </summary>
		[Description("The ID of the current page."), Category("Settings")]
		public virtual int Page
		{
			get
			{
				int retVal = mDoc.Page;
				GC.KeepAlive(this);
				return retVal;
			}
			set
			{
				mDoc.Page = value;
				GC.KeepAlive(this);
			}
		}

		/// <summary>
		/// The ID of the current font.
		/// </summary>
		[Description("The ID of the current font."), Category("Settings")]
		public virtual int Font
		{
			get
			{
				int retVal = mDoc.Font;
				GC.KeepAlive(this);
				return retVal;
			}
			set
			{
				mDoc.Font = value;
				GC.KeepAlive(this);
			}
		}

		/// <summary>
		/// The current text size (points).
		/// </summary>
		[Description("The current text size (points)."), Category("Settings")]
		public virtual int FontSize
		{
			get
			{
				int retVal = mDoc.FontSize;
				GC.KeepAlive(this);
				return retVal;
			}
			set
			{
				mDoc.FontSize = value;
				GC.KeepAlive(this);
			}
		}

		/// <summary>
		/// The current line width (points).
		/// </summary>
		[Description("The current line width (points)."), Category("Settings")]
		public virtual int Width
		{
			get
			{
				// The native width is truncated toward zero, so 1.9 reads back as 1.
				int retVal = (int)mDoc.Width;
				GC.KeepAlive(this);
				return retVal;
			}
			set
			{
				mDoc.Width = value;
				GC.KeepAlive(this);
			}
		}

		/// <summary>
		/// The horizontal positioning factor (0 to 1).
		/// </summary>
		[Description("The horizontal positioning factor (0 to 1)."), Category("Settings")]
		public virtual double HPos
		{
			get
			{
				double retVal = mDoc.HPos;
				GC.KeepAlive(this);
				return retVal;
			}
			set
			{
				mDoc.HPos = value;
				GC.KeepAlive(this);
			}
		}

		/// <summary>
		/// The vertical positioning factor (0 to 1).
		/// </summary>
		[Description("The vertical positioning factor (0 to 1)."), Category("Settings")]
		public virtual double VPos
		{
			get
			{
				double retVal = mDoc.VPos;
				GC.KeepAlive(this);
				return retVal;
			}
			set
			{
				mDoc.VPos = value;
				GC.KeepAlive(this);
			}
		}

		/// <summary>
		/// The current drawing color.
		/// </summary>
		[Description("The current drawing color."), Category("Settings")]
		public virtual XColor Color
		{
			get
			{
				XColor retVal = new XColor(mDoc.get_Color(), this);
				GC.KeepAlive(this);
				return retVal;
			}
		}

		/// <summary>
		/// The current drawing position.
		/// </summary>
		[Description("The current drawing position."), Category("Settings")]
		public virtual XPoint Pos
		{
			get
			{
				// The media box height is passed in, presumably so the point can flip between
				// native and caller y axes; a page 792 high maps native y 0 to 792.
				XPoint retVal = new XPoint(mDoc.get_Pos(), MediaBox.Height, this);
				GC.KeepAlive(this);
				return retVal;
			}
		}

		/// <summary>
		/// The current drawing rectangle.
		/// </summary>
		[Description("The current drawing rectangle."), Category("Settings")]
		public virtual XRect Rect
		{
			get
			{
				XRect retVal = new XRect(mDoc.get_Rect(), MediaBox.Height, this);
				GC.KeepAlive(this);
				return retVal;
			}
		}

		/// <summary>
		/// The page size.
		/// </summary>
		[Description("The page size."), Category("Settings")]
		public virtual XRect MediaBox
		{
			get
			{
				XRect retVal = new XRect(mDoc.get_MediaBox(), this);
				GC.KeepAlive(this);
				return retVal;
			}
		}

		/// <summary>
		/// The current text style.
		/// </summary>
		[Description("The current text style."), Category("Settings")]
		public virtual XTextStyle TextStyle
		{
			get
			{
				XTextStyle retVal = new XTextStyle(mDoc.get_TextStyle(), this);
				GC.KeepAlive(this);
				return retVal;
			}
		}

		/// <summary>
		/// The current default transformation.
		/// </summary>
		[Description("The current default transformation."), Category("Settings")]
		public virtual XTransform Transform
		{
			get
			{
				XTransform retVal = new XTransform(mDoc.get_Transform(), this);
				GC.KeepAlive(this);
				return retVal;
			}
		}

		/// <summary>
		/// The current license details.
		/// </summary>
		[Description("The current license details."), Category("Settings")]
		public virtual string License
		{
			get
			{
				string retVal = mDoc.License;
				GC.KeepAlive(this);
				return retVal;
			}
		}

		/// <summary>
		/// The ID of the root catalog.
		/// </summary>
		[Description("The ID of the root catalog."), Category("Settings")]
		public virtual int Root
		{
			get
			{
				int retVal = mDoc.Root;
				GC.KeepAlive(this);
				return retVal;
			}
		}

		/// <summary>
		/// The content insertion position (one is top).
		/// </summary>
		[Description("The content insertion position (one is top)."), Category("Settings")]
		public virtual int Layer
		{
			get
			{
				int retVal = mDoc.Layer;
				GC.KeepAlive(this);
				return retVal;
			}
			set
			{
				mDoc.Layer = value;
				GC.KeepAlive(this);
			}
		}

		/// <summary>
		/// The number of layers in the current page.
		/// </summary>
		[Description("The number of layers in the current page."), Category("Settings")]
		public virtual int LayerCount
		{
			get
			{
				int retVal = mDoc.LayerCount;
				GC.KeepAlive(this);
				return retVal;
			}
		}
#endregion

#region Methods

		/// <summary>
		/// Add a page - return the page ID.
		/// </summary>
		/// <returns>The page ID.</returns>
		[Description("Add a page - return the page ID."), Category("Operation")]
		public virtual int AddPage()
		{
			// -1 places the new page just after the current page, going by the AddPage(int)
			// parameter notes.
			int retVal = mDoc.AddPage(-1);
			GC.KeepAlive(this);
			return retVal;
		}

		/// <summary>
		/// Add a page at a specified location - return the page ID.
		/// </summary>
		/// <param name="page">The insertion position (0 = end, -1 = just after current ID).</param>
		/// <returns>The page ID.</returns>
		[Description("Add a page at a specified location - return the page ID."), Category("Operation")]
		public virtual int AddPage(int page)
		{
			int retVal = mDoc.AddPage(page);
			GC.KeepAlive(this);
			return retVal;
		}

		/// <summary>
		/// Add a font resource - return the font ID.
		/// </summary>
		/// <param name="font">The font name.</param>
		/// <returns>The font ID.</returns>
		[Description("Add a font resource - return the font ID."), Category("Operation")]
		public virtual int AddFont(string font)
		{
			int retVal = mDoc.AddFont(font, "", false);
			GC.KeepAlive(this);
			return retVal;
		}

		/// <summary>
		/// Add a block of text - return the text ID.
		/// </summary>
		/// <param name="text">The text to add.</param>
		/// <returns>The text ID.</returns>
		[Description("Add a block of text - return the text ID."), Category("Operation")]
		public virtual int AddText(string text)
		{
			int retVal = mDoc.AddText(text);
			GC.KeepAlive(this);
			return retVal;
		}

		/// <summary>
		/// Add a line - return the line ID.
		/// </summary>
		/// <param name="x1">The start x position.</param>
		/// <param name="y1">The start y position.</param>
		/// <param name="x2">The end x position.</param>
		/// <param name="y2">The end y position.</param>
		/// <returns>The line ID.</returns>
		[Description("Add a line - return the line ID."), Category("Operation")]
		public virtual int AddLine(int x1, int y1, int x2, int y2)
		{
			int retVal = mDoc.AddLine(x1, y1, x2, y2);
			GC.KeepAlive(this);
			return retVal;
		}

		/// <summary>
		/// Add an image - return the image ID.
		/// </summary>
		/// <param name="image">The image.</param>
		/// <returns>The image ID.</returns>
		[Description("Add an image - return the image ID."), Category("Operation")]
		public virtual int AddImage(XImage image)
		{
			string check = null;
			// Any message returned here is ignored, unlike the other AddImage overloads, which
			// throw it.
			int retVal = mDoc.AddImageObj(image.mImage, false, out check);
			GC.KeepAlive(this);
			// Keeps the image wrapper alive while the native side reads its image handle.
			GC.KeepAlive(image);
			return retVal;
		}

		/// <summary>
		/// Add an image - return the image ID.
		/// </summary>
		/// <param name="id">The image.</param>
		/// <returns>The image ID.</returns>
		[Description("Add an image - return the image ID."), Category("Operation")]
		public virtual int AddImage(int id)
		{
			int retVal = mDoc.AddImageID(id);
			GC.KeepAlive(this);
			return retVal;
		}

		/// <summary>
		/// Add an image - return the image ID.
		/// </summary>
		/// <param name="data">The image data.</param>
		/// <returns>The image ID.</returns>
		[Description("Add an image - return the image ID."), Category("Operation")]
		public virtual int AddImage(byte[] data)
		{
			string resource = null;
			// A null array throws before any native call is made.
			int retVal = mDoc.AddImageData(data, data.Length, 1, out resource);
			GC.KeepAlive(this);
			// A non-null message from the native call means failure and becomes a PDFException.
			if (resource != null) { throw PDFException.Create(resource); }
			return retVal;
		}

		/// <summary>
		/// Add an image - return the image ID.
		/// </summary>
		/// <param name="path">The image path.</param>
		/// <returns>The image ID.</returns>
		[Description("Add an image - return the image ID."), Category("Operation")]
		public virtual int AddImage(string path)
		{
			string resource = null;
			int retVal = mDoc.AddImagePath(path, 1, out resource);
			// The message is checked before KeepAlive, which is harmless because the native call
			// has already returned.
			if (resource != null) { throw PDFException.Create(resource); }
			GC.KeepAlive(this);
			return retVal;
		}

		/// <summary>
		/// Add an image - return the image ID.
		/// </summary>
		/// <param name="bitmap">The bitmap.</param>
		/// <returns>The image ID.</returns>
		[Description("Add an image - return the image ID."), Category("Operation")]
		public virtual int AddImage(Bitmap bitmap)
		{
			// The bitmap is converted to RGB data and sent through the byte-array overload, so its
			// error handling applies here too.
			int retVal = AddImage(ImageUtils.GetRGBData(bitmap));
			GC.KeepAlive(this);
			return retVal;
		}

		/// <summary>
		/// Get a particular type of information about an object.
		/// </summary>
		/// <param name="id">The object ID.</param>
		/// <param name="type">The type to get.</param>
		/// <returns>The information.</returns>
		[Description("Get a particular type of information about an object."), Category("Operation")]
		public virtual string GetInfo(int id, string type)
		{
			string retVal = mDoc.GetInfo(id, type);
			GC.KeepAlive(this);
			return retVal;
		}

		/// <summary>
		/// Get numeric information about an object.
		/// </summary>
		/// <param name="id">The object ID.</param>
		/// <param name="type">The type to get.</param>
		/// <returns>The information.</returns>
		[Description("Get numeric information about an object."), Category("Operation")]
		public virtual int GetInfoInt(int id, string type)
		{
			int retVal;
			// If the info is not an integer, the result is whatever TryParseInt32 leaves in
			// retVal.
			Utilities.TryParseInt32(GetInfo(id, type), out retVal);
			return retVal;
		}

		/// <summary>
		/// Add a framed rectangle - return the rectangle ID.
		/// </summary>
		/// <returns>The rectangle ID.</returns>
		[Description("Add a framed rectangle - return the rectangle ID."), Category("Operation")]
		public virtual int FrameRect()
		{
			int retVal = mDoc.FrameRect(0, 0, false);
			GC.KeepAlive(this);
			return retVal;
		}

		/// <summary>
		/// Add a filled rectangle - return the rectangle ID.
		/// </summary>
		/// <returns>The rectangle ID.</returns>
		[Description("Add a filled rectangle - return the rectangle ID."), Category("Operation")]
		public virtual int FillRect()
		{
			int retVal = mDoc.FillRect(0, 0);
			GC.KeepAlive(this);
			return retVal;
		}

		/// <summary>
		/// Delete a specified object.
		/// </summary>
		/// <param name="id">The object ID.</param>
		[Description("Delete a specified object."), Category("Operation")]
		public virtual void Delete(int id)
		{
			mDoc.DeleteItem(id);
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Save the PDF as a file.
		/// </summary>
		/// <param name="path">The path.</param>
		[Description("Save the PDF as a file."), Category("Operation")]
		public virtual void Save(string path)
		{
			string resource = null;
			// No progress callback is given; a failure message is turned into a PDFException after
			// the call.
			mDoc.Save(path, (ManagedResource.ManagedResourceManager.InvokeDelegate)null, out resource);
			GC.KeepAlive(this);
			if (resource != null) { throw PDFException.Create(resource); }
		}

		/// <summary>
		/// Write the PDF to a stream.
		/// </summary>
		/// <param name="stream">The stream.</param>
		[Description("Write the PDF to a stream."), Category("Operation")]
		public virtual void Save(System.IO.Stream stream)
		{
			XUtils.SaveToStream(mDoc, null, stream);
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Get the PDF as raw data.
		/// </summary>
		/// <returns>The data.</returns>
		[Description("Get the PDF as raw data."), Category("Operation")]
		public virtual byte[] GetData()
		{
			byte[] retVal = XUtils.GetData(mDoc, null);
			GC.KeepAlive(this);
			return retVal;
		}

		/// <summary>
		/// Read an existing PDF from data.
		/// </summary>
		/// <param name="data">The data.</param>
		[Description("Read an existing PDF from data."), Category("Operation")]
		public virtual void Read(byte[] data)
		{
			string resource = null;
			mDoc.ReadData(data, data.Length, null, 0, null, out resource);
			GC.KeepAlive(this);
			if (resource != null) { throw PDFException.Create(resource); }
		}

		/// <summary>
		/// Read an existing PDF from file.
		/// </summary>
		/// <param name="path">The path.</param>
		[Description("Read an existing PDF from file."), Category("Operation")]
		public virtual void Read(string path)
		{
			string resource = null;
			mDoc.ReadPath(path, null, 0, null, out resource);
			GC.KeepAlive(this);
			if (resource != null) { throw PDFException.Create(resource); }
		}

		/// <summary>
		/// Read an existing PDF from stream.
		/// </summary>
		/// <param name="stream">The stream.</param>
		[Description("Read an existing PDF from stream."), Category("Operation")]
		public virtual void Read(System.IO.Stream stream)
		{
			byte[] data = null;
			try
			{
				// Needs a seekable stream with a known Length; any exception here is rethrown as a
				// PDF exception.
				data = new byte[stream.Length - stream.Position];
				// Reads until the buffer is full or the stream ends, since a single Read call may
				// return fewer bytes than requested.
				int n = stream.ReadAtLeast(data, data.Length, false);
				if (n < data.Length)
					Array.Resize(ref data, n);
			}
			catch (Exception ex) { throw PDFException.Transcode(ex); }
			// data is null only if the allocation failed, and in that case the catch above has
			// already thrown.
			if (data != null) { Read(data); }
		}

		/// <summary>
		/// Embed a font resource - return the font ID.
		/// </summary>
		/// <param name="font">The font name.</param>
		/// <returns>The font ID.</returns>
		[Description("Embed a font resource - return the font ID."), Category("Operation")]
		public virtual int EmbedFont(string font)
		{
			int retVal = mDoc.EmbedFont(font, "", false, false, false);
			GC.KeepAlive(this);
			return retVal;
		}

		/// <summary>
		/// Alters an aspect of an existing object.
		/// </summary>
		/// <param name="id">The object ID.</param>
		/// <param name="type">The type to alter.</param>
		/// <param name="info">The new information.</param>
		[Description("Alters an aspect of an existing object."), Category("Operation")]
		public virtual void SetInfo(int id, string type, string info)
		{
			mDoc.SetInfo(id, type, info);
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Adds a bookmark for the current page.
		/// </summary>
		/// <param name="path">The path showing the hierarchy.</param>
		/// <param name="expanded">Indicates whether it should appear expanded.</param>
		/// <returns>The bookmark handle.</returns>
		[Description("Adds a bookmark for the current page."), Category("Operation")]
		public virtual int AddBookmark(string path, bool expanded)
		{
			int retVal = mDoc.AddBookmark(path, expanded);
			GC.KeepAlive(this);
			return retVal;
		}

		/// <summary>
		/// Adds a native PDF object to the document.
		/// </summary>
		/// <param name="obj">The object.</param>
		/// <returns>The item ID.</returns>
		[Description("Adds a native PDF object to the document."), Category("Operation")]
		public virtual int AddObject(string obj)
		{
			int retVal = mDoc.AddObject(obj);
			GC.KeepAlive(this);
			return retVal;
		}

		/// <summary>
		/// Flattens and compresses the current page.
		/// </summary>
		/// <returns>The flattened XObject ID for any non fully precessed form fields.</returns>
		[Description("Flattens and compresses the current page."), Category("Operation")]
		public virtual int Flatten()
		{
			int retVal = mDoc.Flatten();
			GC.KeepAlive(this);
			return retVal;
		}

		/// <summary>
		/// Clears the document freeing up resources.
		/// </summary>
		[Description("Clears the document freeing up resources."), Category("Operation")]
		public virtual void Clear()
		{
			mDoc.Clear();
			GC.KeepAlive(this);
		}
#endregion
	}
}
#endregion

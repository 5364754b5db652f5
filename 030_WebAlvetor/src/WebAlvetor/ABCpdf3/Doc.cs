using System;
using System.ComponentModel;
using System.IO;
using System.Drawing;
using System.Security.Permissions;

using WebAlvetor.ABCpdf8;
using WebAlvetor.ABCpdf8.Internal;

namespace WebAlvetor.ABCpdf3
{
	/// <summary>
	/// The Doc class is the starting point for all PDF based operations.
	/// <p>For more information see:</p>
	/// <list type="bullet">
	/// <item><description><see href="WebAlvetor.ABCpdf8.Internal.NDoc.htm#mDoc">NDoc.mDoc</see></description></item>
	/// </list>
	/// </summary>
	/// <example>
	/// This example creates a PDF document containing the words "Hello World".
	/// <code>
	/// Doc myDoc = new Doc();
	/// myDoc.AddText("Hello World");
	/// myDoc.Save(@"C:\Sample.pdf");
	/// </code>
	/// </example>
	[Description("An object encapsulating a PDF document.")]
	[Obsolete("Don't use ABCpdf3 namespace - use ABCpdf8 instead.")]
	[Category("Component")]
	internal class Doc
	{
		/// <summary>
		/// Handle to the native document. This wrapper owns it: the finalizer deletes it, and every
		/// member calls GC.KeepAlive(this) after its native call so the finalizer cannot run while
		/// a call on the handle is still in progress. Getters such as Color, Pos and Rect pass this
		/// to the object they return.
		/// </summary>
		private NDoc mDoc;

		/// <summary>
		/// Document constructor.
		/// </summary>
		[Description("Document constructor.")]
		[Category("Settings")]
		[Obsolete("Don't use ABCpdf3 namespace - use ABCpdf8 instead.")]
		public Doc()
			{ mDoc = NDoc.New(); }
		/// <summary>
		/// Doc destructor.
		/// </summary>
		[Category("Settings")]
		[Description("Doc destructor.")]
		~Doc() {
			// Only a non-null handle is deleted. After deleting, the field is replaced by a
			// default-constructed NDoc so the deleted handle is no longer held.
			if (!mDoc.IsNull)
				{ mDoc.Delete(); mDoc = new NDoc(); }
			GC.KeepAlive(this);
		}
		
		/// <summary>
		/// The ID of the current page.
		/// </summary>
		[Description("The ID of the current page.")]
		[Category("Settings")]
		public virtual int Page
		{
			// Page holds an object ID, not a position in the page sequence; PageNumber is the
			// one-based position. The value is read before GC.KeepAlive, so this stays reachable
			// until the native call has returned.
			get { int r = mDoc.Page; GC.KeepAlive(this); return r; }
			// The value is passed straight through, with no range or existence check here.
			set { mDoc.Page = value; GC.KeepAlive(this); }
		}
		/// <summary>
		/// The ID of the current font.
		/// </summary>
		[Description("The ID of the current font.")]
		[Category("Settings")]
		public virtual int Font
		{
			// Font is an ID returned by AddFont or EmbedFont, not a font name.
			get { int r = mDoc.Font; GC.KeepAlive(this); return r; }
			// This wrapper does not check that the ID was returned by AddFont or EmbedFont.
			set { mDoc.Font = value; GC.KeepAlive(this); }
		}

		/// <summary>
		/// The current text size (points).
		/// </summary>
		[Description("The current text size (points).")]
		[Category("Settings")]
		public virtual int FontSize
		{
			// Whole points only. A fractional size cannot be expressed through this property.
			get { int r = mDoc.FontSize; GC.KeepAlive(this); return r; }
			set { mDoc.FontSize = value; GC.KeepAlive(this); }
		}
		/// <summary>
		/// The current line width (points).
		/// </summary>
		[Category("Settings")]
		[Description("The current line width (points).")]
		public virtual double Width
		{
			// Unlike FontSize, line width is a double, so fractional widths such as 0.5 pass
			// through unchanged.
			get { double r = mDoc.Width; GC.KeepAlive(this); return r; }
			set { mDoc.Width = value; GC.KeepAlive(this); }
		}
		/// <summary>
		/// The horizontal positioning factor (0 to 1).
		/// </summary>
		[Category("Settings")]
		[Description("The horizontal positioning factor (0 to 1).")]
		public virtual double HPos
		{
			// The documented 0 to 1 range is not enforced in this wrapper; any double reaches the
			// native document.
			get { double r = mDoc.HPos; GC.KeepAlive(this); return r; }
			set { mDoc.HPos = value; GC.KeepAlive(this); }
		}
		/// <summary>
		/// The vertical positioning factor (0 to 1).
		/// </summary>
		[Description("The vertical positioning factor (0 to 1).")]
		[Category("Settings")]
		public virtual double VPos
		{
			// As with HPos, the 0 to 1 range is documented but not checked here.
			get { double r = mDoc.VPos; GC.KeepAlive(this); return r; }
			set { mDoc.VPos = value; GC.KeepAlive(this); }
		}
		
		/// <summary>
		/// The current drawing color.
		/// </summary>
		/// <example>
		/// This example draws a simple image in red.
		/// <code>
		/// Doc theDoc = new Doc();
		/// theDoc.Color.String = "1 0 0";
		/// // drawing operations go here
		/// </code>
		/// </example>
		[Description("The current drawing color.")]
		[Category("Settings")]
		public virtual XColor Color
			{ get { XColor r = new XColor(mDoc.Color, this); GC.KeepAlive(this); return r; } }
		/// <summary>
		/// The current drawing position.
		/// </summary>
		[Category("Settings")]
		[Description("The current drawing position.")]
		public virtual XPoint Pos
			{ get { XPoint r = new XPoint(mDoc.Pos, (int)MediaBox.Height, this); GC.KeepAlive(this); return r; } }
		/// <summary>
		/// The current drawing rectangle.
		/// </summary>
		[Category("Settings")]
		[Description("The current drawing rectangle.")]
		public virtual XRect Rect
			{ get { XRect r = new XRect(mDoc.Rect, (int)MediaBox.Height, this); GC.KeepAlive(this); return r; } }
		/// <summary>
		/// The page size.
		/// </summary>
		[Category("Settings")]
		[Description("The page size.")]
		public virtual XRect MediaBox
			{ get { XRect r = new XRect(mDoc.MediaBox, this); GC.KeepAlive(this); return r; } }
		
		/// <summary>
		/// The current text style.
		/// </summary>
		[Category("Settings")]
		[Description("The current text style.")]
		public virtual XTextStyle TextStyle
			{ get { XTextStyle r = new XTextStyle(mDoc.TextStyle, this); GC.KeepAlive(this); return r; } }
		/// <summary>
		/// The current default transformation.
		/// </summary>
		[Description("The current default transformation.")]
		[Category("Settings")]
		public virtual XTransform Transform
			{ get { XTransform r = new XTransform(mDoc.Transform, this); GC.KeepAlive(this); return r; } }
		/// <summary>
		/// The current encryption settings.
		/// </summary>
		[Description("The current encryption settings.")]
		[Category("Settings")]
		public virtual XEncryption Encryption
			{ get { XEncryption r = new XEncryption(mDoc.Encryption, this); GC.KeepAlive(this); return r; } }

		/// <summary>
		/// The current license details.
		/// </summary>
		[Description("The current license details.")]
		[Category("Settings")]
		public virtual string License
		 { get { string r = mDoc.License; GC.KeepAlive(this); return r;  } }
		
		/// <summary>
		/// The ID of the root catalog.
		/// </summary>
		[Description("The ID of the root catalog.")]
		[Category("Settings")]
		public virtual int Root
			{ get { int r = mDoc.Root; GC.KeepAlive(this); return r; } }
		/// <summary>
		/// The content insertion position (one is top).
		/// </summary>
		[Description("The content insertion position (one is top).")]
		[Category("Settings")]
		public virtual int Layer
			{ get { int r = mDoc.Layer; GC.KeepAlive(this); return r; } set { mDoc.Layer = value; GC.KeepAlive(this); } }
		/// <summary>
		/// The number of layers in the current page.
		/// </summary>
		[Description("The number of layers in the current page.")]
		[Category("Settings")]
		public virtual int LayerCount
			{ get { int r = mDoc.LayerCount; GC.KeepAlive(this); return r; } }

		/// <summary>
		/// Add a page - return the page ID.
		/// </summary>
		/// <returns>The ID of the page.</returns>
		/// <example>
		/// This example shows the setup required to add a page to a PDF.
		/// <code>
		/// Doc theDoc = new Doc();
		/// theDoc.MediaBox.String = "0 0 200 100";
		///	theDoc.Pos.String = "50 50";
		/// theDoc.AddText("Hello Page 1");
		///	theDoc.AddPage();
		///	theDoc.Pos.String = "50 50";
		///	theDoc.AddText("Hello Page 2"); // to page 2);
		/// </code>
		/// </example>
		[Category("Operation")]
		[Description("Add a page - return the page ID.")]
		public virtual int AddPage()
			{ int r = mDoc.AddPage(-1); GC.KeepAlive(this); return r; }
		/// <summary>
		/// Add a page at a specified location - return the page ID.
		/// </summary>
		/// <param name="page">The index of the new page in the sequence.</param>
		/// <returns>The ID of the new page.</returns>
		[Category("Operation")]
		[Description("Add a page at a specified location - return the page ID.")]
		public virtual int AddPage(int page)
			{ int r = mDoc.AddPage(page); GC.KeepAlive(this); return r; }

		/// <summary>
		/// Add a font resource - return the font ID.
		/// </summary>
		/// <param name="font">The PostScript PDF font name, the URL or path of a TrueType font, or the name of a 'system' TrueType font.</param>
		/// <returns>The font ID.</returns>
		[Description("Add a font resource - return the font ID.")]
		[Category("Operation")]
		public virtual int AddFont(string font)
			{ int r = mDoc.AddFont(font, "", false); GC.KeepAlive(this); return r; }
		/// <summary>
		/// Add a font resource - return the font ID.
		/// </summary>
		/// <param name="font">The PostScript PDF font name, the URL or path of a TrueType font, or the name of a 'system' TrueType font.</param>
		/// <param name="language">The ISO 639 language code.</param>
		/// <returns>The font ID.</returns>
		[Category("Operation")]
		[Description("Add a font resource - return the font ID.")]
		public virtual int AddFont(string font, string language)
			{ int r = mDoc.AddFont(font, language, false); GC.KeepAlive(this); return r; }
		/// <summary>
		/// Add a font resource - return the font ID.
		/// </summary>
		/// <param name="font">The PostScript PDF font name, the URL or path of a TrueType font, or the name of a 'system' TrueType font.</param>
		/// <param name="language">The ISO 639 language code.</param>
		/// <param name="vertical">Indicates a vertical (sideways) font.</param>
		/// <returns>The font ID.</returns>
		[Description("Add a font resource - return the font ID.")]
		[Category("Operation")]
		public virtual int AddFont(string font, string language, bool vertical)
			{ int r = mDoc.AddFont(font, language, vertical); GC.KeepAlive(this); return r; }
		
		/// <summary>
		/// Add a block of text - return the text ID.
		/// </summary>
		/// <remarks>
		/// Escape sequences can be used to stylize text – see Doc.TextStyle for more information.
		/// </remarks>
		/// <param name="text">The text to be added.</param>
		/// <returns>The text ID.</returns>
		[Category("Operation")]
		[Description("Add a block of text - return the text ID.")]
		public virtual int AddText(string text)
			{ int r = mDoc.AddText(text); GC.KeepAlive(this); return r; }
		/// <summary>
		/// Add a block of HTML styled text - return the text ID.
		/// </summary>
		/// <param name="text">The HTML to be added.</param>
		/// <returns>The text ID.</returns>
		[Category("Operation")]
		[Description("Add a block of HTML styled text - return the text ID.")]
		public virtual int AddHtml(string text)
			{ int r = mDoc.AddHtml(text, -1); GC.KeepAlive(this); return r; }
		/// <summary>
		/// Chain a block of HTML styled text - return the text ID.
		/// </summary>
		/// <remarks>
		/// This method allows HTML to be implicity chained together for maximum flexibility.
		/// </remarks>
		/// <example>
		/// <code>
		/// doc.AddHtml("<b>first</b>"));
		/// doc.AddHtml("", doc.AddHtml("<i>second</i>"));
		/// doc.AddHtml("", doc.AddHtml("<u>third</u>"));
		/// </code>
		/// </example>
		/// <param name="dummy">Unused, must be set to empty string.</param>
		/// <param name="id">If not Doc.NullPtr the HTML is rendered into the chain, if Doc.NullPtr a new chain is started.</param>
		/// <returns>The text ID.</returns>
		[Category("Operation")]
		[Description("Chain a block of HTML styled text - return the text ID.")]
		public virtual int AddHtml(string dummy, int id)
			{ int r = mDoc.AddHtml(null, id); GC.KeepAlive(this); return r; }
		
		/// <summary>
		/// Add a line - return the line ID.
		/// </summary>
		/// <param name="x1">x-coordinate of the start of the line.</param>
		/// <param name="y1">y-coordinate of the start of the line.</param>
		/// <param name="x2">x-coordinate of the end of the line.</param>
		/// <param name="y2">y-coordinate of the end of the line.</param>
		/// <returns>The line ID.</returns>
		[Category("Operation")]
		[Description("Add a line - return the line ID.")]
		public virtual int AddLine(double x1, double y1, double x2, double y2)
			{ int r = mDoc.AddLine(x1, y1, x2, y2); GC.KeepAlive(this); return r; }

		/// <summary>
		/// Add an image - return the image ID.
		/// </summary>
		/// <param name="image">The image to be added.</param>
		/// <returns>The image ID.</returns>
		[Category("Operation")]
		[Description("Add an image - return the image ID.")]
		public virtual int AddImage(XImage image)
			{ string dummy; int r = mDoc.AddImageObj(image.mImage, false, out dummy); GC.KeepAlive(this); GC.KeepAlive(image); return r; }
		/// <summary>
		/// Add an image - return the image ID.
		/// </summary>
		/// <param name="id">The ID of an existing XObject.</param>
		/// <returns>The image ID.</returns>
		[Description("Add an image - return the image ID.")]
		[Category("Operation")]
		public virtual int AddImage(int id)
			{ int r = mDoc.AddImageID(id); GC.KeepAlive(this); return r; }
		/// <summary>
		/// Add an image - return the image ID.
		/// </summary>
		/// <remarks>
		/// This function adds the first frame in a multi-frame image.
		/// </remarks>
		/// <param name="data">A byte array containing an image file.</param>
		/// <returns>The image ID.</returns>
		[Category("Operation")]
		[Description("Add an image - return the image ID.")]
		public virtual int AddImage(byte[] data)
			{ return AddImage(data, 1); }
		/// <summary>
		/// Add an image - return the image ID.
		/// </summary>
		/// <param name="data">A byte array containing an image file.</param>
		/// <param name="frame">The index of the frame to be added.</param>
		/// <returns>The image ID.</returns>
		[Category("Operation")]
		[Description("Add an image - return the image ID.")]
		public virtual int AddImage(byte[] data, int frame)
		{
			// The byte count comes from data.Length, so a null array throws NullReferenceException
			// before anything reaches the native document. The frame index is passed on unchanged.
			string dummy; int r = mDoc.AddImageData(data, data.Length, frame, out dummy);
			// Called right after the native call and before any throw, so this stays reachable for
			// the whole call.
			GC.KeepAlive(this); 
			// A non-null message from the native layer means failure and takes precedence. It is
			// raised with that text even if an ID was also returned.
			if (dummy != null)
				throw PDFException.Create(dummy);
			// A zero ID with no message is still treated as failure, so this method never returns
			// zero.
			if (r == 0)
				throw PDFException.Create("Unable to add image.");
			return r;
		}
		/// <summary>
		/// Add an image - return the image ID.
		/// </summary>
		/// <param name="path">The path of an image file.</param>
		/// <returns>The image ID.</returns>
		[Description("Add an image - return the image ID.")]
		[Category("Operation")]
		public virtual int AddImage(string path)
			{ return AddImage(path, 0); }
		/// <summary>
		/// Add an image - return the image ID.
		/// </summary>
		/// <param name="path">The path of an image file.</param>
		/// <param name="frame">The index of the frame to be added.</param>
		/// <returns>The image ID.</returns>
		[Category("Operation")]
		[Description("Add an image - return the image ID.")]
		public virtual int AddImage(string path, int frame)
		{
			// Same error handling as the byte array overload. The native layer reads the path, and
			// any message it reports comes back through dummy.
			string dummy; int r = mDoc.AddImagePath(path, frame, out dummy);
			GC.KeepAlive(this);
			if (dummy != null)
				throw PDFException.Create(dummy);
			if (r == 0)
				throw PDFException.Create("Unable to add image.");
			// Only non-zero IDs reach this point.
			return r;
		}
		/// <summary>
		/// Add an image - return the image ID.
		/// </summary>
		/// <param name="bitmap">The bitmap object to be added.</param>
		/// <returns>The image ID.</returns>
		[Description("Add an image - return the image ID.")]
		[Category("Operation")]
		public virtual int AddImage(Bitmap bitmap)
			{ return AddImage(ImageUtils.GetRGBData(bitmap)); }
		/// <summary>
		/// Add an image - return the image ID.
		/// </summary>
		/// <param name="doc">The document containing the PDF.</param>
		/// <param name="page">The index of the page in the document.</param>
		/// <param name="rect">The area to be rendered, null for the default area.</param>
		/// <returns>The image ID.</returns>
		[Description("Add an image - return the image ID.")]
		[Category("Operation")]
		public virtual int AddImage(Doc doc, int page, XRect rect)
			{ int r = mDoc.AddImageDoc(doc.mDoc, page, rect == null ? new NRect() : rect.mRect); GC.KeepAlive(this); GC.KeepAlive(doc); GC.KeepAlive(rect); return r; }
		/// <summary>
		/// Add an image - return the image ID.
		/// </summary>
		/// <param name="doc">The document containing the PDF.</param>
		/// <param name="page">The index of the page in the document.</param>
		/// <returns>The image ID.</returns>
		[Description("Add an image - return the image ID.")]
		[Category("Operation")]
		public virtual int AddImage(Doc doc, int page)
			{ int r = mDoc.AddImageDoc(doc.mDoc, page, new NRect()); GC.KeepAlive(this); GC.KeepAlive(doc); return r; }
		
		/// <summary>
		/// Get a particular type of information about an object.
		/// </summary>
		/// <param name="id">The ID of of a font or image added by AddFont or AddImage respectively.</param>
		/// <param name="type">The type of information required.</param>
		/// <returns>A string containing the requested information.</returns>
		[Description("Get a particular type of information about an object.")]
		[Category("Operation")]
		public virtual string GetInfo(int id, string type)
			{ string r = mDoc.GetInfo(id, type); GC.KeepAlive(this); return r; }
		/// <summary>
		/// Get numeric information about an object.
		/// </summary>
		/// <param name="id">The ID of of a font or image added by AddFont or AddImage respectively.</param>
		/// <param name="type">The type of information required.</param>
		/// <returns>The requested information as an integer.</returns>
		[Category("Operation")]
		[Description("Get numeric information about an object.")]
		public virtual int GetInfoInt(int id, string type)
			{ int r; Utilities.TryParseInt32(GetInfo(id, type), out r); return r; }

		/// <summary>
		/// Add a framed rectangle - return the line ID.
		/// </summary>
		/// <returns>The line ID.</returns>
		[Description("Add a framed rectangle - return the line ID.")]
		[Category("Operation")]
		public virtual int FrameRect()
			{ int r = mDoc.FrameRect(0, 0, false); GC.KeepAlive(this); return r; }
		/// <summary>
		/// Add a framed rounded rectangle - return the line ID.
		/// </summary>
		/// <param name="radiusX">Horizontal corner ellipse size.</param>
		/// <param name="radiusY">Vertical corner ellipse size.</param>
		/// <returns>The line ID.</returns>
		[Category("Operation")]
		[Description("Add a framed rounded rectangle - return the line ID.")]
		public virtual int FrameRect(double radiusX, double radiusY)
			{ int r = mDoc.FrameRect(radiusX, radiusY, false); GC.KeepAlive(this); return r; }
		/// <summary>
		/// Add a filled rectangle - return the line ID.
		/// </summary>
		/// <returns>The line ID.</returns>
		[Category("Operation")]
		[Description("Add a filled rectangle - return the line ID.")]
		public virtual int FillRect()
			{ int r = mDoc.FillRect(0, 0); GC.KeepAlive(this); return r; }
		/// <summary>
		/// Add a filled rounded rectangle - return the line ID.
		/// </summary>
		/// <param name="radiusX">Horizontal corner ellipse size.</param>
		/// <param name="radiusY">Vertical corner ellipse size.</param>
		/// <returns>The line ID.</returns>
		[Description("Add a filled rounded rectangle - return the line ID.")]
		[Category("Operation")]
		public virtual int FillRect(double radiusX, double radiusY)
			{ int r = mDoc.FillRect(radiusX, radiusY); GC.KeepAlive(this); return r; }

		/// <summary>
		/// Delete a specified object.
		/// </summary>
		/// <param name="id">ID of the item to be deleted.</param>
		[Description("Delete a specified object.")]
		[Category("Operation")]
		public virtual void Delete(int id)
			{ mDoc.DeleteItem(id); GC.KeepAlive(this); }

		/// <summary>
		/// Save the PDF as a file.
		/// </summary>
		/// <param name="path">Destination file path.</param>
		/// <example>
		/// This example fills the MediaBox with red and saves it to a file.
		/// <code>
		/// Doc theDoc = new Doc();
		/// theDoc.MediaBox.String = "0 0 200 100";
		/// theDoc.Color.String = "1 0 0";
		/// theDoc.FillRect();
		/// theDoc.Save(@"C:\Sample1.pdf");
		///	</code>
		/// </example>
		[Description("Save the PDF as a file.")]
		[Category("Operation")]
		public virtual void Save(string path)
		{
			// The native Save reports failure through the out message rather than by throwing. A
			// non-null message is turned into a PDFException.
			string dummy; mDoc.Save(path, null, out dummy); GC.KeepAlive(this);
			if (dummy != null)
				throw PDFException.Create(dummy);
		}
		/// <summary>
		/// Write the PDF to a stream.
		/// </summary>
		/// <param name="stream">An open stream.</param>
		[Category("Operation")]
		[Description("Write the PDF to a stream.")]
		public virtual void Save(System.IO.Stream stream)
			{ XUtils.SaveToStream(mDoc, null, stream); GC.KeepAlive(this); }

		/// <summary>
		/// Get the PDF as raw data.
		/// </summary>
		/// <returns>A byte array containing a PDF file.</returns>
		[Description("Get the PDF as raw data.")]
		[Category("Operation")]
		public virtual byte[] GetData()
			{ byte[] r = XUtils.GetData(mDoc, null); GC.KeepAlive(this); return r; }

		/// <summary>
		/// Read an existing PDF from data.
		/// </summary>
		/// <param name="data">A byte array containing a PDF file.</param>
		[Category("Operation")]
		[Description("Read an existing PDF from data.")]
		public virtual void Read(byte[] data)
			{ Read(data, null); }
		/// <summary>
		/// Read an existing PDF from data.
		/// </summary>
		/// <param name="data">A byte array containing a PDF file.</param>
		/// <param name="password">The PDF document's password if required, null otherwise.</param>
		[Description("Read an existing PDF from data.")]
		[Category("Operation")]
		public virtual void Read(byte[] data, string password)
			{ string dummy; mDoc.ReadData(data, data.Length, password, 0, null, out dummy); GC.KeepAlive(this); if (dummy != null) throw PDFException.Create(dummy); }
		
		/// <summary>
		/// Read an existing PDF from file.
		/// </summary>
		/// <param name="path">The path of a PDF file.</param>
		[Category("Operation")]
		[Description("Read an existing PDF from file.")]
		public virtual void Read(string path)
			{ Read(path, null); }
		/// <summary>
		/// Read an existing PDF from file.
		/// </summary>
		/// <param name="path">The path of a PDF file.</param>
		/// <param name="password">The PDF document's password if required, null otherwise.</param>
		[Category("Operation")]
		[Description("Read an existing PDF from file.")]
		public virtual void Read(string path, string password)
			{ string dummy; mDoc.ReadPath(path, password, 0, null, out dummy); GC.KeepAlive(this); if (dummy != null) throw PDFException.Create(dummy); }

		/// <summary>
		/// Read an existing PDF from stream.
		/// </summary>
		/// <param name="stream">The stream from which to read.</param>
		[Category("Operation")]
		[Description("Read an existing PDF from stream.")]
		public virtual void Read(System.IO.Stream stream)
		{
			// The whole stream is buffered in memory, sized from stream.Length, so the stream must
			// support Length. A stream that does not support it throws, and that exception is
			// converted by Transcode.
			byte[] data = null;
			// Any exception from allocating the buffer or from reading is rethrown as a
			// PDFException, so callers see the same exception type as from the other Read
			// overloads. A zero-length stream gives an empty array.
			try
			{
				data = new byte[stream.Length - stream.Position];
				int n = stream.ReadAtLeast(data, data.Length, false);
				if (n < data.Length)
					Array.Resize(ref data, n);
			}
			catch (System.Exception exception) { throw PDFException.Transcode(exception); }
			// Parsing happens outside the try block, so errors raised by Read(byte[]) are not
			// passed through Transcode a second time.
			if (data != null)
				Read(data);
		}

		/// <summary>
		/// Embed a font resource - return the font ID.
		/// </summary>
		/// <param name="font">The path or name of a font to be embedded.</param>
		/// <returns>The ID of the embedded font.</returns>
		[Description("Embed a font resource - return the font ID.")]
		[Category("Operation")]
		public virtual int EmbedFont(string font)
			{ int r = mDoc.EmbedFont(font, "", false, false, false); GC.KeepAlive(this); return r; }
		/// <summary>
		/// Embed a font resource - return the font ID.
		/// </summary>
		/// <param name="font">The PostScript PDF font name, the URL or path of a TrueType font, or the name of a 'system' TrueType font.</param>
		/// <param name="language">The ISO 639 language code.</param>
		/// <returns>The ID of the embedded font.</returns>
		[Category("Operation")]
		[Description("Embed a font resource - return the font ID.")]
		public virtual int EmbedFont(string font, string language)
			{ int r = mDoc.EmbedFont(font, language, false, false, false); GC.KeepAlive(this); return r; }
		/// <summary>
		/// Embed a font resource - return the font ID.
		/// </summary>
		/// <param name="font">The PostScript PDF font name, the URL or path of a TrueType font, or the name of a 'system' TrueType font.</param>
		/// <param name="language">The ISO 639 language code.</param>
		/// <param name="vertical">Indicates a vertical (sideways) font.</param>
		/// <returns>The ID of the embedded font.</returns>
		[Category("Operation")]
		[Description("Embed a font resource - return the font ID.")]
		public virtual int EmbedFont(string font, string language, bool vertical)
			{ int r = mDoc.EmbedFont(font, language, vertical, false, false); GC.KeepAlive(this); return r; }
		/// <summary>
		/// Embed a font resource - return the font ID.
		/// </summary>
		/// <param name="font">The PostScript PDF font name, the URL or path of a TrueType font, or the name of a 'system' TrueType font.</param>
		/// <param name="language">The ISO 639 language code.</param>
		/// <param name="vertical">Indicates a vertical (sideways) font.</param>
		/// <param name="subset">Indicates that a subset of the font containing used glyphs only should be embedded.</param>
		/// <returns>The ID of the embedded font.</returns>
		[Category("Operation")]
		[Description("Embed a font resource - return the font ID.")]
		public virtual int EmbedFont(string font, string language, bool vertical, bool subset)
			{ int r = mDoc.EmbedFont(font, language, vertical, subset, false); GC.KeepAlive(this); return r; }

		/// <summary>
		/// Alters an aspect of an existing object.
		/// </summary>
		/// <param name="id">The ID of an existing object.</param>
		/// <param name="type">Property name.</param>
		/// <param name="info">Property value.</param>
		[Description("Alters an aspect of an existing object.")]
		[Category("Operation")]
		public virtual void SetInfo(int id, string type, string info)
			{ mDoc.SetInfo(id, type, info); GC.KeepAlive(this); }
		
		/// <summary>
		/// Adds a bookmark for the current page.
		/// </summary>
		/// <param name="path"> The path of the containing bookmark.</param>
		/// <param name="expanded">Indicates whether the bookmark is opened or closed.</param>
		/// <returns>The bookmark ID.</returns>
		[Description("Adds a bookmark for the current page.")]
		[Category("Operation")]
		public virtual int AddBookmark(string path, bool expanded)
			{ int r = mDoc.AddBookmark(path, expanded); GC.KeepAlive(this); return r; }
		
		/// <summary>
		/// Adds a native PDF object to the document.
		/// </summary>
		/// <remarks>
		/// This is helpful if you need to create a background image or text, manipulate
		/// annotations or bookmarks, perform other PDF-specific tasks.
		/// </remarks>
		/// <param name="obj">The PDF object as string, starting, for example, with "<<" and ending with ">>".</param>
		/// <returns>The object ID.</returns>
		[Description("Adds a native PDF object to the document.")]
		[Category("Operation")]
		public virtual int AddObject(string obj)
			{ int r = mDoc.AddObject(obj); GC.KeepAlive(this); return r; }
		
		/// <summary>
		/// Flattens and compresses the current page.
		/// </summary>
		/// <remarks>
		/// All annotations, form fields and objects in the drawing staging area are merged with the current page.
		/// </remarks>
		/// <returns>Zero if successful otherwise number of items that could not be flattened.</returns>
		[Category("Operation")]
		[Description("Flattens and compresses the current page.")]
		public virtual int Flatten()
			{ int r = mDoc.Flatten(); GC.KeepAlive(this); return r; }
		
		/// <summary>
		/// Clears the document freeing up resources.
		/// </summary>
		[Category("Operation")]
		[Description("Clears the document freeing up resources.")]
		public virtual void Clear()
			{ mDoc.Clear(); GC.KeepAlive(this); }
		
		/// <summary>
		/// Adds an alignment grid to help position objects.
		/// </summary>
		/// <returns>The ID of a free text object.</returns>
		[Description("Adds an alignment grid to help position objects.")]
		[Category("Operation")]
		public virtual int AddGrid()
			{ int r = mDoc.AddGrid(); GC.KeepAlive(this); return r; }
		
		/// <summary>
		/// The page number (one is the first page).
		/// </summary>
		[Description("TThe page number (one is the first page).")]
		[Category("Settings")]
		public virtual int PageNumber
		{
			// PageNumber is the one-based position of the current page, while Page is that page's
			// object ID.
			get { int r = mDoc.PageNumber; GC.KeepAlive(this); return r; }
			// The number is not range-checked here; an out-of-range value is left to the native
			// document.
			set { mDoc.PageNumber = value; GC.KeepAlive(this);}
		}
		
		/// <summary>
		/// The number of pages in the document.
		/// </summary>
		[Description("The number of pages in the document.")]
		[Category("Settings")]
		public virtual int PageCount
			{ get { int r = mDoc.PageCount; GC.KeepAlive(this); return r; } }

		/// <summary>
		/// Appends a PDF document to the end of the current document.
		/// </summary>
		/// <param name="doc">The document to be appended.</param>
		[Category("Operation")]
		[Description("Appends a PDF document to the end of the current document.")]
		public virtual void Append(Doc doc)
			{  mDoc.Append(doc.mDoc); GC.KeepAlive(this); GC.KeepAlive(doc); }

		/// <summary>
		/// Add an arc - return the line ID.
		/// </summary>
		/// <param name="angle1">Start angle of arc.</param>
		/// <param name="angle2">End angle of arc.</param>
		/// <param name="cx">x center of rotation.</param>
		/// <param name="cy">y center of rotation.</param>
		/// <param name="rx">Horizontal radial radius.</param>
		/// <param name="ry">Vertical radial radius.</param>
		/// <returns>The line ID.</returns>
		[Category("Operation")]
		[Description("Add an arc - return the line ID.")]
		public virtual int AddArc(double angle1, double angle2, double cx, double cy, double rx, double ry)
			{ int r = mDoc.AddArc(angle1, angle2, cx, cy, rx, ry, false); GC.KeepAlive(this); return r; }

		/// <summary>
		/// The current line options.
		/// </summary>
		[Description("The current line options.")]
		[Category("Settings")]
		public virtual string Options
		{
			// The options string is passed through unparsed; its format is defined by the native
			// document.
			get { string r = mDoc.Options; GC.KeepAlive(this); return r; }
			set { mDoc.Options = value; GC.KeepAlive(this); }
		}
	}
}

/*
 * Canvas keeps its content in one of two forms: a PdfDocument in mDoc, which receives shapes,
 * text, PostScript and images, or an XImage in mImg, which serves pixel operations such as Diff,
 * GetColor, Invert and SetChannel. Reading the internal Doc property turns a held image into a new
 * document by drawing the image into it. Reading the private XImage property renders the document
 * through ToImage and then disposes it, so callers switch the canvas between the two forms on
 * demand. The Width and Height setters fill newly exposed area with the background colour. Drawing
 * calls resolve their DrawOptions, delegate to ShapeDrawer, XText or XImage.Draw, log their timing
 * to the operation log, and rethrow failures through IGException.Transcode.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Diagnostics;
using System.Globalization;

using System.ComponentModel;

using System.Drawing;
using System.Drawing.Printing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;

using System.Security.Permissions;
using System.IO;

namespace WebAlvetor.ImageGlue7
{
	/// <summary>
	/// The finalizer path only keeps the object alive, so callers must call Dispose for the
	/// document and any owned image to be released and for the canvas log entry to be written.
	/// </summary>
	[CategoryAttribute("Component"), DescriptionAttribute("An object that provides a surface on which you can draw.")]
	public sealed class Canvas : IDisposable
	{
		#region Constants
		/// <summary>
		/// Fallback size used by GetSize() when the canvas has no size, and by the growth fill in
		/// SetWidth/SetHeight.
		/// </summary>
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		internal const double DEFAULT_HEIGHT = 256;
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		internal const double DEFAULT_WIDTH = 256;
		/// <summary>
		/// Copied into mBackgroundColor by Init, so every new canvas starts with this background
		/// unless a constructor sets Color.
		/// </summary>
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		internal static readonly System.Drawing.Color DEFAULT_BACKGROUNDCOLOR = System.Drawing.Color.White;
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		internal static readonly System.Drawing.Color DEFAULT_PAINTCOLOR = System.Drawing.Color.White;
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		internal static readonly System.Drawing.Color DEFAULT_PENCOLOR = System.Drawing.Color.Black;
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		internal static readonly System.Drawing.Color DEFAULT_TEXTCOLOR = System.Drawing.Color.Black;
		/// <summary>
		/// Language strings are parsed case-insensitively into LanguageType by AddFont, so they
		/// must match that enum's member names.
		/// </summary>
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		internal const string LATIN_LANG = "Latin";
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		internal const string UNICODE_LANG = "Unicode";
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		internal const string DEFAULT_LANG = "Latin";
		/// <summary>
		/// These two literals are the charsets that CharSetRequiresUnicode treats as not needing a
		/// Unicode font; any other charset name switches the language to Unicode.
		/// </summary>
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		internal const string DEFAULT_CHARSET = "Default";
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		internal const string ANSI_CHARSET = "Ansi";
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		internal const string DEFAULT_FONT = "Arial";
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		internal const double DEFAULT_HALIGN = 0;
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		internal const double DEFAULT_VALIGN = 0;
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		internal const int DEFAULT_TEXTSIZE = 10;
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		internal const int DEFAULT_PENSIZE = 1;
		#endregion

		#region Private
		/// <summary>
		/// Background colour used by Erase and by the fills that SetWidth/SetHeight make when the
		/// canvas grows; the Color property hands out this same instance.
		/// </summary>
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		private XColor mBackgroundColor = new XColor();
		/// <summary>
		/// Logical canvas size: Width reads nur() and SetWidth writes nus(); Height reads nut() and
		/// SetHeight writes nuu().
		/// </summary>
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		private DoublePoint mSize = new DoublePoint();
		/// <summary>
		/// Gate checked by SetWidth: the public Width setter opens it for its own call and closes
		/// it afterwards, so later internal SetWidth calls return false until ClearDoc reopens it.
		/// </summary>
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		private bool mOkToSetWidth = true;
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		private bool mOkToSetHeight = true;

		/// <summary>
		/// Default export settings for SaveAs/GetAs and the MediaBox source for ToImage; Clear
		/// replaces this with a new XExport.
		/// </summary>
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		private XExport mExport;// Canvas owns this

		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		private DrawOptions mDrawOptions;

		/// <summary>
		/// Document form of the canvas; it is set to null when the XImage property switches the
		/// canvas to image form.
		/// </summary>
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		private PdfDocument mDoc;
		/// <summary>
		/// Image form of the canvas; the Doc getter clears it after drawing it into a new document.
		/// </summary>
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		private XImage mImg;// mutually exclusive with mDoc, no mutex needed
		/// <summary>
		/// Passed to the DrawOptions constructor when the Doc getter draws the held image into a
		/// new document.
		/// </summary>
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		private bool mImgIsTransparent;
		/// <summary>
		/// True only when the canvas created the image itself (loaded from a path or produced by
		/// ToImage); images passed in by the caller are never disposed here.
		/// </summary>
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		private bool mImgIsDisposable;

		/// <summary>
		/// New Guid per Init; every operation log and canvas log entry is tagged with it.
		/// </summary>
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		private Guid mID;

		/// <summary>
		/// Set at construction; Log measures the canvas lifetime from here to decide whether to
		/// write an entry.
		/// </summary>
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		private DateTime mCreationTime = DateTime.Now;
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		private ActivityLog2 mCanvasLog;
		/// <summary>
		/// Starts at 1 and is post-incremented by each logged operation; SaveAs writes the same
		/// value to two logs and increments only once.
		/// </summary>
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		private int mOperationCounter = 1;
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		private ActivityLog2 mOperationLog;
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		private ActivityLog2 mSaveAsLog;
		#endregion

		#region Constructors
		[CategoryAttribute("Operation"), DescriptionAttribute("Canvas constructor.")]
		public Canvas()
		{
			// Init leaves a cleared document with zero width and height.
			Init();
		}
		[CategoryAttribute("Operation"), DescriptionAttribute("Canvas constructor.")]
		public Canvas(double inWidth, double inHeight)
		{
			Init();
			// Width is set before Height. Example Canvas(100, 50): SetWidth sees height 0 and does
			// no fill; SetHeight then sees width 100 > 0 and fills rect (0, 0, 100, 50), so the
			// whole canvas gets the background colour.
			Width = inWidth;
			Height = inHeight;
		}
		[CategoryAttribute("Operation"), DescriptionAttribute("Canvas constructor.")]
		public Canvas(double inWidth, double inHeight, XColor inColor)
		{
			Init();
			// Color is assigned before the size so the fill made by the Height setter already uses
			// inColor.
			Color = inColor;
			Width = inWidth;
			Height = inHeight;
		}
		[CategoryAttribute("Operation"), DescriptionAttribute("Canvas constructor.")]
		public Canvas(XColor inColor)
		{
			Init();
			Color = inColor;
		}

		[CategoryAttribute("Operation"), DescriptionAttribute("Canvas constructor.")]
		public Canvas(bool inTransparent)
		{
			Init();
			// Alpha is changed on the XColor instance that Init placed in mBackgroundColor, so
			// later fills and erases are transparent.
			if (inTransparent) Color.Alpha = 0;
		}

		[CategoryAttribute("Operation"), DescriptionAttribute("Canvas constructor.")]
		public Canvas(string inPath)
		{
			Init();
			// The XImage setter disposes the document Init created and puts the canvas in image
			// form.
			XImage = XImage.FromFile(inPath);
			// This must follow the assignment because the XImage setter resets mImgIsDisposable to
			// false.
			mImgIsDisposable = true;
		}
		[CategoryAttribute("Operation"), DescriptionAttribute("Canvas constructor.")]
		public Canvas(XImage inImage)
		{
			Init();
			// Ownership stays with the caller: the setter leaves mImgIsDisposable false, so
			// Dispose and ReleaseImage will not dispose inImage.
			XImage = inImage;
		}

		[CategoryAttribute("Operation"), DescriptionAttribute("Canvas constructor.")]
		public Canvas(string inPath, bool inTransparency)
		{
			Init();
			XImage = XImage.FromFile(inPath);
			// Set after the assignment because the XImage setter resets mImgIsTransparent to
			// false.
			mImgIsTransparent = inTransparency;
			mImgIsDisposable = true;
		}
		[CategoryAttribute("Operation"), DescriptionAttribute("Canvas constructor.")]
		public Canvas(XImage inImage, bool inTransparency)
		{
			Init();
			XImage = inImage;
			mImgIsTransparent = inTransparency;
		}

		#endregion

		#region Destructors
		[CategoryAttribute("Operation"), DescriptionAttribute("Canvas Destructor.")]
		~Canvas()
		{
			// With disposing false, Dispose(bool) touches no member, so neither the document nor
			// the image is released from the finalizer.
			Dispose(false);
		}
		[CategoryAttribute("Operation"), DescriptionAttribute("Recycles the Canvas.")]
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
		void Dispose(bool disposing)
		{
			if (disposing)
			{
				// The document is disposed and nulled so that a second Dispose call skips it.
				if (mDoc != null)
				{
					mDoc.Dispose();
					mDoc = null;
				}
				// ReleaseImage disposes the image only if the canvas owns it, and drops the
				// reference either way.
				ReleaseImage();
				// Log runs after release; it only reads the creation time, ID and mSize-based
				// Memory, which release does not change.
				Log();
			}
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Used by Dispose and Clear; the ownership flag decides whether the image is disposed or
		/// only forgotten.
		/// </summary>
		private void ReleaseImage()
		{
			if (mImg != null)
			{
				if (mImgIsDisposable) mImg.Dispose();
				mImg = null;
			}
		}
		#endregion

		#region Public
		[CategoryAttribute("Settings"), DescriptionAttribute("The width of the Canvas in pixels.")]
		public double Width
		{
			get { return mSize.nur(); }
			set
			{
				// The gate is opened just for this call, so an explicit assignment always reaches
				// SetWidth, and it is closed again afterwards.
				mOkToSetWidth = true;
				SetWidth(value, true);
				mOkToSetWidth = false;
			}
		}
		[CategoryAttribute("Settings"), DescriptionAttribute("The height of the Canvas in pixels.")]
		public double Height
		{
			get { return mSize.nut(); }
			set
			{
				// Same gating as Width; growing the height fills the new strip below the old area,
				// e.g. 50 to 80 at width 150 fills (0, 50, 150, 30).
				mOkToSetHeight = true;
				SetHeight(value, true);
				mOkToSetHeight = false;
			}
		}
		[CategoryAttribute("Settings"), DescriptionAttribute("The Canvas color.")]
		public XColor Color
		{
			// The live instance is returned, so changing it alters later erases and growth fills.
			get { return mBackgroundColor; }
			set { mBackgroundColor = value; }
		}
		[CategoryAttribute("Settings"), DescriptionAttribute("The color used for drawing lines and edges.")]
		public DrawOptions DrawOptions
		{
			// Canvas-wide defaults; CloneOrCreate clones these when a draw call passes null
			// options.
			get { return mDrawOptions; }
		}
		[CategoryAttribute("Settings"), DescriptionAttribute("The color used for drawing lines and edges.")]
		public XColor PenColor
		{
			get { return mDrawOptions.PenColor; }
			set { mDrawOptions.PenColor = value; }
		}
		[CategoryAttribute("Settings"), DescriptionAttribute("The color used for filling in shapes.")]
		public XColor PaintColor
		{
			get { return mDrawOptions.PaintColor; }
			set { mDrawOptions.PaintColor = value; }
		}
		[CategoryAttribute("Settings"), DescriptionAttribute("The color used for drawing text.")]
		public XColor TextColor
		{
			get { return mDrawOptions.TextColor; }
			set { mDrawOptions.TextColor = value; }
		}
		[CategoryAttribute("Settings"), DescriptionAttribute("The width of the pen in pixels.")]
		public int PenSize
		{
			get { return mDrawOptions.PenSize; }
			set { mDrawOptions.PenSize = value; }
		}
		[CategoryAttribute("Settings"), DescriptionAttribute("The font used for drawing text.")]
		public string TextFont
		{
			get { return mDrawOptions.TextFont; }
			set
			{
				// FindFontName tries each comma-separated name in turn; an empty result leaves the
				// current font unchanged instead of failing.
				string fontName = FindFontName(value);
				if (fontName.Length > 0) mDrawOptions.TextFont = fontName;
			}
		}
		[CategoryAttribute("Settings"), DescriptionAttribute("The point size of the font used for drawing text.")]
		public int TextSize
		{
			get { return mDrawOptions.TextSize; }
			set { mDrawOptions.TextSize = value; }
		}
		[CategoryAttribute("Settings"), DescriptionAttribute("The style of font used for drawing text.")]
		public string TextStyle
		{
			get
			{
				return mDrawOptions.TextStyle;
			}
			set
			{
				// The style is applied to the document before it is stored; reading Doc here can
				// convert an image-form canvas into document form.
				SetFontTextStyle(value);
				mDrawOptions.TextStyle = value;
			}
		}
		[CategoryAttribute("Settings"), DescriptionAttribute("The text font language.")]
		public string Language
		{
			get { return mDrawOptions.Language; }
			set
			{
				// The new language is stored before AddCurrentFont runs, so if the current font
				// cannot be added in it the exception leaves the new language in place.
				mDrawOptions.Language = value;
				AddCurrentFont();
			}
		}
		[CategoryAttribute("Settings"), DescriptionAttribute("The horizontal alignment for objects.")]
		public double HAlign
		{
			get { return mDrawOptions.HAlign; }
			set { mDrawOptions.HAlign = value; }
		}
		[CategoryAttribute("Settings"), DescriptionAttribute("The vertical alignment for objects.")]
		public double VAlign
		{
			get { return mDrawOptions.VAlign; }
			set { mDrawOptions.VAlign = value; }
		}
		[CategoryAttribute("Settings"), DescriptionAttribute("The fill pattern to be used when painting.")]
		public XImage Pattern
		{
			get { return mDrawOptions.Pattern; }
			set { mDrawOptions.Pattern = value; }
		}
		[CategoryAttribute("Settings"), DescriptionAttribute("The export settings.")]
		public XExport Export
		{
			get { return mExport; }
		}
		[CategoryAttribute("Settings"), DescriptionAttribute("The ID of this Canvas.")]
		public Guid ID
		{
			get { return mID; }
		}

		[CategoryAttribute("Settings"), DescriptionAttribute("The memory of the Canvas image in bytes.")]
		public int Memory
		{
			// Four bytes per pixel, e.g. a 256 x 256 canvas gives 256 * 256 * 4 = 262144 before
			// StringUtil.kct.
			get { return StringUtil.kct(Width * Height * 4); }
		}

		[CategoryAttribute("Operation"), DescriptionAttribute("Erase the Canvas using the background color.")]
		public void Erase()
		{
			// Every Doc access below converts an image-form canvas to document form first, so
			// erasing a loaded image replaces it with a document before painting.
			DateTime start = DateTime.Now;
			// draw the full canvas...
			Doc.artb.wxv(mBackgroundColor.mColor);// the fill color

			// now we add a rectangle with a fill and stroke...
			Doc.artd.asfg = PdfGeometry.kdl(new XRect(Width, Height).String).asfg;
			// draw the rectangle..
			Doc.tvh();
			// The counter is post-incremented, so each logged operation gets the next number.
			mOperationLog.anwx(ID, "Erase(0)", start, mOperationCounter++);
		}

		[CategoryAttribute("Operation"), DescriptionAttribute("Erase the Canvas using the background color.")]
		public void Erase(XColor inColor)
		{
			// The new colour stays as the background for later erases and growth fills.
			mBackgroundColor = new XColor(inColor);
			Erase();
		}

		[CategoryAttribute("Operation"), DescriptionAttribute("Releases all resources held by the canvas.")]
		public void Clear()
		{
			// Errors are transcoded, and the finally block forces a collection whether or not the
			// reset succeeded.
			try
			{
				DateTime start = DateTime.Now;
				mExport = new XExport();
				ReleaseImage();
				// An existing document is reused; a new one is made only when the canvas was in
				// image form or had been disposed.
				if (mDoc == null) mDoc = new PdfDocument();
				// ClearDoc zeroes the size and reopens both size gates, so a cleared canvas
				// behaves like a freshly constructed one.
				ClearDoc();

				mOperationLog.anwx(ID, "Clear(0)", start, mOperationCounter++);
			}
			catch (Exception caught)
			{
				throw WebAlvetor.ImageGlue.Internal.IGException.Transcode(caught, false);
			}
			finally
			{
				GC.Collect();
				GC.WaitForPendingFinalizers();
			}
		}
		[CategoryAttribute("Operation"), DescriptionAttribute("Releases all resources held by the canvas.")]
		public void Clear(double inWidth, double inHeight)
		{
			// Width then Height, so after the reset the full new area is filled with the
			// background as in the two-size constructor.
			Clear();
			Width = inWidth;
			Height = inHeight;
		}

		[CategoryAttribute("Operation"), DescriptionAttribute("Draws PostScript from a string spec onto a canvas.")]
		public Rectangle DrawPostscript(string inPS, DrawOptions inOptions)
		{
			try
			{
				DateTime start = DateTime.Now;
				// create an image from PS
				StringBuilder newsw = new StringBuilder("gsave\nnewpath\n");
				newsw.AppendLine();
				// Invariant formatting keeps decimal points as '.' regardless of locale, e.g.
				// Width 100.5 and Height 40 give "0 0 moveto 0 40 lineto 100.5 40 lineto 100.5 0
				// lineto closepath clip".
				newsw.AppendFormat(NumberFormatInfo.InvariantInfo, "0 0 moveto 0 {1} lineto {0} {1} lineto {0} 0 lineto closepath clip\n", Width, Height);// clip to our size because ghostscript must stay in bounds
				newsw.Append(inPS);
				// ASCII encoding replaces any non-ASCII character in inPS with '?'; the temporary
				// image is disposed when the using block ends, including on error.
				using (XImage img = XImage.FromData(".ps", System.Text.Encoding.ASCII.GetBytes(newsw.ToString())))
				{
					// inOptions is passed through without CloneOrCreate, so a null value reaches
					// Draw as null.
					DoubleRect dstRect = img.Draw(this, inOptions);
					mOperationLog.anwx(ID, "DrawPostscript(string, DrawOptions)", start, mOperationCounter++);
					return dstRect.adlh();
				}
			}
			catch (Exception caught)
			{
				throw WebAlvetor.ImageGlue.Internal.IGException.Transcode(caught, false);
			}
		}

		[CategoryAttribute("Operation"), DescriptionAttribute("Draw a rectangle on the Canvas.")]
		public XRect DrawRect(XRect inRect, DrawOptions inOptions)
		{
			// Every shape overload builds a ShapeDrawer with options from CloneOrCreate (canvas
			// defaults when inOptions is null) and sends it to DrawTheShape.
			ShapeDrawer aShape = new ShapeDrawer(ShapeDrawer.ShapeType.Rectangle, this, CloneOrCreate(inOptions));
			aShape.ouo().Rect = inRect.Convert();
			return DrawTheShape(aShape);
		}

		[CategoryAttribute("Operation"), DescriptionAttribute("Draw a rectangle on the Canvas.")]
		public XRect DrawRect(double inWidth, double inHeight, DrawOptions inOptions)
		{
			ShapeDrawer aShape = new ShapeDrawer(ShapeDrawer.ShapeType.Rectangle, this, CloneOrCreate(inOptions));
			// Only a size is given here; placement comes from the options.
			aShape.ouo().Size = new DoublePoint(inWidth, inHeight);
			return DrawTheShape(aShape);
		}
		[CategoryAttribute("Operation"), DescriptionAttribute("Draw an oval on the Canvas.")]
		public XRect DrawOval(XRect inRect, DrawOptions inOptions)
		{
			ShapeDrawer aShape = new ShapeDrawer(ShapeDrawer.ShapeType.Oval, this, CloneOrCreate(inOptions));
			aShape.ouo().Rect = inRect.Convert();
			return DrawTheShape(aShape);
		}
		[CategoryAttribute("Operation"), DescriptionAttribute("Draw an oval on the Canvas.")]
		public XRect DrawOval(double inWidth, double inHeight, DrawOptions inOptions)
		{
			ShapeDrawer aShape = new ShapeDrawer(ShapeDrawer.ShapeType.Oval, this, CloneOrCreate(inOptions));
			aShape.ouo().Size = new DoublePoint(inWidth, inHeight);
			return DrawTheShape(aShape);
		}

		[CategoryAttribute("Operation"), DescriptionAttribute("Draw a rounded rectangle on the Canvas.")]
		public XRect DrawRoundRect(XRect inRect, DrawOptions inOptions)
		{
			ShapeDrawer aShape = new ShapeDrawer(ShapeDrawer.ShapeType.RoundRectangle, this, CloneOrCreate(inOptions));
			aShape.ouo().Rect = inRect.Convert();
			return DrawTheShape(aShape);
		}

		[CategoryAttribute("Operation"), DescriptionAttribute("Draw a rounded rectangle on the Canvas.")]
		public XRect DrawRoundRect(double inWidth, double inHeight, DrawOptions inOptions)
		{
			ShapeDrawer aShape = new ShapeDrawer(ShapeDrawer.ShapeType.RoundRectangle, this, CloneOrCreate(inOptions));
			aShape.ouo().Size = new DoublePoint(inWidth, inHeight);
			return DrawTheShape(aShape);
		}

		[CategoryAttribute("Operation"), DescriptionAttribute("Draw a rounded rectangle on the Canvas.")]
		public XRect DrawRoundRect(XRect inRect, DrawOptions inOptions, int inCornerWidth, int inCornerHeight)
		{
			ShapeDrawer aShape = new ShapeDrawer(ShapeDrawer.ShapeType.RoundRectangle, this, CloneOrCreate(inOptions));
			aShape.ouo().Rect = inRect.Convert();
			// Corner dimensions are whole pixels because they go into a System.Drawing.Size.
			aShape.ouo().CornerSize = new System.Drawing.Size(inCornerWidth, inCornerHeight);
			return DrawTheShape(aShape);
		}

		[CategoryAttribute("Operation"), DescriptionAttribute("Draw a rounded rectangle on the Canvas.")]
		public XRect DrawRoundRect(double inWidth, double inHeight, DrawOptions inOptions, int inCornerWidth, int inCornerHeight)
		{
			ShapeDrawer aShape = new ShapeDrawer(ShapeDrawer.ShapeType.RoundRectangle, this, CloneOrCreate(inOptions));
			aShape.ouo().Size = new DoublePoint(inWidth, inHeight);
			aShape.ouo().CornerSize = new System.Drawing.Size(inCornerWidth, inCornerHeight);
			return DrawTheShape(aShape);
		}

		[CategoryAttribute("Operation"), DescriptionAttribute("Draw a line on the Canvas.")]
		public XRect DrawLine(IEnumerable<XPoint> inPoints, DrawOptions inOptions)
		{
			ShapeDrawer aShape = new ShapeDrawer(ShapeDrawer.ShapeType.Line, this, CloneOrCreate(inOptions));
			// The XPoint overload and the coordinate overload below differ only in which AddPoints
			// is called.
			aShape.ouo().AddPoints(inPoints);
			return DrawTheShape(aShape);
		}
		[CategoryAttribute("Operation"), DescriptionAttribute("Draw a line on the Canvas.")]
		public XRect DrawLine(IEnumerable<double> inPointCoords, DrawOptions inOptions)
		{
			ShapeDrawer aShape = new ShapeDrawer(ShapeDrawer.ShapeType.Line, this, CloneOrCreate(inOptions));
			aShape.ouo().AddPoints(inPointCoords);
			return DrawTheShape(aShape);
		}

		[CategoryAttribute("Operation"), DescriptionAttribute("Draw a polygon on the Canvas.")]
		public XRect DrawPoly(IEnumerable<XPoint> inPoints, DrawOptions inOptions)
		{
			ShapeDrawer aShape = new ShapeDrawer(ShapeDrawer.ShapeType.Polygon, this, CloneOrCreate(inOptions));
			aShape.ouo().AddPoints(inPoints);
			return DrawTheShape(aShape);
		}
		[CategoryAttribute("Operation"), DescriptionAttribute("Draw a polygon on the Canvas.")]
		public XRect DrawPoly(IEnumerable<double> inPointCoords, DrawOptions inOptions)
		{
			ShapeDrawer aShape = new ShapeDrawer(ShapeDrawer.ShapeType.Polygon, this, CloneOrCreate(inOptions));
			aShape.ouo().AddPoints(inPointCoords);
			return DrawTheShape(aShape);
		}
		/// <summary>
		/// Shared tail of all shape overloads: oud() performs the drawing, and the returned
		/// DoubleRect is wrapped as an XRect for the caller.
		/// </summary>
		XRect DrawTheShape(ShapeDrawer inShape)
		{
			try
			{
				DateTime start = DateTime.Now;
				DoubleRect dst = inShape.oud();
				// The log label includes the shape kind from oum(), so entries from different
				// shape types can be told apart.
				mOperationLog.anwx(ID, "DrawShape(" + inShape.oum().ToString(), start, mOperationCounter++);
				return new XRect(dst); // rectangle we were drawn in
			}
			catch (Exception caught)
			{
				throw WebAlvetor.ImageGlue.Internal.IGException.Transcode(caught, false);
			}
		}

		[CategoryAttribute("Operation"), DescriptionAttribute("Draw an image on the Canvas.")]
		public XRect DrawImage(XImage inImage, DrawOptions inOptions)
		{
			try
			{
				DateTime start = DateTime.Now;
				// Unlike the shape methods, inOptions is used as given; the positioned overloads
				// below clone first and set one of Rect, Pos or Size.
				DoubleRect dst = inImage.Draw(this, inOptions);
				mOperationLog.anwx(ID, "DrawImage(XImage, DrawOptions)", start, mOperationCounter++);
				return new XRect(dst);
			}
			catch (Exception caught)
			{
				throw WebAlvetor.ImageGlue.Internal.IGException.Transcode(caught, false);
			}
		}
		[CategoryAttribute("Operation"), DescriptionAttribute("Draw an image on the Canvas.")]
		public XRect DrawImage(XImage inImage, XRect inRect, DrawOptions inOptions)
		{
			// Each overload clones the options, so the rectangle set here never reaches the
			// caller's object or the canvas defaults.
			DrawOptions options = CloneOrCreate(inOptions);
			options.Rect = inRect.Convert();
			return DrawImage(inImage, options);
		}
		[CategoryAttribute("Operation"), DescriptionAttribute("Draw an image on the Canvas.")]
		public XRect DrawImage(XImage inImage, XPoint inPos, DrawOptions inOptions)
		{
			DrawOptions options = CloneOrCreate(inOptions);
			options.Pos = inPos.Convert();
			return DrawImage(inImage, options);
		}
		[CategoryAttribute("Operation"), DescriptionAttribute("Draw an image on the Canvas.")]
		public XRect DrawImage(XImage inImage, double inWidth, double inHeight, DrawOptions inOptions)
		{
			DrawOptions options = CloneOrCreate(inOptions);
			options.Size = new DoublePoint(inWidth, inHeight);
			return DrawImage(inImage, options);
		}

		[CategoryAttribute("Operation"), DescriptionAttribute("Create information for drawing text on a Canvas.")]
		public XText GetTextMetrics(string inText, DrawOptions inOptions)
		{
			try
			{
				// The current font is registered and the canvas TextSize applied to the document
				// before measuring; this uses mDrawOptions, not inOptions, and throws if the font
				// is not installed.
				AddCurrentFont();
				SetTextSize(mDrawOptions.TextSize);
				// With null options a new DrawOptions built from this canvas is used rather than a
				// clone of the defaults.
				XText dst = new XText(inText, this, inOptions == null ? new DrawOptions(this) : inOptions);
				// The text goes through the same Draw path as DrawText and then Delete is called
				// on it, so the returned XText carries the layout results.
				dst.Draw();
				dst.Delete();
				return dst;
			}
			catch (Exception caught)
			{
				throw WebAlvetor.ImageGlue.Internal.IGException.Transcode(caught, false);
			}
		}
		[CategoryAttribute("Operation"), DescriptionAttribute("Create information for drawing text on a Canvas.")]
		public XText GetTextMetrics(string inText, XRect inRect, DrawOptions inOptions)
		{
			DrawOptions options = CloneOrCreate(inOptions);
			options.Rect = inRect.Convert();
			return GetTextMetrics(inText, options);
		}
		[CategoryAttribute("Operation"), DescriptionAttribute("Create information for drawing text on a Canvas.")]
		public XText GetTextMetrics(string inText, XPoint inPos, DrawOptions inOptions)
		{
			DrawOptions options = CloneOrCreate(inOptions);
			options.Pos = inPos.Convert();
			return GetTextMetrics(inText, options);
		}
		[CategoryAttribute("Operation"), DescriptionAttribute("Create information for drawing text on a Canvas.")]
		public XText GetTextMetrics(string inText, double inWidth, double inHeight, DrawOptions inOptions)
		{
			DrawOptions options = CloneOrCreate(inOptions);
			options.Size = new DoublePoint(inWidth, inHeight);
			return GetTextMetrics(inText, options);
		}

		[CategoryAttribute("Operation"), DescriptionAttribute("Draw text on the canvas.")]
		public XRect DrawText(string inText, DrawOptions inOptions)
		{
			try
			{
				DateTime start = DateTime.Now;

				// The font and text size come from the canvas defaults, as in GetTextMetrics; any
				// Doc access here first converts an image-form canvas to a document.
				AddCurrentFont();
				SetTextSize(mDrawOptions.TextSize);
				XText txt = new XText(inText, this, inOptions == null ? new DrawOptions(this) : inOptions);
				DoubleRect dst = txt.Draw();
				mOperationLog.anwx(ID, "DrawText(string, DrawOptions)", start, mOperationCounter++);
				return new XRect(dst);
			}
			catch (Exception caught)
			{
				throw WebAlvetor.ImageGlue.Internal.IGException.Transcode(caught, false);
			}
		}
		[CategoryAttribute("Operation"), DescriptionAttribute("Draw text on the canvas.")]
		public XRect DrawText(string inText, XRect inRect, DrawOptions inOptions)
		{
			DrawOptions options = CloneOrCreate(inOptions);
			options.Rect = inRect.Convert();
			return DrawText(inText, options);
		}
		[CategoryAttribute("Operation"), DescriptionAttribute("Draw text on the canvas.")]
		public XRect DrawText(string inText, XPoint inPos, DrawOptions inOptions)
		{
			DrawOptions options = CloneOrCreate(inOptions);
			options.Pos = inPos.Convert();
			return DrawText(inText, options);
		}
		[CategoryAttribute("Operation"), DescriptionAttribute("Draw text on the canvas.")]
		public XRect DrawText(string inText, double inWidth, double inHeight, DrawOptions inOptions)
		{
			DrawOptions options = CloneOrCreate(inOptions);
			options.Size = new DoublePoint(inWidth, inHeight);
			return DrawText(inText, options);
		}

		[CategoryAttribute("Operation"), DescriptionAttribute("Draw shaped text on the canvas.")]
		public XRect DrawShapedText(string inText, IEnumerable<XPoint> inPoints, DrawOptions inOptions)
		{
			DrawOptions options = CloneOrCreate(inOptions);
			// Shaped text is ordinary DrawText with a point list added to the cloned options.
			options.AddPoints(inPoints);
			return DrawText(inText, options);
		}
		[CategoryAttribute("Operation"), DescriptionAttribute("Draw shaped text on the canvas.")]
		public XRect DrawShapedText(string inText, IEnumerable<double> inPointCoords, DrawOptions inOptions)
		{
			DrawOptions options = CloneOrCreate(inOptions);
			options.AddPoints(inPointCoords);
			return DrawText(inText, options);
		}

		[CategoryAttribute("Operation"), DescriptionAttribute("Draw a Canvas on this Canvas.")]
		public XRect DrawCanvas(Canvas inCanvas, DrawOptions inOptions)
		{
			// If the source is in image form, it is drawn directly as an image and no document is
			// rendered.
			if (inCanvas.mImg != null) return DrawImage(inCanvas.mImg, inOptions);// cheaper!
			try
			{
				DateTime start = DateTime.Now;
				// Past the early return the source has no image, so this read gives its existing
				// document without conversion.
				PdfDocument doc = inCanvas.Doc;// note, this might have image... handle it here

				XImage img = null;
				ResolutionMath lio = null;
				try
				{
					// The reader is set to the Pdf module and the source document's media box is
					// set to the source canvas size before an image is built from that document.
					lio = new ResolutionMath();
					lio.asbu = ReaderModule.Pdf;
					SetDocSize(doc, new DoublePoint(inCanvas.Width, inCanvas.Height));
					img = new XImage(lio.abeb(doc));
					// The image's own read options are disposed and replaced by lio through
					// SetPostImageLoadProperties; lio is nulled first so the finally block does
					// not dispose what the image now holds.
					ResolutionMath rio = img.ReadOptions;
					ResolutionMath sio = lio;
					lio = null;
					img.SetPostImageLoadProperties(sio);
					rio.Dispose();
					img.OriginalPdfSize = new XPoint(612, 792); // restore to expected pdf size
					DoubleRect dst = img.Draw(this, inOptions);
					mOperationLog.anwx(ID, "DrawCanvas(Canvas, DrawOptions)", start, mOperationCounter++);
					return new XRect(dst);
				}
				finally
				{
					// The source document stays owned by inCanvas, so the image's link to it is
					// cleared before the temporary image is disposed.
					if (img != null)
					{
						// take the doc back out
						img.RealImage.ahcd = null;
						img.Dispose();
					}
					// Runs even when drawing fails, so the source document's media box always ends
					// at 612 x 792.
					SetDocSize(doc, new DoublePoint(612, 792)); // set back again
					// lio is still non-null only if a failure happened before it was handed to the
					// image.
					if (lio != null) lio.Dispose();
				}
			}
			catch (Exception caught)
			{
				throw WebAlvetor.ImageGlue.Internal.IGException.Transcode(caught, false);
			}
		}
		void SetDocSize(PdfDocument inDoc, DoublePoint inSize)
		{
			// Zero or negative sizes are ignored. Example 300 x 200 writes "mediabox[0 0 300 200]"
			// into the page and the cropbox entries.
			if (inSize.nur() > 0 && inSize.nut() > 0)
			{
				inDoc.arte.asfg = string.Format(NumberFormatInfo.InvariantInfo, "mediabox[0 0 {0} {1}]", inSize.nur(), inSize.nut());
				inDoc.ocq(inDoc.arsv, "page_0", inDoc.arte.asfg);
				inDoc.ocq(inDoc.arsv, "page_cropbox", inDoc.arte.asfg);
			}
		}
		[CategoryAttribute("Operation"), DescriptionAttribute("Draw a Canvas on this Canvas.")]
		public XRect DrawCanvas(Canvas inCanvas, XRect inRect, DrawOptions inOptions)
		{
			DrawOptions options = CloneOrCreate(inOptions);
			options.Rect = inRect.Convert();
			return DrawCanvas(inCanvas, options);
		}
		[CategoryAttribute("Operation"), DescriptionAttribute("Draw a Canvas on this Canvas.")]
		public XRect DrawCanvas(Canvas inCanvas, XPoint inPos, DrawOptions inOptions)
		{
			DrawOptions options = CloneOrCreate(inOptions);
			options.Pos = inPos.Convert();
			return DrawCanvas(inCanvas, options);
		}
		[CategoryAttribute("Operation"), DescriptionAttribute("Draw a Canvas on this Canvas.")]
		public XRect DrawCanvas(Canvas inCanvas, double inWidth, double inHeight, DrawOptions inOptions)
		{
			DrawOptions options = CloneOrCreate(inOptions);
			options.Size = new DoublePoint(inWidth, inHeight);
			return DrawCanvas(inCanvas, options);
		}

		[CategoryAttribute("Operation"), DescriptionAttribute("Saves the Canvas to a file.")]
		public void SaveAs(string inFile, XExport inExport)
		{
			DateTime start = DateTime.Now;
			// The export object does the encoding and writing; only the logging happens here.
			inExport.SaveAs(this, inFile);
			// Both logs get the same counter value, and only the second call increments it.
			mOperationLog.anwx(ID, "SaveAs(string, XExport)", start, mOperationCounter, inFile);
			mSaveAsLog.anwx(ID, "SaveAs(string, XExport)", start, mOperationCounter++, inFile);
		}
		public void SaveAs(string inFile)
		{
			SaveAs(inFile, Export);
		}
		[CategoryAttribute("Operation"), DescriptionAttribute("Saves the Canvas to an array of data.")]
		public byte[] GetAs(string inType, XExport inExport)
		{
			DateTime start = DateTime.Now;
			// The data comes from the given export, not from this canvas's Export property, unless
			// the one-argument overload passed it.
			byte[] data = inExport.GetAs(this, inType);
			mOperationLog.anwx(ID, "GetAs(string, XExport)", start, mOperationCounter++);
			return data;
		}

		[CategoryAttribute("Operation"), DescriptionAttribute("Saves the canvas image as raw data.")]
		public byte[] GetAs(string inType)
		{
			return GetAs(inType, Export);
		}

		[CategoryAttribute("Operation"), DescriptionAttribute("Convert the Canvas to an image.")]
		public XImage ToImage()
		{
			// A zero dimension is raised to 1 through the public setters, which can fill the new
			// strip with the background when the other dimension is non-zero.
			if (Width == 0) Width = 1;
			if (Height == 0) Height = 1;
			try
			{
				// The Export MediaBox and Doc.artw.arxm are saved, replaced for the render, and
				// put back after the PDF bytes have been read as an image.
				XRect oldRect = Export.Pdf.MediaBox;
				bool old = Doc.artw.arxm;
				Export.Pdf.MediaBox = new XRect(Width, Height);
				Doc.artw.arxm = false;// because we just corrected it
				XImageLoadOptions opts = new XImageLoadOptions(XImageLoadOptions.ModuleType.Pdf);
				// The canvas is written as PDF through GetAs and read back with the Pdf load
				// module.
				XImage dst = XImage.FromData(".pdf", GetAs(".pdf"), opts);
				Export.Pdf.MediaBox = oldRect;
				Doc.artw.arxm = old;
				return dst;
			}
			catch (Exception caught)
			{
				throw WebAlvetor.ImageGlue.Internal.IGException.Transcode(caught, false);
			}
		}
		[CategoryAttribute("Operation"), DescriptionAttribute("Export the Canvas to a System.Drawing Bitmap.")]
		public System.Drawing.Bitmap ToBitmap(string inType)
		{
			// A zero dimension is rejected before any encoding takes place.
			if (Width == 0 || Height == 0)
			{
				throw WebAlvetor.ImageGlue.Internal.IGException.Create("Unable to create bitmap from canvas with zero width or zero height.");
			}
			// The canvas is encoded in inType and decoded with System.Drawing, so the bitmap
			// reflects that format's colour depth and alpha support.
			return (Bitmap)Image.FromStream(new MemoryStream(GetAs(inType)));
		}
		[CategoryAttribute("Operation"), DescriptionAttribute("Export the Canvas to a System.Drawing Bitmap.")]
		public System.Drawing.Bitmap ToBitmap()
		{
			if (Width == 0 || Height == 0)
			{
				throw WebAlvetor.ImageGlue.Internal.IGException.Create("Unable to create bitmap from canvas with zero width or zero height.");
			}
			try
			{
				// A separate export is used so only alpha and the horizontal resolution are taken
				// from this canvas; all other settings stay at XExport defaults.
				XExport export = new XExport()
				{
					UseAlpha = true,
					HRes = this.Export.HRes
				};
				return export.GetBitmap(this);
			}
			catch (Exception caught)
			{
				throw WebAlvetor.ImageGlue.Internal.IGException.Transcode(caught, false);
			}
		}

		[CategoryAttribute("Operation"), DescriptionAttribute("Compares one image with another on a pixel by pixel basis.")]
		public bool Diff(Canvas inCanvas)
		{
			// Both canvases are switched to image form, which disposes their documents; later
			// drawing on either rebuilds a document from the image.
			return XImage.Diff(inCanvas.XImage);
		}
		[CategoryAttribute("Operation"), DescriptionAttribute("Compares one image with another on a pixel by pixel basis.")]
		public bool Diff(XImage inImage)
		{
			return XImage.Diff(inImage);
		}
		[CategoryAttribute("Operation"), DescriptionAttribute("Returns the color at a particular point on the canvas.")]
		public XColor GetColor(XPoint inPoint)
		{
			// Reading a pixel puts the canvas into image form first.
			return XImage.GetColor(inPoint);
		}
		[CategoryAttribute("Operation"), DescriptionAttribute("Returns the color at a particular point on the canvas.")]
		public XColor GetColor(int inX, int inY)
		{
			return XImage.GetColor(inX, inY);
		}

		[CategoryAttribute("Operation"), DescriptionAttribute("Inverts the colors on the canvas.")]
		public void Invert()
		{
			// The inversion acts on the image form; the next drawing call turns the result back
			// into a document through Doc.
			XImage.Invert();
		}
		[CategoryAttribute("Operation"), DescriptionAttribute("Reduces the number of colors in an image.")]
		public void ReduceColors(XPalette inPalette, int inColors, bool inDither)
		{
			XImage.ReduceColors(inPalette, inColors, inDither);
		}
		[CategoryAttribute("Operation"), DescriptionAttribute("Create an alpha channel from the image.")]
		public void Select(SelectOptions inSelectOptions)
		{
			XImage.Select(inSelectOptions);
		}

		[CategoryAttribute("Settings"), DescriptionAttribute("Get the rectangle that delimits the visible area of an image.")]
		public XRect GetVisibleRect()
		{
			return XImage.VisibleRect;
		}
		[CategoryAttribute("Operation"), DescriptionAttribute("Sets the color channel using another canvas as an intensity map.")]
		public void SetChannel(string inChannel, Canvas inCanvas)
		{
			// A source in image form is used directly; otherwise a temporary image is rendered and
			// disposed, and the source stays in document form.
			if (inCanvas == null) throw WebAlvetor.ImageGlue.Internal.IGException.Create("Source canvas can't be null.");
			if (inCanvas.mImg != null) XImage.SetChannel(inChannel, inCanvas.mImg);// cheaper!
			else using (XImage img = inCanvas.ToImage()) XImage.SetChannel(inChannel, img);
		}
		[CategoryAttribute("Operation"), DescriptionAttribute("Sets the color channel using another canvas as an intensity map.")]
		public void SetChannel(string inChannel, XImage inImage)
		{
			XImage.SetChannel(inChannel, inImage);
		}
		[CategoryAttribute("Operation"), DescriptionAttribute("Applies a color transformation matrix to the RGBA color channels of each pixel.")]
		public void TransformColors(XColorMatrix inMatrix)
		{
			XImage.TransformColors(inMatrix);
		}
		#endregion

		#region Private
		void Init()
		{
			try
			{
				// The logs are created before anything can log, and ClearDoc runs last because it
				// needs mDoc and sets Width and Height through the setters.
				mID = Guid.NewGuid();
				mCanvasLog = new ActivityLog2(ActivityLog2.ActivityCategory.CanvasLog);
				mOperationLog = new ActivityLog2(ActivityLog2.ActivityCategory.OperationLog);
				mSaveAsLog = new ActivityLog2(ActivityLog2.ActivityCategory.SaveAsLog);

				mDrawOptions = new DrawOptions();
				mBackgroundColor.Color = DEFAULT_BACKGROUNDCOLOR;
				mExport = new XExport();
				mDoc = new PdfDocument();
				ClearDoc();
			}
			catch (Exception caught)
			{
				throw WebAlvetor.ImageGlue.Internal.IGException.Transcode(caught, false);
			}
		}
		void ClearDoc()
		{
			// The artg string is kept across the reset done by oyw() and written back into
			// artg.ashn afterwards.
			string CurVersion = mDoc.artg.ToString();
			mDoc.oyw();
			mDoc.arsv = mDoc.tue();
			mDoc.artg.ashn = CurVersion;
			// Setting 0 is never larger than the current size, so these calls do no background
			// fill.
			Width = 0;
			Height = 0;
			// Both gates are reopened because the setters above closed them.
			mOkToSetWidth = true;
			mOkToSetHeight = true;
		}
		internal void Log()
		{
			// An entry is written only when the lifetime reaches the configured minimum, e.g. 250
			// ms with MinTime 100 is logged and 50 ms is not.
			TimeSpan ts = DateTime.Now.Subtract(CreationTime);
			if ((long)ts.TotalMilliseconds >= XSettings.Config.OperationLog.MinTime)
			{
				mCanvasLog.anwx(string.Format(NumberFormatInfo.InvariantInfo, "{0} {1} {2} {3} {4}",
					XSettings.Version,
					ID,
					CreationTime,
					(long)ts.TotalMilliseconds,
					Memory));
			}
		}
		internal bool SetWidth(double value, bool colorBackground)
		{
			// With the gate closed the width is left unchanged and false tells the caller so.
			if (mOkToSetWidth == false) return false;
			try
			{
				// Fill happens only when the width grows and a height already exists. Example:
				// width 100 to 150 at height 50 fills rect (100, 0, 50, 50).
				if (colorBackground && value > mSize.nur() && mSize.nut() > 0)
				{
					double height = mSize.nut() > 0 ? mSize.nut() : DEFAULT_HEIGHT;
					ColorBackground(new DoubleRect(mSize.nur(), 0,
						value - mSize.nur(), height));
				}
				mSize.nus(value);
				return true;
			}
			catch (Exception caught)
			{
				throw WebAlvetor.ImageGlue.Internal.IGException.Transcode(caught, false);
			}
		}
		internal bool SetHeight(double value, bool colorBackground)
		{
			// Same gate rule as SetWidth, using mOkToSetHeight.
			if (mOkToSetHeight == false) return false;
			try
			{
				if (colorBackground && value > mSize.nut() && mSize.nur() > 0)
				{
					double width = mSize.nur() > 0 ? mSize.nur() : DEFAULT_WIDTH;
					ColorBackground(new DoubleRect(0, mSize.nut(),
						width, value - mSize.nut()));
				}

				mSize.nuu(value);
				return true;
			}
			catch (Exception caught)
			{
				throw WebAlvetor.ImageGlue.Internal.IGException.Transcode(caught, false);
			}
		}
		internal void SetTextSize(double size)
		{
			// Applied to the document's artg; reading Doc can convert an image-form canvas first.
			DrawOptions.SetTextSize(Doc.artg, size);
		}
		internal void SetFontTextStyle(string fontTextStyle)
		{
			DrawOptions.SetFontTextStyle(Doc.artg, fontTextStyle);
		}
		internal DoublePoint GetSize()
		{
			return GetSize(DEFAULT_WIDTH, DEFAULT_HEIGHT);
		}
		internal DoublePoint GetSize(double inWidth, double inHeight)
		{
			// Missing dimensions are derived from the requested aspect ratio. Examples: size 0 x
			// 100 with 400 x 200 requested gives w = 100 * 400 / 200 = 200, h = 100; size 300 x 0
			// gives h = 300 * 200 / 400 = 150; size 0 x 0 returns the requested pair.
			double w, h;
			if (Width <= 0 && Height <= 0)
			{
				w = inWidth;
				h = inHeight;
			}
			else if (Width <= 0)
			{
				w = h = Height;
				// With inHeight 0 there is no ratio, so the width falls back to the height, giving
				// a square.
				if (inHeight != 0) w = (Height * inWidth) / inHeight;
			}
			else if (Height <= 0)
			{
				w = h = Width;
				if (inWidth != 0) h = (Width * inHeight) / inWidth;
			}
			else
			{
				w = Width;
				h = Height;
			}
			return new DoublePoint(w, h);
		}
		void ColorBackground(DoubleRect inRect)
		{
			// The previous asmm value is saved and put back after the fill so later drawing uses
			// the earlier setting.
			string oldCM = Doc.arth.asmm;
			Doc.arth.asmm = "all";// force both drawings on media and preview
			// The geometry is the rectangle to paint, e.g. the strip exposed by growing the
			// canvas.
			Doc.artd.asfg = PdfGeometry.kdl(inRect).adli();
			if (Doc.txf() != 0) Doc.txg(0);
			// The fill uses mBackgroundColor as it is at this moment, so a Color change affects
			// only later fills.
			Doc.artb.wxv(mBackgroundColor.mColor);
			Doc.tvh();
			Doc.arth.asmm = oldCM;
		}
		internal void SetFontAsUnicode()
		{
			Language = UNICODE_LANG;
			AddCurrentFont();
		}
		internal void SetFontAsLatin()
		{
			Language = LATIN_LANG;
			AddCurrentFont();
		}

		internal void SetTextCharSet(string textCharSet)
		{
			if (CharSetRequiresUnicode(textCharSet)) SetFontAsUnicode();
			else SetFontAsLatin();
		}
		internal static bool CharSetRequiresUnicode(string textCharSet)
		{
			// Any charset other than Default and Ansi counts as Unicode, e.g. "Ansi" gives false
			// and "Greek" gives true.
			return !StringUtil.kcs(textCharSet, "Default") && !StringUtil.kcs(textCharSet, "Ansi");
		}
		internal void AddCurrentFont()
		{
			// On success the font ID becomes the document's current font and TextFont is replaced
			// by the family name the document reports; an ID of 0 or less throws.
			int fontID = AddFont(mDrawOptions.TextFont, Language);
			if (fontID > 0)
			{
				Doc.arsw = fontID;
				mDrawOptions.TextFont = Doc.ocn(Doc.arsw, "FamilyName");
			}
			else
			{
				throw WebAlvetor.ImageGlue.Internal.IGException.Create(string.Format("Font '{0}' not installed.", mDrawOptions.TextFont));
			}
		}
		internal string FindFontName(string inFonts)
		{
			int fontID = 0;
			string fontName = string.Empty;
			// Names are tried left to right and errors for each name are swallowed. Example "Foo,
			// Arial": Foo fails, Arial gets an ID, and Arial's family name is returned; if none
			// works an empty string is returned.
			string[] fonts = inFonts.Split(',');
			foreach (string s in fonts)
			{
				try
				{
					fontID = AddFont(s.Trim(), Language);
					if (fontID > 0)
					{
						fontName = Doc.ocn(fontID, "FamilyName");
						break;
					}
				}
				catch
				{ }//run through the list looking for a font match
			}
			// The document's current font changes only if some name succeeded.
			if (fontID > 0) Doc.arsw = fontID;
			return fontName;
		}
		internal int AddFont(string fontName, string language)
		{
			try
			{
				// An unknown language name makes Enum.Parse throw, and the error is transcoded
				// like the others.
				WebAlvetor.IG.LanguageType lt = (WebAlvetor.IG.LanguageType)Enum.Parse(typeof(WebAlvetor.IG.LanguageType), language, true);
				int fontID = AddFont(fontName, lt);
				//enable substitute font base on family
				if (fontID == 0)
				{
					// When the name itself gives no font, the family lookup is tried and the
					// resulting font name is added in the same language.
					string fontNameInFamily = FamilyToFont(fontName);
					if (fontNameInFamily != null) fontID = AddFont(fontNameInFamily, lt);
				}
				return fontID;
			}
			catch (Exception caught)
			{
				throw WebAlvetor.ImageGlue.Internal.IGException.Transcode(caught, false);
			}
		}

		int AddFont(string fontName, WebAlvetor.IG.LanguageType languageType)
		{
			// Non-Latin languages go through ocs with extra flags; Latin goes through ocr.
			if (languageType != WebAlvetor.IG.LanguageType.Latin)
			{
				// do it the 'hard' way...
				return Doc.ocs(fontName, languageType, false, true);
			}
			else return Doc.ocr(fontName, languageType);
		}
		internal string FamilyToFont(string fontName)
		{
			// An exact entry at normal weight is tried first, then the first entry of the family
			// list; null means no substitute exists.
			LanguageDefinition localFont = LanguageDefinition.anxt(fontName, LanguageDefinition.FontWeight.Normal_400, false);
			if (localFont != null) return localFont.asmf;
			//search for localFont using localFontFamily list
			LanguageDefinition[] fonts = LanguageDefinition.anxq(fontName);
			if (fonts.Length != 0) return fonts[0].asmf;
			return null;
		}
		#endregion

		#region Internal
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		internal DateTime CreationTime
		{
			get { return mCreationTime; }
		}
		internal DrawOptions CloneOrCreate(DrawOptions options)
		{
			// Both branches clone, so the returned options can be changed without touching the
			// caller's object or the canvas defaults.
			return (options == null ? mDrawOptions.Clone() : options.Clone()) as DrawOptions;
		}
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		internal PdfDocument Doc
		{
			get
			{
				// The image is detached first, so any Doc access during the redraw below sees no
				// image and returns the new document instead of converting again.
				XImage img = mImg;
				mImg = null;
				try
				{
					// A held image always gets a fresh document, whose ClearDoc resets the size
					// and reopens the gates.
					if (mDoc == null || img != null)
					{
						// create new doc
						mDoc = new PdfDocument();
						ClearDoc();
					}
					if (img != null)
					{
						// The size is zeroed directly through nuu/nus, bypassing the gates and the
						// background fill.
						mSize.nuu(0);
						mSize.nus(0);
						DrawImage(img, new DrawOptions(mImgIsTransparent));
						// Only an owned image is disposed; a caller's image is just dropped after
						// being drawn in.
						if (mImgIsDisposable) img.Dispose();
					} // else we can just keep the doc object
					return mDoc;
				}
				catch (Exception)
				{
					// On failure the image is put back so the canvas stays in image form.
					mImg = img;
					throw;
				}
			}
			set
			{
				// Setting a document drops the image reference without disposing it.
				mDoc = value;
				mImg = null;
			}
		}

		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		XImage XImage
		{
			get
			{
				if (mImg == null)
				{
					// ToImage renders through Doc, and only afterwards is the document disposed,
					// so the image is the only form kept.
					mImg = ToImage();
					if (mDoc != null) mDoc.Dispose();
					mDoc = null;
					// The image gets the current canvas size, and the canvas owns it because
					// ToImage created it.
					mImg.ScaledSize(mSize);
					mImgIsDisposable = true;
				}
				return mImg;
			}	
			set
			{
				// A previously owned image is disposed before being replaced; both flags are
				// reset, so constructors must set them after this assignment.
				if (mImgIsDisposable && mImg != null) mImg.Dispose();
				mImgIsTransparent = false;
				mImgIsDisposable = false;
				mImg = value;
				if (mDoc != null) mDoc.Dispose();
				mDoc = null;
				// The new image is given the canvas's current size through ScaledSize after the
				// document is disposed.
				mImg.ScaledSize(mSize);
			}
		}
		#endregion
	}
}

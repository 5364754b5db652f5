/*
 * Provides a drawing surface whose content is held in one of two forms: a Document2 page that
 * takes vector drawing, fonts and fills, or an XImage used for pixel operations such as Diff,
 * Invert and GetColor. The private Doc and XImage properties convert between the forms on demand.
 * Reading XImage rasterizes the document through a PDF export and then discards the document.
 * Reading Doc draws any held image onto a fresh document. Most draw, erase and export routines log
 * their name with the canvas ID and a running operation counter. The size is kept separately in
 * mSize, and enlarging it paints the added strip in the background color.
 */
using System;
using System.Diagnostics;
using System.ComponentModel;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.Runtime.InteropServices;
using WebAlvetor.ImageGlue.Internal;
using WebAlvetor.ImageGlue7;

namespace WebAlvetor.ImageGlue7 {
	[Category("Component")]
	[Description("An object that provides a surface on which you can draw.")]
	public sealed partial class Canvas: IDisposable {
		internal static readonly Color DEFAULT_BACKGROUNDCOLOR	= System.Drawing.Color.White;
		internal static readonly Color DEFAULT_PAINTCOLOR		= System.Drawing.Color.White;
		internal static readonly Color DEFAULT_PENCOLOR			= System.Drawing.Color.Black;
		internal static readonly Color DEFAULT_TEXTCOLOR		= System.Drawing.Color.Black;

		/// <summary>
		/// Fallback size used by GetSize() when the canvas has no width or height yet.
		/// </summary>
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]	internal const double	DEFAULT_HEIGHT		= 256.0;
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]	internal const double	DEFAULT_WIDTH		= 256.0;
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]	internal const string	LATIN_LANG			= "Latin";			
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]	internal const string	UNICODE_LANG		= "Unicode";	
		
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]	internal const string	DEFAULT_LANG		= "Latin";
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]	internal const string	DEFAULT_CHARSET		= "Default";
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]	internal const string	ANSI_CHARSET		= "Ansi";
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]	internal const string	DEFAULT_FONT		= "Arial";
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]	internal const double	DEFAULT_HALIGN		= 0.0;
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]	internal const double 	DEFAULT_VALIGN		= 0.0;
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]	internal const int		DEFAULT_TEXTSIZE	= 10;
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]	internal const int		DEFAULT_PENSIZE		= 1;

		/// <summary>
		/// Background color used by Erase and by ColorBackground when the canvas grows. The Color
		/// setter stores the caller's object itself, so later changes to that object show up here.
		/// </summary>
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]	private XColor			mBackgroundColor    = new XColor();
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]	private XExport			mExport;
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]	private DrawOptions		mDrawOptions;
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]	private Vector2			mSize				= new Vector2();
		/// <summary>
		/// The canvas keeps its content either in mDoc or in mImg. The Doc and XImage accessors
		/// convert between the two and leave only one of them set after they run.
		/// </summary>
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]  private Document2           mDoc;
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]	private XImage			mImg;
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]	private bool			mImgIsTransparent;
		/// <summary>
		/// True when the canvas owns mImg and must dispose it. Images loaded from a path or
		/// produced by ToImage are owned; images handed in by the caller are not.
		/// </summary>
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]	private bool			mImgIsDisposable;
		/// <summary>
		/// Gates for SetWidth/SetHeight. They are open after ClearDoc, so internal code can size
		/// the canvas. Any assignment through the public Width or Height closes them, so later
		/// internal resize calls return false and leave the explicit size alone.
		/// </summary>
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]  private bool            mOkToSetWidth       = true;
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]  private bool            mOkToSetHeight      = true;
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]	private Guid			mID;
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]	private DateTime		mCreationTime		= DateTime.Now;
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]	private LogWriter       mCanvasLog;
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]	private LogWriter		mOperationLog;
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]	private LogWriter		mSaveAsLog;
		/// <summary>
		/// Sequence number stamped on each logged operation, starting at 1.
		/// </summary>
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]	private int				mOperationCounter	= 1;

		[Category("Operation")]
		[Description("Canvas constructor.")]
		public Canvas() {
			// Init must run first in every constructor, because it creates the document, options,
			// export and log writers that the setters below rely on.
			Init();
		}
        [Category("Operation")]
        [Description("Canvas constructor.")]
        public Canvas(double inWidth, double inHeight) {
            Init();
            Width = inWidth;
            Height = inHeight;
        }
        [Category("Operation")]
		[Description("Canvas constructor.")]
        public Canvas(double inWidth, double inHeight, XColor inColor) {
            Init();
            // The color is set before the size so that growing from zero fills with it. Width 0 to
            // w fills nothing because the height is still 0; Height 0 to h then fills the whole w
            // by h box.
            Color  = inColor;
            Width  = inWidth;
            Height = inHeight;
        }
        [Category("Operation")]
		[Description("Canvas constructor.")]
        public Canvas(XColor inColor) {
            Init();
            Color = inColor;
        }
        [Category("Operation")]
		[Description("Canvas constructor.")]
        public Canvas(bool inTransparent) {
            Init();
            // Alpha 0 makes the background color fully transparent, and with it every later Erase
            // or grow fill.
            if (inTransparent) Color.Alpha = 0;
        }
        [Category("Operation")]
		[Description("Canvas constructor.")]
        public Canvas(string inPath) {
            Init();
            XImage              = XImage.FromFile(inPath);
            // The image was loaded here, so the canvas owns it and disposes it on release.
            mImgIsDisposable    = true;
        }
        [Category("Operation")]
		[Description("Canvas constructor.")]
        public Canvas(XImage inImage) {
            Init();
            // The image is assigned through the XImage setter, which marks it as not owned, so the
            // caller stays responsible for disposing it.
            XImage              = inImage;
        }
        [Category("Operation")]
		[Description("Canvas constructor.")]
        public Canvas(string inPath, bool inTransparency) {
            Init();
            XImage                      = XImage.FromFile(inPath);
            // Must follow the XImage assignment, because that setter resets mImgIsTransparent to
            // false.
            mImgIsTransparent           = inTransparency;
            mImgIsDisposable            = true;
        }
        [Category("Operation")]
		[Description("Canvas constructor.")]
        public Canvas(XImage inImage, bool inTransparency) {
            Init();
            XImage                      = inImage;
            mImgIsTransparent           = inTransparency;
        }
		[Category("Operation")]
		[Description("Canvas Destructor.")]
		~Canvas(){
			// On the finalizer path no managed members are touched, since they may already have
			// been finalized.
			Dispose (false);
		}
		[Category("Operation")]
		[Description("Recycles the Canvas.")]
		public void Dispose(){
			Dispose (true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// With disposing true, this disposes the document, releases the image only if the canvas
		/// owns it, and calls Log. From the finalizer it does nothing but keep the object alive to
		/// the end of the call.
		/// </summary>
		private void Dispose(bool disposing){
			if (disposing){
				if (mDoc != null){
					mDoc.Dispose();
					mDoc = null;
				}
				ReleaseImage();
				Log();
			}
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Drops the image reference. The image itself is disposed only when the canvas owns it, so
		/// caller-supplied images survive.
		/// </summary>
		private void ReleaseImage() {
			if (mImg != null) {
				if (mImgIsDisposable) mImg.Dispose();
				mImg = null;
			}
		}

		[Category("Settings")]
		[Description("The width of the Canvas in pixels.")]
		public double Width {
			get { return mSize.GetX(); }
			// Opens the gate only for this call and closes it afterwards, so an explicit width
			// wins over later internal SetWidth calls until ClearDoc reopens the gate. Passing
			// true makes any growth fill with the background color.
			set {
                mOkToSetWidth = true;
                SetWidth(value, true);
                mOkToSetWidth = false;
            }
		}
		[Category("Settings")]
		[Description("The height of the Canvas in pixels.")]
		public double Height {
			get { return mSize.GetY(); }
			set {
                // Same gate handling as Width: an explicit height blocks internal SetHeight calls
                // until the next ClearDoc.
                mOkToSetHeight = true;
                SetHeight(value, true);
                mOkToSetHeight = false;
            }
		}
		[Category("Settings")]
		[Description("The Canvas color.")]
		public XColor Color {
			get { return mBackgroundColor; }
			set { mBackgroundColor = value; }
		}
		[Category("Settings")]
		[Description("The color used for drawing lines and edges.")]
		public DrawOptions DrawOptions {
			get { return mDrawOptions; }
		}
		[Category("Settings")]
		[Description("The color used for drawing lines and edges.")]
		public XColor PenColor {
			get { return mDrawOptions.PenColor; }
			set { mDrawOptions.PenColor = value; }
		}
		[Category("Settings")]
		[Description("The color used for filling in shapes.")]
		public XColor PaintColor {
			get { return mDrawOptions.PaintColor; }
			set { mDrawOptions.PaintColor = value; }
		}
		[Category("Settings")]
		[Description("The color used for drawing text.")]
		public XColor TextColor {
			get { return mDrawOptions.TextColor; }
			set {  mDrawOptions.TextColor = value; }
		}
		[Category("Settings")]
		[Description("The width of the pen in pixels.")]
		public int PenSize {
			get { return mDrawOptions.PenSize; }
			set { mDrawOptions.PenSize = value; }
		}
		[Category("Settings")]
		[Description("The font used for drawing text.")]
		public string TextFont {
			get { return mDrawOptions.TextFont; }
			set {
				// Accepts a comma-separated list and keeps the first font the document can load,
				// stored under the name the document reports. If none loads, the empty result
				// leaves the current font unchanged.
				string fontName = FindFontName(value);
				if (fontName.Length > 0) mDrawOptions.TextFont = fontName;
			}
		}
		[Category("Settings")]
		[Description("The point size of the font used for drawing text.")]
		public int TextSize {
			get { return mDrawOptions.TextSize; }
			set { mDrawOptions.TextSize = value; }
		}
		[Category("Settings")]
		[Description("The style of font used for drawing text.")]
		public string TextStyle {
			get { return mDrawOptions.TextStyle; }
			// The style is applied to the document's text style before it is stored in the
			// options.
			set { SetFontTextStyle(value); mDrawOptions.TextStyle = value; }
		}
		[Category("Settings")]
		[Description("The text font language.")]
		public string Language {
			get { return mDrawOptions.Language; }
			// Reloads the current font under the new language. This throws if the font cannot be
			// added in that language, and by then the language has already been stored.
			set { mDrawOptions.Language = value; AddCurrentFont();}
		}
		[Category("Settings")]
		[Description("The horizontal alignment for objects.")]
		public double HAlign {
			get { return mDrawOptions.HAlign; }
			set { mDrawOptions.HAlign = value; }
		}
		[Category("Settings")]
		[Description("The vertical alignment for objects.")]
		public double VAlign {
			get { return mDrawOptions.VAlign; }
			set { mDrawOptions.VAlign = value; }
		}
		[Category("Settings")]
		[Description("The fill pattern to be used when painting.")]
		public XImage Pattern {
			get { return mDrawOptions.Pattern; }
			set { mDrawOptions.Pattern = value; }
		}
		[Category("Settings")]
		[Description("The export settings.")]
		public XExport Export {
			get { return mExport; }
		}
		[Category("Settings")]
		[Description("The ID of this Canvas.")]
		public Guid ID {
			get { return mID; }
		}
		[Category("Settings")]
		[Description("The memory of the Canvas image in bytes.")]
		public int Memory {
            // Estimates four bytes per pixel, so 256 by 256 gives 262144; with no size set the
            // result is 0.
            get { return GeneralUtilities.RoundToInt(Width * Height * 4); }
		}

		[Category("Operation")]
		[Description("Erase the Canvas using the background color.")]
		public void Erase() {
			// Reading Doc first turns any held image back into a document; then the whole Width by
			// Height area is filled with the background color.
			DateTime now = DateTime.Now;
			Doc.DrawColor.CopyFrom(mBackgroundColor.mColor);
			// The full canvas rectangle, converted by CoordinateTransform, becomes the area that
			// FillRect fills.
			Doc.DrawRectangle.Text = CoordinateTransform.LoadTransform(new XRect(Width, Height).String).Text;
			Doc.FillRect();
			mOperationLog.Write(ID, "Erase", now, mOperationCounter++);
		}

		[Category("Operation")]
		[Description("Erase the Canvas using the background color.")]
		public void Erase(XColor inColor) {
            // Stores a copy, so unlike the Color setter the caller's XColor is not tied to the
            // canvas afterwards.
            mBackgroundColor = new XColor(inColor);
		    Erase();
        }

		[Category("Operation")]
		[Description("Releases all resources held by the canvas.")]
		public void Clear() {
			// Resets the export settings, drops the image, and resets or creates the document.
			// ClearDoc leaves the size at 0 by 0 with the size gates open, so any new size can
			// follow.
			try {
				DateTime now = DateTime.Now;
				mExport = new XExport();
				ReleaseImage();
				if (mDoc == null) mDoc = new Document2();
				ClearDoc();
				mOperationLog.Write(ID, "Clear", now, mOperationCounter++);
			} catch (Exception e) {
				throw IGException.Transcode(e);
			} finally {
				// Runs on success and on failure, collecting and waiting for finalizers so that
				// memory from released images and documents is reclaimed before returning.
				GC.Collect ();
				GC.WaitForPendingFinalizers();
			}
		}
		[Category("Operation")]
		[Description("Releases all resources held by the canvas.")]
		public void Clear(double inWidth, double inHeight) {
			// After Clear the size is 0 by 0, so setting width and then height fills the whole new
			// area with the background color, as in the sized constructors.
			Clear();
			Width  = inWidth;
			Height = inHeight;
		}
		[Category("Operation")]
		[Description("Draws PostScript from a string spec onto a canvas.")]
		public Rectangle DrawPostscript(string inPS, DrawOptions inOptions) {
			try {
				DateTime now = DateTime.Now;
				// Builds a PostScript program from a resolved header line, a resolved size line
				// formatted with the canvas Width and Height, and then the caller's code. It is
				// loaded as an image under the resolved format name and drawn onto this canvas
				// with inOptions.
				StringBuilder buffer = new StringBuilder(ManifestStrings.ResolveString(-42400344));
				buffer.AppendLine();
				buffer.AppendFormat(ManifestStrings.ResolveString(-42400374), Width, Height);
				buffer.Append(inPS);
				// Encoding.ASCII turns any non-ASCII character in inPS into '?'. The temporary
				// image is disposed once it has been drawn.
				using (XImage img = XImage.FromData(ManifestStrings.ResolveString(-42399016), Encoding.ASCII.GetBytes(buffer.ToString()))) {
					BoundingBox drawn = img.Draw(this, inOptions);
					mOperationLog.Write(ID, "DrawPostscript", now, mOperationCounter++);
					return drawn.ToRectangle();
				}
			} catch (Exception e) {
				throw IGException.Transcode(e);
			}
		}
		[Category("Operation")]
		[Description("Draw a rectangle on the Canvas.")]
		public XRect DrawRect(XRect inRect, DrawOptions inOptions) {
			// The options are cloned so that the shape geometry set below changes neither the
			// caller's options nor the canvas defaults.
			ShapeDrawer2 newShape = new ShapeDrawer2(ShapeDrawer2.ShapeType.Rectangle, this, CloneOrCreate(inOptions));
			newShape.GetOptions().Rect = inRect.Convert();
			return DrawTheShape(newShape);
		}
		[Category("Operation")]
		[Description("Draw a rectangle on the Canvas.")]
		public XRect DrawRect(double inWidth, double inHeight, DrawOptions inOptions) {
			ShapeDrawer2 newShape = new ShapeDrawer2(ShapeDrawer2.ShapeType.Rectangle, this, CloneOrCreate(inOptions));
			// Only the size is set here; the position comes from whatever the cloned options
			// already hold.
			newShape.GetOptions().Size = new Vector2(inWidth, inHeight);
			return DrawTheShape(newShape);
		}
		[Category("Operation")]
		[Description("Draw an oval on the Canvas.")]
		public XRect DrawOval(XRect inRect, DrawOptions inOptions) {
			ShapeDrawer2 newShape = new ShapeDrawer2(ShapeDrawer2.ShapeType.Oval, this, CloneOrCreate(inOptions));
			newShape.GetOptions().Rect = inRect.Convert();
			return DrawTheShape(newShape);
		}
		[Category("Operation")]
		[Description("Draw an oval on the Canvas.")]
		public XRect DrawOval(double inWidth, double inHeight, DrawOptions inOptions) {
			ShapeDrawer2 newShape = new ShapeDrawer2(ShapeDrawer2.ShapeType.Oval, this, CloneOrCreate(inOptions));
			newShape.GetOptions().Size = new Vector2(inWidth, inHeight);
			return DrawTheShape(newShape);
		}
		[Category("Operation")]
		[Description("Draw a rounded rectangle on the Canvas.")]
		public XRect DrawRoundRect(XRect inRect, DrawOptions inOptions) {
			ShapeDrawer2 newShape = new ShapeDrawer2(ShapeDrawer2.ShapeType.RoundRectangle, this, CloneOrCreate(inOptions));
			newShape.GetOptions().Rect = inRect.Convert();
			return DrawTheShape(newShape);
		}
		[Category("Operation")]
		[Description("Draw a rounded rectangle on the Canvas.")]
		public XRect DrawRoundRect(double inWidth, double inHeight, DrawOptions inOptions) {
			ShapeDrawer2 newShape = new ShapeDrawer2(ShapeDrawer2.ShapeType.RoundRectangle, this, CloneOrCreate(inOptions));
			newShape.GetOptions().Size = new Vector2(inWidth, inHeight);
			return DrawTheShape(newShape);
		}
		[Category("Operation")]
		[Description("Draw a rounded rectangle on the Canvas.")]
		public XRect DrawRoundRect(XRect inRect, DrawOptions inOptions, int inCornerWidth, int inCornerHeight) {
			ShapeDrawer2 newShape = new ShapeDrawer2(ShapeDrawer2.ShapeType.RoundRectangle, this, CloneOrCreate(inOptions));
			newShape.GetOptions().Rect = inRect.Convert();
			// Corner sizes are whole pixels, set on the clone next to the rectangle.
			newShape.GetOptions().CornerSize = new Size(inCornerWidth, inCornerHeight);
			return DrawTheShape(newShape);
		}
		[Category("Operation")]
		[Description("Draw a rounded rectangle on the Canvas.")]
		public XRect DrawRoundRect(double inWidth, double inHeight, DrawOptions inOptions, int inCornerWidth, int inCornerHeight) {
			ShapeDrawer2 newShape = new ShapeDrawer2(ShapeDrawer2.ShapeType.RoundRectangle, this, CloneOrCreate(inOptions));
			newShape.GetOptions().Size = new Vector2(inWidth, inHeight);
			newShape.GetOptions().CornerSize = new Size(inCornerWidth, inCornerHeight);
			return DrawTheShape(newShape);
		}
		[Category("Operation")]
		[Description("Draw a line on the Canvas.")]
		public XRect DrawLine(IEnumerable<XPoint> inPoints, DrawOptions inOptions) {
			ShapeDrawer2 newShape = new ShapeDrawer2(ShapeDrawer2.ShapeType.Line, this, CloneOrCreate(inOptions));
			newShape.GetOptions().AddPoints(inPoints);
			return DrawTheShape(newShape);
		}
		[Category("Operation")]
		[Description("Draw a line on the Canvas.")]
		public XRect DrawLine(IEnumerable<double> inPointCoords, DrawOptions inOptions) {
			ShapeDrawer2 newShape = new ShapeDrawer2(ShapeDrawer2.ShapeType.Line, this, CloneOrCreate(inOptions));
			newShape.GetOptions().AddPoints(inPointCoords);
			return DrawTheShape(newShape);
		}
		[Category("Operation")]
		[Description("Draw a polygon on the Canvas.")]
		public XRect DrawPoly(IEnumerable<XPoint> inPoints, DrawOptions inOptions) {
			ShapeDrawer2 newShape = new ShapeDrawer2(ShapeDrawer2.ShapeType.Polygon, this, CloneOrCreate(inOptions));
			newShape.GetOptions().AddPoints(inPoints);
			return DrawTheShape(newShape);
		}
		[Category("Operation")]
		[Description("Draw a polygon on the Canvas.")]
		public XRect DrawPoly(IEnumerable<double> inPointCoords, DrawOptions inOptions) {
			ShapeDrawer2 newShape = new ShapeDrawer2(ShapeDrawer2.ShapeType.Polygon, this, CloneOrCreate(inOptions));
			newShape.GetOptions().AddPoints(inPointCoords);
			return DrawTheShape(newShape);
		}
		/// <summary>
		/// Renders the prepared shape, logs it under its kind (for example "DrawShape: Oval") and
		/// returns the drawn bounding box as an XRect. On failure nothing is logged and the error
		/// is rethrown through IGException.Transcode.
		/// </summary>
		private XRect DrawTheShape(ShapeDrawer2 inShape) {
			try {
				DateTime now = DateTime.Now;
				BoundingBox drawn = inShape.RenderShape();
				mOperationLog.Write(ID, "DrawShape: " + inShape.GetKind().ToString(), now, mOperationCounter++);
				return new XRect(drawn);
			} catch (Exception e) {
				throw IGException.Transcode(e);
			}
		}
		[Category("Operation")]
		[Description("Draw an image on the Canvas.")]
		public XRect DrawImage(XImage inImage, DrawOptions inOptions) {
			try {
				DateTime now = DateTime.Now;
				// Unlike the overloads below, inOptions is used as given, not cloned, and the
				// image draws itself onto this canvas.
				BoundingBox drawn  = inImage.Draw(this, inOptions);
				mOperationLog.Write(ID, "DrawImage", now, mOperationCounter++);
				return new XRect(drawn);
			} catch (Exception e) {
				throw IGException.Transcode(e);
			}
		}
		[Category("Operation")]
		[Description("Draw an image on the Canvas.")]
		public XRect DrawImage(XImage inImage, XRect inRect, DrawOptions inOptions) {
			DrawOptions newOptions = CloneOrCreate(inOptions);
			// Each overload below sets one kind of placement (rectangle, position or size) on a
			// clone and delegates here.
			newOptions.Rect = inRect.Convert();
			return DrawImage(inImage, newOptions);
		}
		[Category("Operation")]
		[Description("Draw an image on the Canvas.")]
		public XRect DrawImage(XImage inImage, XPoint inPos, DrawOptions inOptions) {
			DrawOptions newOptions = CloneOrCreate(inOptions);
			newOptions.Pos = inPos.Convert();
			return DrawImage(inImage, newOptions);
		}
		[Category("Operation")]
		[Description("Draw an image on the Canvas.")]
		public XRect DrawImage(XImage inImage, double inWidth, double inHeight, DrawOptions inOptions) {
			DrawOptions newOptions = CloneOrCreate(inOptions);
			newOptions.Size = new Vector2(inWidth, inHeight);
			return DrawImage(inImage, newOptions);
		}
		[Category("Operation")]
		[Description("Create information for drawing text on a Canvas.")]
		public XText GetTextMetrics(string inText, DrawOptions inOptions) {
			try {
				// Loads the current font and applies the canvas text size to the document's text
				// style before measuring. A font that cannot be added throws at this point.
				AddCurrentFont();
				SetTextSize(mDrawOptions.TextSize);
				// With no options, a DrawOptions built from this canvas is used.
				XText text = new XText(inText, this, inOptions == null ? new DrawOptions(this) : inOptions);
				// The text is drawn so its metrics are computed and then deleted. The returned
				// XText carries the metrics, and the call is not logged.
				text.Draw();
				text.Delete();
				return text;
			} catch (Exception e) {
				throw IGException.Transcode(e);
			}
		}
		[Category("Operation")]
		[Description("Create information for drawing text on a Canvas.")]
		public XText GetTextMetrics(string inText, XRect inRect, DrawOptions inOptions) {
			DrawOptions newOptions = CloneOrCreate(inOptions);
			newOptions.Rect = inRect.Convert();
			return GetTextMetrics(inText, newOptions);
		}
		[Category("Operation")]
		[Description("Create information for drawing text on a Canvas.")]
		public XText GetTextMetrics(string inText, XPoint inPos, DrawOptions inOptions) {
			DrawOptions newOptions = CloneOrCreate(inOptions);
			newOptions.Pos = inPos.Convert();
			return GetTextMetrics(inText, newOptions);
		}
		[Category("Operation")]
		[Description("Create information for drawing text on a Canvas.")]
		public XText GetTextMetrics(string inText, double inWidth, double inHeight, DrawOptions inOptions) {
			DrawOptions newOptions = CloneOrCreate(inOptions);
			newOptions.Size = new Vector2(inWidth, inHeight);
			return GetTextMetrics(inText, newOptions);
		}
		[Category("Operation")]
		[Description("Draw text on the canvas.")]
        public XRect DrawText(string inText, DrawOptions inOptions) {
			try {
				DateTime now = DateTime.Now;
				// Same setup as GetTextMetrics, but the drawn text stays on the canvas and its
				// bounding box is returned.
				AddCurrentFont();
				SetTextSize(mDrawOptions.TextSize);
				XText text = new XText(inText, this, inOptions == null ? new DrawOptions(this) : inOptions);
				BoundingBox drawn = text.Draw();
				mOperationLog.Write(ID, "Draw Text", now, mOperationCounter++);
				return new XRect(drawn);
			} catch (Exception e) {
				throw IGException.Transcode(e);
			}
		}
		[Category("Operation")]
		[Description("Draw text on the canvas.")]
		public XRect DrawText(string inText, XRect inRect, DrawOptions inOptions) {
			DrawOptions newOptions = CloneOrCreate(inOptions);
			newOptions.Rect = inRect.Convert();
			return DrawText(inText, newOptions);
		}
		[Category("Operation")]
		[Description("Draw text on the canvas.")]
		public XRect DrawText(string inText, XPoint inPos, DrawOptions inOptions) {
			DrawOptions newOptions = CloneOrCreate(inOptions);
			newOptions.Pos = inPos.Convert();
			return DrawText(inText, newOptions);
		}
		[Category("Operation")]
		[Description("Draw text on the canvas.")]
		public XRect DrawText(string inText, double inWidth, double inHeight, DrawOptions inOptions) {
			DrawOptions newOptions = CloneOrCreate(inOptions);
			newOptions.Size = new Vector2(inWidth, inHeight);
			return DrawText(inText, newOptions);
		}
		[Category("Operation")]
		[Description("Draw shaped text on the canvas.")]
		public XRect DrawShapedText(string inText, IEnumerable<XPoint> inPoints, DrawOptions inOptions) {
			DrawOptions newOptions = CloneOrCreate(inOptions);
			// Shaped text is plain DrawText with the given points added to the cloned options.
			newOptions.AddPoints(inPoints);
			return DrawText(inText, newOptions);
		}
		[Category("Operation")]
		[Description("Draw shaped text on the canvas.")]
		public XRect DrawShapedText(string inText, IEnumerable<double> inPointCoords, DrawOptions inOptions) {
			DrawOptions newOptions = CloneOrCreate(inOptions);
			newOptions.AddPoints(inPointCoords);
			return DrawText(inText, newOptions);
		}
		[Category("Operation")]
		[Description("Draw a Canvas on this Canvas.")]
		public XRect DrawCanvas(Canvas inCanvas, DrawOptions inOptions) {
			// A source canvas holding an image is drawn as that image. Otherwise its document is
			// wrapped as a PDF-module image without being rasterized.
			if (inCanvas.mImg != null) return DrawImage(inCanvas.mImg, inOptions);
			try {
				DateTime now            = DateTime.Now;
				Document2 xDoc          = inCanvas.Doc;
				XImage image            = null;
				ReadOptions options     = null;
					try {
						options                 = new ReadOptions();
						options.Module          = ImportModuleKind.Pdf;
						// The source document's page is sized to the source canvas before
						// wrapping, and the finally block sets it back to 612 by 792.
						SetDocSize(xDoc, new Vector2(inCanvas.Width, inCanvas.Height));
						image                   = new XImage(options.WrapDocument(xDoc));
						ReadOptions tempOptions = image.ReadOptions;
                        ReadOptions newOptions  = options;
						// Setting options to null hands ownership to the image, so the finally
						// block does not dispose it. The image's previous read options are
						// disposed instead.
						options                 = null;
						image.SetPostImageLoadProperties(newOptions);
						tempOptions.Dispose();
						image.OriginalPdfSize   = new XPoint(612, 792);
						BoundingBox drawn       = image.Draw(this, inOptions);
						mOperationLog.Write(ID, "DrawCanvas", now, mOperationCounter++);
						return new XRect(drawn);
					} finally {
						if (image != null) {
							// The wrapper's link to the source document is cleared before
							// disposal, because that document still belongs to inCanvas.
							image.RealImage.SourceDocument = null;
							image.Dispose();
						}
						SetDocSize(xDoc, new Vector2(612, 792));
						if (options != null) options.Dispose();
					}
			} catch (Exception e) {
				throw IGException.Transcode(e);
			}
		}
		/// <summary>
		/// Does nothing unless both sides are positive. The size is written with the invariant
		/// culture and G17, so the text does not depend on the thread culture and the doubles keep
		/// full precision. The same text is stored as the current page's Size and Origin.
		/// </summary>
		private void SetDocSize(Document2 inDoc, Vector2 inSize) {
			if (inSize.GetX() > 0 && inSize.GetY() > 0) {
				inDoc.PageSize.Text   = string.Format(NumberFormatInfo.InvariantInfo, "<5 0 2000 0 0 2000> %% Origin:{0:G17} {1:G17}", inSize.GetX(), inSize.GetY());
				inDoc.SetInfo(inDoc.CurrentPage, "Size", inDoc.PageSize.Text);
				inDoc.SetInfo(inDoc.CurrentPage, "Origin", inDoc.PageSize.Text);
			}
		}
		[Category("Operation")]
		[Description("Draw a Canvas on this Canvas.")]
		public XRect DrawCanvas(Canvas inCanvas, XRect inRect, DrawOptions inOptions) {
			DrawOptions newOptions = CloneOrCreate(inOptions);
			newOptions.Rect = inRect.Convert();
			return DrawCanvas(inCanvas, newOptions);
		}
		[Category("Operation")]
		[Description("Draw a Canvas on this Canvas.")]
		public XRect DrawCanvas(Canvas inCanvas, XPoint inPos, DrawOptions inOptions) {
			DrawOptions newOptions = CloneOrCreate(inOptions);
			newOptions.Pos = inPos.Convert();
			return DrawCanvas(inCanvas, newOptions);
		}
		[Category("Operation")]
		[Description("Draw a Canvas on this Canvas.")]
		public XRect DrawCanvas(Canvas inCanvas, double inWidth, double inHeight, DrawOptions inOptions) {
			DrawOptions newOptions = CloneOrCreate(inOptions);
			newOptions.Size = new Vector2(inWidth, inHeight);
			return DrawCanvas(inCanvas, newOptions);
		}
		[Category("Operation")]
		[Description("Saves the Canvas to a file.")]
		public void SaveAs(string inFile, XExport inExport) {
			DateTime now = DateTime.Now;
			inExport.SaveAs(this, inFile);
			// Both logs receive the same counter value, and the counter is incremented only once.
			mOperationLog.Write(ID, "SaveAs", now, mOperationCounter, inFile);
			mSaveAsLog.Write(ID, "SaveAs", now, mOperationCounter++, inFile);
		}
		public void SaveAs(string inFile) {
			// Uses the canvas's own Export settings.
			SaveAs(inFile, Export);
		}
		[Category("Operation")]
		[Description("Saves the Canvas to an array of data.")]
		public byte[] GetAs(string inType, XExport inExport) {
			DateTime now = DateTime.Now;
			// The export reads the canvas itself; reaching Doc or XImage inside it may switch the
			// canvas between document and image form.
			byte[] data = inExport.GetAs(this, inType);
			mOperationLog.Write(ID, "GetAs", now, mOperationCounter++);
			return data;
		}
		[Category("Operation")]
		[Description("Saves the canvas image as raw data.")]
		public byte[] GetAs(string inType) {
			return GetAs(inType, Export);
		}
		[Category("Operation")]
		[Description("Convert the Canvas to an image.")]
		public XImage ToImage() {
			// A zero side becomes 1 through the public setters, which also close the size gates.
			if (Width  == 0) Width  = 1;
			if (Height == 0) Height = 1;
			try {
				// The PDF MediaBox is set to the canvas size and document alpha is turned off for
				// the export. Both are put back after the PDF bytes are loaded as an image.
				XRect box                               = Export.Pdf.MediaBox;
				bool alpha                              = Doc.SaveOptionsProperty.Alpha;
				Export.Pdf.MediaBox                     = new XRect(Width, Height);
				Doc.SaveOptionsProperty.Alpha           = false;
				XImageLoadOptions options               = new XImageLoadOptions(XImageLoadOptions.ModuleType.Pdf);
				// GetAs("PDF") runs a logged export through the canvas Export settings, and the
				// bytes are loaded with a PDF load module.
				XImage image                            = WebAlvetor.ImageGlue7.XImage.FromData("PDF", GetAs("PDF"), options);
				Export.Pdf.MediaBox                     = box;
				Doc.SaveOptionsProperty.Alpha           = alpha;
				return image;
			} catch (Exception e) {
				throw IGException.Transcode(e);
			}
		}
		[Category("Operation")]
		[Description("Export the Canvas to a System.Drawing Bitmap.")]
		public Bitmap ToBitmap(string inType) {
			// Needs a non-zero size. The exported bytes are decoded by System.Drawing, and the
			// MemoryStream is left open because GDI+ reads from it for the lifetime of the bitmap.
			if (Width == 0 || Height == 0) throw IGException.Create("Missing size in call to LBGResult.toBitmap.");
			return (Bitmap)Bitmap.FromStream(new MemoryStream(GetAs(inType)));
		}
		[Category("Operation")]
		[Description("Export the Canvas to a System.Drawing Bitmap.")]
		public Bitmap ToBitmap() {
			if (Width == 0 || Height == 0) throw IGException.Create("Missing size in call to LBGResult.toBitmap.");
			try {
				// A fresh export with alpha enabled. Only the horizontal resolution is copied from
				// the canvas Export; all other settings stay at their defaults.
				XExport export  = new XExport();
				export.UseAlpha = true;
				export.HRes     = Export.HRes;
				return export.GetBitmap(this);
			} catch (Exception e) {
				throw IGException.Transcode(e);
			}
		}

		[Category("Operation")]
		[Description("Compares one image with another on a pixel by pixel basis.")]
		public bool Diff(Canvas inCanvas) {
			// This and the pixel queries and edits down to TransformColors go through XImage, so a
			// document is rasterized first and then discarded. The next drawing call turns the
			// image back into a document through Doc. Diff also rasterizes inCanvas.
			return XImage.Diff(inCanvas.XImage);
		}
		[Category("Operation")]
		[Description("Compares one image with another on a pixel by pixel basis.")]
		public bool Diff(XImage inImage) {
			return XImage.Diff(inImage);
		}
		[Category("Operation")]
		[Description("Returns the color at a particular point on the canvas.")]
		public XColor GetColor(XPoint inPoint) {
			return XImage.GetColor(inPoint);
		}
		[Category("Operation")]
		[Description("Returns the color at a particular point on the canvas.")]
		public XColor GetColor(int inX, int inY) {
			return XImage.GetColor(inX, inY);
		}
		[Category("Operation")]
		[Description("Inverts the colors on the canvas.")]
		public void Invert() {
			XImage.Invert();
		}
		[Category("Operation")]
		[Description("Reduces the number of colors in an image.")]
		public void ReduceColors(XPalette inPalette, int inColors, bool inDither) {
			XImage.ReduceColors(inPalette, inColors, inDither);
		}
		[Category("Operation")]
		[Description("Create an alpha channel from the image.")]
		public void Select(SelectOptions inSelectOptions) {
			XImage.Select(inSelectOptions);
		}
		[Category("Settings")]
		[Description("Get the rectangle that delimits the visible area of an image.")]
		public XRect GetVisibleRect() {
			return XImage.VisibleRect;
		}
		[Category("Operation")]
		[Description("Sets the color channel using another canvas as an intensity map.")]
		public void SetChannel(string inChannel, Canvas inCanvas) {
			// Uses the other canvas's image directly when it has one. Otherwise a temporary image
			// is made with ToImage and disposed after use, leaving inCanvas in document form; this
			// can set a zero side of inCanvas to 1.
			if (inCanvas == null) throw IGException.Create("Null could not be converted to XImage.");
			if (inCanvas.mImg != null) {
				XImage.SetChannel(inChannel, inCanvas.mImg);
				return;
			}
			using (XImage img = inCanvas.ToImage()) {
				XImage.SetChannel(inChannel, img);
			}
		}
		[Category("Operation")]
		[Description("Sets the color channel using another canvas as an intensity map.")]
		public void SetChannel(string inChannel, XImage inImage) {
			XImage.SetChannel(inChannel, inImage);
		}
		[Category("Operation")]
		[Description("Applies a color transformation matrix to the RGBA color channels of each pixel.")]
		public void TransformColors(XColorMatrix inMatrix) {
			XImage.TransformColors(inMatrix);
		}
		private void Init() {
			try {
				// Each canvas gets a new GUID, which tags every log entry it writes.
				mID					= Guid.NewGuid();
				mCanvasLog			= new LogWriter(LogWriter.LogKind.CanvasLog);
				mOperationLog		= new LogWriter(LogWriter.LogKind.OperationLog);
				mSaveAsLog			= new LogWriter(LogWriter.LogKind.SaveAsLog);
				mDrawOptions		= new DrawOptions();
				mBackgroundColor.Color	= DEFAULT_BACKGROUNDCOLOR;
				mExport				= new XExport();
				mDoc				= new Document2();
				// ClearDoc leaves the new document with one current page, a size of 0 by 0 and the
				// size gates open.
				ClearDoc();
			} catch (Exception e) {
				throw IGException.Transcode(e);
			}
		}

		private void ClearDoc() {
			// The text style description is saved before Reset and put back afterwards, so the
			// font settings survive a clear.
			string box = mDoc.TextStyle.ToString();
			mDoc.Reset();
            mDoc.CurrentPage = mDoc.AddPage();
			mDoc.TextStyle.StyleDescription = box;
			// Zeroing goes through the public setters, which close the gates, so the gates are
			// reopened at the end. Shrinking never fills, so nothing is painted here.
			Width		= 0;
			Height      = 0;
            mOkToSetWidth   = true;
            mOkToSetHeight  = true;
		}

        internal bool SetWidth(double value, bool colorBackground) {
            // Returns false without any change while the gate is closed. When the width grows and
            // the height is already positive, the strip from the old to the new width is filled
            // over the full height. For example, 100 by 50 widened to 150 fills the box at x 100,
            // y 0, sized 50 by 50.
            if (!mOkToSetWidth) return false;
            try {
                if (colorBackground && value > mSize.GetX() && mSize.GetY() > 0) {
                    double height = mSize.GetY() > 0 ? mSize.GetY() : DEFAULT_HEIGHT;
                    ColorBackground(new BoundingBox(mSize.GetX(), 0, value - mSize.GetX(), height));
                }
                mSize.SetX(value);
                return true;
            } catch (Exception e) {
                throw IGException.Transcode(e);
            }
        }

		internal bool SetHeight(double value, bool colorBackground) {
			// Mirror of SetWidth for height. For example, 200 by 100 raised to 160 fills the box
			// at x 0, y 100, sized 200 by 60.
			if (!mOkToSetHeight) return false;
			try {
				if (colorBackground && value > mSize.GetY() && mSize.GetX() > 0) {
					double width = mSize.GetX() > 0 ? mSize.GetX() : DEFAULT_WIDTH;
					ColorBackground(new BoundingBox(0, mSize.GetY(), width, value - mSize.GetY()));
				}
				mSize.SetY(value);
				return true;
			} catch (Exception e) {
				throw IGException.Transcode(e);
			}
		}

		internal void SetTextSize(double size) {
            DrawOptions.SetTextSize(Doc.TextStyle, size);
        }

		internal void SetFontTextStyle(string fontTextStyle) {
			DrawOptions.SetFontTextStyle(Doc.TextStyle, fontTextStyle);
		}

		internal Vector2 GetSize() {
			return GetSize(DEFAULT_WIDTH, DEFAULT_HEIGHT);
		}
		/// <summary>
		/// Fills in missing sides. If both are unset, the result is inWidth by inHeight. If one is
		/// unset, it is derived from the other using the inWidth:inHeight ratio. Height 100 with
		/// 200 by 50 gives 400 by 100; Width 300 with 200 by 100 gives 300 by 150. If the ratio's
		/// divisor is 0, the result stays square.
		/// </summary>
		internal Vector2 GetSize(double inWidth, double inHeight) {
			double width, height;
			if (Width <= 0 && Height <= 0) {
				width  = inWidth;
				height = inHeight;
			} else if (Width <= 0) {
				width  = height = Height;
				if (inHeight != 0) width = Height * inWidth / (double) inHeight;
            } else if (Height <= 0) {
				width  = height = Width;
				if (inWidth != 0) height = Width * inHeight / (double) inWidth;
			} else {
				width  = Width;
				height = Height;
            }
            return new Vector2(width, height);
		}

		private void ColorBackground(BoundingBox inRect) {
			// The document's default transformation is swapped for a fixed value during the fill
			// and put back afterwards.
			string width        = Doc.DefaultTransformation.StringForm;
			Doc.DefaultTransformation.StringForm = "0.0000002";
			// The box is converted by CoordinateTransform.ApplyTransform to become the draw
			// rectangle. The fill then goes to layer 0 in the background color.
			Doc.DrawRectangle.Text = CoordinateTransform.ApplyTransform(inRect).GetString();
			if (Doc.GetLayer() != 0) {
				Doc.SetLayer(0);
			}
			Doc.DrawColor.CopyFrom(mBackgroundColor.mColor);
			Doc.FillRect();
			Doc.DefaultTransformation.StringForm = width;
		}

        internal void SetFontAsUnicode() {
            Language = UNICODE_LANG;
            AddCurrentFont();
        }

        internal void SetFontAsLatin() {
            Language = LATIN_LANG;
            AddCurrentFont();
		}

		internal void SetTextCharSet(string textCharSet) {
			// Picks the Language through SetFontAsUnicode or SetFontAsLatin, each of which reloads
			// the current font.
			if (CharSetRequiresUnicode(textCharSet)) SetFontAsUnicode(); else SetFontAsLatin();
		}

		internal static bool CharSetRequiresUnicode(string textCharSet) {
			// Only Shift_JIS and Latin, compared without regard to case, keep Latin fonts. For
			// example, "utf-8" returns true.
			return !GeneralUtilities.EqualsIgnoreCase(textCharSet, "Shift_JIS") && !GeneralUtilities.EqualsIgnoreCase(textCharSet, "Latin");
		}

		internal void AddCurrentFont() {
			// On success the font becomes current and TextFont is replaced by the name the
			// document reports, so later lookups use that name. An id of 0 throws "<font> was not
			// found."
			int fontId = AddFont(mDrawOptions.TextFont, Language);
			if (fontId > 0) {
				Doc.CurrentFontId     = fontId;
				mDrawOptions.TextFont = Doc.GetInfo(Doc.CurrentFontId, "/Name");
			} else {
				throw IGException.Create(string.Format("{0} was not found.", mDrawOptions.TextFont));
			}			
		}
		internal string FindFontName(string inFonts) {
			int id = 0;
			string name = string.Empty;
			// Tries each comma-separated name, trimmed, in order and stops at the first one the
			// document accepts; a candidate that throws is skipped. For example, "Foo, Arial"
			// tries "Foo" and then "Arial". If none works, the empty name tells the TextFont
			// setter to keep the old font.
			foreach (string inFont in inFonts.Split(',')) {
				try {
					id = AddFont(inFont.Trim(), Language);
					if (id > 0) {
						name = Doc.GetInfo(id, "/Name");
						break;
					}
				} catch {
                }
			}
			if (id > 0) Doc.CurrentFontId = id;
			return name;
		}
		internal int AddFont(string fontName, string language) {
			try {
				// The language is parsed into TextEncoding without regard to case, so "latin"
				// works and an unknown name throws (transcoded). When the exact font name fails,
				// FamilyToFont supplies an installed full name for one retry.
				TextEncoding languageType = (TextEncoding) Enum.Parse(typeof(TextEncoding), language, true);
				int id           = AddFont(fontName, languageType);
				if (id == 0) {
					string replacementFont = FamilyToFont(fontName);
					if (replacementFont != null) id = AddFont(replacementFont, languageType);
				}
				return id;
			} catch (Exception e) {
				throw IGException.Transcode(e);
			}
		}
		private int AddFont(string fontName, TextEncoding languageType) {
			// Latin uses the two-argument document call; every other encoding uses the
			// four-argument form.
			if (languageType == TextEncoding.Latin) return Doc.AddFont(fontName, languageType);
			return Doc.AddFont(fontName, languageType, false, true);
		}
		internal string FamilyToFont(string fontName) {
			// First tries an exact normal-weight match, then the first member of a family by that
			// name. Null means no installed font matched.
			InstalledFont font = InstalledFont.Resolve(fontName, InstalledFont.FontWeight.Normal, false);
			if (font != null) return font.FullName;
			InstalledFont[] fonts = InstalledFont.FindFamily(fontName);
			if (fonts.Length > 0) return fonts[0].FullName;
			return null;
		}

		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]	internal DateTime CreationTime {
			get { return mCreationTime; }
		}
		internal DrawOptions CloneOrCreate(DrawOptions options) {
			// Always returns a clone, either of the passed options or of the canvas defaults, so
			// callers can change the result freely.
			return (options == null ? mDrawOptions.Clone() : options.Clone()) as DrawOptions;
		}
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)] internal Document2 Doc {
			get {
				// Turns an image-backed canvas back into a document. The image is taken off mImg
				// first, so any nested Doc access during the redraw sees no image and returns
				// mDoc.
				XImage oldImg   = mImg;
				mImg            = null;
				try {
					// A new document is made when none exists, and also whenever an image is
					// present, in which case it replaces the old document.
					if (mDoc == null || oldImg != null) {
						mDoc = new Document2();
                        ClearDoc();
					}
					if (oldImg != null) {
						// The size is zeroed before the image is drawn back. Transparency follows
						// the flag stored with the image, and an owned image is disposed
						// afterwards.
						mSize.SetY(0);
						mSize.SetX(0);
						DrawImage(oldImg, new DrawOptions(mImgIsTransparent));
						if (mImgIsDisposable) oldImg.Dispose();
					}
					return mDoc;
				} catch (Exception) {
					// On failure the image is put back so the canvas keeps its content, and the
					// error propagates.
					mImg = oldImg;
					throw;
				}
			}
			set {
				// Setting a document drops the image reference without disposing the image.
				mDoc    = value;
				mImg    = null;
			}
		}
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]	private XImage XImage {
			get {
				// Rasterizes on first use. ToImage exports the document, the document is disposed,
				// and the new image is scaled to the canvas size and owned by the canvas.
				if (mImg == null) {
					mImg					= ToImage();
					if (mDoc != null) mDoc.Dispose();
					mDoc					= null;
					mImg.ScaledSize(mSize);
					mImgIsDisposable		= true;
				}
				return mImg;
			}
			set {
				// An owned previous image is disposed. The new image starts as non-transparent and
				// not owned, so callers set those flags after assigning. The document is discarded
				// and the image is scaled to the current size.
				if (mImgIsDisposable && mImg != null) mImg.Dispose();
				mImgIsTransparent		= false;
				mImgIsDisposable		= false;
				mImg					= value;
				if (mDoc != null) mDoc.Dispose();
				mDoc					= null;
				mImg.ScaledSize(mSize);
			}
		}
	}
}

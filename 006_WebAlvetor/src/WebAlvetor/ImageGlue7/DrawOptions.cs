/*
 * Holds every setting used when drawing onto a Canvas: placement (transform, pin, position, size,
 * size limit), pen, paint and pattern, image fitting, colour management and text style. Reset()
 * gives every field a default, Reset(Canvas) then takes the canvas's current drawing state, and
 * Reset(DrawOptions) copies another instance; the constructors and Clone are built on these. The
 * internal GetRect overloads chain together: Pos and Size give a box, a substitute box fills in
 * missing dimensions, and the result is aligned inside a fit box by HAlign and VAlign. LimitRect
 * and SetDocRect apply the transform, then the pin, then the size limit, to a plain box or to the
 * canvas document matrix. ResizeTheCanvas gives a canvas with a zero width or height a size,
 * following the ResizeCanvas mode.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using ComponentModel=System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Text;

using WebAlvetor.ImageGlue.Internal;


namespace WebAlvetor.ImageGlue7
{
	#region DrawOptions

	/// <include file='ImageGlue7.xml' path='IG/Drawing/DrawOptions/*' />...
	[ComponentModel.Category("Component"), ComponentModel.Description("Options for drawing onto a Canvas.")]
	public sealed partial class DrawOptions
	{
	#region Constructors
		/// <include file='ImageGlue7.xml' path='IG/Drawing/DrawOptions/class/construct[@type="void"]/*' />
		[ComponentModel.Category("Operation"), ComponentModel.Description("DrawOptions constructor.")]

		public DrawOptions()
		{
			// Reset assigns every backing field, including a new empty mPoints list; without it
			// AddPoints and Reset(DrawOptions) would call into a null list.
			this.Reset();
		}

		/// <include file='ImageGlue7.xml' path='IG/Drawing/DrawOptions/class/construct[@type="Canvas"]/*' />
		[ComponentModel.Category("Operation"), ComponentModel.Description("DrawOptions constructor.")]
		public DrawOptions(Canvas inCanvas)
		{
			// Reset(Canvas) reads the canvas's properties at once, so inCanvas must not be null.
			this.Reset(inCanvas);
		}

		/// <include file='ImageGlue7.xml' path='IG/Drawing/DrawOptions/class/construct[@type="(void,bool)"]/*' />
		[ComponentModel.Category("Operation"), ComponentModel.Description("DrawOptions constructor.")]
		public DrawOptions(bool inTransparency)
		{
			this.Reset();
			// Transparency is set after Reset because Reset writes false into it.
			this.Transparency = inTransparency;
		}

		/// <include file='ImageGlue7.xml' path='IG/Drawing/DrawOptions/class/construct[@type="(Canvas,bool)"]/*' />
		[ComponentModel.Category("Operation"), ComponentModel.Description("DrawOptions constructor.")]
		public DrawOptions(Canvas inCanvas, bool inTransparency)
		{
			this.Reset(inCanvas);
			this.Transparency = inTransparency;
		}
		
		/// <include file='ImageGlue7.xml' path='IG/Drawing/DrawOptions/class/construct[@type="(void,ShapeDrawingType)"]/*' />
		[ComponentModel.Category("Operation"), ComponentModel.Description("DrawOptions constructor.")]
		public DrawOptions(DrawOptions.ShapeDrawingType inShapeDrawingType)
		{
			this.Reset();
			// As with transparency, the shape type is applied after Reset, which sets it to Both.
			this.ShapeDrawing = inShapeDrawingType;
		}

		/// <include file='ImageGlue7.xml' path='IG/Drawing/DrawOptions/class/construct[@type="(Canvas,ShapeDrawingType)"]/*' />
		[ComponentModel.Category("Operation"), ComponentModel.Description("DrawOptions constructor.")]
		public DrawOptions(Canvas inCanvas, DrawOptions.ShapeDrawingType inShapeDrawingType)
		{
			this.Reset(inCanvas);
			this.ShapeDrawing = inShapeDrawingType;
		}
	#endregion

	#region Properties
		/// <include file='ImageGlue7.xml' path='IG/Drawing/DrawOptions/transform/*' />
		[ComponentModel.Category("Settings"), ComponentModel.Description("A geometric transformation for placing the object on the canvas.")]
		public XTransform Transform
		{
			get
			{ 
				// There is no setter, so callers change the transform in place. Reset swaps in a
				// new XTransform, so a reference taken before a Reset no longer belongs to these
				// options.
				return this.mTransform; 
			}
		}

		/// <include file='ImageGlue7.xml' path='IG/Drawing/DrawOptions/limit/*' />
		[ComponentModel.Category("Settings"), ComponentModel.Description("The image size limit, after transformation.")]
		public System.Drawing.Size? Limit
		{
			get { return this.mLimit; }
			set {
				// A limit with both dimensions zero is rejected. One zero dimension is allowed:
				// LimitRect and SetDocRect check only dimensions greater than zero, so Size(200,
				// 0) limits the width alone. Null removes the limit.
				if (value.HasValue) {
					if (value.Value.Width == 0) {
						if (value.Value.Height == 0) {
							throw IGException.Create(ManifestStrings.ResolveString(-42394743));
						}
					}
				}
				this.mLimit = value;
			}
		}

		/// <include file='ImageGlue7.xml' path='IG/Drawing/DrawOptions/penSize/*' />
		[ComponentModel.Category("Settings"), ComponentModel.Description("The width of the pen in pixels.")]
		public int PenSize
		{
			get { return this.mPenSize; }
			set { this.mPenSize = value; }
		}

		/// <include file='ImageGlue7.xml' path='IG/Drawing/DrawOptions/penColor/*' />
		[ComponentModel.Category("Settings"), ComponentModel.Description("The pen color.")]
		public XColor PenColor
		{
			get { return this.mPenColor; }
			set { this.mPenColor = value; }
		}

		/// <include file='ImageGlue7.xml' path='IG/Drawing/DrawOptions/paintColor/*' />
		[ComponentModel.Category("Settings"), ComponentModel.Description("The paint color.")]
		public XColor PaintColor
		{
			get { return this.mPaintColor; }
			set { this.mPaintColor = value; }
		}

		/// <include file='ImageGlue7.xml' path='IG/Drawing/DrawOptions/pattern/*' />
		[ComponentModel.Category("Settings"), ComponentModel.Description("The fill pattern to be used when painting.")]
		public XImage Pattern
		{
			get { return this.mPattern; }
			set { this.mPattern = value; }
		}
		
		/// <include file='ImageGlue7.xml' path='IG/Drawing/DrawOptions/hAlign/*' />
		[ComponentModel.Category("Settings"), ComponentModel.Description("The object horizontal alignment.")]
		public double HAlign
		{
			// Used with VAlign by the GetRect overloads, as AlignTo arguments, when a box without
			// an explicit Pos is smaller than the box it is fitted into.
			get { return this.mHAlign; }
			set { this.mHAlign = value; }
		}

		/// <include file='ImageGlue7.xml' path='IG/Drawing/DrawOptions/vAlign/*' />
		[ComponentModel.Category("Settings"), ComponentModel.Description("The object vertical alignment.")]
		public double VAlign
		{
			get { return this.mVAlign; }
			set { this.mVAlign = value; }
		}

		/// <include file='ImageGlue7.xml' path='IG/Drawing/DrawOptions/transparency/*' />
		[ComponentModel.Category("Settings"), ComponentModel.Description("Whether to use transparency when drawing.")]
		public bool Transparency
		{
			get { return this.mTransparency; }
			set { this.mTransparency = value; }
		}
		
		/// <include file='ImageGlue7.xml' path='IG/Drawing/DrawOptions/shapeDrawing/*' />
		[ComponentModel.Category("Settings"), ComponentModel.Description("The drawing type for shapes.")]
		public ShapeDrawingType ShapeDrawing
		{
			get { return this.mShapeDrawing; }
			set { this.mShapeDrawing = value; }
		}
		
		/// <include file='ImageGlue7.xml' path='IG/Drawing/DrawOptions/cornerSize/*' />
		[ComponentModel.Category("Settings"), ComponentModel.Description("The size of the rounded corners, for drawing rectangles.")]
		public System.Drawing.Size CornerSize
		{
			// Reset sets this to 16 by 16 pixels.
			get { return this.mCornerSize; }
			set { this.mCornerSize = value; }
		}

		/// <include file='ImageGlue7.xml' path='IG/Drawing/DrawOptions/imageFit/*' />
		[ComponentModel.Category("Settings"), ComponentModel.Description("How to fit an image on a Canvas.")]
		public DrawOptions.ImageFitType ImageFit
		{
			get { return this.mImageFit; }
			set { this.mImageFit = value; }
		}
		
		/// <include file='ImageGlue7.xml' path='IG/Drawing/DrawOptions/colorspace/*' />
		[ComponentModel.Category("Settings"), ComponentModel.Description("The image color space.")]
		public ColorSpaceType? ColorSpace
		{
			get { return this.mColorSpace; }
			set { this.mColorSpace = value; }
		}

		/// <include file='ImageGlue7.xml' path='IG/Drawing/DrawOptions/interpolation/*' />
		[ComponentModel.Category("Settings"), ComponentModel.Description("The interpolation type for resizing images.")]
		public InterpolationType? Interpolation
		{
			get { return this.mInterpolation; }
			set { this.mInterpolation = value; }
		}

		/// <include file='ImageGlue7.xml' path='IG/Drawing/DrawOptions/selection/*' />
		[ComponentModel.Category("Settings"), ComponentModel.Description("The selected portion of the image.")]
		public XRect Selection
		{
			get { return this.mSelection; }
			set { this.mSelection = value; }
		}

		/// <include file='ImageGlue7.xml' path='IG/Drawing/DrawOptions/hRes/*' />
		[ComponentModel.Category("Settings"), ComponentModel.Description("The image horizontal resolution in dpi.")]
		public double? HRes
		{
			get { return this.mHRes; }
			// Each non-null value is run through ReadOptions.ToPixelSize before it is stored, so
			// the getter can return a different number than was set. Null is stored unchanged.
			set { this.mHRes = value.HasValue ? ReadOptions.ToPixelSize(value.Value) : value; }
		}

		/// <include file='ImageGlue7.xml' path='IG/Drawing/DrawOptions/vRes/*' />
		[ComponentModel.Category("Settings"), ComponentModel.Description("The image vertical resolution in dpi.")]
		public double? VRes
		{
			get { return this.mVRes; }
			// Converted in the same way as HRes.
			set { this.mVRes = value.HasValue ? ReadOptions.ToPixelSize(value.Value) : value; }
		}

		/// <include file='ImageGlue7.xml' path='IG/Drawing/DrawOptions/autoRotate/*' />
		[ComponentModel.Category("Settings"), ComponentModel.Description("Whether to rotate images automatically.")]
		public bool AutoRotate
		{
			get { return this.mAutoRotate; }
			set { this.mAutoRotate = value; }
		}

		/// <include file='ImageGlue7.xml' path='IG/Drawing/DrawOptions/renderingIntent/*' />
		[ComponentModel.Category("Settings"), ComponentModel.Description("The rendering intent for converting colors.")]
		public DrawOptions.RenderingIntentType RenderingIntent
		{
			get { return this.mRenderingIntent; }
			set { this.mRenderingIntent = value; }
		}
	
		/// <include file='ImageGlue7.xml' path='IG/Drawing/DrawOptions/tiffAlphaChannel/*' />
		[ComponentModel.Category("Settings"), ComponentModel.Description("The TIFF alpha channel.")]
		public int TiffAlphaChannel
		{
			get { return this.mTiffAlphaChannel; }
			set { this.mTiffAlphaChannel = value; }
		}
	
		/// <include file='ImageGlue7.xml' path='IG/Drawing/DrawOptions/tiffAlphaChannel/*' />
		[ComponentModel.Category("Settings"), ComponentModel.Description("The TIFF alpha channel.")]
		public bool UseClippingPath
		{
			get { return this.mUseClippingPath; }
			set { this.mUseClippingPath = value; }
		}

		/// <include file='ImageGlue7.xml' path='IG/Drawing/DrawOptions/textColor/*' />
		[ComponentModel.Category("Settings"), ComponentModel.Description("The color used for drawing text.")]
		public XColor TextColor
     	{
     		get { return this.mTextColor; }
     		set { this.mTextColor = value; }
     	}
	
		/// <include file='ImageGlue7.xml' path='IG/Drawing/DrawOptions/language/*' />
		[ComponentModel.Category("Settings"), ComponentModel.Description("The text language.")]
		public string Language
		{
			get { return this.mLanguage; }
			set { this.mLanguage = value; }
		}

		/// <include file='ImageGlue7.xml' path='IG/Drawing/DrawOptions/textFont/*' />
		[ComponentModel.Category("Settings"), ComponentModel.Description("The text font.")]
		public string TextFont
		{
			get { return this.mTextFont; }
			set { this.mTextFont = value; }
		}
	
		/// <include file='ImageGlue7.xml' path='IG/Drawing/DrawOptions/textStyle/*' />
		[ComponentModel.Category("Settings"), ComponentModel.Description("The style of font used for drawing text.")]
		public string TextStyle
		{
			get { return this.mTextStyle; }
			set { this.mTextStyle = value; }
		}
	
		/// <include file='ImageGlue7.xml' path='IG/Drawing/DrawOptions/textSize/*' />
		[ComponentModel.Category("Settings"), ComponentModel.Description("The point size of the font used for drawing text.")]
		public int TextSize
		{
			get { return this.mTextSize; }
			set { this.mTextSize = value; }
		}
	
		/// <include file='ImageGlue7.xml' path='IG/Drawing/DrawOptions/textHAlign/*' />
		[ComponentModel.Category("Settings"), ComponentModel.Description("The text horizontal alignment.")]
		public double TextHAlign
		{
			get { return this.mTextHAlign; }
			set { this.mTextHAlign = value; }
		}

		/// <include file='ImageGlue7.xml' path='IG/Drawing/DrawOptions/textVAlign/*' />
		[ComponentModel.Category("Settings"), ComponentModel.Description("The text vertical alignment.")]
		public double TextVAlign
		{
			get { return this.mTextVAlign; }
			set { this.mTextVAlign = value; }
		}

		/// <include file='ImageGlue7.xml' path='IG/Drawing/DrawOptions/kerning/*' />
		[ComponentModel.Category("Settings"), ComponentModel.Description("The spacing between characters.")]
		public double Kerning
		{
			get { return this.mKerning; }
			set { this.mKerning = value; }
		}

		/// <include file='ImageGlue7.xml' path='IG/Drawing/DrawOptions/offset/*' />
		[ComponentModel.Category("Settings"), ComponentModel.Description("The vertical offset for text drawn over a line.")]
		public double Offset
		{
			get { return this.mOffset; }
			set {
				// Clamps to the range -100 to 100: 250 is stored as 100 and -130 as -100. A NaN
				// fails the comparison and is stored as NaN.
				if (Math.Abs(value) > 100) {
					value = (value > 0) ? 100 : -100;
				}
				this.mOffset = value;
			}
		}

		/// <include file='ImageGlue7.xml' path='IG/Drawing/DrawOptions/justification/*' />
		[ComponentModel.Category("Settings"), ComponentModel.Description("The text justification.")]
		public double Justification
		{
			get { return this.mJustification; }
			// Clamps to the range 0 to 1: 1.5 is stored as 1 and -0.2 as 0. A NaN fails the first
			// test and is stored as 0.
			set { this.mJustification = (value >= 0d) ? ((value <= 1d) ? value : 1d) : 0d; }
		}
			
		/// <include file='ImageGlue7.xml' path='IG/Drawing/DrawOptions/textDirection/*' />
		[ComponentModel.Category("Settings"), ComponentModel.Description("The default reading direction for text..")]
		public TextDirectionType TextDirection
		{
			get { return this.mTextDirection; }
			set { this.mTextDirection = value; }
		}
	#endregion

	#region Function Members
		/// <include file='ImageGlue7.xml' path='IG/Drawing/DrawOptions/reset/*' />
		[ComponentModel.Category("Operation"), ComponentModel.Description("Reset the draw options to their default values.")]
		public void Reset()
		{
			// Pin, limit, position and size start as null, which means no pin, no limit and no
			// explicit placement to the geometry methods below.
			this.mPin = null;
			this.mLimit = null;
			this.mPos = null;
			this.mSize = null;
			// A new transform is created, not reset in place, so a transform shared through Clone
			// or the Transform getter is not changed by a later Reset.
			this.mTransform = new XTransform();
			this.mTransform.MirrorToPDF = true;
			this.mPenSize = 1;
			this.mPenColor = new XColor(Canvas.DEFAULT_PENCOLOR);
			this.mPaintColor = new XColor(Canvas.DEFAULT_PAINTCOLOR);
			this.mPattern = null;
			this.mHAlign = 0d;
			this.mVAlign = 0d;
			this.mTransparency = false;
			this.mShapeDrawing = ShapeDrawingType.Both;
			this.mCornerSize = new System.Drawing.Size(16, 16);
			// A new list, so points held by an earlier state or another instance are never shared.
			this.mPoints = new List<Vector2>();
			this.mImageFit = ImageFitType.None;
			this.mSelection = new XRect();
			this.mHRes = null;
			this.mVRes = null;
			this.mAutoRotate = true;
			this.mRgbIccProfile = string.Empty;
			this.mGrayIccProfile = string.Empty;
			this.mCmykIccProfile = string.Empty;
			this.mRenderingIntent = RenderingIntentType.Perceptual;
			this.mTiffAlphaChannel = 0;
			this.mUseClippingPath = false;
			this.mWorkingDir = string.Empty;
			this.mColorSpace = null;
			// Interpolation is nullable, but Reset gives it Auto instead of null.
			this.mInterpolation = InterpolationType.Auto;
			this.mRenderingMode = RenderingModeType2.Normal;
			// The default language, font and charset are resolved from the manifest strings, not
			// written here as literals.
			this.mLanguage = ManifestStrings.ResolveString(-42394916);
			this.mTextFont = ManifestStrings.ResolveString(-42188069);
			this.mTextHAlign = 0d;
			this.mTextVAlign = 0d;
			this.mKerning = 0d;
			this.mOffset = 0d;
			this.mTextColor = new XColor(Canvas.DEFAULT_TEXTCOLOR);
			this.mTextStyle = string.Empty;
			this.mTextSize = 10;
			this.mCodePage = 0;
			this.mTextCharset = ManifestStrings.ResolveString(-42023490);
			this.mJustification = 0d;
			this.mTextDirection = TextDirectionType.Default;
			// Auto mode lets ResizeTheCanvas size a canvas whose width or height is zero.
			this.mResizeCanvas = ResizeCanvasType.Auto;
		}

		/// <include file='ImageGlue7.xml' path='IG/Drawing/DrawOptions/reset/*' />
		[ComponentModel.Category("Operation"), ComponentModel.Description("Reset the draw options to their default values.")]
		public void Reset(Canvas inCanvas)
		{
			// Defaults come first, so every property the canvas does not supply (transform, limit,
			// points, fit, colour management, kerning and so on) keeps its default value.
			this.Reset();
			this.Pattern = inCanvas.Pattern;
			// The colours are passed through new XColor constructors instead of being assigned
			// directly; the pattern is assigned as is.
			this.PaintColor = new XColor(inCanvas.PaintColor);
			this.PenColor = new XColor(inCanvas.PenColor);
			this.PenSize = inCanvas.PenSize;
			this.HAlign = inCanvas.HAlign;
			this.VAlign = inCanvas.VAlign;
			this.TextColor = new XColor(inCanvas.TextColor);
			this.TextStyle = inCanvas.TextStyle;
			this.TextSize = inCanvas.TextSize;
			// Language and font are written to the fields directly; their setters do no checking,
			// so the result is the same.
			this.mLanguage = inCanvas.Language;
			this.mTextFont = inCanvas.TextFont;
		}

		/// <include file='ImageGlue7.xml' path='IG/Drawing/DrawOptions/reset/*' />
		[ComponentModel.Category("Operation"), ComponentModel.Description("Reset the draw options to their default values.")]
		public void Reset(DrawOptions inOptions)
		{
			// Reset runs first, so the transform starts as identity and the point list is new and
			// empty before anything is copied in.
			this.Reset();

			// Pre-combining with the source matrix on a fresh identity transform reproduces it; an
			// identity source is skipped because it would change nothing.
			if (!inOptions.Transform.IsIdentity) {
				this.Transform.PreCombine(inOptions.Transform);
			}

			// Pin and Pos are rebuilt as new Vector2 objects from the source's values. A null
			// source stays null.
			this.Pin = (inOptions.Pin != null) ? new Vector2(inOptions.Pin) : null;
			// Goes through the Limit setter's check, which any value held by the source has
			// already passed.
			this.Limit = inOptions.Limit;
			this.Pos = (inOptions.Pos != null) ? new Vector2(inOptions.Pos) : null;
			this.Size = inOptions.Size;
			this.PenSize = inOptions.PenSize;
			this.PenColor = new XColor(inOptions.PenColor);
			this.PaintColor = new XColor(inOptions.PaintColor);
			this.Pattern = inOptions.Pattern;
			this.HAlign = inOptions.HAlign;
			this.VAlign = inOptions.VAlign;
			this.Transparency = inOptions.Transparency;
			this.ShapeDrawing = inOptions.ShapeDrawing;
			this.CornerSize = inOptions.CornerSize;
			// The list is refilled element by element, so this instance and the source keep
			// separate lists.
			this.Points.Clear();
			this.Points.AddRange(inOptions.Points);
			this.ImageFit = inOptions.ImageFit;
			this.Selection = new XRect(inOptions.Selection);
			this.HRes = inOptions.HRes;
			this.VRes = inOptions.VRes;
			this.AutoRotate = inOptions.AutoRotate;
			this.RgbIccProfile = inOptions.RgbIccProfile;
			this.GrayIccProfile = inOptions.GrayIccProfile;
			this.CmykIccProfile = inOptions.CmykIccProfile;
			this.RenderingIntent = inOptions.RenderingIntent;
			this.TiffAlphaChannel = inOptions.TiffAlphaChannel;
			this.UseClippingPath = inOptions.UseClippingPath;
			this.WorkingDir = inOptions.WorkingDir;
			this.ColorSpace = inOptions.ColorSpace;
			this.Interpolation = inOptions.Interpolation;
			// RenderingMode is set after Transparency, so a Transparent or TransparentMask mode
			// forces Transparency to true whatever value was copied above.
			this.RenderingMode = inOptions.RenderingMode;

			this.Language = inOptions.Language;
			this.TextFont = inOptions.TextFont;
			this.TextHAlign = inOptions.TextHAlign;
			this.TextVAlign = inOptions.TextVAlign;
			this.Kerning = inOptions.Kerning;
			// Offset and Justification go through their clamping setters; values read from another
			// instance are already in range.
			this.Offset = inOptions.Offset;
			this.TextColor = new XColor(inOptions.TextColor);
			this.TextStyle = inOptions.TextStyle;
			this.TextSize = inOptions.TextSize;
			this.CodePage = inOptions.CodePage;
			this.TextCharset = inOptions.TextCharset;
			this.Justification = inOptions.Justification;
			this.TextDirection = inOptions.TextDirection;
			this.ResizeCanvas = inOptions.ResizeCanvas;
		}

		/// <include file='ImageGlue7.xml' path='IG/Drawing/DrawOptions/clone/*' />
		[ComponentModel.Category("Operation"), ComponentModel.Description("Make a deep copy of this object.")]
		public object Clone()
		{
			// A deep copy made by a default construction plus Reset(this); the result is typed as
			// object, so callers must cast it.
			DrawOptions retVal = new DrawOptions();
			retVal.Reset(this);
			return retVal;
		}
		

		internal void AddPoints(IEnumerable<Vector2> inPoints)
		{
            // Appends to the list without clearing it, so repeated calls add up.
            Points.AddRange(inPoints);
		}

		internal void AddPoints(IEnumerable<XPoint> inPoints)
		{
			foreach (var pt in inPoints) {
                Points.Add(pt.Convert());
            }
		}

		internal void AddPoints(IEnumerable<double> inPointCoords)
		{
			// Reads the numbers as flattened x, y pairs: {1, 2, 3, 4} gives (1, 2) and (3, 4).
			// With an odd count such as {1, 2, 3}, (1, 2) is added and the exception is thrown on
			// the missing y, so pairs read before the throw stay in the list.
			IEnumerator<double> e = inPointCoords.GetEnumerator();
			while (e.MoveNext()) {
				double x = e.Current;
				if (!e.MoveNext()) { throw IGException.Create(ManifestStrings.ResolveString(-42394677)); }
				double y = e.Current;
				mPoints.Add(new Vector2(x, y));
			}
		}

		internal bool TransformRect(BoundingBox inRect)
		{
			// Maps the box onto itself in place; the return value tells the caller whether the box
			// changed at all.
			if (!mTransform.IsIdentity) {
				Transform.Map(inRect, inRect);
				return true;
			}
			return false;
		}

		internal bool LimitRect(BoundingBox inRect)
		{
			// Order matters: the transform is applied first, then the pin moves the box's top-left
			// corner onto the pin, then the width limit and height limit scale the box with its
			// aspect ratio kept.
			TransformRect(inRect);
			if (Pin != null) {
				inRect.Offset(Pin.GetX() - inRect.GetLeft(), Pin.GetY() - inRect.GetTop());
			}
			if (Limit.HasValue) {
				if (Limit.Value.Width > 0) {
					if (inRect.GetWidth() > Limit.Value.Width) {
						// The factor is taken before the width is overwritten, so the height
						// scales by the same ratio. For 400 by 200 with a 300 by 50 limit: the
						// width step gives 300 by 150, then the height step uses factor 50/150 and
						// gives 100 by 50.
						double newFactor = Limit.Value.Width / inRect.GetWidth();
						inRect.SetWidth(Limit.Value.Width);
						inRect.SetHeight(newFactor * inRect.GetHeight());
					}
				}
			}
			if (Limit.HasValue) {
				if (Limit.Value.Height > 0) {
					if (inRect.GetHeight() > Limit.Value.Height) {
						double newFactor = Limit.Value.Height / inRect.GetHeight();
						inRect.SetHeight(Limit.Value.Height);
						inRect.SetWidth(newFactor * inRect.GetWidth());
					}
				}
			}
			// Always returns true, whether or not the box was changed.
			return true;
		}

		internal BoundingBox GetRect(BoundingBox inNatRect, BoundingBox inFitRect, ImageFitType inFit)
		{
			// Chooses how the natural box is placed in the fit box. None keeps the natural size,
			// AspectRatio (also named Scale) scales it with its proportions kept, and Stretch and
			// any other value fill the fit box.
			switch (inFit) {
				case ImageFitType.None:
					return GetRect(inNatRect, inFitRect);

				case ImageFitType.AspectRatio:
					// The target box comes from Pos and Size, with the fit box filling in any
					// dimension they leave at zero.
					BoundingBox retVal = GetRect(inFitRect);
					// keep the aspect ratio, but possibly expand the image beyond the fit Rect
					inNatRect.FitTo(retVal, true);
					// move the rectangle...
					if (Pos == null) {
						// if the natural size is smaller than the fit size, then align within the fit Rect
						if (inNatRect.GetWidth() < inFitRect.GetWidth() || inNatRect.GetHeight() < inFitRect.GetHeight()) {
							// inNatRect is changed in place and returned, so the caller's box
							// itself is placed.
							inNatRect.AlignTo(inFitRect, HAlign, VAlign);
						}
					} else { // ...or to it's set position
						// With an explicit position the box is shifted by Pos and not aligned; the
						// shift is added to wherever FitTo left the box.
						inNatRect.Offset(Pos.GetX(), Pos.GetY());
					}
					return inNatRect;

				case ImageFitType.Stretch:
				default:
					// Stretch ignores the natural box and uses Pos and Size, filling missing
					// dimensions from the fit box.
					retVal = GetRect(inFitRect);
					// and align within the fit Rect
					if (Pos == null) {
						if (retVal.GetWidth() < inFitRect.GetWidth() || retVal.GetHeight() < inFitRect.GetHeight()) {
							retVal.AlignTo(new BoundingBox(inFitRect), HAlign, VAlign);
						}
					}
					return retVal;
			}
		}
		
		internal BoundingBox GetRect(Vector2 inFitSize)
		{
			// Builds both boxes from the same size, so a missing dimension is taken from that size
			// and alignment is done within a box of that size.
			return GetRect(new BoundingBox(inFitSize.GetX(), inFitSize.GetY()), new BoundingBox(inFitSize.GetX(), inFitSize.GetY()));
		}
	
		internal BoundingBox GetRect(BoundingBox inNatRect, BoundingBox inFitRect)
		{
			// The natural box fills in whatever Pos and Size leave at zero. Alignment happens only
			// when no Pos is set and the result is smaller than the fit box in at least one
			// dimension.
			BoundingBox retVal = GetRect(inNatRect);
			// align within the fit Rect
			if (Pos == null) {
				if (retVal.GetWidth() < inFitRect.GetWidth() || retVal.GetHeight() < inFitRect.GetHeight()) {
					// AlignTo receives a new box built from inFitRect, not the caller's own
					// instance.
					retVal.AlignTo(new BoundingBox(inFitRect), HAlign, VAlign);
				}
			}
			return retVal;
		}

		internal BoundingBox GetRect(BoundingBox inSubstituteRect)
		{
			// Both dimensions zero: the substitute box is used at Pos's offset. One dimension
			// zero: it is derived from the other in the substitute's proportions. Size (200, 0)
			// with a 400 by 300 substitute gives height 300 * 200 / 400 = 150.
			BoundingBox retVal = GetRect();
			if (retVal.GetWidth() == 0 && retVal.GetHeight() == 0) {
				BoundingBox tempRect = new BoundingBox(inSubstituteRect);
				tempRect.Offset(retVal.GetLeft(), retVal.GetTop());
				retVal = tempRect;
			} else if (retVal.GetHeight() == 0) {
				retVal.SetHeight(inSubstituteRect.GetHeight() * retVal.GetWidth() / inSubstituteRect.GetWidth());
			} else if (retVal.GetWidth() == 0) {
				retVal.SetWidth(inSubstituteRect.GetWidth() * retVal.GetHeight() / inSubstituteRect.GetHeight());
			}
			return retVal;
		}

		internal BoundingBox GetRect()
		{
			// A Pos with no Size leaves width and height at zero, which is the signal
			// GetRect(BoundingBox) uses to take the substitute's size.
			BoundingBox retVal = new BoundingBox();
			if (Pos != null) {
				retVal.SetLeft(Pos.GetX());
				retVal.SetTop(Pos.GetY());
				retVal.SetWidth(0);
				retVal.SetHeight(0);
			}
			if (Size != null) {
				retVal.SetWidth(Size.GetX());
				retVal.SetHeight(Size.GetY());
			}
			return retVal;
		}

		internal void SetDocRect(Canvas inCanvas, BoundingBox inRect)
		{
			// Loads the transform into the document matrix and the box, converted by
			// CoordinateTransform, into the draw rectangle. The pin and limit steps below then
			// adjust the matrix.
			inCanvas.Doc.Matrix.StringForm = mTransform.PdfTransformString;
			inCanvas.Doc.DrawRectangle.Text = CoordinateTransform.LoadTransform(inRect.GetString()).Text;

			// get pin shift
			if (Pin != null) {
				PointD2 pinSize;
				// The pin is turned into document coordinates; the matrix is then moved so that
				// the transformed box's left and top land on the pin.
				pinSize = CoordinateTransform.ToPoint(Pin.GetX(), Pin.GetY());
				XRect2 bRect = new XRect2();
				inCanvas.Doc.Matrix.TransformRectTo(inCanvas.Doc.DrawRectangle.Left, inCanvas.Doc.DrawRectangle.Bottom, inCanvas.Doc.DrawRectangle.Right, inCanvas.Doc.DrawRectangle.Top, bRect);
				inCanvas.Doc.Matrix.Translate(pinSize.X - bRect.Left, pinSize.Y - bRect.Top);
			}
			// limit size
			if (mLimit.HasValue) {
                // Scaling is centred on the pin, or on the origin when there is no pin, so a
                // pinned corner stays where the step above put it.
                PointD2 pinSize = (Pin == null) ? CoordinateTransform.ToPoint(0d, 0d) : CoordinateTransform.ToPoint(Pin.GetX(), Pin.GetY());
                XRect2 bRect = new XRect2();
				inCanvas.Doc.Matrix.TransformRectTo(inCanvas.Doc.DrawRectangle.Left, inCanvas.Doc.DrawRectangle.Bottom, inCanvas.Doc.DrawRectangle.Right, inCanvas.Doc.DrawRectangle.Top, bRect);
				if (Limit.Value.Width > 0) {
					if (bRect.Width > Limit.Value.Width) {
						double newFactor = Limit.Value.Width / bRect.Width;
						inCanvas.Doc.Matrix.Magnify(newFactor, newFactor, pinSize.X, pinSize.Y);
						// The box is measured again after the width scaling so the height test
						// sees the new size. For 800 by 400 with a 200 by 200 limit, the width
						// step gives 200 by 100 and the height test then passes. With the old 400
						// the height would be scaled a second time.
						inCanvas.Doc.Matrix.TransformRectTo(inCanvas.Doc.DrawRectangle.Left, inCanvas.Doc.DrawRectangle.Bottom, inCanvas.Doc.DrawRectangle.Right, inCanvas.Doc.DrawRectangle.Top, bRect);
					}
				}
				if (Limit.Value.Height > 0) {
					if (bRect.Height > Limit.Value.Height) {
						double newFactor = Limit.Value.Height / bRect.Height;
						inCanvas.Doc.Matrix.Magnify(newFactor, newFactor, pinSize.X, pinSize.Y);
					}
				}
			}
		}

		internal static void SetTextSize(TextStyle3 textStyle, double size)
		{
			try {
				// Converts points to pixels at 96 per 72, so 12 points becomes 16. Any failure is
				// rethrown as an IGException.
				textStyle.Size = size * 96d / 72d;
			} catch (Exception e) {
				throw IGException.Transcode(e, false);
			}
		}

		internal static void SetFontTextStyle(TextStyle3 textStyle, string fontTextStyle)
		{
			// A null style leaves the text style unchanged.
			try {
				if (fontTextStyle == null) {
					return;
				}
				// A non-null value clears all four flags first, so an empty string turns every one
				// off and each call replaces the style instead of adding to it.
				textStyle.Bold = false;
				textStyle.Italic = false;
				textStyle.Underline = false;
				textStyle.Strikethrough = false;
				string[] styles = fontTextStyle.Split(',');
				foreach (string s in styles) {
                    // Tokens are split on commas, trimmed, and matched without regard to case
                    // against four resolved style names; unknown tokens are ignored.
                    string sx = s.Trim();
                    if (GeneralUtilities.EqualsIgnoreCase(sx, ManifestStrings.ResolveString(-42056922))) { textStyle.Bold = true; }
                    else if (GeneralUtilities.EqualsIgnoreCase(sx, ManifestStrings.ResolveString(-42056899))) { textStyle.Italic = true; }
                    else if (GeneralUtilities.EqualsIgnoreCase(sx, ManifestStrings.ResolveString(-42056946))) { textStyle.Underline = true; }
                    else if (GeneralUtilities.EqualsIgnoreCase(sx, ManifestStrings.ResolveString(-42394826))) { textStyle.Strikethrough = true; }
				}
			} catch (Exception e) {
				throw IGException.Transcode(e, false);
			}
		}

		internal void ResizeTheCanvas(Canvas inCanvas, BoundingBox inRect)
		{
			// Passes left + right and top + bottom as the size, so a box at left 10, top 20, right
			// 110, bottom 70 gives (120, 90).
			ResizeTheCanvas(inCanvas, new Vector2(inRect.GetLeft() + inRect.GetRight(), inRect.GetTop() + inRect.GetBottom()));
		}

		internal void ResizeTheCanvas(Canvas inCanvas, Vector2 inSize)
		{
			// Always passes false for inColorCanvas and discards the result.
			ResizeTheCanvas(inCanvas, inSize, false);
		}

		internal bool ResizeTheCanvas(Canvas inCanvas, Vector2 inSize, bool inColorCanvas)
		{
			bool retVal = false;
			// The None mode leaves the canvas alone and reports false.
			if (ResizeCanvas == ResizeCanvasType.None) {
				return retVal;
			}
			if (ResizeCanvas == ResizeCanvasType.Minimum) {
				// Minimum raises each dimension to at least 256 by changing the caller's vector in
				// place: 100 by 400 becomes 256 by 400.
				if (inSize.GetX() < 256d) { inSize.SetX(256); }
				if (inSize.GetY() < 256d) { inSize.SetY(256); }
			}
			// Only a dimension that is zero is set; a canvas that already has both a width and a
			// height is never resized here.
			if (inCanvas.Width == 0 || inCanvas.Height == 0) {
				// The result is true if either SetWidth or SetHeight reports true.
				if (inCanvas.Width == 0) { retVal |= inCanvas.SetWidth(inSize.GetX(), inColorCanvas); }
				if (inCanvas.Height == 0) { retVal |= inCanvas.SetHeight(inSize.GetY(), inColorCanvas); }
			}
			return retVal;
		}	

		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		internal Vector2 Pos
		{
			// Null means no explicit position; the GetRect overloads then align the box instead of
			// offsetting it.
			get { return this.mPos; }	
			set { this.mPos = value; }	
		}

		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		internal Vector2 Size
		{
			// Null, or a zero component, lets GetRect(BoundingBox) take the missing size from a
			// substitute box.
			get	{ return this.mSize; }	
			set { this.mSize = value; }	
		}

		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		internal BoundingBox Rect
		{
			// The getter uses 0 for any missing position or size. The setter always sets Pos, but
			// sets Size only when width or height is positive, so assigning a zero-size box keeps
			// the previous Size.
			get	{ return new BoundingBox(this.mPos != null ? this.mPos.GetX() : 0d, this.mPos != null ? this.mPos.GetY() : 0d, this.mSize != null ? this.mSize.GetX() : 0d, this.mSize != null ? this.mSize.GetY() : 0d); }
			set	{ 
				mPos = new Vector2(value.GetLeft(), value.GetTop());
				if (value.GetWidth() > 0d || value.GetHeight() > 0d) {
                    mSize = new Vector2(value.GetWidth(), value.GetHeight()); 
                }
			}
		}

		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		internal List<Vector2> Points
		{
			// The setter replaces the list; Reset(DrawOptions) and AddPoints work on whatever list
			// is held at that time.
			get { return this.mPoints; }	
			set { this.mPoints = value;	}
		}

		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		internal Vector2 Pin
		{
			// Null means no pin; LimitRect and SetDocRect then skip the pin step, and SetDocRect
			// scales around the origin.
			get { return this.mPin; }	
			set { this.mPin = value; }	
		}

		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		internal RenderingModeType2 RenderingMode
		{
			get { return this.mRenderingMode; }	
			// Transparent and TransparentMask force Transparency to true; other modes leave
			// Transparency as it was instead of turning it off.
			set {
				mRenderingMode = value;
				if (mRenderingMode == RenderingModeType2.Transparent || mRenderingMode == RenderingModeType2.TransparentMask) {
					this.Transparency = true;
				}
			}	
		}

		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		internal string WorkingDir
		{
			get { return this.mWorkingDir; }
			set { this.mWorkingDir = value; }
		}

		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		internal string RgbIccProfile
		{
			get { return this.mRgbIccProfile; }
			set { this.mRgbIccProfile = value; }
		}

		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		internal string GrayIccProfile
		{
			get { return this.mGrayIccProfile; }
			set { this.mGrayIccProfile = value; }
		}

		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		internal string CmykIccProfile
		{
			get { return this.mCmykIccProfile; }
			set { this.mCmykIccProfile = value; }
		}

		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		internal int CodePage
		{
			// Reset sets this to 0; Reset(DrawOptions) copies it through.
			get { return this.mCodePage; }
			set { this.mCodePage = value; }
		}

		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		internal string TextCharset
		{
			get { return this.mTextCharset; }
			set { this.mTextCharset = value; }
		}
    #endregion

    #region Enum Types
		/// <include file='ImageGlue7.xml' path='IG/Drawing/DrawOptions/imageFit_enum/*' />
		[ComponentModel.Category("Settings"), ComponentModel.Description("How to fit an image into a Canvas.")]
		public enum ImageFitType
		{
            /// <include file='ImageGlue7.xml' path='IG/Drawing/DrawOptions/imageFit_enum/def[@name="ImageFitType.None"]/*' />
			None,
		
			/// <include file='ImageGlue7.xml' path='IG/Drawing/DrawOptions/imageFit_enum/def[@name="ImageFitType.Aspect"]/*' />
			AspectRatio,
			
			/// <include file='ImageGlue7.xml' path='IG/Drawing/DrawOptions/imageFit_enum/def[@name="ImageFitType.Stretch"]/*' />
			Stretch,

			// Scaled and centred within the target area (by the alignments): the aspect-ratio fit under the name callers use.
			Scale = AspectRatio
		}

		/// <include file='ImageGlue7.xml' path='IG/Drawing/DrawOptions/interpolation_enum/*' />
		[ComponentModel.Category("Settings"), ComponentModel.Description("The interpolation mode for resizing images.")]
		public enum InterpolationType
		{
			/// <include file='ImageGlue7.xml' path='IG/Drawing/DrawOptions/interpolation_enum/def[@name="InterpolationType.Auto"]/*' />...
			Auto,
					
			/// <include file='ImageGlue7.xml' path='IG/Drawing/DrawOptions/interpolation_enum/def[@name="InterpolationType.NearestNeighbor"]/*' />...
			NearestNeighbor = 0x01,

			/// <include file='ImageGlue7.xml' path='IG/Drawing/DrawOptions/interpolation_enum/def[@name="InterpolationType.Linear"]/*' />...
			Linear = 0x02,

			/// <include file='ImageGlue7.xml' path='IG/Drawing/DrawOptions/interpolation_enum/def[@name="InterpolationType.Cubic"]/*' />...
			Cubic = 0x04,
   
			/// <include file='ImageGlue7.xml' path='IG/Drawing/DrawOptions/interpolation_enum/def[@name="InterpolationType.Super"]/*' />...
			Super = 0x08,
			
			/// <include file='ImageGlue7.xml' path='IG/Drawing/DrawOptions/interpolation_enum/def[@name="InterpolationType.Lanczos"]/*' />...
			Lanczos = 0x10,

			// Bicubic: the cubic interpolation under the name callers use.
			Bicubic = Cubic
		}

		/// <include file='ImageGlue7.xml' path='IG/Drawing/DrawOptions/renderingIntent_enum/*' />
		[ComponentModel.Category("Settings"), ComponentModel.Description("The rendering intent for converting image colors.")]
		public enum RenderingIntentType
		{
			/// <include file='ImageGlue7.xml' path='IG/Drawing/DrawOptions/renderingIntent_enum/def[@name="RenderingIntent.Perceptual"]/*' />
			Perceptual,

			/// <include file='ImageGlue7.xml' path='IG/Drawing/DrawOptions/renderingIntent_enum/def[@name="RenderingIntent.RelativeColorimetric"]/*' />
			RelativeColorimetric,

			/// <include file='ImageGlue7.xml' path='IG/Drawing/DrawOptions/renderingIntent_enum/def[@name="RenderingIntent.Saturation"]/*' />
			Saturation,

			/// <include file='ImageGlue7.xml' path='IG/Drawing/DrawOptions/renderingIntent_enum/def[@name="RenderingIntent.AbsoluteColorimetric"]/*' />
			AbsoluteColorimetric
		}

		/// <include file='ImageGlue7.xml' path='IG/Drawing/DrawOptions/shapeDrawing_enum/*' />
		[ComponentModel.Category("Settings"), ComponentModel.Description("The drawing type for shapes: output, fill or both")]
		public enum ShapeDrawingType
		{
			/// <include file='ImageGlue7.xml' path='IG/Drawing/DrawOptions/shapeDrawing_enum/def[@name="ShapeDrawing.Both"]/*' />...
			Both = 0,
	
			/// <include file='ImageGlue7.xml' path='IG/Drawing/DrawOptions/shapeDrawing_enum/def[@name="ShapeDrawing.Draw"]/*' />...
			Draw,
	
			/// <include file='ImageGlue7.xml' path='IG/Drawing/DrawOptions/shapeDrawing_enum/def[@name="ShapeDrawing.Paint"]/*' />...
			Paint
		}

		/// <include file='ImageGlue7.xml' path='IG/Drawing/DrawOptions/textDirection_enum/*' />
		[ComponentModel.Category("Settings"), ComponentModel.Description("TextDirectionType Enumeration.")]
		public enum TextDirectionType
		{
			/// <include file='ImageGlue7.xml' path='IG/Drawing/DrawOptions/textDirection_enum/def[@name="TextDirectionType.Default"]/*' />...
			[ComponentModel.Category("Settings"), ComponentModel.Description("No preferred reading direction.")]
			Default,

			/// <include file='ImageGlue7.xml' path='IG/Drawing/DrawOptions/textDirection_enum/def[@name="TextDirectionType.LeftToRight"]/*' />...
			[ComponentModel.Category("Settings"), ComponentModel.Description("Prefer left to right reading direction (eg English).")]
			LeftToRight,

			/// <include file='ImageGlue7.xml' path='IG/Drawing/DrawOptions/textDirection_enum/def[@name="TextDirectionType.RightToLeft"]/*' />...
			[ComponentModel.Category("Settings"), ComponentModel.Description("Prefer right to left reading direction (eg Hebrew).")]
			RightToLeft
		}
	#endregion

	#region DataMembers
		/// <summary>
		/// Backing fields, all assigned by Reset, which every constructor calls. Reset sets mPin,
		/// mLimit, mPos, mSize, mPattern, mHRes, mVRes and mColorSpace to null; every other
		/// reference field gets an object or a string.
		/// </summary>
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		private XTransform mTransform;
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		private Vector2 mPin;
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		private System.Drawing.Size? mLimit;
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		private Vector2 mPos;
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		private Vector2 mSize;
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		private int mPenSize;
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		private XColor mPenColor;
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		private XColor mPaintColor;
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		private XImage mPattern;
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		private double mHAlign;
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		private double mVAlign;
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		private bool mTransparency;
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		private ShapeDrawingType mShapeDrawing;
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		private System.Drawing.Size mCornerSize;
		/// <summary>
		/// Reset always creates this list, and Reset(DrawOptions) fills it element by element, so
		/// instances do not share it.
		/// </summary>
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		private List<Vector2> mPoints;
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		private ImageFitType mImageFit;
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		private ColorSpaceType? mColorSpace;
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		private InterpolationType? mInterpolation;
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		private XRect mSelection;
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		private double? mHRes;
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		private double? mVRes;
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		private bool mAutoRotate;
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		private string mRgbIccProfile;
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		private string mGrayIccProfile;
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		private string mCmykIccProfile;
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		private RenderingIntentType mRenderingIntent;
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		private int mTiffAlphaChannel;
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		private bool mUseClippingPath;
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		private string mWorkingDir;
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		private RenderingModeType2 mRenderingMode;
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		private XColor mTextColor;
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		private string mLanguage;
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		private string mTextFont;
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		private string mTextStyle;
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		private int mTextSize;
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		private double mTextHAlign;
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		private double mTextVAlign;
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		private double mKerning;
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		private double mOffset;
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		private int mCodePage;
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		private string mTextCharset;
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		private double mJustification;
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		private TextDirectionType mTextDirection;
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		private ResizeCanvasType mResizeCanvas;

		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		internal ResizeCanvasType ResizeCanvas
		{
			// Read by ResizeTheCanvas: None skips resizing, Minimum enforces at least 256 in each
			// dimension, and other modes set zero dimensions to the size given.
			get { return this.mResizeCanvas; }
			set { this.mResizeCanvas = value; }
		}
		#endregion
	}
	#endregion //DrawOptions
}

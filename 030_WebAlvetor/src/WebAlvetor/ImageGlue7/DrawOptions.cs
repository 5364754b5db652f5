/*
 * Holds the settings for drawing images, shapes and text onto a Canvas, and turns them into
 * placement rectangles and document geometry. Every constructor starts with Reset, which assigns a
 * default to every field. The Canvas and DrawOptions overloads of Reset then lay values from a
 * canvas or from another options object over those defaults, and Clone uses the DrawOptions
 * overload. GetRect, LimitRect and SetDocRect read that state: the options' Pos and Size, with a
 * caller-supplied rectangle filling in a missing extent, give a target rect, which Transform, Pin
 * and Limit then move and scale. ResizeTheCanvas sets a zero canvas width or height from a drawn
 * extent, as ResizeCanvas directs.
 */
namespace WebAlvetor.ImageGlue7
{
	// Options for drawing onto a Canvas.
	[System.ComponentModel.Category("Component"),
	 System.ComponentModel.Description("Options for drawing onto a Canvas.")]
	public sealed partial class DrawOptions
	{
		// How to fit an image into a Canvas.
		[System.ComponentModel.Category("Settings"),
		 System.ComponentModel.Description("How to fit an image into a Canvas.")]
		public enum ImageFitType {
			None         = 0, // Use original dimensions of the image.
			AspectRatio	 = 1, // Aspect ratio of the image is preserved.
			Stretch      = 2  // Image is resized to fit.
		};

		// The interpolation mode for resizing images.
		[System.ComponentModel.Category("Settings"),
		 System.ComponentModel.Description("The interpolation mode for resizing images.")]
		public enum InterpolationType {
			/// <summary>
			/// Auto is 0, and the implicit values make NearestNeighbor 1 and Linear 2, so the
			/// members are 0 followed by distinct powers of two.
			/// </summary>
			Auto         = 0,
			NearestNeighbor,
			Linear,
			Cubic = 4,
			Super = 8,
			Lanczos = 16
		};

		// The drawing type for shapes: output, fill or both
		[System.ComponentModel.Category("Settings"),
		 System.ComponentModel.Description("The drawing type for shapes: output, fill or both")]
		public enum ShapeDrawingType {
			Both         = 0, // Draw image as a line drawing and as a filled shape.
			Draw         = 1, // Draw image as an outline.
			Paint        = 2  // Draw image as a filled shape.
		};

		// The rendering intent for converting image colors.
		[System.ComponentModel.Category("Settings"),
		 System.ComponentModel.Description("The rendering intent for converting image colors.")]
		public enum RenderingIntentType {
			Perceptual = 0,
			RelativeColorimetric,
			Saturation,
			AbsoluteColorimetric
		};

		// TextDirectionType Enumeration.
		[System.ComponentModel.Category("Settings"),
		 System.ComponentModel.Description("TextDirectionType Enumeration.")]
		public enum TextDirectionType {
			[System.ComponentModel.Category("Settings"),
			 System.ComponentModel.Description("No preferred reading direction.")]
			Default = 0,
			[System.ComponentModel.Category("Settings"),
			 System.ComponentModel.Description("Prefer left to right reading direction (eg English).")]
			LeftToRight,
			[System.ComponentModel.Category("Settings"),
			 System.ComponentModel.Description("Prefer right to left reading direction (eg Hebrew).")]
			RightToLeft
		};

		/// <summary>
		/// Every Reset replaces this with a new XTransform that has MirrorToPDF set. Transform has
		/// no setter, so callers change the returned object in place, as Reset(DrawOptions) does
		/// with PreCombine.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private XTransform mTransform;
		/// <summary>
		/// Null means no pin. LimitRect and SetDocRect apply a pin offset only when this is set,
		/// and without it SetDocRect scales about a converted (0, 0).
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private DoublePoint mPin;
		/// <summary>
		/// Null means no size limit. When a size is set, LimitRect and SetDocRect skip any
		/// dimension of zero or less, and the setter rejects only the case where both dimensions
		/// are zero.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private System.Nullable<System.Drawing.Size> mLimit;
		/// <summary>
		/// Null until set. GetRect then leaves the position at its DoubleRect default, and the
		/// GetRect overloads may align the result with HAlign and VAlign only while this is null.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private DoublePoint mPos;
		/// <summary>
		/// Null until set. GetRect(DoubleRect) then takes the missing extent from its substitute
		/// rect.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private DoublePoint mSize;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private int mPenSize;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private XColor mPenColor;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private XColor mPaintColor;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private XImage mPattern;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private double mHAlign;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private double mVAlign;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private bool mTransparency;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private ShapeDrawingType mShapeDrawing;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private System.Drawing.Size mCornerSize;
		/// <summary>
		/// Reset always installs a new empty list here. The AddPoints overloads append to it, and
		/// Reset(DrawOptions) refills it from the source.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private System.Collections.Generic.List<DoublePoint> mPoints;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private ImageFitType mImageFit;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private ColorSpaceType? mColorSpace;
		/// <summary>
		/// Nullable, but Reset stores Auto, so null is only reached through the Interpolation
		/// setter.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private InterpolationType? mInterpolation;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private XRect mSelection;
		/// <summary>
		/// Null after Reset. The setter passes any non-null value through ResolutionMath.abep
		/// before storing it here, and VRes does the same for mVRes.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private double? mHRes;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private double? mVRes;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private bool mAutoRotate;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private string mRgbIccProfile;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private string mGrayIccProfile;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private string mCmykIccProfile;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private RenderingIntentType mRenderingIntent;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private int mTiffAlphaChannel;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private bool mUseClippingPath;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private string mWorkingDir;
		/// <summary>
		/// Setting this through RenderingMode can switch mTransparency on as a side effect.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private RenderingModeType2 mRenderingMode;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private XColor mTextColor;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private string mLanguage;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private string mTextFont;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private string mTextStyle;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private int mTextSize;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private double mTextHAlign;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private double mTextVAlign;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private double mKerning;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private double mOffset;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private int mCodePage;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private string mTextCharset;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private double mJustification;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private TextDirectionType mTextDirection;
		/// <summary>
		/// Read only by ResizeTheCanvas; Reset sets it to Auto.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private CanvasResizeType mResizeCanvas;

		// DrawOptions constructor.
		[System.ComponentModel.Category("Operation"),
		 System.ComponentModel.Description("DrawOptions constructor.")]
		public DrawOptions() {
			Reset();
		}

		// DrawOptions constructor.
		[System.ComponentModel.Category("Operation"),
		 System.ComponentModel.Description("DrawOptions constructor.")]
		public DrawOptions(Canvas inCanvas) {
			// inCanvas must be non-null, because Reset(Canvas) reads its members directly.
			Reset(inCanvas);
		}

		// DrawOptions constructor.
		[System.ComponentModel.Category("Operation"),
		 System.ComponentModel.Description("DrawOptions constructor.")]
		public DrawOptions(bool inTransparency) {
			// Reset runs first, so the explicit flag replaces the default false rather than being
			// overwritten by it.
			Reset();
			this.Transparency = inTransparency;
		}

		// DrawOptions constructor.
		[System.ComponentModel.Category("Operation"),
		 System.ComponentModel.Description("DrawOptions constructor.")]
		public DrawOptions(Canvas inCanvas, bool inTransparency) {
			Reset(inCanvas);
			this.Transparency = inTransparency;
		}

		// DrawOptions constructor.
		[System.ComponentModel.Category("Operation"),
		 System.ComponentModel.Description("DrawOptions constructor.")]
		public DrawOptions(ShapeDrawingType inShapeDrawingType) {
			// Reset first sets Both, and the argument then replaces it.
			Reset();
			this.ShapeDrawing = inShapeDrawingType;
		}

		// DrawOptions constructor.
		[System.ComponentModel.Category("Operation"),
		 System.ComponentModel.Description("DrawOptions constructor.")]
		public DrawOptions(Canvas inCanvas, ShapeDrawingType inShapeDrawingType) {
			Reset(inCanvas);
			this.ShapeDrawing = inShapeDrawingType;
		}

		// A geometric transformation for placing the object on the canvas.
		[System.ComponentModel.Category("Settings"),
		 System.ComponentModel.Description("A geometric transformation for placing the object on the canvas.")]
		public XTransform Transform {
			// Returns the live object, so changes made through it alter these options.
			get { return mTransform; }
		}
		
		// The image size limit, after transformation.
		[System.ComponentModel.Category("Settings"),
		 System.ComponentModel.Description("The image size limit, after transformation.")]
		public System.Nullable<System.Drawing.Size> Limit {
			get { return mLimit; }
			set {
				// Null clears the limit. A size with only one zero dimension is accepted: (0, 300)
				// limits only the height, while (0, 0) throws an IGException and leaves the old
				// value in place.
				if(value.HasValue) {
					if(value.Value.Width == 0 && value.Value.Height == 0) {
						throw WebAlvetor.ImageGlue.Internal.IGException.Create(StringTable.anny(1402514409));
					}
				}
				mLimit = value;
			}
		}

		// The width of the pen in pixels.
		[System.ComponentModel.Category("Settings"),
		 System.ComponentModel.Description("The width of the pen in pixels.")]
		public int PenSize {
			get { return mPenSize; }
			set { mPenSize = value; }
		}

		// The pen color.
		[System.ComponentModel.Category("Settings"),
		 System.ComponentModel.Description("The pen color.")]
		public XColor PenColor {
			get { return mPenColor; }
			set { mPenColor = value; }
		}

		// The paint color.
		[System.ComponentModel.Category("Settings"),
		 System.ComponentModel.Description("The paint color.")]
		public XColor PaintColor {
			get { return mPaintColor; }
			set { mPaintColor = value; }
		}

		// The fill pattern to be used when painting.
		[System.ComponentModel.Category("Settings"),
		 System.ComponentModel.Description("The fill pattern to be used when painting.")]
		public XImage Pattern {
			get { return mPattern; }
			set { mPattern = value; }
		}

		// The object horizontal alignment.
		[System.ComponentModel.Category("Settings"),
		 System.ComponentModel.Description("The object horizontal alignment.")]
		public double HAlign {
			get { return mHAlign; }
			set { mHAlign = value; }
		}

		// The object vertical alignment.
		[System.ComponentModel.Category("Settings"),
		 System.ComponentModel.Description("The object vertical alignment.")]
		public double VAlign {
			get { return mVAlign; }
			set { mVAlign = value; }
		}

		// Whether to use transparency when drawing.
		[System.ComponentModel.Category("Settings"),
		 System.ComponentModel.Description("Whether to use transparency when drawing.")]
		public bool Transparency {
			get { return mTransparency; }
			set { mTransparency = value; }
		}

		// The drawing type for shapes.
		[System.ComponentModel.Category("Settings"),
		 System.ComponentModel.Description("The drawing type for shapes.")]
		public ShapeDrawingType ShapeDrawing {
			get { return mShapeDrawing; }
			set { mShapeDrawing = value; }
		}

		// The size of the rounded corners, for drawing rectangles.
		[System.ComponentModel.Category("Settings"),
		 System.ComponentModel.Description("The size of the rounded corners, for drawing rectangles.")]
		public System.Drawing.Size CornerSize {
			get { return mCornerSize; }
			set { mCornerSize = value; }
		}

		// How to fit an image on a Canvas.
		[System.ComponentModel.Category("Settings"),
		 System.ComponentModel.Description("How to fit an image on a Canvas.")]
		public ImageFitType ImageFit {
			get { return mImageFit; }
			set { mImageFit = value; }
		}

		// The image color space.
		[System.ComponentModel.Category("Settings"),
		 System.ComponentModel.Description("The image color space.")]
		public ColorSpaceType? ColorSpace {
			get { return mColorSpace; }
			set { mColorSpace = value; }
		}

		// The interpolation type for resizing images.
		[System.ComponentModel.Category("Settings"),
		 System.ComponentModel.Description("The interpolation type for resizing images.")]
		public InterpolationType? Interpolation {
			get { return mInterpolation; }
			set { mInterpolation = value; }
		}

		// The selected portion of the image.
		[System.ComponentModel.Category("Settings"),
		 System.ComponentModel.Description("The selected portion of the image.")]
		public XRect Selection {
			get { return mSelection; }
			set { mSelection = value; }
		}

		// The image horizontal resolution in dpi.
		[System.ComponentModel.Category("Settings"),
		 System.ComponentModel.Description("The image horizontal resolution in dpi.")]
		public double? HRes {
			get { return mHRes; }
			// A non-null value is converted by ResolutionMath.abep before it is stored. Null is
			// stored unchanged, which leaves the resolution unset.
			set { mHRes = value.HasValue ? ResolutionMath.abep(value.Value) : value; }
		}

		// The image vertical resolution in dpi.
		[System.ComponentModel.Category("Settings"),
		 System.ComponentModel.Description("The image vertical resolution in dpi.")]
		public double? VRes {
			get { return mVRes; }
			set { mVRes = value.HasValue ? ResolutionMath.abep(value.Value) : value; }
		}

		// Whether to rotate images automatically.
		[System.ComponentModel.Category("Settings"),
		 System.ComponentModel.Description("Whether to rotate images automatically.")]
		public bool AutoRotate {
			get { return mAutoRotate; }
			set { mAutoRotate = value; }
		}

		// The rendering intent for converting colors.
		[System.ComponentModel.Category("Settings"),
		 System.ComponentModel.Description("The rendering intent for converting colors.")]
		public RenderingIntentType RenderingIntent {
			get { return mRenderingIntent; }
			set { mRenderingIntent = value; }
		}

		// The TIFF alpha channel.
		[System.ComponentModel.Category("Settings"),
		 System.ComponentModel.Description("The TIFF alpha channel.")]
		public int TiffAlphaChannel {
			get { return mTiffAlphaChannel; }
			set { mTiffAlphaChannel = value; }
		}

		// Whether to use the image clipping path.
		[System.ComponentModel.Category("Settings"),
		 System.ComponentModel.Description("The TIFF alpha channel.")]
		public bool UseClippingPath {
			get { return mUseClippingPath; }
			set { mUseClippingPath = value; }
		}

		// The color used for drawing text.
		[System.ComponentModel.Category("Settings"),
		 System.ComponentModel.Description("The color used for drawing text.")]
		public XColor TextColor {
			get { return mTextColor; }
			set { mTextColor = value; }
		}

		// The text language.
		[System.ComponentModel.Category("Settings"),
		 System.ComponentModel.Description("The text language.")]
		public string Language {
			get { return mLanguage; }
			set { mLanguage = value; }
		}

		// The text font.
		[System.ComponentModel.Category("Settings"),
		 System.ComponentModel.Description("The text font.")]
		public string TextFont {
			get { return mTextFont; }
			set { mTextFont = value; }
		}

		// The style of font used for drawing text.
		[System.ComponentModel.Category("Settings"),
		 System.ComponentModel.Description("The style of font used for drawing text.")]
		public string TextStyle {
			get { return mTextStyle; }
			set { mTextStyle = value; }
		}

		// The point size of the font used for drawing text.
		[System.ComponentModel.Category("Settings"),
		 System.ComponentModel.Description("The point size of the font used for drawing text.")]
		public int TextSize {
			get { return mTextSize; }
			set { mTextSize = value; }
		}

		// The text horizontal alignment.
		[System.ComponentModel.Category("Settings"),
		 System.ComponentModel.Description("The text horizontal alignment.")]
		public double TextHAlign {
			get { return mTextHAlign; }
			set { mTextHAlign = value; }
		}

		// The text vertical alignment.
		[System.ComponentModel.Category("Settings"),
		 System.ComponentModel.Description("The text vertical alignment.")]
		public double TextVAlign {
			get { return mTextVAlign; }
			set { mTextVAlign = value; }
		}

		// The spacing between characters.
		[System.ComponentModel.Category("Settings"),
		 System.ComponentModel.Description("The spacing between characters.")]
		public double Kerning {
			get { return mKerning; }
			set { mKerning = value; }
		}

		// The vertical offset for text drawn over a line.
		[System.ComponentModel.Category("Settings"),
		 System.ComponentModel.Description("The vertical offset for text drawn over a line.")]
		public double Offset {
			get { return mOffset; }
			set {
				// Clamps to the range -100 to 100: 150 is stored as 100, -250 as -100, and 40 is
				// kept as given.
				if(System.Math.Abs(value) > 100) value = value > 0 ? 100 : -100;
				mOffset = value;
			}
		}

		// The text justification.
		[System.ComponentModel.Category("Settings"),
		 System.ComponentModel.Description("The text justification.")]
		public double Justification {
			get { return mJustification; }
			// The nested conditional clamps the value to 0 through 1: -0.5 becomes 0, 1.7 becomes
			// 1 and 0.4 is kept. NaN fails the value >= 0 test and is stored as 0.
			set { mJustification = value >= 0 ? value <= 1 ? value : 1 : 0; }
		}

		// The default reading direction for text.
		[System.ComponentModel.Category("Settings"),
		 System.ComponentModel.Description("The default reading direction for text..")]
		public TextDirectionType TextDirection {
			get { return mTextDirection; }
			set { mTextDirection = value; }
		}

		// The position of the object. Traditionally the upper left corner.
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		internal DoublePoint Pos {
			get { return mPos; }
			set { mPos = value; }
		}

		// The size of the object.
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		internal DoublePoint Size {
			get { return mSize; }
			set { mSize = value; }
		}

		// The position and size of the object.
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		internal DoubleRect Rect {
			get {
				// A null Pos or Size contributes zeros, so options that have neither set yield a
				// rect built from four zeros.
				return new DoubleRect(mPos != null ? mPos.nur() : 0, mPos != null ? mPos.nut() : 0, mSize != null ? mSize.nur() : 0, mSize != null ? mSize.nut() : 0);
			}
			set {
				// The position is always replaced with a new point made from adlq and adlo.
				mPos = new DoublePoint(value.adlq(), value.adlo());
				// Size is replaced only when the incoming adlw or adly is positive. A rect with
				// both at zero or less moves the object but keeps the previous Size.
				if(value.adlw() > 0 || value.adly() > 0) mSize = new DoublePoint(value.adlw(), value.adly());
			}
		}

		// The closed polygon point list
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		internal System.Collections.Generic.List<DoublePoint> Points {
			get { return mPoints; }
			set { mPoints = value; }
		}

		// The object pin offset (a pair of x and y coordinates).
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		internal DoublePoint Pin {
			get { return mPin; }
			set { mPin = value; }
		}

		// The rendering mode. Some modes imply transparency.
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		internal RenderingModeType2 RenderingMode {
			get { return mRenderingMode; }
			set {
				mRenderingMode = value;
				// Transparent and Alpha force Transparency on. No mode turns it off, so switching
				// back to Default keeps an earlier true.
				if(mRenderingMode == RenderingModeType2.Transparent || mRenderingMode == RenderingModeType2.Alpha) {
					Transparency = true;
				}
			}
		}

		// Default file location.
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		internal string WorkingDir {
			get { return mWorkingDir; }
			set { mWorkingDir = value; }
		}

		// The ICC profile to use when converting to RGB color space.
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		internal string RgbIccProfile {
			get { return mRgbIccProfile; }
			set { mRgbIccProfile = value; }
		}

		// The ICC profile to use when converting to Gray color space.
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		internal string GrayIccProfile {
			get { return mGrayIccProfile; }
			set { mGrayIccProfile = value; }
		}

		// The ICC profile to use when converting to CMYK color space.
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		internal string CmykIccProfile {
			get { return mCmykIccProfile; }
			set { mCmykIccProfile = value; }
		}

		// The code page to use for translating text to the native format.
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		internal int CodePage {
			get { return mCodePage; }
			set { mCodePage = value; }
		}

		// The encoding type to use for translating text to the native format.
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		internal string TextCharset {
			get { return mTextCharset; }
			set { mTextCharset = value; }
		}

		// Reset the draw options to their default values.
		[System.ComponentModel.Category("Operation"),
		 System.ComponentModel.Description("Reset the draw options to their default values.")]
		public void Reset() {
			// These nulls mark pin, limit, position and size as unset for GetRect, LimitRect and
			// SetDocRect.
			mPin = null;
			mLimit = null;
			mPos = null;
			mSize = null;
			// A new transform is created rather than the old one being cleared, so a reference
			// taken earlier from Transform no longer affects these options.
			mTransform = new XTransform();
			mTransform.MirrorToPDF = true;
			mPenSize = 1;
			mPenColor = new XColor(Canvas.DEFAULT_PENCOLOR);
			mPaintColor = new XColor(Canvas.DEFAULT_PAINTCOLOR);
			mPattern = null;
			mHAlign = 0;
			mVAlign = 0;
			mTransparency = false;
			mShapeDrawing = ShapeDrawingType.Both;
			mCornerSize = new System.Drawing.Size(16, 16);
			// A new list, so a list handed in earlier through Points is no longer referenced by
			// this object.
			mPoints = new System.Collections.Generic.List<DoublePoint>();
			mImageFit = ImageFitType.None;
			mSelection = new XRect();
			mHRes = null;
			mVRes = null;
			mAutoRotate = true;
			mRgbIccProfile = string.Empty;
			mGrayIccProfile = string.Empty;
			mCmykIccProfile = string.Empty;
			mRenderingIntent = RenderingIntentType.Perceptual;
			mTiffAlphaChannel = 0;
			mUseClippingPath = false;
			mWorkingDir = string.Empty;
			mColorSpace = null;
			mInterpolation = InterpolationType.Auto;
			mRenderingMode = RenderingModeType2.Default;
			mLanguage = StringTable.anny(1402514108);
			mTextFont = StringTable.anny(1402863107);
			mTextHAlign = 0;
			mTextVAlign = 0;
			mKerning = 0;
			mOffset = 0;
			mTextColor = new XColor(Canvas.DEFAULT_TEXTCOLOR);
			mTextStyle = string.Empty;
			mTextSize = 10;
			mCodePage = 0;
			mTextCharset = StringTable.anny(1402954036);
			mJustification = 0;
			mTextDirection = TextDirectionType.Default;
			mResizeCanvas = CanvasResizeType.Auto;
		}

		// Reset the draw options to their default values.
		[System.ComponentModel.Category("Operation"),
		 System.ComponentModel.Description("Reset the draw options to their default values.")]
		public void Reset(Canvas inCanvas) {
			// Starts from full defaults, then copies pattern, colors, pen size, alignment and text
			// settings from inCanvas. Every other option keeps its default. The colors are wrapped
			// in new XColor objects built from the canvas values.
			Reset();
			Pattern = inCanvas.Pattern;
			PaintColor = new XColor(inCanvas.PaintColor);
			PenColor = new XColor(inCanvas.PenColor);
			PenSize = inCanvas.PenSize;
			HAlign = inCanvas.HAlign;
			VAlign = inCanvas.VAlign;
			TextColor = new XColor(inCanvas.TextColor);
			TextStyle = inCanvas.TextStyle;
			TextSize = inCanvas.TextSize;
			// Language and TextFont are written to the fields directly. Their setters only assign,
			// so the effect is the same as going through them.
			mLanguage = inCanvas.Language;
			mTextFont = inCanvas.TextFont;
		}

		// Reset the draw options to their default values.
		[System.ComponentModel.Category("Operation"),
		 System.ComponentModel.Description("Reset the draw options to their default values.")]
		public void Reset(DrawOptions inOptions) {
			// Defaults come first, so the source transform is pre-combined onto a newly created
			// transform, not onto this object's current one. PreCombine is skipped when the source
			// transform IsIdentity.
			Reset();
			if(!inOptions.Transform.IsIdentity) Transform.PreCombine(inOptions.Transform);
			// Pin and Pos are copied into new DoublePoint objects when set, and they stay null
			// when the source's are null.
			Pin = inOptions.Pin != null ? new DoublePoint(inOptions.Pin) : null;
			// This goes back through the validating setter. The source's value passed the same
			// check when it was set, so it cannot throw here.
			Limit = inOptions.Limit;
			Pos = inOptions.Pos != null ? new DoublePoint(inOptions.Pos) : null;
			Size = inOptions.Size;
			PenSize = inOptions.PenSize;
			PenColor = new XColor(inOptions.PenColor);
			PaintColor = new XColor(inOptions.PaintColor);
			Pattern = inOptions.Pattern;
			HAlign = inOptions.HAlign;
			VAlign = inOptions.VAlign;
			Transparency = inOptions.Transparency;
			ShapeDrawing = inOptions.ShapeDrawing;
			CornerSize = inOptions.CornerSize;
			// Points was just created by Reset, so the source's elements are appended to a
			// separate list object.
			Points.Clear();
			Points.AddRange(inOptions.Points);
			ImageFit = inOptions.ImageFit;
			Selection = new XRect(inOptions.Selection);
			// HRes and VRes go through their setters, so ResolutionMath.abep is applied again to
			// the values the source already stored.
			HRes = inOptions.HRes;
			VRes = inOptions.VRes;
			AutoRotate = inOptions.AutoRotate;
			RgbIccProfile = inOptions.RgbIccProfile;
			GrayIccProfile = inOptions.GrayIccProfile;
			CmykIccProfile = inOptions.CmykIccProfile;
			RenderingIntent = inOptions.RenderingIntent;
			TiffAlphaChannel = inOptions.TiffAlphaChannel;
			UseClippingPath = inOptions.UseClippingPath;
			WorkingDir = inOptions.WorkingDir;
			ColorSpace = inOptions.ColorSpace;
			Interpolation = inOptions.Interpolation;
			// RenderingMode is assigned after Transparency, so a Transparent or Alpha source mode
			// leaves Transparency true whatever was copied above.
			RenderingMode = inOptions.RenderingMode;
			Language = inOptions.Language;
			TextFont = inOptions.TextFont;
			TextHAlign = inOptions.TextHAlign;
			TextVAlign = inOptions.TextVAlign;
			Kerning = inOptions.Kerning;
			// Offset and Justification pass through their clamping setters. The source values are
			// already in range, so they arrive unchanged.
			Offset = inOptions.Offset;
			TextColor = new XColor(inOptions.TextColor);
			TextStyle = inOptions.TextStyle;
			TextSize = inOptions.TextSize;
			CodePage = inOptions.CodePage;
			TextCharset = inOptions.TextCharset;
			Justification = inOptions.Justification;
			TextDirection = inOptions.TextDirection;
			ResizeCanvas = inOptions.ResizeCanvas;
		}

		// Make a deep copy of this object.
		[System.ComponentModel.Category("Operation"),
		 System.ComponentModel.Description("Make a deep copy of this object.")]
		public object Clone() {
			// The constructor already resets, and Reset(this) resets again before copying every
			// setting across. The result is typed object, so callers must cast it to DrawOptions.
			DrawOptions clone = new DrawOptions();
			clone.Reset(this);
			return clone;
		}

		internal void AddPoints(System.Collections.Generic.IEnumerable<DoublePoint> inPoints) {
			// Appends without clearing, so repeated calls accumulate points in one list.
			Points.AddRange(inPoints);
		}

		internal void AddPoints(System.Collections.Generic.IEnumerable<XPoint> inPoints) {
			foreach(XPoint point in inPoints) {
				// Each XPoint is turned into a DoublePoint by Convert before it is appended.
				Points.Add(point.Convert());
			}
		}

		internal void AddPoints(System.Collections.Generic.IEnumerable<double> inPointCoords) {
			// Coordinates are read in pairs, so {1, 2, 3, 4} adds (1, 2) and (3, 4). For an odd
			// count such as {1, 2, 3}, the pair (1, 2) is appended before the missing partner of 3
			// throws an IGException, and the list keeps what was added so far.
			System.Collections.Generic.IEnumerator<double> ie = inPointCoords.GetEnumerator();
			while(ie.MoveNext()) {
				double x = ie.Current;
				if(!ie.MoveNext()) throw WebAlvetor.ImageGlue.Internal.IGException.Create(StringTable.anny(1402514391));
				double y = ie.Current;
				Points.Add(new DoublePoint(x, y));
			}
		}

		internal bool TransformRect(DoubleRect inRect) {
			// Maps inRect in place by passing it as both source and target, then reports whether
			// any mapping took place. An identity transform leaves inRect untouched and returns
			// false.
			if(!Transform.IsIdentity) {
				Transform.Map(inRect, inRect);
				return true;
			}
			return false;
		}

		internal bool LimitRect(DoubleRect inRect) {
			// The steps run in order: transform, pin, width limit, height limit. Each step changes
			// inRect in place, and the result of TransformRect is not used.
			TransformRect(inRect);
			// adma receives the differences between the pin's nur and nut and the rect's adlq and
			// adlo.
			if(Pin != null) inRect.adma(Pin.nur() - inRect.adlq(), Pin.nut() - inRect.adlo());
			if(Limit.HasValue && Limit.Value.Width > 0) {
				if(inRect.adlw() > Limit.Value.Width) {
					// Both dimensions are scaled by one ratio. With Limit (200, 100), adlw 400 and
					// adly 300, the ratio is 0.5, giving 200 by 150. The height check then sees
					// 150 and applies 100/150, ending at about 133.3 by 100.
					double ratio = Limit.Value.Width / inRect.adlw();
					inRect.adlx((double)Limit.Value.Width);
					inRect.adlz(ratio * inRect.adly());
				}
			}
			if(Limit.HasValue && Limit.Value.Height > 0) {
				if(inRect.adly() > Limit.Value.Height) {
					double ratio = Limit.Value.Height / inRect.adly();
					inRect.adlz((double)Limit.Value.Height);
					inRect.adlx(ratio * inRect.adlw());
				}
			}
			// Returns true in every case, whether or not anything was changed.
			return true;
		}

		internal DoubleRect GetRect(DoubleRect inNatRect, DoubleRect inFitRect, ImageFitType inFit) {
			// None places the options rect with inNatRect as its substitute. AspectRatio and every
			// other value, Stretch included, start from the options rect with inFitRect as the
			// substitute.
			switch(inFit) {
				case ImageFitType.None: {
					return GetRect(inNatRect, inFitRect);
				}
				case ImageFitType.AspectRatio: {
					DoubleRect fitRect = GetRect(inFitRect);
					// admf works on inNatRect itself with fitRect, so the caller's rectangle is
					// modified and is also the returned value.
					inNatRect.admf(fitRect, true);
					if(Pos == null) {
						// Without Pos, a result smaller than inFitRect in either dimension is
						// aligned within it by admd using HAlign and VAlign. With Pos set, adma is
						// called with the Pos coordinates instead.
						if(inNatRect.adlw() < inFitRect.adlw() || inNatRect.adly() < inFitRect.adly()) {
							inNatRect.admd(inFitRect, HAlign, VAlign);
						}
					}
					else {
						inNatRect.adma(Pos.nur(), Pos.nut());
					}
					return inNatRect;
				}
				default: {
					// inNatRect is not used here, so the extent comes from the options' Size or,
					// where that is zero, from inFitRect.
					DoubleRect stretchRect = GetRect(inFitRect);
					if(Pos == null) {
						if(stretchRect.adlw() < inFitRect.adlw() || stretchRect.adly() < inFitRect.adly()) {
							stretchRect.admd(new DoubleRect(inFitRect), HAlign, VAlign);
						}
					}
					return stretchRect;
				}
			}
		}

		internal DoubleRect GetRect(DoublePoint inFitSize) {
			// The natural rect and the fit rect are built from the same two values but are
			// separate DoubleRect instances.
			return GetRect(new DoubleRect(inFitSize.nur(), inFitSize.nut()), new DoubleRect(inFitSize.nur(), inFitSize.nut()));
		}

		internal DoubleRect GetRect(DoubleRect inNatRect, DoubleRect inFitRect) {
			// Builds the options rect with inNatRect filling in any missing extent. Alignment
			// happens only when Pos is null, so an explicit position is never shifted by HAlign or
			// VAlign.
			DoubleRect rect = GetRect(inNatRect);
			if(Pos == null) {
				if(rect.adlw() < inFitRect.adlw() || rect.adly() < inFitRect.adly()) {
					// admd receives a copy of inFitRect, so the caller's inFitRect cannot be
					// changed by it.
					rect.admd(new DoubleRect(inFitRect), HAlign, VAlign);
				}
			}
			return rect;
		}

		internal DoubleRect GetRect(DoubleRect inSubstituteRect) {
			// Fills a missing extent from inSubstituteRect. When both adlw and adly are zero, a
			// copy of the substitute is used, with adma called using the rect's adlq and adlo.
			// When only one is zero, it is derived in proportion.
			DoubleRect rect = GetRect();
			if(rect.adlw() == 0 && rect.adly() == 0) {
				DoubleRect replacement = new DoubleRect(inSubstituteRect);
				replacement.adma(rect.adlq(), rect.adlo());
				rect = replacement;
			}
			else if(rect.adly() == 0) {
				// Keeps the substitute's proportions. A substitute with adlw 400 and adly 200, and
				// a rect with adlw 100, gives adlz(200 * 100 / 400), that is 50.
				rect.adlz(inSubstituteRect.adly() * rect.adlw() / inSubstituteRect.adlw());
			}
			else if(rect.adlw() == 0) {
				// Mirror case: a substitute of 400 by 200 and a rect with adly 50 give adlx(400 *
				// 50 / 200), that is 100.
				rect.adlx(inSubstituteRect.adlw() * rect.adly() / inSubstituteRect.adly());
			}
			return rect;
		}

		internal DoubleRect GetRect() {
			// Starts from a default DoubleRect. A set Pos writes adlr and adlp and zeroes adlx and
			// adlz, then a set Size overwrites adlx and adlz. With neither set, the default rect
			// is returned as it is.
			DoubleRect rect = new DoubleRect();
			if(Pos != null) {
				rect.adlr(Pos.nur());
				rect.adlp(Pos.nut());
				rect.adlx(0);
				rect.adlz(0);
			}
			if(Size != null) {
				rect.adlx(Size.nur());
				rect.adlz(Size.nut());
			}
			return rect;
		}

		internal void SetDocRect(Canvas inCanvas, DoubleRect inRect) {
			// Writes this object's transform and the given rect into the canvas document first.
			// The pin and limit steps below read the document's geometry back through aobl into a
			// ConfigBag.
			inCanvas.Doc.arth.asmm = Transform.PdfTransformString;
			// kdl converts inRect.adli(), and only the asfg member of the result is copied into
			// the document.
			inCanvas.Doc.artd.asfg = PdfGeometry.kdl(inRect.adli()).asfg;
			if(Pin != null) {
				// The current extent is measured into rectBefore, and aobc receives the difference
				// between the converted pin and rectBefore's asfi and asfh.
				DocPoint pin = PdfGeometry.kdl(Pin.nur(), Pin.nut());
				ConfigBag rectBefore = new ConfigBag();
				inCanvas.Doc.arth.aobl(inCanvas.Doc.artd.asfi, inCanvas.Doc.artd.asfj, inCanvas.Doc.artd.asfk, inCanvas.Doc.artd.asfh, rectBefore);
				inCanvas.Doc.arth.aobc(pin.arwc - rectBefore.asfi, pin.arwd - rectBefore.asfh);
			}
			// On a Nullable, Limit != null is the same test as Limit.HasValue.
			if(Limit != null) {
				// Without a Pin, (0, 0) is converted and serves as the point that afmw scales
				// about.
				DocPoint pin = Pin == null ? PdfGeometry.kdl(0d, 0d) : PdfGeometry.kdl(Pin.nur(), Pin.nut());
				ConfigBag rectBefore = new ConfigBag();
				inCanvas.Doc.arth.aobl(inCanvas.Doc.artd.asfi, inCanvas.Doc.artd.asfj, inCanvas.Doc.artd.asfk, inCanvas.Doc.artd.asfh, rectBefore);
				if(Limit.Value.Width > 0) {
					if(rectBefore.asfl > Limit.Value.Width) {
						// The scale is uniform: asfl 400 against a limit width of 200 passes 0.5
						// for both axes. rectBefore is then measured again, so the height test
						// sees the scaled extent.
						double ratio = ((double)Limit.Value.Width) / rectBefore.asfl;
						inCanvas.Doc.arth.afmw(ratio, ratio, pin.arwc, pin.arwd);
						inCanvas.Doc.arth.aobl(inCanvas.Doc.artd.asfi, inCanvas.Doc.artd.asfj, inCanvas.Doc.artd.asfk, inCanvas.Doc.artd.asfh, rectBefore);
					}
				}
				if(Limit.Value.Height > 0) {
					if(rectBefore.asfm > Limit.Value.Height) {
						// rectBefore is not measured again after this step, because nothing reads
						// it afterwards.
						double ratio = ((double)Limit.Value.Height) / rectBefore.asfm;
						inCanvas.Doc.arth.afmw(ratio, ratio, pin.arwc, pin.arwd);
					}
				}
			}
		}

		internal static void SetTextSize(TextFormat textStyle, double size) {
			try {
				// Multiplies the point size by 96/72, so 12 is stored as 16 and 9 as 12. Any
				// exception is rethrown as an IGException through Transcode.
				textStyle.asho = size * 96 / 72;
			}
			catch(System.Exception e) {
        throw WebAlvetor.ImageGlue.Internal.IGException.Transcode(e, false);
			}
		}

		internal static void SetFontTextStyle(TextFormat textStyle, string fontTextStyle) {
			try {
				// A null style returns before any flag is touched, leaving the TextFormat as it
				// was.
				if(fontTextStyle == null) return;
				// All four flags are cleared before parsing, so the result reflects only the given
				// list and none of the earlier settings.
				textStyle.asib = false;
				textStyle.asia = false;
				textStyle.ashw = false;
				textStyle.ashx = false;
				// Options are split on commas and trimmed, so "a , b" yields "a" and "b". Each
				// option is tested in turn with StringUtil.kcs against four StringTable entries.
				// The first match sets its flag, and options that match none are ignored.
				string[] aFontTextStyleOptions = fontTextStyle.Split(new char[] { ',' });
				foreach(string inFontTextStyleOption in aFontTextStyleOptions) {
					string fontTextStyleOption = inFontTextStyleOption.Trim();
					if(StringUtil.kcs(fontTextStyleOption, StringTable.anny(1402994521))) textStyle.asib = true;
					else if(StringUtil.kcs(fontTextStyleOption, StringTable.anny(1402994516))) textStyle.asia = true;
					else if(StringUtil.kcs(fontTextStyleOption, StringTable.anny(1402994465))) textStyle.ashw = true;
					else if(StringUtil.kcs(fontTextStyleOption, StringTable.anny(1402514066))) textStyle.ashx = true;
				}
			}
			catch(System.Exception e) {
        throw WebAlvetor.ImageGlue.Internal.IGException.Transcode(e, false);
			}
		}

		// How to handle a blank canvas.
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		internal CanvasResizeType ResizeCanvas {
			get { return mResizeCanvas; }
			set { mResizeCanvas = value; }
		}

		internal void ResizeTheCanvas(Canvas inCanvas, DoubleRect inRect) {
			// The size is formed by summing adlq with adlu and adlo with adls: 10 plus 90 and 20
			// plus 30 give (100, 50).
			ResizeTheCanvas(inCanvas, new DoublePoint(inRect.adlq() + inRect.adlu(), inRect.adlo() + inRect.adls()));
		}

		internal void ResizeTheCanvas(Canvas inCanvas, DoublePoint inSize) {
			// Passes false for inColorCanvas and discards the result.
			ResizeTheCanvas(inCanvas, inSize, false);
		}

		internal bool ResizeTheCanvas(Canvas inCanvas, DoublePoint inSize, bool inColorCanvas) {
			bool result = false;
			// With None the canvas is never resized, and false is returned.
			if(ResizeCanvas == CanvasResizeType.None) return result;
			if(ResizeCanvas == CanvasResizeType.Minimum) {
				// For Minimum, a nur or nut below 256 leads to 256 being passed to nus or nuu on
				// inSize itself before the canvas is sized. Auto and other values skip this step.
				if(inSize.nur() < 256) inSize.nus(256);
				if(inSize.nut() < 256) inSize.nuu(256);
			}
			// Only a zero canvas dimension is set, so a canvas whose width and height are both
			// already set is left alone and false is returned. The result is true if either
			// SetWidth or SetHeight returned true.
			if(inCanvas.Width == 0 || inCanvas.Height == 0) {
				if(inCanvas.Width == 0) result |= inCanvas.SetWidth(inSize.nur(), inColorCanvas);
				if(inCanvas.Height == 0) result |= inCanvas.SetHeight(inSize.nut(), inColorCanvas);
			}
			return result;
		}
	}
}

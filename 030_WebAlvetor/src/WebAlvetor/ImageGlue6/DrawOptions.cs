using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Text.RegularExpressions;

using WebAlvetor.ABCpdf8;
using WebAlvetor.ABCpdf8.Internal;
using WebAlvetor.ImageGlue.Internal;

namespace WebAlvetor.ImageGlue6
{
	/// <summary>
	/// Container for all image drawing options.
	/// Only ever used <i>internally</i> by <see cref="Canvas"/>.
	/// </summary>
	internal sealed class DrawOptions
	{
		XTransform mTransform;
		IGPoint mPin;
		Size? mLimit;
		IGPoint mPos;
		Size? mSize;
		int mPenSize;
		XColor mPenColor;
		XColor mPaintColor;
		NImage mPattern;
		double mHAlign;
		double mVAlign;
		bool mTransparency;
		int mCoordsSpecified;
		IGRect mLegacyRect;
		IGPoint mLegacyPos;
		IGPoint mLegacySize;
		IGPoint mInset;
		IGPoint mMove;
		ShapeDrawingType mShapeDrawing;
		Size mCornerSize;
		List<IGPoint> mPoints;
		ImageFitType mImageFit;
		ColorSpaceType? mColorSpace;
		InterpolationType? mInterpolation;
		bool mUseIPL;
		long mFrame;
		double? mTime;
		IGRect mSelection;
		double? mHRes;
		double? mVRes;
		bool mAutoRotate;
		RenderingIntentType mRenderingIntent;
		int mTiffAlphaChannel;
		string mWorkingDir;
		PdfBoxType mPdfBox;
		RenderingModeType mRenderingMode;
		XColor mTextColor;
		string mLanguage;
		string mTextFont;
		string mTextStyle;
		int mTextSize;
		double mTextHAlign;
		double mTextVAlign;
		double mKerning;
		double mOffset;
		int mCodePage;
		string mTextCharset;
		enum CoordsSpecified
		{
			Rect = 1,
			Size = 2,
			Pos = 3,
			Width = 4,
			Height = 5,
			WidthLT = 6,
			WidthHT = 7,
			HeightLT = 8,
			HeightHT = 9,
			X = 10,
			Y = 11
		}
		ResizeType mResizeCanvas;
		string mRgbIccProfile;
		string mGrayIccProfile;
		string mCmykIccProfile;
		public DrawOptions() {
			Reset();
		}
		public DrawOptions(Canvas inCanvas) {
			Reset(inCanvas);
		}
		public DrawOptions(Canvas inCanvas, string inParams) {
			Reset(inCanvas);
			ProcessParams(inParams);
		}
		/// <summary>
		/// Gets an <see cref="XTransform"/> object representing the current drawing transformation.
		/// </summary>
		public XTransform Transform {
			get { return mTransform; }
		}
		/// <summary>
		/// Gets or sets a <see cref="Size"/> that limits the width and height of area affected in a drawing operation.
		/// </summary>
		public Size? Limit {
			get { return mLimit; }
			set {
				// invalid or underspecified limit is allowed when value is null...
				if (value.HasValue) {
					// A limit of 0 on one axis means that axis is unlimited. Both axes zero is
					// rejected, and null removes the limit entirely.
					if (value.Value.Width == 0 && value.Value.Height == 0) {
						throw IGException.Create("Invalid limit, either width or height must not be zero");
					}
				}
				mLimit = value;
			}
		}
		/// <summary>
		/// Gets or sets an integer defining the width of a pen in pixels.
		/// </summary>
		public int PenSize {
			get { return mPenSize; }
			set { mPenSize = value; }
		}
		/// <summary>
		/// Gets or sets an <see cref="XColor"/> defining the color of a pen.
		/// </summary>
		public XColor PenColor {
			get { return mPenColor; }
			set { mPenColor = value; }
		}
		/// <summary>
		/// Gets or sets an <see cref="XColor"/> defining the fill color of a shape paint.
		/// </summary>
		public XColor PaintColor {
			get { return mPaintColor; }
			set { mPaintColor = value; }
		}
		/// <summary>
		/// Gets or sets an <see cref="NImage"/> defining an image pattern shape paint.
		/// </summary>
		public NImage Pattern {
			get { return mPattern; }
			set { mPattern = value; }
		}
		/// <summary>
		/// Gets or sets an offset specifying the horizontal alignment of text.
		/// <para>
		/// The offset <c>0.0</c> is left aligned, <c>0.5</c> is centered and <c>1.0</c>
		/// is right aligned.
		/// </para>
		/// </summary>
		public double HAlign {
			get { return mHAlign; }
			set { mHAlign = value; }
		}
		/// <summary>
		/// Gets or sets an offset specifying the vertical alignment of text.
		/// <para>
		/// The offset <c>0.0</c> is top aligned, <c>0.5</c> is centered and <c>1.0</c>
		/// is bottom aligned.
		/// </para>
		/// </summary>
		public double VAlign {
			get { return mVAlign; }
			set { mVAlign = value; }
		}
		/// <summary>
		/// Gets or sets a boolean indicating whether alpha channel information should be
		/// used in a drawing or export operation.
		/// </summary>
		public bool Transparency {
			get { return mTransparency; }
			set { mTransparency = value; }
		}
		/// <summary>
		/// Specifies how a shape should be drawn.
		/// </summary>
		public ShapeDrawingType ShapeDrawing {
			get { return mShapeDrawing; }
			set { mShapeDrawing = value; }
		}
		/// <summary>
		/// Gets or sets a size specifying the width and height corners on a rounded rectangle.
		/// </summary>
		public Size CornerSize {
			get { return mCornerSize; }
			set { mCornerSize = value; }
		}
		/// <summary>
		/// Gets or sets the fit operation to use when an image is drawn.
		/// </summary>
		/// <par>
		/// If <b>ImageFit</b> is <see cref="ImageFitType.None"/>, the image may be
		/// scaled and rotated but otherwise remains the same.
		/// </par>
		/// <par>
		/// If <b>ImageFit</b> is <see cref="ImageFitType.AspectRatio"/> the image may be
		/// scaled, rotated and centered within a target area or if no target area is
		/// available within the bounding box of the image being drawn but otherwise remains
		/// the same.
		/// </par>
		/// <par>
		/// If <b>ImageFit</b> is <see cref="ImageFitType.Stretch"/> the image may be
		/// scaled, distorted and rotated.
		/// </par>
		public ImageFitType ImageFit {
			get { return mImageFit; }
			set { mImageFit = value; }
		}
		/// <summary>
		/// Gets or sets the color space to use when drawing, transforming or converting a image.
		/// </summary>
		/// <par>
		/// If <b>ColorSpace</b> is <see langword="null"/> the color space is maintained.
		/// </par>
		public ColorSpaceType? ColorSpace {
			get { return mColorSpace; }
			set { mColorSpace = value; }
		}
		/// <summary>
		/// Gets or sets the interpolation to use when scaling or rotating an image.
		/// </summary>
		/// <par>
		/// If <b>Interpolation</b> is <see langword="null"/>
		/// <see cref="InterpolationType.Auto"/> is assumed.
		/// </par>
		public InterpolationType? Interpolation {
			get { return mInterpolation; }
			set { mInterpolation = value; }
		}
		/// <summary>
		/// Gets or sets a boolean indicating whether to use the IPL library when appropriate
		/// and available.
		/// </summary>
		/// <par>
		/// A value of <see langword="true"/> indicates where possible native IPL functions
		/// should be used in preference to the managed fall back code.
		/// </par>
		/// <par>
		/// A value of <see langword="false"/> indicates the managed fall back code should
		/// be used and the IPL library is ignored.
		/// </par>
		public bool UseIPL {
			get { return mUseIPL; }
			set { mUseIPL = value; }
		}
		/// <summary>
		/// Gets or sets the frame number of a multi-page (TIFF, GIF) or multi-resolution (JPEG) image.
		/// </summary>
		/// <par>
		/// The first frame of an image is frame <c>1</c>.
		/// </par>
		public long Frame {
			get { return mFrame; }
			set { mFrame = value; }
		}
		/// <summary>
		/// Gets or sets an <see cref="IGRect"/> describing the source area of an image.
		/// </summary>
		/// <par>
		/// If an empty rectangle is specified, it describes the entire image.
		/// </par>
		public IGRect Selection {
			get { return mSelection; }
			set { mSelection = value; }
		}
		/// <summary>
		/// Gets or sets the horizontal resolution (DPI) at which to rasterize an image, typically in a PDF rasterization operation.
		/// </summary>
		public double? HRes {
			get { return mHRes; }
			set { mHRes = value; }
		}
		/// <summary>
		/// Gets or sets the vertical resolution (DPI) at which to rasterize an image, typically in a PDF rasterization operation.
		/// </summary>
		public double? VRes {
			get { return mVRes; }
			set { mVRes = value; }
		}
		/// <summary>
		/// Gets or sets a boolean indicating whether to auto rotate/flip an image
		/// according to EXIF tags if present.
		/// </summary>
		public bool AutoRotate {
			get { return mAutoRotate; }
			set { mAutoRotate = value; }
		}
		/// <summary>
		/// Specifies the rendering intent to be used when converting a color or image.
		/// </summary>
		public RenderingIntentType RenderingIntent {
			get { return mRenderingIntent; }
			set { mRenderingIntent = value; }
		}
		/// <summary>
		/// Gets or sets an index defining an alpha channel in an image.
		/// </summary>
		/// <par>
		/// Alpha channels can be used to define transparency in an otherwise opaque
		/// image format such as TIFF.
		/// </par>
		public int TiffAlphaChannel {
			get { return mTiffAlphaChannel; }
			set { mTiffAlphaChannel = value; }
		}
		/// <summary>
		/// Specifies the crop box to be used when importing a page from a PDF file.
		/// </summary>
		public PdfBoxType PdfBox {
			get { return mPdfBox; }
			set { mPdfBox = value; }
		}
		/// <summary>
		/// Gets or sets a frame number (multipage GIF
		/// or animated PNG) or time specification (Quicktime and other Windows
		/// supported video formats) from which to draw frames or from which
		/// to perform an export operation.
		/// </summary>
		public double Time {
			get {
				// An unset time reads as 0. Use HasTime to tell 0 apart from "never set".
				if (!mTime.HasValue) {
					return 0;
				}
				return mTime.Value;
			}
			set { mTime = value; }
		}
		/// <summary>
		/// Used to determine if Time parameter was ever set of not.
		/// We have to know this as different components assume different default values.
		/// For instance image assumes 0, while media assumes '00:00.001'.
		/// </summary>
		internal bool HasTime {
			get { return mTime.HasValue; }
		}
		/// <summary>
		/// Gets or sets an <see cref="XColor"/> defining the color of a text glyph.
		/// </summary>
		/// <remarks>
		/// If a transparent color is used, it inverts the text in a source image.
		/// </remarks>
		public XColor TextColor {
			get { return mTextColor; }
			set { mTextColor = value; }
		}
		/// <summary>
		/// Gets or sets a string defining a language specification for selecting the appropriate font, e.g.
		/// "Latin" or "Japanese". Font substitution must be turned on for this to take effect.
		/// </summary>
		public string Language {
			get { return mLanguage; }
			set { mLanguage = value; }
		}
		/// <summary>
		/// Gets or sets a string defining a font for text output, e.g. "Arial".
		/// </summary>
		public string TextFont {
			get { return mTextFont; }
			set { mTextFont = value; }
		}
		/// <summary>
		/// Gets or sets a string defining a style specification.
		/// <para>
		/// One or more of the following values, delimited by a comma, may be used:
		/// "Regular, Bold, Italic, Bold+Italic."
		/// </para>
		/// <para>
		/// Using a style that is not available in a given font results in faux styling.
		/// </para>
		/// </summary>
		/// <remarks>
		/// Faux bolding is drawing the text twice. Faux italic slants the text by 10°
		/// to the right.
		/// </remarks>
		public string TextStyle {
			get { return mTextStyle; }
			set { mTextStyle = value; }
		}
		/// <summary>
		/// Gets or sets an integer representing the size, in pixels, of a text glyph.
		/// Not all fonts support all sizes reliably.
		/// </summary>
		public int TextSize {
			get { return mTextSize; }
			set { mTextSize = value; }
		}
		/// <summary>
		/// Gets or sets an offset specifying the horizontal alignment of text.
		/// <para>
		/// The offset <c>0.0</c> is left aligned, <c>0.5</c> is centered and <c>1.0</c>
		/// is right aligned.
		/// </para>
		/// </summary>
		public double TextHAlign {
			get { return mTextHAlign; }
			set { mTextHAlign = value; }
		}
		/// <summary>
		/// Gets or sets an offset specifying the vertical alignment of text.
		/// <para>
		/// The offset <c>0.0</c> is top aligned, <c>0.5</c> is centered and <c>1.0</c>
		/// is bottom aligned.
		/// </para>
		/// </summary>
		public double TextVAlign {
			get { return mTextVAlign; }
			set { mTextVAlign = value; }
		}
		/// <summary>
		/// Gets or sets a value specifying the spacing between adjacent text glyphs.
		/// <para>
		/// Can be used to correctly align a string of text with complex kerning.
		/// </para>
		/// </summary>
		public double Kerning {
			get { return mKerning; }
			set { mKerning = value; }
		}
		/// <summary>
		/// Gets or sets an offset specifying the position of a string representation in relation to the text output baseline.
		/// <para>
		/// A value of <c>0</c> places the shape directly on the baseline. A value of <c>100</c> places the top edge
		/// of the shape exactly 100% above the baseline. A value of <c>-100</c> places the bottom edge of
		/// the shape exactly 100% below the baseline.
		/// </para>
		/// <para>
		/// Can be used to correctly align a string of text with complex kerning.
		/// </para>
		/// </summary>
		public double Offset {
			get { return mOffset; }
			set {
				// Values are clamped to the range -100 to 100. For example, 250 becomes 100 and
				// -150 becomes -100.
				if (Math.Abs(value) > 100)
					value = value > 0 ? 100 : -100;
				mOffset = value;
			}
		}
		internal IGPoint Pos {
			get { return mPos; }
			set { mPos = value; }
		}
		internal Size? Size {
			get { return mSize; }
			set { mSize = value; }
		}
		internal List<IGPoint> Points {
			get { return mPoints; }
			set { mPoints = value; }
		}
		internal IGPoint Pin {
			get { return mPin; }
			set { mPin = value; }
		}
		/// <summary>
		/// Specifies the rendering mode to be used in image drawing. This information is fundamental
		/// to ImageGlue drawing and is controlled internally by ImageGlue. You cannot set the
		/// rendering mode directly, set the Transparency property instead.
		/// </summary>
		internal RenderingModeType RenderingMode {
			get { return mRenderingMode; }
			set {
				mRenderingMode = value;
				// Transparent and Blend force Transparency on. Switching back to another mode does
				// not turn it off again.
				if (mRenderingMode == RenderingModeType.Transparent || mRenderingMode == RenderingModeType.Blend)
					Transparency = true;
			}
		}
		internal string WorkingDir {
			get { return mWorkingDir; }
			set { mWorkingDir = value; }
		}
		internal string RgbIccProfile {
			get { return mRgbIccProfile; }
			set { mRgbIccProfile = value; }
		}
		internal string GrayIccProfile {
			get { return mGrayIccProfile; }
			set { mGrayIccProfile = value; }
		}
		internal string CmykIccProfile {
			get { return mCmykIccProfile; }
			set { mCmykIccProfile = value; }
		}
		internal int CodePage {
			get { return mCodePage; }
			set { mCodePage = value; }
		}
		internal string TextCharset {
			get { return mTextCharset; }
			set { mTextCharset = value; }
		}
		/// <summary>
		/// Additionally, sets all of the options to their default state.
		/// </summary>
		public void Reset() {
			mPin = null;
			mLimit = null;

			mPos = null;
			mSize = null;

			mTransform = new XTransform();
			// The transform is created with MirrorToPDF set. The PDF transform string used by
			// SetDocRect is taken from this transform.
			mTransform.MirrorToPDF = true;

			mPenSize = 1;
			mPenColor = new XColor(Canvas.DEFAULT_PENCOLOR);
			mPaintColor = new XColor(Canvas.DEFAULT_PAINTCOLOR);
			mPattern = new NImage();

			mHAlign = 0;
			mVAlign = 0;

			mTransparency = false;

			mShapeDrawing = ShapeDrawingType.Both;
			mCornerSize = new Size(16, 16);
			mPoints = new List<IGPoint>();

			mImageFit = ImageFitType.None;

			mSelection = new IGRect();

			mTime = null;
			mFrame = 1;
			mHRes = null;
			mVRes = null;
			mAutoRotate = true;
			mRgbIccProfile = "";
			mGrayIccProfile = "";
			mCmykIccProfile = "";
			mRenderingIntent = RenderingIntentType.Perceptual;
			mTiffAlphaChannel = 0;
			mWorkingDir = "";

			mPdfBox = PdfBoxType.Cropbox;

			mColorSpace = null;
			mInterpolation = null;
			mUseIPL = true;
			mRenderingMode = RenderingModeType.Copy;

			mLanguage = "Latin";
			mTextFont = "Arial";
			mTextHAlign = 0;
			mTextVAlign = 0;
			mKerning = 0;
			mOffset = 0;
			mTextColor = new XColor(Canvas.DEFAULT_TEXTCOLOR);
			mTextStyle = "";
			mTextSize = 10;
			mCodePage = 0;
			mTextCharset = "Default";

			mResizeCanvas = ResizeType.AlwaysResize;
	
			// Clearing the flags makes GetRect and SetDim ignore any earlier geometry.
			mCoordsSpecified = 0;
			mLegacyRect = new IGRect();
			mLegacyPos = new IGPoint();
			mLegacySize = new IGPoint();
			mInset = new IGPoint();
			mMove = new IGPoint();
		}
		/// <summary>
		/// Sets the options to the default options used in a <see cref="Canvas"/>.
		/// </summary>
		public void Reset(Canvas inCanvas) {
			Reset();
			// Canvas settings override the defaults. The colours and pattern are copied rather
			// than shared.
			Pattern = new NImage(inCanvas.Pattern);
			PaintColor = new XColor(inCanvas.PaintColor);
			PenColor = new XColor(inCanvas.PenColor);
			PenSize = inCanvas.PenSize;
			HAlign = inCanvas.HAlignOffset;
			VAlign = inCanvas.VAlignOffset;
			TextColor = new XColor(inCanvas.TextColor);
			TextStyle = inCanvas.TextStyle;
			TextSize = inCanvas.TextSize;
			mLanguage = inCanvas.Language;
			mTextFont = inCanvas.TextFont;
		}
		/// <summary>
		/// Sets the options to the specified options.
		/// </summary>
		public void Reset(DrawOptions inOptions) {
			Reset();
			// Reset has just made Transform the identity, so pre-combining the source transform
			// reproduces it. The call is skipped when there is nothing to combine.
			if (!inOptions.Transform.IsIdentity)
				Transform.PreCombine(inOptions.Transform);
			Pin = inOptions.Pin != null ? new IGPoint(inOptions.Pin) : null;
			Limit = inOptions.Limit;
			Pos = (inOptions.Pos != null) ? new IGPoint(inOptions.Pos) : null;
			Size = inOptions.Size;
			PenSize = inOptions.PenSize;
			PenColor = new XColor(inOptions.PenColor);
			PaintColor = new XColor(inOptions.PaintColor);
			// The same NImage instance is shared with the source options. The colours, by
			// contrast, are copied into new XColor objects.
			Pattern = inOptions.Pattern;

			HAlign = inOptions.HAlign;
			VAlign = inOptions.VAlign;

			Transparency = inOptions.Transparency;

			ShapeDrawing = inOptions.ShapeDrawing;
			CornerSize = inOptions.CornerSize;
			Points.Clear();
			Points.AddRange(inOptions.Points);
			ImageFit = inOptions.ImageFit;
			Selection = new IGRect(inOptions.Selection);
			// The field is copied rather than the Time property. The getter turns a missing time
			// into 0, and the setter would then make HasTime true on the copy.
			mTime = inOptions.mTime;
			Frame = inOptions.Frame;
			HRes = inOptions.HRes;
			VRes = inOptions.VRes;
			AutoRotate = inOptions.AutoRotate;
			RgbIccProfile = inOptions.RgbIccProfile;
			GrayIccProfile = inOptions.GrayIccProfile;
			CmykIccProfile = inOptions.CmykIccProfile;
			RenderingIntent = inOptions.RenderingIntent;
			TiffAlphaChannel = inOptions.TiffAlphaChannel;
			WorkingDir = inOptions.WorkingDir;
			PdfBox = inOptions.PdfBox;

			ColorSpace = inOptions.ColorSpace;
			Interpolation = inOptions.Interpolation;
			UseIPL = inOptions.UseIPL;
			// The RenderingMode setter runs after Transparency is copied. A Transparent or Blend
			// mode therefore leaves Transparency true in any case.
			RenderingMode = inOptions.RenderingMode;

			Language = inOptions.Language;
			TextFont = inOptions.TextFont;
			TextHAlign = inOptions.TextHAlign;
			TextVAlign = inOptions.TextVAlign;
			Kerning = inOptions.Kerning;
			Offset = inOptions.Offset;
			TextColor = new XColor(inOptions.TextColor);
			TextStyle = inOptions.TextStyle;
			TextSize = inOptions.TextSize;

			CodePage = inOptions.CodePage;
			TextCharset = inOptions.TextCharset;

			ResizeCanvas = inOptions.ResizeCanvas;

			mCoordsSpecified = inOptions.mCoordsSpecified;
			mLegacyRect = new IGRect(inOptions.mLegacyRect);
			mLegacyPos = new IGPoint(inOptions.mLegacyPos);
			mLegacySize = new IGPoint(inOptions.mLegacySize);
			mInset = new IGPoint(inOptions.mInset);
			mMove = new IGPoint(inOptions.mMove);
		}
		/// <summary>
		/// Creates a copy of this object.
		/// </summary>
		public object Clone() {
			// The copy is made through Reset(DrawOptions), so it follows the same
			// copy-versus-share rules.
			DrawOptions newOptions = new DrawOptions();
			newOptions.Reset(this);
			return newOptions;
		}
		/// <summary>
		/// Adds a collection of <see cref="IGPoint"/> to the list of points.
		/// </summary>
		internal void AddPoints(IEnumerable<IGPoint> inPoints) {
			Points.AddRange(inPoints);
		}
		/// <summary>
		/// Adds a collection of coordinates to the list of points.
		/// </summary>
		internal void AddPoints(IEnumerable<double> inPointCoords) {
			IEnumerator<double> coords = inPointCoords.GetEnumerator();
			while (coords.MoveNext()) {
				double x = coords.Current;
				// An odd number of coordinates throws. Any pairs read before the error have
				// already been added to Points.
				if (!coords.MoveNext())
					throw IGException.Create("Invalid number of coordinates");
				double y = coords.Current;
				Points.Add(new IGPoint(x, y));
			}
		}
		/// <summary>
		/// If a transformation has been specified then transform the specified bounding box.
		/// </summary>
		/// <returns><see langword="true"/> if the bounds were transformed.</returns>
		internal bool TransformRect(IGRect inRect) {
			if (!Transform.IsIdentity) {
				// The rectangle is mapped onto itself, so the caller's IGRect is modified.
				Transform.Map(inRect, inRect);
				return true;
			}
			return false;
		}
		/// <summary>
		/// Limits the bounding rectangle to the specified limits.
		/// </summary>
		/// <returns>Always <see langword="true"/>.</returns>
		internal bool LimitRect(IGRect inRect) {
			// The transform is applied to the rectangle in place first. Pin then moves the
			// top-left corner onto the pin, with the offset rounded to whole pixels. The limits
			// then shrink the rectangle while keeping its proportions.
			TransformRect(inRect);
			// impose limits/pinning 
			if (Pin != null) {
				inRect.Move(Utils.ToInt32(Pin.X - inRect.Left), Utils.ToInt32(Pin.Y - inRect.Top));
			}
			if (Limit != null) {
				if (Limit.Value.Width > 0) {
					if (inRect.Width > Limit.Value.Width) {
						// For example, a 400x200 rectangle with a limit width of 100 gives a scale
						// of 0.25, so the result is 100x50. The height check below then tests the
						// already-shrunk rectangle.
						double scale = (double)Limit.Value.Width / inRect.Width;
						inRect.Width = Limit.Value.Width;
						inRect.Height = scale * inRect.Height;
					}
				}
				if (Limit.Value.Height > 0) {
					if (inRect.Height > Limit.Value.Height) {
						double scale = (double)Limit.Value.Height / inRect.Height;
						inRect.Height = Limit.Value.Height;
						inRect.Width = scale * inRect.Width;
					}
				}
			}
			return true;
		}
		/// <summary>
		/// Returns <see langword="true"/> if any required size or dimension is specified.
		/// </summary>
		internal bool HasDim {
			get { return IsAnySpecified(CoordsSpecified.Size, CoordsSpecified.Rect); }
		}
		/// <summary>
		/// Calculates the suitable dimensions that any Width, Height Size or Rect specified
		/// will maintain the correct aspect ratio.
		/// </summary>
		/// <returns>False if no width or height is specified.</returns>
		internal bool SetDim(double natWidth, double natHeight) {
			// This returns false and changes nothing unless some width or height key was given.
			// Otherwise it fills in mLegacySize and marks Size as specified, so later calls to
			// GetRect use the result.
			if (!IsAnySpecified(
				DrawOptions.CoordsSpecified.Width, DrawOptions.CoordsSpecified.WidthLT, DrawOptions.CoordsSpecified.WidthHT,
				DrawOptions.CoordsSpecified.Height, DrawOptions.CoordsSpecified.HeightLT, DrawOptions.CoordsSpecified.HeightHT))
				return false;

			bool kWidthLT = false;
			// "W<500" caps the width at the natural width. For a natural width of 400, the width
			// becomes 400 and the height later becomes the natural height. For a natural width of
			// 600, the width stays 500.
			if (IsSpecified(CoordsSpecified.WidthLT)) {
				if (natWidth < mLegacySize.X) {
					mLegacySize.X = natWidth;
					kWidthLT = true;
				}
			}
			else if (!IsSpecified(CoordsSpecified.Width))
				mLegacySize.X = natWidth;
		
			bool kHeightLT = false;
			if (IsSpecified(CoordsSpecified.HeightLT)) {
				if (natHeight < mLegacySize.Y) {
					mLegacySize.Y = natHeight;
					kHeightLT = true;
				}
			}
			else if (!IsSpecified(CoordsSpecified.Height))
				mLegacySize.Y = natHeight;

			// When only the width is given, the height follows the natural aspect ratio. For
			// example, W=200 on a 400x300 image gives 200*300/400 = 150.
			if (IsAnySpecified(CoordsSpecified.Width, CoordsSpecified.WidthHT, CoordsSpecified.WidthLT)
		    && !IsAnySpecified(CoordsSpecified.Height, CoordsSpecified.HeightHT, CoordsSpecified.HeightLT))
				mLegacySize.Y = (kWidthLT ? natHeight : mLegacySize.X * natHeight / natWidth);
		
			else if (IsAnySpecified(CoordsSpecified.Height, CoordsSpecified.HeightHT, CoordsSpecified.HeightLT)
		    && !IsAnySpecified(CoordsSpecified.Width, CoordsSpecified.WidthHT, CoordsSpecified.WidthLT))
				mLegacySize.X = (kHeightLT ? natWidth : mLegacySize.Y * natWidth / natHeight);

			SetSpecified(CoordsSpecified.Size, true);
			return true;
		}
		/// <summary>
		/// Calculates a suitable rectangle for the provided natural rectangle.
		/// <para>For instance, if a rect or size is specified in the draw options then
		/// this rectangle is returned; if the pos or width or height is specified then the
		/// natural rectangle is returned; and if nothing is specified the fit rectangle is
		/// returned (subject to aspect ratio and centring).</para>
		/// </summary>
		internal IGRect GetRect(IGRect inNatRect, IGRect inFitRect, ImageFitType inFit) {
			// With AspectRatio fitting, the fit rectangle becomes the target. inNatRect is then
			// scaled and aligned into that target, and it is modified and returned.
			IGRect rect = GetRect(inFit == ImageFitType.AspectRatio ? inFitRect : inNatRect);
			if (inFit == ImageFitType.AspectRatio) {
				inNatRect.ScaleAspectRatio(rect, false);
				inNatRect.Centre(rect, HAlign, VAlign);
				return inNatRect;
			}
			// Centring with HAlign and VAlign happens only when no position was given and the
			// result is smaller than the fit area on either axis.
			if (!IsAnySpecified(CoordsSpecified.Pos, CoordsSpecified.X, CoordsSpecified.Y, CoordsSpecified.Rect)) {
				if (rect.Width < inFitRect.Width || rect.Height < inFitRect.Height)
					rect.Centre(new IGRect(inFitRect), HAlign, VAlign);
			}
			return rect;
		}
		internal IGRect GetRect(IGPoint inFitSize) {
			return GetRect(new IGRect(inFitSize.X, inFitSize.Y), new IGRect(inFitSize.X, inFitSize.Y));
		}
		/// <summary>
		/// Calculates a suitable rectangle for the provided natural rectangle.
		/// <para>For instance, if a rect or size is specified in the draw options then
		/// this rectangle is returned; if the pos or width or height is specified then the
		/// natural rectangle is returned; and if nothing is specified the fit rectangle is
		/// returned (subject to aspect ratio and centring).</para>
		/// <para>If no pos, width or height is specified, while the natural rectange is smaller
		/// than the fit rectangle, the natural rectangle is centred in the fit rectange.</para>
		/// </summary>
		internal IGRect GetRect(IGRect inNatRect, IGRect inFitRect) {
			IGRect rect = GetRect(inNatRect);
			// The Pos property is checked here as well as the parsed position flags. Either one
			// suppresses centring.
			if (Pos == null) {
				if (!IsAnySpecified(CoordsSpecified.Pos, CoordsSpecified.X, CoordsSpecified.Y, CoordsSpecified.Rect)) {
					if (rect.Width < inFitRect.Width || rect.Height < inFitRect.Height)
						rect.Centre(new IGRect(inFitRect), HAlign, VAlign);
				}
			}
			return rect;
		}
		/// <summary>
		/// Calculates a suitable rectangle for the provided natural rectangle.
		/// <para>For instance, if a rect or size is specified in the draw options then
		/// this rectangle is returned; if the pos or width or height is specified then the
		/// natural rectangle is returned.</para>
		/// </summary>
		internal IGRect GetRect(IGRect inSubstituteRect) {
			// If no geometry gives a size, the substitute's size is used at the computed offset.
			// If only one side is known, the other is derived from the substitute's proportions.
			// For example, a width of 200 against a 400x300 substitute gives a height of 150.
			IGRect aRect = GetRect();
			if (aRect.Width == 0 && aRect.Height == 0) {
				IGRect substRect = new IGRect(inSubstituteRect);
				substRect.Move(aRect.Left, aRect.Top);
				aRect = substRect;
			}
			else if (aRect.Height == 0) {
				aRect.Height = inSubstituteRect.Height * aRect.Width / inSubstituteRect.Width;
			}
			else if (aRect.Width == 0) {
				aRect.Width = inSubstituteRect.Width * aRect.Height / inSubstituteRect.Height;
			}
			return aRect;
		}
		/// <summary>
		/// Gets a suitable bounding box for any geometry specified in the options.
		/// </summary>
		internal IGRect GetRect() {
			// A Rect key overrides Pos, X, Y, Size, Width and Height. Without it, the position
			// gives a zero-size rectangle at that point and the size extends it to the right and
			// down.
			IGRect aRect = new IGRect(mLegacyRect);
			//calculate the left, bottom, right, top from the legacy params
			if (!IsSpecified(CoordsSpecified.Rect)) {
				if (IsSpecified(CoordsSpecified.Pos) || IsSpecified(CoordsSpecified.X) || IsSpecified(CoordsSpecified.Y)) {
					aRect.Top = aRect.Bottom = Utils.ToInt32(mLegacyPos.Y);
					aRect.Left = aRect.Right = Utils.ToInt32(mLegacyPos.X);
				}
				if (IsSpecified(CoordsSpecified.Size) || IsSpecified(CoordsSpecified.Width) || IsSpecified(CoordsSpecified.Height)) {
					aRect.Bottom += Utils.ToInt32(mLegacySize.Y);
					aRect.Right += Utils.ToInt32(mLegacySize.X);
				}
			}
			//contract the bounding box by the insetting
			//move the bounding box by the moving
			aRect.Top += Utils.ToInt32(mMove.Y + mInset.Y);
			aRect.Bottom += Utils.ToInt32(mMove.Y - mInset.Y);
			aRect.Left += Utils.ToInt32(mMove.X + mInset.X);
			aRect.Right += Utils.ToInt32(mMove.X - mInset.X);
			return aRect;
		}
		/// <summary>
		/// Sets the bounds of the PDF representation that drawing will take place in.
		/// This is principally used for PDF conversion of the image or to position a
		/// called PDF within the actual image.
		/// </summary>
		internal void SetDocRect(Canvas inCanvas, IGRect inRect) {
			// ABCpdf coordinates put 0,0 at the bottom left, so the rectangle is converted with
			// CoordUtils.ToPdf before use.
			inCanvas.Doc.Transform.String = Transform.PdfTransformString;
			inCanvas.Doc.Rect.String = CoordUtils.ToPdf(inRect.String).String;

			// bit of an ugly hack.
			// the transform works fine, but the pin and limit are a little more troublesome w/pdf coordinate orientation
			if (Pin != null) {
				XPoint pdfPin = CoordUtils.ToPdf(Pin.X, Pin.Y);
				XRect pdfRect = new XRect();
				inCanvas.Doc.Transform.Map(inCanvas.Doc.Rect, pdfRect);

				// move pdf so that top left corner will be same as pin...
				// since we are using coordinates that have top left as 0,0 not
				// the actual pdf coordinates, 0,0 is on the bottom left corner
				inCanvas.Doc.Transform.Translate(pdfPin.X - pdfRect.Left, pdfPin.Y - pdfRect.Top);
			}
			if (Limit != null) {
				// Magnification is centred on the pin, or on the converted origin when there is no
				// pin, so that this point stays fixed while the content shrinks.
				XPoint pdfLimit = (Pin == null) ? CoordUtils.ToPdf(0d, 0d) : CoordUtils.ToPdf(Pin.X, Pin.Y);
				XRect pdfRect = new XRect();
				inCanvas.Doc.Transform.Map(inCanvas.Doc.Rect, pdfRect);
				if (Limit.Value.Width > 0) {
					if (pdfRect.Width > Limit.Value.Width) {
						double scale = (double)Limit.Value.Width / pdfRect.Width;
						inCanvas.Doc.Transform.Magnify(scale, scale, pdfLimit.X, pdfLimit.Y);
						// The rectangle is re-mapped after the width scaling so that the height
						// test sees the reduced size.
						inCanvas.Doc.Transform.Map(inCanvas.Doc.Rect, pdfRect);
					}
				}
				if (Limit.Value.Height > 0) {
					if (pdfRect.Height > Limit.Value.Height) {
						double scale = (double)Limit.Value.Height / pdfRect.Height;
						inCanvas.Doc.Transform.Magnify(scale, scale, pdfLimit.X, pdfLimit.Y);
					}
				}
			}
		}
		/// <summary>
		/// Gets or sets a value indicating how the canvas is sized when drawing.
		/// </summary>
		internal ResizeType ResizeCanvas {
			get { return mResizeCanvas; }
			set { mResizeCanvas = value; }
		}

		/// <summary>
		/// If the width or height of the provided canvas is undefined, then set the
		/// canvas to the supplied width and height if required. Otherwise do nothing.
		/// </summary>
		internal void ResizeTheCanvas(Canvas inCanvas, IGRect inRect) {
			ResizeTheCanvas(inCanvas, new IGPoint(inRect.Width, inRect.Height));
		}
		internal void ResizeTheCanvas(Canvas inCanvas, IGPoint inSize) {
			ResizeTheCanvas(inCanvas, inSize, false);
		}
		/// <summary>
		/// Ensures that the canvas is sized appropriately.
		/// </summary>
		/// <param name="inCanvas">The canvas in question.</param>
		/// <param name="inSize">The desired size of the canvas.</param>
		/// <param name="inColorCanvas">If the canvas is uninitialized, the initial bitmap
		/// is acquired using it's dimensions.</param>
		internal bool ResizeTheCanvas(Canvas inCanvas, IGPoint inSize, bool inColorCanvas) {
			bool changed = false;
			if (ResizeCanvas == ResizeType.NeverResize)
				return changed;
			// In this mode each requested dimension is raised to at least 256. This is written
			// back into the caller's inSize.
			if (ResizeCanvas == ResizeType.ResizeDefaultOrBigger) {
				if (inSize.X < 256)
					inSize.X = 256;
				if (inSize.Y < 256)
					inSize.Y = 256;
			}
			// Only a dimension that is still 0 is set, so an existing canvas is never resized
			// here. The result is true if either setter reported a change.
			if (inCanvas.Width == 0 || inCanvas.Height == 0) {
				if (inCanvas.Width == 0)
					changed |= inCanvas.SetWidth(inSize.X, inColorCanvas);
				if (inCanvas.Height == 0)
					changed |= inCanvas.SetHeight(inSize.Y, inColorCanvas);
			}
			return changed;
		}
		/// <summary>
		/// Parses a string of drawing parameters and sets up a set of drawing options accordingly.
		/// </summary>
		/// <exception cref="IGException">
		/// Thrown if an unknown parameter.
		/// </exception>
		internal void ProcessParams(string inParams) {
			// A null or empty string leaves every option unchanged.
			if (inParams == null || inParams.Length == 0)
				return;
			// process params without re-ordering them for correct operation
			inParams = ProcessOverrideParams(inParams);
			inParams = ProcessPositioningParams(inParams);
			inParams = ProcessTransformParams(inParams);
			inParams = ProcessShapeParams(inParams);
			inParams = ProcessImageParams(inParams);
			inParams = ProcessTextParams(inParams);
			if (inParams.Length > 0) {
				// check for unexpected parameters
				// select and export parameters are handled internally by Canvas
				// since they are commonly passed to the ProcessParams
				List<string> validSelOptions = new List<string> ();
				validSelOptions.AddRange (XSelect.GetParams ());
				validSelOptions.AddRange (XExport.GetParams ());
				// build list of parameters
				MatchCollection matches = TextConv.ToMatches(inParams);
				foreach (Match match in matches) {
					string[] parts = TextConv.ToValues(match);
					if (parts != null) {
						// Credential keys are rejected outright rather than being passed on.
						if (Utils.IsSame(parts[0], "user")
							|| Utils.IsSame(parts[0], "password")
							|| Utils.IsSame(parts[0], "domain")) {
							throw IGException.Create("Impersonation no longer supported.");
						}
						else if (!validSelOptions.Contains (parts[0].ToLowerInvariant ())) {
						    throw IGException.Create(string.Format("Invalid parameter(s): {0}", parts[0]));
						}
					}
				}
			}
		}

		private string ProcessOverrideParams(string inParams) {
			if (inParams == null || inParams.Length == 0)
				return inParams;
			// if either paint or draw aren't covered by the Coords property setting
			// the user's preferences stored in the Canvas are set...
			NImage defaultPattern = Pattern;
			StringBuilder parsedParams = new StringBuilder();
			MatchCollection matches = TextConv.ToMatches(inParams);
			foreach (Match match in matches) {
				string[] parts = TextConv.ToValues(match);
				if (parts != null) {
					if (Utils.IsSame(parts[0], "PenColor"))
						PenColor = XColor.ToColor(parts[1]);
					else if (Utils.IsSame(parts[0], "PaintColor")) {
						if (!Utils.IsSame(parts[1], "pattern")) {
							Pattern = new NImage();
							PaintColor = XColor.ToColor(parts[1]);
						}
						else
							Pattern = defaultPattern;
					}
					else if (Utils.IsSame(parts[0], "PenSize"))
						PenSize = TextConv.ToInt(parts[1]);
					else if (Utils.IsSame(parts[0], "HAlign")) {
						HAlign = HAlignToOffset(parts[1]);
						// HAlign and VAlign set both the drawing alignment and the text alignment.
						TextHAlign = HAlign;
					}
					else if (Utils.IsSame(parts[0], "VAlign")) {
						VAlign = VAlignToOffset(parts[1]);
						TextVAlign = VAlign;
					}
					// this is a hidden undocumented parameter for future growth
					else if (Utils.IsSame(parts[0], "Dither")) {
					}
					else
						parsedParams.AppendFormat("{0} ", match.Value);
				}
			}
			// Every unconsumed key is passed on with a trailing space, so the next stage can
			// re-tokenise it.
			return parsedParams.ToString();
		}
		internal double VAlignToOffset(string inValue) {
			// Only these three words are accepted. They map to 0, 0.5 and 1, matching the offsets
			// used by Centre.
			if (Utils.IsSame(inValue, "top"))
				return 0.0f;
			if (Utils.IsSame(inValue, "middle"))
				return 0.5f;
			if (Utils.IsSame(inValue, "bottom"))
				return 1.0f;
			throw IGException.Create("Valid VAlign values are: top, middle, bottom.");
		}
		internal double HAlignToOffset(string inValue) {
			if (Utils.IsSame(inValue, "left"))
				return 0.0f;
			if (Utils.IsSame(inValue, "middle"))
				return 0.5f;
			if (Utils.IsSame(inValue, "right"))
				return 1.0f;
			throw IGException.Create("Valid HAlign values are: left, middle, right.");
		}
		string ProcessPositioningParams(string inParams) {
			if (inParams == null || inParams.Length == 0)
				return inParams;
			StringBuilder parsedParams = new StringBuilder();
			MatchCollection matches = TextConv.ToMatches(inParams.ToString());
			foreach (Match match in matches) {
				TextConv.OperatorType options = TextConv.ToOperator(match);
				string[] parts = TextConv.ToValues(match);
				if (parts != null) {
					if (Utils.IsSame(parts[0], "Pos") || Utils.IsSame(parts[0], "Position")) {
						// Pos replaces both coordinates. A later X or Y key then overwrites a
						// single coordinate.
						mLegacyPos = IGPoint.ToPoint(parts[1]);
						SetSpecified(DrawOptions.CoordsSpecified.Pos, true);
					}
					else if (Utils.IsSame(parts[0], "Size")) {
						mLegacySize = IGPoint.ToPoint(parts[1]);
						SetSpecified(DrawOptions.CoordsSpecified.Size, true);
					}
					else if (Utils.IsSame(parts[0], "Rect") || Utils.IsSame(parts[0], "Rectangle")) {
						mLegacyRect = new IGRect(parts[1]);
						SetSpecified(DrawOptions.CoordsSpecified.Rect, true);
					}
					else if (Utils.IsSame(parts[0], "Inset")) {
						mInset = IGPoint.ToPoint(parts[1]);
					}
					else if (Utils.IsSame(parts[0], "Move")) {
						mMove = IGPoint.ToPoint(parts[1]);
					}
					else if (Utils.IsSame(parts[0], "X")) {
						// X alone sets only the horizontal coordinate. The vertical coordinate
						// keeps its previous value, which is 0 after Reset.
						mLegacyPos.X = TextConv.ToDouble(parts[1]);
						SetSpecified(CoordsSpecified.X, true);
					}
					else if (Utils.IsSame(parts[0], "Y")) {
						mLegacyPos.Y = TextConv.ToDouble(parts[1]);
						SetSpecified(CoordsSpecified.Y, true);
					}
					else if (Utils.IsSame(parts[0], "W") || Utils.IsSame(parts[0], "Width")) {
						mLegacySize.X = TextConv.ToDouble(parts[1]);
						// "W<n" and "W>n" set the WidthLT and WidthHT flags, which only SetDim
						// reads. A plain "W=n" together with a plain height also counts as Size.
						if (options == TextConv.OperatorType.LessThan)
							SetSpecified(DrawOptions.CoordsSpecified.WidthLT, true);
						else if (options == TextConv.OperatorType.HigherThan)
							SetSpecified(DrawOptions.CoordsSpecified.WidthHT, true);
						else {
							SetSpecified(DrawOptions.CoordsSpecified.Width, true);
							if (IsSpecified(DrawOptions.CoordsSpecified.Height))
								SetSpecified(DrawOptions.CoordsSpecified.Size, true);
						}
					}
					else if (Utils.IsSame(parts[0], "H") || Utils.IsSame(parts[0], "Height")) {
						mLegacySize.Y = TextConv.ToDouble(parts[1]);
						// The height handling mirrors the width handling. A plain height after a
						// plain width marks Size as specified.
						if (options == TextConv.OperatorType.LessThan)
							SetSpecified(DrawOptions.CoordsSpecified.HeightLT, true);
						else if (options == TextConv.OperatorType.HigherThan)
							SetSpecified(DrawOptions.CoordsSpecified.HeightHT, true);
						else {
							SetSpecified(DrawOptions.CoordsSpecified.Height, true);
							if (IsSpecified(DrawOptions.CoordsSpecified.Width))
								SetSpecified(DrawOptions.CoordsSpecified.Size, true);
						}
					}
					else
						parsedParams.AppendFormat("{0} ", match.Value);
				}
			}
			return parsedParams.ToString();
		}
		string ProcessTransformParams(string inParams) {
			if (inParams == null || inParams.Length == 0)
				return "";
			StringBuilder parsedParams = new StringBuilder();
			MatchCollection matches = TextConv.ToMatches(inParams.ToString());
			foreach (Match match in matches) {
				string[] parts = TextConv.ToValues(match);
				if (parts != null) {
					if (Utils.IsSame(parts[0], "Rotate") || Utils.IsSame(parts[0], "Rotation")) {
						double[] param = TextConv.ToDoubles(parts[1], new char[] {','});
						// One value rotates about 0,0. Three values give the angle followed by the
						// centre of rotation.
						if (param.Length != 1 && param.Length != 3)
							throw IGException.Create(string.Format("Invalid number of rotation values {0}, expected 1 or 3", param.Length));
						double angle = param[0];
						double hOffset = (param.Length == 3) ? (param[1]) : 0.0;
						double vOffset = (param.Length == 3) ? (param[2]) : 0.0;
						Transform.Rotate(angle, hOffset, vOffset);
					}
					else if (Utils.IsSame(parts[0], "Scale") || Utils.IsSame(parts[0], "Stretch")) {
						double[] param = TextConv.ToDoubles(parts[1], new char[] { ',' });
						// One value scales both axes equally. Two values scale the axes
						// separately. Four values also give the centre of scaling.
						if (param.Length == 1)
							Transform.Magnify(param[0], param[0], 0.0, 0.0);
						else if (param.Length == 2)
							Transform.Magnify(param[0], param[1], 0.0, 0.0);
						else if (param.Length == 4)
							Transform.Magnify(param[0], param[1], param[2], param[3]);
						else
							throw IGException.Create(string.Format("Invalid number of rotation values {0}, expected 1,2 or 4", param.Length));
					}
					else if (Utils.IsSame(parts[0], "Skew")) {
						double[] param = TextConv.ToDoubles(parts[1], new char[] { ',' });
						if (param.Length == 1)
							Transform.Skew(-param[0], -param[0], 0.0, 0.0);
						else if (param.Length == 2)
							Transform.Skew(param[0], param[1], 0.0, 0.0);
						else if (param.Length == 4)
							Transform.Skew(param[0], param[1], param[2], param[3]);
						else
							throw IGException.Create(string.Format("Invalid number of rotation values {0}, expected 1,2 or 4", param.Length));
					}
					else if (Utils.IsSame(parts[0], "Translate")) {
						double[] param = TextConv.ToDoubles(parts[1], new char[] { ',' });
						if (param.Length == 2)
							Transform.Translate(param[0], param[1]);
						else
							throw IGException.Create(string.Format("Invalid number of rotation values {0}, expected 2", param.Length));
					}
					else if (Utils.IsSame(parts[0], "Pin")) {
						double[] param = TextConv.ToDoubles(parts[1], new char[] {','});
						// Pin needs exactly two coordinates. It is stored as a point and applied
						// later by LimitRect and SetDocRect.
						if (param.Length == 2)
							Pin = new IGPoint(param[0], param[1]);
						else
							throw IGException.Create(string.Format("Invalid number of rotation values {0}, expected 2", param.Length));
					}
					else if (Utils.IsSame(parts[0], "LimitHeight")) {
						// The width already set by LimitWidth is kept, or 0 if there is none.
						// "LimitHeight=0" with no prior width therefore throws in the Limit
						// setter.
						Limit = new Size((Limit != null) ? Limit.Value.Width : 0, TextConv.ToInt(parts[1]));
					}
					else if (Utils.IsSame(parts[0], "LimitWidth")) {
						// The height already set by LimitHeight is kept, or 0 if there is none.
						Limit = new Size(TextConv.ToInt(parts[1]), (Limit != null) ? Limit.Value.Height : 0);
					}
					else
						parsedParams.AppendFormat("{0} ", match.Value);
				}
			}
			return parsedParams.ToString();
		}
		internal string ProcessShapeParams(string inParams) {
			if (inParams == null || inParams.Length == 0)
				return inParams;
			StringBuilder parsedParams = new StringBuilder();
			MatchCollection matches = TextConv.ToMatches(inParams.ToString());
			foreach (Match match in matches) {
				string[] parts = TextConv.ToValues(match);
				if (parts != null) {
					if (Utils.IsSame(parts[0], "Op") || Utils.IsSame(parts[0], "Operation"))
						ShapeDrawing = (ShapeDrawingType)Enum.Parse(typeof(ShapeDrawingType), parts[1], true);
					else if (Utils.IsSame(parts[0], "OpenGL")) {
					}
					else if (Utils.IsSame(parts[0], "CornerSize")) {
						int[] coords = TextConv.ToInts(parts[1], new char[] {','});
						// CornerSize needs exactly two integers.
						if (coords.Length == 2)
							CornerSize = new Size(coords[0], coords[1]);
						else
							throw IGException.Create(string.Format("Invalid CornerSize: {0}, expected two numbers, e.g.60,60", parts[1]));
					}
					else if (Utils.IsSame(parts[0], "Points")) {
						Points.AddRange(IGPoint.ToPoints(parts[1], new char[] {','}));
					}
					else
						parsedParams.AppendFormat("{0} ", match.Value);
				}
			}
			return parsedParams.ToString();
		}
		string ProcessImageParams(string inParams) {
			if (inParams == null || inParams.Length == 0)
				return inParams;
			StringBuilder parsedParams = new StringBuilder();
			MatchCollection matches = TextConv.ToMatches(inParams.ToString());
			foreach (Match match in matches) {
				string[] parts = TextConv.ToValues(match);
				if (parts != null) {
					if (Utils.IsSame(parts[0], "Image")) {
						Frame = TextConv.ToInt(parts[1]);
					}
					else if (Utils.IsSame(parts[0], "Time")) {
						Time = TextConv.ToDouble(parts[1]);
					}
					else if (Utils.IsSame(parts[0], "Fit")) {
						bool fitOption = TextConv.ToBool(parts[1]);
						// A true value gives AspectRatio and false gives None. Stretch cannot be
						// selected from the parameter string.
						ImageFit = (fitOption) ? ImageFitType.AspectRatio : ImageFitType.None;
					}
					else if (Utils.IsSame(parts[0], "Mode")) {
						// This goes through the property setter, so Transparent or Blend also
						// switch Transparency on.
						RenderingMode = (RenderingModeType)Enum.Parse(typeof(RenderingModeType), parts[1], true);
					}
					else if (Utils.IsSame(parts[0], "ModeColor")) {
						// no longer used in drawing operations
					}
					else if (Utils.IsSame(parts[0], "SourceRectangle") || Utils.IsSame(parts[0], "SrcRect")) {
						// The selection is parsed in place. A rectangle with zero width or height
						// is rejected, because an empty rectangle would otherwise mean the whole
						// image.
						Selection.String = parts[1];
						if (Selection.Width == 0 || Selection.Height == 0)
							throw IGException.Create(string.Format("Invalid source rect: {0}", parts[1]));
					}
					else if (Utils.IsSame(parts[0], "Interpolation")) {
						Interpolation = ToSupportedInterpolation(parts[1]);
					}
					else if (Utils.IsSame(parts[0], "EdgeSmoothing")) {
						// no longer applicable
					}
					else if (Utils.IsSame(parts[0], "IPL")) {
						UseIPL = TextConv.ToBool(parts[1]);
					}
					else if (Utils.IsSame(parts[0], "Res")) {
						HRes = XReadOptions.NormalizeResolution(TextConv.ToDouble(parts[1]));
						// Res sets both resolutions. A later HRes or VRes in the same string
						// overrides one of them, because keys are applied in order.
						VRes = HRes;
					}
					else if (Utils.IsSame(parts[0], "HRes")) {
						HRes = XReadOptions.NormalizeResolution(TextConv.ToDouble(parts[1]));
					}
					else if (Utils.IsSame(parts[0], "VRes")) {
						VRes = XReadOptions.NormalizeResolution(TextConv.ToDouble(parts[1]));
					}
					else if (Utils.IsSame(parts[0], "Timeout")) {
						// no longer applicable
					}
					else if (Utils.IsSame(parts[0], "ColorSpace")) {
						// Names without a mapping become null, which keeps the image's existing
						// colour space.
						ColorSpace = ToSupportedColorSpace(parts[1]);
					}
					else if (Utils.IsSame(parts[0], "AntiAlias")) {
						// no longer applicable
					}
					else if (Utils.IsSame(parts[0], "AutoRotate"))
						AutoRotate = TextConv.ToBool(parts[1]);
					else if (Utils.IsSame(parts[0], "IccCmyk"))
						CmykIccProfile = parts[1];
					else if (Utils.IsSame(parts[0], "IccRgb"))
						RgbIccProfile = parts[1];
					else if (Utils.IsSame(parts[0], "IccGray"))
						GrayIccProfile = parts[1];
					else if (Utils.IsSame(parts[0], "RenderingIntent"))
						RenderingIntent = (RenderingIntentType)Enum.Parse(typeof(RenderingIntentType), parts[1], true);
					else if (Utils.IsSame(parts[0], "TiffAlphaChannel")) {
						TiffAlphaChannel = TextConv.ToInt(parts[1]);
					}
					else if (Utils.IsSame(parts[0], "PdfCropBox")) {
						PdfBox = (PdfBoxType)Enum.Parse(typeof(PdfBoxType), parts[1], true);
					}
					else if (Utils.IsSame(parts[0], "WorkingDir")) {
						WorkingDir = parts[1];
					}
					else
						parsedParams.AppendFormat("{0} ", match.Value);
				}
			}
			return parsedParams.ToString();
		}
		ColorSpaceType? ToSupportedColorSpace(string inColorSpace) {
			// "Undefined" maps to ColorSpaceType.None. This is distinct from null, which means
			// "keep the existing colour space".
			if (Utils.IsSame(inColorSpace, "Undefined"))
				return ColorSpaceType.None;
			if (Utils.IsSame(inColorSpace, "RGB"))
				return ColorSpaceType.DeviceRGB;
			if (Utils.IsSame(inColorSpace, "sRGB"))
				return ColorSpaceType.CalRGB;
			if (Utils.IsSame(inColorSpace, "Gray"))
				return ColorSpaceType.DeviceGray;
			if (Utils.IsSame(inColorSpace, "Transparent"))
				return null;
			if (Utils.IsSame(inColorSpace, "OHTA"))
				return null;
			if (Utils.IsSame(inColorSpace, "XYZ"))
				return ColorSpaceType.Lab;
			if (Utils.IsSame(inColorSpace, "YCbCr"))
				return null;
			if (Utils.IsSame(inColorSpace, "YCC"))
				return null;
			if (Utils.IsSame(inColorSpace, "YIQ"))
				return null;
			if (Utils.IsSame(inColorSpace, "YPbPr"))
				return null;
			if (Utils.IsSame(inColorSpace, "YUV"))
				return null;
			if (Utils.IsSame(inColorSpace, "CMYK"))
				return ColorSpaceType.DeviceCMYK;
			return null;
		}

		InterpolationType? ToSupportedInterpolation(string inInterpolation) {
			if (Utils.IsSame(inInterpolation, "Auto"))
				return InterpolationType.Auto;
			if (Utils.IsSame(inInterpolation, "Nearest"))
				return InterpolationType.NearestNeighbor;
			if (Utils.IsSame(inInterpolation, "Linear"))
				return InterpolationType.Linear;
			if (Utils.IsSame(inInterpolation, "Cubic") || Utils.IsSame(inInterpolation, "BiCubic"))
				return InterpolationType.Cubic;
			if (Utils.IsSame(inInterpolation, "Super"))
				return InterpolationType.Super;
			// An unknown name returns null, which the Interpolation property treats as Auto.
			return null;
		}
		string ProcessTextParams(string inParams) {
			if (inParams == null || inParams.Length == 0)
				return inParams;
			StringBuilder parsedParams = new StringBuilder();
			MatchCollection matches = TextConv.ToMatches(inParams.ToString());
			foreach (Match match in matches) {
				string[] parts = TextConv.ToValues(match);
				if (parts != null) {
					if (Utils.IsSame(parts[0], "Kerning")) {
						Kerning = TextConv.ToDouble(parts[1]);
					}
					else if (Utils.IsSame(parts[0], "Offset")) {
						Offset = TextConv.ToDouble(parts[1]);
					}
					else if (Utils.IsSame(parts[0], "Points")) {
						// "Points" has already been consumed by ProcessShapeParams when this runs
						// through ProcessParams.
						Points.AddRange(IGPoint.ToPoints(parts[1]));
					}
					else if (Utils.IsSame(parts[0], "CodePage")) {
						CodePage = TextConv.ToInt(parts[1]);
					}
					else if (Utils.IsSame(parts[0], "TextCharset")) {
						TextCharset = parts[1];
					}
					else if (Utils.IsSame(parts[0], "TextFont")) {
						TextFont = parts[1];
					}
					else if (Utils.IsSame(parts[0], "TextSize")) {
						TextSize = TextConv.ToInt(parts[1]);
					}
					else if (Utils.IsSame(parts[0], "TextStyle")) {
						TextStyle = parts[1];
					}
					else if (Utils.IsSame(parts[0], "TextColor")) {
						TextColor = XColor.ToColor(parts[1]);
					}
					else {
						parsedParams.AppendFormat("{0} ", match.Value);
					}
				}
			}
			return parsedParams.ToString();
		}
		bool IsAnySpecified(params CoordsSpecified[] inCoords) {
			foreach (CoordsSpecified aCoord in inCoords)
				if (IsSpecified(aCoord))
					return true;
			return false;
		}
		bool IsSpecified(CoordsSpecified inCoord) {
			// Each CoordsSpecified value selects one bit of mCoordsSpecified. The values run from
			// 1 to 11, so bits 1 to 11 are used, bit 0 never is, and a field value of 0 means
			// nothing has been specified.
			return ((mCoordsSpecified >> (int)inCoord) & 1) == 1;
		}
		void SetSpecified(CoordsSpecified inCoord, bool itIs) {
			if (itIs)
				mCoordsSpecified |= 1 << (int)inCoord;
			else
				mCoordsSpecified &= 1 << (int)inCoord;
		}
		/// <summary>
		/// Specifies the fit operation to used when drawing an image.
		/// </summary>
		public enum ImageFitType {
			/// <summary>
			/// The image is scaled, distorted and rotated.
			/// </summary>
			None,
			/// <summary>
			/// The image is scaled, rotated and centred within a target
			/// area or the image bounding box.
			/// </summary>
			AspectRatio,
			/// <summary>
			/// The image may/will be scaled, distorted and rotated.
			/// </summary>
			Stretch
		};
		/// <summary>
		/// Specifies the color rendering intent.
		/// </summary>
		public enum RenderingIntentType {
			/// <summary>
			/// Good for photographs (white point scaling and gamut mapping).
			/// </summary>
			Perceptual,
			/// <summary>
			/// Good for logos and business graphics (white point transform).
			/// </summary>
			RelativeColorimetric,
			/// <summary>
			/// Good for graphs and charts (saturation preservation - gimpier gamut mapping).
			/// </summary>
			Saturation,
			/// <summary>
			/// Good for proofing (no white point transform).
			/// </summary>
			AbsoluteColorimetric
		};
		/// <summary>
		/// A specifying the interpolation algorithm to be used if an image is to be resampled.
		/// </summary>
		public enum InterpolationType {
			/// <summary>
			/// Select interpolation algorithm optimized to source image and scaling factor.
			/// </summary>
			Auto = 0x0,
			/// <summary>
			/// Nearest neighbor interpolation: fastest.
			/// </summary>
			NearestNeighbor = 0x1,
			/// <summary>
			/// Linear interpolation: good compromise between speed and quality.
			/// </summary>
			Linear = 0x2,
			/// <summary>
			/// Cubic interpolation: slower but better quality.
			/// </summary>
			Cubic = 0x4,
			/// <summary>
			/// Super sampling interpolation: resamples by averaging the source pixels: best quality for shronking but slow.
			/// </summary>
			Super = 0x8,
			/// <summary>
			/// Lanczos interpolation (not supported).
			/// </summary>
			Lanczos = 0x10,
		}
		/// <summary>
		/// Shape drawing types.
		/// </summary>
		public enum ShapeDrawingType
		{
			/// <summary>
			/// Draw the boundary and fill the interior. Return area enclosed by border.
			/// </summary>
			Both = 0,
			/// <summary>
			/// Draw the boundary only. Don't return area.
			/// </summary>
			Draw,
			/// <summary>
			/// Fill the interior only. Return area enclosed by border.
			/// </summary>
			Paint
		}
		/// <summary>
		/// Rendering modes.
		/// </summary>
		internal enum RenderingModeType {
			/// <summary>
			/// Copy images and colors directly.
			/// </summary>
			Copy,
			/// <summary>
			/// Copy images using their alpha channel.
			/// </summary>
			Transparent,
			/// <summary>
			/// Copy images using a specified transparency.
			/// </summary>
			Blend,
			/// <summary>
			/// Color images with over addition.
			/// </summary>
			Addover,
			/// <summary>
			/// Color images with max addition.
			/// </summary>
			Addmax,
			/// <summary>
			/// Color images with pin addition.
			/// </summary>
			Addpin,
			/// <summary>
			/// Color images with over subtraction.
			/// </summary>
			Subover,
			/// <summary>
			/// Color imagess with min subtraction.
			/// </summary>
			Submin,
			/// <summary>
			/// Color imagess with pin subtraction.
			/// </summary>
			Subpin,
			/// <summary>
			/// Color imagess with pre-alpha white.
			/// </summary>
			Prewhitealpha,
			/// <summary>
			/// Color imagess with pre-alpha black.
			/// </summary>
			Preblackalpha,
			/// <summary>
			/// Color images with 'over' addition (0,0,0 is transparent).
			/// </summary>
			Addmin
		}
		/// <summary>
		/// Specifies the crop box to be used.
		/// </summary>
		public enum PdfBoxType {
			Cropbox,
			Artbox,
			Bleedbox,
			Trimbox,
			Mediabox
		}
		internal enum ResizeType {
			/// <summary>
			/// Always resize the canvas when drawing if required.
			/// </summary>
			AlwaysResize,

			/// <summary>
			/// Always resize the canvas using the default size if it smaller than the default size.
			/// </summary>
			ResizeDefaultOrBigger,

			/// <summary>
			/// Never resize the canvas.
			/// </summary>
			NeverResize,
		}
	}
}

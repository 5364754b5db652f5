/*
 * Holds one set of image drawing and output options, built from defaults, from a Canvas's current
 * drawing state, or from a Canvas followed by an option string. ParseOptions runs the string
 * through six key/value parsers in a fixed order. Each parser consumes the keys it knows and
 * passes the unmatched text on, and whatever is left at the end must be a known filter or exporter
 * key or an exception is raised. Scale keys store values plus bits in stateFlags, which
 * ComputeTargetBox, ComputeOutputBox and the fitting methods later read to size a BoundingBox3.
 * RenderToCanvas and TrySetCanvasSize then apply the stored clip point, size limits and effects to
 * a Canvas.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using System.Drawing;
using System.Drawing.Drawing2D;
using WebAlvetor.ImageGlue6;

internal sealed partial class ImageOptions2
{
	#region Constructors / reset
	/// <summary>
	/// Creates options holding only the values ResetDefaults assigns; Clone relies on this before
	/// copying another instance over it.
	/// </summary>
	public ImageOptions2()
	{
		ResetDefaults();
	}

	/// <summary>
	/// Starts from defaults and then takes the pen, paint, text and alignment state of the given
	/// canvas, because LoadFromCanvas resets first.
	/// </summary>
	public ImageOptions2(Canvas canvas)
	{
		LoadFromCanvas(canvas);
	}

	/// <summary>
	/// Order matters: the canvas state is loaded first and the option string parsed second, so any
	/// key in the string overrides the value taken from the canvas. A null or empty string leaves
	/// the canvas values untouched.
	/// </summary>
	public ImageOptions2(Canvas canvas, string options)
	{
		LoadFromCanvas(canvas);
		ParseOptions(options);
	}

	#endregion
	#region Properties ... public

	public EffectSettings GetEffects()
	{
		return this.effects;
	}

	public Size? GetCanvasSize()
	{
		return this.canvasSize;
	}

	/// <summary>
	/// Null means no size limit. A zero in one dimension is accepted and means that axis is not
	/// limited, as ApplyFitAndClip and RenderToCanvas only cap a dimension greater than zero; only
	/// a size with both dimensions zero is rejected.
	/// </summary>
	public void SetCanvasSize(Size? value)
	{
		if (value.HasValue)
		{
			if ((value.Value.Width == 0))
			{
				if ((value.Value.Height == 0))
				{
					throw IGException.Create((StringTable.adwg(1990429351)));
				}
			}
		}
		this.canvasSize = value;
	}

	public int GetPenSize()
	{
		return this.penSize;
	}

	public void SetPenSize(int value)
	{
		this.penSize = value;
	}

	public XColor GetPenColor()
	{
		return this.penColor;
	}

	public void SetPenColor(XColor value)
	{
		this.penColor = value;
	}

	public XColor GetPaintColor()
	{
		return this.paintColor;
	}

	public void SetPaintColor(XColor value)
	{
		this.paintColor = value;
	}

	public PatternSpec GetPattern()
	{
		return this.pattern;
	}

	public void SetPattern(PatternSpec value)
	{
		this.pattern = value;
	}

	public double GetHOffset()
	{
		return this.hOffset;
	}

	public void SetHOffset(double value)
	{
		this.hOffset = value;
	}

	public double GetVOffset()
	{
		return this.vOffset;
	}

	public void SetVOffset(double value)
	{
		this.vOffset = value;
	}

	public bool IsTransparent()
	{
		return this.transparent;
	}

	public void SetTransparent(bool value)
	{
		this.transparent = value;
	}

	#endregion
	#region Properties ... internal

	public ShapeDrawingType GetShapeFill()
	{
		return this.shapeFill;
	}

	public void SetShapeFill(ShapeDrawingType value)
	{
		this.shapeFill = value;
	}


	public Size GetShapeSize()
	{
		return this.shapeSize;
	}

	public void SetShapeSize(Size value)
	{
		this.shapeSize = value;
	}

	public ImageFitType GetFitMode()
	{
		return this.fitMode;
	}

	public void SetFitMode(ImageFitType value)
	{
		this.fitMode = value;
	}

	public ColorSpace2? GetColorSpace()
	{
		return this.colorSpace;
	}

	public void SetColorSpace(ColorSpace2? value)
	{
		this.colorSpace = value;
	}

	public InterpolationType? GetInterpolation()
	{
		return this.interpolation;
	}

	public void SetInterpolation(InterpolationType? value)
	{
		this.interpolation = value;
	}

	public bool IsAntiAlias()
	{
		return this.antiAlias;
	}

	public void SetAntiAlias(bool value)
	{
		this.antiAlias = value;
	}

	public long GetSampleCount()
	{
		return this.sampleCount;
	}

	public void SetSampleCount(long value)
	{
		this.sampleCount = value;
	}

	public BoundingBox3 GetCropBox()
	{
		return this.cropBox;
	}

	public void SetCropBox(BoundingBox3 value)
	{
		this.cropBox = value;
	}

	public double? GetLowThreshold()
	{
		return lowThreshold;
	}

	public void SetLowThreshold(double? value)
	{
		lowThreshold = value;
	}

	public double? GetHighThreshold()
	{
		return highThreshold;
	}

	public void SetHighThreshold(double? value)
	{
		highThreshold = value;
	}

	public bool IsAutoScale()
	{
		return this.autoScale;
	}

	public void SetAutoScale(bool value)
	{
		this.autoScale = value;
	}

	public RenderingIntentType GetRenderingIntent()
	{
		return this.renderingIntent;
	}

	public void SetRenderingIntent(RenderingIntentType value)
	{
		this.renderingIntent = value;
	}

	public int GetPageNumber()
	{
		return this.pageNumber;
	}

	public void SetPageNumber(int value)
	{
		this.pageNumber = value;
	}

	public PdfBoxType GetPdfBox()
	{
		return this.pdfBox;
	}

	public void SetPdfBox(PdfBoxType value)
	{
		this.pdfBox = value;
	}

	/// <summary>
	/// Opacity is nullable so that "never set" can be told apart from an explicit 0. This getter
	/// folds both into 0, so callers that need the distinction must check HasOpacity first.
	/// </summary>
	public double GetOpacity()
	{
		if ((!this.opacity.HasValue))
		{
			return 0;
		}
		return (double)this.opacity;
	}

	public void SetOpacity(double value)
	{
		this.opacity = value;
	}

	internal bool HasOpacity()
	{
		return this.opacity.HasValue;
	}

	public XColor GetTextColor()
	{
		return this.textColor;
	}

	public void SetTextColor(XColor value)
	{
		this.textColor = value;
	}

	public string GetLanguage()
	{
		return this.language;
	}

	public void SetLanguage(string value)
	{
		this.language = value;
	}

	public string GetFontName()
	{
		return this.fontName;
	}

	public void SetFontName(string value)
	{
		this.fontName = value;
	}

	public string GetTextStyle()
	{
		return this.textStyle;
	}

	public void SetTextStyle(string value)
	{
		this.textStyle = value;
	}

	public int GetTextSize()
	{
		return this.textSize;
	}

	public void SetTextSize(int value)
	{
		this.textSize = value;
	}

	public double GetHorizontalShift()
	{
		return this.horizontalShift;
	}

	public void SetHorizontalShift(double value)
	{
		this.horizontalShift = value;
	}

	public double GetVerticalShift()
	{
		return this.verticalShift;
	}

	public void SetVerticalShift(double value)
	{
		this.verticalShift = value;
	}

	public double GetRotationAngle()
	{
		return this.rotationAngle;
	}

	public void SetRotationAngle(double value)
	{
		this.rotationAngle = value;
	}

	public double GetShearAmount()
	{
		return this.shearAmount;
	}

	/// <summary>
	/// Clamps the value to the range -100 to 100 and keeps its sign, so 250 is stored as 100 and
	/// -130 as -100; values inside the range are stored unchanged.
	/// </summary>
	public void SetShearAmount(double value)
	{
		if ((Math.Abs(value) > 100))
		{
			value = (value > 0 ? 100D : -100D);
		}
		this.shearAmount = value;
	}

	#endregion

	#region Properties ... internal - final

	internal DoublePoint GetSourceRegion()
	{
		return this.sourceRegion;
	}

	internal void SetSourceRegion(DoublePoint value)
	{
		this.sourceRegion = value;
	}

	internal Size? GetSourceSize()
	{
		return this.sourceSize;
	}

	internal void SetSourceSize(Size? value)
	{
		this.sourceSize = value;
	}

	#endregion
	#region Properties ... internal - temporary

	internal List<DoublePoint> GetRegions()
	{
		return this.regions;
	}

	internal void SetRegions(List<DoublePoint> value)
	{
		this.regions = value;
	}

	internal DoublePoint GetClipRegion()
	{
		return this.clipRegion;
	}

	internal void SetClipRegion(DoublePoint value)
	{
		this.clipRegion = value;
	}

	internal BlendMode GetBlendMode()
	{
		return this.blendMode;
	}

	/// <summary>
	/// Choosing Transparent or Blend also switches transparency on. Any other mode leaves the
	/// transparent flag as it was, so picking Copy afterwards does not switch it back off.
	/// </summary>
	internal void SetBlendMode(BlendMode value)
	{
		this.blendMode = value;
		if ((this.blendMode == BlendMode.Transparent)
			|| (this.blendMode == BlendMode.Blend))
		{
			this.SetTransparent(true);
		}
	}

	internal string GetPassword()
	{
		return this.password;
	}

	internal void SetPassword(string value)
	{
		this.password = value;
	}

	internal string GetColorProfile()
	{
		return this.colorProfile;
	}

	internal void SetColorProfile(string value)
	{
		this.colorProfile = value;
	}

	internal string GetPageLabel()
	{
		return this.pageLabel;
	}

	internal void SetPageLabel(string value)
	{
		this.pageLabel = value;
	}

	internal string GetTagName()
	{
		return this.tagName;
	}

	internal void SetTagName(string value)
	{
		this.tagName = value;
	}

	internal int GetResolution()
	{
		return this.resolution;
	}

	internal void SetResolution(int value)
	{
		this.resolution = value;
	}

	internal string GetSourceName()
	{
		return this.sourceName;
	}

	internal void SetSourceName(string value)
	{
		this.sourceName = value;
	}

	#endregion

	#region Reset / Copy

	/// <summary>
	/// Puts every field back to its starting value. The temporary region fields and canvas size
	/// become null (no clip, no limit), and the regions list, crop box and scale points are new
	/// objects, so no earlier instance shares them after the reset. stateFlags is cleared to 0, so
	/// no scale or source key counts as given until ParseScaleOptions sets its bit again.
	/// </summary>
	public void ResetDefaults()
	{
		//temps
		this.clipRegion = null;
		this.canvasSize = null;
		this.sourceRegion = null;
		this.sourceSize = null;
		//shared
		this.effects = new EffectSettings();
		// The effects object is created fresh on every reset, so effect values parsed earlier
		// never survive a reset.
		this.effects.ogu(true);
		this.penSize = 1;
		this.penColor = new XColor(Canvas.DEFAULT_PENCOLOR);
		this.paintColor = new XColor(Canvas.DEFAULT_PAINTCOLOR);
		this.pattern = default(PatternSpec);
		this.hOffset = 0;
		this.vOffset = 0;
		this.transparent = false;
		//internal
		this.shapeFill = ShapeDrawingType.Both;
		// Default shape size is 16 by 16, and the default sample count and anti-aliasing below let
		// drawing proceed without any option keys.
		this.shapeSize = new Size(16, 16);
		this.regions = new List<DoublePoint>();
		this.fitMode = ImageFitType.None;
		this.cropBox = new BoundingBox3();
		this.opacity = null;
		this.sampleCount = 1;
		this.lowThreshold = null;
		this.highThreshold = null;
		this.autoScale = true;
		this.colorProfile = string.Empty;
		this.pageLabel = string.Empty;
		this.tagName = string.Empty;
		this.renderingIntent = RenderingIntentType.Perceptual;
		this.pageNumber = 0;
		this.password = string.Empty;
		this.pdfBox = PdfBoxType.Cropbox;
		this.colorSpace = null;
		this.interpolation = null;
		this.antiAlias = true;
		this.blendMode = BlendMode.Copy;
		this.language = StringTable.adwg(1990429682);
		this.fontName = StringTable.adwg(1990644725);
		this.horizontalShift = 0;
		this.verticalShift = 0;
		this.rotationAngle = 0;
		this.shearAmount = 0;
		this.textColor = new XColor(Canvas.DEFAULT_TEXTCOLOR);
		this.textStyle = string.Empty;
		this.textSize = 10;
		this.resolution = 0;
		this.sourceName = StringTable.adwg(1990481040);
		//Format
		this.processingLevel = ProcessingLevel.Normalize;
		this.stateFlags = 0;
		this.sourceBounds = new BoundingBox3();
		this.scale = new DoublePoint();
		this.scaleMin = new DoublePoint();
		this.borderLeftTop = new DoublePoint();
		this.borderRightBottom = new DoublePoint();
	}
	/// <summary>
	/// Resets first so no value from an earlier parse is left behind, then copies the canvas's
	/// drawing state. Colours are wrapped in new XColor instances rather than stored as given.
	/// </summary>
	public void LoadFromCanvas(Canvas canvas)
	{
		ResetDefaults();
		SetPattern(new PatternSpec(false, canvas.Pattern));
		SetPaintColor(new XColor(canvas.PaintColor));
		SetPenColor(new XColor(canvas.PenColor));
		SetPenSize(canvas.PenSize);
		SetHOffset(canvas.HAlignOffset);
		SetVOffset(canvas.VAlignOffset);
		// The canvas alignment offsets are written both to hOffset/vOffset and to the horizontal
		// and vertical shift, keeping the two pairs equal in the same way the alignment keys do in
		// ParseColorOptions.
		SetHorizontalShift(canvas.HAlignOffset);
		SetVerticalShift(canvas.VAlignOffset);
		SetTextColor(new XColor(canvas.TextColor));
		SetTextStyle(canvas.TextStyle);
		SetTextSize(canvas.TextSize);
		// Language and font name are assigned to the fields directly, without going through their
		// setters.
		this.language = canvas.Language;
		this.fontName = canvas.TextFont;
	}
	/// <summary>
	/// Makes this instance a copy of source, field by field, after a reset. Colours, crop box, clip
	/// and source points and the scale points are copied into new objects, so changing them later
	/// on either instance does not affect the other. Regions are copied into this instance's own
	/// list, though the DoublePoint entries themselves are added as they are.
	/// </summary>
	public void CopyFrom(ImageOptions2 source)
	{
		ResetDefaults();
		// Effects are copied with ogp only when source's ogm() is false; otherwise this instance
		// keeps the fresh effects object made by ResetDefaults.
		if (!source.GetEffects().ogm())
		{
			this.GetEffects().ogp(source.GetEffects());
		}
		this.SetClipRegion((source.GetClipRegion() != null) ? new DoublePoint(source.GetClipRegion()) : null);
		// Goes through the setter, which accepts whatever the source holds, since the source could
		// only have stored a size that passed the same check.
		this.SetCanvasSize(source.GetCanvasSize());
		this.SetSourceRegion((source.GetSourceRegion() != null) ? new DoublePoint(source.GetSourceRegion()) : null);
		this.SetSourceSize(source.GetSourceSize());
		this.SetPenSize(source.GetPenSize());
		this.SetPenColor(new XColor(source.GetPenColor()));
		this.SetPaintColor(new XColor(source.GetPaintColor()));
		this.SetPattern(source.GetPattern());
		this.SetHOffset(source.GetHOffset());
		this.SetVOffset(source.GetVOffset());
		// Transparency is copied before the blend mode; SetBlendMode further down may switch it on
		// again for Transparent or Blend, which matches how the source reached its own state.
		this.SetTransparent(source.IsTransparent());
		this.SetShapeFill(source.GetShapeFill());
		this.SetShapeSize(source.GetShapeSize());
		this.GetRegions().Clear();
		this.GetRegions().AddRange(source.GetRegions());
		this.SetFitMode(source.GetFitMode());
		this.SetCropBox(new BoundingBox3(source.GetCropBox()));
		// Assigned to the field directly so an unset opacity stays null; going through SetOpacity
		// would need GetOpacity, which turns null into 0.
		this.opacity = source.opacity;
		this.SetSampleCount(source.GetSampleCount());
		this.SetLowThreshold(source.GetLowThreshold());
		this.SetHighThreshold(source.GetHighThreshold());
		this.SetAutoScale(source.IsAutoScale());
		this.SetColorProfile(source.GetColorProfile());
		this.SetPageLabel(source.GetPageLabel());
		this.SetTagName(source.GetTagName());
		this.SetRenderingIntent(source.GetRenderingIntent());
		this.SetPageNumber(source.GetPageNumber());
		this.SetPassword(source.GetPassword());
		this.SetPdfBox(source.GetPdfBox());
		this.SetColorSpace(source.GetColorSpace());
		this.SetInterpolation(source.GetInterpolation());
		this.SetAntiAlias(source.IsAntiAlias());
		this.SetBlendMode(source.GetBlendMode());
		this.SetLanguage(source.GetLanguage());
		this.SetFontName(source.GetFontName());
		this.SetHorizontalShift(source.GetHorizontalShift());
		this.SetVerticalShift(source.GetVerticalShift());
		this.SetRotationAngle(source.GetRotationAngle());
		this.SetShearAmount(source.GetShearAmount());
		this.SetTextColor(new XColor(source.GetTextColor()));
		this.SetTextStyle(source.GetTextStyle());
		this.SetTextSize(source.GetTextSize());
		this.SetResolution(source.GetResolution());
		this.SetSourceName(source.GetSourceName());
		this.SetProcessingLevel(source.GetProcessingLevel());
		// The flag bits are copied as a whole so the copy makes the same scaling decisions as the
		// source.
		this.stateFlags = source.stateFlags;
		this.sourceBounds = new BoundingBox3(source.sourceBounds);
		this.scale = new DoublePoint(source.scale);
		this.scaleMin = new DoublePoint(source.scaleMin);
		this.borderLeftTop = new DoublePoint(source.borderLeftTop);
		this.borderRightBottom = new DoublePoint(source.borderRightBottom);
	}

	/// <summary>
	/// Builds a new instance with defaults and copies this one over it; the result is returned as
	/// object, so callers must cast it back.
	/// </summary>
	public object Clone()
	{
		ImageOptions2 copy = new ImageOptions2();
		copy.CopyFrom(this);
		return copy;
	}

	/// <summary>
	/// Appends the given points to the current region list without clearing it first.
	/// </summary>
	internal void AddRegionPairs(IEnumerable<DoublePoint> points)
	{
		this.GetRegions().AddRange(points);
	}
	/// <summary>
	/// Reads the values two at a time as x,y pairs. For 1, 2, 3, 4 it adds (1,2) and (3,4). For an
	/// odd count such as 1, 2, 3 the pair (1,2) is already added when the missing y raises the
	/// exception, so a failed call still leaves earlier pairs in the list.
	/// </summary>
	internal void AddRegionPairs(IEnumerable<double> values)
	{
		IEnumerator<double> enumerator = values.GetEnumerator();
		while ((enumerator.MoveNext()))
		{
			double x = enumerator.Current;
			if ((!enumerator.MoveNext()))
			{
				throw IGException.Create(StringTable.adwg(1990429413));
			}
			double y = enumerator.Current;
			this.GetRegions().Add(new DoublePoint(x, y));
		}
	}

	/// <summary>
	/// Initialises the effects from the box, passing it as both arguments to ogq, only when ogm()
	/// reports false. Returns true when it did so and false when the effects were left as they
	/// were.
	/// </summary>
	internal bool TryInitEffects(BoundingBox3 box)
	{
		if ((!this.GetEffects().ogm()))
		{
			this.GetEffects().ogq(box, box);
			return true;
		}
		return false;
	}

	/// <summary>
	/// Adjusts box in place. First the effects are initialised from the box if needed, then the box
	/// is moved so its top-left corner lands on the rounded clip point. Then the width and the
	/// height are each capped by the canvas size, scaling the other side by the same factor to keep
	/// the aspect ratio. Always returns true.
	/// </summary>
	internal bool ApplyFitAndClip(BoundingBox3 box)
	{
		this.TryInitEffects(box);
		if ((this.GetClipRegion() != null))
		{
			// Offsets by the difference between the clip point and the box's top-left, so a box at
			// (10,20) with clip (50,60) moves by (40,40).
			box.Offset(MiscUtil.RoundToInt(this.GetClipRegion().GetX() - box.Left()), MiscUtil.RoundToInt(this.GetClipRegion().GetY() - box.Top()));
		}
		if ((this.GetCanvasSize().HasValue))
		{
			if ((this.GetCanvasSize().Value.Width > 0))
			{
				// Width is capped first. With a limit of 100 and a 200 by 80 box, factor is 0.5
				// and the box becomes 100 by 40; the height check below then sees the already
				// reduced height.
				if ((box.Width() > this.GetCanvasSize().Value.Width))
				{
					double factor = (this.GetCanvasSize().Value.Width / box.Width());
					box.SetWidth(this.GetCanvasSize().Value.Width);
					box.SetHeight((factor * box.Height()));
				}
			}
		}
		if ((this.GetCanvasSize().HasValue))
		{
			if ((this.GetCanvasSize().Value.Height > 0))
			{
				// Same cap for height. A 100 by 300 box under a 150 height limit gets factor 0.5
				// and becomes 50 by 150.
				if ((box.Height() > this.GetCanvasSize().Value.Height))
				{
					double factor = (this.GetCanvasSize().Value.Height / box.Height());
					box.SetHeight(this.GetCanvasSize().Value.Height);
					box.SetWidth((factor * box.Width()));
				}
			}
		}
		return true;
	}

	#endregion
	#region Scaling

	/// <summary>
	/// True when either a combined minimum size or a source box was given in the options, so a base
	/// size exists without measuring the image.
	/// </summary>
	internal bool HasBaseSizing()
	{
		StateFlag[] flags = new StateFlag[2] { StateFlag.ScaleMinXY, StateFlag.Source };
		return this.HasAnyFlag(flags);
	}
	/// <summary>
	/// Fills in the minimum size from the region's width and height once any minimum-size key was
	/// given, then marks ScaleMinXY as set. Returns false and changes nothing when no such key is
	/// present.
	/// </summary>
	internal bool ApplyRegionScale(double width, double height)
	{
		StateFlag[] minFlags = new StateFlag[6] { StateFlag.ScaleMinX, StateFlag.ScaleMinXOffset, StateFlag.ScaleMinXPercent, StateFlag.ScaleMinY, StateFlag.ScaleMinYOffset, StateFlag.ScaleMinYPercent };
		bool changed = this.HasAnyFlag(minFlags);
		if (changed)
		{
			bool xClamped = false;
			// An offset minimum is an upper bound here: it is lowered to the region width when
			// larger, and xClamped records that. Without any X minimum flag, the X minimum becomes
			// the region width.
			if (this.HasFlag(StateFlag.ScaleMinXOffset))
			{
				if ((width < this.scaleMin.GetX()))
				{
					this.scaleMin.SetX(width);
					xClamped = true;
				}
			}
			else if ((!this.HasFlag(StateFlag.ScaleMinX)))
			{
				this.scaleMin.SetX(width);
			}
			bool yClamped = false;
			if (this.HasFlag(StateFlag.ScaleMinYOffset))
			{
				if ((height < this.scaleMin.GetY()))
				{
					this.scaleMin.SetY(height);
					yClamped = true;
				}
			}
			else if ((!this.HasFlag(StateFlag.ScaleMinY)))
			{
				this.scaleMin.SetY(height);
			}
			// When only X-type flags are present, Y follows the region's aspect ratio. For a 200
			// by 100 region and an X minimum of 50, Y becomes 50*100/200 = 25; if X was clamped, Y
			// is simply the full region height. The next branch is the mirror case for Y only.
			if (this.HasAnyFlag(new StateFlag[3] { StateFlag.ScaleMinX, StateFlag.ScaleMinXPercent, StateFlag.ScaleMinXOffset }) && (!this.HasAnyFlag(new StateFlag[3] { StateFlag.ScaleMinY, StateFlag.ScaleMinYOffset, StateFlag.ScaleMinYPercent })))
			{
				this.scaleMin.SetY((xClamped ? height : ((this.scaleMin.GetX() * height) / width)));
			}
			else if (this.HasAnyFlag(new StateFlag[3] { StateFlag.ScaleMinY, StateFlag.ScaleMinYOffset, StateFlag.ScaleMinYPercent }) && (!this.HasAnyFlag(new StateFlag[3] { StateFlag.ScaleMinX, StateFlag.ScaleMinXOffset, StateFlag.ScaleMinXPercent })))
			{
				this.scaleMin.SetX((yClamped ? width : ((this.scaleMin.GetY() * width) / height)));
			}
			this.SetFlag(StateFlag.ScaleMinXY, true);
		}
		return changed;
	}

	/// <summary>
	/// With AspectRatio the output box is computed from target, and source is fitted into it,
	/// positioned by the H/V offsets, and returned; source itself is modified. Otherwise the output
	/// box is computed from source and, when no explicit scale or source key was given and it is
	/// smaller than target on either axis, it is positioned inside a copy of target.
	/// </summary>
	internal BoundingBox3 ComputeFittedBox(BoundingBox3 source, BoundingBox3 target, ImageFitType fit)
	{
		BoundingBox3 result = this.ComputeOutputBox((fit == ImageFitType.AspectRatio) ? target : source);
		if ((fit == ImageFitType.AspectRatio))
		{
			source.FitTo(result, false);
			source.PositionWithin(result, this.GetHOffset(), this.GetVOffset());
			return source;
		}
		StateFlag[] scaleFlags = new StateFlag[4] { StateFlag.ScaleXY, StateFlag.ScaleX, StateFlag.ScaleY, StateFlag.Source };
		if (!this.HasAnyFlag(scaleFlags))
		{
			if ((result.Width() < target.Width()) || (result.Height() < target.Height()))
			{
				result.PositionWithin(new BoundingBox3(target), this.GetHOffset(), this.GetVOffset());
			}
		}
		return result;
	}

	/// <summary>
	/// Uses the same width and height for both the source and the target box, so positioning inside
	/// the target only happens when the computed output box comes out smaller than that size.
	/// </summary>
	internal BoundingBox3 ComputeBoxFromRegion(DoublePoint size)
	{
		return this.ComputeBoundedBox(new BoundingBox3(size.GetX(), size.GetY()), new BoundingBox3(size.GetX(), size.GetY()));
	}

	/// <summary>
	/// Like the non-aspect branch of ComputeFittedBox, but positioning inside target is skipped
	/// whenever a source region is stored.
	/// </summary>
	internal BoundingBox3 ComputeBoundedBox(BoundingBox3 source, BoundingBox3 target)
	{
		BoundingBox3 result = this.ComputeOutputBox(source);
		StateFlag[] scaleFlags = new StateFlag[4] { StateFlag.ScaleXY, StateFlag.ScaleX, StateFlag.ScaleY, StateFlag.Source };
		if (this.GetSourceRegion() == null)
		{
			if (!this.HasAnyFlag(scaleFlags))
			{
				if ((result.Width() < target.Width()) || (result.Height() < target.Height()))
				{
					result.PositionWithin(new BoundingBox3(target), this.GetHOffset(), this.GetVOffset());
				}
			}
		}
		return result;
	}

	#endregion
	#region Scale

	/// <summary>
	/// Starts from the box ComputeTargetBox derives from the options and fills in missing sides
	/// from source. With both sides 0 the result is a copy of source moved by the target box's
	/// left/top. With only height 0 the height follows source's ratio: a 400 by 200 source and
	/// target width 100 give height 100*200/400 = 50. Width 0 is the mirror case.
	/// </summary>
	internal BoundingBox3 ComputeOutputBox(BoundingBox3 source)
	{
		BoundingBox3 box = this.ComputeTargetBox();
		if ((box.Width() == 0) && (box.Height() == 0))
		{
			BoundingBox3 copy = new BoundingBox3(source);
			copy.Offset(box.Left(), box.Top());
			box = copy;
		}
		else if ((box.Height() == 0))
		{
			box.SetHeight(source.Height() * box.Width() / source.Width());
		}
		else if ((box.Width() == 0))
		{
			box.SetWidth(source.Width() * box.Height() / source.Height());
		}
		return box;
	}

	/// <summary>
	/// Derives a box from the parsed options. It starts as a copy of the source bounds; unless a
	/// source key was given, explicit scale collapses it to a point at the rounded scale values,
	/// and a minimum size then grows the bottom and right by the rounded minimum. Border offsets
	/// are added last in every case.
	/// </summary>
	internal BoundingBox3 ComputeTargetBox()
	{
		BoundingBox3 box = new BoundingBox3(this.sourceBounds);
		if (!this.HasFlag(StateFlag.Source))
		{
			if (this.HasFlag(StateFlag.ScaleXY) || this.HasFlag(StateFlag.ScaleX) || this.HasFlag(StateFlag.ScaleY))
			{
				// Top equals bottom and left equals right here, so the box has zero size and sits
				// at the scale point; the minimum-size step below or ComputeOutputBox supplies the
				// actual extent.
				double y = MiscUtil.RoundToInt(this.scale.GetY());
				box.SetBottom(y);
				box.SetTop(y);
				double x = MiscUtil.RoundToInt(this.scale.GetX());
				box.SetRight(x);
				box.SetLeft(x);
			}
			if (this.HasFlag(StateFlag.ScaleMinXY) || this.HasFlag(StateFlag.ScaleMinX) || this.HasFlag(StateFlag.ScaleMinY))
			{
				box.SetBottom((box.Bottom() + MiscUtil.RoundToInt(this.scaleMin.GetY())));
				box.SetRight((box.Right() + MiscUtil.RoundToInt(this.scaleMin.GetX())));
			}
		}
		// Borders move top and left by the sum of both border points and bottom and right by their
		// difference. With left-top border (2,3) and right-bottom (5,7), top grows by 10 and
		// bottom by 4, left by 7 and right by 3. Each sum is rounded before it is added.
		box.SetTop((box.Top() + MiscUtil.RoundToInt((this.borderRightBottom.GetY() + this.borderLeftTop.GetY()))));
		box.SetBottom((box.Bottom() + MiscUtil.RoundToInt((this.borderRightBottom.GetY() - this.borderLeftTop.GetY()))));
		box.SetLeft((box.Left() + MiscUtil.RoundToInt((this.borderRightBottom.GetX() + this.borderLeftTop.GetX()))));
		box.SetRight((box.Right() + MiscUtil.RoundToInt((this.borderRightBottom.GetX() - this.borderLeftTop.GetX()))));
		return box;
	}

	#endregion
	#region Format

	/// <summary>
	/// Pushes effects, the box and the stored clip and size limits onto the canvas document. The
	/// effects value from ogs() and the geometry built from the box text are set first, because the
	/// later steps read bounds back from the document via zch and must see them.
	/// </summary>
	internal void RenderToCanvas(Canvas canvas, BoundingBox3 box)
	{
		canvas.Doc.anry.anbp = this.GetEffects().ogs();
		canvas.Doc.anru.amzj = PageGeometry.gzk(box.ToText()).amzj;
		// With a clip point, the bounds are read back and the difference between the clip point
		// and the bounds' amzl/amzk values is handed to the document, so the clip point is
		// measured against the current bounds.
		if ((this.GetClipRegion() != null))
		{
			PagePoint origin = PageGeometry.gzk(this.GetClipRegion().GetX(), this.GetClipRegion().GetY());
			Rectangle2 bounds = new Rectangle2();
			canvas.Doc.anry.zch(canvas.Doc.anru.amzl, canvas.Doc.anru.amzm, canvas.Doc.anru.amzn, canvas.Doc.anru.amzk, bounds);
			canvas.Doc.anry.__nb27db7beed3b2276173f475b((origin.X - bounds.amzl), (origin.Y - bounds.amzk));
		}
		var maxSize = this.GetCanvasSize();
		if (maxSize.HasValue)
		{
			// Scaling is anchored at the clip point when one is stored and at (0,0) otherwise, so
			// the capped content keeps that point fixed.
			PagePoint anchor = (this.GetClipRegion() == null) ? PageGeometry.gzk(0d, 0d) : PageGeometry.gzk(this.GetClipRegion().GetX(), this.GetClipRegion().GetY());
			Rectangle2 bounds = new Rectangle2();
			canvas.Doc.anry.zch(canvas.Doc.anru.amzl, canvas.Doc.anru.amzm, canvas.Doc.anru.amzn, canvas.Doc.anru.amzk, bounds);
			maxSize = this.GetCanvasSize();
			var size = maxSize.Value;
			// Applies the width cap first with the same factor on both axes; a limit of 300
			// against an amzo of 600 gives 0.5. Bounds are read again afterwards so the height
			// check below sees the size after width scaling.
			if ((size.Width > 0))
			{
				if ((bounds.amzo > this.GetCanvasSize().Value.Width))
				{
					maxSize = this.GetCanvasSize();
					size = maxSize.Value;
					double factor = size.Width / bounds.amzo;
					canvas.Doc.anry.__n1401c2088bbaaa53ee7fc4ab(factor, factor, anchor.X, anchor.Y);
					canvas.Doc.anry.zch(canvas.Doc.anru.amzl, canvas.Doc.anru.amzm, canvas.Doc.anru.amzn, canvas.Doc.anru.amzk, bounds);
				}
			}
			maxSize = this.GetCanvasSize();
			size = maxSize.Value;
			// Height cap on the possibly already reduced bounds; a zero height in the canvas size
			// means no height limit, as for width above.
			if ((size.Height > 0))
			{
				if ((bounds.amzp > this.GetCanvasSize().Value.Height))
				{
					maxSize = this.GetCanvasSize();
					size = maxSize.Value;
					double factor = size.Height / bounds.amzp;
					canvas.Doc.anry.__n1401c2088bbaaa53ee7fc4ab(factor, factor, anchor.X, anchor.Y);
				}
			}
		}
	}

	#endregion
	#region CreateWindow

	internal ProcessingLevel GetProcessingLevel()
	{
		return this.processingLevel;
	}

	internal void SetProcessingLevel(ProcessingLevel value)
	{
		processingLevel = value;
	}

	/// <summary>
	/// Passes the box's width and height on to EnsureCanvasSizeFromRegion.
	/// </summary>
	internal void EnsureCanvasSize(Canvas canvas, BoundingBox3 box)
	{
		this.EnsureCanvasSizeFromRegion(canvas, new DoublePoint(box.Width(), box.Height()));
	}

	internal void EnsureCanvasSizeFromRegion(Canvas canvas, DoublePoint size)
	{
		this.TrySetCanvasSize(canvas, size, false);
	}

	/// <summary>
	/// Gives a canvas that has no width or no height a size taken from size, and returns true when
	/// any SetWidth or SetHeight call reported a change. Nothing happens under DoNotCreateWindow.
	/// Under AlwaysCreateMinimumWindow each dimension is first raised to at least 256, which also
	/// modifies the caller's DoublePoint.
	/// </summary>
	internal bool TrySetCanvasSize(Canvas canvas, DoublePoint size, bool flag)
	{
		bool changed = false;
		if ((this.GetProcessingLevel() == ProcessingLevel.DoNotCreateWindow))
		{
			return changed;
		}
		if ((this.GetProcessingLevel() == ProcessingLevel.AlwaysCreateMinimumWindow))
		{
			if ((size.GetX() < 256))
			{
				size.SetX(256);
			}
			if ((size.GetY() < 256))
			{
				size.SetY(256);
			}
		}
		// A dimension the canvas already has is left alone; only the zero dimension or dimensions
		// are set, and flag is passed through to the canvas setters.
		if ((canvas.Width == 0)
			|| canvas.Height == 0)
		{
			if ((canvas.Width == 0))
			{
				changed |= canvas.SetWidth(size.GetX(), flag);
			}
			if ((canvas.Height == 0))
			{
				changed |= canvas.SetHeight(size.GetY(), flag);
			}
		}
		return changed;
	}

	#endregion
	#region Set

	/// <summary>
	/// Each parser handles its own keys and returns the unmatched key/value text, so the order of
	/// calls decides which parser sees a key first. A key recognised by an earlier parser never
	/// reaches a later one, and the result of one parser is the input of the next. Null or empty
	/// input returns at once and leaves every field as it was.
	/// </summary>
	internal void ParseOptions(string options)
	{
		if ((options == null) || (options.Length == 0)) return;
		options = ParseColorOptions(options);
		options = ParseScaleOptions(options);
		options = ParseEffectOptions(options);
		options = ParseDrawingOptions(options);
		options = ParseOutputOptions(options);
		options = ParseTextOptions(options);
		// Text left after the six parsers is only accepted if each remaining key belongs to the
		// built-in filter list or the exporter list. Three specific keys raise their own
		// exception, and any other key raises an exception that names it.
		if ((options.Length > 0))
		{
			//Change matches into blanks. If any non-blank matches remain then the tag was not recognized
			List<string> knownKeys = new List<string>();
			knownKeys.AddRange(BuiltinFilters.emh());
			knownKeys.AddRange(ImageExporter.iri());
			foreach (Match match in ValueParser2.FindMatches(options))
			{
				string[] pair = ValueParser2.ParseKeyValuePair(match);
				if ((pair != null))
				{
					if (MiscUtil.EqualsIgnoreCase(pair[0], StringTable.adwg(1990428930)) || MiscUtil.EqualsIgnoreCase(pair[0], StringTable.adwg(1990513415)) || MiscUtil.EqualsIgnoreCase(pair[0], StringTable.adwg(1990428949)))
					{
						throw IGException.Create(StringTable.adwg(1990428954));
					}
					else if (!(knownKeys.Contains(pair[0].ToLowerInvariant())))
					{
						throw IGException.Create(string.Format(StringTable.adwg(1990428995), pair[0]));
					}
				}
			}
		}
	}

	/// <summary>
	/// Handles the pen colour, fill, pen size and alignment keys; any other key is written back
	/// into the remainder for the later parsers.
	/// </summary>
	private string ParseColorOptions(string options)
	{
		if ((options == null) || (options.Length == 0)) return options;
		// The pattern is captured before any key is applied, so the special fill value below
		// restores the pattern that was in effect when this parser started, even after an earlier
		// fill key in the same string cleared it.
		PatternSpec previousPattern = this.GetPattern();
		StringBuilder rest = new StringBuilder();
		foreach (Match match in ValueParser2.FindMatches(options))
		{
			string[] pair = ValueParser2.ParseKeyValuePair(match);
			if ((pair != null))
			{
				if (MiscUtil.EqualsIgnoreCase(pair[0], StringTable.adwg(1990429027)))
				{
					SetPenColor(XColor.ToColor(pair[1]));
				}
				else if (MiscUtil.EqualsIgnoreCase(pair[0], StringTable.adwg(1990429042)))
				{
					if (!(MiscUtil.EqualsIgnoreCase(pair[1], StringTable.adwg(1990303161))))
					{
						// An ordinary colour value clears the pattern, so a plain fill colour
						// replaces any pattern loaded from the canvas.
						SetPattern(default(PatternSpec));
						SetPaintColor(XColor.ToColor(pair[1]));
					}
					else
					{
						SetPattern(previousPattern);
					}
				}
				else if (MiscUtil.EqualsIgnoreCase(pair[0], StringTable.adwg(1990429059)))
				{
					SetPenSize(ValueParser2.ParseInt(pair[1]));
				}
				else if (MiscUtil.EqualsIgnoreCase(pair[0], StringTable.adwg(1990474005)))
				{
					// Alignment keys set both the offset and the matching shift to the same 0, 0.5
					// or 1 value, as LoadFromCanvas does.
					SetHOffset(this.ParseHorizontalAlign(pair[1]));
					this.SetHorizontalShift(this.GetHOffset());
				}
				else if (MiscUtil.EqualsIgnoreCase(pair[0], StringTable.adwg(1990474010)))
				{
					SetVOffset(this.ParseVerticalAlign(pair[1]));
					this.SetVerticalShift(this.GetVOffset());
				}
				else if (!(MiscUtil.EqualsIgnoreCase(pair[0], StringTable.adwg(1990429073))))
				{
					rest.AppendFormat(StringTable.adwg(1990436500), match.Value);
				}
			}
		}
		return rest.ToString();
	}

	/// <summary>
	/// Maps three names to 0, 0.5 and 1 without regard to case; any other value raises an exception
	/// instead of falling back to a default. The middle name is shared with ParseHorizontalAlign.
	/// </summary>
	internal double ParseVerticalAlign(string value)
	{
		if (MiscUtil.EqualsIgnoreCase(value, StringTable.adwg(1990520159))) return 0;
		if (MiscUtil.EqualsIgnoreCase(value, StringTable.adwg(1990285124))) return 0.5;
		if (MiscUtil.EqualsIgnoreCase(value, StringTable.adwg(1990520181))) return 1;
		throw IGException.Create((StringTable.adwg(1990429094)));
	}

	internal double ParseHorizontalAlign(string value)
	{
		if (MiscUtil.EqualsIgnoreCase(value, (StringTable.adwg(1990520148)))) return 0;
		if (MiscUtil.EqualsIgnoreCase(value, (StringTable.adwg(1990285124)))) return 0.5;
		if (MiscUtil.EqualsIgnoreCase(value, (StringTable.adwg(1990520161)))) return 1;
		throw IGException.Create((StringTable.adwg(1990429138)));
	}

	/// <summary>
	/// Stores scale, minimum size, source box and border values and sets the flag bits
	/// ComputeTargetBox and ApplyRegionScale read later. Setting a flag never clears another one,
	/// so several scale keys combine.
	/// </summary>
	private string ParseScaleOptions(string options)
	{
		if ((options == null) || (options.Length == 0)) return options;
		StringBuilder rest = new StringBuilder();
		foreach (Match match in ValueParser2.FindMatches(options.ToString()))
		{
			// The fit mode is taken from the whole match, not from the value text, and decides
			// below whether a minimum dimension is an offset in pixels, a percentage or an
			// absolute size.
			ValueParser2.FitMode mode = ValueParser2.ParseFitMode(match);
			string[] pair = ValueParser2.ParseKeyValuePair(match);
			if ((pair != null))
			{
				if (MiscUtil.EqualsIgnoreCase(pair[0], StringTable.adwg(1990502055)) || MiscUtil.EqualsIgnoreCase(pair[0], StringTable.adwg(1990495034)))
				{
					// A combined scale key replaces the whole scale point, so an X or Y key that
					// came earlier in the same string is lost, while one that comes later changes
					// just its own axis.
					scale = DoublePoint.ParsePoint(pair[1]);
					SetFlag(StateFlag.ScaleXY, true);
				}
				else if (MiscUtil.EqualsIgnoreCase(pair[0], StringTable.adwg(1990497440)))
				{
					scaleMin = DoublePoint.ParsePoint(pair[1]);
					SetFlag(StateFlag.ScaleMinXY, true);
				}
				else if (MiscUtil.EqualsIgnoreCase(pair[0], StringTable.adwg(1990502044)) || MiscUtil.EqualsIgnoreCase(pair[0], StringTable.adwg(1990517101)))
				{
					sourceBounds = new BoundingBox3(pair[1]);
					SetFlag(StateFlag.Source, true);
				}
				else if (MiscUtil.EqualsIgnoreCase(pair[0], StringTable.adwg(1990472558)))
				{
					borderLeftTop = DoublePoint.ParsePoint(pair[1]);
				}
				else if (MiscUtil.EqualsIgnoreCase(pair[0], StringTable.adwg(1990428686)))
				{
					borderRightBottom = DoublePoint.ParsePoint(pair[1]);
				}
				else if (MiscUtil.EqualsIgnoreCase(pair[0], StringTable.adwg(1990499589)))
				{
					scale.SetX(ValueParser2.ParseDouble(pair[1]));
					SetFlag(StateFlag.ScaleX, true);
				}
				else if (MiscUtil.EqualsIgnoreCase(pair[0], StringTable.adwg(1990476822)))
				{
					scale.SetY(ValueParser2.ParseDouble(pair[1]));
					SetFlag(StateFlag.ScaleY, true);
				}
				else if (MiscUtil.EqualsIgnoreCase(pair[0], StringTable.adwg(1990524254)) || MiscUtil.EqualsIgnoreCase(pair[0], StringTable.adwg(1990504587)))
				{
					// An absolute X minimum sets ScaleMinXY only when an absolute Y minimum was
					// already seen; the Y branch below does the same the other way round, so the
					// combined flag is set whichever of the two comes first.
					scaleMin.SetX(ValueParser2.ParseDouble(pair[1]));
					if ((mode == ValueParser2.FitMode.OffsetPixels))
					{
						SetFlag(StateFlag.ScaleMinXOffset, true);
					}
					else if ((mode == ValueParser2.FitMode.OffsetPercent))
					{
						SetFlag(StateFlag.ScaleMinXPercent, true);
					}
					else
					{
						SetFlag(StateFlag.ScaleMinX, true);
						if (this.HasFlag(StateFlag.ScaleMinY))
						{
							SetFlag(StateFlag.ScaleMinXY, true);
						}
					}
				}
				else if (MiscUtil.EqualsIgnoreCase(pair[0], StringTable.adwg(1990497407)) || MiscUtil.EqualsIgnoreCase(pair[0], StringTable.adwg(1990504607)))
				{
					scaleMin.SetY(ValueParser2.ParseDouble(pair[1]));
					if ((mode == ValueParser2.FitMode.OffsetPixels))
					{
						SetFlag(StateFlag.ScaleMinYOffset, true);
					}
					else if ((mode == ValueParser2.FitMode.OffsetPercent))
					{
						SetFlag(StateFlag.ScaleMinYPercent, true);
					}
					else
					{
						SetFlag(StateFlag.ScaleMinY, true);
						if (this.HasFlag(StateFlag.ScaleMinX))
						{
							SetFlag(StateFlag.ScaleMinXY, true);
						}
					}
				}
				else
				{
					rest.AppendFormat(StringTable.adwg(1990436500), match.Value);
				}
			}
		}
		return rest.ToString();
	}

	/// <summary>
	/// Parses the effect keys, clip point and canvas size limits. Unlike the other parsers it
	/// returns an empty string rather than null for null input, so the parsers after it always get
	/// a non-null string.
	/// </summary>
	private string ParseEffectOptions(string options)
	{
		if ((options == null) || (options.Length == 0)) return string.Empty;
		StringBuilder rest = new StringBuilder();
		foreach (Match match in ValueParser2.FindMatches(options.ToString()))
		{
			string[] pair = ValueParser2.ParseKeyValuePair(match);
			if ((pair != null))
			{
				if (MiscUtil.EqualsIgnoreCase(pair[0], StringTable.adwg(1990479405)) || MiscUtil.EqualsIgnoreCase(pair[0], StringTable.adwg(1990428689)))
				{
					// Accepts one or three comma-separated numbers; with one number the second and
					// third arguments to ogh are 0. Any other count raises an exception that
					// reports the count.
					double[] values = ValueParser2.ParseDoubles(pair[1], new char[1] { ',' });
					if ((values.Length != 1) && (values.Length != 3))
					{
						throw IGException.Create(string.Format(StringTable.adwg(1990428704), values.Length));
					}
					double first = values[0];
					double second = (values.Length == 3) ? values[1] : 0;
					double third = (values.Length == 3) ? values[2] : 0;
					GetEffects().ogh(first, second, third);
				}
				else if (MiscUtil.EqualsIgnoreCase(pair[0], StringTable.adwg(1990428774)) || MiscUtil.EqualsIgnoreCase(pair[0], StringTable.adwg(1990428778)))
				{
					double[] values = ValueParser2.ParseDoubles(pair[1], new char[1] { ',' });
					// One value is used for both of the first two arguments, two values fill them
					// separately, and four fill all four; every other count raises an exception.
					if ((values.Length == 1))
					{
						GetEffects().ogi(values[0], values[0], 0, 0);
					}
					else if ((values.Length == 2))
					{
						GetEffects().ogi(values[0], values[1], 0, 0);
					}
					else if ((values.Length == 4))
					{
						GetEffects().ogi(values[0], values[1], values[2], values[3]);
					}
					else
					{
						throw IGException.Create(string.Format(StringTable.adwg(1990428792), values.Length));
					}
				}
				else if (MiscUtil.EqualsIgnoreCase(pair[0], StringTable.adwg(1990428857)))
				{
					double[] values = ValueParser2.ParseDoubles(pair[1], new char[1] { ',' });
					if ((values.Length == 1))
					{
						// Unlike the key above, a single value is negated before it is used for
						// both arguments, so 5 is passed as -5, -5, 0, 0; two or four values are
						// passed unchanged.
						GetEffects().ogj(-values[0], -values[0], 0, 0);
					}
					else if ((values.Length == 2))
					{
						GetEffects().ogj(values[0], values[1], 0, 0);
					}
					else if ((values.Length == 4))
					{
						GetEffects().ogj(values[0], values[1], values[2], values[3]);
					}
					else
					{
						throw IGException.Create(string.Format(StringTable.adwg(1990428792), values.Length));
					}
				}
				else if (MiscUtil.EqualsIgnoreCase(pair[0], StringTable.adwg(1990428876)))
				{
					double[] values = ValueParser2.ParseDoubles(pair[1], new char[1] { ',' });
					if ((values.Length == 2))
					{
						GetEffects().ogg(values[0], values[1]);
					}
					else
					{
						throw IGException.Create(string.Format(StringTable.adwg(1990428892), values.Length));
					}
				}
				else if (MiscUtil.EqualsIgnoreCase(pair[0], StringTable.adwg(1990430485)))
				{
					double[] values = ValueParser2.ParseDoubles(pair[1], new char[1] { ',' });
					if ((values.Length == 2))
					{
						// Exactly two numbers are required and become the clip point that
						// ApplyFitAndClip and RenderToCanvas move content to.
						SetClipRegion(new DoublePoint(values[0], values[1]));
					}
					else
					{
						throw IGException.Create(string.Format(StringTable.adwg(1990428892), values.Length));
					}
				}
				else if (MiscUtil.EqualsIgnoreCase(pair[0], StringTable.adwg(1990430495)))
				{
					// Height and width keys each keep the other dimension already stored, or 0 if
					// none, so they can come in either order. A height of 0 given while no width
					// is stored makes both 0 and SetCanvasSize raises an exception.
					SetCanvasSize(new Size(GetCanvasSize().HasValue ? GetCanvasSize().Value.Width : 0, ValueParser2.ParseInt(pair[1])));
				}
				else if (MiscUtil.EqualsIgnoreCase(pair[0], StringTable.adwg(1990430505)))
				{
					int width = ValueParser2.ParseInt(pair[1]);
					SetCanvasSize(new Size(width, GetCanvasSize().HasValue ? GetCanvasSize().Value.Height : 0));
				}
				else
				{
					rest.AppendFormat(StringTable.adwg(1990436500), match.Value);
				}
			}
		}
		return rest.ToString();
	}

	/// <summary>
	/// Handles shape fill, shape size and region keys. The shape fill name is parsed as an enum
	/// name without regard to case, so an unknown name makes Enum.Parse throw.
	/// </summary>
	internal string ParseDrawingOptions(string options)
	{
		if ((options == null) || (options.Length == 0)) return options;
		StringBuilder rest = new StringBuilder();
		foreach (Match match in ValueParser2.FindMatches(options.ToString()))
		{
			string[] pair = ValueParser2.ParseKeyValuePair(match);
			if ((pair != null))
			{
				if (MiscUtil.EqualsIgnoreCase(pair[0], StringTable.adwg(1990430522)) || MiscUtil.EqualsIgnoreCase(pair[0], StringTable.adwg(1990479693)))
				{
					SetShapeFill((ShapeDrawingType)(Enum.Parse(typeof(ShapeDrawingType), pair[1], true)));
				}
				else if (!(MiscUtil.EqualsIgnoreCase(pair[0], StringTable.adwg(1990430531))))
				{
					if (MiscUtil.EqualsIgnoreCase(pair[0], StringTable.adwg(1990430544)))
					{
						// Exactly two comma-separated integers are required; any other count
						// raises an exception that includes the value text.
						int[] values = ValueParser2.ParseInts(pair[1], new char[1] { ',' });
						if ((values.Length == 2))
						{
							SetShapeSize(new Size(values[0], values[1]));
						}
						else
						{
							throw IGException.Create(string.Format(StringTable.adwg(1990430561), pair[1]));
						}
					}
					else if (MiscUtil.EqualsIgnoreCase(pair[0], StringTable.adwg(1990332596)))
					{
						// Region points are appended to the existing list rather than replacing
						// it, so repeated region keys add up.
						GetRegions().AddRange(DoublePoint.ParsePoints(pair[1], new char[1] { ',' }));
					}
					else
					{
						rest.AppendFormat(StringTable.adwg(1990436500), match.Value);
					}
				}
			}
		}
		return rest.ToString();
	}

	/// <summary>
	/// Handles sampling, opacity, fit, blend, crop, interpolation, thresholds, colour space and
	/// page and document settings; a few keys are consumed without effect so they are never
	/// reported as unknown.
	/// </summary>
	private string ParseOutputOptions(string options)
	{
		if ((options == null) || (options.Length == 0)) return options;
		StringBuilder rest = new StringBuilder();
		foreach (Match match in ValueParser2.FindMatches(options.ToString()))
		{
			string[] pair = ValueParser2.ParseKeyValuePair(match);
			if ((pair != null))
			{
				if (MiscUtil.EqualsIgnoreCase(pair[0], StringTable.adwg(1990500002)))
				{
					SetSampleCount(ValueParser2.ParseInt(pair[1]));
				}
				else if (MiscUtil.EqualsIgnoreCase(pair[0], StringTable.adwg(1990487737)))
				{
					SetOpacity(ValueParser2.ParseDouble(pair[1]));
				}
				else if (MiscUtil.EqualsIgnoreCase(pair[0], StringTable.adwg(1990484285)))
				{
					bool fit = ValueParser2.ParseBool(pair[1]);
					// A true value selects AspectRatio fitting and false selects None; Stretch is
					// never chosen from this key.
					SetFitMode(fit ? ImageFitType.AspectRatio : ImageFitType.None);
				}
				else if (MiscUtil.EqualsIgnoreCase(pair[0], StringTable.adwg(1990479752)))
				{
					SetBlendMode((BlendMode)(Enum.Parse(typeof(BlendMode), pair[1], true)));
				}
				else if (!(MiscUtil.EqualsIgnoreCase(pair[0], StringTable.adwg(1990430625))))
				{
					if (MiscUtil.EqualsIgnoreCase(pair[0], StringTable.adwg(1990430641)) || MiscUtil.EqualsIgnoreCase(pair[0], StringTable.adwg(1990430671)))
					{
						// The crop box object is parsed in place, so the parsed bounds replace
						// what it held; a result with zero width or height raises an exception.
						GetCropBox().ParseBounds(pair[1]);
						if ((GetCropBox().Width() == 0) || (GetCropBox().Height() == 0))
						{
							throw IGException.Create(string.Format(StringTable.adwg(1990430685), pair[1]));
						}
					}
					else if (MiscUtil.EqualsIgnoreCase(pair[0], StringTable.adwg(1990430716)))
					{
						SetInterpolation(this.ParseInterpolation(pair[1]));
					}
					else if (!(MiscUtil.EqualsIgnoreCase(pair[0], StringTable.adwg(1990430216))))
					{
						if (MiscUtil.EqualsIgnoreCase(pair[0], StringTable.adwg(1990430244)))
						{
							antiAlias = ValueParser2.ParseBool(pair[1]);
						}
						else if (MiscUtil.EqualsIgnoreCase(pair[0], StringTable.adwg(1990430254)))
						{
							// This key sets both thresholds to the same sanitised value; the next
							// two keys set just one of them. A later key in the same string
							// overrides an earlier one.
							SetLowThreshold(ReadOptions.SanitizeDouble(ValueParser2.ParseDouble(pair[1])));
							SetHighThreshold(GetLowThreshold());
						}
						else if (MiscUtil.EqualsIgnoreCase(pair[0], StringTable.adwg(1990430256)))
						{
							SetLowThreshold(ReadOptions.SanitizeDouble(ValueParser2.ParseDouble(pair[1])));
						}
						else if (MiscUtil.EqualsIgnoreCase(pair[0], StringTable.adwg(1990430267)))
						{
							SetHighThreshold(ReadOptions.SanitizeDouble(ValueParser2.ParseDouble(pair[1])));
						}
						else if (!(MiscUtil.EqualsIgnoreCase(pair[0], StringTable.adwg(1990206522))))
						{
							if (MiscUtil.EqualsIgnoreCase(pair[0], StringTable.adwg(1990504547)))
							{
								SetColorSpace(this.ParseColorSpace(pair[1]));
							}
							else if (!(MiscUtil.EqualsIgnoreCase(pair[0], StringTable.adwg(1990474225))))
							{
								if (MiscUtil.EqualsIgnoreCase(pair[0], StringTable.adwg(1990430286)))
								{
									SetAutoScale(ValueParser2.ParseBool(pair[1]));
								}
								else if (MiscUtil.EqualsIgnoreCase(pair[0], StringTable.adwg(1990430303)))
								{
									SetTagName((pair[1]));
								}
								else if (MiscUtil.EqualsIgnoreCase(pair[0], StringTable.adwg(1990430317)))
								{
									SetColorProfile((pair[1]));
								}
								else if (MiscUtil.EqualsIgnoreCase(pair[0], StringTable.adwg(1990430322)))
								{
									SetPageLabel((pair[1]));
								}
								else if (MiscUtil.EqualsIgnoreCase(pair[0], StringTable.adwg(1990430336)))
								{
									SetRenderingIntent((RenderingIntentType)(Enum.Parse(typeof(RenderingIntentType), pair[1], true)));
								}
								else if (MiscUtil.EqualsIgnoreCase(pair[0], StringTable.adwg(1990430366)))
								{
									SetPageNumber(ValueParser2.ParseInt(pair[1]));
								}
								else if (MiscUtil.EqualsIgnoreCase(pair[0], StringTable.adwg(1990430389)))
								{
									SetPdfBox((PdfBoxType)(Enum.Parse(typeof(PdfBoxType), pair[1], true)));
								}
								else if (MiscUtil.EqualsIgnoreCase(pair[0], StringTable.adwg(1990430406)))
								{
									SetPassword(pair[1]);
								}
								else
								{
									rest.AppendFormat(StringTable.adwg(1990436500), match.Value);
								}
							}
						}
					}
				}
			}
		}
		return rest.ToString();
	}

	/// <summary>
	/// Maps a colour space name to a value, ignoring case. Several recognised names, and every
	/// unrecognised name, give null, which leaves the colour space unset rather than raising an
	/// exception.
	/// </summary>
	private ColorSpace2? ParseColorSpace(string value)
	{
		if (MiscUtil.EqualsIgnoreCase(value, StringTable.adwg(1990430423))) return ColorSpace2.None;
		if (MiscUtil.EqualsIgnoreCase(value, StringTable.adwg(1990318065))) return ColorSpace2.DeviceRGB;
		if (MiscUtil.EqualsIgnoreCase(value, StringTable.adwg(1990430439))) return ColorSpace2.CalRGB;
		if (MiscUtil.EqualsIgnoreCase(value, StringTable.adwg(1990430442))) return ColorSpace2.DeviceGray;
		if (MiscUtil.EqualsIgnoreCase(value, StringTable.adwg(1990487351))) return null;
		if (MiscUtil.EqualsIgnoreCase(value, StringTable.adwg(1990430461))) return null;
		if (MiscUtil.EqualsIgnoreCase(value, StringTable.adwg(1990484267))) return ColorSpace2.Lab;
		if (MiscUtil.EqualsIgnoreCase(value, StringTable.adwg(1990429952))) return null;
		if (MiscUtil.EqualsIgnoreCase(value, StringTable.adwg(1990429972))) return null;
		if (MiscUtil.EqualsIgnoreCase(value, StringTable.adwg(1990429982))) return null;
		if (MiscUtil.EqualsIgnoreCase(value, StringTable.adwg(1990429984))) return null;
		if (MiscUtil.EqualsIgnoreCase(value, StringTable.adwg(1990430004))) return null;
		if (MiscUtil.EqualsIgnoreCase(value, StringTable.adwg(1990318075))) return ColorSpace2.DeviceCMYK;
		return null;
	}

	/// <summary>
	/// Two names both give Cubic. Any name not matched gives null, which leaves interpolation
	/// unset.
	/// </summary>
	private InterpolationType? ParseInterpolation(string value)
	{
		if (MiscUtil.EqualsIgnoreCase(value, StringTable.adwg(1990472576))) return InterpolationType.Auto;
		if (MiscUtil.EqualsIgnoreCase(value, StringTable.adwg(1990430014))) return InterpolationType.NearestNeighbor;
		if (MiscUtil.EqualsIgnoreCase(value, StringTable.adwg(1990487062))) return InterpolationType.Linear;
		if (MiscUtil.EqualsIgnoreCase(value, StringTable.adwg(1990430028)) || MiscUtil.EqualsIgnoreCase(value, StringTable.adwg(1990430032))) return InterpolationType.Cubic;
		if (MiscUtil.EqualsIgnoreCase(value, StringTable.adwg(1990430054))) return InterpolationType.Super;
		return null;
	}

	/// <summary>
	/// Handles rotation, shear, region, resolution, source name and text keys; shear goes through
	/// SetShearAmount and is therefore clamped to ±100.
	/// </summary>
	private string ParseTextOptions(string options)
	{
		if ((options == null) || (options.Length == 0)) return options;
		StringBuilder rest = new StringBuilder();
		//text
		foreach (Match match in ValueParser2.FindMatches(options.ToString()))
		{
			string[] pair = ValueParser2.ParseKeyValuePair(match);
			if ((pair != null))
			{
				if (MiscUtil.EqualsIgnoreCase(pair[0], StringTable.adwg(1990430058)))
				{
					SetRotationAngle(ValueParser2.ParseDouble(pair[1]));
				}
				else if (MiscUtil.EqualsIgnoreCase(pair[0], StringTable.adwg(1990332831)))
				{
					SetShearAmount(ValueParser2.ParseDouble(pair[1]));
				}
				else if (MiscUtil.EqualsIgnoreCase(pair[0], StringTable.adwg(1990332596)))
				{
					GetRegions().AddRange(DoublePoint.ParsePoints(pair[1]));
				}
				else if (MiscUtil.EqualsIgnoreCase(pair[0], StringTable.adwg(1990430072)))
				{
					SetResolution(ValueParser2.ParseInt(pair[1]));
				}
				else if (MiscUtil.EqualsIgnoreCase(pair[0], StringTable.adwg(1990430095)))
				{
					SetSourceName((pair[1]));
				}
				else if (MiscUtil.EqualsIgnoreCase(pair[0], StringTable.adwg(1990430105)))
				{
					SetFontName((pair[1]));
				}
				else if (MiscUtil.EqualsIgnoreCase(pair[0], StringTable.adwg(1990430120)))
				{
					SetTextSize(ValueParser2.ParseInt(pair[1]));
				}
				else if (MiscUtil.EqualsIgnoreCase(pair[0], StringTable.adwg(1990430143)))
				{
					SetTextStyle((pair[1]));
				}
				else if (MiscUtil.EqualsIgnoreCase(pair[0], StringTable.adwg(1990430159)))
				{
					SetTextColor(XColor.ToColor(pair[1]));
				}
				else
				{
					rest.AppendFormat(StringTable.adwg(1990436500), match.Value);
				}
			}
		}
		return rest.ToString();
	}

	#endregion
	#region Helper

	/// <summary>
	/// Returns true as soon as any listed flag is set and false for an empty array.
	/// </summary>
	private bool HasAnyFlag(StateFlag[] flags)
	{
		foreach (StateFlag flag in flags)
		{
			if (this.HasFlag(flag))
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Flags are bit positions in stateFlags: flag value n tests bit n, so a StateFlag with value 3
	/// checks the bit worth 8.
	/// </summary>
	private bool HasFlag(StateFlag flag)
	{
		return ((this.stateFlags >> (int)flag) & 1) == 1;
	}

	/// <summary>
	/// Setting a flag ORs its bit into stateFlags, so bits for other flags are kept.
	/// </summary>
	private void SetFlag(StateFlag flag, bool value)
	{
		if (value)
		{
			this.stateFlags |= (1 << (int)flag);
			return;
		}
		this.stateFlags &= (1 << (int)flag);
	}

	#endregion

	#region Scalars ... Private

	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	private EffectSettings effects;

	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	private DoublePoint clipRegion;

	/// <summary>
	/// Null means no size limit; a zero width or height means that axis is not limited.
	/// </summary>
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	private Nullable<Size> canvasSize;

	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	private DoublePoint sourceRegion;

	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	private Nullable<Size> sourceSize;

	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	private int penSize;

	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	private XColor penColor;

	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	private XColor paintColor;

	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	private PatternSpec pattern;

	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	private double hOffset;

	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	private double vOffset;

	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	private bool transparent;

	/// <summary>
	/// Bit set indexed by StateFlag values, read and written only through HasFlag and SetFlag and
	/// copied as a whole by CopyFrom.
	/// </summary>
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	private int stateFlags;

	/// <summary>
	/// Source box parsed from the source key; ComputeTargetBox starts from a copy of it, so this
	/// field itself is not changed there.
	/// </summary>
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	private BoundingBox3 sourceBounds;

	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	private DoublePoint scale;

	/// <summary>
	/// Minimum size values; depending on the flags a value is an absolute size, a pixel offset or a
	/// percentage, and ApplyRegionScale may overwrite it from the region size.
	/// </summary>
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	private DoublePoint scaleMin;

	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	private DoublePoint borderLeftTop;

	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	private DoublePoint borderRightBottom;

	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	private ShapeDrawingType shapeFill;

	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	private Size shapeSize;

	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	private List<DoublePoint> regions;

	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	private ImageFitType fitMode;

	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	private ColorSpace2? colorSpace;

	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	private InterpolationType? interpolation;

	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	private bool antiAlias;

	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	private long sampleCount;

	/// <summary>
	/// Nullable so that "not set" differs from 0; see HasOpacity.
	/// </summary>
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	private double? opacity;

	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	private BoundingBox3 cropBox;

	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	private double? lowThreshold;

	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	private double? highThreshold;

	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	private bool autoScale;

	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	private string colorProfile;

	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	private string pageLabel;

	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	private string tagName;

	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	private RenderingIntentType renderingIntent;

	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	private int pageNumber;

	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	private string password;

	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	private PdfBoxType pdfBox;

	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	private BlendMode blendMode;

	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	private XColor textColor;

	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	private string language;

	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	private string fontName;

	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	private string textStyle;

	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	private int textSize;

	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	private double horizontalShift;

	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	private double verticalShift;

	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	private double rotationAngle;

	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	private double shearAmount;

	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	private int resolution;

	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	private string sourceName;

	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	private ProcessingLevel processingLevel;

	#endregion

	#region Enumeration: FormatType

	/// <summary>
	/// Values are powers of two, unlike the other enums here, which number their members
	/// consecutively.
	/// </summary>
	public enum InterpolationType
	{
		Auto = 0,
		NearestNeighbor = 1,
		Linear = 2,
		Cubic = 4,
		Super = 8,
		Lanczos = 16
	}

	public enum PdfBoxType
	{
		Cropbox = 0,
		Artbox = 1,
		Bleedbox = 2,
		Trimbox = 3,
		Mediabox = 4
	}

	public enum ShapeDrawingType
	{
		Both = 0,
		Draw = 1,
		Paint = 2
	}

	public enum RenderingIntentType
	{
		Perceptual = 0,
		RelativeColorimetric = 1,
		Saturation = 2,
		AbsoluteColorimetric = 3
	}

	public enum ImageFitType
	{
		None = 0,
		AspectRatio = 1,
		Stretch = 2
	}

	/// <summary>
	/// Transparent and Blend also switch on the transparent flag when chosen through SetBlendMode;
	/// names are parsed without regard to case from the option string.
	/// </summary>
	internal enum BlendMode
	{
		Copy = 0,
		Transparent = 1,
		Blend = 2,
		Addover = 3,
		Addmax = 4,
		Addpin = 5,
		Subover = 6,
		Submin = 7,
		Subpin = 8,
		Prewhitealpha = 9,
		Preblackalpha = 10,
		Addmin = 11
	}

	#endregion

}

/*
 * Holds one mutable bundle of settings for drawing an image or shape onto a Canvas. It covers pen,
 * paint and text styling, an accumulated transform, origin and maximum-size limits, box geometry,
 * and image-loading choices. An instance starts from Reset defaults or from a Canvas, and may then
 * run ParseDirectives. That method passes a key/value string through six parsers in a fixed order;
 * each parser applies the keys it handles and hands the rest on, and anything left over must be a
 * key known to SelectiveColorOptions or ExportSettings. Box geometry is kept in private boxes plus
 * a bit set of flags, which ComputeRawBounds, ComputeBounds and ComputeFittedBounds combine into a
 * BoundingBox. FitToBounds applies the transform, origin and size limit to a box, ApplyToCanvas
 * applies them to the canvas document, and CopyFrom and Clone duplicate the whole state.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Text;
using WebAlvetor.ImageGlue6;

internal sealed partial class ImageRenderOptions
{
    /// <summary>
    /// Transform handed out live by GetMargins. Directive rotate, scale, skew and translate entries
    /// are applied to this same instance in the order they appear. TrySetBounds and FitToBounds
    /// apply it to a box only when it is not the identity.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private ImageTransform _transform;

    /// <summary>
    /// Target position for the top-left corner of the rendered box; null means unset. When it is
    /// null, FitToBounds and ApplyToCanvas skip their move step, and ApplyToCanvas scales about
    /// (0,0) instead.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private Vector2 _origin;

    /// <summary>
    /// Optional size limit; null means no limit. A zero width or height leaves that dimension
    /// unbounded, because FitToBounds and ApplyToCanvas only test dimensions greater than zero;
    /// SetMaxSize rejects a size where both are zero.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private Size? _maxSize;

    /// <summary>
    /// When non-null, ComputeBoundsWithMin skips aligning a too-small result to the minimum bounds.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private Vector2 _anchor;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private Size? _fallbackSize;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int _penSize;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private XColor _penColor;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private XColor _paintColor;

    /// <summary>
    /// ParsePenDirectives clears this when a paint colour is given, and restores the value held on
    /// entry for one special paint value.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private ImageHandle2 _pattern;

    /// <summary>
    /// Horizontal alignment fraction; ParseHAlign yields only 0, 0.5 or 1. It is passed to AlignTo
    /// when a computed box is placed against another box.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private double _hAlignOffset;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private double _vAlignOffset;

    /// <summary>
    /// Turned on by SetBlendMode for Transparent and Blend. Apart from an explicit SetHasAlpha
    /// call, only Reset turns it off.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool _hasAlpha;

    /// <summary>
    /// Bit set indexed by the numeric value of each FlagKind. It is written by box parsing and by
    /// ClampScale, and it decides which of the box fields below ComputeRawBounds uses. Reset zeroes
    /// it and CopyFrom copies it.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int _flags;

    /// <summary>
    /// Complete box from a page directive. When BoPage is set, ComputeRawBounds starts from this
    /// box and ignores _maxBox and _textBox.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private BoundingBox _pageBox;

    /// <summary>
    /// Point read from the max-box directives. While BoPage is unset, ComputeRawBounds collapses
    /// the box to this rounded point when any BoMax flag is set.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private Vector2 _maxBox;

    /// <summary>
    /// X is added to the right edge and Y to the bottom edge by ComputeRawBounds when Usebox or a
    /// plain text flag is set. ClampScale may rewrite either coordinate.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private Vector2 _textBox;

    /// <summary>
    /// Applied inward on each side: added to left and top, subtracted from right and bottom, so it
    /// shrinks each dimension by twice its value.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private Vector2 _inset;

    /// <summary>
    /// Moves all four edges by the same amount, in the same step as the inset.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private Vector2 _shift;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private ShapeDrawingType _drawingType;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private Size _iconSize;

    /// <summary>
    /// Points appended by AddPoints and by point directives. Reset replaces this with a new list,
    /// so a list obtained earlier from GetPoints keeps its old contents.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private List<Vector2> _points;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private ImageFitType _fitType;

    /// <summary>
    /// Null means no colour space was chosen; ParseColorSpace also returns null for several names
    /// and for unknown input.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private ColorSpace2? _colorSpace;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private InterpolationType? _interpolation;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool _smoothing;

    /// <summary>
    /// Defaults to 1 in Reset, not 0.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private long _frameIndex;

    /// <summary>
    /// Null distinguishes a rotation that was never given from an explicit 0. GetRotationAngle
    /// reports 0 for both cases, and HasRotationAngle tells them apart.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private double? _rotationAngle;

    /// <summary>
    /// ParseImageDirectives parses a value into this instance in place, rather than replacing it.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private BoundingBox _targetSize;

    /// <summary>
    /// Both limits are stored after conversion through ReadOptions.ToPixelSize and are null until
    /// given. One directive sets both limits to the same value.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private double? _lowLimit;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private double? _highLimit;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool _clipEnabled;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string _labelText;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string _captionText;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string _tagName;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private RenderingIntentType _renderingIntent;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int _pageNumber;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string _contentKey;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private PdfBoxType _pdfBox;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private BlendMode _blendMode;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private XColor _textColor;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string _language;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string _textFont;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string _textStyle;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int _textSize;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private double _hTextOffset;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private double _vTextOffset;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private double _hTextSpacing;

    /// <summary>
    /// Its setter keeps it between -100 and 100; the horizontal spacing has no such bound.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private double _vTextSpacing;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int _layerIndex;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string _outputFormat;

    /// <summary>
    /// Lock and MinLock change how ApplySizeChecked treats the canvas size; Reset sets Unset.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private SizeMode _sizeMode;

    /// <summary>
    /// Starts from the defaults set by Reset, with no canvas involved.
    /// </summary>
    public ImageRenderOptions()
    {
        Reset();
    }

    /// <summary>
    /// Takes pen, paint, pattern, alignment and text settings from the canvas; all other fields get
    /// Reset's defaults.
    /// </summary>
    public ImageRenderOptions(Canvas canvas)
    {
        LoadFromCanvas(canvas);
    }

    /// <summary>
    /// The order matters: LoadFromCanvas resets every field, so the directives must be parsed after
    /// it to override canvas values. This constructor throws whenever ParseDirectives throws for a
    /// malformed or unknown key.
    /// </summary>
    public ImageRenderOptions(Canvas canvas, string directives)
    {
        LoadFromCanvas(canvas);
        ParseDirectives(directives);
    }

    /// <summary>
    /// Returns the live transform, not a copy. The transform parsers, CopyFrom and the bounds
    /// methods all change or read it in place through this call.
    /// </summary>
    public ImageTransform GetMargins()
    {
        return _transform;
    }

    public Size? GetMaxSize()
    {
        return _maxSize;
    }

    /// <summary>
    /// A null value clears the limit. For example, Size(0,0) throws, while Size(0,300) is kept and
    /// limits only the height.
    /// </summary>
    public void SetMaxSize(Size? value)
    {
        if (value.HasValue)
        {
            if (value.Value.Width == 0)
            {
                if (value.Value.Height == 0)
                {
                    throw IGException.Create(ManifestStrings.ResolveString(-42394743));
                }
            }
        }

        _maxSize = value;
    }

    public int GetPenSize()
    {
        return _penSize;
    }

    public void SetPenSize(int value)
    {
        _penSize = value;
    }

    public XColor GetPenColor()
    {
        return _penColor;
    }

    public void SetPenColor(XColor value)
    {
        _penColor = value;
    }

    public XColor GetPaintColor()
    {
        return _paintColor;
    }

    public void SetPaintColor(XColor value)
    {
        _paintColor = value;
    }

    public ImageHandle2 GetPattern()
    {
        return _pattern;
    }

    public void SetPattern(ImageHandle2 value)
    {
        _pattern = value;
    }

    public double GetHAlignOffset()
    {
        return _hAlignOffset;
    }

    public void SetHAlignOffset(double value)
    {
        _hAlignOffset = value;
    }

    public double GetVAlignOffset()
    {
        return _vAlignOffset;
    }

    public void SetVAlignOffset(double value)
    {
        _vAlignOffset = value;
    }

    public bool GetHasAlpha()
    {
        return _hasAlpha;
    }

    public void SetHasAlpha(bool value)
    {
        _hasAlpha = value;
    }

    public ShapeDrawingType GetDrawingType()
    {
        return _drawingType;
    }

    public void SetDrawingType(ShapeDrawingType value)
    {
        _drawingType = value;
    }

    public Size GetIconSize()
    {
        return _iconSize;
    }

    public void SetIconSize(Size value)
    {
        _iconSize = value;
    }

    public ImageFitType GetFitType()
    {
        return _fitType;
    }

    public void SetFitType(ImageFitType value)
    {
        _fitType = value;
    }

    public ColorSpace2? GetColorSpace()
    {
        return _colorSpace;
    }

    public void SetColorSpace(ColorSpace2? value)
    {
        _colorSpace = value;
    }

    public InterpolationType? GetInterpolation()
    {
        return _interpolation;
    }

    public void SetInterpolation(InterpolationType? value)
    {
        _interpolation = value;
    }

    public bool GetSmoothing()
    {
        return _smoothing;
    }

    public void SetSmoothing(bool value)
    {
        _smoothing = value;
    }

    public long GetFrameIndex()
    {
        return _frameIndex;
    }

    public void SetFrameIndex(long value)
    {
        _frameIndex = value;
    }

    public BoundingBox GetTargetSize()
    {
        return _targetSize;
    }

    public void SetTargetSize(BoundingBox value)
    {
        _targetSize = value;
    }

    public double? GetLowLimit()
    {
        return _lowLimit;
    }

    public void SetLowLimit(double? value)
    {
        _lowLimit = value;
    }

    public double? GetHighLimit()
    {
        return _highLimit;
    }

    public void SetHighLimit(double? value)
    {
        _highLimit = value;
    }

    public bool IsClipEnabled()
    {
        return _clipEnabled;
    }

    public void SetClipEnabled(bool value)
    {
        _clipEnabled = value;
    }

    public RenderingIntentType GetRenderingIntent()
    {
        return _renderingIntent;
    }

    public void SetRenderingIntent(RenderingIntentType value)
    {
        _renderingIntent = value;
    }

    public int GetPageNumber()
    {
        return _pageNumber;
    }

    public void SetPageNumber(int value)
    {
        _pageNumber = value;
    }

    public PdfBoxType GetPdfBox()
    {
        return _pdfBox;
    }

    public void SetPdfBox(PdfBoxType value)
    {
        _pdfBox = value;
    }

    /// <summary>
    /// Reports 0.0 when no angle was ever set, so callers that must tell "unset" from 0 use
    /// HasRotationAngle.
    /// </summary>
    public double GetRotationAngle()
    {
        if (!_rotationAngle.HasValue)
        {
            return 0.0;
        }

        return _rotationAngle.Value;
    }

    public void SetRotationAngle(double value)
    {
        _rotationAngle = value;
    }

    /// <summary>
    /// True only after SetRotationAngle, a rotation directive, or CopyFrom from a source that had
    /// one.
    /// </summary>
    internal bool HasRotationAngle()
    {
        return _rotationAngle.HasValue;
    }

    public XColor GetTextColor()
    {
        return _textColor;
    }

    public void SetTextColor(XColor value)
    {
        _textColor = value;
    }

    public string GetLanguage()
    {
        return _language;
    }

    public void SetLanguage(string value)
    {
        _language = value;
    }

    public string GetTextFont()
    {
        return _textFont;
    }

    public void SetTextFont(string value)
    {
        _textFont = value;
    }

    public string GetTextStyle()
    {
        return _textStyle;
    }

    public void SetTextStyle(string value)
    {
        _textStyle = value;
    }

    public int GetTextSize()
    {
        return _textSize;
    }

    public void SetTextSize(int value)
    {
        _textSize = value;
    }

    public double GetHTextOffset()
    {
        return _hTextOffset;
    }

    public void SetHTextOffset(double value)
    {
        _hTextOffset = value;
    }

    public double GetVTextOffset()
    {
        return _vTextOffset;
    }

    public void SetVTextOffset(double value)
    {
        _vTextOffset = value;
    }

    public double GetHTextSpacing()
    {
        return _hTextSpacing;
    }

    public void SetHTextSpacing(double value)
    {
        _hTextSpacing = value;
    }

    public double GetVTextSpacing()
    {
        return _vTextSpacing;
    }

    /// <summary>
    /// Values beyond the range are pinned to its nearest end: 250 becomes 100, -130 becomes -100,
    /// and 40 is stored as is.
    /// </summary>
    public void SetVTextSpacing(double value)
    {
        if (Math.Abs(value) > 100.0)
        {
            value = value > 0 ? 100 : -100;
        }

        _vTextSpacing = value;
    }

    internal Vector2 GetAnchor()
    {
        return _anchor;
    }

    internal void SetAnchor(Vector2 value)
    {
        _anchor = value;
    }

    internal Size? GetFallbackSize()
    {
        return _fallbackSize;
    }

    internal void SetFallbackSize(Size? value)
    {
        _fallbackSize = value;
    }

    internal List<Vector2> GetPoints()
    {
        return _points;
    }

    internal void SetPoints(List<Vector2> value)
    {
        _points = value;
    }

    internal Vector2 GetOrigin()
    {
        return _origin;
    }

    internal void SetOrigin(Vector2 value)
    {
        _origin = value;
    }

    internal BlendMode GetBlendMode()
    {
        return _blendMode;
    }

    /// <summary>
    /// Transparent and Blend also switch alpha on. The other modes leave _hasAlpha as it was, so
    /// switching back to Copy does not turn it off.
    /// </summary>
    internal void SetBlendMode(BlendMode value)
    {
        _blendMode = value;
        if (_blendMode == BlendMode.Transparent || _blendMode == BlendMode.Blend)
        {
            SetHasAlpha(true);
        }
    }

    internal string GetContentKey()
    {
        return _contentKey;
    }

    internal void SetContentKey(string value)
    {
        _contentKey = value;
    }

    internal string GetLabelText()
    {
        return _labelText;
    }

    internal void SetLabelText(string value)
    {
        _labelText = value;
    }

    internal string GetCaptionText()
    {
        return _captionText;
    }

    internal void SetCaptionText(string value)
    {
        _captionText = value;
    }

    internal string GetTagName()
    {
        return _tagName;
    }

    internal void SetTagName(string value)
    {
        _tagName = value;
    }

    internal int GetLayerIndex()
    {
        return _layerIndex;
    }

    internal void SetLayerIndex(int value)
    {
        _layerIndex = value;
    }

    internal string GetOutputFormat()
    {
        return _outputFormat;
    }

    internal void SetOutputFormat(string value)
    {
        _outputFormat = value;
    }

    /// <summary>
    /// Restores every field to its default, including the private box state and flags.
    /// LoadFromCanvas and CopyFrom call it first, so any field they do not set ends up with these
    /// values.
    /// </summary>
    public void Reset()
    {
        _origin = null;
        _maxSize = null;
        _anchor = null;
        _fallbackSize = null;
        // A new transform object replaces the old one, so a transform obtained earlier through
        // GetMargins is not affected by the reset.
        _transform = new ImageTransform();
        _transform.SetSecondaryEnabled(true);
        _penSize = 1;
        _penColor = new XColor(Canvas.DEFAULT_PENCOLOR);
        _paintColor = new XColor(Canvas.DEFAULT_PAINTCOLOR);
        _pattern = default(ImageHandle2);
        _hAlignOffset = 0.0;
        _vAlignOffset = 0.0;
        _hasAlpha = false;
        _drawingType = ShapeDrawingType.Both;
        _iconSize = new Size(16, 16);
        // A new list rather than Clear, so lists handed out before the reset are left untouched.
        _points = new List<Vector2>();
        _fitType = ImageFitType.None;
        _targetSize = new BoundingBox();
        _rotationAngle = null;
        _frameIndex = 1;
        _lowLimit = null;
        _highLimit = null;
        _clipEnabled = true;
        _labelText = string.Empty;
        _captionText = string.Empty;
        _tagName = string.Empty;
        _renderingIntent = RenderingIntentType.Perceptual;
        _pageNumber = 0;
        _contentKey = string.Empty;
        _pdfBox = PdfBoxType.Cropbox;
        _colorSpace = null;
        _interpolation = null;
        _smoothing = true;
        _blendMode = BlendMode.Copy;
        _language = ManifestStrings.ResolveString(-42394916);
        _textFont = ManifestStrings.ResolveString(-42188069);
        _hTextOffset = 0.0;
        _vTextOffset = 0.0;
        _hTextSpacing = 0.0;
        _vTextSpacing = 0.0;
        _textColor = new XColor(Canvas.DEFAULT_TEXTCOLOR);
        _textStyle = string.Empty;
        _textSize = 10;
        _layerIndex = 0;
        _outputFormat = ManifestStrings.ResolveString(-42023490);
        _sizeMode = SizeMode.Unset;
        // Zeroing the flags means ComputeRawBounds sees only the empty page box, plus shift and
        // inset, which are also reset below.
        _flags = 0;
        _pageBox = new BoundingBox();
        _maxBox = new Vector2();
        _textBox = new Vector2();
        _inset = new Vector2();
        _shift = new Vector2();
    }

    /// <summary>
    /// Resets first, then copies the canvas drawing state; fields the canvas does not supply keep
    /// Reset's defaults.
    /// </summary>
    public void LoadFromCanvas(Canvas canvas)
    {
        Reset();
        // The canvas pattern is wrapped in a new ImageHandle2 with false as its first argument.
        SetPattern(new ImageHandle2(false, canvas.Pattern));
        SetPaintColor(new XColor(canvas.PaintColor));
        SetPenColor(new XColor(canvas.PenColor));
        SetPenSize(canvas.PenSize);
        SetHAlignOffset(canvas.HAlignOffset);
        SetVAlignOffset(canvas.VAlignOffset);
        // The text offsets start equal to the canvas alignment offsets, matching how
        // ParsePenDirectives sets both together.
        SetHTextOffset(canvas.HAlignOffset);
        SetVTextOffset(canvas.VAlignOffset);
        SetTextColor(new XColor(canvas.TextColor));
        SetTextStyle(canvas.TextStyle);
        SetTextSize(canvas.TextSize);
        _language = canvas.Language;
        _textFont = canvas.TextFont;
    }

    /// <summary>
    /// Makes this instance match the source field by field, after a Reset. Vector and box fields
    /// are rebuilt from the source's values rather than sharing the source's objects.
    /// </summary>
    public void CopyFrom(ImageRenderOptions source)
    {
        Reset();
        // Combining the source's transform into the fresh identity transform from Reset reproduces
        // it; an identity source needs no work.
        if (!source.GetMargins().IsIdentity())
        {
            GetMargins().Combine(source.GetMargins());
        }

        // A new Vector2 is built when the source has an origin, and null stays null.
        SetOrigin(source.GetOrigin() != null ? new Vector2(source.GetOrigin()) : null);
        SetMaxSize(source.GetMaxSize());
        SetAnchor(source.GetAnchor() != null ? new Vector2(source.GetAnchor()) : null);
        SetFallbackSize(source.GetFallbackSize());
        SetPenSize(source.GetPenSize());
        SetPenColor(new XColor(source.GetPenColor()));
        SetPaintColor(new XColor(source.GetPaintColor()));
        SetPattern(source.GetPattern());
        SetHAlignOffset(source.GetHAlignOffset());
        SetVAlignOffset(source.GetVAlignOffset());
        SetHasAlpha(source.GetHasAlpha());
        SetDrawingType(source.GetDrawingType());
        SetIconSize(source.GetIconSize());
        // Refills this instance's own list. The two lists are separate afterwards, but both hold
        // the same Vector2 element objects.
        GetPoints().Clear();
        GetPoints().AddRange(source.GetPoints());
        SetFitType(source.GetFitType());
        SetTargetSize(new BoundingBox(source.GetTargetSize()));
        // Assigned directly, because SetRotationAngle takes a plain double and GetRotationAngle
        // turns "unset" into 0. Going through them would make an unset angle look set.
        _rotationAngle = source._rotationAngle;
        SetFrameIndex(source.GetFrameIndex());
        SetLowLimit(source.GetLowLimit());
        SetHighLimit(source.GetHighLimit());
        SetClipEnabled(source.IsClipEnabled());
        SetLabelText(source.GetLabelText());
        SetCaptionText(source.GetCaptionText());
        SetTagName(source.GetTagName());
        SetRenderingIntent(source.GetRenderingIntent());
        SetPageNumber(source.GetPageNumber());
        SetContentKey(source.GetContentKey());
        SetPdfBox(source.GetPdfBox());
        SetColorSpace(source.GetColorSpace());
        SetInterpolation(source.GetInterpolation());
        SetSmoothing(source.GetSmoothing());
        // SetBlendMode runs after SetHasAlpha. A source whose mode is Transparent or Blend
        // therefore always yields a copy with alpha on, even if alpha was later switched off on
        // the source.
        SetBlendMode(source.GetBlendMode());
        SetLanguage(source.GetLanguage());
        SetTextFont(source.GetTextFont());
        SetHTextOffset(source.GetHTextOffset());
        SetVTextOffset(source.GetVTextOffset());
        SetHTextSpacing(source.GetHTextSpacing());
        SetVTextSpacing(source.GetVTextSpacing());
        SetTextColor(new XColor(source.GetTextColor()));
        SetTextStyle(source.GetTextStyle());
        SetTextSize(source.GetTextSize());
        SetLayerIndex(source.GetLayerIndex());
        SetOutputFormat(source.GetOutputFormat());
        SetSizeMode(source.GetSizeMode());
        // The private box state has no accessors, so it is copied straight from the source, with
        // boxes and vectors rebuilt as new objects.
        _flags = source._flags;
        _pageBox = new BoundingBox(source._pageBox);
        _maxBox = new Vector2(source._maxBox);
        _textBox = new Vector2(source._textBox);
        _inset = new Vector2(source._inset);
        _shift = new Vector2(source._shift);
    }

    /// <summary>
    /// Builds a default instance and then fills it through CopyFrom, which resets it again before
    /// copying.
    /// </summary>
    public object Clone()
    {
        ImageRenderOptions copy = new ImageRenderOptions();
        copy.CopyFrom(this);
        return copy;
    }

    /// <summary>
    /// Appends to the current list; it never replaces existing points.
    /// </summary>
    internal void AddPoints(IEnumerable<Vector2> points)
    {
        GetPoints().AddRange(points);
    }

    /// <summary>
    /// Reads the numbers as consecutive x,y pairs. For example, [1,2,3,4] adds (1,2) and (3,4). For
    /// [1,2,3], (1,2) is added first and then the unpaired 3 throws, leaving that first point in
    /// the list. An empty sequence adds nothing.
    /// </summary>
    internal void AddPoints(IEnumerable<double> coordinates)
    {
        var enumerator = coordinates.GetEnumerator();
        while (enumerator.MoveNext())
        {
            double x, y;
            x = enumerator.Current;
            if (!enumerator.MoveNext())
            {
                throw IGException.Create(ManifestStrings.ResolveString(-42394677));
            }

            y = enumerator.Current;
            GetPoints().Add(new Vector2(x, y));
        }
    }

    /// <summary>
    /// Applies a non-identity transform to the box in place, using the same object as source and
    /// target, and returns true. Otherwise it leaves the box alone and returns false.
    /// </summary>
    internal bool TrySetBounds(BoundingBox bounds)
    {
        if (!GetMargins().IsIdentity())
        {
            GetMargins().TransformBounds(bounds, bounds);
            return true;
        }

        return false;
    }

    /// <summary>
    /// Runs the same steps as ApplyToCanvas, but on a plain BoundingBox: transform, then move to
    /// the origin, then shrink to the maximum size. It always returns true and changes the box
    /// passed in.
    /// </summary>
    internal bool FitToBounds(BoundingBox bounds)
    {
        TrySetBounds(bounds);
        if (GetOrigin() != null)
        {
            // Offsets the box by the rounded distance from its left/top to the origin, so the
            // box's top-left lands on the origin before any scaling.
            bounds.Offset(GeneralUtilities.RoundToInt(GetOrigin().GetX() - bounds.GetLeft()), GeneralUtilities.RoundToInt(GetOrigin().GetY() - bounds.GetTop()));
        }

        // Width is checked first. When the box is too wide, the height is scaled by the same
        // factor to keep the aspect ratio. For example, a 400x200 box with maximum 100x100 becomes
        // 100x50 and then passes the height test unchanged.
        if (GetMaxSize().HasValue)
        {
            if (GetMaxSize().Value.Width > 0)
            {
                if (bounds.GetWidth() > GetMaxSize().Value.Width)
                {
                    double scale;
                    scale = GetMaxSize().Value.Width / bounds.GetWidth();
                    bounds.SetWidth(GetMaxSize().Value.Width);
                    bounds.SetHeight(scale * bounds.GetHeight());
                }
            }
        }

        // This check sees the result of the width step. For example, a 100x400 box with maximum
        // 200x100 passes the width test, then scale 0.25 makes it 25x100.
        if (GetMaxSize().HasValue)
        {
            if (GetMaxSize().Value.Height > 0)
            {
                if (bounds.GetHeight() > GetMaxSize().Value.Height)
                {
                    double scale;
                    scale = GetMaxSize().Value.Height / bounds.GetHeight();
                    bounds.SetHeight(GetMaxSize().Value.Height);
                    bounds.SetWidth(scale * bounds.GetWidth());
                }
            }
        }

        return true;
    }

    /// <summary>
    /// True when the box size comes from an explicit text box (Usebox) or page box (BoPage).
    /// </summary>
    internal bool HasSizeFlags()
    {
        return HasAnyFlag(FlagKind.Usebox, FlagKind.BoPage);
    }

    /// <summary>
    /// Adjusts _textBox against an available width and height, returning false without change
    /// unless a text-box flag is set. The BoTextLeft flags govern X (the width) and the BoTextRight
    /// flags govern Y (the height). When only one axis was given, the other axis is derived from
    /// the aspect ratio of width and height.
    /// </summary>
    internal bool ClampScale(double width, double height)
    {
        if (!HasAnyFlag(FlagKind.BoTextLeft, FlagKind.BoTextLeftMax, FlagKind.BoTextLeftMin, FlagKind.BoTextRight, FlagKind.BoTextRightMax, FlagKind.BoTextRightMin))
        {
            return false;
        }

        // With Max, X only shrinks to width when it is larger, and that clamp is recorded. A plain
        // BoTextLeft keeps the parsed X. With Min or no left flag, X is replaced by width.
        bool leftClamped = false;
        if (HasFlag(FlagKind.BoTextLeftMax))
        {
            if (width < _textBox.GetX())
            {
                _textBox.SetX(width);
                leftClamped = true;
            }
        }
        else if (!HasFlag(FlagKind.BoTextLeft))
        {
            _textBox.SetX(width);
        }

        // Same rule for Y against height, under the BoTextRight flags.
        bool rightClamped = false;
        if (HasFlag(FlagKind.BoTextRightMax))
        {
            if (height < _textBox.GetY())
            {
                _textBox.SetY(height);
                rightClamped = true;
            }
        }
        else if (!HasFlag(FlagKind.BoTextRight))
        {
            _textBox.SetY(height);
        }

        // Derives the missing axis. For example, width 200, height 100 and a plain BoTextLeft X of
        // 50 give Y = 50*100/200 = 25. With Max and X 300, X becomes 200 and Y takes the full
        // height of 100. When both axes have flags, nothing is derived.
        if (HasAnyFlag(FlagKind.BoTextLeft, FlagKind.BoTextLeftMin, FlagKind.BoTextLeftMax) && !HasAnyFlag(FlagKind.BoTextRight, FlagKind.BoTextRightMin, FlagKind.BoTextRightMax))
        {
            _textBox.SetY(leftClamped ? height : _textBox.GetX() * height / width);
        }
        else if (HasAnyFlag(FlagKind.BoTextRight, FlagKind.BoTextRightMin, FlagKind.BoTextRightMax) && !HasAnyFlag(FlagKind.BoTextLeft, FlagKind.BoTextLeftMin, FlagKind.BoTextLeftMax))
        {
            _textBox.SetX(rightClamped ? width : _textBox.GetY() * width / height);
        }

        // Marks the text box as usable, so ComputeRawBounds and HasSizeFlags take it into account
        // from now on.
        SetFlag(FlagKind.Usebox, true);
        return true;
    }

    /// <summary>
    /// For AspectRatio, the directive box is computed from minBounds, and the caller's bounds
    /// object is fitted inside it and aligned by the alignment fractions; that same object is then
    /// returned. For other fit types, the box is computed from bounds. It is aligned to a copy of
    /// minBounds when it is smaller in either dimension and no max or page flag fixes its size.
    /// </summary>
    internal BoundingBox ComputeFittedBounds(BoundingBox bounds, BoundingBox minBounds, ImageFitType fitType)
    {
        BoundingBox computed = ComputeBounds(fitType == ImageFitType.AspectRatio ? minBounds : bounds);
        if (fitType == ImageFitType.AspectRatio)
        {
            bounds.FitTo(computed, false);
            bounds.AlignTo(computed, GetHAlignOffset(), GetVAlignOffset());
            return bounds;
        }

        if (!HasAnyFlag(FlagKind.BoMax, FlagKind.BoMaxW, FlagKind.BoMaxH, FlagKind.BoPage))
        {
            if (computed.GetWidth() < minBounds.GetWidth() || computed.GetHeight() < minBounds.GetHeight())
            {
                computed.AlignTo(new BoundingBox(minBounds), GetHAlignOffset(), GetVAlignOffset());
            }
        }

        return computed;
    }

    /// <summary>
    /// Uses the size as both the reference bounds and the minimum bounds.
    /// </summary>
    internal BoundingBox ComputeBoundsFromPoint(Vector2 size)
    {
        return ComputeBoundsWithMin(new BoundingBox(size.GetX(), size.GetY()), new BoundingBox(size.GetX(), size.GetY()));
    }

    /// <summary>
    /// Like the non-aspect branch of ComputeFittedBounds, except that a set anchor also suppresses
    /// the alignment to minBounds.
    /// </summary>
    internal BoundingBox ComputeBoundsWithMin(BoundingBox bounds, BoundingBox minBounds)
    {
        BoundingBox computed = ComputeBounds(bounds);
        if (GetAnchor() == null && !HasAnyFlag(FlagKind.BoMax, FlagKind.BoMaxW, FlagKind.BoMaxH, FlagKind.BoPage))
        {
            if (computed.GetWidth() < minBounds.GetWidth() || computed.GetHeight() < minBounds.GetHeight())
            {
                computed.AlignTo(new BoundingBox(minBounds), GetHAlignOffset(), GetVAlignOffset());
            }
        }

        return computed;
    }

    /// <summary>
    /// Fills in what the directives left open, using the reference bounds. If the raw box has no
    /// size at all, the result is the reference size placed at the raw box's left/top.
    /// </summary>
    internal BoundingBox ComputeBounds(BoundingBox bounds)
    {
        BoundingBox raw;
        raw = ComputeRawBounds();
        if (raw.GetWidth() == 0 && raw.GetHeight() == 0)
        {
            BoundingBox moved;
            moved = new BoundingBox(bounds);
            moved.Offset(raw.GetLeft(), raw.GetTop());
            raw = moved;
        }
        else if (raw.GetHeight() == 0)
        {
            // Only the width was given, so the height follows the reference aspect ratio. For
            // example, reference 400x300 and raw width 200 give height 150; the width-only case
            // below mirrors this.
            raw.SetHeight(bounds.GetHeight() * raw.GetWidth() / bounds.GetWidth());
        }
        else if (raw.GetWidth() == 0)
        {
            raw.SetWidth(bounds.GetWidth() * raw.GetHeight() / bounds.GetHeight());
        }

        return raw;
    }

    /// <summary>
    /// Builds the directive box without reference bounds. It starts from a copy of the page box,
    /// which stays empty unless a page directive set it. Without BoPage, a max point replaces the
    /// box and the text box then extends it. Shift and inset are applied last in every case. For
    /// example, max (10,20), text (100,50), shift (5,0) and inset (2,3) give left 17, right 113,
    /// top 23, bottom 67.
    /// </summary>
    internal BoundingBox ComputeRawBounds()
    {
        BoundingBox box = new BoundingBox(_pageBox);
        if (!HasFlag(FlagKind.BoPage))
        {
            if (HasFlag(FlagKind.BoMax) || HasFlag(FlagKind.BoMaxW) || HasFlag(FlagKind.BoMaxH))
            {
                double edge;
                // All four edges are set to the rounded max point, so the box collapses to zero
                // size at that point before the text box extends it.
                box.SetBottom(edge = GeneralUtilities.RoundToInt(_maxBox.GetY()));
                box.SetTop(edge);
                box.SetRight(edge = GeneralUtilities.RoundToInt(_maxBox.GetX()));
                box.SetLeft(edge);
            }

            if (HasFlag(FlagKind.Usebox) || HasFlag(FlagKind.BoTextLeft) || HasFlag(FlagKind.BoTextRight))
            {
                box.SetBottom(box.GetBottom() + GeneralUtilities.RoundToInt(_textBox.GetY()));
                box.SetRight(box.GetRight() + GeneralUtilities.RoundToInt(_textBox.GetX()));
            }
        }

        // Each edge adds the shift, plus the inset on top and left or minus it on bottom and
        // right. Every contribution is rounded to a whole number separately.
        box.SetTop(box.GetTop() + GeneralUtilities.RoundToInt(_shift.GetY() + _inset.GetY()));
        box.SetBottom(box.GetBottom() + GeneralUtilities.RoundToInt(_shift.GetY() - _inset.GetY()));
        box.SetLeft(box.GetLeft() + GeneralUtilities.RoundToInt(_shift.GetX() + _inset.GetX()));
        box.SetRight(box.GetRight() + GeneralUtilities.RoundToInt(_shift.GetX() - _inset.GetX()));
        return box;
    }

    /// <summary>
    /// Writes the transform and draw rectangle into the canvas document, then adjusts the document
    /// transform so the drawn area starts at the origin and fits the maximum size. The transform
    /// string has to be written first, because the later TransformRectTo calls measure through it.
    /// </summary>
    internal void ApplyToCanvas(Canvas canvas, BoundingBox bounds)
    {
        canvas.Doc.Transform.StringForm = GetMargins().GetSecondaryLabel();
        canvas.Doc.DrawRectangle.Text = CoordinateTransform.ApplyTransform(bounds.ToRect()).Text;
        // Measures where the draw rectangle lands under the current transform, then translates it
        // so its left/top matches the origin point.
        if (GetOrigin() != null)
        {
            PointD2 origin = CoordinateTransform.ToPoint(GetOrigin().GetX(), GetOrigin().GetY());
            XRect2 originBounds;
            originBounds = new XRect2();
            canvas.Doc.Transform.TransformRectTo(canvas.Doc.DrawRectangle.Left, canvas.Doc.DrawRectangle.Bottom, canvas.Doc.DrawRectangle.Right, canvas.Doc.DrawRectangle.Top, originBounds);
            canvas.Doc.Transform.Translate(origin.X - originBounds.Left, origin.Y - originBounds.Top);
        }

        if (GetMaxSize().HasValue)
        {
            // Scaling keeps the origin fixed when one is set, and uses (0,0) otherwise.
            PointD2 pivot = GetOrigin() == null ? CoordinateTransform.ToPoint(0.0, 0.0) : CoordinateTransform.ToPoint(GetOrigin().GetX(), GetOrigin().GetY());
            XRect2 currentBounds;
            currentBounds = new XRect2();
            canvas.Doc.Transform.TransformRectTo(canvas.Doc.DrawRectangle.Left, canvas.Doc.DrawRectangle.Bottom, canvas.Doc.DrawRectangle.Right, canvas.Doc.DrawRectangle.Top, currentBounds);
            if (GetMaxSize().Value.Width > 0)
            {
                if (currentBounds.Width > GetMaxSize().Value.Width)
                {
                    double widthScale;
                    widthScale = GetMaxSize().Value.Width / currentBounds.Width;
                    // Magnifies the width and height equally, so the aspect ratio is kept.
                    canvas.Doc.Transform.Magnify(widthScale, widthScale, pivot.X, pivot.Y);
                    // Re-measures after the width scaling so the height test sees the reduced
                    // size. For example, 400x300 with maximum 200x100 first becomes 200x150, then
                    // 150 over 100 scales it again to about 133x100.
                    canvas.Doc.Transform.TransformRectTo(canvas.Doc.DrawRectangle.Left, canvas.Doc.DrawRectangle.Bottom, canvas.Doc.DrawRectangle.Right, canvas.Doc.DrawRectangle.Top, currentBounds);
                }
            }

            if (GetMaxSize().Value.Height > 0)
            {
                if (currentBounds.Height > GetMaxSize().Value.Height)
                {
                    double heightScale;
                    heightScale = GetMaxSize().Value.Height / currentBounds.Height;
                    canvas.Doc.Transform.Magnify(heightScale, heightScale, pivot.X, pivot.Y);
                }
            }
        }
    }

    internal SizeMode GetSizeMode()
    {
        return _sizeMode;
    }

    internal void SetSizeMode(SizeMode value)
    {
        _sizeMode = value;
    }

    /// <summary>
    /// Uses only the box's width and height; its position is ignored.
    /// </summary>
    internal void ApplySize(Canvas canvas, BoundingBox bounds)
    {
        ApplySize(canvas, new Vector2(bounds.GetWidth(), bounds.GetHeight()));
    }

    /// <summary>
    /// Runs the checked version with the check turned off and discards whether anything changed.
    /// </summary>
    internal void ApplySize(Canvas canvas, Vector2 size)
    {
        ApplySizeChecked(canvas, size, false);
    }

    /// <summary>
    /// Gives the canvas a size only in dimensions that are still zero, and returns true if any
    /// canvas setter reported a change. Lock stops everything. MinLock first raises each requested
    /// dimension to at least 256, changing the caller's Vector2.
    /// </summary>
    internal bool ApplySizeChecked(Canvas canvas, Vector2 size, bool check)
    {
        bool changed = false;
        if (GetSizeMode() == SizeMode.Lock)
        {
            return changed;
        }

        if (GetSizeMode() == SizeMode.MinLock)
        {
            // For example, under MinLock a size of (100,400) becomes (256,400).
            if (size.GetX() < 256)
            {
                size.SetX(256);
            }

            if (size.GetY() < 256)
            {
                size.SetY(256);
            }
        }

        // Dimensions the canvas already has are never overwritten. With width 0 and height 300,
        // only the width is set.
        if (canvas.Width == 0 || canvas.Height == 0)
        {
            if (canvas.Width == 0)
            {
                changed |= canvas.SetWidth(size.GetX(), check);
            }

            if (canvas.Height == 0)
            {
                changed |= canvas.SetHeight(size.GetY(), check);
            }
        }

        return changed;
    }

    /// <summary>
    /// Applies a directive string. Null or empty input changes nothing.
    /// </summary>
    internal void ParseDirectives(string directives)
    {
        if (directives == null || directives.Length == 0)
        {
            return;
        }

        // Each parser applies the keys it recognises and returns the unhandled entries re-joined,
        // so the order decides which step owns a key. Pen and alignment keys run first; text keys
        // run last.
        directives = ParsePenDirectives(directives);
        directives = ParseBoxDirectives(directives);
        directives = ParseTransformDirectives(directives);
        directives = ParseStyleDirectives(directives);
        directives = ParseImageDirectives(directives);
        directives = ParseTextDirectives(directives);
        // Leftover entries are not applied here; they are only validated.
        if (directives.Length > 0)
        {
            List<string> knownKeys;
            knownKeys = new List<string>();
            knownKeys.AddRange(SelectiveColorOptions.GetParameterKeys());
            knownKeys.AddRange(ExportSettings.GetSupportedKeys());
            foreach (object match in ValueParser2.MatchKeyValues(directives))
            {
                if (ValueParser2.ExtractKeyValue((System.Text.RegularExpressions.Match)match) is string[] pair)
                {
                    // Three specific keys are rejected outright with their own message when they
                    // reach this point.
                    if (GeneralUtilities.EqualsIgnoreCase(pair[0], ManifestStrings.ResolveString(-42395604)) || GeneralUtilities.EqualsIgnoreCase(pair[0], ManifestStrings.ResolveString(-42057175)) || GeneralUtilities.EqualsIgnoreCase(pair[0], ManifestStrings.ResolveString(-42395589)))
                    {
                        throw IGException.Create(ManifestStrings.ResolveString(-42395596));
                    }

                    // The comparison lowercases the key, so a known key matches in any case only
                    // if the lists from SelectiveColorOptions and ExportSettings hold lowercase
                    // names. Any other leftover key throws, with the key in the message.
                    if (!knownKeys.Contains(pair[0].ToLowerInvariant()))
                    {
                        throw IGException.Create(string.Format(ManifestStrings.ResolveString(-42395539), pair[0]));
                    }
                }
            }
        }
    }

    /// <summary>
    /// Handles pen colour, paint colour or pattern, pen size, and both alignment keys, and returns
    /// all other entries re-joined through the resolved format string.
    /// </summary>
    private string ParsePenDirectives(string directives)
    {
        if (directives == null || directives.Length == 0)
        {
            return directives;
        }

        // Captures the pattern as it was on entry, so the special paint value can bring it back
        // even after an earlier paint entry in the same string cleared it.
        var pattern = GetPattern();
        StringBuilder remaining;
        remaining = new StringBuilder();
        foreach (System.Text.RegularExpressions.Match match in ValueParser2.MatchKeyValues(directives))
        {
            if (ValueParser2.ExtractKeyValue(match) is string[] pair)
            {
                if (GeneralUtilities.EqualsIgnoreCase(pair[0], ManifestStrings.ResolveString(-42395571)))
                {
                    SetPenColor(XColor.ToColor(pair[1]));
                }
                else if (GeneralUtilities.EqualsIgnoreCase(pair[0], ManifestStrings.ResolveString(-42395556)))
                {
                    // A concrete paint colour replaces any pattern. Only the special value keeps
                    // the pattern instead.
                    if (!GeneralUtilities.EqualsIgnoreCase(pair[1], ManifestStrings.ResolveString(-42267497)))
                    {
                        SetPattern(default(ImageHandle2));
                        SetPaintColor(XColor.ToColor(pair[1]));
                    }
                    else
                    {
                        SetPattern(pattern);
                    }
                }
                else if (GeneralUtilities.EqualsIgnoreCase(pair[0], ManifestStrings.ResolveString(-42395475)))
                {
                    SetPenSize(ValueParser2.ParseInt(pair[1]));
                }
                else if (GeneralUtilities.EqualsIgnoreCase(pair[0], ManifestStrings.ResolveString(-42031045)))
                {
                    // Alignment also sets the matching text offset, so text follows the same
                    // alignment; the vertical key below does the same.
                    SetHAlignOffset(ParseHAlign(pair[1])); SetHTextOffset(GetHAlignOffset());
                }
                else if (GeneralUtilities.EqualsIgnoreCase(pair[0], ManifestStrings.ResolveString(-42031052)))
                {
                    SetVAlignOffset(ParseVAlign(pair[1])); SetVTextOffset(GetVAlignOffset());
                }
                else if (!GeneralUtilities.EqualsIgnoreCase(pair[0], ManifestStrings.ResolveString(-42395457)))
                {
                    // Unhandled entries are passed to the next parser. The key tested just above
                    // is consumed here without any effect.
                    remaining.AppendFormat(ManifestStrings.ResolveString(-42387526), match.Value);
                }
            }
        }

        return remaining.ToString();
    }

    /// <summary>
    /// Maps three keywords to 0, 0.5 and 1 and throws for anything else. The middle keyword is the
    /// same resolved string that ParseHAlign accepts.
    /// </summary>
    internal double ParseVAlign(string value)
    {
        if (GeneralUtilities.EqualsIgnoreCase(value, ManifestStrings.ResolveString(-42042255)))
        {
            return 0.0;
        }
        else if (GeneralUtilities.EqualsIgnoreCase(value, ManifestStrings.ResolveString(-42219926)))
        {
            return 0.5;
        }
        else if (GeneralUtilities.EqualsIgnoreCase(value, ManifestStrings.ResolveString(-42042277)))
        {
            return 1.0;
        }
        else
        {
            throw IGException.Create(ManifestStrings.ResolveString(-42395512));
        }
    }

    /// <summary>
    /// Horizontal counterpart of ParseVAlign, with its own first and last keywords and the same
    /// middle one.
    /// </summary>
    internal double ParseHAlign(string value)
    {
        if (GeneralUtilities.EqualsIgnoreCase(value, ManifestStrings.ResolveString(-42042246)))
        {
            return 0.0;
        }
        else if (GeneralUtilities.EqualsIgnoreCase(value, ManifestStrings.ResolveString(-42219926)))
        {
            return 0.5;
        }
        else if (GeneralUtilities.EqualsIgnoreCase(value, ManifestStrings.ResolveString(-42042289)))
        {
            return 1.0;
        }
        else
        {
            throw IGException.Create(ManifestStrings.ResolveString(-42395396));
        }
    }

    /// <summary>
    /// Reads the box geometry and sets the flags that ComputeRawBounds and ClampScale rely on.
    /// Flags are only ever switched on here, so a later entry adds to earlier ones rather than
    /// undoing them.
    /// </summary>
    private string ParseBoxDirectives(string directives)
    {
        if (directives == null || directives.Length == 0)
        {
            return directives;
        }

        StringBuilder remaining;
        remaining = new StringBuilder();
        foreach (System.Text.RegularExpressions.Match match in ValueParser2.MatchKeyValues(directives.ToString()))
        {
            ValueParser2.LimitKind limit;
            // The limit kind is taken from the raw match before the key and value are split. Only
            // the two single-axis text-box keys use it.
            limit = ValueParser2.ParseColorMode(match);
            if (ValueParser2.ExtractKeyValue(match) is string[] pair)
            {
                if (GeneralUtilities.EqualsIgnoreCase(pair[0], ManifestStrings.ResolveString(-42059895)) || GeneralUtilities.EqualsIgnoreCase(pair[0], ManifestStrings.ResolveString(-42067436)))
                {
                    // Sets both coordinates of the max point. The single-axis keys below set one
                    // coordinate each, under their own flags.
                    _maxBox = Vector2.Parse(pair[1]);
                    SetFlag(FlagKind.BoMax, true);
                }
                else if (GeneralUtilities.EqualsIgnoreCase(pair[0], ManifestStrings.ResolveString(-42072690)))
                {
                    _textBox = Vector2.Parse(pair[1]);
                    SetFlag(FlagKind.Usebox, true);
                }
                else if (GeneralUtilities.EqualsIgnoreCase(pair[0], ManifestStrings.ResolveString(-42059854)) || GeneralUtilities.EqualsIgnoreCase(pair[0], ManifestStrings.ResolveString(-42045373)))
                {
                    // BoPage takes precedence in ComputeRawBounds, so after this key any max or
                    // text box entries no longer shape the raw box.
                    _pageBox = new BoundingBox(pair[1]);
                    SetFlag(FlagKind.BoPage, true);
                }
                else if (GeneralUtilities.EqualsIgnoreCase(pair[0], ManifestStrings.ResolveString(-42032576)))
                {
                    // Inset and shift set no flag; ComputeRawBounds always applies them.
                    _inset = Vector2.Parse(pair[1]);
                }
                else if (GeneralUtilities.EqualsIgnoreCase(pair[0], ManifestStrings.ResolveString(-42395360)))
                {
                    _shift = Vector2.Parse(pair[1]);
                }
                else if (GeneralUtilities.EqualsIgnoreCase(pair[0], ManifestStrings.ResolveString(-42070997)))
                {
                    _maxBox.SetX(ValueParser2.ParseDouble(pair[1]));
                    SetFlag(FlagKind.BoMaxW, true);
                }
                else if (GeneralUtilities.EqualsIgnoreCase(pair[0], ManifestStrings.ResolveString(-42019528)))
                {
                    _maxBox.SetY(ValueParser2.ParseDouble(pair[1]));
                    SetFlag(FlagKind.BoMaxH, true);
                }
                else if (GeneralUtilities.EqualsIgnoreCase(pair[0], ManifestStrings.ResolveString(-42046352)) || GeneralUtilities.EqualsIgnoreCase(pair[0], ManifestStrings.ResolveString(-42065499)))
                {
                    // Sets the text-box width. A plain value gets BoTextLeft, while Max and Min
                    // values get the matching limit flags that ClampScale reads.
                    _textBox.SetX(ValueParser2.ParseDouble(pair[1]));
                    if (limit == ValueParser2.LimitKind.Max)
                    {
                        SetFlag(FlagKind.BoTextLeftMax, true);
                    }
                    else if (limit == ValueParser2.LimitKind.Min)
                    {
                        SetFlag(FlagKind.BoTextLeftMin, true);
                    }
                    else
                    {
                        // Usebox is set by whichever plain axis arrives second. Width then height,
                        // or height then width, both end with Usebox on.
                        SetFlag(FlagKind.BoTextLeft, true);
                        if (HasFlag(FlagKind.BoTextRight))
                        {
                            SetFlag(FlagKind.Usebox, true);
                        }
                    }
                }
                else if (GeneralUtilities.EqualsIgnoreCase(pair[0], ManifestStrings.ResolveString(-42072751)) || GeneralUtilities.EqualsIgnoreCase(pair[0], ManifestStrings.ResolveString(-42065487)))
                {
                    // Mirror of the width case for the text-box height, using the BoTextRight
                    // flags.
                    _textBox.SetY(ValueParser2.ParseDouble(pair[1]));
                    if (limit == ValueParser2.LimitKind.Max)
                    {
                        SetFlag(FlagKind.BoTextRightMax, true);
                    }
                    else if (limit == ValueParser2.LimitKind.Min)
                    {
                        SetFlag(FlagKind.BoTextRightMin, true);
                    }
                    else
                    {
                        SetFlag(FlagKind.BoTextRight, true);
                        if (HasFlag(FlagKind.BoTextLeft))
                        {
                            SetFlag(FlagKind.Usebox, true);
                        }
                    }
                }
                else
                {
                    remaining.AppendFormat(ManifestStrings.ResolveString(-42387526), match.Value);
                }
            }
        }

        return remaining.ToString();
    }

    /// <summary>
    /// Applies rotate, scale, skew and translate entries to the shared transform in the order they
    /// appear, and also reads the origin and the single-axis maximum sizes. Empty input yields an
    /// empty string rather than being returned unchanged.
    /// </summary>
    private string ParseTransformDirectives(string directives)
    {
        if (directives == null || directives.Length == 0)
        {
            return string.Empty;
        }

        StringBuilder remaining;
        remaining = new StringBuilder();
        foreach (System.Text.RegularExpressions.Match match in ValueParser2.MatchKeyValues(directives.ToString()))
        {
            if (ValueParser2.ExtractKeyValue(match) is string[] pair)
            {
                if (GeneralUtilities.EqualsIgnoreCase(pair[0], ManifestStrings.ResolveString(-42017021)) || GeneralUtilities.EqualsIgnoreCase(pair[0], ManifestStrings.ResolveString(-42395329)))
                {
                    double[] values;
                    values = ValueParser2.ParseDoubles(pair[1], new[] { ',' });
                    // Accepts an angle alone, which rotates about (0,0), or an angle with a centre
                    // x,y. Any other count throws with the count in the message.
                    if (values.Length != 1 && values.Length != 3)
                    {
                        throw IGException.Create(string.Format(ManifestStrings.ResolveString(-42395378), values.Length));
                    }

                    double angle, centerX, centerY;
                    angle = values[0];
                    centerX = values.Length == 3 ? values[1] : 0.0;
                    centerY = values.Length == 3 ? values[2] : 0.0;
                    GetMargins().Rotate(angle, centerX, centerY);
                }
                else if (GeneralUtilities.EqualsIgnoreCase(pair[0], ManifestStrings.ResolveString(-42395320)) || GeneralUtilities.EqualsIgnoreCase(pair[0], ManifestStrings.ResolveString(-42395324)))
                {
                    double[] values;
                    values = ValueParser2.ParseDoubles(pair[1], new[] { ',' });
                    // One value scales both axes equally about (0,0), two values scale each axis,
                    // and four add a centre point. Skew below accepts the same counts.
                    if (values.Length == 1)
                    {
                        GetMargins().Scale(values[0], values[0], 0.0, 0.0);
                    }
                    else if (values.Length == 2)
                    {
                        GetMargins().Scale(values[0], values[1], 0.0, 0.0);
                    }
                    else if (values.Length == 4)
                    {
                        GetMargins().Scale(values[0], values[1], values[2], values[3]);
                    }
                    else
                    {
                        throw IGException.Create(string.Format(ManifestStrings.ResolveString(-42395306), values.Length));
                    }
                }
                else if (GeneralUtilities.EqualsIgnoreCase(pair[0], ManifestStrings.ResolveString(-42395241)))
                {
                    double[] values;
                    values = ValueParser2.ParseDoubles(pair[1], new[] { ',' });
                    if (values.Length == 1)
                    {
                        GetMargins().Skew(-values[0], -values[0], 0.0, 0.0);
                    }
                    else if (values.Length == 2)
                    {
                        GetMargins().Skew(values[0], values[1], 0.0, 0.0);
                    }
                    else if (values.Length == 4)
                    {
                        GetMargins().Skew(values[0], values[1], values[2], values[3]);
                    }
                    else
                    {
                        throw IGException.Create(string.Format(ManifestStrings.ResolveString(-42395306), values.Length));
                    }
                }
                else if (GeneralUtilities.EqualsIgnoreCase(pair[0], ManifestStrings.ResolveString(-42395166)))
                {
                    double[] values;
                    values = ValueParser2.ParseDoubles(pair[1], new[] { ',' });
                    if (values.Length == 2)
                    {
                        // Translation needs exactly two values. The origin key below has the same
                        // rule but stores the point instead of transforming.
                        GetMargins().Translate(values[0], values[1]);
                    }
                    else
                    {
                        throw IGException.Create(string.Format(ManifestStrings.ResolveString(-42395150), values.Length));
                    }
                }
                else if (GeneralUtilities.EqualsIgnoreCase(pair[0], ManifestStrings.ResolveString(-42394053)))
                {
                    double[] values;
                    values = ValueParser2.ParseDoubles(pair[1], new[] { ',' });
                    if (values.Length == 2)
                    {
                        SetOrigin(new Vector2(values[0], values[1]));
                    }
                    else
                    {
                        throw IGException.Create(string.Format(ManifestStrings.ResolveString(-42395150), values.Length));
                    }
                }
                else if (GeneralUtilities.EqualsIgnoreCase(pair[0], ManifestStrings.ResolveString(-42394063)))
                {
                    // Keeps the current maximum width, or 0 when none is set. SetMaxSize then
                    // throws if both end up zero; for example, a height of 0 with no prior limit.
                    SetMaxSize(new Size(GetMaxSize() is Size currentSize ? currentSize.Width : 0, ValueParser2.ParseInt(pair[1])));
                }
                else if (GeneralUtilities.EqualsIgnoreCase(pair[0], ManifestStrings.ResolveString(-42394105)))
                {
                    int width;
                    width = ValueParser2.ParseInt(pair[1]);
                    // Width counterpart; it keeps the existing height limit, or 0.
                    SetMaxSize(new Size(width, GetMaxSize() is Size currentSize ? currentSize.Height : 0));
                }
                else
                {
                    remaining.AppendFormat(ManifestStrings.ResolveString(-42387526), match.Value);
                }
            }
        }

        return remaining.ToString();
    }

    /// <summary>
    /// Handles drawing type, icon size and points, consuming one further key without effect.
    /// </summary>
    internal string ParseStyleDirectives(string directives)
    {
        if (directives == null || directives.Length == 0)
        {
            return directives;
        }

        StringBuilder remaining;
        remaining = new StringBuilder();
        foreach (System.Text.RegularExpressions.Match match in ValueParser2.MatchKeyValues(directives.ToString()))
        {
            if (ValueParser2.ExtractKeyValue(match) is string[] pair)
            {
                if (GeneralUtilities.EqualsIgnoreCase(pair[0], ManifestStrings.ResolveString(-42394092)) || GeneralUtilities.EqualsIgnoreCase(pair[0], ManifestStrings.ResolveString(-42017181)))
                {
                    // Matches the enum name without regard to case. Enum.Parse throws for a name
                    // that is not a member.
                    SetDrawingType((ShapeDrawingType)Enum.Parse(typeof(ShapeDrawingType), pair[1], true));
                }
                else if (!GeneralUtilities.EqualsIgnoreCase(pair[0], ManifestStrings.ResolveString(-42394003)))
                {
                    if (GeneralUtilities.EqualsIgnoreCase(pair[0], ManifestStrings.ResolveString(-42393986)))
                    {
                        int[] sizes;
                        // Icon size needs exactly two integers; any other count throws, quoting
                        // the raw value.
                        sizes = ValueParser2.ParseInts(pair[1], new[] { ',' });
                        if (sizes.Length == 2)
                        {
                            SetIconSize(new Size(sizes[0], sizes[1]));
                        }
                        else
                        {
                            throw IGException.Create(string.Format(ManifestStrings.ResolveString(-42394033), pair[1]));
                        }
                    }
                    else if (GeneralUtilities.EqualsIgnoreCase(pair[0], ManifestStrings.ResolveString(-42434150)))
                    {
                        // Points are appended to any already present, parsed with a comma
                        // separator.
                        GetPoints().AddRange(Vector2.ParseMany(pair[1], new[] { ',' }));
                    }
                    else
                    {
                        remaining.AppendFormat(ManifestStrings.ResolveString(-42387526), match.Value);
                    }
                }
            }
        }

        return remaining.ToString();
    }

    /// <summary>
    /// Handles the image-loading keys: frame, rotation, fit, blend, target size, interpolation,
    /// smoothing, size limits, colour space, clipping, labels, intent, page, PDF box and content
    /// key. Several keys are tested with a negated check in the nested chain; those are consumed
    /// without any effect.
    /// </summary>
    private string ParseImageDirectives(string directives)
    {
        if (directives == null || directives.Length == 0)
        {
            return directives;
        }

        StringBuilder remaining;
        remaining = new StringBuilder();
        foreach (System.Text.RegularExpressions.Match match in ValueParser2.MatchKeyValues(directives.ToString()))
        {
            if (ValueParser2.ExtractKeyValue(match) is string[] pair)
            {
                if (GeneralUtilities.EqualsIgnoreCase(pair[0], ManifestStrings.ResolveString(-42070132)))
                {
                    SetFrameIndex(ValueParser2.ParseInt(pair[1]));
                }
                else if (GeneralUtilities.EqualsIgnoreCase(pair[0], ManifestStrings.ResolveString(-42008681)))
                {
                    // Storing any value, even 0, makes HasRotationAngle report true.
                    SetRotationAngle(ValueParser2.ParseDouble(pair[1]));
                }
                else if (GeneralUtilities.EqualsIgnoreCase(pair[0], ManifestStrings.ResolveString(-42012653)))
                {
                    bool keepAspect;
                    keepAspect = ValueParser2.ParseBool(pair[1]);
                    // True selects AspectRatio and false selects None; Stretch is never chosen
                    // here.
                    SetFitType(keepAspect ? ImageFitType.AspectRatio : ImageFitType.None);
                }
                else if (GeneralUtilities.EqualsIgnoreCase(pair[0], ManifestStrings.ResolveString(-42017114)))
                {
                    // Goes through SetBlendMode, so Transparent or Blend also turns alpha on.
                    SetBlendMode((BlendMode)Enum.Parse(typeof(BlendMode), pair[1], true));
                }
                else if (!GeneralUtilities.EqualsIgnoreCase(pair[0], ManifestStrings.ResolveString(-42393969)))
                {
                    if (GeneralUtilities.EqualsIgnoreCase(pair[0], ManifestStrings.ResolveString(-42393953)) || GeneralUtilities.EqualsIgnoreCase(pair[0], ManifestStrings.ResolveString(-42393887)))
                    {
                        // Parses into the existing target box. A zero width or height throws after
                        // the box has already been overwritten.
                        GetTargetSize().Parse(pair[1]);
                        if (GetTargetSize().GetWidth() == 0 || GetTargetSize().GetHeight() == 0)
                        {
                            throw IGException.Create(string.Format(ManifestStrings.ResolveString(-42393869), pair[1]));
                        }
                    }
                    else if (GeneralUtilities.EqualsIgnoreCase(pair[0], ManifestStrings.ResolveString(-42393902)))
                    {
                        SetInterpolation(ParseInterpolation(pair[1]));
                    }
                    else if (!GeneralUtilities.EqualsIgnoreCase(pair[0], ManifestStrings.ResolveString(-42393818)))
                    {
                        if (GeneralUtilities.EqualsIgnoreCase(pair[0], ManifestStrings.ResolveString(-42393846)))
                        {
                            _smoothing = ValueParser2.ParseBool(pair[1]);
                        }
                        else if (GeneralUtilities.EqualsIgnoreCase(pair[0], ManifestStrings.ResolveString(-42393856)))
                        {
                            // One key sets both limits to the same converted value; the next two
                            // keys set each limit alone.
                            SetLowLimit(ReadOptions.ToPixelSize(ValueParser2.ParseDouble(pair[1])));
                            SetHighLimit(GetLowLimit());
                        }
                        else if (GeneralUtilities.EqualsIgnoreCase(pair[0], ManifestStrings.ResolveString(-42393826)))
                        {
                            SetLowLimit(ReadOptions.ToPixelSize(ValueParser2.ParseDouble(pair[1])));
                        }
                        else if (GeneralUtilities.EqualsIgnoreCase(pair[0], ManifestStrings.ResolveString(-42393835)))
                        {
                            SetHighLimit(ReadOptions.ToPixelSize(ValueParser2.ParseDouble(pair[1])));
                        }
                        else if (!GeneralUtilities.EqualsIgnoreCase(pair[0], ManifestStrings.ResolveString(-42289900)))
                        {
                            if (GeneralUtilities.EqualsIgnoreCase(pair[0], ManifestStrings.ResolveString(-42065587)))
                            {
                                SetColorSpace(ParseColorSpace(pair[1]));
                            }
                            else if (!GeneralUtilities.EqualsIgnoreCase(pair[0], ManifestStrings.ResolveString(-42030881)))
                            {
                                if (GeneralUtilities.EqualsIgnoreCase(pair[0], ManifestStrings.ResolveString(-42393760)))
                                {
                                    SetClipEnabled(ValueParser2.ParseBool(pair[1]));
                                }
                                else if (GeneralUtilities.EqualsIgnoreCase(pair[0], ManifestStrings.ResolveString(-42393743)))
                                {
                                    SetTagName(pair[1]);
                                }
                                else if (GeneralUtilities.EqualsIgnoreCase(pair[0], ManifestStrings.ResolveString(-42393789)))
                                {
                                    SetLabelText(pair[1]);
                                }
                                else if (GeneralUtilities.EqualsIgnoreCase(pair[0], ManifestStrings.ResolveString(-42393764)))
                                {
                                    SetCaptionText(pair[1]);
                                }
                                else if (GeneralUtilities.EqualsIgnoreCase(pair[0], ManifestStrings.ResolveString(-42393682)))
                                {
                                    SetRenderingIntent((RenderingIntentType)Enum.Parse(typeof(RenderingIntentType), pair[1], true));
                                }
                                else if (GeneralUtilities.EqualsIgnoreCase(pair[0], ManifestStrings.ResolveString(-42393680)))
                                {
                                    SetPageNumber(ValueParser2.ParseInt(pair[1]));
                                }
                                else if (GeneralUtilities.EqualsIgnoreCase(pair[0], ManifestStrings.ResolveString(-42393701)))
                                {
                                    SetPdfBox((PdfBoxType)Enum.Parse(typeof(PdfBoxType), pair[1], true));
                                }
                                else if (GeneralUtilities.EqualsIgnoreCase(pair[0], ManifestStrings.ResolveString(-42393624)))
                                {
                                    SetContentKey(pair[1]);
                                }
                                else
                                {
                                    remaining.AppendFormat(ManifestStrings.ResolveString(-42387526), match.Value);
                                }
                            }
                        }
                    }
                }
            }
        }

        return remaining.ToString();
    }

    /// <summary>
    /// Maps a name to a colour space. Several recognised names and any unknown name give null, the
    /// same value as "not set".
    /// </summary>
    private ColorSpace2? ParseColorSpace(string value)
    {
        if (GeneralUtilities.EqualsIgnoreCase(value, ManifestStrings.ResolveString(-42393607)))
        {
            return ColorSpace2.None;
        }
        else if (GeneralUtilities.EqualsIgnoreCase(value, ManifestStrings.ResolveString(-42252577)))
        {
            return ColorSpace2.DeviceRGB;
        }
        else if (GeneralUtilities.EqualsIgnoreCase(value, ManifestStrings.ResolveString(-42393655)))
        {
            return ColorSpace2.CalRGB;
        }
        else if (GeneralUtilities.EqualsIgnoreCase(value, ManifestStrings.ResolveString(-42393660)))
        {
            return ColorSpace2.DeviceGray;
        }
        else if (GeneralUtilities.EqualsIgnoreCase(value, ManifestStrings.ResolveString(-42009575)))
        {
            return null;
        }
        else if (GeneralUtilities.EqualsIgnoreCase(value, ManifestStrings.ResolveString(-42393645)))
        {
            return null;
        }
        else if (GeneralUtilities.EqualsIgnoreCase(value, ManifestStrings.ResolveString(-42012667)))
        {
            return ColorSpace2.Lab;
        }
        else if (GeneralUtilities.EqualsIgnoreCase(value, ManifestStrings.ResolveString(-42394578)))
        {
            return null;
        }
        else if (GeneralUtilities.EqualsIgnoreCase(value, ManifestStrings.ResolveString(-42394566)))
        {
            return null;
        }
        else if (GeneralUtilities.EqualsIgnoreCase(value, ManifestStrings.ResolveString(-42394576)))
        {
            return null;
        }
        else if (GeneralUtilities.EqualsIgnoreCase(value, ManifestStrings.ResolveString(-42394610)))
        {
            return null;
        }
        else if (GeneralUtilities.EqualsIgnoreCase(value, ManifestStrings.ResolveString(-42394598)))
        {
            return null;
        }
        else if (GeneralUtilities.EqualsIgnoreCase(value, ManifestStrings.ResolveString(-42252587)))
        {
            return ColorSpace2.DeviceCMYK;
        }

        return null;
    }

    /// <summary>
    /// Two names map to Cubic, and unknown names give null. No name maps to Lanczos.
    /// </summary>
    private InterpolationType? ParseInterpolation(string value)
    {
        if (GeneralUtilities.EqualsIgnoreCase(value, ManifestStrings.ResolveString(-42032466)))
        {
            return InterpolationType.Auto;
        }
        else if (GeneralUtilities.EqualsIgnoreCase(value, ManifestStrings.ResolveString(-42394608)))
        {
            return InterpolationType.NearestNeighbor;
        }
        else if (GeneralUtilities.EqualsIgnoreCase(value, ManifestStrings.ResolveString(-42009288)))
        {
            return InterpolationType.Linear;
        }
        else if (GeneralUtilities.EqualsIgnoreCase(value, ManifestStrings.ResolveString(-42394526)) || GeneralUtilities.EqualsIgnoreCase(value, ManifestStrings.ResolveString(-42394498)))
        {
            return InterpolationType.Cubic;
        }
        else if (GeneralUtilities.EqualsIgnoreCase(value, ManifestStrings.ResolveString(-42394552)))
        {
            return InterpolationType.Super;
        }

        return null;
    }

    /// <summary>
    /// Handles the text and output keys; whatever is still left over goes back to ParseDirectives
    /// for validation.
    /// </summary>
    private string ParseTextDirectives(string directives)
    {
        if (directives == null || directives.Length == 0)
        {
            return directives;
        }

        StringBuilder remaining;
        remaining = new StringBuilder();
        foreach (System.Text.RegularExpressions.Match match in ValueParser2.MatchKeyValues(directives.ToString()))
        {
            if (ValueParser2.ExtractKeyValue(match) is string[] pair)
            {
                if (GeneralUtilities.EqualsIgnoreCase(pair[0], ManifestStrings.ResolveString(-42394556)))
                {
                    SetHTextSpacing(ValueParser2.ParseDouble(pair[1]));
                }
                else if (GeneralUtilities.EqualsIgnoreCase(pair[0], ManifestStrings.ResolveString(-42434383)))
                {
                    // Goes through the setter, so the value is pinned to the range -100 to 100.
                    SetVTextSpacing(ValueParser2.ParseDouble(pair[1]));
                }
                else if (GeneralUtilities.EqualsIgnoreCase(pair[0], ManifestStrings.ResolveString(-42434150)))
                {
                    // Also appends points, here parsed without an explicit separator argument.
                    GetPoints().AddRange(Vector2.ParseMany(pair[1]));
                }
                else if (GeneralUtilities.EqualsIgnoreCase(pair[0], ManifestStrings.ResolveString(-42394538)))
                {
                    SetLayerIndex(ValueParser2.ParseInt(pair[1]));
                }
                else if (GeneralUtilities.EqualsIgnoreCase(pair[0], ManifestStrings.ResolveString(-42394463)))
                {
                    SetOutputFormat(pair[1]);
                }
                else if (GeneralUtilities.EqualsIgnoreCase(pair[0], ManifestStrings.ResolveString(-42394441)))
                {
                    SetTextFont(pair[1]);
                }
                else if (GeneralUtilities.EqualsIgnoreCase(pair[0], ManifestStrings.ResolveString(-42394490)))
                {
                    SetTextSize(ValueParser2.ParseInt(pair[1]));
                }
                else if (GeneralUtilities.EqualsIgnoreCase(pair[0], ManifestStrings.ResolveString(-42394479)))
                {
                    SetTextStyle(pair[1]);
                }
                else if (GeneralUtilities.EqualsIgnoreCase(pair[0], ManifestStrings.ResolveString(-42394399)))
                {
                    SetTextColor(XColor.ToColor(pair[1]));
                }
                else
                {
                    remaining.AppendFormat(ManifestStrings.ResolveString(-42387526), match.Value);
                }
            }
        }

        return remaining.ToString();
    }

    /// <summary>
    /// True as soon as one of the given flags is set; false for an empty list.
    /// </summary>
    private bool HasAnyFlag(params FlagKind[] flags)
    {
        foreach (FlagKind flag in flags)
        {
            if (HasFlag(flag))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Tests the single bit whose position is the flag's numeric value. For example, a value of 3
    /// tests the bit worth 8.
    /// </summary>
    private bool HasFlag(FlagKind flag)
    {
        return ((_flags >> (int)flag) & 1) == 1;
    }

    /// <summary>
    /// Switching a flag on ORs its bit into _flags; every call in this class passes true.
    /// </summary>
    private void SetFlag(FlagKind flag, bool enabled)
    {
        if (enabled)
        {
            _flags |= 1 << (int)flag;
        }
        else
        {
            _flags &= 1 << (int)flag;
        }
    }

    /// <summary>
    /// Transparent and Blend are the modes that make SetBlendMode switch alpha on. Copy is the
    /// default set by Reset.
    /// </summary>
    internal enum BlendMode
    {
        Copy,
        Transparent,
        Blend,
        Addover,
        Addmax,
        Addpin,
        Subover,
        Submin,
        Subpin,
        Prewhitealpha,
        Preblackalpha,
        Addmin,
    }

    /// <summary>
    /// ParseImageDirectives sets only None or AspectRatio, and ComputeFittedBounds treats every
    /// value except AspectRatio alike.
    /// </summary>
    public enum ImageFitType
    {
        None,
        AspectRatio,
        Stretch,
    }

    /// <summary>
    /// Members after Linear have explicit values 4, 8 and 16 rather than continuing the sequence.
    /// </summary>
    public enum InterpolationType
    {
        Auto,
        NearestNeighbor,
        Linear,
        Cubic = 4,
        Super = 8,
        Lanczos = 16,
    }

    public enum PdfBoxType
    {
        Cropbox,
        Artbox,
        Bleedbox,
        Trimbox,
        Mediabox,
    }

    public enum RenderingIntentType
    {
        Perceptual,
        RelativeColorimetric,
        Saturation,
        AbsoluteColorimetric,
    }

    /// <summary>
    /// Both is the default set by Reset.
    /// </summary>
    public enum ShapeDrawingType
    {
        Both,
        Draw,
        Paint,
    }
}

using System;
using System.ComponentModel;

namespace WebAlvetor.ImageGlue9;

/// <summary>
/// Draws a line.
/// </summary>
/// <remarks>
/// Use the <see cref="SetLineCap"/> method to set the <see cref="StartCap"/>,
/// <see cref="EndCap"/>, and <see cref="DashCap"/> properties at the same time.
/// <para/>
/// You cannot inherit from this class.
/// </remarks>
public sealed class Pen : IDisposable
{
    // The pen that corresponds to this instance.
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal StrokeStyle _pen;

    // Stores a reference to our brush object.
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal Brush _brush;

    // Stores a reference to the start cap.
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private CustomLineCap _capStart;

    // Stores a reference to the end cap.
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private CustomLineCap _capEnd;

    // This blocks people from stealing a reference to our pen - Clone is the way.
    private Pen(ref StrokeStyle pen)
    {
        _pen = pen;
        _brush = null;
    }

    /// <summary>
    /// Creates a new instance of the <see cref="Pen"/> class with the
    /// specified <see cref="Color"/>.
    /// </summary>
    /// <param name="color"></param>
    public Pen(Color color) : this(new SolidBrush(color),1)
    {
    }

    /// <summary>
    /// Creates a new instance of the <see cref="Pen"/> class with the specified
    /// <see cref="Color"/> and <see cref="Width"/>.
    /// </summary>
    public Pen(Color color, double width) : this(new SolidBrush(color), width)
    {
    }

    /// <summary>
    /// Creates a new instance of the <see cref="Pen"/> class with the
    /// specified <see cref="Brush"/>.
    /// </summary>
    /// <param name="brush"></param>
    public Pen(Brush brush) : this(brush, 1)
    {
    }

    /// <summary>
    /// Creates a new instance of the <see cref="Pen"/> class with the
    /// specified <see cref="Brush"/> and <see cref="Width"/>.
    /// </summary>
    /// <param name="brush"></param>
    /// <param name="width"></param>
    public Pen(Brush brush, double width)
    {
        _pen.ResetWidth(width);
        this.Brush = brush;
    }

    /// <summary>
    /// Releases resources associated with the current instance.
    /// </summary>
    public void Dispose()
    {
    }

    /// <summary>
    /// Gets the <see cref="PenType"/> of this <see cref="Pen"/>.
    /// </summary>
    public PenType PenType
    {
        get
        {
            // The concrete type of the brush geometry decides the pen type; a null or unlisted
            // geometry throws.
            if (_pen.Geometry is StyleFilter) return PenType.SolidColor;
            if (_pen.Geometry is StyleKey) return PenType.HatchFill;
            if (_pen.Geometry is CallbackSet) return PenType.TextureFill;
            if (_pen.Geometry is GlyphState) return PenType.PathGradient;
            if (_pen.Geometry is ConnectorState) return PenType.LinearGradient;
            throw new InvalidEnumArgumentException();
        }
    }

    /// <summary>
    /// Gets or sets the <see cref="Brush"/> object that determines the
    /// attributes of the pen.
    /// </summary>
    public Brush Brush
    {
        get
        {
            return _brush;
        }
        set
        {
            _brush = value;
            // Setting a null brush clears the geometry as well, after which PenType throws.
            _pen.Geometry = value != null ? value._root : null;
        }
    }

    /// <summary>
    /// Gets or sets the <see cref="Color"/> of this <see cref="Pen"/>.
    /// </summary>
    public Color Color
    {
        // For a gradient brush only the start color is read or written; any other brush type reads
        // as black and ignores writes.
        get { if (_brush is SolidBrush) return (_brush as SolidBrush).Color; else if (_brush is GradientBrush) return (_brush as GradientBrush).GetStartColor(); else return Color.Black; }
        set { if (_brush is SolidBrush) (_brush as SolidBrush).Color = value; if (_brush is GradientBrush) (_brush as GradientBrush).SetStartColor(value); }
    }

    internal Matrix Transform
    {
        // Each read wraps the current affine in a new Matrix, so changes to that Matrix do not
        // reach the pen unless it is assigned back.
        get { return new Matrix(ref _pen.Stroker); }
        set { _pen.Stroker = value._affine; }
    }

    /// <summary>
    /// Gets or sets the width of this <see cref="Pen"/>.
    /// </summary>
    public double Width
    {
        get { return _pen.Width; }
        set { _pen.Width = value; }
    }

    /// <summary>
    /// Gets or sets the style used at the beginning of lines drawn
    /// by this <see cref="Pen"/>.
    /// </summary>
    public LineCap StartCap
    {
        get { return (LineCap)_pen.StartCap; }
        set
        {
            _pen.StartCap = (LineCapKind)value;
            // Choosing a built-in cap drops any custom start cap so the two cannot disagree.
            if (value != LineCap.Custom)
                CustomStartCap = null;
        }
    }

    /// <summary>
    /// Gets or sets the style used at the end of lines drawn
    /// by this <see cref="Pen"/>.
    /// </summary>
    public LineCap EndCap
    {
        get { return (LineCap)_pen.EndCap; }
        set
        {
            _pen.EndCap = (LineCapKind)value;
            // Choosing a built-in cap drops any custom end cap so the two cannot disagree.
            if (value != LineCap.Custom)
                CustomEndCap = null;
        }
    }

    /// <summary>
    /// Gets or sets a custom LineCap to be used at the beginning
    /// of lines drawn by this <see cref="Pen"/>.
    /// </summary>
    public CustomLineCap CustomStartCap
    {
        get { return _capStart; }
        set
        {
            _capStart = value;
            // Assigning null only clears the stored cap; the cap kind and marker keep their
            // values.
            if (_capStart == null) return;
            _pen.StartMarker = _capStart._cap;
            // This runs after the marker is stored; setting StartCap to Custom keeps the custom
            // cap instead of clearing it.
            StartCap = LineCap.Custom;
        }
    }

    /// <summary>
    /// Gets or sets a custom LineCap to be used at the end
    /// of lines drawn by this <see cref="Pen"/>.
    /// </summary>
    public CustomLineCap CustomEndCap
    {
        get { return _capEnd; }
        set
        {
            _capEnd = value;
            if (_capEnd == null) return;
            _pen.EndMarker = _capEnd._cap;
            // This runs after the marker is stored; setting EndCap to Custom keeps the custom cap
            // instead of clearing it.
            EndCap = LineCap.Custom;
        }
    }

    /// <summary>
    /// Gets or sets the style used to join two lines together.
    /// </summary>
    public LineJoin LineJoin
    {
        get { return (LineJoin)_pen.Join; }
        set { _pen.Join = (JoinStyle)value; }
    }

    /// <summary>
    /// Gets or sets the limit of the thickness of the join on a
    /// mitered corner.
    /// </summary>
    public double MiterLimit
    {
        get { return _pen.MiterLimit; }
        set { _pen.SetMiterLimit(value); }
    }

    /// <summary>
    /// Gets or sets a value (of the <see cref="DashStyle"/> enumeration) that
    /// defines the style of the <see cref="Pen"/> object.
    /// </summary>
    public DashStyle DashStyle
    {
        get { return (DashStyle)_pen.DashStyle;  }
        set { _pen.SetDashStyle((DashStyleKind)value); }
    }

    /// <summary>
    /// Gets or sets the cap style to use at the end of dashes that are drawn
    /// with this pen.
    /// </summary>
    public DashCap DashCap
    {
        get { return (DashCap)_pen.Dasher; }
        set { _pen.Dasher = (DashCapKind)value; }
    }

    /// <summary>
    /// Gets or sets the distance from the start of a line to the beginning
    /// of a dash pattern.
    /// </summary>
    public double DashOffset
    {
        get { return _pen.DashOffset; }
        set { _pen.DashOffset = value; }
    }

    /// <summary>
    /// Gets or sets the custom dash pattern for the Pen.
    /// </summary>
    public double[] DashPattern
    {
        get { return _pen.GetCustomDashes(); }
        set { _pen.SetCustomDashes(value); }
    }

    /// <summary>
    /// Clones this <see cref="Pen"/> object.
    /// </summary>
    /// <returns></returns>
    public Pen Clone()
    {
        // The private constructor copies the stroke style value, and Release is then called on the
        // copy's own field. The brush and custom caps are not carried over, so the clone starts
        // with a null Brush.
        Pen copy = new Pen(ref _pen);
        copy._pen.Release();
        return copy;
    }

    /// <summary>
    /// Sets the <see cref="StartCap"/>, <see cref="EndCap"/>, and <see cref="DashCap"/>
    /// properties of this <see cref="Pen"/> object.
    /// </summary>
    /// <param name="startCap"></param>
    /// <param name="endCap"></param>
    /// <param name="dashCap"></param>
    public void SetLineCap(LineCap startCap, LineCap endCap, DashCap dashCap)
    {
        // This writes the kinds directly and leaves any stored custom cap objects unchanged,
        // unlike the StartCap and EndCap setters.
        _pen.StartCap = (LineCapKind)startCap;
        _pen.EndCap = (LineCapKind)endCap;
        _pen.Dasher = (DashCapKind)dashCap;
    }

    internal void ResetTransform()
    {
        _pen.Stroker.SetIdentity();
    }

    internal void TranslateTransform(double dx, double dy)
    {
        _pen.Stroker.SetTranslation(dx, dy);
    }

    internal void TranslateTransform(double dx, double dy, MatrixOrder order)
    {
        switch (order)
        {
            // Prepend applies the new step before the existing transform; Append applies it after.
            // Any other value throws.
            case MatrixOrder.Prepend: _pen.Stroker.SetTranslation(dx, dy); break;
            case MatrixOrder.Append: _pen.Stroker.Translate(dx, dy); break;
            default: throw new InvalidEnumArgumentException();
        }
    }

    internal void ScaleTransform(double sx, double sy)
    {
        _pen.Stroker.ScaleLocal(sx, sy);
    }

    internal void ScaleTransform(double sx, double sy, MatrixOrder order)
    {
        switch (order)
        {
            case MatrixOrder.Prepend: _pen.Stroker.ScaleLocal(sx, sy); break;
            case MatrixOrder.Append: _pen.Stroker.ScaleAll(sx, sy); break;
            default: throw new InvalidEnumArgumentException();
        }
    }

    internal void RotateTransform(double angle)
    {
        // Angles are given in degrees and converted to radians for the stroker.
        _pen.Stroker.Rotate(MathUtil.DegreesToRadians(angle));
    }

    internal void RotateTransform(double angle, MatrixOrder order)
    {
        switch (order)
        {
            case MatrixOrder.Prepend: _pen.Stroker.Rotate(MathUtil.DegreesToRadians(angle)); break;
            case MatrixOrder.Append: _pen.Stroker.RotateWithOffset(MathUtil.DegreesToRadians(angle)); break;
            default: throw new InvalidEnumArgumentException();
        }
    }

    internal void MultiplyTransform(Matrix matrix)
    {
        _pen.Stroker.AppendMatrix(ref matrix._affine);
    }

    internal void MultiplyTransform(Matrix matrix, MatrixOrder order)
    {
        switch (order)
        {
            case MatrixOrder.Prepend: _pen.Stroker.AppendMatrix(ref matrix._affine); break;
            case MatrixOrder.Append: _pen.Stroker.PrependMatrix(ref matrix._affine); break;
            default: throw new InvalidEnumArgumentException();
        }
    }
}

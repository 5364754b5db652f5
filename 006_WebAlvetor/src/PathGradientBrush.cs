/*
 * Gradient brush whose settings live in a GlyphState root held by the base Brush, with typed
 * getters and setters reading and writing that root's fields. Texture and blend are kept as
 * wrapper objects alongside the root: constructors and Clone rebuild them from the root's
 * Transform and Outline, and their setters write the wrapped data back. Surround colours stay only
 * in a field until Push converts them into the root, flushing the texture wrapper's data at the
 * same time.
 */
using System;
using System.Diagnostics;
using WebAlvetor.ImageGlue8;

internal sealed class PathGradientBrush : Brush
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private ColorBufferWrapper texture;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private BlendSettings blend;
    private Color[] surroundColors;

    internal PathGradientBrush()
        : base(new GlyphState())
    {
    }

    public PathGradientBrush(Point[] a)
        : this(a, WrapMode.Clamp)
    {
    }

    public PathGradientBrush(Point[] a, WrapMode b)
        : this(PointF.FromArray(a), b)
    {
    }

    public PathGradientBrush(PointF[] a)
        : this(a, WrapMode.Clamp)
    {
    }

    public PathGradientBrush(PointF[] a, WrapMode b)
        : this()
    {
        // At least two points are required; an array of zero or one point throws
        // ArgumentException.
        if(a.Length <= 1)
            throw new ArgumentException();

        GetRoot().Initialize(ListAdapterFactory.CreateList(a));
        GetRoot().Brush = (WrapModeCode)b;
        // A wrapper is created only when the root already holds the matching data; otherwise it
        // stays null.
        texture = GetRoot().Transform != null ? new ColorBufferWrapper(GetRoot().Transform) : null;
        blend = GetRoot().Outline != null ? new BlendSettings(GetRoot().Outline) : null;
    }

    public PathGradientBrush(GraphicsPath a)
        : this()
    {
        GetRoot().Initialize(ref a._path);
        GetRoot().Brush = WrapModeCode.Clamp;
        texture = GetRoot().Transform != null ? new ColorBufferWrapper(GetRoot().Transform) : null;
        blend = GetRoot().Outline != null ? new BlendSettings(GetRoot().Outline) : null;

    }

    internal GlyphState GetRoot()
    {
        // Yields null if the base root isn't a GlyphState; every accessor here assumes it is.
        return _root as GlyphState;
    }

    public Matrix GetTransform()
    {
        return new Matrix(ref GetRoot().Font);
    }

    public void SetTransform(Matrix a)
    {
        GetRoot().Font = a._data;
    }

    public WrapMode GetWrapMode()
    {
        return (WrapMode)GetRoot().Brush;
    }

    public void SetWrapMode(WrapMode a)
    {
        GetRoot().Brush = (WrapModeCode)a;
    }

    public RectangleF GetBounds()
    {
        // Bounds are the root's bounds after applying the transform matrix stored in Font.
        return new RectangleF(GetRoot().Bounds.GetTransformedBounds(ref GetRoot().Font));
    }

    public ColorBufferWrapper GetTexture()
    {
        return texture;
    }

    public void SetTexture(ColorBufferWrapper a)
    {
        // Wrapper and root data are set together, and null clears both, so GetTexture and the root
        // stay consistent.
        texture = a;
        GetRoot().Transform = a != null ? a.Data : null;

    }

    public BlendSettings GetBlend()
    {
        return blend;
    }

    public void SetBlend(BlendSettings a)
    {
        blend = a;
        GetRoot().Outline = a != null ? a.Data : null;

    }

    public Color[] GetSurroundColors()
    {
        return surroundColors;
    }

    public void SetSurroundColors(Color[] a)
    {
        // Stored by reference and reaches the root only when Push runs.
        surroundColors = a;
    }

    public Color GetCenterColor()
    {
        return new Color(ref GetRoot().Anchor);
    }

    public void SetCenterColor(Color a)
    {
        GetRoot().Anchor = a._color;
    }

    public PointF GetCenterPoint()
    {
        return new PointF(GetRoot().Origin);
    }

    public void SetCenterPoint(PointF a)
    {
        GetRoot().Origin = a.ToPointV();
    }

    public PointF GetFocusPoint()
    {
        return new PointF(GetRoot().Advance);
    }

    public void SetFocusPoint(PointF a)
    {
        GetRoot().Advance = a.ToPointV();
    }

    /// <summary>
    /// The root state is copied, then the clone's texture, blend and surround-colour fields are
    /// rebuilt from it.
    /// </summary>
    public override Brush Clone()
    {
        PathGradientBrush brush = new PathGradientBrush();
        // Flushes the texture wrapper into the root first, so the duplicated root carries the
        // texture's current data.
        if(GetTexture() != null)
            GetTexture().SaveToData();
        GetRoot().Duplicate(brush.GetRoot());
        brush.texture = brush.GetRoot().Transform != null ? new ColorBufferWrapper(brush.GetRoot().Transform) : null;
        brush.blend = brush.GetRoot().Outline != null ? new BlendSettings(brush.GetRoot().Outline) : null;
        // The colour array is copied, so replacing an element in either brush's array leaves the
        // other's unchanged.
        brush.surroundColors = surroundColors != null ? (Color[])surroundColors.Clone() : null;
        return brush;
    }

    internal override void Push()
    {
        // Converted on every Push, so changes made through SetSurroundColors take effect at the
        // next Push.
        GetRoot().Glyphs = Color.ToColorV(GetSurroundColors());
        if(GetTexture() != null)
            GetTexture().SaveToData();

    }
}

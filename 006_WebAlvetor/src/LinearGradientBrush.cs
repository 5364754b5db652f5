/*
 * Gradient brush whose geometry, wrap mode, transform and blend data live in a native
 * ConnectorState held as the base class root. Each public constructor builds that state from two
 * points, from a rectangle and a mode, or from a rectangle and an angle. It then sets tile
 * wrapping and wraps the native Geometry and Cache objects in managed ColorBufferWrapper and
 * BlendSettings fields. The color array stays managed until Push copies it to the native Anchors
 * and flushes the blend, so color changes reach the native side only through Push.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ImageGlue8;

internal sealed class LinearGradientBrush : Brush
{
    /// <summary>
    /// Mirrors the native Geometry object; SetBlend keeps the two in step, and a null blend clears
    /// Geometry.
    /// </summary>
    private ColorBufferWrapper _blend;

    private BlendSettings _interpolation;

    /// <summary>
    /// Held only on the managed side. GetColors returns this same array, so edits made to it are
    /// picked up by the next Push.
    /// </summary>
    private Color[] _colors;

    internal LinearGradientBrush()
        : base(new ConnectorState())
    {
    }

    public LinearGradientBrush(PointF point1, PointF point2, Color color1, Color color2)
        : this()
    {
        // SetArc signals failure by returning false, which becomes an ArgumentException with no
        // message.
        if (!GetNativeBrush().SetArc(point1.ToPointV(), point2.ToPointV(), ref color1._color, ref color2._color))
        {
            throw new ArgumentException();
        }
        // Every constructor starts the brush with Tile wrapping; SetWrapMode can change it later
        // but never to Clamp.
        GetNativeBrush().Style = WrapModeCode.Tile;
        // Geometry and Cache may be null after setup; in that case the managed wrappers stay null
        // too.
        _blend = GetNativeBrush().Geometry != null ? new ColorBufferWrapper(GetNativeBrush().Geometry) : null;
        _interpolation = GetNativeBrush().Cache != null ? new BlendSettings(GetNativeBrush().Cache) : null;
        SetColors(new Color[2] { color1, color2 });
    }

    public LinearGradientBrush(Point point1, Point point2, Color color1, Color color2)
        : this((PointF)point1, (PointF)point2, color1, color2)
    {
    }

    public LinearGradientBrush(RectangleF rectangle, Color color1, Color color2, LinearGradientMode mode)
        : this()
    {
        // This native call returns an Exception object instead of a flag, and a non-null result is
        // thrown as it is.
        Exception ex = GetNativeBrush().SetFromOrientation(rectangle.ToRectV(), ref color1._color, ref color2._color, (GradientMode)mode);
        if (ex != null)
        {
            throw ex;
        }
        GetNativeBrush().Style = WrapModeCode.Tile;
        _blend = GetNativeBrush().Geometry != null ? new ColorBufferWrapper(GetNativeBrush().Geometry) : null;
        _interpolation = GetNativeBrush().Cache != null ? new BlendSettings(GetNativeBrush().Cache) : null;
        SetColors(new Color[2] { color1, color2 });
    }

    public LinearGradientBrush(Rectangle rectangle, Color color1, Color color2, LinearGradientMode mode)
        : this((RectangleF)rectangle, color1, color2, mode)
    {
    }

    public LinearGradientBrush(RectangleF rectangle, Color color1, Color color2, double angle)
        : this(rectangle, color1, color2, angle, isAngleScaling: false)
    {
    }

    public LinearGradientBrush(RectangleF rectangle, Color color1, Color color2, double angle, bool isAngleScaling)
        : this()
    {
        // The angle arrives in degrees and is converted to radians for the native call, so 90
        // becomes about 1.5708.
        if (!GetNativeBrush().SetFromRotation(rectangle.ToRectV(), ref color1._color, ref color2._color, MathUtil.DegreesToRadians(angle), isAngleScaling))
        {
            throw new ArgumentException();
        }
        GetNativeBrush().Style = WrapModeCode.Tile;
        _blend = GetNativeBrush().Geometry != null ? new ColorBufferWrapper(GetNativeBrush().Geometry) : null;
        _interpolation = GetNativeBrush().Cache != null ? new BlendSettings(GetNativeBrush().Cache) : null;
        SetColors(new Color[2] { color1, color2 });
    }

    public LinearGradientBrush(Rectangle rectangle, Color color1, Color color2, double angle)
        : this((RectangleF)rectangle, color1, color2, angle, isAngleScaling: false)
    {
    }

    public LinearGradientBrush(Rectangle rectangle, Color color1, Color color2, double angle, bool isAngleScaling)
        : this((RectangleF)rectangle, color1, color2, angle, isAngleScaling)
    {
    }

    /// <summary>
    /// The as cast yields null when the root is of some other type.
    /// </summary>
    internal ConnectorState GetNativeBrush()
    {
        return _root as ConnectorState;
    }

    public Matrix GetTransform()
    {
        return new Matrix(ref GetNativeBrush().Transform);
    }

    public void SetTransform(Matrix matrix)
    {
        GetNativeBrush().Transform = matrix._data;
    }

    public WrapMode GetWrapMode()
    {
        return (WrapMode)GetNativeBrush().Style;
    }

    public void SetWrapMode(WrapMode mode)
    {
        // Clamp is rejected; every other WrapMode value is cast directly to the native code.
        if (mode == WrapMode.Clamp)
        {
            throw new ArgumentException();
        }
        GetNativeBrush().Style = (WrapModeCode)mode;
    }

    public RectangleF GetRectangle()
    {
        return new RectangleF(ref GetNativeBrush().Bounds);
    }

    public ColorBufferWrapper GetBlend()
    {
        return _blend;
    }

    public void SetBlend(ColorBufferWrapper blend)
    {
        _blend = blend;
        // Only the wrapper's Data object is handed to the native side, so the native state and
        // this field share that object.
        GetNativeBrush().Geometry = ((blend != null) ? blend.Data : null);
    }

    public BlendSettings GetInterpolation()
    {
        return _interpolation;
    }

    public void SetInterpolation(BlendSettings interpolation)
    {
        _interpolation = interpolation;
        GetNativeBrush().Cache = ((interpolation != null) ? interpolation.Data : null);
    }

    public Color[] GetColors()
    {
        return _colors;
    }

    public void SetColors(Color[] colors)
    {
        _colors = colors;
    }

    public bool GetGammaCorrection()
    {
        // Gamma correction is stored in the native IsLocked flag.
        return GetNativeBrush().IsLocked;
    }

    public void SetGammaCorrection(bool value)
    {
        GetNativeBrush().IsLocked = value;
    }

    /// <summary>
    /// Native state is copied, then the clone's managed color, blend and interpolation fields are
    /// rebuilt from it.
    /// </summary>
    public override Brush Clone()
    {
        LinearGradientBrush brush = new LinearGradientBrush();
        if (GetBlend() != null)
        {
            // Flushes the blend wrapper into its data before CopyTo, so the copy carries the
            // current blend values.
            GetBlend().SaveToData();
        }
        GetNativeBrush().CopyTo(brush.GetNativeBrush());
        brush._blend = brush.GetNativeBrush().Geometry != null ? new ColorBufferWrapper(brush.GetNativeBrush().Geometry) : null;
        brush._interpolation = brush.GetNativeBrush().Cache != null ? new BlendSettings(brush.GetNativeBrush().Cache) : null;
        // The clone gets its own array, so replacing entries in one brush's colors does not affect
        // the other.
        brush.SetColors(_colors != null ? (Color[])_colors.Clone() : null);
        return brush;
    }

    internal override void Push()
    {
        // Colors are converted and assigned on each Push, overwriting whatever Anchors the native
        // state held before.
        GetNativeBrush().Anchors = Color.ToColorV(GetColors());
        if (GetBlend() != null)
        {
            GetBlend().SaveToData();
        }
    }
}

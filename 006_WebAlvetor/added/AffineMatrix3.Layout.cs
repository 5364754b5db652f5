using System;

internal sealed partial class AffineMatrix3 : ILayoutMetrics
{
    public AffineMatrix3(NativeHandle handle, IDisposable owner)
    {
        handle.GetTransform(ref M11, ref M12, ref M21, ref M22, ref OffsetX, ref OffsetY);
        GC.KeepAlive(owner);
    }

    /// <summary>Append(other) with the other matrix read from a native transform and its owner.</summary>
    public void Append(NativeHandle handle, IDisposable owner)
    {
        Append(new AffineMatrix3(handle, owner));
    }

    /// <summary>Prepend(other) with the other matrix read from a native transform and its owner (ShapeLayout prepends a
    /// text run's own transform so, ModelExporter an image's: the same product TiledImageEncoder builds as
    /// `new AffineMatrix3(….Transform, owner)` followed by Append(matrix)).</summary>
    public void Prepend(NativeHandle handle, IDisposable owner)
    {
        Prepend(new AffineMatrix3(handle, owner));
    }

    public AffineMatrix3 GetBounds()
    {
        return this;
    }

    /// <summary>MatrixD(ISwfMatrix v0, MatrixD v1) / MatrixD(MatrixD v0, ISwfMatrix v1): the same concatenation as
    /// the (AffineMatrix3, AffineMatrix3) constructor (second applied first, then first), for the callers that compose
    /// with a stored paint transform held as ILayoutMetrics (ElementBinding, ImageGlue2, DrawingRecorder,
    /// ShapeRenderer).</summary>
    public AffineMatrix3(ILayoutMetrics first, ILayoutMetrics second)
    {
        Set(new AffineMatrix3(first.GetBounds(), second.GetBounds()));
    }

    /// <summary>MatrixD(ISwfMatrix v0, ref SwfMatrix v1): the same product with a TransformState second operand
    /// handed by reference (ShapeRenderer composes a segment's stroke paint with its shape's style matrix so).</summary>
    public AffineMatrix3(ILayoutMetrics first, ref TransformState second)
    {
        Set(new AffineMatrix3(first.GetBounds(), second.GetBounds()));
    }

    /// <summary>MatrixD.IsIdentity: offsets zero (DoubleIsZero), scales one and skews zero (relative tests).</summary>
    public bool IsClipped()
    {
        return NumericHelper.IsNearZeroSubnormal(OffsetX) && NumericHelper.IsNearZeroSubnormal(OffsetY)
            && NumericHelper.IsNearOne(M11) && NumericHelper.IsNearOne(M22)
            && NumericHelper.IsNearZero(M12) && NumericHelper.IsNearZero(M21);
    }

    public double GetLeft()
    {
        return OffsetX;
    }

    public double GetTop()
    {
        return OffsetY;
    }

    public double GetRight()
    {
        return M11;
    }

    public double GetBottom()
    {
        return M22;
    }

    public double GetWidth()
    {
        return M12;
    }

    public double GetHeight()
    {
        return M21;
    }

    public double GetMarginLeft()
    {
        return Math.Sqrt(M11 * M11 + M12 * M12);
    }

    public double GetMarginTop()
    {
        return Math.Sqrt(M22 * M22 + M21 * M21);
    }

    public double GetMarginRight()
    {
        return NumericHelper.WeightedPhase(M11, M12, M21, M22);
    }

    public void SetOffsetX(double value)
    {
        OffsetX = value;
    }

    public void SetOffsetY(double value)
    {
        OffsetY = value;
    }

    public void GetBounds(Rectangle2 rect, out double rx, out double ry, out double rwidth, out double rheight)
    {
        GetBounds(rect.X, rect.Y, rect.Width, rect.Height, out rx, out ry, out rwidth, out rheight);
    }

    public void GetBounds(in Bounds3 bounds, out double rx, out double ry, out double rwidth, out double rheight)
    {
        GetBounds(bounds.X, bounds.Y, bounds.Width, bounds.Height, out rx, out ry, out rwidth, out rheight);
    }

    /// <summary>Pre-multiplied skew, as Rotate and Scale are (the skew applies to the input axes).</summary>
    public void Shear(double shearX, double shearY)
    {
        Prepend(new AffineMatrix3(1.0, shearY, shearX, 1.0, 0.0, 0.0));
    }

    /// <summary>Rotation about (x, y) in input space, with the class's pre-operations: move the origin to (x, y),
    /// rotate, move back.</summary>
    public void RotateAbout(double angle, double x, double y)
    {
        SetOffset(x, y);
        Rotate(angle);
        SetOffset(-x, -y);
    }

    /// <summary>MatrixD.XScale setter: rescales the image of the x-axis (M11, M12) to the given length, or sets it to
    /// (value, 0) when it is zero.</summary>
    public void SetNormX(double value)
    {
        if (NumericHelper.IsNearZeroSubnormal(M11) && NumericHelper.IsNearZeroSubnormal(M12))
        {
            M11 = value;
            M12 = 0.0;
        }
        else
        {
            double k = value / GetMarginLeft();
            M11 *= k;
            M12 *= k;
        }
    }

    /// <summary>MatrixD.YScale setter: the same for (M22, M21).</summary>
    public void SetNormY(double value)
    {
        if (NumericHelper.IsNearZeroSubnormal(M22) && NumericHelper.IsNearZeroSubnormal(M21))
        {
            M22 = value;
            M21 = 0.0;
        }
        else
        {
            double k = value / GetMarginTop();
            M22 *= k;
            M21 *= k;
        }
    }

    /// <summary>MatrixD.Rotation setter: rotates by the difference to the current angle, wrapped into -PI..PI;
    /// an equal value is skipped.</summary>
    public void SetAngle(double value)
    {
        double value0 = GetMarginRight();
        if (value == value0)
            return;
        double rotation = value - value0;
        if (rotation > Math.PI)
            rotation = value - 2.0 * Math.PI - value0;
        else if (rotation < -Math.PI)
            rotation = value + 2.0 * Math.PI - value0;
        Rotate(rotation);
    }
}

// The engine's 2-D affine matrix.
using System;

internal sealed partial class AffineMatrix3
{
    public double M11 = 1.0;
    public double M12;
    public double M21;
    public double M22 = 1.0;
    public double OffsetX;
    public double OffsetY;

    public AffineMatrix3()
    {
    }

    public AffineMatrix3(double m11, double m12, double m21, double m22, double offsetX, double offsetY)
    {
        M11 = m11;
        M12 = m12;
        M21 = m21;
        M22 = m22;
        OffsetX = offsetX;
        OffsetY = offsetY;
    }

    /// <summary>MatrixD(v0, v1): the concatenation that applies second first, then first (callers pass the outer
    /// transform first: new AffineMatrix3(parentOrCtm, inner)).</summary>
    public AffineMatrix3(AffineMatrix3 first, AffineMatrix3 second)
    {
        M11 = first.M11 * second.M11 + first.M21 * second.M12;
        M12 = first.M12 * second.M11 + first.M22 * second.M12;
        M21 = first.M11 * second.M21 + first.M21 * second.M22;
        M22 = first.M12 * second.M21 + first.M22 * second.M22;
        OffsetX = first.M11 * second.OffsetX + first.M21 * second.OffsetY + first.OffsetX;
        OffsetY = first.M12 * second.OffsetX + first.M22 * second.OffsetY + first.OffsetY;
    }

    public AffineMatrix3 Clone()
    {
        return new AffineMatrix3(M11, M12, M21, M22, OffsetX, OffsetY);
    }

    private void Set(AffineMatrix3 m)
    {
        M11 = m.M11; M12 = m.M12; M21 = m.M21; M22 = m.M22; OffsetX = m.OffsetX; OffsetY = m.OffsetY;
    }

    public void SetIdentity()
    {
        M11 = M22 = 1.0;
        M12 = M21 = OffsetX = OffsetY = 0.0;
    }

    /// <summary>MatrixD.Translate: pre-translation; the offset passes through the current matrix.</summary>
    public void SetOffset(double x, double y)
    {
        TransformPoint(x, y, out OffsetX, out OffsetY);
    }

    /// <summary>this = this * other (other is applied after this).</summary>
    public void Append(AffineMatrix3 other)
    {
        Set(new AffineMatrix3(other, this));
    }

    /// <summary>this = other * this (other is applied before this).</summary>
    public void Prepend(AffineMatrix3 other)
    {
        Set(new AffineMatrix3(this, other));
    }

    /// <summary>MatrixD.Scale: scales the input axes, before the current transform.</summary>
    public void Scale(double sx, double sy)
    {
        M11 *= sx;
        M12 *= sx;
        M21 *= sy;
        M22 *= sy;
    }

    /// <summary>MatrixD.PostScale: scales the output, offset included.</summary>
    public void ScaleWithOffset(double sx, double sy)
    {
        M11 *= sx;
        M21 *= sx;
        OffsetX *= sx;
        M12 *= sy;
        M22 *= sy;
        OffsetY *= sy;
    }

    public double Determinant()
    {
        return M11 * M22 - M12 * M21;
    }

    /// <summary>MatrixD.Invert.</summary>
    public void Invert()
    {
        double determinant, oneOverDet;
        // With one skew term zero the determinant is just M11*M22, so the diagonal inverts to reciprocals.
        if (NumericHelper.IsNearZeroSubnormal(M12) || NumericHelper.IsNearZeroSubnormal(M21))
        {
            determinant = M11 * M22;
            M11 = 1.0 / M11;
            M22 = 1.0 / M22;
            M12 = -M12 / determinant;
            M21 = -M21 / determinant;
        }
        else if (NumericHelper.IsNearZeroSubnormal(M11) || NumericHelper.IsNearZeroSubnormal(M22))
        {
            determinant = M12 * M21;
            oneOverDet = -M11 / determinant;
            M11 = -M22 / determinant;
            M22 = oneOverDet;
            oneOverDet = 1.0 / M12;
            M12 = 1.0 / M21;
            M21 = oneOverDet;
        }
        else
        {
            determinant = M11 * M22 - M12 * M21;
            oneOverDet = M11 / determinant;
            M11 = M22 / determinant;
            M22 = oneOverDet;
            M12 = -M12 / determinant;
            M21 = -M21 / determinant;
        }
        // The new translation is minus the old one mapped by the already inverted linear part.
        TransformVector(-OffsetX, -OffsetY, out OffsetX, out OffsetY);
    }

    public bool IsDiagonal()
    {
        return M12 == 0.0 && M21 == 0.0;
    }

    /// <summary>MatrixD.IsInvertible (callers invert the matrix when true and draw nothing when false): rejects
    /// non-finite translation, a near-zero determinant, inverse terms that would overflow, and matrices where neither
    /// the diagonal pair nor the off-diagonal pair both reach 0.0001 in magnitude.</summary>
    public bool IsRotated()
    {
        if (!IsFinite(OffsetX) || !IsFinite(OffsetY))
            return false;
        double determinant = M11 * M22 - M12 * M21;
        if (NumericHelper.IsNearZero(determinant))
            return false;
        if (!IsFinite(M11 / determinant) || !IsFinite(M12 / determinant) || !IsFinite(M21 / determinant) || !IsFinite(M22 / determinant))
            return false;
        if (!(Math.Abs(M11) >= 0.0001 && Math.Abs(M22) >= 0.0001 || Math.Abs(M12) >= 0.0001 && Math.Abs(M21) >= 0.0001))
            return false;
        return true;
    }

    private static bool IsFinite(double v)
    {
        return (v >= double.MinValue && v <= double.MaxValue);
    }

    /// <summary>MatrixD.MultiplierEquals.</summary>
    public bool LinearPartEquals(AffineMatrix3 other)
    {
        return M11 == other.M11 && M12 == other.M12 && M21 == other.M21 && M22 == other.M22;
    }

    /// <summary>MatrixD.Equals(MatrixD).</summary>
    public bool IsEqualTo(AffineMatrix3 other)
    {
        return OffsetX == other.OffsetX && OffsetY == other.OffsetY && LinearPartEquals(other);
    }

    public double GetScaleY()
    {
        return Math.Sqrt(M21 * M21 + M22 * M22);
    }

    public void TransformPoint(double x, double y, out double rx, out double ry)
    {
        rx = x * M11 + y * M21 + OffsetX;
        ry = x * M12 + y * M22 + OffsetY;
    }

    public void TransformVector(double x, double y, out double rx, out double ry)
    {
        rx = x * M11 + y * M21;
        ry = x * M12 + y * M22;
    }

    /// <summary>MatrixD.GetRectBounds: axis-aligned bounds of a transformed rectangle from its origin corner plus the
    /// two edge vectors.</summary>
    public void GetBounds(double x, double y, double width, double height, out double rx, out double ry, out double rwidth, out double rheight)
    {
        TransformPoint(x, y, out x, out y);
        double outv0 = width * M11;
        double outv1 = height * M21;
        if (outv0 >= outv1)
        {
            if (outv0 < 0.0)
            {
                outv0 = -outv0 - outv1;
                x -= outv0;
            }
            else if (outv1 < 0.0)
            {
                outv0 -= outv1;
                x += outv1;
            }
            else
                outv0 += outv1;
        }
        else
        {
            if (outv1 < 0.0)
            {
                outv0 = -outv0 - outv1;
                x -= outv0;
            }
            else if (outv0 < 0.0)
            {
                x += outv0;
                outv0 = outv1 - outv0;
            }
            else
                outv0 += outv1;
        }
        rx = x;
        rwidth = outv0;
        double outv2 = height * M22;
        double outv3 = width * M12;
        if (outv2 >= outv3)
        {
            if (outv2 < 0.0)
            {
                outv2 = -outv2 - outv3;
                y -= outv2;
            }
            else if (outv3 < 0.0)
            {
                outv2 -= outv3;
                y += outv3;
            }
            else
                outv2 += outv3;
        }
        else
        {
            if (outv3 < 0.0)
            {
                outv2 = -outv2 - outv3;
                y -= outv2;
            }
            else if (outv2 < 0.0)
            {
                y += outv2;
                outv2 = outv3 - outv2;
            }
            else
                outv2 += outv3;
        }
        ry = y;
        rheight = outv2;
    }

    public PointD TransformPoint(PointD point)
    {
        double x, y;
        TransformPoint(point.X, point.Y, out x, out y);
        return new PointD(x, y);
    }

    /// <summary>MatrixD.PostTranslate: adds the offset in output space.</summary>
    public void Translate(double x, double y)
    {
        OffsetX += x;
        OffsetY += y;
    }

    /// <summary>MatrixD.Rotate: pre-rotation by angle in radians.</summary>
    public void Rotate(double angle)
    {
        double cosine = Math.Cos(angle);
        double sine = Math.Sin(angle);
        double m11 = M11;
        double m12 = M12;
        double m21 = M21;
        double m22 = M22;
        M11 = cosine * m11 + sine * m21;
        M12 = cosine * m12 + sine * m22;
        M21 = cosine * m21 - sine * m11;
        M22 = cosine * m22 - sine * m12;
    }
}

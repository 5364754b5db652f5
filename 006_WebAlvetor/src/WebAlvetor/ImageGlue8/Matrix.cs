/*
 * Wraps an AffineMatrix2 value as a public matrix type with construction, comparison, point
 * mapping and in-place transforms. Every operation reads or changes the single _data field.
 * Methods taking a MatrixOrder choose between two AffineMatrix2 calls, and each overload without
 * an order makes the same call as its MatrixOrder.Prepend branch. Angles arrive in degrees and are
 * converted before reaching _data. Point arrays are changed in place, and integer points are
 * rounded after mapping.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;

namespace WebAlvetor.ImageGlue8;

public sealed class Matrix : IDisposable
{
    /// <summary>
    /// Constructor arguments m11, m12, m21, m22, dx and dy land in ScaleX, ShearY, ShearX, ScaleY,
    /// OffsetX and OffsetY. Elements and ToString report them back in that same order.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal AffineMatrix2 _data;

    public Matrix()
    {
        _data.ResetScale();
    }

    internal Matrix(in AffineMatrix2 m)
    {
        _data = m;
    }

    public Matrix(double m11, double m12, double m21, double m22, double dx, double dy)
    {
        _data.ScaleX = m11;
        _data.ShearY = m12;
        _data.ShearX = m21;
        _data.ScaleY = m22;
        _data.OffsetX = dx;
        _data.OffsetY = dy;
    }

    /// <summary>
    /// Chains to the parameterless constructor, so _data has been through ResetScale before
    /// InitMatrix works on it with the rectangle and the first three points.
    /// </summary>
    public Matrix(Rectangle rect, Point[] pts)
        : this()
    {
        var ex = InitMatrix(rect.ToRectVInt(), pts, nameof(pts), ref _data);
        if (ex != null)
            throw ex;
    }

    public Matrix(RectangleF rect, PointF[] pts)
        : this()
    {
        var ex = InitMatrix(rect.ToRectV(), pts, nameof(pts), ref _data);
        if (ex != null)
            throw ex;
    }

    /// <summary>
    /// Returns the exception instead of throwing it, so the caller decides what to do. Null points
    /// give ArgumentNullException named by paramName, fewer than three points give
    /// ArgumentException, and points past the third are not read.
    /// </summary>
    internal static Exception InitMatrix(Margins rect, Point[] pts, string paramName, ref AffineMatrix2 matrix)
    {
        if (pts == null)
            return new ArgumentNullException(paramName);
        if (pts.Length < 3)
            return new ArgumentException(SG.GDIP_DEST_POINT_ERROR);

        matrix.InitFromFrame(rect, pts[0].ToPointVInt(), pts[1].ToPointVInt(), pts[2].ToPointVInt());
        return null;
    }

    /// <summary>
    /// Applies the same checks as the integer overload, but the rectangle and points stay floating
    /// point and go to InitFromBounds instead of InitFromFrame.
    /// </summary>
    internal static Exception InitMatrix(RectangleD rect, PointF[] pts, string paramName, ref AffineMatrix2 matrix)
    {
        if (pts == null)
            return new ArgumentNullException(paramName);
        if (pts.Length < 3)
            return new ArgumentException(SG.GDIP_DEST_POINT_ERROR);

        matrix.InitFromBounds(rect, pts[0].ToPointV(), pts[1].ToPointV(), pts[2].ToPointV());
        return null;
    }

    /// <summary>
    /// There is nothing to release, since all the matrix state sits in _data.
    /// </summary>
    public void Dispose()
    {
    }

    /// <summary>
    /// Writes the six values in Elements order, each followed by a comma, the last one too.
    /// </summary>
    public override string ToString()
    {
        return $"{Formatter.Format(_data.ScaleX)},{Formatter.Format(_data.ShearY)},{Formatter.Format(_data.ShearX)},{Formatter.Format(_data.ScaleY)},{Formatter.Format(_data.OffsetX)},{Formatter.Format(_data.OffsetY)},";
    }

    public double OffsetX => _data.OffsetX;

    public double OffsetY => _data.OffsetY;

    public double[] Elements => new double[] { _data.ScaleX, _data.ShearY, _data.ShearX, _data.ScaleY, _data.OffsetX, _data.OffsetY };

    public bool IsIdentity => _data.IsFlipped();

    public bool IsInvertible => _data.IsInvertible();

    public Matrix Clone()
    {
        return new Matrix(_data);
    }

    /// <summary>
    /// A null or non-Matrix argument is unequal. Otherwise the result is whatever HasSameTransform
    /// decides for the two _data values.
    /// </summary>
    public override bool Equals(object obj)
    {
        var m = obj as Matrix;
        if (m == null)
            return false;
        else return _data.HasSameTransform(ref m._data);
    }

    /// <summary>
    /// Folds the six values in Elements order, starting from 713 and multiplying by 23 before
    /// adding each next term.
    /// </summary>
    public override int GetHashCode()
    {
        return (((((713 + _data.ScaleX.GetHashCode()) * 23 + _data.ShearY.GetHashCode()) * 23 + _data.ShearX.GetHashCode()) * 23 + _data.ScaleY.GetHashCode()) * 23 + _data.OffsetX.GetHashCode()) * 23 + _data.OffsetY.GetHashCode();
    }

    public void TransformPoints(Point[] pts)
    {
        if (pts == null)
            throw new ArgumentNullException(nameof(pts));

        for (int i = 0; i < pts.Length; i += 1)
        {
            // Math.Round rounds halves to even by default, so a mapped 2.5 becomes 2 and 3.5
            // becomes 4 before the cast to int.
            _data.TransformPointInt(pts[i].X, pts[i].Y, out var x, out var y);
            pts[i].X = (int)Math.Round(x);
            pts[i].Y = (int)Math.Round(y);
        }
    }

    public void TransformPoints(PointF[] pts)
    {
        if (pts == null)
            throw new ArgumentNullException(nameof(pts));

        for (int i = 0; i < pts.Length; i += 1)
        {
            _data.TransformPointDouble(pts[i].X, pts[i].Y, out var x, out var y);
            pts[i].X = x;
            pts[i].Y = y;
        }
    }

    public void TransformVectors(Point[] pts)
    {
        if (pts == null)
            throw new ArgumentNullException(nameof(pts));

        for (int i = 0; i < pts.Length; i += 1)
        {
            _data.TransformVectorInt(pts[i].X, pts[i].Y, out var x, out var y);
            pts[i].X = (int)Math.Round(x);
            pts[i].Y = (int)Math.Round(y);
        }
    }

    public void TransformVectors(PointF[] pts)
    {
        if (pts == null)
            throw new ArgumentNullException(nameof(pts));

        for (int i = 0; i < pts.Length; i += 1)
        {
            _data.TransformVectorDouble(pts[i].X, pts[i].Y, out var x, out var y);
            pts[i].X = x;
            pts[i].Y = y;
        }
    }

    /// <summary>
    /// Works only as an alias of TransformVectors for integer points, with the same rounding.
    /// </summary>
    public void VectorTransformPoints(Point[] pts)
    {
        TransformVectors(pts);
    }

    public void Reset()
    {
        _data.SetIdentity();
    }

    /// <summary>
    /// Inverts the current matrix
    /// </summary>
    /// <exception cref="InvalidOperationException">Thrown if the matrix is non-invertible.  Check the Matrix.IsInvertible property before calling Invert()</exception>
    public void Invert()
    {
        if (_data.TryInvert() == false)
            throw new System.InvalidOperationException(SG.IG_MATRIX_INVERSION_FAILED);
    }

    public void Multiply(Matrix matrix)
    {
        _data.AppendMatrix(ref matrix._data);
    }

    public void Multiply(Matrix matrix, MatrixOrder order)
    {
        // Prepend calls AppendMatrix and Append calls PrependMatrix. Any value outside those two
        // enum members throws InvalidEnumArgumentException.
        switch (order)
        {
            case MatrixOrder.Prepend:
                _data.AppendMatrix(ref matrix._data);
                break;

            case MatrixOrder.Append:
                _data.PrependMatrix(ref matrix._data);
                break;

            default:
                throw new InvalidEnumArgumentException();
        }
    }

    /// <summary>
    /// Calls SetTranslation like the Prepend branch below, whereas Append goes to
    /// AffineMatrix2.Translate.
    /// </summary>
    public void Translate(double offsetX, double offsetY)
    {
        _data.SetTranslation(offsetX, offsetY);
    }

    public void Translate(double offsetX, double offsetY, MatrixOrder order)
    {
        switch (order)
        {
            case MatrixOrder.Prepend:
                _data.SetTranslation(offsetX, offsetY);
                break;
            case MatrixOrder.Append:
                _data.Translate(offsetX, offsetY);
                break;
            default:
                throw new InvalidEnumArgumentException();
        }
    }

    public void Scale(double scaleX, double scaleY)
    {
        _data.ScaleLocal(scaleX, scaleY);
    }

    /// <summary>
    /// Prepend scales through ScaleLocal and Append through ScaleAll. An undefined order throws.
    /// </summary>
    public void Scale(double scaleX, double scaleY, MatrixOrder order)
    {
        switch (order)
        {
            case MatrixOrder.Prepend:
                _data.ScaleLocal(scaleX, scaleY);
                break;
            case MatrixOrder.Append:
                _data.ScaleAll(scaleX, scaleY);
                break;
            default:
                throw new InvalidEnumArgumentException();
        }
    }

    public void Shear(double shearX, double shearY)
    {
        _data.ApplySkew(shearX, shearY);
    }

    public void Shear(double shearX, double shearY, MatrixOrder order)
    {
        switch (order)
        {
            case MatrixOrder.Prepend:
                _data.ApplySkew(shearX, shearY);
                break;
            case MatrixOrder.Append:
                _data.ApplySkewWithOffset(shearX, shearY);
                break;
            default:
                throw new InvalidEnumArgumentException();
        }
    }

    /// <summary>
    /// angle is taken in degrees and passed through MathUtil.DegreesToRadians before reaching
    /// _data.
    /// </summary>
    public void Rotate(double angle)
    {
        _data.Rotate(MathUtil.DegreesToRadians(angle));
    }

    public void Rotate(double angle, MatrixOrder order)
    {
        switch (order)
        {
            case MatrixOrder.Prepend:
                _data.Rotate(MathUtil.DegreesToRadians(angle));
                break;
            case MatrixOrder.Append:
                _data.RotateWithOffset(MathUtil.DegreesToRadians(angle));
                break;
            default:
                throw new InvalidEnumArgumentException();
        }
    }

    /// <summary>
    /// pt is the centre of rotation, and its X and Y go to PreRotateAbout, as in the Prepend branch
    /// of the overload below.
    /// </summary>
    public void RotateAt(double angle, PointF pt)
    {
        _data.PreRotateAbout(MathUtil.DegreesToRadians(angle), pt.X, pt.Y);
    }

    public void RotateAt(double angle, PointF pt, MatrixOrder order)
    {
        switch (order)
        {
            case MatrixOrder.Prepend:
                _data.PreRotateAbout(MathUtil.DegreesToRadians(angle), pt.X, pt.Y);
                break;
            case MatrixOrder.Append:
                _data.RotateAboutPoint(MathUtil.DegreesToRadians(angle), pt.X, pt.Y);
                break;
            default:
                throw new InvalidEnumArgumentException();
        }
    }
}

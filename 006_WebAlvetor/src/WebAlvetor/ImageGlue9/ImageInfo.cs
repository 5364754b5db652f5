using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace WebAlvetor.ImageGlue9;

/// <summary>
/// A class that wraps an <see cref="Image"/> instance
/// with additional support for multiframe (page) images.
/// </summary>
/// <remarks>
/// <para>Instances of this class are immutable. To modify an image, you must call one of the methods 
/// that return a new instance of <see cref="ImageInfo"/>, e.g. <see cref="Image.Crop(Rectangle)">Crop.</see></para>
/// </remarks>
public class ImageInfo
{
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  internal Image _img;

  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  internal Bitmap _bm;

  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  internal Image.FrameState _frame;

  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  internal GraphicsPath _clip;

  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  bool? _isRaster;

  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  bool? _isRasterRotated;

  ImageInfo() { }

  /// <summary>
  /// Initializes a new instance of the <see cref="ImageInfo"/> class.
  /// </summary>
  /// <param name="image">The image to wrap.</param>
  /// <remarks>
  /// The received image is wrapped, hence the lifetime of the <paramref name="image"/> parameter should
  /// be controlled by the newly created <see cref="ImageInfo"/> instance. 
  /// If necessary <b>Clone</b> or <b>Dispose</b> the <paramref name="image"/> parameter so it can be
  /// deallocated on its own time.
  /// </remarks>
  public ImageInfo(Image image)
  {
    // A null image throws NullReferenceException with a message, not ArgumentNullException.
    if (image == null)
      throw new NullReferenceException(S.imageNull_);

    _img = image;
    // An Image that is not a Bitmap leaves _bm and _frame null. ClippingPath is then null, and
    // IsRaster and IsRasterRotated are false.
    _bm = image as Bitmap;
    _frame = _bm?.GetFrame();
    _clip = null;
    _isRaster = null;
    _isRasterRotated = null;
  }

  /// <summary>
  /// Gets a <see cref="GraphicsPath"/> defining the current clip path. 
  /// </summary>
  /// <value>This can be null if no clipping path is present in the underlying image content.</value>
  public GraphicsPath ClippingPath
  {
    get
    {
      // The clip path is rebuilt on every read while the frame has path text, so each read returns
      // a new GraphicsPath. If the text is empty or whitespace, whatever _clip already holds is
      // returned.
      if (_frame != null && _frame.clippingPathString != null)
      {
        var path = _frame.clippingPathString;
        if (!String.IsNullOrWhiteSpace(path))
        {
          int imgW = _frame.info.Width, imgH = _frame.info.Height;
          // Maps unit coordinates onto image pixels and flips y so the origin is at the top. For
          // example, with a width of 200 and a height of 100, the point (0.5, 0.25) maps to (100,
          // 75).
          var zeroMatrix = new AffineMatrix2(imgW, 0, 0, -imgH, 0, imgH);
          _clip = new GraphicsPath();
          ArrayAtom cgp = ArrayAtom.FromText(path);
          // The parse position starts at the beginning of the parsed path array.
          int mpos = 0;
          PageRenderer2.DrawPath<int, GeometryPath>(ref mpos, ref _clip._path, zeroMatrix, cgp);
        }
      }
      return _clip;
    }
  }

  /// <summary>
  /// Determines whether or not the current <see cref="ImageInfo"/> content is purely raster, meaning
  /// each page of the image is a single <see cref="ImageElement"/>.
  /// </summary>
  /// <value><b>true</b> if the image is purely raster, otherwise <b>false</b></value>
  public bool IsRaster
  {
    get
    {
      // The result is computed once and cached, because rendering the page is costly. Later reads
      // reuse the first answer.
      if (_isRaster == null)
      {
        var page = _bm?.GetCurrentPage();
        // No page gives false, never an exception.
        _isRaster = page?.RenderPage(false) != null;
      }
      return _isRaster.Value;
    }
  }

  /// <summary>
  /// Determines whether or not the current <see cref="ImageInfo"/> content is purely raster and
  /// has a rotation (or other matrix) applied to the image.
  /// </summary>
  /// <value><b>true</b> if the image is purely raster, otherwise <b>false</b></value>
  public bool IsRasterRotated
  {
    get
    {
      if (_isRasterRotated == null)
      {
        var page = _bm?.GetCurrentPage();
        // A plain raster page never counts as rotated. IsRaster is evaluated first and, when true,
        // skips the second render.
        _isRasterRotated = page != null && !IsRaster && page.RenderPage(true) != null;
      }
      return _isRasterRotated.Value;
    }
  }

  /// <summary>
  /// Gets the number of raster images in the current page and below.
  /// </summary>
  public int RasterImageCount { get; internal set; }
  /// <summary>
  /// Gets the number of distinct vector outlines in the current page and below.
  /// </summary>
  public int VectorImageCount { get; internal set; }
  /// <summary>
  /// Gets the number of painted paths in the current page and below.
  /// </summary>
  public int PathPaintCount { get; internal set; }
  /// <summary>
  /// Gets the number of clip paths in the current page and below.
  /// </summary>
  public int PathClipCount { get; internal set; }
  /// <summary>
  /// Gets the number of text objects in the current page and below.
  /// </summary>
  public int TextObjectCount { get; internal set; }
  /// <summary>
  /// Gets whether or not the current page inclues vector alpha.
  /// </summary>
  public bool HasVectorAlpha { get; internal set; }
  /// <summary>
  /// Gets whether or not the current page inclues raster alpha.
  /// </summary>
  public bool HasRasterAlpha { get; internal set; }
  /// <summary>
  /// Gets whether or not the current page inclues raster matte.
  /// </summary>
  public bool HasRasterMatte { get; internal set; }
  /// <summary>
  /// Gets the number of tiling patterns in the current page and below.
  /// </summary>
  public int TilingPatternCount { get; internal set; }
  /// <summary>
  /// Gets the number of shading patterns in the current page and below.
  /// </summary>
  public int ShadingPatternCount { get; internal set; }
  /// <summary>
  /// Gets the color profiles in the current page and below.
  /// </summary>
  public List<ColorProfile> ColorProfiles { get; internal set; }

  /// <summary>
  /// Performs detailed analysis of the current image page, otherwise without further cost.
  /// </summary>
  /// <param name="cancel">An optional delegate that can be used to cancel the operation.</param>
  public void Analyse(Func<bool> cancel)
  {
    // Analyse resets every count before scanning, so repeated calls do not add up. Without a page
    // they stay zero. ColorProfiles is not reset here.
    VectorImageCount = 0;
    PathPaintCount = 0;
    PathClipCount = 0;
    TextObjectCount = 0;
    HasVectorAlpha = false;
    HasRasterAlpha = false;
    HasRasterMatte = false;
    TilingPatternCount = 0;
    ShadingPatternCount = 0;
    RasterImageCount = 0;

    // The scanner fills the counters above on this instance and receives the cancel delegate.
    var d = new ImageInfoScanner(this, cancel);

    var page = _bm?.GetCurrentPage();
    if (page != null)
      d.ProcessPage(page);
  }
}

/// <summary>
/// Represents the fonts installed on the system.
/// </summary>
public class InstalledFontCollection : FontCollection
{
  /// <summary>
  /// Initializes a new instance of the <see cref="InstalledFontCollection"/> class.
  /// </summary>
  public InstalledFontCollection()
  {
    var fonts = new List<FontFamily>();
    var names = new HashSet<string>();

    // Each family name is tried only once. The name is recorded before the constructor runs, so a
    // family that fails is not retried for later faces.
    foreach (var hfont in InstalledFont.GetInstalledFonts())
    {
      if (!names.Contains(hfont.FamilyName))
      {
        names.Add(hfont.FamilyName);
        // A family that cannot be constructed is skipped, so Families lists only those that
        // loaded.
        try
        {
          var family = new FontFamily(hfont.FamilyName);
          fonts.Add(family);
        }
        catch
        {
        }
      }
    }

    Families = fonts.ToArray();
  }
}

/// <summary>
/// Encapsulates a 3x3 affine matrix that represents a geometric transform.
/// </summary>
public sealed class Matrix : IDisposable
{
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  internal AffineMatrix2 _affine;

  /// <summary>
  /// Initializes a new instance of the <see cref="Matrix"/> class.
  /// </summary>
  public Matrix()
  {
    // The struct field starts zeroed. ResetScale sets up the default transform.
    _affine.ResetScale();
  }

  internal Matrix(in AffineMatrix2 m)
  {
    _affine = m;
  }

  /// <summary>
  /// Initializes a new instance of the <see cref="Matrix"/> class.
  /// </summary>
  public Matrix(double m11, double m12, double m21, double m22, double dx, double dy)
  {
    // The argument order m11, m12, m21, m22, dx, dy is the same order that Elements and ToString
    // use.
    _affine.ScaleX = m11;
    _affine.ShearY = m12;
    _affine.ShearX = m21;
    _affine.ScaleY = m22;
    _affine.OffsetX = dx;
    _affine.OffsetY = dy;
  }

  /// <summary>
  /// Initializes a new instance of the <see cref="Matrix"/> class.
  /// </summary>
  public Matrix(Rectangle rect, Point[] pts) : this()
  {
    var result = InitMatrix(rect.ToRectVInt(), pts, nameof(pts), ref _affine);
    if (result != null)
      throw result;
  }

  /// <summary>
  /// Initializes a new instance of the <see cref="Matrix"/> class.
  /// </summary>
  public Matrix(RectangleF rect, PointF[] pts) : this()
  {
    var result = InitMatrix(rect.ToRectV(), pts, nameof(pts), ref _affine);
    if (result != null)
      throw result;
  }

  /// <summary>
  /// Returns the exception instead of throwing it, so callers decide how to raise it. Only the
  /// first three points are used, and extra points are ignored.
  /// </summary>
  internal static Exception InitMatrix(Margins rect, Point[] pts, string paramName, ref AffineMatrix2 matrix)
  {
    if (pts == null)
      return new ArgumentNullException(paramName);

    // Fewer than three points cannot define a parallelogram.
    if (pts.Length < 3)
      return new ArgumentException(S.unexpectedLength_);

    matrix.InitFromFrame(rect, pts[0].ToPointVInt(), pts[1].ToPointVInt(), pts[2].ToPointVInt());
    return null;
  }

  internal static Exception InitMatrix(RectangleD rect, PointF[] pts, string paramName, ref AffineMatrix2 matrix)
  {
    if (pts == null)
      return new ArgumentNullException(paramName);

    if (pts.Length < 3)
      return new ArgumentException(S.unexpectedLength_);

    matrix.InitFromBounds(rect, pts[0].ToPointV(), pts[1].ToPointV(), pts[2].ToPointV());
    return null;
  }

  /// <summary>
  /// Releases all resources used by this <see cref="Matrix"/>.
  /// </summary>
  public void Dispose()
  {
  }

  /// <summary>
  /// Returns a <see cref="System.String"/> that represents the current <see cref="Matrix"/>.
  /// </summary>
  /// <returns>
  /// A <see cref="System.String"/> that represents this instance.
  /// </returns>
  public override string ToString() => $"{Formatter.Format(_affine.ScaleX)},{Formatter.Format(_affine.ShearY)},{Formatter.Format(_affine.ShearX)},{Formatter.Format(_affine.ScaleY)},{Formatter.Format(_affine.OffsetX)},{Formatter.Format(_affine.OffsetY)},";

  /// <summary>
  /// Gets the x translation value (the dx value, or the element in the third row and first column) of this <see cref="Matrix"/>.
  /// </summary>
  public double OffsetX
  {
    get
    {
      return _affine.OffsetX;
    }
  }

  /// <summary>
  /// Gets the y translation value (the dy value, or the element in the third row and second column) of this <see cref="Matrix"/>.
  /// </summary>
  public double OffsetY
  {
    get
    {
      return _affine.OffsetY;
    }
  }

  /// <summary>
  /// Gets the elements of this <see cref="Matrix"/>.
  /// </summary>
  public double[] Elements
  {
    get
    {
      // Six values: the two rows of the linear part, then the translation.
      return [_affine.ScaleX, _affine.ShearY, _affine.ShearX, _affine.ScaleY, _affine.OffsetX, _affine.OffsetY];
    }
  }

  /// <summary>
  /// Gets a Boolean value that indicates whether this <see cref="Matrix"/> is the identity matrix.
  /// </summary>
  public bool IsIdentity
  {
    get
    {
      return _affine.IsFlipped();
    }
  }

  /// <summary>
  /// Gets a Boolean value that indicates whether this <see cref="Matrix"/> is invertible.
  /// </summary>
  public bool IsInvertible
  {
    get
    {
      return _affine.IsInvertible();
    }
  }

  /// <summary>
  /// Creates an exact copy of the current matrix.
  /// </summary>
  /// <returns>An identical copy of the matrix.</returns>
  public Matrix Clone()
  {
    // The affine struct is copied by value, so the clone and the original change independently.
    return new Matrix(in _affine);
  }

  /// <summary>
  /// Determines whether the specified object is equal to the current matrix.
  /// </summary>
  /// <param name="obj">The object being compared to the current matrix object.</param>
  /// <returns><b>true</b> if the object is a <see cref="Matrix"/> equivalent to the current matrix, otherwise, <b>false</b>.</returns>
  public override bool Equals(object obj)
  {
    var other = obj as Matrix;
    if (other == null)
      return false;

    // Equality is decided by the transform comparison. Any object that is not a Matrix, including
    // null, is unequal.
    return _affine.HasSameTransform(ref other._affine);
  }

  /// <summary>
  /// Calculates a unique hash code for the current matrix.
  /// </summary>
  /// <returns>A 32-bit signed integer hash code for the matrix.</returns>
  public override int GetHashCode()
  {
    unchecked
    {
      // Hashes the six elements in Elements order, using a seed and multiplier. unchecked lets the
      // product wrap instead of throwing.
      int result = 713 + _affine.ScaleX.GetHashCode();
      result = result * 23 + _affine.ShearY.GetHashCode();
      result = result * 23 + _affine.ShearX.GetHashCode();
      result = result * 23 + _affine.ScaleY.GetHashCode();
      result = result * 23 + _affine.OffsetX.GetHashCode();
      result = result * 23 + _affine.OffsetY.GetHashCode();
      return result;
    }
  }

  /// <summary>
  /// Applies the affine transformation represented by the current matrix to an array of <see cref="Point"/> structs.
  /// </summary>
  /// <param name="pts">An array that contains the points to be transformed.</param>
  public void TransformPoints(Point[] pts)
  {
    if (pts == null)
      throw new ArgumentNullException(S.nullPoints_);

    for (int ipt = 0; ipt < pts.Length; ++ipt)
    {
      // Points are changed in place. Math.Round uses banker's rounding here, so 2.5 becomes 2 and
      // 3.5 becomes 4.
      _affine.TransformPointInt(pts[ipt].X, pts[ipt].Y, out var x, out var y);
      pts[ipt].X = (int)Math.Round(x);
      pts[ipt].Y = (int)Math.Round(y);
    }
  }

  /// <summary>
  /// Applies the affine transformation represented by the current matrix to an array of <see cref="PointF"/> structs.
  /// </summary>
  /// <param name="pts">An array that contains the points to be transformed.</param>
  public void TransformPoints(PointF[] pts)
  {
    if (pts == null)
      throw new ArgumentNullException(S.nullPoints_);

    for (int ipt = 0; ipt < pts.Length; ++ipt)
    {
      // Changed in place, with no rounding for float points.
      _affine.TransformPointDouble(pts[ipt].X, pts[ipt].Y, out var x, out var y);
      pts[ipt].X = x;
      pts[ipt].Y = y;
    }
  }

  /// <summary>
  /// Applies the vector transformation represented by the current matrix to an array of <see cref="Point"/> structs.
  /// </summary>
  /// <param name="pts">An array that contains the points to be transformed.</param>
  /// <remarks>Skips the translation portion of the transform.</remarks>
  public void TransformVectors(Point[] pts)
  {
    if (pts == null)
      throw new ArgumentNullException(S.nullVectors_);

    for (int ipt = 0; ipt < pts.Length; ++ipt)
    {
      // Translation is left out, so a pure offset matrix leaves vectors unchanged.
      _affine.TransformVectorInt(pts[ipt].X, pts[ipt].Y, out var x, out var y);
      pts[ipt].X = (int)Math.Round(x);
      pts[ipt].Y = (int)Math.Round(y);
    }
  }

  /// <summary>
  /// Applies the vector transformation represented by the current matrix to an array of <see cref="PointF"/> structs.
  /// </summary>
  /// <param name="pts">An array that contains the points to be transformed.</param>
  /// <remarks>Skips the translation portion of the transform.</remarks>
  public void TransformVectors(PointF[] pts)
  {
    if (pts == null)
      throw new ArgumentNullException(S.nullPoints_);

    for (int ipt = 0; ipt < pts.Length; ++ipt)
    {
      _affine.TransformVectorDouble(pts[ipt].X, pts[ipt].Y, out var x, out var y);
      pts[ipt].X = x;
      pts[ipt].Y = y;
    }
  }

  /// <summary>
  /// Applies only the rotation and scale elements of the affine transformation represented by the current matrix to an array of <see cref="Point"/> structs.
  /// </summary>
  /// <param name="pts">An array that contains the points to be transformed.</param>
  public void VectorTransformPoints(Point[] pts)
  {
    // Same effect as TransformVectors.
    TransformVectors(pts);
  }

  /// <summary>
  /// Resets this <see cref="Matrix"/> to the identity matrix.
  /// </summary>
  public void Reset()
  {
    _affine.SetIdentity();
  }

  /// <summary>
  /// Inverts this <see cref="Matrix"/>.
  /// </summary>
  public void Invert()
  {
    // A matrix that cannot be inverted throws and keeps its current values.
    if (!_affine.TryInvert())
      throw new InvalidOperationException(S.badTransform_);
  }

  /// <summary>
  /// Multiplies this <see cref="Matrix"/> by the specified <see cref="Matrix"/>.
  /// </summary>
  public void Multiply(Matrix matrix)
  {
    _affine.AppendMatrix(ref matrix._affine);
  }

  /// <summary>
  /// Multiplies this <see cref="Matrix"/> by the specified <see cref="Matrix"/> in the specified order.
  /// </summary>
  public void Multiply(Matrix matrix, MatrixOrder order)
  {
    // Any order value other than Prepend or Append throws InvalidEnumArgumentException. The same
    // holds for each ordered overload below.
    switch (order)
    {
      case MatrixOrder.Prepend:
        _affine.AppendMatrix(ref matrix._affine);
        break;
      case MatrixOrder.Append:
        _affine.PrependMatrix(ref matrix._affine);
        break;
      default:
        throw new System.ComponentModel.InvalidEnumArgumentException();
    }
  }

  /// <summary>
  /// Applies the specified translation vector to this <see cref="Matrix"/> by prepending the translation vector.
  /// </summary>
  /// <remarks>The operation is equivalent to: translateMatrix * thisMatrix</remarks>
  public void Translate(double offsetX, double offsetY)
  {
    _affine.SetTranslation(offsetX, offsetY);
  }

  /// <summary>
  /// Applies the specified translation vector (offsetX, offsetY) to this <see cref="Matrix"/> in the specified order.
  /// </summary>
  public void Translate(double offsetX, double offsetY, MatrixOrder order)
  {
    switch (order)
    {
      case MatrixOrder.Prepend:
        _affine.SetTranslation(offsetX, offsetY);
        break;
      case MatrixOrder.Append:
        _affine.Translate(offsetX, offsetY);
        break;
      default:
        throw new System.ComponentModel.InvalidEnumArgumentException();
    }
  }

  /// <summary>
  /// Applies the specified scale vector to this <see cref="Matrix"/> by prepending the scale vector.
  /// </summary>
  /// <remarks>The operation is equivalent to: scaleMatrix * thisMatrix</remarks>
  public void Scale(double scaleX, double scaleY)
  {
    _affine.ScaleLocal(scaleX, scaleY);
  }

  /// <summary>
  /// Applies the specified scale vector (scaleX, scaleY) to this Matrix in the specified order.
  /// </summary>
  public void Scale(double scaleX, double scaleY, MatrixOrder order)
  {
    switch (order)
    {
      case MatrixOrder.Prepend:
        _affine.ScaleLocal(scaleX, scaleY);
        break;
      case MatrixOrder.Append:
        _affine.ScaleAll(scaleX, scaleY);
        break;
      default:
        throw new System.ComponentModel.InvalidEnumArgumentException();
    }
  }

  /// <summary>
  /// Applies the specified shear vector to this <see cref="Matrix"/> by prepending the shear vector.
  /// </summary>
  /// <remarks>The operation is equivalent to: shearMatrix * thisMatrix</remarks>
  public void Shear(double shearX, double shearY)
  {
    _affine.ApplySkew(shearX, shearY);
  }

  /// <summary>
  /// Applies the specified shear vector (shearX, shearY) to this <see cref="Matrix"/> in the specified order.
  /// </summary>
  public void Shear(double shearX, double shearY, MatrixOrder order)
  {
    switch (order)
    {
      case MatrixOrder.Prepend:
        _affine.ApplySkew(shearX, shearY);
        break;
      case MatrixOrder.Append:
        _affine.ApplySkewWithOffset(shearX, shearY);
        break;
      default:
        throw new System.ComponentModel.InvalidEnumArgumentException();
    }
  }

  /// <summary>
  /// Applies the specified rotation to this <see cref="Matrix"/> by prepending the rotation.
  /// </summary>
  /// <remarks>The operation is equivalent to: rotateMatrix * thisMatrix</remarks>
  public void Rotate(double angle)
  {
    // Angles are given in degrees and converted to radians.
    _affine.Rotate(MathUtil.DegreesToRadians(angle));
  }

  /// <summary>
  /// Applies the specified rotation to this <see cref="Matrix"/> in the specified order.
  /// </summary>
  public void Rotate(double angle, MatrixOrder order)
  {
    switch (order)
    {
      case MatrixOrder.Prepend:
        _affine.Rotate(MathUtil.DegreesToRadians(angle));
        break;
      case MatrixOrder.Append:
        _affine.RotateWithOffset(MathUtil.DegreesToRadians(angle));
        break;
      default:
        throw new System.ComponentModel.InvalidEnumArgumentException();
    }
  }

  /// <summary>
  /// Applies a rotation around the specified point, by prepending the rotation to this matrix.
  /// </summary>
  /// <remarks>The operation is equivalent to: (-pt) * rotateMatrix * pt * thisMatrix</remarks>
  public void RotateAt(double angle, PointF pt)
  {
    // The angle is in degrees, and the rotation is about pt, not the origin.
    _affine.PreRotateAbout(MathUtil.DegreesToRadians(angle), pt.X, pt.Y);
  }

  /// <summary>
  /// Applies a rotation around the specified point, in the specified order.
  /// </summary>
  public void RotateAt(double angle, PointF pt, MatrixOrder order)
  {
    switch (order)
    {
      case MatrixOrder.Prepend:
        _affine.PreRotateAbout(MathUtil.DegreesToRadians(angle), pt.X, pt.Y);
        break;
      case MatrixOrder.Append:
        _affine.RotateAboutPoint(MathUtil.DegreesToRadians(angle), pt.X, pt.Y);
        break;
      default:
        throw new System.ComponentModel.InvalidEnumArgumentException();
    }
  }
}

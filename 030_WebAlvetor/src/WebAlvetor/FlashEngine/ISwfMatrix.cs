/*
 * Read-only 2D transform: raw translate, scale and rotate-skew terms, separate XScale, YScale and
 * Rotation values, identity and invertibility checks, and point transformation.
 */
#region Using Directives

using System.Drawing.Drawing2D;

#endregion Using Directives

namespace WebAlvetor.FlashEngine
{
  internal interface ISwfMatrix
  {
    #region Interface

    #region Methods

    /// <summary>
    /// Gives the engine's double MatrixD or a GDI+ Drawing2D Matrix, whose elements are
    /// single-precision floats.
    /// </summary>
    MatrixD ToMatrixD();
    Matrix ToMatrix();
    #endregion Methods

    #region Properties

    bool IsIdentity
    {
      get;
    }

    bool IsInvertible
    {
      get;
    }

    /// <summary>
    /// Writes the transformed point to the out parameters rather than returning it.
    /// </summary>
    void TransformPoint(double x, double y, out double outX, out double outY);

    double TranslateX
    {
      get;
    }

    double TranslateY
    {
      get;
    }

    double ScaleX
    {
      get;
    }

    double ScaleY
    {
      get;
    }

    double RotateSkew0
    {
      get;
    }

    double RotateSkew1
    {
      get;
    }

    double XScale
    {
      get;
    }

    double YScale
    {
      get;
    }

    double Rotation
    {
      get;
    }
    #endregion Properties
    #endregion Interface
  }
}

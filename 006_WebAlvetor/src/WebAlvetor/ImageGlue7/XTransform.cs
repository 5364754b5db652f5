using System.ComponentModel;
using System.Drawing.Drawing2D;
using WebAlvetor.ImageGlue.Internal;

namespace WebAlvetor.ImageGlue7
{

	/// <summary>
	/// A geometric transform on a canvas.
	/// </summary>
	/// 
	[Category("Component")]
	[Description("A geometric transformation on a canvas.")]
  [System.Diagnostics.DebuggerDisplayAttribute("{String}")]
  public sealed class XTransform : System.IDisposable, System.ICloneable
	{

		#region Properties
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    bool mMirrorToPDF;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		AffineTransform mTransform = new AffineTransform();
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    AffineTransform mPdfTransform = new AffineTransform();
		#endregion
		
		#region Constructors

		/// <summary>
		/// XTransform Constructor.
		/// </summary>
		/// 
		[Category("Operation")]
		[Description("XTransform Constructor.")]
		public XTransform()
		{
      mTransform.Units = AffineTransform.AngleUnit.Degrees;
      mPdfTransform.Units = AffineTransform.AngleUnit.Degrees;
		}

    /// <summary>
    /// Dispose.
    /// </summary>
    /// 
    public void Dispose()
    {
      if (mTransform != null)
      {
        mTransform.Dispose();
        mTransform = null;
      }
      if (mPdfTransform != null)
      {
        mPdfTransform.Dispose();
        mPdfTransform = null;
      }
    }
    #endregion

		#region Operations

		/// <summary>
		/// Make a deep copy of this object.
		/// </summary>
		/// 
    [Category("Operation")]
    [Description("Make a deep copy of this object.")]
    public object Clone()
		{
			XTransform newTransform = new XTransform();
      newTransform.MirrorToPDF = this.MirrorToPDF;
      // The PDF transform is copied only when mirroring, because it is not kept up to date
      // otherwise.
      newTransform.String = this.String;
      
			if (this.MirrorToPDF)
      {
        newTransform.mPdfTransform.StringForm = mPdfTransform.StringForm;
      }
      
			return newTransform;
		}

		/// <summary>
		/// Returns a string representation of the object.
		/// </summary>
		/// 
    [Category("Operation")]
    [Description("Returns a string representation of the object.")]
    public override string ToString()
		{
      return mTransform.ToString();
		}

		/// <summary>
		/// Reset to the identity.
		/// </summary>
		/// 
    [Category("Operation")]
    [Description("Reset to the identity.")]
    public void Reset()
		{
      mTransform.Reset();
      if (this.MirrorToPDF)
      {
        mPdfTransform.Reset();
      }
		}

		/// <summary>
		/// Invert the transform.
		/// </summary>
		/// 
    [Category("Operation")]
    [Description("Invert the transform.")]
    public void Invert()
		{
      mTransform.Invert();
      if (this.MirrorToPDF)
      {
        mPdfTransform.Invert();
      }
		}

		/// <summary>
		/// Translate horizontally and vertically.
		/// </summary>
		/// 
    [Category("Operation")]
    [Description("Translate horizontally and vertically.")]
    public void Translate(double x, double y)
		{
      mTransform.Translate(x, y);
      if (this.MirrorToPDF)
      {
        mPdfTransform.Translate(CoordinateTransform.PassX(x), CoordinateTransform.NegateY(y));
      }
		}

		/// <summary>
		/// Rotate about the origin.
		/// </summary>
		/// 
		/// <param name="angle">The rotation angle about the anchor.</param>
		/// 
    [Category("Operation")]
    [Description("Rotate about the origin.")]
    public void Rotate(double angle)
		{
			this.Rotate(angle, 0, 0);
		}

		/// <summary>
		/// Rotate about a locked anchor point.
		/// </summary>
		/// 
		/// <param name="anchorX">The X coordinate of the rotation anchor.</param>
		/// <param name="anchorY">The Y coordinate of the rotation anchor.</param>
		/// <param name="angle">The rotation angle about the anchor.</param>
		/// 
    [Category("Operation")]
    [Description("Rotate about a locked anchor point.")]
    public void Rotate(double angle, double anchorX, double anchorY)
		{
      mTransform.Rotate(angle, anchorX, anchorY);
      if (this.MirrorToPDF)
      {
        // The angle is negated because the document Y axis points the other way, so the same
        // visual rotation has the opposite sign.
        mPdfTransform.Rotate(-angle, CoordinateTransform.TransformX(anchorX), CoordinateTransform.TransformY(anchorY));
      }
		}

		/// <summary>
		/// Scale about the origin.
		/// </summary>
		/// 
		/// <param name="scaleX">Horizontal scaling factor.</param>
		/// <param name="scaleY">Vertical scaling factor.</param>
		/// 
    [Category("Operation")]
    [Description("Scale about the origin.")]
    public void Magnify(double scaleX, double scaleY)
		{
			this.Magnify(scaleX, scaleY, 0, 0);
		}

		/// <summary>
		/// Scale about a locked anchor point.
		/// </summary>
		/// 
		/// <param name="scaleX">Horizontal scaling factor.</param>
		/// <param name="scaleY">Vertical scaling factor.</param>
		/// <param name="anchorX">The X coordinate of the scaling anchor.</param>
		/// <param name="anchorY">The Y coordinate of the scaling anchor.</param>
		/// 
    [Category("Operation")]
    [Description("Scale about a locked anchor point.")]
    public void Magnify(double scaleX, double scaleY, double anchorX, double anchorY)
		{
      mTransform.Magnify(scaleX, scaleY, anchorX, anchorY);
      if (this.MirrorToPDF)
      {
        mPdfTransform.Magnify(CoordinateTransform.Identity(scaleX), CoordinateTransform.Identity(scaleY), CoordinateTransform.TransformX(anchorX), CoordinateTransform.TransformY(anchorY));
      }
		}

		/// <summary>
		/// Skew horizontally and vertically about the origin.
		/// </summary>
		/// 
		/// <param name="skewX">The horizontal skew angle.</param>
		/// <param name="skewY">The vertical skew angle.</param>
		/// 
    [Category("Operation")]
    [Description("Skew horizontally and vertically about the origin.")]
    public void Skew(double skewX, double skewY)
		{
			this.Skew(skewX, skewY, 0, 0);
		}

		/// <summary>
		/// Skew horizontally and vertically about a locked anchor point.
		/// </summary>
		/// 
		/// <param name="anchorX">The X coordinate of the skew anchor.</param>
		/// <param name="anchorY">The Y coordinate of the skew anchor.</param>
		/// <param name="skewX">The horizontal skew angle.</param>
		/// <param name="skewY">The vertical skew angle.</param>
		/// 
    [Category("Operation")]
    [Description("Skew horizontally and vertically about a locked anchor point.")]
    public void Skew(double skewX, double skewY, double anchorX, double anchorY)
		{
			// Only the PDF copy gets the negated angles, as in Rotate, since its Y axis points the
			// other way.
			mTransform.Skew(skewX, skewY, anchorX, anchorY);
      if (this.MirrorToPDF)
      {
        mPdfTransform.Skew(CoordinateTransform.Identity(-skewX), CoordinateTransform.Identity(-skewY), CoordinateTransform.TransformX(anchorX), CoordinateTransform.TransformY(anchorY));
      }
		}
		#endregion

		#region Public Accessors

		/// <summary>
		/// The transform as a string.
		/// </summary>
		/// 
    [Category("Settings")]
    [Description("The transform as a string.")]
    public string String
		{
			get 
			{
				return mTransform.StringForm;
			}
			set 
			{
				mTransform.StringForm = value;
			}
		}

    /// <summary>
    /// Whether the matrix is the identity matrix.
    /// </summary>
    /// 
    [Category("Settings")]
    [Description("Whether the matrix is the identity matrix.")]
    public bool IsIdentity
		{
			get 
			{
				double[] tMatrix = this.mTransform.Values;
				// Each matrix element is compared with a tolerance of 0.0001, so values left by
				// rounding after a transform and its inverse still count as identity.
				return (tMatrix[0] > 0.9999 && tMatrix[0] < 1.0001 &&
					tMatrix[1] > -0.0001 && tMatrix[1] < 0.0001 &&
					tMatrix[2] > -0.0001 && tMatrix[2] < 0.0001 &&
					tMatrix[3] > 0.9999 && tMatrix[3] < 1.0001 &&
					tMatrix[4] > -0.0001 && tMatrix[4] < 0.0001 &&
					tMatrix[5] > -0.0001 && tMatrix[5] < 0.0001);
			}
		}

    /// <summary>
    /// The transform as a .NET Matrix.
    /// </summary>
    /// 
    [Category("Settings")]
    [Description("The transform as a .NET Matrix.")]
    public Matrix Matrix
		{
			get 
			{
				return this.mTransform.Matrix;
			}
			set 
			{
				this.mTransform.Matrix = value;
			}
		}

    /// <summary>
    /// Combines this transform with inOther using the six element matrix product below. When
    /// mirroring, both must mirror so the PDF transform stays in step.
    /// </summary>
    internal void PreCombine(XTransform inOther)
		{
			PreCombine(mTransform, inOther.mTransform);
      if (this.MirrorToPDF)
      {
        if (!inOther.MirrorToPDF) { throw IGException.Create(ManifestStrings.ResolveString(-42340557)); }
        PreCombine(mPdfTransform, inOther.mPdfTransform);
      }
		}

    void PreCombine(AffineTransform inFirst, AffineTransform inSecond)
		{
			double[] firstMatrix = inFirst.Values;
			double[] secondMatrix = inSecond.Values;
			double[] result = new double[firstMatrix.Length];

			// The elements are in the order a, b, c, d, e, f; the result maps points through
			// inSecond first and then inFirst.
			result[0] = firstMatrix[0] * secondMatrix[0] + firstMatrix[2] * secondMatrix[1];
			result[1] = firstMatrix[1] * secondMatrix[0] + firstMatrix[3] * secondMatrix[1];
			result[2] = firstMatrix[0] * secondMatrix[2] + firstMatrix[2] * secondMatrix[3];
			result[3] = firstMatrix[1] * secondMatrix[2] + firstMatrix[3] * secondMatrix[3];
			result[4] = secondMatrix[4] * firstMatrix[0] + secondMatrix[5] * firstMatrix[2] + firstMatrix[4];
			result[5] = secondMatrix[4] * firstMatrix[1] + secondMatrix[5] * firstMatrix[3] + firstMatrix[5];

      inFirst.Values = result;
		}

    internal void Map(BoundingBox inRect, BoundingBox outRect)
		{
			XRect2 srcPoints = new XRect2(inRect.GetString());
			XRect2 dstPoints = new XRect2(outRect.GetString());
      mTransform.TransformRectTo(srcPoints.Left, srcPoints.Bottom, srcPoints.Right, srcPoints.Top, dstPoints);
			outRect.Parse(dstPoints.Text);
			srcPoints.Dispose();
			dstPoints.Dispose();
		}

    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal bool IsZero
    {
      get
      {
        // Maps a 100 by 100 box and treats the transform as degenerate if it collapses the box to
        // zero width or height. The identity is never zero.
        if (!this.IsIdentity)
        {
          BoundingBox xRect = new BoundingBox(100.0, 100.0);
          BoundingBox xTransformedRect = new BoundingBox();
          this.Map(xRect, xTransformedRect);
          return xTransformedRect.GetLeft() == xTransformedRect.GetRight() || xTransformedRect.GetTop() == xTransformedRect.GetBottom();
        }
        return false;
      }
    }

    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal string PdfTransformString
    {
			get
			{
        return this.mPdfTransform.StringForm;
      }
    }

    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal bool MirrorToPDF
		{
			get
			{
        return this.mMirrorToPDF;
      }
			set
			{
				// Mirroring may only change while the transform is the identity; otherwise the two
				// transforms would start out of step.
				if (!this.IsIdentity) { throw IGException.Create(ManifestStrings.ResolveString(-42340588)); }
				this.mMirrorToPDF = value;
			}
		}
		#endregion
	}
}

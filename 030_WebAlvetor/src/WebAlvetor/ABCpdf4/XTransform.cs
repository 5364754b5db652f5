using System;
using System.ComponentModel;
using System.Security.Permissions;
using WebAlvetor.ABCpdf8.Internal;

namespace WebAlvetor.ABCpdf4
{
  /// <summary>
  /// XTransform class.
  /// </summary>
  [Description("XTransform class.")]
  [Category("Component")]
  internal class XTransform: IDisposable
  {
    private NTransform mTrans;
    /// <summary>
    /// When an owner is set, the native transform belongs to that owner and this wrapper never
    /// deletes it.
    /// </summary>
    private object mOwner;

    internal XTransform(NTransform inTrans, object inOwner)
    {
      mTrans = inTrans;
      mOwner = inOwner;
    }

    /// <summary>
    /// XTransform constructor.
    /// </summary>
    [Description("XTransform constructor.")]
    [Category("Settings")]
    public XTransform()
    {
      // This instance creates its own native transform and has no owner, so Dispose deletes it.
      mTrans = NTransform.New();
      mOwner = null;
    }
    /// <summary>
    /// XTransform destructor.
    /// </summary>
    [Description("XTransform destructor.")]
    [Category("Settings")]
    ~XTransform()
    {
      // Called from the finalizer with disposing false, and the same cleanup runs either way.
      Dispose(false);
    }
    /// <summary>
    /// Dispose of the XTransform.
    /// </summary>
    [Description("Dispose of the XTransform.")]
    [Category("Settings")]
    public void Dispose()
    {
      Dispose(true);
      // Once disposed there is nothing left for the finalizer to do.
      GC.SuppressFinalize(this);
    }
    /// <summary>
    /// Dispose of the XTransform.
    /// </summary>
    /// <param name="disposing">Whether to dispose of underlying resources.</param>
    [Description("Dispose of the XTransform.")]
    [Category("Settings")]
    protected virtual void Dispose(bool disposing)
    {
      // The handle is cleared after the first call, so calling Dispose again does nothing.
      if (!mTrans.IsNull)
      {
        // Only a transform this instance created is deleted; a borrowed one is just released.
        if (mOwner == null)
          mTrans.Delete();
        mTrans = default(NTransform);
      }
      mOwner = null;
      GC.KeepAlive(this);
    }
    /// <summary>
    /// A string representation of the transform.
    /// </summary>
    [Description("A string representation of the transform.")]
    [Category("Settings")]
    public override string ToString()
    {
      return String;
    }
    /// <summary>
    /// A string representation of the transform.
    /// </summary>
    [Description("A string representation of the transform.")]
    [Category("Settings")]
    public virtual string String
    {
    get
    {
      // Calls made after Dispose act on a default handle.
      string value = mTrans.String;
      GC.KeepAlive(this);
      return value;
    }
    set
    {
      mTrans.String = value;
      GC.KeepAlive(this);
    }
    }
    /// <summary>
    /// Reset to the identity.
    /// </summary>
    [Description("Reset to the identity.")]
    [Category("Settings")]
    public virtual void Reset()
    {
      mTrans.Reset();
      GC.KeepAlive(this);
    }
    /// <summary>
    /// Invert the transform.
    /// </summary>
    [Description("Invert the transform.")]
    [Category("Settings")]
    public virtual void Invert()
    {
      mTrans.Invert();
      GC.KeepAlive(this);
    }
    /// <summary>
    /// Translate horizontally and vertically.
    /// </summary>
    /// <param name="x">horizontal displacement.</param>
    /// <param name="y">vertical displacement.</param>
    [Description("Translate horizontally and vertically.")]
    [Category("Settings")]
    public virtual void Translate(double x, double y)
    {
      mTrans.Translate(x, y);
      GC.KeepAlive(this);
    }
    /// <summary>
    /// Rotate about a locked anchor point (angle in degrees).
    /// </summary>
    /// <param name="degrees">The anti-clockwise angle of rotation in degrees.</param>
    /// <param name="anchorX">The horizontal anchor point.</param>
    /// <param name="anchorY">The vertical anchor point.</param>
    [Description("Rotate about a locked anchor point (angle in degrees).")]
    [Category("Settings")]
    public virtual void Rotate(double degrees, double anchorX, double anchorY)
    {
      // The angle is in degrees and anticlockwise, and the rotation is applied about the anchor
      // point.
      mTrans.Rotate(degrees, anchorX, anchorY);
      GC.KeepAlive(this);
    }
    /// <summary>
    /// Scale about a locked anchor point.
    /// </summary>
    /// <param name="scaleX">The horizontal scale factor.</param>
    /// <param name="scaleY">The vertical scale factor.</param>
    /// <param name="anchorX">The horizontal anchor point.</param>
    /// <param name="anchorY">The vertical anchor point.</param>
    [Description("Scale about a locked anchor point.")]
    [Category("Settings")]
    public virtual void Magnify(double scaleX, double scaleY, double anchorX, double anchorY)
    {
      mTrans.Magnify(scaleX, scaleY, anchorX, anchorY);
      GC.KeepAlive(this);
    }
    /// <summary>
    /// Skew horizontally and vertically about a locked anchor point.
    /// </summary>
    /// <param name="skewX">The horizontal skew factor.</param>
    /// <param name="skewY">The vertical skew factor.</param>
    /// <param name="anchorX">The horizontal anchor point.</param>
    /// <param name="anchorY">The vertical anchor point.</param>
    [Description("Skew horizontally and vertically about a locked anchor point.")]
    [Category("Settings")]
    public virtual void Skew(double skewX, double skewY, double anchorX, double anchorY)
    {
      mTrans.Skew(skewX, skewY, anchorX, anchorY);
      GC.KeepAlive(this);
    }
    /// <summary>
    /// The point as a System.Drawing Matrix.
    /// </summary>
    [Description("The point as a System.Drawing Matrix.")]
    [Category("Settings")]
    public virtual System.Drawing.Drawing2D.Matrix Matrix
    {
      get
      {
        double m11 = 0;
        double m12 = 0;
        double m21 = 0;
        double m22 = 0;
        double dx = 0;
        double dy = 0;
        // Native values are doubles but Matrix stores floats, so precision is lost; for example,
        // 0.1 becomes about 0.100000001.
        mTrans.GetTransform(ref m11, ref m12, ref m21, ref m22, ref dx, ref dy);
        GC.KeepAlive(this);
        return new System.Drawing.Drawing2D.Matrix((float)m11, (float)m12, (float)m21, (float)m22, (float)dx, (float)dy);
      }
      set
      {
        // Elements are in the order m11, m12, m21, m22, dx, dy, matching the order used by the
        // getter.
        float[] elements = value.Elements;
        mTrans.SetTransform(elements[0], elements[1], elements[2], elements[3], elements[4], elements[5]);
        GC.KeepAlive(this);
      }
    }
  }
}

/*
 * Describes a layer's page, transform and bounds on top of a native handle, with bounds written
 * through a native helper. TransformedBounds maps the four corners of Bounds through Transform and
 * takes the rectangle enclosing the results, recomputed on each access.
 */
using System;
using System.ComponentModel;

[Category("Component")]
internal partial class LayerInfo2 : StreamObject, IEquatable<LayerInfo2> {
  internal LayerInfo2(NativeThingHandle handle, ObjectCollection collection): base(handle, collection) { }
  [Category("Settings")]
  [System.ComponentModel.Description("Test whether the two Pages are the same.")]
  public new bool Equals(LayerInfo2 other) => base.Equals(other);
  [Category("Settings")]
  [System.ComponentModel.Description("The Page on which the Layer is located")]
  public PageRef Page { get; }
  [Category("Settings")]
  [System.ComponentModel.Description("The transform which has been applied to the visible content.")]
  public AffineTransform Transform { get; }
  [Category("Settings")]
  [System.ComponentModel.Description("The transformed rect defining the bounds of the visible content on the page.")]
  public XRect2 TransformedBounds => XRect2.FromPoints(Transform.TransformPoints(Bounds.GetCorners()));
  [Category("Settings")]
  [System.ComponentModel.Description("The untransformed rect defining the bounds of the visible content on the page.")]
  public XRect2 Bounds { get { return GetBounds(); } set { if (value == null) throw new System.NullReferenceException(); SetBounds(value.Left, value.Bottom, value.Width, value.Height); } }
  /// <summary>
  /// GC.KeepAlive keeps this object reachable until the native call returns, so it cannot be
  /// finalized mid-call.
  /// </summary>
  internal void SetBounds(Double left, Double bottom, Double width, Double height) { ImageGlueHelpers2.SetLayerBounds(NativeBridge, left, bottom, width, height); System.GC.KeepAlive(this); }
}

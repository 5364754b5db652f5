/*
 * Gradient brush whose geometry, wrap mode, matrix, center color and end points live in a
 * GlyphState root held by the base Brush. The point-array and path constructors initialize that
 * root, set the wrap mode, and wrap the root's Transform and Outline in ColorArrayAdapter and
 * DoubleBufferHolder objects when they are present. The blend setters keep each wrapper field and
 * the matching root field in step. Colors stay in a managed array until Push copies them into the
 * root's Glyphs and flushes the linear blend's colors.
 */
using System;
using System.Diagnostics;
using WebAlvetor.ImageGlue9;

internal sealed class GradientBrush4 : Brush
{
   /// <summary>
   /// Wrapper over the root's Transform; it is null when the root has none.
   /// </summary>
   [DebuggerBrowsable(DebuggerBrowsableState.Never)]
   private ColorArrayAdapter _linearBlend;

   [DebuggerBrowsable(DebuggerBrowsableState.Never)]
   private DoubleBufferHolder _presetBlend;

   /// <summary>
   /// Held only on the managed side; Push is what hands it to the root.
   /// </summary>
   private Color[] _colors;

   internal GradientBrush4()
      : base(new GlyphState())
   {
   }

   public GradientBrush4(Point[] pts)
      : this(pts, WrapMode.Clamp)
   {
   }

   /// <summary>
   /// Integer points are converted to PointF first; the constructor forms without a mode default to
   /// Clamp.
   /// </summary>
   public GradientBrush4(Point[] pts, WrapMode mode)
      : this(PointF.FromArray(pts), mode)
   {
   }

   public GradientBrush4(PointF[] pts)
      : this(pts, WrapMode.Clamp)
   {
   }

   public GradientBrush4(PointF[] pts, WrapMode mode)
      : this()
   {
      // A gradient path needs at least two points, so zero or one point throws.
      if (pts.Length <= 1)
      {
         throw new ArgumentException();
      }
      GetRoot().Initialize(GeometryAccessors.WrapCharRanges(pts));
      GetRoot().Brush = (WrapModeCode)mode;
      _linearBlend = ((GetRoot().Transform != null) ? new ColorArrayAdapter(GetRoot().Transform) : null);
      _presetBlend = ((GetRoot().Outline != null) ? new DoubleBufferHolder(GetRoot().Outline) : null);
   }

   public GradientBrush4(GraphicsPath path)
      : this()
   {
      // The path's internal geometry is passed by reference, and wrapping is fixed to Clamp.
      GetRoot().Initialize(ref path._path);
      GetRoot().Brush = WrapModeCode.Clamp;
      _linearBlend = ((GetRoot().Transform != null) ? new ColorArrayAdapter(GetRoot().Transform) : null);
      _presetBlend = ((GetRoot().Outline != null) ? new DoubleBufferHolder(GetRoot().Outline) : null);
   }

   /// <summary>
   /// Returns null if the base root is not a GlyphState.
   /// </summary>
   internal GlyphState GetRoot()
   {
      return _root as GlyphState;
   }

   public Matrix GetMatrix()
   {
      return new Matrix(ref GetRoot().Font);
   }

   public void SetMatrix(Matrix matrix)
   {
      GetRoot().Font = matrix._affine;
   }

   public WrapMode GetWrapMode()
   {
      return (WrapMode)GetRoot().Brush;
   }

   public void SetWrapMode(WrapMode mode)
   {
      GetRoot().Brush = (WrapModeCode)mode;
   }

   /// <summary>
   /// Bounds of the root geometry after the brush matrix is applied.
   /// </summary>
   public RectangleF GetBounds()
   {
      return new RectangleF(GetRoot().Bounds.GetTransformedBounds(ref GetRoot().Font));
   }

   public ColorArrayAdapter GetLinearBlend()
   {
      return _linearBlend;
   }

   /// <summary>
   /// Setting null also clears the root's Transform.
   /// </summary>
   public void SetLinearBlend(ColorArrayAdapter blend)
   {
      _linearBlend = blend;
      GetRoot().Transform = ((blend != null) ? blend.Source : null);
   }

   public DoubleBufferHolder GetPresetBlend()
   {
      return _presetBlend;
   }

   public void SetPresetBlend(DoubleBufferHolder blend)
   {
      _presetBlend = blend;
      GetRoot().Outline = ((blend != null) ? blend.buffers : null);
   }

   public Color[] GetColors()
   {
      return _colors;
   }

   public void SetColors(Color[] colors)
   {
      _colors = colors;
   }

   public Color GetColor()
   {
      return new Color(ref GetRoot().Anchor);
   }

   public void SetColor(Color color)
   {
      GetRoot().Anchor = color._color;
   }

   public PointF GetPoint1()
   {
      return new PointF(GetRoot().Origin);
   }

   public void SetPoint1(PointF point)
   {
      GetRoot().Origin = point.ToPointV();
   }

   public PointF GetPoint2()
   {
      return new PointF(GetRoot().Advance);
   }

   public void SetPoint2(PointF point)
   {
      GetRoot().Advance = point.ToPointV();
   }

   /// <summary>
   /// Pending linear-blend colors are stored first so that Duplicate copies current values into the
   /// clone's root. The clone then builds its own wrappers over its root's objects and gets its own
   /// copy of the colors array.
   /// </summary>
   public override Brush Clone()
   {
      GradientBrush4 clone = new GradientBrush4();
      if (GetLinearBlend() != null)
      {
         GetLinearBlend().StoreColors();
      }
      GetRoot().Duplicate(clone.GetRoot());
      clone._linearBlend = ((clone.GetRoot().Transform != null) ? new ColorArrayAdapter(clone.GetRoot().Transform) : null);
      clone._presetBlend = ((clone.GetRoot().Outline != null) ? new DoubleBufferHolder(clone.GetRoot().Outline) : null);
      clone._colors = ((_colors != null) ? (Color[])_colors.Clone() : null);
      return clone;
   }

   /// <summary>
   /// Converts the colors array into the root's Glyphs, then stores the linear blend's colors when
   /// a blend is set.
   /// </summary>
   internal override void Push()
   {
      GetRoot().Glyphs = Color.ToColorV(GetColors());
      if (GetLinearBlend() != null)
      {
         GetLinearBlend()!.StoreColors();
      }
   }
}

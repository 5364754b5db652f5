using System;
using System.IO;
#pragma warning disable 1591, 1587, 1573, 419

internal static partial class PdfImageSupport {
  /// <summary>A T0-typed wrapper holding a T1 value.</summary>
  /// <typeparam name="T0">Descendant of <see cref="PdfImageSupport.ICodec{T0,T1}"/>.</typeparam>
  /// <typeparam name="T1">The contained value type.</typeparam>
  internal sealed partial class ValueWrapper<T0, T1> : PdfImageSupport.PointTransformBase
  where T0 : PdfImageSupport.ICodec<T0, T1>, new() {
    private T1 value;
    /// <summary>Creates an object holding a deep copy of the value in <paramref name="a"/>.</summary>
    /// <param name="a">A source object.</param>
    /// <param name="b"><see cref="AffineMatrix3"/> with which to transform copied geometry.</param>
    public ValueWrapper(PdfImageSupport.ValueWrapper<T0, T1> a, AffineMatrix3 b = null) : this(a.Transform(b)) { }
    
    /// <summary>Creates an object holding a deep copy of <paramref name="a"/>.</summary>
    /// <param name="a">A source value.</param>
    /// <param name="b"><see cref="AffineMatrix3"/> with which to transform copied geometry.</param>
    public ValueWrapper(T1 a, AffineMatrix3 b = null) {
      T0 t0 = new T0();
      value = t0.CopyTransformed(a, b);
    }
    /// <summary>Creates an object holding a value loaded from <paramref name="a"/>.</summary>
    /// <param name="a">A source object.</param>
    /// <param name="b"><see cref="AffineMatrix3"/> with which to transform copied geometry.</param>
    public ValueWrapper(RuleSet a, AffineMatrix3 b = null) {
      T0 t0 = new T0();
      // The PointTransform delegate is created once and cached in a static field. A race between
      // threads can only store an equivalent delegate twice.
      value = t0.Load(a, b, DelegateCache.CachedDelegate ?? (DelegateCache.CachedDelegate = PdfImageSupport.PointTransformBase.TransformPoint));
    }
    /// <summary>Creates an object holding a value loaded from
    /// <paramref name="a"/>.</summary>
    /// <param name="a">A source object.</param>
    /// <param name="b"><see cref="AffineMatrix3"/> with which to transform copied geometry.</param>
    /// <param name="e">Function by which to transform points in
    /// <paramref name="a"/>.</param>
    public ValueWrapper(RuleSet a, AffineMatrix3 b, PdfImageSupport.PointTransformBase.PointTransform e) {
      T0 t0 = new T0();
      value = t0.Load(a, b, e);
    }
    /// <summary>Creates an object holding a value loaded from <paramref name="a"/>.</summary>
    /// <param name="a">A source path.</param>
    /// <param name="b"><see cref="AffineMatrix3"/> with which to transform copied geometry.</param>
    public ValueWrapper(PendingFontData a, AffineMatrix3 b) {
      T0 t0 = new T0();
      value = t0.Load(a, b, DelegateCache.CachedDelegate ?? (DelegateCache.CachedDelegate = PdfImageSupport.PointTransformBase.TransformPoint));
    }
    /// <summary>Creates an object holding a value loaded from
    /// <paramref name="a"/>.</summary>
    /// <param name="a">A source path.</param>
    /// <param name="b"><see cref="AffineMatrix3"/> with which to transform copied geometry.</param>
    /// <param name="e">Function by which to transform points in
    /// <paramref name="a"/>.</param>
    public ValueWrapper(PendingFontData a, AffineMatrix3 b, PdfImageSupport.PointTransformBase.PointTransform e) {
      T0 t0 = new T0();
      value = t0.Load(a, b, e);
    }
    /// <summary>Returns the contained value.</summary>
    /// <returns>The extant instance of <typeparamref
    /// name="T1"/>.</returns>
    public T1 GetValue() {
      return value;
    }
    /// <summary>Returns a string representation of the current
    /// instance.</summary>
    /// <returns>Return value: String representation of the current
    /// instance.</returns>
    public override string ToString() {
      T0 t0 = new T0();
      System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
      // A non-null string returned by AppendTo takes precedence over whatever was written into the
      // builder.
      return t0.AppendTo(value, stringBuilder, string.Empty) ?? stringBuilder.ToString();
    }
    /// <summary>
    /// Returns a value of type <typeparamref name="T1"/> that is a deep copy of
    /// the contained value, with its geometry transformed by
    /// <paramref name="a"/>.
    /// </summary>
    /// <param name="a"><see cref="AffineMatrix3"/> to apply to any geometrical objects
    /// that are in the value being copied.</param>
    /// <returns>A <typeparamref name="T1"/> containing a copy of the value,
    /// with its geometry transformed by <paramref name="a"/>.</returns>
    public T1 Transform(AffineMatrix3 a) {
      return new T0().CopyTransformed(value, a);
    }
    internal static partial class ContentTransformer<T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13, T14>
    where T2 : IGeometryAlgebra<T1, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13, T14>, new()
    where T12 : System.Collections.Generic.IList<T3>
    where T13 : System.Collections.Generic.IList<T4>
    where T14 : System.Collections.Generic.IList<PointD> {
      private static T3 FlushItem(T2 a, T1 b, ref T12 e, T3 g, PointD i) {
        // An item is only appended when it is both empty and visible. The target list is replaced
        // first when e is not empty.
        if (a.IsEmpty2222(g) && a.IsVisibleFlag(g)) {
          if (!a.IsEmpty2222(e)) {
            e = a.GetSecondList(b);
          }
          
          e.Add(g);
        }
        
        // A new item is always started at point i, whether or not the previous one was kept.
        g = a.CreateItem();
        a.SetPoint(g, i);
        return g;
      }
      /// <summary>
      /// Returns a copy of <paramref name="a"/> transformed by
      /// <paramref name="b"/>.
      /// </summary>
      /// <param name="a">The <typeparamref name="T1"/> to copy.</param>
      /// <param name="b">The <see cref="AffineMatrix3"/> to apply to
      /// <paramref name="a"/>.</param>
      /// <returns>A copy of <paramref name="a"/> in which the points
      /// have been transformed by <paramref name="b"/>.</returns>
      public static T1 TransformContent(T1 a, AffineMatrix3 b) {
        T2 t2 = new T2();
        // A null or clipped transform returns a plain clone, with no per-point work.
        if (b == null || b.IsClipped()) {
          return t2.Clone2222222222(a);
        }
        
        T1 t1 = t2.Invert2222(a);
        T12 t12 = t2.GetFirstList(t1);
        T12 t13 = t2.GetFirstList(a);
        int num = 0;
        foreach (T3 current in t13) {
          T3 t3 = t2.Invert2222(current);
          t2.SetItem22(t12, num, t3);
          t2.SetPoint(t3, b.TransformPoint(t2.GetPoint(current)));
          T13 t14 = t2.GetRow(t12, t3);
          T13 t15 = t2.GetRow(t13, current);
          int index = 0;
          foreach (T4 local2 in t15) {
            T4 t4;
            if (t2.TryGetSegment4(local2, out T5 t5)) {
              T5 t51 = t2.Clone2222222222(t5);
              t2.SetEndPoint22(t51, b.TransformPoint(t2.GetEndPoint22(t51)));
              t4 = t2.AsSegment(t51);
            } else if (t2.TryGetSegment2(local2, out T7 t7)) {
              T7 t71 = t2.Clone2222222222(t7);
              t2.SetControlA22(t71, b.TransformPoint(t2.GetControlA22(t71)));
              t2.SetControlB22(t71, b.TransformPoint(t2.GetControlB22(t71)));
              t2.SetControlC(t71, b.TransformPoint(t2.GetControlC(t71)));
              t4 = t2.AsSegment(t71);
            } else if (t2.TryGetSegment7(local2, out T9 t9)) {
              T9 t91 = t2.Clone2222222222(t9);
              t2.SetControlA22(t91, b.TransformPoint(t2.GetControlA22(t91)));
              t2.SetControlB22(t91, b.TransformPoint(t2.GetControlB22(t91)));
              t4 = t2.AsSegment(t91);
            } else if (t2.TryGetSegment3(local2, out T11 t)) {
              T11 t34 = t2.Clone2222222222(t);
              t2.SetEndPoint22(t34, b.TransformPoint(t2.GetEndPoint22(t34)));
              // A diagonal transform keeps the axes aligned, so the rotation, orientation and
              // extents are only recomputed when the matrix has off-diagonal terms.
              if (!b.IsDiagonal()) {
                AffineMatrix3 w1 = b;
                double radiansAngle1 = t2.GetSize(t34);
                if (radiansAngle1 != 0.0) {
                  w1 = w1.Clone();
                  // The stored rotation is treated as degrees and converted to radians before it
                  // is folded into a copy of the transform.
                  w1.Rotate(radiansAngle1 * (Math.PI / 180.0));
                }
                
                DoublePoint abn = t2.GetFontRef(t34);
                double num7 = Math.Abs(abn.X);
                double d0 = Math.Abs(abn.Y);
                if (num7 != d0) {
                  // b must never be modified in place, because it is shared by every other item
                  // being transformed. It is cloned here unless the rotation step above has
                  // already cloned it.
                  if (object.ReferenceEquals(w1, b)) {
                    w1 = w1.Clone();
                  }
                  
                  w1.Scale(num7, d0);
                }
                
                double num22 = w1.Determinant();
                // A negative determinant means the transform mirrors the geometry, so the item's
                // orientation flag is flipped to keep the winding order consistent.
                if (num22 < 0.0) {
                  Orientation w2 = t2.GetStyleRef(t34) == Orientation.Reversed ? Orientation.Normal : Orientation.Reversed;
                  t2.SetStyleRef(t34, w2);
                }
                
                double d2 = w1.M12 * w1.M12 + w1.M22 * w1.M22;
                double num6 = w1.M11 * w1.M11 + w1.M21 * w1.M21;
                double num8 = w1.M11 * w1.M12 + w1.M21 * w1.M22;
                double num23 = d2 + num6;
                // Discriminant of the 2x2 Gram matrix's characteristic polynomial: trace squared
                // minus four times the determinant. Rounding can push it slightly below zero, so a
                // negative value is clamped to a zero root rather than passed to Math.Sqrt, which
                // would yield NaN.
                double num24 = num23 * num23 - 4.0 * (d2 * num6 - num8 * num8);
                double d3 = num24 > 0.0 ? Math.Sqrt(num24) : 0.0;
                // num25 and num26 are the larger and smaller eigenvalues of the Gram matrix. For a
                // pure scale of 2 by 3 they come out as 9 and 4, the squared axis lengths.
                double num25 = (num23 + d3) / 2.0;
                double num26 = (num23 - d3) / 2.0;
                double num27;
                bool flag1;
                // Each of the two diagonal entries is paired with whichever eigenvalue it lies
                // closer to, and flag1 and flag2 record which eigenvalue that was, so the axes can
                // be swapped consistently later.
                if (Math.Abs(d2 - num25) < Math.Abs(d2 - num26)) {
                  num27 = d2 - num26;
                  flag1 = true;
                } else {
                  num27 = d2 - num25;
                  flag1 = false;
                }
                
                double num28;
                bool flag2;
                if (Math.Abs(num6 - num25) < Math.Abs(num6 - num26)) {
                  num28 = num6 - num26;
                  flag2 = true;
                } else {
                  num28 = num6 - num25;
                  flag2 = false;
                }
                
                double num29;
                double num30;
                bool flag3;
                // The larger of the two candidate components is used to build the eigenvector, so
                // that a near-zero pair is not chosen when the matrix is almost diagonal.
                if (Math.Abs(num27) < Math.Abs(num28)) {
                  num29 = num28;
                  num30 = num8;
                  flag3 = flag2;
                } else {
                  num29 = num8;
                  num30 = num27;
                  flag3 = flag1;
                }
                
                // When both components are within double.Epsilon of zero, no axis direction can be
                // found, so the rotation and axis sizes on the item are left unchanged.
                if (num29 > double.Epsilon | num29 < -double.Epsilon | num30 > double.Epsilon | num30 < -double.Epsilon) {
                  bool flag4;
                  // A singular transform has no usable row norms to compare against, so the choice
                  // of major axis falls back to comparing the item's original X and Y extents.
                  if (num22 <= double.Epsilon && num22 >= -double.Epsilon) {
                    flag4 = num7 < d0;
                  } else {
                    double d1 = num29 * w1.M11 + num30 * w1.M12;
                    // Squared projection of the eigenvector onto the first row, normalised by that
                    // row's squared length. The row with the larger projection decides whether the
                    // vector is swapped to its perpendicular below.
                    d1 = d1 * d1 / (w1.M11 * w1.M11 + w1.M12 * w1.M12);
                    double num20 = num29 * w1.M21 + num30 * w1.M22;
                    num20 = num20 * num20 / (w1.M21 * w1.M21 + w1.M22 * w1.M22);
                    flag4 = d1 < num20;
                  }
                  
                  double num21;
                  if (flag4) {
                    num21 = num30;
                    num30 = -num29;
                    num29 = num21;
                  }
                  
                  // The angle is folded into the range (-90, 90], since an axis pointing at 100
                  // degrees is the same axis as one pointing at -80 degrees.
                  double angle = Math.Atan2(num30, num29) * (180.0 / Math.PI);
                  if (angle > 90.0) {
                    angle -= 180.0;
                  } else if (angle <= -90.0) {
                    angle += 180.0;
                  }
                  
                  t2.SetSize(t34, angle);
                  num25 = Math.Sqrt(Math.Abs(num25));
                  num26 = Math.Sqrt(Math.Abs(num26));
                  // With equal original extents the Gram matrix was built without the extra Scale
                  // step, so both axis lengths are multiplied by that common extent here instead.
                  if (num7 == d0) {
                    num25 *= num7;
                    num26 *= num7;
                  }
                  
                  num25 = Math.Abs(num25);
                  num26 = Math.Abs(num26);
                  // If the chosen eigenvector and the major-axis decision disagree, the two sizes
                  // are swapped so that X stays paired with the axis the angle refers to.
                  if (flag3 != flag4) {
                    num21 = num26;
                    num26 = num25;
                    num25 = num21;
                  }
                  
                  t2.SetFontRef(t34, new DoublePoint(num25, num26));
                }
              }
              
              t4 = t2.AsSegment(t34);
            } else {
              T14 item3 = default(T14);
              T14 item4 = default(T14);
              if (t2.TryGetSegment5(local2, out T6 t6)) {
                T6 t61 = t2.Invert2222(t6);
                item3 = t2.Join22(t15, t6);
                item4 = t2.Join22(t14, t61);
                t4 = t2.AsSegment(t61);
              } else if (t2.TryGetSegment6(local2, out T8 t8)) {
                T8 t81 = t2.Invert2222(t8);
                item3 = t2.Join22(t15, t8);
                item4 = t2.Join22(t14, t81);
                t4 = t2.AsSegment(t81);
              } else if (t2.TryGetSegment(local2, out T10 t10)) {
                T10 t101 = t2.Invert2222(t10);
                item3 = t2.Join22(t15, t10);
                item4 = t2.Join22(t14, t101);
                t4 = t2.AsSegment(t101);
              } else {
                t4 = t2.Clone2222222222(local2);
              }

              // The copied point list is only rewritten when the codec reports item3 as empty, and
              // its points are transformed into item4 one index at a time.
              if (t2.IsEmpty2222(item3)) {
                for (int index2 = 0; index2 < item3.Count; ++index2)
                  t2.SetItem22(item4, index2, b.TransformPoint(item3[index2]));
              }
            }
            
            t2.SetItem22(t14, index, t4);
            ++index;
          }
          
          ++num;
        }
        
        return t1;
      }
      /// <summary>
      /// Replaces the value held by <paramref name="a"/> with its combination
      /// with <paramref name="b"/>.
      /// </summary>
      public static void MergeValue(PdfImageSupport.ValueWrapper<T0, T1> a, T1 b) {
        T2 t2 = new T2();
        Bounds3 cfe1 = t2.GetKind(b);
        Bounds3 cfe2 = t2.GetKind(a.value);
        // When both values are axis-aligned rectangles, the merge is an intersection of their
        // bounds. Any other shape goes through the general Combine.
        if (PdfImageSupport.ValueWrapper<T0, T1>.ContentTransformer<T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13, T14>.IsRectangle(t2, b, cfe1) && PdfImageSupport.ValueWrapper<T0, T1>.ContentTransformer<T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13, T14>.IsRectangle(t2, a.value, cfe2)) {
          cfe2.Intersect(cfe1);
          a.value = t2.CreateFromKind(cfe2);
        } else
          a.value = t2.Combine(a.value, b);
      }

      private static bool IsRectangle(T2 a, T1 b, Bounds3 e) {
        // A value counts as a rectangle when its bounds have zero width or height, or when its
        // weight equals width times height within double.Epsilon.
        return e.Width <= double.Epsilon || e.Height <= double.Epsilon || Math.Abs(a.GetWeight(b) - e.Width * e.Height) <= double.Epsilon;
      }
    }

    internal static class DelegateCache
    {

      public static PdfImageSupport.PointTransformBase.PointTransform CachedDelegate;
    }
  }

  internal abstract class DisposableResource : System.IDisposable {
    /// <exclude/>
    public abstract void Dispose();

    /// <exclude/>
    public abstract void Finish();

    public abstract ImageFlags Process(ImageFlags p0);

    protected DisposableResource() { }
  }

  /// <summary>Provides the point transformation passed by <see
  /// cref="ValueWrapper{T0,T1}"/> to apply linear transformations to a
  /// graphical entity.</summary>
  internal abstract class PointTransformBase {
    protected PointTransformBase() { }

    protected static PointD CreatePoint(in VertexPoint a) {
      return new PointD(a.GetX(), a.GetY());
    }

    protected static PointD TransformPoint(PointD a, AffineMatrix3 b) {
      if (b == null)
        return a;
      
      b.TransformPoint(a.X, a.Y, out double num1, out double num2);
      return new PointD(num1, num2);
    }

    /// <summary>
    /// The signature of delegates that can be passed to the constructors of <see
    /// cref="ValueWrapper{T0,T1}"/>.
    /// </summary>
    internal delegate PointD PointTransform(PointD p0, AffineMatrix3 p1);
  }

  internal sealed class ColorSpaceInfo
  {
    private Color32 color;
    private ImageColor.ColorValues colorParams;

    /// <summary>Creates an object with the given color and color values.</summary>

    public ColorSpaceInfo(Color32 a, ImageColor.ColorValues b = default)
    {
      SetColorSpace(PdfImageSupport.ColorSpaceInfo.CopyColor(a));
      SetColorParams(b);
    }

    /// <summary>Creates an object describing the same values as
    /// <paramref name="a"/>.</summary>
    /// <param name="a">A <see cref="ColorSpaceInfo"/>.</param>

    public ColorSpaceInfo(PdfImageSupport.ColorSpaceInfo a)
    {
      SetColorSpace(PdfImageSupport.ColorSpaceInfo.CopyColor(a.GetColorSpace()));
      SetColorParams(a.GetColorParams());
    }

    /// <summary>Creates an object from the values of
    /// <paramref name="a"/>.</summary>
    /// <param name="a"><see cref="ImageColor"/>.</param>

    public ColorSpaceInfo(ImageColor a)
    {
      SetColorSpace(PdfImageSupport.ColorSpaceInfo.ToColor(a));
      SetColorParams(a.GetColorValues());
    }

    private static Color32 CopyColor(Color32 a) {
      return a;
    }

    private static Color32 ToColor(ImageColor a) {
      // This changes the image colour's own map to DeviceRGB before its components are read, so
      // the caller's object is modified.
      a.GetColorSpaceMap().SetKind(ColorSpaceKind.DeviceRGB);
      double[] clist = a.GetComponents();
      // The first byte comes from ComponentX and the next three from the first three components,
      // each scaled from the range 0 to 1 into 0 to 255 and then clamped. GetComponents must
      // therefore return at least three values.
      return Color32.FromBytes(NumericHelper.ClampToByte(a.GetColorValues().ComponentX * 255.0), NumericHelper.ClampToByte(clist[0] * 255.0), NumericHelper.ClampToByte(clist[1] * 255.0), NumericHelper.ClampToByte(clist[2] * 255.0));
    }

    /// <summary>Returns the color.</summary>

    public Color32 GetColorSpace() {
      return color;
    }

    private void SetColorSpace(Color32 a) {
      color = a;
    }

    /// <summary>Returns the color values.</summary>

    public ImageColor.ColorValues GetColorParams() {
      return colorParams;
    }

    private void SetColorParams(ImageColor.ColorValues a)
    {
      colorParams = a;
    }
  }

  /// <summary>A class holding data to be passed to <see
  /// cref="CreateParameters(DeferredTag,in PdfImageSupport.ImageEncoderFactory.ColorSettings)"/>.</summary>
  internal sealed class ImageEncoderFactory : System.IDisposable {
    public readonly DisposableBase Input;
    public ImageEncoderFactory(DisposableBase a) {
      Input = a;
    }

    public void Dispose() {
      if (Input == null)
        return;
      
      Input.Dispose();
    }
    /// <summary>Returns an <see cref="ImageParameters"/> created from the dictionary
    /// <paramref name="a"/>.</summary>
    /// <param name="a">An image dictionary.</param>
    /// <param name="b">Prespecified <see cref="PdfImageSupport.ImageEncoderFactory.ColorSettings.Space"/> and
    /// <see cref="PdfImageSupport.ImageEncoderFactory.ColorSettings.Resource"/> for this image.</param>

    public static ImageParameters CreateParameters(DeferredTag a, in PdfImageSupport.ImageEncoderFactory.ColorSettings b) {

      PixelBuffer ctx = a.GetResources();
      return new ImageParameters(a.GetComponentCount(), a.GetBitsPerComponent(), 96.0, b.Space, ctx.Packed, ImageEncoderFactory.IsSupportedFilterSet(a), b.Resource, ctx.ReadPixels(), ctx.GetStride());
    }

    /// <summary>Returns an <see cref="ImageParameters"/> created from the dictionary
    /// <paramref name="a"/>.</summary>
    /// <param name="a">An image dictionary.</param>

    public static ImageParameters CreateParameters(PathSegment2 a) {
      PixelBuffer ctx = a.GetResources();
      return new ImageParameters(a.GetComponentCount(), a.GetBitsPerComponent(), 96.0, a.GetColorSpace(), ctx.Packed, ImageEncoderFactory.IsSupportedFilterSet(a), a.CreateDecodeSource(), ctx.ReadPixels(), ctx.GetStride());
    }
    /// <summary>
    /// Returns a value that can be passed as the <see cref="PdfImageSupport.ImageEncoderFactory.ColorSettings"/>
    /// argument of <see
    /// cref="PdfImageSupport.ImageEncoderFactory.CreateParameters(DeferredTag,in PdfImageSupport.ImageEncoderFactory.ColorSettings)"/>.
    /// </summary>
    /// <param name="a">A <see cref="PdfImageSupport.ImageFlags"/> describing the allowed
    /// intermediate formats.</param>
    /// <param name="b">The <see cref="ColorSpaceMap"/> describing the image
    /// that would be created.</param>
    /// <param name="e">The image dictionary, or null.</param>
    public static ImageEncoderFactory.ColorSettings ResolveColorSpace(ImageFlags a, ColorSpaceMap b, DeferredTag e) {
      ImageEncoderFactory.ColorSettings qd = default(ImageEncoderFactory.ColorSettings);
      qd.Space = b.GetKind();
      if (qd.Space == ColorSpaceKind.DeviceRGB) {
        qd.Resource = e != null ? e.CreateDecodeSource() : null;

        return qd;
      }
      
      ImageFlags ps;
      switch (qd.Space)
      {
        case ColorSpaceKind.DeviceGray:
          ps = ImageFlags.Gray;
          break;
        case ColorSpaceKind.DeviceCMYK:
          ps = ImageFlags.Cmyk;
          break;
        case ColorSpaceKind.Indexed:
          ps = ImageFlags.Indexed;
          break;
        default:
          ps = 0;
          break;
      }

      ImageFlags ps1 = ps;

      bool flag = false;
      // The high byte of the flags marks formats that are always accepted as they are. The low
      // byte marks formats accepted only when the image has no shape or pattern that needs them.
      bool useOriginal = ((int)a & (int)ps1 << 8) != 0;
      if (!useOriginal && (a & ps1) != 0)
      {
        flag = e != null && (e.Shape != null ? e.IsEnabled : e.HasPatternFlag());
        useOriginal = !flag;
      }

      if (useOriginal)
      {
        qd.Resource = e != null ? e.CreateDecodeSource() : null;

        // When no decode source is available, the space is read back from the map. A changed kind
        // is reported through Converted.
        if (qd.Resource == null)
        {
          ColorSpaceKind space = qd.Space;
          qd.Space = b.GetKind();
          if (qd.Space != space)
            qd.Converted = true;
        }
        
        return qd;
      }

      // For non-indexed spaces, an indexed source is tried before falling back to RGB, under the
      // same always-accepted and conditionally-accepted rules.
      if (ps1 != ImageFlags.Indexed && e != null && (((int)a & (int)ImageFlags.Indexed << 8) != 0 || (a & ImageFlags.Indexed) != 0 && !flag && !(e.Shape != null ? e.IsEnabled : e.HasPatternFlag())) && (qd.Resource = e.CreateDecodeSource()) != null)
        return qd;
      
      // Conversion to DeviceRGB is requested from the map. Any other result throws, so every
      // ColorSettings that is returned describes a usable space.
      qd.Space = b.ApplyKind(ColorSpaceKind.DeviceRGB, true);
      if (qd.Space != ColorSpaceKind.DeviceRGB)
        throw new System.InvalidOperationException(ManifestStrings.ResolveString(-42205464));

      qd.Resource = e != null ? e.CreateDecodeSource() : null;
      qd.Converted = true;

      return qd;
    }

    public static bool IsSupportedFilterSet(DeferredTag a) {
      foreach (string key in a.GetNames())
      {
        // Any of the three listed names makes the image's filter set unsupported.
        if (key == ManifestStrings.ResolveString(-42065519) || key == ManifestStrings.ResolveString(-42032976) || key == ManifestStrings.ResolveString(-42032836))
          return false;
      }
      return true;
    }

    public static bool IsSupportedFilterSet(PathSegment2 obj)
    {
        return true;
    }

    /// <summary>A struct holding the result of
    /// <see cref="PdfImageSupport.ImageEncoderFactory.ResolveColorSpace(PdfImageSupport.ImageFlags,ColorSpaceMap,DeferredTag)"/>.</summary>

    internal struct ColorSettings {
      public ColorSpaceKind Space;
      public PixelBuffer2 Resource;
      public bool Converted;
    }
  }

  /// <summary>A struct holding data about an image to be passed into the backend.</summary>
  internal struct ImageParameters {
    public int Width;
    public int Height;
    public double Resolution;
    public ColorSpaceKind ColorSpace;
    public bool IsMask;
    public bool IsInverted;
    public PixelBuffer2 Resource;
    public byte[] Data;
    public int BitsPerComponent;

    public ImageParameters(int a, int b, double e, ColorSpaceKind g, bool i, bool m, PixelBuffer2 p, byte[] r, int s) {
      Width = a;
      Height = b;
      Resolution = e;
      ColorSpace = g;
      IsMask = i;
      IsInverted = m;
      Resource = p;
      Data = r;
      BitsPerComponent = s;
    }

    public CodecOptions GetOptions() {
      return (this.IsMask ? CodecOptions.Mask : 0) | (this.IsInverted ? CodecOptions.Invert : 0);
    }
  }

  /// <typeparam name="T0">The type of the subclass.</typeparam>
  /// <typeparam name="T1">The type that all such subclasses hold.</typeparam>
  internal interface ICodec<T0, T1>
  where T0 : PdfImageSupport.ICodec<T0, T1>, new() {
    T1 Load(RuleSet p0, AffineMatrix3 p1, PdfImageSupport.PointTransformBase.PointTransform p2);

    T1 Load(PendingFontData p0, AffineMatrix3 p1, PdfImageSupport.PointTransformBase.PointTransform p2);

    void WriteTo(IndentedTableWriter<T0, T1> p0, TextWriter p1, ShapeLayout<T0, T1> p2, bool p3, bool p4);

    string Format(T1 p0, AffineMatrix3 p1);

    bool IsEmpty(T1 p0);

    ColorBuffer GetBuffer(T1 p0);

    void SetBuffer(T1 p0, ColorBuffer p1);

    Bounds3 GetBounds(T1 p0);

    /// <summary>Gets the string representation of <paramref name="p0"/>.</summary>
    string AppendTo(T1 p0, System.Text.StringBuilder p1, string p2);

    /// <summary>Returns a copy of <paramref name="p0"/> transformed by <paramref name="p1"/>.</summary>
    /// <param name="p1"><see cref="AffineMatrix3"/> to be applied to the copy.</param>
    T1 CopyTransformed(T1 p0, AffineMatrix3 p1);

    void Assign(PdfImageSupport.ValueWrapper<T0, T1> p0, T1 p1);

    ColorComparison Compare(T1 p0, T1 p1);

    ColorComparison Compare(T1 p0, Bounds3 p1);

    ValueHolder<T1> BuildResult(double p0, RectOptions p1, Color32 p2, RectOptions p3, Color32 p4, ShadingData p5, T1 p6);

    DisposableBase Open(ImageFormat2 p0, byte[] p1);

    DisposableBase Open(ImageFormat2 p0, string p1);

    /// <summary>Returns a <see cref="DisposableBase"/> appropriate for use with images described by the <see cref="ImageParameters"/> <paramref name="p0"/>.</summary>
    DisposableBase NewImageInput(in PdfImageSupport.ImageParameters p0);

    ValueHolder<T1> Create(DisposableBase p0, Bounds3 p1);
  }
}

[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
/// <summary>
/// Provides an abstraction over <see cref="GeometryPath"/> that provides access to <see
/// cref="Point2D"/>s more intuitively accomodating Type 6 data.
/// </summary>
internal partial struct CodeStreamCursor {
  public GeometryPath Stream;
  public int Position;
  public int Start;
  public int? End;
  public CodeStreamCursor(GeometryPath a)
      : this(a, 0) { }

  public CodeStreamCursor(GeometryPath a, int b) {
    this.Stream = a;
    this.Position = b;
    this.Start = 0;
    this.End = new int?();
  }

  public CodeStreamCursor(GeometryPath a, int b, int e, int g) {
    this.Stream = a;
    this.Position = b;
    this.Start = e;
    this.End = new int?(g);
  }

  /// <summary>Returns the vertex flag at <see cref="CodeStreamCursor.Position"/>.</summary>

  public GeometryPath.PathVerb GetOperatorType() {
    return (this.Stream.Verbs[this.Position] & GeometryPath.PathVerb.TypeMask);
  }

  /// <summary>Returns whether <see cref="CodeStreamCursor.Position"/>'s point is loose.</summary>

  public bool IsNull() {
    return (this.Stream.Verbs[this.Position] & GeometryPath.PathVerb.TypeMask) == 0;
  }

  /// <summary>Returns whether <see cref="CodeStreamCursor.Position"/>'s point is the first point
  /// in a triangle.</summary>

  public bool IsDirect() {
    return (this.Stream.Verbs[this.Position] & GeometryPath.PathVerb.TypeMask) == GeometryPath.PathVerb.Direct;
  }

  /// <summary>Returns whether <see cref="CodeStreamCursor.Position"/> is the first of a
  /// row.</summary>

  public bool IsIndirect() {
    return (this.Stream.Verbs[this.Position] & GeometryPath.PathVerb.TypeMask) == GeometryPath.PathVerb.Indirect;
  }

  /// <summary>Returns whether the current vertex carries the continuation flag.</summary>

  public bool HasContinuation() {
    // For an Indirect vertex the flags are read from the third slot, the same slot that
    // GetEndValue uses.
    return (this.Stream.Verbs[this.GetOperatorType() != GeometryPath.PathVerb.Indirect ? this.Position : this.Position + 2] & GeometryPath.PathVerb.Continuation) != 0;
  }

  /// <summary>Advances one vertex, including those that comprise the triangle
  /// strip of a row, and returns whether the resulting <see
  /// cref="CodeStreamCursor.Position"/> is in range.</summary>

  public bool MoveNext() {
    // The low bits of the verb give the number of slots the vertex occupies, and a type of zero
    // still advances by one slot. With no End set, the last valid index is CountPoints() - 1.
    int num = (byte)this.GetOperatorType();
    int position = this.Position;
    int num1 = num > 0 ? num : 1;
    this.Position = position + num1;
    return this.Position <= this.End.GetValueOrDefault(this.Stream.CountPoints() - 1);
  }

  /// <summary>Advances back one vertex, including those that comprise the
  /// triangle strip of a row, and returns whether the resulting <see
  /// cref="CodeStreamCursor.Position"/> is in range.</summary>

  public bool MovePrevious() {
    // The step back is read from the verb just before Position, masked with 7, so the previous
    // vertex's size decides how far to move back.
    int num = (byte)this.Stream.Verbs[this.Position - 1] & 7;
    int position = this.Position;
    int num1 = num > 0 ? num : 1;
    this.Position = position - num1;
    return this.Position >= this.Start;
  }

  /// <summary>Navigates to the first or last vertex in the stream.</summary>
  /// <param name="a">If <see cref="CodeStreamCursor.SeekMode.First"/>, navigates to the first
  /// vertex. Otherwise, navigates to the last vertex.</param>
  /// <returns>Whether moving to the first or last vertex was
  /// successful.</returns>

  public bool SeekTo(CodeStreamCursor.SeekMode a) {
    if (a == CodeStreamCursor.SeekMode.First) {
      this.Position = this.Start;
      return this.Position <= this.End.GetValueOrDefault(this.Stream.CountPoints() - 1);
    }
    // Position is placed one past the end so that MovePrevious lands on the start of the last
    // vertex.
    this.Position = this.End.GetValueOrDefault(this.Stream.CountPoints() - 1) + 1;
    return this.MovePrevious();
  }

  /// <summary>Advances forward (or, if negative, backward) by
  /// <paramref name="a"/>'s worth of vertices.</summary>
  /// <returns><paramref name="a"/> if every step succeeded; otherwise the
  /// signed number of steps taken before leaving the range.</returns>

  public int Skip(int a) {
    if (a > 0) {
      for (int num = 0; num < a; ++num) {
        if (!this.MoveNext())
          return num;
      }
    }
    
    if (a < 0) {
      // Steps taken backwards are counted as negative numbers, so a partial move returns how many
      // steps were made, with its sign.
      for (int num = 0; num > a; --num) {
        if (!this.MovePrevious())
          return num;
      }
    }
    
    return a;
  }

  /// <summary>Sets the values of the vertices in the current strip to
  /// <paramref name="a"/>.</summary>

  public void Fill(Point2D a) {
    // Every slot of the current vertex is zeroed and set to a, so afterwards each slot reads as a
    // loose single point.
    int num = this.GetOperatorType() == 0 ? 1 : (byte)this.GetOperatorType();
    for (int index = 0; index < num; ++index)
    {
      this.Stream.Verbs[this.Position + index] = 0;
      this.Stream.Points[this.Position + index] = a;
    }
  }

  /// <summary>Returns either the last point in
  /// <see cref="CodeStreamCursor.Position"/>'s row or 0 if <see
  /// cref="CodeStreamCursor.Position"/> is the first vertex.</summary>

  public Point2D GetPrevious() {
    // At position zero there is no preceding slot, so a default point is returned and SetPrevious
    // does nothing.
    if (this.Position <= 0)
      return new Point2D();
    return this.Stream.Points[this.Position - 1];
  }

  /// <summary>Sets the value of the last point in the current vertex's row.</summary>

  public void SetPrevious(Point2D a) {
    if (this.Position <= 0)
      return;
    this.Stream.Points[this.Position - 1] = a;
  }

  /// <summary>Returns the color data of type 4 and type 5 vertices, and <see
  /// cref="CodeStreamCursor.GetPrevious"/>'s value for type 6 and type 7 ones.</summary>

  public Point2D GetCurrent() {
    if (this.GetOperatorType() != GeometryPath.PathVerb.Indirect)
      return this.GetPrevious();
    return this.Stream.Points[this.Position];
  }

  /// <summary>Sets the color data of type 4 and type 5 vertices, or the last
  /// vertex's color data for type 6 and type 7 vertices.</summary>

  public void SetCurrent(Point2D a) {
    if (this.GetOperatorType() != GeometryPath.PathVerb.Indirect)
      return;
    this.Stream.Points[this.Position] = a;
  }

  /// <summary>Returns the color data of type 4 and type 5 vertices, and <see
  /// cref="CodeStreamCursor.GetEndValue"/>'s value for type 6 and type 7 ones.</summary>

  public Point2D GetNext() {
    if (this.GetOperatorType() != GeometryPath.PathVerb.Indirect)
      return this.GetEndValue();
    return this.Stream.Points[this.Position + 1];
  }

  /// <summary>Sets the color data of type 4 and type 5 vertices, or the last
  /// vertex's color data for type 6 and type 7 vertices (the color data of
  /// color data pairs' second points).</summary>

  public void SetNext(Point2D a) {
    if (this.GetOperatorType() != GeometryPath.PathVerb.Indirect)
      return;
    this.Stream.Points[this.Position + 1] = a;
  }

  /// <summary>Returns the last point in the vertex.</summary>

  public Point2D GetEndValue() {
    return this.Stream.Points[this.GetOperatorType() != GeometryPath.PathVerb.Indirect ? this.Position : this.Position + 2];
  }

  /// <summary>Sets the last point in the vertex.</summary>

  public void SetEndValue(Point2D a) {
    this.Stream.Points[this.GetOperatorType() != GeometryPath.PathVerb.Indirect ? this.Position : this.Position + 2] = a;
  }
}

/// <summary>Provides a way to automatically release a native handle.</summary>

internal sealed partial class NativeHandleMap : System.IDisposable {
  private readonly object owner;
  private readonly System.Func<NativeHandle5> nativeApi;
  private nint handle;
  public readonly System.Collections.Generic.Dictionary<long, long> ForwardMap;
  public readonly System.Collections.Generic.Dictionary<long, long> ReverseMap;
  public readonly System.Collections.Generic.HashSet<long> NewKeys;

  private NativeHandleMap() { }

  public nint GetHandle() {
    return handle;
  }

  private void SetHandle(nint a) {
    handle = a;
  }

  ~NativeHandleMap() { Dispose(false); }

  public void Dispose() { Dispose(true); System.GC.SuppressFinalize(this); }

  private void Dispose(bool a) {
    // The handle is zeroed after it is released, so later Dispose calls and the finalizer do
    // nothing.
    if (GetHandle() != System.IntPtr.Zero) {
      nativeApi.Invoke().Attach(GetHandle());
      // owner is kept alive until the native call has returned, so that it cannot be finalized
      // while the handle is still in use.
      System.GC.KeepAlive(owner);
      SetHandle(System.IntPtr.Zero);
    }
    
    System.GC.KeepAlive(this);
  }

  /// <summary>Updates the maps to include newly-mapped pointers.</summary>

  public void Load() {
    // The keys are taken as a snapshot before reading, so that only keys appearing for the first
    // time in this read are added to NewKeys.
    lock
    (this)
    {
      System.Collections.Generic.HashSet<long> hashset = new System.Collections.Generic.HashSet<long>(ForwardMap.Keys);
      System.IntPtr intPtr = System.IntPtr.Zero;
      // The native count covers both values of each pair, so it is halved. Each entry is two
      // 8-byte values, a key followed by its mapped value.
      int num = nativeApi.Invoke().ReadMappings(GetHandle(), ref intPtr) / 2;
      System.GC.KeepAlive(owner);
      for (int index = 0; index < num; ++index)
      {
        long a = NativeInterop.ReadInt64At(intPtr);
        
        intPtr += 8;
        long x = NativeInterop.ReadInt64At(intPtr);
        
        intPtr += 8;
        // Both maps are written for every entry, so a value that repeats under a different key
        // overwrites the reverse entry left by the earlier key.
        ForwardMap[a] = x;
        ReverseMap[x] = a;
        if (!hashset.Contains(a))
          NewKeys.Add(a);
      }
    }
    
    System.GC.KeepAlive(this);
  }
}

/*
 * Adapts the WPF path object model (PathGeometry, which holds figures, which hold segments) to a
 * generic geometry interface. It converts between the program's own value types (PointD,
 * DoublePoint, Bounds3, ColorBuffer, Orientation) and the WPF Point, Size, Rect, FillRule and
 * SweepDirection. Getters and setters at each level read or write the WPF object through those
 * conversions. Point lists of the poly segments are exposed as ConvertingList2 wrappers that take
 * this struct as their IStoreConverter. The AppendTo22 overloads chain geometry, then figure, then
 * segment, writing a textual path into one shared StringBuilder.
 */
using System;
using System.Security.Cryptography;
using System.Drawing;
using System.Windows.Media;
using System.Text;

internal partial struct PathGeometryAdapter : IGeometryAlgebra<
 System.Windows.Media.PathGeometry,
 System.Windows.Media.PathFigure,
 System.Windows.Media.PathSegment,
 System.Windows.Media.LineSegment,
 System.Windows.Media.PolyLineSegment,
 System.Windows.Media.BezierSegment,
 System.Windows.Media.PolyBezierSegment,
 System.Windows.Media.QuadraticBezierSegment,
 System.Windows.Media.PolyQuadraticBezierSegment,
 System.Windows.Media.ArcSegment,
 System.Windows.Media.PathFigureCollection,
 System.Windows.Media.PathSegmentCollection,
 ConvertingList2<PointD, System.Windows.Point, System.Windows.Media.PointCollection, PathGeometryAdapter>
>,
IStoreConverter<PointD, System.Windows.Point>
{
 /// <summary>
 /// X and Y go straight into the WPF Point constructor; ToStoredPoint below does the reverse.
 /// </summary>
 public static System.Windows.Point ToPoint(PointD a) { return new System.Windows.Point(a.X, a.Y); }
 public static PointD ToStoredPoint(System.Windows.Point a) { return new PointD(a.X, a.Y); }

 /// <summary>
 /// DoublePoint.X becomes Width and Y becomes Height. The WPF Size constructor throws
 /// ArgumentException if either value is negative.
 /// </summary>
 public static System.Windows.Size ToSize(DoublePoint a) { return new System.Windows.Size(a.X, a.Y); }
 public static DoublePoint ToStoredSize(System.Windows.Size a) { return new DoublePoint(a.Width, a.Height); }

 /// <summary>
 /// The in parameter passes Bounds3 by read-only reference. The WPF Rect constructor throws
 /// ArgumentException on a negative width or height.
 /// </summary>
 public static System.Windows.Rect ToRect(in Bounds3 a) { return new System.Windows.Rect(a.X, a.Y, a.Width, a.Height); }
 public static Bounds3 ToStoredRect(in System.Windows.Rect a) { return new Bounds3(a.X, a.Y, a.Width, a.Height); }

 /// <summary>
 /// A plain numeric cast, so ColorBuffer values must match FillRule's own numbers, where EvenOdd is
 /// 0 and Nonzero is 1.
 /// </summary>
 public static System.Windows.Media.FillRule ToFillRule(ColorBuffer a) { return (System.Windows.Media.FillRule)a; }
 public static ColorBuffer ToStoredFillRule(System.Windows.Media.FillRule a) { return (ColorBuffer)a; }

 /// <summary>
 /// A plain cast relying on SweepDirection numbering, where Counterclockwise is 0 and Clockwise is
 /// 1. The reverse direction is cast inline in GetStyleRef.
 /// </summary>
 public static System.Windows.Media.SweepDirection ToSweepDirection(Orientation a) { return (System.Windows.Media.SweepDirection)a; }

 // ---------------------------------------------------------
 // PathGeometry
 // ---------------------------------------------------------
 public System.Windows.Media.PathGeometry CreateEmpty() { return new System.Windows.Media.PathGeometry(); }
 /// <summary>
 /// The rectangle is built as a RectangleGeometry and then flattened, because only that conversion
 /// yields the PathGeometry type this interface returns. With no corner radii set, the result holds
 /// only straight edges.
 /// </summary>
 public System.Windows.Media.PathGeometry CreateRectangle(Bounds3 a) { return new System.Windows.Media.RectangleGeometry(ToRect(in a)).GetFlattenedPathGeometry(); }
 /// <summary>
 /// Returns true when the geometry is non-null.
 /// </summary>
 public bool IsEmpty2222(System.Windows.Media.PathGeometry a) { return a != null; }

 /// <summary>
 /// The fill rule round-trips through ColorBuffer using the casts above.
 /// </summary>
 public ColorBuffer GetStyle(System.Windows.Media.PathGeometry a) { return ToStoredFillRule(a.FillRule); }
 public void SetStyle(System.Windows.Media.PathGeometry a, ColorBuffer b) { a.FillRule = ToFillRule(b); }

 /// <summary>
 /// Returns the WPF bounding box. For a geometry with no figures WPF reports Rect.Empty, whose X
 /// and Y are positive infinity and whose Width and Height are negative infinity; these are passed
 /// to Bounds3 unchanged.
 /// </summary>
 public Bounds3 GetKind(System.Windows.Media.PathGeometry a) { return ToStoredRect(a.Bounds); }
 /// <summary>
 /// Area of the filled region, computed by WPF at its default tolerance.
 /// </summary>
 public double GetWeight(System.Windows.Media.PathGeometry a) { return a.GetArea(); }

 /// <summary>
 /// Freezable.Clone returns a modifiable deep copy, so figures and segments in the result are not
 /// shared with the source.
 /// </summary>
 public System.Windows.Media.PathGeometry Clone2222222222(System.Windows.Media.PathGeometry a) { return a.Clone(); }
 public System.Windows.Media.PathGeometry Invert2222(System.Windows.Media.PathGeometry a) { return a.Clone(); }

 /// <summary>
 /// Replaces the figure at index b. The collection indexer throws for an index outside 0 to Count
 /// minus 1.
 /// </summary>
 public void SetItem22(System.Windows.Media.PathFigureCollection a, int b, System.Windows.Media.PathFigure e) { a[b] = e; }

 /// <summary>
 /// Serializes the geometry. Nothing is returned, since the method always ends with null.
 /// </summary>
 public string? AppendTo22(System.Windows.Media.PathGeometry a, System.Text.StringBuilder b, string e)
 {
  // The starting length lets the loop tell whether this call has appended anything yet.
  int c = b.Length;
  // Only Nonzero writes a marker, prefixed by e. EvenOdd writes nothing, so a reader must treat
  // its absence as EvenOdd.
  if (a.FillRule == System.Windows.Media.FillRule.Nonzero)
  {
   b.Append(e);
   b.Append("nonzero");
  }

  System.Windows.Media.PathFigureCollection d = a.Figures;
  if (d != null)
  {
   // The first item gets e and later items get a space. For example, with e of ";" and an EvenOdd
   // rule, the first figure is written after ";" and the second after " ". With Nonzero, even the
   // first figure gets " " because "nonzero" already grew the builder.
   for (int f = 0; f < d.Count; f++)
   {
    // Overload resolution on the static type of d[f] picks the PathFigure overload.
    this.AppendTo22(d[f], b, b.Length > c ? " " : e);
   }
  }

  return null;
 }

 /// <summary>
 /// True when the geometry has a non-null figure collection.
 /// </summary>
 public bool IsValid(System.Windows.Media.PathGeometry a) { return a.Figures != null; }
 /// <summary>
 /// GetFirstList and GetSecondList return the same Figures reference, so a change made through one
 /// is seen through the other.
 /// </summary>
 public System.Windows.Media.PathFigureCollection GetFirstList(System.Windows.Media.PathGeometry a) { return a.Figures; }
 public System.Windows.Media.PathFigureCollection GetSecondList(System.Windows.Media.PathGeometry a) { return a.Figures; }
 public bool IsEmpty2222(System.Windows.Media.PathFigureCollection a) { return a != null; }

 /// <summary>
 /// Geometry.Combine with a null transform returns a new PathGeometry of the overlap; neither input
 /// is modified.
 /// </summary>
 public System.Windows.Media.PathGeometry Intersect(System.Windows.Media.PathGeometry a, System.Windows.Media.PathGeometry b) { return System.Windows.Media.Geometry.Combine(a, b, System.Windows.Media.GeometryCombineMode.Intersect, null); }

 // ---------------------------------------------------------
 // PathFigure
 // ---------------------------------------------------------
 public System.Windows.Media.PathFigure CreateItem() { return new System.Windows.Media.PathFigure(); }
 /// <summary>
 /// Returns true when the figure is non-null.
 /// </summary>
 public bool IsEmpty2222(System.Windows.Media.PathFigure a) { return a != null; }

 /// <summary>
 /// The figure's start point, converted to PointD.
 /// </summary>
 public PointD GetPoint(System.Windows.Media.PathFigure a) { return ToStoredPoint(a.StartPoint); }
 public void SetPoint(System.Windows.Media.PathFigure a, PointD b) { a.StartPoint = ToPoint(b); }

 /// <summary>
 /// IsFlagged maps to IsClosed and IsSelected maps to IsFilled.
 /// </summary>
 public bool IsFlagged(System.Windows.Media.PathFigure a) { return a.IsClosed; }
 public void SetFlagged(System.Windows.Media.PathFigure a, bool b) { a.IsClosed = b; }

 public bool IsSelected(System.Windows.Media.PathFigure a) { return a.IsFilled; }
 public void SetSelected(System.Windows.Media.PathFigure a, bool b) { a.IsFilled = b; }

 public System.Windows.Media.PathFigure Clone2222222222(System.Windows.Media.PathFigure a) { return a.Clone(); }
 public System.Windows.Media.PathFigure Invert2222(System.Windows.Media.PathFigure a) { return a.Clone(); }

 /// <summary>
 /// Replaces the segment at index b. The indexer throws for an out-of-range index.
 /// </summary>
 public void SetItem22(System.Windows.Media.PathSegmentCollection a, int b, System.Windows.Media.PathSegment e) { a[b] = e; }

 /// <summary>
 /// Writes e, then "M" with the start point, then each segment with a leading space. "Z" is
 /// appended with no space when the figure is closed. A closed figure with one line segment
 /// therefore yields e, "M", a pair, " L", a pair and "Z".
 /// </summary>
 public string? AppendTo22(System.Windows.Media.PathFigure a, System.Text.StringBuilder b, string e)
 {
  b.Append(e);
  b.Append('M');
  b.Append(InvariantNumbers.FormatPair(ToStoredPoint(a.StartPoint)));

  System.Windows.Media.PathSegmentCollection d = a.Segments;
  if (d != null)
  {
   for (int i = 0; i < d.Count; i++)
   {
    this.AppendTo22(d[i], b, " ");
   }
  }

  if (a.IsClosed)
  {
   b.Append("Z");
  }

  return null;
 }

 /// <summary>
 /// True when the figure has a non-null segment collection. GetRow and GetColumn ignore the
 /// collection argument and both return the figure's own Segments.
 /// </summary>
 public bool IsVisibleFlag(System.Windows.Media.PathFigure a) { return a.Segments != null; }
 public System.Windows.Media.PathSegmentCollection GetRow(System.Windows.Media.PathFigureCollection a, System.Windows.Media.PathFigure b) { return b.Segments; }
 public System.Windows.Media.PathSegmentCollection GetColumn(System.Windows.Media.PathFigureCollection a, System.Windows.Media.PathFigure b) { return b.Segments; }
 /// <summary>
 /// Returns true when the segment collection is non-null.
 /// </summary>
 public bool IsEmpty2222(System.Windows.Media.PathSegmentCollection a) { return a != null; }

 /// <summary>
 /// Each ToSegment overload only upcasts; the same object is returned.
 /// </summary>
 public System.Windows.Media.PathSegment ToSegment(System.Windows.Media.LineSegment a) { return a; }
 public System.Windows.Media.PathSegment ToSegment(System.Windows.Media.PolyLineSegment a) { return a; }
 public System.Windows.Media.PathSegment ToSegment(System.Windows.Media.BezierSegment a) { return a; }
 public System.Windows.Media.PathSegment ToSegment(System.Windows.Media.PolyBezierSegment a) { return a; }
 public System.Windows.Media.PathSegment ToSegment(System.Windows.Media.QuadraticBezierSegment a) { return a; }
 public System.Windows.Media.PathSegment ToSegment(System.Windows.Media.PolyQuadraticBezierSegment a) { return a; }
 public System.Windows.Media.PathSegment ToSegment(System.Windows.Media.ArcSegment a) { return a; }

 /// <summary>
 /// Each TryGetSegment variant uses an as-cast, leaving the out value null and returning false on a
 /// type mismatch. The WPF segment classes are sealed, so at most one variant matches a given
 /// segment.
 /// </summary>
 public bool TryGetSegment4(System.Windows.Media.PathSegment a, out System.Windows.Media.LineSegment b) { return (b = a as System.Windows.Media.LineSegment) != null; }
 public bool TryGetSegment5(System.Windows.Media.PathSegment a, out System.Windows.Media.PolyLineSegment b) { return (b = a as System.Windows.Media.PolyLineSegment) != null; }
 public bool TryGetSegment2(System.Windows.Media.PathSegment a, out System.Windows.Media.BezierSegment b) { return (b = a as System.Windows.Media.BezierSegment) != null; }
 public bool TryGetSegment6(System.Windows.Media.PathSegment a, out System.Windows.Media.PolyBezierSegment b) { return (b = a as System.Windows.Media.PolyBezierSegment) != null; }
 public bool TryGetSegment7(System.Windows.Media.PathSegment a, out System.Windows.Media.QuadraticBezierSegment b) { return (b = a as System.Windows.Media.QuadraticBezierSegment) != null; }
 public bool TryGetSegment(System.Windows.Media.PathSegment a, out System.Windows.Media.PolyQuadraticBezierSegment b) { return (b = a as System.Windows.Media.PolyQuadraticBezierSegment) != null; }
 public bool TryGetSegment3(System.Windows.Media.PathSegment a, out System.Windows.Media.ArcSegment b) { return (b = a as System.Windows.Media.ArcSegment) != null; }

 /// <summary>
 /// The trailing bool of each WPF constructor here is isStroked.
 /// </summary>
 public System.Windows.Media.LineSegment CreateLine(PointD a, bool b) { return new System.Windows.Media.LineSegment(ToPoint(a), b); }
 /// <summary>
 /// CreateEmptyCurve, CreateClose and CreateBreak return poly segments with no points; points are
 /// added later through the Join22 or Split22 wrappers.
 /// </summary>
 public System.Windows.Media.PolyLineSegment CreateEmptyCurve() { return new System.Windows.Media.PolyLineSegment(); }
 public System.Windows.Media.BezierSegment CreateCubic(PointD a, PointD b, PointD c, bool d) { return new System.Windows.Media.BezierSegment(ToPoint(a), ToPoint(b), ToPoint(c), d); }
 public System.Windows.Media.PolyBezierSegment CreateClose() { return new System.Windows.Media.PolyBezierSegment(); }
 public System.Windows.Media.QuadraticBezierSegment CreateQuad(PointD a, PointD b, bool c) { return new System.Windows.Media.QuadraticBezierSegment(ToPoint(a), ToPoint(b), c); }
 public System.Windows.Media.PolyQuadraticBezierSegment CreateBreak() { return new System.Windows.Media.PolyQuadraticBezierSegment(); }
 /// <summary>
 /// Arguments map in order to end point, radii, rotation angle in degrees, large-arc flag, sweep
 /// direction and isStroked.
 /// </summary>
 public System.Windows.Media.ArcSegment CreateText(PointD a, DoublePoint b, double c, bool d, Orientation e, bool f) { return new System.Windows.Media.ArcSegment(ToPoint(a), ToSize(b), c, d, ToSweepDirection(e), f); }

 /// <summary>
 /// Every Clone2222222222 overload returns a modifiable deep copy of its segment.
 /// </summary>
 public System.Windows.Media.PathSegment Clone2222222222(System.Windows.Media.PathSegment a) { return a.Clone(); }
 public System.Windows.Media.LineSegment Clone2222222222(System.Windows.Media.LineSegment a) { return a.Clone(); }
 public System.Windows.Media.PolyLineSegment Clone2222222222(System.Windows.Media.PolyLineSegment a) { return a.Clone(); }
 public System.Windows.Media.BezierSegment Clone2222222222(System.Windows.Media.BezierSegment a) { return a.Clone(); }
 public System.Windows.Media.PolyBezierSegment Clone2222222222(System.Windows.Media.PolyBezierSegment a) { return a.Clone(); }
 public System.Windows.Media.QuadraticBezierSegment Clone2222222222(System.Windows.Media.QuadraticBezierSegment a) { return a.Clone(); }
 public System.Windows.Media.PolyQuadraticBezierSegment Clone2222222222(System.Windows.Media.PolyQuadraticBezierSegment a) { return a.Clone(); }
 public System.Windows.Media.ArcSegment Clone2222222222(System.Windows.Media.ArcSegment a) { return a.Clone(); }

 public System.Windows.Media.PolyLineSegment Invert2222(System.Windows.Media.PolyLineSegment a) { return a.Clone(); }
 public System.Windows.Media.PolyBezierSegment Invert2222(System.Windows.Media.PolyBezierSegment a) { return a.Clone(); }
 public System.Windows.Media.PolyQuadraticBezierSegment Invert2222(System.Windows.Media.PolyQuadraticBezierSegment a) { return a.Clone(); }

 /// <summary>
 /// The assignment goes through the ConvertingList2 indexer with a PointD value.
 /// </summary>
 public void SetItem22(ConvertingList2<PointD, System.Windows.Point, System.Windows.Media.PointCollection, PathGeometryAdapter> a, int b, PointD e) { a[b] = e; }

 /// <summary>
 /// IsClosed and SetClosed map to the segment's IsStroked flag.
 /// </summary>
 public bool IsClosed(System.Windows.Media.PathSegment a) { return a.IsStroked; }
 public void SetClosed(System.Windows.Media.PathSegment a, bool b) { a.IsStroked = b; }

 /// <summary>
 /// Dispatches on the runtime segment type, writing e and then one command letter per emitted
 /// command. A type not listed here appends nothing.
 /// </summary>
 public string? AppendTo22(System.Windows.Media.PathSegment a, System.Text.StringBuilder b, string e)
 {
  if (a is System.Windows.Media.LineSegment c)
  {
   b.Append(e);
   b.Append('L');
   b.Append(InvariantNumbers.FormatPair(ToStoredPoint(c.Point)));
  }
  else if (a is System.Windows.Media.PolyLineSegment d)
  {
   System.Windows.Media.PointCollection f = d.Points;
   // A null or empty point list writes nothing, not even the prefix e.
   if (f != null && f.Count > 0)
   {
    b.Append(e);
    b.Append('L');
    b.Append(InvariantNumbers.FormatPair(ToStoredPoint(f[0])));
    // Each point after the first becomes its own " L" command.
    for (int g = 1; g < f.Count; g++)
    {
     b.Append(" L");
     b.Append(InvariantNumbers.FormatPair(ToStoredPoint(f[g])));
    }
   }
  }
  else if (a is System.Windows.Media.BezierSegment h)
  {
   b.Append(e);
   b.Append('C');
   b.Append(InvariantNumbers.FormatPair(ToStoredPoint(h.Point1)));
   b.Append(' ');
   b.Append(InvariantNumbers.FormatPair(ToStoredPoint(h.Point2)));
   b.Append(' ');
   b.Append(InvariantNumbers.FormatPair(ToStoredPoint(h.Point3)));
  }
  else if (a is System.Windows.Media.PolyBezierSegment i)
  {
   System.Windows.Media.PointCollection j = i.Points;
   // At least three points are needed for one cubic command. Fewer write nothing.
   if (j != null && j.Count >= 3)
   {
    b.Append(e);
    b.Append('C');
    b.Append(InvariantNumbers.FormatPair(ToStoredPoint(j[0])));
    b.Append(' ');
    b.Append(InvariantNumbers.FormatPair(ToStoredPoint(j[1])));
    b.Append(' ');
    b.Append(InvariantNumbers.FormatPair(ToStoredPoint(j[2])));

    int k = 3;
    // Later points are taken in groups of three. For example, 7 points give C with points 0 to 2
    // and C with points 3 to 5. Point 6 is dropped because 6 plus 3 exceeds 7.
    while (k + 3 <= j.Count)
    {
     b.Append(" C");
     b.Append(InvariantNumbers.FormatPair(ToStoredPoint(j[k])));
     b.Append(' ');
     b.Append(InvariantNumbers.FormatPair(ToStoredPoint(j[k + 1])));
     b.Append(' ');
     b.Append(InvariantNumbers.FormatPair(ToStoredPoint(j[k + 2])));
     k += 3;
    }
   }
  }
  else if (a is System.Windows.Media.QuadraticBezierSegment l)
  {
   b.Append(e);
   b.Append('Q');
   b.Append(InvariantNumbers.FormatPair(ToStoredPoint(l.Point1)));
   b.Append(' ');
   b.Append(InvariantNumbers.FormatPair(ToStoredPoint(l.Point2)));
  }
  else if (a is System.Windows.Media.PolyQuadraticBezierSegment m)
  {
   System.Windows.Media.PointCollection n = m.Points;
   // Points are taken in pairs. For example, 5 points give Q with points 0 and 1 and Q with points
   // 2 and 3, and point 4 is dropped.
   if (n != null && n.Count >= 2)
   {
    b.Append(e);
    b.Append('Q');
    b.Append(InvariantNumbers.FormatPair(ToStoredPoint(n[0])));
    b.Append(' ');
    b.Append(InvariantNumbers.FormatPair(ToStoredPoint(n[1])));

    int o = 2;
    while (o + 2 <= n.Count)
    {
     b.Append(" Q");
     b.Append(InvariantNumbers.FormatPair(ToStoredPoint(n[o])));
     b.Append(' ');
     b.Append(InvariantNumbers.FormatPair(ToStoredPoint(n[o + 1])));
     o += 2;
    }
   }
  }
  else if (a is System.Windows.Media.ArcSegment p)
  {
   b.Append(e);
   b.Append('A');
   // The radii use the same pair formatting as points, via ToStoredSize.
   b.Append(InvariantNumbers.FormatPair(ToStoredSize(p.Size)));
   b.Append(' ');
   b.Append(InvariantNumbers.FormatNumber(p.RotationAngle));
   b.Append(' ');
   // Both flags are written as single digits; the sweep is 1 only for Clockwise.
   b.Append(p.IsLargeArc ? '1' : '0');
   b.Append(' ');
   b.Append(p.SweepDirection == System.Windows.Media.SweepDirection.Clockwise ? '1' : '0');
   b.Append(' ');
   b.Append(InvariantNumbers.FormatPair(ToStoredPoint(p.Point)));
  }

  return null;
 }

 /// <summary>
 /// GetEndPoint22 and SetEndPoint22 map to the line's Point.
 /// </summary>
 public PointD GetEndPoint22(System.Windows.Media.LineSegment a) { return ToStoredPoint(a.Point); }
 public void SetEndPoint22(System.Windows.Media.LineSegment a, PointD b) { a.Point = ToPoint(b); }

 /// <summary>
 /// Join22 and Split22 ignore the collection argument and wrap the segment's own PointCollection
 /// with a copy of this struct as converter. Edits through the wrapper therefore reach that
 /// collection.
 /// </summary>
 public ConvertingList2<PointD, System.Windows.Point, System.Windows.Media.PointCollection, PathGeometryAdapter> Join22(System.Windows.Media.PathSegmentCollection a, System.Windows.Media.PolyLineSegment b) { return new ConvertingList2<PointD, System.Windows.Point, System.Windows.Media.PointCollection, PathGeometryAdapter>(this, b.Points); }
 public ConvertingList2<PointD, System.Windows.Point, System.Windows.Media.PointCollection, PathGeometryAdapter> Split22(System.Windows.Media.PathSegmentCollection a, System.Windows.Media.PolyLineSegment b) { return new ConvertingList2<PointD, System.Windows.Point, System.Windows.Media.PointCollection, PathGeometryAdapter>(this, b.Points); }

 /// <summary>
 /// Point1 and Point2 are the cubic's control points and Point3 its end point.
 /// </summary>
 public PointD GetControlA22(System.Windows.Media.BezierSegment a) { return ToStoredPoint(a.Point1); }
 public void SetControlA22(System.Windows.Media.BezierSegment a, PointD b) { a.Point1 = ToPoint(b); }
 public PointD GetControlB22(System.Windows.Media.BezierSegment a) { return ToStoredPoint(a.Point2); }
 public void SetControlB22(System.Windows.Media.BezierSegment a, PointD b) { a.Point2 = ToPoint(b); }
 public PointD GetControlC(System.Windows.Media.BezierSegment a) { return ToStoredPoint(a.Point3); }
 public void SetControlC(System.Windows.Media.BezierSegment a, PointD b) { a.Point3 = ToPoint(b); }

 public ConvertingList2<PointD, System.Windows.Point, System.Windows.Media.PointCollection, PathGeometryAdapter> Join22(System.Windows.Media.PathSegmentCollection a, System.Windows.Media.PolyBezierSegment b) { return new ConvertingList2<PointD, System.Windows.Point, System.Windows.Media.PointCollection, PathGeometryAdapter>(this, b.Points); }
 public ConvertingList2<PointD, System.Windows.Point, System.Windows.Media.PointCollection, PathGeometryAdapter> Split22(System.Windows.Media.PathSegmentCollection a, System.Windows.Media.PolyBezierSegment b) { return new ConvertingList2<PointD, System.Windows.Point, System.Windows.Media.PointCollection, PathGeometryAdapter>(this, b.Points); }

 /// <summary>
 /// For the quadratic, Point1 is the control point and Point2 the end point.
 /// </summary>
 public PointD GetControlA22(System.Windows.Media.QuadraticBezierSegment a) { return ToStoredPoint(a.Point1); }
 public void SetControlA22(System.Windows.Media.QuadraticBezierSegment a, PointD b) { a.Point1 = ToPoint(b); }
 public PointD GetControlB22(System.Windows.Media.QuadraticBezierSegment a) { return ToStoredPoint(a.Point2); }
 public void SetControlB22(System.Windows.Media.QuadraticBezierSegment a, PointD b) { a.Point2 = ToPoint(b); }

 public ConvertingList2<PointD, System.Windows.Point, System.Windows.Media.PointCollection, PathGeometryAdapter> Join22(System.Windows.Media.PathSegmentCollection a, System.Windows.Media.PolyQuadraticBezierSegment b) { return new ConvertingList2<PointD, System.Windows.Point, System.Windows.Media.PointCollection, PathGeometryAdapter>(this, b.Points); }
 public ConvertingList2<PointD, System.Windows.Point, System.Windows.Media.PointCollection, PathGeometryAdapter> Split22(System.Windows.Media.PathSegmentCollection a, System.Windows.Media.PolyQuadraticBezierSegment b) { return new ConvertingList2<PointD, System.Windows.Point, System.Windows.Media.PointCollection, PathGeometryAdapter>(this, b.Points); }

 /// <summary>
 /// Returns true when the wrapper's storage field is non-null.
 /// </summary>
 public bool IsEmpty2222(ConvertingList2<PointD, System.Windows.Point, System.Windows.Media.PointCollection, PathGeometryAdapter> a) { return a.storage != null; }

 /// <summary>
 /// GetEndPoint22 and SetEndPoint22 map to the arc's end point.
 /// </summary>
 public PointD GetEndPoint22(System.Windows.Media.ArcSegment a) { return ToStoredPoint(a.Point); }
 public void SetEndPoint22(System.Windows.Media.ArcSegment a, PointD b) { a.Point = ToPoint(b); }

 /// <summary>
 /// GetFontRef maps to the arc's Size, its x and y radii.
 /// </summary>
 public DoublePoint GetFontRef(System.Windows.Media.ArcSegment a) { return ToStoredSize(a.Size); }
 public void SetFontRef(System.Windows.Media.ArcSegment a, DoublePoint b) { a.Size = ToSize(b); }

 /// <summary>
 /// GetSize maps to RotationAngle, in degrees.
 /// </summary>
 public double GetSize(System.Windows.Media.ArcSegment a) { return a.RotationAngle; }
 public void SetSize(System.Windows.Media.ArcSegment a, double b) { a.RotationAngle = b; }

 /// <summary>
 /// IsVisible maps to IsLargeArc.
 /// </summary>
 public bool IsVisible(System.Windows.Media.ArcSegment a) { return a.IsLargeArc; }
 public void SetVisible(System.Windows.Media.ArcSegment a, bool b) { a.IsLargeArc = b; }

 /// <summary>
 /// GetStyleRef maps to SweepDirection, cast to Orientation with the same numbering as
 /// ToSweepDirection.
 /// </summary>
 public Orientation GetStyleRef(System.Windows.Media.ArcSegment a) { return (Orientation)a.SweepDirection; }
 public void SetStyleRef(System.Windows.Media.ArcSegment a, Orientation b) { a.SweepDirection = ToSweepDirection(b); }

 /// <summary>
 /// In this converter the WPF Point is the stored form. FromStored turns a WPF Point into PointD
 /// and ToStored does the reverse, which is what lets ConvertingList2 present a PointCollection as
 /// PointD values.
 /// </summary>
 PointD IStoreConverter<PointD, System.Windows.Point>.FromStored(System.Windows.Point value) { return ToStoredPoint(value); }
 System.Windows.Point IStoreConverter<PointD, System.Windows.Point>.ToStored(PointD value) { return ToPoint(value); }
}

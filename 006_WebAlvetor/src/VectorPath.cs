/*
 * Stores a path as an ordered list of segments. Anchored segments (move-to and rectangle) carry
 * their own position and start a figure. Point segments (line-to and curve-to) continue from the
 * previous segment's end point and are ignored while the list is empty. figureStart holds the most
 * recent anchored segment added through MoveTo or AddRectangle, so CloseFigure can return to it
 * and CloneTranslated can keep it in the copy. ComputeBounds walks the list while carrying the
 * current point; FitsWithin tests those bounds against a rectangle, ToRectangle recognizes
 * axis-aligned rectangles, and MatchesPath compares against a path that may lack a leading
 * move-to.
 */
using System;
using System.Collections.Generic;

sealed partial class VectorPath
{
    private List<ISegment> segments;
    /// <summary>
    /// The anchored segment that began the current figure; null until MoveTo appends a segment or
    /// AddRectangle runs, and cleared by Reset.
    /// </summary>
    private AnchoredSegment figureStart;
    public VectorPath()
    {
        segments = new List<ISegment>();
    }

    public int SegmentCount()
    {
        return segments.Count;
    }

    /// <summary>
    /// Returns null for an empty path instead of throwing.
    /// </summary>
    public ISegment LastSegment()
    {
        if (segments.Count > 0)
        {
            return segments[segments.Count - 1];
        }

        return null;
    }

    /// <summary>
    /// Indexes the list directly, so an out-of-range index throws ArgumentOutOfRangeException.
    /// </summary>
    public ISegment this[int a] => segments[a];

    public void Reset()
    {
        segments.Clear();
        figureStart = null;
    }

    /// <summary>
    /// Copies every segment through Clone. When the first segment is not anchored, a move-to at the
    /// given point is placed in front so that the copy starts a figure.
    /// </summary>
    public VectorPath CloneTranslated(PointD a)
    {
        VectorPath b = new VectorPath();
        if (segments.Count <= 0)
        {
            return b;
        }

        ISegment e = segments[0];
        if (e is AnchoredSegment)
        {
            // Reserves the final size up front, plus one slot when the extra move-to is prepended.
            if (b.segments.Capacity < segments.Count)
            {
                b.segments.Capacity = segments.Count;
            }
        }
        else
        {
            if (b.segments.Capacity < segments.Count + 1)
            {
                b.segments.Capacity = segments.Count + 1;
            }

            b.segments.Add(new MoveToSegment(a.X, a.Y));
        }

        for (int g = 0; g < segments.Count; g++)
        {
            e = segments[g];
            // The reference comparison finds the one segment that is figureStart, so the copy's
            // figureStart points at its own clone and not at this path's segment.
            if (e != figureStart)
            {
                b.segments.Add(e.Clone());
            }
            else
            {
                b.segments.Add(b.figureStart = ((AnchoredSegment)e).Clone());
            }
        }

        return b;
    }

    /// <summary>
    /// Succeeds when the segments match pairwise by SameAs. If the other path's first segment is
    /// not anchored, this path must instead start with one extra move-to exactly at b. Example:
    /// other = [LineTo(1,1)] and b = (0,0) match only [MoveTo(0,0), LineTo(1,1)].
    /// </summary>
    public bool MatchesPath(VectorPath a, PointD b)
    {
        int e = 0;
        MoveToSegment g;
        if (a.segments.Count > 0 && !(a.segments[0] is AnchoredSegment))
        {
            if (segments.Count <= 0)
            {
                return false;
            }

            if (!((g = segments[0] as MoveToSegment) != null && g.X == b.X && g.Y == b.Y))
            {
                return false;
            }

            e = 1;
        }

        // An empty other path leaves e at 0, so it matches only an empty path; the count check
        // also keeps i inside the other list.
        if (segments.Count != a.segments.Count + e)
        {
            return false;
        }

        int i = 0;
        while (e < segments.Count)
        {
            // SameAs goes through the interface, which casts the argument with as; comparing
            // across the anchored and point families therefore gets null and fails.
            if (!segments[e].SameAs(a.segments[i]))
            {
                return false;
            }

            e++;
            i++;
        }

        return true;
    }

    /// <summary>
    /// a and b are transforms and e caches the inverse of b. e is built once when null and returned
    /// through ref so later calls reuse it. Returns false for an empty path. Equal transforms mean
    /// no transform at all; otherwise the bounds are computed under a matrix built from the inverse
    /// and a.
    /// </summary>
    public bool FitsWithin(AffineMatrix3 a, AffineMatrix3 b, ref AffineMatrix3 e, Rectangle2 g)
    {
        if (segments.Count <= 0)
        {
            return false;
        }

        if (a.IsEqualTo(b))
        {
            a = null;
        }
        else
        {
            if (e == null)
            {
                e = b.Clone();
                e.Invert();
            }

            a = new AffineMatrix3(e, a);
        }

        // Bounds start from the default point, and the result is null when the path holds only
        // move-tos.
        Rectangle2 i = ComputeBounds(a, default);
        // double.Epsilon is the smallest positive double, so the containment is effectively exact.
        // Example: bounds (1,1,2,2) inside g (0,0,10,10) pass, since 1-0 >= 0 and 3-10 <= 0.
        return i == null || i.X - g.X >= -double.Epsilon && i.Y - g.Y >= -double.Epsilon && i.X + i.Width - (g.X + g.Width) <= double.Epsilon && i.Y + i.Height - (g.Y + g.Height) <= double.Epsilon;
    }

    /// <summary>
    /// Recognizes a single RectSegment, or three to five segments: an optional leading move-to that
    /// replaces a as the start point, three line-to corners, and an optional fourth line-to back to
    /// the start.
    /// </summary>
    public Rectangle2 ToRectangle(PointD a)
    {
        if (segments.Count <= 0)
        {
            return null;
        }

        LineToSegment b;
        if (segments.Count == 1)
        {
            RectSegment g;
            if ((g = segments[0] as RectSegment) != null)
            {
                return CreateRect(g.X, g.Y, g.Width, g.Height);
            }

            return null;
        }

        int e = 0;
        double i, m;
        bool p, r;
        // Five segments need the leading move-to. With four and no move-to, the fourth line is
        // read as the closing edge back to a.
        if (segments.Count == 4 || segments.Count == 5)
        {
            MoveToSegment s;
            if ((s = segments[0] as MoveToSegment) != null)
            {
                a.X = s.X;
                a.Y = s.Y;
                e = 1;
            }
            else if (segments.Count >= 5)
            {
                return null;
            }

            if (segments.Count - e >= 4)
            {
                // The closing line must return exactly to the start point, with no tolerance.
                if ((b = segments[e + 3] as LineToSegment) == null || b.X != a.X || b.Y != a.Y)
                {
                    return null;
                }
            }
        }
        else if (segments.Count != 3)
        {
            return null;
        }

        // The first corner must share its x (p) or its y (r) with the start, tested with
        // NumericHelper.IsNearZeroSubnormal.
        if ((b = segments[e] as LineToSegment) == null)
        {
            return null;
        }

        i = b.X;
        m = b.Y;
        p = NumericHelper.IsNearZeroSubnormal(i - a.X);
        r = NumericHelper.IsNearZeroSubnormal(m - a.Y);
        if (!p && !r)
        {
            return null;
        }

        if ((b = segments[e + 2] as LineToSegment) == null)
        {
            return null;
        }

        // i and m become the corner opposite the start. Example: start (0,0), first L(0,5) gives
        // p; third L(4,0) passes the y test and sets i = 4 while m stays 5; the second line must
        // then be (4,5), giving rectangle (0,0,4,5).
        if (p)
        {
            if (!NumericHelper.IsNearZeroSubnormal(b.Y - a.Y))
            {
                return null;
            }

            // When the first corner equals the start, both flags hold and the opposite corner
            // collapses to the start, so only a zero-size rectangle can match.
            i = r ? a.X : b.X;
        }

        if (r)
        {
            if (!NumericHelper.IsNearZeroSubnormal(b.X - a.X))
            {
                return null;
            }

            m = p ? a.Y : b.Y;
        }

        if ((b = segments[e + 1] as LineToSegment) == null)
        {
            return null;
        }

        if (!NumericHelper.IsNearZeroSubnormal(i - b.X) || !NumericHelper.IsNearZeroSubnormal(m - b.Y))
        {
            return null;
        }

        // CreateRect turns negative extents into a positive size at the smaller origin.
        return CreateRect(a.X, a.Y, i - a.X, m - a.Y);
    }

    /// <summary>
    /// Normalizes signed extents. Example: (10, 0, -4, 3) gives X 6, Width 4, Y 0, Height 3.
    /// </summary>
    public static Rectangle2 CreateRect(double a, double b, double e, double g)
    {
        Rectangle2 i = new Rectangle2();
        if (e < 0d)
        {
            i.X = a + e;
            i.Width = -e;
        }
        else
        {
            i.X = a;
            i.Width = e;
        }

        if (g < 0d)
        {
            i.Y = b + g;
            i.Height = -g;
        }
        else
        {
            i.Y = b;
            i.Height = g;
        }

        return i;
    }

    /// <summary>
    /// Walks every segment while carrying the current point b, which starts at the given value and
    /// becomes each segment's end point afterwards. Move-to segments add nothing and only move b,
    /// so a path of move-tos alone yields null. With a transform a, the matrix helpers supply
    /// transformed extents instead of raw coordinates.
    /// </summary>
    public Rectangle2 ComputeBounds(AffineMatrix3 a, PointD b)
    {
        if (segments.Count <= 0)
        {
            return null;
        }

        Rectangle2 e = null;
        {
            CurveToSegment g;
            RectSegment i;
            ISegment m;
            double p, r, s, t;
            for (int v = 0; v < segments.Count; v++)
            {
                m = segments[v];
                switch (m.GetKind())
                {
                    case SegmentKind.LineTo:
                        if (a == null)
                        {
                            if (e == null)
                            {
                                // The first line seeds the bounds with a zero-size box at its
                                // start point; later lines only expand them.
                                e = new Rectangle2(b.X, b.Y, 0d, 0d);
                            }
                            else
                            {
                                e.ExpandToInclude(b.X, b.Y);
                            }

                            e.ExpandToInclude(m.GetX(), m.GetY());
                        }
                        else
                        {
                            a.TransformBounds(b.X, b.Y, m.GetX(), m.GetY(), out p, out r, out s, out t);
                            if (e == null)
                            {
                                e = new Rectangle2(p, r, s, t);
                            }
                            else
                            {
                                e.ExpandToIncludeRect(p, r, s, t);
                            }
                        }

                        break;
                    case SegmentKind.CurveTo:
                        g = (CurveToSegment)m;
                        if (a == null)
                        {
                            // Takes the extent of the cubic curve separately per axis, from the
                            // current point through both controls to the end point.
                            Rectangle2.BezierBounds(b.X, g.Control1X, g.Control2X, g.X, out p, out s);
                            Rectangle2.BezierBounds(b.Y, g.Control1Y, g.Control2Y, g.Y, out r, out t);
                        }
                        else
                        {
                            a.TransformQuad(b.X, b.Y, g.Control1X, g.Control1Y, g.Control2X, g.Control2Y, g.X, g.Y, out p, out r, out s, out t);
                        }

                        if (e == null)
                        {
                            e = new Rectangle2(p, r, s, t);
                        }
                        else
                        {
                            e.ExpandToIncludeRect(p, r, s, t);
                        }

                        break;
                    case SegmentKind.Rectangle:
                        i = (RectSegment)m;
                        if (a == null)
                        {
                            if (e == null)
                            {
                                e = new Rectangle2(i.X, i.Y, i.Width, i.Height);
                            }
                            else
                            {
                                e.ExpandToIncludeRect(i.X, i.Y, i.Width, i.Height);
                            }
                        }
                        else
                        {
                            a.GetBounds(i.X, i.Y, i.Width, i.Height, out p, out r, out s, out t);
                            if (e == null)
                            {
                                e = new Rectangle2(p, r, s, t);
                            }
                            else
                            {
                                e.ExpandToIncludeRect(p, r, s, t);
                            }
                        }

                        break;
                }

                // After a rectangle, the current point becomes the rectangle's anchor X,Y.
                b.X = m.GetX();
                b.Y = m.GetY();
            }
        }

        return e;
    }

    /// <summary>
    /// The rectangle becomes the new figure start. A CloseFigure straight afterwards adds nothing,
    /// because the last end point already equals the anchor.
    /// </summary>
    public void AddRectangle(double a, double b, double e, double g)
    {
        segments.Add(figureStart = new RectSegment(a, b, e, g));
    }

    public void CloseFigure()
    {
        // When figureStart is set, a segment exists, so reading the last segment below cannot
        // fail.
        if (figureStart == null)
        {
            return;
        }

        ISegment a = segments[segments.Count - 1];
        // The line back is skipped only on exact equality with the figure start.
        if (a.GetX() == figureStart.X && a.GetY() == figureStart.Y)
        {
            return;
        }

        segments.Add(new LineToSegment(figureStart.X, figureStart.Y));
    }

    public void MoveTo(double a, double b)
    {
        MoveToSegment e;
        if (segments.Count > 0)
        {
            // A move-to directly after another move-to overwrites the earlier one instead of
            // adding a segment.
            if ((e = segments[segments.Count - 1] as MoveToSegment) != null)
            {
                e.X = a;
                e.Y = b;
                return;
            }
        }

        segments.Add(figureStart = new MoveToSegment(a, b));
    }

    public void LineTo(double a, double b)
    {
        // Lines and curves are dropped silently until some segment exists to start from.
        if (segments.Count <= 0)
        {
            return;
        }

        segments.Add(new LineToSegment(a, b));
    }

    public void CurveTo(double a, double b, double e, double g, double i, double m)
    {
        if (segments.Count <= 0)
        {
            return;
        }

        segments.Add(new CurveToSegment(a, b, e, g, i, m));
    }

    /// <summary>
    /// With SecondAtEnd, (b,e) is the first control and the end point (g,i) doubles as the second.
    /// Otherwise the previous end point is the first control and (b,e) the second. Example:
    /// previous end (1,1) and args (2,2,3,3) give controls (1,1),(2,2) and end (3,3).
    /// </summary>
    public void SmoothCurveTo(ControlMode a, double b, double e, double g, double i)
    {
        if (segments.Count <= 0)
        {
            return;
        }

        CurveToSegment m;
        if (a == ControlMode.SecondAtEnd)
        {
            m = new CurveToSegment(b, e, g, i, g, i);
        }
        else
        {
            ISegment p = segments[segments.Count - 1];
            m = new CurveToSegment(p.GetX(), p.GetY(), b, e, g, i);
        }

        segments.Add(m);
    }

    internal sealed class LineToSegment : PointSegment
    {
        public LineToSegment()
        {
        }

        public LineToSegment(double a, double b) : base(a, b) { }
        public override SegmentKind GetKind()
        {
            return SegmentKind.LineTo;
        }

        public override PointSegment Clone()
        {
            return new LineToSegment(X, Y);
        }

        /// <summary>
        /// Exact coordinate equality; a null or differently typed argument returns false.
        /// </summary>
        public override bool SameAs(PointSegment a)
        {
            LineToSegment b;
            return (b = a as LineToSegment) != null && X == b.X && Y == b.Y;
        }
    }

    /// <summary>
    /// A rectangle anchored at the inherited X,Y; Width and Height are stored as given, including
    /// negative values.
    /// </summary>
    internal sealed class RectSegment : AnchoredSegment
    {
        public double Width;

        public double Height;

        public RectSegment()
        {
        }

        public RectSegment(double a, double b, double e, double g) : base(a, b)
        {
            Width = e;
            Height = g;
        }

        public override SegmentKind GetKind()
        {
            return SegmentKind.Rectangle;
        }

        public override AnchoredSegment Clone()
        {
            return new RectSegment(X, Y, Width, Height);
        }

        public override bool SameAs(AnchoredSegment a)
        {
            RectSegment b;
            return (b = a as RectSegment) != null && X == b.X && Y == b.Y && Width == b.Width && Height == b.Height;
        }
    }

    /// <summary>
    /// Base of the segments that carry their own position and therefore start a figure. The
    /// explicit ISegment members forward to the typed Clone and SameAs; a point segment reaches
    /// SameAs as null.
    /// </summary>
    internal abstract class AnchoredSegment : ISegment
    {
        public double X;

        public double Y;
        public abstract SegmentKind GetKind();

        public abstract AnchoredSegment Clone();

        public abstract bool SameAs(AnchoredSegment p0);

        public AnchoredSegment()
        {
        }

        public AnchoredSegment(double a, double b)
        {
            X = a;
            Y = b;
        }
        public double GetX() => X;
        public double GetY() => Y;
        ISegment ISegment.Clone() => Clone();

        bool ISegment.SameAs(ISegment a)
        {
            return SameAs(a as AnchoredSegment);
        }
    }

    internal sealed class CurveToSegment : PointSegment
    {
        public double Control1X;

        public double Control1Y;

        public double Control2X;

        public double Control2Y;

        public CurveToSegment()
        {
        }

        /// <summary>
        /// The argument order is first control, second control, then the end point; Clone depends
        /// on the same order.
        /// </summary>
        public CurveToSegment(double a, double b, double e, double g, double i, double m) : base(i, m)
        {
            Control1X = a;
            Control1Y = b;
            Control2X = e;
            Control2Y = g;
        }

        public override SegmentKind GetKind()
        {
            return SegmentKind.CurveTo;
        }

        public override PointSegment Clone()
        {
            return new CurveToSegment(Control1X, Control1Y, Control2X, Control2Y, X, Y);
        }

        public override bool SameAs(PointSegment a)
        {
            CurveToSegment b;
            // All six coordinates must match exactly.
            return (b = a as CurveToSegment) != null && X == b.X && Y == b.Y && Control1X == b.Control1X && Control1Y == b.Control1Y && Control2X == b.Control2X && Control2Y == b.Control2Y;
        }
    }

    internal sealed class MoveToSegment : AnchoredSegment
    {
        public MoveToSegment()
        {
        }

        public MoveToSegment(double a, double b) : base(a, b) { }
        public override SegmentKind GetKind()
        {
            return SegmentKind.MoveTo;
        }

        public override AnchoredSegment Clone()
        {
            return new MoveToSegment(X, Y);
        }

        public override bool SameAs(AnchoredSegment a)
        {
            MoveToSegment b;
            return (b = a as MoveToSegment) != null && X == b.X && Y == b.Y;
        }
    }

    /// <summary>
    /// Base of the segments that continue from the previous end point. GetX and GetY are
    /// implemented explicitly, so they are reachable only through ISegment.
    /// </summary>
    internal abstract class PointSegment : ISegment
    {
        public double X;

        public double Y;

        public abstract SegmentKind GetKind();

        public abstract PointSegment Clone();

        public abstract bool SameAs(PointSegment p0);

        public PointSegment()
        {
        }

        public PointSegment(double a, double b)
        {
            X = a;
            Y = b;
        }

        double ISegment.GetX()
        {
            return X;
        }

        double ISegment.GetY()
        {
            return Y;
        }

        ISegment ISegment.Clone()
        {
            return Clone();
        }

        bool ISegment.SameAs(ISegment a)
        {
            return SameAs(a as PointSegment);
        }
    }

    /// <summary>
    /// GetX and GetY report the end point; ComputeBounds uses it as the next segment's start.
    /// </summary>
    internal interface ISegment
    {

        double GetX();

        double GetY();

        SegmentKind GetKind();
        ISegment Clone();
        bool SameAs(ISegment p0);
    }

}

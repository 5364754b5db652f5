/*
 * Records a vector path as an ordered list of constructs. Subpath openers (a Start point or a
 * whole Rectangle) fix a position, and edges (Line, Curve) store only their end point, each one
 * beginning where the previous construct ended. MoveTo and AddRectangle open a subpath and
 * remember it so Close can draw back to its origin, while edges are ignored on an empty path. A
 * path may also begin with an edge, so Clone, Equals, ToRect and GetBounds take a start point for
 * that case. GetBounds walks the list while carrying the current point; IsContainedIn builds on
 * it, and ToRect recognises rectangles drawn as lines.
 */
using System;
using System.Collections.Generic;

using WebAlvetor.FlashEngine;
using System.Drawing;

namespace WebAlvetor.ABCpdf7.Internal.Render
{
    /// <summary>
    /// A cross-platform GraphicsPath implementation.  Supports subset of GraphicsPath and is not intended to be a full-blown API replacement.
    /// </summary>
    internal sealed class GraphicsPath
    {

        /// <summary>
        /// Kind tag that GetBounds switches on; each value corresponds to one concrete construct
        /// class.
        /// </summary>
        public enum ConstructType
        {
            Start = 0,
            Line = 1,
            Curve = 2,
            Rectangle = 3,
        }

        public enum Control
        {
            Start = 0,
            End = 1
        }

        /// <summary>
        /// Common view of every construct: the point where it leaves the pen, its kind, and
        /// value-based copy and comparison.
        /// </summary>
        public interface IConstruct
        {
            double EndX { get; }
            double EndY { get; }
            ConstructType ConstructType { get; }
            IConstruct Clone();
            bool Equals(IConstruct v);
        }

        /// <summary>
        /// Base for constructs that open a subpath; X, Y is both the origin and the end point, and
        /// Close draws back to it.
        /// </summary>
        public abstract class Subpath : IConstruct
        {
            public double X;
            public double Y;

#region IConstruct

            public double EndX { get { return X; } }
            public double EndY { get { return Y; } }

            public abstract ConstructType ConstructType { get; }
            public abstract Subpath Clone();
            public abstract bool Equals(Subpath v);

            IConstruct IConstruct.Clone() { return Clone(); }
            /// <summary>
            /// An argument that is not a Subpath becomes null and therefore compares unequal.
            /// </summary>
            bool IConstruct.Equals(IConstruct v) { return Equals(v as Subpath); }

#endregion

            public Subpath() { }
            public Subpath(double x, double y) { X = x; Y = y; }
        }

        /// <summary>
        /// A complete axis-aligned rectangle held as one construct; its end point is its X, Y
        /// corner, so a following edge starts from there.
        /// </summary>
        public sealed class Rectangle : Subpath
        {
            public double Width;
            public double Height;

            public Rectangle() { }
            public Rectangle(double x, double y, double width, double height) : base(x, y) { Width = width; Height = height; }

#region Subpath

            public override ConstructType ConstructType { get { return ConstructType.Rectangle; } }

            public override Subpath Clone() { return new Rectangle(X, Y, Width, Height); }
            public override bool Equals(Subpath v) 
            {
                Rectangle r = v as Rectangle;
                // Coordinates are compared exactly, with no tolerance.
                return r != null && X == r.X && Y == r.Y && Width == r.Width && Height == r.Height;
            }

#endregion

        }

        /// <summary>
        /// A plain move-to point that opens a subpath.
        /// </summary>
        public sealed class Start : Subpath
        {
            public Start() { }
            public Start(double x, double y) : base(x, y) { }

#region Subpath

            public override ConstructType ConstructType { get { return ConstructType.Start; } }

            public override Subpath Clone() { return new Start(X, Y); }
            public override bool Equals(Subpath v) 
            {
                Start s = v as Start;
                return s != null && X == s.X && Y == s.Y;
            }

#endregion

        }

        /// <summary>
        /// Base for constructs that continue from the previous end point; only the destination is
        /// stored, so an edge's geometry depends on the entry before it in the list.
        /// </summary>
        public abstract class Edge : IConstruct
        {
            public double EndX;
            public double EndY;

#region IConstruct

            double IConstruct.EndX { get { return EndX; } }
            double IConstruct.EndY { get { return EndY; } }

            public abstract ConstructType ConstructType { get; }
            public abstract Edge Clone();
            public abstract bool Equals(Edge v);

            IConstruct IConstruct.Clone() { return Clone(); }
            bool IConstruct.Equals(IConstruct v) { return Equals(v as Edge); }

#endregion

            public Edge() { }
            public Edge(double endX, double endY) { EndX = endX; EndY = endY; }
        }

        public sealed class Line : Edge
        {
            public Line() { }
            public Line(double endX, double endY) : base(endX, endY) { }

#region Edge

            public override ConstructType ConstructType { get { return ConstructType.Line; } }

            public override Edge Clone() { return new Line(EndX, EndY); }
            public override bool Equals(Edge v) 
            {
                Line l = v as Line;
                return l != null && EndX == l.EndX && EndY == l.EndY;
            }

#endregion

        }

        /// <summary>
        /// Cubic Bézier segment running from the current point through two control points to EndX,
        /// EndY.
        /// </summary>
        public sealed class Curve : Edge
        {
            public double ControlX0;
            public double ControlY0;
            public double ControlX1;
            public double ControlY1;

            public Curve() { }
            public Curve(double controlX0, double controlY0, double controlX1, double controlY1, double endX, double endY) : base(endX, endY) { ControlX0 = controlX0; ControlY0 = controlY0; ControlX1 = controlX1; ControlY1 = controlY1; }

#region Edge

            public override ConstructType ConstructType { get { return ConstructType.Curve; } }

            public override Edge Clone() { return new Curve(ControlX0, ControlY0, ControlX1, ControlY1, EndX, EndY); }
            public override bool Equals(Edge v) 
            {
                Curve c = v as Curve;
                return c != null && EndX == c.EndX && EndY == c.EndY && ControlX0 == c.ControlX0 && ControlY0 == c.ControlY0 && ControlX1 == c.ControlX1 && ControlY1 == c.ControlY1;
            }

#endregion

        }

        public GraphicsPath()
        {
            _list = new List<IConstruct>();
        }

        public int Count { get { return _list.Count; } }
        /// <summary>
        /// Last construct, whose end point is the current pen position; null when the path is
        /// empty.
        /// </summary>
        public IConstruct End { get { if (_list.Count > 0) { return _list[_list.Count - 1]; } return null; } }
        public IConstruct this[int i] { get { return _list[i]; } }
        
        /// <summary>
        /// Clearing _subpath as well keeps a later Close from drawing back to a subpath that is no
        /// longer in the list.
        /// </summary>
        public void Clear()
        {
            _list.Clear();
            _subpath = null;
        }

        /// <summary>
        /// Deep-copies the path. When the first construct is an edge, a Start at startPoint is put
        /// in front so the copy stands on its own; for example [Line(5,5)] with startPoint (1,1)
        /// becomes [Start(1,1), Line(5,5)].
        /// </summary>
        public GraphicsPath Clone(PointD startPoint)
        {
            GraphicsPath v = new GraphicsPath();

            if (_list.Count > 0)
            {
                IConstruct o = _list[0];
                if (o is Subpath)
                {
                    // We have a subpath start, so don't need new start.
                    if (v._list.Capacity < _list.Count) { v._list.Capacity = _list.Count; }
                }
                else
                {
                    // Room for the extra Start plus every existing construct.
                    if (v._list.Capacity < (_list.Count + 1)) { v._list.Capacity = (_list.Count + 1); }
                    v._list.Add(new Start(startPoint.X, startPoint.Y));
                }

                for (int i = 0; i < _list.Count; i++)
                {
                    o = _list[i];
                    // The construct is compared by reference, and the clone of the open subpath
                    // becomes the copy's _subpath, so Close on the copy targets the copy's own
                    // object.
                    if (o != _subpath)
                    {
                        v._list.Add(o.Clone());
                    }
                    else
                    {
                        v._list.Add(v._subpath = ((Subpath)o).Clone());
                    }
                }
            }

            return v;
        }

        /// <summary>
        /// Compares this path with v. When v begins with an edge, its start is implied by
        /// startPoint, so this path must begin with a Start exactly at startPoint, which is skipped
        /// before the rest is compared pair by pair. A path produced by v.Clone(startPoint)
        /// therefore equals v for the same startPoint.
        /// </summary>
        public bool Equals(GraphicsPath v, PointD startPoint)
        {
            int offset = 0;
            if (v._list.Count > 0 && !(v._list[0] is Subpath))
            {
                if (_list.Count <= 0) { return false; }

                Start s = _list[0] as Start;
                if (s == null || s.X != startPoint.X || s.Y != startPoint.Y) { return false; }
                offset = 1;
            }

            // The lengths must agree once the front Start is skipped, which also keeps j within
            // v's list in the loop below.
            if (_list.Count != v._list.Count + offset) { return false; }

            int j = 0;
            while (offset < _list.Count)
            {
                if (!_list[offset].Equals(v._list[j])) { return false; }
                offset++; j++;
            }

            return true;
        }

        /// <summary>
        /// Tests whether the path's bounds, expressed in the rectangle's coordinate space, lie
        /// inside rect within a tolerance of double.Epsilon; an empty path returns false. When both
        /// transforms are equal the bounds are taken without a transform. Otherwise the path
        /// transform is combined with the inverse of rectTransform, which is computed once and
        /// handed back through rectInvTransform so that later calls can reuse it.
        /// </summary>
        public bool IsContainedIn(MatrixD transform, MatrixD rectTransform, ref MatrixD rectInvTransform, RectD rect)
        {
            if (_list.Count <= 0) { return false; }

            if (transform.Equals(rectTransform)) { transform = null; }
            else
            {
                if (rectInvTransform == null)
                {
                    rectInvTransform = rectTransform.Clone();
                    rectInvTransform.Invert();
                }
                transform = new MatrixD(rectInvTransform, transform);
            }

            // Bounds are measured from the origin as the start point. Null means no Line, Curve or
            // Rectangle added any extent (for example a path holding only Start entries), and that
            // counts as contained.
            RectD boundsRect = GetBounds(transform, new PointD());
            if (boundsRect == null)
            {
                return true;
            }

            // The left and top edges may not lie before rect's, and the right and bottom edges may
            // not pass rect's far edges.
            if (boundsRect.X - rect.X < -double.Epsilon || boundsRect.Y - rect.Y < -double.Epsilon) { return false; }
            if (boundsRect.X + boundsRect.Width - (rect.X + rect.Width) > double.Epsilon) { return false; }
            if (boundsRect.Y + boundsRect.Height - (rect.Y + rect.Height) > double.Epsilon) { return false; }

            return true;
        }

        /// <summary>
        /// Recognises a path that draws an axis-aligned rectangle and returns it with a
        /// non-negative size, or null otherwise. Accepted forms are a single Rectangle, three Lines
        /// from startPoint, four Lines whose last returns to startPoint, or a leading Start (which
        /// replaces startPoint) followed by three Lines, or by four Lines that close.
        /// </summary>
        public RectD ToRect(PointD startPoint)
        {
            if (_list.Count <= 0) { return null; }

            Rectangle r;
            if (_list.Count == 1)
            {
                r = (_list[0] as Rectangle);
                if (r != null)
                {
                    return GetPositiveRect(r.X, r.Y, r.Width, r.Height);
                }

                return null;
            }

            int offset = 0;

            Start s;

            Line l;
            // Four or five entries allow one leading Start; five entries without a Start are
            // rejected.
            if (_list.Count == 4 || _list.Count == 5)
            {
                s = _list[0] as Start;
                if (s != null)
                {
                    startPoint.X = s.X;
                    startPoint.Y = s.Y;
                    offset = 1;
                }
                else if (_list.Count >= 5)
                {
                    return null;
                }

                // With four lines after any Start, the fourth must end exactly back at the start
                // point.
                if (_list.Count - offset >= 4)
                {
                    l = (_list[offset + 3] as Line);
                    if (l == null || l.EndX != startPoint.X || l.EndY != startPoint.Y) { return null; }
                }
            }
            else if (_list.Count != 3)
            {
                return null;
            }

            // With a Start present, offset 1 skips it, so the lines are always read at offset,
            // offset + 1 and offset + 2.
            l = (_list[offset] as Line);
            if (l == null) { return null; }

            // The flags mean "unchanged": xChange is true when the first line keeps X (a vertical
            // side), and yChange when it keeps Y (a horizontal side). A diagonal first line cannot
            // be a rectangle side.
            bool xChange = StaticMath.DoubleIsZero(l.EndX - startPoint.X);
            bool yChange = StaticMath.DoubleIsZero(l.EndY - startPoint.Y);
            if (!xChange && !yChange) { return null; }

            // At first the far corner is taken as the first line's end; the third line then
            // supplies the coordinate that the first line did not move.
            double width = l.EndX;
            double height = l.EndY;

            l = (_list[offset + 2] as Line);
            if (l == null) { return null; }

            // Vertical first side: the third line must come back to the start's Y, and its X
            // becomes the far corner's X.
            if (xChange)
            {
                if (!StaticMath.DoubleIsZero(l.EndY - startPoint.Y)) { return null; }
                width = (yChange ? startPoint.X : l.EndX);
            }

            // Horizontal first side: the third line must come back to the start's X, and its Y
            // becomes the far corner's Y.
            if (yChange)
            {
                if (!StaticMath.DoubleIsZero(l.EndX - startPoint.X)) { return null; }
                height = (xChange ? startPoint.Y : l.EndY);
            }

            // The second line must reach the far corner. For example, a start of (0,0) with lines
            // to (0,10), (20,10) and (20,0) gives the corner (20,10) and the rectangle 0, 0, 20,
            // 10.
            l = (_list[offset + 1] as Line);
            if (l == null) { return null; }
            if (!StaticMath.DoubleIsZero(width - l.EndX) || !StaticMath.DoubleIsZero(height - l.EndY)) { return null; }

            // width and height hold the far corner's coordinates here, so subtracting the start
            // gives a signed size that GetPositiveRect normalises.
            return GetPositiveRect(startPoint.X, startPoint.Y, width - startPoint.X, height - startPoint.Y);
        }

        /// <summary>
        /// Moves X, Y to the minimum corner and makes the size non-negative; for example x 10 with
        /// width -4 gives X 6 and Width 4.
        /// </summary>
        public static RectD GetPositiveRect(double x, double y, double width, double height)
        {
            RectD posRect = new RectD();
            if (width < 0)
            {
                posRect.X = x + width;
                posRect.Width = -width;
            }
            else
            {
                posRect.X = x;
                posRect.Width = width;
            }

            if (height < 0)
            {
                posRect.Y = y + height;
                posRect.Height = -height;
            }
            else
            {
                posRect.Y = y;
                posRect.Height = height;
            }

            return posRect;
        }

        /// <summary>
        /// Walks the list while carrying the current point in startPoint and unions the extent of
        /// each piece. A Start only moves the point; a Line covers its start and end, a Curve uses
        /// the Bézier bounds of its four points, and a Rectangle uses its own box. With a
        /// transform, the matrix computes each piece's bounds from the untransformed coordinates.
        /// Returns null for an empty path or one holding only Start entries.
        /// </summary>
        public RectD GetBounds(MatrixD transform, PointD startPoint)
        {
            if (_list.Count <= 0) { return null; }

            RectD boundingRect = null;
            for (int i = 0; i < _list.Count; i++)
            {
                IConstruct o = _list[i];
                ConstructType type = o.ConstructType;
                switch (type)
                {
                    case ConstructType.Line:
                        {
                            double x;
                            double y;
                            double width;
                            double height;

                            if (transform == null)
                            {
                                // The first Line seeds the box with its start point, which is why
                                // a zero-size rectangle is created before the union.
                                if (boundingRect == null) { boundingRect = new RectD(startPoint.X, startPoint.Y, 0, 0); }
                                else { boundingRect.Union(startPoint.X, startPoint.Y); }
                                boundingRect.Union(o.EndX, o.EndY);
                            }
                            else
                            {
                                transform.GetLineBounds(startPoint.X, startPoint.Y, o.EndX, o.EndY, out x, out y, out width, out height);
                                if (boundingRect == null) { boundingRect = new RectD(x, y, width, height); }
                                else { boundingRect.Union(x, y, width, height); }
                            }
                        }
                        break;

                    case ConstructType.Curve:
                        {
                            Curve curve = (Curve)o;
                            double x;
                            double y;
                            double width;
                            double height;

                            if (transform == null)
                            {
                                // Without a transform, X and Y are bounded separately, each from
                                // the start, the two controls and the end.
                                RectD.GetBezierBounds(startPoint.X, curve.ControlX0, curve.ControlX1, curve.EndX, out x, out width);
                                RectD.GetBezierBounds(startPoint.Y, curve.ControlY0, curve.ControlY1, curve.EndY, out y, out height);
                            }
                            else
                            {
                                transform.GetBezierBounds(startPoint.X, startPoint.Y, curve.ControlX0, curve.ControlY0, curve.ControlX1, curve.ControlY1, curve.EndX, curve.EndY, out x, out y, out width, out height);
                            }

                            if (boundingRect == null) { boundingRect = new RectD(x, y, width, height); }
                            else { boundingRect.Union(x, y, width, height); }
                        }
                        break;

                    case ConstructType.Rectangle:
                        {
                            Rectangle rectangle = (Rectangle)o;
                            if (transform == null)
                            {
                                if (boundingRect == null) { boundingRect = new RectD(rectangle.X, rectangle.Y, rectangle.Width, rectangle.Height); }
                                else { boundingRect.Union(rectangle.X, rectangle.Y, rectangle.Width, rectangle.Height); }
                            }
                            else
                            {
                                double x;
                                double y;
                                double width;
                                double height;
                                transform.GetRectBounds(rectangle.X, rectangle.Y, rectangle.Width, rectangle.Height, out x, out y, out width, out height);
                                if (boundingRect == null) { boundingRect = new RectD(x, y, width, height); }
                                else { boundingRect.Union(x, y, width, height); }
                            }
                        }
                        break;
                }

                // Every construct, including Start and Rectangle, sets the point from which the
                // next one begins.
                startPoint.X = o.EndX;
                startPoint.Y = o.EndY;
            }

            return boundingRect;
        }

        /// <summary>
        /// The rectangle is a self-contained subpath; it becomes the target of Close, and a
        /// following edge starts at its X, Y corner.
        /// </summary>
        public void AddRectangle(double x, double y, double width, double height)
        {
            _list.Add(_subpath = new Rectangle(x, y, width, height));
        }

        /// <summary>
        /// Adds a line back to the open subpath's origin, unless no subpath has been opened or the
        /// last construct already ends exactly there (as right after MoveTo).
        /// </summary>
        public void Close()
        {
            if (_subpath == null) { return; }

            IConstruct o = _list[_list.Count - 1];
            if (o.EndX == _subpath.X && o.EndY == _subpath.Y) { return; }

            _list.Add(new Line(_subpath.X, _subpath.Y));
        }

        /// <summary>
        /// When the last entry is already a Start, it is moved instead of adding another, so
        /// repeated moves leave a single Start.
        /// </summary>
        public void MoveTo(double x, double y)
        {
            if (_list.Count > 0)
            {
                Start s = _list[_list.Count - 1] as Start;
                if (s != null)
                {
                    s.X = x;
                    s.Y = y;
                    return;
                }
            }

            _list.Add(_subpath = new Start(x, y));
        }

        /// <summary>
        /// Ignored on an empty path, because an edge needs a preceding construct to start from.
        /// </summary>
        public void AddLine(double x, double y)
        {
            if (_list.Count <= 0) { return; }

            _list.Add(new Line(x, y));
        }

        public void AddCurve(double controlX0, double controlY0, double controlX1, double controlY1, double endX, double endY)
        {
            if (_list.Count <= 0) { return; }

            _list.Add(new Curve(controlX0, controlY0, controlX1, controlY1, endX, endY));
        }

        /// <summary>
        /// Builds a cubic from one given control point. With Control.Start the given point is the
        /// first control and the second control sits on the end point; with Control.End the first
        /// control sits on the current point, which is the last construct's end.
        /// </summary>
        public void AddCurve(Control control, double controlX, double controlY, double endX, double endY)
        {
            if (_list.Count <= 0) { return; }

            Curve c;
            if (control == Control.Start)
            {
                c = new Curve(controlX, controlY, endX, endY, endX, endY);
            }
            else
            {
                IConstruct o = _list[_list.Count - 1];
                c = new Curve(o.EndX, o.EndY, controlX, controlY, endX, endY);
            }

            _list.Add(c);
        }

        /// <summary>
        /// Constructs in drawing order; each edge starts at the previous entry's end point.
        /// </summary>
        private List<IConstruct> _list;
        /// <summary>
        /// Most recently opened Start or Rectangle, used by Close; null until a subpath is opened
        /// and again after Clear.
        /// </summary>
        private Subpath _subpath;

    }

} // Namespace

/*
 * Builds a geometry path from lines and cubic curves and exposes its point count, points and
 * compact byte form. SegmentAccessor holds a reference to the builder rather than a copy of the
 * points, so counts and points read through it follow later additions. Dispose and the finalizer
 * only suppress finalization; no other resource is released.
 */
using System;
using System.Diagnostics;
using System.Reflection;

    internal sealed class PathBuilder3 : IDisposable
    {
        private PathBuilder3.SegmentAccessor segments;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal GeometryPath path = new GeometryPath();

        public PathBuilder3()
        {
            SetSegments(new PathBuilder3.SegmentAccessor(this));
        }

        /// <summary>
        /// Starts from a copy of another builder's path; a null source gives an empty path.
        /// </summary>
        public PathBuilder3(PathBuilder3 list)
            : this()
        {
            if (list != null)
            {
                this.path.CopyFrom(ref list.path);
            }
        }

        ~PathBuilder3()
        {
            this.Dispose();
        }

        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }

        public int GetPointCount()
        {
            return path.CountPoints();
        }

        public byte[] GetBytes()
        {
            return path.ToCompactBytes();
        }

        public PathBuilder3.SegmentAccessor GetSegments()
        {
            return segments;
        }

        private void SetSegments(PathBuilder3.SegmentAccessor a)
        {
            segments = a;
        }

        public void BeginPath()
        {
            path.MarkLastSegmentEnd();
        }

        public void ClosePath()
        {
            path.StartNewFigure();
        }

        /// <summary>
        /// Each segment first passes its start point to AddMergedLine on the current path, then
        /// adds the rest; AddCurve passes its two control points and end point to AddCubic.
        /// </summary>
        public void AddLine(Point2D a, Point2D b)
        {
            path.AddMergedLine(a);
            path.AddLine(b);
        }

        public void AddCurve(Point2D a, Point2D b, Point2D c, Point2D d)
        {
            path.AddMergedLine(a);
            path.AddCubic(b, c, d);
        }

        [DefaultMember("Item")]
        internal struct SegmentAccessor
        {
            private PathBuilder3 owner;

            public SegmentAccessor(PathBuilder3 a0)
            {
                owner = a0;
            }

            public int Count()
            {
                return owner.path.Points.Count;
            }

            public Point2D GetSegment(int i)
            {
                return owner.path.Points[i];
            }
        }
    }

/*
 * Holds one straight or quadratic curved segment of a Flash shape as an end point plus, for
 * curves, a control point. The start is implied by the previous edge or the path's start point, so
 * the bounds, bit-count and write methods all take that start point. WriteBitsTo transforms and
 * rounds the points to integers and writes them as deltas from a shared pen point, which it
 * advances. Long straight deltas are split into several records so that each value fits 17 bits.
 * FromCubicBezier is a static helper that works on one coordinate of a cubic curve.
 */
using System;

namespace WebAlvetor.FlashWrite {
    /// <summary>
    /// Edge in a Flash shape.
    /// </summary>
    internal sealed class Edge {

        /// <summary>
        /// Straight edge if true, curved edge if false.
        /// </summary>
        private bool _straight;
        /// <summary>
        /// End point in untransformed shape units; the control point is used only when the edge is
        /// not straight.
        /// </summary>
        private double _endX;
        private double _endY;
        private double _controlX;
        private double _controlY;

        public Edge () {
            _straight = true;
        }

        public bool Straight {
            get { return _straight; }
            set { _straight = value; }
        }

        public double EndX {
            get { return _endX; }
            set { _endX = value; }
        }

        public double EndY {
            get { return _endY; }
            set { _endY = value; }
        }

        public double ControlX {
            get { return _controlX; }
            set { _controlX = value; }
        }

        public double ControlY {
            get { return _controlY; }
            set { _controlY = value; }
        }

        public WebAlvetor.FlashEngine.PointD EndPoint {
            get { return new WebAlvetor.FlashEngine.PointD (_endX, _endY); }
            set { _endX = value.X; _endY = value.Y; }
        }

        /// <summary>
        /// Approximates a cubic Bezier curve by quadratic Bezier curves.
        /// </summary>
        public static void FromCubicBezier (double start, double control0, double control1, double end,
            out double outControl0, out double outControl1, out double outControl2, out double outControl3) {
            // Works on one coordinate at a time, so it is called separately for X and Y. x0, x1
            // and x2 are midpoints of the cubic's control polygon, p0 and x3 are midpoints of
            // those, and the four outputs blend them. Example: start 0, control0 0, control1 0 and
            // end 8 give 0, 0.25, 1.75 and 5.
            double x1 = (control0 + control1) / 2.0;
            double x0 = (start + control0) / 2.0;
            double p0 = (x0 + x1) / 2.0;
            outControl0 = (start + x0 * 3.0) / 4.0;
            double x2 = (end + control1) / 2.0;
            double x3 = (x2 + x1) / 2.0;
            outControl3 = (end + x2 * 3.0) / 4.0;
            outControl1 = (p0 * 7.0 + x3) / 8.0;
            outControl2 = (x3 * 7.0 + p0) / 8.0;
        }

        /// <summary>
        /// Calculates the number of bits in the coordinate difference for writing this edge,
        /// for min and max x and y of the end point of the edge.
        /// </summary>
        public double GetCoordinateDifferenceBitCount (WebAlvetor.FlashEngine.PointD point, double translateX, double translateY) {
            // min and max start from the translated start point, so the result covers the absolute
            // move-to coordinates as well as the deltas; each later value is folded into min and
            // max.
            double min = point.X + translateX;
            double max = Math.Abs (min);
            WebAlvetor.FlashEngine.StaticMath.GetMaxForBitCount (ref min, ref max, point.Y + translateY);
            // The deltas mirror what WriteBitsTo writes: end minus start for lines, and control
            // minus start plus end minus control for curves. They are unscaled, which is why
            // DefineShape checks the result against 17 bits at scale 1.
            if (_straight) {
                WebAlvetor.FlashEngine.StaticMath.GetMaxForBitCount (ref min, ref max, _endX - point.X);
                WebAlvetor.FlashEngine.StaticMath.GetMaxForBitCount (ref min, ref max, _endY - point.Y);
            } else {
                WebAlvetor.FlashEngine.StaticMath.GetMaxForBitCount (ref min, ref max, _controlX - point.X);
                WebAlvetor.FlashEngine.StaticMath.GetMaxForBitCount (ref min, ref max, _controlY - point.Y);
                WebAlvetor.FlashEngine.StaticMath.GetMaxForBitCount (ref min, ref max, _endX - _controlX);
                WebAlvetor.FlashEngine.StaticMath.GetMaxForBitCount (ref min, ref max, _endY - _controlY);
            }
            return WebAlvetor.FlashEngine.StaticMath.GetBitCount (min, max);
        }

        public WebAlvetor.FlashEngine.RectD GetBounds (WebAlvetor.FlashEngine.PointD point) {
            if (_straight) {
                // Straight edge: a box spanning start and end, with width and height never
                // negative.
                WebAlvetor.FlashEngine.RectD result = new WebAlvetor.FlashEngine.RectD ();
                if (point.X <= _endX) {
                    result.X = point.X;
                    result.Width = _endX - point.X;
                } else {
                    result.X = _endX;
                    result.Width = point.X - _endX;
                }
                if (point.Y <= _endY) {
                    result.Y = point.Y;
                    result.Height = _endY - point.Y;
                } else {
                    result.Y = _endY;
                    result.Height = point.Y - _endY;
                }
                return result;
            } else {
                // The quadratic is raised to the equivalent cubic, whose inner control points lie
                // two thirds of the way from each end toward the quadratic control, so the cubic
                // bounds routine can be used.
                return WebAlvetor.FlashEngine.RectD.GetBezierBounds (point.X, point.Y,
                    (point.X + _controlX * 2.0) / 3.0, (point.Y + _controlY * 2.0) / 3.0,
                    (_endX + _controlX * 2.0) / 3.0, (_endY + _controlY * 2.0) / 3.0,
                    _endX, _endY);
            }
        }

        /// <summary>
        /// Writes this edge to a <see cref="SwfWriter"/>.
        /// </summary>
        public int WriteBitsTo (SwfWriter writer, ref ShapeTransform transform, ref System.Drawing.Point point) {
            int controlXDiff, controlYDiff;
            int endXDiff, endYDiff;
            int bitCount, numBits;

            if (!_straight) {
                // Control deltas are measured from the pen point and end deltas from the rounded
                // control point, so rounding errors do not build up along the curve, and the pen
                // ends on the rounded end point.
                controlXDiff = WebAlvetor.FlashEngine.StaticMath.ClampToInt32 (Math.Round (transform.TransformX (_controlX)) - point.X);
                controlYDiff = WebAlvetor.FlashEngine.StaticMath.ClampToInt32 (Math.Round (transform.TransformY (_controlY)) - point.Y);
                endXDiff = WebAlvetor.FlashEngine.StaticMath.ClampToInt32 (Math.Round (transform.TransformX (_endX)) - point.X - controlXDiff);
                endYDiff = WebAlvetor.FlashEngine.StaticMath.ClampToInt32 (Math.Round (transform.TransformY (_endY)) - point.Y - controlYDiff);
                // A curve uses one bit width for all four values, at least 2. The 6-bit header
                // stores numBits - 2, and the return value is 6 header bits plus four values.
                bitCount = Math.Max (2, Math.Max (SwfWriter.GetBitCount (controlXDiff),
                    Math.Max (SwfWriter.GetBitCount (controlYDiff),
                    Math.Max (SwfWriter.GetBitCount (endXDiff), SwfWriter.GetBitCount (endYDiff)))));
                numBits = Math.Min (17, bitCount);
                writer.WriteBits (0x20 + numBits - 2, 6);
                writer.Write17BitsMax (ref controlXDiff, ref controlYDiff, ref endXDiff, ref endYDiff, bitCount);
                point.X += controlXDiff + endXDiff;
                point.Y += controlYDiff + endYDiff;
                return 6 + numBits * 4;
            }

            endXDiff = WebAlvetor.FlashEngine.StaticMath.ClampToInt32 (Math.Round (transform.TransformX (_endX)) - point.X);
            endYDiff = WebAlvetor.FlashEngine.StaticMath.ClampToInt32 (Math.Round (transform.TransformY (_endY)) - point.Y);
            // Don't write empty edges.
            if (endXDiff == 0 && endYDiff == 0)
                return 0;

            // Write record(s) with at most 17 bits per value.
            if (Math.Abs (endXDiff) < 65536 && Math.Abs (endYDiff) < 65536)
                return WriteEndBitsTo (writer, ref point, endXDiff, endYDiff);
            else {
                // Deltas of 65536 or more in magnitude are split along the line into count pieces.
                // count starts at the larger magnitude divided by 65535 and grows until the
                // rounded-up piece length fits 17 bits.
                int maxValue = Math.Abs (endXDiff) >= Math.Abs (endYDiff) ? endXDiff : endYDiff;
                int count = Math.Abs (maxValue) / 65535; // count-1 is the number of extra records which are necessary.
                int divisor;
                while (true) {
                    divisor = (Math.Abs (maxValue) + count - 1) / count;
                    bitCount = SwfWriter.GetBitCount (divisor);
                    if (bitCount <= 17)
                        break;
                    ++count;
                }
                bitCount = 0;
                int prevXDiff = 0, prevYDiff = 0;
                for (int i = 0; i < count; ++i) {
                    // Each piece is the difference of cumulative positions computed in long, so
                    // the pieces sum exactly to the total without overflow; for example, 200000 in
                    // 4 pieces gives 50000 each.
                    int curXDiff = (int) ((((long) endXDiff) * (i + 1)) / count), curYDiff = (int) ((((long) endYDiff) * (i + 1)) / count);
                    bitCount += WriteEndBitsTo (writer, ref point, curXDiff - prevXDiff, curYDiff - prevYDiff);
                    prevXDiff = curXDiff;
                    prevYDiff = curYDiff;
                }
                return bitCount;
            }
        }

        /// <summary>
        /// Picks the shortest form: a horizontal or vertical record carrying one value after an
        /// 8-bit header, or a general record carrying both values after a 7-bit header. Each form
        /// uses at least 2 bits per value, and the return is header bits plus value bits.
        /// </summary>
        private int WriteEndBitsTo (SwfWriter writer, ref System.Drawing.Point point, int endXDiff, int endYDiff) {
            int bitCount;
            if (endYDiff == 0) {
                bitCount = Math.Max (2, SwfWriter.GetBitCount (endXDiff));
                writer.WriteBits (0xc0 + ((bitCount - 2) << 2), 8);
                writer.Write17BitsMax (ref endXDiff, bitCount);
                point.X += endXDiff;
                return 8 + bitCount;
            }
            if (endXDiff == 0) {
                bitCount = Math.Max (2, SwfWriter.GetBitCount (endYDiff));
                writer.WriteBits (0xc1 + ((bitCount - 2) << 2), 8);
                writer.Write17BitsMax (ref endYDiff, bitCount);
                point.Y += endYDiff;
                return 8 + bitCount;
            }

            bitCount = Math.Max (2, Math.Max (SwfWriter.GetBitCount (endXDiff), SwfWriter.GetBitCount (endYDiff)));
            writer.WriteBits (0x61 + ((bitCount - 2) << 1), 7);
            writer.Write17BitsMax (ref endXDiff, ref endYDiff, bitCount);
            point.X += endXDiff;
            point.Y += endYDiff;
            return 7 + 2 * bitCount;
        }
    }
}

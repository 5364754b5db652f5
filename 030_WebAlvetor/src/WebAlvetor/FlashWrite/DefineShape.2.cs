/*
 * Collects fill styles, line styles and edges for one shape and writes them as a DefineShape2, 3
 * or 4 tag. Callers add styles and get 1-based indices back, where 0 means no style. They append
 * edges with AddEdge and close each path with EndPath or StrokePath, which records the styles and
 * the exclusive end index of that path's edges and grows the running bounds. WriteTo picks the
 * lowest tag version the styles need, chooses a translation and power-of-two scale so coordinates
 * fit the record bit widths, then writes the style arrays followed by style-change and edge
 * records. Clear resets everything so the instance can be reused.
 */
using System;
using System.Collections.Generic;

namespace WebAlvetor.FlashWrite {
    /// <summary>
    /// A Flash shape.
    /// </summary>
    /// <remarks>
    /// Supports multiple paths with fill and line styles, with caps and joins.
    /// </remarks>
    internal sealed class DefineShape {

        /// <summary>
        /// Union of the bounds of all ended paths, with stroked paths inflated by their width; null
        /// until EndPath first records a path, and set back to null by Clear.
        /// </summary>
        private WebAlvetor.FlashEngine.RectD _bounds;

        /// <summary>
        /// Bounds of filled paths, calculated while ending paths.
        /// </summary>
        private WebAlvetor.FlashEngine.RectD _nonStrokeBounds;

        /// <summary>
        /// Calculated while Clear()ing and ending paths.
        /// </summary>
        private bool _hasStroke;

        /// <summary>
        /// Both style lists are addressed by 1-based indices stored in ShapeRecord, which leaves
        /// index 0 free to mean no style.
        /// </summary>
        private List<FillStyle> _fillStyleList;
        private List<LineStyle> _lineStyleList;
        /// <summary>
        /// Edges of all paths in order. Each ShapeRecord owns the slice from the previous record's
        /// EdgeEnd up to its own EdgeEnd. Edges after the last EdgeEnd belong to the path still
        /// being built.
        /// </summary>
        private List<Edge> _edgeList;

        /// <summary>
        /// Paths of the shape.
        /// </summary>
        private List<ShapeRecord> _shapeRecordList;

        public DefineShape () {
            _fillStyleList = new List<FillStyle> ();
            _lineStyleList = new List<LineStyle> ();
            _edgeList = new List<Edge> ();
            _shapeRecordList = new List<ShapeRecord> ();
        }

        /// <summary>
        /// True if shape is empty (without any paths).
        /// </summary>
        public bool IsEmpty {
            // Pending edges count too, so a shape that has edges but no EndPath yet is not empty.
            get { return (_edgeList.Count <= 0 && _shapeRecordList.Count <= 0); }
        }

        /// <summary>
        /// Includes half the stroke width of stroked paths.
        /// </summary>
        public WebAlvetor.FlashEngine.RectD Bounds {
            get { return _bounds; }
        }

        /// <summary>
        /// Number of paths created.
        /// </summary>
        public int PathCount {
            get { return _shapeRecordList.Count; }
        }

        /// <summary>
        /// Number of edges added since last EndPath().
        /// </summary>
        public int CurrentEdgeCount {
            get {
                // Edges past the last recorded EdgeEnd are the ones not yet assigned to a path;
                // with no records, every edge is pending.
                if (_shapeRecordList.Count > 0)
                    return _edgeList.Count - _shapeRecordList[_shapeRecordList.Count - 1].EdgeEnd;
                else
                    return _edgeList.Count;
            }
        }

        /// <summary>
        /// Start point of the current sub-path.
        /// </summary>
        public WebAlvetor.FlashEngine.PointD CurrentStartPoint {
            get {
                // Returns the end point of the last edge of the most recently ended path, or the
                // origin when no path has been ended. EdgeEnd is at least 1 here because EndPath
                // only records a path that has edges, so the index is valid.
                if (_shapeRecordList.Count > 0) {
                    return _edgeList[_shapeRecordList[_shapeRecordList.Count - 1].EdgeEnd - 1].EndPoint;
                } else {
                    return new WebAlvetor.FlashEngine.PointD ();
                }
            }
        }

        /// <summary>
        /// End point of the current edge.
        /// </summary>
        public WebAlvetor.FlashEngine.PointD CurrentEndPoint {
            get {
                // Returns the origin when there are no edges at all, including after Clear.
                if (_edgeList.Count > 0) {
                    return _edgeList[_edgeList.Count - 1].EndPoint;
                } else {
                    return new WebAlvetor.FlashEngine.PointD ();
                }
            }
        }

        /// <summary>
        /// Returns 1-based index or 0 if not found.
        /// </summary>
        public int FindSolidFillStyle (System.Drawing.Color color) {
            // Linear search for the first solid fill with exactly this color; non-solid fills
            // never match. Returning i + 1 keeps the 1-based convention.
            for (int i = 0; i < _fillStyleList.Count; ++i) {
                var fillStyle = _fillStyleList[i];
                if (fillStyle.StyleType == WebAlvetor.FlashEngine.SwfFillStyleType.Solid
                    && fillStyle.Color == color)
                    return i + 1;
            }
            return 0;
        }

        /// <summary>
        /// Returns 1-based index or 0 if not found.
        /// </summary>
        public int FindSolidLineStyle (double width, System.Drawing.Color color,
                System.Drawing.Drawing2D.LineJoin join, System.Drawing.Drawing2D.LineCap startCap, System.Drawing.Drawing2D.LineCap endCap) {
            for (int i = 0; i < _lineStyleList.Count; ++i) {
                var lineStyle = _lineStyleList[i];
                // All six conditions must hold, with width compared exactly as a double. The first
                // match wins, so an identical style added later is never returned.
                if (lineStyle.Width == width
                    && lineStyle.FillStyle.StyleType == WebAlvetor.FlashEngine.SwfFillStyleType.Solid
                    && lineStyle.FillStyle.Color == color
                    && lineStyle.StrokeFlags.JoinEquals (join)
                    && lineStyle.StrokeFlags.StartCapEquals (startCap)
                    && lineStyle.StrokeFlags.EndCapEquals (endCap)) {
                    return i + 1;
                }
            }
            return 0;
        }

        /// <summary>
        /// Empty out all shape data to allow redefining the shape.
        /// </summary>
        public void Clear () {
            // Bounds go back to null so that the next EndPath starts them fresh instead of
            // unioning with the old shape.
            _bounds = null;
            _nonStrokeBounds = null;
            _hasStroke = false;
            _fillStyleList.Clear ();
            _lineStyleList.Clear ();
            _edgeList.Clear ();
            _shapeRecordList.Clear ();
        }

        public FillStyle AddFillStyle (out int outI) {
            var fillStyle = new FillStyle ();
            _fillStyleList.Add (fillStyle);
            // The count after adding equals the new style's 1-based index.
            outI = _fillStyleList.Count;
            return fillStyle;
        }

        public LineStyle AddLineStyle (out int outI) {
            var fillStyle = new LineStyle ();
            _lineStyleList.Add (fillStyle);
            // As with fills, the count after adding is the 1-based index used by EndPath and
            // StrokePath.
            outI = _lineStyleList.Count;
            return fillStyle;
        }

        /// <summary>
        /// The new edge starts straight, with its end at the origin until the caller sets it. It
        /// belongs to the current path but is not tied to a record until EndPath.
        /// </summary>
        public Edge AddEdge () {
            var edge = new Edge ();
            _edgeList.Add (edge);
            return edge;
        }

        /// <summary>
        /// Stroke-only path: both fill styles are 0, so it grows _bounds but never
        /// _nonStrokeBounds.
        /// </summary>
        public void StrokePath (int lineStyle, WebAlvetor.FlashEngine.PointD startPoint) {
            EndPath (0, 0, lineStyle, startPoint);
        }

        public void EndPath (int fillStyle0, int fillStyle1, int lineStyle, WebAlvetor.FlashEngine.PointD startPoint) {
            // The current path's edges run from the previous record's EdgeEnd to the end of
            // _edgeList. If none were added since, no record is created and the given styles and
            // start point are dropped.
            int edgeBegin = (_shapeRecordList.Count <= 0) ? 0 : _shapeRecordList[_shapeRecordList.Count - 1].EdgeEnd;
            int edgeEnd = _edgeList.Count;
            if (edgeBegin >= edgeEnd)
                return;
            // EdgeEnd is stored as an exclusive end, which is how later EndPath calls and WriteTo
            // find where this path's edges stop.
            _shapeRecordList.Add (new ShapeRecord (
                fillStyle0, fillStyle1, lineStyle, edgeEnd, startPoint));

            // Each edge only knows its end, so its bounds are taken from the previous edge's end
            // point; the first edge starts from startPoint.
            var edge = _edgeList[edgeBegin];
            var bounds = edge.GetBounds (startPoint);
            while (++edgeBegin < edgeEnd) {
                var prevEdge = edge;
                edge = _edgeList[edgeBegin];
                bounds.Union (edge.GetBounds (prevEdge.EndPoint));
            }

            // createdBounds is true while bounds is the same object that has just been stored in
            // _nonStrokeBounds, so changing it would also change that field.
            bool createdBounds = false;
            if (fillStyle0 > 0 || fillStyle1 > 0) {
                if (_nonStrokeBounds != null)
                    _nonStrokeBounds.Union (bounds);
                else {
                    _nonStrokeBounds = bounds;
                    createdBounds = true;
                }
            }
            if (lineStyle > 0) {
                _hasStroke = true;
                // lineStyle is 1-based, so its entry is at index lineStyle - 1.
                double lineWidth = _lineStyleList[lineStyle - 1].Width;
                // Example: width 4 turns a box at X 10 with width 20 into X 8 with width 24, and
                // changes Y and Height the same way.
                if (lineWidth > 0.0) {
                    if (createdBounds) {
                        // Don't alter _nonStrokeBounds.
                        bounds = new WebAlvetor.FlashEngine.RectD (bounds);
                        createdBounds = false;
                    }
                    // Add half line width around, ignoring half line width offset at joints and end caps, 
                    // and inline stroke width and additional stroke outside of path aspects.
                    bounds.X -= lineWidth / 2.0;
                    bounds.Width += lineWidth;
                    bounds.Y -= lineWidth / 2.0;
                    bounds.Height += lineWidth;
                }
            }
            if (_bounds != null) {
                _bounds.Union (bounds);
            } else {
                // When bounds is still held by _nonStrokeBounds (a filled path without stroke
                // inflation), a copy is stored so the two fields never share one object.
                _bounds = createdBounds ? new WebAlvetor.FlashEngine.RectD (bounds) : bounds;
            }
        }

        /// <summary>
        /// Returns the largest bit count any edge needs for its coordinate differences. It walks
        /// each record's edge slice, using the record's StartPoint as the first edge's start and
        /// each edge's end as the next edge's start. WriteTo passes the negated translation and
        /// compares the result with 17.
        /// </summary>
        private double GetBitCountFor17Bit (double translateX, double translateY) {
            double bitCount = 0.0;
            int edgeBegin = 0;
            for (int i = 0; i < _shapeRecordList.Count; ++i) {
                var shapeRecord = _shapeRecordList[i];
                if (edgeBegin < shapeRecord.EdgeEnd) {
                    var point = shapeRecord.StartPoint;
                    var edge = _edgeList[edgeBegin];
                    var edgeBitCount = edge.GetCoordinateDifferenceBitCount (point, translateX, translateY);
                    if (edgeBitCount > bitCount)
                        bitCount = edgeBitCount;
                    while (++edgeBegin < shapeRecord.EdgeEnd) {
                        point = edge.EndPoint;
                        edge = _edgeList[edgeBegin];
                        edgeBitCount = edge.GetCoordinateDifferenceBitCount (point, translateX, translateY);
                        if (edgeBitCount > bitCount)
                            bitCount = edgeBitCount;
                    }
                }
            }
            return bitCount;
        }

        /// <summary>
        /// Writes this shape to a Flash file.
        /// </summary>
        /// <param name="writer">Writer for the Flash file.</param>
        /// <param name="characterId">Flash character id for this shape.</param>
        /// <param name="outTransform">Transform that was applied to the shape data.</param>
        public VisualId WriteTo (SwfWriter writer, UInt16 characterId, out ShapeTransform outTransform) {
            uint contentLength;
            // With no paths, or more styles than a 16-bit extended count can hold, a minimal
            // DefineShape2 is written: the character id, a zero rect and four zero bytes. That
            // makes contentLength 6 bytes plus the rect size.
            if (_shapeRecordList.Count <= 0 || _fillStyleList.Count >= 65536 || _lineStyleList.Count >= 65536) {
                contentLength = 6u + SwfWriter.GetRectByteCount (0, 0, 0, 0);
                writer.WriteTagHeader (contentLength, WebAlvetor.FlashEngine.SwfTagType.DefineShape2);
                writer.WriteUInt16 (characterId);
                writer.WriteRect (0, 0, 0, 0);
                writer.WriteByte (0);
                writer.WriteByte (0);
                writer.WriteByte (0);
                writer.WriteByte (0);
                outTransform = new ShapeTransform (1.0, 0.0, 0.0);
                // The tag header sits 2 bytes before the content just written, so the span is
                // measured back from the current position.
                return new VisualId (characterId, writer.Position - (2u + contentLength), 2u + contentLength);
            }

            // The version starts at 2. A line style needing 4 ends the scan and one needing 3
            // raises it. Fill styles are checked only while the version is below 3, and they can
            // raise it to 3 at most.
            int shapeVersion = 2;
            int i;
            for (i = 0; i < _lineStyleList.Count; ++i) {
                int curVersion = _lineStyleList[i].ShapeVersion;
                if (curVersion >= 4) {
                    shapeVersion = 4;
                    break;
                } else if (curVersion >= 3)
                    shapeVersion = 3;
            }
            if (shapeVersion < 3) {
                for (i = 0; i < _fillStyleList.Count; ++i) {
                    int curVersion = _fillStyleList[i].ShapeVersion;
                    if (curVersion >= 3) {
                        shapeVersion = 3;
                        break;
                    }
                }
            }

            // Convert coordinates to nearest integer values.
            double translateX, translateY;
            WebAlvetor.FlashEngine.RectD rect;
            double bitCount17;
            double bitShift;
            double bitCount;
            double divisor;
            // Without bounds nothing is translated, and only the edge deltas limit the scale. For
            // example, an edge needing 19 bits gives a divisor of 2^(19-17) = 4.
            if (_bounds == null) {
                translateX = 0.0;
                translateY = 0.0;
                rect = null;
                bitCount17 = GetBitCountFor17Bit (-translateX, -translateY);
                divisor = bitCount17 <= 17.0 ? 1.0 : Math.Pow (2.0, bitCount17 - 17.0);
                bitCount = 0.0;
            } else {
                // Rounded center.
                translateX = _bounds.X + _bounds.Width / 2.0;
                translateY = _bounds.Y + _bounds.Height / 2.0;
                // rect is the bounds shifted so that the center sits at the origin, which keeps
                // its coordinates as small as possible.
                rect = new WebAlvetor.FlashEngine.RectD (_bounds);
                rect.X -= translateX;
                rect.Y -= translateY;

                bitCount17 = GetBitCountFor17Bit (-translateX, -translateY);
                bitCount = rect.CoordinateBitCount;
                // bitCountExtra is how far the data exceeds its limits: 17 bits for edge deltas
                // and 31 for the bounds rect coordinates. For example, edges needing 19 bits and a
                // rect needing 20 give max(2, -11) = 2, so the divisor is 4.
                double bitCountExtra = Math.Max (bitCount17 - 17.0, bitCount - 31.0);
                if (bitCountExtra <= 0) {
                    divisor = 1.0;
                    translateX = Math.Truncate (translateX);
                    translateY = Math.Truncate (translateY);
                } else {
                    divisor = Math.Pow (2.0, bitCountExtra);
                    // Subtracting the remainder moves the translation toward zero onto a multiple
                    // of divisor, so the scaled translation stays whole. For example, 1000.7 with
                    // divisor 4 becomes 1000.
                    translateX -= (translateX % divisor);
                    translateY -= (translateY % divisor);
                }
                // Moving the translation changes the rect's bit count, which may change the needed
                // divisor and in turn the translation. The loop recomputes until the rect bit
                // count or bitCountExtra stops changing. From the third pass on, it keeps the
                // newest divisor without moving the translation again.
                for (int loops = 0; ; ++loops) {
                    rect.X = _bounds.X - translateX;
                    rect.Y = _bounds.Y - translateY;
                    bitShift = rect.CoordinateBitCount;
                    if (bitShift == bitCount)
                        break;
                    bitCount = bitShift;
                    double prevBitCountExtra = Math.Max (bitCount17 - 17.0, bitCount - 31.0);
                    if (prevBitCountExtra == bitCountExtra)
                        break;
                    bitCountExtra = prevBitCountExtra;
                    if (bitCountExtra <= 0) {
                        divisor = 1.0;
                        if (loops >= 2)
                            break;
                        translateX = Math.Truncate (_bounds.X + _bounds.Width / 2.0);
                        translateY = Math.Truncate (_bounds.Y + _bounds.Height / 2.0);
                    } else {
                        divisor = Math.Pow (2.0, bitCountExtra);
                        if (loops >= 2)
                            break;
                        translateX -= (_bounds.X + _bounds.Width / 2.0) % divisor;
                        translateY -= (_bounds.Y + _bounds.Height / 2.0) % divisor;
                    }
                }
            }
            // When no down-scaling was needed and there are spare bits, small shapes are scaled up
            // for precision. The shift is capped by the spare rect bits, the spare edge-delta
            // bits, and 10 minus the bit length of the smaller side. For a side of 100 that last
            // cap is 10 - 7 = 3; if the other caps allow it, divisor becomes 0.125 and coordinates
            // are multiplied by 8.
            if (divisor <= 1.0 && rect != null && bitCount17 < 17.0) {
                double minShapeSize = Math.Min (Math.Abs (rect.Width), Math.Abs (rect.Height));
                if (minShapeSize <= 512.0 && minShapeSize > 0.0) {
                    bitShift = Math.Min (31.0 - bitCount, Math.Min (17.0 - bitCount17, 10.0 - Math.Ceiling (Math.Log (minShapeSize, 2.0))));
                    if (bitShift > 0)
                        divisor = Math.Pow (0.5, bitShift);
                }
            }

            // outTransform reports to the caller the scale and translation that were chosen.
            // recipTransform, with scale 1 / divisor and negated translation, is applied to every
            // rect, style and edge that is written.
            outTransform = new ShapeTransform (divisor, translateX, translateY);
            ShapeTransform recipTransform = new ShapeTransform (1.0 / divisor, -translateX, -translateY);

            writer.WriteTagHeader (63, shapeVersion < 3
                ? WebAlvetor.FlashEngine.SwfTagType.DefineShape2
                : (shapeVersion < 4 ? WebAlvetor.FlashEngine.SwfTagType.DefineShape3 : WebAlvetor.FlashEngine.SwfTagType.DefineShape4));
            // A UInt32 placeholder is written at shapeHeaderOffset and patched with WriteUInt32At
            // once all content is written, because the size depends on variable-width records.
            long shapeHeaderOffset = writer.Position;
            writer.WriteUInt32 (0u);
            writer.WriteUInt16 (characterId);
            // The 5 bytes are the character id (2), the fill and line style count bytes (1 each)
            // and the byte holding both bit widths (1); each extended count below adds 2 more.
            contentLength = 5u + writer.WriteClampedRect (_bounds ?? new WebAlvetor.FlashEngine.RectD (), ref recipTransform);
            // Version 4 also writes the fill-only bounds. When only stroked paths exist, it falls
            // back to a zero-size rect at the transformed top-left of _bounds. It then writes one
            // byte telling whether any path was stroked.
            if (shapeVersion >= 4) {
                if (_nonStrokeBounds != null)
                    contentLength += writer.WriteClampedRect (_nonStrokeBounds, ref recipTransform);
                else if (_bounds != null) {
                    int recipX = WebAlvetor.FlashEngine.StaticMath.ClampToInt32 (recipTransform.TransformX (_bounds.X));
                    int recipY = WebAlvetor.FlashEngine.StaticMath.ClampToInt32 (recipTransform.TransformY (_bounds.Y));
                    contentLength += writer.WriteRect (recipX, recipY, recipX, recipY);
                } else {
                    contentLength += writer.WriteRect (0, 0, 0, 0);
                }
                ++contentLength;
                writer.WriteByte (_hasStroke ? (byte) 1 : (byte) 0);
            }

            // Counts below 255 fit in one byte. Otherwise 255 is followed by a UInt16 count, which
            // the 65536 check above keeps in range.
            if (_fillStyleList.Count < 255)
                writer.WriteByte ((byte) _fillStyleList.Count);
            else {
                writer.WriteByte (255);
                writer.WriteUInt16 ((ushort) _fillStyleList.Count);
                contentLength += 2;
            }
            for (i = 0; i < _fillStyleList.Count; ++i) {
                contentLength += _fillStyleList[i].WriteTo (writer, shapeVersion, ref recipTransform);
            }

            if (_lineStyleList.Count < 255)
                writer.WriteByte ((byte) _lineStyleList.Count);
            else {
                writer.WriteByte (255);
                writer.WriteUInt16 ((ushort) _lineStyleList.Count);
                contentLength += 2;
            }
            for (i = 0; i < _lineStyleList.Count; ++i) {
                contentLength += _lineStyleList[i].WriteTo (writer, shapeVersion, ref recipTransform);
            }

            // Style index fields in change records use just enough bits for the largest 1-based
            // index. Fill bits go in the high nibble and line bits in the low nibble.
            int fillBits = _fillStyleList.Count <= 0 ? 0 : SwfWriter.GetBitCountUnsigned((uint)_fillStyleList.Count);
            int lineBits = _lineStyleList.Count <= 0 ? 0 : SwfWriter.GetBitCountUnsigned((uint)_lineStyleList.Count);
            writer.WriteByte ((byte) ((fillBits << 4) | lineBits));
            // shapeRecord starts with all styles and EdgeEnd at 0. It carries the last written
            // styles for change detection and also serves as the cursor into _edgeList. prevPoint
            // is the pen position in written integer units.
            ShapeRecord shapeRecord = new ShapeRecord ();
            System.Drawing.Point prevPoint = new System.Drawing.Point ();
            int shapeRecordLength = 0;
            for (i = 0; i < _shapeRecordList.Count; ++i) {
                var curRecord = _shapeRecordList[i];
                shapeRecordLength += curRecord.WriteChangeBitsTo (writer, ref recipTransform,
                    fillBits, lineBits, ref shapeRecord, ref prevPoint);
                // Edges are written up to this record's EdgeEnd, each as deltas from prevPoint,
                // which WriteBitsTo advances.
                while (shapeRecord.EdgeEnd < curRecord.EdgeEnd) {
                    shapeRecordLength += _edgeList[shapeRecord.EdgeEnd].WriteBitsTo (writer, ref recipTransform, ref prevPoint);
                    shapeRecord.EdgeEnd++;
                }
            }
            writer.WriteBits (0, 6); // End of shape records
            writer.Align ();
            // shapeRecordLength counts bits. Adding the 6-bit end marker and 7 for rounding up
            // gives the byte count after Align; for example, 100 record bits gives (100 + 13) / 8
            // = 14 bytes.
            contentLength += (uint) (shapeRecordLength + 13) / 8;
            writer.WriteUInt32At (shapeHeaderOffset, contentLength);
            // The tag span starts 2 bytes before the placeholder and covers those 2 bytes, the
            // 4-byte length and the content.
            return new VisualId (characterId, shapeHeaderOffset - 2, 6u + contentLength);
        }

        /// <summary>
        /// Returns the number of bytes written: RGB (3) below version 3 and RGBA (4) from version 3
        /// on. Callers add this to their byte counts.
        /// </summary>
        public static uint WriteColorTo (SwfWriter writer, int shapeVersion, System.Drawing.Color v) {
            if (shapeVersion < 3) {
                writer.WriteRgb (v);
                return 3;
            } else {
                writer.WriteRgba (v);
                return 4;
            }
        }

        /// <summary>
        /// One ended path: its three 1-based style indices (0 for none), the exclusive end of its
        /// edge slice and its start point. Auto layout lets the runtime choose the field order.
        /// </summary>
        [System.Runtime.InteropServices.StructLayout (System.Runtime.InteropServices.LayoutKind.Auto)]
        private struct ShapeRecord {
            public int FillStyle0;
            public int FillStyle1;
            public int LineStyle;
            public int EdgeEnd;
            public WebAlvetor.FlashEngine.PointD StartPoint;

            public ShapeRecord (int fillStyle0, int fillStyle1, int lineStyle, int edgeEnd, WebAlvetor.FlashEngine.PointD startPoint) {
                FillStyle0 = fillStyle0;
                FillStyle1 = fillStyle1;
                LineStyle = lineStyle;
                EdgeEnd = edgeEnd;
                StartPoint = startPoint;
            }

            /// <summary>
            /// Writes a style-change record containing only what differs from prev and from the pen
            /// position, then updates prev and prevPoint to what was written. Returns the bits
            /// written, or 0 with nothing written when nothing changed, so the path continues
            /// straight from the previous one.
            /// </summary>
            public int WriteChangeBitsTo (SwfWriter writer, ref ShapeTransform transform,
                    int fillStyleBitCount, int lineStyleBitCount, ref ShapeRecord prev, ref System.Drawing.Point prevPoint) {
                var flags = new WebAlvetor.FlashEngine.SwfShapeRecordFlags ();
                int newX = WebAlvetor.FlashEngine.StaticMath.ClampToInt32 (transform.TransformX (StartPoint.X));
                int newY = WebAlvetor.FlashEngine.StaticMath.ClampToInt32 (transform.TransformY (StartPoint.Y));
                // Both coordinates are clamped to 31 bits before comparing with prevPoint, so a
                // start beyond that range that clamps to the current pen needs no move.
                if (WebAlvetor.FlashEngine.StaticMath.ClampToInt31 (newX) != prevPoint.X
                    || WebAlvetor.FlashEngine.StaticMath.ClampToInt31 (newY) != prevPoint.Y) {
                    flags.HasMoveTo = true;
                }
                if (FillStyle0 != prev.FillStyle0) {
                    flags.HasFillStyle0 = true;
                }
                if (FillStyle1 != prev.FillStyle1) {
                    flags.HasFillStyle1 = true;
                }
                if (LineStyle != prev.LineStyle) {
                    flags.HasLineStyle = true;
                }
                if (flags.RawByte == 0)
                    return 0;
                writer.WriteBits (flags.RawByte, 6);
                int bitCount = 6;
                if (flags.HasMoveTo) {
                    bitCount += writer.Write31BitsMaxCounted (ref newX, ref newY);
                    prevPoint.X = newX;
                    prevPoint.Y = newY;
                }
                // Style fields use the bit widths chosen in WriteTo, so each index must fit
                // fillStyleBitCount or lineStyleBitCount.
                if (flags.HasFillStyle0) {
                    writer.WriteBits (FillStyle0, fillStyleBitCount);
                    bitCount += fillStyleBitCount;
                    prev.FillStyle0 = FillStyle0;
                }
                if (flags.HasFillStyle1) {
                    writer.WriteBits (FillStyle1, fillStyleBitCount);
                    bitCount += fillStyleBitCount;
                    prev.FillStyle1 = FillStyle1;
                }
                if (flags.HasLineStyle) {
                    writer.WriteBits (LineStyle, lineStyleBitCount);
                    bitCount += lineStyleBitCount;
                    prev.LineStyle = LineStyle;
                }
                return bitCount;
            }
        }
    }
}

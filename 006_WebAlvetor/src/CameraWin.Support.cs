/*
 * Collects fill descriptors, line-style property sets, curve paths and frames that group
 * consecutive paths, and tracks bounding rectangles as frames are pushed. Callers add styles with
 * AddElement and AddSegment, which return 1-based indices, and add paths with AddStage. PushFrame
 * then closes the paths added since the previous frame under a start point, fill indices and a
 * line index. Encode picks the record kind from the style sizes and chooses a center and
 * power-of-two scale for the coordinates. It writes the style tables, then the frames and their
 * paths as a bit stream, and patches the record length at the end. Reset clears everything for
 * reuse.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;

internal sealed class LayerStack {
    /// <summary>
    /// Running union of every frame's bounds, widened by the line width of frames that use a line
    /// style; null until the first frame.
    /// </summary>
    private Rectangle2 rect;
    /// <summary>
    /// Union of the unwidened bounds of frames that set ShiftX or ShiftY; null until such a frame
    /// is pushed, and used only in the DefineShape4 form.
    /// </summary>
    private Rectangle2 irect;
    /// <summary>
    /// Set once any frame has a line-style index above zero; written as a flag byte in the
    /// DefineShape4 form.
    /// </summary>
    private bool hasmat;
    private List<FillDescriptor> pens;
    private List<PropertySet> brushes;
    private List<CurveBuilder> paths;
    /// <summary>
    /// Frames in push order. Each StageEnd is an exclusive end index into paths, so the frames
    /// cover consecutive runs of paths.
    /// </summary>
    private List<Frame> states;
    public LayerStack()
    {
        pens = new List<FillDescriptor>();
        brushes = new List<PropertySet>();
        paths = new List<CurveBuilder>();
        states = new List<Frame>();
    }
    public bool IsEmpty()
    {
        // Paths that were added but not yet framed still make the stack non-empty.
        return paths.Count <= 0 && !(states.Count > 0);
    }
    public Rectangle2 GetCurrentBounds()
    {
        return rect;
    }

    public int GetFrameCount()
    {
        return states.Count;
    }

    /// <summary>
    /// Paths added since the last frame, which the next PushFrame would take. Example: 7 paths with
    /// a last StageEnd of 5 gives 2.
    /// </summary>
    public int GetPendingStageCount()
    {
        if (states.Count > 0) {
            return paths.Count - states[states.Count - 1].StageEnd;
        }

        return paths.Count;
    }

    /// <summary>
    /// A frame is pushed only when it takes at least one path, so StageEnd - 1 is always a valid
    /// index here.
    /// </summary>
    public PointD PeekFrameTailValue()
    {
        if (states.Count > 0) {
            return paths[states[states.Count - 1].StageEnd - 1].GetEndPoint();
        }

        return default(PointD);
    }

    public PointD GetLastStageValue()
    {
        if (paths.Count > 0) {
            return paths[paths.Count - 1].GetEndPoint();
        }

        return default(PointD);
    }
    /// <summary>
    /// Returns the 1-based index of the first fill with kind 0 and the given color, or 0 when none
    /// matches, which is the same numbering AddElement hands out.
    /// </summary>
    public int FindElementIndex(Color32 color)
    {
        for (int index = 0; index < pens.Count; index++) {
            FillDescriptor value = pens[index];
            if (value.GetFillKind() == 0 && value.GetFillColor() == color) {
                return index + 1;
            }
        }

        return 0;
    }

    /// <summary>
    /// Uses the same 1-based convention for line styles. The width must be exactly equal, the fill
    /// must be kind 0 with the color, and the join and both caps must match.
    /// </summary>
    public int FindSegmentIndex(double width, Color32 color, BlendMode mode, AlignmentKind startAlign, AlignmentKind endAlign)
    {
        for (int index = 0; index < brushes.Count; index++) {
            PropertySet value = brushes[index];
            if (value.GetZoom() == width && value.GetBuffer().GetFillKind() == 0 && value.GetBuffer().GetFillColor() == color && value.GetStream().HasJoin(mode) && value.GetStream().HasStartCap(startAlign) && value.GetStream().HasEndCap(endAlign)) {
                return index + 1;
            }
        }

        return 0;
    }

    public void Reset()
    {
        rect = null;
        irect = null;
        hasmat = false;
        pens.Clear();
        brushes.Clear();
        paths.Clear();
        states.Clear();
    }

    /// <summary>
    /// The index is the list count after adding, so the first element gets 1 and 0 stays free to
    /// mean no style.
    /// </summary>
    public FillDescriptor AddElement(out int index)
    {
        FillDescriptor value = new FillDescriptor();
        pens.Add(value);
        index = pens.Count;
        return value;
    }

    public PropertySet AddSegment(out int index)
    {
        PropertySet value = new PropertySet();
        brushes.Add(value);
        index = brushes.Count;
        return value;
    }

    public CurveBuilder AddStage()
    {
        CurveBuilder value = new CurveBuilder();
        paths.Add(value);
        return value;
    }

    public void PushFrame(int pen, PointD xform)
    {
        PushFrameFull(0, 0, pen, xform);
    }

    /// <summary>
    /// Closes the paths added since the last frame into a new frame and folds their bounds into the
    /// rectangles. The first path is measured from xform, and each later path from the previous
    /// path's end point, which is how Encode and GetMaxExtent walk them. If no path was added since
    /// the last frame, nothing is pushed.
    /// </summary>
    public void PushFrameFull(int shiftX, int shiftY, int pen, PointD xform)
    {
        Rectangle2 bounds;
        int prev, count;
        CurveBuilder path;
        bool zero;

        prev = (states.Count <= 0) ? 0 : states[states.Count - 1].StageEnd;
        count = paths.Count;

        if (prev >= count) {
            return;
        }

        states.Add(new Frame(shiftX, shiftY, pen, count, xform));

        path = paths[prev];

        bounds = path.GetBounds(xform);

        while ((prev = (prev + 1)) < count) {
            PointD PathNew = path.GetEndPoint();
            path = paths[prev];
            bounds.ExpandToInclude(path.GetBounds(PathNew));
        }

        // zero records that bounds is now the same object as irect, so it must be copied before it
        // is widened or stored in rect; otherwise later changes to rect would also change irect.
        zero = false;

        if (shiftX > 0 || shiftY > 0) {
            if (irect != null) {
                irect.ExpandToInclude(bounds);
            }
            else {
                irect = bounds;
                zero = true;
            }
        }

        // pen is a 1-based index into brushes. A positive width grows the box by half the width on
        // each side. Example: width 2 over X 10 and Width 40 gives X 9 and Width 42.
        if (pen > 0) {
            double penwid;
            hasmat = true;
            penwid = brushes[pen - 1].GetZoom();

            if (penwid > 0d)
            {
                if (zero) {
                    bounds = new Rectangle2(bounds);
                    zero = false;
                }
                bounds.X -= penwid / 2d;
                bounds.Width += penwid;
                bounds.Y -= penwid / 2d;
                bounds.Height += penwid;
            }
        }

        if (rect != null) {
            rect.ExpandToInclude(bounds);
        }
        else {
            rect = zero ? (new Rectangle2(bounds)) : bounds;
        }
    }

    /// <summary>
    /// Returns the largest GetEpsilon value over all framed paths after applying the offset. Each
    /// frame's first path is measured from the frame's Origin and every later one from the previous
    /// path's end point. index carries over between frames because frames own consecutive runs of
    /// paths.
    /// </summary>
    private double GetMaxExtent(double offsetX, double offsetY)
    {
        double result = 0d;
        int index = 0;
        for (int i = 0; i < states.Count; i++) {
            Frame state = states[i];
            if (index >= state.StageEnd) { continue; }

            CurveBuilder path = paths[index];
            
            double num = path.GetEpsilon(state.Origin, offsetX, offsetY);

            if (num > result) {
                result = num;
            }

            while ((index = index + 1) < state.StageEnd) {
                PointD xform = path.GetEndPoint();
                path = paths[index];
                num = path.GetEpsilon(xform, offsetX, offsetY);
                if (num > result) {
                    result = num;
                }
            }
        }

        return result;
    }

    /// <summary>
    /// Writes the shape as one record and returns where that record lies in the writer. transform
    /// receives the scale and center that the coordinates were written relative to.
    /// </summary>
    public RecordPointer Encode(PackedBitWriter pipe_, ushort id, out AffineMap transform)
    {
        uint length;

        int bound;
        double centerX, centerY, scale;
        Rectangle2 offRectAbsolute;
        double maxExtent;
        double coordBits;
        double exponent, nextExponent, nextBits;
        int passes;

        long ptr;

        int offXInt, offYInt;
        int t;


        // With no frames, or with 65536 or more fills or line styles (which the ushort counts
        // cannot hold), a minimal record is written instead. It holds only the id, a zero
        // rectangle and four zero bytes, with an identity transform.
        if (states.Count <= 0 || pens.Count >= 0x10000 || brushes.Count >= 0x10000) {
            length = 6u + PackedBitWriter.ComputeQuadSize(0, 0, 0, 0);
            pipe_.WriteInt16WithOperand(length, ElementKind2.DefineShape2);
            pipe_.WriteUInt16(id);
            pipe_.WriteQuad(0, 0, 0, 0);

            pipe_.WriteByte(0);
            pipe_.WriteByte(0);
            pipe_.WriteByte(0);
            pipe_.WriteByte(0);

            transform = new AffineMap(1.0, 0.0, 0.0);

            // The record spans the 2-byte header plus length bytes, so its start is that far back
            // from the current position.
            return new RecordPointer(id, pipe_.GetPosition() - (2u + length), 2u + length);
        }

        // bound selects the record kind. It is 4 if any line style reports a size of 4 or more;
        // otherwise it is 3 if any line style or fill reports 3 or more; otherwise it is 2. Fills
        // are checked only while bound is below 3.
        bound = 2;
        for (int i = 0; i < brushes.Count; i++) {
            var si = brushes[i].ComputeSize();
            if (si >= 4) {
                bound = 4;
                break;
            }

            if (si >= 3) {
                bound = 3;
            }
        }

        if (bound < 3) {
            for (int i = 0; i < pens.Count; i++) {
                if (pens[i].GetHeaderSize() >= 3) {
                    bound = 3;
                    break;
                }
            }
        }
        
        if (rect == null) {
            centerX = 0.0;
            centerY = 0.0;
            offRectAbsolute = null;

            maxExtent = GetMaxExtent(-centerX, -centerY);

            // Without a rectangle the center stays at 0. The scale is 1 unless the extent passes
            // 17, in which case it is 2 raised to the excess. Example: an extent of 19 gives scale
            // 4.
            scale = (maxExtent <= 17.0) ? 1.0 : System.Math.Pow(2.0, maxExtent - 17.0);

            coordBits = 0.0;
        }
        else {
            centerX = rect.X + rect.Width / 2.0;
            centerY = rect.Y + rect.Height / 2.0;
            offRectAbsolute = new Rectangle2(rect);

            offRectAbsolute.X -= centerX;
            offRectAbsolute.Y -= centerY;

            maxExtent = GetMaxExtent(-centerX, -centerY);

            coordBits = offRectAbsolute.GetEpsilon();

            // The exponent is the larger of the extent's excess over 17 and the rectangle value's
            // excess over 31; at or below 0, no downscaling is needed.
            exponent = System.Math.Max(maxExtent - 17.0, coordBits - 31.0);

            // Without scaling the center is truncated to whole units; otherwise it is snapped down
            // to a multiple of scale. Example: exponent 3 gives scale 8, and a center X of 100.3
            // becomes 100.3 - 4.3 = 96.
            if (exponent <= 0.0) {
                scale = 1.0;
                centerX = System.Math.Truncate(centerX);
                centerY = System.Math.Truncate(centerY);
            }
            else {
                scale = System.Math.Pow(2.0, exponent);
                centerX -= centerX % scale;
                centerY -= centerY % scale;
            }

            // Snapping the center moves the offset rectangle, which can change its value and so
            // the exponent. The loop repeats until the value or the exponent stops changing, and
            // stops after two re-centerings, keeping the last scale.
            passes = 0;

            while (true) {
                offRectAbsolute.X = rect.X - centerX;
                offRectAbsolute.Y = rect.Y - centerY;

                nextBits = offRectAbsolute.GetEpsilon();
                if (nextBits == coordBits) {
                    break;
                }

                coordBits = nextBits;

                nextExponent = System.Math.Max(maxExtent - 17.0, coordBits - 31.0);

                if (nextExponent == exponent) {
                    break;
                }

                exponent = nextExponent;

                if (exponent <= 0.0) {
                    scale = 1.0;
                    if (passes >= 2) {
                        break;
                    }
                    centerX = System.Math.Truncate(rect.X + rect.Width / 2.0);
                    centerY = System.Math.Truncate(rect.Y + rect.Height / 2.0);
                }
                else {

                    scale = System.Math.Pow(2.0, exponent);

                    if (passes >= 2) {
                        break;
                    }

                    centerX -= ((rect.X + rect.Width / 2.0) % scale);
                    centerY -= ((rect.Y + rect.Height / 2.0) % scale);
                }
                passes++;
            }
        }

        // Small shapes are scaled up when there was no downscaling, the extent is under 17 and the
        // smaller side is in (0, 512]. The scale becomes 0.5 raised to the smallest of three
        // limits: 31 minus the rectangle value, 17 minus the extent, and 10 minus the rounded-up
        // log2 of that side. Example: a side of 100 gives 10 - 7 = 3, so the scale is 0.125 if the
        // other limits allow it.
        if (scale <= 1.0 && offRectAbsolute != null && maxExtent < 17.0) {
            double maxDimensionForZero;
            maxDimensionForZero = System.Math.Min(System.Math.Abs(offRectAbsolute.Width), System.Math.Abs(offRectAbsolute.Height));
            if (maxDimensionForZero <= 512.0 && maxDimensionForZero > 0.0) {
                double num8 = System.Math.Min(31.0 - coordBits, System.Math.Min(17.0 - maxExtent, 10.0 - System.Math.Ceiling(System.Math.Log(maxDimensionForZero, 2.0))));
                if (num8 > 0.0) {
                    scale = System.Math.Pow(0.5, num8);
                }
            }
        }

        // transform goes back to the caller; BasicUtil is built from the reciprocal scale and the
        // negated center, and maps every coordinate that is written.
        transform = new AffineMap(scale, centerX, centerY);

        AffineMap BasicUtil = new AffineMap(1.0 / scale, -centerX, -centerY);
        // The length is not known yet, so a header with operand 63 is written, followed by a
        // 4-byte placeholder at ptr that is patched at the end.
        pipe_.WriteInt16WithOperand(63u, (bound < 3) ? ElementKind2.DefineShape2 : ((bound < 4) ? ElementKind2.DefineShape3 : ElementKind2.DefineShape4));
        ptr = pipe_.GetPosition();
        pipe_.WriteUInt32(0);
        pipe_.WriteUInt16(id);
        // The 5 counts the 2-byte id, the fill count byte, the line count byte and the index
        // bit-width byte; everything else is added as each part is written.
        length = 5u + pipe_.GetTransformedRectSize((rect ?? new Rectangle2()), ref BasicUtil);

        // Only the DefineShape4 form carries a second rectangle and a flag byte. The rectangle is
        // irect when set, else a zero-size rectangle at the corner of rect, else all zeros; hasmat
        // follows it.
        if (bound >= 4) {
            if (irect != null) {
                length += pipe_.GetTransformedRectSize(irect, ref BasicUtil);                
            }
            else if (rect != null) {
                offXInt = NumericHelper.ClampToInt32(BasicUtil.ApplyX(rect.X));
                offYInt = NumericHelper.ClampToInt32(BasicUtil.ApplyY(rect.Y));
                length += pipe_.WriteQuad(offXInt, offYInt, offXInt, offYInt);
            }
            else {
                length += pipe_.WriteQuad(0, 0, 0, 0);
            }

            length++;
            pipe_.WriteByte(hasmat ? ((byte)1) : ((byte)0));
        }

        // Counts below 255 take one byte; larger counts write 255 and then the count as a ushort,
        // adding 2 bytes to length.
        if (pens.Count < 255) {
            pipe_.WriteByte((byte)pens.Count);
        }
        else {
            pipe_.WriteByte(255);

            pipe_.WriteUInt16((ushort)pens.Count);

            length += 2u;
        }

        for (int i = 0; i < pens.Count; i++) {
            length += pens[i].WriteRecord(pipe_, bound, ref BasicUtil);
        }

        if (brushes.Count < 255) {
            pipe_.WriteByte((byte)brushes.Count);
        }
        else {
            pipe_.WriteByte(255);

            pipe_.WriteUInt16((ushort)brushes.Count);

            length += 2u;
        }

        for (int i = 0; i < brushes.Count; i++) {
            length += brushes[i].Encode(pipe_, bound, ref BasicUtil);
        }

        // Index fields in the bit stream are sized by GetBitLength of the matching count; fills go
        // in the high nibble and line styles in the low nibble.
        int globali = (pens.Count <= 0) ? 0 : (PackedBitWriter.GetBitLength((uint)pens.Count));
        int globalbi = (brushes.Count <= 0) ? 0 : (PackedBitWriter.GetBitLength((uint)brushes.Count));

        pipe_.WriteByte((byte)((globali << 4) | globalbi));

        // ncatch holds the fill and line indices last written, and its StageEnd is the next path
        // to emit. curr holds the last move-to point. Both start zeroed, so the first frame writes
        // whatever differs from zero.
        Frame ncatch = default(Frame);

        IntPair curr = default(IntPair);

        t = 0;
        for (int i = 0; i < states.Count; i++) {
            var nstate = states[i];

            // t counts bits, not bytes. After each frame's changes are written, its paths are
            // emitted up to its StageEnd.
            t += nstate.WriteDelta(pipe_, ref BasicUtil, globali, globalbi, ref ncatch, ref curr);

            while (ncatch.StageEnd < nstate.StageEnd) {
                t += paths[ncatch.StageEnd].Write(pipe_, ref BasicUtil, ref curr);
                ncatch.StageEnd++;
            }
        }

        // Six zero bits end the records, and the last partial byte is then padded.
        pipe_.WriteFixedBits(0, 6);
        pipe_.FlushPartialByte();

        // Converts bits to bytes, rounding up: t plus the 6 end bits plus 7, divided by 8.
        // Example: t of 20 gives 33 / 8 = 4 bytes.
        length += (uint)(t + 13) / 8u;
        pipe_.WriteUInt32At(ptr, length);
        // ptr - 2 is the header start; the record is 2 header bytes, 4 length bytes and length.
        return new RecordPointer(id, ptr - 2L, (6u + length));
    }

    /// <summary>
    /// Colors take 4 bytes including alpha when bound is 3 or more, else 3 bytes; the byte count is
    /// returned for the caller's length total.
    /// </summary>
    public static uint WriteElementRef(PackedBitWriter pipe_, int bound, Color32 color)
    {
        if (bound >= 3) {
            pipe_.WriteRgba(color);
            return 4u;
        }

        pipe_.WriteRgb(color);
        return 3u;
    }

    [StructLayout(LayoutKind.Auto)]
    private struct Frame {
        public int ShiftX;
        public int ShiftY;
        public int SegmentIndex;
        public int StageEnd;
        public PointD Origin;

        public Frame(int shiftX, int shiftY, int segmentIndex, int stageEnd, PointD origin)
        {
            ShiftX = shiftX;
            ShiftY = shiftY;
            SegmentIndex = segmentIndex;
            StageEnd = stageEnd;
            Origin = origin;
        }

        /// <summary>
        /// Writes a 6-bit flag set followed only by the fields that differ from previous and from
        /// the last move-to pen. It updates both, so the next frame is compared with what was
        /// actually written. It returns the bits written; when nothing differs it writes nothing
        /// and returns 0.
        /// </summary>
        public int WriteDelta(PackedBitWriter pipe_, ref AffineMap map, int fillBits, int lineBits, ref Frame previous, ref IntPair pen)
        {
            ShapeRecordFlags flags = default(ShapeRecordFlags);
            int moveX = NumericHelper.ClampToInt32(map.ApplyX(Origin.X));
            int moveY = NumericHelper.ClampToInt32(map.ApplyY(Origin.Y));

            // The move-to point is compared after ClampToInt31. pen then takes the values that
            // WriteSignedPair leaves in moveX and moveY.
            if (NumericHelper.ClampToInt31(moveX) != pen.First || NumericHelper.ClampToInt31(moveY) != pen.Second) {
                flags.SetHasMoveTo(true);
            }

            if (ShiftX != previous.ShiftX) {
                flags.SetHasFillStyle0(true);
            }

            if (ShiftY != previous.ShiftY) {
                flags.SetHasFillStyle1(true);
            }

            if (SegmentIndex != previous.SegmentIndex) {
                flags.SetHasLineStyle(true);
            }

            if (flags.GetByte() == 0) {
                return 0;
            }

            pipe_.WriteFixedBits(flags.GetByte(), 6);
            int bits = 6;

            if (flags.HasMoveTo2()) {
                bits += pipe_.WriteSignedPair(ref moveX, ref moveY);
                pen.First = moveX;
                pen.Second = moveY;
            }

            if (flags.HasFillStyle02()) {
                pipe_.WriteFixedBits(ShiftX, fillBits);
                bits += fillBits;
                previous.ShiftX = ShiftX;
            }

            if (flags.HasFillStyle12()) {
                pipe_.WriteFixedBits(ShiftY, fillBits);
                bits += fillBits;
                previous.ShiftY = ShiftY;
            }

            if (flags.HasLineStyle2()) {
                pipe_.WriteFixedBits(SegmentIndex, lineBits);
                bits += lineBits;
                previous.SegmentIndex = SegmentIndex;
            }

            return bits;
        }
    }
}

/*
 * Packs queued, positioned segments into a compact binary record, and also holds several other
 * engine types: two script operators, an XML-written line style element, a dictionary-backed typed
 * element and the base wrapper for native atom handles. In PathEncoder, AddPending queues entry
 * indices. Flush then turns them into measured segments, groups them into runs that share font
 * kind, style, scale and baseline, and grows a shared bounds rectangle as it goes. Encode writes
 * the runs and segments with bit widths chosen from their value ranges. The source matrix and the
 * transformer callback together set the effective matrix that Flush applies to boxes, and Reset
 * clears all of this state between uses. Atom wraps a native handle and keeps the managed object
 * alive across each handle call, so its finalizer cannot release the handle mid-call.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.InteropServices;
using WebAlvetor.IG.Elements;
using WebAlvetor.IG.Atoms;

internal sealed class PathEncoder {
    /// <summary>
    /// A queued entry. Before Flush processes it, Index points into the holder's entry list and
    /// Advance is zero. Afterwards Index holds the entry's own Index() value and Advance holds its
    /// horizontal advance, in the same units as the origin.
    /// </summary>
    [StructLayout(LayoutKind.Auto)]
    private struct PendingSegment {
        public uint Index;
        public double Advance;

        public PendingSegment(uint index, double advance) {
            Index = index;
            Advance = advance;
        }
    }

    /// <summary>
    /// A contiguous group of segments that share one font kind, style, scale and baseline. EndIndex
    /// is exclusive and counts over the whole pending list, so a run covers the segments from the
    /// previous run's EndIndex up to its own. StartOffset holds the x position reached after the
    /// run's last segment, which Flush uses when a later flush is merged into this run.
    /// </summary>
    [StructLayout(LayoutKind.Auto)]
    private struct Run {
        public CompactKey Font;
        public Color32 Style;
        public PointD Origin;
        public double StartOffset;
        public double Scale;
        public int EndIndex;

        public Run(CompactKey font, Color32 style, PointD origin, double startOffset, double scale, int endIndex) {
            Font = font;
            Style = style;
            Origin = origin;
            StartOffset = startOffset;
            Scale = scale;
            EndIndex = endIndex;
        }
    }

    /// <summary>
    /// Optional callback that derives the effective matrix from the source; when it is null, the
    /// source is used as is.
    /// </summary>
    private TransformCallback transformer;

    /// <summary>
    /// Union of the box of every kept segment with an Owner seen by Flush since the last Reset;
    /// stays null until the first such segment.
    /// </summary>
    private Rectangle2 bounds;

    private AffineMatrix3 source;

    /// <summary>
    /// Matrix applied to segment boxes in Flush. It is recomputed whenever the source or the
    /// transformer changes. It is set to null when the callback's result reports IsClipped, and
    /// boxes are then merged untransformed.
    /// </summary>
    private AffineMatrix3 effective;

    /// <summary>
    /// Holds every segment, flushed or not. The part after the last run's EndIndex is still waiting
    /// for Flush.
    /// </summary>
    private List<PathEncoder.PendingSegment> pending;

    private List<PathEncoder.Run> runs;

    public PathEncoder() {
        pending = new List<PathEncoder.PendingSegment>();
        runs = new List<PathEncoder.Run>();
    }

    public TransformCallback GetTransformer() {
        return transformer;
    }

    /// <summary>
    /// Recomputes the effective matrix by passing the current source and an identity map (scale 1,
    /// no shift) to the new callback. Returning early on the same instance avoids calling the
    /// callback again.
    /// </summary>
    public void SetTransformer(TransformCallback value) {
        if (value == transformer) {
            return;
        }
        transformer = value;
        if (transformer == null) {
            effective = source;
            return;
        }
        AffineMap map = new AffineMap(1.0, 0.0, 0.0);
        effective = transformer(source, ref map);
        if (effective.IsClipped()) {
            effective = null;
        }
    }

    /// <summary>
    /// True only when no segment is queued and no run exists.
    /// </summary>
    public bool IsEmpty() {
        if (pending.Count <= 0) {
            return runs.Count <= 0;
        }
        return false;
    }

    public Rectangle2 GetBounds() {
        return bounds;
    }

    public AffineMatrix3 GetSource() {
        return source;
    }

    /// <summary>
    /// Does the same recomputation as SetTransformer, triggered by a new source. The == check skips
    /// the work when the same value is set again.
    /// </summary>
    public void SetSource(AffineMatrix3 value) {
        if (value == source) {
            return;
        }
        source = value;
        if (transformer == null) {
            effective = source;
            return;
        }
        AffineMap map = new AffineMap(1.0, 0.0, 0.0);
        effective = transformer(source, ref map);
        if (effective.IsClipped()) {
            effective = null;
        }
    }

    public int GetRunCount() {
        return runs.Count;
    }

    /// <summary>
    /// Counts the segments added by AddPending since the last Flush, that is, those past the last
    /// run's EndIndex.
    /// </summary>
    public int GetPendingCount() {
        if (runs.Count > 0) {
            return pending.Count - runs[runs.Count - 1].EndIndex;
        }
        return pending.Count;
    }

    /// <summary>
    /// Origin of the first run, which Encode treats as the zero point for every other origin;
    /// default when nothing has been flushed.
    /// </summary>
    public PointD GetOrigin() {
        if (runs.Count > 0) {
            return runs[0].Origin;
        }
        return default(PointD);
    }

    /// <summary>
    /// Baseline y of the last run, the same value NeedsNewRun compares against.
    /// </summary>
    public double GetLastY() {
        if (runs.Count > 0) {
            return runs[runs.Count - 1].Origin.Y;
        }
        return 0.0;
    }

    /// <summary>
    /// Returns the x reached after the last run, not the x where it starts.
    /// </summary>
    public double GetLastOffset() {
        if (runs.Count > 0) {
            return runs[runs.Count - 1].StartOffset;
        }
        return 0.0;
    }

    /// <summary>
    /// Clears bounds, source, segments and runs. When the transformer is kept, the effective matrix
    /// is recomputed from the now-null source, so it matches that source.
    /// </summary>
    public void Reset(bool keepTransformer) {
        if (!keepTransformer) {
            transformer = null;
        }
        bounds = null;
        source = null;
        if (transformer == null) {
            effective = null;
        } else {
            AffineMap map = new AffineMap(1.0, 0.0, 0.0);
            effective = transformer(null, ref map);
            if (effective.IsClipped()) {
                effective = null;
            }
        }
        pending.Clear();
        runs.Clear();
    }

    /// <summary>
    /// Decides whether Flush must open a new run. A flush can only extend the last run when font
    /// kind, style, scale and baseline y are all equal; any difference, or having no run yet, gives
    /// true. Scale and y are compared exactly, so values that differ only by rounding still start a
    /// new run.
    /// </summary>
    public bool NeedsNewRun(Color32 style, EntryHolder holder, double scale, double y) {
        if (runs.Count <= 0) {
            return true;
        }
        PathEncoder.Run last = runs[runs.Count - 1];
        if (last.Font.GetKind() == holder.GetContext().GetKind() && last.Style == style && last.Scale == scale) {
            return last.Origin.Y != y;
        }
        return true;
    }

    /// <summary>
    /// Queues an entry index with zero advance; the next Flush fills in the advance.
    /// </summary>
    public void AddPending(uint index) {
        pending.Add(new PathEncoder.PendingSegment(index, 0.0));
    }

    /// <summary>
    /// Measures the segments queued since the last run and attaches them to a run. Each advance is
    /// unitScale * Depth + charSpacing, plus wordSpacing when IsLast. With size 12, Depth 500 and
    /// charSpacing 0.5 that is 0.012*500+0.5 = 6.5, or 8.5 with wordSpacing 2. Entries whose
    /// Index() is 65535 or more are not kept: their advance only moves the pen. On return, position
    /// is the x after the last segment.
    /// </summary>
    public void Flush(Color32 style, EntryHolder holder, double size, double charSpacing, double wordSpacing, PointD origin, out double position) {
        position = origin.X;
        // Depth is scaled by size/1000, so a Depth of 1000 equals one full size.
        double unitScale = size / 1000.0;
        // Processing starts at the first segment that no run owns yet.
        int start = ((runs.Count <= 0) ? 0 : runs[runs.Count - 1].EndIndex);
        int count = pending.Count;
        int index = start;
        PathEncoder.PendingSegment segment;
        EntryInfo info;
        // Skips leading entries whose Index() is 65535 or more and adds their advance to position.
        // If only such entries remain, they are removed and no run is touched, but position still
        // includes their width.
        while (true) {
            if (index >= count) {
                pending.RemoveRange(start, index - start);
                return;
            }
            segment = pending[index];
            info = holder.GetEntries()[segment.Index];
            if (info.Index() < 65535) {
                break;
            }
            position += unitScale * info.Depth() + charSpacing;
            if (info.IsLast()) {
                position += wordSpacing;
            }
            index++;
        }
        // Box of the first kept segment: the Owner rectangle scaled by size and placed at the pen
        // x and the origin's y. It is then mapped by the effective matrix when there is one, and
        // merged into bounds.
        if (info.Owner() != null) {
            double left = position + size * info.Owner().X;
            double top = origin.Y + size * info.Owner().Y;
            double width = size * info.Owner().Width;
            double height = size * info.Owner().Height;
            if (effective != null) {
                effective.GetBounds(left, top, width, height, out left, out top, out width, out height);
            }
            if (bounds == null) {
                bounds = new Rectangle2(left, top, width, height);
            } else {
                bounds.ExpandToIncludeRect(left, top, width, height);
            }
        }
        // Rewrites the entry in place and replaces the holder index with the entry's own Index()
        // value. From here on, Index no longer refers to the holder.
        segment.Index = info.Index();
        segment.Advance = unitScale * info.Depth() + charSpacing;
        if (info.IsLast()) {
            segment.Advance += wordSpacing;
        }
        pending[index] = segment;
        double end = position + segment.Advance;
        // Drops the skipped leading entries and moves index back, so it still points at the kept
        // segment.
        if (start < index) {
            pending.RemoveRange(start, index - start);
            count -= index - start;
            index = start;
        }
        // Repeats the same work for each following segment. Skipped entries widen end and are
        // removed; kept ones get a box placed at end and their own advance. start is set just past
        // the last kept segment, so the removal range covers only skipped entries.
        while (true) {
            start = ++index;
            while (index < count) {
                segment = pending[index];
                info = holder.GetEntries()[segment.Index];
                if (info.Index() < 65535) {
                    break;
                }
                end += unitScale * info.Depth() + charSpacing;
                if (info.IsLast()) {
                    end += wordSpacing;
                }
                index++;
            }
            // The loop ends when the scan runs off the list; the skipped entries in the tail are
            // removed below.
            if (index >= count) {
                break;
            }
            if (info.Owner() != null) {
                double left = end + size * info.Owner().X;
                double top = origin.Y + size * info.Owner().Y;
                double width = size * info.Owner().Width;
                double height = size * info.Owner().Height;
                if (effective != null) {
                    effective.GetBounds(left, top, width, height, out left, out top, out width, out height);
                }
                if (bounds == null) {
                    bounds = new Rectangle2(left, top, width, height);
                } else {
                    bounds.ExpandToIncludeRect(left, top, width, height);
                }
            }
            segment.Index = info.Index();
            segment.Advance = unitScale * info.Depth() + charSpacing;
            if (info.IsLast()) {
                segment.Advance += wordSpacing;
            }
            pending[index] = segment;
            end += segment.Advance;
            if (start < index) {
                pending.RemoveRange(start, index - start);
                count -= index - start;
                index = start;
            }
        }
        // Removes trailing skipped entries. count then equals the pending length and becomes the
        // run's EndIndex.
        if (start < index) {
            pending.RemoveRange(start, index - start);
            count -= index - start;
        }
        // A new run starts at the first kept segment's x (position), not at the caller's origin,
        // so any leading skipped width is folded into the run origin.
        if (NeedsNewRun(style, holder, size, origin.Y)) {
            origin.X = position;
            runs.Add(new PathEncoder.Run(holder.GetContext(), style, origin, end, size, count));
        } else {
            // When merging, the gap between where the last run ended and where this flush's first
            // kept segment starts is added to the last run's final segment, so the advances stay
            // continuous. Example: the last run ended at 120 and this flush starts at 123.5, so
            // that segment's advance grows by 3.5.
            PathEncoder.Run last = runs[runs.Count - 1];
            segment = pending[last.EndIndex - 1];
            segment.Advance += position - last.StartOffset;
            pending[last.EndIndex - 1] = segment;
            last.StartOffset = end;
            last.EndIndex = count;
            runs[runs.Count - 1] = last;
        }
        position = end;
    }

    /// <summary>
    /// Writes all runs as one record and returns where it starts and how long it is. A 32-bit size
    /// field is reserved after the header and patched at the end, once the size accumulated while
    /// writing is known. All coordinates are scaled by a power of two, unit, and taken relative to
    /// the first run's origin.
    /// </summary>
    public RecordPointer Encode(PackedBitWriter writer, ushort id) {
        // With no runs, a minimal record is written: a zero quad, a reset transform state and
        // three zero bytes. emptySize counts these plus the two-byte id, and the returned span
        // also covers the two header bytes before them.
        if (runs.Count <= 0) {
            TransformState emptyState = default(TransformState);
            emptyState.Reset();
            uint emptySize = 5 + PackedBitWriter.ComputeQuadSize(0, 0, 0, 0) + PackedBitWriter.ComputeCompactSize(ref emptyState);
            writer.WriteInt16WithOperand(emptySize, ElementKind2.TextRgb);
            writer.WriteUInt16(id);
            writer.WriteQuad(0, 0, 0, 0);
            writer.WriteCompact(ref emptyState);
            writer.WriteByte(0);
            writer.WriteByte(0);
            writer.WriteByte(0);
            return new RecordPointer(id, writer.GetPosition() - (2 + emptySize), 2 + emptySize);
        }
        double originX = 0.0;
        double originY = 0.0;
        int colorMode = 1;
        uint maxIndex = 0u;
        double minAdvance = 0.0;
        double maxAdvance = 0.0;
        double minOffset = 0.0;
        double maxOffset = 0.0;
        double maxScale = 0.0;
        int runIndex = 0;
        int segmentIndex = 0;
        // First pass, which finds the value ranges that decide bit widths. Colour mode 2 is chosen
        // when any run's Style.R is below 255. The origins after the first feed one range shared
        // by the x and y deltas. Each segment feeds the index maximum and the advance range.
        for (; runIndex < runs.Count; runIndex++) {
            PathEncoder.Run run = runs[runIndex];
            if (colorMode <= 1 && run.Style.R < 255) {
                colorMode = 2;
            }
            if (runIndex > 0) {
                NumericHelper.TrackExtremum(ref minOffset, ref maxOffset, run.Origin.X - originX);
                NumericHelper.TrackExtremum(ref minOffset, ref maxOffset, run.Origin.Y - originY);
            } else {
                originX = run.Origin.X;
                originY = run.Origin.Y;
            }
            if (run.Scale > maxScale) {
                maxScale = run.Scale;
            }
            while (segmentIndex < run.EndIndex) {
                PathEncoder.PendingSegment segment = pending[segmentIndex];
                if (segment.Index > maxIndex) {
                    maxIndex = segment.Index;
                }
                NumericHelper.TrackExtremum(ref minAdvance, ref maxAdvance, segment.Advance);
                segmentIndex++;
            }
        }
        // The exponent is the largest of -7, the advance exponent minus 32, and the larger of the
        // offset and scale exponents minus 16. unit = 0.5^exponent, so unit never exceeds 128.
        // Example: advance, offset and scale exponents of 3, 10 and 4 give max(-7, -29, -6) = -6,
        // so unit = 64.
        int indexBits = PackedBitWriter.GetBitLength(maxIndex);
        double advanceExponent = NumericHelper.CeilingLog2Scale(minAdvance, maxAdvance);
        double offsetExponent = NumericHelper.CeilingLog2Scale(minOffset, maxOffset);
        double scaleExponent = NumericHelper.CeilingLog2(maxScale);
        double exponent = Math.Max(-7.0, Math.Max(advanceExponent - 32.0, Math.Max(offsetExponent, scaleExponent) - 16.0));
        double unit = Math.Pow(0.5, exponent);
        // The record kind depends on the colour mode. The four bytes written next hold the record
        // size and are overwritten at the end.
        writer.WriteInt16WithOperand(63u, (colorMode >= 2) ? ElementKind2.TextRgba : ElementKind2.TextRgb);
        long sizePosition = writer.GetPosition();
        writer.WriteUInt32(0u);
        writer.WriteUInt16(id);
        // The transform written to the stream undoes the unit scaling and the shift to the first
        // origin, so decoded coordinates match the originals. Without a transformer that undoing
        // is applied first and the source (identity when null) after it.
        AffineMap map = new AffineMap(1.0 / unit, originX, originY);
        TransformState state = new TransformState(transformer != null ? transformer(source, ref map)
            : new AffineMatrix3(source ?? new AffineMatrix3(), new AffineMatrix3(1.0 / unit, 0.0, 0.0, 1.0 / unit, originX, originY)));
        // size starts at 5 bytes (the id, the two width bytes and the final zero byte), plus the
        // rectangle and transform-state sizes.
        uint size = 5 + writer.GetRectSize(bounds ?? new Rectangle2()) + writer.WriteCompact(ref state);
        writer.WriteByte((byte)indexBits);
        // Advance width is how far the advance exponent sits above the chosen exponent, with a
        // minimum of 1 bit.
        byte advanceBits = NumericHelper.ClampToByte(advanceExponent - exponent);
        if (advanceBits <= 0) {
            advanceBits = 1;
        }
        writer.WriteByte(advanceBits);
        // Maps origins into the scaled space relative to the first origin that the stream uses.
        map = new AffineMap(unit, -originX, -originY);
        // Hold the last values written, so each field is only emitted when it changes from the
        // previous run. lastX also grows by every written segment advance, so a run that starts
        // exactly where the previous run's advances end needs no x field.
        int lastX = 0;
        short lastY = 0;
        Color32 lastStyle = default(Color32);
        ushort lastFont = 0;
        ushort lastScale = 0;
        int written = 0;
        int index = 0;
        // For each run, a flags byte says which of font (with scale), colour, x and y follow, and
        // a count byte gives how many segments come next.
        for (; index < runs.Count; index++) {
            PathEncoder.Run run = runs[index];
            FlagSet flags = default(FlagSet);
            flags.SetRecordFlag(true);
            // Font kind and scale are written together, so a change in either sets the font flag.
            // The first run always carries font and colour.
            ushort scale = NumericHelper.ClampToUShort(unit * run.Scale);
            if (index <= 0 || scale != lastScale || run.Font.GetKind() != lastFont) {
                lastScale = scale;
                lastFont = run.Font.GetKind();
                flags.SetFontFlag(true);
            }
            if (index <= 0 || run.Style != lastStyle) {
                lastStyle = run.Style;
                flags.SetColorFlag(true);
            }
            // x is tracked as an int for change detection but is written clamped to 16 bits.
            int x = NumericHelper.ClampToInt32(map.ApplyX(run.Origin.X));
            if (x != lastX) {
                lastX = x;
                flags.SetXFlag(true);
            }
            short y = NumericHelper.ClampToShort(map.ApplyY(run.Origin.Y));
            if (y != lastY) {
                lastY = y;
                flags.SetYFlag(true);
            }
            writer.WriteByte(flags.ToByte());
            // Two bytes per run, for the flags byte and for the count byte written below.
            size += 2;
            if (flags.HasFontFlag()) {
                writer.WriteUInt16(lastFont);
                size += 2;
            }
            if (flags.HasColorFlag()) {
                if (colorMode < 2) {
                    writer.WriteRgb(lastStyle);
                    size += 3;
                } else {
                    writer.WriteRgba(lastStyle);
                    size += 4;
                }
            }
            if (flags.HasXFlag()) {
                writer.WriteInt16(NumericHelper.ClampToShort(lastX));
                size += 2;
            }
            if (flags.HasYFlag()) {
                writer.WriteInt16(lastY);
                size += 2;
            }
            if (flags.HasFontFlag()) {
                writer.WriteUInt16(lastScale);
                size += 2;
            }
            // The count byte is capped at 255; longer runs continue in chunks.
            writer.WriteByte((byte)((run.EndIndex - written < 255) ? (run.EndIndex - written) : 255));
            // Segments are bit-packed back to back, with indexBits and then advanceBits for each.
            // Example: 9 and 11 bits give 20 bits per segment, so three segments take 60 bits,
            // rounded up to 8 bytes.
            int bitsPerSegment = indexBits + advanceBits;
            int bitCount = 0;
            int remaining = 255;
            while (written < run.EndIndex) {
                // After 255 segments, the partial byte is flushed, and a continuation byte 128
                // plus a new count byte start the next chunk. The finished chunk's bytes and these
                // two bytes are added to size.
                if (remaining <= 0) {
                    remaining = 255;
                    writer.FlushPartialByte();
                    size += (uint)(2 + (bitCount + 7) / 8);
                    bitCount = 0;
                    writer.WriteByte(128);
                    writer.WriteByte((byte)((run.EndIndex - written < 255) ? (run.EndIndex - written) : 255));
                }
                PathEncoder.PendingSegment segment = pending[written];
                writer.WriteFixedBits((int)segment.Index, indexBits);
                // The scaled advance is clamped to advanceBits. The clamped value, not the exact
                // one, moves lastX, so lastX tracks what was actually written.
                int advance = NumericHelper.ClampToBits(unit * segment.Advance, advanceBits);
                writer.WriteFixedBits(advance, advanceBits);
                lastX += advance;
                bitCount += bitsPerSegment;
                written++;
                remaining--;
            }
            writer.FlushPartialByte();
            size += (uint)((bitCount + 7) / 8);
        }
        // A zero byte ends the run list, and then the reserved size field is filled. The returned
        // span starts at the two header bytes before that field and covers them, the four size
        // bytes and size.
        writer.WriteByte(0);
        writer.WriteUInt32At(sizePosition, size);
        return new RecordPointer(id, sizePosition - 2, size + 6);
    }
}

/// <summary>
/// Script operator whose Accept pops one value and hands it to PassThrough. When PopValue returns
/// an expression instead, that expression is returned unchanged.
/// </summary>
internal sealed class ThrowOperator : Operation {
    public override string ToString() {
        return ManifestStrings.ResolveString(-42059309);
    }

    public override OperatorKind Kind() {
        return OperatorKind.Throw;
    }

    public override Expression2 Accept(Evaluator2 evaluator) {
        return evaluator.PopValue(out Expression2 value) ?? evaluator.PassThrough(value);
    }
}

/// <summary>
/// Script delete: pops a path string and pushes whether the named member was deleted.
/// </summary>
internal sealed class DeleteOperator : Operation {
    public override string ToString() {
        return ManifestStrings.ResolveString(-42057234);
    }

    public override OperatorKind Kind() {
        return OperatorKind.Delete2;
    }

    public override Expression2 Accept(Evaluator2 evaluator) {
        // A non-null result from a pop or resolve step is passed through NullToUndefined and
        // returned, which ends the operation.
        Expression2 result = evaluator.PopString(out string path);
        if (result != null) {
            return evaluator.NullToUndefined(result);
        }
        // A path containing ':' is split at its last one: the part before it is resolved as the
        // owner, and the text after it names the member.
        int separator = path.LastIndexOf(':');
        Expression2 target;
        if (separator < 0) {
            // Without ':', the parent is resolved and the member name is the text after the last
            // returned delimiter; if the delimiter is absent, LastIndexOf gives -1 and the whole
            // path is the name. With no parent the result is HasTarget(path), and a parent that is
            // not a ScriptObject gives true.
            result = evaluator.ResolveParent(path, out target, out var delimiter);
            if (result != null) {
                return evaluator.NullToUndefined(result);
            }
            if (target == null) {
                return evaluator.PushBool(evaluator.HasTarget(path));
            }
            if (!(target is Expression2.ScriptObject scriptObject)) {
                return evaluator.PushBool(true);
            }
            string name = path.Substring(path.LastIndexOf(delimiter) + 1);
            return evaluator.PushBool(scriptObject.Delete(name));
        }
        result = evaluator.ResolveValueRange(path, separator, out target);
        if (result != null) {
            return evaluator.NullToUndefined(result);
        }
        if (!(target is Expression2.ScriptObject scriptObject2)) {
            return evaluator.PushBool(true);
        }
        return evaluator.PushBool(scriptObject2.Delete(path.Substring(separator + 1)));
    }
}

/// <summary>
/// Holds line drawing settings and writes them as one XML element. Attributes are only written when
/// they differ from the field defaults: flat caps, miter join, miter limit 10 and width 1.
/// </summary>
internal sealed class LineStyle : XmlElement2 {
    internal enum CapStyle {
        Flat = 0,
        Round = 1,
        Square = 2,
        Triangle = 3
    }

    internal enum JoinStyle {
        Miter = 0,
        Bevel = 1,
        Round = 2
    }

    /// <summary>
    /// name and target are exclusive: setting either one clears the other.
    /// </summary>
    private string name;

    private SvgPath target;

    private RectElementBase hover;

    private AffineMatrix4 opacity;

    private SvgPath caption;

    private RectElementBase pressed;

    /// <summary>
    /// Null means no dash pattern. When it is set, the start cap and the dash phase are written
    /// with it.
    /// </summary>
    private double[] dashes;

    private CapStyle startCap;

    private double dashPhase;

    private CapStyle endCap;

    private CapStyle arrowCap;

    private JoinStyle join;

    private double miterLimit = 10.0;

    private double width = 1.0;

    private string subject;

    public override void WriteElement(XpsResourceCache cache, System.Xml.XmlWriter writer) {
        writer.WriteStartElement(ManifestStrings.ResolveString(-42018137));
        WriteLabel(cache, writer);
        if (GetOpacity() != null) {
            writer.WriteAttributeString(ManifestStrings.ResolveString(-42433925), GetOpacity().ToString());
        }
        if (GetName() != null) {
            writer.WriteAttributeString(ManifestStrings.ResolveString(-42011984), GetName());
        }
        if (GetScale() != 1.0) {
            writer.WriteAttributeString(ManifestStrings.ResolveString(-42431162), InvariantConverter.DoubleToString(GetScale()));
        }
        if (GetDashes() != null) {
            writer.WriteAttributeString(ManifestStrings.ResolveString(-42433001), InvariantConverter.DoublesToString(GetDashes()));
            writer.WriteAttributeString(ManifestStrings.ResolveString(-42432903), GetStartCap().ToString());
            writer.WriteAttributeString(ManifestStrings.ResolveString(-42432947), InvariantConverter.DoubleToString(GetDashPhase()));
        }
        if (GetEndCap() != CapStyle.Flat) {
            writer.WriteAttributeString(ManifestStrings.ResolveString(-42432940), GetEndCap().ToString());
        }
        if (GetArrowCap() != CapStyle.Flat) {
            writer.WriteAttributeString(ManifestStrings.ResolveString(-42432833), GetArrowCap().ToString());
        }
        if (GetJoin() != JoinStyle.Miter) {
            writer.WriteAttributeString(ManifestStrings.ResolveString(-42432892), GetJoin().ToString());
        }
        // The miter limit is only written for miter joins, so it is left out for other joins even
        // when it was changed.
        if (GetJoin() == JoinStyle.Miter && GetMiterLimit() != 10.0) {
            writer.WriteAttributeString(ManifestStrings.ResolveString(-42432791), InvariantConverter.DoubleToString(GetMiterLimit()));
        }
        if (GetWidth() != 1.0) {
            writer.WriteAttributeString(ManifestStrings.ResolveString(-42432784), InvariantConverter.DoubleToString(GetWidth()));
        }
        if (GetSubject() != null) {
            writer.WriteAttributeString(ManifestStrings.ResolveString(-42432806), GetSubject());
        }
        // Referenced elements are first offered as link attributes, and only those that could not
        // be linked are written as nested children. XmlWriter needs every attribute before any
        // child content, which is why all links are tried before any nesting.
        bool shapeLinked = false;
        bool hoverLinked = false;
        bool pressedLinked = false;
        if (GetShape() != null && GetShape().TryWriteLink(ManifestStrings.ResolveString(-42432730), cache, writer)) {
            shapeLinked = true;
        }
        if (GetHover() != null && GetHover().TryWriteLink(ManifestStrings.ResolveString(-42433564), cache, writer)) {
            hoverLinked = true;
        }
        if (GetPressed() != null && GetPressed().TryWriteLink(ManifestStrings.ResolveString(-42432716), cache, writer)) {
            pressedLinked = true;
        }
        if (GetShape() != null && !shapeLinked) {
            writer.WriteStartElement(ManifestStrings.ResolveString(-42432767));
            GetShape().WriteElement(cache, writer);
            writer.WriteEndElement();
        }
        // Caption and target have no link form and are always nested.
        if (GetCaption() != null) {
            writer.WriteStartElement(ManifestStrings.ResolveString(-42432664));
            GetCaption().WriteElement(cache, writer);
            writer.WriteEndElement();
        }
        if (GetHover() != null && !hoverLinked) {
            writer.WriteStartElement(ManifestStrings.ResolveString(-42432648));
            GetHover().WriteElement(cache, writer);
            writer.WriteEndElement();
        }
        if (GetPressed() != null && !pressedLinked) {
            writer.WriteStartElement(ManifestStrings.ResolveString(-42432696));
            GetPressed().WriteElement(cache, writer);
            writer.WriteEndElement();
        }
        if (GetTarget() != null) {
            writer.WriteStartElement(ManifestStrings.ResolveString(-42432674));
            GetTarget().WriteElement(cache, writer);
            writer.WriteEndElement();
        }
        writer.WriteEndElement();
        XmlElement2.WriteHeader(writer);
    }

    public string GetName() {
        return name;
    }

    /// <summary>
    /// Clears target, so only one of name and target is ever written.
    /// </summary>
    public void SetName(string value) {
        name = value;
        target = null;
    }

    public SvgPath GetTarget() {
        return target;
    }

    public void SetTarget(SvgPath value) {
        target = value;
        name = null;
    }

    public RectElementBase GetHover() {
        return hover;
    }

    public void SetHover(RectElementBase value) {
        hover = value;
    }

    public AffineMatrix4 GetOpacity() {
        return opacity;
    }

    public void SetOpacity(AffineMatrix4 value) {
        opacity = value;
    }

    public SvgPath GetCaption() {
        return caption;
    }

    public void SetCaption(SvgPath value) {
        caption = value;
    }

    public RectElementBase GetPressed() {
        return pressed;
    }

    public void SetPressed(RectElementBase value) {
        pressed = value;
    }

    public double[] GetDashes() {
        return dashes;
    }

    public void SetDashes(double[] value) {
        dashes = value;
    }

    public CapStyle GetStartCap() {
        return startCap;
    }

    public void SetStartCap(CapStyle value) {
        startCap = value;
    }

    public double GetDashPhase() {
        return dashPhase;
    }

    public void SetDashPhase(double value) {
        dashPhase = value;
    }

    public CapStyle GetEndCap() {
        return endCap;
    }

    public void SetEndCap(CapStyle value) {
        endCap = value;
    }

    public CapStyle GetArrowCap() {
        return arrowCap;
    }

    public void SetArrowCap(CapStyle value) {
        arrowCap = value;
    }

    public JoinStyle GetJoin() {
        return join;
    }

    public void SetJoin(JoinStyle value) {
        join = value;
    }

    public double GetMiterLimit() {
        return miterLimit;
    }

    public void SetMiterLimit(double value) {
        miterLimit = value;
    }

    public double GetWidth() {
        return width;
    }

    public void SetWidth(double value) {
        width = value;
    }

    public string GetSubject() {
        return subject;
    }

    public void SetSubject(string value) {
        subject = value;
    }
}

internal sealed partial class TypedElement : Element {
    private static class DefaultHolder {
        public static Element.ElementFactory Factory;
    }

    /// <summary>
    /// Cached child wrappers; ResetElements drops both.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected ActionElement2 action;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected SimpleElement3 contents;

    /// <summary>
    /// New elements own their atom by default.
    /// </summary>
    public TypedElement() {
        SetOwnsAtom(true);
    }

    public TypedElement(Atom atom, IndirectObject indirect) : this() {
        if (!Initialize(atom, indirect)) {
            throw new ArgumentException(ManifestStrings.ResolveString(-42071591));
        }
    }

    public TypedElement(IndirectObject indirect) : this() {
        if (!Initialize(indirect)) {
            throw new ArgumentException(ManifestStrings.ResolveString(-42070523));
        }
    }

    /// <summary>
    /// Owned and Shared override the ownership set by this(), while Default keeps it owned. Only
    /// the source's document is taken, not its content.
    /// </summary>
    public TypedElement(Element source, CreateMode mode = CreateMode.Default) : this() {
        if (mode == CreateMode.Owned) {
            SetOwnsAtom(true);
        }
        if (mode == CreateMode.Shared) {
            SetOwnsAtom(false);
        }
        AttachDocument(source.GetDocument());
    }

    /// <summary>
    /// Succeeds only when the base accepts the atom and that atom is a dictionary.
    /// </summary>
    public override bool Initialize(Atom atom, IndirectObject indirect) {
        if (base.Initialize(atom, indirect)) {
            return GetAtom() is DictAtom;
        }
        return false;
    }

    internal override void CollectKeys(List<string> keys) {
        base.CollectKeys(keys);
        keys.AddRange(new string[2] { ManifestStrings.ResolveString(-42070989), ManifestStrings.ResolveString(-42030172) });
    }

    /// <summary>
    /// The base classification wins when it is non-zero. Otherwise four keys specific to this
    /// element are reported as entries, and any other key keeps the base result.
    /// </summary>
    public override ElementFlags GetKeyKind(string key) {
        ElementFlags kind = base.GetKeyKind(key);
        if (kind != 0) {
            return kind;
        }
        if (!(key == ManifestStrings.ResolveString(-42045466))) {
            if (key == ManifestStrings.ResolveString(-42070989) || key == ManifestStrings.ResolveString(-42012638) || key == ManifestStrings.ResolveString(-42030172)) {
                return ElementFlags.Entry;
            }
            return kind;
        }
        return ElementFlags.Entry;
    }

    /// <summary>
    /// Walks the element's keys in a fixed order for the visitor: type, subtype, action, contents.
    /// Values equal to certain reserved names are not reported as operators. Any exception goes to
    /// ReportError, and the finally block always clears the visitor and calls EndElement, even when
    /// BeginElement returns false.
    /// </summary>
    public override void Accept(ContentVisitor visitor) {
        try {
            if (!visitor.BeginElement(this)) {
                return;
            }
            base.Accept(visitor);
            // The visitor is stored so the steps below can reach it through GetVisitor.
            SetVisitor(visitor);
            visitor.BeginKey(ManifestStrings.ResolveString(-42045466));
            string text = GetTypeName();
            if (!(text == ManifestStrings.ResolveString(-42022013)) && text != null) {
                visitor.ProcessOperator(text);
            }
            visitor.BeginKey(ManifestStrings.ResolveString(-42070989));
            switch (GetSubtypeName()) {
                case null:
                    visitor.BeginBlock();
                    break;
                default:
                    if (!(GetSubtypeName() == ManifestStrings.ResolveString(-42009251)) && !(GetSubtypeName() == ManifestStrings.ResolveString(-42030316))
                        && !(GetSubtypeName() == ManifestStrings.ResolveString(-42070382)) && !(GetSubtypeName() == ManifestStrings.ResolveString(-42030240)) && GetSubtypeName() != null) {
                        visitor.ProcessOperator(GetSubtypeName());
                        break;
                    }
                    break;
            }

            visitor.BeginKey(ManifestStrings.ResolveString(-42012638));
            GetAction()?.Accept(visitor);
            visitor.BeginKey(ManifestStrings.ResolveString(-42030172));
            SimpleElement3 content;
            // Missing contents open an empty block. Inline contents (no reference) first call
            // EndBlock on the stored visitor and are then visited.
            switch (content = GetContents()) {
                case null:
                    visitor.BeginBlock();
                    break;
                default:
                    if (content.GetReference() == null && GetVisitor() != null) {
                        GetVisitor().EndBlock();
                    }
                    content.Accept(visitor);
                    break;
            }
        } catch (Exception ex) {
            visitor.ReportError(this, ex);
        } finally {
            SetVisitor(null);
            visitor.EndElement(this);
        }
    }

    public string GetTypeName() {
        return GetStringValue(ManifestStrings.ResolveString(-42045466));
    }

    public void SetTypeName(string value) {
        SetStringValue(ManifestStrings.ResolveString(-42045466), value);
    }

    public string GetSubtypeName() {
        return GetStringValue(ManifestStrings.ResolveString(-42070989));
    }

    public void SetSubtypeName(string value) {
        SetStringValue(ManifestStrings.ResolveString(-42070989), value);
    }

    public override void ResetElements() {
        base.ResetElements();
        action = null;
        contents = null;
    }
}

namespace WebAlvetor.IG.Atoms {
    [Category("Component")]
    [Description("A PDF atomic object comprising a basic chunk of PDF data.")]
    internal abstract partial class Atom : ICloneable, IDisposable, IEquatable<Atom>, IComparable<Atom> {
        /// <summary>
        /// Native handle this object wraps. Each call that uses it is followed by GC.KeepAlive, so
        /// the finalizer cannot run and release the handle while the call is still using it.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal AtomHandle handle;
        // The name the atom classes use for the handle above.
        internal ref AtomHandle Handle => ref handle;

        internal Atom() {
        }

        internal Atom(AtomHandle atomHandle) {
            handle = atomHandle;
        }

        /// <summary>
        /// Finalizer path: releases without the disposing flag when Release or Dispose was never
        /// called.
        /// </summary>
        [Category("Settings")]
        [Description("Atom destructor.")]
        ~Atom() {
            ReleaseResources(disposing: false);
        }

        /// <summary>
        /// Parses text into a handle and wraps it as the matching subclass.
        /// </summary>
        [Category("Settings")]
        public static Atom FromString(string text) {
            return Wrap(AtomHandle.Parse(text));
        }

        /// <summary>
        /// Two nulls count as equal. Otherwise the handles themselves are compared, unlike Equals,
        /// which compares content.
        /// </summary>
        internal static bool AreEqual(Atom first, Atom second) {
            bool result = ((first == null) ? (second == null) : (second != null && AtomHandle.AreEqual(first.handle, second.handle)));
            GC.KeepAlive(first);
            GC.KeepAlive(second);
            return result;
        }

        /// <summary>
        /// These typed getters return a neutral value (empty string, false, 0 or null) instead of
        /// throwing when the atom is null or of another kind.
        /// </summary>
        [Category("Settings")]
        public static string GetNameText(Atom atom) {
            if (!(atom is NameAtom nameAtom)) {
                return string.Empty;
            }
            return nameAtom.Text;
        }

        [Category("Settings")]
        public static string GetTextValue(Atom atom) {
            if (!(atom is StringAtom stringAtom)) {
                return string.Empty;
            }
            return stringAtom.Text;
        }

        [Category("Settings")]
        public static bool GetBoolValue(Atom atom) {
            if (!(atom is BooleanAtom booleanAtom)) {
                return false;
            }
            return booleanAtom.Value;
        }

        [Category("Settings")]
        public static int GetIntValue(Atom atom) {
            if (!(atom is NumberAtom numberAtom)) {
                return 0;
            }
            return numberAtom.IntValue;
        }

        [Category("Settings")]
        public static double GetRealValue(Atom atom) {
            if (!(atom is NumberAtom numberAtom)) {
                return 0.0;
            }
            return numberAtom.RealValue;
        }

        [Category("Settings")]
        public static int GetReferenceNumber(Atom atom) {
            if (!(atom is ReferenceAtom2 referenceAtom)) {
                return 0;
            }
            return referenceAtom.ObjectNumber;
        }

        [Category("Settings")]
        public static Atom GetChild(Atom atom, string key) {
            if (!(atom is DictAtom dictAtom)) {
                return null;
            }
            return dictAtom[key];
        }

        /// <summary>
        /// On a dictionary, index selects the key at that position and returns that key's value; on
        /// an array it is a plain element index.
        /// </summary>
        [Category("Settings")]
        public static Atom GetChild(Atom atom, int index) {
            if (atom is DictAtom dictAtom) {
                string name = dictAtom.GetKeyAt(index);
                return dictAtom[name];
            }
            if (!(atom is ArrayAtom arrayAtom)) {
                return null;
            }
            return arrayAtom[index];
        }

        [Category("Settings")]
        public static void RemoveChild(Atom atom, string key) {
            if (atom is DictAtom dictAtom) {
                dictAtom.RemoveKey(key);
            }
        }

        /// <summary>
        /// Returns the value as read back from the dictionary after storing it, or null when atom
        /// is not a dictionary.
        /// </summary>
        [Category("Settings")]
        public static Atom SetChild(Atom atom, string key, Atom value) {
            Atom result = null;
            if (atom is DictAtom dictAtom) {
                dictAtom[key] = value;
                result = dictAtom[key];
            }
            return result;
        }

        /// <summary>
        /// A negative index appends instead of replacing. Null is returned when atom is not an
        /// array.
        /// </summary>
        [Category("Settings")]
        public static Atom SetChild(Atom atom, int index, Atom value) {
            Atom result = null;
            if (atom is ArrayAtom arrayAtom) {
                if (index < 0) {
                    arrayAtom.Append(value);
                } else {
                    arrayAtom[index] = value;
                }
                result = arrayAtom[index];
            }
            return result;
        }

        [Category("Settings")]
        [Description("Test whether the two Atoms are the same.")]
        public bool Equals(Atom other) {
            bool result = other != null && handle.ContentEquals(other.handle);
            GC.KeepAlive(this);
            GC.KeepAlive(other);
            return result;
        }

        [Category("Settings")]
        [Description("Test whether the two Atoms are the same.")]
        public override bool Equals(object other) {
            return Equals(other as Atom);
        }

        /// <summary>
        /// The Identity and Content flags each add one test; with neither set, any non-null other
        /// matches.
        /// </summary>
        [Category("Settings")]
        public bool Matches(Atom other, AtomMatchOptions options) {
            if (other == null) {
                return false;
            }
            if ((options & AtomMatchOptions.Identity) == AtomMatchOptions.Identity && !AreEqual(this, other)) {
                return false;
            }
            if ((options & AtomMatchOptions.Content) == AtomMatchOptions.Content && !Equals(other)) {
                return false;
            }
            return true;
        }

        /// <summary>
        /// A null other sorts before this atom, so the result is 1.
        /// </summary>
        public int CompareTo(Atom other) {
            int result = ((other != null) ? handle.CompareContent(other.handle) : 1);
            GC.KeepAlive(this);
            GC.KeepAlive(other);
            return result;
        }

        /// <summary>
        /// Copies the handle and wraps the copy, giving a separate atom of the matching subclass.
        /// </summary>
        [Category("Settings")]
        public Atom Duplicate() {
            AtomHandle copy = handle.Copy(LookupKeys.LookupKey6, LookupOptions.None);
            GC.KeepAlive(this);
            return Wrap(copy);
        }

        [Category("Settings")]
        public void Release() {
            ReleaseResources(disposing: true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Commits the handle once and resets it to default when it is not already satisfied; the
        /// disposing flag is not read here.
        /// </summary>
        [Category("Settings")]
        protected virtual void ReleaseResources(bool disposing) {
            if (!handle.IsSatisfied()) {
                handle.Commit();
                handle = default(AtomHandle);
            }
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Turns null into a new null atom; any other atom goes through the instance EnsureOwned.
        /// </summary>
        internal static Atom EnsureOwned(Atom atom) {
            atom = ((atom != null) ? atom.EnsureOwned() : new AtomNull());
            return atom;
        }

        /// <summary>
        /// When handle.Query with LookupKey4 returns 0, the atom is duplicated and the copy is
        /// returned; otherwise this same instance is returned.
        /// </summary>
        internal Atom EnsureOwned() {
            Atom result = this;
            if (handle.Query(LookupKeys.LookupKey4, LookupOptions.None) == 0) {
                result = result.Duplicate();
            }
            GC.KeepAlive(this);
            return result;
        }

        object ICloneable.Clone() {
            return Duplicate();
        }

        void IDisposable.Dispose() {
            ReleaseResources(disposing: true);
            GC.SuppressFinalize(this);
        }

        internal static Atom Wrap(AtomHandle atomHandle) {
            return Wrap(atomHandle, allowOperators: false, reserved: false);
        }

        /// <summary>
        /// Chooses the subclass from the handle's kind. A stream becomes a dictionary atom over a
        /// copied handle, and the original handle is then committed. Operators are only wrapped
        /// when allowOperators is true. A null from that case, or any kind not listed, falls back
        /// to a null atom over the same handle.
        /// </summary>
        internal static Atom Wrap(AtomHandle atomHandle, bool allowOperators, bool reserved) {
            Atom atom = null;
            switch (atomHandle.GetAtomValue()) {
                case AtomFlags.Boolean:
                    atom = new BooleanAtom(atomHandle);
                    break;
                case AtomFlags.Number:
                    atom = new NumberAtom(atomHandle);
                    break;
                case AtomFlags.String:
                    atom = new StringAtom(atomHandle);
                    break;
                case AtomFlags.Name:
                    atom = new NameAtom(atomHandle);
                    break;
                case AtomFlags.Array:
                    atom = new ArrayAtom(atomHandle);
                    break;
                case AtomFlags.Dictionary:
                    atom = new DictAtom(atomHandle);
                    break;
                case AtomFlags.Null:
                    atom = new AtomNull(atomHandle);
                    break;
                case AtomFlags.Reference:
                    atom = new ReferenceAtom2(atomHandle);
                    break;
                case AtomFlags.Stream:
                    atom = new DictAtom(atomHandle.Copy(LookupKeys.LookupKey7, LookupOptions.None));
                    atomHandle.Commit();
                    break;
                case AtomFlags.Operator:
                    atom = (allowOperators ? new OperatorAtom(atomHandle) : null);
                    break;
            }
            return atom ?? new AtomNull(atomHandle);
        }
    }
}

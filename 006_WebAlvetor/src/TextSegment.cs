/*
 * Represents a range of characters in one text run and turns the run's per-character offsets and
 * transformation into page geometry. Baseline positions come from offset sums divided by 1000,
 * then pass through a transform built from run.Alias. Bounds, the shifted transform and the
 * rotation are computed lazily and cached. The static GetBreakKind methods compare neighbouring
 * segments' boxes to choose a space, delimiter or line break, which GetBreakText turns into text.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.IG.Atoms;
using Math = System.Math;

[global::System.ComponentModel.Category("Component")]
internal sealed partial class TextSegment
{
    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    private RunInfo run;
    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    private int start;
    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    private int end;
    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    private XRect2 bounds;
    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    private int order;
    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    private AffineTransform transform;
    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    private int rotation = -1;

    internal TextSegment()
    {
        run = new RunInfo();
    }

    /// <summary>
    /// Copies the run, range, bounds and order but not the cached transform or rotation, which the
    /// new segment rebuilds on first use.
    /// </summary>
    internal TextSegment(TextSegment other)
    {
        run = other.run;
        start = other.start;
        end = other.end;
        bounds = other.bounds;
        order = other.order;
    }

    internal TextSegment(TextSegment other, int newStart, int newEnd)
        : this(other)
    {
        // An unchanged range keeps the copied bounds; a new range clears them so GetBounds
        // recomputes.
        if (newStart == start && newEnd == end)
            return;
        start = newStart;
        end = newEnd;
        bounds = null;
    }

    internal TextSegment(RunInfo runInfo, int startIndex, int endIndex)
    {
        run = runInfo;
        start = startIndex;
        end = endIndex;
    }

    internal TextSegment(RunInfo runInfo)
    {
        run = runInfo;
        start = 0;
        end = runInfo.Size.Length;
    }

    public int GetStatus()
    {
        return run.Order;
    }

    public void SetStatus(int value)
    {
        run.Order = value;
    }

    public int GetLeftInset()
    {
        return RunInfo.ParseInt(run.Key);
    }

    public int GetRightInset()
    {
        return RunInfo.ParseInt(run.Path);
    }

    public int GetTopInset()
    {
        return RunInfo.ParseInt(run.Prefix);
    }

    public int GetWeight()
    {
        return run.Level;
    }

    public int GetStartPosition()
    {
        return GetStart();
    }

    public string GetText()
    {
        return run.Size.Substring(start, end);
    }

    public string GetFullText()
    {
        return run.Size;
    }

    public XRect2 GetBounds()
    {
        if (bounds == null)
            bounds = ComputeBounds(null);
        return bounds;
    }

    public void ApplyHighlight()
    {
        // The rectangle is built from untransformed baseline coordinates, from 0.2 below to 0.8
        // above. The run's transformation string is not applied to the points but set on the
        // document as its default transformation.
        Point2D[] points = GetLocalPoints(-0.2, 0.8);
        XRect2 rect = new XRect2();
        rect.SetBounds(points[0].X, points[0].Y, points[1].X - points[0].X, points[1].Y - points[0].Y);
        Document2 document = run.Format.GetDocument();
        document.CurrentPage = GetStatus();
        document.DefaultTransformation.StringForm = run.Alias;
        document.DrawRectangle.Text = rect.Text;
    }

    internal RunInfo GetTextStore()
    {
        return run;
    }

    public int GetRotation()
    {
        // Without the resolved marker in the alias string, the rotation is taken as 0 with no
        // matrix work.
        if (rotation < 0)
            if (!run.Alias.Contains(ManifestStrings.ResolveString(-42295777)))
                rotation = 0;
            else
            {
                double angle;
                double dx = 1d;
                double dy = 0d;
                double x;
                double y;
                // Mapping the unit vector (1,0) and subtracting the translation leaves the
                // baseline direction, whose angle to (1,0) comes from atan2 of the cross and dot
                // products.
                GetTransform().TransformCoordinates(dx, dy, out x, out y);
                x -= GetTransform().TranslateX;
                y -= GetTransform().TranslateY;
                double cross = dx * y - x * dy;
                double dot = dx * x + dy * y;
                // The constant converts radians to degrees: for a 90 degree turn, (1,0) maps to
                // (0,1), cross is 1 and dot is 0, giving 90.
                angle = Math.Atan2(cross, dot) * 57.29577951308232d;
                // Negative angles move into 0..360, so -90 becomes 270; after rounding, 359.6
                // gives 360 and the modulo turns it into 0.
                if (angle < 0d)
                    angle += 360d;
                int rounded = (int)Math.Round(angle);
                rotation = rounded % 360;
            }

        return rotation;
    }

    public Justification GetJustification()
    {
        string text = run.Text;
        int value = 0;
        // An empty, null or non-numeric value yields the enum's default; any parsed integer is
        // cast directly to Justification.
        if (string.IsNullOrEmpty(text) || !int.TryParse(text, out value))
            return default;
        return (Justification)value;
    }

    public FontObject FindTargetElement()
    {
        Tuple<IndirectObject, Atom> found = run.Format.FindResource(GetStatus(), GetLeftInset(), ManifestStrings.ResolveString(-42072043), run.Tag);
        if (found == null)
            return null;
        return (object)found.Item1 as FontObject;
    }

    public double GetScale()
    {
        return GetTransform().MeasureVector(0d, 1d);
    }

    public PdfColor GetDisplayName()
    {
        // A colour string containing the marker is parsed into atoms, and the colour is built from
        // that sequence only when either listed operator token is found.
        if (run.Color != null && run.Color.Contains(ManifestStrings.ResolveString(-42060282)))
        {
            ArrayAtom atoms = ArrayAtom.FromText(run.Color);
            if (OperatorAtom.GetTokens(atoms, new string[] { ManifestStrings.ResolveString(-42060282), ManifestStrings.ResolveString(-42046323) }).Count > 0)
                return PdfColor.FromAtomSequence(atoms);
        }

        PdfColor color = new PdfColor();
        if (run.Font != null)
        {
            // Otherwise the font string supplies the colour text, taking everything after the
            // first '(' when it occurs past index 0: "ab(cd" gives "cd", while a string starting
            // with '(' is kept whole.
            int index = run.Font.IndexOf('(');
            color.ColorString = index > 0 ? run.Font[(index + 1)..] : run.Font;
        }

        return color;
    }

    public ColorSpaceConverter FindReferencedObject()
    {
        if (run.Color != null && run.Color.Contains(ManifestStrings.ResolveString(-42046284)))
        {
            ArrayAtom atoms = ArrayAtom.FromText(run.Color);
            // The last matching operator is used, and its operand is cast straight to NameAtom, so
            // a non-null operand of another type throws InvalidCastException.
            IList<Tuple<string, int>> items = OperatorAtom.GetTokens(atoms, new string[] { ManifestStrings.ResolveString(-42046284) });
            if (items.Count > 0)
            {
                NameAtom name = (NameAtom)OperatorAtom.FindOperand(atoms, items[items.Count - 1].Item2);
                if (name != null)
                {
                    Tuple<IndirectObject, Atom> found = run.Format.FindResource(GetStatus(), GetLeftInset(), ManifestStrings.ResolveString(-42065587), name.Text);
                    if (found == null)
                        return null;
                    // If the found resource is not already a converter, its atom text is wrapped
                    // as a new indirect object in the document's store, and a copy of that is
                    // returned when it is a converter.
                    ColorSpaceConverter converter = (object)found.Item1 as ColorSpaceConverter;
                    if (converter != null)
                        return converter;
                    Document2 document = run.Format.GetDocument();
                    IndirectObject copy = new IndirectObject(found.Item2.ToString(), document.IndirectObjectStore);
                    return (object)copy.Copy() as ColorSpaceConverter;
                }
            }
        }

        return null;
    }

    public double GetBaselineAngle()
    {
        AffineTransform matrix = GetTransform();
        matrix.Translate(-matrix.Values[4], -matrix.Values[5]);
        double result = 0.0;
        double result2 = 0.0;
        double result3 = 0.0;
        double result4 = 0.0;
        matrix.TransformCoordinates(1.0, 0.0, out result, out result2);
        matrix.TransformCoordinates(0.0, 1.0, out result3, out result4);
        // The angle between the images of the x and y axes measures skew: perpendicular axes give
        // π/2 and a result of 0 degrees, while axes 80 degrees apart give 10.
        double angle = Math.Atan2(result2, result);
        var vec = Math.Atan2(result4, result3) - angle;
        double degrees = ((Math.PI / 2.0) - vec) / Math.PI * 180.0;
        return degrees;
    }

    internal bool IsInsideClip(Point2D point)
    {
        if (run.Target == null)
            return true;
        return run.Target.HitTest(point);
    }

    internal AffineTransform GetTransform()
    {
        if (transform == null)
        {
            // Built once from the run's alias. A segment not starting at 0 also gets an x shift by
            // the offset sum before start divided by 1000, so a sum of 750 becomes 0.75.
            transform = new AffineTransform(run.Alias);
            if (start > 0)
            {
                double offset = run.SumOffsets(0, start) / 1000.0;
                AffineTransform shift = new AffineTransform(1d, 0d, 0d, 1d, offset, 0d);
                transform.Append(shift);
            }
        }

        return transform;
    }

    internal int GetStart()
    {
        return start;
    }

    internal int GetLength()
    {
        return end;
    }

    internal int GetOrder()
    {
        return order;
    }

    internal void SetOrder(int value)
    {
        order = value;
    }

    internal XRect2 ComputeBounds(AffineTransform extra)
    {
        // The box spans from 0.2 below the baseline to 0.8 above it, and its rectangle is taken
        // from two opposite corners, one as origin and their difference as extent.
        Point2D[] points = GetTransformedPoints(extra, -0.2, 0.8);
        XRect2 rect = new XRect2();
        rect.SetBounds(points[0].X, points[0].Y, points[1].X - points[0].X, points[1].Y - points[0].Y);
        return rect;
    }

    internal Point2D[] GetTransformedPoints(AffineTransform extra, double bottom, double top)
    {
        Point2D[] points = GetLocalPoints(bottom, top);
        var matrix = new AffineTransform(run.Alias);
        try
        {
            // The extra transform is prepended to the run's matrix, and the matrix is disposed in
            // the finally block even if the mapping throws.
            if (extra != null)
                matrix.Prepend(extra);
            TransformPoints(matrix, points);
        }
        finally
        {
            matrix.Dispose();
        }

        return points;
    }

    private Point2D[] GetLocalPoints(double bottom, double top)
    {
        // Offsets are divided by 1000: the first point sits at the offset sum before start, and
        // the second adds the offset sum from start to end.
        double offset = run.SumOffsets(0, start) / 1000.0;
        double width = run.SumOffsets(start, end) / 1000.0;
        Point2D[] points = new Point2D[2]
        {
        new Point2D
        {
            X = offset,
            Y = bottom
        },
        new Point2D
        {
            X = offset + width,
            Y = top
        }
        };
        return points;
    }

    internal Point2D[] GetCharacterPoints()
    {
        double position = 0.0;
        int[] offsets = run.GetOffsets();
        Point2D[] points = new Point2D[end - start];
        // Every offset is walked so the running position is right at start, but only characters in
        // the range are stored, each at the midpoint of its advance and height 0.3.
        for (int i = 0; i < offsets.Length; i++)
        {
            double next = position + (offsets[i] / 1000.0);
            if (i >= start && i < end)
            {
                // With offsets 500 and 600 and a range of 1 to 2, the second character spans 0.5
                // to 1.1, giving 0.8.
                points[i - start].X = (position + next) / 2.0;
                points[i - start].Y = 0.3;
            }

            position = next;
        }

        // The plain alias matrix is used rather than GetTransform, because these positions already
        // include the offset before start.
        AffineTransform matrix = new AffineTransform(run.Alias);
        try
        {
            TransformPoints(matrix, points);
        }
        finally
        {
            matrix.Dispose();
        }

        return points;
    }

    internal Point2D[] GetGlyphQuads(double leftFraction, double rightFraction, double bottom, double top)
    {
        double position = 0.0;
        int[] offsets = run.GetOffsets();
        // Each character gets four points, in the order bottom-left, bottom-right, top-left,
        // top-right.
        Point2D[] points = new Point2D[(end - start) * 4];
        for (int i = 0; i < offsets.Length; i++)
        {
            double advance = offsets[i] / 1000.0;
            double next = position + advance;
            if (i >= start && i < end)
            {
                double origin = position;
                // The fractions cut into the advance: at position 0.5 with advance 0.6, fractions
                // 0.1 and 0.9 give x values of 0.56 and 1.04.
                double left = advance * leftFraction;
                double right = advance * rightFraction;
                int index = (i - start) * 4;
                points[index].X = origin + left;
                points[index].Y = bottom;
                index++;
                points[index].X = origin + right;
                points[index].Y = bottom;
                index++;
                points[index].X = origin + left;
                points[index].Y = top;
                index++;
                points[index].X = origin + right;
                points[index].Y = top;
            }

            position = next;
        }

        AffineTransform matrix = new AffineTransform(run.Alias);
        try
        {
            TransformPoints(matrix, points);
        }
        finally
        {
            matrix.Dispose();
        }

        return points;
    }

    internal static BreakKind GetBreakKind(CircularBuffer<TextSegment> segments, TextSegment next, double spaceFactor, double delimiterFactor, char delimiter, bool checkOrder)
    {
        // An empty buffer gives None. Otherwise the smallest kind found against any buffered
        // segment wins, starting from LineBreak, and the scan stops early once None is reached.
        if (segments.GetCount() == 0)
            return BreakKind.None;
        BreakKind result = BreakKind.LineBreak;
        for (int j = 0; j < segments.GetCount(); j++)
        {
            BreakKind kind = GetBreakKind(segments[j], next, spaceFactor, delimiterFactor, delimiter, checkOrder);
            if (kind < result)
                result = kind;
            if (result == BreakKind.None)
                break;
        }

        return result;
    }

    internal static BreakKind GetBreakKind(TextSegment previous, TextSegment next, double spaceFactor, double delimiterFactor, char delimiter, bool checkOrder)
    {
        if (previous == null || next == null)
            return BreakKind.None;
        // Different run Order values, which ApplyHighlight uses as the page, always give a line
        // break, as does an empty run on either side.
        if (previous.run.Order != next.run.Order)
            return BreakKind.LineBreak;
        if (previous.run.Size.Length == 0 || next.run.Size.Length == 0)
            return BreakKind.LineBreak;
        BreakKind result = BreakKind.None;
        AffineTransform unrotate = null;
        // If the previous segment is rotated, both boxes are measured after undoing that rotation
        // around the previous box's bottom-left corner, so the gap and offset tests see horizontal
        // lines.
        if (previous.GetRotation() != 0)
        {
            unrotate = new AffineTransform();
            unrotate.Rotate(-previous.GetRotation(), previous.GetBounds().Left, previous.GetBounds().Bottom);
        }

        XRect2 previousBounds = ((unrotate != null) ? previous.ComputeBounds(unrotate) : previous.GetBounds());
        XRect2 nextBounds = ((unrotate != null) ? next.ComputeBounds(unrotate) : next.GetBounds());
        double previousRight = previousBounds.Right;
        double nextRight = nextBounds.Right;
        double previousBottom = previousBounds.Bottom;
        double previousHeight = previousBounds.Height;
        double nextHeight = nextBounds.Height;
        double nextBottom = nextBounds.Bottom;
        double previousLeft = previousBounds.Left;
        double nextLeft = nextBounds.Left;
        double height = Math.Max(previousHeight, nextHeight);
        double verticalOffset = Math.Abs(previousBottom - nextBottom);
        // With checkOrder set and next not to the right of previous, the gap runs from next's
        // right edge to previous's left edge; otherwise it runs from previous's right edge to
        // next's left edge.
        double gap = (checkOrder ? (nextLeft > previousLeft) : true) ? (nextLeft - previousRight) : (previousLeft - nextRight);
        // Thresholds scale with the taller box. With a space delimiter, height 10 and spaceFactor
        // 0.2, a gap of 3 gives Space when the boxes are within 5 vertically. A gap below -50
        // gives LineBreak.
        if (gap < -height * 5.0)
            result = BreakKind.LineBreak;
        else if (verticalOffset > height / 2.0 && gap < 0.0)
            result = BreakKind.LineBreak;
        else if (verticalOffset > height / 2.0 && gap > height)
            result = BreakKind.LineBreak;
        else if (delimiter != ' ' && gap > height * delimiterFactor)
            result = BreakKind.Delimiter;
        else if (gap > height * spaceFactor)
            result = BreakKind.Space;
        // For a non-space delimiter, a space at the end of previous or the start of next whose
        // advance exceeds delimiterFactor times 1000 forces Delimiter, overriding any earlier
        // result.
        if (delimiter != ' ')
        {
            int last = previous.run.Size.Length - 1;
            if (previous.run.Size[last] == ' ' && previous.run.GetOffsets()[last] > delimiterFactor * 1000.0)
                result = BreakKind.Delimiter;
            else if (next.run.Size[0] == ' ' && next.run.GetOffsets()[0] > delimiterFactor * 1000.0)
                result = BreakKind.Delimiter;
        }

        // A break is dropped when the boundary characters already supply it; these checks read the
        // whole run text, not the segment range.
        if (result == BreakKind.Delimiter)
        {
            if (previous.run.Size[previous.run.Size.Length - 1] == delimiter)
                result = BreakKind.None;
            else if (next.run.Size[0] == delimiter)
                result = BreakKind.None;
        }

        if (result == BreakKind.Space)
        {
            if (char.IsWhiteSpace(previous.run.Size[previous.run.Size.Length - 1]))
                result = BreakKind.None;
            else if (char.IsWhiteSpace(next.run.Size[0]))
                result = BreakKind.None;
        }

        return result;
    }

    internal static string GetBreakText(BreakKind kind, char delimiter)
    {
        switch (kind)
        {
            case BreakKind.Space:
                return ManifestStrings.ResolveString(-42056028);
            case BreakKind.Delimiter:
                return new string(delimiter, 1);
            case BreakKind.LineBreak:
                return ManifestStrings.ResolveString(-42045813);
            default:
                return string.Empty;
        }
    }

    internal static void TransformPoints(AffineTransform matrix, Point2D[] points)
    {
        double m11 = 1.0;
        double m12 = 0.0;
        double m21 = 0.0;
        double m22 = 1.0;
        double offsetX = 0.0;
        double offsetY = 0.0;
        // The six matrix components are read from the native transform, and GC.KeepAlive keeps the
        // managed wrapper alive until that native call has returned.
        matrix._nativeXTransform.GetTransform(ref m11, ref m12, ref m21, ref m22, ref offsetX, ref offsetY);
        GC.KeepAlive(matrix);
        int count = points.Length;

        for (int index = 0; index < count; index++)
        {
            double x = points[index].X;
            double y = points[index].Y;
            // Each point maps as x' = m11·x + m21·y + dx and y' = m12·x + m22·y + dy; with m11 =
            // m22 = 2 and offsets 10 and 5, (1, 0.8) becomes (12, 6.6).
            points[index].X = (m11 * x) + (m21 * y) + offsetX;
            points[index].Y = (m12 * x) + (m22 * y) + offsetY;
        }
    }
}

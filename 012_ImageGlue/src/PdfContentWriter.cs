using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using WebAlvetor.IG.Atoms;

/// <summary>
/// Represents a list of Adobe graphics instructions.
/// </summary>
internal sealed class PdfContentWriter
{
    /// <summary>
    /// Shared with every instance made by CloneEmpty, because MemberwiseClone copies the reference
    /// and not the store.
    /// </summary>
    private readonly DocumentStore store;
    /// <summary>
    /// Shared with clones as well, so destination and object numbers keep counting across all
    /// instances cut from one writer.
    /// </summary>
    private readonly PdfContentWriter.Counters counters = new PdfContentWriter.Counters();
    /// <summary>
    /// Not readonly, because CloneEmpty replaces it on the clone; it is the only field a clone does
    /// not share.
    /// </summary>
    private StringBuilder content = new StringBuilder();
    /// <summary>
    /// Keyed by the rounded value, so two requests that round to the same number reuse one
    /// destination and one label.
    /// </summary>
    private readonly SortedDictionary<double, PdfContentWriter.Destination> yDestinations = new SortedDictionary<double, PdfContentWriter.Destination>();
    private readonly SortedDictionary<double, PdfContentWriter.Destination> xDestinations = new SortedDictionary<double, PdfContentWriter.Destination>();
    /// <summary>
    /// Keyed by name, so each distinct name gets exactly one destination per writer and its clones.
    /// </summary>
    private readonly Dictionary<string, PdfContentWriter.Destination> namedDestinations = new Dictionary<string, PdfContentWriter.Destination>();
    /// <summary>
    /// Not keyed, because every masked paint creates its own group object and needs a fresh
    /// destination.
    /// </summary>
    private readonly List<PdfContentWriter.Destination> objectDestinations = new List<PdfContentWriter.Destination>();
    /// <summary>
    /// Entries are written to the store only by Finish; until then they exist only in this list.
    /// </summary>
    private readonly List<PdfContentWriter.ResourceEntry> resources = new List<PdfContentWriter.ResourceEntry>();

    public PdfContentWriter(DocumentStore documentStore)
    {
        store = documentStore;
    }

    /// <summary>
    /// Provides the store to which this instance belongs.
    /// </summary>
    public DocumentStore GetStore()
    {
        return store;
    }

    /// <summary>
    /// Invariant formatting keeps a full stop as the decimal separator under any thread culture.
    /// Under a culture such as de-DE, 1.5 would otherwise print as "1,5" and break the number
    /// syntax of the content stream.
    /// </summary>
    private static IFormatProvider FormatProvider()
    {
        return NumberFormatInfo.InvariantInfo;
    }

    /// <summary>
    /// Makes a clone of this instance.
    /// </summary>
    /// <returns>A new instance, the content of which is empty and not linked to this instruction set.</returns>
    public PdfContentWriter CloneEmpty()
    {
        // The shallow copy shares the store, the counters and all destination and resource
        // collections with this instance. Destinations and resources added through the clone
        // therefore land in this writer's collections too.
        PdfContentWriter clone = (PdfContentWriter)MemberwiseClone();
        // Only the text buffer is replaced, so anything appended to the clone stays out of this
        // instance's content.
        clone.content = new StringBuilder();
        return clone;
    }

    /// <summary>
    /// Appends a moveto operator.
    /// </summary>
    /// <param name="x">The x position, in points.</param>
    /// <param name="y">The y position, in points.</param>
    public void MoveTo(double x, double y)
    {
        // Each number is formatted with the shared numeric format, so every coordinate in the
        // stream has the same precision.
        content.AppendFormat(FormatProvider(), StringTable.akyj(-1243834065) + NumberFormats.gqr() + StringTable.akyj(-1243834151) + NumberFormats.gqr() + StringTable.akyj(-1243834155), x, y);
    }

    /// <summary>
    /// Appends a lineto operator.
    /// </summary>
    /// <param name="x">The x position, in points.</param>
    /// <param name="y">The y position, in points.</param>
    public void LineTo(double x, double y)
    {
        content.AppendFormat(FormatProvider(), StringTable.akyj(-1243834065) + NumberFormats.gqr() + StringTable.akyj(-1243834151) + NumberFormats.gqr() + StringTable.akyj(-1243834175), x, y);
    }

    /// <summary>
    /// Appends a curve operator taking four coordinates.
    /// </summary>
    public void AppendCurveV(double x2, double y2, double x3, double y3)
    {
        content.AppendFormat(FormatProvider(), StringTable.akyj(-1243834065) + NumberFormats.gqr() + StringTable.akyj(-1243834151) + NumberFormats.gqr() + StringTable.akyj(-1243834115) + NumberFormats.gqr() + StringTable.akyj(-1243834135) + NumberFormats.gqr() + StringTable.akyj(-1243834139), new object[] { x2, y2, x3, y3 });
    }

    /// <summary>
    /// Appends a curveto operator.
    /// </summary>
    /// <param name="x1">The x position of the first control point.</param>
    /// <param name="y1">The y position of the first control point.</param>
    /// <param name="x2">The x position of the second control point.</param>
    /// <param name="y2">The y position of the second control point.</param>
    /// <param name="x3">The x position to which to move to.</param>
    /// <param name="y3">The y position to which to move to.</param>
    public void CurveTo(double x1, double y1, double x2, double y2, double x3, double y3)
    {
        content.AppendFormat(FormatProvider(), StringTable.akyj(-1243834065) + NumberFormats.gqr() + StringTable.akyj(-1243834151) + NumberFormats.gqr() + StringTable.akyj(-1243834115) + NumberFormats.gqr() + StringTable.akyj(-1243834222) + NumberFormats.gqr() + StringTable.akyj(-1243834236) + NumberFormats.gqr() + StringTable.akyj(-1243834192), new object[] { x1, y1, x2, y2, x3, y3 });
    }

    /// <summary>
    /// Appends a close path operator.
    /// </summary>
    public void ClosePath()
    {
        content.Append(StringTable.akyj(-1243933698));
    }

    /// <summary>
    /// Appends a stroke operator.
    /// </summary>
    public void StrokePath()
    {
        content.Append(StringTable.akyj(-1243834196));
    }

    /// <summary>
    /// Appends a fill operator.
    /// </summary>
    public void FillPath()
    {
        content.Append(StringTable.akyj(-1243933795));
    }

    /// <summary>
    /// Appends an even-odd fill operator.
    /// </summary>
    public void FillPathEvenOdd()
    {
        content.Append(StringTable.akyj(-1243933720));
    }

    /// <summary>
    /// Appends a clip operator.
    /// </summary>
    public void ClipPath()
    {
        content.Append(StringTable.akyj(-1243933726));
    }

    /// <summary>
    /// Appends an endpath operator.
    /// </summary>
    public void EndPath()
    {
        content.Append(StringTable.akyj(-1243834202));
    }

    /// <summary>
    /// Appends a close and stroke operator.
    /// </summary>
    public void CloseAndStrokePath()
    {
        content.Append(StringTable.akyj(-1243834288));
    }

    /// <summary>
    /// Appends a save graphics state operator.
    /// </summary>
    public void SaveState()
    {
        content.Append(StringTable.akyj(-1243933739));
    }

    /// <summary>
    /// Appends a restore graphics state operator.
    /// </summary>
    public void RestoreState()
    {
        content.Append(StringTable.akyj(-1243933759));
    }

    /// <summary>
    /// Appends a begin text operator.
    /// </summary>
    public void BeginText()
    {
        content.Append(StringTable.akyj(-1243933051));
    }

    /// <summary>
    /// Appends an end text operator.
    /// </summary>
    public void EndText()
    {
        content.Append(StringTable.akyj(-1243932993));
    }

    /// <summary>
    /// Appends a set linewidth operator.
    /// </summary>
    /// <param name="width">The line width, in points.</param>
    public void SetLineWidth(double width)
    {
        content.AppendFormat(FormatProvider(), StringTable.akyj(-1243834065) + NumberFormats.gqr() + StringTable.akyj(-1243834293), width);
    }

    /// <summary>
    /// Appends a set line cap operator.
    /// </summary>
    /// <param name="cap">The cap value, 0,1 or 2.</param>
    public void SetLineCap(int cap)
    {
        // The integer is written as given; values outside 0 to 2 are not rejected here.
        content.AppendFormat(FormatProvider(), StringTable.akyj(-1243934094), cap);
    }

    /// <summary>
    /// Appends a set line cap operator.
    /// </summary>
    /// <param name="cap">The name of the cap.</param>
    public void SetLineCap(string cap)
    {
        // A name matching none of the three known values appends nothing and leaves the current
        // cap unchanged.
        if (cap == StringTable.akyj(-1243744740)) SetLineCap(0);
        else if (cap == StringTable.akyj(-1244058814)) SetLineCap(1);
        else if (cap == StringTable.akyj(-1244058795)) SetLineCap(2);
    }

    /// <summary>
    /// Appends a set line join operator.
    /// </summary>
    /// <param name="join">The join value, 0,1 or 2.</param>
    public void SetLineJoin(int join)
    {
        content.AppendFormat(FormatProvider(), StringTable.akyj(-1243934112), join);
    }

    /// <summary>
    /// Appends a set line join operator.
    /// </summary>
    /// <param name="join">The name of the join.</param>
    public void SetLineJoin(string join)
    {
        // A name matching none of the three known values appends nothing and leaves the current
        // join unchanged.
        if (join == StringTable.akyj(-1244058774)) SetLineJoin(0);
        else if (join == StringTable.akyj(-1244058814)) SetLineJoin(1);
        else if (join == StringTable.akyj(-1244058754)) SetLineJoin(2);
    }

    /// <summary>
    /// Appends a set miter limit operator.
    /// </summary>
    /// <param name="limit">The miter limit.</param>
    public void SetMiterLimit(double limit)
    {
        content.AppendFormat(FormatProvider(), StringTable.akyj(-1243834065) + NumberFormats.gqr() + StringTable.akyj(-1243834297), limit);
    }

    /// <summary>
    /// Appends a line made of the given text.
    /// </summary>
    public void AppendLine(string line)
    {
        content.Append(line).Append(StringTable.akyj(-1243834253));
    }

    /// <summary>
    /// Appends a setlinedash operator.
    /// </summary>
    /// <param name="segments">The dash coordinates. Passing zero array lengths will result in a solid line.</param>
    /// <param name="phase">The phase. Typically this is zero.</param>
    public void SetDashPattern(DashSegment[] segments, DashSegment phase)
    {
        // The operator is built in a separate buffer, because it is only committed once the total
        // length is known to be positive.
        StringBuilder c = new StringBuilder(StringTable.akyj(-1244041851));
        double size = 0;
        // A null array throws here; an empty array leaves the total at zero and appends nothing.
        for (int i = 0; i < segments.Length; i++)
        {
            if (i > 0) c.Append(' ');
            double t = segments[i].agwv();
            c.Append(t
.ToString(NumberFormats.gqr(), FormatProvider()));
            // The lengths are summed only to decide whether the pattern has any visible extent.
            size += t;
        }
        // A zero or negative total appends nothing at all, so the current dash setting stays in
        // force.
        if (size > 0)
        {
            c.Append(StringTable.akyj(-1243831269));
            c.Append(phase.agwv().ToString(NumberFormats.gqr(), FormatProvider()));
            AppendLine(c.ToString());
        }
    }

    /// <summary>
    /// Appends a fill colour operator chosen by the number of components.
    /// </summary>
    /// <param name="components">The colour components.</param>
    public void SetFillColor(double[] components)
    {
        // Gray, RGB and CMYK are told apart only by the number of components: 1, 3 or 4.
        switch (components.Length)
        {
            case 1:
                SetFillGray(components[0]);
                return;
            case 3:
                SetFillRgb(components[0], components[1], components[2]);
                return;
            case 4:
                SetFillCmyk(components[0], components[1], components[2], components[3]);
                return;
            default:
                // Any other count, including an empty array, throws rather than writing a
                // malformed operator. A null array throws before the switch is reached.
                throw new InvalidOperationException(StringTable.akyj(-1243834258));
        }
    }
    /// <summary>
    /// Appends a stroke colour operator chosen by the number of components.
    /// </summary>
    /// <param name="components">The colour components.</param>
    public void SetStrokeColor(double[] components)
    {
        // The same 1, 3 or 4 rule applies as for the fill colour.
        switch (components.Length)
        {
            case 1:
                SetStrokeGray(components[0]);
                return;
            case 3:
                SetStrokeRgb(components[0], components[1], components[2]);
                return;
            case 4:
                SetStrokeCmyk(components[0], components[1], components[2], components[3]);
                return;
            default:
                // Any other count throws, as for the fill colour.
                throw new InvalidOperationException(StringTable.akyj(-1243834258));
        }
    }
    /// <summary>
    /// Appends a setdevicegrayfilling operator.
    /// </summary>
    /// <param name="gray">The 0.0-1.0 gray value.</param>
    public void SetFillGray(double gray)
    {
        content.AppendFormat(FormatProvider(), StringTable.akyj(-1243834065) + NumberFormats.gqr() + StringTable.akyj(-1243834306), gray);
    }

    /// <summary>
    /// Appends a setdevicegraystroking operator.
    /// </summary>
    /// <param name="gray">The 0.0-1.0 gray value.</param>
    public void SetStrokeGray(double gray)
    {
        content.AppendFormat(FormatProvider(), StringTable.akyj(-1243834065) + NumberFormats.gqr() + StringTable.akyj(-1243834326), gray);
    }

    /// <summary>
    /// Appends a setdevicergbfilling operator.
    /// </summary>
    /// <param name="red">The 0.0-1.0 red value.</param>
    /// <param name="green">The 0.0-1.0 green value.</param>
    /// <param name="blue">The 0.0-1.0 blue value.</param>
    public void SetFillRgb(double red, double green, double blue)
    {
        content.AppendFormat(FormatProvider(), StringTable.akyj(-1243834065) + NumberFormats.gqr() + StringTable.akyj(-1243834151) + NumberFormats.gqr() + StringTable.akyj(-1243834115) + NumberFormats.gqr() + StringTable.akyj(-1243834330), red, green, blue);
    }

    /// <summary>
    /// Appends a setdevicergbstroking operator.
    /// </summary>
    /// <param name="red">The 0.0-1.0 red value.</param>
    /// <param name="green">The 0.0-1.0 green value.</param>
    /// <param name="blue">The 0.0-1.0 blue value.</param>
    public void SetStrokeRgb(double red, double green, double blue)
    {
        content.AppendFormat(FormatProvider(), StringTable.akyj(-1243834065) + NumberFormats.gqr() + StringTable.akyj(-1243834151) + NumberFormats.gqr() + StringTable.akyj(-1243834115) + NumberFormats.gqr() + StringTable.akyj(-1243833389), red, green, blue);
    }

    /// <summary>
    /// Appends a setdevicecmykfilling operator.
    /// </summary>
    /// <param name="cyan">The 0.0-1.0 cyan value.</param>
    /// <param name="magenta">The 0.0-1.0 magenta value.</param>
    /// <param name="yellow">The 0.0-1.0 yellow value.</param>
    /// <param name="black">The 0.0-1.0 black value.</param>
    public void SetFillCmyk(double cyan, double magenta, double yellow, double black)
    {
        content.AppendFormat(FormatProvider(), StringTable.akyj(-1243834065) + NumberFormats.gqr() + StringTable.akyj(-1243834151) + NumberFormats.gqr() + StringTable.akyj(-1243834115) + NumberFormats.gqr() + StringTable.akyj(-1243834135) + NumberFormats.gqr() + StringTable.akyj(-1243833408), new object[] { cyan, magenta, yellow, black });
    }

    /// <summary>
    /// Appends a setdevicecmykstroking operator.
    /// </summary>
    /// <param name="cyan">The 0.0-1.0 cyan value.</param>
    /// <param name="magenta">The 0.0-1.0 magenta value.</param>
    /// <param name="yellow">The 0.0-1.0 yellow value.</param>
    /// <param name="black">The 0.0-1.0 black value.</param>
    public void SetStrokeCmyk(double cyan, double magenta, double yellow, double black)
    {
        content.AppendFormat(FormatProvider(), StringTable.akyj(-1243834065) + NumberFormats.gqr() + StringTable.akyj(-1243834151) + NumberFormats.gqr() + StringTable.akyj(-1243834115) + NumberFormats.gqr() + StringTable.akyj(-1243834135) + NumberFormats.gqr() + StringTable.akyj(-1243833348), new object[] { cyan, magenta, yellow, black });
    }

    /// <summary>
    /// Appends a concat operator.
    /// </summary>
    /// <param name="m0">The m0 value.</param>
    /// <param name="m1">The m1 value.</param>
    /// <param name="m2">The m2 value.</param>
    /// <param name="m3">The m3 value.</param>
    /// <param name="m4">The m4 value.</param>
    /// <param name="m5">The m5 value.</param>
    public void AppendMatrix(double m0, double m1, double m2, double m3, double m4, double m5)
    {
        content.AppendFormat(FormatProvider(), StringTable.akyj(-1243834065) + NumberFormats.gqr() + StringTable.akyj(-1243834151) + NumberFormats.gqr() + StringTable.akyj(-1243834115) + NumberFormats.gqr() + StringTable.akyj(-1243834135) + NumberFormats.gqr() + StringTable.akyj(-1243833368) + NumberFormats.gqr() + StringTable.akyj(-1243834236) + NumberFormats.gqr() + StringTable.akyj(-1243833372), new object[] { m0, m1, m2, m3, m4, m5 });
    }

    /// <summary>
    /// Appends an operator given as text.
    /// </summary>
    public void AppendOperator(string text)
    {
        // Unlike AppendLine, this appends its own terminator after the given text.
        content.Append(text).Append(StringTable.akyj(-1243833455));
    }

    /// <summary>
    /// Appends a concat operator.
    /// </summary>
    /// <param name="matrix">The matrix.</param>
    public void AppendMatrix(AffineMatrix matrix)
    {
        // The six matrix fields are written in the same order as the six-value overload writes m0
        // to m5.
        content.AppendFormat(FormatProvider(), StringTable.akyj(-1243834065) + NumberFormats.gqr() + StringTable.akyj(-1243834151) + NumberFormats.gqr() + StringTable.akyj(-1243834115) + NumberFormats.gqr() + StringTable.akyj(-1243834135) + NumberFormats.gqr() + StringTable.akyj(-1243833368) + NumberFormats.gqr() + StringTable.akyj(-1243834236) + NumberFormats.gqr() + StringTable.akyj(-1243833372), new object[] { matrix.aijb, matrix.aijc, matrix.aijd, matrix.aije, matrix.aijf, matrix.aijg });
    }

    /// <summary>
    /// Appends an ellipse or part of it as seven curveto operators.
    /// </summary>
    /// <param name="startAngle">The degrees from positive X at which to start the ellipse.</param>
    /// <param name="endAngle">The degrees from positive X at which to end the ellipse.</param>
    /// <param name="centerX">The center x position of the shape.</param>
    /// <param name="centerY">The center y position of the shape.</param>
    /// <param name="radiusX">The horizontal radius of the shape.</param>
    /// <param name="radiusY">The vertical radius of the shape.</param>
    /// <param name="rotation">If not zero, the amount of rotation applied to the shape, in degrees.</param>
    /// <param name="moveFirst">True to begin the ellipse with a point.</param>
    public void AppendEllipse(double startAngle, double endAngle, double centerX, double centerY, double radiusX, double radiusY, double rotation, bool moveFirst)
    {
        // All angles are converted from degrees to radians before any trigonometry is done.
        rotation = rotation * Math.PI / 180d;
        startAngle = startAngle * Math.PI / 180d;
        endAngle = endAngle * Math.PI / 180d;
        // The sweep is split into seven equal arcs, each drawn as one cubic Bezier curve. A full
        // turn of 360 degrees gives a step of about 0.8976 radians.
        double step = (endAngle - startAngle) / 7d;
        // The handle length as a fraction of the radius equals 4/3 times tan(step/4). For the
        // full-turn step this is about 0.3044. A sweep of zero gives 0/0, so the factor and every
        // point become NaN.
        double factor = 4d * (1d - Math.Cos(step / 2d)) / (3d * Math.Sin(step / 2d));
        // Seven curves need 8 on-curve points plus two control points between each pair: 8 + 7 * 2
        // = 22. Point k sits at index 3k, its outgoing handle at 3k+1 and its incoming handle at
        // 3k-1.
        double[] xs = new double[22];
        double[] ys = new double[22];
        double cos;
        double sin;
        int index;
        for (int segment = 0; segment < 8; segment++)
        {
            index = segment * 3;
            cos = Math.Cos(segment * step + startAngle);
            sin = Math.Sin(segment * step + startAngle);
            // The on-curve point is computed on the unrotated ellipse centred at the origin.
            xs[index] = radiusX * cos;
            ys[index] = radiusY * sin;
            // The tangent there is (-rx sin, ry cos). Scaling it by the factor gives the handle
            // offset, which is reused for both neighbouring handles.
            sin = factor * radiusX * sin;
            cos = factor * radiusY * cos;
            // The last point, index 21, has no outgoing handle; the bound check keeps the write
            // inside the array.
            if (index + 1 < 22) xs[index + 1] = xs[index] - sin;
            if (index + 1 < 22) ys[index + 1] = ys[index] + cos;
            // The first point, index 0, has no incoming handle.
            if (index > 0) xs[index - 1] = xs[index] + sin;
            if (index > 0) ys[index - 1] = ys[index] - cos;
        }
        // Rotate the control points and move them to the center.
        cos = Math.Cos(rotation);
        // Rotation is applied about the origin before the centre offset is added, so the shape
        // turns about its own centre.
        sin = Math.Sin(rotation);
        for (int point = 0; point < 22; point++)
        {
            double x = xs[point] * cos - ys[point] * sin + centerX;
            double y = xs[point] * sin + ys[point] * cos + centerY;
            xs[point] = x;
            ys[point] = y;
        }
        // Without the initial move, the first curve continues from whatever current point the path
        // already has.
        if (moveFirst)
        {
            MoveTo(xs[0], ys[0]);
        }
        // Each curve takes the handle after point k, the handle before point k+1, and point k+1
        // itself.
        for (int segment = 0; segment < 7; segment++)
        {
            index = segment * 3;
            CurveTo(xs[index + 1], ys[index + 1], xs[index + 2], ys[index + 2], xs[index + 3], ys[index + 3]);
        }
    }

    /// <summary>
    /// Appends the contents of another instruction set to this instruction set.
    /// </summary>
    /// <param name="other">The instance to append.</param>
    public void AppendContent(PdfContentWriter other)
    {
        // The other writer's content is copied as text; its destinations and resources are not
        // carried over by this call.
        content.Append(other.content.ToString());
    }

    /// <summary>
    /// Appends arbitrary content.
    /// </summary>
    /// <param name="text">The string to append.</param>
    public void AppendBlock(string text)
    {
        content.Append(text);
        // The terminator is added only when the text is not empty and does not already end with
        // it, so blocks never get a doubled terminator.
        if (text.Length > 0 && !text.EndsWith(StringTable.akyj(-1244057223), StringComparison.Ordinal)) content.Append(StringTable.akyj(-1244057223));
    }

    /// <summary>
    /// Each destination is written as its own object and listed under its label in the page's
    /// entries.
    /// </summary>
    private void AddDestinations(IEnumerable<PdfContentWriter.Destination> destinations)
    {
        foreach (PdfContentWriter.Destination destination in destinations)
        {
            string key = StringTable.akyj(-1243833459) + destination.Label + StringTable.akyj(-1244047824);
            // A non-zero result means the label is already present, and the existing entry is kept
            // rather than overwritten.
            if (store.__n3d9b91656f1b4ac8ed6038d6(store.anjf, key) == 0)
            {
                int id = store.__n62bd73df18f442db37adc166(destination.ToObjectString());
                store.__n16368ef0c47143f228008732(store.anjf, key, id);
            }
        }
    }
    /// <summary>
    /// As with destinations, a resource name already present in the store is left untouched.
    /// </summary>
    private void AddResources(IEnumerable<PdfContentWriter.ResourceEntry> entries)
    {
        foreach (PdfContentWriter.ResourceEntry entry in entries)
        {
            string key = StringTable.akyj(-1243833429) + entry.ResourceName + StringTable.akyj(-1244047824);
            if (store.__n3d9b91656f1b4ac8ed6038d6(store.anjf, key) == 0)
            {
                int id = store.__n62bd73df18f442db37adc166(entry.ResourceValue);
                store.__n16368ef0c47143f228008732(store.anjf, key, id);
            }
        }
    }
    /// <summary>
    /// Runs before any entry is added, so the additions go into the prepared page object.
    /// </summary>
    private void PrepareStore()
    {
        StoreWriter.mcm(store.afnn, store.anjf);
        // Keeps the store reachable until the preparation call above has returned.
        GC.KeepAlive(store);
    }
    /// <summary>
    /// Writes the destinations, the resources and the content into the store.
    /// </summary>
    public void Finish()
    {
        // When anjy is zero, a new object is created first, because every later step writes into
        // anjf.
        if (store.anjy == 0) store.anjf = store.__nd63666656c814ed7ab9044df();
        PrepareStore();
        // The order of destination kinds fixes the order of the store calls; labels were already
        // chosen when each reference was appended.
        AddDestinations(this.xDestinations.Values);
        AddDestinations(this.yDestinations.Values);
        AddDestinations(this.namedDestinations.Values);
        AddDestinations(this.objectDestinations);
        AddResources(this.resources);
        int id = store.__na1f0120e2e53c48254c5eadd();
        // The content text is written last, after every label it refers to has been registered.
        store.__n16368ef0c47143f228008732(id, StringTable.akyj(-1243932949), content.ToString());
    }

    /// <summary>
    /// Appends a reference to a destination for the given horizontal value.
    /// </summary>
    public void AppendXDestination(double value)
    {
        // Rounding to a fixed number of digits makes nearly equal values share one destination.
        value = Math.Round(value, NumberFormats.gql());
        PdfContentWriter.Destination destination;
        if (!xDestinations.TryGetValue(value, out destination))
        {
            // While no horizontal destination exists yet, a value of 1 or more appends nothing at
            // all, not even a reference.
            if (xDestinations.Count <= 0 && !(value < 1d)) return;
            destination = new PdfContentWriter.Destination();
            destination.Label = NextDestinationName();
            // The position is formatted with the same numeric format as the stream, so it matches
            // the text written elsewhere.
            destination.XPosition = value.ToString(NumberFormats.gqr(), FormatProvider());
            xDestinations.Add(value, destination);
        }
        // Once a destination exists for the rounded value, every later call reuses its label.
        content.Append('/').Append(destination.Label).Append(StringTable.akyj(-1244009130));
    }

    /// <summary>
    /// Appends a reference to a destination for the given vertical value.
    /// </summary>
    public void AppendYDestination(double value)
    {
        value = Math.Round(value, NumberFormats.gql());
        PdfContentWriter.Destination destination;
        if (!yDestinations.TryGetValue(value, out destination))
        {
            // Same rule as the horizontal case: with none registered yet, a value of 1 or more
            // appends nothing.
            if (yDestinations.Count <= 0 && !(value < 1d)) return;
            destination = new PdfContentWriter.Destination();
            destination.Label = NextDestinationName();
            destination.YPosition = value.ToString(NumberFormats.gqr(), FormatProvider());
            yDestinations.Add(value, destination);
        }
        content.Append('/').Append(destination.Label).Append(StringTable.akyj(-1244009130));
    }

    /// <summary>
    /// Appends a reference to a destination for the given name.
    /// </summary>
    public void AppendNamedDestination(string name)
    {
        PdfContentWriter.Destination destination;
        // A null name throws here, because Dictionary does not accept null keys.
        if (!namedDestinations.TryGetValue(name, out destination))
        {
            // While no named destination exists yet, this one specific name appends nothing.
            if (namedDestinations.Count <= 0 && name == StringTable.akyj(-1244056852)) return;
            destination = new PdfContentWriter.Destination();
            destination.Label = NextDestinationName();
            destination.NamedTarget = name;
            namedDestinations.Add(name, destination);
        }
        content.Append('/').Append(destination.Label).Append(StringTable.akyj(-1244009130));
    }

    /// <summary>
    /// Returns the first numbered label that the page does not already list, then moves the shared
    /// counter past it. Labels therefore never collide with entries already in the store, even ones
    /// written by other writers.
    /// </summary>
    private string NextDestinationName()
    {
        int number = counters.NextDestination;
        while (true)
        {
            string name = StringTable.akyj(-1243833513) + number.ToString(FormatProvider());
            // An empty string from the lookup means the label is free.
            if (store.__nea4fd52e7192fb1c6db1161d(store.anjf, StringTable.akyj(-1243833459) + name) == string.Empty)
            {
                counters.NextDestination = number + 1;
                return name;
            }
            number++;
        }
    }

    /// <summary>
    /// Appends a name followed by an operator.
    /// </summary>
    public void AppendName(string name)
    {
        content.Append('/').Append(name).Append(StringTable.akyj(-1243833536));
    }

    /// <summary>
    /// Appends the resource name under which the given object is listed.
    /// </summary>
    public void AppendResourceName(int objectId)
    {
        // The given id is replaced by the number read from that object; int.Parse throws if the
        // stored text is not an integer.
        objectId = int.Parse(store.__nea4fd52e7192fb1c6db1161d(objectId, StringTable.akyj(-1244038885)), NumberFormatInfo.InvariantInfo);
        string list = store.__nea4fd52e7192fb1c6db1161d(store.anjf, StringTable.akyj(-1244011919));
        string name = string.Empty;
        // If the list cannot be read as a dictionary, no name is found.
        AtomDictionary dictionary = Atom.alaz(list) as AtomDictionary;
        if (dictionary != null)
        {
            using (AtomDictionary.AtomEnumerator entries = dictionary.rjk())
            {
                while (entries.MoveNext())
                {
                    KeyValuePair<string, Atom> entry = entries.Current;
                    NumberAtom number = entry.Value as NumberAtom;
                    // The first entry whose number matches is used; later duplicates are ignored.
                    if (number != null && number.ammo == objectId)
                    {
                        name = entry.Key;
                        break;
                    }
                }
            }
        }
        // When the object is not listed, nothing at all is appended.
        if (name != string.Empty)
        {
            content.Append('/').Append(name).Append(StringTable.akyj(-1243931238));
        }
    }

    /// <summary>
    /// Appends the start of a group.
    /// </summary>
    public void BeginGroup()
    {
        content.Append(StringTable.akyj(-1243833476));
    }

    /// <summary>
    /// Appends the end of a group.
    /// </summary>
    public void EndGroup()
    {
        content.Append(StringTable.akyj(-1243833481));
    }

    /// <summary>
    /// Appends a text render mode operator.
    /// </summary>
    public void AppendTextRenderMode(PdfContentWriter.TextRenderMode mode)
    {
        content.AppendFormat(FormatProvider(), StringTable.akyj(-1243833502), mode);
    }

    /// <summary>
    /// Appends a character spacing operator.
    /// </summary>
    public void SetCharSpacing(double spacing)
    {
        content.AppendFormat(FormatProvider(), StringTable.akyj(-1243834065) + NumberFormats.gqr() + StringTable.akyj(-1243833581), spacing);
    }

    /// <summary>
    /// Appends a word spacing operator.
    /// </summary>
    public void SetWordSpacing(double spacing)
    {
        content.AppendFormat(FormatProvider(), StringTable.akyj(-1243834065) + NumberFormats.gqr() + StringTable.akyj(-1243833600), spacing);
    }

    /// <summary>
    /// Appends a horizontal scaling operator.
    /// </summary>
    public void SetHorizontalScale(double scale)
    {
        content.AppendFormat(FormatProvider(), StringTable.akyj(-1243834065) + NumberFormats.gqr() + StringTable.akyj(-1243833539), scale);
    }

    /// <summary>
    /// Appends a leading operator.
    /// </summary>
    public void SetLeading(double leading)
    {
        content.AppendFormat(FormatProvider(), StringTable.akyj(-1243834065) + NumberFormats.gqr() + StringTable.akyj(-1243833558), leading);
    }

    /// <summary>
    /// Appends a text rise operator.
    /// </summary>
    public void SetRise(double rise)
    {
        content.AppendFormat(FormatProvider(), StringTable.akyj(-1243834065) + NumberFormats.gqr() + StringTable.akyj(-1243833561), rise);
    }

    /// <summary>
    /// Appends a show text operator.
    /// </summary>
    public void ShowText(string text)
    {
        // The text is inserted as given, with no escaping, and no format provider is passed.
        content.AppendFormat(StringTable.akyj(-1243833644), text);
    }

    /// <summary>
    /// Appends a set font operator, registering the font with the page when needed.
    /// </summary>
    public void SetFont(int fontId, double size)
    {
        string list = store.__nea4fd52e7192fb1c6db1161d(store.anjf, StringTable.akyj(-1243833659));
        AtomDictionary fonts;
        string name = string.Empty;
        // A font already listed is reused under its existing name, so repeated calls add no new
        // entries.
        fonts = Atom.alaz(list) as AtomDictionary;
        if (fonts != null)
        {
            using (AtomDictionary.AtomEnumerator entries = fonts.rjk())
            {
                while (entries.MoveNext())
                {
                    KeyValuePair<string, Atom> entry = entries.Current;
                    NumberAtom number = entry.Value as NumberAtom;
                    if (number != null && number.ammo == fontId)
                    {
                        name = entry.Key;
                        break;
                    }
                }
            }
        }
        if (name == string.Empty)
        {
            // A missing or unreadable list is replaced by a new, empty one, which then gets this
            // font as its only entry.
            if (fonts == null)
            {
                fonts = new AtomDictionary();
            }
            NumberAtom reference = new NumberAtom();
            reference.ammo = fontId;
            // The new name combines a fixed prefix with the font id, so each font id gets one
            // predictable name.
            name = StringTable.akyj(-1243833619) + fontId.ToString(FormatProvider());
            fonts.Add(name, reference);
            // The whole dictionary is written back, so entries read from the store are kept
            // alongside the new one.
            store.__n16368ef0c47143f228008732(store.anjf, StringTable.akyj(-1243833704), fonts.ToString());
        }
        content.AppendFormat(FormatProvider(), StringTable.akyj(-1243833713) + NumberFormats.gqr() + StringTable.akyj(-1243833666), name, size);
    }

    /// <summary>
    /// Appends a text matrix operator.
    /// </summary>
    public void SetTextMatrix(double m0, double m1, double m2, double m3, double m4, double m5)
    {
        content.AppendFormat(FormatProvider(), StringTable.akyj(-1243834065) + NumberFormats.gqr() + StringTable.akyj(-1243834151) + NumberFormats.gqr() + StringTable.akyj(-1243834115) + NumberFormats.gqr() + StringTable.akyj(-1243834135) + NumberFormats.gqr() + StringTable.akyj(-1243833368) + NumberFormats.gqr() + StringTable.akyj(-1243834236) + NumberFormats.gqr() + StringTable.akyj(-1243833685), new object[] { m0, m1, m2, m3, m4, m5 });
    }

    /// <summary>
    /// Appends a next line operator.
    /// </summary>
    public void NextLine()
    {
        content.Append(StringTable.akyj(-1243833768));
    }

    /// <summary>
    /// Appends a move text position operator.
    /// </summary>
    public void MoveTextPosition(double x, double y)
    {
        content.AppendFormat(FormatProvider(), StringTable.akyj(-1243834065) + NumberFormats.gqr() + StringTable.akyj(-1243834151) + NumberFormats.gqr() + StringTable.akyj(-1243833773), x, y);
    }

    /// <summary>
    /// Appends the paint of a shape with several colour stops as a shading resource.
    /// </summary>
    /// <returns>False if the shape cannot be painted this way.</returns>
    public bool AppendPaintedShape(ShapeSource shape, bool stroke, ref bool useMask, out ColorValue color, out double opacity)
    {
        // Paints a multi-stop shape as a shading resource. On entry, useMask true forbids building
        // a separate opacity mask; on exit, it tells whether a mask was attached.
        PdfContentWriter.ResourceEntry resource;
        PageGeometry geometry;
        int group;
        PdfContentWriter.Destination destination;
        int index;
        string shading, maskName, mask;
        // color and opacity carry the single colour when the shape has exactly one stop, which is
        // one of the cases that returns false.
        shading = BuildShading(shape, !useMask, out mask, out color, out opacity);
        // A null shading means the shape cannot be painted this way; the caller must use color and
        // opacity instead.
        if (shading == null)
        {
            useMask = false;
            return false;
        }
        if (mask != null)
        {
            // The mask becomes its own object, and a group object that refers to it is built
            // around the shape's geometry.
            int maskId = store.__n62bd73df18f442db37adc166(mask);
            string prefix = StringTable.akyj(-1244042814);
            // Object numbers come from the counter shared with clones, so resource names stay
            // unique across them.
            index = counters.NextObject;
            counters.NextObject = index + 1;
            maskName = prefix + index.ToString(FormatProvider());
            geometry = shape.acnk();
            group = store.__n62bd73df18f442db37adc166(StringTable.akyj(-1243833792));
            store.__n16368ef0c47143f228008732(group, StringTable.akyj(-1243839030), geometry.anew);
            store.__n16368ef0c47143f228008732(group, StringTable.akyj(-1243833429) + maskName + StringTable.akyj(-1244047824), maskId);
            string groupContent = string.Format(FormatProvider(), StringTable.akyj(-1243838981) + NumberFormats.gqr() + StringTable.akyj(-1243834115) + NumberFormats.gqr() + StringTable.akyj(-1243834135) + NumberFormats.gqr() + StringTable.akyj(-1243833368) + NumberFormats.gqr() + StringTable.akyj(-1243839077), new object[] { maskName, geometry.aney, geometry.anez, geometry.anfb, geometry.anfc });
            store.__n16368ef0c47143f228008732(group, StringTable.akyj(-1243932949), groupContent);
            // The group gets a fresh destination instead of one from the keyed maps, because each
            // mask group is distinct.
            destination = new PdfContentWriter.Destination();
            destination.Label = NextDestinationName();
            destination.ObjectRef = string.Format(FormatProvider(), StringTable.akyj(-1243839093), group);
            objectDestinations.Add(destination);
            content.Append('/').Append(destination.Label).Append(StringTable.akyj(-1244009130));
            useMask = true;
        }
        else
        {
            useMask = false;
            // A constant opacity is expressed through the opacity-keyed destinations: the vertical
            // ones for strokes, the horizontal ones for fills.
            if (opacity > 0d)
            {
                if (stroke) AppendYDestination(opacity);
                else AppendXDestination(opacity);
            }
            else if (opacity == 0d)
            {
                return false;
            }
        }
        // The shading is registered under a new name here and is only written to the store by
        // Finish.
        resource = new PdfContentWriter.ResourceEntry();
        string resourcePrefix = StringTable.akyj(-1244042814);
        index = counters.NextObject;
        counters.NextObject = index + 1;
        resource.ResourceName = resourcePrefix + index.ToString(FormatProvider());
        resource.ResourceValue = shading;
        resources.Add(resource);
        if (stroke)
        {
            content.Append(StringTable.akyj(-1243839149)).Append(resource.ResourceName).Append(StringTable.akyj(-1243839161));
        }
        else
        {
            content.Append(StringTable.akyj(-1243934687)).Append(resource.ResourceName).Append(StringTable.akyj(-1243839116));
        }
        return true;
    }

    /// <summary>
    /// Returns null when the shape has fewer than two stops or is neither a pattern nor an image
    /// source. opacity is set to -1 when no single value applies.
    /// </summary>
    private static string BuildShading(ShapeSource shape, bool allowMask, out string mask, out ColorValue color, out double opacity)
    {
        List<GradientStop> stops = shape.__nb34ccd1df6fdd2e4722f3af3();
        // A single stop is not a gradient; its colour and opacity are handed back so the caller
        // can paint it flat.
        if (stops.Count == 1)
        {
            color = stops[0].xto();
            opacity = stops[0].xtp();
            mask = null;
            return null;
        }
        color = null;
        opacity = -1d;
        mask = null;
        if (stops.Count <= 1) return null;
        AffineMatrix matrix = shape.acnj();
        StringBuilder text = new StringBuilder();
        text.AppendFormat(FormatProvider(), StringTable.akyj(-1243839135) + NumberFormats.gqr() + StringTable.akyj(-1243834151) + NumberFormats.gqr() + StringTable.akyj(-1243834115) + NumberFormats.gqr() + StringTable.akyj(-1243834135) + NumberFormats.gqr() + StringTable.akyj(-1243833368) + NumberFormats.gqr() + StringTable.akyj(-1243834236) + NumberFormats.gqr() + StringTable.akyj(-1243839181), new object[] { matrix.aijb, matrix.aijc, matrix.aijd, matrix.aije, matrix.aijf, matrix.aijg });
        // Remembers where the shading body starts, so the mask can reuse the same bounds and
        // functions.
        int shadingStart = text.Length;
        PatternSource pattern = shape as PatternSource;
        ImageSource image = shape as ImageSource;
        if (pattern != null)
        {
            text.AppendFormat(FormatProvider(), StringTable.akyj(-1243839282) + NumberFormats.gqr() + StringTable.akyj(-1243834151) + NumberFormats.gqr() + StringTable.akyj(-1243834115) + NumberFormats.gqr() + StringTable.akyj(-1243834135) + NumberFormats.gqr() + StringTable.akyj(-1243839263), new object[] { pattern.ntw(), pattern.ntx(), pattern.nty(), pattern.ntz() });
        }
        else if (image != null)
        {
            text.AppendFormat(FormatProvider(), StringTable.akyj(-1243839334) + NumberFormats.gqr() + StringTable.akyj(-1243834151) + NumberFormats.gqr() + StringTable.akyj(-1243834115) + NumberFormats.gqr() + StringTable.akyj(-1243834135) + NumberFormats.gqr() + StringTable.akyj(-1243833368) + NumberFormats.gqr() + StringTable.akyj(-1243834236) + NumberFormats.gqr() + StringTable.akyj(-1243839263), new object[] { image.rau(), image.rav(), 0, image.ras(), image.rat(), image.raw() });
        }
        else
        {
            return null;
        }
        text.Append(StringTable.akyj(-1243839299));
        // Only interior stops become boundaries. A stop whose offset does not rise above the one
        // before it is skipped, which drops duplicate and out-of-order offsets.
        for (int i = 1; i < stops.Count - 1; i++)
        {
            if (stops[i].xtq() > stops[i - 1].xtq())
            {
                if (i > 1)
                {
                    text.Append(' ');
                }
                text.Append(stops[i].xtq().ToString(NumberFormats.gqr(), FormatProvider()));
            }
        }
        text.Append(StringTable.akyj(-1243839368));
        // One function is written for each interval whose end is greater than its start, so the
        // count stays in step with the boundaries.
        bool firstEncode = true;
        for (int i = 0; i < stops.Count - 1; i++)
        {
            if (stops[i].xtq() < stops[i + 1].xtq())
            {
                if (firstEncode)
                {
                    text.Append(StringTable.akyj(-1243839382));
                    firstEncode = false;
                }
                else
                {
                    text.Append(StringTable.akyj(-1243839388));
                }
            }
        }
        text.Append(StringTable.akyj(-1243839457));
        // Marks the end of the section shared with the mask.
        int functionsEnd = text.Length;
        // When masks are not allowed, needsMask starts true, which turns off the opacity
        // comparison below.
        bool needsMask = !allowMask;
        // Starts from the last stop's opacity; a first non-negative value replaces a negative one.
        // Two differing non-negative opacities cannot be expressed as one value, so a mask is
        // needed.
        opacity = stops[stops.Count - 1].xtp();
        for (int i = 0; i < stops.Count - 1; i++)
        {
            if (stops[i].xtq() < stops[i + 1].xtq())
            {
                if (!needsMask && stops[i].xtp() != opacity)
                {
                    if (!(opacity >= 0d))
                    {
                        opacity = stops[i].xtp();
                    }
                    else if (stops[i].xtp() >= 0d)
                    {
                        needsMask = true;
                    }
                }
                if (i > 0) text.Append(' ');
                ColorValue from = stops[i].xto();
                ColorValue to = stops[i + 1].xto();
                // Both ends of an interval must use the same colour model; for example, a gray
                // stop next to an RGB stop throws.
                if (from.ivf().Length != to.ivf().Length)
                {
                    throw new InvalidOperationException(StringTable.akyj(-1243839484));
                }
                text.AppendFormat(FormatProvider(), StringTable.akyj(-1243838471));
                foreach (double component in from.ivf())
                {
                    text.AppendFormat(FormatProvider(), StringTable.akyj(-1243834065) + NumberFormats.gqr() + StringTable.akyj(-1243838580), component);
                }
                text.AppendFormat(FormatProvider(), StringTable.akyj(-1243838587));
                foreach (double component in to.ivf())
                {
                    text.AppendFormat(FormatProvider(), StringTable.akyj(-1243834065) + NumberFormats.gqr() + StringTable.akyj(-1243838580), component);
                }
                text.AppendFormat(FormatProvider(), StringTable.akyj(-1243838540));
            }
        }
        text.Append(StringTable.akyj(-1243838545));
        string shading = text.ToString();
        // When no mask is needed, opacity keeps the single value found above.
        if (!allowMask || !needsMask) return shading;
        // With a mask, opacity is carried by the mask, so no single value is reported.
        opacity = -1d;
        PageGeometry geometry = shape.acnk();
        text.Length = 0;
        text.AppendFormat(FormatProvider(), StringTable.akyj(-1243839135) + NumberFormats.gqr() + StringTable.akyj(-1243838627) + NumberFormats.gqr() + StringTable.akyj(-1243834115) + NumberFormats.gqr() + StringTable.akyj(-1243834135) + NumberFormats.gqr() + StringTable.akyj(-1243838643), new object[] { geometry.anfb, geometry.anfc, geometry.aney, geometry.anez });
        // Copies the bounds and function section of the colour shading unchanged, so the mask
        // intervals line up with the colour intervals.
        text.Append(shading, shadingStart, functionsEnd - shadingStart);
        for (int i = 0; i < stops.Count - 1; i++)
        {
            if (stops[i].xtq() < stops[i + 1].xtq())
            {
                if (i > 0) text.Append(' ');
                double fromOpacity = stops[i].xtp();
                double toOpacity = stops[i + 1].xtp();
                // A negative stop opacity means none was given and is written as fully opaque: 1.
                text.AppendFormat(FormatProvider(), StringTable.akyj(-1243838695) + NumberFormats.gqr() + StringTable.akyj(-1243838675) + NumberFormats.gqr() + StringTable.akyj(-1243838753), fromOpacity >= 0d ? fromOpacity : 1d, toOpacity >= 0d ? toOpacity : 1d);
            }
        }
        mask = text.ToString();
        return shading;
    }

    /// <summary>
    /// Holds the text for one destination object; only the fields that are set are written.
    /// </summary>
    private sealed class Destination
    {
        public string XPosition;
        public string YPosition;
        public string NamedTarget;
        public string ObjectRef;
        public string Label = string.Empty;

        public string ToObjectString()
        {
            StringBuilder text = new StringBuilder(StringTable.akyj(-1243833998));
            if (XPosition != null) text.Append(StringTable.akyj(-1243834085)).Append(XPosition);
            if (YPosition != null) text.Append(StringTable.akyj(-1243834089)).Append(YPosition);
            if (NamedTarget != null) text.Append(StringTable.akyj(-1243834109)).Append(NamedTarget);
            if (ObjectRef != null) text.Append(StringTable.akyj(-1243834064)).Append(ObjectRef);
            text.Append(StringTable.akyj(-1244057331));
            return text.ToString();
        }
    }

    private sealed class ResourceEntry
    {
        public string ResourceName = string.Empty;
        public string ResourceValue = string.Empty;
    }

    /// <summary>
    /// One instance is shared by a writer and all of its clones.
    /// </summary>
    private sealed class Counters
    {
        public int NextDestination;
        public int NextObject;
    }

    /// <summary>
    /// The member order gives the values 0 to 7 that are written into the content.
    /// </summary>
    internal enum TextRenderMode
    {
        FillText,
        StrokeText,
        FillThenStrokeText,
        Invisible,
        FillTextAndAddForClipping,
        StrokeTextAndAddForClipping,
        FillThenStrokeTextAndAddForClipping,
        AddForClipping,
    }
}

/// <summary>
/// Builds a text buffer of formatted instruction fragments and, in Finish, stores it along with
/// generated dictionary entries in a Document3. Each drawing, color and text call appends one
/// fragment, formatted with invariant-culture numbers from StringTable pieces. Destination, shading
/// and reference calls also record entries in the writer's collections under labels from NextName,
/// but those entries reach document.anrm only when Finish runs, so Finish must come last.
/// CloneWriter gives a second buffer that shares the same collections and counters, and Append3
/// copies a buffer's text into another writer.
/// </summary>
internal sealed class ContentStreamWriter
{
    /// <summary>
    /// Target of every lookup and write. MemberwiseClone copies this reference, so clones write
    /// into the same document.
    /// </summary>
    private readonly Document3 document;
    /// <summary>
    /// A reference type, so a clone shares it with its source. Labels and object suffixes stay
    /// unique across every writer made by CloneWriter.
    /// </summary>
    private readonly ContentStreamWriter.NameCounters counters = new ContentStreamWriter.NameCounters();
    /// <summary>
    /// Not readonly because CloneWriter gives each clone a fresh buffer. Holds all text that Finish
    /// stores.
    /// </summary>
    private System.Text.StringBuilder content = new System.Text.StringBuilder();
    /// <summary>
    /// Keyed by the rounded value, so each distinct value gets one label. SortedDictionary hands
    /// Finish the values in ascending key order.
    /// </summary>
    private readonly System.Collections.Generic.SortedDictionary<double, ContentStreamWriter.DestinationEntry> xDestinations = new System.Collections.Generic.SortedDictionary<double, ContentStreamWriter.DestinationEntry>();
    private readonly System.Collections.Generic.SortedDictionary<double, ContentStreamWriter.DestinationEntry> yDestinations = new System.Collections.Generic.SortedDictionary<double, ContentStreamWriter.DestinationEntry>();
    /// <summary>
    /// Keyed by the caller's name string. A repeated name reuses its first label.
    /// </summary>
    private readonly System.Collections.Generic.Dictionary<string, ContentStreamWriter.DestinationEntry> namedDestinations = new System.Collections.Generic.Dictionary<string, ContentStreamWriter.DestinationEntry>();
    /// <summary>
    /// Entries that carry only a ResourceRef. TryAppendShading adds one for each mask it builds,
    /// and Finish writes them after the destinations.
    /// </summary>
    private readonly System.Collections.Generic.List<ContentStreamWriter.DestinationEntry> resourceEntries = new System.Collections.Generic.List<ContentStreamWriter.DestinationEntry>();
    /// <summary>
    /// Filled by TryAppendShading and written by WriteReferences under the key prefix that the mask
    /// path also uses.
    /// </summary>
    private readonly System.Collections.Generic.List<ContentStreamWriter.NamedReference> namedReferences = new System.Collections.Generic.List<ContentStreamWriter.NamedReference>();
    public ContentStreamWriter(Document3 doc)
    {
        document = doc;
    }

    public Document3 GetDocument()
    {
        return document;
    }

    /// <summary>
    /// Invariant formatting keeps a dot as the decimal separator whatever the thread culture is.
    /// Without it, 0.5 would print as "0,5" in cultures that use commas.
    /// </summary>
    private static System.IFormatProvider Invariant()
    {
        return System.Globalization.NumberFormatInfo.InvariantInfo;
    }

    /// <summary>
    /// MemberwiseClone is shallow, so the clone shares document, counters and all five collections
    /// with this writer. Only content is replaced. Destinations registered on the clone land in the
    /// original's collections, and the clone's text can be merged later with Append3.
    /// </summary>
    public ContentStreamWriter CloneWriter()
    {
        ContentStreamWriter clone = (ContentStreamWriter)this.MemberwiseClone();
        // Without a new buffer, both writers would append to the same StringBuilder.
        clone.content = new System.Text.StringBuilder();
        return clone;
    }

    /// <summary>
    /// The format string is built by joining StringTable pieces with EngineSettings.GetLabel(), the
    /// same value SetDashPattern passes to double.ToString as a format. The coordinates fill the
    /// placeholders in order.
    /// </summary>
    public void MoveTo(double x, double y)
    {
        content.AppendFormat(Invariant(), StringTable.adwg(1990285282) + EngineSettings.GetLabel() + StringTable.adwg(1990285300) + EngineSettings.GetLabel() + StringTable.adwg(1990285304), x, y);
    }

    public void LineTo(double x, double y)
    {
        content.AppendFormat(Invariant(), StringTable.adwg(1990285282) + EngineSettings.GetLabel() + StringTable.adwg(1990285300) + EngineSettings.GetLabel() + StringTable.adwg(1990284812), x, y);
    }

    public void PartialCurveTo(double x1, double y1, double x2, double y2)
    {
        content.AppendFormat(Invariant(), StringTable.adwg(1990285282) + EngineSettings.GetLabel() + StringTable.adwg(1990285300) + EngineSettings.GetLabel() + StringTable.adwg(1990284816) + EngineSettings.GetLabel() + StringTable.adwg(1990284836) + EngineSettings.GetLabel() + StringTable.adwg(1990284840), x1, y1, x2, y2);
    }

    /// <summary>
    /// Uses the same leading pieces as PartialCurveTo and then two more placeholders, so the six
    /// values appear in argument order.
    /// </summary>
    public void CurveTo(double x1, double y1, double x2, double y2, double x3, double y3)
    {
        content.AppendFormat(Invariant(), StringTable.adwg(1990285282) + EngineSettings.GetLabel() + StringTable.adwg(1990285300) + EngineSettings.GetLabel() + StringTable.adwg(1990284816) + EngineSettings.GetLabel() + StringTable.adwg(1990284861) + EngineSettings.GetLabel() + StringTable.adwg(1990284879) + EngineSettings.GetLabel() + StringTable.adwg(1990284883), x1, y1, x2, y2, x3, y3);
    }

    public void Fill()
    {
        content.Append(StringTable.adwg(1990647111));
    }

    public void Stroke()
    {
        content.Append(StringTable.adwg(1990284903));
    }

    public void FillAndStroke()
    {
        content.Append(StringTable.adwg(1990647142));
    }

    public void SaveState()
    {
        content.Append(StringTable.adwg(1990647113));
    }

    public void RestoreState()
    {
        content.Append(StringTable.adwg(1990647123));
    }

    public void Clip()
    {
        content.Append(StringTable.adwg(1990284905));
    }

    public void ClipEvenOdd()
    {
        content.Append(StringTable.adwg(1990284915));
    }

    public void BeginText()
    {
        content.Append(StringTable.adwg(1990647086));
    }

    public void EndText()
    {
        content.Append(StringTable.adwg(1990647090));
    }

    public void ClosePath()
    {
        content.Append(StringTable.adwg(1990645886));
    }

    public void CloseAndStroke()
    {
        content.Append(StringTable.adwg(1990645888));
    }

    public void SetLineWidth(double width)
    {
        // A single placeholder, formatted like the coordinates in MoveTo.
        content.AppendFormat(Invariant(), StringTable.adwg(1990285282) + EngineSettings.GetLabel() + StringTable.adwg(1990284934), width);
    }

    public void SetLineCap(int cap)
    {
        content.AppendFormat(Invariant(), StringTable.adwg(1990646979), cap);
    }

    /// <summary>
    /// Maps three table strings to codes 0, 1 and 2 and then calls the integer overload. Any other
    /// string, including null, appends nothing. The second case uses the same table entry as the
    /// value-1 case of SetLineJoin.
    /// </summary>
    public void SetLineCap(string cap)
    {
        if (cap == StringTable.adwg(1990211784))
        {
            SetLineCap(0);
        }
        else if (cap == StringTable.adwg(1990518174))
        {
            SetLineCap(1);
        }
        else if (cap == StringTable.adwg(1990518153))
        {
            SetLineCap(2);
        }
    }

    public void SetLineJoin(int join)
    {
        content.AppendFormat(Invariant(), StringTable.adwg(1990646993), join);
    }

    /// <summary>
    /// Same pattern as the string SetLineCap: three known strings become 0, 1 or 2, and any other
    /// value leaves the buffer unchanged.
    /// </summary>
    public void SetLineJoin(string join)
    {
        if (join == StringTable.adwg(1990518198))
        {
            SetLineJoin(0);
        }
        else if (join == StringTable.adwg(1990518174))
        {
            SetLineJoin(1);
        }
        else if (join == StringTable.adwg(1990518178))
        {
            SetLineJoin(2);
        }
    }

    public void SetMiterLimit(double limit)
    {
        content.AppendFormat(Invariant(), StringTable.adwg(1990285282) + EngineSettings.GetLabel() + StringTable.adwg(1990284938), limit);
    }

    /// <summary>
    /// Appends the text and then a terminator from one table entry. AppendRaw uses a different
    /// entry, and Append2 adds its terminator only when it is missing.
    /// </summary>
    public void AppendLine(string text)
    {
        content.Append(text).Append(StringTable.adwg(1990284958));
    }

    /// <summary>
    /// Converts each Measurement to points and joins them with single spaces. Only a positive total
    /// emits anything. For example, dashes of 3 pt and 2 pt give "3 2" with a total of 5, so the
    /// phase is appended and the whole pattern is written through AppendLine. An empty array or
    /// all-zero lengths give a total of 0 and write nothing at all.
    /// </summary>
    public void SetDashPattern(Measurement[] dashes, Measurement phase)
    {
        // The builder starts with a table prefix, and the lengths follow it.
        System.Text.StringBuilder pattern = new System.Text.StringBuilder(StringTable.adwg(1990501209));
        double total = 0;
        for (int i = 0; i < dashes.Length; i++)
        {
            if (i > 0)
            {
                pattern.Append(' ');
            }

            double length = dashes[i].ToPoints();
            pattern.Append(length.ToString(EngineSettings.GetLabel(), Invariant()));
            total = total + length;
        }

        if (total > 0)
        {
            pattern.Append(StringTable.adwg(1990290102));
            pattern.Append(phase.ToPoints().ToString(EngineSettings.GetLabel(), Invariant()));
            this.AppendLine(pattern.ToString());
        }
    }

    /// <summary>
    /// Chooses the color model by component count: 1 gives gray, 3 gives RGB and 4 gives CMYK. Any
    /// other count, such as 2 or 0, throws InvalidOperationException before anything is appended.
    /// </summary>
    public void SetFillColor(double[] components)
    {
        switch (components.Length)
        {
        case 1:
            SetFillGray(components[0]);
            break;
        case 3:
            SetFillRgb(components[0], components[1], components[2]);
            break;
        case 4:
            SetFillCmyk(components[0], components[1], components[2], components[3]);
            break;
        default:
            throw new System.InvalidOperationException(StringTable.adwg(1990284961));
        }
    }

    /// <summary>
    /// Same count dispatch as SetFillColor, but routed to the stroke variants.
    /// </summary>
    public void SetStrokeColor(double[] components)
    {
        switch (components.Length)
        {
        case 1:
            SetStrokeGray(components[0]);
            break;
        case 3:
            SetStrokeRgb(components[0], components[1], components[2]);
            break;
        case 4:
            SetStrokeCmyk(components[0], components[1], components[2], components[3]);
            break;
        default:
            throw new System.InvalidOperationException(StringTable.adwg(1990284961));
        }
    }

    public void SetFillGray(double gray)
    {
        content.AppendFormat(Invariant(), StringTable.adwg(1990285282) + EngineSettings.GetLabel() + StringTable.adwg(1990285009), gray);
    }

    public void SetStrokeGray(double gray)
    {
        content.AppendFormat(Invariant(), StringTable.adwg(1990285282) + EngineSettings.GetLabel() + StringTable.adwg(1990285029), gray);
    }

    public void SetFillRgb(double red, double green, double blue)
    {
        content.AppendFormat(Invariant(), StringTable.adwg(1990285282) + EngineSettings.GetLabel() + StringTable.adwg(1990285300) + EngineSettings.GetLabel() + StringTable.adwg(1990284816) + EngineSettings.GetLabel() + StringTable.adwg(1990285033), red, green, blue);
    }

    public void SetStrokeRgb(double red, double green, double blue)
    {
        content.AppendFormat(Invariant(), StringTable.adwg(1990285282) + EngineSettings.GetLabel() + StringTable.adwg(1990285300) + EngineSettings.GetLabel() + StringTable.adwg(1990284816) + EngineSettings.GetLabel() + StringTable.adwg(1990285054), red, green, blue);
    }

    public void SetFillCmyk(double cyan, double magenta, double yellow, double black)
    {
        content.AppendFormat(Invariant(), StringTable.adwg(1990285282) + EngineSettings.GetLabel() + StringTable.adwg(1990285300) + EngineSettings.GetLabel() + StringTable.adwg(1990284816) + EngineSettings.GetLabel() + StringTable.adwg(1990284836) + EngineSettings.GetLabel() + StringTable.adwg(1990284547), cyan, magenta, yellow, black);
    }

    public void SetStrokeCmyk(double cyan, double magenta, double yellow, double black)
    {
        content.AppendFormat(Invariant(), StringTable.adwg(1990285282) + EngineSettings.GetLabel() + StringTable.adwg(1990285300) + EngineSettings.GetLabel() + StringTable.adwg(1990284816) + EngineSettings.GetLabel() + StringTable.adwg(1990284836) + EngineSettings.GetLabel() + StringTable.adwg(1990284567), cyan, magenta, yellow, black);
    }

    public void Transform(double m11, double m12, double m21, double m22, double dx, double dy)
    {
        content.AppendFormat(Invariant(), StringTable.adwg(1990285282) + EngineSettings.GetLabel() + StringTable.adwg(1990285300) + EngineSettings.GetLabel() + StringTable.adwg(1990284816) + EngineSettings.GetLabel() + StringTable.adwg(1990284836) + EngineSettings.GetLabel() + StringTable.adwg(1990284571) + EngineSettings.GetLabel() + StringTable.adwg(1990284879) + EngineSettings.GetLabel() + StringTable.adwg(1990284591), m11, m12, m21, m22, dx, dy);
    }

    /// <summary>
    /// Appends the text followed by a terminator from a different table entry than AppendLine's.
    /// </summary>
    public void AppendRaw(string text)
    {
        content.Append(text).Append(StringTable.adwg(1990284604));
    }

    /// <summary>
    /// Emits exactly the same format as the six-double overload, taking Matrix2 fields ahmi through
    /// ahmn in that order as the six values.
    /// </summary>
    public void Transform(Matrix2 matrix)
    {
        content.AppendFormat(Invariant(), StringTable.adwg(1990285282) + EngineSettings.GetLabel() + StringTable.adwg(1990285300) + EngineSettings.GetLabel() + StringTable.adwg(1990284816) + EngineSettings.GetLabel() + StringTable.adwg(1990284836) + EngineSettings.GetLabel() + StringTable.adwg(1990284571) + EngineSettings.GetLabel() + StringTable.adwg(1990284879) + EngineSettings.GetLabel() + StringTable.adwg(1990284591), matrix.ahmi, matrix.ahmj, matrix.ahmk, matrix.ahml, matrix.ahmm, matrix.ahmn);
    }

    /// <summary>
    /// Approximates an elliptical arc with seven cubic segments. Angles and rotation arrive in
    /// degrees. Eight on-curve points sit at offsets 0, 3, ..., 21 of the 22-slot arrays, each with
    /// an incoming control point just before it and an outgoing one just after it. The points are
    /// rotated, shifted to the center and emitted through CurveTo, with an optional MoveTo first.
    /// </summary>
    public void AppendArc(double startAngle, double endAngle, double centerX, double centerY, double radiusX, double radiusY, double rotation, bool moveToStart)
    {
        // Converts degrees to radians, because Math.Cos and Math.Sin take radians.
        rotation = rotation * System.Math.PI / 180;
        startAngle = startAngle * System.Math.PI / 180;
        endAngle = endAngle * System.Math.PI / 180;
        int index, offset;
        double[] xs, ys;
        double cos, sin;
        // The sweep is always divided into seven equal parts, whatever its size. For 0 to 90
        // degrees, step is about 0.2244 radians.
        double step = (endAngle - startAngle) / 7;

        // This equals 4/3·tan(step/4), the usual handle factor for fitting a circular arc with a
        // cubic. For a step of 0.2244 it is about 0.0749.
        double handle = 4 * (1 - System.Math.Cos(step / 2)) / (3 * System.Math.Sin(step / 2));
        // Eight points with two controls each would need 24 slots. The first point has no incoming
        // control and the last has no outgoing one, which leaves 22 slots.
        xs = new double[22];
        ys = new double[22];
        cos = 0;
        sin = 0;
        double px = 0, py = 0;
        index = 0;
        offset = 0;
        // cos and sin are reused. After the point is stored, they hold the tangent scaled by
        // handle and the radii. The outgoing control is the point plus that tangent, and the
        // incoming control is the point minus it.
        for (index = 0; index < 8; index++)
        {
            offset = index * 3;
            cos = System.Math.Cos((index * step) + startAngle);
            sin = System.Math.Sin((index * step) + startAngle);
            xs[offset] = (radiusX * cos);
            ys[offset] = (radiusY * sin);
            sin = (handle * radiusX * sin);
            cos = (handle * radiusY * cos);
            // At offset 21, the last point, offset+1 would be 22 and outside the arrays, so it has
            // no outgoing control.
            if (offset + 1 < 22)
            {
                xs[offset + 1] = (xs[offset] - sin);
            }

            if (offset + 1 < 22)
            {
                ys[offset + 1] = (ys[offset] + cos);
            }

            // At offset 0, the first point, there is no slot before it, so there is no incoming
            // control.
            if (offset > 0)
            {
                xs[offset - 1] = (xs[offset] + sin);
            }

            if (offset > 0)
            {
                ys[offset - 1] = (ys[offset] - cos);
            }
        }

        // Rotation is applied to all 22 slots before translation, so the ellipse turns about its
        // own center.
        cos = System.Math.Cos(rotation);
        sin = System.Math.Sin(rotation);
        for (index = 0; index < 22; index++)
        {
            px = (xs[index] * cos) - (ys[index] * sin) + centerX;
            py = (xs[index] * sin) + (ys[index] * cos) + centerY;
            xs[index] = px;
            ys[index] = py;
        }

        // When moveToStart is false, the first curve continues from whatever current point the
        // buffer already has.
        if (moveToStart)
        {
            this.MoveTo(xs[0], ys[0]);
        }

        // Segment i uses slots 3i+1, 3i+2 and 3i+3. The last segment ends at slot 21.
        for (index = 0; index < 7; index++)
        {
            offset = index * 3;
            this.CurveTo(xs[offset + 1], ys[offset + 1], xs[offset + 2], ys[offset + 2], xs[offset + 3], ys[offset + 3]);
        }
    }

    /// <summary>
    /// Copies only the other writer's text. Its destinations are not copied, but if it came from
    /// CloneWriter it already shares this writer's collections.
    /// </summary>
    public void Append3(ContentStreamWriter other)
    {
        content.Append(other.content.ToString());
    }

    /// <summary>
    /// Appends the text and adds the table terminator only when the text does not already end with
    /// it, using an ordinal comparison. Empty text adds nothing.
    /// </summary>
    public void Append2(string text)
    {
        content.Append(text);
        if (text.Length > 0 && !text.EndsWith(StringTable.adwg(1990524837), System.StringComparison.Ordinal))
        {
            content.Append(StringTable.adwg(1990524837));
        }
    }

    /// <summary>
    /// Writes each entry's dictionary under a key made of a table prefix, the label and a table
    /// suffix. The entry is written only when the __n476064b9206420a88e5e5667 lookup on
    /// document.anrm returns 0, so keys already present are not overwritten.
    /// </summary>
    private void WriteEntries(System.Collections.Generic.IEnumerable<ContentStreamWriter.DestinationEntry> entries)
    {
        foreach (ContentStreamWriter.DestinationEntry entry in entries)
        {
            string qEntry = StringTable.adwg(1990284608) + entry.Label + StringTable.adwg(1990498540);
            // The dictionary object is created with __n371444ea244a82b1ad2c9efe, and its returned
            // number is what gets stored under the key.
            if (document.__n476064b9206420a88e5e5667(document.anrm, qEntry) == 0)
            {
                int dict = document.__n371444ea244a82b1ad2c9efe(entry.ToDictionary());
                document.__n039cc3082ed3eba64d31e107(document.anrm, qEntry, dict);
            }
        }
    }

    /// <summary>
    /// Same skip-if-present logic as WriteEntries, but with a different key prefix. The stored
    /// object is built from the reference's raw Content string.
    /// </summary>
    private void WriteReferences(System.Collections.Generic.IEnumerable<ContentStreamWriter.NamedReference> references)
    {
        foreach (ContentStreamWriter.NamedReference reference in references)
        {
            string qEntry = StringTable.adwg(1990284646) + reference.ReferenceName + StringTable.adwg(1990498540);
            if (document.__n476064b9206420a88e5e5667(document.anrm, qEntry) == 0)
            {
                int dict = document.__n371444ea244a82b1ad2c9efe(reference.Content);
                document.__n039cc3082ed3eba64d31e107(document.anrm, qEntry, dict);
            }
        }
    }

    private void EnsureResources()
    {
        Diagnostics2.kzc(document.ajpk, document.anrm);
        // GC.KeepAlive keeps document reachable until after the Diagnostics2.kzc call returns.
        System.GC.KeepAlive(document);
    }

    /// <summary>
    /// Must run after all drawing calls, because only the text in content at this moment is stored.
    /// document.anrm is assigned here when document.ansf is 0, so it is set before any entry is
    /// written under it.
    /// </summary>
    public void Finish()
    {
        if (document.ansf == 0)
        {
            document.anrm = document.__n84c3eaacc28d4e6e34a2c7cc();
        }

        // Runs after anrm may have been reassigned, so kzc receives the current value.
        this.EnsureResources();

        // Order of writes: y destinations, x destinations, named destinations, resource entries,
        // then named references. The sorted dictionaries give ascending key order within each
        // group.
        this.WriteEntries(yDestinations.Values);
        this.WriteEntries(xDestinations.Values);
        this.WriteEntries(namedDestinations.Values);
        this.WriteEntries(resourceEntries);
        this.WriteReferences(namedReferences);

        // A new object receives the whole buffer under the table key that TryAppendShading also
        // uses for its pattern text.
        int st = document.__n2d1b751e7e3474f67eb4754e();
        document.__n039cc3082ed3eba64d31e107(st, StringTable.adwg(1990645844), content.ToString());
    }

    /// <summary>
    /// Rounds the value, reuses its label when present, and otherwise registers a new entry whose
    /// Top holds the formatted value. While the collection is still empty, a value that is not
    /// below 1 creates nothing and appends nothing. For example, a first call with 1.0 returns
    /// silently, while a first call with 0.5 creates a label and appends it.
    /// </summary>
    public void AppendYDestination(double value)
    {
        // Rounding makes values that differ below the GetMaxDigits precision share one entry. If
        // it returned 2, then 0.501 and 0.499 would both map to 0.5.
        value = System.Math.Round(value, EngineSettings.GetMaxDigits());
        ContentStreamWriter.DestinationEntry entry;
        if (!yDestinations.TryGetValue(value, out entry))
        {
            // Because of !(value < 1), a NaN value also takes this early return.
            if (yDestinations.Count <= 0 && !(value < 1))
            {
                return;
            }

            entry = new ContentStreamWriter.DestinationEntry();
            entry.Label = this.NextName();
            entry.Top = value.ToString(EngineSettings.GetLabel(), Invariant());
            yDestinations.Add(value, entry);
        }

        // Both new and reused entries append the same '/label' fragment.
        content.Append('/').Append(entry.Label).Append(StringTable.adwg(1990468502));
    }

    /// <summary>
    /// Mirror of AppendYDestination. It uses xDestinations and stores the formatted value in Left.
    /// TryAppendShading calls it for fill alpha.
    /// </summary>
    public void AppendXDestination(double value)
    {
        value = System.Math.Round(value, EngineSettings.GetMaxDigits());
        ContentStreamWriter.DestinationEntry entry;
        if (!xDestinations.TryGetValue(value, out entry))
        {
            if (xDestinations.Count <= 0 && !(value < 1))
            {
                return;
            }

            entry = new ContentStreamWriter.DestinationEntry();
            entry.Label = this.NextName();
            entry.Left = value.ToString(EngineSettings.GetLabel(), Invariant());
            xDestinations.Add(value, entry);
        }

        content.Append('/').Append(entry.Label).Append(StringTable.adwg(1990468502));
    }

    /// <summary>
    /// Keyed by the exact name string, with no rounding. While the collection is empty, one
    /// table-defined name returns without registering or appending anything. Any other name gets a
    /// label that is reused on later calls.
    /// </summary>
    public void AppendNamedDestination(string name)
    {
        ContentStreamWriter.DestinationEntry entry;
        if (!namedDestinations.TryGetValue(name, out entry))
        {
            if (namedDestinations.Count <= 0 && name == StringTable.adwg(1990523952))
            {
                return;
            }

            entry = new ContentStreamWriter.DestinationEntry();
            entry.Label = this.NextName();
            entry.Name = name;
            namedDestinations.Add(name, entry);
        }

        content.Append('/').Append(entry.Label).Append(StringTable.adwg(1990468502));
    }

    /// <summary>
    /// Produces a label from a table prefix plus an index, starting at the shared NameCounter. It
    /// skips any index whose prefixed key the __n76126fbaae91aded22f5007c lookup on document.anrm
    /// does not report as empty. For example, with the counter at 0 and indices 0 and 1 taken, it
    /// returns index 2 and sets the counter to 3.
    /// </summary>
    private string NextName()
    {
        int index = counters.NameCounter;
        while (true)
        {
            string name = StringTable.adwg(1990284666) + index.ToString(Invariant());
            if (document.__n76126fbaae91aded22f5007c(document.anrm, StringTable.adwg(1990284608) + name) == string.Empty)
            {
                // Advancing the counter past the returned index matters because new labels are
                // written to the document only in Finish. Without it, two calls made before Finish
                // would return the same name.
                counters.NameCounter = index + 1;
                return name;
            }

            index++;
        }
    }

    /// <summary>
    /// Appends '/', the name as given and a table suffix. This method does not register the name
    /// anywhere.
    /// </summary>
    public void AppendNamedOperator(string name)
    {
        content.Append('/').Append(name).Append(StringTable.adwg(1990284675));
    }

    /// <summary>
    /// Resolves objectId through the document, then looks for a key in a parsed Atom dictionary
    /// whose ReferenceAtom points at that object. It appends '/name' plus a suffix only when a
    /// match is found. A missing dictionary or no match appends nothing.
    /// </summary>
    public void AppendFontReference(int objectId)
    {
        // int.Parse throws FormatException when the stored value is not an integer. objectId is
        // replaced with the parsed number before the search.
        objectId = int.Parse(document.__n76126fbaae91aded22f5007c(objectId, StringTable.adwg(1990506439)), System.Globalization.NumberFormatInfo.InvariantInfo);
        string str = document.__n76126fbaae91aded22f5007c(document.anrm, StringTable.adwg(1990470825));
        string name = string.Empty;
        // If alaz returns something other than an AtomDictionary, the as cast yields null and the
        // search is skipped.
        AtomDictionary dictionary = WebAlvetor.IG.Atoms.Atom.alaz(str) as AtomDictionary;
        if (dictionary != null)
        {
            using (AtomDictionary.AtomEnumerator enm = dictionary.abzd())
            {
                while (enm.MoveNext())
                {
                    System.Collections.Generic.KeyValuePair<string, WebAlvetor.IG.Atoms.Atom> pair = enm.Current;
                    ReferenceAtom reference = pair.Value as ReferenceAtom;
                    // Takes the first matching key in enumeration order and stops there.
                    if (reference != null && reference.ObjectNumber == objectId)
                    {
                        name = pair.Key;
                        break;
                    }
                }
            }
        }

        if (name != string.Empty)
        {
            content.Append('/').Append(name).Append(StringTable.adwg(1990644571));
        }
    }

    public void BeginPage()
    {
        content.Append(StringTable.adwg(1990284695));
    }

    public void EndPage()
    {
        content.Append(StringTable.adwg(1990284698));
    }

    /// <summary>
    /// The enum value is passed as the single format argument.
    /// </summary>
    public void SetTextRenderMode(ContentStreamWriter.TextRenderMode mode)
    {
        content.AppendFormat(Invariant(), StringTable.adwg(1990284717), mode);
    }

    public void SetCharacterSpacing(double value)
    {
        content.AppendFormat(Invariant(), StringTable.adwg(1990285282) + EngineSettings.GetLabel() + StringTable.adwg(1990284734), value);
    }

    public void SetWordSpacing(double value)
    {
        content.AppendFormat(Invariant(), StringTable.adwg(1990285282) + EngineSettings.GetLabel() + StringTable.adwg(1990284739), value);
    }

    public void SetHorizontalScaling(double value)
    {
        content.AppendFormat(Invariant(), StringTable.adwg(1990285282) + EngineSettings.GetLabel() + StringTable.adwg(1990284752), value);
    }

    public void SetLeading(double value)
    {
        content.AppendFormat(Invariant(), StringTable.adwg(1990285282) + EngineSettings.GetLabel() + StringTable.adwg(1990284773), value);
    }

    public void SetTextRise(double value)
    {
        content.AppendFormat(Invariant(), StringTable.adwg(1990285282) + EngineSettings.GetLabel() + StringTable.adwg(1990284778), value);
    }

    /// <summary>
    /// No format provider is passed. Because the argument is a string, it is inserted unchanged.
    /// </summary>
    public void ShowText(string text)
    {
        content.AppendFormat(StringTable.adwg(1990284799), text);
    }

    /// <summary>
    /// Finds the key in the document's font dictionary that references fontId. If there is none, it
    /// adds one and writes the dictionary back. It then appends the name and size. Repeated calls
    /// with the same fontId find the key written by the first call, provided the read and write
    /// keys hold the same dictionary.
    /// </summary>
    public void SetFontResource(int fontId, double size)
    {
        string str = document.__n76126fbaae91aded22f5007c(document.anrm, StringTable.adwg(1990284296));
        AtomDictionary fonts;
        string name = string.Empty;

        fonts = WebAlvetor.IG.Atoms.Atom.alaz(str) as AtomDictionary;
        if (fonts != null)
        {
            using (AtomDictionary.AtomEnumerator enm = fonts.abzd())
            {
                while (enm.MoveNext())
                {
                    System.Collections.Generic.KeyValuePair<string, WebAlvetor.IG.Atoms.Atom> pair = enm.Current;
                    ReferenceAtom reference = pair.Value as ReferenceAtom;
                    if (reference != null && reference.ObjectNumber == fontId)
                    {
                        name = pair.Key;
                        break;
                    }
                }
            }
        }

        // Reached both when no dictionary could be parsed and when no entry matched. In either
        // case a new entry is added.
        if (name == string.Empty)
        {
            if (fonts == null)
            {
                fonts = new AtomDictionary();
            }

            ReferenceAtom newReference = new ReferenceAtom();
            newReference.ObjectNumber = fontId;
            // The name is a table prefix plus the decimal id. fontId 12 gives prefix + "12".
            name = StringTable.adwg(1990284320) + fontId.ToString(Invariant());
            fonts.Add(name, newReference);
            // The dictionary is serialized with ToString and stored under a table key. This
            // happens only on this new-entry path.
            document.__n039cc3082ed3eba64d31e107(document.anrm, StringTable.adwg(1990284331), fonts.ToString());
        }

        // The name fills the first placeholder and size the second, with size using the GetLabel
        // number format.
        content.AppendFormat(Invariant(), StringTable.adwg(1990284354) + EngineSettings.GetLabel() + StringTable.adwg(1990284369), name, size);
    }

    /// <summary>
    /// Same six-slot format as Transform, but it ends with a different table piece.
    /// </summary>
    public void SetTextMatrix(double m11, double m12, double m21, double m22, double dx, double dy)
    {
        content.AppendFormat(Invariant(), StringTable.adwg(1990285282) + EngineSettings.GetLabel() + StringTable.adwg(1990285300) + EngineSettings.GetLabel() + StringTable.adwg(1990284816) + EngineSettings.GetLabel() + StringTable.adwg(1990284836) + EngineSettings.GetLabel() + StringTable.adwg(1990284571) + EngineSettings.GetLabel() + StringTable.adwg(1990284879) + EngineSettings.GetLabel() + StringTable.adwg(1990284390), m11, m12, m21, m22, dx, dy);
    }

    public void MoveToNextLine()
    {
        content.Append(StringTable.adwg(1990284395));
    }

    public void MoveTextPosition(double x, double y)
    {
        content.AppendFormat(Invariant(), StringTable.adwg(1990285282) + EngineSettings.GetLabel() + StringTable.adwg(1990285300) + EngineSettings.GetLabel() + StringTable.adwg(1990284414), x, y);
    }

    /// <summary>
    /// Returns false when BuildShading gives nothing to paint (null), or when it gives a uniform
    /// alpha of exactly 0. Otherwise it registers a named reference for the shading and appends a
    /// use of it. If a mask was built, it also creates the mask objects and a resource entry and
    /// sets needsMask to true. color and alpha come straight from BuildShading.
    /// </summary>
    public bool TryAppendShading(Brush2 brush, bool fill, ref bool needsMask, out ColorParser color, out double alpha)
    {
        // An incoming needsMask of true stops BuildShading from building another mask.
        string str = BuildShading(brush, !needsMask, out var str2, out color, out alpha);
        // A null result covers single-stop brushes, where color and alpha describe a flat paint.
        // It also covers empty stop lists and brush types other than Bounds2 and Ellipse.
        if (str == null)
        {
            needsMask = false;
            return false;
        }

        // A non-null mask means the stops had differing non-negative alphas.
        if (str2 != null)
        {
            int dict = document.__n371444ea244a82b1ad2c9efe(str2);
            // ObjectCounter is post-incremented, so the mask uses the current number and the named
            // reference below uses the next. Starting from 0, the mask gets 0, the reference gets
            // 1 and the counter ends at 2.
            string dictName = StringTable.adwg(1990502174) + (counters.ObjectCounter++).ToString(Invariant());

            // The brush rectangle supplies one value for the first key and four values for the
            // pattern text.
            Rectangle2 rect = brush.yys();
            int shadingDict = document.__n371444ea244a82b1ad2c9efe(StringTable.adwg(1990284419));
            document.__n039cc3082ed3eba64d31e107(shadingDict, StringTable.adwg(1990281989), rect.amzj);
            document.__n039cc3082ed3eba64d31e107(shadingDict, StringTable.adwg(1990284646) + dictName + StringTable.adwg(1990498540), dict);

            string pattern = string.Format(Invariant(), StringTable.adwg(1990282006) + EngineSettings.GetLabel() + StringTable.adwg(1990284816) + EngineSettings.GetLabel() + StringTable.adwg(1990284836) + EngineSettings.GetLabel() + StringTable.adwg(1990284571) + EngineSettings.GetLabel() + StringTable.adwg(1990282038), dictName, rect.amzl, rect.amzm, rect.amzo, rect.amzp);
            // The pattern text is stored under the same key Finish uses for the main buffer.
            document.__n039cc3082ed3eba64d31e107(shadingDict, StringTable.adwg(1990645844), pattern);

            // An entry with only ResourceRef set, which is the shading dictionary's object number.
            // It is written in Finish like the destinations.
            ContentStreamWriter.DestinationEntry kv = new ContentStreamWriter.DestinationEntry();
            kv.Label = this.NextName();
            kv.ResourceRef = string.Format(Invariant(), StringTable.adwg(1990282054), shadingDict);
            resourceEntries.Add(kv);
            content.Append('/').Append(kv.Label).Append(StringTable.adwg(1990468502));
            needsMask = true;
        }
        else
        {
            needsMask = false;
            // Without a mask, a positive alpha goes into the x collection for fill and the y
            // collection for stroke. A negative alpha, which BuildShading uses when none was
            // found, registers nothing but still continues.
            if (alpha > 0)
            {
                if (fill)
                {
                    this.AppendXDestination(alpha);
                }
                else
                {
                    this.AppendYDestination(alpha);
                }
            }
            else if (alpha == 0)
            {
                // Alpha of exactly 0 stops before any named reference is added or any text is
                // appended.
                return false;
            }
        }

        // Reached for every non-null shading unless alpha was 0. Content is the color description
        // from BuildShading.
        ContentStreamWriter.NamedReference pNew = new ContentStreamWriter.NamedReference();
        pNew.ReferenceName = StringTable.adwg(1990502174) + (counters.ObjectCounter++).ToString(Invariant());
        pNew.Content = str;
        namedReferences.Add(pNew);

        // Fill and stroke wrap the reference name with different table prefixes and suffixes.
        if (fill)
        {
            content.Append(StringTable.adwg(1990282110)).Append(pNew.ReferenceName).Append(StringTable.adwg(1990282122));
        }
        else
        {
            content.Append(StringTable.adwg(1990647058)).Append(pNew.ReferenceName).Append(StringTable.adwg(1990282143));
        }

        return true;
    }

    /// <summary>
    /// Converts the brush's stops into a text description and, when they carry differing alphas,
    /// also into a second alpha-only description. Single-stop and empty brushes return null, and so
    /// do brushes that are not Bounds2 or Ellipse. Out parameters report the flat color, a uniform
    /// alpha (or -1 for none) and the mask text, which is non-null only when allowMask is true and
    /// the alphas differ.
    /// </summary>
    private static string BuildShading(Brush2 brush, bool allowMask, out string mask, out ColorParser color, out double alpha)
    {
        // Each element supplies a position (GetFactor), a color (GetCurve) and an alpha
        // (GetLimit). Later code assumes positions never decrease.
        System.Collections.Generic.List<ToneCurveElement> elements = brush.__naa97b16f336542fc4c32c070();

        // single region; handle in line
        if (elements.Count == 1)
        {
            // A single stop returns its color and alpha for flat painting.
            color = elements[0].GetCurve();
            alpha = elements[0].GetLimit();
            mask = null;
            return null;
        }

        // nothing to do.
        color = null;
        // Defaults for every null return below, so callers see no color and alpha -1.
        alpha = -1;
        mask = null;
        // After the single-stop case, this matches only an empty list.
        if (elements.Count <= 1)
        {
            return null;
        }

        System.Text.StringBuilder builder;

        int boundIndex, stopIndex, alphaIndex;
        // The brush matrix goes first. start marks where the geometry begins, so the mask can
        // reuse everything after the matrix.
        Matrix2 matrix = brush.yyr();
        builder = new System.Text.StringBuilder();
        builder.AppendFormat(Invariant(), StringTable.adwg(1990282156) + EngineSettings.GetLabel() + StringTable.adwg(1990285300) + EngineSettings.GetLabel() + StringTable.adwg(1990284816) + EngineSettings.GetLabel() + StringTable.adwg(1990284836) + EngineSettings.GetLabel() + StringTable.adwg(1990284571) + EngineSettings.GetLabel() + StringTable.adwg(1990284879) + EngineSettings.GetLabel() + StringTable.adwg(1990282206), matrix.ahmi, matrix.ahmj, matrix.ahmk, matrix.ahml, matrix.ahmm, matrix.ahmn);

        int encodeIndex;
        Ellipse ellipse;
        Rectangle2 bounds;
        Bounds2 area;
        bool mixedAlpha;
        string result;

        // Slice start for the geometry, bounds and encode sections that the mask copies.
        int start = builder.Length;
        // Bounds2 supplies four values. Ellipse supplies six, with a literal 0 in the third slot.
        // Any other brush type gets no shading.
        if (brush is Bounds2)
        {
            area = brush as Bounds2;
            builder.AppendFormat(Invariant(), StringTable.adwg(1990281729) + EngineSettings.GetLabel() + StringTable.adwg(1990285300) + EngineSettings.GetLabel() + StringTable.adwg(1990284816) + EngineSettings.GetLabel() + StringTable.adwg(1990284836) + EngineSettings.GetLabel() + StringTable.adwg(1990281772), area.lnx(), area.lny(), area.lnz(), area.loa());
        }
        else if (brush is Ellipse)
        {
            ellipse = brush as Ellipse;
            builder.AppendFormat(Invariant(), StringTable.adwg(1990281781) + EngineSettings.GetLabel() + StringTable.adwg(1990285300) + EngineSettings.GetLabel() + StringTable.adwg(1990284816) + EngineSettings.GetLabel() + StringTable.adwg(1990284836) + EngineSettings.GetLabel() + StringTable.adwg(1990284571) + EngineSettings.GetLabel() + StringTable.adwg(1990284879) + EngineSettings.GetLabel() + StringTable.adwg(1990281772), ellipse.alak(), ellipse.alal(), 0, ellipse.alai(), ellipse.alaj(), ellipse.alam());
        }
        else
        {
            return null;
        }

        builder.Append(StringTable.adwg(1990281808));
        // Writes the interior stop positions (elements 1 through Count-2). A position is skipped
        // when it equals the one before it. For factors 0, 0.3, 0.3, 0.7, 1 this writes "0.3 0.7".
        for (boundIndex = 1; boundIndex < elements.Count - 1; boundIndex++)
        {
            if (boundIndex <= 1)
            {
                builder.Append(elements[boundIndex].GetFactor().ToString(EngineSettings.GetLabel(), Invariant()));
            }
            else
            {
                // The comparison is with the previous element, not the last value written.
                if (elements[boundIndex].GetFactor() > elements[boundIndex - 1].GetFactor())
                {
                    builder.Append(' ');
                    builder.Append(elements[boundIndex].GetFactor().ToString(EngineSettings.GetLabel(), Invariant()));
                }
            }
        }

        builder.Append(StringTable.adwg(1990281867));

        // Writes one encode piece for stop 0, then one for each later strictly increasing pair.
        // For the factors 0, 0.3, 0.3, 0.7, 1 that gives three pieces, one more than the two
        // bounds.
        for (encodeIndex = 0; encodeIndex < elements.Count - 1; encodeIndex++)
        {
            if (encodeIndex <= 0)
            {
                builder.Append(StringTable.adwg(1990281893));
            }
            else
            {
                if (elements[encodeIndex].GetFactor() < elements[encodeIndex + 1].GetFactor())
                {
                    builder.Append(StringTable.adwg(1990281903));
                }
            }
        }

        builder.Append(StringTable.adwg(1990281906));

        ColorParser from, to;
        double fromAlpha, toAlpha;
        // end marks where the shared geometry, bounds and encode text stops. The color segments
        // after it are not copied into the mask.
        int end = builder.Length;
        // Starting with mixedAlpha true when masks are not allowed disables alpha tracking, so
        // alpha stays at the last stop's value.
        mixedAlpha = !allowMask;
        // The last stop's alpha is the reference. For limits 0.5, 0.5, 0.8 it starts at 0.8, and
        // the first stop (0.5) then sets mixedAlpha.
        alpha = elements[elements.Count - 1].GetLimit();
        for (stopIndex = 0; stopIndex < elements.Count - 1; stopIndex++)
        {
            if (elements[stopIndex].GetFactor() < elements[stopIndex + 1].GetFactor())
            {
                // Only stops that start a strictly increasing segment are compared.
                if (!mixedAlpha && elements[stopIndex].GetLimit() != alpha)
                {
                    // A negative or NaN reference adopts this stop's alpha. A negative stop alpha
                    // never counts as a difference, so limits -1, 0.4 keep alpha at 0.4 without a
                    // mask.
                    if (!(alpha >= 0))
                    {
                        alpha = elements[stopIndex].GetLimit();
                    }
                    else if (elements[stopIndex].GetLimit() >= 0)
                    {
                        mixedAlpha = true;
                    }
                }

                if (stopIndex > 0)
                {
                    builder.Append(' ');
                }

                from = elements[stopIndex].GetCurve();
                to = elements[stopIndex + 1].GetCurve();

                // Each segment interpolates between two colors, so both must have the same number
                // of components. A mismatch throws InvalidOperationException.
                if (from.GetComponents().Length != to.GetComponents().Length)
                {
                    throw new System.InvalidOperationException(StringTable.adwg(1990281935));
                }

                builder.AppendFormat(Invariant(), StringTable.adwg(1990281492));
                foreach (double component in from.GetComponents())
                {
                    builder.AppendFormat(Invariant(), StringTable.adwg(1990285282) + EngineSettings.GetLabel() + StringTable.adwg(1990281543), component);
                }

                builder.AppendFormat(Invariant(), StringTable.adwg(1990281544));
                foreach (double component in to.GetComponents())
                {
                    builder.AppendFormat(Invariant(), StringTable.adwg(1990285282) + EngineSettings.GetLabel() + StringTable.adwg(1990281543), component);
                }

                builder.AppendFormat(Invariant(), StringTable.adwg(1990281567));
            }
        }

        // result is the color description that TryAppendShading stores as the named reference
        // content.
        builder.Append(StringTable.adwg(1990281570));
        result = builder.ToString();

        // Without a mask, alpha carries the single uniform value, or -1 when no stop had one.
        if (!allowMask || !mixedAlpha)
        {
            return result;
        }

        // With a mask there is no uniform alpha, so -1 is reported.
        alpha = -1;
        bounds = brush.yys();
        builder.Length = 0;
        // The mask header uses the brush rectangle in the order amzo, amzp, amzl, amzm.
        builder.AppendFormat(Invariant(), StringTable.adwg(1990282156) + EngineSettings.GetLabel() + StringTable.adwg(1990281584) + EngineSettings.GetLabel() + StringTable.adwg(1990284816) + EngineSettings.GetLabel() + StringTable.adwg(1990284836) + EngineSettings.GetLabel() + StringTable.adwg(1990281600), bounds.amzo, bounds.amzp, bounds.amzl, bounds.amzm);
        // Copies the geometry, bounds and encode text from result using the start and end marks,
        // so the mask follows the same shape and stop breaks as the color.
        builder.Append(result, start, end - start);

        for (alphaIndex = 0; alphaIndex < elements.Count - 1; alphaIndex++)
        {
            if (elements[alphaIndex].GetFactor() < elements[alphaIndex + 1].GetFactor())
            {
                if (alphaIndex > 0)
                {
                    builder.Append(' ');
                }

                fromAlpha = elements[alphaIndex].GetLimit();
                toAlpha = elements[alphaIndex + 1].GetLimit();
                // Missing alphas (negative values) become 1 in the mask. A stop pair of -1 and 0.4
                // writes 1 and 0.4.
                builder.AppendFormat(Invariant(), StringTable.adwg(1990281652) + EngineSettings.GetLabel() + StringTable.adwg(1990281696) + EngineSettings.GetLabel() + StringTable.adwg(1990281714), (fromAlpha >= 0 ? fromAlpha : 1), (toAlpha >= 0 ? toAlpha : 1));
            }
        }

        // The return value is still the color description. The mask is passed out separately.
        mask = builder.ToString();

        return result;
    }

    /// <summary>
    /// One registered item. NextName provides Label. Which of Top, Left, Name or ResourceRef gets
    /// set depends on the method that created it.
    /// </summary>
    private sealed class DestinationEntry
    {
        public string Label = string.Empty;

        public string Top;

        public string Left;

        public string Name;

        public string ResourceRef;

        public DestinationEntry()
        {
        }

        /// <summary>
        /// Starts with a table prefix and appends a key and value for each field that is not null,
        /// then closes the text. An entry from AppendXDestination therefore yields only its Left
        /// pair.
        /// </summary>
        public string ToDictionary()
        {
            System.Text.StringBuilder builder = new System.Text.StringBuilder(StringTable.adwg(1990285213));
            if (Top != null)
            {
                builder.Append(StringTable.adwg(1990285238)).Append(Top);
            }

            if (Left != null)
            {
                builder.Append(StringTable.adwg(1990285242)).Append(Left);
            }

            if (Name != null)
            {
                builder.Append(StringTable.adwg(1990285262)).Append(Name);
            }

            if (ResourceRef != null)
            {
                builder.Append(StringTable.adwg(1990285267)).Append(ResourceRef);
            }

            builder.Append(StringTable.adwg(1990524881));
            return builder.ToString();
        }
    }

    /// <summary>
    /// Pairs a generated name with raw text that WriteReferences stores as its own object in
    /// Finish.
    /// </summary>
    private sealed class NamedReference
    {
        public string ReferenceName = string.Empty;

        public string Content = string.Empty;

        public NamedReference()
        {
        }
    }

    /// <summary>
    /// Counters shared by a writer and all of its clones, because MemberwiseClone copies this
    /// reference.
    /// </summary>
    private sealed class NameCounters
    {
        /// <summary>
        /// Next index that NextName tries first. It only moves forward.
        /// </summary>
        public int NameCounter;

        /// <summary>
        /// Suffix source for the mask and shading reference names in TryAppendShading. Each use
        /// post-increments it.
        /// </summary>
        public int ObjectCounter;

        public NameCounters()
        {
        }
    }

    /// <summary>
    /// Codes 0 through 7 that SetTextRenderMode passes as its format argument.
    /// </summary>
    internal enum TextRenderMode
    {
        FillText = 0,

        StrokeText = 1,

        FillThenStrokeText = 2,

        Invisible = 3,

        FillTextAndAddForClipping = 4,

        StrokeTextAndAddForClipping = 5,

        FillThenStrokeTextAndAddForClipping = 6,

        AddForClipping = 7,
    }
}

/*
 * Turns one group of laid-out text lines into XML elements under the exporter's container, and
 * shifts each line and run to fit its page. Write is the entry point, and its order matters. It
 * writes the leading pad canvases and sets leadingPad, creates the canvas and path pair, and
 * computes block position, which yields the expansion and may set trailingPad. It then writes
 * offset and style, collects indicators into the shared dictionary that WriteLines later reads,
 * and finally writes the trailing pads. Writers are chained through previous and next links. The
 * neighbours decide the leading and trailing blanks and whether page padding is emitted, and
 * paddingWritten makes sure that padding goes out once.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;

/// <summary>
/// Writes the text lines of a laid-out block as XML elements.
/// </summary>
internal sealed class LineLayoutWriter<T0, T1> : LayoutContainer, IDisposable where T0 : PdfImageSupport.ICodec<T0, T1>, new()
{
    #region members
    /// <summary>
    /// Source of the XML document, the output container, the drawing context (page size, paddings,
    /// columns) and the entry and region lookups used by the nested types.
    /// </summary>
    private PackageExporter<T0, T1> exporter;
    /// <summary>
    /// Set by WriteHeader and used as the parent for every line, space and indicator glyph element,
    /// so WriteHeader must run before WriteLines.
    /// </summary>
    private XmlElement canvas;
    /// <summary>
    /// Child of canvas that holds block position, offset, indicators and the first-run style;
    /// ContentElement returns it.
    /// </summary>
    private XmlElement path;
    /// <summary>
    /// Path of the most recently written pad canvas; WriteLeadingPad resets it to null, while
    /// trailing pads leave it set so OutputElement returns the last one.
    /// </summary>
    private XmlElement paddingPath;
    /// <summary>
    /// Supplies the items that become lines, the no-content flag and the count used as the column
    /// index and page-padding target; only the second constructor sets it.
    /// </summary>
    private ItemGroup group;
    /// <summary>
    /// Built from the first run of the first line, or from a run-less StyleKey when there is none,
    /// and used for canvas paths, first-run style and page padding glyphs.
    /// </summary>
    private StyleKey defaultStyle;
    private LayoutState state;
    private TextLine[] lines;
    /// <summary>
    /// Neighbours in the writer chain; a null previous marks the first layout and a null next the
    /// last, which changes the leading and trailing blank calculations.
    /// </summary>
    private LineLayoutWriter<T0, T1> previous;
    private LineLayoutWriter<T0, T1> next;
    /// <summary>
    /// Amount of leading blank already emitted as pad canvases, subtracted from the leading value
    /// in WriteBlockPosition.
    /// </summary>
    private double leadingPad;
    /// <summary>
    /// Set by WriteBlockPosition when the trailing blank exceeds the block width; it is then
    /// emitted by WriteTrailingPad and added to EndPosition.
    /// </summary>
    private double trailingPad;
    /// <summary>
    /// Guards WritePagePadding so the padding glyphs are written at most once, whichever of the pad
    /// canvas or WriteLines reaches it first.
    /// </summary>
    private bool paddingWritten;
    /// <summary>
    /// Maps a run start position in unsigned twips to the number of wide gaps found there. Sorted
    /// keys let WriteLines walk the positions in ascending order and stop at a run's own position.
    /// </summary>
    private SortedDictionary<ulong, int> indicators =
        new SortedDictionary<ulong, int>();
    /// <summary>
    /// Stores only the exporter and state; group, lines and defaultStyle stay unset.
    /// </summary>
    public LineLayoutWriter(PackageExporter<T0, T1> exporter, LayoutState state)
    {
        this.exporter = exporter;
        this.state = state;
    }
    /// <summary>
    /// Builds one TextLine per group item, each resolving its runs and inline objects through the
    /// exporter, and then derives the default style.
    /// </summary>
    public LineLayoutWriter(PackageExporter<T0, T1> exporter, ItemGroup group, LayoutState state)
    {
        this.exporter = exporter;
        this.group = group;
        this.state = state;
        lines = new TextLine[group.GetItems().Length];
        for (int i = 0; i < lines.Length; i++)
        {
            lines[i] = new TextLine(group.GetItems()[i], this);
        }
        // Passes the first run of the first line when one exists, otherwise null. With null,
        // StyleKey falls back to exporter.GetOrAddRegion, so an empty group still gets a default
        // style.
        defaultStyle = new StyleKey(lines.Length == 0 ? null : lines[0].Runs() == null ? null : lines[0].Runs().Length == 0 ? null : lines[0].Runs()[0], exporter);
    }
    #endregion
    #region IDisposable
    /// <summary>
    /// Disposes every TextLine, which in turn disposes its runs.
    /// </summary>
    public void Dispose()
    {
        ArrayDisposer.DisposeAll<TextLine>(lines);
    }
    #endregion
    #region Write
    /// <summary>
    /// Always returns true; the header is passed by reference so page padding can advance its
    /// Offset for the caller.
    /// </summary>
    public bool Write(XmlBuilder builder, ref LayoutContainer.LayoutHeader header)
    {
        // Runs first so the pad canvases precede the content canvas in the container and
        // leadingPad is set before WriteBlockPosition subtracts it.
        WriteLeadingPad(builder, ref header);
        WriteHeader(builder);
        double expansion = 0;
        // Computes expansion (zero or negative when the block is too wide) and may set
        // trailingPad; both are consumed later in this method.
        WriteBlockPosition(builder, ref expansion);
        WriteOffset(builder, path, HasNoContent());
        // Must run before WriteLines, which looks up run starts in the indicators this fills.
        WriteIndicators(builder);
        WriteFirstRunStyle(builder);
        WriteLines(builder, ref header, expansion);
        // Must come after WriteBlockPosition, because the pads written here come from the
        // trailingPad that method set.
        WriteTrailingPad(builder, ref header);
        return true;
    }
    /// <summary>
    /// Creates the canvas in the exporter's container and the path inside it, and stores both for
    /// the rest of Write.
    /// </summary>
    public void WriteHeader(XmlBuilder builder)
    {
        canvas = builder.CreateElement(Document(), Container(), builder.CreateSpec(ManifestStrings.ResolveString(-42239463)));
        path = builder.CreateElement(Document(), canvas, builder.CreateSpec(ManifestStrings.ResolveString(-42238755)));
        if (HasNoContent())
        {
            // Only for a group flagged as having no content. The clip takes the smallest line Left
            // and the first line's Top as its corner. It takes Height (horizontal spread of line
            // Left and Right) as width and TotalWidth (vertical spread from first Top to last
            // Span) as height.
            WriteClip(builder, path, MinTop(), StartPosition(), Height(), TotalWidth());
        }
    }
    /// <summary>
    /// Each call adds a fresh canvas and path pair to the container and overwrites paddingPath, so
    /// after a loop it holds the last pad's path.
    /// </summary>
    private void WritePaddingCanvas(XmlBuilder builder, ref LayoutContainer.LayoutHeader header, double size)
    {
        XmlElement paddingCanvas = builder.CreateElement(Document(), Container(), builder.CreateSpec(ManifestStrings.ResolveString(-42239463)));
        paddingPath = builder.CreateElement(Document(), paddingCanvas, builder.CreateSpec(ManifestStrings.ResolveString(-42238755)));
        WriteCanvasPath(builder, ref header, paddingCanvas, paddingPath, size, HasNoContent(), true);
    }
    /// <summary>
    /// Writes the standard path children into target, three fixed elements plus a position element
    /// whose size attribute is the given size in unsigned twips. It then adds the default style and
    /// either an offset with a line break or a line break alone. When allowed and still needed, it
    /// puts the page padding into parent.
    /// </summary>
    private void WriteCanvasPath(XmlBuilder builder, ref LayoutContainer.LayoutHeader header, XmlElement parent, XmlElement target, double size, bool noOffset, bool allowPadding)
    {
        builder.CreateElementWithAttributes(Document(), target, builder.CreateSpec(ManifestStrings.ResolveString(-42238679)), new XmlBuilder.XmlNodeSpec[] { builder.CreateSpec(ManifestStrings.ResolveString(-42239165), ManifestStrings.ResolveString(-42046743)) });
        builder.CreateElementWithAttributes(Document(), target, builder.CreateSpec(ManifestStrings.ResolveString(-42238659)), new XmlBuilder.XmlNodeSpec[] { builder.CreateSpec(ManifestStrings.ResolveString(-42239165), ManifestStrings.ResolveString(-42046743)) });
        builder.CreateElementWithAttributes(Document(), target, builder.CreateSpec(ManifestStrings.ResolveString(-42238719)), new XmlBuilder.XmlNodeSpec[] { builder.CreateSpec(ManifestStrings.ResolveString(-42239165), ManifestStrings.ResolveString(-42046743)) });
        builder.CreateElementWithAttributes(Document(), target, builder.CreateSpec(ManifestStrings.ResolveString(-42238616)), new XmlBuilder.XmlNodeSpec[]
        {
            builder.CreateSpec(ManifestStrings.ResolveString(-42238600), ManifestStrings.ResolveString(-42046743)),
            builder.CreateSpec(ManifestStrings.ResolveString(-42238645), ManifestStrings.ResolveString(-42046743)),
            builder.CreateSpec(ManifestStrings.ResolveString(-42238651), InvariantNumbers.FormatNumber(UnitConverter.ToUnsignedTwips(size))),
            builder.CreateSpec(ManifestStrings.ResolveString(-42238634), ManifestStrings.ResolveString(-42238553))
        });
        // Pad and inline-object paths always carry the default style, not the style of any run.
        WriteStyleCore(builder, target, defaultStyle);
        WriteOffset(builder, target, noOffset);
        if (allowPadding && NeedsPagePadding())
        {
            WritePagePadding(builder, ref header, parent);
        }
    }
    /// <summary>
    /// Writes one clip element. Width is padded by 10 source units before conversion, so a width of
    /// 100 is written as ToUnsignedTwips(110); height, left and top are converted unchanged.
    /// </summary>
    private void WriteClip(XmlBuilder builder, XmlElement target, double left, double top, double width, double height)
    {
        builder.CreateElementWithAttributes(Document(), target, builder.CreateSpec(ManifestStrings.ResolveString(-42238541)), new XmlBuilder.XmlNodeSpec[]
        {
            builder.CreateSpec(ManifestStrings.ResolveString(-42238072), InvariantNumbers.FormatNumber(UnitConverter.ToUnsignedTwips(width + 10))),
            builder.CreateSpec(ManifestStrings.ResolveString(-42238074), InvariantNumbers.FormatNumber(UnitConverter.ToUnsignedTwips(height))),
            builder.CreateSpec(ManifestStrings.ResolveString(-42238589), ManifestStrings.ResolveString(-42238553)),
            builder.CreateSpec(ManifestStrings.ResolveString(-42238563), ManifestStrings.ResolveString(-42044248)),
            builder.CreateSpec(ManifestStrings.ResolveString(-42238482), ManifestStrings.ResolveString(-42298223)),
            builder.CreateSpec(ManifestStrings.ResolveString(-42238466), ManifestStrings.ResolveString(-42298223)),
            builder.CreateSpec(ManifestStrings.ResolveString(-42238514), InvariantNumbers.FormatNumber(UnitConverter.ToUnsignedTwips(left))),
            builder.CreateSpec(ManifestStrings.ResolveString(-42238524), InvariantNumbers.FormatNumber(UnitConverter.ToUnsignedTwips(top)))
        });
    }
    /// <summary>
    /// First pass finds gaps between neighbouring runs on the same line that are wider than
    /// expected. The threshold is 18 when neither run has a positive Gap, otherwise four times the
    /// Gap. For example, Gap 3 gives a threshold of 12, so a distance of 15 records the later run's
    /// start. Positions repeated on several lines raise the count for that key.
    /// </summary>
    private void WriteIndicators(XmlBuilder builder)
    {
        int runIndex;
        TextLine line;
        int lineIndex;
        ulong position;
        double gap;
        // Check for lines with non-contiguous runs
        for (lineIndex = 0; lineIndex < lines.Length; lineIndex++)
        {
            line = lines[lineIndex];
            if (line.Runs() != null)
            {
                for (runIndex = 1; runIndex < line.Runs().Length; runIndex++)
                {
                    double distance = line.Runs()[runIndex].Start() - line.Runs()[runIndex - 1].End();
                    // Prefers the later run's Gap and falls back to the earlier run's Gap when the
                    // later one is zero or negative.
                    gap = (line.Runs()[runIndex].Gap() > 0 ? line.Runs()[runIndex].Gap() : line.Runs()[runIndex - 1].Gap());
                    if (distance > (gap == 0 ? 18 : 4 * gap)) // Dodgy value, so use indicator
                    {
                        position = UnitConverter.ToUnsignedTwips(line.Runs()[runIndex].Start());
                        if (!indicators.ContainsKey(position))
                        {
                            indicators.Add(position, 1);
                        }
                        else
                        {
                            indicators[position]++;
                        }
                    }
                }
            }
        }
        // Without any wide gap no indicator container is written at all.
        if (indicators.Count == 0)
        {
            return;
        }

        // We need to output the indicators.
        XmlElement data = builder.CreateElement(Document(), path, builder.CreateSpec(ManifestStrings.ResolveString(-42238510)));
        XRect2 column = exporter.GetDrawingContext().GetColumns()[group.GetCount()];
        foreach (ulong key in indicators.Keys)
        {
            builder.CreateElementWithAttributes(Document(), data, builder.CreateSpec(ManifestStrings.ResolveString(-42241489)), new XmlBuilder.XmlNodeSpec[]
            {
                builder.CreateSpec(ManifestStrings.ResolveString(-42239165), ManifestStrings.ResolveString(-42042246)),
                builder.CreateSpec(ManifestStrings.ResolveString(-42241477), InvariantNumbers.FormatNumber(key - UnitConverter.ToUnsignedTwips(column.Left)))
            });
        }
    }
    /// <summary>
    /// Emits every line into canvas. For each line it writes the inline objects first, then walks
    /// the runs and turns character positions into text sections and explicit space glyphs.
    /// WriteGap decides whether a gap joins the current section or closes it. Runs overlapping the
    /// next run are trimmed by dropping trailing spaces.
    /// </summary>
    private void WriteLines(XmlBuilder builder, ref LayoutContainer.LayoutHeader header, double expansion)
    {
        // When no leading pad canvas took the page padding, it lands here at the top of canvas,
        // before any line content.
        if (NeedsPagePadding())
        {
            WritePagePadding(builder, ref header, canvas);
        }
        double totalWidth = TotalWidth();
        double start = StartPosition();
        StringBuilder pending = null;
        for (int lineIndex = 0; lineIndex < lines.Length; lineIndex++)
        {
            TextLine line = lines[lineIndex];
            if (line.Objects() != null)
            {
                foreach (TextLine.InlineObject item in line.Objects())
                {
                    WriteObject(builder, ref header, item, canvas);
                }
            }
            if (line.Runs() != null)
            {
                // Extent is the largest baseline on the line and serves as the reference for each
                // run's vertical offset.
                double extent = line.Extent();
                if (expansion != 0)
                {
                    // Spreads a negative expansion in proportion to the distance from the block's
                    // start. With expansion -20, start 100, totalWidth 200 and extent 200, extent
                    // becomes 200 - 20*100/200 = 190.
                    extent += expansion * (extent - start) / totalWidth;
                }
                // The gap before the first run is measured from the line's leftmost run start.
                double previousEnd = line.Left();

                for (int runIndex = 0; runIndex < line.Runs().Length; runIndex++)
                {
                    TextLine.LineRun run = line.Runs()[runIndex];
                    // Hidden runs are skipped. So is a run whose alignment flags both say the same
                    // thing, and a run whose chosen style item has a non-zero Transparency.
                    if (run.IsHidden() || (run.IsStartAligned() ? run.IsEndAligned() || run.Style().GetPrimaryItem().Transparency != 0 : !run.IsEndAligned() || run.Style().GetSecondaryItem().Transparency != 0))
                    {
                        continue;
                    }

                    StyleKey style = new StyleKey(run, exporter);
                    ulong runStart = UnitConverter.ToUnsignedTwips(run.Start());
                    bool hasIndicator = false;
                    // When this run starts at an indicator position, an empty marker glyph is
                    // written for every indicator key beyond the previous run's end up to and
                    // including this run's key. For keys 1440 and 2880, a previous end at 1000
                    // twips and a run at 2880, two markers are written.
                    if (indicators.ContainsKey(runStart))
                    {
                        // Setting this makes lastPosition start at the run itself, so the wide gap
                        // before it becomes markers rather than a long string of spaces.
                        hasIndicator = true;
                        ulong previousTwips = UnitConverter.ToUnsignedTwips(previousEnd);
                        // Output any indicators that come before this run
                        foreach (ulong key in indicators.Keys)
                        {
                            double indicator = key;
                            if (indicator > previousTwips)
                            {
                                WriteGlyphs(builder, canvas, style, null, 0, 0, true);
                            }

                            if (indicator == runStart) // This run needs an indicator
                            {
                                break;
                            }
                        }
                    }

                    if (run.Text().Length > 0) // Non-empty run
                    {
                        // Vertical offset of this run from the line's extent, written in half
                        // points by WriteGlyphs when non-zero.
                        double offset = extent - run.Baseline();
                        // Width of one space: Gap when the cap-height metric is positive, else
                        // MinGap when the descent metric is positive, else half of Margin when the
                        // ascent metric lies in (0, 0.5], else a quarter of Scale. With all
                        // metrics zero and scale 12, a space is 3 wide.
                        double spaceWidth = (run.Metric().GetCapHeight() > 0 ? run.Gap() : (run.Metric().GetDescent() > 0 ? run.MinGap() : (run.Metric().GetAscent() > 0 && run.Metric().GetAscent() <= 0.5 ? run.Margin() / 2.0 : run.Scale() * 0.25)));
                        double position = run.Start();
                        double lastPosition = hasIndicator ? run.Start() : previousEnd;
                        double pendingWidth = 0;
                        // The builder is reused across runs, so it is emptied here before each run
                        // starts its own section.
                        if (pending != null) { pending.Clear(); }
                        double spacing = 0;
                        int sectionStart = 0;
                        // Each character first lets WriteGap absorb or emit the space between the
                        // last drawn position and this one, kerning included. After an ordinary
                        // character, the next gap equals its spacing plus the next kerning.
                        for (int charIndex = 0; charIndex < run.Text().Length; charIndex++)
                        {
                            WriteGap(builder, canvas, style, ref pending, spaceWidth, offset, run.Text(), ref sectionStart, charIndex, ref pendingWidth, position + run.Kerning(charIndex) - lastPosition);
                            spacing = run.Spacing(charIndex);
                            // A tab does not advance position by its glyph, and its advance is
                            // added to spacing instead. The next gap therefore covers the whole
                            // tab width, which WriteGap turns into spaces, and the tab itself is
                            // never appended to pending.
                            if (run.Text()[charIndex] == '\t')
                            {
                                spacing += run.CharAdvance(charIndex);
                                if (pending == null)
                                    pending = new StringBuilder(run.Text(), sectionStart, charIndex - sectionStart, run.Text().Length - sectionStart - 1);
                                else if (pending.Length <= 0)
                                    pending.Append(run.Text(), sectionStart, charIndex - sectionStart);
                            }
                            else
                            {
                                position += run.CharAdvance(charIndex);
                                // Once pending holds text, later characters must be appended to
                                // it; while it is empty the section is still read straight from
                                // run text via sectionStart.
                                if (pending != null && pending.Length > 0)
                                    pending.Append(run.Text()[charIndex]);
                            }
                            lastPosition = position;
                            position += spacing;

                        }
                        // If this run is not the last one on the line and the next run starts
                        // before this one ends, reduce the end of this run to match.
                        if (run.Text().Length > 0 && runIndex < line.Runs().Length - 1)
                        {
                            // Negative when the next run starts before this one ends; tiny
                            // negatives within tolerance are ignored.
                            double overlap = line.Runs()[runIndex + 1].Start() - run.End();
                            if (overlap < 0 && !UnitConverter.IsWithinTolerance(overlap))
                            {
                                // For example, spacing 2 and overlap -1.5 leave 0.5, so only
                                // position is pulled back by 1.5.
                                if (spacing + overlap >= 0)
                                {
                                    // The next section of the line has started too early,
                                    // we will adjust the end of this section to compensate.
                                    position += overlap;
                                }
                                else
                                {
                                    // The width of the last section is more than the space
                                    // before the start of the next section. If possible,
                                    // adjust the width of the last section by removing
                                    // characters.
                                    position -= spacing;
                                    if (!UnitConverter.IsWithinTolerance(spacing + overlap))
                                    {
                                        // Trimming is only attempted when the last character of
                                        // the section, in pending or in run text, is a space.
                                        if ((pending != null && pending.Length > 0) ? pending[pending.Length - 1] == ' ' : sectionStart < run.Text().Length && run.Text()[run.Text().Length - 1] == ' ')
                                        {
                                            // last char to be added is a space, so we can remove chars
                                            spacing += overlap;
                                            int count = (pending != null && pending.Length > 0) ? pending.Length : (run.Text().Length - sectionStart);
                                            // Average width per character: one space plus the
                                            // section's share of pendingWidth.
                                            double charWidth = spaceWidth + pendingWidth / count;
                                            double needed = (-spacing - UnitConverter.GetTolerance()) / charWidth;
                                            // For example, spacing 1 and overlap -7 give spacing
                                            // -6. With spaceWidth 3, pendingWidth 0 and count 5,
                                            // charWidth is 3 and needed is just under 2, so remove
                                            // is 2. The loops below then cap it at the number of
                                            // trailing spaces.
                                            int remove = (needed <= count ? (int)Math.Ceiling(needed) : count);
                                            if (pending != null && pending.Length > 0)
                                            {
                                                // Count back from last char in section
                                                for (int index = count - 1; index >= count - remove; index--)
                                                {
                                                    if (pending[index] != ' ')
                                                    {
                                                        // Stops at the first non-space from the end, so only
                                                        // trailing spaces are ever removed.
                                                        remove = count - (index + 1);
                                                        break;
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                // Count back from last char in run
                                                for (int index = count - 1; index >= count - remove; index--)
                                                {
                                                    if (run.Text()[sectionStart + index] != ' ')
                                                    {
                                                        remove = count - (index + 1);
                                                        break;
                                                    }
                                                }
                                            }
                                            if (remove > 0)
                                            {
                                                // Removing every character empties the section;
                                                // setting sectionStart to the text length makes the
                                                // later flush write nothing from run text.
                                                if (remove >= count)
                                                {
                                                    if (pending != null) pending.Clear();
                                                    sectionStart = run.Text().Length;
                                                }
                                                else if (pending == null) { pending = new StringBuilder(run.Text(), sectionStart, count - remove, count - remove); }
                                                else if (pending.Length <= 0) { pending.Append(run.Text(), sectionStart, count - remove); }
                                                else
                                                {
                                                    pending.Remove(count - remove, remove);
                                                }
                                                // Gives back the width of the removed characters. In
                                                // the example above, spacing returns to 0 and
                                                // position is not moved further.
                                                spacing += remove * charWidth;
                                                if (spacing > 0) { position += spacing; }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        // Handles the space after the run's last character up to the adjusted end,
                        // using the run length as the section end index.
                        WriteGap(builder, canvas, style, ref pending, spaceWidth, offset, run.Text(), ref sectionStart, run.Text().Length, ref pendingWidth, position - lastPosition);

                        string text = null;
                        if (pending != null && pending.Length > 0)
                        {
                            text = pending.ToString();
                        }
                        else if (sectionStart < run.Text().Length)
                        {
                            text = run.Text().Substring(sectionStart, run.Text().Length - sectionStart);
                        }
                        if (text != null)
                        {
                            // Remaining text is written with its accumulated extra width spread
                            // evenly per character.
                            WriteGlyphs(builder, canvas, style, text, pendingWidth / text.Length, offset, false);
                        }
                    }
                    // The next run's gap starts from this run's bounds end, regardless of any
                    // trimming above.
                    previousEnd = run.End();

                    // After the last run of every line but the group's last, a separator element
                    // is added to canvas. Because this follows the skip test, a line whose last
                    // run is skipped gets none.
                    if (runIndex == line.Runs().Length - 1 && lineIndex < group.GetItems().Length - 1)
                    {
                        builder.CreateElementWithText(Document(), canvas, builder.CreateSpec(ManifestStrings.ResolveString(-42241481)), builder.CreateSpec(ManifestStrings.ResolveString(-42239072)));
                    }
                }
            }
        }
    }
    /// <summary>
    /// Handles the gap before the character at index. A gap of at most half a space is added to
    /// pendingWidth. Otherwise it becomes a rounded number of spaces, at most 2048, either appended
    /// to the current section or written as a separate space glyph.
    /// </summary>
    private void WriteGap(XmlBuilder builder, XmlElement parent, StyleKey style, ref StringBuilder pending, double spaceWidth, double offset, string text, ref int sectionStart, int index, ref double pendingWidth, double gap)
    {
        int count = 0;
        if (spaceWidth > 0 && gap > spaceWidth / 2) // Gap is wide enough for spaces
        {
            double ratio = gap / spaceWidth;
            // Math.Round uses banker's rounding, so ratio 2.5 gives 2 while 2.33 also gives 2.
            // Because the gap exceeds half a space, the ratio is above 0.5 and count is at least 1
            // here.
            count = ratio <= 2048 ? (int)Math.Round(ratio, 0) : 2048;
        }
        if (count <= 0)
        {
            pendingWidth += gap;
            return; // No spaces
        }

        // Split the gap into a number of spaces and spread
        // the remaining width over them.
        double extra = gap - spaceWidth * count;
        // For example, spaceWidth 3 and gap 7 give 2 spaces, extra 1 and 0.5 per space.
        double perSpace = extra / count;

        // If these spaces can be treated as regular spaces,
        // add them to the pending section.
        if ((pending != null && pending.Length > 0) || sectionStart < index)
        {
            // Spaces join the section only when their per-space extra matches the section's
            // average extra width within tolerance. The divisor is the pending length or the
            // untouched run-text length, and neither can be zero inside this branch.
            if (UnitConverter.IsWithinTolerance(perSpace - pendingWidth / ((pending != null && pending.Length > 0) ? pending.Length : index - sectionStart)))
            {
                if (pending == null)
                    pending = new StringBuilder(text, sectionStart, index - sectionStart, text.Length - sectionStart + count);
                else if (pending.Length <= 0)
                    pending.Append(text, sectionStart, index - sectionStart);
                pending.Append(' ', count);
                // Only the excess over whole spaces is added, because the spaces themselves now
                // carry spaceWidth each.
                pendingWidth += extra;
                return;
            }
        }

        // Something different about this next text section, end the existing
        // one and start a new one.
        string section = null;
        if (pending != null && pending.Length > 0)
        {
            section = pending.ToString();
        }
        else if (sectionStart < index)
        {
            section = text.Substring(sectionStart, index - sectionStart);
        }
        if (section != null)
        {
            WriteGlyphs(builder, canvas, style, section, pendingWidth / section.Length, offset, false);
            if (pending != null)
                pending.Clear();
            // The next section begins at index in run text; pending is cleared so it is rebuilt
            // from there if needed.
            sectionStart = index;
        }
        string spaces = new string(' ', count);
        // Spaces written on their own get offset 0 and their own per-space spacing, and
        // pendingWidth restarts from zero for the next section.
        WriteGlyphs(builder, canvas, style, spaces, perSpace, 0, false);
        pendingWidth = 0;
    }
    /// <summary>
    /// A visible object gets its own canvas and path in the container, clipped to its margins and
    /// with no padding. Its glyph is placed in that new canvas. An object that is not visible goes
    /// into the given parent instead, and the object then writes its content into that glyph
    /// element.
    /// </summary>
    private void WriteObject(XmlBuilder builder, ref LayoutContainer.LayoutHeader header, TextLine.InlineObject item, XmlElement parent)
    {
        if (item.IsVisible())
        {
            parent = builder.CreateElement(Document(), Container(), builder.CreateSpec(ManifestStrings.ResolveString(-42239463)));
            XmlElement objectPath = builder.CreateElement(Document(), parent, builder.CreateSpec(ManifestStrings.ResolveString(-42238755)));

            // Passes the object's left, top, right and bottom margins as the clip's left, top,
            // width and height.
            WriteClip(builder, objectPath, item.Left(), item.Top(), item.Right(), item.Bottom());
            WriteCanvasPath(builder, ref header, parent, objectPath, 0, true, false);
        }
        XmlElement glyphs = builder.CreateElement(Document(), parent, builder.CreateSpec(ManifestStrings.ResolveString(-42239465)));
        XmlElement style = builder.CreateElement(Document(), glyphs, builder.CreateSpec(ManifestStrings.ResolveString(-42239379)));
        builder.CreateElement(Document(), style, builder.CreateSpec(ManifestStrings.ResolveString(-42239367)));
        item.WriteTo(glyphs);
    }
    /// <summary>
    /// Returns null only for an empty string. Null text yields a glyph element with optional style
    /// and an optional marker, which page padding and indicators rely on. The style child gains
    /// spacing, font scale, offset, alignment and overflow elements only when each applies.
    /// </summary>
    private XmlElement WriteGlyphs(XmlBuilder builder, XmlElement parent, StyleKey style, string text, double spacing, double offset, bool writeMarker)
    {
        if (text != null && text.Length == 0)
        {
            return null;            // Empty content not allowed
        }

        XmlElement glyphs = builder.CreateElement(Document(), parent, builder.CreateSpec(ManifestStrings.ResolveString(-42239465)));

        if (style != null)
        {
            // Set characteristics
            XmlElement element = WriteStyle(builder, glyphs, style);
            if (spacing != 0)
            {
                long twips = UnitConverter.ToTwips(spacing);
                // Spacing that rounds to zero twips adds no element.
                if (twips != 0)
                {
                    builder.CreateElementWithAttributes(Document(), element, builder.CreateSpec(ManifestStrings.ResolveString(-42238616)), new XmlBuilder.XmlNodeSpec[]
                    {
                        builder.CreateSpec(ManifestStrings.ResolveString(-42239165), InvariantNumbers.FormatNumber(twips))
                    });
                }
            }
            if (style.RunInfo() != null && style.RunInfo().FontScale() != 1)
            {
                // Font scale is written as a percentage, so 0.8 is written as 80; a scale of
                // exactly 1 adds nothing.
                builder.CreateElementWithAttributes(Document(), element, builder.CreateSpec(ManifestStrings.ResolveString(-42238072)), new XmlBuilder.XmlNodeSpec[]
                {
                    builder.CreateSpec(ManifestStrings.ResolveString(-42239165), InvariantNumbers.FormatNumber(style.RunInfo().FontScale() * 100))
                });
            }
            if (offset != 0)
            {
                builder.CreateElementWithAttributes(Document(), element, builder.CreateSpec(ManifestStrings.ResolveString(-42241534)), new XmlBuilder.XmlNodeSpec[]
                {
                    builder.CreateSpec(ManifestStrings.ResolveString(-42239165), InvariantNumbers.FormatNumber(UnitConverter.ToHalfPoints(offset)))
                });
            }
            // Written only for runs that are end-aligned and not start-aligned.
            if (style.RunInfo() != null && style.RunInfo().IsEndAligned() && !style.RunInfo().IsStartAligned())
            {
                builder.CreateElementWithAttributes(Document(), element, builder.CreateSpec(ManifestStrings.ResolveString(-42241517)), new XmlBuilder.XmlNodeSpec[]
                {
                    builder.CreateSpec(ManifestStrings.ResolveString(-42239165), ManifestStrings.ResolveString(-42061333))
                });
            }
            if (style.RunInfo() != null && style.RunInfo().IsOverflowing())
            {
                builder.CreateElementWithAttributes(Document(), element, builder.CreateSpec(ManifestStrings.ResolveString(-42241437)), new XmlBuilder.XmlNodeSpec[]
                {
                    builder.CreateSpec(ManifestStrings.ResolveString(-42239165), ManifestStrings.ResolveString(-42045803)),
                });
                builder.CreateElementWithAttributes(Document(), element, builder.CreateSpec(ManifestStrings.ResolveString(-42241415)), new XmlBuilder.XmlNodeSpec[]
                {
                    builder.CreateSpec(ManifestStrings.ResolveString(-42239165), ManifestStrings.ResolveString(-42045803))
                });
            }
        }

        if (text != null)
        {
            text = FixCharacters(text, style);
            XmlElement content = builder.CreateElementWithText(Document(), glyphs, builder.CreateSpec(ManifestStrings.ResolveString(-42239072)), builder.CreateSpec(ManifestStrings.ResolveString(-42239072), text));
            // The attribute is added when the text contains a space, newline or tab; the emptiness
            // test cannot pass, because empty text returned earlier and FixCharacters keeps the
            // length.
            if (text.Length == 0 || text.IndexOfAny(new char[] { ' ', '\n', '\t' }) >= 0)
                content.SetAttributeNode(builder.CreateAttribute(Document(), ManifestStrings.ResolveString(-42039295), ManifestStrings.ResolveString(-42241419), ManifestStrings.ResolveString(-42239090)));
        }
        else if (writeMarker)
        {
            builder.CreateElement(Document(), glyphs, builder.CreateSpec(ManifestStrings.ResolveString(-42241489)));
        }
        return glyphs;
    }
    /// <summary>
    /// Swaps the bullet for a middle dot when the family name equals or contains specific names;
    /// the text length does not change.
    /// </summary>
    private string FixCharacters(string text, StyleKey style)
    {
        if (style.FamilyName() == ManifestStrings.ResolveString(-42175117) || style.FamilyName().Contains(ManifestStrings.ResolveString(-42241376)))
        {
            text = text.Replace('•', '·');
        }
        return text;
    }
    /// <summary>
    /// Only the first layout can have a positive LeadingBlank. The blank is split into pads of one
    /// average line height, and the remainder is folded into the last pad. A blank of 50 with
    /// average 20 gives pads of 20 and 30. A blank of 15 gives count 1, remainder -5 and one pad of
    /// 15.
    /// </summary>
    private void WriteLeadingPad(XmlBuilder builder, ref LayoutContainer.LayoutHeader header)
    {
        if (HasNoContent())
        {
            return;
        }
        double blank = Math.Max(0, LeadingBlank());
        if (blank > 0)
        {
            // If the leading blank is long, split it into several pad sections
            int count = blank > AverageLineHeight() ? (int)(blank / AverageLineHeight()) : 1;
            double remainder = blank > AverageLineHeight() ? blank % AverageLineHeight() : blank - AverageLineHeight();
            for (int i = 0; i < count; i++)
            {
                WritePaddingCanvas(builder, ref header, i == count - 1 ? AverageLineHeight() + remainder : AverageLineHeight());
            }
            // Recorded so WriteBlockPosition does not count this blank a second time.
            leadingPad = blank;
            // Reset so OutputElement points at the content path after leading pads.
            paddingPath = null;
        }
    }
    /// <summary>
    /// Uses the same splitting as the leading pad. It is skipped for the last layout and whenever
    /// WriteBlockPosition did not move any trailing blank into trailingPad.
    /// </summary>
    private void WriteTrailingPad(XmlBuilder builder, ref LayoutContainer.LayoutHeader header)
    {
        if (HasNoContent() || IsLastLayout())
        {
            return;
        }
        if (trailingPad > 0)
        {
            // If the trailing blank is long, split it into several pad sections
            int count = trailingPad > AverageLineHeight() ? (int)(trailingPad / AverageLineHeight()) : 1;
            double remainder = trailingPad > AverageLineHeight() ? trailingPad % AverageLineHeight() : trailingPad - AverageLineHeight();
            for (int i = 0; i < count; i++)
            {
                WritePaddingCanvas(builder, ref header, i == count - 1 ? AverageLineHeight() + remainder : AverageLineHeight());
            }
        }
    }

    /// <summary>
    /// Page padding applies only to the first writer in the chain, with content, a non-zero section
    /// index, and padding not yet written.
    /// </summary>
    private bool NeedsPagePadding()
    {
        return (!HasNoContent() && IsFirstLayout() && group.GetCount() > 0 && !paddingWritten);
    }
    /// <summary>
    /// Writes one bare glyph element with the default style, then one child per step until
    /// header.Offset reaches the group count. With Offset 1 and count 3, it writes two children and
    /// leaves Offset at 3. The header is passed by reference, so the caller's counter advances.
    /// </summary>
    private void WritePagePadding(XmlBuilder builder, ref LayoutContainer.LayoutHeader header, XmlElement parent)
    {
        if (paddingWritten)
        {
            return;
        }
        XmlElement glyphs = WriteGlyphs(builder, parent, defaultStyle, null, 0, 0, false);
        while (header.Offset < group.GetCount())
        {
            builder.CreateElementWithAttributes(Document(), glyphs, builder.CreateSpec(ManifestStrings.ResolveString(-42241481)), new XmlBuilder.XmlNodeSpec[]
            {
                builder.CreateSpec(ManifestStrings.ResolveString(-42241358), ManifestStrings.ResolveString(-42241393))
            });
            header.Offset++;
        }
        paddingWritten = true;
    }
    /// <summary>
    /// Fills the path's position element. A negative leading value is added to trailing. A negative
    /// trailing value shrinks the width and lowers expansion by at most the full width. A trailing
    /// blank larger than the width moves to trailingPad. The per-line size is the remaining width
    /// divided by the line count.
    /// </summary>
    private void WriteBlockPosition(XmlBuilder builder, ref double expansion)
    {
        builder.CreateElementWithAttributes(Document(), path, builder.CreateSpec(ManifestStrings.ResolveString(-42238679)), new XmlBuilder.XmlNodeSpec[]
        {
            builder.CreateSpec(ManifestStrings.ResolveString(-42239165), ManifestStrings.ResolveString(-42046743))
        });
        builder.CreateElementWithAttributes(Document(), path, builder.CreateSpec(ManifestStrings.ResolveString(-42238659)), new XmlBuilder.XmlNodeSpec[]
        {
            builder.CreateSpec(ManifestStrings.ResolveString(-42239165), ManifestStrings.ResolveString(-42046743))
        });
        builder.CreateElementWithAttributes(Document(), path, builder.CreateSpec(ManifestStrings.ResolveString(-42238719)), new XmlBuilder.XmlNodeSpec[]
        {
            builder.CreateSpec(ManifestStrings.ResolveString(-42239165), ManifestStrings.ResolveString(-42046743))
        });

        XmlElement position = builder.CreateElement(Document(), path, builder.CreateSpec(ManifestStrings.ResolveString(-42238616)));

        double width = TotalWidth();
        if (!HasNoContent())
        {
            // The last layout reserves no trailing space.
            double trailing = (IsLastLayout() ? 0 : TrailingBlank());
            double leading = LeadingBlank() - leadingPad;           // Blank leading
            if (leading < 0)
            {
                // For example, a LeadingBlank of -10 becomes leading 0 and trailing reduced by 10.
                trailing += leading;
                leading = 0;
            }
            if (trailing < 0)
            {
                // Block is too wide for the page.
                expansion += (width + trailing >= 0 ? trailing : -width);
                width = Math.Max(0, width + trailing);           // Shrink the block
                trailing = 0;
            }
            // For example, trailing 250 against width 100 moves 250 into trailingPad and writes 0
            // here.
            if (trailing > width)
            {
                trailingPad = trailing;
                trailing = 0;
            }

            position.SetAttributeNode(builder.CreateAttribute(Document(), ManifestStrings.ResolveString(-42238600), InvariantNumbers.FormatNumber(UnitConverter.ToUnsignedTwips(leading))));
            position.SetAttributeNode(builder.CreateAttribute(Document(), ManifestStrings.ResolveString(-42238645), InvariantNumbers.FormatNumber(UnitConverter.ToUnsignedTwips(trailing))));
        }
        // Signed twips of the average width per line, or 0 for an empty group.
        position.SetAttributeNode(builder.CreateAttribute(Document(), ManifestStrings.ResolveString(-42238651), InvariantNumbers.FormatNumber(UnitConverter.ToTwips(lines.Length == 0 ? 0 : width / lines.Length))));

        position.SetAttributeNode(builder.CreateAttribute(Document(), ManifestStrings.ResolveString(-42238634), ManifestStrings.ResolveString(-42238553)));
    }
    /// <summary>
    /// Without an offset only a line break is written. Otherwise it writes the distance from the
    /// column's left edge to the smallest line Left, then the break. For example, 90 against a
    /// column left of 72 writes ToTwips(18).
    /// </summary>
    private void WriteOffset(XmlBuilder builder, XmlElement target, bool noOffset)
    {
        if (noOffset)
        {
            WriteBreak(builder, target, ItemGroup.BreakKind.Line);
            return;
        }
        // The column is chosen by the group count, the same index WriteIndicators uses.
        XRect2 column = exporter.GetDrawingContext().GetColumns()[group.GetCount()];
        double offset = MinTop() - column.Left;
        builder.CreateElementWithAttributes(Document(), target, builder.CreateSpec(ManifestStrings.ResolveString(-42241384)), new XmlBuilder.XmlNodeSpec[]
        {
            builder.CreateSpec(ManifestStrings.ResolveString(-42238925), InvariantNumbers.FormatNumber(UnitConverter.ToTwips(offset)))
        });
        WriteBreak(builder, target, ItemGroup.BreakKind.Line);
    }
    /// <summary>
    /// None writes nothing, and each other kind writes one break element with its own attribute
    /// value; this file only passes Line.
    /// </summary>
    private void WriteBreak(XmlBuilder builder, XmlElement target, ItemGroup.BreakKind kind)
    {
        if (kind != ItemGroup.BreakKind.None)
        {
            XmlElement element = builder.CreateElement(Document(), target, builder.CreateSpec(ManifestStrings.ResolveString(-42241388)));

            switch (kind)
            {
                case ItemGroup.BreakKind.Line:
                    element.SetAttributeNode(builder.CreateAttribute(Document(), ManifestStrings.ResolveString(-42239165), ManifestStrings.ResolveString(-42042246)));
                    break;
                case ItemGroup.BreakKind.Column:
                    element.SetAttributeNode(builder.CreateAttribute(Document(), ManifestStrings.ResolveString(-42239165), ManifestStrings.ResolveString(-42042289)));
                    break;
                case ItemGroup.BreakKind.Page:
                    element.SetAttributeNode(builder.CreateAttribute(Document(), ManifestStrings.ResolveString(-42239165), ManifestStrings.ResolveString(-42057009)));
                    break;
                case ItemGroup.BreakKind.Section:
                    element.SetAttributeNode(builder.CreateAttribute(Document(), ManifestStrings.ResolveString(-42239165), ManifestStrings.ResolveString(-42241309)));
                    break;
            }
        }
    }
    /// <summary>
    /// Writes the default style onto path only when the first line has a run, which is exactly when
    /// defaultStyle was built from a real run.
    /// </summary>
    private void WriteFirstRunStyle(XmlBuilder builder)
    {
        if (lines.Length == 0 || lines[0].Runs() == null || lines[0].Runs().Length == 0)
        {
            return;
        }
        WriteStyleCore(builder, path, defaultStyle);
    }
    private XmlElement WriteStyle(XmlBuilder builder, XmlElement target, StyleKey style)
    {
        return WriteStyleCore(builder, target, style);
    }
    /// <summary>
    /// Always creates and returns the style element; a null style leaves it empty. Otherwise it
    /// writes the family name three times, the font name, and the size in half points twice, then
    /// adds two optional pairs that depend on the run's metrics.
    /// </summary>
    private XmlElement WriteStyleCore(XmlBuilder builder, XmlElement target, StyleKey style)
    {
        XmlElement element = builder.CreateElement(Document(), target, builder.CreateSpec(ManifestStrings.ResolveString(-42239379)));

        if (style == null)
            return element;

        builder.CreateElementWithAttributes(Document(), element, builder.CreateSpec(ManifestStrings.ResolveString(-42241282)), new XmlBuilder.XmlNodeSpec[]
        {
            builder.CreateSpec(ManifestStrings.ResolveString(-42241335), style.FamilyName()),
            builder.CreateSpec(ManifestStrings.ResolveString(-42241317), style.FamilyName()),
            builder.CreateSpec(ManifestStrings.ResolveString(-42241323), style.FamilyName())
        });
        builder.CreateElementWithAttributes(Document(), element, builder.CreateSpec(ManifestStrings.ResolveString(-42241248)), new XmlBuilder.XmlNodeSpec[]
        {
            builder.CreateSpec(ManifestStrings.ResolveString(-42239165), style.FontName())
        });
        // A run-less StyleKey has Scale 1, so its size is ToHalfPoints(1).
        long size = UnitConverter.ToHalfPoints(style.Scale());
        builder.CreateElementWithAttributes(Document(), element, builder.CreateSpec(ManifestStrings.ResolveString(-42239116)), new XmlBuilder.XmlNodeSpec[]
        {
            builder.CreateSpec(ManifestStrings.ResolveString(-42239165), InvariantNumbers.FormatNumber(size))
        });
        builder.CreateElementWithAttributes(Document(), element, builder.CreateSpec(ManifestStrings.ResolveString(-42239145)), new XmlBuilder.XmlNodeSpec[]
        {
            builder.CreateSpec(ManifestStrings.ResolveString(-42239165), InvariantNumbers.FormatNumber(size))
        });
        // A default style built without a run has no run metrics, so it writes neither pair.
        if (style.RunInfo() != null && style.RunInfo().Metric().IsEmbedded() && style.RunInfo().Metric().HasWidths())
        {
            builder.CreateElementWithAttributes(Document(), element, builder.CreateSpec(ManifestStrings.ResolveString(-42241230)), new XmlBuilder.XmlNodeSpec[]
            {
                builder.CreateSpec(ManifestStrings.ResolveString(-42239165), ManifestStrings.ResolveString(-42045803))
            });
            builder.CreateElementWithAttributes(Document(), element, builder.CreateSpec(ManifestStrings.ResolveString(-42241272)), new XmlBuilder.XmlNodeSpec[]
            {
                builder.CreateSpec(ManifestStrings.ResolveString(-42239165), ManifestStrings.ResolveString(-42045803))
            });
        }
        // These are the same element specs as the overflow pair added in WriteGlyphs.
        if (style.RunInfo() != null && style.RunInfo().Metric().IsFixedPitch() && style.RunInfo().Metric().HasWidths())
        {
            builder.CreateElementWithAttributes(Document(), element, builder.CreateSpec(ManifestStrings.ResolveString(-42241437)), new XmlBuilder.XmlNodeSpec[]
            {
                builder.CreateSpec(ManifestStrings.ResolveString(-42239165), ManifestStrings.ResolveString(-42045803))
            });
            builder.CreateElementWithAttributes(Document(), element, builder.CreateSpec(ManifestStrings.ResolveString(-42241415)), new XmlBuilder.XmlNodeSpec[]
            {
                builder.CreateSpec(ManifestStrings.ResolveString(-42239165), ManifestStrings.ResolveString(-42045803))
            });
        }
        return element;
    }
    #endregion
    #region reports
    /// <summary>
    /// Null until WriteHeader has run.
    /// </summary>
    public XmlElement ContentElement()
    {
        return path;
    }
    private bool IsLastLayout()
    {
        return (NextLayout() == null);
    }
    private bool IsFirstLayout()
    {
        return (PreviousLayout() == null);
    }
    /// <summary>
    /// Top of the first line, that is its smallest baseline minus ascent, or 0 for an empty group.
    /// </summary>
    public double StartPosition()
    {
        TextLine first = (lines.Length != 0) ? lines[0] : null;
        if (first != null)
        {
            return first.Top();
        }
        return 0;
    }
    /// <summary>
    /// Includes trailingPad, so the result changes after WriteBlockPosition has run.
    /// </summary>
    public double EndPosition()
    {
        TextLine last = (lines.Length != 0) ? lines[lines.Length - 1] : null;
        if (last != null)
        {
            return last.Span() + trailingPad;
        }
        return trailingPad;
    }
    /// <summary>
    /// Smallest line Left, starting from the page width, so an empty group returns the page width.
    /// A line without runs keeps Left 0 and pulls the minimum down to 0.
    /// </summary>
    public double MinTop()
    {
        double min = exporter.GetDrawingContext().GetPageWidth();
        foreach (TextLine line in lines)
        {
            if (min > line.Left())
            {
                min = line.Left();
            }
        }
        return min;
    }
    /// <summary>
    /// Largest line Right, or 0 when there are no lines.
    /// </summary>
    public double MaxBottom()
    {
        double max = 0;
        foreach (TextLine line in lines)
        {
            if (max < line.Right())
            {
                max = line.Right();
            }
        }
        return max;
    }
    /// <summary>
    /// Same scan as MinTop and MaxBottom combined; with no lines it returns zero minus the page
    /// width.
    /// </summary>
    public double Height()
    {
        double min = exporter.GetDrawingContext().GetPageWidth();
        double max = 0;
        foreach (TextLine line in lines)
        {
            if (min > line.Left())
            {
                min = line.Left();
            }
            if (max < line.Right())
            {
                max = line.Right();
            }
        }
        return max - min;
    }
    /// <summary>
    /// Distance from the first line's Top to the last line's Span; used as the block's extent in
    /// pad and position calculations.
    /// </summary>
    public double TotalWidth()
    {
        if (lines.Length == 0)
        {
            return 0;
        }
        return lines[lines.Length - 1].Span() - lines[0].Top();
    }
    /// <summary>
    /// The group count, also used as the column index and the page padding target.
    /// </summary>
    public int SectionIndex()
    {
        return group.GetCount();
    }
    /// <summary>
    /// Zero for any writer with a predecessor. Otherwise it is the start position minus the top
    /// padding, which may be negative.
    /// </summary>
    private double LeadingBlank()
    {
        if (PreviousLayout() != null)
        {
            return 0;
        }
        return StartPosition() - exporter.GetDrawingContext().GetPaddingTop();
    }
    /// <summary>
    /// Space from the last line's Span to the next writer's start, or else to the page height less
    /// the bottom padding. With page height 792, end 700 and padding 72, this is 20.
    /// </summary>
    private double TrailingBlank()
    {
        TextLine last = (lines.Length != 0) ? lines[lines.Length - 1] : null;
        double end = (last != null) ? last.Span() : 0;
        if (NextLayout() != null)
        {
            return NextLayout().StartPosition() - end;
        }
        return Layout().GetPageHeight() - end - exporter.GetDrawingContext().GetPaddingBottom();
    }
    /// <summary>
    /// TotalWidth divided by the line count; the pad loops split blanks into pieces of this size.
    /// </summary>
    public double AverageLineHeight()
    {
        if (lines.Length != 0)
        {
            return TotalWidth() / lines.Length;
        }
        return 0;
    }
    /// <summary>
    /// False when no group was given.
    /// </summary>
    public bool HasNoContent()
    {
        return (group != null && group.GetFlag());
    }
    /// <summary>
    /// The last pad path when one is still recorded, otherwise the content path.
    /// </summary>
    public XmlElement OutputElement()
    {
        return paddingPath != null ? paddingPath : ContentElement();
    }
    public LineLayoutWriter<T0, T1> PreviousLayout()
    {
        return previous;
    }
    /// <summary>
    /// Sets only this side of the link; the caller must also set the neighbour's matching link.
    /// </summary>
    public void SetPreviousLayout(LineLayoutWriter<T0, T1> layout)
    {
        previous = layout;
    }
    public LineLayoutWriter<T0, T1> NextLayout()
    {
        return next;
    }
    public void SetNextLayout(LineLayoutWriter<T0, T1> layout)
    {
        next = layout;
    }
    private XmlDocument Document()
    {
        return exporter.GetDocument();
    }
    private PageLayoutBuilder Layout()
    {
        return exporter.GetDrawingContext();
    }
    private PackageExporter<T0, T1> Exporter()
    {
        return exporter;
    }
    private XmlElement Container()
    {
        return exporter.GetContainer();
    }
    #endregion
    #region TextLine - Single line of runs and inline objects
    /// <summary>
    /// One group item as a line. Each context becomes a LineRun, each source becomes an
    /// InlineObject, and the bounds are the union of the run bounds.
    /// </summary>
    private sealed class TextLine : IDisposable
    {
        private LineRun[] runs;
        private InlineObject[] objects;
        private ArrayPair source;
        private LineLayoutWriter<T0, T1> owner;
        private double left, right, extent, span, top;
        #region build
        public TextLine(ArrayPair source, LineLayoutWriter<T0, T1> owner)
        {
            this.source = source;
            this.owner = owner;

            if (source.GetContexts() != null && source.GetContexts().Length > 0)
            {
                runs = new LineRun[source.GetContexts().Length];
                for (int i = 0; i < runs.Length; i++)
                {
                    // Each context is resolved by its colour space name. A missing snapshot entry
                    // throws, so a line is either fully built or not built at all.
                    SnapshotReference snapshot = owner.Exporter().FindEntry(source.GetContexts()[i].GetColorSpaceName()) as SnapshotReference;
                    if (snapshot != null)
                    {
                        runs[i] = new LineRun(snapshot,
                            source.GetContexts()[i],
                            owner.Exporter().FindRegion(source.GetContexts()[i].GetColorSpaceName()),
                            owner.Layout().GetTransform(),
                            owner.Layout().GetPageHeight()
                            );
                    }
                    else
                    {
                        throw WebAlvetor.ImageGlue.Internal.IGException.Create(ManifestStrings.ResolveString(-42238745));
                    }
                }
                // Runs only when the line has runs; otherwise all bounds stay 0.
                ComputeBounds();
            }
            if (source.GetSources() != null && source.GetSources().Length > 0)
            {
                objects = new InlineObject[source.GetSources().Length];
                for (int i = 0; i < objects.Length; i++)
                {
                    objects[i] = new InlineObject(source.GetSources()[i].DocumentName(), owner.Exporter());
                }
            }
        }
        #endregion
        #region IDisposable
        public void Dispose()
        {
            ArrayDisposer.DisposeAll<LineRun>(runs);
        }
        #endregion
        #region summary rect
        /// <summary>
        /// Left and right are the smallest run start and largest run end. Top is the smallest
        /// baseline minus ascent, span the largest baseline minus descent, and extent the largest
        /// baseline. For example, baseline 700 with AscentSize 10 and DescentSize -3 gives top 690
        /// and span 703.
        /// </summary>
        private void ComputeBounds()
        {
            left = owner.Layout().GetPageWidth();
            right = 0;
            top = owner.Layout().GetPageHeight();
            span = 0;
            extent = 0;
            for (int i = 0; i < runs.Length; i++)
            {
                if (left > runs[i].Start())
                {
                    left = runs[i].Start();
                }
                if (right < runs[i].End())
                {
                    right = runs[i].End();
                }
                double runTop = runs[i].Baseline() - runs[i].AscentSize();
                double runBottom = runs[i].Baseline() - runs[i].DescentSize();
                if (top > runTop)
                {
                    top = runTop;
                }
                if (span < runBottom)
                {
                    span = runBottom;
                }
                if (extent < runs[i].Baseline())
                {
                    extent = runs[i].Baseline();
                }
            }
        }
        #endregion
        #region reports
        public double Left()
        {
            return left;
        }
        public double Right()
        {
            return right;
        }
        public double Extent()
        {
            return extent;
        }
        public double Top()
        {
            return top;
        }
        public double Span()
        {
            return span;
        }
        public LineRun[] Runs()
        {
            return runs;
        }
        public InlineObject[] Objects()
        {
            return objects;
        }
        #endregion

        /// <summary>
        /// One run of text. Its matrix is the snapshot's pixel buffer matrix followed by the layout
        /// transform, and its bounds come from the summed character weights and the font metrics.
        /// </summary>
        internal sealed class LineRun : IDisposable
        {
            private SnapshotReference snapshot;
            private PairStoreResultBase<T0, T1> style;
            private ShadingInfo shading;
            private Bounds3 bounds;
            private AffineMatrix3 matrix;
            private double length, pageHeight, scale;

            public LineRun(SnapshotReference snapshot, ShadingInfo shading, PairStoreResultBase<T0, T1> style, AffineMatrix3 transform, double pageHeight)
            {
                this.pageHeight = pageHeight;
                this.snapshot = snapshot;
                this.shading = shading;
                this.style = style;

                matrix = new AffineMatrix3(snapshot.GetSnapshot().GetPixelBuffer().NativeMatrix, snapshot.GetSnapshot().GetPixelBuffer());
                matrix.Append(transform);
                ComputeBounds();
            }
            #region IDisposable
            public void Dispose()
            {
            }
            #endregion

            /// <summary>
            /// Sums the A weights over the characters and subtracts any B offsets, then divides by
            /// 100. For example, A {500, 600} with B {20} gives (500 - 20 + 600) / 100 = 10.8.
            /// </summary>
            private void ComputeLength()
            {
                double[] offsets = snapshot.GetSnapshot().GetWeightsB();

                length = 0;
                for (int i = 0; i < CharCount(); i++)
                {
                    if (offsets != null && i < offsets.Length)
                    {
                        length -= offsets[i];
                    }
                    length += snapshot.GetSnapshot().GetWeightsA()[i];
                }
                length = length / 100.0;
            }
            private void ComputeBounds()
            {
                ComputeLength();
                double baseLength = length;
                // Cross size uses the raw metric values, without Scale, and vertical runs swap
                // which axis gets the length.
                double crossLength = Math.Abs(Metric().GetStemV()) + Math.Abs(Metric().GetXMin());
                if (IsVertical())
                {
                    matrix.GetBounds(0, 0, baseLength, crossLength, out bounds.X, out bounds.Y, out bounds.Width, out bounds.Height);
                }
                else
                {
                    matrix.GetBounds(0, 0, crossLength, baseLength, out bounds.X, out bounds.Y, out bounds.Width, out bounds.Height);
                }
            }
            public string Text()
            {
                return snapshot.GetSnapshot().GetName();
            }
            public int CharCount()
            {
                return snapshot.GetSnapshot().GetWeightsA().Length;
            }
            public double FontScale()
            {
                return snapshot.GetSnapshot().GetMarginRight();
            }
            internal bool IsStartAligned()
            {
                return snapshot.GetSnapshot().HasMask();
            }
            internal bool IsEndAligned()
            {
                return snapshot.GetSnapshot().HasInvert();
            }
            internal bool IsHidden()
            {
                return snapshot.GetSnapshot().IsNone();
            }
            public double Start()
            {
                return bounds.X;
            }
            public double End()
            {
                return bounds.X + bounds.Width;
            }
            public double Baseline()
            {
                // With a positive page height, the coordinate is flipped against it: page height
                // 792 and X 100 give 692. Vertical runs use Y instead of X.
                return (pageHeight > 0 ? pageHeight - (IsVertical() ? bounds.Y : bounds.X) : (IsVertical() ? bounds.Y : bounds.X));
            }
            public bool IsVertical()
            {
                return shading.GetShadingKind() == ShadingInfo.ShadingKind.Vertical;
            }
            public double ItalicOffset()
            {
                return Metric().GetXMin() * Scale();
            }
            public double LeftOffset()
            {
                return Metric().GetStemV() * Scale();
            }
            public double DescentSize()
            {
                return Metric().GetXMax() * Scale();
            }
            public double AscentSize()
            {
                return Metric().GetYMin() * Scale();
            }
            public double UnderlineOffset()
            {
                return Metric().GetItalicAngle() * Scale();
            }
            public double StrikeOffset()
            {
                return Metric().GetYMax() * Scale();
            }
            public double CharAdvance(int index)
            {
                return shading.GetCoefficients()[index] * Scale();
            }
            public bool IsOverflowing()
            {
                // True when M11 is positive and M21 exceeds 0.2 of it; M11 1 with M21 0.25 gives
                // true.
                return matrix.M11 > 0 && matrix.M21 / matrix.M11 > 0.2;
            }
            /// <summary>
            /// Difference between the recorded weight in hundredths and the glyph coefficient,
            /// scaled. Weight 600, coefficient 5.5 and scale 2 give (6 - 5.5) * 2 = 1. Indexes
            /// outside the weight array throw.
            /// </summary>
            public double Spacing(int index)
            {
                if (index < 0 || index >= CharCount())
                {
                    throw new ArgumentOutOfRangeException(ManifestStrings.ResolveString(-42238744));
                }
                return (snapshot.GetSnapshot().GetWeightsA()[index] / 100.0 - shading.GetCoefficients()[index]) * Scale();
            }
            /// <summary>
            /// Negated B offset in hundredths, scaled; offset 20 at scale 10 gives -2, and indexes
            /// past the array give 0.
            /// </summary>
            public double Kerning(int index)
            {
                double[] offsets = snapshot.GetSnapshot().GetWeightsB();
                if (offsets != null && index < offsets.Length)
                {
                    return -offsets[index] / 100.0 * Scale();
                }
                return 0;
            }

            /// <summary>
            /// Cached after the first positive result from the matrix; a zero or negative scale is
            /// recomputed on every call.
            /// </summary>
            public double Scale()
            {
                if (scale > 0)
                {
                    return scale;
                }
                else
                {
                    scale = matrix.GetScaleY();
                    return scale;
                }
            }
            public double Margin()
            {
                return Metric().GetAscent() * Scale();
            }
            public double MinGap()
            {
                return Metric().GetDescent() * Scale();
            }
            public double Gap()
            {
                return Metric().GetCapHeight() * Scale();
            }
            public PairStoreResultBase<T0, T1> Style()
            {
                return style;
            }
            public FontDescriptor Metric()
            {
                return style.GetLabelText();
            }
        }
        /// <summary>
        /// One inline object resolved by name to an element writer. A missing entry throws. The key
        /// and region are stored, and the name is applied at build time when the element is ready
        /// and again before writing.
        /// </summary>
        internal sealed class InlineObject
        {
            private ElementWriter<T0, T1> element;
            private PairStoreResultBase<T0, T1> style;
            private string key;
            public InlineObject(string name, PackageExporter<T0, T1> exporter)
            {
                element = exporter.FindEntry(name) as ElementWriter<T0, T1>;
                if (element != null)
                {
                    key = exporter.ExtractKey(name);
                    style = exporter.FindRegion(name);
                    if (element.IsReady())
                    {
                        element.SetName(key);
                    }
                }
                else
                {
                    throw WebAlvetor.ImageGlue.Internal.IGException.Create(ManifestStrings.ResolveString(-42238797));
                }
            }
            public void WriteTo(XmlElement target)
            {
                element.SetName(key);
                element.LoadElement(target);
            }
            public double Left()
            {
                return element.GetMarginLeft();
            }
            public double Top()
            {
                return element.GetMarginTop();
            }
            public double Right()
            {
                return element.GetMarginRight();
            }
            public double Bottom()
            {
                return element.GetMarginBottom();
            }
            public bool IsVisible()
            {
                return element.IsReady();
            }
            public ElementWriter<T0, T1> Inner()
            {
                return element;
            }
            public PairStoreResultBase<T0, T1> StyleInfo()
            {
                return style;
            }
        }
    }
    #endregion
    #region StyleKey - Font and run attributes
    /// <summary>
    /// Font and run attributes for a glyph element. With a run it uses that run's style; without
    /// one it uses the exporter's shared region and scale 1. Two keys compare equal when their
    /// styles' digests match.
    /// </summary>
    private sealed class StyleKey
    {
        private readonly PackageExporter<T0, T1> exporter;
        private TextLine.LineRun run;
        private PairStoreResultBase<T0, T1> style;
        public StyleKey(TextLine.LineRun run, PackageExporter<T0, T1> exporter)
        {
            this.exporter = exporter;
            if (run != null)
            {
                this.run = run;
                style = this.run.Style();
            }
            else
            {
                style = exporter.GetOrAddRegion();
            }
        }
        /// <summary>
        /// The argument must be a StyleKey; any other type fails the cast.
        /// </summary>
        public override bool Equals(object obj)
        {
            StyleKey other = (StyleKey)obj;
            return style.GetDigest() == other.style.GetDigest();
        }
        public override int GetHashCode()
        {
            return style.GetHashCode();
        }
        /// <summary>
        /// A run-backed key uses the primary item for start-aligned runs and the secondary item
        /// otherwise.
        /// </summary>
        public string FontName()
        {
            // A StyleKey made without a run takes the primary item.
            return InvariantNumbers.FormatTriple(run == null || run.IsStartAligned() ? style.GetPrimaryItem() : style.GetSecondaryItem());
        }
        public string FamilyName()
        {
            // The family name is whatever unique name the anchor writer assigns to the style's
            // label text.
            return exporter.GetAnchorWriter().GetUniqueName(style.GetLabelText());
        }
        public double Scale()
        {
            if (run == null)
            {
                return 1;
            }
            return run.Scale();
        }
        public TextLine.LineRun RunInfo()
        {
            return run;
        }
    }
    #endregion
}

using System;
using System.Collections.Generic;

internal struct ImageSearchState
{
    public RecordList options;
    public ImageSearchState.ResultCollection results;

    private ComObjectWrapper range;
    private ComObjectWrapper workRange;
    private ComObjectWrapper matches;
    private string label;
    private ComObjectWrapper extraRange;

    /// <summary>
    /// Releases only the temporary wrappers. range is left alone because it may still be the
    /// caller's source.
    /// </summary>
    public void ReleaseRanges()
    {
        if (workRange != null)
        {
            workRange.Dispose();
            workRange = null;
        }
        if (matches != null)
        {
            matches.Dispose();
            matches = null;
        }
        if (extraRange != null)
        {
            extraRange.Dispose();
            extraRange = null;
        }
    }

    /// <summary>
    /// The label is applied before the reference is turned into text, so the invoked call receives
    /// the labelled form. The range is split before that call and the parts are saved and released
    /// after it.
    /// </summary>
    public void ReportMatch(ComObjectWrapper target, ObjectReference2 reference)
    {
        if (label != null) { reference.SetLabel(label); }

        List<RangeSplitNode> nodes = RangeSplitNode.SplitRange(range);
        target.Invoke(cod.adwg(1990521582), new object[] { range.GetComObject(), reference.ToString() });
        RangeSplitNode.SaveAndRelease(nodes);
    }

    /// <summary>
    /// Narrows source to the part worth reporting and returns the reference found inside it, or a
    /// new options item. count == int.MaxValue marks the range as rejected, which skips both the
    /// match lookup and the scan.
    /// </summary>
    public ObjectReference2 FindMatch(ComObjectWrapper source, bool singleMatch, int span, ObjectReference2.SearchMode mode)
    {
        object[] bounds = null;
        range = source;
        workRange = null;
        matches = null;
        label = null;

        int start;
        int count;
        int end;
        int padStart = 0;
        int padEnd = 0;
        bool trimmed = false;
        ObjectReference2 found;
        int scanEnd;
        int boundaryIndex = 0;
        bool labelRejected;

        start = (int)range.GetValue(cod.adwg(1990485737));
        end = (int)range.GetValue(cod.adwg(1990506895));
        count = 0;

        // Ranges longer than span are probed through a copy limited to the first span positions;
        // for example start 100 with span 50 probes 100..150.
        if (!singleMatch && span > 0 && span < int.MaxValue && (end - start) > span)
        {
            workRange = range.GetChild(cod.adwg(1990204222));
            bounds = new object[] { start, start + span };
            workRange.Invoke(cod.adwg(1990204238), bounds);

            matches = workRange.GetChild(cod.adwg(1990204253));
            count = matches.GetCount();
            if (count <= 0 && FindTextBounds(workRange, ref padStart, ref padEnd))
            {
                trimmed = true;
                int trimStart = start;
                int trimEnd = start + span;
                if (padStart > 0 || padEnd > 0)
                {
                    if (padStart > 0) { bounds[0] = (trimStart = start + padStart); }
                    if (padEnd > 0) { bounds[1] = (trimEnd = start + span - padEnd); }
                    workRange.Invoke(cod.adwg(1990204238), bounds);
                }

                // A trimmed window that overlaps an earlier result or fails the filter is rejected
                // but still becomes the range.
                if (FindBoundary(results, ref boundaryIndex, trimStart, trimEnd) >= 0 || !PassesFilter(mode, workRange))
                {
                    trimmed = false;
                    count = int.MaxValue;
                }

                range = workRange;
            }

            // When the window was not adopted, the copy is widened back to the full end so that
            // later scans cover the whole source.
            if (!ReferenceEquals(range, workRange))
            {
                if (FindBoundary(results, ref boundaryIndex, start, end) >= 0 || !PassesFilter(mode, range)) { count = int.MaxValue; }
                else
                {
                    bounds[1] = end;
                    workRange.Invoke(cod.adwg(1990204238), bounds);
                }
            }

            bounds = null;
        }
        else if (span <= 0 || FindBoundary(results, ref boundaryIndex, start, end) >= 0 || !PassesFilter(mode, range)) { count = int.MaxValue; }

        if (count <= 0 && matches == null)
        {
            matches = range.GetChild(cod.adwg(1990204253));
            count = matches.GetCount();
        }

        labelRejected = false;
        // A single match whose text is already a reference cannot serve as a label, so the range
        // goes to a full scan instead.
        if (singleMatch && count == 1)
        {
            ComObjectWrapper item = matches.CallItem(1);
            try { label = ReadRangeText(item); }
            finally { if (item != null) { item.Dispose(); } }
            if (ObjectReference2.IsReference(label))
            {
                label = null;
                labelRejected = true;
                count = int.MaxValue;
            }
        }

        found = null;
        if (count > (singleMatch ? 1 : 0))
        {
            int scanStart = start;
            scanEnd = end;

            if (start < end)
            {
                if (workRange == null) { workRange = range.GetChild(cod.adwg(1990204222)); }

                if (!singleMatch || labelRejected)
                {
                    bounds = ScanForRange(workRange, ref start, end, span, !singleMatch, 0, 1, out scanStart, out scanEnd, null, options, results, boundaryIndex, mode, out found);
                    found = null;
                }

                // If the forward scan found nothing, or stopped after a failure point, the part
                // before it is scanned again for one labelled match.
                if (bounds == null || scanStart < start)
                {
                    if (bounds != null) { scanEnd = start; }
                    else if (scanStart >= scanEnd) { return null; }

                    object[] previousBounds = bounds;
                    string[] labels = new string[1];
                    int unusedFirst, unusedLast;
                    bounds = ScanForRange(workRange, ref scanStart, scanEnd, span, !singleMatch, 1, -1, out unusedFirst, out unusedLast, labels, options, results, boundaryIndex, mode, out found);
                    if (bounds == null)
                    {
                        if (previousBounds == null) { return null; }
                        bounds = previousBounds;
                        workRange.Invoke(cod.adwg(1990204238), bounds);
                    }
                    label = labels[0];
                }
            }

            if (bounds != null)
            {
                range = workRange;
                trimmed = false;
            }
        }

        // With no scan result, surrounding whitespace is trimmed off the range so that only text
        // content is reported.
        if (!trimmed && bounds == null)
        {
            if (!FindTextBounds(range, ref padStart, ref padEnd)) { return null; }
            if (padStart > 0 || padEnd > 0)
            {
                if (workRange == null) { workRange = range.GetChild(cod.adwg(1990204222)); }
                start = (int)range.GetValue(cod.adwg(1990485737));
                end = (int)range.GetValue(cod.adwg(1990506895));
                bounds = new object[] { start + padStart, end - padEnd };
                workRange.Invoke(cod.adwg(1990204238), bounds);
                range = workRange;
            }
        }

        if (found == null) { return options.AddNewItem(); }

        label = null;
        return found;
    }

    /// <summary>
    /// Scans from beginIndex toward endIndex, growing each window by bisection up to limit. It
    /// returns the bounds of the first window whose match count satisfies maxCount/exactCount and
    /// which has text, or null when none does. firstFailure and lastFailure record the positions
    /// where single-step windows failed.
    /// </summary>
    private static object[] ScanForRange(ComObjectWrapper target, ref int beginIndex, int endIndex, int stepMax, bool exactCount, int maxCount, int failLimit, out int firstFailure, out int lastFailure, string[] labels, RecordList options, ImageSearchState.ResultCollection results, int boundaryIndex, ObjectReference2.SearchMode mode, out ObjectReference2 reference)
    {
        firstFailure = endIndex;
        lastFailure = endIndex;
        reference = null;

        int attempt;
        int position;
        int count;
        int index;
        int next;
        object[] bounds = new object[2];

        for (position = beginIndex; position < endIndex; position = next)
        {
            int boundary;
            ComObjectWrapper bestItems = null;
            int bestCount = 0;
            int limit;
            int goodCount = 0;
            bool blocked = false;

            // If the whole span fits within stepMax, the window may reach endIndex; otherwise it
            // is capped at beginIndex + stepMax, but always at least one position wide.
            limit = ((endIndex - beginIndex) <= stepMax ? endIndex : Math.Max(position + 1, beginIndex + stepMax));
            next = position + 1;
            attempt = next;
            bounds[0] = position;

            while (true)
            {
                bounds[1] = attempt;
                target.Invoke(cod.adwg(1990204238), bounds);
                boundary = FindBoundary(results, ref boundaryIndex, position, attempt);
                bool passes = boundary < 0 && PassesFilter(mode, target);
                count = 0;
                if (passes)
                {
                    ComObjectWrapper candidate = target.GetChild(cod.adwg(1990204253));
                    count = candidate.GetCount();

                    if (count <= maxCount && count > bestCount)
                    {
                        bestCount = count;
                        bestItems = candidate;
                    }
                    else { candidate.Dispose(); }
                }

                // On success the window grows: the first try jumps straight to limit, and later
                // tries take the midpoint. For example, with position 0 and limit 8, a failure at
                // 8 retries at (8+1)/2 = 4.
                if (passes && count <= maxCount && (!exactCount || count == maxCount))
                {
                    goodCount = count;
                    next = attempt;

                    if (attempt >= limit) { break; }

                    if (attempt <= (position + 1))
                    {
                        attempt = limit;
                        continue;
                    }

                    if ((attempt + 1) >= limit) { break; }

                    attempt = (attempt + limit) / 2;
                    continue;
                }

                // Even the one-position window fails. An overlapping result makes the scan skip
                // ahead to that result's end.
                if (attempt <= (position + 1))
                {
                    if (boundary >= 0)
                    {
                        if (boundary > 0 && next < boundary) { next = Math.Min(endIndex, boundary); }
                        blocked = true;
                        break;
                    }

                    if (count > failLimit || (exactCount && count != failLimit)) { break; }

                    lastFailure = position;
                    if (firstFailure < endIndex) { break; }
                    firstFailure = position;
                    break;
                }

                // The bisection has converged, so the copy is restored to the last good end.
                if (attempt <= (next + 1))
                {
                    bounds[1] = next;
                    target.Invoke(cod.adwg(1990204238), bounds);

                    count = goodCount;
                    break;
                }

                attempt = (attempt + next) / 2;
            }

            if (!blocked)
            {
                int padStart = 0, padEnd = 0;
                if (count <= maxCount && (!exactCount || count == maxCount) && FindTextBounds(target, ref padStart, ref padEnd))
                {
                    index = bestCount;
                    if (labels != null)
                    {
                        for (index = 0; index < bestCount; ++index)
                        {
                            ComObjectWrapper item = bestItems.CallItem(index + 1);
                            try { labels[index] = ReadRangeText(item); }
                            finally { if (item != null) { item.Dispose(); } }
                            if (ObjectReference2.IsReference(labels[index]))
                            {
                                bool accepted = false;
                                if (reference == null)
                                {
                                    accepted = true;
                                    int optionIndex = ObjectReference2.ParseReference(labels[index]);
                                    reference = options[optionIndex];
                                    if (reference.HasComponent(mode))
                                    {
                                        reference = null;
                                        accepted = false;
                                    }
                                }

                                if (!accepted)
                                {
                                    // Only the first reference is accepted, and only if its option
                                    // lacks the mode's component; otherwise the labels read so far
                                    // are cleared and the window is rejected.
                                    Array.Clear(labels, 0, index + 1);
                                    break;
                                }
                            }
                        }
                    }

                    if (index >= bestCount)
                    {
                        if (bestItems != null) { bestItems.Dispose(); }
                        if (padStart > 0 || padEnd > 0)
                        {
                            if (padStart > 0) { bounds[0] = (int)bounds[0] + padStart; }
                            if (padEnd > 0) { bounds[1] = (int)bounds[1] - padEnd; }
                            target.Invoke(cod.adwg(1990204238), bounds);
                        }

                        beginIndex = position;
                        break;
                    }
                }
            }

            if (bestItems != null) { bestItems.Dispose(); }
        }

        if (position >= endIndex) { return null; }
        return bounds;
    }

    /// <summary>
    /// Returns -1 when nothing overlaps begin..end, 0 when a result starts inside the window, or
    /// otherwise that result's end. searchIndex only moves forward, so the windows queried must not
    /// move backwards.
    /// </summary>
    private static int FindBoundary(ImageSearchState.ResultCollection collection, ref int searchIndex, int attemptBegin, int attemptEnd)
    {
        if (collection == null || attemptBegin >= attemptEnd) { return -1; }

        // The sorted flag is never reset, so items added after the first query stay unsorted.
        collection.EnsureSorted(); //--- Ensure ordering.

        while (searchIndex < collection.items.Count)
        {
            ComObjectWrapper current = collection.items[searchIndex];
            int rectEnd = (int)current.GetValue(cod.adwg(1990506895));

            if (rectEnd > attemptBegin)
            {
                int rectBegin = (int)current.GetValue(cod.adwg(1990485737));
                if (rectBegin < rectEnd)
                {
                    if (rectBegin >= attemptEnd) { break; }
                    if (rectBegin > attemptBegin) { return 0; }
                    return rectEnd;
                }
            }

            ++searchIndex;
        }

        return -1;
    }

    private static bool PassesFilter(ObjectReference2.SearchMode mode, ComObjectWrapper collection)
    {
        if (mode != ObjectReference2.SearchMode.Uniform) { return true; }
        object value = collection.GetValue(cod.adwg(1990483847));
        // 9999999 on either property rejects the range in Uniform mode; all other modes always
        // pass.
        if (value is int && (int)value == 9999999) { return false; }

        using (ComObjectWrapper perPixelMetadata = collection.GetChild(cod.adwg(1990498619))) { value = perPixelMetadata.GetValue(cod.adwg(1990521607)); }

        if (value is int && (int)value == 9999999) { return false; }
        return true;
    }

    /// <summary>
    /// On success, start is the count of leading whitespace characters and end is the count of
    /// trailing line-break characters, both measured from the ends of the text. It returns false
    /// when the text is null or contains only whitespace and line breaks.
    /// </summary>
    private static bool FindTextBounds(ComObjectWrapper collection, ref int start, ref int end)
    {
        string spot = (string)collection.GetValue(cod.adwg(1990482147));
        if (spot == null) { return false; }

        int offset = 0;
        try
        {
            using (ComObjectWrapper rect = collection.GetChild(cod.adwg(1990204270))) { offset = (int)rect.GetValue(cod.adwg(1990475800)); }
            // Scanning starts the given offset back from the end of the text; a failed lookup
            // leaves the offset at 0 and scans the whole text.
            offset = (offset >= spot.Length ? 0 : spot.Length - offset);
        }
        catch { }

        bool padStart = false;
        for (; offset < spot.Length; ++offset)
        {
            char c = spot[offset];
            // Ordinary and ideographic spaces count as leading padding; line-break characters are
            // skipped without moving start.
            if (c == ' ' || c == '\u3000') { if (!padStart) { padStart = true; start = offset; } continue; }
            if (c == '\r' || c == '\n' || c == '\a') { continue; }

            if (!padStart) { start = offset; }
            end = spot.Length - 1 - offset;

            int i = spot.Length;
            while (--i > offset)
            {
                c = spot[i];
                if (c == '\r' || c == '\n' || c == '\a') { continue; }
                end = spot.Length - 1 - i;
                break;
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Returns null rather than throwing on any failure; a non-empty second value is appended after
    /// a separator.
    /// </summary>
    public static string ReadRangeText(ComObjectWrapper collection)
    {
        try
        {
            string spot = (string)collection.GetValue(cod.adwg(1990204287));
            if (spot == null) { return null; }
            string mote = (string)collection.GetValue(cod.adwg(1990204301));
            if (!string.IsNullOrEmpty(mote)) { spot = spot + cod.adwg(1990523648) + mote; }
            return spot;
        }
        catch (Exception)
        {
            return null;
        }
    }

    internal sealed class ResultCollection
    {
        public List<ComObjectWrapper> items;
        private bool sorted;

        public ResultCollection()
        {
            items = new List<ComObjectWrapper>();
        }

        public void EnsureSorted()
        {
            if (sorted) { return; }
            sorted = true;
            if (items.Count <= 1) { return; }

            items.Sort(Compare);
        }

        private static int Compare(ComObjectWrapper first, ComObjectWrapper second)
        {
            if (first == null)
            {
                if (second != null) { return -1; }
                return 0;
            }
            if (second == null) { return 1; }

            int firstStart = (int)first.GetValue(cod.adwg(1990485737));
            int secondStart = (int)second.GetValue(cod.adwg(1990485737));

            if (firstStart > secondStart) { return 1; }
            if (firstStart < secondStart) { return -1; }
            return 0;
        }
    }
}

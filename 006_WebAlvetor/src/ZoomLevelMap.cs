/*
 * Looks up a per-code GlyphOffset from the font's descendant font object. The constructor reads a
 * two-number default and a flat entry list into ZoomRange records sorted by start. GetRangeForPage
 * finds the range covering a code by binary search. When none covers it, the lookup falls back to
 * the default offset with Origin.X set to half the code's width. If the descendant is missing,
 * ranges stays null and the default offset keeps its zero values.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.IG;

sealed class ZoomLevelMap
{
    private FontObject font;
    private FontObject.GlyphOffset defaultOffset;
    /// <summary>
    /// Null when there are no entries, which sends every lookup to the width-based fallback.
    /// </summary>
    private List<ZoomLevelMap.ZoomRange> ranges;

    public ZoomLevelMap(FontObject source)
    {
        this.font = source;
        FontObject page = source.Document.IndirectObjectStore[source.GetDescendantFontId()] as FontObject;
        if (page == null)
        {
            return;
        }
        WebAlvetor.IG.Atoms.Atom annotations = page.Content;
        ArrayAtom arr;
        // The first two numbers become the default Origin.Y and Displacement.Y, and missing ones
        // read as 0; when the array itself is missing, 880 and -1000 are used.
        if ((arr = page.ResolveAtom(WebAlvetor.IG.Atoms.Atom.GetChild(annotations, ManifestStrings.ResolveString(-42073217))) as ArrayAtom) != null)
        {
            int c = arr.Count;
            this.defaultOffset.Origin.Y = (0 < c) ? WebAlvetor.IG.Atoms.Atom.GetIntValue(page.ResolveAtom(arr[0])) : 0;
            this.defaultOffset.Displacement.Y = (1 < c) ? WebAlvetor.IG.Atoms.Atom.GetIntValue(page.ResolveAtom(arr[1])) : 0;
        }
        else
        {
            this.defaultOffset.Origin.Y = 880;
            this.defaultOffset.Displacement.Y = -1000;
        }
        ArrayAtom entries;
        int num = ((entries = (page.ResolveAtom(WebAlvetor.IG.Atoms.Atom.GetChild(annotations, ManifestStrings.ResolveString(-42073242))) as ArrayAtom)) == null) ? 0 : entries.Count;
        if (num <= 0)
        {
            return;
        }
        this.ranges = new List<ZoomLevelMap.ZoomRange>();
        int next;
        // Entries form groups of varying length: "start end h x y" covers start through end, while
        // "start [h x y]" covers only start. For example, 10 20 5 1 2 gives range 10-20 with
        // height 5 and origin (1,2), and 7 [5 1 2] gives range 7-7. A group whose first item is
        // not a number uses up just that item, and missing trailing numbers read as 0.
        for (int index = 0; index < num; index = next)
        {
            NumberAtom first;
            if ((first = (page.ResolveAtom(entries[index++]) as NumberAtom)) != null)
            {
                int rangeStart = first.IntValue;
                int rangeEnd = rangeStart;
                WebAlvetor.IG.Atoms.Atom second = (index >= num) ? null : page.ResolveAtom(entries[index++]);
                int height = 0;
                int originX = 0;
                int originY = 0;
                NumberAtom last;
                if ((last = (second as NumberAtom)) != null)
                {
                    rangeEnd = last.IntValue;
                    height = ((index >= num) ? 0 : WebAlvetor.IG.Atoms.Atom.GetIntValue(page.ResolveAtom(entries[index++])));
                    originX = ((index >= num) ? 0 : WebAlvetor.IG.Atoms.Atom.GetIntValue(page.ResolveAtom(entries[index++])));
                    originY = ((index >= num) ? 0 : WebAlvetor.IG.Atoms.Atom.GetIntValue(page.ResolveAtom(entries[index++])));
                }
                else
                {
                    ArrayAtom values;
                    int count2;
                    // A second item that is neither a number nor a non-empty array still ends the
                    // group, giving a single-code range with all zeros.
                    if ((values = (second as ArrayAtom)) != null && (count2 = values.Count) > 0)
                    {
                        height = ((0 >= count2) ? 0 : WebAlvetor.IG.Atoms.Atom.GetIntValue(page.ResolveAtom(values[0])));
                        originX = ((1 >= count2) ? 0 : WebAlvetor.IG.Atoms.Atom.GetIntValue(page.ResolveAtom(values[1])));
                        originY = ((2 >= count2) ? 0 : WebAlvetor.IG.Atoms.Atom.GetIntValue(page.ResolveAtom(values[2])));
                    }
                }
                // The height goes into Displacement.Y and the origin into Origin, and Displacement.X is always 0.
                FontObject.GlyphOffset item = default(FontObject.GlyphOffset);
                item.Displacement.X = 0;
                item.Displacement.Y = height;
                item.Origin.X = originX;
                item.Origin.Y = originY;
                this.ranges.Add(new ZoomLevelMap.ZoomRange(rangeStart, rangeEnd, item));
            }
            next = index;
        }
        // Sorted by startPage only, which the binary search in GetRangeForPage depends on.
        this.ranges.Sort();
    }

    /// <summary>
    /// An exact start match returns that range. Otherwise the complement gives the insertion point,
    /// and only the range just before it is checked. With ranges 10-20 and 30-30, code 15 finds
    /// 10-20, while 25 and 5 fall back. In the fallback, a width of 555 gives Origin.X 277 through
    /// integer division.
    /// </summary>
    public FontObject.GlyphOffset GetRangeForPage(int code)
    {
        if (this.ranges != null)
        {
            ZoomLevelMap.ZoomRange value = new ZoomLevelMap.ZoomRange(code, code, default(FontObject.GlyphOffset));
            int num = this.ranges.BinarySearch(value);
            if (num >= 0)
            {
                return this.ranges[num].zoomValues;
            }
            // The complement is 0 when the code is below every start, and then no range can
            // contain it.
            if (~num > 0)
            {
                num = ~num - 1;
                ZoomLevelMap.ZoomRange range = this.ranges[num];
                if (code >= range.startPage && code <= range.endPage)
                {
                    return range.zoomValues;
                }
            }
        }
        int width;
        if (!this.font.CharWidthsByCode.TryGetValue(code, out width))
        {
            width = this.font.DefaultWidth;
        }
        var v = this.defaultOffset;
        v.Origin.X = width / 2;
        return v;
    }

    private sealed class ZoomRange : IComparable<ZoomLevelMap.ZoomRange>
    {
        public int startPage;

        public int endPage;

        public FontObject.GlyphOffset zoomValues;

        public ZoomRange(int start, int end, FontObject.GlyphOffset values)
        {
            this.startPage = start;
            this.endPage = end;
            this.zoomValues = values;
        }

        /// <summary>
        /// Ordering ignores endPage, so ranges that share a start compare equal and BinarySearch
        /// may return any of them.
        /// </summary>
        public int CompareTo(ZoomLevelMap.ZoomRange other)
        {
            return this.startPage.CompareTo(other.startPage);
        }

        public override string ToString()
        {
            return $"{this.startPage}{ManifestStrings.ResolveString(-42370811)}{this.endPage}{ManifestStrings.ResolveString(-42370800)}{this.zoomValues.Origin.X}{ManifestStrings.ResolveString(-42056028)}{this.zoomValues.Origin.Y}{ManifestStrings.ResolveString(-42370705)}{this.zoomValues.Displacement.X}{ManifestStrings.ResolveString(-42056028)}{this.zoomValues.Displacement.Y}{ManifestStrings.ResolveString(-42061233)}";
        }
    }
}

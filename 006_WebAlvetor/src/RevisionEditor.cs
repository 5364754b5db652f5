/*
 * Wraps a Document2 to add HTML content while marking strips in the top and bottom page margins.
 * AppendAfter and InsertBefore each run BeginAdd, then the document call, then EndAdd. BeginAdd
 * checks the engine and the margins between PageSize and DrawRectangle, then writes the HTML
 * options. EndAdd can collect paths, merge structure groups and link bookmarks, then marks the
 * start and end strips on every page. m_bounds carries the margins from BeginAdd to EndAdd.
 */
using System;
using System.Collections.Generic;

using WebAlvetor.IG.Elements;
using WebAlvetor.IG.Atoms;

internal sealed class RevisionEditor
{
    private Document2 m_document;
    private bool m_markRedacted;
    private bool m_markOrphans;
    /// <summary>
    /// Margins measured by BeginAdd: Width is the top margin, Height the bottom, X the left and Y
    /// the right. It is null when no strips are to be marked.
    /// </summary>
    private BoundsRect m_bounds;
    /// <summary>
    /// Set by the first BeginAdd and never cleared in this class, so each instance accepts a single
    /// add.
    /// </summary>
    private bool m_started;
    private string m_startAnchor = string.Empty;
    private string m_endAnchor = string.Empty;
    private bool m_applyFirst = true;
    private bool m_applyLast = true;

    public RevisionEditor()
    {
        SetDocument(new Document2());
    }
    public Document2 Document()
    {
        return m_document;
    }
    public void SetDocument(Document2 a)
    {
        m_document = a;
    }
    public bool MarkRedacted()
    {
        return m_markRedacted;
    }
    public void SetMarkRedacted(bool a)
    {
        m_markRedacted = a;
    }
    public bool MarkOrphans()
    {
        return m_markOrphans;
    }
    public void SetMarkOrphans(bool a)
    {
        m_markOrphans = a;
    }
    public string StartAnchor()
    {
        return m_startAnchor;
    }
    public void SetStartAnchor(string a)
    {
        m_startAnchor = a;
    }
    public string EndAnchor()
    {
        return m_endAnchor;
    }
    public void SetEndAnchor(string a)
    {
        m_endAnchor = a;
    }
    public bool ApplyFirst()
    {
        return m_applyFirst;
    }
    public void SetApplyFirst(bool a)
    {
        m_applyFirst = a;
    }
    public bool ApplyLast()
    {
        return m_applyLast;
    }
    public void SetApplyLast(bool a)
    {
        m_applyLast = a;
    }

    public void AppendAfter(string a)
    {
        BeginAdd();
        Document().AppendContent(a);
        EndAdd();
    }
    public void InsertBefore(string a)
    {
        BeginAdd();
        Document().InsertContent(a);
        EndAdd();
    }

    private void BeginAdd()
    {
        // A second call throws here, before touching the document.
        if (m_started)
        {
            throw new Exception(ManifestStrings.ResolveString(-42392283));
        }
        m_started = true;
        // Options are cleared and deactivated before any check, so a failed validation leaves them
        // off with m_started still true.
        Document().HtmlOptionsProperty.SetBounds(null);
        Document().HtmlOptionsProperty.SetActive(false);
        bool hasStart;
        BoundsRect c;
        HtmlEngine d = Document().HtmlOptionsProperty.Engine;
        // Gecko, MSHtml and WebKit are rejected, and the message includes the engine value.
        if (d == HtmlEngine.Gecko || d == HtmlEngine.MSHtml || d == HtmlEngine.WebKit)
        {
            throw new Exception(ManifestStrings.ResolveString(-42392224) + Document().HtmlOptionsProperty.Engine + ManifestStrings.ResolveString(-42392227));
        }
        bool hasEnd = !string.IsNullOrWhiteSpace(EndAnchor());
        hasStart = !string.IsNullOrWhiteSpace(StartAnchor());
        c = new BoundsRect();
        // The rectangle holds margins, not a box. For a page top of 792 with DrawRectangle.Top at
        // 742, Width becomes 50, the top margin; Height, X and Y likewise become the bottom, left
        // and right margins.
        c.Width = Document().PageSize.Top - Document().DrawRectangle.Top;
        c.Height = Document().DrawRectangle.Bottom - Document().PageSize.Bottom;
        c.X = Document().DrawRectangle.Left - Document().PageSize.Left;
        c.Y = Document().PageSize.Right - Document().DrawRectangle.Right;
        // An end anchor needs a bottom margin of at least RuntimeSettings.GetOffsetX(), and a
        // start anchor needs a top margin of the same size.
        if (hasEnd && c.Height < RuntimeSettings.GetOffsetX())
        {
            throw new Exception(ManifestStrings.ResolveString(-42392159));
        }
        if (hasStart && c.Width < RuntimeSettings.GetOffsetX())
        {
            throw new Exception(ManifestStrings.ResolveString(-42392122));
        }
        // Any negative margin means DrawRectangle reaches past the page edge, and it is refused.
        if (c.Width < 0.0d)
        {
            throw new Exception(ManifestStrings.ResolveString(-42386848));
        }
        if (c.X < 0.0d)
        {
            throw new Exception(ManifestStrings.ResolveString(-42386771));
        }
        if (c.Height < 0.0d)
        {
            throw new Exception(ManifestStrings.ResolveString(-42386705));
        }
        if (c.Y < 0.0d)
        {
            throw new Exception(ManifestStrings.ResolveString(-42386641));
        }
        // When IsFinite reports true, the margins are dropped to null, which makes EndAdd return
        // before the strip pass.
        if (c.IsFinite())
        {
            c = null;
        }
        m_bounds = c;
        Document().HtmlOptionsProperty.SetBounds(c);
        Document().HtmlOptionsProperty.SetActive(true);
        Document().HtmlOptionsProperty.SetMarkRedacted(MarkRedacted());
        Document().HtmlOptionsProperty.SetMarkOrphans(MarkOrphans());
        Document().HtmlOptionsProperty.SetStartAnchor(StartAnchor());
        Document().HtmlOptionsProperty.SetEndAnchor(EndAnchor());
        Document().HtmlOptionsProperty.PageLimit = 800;
    }

    private void EndAdd()
    {
        // Both redaction steps need MarkRedacted. ApplyFirst and ApplyLast choose which of them
        // run, with path collection before group merging.
        if (MarkRedacted() && ApplyFirst())
        {
            PathCollector.Collect(Document());
        }
        if (MarkRedacted() && ApplyLast())
        {
            MergeGroups();
        }
        if (MarkOrphans())
        {
            LinkBookmarks(Document(), Document().TopBookmark, new HashSet<int>());
        }
        if (m_bounds == null)
        {
            return;
        }
        XRect2 startRect = null;
        XRect2 endRect = null;
        // The top strip spans the full page width from the top edge down by the top margin; a top
        // of 792 with a margin of 50 gives a strip from 742 to 792.
        if (!string.IsNullOrWhiteSpace(StartAnchor()))
        {
            startRect = Document().PageSize.Clone();
            startRect.Bottom = startRect.Top - m_bounds.Width;
        }
        // The bottom strip spans the full page width and rises from the bottom edge by the bottom
        // margin.
        if (!string.IsNullOrWhiteSpace(EndAnchor()))
        {
            endRect = Document().PageSize.Clone();
            endRect.Top = endRect.Bottom + m_bounds.Height;
        }
        if (startRect == null && endRect == null)
        {
            return;
        }
        TextRegionMarker c = new TextRegionMarker();
        int num = 0;
        // Each page is made current in turn (PageNumber is 1-based) so that CurrentPage names its
        // page object. Afterwards the document is left on page 1.
        while (num < Document().PageCount)
        {
            Document().PageNumber = num + 1;
            PageRef b = (PageRef)Document().IndirectObjectStore[Document().CurrentPage];
            c.Process(b, startRect, endRect);
            num++;
        }
        Document().PageNumber = 1;
    }

    /// <summary>
    /// Finds elements by the tag string. For each whose head carries the same class and has
    /// children, it tries to fold the children's regions and filter into the head.
    /// </summary>
    private void MergeGroups()
    {
        StructureTree tree = new StructureTree(Document());
        SvgDocument a;
        string b;
        int i;
        XRect2 h;
        List<SvgDocument> list;
        List<SvgDocument> items = tree.FindByTag(ManifestStrings.ResolveString(-42247771));
        for (i = 0; i < items.Count; i++)
        {
            SvgDocument item = items[i];
            if (item.GetClass() != ManifestStrings.ResolveString(-42247771))
            {
                continue;
            }
            a = item.GetHead() as SvgDocument;
            if ((a != null) && a.GetClass() == ManifestStrings.ResolveString(-42247771) && (a.GetChildren() != null))
            {
                h = new XRect2();
                bool g = true;
                b = null;
                list = new List<SvgDocument>();
                // Only SvgDocument children take part; other element types are ignored.
                foreach (Element k in a.GetChildren())
                {
                    SvgDocument j = k as SvgDocument;
                    if (j != null)
                    {
                        list.Add(j);
                    }
                }
                foreach (SvgDocument l in list)
                {
                    h.Enclose(ElementExtensions.ExtractFirstValue(l));
                    // g becomes false when a child repeats the filter of the previous child that
                    // had one. Filters F, F fail, while F, G, F pass and leave b as F.
                    if (l.GetFilter() != null)
                    {
                        if ((b != null) && l.GetFilter() == b)
                        {
                            g = false;
                        }
                        b = l.GetFilter();
                    }
                }
                // Merging needs a region with area, no adjacent repeated filter, and at least one
                // filter. The head then takes the last filter and a captioned value element over
                // the combined region.
                if (h.HasArea && g && (b != null))
                {
                    ElementExtensions.SetValueElement(a, h).SetCaption(ManifestStrings.ResolveString(-42029623));
                    a.SetFilter(b);
                    // Each child loses its filter, and its class moves one step along a chain of
                    // three resolved strings. The else-if keeps a child from moving two steps in
                    // one pass.
                    foreach (SvgDocument m in list)
                    {
                        m.SetFilter(null);
                        if (m.GetClass() == ManifestStrings.ResolveString(-42247771))
                        {
                            m.SetClass(ManifestStrings.ResolveString(-42025605));
                        }
                        else if (m.GetClass() == ManifestStrings.ResolveString(-42025605))
                        {
                            m.SetClass(ManifestStrings.ResolveString(-42019059));
                        }
                    }
                }
                else
                {
                    // When the merge conditions fail, only the head is reclassified, and the
                    // children keep their filters and classes.
                    a.SetClass(ManifestStrings.ResolveString(-42025605));
                }
            }
        }
    }

    /// <summary>
    /// Walks the bookmark tree depth-first. e records visited ObjectIds, so a shared or cyclic
    /// bookmark is processed once and the recursion ends.
    /// </summary>
    private void LinkBookmarks(Document2 a, Bookmark b, HashSet<int> e)
    {
        if (b != null && !e.Contains(b.ObjectId))
        {
            e.Add(b.ObjectId);
            foreach (Bookmark child in b)
            {
                // A child whose Parent is not this bookmark, compared by reference, gets an entry
                // in its Content that points back to b.
                if (!ReferenceEquals(child.Parent, b))
                {
                    Atom.SetChild(child.Content, ManifestStrings.ResolveString(-42010631), new ReferenceAtom2(b));
                }
                LinkBookmarks(a, child, e);
            }
        }
    }
}

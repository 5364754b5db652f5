/*
 * Holds a DocumentStore and options, and runs ApplyPrefix or ApplySuffix as Prepare, a page call
 * with the text, then Finish. Prepare checks the render engine and four margins, taken as
 * differences between the anjo and anjn rectangles, and loads the options into ankf. Finish can
 * adjust the page, merge linked cells and record parent links, then stamps header and footer
 * regions sized by those margins onto every page. The prepared flag is never cleared, so one
 * builder serves a single Apply call.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;
internal sealed class PageBuilder
{
    private DocumentStore page;
    private bool trimBorders;
    private bool flattenCells;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private hz margins;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private bool prepared;
    /// <summary>
    /// Empty or whitespace text counts as absent everywhere, so these defaults ask for no header or
    /// footer.
    /// </summary>
    private string prefix = string.Empty;
    private string suffix = string.Empty;
    /// <summary>
    /// Both default to on, but they only take effect when trimBorders is set.
    /// </summary>
    private bool autoAdjust = true;
    private bool resolveLinks = true;
    public PageBuilder()
    {
        SetPage(new DocumentStore());
    }
    public DocumentStore GetPage()
    {
        return page;
    }
    public void SetPage(DocumentStore value)
    {
        page = value;
    }
    public bool GetTrimBorders()
    {
        return trimBorders;
    }
    public void SetTrimBorders(bool value)
    {
        trimBorders = value;
    }
    public bool GetFlattenCells()
    {
        return flattenCells;
    }
    public void SetFlattenCells(bool value)
    {
        flattenCells = value;
    }
    public string GetPrefix()
    {
        return prefix;
    }
    public void SetPrefix(string value)
    {
        prefix = value;
    }
    public string GetSuffix()
    {
        return suffix;
    }
    public void SetSuffix(string value)
    {
        suffix = value;
    }
    public bool GetAutoAdjust()
    {
        return autoAdjust;
    }
    public void SetAutoAdjust(bool value)
    {
        autoAdjust = value;
    }
    public bool GetResolveLinks()
    {
        return resolveLinks;
    }
    public void SetResolveLinks(bool value)
    {
        resolveLinks = value;
    }
    public void ApplyPrefix(string text)
    {
        Prepare();
        GetPage().__n791e947c360b348357399fa9(text);
        Finish();
    }
    public void ApplySuffix(string text)
    {
        Prepare();
        GetPage().__n03adb38d0bb5fa36bf197022(text);
        Finish();
    }
    private void Prepare()
    {
        // The flag is set before validation, so a Prepare that throws still blocks later calls.
        if (prepared)
        {
            throw new Exception(StringTable.akyj(-1243715706));
        }
        prepared = true;
        // ankf is cleared before any check, so a failed Prepare leaves it cleared.
        GetPage().ankf.aiwo(null);
        GetPage().ankf.__nfd1e7e382b85db3dec4970b6(false);
        dbu engine = GetPage().ankf.anot;
        // Engine values 0 and 1 and WebKit are rejected, and the message includes the engine.
        if (((int)engine >= 0 && (int)engine <= 1) || engine == dbu.WebKit)
        {
            throw new Exception(string.Format(StringTable.akyj(-1243715775), GetPage().ankf.anot));
        }
        bool hasSuffix = !string.IsNullOrWhiteSpace(GetSuffix());
        bool hasPrefix = !string.IsNullOrWhiteSpace(GetPrefix());
        hz bounds = new hz();
        // Each margin is the gap between matching edges of the two rectangles; for example,
        // anjo.anex 36 with anjn.anex 0 gives gjj 36.
        bounds.gjj = GetPage().anjo.anex - GetPage().anjn.anex;
        bounds.gjk = GetPage().anjn.anez - GetPage().anjo.anez;
        bounds.gjh = GetPage().anjn.aney - GetPage().anjo.aney;
        bounds.gji = GetPage().anjo.anfa - GetPage().anjn.anfa;
        // These minimum checks run before the sign checks, so when text is present a negative
        // margin reports the minimum error.
        if (hasSuffix && bounds.gjk < NumberFormats.gqo())
        {
            throw new Exception(StringTable.akyj(-1243715826));
        }
        if (hasPrefix && bounds.gjj < NumberFormats.gqo())
        {
            throw new Exception(StringTable.akyj(-1243715857));
        }
        if (bounds.gjj < 0d)
        {
            throw new Exception(StringTable.akyj(-1243716019));
        }
        if (bounds.gjh < 0d)
        {
            throw new Exception(StringTable.akyj(-1243716086));
        }
        if (bounds.gjk < 0d)
        {
            throw new Exception(StringTable.akyj(-1243717176));
        }
        if (bounds.gji < 0d)
        {
            throw new Exception(StringTable.akyj(-1243717240));
        }
        // When gjl() holds, margins become null and Finish stops before decorating.
        if (bounds.gjl())
        {
            bounds = null;
        }
        margins = bounds;
        GetPage().ankf.aiwo(bounds);
        GetPage().ankf.__nfd1e7e382b85db3dec4970b6(true);
        GetPage().ankf.aiwk(GetTrimBorders());
        GetPage().ankf.aiwm(GetFlattenCells());
        GetPage().ankf.aiwq(GetPrefix());
        GetPage().ankf.aiws(GetSuffix());
        GetPage().ankf.annr = 800;
    }
    private void Finish()
    {
        // ob.htw and MergeLinkedCells run only with trimBorders, and each is also gated by its own
        // option.
        if (GetTrimBorders() && GetAutoAdjust())
        {
            ob.htw(GetPage());
        }
        if (GetTrimBorders() && GetResolveLinks())
        {
            MergeLinkedCells();
        }
        if (GetFlattenCells())
        {
            // Each run starts from ankj with a fresh visited set.
            LinkParents(GetPage(), GetPage().ankj, new HashSet<int>());
        }
        if (margins == null)
        {
            return;
        }
        PageGeometry header = null;
        PageGeometry footer = null;
        if (!string.IsNullOrWhiteSpace(GetPrefix()))
        {
            header = GetPage().anjo.acgh();
            // The header copies anjo and moves anez to anex minus gjj; for example, anex 800 and
            // gjj 36 give anez 764, so anex minus anez equals gjj.
            header.anez = header.anex - margins.gjj;
        }
        if (!string.IsNullOrWhiteSpace(GetSuffix()))
        {
            footer = GetPage().anjo.acgh();
            // The footer mirrors this: anex becomes anez plus gjk.
            footer.anex = footer.anez + margins.gjk;
        }
        if (header == null && footer == null)
        {
            return;
        }
        afi decorator = new afi();
        // anjx is set to i + 1 before each lookup of anke[anjf], so it runs from 1 to anjy.
        // Afterwards it is left at 1, whatever it was before.
        for (int i = 0; i < GetPage().anjy; i++)
        {
            GetPage().anjx = i + 1;
            Page current = (Page)(object)GetPage().anke[GetPage().anjf];
            decorator.muh(current, header, footer);
        }
        GetPage().anjx = 1;
    }
    private void MergeLinkedCells()
    {
        cye finder = new cye(GetPage());
        // The list holds cells of one type. Children retyped earlier in this loop fail the type
        // check below and are skipped.
        List<avv> cells = finder.ahas(StringTable.akyj(-1243871624));
        for (int i = 0; i < cells.Count; i++)
        {
            avv cell = cells[i];
            if (cell.sff() == StringTable.akyj(-1243871624))
            {
                avv parent = cell.sfh() as avv;
                if (parent != null && parent.sff() == StringTable.akyj(-1243871624) && parent.sfn() != null)
                {
                    PageGeometry bounds = new PageGeometry();
                    bool unique = true;
                    string link = null;
                    List<avv> children = new List<avv>();
                    // Only avv children count; other elements are ignored.
                    foreach (Element element in parent.sfn())
                    {
                        avv child = element as avv;
                        if (child != null)
                        {
                            children.Add(child);
                        }
                    }
                    foreach (avv child in children)
                    {
                        // Each child's qm.ilg geometry is folded into bounds before its link is
                        // examined.
                        bounds.__n1ac9409bff8301870f60ebef(qm.ilg(child));
                        if (child.sfz() != null)
                        {
                            // If two children carry different links, the parent is not merged and is
                            // retyped instead; a link shared by all children is the chosen
                            // link.
                            if (link != null && child.sfz() != link)
                            {
                                unique = false;
                            }
                            link = child.sfz();
                        }
                    }
                    // The merge requires nonempty combined bounds, no differing link, and at least
                    // one link; the parent then takes the link and the children lose theirs and
                    // are retyped one level down.
                    if (bounds.anff && unique && link != null)
                    {
                        qm.ilh(parent, bounds).nax(StringTable.akyj(-1244007877));
                        parent.sga(link);
                        foreach (avv child in children)
                        {
                            child.sga(null);
                            if (child.sff() == StringTable.akyj(-1243871624))
                            {
                                child.sfg(StringTable.akyj(-1244011883));
                            }
                            else if (child.sff() == StringTable.akyj(-1244011883))
                            {
                                child.sfg(StringTable.akyj(-1244034817));
                            }
                        }
                    }
                    else
                    {
                        // When the merge conditions fail, only the parent is retyped and its
                        // children keep their links.
                        parent.sfg(StringTable.akyj(-1244011883));
                    }
                }
            }
        }
    }
    private void LinkParents(DocumentStore store, PageEntry entry, HashSet<int> visited)
    {
        // visited, keyed by anbw, ends cycles and stops an entry reached twice from being walked
        // again.
        if (entry != null && !visited.Contains(entry.anbw))
        {
            visited.Add(entry.anbw);
            foreach (PageEntry child in entry)
            {
                // A child whose amtc already is this entry gets no extra atom. For every other
                // child, Atom.albk is called with its ancc, a fixed key and a NumberAtom of the
                // entry.
                if (!ReferenceEquals(child.amtc, entry))
                {
                    Atom.albk(child.ancc, StringTable.akyj(-1244026869), new NumberAtom(entry));
                }
                LinkParents(store, child, visited);
            }
        }
    }
}

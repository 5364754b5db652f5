using System;
using System.Collections.Generic;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal static class ElementExtensions
{
    /// <summary>
    /// Gets the rectangle held by the first annotation entry of an element that carries one.
    /// </summary>
    public static Rectangle2 FindFirstValue(this SectionElement _this) {
        if (_this.fdo() == null)
            return null;

        // Returns the rectangle of the first entry whose annotation carries one; entries without
        // it are skipped, so an empty list gives null.
        foreach (Element textRes in _this.fdo()) {
            MarkupAnnotation annotation = new MarkupAnnotation(textRes.algo(), textRes.algm());
            if (annotation.ajtz() != null)
                return Rectangle2.vmb(annotation.ajtz().GetValues());
        }

        return null;
    }

    /// <summary>
    /// Sets (or clears) the rectangle held by an annotation entry of an element.
    /// If the element has no entries yet, the entry list is created.
    /// </summary>
    public static MarkupAnnotation SetEntryValue(this SectionElement _this, Rectangle2 value) {
        MarkupAnnotation annotation = null;

        // scan the entries for a matching annotation
        if (_this.fdo() == null)
            _this.fdp(new ArrayElement<Element>((Element)_this, InitMode.Default));
        else {
            // An entry matches if it already holds a rectangle or has the rectangle kind; the
            // first match is reused so repeated calls never add duplicates.
            foreach (Element textRes in _this.fdo()) {
                annotation = new MarkupAnnotation(textRes.algo(), textRes.algm());
                if (annotation.ajtz() != null)
                    break;
                else if (annotation.GetKind() == StringTable.adwg(1990499527))
                    break;

                // Cleared so that finishing the loop without a match leaves null and a new
                // annotation is created below.
                annotation = null;
            }
        }

        // if no matching annotation exists, then create one
        if (annotation == null) {
            // Clearing a value that was never set creates nothing; the new empty entry list is
            // still left on the element.
            if (value == null)
                return null;

            annotation = new MarkupAnnotation((Element)_this, InitMode.Default);
            _this.fdo().Add(annotation);
        }

        // the annotation has no kind, then set the kind
        if (annotation.GetKind() == null)
            annotation.SetKind(StringTable.adwg(1990499527));

        // A null value removes the rectangle but keeps the annotation and its kind.
        annotation.ajua(value != null ? new RectangleElement((Atom)AtomList.jxz(value), _this.algm()) : null);
        return annotation;
    }

    /// <summary>
    /// Gets the page that an element refers to.
    /// </summary>
    public static Page2 GetOwnerInfo(this SectionElement _this) {
        PageElement pageElement = _this.fdk();
        if (pageElement == null)
            return null;
        return (pageElement.algq() as Page2);
    }

    /// <summary>
    /// Finds the page that the element or one of its ancestors refers to.
    /// </summary>
    public static Page2 FindOwnerInfo(this SectionElement _this, SelectionRange range) {
        // Walks up through parents that are section elements; the first one that refers to a page
        // wins.
        for (SectionElement _thisRecurse = _this; _thisRecurse != null; _thisRecurse = _thisRecurse.fdg() as SectionElement) {
            Page2 result = _thisRecurse.GetOwnerInfo();
            if (result != null)
                return result;
        }

        // If the range reports true, the same search is run again with the same arguments.
        if (range.agxv())
            return FindOwnerInfo(_this, range);

        return null;
    }

    /// <summary>
    /// Sets the page that an element refers to.
    /// </summary>
    public static void SetOwnerInfo(this SectionElement _this, Page2 page) {
        _this.fdl(page == null ? null : new PageElement((ParseContext)page));
    }

    /// <summary>
    /// Gets the attribute map of a container element.
    /// </summary>
    public static Dictionary<string, string> GetAttributeMap(this SectionElement _this) {
        // Null when the element has no attribute dictionary or the looked-up value is not a text
        // atom.
        TextAtom atom = (_this.algr() != null) ? (_this.algm().nxd(_this.algr()[StringTable.adwg(1990448976)]) as TextAtom) : null;
        if (atom == null)
            return null;

        return AtomHelpers.ParseStyleString(atom.amxf);
    }

    /// <summary>
    /// Moves the element to the end of the children of <c>ent</c>.
    /// </summary>
    public static void MoveToParent(this SectionElement _this, SectionElement ent) {
        // Appending means inserting at the current child count, or at 0 when the new parent has no
        // children yet.
        int startIndex = ent == null || ent.fdm() == null ? 0 : ent.fdm().Count;
        MoveToParentAt(_this, ent, startIndex);
    }
    /// <summary>
    /// Removes the element from its parent, and then inserts it as a child of <c>ent</c> before the specified <c>index</c> entry.
    /// </summary>
    /// <param name="_this">The entry.</param>
    /// <param name="ent">The entry that becomes the new parent.</param>
    /// <param name="index">The index where it will be inserted into the new parent.</param>
    public static void MoveToParentAt(this SectionElement _this, SectionElement ent, int index) {
        // The element is detached first, so moving it within the same parent shifts indexes after
        // its old position by one.
        SectionElement oldParent = (_this.fdg() as SectionElement);
        if (oldParent != null)
            oldParent.fdm().Remove(_this);

        if (ent != null) {
            if (ent.fdm() == null)
                ent.fdn(new ArrayElement<Element>((Element)ent, InitMode.Default));

            // Indexes past the end are clamped so the insert appends instead of throwing; negative
            // indexes are not clamped.
            if (index > ent.fdm().Count)
                index = ent.fdm().Count;

            ent.fdm().Insert(index, _this);
        }

        // The parent link is set even when ent is null, which leaves the element detached.
        _this.fdh(ent);
    }

    /// <summary>
    /// Collects, per page, the references used by all elements beneath the current element.
    /// </summary>
    public static void CollectSourceLines(this SectionElement _this, Dictionary<Page2, HashSet<int>> stats) {
        if (_this.fdm() == null)
            return;

        // The page is looked up once, on the first child that carries a reference, and reused for
        // all siblings; the page comes from the element or its nearest ancestor that refers to one.
        Page2 page = null;
        foreach (Element e in _this.fdm()) {
            if (e == null)
                continue;

            if (e.algu() != null)
            {
                for (SectionElement owner = _this; page == null && owner != null; owner = owner.fdg() as SectionElement)
                    page = owner.GetOwnerInfo();
                if (page != null)
                {
                    HashSet<int> usage = null;
                    stats.TryGetValue(page, out usage);
                    if (usage == null) {
                        usage = new HashSet<int>();
                        stats[page] = usage;
                    }
                    // The set keeps each reference number once per page.
                    usage.Add(e.algu().anoq);
                }
                // A child carrying a reference is not searched further.
                continue;
            }
            SectionElement eleme = e as SectionElement;
            if (eleme != null) {
                CollectSourceLines(eleme, stats);
            }
        }
    } // !CollectSourceLines

    /// <summary>
    /// Visits the element and its descendants until the visitor returns <c>true</c>.
    /// </summary>
    internal static void VisitElements(this SectionElement _this, Func<Element, bool> visitor, List<SectionElement> path) {
        // Returning true from the visitor for this element skips all of its descendants.
        if (visitor((Element)_this))
            return;

        if (_this.fdm() == null)
            return;

        foreach (Element e in _this.fdm()) {
            if (path != null)
                path.Add(_this);

            bool stop = false;
            SectionElement eleme = e as SectionElement;
            // Nested calls pass no path, so the path only ever holds this element while a direct
            // child is visited; a true result from a nested section does not stop the outer loop.
            if (eleme != null)
                VisitElements(eleme, visitor, null);
            else
                stop = visitor(e);

            // Removed before the stop check so the path is left balanced when returning early.
            if (path != null)
                path.RemoveAt(path.Count - 1);

            if (stop)
                return;
        }
    }

    internal static SectionElement AddChildNamed(this SectionElement _this, string caption) {
        int index = _this.fdm() == null ? 0 : _this.fdm().Count;
        return InsertNamedChild(_this, index, caption);
    }

    internal static void AddChildElement(this SectionElement _this, ParseContext context, Page2 page) {
        int index = _this.fdm() == null ? 0 : _this.fdm().Count;
        InsertElementAt(_this, index, context, page);
    }

    internal static SectionElement AddChild(this SectionElement _this, SectionElement child) {
        int index = _this.fdm() == null ? 0 : _this.fdm().Count;
        return InsertChildAt(_this, index, child);
    }

    internal static SectionElement InsertNamedChild(this SectionElement _this, int index, string caption) {
        SectionElement child = new SectionElement((Element)_this, InitMode.Default);
        child.SetName(StringTable.adwg(1990482863));
        child.SetCaption(caption);
        InsertChildAt(_this, index, child);
        return child;
    }

    internal static void InsertElementAt(this SectionElement _this, int index, ParseContext context, Page2 page) {
        if (_this.fdm() == null)
            _this.fdn(new ArrayElement<Element>((Element)_this, InitMode.Default));

        NamedReferenceElement reference = new NamedReferenceElement((Element)_this, InitMode.Default);
        reference.SetName(StringTable.adwg(1990482760));
        // The reference holds both a new element built on the context and the page it belongs to.
        reference.pct(new Element(context));
        reference.pcr(new PageElement((ParseContext)page));
        _this.fdm().Insert(index, reference);
    }

    internal static SectionElement InsertChildAt(this SectionElement _this, int index, SectionElement child) {
        // A child that already has a parent is removed from it first.
        MoveToParentAt(child, _this, index);
        return child;
    }
} // !ElementExtensions

/*
 * Models a dictionary-backed element that links to a header reference, two further SectionElement2
 * nodes under left and right keys, a style rule and a rectangle. A visitor walk can therefore
 * recurse through a tree of sections. Accept visits the title and then each child key in a fixed
 * order. It calls EndBlock before any child that carries no reference, and BeginBlock for a
 * missing left, right, body or footer. A failed initialization, including a non-dictionary atom,
 * throws ArgumentException, and ResetElements drops the five cached child fields.
 */
using System; using System.Text; using System.Diagnostics; using System.Diagnostics.CodeAnalysis; using System.ComponentModel; using System.Collections.Generic; using System.Drawing; using WebAlvetor.IG.Atoms; using WebAlvetor.IG.Elements;

#pragma warning disable 1634, 1591, 3016, 3024

internal sealed partial class SectionElement2 : Element
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected ReferenceElement Header;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected SectionElement2 Left;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected SectionElement2 Right;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected StyleRule BodyContent;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected RectangleElement Footer;

    /// <summary>
    /// New sections own their atom by default; the CreateMode constructor can clear this with
    /// Normalized.
    /// </summary>
    public SectionElement2() { SetOwnsAtom(true); }

    public SectionElement2(Atom atom, IndirectObject type) : this() { if (!Initialize(atom, type)) { throw new ArgumentException(ManifestStrings.ResolveString(-42071591)); } }

    public SectionElement2(IndirectObject type) : this() { if (!Initialize(type)) { throw new ArgumentException(ManifestStrings.ResolveString(-42070523)); } }

    public SectionElement2(Element e, CreateMode s = CreateMode.Reference) : this() { if (s == CreateMode.Dereference) { SetOwnsAtom(true); } if (s == CreateMode.Normalized) { SetOwnsAtom(false); } AttachDocument(e.GetDocument()); }

    /// <summary>
    /// Initialization fails unless the atom is a DictAtom, which makes the ArgumentException
    /// constructors reject any other atom.
    /// </summary>
    public override bool Initialize(Atom atom, IndirectObject type) => base.Initialize(atom, type) && GetAtom() is DictAtom;

    internal override void CollectKeys(List<string> s) {
        base.CollectKeys(s);
        s.AddRange(new string[] { ManifestStrings.ResolveString(-42055035), ManifestStrings.ResolveString(-42059125), ManifestStrings.ResolveString(-42073366), ManifestStrings.ResolveString(-42071027), ManifestStrings.ResolveString(-42055027) });
    }

    public override ElementFlags GetKeyKind(string s) {
        ElementFlags items = base.GetKeyKind(s);
        // The base classification comes first. Six local keys, including the title key, map to
        // items, and anything else returns the zero base result.
        if (items != 0) { return items; }
        if (s == ManifestStrings.ResolveString(-42045466)) { return ElementFlags.items; }
        if (s == ManifestStrings.ResolveString(-42055035)) { return ElementFlags.items; }
        if (s == ManifestStrings.ResolveString(-42059125)) { return ElementFlags.items; }
        if (s == ManifestStrings.ResolveString(-42073366)) { return ElementFlags.items; }
        if (s == ManifestStrings.ResolveString(-42071027)) { return ElementFlags.items; }
        if (s == ManifestStrings.ResolveString(-42055027)) { return ElementFlags.items; }
        return items;
    }

    public override void Accept(ContentVisitor xw) {
        try {
            if (!xw.BeginElement(this)) { return; }
            base.Accept(xw);
            SetVisitor(xw);
            xw.BeginKey(ManifestStrings.ResolveString(-42045466));
            string blah = GetTitle();
            // The title goes to ProcessOperator only when it is non-null and differs from one
            // specific string.
            if (blah != ManifestStrings.ResolveString(-42073374) && blah != null) { xw.ProcessOperator(blah); }
            xw.BeginKey(ManifestStrings.ResolveString(-42055035));
            ReferenceElement blah1 = GetHeader();
            if (blah1 != null) {
                // An unreferenced header gets EndBlock first, while a null header is skipped
                // silently without BeginBlock.
                if (blah1.GetReference() == null && GetVisitor() != null) { GetVisitor().EndBlock(); }
                blah1.Accept(xw);
            }
            xw.BeginKey(ManifestStrings.ResolveString(-42059125));
            // Left and right recurse into the Accept of child sections, each of which runs its own
            // BeginElement and EndElement pair and catches its own exceptions; the same local
            // holds the right child next.
            SectionElement2 blah2 = GetLeft();
            if (blah2 == null) { xw.BeginBlock(); }
            if (blah2 != null) {
                if (blah2.GetReference() == null && GetVisitor() != null) { GetVisitor().EndBlock(); }
                blah2.Accept(xw);
            }
            xw.BeginKey(ManifestStrings.ResolveString(-42073366));
            blah2 = GetRight();
            if (blah2 == null) { xw.BeginBlock(); }
            if (blah2 != null) {
                if (blah2.GetReference() == null && GetVisitor() != null) { GetVisitor().EndBlock(); }
                blah2.Accept(xw);
            }
            xw.BeginKey(ManifestStrings.ResolveString(-42071027));
            StyleRule blah4 = GetBodyContent();
            if (blah4 == null) { xw.BeginBlock(); }
            if (blah4 != null) {
                // The body content follows the same rule as the children: EndBlock precedes it
                // only when it has no reference.
                if (blah4.GetReference() == null && GetVisitor() != null) { GetVisitor().EndBlock(); }
                blah4.Accept(xw);
            }
            xw.BeginKey(ManifestStrings.ResolveString(-42055027));
            RectangleElement blah3 = GetFooter();
            if (blah3 == null) { xw.BeginBlock(); }
            // The footer rectangle is visited directly, with no reference check.
            if (blah3 != null) { blah3.Accept(xw); }
        } catch (Exception data) {
            // Exceptions raised at this level are reported to the visitor; finally then clears the
            // visitor and ends the element, even when BeginElement declined.
            xw.ReportError(this, data);
        } finally {
            SetVisitor(null);
            xw.EndElement(this);
        }
    }

    public string GetTitle() => GetStringValue(ManifestStrings.ResolveString(-42045466));
    public void SetTitle(string a) { SetStringValue(ManifestStrings.ResolveString(-42045466), a); }

    public override void ResetElements() {
        // Runs the base reset first, then clears all five cached child fields, including both
        // child section links.
        base.ResetElements();
        Header = null;
        Left = null;
        Right = null;
        BodyContent = null;
        Footer = null;
    }
}

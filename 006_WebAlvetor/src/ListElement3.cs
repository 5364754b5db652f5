/*
 * Groups CompositeElement5 items under a kind and a depth, and emits them to a ContentVisitor.
 * Accept announces three keys in a fixed order: kind, items, then depth. Each item visits itself
 * in index order. ItemList carries this element's visitor only for the length of the item loop,
 * and ResetElements clears the ItemList reference.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal sealed partial class ListElement3 : GroupElement15 {
    /// <summary>
    /// Given a visitor during the item loop in Accept and set to null by ResetElements.
    /// </summary>
    [DebuggerBrowsable (DebuggerBrowsableState.Never)]
    protected ArrayElement<CompositeElement5> ItemList;
    public ListElement3 () {
    }
    public ListElement3 (Atom a, IndirectObject b) : this () {
        if (!Initialize (a, b)) {
            throw new ArgumentException (ManifestStrings.ResolveString (-42071591));
        }
    }
    public ListElement3 (IndirectObject a) : this () {
        if (!Initialize (a)) {
            throw new ArgumentException (ManifestStrings.ResolveString (-42070523));
        }
    }
    public ListElement3 (Element a, CreateMode b = CreateMode.Default) : this () {
        if (b == CreateMode.OnDemand) {
            SetOwnsAtom (true);
        }
        if (b == CreateMode.Deep) {
            SetOwnsAtom (false);
        }
        AttachDocument (a.GetDocument ());
    }
    /// <summary>
    /// Only the kind key is appended after the base keys. The item and depth keys are recognised by
    /// GetKeyKind but are not collected here.
    /// </summary>
    internal override void CollectKeys (List<string> a) {
        base.CollectKeys (a);
        a.AddRange (new string[] { ManifestStrings.ResolveString (-42045496) });
    }
    public override ElementFlags GetKeyKind (string a) {
        ElementFlags b = base.GetKeyKind (a);
        if (b != ElementFlags.None) {
            return b;
        }
        if (a == ManifestStrings.ResolveString (-42045496)
            || a == ManifestStrings.ResolveString (-42024209)
            || a == ManifestStrings.ResolveString (-42024802)) {
            b = ElementFlags.Property;
        }
        return b;
    }
    public override void Accept (ContentVisitor a) {
        try {
            if (!a.BeginElement (this))
                return;
            base.Accept (a);
            SetVisitor (a);
            a.BeginKey (ManifestStrings.ResolveString (-42045496));
            string b = GetKind ();
            if (b == null) { a.BeginBlock (); }
            // A kind equal to the string resolved for -42070153 yields neither BeginBlock nor an
            // operator. A null kind yields BeginBlock, and any other kind is passed on as an
            // operator.
            if (!(b == ManifestStrings.ResolveString (-42070153) || b == null)){
                a.ProcessOperator (b);
            }
            a.BeginKey (ManifestStrings.ResolveString (-42024209));
            ArrayElement<CompositeElement5> c = GetItems ();
            // Null entries are skipped; for example, items [x, null, y] lead to x.Accept and then
            // y.Accept.
            if (c != null) {
                int d = c.Count;
                try {
                    ItemList.SetVisitor (GetVisitor ());
                    for (int e = 0; e < d; e++) {
                        CompositeElement5 f = c[e];
                        if (f != null) {
                            f.Accept (a);
                        }
                    }
                }
                finally {
                    // Clearing the visitor in finally keeps it from staying on ItemList when an
                    // item's Accept throws.
                    ItemList.SetVisitor (null);
                }
            }
            a.BeginKey (ManifestStrings.ResolveString (-42024802));
            GetDepth ();
            return;
        }
        catch (Exception g) {
            a.ReportError (this, g);
            return;
        }
        finally {
            SetVisitor (null);
            a.EndElement (this);
        }
    }
    // Data Points
    public int? GetDepth () {
        return GetIntValue (ManifestStrings.ResolveString (-42024802));
    }
    public void SetDepth (int? a) {
        SetIntValue (ManifestStrings.ResolveString (-42024802), a);
    }
    /// <summary>
    /// Drops the ItemList reference after the base reset.
    /// </summary>
    public override void ResetElements () {
        base.ResetElements ();
        ItemList = null;
    }
    private static class ListKeys {
        public static Element.ElementFactory ListKey;
    }
}

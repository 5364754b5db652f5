/*
 * Holds an array of doubles with bit depth, count, capacity and limit entries, plus a list of
 * SampleElement items. It binds to a fresh StreamObject built from the given document's object
 * soup. Accept visits the inner typed array first, then announces six keys in a fixed order and
 * emits an operator only for a bit depth other than 5. DoubleArray and ItemArray carry this
 * element's visitor only during their loops, and ResetElements clears both references.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal sealed partial class ValuesElement : DoubleArrayElement {
    /// <summary>
    /// Given a visitor during the values loop in Accept and set to null by ResetElements.
    /// </summary>
    [DebuggerBrowsable (DebuggerBrowsableState.Never)]
    protected AtomicArrayElement<double> DoubleArray;
    /// <summary>
    /// Given a visitor during the item loop in Accept and set to null by ResetElements.
    /// </summary>
    [DebuggerBrowsable (DebuggerBrowsableState.Never)]
    protected ArrayElement<SampleElement> ItemArray;
    /// <summary>
    /// Every other constructor chains here, so each instance starts out owning its atom.
    /// </summary>
    public ValuesElement () {
        SetOwnsAtom (true);
    }
    public ValuesElement (Atom a, IndirectObject b) : this () {
        if (!Initialize (a, b)) {
            throw new ArgumentException (ManifestStrings.ResolveString (-42071591));
        }
    }
    public ValuesElement (IndirectObject a) : this () {
        if (!Initialize (a)) {
            throw new ArgumentException (ManifestStrings.ResolveString (-42070523));
        }
    }
    /// <summary>
    /// Only Deep changes ownership, turning it off. OnDemand and Default leave it on, as the
    /// default constructor set it.
    /// </summary>
    public ValuesElement (Element a, CreateMode b = CreateMode.Default) : this () {
        if (b == CreateMode.OnDemand) {
            SetOwnsAtom (true);
        }
        if (b == CreateMode.Deep) {
            SetOwnsAtom (false);
        }
        AttachDocument (a.GetDocument ());
    }
    /// <summary>
    /// The passed object is used only for its ObjectSoup; the element is initialised on a new
    /// StreamObject rather than on the object itself.
    /// </summary>
    protected override void AttachDocument (IndirectObject a) {
        Initialize (new StreamObject (a.ObjectSoup));
    }
    public override bool Initialize (Atom a, IndirectObject b) {
        // Initialize succeeds only when the owning document is a stream object.
        return base.Initialize (a, b) && (GetOwningDocument () is StreamObject);
    }
    /// <summary>
    /// Five keys are appended after the base keys. The items key, which GetKeyKind also recognises,
    /// is not among them.
    /// </summary>
    internal override void CollectKeys (List<string> a) {
        base.CollectKeys (a);
        a.AddRange (new string[] { ManifestStrings.ResolveString (-42064030), ManifestStrings.ResolveString (-42031742), ManifestStrings.ResolveString (-42065582), ManifestStrings.ResolveString (-42018245), ManifestStrings.ResolveString (-42031677) });
    }
    /// <summary>
    /// Classification is checked in order: the base first, then the inner typed array, then this
    /// element's six keys.
    /// </summary>
    public override ElementFlags GetKeyKind (string a) {
        ElementFlags b = base.GetKeyKind (a);
        if (b != ElementFlags.None) {
            return b;
        }
        TypedArrayElement c = GetInnerElement ();
        if (c != null) {
            b = c.GetKeyKind (a);
            if (b != ElementFlags.None) {
                return b;
            }
        }
        if (a == ManifestStrings.ResolveString (-42064030)
            || a == ManifestStrings.ResolveString (-42031742)
            || a == ManifestStrings.ResolveString (-42065582)
            || a == ManifestStrings.ResolveString (-42018245)
            || a == ManifestStrings.ResolveString (-42041916)
            || a == ManifestStrings.ResolveString (-42031677)) {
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
            IList<double> b;
            TypedArrayElement c = GetInnerElement ();
            if (c != null) {
                c.Accept (a);
            }
            // A missing inner array is marked with BeginBlock after its visit is skipped.
            if (c == null) { a.BeginBlock (); }
            a.BeginKey (ManifestStrings.ResolveString (-42064030));
            int? d = GetBitDepth ();
            if (d == null) { a.BeginBlock (); }
            // A null bit depth gives BeginBlock, and a depth of 5 is left out. Any other depth is
            // emitted as text; for example, 8 produces the operator "8".
            if (d != null && d != 5){
                a.ProcessOperator (d.ToString ());
            }
            a.BeginKey (ManifestStrings.ResolveString (-42031742));
            // Count and capacity produce BeginBlock only when absent.
            if (GetCount () == null) { a.BeginBlock (); }
            a.BeginKey (ManifestStrings.ResolveString (-42065582));
            if (GetCapacity () == null) { a.BeginBlock (); }
            a.BeginKey (ManifestStrings.ResolveString (-42018245));
            // A null values list gives BeginBlock. A non-null list is read in index order while
            // DoubleArray holds the visitor.
            b = GetValues ();
            if (b == null) { a.BeginBlock (); }
            if (b != null) {
                int e = b.Count;
                try {
                    DoubleArray.SetVisitor (GetVisitor ());
                    for (int f = 0; f < e; f++) {
                        double g = b[f];
                    }
                }
                finally {
                    // Clearing the visitor in finally removes it from DoubleArray even if the loop
                    // throws.
                    DoubleArray.SetVisitor (null);
                }
            }
            a.BeginKey (ManifestStrings.ResolveString (-42041916));
            // Items are visited in index order and null entries are skipped. The finally block
            // takes the visitor off ItemArray even if an item throws.
            ArrayElement<SampleElement> h = GetItems ();
            if (h != null) {
                int i = h.Count;
                try {
                    ItemArray.SetVisitor (GetVisitor ());
                    for (int j = 0; j < i; j++) {
                        SampleElement k = h[j];
                        if (k != null) {
                            k.Accept (a);
                        }
                    }
                }
                finally {
                    ItemArray.SetVisitor (null);
                }
            }
            a.BeginKey (ManifestStrings.ResolveString (-42031677));
            // A missing limit gives BeginBlock, which is the last mark before EndElement.
            if (GetLimit () == null) { a.BeginBlock (); }
            return;
        }
        catch (Exception l) {
            a.ReportError (this, l);
            return;
        }
        finally {
            SetVisitor (null);
            a.EndElement (this);
        }
    }
    // Data Points
    public TypedArrayElement GetInnerElement () {
        return GetBindingElement ();
    }
    /// <summary>
    /// Count, capacity and limit are nullable integers; null means the entry is absent.
    /// </summary>
    public int? GetCount () {
        return GetIntValue (ManifestStrings.ResolveString (-42031742));
    }
    public void SetCount (int? a) {
        SetIntValue (ManifestStrings.ResolveString (-42031742), a);
    }
    public int? GetCapacity () {
        return GetIntValue (ManifestStrings.ResolveString (-42065582));
    }
    public void SetCapacity (int? a) {
        SetIntValue (ManifestStrings.ResolveString (-42065582), a);
    }
    public int? GetLimit () {
        return GetIntValue (ManifestStrings.ResolveString (-42031677));
    }
    public void SetLimit (int? a) {
        SetIntValue (ManifestStrings.ResolveString (-42031677), a);
    }
    /// <summary>
    /// Drops both array references after the base reset.
    /// </summary>
    public override void ResetElements () {
        base.ResetElements ();
        DoubleArray = null;
        ItemArray = null;
    }
    private static class ValueKeys {
        public static Element.ElementFactory ValueKey;
    }
}

/*
 * Binds a dictionary atom and exposes one string entry, the label, which Accept passes to a
 * ContentVisitor. GetKeyKind, Accept, GetLabel and SetLabel all resolve the same key id, so they
 * stay tied to one dictionary entry. Construction fails with an ArgumentException when the atom is
 * not a dictionary.
 */
using System;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

/// <summary>
/// Element whose dictionary holds a single text label; only a dictionary atom is accepted by Initialize.
/// </summary>
internal class LabelElement3 : Element {

    /// <summary>
    /// Default constructor.
    /// </summary>
    public LabelElement3 () {
    }

    public LabelElement3 (Atom a, IndirectObject b) : this () {
        if (!Initialize (a, b)) {
            throw new ArgumentException (ManifestStrings.ResolveString (-42071591));
        }
    }

    public LabelElement3 (IndirectObject a) : this () {
        if (!Initialize (a)) {
            throw new ArgumentException (ManifestStrings.ResolveString (-42070523));
        }
    }

    public LabelElement3 (Element a, CreateMode b = CreateMode.Default) : this () {
        if (b == CreateMode.OnDemand) {
            SetOwnsAtom (true);
        }
        if (b == CreateMode.Deep) {
            SetOwnsAtom (false);
        }
        AttachDocument (a.GetDocument ());
    }

    public override bool Initialize (Atom a, IndirectObject b) {
        // Base success alone is not enough: a non-dictionary atom makes Initialize fail and the
        // constructor throw.
        return base.Initialize (a, b) && (GetAtom () is DictAtom);
    }

    /// <summary>
    /// Unlike ChildElement, unrecognised keys stay None here; only the label key is promoted to
    /// Property.
    /// </summary>
    public override ElementFlags GetKeyKind (string a) {
        ElementFlags b = base.GetKeyKind (a);
        if (b != ElementFlags.None) {
            return b;
        }
        if (a == ManifestStrings.ResolveString (-42045466)) {
            b = ElementFlags.Property;
        }
        return b;
    }

    /// <summary>
    /// The base content is visited first, then the label key. Storing the visitor lasts only until
    /// the finally block clears it.
    /// </summary>
    public override void Accept (ContentVisitor a) {
        try {
            if (!a.BeginElement (this))
                return;
            base.Accept (a);
            SetVisitor (a);
            a.BeginKey (ManifestStrings.ResolveString (-42045466));
            string b = GetLabel ();
            // The label reaches ProcessOperator only when it is non-null and differs from the
            // string resolved for -42010819. Either exception means the key is announced with no
            // operator after it.
            if (b != ManifestStrings.ResolveString (-42010819) && b != null){
                a.ProcessOperator (b);
            }
            return;
        }
        catch (Exception e) {
            a.ReportError (this, e);
            return;
        }
        finally {
            // EndElement runs on every path, including when BeginElement declined the visit.
            SetVisitor (null);
            a.EndElement (this);
        }
    }

    // Data Points

    public string GetLabel () {
        // Reads the entry as a string value; SetLabel writes through the same key.
        return GetStringValue (ManifestStrings.ResolveString (-42045466));
    }

    public void SetLabel (string a){
        SetStringValue (ManifestStrings.ResolveString (-42045466), a);
    }

    public override void ResetElements () {
        base.ResetElements ();
    }
}

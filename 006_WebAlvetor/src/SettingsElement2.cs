/*
 * Holds a named, indexed settings entry: a name, an index, a title, a width, a height, left and
 * top positions, and a target element. Accept announces eight keys in a fixed order and emits
 * operators only for the name, the index and a name-atom target. The target's own Accept then
 * visits the target element. CollectKeys lists three of those keys, while GetKeyKind recognises
 * all eight as Property. TargetElement is cleared by ResetElements.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal sealed partial class SettingsElement2 : NamedIndexedElement {

    /// <summary>
    /// Set to null by ResetElements after the base reset.
    /// </summary>
    [DebuggerBrowsable (DebuggerBrowsableState.Never)]
    protected Element TargetElement;

    /// <summary>
    /// Default constructor.
    /// </summary>
    public SettingsElement2 () {
    }

    public SettingsElement2 (Atom a, IndirectObject b) : this () {
        if (!Initialize (a, b)) {
            throw new ArgumentException (ManifestStrings.ResolveString (-42071591));
        }
    }

    public SettingsElement2 (IndirectObject a) : this () {
        if (!Initialize (a)) {
            throw new ArgumentException (ManifestStrings.ResolveString (-42070523));
        }
    }

    public SettingsElement2 (Element a, CreateMode b = CreateMode.Default) : this () {
        if (b == CreateMode.OnDemand) {
            SetOwnsAtom (true);
        }
        if (b == CreateMode.Deep) {
            SetOwnsAtom (false);
        }
        AttachDocument (a.GetDocument ());
    }

    /// <summary>
    /// Only the index, width and height keys are appended after the base keys. The other five
    /// recognised keys are not collected.
    /// </summary>
    internal override void CollectKeys (List<string> a) {
        base.CollectKeys (a);
        a.AddRange (new string[] { ManifestStrings.ResolveString (-42020882), ManifestStrings.ResolveString (-42065499), ManifestStrings.ResolveString (-42065487) });
    }

    /// <summary>
    /// Base classification wins; of the remaining keys, only these eight become Property, and every
    /// other key stays None.
    /// </summary>
    public override ElementFlags GetKeyKind (string a) {
        ElementFlags b = base.GetKeyKind (a);
        if (b != ElementFlags.None) {
            return b;
        }
        if (a == ManifestStrings.ResolveString (-42045466)
            || a == ManifestStrings.ResolveString (-42020882)
            || a == ManifestStrings.ResolveString (-42031227)
            || a == ManifestStrings.ResolveString (-42065499)
            || a == ManifestStrings.ResolveString (-42065487)
            || a == ManifestStrings.ResolveString (-42031117)
            || a == ManifestStrings.ResolveString (-42031156)
            || a == ManifestStrings.ResolveString (-42031128)) {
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
            a.BeginKey (ManifestStrings.ResolveString (-42045466));
            string b = GetName4 ();
            // The name is emitted only when it is non-null and differs from the string resolved
            // for -42023521.
            if (b != ManifestStrings.ResolveString (-42023521) && b != null){
                a.ProcessOperator (b);
            }
            a.BeginKey (ManifestStrings.ResolveString (-42020882));
            int? c = GetIndex ();
            // A null index gives BeginBlock, and an index of 16 is left out. Any other value is
            // emitted as decimal text; for example, index 3 produces the operator "3".
            if (c == null) { a.BeginBlock (); }
            if (c != null && c != 16){
                a.ProcessOperator (c.ToString ());
            }
            a.BeginKey (ManifestStrings.ResolveString (-42031227));
            GetTitle ();
            a.BeginKey (ManifestStrings.ResolveString (-42065499));
            // Width and height produce BeginBlock when absent and nothing when present.
            if (GetWidth () == null) { a.BeginBlock (); }
            a.BeginKey (ManifestStrings.ResolveString (-42065487));
            if (GetHeight () == null) { a.BeginBlock (); }
            a.BeginKey (ManifestStrings.ResolveString (-42031117));
            GetLeft ();
            a.BeginKey (ManifestStrings.ResolveString (-42031156));
            GetTop ();
            a.BeginKey (ManifestStrings.ResolveString (-42031128));
            Element d = GetTarget ();
            // When the target is bound to a name atom, its text is emitted unless it is null or
            // equals the string resolved for -42073155.
            if (d != null && d.GetAtom () is NameAtom) {
                string e = ((NameAtom) d.GetAtom ()).Text;
                if (e != ManifestStrings.ResolveString (-42073155) && e != null){
                    a.ProcessOperator (e);
                }
            }
            // A non-null target is then visited whatever its atom type, so a name-atom target can
            // yield both an operator and its own visit.
            if (d != null && d != null){
                d.Accept (a);
            }
            return;
        }
        catch (Exception h) {
            a.ReportError (this, h);
            return;
        }
        finally {
            SetVisitor (null);
            a.EndElement (this);
        }
    }

    // Data Points

    public string GetTitle () {
        return GetNameValue (ManifestStrings.ResolveString (-42031227));
    }

    public void SetTitle (string a){
        SetNameValue (ManifestStrings.ResolveString (-42031227), a);
    }

    /// <summary>
    /// Width, height, left and top are nullable integers; null means the entry is absent.
    /// </summary>
    public int? GetWidth () {
        return GetIntValue (ManifestStrings.ResolveString (-42065499));
    }

    public void SetWidth (int? a){
        SetIntValue (ManifestStrings.ResolveString (-42065499), a);
    }

    public int? GetHeight () {
        return GetIntValue (ManifestStrings.ResolveString (-42065487));
    }

    public void SetHeight (int? a){
        SetIntValue (ManifestStrings.ResolveString (-42065487), a);
    }

    public int? GetLeft () {
        return GetIntValue (ManifestStrings.ResolveString (-42031117));
    }

    public void SetLeft (int? a){
        SetIntValue (ManifestStrings.ResolveString (-42031117), a);
    }

    public int? GetTop () {
        return GetIntValue (ManifestStrings.ResolveString (-42031156));
    }

    public void SetTop (int? a){
        SetIntValue (ManifestStrings.ResolveString (-42031156), a);
    }

    /// <summary>
    /// Drops the TargetElement reference after the base reset.
    /// </summary>
    public override void ResetElements () {
        base.ResetElements ();
        TargetElement = null;
    }

    private static class ElementKeys {
        public static Element.ElementFactory ElementKey;
    }
}

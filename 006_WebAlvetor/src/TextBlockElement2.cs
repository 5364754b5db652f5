/*
 * Binds a dictionary atom that holds three string entries: text, alt and href. Accept passes these
 * to a ContentVisitor in that order. GetKeyKind marks all three keys Indirect rather than
 * Property. Construction fails with an ArgumentException when the atom is not a dictionary.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal sealed class TextBlockElement2 : Element {

    /// <summary>
    /// Default constructor.
    /// </summary>
    public TextBlockElement2 () {
    }

    public TextBlockElement2 (Atom a, IndirectObject b) : this () {
        if (!Initialize (a, b)) {
            throw new ArgumentException (ManifestStrings.ResolveString (-42071591));
        }
    }

    public TextBlockElement2 (IndirectObject a) : this () {
        if (!Initialize (a)) {
            throw new ArgumentException (ManifestStrings.ResolveString (-42070523));
        }
    }

    public TextBlockElement2 (Element a, CreateMode b = CreateMode.Default) : this () {
        if (b == CreateMode.OnDemand) {
            SetOwnsAtom (true);
        }
        if (b == CreateMode.Deep) {
            SetOwnsAtom (false);
        }
        AttachDocument (a.GetDocument ());
    }

    public override bool Initialize (Atom a, IndirectObject b) {
        // Initialize fails unless the bound atom is a dictionary, which makes the constructors throw.
        return base.Initialize (a, b) && (GetAtom () is DictAtom);
    }

    /// <summary>
    /// Only the alt key is appended after the base keys. The text and href keys are recognised by
    /// GetKeyKind but not collected.
    /// </summary>
    internal override void CollectKeys (List<string> a) {
        base.CollectKeys (a);
        a.AddRange (new string[] { ManifestStrings.ResolveString (-42070989) });
    }

    /// <summary>
    /// Keys the base does not classify become Indirect only when they are one of these three; all
    /// others stay None.
    /// </summary>
    public override ElementFlags GetKeyKind (string a) {
        ElementFlags b = base.GetKeyKind (a);
        if (b != ElementFlags.None) {
            return b;
        }
        if (a == ManifestStrings.ResolveString (-42045466)
            || a == ManifestStrings.ResolveString (-42070989)
            || a == ManifestStrings.ResolveString (-42074043)) {
            b = ElementFlags.Indirect;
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
            string b = GetText ();
            // The text is emitted only when it is non-null and differs from the string resolved
            // for -42024416.
            if (b != ManifestStrings.ResolveString (-42024416) && b != null){
                a.ProcessOperator (b);
            }
            a.BeginKey (ManifestStrings.ResolveString (-42070989));
            // A missing alt gives BeginBlock. A present alt, like href, adds nothing after its
            // key.
            if (GetAlt () == null) { a.BeginBlock (); }
            a.BeginKey (ManifestStrings.ResolveString (-42074043));
            GetHref ();
            return;
        }
        catch (Exception d) {
            a.ReportError (this, d);
            return;
        }
        finally {
            SetVisitor (null);
            a.EndElement (this);
        }
    }

    // Data Points

    public string GetText () {
        return GetStringValue (ManifestStrings.ResolveString (-42045466));
    }

    public void SetText (string a){
        SetStringValue (ManifestStrings.ResolveString (-42045466), a);
    }

    public string GetAlt () {
        return GetStringValue (ManifestStrings.ResolveString (-42070989));
    }

    public void SetAlt (string a){
        SetStringValue (ManifestStrings.ResolveString (-42070989), a);
    }

    public string GetHref () {
        return GetStringValue (ManifestStrings.ResolveString (-42074043));
    }

    public void SetHref (string a){
        SetStringValue (ManifestStrings.ResolveString (-42074043), a);
    }

    /// <summary>
    /// Adds nothing beyond the base reset.
    /// </summary>
    public override void ResetElements () {
        base.ResetElements ();
    }
}

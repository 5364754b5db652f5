/*
 * Wraps an atom as a ColorSpaceElement2 and walks it for a ContentVisitor. The constructors bind
 * it to an atom, an indirect object or another element's document. Accept visits the base content
 * and then one keyed transform, and the visitor is stored on the element only while Accept runs.
 */
using System;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal sealed partial class ChildElement : ColorSpaceElement2 {

    /// <summary>
    /// Default constructor.
    /// </summary>
    public ChildElement () {
    }

    /// <summary>
    /// A failed Initialize becomes an ArgumentException, so this overload never hands back an
    /// unbound instance.
    /// </summary>
    public ChildElement (Atom a, IndirectObject b) : this () {
        if (!Initialize (a, b)) {
            throw new ArgumentException (ManifestStrings.ResolveString (-42071591));
        }
    }

    public ChildElement (IndirectObject a) : this () {
        if (!Initialize (a)) {
            throw new ArgumentException (ManifestStrings.ResolveString (-42070523));
        }
    }

    /// <summary>
    /// OnDemand sets atom ownership on and Deep sets it off. Default leaves ownership as the
    /// default constructor set it.
    /// </summary>
    public ChildElement (Element a, CreateMode b = CreateMode.Default) : this () {
        if (b == CreateMode.OnDemand) {
            SetOwnsAtom (true);
        }
        if (b == CreateMode.Deep) {
            SetOwnsAtom (false);
        }
        AttachDocument (a.GetDocument ());
    }

    /// <summary>
    /// This override never returns None, because keys the base leaves unclassified fall back to
    /// Property.
    /// </summary>
    public override ElementFlags GetKeyKind (string a) {
        ElementFlags b = base.GetKeyKind (a);
        if (b != ElementFlags.None) {
            return b;
        }
        return ElementFlags.Property;
    }

    public override void Accept (ContentVisitor a) {
        try {
            if (!a.BeginElement (this))
                return;
            base.Accept (a);
            SetVisitor (a);
            a.BeginKey (ManifestStrings.ResolveString (-42074111));
            TransformElement b = GetTransform ();
            // With no transform, BeginBlock takes the place of its content.
            if (b == null) { a.BeginBlock (); }
            if (b != null){
                b.Accept (a);
            }
            return;
        }
        catch (Exception c) {
            a.ReportError (this, c);
            return;
        }
        finally {
            // This finally block also runs when BeginElement returned false or an error was
            // reported, so each BeginElement call is matched by EndElement.
            SetVisitor (null);
            a.EndElement (this);
        }
    }
}
